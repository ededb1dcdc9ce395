/*
 * Runs a scripted morning cutscene as a timer-driven state machine, then lets the player pick a
 * starter monster. Start reads a saved choice string and prepares the player and follow monster.
 * Update advances the integer phase when the shared countdown timer drops below zero or when a
 * message finishes. In phase 4, JudgePersonality turns the saved choices into a personality line
 * and scroll labels. OnGUI draws the scroll picker once showScrolls is set. The last phase adds
 * the picked monster to the party, cleans up the spawned NPCs and destroys this object.
 */
using UnityEngine;

public class script06cutSceneMonsterMorning : MonoBehaviour {
	/// <summary>
	/// Each dialogue array holds text keys or text used by particular phases. Index 0 is the only
	/// index read, and dialogue2[0] is overwritten with resolved text by JudgePersonality.
	/// </summary>
	public string[] dialogue0;
	public string[] dialogue1;
	public string[] dialogue2;
	public string[] dialogue3;

	public string[] choices;

	public string[] postMonsterGetDialogue;

	/// <summary>
	/// Fifteen labels, three for each of the five scrolls: scroll k uses indices 3k to 3k+2. Filled
	/// only by JudgePersonality.
	/// </summary>
	private string[] displayNames;
	private GameObject global;
	private GameObject player;
	private GameObject worldLoader;
	/// <summary>
	/// Current step of the cutscene, from 0 to 14. Update checks it in ascending order, so several
	/// steps can run in one frame when their conditions already hold.
	/// </summary>
	private int phase;
	/// <summary>
	/// Shared countdown in seconds, decremented every frame. Each phase sets it on entry and waits
	/// for it to pass a threshold, usually below zero.
	/// </summary>
	private float timer = 3.0f;

	/// <summary>
	/// Comma-separated choice indices read from scriptMemory in Start and parsed by
	/// JudgePersonality.
	/// </summary>
	private string choiceReport;

	public Sprite[] monsters;
	public Sprite monsterBackdrop;
	public Texture2D[] scrollImage;
	/// <summary>
	/// Turned on in phase 10 and never turned off here. It gates both scroll drawing in OnGUI and
	/// selection input in phase 11.
	/// </summary>
	private bool showScrolls;
	/// <summary>
	/// Index of the highlighted scroll, kept within 0 to 4 by Update. It picks the labels, the
	/// monster sprite and the monster granted in phase 14.
	/// </summary>
	private int selectedScroll;

	private GUISkin chosenStyle;
	public GUISkin myStyle160;
	public GUISkin myStyle320;
	public GUISkin myStyle640;

	private string personality = "unstable";

	public GameObject cagedAnimal;
	public GameObject mailMan;
	public GameObject dad;
	public GameObject replacement;

	public GameObject oneWeekLater;
	/// <summary>
	/// Holds the spawned overlay so phase 1 spawns it once and can destroy it later.
	/// </summary>
	private GameObject oneWeekLaterHolder;

	void Start () {
		global = GameObject.FindGameObjectWithTag ("Global");
		worldLoader = GameObject.FindGameObjectWithTag ("WorldLoader");

		phase = 0;
		// Read once here. JudgePersonality assumes this is a non-null string of comma-separated
		// digits.
		choiceReport = global.GetComponent<scriptMemory>().RetrieveString();

		player = GameObject.FindGameObjectWithTag ("Player");
		player.GetComponent<scriptOWPlayer> ().SetAnim ("faceDown");

		GameObject monsterGet = GameObject.FindGameObjectWithTag ("FollowMonster1");
		monsterGet.GetComponent<SpriteRenderer> ().enabled = true;
		// Only the first party member is shown as the follower. With an empty party the follow
		// sprite is enabled but keeps whatever monster it already had.
		int[] tempMonster = global.GetComponent<scriptMonsters> ().GetPartyMonsters ();
		if (tempMonster.Length > 0) {
			monsterGet = GameObject.FindGameObjectWithTag ("FollowMonster1");
			monsterGet.GetComponent<scriptFollowMonster> ().SetMonster (tempMonster [0], global.GetComponent<scriptMonsters> ().InstanceToPaletteID (tempMonster [0]));
		}

		GameObject tempMom = GameObject.Find ("npcMom");
		if (tempMom != null) {
			tempMom.GetComponent<scriptNPC> ().FaceDirection (3);
		}

		Debug.Log ("resolution is :" + Screen.height);
		if (Screen.height == 160) {
			chosenStyle = myStyle160;
			Debug.Log ("setting font to 160");
		}
		if (Screen.height == 320) {
			chosenStyle = myStyle320;
			Debug.Log ("setting font to 320");
		}
		if (Screen.height == 480) {
			chosenStyle = myStyle640;
			Debug.Log ("setting font to 640");
		}
		// Whatever the height checks picked, chosenStyle ends as myStyle640. OnGUI draws with
		// myStyle640 directly.
		chosenStyle = myStyle640;
		GUI.color = Color.black;
	}

