/*
 * Runs the Nio chamber cutscene in two layers that hand control back and forth through the shared
 * step and phase counters. CustomUpdate first drives a free-walking stretch: as each flag object
 * is destroyed, the companions david and brent walk further north, until phase 6 fades out and
 * sets step 2. RunStep then plays numbered steps of moves, dialogue and effects. Step 12 parks the
 * cutscene on step 13 while CustomUpdate starts the battle at phase 7 and, once no battle screen
 * remains, jumps to step 14. The post-battle steps teleport everyone, destroy both companions and
 * set the completion flags.
 */
using UnityEngine;

public class script29NioChamberExplore : classCutscene
{
    /// <summary>
    /// Companion driven through scriptNPCClass; after each teleport it is placed one unit right of
    /// the player, and it is destroyed at step 36.
    /// </summary>
    public GameObject david;
    /// <summary>
    /// Companion placed one unit left of the player after each teleport; it is destroyed from step
    /// 29 on, so later steps must not use it without a null check.
    /// </summary>
    public GameObject brent;
    /// <summary>
    /// Trigger objects read in CustomUpdate. Entries 0 to 3 must be assigned, and each counts as
    /// reached once it reads as null, which for a Unity object includes having been destroyed.
    /// </summary>
    public GameObject[]flag;
    /// <summary>
    /// Progress of the CustomUpdate part: 0 to 6 for the walk-in, 7 while waiting for step 13 to
    /// start the battle, and 8 while the battle runs. It starts at 0 by default.
    /// </summary>
    private int phase;
    /// <summary>
    /// Lowered by Time.deltaTime on every CustomUpdate call and never clamped, so it keeps going
    /// more negative; each waiting phase resets it and then tests for below zero.
    /// </summary>
    private float miscTimer;

    /// <summary>
    /// Keys passed to KeyToText. Indices 0 to 11 are used, with 11 read at step 10 out of order, so
    /// the array needs at least twelve entries.
    /// </summary>
    public string[] dialogue;
    public GameObject button;
    public GameObject explosion;
    public Sprite freedLegend;
    public GameObject legend;
    
    /// <summary>
    /// Monster ids for StartBattle, one enemy per entry; lvls is indexed in step with this array
    /// and must be at least as long.
    /// </summary>
    public int[] monsters;
    public int[] lvls;
    /// <summary>
    /// Used only when its length equals monsters.Length, and null or empty entries keep the
    /// generated default; palettes works the same way.
    /// </summary>
    public string[] movesets;
    public string[] palettes;
    /// <summary>
    /// Item names for the battle, paired by index with battleItemsQuantity, which must be at least
    /// as long.
    /// </summary>
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;

