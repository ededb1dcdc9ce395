/*
 * Plays one long scripted scene as a numbered state machine. RunStep(s) runs the body for step s:
 * it starts movements, dialogue, fades, music and map-layer changes, then sets the inherited
 * nextTrigger to "timer" (wait ctimer seconds) or "messageComplete" (wait for the shown message).
 * The scene runs from a confrontation with thugs, through a forced battle, a cave standoff, an
 * escape by flight and a night at a camp with a run of backdrop panels. It ends by healing the
 * team, returning the player and setting the flagBethMeet event flag. StartBattle is called only
 * from step 18, after which step is parked at 19 until CustomUpdate moves it to 20. CustomUpdate
 * also slides two objects by step range, and OnGUI draws a portrait during step 14 only.
 */
using UnityEngine;
using UnityEngine.UI;

public class script17CutSceneThugBar : classCutscene {

	/// <summary>
	/// Each dialogueN array holds text keys that RunStep passes through scriptNPCData.KeyToText.
	/// Only element 0 of dialogue through dialogue15 is read, so each array needs at least one
	/// entry or its step throws.
	/// </summary>
	public string[] dialogue;
	public string[] dialogue2;
	public string[] dialogue3;
	public string[] dialogue4;
	public string[] dialogue5;
	public string[] dialogue6;
	public string[] dialogue7;
	public string[] dialogue8;
	public string[] dialogue9;
	public string[] dialogue10;
	public string[] dialogue11;
	public string[] dialogue12;
	public string[] dialogue13;
	public string[] dialogue14;
	public string[] dialogue15;
	/// <summary>
	/// Read at indices 0 to 14 across steps 66 to 99, so it needs at least 15 keys. The entries are
	/// shown in array order.
	/// </summary>
	public string[] dialogueCamp;
	public GameObject[] barNPC;
	public Sprite[] davidDive;
	/// <summary>
	/// Step 57 switches Omozon to element 1 and step 58 switches it back to element 0, so both
	/// entries must exist.
	/// </summary>
	public Sprite[] omozonSprites;
	public GameObject campfirePlaceholder;
	/// <summary>
	/// Set as Beth's sprite at step 38 just before her "float" animation starts. The shock sprites
	/// below are applied the same way at step 58.
	/// </summary>
	public Sprite snapBeth;
	public Sprite shockBant;
	public Sprite shockBeth;
	/// <summary>
	/// Shown at step 64 and used as the camp anchor: the player, davidHold and the alert popups are
	/// placed relative to its position. It is destroyed at step 102.
	/// </summary>
	public GameObject campOmozon;
	public Sprite bethTamerSpr;
	/// <summary>
	/// Drawn by OnGUI only while step is 14.
	/// </summary>
	public Sprite bethFacePopup;
	/// <summary>
	/// Level handed to GenerateEnemy when StartBattle builds the forced opponent.
	/// </summary>
	public int bantLv;
	public Sprite[] battleBG;
	public GameObject battleTransition;
	/// <summary>
	/// Copied onto the player's songToPlay in StartBattle before the transition is spawned.
	/// </summary>
	public string songToPlay;
	public GameObject alertPopup;

	public GameObject thug1;
	public GameObject thug2;
	/// <summary>
	/// Used two ways: as the template cloned into davidHold at step 7, and directly as the
	/// cave-scene character that is positioned, animated and finally destroyed at step 61.
	/// </summary>
	public GameObject david;
	public GameObject banner;
	public GameObject crossWoman;
	/// <summary>
	/// Clone of david made at step 7 and reused in the street, at the camp and on waking. It is
	/// hidden at step 85, shown again at step 98 and destroyed at step 102.
	/// </summary>
	private GameObject davidHold;
	public GameObject bant;
	public GameObject shadowBant;
	public GameObject beth;
	public GameObject thug;
	/// <summary>
	/// Two extra thugs cloned from thug at step 12. Steps 13 through 40 index both entries, so they
	/// depend on step 12 having run.
	/// </summary>
	private GameObject[] thugHold;
	/// <summary>
	/// Shown at step 79 above the camp scene and destroyed at step 85.
	/// </summary>
	public GameObject davidFrame;
	/// <summary>
	/// Panel for the backdrop run: shown at 88, hidden at 91, given dreamBG[1] at 93, tinted black
	/// at 95 and destroyed at 98.
	/// </summary>
	public GameObject bgPanel;
    public GameObject floatEgg;
    /// <summary>
    /// Only element 1 is read, at step 93.
    /// </summary>
    public Sprite[] dreamBG;