	void JudgePersonality(){
		// Splitting on ',' leaves a trailing empty entry when the string ends with a comma; it
		// never equals a digit, so it is not counted.
		string[] personalityTest = choiceReport.Split (","[0]);
		personality = "unstable";
		int testCount = 0;
		// A personality is picked when a choice index from 0 to 3 appears at least twice. Indices
		// are checked in ascending order, so a later match overwrites an earlier one. For example,
		// "1,1,3,3," gives brute, then relentless, and ends as relentless. If no index repeats, it
		// stays unstable.
		for (int i = 0; i < 4; i++) {
			testCount = 0;
			for (int j = 0; j < personalityTest.Length; j++) {
				if (personalityTest [j] == i.ToString ()) {
					testCount++;
				}
			}
			if (testCount > 1) {
				switch (i) {
				case 0:
					personality = "psycho";
					break;
				case 1:
					personality = "brute";
					break;
				case 2:
					personality = "will";
					break;
				case 3:
					personality = "relentless";
					break;
				case 4:
					personality = "unstable";
					break;
				}
			}
		}

		// Replaces the first dialogue2 entry with resolved text. Phase 10 shows dialogue2[0]
		// as-is, without another KeyToText pass.
		if (personality == "psycho") {
			dialogue2 [0] = global.GetComponent<scriptNPCData> ().KeyToText ("?000032");
		}
		if (personality == "brute") {
			dialogue2 [0] = global.GetComponent<scriptNPCData> ().KeyToText ("?000033");
		}
		if (personality == "will") {
			dialogue2 [0] = global.GetComponent<scriptNPCData> ().KeyToText ("?000034");
		}
		if (personality == "relentless") {
			dialogue2 [0] = global.GetComponent<scriptNPCData> ().KeyToText ("?000035");
		}
		if (personality == "unstable") {
			dialogue2 [0] = global.GetComponent<scriptNPCData> ().KeyToText ("?000036");
		}

		// Each key must resolve to text with at least two '|' separators, or the index 2 lookup
		// throws.
		displayNames = new string[15];
		displayNames [0] = global.GetComponent<scriptNPCData>().KeyToText("?000037").Split("|"[0])[0];
		displayNames [1] = global.GetComponent<scriptNPCData>().KeyToText("?000037").Split("|"[0])[1];
		displayNames [2] = global.GetComponent<scriptNPCData>().KeyToText("?000037").Split("|"[0])[2];

		displayNames [3] = global.GetComponent<scriptNPCData>().KeyToText("?000038").Split("|"[0])[0];
		displayNames [4] = global.GetComponent<scriptNPCData>().KeyToText("?000038").Split("|"[0])[1];
		displayNames [5] = global.GetComponent<scriptNPCData>().KeyToText("?000038").Split("|"[0])[2];

		displayNames [6] = global.GetComponent<scriptNPCData>().KeyToText("?000039").Split("|"[0])[0];
		displayNames [7] = global.GetComponent<scriptNPCData>().KeyToText("?000039").Split("|"[0])[1];
		displayNames [8] = global.GetComponent<scriptNPCData>().KeyToText("?000039").Split("|"[0])[2];

		displayNames [9] = global.GetComponent<scriptNPCData>().KeyToText("?000040").Split("|"[0])[0];
		displayNames [10] = global.GetComponent<scriptNPCData>().KeyToText("?000040").Split("|"[0])[1];
		displayNames [11] = global.GetComponent<scriptNPCData>().KeyToText("?000040").Split("|"[0])[2];

		displayNames [12] = global.GetComponent<scriptNPCData>().KeyToText("?000041").Split("|"[0])[0];
		displayNames [13] = global.GetComponent<scriptNPCData>().KeyToText("?000041").Split("|"[0])[1];
		displayNames [14] = global.GetComponent<scriptNPCData>().KeyToText("?000041").Split("|"[0])[2];
	}

