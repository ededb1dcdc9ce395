/*
 * Plays a fixed, non-interactive cutscene as soon as the object exists. Start halts the player,
 * deletes several prospector and mill objects, finds the actors by name and frees the camera.
 * Update then steps a phase counter from 0 to 16; each phase waits on the shared timer or on the
 * current message finishing. It then moves NPCs, the player and the camera, or changes music, fog
 * and sprites, and sets the next wait. The last phase removes the actors, gives control back, sets
 * flag07JasperBeat and destroys this object, and Start checks that same flag so a finished scene
 * does not play again.
 */
using UnityEngine;

public class script13CutSceneBeatJasper : MonoBehaviour {

	private GameObject jasper,jasperSonHold;
	public GameObject global, player;
	public GameObject jasperSon;
	public GameObject roughNeck;
	public GameObject woman0, woman1;
	public GameObject darkEpheal;
	public GameObject jasperLegs;
	public string[] messages,messages2,messages3,messages4;
	public GameObject blood;
	private GameObject bloodHold;
	private GameObject boatHold;
	public Sprite boatSmash;

	/// <summary>
	/// Three crowd NPCs found by name in phase 3, then moved, repositioned and destroyed in later
	/// phases; all three must be found at that point.
	/// </summary>
	private GameObject[] npcs = new GameObject[3];

	private int phase;
	/// <summary>
	/// Counts down every frame; phases 13 and 14 read time windows of it, not only its expiry.
	/// </summary>
	private float timer;

	void Start () {
		//Prep player
		global = GameObject.FindGameObjectWithTag ("Global");
		player = GameObject.FindGameObjectWithTag ("Player");
		player.GetComponent<scriptOWPlayer> ().Halt ();
		//Prep jasper

		Destroy (GameObject.Find ("npcProspectorApprentice"));
		Destroy (GameObject.Find ("npcProspectorApprenticeBlock"));
		Destroy (GameObject.Find ("npcOlderProspector"));
		Destroy (GameObject.Find ("eventProspector1"));

		// These lookups replace whatever jasperLegs and darkEpheal held from the inspector.
		jasper = GameObject.Find ("npcJasper");
		jasperLegs = GameObject.Find ("jasperLegs");
		boatHold = GameObject.Find ("millRowBoat");
		darkEpheal = GameObject.Find ("darkEpheal");
		Destroy (GameObject.Find ("pushBackMill"));

		//Manage camera
		GameObject mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		mainCamera.GetComponent<scriptCamFollowPlayer> ().SetFree (true);

		// The NPC and camera setup above still runs before the object is destroyed when the scene
		// was already seen; the player and camera are given back, and no Update runs.
		if (global.GetComponent<scriptEventBools> ().GetValue ("flag07JasperBeat")) {
			player.GetComponent<scriptOWPlayer> ().Free ();
			mainCamera.GetComponent<scriptCamFollowPlayer> ().SetFree (false);
			Destroy (this.gameObject);
			enabled = false;
		}
	}

	void Update () {
		timer -= 1f * Time.deltaTime;
		// Runs on the first Update, opening the first message with no speaker name.
		if (phase == 0) {
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (messages [0]), false, "", false);	
			roughNeck.GetComponent<scriptNPC> ().FaceDirection(2);
			phase = 1;
		}

