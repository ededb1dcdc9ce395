/*
 * Walks the player left to the healer along the same path as the Kiry interrupt, without the
 * follower monster. The player is halted, shown one message, walked left by a length chosen from
 * the exact x, then down one tile and left one. Step 4 shows a fixed message, sets flagLearnKiry
 * and sets initDialogue on healTamer's heal trigger; step 5 only waits.
 */
using UnityEngine;

public class script99Credits1 : classCutscene
{

    public string[] dialogue;
    public GameObject healTamer;

    public override void RunStep(int s) {
        switch (s) {

            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                ctimer = 0.2f;
                nextTrigger = "timer";
                break;

            case 1:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                ctimer = 0.5f;
                nextTrigger = "messageComplete";
                break;

            case 2:
                // Five exact x values, 116.5 down to 112.5, map to walks of 10 down to 6 tiles,
                // with half a second of ctimer per tile. For example, 113.5 walks 7 tiles with
                // ctimer 3.5, and every start ends at x 106.5 if a tile is one unit. Any other x
                // walks nowhere and sets no ctimer.
                if (player.transform.position.x == 116.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 10);
                    ctimer = 5;
                } else if (player.transform.position.x == 115.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 9);
                    ctimer = 4.5f;
                } else if (player.transform.position.x == 114.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 8);
                    ctimer = 4;
                } else if (player.transform.position.x == 113.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 7);
                    ctimer = 3.5f;
                } else if (player.transform.position.x == 112.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 6);
                    ctimer = 3;
                }
                nextTrigger = "timer";
                break;

            case 3:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                ctimer = 0.8f;
                nextTrigger = "timer";
                break;

            case 4:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000974"), true, string.Empty, false);
                // The flag is set in the same step as the message, and this step waits on a timer
                // rather than on the message finishing.
                global.GetComponent<scriptEventBools>().SetValue("flagLearnKiry", true);
                healTamer.GetComponent<scriptHealTrigger>().initDialogue = true;
                ctimer = 0.5f;
                nextTrigger = "timer";
                break;

            case 5:
                ctimer = 0.5f;
                nextTrigger = "timer";
                break;
        }
    }
}
