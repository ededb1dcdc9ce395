/*
 * Plays a scripted overworld cutscene as a numbered sequence of steps. RunStep does the work for
 * one step and sets nextTrigger and ctimer, so the next step waits either for a timer or for a
 * message to close. CustomUpdate adds Time.deltaTime to miscTimer on each call, animates the
 * particle, pool and white-flash effects, and watches both battles. Event flags read in step 0
 * pick the route: the full scene, a jump to the first battle when flagCrystalBeast is set, or a
 * jump to the ending when flagHewstonBeth is set. After StartBattle the step parks at 33 or 59
 * until CustomUpdate moves it on.
 */
using UnityEngine;

public class script39BethCrystal : classCutscene {

	/// <summary>
	/// These are text keys, not display text: each entry goes through KeyToText before ShowMessage.
	/// Steps read indices 0 to 12, so the array needs at least 13 entries.
	/// </summary>
	public string[] dialogue;

	public GameObject staph;
	/// <summary>
	/// Steps 3, 4, 21 and 22 use entries 0, 1, 2, 3, 5, 6 and 7 by index, and step 40 walks every
	/// entry. Each element therefore needs a scriptNPCClass, and the array needs at least 8
	/// entries.
	/// </summary>
	public GameObject[] crowd;
	public GameObject pool;
	public GameObject legend;
	public GameObject legendWaves;
	public GameObject legendHands;
	public GameObject crystal;
	/// <summary>
	/// Only the first two entries are used. CustomUpdate scrolls entry 0 right and entry 1 left
	/// during steps 16 to 18, and step 19 destroys both.
	/// </summary>
	public GameObject[] particles;
	public GameObject destruction;

	public GameObject staphDead;
	public GameObject whiteScreen;
	public GameObject followMonster;
	public GameObject bethBantRunScene;

	public GameObject surprisePopup;

	public GameObject beth;
	public GameObject bant;
	public GameObject david;
	public GameObject davidCrutches;
	public GameObject explosion;

	/// <summary>
	/// Party for the first battle. lvls is read at the same index as monsters, so it must be at
	/// least as long. movesets and palettes are applied only when their length equals
	/// monsters.Length.
	/// </summary>
	public int[] monsters;
	public int[] lvls;
	public string[] movesets;
	public string[] palettes;
	public string[] battleItems;
	/// <summary>
	/// Paired by index with battleItems and needs at least as many entries.
	/// </summary>
	public int[] battleItemsQuantity;
	public string songToPlay;
	public GameObject battleTransition;
	public string[] battleText;
	public Sprite[] battleBG;
	public Sprite tamerImg;

	/// <summary>
	/// Party for the second battle, with the same length rules as the first set.
	/// </summary>
	public int[] monsters2;
	public int[] lvls2;
	public string[] movesets2;
	public string[] palettes2;
	public string[] battleItems2;
	/// <summary>
	/// Paired by index with battleItems2 and needs at least as many entries.
	/// </summary>
	public int[] battleItems2Quantity;
	public string songToPlay2;
	public GameObject battleTransition2;
	public string[] battleText2;
	public Sprite tamerImg2;

	/// <summary>
	/// Stays -1 until step 65, which sets 0 when flagDavidSide is set and 1 otherwise.
	/// </summary>
	public int decision = -1;

	public GameObject sensor;
	/// <summary>
	/// Empty object created by StartBattle and handed to the battle transition as destroyOnDefeat.
	/// The step 33 and 59 checks branch on whether it compares equal to null, and Unity's
	/// overloaded == also reports a destroyed object as null.
	/// </summary>
	private GameObject flagHold;

	/// <summary>
	/// Shared clock for all of CustomUpdate's effects. It is reset to 0 at steps 19, 24, 32 and 58
	/// and by the step-61 flash loop, and set to 0.1 at step 16, so each effect measures time from
	/// its own start.
	/// </summary>
	private float miscTimer = 0;
	/// <summary>
	/// The particle scroll speed is particleSpeed times 40 times miscTimer. particleCurSpeed holds
	/// the value computed on the previous call and starts at 0.
	/// </summary>
	private float particleSpeed = 50f;
	private float particleCurSpeed = 0;
	/// <summary>
	/// Set by StartBattle to its argument plus one, so it is 1 after the first battle and 2 after
	/// the second. CustomUpdate only tests it for being above zero.
	/// </summary>
	private int hadBattle = 0;
	/// <summary>
	/// Route chosen in step 0: 0 for the full scene, 1 when flagCrystalBeast is set, 2 when
	/// flagHewstonBeth is set.
	/// </summary>
	private int overRyde = 0;
	/// <summary>
	/// Where legend stood just before CustomUpdate destroys it after the first battle.
	/// </summary>
	private Vector3 legendSpot;

