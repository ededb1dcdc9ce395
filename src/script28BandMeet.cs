/*
 * Runs one long scripted scene as numbered steps. RunStep takes a step number and, through a
 * single switch, moves characters, shows dialogue looked up from the dialogue keys, fades the
 * screen, swaps sprites, switches layers and changes music. Each case then sets the inherited
 * nextTrigger field to "timer" (with a delay in ctimer) or "messageComplete". Two stretches work
 * differently, and CustomUpdate handles both. Step 19 frees the player and forces step to 20, and
 * CustomUpdate then watches the sensor objects until it moves step to 21. While step is 88,
 * CustomUpdate also slides omozon towards david. The last case, 113, destroys the scene actors,
 * shows their post-scene copies, frees the player and sets the "flagEnteredPowerPlant" event flag.
 */
using UnityEngine;

/// <summary>
/// Every scene object is a public field set in the inspector, and a step throws when it touches one
/// that is unassigned. The dialogue array needs at least 43 entries, because the highest index read
/// is 42. The sensor array needs at least three, because CustomUpdate reads indices 0 to 2. player,
/// global, worldLoader, step, nextTrigger and ctimer are not declared here; they come from
/// classCutscene.
/// </summary>
public class script28BandMeet : classCutscene
{
    public GameObject brent;

    public GameObject drummer;
    public GameObject guitarist;

    public GameObject elecSwitch;
    public Sprite elecSwitchSprite;

    /// <summary>
    /// Gate objects for the free-roaming part between steps 19 and 21. Step 19 activates sensor[0].
    /// Once Unity reports it as null (a destroyed object compares equal to null), CustomUpdate
    /// activates sensor[1] and sensor[2]. When either of those is gone, the wait ends.
    /// </summary>
    public GameObject[] sensor;

    /// <summary>
    /// Holds keys, not display text: every message step passes its entry through
    /// scriptNPCData.KeyToText before ShowMessage. Indices 0 to 42 are each used once, in the same
    /// order as the steps, so adding or removing a message step means shifting the entries after
    /// it.
    /// </summary>
    public string[] dialogue;

    public GameObject david;
    public GameObject gangsterLeft;
    public GameObject gangsterRight;

    public GameObject popupSurprise;

    public GameObject turningGenerator;
    public GameObject turningGeneratorDummy;

    /// <summary>
    /// Starts inactive as far as this scene goes. Step 87 activates it, and CustomUpdate moves it
    /// towards david while step is 88. Step 89 swaps its sprite to omozonSit, and step 113 destroys
    /// it.
    /// </summary>
    public GameObject omozon;
    public Sprite omozonSit;

    /// <summary>
    /// Only step 99 touches these: it swaps the fence's sprite to fence2 half a second after
    /// david's southward tackle in step 98.
    /// </summary>
    public GameObject fence;
    public Sprite fence2;

    /// <summary>
    /// Copies of david and brent kept for after the scene. Step 108 deactivates them while the
    /// scene's own brent and david are live. Step 113 destroys those two and reactivates these
    /// copies, so the two pairs are not active at the same time from step 108 onward.
    /// </summary>
    public GameObject postSceneDavid;
    public GameObject postSceneBrent;

    /// <summary>
    /// Latch so sensor[1] and sensor[2] are activated once. Without it, CustomUpdate would call
    /// SetActive on them every frame while sensor[0] is null. Once one of them is destroyed, that
    /// call on a destroyed object would throw before the check that moves step to 21.
    /// </summary>
    bool turnedOnSensors;

