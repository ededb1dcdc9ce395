/*
 * Introduces Nicole: the player is halted, the camera moves to her, she turns and speaks, steps
 * aside if needed and walks 15 tiles south. The camera then returns, the follow monster fades back
 * in and "flagMetNicole" is set.
 */
using UnityEngine;

public class script59NicoleMeet : classCutscene {

	public GameObject nicole;
	public string[] dialogue;
	
	public override void RunStep(int s)
	{
		switch(s)
		{
			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				nextTrigger = "timer";
				ctimer = 0.2f;
			break;
			
			case 1:
				global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(nicole.transform.position);
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 2:
			
				// If Nicole is more than 0.2 above the player she faces direction 2. Otherwise she
				// faces direction 1.
				if(nicole.transform.position.y - 0.2f > player.transform.position.y)
					nicole.GetComponent<scriptNPCClass>().FaceDirection(2);
				else
					nicole.GetComponent<scriptNPCClass>().FaceDirection(1);
				
				nextTrigger = "timer";
				ctimer = 0.2f;
			break;
			
			case 3:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			
			case 4:
				// The two nested conditions together mean the player is within 0.4 of Nicole's x.
				// Only then does she step east before heading south.
				if(player.transform.position.x > nicole.transform.position.x - 0.4f)
				if(player.transform.position.x < nicole.transform.position.x + 0.4f)
					nicole.GetComponent<scriptNPCClass>().Move(1, "east");
				
				nextTrigger = "timer";
				ctimer = 0.8f;
			break;
			
			case 5:
				nicole.GetComponent<scriptNPCClass>().Move(15, "south");
				nextTrigger = "timer";
				ctimer = 4f;
			break;
			
			case 6:
				global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
				nextTrigger = "timer";
				ctimer = 2f;
			break;
			
			case 7:
				global.GetComponent<scriptScreenEffects>().CameraReset();
				player.GetComponent<scriptOWPlayer>().Free();
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
				global.GetComponent<scriptEventBools>().SetValue("flagMetNicole", true);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
		}
	}
}