	/// <summary>
	/// Sensor instances spawned from the sensor prefab when flagHold still exists after a battle.
	/// While one exists the scene stays parked at step 34 or 60. Once it compares equal to null,
	/// CustomUpdate moves the step on.
	/// </summary>
	public GameObject sensorAHold;
	public GameObject sensorBHold;

	/// <summary>
	/// Runs the actions for step s. Most cases end by setting nextTrigger to "timer" with a ctimer
	/// in seconds, or to "messageComplete" after ShowMessage. The two battle steps instead clear
	/// nextTrigger and set step themselves, leaving CustomUpdate to decide when to continue.
	/// </summary>
	public override void RunStep (int s) {
		switch (s){
		case 0:
			player.GetComponent<scriptOWPlayer>().Halt();
			if (global.GetComponent<scriptEventBools>().GetValue("flagCrystalBeast")){
				overRyde = 1;
			}
			// This check runs after the flagCrystalBeast check, so when both flags are set
			// overRyde ends as 2.
			if (global.GetComponent<scriptEventBools>().GetValue("flagHewstonBeth")){
				overRyde = 2;
			}
			// The three branches differ only in which props start visible: none for the full
			// scene, crystal and legend for the battle route, and Beth, Bant and David for the
			// ending route. The camera offset is the same in all three.
			if (overRyde == 0){
				crystal.SetActive(false);
				legend.SetActive(false);
				legendHands.SetActive(false);
				beth.SetActive(false);
				bant.SetActive(false);
				david.SetActive(false);
				pool.SetActive(false);
				global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(player.transform.position + new Vector3(-1.7f, 4, 0));
				player.GetComponent<scriptOWPlayer>().Halt();
			}
			if (overRyde == 1){
				crystal.SetActive(true);
				legend.SetActive(true);
				legendHands.SetActive(false);
				beth.SetActive(false);
				bant.SetActive(false);
				david.SetActive(false);
				pool.SetActive(false);
				global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(player.transform.position + new Vector3(-1.7f, 4, 0));
				player.GetComponent<scriptOWPlayer>().Halt();
			}
			if (overRyde == 2){
				crystal.SetActive(false);
				legend.SetActive(false);
				legendHands.SetActive(false);
				beth.SetActive(true);
				bant.SetActive(true);
				david.SetActive(true);
				pool.SetActive(false);
				global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(player.transform.position + new Vector3(-1.7f, 4, 0));
				player.GetComponent<scriptOWPlayer>().Halt();
			}
			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 1:
			// On the full route staph turns. The two shortcut routes instead walk the player 2
			// left here and 1 up in step 2, then jump ahead in step 3.
			if (overRyde == 0){
				staph.GetComponent<scriptNPCClass>().FaceDirection(2);
				nextTrigger = "timer";
				ctimer = 2;
			}else{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left,2);
				nextTrigger = "timer";
				ctimer = 2;
			}
			player.GetComponent<scriptOWPlayer>().Halt();
			break;

		case 2:
			if (overRyde == 0){
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
				nextTrigger = "messageComplete";
			}else{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up,1);
				nextTrigger = "timer";
				ctimer = 2;
			}
			break;

