/*
 * Opens the fusion menu from a live event when the player, able to move and touching it, presses
 * accept. The first press shows an intro line and sets flagLearnFusion; later presses fade to
 * black, then halt the player, open the menu and fade back in.
 */
using UnityEngine;

public class scriptFusionTrigger2019 : MonoBehaviour
{

    GameObject global;
    GameObject player;
    float timer;
    bool asked;
    bool initDialogue;
    bool fading;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Reset()
    {
        asked = false;


    }
    void Update()
    {
        timer -= Time.deltaTime;
        if (GetComponent<scriptEvent>().IsLive())
        {
            if (asked == false && player.GetComponent<scriptOWPlayer>().GetCanMove() && GetComponent<scriptEvent>().isTriggered() &&
                global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                //if already known
                if (global.GetComponent<scriptEventBools>().GetValue("flagLearnFusion"))
                {
                    global.GetComponent<scriptScreenEffects>().FadeToBlack();
                    timer = 1;
                    fading = true;

                }
                //if never knew
                if (!global.GetComponent<scriptEventBools>().GetValue("flagLearnFusion"))
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000843"), false, "Jluy", true);
                    global.GetComponent<scriptEventBools>().SetValue("flagLearnFusion", true);
                    initDialogue = true;

                }

            }
        }
        //fading
        if (fading && timer < 0.1)
        {
            fading = false;
            player.GetComponent<scriptOWPlayer>().Halt();
            global.GetComponent<scriptUIHandler>().ToggleFusionMenu(true);
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            asked = true;
        }
        // asked blocks new presses until the timer, last set to 1, falls below -5, about six
        // seconds after the fade began.
        if (timer < -5)
        {
            asked = false;
        }


        //end dialoge at any point ater dialoge inited
        if (initDialogue)
        {
            // Once the intro message closes, movement is given back.
            if (global.GetComponent<scriptUIHandler>().MessageComplete()){
                player.GetComponent<scriptOWPlayer>().SetCanMove(true);
                initDialogue = false;
            }


        }
    }
}
