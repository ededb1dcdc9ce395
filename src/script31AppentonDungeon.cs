/*
 * Runs a scripted dungeon sequence as a numbered step machine: RunStep performs the action for the
 * current step and either sets a "timer" or "messageComplete" trigger or clears the trigger and
 * parks on a waiting step. CustomUpdate polls the world every frame and moves those waiting steps
 * forward when switch pairs are pressed, trigger objects disappear or a battle ends. A chain of
 * switch puzzles opens barriers one set at a time, then two encounters with cultists follow, the
 * second ending in a scripted battle started by StartBattle. The step field is shared state:
 * RunStep reads it and sometimes writes it, and CustomUpdate overwrites it to skip ahead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script31AppentonDungeon : classCutscene
{
	public GameObject genericSensor;
	public GameObject nextScene;
	public GameObject secondChamberTrigger, cultTrigger, cultTrigger2;
	public GameObject anne, cultist, cultist2;
	/// <summary>
	/// Four overlay objects shown one at a time in steps 61 to 64; each step hides the previous
	/// index and shows the next.
	/// </summary>
	public GameObject[] cultistAnims;
	/// <summary>
	/// Text keys passed through scriptNPCData.KeyToText. Indices 0 to 10 are used, so the array
	/// needs at least 11 entries.
	/// </summary>
	public string[] dialogue;
	/// <summary>
	/// Switches are checked in pairs by CustomUpdate, and barriers are opened in groups by RunStep.
	/// Indices 0 to 12 are used in both arrays.
	/// </summary>
	public GameObject[] switches, barriers;
	/// <summary>
	/// When either of these objects is destroyed, CustomUpdate uses it as a cue to skip the
	/// remaining puzzle steps.
	/// </summary>
	public GameObject bTrigger, cTrigger;
	public GameObject appentonLegend;
	/// <summary>
	/// Index 1 is shown while the screen shakes and index 0 restores the normal sprite afterward.
	/// </summary>
	public Sprite[] legendSprite;

	public Sprite tamerImage;
	/// <summary>
	/// Parallel arrays read by StartBattle. lvls, and any movesets or palettes that are used, must
	/// line up index for index with monsters.
	/// </summary>
	public int[] monsters, lvls;
	public string[] movesets, palettes;
	public string[] battleItems;
	/// <summary>
	/// Must have at least as many entries as battleItems, because StartBattle reads the quantity at
	/// the same index.
	/// </summary>
	public int[] battleItemsQuantity;
	public string songToPlay;
	public GameObject battleTransition;
	public string[] battleText;
	public Sprite[] battleBG;

	/// <summary>
	/// Filled fresh in steps 43 and 50 so non-independent random encounters can be faded before a
	/// scene plays.
	/// </summary>
	private GameObject[] enemies;
	/// <summary>
	/// Created in StartBattle and passed to the battle transition as destroyOnDefeat. Whether it
	/// still exists after the battle decides which branch step 59 takes.
	/// </summary>
	private GameObject flagHold;
	/// <summary>
	/// Makes sure the step-6 hint message is shown only once, even though that check runs every
	/// frame.
	/// </summary>
	private bool occured;
	/// <summary>
	/// Counts down every frame. Step 58 sets it to 3 so step 59 waits before it looks for the
	/// battle screen.
	/// </summary>
	private float miscTimer;

	/// <summary>
	/// Dispatches on the step number. Each pattern is Halt, move the camera to a barrier, open the
	/// barrier, return the camera, then Free, with the timer delays between these.
	/// </summary>
	public override void RunStep (int s)
	{
		switch (s) {
		case 0:
			{
				// An empty trigger keeps the base from advancing on its own. The explicit step = 1
				// parks the sequence until switch 0 is pressed.
				nextTrigger = string.Empty;

				// Anne is chained behind the FollowMonster1 object and placed on it. Her colliders
				// are turned off so she cannot block the player in corridors.
				anne.GetComponent<scriptNPCClass> ().followingPlayer = true;
				GameObject follow1 = GameObject.FindGameObjectWithTag ("FollowMonster1");
				follow1.GetComponent<scriptFollowMonster> ().chainFollow = anne.gameObject;
				anne.transform.position = follow1.transform.position;
				BoxCollider2D[] cols = anne.GetComponents<BoxCollider2D> ();
				for (int i = 0; i < cols.Length; i++) {
					cols [i].enabled = false;
				}
				// CustomUpdate repeats these same follower settings when it skips ahead, so any
				// change here should be mirrored there.
				anne.GetComponent<scriptNPCClass> ().layer = -99;
				step = 1;
				break;
			}
		case 1:
			{
				//switch waiting step
				break;
			}
		case 2:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				// The camera is sent to the barrier first, and step 3 opens it 2 seconds later so
				// the player can watch it open.
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [0].transform.position);
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 3:
			{
				// Enabling the Animator and scriptTimeToLive together plays the opening animation
				// and then removes the barrier object.
				barriers [0].GetComponent<Animator> ().enabled = true;
				barriers [0].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 1f;
				nextTrigger = "timer";
				break;
			}
		case 4:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 5:
			{
				// Hands control back, then parks on step 6, where CustomUpdate waits for switches
				// 1 and 2.
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 6;
				break;
			}
		case 6:
			{
				//switch step
				break;
			}
		case 7:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [1].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 8:
			{
				// This switch pair opens two barriers at once (indices 1 and 2). Steps 13 and 23
				// use the same pattern with other pairs.
				barriers [1].GetComponent<Animator> ().enabled = true;
				barriers [1].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [2].GetComponent<Animator> ().enabled = true;
				barriers [2].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 9:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 10:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 11;
				break;
			}
		case 11:
			{
				//switch step
				break;
			}
		case 12:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [3].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 13:
			{
				barriers [3].GetComponent<Animator> ().enabled = true;
				barriers [3].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [4].GetComponent<Animator> ().enabled = true;
				barriers [4].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 14:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 15:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 16;
				break;
			}
		case 16:
			{
				//switch step
				break;
			}
		case 17:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [5].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 18:
			{
				barriers [5].GetComponent<Animator> ().enabled = true;
				barriers [5].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 19:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 20:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 21;
				break;
			}
		case 21:
			{
				//switch step
				break;
			}
		case 22:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [6].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 23:
			{
				barriers [6].GetComponent<Animator> ().enabled = true;
				barriers [6].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [7].GetComponent<Animator> ().enabled = true;
				barriers [7].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 24:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 25:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 26;
				break;
			}
		case 26:
			{
				//switch step
				break;
			}
		case 27:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [8].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 28:
			{
				// The final switch pair opens four barriers, indices 8 to 11.
				barriers [8].GetComponent<Animator> ().enabled = true;
				barriers [8].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [9].GetComponent<Animator> ().enabled = true;
				barriers [9].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [10].GetComponent<Animator> ().enabled = true;
				barriers [10].GetComponent<scriptTimeToLive> ().enabled = true;
				barriers [11].GetComponent<Animator> ().enabled = true;
				barriers [11].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 29:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 30:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 31;
				break;
			}
		case 31:
			{
				//switch step
				break;
			}
		case 32:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [12].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 33:
			{
				// Barrier 12 is the last one. Steps 34 and 35 do no work.
				barriers [12].GetComponent<Animator> ().enabled = true;
				barriers [12].GetComponent<scriptTimeToLive> ().enabled = true;
				ctimer = 2f;
				nextTrigger = "timer";
				break;
			}
		case 34:
			{
				break;
			}
		case 35:
			{
				break;
			}
		case 36:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 37:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				step = 38;
				break;
			}
		case 38:
			{
				//waiting step, does nothing until walking to cultTrigger
				break;
			}
		case 39:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				// The camera returns to barrier 12's position for the cultist scene that starts at
				// step 43.
				global.GetComponent<scriptScreenEffects> ().CameraMoveAbsolute (barriers [12].transform.position);
				ctimer = 4f;
				nextTrigger = "timer";
				break;
			}
		case 40:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				ctimer = 3f;
				nextTrigger = "timer";
				break;
			}
		case 41:
			{
				player.GetComponent<scriptOWPlayer> ().Free ();
				nextTrigger = string.Empty;
				break;
			}
		case 42:
			{
				break;
			}
		case 43:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				// Random encounters are faded so none of them can start a battle during the scene.
				// Encounters flagged independent are left alone.
				enemies = GameObject.FindGameObjectsWithTag ("RandomEncounter");
				for (int i = 0; i < enemies.Length; i++) {
					if (!enemies [i].GetComponent<scriptRandomEncounter> ().independent) {
						enemies [i].GetComponent<scriptRandomEncounter> ().Fade ();
					}
				}
				global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 2);
				cultist.GetComponent<scriptNPCClass> ().FaceDirection (2);
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [1]), false, string.Empty, false);
				anne.GetComponent<scriptNPCClass> ().followPlayerHalt = true;
				// Anne is placed one unit from the player on the side facing the cultist. For
				// example, with the player at x=3 and the cultist at x=5, Anne goes to x=4.
				if (player.transform.position.x < cultist.transform.position.x) {
					anne.transform.position = player.transform.position + Vector3.right;
				} else {
					anne.transform.position = player.transform.position + Vector3.left;
				}
				anne.GetComponent<scriptNPCClass> ().Move (1, "north");
				nextTrigger = "messageComplete";
				break;
			}
		case 44:
			{
				// A speed of 8 and a 2-tile float make the cultist dart south. Step 46 then drifts
				// them 8 tiles north at speed 1 over the 5-second wait.
				cultist.GetComponent<scriptNPCClass> ().movementSpeed = 8f;
				cultist.GetComponent<scriptNPCClass> ().Float (2, "south");
				nextTrigger = "timer";
				ctimer = 1.5f;
				break;
			}
		case 45:
			{
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [2]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 46:
			{
				cultist.GetComponent<scriptNPCClass> ().movementSpeed = 1f;
				cultist.GetComponent<scriptNPCClass> ().Float (8, "north");
				nextTrigger = "timer";
				ctimer = 5f;
				break;
			}
		case 47:
			{
				// flagMetCultist is recorded here. The lost-battle retry path in CustomUpdate also
				// re-enters at this step.
				global.GetComponent<scriptEventBools> ().SetValue ("flagMetCultist", true);
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				nextTrigger = "timer";
				ctimer = 1f;
				break;
			}
		case 48:
			{
				// Destroys the first cultist and restores Anne's following. The sequence then
				// parks on step 49 until cultTrigger2 is gone.
				GameObject.Destroy (cultist);
				anne.GetComponent<scriptNPCClass> ().followPlayerHalt = false;
				player.GetComponent<scriptOWPlayer> ().Free ();
				global.GetComponent<scriptScreenEffects> ().CameraReset ();
				nextTrigger = string.Empty;
				step = 49;
				break;
			}
		case 49:
			{
				//waiting step, does nothing until walking to cultTrigger2
				break;
			}
		case 50:
			{
				player.GetComponent<scriptOWPlayer> ().Halt ();
				enemies = GameObject.FindGameObjectsWithTag ("RandomEncounter");
				for (int i = 0; i < enemies.Length; i++) {
					if (!enemies [i].GetComponent<scriptRandomEncounter> ().independent) {
						enemies [i].GetComponent<scriptRandomEncounter> ().Fade ();
					}
				}
				// Walks the player 4 units left. The 2.5-second timer gives the walk time to
				// finish before step 51 lines Anne up.
				player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.left, 4);
				nextTrigger = "timer";
				ctimer = 2.5f;
				break;
			}
		case 51:
			{
				player.GetComponent<scriptOWPlayer> ().FaceDirection (0);
				anne.GetComponent<scriptNPCClass> ().followPlayerHalt = true;
				// Anne is snapped to the player's right and faces the same direction code (0) as
				// the player.
				anne.transform.position = player.transform.position + Vector3.right;
				anne.GetComponent<scriptNPCClass> ().FaceDirection (0);
				nextTrigger = "timer";
				ctimer = 1f;
				break;
			}
		case 52:
			{
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [3]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 53:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 4);
				nextTrigger = "timer";
				ctimer = 4f;
				break;
			}
		case 54:
			{
				// Legend sprite 1 is shown during a 0.7 by 6 screen shake, and step 55 restores
				// sprite 0.
				appentonLegend.GetComponent<SpriteRenderer> ().sprite = legendSprite [1];
				global.GetComponent<scriptScreenEffects> ().ScreenShake (0.7f, 6f);
				nextTrigger = "timer";
				ctimer = 2.2f;
				break;
			}
		case 55:
			{
				appentonLegend.GetComponent<SpriteRenderer> ().sprite = legendSprite [0];
				global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 4);
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [4]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 56:
			{
				cultist2.GetComponent<scriptNPCClass> ().FaceDirection (2);
				anne.GetComponent<scriptNPCClass> ().Hop ();
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [5]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 57:
			{
				cultist2.GetComponent<scriptNPCClass> ().movementSpeed = 12f;
				cultist2.GetComponent<scriptNPCClass> ().Float (1, "south");
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [6]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 58:
			{
				// Clears the trigger and parks on step 59. Only CustomUpdate leaves that step,
				// once the battle is over.
				StartBattle ();
				nextTrigger = string.Empty;
				miscTimer = 3f;
				step = 59;
				break;
			}
		case 59:
			{
				//battle waiting step
				break;
			}
		case 60:
			{
				cultist2.GetComponent<scriptNPCClass> ().movementSpeed = 2f;
				cultist2.GetComponent<scriptNPCClass> ().Float (1, "north");
				nextTrigger = "timer";
				ctimer = 1.4f;
				break;
			}
		case 61:
			{
				// This begins the scripted defeat: the cultist floats up, then overlays 0 to 3 are
				// swapped in one per message.
				cultist2.GetComponent<scriptNPCClass> ().SetAnim ("faceDown");
				cultistAnims [0].SetActive (true);
				cultist2.GetComponent<scriptNPCClass> ().FaceDirection (2);
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [7]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 62:
			{
				// A sorting order of -1 draws the cultist behind the overlay effects shown from
				// here on.
				cultist2.GetComponent<SpriteRenderer> ().sortingOrder = -1;
				cultistAnims [0].SetActive (false);
				cultistAnims [1].SetActive (true);
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [8]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 63:
			{
				cultistAnims [1].SetActive (false);
				cultistAnims [2].SetActive (true);
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [9]), false, string.Empty, false);
				nextTrigger = "messageComplete";
				break;
			}
		case 64:
			{
				cultistAnims [2].SetActive (false);
				cultistAnims [3].SetActive (true);
				// The color is copied, changed and written back, because SpriteRenderer.color
				// returns a value copy. The final overlay stays at 70% opacity.
				Color col = cultistAnims [3].GetComponent<SpriteRenderer> ().color;
				col.a = 0.7f;
				cultistAnims [3].GetComponent<SpriteRenderer> ().color = col;
				nextTrigger = "timer";
				ctimer = 3f;
				break;
			}
		case 65:
			{
				GameObject.Destroy (cultist2);
				nextTrigger = "timer";
				ctimer = 3f;
				break;
			}
		case 66:
			{
				// Anne moves 8 tiles east, and the message in step 67 advances on a 3-second timer
				// instead of waiting for input.
				anne.GetComponent<scriptNPCClass> ().Move (8, "east");
				nextTrigger = "timer";
				ctimer = 0.8f;
				break;
			}
		case 67:
			{
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [10]), false, string.Empty, false);
				nextTrigger = "timer";
				ctimer = 3f;
				break;
			}
		case 68:
			{
				global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 4);
				nextTrigger = "timer";
				ctimer = 4f;
				break;
			}
		case 69:
			{
				appentonLegend.GetComponent<SpriteRenderer> ().sprite = legendSprite [1];
				global.GetComponent<scriptScreenEffects> ().ScreenShake (0.7f, 6f);
				nextTrigger = "timer";
				ctimer = 2.2f;
				break;
			}
		case 70:
			{
				appentonLegend.GetComponent<SpriteRenderer> ().sprite = legendSprite [0];
				global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
				nextTrigger = "timer";
				ctimer = 3f;
				break;
			}
		case 71:
			{
				// Ends the sequence: Anne is removed, the player is freed, flagAppentonCultistBeat
				// is set, and the next scene object is enabled and set live.
				GameObject.Destroy (anne.gameObject);
				player.GetComponent<scriptOWPlayer> ().Free ();
				global.GetComponent<scriptEventBools> ().SetValue ("flagAppentonCultistBeat", true);
				nextScene.SetActive (true);
				nextScene.GetComponent<classObject> ().SetLive (true);
				nextTrigger = string.Empty;
				break;
			}
		}
	}

	/// <summary>
	/// Runs every frame. It handles skip-ahead for progress already made and the transitions for
	/// each waiting step, tested in order within a single frame.
	/// </summary>
	public override void CustomUpdate ()
	{
		miscTimer -= Time.deltaTime;

		// If bTrigger is gone before step 35, all puzzle objects are destroyed and the sequence
		// jumps to step 37. If cTrigger is also gone, the next block raises it again to 49 in the
		// same frame, because 37 < 49.
		if (step < 35 && bTrigger == null) {
			step = 37;
			for (int i = 0; i < switches.Length; i++) {
				GameObject.Destroy (switches [i]);
			}
			for (int i = 0; i < barriers.Length; i++) {
				GameObject.Destroy (barriers [i]);
			}
			anne.GetComponent<scriptNPCClass> ().followingPlayer = true;
			BoxCollider2D[] cols = anne.GetComponents<BoxCollider2D> ();
			for (int i = 0; i < cols.Length; i++) {
				cols [i].enabled = false;
			}
			anne.GetComponent<scriptNPCClass> ().layer = -99;
			// Anne is placed on the player because the follow chain from step 0 was never set up
			// on this path.
			anne.transform.position = player.transform.position;
		}
		if (step < 49 && cTrigger == null) {
			step = 49;
			for (int i = 0; i < switches.Length; i++) {
				GameObject.Destroy (switches [i]);
			}
			for (int i = 0; i < barriers.Length; i++) {
				GameObject.Destroy (barriers [i]);
			}
			anne.GetComponent<scriptNPCClass> ().followingPlayer = true;
			BoxCollider2D[] cols = anne.GetComponents<BoxCollider2D> ();
			for (int i = 0; i < cols.Length; i++) {
				cols [i].enabled = false;
			}
			anne.GetComponent<scriptNPCClass> ().layer = -99;
			anne.transform.position = player.transform.position;
		}

		// Switch 0 is null-checked because the skip-ahead blocks destroy the switches. The later
		// pair checks run only at their own steps.
		if (step == 1 && switches [0] != null && switches [0].GetComponent<scriptSwitch> ().pressed) {
			step = 2;
			global.GetComponent<scriptEventBools> ().SetValue ("flagAppPuzzleSolveA", true);
		}
		if (step == 6) {
			// Unity reports a destroyed object as null, so this hint message shows once the second
			// chamber trigger object is gone.
			if (!occured && secondChamberTrigger == null) {
				global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (dialogue [0]), true, string.Empty, false);
				occured = true;
			}
			if (switches [1].GetComponent<scriptSwitch> ().pressed && switches [2].GetComponent<scriptSwitch> ().pressed) {
				step = 7;
				global.GetComponent<scriptEventBools> ().SetValue ("flagAppPuzzleSolveB", true);
			}
		}
		if (step == 11 && switches [3].GetComponent<scriptSwitch> ().pressed && switches [4].GetComponent<scriptSwitch> ().pressed) {
			step = 12;
		}
		if (step == 16 && switches [5].GetComponent<scriptSwitch> ().pressed && switches [6].GetComponent<scriptSwitch> ().pressed) {
			step = 17;
			global.GetComponent<scriptEventBools> ().SetValue ("flagAppPuzzleSolveC", true);
		}
		if (step == 21 && switches [7].GetComponent<scriptSwitch> ().pressed && switches [8].GetComponent<scriptSwitch> ().pressed) {
			step = 22;
		}
		// The last two pairs are matched out of index order, 9 with 11 and 12 with 10, so these
		// pairings follow the switch arrays as set up.
		if (step == 26 && switches [9].GetComponent<scriptSwitch> ().pressed && switches [11].GetComponent<scriptSwitch> ().pressed) {
			step = 27;
		}
		if (step == 31 && switches [12].GetComponent<scriptSwitch> ().pressed && switches [10].GetComponent<scriptSwitch> ().pressed) {
			step = 32;
			global.GetComponent<scriptEventBools> ().SetValue ("flagAppPuzzleSolveD", true);
		}
		// Jumps past steps 39 to 42 directly to the cultist scene once cultTrigger is destroyed.
		if (step == 38 && cultTrigger == null) {
			step = 43;
		}
		if (step == 49 && cultTrigger2 == null) {
			step = 50;
			// Halts the player in the same frame the trigger vanishes, before RunStep runs step
			// 50.
			player.GetComponent<scriptOWPlayer> ().Halt ();
		}
		//end battle
		if (step == 59) { 
			// The 3-second miscTimer from step 58 keeps this check from firing before the battle
			// screen has been created.
			if (miscTimer < 0f && GameObject.FindGameObjectWithTag ("BattleScreen") == null) {
				if (flagHold == null) {
					step = 60;
				} else {
					// A new sensor is placed at a fixed local offset to rebuild cultTrigger2. The
					// cultist moves up a unit and the sequence returns to step 47, so walking back
					// in replays the scene and battle.
					cultTrigger2 = Instantiate (genericSensor, this.transform.position, Quaternion.identity);
					cultTrigger2.transform.parent = this.transform;
					cultTrigger2.transform.localPosition = new Vector3 (-1.73f, -6.13f, 0f);
					cultist2.transform.position += Vector3.up;
					step = 47;
				}
			}
		}
	}

	/// <summary>
	/// Builds the enemy party and the item list, then spawns a battle transition that cannot be
	/// fled and does not allow taming. flagHold is created here so the outcome can be read back in
	/// step 59.
	/// </summary>
	private void StartBattle ()
	{
		// Each row holds one generated monster. A GenerateEnemy result longer than 26 entries
		// would throw during the copy below.
		string[,] monHold = new string[monsters.Length, 26];
		for (int i = 0; i < monsters.Length; i++) {
			string[] hold = global.GetComponent<scriptMonsters> ().GenerateEnemy (monsters [i], lvls [i], string.Empty);
			// An override applies only when its array matches monsters in length and the entry is
			// not empty. For example, with 2 monsters and 1 moveset, neither monster's moveset
			// (index 9) is replaced.
			if (movesets.Length == monsters.Length) {
				if (movesets [i] != null && movesets [i] != string.Empty) {
					hold [9] = movesets [i];
				}
			}
			if (palettes.Length == monsters.Length) {
				if (palettes [i] != null && palettes [i] != string.Empty) {
					hold [11] = palettes [i];
				}
			}
			for (int j = 0; j < hold.Length; j++) {
				monHold [i, j] = hold [j];
			}
		}
		flagHold = new GameObject ();
		player.GetComponent<scriptOWPlayer> ().SetGeneratedMonster (monHold);
		player.GetComponent<scriptOWPlayer> ().songToPlay = songToPlay;
		// The transition spawns 2 units left of and 1 unit above the player.
		GameObject holder = Instantiate (battleTransition, new Vector2 (player.transform.position.x - 2f, player.transform.position.y + 1f), Quaternion.identity);
		// Pairs each item name with its quantity as strings, row i giving battleItems[i] and
		// battleItemsQuantity[i].
		string[,] hareHomb = new string[battleItems.Length, 2];
		for (int i = 0; i < battleItems.Length; i++) {
			hareHomb [i, 0] = battleItems [i].ToString ();
			hareHomb [i, 1] = battleItemsQuantity [i].ToString ();
		}
		holder.GetComponent<scriptBattleTransition> ().items = hareHomb;
		holder.GetComponent<scriptBattleTransition> ().warpToSafety = true;
		holder.GetComponent<scriptBattleTransition> ().canFlee = false;
		holder.GetComponent<scriptBattleTransition> ().canTame = false;
		holder.GetComponent<scriptBattleTransition> ().tamerImage = tamerImage;
		holder.GetComponent<scriptBattleTransition> ().destroyOnDefeat = flagHold;
		holder.GetComponent<scriptBattleTransition> ().backdrop = battleBG;
	}
}