		case 3:
			if (overRyde == 0){
				staph.GetComponent<scriptNPCClass>().FaceDirection(0);

				crowd[5].GetComponent<scriptNPCClass>().Float(1,"south");
				crowd[7].GetComponent<scriptNPCClass>().Float(1,"south");
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,2);
				nextTrigger = "timer";
				ctimer = 0.7f;
			}
			if (overRyde == 1){
				// The runner is expected to advance step once this timer ends. Setting step here
				// makes the next step 32, so the battle starts there.
				// The beast and crystal are already active from step 0.
				step = 31;
				nextTrigger = "timer";
				ctimer = 0.7f;
			}
			if (overRyde == 2){
				// When the next step is taken, step becomes 77, so this path goes straight to the
				// closing step of the scene.
				step = 76;
				nextTrigger = "timer";
				ctimer = 0.7f;
			}
			break;

		case 4:
			// Only the full route reaches this step, because step 3 moves the other two routes
			// past it.
			crowd[5].GetComponent<scriptNPCClass>().FaceDirection(0);
			crowd[7].GetComponent<scriptNPCClass>().FaceDirection(0);
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left,3);
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 5:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,3);
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up,2);
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 6:
			// Steps 6 to 12 move staph one tile at a time on 0.8-second timers, with a message at
			// step 8 that must be closed before step 9 runs.
			staph.GetComponent<scriptNPCClass>().Move(1,"east");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 7:
			staph.GetComponent<scriptNPCClass>().Move(1,"south");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 8:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 9:
			staph.GetComponent<scriptNPCClass>().Move(1,"north");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 10:
			staph.GetComponent<scriptNPCClass>().Move(1,"west");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 11:
			staph.GetComponent<scriptNPCClass>().Move(1,"east");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 12:
			staph.GetComponent<scriptNPCClass>().FaceDirection(0);
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 13:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,1);
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 14:
			nextTrigger = "timer";
			ctimer = 1.0f;
			break;

		case 15:
			// Steps 14 and 15, like 17 and 18, perform no actions and only wait on their timers.
			nextTrigger = "timer";
			ctimer = 1.2f;
		break;

		case 16:
			// Starting at 0.1 rather than 0 makes the first speed CustomUpdate computes 50*40*0.1
			// = 200 instead of 0. The 10-second timer sets how long the particle rush lasts.
			miscTimer = 0.1f;
			nextTrigger = "timer";
			ctimer = 10f;
			break;

		case 17:
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 18:
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 19:
			// CustomUpdate's particle block only runs for steps 16 to 18, so nothing touches the
			// particles after they are destroyed here. Resetting miscTimer restarts the pool's
			// growth from scale 0.
			Destroy(particles[0].gameObject);
			Destroy(particles[1].gameObject);
			pool.SetActive(true);
			crystal.SetActive(true);
			pool.GetComponent<classObject>().SetLive(true);
			crystal.GetComponent<classObject>().SetLive(true);
			miscTimer = 0;
			global.GetComponent<scriptScreenEffects>().ScreenShake(0.4f, 10f);
			nextTrigger = "timer";
			ctimer = 5f;
			break;

		case 20:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,4);
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 21:
			// Steps 21 and 22 move five of the crowd and staph south, then turn them to face
			// direction 0.
			crowd[3].GetComponent<scriptNPCClass>().Move(1,"south");
			crowd[0].GetComponent<scriptNPCClass>().Move(1,"south");
			crowd[2].GetComponent<scriptNPCClass>().Move(1,"south");
			crowd[1].GetComponent<scriptNPCClass>().Move(1,"south");
			crowd[6].GetComponent<scriptNPCClass>().Move(1,"south");
			staph.GetComponent<scriptNPCClass>().Move(2,"south");
			nextTrigger = "timer";
			ctimer = 0.7f;
			break;

		case 22:
			crowd[3].GetComponent<scriptNPCClass>().FaceDirection(0);
			crowd[0].GetComponent<scriptNPCClass>().FaceDirection(0);
			crowd[2].GetComponent<scriptNPCClass>().FaceDirection(0);
			crowd[1].GetComponent<scriptNPCClass>().FaceDirection(0);
			crowd[6].GetComponent<scriptNPCClass>().FaceDirection(0);
			staph.GetComponent<scriptNPCClass>().FaceDirection(0);
			// The crystal's renderer is switched on again at several later steps, up to step 30.
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,4);
			nextTrigger = "timer";
			ctimer = 2.5f;
			break;

		case 23:
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 24:
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			// Step 24 lies outside both pool blocks in CustomUpdate, so the pool keeps its last
			// size while miscTimer restarts for the shrink in step 25.
			miscTimer = 0;
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 25:
			nextTrigger = "timer";
			ctimer = 5f;
			break;

		case 26:
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 27:
			// The hands appear first; step 28 destroys them and shows the full legend in their
			// place.
			legendHands.SetActive(true);
			legendHands.GetComponent<classObject>().SetLive(true);
			nextTrigger = "timer";
			ctimer = 2.4f;
			break;

		case 28:
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			pool.GetComponent<SpriteRenderer>().enabled = true;
			legend.SetActive(true);
			Destroy(legendHands.gameObject);
			legend.GetComponent<classObject>().SetLive(true);
			legend.GetComponent<SpriteRenderer>().enabled = true;
			nextTrigger = "timer";
			ctimer = 3f;
			break;

		case 29:
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			staph.GetComponent<scriptNPCClass>().Float(1,"south");
			legend.GetComponent<SpriteRenderer>().enabled = true;
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,1);
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 30:
			crystal.GetComponent<SpriteRenderer>().enabled = true;
			legend.GetComponent<SpriteRenderer>().enabled = true;
			staph.GetComponent<scriptNPCClass>().Move(2,"east");
			// The popup is spawned at the player's current position.
			Instantiate(surprisePopup,player.transform.position,Quaternion.identity);
			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 31:
			legend.GetComponent<SpriteRenderer>().enabled = true;
			staph.GetComponent<scriptNPCClass>().FaceDirection(0);
			nextTrigger = "timer";
			ctimer = 5f;
			break;

		case 32:
			// This step is reached from step 31 on the full route, right after the step-3 jump on
			// the battle route, and again whenever CustomUpdate sets step back to 32. Setting
			// flagCrystalBeast makes later runs take route 1. Resetting miscTimer starts the
			// 5-second wait that CustomUpdate requires.
			legend.GetComponent<SpriteRenderer>().enabled = true;
			StartBattle(0);

			global.GetComponent<scriptEventBools>().SetValue("flagCrystalBeast", true);
			nextTrigger = string.Empty;
			miscTimer = 0;
			step = 33;
			break;

		case 33:
			// Steps 33 and 34 do nothing here; CustomUpdate decides when they end.
			break;

		case 34:
			break;

		case 35:
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 36:
			// Picks the camera move and facings from the player's height relative to staph. For
			// example, with the player at y 3 and staph at y 5, 3 < 4, so the camera moves down 1,
			// the player faces 1 and staph faces 3.
			if (player.transform.position.y < staph.transform.position.y-1){
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,1);
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				staph.GetComponent<scriptNPCClass>().FaceDirection(3);
			}else{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,2);
				player.GetComponent<scriptOWPlayer>().FaceDirection(0);
				staph.GetComponent<scriptNPCClass>().FaceDirection(2);
			}
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 37:
			// staph's speed is raised to 2 for this move and to 4 in step 38.
			staph.GetComponent<scriptNPCClass>().SetSpeed(2f);
			staph.GetComponent<scriptNPCClass>().Move(1,"west");
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;
		
		case 38:
			staph.GetComponent<scriptNPCClass>().SetSpeed(4f);
			staph.GetComponent<scriptNPCClass>().FaceDirection(3);
			Instantiate(surprisePopup,staph.transform.position,Quaternion.identity);
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 39:
			bant.SetActive(true);
			bant.GetComponent<scriptNPCClassBant>().SetLive(true);
			// Detaching Bant from its parent means its later moves are not carried along by the
			// parent's transform. Beth and David are detached the same way in steps 41 and 43.
			bant.transform.parent = null;
			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 40:
			beth.SetActive(true);
			beth.GetComponent<scriptNPCClassBeth>().SetLive(true);
			david.SetActive(true);
			david.GetComponent<scriptNPCClass>().SetLive(true);
			bant.GetComponent<scriptNPCClassBant>().SetSpeed(8f);
			bant.GetComponent<scriptNPCClassBant>().Run(11f,"east");
			// Every crowd member walks 10 tiles west while Bant runs east at speed 8.
			for (int i = 0; i < crowd.Length; i++){
				crowd[i].GetComponent<scriptNPCClass>().Move(10,"west");
			}
			nextTrigger = "timer";
			ctimer = 1.7f;
			break;

		case 41:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right,2);
			david.transform.parent = null;
			// David is shifted one unit right in world space right after being detached.
			david.transform.position = david.transform.position + new Vector3(1,0,0);
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 42:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 43:
			beth.transform.parent = null;
			beth.GetComponent<scriptNPCClass>().Move(2, "south");
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,1);
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 44:
			player.GetComponent<scriptOWPlayer>().FaceDirection(2);
			beth.GetComponent<scriptNPCClass>().Move(2, "west");
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left,2);
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 45:
			beth.GetComponent<scriptNPCClass>().FaceDirection(0);
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 46:
			player.GetComponent<scriptOWPlayer>().FaceDirection(0);
			// The camera moves up 6 to follow Beth, who runs 8 tiles north at speed 8 with the
			// Aux1 animation.
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,6);
			beth.GetComponent<scriptNPCClass>().SetSpeed(8f);
			beth.GetComponent<scriptNPCClass>().SetAnim("Aux1");
			beth.GetComponent<scriptNPCClass>().Move(8, "north");
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 47:
			// The crystal is destroyed here, and no later step touches it.
			Destroy(crystal.gameObject);
			beth.GetComponent<scriptNPCClass>().FaceDirection(2);
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 48:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,2);
			staph.GetComponent<scriptNPCClass>().Move(1,"west");
			nextTrigger = "timer";
			ctimer = 2f;
			break;

		case 49:
			staph.GetComponent<scriptNPCClass>().Move(2,"north");
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 50:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 51:
			beth.GetComponent<scriptNPCClass>().SetSpeed(8f);
			beth.GetComponent<scriptNPCClass>().Move(2,"south");
			// Making staph a child of Beth at local offset (0, -0.091), with sorting order 97,
			// carries it along as Beth moves 2 south.
			staph.transform.parent = beth.transform;
			staph.transform.localPosition = new Vector3(0,-.091f,0);
			staph.GetComponent<SpriteRenderer>().sortingOrder = 97;
			beth.GetComponent<scriptNPCClass>().SetAnim("Aux2");
			nextTrigger = "timer";
			ctimer = 1f;
			break;

		case 52:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 53:
			beth.GetComponent<scriptNPCClass>().SetAnim("faceDown");
			// The offset is set before detaching, so staph is released at a point 0.2 below Beth
			// in Beth's local space, then moves 5 tiles east at speed 8.
			staph.transform.localPosition = new Vector3(0,-.2f,0);
			staph.transform.parent = null;
			staph.GetComponent<scriptNPCClass>().SetSpeed(8f);
			staph.GetComponent<scriptNPCClass>().Move(5,"east");
			beth.GetComponent<scriptNPCClass>().FaceDirection(1);
			nextTrigger = "timer";
			ctimer = 5f;
			break;

		case 54:
			beth.GetComponent<scriptNPCClass>().FaceDirection(2);
			nextTrigger = "timer";
			ctimer = 4f;
			break;

		case 55:
			beth.GetComponent<scriptNPCClass>().SetSpeed(2f);
			beth.GetComponent<scriptNPCClass>().Move(1,"north");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 56:
			beth.GetComponent<scriptNPCClass>().FaceDirection(2);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, false);
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up,2);
			// This step advances on a 4-second timer rather than on messageComplete, while the
			// player walks 2 up.
			nextTrigger = "timer";
			ctimer = 4f;
			break;

		case 57:
			beth.GetComponent<scriptNPCClass>().FaceDirection(2);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, string.Empty, false);
			nextTrigger = "messageComplete";
			break;

		case 58:
			// Same pattern as step 32: the battle starts, nextTrigger is cleared, and the scene
			// parks at 59 for CustomUpdate.
			StartBattle(1);
			miscTimer = 0f;
			nextTrigger = string.Empty;
			step = 59;
			break;

		case 59:
			break;

		case 60:
			break;

		case 61:
			// This step runs after the second battle. CustomUpdate's flash loop keeps blinking
			// whiteScreen for as long as step stays 61.
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,1);
			player.GetComponent<scriptOWPlayer>().JumpTo(player.transform.position - new Vector3(0,3,0));
			beth.transform.position = player.transform.position + new Vector3(0,2,0);
			bant.transform.position = player.transform.position + new Vector3(2,2,0);
			explosion.SetActive(true);
			destruction.SetActive(true);
			global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f,1f);
			staph.SetActive(true);
			staph.GetComponent<scriptNPCClass>().SetLive(true);
			nextTrigger = "timer";
			ctimer = 3f;
			break;

		case 62:
			// Step is no longer 61 here, so the flash loop has stopped before whiteScreen is
			// destroyed.
			Destroy(whiteScreen.gameObject);
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 6;
			break;

		case 63:
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			beth.GetComponent<scriptNPCClass>().SetSpeed(2);
			bant.GetComponent<scriptNPCClass>().SetSpeed(2);
			beth.GetComponent<scriptNPCClass>().Move(8,"west");
			bant.GetComponent<scriptNPCClass>().Move(8,"west");
			nextTrigger = "timer";
			ctimer = 10;
			break;

		case 64:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 3;
			break;

		case 65:
			//check flag

			global.GetComponent<scriptScreenEffects>().CameraReset();
			Destroy(destruction.gameObject);
			// The player is moved to a fixed world point, and then decision records which side
			// flagDavidSide selected.
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(691.5f,4.5f,0));
			player.GetComponent<scriptOWPlayer>().FaceDirection(3);
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				decision = 0;
				davidCrutches.SetActive(true);
				davidCrutches.GetComponent<scriptNPCClass>().SetLive(true);
			}else{
				decision = 1;
			}

			// If the inspector reference is empty, the dead staph is looked up by the object name
			// "deadStaph".
			if (staphDead == null){
				staphDead = GameObject.Find("deadStaph");
			}

			staphDead.SetActive(true);
			staphDead.GetComponent<scriptNPC>().SetLive(true);
			staphDead.GetComponent<SpriteRenderer>().enabled = true;
			nextTrigger = "timer";
			ctimer = 5;
			break;

		case 66:
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 3;
			break;

		case 67:
			//check flag
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, string.Empty, false);
				nextTrigger = "messageComplete";
			}
			break;

		case 68:
			//check flag
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				nextTrigger = "timer";
				ctimer = 2;
			}
			break;

		case 69:
			//check flag
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, string.Empty, false);
				nextTrigger = "messageComplete";
			}
			break;

		case 70:
			//check flag
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, string.Empty, false);
				nextTrigger = "messageComplete";
			}
			break;

		case 71:
			//check flag
			if (global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")){
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]), false, string.Empty, false);
				nextTrigger = "messageComplete";
			}
			break;

		case 72:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 73:
			// Run from David Path
			bethBantRunScene.transform.position = player.transform.position + new Vector3(-1.8f,1f,0);
			bethBantRunScene.SetActive(true);
			global.GetComponent<scriptScreenEffects>().CameraJump(new Vector3(690.5f, 6.5f, 0));
			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 74:
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 6;
			break;

		case 75:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 76:
			// The camera is jumped onto the player before the reset, and the run scene from step
			// 73 is destroyed.
			global.GetComponent<scriptScreenEffects>().CameraJump(player.transform.position);
			global.GetComponent<scriptScreenEffects>().CameraReset();
			Destroy(bethBantRunScene.gameObject);
			nextTrigger = "timer";
			ctimer = 0.2f;
			break;

		case 77:
			// Final step for both the full route and the ending route. It records
			// flagHewstonComplete, shows followMonster and frees the player.
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			global.GetComponent<scriptEventBools>().SetValue("flagHewstonComplete", true);
			followMonster.SetActive(true);
			global.GetComponent<scriptScreenEffects>().CameraReset();
			player.GetComponent<scriptOWPlayer>().Free();
			nextTrigger ="timer";
			ctimer = 2;
			break;
		}
	}

	/// <summary>
	/// Reads step to choose which effect to animate, and for steps 33, 34, 59 and 60 changes step
	/// itself. Blocks run in order within one call, so a step changed by an earlier block is seen
	/// by later ones. For example, step 59 becomes 61 and the flash check runs in the same call.
	/// </summary>
	public override void CustomUpdate(){
		miscTimer += Time.deltaTime;

		if (started && step < 3){
			// The movement lock is reapplied on every call while step is below 3, during the
			// opening camera and staph setup.
			player.GetComponent<scriptOWPlayer>().SetCanMove(false);
		}

		if (step > 15 && step < 19){
			// Capping miscTimer at 20 bounds the speed at 50*40*20 = 40000. MoveTowards aims only
			// 1 unit ahead, so each particle moves at most 1 unit per call. For example, at speed
			// 200 and a 1/60-second frame the raw move of 3.3 units is clipped to 1.
			if (miscTimer > 20){
				miscTimer = 20;
			}
			particles[0].transform.position = Vector3.MoveTowards(particles[0].transform.position,particles[0].transform.position + Vector3.right,particleCurSpeed * Time.deltaTime);
			particles[1].transform.position = Vector3.MoveTowards(particles[1].transform.position,particles[1].transform.position + Vector3.left,particleCurSpeed * Time.deltaTime);

			// The particles wrap inside a 15-unit band around staph: entry 0 jumps from staph.x+5
			// back to staph.x-10, and entry 1 does the reverse.
			if (particles[0].transform.position.x > staph.transform.position.x+5){
				particles[0].transform.position = new Vector3(staph.transform.position.x-10,particles[0].transform.position.y,0);
			}
			if (particles[1].transform.position.x < staph.transform.position.x-10){
				particles[1].transform.position = new Vector3(staph.transform.position.x+5,particles[1].transform.position.y,0);
			}
			// The speed is recomputed after the move, so the value takes effect on the next call.
			particleCurSpeed = particleSpeed * (40*miscTimer);
		}

		if (step > 18 && step < 24){
			// The pool grows as 5 times miscTimer during steps 19 to 23, capped at scale 40 once
			// miscTimer reaches 8. For example, 2 seconds in gives a scale of 10.
			if (miscTimer > 8){
				miscTimer = 8;
			}
			pool.transform.localScale = new Vector3(miscTimer*5,miscTimer*5,0);
			pool.GetComponent<SpriteRenderer>().enabled = true;
		}

		// Only step 25 falls in this range. If step 24 lasts its 2 seconds, the shrink starts near
		// 5*(8-2) = 30 and ends near 5*(8-7) = 5. The cap at 8 keeps the scale from going
		// negative.
		if (step > 24 && step < 26){
			if (miscTimer > 8){
				miscTimer = 8;
			}
			pool.transform.localScale = new Vector3(5*(8-miscTimer),5*(8-miscTimer),0);
			pool.GetComponent<SpriteRenderer>().enabled = true;
		}

		if (step == 33){
			// Waits at least 5 seconds after StartBattle and until no object tagged BattleScreen
			// exists. If flagHold is gone, the scene moves to 35 and removes the legend and pool.
			// Otherwise it spawns a sensor 3 units below the legend and parks at 34.
			if (miscTimer > 5 && GameObject.FindGameObjectWithTag("BattleScreen") == null){
				if (flagHold == null){
					step = 35;
					player.GetComponent<scriptOWPlayer>().Halt();
					legendSpot = legend.transform.position;
					Destroy(legend.gameObject);
					Destroy(pool.gameObject);
				}else{
					if (sensorAHold == null){
						sensorAHold = Instantiate(sensor,legend.transform.position + new Vector3(0,-3,0),Quaternion.identity) as GameObject;
						step = 34;
					}
				}
			}
		}

		if (step == 59){
				if (miscTimer > 5 && GameObject.FindGameObjectWithTag("BattleScreen") == null){
					// With flagHold gone, followMonster is hidden and the scene goes straight to
					// the explosion step, 61.
					if (flagHold == null){
						player.GetComponent<scriptOWPlayer>().Halt();
						followMonster.SetActive(false);
						step = 61;
					}else{
						if (sensorBHold == null){
							// The sensor is positioned from where the legend stood. Step 60 is only
							// reached when flagHold survives the second battle, and that spot is
							// saved in the step-33 win branch before the legend is destroyed.
							sensorBHold = Instantiate(sensor,legendSpot + new Vector3(0,-3,0),Quaternion.identity) as GameObject;
							step = 60;
						}
					}
				}
			}
		if (step == 61){
				// When miscTimer passes 1 the white screen shows. Past 1.1 it hides in the same
				// call and the clock restarts, giving a 0.1-second flash every 1.1 seconds.
				if (miscTimer > 1){
					whiteScreen.GetComponent<SpriteRenderer>().enabled = true;
				}
				if (miscTimer > 1.1){
					whiteScreen.GetComponent<SpriteRenderer>().enabled = false;
					miscTimer = 0;
				}
			}

		// Resolves the parked steps once their sensor is gone. Step 34 returns to 32, which
		// repeats the first battle, and step 60 goes on to 61. miscTimer is not reset at 33 or 59,
		// so the 5-second condition is normally already met.
		if (hadBattle > 0){
			if (miscTimer > 5 && GameObject.FindGameObjectWithTag("BattleScreen") == null){
				if (step == 34){
					if (sensorAHold == null){
						step = 32;
					}
				}
				if (step == 60){
					if (sensorBHold == null){
						step = 61;
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the enemy party and spawns a battle transition for battle t, where 0 is the first
	/// battle and 1 the second, each reading its own field set. Any other t only sets hadBattle.
	/// </summary>
	void StartBattle(int t) {
		hadBattle = t+1;

		if (t == 0){
			string[,] gennedMon;
			// Each monster gets 26 columns, and GenerateEnemy's row is copied into them cell by
			// cell, so the row must not exceed 26 entries.
			gennedMon = new string[monsters.Length,26];
			for (int i = 0; i < monsters.Length; i++){
				string[] battleData2 = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i],lvls[i], string.Empty);
				// A moveset goes into column 9 and a palette into column 11 only when the array's
				// length matches monsters and the entry is non-empty. For example, 3 monsters with
				// 2 movesets keep every generated moveset.
				if (movesets.Length == monsters.Length){
					if (movesets[i] != null && movesets[i] != string.Empty){
						battleData2[9] = movesets[i];
					}
				}
				if (palettes.Length == monsters.Length){
					if (palettes[i] != null && palettes[i] != string.Empty){
						battleData2[11] = palettes[i];
					}
				}
				for (int j = 0; j < battleData2.Length; j++){
					gennedMon[i,j] = battleData2[j];
				}
			}
			// A fresh flagHold is made for each battle, replacing the previous reference.
			flagHold = new GameObject();
			player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(gennedMon);
			player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
			// The transition is spawned 2 units left and 1 up of the player.
			GameObject battleTransTemp = Instantiate(battleTransition, new Vector2(player.transform.position.x-2, player.transform.position.y+1), Quaternion.identity) as GameObject;
			// Items are passed as rows of name and quantity, both as strings.
			string[,] battleItemTemp = new string[battleItems.Length,2];
			for (int i = 0; i < battleItems.Length; i++){
				battleItemTemp[i,0] = battleItems[i].ToString();
				battleItemTemp[i,1] = battleItemsQuantity[i].ToString();
			}
			battleTransTemp.GetComponent<scriptBattleTransition>().items = battleItemTemp;
			// The first battle sets warpToSafety and forbids fleeing.
			battleTransTemp.GetComponent<scriptBattleTransition>().warpToSafety = true;
			battleTransTemp.GetComponent<scriptBattleTransition>().canFlee = false;
			battleTransTemp.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
			battleTransTemp.GetComponent<scriptBattleTransition>().backdrop = battleBG;
			battleTransTemp.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
		}
		// The second battle uses the second set's party, song, items and tamer image. It leaves
		// warpToSafety off and forbids both fleeing and taming.
		if (t == 1){
			string[,] gennedMon;
			gennedMon = new string[monsters2.Length,26];
			for (int i = 0; i < monsters2.Length; i++){
				string[] battleData2 = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters2[i],lvls2[i], string.Empty);
				if (movesets2.Length == monsters2.Length){
					if (movesets2[i] != null && movesets2[i] != string.Empty){
						battleData2[9] = movesets2[i];
					}
				}
				if (palettes2.Length == monsters2.Length){
					if (palettes2[i] != null && palettes2[i] != string.Empty){
						battleData2[11] = palettes2[i];
					}
				}
				for (int j = 0; j < battleData2.Length; j++){
					gennedMon[i,j] = battleData2[j];
				}
			}
			flagHold = new GameObject();
			player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(gennedMon);
			player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay2;
			GameObject battleTransTemp = Instantiate(battleTransition, new Vector2(player.transform.position.x-2, player.transform.position.y+1), Quaternion.identity) as GameObject;
			string[,] battleItemTemp = new string[battleItems2.Length,2];
			for (int i = 0; i < battleItems2.Length; i++){
				battleItemTemp[i,0] = battleItems2[i].ToString();
				battleItemTemp[i,1] = battleItems2Quantity[i].ToString();
			}
			battleTransTemp.GetComponent<scriptBattleTransition>().items = battleItemTemp;
			battleTransTemp.GetComponent<scriptBattleTransition>().warpToSafety = false;
			battleTransTemp.GetComponent<scriptBattleTransition>().canFlee = false;
			battleTransTemp.GetComponent<scriptBattleTransition>().canTame = false;
			battleTransTemp.GetComponent<scriptBattleTransition>().tamerImage = tamerImg2;
			battleTransTemp.GetComponent<scriptBattleTransition>().backdrop = battleBG;
			battleTransTemp.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
		}
	}
}
