/*
 * Plays an ambush by a monster family that branches on a three-way choice. RunStep drives the
 * steps, and CustomUpdate watches the battle; the two share step, newTimer and winFlag. The heal
 * branch uses up an item and jumps to step 5. There the family is cheered, the player gets items,
 * and the family walks off before the object destroys itself. The battle branch calls StartBattle
 * and parks on step 15. When no battle screen remains, CustomUpdate sends the scene back to step 0
 * with started cleared, or on to 16 for a second choice.
 */
using UnityEngine;

public class script65JungroAmbush : classCutscene
{

    public string[] dialogue;
    /// <summary>
    /// Level given to GenerateEnemy for the single foe that StartBattle builds.
    /// </summary>
    public int motherLevel = 25;
    public GameObject mother;
    public GameObject child0;
    public GameObject child1;
    public GameObject aloe;
    public GameObject happyPopup;
    public GameObject battleTransition;
    /// <summary>
    /// Empty object that StartBattle creates and hands to the battle transition as destroyOnDefeat.
    /// CustomUpdate checks whether it still exists to pick the branch after the battle.
    /// </summary>
    private GameObject winFlag;
    /// <summary>
    /// Counted down on every CustomUpdate call. Step 15 checks for the end of the battle only once
    /// it drops below zero, and starting a battle sets it back to 5 seconds.
    /// </summary>
    private float newTimer = 1;
    /// <summary>
    /// Guards the one-time animation and speed setup in CustomUpdate.
    /// </summary>
    private bool setSick;

