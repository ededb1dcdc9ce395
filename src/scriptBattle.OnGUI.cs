/*
 * Runs the battle screen as a state machine on menuState, one OnGUI call at a time: the enemy
 * fade-in and cry (-2), the intro lore card (-1), lead selection (0), the send-out step (1), the
 * option, attack, swap and item menus (2–7), the transformation step (8–9), the turn loop (11),
 * the results and level-up screen (12), and the disappear-and-leave path (-16). Blocks are checked
 * in order, so one call can fall from a state into a later one, as 8 does into 9. The countdowns
 * startDelay and menuDelayCount drop at the top of every call; they pace animations and throttle
 * input. occured latches a step within turnState so that it runs only once until it is cleared. A
 * HUD block draws over states 1–11, and a tutorial overlay driven by tutPhase is drawn last, on
 * top.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Audio;
using TMPro;


public partial class scriptBattle : MonoBehaviour
{
    /// <summary>
    /// Unity may call OnGUI several times in one frame, once per GUI event, so the timers below
    /// (the -= Time.deltaTime countdowns, the statusTimer decrement and the bar easing) advance
    /// once per call rather than once per frame.
    /// </summary>
    void OnGUI()
    {
        // Reassigned on each call so that labels drawn without an explicit style use chosenStyle.
        // State 0 changes chosenStyle.label.alignment and sets it back to UpperLeft before it
        // handles input.
        GUI.skin = chosenStyle;
        // Both timers run down in every state. A negative menuDelayCount is the usual test for
        // allowing input. Positive values also time messages and scripted steps, as in the pact
        // tutorial and the intro card.
        menuDelayCount -= 1f * Time.deltaTime;
        startDelay -= 1f * Time.deltaTime;
        // The first expiry of startDelay starts the intro. battleLoaded latches so that this runs
        // once, and startDelay is refilled to 5 to time the fade-in stages of state -2.
        if (startDelay < 0 && !battleLoaded)
        {
            battleLoaded = true;
            startDelay = 5f;
            menuState = -2;
        }
        // Any value under 1, negatives included, becomes 0; for example -2 and 0.5 both give 0.
        // tempCount is the party slot being browsed in state 0.
        if (tempCount < 1) { tempCount = 0; }
        if (menuState == -2 && battleLoaded)
        {
            EnsureSingle();
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 2f, Screen.height * 0.278f), showString);
            // The fade-in stages are separate ifs checked in order, so every stage already passed
            // is applied again on each call and the last one wins. At startDelay 1.0 the 3.5 stage
            // sets transparency 0.25, the 2.5 stage sets 0.5 and the 2 stage sets 1, which leaves
            // the sprite fully visible. Reordering these blocks changes the result.
            if (startDelay < 3.5)
            {
                // With the intro card on, the sprite is pulled to x = 2.2, keeping its y and z.
                // State -1 later walks it back out toward x = 5.5.
                if (showIntro) { enemySprite.transform.localPosition = new Vector3(2.2f,enemySprite.transform.localPosition.y,enemySprite.transform.localPosition.z); }
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",0.25f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",10f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Outline",0f);
                // The message is built only when showString is empty, so it is written once, and
                // any text already in showString is kept instead.
                if (showString == string.Empty) { showString = "Enemy " + enemyMonsterName + " approaches!"; }
            }
            if (startDelay < 2.5)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",0.5f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",5f);
            }
            if (startDelay < 2)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",1f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",1f);
            }
            // Every branch below ends with menuState -1, so this block runs on a single call,
            // together with its cry sound, cry animation and music dim.
            if (startDelay < 0)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Outline",1f);
                global.GetComponent<scriptJukebox>().Dim(3f);
                if(enemyMonster.Length > 9) { GetComponent<AudioSource>().clip = GetCry(enemyMonster[10]); }
                GetComponent<AudioSource>().Play();
                enemySprite.GetComponent<Animation>().Play("cry");
                // Net battles skip the card entirely. Offline, DrawEnemyMonster receives field 10
                // of enemyMonster before the card is decided.
                if (!netBattle)
                {
                    DrawEnemyMonster(enemyMonster[10]);
                    // When the enemyMonster entry at index selectedEnemy equals "99999", the lore
                    // text is not prepared and the card runs on a 5-second timer instead of 6.
                    if (enemyMonster[selectedEnemy] == "99999") { menuState = -1; menuDelayCount = 5f; }
                    else
                    {
                    // The lore card is kept only for field-10 values of at most three characters:
                    // "123" keeps showIntro, while "1234" clears it. The same field is parsed as
                    // an int for IndexToLore below.
                    if(enemyMonster[10].Length > 3) { showIntro = false; }
                    if(showIntro)
                    {
                    textBoxes[0].GetComponent<TextMeshPro>().text = enemyMonster[13];
                    // Only the part of the lore before the first "|" is shown; text without a "|"
                    // is used whole.
                    textBoxes[1].GetComponent<TextMeshPro>().text = global.GetComponent<scriptMonsters>().IndexToLore(int.Parse(enemyMonster[10])).Split(new string[] { "|" }, StringSplitOptions.None)[0];
                        }
                        menuState = -1;
                        menuDelayCount = 6f;
                    }
                }
                else { menuState = -1; menuDelayCount = 6f; }
            }
        }
        //INTRO DIALOGUE
    if(menuState == -1)
    {
        // The card follows menuDelayCount down from 6. Above 5.6, bloom and both text boxes are
        // switched on; above 5 their alpha rises by frame time, and below 2 it falls. Below 1.3
        // the enemy walks toward x = 5.5 at 2.5 units per second, and below 0 the card closes and
        // lead selection (state 0) starts.
        if(!netBattle)
        {
            if(showIntro)
            {
            // These switches are applied again on each call during the first 0.4 seconds of the
            // card.
            if(menuDelayCount > 5.6) { subCamera.GetComponent<Bloom>().enabled = true; textBoxes[0].SetActive(true); textBoxes[1].SetActive(true); }
            // Alpha is raised rather than set, so the result depends on how much frame time builds
            // up over the calls between 6 and 5. The same holds for the fade-out below 2.
            if(menuDelayCount > 5f)
            {
            Color c = textBoxes[0].GetComponent<TextMeshPro>().color;
            c.a += Time.deltaTime;
            textBoxes[0].GetComponent<TextMeshPro>().color = c;
            Color d = textBoxes[1].GetComponent<TextMeshPro>().color;
            d.a += Time.deltaTime;
            textBoxes[1].GetComponent<TextMeshPro>().color = d;
            }
            if (menuDelayCount < 2)
            {
            Color c = textBoxes[0].GetComponent<TextMeshPro>().color;
            c.a -= Time.deltaTime;
            textBoxes[0].GetComponent<TextMeshPro>().color = c;
            Color d = textBoxes[1].GetComponent<TextMeshPro>().color;
            d.a -= Time.deltaTime;
            textBoxes[1].GetComponent<TextMeshPro>().color = d;
            }
            // MoveTowards limits each step to 2.5 × frame time and never passes x = 5.5, so the
            // sprite stops exactly there.
            if (menuDelayCount < 1.3)
            {
            enemySprite.transform.localPosition = Vector3.MoveTowards(enemySprite.transform.localPosition, new Vector3(5.5f,enemySprite.transform.localPosition.y,enemySprite.transform.localPosition.z), 2.5f*Time.deltaTime);
            }
            }
            else { if(menuDelayCount > 0.1f) { menuDelayCount = 0.1f; } }
            // Without the card, menuDelayCount is clamped to 0.1 above, so this close-out fires
            // about 0.1 seconds later. It turns bloom and the text boxes off, moves to state 0 and
            // refills startDelay to 5.
            if(menuDelayCount < 0f)  { subCamera.GetComponent<Bloom>().enabled = false; textBoxes[0].SetActive(false); textBoxes[1].SetActive(false); menuState = 0; startDelay = 5f; }
        }
        else { menuState = 0; }
    }

    //PASSIVE STATUS STUFF
        if (menuState == -16)
        {
            // The disappear path plays the intro fade in reverse, on startDelay as it keeps
            // counting down: full opacity at 3.5, half at 2.5, invisible (transparency 0, fade 10)
            // at 2, then EndBattle below 0. As in state -2, every stage already passed is applied
            // again on each call and the last one wins.
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.85f, Screen.width * 0.92f, Screen.height * 0.278f), showString);
            if (startDelay < 3.5)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",1f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",1f);
            }
            if (startDelay < 2.5)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",0.5f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",5f);
            }
            if (startDelay < 2)
            {
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent",0f);
                enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade",10f);
            }
            // The message is built only once, by the same empty-string rule as the approach
            // message.
            if (showString == string.Empty) { showString = enemyMonsterName + " disappeared!"; }
            // EndBattle is called on every call while startDelay stays negative and menuState is
            // still -16.
            if (startDelay < 0) { EndBattle(); }
         }
    //BATTLE HUD
        if(menuState > 0 && menuState < 12 && menuState != 5 && menuState != 10 && deathAction == -1 && netPhase != 6)
        {
            // The HUD is drawn for states 1 to 11 except 5 and 10, and only while deathAction is
            // -1 and netPhase is not 6. Net battles also wait until netPhase is above 1.
            if(!netBattle || netPhase > 1)
            {
            // Each call takes a fresh copy of the skin's label style, so the colour, alignment and
            // font changes below do not leak into the shared skin.
            GUIStyle hudStyle = new GUIStyle(GUI.skin.label);
            hudStyle.normal.textColor = Color.white;
            // Player HP is clamped at 0 only when selectedMonster is a valid index. Enemy HP below
            // 1 is forced to 0, so 0.6 becomes 0 and a sliver of HP reads as empty.
            if(partyHP.Length > selectedMonster && partyHP[selectedMonster] < 0f) { partyHP[selectedMonster] = 0f; }
            if(selectedEnemy != -1 && enemyHP[selectedEnemy] < 1f) { enemyHP[selectedEnemy] = 0f; }
            Color prevColor;
            //PARTY SIZE INDICATORS
            for(int i = 0; i < partyHP.Length; i++)
            {
                // One indicator is drawn per party slot, stacked 6% of screen height apart from
                // the top-left. A slot under 1 HP is tinted grey, and GUI.color is restored so
                // that the tint does not spread to later draws.
                prevColor = GUI.color;
                if(partyHP[i] < 1f) { GUI.color = new Color(0.5f,0.5f,0.5f,1f); }
                GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * (i*0.06f), Screen.width * GetDrawRatioWidth(partySizeIndicator.texture.width), Screen.height * GetDrawRatioHeight(partySizeIndicator.texture.height)), partySizeIndicator.texture);
                GUI.color = prevColor;
            }
            // Enemy indicators appear on the right edge only when there is more than one enemy.
            if(enemyHP.Length > 1)
            {
                for(int i = 0; i < enemyHP.Length; i++)
                {
                    prevColor = GUI.color;
                    if(enemyHP[i] < 1f) { GUI.color = new Color(0.5f,0.5f,0.5f,1f); }
                    GUI.DrawTexture(new Rect(Screen.width * 0.95f, Screen.height * (i*0.06f), Screen.width * GetDrawRatioWidth(partySizeIndicator.texture.width), Screen.height * GetDrawRatioHeight(partySizeIndicator.texture.height)), partySizeIndicator.texture);
                    GUI.color = prevColor;
                }
            }
            //PLAYER HEALTH BAR
            GUI.DrawTexture(new Rect(Screen.width * (0.175f+bannerShakePlayer), Screen.height * 0.823f, Screen.width * 0.284f, GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[3]);
            // The target fill is current HP over max, capped at 1; 45 of 60 gives 0.75. The
            // negative clamp above keeps it from going below 0.
            healthDestination = partyHP[selectedMonster]/monsterHealthHold;
            if(healthDestination > 1f) { healthDestination = 1f; }
            // The colour follows the animated fill, not the target, so the bar turns to
            // colorBars[5] as it drains past half.
            int barIndex = 4;
            if(healthPerc < 0.5) { barIndex = 5; }
            // Three layers share one origin: the colorBars[3] background, the trailing
            // colorBars[6] bar at healthPercSlow, and the front bar at healthPerc on top. The
            // visible gap between the two fills is HP lost recently.
            GUI.DrawTexture(new Rect(Screen.width * (0.175f+bannerShakePlayer), Screen.height * 0.823f, Screen.width * (0.284f*healthPercSlow), GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[6]);
            GUI.DrawTexture(new Rect(Screen.width * (0.175f+bannerShakePlayer), Screen.height * 0.823f, Screen.width * (0.284f*healthPerc), GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[barIndex]);
            // healthPerc moves toward the target by healthPercDrainSpeedTemp × frame time on each
            // call and is floored at 0. For example, speed 0.5 with 0.02 s of frame time moves it
            // 0.01 per call.
            if(healthPerc < healthDestination) { healthPerc += healthPercDrainSpeedTemp*Time.deltaTime; }
            if(healthPerc > healthDestination) { healthPerc -= healthPercDrainSpeedTemp*Time.deltaTime; if(healthPerc < 0f) { healthPerc = 0f; } }
            // The trailing bar chases healthPerc, not the target, at the slower speed, so it lags
            // behind the front bar.
            if(healthPercSlow < healthPerc) { healthPercSlow += healthPercDrainSpeedSlowTemp*Time.deltaTime; }
            if(healthPercSlow > healthPerc) { healthPercSlow -= healthPercDrainSpeedSlowTemp*Time.deltaTime; if(healthPercSlow < 0f) { healthPercSlow = 0f; } }
            //PLAYER BANNER
            GUI.DrawTexture(new Rect(Screen.width * (-0.05f+bannerShakePlayer), Screen.height * 0.66f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monsterBanner1[0]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monsterBanner1[0]) * Screen.height), monsterBanner1[0]);
            hudStyle.normal.textColor = new Color(0.88f,0.88f,0.88f);
            hudStyle.alignment = TextAnchor.UpperCenter;
            GUI.Label(new Rect(Screen.width * (-0.005f+bannerShakePlayer), Screen.height * 0.749f, Screen.width * 0.33f, Screen.height * 0.1f), leadMonsterName, hudStyle);
            hudStyle.normal.textColor = Color.grey;
            // Concatenating with string.Empty turns levelHold into text.
            GUI.Label(new Rect(Screen.width * (0.29f+bannerShakePlayer), Screen.height * 0.752f, Screen.width * 0.19f, Screen.height * 0.1f), string.Empty+levelHold, hudStyle);
            hudStyle.normal.textColor = Color.white;
            // The small font, at a size of 2% of screen width (38 px at 1920 wide), is used only
            // for the HP numbers. The previous font and size are restored for the labels that
            // follow.
            int oldFontSize = hudStyle.fontSize;
            Font oldFont = hudStyle.font;
            hudStyle.font = myStyleTiny.font;
            hudStyle.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
            // The numbers come from the animated fill, so they tick along with the bar instead of
            // jumping; max 60 with healthPerc 0.5 shows "30/60".
            GUI.Label(new Rect(Screen.width * (0.001f+bannerShakePlayer), Screen.height * 0.815f, Screen.width * 0.2f, Screen.height * 0.1f), Mathf.FloorToInt(monsterHealthHold*healthPerc).ToString()+"/"+Mathf.FloorToInt(monsterHealthHold).ToString(), hudStyle);
            hudStyle.fontSize = oldFontSize;
            hudStyle.font = oldFont;
            if(canSynergy)
            {
            // The frame is chosen by stockPile, but the size comes from frame 0, so every frame is
            // drawn at frame 0's proportions.
            GUI.DrawTexture(new Rect(Screen.width * bannerShakePlayer, Screen.height * 0.545f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(stockPileBar[0]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(stockPileBar[0]) * Screen.height), stockPileBar[stockPile]);
            }
            // monsterTypeIndexCache is used as a 1-based index, hence the -1 when indexing
            // monTypeIcons.
            GUI.DrawTexture(new Rect(Screen.width * (0.009f+bannerShakePlayer), Screen.height * 0.745f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monTypeIcons[monsterTypeIndexCache-1]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monTypeIcons[monsterTypeIndexCache-1]) * Screen.height), monTypeIcons[monsterTypeIndexCache-1]);
            //ENEMY HEALTH BAR
            GUI.DrawTexture(new Rect(Screen.width * (0.825f+bannerShakeEnemy), Screen.height * 0.823f, Screen.width * -0.284f, GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[3]);
            // With no selected enemy, the previous target is kept.
            if(selectedEnemy >= 0) { enemyHealthDestination = enemyHP[selectedEnemy]/enemyHealthHold; }
            // An enigma enemy always shows a full bar and "?" for its level, and its HP text below
            // converges to max/max.
            if(isEnigma) { enemyHealthDestination = 1f; }
            if(enemyHealthDestination > 1f) { enemyHealthDestination = 1f; }
            barIndex = 4;
            if(enemyHealthPerc < 0.5) { barIndex = 5; }
            GUI.DrawTexture(new Rect(Screen.width * (0.825f+bannerShakeEnemy), Screen.height * 0.823f, Screen.width * (-0.284f*enemyHealthPercSlow), GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[6]);
            GUI.DrawTexture(new Rect(Screen.width * (0.825f+bannerShakeEnemy), Screen.height * 0.823f, Screen.width * (-0.284f*enemyHealthPerc), GetDrawRatioHeight(colorBars[4].height) * Screen.height), colorBars[barIndex]);
            if(enemyHealthPerc < enemyHealthDestination) { enemyHealthPerc += healthPercDrainSpeedTemp*Time.deltaTime; }
            if(enemyHealthPerc > enemyHealthDestination) { enemyHealthPerc -= healthPercDrainSpeedTemp*Time.deltaTime; if(enemyHealthPerc < 0f) { enemyHealthPerc = 0f; } }
            if(enemyHealthPercSlow < enemyHealthPerc) { enemyHealthPercSlow += healthPercDrainSpeedSlowTemp*Time.deltaTime; }
            if(enemyHealthPercSlow > enemyHealthPerc) { enemyHealthPercSlow -= healthPercDrainSpeedSlowTemp*Time.deltaTime; if(enemyHealthPercSlow < 0f) { enemyHealthPercSlow = 0f; } }
            //ENEMY BANNER
            GUI.DrawTexture(new Rect(Screen.width * (0.424f+bannerShakeEnemy), Screen.height * 0.66f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monsterBanner[0]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monsterBanner[0]) * Screen.height), monsterBanner[0]);
            hudStyle.normal.textColor = new Color(0.88f,0.88f,0.88f);
            GUI.Label(new Rect(Screen.width * (0.62f+bannerShakeEnemy), Screen.height * 0.749f, Screen.width * 0.4f, Screen.height * 0.1f), enemyMonsterName, hudStyle);
            hudStyle.normal.textColor = Color.grey;
            if(!isEnigma) { GUI.Label(new Rect(Screen.width * (0.52f+bannerShakeEnemy), Screen.height * 0.752f, Screen.width * 0.2f, Screen.height * 0.1f), string.Empty+enemyMonster[1], hudStyle); }
            else { GUI.Label(new Rect(Screen.width * (0.525f+bannerShakeEnemy), Screen.height * 0.752f, Screen.width * 0.2f, Screen.height * 0.1f), "?", hudStyle); }
            hudStyle.normal.textColor = Color.white;
            oldFontSize = hudStyle.fontSize;
            oldFont = hudStyle.font;
            hudStyle.font = myStyleTiny.font;
            hudStyle.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
            if(selectedEnemy >= 0)
            {
            // HP numbers are drawn only while an enemy is selected, and enemyHealthHold supplies
            // the max.
            GUI.Label(new Rect(Screen.width * (0.815f+bannerShakeEnemy), Screen.height * 0.815f, Screen.width * 0.2f, Screen.height * 0.1f), Mathf.FloorToInt(enemyHealthHold*enemyHealthPerc).ToString()+"/"+Mathf.FloorToInt(enemyHealthHold).ToString(), hudStyle);
            }
            hudStyle.fontSize = oldFontSize;
            hudStyle.font = oldFont;
            if(canSynergy)
            {
            // The enemy stock pile is drawn from the right edge with a negated width so that it
            // mirrors the player's, and enemyStockPile picks its frame.
            GUI.DrawTexture(new Rect(Screen.width * (1f+bannerShakeEnemy), Screen.height * 0.545f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(stockPileBar[0]) * Screen.width * -1f, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(stockPileBar[0]) * Screen.height), stockPileBar[enemyStockPile]);
            }
            GUI.DrawTexture(new Rect(Screen.width * (0.957f+bannerShakeEnemy), Screen.height * 0.745f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monTypeIcons[enemyTypeIndexCache-1]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monTypeIcons[enemyTypeIndexCache-1]) * Screen.height), monTypeIcons[enemyTypeIndexCache-1]);
            hudStyle.alignment = TextAnchor.UpperLeft;
            }
        }
    //SELECT LEAD MONSTER
        if (menuState == 0)
        {
            // In lead selection, tempCount browses the party, left and right move it, and accept
            // commits it. Offline, the type icons of the browsed member and of the enemy are
            // shown.
            enemySprite.GetComponent<Renderer>().material.SetFloat("_Outline",1f);
            chosenStyle.label.alignment = TextAnchor.MiddleCenter;
            if(!netBattle)
            {
            // TypeStringToInd turns type names into 1-based indexes, hence the -1. The enemy's
            // type comes from field 12 of enemyMonster.
            GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.923f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monTypeIcons[0]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monTypeIcons[0]) * Screen.height), monTypeIcons[TypeStringToInd(global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[tempCount]))-1]);
            GUI.DrawTexture(new Rect(Screen.width * 0.85f, Screen.height * 0.42f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monTypeIcons[0]) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monTypeIcons[0]) * Screen.height), monTypeIcons[TypeStringToInd(enemyMonster[12])-1]);
            }
            // A fainted member (HP 0 or below) can still be browsed and is shown in grey, but
            // accept ignores it.
            if(partyHP[tempCount] > 0) { GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.81f, Screen.width * 0.96f, Screen.height * 0.278f), partyNames[tempCount]); }
            else { Color c2 = GUI.color; GUI.color = Color.grey; GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.81f, Screen.width * 0.96f, Screen.height * 0.278f), partyNames[tempCount]); GUI.color = c2; }
            chosenStyle.label.alignment = TextAnchor.UpperLeft;
            // The accept prompt blinks: it is drawn only in the second half of each 2-second
            // period of Time.time. It uses acceptButtonSpr2 when player 0 exists and no joystick
            // is connected, and acceptButtonSpr otherwise.
            if(Time.time % 2f > 1f) { if(ReInput.players.GetPlayer(0) != null && ReInput.controllers.joystickCount == 0) { GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height * 0.905f, GetDrawRatioWidth(acceptButtonSpr2.texture.width) * Screen.width, GetDrawRatioHeight(acceptButtonSpr2.texture.height) * Screen.height), acceptButtonSpr2.texture);}
            else { GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height * 0.905f, GetDrawRatioWidth(acceptButtonSpr.texture.width) * Screen.width, GetDrawRatioHeight(acceptButtonSpr.texture.height) * Screen.height), acceptButtonSpr.texture); } }
            GUI.Label(new Rect(Screen.width * 0.7f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), ">");
            GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), "<");
            // Unlike left and right, accept is not gated by menuDelayCount. Committing a lead
            // marks its slot in partyParticipants, which the results screen later reads to decide
            // who receives EXP.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                if(partyHP[tempCount] > 0)
                {
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                    selectedMonster = tempCount;
                    GetLeadMonsterInfo(selectedMonster);
                    tempCount = 0;
                    menuDelayCount = menuDelay/3f;
                    showString = string.Empty;
                    partyParticipants[selectedMonster] = 1;
                    // Offline battles go on to the send-out step; net battles go to state 10 with
                    // netPhase 1.
                    if(!netBattle) { menuState = 1; }
                    else { menuState = 10; netPhase = 1; }
                    // Aggro scales the chosen enemy's HP by aggroRatio, so 100 × 1.5 = 150. It
                    // sets the enemy's attack and speed bonuses to fixed values rather than adding
                    // to them.
                    if(aggro) { enemyHP[selectedEnemy] = enemyHP[selectedEnemy]*aggroRatio; enemyAtkBonus = 1.3f; enemySpdBonus = 1.2f; }
                }
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("right"))
            {
                // Moves stay within the party range and are throttled: each move refills
                // menuDelayCount to half of menuDelay.
                if(tempCount < partyIndexes.Length-1 && menuDelayCount < 0)
                {
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                    tempCount += 1;
                    menuDelayCount = menuDelay/2;
                }
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("left"))
            {
                if(tempCount > 0 && menuDelayCount < 0)
                {
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
                    tempCount -= 1;
                    menuDelayCount = menuDelay/2;
                }
            }
            // An offline party of one skips the picker. Slot 0 becomes the lead on this same call,
            // without the HP check the accept path makes, and both shadows are shown. Because
            // menuState becomes 1, this runs once.
            if(partyHP.Length == 1 && !netBattle)
            {
                    menuState = 1;
                    selectedMonster = 0;
                    GetLeadMonsterInfo(selectedMonster);
                    tempCount = 0;
                    menuDelayCount = menuDelay*2;
                    showString = string.Empty;
                    partyParticipants[selectedMonster] = 1;
                    monsterShadow.SetActive(true);
                    enemyShadow.SetActive(true);
                    if(aggro) { enemyHP[selectedEnemy] = enemyHP[selectedEnemy]*aggroRatio; enemyAtkBonus = 1.3f; enemySpdBonus = 1.2f; }
            }
        }
    //PLAYER SWITCH-IN FIRST TURN ANIM
        if(menuState == 1)
        {
            // showedTamer limits the tamer animation to the first entry into state 1.
            if(!showedTamer)
            {
                tamerObj.SetActive(true);
                // The outfit ID picks an animation prefab, which is tinted with the player's
                // palette. An ID past the end of tamerAnim skips the animation, but tamerObj is
                // destroyed either way.
                if(player.GetComponent<scriptOWPlayer>().GetOutfitID() < tamerAnim.Length)
                {
                GameObject tAni = (GameObject)Instantiate(tamerAnim[player.GetComponent<scriptOWPlayer>().GetOutfitID()],tamerObj.transform.position,Quaternion.identity);
                tAni.GetComponent<Renderer>().material.SetTexture("_Palette",player.GetComponent<scriptOWPlayer>().GetPalette());
                }
                Destroy(tamerObj);
                showedTamer = true;
                playerSprite.GetComponent<Animation>().Play("monsterRunIn");
            }
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.85f, Screen.width * 0.96f, Screen.height * 0.278f), showString);
            // Some of these fields are assigned more than once. The call ends with tempCount 0,
            // showString empty, menuState 2, and menuDelayCount equal to menuDelay, the last value
            // written.
            tempCount = 0;
            menuDelayCount = menuDelay;
            menuState = 2;
            showString = string.Empty;
            menuDelayCount = menuDelay*2;
            tempCount = 0;
            menuDelayCount = menuDelay;
            // In this method, state 2 only draws the option labels and runs the tutorial; no
            // branch here moves menuState away from 2.
            battleModal.SetActive(true);
        }
    //CHOOSE OPTION
        if(menuState == 2)
        {
            // The UI handler is looked up once and cached in sUH for the sprite lookups below.
            if(sUH == null) { sUH = global.GetComponent<scriptUIHandler>(); }
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), "What will you do?");
             GUI.Label(new Rect(Screen.width * 0.522f, Screen.height * 0.474f, Screen.width * 0.3f, Screen.height * 0.1f), "Offer");
             GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.565f, Screen.width * 0.3f, Screen.height * 0.1f), "Attack");
            GUI.Label(new Rect(Screen.width * 0.57f, Screen.height * 0.565f, Screen.width * 0.3f, Screen.height * 0.1f), "Switch");
             // Escape shows as "-" when fleeing is not allowed. The Forfeit icon and label appear
             // only when canForfeit is set.
             if(canFlee) { GUI.Label(new Rect(Screen.width * 0.29f, Screen.height * 0.655f, Screen.width * 0.3f, Screen.height * 0.1f), "Escape!"); }
             else { GUI.Label(new Rect(Screen.width * 0.29f, Screen.height * 0.65f, Screen.width * 0.3f, Screen.height * 0.1f), "-"); }
             if(canForfeit) { GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.63f, sUH.GetDrawRatioWidth(sUH.monActButtonSpr[sUH.controllerId].texture.width) * Screen.width, sUH.GetDrawRatioHeight(sUH.monActButtonSpr[sUH.controllerId].texture.height) * Screen.height), sUH.monActButtonSpr[sUH.controllerId].texture);
             GUI.Label(new Rect(Screen.width * 0.575f, Screen.height * 0.655f, Screen.width * 0.3f, Screen.height * 0.1f), "Forfeit"); }
            // The button sprite arrays are indexed by sUH.controllerId, so each controller id has
            // its own sprite.
            GUI.DrawTexture(new Rect(Screen.width * 0.018f, Screen.height * 0.505f, sUH.GetDrawRatioWidth(sUH.useButtonSpr[sUH.controllerId].texture.width ) * Screen.width, sUH.GetDrawRatioHeight(sUH.useButtonSpr[sUH.controllerId].texture.height) * Screen.height), sUH.useButtonSpr[sUH.controllerId].texture);
            GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height * 0.505f, sUH.GetDrawRatioWidth(sUH.togButtonSpr[sUH.controllerId].texture.width ) * Screen.width, sUH.GetDrawRatioHeight(sUH.togButtonSpr[sUH.controllerId].texture.height) * Screen.height), sUH.togButtonSpr[sUH.controllerId].texture);
            //TUTORIAL STUFF
             if(isTutorial && !tutOccured)
             {
             //TUTORIAL 1
             if(tutID == 0)
             {
             // Each tutStep loads its text by key and splits it into pages on "#"; the second
             // argument differs per step. tutOccured, which this method never clears, keeps the
             // popup to a single showing.
             if(tutStep == 0) { TutorialPopup(global.GetComponent<scriptNPCData>().KeyToText("?000019").Split(new string[] { "#" }, StringSplitOptions.None),3); }
             if(tutStep == 1) { TutorialPopup(global.GetComponent<scriptNPCData>().KeyToText("?000020").Split(new string[] { "#" }, StringSplitOptions.None),0); }
             if(tutStep == 2) { TutorialPopup(global.GetComponent<scriptNPCData>().KeyToText("?000021").Split(new string[] { "#" }, StringSplitOptions.None),1); }
             if(tutStep == 3) { TutorialPopup(global.GetComponent<scriptNPCData>().KeyToText("?000022").Split(new string[] { "#" }, StringSplitOptions.None),2); }
             }
             //TUTORIAL 2: THE MIYU
             if(tutID == 1)
             {
             if(tutStep == 0) { TutorialPopup(global.GetComponent<scriptNPCData>().KeyToText("?000724").Split(new string[] { "#" }, StringSplitOptions.None),4); }
             }
             // tutOccured is set even when tutID matches neither tutorial, so the check is skipped
             // from then on.
             tutOccured = true;
             }
        }
    //CHOOSE ATTACK
        if(menuState == 3)
        {
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), showString);
            // The state is left once msgCount goes negative or on accept. The turn loop then
            // starts at turnState 0 with msgDuration of message time, and JudgeEnemyAction runs
            // before the loop's first call.
            if(msgCount < 0 || global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
            turnState = 0;
            msgCount = msgDuration;
            menuState = 11;
            JudgeEnemyAction();
            }
        }
    //ATTACKS SUB MENU
        if(menuState == 4)
        {
        GUI.DrawTexture(new Rect(Screen.width * 0.45f, Screen.height * 0.41f, GetDrawRatioWidth(attackPanel.texture.width) * Screen.width, GetDrawRatioHeight(attackPanel.texture.height) * Screen.height), attackPanel.texture);
        // The list window starts at the selected attack itself, so the highlighted row is always
        // the top one. With 5 attacks and atkSubMenucount 3, mb = min(6, 4) = 4: the rows show
        // attack 3 (highlighted) and attack 4, and the third row is empty.
        int ma = atkSubMenucount;
        int mb = ma + 3;
        if(mb >= leadMonsterAttackNames.Length) { mb = leadMonsterAttackNames.Length-1; }
        for(int i = 0; i < 3; i++)
        {
            if(ma+i <= mb)
        {
            float mc = 0f;
            // Only the row whose index equals atkSubMenucount is nudged 2% to the right.
            if(ma+i == atkSubMenucount) { mc = 0.02f; }
        GUI.DrawTexture(new Rect(Screen.width * (0.02f+mc), Screen.height * (0.405f+i*0.07f), GetDrawRatioWidth(attackButtons.texture.width) * Screen.width, GetDrawRatioHeight(attackButtons.texture.height) * Screen.height), attackButtons.texture);
        GUI.Label(new Rect(Screen.width * (0.04f+mc), Screen.height * (0.418f+i*0.07f), Screen.width * 0.5f, Screen.height * 0.1f), leadMonsterAttackNames[ma+i]);
        }
        }
        Color md = GUI.color;
        GUI.color = Color.black;
        GUI.Label(new Rect(Screen.width * 0.46f, Screen.height * 0.42f, Screen.width * 0.48f, Screen.height * 0.19f), leadMonsterAttackDescrip[atkSubMenucount]);
        GUI.color = md;
        GUI.Label(new Rect(Screen.width * 0.56f, Screen.height * 0.63f, Screen.width * 0.3f, Screen.height * 0.1f), "POW:"+leadMonsterAttackPow[atkSubMenucount].ToString());
        // leadMonsterAttackTypes values index monTypeIcons directly.
        GUI.DrawTexture(new Rect(Screen.width * 0.46f, Screen.height * 0.62f, GetDrawRatioWidth(monTypeIcons[0].width) * Screen.width, GetDrawRatioHeight(monTypeIcons[0].height) * Screen.height), monTypeIcons[leadMonsterAttackTypes[atkSubMenucount]]);
        int me = 0;
        // attackPhysMag[1] is shown for physical attacks and attackPhysMag[0] otherwise.
        if(leadMonsterAttackPhys[atkSubMenucount]) { me = 1; }
        GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.62f, GetDrawRatioWidth(monTypeIcons[0].width) * Screen.width, GetDrawRatioHeight(monTypeIcons[0].height) * Screen.height), attackPhysMag[me]);
        // While this menu is open, playerMoveID holds "XX". FirstMove and SecondMove later receive
        // whatever value it holds when the turn loop runs.
        playerMoveID = "XX";
        }
    //QUICKSWAP MONSTER RIGHT-CLICKED FROM SLIDER
        if(menuState == 5)
        {
            //ADDRESS CASE WHERE QUICKSWAP WAS ACTIVATED
            if(quickSwap)
            {
                // Quick swap covers the screen with colorBars[3] and lists every party name, with
                // the row at subMenuCount shifted 10% to the right.
                GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),colorBars[3]);
                for(int i = 0; i < partyNames.Length; i++)
                {
                float mf = 0f;
                if(i == subMenuCount) { mf = 0.1f; }
                GUI.DrawTexture(new Rect(new Rect(Screen.width * (-0.24f+mf),Screen.height * (i*0.1f),global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(monsterSwapPanel[0].texture.width) * Screen.width,global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(monsterSwapPanel[0].texture.height) * Screen.height)),monsterSwapPanel[0].texture);
                GUI.Label(new Rect(Screen.width * (0.01f+mf),Screen.height * (0.085f+i*0.1f), Screen.width * 0.3f, Screen.height * 0.1f),partyNames[i]);
                }
            }
            //IF MONSTER WAS SELECTED
            else
            {
                // GetPartySelect is polled on each call. -1 keeps waiting, and -9 returns to the
                // option menu and reopens battleModal. Any other value goes to SwapMonsterSetup as
                // the chosen party slot.
                if(global.GetComponent<scriptUIHandler>().GetPartySelect() != -1)
                {
                    if(global.GetComponent<scriptUIHandler>().GetPartySelect() != -9)
                    {
                    SwapMonsterSetup(global.GetComponent<scriptUIHandler>().GetPartySelect());
                    msgCount = 0.5f;
                    }
                    else {
                    menuState = 2;
                    battleModal.SetActive(true);
                    }
                }
            }
        }
        //ITEMS SUBMENU (NEW STYLE)
        if(menuState == 6)
        {
            // Drawing and all input of the pact menu wait until menuDelayCount goes negative, so a
            // scripted tutorial delay also hides the menu.
            if(menuDelayCount < 0)
            {
            GUI.DrawTexture(new Rect(Screen.width * 0.17f, 0, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(popupBG.texture.width) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(popupBG.texture.height) * Screen.height), popupBG.texture);
            GUI.Label(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width * 0.4f, Screen.height * 0.1f), "- Pacts -");
            if(itemList.GetLength(0) > 0) {
            // Row spacing is 4.5% of screen width, even though it is added to a y position; at
            // 1920 × 1080 that is 86.4 px per row. Each itemList row holds the name, count and
            // item ID in columns 0 to 2.
            GUI.Label(new Rect(Screen.width * 0.21f, Screen.height * 0.17f + menuCount * Screen.width * 0.045f, 100, 70), ">");
            for(int i = 0; i < itemList.GetLength(0); i++)
            {
            GUI.Label(new Rect(Screen.width * 0.23f, Screen.height * 0.17f + i * Screen.width * 0.045f, Screen.width * 0.4f, Screen.height * 0.1f), itemList[i,0]);
            GUI.Label(new Rect(Screen.width * 0.71f, Screen.height * 0.17f + i * Screen.width * 0.045f, Screen.width * 0.4f, Screen.height * 0.1f), "x"+itemList[i,1]);
            }
            }
            else
            {
            GUI.Label(new Rect(Screen.width * (0.23f), Screen.height * 0.17f, Screen.width * 0.25f, Screen.height * 0.1f), "Nothing!");
            }

            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && itemList.GetLength(0) > 0)
            {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            bool tutOK = true;
            // chosenItem is parsed from column 2 before the tutorial gate, so it is set even when
            // the offer is refused.
            chosenItem = int.Parse(itemList[menuCount,2]);
            menuDelayCount = menuDelay;
                //TUTORIAL STUFF
                if(battleId == 1)
                {
                // The scripted pact tutorial moves one step per accept. battleMiscData -1 becomes
                // 0 and blocks for 7 s, 0 becomes 1 and blocks for 10 s, and 1 clears battleId so
                // that later offers go through. The checks run for 1, then 0, then -1, so a value
                // changed by a later check is not seen by an earlier one on the same press.
                if(battleMiscData == 1) { battleId = -1; }
                if(battleMiscData == 0) { tutOK = false; battleMiscData = 1; menuDelayCount = 10f; }
                if(battleMiscData == -1) { tutOK = false; battleMiscData = 0; menuDelayCount = 7f; }
                }
                // The second tutorial gates only item 12 and has no release step. Once
                // battleMiscData reaches 1, offers of item 12 go through normally.
                if(battleId == 2 && chosenItem == 12)
                {
                if(battleMiscData == 0) { tutOK = false; battleMiscData = 1; menuDelayCount = 10f; }
                if(battleMiscData == -1) { tutOK = false; battleMiscData = 0; menuDelayCount = 7f; }
                }
            // An accepted offer consumes one of the item before JudgeEnemyAction runs.
            // offeringContract makes the turn loop call OfferContract at turnState 0.
            if(tutOK)
            {
            turnState = 0;
            msgCount = msgDuration;
            offeringContract = true;
            menuState = 11;
            global.GetComponent<scriptInventory>().ConsumeItem(chosenItem,1);
            JudgeEnemyAction();
            }
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
            {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
            menuState = 2;
            battleModal.SetActive(true);
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < itemList.GetLength(0)-1)
            { menuCount += 1; menuDelayCount = menuDelay; global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0"); }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
            { menuCount -= 1; menuDelayCount = menuDelay; global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0"); }
            }
            // This runs even while the menu is hidden, whenever a delay is pending and
            // battleMiscData is 0 or more. After the first refusal (7 s), text 0 shows above 3 s
            // and text 1 after it. After the second refusal (10 s), text 2 shows above 7 s, text 3
            // between 3 and 7, and text 4 below 3; at exactly 3 or 7 the previous text stays. The
            // ordinary menuDelay set on accept also counts, so with battleMiscData 1 a delay under
            // 3 shows text 4.
            if(menuDelayCount > 0 && battleMiscData > -1)
            {
                GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), showString);
                if(battleMiscData < 1) {
                    if(menuDelayCount > 3f)
                    { showString = battleTextMisc[0]; Debug.Log("GOT HERE:"+showString); }
                    else
                    { showString = battleTextMisc[1]; } }
                if(battleMiscData >= 1) {
                if(menuDelayCount > 0f && menuDelayCount < 3f) {  showString = battleTextMisc[4]; }
                if(menuDelayCount > 3f && menuDelayCount < 7f) { showString = battleTextMisc[3]; }
                if(menuDelayCount > 7f) { showString = battleTextMisc[2]; }
                }
            }
        }
        //ITEMS SUBMENU
        if(menuState == 7)
        {
            // The older item menu is drawn without waiting on menuDelayCount, and its rows are a
            // fixed 70 px apart.
            GUI.DrawTexture(new Rect(Screen.width * 0.17f, 0, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(popupBG.texture.width) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(popupBG.texture.height) * Screen.height), popupBG.texture);
            GUI.Label(new Rect(Screen.width * 0.41f, Screen.height * 0.04f, Screen.width * 0.25f, Screen.height * 0.1f), "- Items -");
            if(itemList.GetLength(0) > 0) {
            GUI.Label(new Rect(Screen.width * 0.21f, Screen.height * 0.17f + menuCount * 70, Screen.width * 0.25f, Screen.height * 0.1f), ">");
            for(int i = 0; i < itemList.GetLength(0); i++)
            {
            GUI.Label(new Rect(Screen.width * 0.23f, Screen.height * 0.17f + i * 70, Screen.width * 0.35f, Screen.height * 0.1f), itemList[i,0]);
            GUI.Label(new Rect(Screen.width * 0.71f, Screen.height * 0.17f + i * 70, Screen.width * 0.25f, Screen.height * 0.1f), "x"+itemList[i,1]);
            }
            }
            else
            {
            GUI.Label(new Rect(Screen.width * (0.23f), Screen.height * 0.17f, Screen.width * 0.25f, Screen.height * 0.1f), "Nothing!");
            }

            // Using an item goes through state 8 with usingItem set, so the turn loop calls
            // UseItem at turnState 0. The item is consumed here, before JudgeEnemyAction.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && itemList.GetLength(0) > 0)
            {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            turnState = 0;
            menuState = 8;
            msgCount = msgDuration;
            usingItem = true;
            chosenItem = int.Parse(itemList[menuCount,2]);
            global.GetComponent<scriptInventory>().ConsumeItem(chosenItem,1);
            JudgeEnemyAction();
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
            {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
            menuState = 2;
            battleModal.SetActive(true);
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < itemList.GetLength(0)-1)
            { menuCount += 1; menuDelayCount = menuDelay; global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1"); }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
            { menuCount -= 1; menuDelayCount = menuDelay; global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1"); }
        }
    //USE ITEM PHASE
        if(menuState == 8) { menuState = 9; }
        // State 8 has just become 9, so both run on the same call.
        if(menuState == 9)
        {
        GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), showString);
        // The field-effect scan runs once per entry into state 9, latched by occured.
        if(!occured)
        {
        //TRANSFORMING BLOCK
        if(playerFieldEffect != -1 || enemyFieldEffect != -1)
        {
        // GetTransformations is read as flat triples: a field-effect ID, a monster entry compared
        // with GetMonsters and enemyMonster[0], and an ID passed to SpriteIDToSprite and
        // GetTransformationStatSpread. Length/3 uses integer division, so an incomplete last
        // triple is ignored.
        string[] statTrans = global.GetComponent<scriptMonsters>().GetTransformations();
        string[] monList = global.GetComponent<scriptMonsters>().GetMonsters();
        for(int i = 0; i < statTrans.Length/3; i++)
        {
            // A match needs the lead's monster entry, a triple effect equal to playerFieldEffect
            // as text, and playerTransformed still false. The player's stat spread is added to the
            // existing bonuses, and spread index 0 scales the target fill, so 0.8 × 1.25 = 1.0.
            if(monList[partyIndexes[selectedMonster]] == statTrans[i*3+1] && !playerTransformed && statTrans[i*3] == playerFieldEffect.ToString())
            {  
               playerSpriteDestination = global.GetComponent<scriptMonsters>().SpriteIDToSprite(statTrans[i*3+2]);
               playerTransformStatDest = global.GetComponent<scriptMonsters>().GetTransformationStatSpread(int.Parse(statTrans[i*3+2]));
               healthDestination = (float)(healthDestination * playerTransformStatDest[0]);
               monsterAtkBonus += (float)playerTransformStatDest[1];
               monsterMagBonus += (float)playerTransformStatDest[2];
               monsterSpdBonus += (float)playerTransformStatDest[3];
               monsterResBonus += (float)playerTransformStatDest[4];
               monsterDefBonus += (float)playerTransformStatDest[5];
               playerTransforming = true;
            }
            // For the enemy, the spread values replace the bonuses instead of adding to them, so
            // the attack and speed bonuses set by aggro at lead selection are overwritten.
            if(enemyMonster[0] == statTrans[i*3+1] && !enemyTransformed && statTrans[i*3] == enemyFieldEffect.ToString())
            {
                enemySpriteDestination = global.GetComponent<scriptMonsters>().SpriteIDToSprite(statTrans[i*3+2]);
               enemyTransformStatDest = global.GetComponent<scriptMonsters>().GetTransformationStatSpread(int.Parse(statTrans[i*3+2]));
               enemyHealthDestination = (float)(enemyHealthDestination * enemyTransformStatDest[0]);
               enemyAtkBonus = (float)enemyTransformStatDest[1];
               enemyMagBonus = (float)enemyTransformStatDest[2];
               enemySpdBonus = (float)enemyTransformStatDest[3];
               enemyResBonus = (float)enemyTransformStatDest[4];
               enemyDefBonus = (float)enemyTransformStatDest[5];
               enemyTransforming = true;
            }
        }
        }
        occured = true;
        }
        // After the scan, each call runs TransformMonsters while either side is transforming, and
        // then CROWNMonster while crowning is set. Only when neither applies does it move on to
        // the turn loop and clear the latch.
        if(occured)
        {
        if(playerTransforming || enemyTransforming)
        { TransformMonsters(); }
        else if(crowning) { CROWNMonster(); }
        else { menuState = 11; occured = false; }
        }
        }
    //TURN LOOP
     if(menuState == 11)
        {
        // statusTimer counts OnGUI calls, not seconds: both entries drop by 1 on each call while
        // state 11 is active.
        midTurn = true;
        statusTimer[0] -= 1; statusTimer[1] -= 1;
        //CHECK IF ENEMY ACTION FAILS FOR ANY REASON
        if(!netBattle && selectedEnemy < 0)
        {
        bool gameOver = true;
        for(int i = 0 ; i < enemyHP.Length ; i++)
        { if(enemyHP[i] > 0) { gameOver = false; } }
        if(gameOver)
        {
        menuState = 12;
        expProg = 0f;
        global.GetComponent<scriptJukebox>().Play("sfxFanfare");
        occured = false;
        turnState = 0;
        menuDelayCount = menuDelay;
        showStringTemp = string.Empty;
        }
        else { JudgeEnemyAction(); }
        }
        
        // A trailing "$" in showString is a placeholder: it is dropped and a space plus
        // showStringTemp is appended, so "abc$" with showStringTemp "7" prints "abc 7". An empty
        // or null showString instead calls ShowQueuedMessages, on each call.
        if(showString != null && showString.Length > 0)
        {
        // With flicker on, the text shows only in the second half of each 0.1-second period.
        // During the visible half it sets the synergy flicker flag of whichever side has the turn,
        // and the hidden half clears both flags.
        if(showStringFlicker)
        {
        if(Time.time % 0.1 > 0.05)
        {
        if(showString[(showString.Length-1)].ToString() == "$")
        {
        GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.1f), showString.Substring(0,showString.Length-1)+" "+showStringTemp);
        }
        else
        { GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.1f), showString); }
        if(playerTurn) { flickerPlayerSynergy = true; }
        if(enemyTurn) { flickerEnemySynergy = true; }
        }
        else
        { flickerPlayerSynergy = false; flickerEnemySynergy = false; }
        }
        else if(showString[(showString.Length-1)].ToString() == "$")
        {
        GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.1f), showString.Substring(0,showString.Length-1)+" "+showStringTemp);
        }
        else
        { GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.1f), showString); }
        }
        else { ShowQueuedMessages(); }
        // Each turnState step below is latched by occured so that it runs once. These blocks set
        // up messages and msgCount, but apart from steps 4 and 9 they do not change turnState
        // themselves.
        if(turnState == 0 && !occured)
        {
            occured = true;
            netSwapDelay = false;
            // A plain attack has no opening message, so msgCount is 0, while offers and items get
            // 4.5 s for their text. A pending playerSwitch is only cleared here.
            if(playerSwitch == -1 && !offeringContract && !usingItem) { msgCount = 0f; }
            if(playerSwitch != -1) { playerSwitch = -1; }
            if(offeringContract) { OfferContract(1); msgCount = 4.5f; }
            if(usingItem) { UseItem(chosenItem,true); msgCount = 4.5f; }
        }
        // monsterTamed 1 accepts the contract and 0 denies it, each with 4.5 s of message. -1
        // leaves nothing to report.
        if(turnState == 1 && !occured)
        {
        occured = true;
        //FINISH PLAYER TURN
        if(monsterTamed != -1)
        {
            if(monsterTamed == 1) { ContractAccept(); }
            if(monsterTamed == 0) { ContractDeny(); }
            msgCount = 4.5f;
        }
        else
        { msgCount = 0f; }
        }
        // A queued enemy switch is carried out once and then cleared.
        if(turnState == 2 && !occured)
        {
        occured = true;
        //FINISH ENEMY TURN
        if(enemySwitch != -1)
        {
        EnemySwitch(true);
        enemySwitch = -1;
        }
        else
        { msgCount = 0f; }
        }
        //FIRST MOVE BY SPEED
        /*BATTLE MOVE STEP 1*/
        if(turnState == 3 && monsterTamed != 1)
        {
        // The three steps cascade within one call: the latch sets attackProg to 1, which becomes
        // 2, and then FirstMove runs and attackProg becomes 3. Later calls find occured set and
        // attackProg at 3 and do nothing, so FirstMove runs once. A tamed monster skips this step.
        if(!occured) { occured = true; attackProg = 1; }
        if(attackProg == 1) { attackProg = 2; }
        if(attackProg == 2) { FirstMove(playerMoveID,enemyMoveID); attackProg = 3; }
        }
        // Queued messages advance on accept once msgCount is negative, or on their own once it
        // drops below -2. When ShowQueuedMessages returns -1 the queue is empty and the turn moves
        // on; otherwise the new message gets 2 s.
        if(turnState == 4)
        { if((global.GetComponent<scriptInputManager>().OnButtonDown("accept") && msgCount < 0) || msgCount < -2f)
            { int i2 = ShowQueuedMessages(); if(i2 != -1) { msgCount = 2f; } else { turnState += 1; } }
        }
        if(turnState == 5)
        {
        // CheckDeath is called on every call while this step is current.
        CheckDeath();
        }
        //SECOND MOVE BY SPEED
        /*BATTLE MOVE STEP 2*/
        if(turnState == 6 && monsterTamed != 1 && !monsterDied && !occured)
        {
        // This step is skipped when the monster was tamed or when something died in the first
        // move.
        SecondMove(playerMoveID,enemyMoveID);
        occured = true;
        }
        if(turnState == 7)
        {
        CheckDeath();
        }
        if(turnState == 8)
        {
        if(!occured)
        { ApplyStatusEffects(); occured = true; }
        // msgCount is held at -1 so that step 9 accepts input at once; its automatic advance needs
        // msgCount below -2.
        msgCount = -1f;
        }
        if(turnState == 9)
        { if((global.GetComponent<scriptInputManager>().OnButtonDown("accept") && msgCount < 0) || msgCount < -2f)
            { int i2 = ShowQueuedMessages(); if(i2 != -1) { msgCount = 2f; } else { turnState += 1; } }
        }
        if(turnState == 10) //CLEAN UP TURN
        {
        // EndTurn, and BlackOut below, are called on every call while their step is current.
        EndTurn();
        msgCount = -1f;
        }
        if(turnState == 11)
        {
        BlackOut();
        }
        // RunTurn is called on every call in state 11, whatever turnState is.
        RunTurn();
        }   
    //END OF BATTLE SCREEN
        if(menuState == 12)
        {
            // Once expNotify is set, each participant gets a pair of labels, "L n" and "L n+1",
            // laid out in two columns of four. Slot 5 sits in the right column (offset 0.505) on
            // row 1, at y = 0.11 + 0.19 = 0.30.
            if(expNotify)
            {
            GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.96f, Screen.height * 0.278f), showString);
            for(int i = 0 ; i < participantIndexes.Length ; i++)
            {
            float ig = 0f;
            if(i > 3) { ig = 0.505f; }
            if(turnState > 0)
            { 
            GUI.Label(new Rect(Screen.width * (0.01f+ig),Screen.height * (0.11f+(i%4)*0.19f),Screen.width * 0.3f,Screen.height * 0.3f),"L"+partyLevels[participantIndexes[i]]); 
            GUI.Label(new Rect(Screen.width * (0.405f+ig),Screen.height * (0.11f+(i%4)*0.19f),Screen.width * 0.3f,Screen.height * 0.3f),"L"+(partyLevels[participantIndexes[i]]+1));
            }
            }
            }
            // Results steps advance by accept, handled near the end of this state. Entering state
            // 12 leaves turnState at 0, so EXP is handed out on the first accept.
            if(turnState == 1 && !occured)
            {
                battleModal.SetActive(false);
                mainCamera.GetComponent<Bloom>().enabled = false;
                // The battle sprites drop to sorting order 104 so that the shade at 106 covers
                // them, and the follow icons at 205 and up sit above it.
                playerSprite.GetComponent<SpriteRenderer>().sortingOrder = 104;
                monsterShadow.GetComponent<SpriteRenderer>().sortingOrder = 104;
                enemySprite.GetComponent<SpriteRenderer>().sortingOrder = 104;
                enemyShadow.GetComponent<SpriteRenderer>().sortingOrder = 104;
                //FIND NUMBER OF PARTICIPANTS
                int participants = 0;
                // Two passes over partyParticipants collect the slots that are not -1; [1, -1, 1]
                // gives participantIndexes [0, 2].
                for(int i = 0 ; i < partyParticipants.Length; i++)
                {
                if(partyParticipants[i] != -1) { participants += 1; }
                }
                participantIndexes = new int[participants];
                int count = 0;
                for(int i = 0 ; i < partyParticipants.Length ; i++)
                {
                if(partyParticipants[i] != -1) { participantIndexes[count] = i; count += 1; }
                }
                //CALCULATE AND GIVE EXP TO PARTICIPANTS
                backdrop = (GameObject)Instantiate(shade,transform.position,Quaternion.identity);
                backdrop.GetComponent<SpriteRenderer>().sortingOrder = 106;
                expNotify = true;
                attrIcons = new GameObject[participantIndexes.Length];
                expBarHold = new GameObject[participantIndexes.Length];
                for(int i = 0 ; i < attrIcons.Length; i++)
                {
                float xo = 0f;
                if(i > 3) { xo = 7.4f; }
                // The bars form two columns of four. Rows are 1.6 units apart by i % 4, and slots
                // past 3 shift right by 7.4 × 0.9 = 6.66 units.
                expBarHold[i] = (GameObject)Instantiate(expBar,new Vector3(transform.position.x-1.5f+xo*0.9f,transform.position.y+2f-(i%4)*1.6f,0f),Quaternion.identity);
                attrIcons[i] = (GameObject)Instantiate(followMonster,GetExpProgressPoint(expBarHold[i].transform.position,0),Quaternion.identity);
                attrIcons[i].GetComponent<scriptFollowMonsterDummy>().SetSortingOrder(205+i);
                }
                participantExps = new double[participantIndexes.Length];
                for(int i = 0 ; i < participantIndexes.Length; i++)
                {
                    if(participantIndexes[i] != -1)
                    {
                    Sprite[] partSpr = new Sprite[4];
                    Sprite[] attrSpr = global.GetComponent<scriptMonsters>().InstanceToFollowSpritesSmall(partyIndexes[participantIndexes[i]]);
                    partSpr[0] = attrSpr[7];
                    partSpr[1] = attrSpr[19];
                    partSpr[2] = attrSpr[7];
                    partSpr[3] = attrSpr[31];
                    attrIcons[i].GetComponent<scriptFollowMonsterDummy>().SetMonster(partyIndexes[participantIndexes[i]],true);
                    attrIcons[i].GetComponent<scriptFollowMonsterDummy>().SetAnim("walkRight",true);
                    attrIcons[i].GetComponent<scriptFollowMonsterDummy>().animate = true;
                    // The starting EXP fraction is capped at 1 and stored in participantExps as
                    // the animation's start, and the icon is placed at that point along its bar.
                    double currentExp = global.GetComponent<scriptMonsters>().InstanceToExpPercent(partyIndexes[participantIndexes[i]]);
                    if(currentExp > 1) { currentExp = 1f; }
                    participantExps[i] = currentExp;
                    if(currentExp > 0) { attrIcons[i].transform.position = GetExpProgressPoint(expBarHold[i].transform.position, currentExp); }
                    }
                }
                //EXP YIELD
                float expYieldApply = expGain/participantIndexes.Length;
                expYieldApply *= 1.4f;
                for(int i = 0 ; i < participantIndexes.Length ; i++)
                {
                    if(participantIndexes[i] != -1)
                    {
                    // EXP and the message are given only when monsterTamed is -1.
                    if(monsterTamed == -1)
                    {global.GetComponent<scriptMonsters>().GiveMonsterExp(partyIndexes[participantIndexes[i]],Mathf.FloorToInt(expYieldApply)); }
                    }
                }
                if(monsterTamed == -1)
                { showString = "Participants gained "+Mathf.RoundToInt(expYieldApply).ToString()+" EXP!"; }

                occured = true;
            }
            // Every participant whose EXP fraction has reached 1 gains exactly one level here,
            // however far past 1 the fraction is, and its EXP is reset to
            // InstanceToExpAfterLevelUp. showString keeps only the message of the last such
            // monster.
            if(turnState == 2 && !occured)
            {
                Debug.Log("checking for level up");
                //DEFINE WHICH MONSTERS LEVELED UP
                levelUp = new bool[participantIndexes.Length];
                for(int i = 0 ; i < participantIndexes.Length ; i++)
                {
                    if(global.GetComponent<scriptMonsters>().InstanceToExpPercent(partyIndexes[participantIndexes[i]]) >= 1)
                    { levelUp[i] = true; } else { levelUp[i] = false; }
                }
                Debug.Log("showing message if there are any level ups");
                //SHOW INITIAL MESSAGE IF ANYONE LEVELED UP
                bool levelup = false;
                for(int i = 0 ; i < levelUp.Length ; i++)
                {
                if(levelUp[i])
                {
                showString = global.GetComponent<scriptMonsters>().InstanceToName(partyIndexes[participantIndexes[i]])+" grew to level "+(global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[participantIndexes[i]])+1)+"!";
                global.GetComponent<scriptMonsters>().InstanceSetExp(partyIndexes[participantIndexes[i]],global.GetComponent<scriptMonsters>().InstanceToExpAfterLevelUp(partyIndexes[participantIndexes[i]]));
                global.GetComponent<scriptMonsters>().InstanceSetLvl(partyIndexes[participantIndexes[i]],global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[participantIndexes[i]])+1);
                levelup = true;
                }
                }
                // With no level-up, the reset of occured on this line is overwritten on the next
                // one. The stat-gain step is therefore skipped, and the next accept moves on to
                // turnState 4.
                if(!levelup) { turnState = 3; occured = false; }
                occured = true;
            }
            if(turnState == 3 && !occured)
            {
            Debug.Log("Applying stat gains");
            // Clearing the delay lets the next accept through at once. Setting turnState to 4
            // while occured is still false makes the learned-move step run in this same call.
            menuDelayCount = -1;
            int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for(int i = 0 ; i < levelUp.Length ; i++)
            {
                if(levelUp[i])
                {
                    float growthRate = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(partyIndexes[participantIndexes[i]]);
                    double hp = global.GetComponent<scriptMonsters>().InstanceToHP(partyIndexes[participantIndexes[i]]);
                    float atk = global.GetComponent<scriptMonsters>().InstanceToAtk(partyIndexes[participantIndexes[i]]);
                    float mag = global.GetComponent<scriptMonsters>().InstanceToMag(partyIndexes[participantIndexes[i]]);
                    float spd = global.GetComponent<scriptMonsters>().InstanceToSpeed(partyIndexes[participantIndexes[i]]);
                    float def = global.GetComponent<scriptMonsters>().InstanceToDef(partyIndexes[participantIndexes[i]]);
                    float res = global.GetComponent<scriptMonsters>().InstanceToRes(partyIndexes[participantIndexes[i]]);
                    double baseHp = global.GetComponent<scriptMonsters>().InstanceToBaseHP(partyIndexes[participantIndexes[i]]);
                    double baseAtk = global.GetComponent<scriptMonsters>().InstanceToBaseAtk(partyIndexes[participantIndexes[i]]);
                    double baseMag = global.GetComponent<scriptMonsters>().InstanceToBaseMag(partyIndexes[participantIndexes[i]]);
                    double baseSpd = global.GetComponent<scriptMonsters>().InstanceToBaseSpeed(partyIndexes[participantIndexes[i]]);
                    double baseDef = global.GetComponent<scriptMonsters>().InstanceToBaseDef(partyIndexes[participantIndexes[i]]);
                    double baseRes = global.GetComponent<scriptMonsters>().InstanceToBaseRes(partyIndexes[participantIndexes[i]]);
                    // HP grows ten times faster than the other stats relative to their base:
                    // growth rate 0.05 adds 25 HP on base HP 50, but only 2 attack on base attack
                    // 40. Each result is kept at 1 or more, and HP is floored to an int when
                    // saved.
                    double hpGrowth = growthRate*baseHp*10d;
                    double atkGrowth = growthRate*baseAtk;
                    double magGrowth = growthRate*baseMag;
                    double spdGrowth = growthRate*baseSpd;
                    double defGrowth = growthRate*baseDef;
                    double resGrowth = growthRate*baseRes;
                    Debug.Log("Monster gained:"+hpGrowth.ToString()+"-"+atkGrowth.ToString()+"-"+magGrowth.ToString()+"-"+spdGrowth.ToString()+"-"+defGrowth.ToString()+"-"+resGrowth.ToString()+"-");
                    hp += hpGrowth;
                    atk += (float)atkGrowth;
                    mag += (float)magGrowth;
                    spd += (float)spdGrowth;
                    def += (float)defGrowth;
                    res += (float)resGrowth;
                    //BUG FIXING
                    if(hp < 1) { hp = 1f; }
                    if(atk < 1) { atk = 1f; }
                    if(mag < 1) { mag = 1f; }
                    if(spd < 1) { spd = 1f; }
                    if(def < 1) { def = 1f; }
                    if(res < 1) { res = 1f; }
                    global.GetComponent<scriptMonsters>().InstanceSetHP(partyIndexes[participantIndexes[i]],Mathf.FloorToInt((float)hp));
                    global.GetComponent<scriptMonsters>().InstanceSetAtk(partyIndexes[participantIndexes[i]],atk);
                    global.GetComponent<scriptMonsters>().InstanceSetMag(partyIndexes[participantIndexes[i]],mag);
                    global.GetComponent<scriptMonsters>().InstanceSetSpd(partyIndexes[participantIndexes[i]],spd);
                    global.GetComponent<scriptMonsters>().InstanceSetDef(partyIndexes[participantIndexes[i]],def);
                    global.GetComponent<scriptMonsters>().InstanceSetRes(partyIndexes[participantIndexes[i]],res);
                }
            }
            turnState = 4;
            }
            // Runs once, so the learned-move message stays up until accept.
            if(turnState == 4 && !occured)
            {
            Debug.Log("Checking for learned moves");
            showString = string.Empty;
            Debug.Log("showing message if there are any learned moves");
            for(int i = 0 ; i < levelUp.Length ; i++)
            {
                if(levelUp[i])
                {
                    // The learnset alternates move ID and level, separated by "-", so odd indexes
                    // hold levels and the entry before each holds its move ID. For example,
                    // "A-5-B-7" teaches B when the new level is 7. The level is read after the
                    // increment above.
                    string learnset = global.GetComponent<scriptMonsters>().InstanceToLearnset(partyIndexes[participantIndexes[i]]);
                    string[] lists = learnset.Split(new string[] { "-" }, StringSplitOptions.None);
                    for(int j = 1 ; j < lists.Length ; j += 2)
                    {
                        if(int.Parse(lists[j]) == global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[participantIndexes[i]]))
                        {
                            Debug.Log("Monster will learn a move!");
                            // Contains checks for a substring of the concatenated attack string,
                            // and a new move ID is appended without a separator. showString keeps
                            // only the last learned-move message.
                            if(!global.GetComponent<scriptMonsters>().InstanceToAttacks(partyIndexes[participantIndexes[i]]).Contains(lists[j-1]))
                            {
                            global.GetComponent<scriptMonsters>().InstanceSetAttacks(partyIndexes[participantIndexes[i]], global.GetComponent<scriptMonsters>().InstanceToAttacks(partyIndexes[participantIndexes[i]])+lists[j-1]);
                            showString = partyNames[participantIndexes[i]]+" learned "+global.GetComponent<scriptMonsters>().IndexToAttackName(lists[j-1])+"!";
                            }
                        }
                    }
                }
            }
            // When nothing was learned, the delay is cleared so that the next accept is not held
            // back.
            if(showString == string.Empty)
            { menuDelayCount = -1; }
            occured = true;
            }
            // On every call of this step, each icon jumps to its end point: the start fraction
            // plus the full current fraction. Monsters at level 0 are left where they are.
            if(turnState == 5)
            {
            for(int i = 0 ; i < participantIndexes.Length ; i++)
            {
                    if(participantIndexes[i] != -1)
                    {
                    if(monsterTamed == -1)
                    {
                    double expYield = global.GetComponent<scriptMonsters>().InstanceToExp(partyIndexes[participantIndexes[i]]);
                    float growthRate = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(partyIndexes[participantIndexes[i]]);
                    int lvl = global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[participantIndexes[i]]);
                    double currentExp = global.GetComponent<scriptMonsters>().InstanceToExpPercent(partyIndexes[participantIndexes[i]]);
                    if(lvl > 0)
                    {
                    double currExp = participantExps[i];
                    attrIcons[i].transform.position = GetExpProgressPoint(expBarHold[i].transform.position, currExp+(currentExp*1d));
                    }
                    }
                    }
                }
            }
            //TURN STATE MANAGEMENT
            if(turnState > 5 && turnState < 50 && turnState > -50 && menuDelayCount < menuDelay)
            {
            //CHECK FOR EVOLUTION READY
            bool evoReady = false;
            // This is reached on the call after the accept that moves turnState past 5: that
            // accept sets menuDelayCount to menuDelay, and the top of the next call lowers it. A
            // participant that levelled up and whose partyLevels entry is 0 is queued in
            // embryoGrowList for the transform arena; if none is queued, the battle ends. The
            // values -56 and -55 lie outside ±50, so accept no longer changes turnState.
            for(int i = 0 ; i < levelUp.Length ; i++)
            {
                if(levelUp[i] && partyLevels[participantIndexes[i]] == 0) { embryoGrowList[participantIndexes[i]] = true; evoReady = true; }
            }
            if(evoReady)
            {
                transformArena = GameObject.Find("transformArena");
                turnState = -56;
            }
            else
            {
                turnState = -55;
                EndBattle(); 
            }
            }
            //DISPLAY CONFIRM BUTTON
            if(Time.time % 2f > 1f) { if(ReInput.players.GetPlayer(0) != null && ReInput.controllers.joystickCount == 0) { GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height * 0.905f, GetDrawRatioWidth(acceptButtonSpr2.texture.width) * Screen.width, GetDrawRatioHeight(acceptButtonSpr2.texture.height) * Screen.height), acceptButtonSpr2.texture);}
            else { GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height * 0.905f, GetDrawRatioWidth(acceptButtonSpr.texture.width) * Screen.width, GetDrawRatioHeight(acceptButtonSpr.texture.height) * Screen.height), acceptButtonSpr.texture); } }
            // Each accept, once the delay has run out, moves the results screen one step and
            // clears the latch. netPhase 6 blocks it.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && turnState < 50 && turnState > -50 && netPhase != 6)
            {
            menuDelayCount = menuDelay;
            turnState += 1;
            occured = false;
            }
            if(turnState > 1 && turnState < 5)
            {
                // expProg rises by frame time to about 1, which animates each icon from its start
                // fraction toward the start plus the current fraction. currentExp is read again on
                // each call, so after the level-up reset the icon aims at the new fraction.
                if(expProg < 1f) { expProg += Time.deltaTime; }
                //IF LEVEL-UP
                for(int i = 0 ; i < participantIndexes.Length; i++)
                {
                    if(participantIndexes[i] != -1)
                    {
                    if(monsterTamed == -1)
                    {
                    double expYield = global.GetComponent<scriptMonsters>().InstanceToExp(partyIndexes[participantIndexes[i]]);
                    float growthRate = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(partyIndexes[participantIndexes[i]]);
                    int lvl = global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[participantIndexes[i]]);
                    double currentExp = global.GetComponent<scriptMonsters>().InstanceToExpPercent(partyIndexes[participantIndexes[i]]);
                    double currExp = participantExps[i];
                    if(lvl > 0)
                    {
                    attrIcons[i].transform.position = GetExpProgressPoint(expBarHold[i].transform.position, currExp+(currentExp*expProg));
                    }
                    }
                    }
                }
            }
            // Transforms run one at a time: whenever the arena reports phase -1, the first flagged
            // slot is set up and unflagged. With flags [true, false, true], slot 0 runs, then slot
            // 2, and the next idle phase finds no flags and ends the battle.
            if(turnState == -56)
            {
                if(transformArena.GetComponent<scriptTransformArena>().GetPhase() == -1)
                {
                bool one = false;
                bool worked = false;
                for(int i = 0 ; i < embryoGrowList.Length ; i++)
                {
                    if(embryoGrowList[i]) {
                    worked = true;
                    if(!one)
                    {
                    transformArena.GetComponent<scriptTransformArena>().SetLive(true);
                    transformArena.GetComponent<scriptTransformArena>().Setup(partyIndexes[i], -1, false); embryoGrowList[i] = false; one = true;
                    }
                    }
                }
                if(!worked)
                {
                turnState = -55;
                EndBattle();
                }
        }
        }
    }
    // The tutorial modal moves through phases. Phase 0 heads for its destination plus
    // tutOvershoot, 1 settles on the destination for 1.5 s, 2 shows the pages and waits for
    // accept, 3 returns to the overshoot point, 4 slides 0.6 to the right over 2 s, and -1 hides
    // it. Positions are fractions of screen width, moved at 0.3 per second.
    if(isTutorial && tutPhase != -1)
    {
         // The counter keeps falling after a phase's own check, so in phase 2 it goes negative and
         // drives the arrow blink below.
         tutPhaseCounter -= Time.deltaTime;
        //CHARACTER APPROACH AND CENTER
        if(tutPhase == 0)
        {
            // The step is fixed, so the modal hovers within one step of its target instead of
            // landing on it exactly.
            if(tutModalPos.x < (tutDestination.x+tutOvershoot.x)) { tutModalPos.x += 0.3f*Time.deltaTime; }
            if(tutModalPos.x > (tutDestination.x+tutOvershoot.x)) { tutModalPos.x -= 0.3f*Time.deltaTime; }
            if(tutPhaseCounter < 0)
            {
            tutPhase = 1;
            tutPhaseCounter = 1.5f;
            }
        }
        //WAIT
        if(tutPhase == 1)
        {
            if(tutModalPos.x < (tutDestination.x)) { tutModalPos.x += 0.3f*Time.deltaTime; }
            if(tutModalPos.x > (tutDestination.x)) { tutModalPos.x -= 0.3f*Time.deltaTime; }
            if(tutPhaseCounter < 0)
            {
            tutPhase = 2;
            tutPhaseCounter = 0.5f;
            }
        }
        //SHOW DIALOGUE
        if(tutPhase == 2)
        {
            if(tutModalPos.x < (tutDestination.x)) { tutModalPos.x += 0.3f*Time.deltaTime; }
            if(tutModalPos.x > (tutDestination.x)) { tutModalPos.x -= 0.3f*Time.deltaTime; }
            // Only phase 2 also moves the modal vertically toward its destination.
            if(tutModalPos.y < (tutDestination.y)) { tutModalPos.y += 0.3f*Time.deltaTime; }
            if(tutModalPos.y > (tutDestination.y)) { tutModalPos.y -= 0.3f*Time.deltaTime; }
            if(tutID == 0)
            {
            if(tutStep == 0)
            {
            // Each text page sets where the modal sits, which portrait frame tutDadIndex selects,
            // and whether a pointing arrow is drawn.
            if(tutTextIndex > 1 && tutTextIndex < 5) { tutDestination = new Vector2(0.23f,0f);
            // The arrow blinks on the counter's remainder, and C# keeps the sign of the dividend.
            // At a counter of -0.2 the remainder -0.2 passes, at -0.5 it fails, and at -1.2 it
            // passes again, so once the counter is negative the arrow shows for 0.4 s of each
            // second.
            if(tutPhaseCounter%1f > -0.4) 
            {
            // The arrow is sized from tutArrow[0] but draws tutArrow[2].
            GUI.DrawTexture(new Rect(Screen.width * 0.06f, Screen.height * 0.57f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutArrow[0].texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutArrow[0].texture) * Screen.height), tutArrow[2].texture);
            }
            tutDadIndex = 3; }
            if(tutTextIndex == 5) { tutDestination = new Vector2(-0.23f,0.1f);
            if(tutPhaseCounter%1f > -0.4) 
            {
            GUI.DrawTexture(new Rect(Screen.width * 0.40f, Screen.height * 0.2f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutArrow[0].texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutArrow[0].texture) * Screen.height), tutArrow[2].texture);
            }
            tutDadIndex = 3; }
            if(tutTextIndex >= 6 && tutTextIndex < 11) { tutDestination = new Vector2(0f,0f);
            if(tutPhaseCounter%1f > -0.4) 
            {
            GUI.DrawTexture(new Rect(Screen.width * 0.84f, Screen.height * 0.43f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutArrow[0].texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutArrow[0].texture) * Screen.height), tutArrow[2].texture);
            }
            tutDadIndex = 3; }
            if(tutTextIndex >= 11) { tutDestination = new Vector2(0f,0f); tutDadIndex = 3; }
            }
            if(tutStep == 1)
            {
            if(tutTextIndex == 0) { tutDadIndex = 0; }
            if(tutTextIndex > 4) { tutDadIndex = 3; }
            if(tutTextIndex == 4) { if(tutPhaseCounter%1f > -0.4) 
            { GUI.DrawTexture(new Rect(Screen.width * 0.08f, Screen.height * 0.31f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutArrow[0].texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutArrow[0].texture) * Screen.height), tutArrow[2].texture);
            }
            tutDestination = new Vector2(0.1f,0.03f); }
            if(tutTextIndex > 4) { tutDestination = new Vector2(0f,0f); tutDadIndex = 3; }
            }
            if(tutStep == 2)
            {
            if(tutTextIndex == 0) { tutDadIndex = 1; }
            if(tutTextIndex == 2) { tutDadIndex = 2; }
            if(tutTextIndex == 5) { tutDadIndex = 0; }
            }
            if(tutStep == 3)
            {
            if(tutTextIndex == 0) { tutDadIndex = 2; } 
            if(tutTextIndex == 2) { tutDadIndex = 3; } 
            if(tutTextIndex == 8) { tutDadIndex = 0; }
            }
            }
            if(tutID == 1)
            {
            if(tutStep == 0)
            {
            if(tutTextIndex > 0 && tutTextIndex < 7) { tutDestination = new Vector2(-0.23f,0f);
            if(tutPhaseCounter%1f > -0.4) 
            {
            GUI.DrawTexture(new Rect(Screen.width * 0.75f, Screen.height * 0.28f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutArrow[0].texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutArrow[0].texture) * Screen.height), tutArrow[2].texture);
            }
            tutDadIndex = 1; }
            if(tutTextIndex == 7) { tutDestination = new Vector2(0f,0f); tutDadIndex = 1; }
            }
            }
            // tutShowText is set again on every call in phase 2.
            tutShowText = true;
            }
        //DIALOGUE DONE
        if(tutPhase == 3)
        {
            if(tutModalPos.x < (tutDestination.x+tutOvershoot.x)) { tutModalPos.x += 0.3f*Time.deltaTime; }
            if(tutModalPos.x > (tutDestination.x+tutOvershoot.x)) { tutModalPos.x -= 0.3f*Time.deltaTime; }
            if(tutPhaseCounter < 0)
            {
            tutPhase = 4;
            // At 0.3 per second, the 2-second exit covers exactly the 0.6 offset.
            tutDestination = tutModalPos + new Vector2(0.6f,0f);
            tutPhaseCounter = 2f;
            }
        }
        //EXIT
        if(tutPhase == 4)
        {
            if(tutModalPos.x < (tutDestination.x)) { tutModalPos.x += 0.3f*Time.deltaTime; }
            if(tutModalPos.x > (tutDestination.x)) { tutModalPos.x -= 0.3f*Time.deltaTime; }
            if(tutPhaseCounter < 0)
            {
            tutPhase = -1;
            tutShowText = false;
            tutPhaseCounter = 1f;
            }
        }
        //RENDER
        float musX = tutModalPos.x;
        // Both offsets are scaled by Screen.width when drawn, the vertical one included.
        float musY = tutModalPos.y;
            GUI.DrawTexture(new Rect(Screen.width * 0.164f+musX*Screen.width, Screen.height * 0.0445f+musY*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutShadow.texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutShadow.texture) * Screen.height), tutShadow.texture);
            GUI.DrawTexture(new Rect(Screen.width * 0.22f+musX*Screen.width, Screen.height * 0.54f+musY*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutDialogueBox.texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutDialogueBox.texture) * Screen.height), tutDialogueBox.texture);
            GUI.DrawTexture(new Rect(Screen.width * 0.36f+musX*Screen.width, Screen.height * 0.16f+musY*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutBackdrop.texture) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutBackdrop.texture) * Screen.height), tutBackdrop.texture);
            if(tutID == 0) { GUI.DrawTexture(new Rect(Screen.width * 0.36f+musX*Screen.width, Screen.height * 0.16f+musY*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutDad[tutDadIndex].texture) * Screen.width,  global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutDad[tutDadIndex].texture) * Screen.height), tutDad[tutDadIndex].texture); }
            // The second tutorial draws tutMom frames, sized from the tutDad frame at the same
            // index.
            if(tutID == 1) { GUI.DrawTexture(new Rect(Screen.width * 0.36f+musX*Screen.width, Screen.height * 0.16f+musY*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tutDad[tutDadIndex].texture) * Screen.width,  global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tutDad[tutDadIndex].texture) * Screen.height), tutMom[tutDadIndex].texture); }
            if(tutShowText)
            {
            Color cz = GUI.color;
            GUI.color = Color.gray;
            // The text is tinted grey through GUI.color, which is restored right after.
            GUI.Label(new Rect(Screen.width * 0.275f+musX*Screen.width, Screen.height * 0.600f+musY*Screen.width, Screen.width * 0.46f, Screen.height * 0.2f), tutText[tutTextIndex]);
            GUI.color = cz;
            }
            //PROGRESS THE TUTORIAL DIALOG
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && tutPhase == 2)
            {
            // Pages advance only in phase 2. Each press sets menuDelayCount to 0.4, so the next
            // page needs another press after 0.4 s; this is the same delay the battle menus use.
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            tutTextIndex += 1;
            if(tutTextIndex >= tutText.Length)
            {
            tutShowText = false;
            tutPhase = 3;
            tutTextIndex = 0;
            tutPhaseCounter = 0.2f;
            // Steps run in the order 0, 2, 3, 4. Step 1 is skipped, a finished step 1 stays at 1,
            // and finishing step 4 gives 2 s of message time and fades the screen to black.
            if(tutStep == 0) { tutStep = 2; }
            else if(tutStep == 2) { tutStep = 3; }
            else if(tutStep == 3) { tutStep = 4; }
            else if(tutStep == 4) { msgCount = 2f; global.GetComponent<scriptScreenEffects>().FadeToBlack(); }
            }
            menuDelayCount = 0.4f;
            }
    }
    }
}
