/*
 * Plays a scripted scene as a numbered series of steps that ends in a forced battle. RunStep
 * performs step s: it pans the camera, warps pk with blackMagic effects, toggles the camera's
 * GlitchImageEffect and shows lines from goodLine. Each step sets nextTrigger either to "timer",
 * with a delay in ctimer, or to "messageComplete". CustomUpdate does the timed work between steps:
 * it fades sprites during steps 29, 41 and 42, and at step 36 it waits until no
 * BattleScreen-tagged object remains. StartBattle builds the enemy table and the battle transition
 * and creates flagHold; whether that marker still exists decides if the scene resumes at step 37
 * or sends pk back to where it stood at step 0.
 */
using UnityEngine;

public class script44Torture : classCutscene
{
    /// <summary>
    /// Localization keys passed through scriptNPCData.KeyToText. The steps read indices 0 through
    /// 13, so the array needs at least 14 entries.
    /// </summary>
    public string[] goodLine;
    public string[] badLine;
    public string finishFlag;

    public GameObject pk;
    public GameObject surprisePopup;
    public GameObject pkBlood;
    public GameObject mom;
    public GameObject blackMagic;
    public GameObject cam;
    public GameObject[] ironMaiden;

    public GameObject destruct;

    /// <summary>
    /// pk's position, captured at step 0. CustomUpdate restores it when the battle marker survives,
    /// which undoes the teleports made by later steps.
    /// </summary>
    private Vector3 pkStartSpot = Vector3.zero;
    
    /// <summary>
    /// Parallel battle arrays. lvls[i] is the level for monsters[i], so lvls must be at least as
    /// long as monsters. movesets and palettes apply only when their length equals monsters.Length.
    /// battleItemsQuantity pairs with battleItems by index.
    /// </summary>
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
    int bigChoice = -1;


    /// <summary>
    /// Countdown that CustomUpdate decrements on every call, at any step. Step 35 sets it to 4, and
    /// only its sign at step 36 matters.
    /// </summary>
    float miscTimer;
    /// <summary>
    /// Marker created by StartBattle and handed to the battle transition. After the battle,
    /// CustomUpdate tests it against null to choose a branch.
    /// </summary>
    GameObject flagHold;

