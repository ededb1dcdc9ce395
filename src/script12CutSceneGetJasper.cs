/*
 * Runs a trigger-area cutscene as a phase machine stepped once per frame in Update. Pressing
 * accept while the player is inside the trigger collider and can move starts phase 1. Each later
 * phase waits on the shared countdown timer or on the current UI message finishing, then shows
 * dialogue, walks the player and this NPC, or spawns two villagers next to the jasper object.
 * Phase 6 starts a tamer battle with two generated monsters and hands flagHold to the battle
 * transition as destroyOnDefeat. Phase 7 reads the result from flagHold: if it is gone, the win is
 * recorded and this component removed; otherwise everything is put back and phase returns to 0 so
 * the scene can run again.
 */
using UnityEngine;

public class script12CutSceneGetJasper : MonoBehaviour {

	public GameObject diagPopup;
	public string[] dialogue0; 
	public string[] dialogue1;
	public string[] dialogue2;

	public int id;
	public int lvl;
	public string moveset;

	public int id2;
	public int lvl2;
	public string moveset2;

	private bool shown;
	/// <summary>
	/// True only while a collider tagged Player is inside this object's trigger; it gates starting
	/// the scene and is cleared when the scene resets.
	/// </summary>
	private bool playerTouch;
	/// <summary>
	/// 0 means idle and 1 to 7 are running steps. The if blocks in Update are checked in order, so
	/// one frame can move through more than one phase: the frame that sets 1 also shows the first
	/// message and sets 2.
	/// </summary>
	private int phase;
	/// <summary>
	/// timer counts down every frame, even while idle, so it is usually negative, and each phase
	/// sets it before waiting on it; checkTimer only counts down in phase 7.
	/// </summary>
	private float timer,checkTimer;

	private GameObject global;
	private GameObject player;
	private GameObject mainCamera;

	public GameObject[] villagers;
	/// <summary>
	/// Spawned villager clones. Only indices 0 and 1 are filled and later destroyed, so villagers
	/// needs at least two entries.
	/// </summary>
	private GameObject[] villagerHold;
	/// <summary>
	/// Saved in Start so a lost battle can put this NPC back after its walk south.
	/// </summary>
	private Vector3 home = Vector3.zero;
	public GameObject battle,jasper,replacement;
	public Sprite[] battleBG;
	public Sprite tamerImage;
	public string tamerMsg;

	public GameObject ephealScene;
	/// <summary>
	/// Marker passed to the battle as destroyOnDefeat. Phase 7 treats it being null as a won
	/// battle.
	/// </summary>
	private GameObject flagHold;
	public GameObject popUpTalk;
	public string[] speakerstring;
	public GameObject[] speakerObj;
	/// <summary>
	/// Last speaker name read from scriptUIHandler, so a talk popup spawns once per speaker change
	/// rather than every frame.
	/// </summary>
	private string speakerCache = "";

