/*
 * Plays a scripted scene near a tamer: it stops the player, pans the camera to the tamer, walks
 * both characters west and north in step, and ends by setting "flagLearnedEncampment" and freeing
 * the player. Each RunStep case does one beat and then sets nextTrigger to "timer" with a ctimer
 * delay, or to "messageComplete", which is the condition for running the next case. The dialogue
 * array holds text keys that scriptNPCData.KeyToText turns into text, and cases use indices 0 to
 * 7, so it needs at least eight entries.
 */
using UnityEngine;

public class script55TamerCamp : classCutscene {
	
	public string[] dialogue;
	public GameObject tamer;
	
	public override void RunStep(int s)
	{
		switch(s)
		{
			case 0:
				// Halting the player and turning off encounters keeps both input and random
				// battles from cutting into the scene. Encounters stay off until the final step.
				player.GetComponent<scriptOWPlayer>().Halt();
				player.GetComponent<scriptOWPlayer>().canEncounter = false;
				nextTrigger = "timer";
				ctimer = 1.0f;
			break;
			
			case 1:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			
			case 2:
				// The camera aims one unit below the tamer, which puts the tamer a little above
				// the centre of the view.
				global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(tamer.transform.position - new Vector3(0,1f,0));
				nextTrigger = "timer";
				ctimer = 3.0f;
			break;
			
			case 3:
				// Snaps the player to the centre of the tile five rows below the tamer. For a
				// tamer at (12.3, 20.7): x = floor(12.3) + 0.5 = 12.5 and y = floor(15.7) + 0.5 =
				// 15.5. The four-tile walk up then ends at y 19.5, just below the tamer.
				player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(Mathf.FloorToInt(tamer.transform.position.x) + 0.5f, Mathf.FloorToInt(tamer.transform.position.y - 5f) + 0.5f,0));
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 4);
				nextTrigger = "timer";
				ctimer = 1.0f;
			break;
			
			case 4:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]));
				nextTrigger = "messageComplete";
			break;
			
			case 5:
				// Steps 5 to 7 turn the tamer one way, then the other, each held for half a
				// second, and then to direction 2 before the next line of dialogue.
				tamer.GetComponent<scriptNPCClass>().FaceDirection(1);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
			
			case 6:
				tamer.GetComponent<scriptNPCClass>().FaceDirection(3);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
			
			case 7:
				tamer.GetComponent<scriptNPCClass>().FaceDirection(2);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]));
				nextTrigger = "messageComplete";
			break;
			
			case 8:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]));
				nextTrigger = "messageComplete";
			break;
			
			case 9:
				// The camera reset comes first so the view follows the player again while both
				// characters walk nine tiles west together.
				global.GetComponent<scriptScreenEffects>().CameraReset();
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 9);
				tamer.GetComponent<scriptNPCClass>().Move(9, "west");
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, true);
				ctimer = 4.0f;
				nextTrigger = "timer";
			break;
			
			case 10:
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
				tamer.GetComponent<scriptNPCClass>().Move(2, "north");
				nextTrigger = "timer";
				ctimer = 1.5f;
			break;
			
			case 11:

			break;
			
			case 12:
				// The player walks 16 tiles here and the tamer walks 15, and the ten-second timer
				// gives both walks time to finish.
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 16);
				tamer.GetComponent<scriptNPCClass>().Move(15, "west");
				nextTrigger = "timer";
				ctimer = 10.0f;
			break;
			
			case 13:
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				tamer.GetComponent<scriptNPCClass>().FaceDirection(3);
				nextTrigger = "messageComplete";
			break;
			
			case 14:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, true);
				nextTrigger = "messageComplete";
			break;
			
			case 15:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, string.Empty, true);
				nextTrigger = "messageComplete";
			break;
			
			case 16:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, true);
				nextTrigger = "messageComplete";
			break;
			
			case 17:
				global.GetComponent<scriptEventBools>().SetValue("flagLearnedEncampment", true);
				// Detaching the tamer from its parent and enabling and activating its NPC
				// component leaves it as a free-standing NPC after the scene ends.
				global.GetComponent<scriptScreenEffects>().CameraReset();
				player.GetComponent<scriptOWPlayer>().Free();
				GameObject.FindGameObjectWithTag("HUDMap").GetComponent<scriptGUIMap>().humanismPointer = true;
				tamer.transform.parent = null;
				tamer.GetComponent<scriptNPCClass>().enabled = true;
				tamer.GetComponent<scriptNPCClass>().SetLive(true);
				nextTrigger = "timer";
				ctimer = 2.0f;
			break;
		}
	}
}
