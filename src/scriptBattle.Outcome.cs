/*
 * Applies the results of moves and turns in a battle: multiplicative stat effects, type-advantage
 * multipliers, stockpile bonuses, faint and tame checks, end-of-turn resets and final teardown.
 * Status text reaches the player through a fixed-slot queue: AddQueuedMessage fills delayedMessage
 * in order, and ShowQueuedMessages moves one entry at a time into showString. CheckDeath works in
 * two stages. First it detects a faint and records a deathAction, setting deathCheckDone. Then, on
 * a call where msgCount is below 0.5, it carries out that action, such as victory, the next enemy,
 * a loss or a party swap. Most methods share the bonus multipliers, HP arrays, menuState and
 * turnState fields.
 */
using UnityEngine;
using Rewired;

public partial class scriptBattle : MonoBehaviour
{
    /// <summary>
    /// Changes one stat for one side by multiplying it by amt, where 1 means no change, and queues
    /// a matching message. With batch "user", target "player" changes the enemy's fields and any
    /// other target changes the lead monster's. With any other batch, "player" changes the lead
    /// monster and anything else changes the enemy. The stat checks are separate ifs, but stat
    /// holds one string, so at most one block runs.
    /// </summary>
    private void ApplyEffectActual(string stat, string target, float amt, string batch)
    {
        Debug.Log("APPLYING ATTACK:" + stat + " - " + target + " - " + amt.ToString() + " - " + batch);
        // A zero multiplier is skipped; multiplying by it would pin the stat bonus at 0, and later
        // multiplications could never restore it.
        if (amt != 0.0)
        {
            if (stat == "atk")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        // Bonuses compound, so two 1.2 boosts leave the multiplier at 1.44 rather
                        // than 1.4.
                        enemyAtkBonus *= amt;
                        // Boost text shows (amt - 1) * 100 rounded, so amt 1.25 reads "25% !".
                        AddQueuedMessage(enemyMonsterName + " boosted attack by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        monsterAtkBonus *= amt;
                        AddQueuedMessage(leadMonsterName + " boosted attack by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    monsterAtkBonus *= amt;
                    // Drop text uses the distance from 1, so amt 0.8 gives Abs(1 - 0.8) * 100 = 20
                    // and reads "20% attack drop!".
                    AddQueuedMessage(leadMonsterName + " sufferred a " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% attack drop!");
                }
                else
                {
                    enemyAtkBonus *= amt;
                    AddQueuedMessage(enemyMonsterName + " sufferred a " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% attack drop!");
                }
            }
            if (stat == "def")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        enemyDefBonus *= amt;
                        AddQueuedMessage(enemyMonsterName + "'s defense increased " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        monsterDefBonus *= amt;
                        AddQueuedMessage(leadMonsterName + "'s defense increased " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    monsterDefBonus *= amt;
                    AddQueuedMessage(leadMonsterName + "'s defense decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
                else
                {
                    enemyDefBonus *= amt;
                    AddQueuedMessage(enemyMonsterName + "'s defense decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
            }
            if (stat == "hp")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        // HP changes scale enemyHealthHold, not current HP: with a hold of 200 and
                        // amt 1.25, 50 HP is added.
                        enemyHP[selectedEnemy] += enemyHealthHold * (amt - 1f);
                        // Healing is capped at the value parsed from enemyMonster[2]; the string
                        // is parsed again on each comparison.
                        if (enemyHP[selectedEnemy] > float.Parse(this.enemyMonster[2]))
                        {
                            enemyHP[selectedEnemy] = float.Parse(this.enemyMonster[2]);
                        }
                        AddQueuedMessage("Enemy " + enemyMonsterName + "'s HP increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        partyHP[this.selectedMonster] += monsterHealthHold * (amt - 1f);
                        // Party healing is capped at the HP that scriptMonsters reports for the
                        // monster's instance index.
                        if (partyHP[this.selectedMonster] > global.GetComponent<scriptMonsters>().InstanceToHP(this.partyIndexes[this.selectedMonster]))
                        {
                            partyHP[this.selectedMonster] = global.GetComponent<scriptMonsters>().InstanceToHP(this.partyIndexes[this.selectedMonster]);
                        }
                        AddQueuedMessage(leadMonsterName + "'s HP increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    // Drops are not floored here, so HP can go negative; CheckDeath treats
                    // anything under 1 as fainted.
                    partyHP[this.selectedMonster] += monsterHealthHold * (amt - 1f);
                    AddQueuedMessage(leadMonsterName + "'s HP decreased by " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
                else
                {
                    enemyHP[selectedEnemy] += enemyHealthHold * (amt - 1f);
                    AddQueuedMessage(enemyMonsterName +  "'s HP decreased by " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
            }
            if (stat == "spd")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        enemySpdBonus *= amt;
                        AddQueuedMessage(enemyMonsterName + "'s speed increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        monsterSpdBonus *= amt;
                        AddQueuedMessage(leadMonsterName + "'s speed increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    monsterSpdBonus *= amt;
                    AddQueuedMessage(leadMonsterName + "'s speed decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
                else
                {
                    enemySpdBonus *= amt;
                    AddQueuedMessage(enemyMonsterName + "'s speed decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
            }
            if (stat == "mag")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        enemyMagBonus *= amt;
                        AddQueuedMessage(enemyMonsterName + "'s magic increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        monsterMagBonus *= amt;
                        AddQueuedMessage(leadMonsterName + "'s magic increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    monsterMagBonus *= amt;
                    AddQueuedMessage(leadMonsterName + "'s magic decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
                else
                {
                    enemyMagBonus *= amt;
                    AddQueuedMessage(enemyMonsterName + "'s magic decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
            }
            if (stat == "res")
            {
                if (batch == "user")
                {
                    if (target == "player")
                    {
                        enemyResBonus *= amt;
                        AddQueuedMessage(enemyMonsterName + "'s resistance increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                    else
                    {
                        monsterResBonus *= amt;
                        AddQueuedMessage(leadMonsterName + "'s resistance increased by " + Mathf.RoundToInt((amt - 1f) * 100f).ToString() + "% !");
                    }
                }
                else if (target == "player")
                {
                    monsterResBonus *= amt;
                    AddQueuedMessage(leadMonsterName + " resistance decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
                else
                {
                    enemyResBonus *= amt;
                    AddQueuedMessage(enemyMonsterName + "'s resistance decreased " + Mathf.RoundToInt(Mathf.Abs(1f - amt) * 100f).ToString() + "% !");
                }
            }
        }
    }

    /// <summary>
    /// Maps a type name to 1 to 5, with "malicious" and "vicious" both giving 1. Any other string,
    /// including a different letter case, falls through and returns 0.
    /// </summary>
    private int TypeStringToInd(string t)
    {
        int t2 = 0;
        switch (t)
        {
            case "malicious":
            case "vicious":
                {
                    t2 = 1;
                    break;
                }
            case "brute":
                {
                    t2 = 2;
                    break;
                }
            case "will":
                {
                    t2 = 3;
                    break;
                }
            case "relentless":
                {
                    t2 = 4;
                    break;
                }
            case "unstable":
                {
                    t2 = 5;
                    break;
                }
        }
        return t2;
    }

    /// <summary>
    /// Switches the active party slot to pS and resets turn progress. It reloads lead info and
    /// plays the tornado effect. Then it decides where the battle flow continues, based on midTurn
    /// and netBattle.
    /// </summary>
    public void SwapMonsterSetup(int pS)
    {
        this.playerSwitch = pS;
        this.atkSubMenucount = 0;
        this.netChosen = this.playerSwitch;
        this.selectedMonster = this.playerSwitch;
        this.turnState = 0;
        GetLeadMonsterInfo(this.playerSwitch);
        global.GetComponent<scriptJukebox>().PlaySFX("sfxTornado");
        Object.Instantiate(swapTornado, new Vector3(this.playerSprite.transform.position.x, this.playerSprite.transform.position.y - 0.8f, 0f), Quaternion.identity);
        // A swap earns one stockpile point, capped at 5. monsterDied is true when CheckDeath
        // forces the swap after a faint, so such swaps earn nothing.
        if (this.stockPile < 5 && !this.monsterDied)
        {
            Debug.Log("Increasing player synergy");
            Object.Instantiate(stockPileAnim, new Vector3(this.playerSprite.transform.position.x + 1.5f, this.playerSprite.transform.position.y - 2.5f, 0f), Quaternion.identity);
            this.stockPile++;
        }
        // Marks the switched-in slot as a participant by setting it to 1 when it still holds -1;
        // slots already set are left alone.
        bool sort = false;
        for (int i = 0; i < this.partyParticipants.Length; i++)
        {
            if (this.partyParticipants[this.playerSwitch] != -1)
            {
                sort = true;
            }
        }
        if (!sort)
        {
            for (int j = 0; j < this.partyParticipants.Length; j++)
            {
                if (this.partyParticipants[this.playerSwitch] == -1)
                {
                    this.partyParticipants[this.playerSwitch] = 1;
                    j = this.partyParticipants.Length;
                }
            }
        }
        // A mid-turn swap goes to menuState 11 and clears playerSwitch to -1. Offline, the enemy
        // chooses its action and the menu goes to 8. In a net battle, the menu goes to 10 with
        // netPhase 3.
        if (midTurn)
        {
            menuState = 11;
            playerSwitch = -1;
            showString = "You are swapping to " + partyNames[this.selectedMonster] + "...";
        }
        else if (!netBattle)
        {
            JudgeEnemyAction();
            menuState = 8;
        }
        else
        {
            menuState = 10;
            netPhase = 3;
        }
        // Net battles send an update after every swap, whichever branch above ran.
        if (netBattle)
        {
            netClient.GetComponent<NetClient>().SendBattleUpdate();
        }
    }

    /// <summary>
    /// Returns 0 when a message was moved into showString and -1 when the cooldown is still running
    /// or no message is waiting. Slots are scanned from 0, so the oldest entry is shown first.
    /// </summary>
    public int ShowQueuedMessages()
    {
        int res = -1;
        if (queuedMessageCooldown < 0f)
        {
            // Runs only while queuedMessageCooldown is negative; each pulled message sets it to
            // 0.7, which spaces out the messages.
            for (int i = 0; i < this.delayedMessage.Length; i++)
            {
                if (this.delayedMessage[i] == null)
                {
                    // Null slots become " " so the Length check below cannot hit a null.
                    this.delayedMessage[i] = " ";
                }
                if (this.delayedMessage[i].Length > 0 && this.delayedMessage[i] != " " && this.delayedMessage[i] != string.Empty)
                {
                    this.showString = this.delayedMessage[i];
                    // The consumed slot is blanked to " ", the same marker AddQueuedMessage skips,
                    // and setting i to the array length ends the scan after one message.
                    this.delayedMessage[i] = " ";
                    res = 0;
                    i = this.delayedMessage.Length;
                    queuedMessageCooldown = 0.7f;
                    Debug.Log("Pulled queued message:" + showString);
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Appends s right after the last slot that holds a string longer than one character. " "
    /// placeholders and nulls count as empty. For example, if slot 0 was shown and blanked and slot
    /// 1 still holds "Hit!", the new text goes into slot 2, so order is kept.
    /// </summary>
    public void AddQueuedMessage(string s)
    {
        Debug.Log("Q+" + s);
        bool add = true;
        // A null or zero-length queue, as left by WipeQueuedMessages, is replaced with 10 empty
        // slots before the scan.
        if (this.delayedMessage == null || this.delayedMessage.Length == 0)
        {
            this.delayedMessage = new string[10];
        }
        // The scan runs from the end backward, and the i < Length - 1 test stops a write past the
        // final slot.
        for (int i = this.delayedMessage.Length - 1; i > -1; i--)
        {
            if (this.delayedMessage[i] != null && this.delayedMessage[i].Length > 1 && i < this.delayedMessage.Length - 1)
            {
                this.delayedMessage[i + 1] = s;
                add = false;
                i = 0;
                break;
            }
        }
        // When no filled slot was found, the message goes into slot 0.
        if (add)
        {
            Debug.Log("none found, setting message to slot 0");
            this.delayedMessage[0] = s;
        }
    }

    /// <summary>
    /// Drops all pending messages. A zero-length array makes ShowQueuedMessages find nothing, and
    /// the next AddQueuedMessage rebuilds 10 slots.
    /// </summary>
    public void WipeQueuedMessages()
    {
        delayedMessage = new string[0];
    }

    /// <summary>
    /// Reports a win only when menuState is 12, which CheckDeath's victory action sets once every
    /// enemy's HP is at or below 0.
    /// </summary>
    public bool DidWin()
    {
        bool flag;
        switch (menuState)
        {
            case 12:
                {
                    flag = true;
                    break;
                }
            default:
                {
                    flag = false;
                    break;
                }
        }
        return flag;
    }

    /// <summary>
    /// Returns the type that is strong against a, by the same cycle TypeEffectiveness uses to give
    /// 1.5. For example, "malicious" returns "brute", and brute attacking malicious scores 1.5.
    /// Unknown names, including "vicious", return an empty string.
    /// </summary>
    private string GetTypeAdvantage(string a)
    {
        string res = string.Empty;
        switch (a)
        {
            case "malicious":
                {
                    res = "brute";
                    break;
                }
            case "brute":
                {
                    res = "will";
                    break;
                }
            case "will":
                {
                    res = "relentless";
                    break;
                }
            case "relentless":
                {
                    res = "unstable";
                    break;
                }
            case "unstable":
                {
                    res = "malicious";
                    break;
                }
        }
        return res;
    }

    /// <summary>
    /// Picks the enemy to field next. A sel of -1 means choose automatically; any other value is
    /// used directly. The result goes to SetEnemy.
    /// </summary>
    private void EnemyUseNext(int sel)
    {
        int selected = -1;
        if (sel == -1)
        {
            bool flag = false;
            // Prefers a living enemy whose type in column 12 is strong against the current party
            // monster's attribute. The loop does not stop at a match, so the highest such index
            // wins.
            for (int i = 0; i < this.enemies.GetLength(0); i++)
            {
                if (this.enemyHP[i] > 0f && this.enemies[i, 12] == GetTypeAdvantage(global.GetComponent<scriptMonsters>().InstanceToAttr(global.GetComponent<scriptMonsters>().party[this.selectedMonster])))
                {
                    selected = i;
                    flag = true;
                    Debug.Log("Advantage found");
                }
            }
            // With no advantaged enemy, the highest-indexed living enemy is chosen. If none is
            // alive, selected stays -1 and is passed on unchanged.
            if (selected == -1)
            {
                for (int j = 0; j < this.enemies.GetLength(0); j++)
                {
                    if (this.enemyHP[j] > 0f)
                    {
                        selected = j;
                    }
                }
            }
        }
        else
        {
            selected = sel;
        }
        SetEnemy(selected, true);
    }

    /// <summary>
    /// Detects a fainted enemy, a tamed enemy or a fainted lead monster, and records a deathAction
    /// together with a delay in msgCount. A later call, once msgCount is under 0.5, runs that
    /// action and clears the pending state so detection can happen again.
    /// </summary>
    private void CheckDeath()
    {
        // Detection runs at most once per pending action: deathCheckDone stays true until the
        // action below has executed.
        if (!this.deathCheckDone)
        {
            // Detection is skipped in tutorials whose tutID is 0 and in enigma battles.
            if (!isTutorial || this.tutID != 0)
            {
                if (!isEnigma)
                {
                    // An HP under 1 counts as fainted, so a leftover fraction such as 0.4 HP still
                    // ends the enemy.
                    if (this.selectedEnemy > -1 && this.enemyHP[this.selectedEnemy] < 1f)
                    {
                        // In net battles, a defeat is only processed once lastSync is positive.
                        if (!netBattle || this.lastSync > 0f)
                        {
                            Debug.Log("Enemy health is below 0");
                            global.GetComponent<scriptJukebox>().Dim(3f);
                            base.GetComponent<AudioSource>().clip = this.GetCry(this.enemyMonster[10]);
                            base.GetComponent<AudioSource>().Play();
                            // Experience adds the second entry of the enemy's exp spread times the
                            // integer in enemyMonster[1]. For example, a spread of 12 and a value
                            // of 5 add 60.
                            expGain += float.Parse(global.GetComponent<scriptMonsters>().IndexToExpSpread(this.enemyMonster[0])[1]) * (float)int.Parse(this.enemyMonster[1]);
                            this.enemySprite.GetComponent<SpriteRenderer>().sprite = (Sprite)null;
                            this.enemySprite.GetComponent<Animation>().enabled = false;
                            // Clearing selectedEnemy keeps the HP check above from firing again
                            // for the same defeated enemy.
                            selectedEnemy = -1;
                            enemyShadow.SetActive(false);
                            enemyStockPile = 0;
                            enemyMoveID = "XX";
                            if (netBattle)
                            {
                                // In net battles the name is cleared first, so the faint text
                                // below starts with the keyed text alone.
                                enemyMonsterName = string.Empty;
                            }
                            showString = this.enemyMonsterName + global.GetComponent<scriptNPCData>().KeyToText("?000565");
                            bool noneLeft = true;
                            for (int i = 0; i < this.enemyHP.Length; i++)
                            {
                                if (this.enemyHP[i] > 0f)
                                {
                                    noneLeft = false;
                                }
                            }
                            // If every enemy is at or below 0 HP, the action is victory (0).
                            // Otherwise, if enemyMonster has more than one row, the next enemy is
                            // brought in (1). If neither holds, deathAction keeps its previous
                            // value.
                            if (noneLeft)
                            {
                                this.deathAction = 0;
                                this.msgCount = 5f;
                                enemySprite.GetComponent<SpriteRenderer>().sprite = null;
                            }
                            else if (this.enemyMonster.GetLength(0) > 1)
                            {
                                enemySprite.transform.localPosition = new Vector3(10f, 1f, 0f);
                                this.deathAction = 1;
                                this.msgCount = 5f;
                                enemySprite.GetComponent<SpriteRenderer>().sprite = null;
                            }
                            deathCheckDone = true;
                        }
                    }
                    // A tame result of 1 is announced once, then changed to 9 so this block does
                    // not repeat.
                    if (this.monsterTamed == 1)
                    {
                        Debug.Log("monster has been tamed");
                        enemySprite.GetComponent<SpriteRenderer>().enabled = false;
                        global.GetComponent<scriptJukebox>().Play("sfxFanfare");
                        showString = enemyMonsterName + " has been recruited!";
                        deathCheckDone = true;
                        menuDelayCount = 5f;
                        monsterTamed = 9;
                    }
                    // The lead party monster fainted: sprite and move IDs are cleared, and every
                    // party member's HP is written back to its instance, floored to an int.
                    if (this.partyHP[this.selectedMonster] < 1f)
                    {
                        playerSprite.GetComponent<SpriteRenderer>().sprite = (Sprite)null;
                        playerMoveID = "XX";
                        enemyMoveID = "XX";
                        if (this.partyLevels[this.selectedMonster] > 0)
                        {
                            global.GetComponent<scriptJukebox>().Dim(3f);
                            base.GetComponent<AudioSource>().clip = this.GetCry(global.GetComponent<scriptMonsters>().InstanceToSprite(this.partyIndexes[this.selectedMonster]).name);
                            base.GetComponent<AudioSource>().Play();
                        }
                        for (int i = 0; i < this.partyHP.Length; i++)
                        {
                            global.GetComponent<scriptMonsters>().InstanceSetCurrentHP(this.partyIndexes[i], Mathf.FloorToInt(this.partyHP[i]));
                        }
                        // A monster whose level is below 1 is removed from the party and shown as
                        // a gravestone. Otherwise it just loses its shadow and the party info is
                        // refreshed.
                        if (this.partyLevels[this.selectedMonster] < 1)
                        {
                            AddQueuedMessage(this.partyNames[this.selectedMonster] + global.GetComponent<scriptNPCData>().KeyToText("?000566"));
                            this.partyParticipants[this.selectedMonster] = -1;
                            global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(this.partyIndexes[this.selectedMonster]);
                            RefreshPartyInfo(this.partyIndexes[this.selectedMonster]);
                            this.playerSprite.GetComponent<SpriteRenderer>().sprite = this.graveStone;
                        }
                        else
                        {
                            monsterShadow.SetActive(false);
                            showString = this.partyNames[this.selectedMonster] + global.GetComponent<scriptNPCData>().KeyToText("?000567");
                            RefreshPartyInfo(-1);
                        }
                        // If any party member still has HP above 0, the player must pick a
                        // replacement (action 3). Otherwise the battle is lost (action 2), and net
                        // battles report the loss right away.
                        bool flag = false;
                        for (int j = 0; j < this.partyHP.Length; j++)
                        {
                            if (this.partyHP[j] > 0f)
                            {
                                flag = true;
                            }
                        }
                        if (flag)
                        {
                            Debug.Log("Player monster died so switching to monster select");
                            this.deathAction = 3;
                            this.msgCount = 5f;
                        }
                        else
                        {
                            if (netBattle)
                            {
                                netClient.GetComponent<NetClient>().SendBattleLoss();
                            }
                            Debug.Log("Player monster died and none are left alive");
                            this.deathAction = 2;
                            this.msgCount = 5f;
                        }
                        // Fainting throws away the player's stockpile.
                        stockPile = 0;
                        deathCheckDone = true;
                    }
                }
            }
            // When nothing was queued, or in a tutorial, msgCount is set to -1 so the execution
            // block below runs on this same call.
            if ((this.deathAction == -1 || isTutorial))
            {
                this.msgCount = -1f;
            }
        }
        // Pending actions run only after msgCount has dropped below 0.5, which gives the faint
        // message time on screen.
        if (deathCheckDone && msgCount < 0.5)
        {
            Debug.Log("PERFORMING DEATH ACTION:" + deathAction.ToString());
            switch (this.deathAction)
            {
                case 0:
                    {
                        // Victory: menuState 12 makes DidWin return true, and the turn state and
                        // message text are reset.
                        menuState = 12;
                        this.expProg = 0f;
                        global.GetComponent<scriptJukebox>().Play("sfxFanfare");
                        this.occured = false;
                        this.turnState = 0;
                        menuDelayCount = menuDelay;
                        showStringTemp = string.Empty;
                        break;
                    }
                case 1:
                    {
                        // Offline, the next enemy is chosen automatically and a new turn starts.
                        // Net battles clear the selection and move to menuState 10 with netPhase
                        // 6.
                        if (!netBattle)
                        {
                            EnemyUseNext(-1);
                            EndTurn();
                        }
                        else
                        {
                            this.selectedEnemy = -1;
                            menuState = 10;
                            netPhase = 6;
                        }
                        WipeQueuedMessages();
                        showStringTemp = string.Empty;
                        break;
                    }
                case 2:
                    {
                        // Loss: turnState 11 is held for 2.5 times the normal message duration.
                        turnState = 11;
                        msgCount = msgDuration * 2.5f;
                        showStringTemp = string.Empty;
                        break;
                    }
                case 3:
                    {
                        // monsterDied stops the swap that follows from earning a stockpile point,
                        // and the party screen opens in forced-choice mode.
                        monsterDied = true;
                        global.GetComponent<scriptUIHandler>().TogglePartySelect(true, monsterDied, -1);
                        WipeQueuedMessages();
                        menuState = 5;
                        showStringTemp = string.Empty;
                        break;
                    }
            }
            // Clearing both flags lets the next faint be detected.
            deathCheckDone = false;
            deathAction = -1;
        }
    }

    /// <summary>
    /// Chooses a cry clip from the first three characters of spriteID, read as an index, so "012…"
    /// picks monCries[12]. spriteID must start with three digits, because Substring and int.Parse
    /// throw otherwise. An index past the array, or an empty entry, falls back to monCries[1].
    /// </summary>
    private AudioClip GetCry(string spriteID)
    {
        AudioClip res = null;
        int id = int.Parse(spriteID.Substring(0, 3));
        if (monCries.Length <= id || monCries[id] == null)
        {
            res = monCries[1];
        }
        else
        {
            res = monCries[id];
        }
        Debug.Log("Found cry:" + res.name);
        return res;
    }

    /// <summary>
    /// Turns an exp fraction into a world position on the bar. The bar starts 1.77 units left of
    /// barStartPoint and spans 3.6 units. For example, with x at 0 and perc 0.5, the start is -1.77
    /// and the point is at 0.03. perc is only clamped above, at 1.
    /// </summary>
    private Vector3 GetExpProgressPoint(Vector3 barStartPoint, double perc)
    {
        Vector3 start = new Vector3(barStartPoint.x - 1.77f, barStartPoint.y, barStartPoint.z);
        Vector3 end = GetExpProgressEnd(start);
        if (perc > 1.0)
        {
            perc = 1.0;
        }
        Vector3 progressPoint = start + new Vector3((float)perc * (end.x - start.x), 0f, 0f);
        return progressPoint;
    }

    /// <summary>
    /// Expects the already-shifted bar start and returns the point 3.6 units to its right.
    /// </summary>
    private Vector3 GetExpProgressEnd(Vector3 barStartPoint)
    {
        Vector3 end = barStartPoint + new Vector3(3.6f, 0f, 0f);
        return end;
    }

    /// <summary>
    /// Runs the forced retreat. The first accept press starts it with msgCount at 6. The fade and
    /// the warp then happen on later calls, as msgCount passes into each window.
    /// </summary>
    private void BlackOut()
    {
        if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && blackOutState != 1)
        {
            blackOutState = 1;
            msgCount = 6f;
            showString = "No! Only option is to run in fear!";
        }
        if (blackOutState == 1)
        {
            // The fade window is only 0.1 wide, so it triggers only if a call lands while msgCount
            // is between 2.9 and 3.
            if (msgCount < 3f && msgCount > 2.9f)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
            }
            if (msgCount < 1f && msgCount > 0f)
            {
                // With warpToSafety set, offline battles warp the player back, and they also dump
                // the bag once the backpack flag is set. Every battle then heals the team, frees
                // the player and clears fog and storm. Without warpToSafety, the team is only
                // healed.
                if (warpToSafety)
                {
                    if (!netBattle)
                    {
                        player.GetComponent<scriptOWPlayer>().WarpToSafety();
                        if (global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
                        {
                            global.GetComponent<scriptInventory>().DumpBag();
                        }
                    }
                    global.GetComponent<scriptMonsters>().HealTeam();
                    player.GetComponent<scriptOWPlayer>().Free();
                    global.GetComponent<scriptScreenEffects>().SetFog(false);
                    global.GetComponent<scriptScreenEffects>().ToggleStorm(false);
                    if (netBattle)
                    {
                        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                    }
                }
                else
                {
                    global.GetComponent<scriptMonsters>().HealTeam();
                }
                global.GetComponent<scriptJukebox>().PlayLastAmbient();
                // Zeroing msgCount moves it out of the 0–1 window before the battle object is
                // destroyed.
                msgCount = 0f;
                Object.Destroy(base.gameObject);
            }
        }
    }

    private void WarpToSafety()
    {
        player.GetComponent<scriptOWPlayer>().WarpToSafety();
    }

    /// <summary>
    /// Starts a fresh turn by resetting the menu, turn values and per-turn flags. When netPhase is
    /// 6, the reset is skipped. An enigma battle always ends with menuState -16, whichever branch
    /// ran.
    /// </summary>
    public void EndTurn()
    {
        Debug.Log("ENDING TURN");
        if (netPhase != 6)
        {
            menuState = 2;
            turnState = 0;
            netChosen = -1;
            crownMode = 0;
            ResetTurnValues();
            tutOccured = false;
            battleModal.SetActive(true);
            if (playerDillaOn)
            {
                DillaAppear(false);
            }
            playerDillaOn = false;
            enemyDillaOn = false;
            offeringContract = false;
            monsterTamed = -1;
            // The next menu input waits only 40% of the usual menuDelay.
            menuDelayCount = menuDelay * 0.4f;
        }
        if (isEnigma)
        {
            menuState = -16;
        }
    }

    /// <summary>
    /// Clears everything that lasts only one turn, including the temporary bonuses. Move IDs are
    /// set to "XX", the same value CheckDeath writes when a monster faints.
    /// </summary>
    private void ResetTurnValues()
    {
        ClearTempBonuses();
        playerMoveID = "XX";
        enemyMoveID = "XX";
        showString = string.Empty;
        this.tempCount = 0;
        this.usingItem = false;
        this.tempCount2 = 0;
        this.midTurn = false;
        monsterDied = false;
    }

    /// <summary>
    /// Tears down the battle. It writes HP back to the monster instances and applies the defeat
    /// side effects, then returns control to the overworld player, camera and follow monster before
    /// destroying this object.
    /// </summary>
    private void EndBattle()
    {
        Debug.Log("ending battle");
        Object.Destroy(backdrop);
        if (attrIcons != null)
        {
            // expBarHold is destroyed with the same index as attrIcons, so it must have at least
            // as many entries.
            for (int i = 0; i < attrIcons.Length; i ++)
            {
                Object.Destroy(attrIcons[i]);
                Object.Destroy(expBarHold[i]);
            }
        }
        for (int i = 0; i < this.partyHP.Length; i++)
        {
            global.GetComponent<scriptMonsters>().InstanceSetCurrentHP(this.partyIndexes[i], Mathf.FloorToInt(this.partyHP[i]));
        }
        // The day-night cycle is switched back on only when both the player and the world loader
        // are on layer 0.
        if (player.GetComponent<scriptOWPlayer>().GetLayer() == 0 && GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().layer == 0)
        {
            global.GetComponent<scriptDayNightCycle>().Toggle(true);
            global.GetComponent<scriptDayNightCycle>().Refresh(true);
        }
        this.player.GetComponent<scriptOWPlayer>().SetBattleIntro(string.Empty);
        if (destroyOnBeat != null)
        {
            // destroyOnBeat is removed, and the defeat flag is set below, only when the lead
            // monster's held health is above 0 or the enemy was tamed. instantiateOnDefeat is
            // spawned whenever it is set.
            if (monsterHealthHold > 0f || monsterTamed == 1)
            {
                Object.Destroy(destroyOnBeat);
            }
        }
        if (instantiateOnDefeat != null)
        {
            Object.Instantiate(instantiateOnDefeat, player.transform.position, Quaternion.identity);
        }
        if (SetFlagIfDefeat != string.Empty)
        {
            if (monsterHealthHold > 0f || monsterTamed == 1)
            {
                global.GetComponent<scriptEventBools>().SetValue(SetFlagIfDefeat, true);
            }
        }
        // In an enigma battle the target is removed only if the first enemy's HP went below 0.
        if (isEnigma && destroyOnBeat != null)
        {
            if (this.enemyHP[0] < 0f)
            {
                Debug.Log("Did adequate enigma damage");
                Object.Destroy(destroyOnBeat);
            }
            else
            {
                Debug.Log("Did too little enigma damage");
            }
        }
        player.GetComponent<scriptOWPlayer>().Free();
        global.GetComponent<scriptJukebox>().PlayLastAmbient();
        int[] testP = global.GetComponent<scriptMonsters>().GetPartyMonsters();
        GameObject ff = GameObject.FindGameObjectWithTag("FollowMonster1");
        // The follow monster is refreshed to show the first party member, if there is one.
        if (testP.Length > 0)
        {
            ff = GameObject.FindGameObjectWithTag("FollowMonster1");
            if (ff != null && ff.GetComponent<scriptFollowMonster>() != null)
            {
                ff.GetComponent<scriptFollowMonster>().SetMonster(testP[0], global.GetComponent<scriptMonsters>().InstanceToPaletteID(testP[0]));
            }
        }
        GameObject kk = GameObject.FindGameObjectWithTag("MainCamera");
        kk.GetComponent<scriptCamFollowPlayer>().SetFree(true);
        this.playerSprite.GetComponent<scriptHueShift>().enabled = false;
        this.enemySprite.GetComponent<scriptHueShift>().enabled = false;
        this.playerSprite.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Resets per-turn modifiers. A multiplier of 1 leaves stats unchanged, and an empty type bonus
    /// matches none of the bonus branches in TypeEffectiveness.
    /// </summary>
    private void ClearTempBonuses()
    {
        this.tempMonsterAtkBonus = 1f;
        this.tempMonsterDefBonus = 1f;
        this.tempMonsterResBonus = 1f;
        this.tempMonsterMagBonus = 1f;
        this.tempMonsterSpdBonus = 1f;
        this.tempMonsterTypeBonus = string.Empty;
        this.tempEnemyAtkBonus = 1f;
        this.tempEnemyDefBonus = 1f;
        this.tempEnemyResBonus = 1f;
        this.tempEnemyMagBonus = 1f;
        this.tempEnemySpdBonus = 1f;
        this.tempEnemyTypeBonus = string.Empty;
    }

    /// <summary>
    /// When the acting side's move has attack power above 0, that side's whole stockpile is used up
    /// and turned into a bonus based on its count. Moves without power leave the stockpile
    /// untouched. A count of 0 or 5 is still used up but grants nothing.
    /// </summary>
    private void FactorStockpile(bool player)
    {
        int stock = -1;
        if (player && global.GetComponent<scriptMonsters>().IndexToAttackPower(this.playerMoveID) > 0)
        {
            stock = this.stockPile;
            this.stockPile = 0;
        }
        if (!player && global.GetComponent<scriptMonsters>().IndexToAttackPower(this.enemyMoveID) > 0)
        {
            stock = this.enemyStockPile;
            this.enemyStockPile = 0;
        }
        if (player && global.GetComponent<scriptMonsters>().IndexToAttackPower(this.playerMoveID) > 0)
        {
            // Bonuses add to the multipliers rather than multiply them. For example, stock 1 takes
            // the temporary attack multiplier from 1 to 2.5. Stock 2 adds to the lasting magic
            // bonus, not a temporary one. Stock 3 lowers the enemy's lasting defense by 0.5. Stock
            // 4 lowers enemy attack and adds 2.5 to temporary attack.
            if (stock == 1)
            {
                this.tempMonsterAtkBonus += 1.5f;
            }
            else if (stock == 2)
            {
                this.monsterMagBonus += 1.5f;
            }
            else if (stock == 3)
            {
                this.enemyDefBonus -= 0.5f;
            }
            else if (stock == 4)
            {
                this.enemyAtkBonus -= 0.5f;
                this.tempMonsterAtkBonus += 2.5f;
            }
        }
        if (!player && global.GetComponent<scriptMonsters>().IndexToAttackPower(this.enemyMoveID) > 0)
        {
            // For the enemy, stock 1 and 2 raise its temporary attack or magic, stock 3 lowers the
            // lead monster's defense, and stock 4 only lowers the lead monster's attack.
            if (stock == 1)
            {
                this.tempEnemyAtkBonus += 1.5f;
            }
            else if (stock == 2)
            {
                this.tempEnemyMagBonus += 1.5f;
            }
            else if (stock == 3)
            {
                this.monsterDefBonus -= 0.5f;
            }
            else if (stock == 4)
            {
                this.monsterAtkBonus -= 0.5f;
            }
        }
    }

    /// <summary>
    /// Returns a damage multiplier for attacker type aType against eType, ignoring case. Each type
    /// in the cycle scores 1.5 against one type and 0.5 against another, and 1 against the rest.
    /// Then the acting side's temporary type bonus adds 0.5 when that bonus type would score 1.5
    /// against eType. a is 0 for the player's side and anything else for the enemy's.
    /// </summary>
    private float TypeEffectiveness(string aType, string eType, int a, float pow)
    {
        float res = 1f;
        bool eff = false;
        bool not = false;
        string tB;
        if (a == 0)
        {
            tB = this.tempMonsterTypeBonus;
        }
        else
        {
            tB = this.tempEnemyTypeBonus;
        }
        if (aType.ToLower() == "unstable")
        {
            if (eType.ToLower() == "relentless")
            {
                res = 1.5f;
                eff = true;
            }
            if (eType.ToLower() == "malicious")
            {
                res = 0.5f;
                not = true;
            }
        }
        else if (aType.ToLower() == "relentless")
        {
            if (eType.ToLower() == "will")
            {
                res = 1.5f;
                eff = true;
            }
            if (eType.ToLower() == "unstable")
            {
                res = 0.5f;
                not = true;
            }
        }
        else if (aType.ToLower() == "will")
        {
            if (eType.ToLower() == "brute")
            {
                res = 1.5f;
                eff = true;
            }
            if (eType.ToLower() == "relentless")
            {
                res = 0.5f;
                not = true;
            }
        }
        else if (aType.ToLower() == "brute")
        {
            if (eType.ToLower() == "malicious")
            {
                res = 1.5f;
                eff = true;
            }
            if (eType.ToLower() == "will")
            {
                res = 0.5f;
                not = true;
            }
        }
        else if (aType.ToLower() == "malicious")
        {
            if (eType.ToLower() == "unstable")
            {
                res = 1.5f;
                eff = true;
            }
            if (eType.ToLower() == "brute")
            {
                res = 0.5f;
                not = true;
            }
        }
        // The bonus stacks on the base result. For example, brute attacking brute with a "will"
        // bonus gives 1 + 0.5 = 1.5. Unstable against malicious with a "brute" bonus gives 0.5 +
        // 0.5 = 1, with both the strong and weak flags set.
        if (tB.ToLower() == "unstable")
        {
            if (eType.ToLower() == "relentless")
            {
                res += 0.5f;
                eff = true;
            }
        }
        else if (tB.ToLower() == "relentless")
        {
            if (eType.ToLower() == "will")
            {
                res += 0.5f;
                eff = true;
            }
        }
        else if (tB.ToLower() == "will")
        {
            if (eType.ToLower() == "brute")
            {
                res += 0.5f;
                eff = true;
            }
        }
        else if (tB.ToLower() == "brute")
        {
            if (eType.ToLower() == "malicious")
            {
                res += 0.5f;
                eff = true;
            }
        }
        else if (tB.ToLower() == "malicious")
        {
            if (eType.ToLower() == "unstable")
            {
                res += 0.5f;
                eff = true;
            }
        }
        // Only moves with power above 0 trigger the health-drain speed changes, the animations and
        // the messages; every move still gets the multiplier.
        if (pow > 0f)
        {
            if (a == 0)
            {
                if (eff)
                {
                    this.healthPercDrainSpeedTemp *= 2f;
                    this.healthPercDrainSpeedSlowTemp *= 2f;
                    animator.GetComponent<scriptBattleAnimation>().PlayAnimation("enemy", "weakness");
                    AddQueuedMessage(global.GetComponent<scriptNPCData>().KeyToText("?000712"));
                }
                if (not)
                {
                    // When the player's hit is weak, drain speed drops to 0.7 times. A weak enemy
                    // hit drops it to 0.5 times below.
                    this.healthPercDrainSpeedTemp *= 0.7f;
                    this.healthPercDrainSpeedSlowTemp *= 0.7f;
                    Popup(7, true);
                    AddQueuedMessage(global.GetComponent<scriptNPCData>().KeyToText("?000713"));
                }
            }
            else
            {
                if (eff)
                {
                    this.healthPercDrainSpeedTemp *= 2f;
                    this.healthPercDrainSpeedSlowTemp *= 2f;
                    animator.GetComponent<scriptBattleAnimation>().PlayAnimation("player", "weakness");
                    AddQueuedMessage(global.GetComponent<scriptNPCData>().KeyToText("?000712"));
                }
                if (not)
                {
                    this.healthPercDrainSpeedTemp *= 0.5f;
                    this.healthPercDrainSpeedSlowTemp *= 0.5f;
                    Popup(7, false);
                    AddQueuedMessage(global.GetComponent<scriptNPCData>().KeyToText("?000713"));
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Resets the tutorial modal and loads its text. The modal starts at x 1 and heads to 0 with an
    /// overshoot of -0.05, with the phase counter at 3.
    /// </summary>
    private void TutorialPopup(string[] s, int dadind)
    {
        this.tutPhase = 0;
        this.tutPhaseCounter = 3f;
        this.tutModalPos = new Vector2(1f, 0f);
        this.tutDestination = new Vector2(0f, 0f);
        this.tutOvershoot = new Vector2(-0.05f, 0f);
        this.tutText = s;
        this.tutTextIndex = 0;
    }
}
