/*
 * Walks the player from a short strip of positions over to a healer and hands over a follower
 * monster, as numbered cutscene steps. Step 0 runs only while the player's canMove is true;
 * otherwise it clears started and sets no trigger. The steps that follow show a line and walk the
 * player left by a length chosen from the exact x, then down one tile and left one. Next comes a
 * message, and initDialogue is set on healTamer's heal trigger. In the last step, the object
 * tagged FollowMonster1 appears one unit right of the player, fades in, and the flagLearnKiry
 * event flag is set.
 */
using UnityEngine;

public class script64KiryInterrupt : classCutscene
{

    public string[] dialogue;
    public GameObject healTamer;

    public override void RunStep(int s)
    {
        switch (s) {

            case 0:
                if(player.GetComponent<scriptOWPlayer>().canMove) {
                    player.GetComponent<scriptOWPlayer>().Halt();
                    // A player below y 18.3 is first walked two tiles up; one at or above it only
                    // waits the 0.2 second timer.
                    if(player.transform.position.y < 18.3) {
                        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                    }
                    ctimer = 0.2f;
                    nextTrigger = "timer";
                } else {
                    started = false;
                }
                break;

            case 1:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                ctimer = 0.5f;
                nextTrigger = "messageComplete";
                break;

            case 2:
                // Each of five exact x values gets its own walk length, with ctimer at half a
                // second per tile: 116.5 walks 10 left with ctimer 5, and 112.5 walks 6 with
                // ctimer 3. All five start points end at x 106.5 if a tile is one unit. An x that
                // matches none of them walks nowhere, and ctimer is not set here.
                if(player.transform.position.x == 116.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 10);
                    ctimer = 5;
                } else if(player.transform.position.x == 115.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 9);
                    ctimer = 4.5f;
                } else if(player.transform.position.x == 114.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 8);
                    ctimer = 4;
                } else if(player.transform.position.x == 113.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 7);
                    ctimer = 3.5f;
                } else if(player.transform.position.x == 112.5f) {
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
                healTamer.GetComponent<scriptHealTrigger>().initDialogue = true;
                ctimer = 0.5f;
                nextTrigger = "messageComplete";
                break;

            case 5:
                // Both calls look up the object tagged FollowMonster1 by tag, so one must exist in
                // the scene when this step runs.
                GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().JumpTo(player.transform.position + new Vector3(1, 0, 0));
                GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
                global.GetComponent<scriptEventBools>().SetValue("flagLearnKiry", true);
                ctimer = 0.5f;
                nextTrigger = "timer";
                break;
        }
    }
}