    /// <summary>
    /// Each case sets up one step and names what ends it: "timer" with ctimer seconds, or
    /// "messageComplete" after a ShowMessage. Cases that clear nextTrigger write step directly
    /// instead, either to move straight on (steps 0 and 12) or, for the empty steps 1 and 13, to
    /// wait until CustomUpdate changes step.
    /// </summary>
    public override void RunStep(int s)
    {
        switch(s)
        {
            case 0:
            {
                // Moves to the idle step 1, where the cutscene sits while CustomUpdate plays
                // phases 0 to 6.
                nextTrigger = "";
                ctimer = 0f;
                step = 1;
                break;
            }

            case 1:
            {
                break;
            }

            case 2:
            {
                // Reached from phase 6 of CustomUpdate shortly after FadeToBlack; the 2-second
                // wait lets the fade play out before the teleport in step 3.
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }
            
            case 3:
            {
                // Teleports the player and sets the companions one unit to either side before
                // fading back in, so the jump happens while the screen is black.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(237.5f, 36.5f, 0f));
                david.transform.position = player.transform.position + new Vector3(1f, 0f, 0f);
                brent.transform.position = player.transform.position + new Vector3(-1f, 0f, 0f);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 4:
            {
                global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(0f, 1f, 0f), 3);
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 5:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 6:
            {
                david.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 7:
            {
                // Brent walks 2 north, then after 0.6 s turns 4 west; the 2-second wait in step 8
                // lets that walk play out before the button is destroyed in step 9.
                brent.GetComponent<scriptNPCClass>().Move(2, "north");
                nextTrigger = "timer";
                ctimer = 0.6f;
                break;
            }

            case 8:
            {
                brent.GetComponent<scriptNPCClass>().Move(4, "west");
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 9:
            {
                // Destroys the button, shakes the screen and shows the explosion. The legend's
                // Animator is disabled before freedLegend is assigned, because an Animator that
                // animates the sprite would overwrite it.
                Destroy(button);
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 2f);
                explosion.SetActive(true);
                legend.GetComponent<Animator>().enabled = false;
                legend.GetComponent<SpriteRenderer>().sprite = freedLegend;
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }
            
            case 10:
            {
                // Reads dialogue[11], not the next index in sequence.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 11:
            {
                player.GetComponent<scriptOWPlayer>().WalkTo(new Vector3(0f, 1f, 0f), 1);
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            // Battle
            case 12:
            {
                // Goes straight to step 13 without a trigger. phase is already 7 from
                // CustomUpdate, so the next CustomUpdate call starts the battle.
                nextTrigger = "";
                step = 13;
                break;
            }

            // Stays here until CustomUpdate sets step 14 once the battle screen is gone.
            case 13:
            {
                // Handled elsewhere.
                break;
            }

            // Post-battle.
            case 14:
            {
                // Fades out so that the relocation in step 15 happens on a black screen.
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 15:
            {
                // Teleports to the exit point. It puts the player, the world loader and the object
                // layer handler on layer 0 together, calls SetLive(true) on both companions, sets
                // their facing and resets the camera, all before step 16 fades back in.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(265.5f, -25.5f, 0f));
                david.transform.position = player.transform.position + Vector3.right;
                brent.transform.position = player.transform.position + Vector3.left;
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                david.GetComponent<scriptNPCClass>().SetLive(true);
                brent.GetComponent<scriptNPCClass>().SetLive(true);
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                david.GetComponent<scriptNPCClass>().FaceDirection(3);
                brent.GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 3f;
                break;
            }

            case 16:
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 17:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 18:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 19:
            {
                // A plain 2-second pause between lines; step 21 does the same.
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 20:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 21:
            {
                nextTrigger = "timer";
                ctimer = 2f;
                break;
            }

            case 22:
            {
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 23:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 24:
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 25:
            {
                // Brent walks 2 west and then 10 north. Steps 27 and 28 add only 0.1 s waits, so
                // he is destroyed at step 29 whether or not that walk has finished.
                brent.GetComponent<scriptNPCClass>().Move(2, "west");
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;
            }

            case 26:
            {
                brent.GetComponent<scriptNPCClass>().Move(10, "north");
                nextTrigger = "timer";
                ctimer = 0.5f;
                break;
            }

            case 27:
            {
                nextTrigger = "timer";
                ctimer = 0.1f;
                break;
            }

            case 28:
            {
                nextTrigger = "timer";
                ctimer = 0.1f;
                break;
            }

            case 29:
            {
                // Steps 30 and 31 destroy Brent again only while he still exists, since a
                // destroyed object cannot be accessed in a later frame.
                Destroy(brent.gameObject);
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 30:
            {
                if (brent != null) Destroy(brent.gameObject);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 31:
            {
                if (brent != null) Destroy(brent.gameObject);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, "", false);
                nextTrigger = "messageComplete";
                break;
            }

            case 32:
            {
                // David leaves the same way: 3 east, then 10 north, then two 0.1 s waits, and he
                // is destroyed at step 36.
                david.GetComponent<scriptNPCClass>().Move(3, "east");
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;
            }

            case 33:
            {
                david.GetComponent<scriptNPCClass>().Move(10, "north");
                nextTrigger = "timer";
                ctimer = 1f;
                break;
            }

            case 34:
            {
                nextTrigger = "timer";
                ctimer = 0.1f;
                break;
            }

            case 35:
            {
                nextTrigger = "timer";
                ctimer = 0.1f;
                break;
            }
            
            case 36:
            {
                // Final step: it destroys david, resets the camera and frees the player.
                // flagNioLegend is recorded before the combined check, so that check depends only
                // on the other two cities' flags.
                Destroy(david.gameObject);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptEventBools>().SetValue("flagNioLegend", true);

                // Once all three cities are complete, set the combined flag.
                if (global.GetComponent<scriptEventBools>().GetValue("flagFrobecComplete") && 
                    global.GetComponent<scriptEventBools>().GetValue("flagAppentonComplete") && 
                    global.GetComponent<scriptEventBools>().GetValue("flagNioLegend"))
                {
                    global.GetComponent<scriptEventBools>().SetValue("flagThreeCities", true);
                }

                // Turns off random encounters for the player. nextTrigger is not reassigned here,
                // so it keeps the "timer" value from step 35 alongside the new 1.5 s ctimer.
                player.GetComponent<scriptOWPlayer>().canEncounter = false;
                ctimer = 1.5f;
                break;
            }
        }
    }

    /// <summary>
    /// Builds the enemy pack and the item table from the inspector arrays, then spawns the battle
    /// transition. Each GenerateEnemy result is copied into one row of a 26-column table, so it
    /// must have at most 26 entries; a shorter result leaves the rest of its row null.
    /// </summary>
    void StartBattle()
    {
        // Pass in monster packs.
        string[,] monPack = new string[monsters.Length, 26];
        for(int x = 0; x < monsters.Length; x++)
        {
            string[] encodedMon = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[x], lvls[x], "");
            
            // Set up non-default movesets.
            if(movesets.Length == monsters.Length)
            {
                if(movesets[x] != null && movesets[x] != "")
                {
                    encodedMon[9] = movesets[x];
                }
            }

            // Set up non-default palettes.
            if(palettes.Length == monsters.Length)
            {
                if(palettes[x] != null && palettes[x] != "")
                {
                    encodedMon[11] = palettes[x];
                }
            }

            for(int y = 0; y < encodedMon.Length; y++)
            {
                monPack[x, y] = encodedMon[y];
            }
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monPack);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;

        // Start battle transition.
        GameObject gb = Instantiate(battleTransition,
            new Vector2(player.transform.position.x - 2f, player.transform.position.y + 1f),
            Quaternion.identity);

        // Set up items used in battle.
        string[,] items = new string[battleItems.Length, 2];
        // Each row pairs a name with its quantity as text, so battleItems {"X"} with
        // battleItemsQuantity {3} gives the row {"X", "3"}.
        for(int x = 0; x < battleItems.Length; x++)
        {
            items[x, 0] = battleItems[x].ToString();
            items[x, 1] = battleItemsQuantity[x].ToString();
        }
        gb.GetComponent<scriptBattleTransition>().items = items;
        gb.GetComponent<scriptBattleTransition>().warpToSafety = false;
        gb.GetComponent<scriptBattleTransition>().canFlee = false;
    }

    /// <summary>
    /// Lowers miscTimer, then checks the battle and walk-in phases. The phase blocks are plain ifs
    /// in order, so one call can pass through several phases when their conditions already hold. If
    /// flag[0] and flag[1] are both gone, for example, phase goes from 0 to 2 in a single call, and
    /// both walk orders are issued at once.
    /// </summary>
    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;

        // Battle.
        if(step == 13)
        {
            // Start battle.
            if(phase == 7)
            {
                StartBattle();
                phase = 8;
                // The 2-second delay keeps the BattleScreen check from being made right after the
                // transition is spawned.
                miscTimer = 2f;
            }

            // Battle over.
            if (phase == 8)
            {
                // Moves on to the post-battle steps only when the delay has run out and no object
                // tagged BattleScreen is found.
                if (miscTimer < 0f && GameObject.FindGameObjectWithTag("BattleScreen") == null)
                {
                    step = 14;
                }
            }
        }
        
        // Start walk in.
        if(phase == 0)
        {
            if(flag[0] == null)
            {
                david.GetComponent<scriptNPCClass>().Move(5, "north");
                brent.GetComponent<scriptNPCClass>().Move(5, "north");
                phase = 1;
            }
        }

        // Looking around.
        if(phase == 1)
        {
            if(flag[1] == null)
            {
                david.GetComponent<scriptNPCClass>().Move(5, "north");
                brent.GetComponent<scriptNPCClass>().Move(5, "north");
                phase = 2;
            }
        }

        // Button.
        if(phase == 2)
        {
            if(flag[2] == null)
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                david.GetComponent<scriptNPCClass>().Move(8, "north");
                brent.GetComponent<scriptNPCClass>().Move(8, "north");
                // Phase 3 waits 3 s for the 8-tile walk. It then snaps both companions to fixed
                // spots, so where they end up does not depend on how far the walk got.
                miscTimer = 3f;
                phase = 3;
            }
        }

        // Arrive at waybroken legend.
        if(phase == 3)
        {
            if(miscTimer < 0f)
            {
                david.transform.position = new Vector3(240.5f, 22.5f, 0);
                brent.transform.position = new Vector3(241.5f, 22.5f, 0);
                player.GetComponent<scriptOWPlayer>().Free();
                phase = 4;
            }
        }

        // Discuss waybroken legend.
        if(phase == 4)
        {
            if(flag[3] == null)
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 2);
                david.GetComponent<scriptNPCClass>().Move(2, "west");
                brent.GetComponent<scriptNPCClass>().Move(1, "west");
                // Phase 5 waits 1 s for these moves before the walk onward and the fade.
                miscTimer = 1f;
                phase = 5;
            }
        }

        // Walk on and fade out.
        if(phase == 5)
        {
            if(miscTimer < 0f)
            {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 4);
                david.GetComponent<scriptNPCClass>().Move(3, "north");
                brent.GetComponent<scriptNPCClass>().Move(1, "west");
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // Phase 6 starts 0.5 s into the fade to black.
                miscTimer = 0.5f;
                phase = 6;
            }
        }

        // Hand over to the scripted steps.
        if(phase == 6)
        {
            if(miscTimer < 0f)
            {
                // Brent gets one more 3-tile walk north. Setting phase 7 and step 2 hands control
                // to RunStep, which waits out the fade before the teleport in step 3.
                brent.GetComponent<scriptNPCClass>().Move(3, "north");
                miscTimer = 0.5f;
                phase = 7;
                step = 2;
            }
        }
    }
}
