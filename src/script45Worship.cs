/*
 * Runs a scripted confrontation as numbered steps. RunStep(s) performs one step's actions, then
 * sets nextTrigger to "timer" (with a ctimer value) or "messageComplete", or to "" when
 * CustomUpdate is meant to move the step itself. Steps 35 and 48 hand off to StartBattle, which
 * builds the enemy party and item list and spawns a battle transition. They then park on steps 36
 * and 49, which CustomUpdate polls until the battle screen is gone and flagHold shows whether the
 * battle was won. From step 54 on, every step branches on bigChoice, which CustomUpdate sets to 0
 * only at step 59 when the player picks answer "1". CustomUpdate also runs the per-call colour and
 * alpha fades on pk that some timed steps wait through.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Rewired;
using TMPro;
using UnityStandardAssets.ImageEffects;


public class script45Worship : classCutscene
{
    /// <summary>
    /// Keys passed through KeyToText before display. Indices 0 to 10 are read, so at least 11
    /// entries are needed; index 7 is shown at both step 45 and step 51.
    /// </summary>
    public string[] goodLine;
    /// <summary>
    /// Read only at indices 0 and 1, at steps 54 and 56, when bigChoice is not 0.
    /// </summary>
    public string[] badLine;
    /// <summary>
    /// Event flag set to true at step 65, and only on the bigChoice == 0 branch.
    /// </summary>
    [SerializeField] string finishFlag;
    /// <summary>
    /// Teleported, recoloured and faded during the scene. It is destroyed at step 63 on the branch
    /// where bigChoice is not 0.
    /// </summary>
    public GameObject pk;
    public GameObject surprisePopup;
    public GameObject pkBlood;
    public GameObject thirst;
    public GameObject portal;
    public GameObject blackMagic;
    public GameObject cam;
    public GameObject horribleForm;
    public GameObject worshipAbsorb;
    public GameObject portalAbsorb;
    /// <summary>
    /// Species for the first battle, paired by index with lvls, so lvls needs at least as many
    /// entries as monsters.
    /// </summary>
    public int[] monsters;
    public int[] lvls;
    /// <summary>
    /// Per-monster overrides for the first battle. Each array is used only when its length equals
    /// monsters.Length and the entry is neither null nor empty.
    /// </summary>
    public string[] movesets;
    public string[] palettes;
    /// <summary>
    /// Item names shared by both battles, paired by index with battleItemsQuantity, which must be
    /// at least as long.
    /// </summary>
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    public Sprite[] battleBG;
    /// <summary>
    /// Species and levels for the second battle, paired by index. No moveset or palette overrides
    /// apply to them.
    /// </summary>
    public int[] monsters2;
    public int[] lvls2;
    public string[] battleText2;
    /// <summary>
    /// Grace period before battle-end polling starts. It is decreased on every CustomUpdate call,
    /// so it keeps going below zero between battles.
    /// </summary>
    float miscTimer;
    bool goodPath = true;
    /// <summary>
    /// Marker object created anew by each StartBattle call. If Unity reports it as null once the
    /// battle screen is gone, the cutscene continues; if it still exists, the loss branch resets
    /// pk.
    /// </summary>
    GameObject flagHold;
    /// <summary>
    /// Recorded at step 0, before any teleport, so the loss branches in CustomUpdate can put pk
    /// back where it stood.
    /// </summary>
    Vector3 pkStartSpot = Vector3.zero;
    /// <summary>
    /// -1 until the step 59 choice. 0 selects the goodLine branches from step 54 on; any other
    /// value selects the badLine and transformation branches.
    /// </summary>
    int bigChoice = -1;

    /// <summary>
    /// Each branch runs one step's actions and then sets how the next step is reached. A step value
    /// with no matching branch changes nothing here.
    /// </summary>
    public override void RunStep(int s)
    {
        if (s == 0)
        {
            player.GetComponent<scriptOWPlayer>().Halt();
            pkStartSpot = pk.transform.position;
            pk.GetComponent<scriptNPCClass>().FaceDirection(0);
            nextTrigger = "timer";
            ctimer = 2;
        }

        if (s == 1)
        {
            // Camera pans 8 up and then 4 down over steps 1 and 2, each followed by a 6-count
            // timer.
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 8);
            nextTrigger = "timer";
            ctimer = 6;
        }

        if (s == 2)
        {
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 4);
            nextTrigger = "timer";
            ctimer = 6;
        }

        if (s == 3)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[0]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 4)
        {
            nextTrigger = "timer";
            ctimer = 2;
        }

        if (s == 5)
        {
            pk.GetComponent<scriptNPCClass>().FaceDirection(2);
            // Only ctimer is set here, so nextTrigger keeps whatever value it already holds when
            // this step runs.
            ctimer = 2;
        }

        if (s == 6)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[1]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 7)
        {
            // Teleport pattern: a blackMagic effect is spawned at pk's old spot and again at the
            // new one, 2 units above the player, and sortingOrder is raised to 8.
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.transform.position = player.transform.position + new Vector3(0, 2, 0);
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
            pk.GetComponent<scriptNPCClass>().FaceDirection(2);
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 4);

            nextTrigger = "timer";
            ctimer = 3;
        }

        if (s == 8)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[2]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 9)
        {
            // As at step 5, only ctimer is set and nextTrigger is left unchanged.
            ctimer = 2;
        }

        if (s == 10)
        {
            pk.GetComponent<scriptNPCClass>().FaceDirection(0);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[3]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 11)
        {
            ctimer = 8;
        }

        if (s == 13)
        {
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            // Same teleport pattern, but 6 units above the player and with sortingOrder 15, paired
            // with an upward camera move of 7.
            pk.transform.position = player.transform.position + new Vector3(0, 6, 0);
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.GetComponent<SpriteRenderer>().sortingOrder = 15;
            pk.GetComponent<scriptNPCClass>().FaceDirection(0);
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 7);

            nextTrigger = "timer";
            ctimer = 3;
        }

        if (s == 14)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[4]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 15)
        {
            // Shows thirst and turns on glitch type Type1. Both are undone after the first battle,
            // at steps 36 to 38.
            thirst.SetActive(true);
            cam.GetComponent<GlitchImageEffect>().enabled = true;
            cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type1;
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);

            nextTrigger = "timer";
            ctimer = 5;
        }
        



        if (s == 35)
        {
            // nextTrigger "" stops automatic advance, and step jumps straight to 36 for
            // CustomUpdate to watch. The 4-count miscTimer gives the transition time to create its
            // "BattleScreen" object before that object's absence is read as the battle's end.
            StartBattle(0);
            nextTrigger = "";
            miscTimer = 4;
            step = 36;
        }

        if (s == 36)
        {
            // Steps 36 and 37 both destroy thirst, and step 38 repeats the glitch disable from
            // step 37.
            Destroy(thirst.gameObject);
        }

        if (s == 37)
        {
            Destroy(thirst.gameObject);
            cam.GetComponent<GlitchImageEffect>().enabled = false;
            nextTrigger = "timer";
            ctimer = 4;
        }

        if (s == 38)
        {
            cam.GetComponent<GlitchImageEffect>().enabled = false;
            pk.GetComponent<scriptNPCClass>().FaceDirection(2);
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.transform.position = player.transform.position + new Vector3(0, 2, 0);
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
            pk.GetComponent<scriptNPCClass>().FaceDirection(0);

            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 39)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[5]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 40)
        {
            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 41)
        {
            pk.GetComponent<scriptNPCClass>().Struggle(3);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[6]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 42)
        {
            cam.GetComponent<GlitchImageEffect>().enabled = true;
            cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type2;

            nextTrigger = "timer";
            ctimer = 8;
        }

        if (s == 43)
        {
            cam.GetComponent<GlitchImageEffect>().enabled = false;

            // Unlike the other repositions, this one spawns no blackMagic effect and leaves
            // sortingOrder unchanged.
            pk.transform.position = player.transform.position + new Vector3(0, 6, 0);
            pk.GetComponent<scriptNPCClass>().FaceDirection(0);

            nextTrigger = "timer";
            ctimer = 4;
        }

        if (s == 44)
        {
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 6);

            nextTrigger = "timer";
            ctimer = 4;
        }

        if (s == 45)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[7]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 46)
        {
            cam.GetComponent<GlitchImageEffect>().enabled = true;
            cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type2;

            nextTrigger = "timer";
            ctimer = 4;
        }

        if (s == 47)
        {
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            pk.transform.position = player.transform.position + new Vector3(0, 2, 0);
            pk.GetComponent<scriptNPCClass>().FaceDirection(2);
            Instantiate(blackMagic, pk.transform.position, Quaternion.identity);
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 4);

            nextTrigger = "timer";
            ctimer = 5;
        }

        if (s == 48)
        {
            cam.GetComponent<GlitchImageEffect>().enabled = false;
            // Second battle with the same handoff as step 35, parking on step 49 instead of 36.
            StartBattle(1);
            nextTrigger = "";
            miscTimer = 4;
            step = 49;
        }

        if (s == 50)
        {
            // After the second win, pk is placed 2 units above the player, drawn at order 8, with
            // pkBlood shown. Step 51 repeats the order and blood settings.
            pk.transform.position = player.transform.position + new Vector3(0, 2, 0);
            pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
            pkBlood.SetActive(true);
            nextTrigger = "timer";
            ctimer = 4;
        }

        if (s == 51)
        {
            pk.GetComponent<SpriteRenderer>().sortingOrder = 8;
            pkBlood.SetActive(true);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[7]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 52)
        {
            // While step is 52, CustomUpdate darkens pk's colour during this 2-count wait.
            nextTrigger = "timer";
            ctimer = 2;
        }

        if (s == 53)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[8]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 54)
        {
            // On the first pass bigChoice is still -1, so steps 54 to 58 show badLine[0] and
            // badLine[1] and end at the step 58 choice prompt.
            if (bigChoice == 0)
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[9]), false);
                nextTrigger = "messageComplete";
            }
            else
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badLine[0]), false);
                nextTrigger = "messageComplete";
            }
        }

        if (s == 55)
        {
            if (bigChoice == 0)
            {
                // Both branches wait the same second.
                ctimer = 1;
                nextTrigger = "timer";
            }
            else
            {
                ctimer = 1;
                nextTrigger = "timer";
            }
        }

        if (s == 56)
        {
            if (bigChoice == 0)
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodLine[10]), false);
                nextTrigger = "messageComplete";
            }
            else
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badLine[1]), false);
                nextTrigger = "messageComplete";
            }
        }

        if (s == 57)
        {
            if (bigChoice == 0)
            {
                ctimer = 1;
                nextTrigger = "timer";
            }
            else
            {
                ctimer = 1;
                nextTrigger = "timer";
            }
        }

        if (s == 58)
        {
            if (bigChoice == 0)
            {
                ctimer = 1;
                nextTrigger = "timer";
            }
            else
            {
                // Two one-entry text arrays form the choice. nextTrigger "" and step 59 leave the
                // wait to CustomUpdate, which reads the answer.
                string[] c1 = { global.GetComponent<scriptNPCData>().KeyToText("?000629") };
                string[] c2 = { global.GetComponent<scriptNPCData>().KeyToText("?000627") };
                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(c1, c2, 0);

                nextTrigger = "";
                step = 59;
            }
        }

        if (s == 60)
        {
            if (bigChoice == 0)
            {
                // Good branch: pkBlood is removed, and during this 5-count wait CustomUpdate fades
                // pk's alpha, because the step 60 check there runs only when bigChoice is 0.
                Destroy(pkBlood);
                ctimer = 5;
                nextTrigger = "timer";
            }
            else
            {
                player.GetComponent<scriptOWPlayer>().SetAnim("Aux1");
                ctimer = 2;
                nextTrigger = "timer";
            }
        }

        if (s == 61)
        {
            if (bigChoice == 0)
            {
                // Only ctimer is set, so nextTrigger keeps its current value.
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                ctimer = 1;
            }
            else
            {
                worshipAbsorb.SetActive(true);
                pk.GetComponent<scriptNPCClass>().Struggle(4);
                ctimer = 2;
                nextTrigger = "timer";
            }
        }

        if (s == 62)
        {
            if (bigChoice == 0)
            {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);

                nextTrigger = "timer";
                ctimer = 5;
            }
            else
            {
                // During this 4-count wait at step 62, CustomUpdate fades pk's alpha on this
                // branch. pk is then destroyed at step 63.
                ctimer = 4;
                nextTrigger = "timer";
            }
        }

        if (s == 63)
        {
            if (bigChoice == 0)
            {
                nextTrigger = "timer";
                ctimer = 5;
            }
            else
            {
                Destroy(pk.gameObject);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 6);

                nextTrigger = "timer";
                ctimer = 5;
            }
        }

        if (s == 64)
        {
            if (bigChoice == 0)
            {
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                ctimer = 2;
                nextTrigger = "timer";
            }
            else
            {
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
                player.GetComponent<scriptOWPlayer>().SetAnim("Aux1");

                nextTrigger = "timer";
                ctimer = 2;
            }
        }

        if (s == 65)
        {
            if (bigChoice == 0)
            {
                // Ends the good branch: camera reset, player freed and finishFlag stored. Only
                // ctimer is set, and steps 66 to 68 have empty good branches.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptEventBools>().SetValue(finishFlag, true);
                ctimer = 1;
            }
            else
            {
                portalAbsorb.SetActive(true);
                nextTrigger = "timer";
                ctimer = 2;
            }
        }

        if (s == 66)
        {
            if (bigChoice == 0)
            {
                
            }
            else
            {
                // Raises bloom to 1.4 and turns on glitch type Type1 together with the
                // portalAbsorb effect from step 65.
                cam.GetComponent<Bloom>().bloomIntensity = 1.4f;
                cam.GetComponent<GlitchImageEffect>().enabled = true;
                cam.GetComponent<GlitchImageEffect>().type = GlitchImageEffect.GlitchType.Type1;
                nextTrigger = "timer";
                ctimer = 6;
            }
        }

        if (s == 67)
        {
            if (bigChoice == 0)
            {
                
            }
            else
            {
                global.GetComponent<scriptScreenEffects>().CameraSticky();
                Destroy(portal);
                Destroy(portalAbsorb);
                // Moves the player 8 units right and reveals horribleForm, then waits a 30-count
                // timer before step 68.
                player.GetComponent<scriptOWPlayer>().JumpTo(player.transform.position + new Vector3(8, 0, 0));
                horribleForm.SetActive(true);

                nextTrigger = "timer";
                ctimer = 30;
            }
        }

        if (s == 68)
        {
            if (bigChoice == 0)
            {

            }
            else
            {
                // The final fade sets no trigger, so no further step is requested here.
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
            }
        }
    }

    /// <summary>
    /// Runs work keyed on the current step: battle-end detection at 36 and 49, a colour fade at 52,
    /// alpha fades at 60 or 62 depending on bigChoice, and choice polling at 59.
    /// </summary>
    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;

        if (step == 36)
        {
            if (miscTimer < 0)
            {
                // The battle counts as over only after the grace period and once no object tagged
                // "BattleScreen" exists.
                if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
                {
                    // A destroyed flagHold compares equal to null in Unity, so this branch
                    // continues to step 37. The else branch puts pk back at pkStartSpot and sets
                    // step -1, which matches no RunStep branch and no CustomUpdate check.
                    if (flagHold == null)
                    {
                        player.GetComponent<scriptOWPlayer>().Halt();
                        step = 37;
                        nextTrigger = "timer";
                    }
                    else
                    {
                        pk.transform.position = pkStartSpot;
                        thirst.SetActive(false);
                        step = -1;
                    }
                }
            }
        }

        if (step == 49)
        {
            if (miscTimer < 0)
            {
                if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
                {
                    if (flagHold == null)
                    {
                        player.GetComponent<scriptOWPlayer>().Halt();
                        step = 50;
                        nextTrigger = "timer";
                    }
                    else
                    {
                        pk.transform.position = pkStartSpot;
                        // Same outcome handling as step 36, except that it continues to step 50
                        // and the loss path also turns pk to face direction 0.
                        pk.GetComponent<scriptNPCClass>().FaceDirection(0);
                        thirst.SetActive(false);
                        step = -1;
                    }
                }
            }
        }

        if (step == 52)
        {
            Color col = pk.GetComponent<SpriteRenderer>().color;
            // Only the red channel is tested, and all three channels are scaled together. Starting
            // from r = 1, the colour is scaled 9 times (0.9^8 is about 0.43, 0.9^9 about 0.387)
            // before the test fails; if r starts at 0.4 or below, nothing changes.
            if (col.r > 0.4)
            {
                col.r *= 0.9f;
                col.g *= 0.9f;
                col.b *= 0.9f;
                pk.GetComponent<SpriteRenderer>().color = col;
            }
        }

        if (bigChoice == 0)
        {
            if (step == 60)
            {
                Color col = pk.GetComponent<SpriteRenderer>().color;
                // Alpha is multiplied by 0.9 on each call, so the speed depends on how often
                // CustomUpdate runs. After 60 calls alpha is about 0.0018 of its start.
                col.a *= 0.9f;
                pk.GetComponent<SpriteRenderer>().color = col;
            }
        }
        else
        {
            if (step == 59)
            {
                // The first report entry is compared as text. "0" keeps the bad branch with a
                // 1-unit walk up; "1" switches to the good branch. Any other value leaves step 59
                // waiting. Both answers set nextTrigger to "timer" without setting ctimer.
                if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
                {
                    step = 59;
                    player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                    nextTrigger = "timer";
                }
                if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "1")
                {
                    // Answer 1 switches to the good ending; the timer then runs step 60.
                    bigChoice = 0;
                    step = 59;
                    nextTrigger = "timer";
                }
            }

            if (step == 62)
            {
                Color col = pk.GetComponent<SpriteRenderer>().color;
                col.a *= 0.9f;
                pk.GetComponent<SpriteRenderer>().color = col;
            }
        }
    }

    /// <summary>
    /// Builds the enemy grid, one row per monster, from GenerateEnemy results, then spawns the
    /// battle transition at the player's x - 2, y + 1. It hands over items and backdrop, disallows
    /// fleeing and warping to safety, and creates a fresh flagHold. id 0 uses monsters, lvls and
    /// the overrides; any other id uses monsters2 and lvls2.
    /// </summary>
    void StartBattle(int id)
    {
        if (id == 0)
        {
            // Each row holds 26 entries, so a GenerateEnemy result must not be longer than 26 to
            // fit.
            string[,] enemies = new string[monsters.Length, 26];

            for (int i = 0; i < monsters.Length; i++)
            {
                string[] generatedMonster = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], "");
                if (movesets.Length == monsters.Length)
                {
                    if (movesets[i] != null && movesets[i] != "")
                    {
                        // Entry 9 of the generated monster is replaced by the moveset override and
                        // entry 11 by the palette override. Otherwise the generated values stay.
                        generatedMonster[9] = movesets[i];
                    }
                }

                if (palettes.Length == monsters.Length)
                {
                    if (palettes[i] != null && palettes[i] != "")
                    {
                        generatedMonster[11] = palettes[i];
                    }
                }

                for (int j = 0; j < generatedMonster.Length; j++)
                {
                    enemies[i, j] = generatedMonster[j];
                }
            }


            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(enemies);
            // The song is set on the player before the transition is spawned.
            player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
            GameObject t = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;



            string[,] itemList = new string[battleItems.Length, 2];
            for (int i = 0; i < battleItems.Length; i++)
            {
                // Each row is a name and quantity pair as text, so names {"A", "B"} with
                // quantities {3, 1} give rows {"A", "3"} and {"B", "1"}.
                itemList[i, 0] = battleItems[i].ToString();
                itemList[i, 1] = battleItemsQuantity[i].ToString();
            }

            t.GetComponent<scriptBattleTransition>().items = itemList;
            t.GetComponent<scriptBattleTransition>().warpToSafety = false;
            t.GetComponent<scriptBattleTransition>().canFlee = false;
            t.GetComponent<scriptBattleTransition>().backdrop = battleBG;
            // The battle destroys this marker on a win; CustomUpdate reads it.
            flagHold = new GameObject();
            t.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        }

        else
        {
            // Same grid layout as the first battle but with no moveset or palette overrides.
            // Items, song and backdrop are the same fields used by id 0.
            string[,] enemies = new string[monsters2.Length, 26];

            for (int i = 0; i < monsters2.Length; i++)
            {
                string[] generatedMonster = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters2[i], lvls2[i], "");
                for (int j = 0; j < generatedMonster.Length; j++)
                {
                    enemies[i, j] = generatedMonster[j];
                }
            }

            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(enemies);
            player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
            GameObject t = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;



            string[,] itemList = new string[battleItems.Length, 2];
            for (int i = 0; i < battleItems.Length; i++)
            {
                itemList[i, 0] = battleItems[i].ToString();
                itemList[i, 1] = battleItemsQuantity[i].ToString();
            }

            t.GetComponent<scriptBattleTransition>().items = itemList;
            t.GetComponent<scriptBattleTransition>().warpToSafety = false;
            t.GetComponent<scriptBattleTransition>().canFlee = false;
            t.GetComponent<scriptBattleTransition>().backdrop = battleBG;
            // The battle destroys this marker on a win; CustomUpdate reads it.
            flagHold = new GameObject();
            t.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        }
    }
}
