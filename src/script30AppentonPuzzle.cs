/*
 * Runs the Appenton puzzle sequence: RunStep plays scripted steps, and CustomUpdate moves between
 * them by watching trigger objects and flags. Steps 1 and 2 wait for the upstairs and then the
 * downstairs trigger to be destroyed. Steps 3 to 11 make Anne a follower and enable the puzzle,
 * and step 12 gives timed hints until the puzzle trigger is gone. Step 16 waits for puzzleSolved,
 * then the statue rises and the party moves to layer -1. A periodic check jumps to step 12 when
 * flagAnneFollow is already set.
 */
using UnityEngine;

public class script30AppentonPuzzle : classCutscene
{
    public GameObject upstairsTrigger;
    public GameObject downstairsTrigger;
    public GameObject puzzleTrigger;
    public GameObject anne;
    public GameObject cultist;
    public GameObject puzzleScreen;
    public GameObject statue;
    public GameObject puzzleInterface;
    public GameObject intoCrypt;

    public string[] dialogue;
    /// <summary>
    /// This class only reads it, at step 16; once it is true, the solve scene starts.
    /// </summary>
    public bool puzzleSolved;
    
    /// <summary>
    /// showDiag is the hint index chosen on the current frame, or -1 for none. shownDiag is the
    /// highest hint already shown, so each threshold fires only once.
    /// </summary>
    private int showDiag = -1;
    private int shownDiag = -1;
    /// <summary>
    /// Shared by two checks: below step 11 it paces the bypass test every 2 s, and from step 11 it
    /// is zeroed and keeps falling to time the hints.
    /// </summary>
    private float miscTimer;
    /// <summary>
    /// Cached player component, set at step 11 or by the bypass. Step 12 reads it every frame, so
    /// it must be set before step 12 is reached.
    /// </summary>
    private scriptOWPlayer playComp;

