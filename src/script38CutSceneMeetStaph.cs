/*
 * Plays a scripted overworld meeting with the NPC held in staph, one step per RunStep call. Each
 * step halts, moves or turns the player, camera and staph, or shows a dialogue line, then sets
 * nextTrigger to "timer" with a ctimer delay or to "messageComplete". Dialogue comes from keys in
 * the dialogue array, converted to text by scriptNPCData on the global object. The final steps
 * destroy staph, return the camera, free the player and record the meeting in scriptEventBools.
 */
using UnityEngine;

public class script38CutSceneMeetStaph : classCutscene {

	public GameObject staph;
	/// <summary>
	/// Keys are read at indices 0 through 5, so the array needs at least six entries or a message
	/// step throws IndexOutOfRangeException.
	/// </summary>
	public string[] dialogue;
	public GameObject surprisePopup;

	public script38CutSceneMeetStaph() { }
	/// <summary>
	/// Handles steps 0 through 24 only; any other value of s matches no case and changes nothing,
	/// leaving nextTrigger and ctimer as they were.
	/// </summary>
	public override void RunStep(int s) {
		switch(s) {
		case 0:
			//actors preface
			player.GetComponent<scriptOWPlayer>().Halt();

			nextTrigger = "timer";
			ctimer = 0.4f;
			break;

		case 1:
			// Halt is called again here after step 0's short 0.4 delay, so the player is still
			// held when the camera starts to move.
			player.GetComponent<scriptOWPlayer>().Halt();
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);

			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 2:
			//Staph emote
			staph.GetComponent<scriptNPCClass>().FaceDirection(2);
			Instantiate(surprisePopup, staph.transform.position, Quaternion.identity);

			nextTrigger = "timer";
			ctimer = 2;
			break;

		case 3:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);

			// No ctimer is set on message steps, because the cutscene waits for the message to
			// finish instead of a delay.
			nextTrigger = "messageComplete";
			break;

		case 4:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
			// The camera and the player are sent up together, and the 1.8 delay holds the next
			// step while both are moving.
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);


			nextTrigger = "timer";
			ctimer = 1.8f;
			break;


		case 5:
			staph.GetComponent<scriptNPCClass>().FaceDirection(1);
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);

			nextTrigger = "timer";
			ctimer = 4;
			break;


		case 6:
			staph.GetComponent<scriptNPCClass>().Move(1, "south");
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);

			nextTrigger = "timer";
			ctimer = 0.8f;
			break;

		case 7:
			global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, -1, 0), 3);
			staph.GetComponent<scriptNPCClass>().Move(1, "south");
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);

			nextTrigger = "timer";
			ctimer = 0.6f;
			break;

		case 8:
			// Staph and the player are moved in matching directions through steps 6 to 9, so they
			// travel side by side; each delay matches the length of that step's moves.
			staph.GetComponent<scriptNPCClass>().Move(2, "west");
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 3);

			nextTrigger = "timer";
			ctimer = 1.2f;
			break;

		case 9:
			staph.GetComponent<scriptNPCClass>().Move(1, "south");
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);

			nextTrigger = "timer";
			ctimer = 0.6f;
			break;


		case 10:
			staph.GetComponent<scriptNPCClass>().FaceDirection(3);
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);

			nextTrigger = "timer";
			ctimer = 0.2f;
			break;

		case 11:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);

			nextTrigger = "messageComplete";
			break;

		case 12:
			//Thoughtish pause
			nextTrigger = "timer";
			ctimer = 1;
			break;

		case 13:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);

			nextTrigger = "messageComplete";
			break;

		case 14:
			//Thoughtish pause
			nextTrigger = "timer";
			ctimer = 1;
			break;

		case 15:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);

			nextTrigger = "messageComplete";
			break;

		case 16:
			//Thoughtish pause
			nextTrigger = "timer";
			ctimer = 1;
			break;

		case 17:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);

			nextTrigger = "messageComplete";
			break;

		case 18:
			//Staph moves back to the right a bit
			staph.GetComponent<scriptNPCClass>().Move(1, "east");

			nextTrigger = "timer";
			ctimer = 1;
			break;


		case 19:
			staph.GetComponent<scriptNPCClass>().FaceDirection(3);
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);

			nextTrigger = "timer";
			ctimer = 0.2f;
			break;

		case 20:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);

			nextTrigger = "messageComplete";
			break;

		case 21:
			//Staph moves back a bit
			staph.GetComponent<scriptNPCClass>().Move(2, "south");

			nextTrigger = "timer";
			ctimer = 1;
			break;

		case 22:
			//Staph leaves the scene
			Destroy(staph.gameObject);

			global.GetComponent<scriptScreenEffects>().CameraMoveToBase();

			nextTrigger = "timer";
			ctimer = 3;
			break;


		case 23:
			//Reset
			global.GetComponent<scriptScreenEffects>().CameraReset();
			player.GetComponent<scriptOWPlayer>().Free();

			nextTrigger = "timer";
			ctimer = 0.2f;
			break;

		case 24:
			//unhalt
			//Set factors
			global.GetComponent<scriptScreenEffects>().CameraReset();
			player.GetComponent<scriptOWPlayer>().Free();
			// The flag is set only in this last step, after the camera reset and Free are repeated
			// from step 23.
			global.GetComponent<scriptEventBools>().SetValue("flagMetStaph", true);

			nextTrigger = "timer";
			ctimer = 0.2f;
			break;
		}

	}

}
