/*
 * Plays a scripted sequence: the player and Anne are walked past barriers that are then switched
 * on, a legend object changes sprite, a forced battle is fought, and the pair are moved twice to
 * see the mayor before the sequence ends. RunStep handles one numbered step at a time, setting
 * nextTrigger (and ctimer for "timer") to say what ends the step. In step 1, upMode is fixed from
 * where the player stands relative to Anne, and it picks a mirrored route in several later steps.
 * Step 15 calls StartBattle and parks the sequence at step 16, where CustomUpdate takes over.
 * CustomUpdate watches flagHold, the object StartBattle hands to the battle transition: if
 * flagHold is gone it moves to 17; otherwise it spawns a sensor and, once that is destroyed, sends
 * the sequence back to step 14.
 */
using UnityEngine;

public class script32AppentonPostSage : classCutscene
{
    public GameObject anne;
    public GameObject[] barriers;
    public GameObject appentonLegend;
    public Sprite[] appentonSprite;
    public GameObject mayor;
    public GameObject assistant;
    /// <summary>
    /// Clone of mayor made in step 25 and destroyed in step 37, so mayorHold and assistantHold are
    /// only valid between those two steps.
    /// </summary>
    GameObject mayorHold;
    GameObject assistantHold;

    /// <summary>
    /// Scene objects, not clones, turned in step 30 after the second move, when the clones are not
    /// in view.
    /// </summary>
    public GameObject naturalMayor;
    public GameObject naturalAssistant;

    /// <summary>
    /// Parallel arrays read by StartBattle. lvls needs at least one entry per monster, while
    /// movesets and palettes are applied only when their length equals monsters.Length.
    /// </summary>
    public int[] monsters; public int[] lvls; public string[] movesets; public string[] palettes;
    /// <summary>
    /// StartBattle pairs battleItems and battleItemsQuantity by index, so the quantity array needs
    /// at least as many entries as the item array.
    /// </summary>
    public string[] battleItems; public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    public string[] battleTextSpecial;
    /// <summary>
    /// Holds the five localized battle texts built in StartBattle and handed to the battle
    /// transition.
    /// </summary>
    string[] tempText;
    public Sprite[] battleBG;

    public string[] dialogue;
    public GameObject genericSensor;

    /// <summary>
    /// New empty object for each battle attempt, given to the transition as destroyOnDefeat.
    /// CustomUpdate treats its destruction as the signal to go on to step 17; Unity's == null is
    /// true for destroyed objects.
    /// </summary>
    GameObject flagHold;
    /// <summary>
    /// Sensor spawned below the legend when a battle ends with flagHold still present; when it is
    /// destroyed, the sequence returns to step 14.
    /// </summary>
    GameObject sensorB;
    /// <summary>
    /// Set together with sensorB so the rewind check in CustomUpdate fires only for a sensor this
    /// script made. Without it, the check would also fire while sensorB is simply unassigned.
    /// </summary>
    bool hasBattled;
    /// <summary>
    /// Counted down every frame in CustomUpdate and reset to 5 seconds when a battle starts, so
    /// step 16 waits at least that long before checking for the battle screen.
    /// </summary>
    float miscTimer;
    /// <summary>
    /// Limits the sensor to one spawn per battle attempt; StartBattle clears it for the next
    /// attempt.
    /// </summary>
    bool recreatedSensor;
    /// <summary>
    /// Set only in step 1, when the player stands above Anne, and never cleared. Steps 1, 4, 5, 9,
    /// 11, 17 and 22 use it to choose a mirrored route or camera direction.
    /// </summary>
    bool upMode;

    /// <summary>
    /// Removed when the fight begins; entries may already be destroyed when the step repeats.
    /// </summary>
    public GameObject[] disposables;

