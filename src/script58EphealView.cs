/*
 * Plays the elder's view scene. The camera moves to the elder, the player is placed above him and
 * walks down, and they talk. A fade to black then shows the ephealView object, and a second fade
 * hides it again. Finally the elder leaves north, the camera returns, "flagEphealView" is set, the
 * player is freed and the cutscene destroys itself. As in the other cutscenes, each case sets a
 * timer or waits for a message to finish before the next case runs.
 */
using UnityEngine;

public class script58EphealView : classCutscene {
	
	public GameObject elder;
	public string[] dialogue;
	public GameObject ephealView;
	
	public override void RunStep(int s)
	{
	switch(s)
		{
			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				// If the player is left of the elder's x plus four, the camera pans twelve units
				// down. Otherwise it jumps straight to the elder's position.
				if(player.transform.position.x < elder.transform.position.x + 4)
					global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 12);
				else
					global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(elder.transform.position);
				nextTrigger = "timer";
				ctimer = 4f;
			break;
			
			case 1:
				// The player is placed five units above the elder and then walks four tiles down,
				// ending one tile above him with the elder facing direction 0.
				player.GetComponent<scriptOWPlayer>().JumpTo(elder.transform.position + new Vector3(0,5,0));
				elder.GetComponent<scriptNPC>().FaceDirection(0);
				nextTrigger = "timer";
				ctimer = 1f;
			break;
			
case 2:
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 4);
				nextTrigger = "timer";
				ctimer = 1f;
			break;
			
			case 3:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			
			case 4:
				elder.GetComponent<scriptNPC>().FaceDirection(2);
				nextTrigger = "timer";
				ctimer = 1f;
			break;
			
			case 5:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]));
				nextTrigger = "messageComplete";
			break;
			
			case 6:
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 7:
				// The view object is switched on and off only while the screen is black, so it
				// appears and disappears hidden behind the fades.
				ephealView.SetActive(true);
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 8:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]));
				nextTrigger = "messageComplete";
			break;
			
			case 9:
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 10:
				ephealView.SetActive(false);
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 11:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]));
				nextTrigger = "messageComplete";
			break;
			
			case 12:
				elder.GetComponent<scriptNPC>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]));
				nextTrigger = "messageComplete";
			break;
			
			case 13:
				// The elder steps one tile east before the ten-tile walk north.
				elder.GetComponent<scriptNPC>().Move(1, "east");
				nextTrigger = "timer";
				ctimer = 0.8f;
			break;
			
			
			case 14:
				elder.GetComponent<scriptNPC>().Move(10, "north");
				nextTrigger = "timer";
				ctimer = 4f;
			break;
			
			case 15:
				global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
			
			case 16:
				global.GetComponent<scriptEventBools>().SetValue("flagEphealView", true);
				global.GetComponent<scriptScreenEffects>().CameraReset();
				// The follow monster is put back on the player's sorting layer before it fades in,
				// then the flag is set and this object is destroyed.
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().SetSpriteLayer(player.GetComponent<SpriteRenderer>().sortingLayerID);
				player.GetComponent<scriptOWPlayer>().Free();
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
				Destroy(gameObject);
				nextTrigger = "timer";
				ctimer = 1f;
			break;
		}
	}
}
