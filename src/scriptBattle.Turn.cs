/*
 * Runs the per-frame turn loop of a battle and the actions resolved inside it: taming contracts,
 * item use, fleeing, swaps, enemy decision making, speed-based move order, and damage and effect
 * application. RunTurn advances turnState only after the message timer has run out and both health
 * bars have nearly reached their destinations, so each step waits for the previous one's feedback.
 * Enemy choices land in enemyMoveID, set either by JudgeEnemyAction and JudgeEnemyAttack or by the
 * network. FirstMove and SecondMove then order the two attacks by speed. PlayerAttack and
 * EnemyAttack subtract damage from the shared HP arrays and pass the attack's effect row to
 * ApplyEffects, which adjusts stockpiles, statuses and stat bonuses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class scriptBattle : MonoBehaviour {

    /// <summary>
    /// Per-frame driver. msgCount counts down in real seconds and gates every advance of turnState,
    /// so any action that sets msgCount holds the battle on its current step for that long.
    /// </summary>
    private void RunTurn() {
        msgCount -= Time.deltaTime;
        // In a network battle, an update is sent whenever lastSync has dropped below zero.
        // Resetting lastSync to 0.2 makes the next send wait until it falls below zero again.
        if (lastSync < 0 && netBattle)
        {
            netClient.GetComponent<NetClient>().SendBattleUpdate();
            lastSync = 0.2f;
        }
        // Menu state 11 during turn states 4 or 9 means a swap choice is still pending, so the
        // turn must not move on. In a network battle, menu state 11 with no selected enemy (-1)
        // means the other side's choice has not arrived yet.
        bool waitonSwap = menuState == 11 && (turnState == 4 || turnState == 9);
        bool waitonWaiter = netBattle && menuState == 11 && selectedEnemy == -1;

        // All gates must pass together: the message time has elapsed, the health bars have
        // settled, no swap or remote choice is pending, and the net phase is not 6.
        if (msgCount < 0 && DamageCalcDone() && !waitonSwap && !waitonWaiter && netPhase != 6) {

            // A monsterTamed value of 9 stops turn advancement entirely. In that case the battle
            // ends once menuDelayCount has gone negative.
            if (monsterTamed != 9) {
                // turnState stops at 11. Once it is there, the timer and flags below are still
                // reset every time the gates pass, but the state itself no longer changes.
                if (turnState < 11) {
                    turnState++;
                    // Each new step restarts the attack progress and restores the health-bar drain
                    // speeds from their base values, because those temporary copies may have been
                    // changed during the previous step.
                    attackProg = 0;
                    healthPercDrainSpeedTemp = healthPercDrainSpeed;
                    healthPercDrainSpeedSlowTemp = healthPercDrainSpeedSlow;
                }               
                msgCount = msgDuration;
                // occured is cleared so that one-shot work in the new step can run once again.
                occured = false;
                
            } else {
                if (menuDelayCount < 0) {
                    EndBattle();
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the health bars have caught up with their targets. Each bar counts as done
    /// when it is within 0.12 of its destination, in either direction. For example, a bar at 0.50
    /// heading to 0.40 is still moving, but at 0.45 it counts as done.
    /// </summary>
    private bool DamageCalcDone() {
        bool done = true;
        if (healthPerc - healthDestination > .12 || healthPerc - healthDestination < -.12) {
            done = false;
        }
        if (enemyHealthPerc - enemyHealthDestination > .12 || enemyHealthPerc - enemyHealthDestination < -.12) {
            done = false;
        }
        // If either bar is almost empty (below 0.01), the check passes even while the other bar is
        // still moving, so a knockout is not held up.
        if (healthPerc < .01 || enemyHealthPerc < .01) {
            done = true;
        }
        // Net phase 6 overrides everything, so the bars never count as settled in that phase.
        if (netPhase == 6)
        {
            done = false;
        }
        return done;
    }

    private string enemyAI()
    {
        string choice = string.Empty;
        return choice;
    }

    /// <summary>
    /// Rolls whether the enemy accepts a contract and sets monsterTamed to 1 or 0 for the turn
    /// logic to read later. The chance grows with the party's level lead over the enemy times
    /// contractStrength, plus a bonus once the enemy's health is low.
    /// </summary>
    private void OfferContract(double contractStrength) {
        
        // Uses the highest level anywhere in the party, not just the lead monster's. It starts at
        // 0, so an empty level array gives 0.
        int highestLvl = 0;
        for (int i = 0; i < partyLevels.Length; i++)
        {
            if (partyLevels[i] > highestLvl)
            {
                highestLvl = partyLevels[i];
            }
        }
         
        // enemyMonster[1] holds the enemy's level as a string and must parse as an int. Example:
        // highest party level 12 and enemy level 10 give diff 2, and a strength of 0.5 then gives
        // a chance of 1.
        int diff = highestLvl - int.Parse(enemyMonster[1]);

        double chance = diff * contractStrength;
        // These tests run in order, so any health below 0.81 takes the first branch and adds
        // exactly 1. Continuing the example, 1 becomes 2.
        if (enemyHealthPerc < .81)
        {
            chance += 1;
        }else if (enemyHealthPerc < .61)
        {
            chance += 1;
        }
        else if (enemyHealthPerc < .41)
        {
            chance += 1;
        }
        else if (enemyHealthPerc < .21)
        {
            chance += 1;
        }

        Debug.Log("Chance is " + chance);
        // The int overload of Random.Range excludes its upper bound, so the roll is 1 to 4. A
        // chance of 2 succeeds on a roll of 1 or 2, which is 2 in 4. A chance of 4 or more always
        // succeeds, and a chance below 1 never does. The tutorial bypasses the roll.
        if (Mathf.FloorToInt(UnityEngine.Random.Range(1, 5))<=chance || isTutorial)
        {
            monsterTamed = 1;
            Debug.Log("Taming will be success!");
        }else
        {
            monsterTamed = 0;
        }
             
        msgCount = 3;
        animator.GetComponent<scriptBattleAnimation>().ShowContract();
        
        // Spawns the enemy's thinking animation just below its sprite. Its lifetime is shortened
        // in proportion to the chance, so a likelier acceptance plays a shorter animation.
        UnityEngine.GameObject thoughtAnim;
        thoughtAnim = Instantiate(monsterDecisionAnim, enemySprite.transform.position + new Vector3(0.03f, -1.8f, 0), Quaternion.identity);
        float prev = (thoughtAnim.GetComponent<scriptTimeToLive>().secondsTL);

        // The chance is clamped to a 0 to 4 scale first. A chance of 2 halves the prefab's
        // secondsTL, while a chance of 4 or more keeps it whole. A negative chance becomes 1,
        // which gives a quarter of the time.
        double barrier = chance;
        if (barrier>4)
        {
            barrier = 4;
        }
        if (barrier<0)
        {
            barrier = 1;
        }
        prev = (float)(prev * (barrier / 4.0f));
        thoughtAnim.GetComponent<scriptTimeToLive>().secondsTL = prev;

        // The prompt text is built from two localized keys with the enemy's name placed between
        // them.
        showString = @global.GetComponent<scriptNPCData>().KeyToText("?000714") + enemyMonsterName + @global.GetComponent<scriptNPCData>().KeyToText("?000715");

        // This value replaces the earlier msgCount of 3, so the wait before the next step is twice
        // the menu delay.
        msgCount = menuDelay * 2f;
    }

    /// <summary>
    /// Applies an inventory item for the player (playerUse true, acting on the selected party
    /// monster) or for the enemy (acting on the selected foe). Ids 1 and 2 heal, and higher ids
    /// switch on a field effect. chosenItem is reset afterwards.
    /// </summary>
    private void UseItem(int id, bool playerUse) {
        if (playerUse)
        {
            if (id == 1)
            {
                float RESTORE = @global.GetComponent<scriptInventory>().IndexToPower(id);
                // Healing is capped at the held maximum. The full amount is added only if there is
                // at least that much headroom; otherwise HP is set straight to the cap. Example:
                // cap 50, HP 45, restore 10 gives a headroom of 5, so HP becomes 50. The message
                // still shows the item's full power.
                if (monsterHealthHold - partyHP[selectedMonster] >= RESTORE)
                {
                    partyHP[selectedMonster] = partyHP[selectedMonster] + RESTORE;
                }
                else
                {
                    //recover allowed
                    partyHP[selectedMonster] = monsterHealthHold;
                }
                AddQueuedMessage(partyNames[selectedMonster] + " recovered " + RESTORE.ToString() + " HP!");
            }
            if (id == 2)
            {
                float RESTORE = @global.GetComponent<scriptInventory>().IndexToPower(id);
                if (monsterHealthHold - partyHP[selectedMonster] >= RESTORE)
                {
                    partyHP[selectedMonster] = partyHP[selectedMonster] + RESTORE;
                }
                else
                {
                    //recover allowed
                    partyHP[selectedMonster] = monsterHealthHold;
                }
                AddQueuedMessage(partyNames[selectedMonster] + " recovered " + RESTORE.ToString() + " HP!");
            }
            // Field items take their power value, floored, as an index into the player's field
            // effect objects. That index must be inside the array's range.
            if (id == 3 || id == 4 || id == 5 || id == 6 || id == 7 || id == 8)
            {
                ToggleFieldItem(Mathf.FloorToInt(@global.GetComponent<scriptInventory>().IndexToPower(id)), true);
                showString = @global.GetComponent<scriptMonsters>().InstanceToName(partyIndexes[selectedMonster]) + " used " + @global.GetComponent<scriptInventory>().IndexToName(id);
                // Menu state 8 and clearing occured make the player's field item show its own
                // message in that menu state, instead of going through the queued messages.
                menuState = 8;
                occured = false;
            }

            chosenItem = -1;
        }
        else
        {
            // Follows the same capped healing rule as the player branch, but uses enemyHealthHold
            // and the selected enemy's HP.
            if (id == 1)
            {
                float RESTORE = @global.GetComponent<scriptInventory>().IndexToPower(id);
                //if the enemy's used aloe leaf is still restoreable
                if (enemyHealthHold - enemyHP[selectedEnemy] >= RESTORE)
                {
                    //fully recover alloe leaf
                    enemyHP[selectedEnemy] = enemyHP[selectedEnemy] + RESTORE;
                }
                else
                {
                    //recover allowed
                    enemyHP[selectedEnemy] = enemyHealthHold;
                }
                AddQueuedMessage("Foe used an Aloe Leaf!");
                AddQueuedMessage(enemyMonsterName + " recovered " + RESTORE.ToString() + " HP!");
            }

            if (id == 2)
            {
                float RESTORE = @global.GetComponent<scriptInventory>().IndexToPower(id);
                //if the enemy's used gaulchop is still restoreable
                if (enemyHealthHold - enemyHP[selectedEnemy] >= RESTORE)
                {
                    enemyHP[selectedEnemy] = enemyHP[selectedEnemy] + RESTORE;
                }
                else
                {
                    //recover allowed
                    enemyHP[selectedEnemy] = enemyHealthHold;
                }
                AddQueuedMessage("Foe used a Gualchop!");
                AddQueuedMessage(enemyMonsterName + " recovered " + RESTORE.ToString() + " HP!");
            }

            // Of the field items, only ids 3 and 4 are handled on the enemy side.
            if (id == 3 || id == 4)
            {
                ToggleFieldItem(Mathf.FloorToInt(@global.GetComponent<scriptInventory>().IndexToPower(id)), false);
                AddQueuedMessage("Enemy used "+@global.GetComponent<scriptInventory>().IndexToName(id));
            }
        }
        
        // Every item use, for either side, holds the turn for one menu delay.
        msgCount = menuDelay;
    }

    /// <summary>
    /// Keeps exactly one field effect active per side: all effect objects on that side are turned
    /// off before the chosen one is turned on. The id is stored so other code can check the active
    /// effect, where -1 is read as none.
    /// </summary>
    private void ToggleFieldItem(int id, bool playerUse) {
        if (playerUse)
        {
            for (int i = 0; i < playerFieldEffectObjects.Length; i++)
            {
                playerFieldEffectObjects[i].SetActive(false);
            }

            playerFieldEffectObjects[id].SetActive(true);
            playerFieldEffect = id;
        }
        else
        {
            for (int i = 0; i < enemyFieldEffectObjects.Length; i++)
            {
                enemyFieldEffectObjects[i].SetActive(false);
            }

            enemyFieldEffectObjects[id].SetActive(true);
            enemyFieldEffect = id;
        }
    }

    private void ContractDeny() {
        showString = "The Monster scoffed at the pact!";
    }

    /// <summary>
    /// Runs once a contract is accepted. Outside the tutorial, the enemy's data row is added to the
    /// player's monsters, and a message is queued when the party already has more than 7 members.
    /// The enemy sprite and its shadow are then hidden.
    /// </summary>
    private void ContractAccept() {
        showString = "Enemy " + enemyMonsterName + " accepted!";
        if (!isTutorial)
        {
            if (@global.GetComponent<scriptMonsters>().party.Length > 7)
            {
                AddQueuedMessage("Full party! Monster sent to farm.");
            }

            @global.GetComponent<scriptMonsters>().AddMonster(enemyMonster, true);
        }

        // An enemy whose id column is "1" shows an achievement, but only while the event flag
        // flagGotStarter is still false.
        if (enemyMonster[0] == "1" && !@global.GetComponent<scriptEventBools>().GetValue("flagGotStarter"))
        {
            @global.GetComponent<scriptUIHandler>().ToggleAchievementDisplay(@global.GetComponent<scriptNPCData>().KeyToText("?000718"));
        }
        enemySprite.gameObject.SetActive(false);
        enemyShadow.gameObject.SetActive(false);

        // Holds the acceptance text on screen for 2 seconds.
        msgCount = 2;
    }

    /// <summary>
    /// Rolls whether the player escapes. Escape is automatic when the lead monster is above the
    /// enemy's level. Otherwise two rolls are made, and passing either one is enough.
    /// </summary>
    private void AttemptFlee() {
        //fleeing is affected by level difference and a random chance
        int lvlDiff = int.Parse(enemyMonster[1])-(partyLevels[selectedMonster]);
        // Counts party members below 1 HP. This count shrinks the level gap used in the first
        // roll.
        int ghostsLeft = 0;
        for (int i = 0; i < partyHP.Length; i++)
        {
            if (partyHP[i]<1)
            {
                ghostsLeft += 1;
            }
        }

        int fleeChance = 0;

        if (lvlDiff>=0)
        {
            // With int arguments, Random.Range returns 0 up to |lvlDiff - ghostsLeft| - 1, and it
            // returns 0 when the two bounds are equal. Example: a gap of 3 with no fainted members
            // passes 1 time in 3. A gap equal to the fainted count always passes.
            float check = Mathf.FloorToInt(UnityEngine.Random.Range(0, Mathf.Abs(lvlDiff-ghostsLeft)));
            if (check < 1)
            {
                fleeChance = 1;
            }

            if (fleeChance < 1)
            {
                // The second roll passes when Range(0, 3) is 1 or 2, which is 2 in 3. In the
                // example above, the total is 1/3 + 2/3 × 2/3 = 7/9.
                if (UnityEngine.Random.Range(0, 3) > 0)
                {
                    fleeChance = 1;
                }
            }
            
        }
        else
        {
            fleeChance = 1;
        }
      

        //proceed with fleeing
        if (fleeChance == 1 && canFlee)
        {
            for (int i = 0; i < partyHP.Length; i++)
            {
                @global.GetComponent<scriptMonsters>().InstanceSetCurrentHP(partyIndexes[i], Mathf.FloorToInt(partyHP[i]));
            }
            timerToEnd = 3; 
            @global.GetComponent<scriptScreenEffects>().FadeToBlack();

            @global.GetComponent<scriptJukebox>().PlaySFX("sfxFlee");
            canFlee = false;
        }
        else
        {
            // On failure, a localized line with $mon replaced by the enemy name is shown, and the
            // menu returns to state 3.
            showString = @global.GetComponent<scriptNPCData>().KeyToText("?000977");
            showString = showString.Replace("$mon",enemyMonsterName);
            msgCount = msgDuration;
            menuState = 3;
        }
    }
    /// <summary>
    /// Brings party slot playerSwitch in as the lead: loads its info, resets its transformed state
    /// and name, and makes it the selected monster.
    /// </summary>
    private void PlayerSwitch() {
        Debug.Log("Attemping player swap");


        GetLeadMonsterInfo(playerSwitch);
        playerTransformed = false;
        leadMonsterName = partyNames[playerSwitch];
        //push the battle forward
        msgCount = 4;
        showString = "You are swapping to " + partyNames[playerSwitch] + "...";
        selectedMonster = playerSwitch;
        // A voluntary swap, meaning the outgoing monster did not die, plays a tornado effect. If
        // canSynergy allows it, the swap also adds one stockpile point, up to a cap of 5. A swap
        // after a death resets the stockpile to 0 instead.
        if (!monsterDied && canSynergy) {
            @global.GetComponent<scriptJukebox>().PlaySFX("sfxTornado");
            Instantiate(swapTornado, new Vector3(playerSprite.transform.position.x, playerSprite.transform.position.y-0.8f,0),Quaternion.identity);
            if (stockPile<5)
            {
                Debug.Log("Increasing player synergy");
                Instantiate(stockPileAnim, new Vector3(playerSprite.transform.position.x + 1.5f, playerSprite.transform.position.y - 2.5f, 0), Quaternion.identity);
                stockPile++;
            }
            
        }
        if (monsterDied)
        {
            stockPile = 0;
        }
        
    }
    private void EnemySwitch(bool j) {
        if (j)
        {
            Debug.Log("Attempting foe swap");
        }
        
    }

    /// <summary>
    /// Picks the enemy's action for this turn. A foe with a battle script follows that script.
    /// Otherwise it acts on its own by this priority: field item, healing, a type-advantage swap,
    /// then its best attack.
    /// </summary>
    private void JudgeEnemyAction() {
        //A little AI for certain foes
        bool decisionMade = false;
        bool swappable = true;
        
        // Only tutorial id 1 can block free play. There, with an enemy stockpile below 2, the foe
        // stays in the restricted branch unless one of its other monsters has fainted.
        if (tutID == 1)
        {
            if (enemyStockPile < 2)
            {
                swappable = false;
            }
            if (!swappable)
            {
                for (int i = 0; i < enemies.GetLength(0); i++)
                {
                    if (i != selectedEnemy)
                    {
                        if (enemyHP[i] <= 0)
                        {
                            swappable = true;
                        }
                    }
                }
            }
            
        }
        //if the instance has no battle script, then decide freely
        if (enemyBattleScript == null || enemyBattleScript.Length == 0)
        {
            if ((swappable))
            {

                //if there is no field effect, AND there is the field item in the list of usable items
                if (!decisionMade && enemyFieldEffect == -1 && enemyItemList != null && enemyItemList.GetLength(0) > 0)
                {


                    for (int i = 0; i < enemyItemList.GetLength(0); i++)
                    {
                        if (enemyItemList[i, 0] == "3" || enemyItemList[i, 0] == "4")
                        {
                            Debug.Log("AI: Using field item");
                            UseItem(int.Parse(enemyItemList[i, 0]), false);
                            decisionMade = true;
                        }
                    }
                }

                //if it is time to heal and there is a healing item in the list of items, then heal
                if (!decisionMade && enemyHealthPerc < .4 && enemyItemList != null)
                {

                    for (int i = 0; i < enemyItemList.GetLength(0); i++)
                    {
                        if (enemyItemList[i, 0] == "1" || enemyItemList[i, 0] == "2")
                        {


                            if (int.Parse(enemyItemList[i, 1]) > 0)
                            {
                                Debug.Log("AI: Using healing item");
                                enemyChosenItem = i;
                                enemyItemList[i, 1] = (int.Parse(enemyItemList[i, 1]) - 1).ToString();
                                UseItem(int.Parse(enemyItemList[i, 0]), false);
                                decisionMade = true;
                            }
                        }
                    }

                }

                if (!decisionMade)
                {
                    //Find the move with the highest effectiveness out there, and swap to that monster (EVIL AI)
                    int swapInd = -1;
                    // The baseline is how well the current enemy's type (column 12) matches up
                    // against the player's lead monster. Only a living team member that scores
                    // strictly higher replaces it, so ties keep the current monster out.
                    float biggestTypeEffectiveness = TypeEffectiveness(enemyMonster[12], @global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[selectedMonster]),1,0.0f);
                    for (int i = 0; i < enemies.GetLength(0); i++)
                    {
                        if (enemyHP[i] > 0)
                        {
                            float eff = TypeEffectiveness(enemies[i, 12], @global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[selectedMonster]), 1,0.0f);
                            if (eff > biggestTypeEffectiveness)
                            {
                                biggestTypeEffectiveness = eff;
                                swapInd = i;
                            }
                        }
                    }

                    if (swapInd != -1)
                    {
                        Debug.Log("AI: Swapping to a better advantage");
                        SetEnemy(swapInd, false);
                        decisionMade = true;
                    }
                }

                //if the foe is out of items to use, or is unwilling to use them, they will try to pick the best attack at their disposal
                if (!decisionMade)
                {
                    Debug.Log("AI: Attacking with raw power");
                    // Attacking is the fallback, so free play always ends with some decision. A
                    // fuzz of 0 keeps the choice deterministic.
                    JudgeEnemyAttack(0.0f);
                    decisionMade = true;
                }
            }
            else
            {
                // In the restricted tutorial branch, the foe swaps to the first other living
                // monster. Setting i to the loop's bound stops the search after that first match.
                if (enemyStockPile < 2)
                {

                    for (int i = 0; i < enemies.GetLength(0); i++)
                    {
                        if (i != selectedEnemy)
                        {
                            if (enemyHP[i] > 0)
                            {
                                Debug.Log("There is a monster that is not the currently selected one that has HP to swap to and it is ind:" + i);
                                SetEnemy(i, false);
                                selectedEnemy = i;
                                decisionMade = true;
                                i = enemies.GetLength(0);
                            }
                        }


                    }
                }
                else
                {
                    JudgeEnemyAttack(0.0f);
                    decisionMade = true;
                }
            }
            

                            
        } 
        else
        {
            //with a foe attached with a battle script, the battle uses its commands instead of free thinking
            if (enemyBattleScript[enemyBattleScriptStep] == "L")
            {
                enemyBattleScriptStep = Int32.Parse(enemyBattleScript[enemyBattleScriptStep + 1]);
            }

            if (enemyBattleScript[enemyBattleScriptStep] == "M")
            {
                enemyMoveID = enemyBattleScript[enemyBattleScriptStep + 1];
            }

            if (enemyBattleScript[enemyBattleScriptStep] == "S")
            {
                for (int i = 0; i < enemies.GetLength(0); i++)
                {
                    if (enemies[i, 0] == enemyBattleScript[enemyBattleScriptStep + 1])
                    {
                        SetEnemy(i, false);
                    }
                }
            }

            if (enemyBattleScript[enemyBattleScriptStep] == "I")
            {
                UseItem(Int32.Parse(enemyBattleScript[enemyBattleScriptStep + 1]), false);
            }

            if (enemyBattleScript[enemyBattleScriptStep] == "D")
            {
                enemyMoveID = "XX";
            }

            // Steps always advance by two. Example: with the script M,012,L,0, the first call sets
            // move 012 and moves to step 2. The second call jumps to 0, sets 012 again and returns
            // to step 2, so the script repeats that move forever.
            enemyBattleScriptStep += 2;
        }

    }

    /// <summary>
    /// Chooses the enemy's move from its known attacks. The choice depends on the health the enemy
    /// is heading toward, not the health currently shown. An enigma foe gets no move ("XX").
    /// </summary>
    private void JudgeEnemyAttack(float fuzz) {
        int rating = -1;
        string def = "XX";
        if (!isEnigma)
        {
            //convert each 3 digit attack ID into individual array pos.
            string[] attacksString = new string[enemyMonster[9].Length / 3];
            // Column 9 is a run of 3-character attack ids with no separators. For example,
            // "004017" splits into "004" and "017", and any trailing characters beyond a multiple
            // of three are dropped.
            for (int i = 0; i < enemyMonster[9].Length / 3; i++)
            {
                string displayStr = enemyMonster[9];
                attacksString[i] = displayStr[(i * 3)].ToString() + displayStr[(i * 3) + 1].ToString() + displayStr[(i * 3) + 2].ToString();
            }

            //first case, enemy on high health, use the attack with the highest healing or defense up
            if (enemyHealthDestination >= .7)
            {
                float highestDefense = -1;
                int indexDefense = -1;
                int healOrDefense = UnityEngine.Random.Range(0, 1);
                for (int i = 0; i < attacksString.Length; i++)
                {
                    if (healOrDefense == 0)
                    {
                        
                        string defenseMulti = @global.GetComponent<scriptMonsters>().IndexToAttackEffect(attacksString[i])[3].Split(new string[] { "|" }, StringSplitOptions.None)[0];
                        if (defenseMulti != string.Empty && 
                            @global.GetComponent<scriptMonsters>().IndexToAttackEffect(attacksString[i])[2] != "hp")
                        {
                            // Only moves whose effect column 3 is set and whose column 2 target is
                            // not "hp" compete; only the first multiplier of column 3's list counts.
                            if (float.Parse(defenseMulti) > highestDefense)
                            {
                                highestDefense = float.Parse(defenseMulti);
                                indexDefense = i;
                            }
                        }
                    }
                    if (healOrDefense == 1)
                    {
                        string isHeal = @global.GetComponent<scriptMonsters>().IndexToAttackEffect(attacksString[i])[5];
                        if (isHeal != string.Empty)
                        {
                            if (float.Parse(isHeal) > highestDefense)
                            {
                                highestDefense = float.Parse(isHeal);
                                indexDefense = i;
                            }
                        }
                    }
                    
                }

                if (indexDefense != -1)
                {
                    rating = indexDefense;
                }

            }

            //second case, enemy not on healthy hp, use attack with highest effectiveness or raw power
            if (enemyHealthDestination < .7 && enemyHealthDestination > .4)
            {
                float highestEffectiveness = -1;
                int indexEffect = -1;

                for (int i = 0; i < attacksString.Length; i++)
                {

                    string[] attack = @global.GetComponent<scriptMonsters>().IndexToAttackEffect(attacksString[i]);

                    string defenseMulti =attack[3].Split(new string[] { "|" }, StringSplitOptions.None)[0];
                    
                    if (defenseMulti != string.Empty && attack[2] != "hp")
                    {
                        if (float.Parse(defenseMulti) > highestEffectiveness)
                        {
                            highestEffectiveness = float.Parse(defenseMulti);
                            indexEffect = i;
                        }
                    }
                }

                if (indexEffect != -1)
                {
                    rating = indexEffect;
                }
            }

            //last case, enemy uses attack with the highest raw power
            if (rating == -1)
            {
                int highestPower = -1;

                // Picks the move with the highest power value. Strict comparison keeps the
                // earliest move on a tie.
                for (int i = 0; i < attacksString.Length; i++)
                {
                    int multiplier = @global.GetComponent<scriptMonsters>().IndexToAttackPower(attacksString[i]);

                    if (multiplier > highestPower)
                    {
                        highestPower = multiplier;
                        rating = i;
                    }
                }
            }

            // Fuzz is checked against an int roll of 0 to 4. With a fuzz of 0, as both callers
            // here pass, the roll is never lower, so the rated move is always kept.
            if (UnityEngine.Random.Range(0, 5) < fuzz)
            {
                rating = UnityEngine.Random.Range(0, attacksString.Length-1);
            }

            enemyMoveID = attacksString[rating];
        }
        else
        {
            enemyMoveID = def;
        }
        
    }

    /// <summary>
    /// Accepts the opponent's move over the network, but only while turnState is below 2. Later
    /// updates are ignored so a move cannot change after the turn has started resolving.
    /// </summary>
    public void NetUpdateEnemyMove(string eM)
    {

        if (turnState < 2)
        {
            enemyMoveID = eM;
        }
       
    }

    /// <summary>
    /// The player counts as fastest only with strictly higher speed, so a tie goes to the enemy.
    /// Column 5 holds the enemy's speed as a number string.
    /// </summary>
    private string GetFastest() {
        string fastest = "enemy";
        if (@global.GetComponent<scriptMonsters>().InstanceToSpeed(@global.GetComponent<scriptMonsters>().party[selectedMonster]) > double.Parse(enemyMonster[5])){
            fastest = "player";        
        }
        return fastest;
    }
    /// <summary>
    /// Runs whichever side is faster, using the same strict comparison as GetFastest. A player
    /// holding "XX" makes no attack, and msgCount is set to -1 so RunTurn can move on straight
    /// away.
    /// </summary>
    private void FirstMove(string playerMoveID,string enemyMove) {

        Debug.Log("Running first move");

        bool seeFastest = false;
        if (@global.GetComponent<scriptMonsters>().InstanceToSpeed(@global.GetComponent<scriptMonsters>().party[selectedMonster]) > double.Parse(enemyMonster[5])){
            seeFastest = true;
        }

        if (seeFastest)
        {
            
            if (playerMoveID != "XX")
            {
                PlayerAttack(playerMoveID);
                playerMoveID = "XX";
            }
            else
            {
                msgCount = -1;
            }
         
        }
        else
        {
            EnemyAttack(enemyMove);
            enemyMoveID = "XX";
        }
    }
    /// <summary>
    /// The counterpart of FirstMove: with the same comparison, this runs the slower side. On equal
    /// speed the enemy moves first and the player second.
    /// </summary>
    private void SecondMove(string playerMoveID, string enemyMove) {

        Debug.Log("Running second move");
        bool seeSlowest = false;
        Debug.Log("ps" + @global.GetComponent<scriptMonsters>().InstanceToSpeed(@global.GetComponent<scriptMonsters>().party[selectedMonster]) + " es" + double.Parse(enemyMonster[5]));
        if (@global.GetComponent<scriptMonsters>().InstanceToSpeed(@global.GetComponent<scriptMonsters>().party[selectedMonster]) > double.Parse(enemyMonster[5]))
        {
            seeSlowest = true;
        }

        if (!seeSlowest)
        {

            if (playerMoveID != "XX")
            {
                PlayerAttack(playerMoveID);
                playerMoveID = "XX";
            }
            else
            {
                msgCount = -1;
            }

        }
        else
        {
            EnemyAttack(enemyMove);
            enemyMoveID = "XX";
        }

    }

    /// <summary>
    /// Resolves the player's attack on the selected enemy. It queues the "used $" message, with the
    /// attack name kept in showStringTemp, then checks the stockpile cost. If the cost is met, it
    /// plays the animation, computes damage and applies the effect row.
    /// </summary>
    private void PlayerAttack(string attackID) {

        if(attackID != "XX")
        {
            Debug.Log("performing Player's attack");
            playerTurn = true;
            enemyTurn = false;


            AddQueuedMessage(@global.GetComponent<scriptMonsters>().InstanceToName(partyIndexes[selectedMonster]) + " used $");
            showStringTemp = @global.GetComponent<scriptMonsters>().IndexToAttackName(playerMoveID) + "!";

            // Effect column 6 is a stockpile change. An empty value means the attack is free. A
            // negative value is a cost that is affordable only while cost + stockPile stays above
            // -1. Example: a cost of -3 needs a stockpile of at least 3, and a stockpile of 2
            // gives -1 and is refused.
            if (@global.GetComponent<scriptMonsters>().IndexToAttackEffect(attackID)[6].Length == 0 ||
            int.Parse(@global.GetComponent<scriptMonsters>().IndexToAttackEffect(attackID)[6]) + stockPile > -1)
            {
                animator.GetComponent<scriptBattleAnimation>().PlayAnimation("enemy", playerMoveID);

                if (@global.GetComponent<scriptMonsters>().IndexToAttackPower(playerMoveID) > 0)
                {
                    Popup(stockPile, true);
                }
                // The stockpile is factored in before damage is computed. The stockpile change
                // itself is applied later, inside ApplyEffects.
                FactorStockpile(true);

                float damage = 0;
                if (@global.GetComponent<scriptMonsters>().IndexToAttackPhysical(playerMoveID))
                {
                    // Physical damage = status multiplier × power × (attack × type effectiveness ×
                    // bonuses) − enemy defense (column 7). Example: power 10, attack 5,
                    // effectiveness and bonuses 1, defense 20 give 50 − 20 = 30. A wound against a
                    // brute attack makes it 65 − 20 = 45.
                    float multiplier = @global.GetComponent<scriptMonsters>().InstanceToAtk(partyIndexes[selectedMonster]) * TypeEffectiveness(@global.GetComponent<scriptMonsters>().IndexToAttackType(playerMoveID), enemyMonster[12], 0, @global.GetComponent<scriptMonsters>().IndexToAttackPower(playerMoveID)) * monsterAtkBonus * tempMonsterAtkBonus;
                    UnityEngine.Debug.Log("Multi:" + multiplier);
                    float defVal = float.Parse(enemyMonster[7]) * enemyDefBonus * tempEnemyDefBonus;
                    UnityEngine.Debug.Log("DVAL:" + defVal);
                    damage = GetStatusMultiplier(enemyStatus[selectedEnemy], @global.GetComponent<scriptMonsters>().IndexToAttackType(playerMoveID)) * (@global.GetComponent<scriptMonsters>().IndexToAttackPower(playerMoveID) * multiplier) - defVal;
                    bannerShakeEnemyTimer = 0.2f;
                    // A physical hit always deals at least 1.
                    if (damage < 1)
                    {
                        damage = 1;
                    }
                }
                else
                {
                    // Magic uses the magic stat and the enemy's resistance (column 6), and has no
                    // minimum of 1. A result of 0 or less leaves HP unchanged because of the check
                    // below.
                    float multiplier = @global.GetComponent<scriptMonsters>().InstanceToMag(partyIndexes[selectedMonster]) * TypeEffectiveness(@global.GetComponent<scriptMonsters>().IndexToAttackType(playerMoveID), enemyMonster[12], 0, @global.GetComponent<scriptMonsters>().IndexToAttackPower(playerMoveID)) * monsterMagBonus * tempMonsterMagBonus;
                    UnityEngine.Debug.Log("Multi:" + multiplier);
                    float defVal = float.Parse(enemyMonster[6]) * enemyResBonus * tempEnemyResBonus;
                    UnityEngine.Debug.Log("DVAL:" + defVal);
                    damage = GetStatusMultiplier(enemyStatus[selectedEnemy], @global.GetComponent<scriptMonsters>().IndexToAttackType(playerMoveID)) * (@global.GetComponent<scriptMonsters>().IndexToAttackPower(playerMoveID) * multiplier) - defVal;
                    bannerShakeEnemyTimer = 0.2f;
                }

                if (damage > 0)
                {
                    enemyHP[selectedEnemy] -= damage;
                }
                // Effects apply even when the hit does no damage.
                ApplyEffects(@global.GetComponent<scriptMonsters>().IndexToAttackEffect(playerMoveID), "enemy");
            }
            else
            {
                Debug.Log("Invalid attack chosen or insufficient stockpile, current stockpile:" + stockPile);
                AddQueuedMessage(@global.GetComponent<scriptNPCData>().KeyToText("?000967"));
            }
        }

    }

    /// <summary>
    /// Resolves the enemy's move against the player's lead monster. The plain path mirrors
    /// PlayerAttack, using the enemy's columns 3 and 4 as attack and magic and the party's defense
    /// and resistance.
    /// </summary>
    private void EnemyAttack(string enemyMove) {
            // Move 081 sets every other party monster's HP to 0. It then subtracts twice the
            // lead's HP from itself, which leaves its HP at the negative of the old value, so 30
            // becomes -30.
            if (enemyMoveID == "081")
            {
                for (int i = 0; i < partyHP.Length; i++)
                {
                    if (i != selectedMonster)
                    {
                        partyHP[i] = 0;
                    }
                }
                showString = "Enemy decimated all monsters...";
                animator.GetComponent<scriptBattleAnimation>().PlayAnimation("player", enemyMove);
                partyHP[selectedMonster] -= partyHP[selectedMonster] * 2;
                
            }else if (enemyMove != "XX")
            {
                Debug.Log("Performing Enemy's attack");
                playerTurn = false;
                enemyTurn = true;
                AddQueuedMessage("Enemy used $");
                showStringTemp = @global.GetComponent<scriptMonsters>().IndexToAttackName(enemyMove) + "!";
                if (@global.GetComponent<scriptMonsters>().IndexToAttackEffect(enemyMove)[6].Length == 0 ||
                int.Parse(@global.GetComponent<scriptMonsters>().IndexToAttackEffect(enemyMove)[6]) + enemyStockPile > -1)
                {
                    animator.GetComponent<scriptBattleAnimation>().PlayAnimation("player", enemyMove);
                    FactorStockpile(false);

                    // While playerDillaOn is set, the animation and stockpile factoring still
                    // happen, but no damage is dealt and no effects are applied.
                    if (!playerDillaOn)
                    {
                        float damage = 0;
                        if (@global.GetComponent<scriptMonsters>().IndexToAttackPhysical(enemyMove))
                        {
                            float multiplier = float.Parse(enemyMonster[3]) * TypeEffectiveness(@global.GetComponent<scriptMonsters>().IndexToAttackType(enemyMove), @global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[selectedMonster]), 1, @global.GetComponent<scriptMonsters>().IndexToAttackPower(enemyMove)) * enemyAtkBonus * tempEnemyAtkBonus;
                            UnityEngine.Debug.Log("Multi:" + multiplier);
                            float defVal = @global.GetComponent<scriptMonsters>().InstanceToDef(partyIndexes[selectedMonster]) * monsterDefBonus * tempMonsterDefBonus;
                            UnityEngine.Debug.Log("DVAL:" + defVal);

                            damage = GetStatusMultiplier(partyStatus[selectedMonster], @global.GetComponent<scriptMonsters>().IndexToAttackType(enemyMove)) * (@global.GetComponent<scriptMonsters>().IndexToAttackPower(enemyMove) * multiplier) - defVal;
                            bannerShakePlayerTimer = 0.2f;
                            if (damage < 1)
                            {
                                damage = 1;
                            }
                        }
                        else
                        {
                            float multiplier = float.Parse(enemyMonster[4]) * TypeEffectiveness(@global.GetComponent<scriptMonsters>().IndexToAttackType(enemyMove), @global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[selectedMonster]), 1, @global.GetComponent<scriptMonsters>().IndexToAttackPower(enemyMove)) * enemyMagBonus * tempEnemyMagBonus;
                            UnityEngine.Debug.Log("Multi:" + multiplier);
                            float defVal = @global.GetComponent<scriptMonsters>().InstanceToRes(partyIndexes[selectedMonster]) * monsterResBonus * tempMonsterResBonus;
                            UnityEngine.Debug.Log("DVAL:" + defVal);

                            damage = GetStatusMultiplier(partyStatus[selectedMonster], @global.GetComponent<scriptMonsters>().IndexToAttackType(enemyMove)) * (@global.GetComponent<scriptMonsters>().IndexToAttackPower(enemyMove) * multiplier) - defVal;
                            bannerShakePlayerTimer = 0.2f;
                        }

                        // As for the player's attack, a magic hit under the resistance does nothing.
                        if (damage > 0) { partyHP[selectedMonster] -= damage; }
                        ApplyEffects(@global.GetComponent<scriptMonsters>().IndexToAttackEffect(enemyMove), "player");
                    }
                }
                else
                {
                    Debug.Log("Invalid attack chosen or insufficient stockpile, current stockpile:" + stockPile);
                    AddQueuedMessage(@global.GetComponent<scriptNPCData>().KeyToText("?000967"));
            }
        }
            else { 
                // An enemy that passes with "XX" gains one stockpile point, unless the turn is an
                // enemy swap.
                if (!swapEnemy)
                {
                    enemyStockPile +=1;
                }

            }

    }
    /// <summary>
    /// Returns the damage multiplier from a target's status against an attack type. Four
    /// status-and-type pairs raise damage by 30% (1.3). Adrenaline against "will" halves it (0.5).
    /// Every other combination returns 1.
    /// </summary>
    public float GetStatusMultiplier(string enemyStatus, string attackType)
    {
        float multiplier = 1;

        if (enemyStatus == "infection" && attackType == "malicious")
        {
            multiplier = 1.3f;
        }
        if (enemyStatus == "reality" && attackType == "unstable")
        {
            multiplier = 1.3f;
        }
        if (enemyStatus == "wound" && attackType == "brute")
        {
            multiplier = 1.3f;
        }

        if (enemyStatus == "electric" && attackType == "relentless")
        {
            multiplier = 1.3f;
        }

        if (enemyStatus == "adrenaline" && attackType == "will")
        {
            multiplier = 0.5f;
        }

        return multiplier;
    }

    /// <summary>
    /// Applies the per-turn damage from status effects to both active monsters. Infection cuts
    /// current HP by 20% each time this runs, for example 50 to 40 and then 32, so on its own it
    /// never reaches 0.
    /// </summary>
    public void ApplyStatusEffects()
    {
        if (partyStatus[selectedMonster] == "infection")
        {
            partyHP[selectedMonster] = partyHP[selectedMonster] * 0.8f;
            AddQueuedMessage(leadMonsterName + " was hurt by infection!");
            GetComponent<AudioSource>().clip = sndInfection;
            GetComponent<AudioSource>().Play();
        }

        if (enemyStatus[selectedEnemy] == "infection")
        {
            enemyHP[selectedEnemy] = enemyHP[selectedEnemy] * 0.8f;
            AddQueuedMessage(enemyMonsterName + " was hurt by infection!");
            GetComponent<AudioSource>().clip = sndInfection;
            GetComponent<AudioSource>().Play();
        }

        if (partyStatus[selectedMonster] == "reality")
        {
        }

        if (enemyStatus[selectedEnemy] == "reality")
        {
        }

        if (partyStatus[selectedMonster] == "wound")
        {
        }

        if (enemyStatus[selectedEnemy] == "wound")
        {
        }
        if (partyStatus[selectedMonster] == "electric")
        {
        }

        if (enemyStatus[selectedEnemy] == "electric")
        {
        }

        if (partyStatus[selectedMonster] == "adrenaline")
        {
        }

        if (enemyStatus[selectedEnemy] == "adrenaline")
        {
        }
    }
    /// <summary>
    /// Applies one attack's effect row. target is the side being hit: "enemy" means the player
    /// attacked, and "player" means the enemy attacked. Column 6 changes the attacker's stockpile,
    /// column 7 changes the target's, and both stockpiles are clamped at 0 afterwards.
    /// </summary>
    public void ApplyEffects(string[] effects, string target)
    {
        //target is enemy or player, depending on what is attacking the other
        if (effects[6].Length>0)
        {
            Debug.Log("Attacker stockpile:"+effects[6]);
            if (target=="enemy")
            {
                stockPile += (int.Parse(effects[6]));
            }
            if (target=="player")
            {
                enemyStockPile += int.Parse(effects[6]);
            }
        }
        if (effects[7].Length>0)
        {
            Debug.Log("Target stockpile:"+effects[7]);
            if (target== "enemy")
            {
                enemyStockPile += (int.Parse(effects[7]));
            }
            if (target == "player")
            {
                stockPile += (int.Parse(effects[7]));
            }

        }

        if (enemyStockPile<0)
        {
            enemyStockPile = 0;
        }
        if (stockPile<0)
        {
            stockPile = 0;
        }

        // Columns 0 and 1 hold the status name and its chance as a float between 0 and 1.
        if (effects[0] == "wound")
        {
            // The status lands when a roll from 0 to 1 falls under its chance in column 1.
            if (UnityEngine.Random.Range(0f, 1f) < float.Parse(effects[1]))
            {
                if (target == "player")
                {
                    partyStatus[selectedMonster] = "wound";
                    AddQueuedMessage(leadMonsterName+" was inflicted with a horrible wound!");
                }
                else
                {
                    enemyStatus[selectedEnemy] = "wound";
                    AddQueuedMessage(enemyMonsterName + " was inflicted with a horrible wound!");
                }
            }

        }

        if (effects[0] == "infection")
        {
            Debug.Log("attack has infection attribute");
            if (UnityEngine.Random.Range(0f, 1f) < float.Parse(effects[1]))
            {
                if (target == "player")
                {
                    partyStatus[selectedMonster] = "infection";
                    AddQueuedMessage(leadMonsterName+" was hurt by infection!");
                }
                else
                {
                    enemyStatus[selectedEnemy] = "infection";
                    AddQueuedMessage(enemyMonsterName + " was hurt by infection!");
                }
            }else
            {
                AddQueuedMessage("Infection was unsuccessful!");
            }

        }

        if (effects[0] == "reality")
        {
            Debug.Log("attack has reality break attribute");
            if (UnityEngine.Random.Range(0f, 1f) < float.Parse(effects[1]))
            {
                if (target == "player")
                {
                    partyStatus[selectedMonster] = "reality";
                    AddQueuedMessage(leadMonsterName+" lost touch with reality!");
                    // Reality break also sets the affected side's resistance bonus to 0.8. It is
                    // set rather than multiplied, so a repeat does not stack.
                    monsterResBonus = 0.8f;
                }
                else
                {
                    enemyStatus[selectedEnemy] = "reality";
                    AddQueuedMessage(enemyMonsterName + " lost touch with reality!");
                    enemyResBonus = 0.8f;
                }
            }
            else
            {
                AddQueuedMessage("Reality Break failed!");
            }

        }

        // Columns 2 and 3 are parallel lists split on "|": the stats affected on the user's side
        // and their multipliers. Each non-empty entry must have a parseable multiplier at the same
        // index. For example, "atk|def" paired with "1.2|1.1" yields two calls.
        string[] applicationTargetString = effects[2].Split(new string[] { "|" }, StringSplitOptions.None);
        Debug.Log(effects[2]);
        string[] applicationMultipliersString = effects[3].Split(new string[] { "|" }, StringSplitOptions.None);
        Debug.Log(effects[3]);

        for (int i = 0; i < applicationTargetString.Length; i++)
        {
            if (applicationTargetString[i]!=null && applicationTargetString[i] != string.Empty)
            {
                ApplyEffectActual(applicationTargetString[i], target, float.Parse(applicationMultipliersString[i]), "user");
            }
            
        }

        Debug.Log(effects[4]);
        Debug.Log(effects[5]);
        // Columns 4 and 5 follow the same paired format for effects on the opponent, tagged "foe".
        string[] applicationTargetStringOpp = effects[4].Split(new string[] { "|" }, StringSplitOptions.None);
        string[] applicationMultipliersStringOpp = effects[5].Split(new string[] { "|" }, StringSplitOptions.None);

        for (int i = 0; i < applicationTargetStringOpp.Length; i++)
        {
            if (applicationTargetStringOpp[i] != null && applicationTargetStringOpp[i] != string.Empty)
            {
                ApplyEffectActual(applicationTargetStringOpp[i], target, float.Parse(applicationMultipliersStringOpp[i]),"foe");
            }

        }

    }
}