    /// <summary>
    /// Each case performs one beat and ends by choosing how the step ends. A "timer" uses ctimer
    /// seconds; "messageComplete" waits for the dialogue box, and the ctimer some of these cases
    /// also set sits alongside it. The switch has no default, so numbers above 113 do nothing here.
    /// Case 20 is deliberately empty because CustomUpdate ends that step.
    /// </summary>
    public override void RunStep(int s)
    {
        switch(s)
        {
            case 0:
                // FindGameObjectWithTag returns null when no active object carries the tag. Every
                // step that uses the follower therefore checks for null, and the scene runs the
                // same without it. The lookup is repeated in each step rather than cached, so a
                // follower that appears or disappears mid-scene is picked up.
                GameObject follow0 = GameObject.FindGameObjectWithTag("FollowMonster1");
                if (follow0 != null)
                {
                    follow0.GetComponent<scriptFollowMonster>().FadeIn();
                }
                // The player is halted before brent appears, so the player's x is fixed when
                // brent's start is computed. For example, a player at x = 100 puts brent at (108,
                // -43.5, 0); his y is fixed rather than taken from the player.
                player.GetComponent<scriptOWPlayer>().Halt();
                brent.gameObject.SetActive(true);
                brent.transform.position = new Vector3(player.transform.position.x + 8, -43.5f, 0);
                nextTrigger = "timer";
                ctimer = 0.5f;
            break;
            case 1:
                // brent walks 6 west towards the halted player. The 2-second timer gives the walk
                // time to play before step 2 turns the player (FaceDirection(1)) and opens the
                // first line.
                brent.GetComponent<scriptNPCClass>().Move(6, "west");
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 2:
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 2f;
            break;
            case 3:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 4:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 5:
                // brent and the player walk 4 east side by side. After 0.6 s, step 6 starts the
                // fade, and its 5-second wait covers the fade so the teleports in step 7 happen on
                // a dark screen.
                brent.GetComponent<scriptNPCClass>().Move(4, "east");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 4);
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 6:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 5f;
            break;
            case 7:
                // The player is jumped to an offset of (4, 1, 0) from the guitarist. brent is then
                // placed one unit west of the player's position as it stands after JumpTo, so the
                // two arrive together.
                player.GetComponent<scriptOWPlayer>().JumpTo(guitarist.transform.position + new Vector3(4, 1, 0));
                brent.transform.position = player.transform.position + new Vector3(-1, 0, 0);
                GameObject follow = GameObject.FindGameObjectWithTag("FollowMonster1");
                // The follower is pinned for the band scene: free is cleared, speed is set to 0,
                // and it is parked at a fixed point whose z comes from this cutscene object. Step
                // 18 undoes all three settings.
                if (follow != null)
                {
                    follow.GetComponent<scriptFollowMonster>().free = false;
                    follow.GetComponent<scriptFollowMonster>().gameObject.transform.position = new Vector3(308.67f, -8, this.transform.position.z);
                    follow.GetComponent<scriptFollowMonster>().speed = 0;
                }
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                brent.GetComponent<scriptNPCClass>().FaceDirection(3);
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 8:
                // Fade in after the repositioning. The 2-second wait before step 9's dialogue lets
                // the fade finish first.
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 9:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 10:
                // The drummer steps 1 south and the guitarist 2 east at the same time. The
                // following 1.5 s pause lets both finish before the next line.
                drummer.GetComponent<scriptNPCClass>().Move(1, "south");
                guitarist.GetComponent<scriptNPCClass>().Move(2, "east");
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;
            case 11:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 12:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 13:
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 14:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 15:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 16:
                // A bare 1-second pause after the last band line, then step 17 fades to black for
                // 3 seconds.
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 17:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 18:
                // Under black, the camera is reset and every layer value is returned to 0
                // together: the three band members' layer fields, the player, the world loader and
                // the object layer handler. Steps 25, 40, 45, 70 and 106–107 flip the same set
                // between -1 and 0. Changing one without the others would leave them on different
                // layers.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                brent.GetComponent<scriptNPCClass>().layer = 0;
                guitarist.GetComponent<scriptNPCClass>().layer = 0;
                // The guitarist gets sorting order 10 here, and step 19 gives the drummer the same
                // value. No other sortingOrder is set on them in this scene.
                guitarist.GetComponent<SpriteRenderer>().sortingOrder = 10;
                drummer.GetComponent<scriptNPCClass>().layer = 0;
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                GameObject follow1 = GameObject.FindGameObjectWithTag("FollowMonster1");
                // Reverses step 7's pinning: the follower fades in, is freed, is moved onto the
                // player, and gets speed 4 back.
                if (follow1 != null)
                {
                    GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
                    follow1.GetComponent<scriptFollowMonster>().free = true;
                    follow1.GetComponent<scriptFollowMonster>().gameObject.transform.position = player.transform.position;
                    follow1.GetComponent<scriptFollowMonster>().speed = 4;
                }
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 19:
                // Builds the walking chain through chainFollow: the follower is linked to brent,
                // brent to the drummer, and the drummer to the guitarist. Each link is set before
                // the positions below are laid out.
                GameObject follow2 = GameObject.FindGameObjectWithTag("FollowMonster1");
                if(follow2 != null)
                {
                    follow2.GetComponent<scriptFollowMonster>().free = true;
                    follow2.GetComponent<scriptFollowMonster>().JumpTo(player.transform.position);
                    follow2.GetComponent<scriptFollowMonster>().chainFollow = brent;
                }
                brent.GetComponent<scriptNPCClass>().chainFollow = drummer;
                drummer.GetComponent<scriptNPCClass>().chainFollow = guitarist;
                // The colliders of all three band members are disabled here, and no later step in
                // this scene re-enables them.
                brent.GetComponent<BoxCollider2D>().enabled = false;
                drummer.GetComponent<BoxCollider2D>().enabled = false;
                guitarist.GetComponent<BoxCollider2D>().enabled = false;
                // The band is laid out in a row east of the player, each one unit beyond the last.
                // If JumpTo places the player at once at (255.5, -35.5), brent lands at x 256.5,
                // the drummer at 257.5 and the guitarist at 258.5, all at y -35.5.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(255.5f, -35.5f, 0));
                brent.transform.position = player.transform.position + new Vector3(1, 0, 0);
                drummer.transform.position = brent.transform.position + new Vector3(1, 0, 0);
                guitarist.transform.position = drummer.transform.position + new Vector3(1, 0, 0);
                drummer.GetComponent<SpriteRenderer>().sortingOrder = 10;
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // Control returns to the player and sensor[0] goes live. nextTrigger is cleared
                // and step is forced to 20 directly, so no timer or message ends this stretch.
                // Only CustomUpdate changes step to 21, after the sensors are cleared.
                player.GetComponent<scriptOWPlayer>().Free();
                sensor[0].SetActive(true);
                nextTrigger = "";
                step = 20;
                ctimer = 1;
            break;
            case 20:
            break;
            case 21:
                // Entered when CustomUpdate sets step to 21. Following is switched off for all
                // three, and the guitarist is teleported to (246.5, -6.3) and marked as having
                // reached his destination.
                drummer.GetComponent<scriptNPCClass>().followingPlayer = false;
                drummer.GetComponent<scriptNPCClass>().FaceDirection(2);
                brent.GetComponent<scriptNPCClass>().followingPlayer = false;
                guitarist.GetComponent<scriptNPCClass>().followingPlayer = false;
                guitarist.transform.position = new Vector3(246.5f, -6.3f, 0);
                guitarist.GetComponent<scriptNPCClass>().destinationReached = true;
                player.GetComponent<scriptOWPlayer>().Halt();
                // The camera target is read after the guitarist's new position is assigned above.
                // Swapping the two lines would aim the camera at where he stood before.
                global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(guitarist.transform.position);
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 22:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 23:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 24:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 25:
                // Under black, the follower is sent to sprite layer -50 and faded out. The player,
                // world loader and object handler then all move to layer -1.
                GameObject follow3 = GameObject.FindGameObjectWithTag("FollowMonster1");
                if(follow3 != null)
                {
                    follow3.GetComponent<scriptFollowMonster>().SetSpriteLayer(-50);
                    follow3.GetComponent<scriptFollowMonster>().FadeOut();
                }
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                // The three band members are made live again before they are repositioned and
                // turned.
                brent.GetComponent<scriptNPCClass>().SetLive(true);
                guitarist.GetComponent<scriptNPCClass>().SetLive(true);
                drummer.GetComponent<scriptNPCClass>().SetLive(true);
                // Positions relative to the new player spot (275.5, -4.5): brent at (274.5, -4.5),
                // the guitarist at (276.5, -4.5) and the drummer diagonally at (274.5, -5.5).
                // Everyone faces direction 0 for the fade-in.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(275.5f, -4.5f, 0f));
                brent.transform.position = player.transform.position + new Vector3(-1, 0, 0);
                guitarist.transform.position = player.transform.position + new Vector3(1, 0, 0);
                drummer.transform.position = player.transform.position + new Vector3(-1, -1, 0);
                // The music changes while the screen is black, before step 26 fades back in.
                global.GetComponent<scriptJukebox>().Play("NioKioUnderworld");
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                brent.GetComponent<scriptNPCClass>().FaceDirection(0);
                drummer.GetComponent<scriptNPCClass>().FaceDirection(0);
                guitarist.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 26:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 27:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 28:
                // Facings are set before the message opens, so the speakers are turned when the
                // line appears.
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                guitarist.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 29:
                drummer.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[13]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 30:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[14]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 31:
                // The guitarist steps 1 south, then the drummer 1 east, each with a 0.6 s wait.
                // This sets them up for the tackles in steps 35 and 36.
                guitarist.GetComponent<scriptNPCClass>().Move(1, "south");
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 32:
                drummer.GetComponent<scriptNPCClass>().Move(1, "east");
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 33:
                drummer.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[15]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 0.6f;
            break;
            case 34:
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 35:
                Debug.Log("TACKLE");
                // The drummer tackles east and the guitarist west, 0.2 s apart. Step 37 then swaps
                // in elecSwitchSprite, the only place that sprite is used.
                drummer.GetComponent<scriptNPCClass>().Tackle("east");
                nextTrigger = "timer";
                ctimer = 0.2f;
            break;
            case 36:
                guitarist.GetComponent<scriptNPCClass>().Tackle("west");
                nextTrigger = "timer";
                ctimer = 0.2f;
            break;
            case 37:
                elecSwitch.GetComponent<SpriteRenderer>().sprite = elecSwitchSprite;
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 38:
                // The generator swap happens here, and everyone turns to direction 0 with 3 s to
                // watch before the fade.
                turningGenerator.SetActive(true);
                turningGeneratorDummy.SetActive(false);
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                brent.GetComponent<scriptNPCClass>().FaceDirection(0);
                guitarist.GetComponent<scriptNPCClass>().FaceDirection(0);
                drummer.GetComponent<scriptNPCClass>().FaceDirection(0);
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 39:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // MakeNight is called in the same step as FadeToBlack, and step 41 fades back in
                // to night.
                global.GetComponent<scriptDayNightCycle>().MakeNight();
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 40:
                // Layers return to 0 on the dark screen and the camera pans 10 left. Step 41 fades
                // in while panning 7 down. Steps 42 and 43 add 1 s and 4 s of plain waiting, 5 s
                // in all, before the next fade.
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 10);
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 41:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 42:
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 43:
                nextTrigger= "timer";
                ctimer = 4f;
            break;
            case 44:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 45:
                // Back to layer -1, with the band made live again. The follower, if present, fades
                // out, and the camera resets while the screen is dark.
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                brent.GetComponent<scriptNPCClass>().SetLive(true);
                guitarist.GetComponent<scriptNPCClass>().SetLive(true);
                drummer.GetComponent<scriptNPCClass>().SetLive(true);
                GameObject follow4 = GameObject.FindGameObjectWithTag("FollowMonster1");
                if(follow4 != null)
                {
                    follow4.GetComponent<scriptFollowMonster>().FadeOut();
                }
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 0.5f;
            break;
            case 46:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 47:
                brent.GetComponent<scriptNPCClass>().FaceDirection(2);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                // A short camera nudge of 1 down runs alongside dialogue[16], while brent and the
                // player turn to direction 2.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[16]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 48:
                drummer.GetComponent<scriptNPCClass>().FaceDirection(1);
                guitarist.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[17]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 49:
                drummer.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[18]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 50:
                // brent hops as dialogue[19] opens. Step 51 then sends the guitarist and drummer 8
                // south.
                brent.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[19]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 3f;
            break;
            case 51:
                guitarist.GetComponent<scriptNPCClass>().Move(8, "south");
                drummer.GetComponent<scriptNPCClass>().Move(8, "south");
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 52:
                // The guitarist and drummer are destroyed once their exit walk has had 3 s. No
                // later step refers to either of them; a step added after this one that did would
                // hit a destroyed object.
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                Destroy(guitarist.gameObject);
                Destroy(drummer.gameObject);
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 53:
                // brent and the player move as a pair: 3 east, then 1 north, then 10 east. Each
                // step's timer lets the shorter moves finish. Step 55 waits only 0.9 s before the
                // gangsters act.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 3);
                brent.GetComponent<scriptNPCClass>().Move(3, "east");
                nextTrigger = "timer";
                ctimer = 1.2f;
            break;
            case 54:
                brent.GetComponent<scriptNPCClass>().Move(1, "north");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 0.8f;
            break;
            case 55:
                brent.GetComponent<scriptNPCClass>().Move(10, "east");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 10);
                nextTrigger = "timer";
                ctimer = 0.9f;
            break;
            case 56:
                // The gangsters tackle one after the other, 1 s apart. Step 58 then nudges the
                // camera 2 down, turns everyone, and starts "DavidTheme".
                gangsterRight.GetComponent<scriptNPCClass>().Tackle("west");
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 57:
                gangsterLeft.GetComponent<scriptNPCClass>().Tackle("east");
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 58:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector2.down, 2);
                brent.GetComponent<scriptNPCClass>().FaceDirection(2);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                gangsterLeft.GetComponent<scriptNPCClass>().FaceDirection(0);
                gangsterRight.GetComponent<scriptNPCClass>().FaceDirection(0);
                david.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptJukebox>().Play("DavidTheme");
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 59:
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                nextTrigger = "timer";
                ctimer = 0.5f;
            break;
            case 60:
                // david tackles east with a short 0.25 s gap, and step 61 then moves gangsterRight
                // 1 east.
                david.GetComponent<scriptNPCClass>().Tackle("east");
                nextTrigger = "timer";
                ctimer = 0.25f;
            break;
            case 61:
                gangsterRight.GetComponent<scriptNPCClass>().Move(1, "east");
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 62:
                gangsterLeft.GetComponent<scriptNPCClass>().FaceDirection(1);
                // The surprise popup is spawned at brent's position at this moment, with no
                // parent. It stays where brent stood rather than following him, and this script
                // keeps no reference to it.
                Instantiate(popupSurprise, brent.transform.position, Quaternion.identity);
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 63:
                // brent goes 2 south, tackles south, and gangsterLeft steps 1 south. Then david
                // and brent head north (1 and 2 units), so david trails brent by one step.
                brent.GetComponent<scriptNPCClass>().Move(2, "south");
                nextTrigger = "timer";
                ctimer = 1.4f;
            break;
            case 64:
                brent.GetComponent<scriptNPCClass>().Tackle("south");
                nextTrigger = "timer";
                ctimer = 0.25f;
            break;
            case 65:
                gangsterLeft.GetComponent<scriptNPCClass>().Move(1, "south");
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 66:
                david.GetComponent<scriptNPCClass>().Move(1, "north");
                brent.GetComponent<scriptNPCClass>().Move(2, "north");
                nextTrigger = "timer";
                ctimer = 1.4f;
            break;
            case 67:
                // The escape: the player, david and brent all head west. In step 69 david gets a
                // further 7 west as the fade starts, so the three do not travel the same total
                // distance.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                david.GetComponent<scriptNPCClass>().Move(2, "north");
                brent.GetComponent<scriptNPCClass>().Move(1, "west");
                nextTrigger = "timer";
                ctimer = 1.2f;
            break;
            case 68:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 7);
                david.GetComponent<scriptNPCClass>().Move(7, "west");
                brent.GetComponent<scriptNPCClass>().Move(7, "west");
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 69:
                david.GetComponent<scriptNPCClass>().Move(7, "west");
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 70:
                // Under black, the generator is hidden, everything returns to layer 0, and brent
                // and david are made live before they are placed.
                turningGenerator.SetActive(false);
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                brent.GetComponent<scriptNPCClass>().SetLive(true);
                david.GetComponent<scriptNPCClass>().SetLive(true);
                // With the player at (248.5, -1.5), brent lands at (246.5, -1.5) and david at
                // (247.5, -1.5). The player faces direction 3 while the other two face direction
                // 1.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(248.5f, -1.5f, 0));
                brent.transform.position = player.transform.position + new Vector3(-2, 0, 0);
                david.transform.position = player.transform.position + new Vector3(-1, 0, 0);
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 71:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // Unlike the cases around it, this one sets a 2 s ctimer after the fade-in but
                // assigns no nextTrigger.
                ctimer = 2f;
            break;
            case 72:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[20]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 73:
                brent.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[21]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 74:
                david.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[22]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 75:
                // david turns back to direction 1 and holds for 1.5 s before the next run of
                // lines.
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                ctimer = 1.5f;
                nextTrigger = "timer";
            break;
            case 76:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[23]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 77:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[24]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 78:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[25]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 79:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[26]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 80:
                // brent, david and the player are all set to speed 2 before the long walk. No
                // later step in this scene changes their speed back.
                brent.GetComponent<scriptNPCClass>().movementSpeed = 2;
                david.GetComponent<scriptNPCClass>().movementSpeed = 2;
                player.GetComponent<scriptOWPlayer>().SetSpeed(2);
                brent.GetComponent<scriptNPCClass>().Move(9, "east");
                david.GetComponent<scriptNPCClass>().Move(9, "east");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 9);
                // Steps 80–82 are the only ones that pass true as ShowMessage's last argument.
                // They also end on a 15-second timer instead of messageComplete, so the walking
                // and the text run under a fixed delay.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[27]), false, string.Empty, true);
                ctimer = 15;
                nextTrigger = "timer";
            break;
            case 81:
                brent.GetComponent<scriptNPCClass>().Move(9, "east");
                david.GetComponent<scriptNPCClass>().Move(9, "east");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 9);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[28]), false, string.Empty, true);
                ctimer = 15;
                nextTrigger = "timer";
            break;
            case 82:
                brent.GetComponent<scriptNPCClass>().Move(8, "south");
                // david is sent 9 south while brent and the player go 8.
                david.GetComponent<scriptNPCClass>().Move(9, "south");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 8);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[29]), false, string.Empty, true);
                ctimer = 15;
                nextTrigger = "timer";
            break;
            case 83:
                david.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[30]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 84:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[31]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 85:
                david.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[32]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 86:
                brent.GetComponent<scriptNPCClass>().Move(3, "south");
                david.GetComponent<scriptNPCClass>().Move(3, "south");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 3);
                ctimer = 3;
                nextTrigger = "timer";
            break;
            case 87:
                // omozon appears. Step 88 makes brent hop and holds for 2.5 s; that is the window
                // in which CustomUpdate slides omozon next to david. Step 89 then switches it to
                // the sitting sprite.
                omozon.SetActive(true);
                ctimer = 1;
                nextTrigger = "timer";
            break;
            case 88:
                brent.GetComponent<scriptNPCClass>().Hop();
                ctimer = 2.5f;
                nextTrigger = "timer";
            break;
            case 89:
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                omozon.GetComponent<SpriteRenderer>().sprite = omozonSit;
                ctimer = 1f;
                nextTrigger = "timer";
            break;
            case 90:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[33]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 91:
                // A second surprise popup, spawned at brent's position as dialogue[34] opens. Like
                // the first, it is not tracked here.
                Instantiate(popupSurprise, brent.transform.position, Quaternion.identity);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[34]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 92:
                david.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[35]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 93:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[36]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 94:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[37]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 95:
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[38]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 96:
                // david goes 2 south as the camera pans 4 down.
                david.GetComponent<scriptNPCClass>().Move(2, "south");
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector2.down, 4);
                ctimer = 1f;
                nextTrigger = "timer";
            break;
            case 97:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[39]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 98:
                // david tackles south and his sorting order is set to 8 at the same moment. Step
                // 99 changes the fence sprite half a second later.
                david.GetComponent<scriptNPCClass>().Tackle("south");
                david.GetComponent<SpriteRenderer>().sortingOrder = 8;
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 99:
                fence.GetComponent<SpriteRenderer>().sprite = fence2;
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 100:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[40]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 101:
                // The walk out: the player steps 1 left while brent goes 4 south, then the player
                // and david go 4 south. brent sidesteps 1 east while the player goes 5 south, then
                // brent follows 5 south.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                brent.GetComponent<scriptNPCClass>().Move(4, "south");
                ctimer = 1;
                nextTrigger = "timer";
            break;
            case 102:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 4);
                david.GetComponent<scriptNPCClass>().Move(4, "south");
                ctimer = 2f;
                nextTrigger = "timer";
            break;
            case 103:
                brent.GetComponent<scriptNPCClass>().Move(1, "east");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
                ctimer = 0.6f;
                nextTrigger = "timer";
            break;
            case 104:
                brent.GetComponent<scriptNPCClass>().Move(5, "south");
                ctimer = 0.6f;
                nextTrigger = "timer";
            break;
            case 105:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 106:
                // Steps 106 and 107 both jump the player to (240.5, 3.5) and set layer -1 on all
                // three systems. Step 107 also resets the camera, restarts "NioKioUnderworld" and
                // turns the player to direction 0.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(240.5f, 3.5f, 0f));
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 107:
                global.GetComponent<scriptScreenEffects>().CameraReset();
                global.GetComponent<scriptJukebox>().Play("NioKioUnderworld");
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(240.5f, 3.5f, 0f));
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 108:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // brent and david get layer -1 here to match the player, world loader and object
                // handler set in the previous two steps.
                brent.GetComponent<scriptNPCClass>().layer = -1;
                david.GetComponent<scriptNPCClass>().layer = -1;
                // With the player at (240.5, 3.5), brent is placed at (239.5, 4.5) and david at
                // (241.5, 4.5), facing each other across the player.
                brent.transform.position = player.transform.position + new Vector3(-1, 1, 0);
                david.transform.position = player.transform.position + new Vector3(1, 1, 0);
                brent.GetComponent<scriptNPCClass>().SetLive(true);
                david.GetComponent<scriptNPCClass>().SetLive(true);
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                david.GetComponent<scriptNPCClass>().FaceDirection(3);
                postSceneBrent.SetActive(false);
                postSceneDavid.SetActive(false);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[41]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 109:
                // The camera drifts diagonally by 8. brent and david are placed on swapped sides:
                // brent at the player plus (1, 1), david at the player plus (-1, 1). Step 110
                // returns the camera to its base.
                global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1, 1, 0), 8);
                brent.transform.position = player.transform.position + new Vector3(1, 1, 0);
                david.transform.position = player.transform.position + new Vector3(-1, 1, 0);
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                ctimer = 4f;
                nextTrigger = "timer";
            break;
            case 110:
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 111:
                brent.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[42]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 112:
                // brent and david walk 8 east for 3 s, then step 113 destroys them.
                david.GetComponent<scriptNPCClass>().Move(8, "east");
                brent.GetComponent<scriptNPCClass>().Move(8, "east");
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 113:
                // Final cleanup. omozon, brent and david are destroyed, their post-scene copies
                // are reactivated, and the player gets control back.
                Destroy(omozon.gameObject);
                Destroy(brent.gameObject);
                Destroy(david.gameObject);
                postSceneBrent.SetActive(true);
                postSceneDavid.SetActive(true);
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // The event flag is the scene's lasting result. The timer set after it has no case
                // 114 to lead into in this switch.
                global.GetComponent<scriptEventBools>().SetValue("flagEnteredPowerPlant", true);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
        }
    }

    /// <summary>
    /// Overrides a classCutscene hook. Its body acts only while step is 20 or 88, and it is the
    /// only thing here that moves step from 20 to 21.
    /// </summary>
    public override void CustomUpdate()
    {
        if(step == 20)
        {
            // Stage one: sensor[0] has been destroyed, so the second pair of sensors is switched
            // on. The latch stops this running again on later calls.
            if(sensor[0] == null && !turnedOnSensors)
            {
                sensor[1].SetActive(true);
                sensor[2].SetActive(true);
                turnedOnSensors = true;
            }
            // The wait ends when either sensor[1] or sensor[2] reads as null. Clearing one of the
            // pair is enough.
            if(sensor[1] == null || sensor[2] == null)
            {
                step = 21;
            }
        }
        if(step == 88)
        {
            // MoveTowards advances at most 5.3 × Time.deltaTime per call and never overshoots the
            // target, 1.1 right of and 0.2 below david. At 60 frames per second that is about
            // 0.088 units per frame. The target is recomputed each call, so omozon keeps tracking
            // david if he moves.
            omozon.transform.position = Vector3.MoveTowards(omozon.transform.position, david.transform.position + new Vector3(1.1f, -0.2f, 0), 5.3f * Time.deltaTime);
        }
    }
}
