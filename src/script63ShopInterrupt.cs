/*
 * Runs a scripted stop in front of a shop as numbered steps. RunStep gets the step number, and
 * each case sets nextTrigger and ctimer to name what the next step waits on. The player is halted,
 * nudged right, shown a message and walked up by a distance that depends on the current row. The
 * screen then fades out, the player is placed two units below shopTrigger on layer -1, and the
 * screen fades back in. Step 4 shows the shopkeeper line, sets the backpack event flag and sets
 * initDialogue on the shop trigger.
 */
using UnityEngine;

public class script63ShopInterrupt : classCutscene
{

    public string[] dialogue;
    public GameObject shopTrigger;

    public override void RunStep(int s)
    {
        switch (s) {

            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                // Only a player left of x 117.5 is walked two tiles right; a player already at or
                // past it stays put before the message appears.
                if(player.transform.position.x < 117.5) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 2);
                }
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, true);
                nextTrigger = "messageComplete";
                break;

            case 1:

                // Exact float matches on three row centres choose the walk length: 3 tiles up from
                // y 27.5, 2 from 28.5 and 1 from 29.5. The counts shrink as y grows, so with one
                // unit per tile all three starts end on y 30.5. Any other y walks nowhere, but the
                // 1.5 second timer still runs.
                if(player.transform.position.y == 29.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                } else if(player.transform.position.y == 28.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                } else if(player.transform.position.y == 27.5f) {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
                }

                ctimer = 1.5f;
                nextTrigger = "timer";
                break;

            case 2:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                ctimer = 3;
                nextTrigger = "timer";
                break;

            case 3:
                // Layer -1 is set on the player, the world loader and the object layer handler in
                // the same step before the jump, so all three agree on the layer the player lands
                // in.
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1,false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                // The landing point is shopTrigger's position minus 2 on y, so the player arrives
                // just below the trigger while the screen is still black.
                player.GetComponent<scriptOWPlayer>().JumpTo(shopTrigger.transform.position - new Vector3(0, 2, 0));
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                ctimer = 3;
                nextTrigger = "messageComplete";
                break;

            case 4:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000727"), false, "Shopkeeper", true);
                global.GetComponent<scriptEventBools>().SetValue("flagGotBackpack", true);
                shopTrigger.GetComponent<scriptShopTrigger>().initDialogue = true;
                ctimer = 0.5f;
                nextTrigger = "messageComplete";
                break;

            case 5:
                ctimer = 0.5f;
                nextTrigger = "timer";
                break;
        }
    }

}
