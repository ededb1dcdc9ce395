using UnityEngine;

/// <summary>
/// Decides which of the two step sequences RunStep and CustomUpdate follow. Only 0 takes the good
/// path; -1 or any other value takes the bad path.
/// </summary>
public class script43Greed : classCutscene {
	public string[] goodLine; //intermediary lines if player chose to allow pk to kill the miner
	public string[] badLine; //intermediary lines if player chose to fight pk for miner's life
	string finishFlag; //flag to set when finished
	public GameObject pk; //PK kol
	public GameObject surprisePopup; //exclamation point represent pk's intentions
	public GameObject pkBlood; //he's covered in blood
	public GameObject blackMagic; //cloud of darkness to cover body swaps
	public int[] monsters; //list of enemies
	public int[] lvls; //list of enemy levels
	public string[] movesets; //karactr movesets
	public string[] palettes; //hue values
	public string[] battleItems; //name of battle items
	public int[] battleItemsQuantity; //quantity of said battle item
	public string songToPlay; //MUSIC
	public GameObject battleTransition; //prefab for battle effect
	public string[] battleText; //start and end battle dialogue
	public Sprite[] battleBG; //battle background image array
	float miscTimer;
	bool goodPath = true;
	Vector3 pkStartSpot = Vector3.zero; //where he starts
	GameObject flagHold; //flag there or not

	int bigChoice = -1; //goal... mercy or fight

	public override void RunStep(int s) {

		if(bigChoice == 0) { //GOOD END
			switch (s) {

			case 0:
				player.GetComponent<scriptOWPlayer> ().Halt (); //freeze player
				// This spot is kept so PK can be put back here if the battle is lost.
				pkStartSpot = pk.transform.position; //store start position
				nextTrigger = "timer";
				ctimer = 2;
				break;

			case 1:
				//camera panning up
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 8);
				nextTrigger = "timer";
				ctimer = 6;
				break;

			case 2:
				//move player forward
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.up, 3);

				//show dialogue for good end
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [0]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 3:
				//black magic cast (PK appears behind player)
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				// PK is placed 0.7 units below the player, so he appears behind the hero before
				// the camera pans down.
				pk.transform.position = player.transform.position - new Vector3 (0, 0.7f, 0);
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);

				pk.GetComponent<scriptNPCClass> ().FaceDirection (0);

				nextTrigger = "timer";
				ctimer = 1.0f;
				break;