	void OnGUI(){
		GUI.skin = myStyle640;
		GUI.contentColor = Color.black;

		// This mutates the shared myStyle640 asset, so every font-size and alignment change below
		// is restored before leaving the block.
		if (showScrolls == true) {
			// Both arrays are zero except at the selected index. The selected scroll slides left
			// by half the screen width and uses scrollImage[1]; all others use scrollImage[0] at
			// 0.8 of the width. At 1000 px wide, the selected scroll starts at 300 px and the
			// others at 800 px.
			float[] slidePosition = new float[5];
			slidePosition [selectedScroll] = 0.5f;
			int[] map = new int[5];
			map [selectedScroll] = 1;

			myStyle640.label.alignment = TextAnchor.MiddleCenter;
			// The five scrolls are drawn top to bottom with small vertical offsets, and each later
			// one is drawn over the earlier ones.
			GUI.DrawTexture (new Rect (Screen.width * 0.8f - (slidePosition [0] * Screen.width), Screen.height * 0.0f, global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth (scrollImage [map [0]]) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight (scrollImage [map [0]]) * Screen.height), scrollImage [map [0]]);
			if (selectedScroll == 0) {
				// Saves the base size so the first and third labels can be enlarged by 1.3 and the
				// size restored afterwards. A base of 20 becomes floor(26.0) = 26.
				int tempSize = myStyle640.label.fontSize;
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.01f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [0]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.11f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [1]);
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.21f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [2]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
			}

			GUI.DrawTexture (new Rect (Screen.width * 0.8f - (slidePosition [1] * Screen.width), Screen.height * 0.02f, global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth (scrollImage [map [1]]) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight (scrollImage [map [1]]) * Screen.height), scrollImage [map [1]]);
			if (selectedScroll == 1) {
				int tempSize = myStyle640.label.fontSize;
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.04f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [3]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.14f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [4]);
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.24f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [5]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
			}

