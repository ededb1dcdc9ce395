/*
 * A bed the player can use to heal the team, which may also set off a scripted battle. Pressing
 * accept while inside its trigger asks a question, and taking the first option heals, fades to
 * black and halts the player. After two seconds the screen either fades back and the player is
 * freed, or a rare encounter is staged: flickering shade, then a generated enemy and a spawned
 * battle screen. One shared timer paces every phase, and the booleans pick which block of Update
 * runs.
 */
using UnityEngine;
using Rewired;
using UnityStandardAssets.ImageEffects;

public class scriptBed : MonoBehaviour {
	public bool playerTouch;
	GameObject player;
	GameObject global;
	bool activated;
	/// <summary>
	/// Counts down every frame and is reused as the delay for whichever phase is active. A negative
	/// value doubles as the cooldown before the bed can be used again.
	/// </summary>
	float timer;
	bool faded;
	bool gorriol;
	
	bool battleBegin;
	bool battleOngoing;

	bool msgDone=true;
	public string[] questions;
	public string[] options;
	public string introMsg;
	public string songToPlay;

	public GameObject shade;
	public Sprite[] battleBG;
	GameObject beatFlag;
	public GameObject battleScreen;
	public GameObject gorriolObj;

	GameObject cam;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		global = GameObject.FindGameObjectWithTag ("Global");
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Player"){
			playerTouch=true;
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag=="Player"){
			playerTouch=false;
		}
	}

	void HealUp(){
		global.GetComponent<scriptMonsters> ().HealTeam ();
		global.GetComponent<scriptJukebox>().PlaySFX ("sfxTeamHeal");
	}
	void Update () {
		timer -= 1 * Time.deltaTime;
		// The timer and msgDone checks stop the bed from reopening its question during the
		// cooldown after a previous use.
		if (playerTouch && player.GetComponent<scriptOWPlayer> ().GetCanMove () && GetComponent<scriptEvent>().IsLive() && global.GetComponent<scriptInputManager> ().OnButtonDown ("accept") && timer < 0 && msgDone && !activated) {
			// Only options[0] is offered, passed through KeyToText first.
			global.GetComponent<scriptUIHandler> ().ShowMessageWithChoices (questions, new string[]{ global.GetComponent<scriptNPCData> ().KeyToText (options [0]) });
			activated = true;
			msgDone = false;
		} 
		if (activated) {
			if (global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
				string ret = global.GetComponent<scriptUIHandler> ().GetChoiceReport ();
				// The first comma-separated field of the choice report is compared with "0",
				// meaning the first option was picked.
				string[] props = ret.Split (new string[]{ "," }, System.StringSplitOptions.None);
				if (props [0] == "0") {
					HealUp ();
					// Two seconds of darkness pass before the block below decides what happens
					// next.
					timer = 2f;
					activated = false;
					global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
					faded = true;
					player.GetComponent<scriptOWPlayer> ().Halt ();
				} else {
					timer = 1f;
					msgDone = true;
					activated = false;
					player.GetComponent<scriptOWPlayer> ().Free ();
				}
			}
		}
		if (timer < 0 && faded) {
			// Stays 0 unless the event flag is set, so the encounter can't happen without it.
			// Random.Range(0, 10) on ints gives 0 to 9, and only 9 passes > 8, so the chance is 1
			// in 10.
			int appearChance = 0;
			if (global.GetComponent<scriptEventBools> ().GetValue ("flagDemoCollure")) {
				appearChance = Random.Range (0, 10);
			}
			if (appearChance > 8) {
				Debug.Log ("Gorriol will appear!");
				cam.GetComponent<ColorCorrectionLookup> ().enabled = true;
				gorriol = true;
				global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
				faded = false;
				msgDone = true;
				// Four seconds until the battle starts. The last second of this countdown drives
				// the shade flicker below.
				timer = 4f;
				shade.GetComponent<SpriteRenderer> ().enabled = false;
				gorriolObj.GetComponent<SpriteRenderer> ().enabled = true;
				global.GetComponent<scriptJukebox> ().Play ("static");
				player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3 (37.5f, 43.24f, 0));
				GameObject.FindGameObjectWithTag ("FollowMonster1").GetComponent<SpriteRenderer> ().enabled = false;
				player.GetComponent<scriptOWPlayer> ().FaceDirection (2);
			} else {
				global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
				faded = false;
				timer = 1f;
				msgDone = true;
				player.GetComponent<scriptOWPlayer> ().Free ();
			}
		}
		if (gorriol) {
			// The shade toggles every 0.2 s. For example, it is on at timer 0.9, off at 0.7, on at
			// 0.5 and off at 0.3. A value exactly on a boundary such as 0.4 matches no range and
			// leaves the shade as it was.
			if (timer > 0.2f && timer < 0.4f) {
				shade.GetComponent<SpriteRenderer> ().enabled = false;
			}
			if (timer > 0.4f && timer < 0.6f) {
				shade.GetComponent<SpriteRenderer> ().enabled = true;
			}
			if (timer > 0.6f && timer < 0.8f) {
				shade.GetComponent<SpriteRenderer> ().enabled = false;
			}
			if (timer > 0.8f && timer < 1.0f) {
				shade.GetComponent<SpriteRenderer> ().enabled = true;
			}
		}
		if (timer < 0 && gorriol) {
			shade.GetComponent<SpriteRenderer> ().enabled = false;
			// GenerateEnemy's result is copied into row 0 of a 1×26 array, so it must fit in 26
			// entries. Any slots it does not fill stay null.
			string[,] monster = new string[1,26];
			string[] inG = global.GetComponent<scriptMonsters> ().GenerateEnemy (70, 50, string.Empty);
			for (int i = 0; i < inG.Length; i++) {
				monster [0, i] = inG [i];
			}
			player.GetComponent<scriptOWPlayer> ().SetGeneratedMonster (monster);
			//Gorriol
			player.GetComponent<scriptOWPlayer> ().SetBattleIntro (introMsg);
			player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
			battleBegin = true;
			gorriol = false;
			global.GetComponent<scriptJukebox> ().Mute (false);
			Instantiate (battleScreen, transform.position, Quaternion.identity);
			// beatFlag is a fresh empty object handed to the battle as destroyOnBeat. Whether it
			// still exists later decides which ending runs.
			beatFlag = Instantiate(new GameObject (), transform.position, Quaternion.identity);
		}
		// Retried every frame until an object tagged BattleScreen is found, and only then
		// configured.
		if (battleBegin) {
			GameObject battle = GameObject.FindGameObjectWithTag ("BattleScreen");
			if (battle != null) {
				cam.GetComponent<ColorCorrectionLookup> ().enabled = false;
				battle.GetComponent<scriptBattle> ().destroyOnBeat = beatFlag;
				player.GetComponent<scriptOWPlayer> ().battleBG = battleBG;
				battle.GetComponent<scriptBattle> ().SetBattleBG ();
				battle.GetComponent<scriptBattle> ().tameable = false;
				battle.GetComponent<scriptBattle> ().warpToSafety = false;
				// Cleared so that pressing accept again needs a fresh trigger entry.
				playerTouch = false;
				battleBegin = false;
				battleOngoing = true;
			}
		}
		if (battleOngoing) {
			GameObject battle = GameObject.FindGameObjectWithTag ("BattleScreen");
			// The battle screen is gone but beatFlag survives: the shade returns and a message is
			// shown while the player stays halted.
			if (battle == null) {
				if (beatFlag != null) {
					shade.GetComponent<SpriteRenderer> ().enabled = true;
					global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
					global.GetComponent<scriptJukebox> ().Mute (true);
					player.GetComponent<scriptOWPlayer> ().Halt ();
					global.GetComponent<scriptUIHandler> ().ShowMessage ("Everything that was once %n is no more...");
					battleOngoing = false;
				}
			}
			// beatFlag has been destroyed: the follower sprite is restored, the player is moved
			// and freed, and the bed's cooldown restarts.
			if (beatFlag == null) {
				gorriolObj.GetComponent<SpriteRenderer> ().enabled = false;
				GameObject.FindGameObjectWithTag ("FollowMonster1").GetComponent<SpriteRenderer> ().enabled = true;
				player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3 (38.5f, 43.5f, 0));
				timer = 1f;
				msgDone = true;
				activated = false;
				battleOngoing = false;
				player.GetComponent<scriptOWPlayer> ().Free ();
			}
		}
	}
}
