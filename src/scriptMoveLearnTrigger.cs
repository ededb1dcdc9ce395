/*
 * Runs a move-learning interaction as a phased state machine inside Update. Phase 0 waits for the
 * accept button while the event is live and triggered, turns the sprite toward the player, and
 * then either shows a one-time message or offers a one-option choice. Phase 1 polls the choice
 * report, phase 2 waits out a fade and opens party selection, and phase 3 polls that selection and
 * opens the move menu for the picked party slot. The shared timer gives each fade time to play,
 * and Reset returns the machine to phase 0.
 */
using UnityEngine;

public class scriptMoveLearnTrigger : MonoBehaviour
{
    /// <summary>
    /// Both objects are found by tag in Start, and Update dereferences them every frame, so objects
    /// tagged "Global" and "Player" must exist in the scene.
    /// </summary>
    private GameObject global;
    private GameObject player;

    /// <summary>
    /// Index 0 is shown when the player is above, 1 right, 2 below and 3 left, so at least four
    /// sprites are needed.
    /// </summary>
    public Sprite[] facingSpr;

    float timer;

    /// <summary>
    /// 0 is idle, 1 waits for the choice, 2 waits for the fade to black, and 3 waits for a party
    /// pick.
    /// </summary>
    int phase;

    bool initDialogue;

    // Start is called before the first frame update
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Only the phase is cleared; the timer keeps counting down and is overwritten before it is
    /// next read.
    /// </summary>
    private void Reset()
    {
        phase = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        // The four checks run in order and later ones win. With the player 1 unit above and 1 unit
        // right, the sprite ends as facingSpr[1]. Within 0.2 units on both axes, the sprite is
        // left unchanged.
        if (GetComponent<scriptEvent>().IsLive() && phase == 0 && player.GetComponent<scriptOWPlayer>().GetCanMove()
            && GetComponent<scriptEvent>().isTriggered() && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
        {   
            // figure out where the player is
            if (player.transform.position.y > (transform.position.y + 0.2f))
            {
                GetComponent<SpriteRenderer>().sprite = facingSpr[0];
            }

            if (player.transform.position.x > (transform.position.x + 0.2f))
            {
                GetComponent<SpriteRenderer>().sprite = facingSpr[1];
            }

            if (player.transform.position.y < (transform.position.y - 0.2f))
            {
                GetComponent<SpriteRenderer>().sprite = facingSpr[2];
            }

            if (player.transform.position.x < (transform.position.x - 0.2f))
            {
                GetComponent<SpriteRenderer>().sprite = facingSpr[3];
            }

            // On the first use, only a message is shown and the phase stays 0, so the next accept
            // press finds the flag set and offers the choice.
            if (!global.GetComponent<scriptEventBools>().GetValue("flagMoveLearn"))
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000884"), true, string.Empty, false);
                global.GetComponent<scriptEventBools>().SetValue("flagMoveLearn", true);
                timer = 0.3f;
            }
            else
            {
                string[] options = new string[1];
                options[0] = global.GetComponent<scriptNPCData>().KeyToText("?000885");

                string[] labels = new string[1];
                labels[0] = global.GetComponent<scriptNPCData>().KeyToText("?000192");

                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(options, labels, 0.0f);

                phase = 1;
                timer = 0.3f;
            }
        }

        // An empty report means no choice has been made yet, so phase 1 simply polls again next
        // frame.
        if (phase == 1 && global.GetComponent<scriptUIHandler>().GetChoiceReport().Length > 0)
        {
            Debug.Log(global.GetComponent<scriptUIHandler>().GetChoiceReport());

            // Did the user pick "yes"?
            if (global.GetComponent<scriptUIHandler>().GetChoiceReport() == "0,")
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                phase = 2;
                // After 1.5 seconds, phase 2 continues once the fade to black has had time to
                // play.
                timer = 1.5f;
            }
            else
            {
                // otherwise return to normal
                player.GetComponent<scriptOWPlayer>().Free();
                // Any non-empty report other than "0," counts as declining.
                Reset();
            }
        }

        if (phase == 2 && timer < 0.0f)
        {
            phase = 3;

            // The player is halted again before the party menu opens, so the player cannot walk
            // while it is shown.
            player.GetComponent<scriptOWPlayer>().Halt();
            global.GetComponent<scriptUIHandler>().TogglePartySelect(true, false, -1);
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            timer = 0.5f;
        }

        // After a 0.5 second pause for the fade-in, the party selection is polled. -1 keeps
        // waiting, -9 means cancel, and any other value is used as a party index.
        if (phase == 3 && timer < 0.0f)
        {

            // The party menu selection was cancelled!
            if (global.GetComponent<scriptUIHandler>().GetPartySelect() == -9)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // The UI handler's own timer brings the screen back and frees the player after
                // this object has already reset.
                global.GetComponent<scriptUIHandler>().timerToResetAndFree = 2.0f;
                Reset();
            }
            else if (global.GetComponent<scriptUIHandler>().GetPartySelect() != -1)
            {
                player.GetComponent<scriptOWPlayer>().Halt();

                int ind = global.GetComponent<scriptUIHandler>().GetPartySelect();

                // The selected value indexes the party array directly, so it must be a valid slot.
                global.GetComponent<scriptUIHandler>().ToggleMoveMenu(global.GetComponent<scriptMonsters>().party[ind]);

                Reset();
            }
        }
    }
}
