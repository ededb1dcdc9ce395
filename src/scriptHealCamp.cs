/*
 * Offers healing at a camp when the player stands in its trigger and presses accept, showing a
 * one-question prompt. If the option that reports "0" is taken, it heals the team through
 * scriptMonsters, fades to black for two seconds, then fades back and frees the player. The flags
 * activated, msgDone and faded, together with timer, carry this sequence across frames. timer also
 * gives a one-second cooldown before the prompt can open again.
 */
using UnityEngine;

public class scriptHealCamp : MonoBehaviour {

    public bool playerTouch = false;
    private GameObject player;
    private GameObject global;

    private bool msgDone = true;
    private bool activated = false;
    private float timer = 0;
    private bool faded = false;
    public string[] questions;
    public string[] options;
    public GameObject shade;
    private GameObject cam;

    // Use this for initialization
    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
        global = GameObject.FindGameObjectWithTag("Global");
        cam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            playerTouch = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            playerTouch = false;
        }
    }

    void HealUp() {
        global.GetComponent<scriptMonsters>().HealTeam();
    }

    void Update() {

        // Counts down every frame even when idle, so it is already negative at rest and the accept
        // check passes at once.
        timer -= 1 * Time.deltaTime;
        if (playerTouch
            && player.GetComponent<scriptOWPlayer>().GetCanMove()
            && GetComponent<classObject>().IsLive()
            && global.GetComponent<scriptInputManager>().OnButtonDown("accept")
            && timer < 0
            && msgDone
            && !activated) {
            // Only questions[0] and options[0] are used, so each array needs at least one entry.
            string[] choices = new string[1];
            choices[0] = global.GetComponent<scriptNPCData>().KeyToText(options[0]);
            string[] quest = new string[1];
            quest[0] = global.GetComponent<scriptNPCData>().KeyToText(questions[0]);
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(quest,choices, 1);
            activated = true;
            msgDone = false;
        }

        if (activated && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            string report = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            // The first comma-separated field is compared with "0": that value runs the heal, and
            // any other frees the player after a one-second cooldown.
            string[] dat = report.Split(',');
            if (dat[0] == "0") {
                HealUp();
                timer = 2;
                activated = false;
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                faded = true;
                player.GetComponent<scriptOWPlayer>().Halt();
            }
            else {
                timer = 1;
                msgDone = true;
                activated = false;
                player.GetComponent<scriptOWPlayer>().Free();
            }
        }
        // Runs once the two seconds set after the heal have passed, with the screen still black.
        if (timer < 0 && faded) {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            faded = false;
            timer = 1;
            msgDone = true;
            player.GetComponent<scriptOWPlayer>().Free();
        }
    }
}
