/*
 * Plays a brief scene: a surprise popup appears over Momo, Momo walks three tiles north, and then
 * the door opens, Momo is destroyed, "flagMetMomo" is set and the player is freed.
 */
using UnityEngine;

public class script62Momo : classCutscene {
	
	public GameObject momo;
	public GameObject surprisePopup;
	public GameObject door;
	
	public override void RunStep(int s)
	{
		switch(s)
		{

			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				Instantiate(surprisePopup, momo.transform.position + Vector3.up, Quaternion.identity);
				nextTrigger = "timer";
				ctimer = 1.5f;
			break;
			
			case 1:
				momo.GetComponent<scriptNPCClass>().Move(3, "north");
				nextTrigger = "timer";
				ctimer = 0.75f;
			break;
			
			case 2:
				// Opening the door and destroying Momo happen in the same step, right after the
				// short walk north.
				door.GetComponent<scriptDoor>().SetOpen();
				Destroy(momo.gameObject);
				global.GetComponent<scriptEventBools>().SetValue("flagMetMomo", true);
				player.GetComponent<scriptOWPlayer>().Free();
				nextTrigger = "timer";
				ctimer = 1f;
			break;
		}
	}
}