			case 4:
				//camera panning down
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 5);

				nextTrigger = "timer";
				ctimer = 4;
				break;

			case 5:
				//! particle, dialogue
				Instantiate (surprisePopup, player.transform.position, Quaternion.identity);
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [1]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 6:
				//move PK in front of player, black magic cast (PK appears before player)
				player.GetComponent<scriptOWPlayer> ().FaceDirection (2);
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				pk.transform.position = player.transform.position + new Vector3 (0, 1, 0);
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				// Sorting order 8 draws PK in front of sprites with a lower order.
				pk.GetComponent<SpriteRenderer> ().sortingOrder = 8;

				pk.GetComponent<scriptNPCClass> ().FaceDirection (2);

				nextTrigger = "timer";
				ctimer = 2.0f;
				break;

			case 7:
				//camera pan up and then player turns around a dialogue
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 1);
				player.GetComponent<scriptOWPlayer> ().FaceDirection (0);
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [2]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 8:
				//PK grabs and throws player to safety
				pk.GetComponent<scriptNPCClass> ().SetAnim ("Aux1");
				player.GetComponent<scriptOWPlayer> ().Struggle (50);
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [3]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 9:
				//switch around and particle effects
				Instantiate (blackMagic, player.transform.position, Quaternion.identity);

				player.GetComponent<scriptOWPlayer> ().Struggle (0.1f);

				pk.transform.position = player.transform.position + new Vector3 (0, 5, 0);
				// Sorting order 15 keeps PK drawn on top after he moves 5 units above the player.
				pk.GetComponent<SpriteRenderer> ().sortingOrder = 15;
				pk.GetComponent<scriptNPCClass> ().FaceDirection (2);

				nextTrigger = "timer";
				ctimer = 2;
				break;

			case 10:
				//camera pans up
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 3);
				nextTrigger = "timer";
				ctimer = 2;
				break;

			case 11:
				//pk turns evil
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [4]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 12:
				//goto fight
				StartBattle ();
				// Clearing the trigger stops the normal step advance. Only CustomUpdate moves the
				// cutscene out of step 13.
				nextTrigger = "";

				// This grace period keeps the BattleScreen check from passing before the
				// transition has made the battle window.
				miscTimer = 4;
				// The step is set to 13 by hand so that the wait in CustomUpdate matches it.
				step = 13;
				break;

			case 13:
				//wait for battle window to appear
				break;

			case 14:
				//battle finished

				//pk moves in front of player
				pk.transform.position = player.transform.position + new Vector3 (0, 2, 0);

				//blood effect over pk
				pkBlood.SetActive (true);

				//dialogue showing his bargain with the devil
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (goodLine [5]), false, "", false);

				nextTrigger = "messageComplete";
				break;

			case 15:
				//wait a bit
				nextTrigger = "timer";
				ctimer = 6;
				break;

			case 16:
				//camera returns to normal
				@global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				// No trigger is set here, so the "timer" trigger from step 15 still applies and
				// ctimer moves the cutscene to step 17.
				ctimer = 1;
				break;

			case 17:
				//end
				@global.GetComponent<scriptScreenEffects> ().CameraReset ();
				player.GetComponent<scriptOWPlayer> ().Free ();
				@global.GetComponent<scriptEventBools> ().SetValue (finishFlag, true);
				ctimer = 1;
				break;
			}
		} else { //BAD END
			switch (s) {
			
			case 0:
				player.GetComponent<scriptOWPlayer> ().Halt (); //freeze player
				pkStartSpot = pk.transform.position; //store start position
				nextTrigger = "timer";
				ctimer = 2;
				break;
				
			case 1:
				//camera panning up
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 8);
				nextTrigger = "timer";
				ctimer = 6;
				break;
				
			case 2:
				//move player forward
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.up, 3);
				
				//show dialogue for bad end
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (badLine [0]), false, "", false);
				nextTrigger = "messageComplete";
				break;
				
			case 3:
				//black magic cast (PK appears in front of player)
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				pk.transform.position = player.transform.position + new Vector3 (0, 2, 0);
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				
				pk.GetComponent<scriptNPCClass> ().FaceDirection (0);
				
				nextTrigger = "timer";
				ctimer = 1.0f;
				break;
				
			case 4:
				//camera panning down
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 5);
				
				nextTrigger = "timer";
				ctimer = 2;
				break;
				
			case 5:
				//dialogue
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (badLine [1]), false, "", false);
				nextTrigger = "messageComplete";
				break;
				
			case 6:
				//move PK in front of player, black magic cast (PK appears before player)
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				pk.transform.position = player.transform.position + new Vector3 (0, 1, 0);
				Instantiate (blackMagic, pk.transform.position, Quaternion.identity);
				pk.GetComponent<SpriteRenderer> ().sortingOrder = 8;
				
				pk.GetComponent<scriptNPCClass> ().FaceDirection (2);
				@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 1);
				
				nextTrigger = "timer";
				ctimer = 1;
				break;
				
			case 7:
				//dialogue
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (badLine [2]), false, "", false);
				nextTrigger = "messageComplete";
				break;
				
			case 8:
				//pk looks back a little, and then a fight
				pk.GetComponent<scriptNPCClass> ().SetAnim ("Aux2");
				nextTrigger = "timer";
				ctimer = 0.2f;
				break;
				
			case 9:
				//goto fight
				StartBattle ();
				nextTrigger = "";
				
				miscTimer = 4;
				// The step is set to 10 by hand to match the bad-path wait in CustomUpdate.
				step = 10;
				break;
				
			case 10:
				//wait for battle window to appear
				break;
				
			case 11:
				//battle finished

				//pk faces backwards covered in blood
				pk.GetComponent<scriptNPCClass> ().SetAnim ("faceDown");
				//blood effect over pk
				pkBlood.SetActive (true);
				// Sorting order 20 draws the blood above PK, who is at order 8 on this path.
				pkBlood.GetComponent<SpriteRenderer> ().sortingOrder = 20;
				
				pk.transform.position = player.transform.position + new Vector3 (0, 2, 0);
				pk.GetComponent<scriptNPCClass> ().FaceDirection (2);
				pkBlood.SetActive (true);

				//wait a bit
				nextTrigger = "timer";
				ctimer = 5;
				break;

			case 12:
				//dialogue despair
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (badLine [3]), false, "", false);
				nextTrigger = "messageComplete";
				break;

			case 13:
				//wait a bit
				nextTrigger = "timer";
				ctimer = 5;
				break;

			case 14:
				//dialogue he has full control just not knowledge
				@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (badLine[4]), false, "", false);
				nextTrigger = "messageComplete";
				break;
				
			case 15:
				//turn off the blood
				pkBlood.SetActive (false);
				
				//wait a bit
				nextTrigger = "timer";
				ctimer = 5;
				break;
				
			case 16:
				//camera returns to normal
				@global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				// The "timer" trigger from step 15 is still in force, so this ctimer moves the
				// cutscene to step 17.
				ctimer = 1;
				break;
				
			case 17:
				//end
				@global.GetComponent<scriptScreenEffects> ().CameraReset ();
				player.GetComponent<scriptOWPlayer> ().Free ();
				@global.GetComponent<scriptEventBools> ().SetValue (finishFlag, true);
				ctimer = 1;
				break;
			}
		}
	}

	public override void CustomUpdate() {
		miscTimer -= Time.deltaTime;

		if (bigChoice == 0) {//fade pk
			// Step 13 is left only from here. It waits until the 4 seconds in miscTimer have run
			// out and no object tagged BattleScreen exists, so the check cannot pass before the
			// battle window has appeared.
			if (step == 13 && miscTimer < 0 && GameObject.FindGameObjectWithTag ("BattleScreen") == null) {
				// A null flagHold counts as a win. Any object held there counts as a loss, which
				// puts PK back at the spot saved in step 0 and ends the cutscene with step -1.
				if (flagHold == null) {
					//player "won"
					player.GetComponent<scriptOWPlayer> ().Halt ();
					step = 14;
				} else {
					//player "lost"
					pk.transform.position = pkStartSpot;
					step = -1;//game over
				}
			}

			// This fade runs once per frame, not per second, so its speed depends on frame rate.
			// Each frame keeps 90% of the alpha, so after 10 frames the alpha is about 0.9^10 =
			// 0.35 of where it started.
			if (step == 15) {
				Color t = pk.GetComponent<SpriteRenderer> ().color;
				t.a *= 0.9f;
				pk.GetComponent<SpriteRenderer> ().color = t;
			}
		} else {//black fade pk
			// This is the bad-path form of the same wait. Step 10 is left only here, after
			// miscTimer has run out and the battle screen is gone.
			if (step == 10 && miscTimer < 0 && GameObject.FindGameObjectWithTag ("BattleScreen") == null) {
				if (flagHold == null) {
					//player "won"
					player.GetComponent<scriptOWPlayer> ().Halt ();
					step = 11;
					// Setting the trigger to "timer" lets the ctimer set in step 11 move the
					// cutscene on. StartBattle cleared the trigger to "", so without this the
					// cutscene would not move on after step 11.
					nextTrigger = "timer";
				} else {
					//player "lost"
					pk.transform.position = pkStartSpot;
					step = -1;//game over
				}
			}

			// PK's colour darkens toward black while step 14's message is shown, by the same 0.9
			// factor each frame. Alpha is left alone here because it fades later, in step 15.
			if (step == 14) {
				Color t = pk.GetComponent<SpriteRenderer> ().color;
				t.r *= 0.9f;
				t.g *= 0.9f;
				t.b *= 0.9f;
				pk.GetComponent<SpriteRenderer> ().color = t;
			}

			if (step == 15) {
				Color t = pk.GetComponent<SpriteRenderer> ().color;
				t.a *= 0.9f;
				pk.GetComponent<SpriteRenderer> ().color = t;
			}
		}
	}

	void StartBattle() {
		//generate list of monsters master monster info
		string[,] generatedMonsters = new string[monsters.Length, 26];
		for (int i = 0; i < monsters.Length; i++) {
			string[] thisMonster = @global.GetComponent<scriptMonsters> ().GenerateEnemy (monsters [i], lvls [i], "");
			
			// An override is used only when the array is exactly as long as monsters and the entry
			// is not empty. Otherwise the generated field 9 is kept.
			if(movesets.Length == monsters.Length && movesets[i] != null && movesets[i] != "")
				thisMonster [9] = movesets [i];
			// The same length and empty-entry rule applies to the palette, which replaces field
			// 11.
			if(palettes.Length == monsters.Length && palettes[i] != null && palettes[i] != "")
				thisMonster [11] = palettes [i];
			
			for (int j = 0; j < thisMonster.Length; j++) {
				generatedMonsters [i, j] = thisMonster [j];
			}
		}
		//tell player what's coming
		player.GetComponent<scriptOWPlayer> ().SetGeneratedMonster (generatedMonsters);
		
		//song to play
		player.GetComponent<scriptOWPlayer> ().songToPlay = songToPlay;
		
		//start "pre-battle" transition effect
		GameObject transition = (GameObject)Instantiate (battleTransition, new Vector2 (player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
		
		//battle item stuff to transition
		string[,] items = new string[battleItems.Length, 2];
		// battleItemsQuantity must have at least as many entries as battleItems, or indexing it
		// throws.
		for (int i = 0; i < battleItems.Length; i++) {
			items [i, 0] = battleItems[i].ToString();
			items [i, 1] = battleItemsQuantity [i].ToString();
		}
		transition.GetComponent<scriptBattleTransition> ().items = items;
		// This is a story battle with no escape. The player cannot flee and is not warped to
		// safety.
		transition.GetComponent<scriptBattleTransition> ().warpToSafety = false;
		transition.GetComponent<scriptBattleTransition> ().canFlee = false;
		// The battle destroys this marker on a win; CustomUpdate reads it.
		flagHold = new GameObject ();
		transition.GetComponent<scriptBattleTransition> ().destroyOnDefeat = flagHold;
		
		//battle background image
		transition.GetComponent<scriptBattleTransition> ().backdrop = battleBG;
	}
}