    public override void RunStep(int s)
    {
        switch(s)
        {
            case 0:
            {
                nextTrigger = "";
                // Moves to the idle step 1, which waits for CustomUpdate.
                step = 1;
                break;
            }

            // Initial scenario.
            case 1:
            {
                break;
            }

            // Anne waiting scenario.
            case 2:
            {
                break;
            }

            // Go in, look at puzzles.
            case 3:
            {
                nextTrigger = "timer";
                ctimer = 3f;
                // Halts the player, pans the camera down and removes this object's own
                // BoxCollider2D.
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(0f, -1f, 0f), 3);
                Destroy(GetComponent<BoxCollider2D>());
                break;
            }
            
            case 4:
            {
                anne.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]),false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 5:
            {
                anne.GetComponent<scriptNPCClass>().FaceDirection(0);
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 6:
            {
                global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(0f, 1f, 0f), 2);
                anne.GetComponent<scriptNPCClass>().Move(1, "north");
                // Shows the puzzle interface while the camera pans back up and Anne steps north.
                puzzleInterface.SetActive(true);
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 7:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]),false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 8:
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 9:
            {
                // Runs while the screen is black. It finds the object tagged FollowMonster1, makes
                // Anne its chainFollow, moves her onto it, switches her to follow mode and removes
                // her collider. It expects such a tagged object to exist.
                GameObject preFollower = GameObject.FindGameObjectWithTag("FollowMonster1");
                preFollower.GetComponent<scriptFollowMonster>().chainFollow = anne.gameObject;
                anne.transform.position = preFollower.transform.position;
                anne.GetComponent<scriptNPCClass>().SetToFollow(true);
                Destroy(anne.GetComponent<BoxCollider2D>());
                nextTrigger = "timer";
                ctimer = 1f;
                break;
            }
            
            case 10:
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 11:
            {
                // Frees the player and zeroes miscTimer, so the hint timings count from here. It
                // then records flagAnneFollow, enables the puzzle trigger and parks on step 12.
                player.GetComponent<scriptOWPlayer>().Free();
                nextTrigger = "";
                miscTimer = 0f;
                playComp = player.GetComponent<scriptOWPlayer>();
                global.GetComponent<scriptEventBools>().SetValue("flagAnneFollow", true);
                puzzleTrigger.SetActive(true);
                step = 12;
                break;
            }

            case 12:
            {
                break;
            }

            case 13:
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                // If the referenced Anne is inactive, the object named npcAnne(Clone) is used
                // instead.
                if(anne.gameObject.activeSelf == false)
                {
                    anne = GameObject.Find("npcAnne(Clone)");
                }
                // Walks Anne east by the whole-unit gap up to x 477.5; a player at x 470.5, for
                // example, gives FloorToInt(7.0) = 7.
                anne.GetComponent<scriptNPCClass>().Move((Mathf.FloorToInt(477.5f - player.transform.position.x)), "east");
                global.GetComponent<scriptUIHandler>().SetMessageComplete();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]),false, "", false);
                nextTrigger = "messageComplete";    
                break;
            }

            case 14:
            {
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 15:
            {
                // Gives control back and parks on step 16 until puzzleSolved is set.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                nextTrigger = "";
                step = 16;
                break;
            }

            // Puzzle solve scene.
            case 16:
            {
                break;
            }

            case 17:
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                // Starts the 5-second rise; during step 17, CustomUpdate halts the player on every
                // call and lifts the statue.
                player.GetComponent<scriptOWPlayer>().FloatTo(Vector3.down, true);
                anne.GetComponent<scriptNPCClass>().Float(1, "south");
                nextTrigger = "timer";
                ctimer = 5f;
                break;
            }

            case 18:
            {
                // Turns the player and Anne toward each other based on which one is further left.
                if(anne.transform.position.x < player.transform.position.x)
                {
                    player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                    anne.GetComponent<scriptNPCClass>().FaceDirection(1);
                }
                else
                {
                    player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                    anne.GetComponent<scriptNPCClass>().FaceDirection(3);
                }
                ctimer = 2f;
                nextTrigger = "timer";
                break;
            }

            case 19:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]),false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 20:
            {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                anne.GetComponent<scriptNPCClass>().Move(2, "north");
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                ctimer = 0.2f;
                nextTrigger = "timer";
                break;
            }

			case 21:
			{
				// Teleports the player and revives Anne, then chains her to the FollowMonster1
				// object again as in step 9 and fades that follower in. The player, the world
				// loader and the object layer handler are put on layer -1 together.
				player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(500.5f, 174.5f, 0f));
				anne.transform.position = player.transform.position + Vector3.down;
				anne.GetComponent<scriptNPCClass>().SetLive(true);
                GameObject preFollower = GameObject.FindGameObjectWithTag("FollowMonster1");
                preFollower.GetComponent<scriptFollowMonster>().chainFollow = anne.gameObject;
                anne.transform.position = preFollower.transform.position;
                anne.GetComponent<scriptNPCClass>().SetToFollow(true);
                preFollower.GetComponent<scriptFollowMonster>().FadeIn();
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
				worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptScreenEffects>().CameraReset();
				global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                ctimer = 1f;
				nextTrigger = "timer";
				break;
			}
			
			case 22:
			{
                // Records the solve, fades back in and frees the player.
                global.GetComponent<scriptEventBools>().SetValue("flagAppPuzzleSolve", true);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                player.GetComponent<scriptOWPlayer>().Free();
                ctimer = 1f;
                nextTrigger = "timer";
                break;
			}
        }
    }

    /// <summary>
    /// Lowers miscTimer on every call, then runs the bypass check and whichever step-specific
    /// watcher matches the current step.
    /// </summary>
    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;
        
        // Check to see if the puzzle has been bypassed, or bugged out somehow.
        if(miscTimer < 0f && step < 11)
        {
            miscTimer = 2f;
            if(global.GetComponent<scriptEventBools>().GetValue("flagAnneFollow"))
            {
                step = 12;
                playComp = player.GetComponent<scriptOWPlayer>();
                started = true;
                puzzleTrigger.SetActive(true);
                puzzleInterface.SetActive(true);
            }
        }

        // If anne asks the player to explore.
        if(step == 1)
        {
            // Step 1 ends once the upstairs trigger is destroyed; Anne is then activated and set
            // live, and the downstairs trigger is enabled.
            if(upstairsTrigger == null)
            {
                step = 2;
                downstairsTrigger.SetActive(true);
                anne.SetActive(true);
                anne.GetComponent<scriptNPCClass>().SetLive(true);
            }
        }

        // If they are currently exploring.
        if(step == 2)
        {
            // Step 2 ends once the downstairs trigger is destroyed, which leads into the step 3
            // scene.
            if(downstairsTrigger == null)
            {
                anne.SetActive(true);
                step = 3;
            }
        }

        // If the player has triggered the puzzle.
        if(step == 12)
        {
            // Reset on every call, so a hint is shown only on the frame its threshold is first
            // crossed.
            showDiag = -1;
            // Hints are considered only while the player can move; the thresholds are 10, 30, 60
            // and 120 s after miscTimer was last reset. If several pass before the player can move
            // again, only the highest is shown. Halted until miscTimer reaches -65, for example,
            // the checks for 2, 3 and 4 all pass in one frame, showDiag ends at 4, and hints 2 and
            // 3 are never shown.
            if(playComp.GetCanMove())
            {
                if(miscTimer < -10f && shownDiag < 2)
                {
                    showDiag = 2;
                    shownDiag = 2;
                }
                if(miscTimer < -30f && shownDiag < 3)
                {
                    showDiag = 3;
                    shownDiag = 3;
                }
                if(miscTimer < -60f && shownDiag < 4)
                {
                    showDiag = 4;
                    shownDiag = 4;
                }
                if(miscTimer < -120f && shownDiag < 5)
                {
                    showDiag = 5;
                    shownDiag = 5;
                }
                if(showDiag != -1)
                {
                    global.GetComponent<scriptUIHandler>().ShowMessageDeep(global.GetComponent<scriptNPCData>().KeyToText(dialogue[showDiag]),true, "", true, true);
                }
            }

            // Step 13 starts once the puzzle trigger has been destroyed.
            if(puzzleTrigger == null)
            {
                step = 13;
            }
        }

        // Puzzle solved.
        if(step == 16)
        {
            if(puzzleSolved)
            {
                step = 17;
            }
        }

        if(step == 17)
        {
            player.GetComponent<scriptOWPlayer>().Halt();
            // MoveTowards aims one unit above the statue's current spot on each call, so the
            // target is never reached and the statue rises at a steady 0.25 units per second. The
            // 5 s of step 17 lift it 1.25 units.
            statue.transform.position = Vector3.MoveTowards(statue.transform.position, statue.transform.position + Vector3.up, 0.25f * Time.deltaTime);
        }

    }
}
