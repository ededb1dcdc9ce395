/*
 * Shows dialogue[0] under the name Julie as raw text, without passing it through KeyToText, then
 * moves julie 8 east. Step 0 waits for the message to finish, and step 1 waits on a one-second
 * timer.
 */
using UnityEngine;

public class scriptCutSceneJulieSight : classCutscene
{

    public string[] dialogue;
    public GameObject julie;

    public override void RunStep(int s)
    {

        switch (s) {

            case 0:
                global.GetComponent<scriptUIHandler>().ShowMessage(dialogue[0], true, "Julie", false);
                nextTrigger = "messageComplete";
                ctimer = 0;
                break;

            case 1:
                julie.GetComponent<scriptNPC>().Move(8, "east");
                nextTrigger = "timer";
                ctimer = 1;
                break;
                
        }
    }
}
