/*
 * Plays a scripted overworld scene: Mark is halted at a frost door, the player later follows him
 * through it to meet Kris, and a battle against Kris that cannot be fled follows. RunStep performs
 * one numbered beat and names what the next beat waits for through nextTrigger and ctimer.
 * CustomUpdate checks conditions every frame and sets step directly: it skips the opening once
 * sensorA is gone, releases step 12 when the player enters an area, and after the battle uses
 * flagHold to either rewind to step 11 or go on at step 28. StartBattle builds the enemy and item
 * tables and hands them to a spawned battle transition.
 */
using UnityEngine;

public class script35FrigidileEncounter : classCutscene
{
    public string[] dialogue;
    public GameObject mark;
    public GameObject kris;
    public GameObject blockade;
    public Sprite tamerImage;
    public int[] monsters;
    public int[] lvls;
    public string[] movesets;
    public string[] palettes;
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    public Sprite[] battleBG;
    public GameObject frostDoor;
    public GameObject sensorA;
    /// <summary>
    /// Marker object created in StartBattle and passed to the transition as destroyOnDefeat. Once
    /// the battle screen is gone, CustomUpdate checks whether it still exists to choose between
    /// rewinding and continuing.
    /// </summary>
    GameObject flagHold;
    /// <summary>
    /// Counts down every frame in CustomUpdate. It delays and then paces the post-battle check made
    /// while the scene sits in step 27.
    /// </summary>
    float miscTimer;