    /// <summary>
    /// Each case ends by choosing what finishes the step: "timer" with ctimer seconds, or
    /// "messageComplete" after ShowMessage. Case 35 sets neither, because CustomUpdate moves the
    /// step on by itself.
    /// </summary>
    public override void RunStep(int s)
    {
        switch (s)
        {
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                // Recorded before any warp, so the teleports of later steps can be undone.
                pkStartSpot = pk.transform.position;
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 1:
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 7);
                nextTrigger = "timer";
                ctimer = 6;
                break;
            case 2:
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                // pk is warped rather than walked. A blackMagic effect is spawned at both the old
                // and the new spot, and sortingOrder 8 sets how it layers against other sprites.
                pk.transform.position = player.transform.position + new Vector3(0, 1.0f, 0);
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
                pk.GetComponent<scriptNPCClass>().FaceDirection(2);
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 3:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 4:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 5:
                // The glitch stays on through the iron maiden steps and is turned off at step 11.
                cam.GetComponent<GlitchImageEffect>().enabled = true;
                cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type2;
                @global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 1, 0), 5);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 6:
                // Steps 6 to 9 start ironMaiden[0] to [3] one second apart, each disabling the
                // previous Animator, so the array needs at least four elements. The camera tours
                // around them and returns to base at step 9.
                ironMaiden[0].GetComponent<Animator>().enabled = true;
                ironMaiden[0].GetComponent<scriptAnimateThenReset>().enabled = true;
                @global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1, 1), 3);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 7:
                ironMaiden[0].GetComponent<Animator>().enabled = false;
                ironMaiden[1].GetComponent<Animator>().enabled = true;
                ironMaiden[1].GetComponent<scriptAnimateThenReset>().enabled = true;
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 6);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 8:
                ironMaiden[1].GetComponent<Animator>().enabled = false;
                ironMaiden[2].GetComponent<Animator>().enabled = true;
                ironMaiden[2].GetComponent<scriptAnimateThenReset>().enabled = true;
                @global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1, -1), 3);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 9:
                ironMaiden[2].GetComponent<Animator>().enabled = false;
                ironMaiden[3].GetComponent<Animator>().enabled = true;
                ironMaiden[3].GetComponent<scriptAnimateThenReset>().enabled = true;
                @global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 3;
                break;
            case 10:
                ironMaiden[3].GetComponent<Animator>().enabled = false;
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                // pk is placed 7 units above the player, matching this step's 7-unit upward pan.
                // sortingOrder 15 draws it above the order-8 placements used in other steps.
                pk.transform.position = player.transform.position + new Vector3(0, 7.0f, 0);
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                pk.GetComponent<SpriteRenderer>().sortingOrder = 15;
                pk.GetComponent<scriptNPCClass>().FaceDirection(2);
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 7);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 11:
                cam.GetComponent<GlitchImageEffect>().enabled = false;
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 12:
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 5);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 13:
                // The effect plays 0.8 s before mom is activated at step 14, so she appears out of
                // it.
                Instantiate(blackMagic, mom.transform.position, Quaternion.identity);
                nextTrigger = "timer";
                ctimer = 0.8f;
                break;
            case 14:
                mom.SetActive(true);
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 15:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 16:
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 17:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 18:
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                pk.transform.position = player.transform.position + new Vector3(0, 1.0f, 0);
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
                pk.GetComponent<scriptNPCClass>().FaceDirection(2);
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 19:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 20:
                // Unlike steps 2 and 18, only the destination gets a blackMagic effect here.
                pk.transform.position = player.transform.position + new Vector3(0, 4.0f, 0);
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
                pk.GetComponent<scriptNPCClass>().FaceDirection(2);
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 21:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[6]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 22:
                nextTrigger = "timer";
                ctimer = 5;
                break;
            case 23:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[7]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 24:
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 25:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[8]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 26:
                mom.GetComponent<scriptNPCClass>().Struggle(2.0f);
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 27:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[9]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 28:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[10]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 29:
                // Step 29 lasts 1 s, and during it CustomUpdate darkens mom's sprite.
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 30:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 31:
                // The destruct effect is spawned at mom's last position before Destroy removes
                // her.
                Instantiate(destruct, mom.transform.position, Quaternion.identity);
                Destroy(mom);
                nextTrigger = "timer";
                ctimer = 3;
                break;
            case 32:
                cam.GetComponent<GlitchImageEffect>().enabled = true;
                cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type2;
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 33:
                pk.transform.position = player.transform.position + new Vector3(0, 1.0f, 0);
                Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
                cam.GetComponent<GlitchImageEffect>().enabled = false;
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 34:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[11]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 35:
                // StartBattle spawns the battle transition. Setting step to 36 directly and
                // clearing nextTrigger leaves this step to CustomUpdate. miscTimer = 4 keeps it
                // from testing for the battle screen during the first 4 s.
                StartBattle();
                nextTrigger = string.Empty;
                miscTimer = 4;
                step = 36;
                break;
            // Idle step while CustomUpdate polls for the battle screen to be gone.
            case 36:
                break;
            case 37:
                nextTrigger = "timer";
                // Near-zero delay, so step 37 passes straight on to step 38 once CustomUpdate has
                // set it.
                ctimer = 0.001f;
                break;
            case 38:
                pk.transform.position = player.transform.position + new Vector3(0, 2.0f, 0);
                @global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
                // pkBlood appears here. Step 42 fades it using pk's colour.
                pkBlood.SetActive(true);
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 39:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[12]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            case 40:
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 41:
                @global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(goodLine[13]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;
            // These 4 s are when CustomUpdate fades pk, pkBlood and the iron maidens.
            case 42:
                nextTrigger = "timer";
                ctimer = 4;
                break;
            case 43:
                // pk and every ironMaiden are destroyed only after the step-42 fade, which reads
                // them on each call.
                Destroy(pk);
                for(int i = 0; i < ironMaiden.Length; i++)
                {
                    Destroy(ironMaiden[i].gameObject);
                }
                @global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 1;
                break;
            case 44:
                @global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                // finishFlag is set only here, at the last step, after the camera is reset and the
                // player is freed.
                @global.GetComponent<scriptEventBools>().SetValue(finishFlag, true);
                nextTrigger = "timer";
                ctimer = 1;
                break;
            default: break;
        }
    }

    public override void CustomUpdate()
    {
        // Runs every call regardless of step. Its value only matters after step 35 resets it to 4.
        miscTimer -= Time.deltaTime;
        // Three conditions must all hold: the scene is waiting at step 36, at least 4 s of
        // CustomUpdate time have passed since step 35, and no object tagged BattleScreen exists.
        if (step == 36 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null)
        {
            // A destroyed flagHold compares equal to null through UnityEngine.Object's equality,
            // so this branch runs when the battle removed it. The player is halted again and the
            // scene resumes at step 37.
            if (flagHold == null)
            {
                player.GetComponent<scriptOWPlayer>().Halt();
                step = 37;
                nextTrigger = "timer";
            }
            else
            {
                // The marker still exists. pk goes back to the spot saved at step 0, and step
                // becomes -1 instead of moving on to 37.
                pk.transform.position = pkStartSpot;
                step = -1;
            }
        }

        if (step == 29)
        {
            // Each call scales red, green and blue by 0.9 while red is above 0.4, and leaves alpha
            // alone. Starting from white, 0.9^8 ≈ 0.43 still passes and 0.9^9 ≈ 0.39 stops it, so
            // the fade ends after 9 calls. A sprite whose red starts at 0.4 or below is not
            // darkened. The rate depends on the number of calls, not on Time.deltaTime.
            Color change = mom.GetComponent<SpriteRenderer>().color;
            if(change.r > 0.4)
            {
                change.r *= 0.9f;
                change.g *= 0.9f;
                change.b *= 0.9f;
                mom.GetComponent<SpriteRenderer>().color = change;
            }
        }

        if (step == 41)
        {
            // There is no floor here, so pk's colour keeps shrinking toward black for the whole of
            // step 41.
            Color change = pk.GetComponent<SpriteRenderer>().color;
            change.r *= 0.9f;
            change.g *= 0.9f;
            change.b *= 0.9f;
            pk.GetComponent<SpriteRenderer>().color = change;
        }

        if(step == 42)
        {
            // Only alpha is scaled, by 0.9 per call. pkBlood is given pk's entire colour, so it
            // also takes on the darkened tint from step 41.
            Color change = pk.GetComponent<SpriteRenderer>().color;
            change.a *= 0.9f;
            pk.GetComponent<SpriteRenderer>().color = change;
            pkBlood.GetComponent<SpriteRenderer>().color = change;

            // Every iron maiden receives element 0's colour with reduced alpha, so they all end up
            // sharing one colour. The array must not be empty.
            Color ch2 = ironMaiden[0].GetComponent<SpriteRenderer>().color;
            ch2.a *= 0.9f;
            for (int i = 0; i < ironMaiden.Length; i++)
            {
                ironMaiden[i].GetComponent<SpriteRenderer>().color = ch2;
            }
        }
    }

    void StartBattle()
    {
        // One row per monster, with 26 columns. GenerateEnemy must return at most 26 strings or
        // the copy below throws IndexOutOfRangeException; if it returns fewer, the remaining cells
        // stay null.
        string[,] genData = new string[monsters.Length, 26];
        for (int i = 0; i < monsters.Length; i++)
        {
            string[] p = @global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);
            // Index 9 of the generated data is replaced only when movesets has exactly one entry
            // per monster and this entry is non-empty. Otherwise the generated value stays.
            if (movesets.Length == monsters.Length)
            {
                if (movesets[i] != null && movesets[i] != string.Empty)
                {
                    p[9] = movesets[i];
                }
            }
            // Same rule for palettes, written to index 11.
            if (palettes.Length == monsters.Length)
            {
                if (palettes[i] != null && palettes[i] != string.Empty)
                {
                    p[11] = palettes[i];
                }
            }
            for (int j = 0; j < p.Length; j++)
            {
                genData[i, j] = p[j];
            }
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(genData);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;

        // The transition is spawned 2 units left of and 1 unit above the player. Its settings are
        // filled in straight after Instantiate.
        GameObject t = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
        // Items become [name, quantity] string pairs, and battleItemsQuantity needs at least
        // battleItems.Length entries. For example, battleItems {"a","b"} with quantities {3,1}
        // give the rows {"a","3"} and {"b","1"}.
        string[,] i2 = new string[battleItems.Length, 2];
        for(int i = 0; i < battleItems.Length; i++)
        {
            i2[i, 0] = battleItems[i].ToString();
            i2[i, 1] = battleItemsQuantity[i].ToString();
        }
        t.GetComponent<scriptBattleTransition>().items = i2;
        t.GetComponent<scriptBattleTransition>().warpToSafety = false;
        t.GetComponent<scriptBattleTransition>().canFlee = false;
        t.GetComponent<scriptBattleTransition>().backdrop = battleBG;
        // The battle destroys this marker on a win; CustomUpdate reads it.
        flagHold = new GameObject();
        t.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
    }
}