			GUI.DrawTexture (new Rect (Screen.width * 0.8f - (slidePosition [2] * Screen.width), Screen.height * 0.05f, global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth (scrollImage [map [2]]) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight (scrollImage [map [2]]) * Screen.height), scrollImage [map [2]]);
			if (selectedScroll == 2) {
				int tempSize = myStyle640.label.fontSize;
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.07f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [6]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.17f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [7]);
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.27f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [8]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
			}

			GUI.DrawTexture (new Rect (Screen.width * 0.8f - (slidePosition [3] * Screen.width), Screen.height * 0.08f, global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth (scrollImage [map [3]]) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight (scrollImage [map [3]]) * Screen.height), scrollImage [map [3]]);
			if (selectedScroll == 3) {
				int tempSize = myStyle640.label.fontSize;
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.11f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [9]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.21f)), Screen.width * 0.45f, Screen.height * 0.5f), displayNames [10]);
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.31f)), Screen.width * 0.45f, Screen.height * 0.5f), displayNames [11]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
			}

			GUI.DrawTexture (new Rect (Screen.width * 0.8f - (slidePosition [4] * Screen.width), Screen.height * 0.11f, global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth (scrollImage [map [4]]) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight (scrollImage [map [4]]) * Screen.height), scrollImage [map [4]]);
			if (selectedScroll == 4) {
				int tempSize = myStyle640.label.fontSize;
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.14f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [12]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.24f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [13]);
				myStyle640.label.fontSize = Mathf.FloorToInt (tempSize * 1.3f);
				GUI.skin = myStyle640;
				GUI.Label (new Rect (Screen.width * (0.39f), Screen.height * ((0.34f)), Screen.width * 0.4f, Screen.height * 0.5f), displayNames [14]);
				myStyle640.label.fontSize = tempSize;
				GUI.skin = myStyle640;
			}
			myStyle640.label.alignment = TextAnchor.UpperLeft;

			// The backdrop and the selected monster's sprite are drawn after the scrolls, so they
			// sit on top at the left.
			GUI.DrawTexture (new Rect (Screen.width * (0.03f), Screen.height * ((0.05f)), global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth ((float)monsterBackdrop.texture.width) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight ((float)monsterBackdrop.texture.height * 1.0f) * Screen.height), monsterBackdrop.texture);
			GUI.DrawTexture (new Rect (Screen.width * (0.04f), Screen.height * ((0.05f)), global.GetComponent<scriptUIHandler> ().GetDrawRatioWidth ((float)monsters[selectedScroll].texture.width) * Screen.width, global.GetComponent<scriptUIHandler> ().GetDrawRatioHeight ((float)monsters[selectedScroll].texture.height) * Screen.height), monsters[selectedScroll].texture);
		}
	}

	void Update () {
		// Frame-rate independent: the timer drops by real seconds.
		timer -= 1.0f * Time.deltaTime;

		// Selection handling runs before the phase chain. Because it sets phase 12 with timer 1.0,
		// the phase 12 block cannot fire in this same frame.
		if (showScrolls && timer < 0 && phase == 11) {
			// Each move resets the timer to 0.1 s. Because the outer check needs timer < 0, held
			// input changes the selection at most once per 0.1 s, and only within 0 to 4.
			if (global.GetComponent<scriptInputManager> ().OnButtonDown ("down") && timer < 0 && selectedScroll < 4) {
				selectedScroll++;
				timer = 0.1f;
			}
			if (global.GetComponent<scriptInputManager> ().OnButtonDown ("up") && timer < 0 && selectedScroll > 0) {
				selectedScroll--;
				timer = 0.1f;
			}
			// Confirms the selection when accept is pressed after the message text has finished.
			// It also confirms as soon as the message box is no longer showing.
			if ((global.GetComponent<scriptInputManager> ().OnButtonDown ("accept") && global.GetComponent<scriptUIHandler> ().MessageComplete()) || !global.GetComponent<scriptUIHandler> ().showMessage) {
				phase = 12;
				timer = 1.0f;
			}
		}

		// Overwrites the initial 3.0 on the first frame, so phase 1 always starts from 5 seconds.
		if (phase == 0) {
			timer = 5.0f;
			phase = 1;
			player.GetComponent<scriptOWPlayer> ().Halt();
		}

		// Fires once, on the first frame below 4.5 s, because the holder is then non-null.
		if (phase == 1 && timer < 4.5 && oneWeekLaterHolder == null) {
			oneWeekLaterHolder = Instantiate (oneWeekLater, new Vector3(39.5f, 39.8f, 0), Quaternion.identity) as GameObject;
		}

		// These windows only check that the timer is within a range, so the fade calls repeat
		// every frame inside the window. From a 5 s start, the fade in runs near 3.5 s and the
		// fade out between 1.5 and 1.0 s.
		if (phase == 1 && timer > 3.5 && timer < 3.6) {
			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
		}
		if (phase == 1 && timer > 1.0f && timer < 1.5) {
			global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
		}

		// The timer is not reset here, so the phase 2 block below also fires in this same frame.
		if (phase == 1 && timer < 0) {
			Destroy (oneWeekLaterHolder);
			player.GetComponent<scriptOWPlayer> ().bedCovers.SetActive (true);
			player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3 (37.5f, 40.48f, 0.0f));
			phase = 2;
		}

		if (phase == 2 && timer < 0) {
			global.GetComponent<scriptJukebox> ().PlaySFX ("sfxAlarm0");
			player.GetComponent<scriptOWPlayer> ().Halt();

			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();

			timer = 2.0f;
			phase = 3;
		}

		if (phase == 3 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
			timer = 2.0f;
			phase = 4;
		}

		if (phase == 4 && timer < 0) {
			// Must run before phase 10 shows dialogue2[0] and before OnGUI reads displayNames.
			// Phase 1 is assigned here, but phase 5 replaces it before this block ends.
			JudgePersonality ();
			phase = 1;
			timer = 1.0f;
			player.GetComponent<scriptOWPlayer> ().bedCovers.SetActive (false);
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(36.5f, 25.5f, 0));
			global.GetComponent<scriptObjectLayerHandler> ().SetLayer (-1);
			player.GetComponent<scriptOWPlayer> ().Halt();
			player.GetComponent<scriptOWPlayer> ().SetAnim ("faceRight");
			timer = 1.0f;
			phase = 5;
		}

		if (phase == 5 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
			timer = 3.0f;
			phase = 6;
			// Removes this object's AudioSource component.
			Destroy (GetComponent<AudioSource> ());
		}

		if (phase == 6 && timer < 0) {
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue0 [0]), false, "Mom", false);
			global.GetComponent<scriptDayNightCycle> ().MakeDay ();
			phase = 7;
			timer = 1.0f;
		}

		// Waits for the mother's message from phase 6 rather than for the timer.
		if (phase == 7 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 5);
			Instantiate (cagedAnimal, new Vector3 (24.4f, 19.4f, 0), Quaternion.identity);
			Instantiate (mailMan, new Vector3 (24.5f, 21.5f, 0), Quaternion.identity);
			Instantiate (dad, new Vector3 (21.5f, 21.5f, 0), Quaternion.identity);

			global.GetComponent<scriptScreenEffects> ().CameraReset ();
			timer = 1.8f;
			phase = 8;
		}

		// A fade to black runs each frame while the timer is between 0.8 and 1.0 s and no message
		// is pending. The jump and layer change at timer < 0 happen while the screen is dark,
		// before fading back in.
		if (phase == 8 && global.GetComponent<scriptUIHandler> ().MessageComplete () && timer < 1.0f && timer > 0.8) {
			global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
		}

		if (phase == 8 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
			player.GetComponent<scriptOWPlayer> ().SetAnim ("faceDown");
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(23.5f, 21.5f, 0));
			// The world and object layer are both set to 0 so the new scene area matches the jump
			// position.
			worldLoader.GetComponent<scriptWorldLoader> ().SetLayer (0, false);
			global.GetComponent<scriptObjectLayerHandler> ().SetLayer (0);

			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue1 [0]), false, string.Empty, false);
			phase = 9;
			timer = 1.0f;
		}

		if (phase == 9 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 1);
			phase = 10;
		}

		// Waits for the dialogue1 message. Phase 13 also returns here when the player declines,
		// which shows the personality line again and restarts the selection.
		if (phase == 10 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			global = GameObject.FindGameObjectWithTag ("Global");
			showScrolls = true;
			timer = 1.2f;
			// dialogue2[0] already holds resolved text from JudgePersonality, so no KeyToText is
			// applied.
			global.GetComponent<scriptUIHandler> ().ShowMessage (dialogue2 [0], false, string.Empty, false);
			phase = 11;
		}

		if (phase == 12 && timer < 0) {
			// Shows a one-option choice prompt; messageScroll is reset to 0 after the call.
			global.GetComponent<scriptUIHandler> ().ShowMessageWithChoices (new string[] { global.GetComponent<scriptNPCData>().KeyToText("?000879")}, new string[]{global.GetComponent<scriptNPCData>().KeyToText("?000586")}, 0);
			global.GetComponent<scriptUIHandler> ().messageScroll = 0;
			phase = 13;
			timer = 0.2f;
		}

		// Waits for a non-empty choice report. "0," is treated as confirming the first option; any
		// other non-empty report returns to phase 10.
		if (phase == 13 && timer < 0 && global.GetComponent<scriptUIHandler>().GetChoiceReport() != string.Empty) {
			Debug.Log ("CHICED" + global.GetComponent<scriptUIHandler> ().GetChoiceReport());
			if (global.GetComponent<scriptUIHandler> ().GetChoiceReport () == "0,") {
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				phase = 14;
				timer = 2.0f;
			} else {
				phase = 10;
				showScrolls = true;
			}
		}

		if (phase == 14 && timer < 0) {
			// Maps the selected scroll index 0 to 4 to the monster ID passed to GenerateEnemy. Any
			// other index would leave 0.
			int getMonID = 0;
			if(selectedScroll == 0)	{ getMonID = 24; }
			if(selectedScroll == 1)	{ getMonID = 27; }
			if(selectedScroll == 2)	{ getMonID = 32; }
			if(selectedScroll == 3)	{ getMonID = 15; }
			if(selectedScroll == 4)	{ getMonID = 2; }
			global.GetComponent<scriptMonsters> ().AddMonster (global.GetComponent<scriptMonsters> ().GenerateEnemy (getMonID, 5, string.Empty) , true);
			GameObject monsterGet = GameObject.FindGameObjectWithTag ("FollowMonster1");
			// Shows party instance 0 as the follow monster.
			monsterGet.GetComponent<scriptFollowMonster> ().SetMonster (0, global.GetComponent<scriptMonsters> ().InstanceToPaletteID (0));
			// Spawns the replacement object at this cutscene object's position before this object
			// is destroyed.
			Instantiate (replacement, transform.position, Quaternion.identity);
			global.GetComponent<scriptDayNightCycle> ().MakeActive ();
			// Removes the cutscene NPCs by their spawned clone names. Find returns null if a name
			// is absent, and Destroy then does nothing.
			Destroy (GameObject.Find ("npcMailman(Clone)"));
			Destroy (GameObject.Find ("cagedStarter(Clone)"));
			Destroy (GameObject.Find ("startersDisplay(Clone)"));
			Destroy (GameObject.Find ("npcDad0(Clone)"));
			Destroy (GameObject.Find ("npcMom(Clone)"));
			monsterGet.GetComponent<scriptFollowMonster> ().ReFollow ();

			GameObject tempCam = GameObject.FindGameObjectWithTag ("MainCamera");
			// Frees the camera that phase 9 moved, returning it to player following.
			tempCam.GetComponent<scriptCamFollowPlayer> ().SetFree (true);

			// Ends the cutscene. This script's Update and OnGUI stop running once the object is
			// gone.
			Destroy (gameObject);
		}
	}
}
