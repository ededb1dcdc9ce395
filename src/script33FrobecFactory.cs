/*
 * Plays a short scene: the mayor and Kent are placed next to the player, the group walks a
 * corridor and reads a notice, then Mary appears and closes in before control returns. RunStep
 * performs one numbered step at a time. Each step sets nextTrigger to "messageComplete" after a
 * message, or to "timer" with a delay in ctimer. The final step frees the player and sets
 * flagFrobecFactory.
 */
using UnityEngine;

public class script33FrobecFactory : classCutscene
{
    public string[] dialogue;
    public GameObject mayor;
    public GameObject kent;
    public GameObject mary;

    public override void RunStep(int s)
    {
        switch (s)
        {
            case 0:

                // The mayor and Kent are set at fixed spots, with Kent one unit above the mayor at
                // the same x of 474.4.
                mayor.transform.position = new Vector3(474.4f, 21.5f, 0);
                kent.transform.position = new Vector3(474.4f, 22.5f, 0);

                mayor.GetComponent<scriptNPCClass>().FaceDirection(0);
                kent.GetComponent<scriptNPCClass>().FaceDirection(2);

                // A player standing below the mayor's y of 21.5 first walks one unit up, before
                // being halted.
                if (player.transform.position.y < mayor.transform.position.y)
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                }
                player.GetComponent<scriptOWPlayer>().Halt();
                //kent: It's quiet down here
                global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 0.2f, 0), 8);
                nextTrigger = "timer"; ctimer = 3f;
                break;

            //The local jeweller said he'd look at importing some of the gem's from Frobec
            case 1:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //CLUNK!
            case 2:

                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //slowly explore
            case 3:
                // The player walks 7 units left while the mayor and Kent stay put and only turn.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 7);
                mayor.GetComponent<scriptNPCClass>().FaceDirection(1);
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 4:
                mayor.GetComponent<scriptNPCClass>().FaceDirection(1);
                kent.GetComponent<scriptNPCClass>().FaceDirection(1);
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 5:
                //kent: Hmm, some thuds - but that's all? 
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 6:

                kent.GetComponent<scriptNPCClass>().Move(1, "east");
                //kent: Phew, glad no one's in there, no one hurt..
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 7:
                nextTrigger = "timer"; ctimer = 1f;
                break;


            case 8:

                // The group and camera step one unit north; step 11 undoes this with one unit
                // south.
                kent.GetComponent<scriptNPCClass>().Move(1, "north");
                mayor.GetComponent<scriptNPCClass>().Move(1, "north");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 9:

                nextTrigger = "timer"; ctimer = 0.2f;
                break;


            case 10:

                mayor.GetComponent<scriptNPCClass>().FaceDirection(1);
                kent.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 11:

                kent.GetComponent<scriptNPCClass>().Move(1, "south");
                mayor.GetComponent<scriptNPCClass>().Move(1, "south");
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                nextTrigger = "timer"; ctimer = 1f;
                break;

            case 12:

                // Kent walks 10 units west, one more than the mayor, player and camera, so he ends
                // one unit further along.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 9);
                kent.GetComponent<scriptNPCClass>().Move(10, "west");
                mayor.GetComponent<scriptNPCClass>().Move(9, "west");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 9);

                nextTrigger = "timer"; ctimer = 5.5f;
                break;

            //mayor: Hmm, here, a note pinned to the door.. "work halted because of workers' complaints."
            case 13:

                mayor.GetComponent<scriptNPCClass>().FaceDirection(1);
                kent.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 14:

                mayor.GetComponent<scriptNPCClass>().FaceDirection(0);
                kent.GetComponent<scriptNPCClass>().FaceDirection(2);
                nextTrigger = "timer"; ctimer = 4f;
                break;

            //big creepy bui spawns in
            case 15:
                // Mary is activated on layer -1 with speed 4 and placed 7 units right of the
                // player.
                mary.SetActive(true);
                mary.GetComponent<scriptNPCClass>().layer = -1;
                mary.GetComponent<scriptNPCClass>().SetSpeed(4);
                mary.GetComponent<scriptNPCClass>().SetLive(true);
                mary.SetActive(true);
                mary.transform.position = player.transform.position + new Vector3(7, 0, 0);
                nextTrigger = "timer"; ctimer = 4f;
                break;

            //mary is chasing the player
            case 16:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 3);
                // Moving 5 units west from 7 units right leaves Mary 2 units right of where the
                // player stood when she spawned.
                mary.GetComponent<scriptNPCClass>().Move(5, "west");
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 17:
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 18:
                // The camera returns to base two seconds before it is reset and control is handed
                // back.
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 19:
                // The last step sets no nextTrigger; it frees the player and records
                // flagFrobecFactory.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptEventBools>().SetValue("flagFrobecFactory", true);
                break;
        }
    }
}