	/// <summary>
	/// Every entry is activated in one loop at step 61.
	/// </summary>
	public GameObject[] explosions;

	/// <summary>
	/// Activated at step 61. The camera first jumps to it and then follows it through steps 62 and
	/// 63, while CustomUpdate slides it downward.
	/// </summary>
	public GameObject omozonFlight;
	public GameObject omozonFlightPlayer;
	public GameObject playerSprite;
	/// <summary>
	/// Enabled at step 56. During steps 57 to 59 CustomUpdate pulls it toward a point three units
	/// left of david.
	/// </summary>
	public GameObject omozon;
	/// <summary>
	/// Both ropes are shown at step 22. playerRope is hidden again at steps 64 and 101.
	/// </summary>
	public GameObject playerRope;
	public GameObject davidRope;

	/// <summary>
	/// Entries 0 and 1 are enabled at step 47. Step 50 hides entry 1, and step 58 hides both.
	/// </summary>
	public GameObject[] slashMarks;
	public GameObject sparkField;

	public AudioClip sndPunch;
	/// <summary>
	/// These clips are loaded into this object's AudioSource at steps 56 to 58, after step 55 has
	/// set its volume.
	/// </summary>
	public AudioClip sndOmozonEnter;
	public AudioClip sndOmozonSparkRay;
	public AudioClip sndExplosion;

	/// <summary>
	/// Both bags are shown at step 85. David's bag is hidden at step 98, and both are destroyed at
	/// step 102.
	/// </summary>
	public GameObject sleepingBag;
	public GameObject sleepingBagDavid;

	private float screenTruePixelWidth; // The numerical width of the screen at its true pixel size.
	private float screenTruePixelHeight; // The numerical height of the screen at its true pixel size.

	/// <summary>
	/// Countdown armed to 5 at step 18. CustomUpdate lowers it every call but reads it only while
	/// step is 19, so it gives the battle at least five seconds before the return check.
	/// </summary>
	private float miscTimer;