    public override void RunStep(int s)
    {
        switch (s)
        {
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();

                //Anne: Go GO out the way!
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;


            //anne
            case 1:
                // Heights are compared once here; since nothing sets upMode back to false, the
                // route chosen now holds for the rest of the sequence.
                if (player.transform.position.y > anne.transform.position.y)
                {
                    upMode = true;
                    player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                }

                if (upMode)
                {
                    anne.GetComponent<scriptNPCClass>().FaceDirection(0);
                    player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                }
                else
                {
                    anne.GetComponent<scriptNPCClass>().FaceDirection(2);
                }

                //Anne: What in the world? There's so much going on!
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;


            case 2:
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //anne
            case 3:
                //Anne: Yes, but... I'm concerned about the ones accusing... well, now they're losing their minds!
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 4:
                // The south walk is 5 units when starting below Anne and 6 from above; in both
                // routes the player and Anne cover the same distance.
                if (!upMode)
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
                    anne.GetComponent<scriptNPCClass>().Move(5, "south");
                }
                else
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 6);
                    anne.GetComponent<scriptNPCClass>().Move(6, "south");
                }

                nextTrigger = "timer"; ctimer = 2.5f;
                break;

            case 5:
                // The one-unit move is split by route: from below, the player goes left and Anne
                // south; from above, the player goes down and Anne west.
                if (!upMode)
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                    anne.GetComponent<scriptNPCClass>().Move(1, "south");
                }
                else
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                    anne.GetComponent<scriptNPCClass>().Move(1, "west");
                }
                nextTrigger = "timer"; ctimer = 0.6f;
                break;

            case 6:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 6);
                anne.GetComponent<scriptNPCClass>().Move(6, "west");
                nextTrigger = "timer"; ctimer = 2.8f;
                break;

            case 7:
                nextTrigger = "timer"; ctimer = 0.2f;
                break;

            case 8:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
                anne.GetComponent<scriptNPCClass>().Move(3, "north");
                nextTrigger = "timer"; ctimer = 1.5f;
                break;

            case 9:
                // Mirrored sidestep: from below, the player walks left while Anne moves east; from
                // above, the player walks right and Anne west.
                if (!upMode)
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 3);
                    anne.GetComponent<scriptNPCClass>().Move(3, "east");

                }
                else
                {
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 3);
                    anne.GetComponent<scriptNPCClass>().Move(3, "west");
                }

                nextTrigger = "timer"; ctimer = 0.8f;
                break;

            case 10:
                nextTrigger = "timer"; ctimer = 0.5f;
                break;

            //monsters destroy barriers, face up
            case 11:
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                anne.GetComponent<scriptNPCClass>().FaceDirection(0);

                // Switches on each barrier's Animator and scriptTimeToLive. Every entry must carry
                // both components, or GetComponent returns null and the access throws.
                for (int i = 0; i < barriers.Length; i++)
                {
                    barriers[i].GetComponent<Animator>().enabled = true;
                    barriers[i].GetComponent<scriptTimeToLive>().enabled = true;
                }

                // The camera pans 3 units up and to the right on the lower route, and up and to
                // the left on the upper one.
                if (!upMode)
                {
                    global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1, 1, 0), 3);
                }
                else
                {
                    global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 1, 0), 3);
                }
                nextTrigger = "timer"; ctimer = 2.5f;
                break;

            //appenton legend activating
            case 12:
                appentonLegend.GetComponent<SpriteRenderer>().sprite = appentonSprite[0];
                global.GetComponent<scriptScreenEffects>().ScreenShake(1f, 3f);

                nextTrigger = "timer"; ctimer = 2f;
                break;

            //nio grown: Ah, Mayor...
            case 13:
                global.GetComponent<scriptScreenEffects>().ScreenShake(0.4f, 5f);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 14:
                global.GetComponent<scriptScreenEffects>().ScreenShake(0.4f, 5f);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //fight
            case 15:
                // Item 12 is given only once. The event flag stops a repeat of this step after a
                // lost battle from giving it again.
                if (!global.GetComponent<scriptEventBools>().GetValue("flagGaveUltContract"))
                {
                    global.GetComponent<scriptInventory>().GiveItem(12, 1);
                    global.GetComponent<scriptEventBools>().SetValue("flagGaveUltContract", true);
                }
                StartBattle();
                miscTimer = 5f;
                // nextTrigger is cleared and step is set directly to 16, whose case does nothing.
                // From there, CustomUpdate decides whether to move to 17 or back to 14.
                nextTrigger = string.Empty;
                step = 16;

                // Entries already destroyed by an earlier run of this step are skipped when it
                // repeats after a loss.
                for (int i = 0; i < disposables.Length; i++)
                {
                    if (disposables[i] != null)
                    {
                        Destroy(disposables[i].gameObject);
                    }
                }
                break;

            case 16:
                // Waiting step; CustomUpdate changes step from here.
                break;

            //back to hallway
            case 17:
                // After the battle, the camera pans down one unit and Anne walks 3 units west from
                // below or east from above.
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);

                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);

                if(!upMode)
                {
                    anne.GetComponent<scriptNPCClass>().Move(3, "west");
                }
                else
                {
                    anne.GetComponent<scriptNPCClass>().Move(3, "east");
                }

                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 18:
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                //Anne: huh? What was that? They look so pained...
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 19:
                anne.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 20:
                // Anne steps one unit south here and back north in step 21, before moving 2 units
                // aside in step 22.
                anne.GetComponent<scriptNPCClass>().Move(1, "south");
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 21:
                anne.GetComponent<scriptNPCClass>().Move(1, "north");
                nextTrigger = "timer"; ctimer = 1f;
                break;

            case 22:
                if (!upMode)
                {
                    anne.GetComponent<scriptNPCClass>().Move(2, "west");
                }
                else
                {
                    anne.GetComponent<scriptNPCClass>().Move(2, "east");
                }

                nextTrigger = "timer"; ctimer = 1.5f;
                break;

            //Anne: Let's try looking inside, see if the mayor is okay, shall we?
            case 23:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //fade black, to mayors
            case 24:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 25:
                // Before the jump, the camera is reset and the player, world loader and object
                // layer handler are all switched to layer 0.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);

                // Positions below are read from the player's transform right after JumpTo. With
                // the player at (478.5, 144.5), Anne lands at (479.5, 144.5), the assistant clone
                // at (478.5, 143.5), and the mayor clone one unit right of it at (479.5, 143.5).
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(478.5f, 144.5f, 0));
                anne.transform.position = player.transform.position + Vector3.right;
                anne.GetComponent<scriptNPCClass>().layer = 0;
                anne.GetComponent<scriptNPCClass>().SetLive(true);

                // The clones are kept in assistantHold and mayorHold so steps 28 to 37 can turn
                // them and step 37 can destroy them.
                assistantHold = (GameObject)Instantiate(assistant, player.transform.position + Vector3.down, Quaternion.identity);
                mayorHold = (GameObject)Instantiate(mayor, assistantHold.transform.position + Vector3.right, Quaternion.identity);

                anne.SetActive(true);
                anne.GetComponent<scriptNPCClass>().layer = 0;
                anne.GetComponent<scriptNPCClass>().SetLive(true);


                anne.SetActive(true);
                anne.GetComponent<scriptNPCClass>().FaceDirection(2);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                mayorHold.GetComponent<scriptNPCClass>().FaceDirection(0);
                assistantHold.GetComponent<scriptNPCClass>().FaceDirection(1);

                nextTrigger = "timer"; ctimer = 2f;
                break;

            //fade from black
            case 26:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer"; ctimer = 3f;
                break;

            //Anne: Mayor Drucie? Are you alright?
            case 27:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //mayor
            case 28:
                mayorHold.GetComponent<scriptNPCClass>().FaceDirection(0);
                assistantHold.GetComponent<scriptNPCClass>().FaceDirection(0);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 29:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 30:
                // Second move, this time onto layer -1, where the scene's own naturalMayor and
                // naturalAssistant stand instead of the clones.
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);

                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(434.5f, 140.5f, 0));
                // Anne is placed two units right of the player, e.g. (436.5, 140.5) for a player
                // at (434.5, 140.5).
                anne.transform.position = player.transform.position + Vector3.right + Vector3.right;

                anne.SetActive(true);
                anne.GetComponent<scriptNPCClass>().layer = 0;
                anne.GetComponent<scriptNPCClass>().SetLive(true);

                anne.SetActive(true);

                naturalAssistant.GetComponent<scriptNPCClass>().FaceDirection(2);
                naturalMayor.GetComponent<scriptNPCClass>().FaceDirection(2);

                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                anne.GetComponent<scriptNPCClass>().FaceDirection(0);

                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 31:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //mayor: you saw?!
            case 32:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //anne: I'll keep this quiet.
            case 33:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[13]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 34:
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                anne.GetComponent<scriptNPCClass>().FaceDirection(2);
                nextTrigger = "timer"; ctimer = 1f;
                break;


            //mayor: Not for long. heh
            case 35:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[14]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            //returning
            case 36:
                // The walk south and the fade to black are issued together in the same step.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 2);
                anne.GetComponent<scriptNPCClass>().Move(2, "south");
                global.GetComponent<scriptScreenEffects>().FadeToBlack();

                nextTrigger = "timer"; ctimer = 3f;
                break;

            case 37:
                // Back to layer 0. The clones from step 25 are destroyed here, so mayorHold and
                // assistantHold must not be used after this step.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);

                Destroy(assistantHold.gameObject);
                Destroy(mayorHold.gameObject);

                // Anne goes one unit above the player, e.g. (474.5, 147.5) for a player at (474.5,
                // 146.5).
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(474.5f, 146.5f, 0));
                anne.transform.position = player.transform.position + Vector3.up;

                anne.SetActive(true);
                anne.GetComponent<scriptNPCClass>().layer = 0;
                anne.GetComponent<scriptNPCClass>().SetLive(true);


                anne.SetActive(true);
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                anne.GetComponent<scriptNPCClass>().FaceDirection(2);



                // This step fades back in itself rather than leaving it to a separate fade step.
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //Anne: I just feel a bit uneasy now me, he was clearly doing something, and it seemed suspicious.. did he possess the mayor?
            case 38:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[15]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 39:
                anne.GetComponent<scriptNPCClass>().Move(1, "north");
                nextTrigger = "timer"; ctimer = 2f;
                break;

            //Are you okay mayor Drucie? seemed like that person harassing the fairies had control.. over your mind?
            case 40:
                anne.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[16]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 41:
                // Anne walks 8 units north; the screen then fades out and in before she is
                // destroyed in step 44.
                anne.GetComponent<scriptNPCClass>().Move(8, "north");
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 42:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer"; ctimer = 2f;
                break;

            case 43:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer"; ctimer = 1f;
                break;

            case 44:
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // Anne is destroyed here, so no later step may use her.
                Destroy(anne.gameObject);
                global.GetComponent<scriptEventBools>().SetValue("flagAppentonComplete", true);

                // flagAppentonComplete was set just above, so flagThreeCities depends only on
                // flagFrobecComplete and flagNioLegend.
                if (global.GetComponent<scriptEventBools>().GetValue("flagFrobecComplete") &&
                    global.GetComponent<scriptEventBools>().GetValue("flagAppentonComplete") &&
                    global.GetComponent<scriptEventBools>().GetValue("flagNioLegend"))
                {
                    global.GetComponent<scriptEventBools>().SetValue("flagThreeCities", true);
                }
                nextTrigger = "timer"; ctimer = 2f;
                break;
        }
    }

    /// <summary>
    /// miscTimer drops every frame whatever the step, but the checks below act only while step is
    /// 16.
    /// </summary>
    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;
        if (step == 16)
        {
            // Both conditions must hold: no object tagged BattleScreen exists, and the 5-second
            // wait since StartBattle has run out. miscTimer keeps falling below zero, so once past
            // the wait it stays past until the next battle resets it.
            if (GameObject.FindGameObjectWithTag("BattleScreen") == null && miscTimer < 0)
            {
                // flagHold is gone, meaning the object given to the transition as destroyOnDefeat
                // has been destroyed. Both legend objects are then removed and the sequence jumps
                // to step 17.
                if (flagHold == null)
                {
                    Destroy(appentonLegend);
                    // The second legend object is found by its scene name; if that name changes,
                    // Find returns null.
                    Destroy(GameObject.Find("appentonLegend (1)"));
                    step = 17;
                }
                else if (!recreatedSensor)
                {
                    // flagHold still exists, so one sensor is spawned 2 units below the legend; a
                    // legend at (x, y) gives a sensor at (x, y - 2).
                    sensorB = (GameObject)Instantiate(genericSensor, appentonLegend.transform.position + new Vector3(0, -2, 0), Quaternion.identity);
                    hasBattled = true;
                    recreatedSensor = true;
                }
            }
        }

        // Once the spawned sensor is destroyed, hasBattled is cleared first so this fires once.
        // step is then set back to 14, the message step just before fight step 15.
        if (step == 16 && hasBattled && sensorB == null)
        {
            hasBattled = false;
            step = 14;
        }
    }


    /// <summary>
    /// Builds the enemy team, items and texts for the forced fight, then spawns the battle
    /// transition near the player; step 15 calls it on every attempt.
    /// </summary>
    void StartBattle()
    {
        // Cleared so CustomUpdate can spawn a fresh sensor after this attempt.
        recreatedSensor = false;

        // One row per monster with 26 columns; each generated stat array must have at most 26
        // entries to fit the copy below.
        string[,] monsterState = new string[monsters.Length, 26];
        for (int i = 0; i < monsters.Length; i++)
        {
            string[] tempStat = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);

            // The moveset at index 9 is replaced only when movesets has exactly one entry per
            // monster and this entry is non-empty; otherwise the generated value stays.
            if (movesets.Length == monsters.Length)
            {
                if (movesets[i] != null && movesets[i] != string.Empty)
                {
                    tempStat[9] = movesets[i];
                }
            }

            // The palette at index 11 follows the same rule, based on the length of palettes.
            if (palettes.Length == monsters.Length)
            {
                if (palettes[i] != null && palettes[i] != string.Empty)
                {
                    tempStat[11] = palettes[i];
                }
            }
            for (int j = 0; j < tempStat.Length; j++)
            {
                monsterState[i, j] = tempStat[j];
            }
        }

        // A new empty object is made for each attempt and replaces the reference to any earlier
        // one.
        flagHold = new GameObject();
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monsterState);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;

        // The transition spawns 2 units left of and 1 unit above the player.
        GameObject battleTrans = (GameObject)Instantiate(battleTransition, new Vector2(player.transform.position.x - 2f, player.transform.position.y + 1f), Quaternion.identity);
        // Items become [name, quantity] rows; e.g. battleItems {"x"} with quantity {3} gives row 0
        // = ("x", "3").
        string[,] tempStates = new string[battleItems.Length, 2];
        for (int i = 0; i < battleItems.Length; i++)
        {
            tempStates[i, 0] = battleItems[i].ToString();
            tempStates[i, 1] = battleItemsQuantity[i].ToString();
        }
        battleTrans.GetComponent<scriptBattleTransition>().items = tempStates;
        // This fight uses battle id 2 and cannot be fled.
        battleTrans.GetComponent<scriptBattleTransition>().battleId = 2;
        battleTrans.GetComponent<scriptBattleTransition>().canFlee = false;
        battleTrans.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;

        // Exactly the first five battleTextSpecial keys are localized, so that array needs at
        // least five entries.
        tempText = new string[5];
        tempText[0] = global.GetComponent<scriptNPCData>().KeyToText(battleTextSpecial[0]);
        tempText[1] = global.GetComponent<scriptNPCData>().KeyToText(battleTextSpecial[1]);
        tempText[2] = global.GetComponent<scriptNPCData>().KeyToText(battleTextSpecial[2]);
        tempText[3] = global.GetComponent<scriptNPCData>().KeyToText(battleTextSpecial[3]);
        tempText[4] = global.GetComponent<scriptNPCData>().KeyToText(battleTextSpecial[4]);

        battleTrans.GetComponent<scriptBattleTransition>().battleTextMisc = tempText;
        battleTrans.GetComponent<scriptBattleTransition>().backdrop = battleBG;

    }
}