    /// <summary>
    /// Each case runs one beat and sets nextTrigger to "timer" (wait ctimer seconds) or
    /// "messageComplete" (wait for the shown message). Cases that set step themselves and clear
    /// nextTrigger park the scene in an empty case until CustomUpdate moves step on.
    /// </summary>
    public override void RunStep(int s)
    {
        switch (s)
        {
            // Mark cannot pass
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                // Pans the camera left so Mark is in view; case 10 brings it back with
                // CameraMoveToBase and case 11 resets it.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
                nextTrigger = "timer";
                ctimer = 3f;
                break;

            case 1:
                // Dialogue entries are text keys, turned into display text by KeyToText before
                // being shown.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 2:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                nextTrigger = "timer";
                ctimer = 0.8f;
                break;

            case 3:
                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                nextTrigger = "timer";
                ctimer = 3.2f;
                break;

            case 4:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 5:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 6:
                mark.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 7:
                mark.GetComponent<scriptNPCClass>().SetSpeed(6);
                mark.GetComponent<scriptNPCClass>().Move(3, "west");
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;

            case 8:
                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 9:
                mark.GetComponent<scriptNPCClass>().Move(8, "west");
                nextTrigger = "timer";
                ctimer = 3;
                break;

            case 10:
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 11:
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // Ends the opening. The player is freed and Mark is set at (489.5, 39.5), just
                // above the box CustomUpdate watches in step 12. nextTrigger is cleared, so
                // nothing moves the scene on until CustomUpdate does. This case is also reached
                // when the opening is skipped and when the battle rewinds.
                player.GetComponent<scriptOWPlayer>().Free();
                mark.transform.position = new Vector3(489.5f, 39.5f, 0);
                mark.GetComponent<scriptNPCClass>().FaceDirection(0);
                nextTrigger = string.Empty;
                step = 12;
                break;

            case 12:
                // Parked: only CustomUpdate leaves this step, setting step 13 when the player
                // stands in the watched area.
                break;

            case 13:
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 14:
                mark.GetComponent<scriptNPCClass>().SetSpeed(4);
                mark.GetComponent<scriptNPCClass>().Move(1, "north");
                mark.GetComponent<SpriteRenderer>().sortingOrder = 12;
                // The door is opened as Mark steps north and the player walks right, so both pass
                // through during the 2.1 second wait.
                frostDoor.GetComponent<scriptDoor>().SetOpen();
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 3);
                nextTrigger = "timer";
                ctimer = 2.1f;
                break;

            case 15:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                nextTrigger = "timer";
                ctimer = 3;
                break;

            case 16:
                // The player, the world loader and the object layer handler are all switched to
                // layer -1 together, before the jump, so the player and the loaded world match.
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                // The player lands 3 units below Kris and Mark is placed one unit to the player's
                // left, then made active and live.
                player.GetComponent<scriptOWPlayer>().JumpTo(kris.transform.position + new Vector3(0, -3, 0));
                mark.transform.position = player.transform.position + Vector3.left;
                mark.SetActive(true);
                mark.GetComponent<scriptNPCClass>().SetLive(true);
                mark.SetActive(true);
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 17:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
                break;

            case 18:
                kris.GetComponent<scriptNPCClass>().FaceDirection(2);
                nextTrigger = "timer";
                ctimer = 1f;
                break;

            case 19:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 20:
                mark.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 21:
                kris.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 22:
                nextTrigger = "timer";
                ctimer = 1;
                break;

            case 23:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 1;
                break;

            case 24:
                kris.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 25:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 1;
                break;

            case 26:
                // Starts the battle and parks the scene in the empty step 27. miscTimer is set to
                // 5 so the post-battle check in CustomUpdate waits at least 5 seconds before it
                // first looks for the battle screen.
                StartBattle();
                miscTimer = 5;
                nextTrigger = string.Empty;
                step = 27;
                break;

            case 27:
                break;

            case 28:
                kris.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 29:
                mark.GetComponent<scriptNPCClass>().Move(1, "north");
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 30:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[13]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 31:
                kris.GetComponent<scriptNPCClass>().Move(2, "east");
                nextTrigger = "timer";
                ctimer = 3;
                break;

            case 32:
                kris.GetComponent<scriptNPCClass>().FaceDirection(0);
                nextTrigger = "timer";
                ctimer = 4;
                break;

            case 33:
                kris.GetComponent<scriptNPCClass>().Move(1, "west");
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[14]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 34:
                player.GetComponent<scriptOWPlayer>().Free();
                // Mark is detached from any parent before being destroyed, and the flag records
                // the win over Kris.
                mark.transform.parent = null;
                mark.GetComponent<scriptNPCClass>().SetToFollow(true);
                Destroy(mark.gameObject);
                global.GetComponent<scriptEventBools>().SetValue("flagFrobecBeatKris", true);
                nextTrigger = "timer";
                ctimer = 1;
                break;
        }
    }

    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;

        // If sensorA has been destroyed while the scene is still in steps 0–9, the opening is
        // skipped: step becomes 11 and started is set, which places Mark and frees the player.
        if (sensorA == null && step < 10)
        {
            step = 11;
            started = true;
        }

        // Watches for the player inside the open box 486 < x < 495, 35 < y < 39. For example a
        // player at (490, 37) moves the scene to step 13, while one at (490, 39) does not, since
        // the bounds are strict.
        if (step == 12)
        {
            if (player.transform.position.x > 486)
            {
                if (player.transform.position.x < 495)
                {
                    if (player.transform.position.y > 35)
                    {
                        if (player.transform.position.y < 39)
                        {
                            step = 13;
                        }
                    }
                }
            }
        }

        // Runs only while parked after the battle and once miscTimer has run out, so it polls
        // rather than checking every frame.
        if (step == 27 && miscTimer < 0)
        {
            // The battle is treated as over when no object tagged "BattleScreen" remains.
            if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
            {
                // If the marker still exists, the scene rewinds to step 11 and Mark is put back at
                // his waiting spot, so the player must meet the area trigger and fight again. If
                // it was destroyed, the scene goes on at step 28.
                if (flagHold != null)
                {
                    step = 11;
                    mark.transform.position = new Vector3(489.5f, 39.5f, 0);
                }
                else
                {
                    step = 28;
                }
            }
            // Re-armed on every pass, so while the battle screen exists the check repeats every
            // 0.5 seconds.
            miscTimer = 0.5f;
        }

        if (step == 32)
        {
            // MoveTowards limits each frame to 0.2 × deltaTime toward a point always 0.2 units
            // further left, so the blockade slides left at 0.2 units per second. Over the 4 second
            // wait set in case 32 that is about 0.8 units.
            blockade.transform.position = Vector3.MoveTowards(blockade.transform.position, blockade.transform.position + new Vector3(-0.2f, 0, 0), 0.2f * Time.deltaTime);
        }

    }

    /// <summary>
    /// Builds one row per enemy from monsters and lvls (which must be at least as long as
    /// monsters), applies optional moveset and palette overrides, creates the marker, and spawns
    /// and configures the battle transition at the player.
    /// </summary>
    void StartBattle()
    {
        // Each enemy row holds 26 string fields, filled from the array GenerateEnemy returns.
        string[,] monster = new string[monsters.Length, 26];

        for (int i = 0; i < monsters.Length; i++)
        {
            string[] line = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);

            // Overrides apply only when the override array is exactly as long as monsters and the
            // entry is neither null nor empty. For example, with two monsters and one moveset no
            // moveset is replaced, while with two monsters and movesets {"", "x"} only the second
            // enemy's field 9 becomes "x".
            if (movesets.Length == monsters.Length && movesets[i] != null && movesets[i] != string.Empty)
            {
                line[9] = movesets[i];
            }
            if (palettes.Length == monsters.Length && palettes[i] != null && palettes[i] != string.Empty)
            {
                line[11] = palettes[i];
            }

            // Copies the generated fields column by column into the enemy's row of the table.
            for (int j = 0; j < line.Length; j++)
            {
                monster[i, j] = line[j];
            }
        }

        // I know this is super hacky but oh well
        flagHold = new GameObject();


        // The enemy table and the song are set on the player before the transition is spawned.
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monster);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
        // The transition is spawned 2 units left of and 1 unit above the player.
        GameObject transition = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);

        // Grab items
        string[,] items = new string[battleItems.Length, 2];
        // Pairs each item name with its quantity as strings, so battleItemsQuantity must be at
        // least as long as battleItems. With {"a", "b"} and {3, 1} the table is
        // {{"a","3"},{"b","1"}}.
        for (int i = 0; i < battleItems.Length; i++)
        {
            items[i, 0] = battleItems[i].ToString();
            items[i, 1] = battleItemsQuantity[i].ToString();
        }

        transition.GetComponent<scriptBattleTransition>().items = items;
        // Fleeing and taming are turned off, and the marker is handed over as destroyOnDefeat;
        // CustomUpdate later reads its state to pick the outcome.
        transition.GetComponent<scriptBattleTransition>().warpToSafety = true;
        transition.GetComponent<scriptBattleTransition>().canFlee = false;
        transition.GetComponent<scriptBattleTransition>().tamerImage = tamerImage;
        transition.GetComponent<scriptBattleTransition>().canTame = false;
        transition.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        transition.GetComponent<scriptBattleTransition>().backdrop = battleBG;
    }
}
