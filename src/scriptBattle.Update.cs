/*
 * Runs the per-frame logic of a battle. Update counts down shared timers, tears the battle down
 * once its end timer enters its last window, and drives the network handshake by netPhase. It also
 * shakes the banners, slides a swapped-in enemy into place and reads input according to menuState.
 * menuState works as a state machine: 2 is the main modal, 4 the attack list and 5 the quick-swap
 * list, and choices move it on to states 6, 7, 8, 10 or 11. Popup spawns effect prefabs over the
 * sprite being hit, while TransformMonsters and CROWNMonster advance timed animations one step per
 * call and clear their own flags when finished.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Windows.Speech;
using UnityStandardAssets.ImageEffects;
using Rewired;

public partial class scriptBattle : MonoBehaviour
{
    /// <summary>
    /// Spawns popup prefabs for effect ids 1 to 7: when playerAttacking is true they go over the
    /// enemy sprite, otherwise over the player sprite. Ids 1 and 5 spawn the same prefab, and ids 3
    /// and 4 spawn a second prefab, popup[0]. Any other id spawns nothing. The popup array needs at
    /// least eight entries because index 7 is read.
    /// </summary>
    void Popup(int id, bool playerAttacking)
    {
        Debug.Log("Creating popup: " + id);
        if (id == 1)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[5], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[5], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 2)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[1], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[1], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 3)
        {
            if (playerAttacking == true)
            {
                // For id 3 while the player attacks, popup[4] appears over the enemy and popup[0]
                // over the player sprite.
                Instantiate(popup[4], enemySprite.transform.position, Quaternion.identity);
                Instantiate(popup[0], playerSprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[4], playerSprite.transform.position, Quaternion.identity);
                Instantiate(popup[0], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 4)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[3], enemySprite.transform.position, Quaternion.identity);
                Instantiate(popup[0], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[3], playerSprite.transform.position, Quaternion.identity);
                Instantiate(popup[0], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 5)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[5], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[5], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 6)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[6], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[6], playerSprite.transform.position, Quaternion.identity);
            }
        }
        if (id == 7)
        {
            if (playerAttacking == true)
            {
                Instantiate(popup[7], enemySprite.transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(popup[7], playerSprite.transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Advances a four-second transform effect by one frame for whichever side is flagged. The
    /// first two seconds (mode 0) fade the sprite out while bloom rises. The last two seconds (mode
    /// 1) show the destination sprite, fade it back in and lower the bloom. When it finishes it
    /// clears both flags, so later calls do nothing.
    /// </summary>
    void TransformMonsters()
    {
        if (playerTransforming || enemyTransforming)
        {
            transformCount += Time.deltaTime;
            // This default is always overwritten by one of the two branches below.
            transformPercent = 1;

            if (transformCount < 2)
            {
                transformMode = 0;
                // Example: at transformCount 1.0 the percent is 0.5, so _Fade is 0.5 and bloom
                // intensity is 2.5.
                transformPercent = transformCount / 2;
            }
            else
            {
                transformMode = 1;
                // Example: at transformCount 3.0 the percent is (3 - 2) / 2 = 0.5 in mode 1.
                transformPercent = (transformCount - 2) / 2;
            }

            // On the final frame the count can pass 4. For example, 4.1 gives 1.05, which is
            // clamped to 1 so fade and bloom stay in range.
            if (transformPercent > 1)
            {
                transformPercent = 1;
            }

            // Bloom is switched on during the first 0.2 seconds, so at least one frame must land
            // in that window for it to show.
            if(transformCount < 0.2f)
            {
                mainCamera.GetComponent<Bloom>().enabled = true;
            }

            if (transformMode == 0)
            {
                if(playerTransforming)
                {
                    // In mode 0 the fade runs from 1 down to 0 as the percent rises.
                    playerSprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1-transformPercent);
                }
                if(enemyTransforming)
                {
                    enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1-transformPercent);
                }
            }
            if (transformMode == 1)
            {
                if (playerTransforming)
                {
                    // In mode 1 the fade runs from 0 back up to 1, so the new sprite fades in.
                    playerSprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1 * transformPercent);
                }
                if (enemyTransforming)
                {
                    enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1 * transformPercent);
                }
            }
            if (transformMode == 0)
            {
                // Bloom climbs from 0 to 5 over mode 0 and falls back from 5 to 0 over mode 1.
                mainCamera.GetComponent<Bloom>().bloomIntensity = 5*transformPercent;
            }
            if (transformMode == 1)
            {
                mainCamera.GetComponent<Bloom>().bloomIntensity = 5 - (5 * transformPercent);
            }

            if (transformMode == 1)
            {
                if (playerTransforming)
                {
                    // The destination sprite is assigned on every mode-1 frame. The first
                    // assignment happens when the fade is near 0, which hides the swap.
                    playerSprite.GetComponent<SpriteRenderer>().sprite = playerSpriteDestination;
                }
                if (enemyTransforming)
                {
                    enemySprite.GetComponent<SpriteRenderer>().sprite = enemySpriteDestination;
                }
            }

            // After four seconds, bloom is turned off and the count is reset for the next
            // transform. Each side that was transforming is marked as transformed.
            if(transformCount > 4)
            {
                mainCamera.GetComponent<Bloom>().enabled = false;
                transformCount = 0;
                transforming = false;
                if(playerTransforming)
                {
                    playerTransformed = true;
                }
                if(enemyTransforming)
                {
                    enemyTransformed = true;
                }
                playerTransforming = false;
                enemyTransforming = false;
            }
        }
    }

    /// <summary>
    /// Plays the crowning sequence as stages in crownMode 0 to 4, timed by the crownCount
    /// countdown. The crown moves into place, lightning and a shade appear, the player sprite
    /// becomes its crowned variant under bloom, the screen shakes and steam spawns. Then crowning
    /// is cleared.
    /// </summary>
    void CROWNMonster()
    {
        if (crowning)
        {
            // crownCount counts down in every stage. Each stage that waits sets its own start
            // value first.
            crownCount -= Time.deltaTime;
            if(crownMode == 0)
            {
                CROWNEDcrown.transform.localPosition = Vector3.MoveTowards(CROWNEDcrown.transform.localPosition, new Vector3(-0.91f, -0.16f), 4.8f * Time.deltaTime);
                // MoveTowards returns the target itself once it is within one step (4.8 units per
                // second times frame time), so this equality check fires on arrival.
                if(CROWNEDcrown.transform.localPosition == new Vector3(-0.91f, -0.16f))
                {
                    crownMode = 1;
                    CROWNEDcrown.GetComponent<SpriteRenderer>().sprite = crownAnim[1];
                    crownCount = 0.6f;
                }
            }
            // The stages are checked one after another in the same frame, so a stage that switches
            // crownMode can let the next block run at once. Stage 1 ends by setting mode 2, and
            // stage 2 then runs in that same frame.
            if(crownMode == 1)
            {
                if(crownCount < 0)
                {
                    Instantiate(CROWNEDLightning, transform.position + new Vector3(-1, 2), Quaternion.identity);
                    CROWNEDShade.GetComponent<SpriteRenderer>().enabled = true;
                    CROWNEDcrown.transform.position = new Vector3(0,0,0);
                    CROWNEDcrown.GetComponent<SpriteRenderer>().sprite = crownAnim[0];
                    crownMode = 2;
                }
            }
            if(crownMode == 2)
            {
                // enemyMonster[12] holds the enemy's type name, which is mapped to a letter.
                // Unmatched names keep the default "u", the same letter "relentless" gets. The
                // letter is then passed along with the player's party index.
                string monType = "u";
                switch(enemyMonster[12])
                {
                    case "malicious":
                        monType = "b";
                        break;
                    case "brute":
                        monType = "w";
                        break;
                    case "will":
                        monType = "r";
                        break;
                    case "relentless":
                        monType = "u";
                        break;
                    case "unstable":
                        monType = "v";
                        break;
                }
                Sprite monSprite = global.GetComponent<scriptMonsters>().InstanceToCROWNEDSprite(partyIndexes[selectedMonster], monType);
                monsterShadow.GetComponent<SpriteRenderer>().sprite = CROWNEDShadow;
                monsterShadow.GetComponent<SpriteRenderer>().sortingOrder = 109;
                playerSprite.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.95f, 0.95f, 0.88f, 0.8f));
                playerSprite.GetComponent<SpriteRenderer>().sortingOrder = 109;
                playerSprite.GetComponent<SpriteRenderer>().sprite = monSprite;
                mainCamera.GetComponent<Bloom>().enabled = true;
                mainCamera.GetComponent<Bloom>().bloomIntensity = 0.8f;
                mainCamera.GetComponent<Bloom>().bloomBlurIterations = 2;
                mainCamera.GetComponent<Bloom>().bloomThreshold = 0.3f;
                crownCount = 0.1f;
                crownMode = 3;
            }
            // Stage 2 set a 0.1 second wait. Once it expires, stage 3 sets mode 4, and stage 4
            // also runs in that frame because crownCount is still below zero, so the shake and the
            // steam start together.
            if(crownMode == 3 && crownCount < 0)
            {
                global.GetComponent<scriptScreenEffects>().ScreenShake(1.2f, 2.5f);
                crownMode = 4;
            }
            if(crownMode == 4 && crownCount < 0)
            {
                Instantiate(CROWNEDSteam, transform.position + new Vector3(UnityEngine.Random.Range(-3.5f, 0.8f), UnityEngine.Random.Range(1, -0.5f)), Quaternion.identity);
                crowning = false;
                // Clearing crowning stops further calls from doing anything, and crownCount is
                // left at 0.5.
                crownCount = 0.5f;
            }
        }
    }

    /// <summary>
    /// Runs once per frame. The sections run in a fixed order, and a menuState change made in one
    /// section is seen by the sections after it in the same frame.
    /// </summary>
    void Update()
    {
        // These countdowns keep going below zero. Checks such as the flee double-press compare
        // them against zero.
        lastSync -= Time.deltaTime;

        fleeInputTimer -= Time.deltaTime;
        queuedMessageCooldown -= Time.deltaTime;

        timerToEnd -= Time.deltaTime;
        // Teardown runs while timerToEnd is between 0 and 0.2. Destroy only takes effect at the
        // end of the frame, so the rest of this Update still runs, including the Free call after
        // it.
        if(timerToEnd > 0 && timerToEnd < 0.2f)
        {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            // The day/night cycle is switched back on only when the world loader is on layer 0.
            if(GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().layer == 0)
            {
                global.GetComponent<scriptDayNightCycle>().Toggle(true);
                global.GetComponent<scriptDayNightCycle>().Refresh(true);
            }
            
            global.GetComponent<scriptJukebox>().PlayPreviousSong();
            player.GetComponent<scriptOWPlayer>().SetBattleIntro(string.Empty);
            Destroy(this.gameObject);
            player.GetComponent<scriptOWPlayer>().Free();
        }

        // In tutorial step 4, once msgCount runs out, the battle unpauses the UI, returns to
        // ambient music and destroys itself.
        if (tutStep == 4)
        {
            msgCount -= Time.deltaTime;
            if (msgCount < 0)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                global.GetComponent<scriptUIHandler>().Pause(false);
                global.GetComponent<scriptJukebox>().PlayLastAmbient();
                Destroy(this.gameObject);
            }
        }

        // In network battles, phases 1 and 2 resend the pre-battle message every frame, and phases
        // 3 and 4 resend the battle update every frame. Phase 5 moves a player who is waiting in
        // state 10 on to state 8.
        if(netBattle)
        {
            if(netPhase==1 || netPhase==2)
            {
                netClient.GetComponent<NetClient>().SendPreBattle();
            }
            if(netPhase==2)
            {
                // This guard makes the enemy setup run only once: after enemyMonster is filled
                // with 26 entries, the check fails on later frames.
                if(enemyMonster == null || enemyMonster.Length<1)
                {
                    if(enemies!=null && enemies.GetLength(0)>0 &&selectedEnemy>-1)
                    {
                        // Copies the 26 columns of the selected enemy's row, so enemies needs at
                        // least 26 columns. Column 2 is parsed as HP and column 10 is passed to
                        // DrawEnemyMonster; float.Parse throws if column 2 is not a number.
                        string[] tempEnemyMonster = new string[26];
                        for (int i = 0; i < 26; i++)
                        {
                            tempEnemyMonster[i] = enemies[selectedEnemy, i];
                        }
                        enemyMonster = tempEnemyMonster;
                        // Status and HP arrays get one slot for each enemy row, and each slot is
                        // filled from that row's column 2.
                        enemyStatus = new string[enemies.GetLength(0)];
                        enemyHP = new float[enemies.GetLength(0)];
                        enemyHealthHold = float.Parse(enemyMonster[2]);
                        for (int i = 0; i < enemies.GetLength(0); i++)
                        {
                            enemyHP[i] = float.Parse(enemies[i, 2]);
                        }
                        //DrawEnemy
                        if (tamerImage == null)
                        {
                            DrawEnemyMonster(enemyMonster[10]);
                        }
                        else
                        {
                            DrawEnemyNPC();
                        }

                        // Moves to menuState 1 and tells the peer the pre-battle data arrived.
                        menuState = 1;
                        netClient.GetComponent<NetClient>().SendPreBattleThanks();

                    }
                }
            }
            if(netPhase==3 || netPhase==4)
            {
                netClient.GetComponent<NetClient>().SendBattleUpdate();
            }
            // State 10 is where a net player waits after choosing an action (set when attacking or
            // stockpiling below).
            if (netPhase == 5 && menuState==10)//post battle is awaiting them
            {
                menuState = 8;
            }
        }

        // F2 ends the battle at once, but only while debug functions are on.
        if(global.GetComponent<scriptUIHandler>().debugFunctions==true)
        {
            if(Input.GetKeyDown(KeyCode.F2))
            {
                EndBattle();
            }
        }
        //Shake screen
        if(bannerShakePlayerTimer>0)
        {
            // While its timer is positive, the banner offset takes a new random value between
            // -0.015 and 0.015 each frame; after that it returns to 0.
            bannerShakePlayer = UnityEngine.Random.Range(-0.015f, 0.015f);
            bannerShakePlayerTimer -= Time.deltaTime;
        }
        else
        {
            bannerShakePlayer = 0;
        }
        if (bannerShakeEnemyTimer > 0)
        {
            bannerShakeEnemy = UnityEngine.Random.Range(-0.015f, 0.015f);
            bannerShakeEnemyTimer -= Time.deltaTime;
        }
        else
        {
            bannerShakeEnemy = 0;
        }

        //Lower the enemy sprite
        Vector3 tempEnemyDestination = new Vector3(6.0f, 1.0f,0);
        // A swapped-in enemy slides toward local (6, 1, 0) at 8 units per second, and the slide is
        // held while netSwapDelay is set. swapEnemy is cleared on arrival.
        if(swapEnemy && !netSwapDelay)
        {
            enemySprite.transform.localPosition = Vector3.MoveTowards(enemySprite.transform.localPosition, tempEnemyDestination, 8f * Time.deltaTime);

            if (enemySprite.transform.localPosition == tempEnemyDestination)
            {
                swapEnemy = false;
            }
        }

        // Within states 2 to 10, each side has a window 0.005 wide of Random.value for playing
        // idle animation I00. That is about a 0.5% chance per frame, or roughly 0.3 times per
        // second at 60 frames per second.
        if (menuState < 11 && menuState>1)//randomly play idle
        {
            float more = UnityEngine.Random.value;
            if(more<0.405 && more>0.400)
            {
                animator.GetComponent<scriptBattleAnimation>().PlayAnimation("player", "I00");
            }
            if (more < 0.505 && more > 0.500)
            {
                animator.GetComponent<scriptBattleAnimation>().PlayAnimation("enemy", "I00");
            }
        }

        //Show Modal
        if (menuState == 2)
        {
            //Restrict Menu
            bool allowSwap = true, allowBail=true, allowForfeit=true, allowItem=true, allowTame=true;
            // All allow flags and canForfeit are reset to true every frame before the tutorial
            // limits apply. canFlee is only ever cleared here.
            canForfeit = true;
            if(isTutorial == true)
            {
                if(tutID == 0)
                {
                    allowSwap = false;
                    allowBail = false;
                    canFlee = false;
                    allowItem = false;
                    allowTame = false;
                    allowForfeit = false;
                    canForfeit = false;
                    // While tutPhase is negative in tutorial 0, attacking is allowed before step 3
                    // and forfeiting only at step 3.
                    if (tutPhase < 0)
                    {
                        if (tutStep < 3)
                        {
                            allowBail = true;
                        }
                        if(tutStep == 3)
                        {
                            allowForfeit = true;
                        }
                    }
                }
                if(tutID == 1)
                {
                    allowForfeit = false;
                    canFlee = false;
                    canForfeit = false;
                }
            }

            // The same right press also runs IncreaseSelected below when tutPhase is -1, because
            // both checks read the same button.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && allowSwap && partyNames.Length>1)
            {
                RefreshPartyInfo(-1);
                menuState = 5;
                tempCount = 0;
                global.GetComponent<scriptUIHandler>().TogglePartySelect(true, monsterDied, -1);
                battleModal.SetActive(false);
            }
            // Opens the contract list (state 6). It needs a tameable enemy and uses allowForfeit
            // as its gate.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("up") && tameable && allowForfeit)
            {
                menuState = 6;
                itemList = global.GetComponent<scriptInventory>().GetItemInventorySpecific("contract");
                menuCount = 0;
                tempCount = 0;
                showString = string.Empty;
                battleModal.SetActive(false);
            }
            // Builds the lead monster's attack tables. The ID sequence is read in groups of three
            // elements, so 9 elements give 3 attacks, and attack 1 joins elements 3, 4 and 5 into
            // one ID string. With 10 elements the tenth is ignored, because 10 / 3 is 3.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && allowBail)
            {
                leadMonsterAttackIDs = global.GetComponent<scriptMonsters>().InstanceToAttacks(partyIndexes[selectedMonster]);
                Debug.Log("player's attack ids: " + leadMonsterAttackIDs);
                leadMonsterAttackNames = new string[(leadMonsterAttackIDs.Length/3)];
                leadMonsterAttackTypes = new int[(leadMonsterAttackIDs.Length/3)];
                leadMonsterAttackPow = new int[(leadMonsterAttackIDs.Length/3)];
                leadMonsterAttackPhys = new bool[(leadMonsterAttackIDs.Length/3)];
                leadMonsterAttackDescrip = new string[(leadMonsterAttackIDs.Length / 3)];
                leadMonsterAttackSuperEffective = new bool[(leadMonsterAttackIDs.Length / 3)];
                for (int i = 0; i < leadMonsterAttackIDs.Length/3; i++)
                {
                    string curID = (leadMonsterAttackIDs[i * 3]).ToString() + (leadMonsterAttackIDs[i * 3 + 1]).ToString() + (leadMonsterAttackIDs[i * 3 + 2]).ToString();
                    leadMonsterAttackNames[i] = global.GetComponent<scriptMonsters>().IndexToAttackName(curID);
                    leadMonsterAttackPow[i] = global.GetComponent<scriptMonsters>().IndexToAttackPower(curID);
                    leadMonsterAttackPhys[i] = global.GetComponent<scriptMonsters>().IndexToAttackPhysical(curID);
                    leadMonsterAttackDescrip[i] = global.GetComponent<scriptNPCData>().KeyToText(global.GetComponent<scriptMonsters>().IndexToAttackDescrip(curID));
                    string typeStr = global.GetComponent<scriptMonsters>().IndexToAttackType((leadMonsterAttackIDs[i * 3]).ToString() + (leadMonsterAttackIDs[i * 3 + 1]).ToString() + (leadMonsterAttackIDs[i * 3 + 2]).ToString());
                    // Type names map to 0 to 4. A name that matches none leaves the array's
                    // default of 0, the same value as "malicious".
                    switch (typeStr)
                    {
                        case "malicious":
                            leadMonsterAttackTypes[i] = 0;
                            break;
                        case "brute":
                            leadMonsterAttackTypes[i] = 1;
                            break;
                        case "will":
                            leadMonsterAttackTypes[i] = 2;
                            break;
                        case "relentless":
                            leadMonsterAttackTypes[i] = 3;
                            break;
                        case "unstable":
                            leadMonsterAttackTypes[i] = 4;
                            break;
                    }
                    // An attack is marked super effective when its type matches the type
                    // GetTypeAdvantage returns for the enemy's type.
                    if (GetTypeAdvantage(enemyMonster[12]) == typeStr)
                    {
                        leadMonsterAttackSuperEffective[i] = true;
                    }
                    else
                    {
                        leadMonsterAttackSuperEffective[i] = false;
                    }

                }
                battleModal.SetActive(false);
                // atkSubMenucount keeps its value from the last visit and must be less than the
                // new attack count. The flame shows for the highlighted attack.
                if (leadMonsterAttackSuperEffective[atkSubMenucount])
                {
                    superEffectiveFlame.SetActive(true);
                }
                else
                {
                    superEffectiveFlame.SetActive(false);

                }
                menuState = 4;
                tempCount = 0;
            }
            // Fleeing needs two presses within 1.5 seconds. For example, a first press sets the
            // timer to 1.5; a second press 1.0 seconds later finds it at 0.5, so it is not below
            // zero and the flee is attempted.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down") && canFlee)
            {
                if(fleeInputTimer < 0)
                {
                    fleeInputTimer = 1.5f;
                }
                else
                {
                    AttemptFlee();
                    battleModal.SetActive(false);
                    menuDelayCount = menuDelay*2f;
                }
            }
            // Surrendering sets every party member's HP to 0, shows the message for 2.5 times
            // msgDuration and moves to state 11.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("monAction") && canForfeit)
            {
                for(int i = 0; i<partyHP.Length; i++)
                {
                    partyHP[i] = 0;
                }
                showString = "Surrendered to the foe...";
                msgCount = msgDuration * 2.5f;
                showStringTemp = string.Empty;
                battleModal.SetActive(false);
                menuState = 11;
            }


            // Accept here only plays a sound and starts a half-length input delay.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && tutPhase == -1)
            {
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                menuDelayCount = menuDelay / 2f;
            }

            if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && tutPhase == -1 && menuDelayCount < 0)
            {
                mainMenuButtons.GetComponent<scriptBattleMainButtons>().DecreaseSelected();
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
            }
            if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && tutPhase == -1 && menuDelayCount < 0)
            {
                mainMenuButtons.GetComponent<scriptBattleMainButtons>().IncreaseSelected();
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
            }
            // Items are not available in network battles.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("use") && allowItem && !netBattle)
            {
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
                menuState = 7;
                itemList = global.GetComponent<scriptInventory>().GetItemInventorySpecific("battle");
                menuCount = 0;
                tempCount = 0;
                battleModal.SetActive(false);
            }
            // Stockpiling adds 0.6 defense bonus per use, up to 5 uses: after five uses the bonus
            // has grown by 3.0, and later uses only pass the turn. Offline, the enemy's action is
            // chosen before moving to state 8; online, the player waits in state 10 with netPhase
            // 3.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("select") && allowTame)
            {
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
                if(!netBattle)
                {
                    JudgeEnemyAction();
                }
                if (stockPile < 5)
                {
                    stockPile += 1;
                    tempMonsterDefBonus += 0.6f;
                }
                battleModal.SetActive(false);
                if (!netBattle)
                {
                    menuState = 8;
                }
                else
                {
                    menuState = 10;
                    netPhase = 3;
                }
            }
            // Sets quickSwap so the state-5 block below takes over. The 0.2 second delay is set
            // even with a single party member, and it stops that block from reading this same
            // cancel press in this frame.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && allowSwap)
            {
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
                if (partyNames.Length > 1)
                {
                    RefreshPartyInfo(-1);
                    menuState = 5;
                    tempCount = 0;
                    quickSwap = true;
                    battleModal.SetActive(false);
                }
                menuDelayCount = 0.2f;
            }
        }

        //Show Main Attack Sub-Menu, press escape to return
        if (menuState == 4)
        {
             
            // The highlight moves within the bounds of the attack list, and the flame is updated
            // for each new attack.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("up"))
            {
                if (atkSubMenucount > 0)
                {
                    atkSubMenucount -= 1;
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                    if (leadMonsterAttackSuperEffective[atkSubMenucount])
                    {
                        superEffectiveFlame.SetActive(true);
                    }
                    else
                    {
                        superEffectiveFlame.SetActive(false);

                    }
                }
            }
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down"))
            {
                if (atkSubMenucount < (leadMonsterAttackNames.Length - 1))
                {
                    atkSubMenucount += 1;
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                    if (leadMonsterAttackSuperEffective[atkSubMenucount])
                    {
                        superEffectiveFlame.SetActive(true);
                    }
                    else
                    {
                        superEffectiveFlame.SetActive(false);

                    }
                }
            }
            // Returns to the main modal with a full-length input delay.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
            {
                menuState = 2;
                battleModal.SetActive(true);
                menuDelayCount = menuDelay;
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                superEffectiveFlame.SetActive(false);
            }

            if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
            {
                // In tutorial 0 an attack can only be chosen at step 2; in tutorial 1 there is no
                // limit.
                if (isTutorial == false || (isTutorial == true && tutID == 0 && tutStep == 2) || (isTutorial == true && tutID == 1))
                {
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
                    // Rebuilds the three-element ID of the highlighted attack in the same way the
                    // tables were built.
                    playerMoveID = (leadMonsterAttackIDs[atkSubMenucount * 3]).ToString() + (leadMonsterAttackIDs[atkSubMenucount * 3 + 1]).ToString() + (leadMonsterAttackIDs[atkSubMenucount * 3 + 2]).ToString();
                    // In tutorial 0 the modal is hidden only when the chosen move is "000".
                    if(isTutorial == false || 
                            ( isTutorial==true && tutID==1) || 
                            ( (isTutorial==true && tutID==0) && playerMoveID == "000")
                        )
                    {
                        battleModal.SetActive(false);

                    }
                    turnState = 0;
                    if (!netBattle)
                    {
                        JudgeEnemyAction();
                        menuState = 8;
                    }
                    else
                    {
                        menuState = 10;
                        netPhase = 3;
                    }
                    superEffectiveFlame.SetActive(false);
                }
            }
            // In network battles the battle update is sent every frame while the attack list is
            // open.
            if (netBattle)
            {
                netClient.GetComponent<NetClient>().SendBattleUpdate();
            }
        }

        //Show Switch Monster Sub-Menu, press escape to return
        if (menuState == 5 && quickSwap==true)
        {
            if (global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount<0)
            {
                if (subMenuCount > 0)
                {
                    subMenuCount -= 1;
                    menuDelayCount = menuDelay / 2f;
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                }
            }
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
            {
                if (subMenuCount < (partyNames.Length - 1))
                {
                    subMenuCount += 1;
                    menuDelayCount = menuDelay / 2f;
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                }
            }
            if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount<0 && menuDelayCount < 0)
            {
                menuState = 2;
                quickSwap = false;
                battleModal.SetActive(true);
                menuDelayCount = menuDelay / 2f;
                global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
            }

            bool validPress = false;
            if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
            {
                // A swap needs a different member whose HP is above 0; any other choice goes back
                // to the main modal. quickSwap is cleared either way.
                if (subMenuCount != selectedMonster && partyHP[subMenuCount] > 0)
                {
                    //swap selected monster with new one
                    SwapMonsterSetup(subMenuCount);
                    validPress = true;
                }
                else
                {
                    //return to first menu
                    menuState = 2;
                    battleModal.SetActive(true);
                    validPress = true;
                }
                quickSwap = false;
            }
            // After any accepted choice, a half-length delay keeps this press from being read
            // again by the next menu.
            if (validPress)
            {
                menuDelayCount = menuDelay / 2f;
            }
        }
        
    }    
}
