/*
 * Runs a thug encounter through the classCutscene step hooks. RunStep(s) performs step s and sets
 * nextTrigger ("messageComplete", "timer" or empty) and ctimer for the wait before the next step.
 * CustomUpdate watches the battle started in step 3. Steps 0 to 2 play thug1's lines, step 3
 * builds a two-monster tamer battle, and step 4 idles until CustomUpdate decides the result. Steps
 * 5 to 7 run the talk after a win, walk the thugs away, set flagCaveThugBeat and destroy this
 * object.
 */
using UnityEngine;

public class script14CutSceneCaveThug : classCutscene {
	public string[] dialogue,dialogue2;
	public GameObject thug1,thug2;
	public int id;
	public string moveset;
	public int lvl;
	public int id2;
	public int lvl2;
	public Sprite tamer;
	public GameObject battleScreen;
	public Sprite[] battleBackground;
	public GameObject replacement;
	public GameObject flag;
	/// <summary>
	/// True from the start of the battle until CustomUpdate decides the result.
	/// </summary>
	private bool battle;
	/// <summary>
	/// Counts down every CustomUpdate and is set to 4 when the battle starts, so the result is not
	/// checked before then.
	/// </summary>
	private float fTimer;

	public string songToPlay;

	public override void RunStep (int s)
	{
		switch (s) {
		case 0:
			// Keys are expanded once. A one-entry array holds a text key, which becomes lines
			// split on '#'. Later runs, such as a replay after a loss, see two or more lines and
			// reuse them. Steps 0 to 2 need at least three lines in dialogue.
			if (dialogue.Length < 2) {
				dialogue = @global.GetComponent<scriptNPCData> ().KeyToText (dialogue [0]).Split (new string[] { "#" }, System.StringSplitOptions.None);
				dialogue2 = @global.GetComponent<scriptNPCData> ().KeyToText (dialogue2 [0]).Split (new string[] { "#" }, System.StringSplitOptions.None);
			}
			@global.GetComponent<scriptJukebox> ().Play ("ThugTheme");
			@global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 3);
			thug1.GetComponent<scriptNPC> ().FaceDirection (0);
			thug2.GetComponent<scriptNPC> ().FaceDirection (0);
			@global.GetComponent<scriptUIHandler> ().ShowMessage (dialogue [0], false, "thug1", false);
			nextTrigger = "messageComplete";
			ctimer = 0.0f;
			break;
		case 1:
			@global.GetComponent<scriptUIHandler> ().ShowMessage (dialogue [1], false, "thug1", false);
			nextTrigger = "messageComplete";
			break;
		case 2:
			thug1.GetComponent<scriptNPC> ().Move (1, "north");
			@global.GetComponent<scriptUIHandler> ().ShowMessage (dialogue [2], false, "thug1", false);
			nextTrigger = "messageComplete";
			break;
		case 3:
			//Generate tamer monster
			string[,] hold = new string[2, 26];
			string[] monster = @global.GetComponent<scriptMonsters> ().GenerateEnemy (id, lvl, "");
			string[] monster2 = @global.GetComponent<scriptMonsters> ().GenerateEnemy (id2, lvl2, "");

			//First monster
			for (int i = 0; i < monster.Length; i++) {
				hold [0, i] = monster [i];
				hold [1, i] = monster2 [i];
			}

			// Only the first monster's field 9 is replaced; the second keeps its generated value.
			hold [0, 9] = moveset;
			player.GetComponent<scriptOWPlayer> ().SetGeneratedMonster (hold);
			player.GetComponent<scriptOWPlayer> ().songToPlay = songToPlay;
			player.GetComponent<scriptOWPlayer> ().SetBattleIntro ("Thug throws out Saliskipper!");

			GameObject hold2 = Instantiate (battleScreen, new Vector2 (player.transform.position.x, player.transform.position.y - 2), Quaternion.identity);
			hold2.GetComponent<scriptBattleTransition> ().canTame = false;

			//No run
			hold2.GetComponent<scriptBattleTransition> ().canFlee = false;
			hold2.GetComponent<scriptBattleTransition> ().destroyOnDefeat = flag;
			hold2.GetComponent<scriptBattleTransition> ().tamerImage = tamer;
			hold2.GetComponent<scriptBattleTransition> ().backdrop = battleBackground;



			battle = true;
			fTimer = 4;
			ctimer = 4;
			nextTrigger = "";

			//go to the waiting step
			step = 4;
			break;
		case 4:
			nextTrigger = "";
			break;
		case 5:
			@global.GetComponent<scriptDayNightCycle> ().Toggle (false);
			@global.GetComponent<scriptDayNightCycle> ().Refresh (true);
			@global.GetComponent<scriptUIHandler> ().ShowMessage (dialogue2, false, "Thug", false);
			nextTrigger = "messageComplete";
			break;
		case 6:
			thug1.GetComponent<scriptNPC> ().Move (20, "south");
			thug2.GetComponent<scriptNPC> ().Move (20, "south");
			ctimer = 5;
			nextTrigger = "timer";
			break;
		case 7:
			player.GetComponent<scriptOWPlayer> ().Free ();
			@global.GetComponent<scriptScreenEffects> ().CameraReset ();
			@global.GetComponent<scriptEventBools> ().SetValue ("flagCaveThugBeat", true);
			@global.GetComponent<scriptJukebox> ().Play ("Cave");
			Destroy (this.gameObject);
			break;
		}
	}

	public override void CustomUpdate() {
		fTimer -= Time.deltaTime;

		// After 4 s, if there is no battle screen but flag still exists, the battle was lost: step
		// becomes -1, thug1 steps south and Reset() is called. If flag has been destroyed through
		// destroyOnDefeat, the battle was won and the scene jumps to step 5.
		if (battle && fTimer < 0) {
			if(GameObject.FindGameObjectWithTag("BattleScreen") == null && flag != null) {		
				step = -1;
				battle = false;
				thug1.GetComponent<scriptNPC> ().Move (2, "south");
				Reset ();
				@global.GetComponent<scriptScreenEffects> ().CameraReset ();
			}

			//Player won
			if (flag == null) {
				step = 5;
				battle = false;
		
			}

		}
	}
}
