/*
 * Plays a scene: the player walks onto a rink and Mark stops skating to talk. The player then
 * glides a fixed path at a raised speed, and Mark leaves before a blocking object is removed and
 * the next scene object is made live. Each RunStep case is one numbered step ending with a
 * nextTrigger of "timer" or "messageComplete".
 */
using UnityEngine;

public class script34FrobecRink : classCutscene
{
    public string[] dialogue;
    public GameObject mark;
    /// <summary>
    /// Both objects are handled in the last step: pushBack is destroyed and nextScene is made live.
    /// </summary>
    public GameObject nextScene; //push
    public GameObject pushBack;

    public override void RunStep(int s)
    {
        switch (s)
        {
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();

                nextTrigger = "timer"; ctimer = 0.1f;
                break;

            case 1:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                nextTrigger = "timer"; ctimer = 1f;
                      break;

            case 2:
                // The camera pans 8 units left while the player walks only 2, bringing Mark into
                // view.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 8);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 2);
                    nextTrigger = "timer"; ctimer = 4f;
                break;

            //mark: Hya, 
            case 3:
                // Mark stops skating before turning to speak; step 8 switches skating back on.
                mark.GetComponent<scriptNPCClass>().ToggleSkating(false);
                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //mark: Are you one of those warriors from Landrum? Want to practice with me?
            case 4:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //player: Just passing through
            case 5:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //mark: Okay, goodbye!
            case 6:
                mark.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 7:
                // The player steps down one unit first if higher than 0.2 units below Mark, e.g.
                // Mark at y 10 and player at 9.9 gives a step down, since 9.9 > 9.8.
                if (player.transform.position.y > mark.transform.position.y - 0.2f)
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                }
                nextTrigger = "timer"; ctimer = 1f;
                break;

            case 8:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 1);
                mark.GetComponent<scriptNPCClass>().ToggleSkating(true);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 3);    
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 9:
                // Speed is raised to 6 for the three FloatTo moves in steps 9 to 11, then set to
                // -1 in step 12.
                player.GetComponent<scriptOWPlayer>().SetSpeed(6);
                // The FloatTo offsets run -8 on x, then +2 on y, then +6 on x, with facing changed
                // before the last two.
                player.GetComponent<scriptOWPlayer>().FloatTo(new Vector3(-8, 0, 0), false);
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 10:
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                player.GetComponent<scriptOWPlayer>().FloatTo(new Vector3(0, 2, 0), false);
                nextTrigger = "timer"; ctimer = 1.4f;
                break;

            case 11:
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                player.GetComponent<scriptOWPlayer>().FloatTo(new Vector3(6, 0, 0), false);
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //mark poops out of view
            case 12:
                player.GetComponent<scriptOWPlayer>().SetSpeed(-1);

                mark.GetComponent<scriptNPCClass>().ToggleSkating(false);
                mark.GetComponent<scriptNPCClass>().SetSpeed(4);

                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);

                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 13:
                // Mark, now at speed 4 and not skating, moves 11 units east; step 14 destroys him
                // as the camera returns to base.
                mark.GetComponent<scriptNPCClass>().Move(11, "east");
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 14:
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                Destroy(mark.gameObject);
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 15:
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // Control is freed and the flag set in the same step that removes pushBack and
                // makes nextScene live.
                global.GetComponent<scriptEventBools>().SetValue("flagFrobecMetMark", true);
                Destroy(pushBack.gameObject);

                nextScene.GetComponent<classObject>().SetLive(true);

                nextTrigger = "timer"; ctimer = 1f;
                break;
        }
    }
}
