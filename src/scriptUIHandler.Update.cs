/*
 * Runs the per-frame input and state machine for the dialogue box, text entry and every popup
 * menu, and does nothing until initialized is true. Each frame it counts the shared timers down,
 * then runs one block per menu, each gated by its show flag. From the overworld menu down to the
 * choice menu, every block also sits inside a test that timerToResetAndFree has run out. Most
 * handlers read buttons from the input manager on the global object, accept a press only once
 * menuDelayCount is below zero, and then set a short delay so one press is not read twice. Every
 * menu reuses the cursor fields menuCount, subMenuCount and the monSubMenu flags, which keep their
 * values unless reset. A menu closes by fading out and setting timerToResetAndFree, and the
 * collapse block at the end then hides every panel, clears the menu flags, calls Reset and frees
 * the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Rewired.UI.ControlMapper;
using Rewired;

public partial class scriptUIHandler : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once per frame. The blocks run in source order, so a flag or delay set by
	/// an earlier block is already seen by later blocks in the same frame. Several handlers rely on
	/// this, because a press that sets menuDelayCount above zero makes any later check for the same
	/// button fail in that frame.
	/// </summary>
	void Update()
	{
		// Control transitions after initialization
		if (initialized == true)
		{

			// Count Timers Down
			menuDelayCount -= Time.deltaTime;
			// Every timer drops by the frame time and goes negative once it is not reset. Most
			// checks treat any value below zero as expired, so a value of 0.2 set after a press
			// blocks the guarded input for about 0.2 s.
			coolDown -= Time.deltaTime;
			// timerToResetAndFree does two jobs. While it is positive it blocks every menu block
			// below, and it drives the collapse block at the end, which fires while the timer is
			// between 0 and 0.1. A value of 0.5 therefore closes the menus about 0.4 s later.
			timerToResetAndFree -= Time.deltaTime;
			// loadTimer hides the loading screen while it is between 0 and 0.2 s, a short window
			// near the end of its count.
			loadTimer -= Time.deltaTime;
			// controlTimer only paces the refresh of the on-screen button labels further down.
			controlTimer -= Time.deltaTime;
			// netEggSeekTimer times the net egg search in the lounge menu. That menu polls for an
			// egg while the timer is positive and takes no input until it is below zero.
			netEggSeekTimer -= Time.deltaTime;

			// Only allow Control binding button functional while the control map is open
			if (toggleButtonBind == true && controllerMapper.GetComponent<ControlMapper>().isOpen == false)
			{
				// The bind flag follows the mapper window, so on the first frame the ControlMapper
				// is closed the flag goes back to false, whatever path closed the window.
				toggleButtonBind = false;
			}

			// Screenshot Text Entry
			if (screenShotStep > 0)
			{
				// The character goes through a separate local so it can be compared after it has
				// been appended. Input.inputString holds every character typed since the last
				// frame, so several keys pressed in one frame are handled in order.
				char c;
				// Process events
				foreach (char c2 in Input.inputString)
				{
					c = c2;
					// Every typed character, the backspace included, is appended before it is
					// inspected. This is why the deletion below removes two characters.
					enterFeedbackEntry += c;
                    // The typed character is appended before the check, so a backspace arrives as
                    // its own last character. Cutting two characters removes both the backspace
                    // and the character before it: "ab" plus backspace is "ab\b", which becomes
                    // "a".
                    if (c == "\b"[0] || c == "\bd"[0])
                    {
                        if (enterFeedbackEntry.Length > 1)
                        {
                            enterFeedbackEntry = enterFeedbackEntry.Substring(0, enterFeedbackEntry.Length - 2);
                        }
                        else
                        {
                            // This covers a backspace on an empty entry, where the string holds
                            // only the backspace itself.
                            enterFeedbackEntry = string.Empty;
                        }
                    }
                }
			}

			// Control Netmenu
			if (showNetMenuOnConnect == true)
			{
				// This polls each frame until the client connects, then opens the net menu once
				// and clears the request.
				if (GetComponent<NetClient>().IsConnected() == true)
				{
					Debug.Log("Client is connected");
					showNetMenuOnConnect = false;
					// The net menu opens with Toggle(true) on the one frame the connection is
					// first seen, because the request flag is cleared on that frame.
					GetComponent<NetClient>().Toggle(true);
				}
			}

			// Change control text
			if (controlTimer < 0)
			{
				// Button labels are refreshed every 2 seconds rather than every frame.
				// controlTimer is reset after each refresh, so the call repeats on that cycle
				// while initialized stays true.
				SetProperTextButtons();
				controlTimer = 2;
			}

			// Debug powers - toggle Bound
			if (Input.GetKeyDown(KeyCode.F1) && debugFunctions == true)
			{
				// F1, F2 and F11 do nothing unless debugFunctions is set. F1 flips showDebug and
				// the player's mapBound in opposite directions, so turning the debug display on
				// frees the player from the map bounds and turning it off binds them again.
				if(showDebug == true)
				{
					showDebug = false;
					player.GetComponent<scriptOWPlayer>().mapBound = true;
				}
				else
				{
					showDebug = true;
					player.GetComponent<scriptOWPlayer>().mapBound = false;
				}
			}

			// Nuke all encounters
			if (Input.GetKeyDown(KeyCode.F2) && debugFunctions == true)
			{
				// F2 collects every object tagged RandomEncounter that exists right now and
				// destroys each one.
				GameObject[] enc = GameObject.FindGameObjectsWithTag("RandomEncounter");
				for (int a = 0; a < enc.Length; a++)
				{
					Destroy(enc[a]);
				}
				// The player's canEncounter flag is turned off along with the cleanup.
				player.GetComponent<scriptOWPlayer>().canEncounter = false;
			}

			// Screenshot
			if (Input.GetKeyDown(KeyCode.F3) && menuDelayCount < 0 && screenShotStep == 0)
			{
				// F3 starts the screenshot step only when no step is running and the menu delay
				// has run out. The 1 s delay set next also holds back every other delayed menu
				// press for that second.
				screenShotStep = 1;
				menuDelayCount = 1f;
			}

			// Scanline
			if (Input.GetKeyDown(KeyCode.F4))
			{
				// F4 flips the scanline flag with no debug check and no delay. Display settings
				// row 2 changes the same flag.
				showScanline = !showScanline;
			}

			// TOGGLE CAMERA
			if (Input.GetKeyDown(KeyCode.F11) && debugFunctions == true)
			{
				// F11 looks up the main camera by tag each time and sets its free mode to the
				// opposite of its current value.
				GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
				cam.GetComponent<scriptCamFollowPlayer>().SetDebugFree(!cam.GetComponent<scriptCamFollowPlayer>().GetDebugFree());
			}

			// Collapse Loading Screen
			if (loadTimer < 0.2f && loadTimer > 0f)
			{
				// The window from 0 to 0.2 s usually lasts several frames, so these lines can run
				// more than once. Only the log repeats, because the flag and the deactivation give
				// the same result each time.
				Debug.Log("DONE LOADING");
				loadingState = false;
				loadingHani.SetActive(false);
			}

			// Decrement Input Delay
			inputDelay -= Time.deltaTime;

			// Messages and Dialogue
			if (showMessage == true)
			{
				// Plain messages are handled here. A message that ends in a choice skips this
				// block, and its text streaming and answer handling are done further down.
				if (choices == false)
				{
					// The auto-scroll countdown only runs for plain messages. Once autoScroll is
					// on and the countdown passes zero, the advance test below treats it like an
					// accept press.
					autoScrollTimer -= Time.deltaTime;

					// text streaming
					if (message[messageIndex] != null)
					{
						if (Mathf.FloorToInt(messageScroll) < message[messageIndex].Length)
						{
							// The text advances in two guarded steps per frame, so it runs at
							// about twice txtSpd characters per second. With txtSpd 30 and 0.016 s
							// frames, that is about 0.96 characters per frame. Each guard stops
							// the count once it reaches the message length.
							if (animCount > 1)
							{
								messageScroll += txtSpd * Time.deltaTime;
								if (Mathf.FloorToInt(messageScroll) < message[messageIndex].Length)
								{
									messageScroll += txtSpd * Time.deltaTime;
								}
							}
						}
					}

					//get speaker's name
					if (message[messageIndex] != null)
					{
						// A leading tag such as "[Name]Hello" sets speakerString to "Name" and
						// strips the tag from the message. Because the tag is removed, this runs
						// only once for each message.
						if (message[messageIndex].Contains("["))
						{
							var split = message[messageIndex].Split(new string[] { "[" }, System.StringSplitOptions.None);
							// split[1] is the text after the first "[", and everything before the
							// next "]" in it becomes the speaker. "[Guide]Hi there" gives
							// speakerString "Guide" and leaves "Hi there" as the message.
							speakerString = split[1].Split(new string[] { "]" }, System.StringSplitOptions.None)[0];
							message[messageIndex] = message[messageIndex].Replace("[" + speakerString + "]", string.Empty);
						}
					}

					//switch to next message
					if ((@global.GetComponent<scriptInputManager>().OnButtonDown("accept") || (autoScroll == true && autoScrollTimer < 0)))
					{
						// While paused, neither accept nor auto-scroll advances the text. The
						// auto-scroll countdown keeps running, so if it has expired by the time
						// the pause ends, the text advances on the next frame.
						if (paused == false)
						{
							if (message[messageIndex] != null)
							{
								// The reveal target is the last character. When TextMeshPro
								// overflows the current page, the target becomes the first
								// overflowing character instead, so one press fills only the
								// visible page. On the last page it goes back to the full length.
								int index = message[messageIndex].Length-1;
								// Example: a 200-character message that overflows its first page
								// at index 120 reveals up to 120 on the first press. Once
								// pageToDisplay reaches pageCount, the target becomes 199.
								if(textBox.GetComponent<TextMeshPro>().firstOverflowCharacterIndex != -1)
								{
									index = textBox.GetComponent<TextMeshPro>().firstOverflowCharacterIndex;
								}
								if (textBox.GetComponent<TextMeshPro>().pageToDisplay >= textBox.GetComponent<TextMeshPro>().textInfo.pageCount)
								{
									index = message[messageIndex].Length - 1;
								}

								// The first press completes the visible text. Only a press on
								// fully shown text turns the page or moves to the next message.
								if (messageScroll < index)
								{
									messageScroll = index;
								}
								else
								{
									// This branch only runs when the visible text is already
									// complete, so the switch sound marks an actual advance, not a
									// skip to the end.
									@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
									// A single-page message, or one already on its last page,
									// moves on to the next entry. Otherwise only the page counter
									// moves forward, and the scroll resumes from the current
									// page's end.
									if (textBox.GetComponent<TextMeshPro>().textInfo.pageCount == 1 || textBox.GetComponent<TextMeshPro>().pageToDisplay >= textBox.GetComponent<TextMeshPro>().textInfo.pageCount)
									{
										// Moving to the next entry resets the page to 1, clears
										// the box and sets the scroll back to 0, so the next
										// message streams from its first character.
										messageIndex++;
										textBox.GetComponent<TextMeshPro>().pageToDisplay = 1;
										textBox.GetComponent<TextMeshPro>().SetText(string.Empty);
										messageScroll = 0;
										
									}
									else
									{
										textBox.GetComponent<TextMeshPro>().pageToDisplay = textBox.GetComponent<TextMeshPro>().pageToDisplay + 1;
										textBox.GetComponent<TextMeshPro>().SetText(string.Empty);
										messageScroll = index;
									}
								}
								// This delays choice input and restarts the auto-scroll countdown,
								// so auto-scroll waits 7 seconds after each press.
								inputDelay = 3;
								// The auto-scroll countdown restarts at 7 s after every press.
								autoScrollTimer = 7;
							}

							//close message
							if (messageIndex >= message.Length || message[messageIndex] == null)
							{
								// The message ends when the index has run past the array or lands
								// on a null entry, so a null works as an end marker inside a
								// longer array. The length check comes first, so the null check
								// never reads past the end.
								showMessage = false;
								messageComplete = true;
								// menuDelayCount 0.3 makes later handlers in this frame and the
								// next 0.3 s ignore the press that closed the message, so it does
								// not also act in another menu.
								menuDelayCount = 0.3f;
								textBox.SetActive(false);
								textBoxBG.SetActive(false);
								textBoxSpeaker.SetActive(false);
								textBoxSpeakerBG.SetActive(false);
								// Only the choice boxes for the active width are hidden. Widths 1
								// to 4 map to the 3-choice, 3-wide, 5-choice and 5-wide box sets.
								if (tempChoices != null)
								{
									// The loop runs over the length of tempChoices, so it assumes
									// the active box set has at least that many entries.
									for (int a = 0; a < tempChoices.Length; a++)
									{
										if (choiceWidth == 1)
										{
											textBox3Choice[a].SetActive(false);
										}
										else if (choiceWidth == 2)
										{
											textBox3ChoiceWide[a].SetActive(false);
										}
										else if (choiceWidth == 3)
										{
											textBox5Choice[a].SetActive(false);
										}
										else if (choiceWidth == 4)
										{
											textBox5ChoiceWide[a].SetActive(false);
										}
									}
								}
								// The page number goes back to 1 so the next message starts on its
								// first page.
								textBox.GetComponent<TextMeshPro>().pageToDisplay = 1;
								coolDown = 0.2f;
								Debug.Log("Message Complete");
								if (freePlayerPostMessage == true)
								{
									// With freePlayerPostMessage set, the player is released as
									// the message closes. Otherwise the player's state is left as
									// it was.
									player.GetComponent<scriptOWPlayer>().Free();
								}

								// The menu square is turned off and the index reset, so the next
								// message starts from entry 0.
								ToggleMenuSquare("off");
								messageIndex = 0;
							}
						}
					}
				}
					
			}

			if (showMessage == true)
			{
				if(choices == true)
				{
					// In a choice prompt the question still streams at the same rate and behind
					// the same animCount gate as a plain message.
					if (animCount > 1)
					{
						// A choice prompt still streams its question text, but it has no accept
						// handling here. The choice menu block further down handles it.
						if (Mathf.FloorToInt(messageScroll) < message[messageIndex].Length)
						{
							messageScroll += txtSpd * Time.deltaTime;
							if (Mathf.FloorToInt(messageScroll) < message[messageIndex].Length)
							{
								messageScroll += txtSpd * Time.deltaTime;
							}
						}
					}
				}
			}

			// Text Entry
			if (textEntry == true)
			{
				char c;

				// Process events
				foreach (char c2 in Input.inputString)
				{
					c = c2;
					// Once entry holds entryLimit characters, no typed character is added at all.
					// With a limit of 10 and "abcdefghij" entered, the next key is ignored.
					if (entry.Length < entryLimit)
					{
						// Return and newline are never stored. The confirm button ends entry
						// instead.
						if(c != "\r"[0] && c != "\n"[0])
						{
							// Each character is compared with every entry of illegalCharacters,
							// and the first match stops the scan and rejects it.
							bool char_is_legal = true;
							for(int a = 0; a < illegalCharacters.Length; a++)
							{
								if(c == illegalCharacters[a])
								{
									char_is_legal = false;
									break;
								}
							}
							if(char_is_legal == true)
							{
								entry += c;
							}
						}
						
					}

					
					// This is the same trick as the screenshot entry. A backspace is never
					// appended while the entry is at entryLimit, so at the limit it still deletes
					// the last two characters: the newest typed character and the one before it.
					if (c == "\b"[0] || c == "\bd"[0])
					{
						Debug.Log("entry length:" + entry.Length);
						// Two characters come off only when at least two are present. An entry of
						// one character, or the appended backspace alone, becomes empty.
						if (entry.Length > 1)
						{
							entry = entry.Substring(0, entry.Length - 2);
						}
						else
						{
							entry = string.Empty;
						}
					}
				}

				//exit text entry
				if (@global.GetComponent<scriptInputManager>().OnButtonDown("enter") && entry.Length > 0)
				{
					// Confirm only works once at least one character has been typed, so an empty
					// entry stays open. It then closes entry mode, sets entryDone and hides the
					// same four text panels the message close hides.
					textEntry = false;
					entryDone = true;
					ToggleMenuSquare("off");

					messageComplete = true;
					menuDelayCount = 0.3f;
					textBox.SetActive(false);
					textBoxBG.SetActive(false);
					textBoxSpeaker.SetActive(false);
					textBoxSpeakerBG.SetActive(false);
				}

				if (@global.GetComponent<scriptInputManager>().OnButtonDown("select"))
				{
					// Select fills the entry with a default. It takes the egg arena's tempName
					// when the monster list holds more than one entry, and a fixed name when it
					// holds one or none.
					if(GetComponent<scriptMonsters>().list.Length > 1)
					{
						entry = eggArena.GetComponent<scriptEggArena>().tempName;
					}
					else
					{
						entry = "Alden";
					}
				}
			}

			// Miscellaneous menu popup

			if (timerToResetAndFree < 0)
			{
				// The test on timerToResetAndFree above encloses every menu block from here down
				// to the choice menu, not only the overworld menu. While a close is counting down,
				// none of them reads input.
				if(showOWMenu == true)
				{
					// Once closing is set, this block stops reading input.
					if(closing == false) {
					// The menu takes input only once the fade has reached 0.9, so presses during
					// the fade-in are ignored.
					if(fadeHold > 0.9)
					{
						// Open option
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
						{
							// Accept passes the option value stored at menuCount in
							// showOWMenuOpts, not the index itself, to ToggleOWMenuOption.
							ToggleOWMenuOption(showOWMenuOpts[menuCount]);
						}

						// Show Tamer Card
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("select"))
						{
							// Select opens the tamer card over the menu.
							ToggleTamerCard(true);
						}

						//close
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") || @global.GetComponent<scriptInputManager>().OnButtonDown("enter") || Input.GetKeyDown(KeyCode.Escape))
						{
							// Cancel, enter or the Escape key only set closing, which stops this
							// block from taking any more input.
							closing = true;
						}

						//cursor move right
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && showOWMenu == true && menuCount < showOWMenuOpts.Length - 1)
						{
							// The options form a grid five wide. Left and right step by one across
							// the whole list, and up and down step by five.
							menuCount++;
							menuDelayCount = 0.1f;
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						}

						//cursor move left
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && showOWMenu == true && menuCount > 0)
						{
							menuCount--;
							menuDelayCount = 0.1f;
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						}

						//cursor move up
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && showOWMenu == true && menuCount > 4)
						{
							menuCount -= 5;
							menuDelayCount = 0.1f;
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						}

						//cursor move down
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && showOWMenu == true && menuCount < 5 && showOWMenuOpts.Length > (menuCount + 5))
						{
							// Down needs an option five places ahead. With 8 options, down from
							// index 2 goes to 7, while from index 3 it is refused, because 8 is
							// not greater than 8.
							menuCount += 5;
							menuDelayCount = 0.1f;
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						}
					}
				}
				
			}

			//Party menu
				if (showPartyMonsterSelect == true)
				{
					//get submenu action
					if (monSubMenu == true)
					{
						//info menu
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
						{
							// Row 1 opens the info view for the highlighted party slot and hides
							// the party list.
							if (subMenuCount == 1)
							{
								monSubMenu = false;

								showPartyMonsterSelect = false;

								int[] party = @global.GetComponent<scriptMonsters>().GetPartyMonsters();

								// The info is loaded for the highlighted slot before the info view
								// is toggled on, so the view opens already filled. subMenuCount
								// goes back to 0 for the next time the submenu opens.
								GetMonsterInfo(menuCount);

								ToggleMonsterInfo();

								subMenuCount = 0;

							}
							//select monster for battle
							else if (subMenuCount == 0)
							{
								
								//select for items
								if(showPartyMonsterSelectItem == -1)
								{
									// In return mode, a living monster is picked and handed back
									// through showPartyMonsterSelectValue. In battle, picking the
									// monster already out does nothing.
									if (showPartyMonsterSelectReturn == true && partyHP[menuCount] > 0)
                                    {
                                        bool SendSign = false;                                        
                                        GameObject battleObject = GameObject.FindGameObjectWithTag("BattleScreen");
                                        if (battleObject != null)
                                        {
                                            if (menuCount != battleObject.GetComponent<scriptBattle>().selectedMonster)
                                            {
                                                SendSign = true;
                                            }
                                        }
                                        else
                                        {
                                            SendSign = true;
                                        }
                                        if (SendSign == true)
                                        {
                                            showPartyMonsterSelectValue = menuCount;
                                            // The chosen slot is stored in
                                            // showPartyMonsterSelectValue before Reset runs.
                                            Reset();
                                        }  
                                    }
									else if(monsterDied == false && GameObject.FindGameObjectWithTag("BattleScreen") == null)
									{
										// Outside battle, and when no monster has died, confirming
										// a slot swaps it with slot 0 and makes it the lead. A
										// party [4, 9, 2] with slot 2 picked becomes [2, 9, 4].
										int[] party = @global.GetComponent<scriptMonsters>().GetPartyMonsters();
										int tmp = party[0];
										party[0] = party[menuCount];
										party[menuCount] = tmp;
										// The swapped array is written back to the party. The
										// party info is reloaded, the submenu closed and the
										// follower reset, so the new lead is what the player sees.
										@global.GetComponent<scriptMonsters>().party = party;
										menuDelayCount = 0.2f;
										GetPartyInfo();
										monSubMenu = false;
										player.GetComponent<scriptOWPlayer>().ResetFollowMonster();
										Debug.Log("TEAM HAS BEEN REORDERED");

									}
								}
								else
								{
									// When the list was opened from the inventory, the chosen
									// monster gets the pending item.
									ApplyItemEffect(showPartyMonsterSelectItem, menuCount);
								}
							}
							else if (subMenuCount == 2)
							{
								// Row 2 is the back option. With an item pending it closes the
								// list and returns to the inventory, and otherwise it only closes
								// the submenu.
								if(showPartyMonsterSelectItem != -1)
								{
									menuDelayCount = 0.2f;
									showPartyMonsterSelect = false;
									ToggleInventory(false, false, false);
									chosenStyle.label.alignment = TextAnchor.UpperLeft;
									monSubMenu = false;
								}
								else
								{
									subMenuCount = 0;
									monSubMenu = false;
									menuDelayCount = 0.25f;
								}
							}
						}
					}

					//move cursor right
					if (monSubMenu == false)
					{
						// Left and right move across the party slots only while the submenu is
						// closed, and never in a cutscene. partyAttr.Length is the upper bound of
						// the slot index.
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && menuCount < partyAttr.Length - 1 && cutsceneMode == false)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
							menuCount++;
							menuDelayCount = 0.2f;
						}

						//move cursor left
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && menuCount > 0 && cutsceneMode == false)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch0");
							menuCount--;
							menuDelayCount = 0.2f;
						}
					}

					//move sub menu cursor down
					if (monSubMenu == true)
					{
						// Up and down move the submenu rows only while the submenu is open, so
						// these buttons never drive both cursors at once.
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && subMenuCount < monSubMenuOpt.Length - 1)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
							subMenuCount++;
							menuDelayCount = 0.2f;
						}

						//move sub menu cursor up
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
							subMenuCount--;
							menuDelayCount = 0.2f;
						}
					}


					//open
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && cutsceneMode == false)
					{
						// The sound plays only for plain party browsing, not when picking a target
						// for an item.
						if(showPartyMonsterSelectItem == -1)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						}
					
						//select clicked
						menuDelayCount = 0.2f;

						//toggle submenu
						monSubMenu = true;

						
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && cutsceneMode == false)
					{
						
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						//close sub menu
						if (monSubMenu == true)
						{
							// With the submenu open, cancel closes only the submenu and leaves the
							// party list up.
							monSubMenu = false;

							menuDelayCount = 0.2f;
						}
						else
						{
							// Cancel on the root list closes it in one of three ways. It goes back
							// to the overworld menu, it returns -9 as "no pick" to a waiting
							// caller, or it goes back to the inventory when an item was pending.
							if (monsterDied == false && showPartyMonsterSelectItem == -1)
							{
								if (showPartyMonsterSelectReturn == false)
								{
									// Closing the list in plain browse mode reads the party again
									// to refresh the follower, then reopens the overworld menu
									// with its cursor at 0.
									menuDelayCount = 0.2f;
										showPartyMonsterSelect = false;

										int[] party = @global.GetComponent<scriptMonsters>().GetPartyMonsters();

										//Create Follow Monster

										GameObject follow = GameObject.FindGameObjectWithTag("FollowMonster1");
										// The follower is refreshed so it shows the new slot 0
										// after any reordering.
										if (party.Length > 0)
										{
											follow = GameObject.FindGameObjectWithTag("FollowMonster1");
											follow.GetComponent<scriptFollowMonster>().SetMonster(party[0], @global.GetComponent<scriptMonsters>().InstanceToPaletteID(party[0]));
										}

										ToggleOWMenu();
										myStyle640.label.alignment = TextAnchor.UpperCenter;
										menuCount = 0;

								}
								else
								{

									// For a caller waiting on a pick, -9 is stored as the value
									// after Reset, together with the cleared return and death
									// flags.
									Reset();

									showPartyMonsterSelectValue = -9;
									showPartyMonsterSelectReturn = false;
									monsterDied = false;
								}
							}
							// This check is separate from the one above, so with an item pending
							// cancel always goes back to the inventory, even when monsterDied is
							// set.
							if (showPartyMonsterSelectItem != -1)
							{
								menuDelayCount = 0.2f;
								showPartyMonsterSelect = false;
								ToggleInventory(false, false, false);
								chosenStyle.label.alignment = TextAnchor.UpperLeft;
								menuCount = 0;
							}
							// The lounge menu's choice boxes and monster boxes were hidden when
							// the party list opened, so they are shown again here.
							if(showMerrylMenu == true)
							{
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									textBoxMiscChoices[a].SetActive(true);
								}
								miscMonsterBoxes[0].SetActive(true);
								miscMonsterBoxes[1].SetActive(true);
							}
						}
					}
				}

				if (showSettings == true)
				{
					// menuCount picks the settings tab and subMenuCount picks the row. Row 0 is
					// the tab strip, so left and right switch tabs only there.
					switch (menuCount)
					{
						//master switch
						case 0:

							//submenu = 0, cursor only 
							switch (subMenuCount)
							{
								//cursor next/prev
								case 0:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && subMenuCount == 0 && menuCount < 4)
									{
										// Tab switching is limited to tabs 0 to 4, the five cases
										// of the outer switch, and only works on row 0.
										menuCount++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && subMenuCount == 0 && menuCount > 0)
									{
										menuCount--;
										menuDelayCount = 0.2f;
									}
									break;

								//exp share boolean
								case 1:

									//toggle value
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										partyExpShare = !partyExpShare;
										menuDelayCount = 0.2f;
									}
									// On a boolean row, left sets true, right sets false and
									// accept flips the value. The same layout is used for every
									// on/off row below.
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										partyExpShare = false;
										menuDelayCount = 0.2f;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										partyExpShare = true;
										menuDelayCount = 0.2f;
									}
									break;

								//control button
								case 2:

									//show menu to change controls
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										// Row 2 opens the control binding screen. The
										// toggleButtonBind check at the top of Update clears the
										// bind flag once the mapper is closed.
										ToggleButtonBind(true);
										menuDelayCount = 0.2f;
									}
									break;

								//restart game
								case 3:

									//restart game
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										// Restart reloads the active scene by name.
										// SceneManager.LoadScene finishes on a later frame, so the
										// rest of this Update still runs.
										SceneManager.LoadScene(SceneManager.GetActiveScene().name);
										menuDelayCount = 0.2f;
									}
									break;

								//quit game
								case 4:

									//quit game
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										// Application.Quit closes a built game and is ignored in
										// the editor.
										Application.Quit();
										menuDelayCount = 0.2f;
									}
									break;
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && subMenuCount > 0)
							{
								// Up and down are read after the row switch, so the row handler
								// above always sees the row from before this frame's move. Down
								// stops when subMenuCount equals the label count in
								// showSettingsText1.
								subMenuCount--;
								menuDelayCount = 0.2f;
							}

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && subMenuCount < showSettingsText1.Length)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
							}
							break;

						//display settings
						case 1:

							//submenu = 0, cursor only 
							switch (subMenuCount)
							{
								//cursor next/prev
								case 0:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && subMenuCount == 0 && menuCount < 4)
									{
										menuCount++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && subMenuCount == 0 && menuCount > 0)
									{
										menuCount--;
										menuDelayCount = 0.2f;
									}
									break;

								//show settings change
								case 1:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && showSettingsResolutionsIndex < showSettingsResolutions.Length - 1)
									{
										// Left and right only move the resolution index. Nothing
										// changes on screen until accept applies it.
										showSettingsResolutionsIndex++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && showSettingsResolutionsIndex > 0)
									{
										showSettingsResolutionsIndex--;
										menuDelayCount = 0.2f;
									}

									//change screen resolution
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										// Each index maps to one preset resolution. Indexes 0 to 3
										// are windowed, and index 4 is full screen at 1600x900.
										switch (showSettingsResolutionsIndex)
										{
											case 0:
												// The third argument of Screen.SetResolution picks
												// full screen. It is false for the four windowed
												// sizes.
												Screen.SetResolution(800, 450, false);
												break;
											case 1:
												Screen.SetResolution(1200, 675, false);
												break;
											case 2:
												Screen.SetResolution(1600, 900, false);
												break;
											case 3:
												Screen.SetResolution(2400, 1800, false);
												break;
											case 4:
												Screen.SetResolution(1600, 900, true);
												break;
										}
									}
									break;

								//scanline
								case 2:

									//toggle value
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										showScanline = !showScanline;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										showScanline = false;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										showScanline = true;
									}
									break;

								//clock
								case 3:

									//toggle value
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										showHUDClock = !showHUDClock;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										showHUDClock = false;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										showHUDClock = true;
									}
									break;

								//inventory
								case 4:

									//toggle value
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										showHUDInventory = !showHUDInventory;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										showHUDInventory = false;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										showHUDInventory = true;
									}
									break;

								//party
								case 5:

									//toggle value
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										showHUDParty = !showHUDParty;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										showHUDParty = false;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										showHUDParty = true;
									}
									break;
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
							}

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && subMenuCount < showSettingsText2.Length)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
							}
							break;

						//sound settings
						case 2:

							//submenu = 0, cursor only 
							switch (subMenuCount)
							{
								//cursor next/prev
								case 0:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && subMenuCount == 0 && menuCount < 4)
									{
										menuCount++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && subMenuCount == 0 && menuCount > 0)
									{
										menuCount--;
										menuDelayCount = 0.2f;
									}
									break;

								case 1:
									//change master volume
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										// Row 1 changes the audio limit in steps of 0.2 with no
										// bound check here. Row 2 uses steps of 0.1 and only while
										// the limit is inside 0 to 1.
										GetComponent<scriptJukebox>().SetAudioLimit(GetComponent<scriptJukebox>().GetAudioLimit() + 0.2f);
										menuDelayCount = 0.2f;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptJukebox>().SetAudioLimit(GetComponent<scriptJukebox>().GetAudioLimit() - 0.2f);
										menuDelayCount = 0.2f;
									}
									break;

								case 2:
									//change audio volume
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && GetComponent<scriptJukebox>().GetAudioLimit() < 1)
									{
										GetComponent<scriptJukebox>().SetAudioLimit(GetComponent<scriptJukebox>().GetAudioLimit() + 0.1f);
										menuDelayCount = 0.2f;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && GetComponent<scriptJukebox>().GetAudioLimit() > 0)
									{
										GetComponent<scriptJukebox>().SetAudioLimit(GetComponent<scriptJukebox>().GetAudioLimit() - 0.1f);
										menuDelayCount = 0.2f;
									}
									break;

							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
							}

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && subMenuCount < showSettingsText3.Length)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
							}
							break;

						//difficulty 
						case 3:

							//submenu = 0, cursor only 
							switch (subMenuCount)
							{
								//cursor next/prev
								case 0:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && subMenuCount == 0 && menuCount < 4)
									{
										menuCount++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && subMenuCount == 0 && menuCount > 0)
									{
										menuCount--;
										menuDelayCount = 0.2f;
									}
									break;

								//tamer brain
								case 1:
									// Each difficulty and randomizer setting is a 0/1 flag. Left
									// sets 0, right sets 1 and accept flips it.
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										// Rows 1 to 5 of this tab each write one integer flag on
										// the difficulty component on this object.
										GetComponent<scriptDifficulties>().tamerAI = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().tamerAI = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if(GetComponent<scriptDifficulties>().tamerAI == 0)
										{
											GetComponent<scriptDifficulties>().tamerAI = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().tamerAI = 0;
										}
									}
									break;

								//item loss
								case 2:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().itemLoss = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().itemLoss = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().itemLoss == 0)
										{
											GetComponent<scriptDifficulties>().itemLoss = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().itemLoss = 0;
										}
									}
									break;


								//Healing Cost
								case 3:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().healingCost = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().healingCost = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().healingCost == 0)
										{
											GetComponent<scriptDifficulties>().healingCost = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().healingCost = 0;
										}
									}
									break;


								//Levelling Mode
								case 4:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().levellingMode = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().levellingMode = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().levellingMode == 0)
										{
											GetComponent<scriptDifficulties>().levellingMode = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().levellingMode = 0;
										}
									}
									break;

								//Flee Chance
								case 5:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().fleeChance = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().fleeChance = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().fleeChance == 0)
										{
											GetComponent<scriptDifficulties>().fleeChance = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().fleeChance = 0;
										}
									}
									break;


							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
							}

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && subMenuCount < showSettingsText4.Length)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
							}
							break;

						//randomizer 
						case 4:

							//submenu = 0, cursor only 
							switch (subMenuCount)
							{
								//cursor next/prev
								case 0:

									//move cursor right
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && subMenuCount == 0 && menuCount < 4)
									{
										menuCount++;
										menuDelayCount = 0.2f;
									}

									//move cursor left
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && subMenuCount == 0 && menuCount > 0)
									{
										menuCount--;
										menuDelayCount = 0.2f;
									}
									break;

								//starter monster
								case 1:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										// The randomizer rows write their flags to the same
										// difficulty component.
										GetComponent<scriptDifficulties>().randomizeStarter = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().randomizeStarter = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().randomizeStarter == 0)
										{
											GetComponent<scriptDifficulties>().randomizeStarter = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().randomizeStarter = 0;
										}
									}
									break;


								//colors
								case 2:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().randomizeColors = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().randomizeColors = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().randomizeColors == 0)
										{
											GetComponent<scriptDifficulties>().randomizeColors = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().randomizeColors = 0;
										}
									}
									break;


								//Types
								case 3:
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("left"))
									{
										GetComponent<scriptDifficulties>().randomizeTypes = 0;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("right"))
									{
										GetComponent<scriptDifficulties>().randomizeTypes = 1;
									}
									if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
									{
										if (GetComponent<scriptDifficulties>().randomizeTypes == 0)
										{
											GetComponent<scriptDifficulties>().randomizeTypes = 1;
										}
										else
										{
											GetComponent<scriptDifficulties>().randomizeTypes = 0;
										}
									}
									break;

							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
							}

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && subMenuCount < showSettingsText5.Length)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
							}
							break;
					}

					//exit the menu
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
					{
						// Cancel is read after the tab handlers, so it closes settings whatever
						// tab or row is selected.
						showSettings = false;

						// Cancel returns to the overworld menu only when no start screen object
						// exists. From the title screen, settings simply close.
						if(GameObject.Find("startScreen") == null)
                        {
							ToggleOWMenu();
						}

						

						// menuDelayCount is set after the close, so the same cancel does not also
						// reach the overworld menu in this frame.
						menuDelayCount = 0.2f;
					}
				}


				//Tutorial menu
				if (showTutorialMenu == true)
				{
					switch (menuCount)
					{
						//select a section
						case 0:

							//choice +1
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && tempCount < 3)
							{
								// The section list has four entries, 0 to 3. Up and down here have
								// no delay check, but entering a section does.
								tempCount++;
							}

							//choice -1
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && tempCount > 0)
							{
								tempCount--;
							}

							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
							{
								// The chosen section index is shifted by one, because menuCount 0
								// is the section list itself. Sections 1 to 4 each show their
								// pages through subMenuCount.
								menuCount = tempCount + 1;
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								// Closing the tutorial from the section list reopens the overworld
								// menu.
								showTutorialMenu = false;
								ToggleOWMenu();
							}
							break;

						//movement
						case 1:

							// Accept moves to the next page up to the last page of the section: 2
							// pages for sections 1, 3 and 4, and 3 for section 2. Cancel always
							// goes back to the list.
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && subMenuCount < 2)
							{
								subMenuCount++;
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								// Cancel resets both the page and the section, so reopening a
								// section starts again at its first page.
								subMenuCount = 0;
								menuCount = 0;
							}
							break;

						//battle
						case 2:

							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && subMenuCount < 3)
							{
								subMenuCount++;
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								subMenuCount = 0;
								menuCount = 0;
							}
							break;

						//Interact / Menu
						case 3:

							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && subMenuCount < 2)
							{
								subMenuCount++;
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								subMenuCount = 0;
								menuCount = 0;
							}
							break;

						//Interact / Menu
						case 4:

							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && subMenuCount < 2)
							{
								subMenuCount++;
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								subMenuCount = 0;
								menuCount = 0;
							}
							break;
					}
				}

				//fusion menu
				if (showFusionMenu == true)
				{
					// The fusion menu takes no input while a fusion is running or while the party
					// picker is open on top of it.
					if (waitForFusion == false && showPartyMonsterSelect == false)
					{
						//menu functions
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false)
						{
							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < 6)
							{
								// The fusion menu has seven rows: 0 to 4 are text choices and 5
								// and 6 are the two monster boxes. Each move clears reactionId,
								// resets both boxes to their plain sprites and then highlights one
								// if the cursor is on it.
								menuCount++;
								menuDelayCount = 0.2f;
								reactionId = 0;

								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];

								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									// The highlighted choice takes GUI.color and every other
									// choice is greyed to 0.7, so rows 5 and 6 get no highlight
									// here. Those two rows are the monster boxes, and their
									// sprites are swapped instead.
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}

								// Rows 5 and 6 swap in sprite 1 for box 0 and sprite 3 for box 1.
								// Sprites 0 and 2 are what the boxes show when not selected.
								if (menuCount == 5)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
								}
								if (menuCount == 6)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
							{
								// Up mirrors down, with the same recolouring and box sprite swap,
								// and stops at row 0.
								menuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;

								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];

								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}

								if (menuCount == 5)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
								}
								if (menuCount == 6)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
								}
							}

							//cursor move left
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && menuCount == 6)
							{
								// Left and right only switch between the two monster boxes, rows 5
								// and 6, and set no delay.
								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
								menuCount = 5;
							}

							//cursor move right
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && menuCount == 5)
							{
								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
								menuCount = 6;
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && timerToResetAndFree < 0)
							{
								//To farm
								if (menuCount == 0)
								{
									// Going to the farm hides every choice and both monster boxes
									// before the farm picker opens.
									miscMonsterBoxes[0].SetActive(false);
									miscMonsterBoxes[1].SetActive(false);
									for (int a = 0; a < textBoxMiscChoices.Length; a++)
									{
										textBoxMiscChoices[a].SetActive(false);
									}
									miscMonsterBoxes[0].SetActive(false);
									miscMonsterBoxes[1].SetActive(false);
									ToggleFarmSelect(true);
									menuDelayCount = 0.2f;
								}
								//Breed Monsters
								if (menuCount == 1)
								{
									Debug.Log("RUNNING BREED");
									// Breeding needs both fusion slots filled, fewer than 6 eggs,
									// and no earlier fusion in this visit. menuDelayCount 7 blocks
									// menu input while the arena plays.
									if (alreadyFused == false && @global.GetComponent<scriptMonsters>().fusion[0] > -1 && @global.GetComponent<scriptMonsters>().fusion[1] > -1 && @global.GetComponent<scriptMonsters>().eggs.Length < 6)
									{
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											textBoxMiscChoices[a].SetActive(false);
										}
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);
										// The mix runs before the arena starts, and its returned
										// string is kept in entry while entryDone is cleared. The
										// third argument 0 selects the fusion form.
										entry = fusionEngine.GetComponent<scriptFusionGenerator>().MixMonsters("tempname", selectedChromosome, 0);

										fusionArena.SetActive(true);
										fusionArena.GetComponent<scriptFusionArena>().Setup();
										fusionArena.GetComponent<scriptFusionArena>().triggered = true;
										alreadyFused = true;
										waitForFusion = true;
										entryDone = false;
										menuDelayCount = 7;
									}
									else if(@global.GetComponent<scriptMonsters>().fusion[0] == -1 || @global.GetComponent<scriptMonsters>().fusion[1] == -1)
									{
										// Only an empty fusion slot gives a message. A full egg
										// list or a second fusion in the same visit does nothing
										// visible.
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001022");
									}
								}
								//Rename
								if (menuCount == 2)
								{
									// Rename opens text entry with its prompt and sets
									// monSubMenu3, which holds the fusion menu in its rename wait
									// until Return is pressed.
									monSubMenu3 = true;
									ToggleTextEntry(@global.GetComponent<scriptNPCData>().KeyToText("?000573"));
									subMenuCount = 0;
									menuDelayCount = 0.2f;
								}
								//Chromosome Selection
								if (menuCount == 3)
								{
									// The chromosome picker needs at least one chromosome name.
									// With none, a message is shown instead.
									if(@global.GetComponent<scriptMonsters>().GetChromosomeNames().Length < 1)
                                    {
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001024");
									}
									else
                                    {
										monSubMenu4 = true;
										menuDelayCount = 0.2f;
									}
								}
								//Leave
								if (menuCount == 4)
								{
									// Leaving fades out. The collapse block at the end closes
									// everything 0.5 s later.
									@global.GetComponent<scriptScreenEffects>().FadeToBlack();
									timerToResetAndFree = 0.5f;
									reactionId = 2;

									waitForFusion = false;
									// The arena is turned off at once, and the other panels wait
									// for the collapse block.
									fusionArena.SetActive(false);
								}
								//Primary Monster
								if (menuCount == 5)
								{
									// Here one party member is enough to pick a slot, but the
									// lounge menu below requires more than one.
									if (GetComponent<scriptMonsters>().party.Length > 0)
									{
										// Either box opens the party picker. selecting is 0 for
										// box 5 and 1 for box 6, and waitOnPartyMonsterSelect
										// blocks cancel while the picker is open.
										TogglePartySelect(true, false);
										selecting = 0;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											textBoxMiscChoices[a].SetActive(false);
										}
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001027");
									}
								}
								//Secondary Monster
								if (menuCount == 6)
								{
									if (GetComponent<scriptMonsters>().party.Length > 0)
									{
										TogglePartySelect(true, false);
										selecting = 1;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											textBoxMiscChoices[a].SetActive(false);
										}
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001027");
									}
								}
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								
								// Cancel on the root list closes like Leave. It also ends text
								// entry, marks the message complete and sets a 0.5 s collapse.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
								@global.GetComponent<scriptScreenEffects>().FadeToBlack();

								textEntry = false;
								entryDone = true;
								ToggleMenuSquare("off");

								messageComplete = true;
								menuDelayCount = 0.3f;
								timerToResetAndFree = 0.5f;
								waitForFusion = false;
								fusionArena.SetActive(false);
							}
						}

						//sub menu for farm/breed monsters
						if (monSubMenu == true && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false && showFusionMenu == true)
						{

							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
							{
								// With canHiTemp the submenu has a sixth row, and then row 5 is
								// cancel instead of row 4.
								if (subMenuCount < 4 || (canHiTemp == true && subMenuCount < 5))
								{
									// The recolouring uses menuCount, not subMenuCount, so the
									// main list keeps its highlight while the submenu cursor
									// moves.
									subMenuCount++;
									menuDelayCount = 0.2f;
									reactionId = 0;
									//choice select colors
									for (int a = 0; a < textBoxMiscChoices.Length; a++)
									{
										Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										if (a == menuCount)
										{
											textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
										}
									}
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								//Reorder Farm
								if (subMenuCount == 0)
								{
									// Row 0 opens the second submenu, which takes monsters back
									// from the fusion slots.
									monSubMenu2 = true;
									menuDelayCount = 0.2f;
								}

								//change primary
								if (subMenuCount == 1)
								{
									// Rows 1 and 2 need more than one party member before the
									// picker opens. With one or none, a message is shown.
									if (@global.GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 0;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?000570");
									}
								}

								//change secondary
								if (subMenuCount == 2)
								{
									if (@global.GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 1;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?000573");
									}
								}

								//cancel
								if (subMenuCount == 5 || (canHiTemp == false && subMenuCount == 4))
								{
									monSubMenu = false;
									menuDelayCount = 0.2f;
								}
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								// Closing the submenu also ends text entry and sets
								// messageComplete, but it does not fade, and the fusion menu stays
								// open.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
								monSubMenu = false;
								menuDelayCount = 0.2f;

								textEntry = false;
								entryDone = true;
								ToggleMenuSquare("off");

								messageComplete = true;
							}
						}

						//sub menu 2 for party swapping
						if (monSubMenu2 == true && monSubMenu3 == false && monSubMenu4 == false && showFusionMenu == true)
						{
							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && subMenuCount < 2)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
							{
								//grab primary monster
								if (subMenuCount == 0)
								{
									// The retrieved monster goes back into the party before its
									// slot is set to -1 and the slots are saved, so it is never in
									// both places at once.
									int[] primarySel = GetComponent<scriptMonsters>().GetFusionMonsters();

									if (primarySel[0] == -1)
									{
										reactionId = 1;
										message[messageIndex] = "No Primary Monster has been set!";
									}
									else
									{
										@global.GetComponent<scriptMonsters>().AddToParty(primarySel[0]);
										primarySel[0] = -1;
										GetComponent<scriptMonsters>().SetFusionMonsters(primarySel);
										message[messageIndex] = "Primary Monster retrieved!";
									}

									// The delay is set whether or not a monster was retrieved, so
									// a failed attempt also waits 0.3 s.
									menuDelayCount = 0.3f;
								}

								//grab secondary monster
								if (subMenuCount == 1)
								{
									int[] secondarySel = GetComponent<scriptMonsters>().GetFusionMonsters();

									if (secondarySel[1] == -1)
									{
										reactionId = 1;
										message[messageIndex] = "No Secondary Monster has been set!";
									}
									else
									{
										@global.GetComponent<scriptMonsters>().AddToParty(secondarySel[1]);
										secondarySel[1] = -1;
										GetComponent<scriptMonsters>().SetFusionMonsters(secondarySel);
										message[messageIndex] = "Secondary Monster retrieved!";
									}

									menuDelayCount = 0.3f;
								}

								//cancel
								if (subMenuCount == 2)
								{
									// Row 2 goes back to the first submenu. Cancel below does the
									// same and also resets the row to 0.
									monSubMenu = true;
									monSubMenu2 = false;
									menuDelayCount = 0.2f;
								}
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
							{
								monSubMenu = true;
								monSubMenu2 = false;
								subMenuCount = 0;
							}
						}

						//get text entry
						if (monSubMenu3 == true)
						{
							// The Return key, read straight from the keyboard, ends the fusion
							// menu's rename wait. Nothing else is changed here.
							if (Input.GetKeyDown(KeyCode.Return) && menuDelayCount < 0)
							{
								monSubMenu3 = false;
							}
						}
					}

					//get chromo selection
					if (monSubMenu4 == true)
					{
						//cursor left
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && subMenuCount > 0)
						{
							// The chromosome picker sits outside the waitForFusion check, so it is
							// read even while a fusion runs. Its columns go from 0 to 4.
							subMenuCount--;
							menuDelayCount = 0.2f;
						}

						//cursor right
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && subMenuCount < 4)
						{
							subMenuCount++;
							menuDelayCount = 0.2f;
						}

						//get selection
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
						{
							// The chosen column index, 0 to 4, becomes the chromosome passed to
							// MixMonsters on the next breed.
							selectedChromosome = subMenuCount;
							monSubMenu4 = false;
							menuDelayCount = 0.3f;
						}

						//close
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
						{
							monSubMenu4 = false;
							menuDelayCount = 0.3f;
						}
					}
				}

				//merryl idle lounge popup
				if (showMerrylMenu == true && showFarmMonsterSelect == false)
				{

					//merge netEgg
					if (netEggSeekTimer > 0)
					{
						// While a net egg seek is running, this polls every frame. A hit stops the
						// seek and marks the net egg. Near the end of the timer, with no egg
						// found, the "none found" text is shown.
						if (fusionEngine.GetComponent<scriptFusionGenerator>().GrabNetEgg() == true)
						{
							message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?001120");
							netEggSeekTimer = 0;
							showMerrylMenuNetEggIcon = true;
						}

						// GrabNetEgg is called again here. With no egg and less than 0.2 s left,
						// the none-found text replaces the searching text.
						if (fusionEngine.GetComponent<scriptFusionGenerator>().GrabNetEgg() == false && netEggSeekTimer < 0.2)
                        {
							message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?001119");
						}

					}
					// Menu input waits until the seek timer is below zero, so the player cannot
					// act during the 10 s search.
					if (waitForFusion == false && showPartyMonsterSelect == false && netEggSeekTimer < 0)
					{
						//menu functions
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false)
						{
							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < 6)
							{
								// The lounge menu uses the same seven-row layout as the fusion
								// menu. Rows 0 to 4 are text choices, and rows 5 and 6 are the two
								// parent boxes.
								menuCount++;
								menuDelayCount = 0.2f;
								reactionId = 0;

								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];

								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}

								if (menuCount == 5)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
								}
								if (menuCount == 6)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
							{
								menuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;

								miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
								miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];

								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}

								if (menuCount == 5)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
								}
								if (menuCount == 6)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
								}
							}

							//cursor move left
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0)
							{
								// Left on row 1 puts back the normal breed label and turns high
								// temperature off.
								if (menuCount == 1)
								{
									((TMPro.TextMeshPro)textBoxMiscChoices[1].GetComponent<TextMeshPro>()).SetText(showMerrylMenuOpt0[1]);
									showMerrylMenuHiTemp = false;
								}
								if (menuCount == 6)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[1];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
									menuCount = 5;
								}
							}

							//cursor move right
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0)
							{
								// The high-temperature label and mode can be chosen from row 1
								// only with debug functions on. Left always turns it back off.
								if (menuCount == 1 && debugFunctions == true)
								{
									((TMPro.TextMeshPro)textBoxMiscChoices[1].GetComponent<TextMeshPro>()).SetText(GetComponent<scriptNPCData>().KeyToText("?001122"));
									showMerrylMenuHiTemp = true;
								}
								if (menuCount == 5)
								{
									miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
									miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[3];
									menuCount = 6;
								}
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && timerToResetAndFree < 0)
							{
								//To farm
								if (menuCount == 0)
								{
									miscMonsterBoxes[0].SetActive(false);
									miscMonsterBoxes[1].SetActive(false);
									for (int a = 0; a < textBoxMiscChoices.Length; a++)
									{
										textBoxMiscChoices[a].SetActive(false);
									}
									miscMonsterBoxes[0].SetActive(false);
									miscMonsterBoxes[1].SetActive(false);
									ToggleFarmSelect(true);
									menuDelayCount = 0.2f;
								}
								//Breed Monsters
								if (menuCount == 1)
								{
									UnityEngine.Debug.Log("RUNNING BREED");
									bool breedStarted = false;
									if (alreadyFused == false)
									{
										// A net egg can stand in for the first parent. The second
										// parent and the 6-egg limit are still required.
										if (@global.GetComponent<scriptMonsters>().breeding[0] > -1 || showMerrylMenuNetEggIcon == true)
										{
											if (@global.GetComponent<scriptMonsters>().breeding[1] > -1 && @global.GetComponent<scriptMonsters>().eggs.Length < 6)
											{

												// The net egg flag is copied to both the generator
												// and the breeding arena before the mix, so both see
												// the same choice.
												fusionEngine.GetComponent<scriptFusionGenerator>().netEgg = showMerrylMenuNetEggIcon;
												breedingArena.GetComponent<scriptBreedingArena>().netEgg = showMerrylMenuNetEggIcon;

												// The third MixMonsters argument picks the mode: 0
												// for fusion, 1 for normal breeding and 2 for high
												// temperature. The arena is set up to match.
												if(showMerrylMenuHiTemp == true)
                                                {
													entry = fusionEngine.GetComponent<scriptFusionGenerator>().MixMonsters("tempname", selectedChromosome, 2);
												}
                                                else
                                                {
													entry = fusionEngine.GetComponent<scriptFusionGenerator>().MixMonsters("tempname", selectedChromosome, 1);

												}

												// The arena is activated and set up in the form that
												// matches the mix chosen above. Setup(true) is the
												// high-temperature form.
												breedingArena.SetActive(true);
												if (showMerrylMenuHiTemp == true)
												{
													breedingArena.GetComponent<scriptBreedingArena>().Setup(true);
												}
												else
												{
													breedingArena.GetComponent<scriptBreedingArena>().Setup();
												}

												breedingArena.GetComponent<scriptBreedingArena>().triggered = true;
												alreadyFused = true;
												waitForFusion = true;
												entryDone = false;
												// menuDelayCount 7 holds back menu input while the
												// breeding arena plays, and alreadyFused stops a
												// second breed in the same visit.
												menuDelayCount = 7;
												miscMonsterBoxes[0].SetActive(false);
												miscMonsterBoxes[1].SetActive(false);
												for (int a = 0; a < textBoxMiscChoices.Length; a++)
												{
													textBoxMiscChoices[a].SetActive(false);
												}
												breedStarted = true;
											}
										}
									}
									// The failure text is chosen only when nothing started: an
									// empty slot first, then a full egg list. A repeat breed in
									// the same visit shows nothing.
									if (breedStarted == false)
									{
										if (@global.GetComponent<scriptMonsters>().breeding[0] == -1 || @global.GetComponent<scriptMonsters>().breeding[1] == -1)
										{
											reactionId = 1;
											message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001022");
										}
										else if (@global.GetComponent<scriptMonsters>().eggs.Length > 5)
										{
											reactionId = 1;
											message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001023");
										}
									}

								}
								//Rename
								if (menuCount == 2)
								{
									// Rename hides the choices and the monster boxes' parent
									// object. The Return handler below shows them again once the
									// name is entered.
									for (int a = 0; a < textBoxMiscChoices.Length; a++)
									{
										textBoxMiscChoices[a].SetActive(false);
									}
									miscMonsterBoxes[0].transform.parent.gameObject.SetActive(false);
									monSubMenu3 = true;
									ToggleTextEntry(@global.GetComponent<scriptNPCData>().KeyToText("?000573"));
									subMenuCount = 0;
									menuDelayCount = 0.2f;
								}
								//Chromosome Selection
								if (menuCount == 3)
								{
									if (@global.GetComponent<scriptMonsters>().GetChromosomeNames().Length < 1)
									{
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001024");
									}
									else
									{
										monSubMenu4 = true;
										menuDelayCount = 0.2f;
									}
								}
								//Leave
								if (menuCount == 4)
								{
									// Leave plays the cancel sound, fades out and ends text entry.
									// reactionId 2 and the arena shutdown take effect at once, and
									// the collapse closes the rest about 0.4 s later.
									@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
									@global.GetComponent<scriptScreenEffects>().FadeToBlack();

									textEntry = false;
									reactionId = 2;
									entryDone = true;
									ToggleMenuSquare("off");

									messageComplete = true;
									menuDelayCount = 0.3f;
									timerToResetAndFree = 0.5f;
									waitForFusion = false;
									breedingArena.SetActive(false);
								}
								//Primary Monster
								if (menuCount == 5)
								{
									if (GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 0;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											textBoxMiscChoices[a].SetActive(false);
										}
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);

										//choice select colors
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											// The choices are recoloured right after being hidden,
											// so the highlight is already right when they are
											// shown again.
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
											if (a == menuCount)
											{
												textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
											}
										}
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001027");
									}
								}
								//Secondary Monster
								if (menuCount == 6)
								{
									if (GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 1;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											textBoxMiscChoices[a].SetActive(false);
										}
										miscMonsterBoxes[0].SetActive(false);
										miscMonsterBoxes[1].SetActive(false);

										//choice select colors
										for (int a = 0; a < textBoxMiscChoices.Length; a++)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
											if (a == menuCount)
											{
												textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
											}
										}
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001027");
									}
								}
							}

							//remove monster
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("select") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								if (menuCount == 5 || menuCount == 6)
								{
									// A parent is sent back to the party only while it holds fewer
									// than 8. menuCount - 5 maps box 5 to slot 0 and box 6 to slot
									// 1.
									if (@global.GetComponent<scriptMonsters>().party.Length < 8)
									{
										@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
										int[] tempMon = GetComponent<scriptMonsters>().GetBreedingMonsters();
										// An empty slot (-1) is left unchanged. The cancel sound
										// has already played by then.
										if (tempMon[menuCount - 5] != -1)
										{
											GetComponent<scriptMonsters>().AddToParty(tempMon[menuCount - 5]);
											tempMon[menuCount - 5] = -1;
											GetComponent<scriptMonsters>().SetBreedingMonsters(tempMon);
											message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001078");
											// The box is cleared with SetMonster(-1), so its
											// picture matches the emptied slot.
											miscMonsterBoxes[menuCount - 5].GetComponent<scriptFarmButton>().SetMonster(-1);
											menuDelayCount = 0.3f;
										}
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?001090");
									}
								}
							}

							//trigger net egg seek
							if (Input.GetKeyDown(KeyCode.Backspace) && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								// Backspace starts a 10 s search for a net egg, or clears an egg
								// that is already marked.
								if(showMerrylMenuNetEggIcon == false)
                                {
									netEggSeekTimer = 10;
									message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?001118");
								}
                                else
                                {
									showMerrylMenuNetEggIcon = false;
								}
								
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								// Cancel on the root list does the same as the Leave row.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
								@global.GetComponent<scriptScreenEffects>().FadeToBlack();

								textEntry = false;
								reactionId = 2;
								entryDone = true;
								ToggleMenuSquare("off");

								messageComplete = true;
								menuDelayCount = 0.3f;
								timerToResetAndFree = 0.5f;
								waitForFusion = false;
								breedingArena.SetActive(false);
							}
						}

						//sub menu for farm/breed monsters
						if (monSubMenu == true && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false && showMerrylMenu == true)
						{
							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
							{
								// The lounge submenu keeps the fusion submenu's layout: a sixth
								// row only when canHiTemp is set.
								if (subMenuCount < 4 || (canHiTemp == true && subMenuCount < 5))
								{
									subMenuCount++;
									menuDelayCount = 0.2f;
									reactionId = 0;
									//choice select colors
									for (int a = 0; a < textBoxMiscChoices.Length; a++)
									{
										Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										if (a == menuCount)
										{
											textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
										}
									}
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								//Reorder Farm
								if (subMenuCount == 0)
								{
									monSubMenu2 = true;
									menuDelayCount = 0.2f;
								}

								//change primary
								if (subMenuCount == 1)
								{
									if (@global.GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 0;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?000570");
									}
								}

								//change secondary
								if (subMenuCount == 2)
								{
									if (@global.GetComponent<scriptMonsters>().party.Length > 1)
									{
										TogglePartySelect(true, false);
										selecting = 1;
										waitOnPartyMonsterSelect = true;
										menuDelayCount = 0.2f;
									}
									else
									{
										reactionId = 1;
										message[messageIndex] = @global.GetComponent<scriptNPCData>().KeyToText("?000570");
									}
								}

								//run hi-temp
								if (subMenuCount == 4 && canHiTemp == true)
								{
									// The high-temperature row runs the same mix and arena as the
									// breed row, checked only by alreadyFused.
									Debug.Log("RUNNING HI TEMP");
									if (alreadyFused == false)
									{

										entry = fusionEngine.GetComponent<scriptFusionGenerator>().MixMonsters("tempname", selectedChromosome, 2);

										breedingArena.SetActive(true);
										breedingArena.GetComponent<scriptBreedingArena>().Setup(true);
										breedingArena.GetComponent<scriptBreedingArena>().triggered = true;
										alreadyFused = true;
										waitForFusion = true;
										entryDone = false;
										menuDelayCount = 7;
									}
								}

								//cancel
								if (subMenuCount == 5 || (canHiTemp == false && subMenuCount == 4))
								{
									monSubMenu = false;
									menuDelayCount = 0.2f;
								}
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && waitOnPartyMonsterSelect == false)
							{
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
								monSubMenu = false;
								menuDelayCount = 0.2f;

								textEntry = false;
								entryDone = true;
								ToggleMenuSquare("off");

								messageComplete = true;
								// The close ends with a 0.3 s delay, which replaces the 0.2 s set
								// a few lines up.
								menuDelayCount = 0.3f;
							}
						}

						//sub menu 2 for party swapping
						if (monSubMenu2 == true && monSubMenu3 == false && monSubMenu4 == false && showMerrylMenu == true)
						{
							//cursor move down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && subMenuCount < 2)
							{
								subMenuCount++;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//cursor move up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && subMenuCount > 0)
							{
								subMenuCount--;
								menuDelayCount = 0.2f;
								reactionId = 0;
								//choice select colors
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
									textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
									if (a == menuCount)
									{
										textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
									}
								}
							}

							//get selection
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
							{
								//grab primary monster
								if (subMenuCount == 0)
								{
									int[] parentSel = GetComponent<scriptMonsters>().GetBreedingMonsters();

									if (parentSel[0] == -1)
									{
										reactionId = 1;
										message[messageIndex] = "No Primary Monster has been set!";
									}
									else
									{
										// As in the fusion menu, the parent returns to the party
										// before its slot is set to -1 and saved.
										@global.GetComponent<scriptMonsters>().AddToParty(parentSel[0]);
										parentSel[0] = -1;
										GetComponent<scriptMonsters>().SetBreedingMonsters(parentSel);
										message[messageIndex] = "Primary Monster retrieved!";
									}

									menuDelayCount = 0.3f;
								}

								//grab secondary monster
								if (subMenuCount == 1)
								{
									int[] parentSel = GetComponent<scriptMonsters>().GetBreedingMonsters();

									if (parentSel[1] == -1)
									{
										reactionId = 1;
										message[messageIndex] = "No Secondary Monster has been set!";
									}
									else
									{
										@global.GetComponent<scriptMonsters>().AddToParty(parentSel[1]);
										parentSel[1] = -1;
										GetComponent<scriptMonsters>().SetBreedingMonsters(parentSel);
										message[messageIndex] = "Secondary Monster retrieved!";
									}

									menuDelayCount = 0.3f;
								}

								//cancel
								if (subMenuCount == 2)
								{
									monSubMenu = true;
									monSubMenu2 = false;
									menuDelayCount = 0.2f;
								}
							}

							//close
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
							{
								monSubMenu = true;
								monSubMenu2 = false;
								subMenuCount = 0;
							}
						}

						//get text entry
						if (monSubMenu3 == true)
						{
							if (Input.GetKeyDown(KeyCode.Return) && menuDelayCount < 0)
							{
								// An empty name is replaced with a single letter so the entry is
								// never empty.
								if (entry.Length == 0)
								{
									entry = "l";
								}

								// entryDone marks the name as ready. The panels hidden when rename
								// began are shown again, including the grandparent object of the
								// choices.
								entryDone = true;

								monSubMenu3 = false;

								miscMonsterBoxes[0].transform.parent.gameObject.SetActive(true);
								miscMonsterBoxes[0].SetActive(true);
								miscMonsterBoxes[1].SetActive(true);
								for (int a = 0; a < textBoxMiscChoices.Length; a++)
								{
									textBoxMiscChoices[a].SetActive(true);
								}
								textBoxMiscChoices[0].transform.parent.transform.parent.gameObject.SetActive(true);

								// Each exact match of the entry adds one generated monster and
								// replaces the current message. Any other text is just a name.
								if (entry == "78MJNEYTYF")
								{
									// Each match calls GenerateEnemy with its own first value,
									// always with 7 and an empty string, and adds the result with
									// AddMonster. All the strings differ, so at most one matches
									// per confirm.
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(76, 7, string.Empty), true);
									message[messageIndex] = "Unlocked the Terrible Croc! Frigidile!";
								}
								if (entry == "UMC3N7KDND")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(80, 7, string.Empty), true);
									message[messageIndex] = "Unlocked the Tunneling Jaw! Molkuran!";
								}
								if (entry == "DGJDF8PNK5")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(77, 7, string.Empty), true);
									message[messageIndex] = "Unlocked the Crushing Cold! Ix!";
								}
								if (entry == "PPFO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(79, 7, string.Empty), true);
									message[messageIndex] = "Unlocked the Avalanche Stampede! Stamlanche!";
								}
								if (entry == "IFSPIQIKNB")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(60, 7, string.Empty), true);
									message[messageIndex] = "Unlocked the Body-Bag Cobra! Taupsy!";
								}
								if (entry == "PPFO34NJNP")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(8, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Collure!";
								}
								if (entry == "PPFO34NJNI")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(14, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Clamp!";
								}
								if (entry == "PPFO34NJNJ")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(15, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Dracoyle!";
								}
								if (entry == "PPGO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(24, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Hooclaw!";
								}
								if (entry == "PPHO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(42, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Cobreo!";
								}
								if (entry == "PPIO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(60, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Taupsy!";
								}
								if (entry == "PPJO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(61, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Echelk!";
								}
								if (entry == "PPKO34NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(89, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Crawkadaga!";
								}
								if (entry == "PPGO35NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(77, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Ix!";
								}
								if (entry == "PPGO36NJNN")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(76, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Frigidile!";
								}
								if (entry == "YTJ199SKLL")
								{
									@global.GetComponent<scriptMonsters>().AddMonster(@global.GetComponent<scriptMonsters>().GenerateEnemy(0, 7, string.Empty), true);
									message[messageIndex] = "Unlocked Frigidile!";
								}
							}
						}
					}

					//get chromo selection
					if (monSubMenu4 == true)
					{
						//cursor left
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && subMenuCount > 0)
						{
							subMenuCount--;
							menuDelayCount = 0.2f;
						}

						//cursor right
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && subMenuCount < 4)
						{
							subMenuCount++;
							menuDelayCount = 0.2f;
						}

						//get selection
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
						{
							selectedChromosome = subMenuCount;
							monSubMenu4 = false;
							menuDelayCount = 0.3f;
						}

						//close
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
						{
							monSubMenu4 = false;
							menuDelayCount = 0.3f;
						}
					}
				}

				//sprite dialogue
				if (showSpriteDialogue == true)
				{
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						// Accept closes the sprite dialogue once the menu delay has run out.
						showSpriteDialogue = false;
					}
				}

				//trade pet menu
				if (showTradeMenu == true)
				{
					// The first character of the choice report is the answer. "0" runs the trade
					// and "1" declines it. menuDelayCount keeps the pick from being used on the
					// same frame.
					if(GetChoiceReport().Length > 0)
					{
						if (GetChoiceReport()[0].ToString() == "0" && menuDelayCount < 0)
						{
							//remove target
							@global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(showTradeMenuSelectedMon);
							// The traded monster is removed from the party and then from the full
							// list before the received one is added.
							@global.GetComponent<scriptMonsters>().RemoveFromList(showTradeMenuSelectedMon);

							//add to target
							@global.GetComponent<scriptMonsters>().AddMonster(showTradeMenuReceiveExtract, true);

							//send flag if designated
							if (showTradeMenuFlag != null && showTradeMenuFlag != string.Empty)
							{
								// The event flag is set only when a non-empty flag name was given.
								GetComponent<scriptEventBools>().SetValue(showTradeMenuFlag, true);
							}

							@global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText("?000747"), true, string.Empty, false);

							showTradeMenu = false;
						}
						// Any other first character leaves the trade menu open and waiting.
						if (GetChoiceReport()[0].ToString() == "1" && menuDelayCount < 0)
						{
							showTradeMenu = false;

							@global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText("?000748"), true, string.Empty, false);

							showTradeMenu = false;
						}
					}
				}

				//item find messg
				if (showItemFind == true)
				{

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						// Accept closes the item popup and lets the player move again.
						showItemFind = false;
						player.GetComponent<scriptOWPlayer>().SetCanMove(true);
					}
					// A passive item popup closes by itself as soon as the delay runs out, without
					// any press.
					if (showItemFindPassive == true && menuDelayCount < 0)
					{
						showItemFind = false;
						player.GetComponent<scriptOWPlayer>().SetCanMove(true);

					}
				}

				//card aset menu
				if (showCardMenu == true && monSubMenu2 == false)
				{
					//cursor move right
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0)
					{
						// With the page closed, right and left move across the card list. With it
						// open, they move between page buttons 0 and 1.
						if (monSubMenu == false)
						{
							if (menuCount < cardCollection.Length - 1)
							{
								menuCount++;
							}
						}
						else if (monSubMenu == true)
						{
							if (subMenuCount < 1)
							{
								subMenuCount++;
							}
						}
						menuDelayCount = 0.3f;
					}

					//cursor move left
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0)
					{
						if (monSubMenu == false)
						{
							if (menuCount > 0)
							{
								menuCount--;
							}
						}
						else if (monSubMenu == true)
						{
							if (subMenuCount > 0)
							{
								subMenuCount--;
							}
						}
						menuDelayCount = 0.3f;
					}

					//open (turn page)
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						if (monSubMenu == false)
						{
							// Accept on the list opens the card's page. On the page, button 0
							// enters the dungeon and button 1 closes the page.
							monSubMenu = true;
						}
						else if (monSubMenu == true)
						{
							if (subMenuCount == 0)
							{
								@global.GetComponent<scriptScreenEffects>().FadeToBlack();

								// The dungeon is created far from the play area, at (500, 500),
								// before its encounters are filled.
								GameObject dungeon = Instantiate(randomDungeon, new Vector3(500, 500, 0), Quaternion.identity);

								//first = forest
								int dungeonId = 0;

								// The chosen card maps to a dungeon id for encounter filling. Any
								// card value not listed keeps id 0.
								switch (cardCollection[menuCount])
								{
									case 0:
										dungeonId = 21;
										break;
									case 1:
										dungeonId = 106;
										break;
									case 3:
										dungeonId = 76;
										break;
								}

								// FillEncounters runs on the new dungeon right after it is
								// created. The card menu closes, and the collapse follows about
								// 1.9 s later, behind the fade.
								dungeon.GetComponent<LANDELIN.Dungeon>().FillEncounters(dungeonId);
								showCardMenu = false;
								timerToResetAndFree = 2;
							}
							else
							{
								monSubMenu = false;
							}

						}


						menuDelayCount = 0.3f;
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						if (monSubMenu == false)
						{
							// Cancel on the list fades out and collapses about 0.9 s later. On an
							// open page it only closes the page.
							@global.GetComponent<scriptScreenEffects>().FadeToBlack();
							timerToResetAndFree = 1;
							menuDelayCount = 0.3f;
						}
						else if (monSubMenu == true)
						{
							monSubMenu = false;
							menuDelayCount = 0.3f;
						}
					}
				}

				//egg menu
				if (showEggMenu == true)
				{
					if (monSubMenu == false && monSubMenu2 == false)
					{
						//close
						if (GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
						{
							// Cancel only sets showEggClosing, and only while neither egg submenu
							// is open.
							showEggClosing = true;
						}
					}
				}

				//detailed tamer encyclopedia
				if (showEncyclopedia == true)
				{

					//select to turn page
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						// Column 6 of each entry holds the long text as pages separated by "|".
						// Accept moves forward one page and stops on the last, so "a|b|c" gives
						// pages 0 to 2.
						if(showEncyclopediaInfo[menuCount, 6] != null && showEncyclopediaInfo[menuCount, 6].Length > 0 && showEncyclopediaPagination < showEncyclopediaInfo[menuCount, 6].Split(new string[] { "|" }, System.StringSplitOptions.None).Length - 1)
                        {
							showEncyclopediaPagination++;
							showEncyclopediaLongText = showEncyclopediaInfo[menuCount, 6].Split(new string[] { "|" }, System.StringSplitOptions.None)[showEncyclopediaPagination];
						}
						menuDelayCount = 0.2f;
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						// Closing the encyclopedia reopens the overworld menu.
						ToggleEncyclopedia(false);
						ToggleOWMenu();
						menuDelayCount = 0.2f;
					}

					//move cursor down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < showEncyclopediaInfo.GetLength(0) - 1)
					{
						// Moving to another entry resets the page to 0 and loads that entry's
						// first page. An entry with no long text leaves the last shown text as it
						// was.
						menuCount++;
						menuDelayCount = 0.2f;

						//populate and present long text
						showEncyclopediaPagination = 0;
						if (showEncyclopediaInfo[menuCount, 6] != null && showEncyclopediaInfo[menuCount, 6].Length > 0)
						{
							showEncyclopediaLongText = showEncyclopediaInfo[menuCount, 6].Split(new string[] { "|" }, System.StringSplitOptions.None)[showEncyclopediaPagination];
						}
					}

					//move cursor up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
					{
						menuCount--;
						menuDelayCount = 0.2f;

						//populate and present long text
						showEncyclopediaPagination = 0;
						if (showEncyclopediaInfo[menuCount, 6] != null && showEncyclopediaInfo[menuCount, 6].Length > 0)
						{
							showEncyclopediaLongText = showEncyclopediaInfo[menuCount, 6].Split(new string[] { "|" }, System.StringSplitOptions.None)[showEncyclopediaPagination];
						}
					}

					//move sub cursor right
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && subMenuCount < 5)
					{
						// The side cursor runs from 0 to 5, separate from the entry and page.
						subMenuCount++;
						menuDelayCount = 0.2f;
					}

					//move sub cursor left
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && subMenuCount > 0)
					{
						subMenuCount--;
						menuDelayCount = 0.2f;
					}
				}

				//ISLAND MENU
				if(showIslandMenu == true)
                {
					if(@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0)
                    {
						// islandSubMenu 0 and 1 are option lists, 2 picks a shape (0 to 2), 3
						// picks a palette (0 to 3), and 6 or 7 show a message. Moving in 2 or 3
						// also stores the index.
						if (menuCount > 0 && islandSubMenu < 6)
						{
							
							menuCount--;
							menuDelayCount = 0.3f;
						}
						if(islandSubMenu == 2)
                        {
							// Up in the shape or palette list stores menuCount even when the
							// cursor was already at 0.
							islandShapeIndex = menuCount;
						}
						if(islandSubMenu == 3)
                        {
							islandPalIndex = menuCount;
						}
					}
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && islandSubMenu < 6)
					{
						// Each list has its own last row: 3 for the root, 2 for the builder and
						// shape lists, and 3 for the palette list.
						if (islandSubMenu == 0 && menuCount < 3)
						{
							
							menuCount++;
							menuDelayCount = 0.3f;
						}
						if (islandSubMenu == 1 && menuCount < 2)
						{

							menuCount++;
							menuDelayCount = 0.3f;
						}
						if (islandSubMenu == 2 && menuCount < 2)
						{
							menuCount++;
							islandShapeIndex = menuCount;
							menuDelayCount = 0.3f;
						}
						if (islandSubMenu == 3 && menuCount < 3)
						{
							menuCount++;
							islandPalIndex = menuCount;
							menuDelayCount = 0.3f;
						}
					}
					if(@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
                    {
						if (islandSubMenu == 1)
                        {
							// In the builder, row 0 opens shape picking, row 1 opens palette
							// picking and row 2 goes back to the root.
							if (menuCount == 0)
							{
								islandSubMenu = 2;
							}
							if (menuCount == 1)
							{
								islandSubMenu = 3;
							}
							if (menuCount == 2)
							{
								islandSubMenu = 0;
							}
						}
                        else if (islandSubMenu == 0)
                        {
                            if (menuCount == 0)
                            {
								// Each option checks whether the player already owns an island.
								// Depending on that, it shows a message state or opens the builder
								// submenu.
								if(playerHasIsland == true)
                                {
									// message is replaced by a new one-entry array holding the
									// overwrite prompt for state 6 or 7.
									message = new string[1];
									message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?000581");
									islandSubMenu = 6;
                                }
                                else
                                {
									islandSubMenu = 1;
								}
							}
                            if (menuCount == 1)
                            {
								if(playerHasIsland == false)
                                {
									islandSubMenu = 1;
                                }
                                else
                                {
									message = new string[1];
									message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?000582");
									islandSubMenu = 7;
                                }
							}
                            if (menuCount == 2)
                            {
								// Row 2 registers the island with the chosen shape and palette,
								// sets layer 0 and redraws the pixels around the player. The menu
								// stays open.
								worldLoader.GetComponent<scriptWorldLoader>().RegisterIsland(0, islandShapeIndex, islandPalIndex);
								worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
								worldLoader.GetComponent<scriptWorldLoader>().UpdatePixels(player.transform.position);
							}
							if(menuCount == 3)
                            {
								// Row 3 closes the menu with a fade, and the collapse follows
								// about 0.9 s later.
								showIslandMenu = false;
								GetComponent<scriptScreenEffects>().FadeToBlack();
								timerToResetAndFree = 1;
                            }
						}
						else if (islandSubMenu > 5)
						{
							// Overwrite: the island is removed and the builder opens.
							worldLoader.GetComponent<scriptWorldLoader>().EraseIsland();
							// After the erase, playerHasIsland is cleared and the builder opens,
							// so the next option check sees no island.
							playerHasIsland = false;
							islandSubMenu = 1;
						}
						menuDelayCount = 0.3f;
					}

					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						if(islandSubMenu == 0)
                        {
							showIslandMenu = false;
							GetComponent<scriptScreenEffects>().FadeToBlack();
							timerToResetAndFree = 1;
						}
						// Backing out goes down one level. Palette state 3 goes back to 1, the
						// overwrite messages 6 and 7 back to 0, and from 0 the menu fades and closes.
						if (islandSubMenu > 0 && islandSubMenu != 3)
						{
							islandSubMenu = islandSubMenu > 5 ? 0 : islandSubMenu - 1;
						}
						if (islandSubMenu == 3)
						{
							islandSubMenu = 1;
						}
						menuDelayCount = 0.3f;
					}
				}

				//MON MOVES MENu
				if (showMonMovesMenu == true)
				{
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && menuCount < monMoveSetCheck.Length - 1)
					{
						menuCount++;
						menuDelayCount = 0.1f;
					}
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && menuCount > 0)
					{
						menuCount--;
						menuDelayCount = 0.1f;
					}

					//select (new monster only)
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						// The move animation timer restarts on every accept, even when the count
						// limits leave the move unchanged.
						monMoveAnimTimer = 1.4f;
						int confirm = 0;
						// confirm counts the moves checked before this press, and the limits below
						// compare against it.
						for (int a = 0; a < monMoveSetCheck.Length; a++)
						{
							if (monMoveSetCheck[a] == true)
							{
								confirm++;
							}

						}
						// The number of checked moves stays between 1 and 6. Adding stops at 6,
						// and the last remaining move cannot be cleared.
						if (monMoveSetCheck[menuCount] == false)
						{
							if (confirm < 6)
							{
								monMoveSetCheck[menuCount] = true;
							}
						}
						else
						{
							if (confirm > 1)
							{
								monMoveSetCheck[menuCount] = false;
							}
						}

						menuDelayCount = 0.5f;
					}
					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						string moveCommand = string.Empty;
						for (int a = 0; a < monMoveSetCheck.Length; a++)
						{
							if (monMoveSetCheck[a] == true)
							{
								// Each move entry takes 6 slots in monMoveSetArray, and the first
								// slot is the part added to the command. With nothing checked, the
								// moves are left unchanged.
								moveCommand += monMoveSetArray[a * 6];
							}
						}
						if (moveCommand.Length > 0)
						{
							// The command is the first slot of each checked move joined in list
							// order. With moves 0 and 2 checked, it is monMoveSetArray[0] followed
							// by monMoveSetArray[12].
							@global.GetComponent<scriptMonsters>().InstanceSetAttacks(selectedMonster, moveCommand);
						}
						// Closing always fades out and collapses about 0.9 s later, whether or not
						// the moves changed.
						timerToResetAndFree = 1;
						@global.GetComponent<scriptScreenEffects>().FadeToBlack();

						//return
						menuDelayCount = 0.3f;
					}
				}

				//shop menu
				if (showShopMenu == true && showInventory == false)
				{
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0)
					{
						if (menuCount > 0)
						{
							menuCount--;
						}


						// Up and down recolour the choices and clear reactionId even when the
						// cursor cannot move.
						for (int a = 0; a < textBoxMiscChoices.Length; a++)
						{
							Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
							textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
							if (a == menuCount)
							{
								textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
							}
						}

						reactionId = 0;
					}

					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
					{
						// Phase 0 has three rows (buy, sell, leave) and phase 1 has two (purchase,
						// back).
						if (shopPhase == 0 && menuCount < 2)
						{
							menuCount++;
						}
						if (shopPhase == 1 && menuCount < 1)
						{
							menuCount++;
						}


						for (int a = 0; a < textBoxMiscChoices.Length; a++)
						{
							Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
							textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
							if (a == menuCount)
							{
								textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = GUI.color;
							}
						}

						reactionId = 0;
					}


					//shop subitem browse
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && shopPhase == 1 && subMenuCount > 0)
					{
						// Right lowers subMenuCount and left raises it. Each move loads that
						// item's description and the count already held in the pack.
						subMenuCount--;
						message[0] = shopItemDescrip[subMenuCount];
						shopInventoryAmt = GetComponent<scriptInventory>().GetPackQuantity(shopItemIndex[subMenuCount]);
					}

					if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && shopPhase == 1 && subMenuCount < shopItemDescrip.Length - 1)
					{
						subMenuCount++;
						message[0] = shopItemDescrip[subMenuCount];
						shopInventoryAmt = GetComponent<scriptInventory>().GetPackQuantity(shopItemIndex[subMenuCount]);
					}

					//select option
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (shopPhase == 0)
						{
							if (menuCount == 0)
							{
								// Buy switches to phase 1. Two choices are relabelled, the third
								// hidden, and the message becomes a new one-entry array with the
								// current item's description.
								shopPhase = 1;

								textBoxMiscChoices[0].SetActive(true);
								((TMPro.TextMeshPro)textBoxMiscChoices[0].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt1[0]);
								textBoxMiscChoices[1].SetActive(true);
								((TMPro.TextMeshPro)textBoxMiscChoices[1].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt1[1]);
								textBoxMiscChoices[2].SetActive(false);

								shopInventoryAmt = GetComponent<scriptInventory>().GetPackQuantity(shopItemIndex[0]);

								reactionId = 0;

								message = new string[1];
								message[0] = shopItemDescrip[subMenuCount];

								menuDelayCount = 0.3f;
							}

							if (menuCount == 1)
							{
								// Sell hides the shop choices and opens the inventory. The shop
								// block stops reading input while showInventory is true.
								textBoxMiscChoices[0].SetActive(false);
								textBoxMiscChoices[1].SetActive(false);
								textBoxMiscChoices[2].SetActive(false);

								ToggleInventory(true, true, false);

								menuDelayCount = 0.3f;
							}

							if (menuCount == 2)
							{
								// Leave fades out and collapses about 1.9 s later.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");

								@global.GetComponent<scriptScreenEffects>().FadeToBlack();

								messageComplete = true;
								timerToResetAndFree = 2;
								menuDelayCount = 0.3f;
							}
						}
						else if (shopPhase == 1)
						{
							if (menuCount == 0)
							{
								//purchase
								if (GetComponent<scriptFinances>().wallet >= shopItemCost[subMenuCount])
								{
									// A purchase needs the wallet to hold at least the item cost.
									// The money is taken before the item is given, one item per
									// press.
									GetComponent<scriptFinances>().TakeBucks(shopItemCost[subMenuCount]);
									@global.GetComponent<scriptInventory>().GiveItem(shopItemIndex[subMenuCount], 1);
									reactionId = 2;
									menuDelayCount = 0.3f;

									// shopCoinOffset goes back to 0 on each purchase.
									shopCoinOffset = 0;
									GetComponent<scriptJukebox>().PlaySFX("sfxCash");
								}
								else
								{
									// With too little money, message becomes a new one-entry array
									// holding the refusal.
									message = new string[1];
									reactionId = 1;
									message[0] = GetComponent<scriptNPCData>().KeyToText("?000556");
								}
							}

							if (menuCount == 1)
							{
								// Back puts back the three phase 0 labels and shows all three
								// choices.
								shopPhase = 0;


								textBoxMiscChoices[0].SetActive(true);
								((TMPro.TextMeshPro)textBoxMiscChoices[0].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[0]);
								textBoxMiscChoices[1].SetActive(true);
								((TMPro.TextMeshPro)textBoxMiscChoices[1].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[1]);
								textBoxMiscChoices[2].SetActive(true);
								((TMPro.TextMeshPro)textBoxMiscChoices[2].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[2]);
							}
						}

					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						// Cancel in phase 0 closes the shop about 0.4 s later. In phase 1 it only
						// returns to phase 0 with its labels.
						if (shopPhase == 0)
						{
							@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
							@global.GetComponent<scriptScreenEffects>().FadeToBlack();
							messageComplete = true;
							timerToResetAndFree = 0.5f;
							menuDelayCount = 0.3f;
						}
						if (shopPhase == 1)
						{
							shopPhase = 0;
							textBoxMiscChoices[0].SetActive(true);
							((TMPro.TextMeshPro)textBoxMiscChoices[0].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[0]);
							textBoxMiscChoices[1].SetActive(true);
							((TMPro.TextMeshPro)textBoxMiscChoices[1].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[1]);
							textBoxMiscChoices[2].SetActive(true);
							((TMPro.TextMeshPro)textBoxMiscChoices[2].GetComponent<TextMeshPro>()).SetText(showShopMenuOpt0[2]);
						}

						menuDelayCount = 0.3f;
					}
				}

				//FARM MENU
				if (showFarmMonsterSelect == true && monInfoMenu == false)
				{
					//grab monster info
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && farmListPointer.GetComponent<scriptFarmPointer>().yInd > -1)
					{
						// Phase 0 moves the cursor over the farm, phase 1 shows the action list
						// and phase 2 asks to confirm a dissolve. Accept is read only while the
						// farm pointer is on a row, with yInd above -1.
						if(farmControlPhase == 1)
                        {
							if(menuCount == 0)
                            {
								//switch to info
								if(farmSelectedMonsterId != -1)
                                {
									// Row 0 opens the info view only when a monster is selected.
									@global.GetComponent<scriptUIHandler>().ToggleMonsterInstInfo(farmSelectedMonsterId);
								}
                            }
							if(menuCount == 1)
                            {
								//set cursor to monster
								farmListPointer.GetComponent<scriptFarmPointer>().BindToMonster();
								// Row 1 binds the pointer to the monster and goes back to phase 0.
								farmControlPhase = 0;
							}
							if (menuCount == 2)
							{
								//toggle dissolve confirm
								farmControlPhase = 2;

								//set text
								farmDissolveText = @global.GetComponent<scriptNPCData>().KeyToText("?001066");
								// Row 2 builds the confirm text by putting the monster's name in
								// place of "|".
								farmDissolveText = farmDissolveText.Replace("|", GetComponent<scriptMonsters>().InstanceToName(farmSelectedMonsterId));
							}
						}
						else if (farmControlPhase == 0)
                        {
							farmControlPhase = 1;
						}
						else if(farmControlPhase == 2)
                        {
							// The dissolve confirm removes the monster only on row 1. Any other
							// row just returns to phase 1.
							if(subMenuCount == 1)
                            {
								//delete monster
								GetComponent<scriptMonsters>().RemoveFromPartyByInstance(farmSelectedMonsterId);
								// Confirming on row 1 removes the monster from the party and from
								// the list, then redraws the current box.
								GetComponent<scriptMonsters>().RemoveFromList(farmSelectedMonsterId);
								GetComponent<scriptUIHandler>().GetFarmInfo(showFarmMonsterCurBox);
								
                            }
							farmControlPhase = 1;
						}

					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
					{

						if (farmControlPhase == 0)
						{

							//if party worthy
							bool partyIsEmpty = true;
							// Leaving needs at least one party member with a level above 0.
							// Otherwise a message is shown and the farm stays open.
							int[] confirmParty = GetComponent<scriptMonsters>().party;
							for(int a = 0; a < confirmParty.Length; a++)
                            {
        
								if(GetComponent<scriptMonsters>().InstanceToLvl(confirmParty[a]) > 0)
                                {  
									partyIsEmpty = false;
								}
                            }

							if (GetComponent<scriptMonsters>().party.Length > 0 && partyIsEmpty == false)
							{ 
								GetComponent<scriptScreenEffects>().FadeToBlack();
								timerToResetAndFree = 2;
							}
                            else
                            {
								ShowMessage(GetComponent<scriptNPCData>().KeyToText("?001101"), false);
            }
						}
						// Each cancel steps back one phase: 2 goes to 1 and 1 goes to 0. Phase 0
						// is the one that tries to leave.
						if (farmControlPhase == 1)
						{
							farmControlPhase = 0;
						}
						else if(farmControlPhase == 2)
                        {
							farmControlPhase = 1;
						}
					}

					//Toggle Party
                    if (@global.GetComponent<scriptInputManager>().OnButtonDown("select"))
                    {
						// Select reads the pointer's current party panel state, flips it, and
						// slides the panel to match.
						farmPartySlidOut = !farmListPointer.GetComponent<scriptFarmPointer>().partySlidOut;
						farmListPointer.GetComponent<scriptFarmPointer>().SlideOutParty(farmPartySlidOut);
                    }



					//cursor move up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up"))
					{
						// Up and down move the action list in phase 1 and the confirm rows in
						// phase 2, and do nothing in phase 0.
						if(farmControlPhase == 1 && menuCount > 0)
                        {
							menuCount--;
                        }
						if (farmControlPhase == 2 && subMenuCount > 0)
						{
							subMenuCount--;
						}
					}

					//cursor move down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down"))
					{
						if (farmControlPhase == 1 && menuCount < 2)
						{
							menuCount++;
						}
						if (farmControlPhase == 2 && subMenuCount < 1)
						{
							subMenuCount++;
						}
					}
				}

				//INFO MENU
				if (monInfoMenu)
				{
					//open
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");

						//toggle submenu
						if (monInfoSubMenu == false && monSubMenu2 == false)
						{
							if (menuCount == 0)
							{
								monInfoSubMenu = true;
								// The move string holds 3 characters per move, so "001045" is two
								// moves, "001" and "045". Each group is looked up for name, power,
								// kind, description and type.
								monInfoSubMenuAttacks = new string[monsterInfo[5].Length / 3];
								monInfoSubMenuLearnset = new string[monsterInfo[5].Length / 3];
								monInfoSubMenuAttr = new int[monsterInfo[5].Length / 3];
								monInfoSubMenuPower = new string[monsterInfo[5].Length / 3];
								monInfoSubMenuAttackPhys = new bool[monsterInfo[5].Length / 3];
								monInfoSubMenuAttackDescrip = new string[monsterInfo[5].Length / 3];
								for (int a = 0; a < monsterInfo[5].Length / 3; a++)
								{
									// The first character is turned into a string so that + joins
									// the next two characters as text. Three chars added together
									// would give a number instead of a three-character key.
									monInfoSubMenuAttacks[a] = @global.GetComponent<scriptMonsters>().IndexToAttackName(monsterInfo[5][(a * 3)].ToString() + monsterInfo[5][(a * 3) + 1] + monsterInfo[5][(a * 3) + 2]);
									monInfoSubMenuPower[a] = @global.GetComponent<scriptMonsters>().IndexToAttackPower(monsterInfo[5][(a * 3)].ToString() + monsterInfo[5][(a * 3) + 1] + monsterInfo[5][(a * 3) + 2]).ToString();
									monInfoSubMenuAttackPhys[a] = @global.GetComponent<scriptMonsters>().IndexToAttackPhysical(monsterInfo[5][(a * 3)].ToString() + monsterInfo[5][(a * 3) + 1] + monsterInfo[5][(a * 3) + 2]);
									monInfoSubMenuAttackDescrip[a] = @global.GetComponent<scriptNPCData>().KeyToText(@global.GetComponent<scriptMonsters>().IndexToAttackDescrip(monsterInfo[5][(a * 3)].ToString() + monsterInfo[5][(a * 3) + 1] + monsterInfo[5][(a * 3) + 2]));
									// Types map to the indexes 0 to 4. An unlisted type leaves the
									// default 0.
									switch (@global.GetComponent<scriptMonsters>().IndexToAttackType(monsterInfo[5][(a * 3)].ToString() + monsterInfo[5][(a * 3) + 1] + monsterInfo[5][(a * 3) + 2]))
									{
										case "malicious":
											monInfoSubMenuAttr[a] = 0;
											break;
										case "brute":
											monInfoSubMenuAttr[a] = 1;
											break;
										case "will":
											monInfoSubMenuAttr[a] = 2;
											break;
										case "relentless":
											monInfoSubMenuAttr[a] = 3;
											break;
										case "unstable":
											monInfoSubMenuAttr[a] = 4;
											break;
									}
									// monInfoMenuBD is 7 while the moves page is open and goes
									// back to 0 when it closes.
									monInfoMenuBD = 7;
								}
							}
							// Row 1 opens renaming, but not when showPartyMonsterSelectReturn is
							// set.
							if(menuCount == 1 && showPartyMonsterSelectReturn == false && menuDelayCount < 0 && monSubMenu2 == false)
                            {
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");

								monSubMenu2 = true;
								menuDelayCount = 0.2f;
								ToggleTextEntry("NAME:");
                            }
							// Row 2 closes the info view. Outside the farm it reopens the party
							// list, with the flags chosen by showPartyMonsterSelectReturn.
							if (menuCount == 2)
							{
								monInfoMenu = false;
								if (showFarmMonsterSelect == false)
								{
									if (showPartyMonsterSelectReturn == false)
									{
										TogglePartySelect(false, monsterDied);
									}
									else
									{
										TogglePartySelect(true, monsterDied);
									}
								}
								menuDelayCount = 0.4f;
							}
						}
						// This runs after the row 0 branch. The press that opens the moves page
						// does not also close it, because menuCount is 0 on that press.
						if (monInfoSubMenu == true && monSubMenu2 == false && menuCount == 1)
						{
							monInfoSubMenu = false;
							monInfoMenuBD = 0;
							menuDelayCount = 0.4f;
						}
						// This overrides every delay set above in this branch, so all accepts here
						// wait 0.2 s.
						menuDelayCount = 0.2f;
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						// Cancel closes the moves page first. A second cancel closes the view and,
						// when it was opened with scrolling, reopens the party list.
						if (monInfoSubMenu == true)
						{
							monInfoSubMenu = false;
							monInfoMenuBD = 0;
						}
						else
						{
							monInfoMenu = false;
							if (monInfoMenuScroll == true)
							{
								if (showPartyMonsterSelectReturn == false)
								{
									TogglePartySelect(false, monsterDied);
								}
								else
								{
									TogglePartySelect(true, monsterDied);
								}
							}
						}
						menuDelayCount = 0.4f;
					}

					//cursor move down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monInfoSubMenu == false)
						{
							if (menuCount < 2)
							{
								menuCount++;
							}
						}
                        else
                        {
							// On the moves page, up and down move within the attack list.
							if (subMenuCount < monInfoSubMenuAttacks.Length - 1)
							{
								subMenuCount++;
							}
						}
						menuDelayCount = 0.2f;
					}

					//cursor move up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monInfoSubMenu == false)
						{
							if (menuCount > 0)
							{
								menuCount--;
							}
						}
						else
						{
							if(subMenuCount > 0)
                            {
								subMenuCount--;
							}
						}
						menuDelayCount = 0.2f;
					}

					//toggle left/right
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						// Right and left step through party slots only when the info view was
						// opened with scrolling, and reload the info each time.
						if (showPartyMonsterSelectValue < (partyAttr.Length - 1) && monInfoMenuScroll == true)
						{
							showPartyMonsterSelectValue++;
							GetMonsterInfo(showPartyMonsterSelectValue);
							menuDelayCount = 0.2f;
						}
					}
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && monSubMenu2 == false)
					{
						if (showPartyMonsterSelectValue > 0 && monInfoMenuScroll == true)
						{
							showPartyMonsterSelectValue--;
							GetMonsterInfo(showPartyMonsterSelectValue);
							menuDelayCount = 0.2f;
						}
					}

					//toggle stat display
                    if (@global.GetComponent<scriptInputManager>().OnButtonDown("select") && menuDelayCount < 0 && monSubMenu2 == false)
                    {
						// Select flips between the two stat displays.
						monInfoAltStats = !monInfoAltStats;
                    }

				}

				//item bank
				if (showItemBank == true)
				{
					//selection logic
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						//select from root menu
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false)
						{
							//close
							if (menuCount == 0)
							{
								GetComponent<scriptScreenEffects>().FadeToBlack();
								timerToResetAndFree = 2;
							}

							//Toss
							if (menuCount == 1)
							{
								monSubMenu = true;
							}

							//Transfer
							if (menuCount == 2)
							{
								monSubMenu2 = true;
							}

							// The root choice sets menuDelayCount to 0.1. The checks below need it
							// under zero, so they are skipped on this press, and the next step
							// waits for a new one.
							menuDelayCount = 0.1f;
						}

						//toss select
						if (monSubMenu == true)
						{
							// Accept in the toss list opens the amount prompt. The store step
							// below also needs an amount above 0.
							if (monSubMenu3 == false && menuDelayCount < 0)
							{
								monSubMenu3 = true;
							}
						}

						//transfer select
						if (monSubMenu2 == true)
						{
							if (monSubMenu4 == false && menuDelayCount < 0)
							{
								monSubMenu4 = true;
							}
						}

						//toss quantity confirm
						if (monSubMenu3 == true && menuDelayCount < 0 && itemTossAmt > 0)
						{
							// Tossing puts the amount into the bank before taking it from the
							// pack, so the item moves and is not lost.
							@global.GetComponent<scriptInventory>().StoreItem(itemIds[subMenuCount], itemTossAmt);
							@global.GetComponent<scriptInventory>().ConsumeItem(itemIds[subMenuCount], itemTossAmt);
							GetItemBankInfo();
							GetItemInfo(string.Empty);
							monSubMenu3 = false;
							// After a transfer both lists are reloaded and both cursors go back to
							// 0.
							subMenuCount = 0;
							subMenuCount2 = 0;
						}

						//bank to pack quantity confirm
						if (monSubMenu4 == true && menuDelayCount < 0 && itemTossAmt > 0)
						{
							// The reverse transfer gives the amount to the pack before taking it
							// from the bank.
							@global.GetComponent<scriptInventory>().GiveItem(bankItemIds[subMenuCount2], itemTossAmt);
							@global.GetComponent<scriptInventory>().ConsumeBankItem(bankItemIds[subMenuCount2], itemTossAmt);
							GetItemBankInfo();
							GetItemInfo(string.Empty);
							monSubMenu4 = false;
							subMenuCount = 0;
							subMenuCount2 = 0;
						}
						menuDelayCount = 0.2f;
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						// From the root, cancel fades out and collapses about 1.9 s later. In the
						// toss list one cancel clears both the list and its amount prompt.
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false)
						{
							GetComponent<scriptScreenEffects>().FadeToBlack();
							timerToResetAndFree = 2;
						}
						if (monSubMenu == true && monSubMenu2 == false)
						{
							monSubMenu = false;
						}
						if (monSubMenu2 == true)
						{
							monSubMenu2 = false;
						}

						if (monSubMenu3 == true || monSubMenu4 == true)
						{
							monSubMenu3 = false;
							monSubMenu4 = false;
						}


						menuDelayCount = 0.2f;
					}

					//cursor move down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false && menuCount < 2)
						{
							menuCount++;
							itemTossAmt = 0;
						}
						if (monSubMenu3 == true || monSubMenu4 == true)
						{
							if (itemTossAmt > 0)
							{
								itemTossAmt--;
							}
						}
						if (monSubMenu == true && monSubMenu2 == false && monSubMenu3 == false)
						{
							// Moving in either list resets the amount to 0, so a new item starts
							// from nothing.
							if (subMenuCount < itemList.Length - 1)
							{
								subMenuCount++;
								itemTossAmt = 0;
							}
						}
						if (monSubMenu == false && monSubMenu2 == true && monSubMenu3 == false)
						{
							if (subMenuCount2 < bankItemList.Length - 1)
							{
								subMenuCount2++;
								itemTossAmt = 0;
							}
						}
						menuDelayCount = 0.3f;
					}

					//cursor move up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monSubMenu == false && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false && menuCount > 0)
						{
							menuCount--;
							itemTossAmt = 0;
						}
						if (monSubMenu3 == true || monSubMenu4 == true)
						{
							// The amount can go up to the quantity of the selected item, and it
							// counts down to 0.
							if ((monSubMenu3 == true && itemTossAmt < itemQuantity[subMenuCount]) || (monSubMenu4 == true && itemTossAmt < bankItemQuantity[subMenuCount2]))
							{
								itemTossAmt++;
							}
						}
						if (monSubMenu == true && monSubMenu2 == false && monSubMenu3 == false && monSubMenu4 == false)
						{
							if (subMenuCount > 0)
							{
								subMenuCount--;
								itemTossAmt = 0;
							}
						}
						if (monSubMenu == false && monSubMenu2 == true && monSubMenu3 == false && monSubMenu4 == false)
						{
							if (subMenuCount2 > 0)
							{
								subMenuCount2--;
								itemTossAmt = 0;
							}
						}
						menuDelayCount = 0.3f;
					}
				}
				
				//INVENTORY
				if (showInventory == true && showInventoryClosing == false)
				{
					//accept
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelayCount < 0 && itemList.Length > 0)
					{

						// Accept only works when the pack holds at least one item.
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						//use out of battle
						if (monSubMenu2 == true)
						{
							if (giveMode == false && sellMode == false)
							{
								// Whether the item is used, given or sold, the chosen amount is
								// consumed and the list is reset to the top. Selling pays cost
								// times amount before the items are removed.
								GetComponent<scriptInventory>().ConsumeItem(itemIds[menuCount], itemTossAmt);
								GetItemInfo(string.Empty);
								monSubMenu = false;
								monSubMenu2 = false;
								itemTossAmt = 0;
								menuCount = 0;
							}
							if (giveMode == true)
							{
								GetComponent<scriptInventory>().ConsumeItem(itemIds[menuCount], itemTossAmt);
								GetItemInfo(string.Empty);
								monSubMenu = false;
								monSubMenu2 = false;
								itemTossAmt = 0;
								menuCount = 0;
								showShopMenu = false;
							}
							if (sellMode == true)
							{
								//Sell
								GetComponent<scriptFinances>().AddBucks(GetComponent<scriptInventory>().IndexToCost(itemIds[menuCount]) * itemTossAmt);
								GetComponent<scriptInventory>().ConsumeItem(itemIds[menuCount], itemTossAmt);
								GetItemInfo(string.Empty);
								monSubMenu = false;
								monSubMenu2 = false;
								itemTossAmt = 0;
								menuCount = 0;
								showShopMenu = false;
							}
							menuDelayCount = 0.2f;

						}

						//select use from submenu
						if (monSubMenu == true && monSubMenu2 == false && menuDelayCount < 0)
						{
							// Row 0 uses a usable item at once and closes the inventory in normal
							// mode. Otherwise it opens the amount prompt.
							if (subMenuCount == 0)
							{
								//use monster item on monster

								if (itemUsable[menuCount] == true && sellMode == false && giveMode == false)
								{
									UseItem(itemIds[menuCount]);
									showInventory = false;
								}
								else
								{
									monSubMenu2 = true;
								}


							}
							// Row 1 opens the amount prompt for a usable item in normal mode, and
							// otherwise closes the submenu.
							if (subMenuCount == 1)
							{
								//prompt item use

								if (itemUsable[menuCount] == true && sellMode == false && giveMode == false)
								{
									monSubMenu2 = true;
								}
								else
								{
									monSubMenu = false;
								}
							}
							// Row 2 closes the submenu, but only for a usable item in normal mode.
							if (subMenuCount == 2)
							{
								if (itemUsable[menuCount] == true && sellMode == false && giveMode == false)
								{
									monSubMenu = false;
								}

							}

							menuDelayCount = 0.2f;
						}



						//default to submenu
						if (monSubMenu == false && monSubMenu2 == false && menuDelayCount < 0)
						{
							// Accept on the bare list opens the submenu. It runs last and needs
							// the delay under zero, so a press already handled above does not open
							// it again.
							monSubMenu = true;
							menuDelayCount = 0.2f;
						}

					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxCancel0");
						if (monSubMenu == false && monSubMenu2 == false)
						{
							if (sellMode == false)
							{
								// Cancel on the bare list starts the closing animation, or in sell
								// mode goes back to the shop with the same item list.
								showInventoryClosing = true;
								showInventoryTimer = 0;
							}
							else
							{
								//close inventory and go back to shop
								showInventory = false;
								ToggleShopMenu(true, shopItemIndex);
							}


						}
						// With the amount prompt open, only the prompt closes, because the first
						// check needs monSubMenu2 to be false.
						if (monSubMenu == true && monSubMenu2 == false)
						{
							monSubMenu = false;
						}
						if (monSubMenu2 == true)
						{
							monSubMenu2 = false;
						}

						menuDelayCount = 0.2f;
					}

					//cursor move down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monSubMenu == false && monSubMenu2 == false && menuCount < itemList.Length - 1)
						{
							// menuCount stops at the last item, so startValue can only advance
							// while there are items below.
							menuCount++;
							// Past the seventh row, startValue moves forward so the visible window
							// scrolls with the cursor.
							if (menuCount > 6)
							{
								startValue++;
							}
							itemTossAmt = 0;
						}
						if (monSubMenu2 == true)
						{
							// The amount in the inventory prompt never drops below 1.
							if (itemTossAmt > 1)
							{
								itemTossAmt--;
							}
						}
						menuDelayCount = 0.3f;
					}

					//cursor move up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelayCount < 0)
					{
						@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
						if (monSubMenu == false && monSubMenu2 == false)
						{
							if (menuCount > 0)
							{
								menuCount--;
							}
							itemTossAmt = 0;
						}

						if (monSubMenu2 == true)
						{
							// Up raises the amount no higher than the quantity held of the
							// highlighted item.
							if (itemTossAmt < itemQuantity[menuCount])
							{
								itemTossAmt++;
							}
						}
						menuDelayCount = 0.3f;
					}

					if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0)
					{
						if (monSubMenu == true && monSubMenu2 == false)
						{
							// The submenu has three buttons in normal mode and two in give or sell
							// mode.
							if (( subMenuCount < 2 && giveMode == false && sellMode == false) || (subMenuCount < 1 && (giveMode == true || sellMode == true)))
							{
								subMenuCount++;
							}
						}
						menuDelayCount = 0.3f;
					}

					if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0)
					{
						if (monSubMenu == true && monSubMenu2 == false)
						{
							if (subMenuCount > 0)
							{
								subMenuCount--;
							}
						}
						menuDelayCount = 0.3f;
					}
				}

				//NOTEBOOK
				if (showNotebook == true)
				{
					//cursor move down
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && showNotebookClosing == false && menuDelayCount < 0 && menuCount < 3)
					{
						// With the quest page open (subMenuCount 1), up and down scroll the
						// quests. Otherwise they move across the four rows. The outer row checks
						// still apply on the quest page.
						if (subMenuCount == 1)
						{
							if (subMenuCount2 < notebookQuestText.Length - 1 && menuDelayCount < 0)
							{
								subMenuCount2++;
								menuDelayCount = 0.2f;
							}
						}
						else
						{
							menuCount++;
							menuDelayCount = 0.2f;
						}
					}

					//cursor move up
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && showNotebookClosing == false && menuDelayCount < 0 && menuCount > 0)
					{
						if (subMenuCount == 1 && menuDelayCount < 0)
						{
							if (subMenuCount2 > 0)
							{
								subMenuCount2--;
								menuDelayCount = 0.2f;
							}
						}
						else
						{
							menuCount--;
							menuDelayCount = 0.2f;
						}
					}

					//get selection
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && showNotebookClosing == false && menuDelayCount < 0)
					{
						// Rows 0 and 1 open a page inside the notebook. Row 2 switches to the
						// encyclopedia and row 3 to the big map.
						if (menuCount < 2)
						{
							subMenuCount = menuCount;
						}
						if (menuCount == 2)
						{
							// The encyclopedia opens behind a loading screen, and the notebook
							// closes.
							ToggleLoading(true, false, 1);
							ToggleEncyclopedia(true);
							showNotebook = false;
						}
						if (menuCount == 3)
						{
							ToggleBigMap(true);
							showNotebook = false;
						}

						menuDelayCount = 0.2f;
					}

					//close
					if (@global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && showNotebookClosing == false && menuDelayCount < 0)
					{
						// Cancel on a page goes back to the rows, and on the rows it starts
						// closing. The 1 s delay blocks further presses either way.
						if (subMenuCount != 0)
						{
							subMenuCount = 0;
						}
						else
						{
							showNotebookClosing = true;
						}
						menuDelayCount = 1f;
					}

				}

				//CHOICE MENU
				if (choices == true)
				{
					// The choice takes no input until the whole question is shown.
					if(messageScroll >= message[messageIndex].Length)
					{

						// Width 0 uses two options, tempCount 0 and 1, shown as inline text
						// instead of boxes.
						if (choiceWidth == 0)
						{
							//cursor right
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("right") && inputDelay < 0)
							{
								if (tempCount < 1)
								{
									@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
									tempCount++;
									inputDelay = 0.2f;
								}

								// Width 0 is an inline two-way choice. The text points to the
								// other option: "< second" when on the right, "first >" when on
								// the left.
								string[] responses = answers[0].Split(new string[] { "|" }, System.StringSplitOptions.None);
								((TMPro.TextMeshPro)textBoxSimpleChoice.GetComponent<TextMeshPro>()).SetText("< " + responses[1]);
							}

							//cursor left
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("left") && inputDelay < 0)
							{
								if (tempCount > 0)
								{
									@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
									tempCount--;
									inputDelay = 0.2f;
								}

								// The text is set even when the cursor is already at the left end.
								string[] responses = answers[0].Split(new string[] { "|" }, System.StringSplitOptions.None);
								((TMPro.TextMeshPro)textBoxSimpleChoice.GetComponent<TextMeshPro>()).SetText(responses[0] + " >");
							}

						}

						// Widths 1 to 4 use boxes, tempChoices.Length rows of them. The
						// highlighted row is tinted white and every other row grey.
						if (choiceWidth > 0)
						{
							//cursor down
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("down") && inputDelay < 0 && tempCount < tempChoices.Length - 1)
							{
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
								tempCount++;

								inputDelay = 0.2f;

								for (int a = 0; a < tempChoices.Length; a++)
								{
									if (a == tempCount)
									{
										if (choiceWidth == 1)
										{
											textBox3Choice[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 2)
										{
											textBox3ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 3)
										{
											textBox5Choice[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 4)
										{
											textBox5ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
									}
									else
									{
										if (choiceWidth == 1)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox3Choice[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 2)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox3ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 3)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox5Choice[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 4)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox5ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
									}
								}
							}

							//cursor up
							if (@global.GetComponent<scriptInputManager>().OnButtonDown("up") && inputDelay < 0 && tempCount > 0)
							{
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
								tempCount--;
								inputDelay = 0.2f;

								for (int a = 0; a < tempChoices.Length; a++)
								{
									if (a == tempCount)
									{
										if (choiceWidth == 1)
										{
											textBox3Choice[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 2)
										{
											textBox3ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 3)
										{
											textBox5Choice[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
										else if (choiceWidth == 4)
										{
											textBox5ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = Color.white;
										}
									}
									else
									{
										if (choiceWidth == 1)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox3Choice[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 2)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox3ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 3)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox5Choice[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
										else if (choiceWidth == 4)
										{
											Color disabledClr = new Color(0.7f, 0.7f, 0.7f, 1f);
											textBox5ChoiceWide[a].GetComponentInChildren<SpriteRenderer>().color = disabledClr;
										}
									}
								}
							}
						}

						//get choice
						if (@global.GetComponent<scriptInputManager>().OnButtonDown("accept") && inputDelay < 0 )
						{
							if (messageScroll < message[messageIndex].Length)
							{
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
								messageScroll = message[messageIndex].Length;
							}
							else
							{
								//mod comment - setting conditions
								Debug.Log("got here");

								// On the last page the index moves on, and otherwise only the page
								// turns. The scroll goes back to 0 either way.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
								// The message moves on from its last page. Otherwise only the page
								// changes.
								if (textBox.GetComponent<TextMeshPro>().pageToDisplay >= textBox.GetComponent<TextMeshPro>().textInfo.pageCount)
								{
									messageIndex++;
									textBox.GetComponent<TextMeshPro>().pageToDisplay = 1;
									messageScroll = 0;
								}
								else
								{
									textBox.GetComponent<TextMeshPro>().pageToDisplay = textBox.GetComponent<TextMeshPro>().pageToDisplay + 1;
								}
								messageScroll = 0;
								// Each answer is added as the chosen index followed by a comma, so
								// two answers give "0,1,".
								choiceReport = choiceReport + tempCount.ToString() + ",";
							}

							//close message
							if (messageIndex >= message.Length)
							{
								// After the last entry the choice closes. With showTradeMenu set,
								// the message stays shown and SetMessageComplete is skipped.
								@global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
								coolDown = 0.2f;
								Debug.Log("Message Complete");
								if (freePlayerPostMessage == true)
								{
									player.GetComponent<scriptOWPlayer>().Free();
								}

								ToggleMenuSquare("off");

								//keep message open in events mod
								if(showTradeMenu == false)
                                {
									SetMessageComplete();
									showMessage = false;
								}
								
								// The index goes back to 0, and choices is cleared so the plain
								// message block handles the next message.
								messageIndex = 0;
								choices = false;
								if (tempChoices != null)
								{
									for (int a = 0; a < tempChoices.Length; a++)
									{
										if (choiceWidth == 1)
										{
											textBox3Choice[a].SetActive(false);
										}
										else if (choiceWidth == 2)
										{
											textBox3ChoiceWide[a].SetActive(false);
										}
										else if (choiceWidth == 3)
										{
											textBox5Choice[a].SetActive(false);
										}
										else if (choiceWidth == 4)
										{
											textBox5ChoiceWide[a].SetActive(false);
										}
									}
								}

								inputDelay = 0.2f;
							}
						}
					}
				}
			}


			//collapse switch
			if (timerToResetAndFree < 0.1f && timerToResetAndFree > 0)
			{
				//create follow monster

				int[] party = @global.GetComponent<scriptMonsters>().GetPartyMonsters();

				// The collapse runs on the frames where the timer is between 0 and 0.1 s. It
				// refreshes the follower to the party's lead, hides every shared panel and fades
				// the screen back in.
				GameObject follow = GameObject.FindGameObjectWithTag("FollowMonster1");
				if (party.Length > 0)
				{
					follow = GameObject.FindGameObjectWithTag("FollowMonster1");
					follow.GetComponent<scriptFollowMonster>().SetMonster(party[0], @global.GetComponent<scriptMonsters>().InstanceToPaletteID(party[0]));
				}

				textBoxBG.SetActive(false);
				// The background is deactivated but its renderer is enabled again, so it shows the
				// next time the object is turned on.
				textBoxBG.GetComponent<SpriteRenderer>().enabled = true;
				for (int a = 0; a < textBoxMiscChoices.Length; a++)
				{
					textBoxMiscChoices[a].SetActive(false);
				}
				miscMonsterBoxes[0].SetActive(false);
				miscMonsterBoxes[1].SetActive(false);
				@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				// Every popup flag that uses the fade-and-collapse close is cleared here, so
				// whichever menu started the close is shut.
				showMerrylMenu = false;
                showFusionMenu = false;
                showShopMenu = false;
                showCardMenu = false;
                showEggMenu = false;
				showNotebook = false;
				showMonMovesMenu = false;
				showItemBank = false;
				monSubMenu3 = false;
				monSubMenu4 = false;
                waitOnPartyMonsterSelect = false;
                farmMonsterSelectSetup.SetActive(false);
                showFarmMonsterSelect = false;
                // Menus are flagged off before Reset, and the camera and player are restored after
                // it, so control comes back last.
                Reset();
                GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
            }



        }
    }
	
}
