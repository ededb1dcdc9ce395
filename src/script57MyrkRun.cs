/*
 * Plays a short scene in which a human NPC walks north, speaks, steps east if the player is in the
 * way, and walks off ten tiles north. The scene then frees the player and sets
 * "flagSeaMonsterWarn".
 */
using UnityEngine;

public class script57MyrkRun : classCutscene {

	public GameObject human;
	public string[] dialogue;
	public override void RunStep(int s)
	{
switch(s)
		{
			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				human.GetComponent<scriptNPCClass>().Move(5, "north");
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			case 1:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			case 2:
				// The NPC steps one tile east only when the player is left of, or within 0.2 to
				// the right of, the NPC's x. Otherwise the northward exit is already clear.
				if(player.transform.position.x < human.transform.position.x + 0.2f)
					human.GetComponent<scriptNPCClass>().Move(1, "east");
				nextTrigger = "timer";
				ctimer = 1f;
			break;
case 3:
				human.GetComponent<scriptNPCClass>().Move(10, "north");
				nextTrigger = "timer";
				ctimer = 4f;
			break;
			case 4:
				player.GetComponent<scriptOWPlayer>().Free();
				global.GetComponent<scriptEventBools>().SetValue("flagSeaMonsterWarn", true);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
		}
	}
}
