/*
 * Pressing accept inside the live, triggered event shows a message with choices, and the UI is
 * then polled for the answer. Choosing the first option halts the player and, after a one-second
 * wait, opens the mini-pelago view and fades in from black. Any other answer only clears asked, so
 * the prompt can be shown again. Start looks up both text arrays by key, replacing whatever they
 * held before.
 */
using UnityEngine;

public class scriptCoralTrigger : MonoBehaviour
{
    private GameObject global;
    private GameObject player;
    public string[] text;
    public string[] question;
    private float timer;
    private bool asked;
    private bool goingToMenu;


    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        text = new string[1];
        question = new string[1];
        text[0] = global.GetComponent<scriptNPCData>().KeyToText("?000681");
        question[0] = global.GetComponent<scriptNPCData>().KeyToText("?000682");
        timer = 5f;
    }

    void Reset()
    {
        asked = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (GetComponent<scriptEvent>().IsLive())
        {
            //Check if the player interacts
            if (!asked && player.GetComponent<scriptOWPlayer>().GetCanMove())
            {
                if (GetComponent<scriptEvent>().isTriggered() && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
                {
                    global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(text, question, -1f);
                    asked = true;
                }
                // While no prompt is up, timer is held at 0.3 every frame, so the answer is first
                // polled 0.3 seconds after the message opens.
                timer = 0.3f;
            }
        }
        if (asked && timer < 0f && !goingToMenu)
        {
            string s = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            // An empty report means no answer yet, so polling goes on every frame until one
            // arrives.
            if (s.Length>0)
            {
                // Only the first character of the report is compared. A "0" means the first option
                // and starts the one-second wait before the menu.
                player.GetComponent<scriptOWPlayer>().Halt();
                //Set up to go to menu
                if (s[0].ToString()=="0")
                {
                    asked = false;
                    goingToMenu = true;
                    timer = 1f;
                }
                else
                {
                    asked = false;
                }
            }
        }
        if (goingToMenu && timer<0f)
        {
            //Carry out the operation of going to menu
            player.GetComponent<scriptOWPlayer>().Halt();
            global.GetComponent<scriptUIHandler>().ToggleMiniPelago(true);
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            goingToMenu = false;
        }
    }
}