    public override void RunStep(int s)
    {
        switch (s) {

            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                // The player's side of x 70 picks the camera move: left of it, the offset is (1,
                // 0.5) with 2; otherwise it is (-1, 0.2) with 3. The same split decides how the
                // family leaves in steps 9 and 10.
                if(player.transform.position.x < 70) {
                    global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1,0.5f,0), 2);
                } else {
                    global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 0.2f, 0), 3);
                }
                ctimer = 2;
                nextTrigger = "timer";
                break;

            case 1:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 2:
                string[] str = new string[] { global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]) };
                string[] str2 = new string[] { global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]) };
                // Both arrays hold one resolved line each. The choice made here is read back with
                // GetChoiceReport in step 3, once the message completes.
                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(str, str2, 0);
                nextTrigger = "messageComplete";
                break;

            case 3:
                string res = global.GetComponent<scriptUIHandler>().GetChoiceReport();
                // Only the first character of the choice report is used. '0' heals, '1' battles
                // and '2' runs; any other character leaves step unchanged.
                switch (res[0].ToString()) {

                    //Heal
                    case "0":
                        // One of item 0 is used up with ConsumeItem(0, 1). Then step is set by
                        // hand so the scene goes on at step 5 rather than 4.
                        global.GetComponent<scriptInventory>().ConsumeItem(0, 1);
                        global.GetComponent<scriptJukebox>().PlaySFX("sfxHeal");
                        step = 5;
                        break;

                    //Battle
                    case "1":
                        StartBattle();
                        // StartBattle has already set newTimer to 5; setting it again keeps
                        // CustomUpdate from polling for the end of the battle for five seconds.
                        newTimer = 5;
                        step = 15;
                        break;

                    //Run
                    case "2":
                        step = 30;
                        break;
                }
                ctimer = 1; 
                nextTrigger = string.Empty;
                break;


            case 4:
                nextTrigger = string.Empty;
                break;

            //Player heals Aloe
            case 5:
                aloe.SetActive(true);
                nextTrigger = "timer";
                ctimer = 5;
                break;

            // Steps 6 and 7 set only ctimer, so they keep the "timer" trigger that step 5 left.
            // Step 8 switches it to "messageComplete", and steps 9 to 12 keep that trigger because
            // none of them sets one.
            case 6:
                global.GetComponent<scriptJukebox>().Play("Happy");
                child0.GetComponent<scriptNPCClass>().SetAnim("walkDown");
                ctimer = 1;
                break;

            //Childs are happy
            case 7:
                // A popup is spawned at each family member's current position, one per member.
                Instantiate(happyPopup, mother.transform.position, Quaternion.identity);
                Instantiate(happyPopup, child0.transform.position, Quaternion.identity);
                Instantiate(happyPopup, child1.transform.position, Quaternion.identity);
                ctimer = 2;
                break;

            //Receive items
            case 8:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                global.GetComponent<scriptJukebox>().PlaySFX("sfxItem");
                // Five of item 26 are given here, and step 12 gives three more, so this path
                // yields eight in total.
                global.GetComponent<scriptInventory>().GiveItem(26, 5);
                nextTrigger = "messageComplete";
                break;

            //Release child
            case 9:
                // Left of x 70, child0 heads 20 tiles east while child1 and mother step one south.
                // Otherwise only child0 moves one tile east.
                if (player.transform.position.x < 70) {
                    child0.GetComponent<scriptNPCClass>().Move(20, "east");
                    child1.GetComponent<scriptNPCClass>().Move(1, "south");
                    mother.GetComponent<scriptNPCClass>().Move(1, "south");
                } else {
                    child0.GetComponent<scriptNPCClass>().Move(1, "east");
                }
                ctimer = 2;
                break;

            //Release others
            case 10:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                // All three walk 20 tiles together, south when the player is left of x 70 and west
                // otherwise, matching the side the camera panned to in step 0.
                if (player.transform.position.x < 70) {
                    child1.GetComponent<scriptNPCClass>().Move(20, "south");
                    child0.GetComponent<scriptNPCClass>().Move(20, "south");
                    mother.GetComponent<scriptNPCClass>().Move(20, "south");
                } else {
                    child1.GetComponent<scriptNPCClass>().Move(20, "west");
                    child0.GetComponent<scriptNPCClass>().Move(20, "west");
                    mother.GetComponent<scriptNPCClass>().Move(20, "west");
                }
                ctimer = 2;
                break;

            //Reset
            case 11:
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                ctimer = 3;
                break;

            //Reset
            case 12:
                global.GetComponent<scriptJukebox>().Play("Overworld");
                player.GetComponent<scriptOWPlayer>().SetCanMove(true);
                // The three family objects are destroyed and the items and the flagJungroAmbush
                // flag are set before gameObject itself. Unity's Destroy takes effect at the end
                // of the frame, so the lines after it still run.
                Destroy(child0.gameObject);
                Destroy(child1.gameObject);
                Destroy(mother.gameObject);
                global.GetComponent<scriptInventory>().GiveItem(26, 3);
                global.GetComponent<scriptEventBools>().SetValue("flagJungroAmbush", true);
                Destroy(gameObject);
                ctimer = 3;
                break;


            //Battle
            case 15:

                break;


            //Losing
            case 16:
                // Only mother and child0 are removed here; child1 stays until step 19.
                Destroy(mother);
                Destroy(child0);
                nextTrigger = "timer";
                ctimer = 0.2f;
                break;

            case 17:
                // Same two-array choice form as step 2; the answer is read in step 18.
                string[] str1 = new string[] { global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]) };
                string[] str3 = new string[] { global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]) };
                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(str1, str3, 0);
                nextTrigger = "messageComplete";
                ctimer = 0.2f;
                break;

            case 18:
                string res2 = global.GetComponent<scriptUIHandler>().GetChoiceReport();
                // '0' generates a level 4 monster of id 55, the same id StartBattle fights, and
                // adds it with AddMonster. '1' fades to black, which step 19 fades back from.
                switch (res2[0].ToString()) {

                    //Have
                    case "0":
                        global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(55, 4, string.Empty), true);
                        global.GetComponent<scriptJukebox>().PlaySFX("sfxItem");
                        break;

                    //Don't
                    case "1":
                        global.GetComponent<scriptScreenEffects>().FadeToBlack();
                        break;
                }
                ctimer = 2;
                nextTrigger = "timer";
                break;

            case 19:

                //Fade back in
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // child1 is the last of the family removed. The player is freed and the flag is
                // set before the object is destroyed at the end of the frame.
                Destroy(child1);
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptEventBools>().SetValue("flagJungroAmbush", true);
                Destroy(gameObject);
                nextTrigger = "timer";
                ctimer = 0.2f;
                break;
        }
    }

    /// <summary>
    /// Polls for the end of the battle that step 3 starts, and applies the family's setup on its
    /// first call.
    /// </summary>
    public override void CustomUpdate() {
        newTimer -= Time.deltaTime;
        // The scene is searched for objects tagged BattleScreen only on step 15, after newTimer
        // has fallen below zero. If none remains and winFlag has been destroyed, the player is
        // halted and step moves to 16. If winFlag still exists, step goes back to 0 and started is
        // cleared. A destroyed winFlag compares equal to null through Unity's object equality.
        if(step == 15 && newTimer  < 0) {
            GameObject[] screens = GameObject.FindGameObjectsWithTag("BattleScreen");
            if(screens.Length < 1) {
                if (winFlag == null) {
                    player.GetComponent<scriptOWPlayer>().Halt();
                    step += 1;
                } else {
                    step = 0;
                    started = false;
                }
            }
        }

        // Applied once, on the first update.
        if (!setSick) {
            setSick = true;
            // child0 gets the Aux1 animation, and all three family members get SetSpeed(2), before
            // any step moves them.
            child0.GetComponent<scriptNPCClass>().SetAnim("Aux1");
            child0.GetComponent<scriptNPCClass>().SetSpeed(2);
            child1.GetComponent<scriptNPCClass>().SetSpeed(2);
            mother.GetComponent<scriptNPCClass>().SetSpeed(2);
        }
    }

    /// <summary>
    /// Builds a one-row, 26-column monster table from a single GenerateEnemy(55, motherLevel)
    /// result and hands it to the player. It then spawns battleTransition two units left and one up
    /// from the player, with fleeing, taming and warping to safety all turned off.
    /// </summary>
    private void StartBattle() {
        //Start Battle
        string[,] monsters = new string[1, 26];
        string[] ourMonster = global.GetComponent<scriptMonsters>().GenerateEnemy(55, motherLevel, string.Empty);
        // GenerateEnemy must return at most 26 entries, the width of the table row, for the copy
        // to fit.
        for (int j = 0; j < ourMonster.Length; j++) {
            monsters[0, j] = ourMonster[j];
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monsters);
        GameObject trans = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
        trans.GetComponent<scriptBattleTransition>().warpToSafety = false;
        trans.GetComponent<scriptBattleTransition>().canFlee = false;
        trans.GetComponent<scriptBattleTransition>().canTame = false;
        trans.GetComponent<scriptBattleTransition>().tamerMsg = global.GetComponent<scriptNPCData>().KeyToText("?001036");
        // A fresh winFlag is made for every battle and passed as destroyOnDefeat. Its survival is
        // what CustomUpdate reads after the battle ends.
        winFlag = new GameObject();
        trans.GetComponent<scriptBattleTransition>().destroyOnDefeat = winFlag;
        newTimer = 5;
    }
}