	void Start () {
		global = GameObject.FindGameObjectWithTag ("Global");
		player = GameObject.FindGameObjectWithTag ("Player");
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		home = transform.position;
		jasper = GameObject.Find ("npcJasper");	
		flagHold = Instantiate (new GameObject (), transform.position, Quaternion.identity);	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player") {
			playerTouch = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player") {
			playerTouch = false;
		}
	}

	// Update is called once per frame
	void Update () {
		timer -= 1f * Time.deltaTime;

		// While the scene runs, any diagPopup prompt is removed. Each time the UI's speaker name
		// changes, a popUpTalk bubble spawns one unit above every speakerObj whose speakerstring
		// entry at the same index matches it.
		if (phase > 0) {
			if (diagPopup != null) {
				Destroy (diagPopup);
			}

			string check = global.GetComponent<scriptUIHandler> ().speakerString;
			if (check != speakerCache) {
				speakerCache = check;
				for (int i = 0; i < speakerstring.Length; i++) {
					if (speakerstring [i] == speakerCache) {
						Instantiate (popUpTalk, speakerObj [i].transform.position + Vector3.up, Quaternion.identity);
					}
				}
			}

		}
			
		// All four conditions must hold in the same frame; phase == 0 keeps a repeat press from
		// restarting a running scene.
		if (global.GetComponent<scriptInputManager> ().OnButtonDown ("accept") && playerTouch 
			&& player.GetComponent<scriptOWPlayer> ().canMove && phase == 0) {
			phase = 1;

			// Slots 0 and 1 are overwritten so they point at the jasper object and this NPC;
			// speakerObj needs at least two slots.
			speakerObj [0] = jasper.gameObject;
			speakerObj [1] = this.gameObject;

			player.GetComponent<scriptOWPlayer> ().SetSpeed (4);
			GameObject.FindGameObjectWithTag ("FollowMonster1").GetComponent<scriptFollowMonster> ().FadeOut ();

			// The checks run in order, so a vertical offset overrides a horizontal one. Example: a
			// player 1 right and 1 above gets 1, then 0. A player within 0.5 on both axes keeps 0.
			int direction = 0;
			if (player.transform.position.x > transform.position.x + 0.5f) {
				direction = 1;
			}
			if (player.transform.position.x < transform.position.x - 0.5f) {
				direction = 3;
			}
			if (player.transform.position.y > transform.position.y + 0.5f) {
				direction = 0;
			}
			if (player.transform.position.y < transform.position.y - 0.5f) {
				direction = 2;
			}

			gameObject.GetComponent<scriptNPC> ().FaceDirection (direction);
		}

		if (phase == 1) {
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue0 [0]), false, "Roughneck", false);
			phase = 2;
		}

		if (phase == 2 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			// A player more than 0.2 below this NPC steps one unit right before the walk south in
			// phase 3.
			if (player.transform.position.y < transform.position.y - 0.2f) {
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.right, 1);
			}
			timer = 1f;
			phase = 3;
		}

		if (phase == 3 && timer < 0f) {

			//Support player entering from below
			if (player.transform.position.y >= transform.position.y - 0.2f) {
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 12);
			} else {
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 11);
			}

			gameObject.GetComponent<scriptNPC> ().Move (12, "south");
			// Sized to villagers, but only the first two are spawned: three units below the jasper
			// object and one unit to either side.
			villagerHold = new GameObject[villagers.Length];

			//Spawn villagers on either side of Jasper
			villagerHold[0] = Instantiate (villagers[0], jasper.transform.position + new Vector3(-1,-3,0), Quaternion.identity);
			villagerHold[1] = Instantiate (villagers[1], jasper.transform.position + new Vector3(1,-3,0), Quaternion.identity);
			timer = 3.6f;
			phase = 4;
		}

		if (phase == 4 && timer < 0f) {
			jasper.GetComponent<scriptNPC> ().FaceDirection (2);
			villagerHold [0].GetComponent<scriptNPC> ().Move (2, "north");
			villagerHold [1].GetComponent<scriptNPC> ().Move (2, "north");
			global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 2);

			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue1 [0]), false, "Jasper", false);

			// Compared with the fixed world y of 17.7; phase 5 repeats the same test to walk the
			// player one unit down.
			if (player.transform.position.y > 17.7) {
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.right, 1);
				player.GetComponent<scriptOWPlayer> ().FaceDirection (2);
			}
			phase = 5;
		}

		// timer was last set to 3.6 in phase 3 and has already run out by here, so in practice
		// this phase waits only on the message.
		if (phase == 5 && timer < 0f && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			if (player.transform.position.y > 17.7) {
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 1);
			}
			jasper.GetComponent<scriptNPC> ().FaceDirection (0);
			player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 1);
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue2 [0]), false, "Jasper", false);
			phase = 6;
		}

		if (phase == 6 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			GameObject mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");

			//Generate tamer monster
			string[,] hold = new string[2, 26];
			string[] monster = global.GetComponent<scriptMonsters> ().GenerateEnemy (id, lvl, "");
			string[] monster2 = global.GetComponent<scriptMonsters> ().GenerateEnemy (id2, lvl2, "");

			//First monster
			for (int i = 0; i < monster.Length; i++) {
				hold [0, i] = monster [i];
				hold [1, i] = monster2 [i];
			}

			hold [0, 9] = moveset;
			hold [1, 9] = moveset2;
			player.GetComponent<scriptOWPlayer> ().SetGeneratedMonster (hold);
			player.GetComponent<scriptOWPlayer> ().SetBattleIntro (tamerMsg);

			// The battle transition is spawned two units below the player, with taming and fleeing
			// turned off.
			GameObject hold2 = Instantiate (battle, new Vector2 (player.transform.position.x, player.transform.position.y - 2), Quaternion.identity);
			hold2.GetComponent<scriptBattleTransition> ().canTame = false;
			hold2.GetComponent<scriptBattleTransition> ().destroyOnDefeat = flagHold;
			hold2.GetComponent<scriptBattleTransition> ().tamerImage = tamerImage;
			hold2.GetComponent<scriptBattleTransition> ().tamerMsg = tamerMsg;
			hold2.GetComponent<scriptBattleTransition> ().canFlee = false;

			player.GetComponent<scriptOWPlayer> ().battleBG = battleBG;

			phase = 7;
			// The result checks below run only once 4 s have passed since the transition was
			// spawned.
			checkTimer = 4;
		}


		if (phase == 7) {
			checkTimer -= Time.deltaTime;
			if (checkTimer < 0) {
				// Win: the cutscene on 58EphealView is switched off if that object exists,
				// replacement is spawned here, flagJasperBeat is set, and the three prospector
				// NPCs are deleted when found. Destroy(this) removes only this component, not its
				// GameObject.
				if (flagHold == null) {
					ephealScene = GameObject.Find ("58EphealView");
					if (ephealScene != null) {
						ephealScene.GetComponent<classCutscene> ().SetLive (false);
					}
					Instantiate (replacement, transform.position, Quaternion.identity);
					global.GetComponent<scriptEventBools> ().SetValue ("flagJasperBeat", true);
						
					GameObject olderProsp = GameObject.Find ("npcOlderProspector");
					GameObject appProsp = GameObject.Find ("npcProspectorApprentice");
					GameObject block = GameObject.Find ("npcProspectorBlock");
					if (olderProsp != null) {
						Destroy (olderProsp);
					}
					if (appProsp != null) {
						Destroy (appProsp);
					}
					if (block != null) {
						Destroy (block);
					}
					Destroy (this);
				}
				// Loss: no BattleScreen object is left but flagHold still exists. This NPC returns
				// home, phase goes to 0, the villagers are destroyed, and the player, follow
				// monster and camera are restored. The same flagHold is reused if accept is
				// pressed again.
				if (GameObject.FindGameObjectWithTag ("BattleScreen") == null && flagHold != null) {
					transform.position = home;
					phase = 0;
					playerTouch = false;
					player.GetComponent<scriptOWPlayer> ().Free ();
					Destroy (villagerHold [0]);
					Destroy (villagerHold [1]);
					villagerHold = null;
					GameObject.FindGameObjectWithTag ("FollowMonster1").GetComponent<scriptFollowMonster> ().FadeIn ();
					global.GetComponent<scriptScreenEffects>().CameraReset();
				}
			}
		}
	}
}