		if (phase == 1 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (messages2 [0]), false, "", false);	
			global.GetComponent<scriptScreenEffects> ().CameraSticky ();
			timer = 1;
			phase = 2;
		}

		if (phase == 2 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			jasper.GetComponent<scriptNPC>().Move(5, "south");
			timer = 1;
			phase = 3;
		}

		if (phase == 3 && timer < 0) {
			// The first crowd member may be a plain scene object or a spawned clone, so the plain
			// name is tried first and the clone name second.
			npcs [0] = GameObject.Find ("npcRoughNeck2");
			npcs [1] = GameObject.Find ("npcCindy1(Clone)");
			npcs [2] = GameObject.Find ("npcWoman1(Clone)");

			if (npcs [0] == null) {
				npcs [0] = GameObject.Find ("npcRoughNeck2(Clone)");
			}
			npcs [0].GetComponent<scriptNPC> ().Move (6, "south");
			npcs [1].GetComponent<scriptNPC> ().Move (6, "south");
			npcs [2].GetComponent<scriptNPC> ().Move (6, "south");
			player.GetComponent<scriptOWPlayer> ().WalkTo (Vector3.down, 5);
			timer = 1.5f;
			phase = 4;
		}

		// Fade to black, and 3 s later every actor is placed at fixed coordinates while the screen
		// is dark, then faded back in.
		if (phase == 4 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
			timer = 3f;
			phase = 5;
		}

		if (phase == 5 && timer < 0) {
			npcs[0].transform.position = new Vector3 (111.5f, -5.5f, 0);
			npcs[1].transform.position = new Vector3 (111.5f, -6.5f, 0);
			npcs[2].transform.position = new Vector3 (110.5f, -4.5f, 0);

			player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3(110.5f, -5.5f, 0));

			global.GetComponent<scriptScreenEffects>().CameraReset();
			jasper.transform.position = new Vector3 (109.5f, -6.5f, 0);
			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
			phase = 6;
			timer = 1;
		}

		if (phase == 6 && timer < 0) {
			jasper.GetComponent<scriptNPC> ().Move (2, "south");
			jasperSonHold = Instantiate (jasperSon, player.transform.position + new Vector3 (-1, 4, 0), Quaternion.identity);
			global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.down, 4);
			timer = 2;
			phase = 7;
		}

		if (phase == 7 && timer < 0) {
			// sortingOrder 99 draws the spawned sprite above lower-ordered sprites in its sorting
			// layer.
			jasperSonHold.GetComponent<SpriteRenderer> ().sortingOrder = 99;
			jasper.GetComponent<scriptNPC> ().Move (1.5, "west");
			phase = 8;
			timer = 1;
		}

		if (phase == 8 && timer < 0) {
			jasperSonHold.GetComponent<scriptNPC> ().Move (6, "south");
			// From here the row boat follows the jasper object as it walks south in phase 9.
			boatHold.GetComponent<scriptRowBoatAnimated>().ToFollow = jasper;
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (messages3 [0]), false, "", false);	
			jasperLegs.GetComponent<SpriteRenderer> ().enabled = true;
			phase = 9;
			timer = 4;
		}

		if (phase == 9 && timer < 0) {
			global.GetComponent<scriptJukebox> ().Play ("Cave");
			boatHold.GetComponent<scriptRowBoatAnimated> ().ActivateAnimate (true);
			jasper.GetComponent<scriptNPC> ().Move (11, "south");
			global.GetComponent<scriptScreenEffects> ().CameraMove (new Vector3 (-0.2f, -0.8f, 0), 11);
			phase = 10;
			timer = 4;
		}

		if (phase == 10 && timer < 0) {
			boatHold.GetComponent<scriptRowBoatAnimated> ().ActivateAnimate (false);
			global.GetComponent<scriptScreenEffects> ().SetFog (true);
			timer = 1.5f;
			phase = 11;
		}

		if (phase == 11 && timer < 0) {
			darkEpheal.GetComponent<scriptDarkEpheal> ().TriggerFadeIn ();
			timer = 3;
			phase = 12;
		}

		if (phase == 12 && timer < 0) {
			darkEpheal.GetComponent<scriptDarkEpheal> ().Animate ();
			timer = 3;
			phase = 13;
		}

		// Phase 13 uses one 3 s countdown split into windows. Between 3 and 2.5 the boat shows
		// boatSmash. Between 2.5 and 2.2 the jasper object and boat are destroyed, and timer is
		// set to 2.2 so this window cannot fire again. Below 0 the blood appears.
		if (phase == 13 && timer < 3 && timer > 2.5) {
			boatHold.GetComponent<SpriteRenderer> ().sprite = boatSmash;
		}

		if (phase == 13 && timer < 2.5 && timer > 2.2) {
			Destroy (jasper);
			Destroy (boatHold);
			timer = 2.2f;
		}

		if (phase == 13 && timer < 0) {
			// The blood spawns 0.6 above darkEpheal with alpha 0, so it starts invisible.
			bloodHold = Instantiate (blood, darkEpheal.transform.position + new Vector3(0,0.6f,0), Quaternion.identity);
			Color alphaFade = bloodHold.GetComponent<SpriteRenderer> ().color;
			alphaFade.a = 0f;
			bloodHold.GetComponent<SpriteRenderer> ().color = alphaFade;
			timer = 8f;
			phase = 14;	
		}

		// Over the 8 s countdown the blood alpha goes 0 for the first 2 s, then 0.3 from 6 to 4,
		// 0.6 from 4 to 2 with fog turned off, and 1 from 2 to 0.
		if (phase == 14 && timer < 6 && timer > 4) {
			Color alphaFade = bloodHold.GetComponent<SpriteRenderer> ().color;
			alphaFade.a = 0.3f;
			bloodHold.GetComponent<SpriteRenderer> ().color = alphaFade;
		}

		if (phase == 14 && timer < 4 && timer > 2) {
			Color alphaFade = bloodHold.GetComponent<SpriteRenderer> ().color;
			alphaFade.a = 0.6f;
			bloodHold.GetComponent<SpriteRenderer> ().color = alphaFade;
			global.GetComponent<scriptScreenEffects> ().SetFog (false);
		}

		if (phase == 14 && timer < 2 && timer > 0) {
			Color alphaFade = bloodHold.GetComponent<SpriteRenderer> ().color;
			alphaFade.a = 1f;
			bloodHold.GetComponent<SpriteRenderer> ().color = alphaFade;
		}

		if (phase == 14 && timer < 0) {
			global.GetComponent<scriptScreenEffects> ().CameraMove (Vector3.up, 11);
			global.GetComponent<scriptUIHandler> ().ShowMessage (global.GetComponent<scriptNPCData> ().KeyToText (messages4 [0]), false, "Crowd", false);
			phase = 15;
		}

		if (phase == 15 && global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
			global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
			global.GetComponent<scriptJukebox> ().Play ("Overworld");
			timer = 2;
			phase = 16;
		}

		if (phase == 16 && timer < 0) {
			// Requires all three phase 3 lookups to have succeeded. Setting flag07JasperBeat below
			// is what makes Start skip this scene next time.
			Destroy (npcs [0].gameObject);
			Destroy (npcs [1].gameObject);
			Destroy (npcs [2].gameObject);

			Destroy (roughNeck.gameObject);
			Destroy (woman0.gameObject);
			Destroy (woman1.gameObject);
			Destroy (jasperSonHold.gameObject);


			global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
			player.GetComponent<scriptOWPlayer> ().Free ();

			GameObject mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
			global.GetComponent<scriptScreenEffects> ().CameraReset ();
			global.GetComponent<scriptScreenEffects> ().ResetEffects ();
			global.GetComponent<scriptEventBools> ().SetValue ("flag07JasperBeat", true);

			GameObject.FindGameObjectWithTag ("FollowMonster1").GetComponent<scriptFollowMonster> ().FadeIn ();
			Destroy (this.gameObject);
		}
	}
}