	/// <summary>
	/// Step 19 has no case: it is a waiting state that CustomUpdate ends by setting step to 20.
	/// </summary>
	public override void RunStep(int s) {
		switch (s) {
		case 0:
			// Caches the screen sizes that GetDrawRatioWidth and GetDrawRatioHeight divide by.
			// This must run before step 14, when OnGUI first uses them.
			screenTruePixelHeight = global.GetComponent<scriptUIHandler>().screenTruePixelHeight;
			screenTruePixelWidth = global.GetComponent<scriptUIHandler>().screenTruePixelWidth;
			global.GetComponent<scriptJukebox>().Play("ThugTheme");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "test", false);
			nextTrigger = "messageComplete";
			ctimer = 0;

			break;
		case 1:
			Debug.Log("Sending look command");
			thug1.GetComponent<scriptNPC>().FaceDirection(2);
			thug2.GetComponent<scriptNPC>().FaceDirection(2);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "test", false);
			ctimer = 0;
			nextTrigger = "messageComplete";
			break;
		case 2:
			thug1.GetComponent<scriptNPC>().Move(1, "east");
			thug2.GetComponent<scriptNPC>().Move(1, "east");
			ctimer = .8f;
			nextTrigger = "timer";
			break;
		case 3:
			thug1.GetComponent<scriptNPC>().Move(3, "south");
			thug2.GetComponent<scriptNPC>().Move(3, "south");
			ctimer = .1f;
			nextTrigger = "timer";
			break;
		case 4:
			// The fade runs while the player walks three down. Step 5 swaps the map under the
			// black screen 0.6 seconds later.
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 3);
			ctimer = .6f;
			nextTrigger = "timer";
			break;
		case 5:
			// The world loader and the object layer handler are switched to layer 0 together so
			// terrain and objects stay on the same layer.
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, true);
			global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
			crossWoman.GetComponent<scriptNPCClass>().SetLive(false);
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			ctimer = 1;
			nextTrigger = "timer";
			break;
		case 6:
			// After the swap, the player is placed at (202.5, 104.5) and the thugs at x 203.5.
			// thug2 is level with the player at y 104.5, and thug1 is one row up at 105.5.
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(202.5f, 104.5f, 0));
			thug1.GetComponent<scriptNPC>().SetLive(true);
			thug2.GetComponent<scriptNPC>().SetLive(true);
			thug1.transform.position = new Vector3(203.5f, 105.5f, 0);
			thug2.transform.position = new Vector3(203.5f, 104.5f, 0);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			ctimer = .25f;
			nextTrigger = "timer";
			break;
		case 7:
			// Player and both thugs all move 22 west, which keeps the step-6 formation. The David
			// clone appears at x 178.5, which is 24 left of the player's x at step 6.
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 22);
			thug1.GetComponent<scriptNPC>().Move(22, "west");
			thug2.GetComponent<scriptNPC>().Move(22, "west");
			davidHold = Object.Instantiate(david, new Vector3(178.5f, 105.5f, 0), Quaternion.identity) as GameObject;
			ctimer = 5.5f;
			nextTrigger = "timer";
			break;
		case 8:
			global.GetComponent<scriptJukebox>().Play("DavidTheme");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue3[0]), false, "David", false);
			nextTrigger = "messageComplete";
			break;
		case 9:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue4[0]), false, "Thug", false);
			nextTrigger = "messageComplete";
			break;
		case 10:
			davidHold.GetComponent<scriptNPCClass>().Move (2, "east");
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
			ctimer = 1;
			nextTrigger = "timer";
			break;
		case 11:
			player.GetComponent<scriptOWPlayer>().FaceDirection(0);
			thug1.GetComponent<scriptNPC>().Tackle("west");
			ctimer = .2f;
			nextTrigger = "timer";
			break;
		case 12:
			global.GetComponent<scriptJukebox>().Play("ThugTheme");
			// The two new thugs are cloned 8 and 7 units east of thug1, the second one unit lower.
			// Step 13 then walks them 5 west.
			davidHold.GetComponent<scriptNPCClass>().Float(1, "west");
			thugHold = new GameObject[2];
			thugHold[0] = Object.Instantiate(thug, thug1.transform.position + new Vector3(8, 0, 0), Quaternion.identity) as GameObject;
			thugHold[1] = Object.Instantiate(thug, thug1.transform.position + new Vector3(7, -1, 0), Quaternion.identity) as GameObject;
			ctimer = 2;
			nextTrigger = "timer";
			break;
		case 13:
			ctimer = 2.2f;
			thugHold[0].GetComponent<scriptNPC>().Move (5, "west");
			thugHold[1].GetComponent<scriptNPC>().Move(5, "west");
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);
			nextTrigger = "timer";
			break;
		case 14:
			beth.GetComponent<scriptNPCClassBeth>().SetLive(true);
			bant.GetComponent<scriptNPCClassBant>().SetLive(true);
			// Beth is placed eight units left of the player and one up, and shadowBant eight left
			// on the player's row. Beth then walks 3 east while the camera shifts left.
			beth.transform.position = player.transform.position + new Vector3(-8f, 1, 0);
			shadowBant.SetActive(true);
			shadowBant.transform.position = player.transform.position + new Vector3(-8, 0, 0);
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 1);
			beth.GetComponent<scriptNPCClassBeth>().Move(3, "east");
			player.GetComponent<scriptOWPlayer>().FaceDirection(3);
			david.GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 5;
			nextTrigger = "timer";
			break;
		case 15:
			bant.GetComponent<scriptNPCClassBant>().Move(1, "east");
			ctimer = 4;
			nextTrigger = "timer";
			break;
		case 16:
			shadowBant.GetComponent<scriptNPCClassBant>().SetAnim("Aux2");
			global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 2.5f);
			global.GetComponent<scriptJukebox>().PlaySFX("sfxBantRoar");
			ctimer = 1;
			nextTrigger = "timer";
			break;
		case 17:
			bant.GetComponent<scriptNPCClassBant>().SetAnim("faceRight");
			ctimer = 1;
			nextTrigger = "timer";
			break;
		case 18:
			// nextTrigger is cleared and step is set to 19, which has no case. CustomUpdate moves
			// step to 20 once miscTimer has run down from 5 and no object tagged BattleScreen
			// remains.
			StartBattle();
			step = 19;
			miscTimer = 5f;
			nextTrigger = "";
			break;
		// A four-second pause after CustomUpdate's fade back from the battle.
		case 20:
			ctimer = 4;
			nextTrigger = "timer";
			break;
		case 21:
			ctimer = 4;
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			break;
		case 22:
			// Rebuilds the cave under the black screen from step 21. The player is moved to
			// (194.5, 129.5) with z kept, the map goes to layer -1 and david is placed one below
			// the player.
			playerRope.SetActive(true);
			davidRope.SetActive(true);
			Destroy(shadowBant.gameObject);
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(194.5f, 129.5f, player.transform.position.z));
			player.GetComponent<scriptOWPlayer>().FaceDirection(3);
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, true);
			global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
			david.transform.position = player.transform.position + new Vector3(0, -1, 0);
			david.GetComponent<scriptNPCClass>().FaceDirection(3);
			global.GetComponent<scriptScreenEffects>().CameraSticky();
			global.GetComponent<scriptScreenEffects>().CameraJump(player.transform.position);
			beth.GetComponent<scriptNPCClassBeth>().FaceDirection(3);
			beth.transform.localPosition = new Vector3(-26f, 21.8f, 0);
			bant.transform.localPosition = new Vector3(-32.6f, 22.2f, 0);
			// Thugs sit at the four corners around Beth: (2,2), (-2,2), (2,-2) and (-1,-2). The
			// upper pair gets direction code 2 and the lower pair code 0.
			thug1.transform.position = beth.transform.position + new Vector3(2, 2, 0);
			thug2.transform.position = beth.transform.position + new Vector3(-2, 2, 0);
			thugHold[0].transform.position = beth.transform.position + new Vector3(2, -2, 0);
			thugHold[1].transform.position = beth.transform.position + new Vector3(-1, -2, 0);
			thug1.GetComponent<scriptNPC>().FaceDirection(2); 
			thug2.GetComponent<scriptNPC>().FaceDirection(2);
			thugHold[0].GetComponent<scriptNPC>().FaceDirection(0); 
			thugHold[1].GetComponent<scriptNPC>().FaceDirection(0);
			david.GetComponent<scriptNPCClass>().SetLive(true);
			thug1.GetComponent<scriptNPC>().SetLive(true);
			thug2.GetComponent<scriptNPC>().SetLive(true);
			thugHold[1].GetComponent<scriptNPC>().SetLive(true);
			thugHold[0].GetComponent<scriptNPC>().SetLive(true);
			beth.GetComponent<scriptNPCClassBeth>().SetLive(true);
			bant.GetComponent<scriptNPCClassBant>().SetLive(true);
			global.GetComponent<scriptJukebox>().Play("Cave");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue5[0]), false, "Thug", false);
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 3);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			// FindGameObjectWithTag returns null when no object has this tag, so this step needs
			// an object tagged FollowMonster1 in the scene or it throws.
			GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeOut();
			nextTrigger = "messageComplete";
			break;
		case 23:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
			global.GetComponent<scriptJukebox>().Play("BethTheme");
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 24:
			Debug.Log("Sending command to Beth to walk");
			beth.GetComponent<scriptNPCClass>().Move(1, "east");
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 25:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue6[0]), false, "David", false);
			nextTrigger = "messageComplete";
			david.GetComponent<scriptNPCClass>().Struggle(1);
			break;
		case 26:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue7[0]), false, "David", false);
			nextTrigger = "timer";
			break;
		case 27:
			beth.GetComponent<scriptNPCClassBeth>().Move(2, "east");
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 28:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue8[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 29:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue9[0]), false, "David", false);
			nextTrigger = "messageComplete";
			break;
		case 30:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue10[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 31:
			beth.GetComponent<scriptNPCClassBeth>().Move(1, "west");
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 32:
			// All four thugs hop. Step 33 then restores the same facing codes that step 22 set.
			thug1.GetComponent<scriptNPC>().Hop();
            thug2.GetComponent<scriptNPC>().Hop();
			thugHold[0].GetComponent<scriptNPC>().Hop();
			thugHold[1].GetComponent<scriptNPC>().Hop();
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 33:
			thug1.GetComponent<scriptNPC>().FaceDirection(2); 
			thug2.GetComponent<scriptNPC>().FaceDirection(2);
			thugHold[0].GetComponent<scriptNPC>().FaceDirection(0); 
			thugHold[1].GetComponent<scriptNPC>().FaceDirection(0);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue11[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 34:
			beth.GetComponent<scriptNPCClassBeth>().Move(1, "east");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue12[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 35:
			beth.GetComponent<scriptNPCClassBeth>().Move(1, "east");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue13[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 36:
			beth.GetComponent<scriptNPCClassBeth>().Move(3, "west");
			nextTrigger = "timer";
			ctimer = .8f;
			break;
		case 37:
			beth.GetComponent<scriptNPCClassBeth>().Move(2, "north");
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 38:
			beth.GetComponent<scriptNPCClassBeth>().FaceDirection(2);
			// The sprite is swapped before SetAnim("float") so the float plays on the new sprite.
			beth.GetComponent<SpriteRenderer>().sprite = snapBeth;
			beth.GetComponent<scriptNPCClassBeth>().SetAnim("float");
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 39:
			// Steps 39 and 40 both shake the screen. The upper thugs step south and the lower
			// thugs step north, then all four move 8 west.
			global.GetComponent<scriptScreenEffects>().ScreenShake(.2f, 3);
			thug1.GetComponent<scriptNPC>().Move(1, "south");
			thug2.GetComponent<scriptNPC>().Move(1, "south");
			thugHold[0].GetComponent<scriptNPC>().Move(1, "north");
			thugHold[1].GetComponent<scriptNPC>().Move(1, "north");
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 40:
			global.GetComponent<scriptScreenEffects>().ScreenShake(.2f, 3);
			thug1.GetComponent<scriptNPC>().Move(8, "west");
			thug2.GetComponent<scriptNPC>().Move(8, "west");
			thugHold[0].GetComponent<scriptNPC>().Move(8, "west");
			thugHold[1].GetComponent<scriptNPC>().Move(8, "west");
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 41:
			bant.GetComponent<scriptNPCClassBant>().Move(7, "east");
			nextTrigger = "timer";
			ctimer = 3;
			break;
		case 42:
			break;
		case 43:
			break;
		case 44:
			// Beth whips, then after 0.3 seconds step 45 has Bant whip.
			beth.GetComponent<scriptNPCClassBeth>().Whip();
			nextTrigger = "timer";
			ctimer = .3f;
			break;
		case 45:
			bant.GetComponent<scriptNPCClassBant>().Whip();
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 46:
			beth.GetComponent<scriptNPCClassBeth>().SetAnim("faceDown");
			bant.GetComponent<scriptNPCClassBant>().Run(2.5f, "east");
			nextTrigger = "timer";
			ctimer = 1.5f;
			break;
		case 47:
			beth.GetComponent<scriptNPCClassBeth>().SetAnim("faceRight");
			// Bant slashes east while both slash marks appear and david and the player struggle.
			// Steps 48 to 53 keep the struggle going.
			bant.GetComponent<scriptNPCClassBant>().Slash("east", 4f);
			david.GetComponent<scriptNPCClass>().Struggle(5);
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			slashMarks[0].GetComponent<SpriteRenderer>().enabled = true;
			slashMarks[1].GetComponent<SpriteRenderer>().enabled = true;
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 48:
			david.GetComponent<scriptNPCClass>().Struggle(5);
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue14[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 49:
			david.GetComponent<scriptNPCClass>().Struggle(5);
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue15[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 50:
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			slashMarks[1].GetComponent<SpriteRenderer>().enabled = false;
			// Steps 50 to 53 alternate a one-unit south float of david with 0.2-second gaps.
			david.GetComponent<scriptNPCClass>().Float(1, "south");
			nextTrigger = "timer";
			ctimer = .2f;
			break;
		case 51:
			nextTrigger = "timer";
			ctimer = .2f;
			break;
		case 52:
			david.GetComponent<scriptNPCClass>().Float(1, "south");
			nextTrigger = "timer";
			ctimer = .2f;
			break;
		case 53:
			nextTrigger = "timer";
			ctimer = .2f;
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			break;
		case 54:
			david.GetComponent<scriptNPCClass>().SetAnim("Aux1");
			global.GetComponent<scriptJukebox>().PlaySFX("sfxWhistle");
			nextTrigger = "timer";
			ctimer = .1f;
			break;
		case 55:
			// This object's own AudioSource is capped at the jukebox's audio limit before its
			// first play. Steps 56 to 58 reuse that volume with other clips.
			GetComponent<AudioSource>().volume = global.GetComponent<scriptJukebox>().GetAudioLimit();
			GetComponent<AudioSource>().Play();
			nextTrigger = "timer";
			ctimer = 3;
			break;
		case 56:
			player.GetComponent<scriptOWPlayer>().Struggle(5);
			GetComponent<AudioSource>().Play();
			nextTrigger = "timer";
			GetComponent<AudioSource>().clip = sndOmozonEnter;
			GetComponent<AudioSource>().Play();
			omozon.GetComponent<SpriteRenderer>().enabled = true;
			// Omozon is revealed at this local position. From step 57 CustomUpdate moves it at 5
			// units per second toward a point three left of david.
			omozon.transform.localPosition = new Vector3(-24.1f, 14.2f, 0);
			ctimer = 3;
			break;
		case 57:
			GetComponent<AudioSource>().Play();
			nextTrigger = "timer";
			GetComponent<AudioSource>().clip = sndOmozonSparkRay;
			omozon.GetComponent<SpriteRenderer>().sprite = omozonSprites[1];
			GetComponent<AudioSource>().Play();
			ctimer = 3;
			break;
		case 58:
			slashMarks[1].GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<AudioSource>().Play();
			omozon.GetComponent<SpriteRenderer>().sprite = omozonSprites[0];
			// The spark field shows, and Bant and Beth both switch to shock sprites with the
			// "float" animation.
			sparkField.SetActive(true);
			bant.GetComponent<SpriteRenderer>().sprite = shockBant;
			bant.GetComponent<scriptNPCClassBant>().SetAnim("float");
			beth.GetComponent<SpriteRenderer>().sprite = shockBeth;
			beth.GetComponent<scriptNPCClassBeth>().SetAnim("float");
			nextTrigger = "timer";
			slashMarks[0].GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<AudioSource>().clip = sndOmozonSparkRay;
			GetComponent<AudioSource>().Play();
			ctimer = 3;
			break;
		case 59:
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 60:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			player.GetComponent<scriptOWPlayer>().FaceDirection(2);
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 61:
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			global.GetComponent<scriptJukebox>().Play("DavidTheme");
			omozonFlight.SetActive(true);
			// Copies the player's current sprite and its "_Palette" texture so the rider on the
			// flight matches the player's look.
			omozonFlightPlayer.GetComponent<SpriteRenderer>().sprite = playerSprite.GetComponent<SpriteRenderer>().sprite;
			omozonFlightPlayer.GetComponent<Renderer>().material.SetTexture("_Palette", playerSprite.GetComponent<Renderer>().material.GetTexture("_Palette"));
			for (int i = 0; i < explosions.Length; i++) {
				explosions[i].gameObject.SetActive(true);
			}
			// Player and camera move to the flight object, with the camera 10 units back on z, and
			// the map returns to layer 0. david is destroyed here, so from now on only davidHold
			// stands for him.
			player.GetComponent<scriptOWPlayer>().JumpTo(omozonFlight.transform.position);
			global.GetComponent<scriptScreenEffects>().CameraJump(omozonFlight.transform.position + new Vector3(0, 0, -10));
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, true);
			global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			Destroy(david);
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 62:
			global.GetComponent<scriptScreenEffects>().CameraReset();
			// The camera follows omozonFlight until step 64 sets toFollow to null, and step 101
			// points it back at the player.
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<scriptCamFollowPlayer>().toFollow = omozonFlight;
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 63:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 64:
			// Sets up the camp: the player three left of campOmozon facing direction 1, and
			// davidHold one left of it facing 3.
			player.GetComponent<scriptOWPlayer>().JumpTo(campOmozon.transform.position + new Vector3(-3, 0, 0));
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);
			playerRope.SetActive(false);
			davidHold.transform.position = campOmozon.transform.position + new Vector3(-1, 0, 0);
			campOmozon.SetActive(true);
			davidHold.GetComponent<scriptNPCClass>().FaceDirection(3);
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<scriptCamFollowPlayer>().toFollow = null;
			global.GetComponent<scriptScreenEffects>().CameraReset();
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 65:
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 1;
			break;
		case 66:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[0]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 67:
			// Alert popup spawned one unit above campOmozon.
			Instantiate(alertPopup, campOmozon.transform.position + Vector3.up, Quaternion.identity);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[1]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 68:
			// davidHold turns to direction 1 here and back to 3 at step 70.
			davidHold.GetComponent<scriptNPCClass>().FaceDirection(1);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[2]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 69:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[3]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 70:
			davidHold.GetComponent<scriptNPCClass>().FaceDirection(3);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[4]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 71:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[5]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 72:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[6]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 73:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[7]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 74:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[8]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 75:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[9]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 76:
			ctimer = 2;
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			break;
		case 78:
			ctimer = 4;
			nextTrigger = "timer";
			break;
		case 79:
			ctimer = 2;
			// Music stays muted from here until step 102 unmutes it.
			global.GetComponent<scriptJukebox>().Mute(true);
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			davidFrame.SetActive(true);
			davidFrame.transform.position = player.transform.position;
			// A sorting order of 200 draws the frame above sprites with a lower order in the same
			// sorting layer.
			davidFrame.GetComponent<SpriteRenderer>().sortingOrder = 200;
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			break;
		case 80:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[10]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 81:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[11]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 82:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[12]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 83:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[13]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 84:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();		
			nextTrigger = "timer";
			ctimer = 6;
			break;
		case 85:
			// Under the six-second black from step 84, davidHold is hidden and the two sleeping
			// bags are shown.
			davidHold.SetActive(false);
			Destroy(davidFrame.gameObject);
			sleepingBag.SetActive(true);
			sleepingBagDavid.SetActive(true);
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 86:
			// Popups appear over both campOmozon and the player, and both turn to direction 0.
			Instantiate(alertPopup, campOmozon.transform.position + Vector3.up, Quaternion.identity);
			Instantiate(alertPopup, player.transform.position + Vector3.up, Quaternion.identity);
			campOmozon.GetComponent<scriptNPC>().FaceDirection(0);
			player.GetComponent<scriptOWPlayer>().FaceDirection(0);
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 87:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			ctimer = 2;
			nextTrigger = "timer";
			break;
		case 88:
			global.GetComponent<scriptDayNightCycle>().MakeDay();
			bgPanel.SetActive(true);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 4;
			break;
		case 89:
			ctimer = 10;
			nextTrigger = "timer";
			break;
		case 90:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			ctimer = 4;
			nextTrigger = "timer";
			break;
		case 91:
			// The player is placed two units below floatEgg before it is shown and the fade lifts.
			player.GetComponent<scriptOWPlayer>().JumpTo(floatEgg.transform.position + new Vector3(0, -2, 0));
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			bgPanel.SetActive(false);
			floatEgg.SetActive(true);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			ctimer = 6;
			nextTrigger = "timer";
			break;
		case 92:
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
			ctimer = 6;
			nextTrigger = "timer";
			break;
		case 93:
            global.GetComponent<scriptDayNightCycle>().MakeDay();
			bgPanel.GetComponent<SpriteRenderer>().sprite = dreamBG[1];
			bgPanel.SetActive(true);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			ctimer = 6;
			nextTrigger = "timer";
			break;
		case 94:
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
			ctimer = 6;
			nextTrigger = "timer";
			break;
		case 95:
            // The panel is tinted black, and a message with an empty speaker name is shown over
            // it.
            bgPanel.GetComponent<SpriteRenderer>().color = Color.black;
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001037"), false, "", false);
			nextTrigger = "messageComplete";
			break;
		case 96:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			ctimer = 6;
			nextTrigger = "timer";
			break;
		case 97:
			break;
		case 98:
			global.GetComponent<scriptDayNightCycle>().MakeDay();
			// On waking, David's bag is hidden, davidHold is shown again, the backdrop panel is
			// destroyed and the player is placed two left of davidHold.
			sleepingBagDavid.SetActive(false);
			davidHold.SetActive(true);
			Destroy(bgPanel.gameObject);
			player.GetComponent<scriptOWPlayer>().JumpTo(davidHold.transform.position + new Vector3(-2, 0, 0));
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 99:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogueCamp[14]), false, "Beth", false);
			nextTrigger = "messageComplete";
			break;
		case 100:
			global.GetComponent<scriptScreenEffects>().FadeToBlack();
			nextTrigger = "timer";
			ctimer = 3;
			break;
		case 101:
			global.GetComponent<scriptScreenEffects>().CameraReset();
			// The camera follows the player again and the team is healed. The player returns to x
			// 178.5, the same x where davidHold was spawned at step 7.
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<scriptCamFollowPlayer>().toFollow = player;
			global.GetComponent<scriptMonsters>().HealTeam();
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(178.5f, 104.5f, 0));
			playerRope.SetActive(false);
			global.GetComponent<scriptScreenEffects>().CameraReset();
			// destroyAlso is inherited and needs at least one entry here.
			Destroy(destroyAlso[0]);
			nextTrigger = "timer";
			ctimer = 2;
			break;
		case 102:
			// Last case: it resumes the day-night cycle, destroys the camp objects, unmutes and
			// plays the overworld music, and sets flagBethMeet.
			global.GetComponent<scriptDayNightCycle>().MakeActive();
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);
			Destroy(davidHold.gameObject);
			Destroy(campOmozon.gameObject);
			Destroy(floatEgg.gameObject);
			Destroy(sleepingBag.gameObject);
			Destroy(sleepingBagDavid.gameObject);
			global.GetComponent<scriptJukebox>().Mute(false);
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			global.GetComponent<scriptJukebox>().Play("Overworld");
			global.GetComponent<scriptEventBools>().SetValue("flagBethMeet", true);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001038"), true, "", false);
			break;
		}
	}

	/// <summary>
	/// Builds a one-row, 26-column enemy table from GenerateEnemy(906, bantLv, "") and hands it to
	/// the player. It then spawns battleTransition with fleeing, taming and warping to safety
	/// turned off. The copy loop runs over the generated array's length, so more than 26 entries
	/// throws IndexOutOfRangeException and fewer leave the trailing cells null.
	/// </summary>
	void StartBattle() {
		string[,] enemyData1 = new string[1, 26];
		string[] slimeData = global.GetComponent<scriptMonsters>().GenerateEnemy(906, bantLv, "");
		for (int i = 0; i < slimeData.Length; i++) {
			enemyData1[0, i] = slimeData[i];
		}
		player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(enemyData1);
		player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
		// The Vector2 converts to a Vector3 with z 0, two units left of and one above the player.
		GameObject battle = Object.Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
		battle.GetComponent<scriptBattleTransition>().warpToSafety = false;
		battle.GetComponent<scriptBattleTransition>().canFlee = false;
		battle.GetComponent<scriptBattleTransition>().tamerImage = bethTamerSpr;
		battle.GetComponent<scriptBattleTransition>().backdrop = battleBG;
		battle.GetComponent<scriptBattleTransition>().canTame = false;
		battle.GetComponent<scriptBattleTransition>().tamerMsg = global.GetComponent<scriptNPCData>().KeyToText("?001036");
	}

	public float GetDrawRatioWidth(float i) { // Gets the ratio needed to draw the image at its true pixel size.
		// Divides by the width cached in step 0. With a true width of 320 and i = 128 it returns
		// 0.4, which OnGUI scales by Screen.width. Before step 0 the divisor is 0 and the result
		// is infinity or NaN.
		return i / screenTruePixelWidth;
	}

	public float GetDrawRatioHeight(float i) { // Gets the ratio needed to draw the image at its true pixel size.
		return i / screenTruePixelHeight;
	}

	void OnGUI() {
		if (step == 14) {
			// The portrait is drawn at the left edge, 65% down the screen, at twice its true pixel
			// size. For a 64x64 texture, a true size of 320x180 and a 1280x720 screen, the rect is
			// 128/320·1280 = 512 wide and 128/180·720 = 512 high.
			GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * 0.65f, GetDrawRatioWidth(bethFacePopup.texture.width * 2) * Screen.width, GetDrawRatioHeight(bethFacePopup.texture.height * 2) * Screen.height), bethFacePopup.texture);
		}
	}

	public override void CustomUpdate() {
		miscTimer -= Time.deltaTime;
		// The tag lookup repeats every call while step is 19, until the timer has expired and the
		// battle screen is gone.
		if (step == 19 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null) {
			global.GetComponent<scriptDayNightCycle>().MakeNight();
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			step = 20;
		} 
		if (step > 56 && step < 60) {
			// MoveTowards stops at the target rather than overshooting, so Omozon settles three
			// units left of david. This runs only in steps 57 to 59, before david is destroyed at
			// step 61.
			omozon.transform.position = Vector3.MoveTowards(omozon.transform.position, david.transform.position + new Vector3(-3, 0, 0), 5 * Time.deltaTime);
		}
		if (step > 61 && step < 64) {
            // The target is always 5 below the current position, so the object never arrives and
            // moves down at a steady 5 units per second, about 0.083 per frame at 60 fps.
            omozonFlight.transform.position = Vector3.MoveTowards(omozonFlight.transform.position, omozonFlight.transform.position + new Vector3(0, -5, 0), 5 * Time.deltaTime);
		}
	}	
}
