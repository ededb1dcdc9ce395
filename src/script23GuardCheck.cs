/*
 * Has the first guard step two tiles west, face direction 2 and speak one line, then step back
 * east and hand control back to the player.
 */
using UnityEngine;

public class script23GuardCheck : classCutscene {
    /// <summary>
    /// Only guards[0] and dialogue[0] are read, so each array needs at least one entry.
    /// </summary>
    public GameObject[] guards;
    public string[] dialogue;

    public script23GuardCheck() {}

    public override void RunStep(int s) {
        switch(s) {
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                guards[0].GetComponent<scriptNPCClass>().Move(2, "west");
                ctimer = 0.6f;
                nextTrigger = "timer";
            break;
            case 1:
                guards[0].GetComponent<scriptNPCClass>().FaceDirection(2);
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 2:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "test", false);
                // The next step waits for the message to be dismissed rather than for a timer.
                nextTrigger = "messageComplete";
            break;
            case 3:
                ctimer = 0.3f;
                nextTrigger = "timer";
            break;
            case 4:
                // Moving 2 east undoes the 2 west of step 0, returning the guard to where it
                // began.
                guards[0].GetComponent<scriptNPCClass>().Move(2, "east");
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 5:
                guards[0].GetComponent<scriptNPCClass>().FaceDirection(2);
                player.GetComponent<scriptOWPlayer>().Free();
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
        }
    }
}
