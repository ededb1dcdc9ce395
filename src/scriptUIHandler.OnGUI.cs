/*
 * Draws the scene's whole immediate-mode interface on each GUI pass: the HUD, the over-world menu,
 * settings, tutorials, fusion and breeding screens, shop, party carousel, monster info, inventory,
 * notebook, dialogue text and a feedback capture tool. Each screen is a block guarded by its own
 * show flag, and the blocks run in a fixed order, so later ones paint over earlier ones; subCamera
 * and the scanline overlay come near the end. Several blocks also advance shared timers with
 * Time.deltaTime, read input, and change shared state such as menuCount, subMenuCount,
 * menuDelayCount and monsterInfoMat. Unity calls OnGUI once per GUI event, often more than once a
 * frame, so those steps repeat on each call.
 */
using System;
using Rewired;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
public partial class scriptUIHandler : MonoBehaviour
{
	// Update OnGUI
	void OnGUI()
	{
		// Set Styles
		if(initialized){
			
		// Nothing in this method runs until initialized is true. Label font size follows screen
		// width: at 1920 pixels, 1920 × 0.026 = 49.92, floored to 49. The skin is assigned after
		// the size change, so every default GUI.Label below picks it up.
		chosenStyle.label.fontSize = Mathf.FloorToInt(Screen.width*0.026f);
		
		GUI.skin = chosenStyle;
		// animCount grows by one per second of accumulated deltaTime. The message box near the end
		// waits for it to pass 0.59 before it writes text.
		animCount += (1f * Time.deltaTime);
		// DEBUG MODE
		if(showDebug){
			// Debug overlay. It prints the player's world position near the top left and gives a
			// quick way to hand out inventory items.
			GUI.Label(new Rect(Screen.width*0.1f, Screen.height*0.1f, 500f, 500f), player.transform.position.ToString());
			
			// TextArea returns the edited text, so itVal and quanVal keep what was typed from one
			// call to the next.
			itVal = GUI.TextArea(new Rect(Screen.width*0.68f, 0f, Screen.width*0.1f, Screen.height*0.1f), itVal);
			quanVal = GUI.TextArea(new Rect(Screen.width*0.78f, 0f, Screen.width*0.1f, Screen.height*0.1f), quanVal);
			// Give passes both fields through int.Parse, which throws FormatException on empty or
			// non-numeric text. Both boxes must hold whole numbers before the button is pressed;
			// they become the first and second arguments of GiveItem.
			if(GUI.Button(new Rect(Screen.width*0.9f, Screen.height*0.03f, Screen.width*0.1f, Screen.height*0.1f), "Give"))
			{
				GetComponent<scriptInventory>().GiveItem(int.Parse(itVal), int.Parse(quanVal));
			}
		}
		// Button Layout
		if(toggleButtonBind && !toggleButtonBindTempHide){
			// The control-layout screen draws only while toggleButtonBind is on and
			// toggleButtonBindTempHide is off. The settings block further down is skipped while
			// toggleButtonBind is set.
			GUI.Label(new Rect(Screen.width*0.48f, Screen.height*0.01f, Screen.width*0.5f, Screen.height*0.1f), "Use Mouse to select");
			for(var i1 = 0; i1 < buttonBindText.Length; i1++)
			{
				// Rows step 6.6% of the height from a 25% start, so entry 3 sits at 0.25 + 3 ×
				// 0.066 = 0.448 of the screen height.
				GUI.Label(new Rect(Screen.width*0.48f, Screen.height*(0.25f + i1 * 0.066f), Screen.width*0.5f, Screen.height*0.1f), buttonBindText[i1]);
			}
			
			// GetDrawRatioWidth and GetDrawRatioHeight turn a pixel size into a screen fraction,
			// which is then multiplied by Screen.width or Screen.height. Nearly every texture in
			// this method is sized this way, so art scales with resolution.
			GUI.DrawTexture(new Rect(Screen.width*0f, Screen.height*(0.24f), GetDrawRatioWidth(buttonLayoutImage.texture.width)*Screen.width, GetDrawRatioHeight(buttonLayoutImage.texture.height)*Screen.height), buttonLayoutImage.texture);
			
		}
		// Heads Up Display
		if(showHUDDisplay){
		
			// HUD values are cached and refreshed only when hudUpdateTimer drops below zero, then
			// the timer is set back to 3. Wallet, pact count, party data and the canMove flag can
			// therefore be up to three seconds old on screen.
			hudUpdateTimer -= Time.deltaTime;
			if(hudUpdateTimer < 0){
				// Clock frame: playTime is in seconds. For playTime 1500, minutes = 25, seconds =
				// 25 % 60 = 25, and clockTime = floor(25 / 7.5) = 3. The modulo keeps the value in
				// 0..59, so clockTime stays in 0..7 and must index clockTimeSprite.
				float minutes = Mathf.FloorToInt(playTime / 60f);
				float seconds = Mathf.FloorToInt(minutes % 60f);
				clockTime = Mathf.FloorToInt(seconds / 7.5f);
				
				// Wallet and pact count are stored as strings here so the labels below don't query
				// those components on every call.
				moneyHold = GetComponent<scriptFinances>().wallet.ToString();
				pactHold = GetComponent<scriptInventory>().GetPactCount().ToString();
				
				// GetPartyInfo runs on the same three-second cycle, ahead of the party panel below
				// that reads partyAttr, partyPal, partyHP and partyOHP.
				GetPartyInfo();
				
				// The cached canMove gates every HUD element below and also switches the egg
				// indicator's SpriteRenderer. The HUD and that sprite therefore appear and vanish
				// together whenever the player's movement is locked or freed.
				showHUDCanMove = player.GetComponent<scriptOWPlayer>().canMove;
				eggHUDIndicator.GetComponent<SpriteRenderer>().enabled = showHUDCanMove;
				
				hudUpdateTimer = 3f;
			} if(showHUDCanMove){
			// A fresh GUIStyle is built on each call, with the tiny-text font at 2% of screen
			// width, and is shared by the HUD labels below.
			GUIStyle myStyle641 = new GUIStyle();
			myStyle641.font = myStyleTinyText.font;
			myStyle641.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
			if(showHUDClock == true){
			// The clock's rectangle is sized from sprite 0, but the texture drawn is
			// clockTimeSprite[clockTime]. All clock frames are expected to share sprite 0's
			// dimensions.
			GUI.DrawTexture(new Rect(Screen.width * 0.02f, Screen.height * 0.02f, Screen.width * GetDrawRatioWidth(clockTimeSprite[0].texture.width), Screen.height * GetDrawRatioHeight(clockTimeSprite[0].texture.height)), clockTimeSprite[clockTime].texture);
			} if(showHUDInventory == true){
			// The contract and gold icons stack on the left at 65% and 74% of the height. Their
			// count labels sit just to the right of each icon.
			GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.65f, Screen.width * GetDrawRatioWidth(hudContractSprite.texture.width), Screen.height * GetDrawRatioHeight(hudContractSprite.texture.height)), hudContractSprite.texture);
			GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.74f, Screen.width * GetDrawRatioWidth(hudGoldSprite.texture.width), Screen.height * GetDrawRatioHeight(hudGoldSprite.texture.height)), hudGoldSprite.texture);
			// Each count is drawn twice. A dark red copy goes 0.35% lower and to the right, then a
			// white copy is drawn over it, which gives the text a drop shadow.
			GUI.Label(new Rect(Screen.width * 0.0635f, Screen.height * 0.6935f, Screen.width * 0.2f, Screen.height * 0.2f), "<color=#9E3B25>x" + pactHold + "</color>", myStyle641);
			GUI.Label(new Rect(Screen.width * 0.0635f, Screen.height * 0.7835f, Screen.width * 0.2f, Screen.height * 0.2f), "<color=#9E3B25>$" + moneyHold + "</color>", myStyle641);
			
			GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.69f, Screen.width * 0.2f, Screen.height * 0.2f), "<color=#FFFFFF>x" + pactHold + "</color>", myStyle641);
			GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.78f, Screen.width * 0.2f, Screen.height * 0.2f), "<color=#FFFFFF>$" + moneyHold + "</color>", myStyle641);
			} if(showHUDParty == true){
				// One compact panel per party slot, stacked 7% of the height apart from 15%
				// downward. Slot 2, for example, starts at 0.15 + 2 × 0.07 = 0.29.
				for(int i1 = 0; i1 < partyAttr.Length; i1++)
				{
			
				Texture tex = partyAttr[i1].texture;
				
				// The source region is a 69×23 strip starting 20 pixels into the sprite. Dividing
				// by the texture size gives UV space: on a 69×69 texture that is y = 20/69 ≈ 0.29
				// and height 23/69 ≈ 0.33. The 1.2 factor enlarges the sampled region to 1.2 ×
				// 0.33 ≈ 0.4, so the strip shows a little more than its nominal size.
				Rect rect2 = new Rect(0, 20, 69, 23);
				
				Rect drawRect2 = new Rect(rect2.x/tex.width, rect2.y/tex.height, (rect2.width/tex.width)*1.2f, (rect2.height/tex.height)*1.2f);
				
				
			// monsterInfoMat is one shared material. A null palette switches it to a hue cycle:
			// PingPong(time × 0.18, 1) sweeps hue from 0 to 1 and back, about 5.6 seconds each
			// way. Otherwise the palette is bound and the tint reset to white. Whatever is set
			// here stays on the material for later draws.
			if(partyPal[i1] == null){
				monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
			} else {
				monsterInfoMat.SetTexture("_Palette", partyPal[i1]);
				monsterInfoMat.SetColor("_Color", Color.white);
				}
						
				// Drawing order per slot: background frame, monster strip, health bar background,
				// health fill, then the hudOWPartyPanel[1] overlay. The overlay uses panel 0's
				// size so it lines up over everything beneath it.
				GUI.DrawTexture(new Rect(Screen.width*0.88f, Screen.height*(0.15f+((float)i1*0.07f)), GetDrawRatioWidth(hudOWPartyPanel[0].texture.width)*Screen.width, GetDrawRatioHeight(hudOWPartyPanel[0].texture.height)*Screen.height), hudOWPartyPanel[0].texture);
				DrawWithMaterial(new Rect(Screen.width*0.88f, Screen.height*(0.15f+((float)i1*0.07f)), GetDrawRatioWidth(rect2.width)*Screen.width, GetDrawRatioHeight(rect2.height)*Screen.height), tex, drawRect2, 0, 0, 0, 0, monsterInfoMat);
				
				
				// Health fraction is current HP over original HP, both cast to float. For 30 of 40
				// it gives 0.75. An original HP of 0 produces Infinity or NaN rather than an
				// exception, because this is float division.
				float healthScaler = (float)((float)partyHP[i1]/(float)partyOHP[i1]);
				
				GUI.DrawTexture(new Rect(Screen.width*0.886f, Screen.height*(0.162f+((float)i1*0.07f)), Screen.width*(0.074f*1), Screen.height*(0.027f)), colorBars[4]);
				// The fill is the full bar width of 7.4% scaled by the fraction, drawn over the
				// colorBars[4] background. At 0.75 the fill spans 0.0555 of the screen width.
				GUI.DrawTexture(new Rect(Screen.width*0.886f, Screen.height*(0.162f+((float)i1*0.07f)), Screen.width*(0.074f*healthScaler), Screen.height*(0.027f)), colorBars[0]);
				
				GUI.DrawTexture(new Rect(Screen.width*0.88f, Screen.height*(0.15f+((float)i1*0.07f)), GetDrawRatioWidth(hudOWPartyPanel[0].texture.width)*Screen.width, GetDrawRatioHeight(hudOWPartyPanel[0].texture.height)*Screen.height), hudOWPartyPanel[1].texture);
			}
			}
			}
		}
		// OW Monster Menu
		if(showOWMonsterOptions){
			// The option frame is picked from how much of menuDelayCount remains. Above 0.8 it is
			// 0, above 0.5 it is 1, above 0.2 it is 2, and at 0.2 or below it falls back to 0.
			int optHold = 0;
			if(menuDelayCount > 0.2f){ optHold = 2; } if(menuDelayCount > 0.5f){ optHold = 1; } if(menuDelayCount > 0.8f){ optHold = 0; }
			
			GUI.DrawTexture(new Rect(0, 0, 50, 20), OWMonsterOptions[optHold]);
			
			// On any call where the select button is not reported as pressed, the menu closes at
			// once and acts on the frame chosen above.
			if(!global.GetComponent<scriptInputManager>().OnButtonDown("select")){
				showOWMonsterOptions = false;
				// Follow or free
				if(optHold == 0){
					// Only option 0 does anything here. FindGameObjectWithTag returns null when no
					// object carries the FollowMonster1 tag, and the component lookup on the next
					// line then throws.
					GameObject followmonster = GameObject.FindGameObjectWithTag("FollowMonster1");
					
					// Toggles the follower's state: one that reports GetFree is told to Chill, any
					// other is told to ReFollow.
					if(followmonster.GetComponent<scriptFollowMonster>().GetFree()){
						followmonster.GetComponent<scriptFollowMonster>().Chill();
					} else {
						followmonster.GetComponent<scriptFollowMonster>().ReFollow();
					}
				}
			}
		}
		
		
		// Settings Menu
		if(showSettings && !toggleButtonBind){
			
			// Settings page. GUI.color is saved first and restored at the end of the block,
			// because labels inside switch between grey and white.
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(displaySettings)*Screen.width, GetDrawRatioHeight(displaySettings)*Screen.height), displaySettings);
			
			Color backGround1 = GUI.color;
			GUI.color = Color.grey;
			// The page title is centred inside its box, then alignment goes back to UpperLeft.
			// chosenStyle is the shared skin, so leaving it centred would affect every later
			// label.
			chosenStyle.label.alignment = TextAnchor.UpperCenter;
			GUI.Label(new Rect(Screen.width * 0.16f, Screen.height * 0.19f, Screen.width * 0.3f, Screen.height * 0.2f), showSettingsText0[menuCount]);
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			// The page-switch arrows wrap the title only while subMenuCount is 0, meaning the
			// cursor is on the page selector rather than on a row.
			if(subMenuCount == 0){ GUI.Label(new Rect(Screen.width * 0.16f, Screen.height * 0.19f, Screen.width * 0.4f, Screen.height * 0.2f), "<          >"); }
			
			GUI.Label(new Rect(Screen.width * 0.79f, Screen.height * 0.045f, Screen.width * 0.25f, Screen.height * 0.2f), "v" + game_version);			
			// Play time is shown in minutes with two decimals. For playTime = 754 seconds it
			// prints "time:12.57".
			GUI.Label(new Rect(Screen.width * 0.7f, Screen.height * 0.13f, Screen.width * 0.5f, Screen.height * 0.2f), "time:" + (playTime/60f).ToString("F2"));
			
			GUI.color = Color.white;
			
			// This help text is drawn in white on every settings page, whatever menuCount is.
			GUI.Label(new Rect(Screen.width * 0.645f, Screen.height * 0.33f, Screen.width * 0.35f, Screen.height * 0.5f), "Splits experience gained during battles or scouting across the entire team.");
			
			
			GUI.color = Color.grey;
			// Row cursor. Row n (subMenuCount n, starting at 1) sits at 0.33 + 0.095 × (n − 1) of
			// the height, so row 3 lands at 0.52, matching the third option label.
			if(subMenuCount > 0){
				GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * (0.33f + (0.095f * (subMenuCount-1))), Screen.width * 0.25f, Screen.height * 0.2f), ">");
			}
			
			// menuCount picks the page: 0 general, 1 display, 2 noise, 3 and 4 game-rule pages
			// read from scriptDifficulties. Any other value draws only the common header.
			switch (menuCount) {
				// General
				case 0:
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.33f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText1[0]);
					// Boolean options print "< On >" or "< Off >" in the value column at 43% of
					// the width. The arrows hint that left and right change the value.
					if(partyExpShare == true){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.33f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.33f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.425f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText1[1]);
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.52f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText1[2]);
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.615f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText1[3]);
					break;
				// Display
				case 1:
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.33f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText2[0]);
					GUI.Label(new Rect(Screen.width * 0.26f, Screen.height * 0.33f, Screen.width * 0.35f, Screen.height * 0.2f), "<          >");
					// showSettingsResolutionsIndex must stay inside showSettingsResolutions; the
					// label shows that entry between the arrows.
					GUI.Label(new Rect(Screen.width * 0.28f, Screen.height * 0.33f, Screen.width * 0.25f, Screen.height * 0.2f), showSettingsResolutions[showSettingsResolutionsIndex]);
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.425f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText2[1]);
					if(showScanline == true){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.425f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.425f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.52f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText2[2]);
					if(showHUDClock == true){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.52f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.52f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.615f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText2[3]);
					if(showHUDInventory == true){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.615f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.615f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.71f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText2[4]);
					if(showHUDParty == true){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.71f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.71f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					break;
				// Noise
				case 2:
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.33f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText3[0]);
					// Each audio row draws a full-width bar and then a second bar scaled by
					// GetAudioLimit. For a limit of 0.5 the second bar is 9% of the screen width.
					GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.33f, Screen.width * 0.18f*1, Screen.height * 0.049f), colorBars[3]);
					GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.33f, Screen.width * 0.18f*GetComponent<scriptJukebox>().GetAudioLimit(), Screen.height * 0.049f), colorBars[3]);
					
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.425f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText3[1]);
					GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.425f, Screen.width * 0.18f*1, Screen.height * 0.049f), colorBars[3]);
					GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.425f, Screen.width * 0.18f*GetComponent<scriptJukebox>().GetAudioLimit(), Screen.height * 0.049f), colorBars[3]);
					
					break;
				case 3:
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.33f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText4[0]);
					// Each scriptDifficulties field reads as two-state on this page: 0 shows the
					// first entry of its label array, and any other value shows the second.
					if(GetComponent<scriptDifficulties>().tamerAI == 0){
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.33f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsAIMode[0] + " >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.33f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsAIMode[1] + " >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.425f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText4[1]);
					if(GetComponent<scriptDifficulties>().itemLoss == 0){
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.425f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsLossMode[0] + " >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.425f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsLossMode[1] + " >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.52f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText4[2]);
					if(GetComponent<scriptDifficulties>().healingCost == 0){
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.52f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsHealingMode[0] + " >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.52f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsHealingMode[1] + " >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.615f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText4[3]);
					if(GetComponent<scriptDifficulties>().levellingMode == 0){
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.615f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsLevelMode[0] + " >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.615f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsLevelMode[1] + " >");
					}
		
		
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.705f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText4[4]);
					if(GetComponent<scriptDifficulties>().fleeChance == 0){
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.705f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsFleeMode[0] + " >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.705f, Screen.width * 0.5f, Screen.height * 0.2f), "< " + showSettingsFleeMode[1] + " >");
					}
					break;
				case 4:
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.33f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText5[0]);
					// On this page a stored 0 displays as On and any other value as Off.
					if(GetComponent<scriptDifficulties>().randomizeStarter == 0){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.33f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.33f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.425f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText5[1]);
					if(GetComponent<scriptDifficulties>().randomizeColors == 0){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.425f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.425f, Screen.width * 0.25f, Screen.height * 0.2f), "< Off >");
					}
					
					GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * 0.52f, Screen.width * 0.9f, Screen.height * 0.2f), showSettingsText5[2]);
					if(GetComponent<scriptDifficulties>().randomizeTypes == 0){
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.52f, Screen.width * 0.25f, Screen.height * 0.2f), "< On >");
					} else {
						GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.52f, Screen.width * 0.52f, Screen.height * 0.2f), "< Off >");
					}
					break;
				default:
					break;
			}
			
			// Restores the colour saved at the start of the settings block.
			GUI.color = backGround1;
		}
		
		// Area Title
		
		if(showAreaTitle){
			Color backGround2 = GUI.color;
			
			// Area title fade by remaining time. Above 3.7 or below 0.3 the alpha is 0.2; in
			// 3.5–3.7 or 0.3–0.5 it is 0.5; otherwise 1. For example 3.6 gives 0.5, 2.0 gives 1,
			// and 0.1 gives 0.2.
			if(areaTitleCount > 3.5f || areaTitleCount < 0.5f){
				backGround2.a = 0.5f;
				if(areaTitleCount > 3.7f || areaTitleCount < 0.3f){
					backGround2.a = 0.2f;
				}
			} else {
				backGround2.a = 1f;
			}
			
			GUI.color = backGround2;
			GUI.DrawTexture(new Rect(Screen.width * 0.27f, Screen.height * 0.84f, GetDrawRatioWidth(areaTitle)*Screen.width, GetDrawRatioHeight(areaTitle)*Screen.height), areaTitle);
			chosenStyle.label.alignment = TextAnchor.MiddleCenter;
			
			// The colour saved here already carries the fade alpha. The black name text below uses
			// full black, and the restore afterwards brings the faded colour back.
			Color backGround1 = GUI.color;
			GUI.color = Color.black;
			GUI.Label(new Rect(Screen.width * 0.2f, Screen.height * 0.81f, Screen.width * 0.6f, Screen.height * 0.2f), areaTitleName);
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			
			GUI.color = backGround1;
			// The title counts down by real time and hides once the count goes below zero.
			areaTitleCount -= Time.deltaTime;
			if(areaTitleCount < 0){ showAreaTitle = false; }
		}
		
		if(showToolTip){
			// The popup is anchored to the player. It takes the world point 0.75 left and 1.9
			// below the player and converts it to screen coordinates with the camera from
			// scriptScreenEffects.
			Vector3 coord = GetComponent<scriptScreenEffects>().mainCamera.GetComponent<Camera>().WorldToScreenPoint(player.transform.position + new Vector3(-0.75f, -1.9f, 0));
			
			GUI.DrawTexture(new Rect(coord.x, coord.y, GetDrawRatioWidth(toolTipPopup[toolTipPopupInd].texture.width)*Screen.width, GetDrawRatioHeight(toolTipPopup[toolTipPopupInd].texture.height)*Screen.height), toolTipPopup[toolTipPopupInd].texture);
			// Blinking sprite
			if(Mathf.Abs(coolDown) % 2 > 1){
				GUI.DrawTexture(new Rect(Screen.width * 0.453f, Screen.height * 0.305f, GetDrawRatioWidth(showToolTipSpr.texture.width)*Screen.width, GetDrawRatioHeight(showToolTipSpr.texture.height)*Screen.height), showToolTipSpr.texture);
			}
		}
		
		// Draw Message Menu Background
		DrawMenuSquare(0);
		
		// OW Menu
		
		
		if(showOWMenu){
			// Over-world menu. fadeHold runs from 0 to 1 while opening and back to 0 while
			// closing. It drives the alpha and the slide-in of the icons.
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			
			float offsetCoord = (float)((float)menuCount * 0.2f);
			
			// At three units per second, a fade from 0 to 1 takes about a third of a second.
			if(fadeHold < 1 && !closing){
				fadeHold += Time.deltaTime * 3f;
			}
			
			if(fadeHold > 0 && closing){
				fadeHold -= Time.deltaTime * 3f;
			}
			
			// When the closing fade reaches zero, the cancel sound plays, the menu is hidden,
			// closing is cleared, and the player is released with Free. All four happen on the
			// same call.
			if(fadeHold <= 0 && closing){
				global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
				showOWMenu = false;
				closing = false;
				player.GetComponent<scriptOWPlayer>().Free();
			}
			
			// The wallet label is drawn before the alpha is applied, so it stays fully opaque
			// during the fade.
			GUI.Label(new Rect(0, 0, Screen.width*0.2f, Screen.height*0.1f), "$" + GetComponent<scriptFinances>().wallet.ToString());
			
			// Set Alpha
			Color backGround1 = GUI.color;
			// The alpha is multiplied rather than set, so any transparency already on GUI.color is
			// kept.
			backGround1.a *= fadeHold;
			
			GUI.color = backGround1;
			
			GUI.DrawTexture(new Rect(Screen.width * 0.03f, Screen.height * 0f, GetDrawRatioWidth(mmIcons[11])*Screen.width, GetDrawRatioHeight(mmIcons[11])*Screen.height), mmIcons[11]);
			
			chosenStyle.label.alignment = TextAnchor.MiddleCenter;
			// The option description uses a fixed orange tint carrying the same fade alpha, so it
			// fades with the icons.
			GUI.color = new Color(0.8f, 0.48f, 0.1f, backGround1.a);
			GUI.Label(new Rect(Screen.width * 0.29f, Screen.height * 0.1f, Screen.width * 0.4f, Screen.height * 0.1f), showOWMenuOptsDescrip[menuCount]);
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			
			
			GUI.color = backGround1;
			for(int i1 = 0; i1 < showOWMenuOpts.Length; i1++){
				// Five icons per row. Index 7 sits in column 7 % 5 = 2 and row 7 / 5 = 1: x =
				// 0.135 + 0.30 = 0.435, y = 0.21 + 0.26 = 0.47 before the slide adjustment.
				float offsetX = 0.135f + (0.15f * (float)(i1 % 5));
				float offsetY = 0.21f + (Mathf.FloorToInt((float)(i1/5)) * 0.26f);
				
				// While fading, each icon is lifted by column × 0.025 × (1 − fadeHold). At
				// fadeHold 0.5 the column 4 icon rises 0.05, and at 1 every offset is zero.
				offsetY -= (float)(i1 % 5) * (0.025f * (1 - fadeHold));
				
				
				// Every icon uses mmIcons[0]'s size. showOWMenuOpts holds indexes into mmIcons,
				// and entry 11 is the panel background drawn above.
				GUI.DrawTexture(new Rect(Screen.width * (offsetX), Screen.height * (offsetY), GetDrawRatioWidth(mmIcons[0])*Screen.width, GetDrawRatioHeight(mmIcons[0])*Screen.height), mmIcons[showOWMenuOpts[i1]]);
				
				if(i1 == menuCount){
					
					Vector2 monHandTarget = new Vector2(offsetX + 0.04f, offsetY + 0.1f);

					// Vector2.zero marks an unplaced hand. On its first use the hand snaps to the
					// target instead of sliding in from the corner.
					if(moveHandPos == Vector2.zero){
						moveHandPos = monHandTarget;
					} else {
						// After that, the hand glides toward the selected icon at 2 screen
						// fractions per second.
						moveHandPos = Vector2.MoveTowards(moveHandPos, monHandTarget, 2f * Time.deltaTime);
					}
					GUI.DrawTexture(new Rect(Screen.width * moveHandPos.x, Screen.height * moveHandPos.y, GetDrawRatioWidth(monMoveHand[0].texture)*Screen.width, GetDrawRatioHeight(monMoveHand[0].texture)*Screen.height), monMoveHand[0].texture);
					
				}
			}
			
			// Sets GUI.color alpha back to 1, so blocks after the menu are not drawn faded.
			backGround1 = GUI.color;
			backGround1.a = 1;
			
			GUI.color = backGround1;
		}
		
		if(showTutorialMenu){
			
			// The tutorial background and heading are drawn for every topic. menuCount chooses the
			// topic and subMenuCount the page within it.
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(showTutorialImages[0].texture)*Screen.width, GetDrawRatioHeight(showTutorialImages[0].texture)*Screen.height), showTutorialImages[0].texture);
			
			GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.01f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialTexts[0]);
			
			switch (menuCount) {
				case 0:
					
					// Topic list of four buttons. The one matching tempCount is pushed 5% of the
					// width to the right as the highlight, and its caption comes from
					// showTutorialTexts at index + 1.
					for(int i1 = 0; i1 < 4; i1++)
					{
						
						float offsetCoord = 0f;
						
						if(i1 == tempCount){ offsetCoord = 0.05f; }
					
						GUI.DrawTexture(new Rect(Screen.width*(0.01f+offsetCoord), Screen.height*(0.17f+(i1*0.18f)), GetDrawRatioWidth(islandButton0.texture)*Screen.width, GetDrawRatioHeight(islandButton0.texture)*Screen.height), islandButton0.texture);
						
						Color backGround1 = GUI.color;
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*(0.06f+offsetCoord), Screen.height*(0.22f+(i1*0.18f)), Screen.width*0.48f, Screen.height*0.8f), showTutorialTexts[i1+1]);
						GUI.color = backGround1;
					}
					
					break;
				case 1:
				
					// Taming pages 0–2. Pages 1 and 2 share showTutorialImages[2]; the text index
					// skips 2, using entries 0, 1, 3, 4 and 5.
					switch (subMenuCount) {
						case 0:
							
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialTamingTxt[0]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.5f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialTamingTxt[1]);
							
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[1].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[1].texture.height)), showTutorialImages[1].texture);
						
							break;
						case 1:
							
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialTamingTxt[3]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.8f, Screen.width * 0.9f, Screen.height * 0.8f), showTutorialTamingTxt[4]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[2].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[2].texture.height)), showTutorialImages[2].texture);
							break;
						case 2:
							
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialTamingTxt[5]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[2].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[2].texture.height)), showTutorialImages[2].texture);
							break;
						default:
							break;
					}
					
					// The ">" next-page button is shown only while more pages remain. The break
					// inside the if leaves the menuCount switch early, and the break after it
					// covers the other path.
					if(subMenuCount < 2){
						GUI.DrawTexture(new Rect(Screen.width*0.9f, Screen.height*0.9f, GetDrawRatioWidth(islandButton0.texture)*Screen.width, GetDrawRatioHeight(islandButton0.texture)*Screen.height), islandButton0.texture);
							
						Color backGround1 = GUI.color;
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*0.94f, Screen.height*0.93f, Screen.width*0.48f, Screen.height*0.8f), ">");
						GUI.color = backGround1;
						break;
					}
					break;
				case 2:
					
					switch (subMenuCount) {
						case 0:
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBattleTxt[0]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.53f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBattleTxt[1]);
							
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[3].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[3].texture.height)), showTutorialImages[3].texture);
						
							break;
						case 1:
							// Exclamation marks in this text act as line-break markers and are
							// turned into newlines before drawing.
							string showTutorialBattleTxtFormat = showTutorialBattleTxt[4].Replace("!", "\n");
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.72f, Screen.height * 0.8f), showTutorialBattleTxtFormat);
							
							GUI.DrawTexture(new Rect(Screen.width * 0.56f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[4].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[4].texture.height)), showTutorialImages[4].texture);
						
							break;
						case 2:
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.65f, Screen.height * 0.8f), showTutorialBattleTxt[5]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[4].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[4].texture.height)), showTutorialImages[4].texture);
							break;
						case 3:
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.65f, Screen.height * 0.8f), showTutorialBattleTxt[6]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[4].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[4].texture.height)), showTutorialImages[4].texture);
							break;
						default:
							break;
					}
					
					// Battle has four pages, 0–3, so its next-page button shows while subMenuCount
					// is below 3.
					if(subMenuCount < 3){
						GUI.DrawTexture(new Rect(Screen.width*0.9f, Screen.height*0.9f, GetDrawRatioWidth(islandButton0.texture)*Screen.width, GetDrawRatioHeight(islandButton0.texture)*Screen.height), islandButton0.texture);
							
						Color backGround1 = GUI.color;
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*0.94f, Screen.height*0.93f, Screen.width*0.48f, Screen.height*0.8f), ">");
						GUI.color = backGround1;
						break;
					}
					
					break;
				case 3:
				
				switch (subMenuCount) {
						case 0:
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialSynergyTxt[0]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.62f, Screen.width * 0.8f, Screen.height * 0.8f), showTutorialSynergyTxt[1]);
							
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[5].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[5].texture.height)), showTutorialImages[5].texture);
						
							break;
						case 1:
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialSynergyTxt[2]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.62f, Screen.width * 0.8f, Screen.height * 0.8f), showTutorialSynergyTxt[3]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[5].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[5].texture.height)), showTutorialImages[5].texture);
							break;
						case 2:
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialSynergyTxt[4]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[5].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[5].texture.height)), showTutorialImages[5].texture);
							break;
						default:
							break;
					}
					
					// Synergy has three pages, so the next button shows only on pages 0 and 1.
					if(subMenuCount < 2){
						GUI.DrawTexture(new Rect(Screen.width*0.9f, Screen.height*0.9f, GetDrawRatioWidth(islandButton0.texture)*Screen.width, GetDrawRatioHeight(islandButton0.texture)*Screen.height), islandButton0.texture);
							
						Color backGround1 = GUI.color;
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*0.94f, Screen.height*0.93f, Screen.width*0.48f, Screen.height*0.8f), ">");
						GUI.color = backGround1;
						break;
					}
					
					break;
				case 4:
				
					switch (subMenuCount) {
						case 0:
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBreedingTxt[0]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.6f, Screen.width * 0.9f, Screen.height * 0.8f), showTutorialBreedingTxt[1]);
							
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.14f, Screen.width * GetDrawRatioWidth(showTutorialImages[6].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[6].texture.height)), showTutorialImages[6].texture);
						
							break;
						case 1:
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBreedingTxt[2]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.52f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBreedingTxt[3]);
								
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.13f, Screen.width * GetDrawRatioWidth(showTutorialImages[7].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[7].texture.height)), showTutorialImages[7].texture);
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.56f, Screen.width * GetDrawRatioWidth(showTutorialImages[8].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[8].texture.height)), showTutorialImages[8].texture);
							break;
						case 2:
						
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.16f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBreedingTxt[4]);
							GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.45f, Screen.width * 0.48f, Screen.height * 0.8f), showTutorialBreedingTxt[5]);
						
							GUI.DrawTexture(new Rect(Screen.width * 0.5f, Screen.height * 0.13f, Screen.width * GetDrawRatioWidth(showTutorialImages[9].texture.width), Screen.height * GetDrawRatioHeight(showTutorialImages[9].texture.height)), showTutorialImages[9].texture);
							break;
						default:
							break;
					}
					
					// Breeding also has three pages. Unlike the other topics, this branch has no
					// break inside the if and falls to the break that follows.
					if(subMenuCount < 2){
						GUI.DrawTexture(new Rect(Screen.width*0.9f, Screen.height*0.9f, GetDrawRatioWidth(islandButton0.texture)*Screen.width, GetDrawRatioHeight(islandButton0.texture)*Screen.height), islandButton0.texture);
							
						Color backGround1 = GUI.color;
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*0.94f, Screen.height*0.93f, Screen.width*0.48f, Screen.height*0.8f), ">");
						GUI.color = backGround1;
					}
					
					break;
				default:
					break;
			}
			
						
		}
		
		// Fusion Menu
		if(showFusionMenu){
			// The fusion screen draws only when no fusion result is pending and the party picker
			// is closed. Otherwise the naming hand-off in the else branch runs instead.
			if(!waitForFusion && !showPartyMonsterSelect){
				GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(merrylMenuBG[0].texture)*Screen.width, GetDrawRatioHeight(fusionMenuBG[0].texture)*Screen.height), fusionMenuBG[0].texture);
			
				GUI.DrawTexture(new Rect(Screen.width*0.695f, Screen.height*0.12f, GetDrawRatioWidth(fusionMenuFaces[0].texture.width)*Screen.width, GetDrawRatioHeight(fusionMenuFaces[0].texture.height)*Screen.height), fusionMenuFaces[0].texture);
		
				// General Menu
				if(monSubMenu && !monSubMenu2 && !monSubMenu3 && !monSubMenu4 && showMerrylMenu){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[0]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.14f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[1]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.23f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[2]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.31f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[3]);
					// canHiTemp decides whether option 4 is listed. Without it, option 5 moves up
					// to the fifth row, so the visible rows no longer match array indexes.
					if(canHiTemp){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.40f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[4]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.49f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[5]);
					} else {
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.40f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[5]);
					}
					
					// The cursor steps 9% of the height per row: subMenuCount 3 puts it at 0.05 +
					// 0.27 = 0.32.
					GUI.Label(new Rect(Screen.width * 0.015f, Screen.height * (0.050f+(float)((float)subMenuCount*0.09f)), Screen.width * 0.92f, Screen.height * 0.278f), ">");
				}
				// Rename
				if(monSubMenu2 && !monSubMenu3 && !monSubMenu4 && showMerrylMenu){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[0]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.14f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[1]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.23f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[2]);
					
					GUI.Label(new Rect(Screen.width * 0.015f, Screen.height * (0.050f+(float)((float)subMenuCount*0.09f)), Screen.width * 0.92f, Screen.height * 0.278f), ">");
				}
				// Chromosome Select
				if(monSubMenu4){
					// subMenuCount doubles as the chromosome index here and must stay inside the
					// array GetChromosomeNames returns.
					GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.92f, Screen.height * 0.278f), "< " + global.GetComponent<scriptMonsters>().GetChromosomeNames()[subMenuCount] + " >");
				}
				
				// Party picking for a fusion slot. selecting chooses slot 0 or slot 1.
				// GetPartySelect is polled on each call: −1 keeps waiting, −9 takes the cancel
				// path, and any other value is used as a party index.
				if(waitOnPartyMonsterSelect == true){
							
					if(selecting == 0){
						int tempHold = GetPartySelect();
						
						if(tempHold != -1){
							// Cancel restores the choice boxes and both monster boxes. It sets a
							// 0.3 second delay so the same press does not trigger another menu
							// action.
							if(tempHold == -9){
								menuDelayCount = 0.3f;
								waitOnPartyMonsterSelect = false;
								for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
								{
									textBoxMiscChoices[i1].SetActive(true);
								}
								miscMonsterBoxes[0].SetActive(true);
								miscMonsterBoxes[1].SetActive(true);
							} else {
								// Both arrays are fetched before any change, and the chosen id is
								// written into the fusion slot before RemoveFromParty runs.
								int[] fusionHold = GetComponent<scriptMonsters>().GetFusionMonsters();
								int[] partyHold = GetComponent<scriptMonsters>().GetPartyMonsters();
								
								// A value of −1 marks an empty slot. The chosen monster fills it,
								// the slots are saved with SetFusionMonsters, and the monster
								// leaves the party.
								if(fusionHold[0] == -1){
									fusionHold[0] = partyHold[tempHold];
									
									GetComponent<scriptMonsters>().SetFusionMonsters(fusionHold);
									
									waitOnPartyMonsterSelect = false;
									
									subMenuCount = 0;
									GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
									
									// The prompt text is looked up by key through KeyToText and
									// written into the current message line.
									message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000571");
									miscMonsterBoxes[0].GetComponent<scriptFarmButton>().SetMonster(partyHold[tempHold]);
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
									monSubMenu = false;
									menuDelayCount = 0.3f;
								} else {
									// Slot already filled: the previous occupant goes back to the
									// party with AddToParty, and the chosen monster takes its
									// place in fusionHold.
									int tempHold0 = fusionHold[0];
									fusionHold[0] = partyHold[tempHold];
									
									GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
									global.GetComponent<scriptMonsters>().AddToParty(tempHold0);
									
									message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000571");
									
									miscMonsterBoxes[0].GetComponent<scriptFarmButton>().SetMonster(partyHold[tempHold]);
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
									
									waitOnPartyMonsterSelect = false;
									
									monSubMenu = false;
									subMenuCount = 0;
									menuDelayCount = 0.3f;
								}
							}
							// Runs after any result other than −1, so the general menu closes
							// whether the pick was made or cancelled.
							monSubMenu = false;
						}
					}
					
					// The same flow for slot 1, using its own prompt key and miscMonsterBoxes[1].
					if(selecting == 1){
						int tempHold = GetPartySelect();
						
						if(tempHold != -1){
							if(tempHold == -9){
								waitOnPartyMonsterSelect = false;
								menuDelayCount = 0.3f;
								for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
								{
									textBoxMiscChoices[i1].SetActive(true);
								}
								miscMonsterBoxes[0].SetActive(true);
								miscMonsterBoxes[1].SetActive(true);
							} else {
								int[] fusionHold = GetComponent<scriptMonsters>().GetFusionMonsters();
								int[] partyHold = GetComponent<scriptMonsters>().GetPartyMonsters();
								
								if(fusionHold[1] == -1){
									fusionHold[1] = partyHold[tempHold];
									
									GetComponent<scriptMonsters>().SetFusionMonsters(fusionHold);
									waitOnPartyMonsterSelect = false;
									
									subMenuCount = 0;
									GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
									
									message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000574");
									miscMonsterBoxes[1].GetComponent<scriptFarmButton>().SetMonster(partyHold[tempHold]);
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
									monSubMenu = false;
									menuDelayCount = 0.3f;
								} else {
									int tempHold0 = fusionHold[1];
									fusionHold[1] = partyHold[tempHold];
									
									GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
									global.GetComponent<scriptMonsters>().AddToParty(tempHold0);
									
									message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000574");
									waitOnPartyMonsterSelect = false;
									miscMonsterBoxes[1].GetComponent<scriptFarmButton>().SetMonster(partyHold[tempHold]);
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
									monSubMenu = false;
									subMenuCount = 0;
									menuDelayCount = 0.3f;
								}
							}
						}
					}
				}
				
				// The message line is hidden while the code-entry sub-menu is open.
				if(!monSubMenu3){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.82f, Screen.width * 0.92f, Screen.height * 0.278f), message[messageIndex]);
				}
			} else {
				// Naming after the fusion
				if(menuDelayCount > 0 && menuDelayCount < 0.1f && waitForFusion){
					entry = string.Empty;
					entryDone = true;
				}
				
				// Finishing a fusion clears the pending flags, hides the arena, and records the
				// new monster in the notebook. It then clears fusion slot 2, resets the camera,
				// and restores the selection boxes.
				if(entryDone && waitForFusion){
					waitForFusion = false;
					alreadyFused = false;
					fusionArena.SetActive(false);
					
					scriptMonsters monsterData = global.GetComponent<scriptMonsters>();
					// The newest monster is taken to be the last entry: index nicknames.Length − 1
					// is used for both the sprite and the palette arrays.
					global.GetComponent<scriptNotebook>().RegisterMonster(monsterData.sprites[monsterData.nicknames.Length-1], monsterData.palettes[monsterData.nicknames.Length-1], entry);
					
					int[] fusionHold = GetComponent<scriptMonsters>().GetFusionMonsters();
					// Slot 2 of the fusion array is set back to −1, the empty marker, and saved.
					fusionHold[2] = -1;
					GetComponent<scriptMonsters>().SetFusionMonsters(fusionHold);
					
					global.GetComponent<scriptScreenEffects>().CameraReset();
					miscMonsterBoxes[0].SetActive(true);
					miscMonsterBoxes[1].SetActive(true);
					for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
					{
						textBoxMiscChoices[i1].SetActive(true);
					}
				}
			}
		}
		
		// Breeding Menu
		if(showMerrylMenu && !showFarmMonsterSelect){
			if(!waitForFusion && !showPartyMonsterSelect){
				GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(merrylMenuBG[0].texture)*Screen.width, GetDrawRatioHeight(merrylMenuBG[0].texture)*Screen.height), merrylMenuBG[0].texture);
				GUI.DrawTexture(new Rect(Screen.width*0.01f, Screen.height*0.14f, GetDrawRatioWidth(merrylFaces[0].texture.width)*Screen.width, GetDrawRatioHeight(merrylFaces[0].texture.height)*Screen.height), merrylFaces[reactionId].texture);
				
				// When the net egg icon is shown, monster box 0 is deactivated so the egg takes
				// its place. In all other cases box 0 is turned back on each call.
				if(showMerrylMenuNetEggIcon){
					miscMonsterBoxes[0].SetActive(false);
					GUI.DrawTexture(new Rect(Screen.width * 0.37f, Screen.height * 0.6f, Screen.width * GetDrawRatioWidth(netEggIcon.texture.width), Screen.width * GetDrawRatioWidth(netEggIcon.texture.height)), netEggIcon.texture);
				} else {
					miscMonsterBoxes[0].SetActive(true);
				}
				
				// General Menu
				if(monSubMenu && !monSubMenu2 && !monSubMenu3 && !monSubMenu4 && showMerrylMenu){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[0]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.14f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[1]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.23f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[2]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.31f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[3]);
					if(canHiTemp){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.40f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[4]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.49f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[5]);
					} else {
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.40f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt1[5]);
					}
					
					GUI.Label(new Rect(Screen.width * 0.015f, Screen.height * (0.050f+(float)((float)subMenuCount*0.09f)), Screen.width * 0.92f, Screen.height * 0.278f), ">");
					
					if(waitOnPartyMonsterSelect == true){
						
						if(selecting == 0){
							int tempHold = GetPartySelect();
							
							if(tempHold != -1){
								if(tempHold == -9){
									menuDelayCount = 0.3f;
									waitOnPartyMonsterSelect = false;
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
								} else {
									int[] breedingHold = GetComponent<scriptMonsters>().GetBreedingMonsters();
									int[] partyHold = GetComponent<scriptMonsters>().GetPartyMonsters();
									
									if(breedingHold[0] == -1){
										breedingHold[0] = partyHold[tempHold];
										
										GetComponent<scriptMonsters>().SetBreedingMonsters(breedingHold);
										
										waitOnPartyMonsterSelect = false;
										
										subMenuCount = 0;
										GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
										
										message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000571");
										// The box displays breedingHold[0], which by this point
										// holds the monster just taken from the party.
										miscMonsterBoxes[0].GetComponent<scriptFarmButton>().SetMonster(breedingHold[0]);
										for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
										{
											textBoxMiscChoices[i1].SetActive(true);
										}
										miscMonsterBoxes[0].SetActive(true);
										miscMonsterBoxes[1].SetActive(true);
										monSubMenu = false;
										menuDelayCount = 0.3f;
									} else {
										// Swap case: the previous breeding monster returns to the
										// party and the new pick takes slot 0.
										int tempHold0 = breedingHold[0];
										breedingHold[0] = partyHold[tempHold];
										
										GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
										global.GetComponent<scriptMonsters>().AddToParty(tempHold0);
										
										message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000571");
										
										miscMonsterBoxes[0].GetComponent<scriptFarmButton>().SetMonster(breedingHold[0]);
										for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
										{
											textBoxMiscChoices[i1].SetActive(true);
										}
										miscMonsterBoxes[0].SetActive(true);
										miscMonsterBoxes[1].SetActive(true);
										
										waitOnPartyMonsterSelect = false;
										
										monSubMenu = false;
										subMenuCount = 0;
										menuDelayCount = 0.3f;
									}
								}
								monSubMenu = false;
							}
						}
						
						// Slot 1 mirrors slot 0, with its own prompt key and miscMonsterBoxes[1].
						if(selecting == 1){
							int tempHold = GetPartySelect();
							
							if(tempHold != -1){
								if(tempHold == -9){
									waitOnPartyMonsterSelect = false;
									menuDelayCount = 0.3f;
									for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
									{
										textBoxMiscChoices[i1].SetActive(true);
									}
									miscMonsterBoxes[0].SetActive(true);
									miscMonsterBoxes[1].SetActive(true);
								} else {
									int[] breedingHold = GetComponent<scriptMonsters>().GetBreedingMonsters();
									int[] partyHold = GetComponent<scriptMonsters>().GetPartyMonsters();
									
									if(breedingHold[1] == -1){
										breedingHold[1] = partyHold[tempHold];
										
										GetComponent<scriptMonsters>().SetBreedingMonsters(breedingHold);
										waitOnPartyMonsterSelect = false;
										
										subMenuCount = 0;
										GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
										
										message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000574");
										miscMonsterBoxes[1].GetComponent<scriptFarmButton>().SetMonster(breedingHold[1]);
										for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
										{
											textBoxMiscChoices[i1].SetActive(true);
										}
										miscMonsterBoxes[0].SetActive(true);
										miscMonsterBoxes[1].SetActive(true);
										monSubMenu = false;
										menuDelayCount = 0.3f;
									} else {
										int tempHold0 = breedingHold[1];
										breedingHold[1] = partyHold[tempHold];
										
										GetComponent<scriptMonsters>().RemoveFromParty(tempHold);
										global.GetComponent<scriptMonsters>().AddToParty(tempHold0);
										
										message[messageIndex] = global.GetComponent<scriptNPCData>().KeyToText("?000574");
										waitOnPartyMonsterSelect = false;
										miscMonsterBoxes[1].GetComponent<scriptFarmButton>().SetMonster(breedingHold[1]);
										for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
										{
											textBoxMiscChoices[i1].SetActive(true);
										}
										miscMonsterBoxes[0].SetActive(true);
										miscMonsterBoxes[1].SetActive(true);
										monSubMenu = false;
										subMenuCount = 0;
										menuDelayCount = 0.3f;
									}
								}
							}
						}
					}
				}
				// Rename
				if(monSubMenu2 && !monSubMenu3 && !monSubMenu4 && showMerrylMenu){
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[0]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.14f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[1]);
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.23f, Screen.width * 0.92f, Screen.height * 0.278f), showMerrylMenuOpt2[2]);
					
					GUI.Label(new Rect(Screen.width * 0.015f, Screen.height * (0.050f+(float)((float)subMenuCount*0.09f)), Screen.width * 0.92f, Screen.height * 0.278f), ">");
				}
				// Code Entry
				if(monSubMenu3){
					// The code-entry backdrop covers the menu. The Set/Take buttons and the
					// message line below are suppressed while it is open.
					GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(codeMenuBG.texture)*Screen.width, GetDrawRatioHeight(codeMenuBG.texture)*Screen.height), codeMenuBG.texture);
				}
				// Chromosome Select
				if(monSubMenu4){
					// The chromosome name is centred under the sprite between arrows, then
					// alignment returns to UpperLeft for later labels.
					chosenStyle.label.alignment = TextAnchor.UpperCenter;
					GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.88f, Screen.width * 0.3f, Screen.height * 0.278f), "< " + global.GetComponent<scriptMonsters>().GetChromosomeNames()[subMenuCount] + " >");
					chosenStyle.label.alignment = TextAnchor.UpperLeft;
				}
				// Set / Take Buttons
				if(!monSubMenu3){
					// Button prompts are chosen by controllerId, so each input device shows its
					// own glyphs. Both arrays need an entry for every controller id.
					GUI.DrawTexture(new Rect(Screen.width * 0.71f, Screen.height * 0.6f, Screen.width * GetDrawRatioWidth(acceptButtonSpr[controllerId].texture.width), Screen.height * GetDrawRatioHeight(acceptButtonSpr[controllerId].texture.height)), acceptButtonSpr[controllerId].texture);
					GUI.DrawTexture(new Rect(Screen.width * 0.71f, Screen.height * 0.685f, Screen.width * GetDrawRatioWidth(togButtonSpr[controllerId].texture.width), Screen.height * GetDrawRatioHeight(togButtonSpr[controllerId].texture.height)), togButtonSpr[controllerId].texture);
					
					Color backGround1 = GUI.color;
					GUI.color = Color.black;
					GUI.Label(new Rect(Screen.width * 0.81f, Screen.height * 0.62f, Screen.width * 0.92f, Screen.height * 0.278f), "Set");
					GUI.Label(new Rect(Screen.width * 0.81f, Screen.height * 0.705f, Screen.width * 0.92f, Screen.height * 0.278f), "Take");
					// Newlines stack the letters so the word reads downward.
					GUI.Label(new Rect(Screen.width * 0.24f, Screen.height * 0.63f, Screen.width * 0.92f, Screen.height * 0.278f), "S \nE \nT");
					GUI.color = backGround1;
					
					if(!monSubMenu4){
						GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.86f, Screen.width * 0.92f, Screen.height * 0.278f), message[messageIndex]);
					}
				}
			} else {
				// Naming after the breeding
				if(menuDelayCount > 0 && menuDelayCount < 0.1f && waitForFusion){
					entry = string.Empty;
					entryDone = true;
				}
				
				if(entryDone && waitForFusion){
					waitForFusion = false;
					alreadyFused = false;
					breedingArena.SetActive(false);
					
					scriptMonsters monsterData = global.GetComponent<scriptMonsters>();
					// Registers the newest monster, the last nickname index, under the entered
					// name, then clears breeding slot 2.
					global.GetComponent<scriptNotebook>().RegisterMonster(monsterData.sprites[monsterData.nicknames.Length-1], monsterData.palettes[monsterData.nicknames.Length-1], entry);
					
					int[] breedingHold = GetComponent<scriptMonsters>().GetBreedingMonsters();
					breedingHold[2] = -1;
					GetComponent<scriptMonsters>().SetBreedingMonsters(breedingHold);
					
					global.GetComponent<scriptScreenEffects>().CameraReset();
					miscMonsterBoxes[0].SetActive(true);
					miscMonsterBoxes[1].SetActive(true);
					for(var i1 = 0; i1 < textBoxMiscChoices.Length; i1++)
					{
						textBoxMiscChoices[i1].SetActive(true);
					}
				}
			}
		}
		
		// Sprite Dialogue
		if(showSpriteDialogue){
			// Sprite B is drawn first and A on top at the same rectangle, so A's transparent areas
			// let B show through.
			GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.2f, GetDrawRatioWidth(showSpriteB.texture.width)*Screen.width, GetDrawRatioHeight(showSpriteB.texture.height)*Screen.height), showSpriteB.texture);
			GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.2f, GetDrawRatioWidth(showSpriteA.texture.width)*Screen.width, GetDrawRatioHeight(showSpriteA.texture.height)*Screen.height), showSpriteA.texture);
		}
		
		// Tamer Card
		if(showTamerCard){
			// The tamer card fills the whole screen.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tamerCardBG.texture);
			
			// Eight placements read from parallel arrays: the sprite index, the palette index, and
			// the x and y fractions for each.
			int[] cardSlots = new int[]{5, 4, 2, 0, 1, 3, 5, 7};
			int[] cardPalSlots = new int[]{5, 4, 2, 0, 0, 0, 0, 0};
			float[] cardPosX = new float[]{0.02f, 0.12f, 0.25f, 0.02f, 0.72f, 0.62f, 0.5f, 0.72f};
			float[] cardPosY = new float[]{0.02f, 0.12f, 0.22f, 0.33f, 0.02f, 0.12f, 0.22f, 0.33f};
			
			for(int i1 = 0; i1 < cardSlots.Length; i1++)
			{
				// Slots whose sprite index is past the end of tamerCardMonsterSpr are skipped, so
				// a short sprite array just leaves gaps.
				if(tamerCardMonsterSpr.Length > cardSlots[i1]){
					Texture tex = tamerCardMonsterSpr[cardSlots[i1]].texture;
					
					Rect rect1 = new Rect(0f, 0f, tex.width, tex.height);
					
					// The source rectangle covers the whole texture, which gives UV (0, 0, 1, 1).
					Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
					
					// Every card monster uses sprite 0's size. Its material comes from
					// ToGUIMaterial with the chosen palette.
					DrawWithMaterial(new Rect(Screen.width * cardPosX[i1], Screen.height * cardPosY[i1], Screen.width * GetDrawRatioWidth(tamerCardMonsterSpr[0].texture.width), Screen.height * GetDrawRatioHeight(tamerCardMonsterSpr[0].texture.height)), tex, drawRect1, 0, 0, 0, 0, ToGUIMaterial(tamerCardMonsterPals[cardPalSlots[i1]], 1));
				}
			}
			
			GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.84f, Screen.width * 0.7f, Screen.height * 0.1f), "Licensed Tamer " + playerName);
			GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), "Party Worth: $500");
			
			GUI.DrawTexture(new Rect(Screen.width * 0.38f, Screen.height * 0.3f, Screen.width * GetDrawRatioWidth(tamerCardTamerSpr[tamerCardCostumeInd].texture.width), Screen.height * GetDrawRatioHeight(tamerCardTamerSpr[tamerCardCostumeInd].texture.height)), tamerCardTamerSpr[tamerCardCostumeInd].texture);
			
			// Cancel closes the card and reopens the over-world menu through ToggleOWMenu.
			if(GetComponent<scriptInputManager>().OnButtonDown("cancel")){
				showTamerCard = false;
				ToggleOWMenu();
			}
		}
		
		// Trade Menu
		if(showTradeMenu){
			for(int i1 = 0; i1 < 2; i1++)
			{
				// Two panels, the second shifted 49% of the width to the right: x = 0.12 and 0.61.
				float offsetX = 0.12f + (i1 * 0.49f);
				
				GUI.DrawTexture(new Rect(Screen.width * offsetX, Screen.height * 0.2f, GetDrawRatioWidth(showTradeMenuBG.texture.width)*Screen.width, GetDrawRatioHeight(showTradeMenuBG.texture.height)*Screen.height), showTradeMenuBG.texture);
				
				Texture tex = showTradeMenuSprites[i1].texture;
				
				Rect rect1 = new Rect(0f, 0f, 69f, 69f);
				
				// A 69×69 region from the top-left corner, in UV. On a 276×69 sheet that is width
				// 0.25 and height 1.
				Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
				
				// Each side binds its own palette to the shared material before drawing.
				monsterInfoMat.SetTexture("_Palette", showTradeMenuPals[i1]);
				DrawWithMaterial(new Rect(Screen.width * offsetX, Screen.height * 0.21f, GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
				
				GUI.Label(new Rect(), showTradeMenuLvls[0].ToString());
				GUI.Label(new Rect(), showTradeMenuNames[0].ToString());
			}
		}
		
		// Item Found
		if(showItemFind){
			// The found-items panel lists each name with its quantity in black, one row every 10%
			// of the height.
			GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.1f, GetDrawRatioWidth(tamerPackModal.texture)*Screen.width, GetDrawRatioHeight(tamerPackModal.texture)*Screen.height), tamerPackModal.texture);
			
			for(int i1 = 0; i1 < showItemFindName.Length; i1++)
			{
				Color backGround1 = GUI.color;
				GUI.color = Color.black;
				GUI.Label(new Rect(Screen.width * 0.29f, Screen.height * (0.2f + (i1 * 0.1f)), Screen.width * 0.4f, Screen.height * 0.4f), "x" + showItemFindQuantity[i1].ToString());
				GUI.Label(new Rect(Screen.width * 0.38f, Screen.height * (0.2f + (i1 * 0.1f)), Screen.width * 0.4f, Screen.height * 0.4f), showItemFindName[i1]);
				GUI.color = backGround1;
			}
		}
		
		// Achievement
		if(showAchievementDisplay){
			// Both colours are copies of GUI.color; backGround2 keeps the original for the restore
			// at the end.
			Color backGround1 = GUI.color;
			Color backGround2 = backGround1;
			float achievementAlpha = 1f;
			
			// Phase 0 counts up. Once the timer passes 3 the phase flips to 1, and from then on
			// the timer counts down.
			if(achievementPhase == 0){
				achievementDisplayTimer += Time.deltaTime;
				if(achievementDisplayTimer > 3f){
					achievementPhase = 1;
				}
			} else {
				achievementDisplayTimer -= Time.deltaTime;
			}
			
			// The timer is used directly as alpha. It fades in over the first second, stays opaque
			// above 1, and fades out as the count falls from 1 to 0.
			achievementAlpha = achievementDisplayTimer;
			backGround1.a = achievementAlpha;
			GUI.color = backGround1;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), achievementDisplay);
			
			backGround1 = Color.gray;
			backGround1.a = achievementAlpha;
			GUI.color = backGround1;
			
			GUI.Label(new Rect(Screen.width * 0.13f, Screen.height * 0.88f, Screen.width * 0.95f, Screen.height * 0.1f), showAchievementDisplayString);
			
			GUI.color = backGround2;
			
			// The flag clears only below −1, so the last second runs at zero or negative alpha
			// before the display ends.
			if(achievementPhase == 1 && achievementDisplayTimer < -1f){
				showAchievementDisplay = false;
			}
		}
		
		// Card Collection
		if(showCardMenu && !monSubMenu2){
			// The card grid is drawn between two background layers, cardBG[0] below and cardBG[1]
			// above, with each card 14.1% of the width apart.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), cardBG[0].texture);
			
			for(int i1 = 0; i1 < cardCollection.Length; i1++)
			{
				int holoHold = cardHolo[i1];
				// Sprites come in groups of four per card id. The grid uses offset cardHolo[i],
				// and the enlarged view further down uses 2 + cardHolo[i]. Card id 3 with holo 1
				// gives sprite 13 here and 15 enlarged.
				GUI.DrawTexture(new Rect(Screen.width * (0.035f + (i1 * 0.141f)), Screen.height * 0.065f, Screen.width * GetDrawRatioWidth(cardSpr[i1 * 4].texture), Screen.height * GetDrawRatioHeight(cardSpr[i1 * 4].texture)), cardSpr[(cardCollection[i1] * 4) + holoHold].texture);
			}
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), cardBG[1].texture);
			
			if(monSubMenu){
				// When the card sub-menu is open, a full-screen colorBars[4] layer covers the
				// grid.
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), colorBars[4]);
			}
			
			string cardText;
			// An empty collection shows cardDialogue[3]. Otherwise the line shows the card count
			// and cardHoloCount between the fixed dialogue pieces.
			if(cardCollection.Length < 1){
				cardText = cardDialogue[3];
			} else {
				cardText = cardDialogue[0] + cardCollection.Length.ToString() + "   " + cardDialogue[1] + cardHoloCount.ToString();
			}
			
			if(monSubMenu){
				// The sub-menu replaces that line with the option prompt and puts ">" before
				// whichever of the two options subMenuCount selects.
				cardText = cardDialogue[2];
				if(subMenuCount == 0){
					cardText = cardText + "    >" + cardOptions[0] + " " + cardOptions[1];
				} else {
					cardText = cardText + "     " + cardOptions[0] + " >" + cardOptions[1];
				}
			}
			
			GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.86f, Screen.width * 0.9f, Screen.height * 0.2f), cardText);
			
			if(monSubMenu){
				// The enlarged card follows menuCount, which must index both cardCollection and
				// cardHolo.
				Sprite cardLarge = cardSpr[(cardCollection[menuCount] * 4) + 2 + cardHolo[menuCount]];
				GUI.DrawTexture(new Rect(Screen.width * 0.37f, Screen.height * 0.1f, GetDrawRatioWidth(cardLarge.texture)*Screen.width, GetDrawRatioHeight(cardLarge.texture)*Screen.height), cardLarge.texture);
			}
		}
		
		// Egg Incubator
		if(showEggMenu){
			// showEggTimer at 1 means off-screen and 0 means fully shown. Opening counts it down;
			// closing counts it up until it passes 1, then the menu shuts and the over-world menu
			// returns.
			if(showEggTimer > 0 && !showEggClosing){
				showEggTimer -= Time.deltaTime;
			}
			
			if(showEggClosing){
				showEggTimer += Time.deltaTime;
				if(showEggTimer > 1){
					showEggMenu = false;
					
					// Sub-menu flags are cleared and a 0.8 second delay is set before
					// ToggleOWMenu, so the closing input does not act on the next screen.
					monSubMenu = false;
					monSubMenu2 = false;
					menuDelayCount = 0.8f;
					
					ToggleOWMenu();
				}
			}
			
			if(!monSubMenu && !monSubMenu2){
				// The incubator back and front layers slide down by 85% of the height times the
				// timer, so they rise into place as the timer reaches 0.
				GUI.DrawTexture(new Rect(0, Screen.height * 0.85f * showEggTimer, Screen.width, Screen.height), incubator[0].texture);
				
				if(eggSprites.Length > 0){
					for(int i1 = 0; i1 < eggSprites.Length; i1++)
					{
						Texture tex = eggSprites[i1].texture;
						
						Rect rect1 = new Rect(0f, 0f, 69f, 69f);
						
						Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
						
						// The palette is bound before the null check. With a null palette the
						// material's palette texture is set to null, and the hue cycle tint is
						// applied.
						monsterInfoMat.SetTexture("_Palette", eggPals[i1]);
						
						if(eggPals[i1] == null){
							monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
						} else {
							monsterInfoMat.SetTexture("_Palette", eggPals[i1]);
							monsterInfoMat.SetColor("_Color", Color.white);
						}
						
						// Three eggs per row. Each later row moves right by 11% and down by 20%.
						// Egg 4 sits in column 1, row 1: x = 0.069 + 0.25 + 0.11 = 0.429 of the
						// width.
						float eggRow = Mathf.FloorToInt((float)(i1/3));
						
						DrawWithMaterial(new Rect(Screen.width * 0.069f + ((i1 % 3) * (Screen.width * 0.25f)) + (eggRow * (Screen.width * 0.11f)), -(Screen.height * 0.03f) + (eggRow * (Screen.height * 0.2f)) + (Screen.height * 0.85f * showEggTimer), GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
					}
				}
				
				// The front incubator layer is drawn after the eggs so it overlaps them.
				GUI.DrawTexture(new Rect(0, Screen.height * 0.85f * showEggTimer, Screen.width, Screen.height), incubator[1].texture);
				
				// Three buttons slide in from the left by 91% of the width times the timer, ending
				// at 3%, 33% and 63%.
				GUI.DrawTexture(new Rect(Screen.width * 0.03f - (Screen.width * 0.91f * showEggTimer), Screen.height * 0.8f, GetDrawRatioWidth(incubator[2].texture.width)*Screen.width, GetDrawRatioHeight(incubator[2].texture.height)*Screen.height), incubator[2].texture);
				GUI.DrawTexture(new Rect(Screen.width * 0.33f - (Screen.width * 0.91f * showEggTimer), Screen.height * 0.8f, GetDrawRatioWidth(incubator[2].texture.width)*Screen.width, GetDrawRatioHeight(incubator[2].texture.height)*Screen.height), incubator[2].texture);
				GUI.DrawTexture(new Rect(Screen.width * 0.63f - (Screen.width * 0.91f * showEggTimer), Screen.height * 0.8f, GetDrawRatioWidth(incubator[2].texture.width)*Screen.width, GetDrawRatioHeight(incubator[2].texture.height)*Screen.height), incubator[2].texture);
			}
			
			// Check for hatching
			if(!monSubMenu && !monSubMenu2 && menuDelayCount < 0){
				// An egg starts hatching once its stored age value is below playTime, both
				// compared in the same units.
				for(int i1 = 0; i1 < eggAges.Length; i1++)
				{
					if(eggAges[i1] < playTime){
						eggHatching[i1] = true;
					}
				}
				
				// Each hatching egg overwrites eggHatchingId, so when several hatch together the
				// highest index is handled first.
				for(int i1 = 0; i1 < eggHatching.Length; i1++)
				{
					if(eggHatching[i1]){
						eggHatchingId = i1;
						monSubMenu = true;
						showOWMenu = false;
					}
				}
			}
			
			// Hands the egg to the arena with SetLive and Setup, then closes the incubator and
			// sets eggHatchingId back to −1.
			if(monSubMenu && !monSubMenu2 && eggHatchingId != -1){
				eggArena.GetComponent<scriptEggArena>().SetLive(true);
				eggArena.GetComponent<scriptEggArena>().Setup(eggHatchingId);
				
				showEggMenu = false;
				monSubMenu = false;
				monSubMenu2 = false;
				eggHatchingId = -1;
			}
		}
		
		// Encyclopedia
		if(showEncyclopedia){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), encyclopediaBG.texture);
			
			// tempCount is set to the current entry and used as the start of the visible window
			// below.
			tempCount = menuCount;
			
			// Shows the 4 entries before the current one plus the current one. The end is capped
			// at the list length.
			int listEnd = menuCount + 5;
			if(listEnd > showEncyclopediaInfo.GetLength(0)){
				listEnd = showEncyclopediaInfo.GetLength(0);
			}
			
			chosenStyle.label.alignment = TextAnchor.MiddleCenter;
			
			// Rows run from menuCount − 4 up to listEnd. Each row's y is measured from listEnd:
			// the row just before listEnd sits at 0.62 of the height and earlier rows climb 10%
			// each. Rows with negative indexes are skipped.
			for(int i1 = tempCount - 4; i1 < listEnd; i1++)
			{
				if(i1 >= 0 && i1 < showEncyclopediaInfo.GetLength(0)){
					// Rows other than the selected one are greyed. GUI.color goes back to white
					// after each row.
					if(i1 != menuCount){
						GUI.color = Color.grey;
					}
					
					// A crown marks entries whose six sprite slots are all filled.
					if(showEncyclopediaSprites[i1, 0] != null && showEncyclopediaSprites[i1, 1] != null && showEncyclopediaSprites[i1, 2] != null && showEncyclopediaSprites[i1, 3] != null && showEncyclopediaSprites[i1, 4] != null && showEncyclopediaSprites[i1, 5] != null){
						GUI.DrawTexture(new Rect(Screen.width * 0.69f, Screen.height * 0.92f + ((i1 - listEnd) * (Screen.height * 0.1f)), GetDrawRatioWidth(crownGenerationIndicator[0].texture.width)*Screen.width, GetDrawRatioHeight(crownGenerationIndicator[0].texture.height)*Screen.height), crownGenerationIndicator[4].texture);
					}
					
					GUI.Label(new Rect(Screen.width * 0.65f, Screen.height * 0.72f + ((i1 - listEnd) * (Screen.height * 0.1f)), Screen.width * 0.4f, Screen.height * 0.5f), showEncyclopediaInfo[i1, 0]);
					GUI.color = Color.white;
				}
			}
			
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			
			// The large sprite is looked up by entry (menuCount) and form (subMenuCount). Nothing
			// is drawn when that slot is null.
			if(showEncyclopediaSprites[menuCount, subMenuCount] != null){
				Texture tex = showEncyclopediaSprites[menuCount, subMenuCount];
				
				Rect rect1 = new Rect(0f, 0f, 69f, 69f);
				
				Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
				
				monsterInfoMat.SetTexture("_Palette", showEncyclopediaPal[menuCount]);
				DrawWithMaterial(new Rect(Screen.width * 0.1f, Screen.height * 0.03f, GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
				
				// Details are shown only when column 7 is set. Columns 1–4 fill the labels, with
				// "lb" appended to column 3.
				if(showEncyclopediaInfo[menuCount, 7] != null){
					chosenStyle.label.alignment = TextAnchor.MiddleCenter;
					
					GUI.Label(new Rect(Screen.width * -0.05f, Screen.height * 0.47f, Screen.width * 0.5f, Screen.height * 0.2f), showEncyclopediaInfo[menuCount, 1]);
					GUI.Label(new Rect(Screen.width * 0.23f, -(Screen.height * 0.17f), Screen.width * 0.5f, Screen.height * 0.5f), showEncyclopediaInfo[menuCount, 2]);
					GUI.Label(new Rect(Screen.width * 0.38f, -(Screen.height * 0.17f), Screen.width * 0.5f, Screen.height * 0.5f), showEncyclopediaInfo[menuCount, 3] + "lb");
					GUI.Label(new Rect(Screen.width * 0.22f, -(Screen.height * 0.03f), Screen.width * 0.5f, Screen.height * 0.5f), showEncyclopediaInfo[menuCount, 4]);
					
					int typeFix = -1;
					// The first letter of column 7, upper-cased, picks the type icon: V, B, W, R
					// or U map to 0–4, and any other letter shows none. An empty string throws at
					// Substring.
					switch(showEncyclopediaInfo[menuCount, 7].Substring(0, 1).ToUpper()){
					case "V":
						typeFix = 0;
						break;
					case "B":
						typeFix = 1;
						break;
					case "W":
						typeFix = 2;
						break;
					case "R":
						typeFix = 3;
						break;
					case "U":
						typeFix = 4;
						break;
					default:
						break;
					}
					
					if(typeFix != -1){
						GUI.DrawTexture(new Rect(Screen.width * 0.59f, Screen.height * 0.19f, Screen.width * GetDrawRatioWidth(buttonTypeIcons[typeFix].texture.width), Screen.height * GetDrawRatioHeight(buttonTypeIcons[typeFix].texture.height)), buttonTypeIcons[typeFix].texture);
					}
					
					chosenStyle.label.alignment = TextAnchor.UpperLeft;
					GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.64f, Screen.width * 0.62f, Screen.height * 0.42f), showEncyclopediaLongText);
				}
			}
			
			// Attribute Tabs
			float tabWidth = GetDrawRatioWidth(buttonTypeTab[0].texture.width);
			float tabHeight = GetDrawRatioHeight(buttonTypeTab[0].texture.height);
			float iconWidth = GetDrawRatioWidth(buttonTypeIcons[0].texture.width);
			float iconHeight = GetDrawRatioHeight(buttonTypeIcons[0].texture.height);
			
			// Six tabs along the bottom, one per sprite form. Filled forms get the active tab;
			// forms 1–5 also show icon i − 1, greyed unless that form is selected.
			for(int i1 = 0; i1 < 6; i1++)
			{
				if(showEncyclopediaSprites[menuCount, i1] != null){
					GUI.DrawTexture(new Rect(Screen.width * (0.7f + (i1 * tabWidth)), Screen.height * 0.895f, tabWidth * Screen.width, tabHeight * Screen.height), buttonTypeTab[1].texture);
					
					if(i1 > 0){
						Color backGround1 = GUI.color;
						if(i1 != subMenuCount){
							GUI.color = Color.gray;
						}
						GUI.DrawTexture(new Rect(Screen.width * (0.705f + (i1 * tabWidth)), Screen.height * 0.9f, iconWidth * Screen.width, iconHeight * Screen.height), buttonTypeIcons[i1 - 1].texture);
						GUI.color = backGround1;
					}
				} else {
					GUI.DrawTexture(new Rect(Screen.width * (0.7f + (i1 * tabWidth)), Screen.height * 0.895f, tabWidth * Screen.width, tabHeight * Screen.height), buttonTypeTab[0].texture);
				}
			}
			
			// The accept prompt blinks on the shared coolDown rhythm while the encyclopedia is
			// open.
			if(Mathf.Abs(coolDown) % 2 > 1){
				GUI.DrawTexture(new Rect(Screen.width * 0.57f, Screen.height * 0.893f, GetDrawRatioWidth(acceptButtonSpr[controllerId].texture.width)*Screen.width, GetDrawRatioHeight(acceptButtonSpr[controllerId].texture.height)*Screen.height), acceptButtonSpr[controllerId].texture);
			}
		}
		
		// Island Menu
		if(showIslandMenu){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), islandBG.texture);
			// The preview index is shape × 4 + palette, so islandPreview holds four palette
			// variants per shape. Shape 2 with palette 3 gives preview 11.
			GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.19f, Screen.width * GetDrawRatioWidth(islandPreview[0].texture.width), Screen.height * GetDrawRatioHeight(islandPreview[0].texture.height)), islandPreview[(islandShapeIndex * 4) + islandPalIndex].texture);
			
			myStyle640.label.alignment = TextAnchor.MiddleCenter;
			
			string[] islandOpts = null;
			int islandOptsCount = 0;
			
			// Sub-menus 0, 6 and 7 share the first option list. List 2 hides its last entry. Any
			// other sub-menu leaves the list null with a count of 0, so no buttons are drawn.
			if(islandSubMenu == 0 || islandSubMenu == 6 || islandSubMenu == 7){
				islandOpts = islandOpts0;
				islandOptsCount = islandOpts0.Length;
			}
			if(islandSubMenu == 1){
				islandOpts = islandOpts1;
				islandOptsCount = islandOpts1.Length;
			}
			if(islandSubMenu == 2){
				islandOpts = islandOpts2;
				islandOptsCount = islandOpts2.Length - 1;
			}
			if(islandSubMenu == 3){
				islandOpts = islandOpts3;
				islandOptsCount = islandOpts3.Length;
			}
			
			for(int i1 = 0; i1 < islandOptsCount; i1++)
			{
				Color backGround1 = GUI.color;
				if(i1 != menuCount){
					// Buttons other than the highlighted one are drawn slightly darker; the label
					// text is black in every case.
					GUI.color = new Color(0.8f, 0.8f, 0.8f);
				}
				
				GUI.DrawTexture(new Rect(Screen.width * 0.025f, Screen.height * (0.19f + (i1 * 0.18f)), Screen.width * GetDrawRatioWidth(islandButton0.texture.width), Screen.height * GetDrawRatioHeight(islandButton0.texture.height)), islandButton0.texture);
				
				GUI.color = Color.black;
				GUI.Label(new Rect(Screen.width * 0.045f, Screen.height * (0.22f + (i1 * 0.18f)), Screen.width * 0.3f, Screen.height * 0.1f), islandOpts[i1]);
				GUI.color = backGround1;
			}
			
			// Overwrite Confirmation
			if(islandSubMenu == 6 || islandSubMenu == 7){
				// Sub-menus 6 and 7 add the overwrite confirmation on top of the option list, with
				// two buttons.
				GUI.DrawTexture(new Rect(Screen.width * 0.245f, Screen.height * 0.24f, Screen.width * GetDrawRatioWidth(islandModal.texture.width), Screen.height * GetDrawRatioHeight(islandModal.texture.height)), islandModal.texture);
				GUI.DrawTexture(new Rect(Screen.width * 0.28f, Screen.height * 0.58f, Screen.width * GetDrawRatioWidth(islandButton1.texture.width), Screen.height * GetDrawRatioHeight(islandButton1.texture.height)), islandButton1.texture);
				GUI.DrawTexture(new Rect(Screen.width * 0.56f, Screen.height * 0.58f, Screen.width * GetDrawRatioWidth(islandButton1.texture.width), Screen.height * GetDrawRatioHeight(islandButton1.texture.height)), islandButton1.texture);
				
				Color backGround1 = GUI.color;
				GUI.color = Color.black;
				GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.26f, Screen.width * 0.5f, Screen.height * 0.3f), "An island already exists! Destroy it and begin anew?");
				GUI.color = backGround1;
			}
		}
		
		// Monster Moves Menu
		if(showMonMovesMenu){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), monMoveMenuBG.texture);
			
			// The monster sprite is sampled from its top-left 69×69 region through the shared
			// material, using the same null-palette hue cycle as elsewhere.
			Texture tex = monsterInfoSprite.texture;
			
			Rect rect1 = new Rect(0f, 0f, 69f, 69f);
			
			Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
			
			if(monsterInfoPal == null){
				monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
			} else {
				monsterInfoMat.SetTexture("_Palette", monsterInfoPal);
				monsterInfoMat.SetColor("_Color", Color.white);
			}
			
			DrawWithMaterial(new Rect(Screen.width * 0.72f, Screen.height * 0.1f, GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
			
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(monMoveBook[0].texture.width)*Screen.width, GetDrawRatioHeight(monMoveBook[0].texture.height)*Screen.height), monMoveBook[0].texture);
			
			// Hand Animation
			monMoveAnimTimer -= Time.deltaTime;
			// The hand frame follows monMoveAnimTimer as it counts down. At 1.1 or above it is 1,
			// in 0.8–1.1 it is 2, in 0.5–0.8 it is 1, in 0.2–0.5 it is 2, and below 0.2 it is 0.
			int handFrame = 1;
			if(monMoveAnimTimer < 1.1f){ handFrame = 2; }
			if(monMoveAnimTimer < 0.8f){ handFrame = 1; }
			if(monMoveAnimTimer < 0.5f){ handFrame = 2; }
			if(monMoveAnimTimer < 0.2f){ handFrame = 0; }
			
			GUI.DrawTexture(new Rect(Screen.width * 0.62f, Screen.height * 0.04f, GetDrawRatioWidth(monMoveBook[0].texture.width)*Screen.width, GetDrawRatioHeight(monMoveBook[0].texture.height)*Screen.height), monMoveBook[3].texture);
			GUI.DrawTexture(new Rect(Screen.width * 0.63f, Screen.height * 0.17f, GetDrawRatioWidth(monMoveHand[0].texture.width)*Screen.width, GetDrawRatioHeight(monMoveHand[0].texture.height)*Screen.height), monMoveHand[handFrame].texture);
			
			Color backGround1 = GUI.color;
			GUI.color = Color.black;
			
			GUI.Label(new Rect(Screen.width * 0.15f, Screen.height * 0.05f, Screen.width * 0.4f, Screen.height * 0.5f), "Monster Moves");
			
			// Move list window. Up to index 4 it shows rows 0–4. Past that it starts at menuCount
			// − 4 and shows up to six rows, capped at monMoveSetCheck.Length. menuCount 7 shows
			// rows 3–8.
			int listStart = 0;
			if(menuCount > 4){ listStart = menuCount - 4; }
			
			int listEnd = 5;
			if(menuCount > 4){
				listEnd = listStart + 6;
				if(listEnd > monMoveSetCheck.Length){ listEnd = monMoveSetCheck.Length; }
			}
			
			// The cursor row is menuCount − listStart, 13.5% of the height per row.
			GUI.Label(new Rect(Screen.width * 0.06f, Screen.height * (0.29f + ((menuCount - listStart) * 0.135f)), Screen.width * 0.4f, Screen.height * 0.5f), ">");
			
			for(int i1 = listStart; i1 < listEnd; i1++)
			{
				// monMoveSetArray stores six strings per move. Field 0 marks a filled entry, field
				// 1 is the listed label, field 3 the power and field 5 the text at the lower
				// right.
				if(monMoveSetArray[i1 * 6] != null){
					if(monMoveSetCheck[i1]){
						// A move whose monMoveSetCheck flag is set shows checkMark[1]; the others
						// show checkMark[0], both at half size.
						GUI.DrawTexture(new Rect(Screen.width * 0.515f, Screen.height * (0.29f + ((i1 - listStart) * 0.135f)), GetDrawRatioWidth(checkMark[0].texture.width)*Screen.width/2f, GetDrawRatioHeight(checkMark[0].texture.height)*Screen.height/2f), checkMark[1].texture);
					} else {
						GUI.DrawTexture(new Rect(Screen.width * 0.515f, Screen.height * (0.29f + ((i1 - listStart) * 0.135f)), GetDrawRatioWidth(checkMark[0].texture.width)*Screen.width/2f, GetDrawRatioHeight(checkMark[0].texture.height)*Screen.height/2f), checkMark[0].texture);
					}
					
					GUI.Label(new Rect(Screen.width * 0.09f, Screen.height * (0.29f + ((i1 - listStart) * 0.135f)), Screen.width * 0.4f, Screen.height * 0.5f), monMoveSetArray[(i1 * 6) + 1]);
				}
			}
			
			GUI.Label(new Rect(Screen.width * 0.615f, Screen.height * 0.58f, Screen.width * 0.3f, Screen.height * 0.3f), monMoveSetArray[(menuCount * 6) + 5]);
			
			string movePower = monMoveSetArray[(menuCount * 6) + 3];
			// A power of "0" is shown as "-".
			if(movePower == "0"){ movePower = "-"; }
			
			GUI.Label(new Rect(Screen.width * 0.81f, Screen.height * 0.88f, Screen.width * 0.4f, Screen.height * 0.3f), "POW:" + movePower);
			
			GUI.color = backGround1;
			
			int powerChoice = 0;
			int attrChoice = 0;
			
			GUI.DrawTexture(new Rect(Screen.width * 0.61f, Screen.height * 0.87f, Screen.width * GetDrawRatioWidth(buttonTypeIcons[0].texture.width), Screen.height * GetDrawRatioHeight(buttonTypeIcons[0].texture.height)), buttonTypeIcons[attrChoice].texture);
			GUI.DrawTexture(new Rect(Screen.width * 0.65f, Screen.height * 0.87f, Screen.width * GetDrawRatioWidth(atkPhysMag[0].texture.width), Screen.height * GetDrawRatioHeight(atkPhysMag[0].texture.height)), atkPhysMag[powerChoice].texture);
		}
		
		// Shop Menu
		if(showShopMenu && !showInventory){
			// Shop screen, hidden while the inventory is open over it. shopBG[0] is always drawn
			// and shopBG[shopPhase] on top, so phase 0 draws layer 0 twice.
			chosenStyle.label.alignment = TextAnchor.UpperLeft;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shopBG[0].texture);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shopBG[shopPhase].texture);
			
			GUI.Label(new Rect(Screen.width * 0.83f, Screen.height * 0.01f, Screen.width * 0.85f, Screen.height * 0.2f), "$" + GetComponent<scriptFinances>().wallet.ToString());
			
			GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.11f, GetDrawRatioWidth(keithFaces[0].texture.width)*Screen.width, GetDrawRatioHeight(keithFaces[0].texture.height)*Screen.height), keithFaces[reactionId].texture);
			
			// Phase 0 shows only the greeting, looked up by key.
			if(shopPhase == 0){
				GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.82f, Screen.width * 0.85f, Screen.height * 0.2f), global.GetComponent<scriptNPCData>().KeyToText("?000551"));
			}
			
			if(shopPhase == 1){
				chosenStyle.label.alignment = TextAnchor.UpperCenter;
				// In phase 1, subMenuCount picks the item, which must index shopItemName,
				// shopItemCost and shopItemImageBuffer.
				GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.565f, Screen.width * 0.3f, Screen.height * 0.5f), shopItemName[subMenuCount]);
				GUI.Label(new Rect(Screen.width * 0.38f, Screen.height * 0.66f, Screen.width * 0.25f, Screen.height * 0.5f), "$" + shopItemCost[subMenuCount].ToString());
				chosenStyle.label.alignment = TextAnchor.UpperLeft;
				
				GUI.DrawTexture(new Rect(Screen.width * 0.425f, Screen.height * 0.28f, GetDrawRatioWidth(shopItemImageBuffer[subMenuCount].texture.width)*Screen.width, GetDrawRatioHeight(shopItemImageBuffer[subMenuCount].texture.height)*Screen.height), shopItemImageBuffer[subMenuCount].texture);
				
				GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.78f, Screen.width * 0.9f, Screen.height * 0.3f), message[0]);
				
				// A negative owned count is shown as 0.
				if(shopInventoryAmt < 0){ shopInventoryAmt = 0; }
				
				// The count style copies the skin's label style and then swaps in the tiny font at
				// 2% of the width.
				GUIStyle myStyleShopCount = new GUIStyle(GUI.skin.label);
				myStyleShopCount.font = myStyleTinyText.font;
				myStyleShopCount.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
				
				GUI.Label(new Rect(Screen.width * 0.92f, Screen.height * 0.67f, Screen.width * 0.9f, Screen.height * 0.3f), "x" + shopInventoryAmt.ToString(), myStyleShopCount);
			}
			
			// Coin Animation
			if(shopCoinOffset < 1){
				// The coin effect runs for one second after shopCoinOffset is set below 1. One
				// coin rises from the left while another drops at the right, both moving 25% of
				// the height and fading out as the offset grows.
				shopCoinOffset += Time.deltaTime;
				
				Color backGround1 = GUI.color;
				backGround1.a = 1 - shopCoinOffset;
				GUI.color = backGround1;
				
				GUI.DrawTexture(new Rect(Screen.width * 0.17f, Screen.height * (0.32f - (shopCoinOffset * 0.25f)), Screen.width * GetDrawRatioWidth(hudGoldSprite.texture.width), Screen.height * GetDrawRatioHeight(hudGoldSprite.texture.height)), hudGoldSprite.texture);
				GUI.DrawTexture(new Rect(Screen.width * 0.87f, Screen.height * (0.08f + (shopCoinOffset * 0.25f)), Screen.width * GetDrawRatioWidth(hudGoldSprite.texture.width), Screen.height * GetDrawRatioHeight(hudGoldSprite.texture.height)), hudGoldSprite.texture);
				
				backGround1.a = 1;
				GUI.color = backGround1;
				
				// The owned count is read again from the pack on each call while the coins
				// animate, so the number updates after a purchase.
				shopInventoryAmt = GetComponent<scriptInventory>().GetPackQuantity(shopItemIndex[subMenuCount]);
			}
		}
		
		// Tamer Wardrobe
		if(showTamerWardrobe){
			GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * 0f, GetDrawRatioWidth(tamerCostumeBackdrop.texture.width)*Screen.width, GetDrawRatioHeight(tamerCostumeBackdrop.texture.height)*Screen.height), tamerCostumeBackdrop.texture);
			// The costume layer is picked by menuCount and drawn over the backdrop at the same
			// origin.
			GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * 0f, GetDrawRatioWidth(tamerCostume[menuCount].texture.width)*Screen.width, GetDrawRatioHeight(tamerCostume[menuCount].texture.height)*Screen.height), tamerCostume[menuCount].texture);
		}
		
		// Farm Monster Select
		if(showFarmMonsterSelect){
				myStyle640.label.alignment = TextAnchor.UpperCenter;
				for(int i1 = 0; i1 < 50; i1++)
				{
					// Fifty numbered boxes scroll so the selected one stays at the left. For index
					// 3 the shift is −0.3045, and box 3 lands at 0.02 + 0.3045 − 0.3045 = 0.02.
					float offsetCoord = (float)farmBoxSelectorInd*-0.1015f;
				
					Color backGround1 = GUI.color;
					if(i1 == farmBoxSelectorInd){ GUI.color = Color.white; }
				
					GUI.DrawTexture(new Rect(Screen.width * (0.02f + (i1 * 0.1015f) + offsetCoord), Screen.height * 0.01f, Screen.width * GetDrawRatioWidth((checkMark[0].texture.width*1.3f)), Screen.height * GetDrawRatioWidth((checkMark[0].texture.height*1.4f))), checkMark[0].texture);
					GUI.color = backGround1;
					GUI.Label(new Rect(Screen.width * (-0.032f), Screen.height * 0.035f, Screen.width * 0.2f, Screen.height * 0.1f), "<   >");
					GUI.Label(new Rect(Screen.width * (0.015f + (i1 * 0.1015f) + offsetCoord), Screen.height * 0.035f, Screen.width * 0.11f, Screen.height * 0.1f), (i1 + 1).ToString());
				}
				
				myStyle640.label.alignment = TextAnchor.UpperLeft;
				
				// Selected-monster details need a chosen slot, the party panel slid in, and a
				// sprite in that slot.
				if(farmSelectedMonsterSlotId != -1 && !farmPartySlidOut && farmSprites[farmSelectedMonsterSlotId] != null){
					// The outline flag is set on the shared material and stays on it for any later
					// draw that uses it.
					monsterInfoMat.SetInt("_Outline", 1);
					
					Texture tex = farmSprites[farmSelectedMonsterSlotId].texture;
				
					monsterInfoMat.SetTexture("_Palette", farmPal[farmSelectedMonsterSlotId]);	
				
					Rect rect1 = new Rect(0f, 0f, 69f, 69f);
				
					Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
					
					
				if(farmPal[farmSelectedMonsterSlotId] == null){
					monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
				} else {
					monsterInfoMat.SetTexture("_Palette", farmPal[farmSelectedMonsterSlotId]);
					monsterInfoMat.SetColor("_Color", Color.white);
				}
	
				DrawWithMaterial(new Rect(Screen.width * 0.695f, Screen.height * 0.1f, GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
				GUI.Label(new Rect(Screen.width * 0.63f, Screen.height * 0.61f, Screen.width * 0.4f, Screen.height * 0.2f), farmNames[farmSelectedMonsterSlotId]);
				GUI.Label(new Rect(Screen.width * 0.67f, Screen.height * 0.72f, Screen.width * 0.2f, Screen.height * 0.2f), farmLvl[farmSelectedMonsterSlotId].ToString());
				
				
				GUI.DrawTexture(new Rect(Screen.width * 0.624f, Screen.height * 0.535f, Screen.width * GetDrawRatioWidth(buttonTypeIcons[0].texture.width), Screen.height * GetDrawRatioHeight(buttonTypeIcons[0].texture.height)), buttonTypeIcons[0].texture);
				// farmCrownId holds an index into crownGenerationIndicator for each slot.
				GUI.DrawTexture(new Rect(Screen.width * 0.944f, Screen.height * 0.53f, Screen.width * GetDrawRatioWidth(crownGenerationIndicator[0].texture.width), Screen.height * GetDrawRatioHeight(crownGenerationIndicator[0].texture.height)), crownGenerationIndicator[farmCrownId[farmSelectedMonsterSlotId]].texture);
				
				GUI.DrawTexture(new Rect(Screen.width * 0.542f, Screen.height * 0.893f, GetDrawRatioWidth(togButtonSpr[controllerId].texture.width)*Screen.width, GetDrawRatioHeight(togButtonSpr[controllerId].texture.height)*Screen.height), togButtonSpr[controllerId].texture);
			}
			
				if(farmControlPhase == 1){
					
					// The action popup sits on a four-column grid of slots. Slot 6 is column 2,
					// row 1: x = 0.14 + 0.26 = 0.40 and y = 0.122 + 0.23 = 0.352. The cursor moves
					// down 5% for each of the three actions.
					GUI.DrawTexture(new Rect(Screen.width * (0.14f + ((farmSelectedMonsterSlotId % 4) * 0.13f)), Screen.height * (0.122f + (Mathf.FloorToInt((float)(farmSelectedMonsterSlotId / 4))* 0.23f)), Screen.width * 0.23f, Screen.height * 0.2f), gradients[0]);
					GUI.Label(new Rect(Screen.width * (0.165f + ((farmSelectedMonsterSlotId % 4) * 0.13f)), Screen.height * (0.137f + (Mathf.FloorToInt((float)(farmSelectedMonsterSlotId / 4))* 0.23f)), Screen.width * 0.28f, Screen.height * 0.2f), "Check\nMove\nDissolve");
					
					GUI.Label(new Rect(Screen.width * (0.14f + ((farmSelectedMonsterSlotId % 4) * 0.13f)), Screen.height * (0.137f + (Mathf.FloorToInt((float)(farmSelectedMonsterSlotId / 4))* 0.23f) + (menuCount*0.05f)), Screen.width * 0.2f, Screen.height * 0.2f), ">");
				}
				if(farmControlPhase == 2){
					
					// The dissolve confirmation lists No first and Yes second, so subMenuCount 0
					// is No.
					GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.6f, Screen.width, Screen.height * 0.2f), gradients[0]);
					GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.62f, Screen.width * 0.8f, Screen.height * 0.5f), farmDissolveText);
					
					GUI.Label(new Rect(Screen.width * 0.9f, Screen.height * 0.65f, Screen.width * 0.2f, Screen.height * 0.2f), "No\nYes");
					GUI.Label(new Rect(Screen.width * 0.86f, Screen.height * (0.66f + (subMenuCount*0.05f)), Screen.width * 0.2f, Screen.height * 0.2f), ">");
				}
			
			// Party Select
			if(!farmPartySlidOut){
				// The party, search and sort labels are drawn only while the party panel is slid
				// in.
				GUI.Label(new Rect(Screen.width * 0.64f, Screen.height * 0.895f, Screen.width * 0.2f, Screen.height * 0.35f), "Party");
				
				Color backGround1 = GUI.color;
				GUI.color = Color.grey;
				GUI.Label(new Rect(Screen.width * 0.82f, Screen.height * 0.71f, Screen.width * 0.2f, Screen.height * 0.35f), "Search");
				GUI.Label(new Rect(Screen.width * 0.82f, Screen.height * 0.80f, Screen.width * 0.2f, Screen.height * 0.35f), "Sort");
				GUI.color = backGround1;
				
			}
		}
		// Main Party Menu	
		if(showPartyMonsterSelect){
		
			// Party carousel. partyCarousel[0] is the base layer; the selected slot adds layer 2,
			// and each slot adds layer 1.
			myStyle640.label.alignment = TextAnchor.MiddleCenter;
			
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(partyCarousel[0])*Screen.width, GetDrawRatioHeight(partyCarousel[0])*Screen.height), partyCarousel[0]);
					
					// menuCount is clamped so it cannot point past the last party slot.
					if(menuCount > partyAttr.Length-1){
						menuCount = partyAttr.Length-1;
					}
					
					// The carousel scroll eases toward 27% of the width per slot at 35% of the
					// width per second. It moves by a fixed step and does not snap, so it ends
					// within one step of the target. Monster i is drawn at 0.39w + i × 0.27w −
					// selectOffset, so the selected one settles near 39% of the width.
					float target = (Screen.width * 0.27f) * menuCount;
					
					if(selectOffset < target){
						selectOffset += ((Screen.width * 0.35f)*Time.deltaTime);
					}
					
					if(selectOffset > target){
						selectOffset -= ((Screen.width * 0.35f)*Time.deltaTime);
					}
					
					
					for(int i1 = 0; i1 < partyAttr.Length; i1++)
					{
						// Position
						float offsetX = (Screen.width * 0.05f) + (i1 * (Screen.width * 0.13f));
						float offsetY = (Screen.height * 0.05f);
						
						// Side Icons
						float offsetX1 = (attrSymbols[0].width * 5);
						float offsetY1 = (attrSymbols[0].height * 5);
						
						Texture tex = partyAttr[i1].texture;
				
						Rect rect1 = new Rect(0f, 0f, 69f, 69f);
				
						Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
						// The outline flag goes on the shared material before each party monster
						// is drawn.
						monsterInfoMat.SetInt("_Outline", 1);
			
					
						// Get Colors
						
						if(partyPal[i1] == null){
							monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
						} else {
							monsterInfoMat.SetTexture("_Palette", partyPal[i1]);
							monsterInfoMat.SetColor("_Color", Color.white);
						}
						
						// Draw Monster
						
						
						DrawWithMaterial(new Rect(Screen.width * 0.39f + (i1 * (Screen.width * 0.27f)) - selectOffset, offsetY + (Screen.height * 0.1f), GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
						
					// Draw HUD If Selected
					
					
					if(i1 == menuCount){
					// Extra details are drawn only for the selected slot. The carousel frame is
					// drawn over them after the bars.
					GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(partyCarousel[0])*Screen.width, GetDrawRatioHeight(partyCarousel[0])*Screen.height), partyCarousel[2]);
					
						// Health and experience fractions are both clamped to 0..1 so the bars
						// never overfill or flip.
						float healthScaler = (float)((float)partyHP[i1]/(float)partyOHP[i1]);
						
						if(healthScaler < 0){ healthScaler = 0f; } if(healthScaler > 1){ healthScaler = 1f; }
						
						// Experience Level
						int monsterInstance = global.GetComponent<scriptMonsters>().party[i1];
						
						// Experience comes from the monster instance at this party index, through
						// InstanceToExpPercent.
						float expLevel = global.GetComponent<scriptMonsters>().InstanceToExpPercent(monsterInstance);
						
						if(expLevel > 1){ expLevel = 1; } if(expLevel < 0){ expLevel = 0; }
						
						GUI.DrawTexture(new Rect(Screen.width*0.282f, Screen.height*0.665f, Screen.width*(0.29f*healthScaler), Screen.height*(0.03f)), gradients[4]);
						GUI.DrawTexture(new Rect(Screen.width*0.375f, Screen.height*0.731f, Screen.width*(0.301f*expLevel), Screen.height*(0.03f)), colorBars[2]);
						GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(partyCarousel[0])*Screen.width, GetDrawRatioHeight(partyCarousel[0])*Screen.height), partyCarousel[2]);
						
						// General Menu Stats
						int fontSizeHold = myStyle640.label.fontSize;
						// The style's font and size are swapped for the HP numbers and then
						// restored, because myStyle640 is shared with other labels.
						Font fontHold = myStyle640.font;
						myStyle640.font = myStyleTinyText.font;
						myStyle640.label.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
				
						GUI.Label(new Rect(Screen.width * 0.539f, Screen.height * 0.637f, Screen.width * 0.2f, Screen.height * 0.1f), Mathf.FloorToInt((float)partyHP[i1]).ToString() + "/" + Mathf.FloorToInt((float)partyOHP[i1]).ToString());
						
						myStyle640.label.fontSize = fontSizeHold;
						myStyle640.font = fontHold;
						
						// Name Level
						GUI.Label(new Rect(Screen.width * 0.205f, Screen.height * 0.01f, Screen.width * 0.6f, Screen.height * 0.1f), partyNames[i1] + " - Lv" + partyLvl[i1].ToString());
			

						// The generation crown is taken from how many gene entries the instance
						// has. One entry shows none; 2–5 show crowns 1–4, and longer lists are
						// capped at crown 4.
						int generationHold = global.GetComponent<scriptMonsters>().gene[monsterInstance].Length;
						if(generationHold > 1){
							if(generationHold > 5){ generationHold = 5; }
							GUI.DrawTexture(new Rect(Screen.width * 0.725f, Screen.height * 0.694f, Screen.width * GetDrawRatioWidth(crownGenerationIndicator[0].texture.width), Screen.height * GetDrawRatioHeight(crownGenerationIndicator[0].texture.height)), crownGenerationIndicator[generationHold-1].texture);
						}
						
					} 
					
					GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(partyCarousel[0])*Screen.width, GetDrawRatioHeight(partyCarousel[0])*Screen.height), partyCarousel[1]);
					}
			
			// Sub Menu - Z Key
			
			if(monSubMenu){
			
				chosenStyle.label.alignment = TextAnchor.UpperLeft;			
			
				GUI.DrawTexture(new Rect(Screen.width * (0.02f), Screen.height * (0.25f), GetDrawRatioWidth(monSubMenuPanel.texture.width)*Screen.width, GetDrawRatioHeight(monSubMenuPanel.texture.height)*Screen.height), monSubMenuPanel.texture);
			
				// The highlight bar moves down 10% of the height per option.
				GUI.DrawTexture(new Rect(Screen.width * (0.028f), Screen.height * (0.28f + (0.1f * subMenuCount)), GetDrawRatioWidth(colorBars[3])*8.3f*Screen.width, GetDrawRatioHeight(colorBars[3])*1.5f*Screen.height), colorBars[3]);
				
				// Up and down move the option cursor only while menuDelayCount is negative, and
				// each move sets a 0.2 second delay. Down stops at 1 and up stops at 0.
				if(global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && subMenuCount < 1){
					subMenuCount += 1;
					menuDelayCount = 0.2f;
				}
				if(global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0){
					subMenuCount -= 1;
					menuDelayCount = 0.2f;
				}
				
				for(int i1 = 0; i1 < partyUseOptions.Length; i1++){
					GUI.Label(new Rect(Screen.width * 0.033f, Screen.height * 0.28f + (Screen.height * 0.1f * i1), Screen.width * 0.4f, Screen.width * 0.1f), partyUseOptions[i1]);
				}
				// A second clamp caps subMenuCount at 2 in case another path set it higher.
				if(subMenuCount > 2){
					subMenuCount = 2;
				}
				
			}
		
		}
		
		
		
		// Monster Info Menu
		if(monInfoMenu){
			// monInfoMenuBD picks which info background is drawn; it is drawn again after the bars
			// so the frame covers their edges.
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(displayMonsterInfo[0])*Screen.width, GetDrawRatioHeight(displayMonsterInfo[0])*Screen.height), displayMonsterInfo[monInfoMenuBD]);
		
			// HP/EXP Backgrounds
			
			// Health Scaler
			double expHoldM1 = (double.Parse(monsterInfo[4]) / double.Parse(monsterInfo[3]));
			if(expHoldM1 > 1){ expHoldM1 = 1; } if(expHoldM1 < 0){ expHoldM1 = 0; }
			
			// Exp Scaler

			double expHoldM2 = global.GetComponent<scriptMonsters>().InstanceToExpPercent(int.Parse(monsterInfo[14]));
			// Experience uses the instance id stored as text in monsterInfo[14], clamped to 0..1.
			if(expHoldM2 > 1){ expHoldM2 = 1; } if(expHoldM2 < 0){ expHoldM2 = 0; }
			
			
			GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * (0.47f), Screen.width * 0.5f, Screen.height * (0.5f)), gradients[0]);
			// The bars share a 28.4% width: 75% health fills 0.213 of the screen width.
			GUI.DrawTexture(new Rect(Screen.width * 0.52f, Screen.height * (0.518f), Screen.width * (0.284f*(float)expHoldM1), Screen.height * (0.031f)), gradients[4]);
			GUI.DrawTexture(new Rect(Screen.width * 0.605f, Screen.height * (0.581f), Screen.width * (0.284f*(float)expHoldM2), Screen.height * (0.031f)), colorBars[2]);

			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(displayMonsterInfo[0])*Screen.width, GetDrawRatioHeight(displayMonsterInfo[0])*Screen.height), displayMonsterInfo[monInfoMenuBD]);
			
			// HP/EXP
			
			int fontSizeHold = myStyle640.label.fontSize;
			Font fontHold = myStyle640.font;
			myStyle640.font = myStyleTinyText.font;
			myStyle640.label.fontSize = Mathf.FloorToInt(Screen.width*0.02f);
			
			GUI.Label(new Rect(Screen.width * 0.78f, Screen.height * 0.515f, Screen.width * 0.2f, Screen.height * 0.1f), monsterInfo[4] + "/" + monsterInfo[3]);
			
			myStyle640.label.fontSize = fontSizeHold;
			myStyle640.font = fontHold;
			
			// The attribute name in monsterInfo[1] maps to an icon index 0–4. Names not in the
			// list fall back to icon 0.
			if(monInfoMenuBD == 0){
			int typeFix = 0;
			switch(monsterInfo[1]){
			case "Malicious":
				typeFix = 0;
				break;
			case "Brute":
				typeFix = 1;
				break;
			case "Will":
				typeFix = 2;
				break;
			case "Relentless":
				typeFix = 3;
				break;
			case "Unstable":
				typeFix = 4;
				break;
			default:
				break;
			}
				GUI.DrawTexture(new Rect(Screen.width * 0.16f, Screen.height * (0.175f), Screen.width * GetDrawRatioWidth(buttonTypeIcons[typeFix].texture.width), Screen.height * GetDrawRatioHeight(buttonTypeIcons[typeFix].texture.height)), buttonTypeIcons[typeFix].texture);
			}
			// Display Menu Options
			if(monInfoMenuBD == 0){
			// The selected option uses highlight texture 2 and shifts 3% right; the other options
			// use texture 1.
			for(int i1 = 0; i1 < monInfoMenuOpts.Length; i1++){
				
				int menuOptHighLightId = 1;
				float offSetHold = 0;
				
				if(i1 == menuCount){ menuOptHighLightId = 2; offSetHold = 0.03f; }
				
				GUI.DrawTexture(new Rect(Screen.width * (0.02f + offSetHold), Screen.height * (0.41f + (i1 * 0.12f)), GetDrawRatioWidth(displayMonsterInfo[menuOptHighLightId])*Screen.width, GetDrawRatioHeight(displayMonsterInfo[menuOptHighLightId])*Screen.height), displayMonsterInfo[menuOptHighLightId]);
				GUI.Label(new Rect(Screen.width * (0.08f + offSetHold), Screen.height * (0.43f + (i1 * 0.12f)), Screen.width * 0.3f, Screen.height * 0.1f), monInfoMenuOpts[i1]);
			}
			}
			
			
			Texture tex = monsterInfoSprite.texture;
			// Here the source rectangle covers the whole texture, unlike the 69-pixel crops used
			// elsewhere.
			Rect rect1 = new Rect(0f, 0f, monsterInfoSprite.texture.width, monsterInfoSprite.texture.height);
				
			Rect drawRect1 = new Rect(rect1.x/tex.width, rect1.y/tex.height, rect1.width/tex.width, rect1.height/tex.height);
				
			if(monsterInfoPal == null){
				monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1f, 1)));
			} else {
				monsterInfoMat.SetTexture("_Palette", monsterInfoPal);
				monsterInfoMat.SetColor("_Color", Color.white);
			}
		
			DrawWithMaterial(new Rect(Screen.width * (0.08f+0.63f), Screen.height * 0.037f, GetDrawRatioWidth(rect1.width)*Screen.width, GetDrawRatioHeight(rect1.height)*Screen.height), tex, drawRect1, 0, 0, 0, 0, monsterInfoMat);
			
			// Name, attribute and level are hidden while a sub-menu is open.
			if(!monInfoSubMenu){
			GUI.Label(new Rect(Screen.width * 0.08f, Screen.height * 0.06f, Screen.width * 0.6f, Screen.height * 0.2f), monsterInfo[0]);
			GUI.Label(new Rect(Screen.width * 0.052f, Screen.height * 0.18f, Screen.width * 0.6f, Screen.height * 0.2f), "Atr:   " + monsterInfo[1]);
			GUI.Label(new Rect(Screen.width * 0.052f, Screen.height * 0.25f, Screen.width * 0.6f, Screen.height * 0.2f), "Lv: " + monsterInfo[2]);
			}
			
			string[] monsterInfoStat = new string[]{"Atk", "Mag", "Spd", "Def", "Res", "Quirk"};
			
			// Five stats, fields 6–10, on a two-column grid. Even fields go at 59.5% and odd ones
			// at 79.5%. The row is ((i − 6) / 2) % 3 by integer division: fields 6 and 7 go on row
			// 0.69, 8 and 9 on 0.79, and 10 on 0.89. The loop covers the first five labels.
			for(int i1 = 6; i1 < 11; i1++){
				int baseStatSelect = i1;
				string baseStat = (Mathf.RoundToInt(float.Parse(monsterInfo[baseStatSelect]))).ToString();
				
				// With monInfoAltStats set, fields 15–19 are shown with one decimal under a BASE
				// label. Otherwise fields 6–10 are rounded to whole numbers and the toggle button
				// prompt appears.
				if(monInfoAltStats){
					baseStatSelect = i1 + 9;
					baseStat = ((float.Parse(monsterInfo[baseStatSelect]))).ToString("F1");
					GUI.Label(new Rect(Screen.width * 0.84f, Screen.height * 0.89f, Screen.width * 0.2f, Screen.height * 0.1f), "BASE");
				} else {
					GUI.DrawTexture(new Rect(Screen.width * (0.84f), Screen.height * 0.86f, GetDrawRatioWidth(togButtonSpr[controllerId].texture.width)*Screen.width, GetDrawRatioHeight(togButtonSpr[controllerId].texture.height)*Screen.height), togButtonSpr[controllerId].texture);
				}
				
				float offSetX1 = Screen.width * (0.595f + (0.2f*(float)(i1%2)));
				float offSetY1 = Screen.height * (0.69f + (((i1-6) /2) %3) * (0.1f));
				
				GUI.Label(new Rect(offSetX1 , offSetY1, Screen.width * 0.8f, Screen.height * 0.2f), monsterInfoStat[i1-6] + ":" + baseStat);
			}
			
			// Sub Menus
			
			if(monInfoSubMenu){
				myStyle640.label.alignment = TextAnchor.UpperCenter;
				
				// The attack cursor is clamped to the last attack.
				if(subMenuCount > monInfoSubMenuAttacks.Length-1){
					subMenuCount = monInfoSubMenuAttacks.Length-1;
				}
				
				if(menuCount == 0){
				for(int i1 = 0; i1 < monInfoSubMenuAttacks.Length; i1++){
					
					float offSetHold = 0f;
					
					if(i1 == subMenuCount){ offSetHold = Screen.width * 0.04f; }
					
					GUI.DrawTexture(new Rect(Screen.width * 0.01f + offSetHold, Screen.height * (0.04f + (0.08f * i1)), GetDrawRatioWidth(attackTab.texture)*Screen.width, GetDrawRatioHeight(attackTab.texture)*Screen.height), attackTab.texture);
					
					// Attack names are cut to at most 18 characters so they fit on a tab. A
					// 25-character name shows its first 18.
					int choiceLength = 18;
					if(monInfoSubMenuAttacks[i1].Length < 18){ choiceLength = monInfoSubMenuAttacks[i1].Length; }
					
					myStyle640.label.alignment = TextAnchor.MiddleCenter;
					
					GUI.Label(new Rect(Screen.width * -0.07f + (offSetHold*1.45f) , Screen.height * (0.03f + (0.08f * i1)), Screen.width * 0.57f, Screen.height * 0.1f), monInfoSubMenuAttacks[i1].Substring(0, choiceLength));
					
					myStyle640.label.alignment = TextAnchor.UpperLeft;
				}
				}
				
				// Option 1 does not open a panel. It closes the info screen at once and reopens
				// party selection with the saved return and monster-died values.
				if(menuCount == 1){
					monInfoMenu = false;
					monInfoSubMenu = false;
					TogglePartySelect(showPartyMonsterSelectReturn, monsterDied, -1);
					
					menuDelayCount = 0.2f;
					monInfoMenuBD = 0;
				}
				
				myStyle640.label.alignment = TextAnchor.UpperLeft;
				// subMenuCount also indexes the attribute, physical flag, description and power
				// arrays, so all of them must match the attack list in length.
				GUI.DrawTexture(new Rect(Screen.width * 0.02f, Screen.height * (0.91f), Screen.width * GetDrawRatioWidth(buttonTypeIcons[0].texture.width), Screen.height * GetDrawRatioHeight(buttonTypeIcons[0].texture.height)), buttonTypeIcons[monInfoSubMenuAttr[subMenuCount]].texture);
				
				int powerChoice = 1;				
				// Physical attacks show atkPhysMag[0], and all others show [1].
				if(monInfoSubMenuAttackPhys[subMenuCount] == true){ powerChoice = 0; }
				
				GUI.DrawTexture(new Rect(Screen.width * (0.06f), Screen.height * (0.91f), Screen.width * GetDrawRatioWidth(atkPhysMag[0].texture.width), Screen.height * GetDrawRatioHeight(atkPhysMag[0].texture.height)), atkPhysMag[powerChoice].texture);
				
				Color backGround1 = GUI.color;
				GUI.color = Color.black;
				GUI.Label(new Rect(Screen.width * 0.0305f, Screen.height * 0.712f, Screen.width * 0.45f, Screen.height * 0.3f), monInfoSubMenuAttackDescrip[subMenuCount]);
				GUI.color = backGround1;
				
				// A power of 0 is printed as "-".
				string tempPower = monInfoSubMenuPower[subMenuCount].ToString();
				if(tempPower == "0"){ tempPower = "-"; }
				
				
				GUI.Label(new Rect(Screen.width * 0.12f, Screen.height * (0.92f), Screen.width * 0.4f, Screen.height * 0.3f), "POW:" + tempPower);
				
			}
			
			// Rename result. A null or empty entry leaves the name unchanged. In every case the
			// displayed name is re-read from scriptMonsters and a 0.3 second input delay is set.
			if(monSubMenu2 && entryDone){
				monSubMenu2 = false;
				int tempHold = int.Parse(monsterInfo[14]);
					// Actual Rename Menu
						string tempEntry = GetEntry();
						if(tempEntry != string.Empty && tempEntry != null){
							GetComponent<scriptMonsters>().InstanceSetName(tempHold, GetEntry());
							Debug.Log("Renamed:" + GetEntry());
						}
					monSubMenu2 = false;
					monsterInfo[0] = global.GetComponent<scriptMonsters>().InstanceToName(tempHold);
					menuDelayCount = 0.3f;
			}
			
			
			
		}
		
		
		
		// Item Bank Menu
		if(showItemBank){
			// itemBankBG is indexed by menuCount for the main background, and layer 3 is added
			// while an amount prompt (monSubMenu3 or monSubMenu4) is open.
			GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(itemBankBG[0].texture)*Screen.width, GetDrawRatioHeight(itemBankBG[0].texture)*Screen.height), itemBankBG[menuCount].texture);
			
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.04f, Screen.width * 0.3f, Screen.height * 0.13f), "Tamer Pack");
			GUI.Label(new Rect(Screen.width * 0.64f, Screen.height * 0.04f, Screen.width * 0.3f, Screen.height * 0.13f), "Item Bank");
			
			if(monSubMenu3 || monSubMenu4){
				GUI.DrawTexture(new Rect(0, 0, GetDrawRatioWidth(itemBankBG[0].texture)*Screen.width, GetDrawRatioHeight(itemBankBG[0].texture)*Screen.height), itemBankBG[3].texture);
			}
			if(itemList != null){
				startValue = 0;
				// Six visible rows per column. Once the cursor passes row 5 the window starts at
				// cursor − 5. A cursor at 8 shows rows 3–8 with the highlight on the sixth row.
				// startValue is a field that the inventory block also reads.
				if(subMenuCount > 5){
					startValue = subMenuCount - 5;
				}
				
				GUI.DrawTexture(new Rect(Screen.width * 0.0231f, Screen.height * (0.185f + ((subMenuCount-startValue) * 0.1f)), Screen.width * 0.42f, Screen.height * 0.07f), colorBars[0]);
				Color backGround1 = GUI.color;
				GUI.color = Color.black;
				int endValue = startValue + 6;
				if(endValue > itemList.Length){ endValue = itemList.Length; }
				
					
					
				for(int i1 = startValue; i1 < endValue; i1++){
					
					GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * (0.19f + ((i1-startValue)*0.1f)), Screen.width * 0.4f, Screen.height * 0.05f), itemList[i1]);
					GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * (0.19f + ((i1-startValue)*0.1f)), Screen.width * 0.1f, Screen.height * 0.05f), "x" + itemQuantity[i1].ToString());
				}
				GUI.color = backGround1;
				GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.9f, Screen.width * 0.45f, Screen.height * 0.1f), "Pack to Bank Mode");
			}
			
			int temp0 = subMenuCount2 + 6;
			// The bank column scrolls the same way from subMenuCount2, capped at
			// bankItemList.Length.
			if(bankItemList != null){
				int startValue2 = 0;
				if(subMenuCount2 > 5){
					startValue2 = subMenuCount2 - 5;
				}
				
				GUI.DrawTexture(new Rect(Screen.width * 0.56f, Screen.height * (0.185f + ((subMenuCount2-startValue2) * 0.1f)), Screen.width * 0.42f, Screen.height * 0.07f), colorBars[0]);
				Color backGround1 = GUI.color;
				GUI.color = Color.black;
				temp0 = startValue2 + 6;
				if(temp0 > bankItemList.Length){ temp0 = bankItemList.Length; }
				
					
					
				for(int i1 = startValue2; i1 < temp0; i1++){
					
					GUI.Label(new Rect(Screen.width * 0.57f, Screen.height * (0.19f + ((i1-startValue2)*0.1f)), Screen.width * 0.4f, Screen.height * 0.05f), bankItemList[i1]);
					GUI.Label(new Rect(Screen.width * 0.89f, Screen.height * (0.19f + ((i1 -startValue2)* 0.1f)), Screen.width * 0.1f, Screen.height * 0.05f), "x" + bankItemQuantity[i1].ToString());
				}
				GUI.color = backGround1;
				GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.9f, Screen.width * 0.45f, Screen.height * 0.1f), "Bank to Pack Mode");
			}
	
			// The amount being moved is shown while either amount prompt is open.
			if(monSubMenu3 || monSubMenu4)
			{
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.67f, Screen.width * 0.3f, Screen.height * 0.2f), "x" + itemTossAmt);
			}
	
		
		}
		
		// Inventory Menu
		if(showInventory){
		
		// showInventoryTimer runs from 0 when fully open toward 1 when hidden. The background
		// lifts by 40% of the height times the timer.
		GUI.DrawTexture(new Rect(0, 0 - (Screen.height * (showInventoryTimer*0.4f)), GetDrawRatioWidth(displayInventory[0])*Screen.width, GetDrawRatioHeight(displayInventory[0])*Screen.height), displayInventory[0]);
		
		chosenStyle.label.alignment = TextAnchor.MiddleCenter;
		
		if(menuCount < 0){ menuCount = 0; }
		
		if(showInventoryTimer > 0 && !showInventoryClosing){
			showInventoryTimer -= Time.deltaTime;
		}
		
		// Closing counts the timer up. Past 1 the inventory hides and the over-world menu returns,
		// unless the shop is still open underneath.
		if(showInventoryClosing){
			showInventoryTimer += Time.deltaTime;
			if(showInventoryTimer > 1){
				showInventory = false;
				if(!showShopMenu){
					ToggleOWMenu();
				}
			}
		}
		
		// Draw Choice
		
		
		float offsetCoord = 0f;
		if(menuCount < 7){
			offsetCoord = 0.4f + (0.1f * menuCount);
		} else {
			offsetCoord = 0.4f + (0.1f * menuCount);
		}
		
		// backGround1 is the dimmed colour, with red and green halved and blue set to 0.5.
		// backGround2 is the untouched colour used for the highlighted row.
		Color backGround1 = GUI.color;
		
		Color backGround2 = backGround1;
		backGround1.r *= 0.5f;
		backGround1.g *= 0.5f;
		backGround1.b = 0.5f;
		
		// The two option buttons slide in from the right with the same timer and are drawn dimmed.
		GUI.color = backGround1;
		
		// Placeholder Option Buttons
		GUI.DrawTexture(new Rect(Screen.width * (0.82f) + (Screen.width * (showInventoryTimer*0.4f)), Screen.height * (0.360f), GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[0].texture);
		GUI.DrawTexture(new Rect(Screen.width * (0.82f) + (Screen.width * (showInventoryTimer*0.4f)), Screen.height * (0.540f), GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[0].texture);
		
		GUI.color = backGround2;
			
		// The icon and description are drawn only when menuCount is a valid item index. itemIcons
		// and itemDescription are indexed the same way as itemList.
		if(menuCount < itemList.Length){
			// Item Icon
			GUI.DrawTexture(new Rect(Screen.width * (0.03f), Screen.height * (0.020f - (showInventoryTimer*0.4f)), GetDrawRatioWidth(itemIcons[0].texture.width)*Screen.width, GetDrawRatioHeight(itemIcons[0].texture.height)*Screen.height), itemIcons[menuCount].texture);
			// Item Description
			Color backGround1x1 = GUI.color;
			GUI.color = Color.black;
			GUI.Label(new Rect(Screen.width * (0.18f + 0.05f), Screen.height * (-0.05f - (showInventoryTimer*0.4f)), Screen.width * 0.7f, Screen.height * 0.4f), itemDescription[menuCount]);
			GUI.color = backGround1x1;
		}
			
		// tempEnd is computed from startValue before the next line updates it, so the end of the
		// window comes from the startValue left by the previous call or by the item bank block.
		int tempEnd = startValue + 7;
		if(tempEnd > itemList.Length){ tempEnd = itemList.Length; }
		
		if(menuCount > 3){ startValue = menuCount - 3; } else { startValue = 0; }
		
		for(int i1 = startValue; i1 < tempEnd; i1++){
			// Rows other than the selected one are dimmed. Rows slide in by 80% of the width times
			// the timer, twice the background's rate.
			if(menuCount != i1){
				GUI.color = backGround1;
			}
		GUI.DrawTexture(new Rect(Screen.width * (-0.02f - (showInventoryTimer*0.8f)), Screen.height * (0.34f + ((i1-startValue)*0.16f)), GetDrawRatioWidth(displayInventoryItemButton.texture)*Screen.width, GetDrawRatioHeight(displayInventoryItemButton.texture)*Screen.height), displayInventoryItemButton.texture);
		GUI.color = backGround2;
		
		GUI.color = Color.black;
		GUI.Label(new Rect(Screen.width * 0.04f - (Screen.width * (showInventoryTimer*0.8f)), Screen.height * (0.37f + ((i1-startValue)*0.16f)), Screen.width * 0.5f, Screen.height * 0.1f), itemList[i1]);
			GUI.Label(new Rect(Screen.width * 0.58f - (Screen.width * (showInventoryTimer*0.8f)), Screen.height * (0.37f + ((i1-startValue)*0.16f)), Screen.width * 0.1f, Screen.height * 0.1f), "x" + itemQuantity[i1].ToString());
		GUI.color = backGround2;
		}
		
		// Select Buttons
		if(monSubMenu){
			GUI.Label(new Rect(Screen.width * (0.01f + (subMenuCount * 0.2f)), Screen.height * 0.88f, Screen.width * 0.6f, Screen.height * 0.4f), ">");
			
			chosenStyle.label.alignment = TextAnchor.MiddleCenter;
			
			// Usable items, outside give and sell modes, get three options. All other cases get
			// two. The selected option keeps the undimmed colour.
			if(itemUsable[menuCount] && !giveMode && !sellMode){
				
				GUI.color = backGround1;
				if(subMenuCount == 0){ GUI.color = backGround2;}
				GUI.DrawTexture(new Rect(Screen.width * 0.81f, Screen.height * 0.36f, GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[0].texture);
				GUI.Label(new Rect(Screen.width * 0.61f, Screen.height * 0.24f, Screen.width * 0.6f, Screen.height * 0.4f), itemSubOptions[0]);
				
				GUI.color = backGround1;
				if(subMenuCount == 1){ GUI.color = backGround2;}
				GUI.DrawTexture(new Rect(Screen.width * 0.81f, Screen.height * 0.54f, GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[1].texture);
				GUI.Label(new Rect(Screen.width * 0.61f, Screen.height * 0.42f, Screen.width * 0.6f, Screen.height * 0.4f), itemSubOptions[1]);
				
				GUI.color = backGround1;
				if(subMenuCount == 2){ GUI.color = backGround2;}
				GUI.DrawTexture(new Rect(Screen.width * 0.81f, Screen.height * 0.72f, GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[2].texture);
				GUI.Label(new Rect(Screen.width * 0.61f, Screen.height * 0.6f, Screen.width * 0.6f, Screen.height * 0.4f), itemSubOptions[2]);
				
				GUI.color = backGround2;
			} else {
				
				GUI.color = backGround1;
				if(subMenuCount == 0){ GUI.color = backGround2;}
				GUI.DrawTexture(new Rect(Screen.width * 0.8f, Screen.height * 0.36f, GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[0].texture);
				GUI.Label(new Rect(Screen.width * 0.61f, Screen.height * 0.24f, Screen.width * 0.6f, Screen.height * 0.4f), itemSubOptions[0]);
				
				GUI.color = backGround1;
				if(subMenuCount == 1){ GUI.color = backGround2;}
				GUI.DrawTexture(new Rect(Screen.width * 0.8f, Screen.height * 0.54f, GetDrawRatioWidth(displayInventoryOptionsButton[0].texture)*Screen.width, GetDrawRatioHeight(displayInventoryOptionsButton[0].texture)*Screen.height), displayInventoryOptionsButton[1].texture);
				GUI.Label(new Rect(Screen.width * 0.61f, Screen.height * 0.42f, Screen.width * 0.6f, Screen.height * 0.4f), itemSubOptions[1]);
				
				GUI.color = backGround2;
			}
			
		}
		
		
		// The amount prompt's caption depends on the mode: give, sell, or neither. Each caption is
		// looked up by key.
		if(monSubMenu2){
			if(!giveMode && !sellMode){
				GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.6f, Screen.width * GetDrawRatioWidth(incubator[2].texture.width), Screen.height * GetDrawRatioHeight(incubator[2].texture.height)), incubator[2].texture);
				GUI.Label(new Rect(Screen.width * 0.18f, Screen.height * 0.5f, Screen.width * 0.6f, Screen.height * 0.4f), GetComponent<scriptNPCData>().KeyToText("?000553") + ": x" + itemTossAmt);
			}
			if(giveMode){
				GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.6f, Screen.width * GetDrawRatioWidth(incubator[2].texture.width), Screen.height * GetDrawRatioHeight(incubator[2].texture.height)), incubator[2].texture);
				GUI.Label(new Rect(Screen.width * 0.18f, Screen.height * 0.5f, Screen.width * 0.6f, Screen.height * 0.4f), GetComponent<scriptNPCData>().KeyToText("?000554") + ": x" + itemTossAmt);
			}
			if(sellMode){
				GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.6f, Screen.width * GetDrawRatioWidth(incubator[2].texture.width), Screen.height * GetDrawRatioHeight(incubator[2].texture.height)), incubator[2].texture);
				GUI.Label(new Rect(Screen.width * 0.18f, Screen.height * 0.5f, Screen.width * 0.6f, Screen.height * 0.4f), GetComponent<scriptNPCData>().KeyToText("?000555") + ": x" + itemTossAmt);
			}
		}	
		
		}
		
		// Notebook Menu
		if(showNotebook){
			// The notebook uses the same slide timer as the inventory. Closing past 1 clears the
			// sub-menus, sets a 0.8 second delay, and returns to the over-world menu.
			if(showNotebookTimer > 0 && !showNotebookClosing){
				showNotebookTimer -= Time.deltaTime;
			}
			
			if(showNotebookClosing){
				showNotebookTimer += Time.deltaTime;
				if(showNotebookTimer > 1){
					showNotebook = false;
					
					monSubMenu = false;
					monSubMenu2 = false;
					menuDelayCount = 0.8f;
					
					ToggleOWMenu();
				}
			}
			
			
		
		// Four tabs. The active one uses notebookDisplay[2] and the others [1]; tab icons are
		// entries 4–7. All of them slide down with the timer.
		for(var i1 = 0; i1 < 4; i1++)
		{
			int tempHold = 0;
			
			if(menuCount == i1){ tempHold = 1; }
			
			GUI.DrawTexture(new Rect(Screen.width*(0.053f + (0.1f * showNotebookTimer)), Screen.height*(0.12f+((float)(i1*0.15f)) + (1f*showNotebookTimer)), GetDrawRatioWidth(notebookDisplay[1].texture)*Screen.width, GetDrawRatioHeight(notebookDisplay[1].texture)*Screen.height), notebookDisplay[1+tempHold].texture);
			GUI.DrawTexture(new Rect(Screen.width*(0.055f + (0.1f * showNotebookTimer)), Screen.height*(0.135f+((float)(i1*0.15f)) + (1f*showNotebookTimer)), GetDrawRatioWidth(notebookDisplay[i1+4].texture)*Screen.width, GetDrawRatioHeight(notebookDisplay[i1+4].texture)*Screen.height), notebookDisplay[i1+4].texture);
		}
		
		GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * (1*showNotebookTimer), GetDrawRatioWidth(notebookDisplay[0].texture.width)*Screen.width, GetDrawRatioHeight(notebookDisplay[0].texture.height)*Screen.height), notebookDisplay[0].texture);
		
		Color backGround1 = GUI.color;
		GUI.color = Color.black;
		
		GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.017f + (1 * showNotebookTimer*Screen.height), Screen.width * 0.35f, Screen.height * 0.1f), "The Notebook");
		
		GUI.color = backGround1;
		
		// Page content appears only once the slide is nearly done, when the timer is below 0.1.
		if(showNotebookTimer < 0.1f){
		
			switch (subMenuCount) {
				case 0:
					GUI.DrawTexture(new Rect(Screen.width * 0.23f, Screen.height * 0.62f, GetDrawRatioWidth(notebookDisplay[9].texture)*Screen.width, GetDrawRatioHeight(notebookDisplay[9].texture)*Screen.height), notebookDisplay[9].texture);
					
					backGround1 = GUI.color;
					GUI.color = Color.black;
					
					// Exclamation marks in this text become a space followed by two line breaks.
					string text = notebookMiscText[0].Replace("!"," \n\n");

					GUI.Label(new Rect(Screen.width * 0.13f, Screen.height * 0.14f, Screen.width * 0.65f, Screen.height * 0.7f), text);
										
					GUI.color = backGround1;
					
					break;
				case 1:
					
					if(notebookQuestText != null && notebookQuestText.Length > 0){
						// Quests are listed from subMenuCount2 onward, 39% of the height apart.
						for(int i1 = subMenuCount2; i1 < notebookQuestText.Length; i1++)
						{
							GUI.DrawTexture(new Rect(Screen.width * 0.15f, Screen.height * (0.28f + ((float)(i1-subMenuCount2)*0.39f)), GetDrawRatioWidth(notebookQuestBG.texture)*Screen.width, GetDrawRatioHeight(notebookQuestBG.texture)*Screen.height), notebookQuestBG.texture);
							
							string text1="";
							if(notebookQuestText[i1] != null)
								text1=notebookQuestText[i1];
							if(notebookQuestText[i1] != null){

							
								backGround1 = GUI.color;
								GUI.color = Color.black;
								
								// Each non-null quest line must contain a dash. The part before
								// the first dash is drawn in black as the heading, the part
								// between the first and second dash under it in the default
								// colour. Without a dash the [1] index throws.
								GUI.Label(new Rect(Screen.width * 0.17f, Screen.height * (0.30f + ((i1-subMenuCount2)*0.39f)), Screen.width * 0.6f, Screen.height * 0.2f), text1.Split(new string[]{"-"}, StringSplitOptions.None)[0]);
								GUI.color = backGround1;
								GUI.Label(new Rect(Screen.width * 0.17f, Screen.height * (0.40f + ((i1-subMenuCount2)*0.39f)), Screen.width * 0.6f, Screen.height * 0.2f), text1.Split(new string[]{"-"}, StringSplitOptions.None)[1]);
							
								// A green check is drawn for every non-null quest after the first
								// whose text is longer than one character.
								if(text1.Length > 1 && i1 > 0){
									GUI.color = Color.green;
									GUI.DrawTexture(new Rect(Screen.width * 0.76f, Screen.height * (0.45f + ((i1-subMenuCount2)*0.39f)), Screen.width * GetDrawRatioWidth(checkMark[1].texture), Screen.height * GetDrawRatioHeight(checkMark[1].texture)), checkMark[1].texture);
									GUI.color = backGround1;
								}
							}
						}
					}
					
					backGround1 = GUI.color;
					GUI.color = Color.black;
					
					GUI.Label(new Rect(Screen.width * 0.15f, Screen.height * 0.13f, Screen.width * 0.7f, Screen.height * 0.7f), notebookMiscText[2]);
					
					GUI.color = backGround1;
					
					break;
				default:
					break;
			}
			
			// The arrow beside the tabs follows menuCount at 14% of the height per tab.
			GUI.DrawTexture(new Rect(0, Screen.height * (0.145f + (menuCount * 0.14f)), GetDrawRatioWidth(horArrow.texture.width)*Screen.width, GetDrawRatioHeight(horArrow.texture.height)*Screen.height), horArrow.texture);
		}
		}
		
		// Options Dialogue
		if(textEntry && !showNotebook){
		
			// During text entry outside the notebook, the normal dialogue box is hidden. The
			// prompt and the text typed so far are written into the TextMeshPro box on two lines.
			showDialogueBox = false;
			
			textBox.GetComponent<TextMeshPro>().SetText(showString + "\n" + entry);
			
			}
		
		if(choices){
		
			// Typewriter effect: the full message is set, and maxVisibleCharacters reveals
			// floor(messageScroll) of it. At messageScroll 12.7 the first 12 characters show.
			if(Mathf.Floor(messageScroll) <= message[messageIndex].Length){
			textBox.GetComponent<TextMeshPro>().SetText(message[messageIndex]);
			textBox.GetComponent<TextMeshPro>().maxVisibleCharacters = Mathf.FloorToInt(messageScroll);
		
		// A blinking arrow shows only when another message follows the current one.
		if(messageIndex < message.Length-1 && Mathf.Abs(coolDown) % 2 > 1){ GUI.DrawTexture(new Rect(Screen.width * 0.92f, Screen.height * 0.89f, GetDrawRatioWidth(textArrow.width)*Screen.width, GetDrawRatioHeight(textArrow.height)*Screen.height), textArrow); }
			}
			
		// Once the whole message is revealed, the answers for this message are split on "|".
		// choiceWidth 1–4 picks which of the four text box arrays receives them, and the chosen
		// array needs at least as many boxes as answers.
		if(messageScroll >= message[messageIndex].Length){
			
			if(choiceWidth > 0){
		
				tempChoices = answers[messageIndex].Split(new string[]{"|"}, StringSplitOptions.None);
		
				for(int i1 = 0; i1 < tempChoices.Length; i1++){
				
					if(choiceWidth == 1){
					textBox3Choice[i1].GetComponent<TextMeshPro>().SetText(tempChoices[i1]);
						
					} else if(choiceWidth == 2){
					textBox3ChoiceWide[i1].GetComponent<TextMeshPro>().SetText(tempChoices[i1]);
					
					} else if(choiceWidth == 3){
					textBox5Choice[i1].GetComponent<TextMeshPro>().SetText(tempChoices[i1]);
					
					
					} else if(choiceWidth == 4){
					textBox5ChoiceWide[i1].GetComponent<TextMeshPro>().SetText(tempChoices[i1]);
					}
					
				}
				
			}
		}
		}
		// Loading State
		if(loadingState)
		{
			// Loading overlay. A negative menuDelayCount is reset to 2, so it keeps cycling while
			// loadingState stays set.
			GUI.DrawTexture(new Rect(0, Screen.height * 0.35f, Screen.width, Screen.height * 0.25f), loadingBG.texture);
			
			if(menuDelayCount < 0){ menuDelayCount = 2f; }
			
			int loadFrame = 0;
			if(menuDelayCount > 0.5){ loadFrame = 1; } if(menuDelayCount > 1){ loadFrame = 2;} if(menuDelayCount > 1.5){ loadFrame = 3; }
			
			Color backGround1 = GUI.color;
			GUI.color = Color.black;
			// Shadowed text: a black copy at 43% of the width under the default-coloured copy at
			// 42.5%.
			GUI.Label(new Rect(Screen.width * 0.43f, Screen.height * 0.44f, Screen.width * 0.5f, 500f), "Working...");
			GUI.color = backGround1;
			GUI.Label(new Rect(Screen.width * 0.425f, Screen.height * 0.44f, Screen.width * 0.5f, 500f), "Working...");
		}
		
		// Bug Reporter
		if(screenShotStep > 0)
		{
			// Feedback capture is a step counter, checked from 4 down to 1, so each step advances
			// at most once per call. 1 clears the entry, 2 shows it and waits for F3, 3 saves, and
			// 4 waits out a delay and returns to 0.
			if(screenShotStep == 4 && menuDelayCount < 0)
			{
				screenShotStep = 0;
			}
			
			if(screenShotStep == 3)
			{
				// Save Bug
				string checkForFileName = "feedBack";
				string checkForFileType = ".txt";
				string fileName = string.Empty;
				
				bool checkForFile = true;
				
                // Tries feedBack0.txt up to feedBack99.txt and keeps the first name DoesFileExist
                // reports as absent. If all 100 exist, fileName stays empty and the files are
                // written as ".txt" and ".png" in the folder.
                for(int i1 = 0; i1 < 100; i1++){
					
					checkForFile = DoesFileExist(checkForFileName + i1.ToString() + checkForFileType);
						
					if(!checkForFile){
						fileName = checkForFileName + i1.ToString();
						break;
					}
                }
            
            	string saveLocation = Application.persistentDataPath + "/Resources/Feedback/";
            	
            	if(global.GetComponent<scriptPlatform>().GetPlatform() == "mac")
            	{
            		saveLocation = Application.persistentDataPath;
            		
            		// On mac only the first three path segments are kept. "/a/b/c/d" splits into
            		// "", "a", "b", "c", "d" and becomes "/a/b/Feedback/".
            		string[] splitHold = saveLocation.Split(new string[]{"/"}, StringSplitOptions.None);
            		Debug.Log(splitHold[0] + "/" + splitHold[1] + "/" + splitHold[2] + "/Feedback");
            		
            		saveLocation = splitHold[0] + "/" + splitHold[1] + "/" + splitHold[2] + "/Feedback/";
            	}
            	
				// The folder is created if needed before the writer opens the file.
				if (!Directory.Exists(saveLocation)) {
					Directory.CreateDirectory(saveLocation);
				}
				
				// The file gets the player's position on the first line and the typed feedback
				// after it, in UTF-8. Dispose closes it before the screenshot is requested.
				StreamWriter file = new StreamWriter(File.OpenWrite(saveLocation+ fileName + checkForFileType), Encoding.UTF8);	
            	
            	file.WriteLine(player.transform.position.ToString());
            	file.Write(enterFeedbackEntry); 
            	file.Dispose();	
            	
            	// Save Screenshot
            	ScreenCapture.CaptureScreenshot(saveLocation + fileName + ".png");
            	
            	// The saved path is shown once, on this call. Step 4 then holds for 3 seconds
            	// before the tool resets.
            	debugMessage = "Captured Feedback to: " + saveLocation + fileName;
            	GUI.Label(new Rect(0, 0, Screen.width, Screen.height * 0.5f), debugMessage);
        		
        		screenShotStep = 4;
        		menuDelayCount = 3f;
			}
			
			// Draw Screen 2
			if(screenShotStep == 2)
			{
				// Step 2 shows the typed feedback over its own background. F3 moves on to saving
				// once the 0.5 second delay from step 1 has run out.
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), enterFeedbackBG.texture);
				GUI.Label(new Rect(Screen.width*0.04f, Screen.height*0.13f, Screen.width*0.88f, Screen.height*0.85f), enterFeedbackEntry);
				
				if(menuDelayCount < 0)
				if(Input.GetKeyDown(KeyCode.F3))
				{
					screenShotStep = 3;
					menuDelayCount = 1f;
				}
			}
			
			// Draw Screen 1
			if(screenShotStep == 1)
			{
				// Step 1 clears the previous text and moves straight to step 2.
				enterFeedbackEntry = string.Empty;
				
				screenShotStep = 2;
				menuDelayCount = 0.5f;
			}
	
		}
		
		
		// The subCamera texture covers the full screen and is drawn after every menu above, so
		// only the message box and scanline appear over it.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), subCamera);
		
		// Message Box
		if(showMessage && !choices){
		
			// The speaker name box is turned on when speakerString has text. Nothing here turns it
			// off.
			if(speakerString != null && speakerString != string.Empty)
			{
				textBoxSpeaker.SetActive(true);
				textBoxSpeaker.GetComponent<TextMeshPro>().SetText(speakerString);
				textBoxSpeakerBG.SetActive(true);
			}

			// Message text is written only after animCount passes 0.59, while the message exists
			// and the reveal has not run past its length. The accept prompt is drawn under the
			// same conditions.
			if(animCount > 0.59f)
			if(message[messageIndex] != null)
			if(messageIndex < message.Length)
			if(Mathf.Floor(messageScroll) <= message[messageIndex].Length)
			{
				textBox.GetComponent<TextMeshPro>().SetText(message[messageIndex]);
				textBox.GetComponent<TextMeshPro>().maxVisibleCharacters = Mathf.FloorToInt(messageScroll);
		
				GUI.DrawTexture(new Rect(Screen.width * 0.88f, Screen.height * 0.89f, GetDrawRatioWidth(acceptButtonSpr[controllerId].texture.width)*Screen.width, GetDrawRatioHeight(acceptButtonSpr[controllerId].texture.height)*Screen.height), acceptButtonSpr[controllerId].texture);
						
			}
				
		}
		
		// Scanline
		if(showScanline){
			
			// The scanline overlay is forced to full alpha whatever GUI.color holds, and the
			// previous colour is restored after it is drawn.
			Color backGround1 = GUI.color;
			
			Color backGround2 = backGround1;
			backGround1.a = 1f;
			GUI.color = backGround1;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), scanline0);
			
			GUI.color = backGround2;
					
		}
		
		}
	}
}
