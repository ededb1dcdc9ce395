/*
 * Runs an inspectable notice as a phase machine driven by Update. While the player is touching it
 * and can move, pressing accept pans the camera nine units up. After four seconds it pans back
 * down, and after three more seconds it shows message[0]. When the message finishes, the player is
 * freed and a 1.5-second cooldown starts before the notice can be used again.
 */
using UnityEngine;

public class script61PuzzleNotice : classInfoObject {

	private int phase;
	
	public override void Update () {
		
		// timer2 counts down every frame. Each phase uses it as its delay, and phase 0 uses it as
		// the cooldown.
		timer2 -= Time.deltaTime;
		
		if(phase == 0)
		{
		// The nested conditions all have to hold in the same frame: live, touching, player free to
		// move, accept pressed, cooldown expired and no message currently shown.
		if(live == true) if(playerTouch == true) if(player.GetComponent<scriptOWPlayer>().GetCanMove() == true) if(global.GetComponent<scriptInputManager>().OnButtonDown("accept")) 
		if(live == true)
		if(timer2 < 0 && msgShown == false)
		{
			phase = 1;
			player.GetComponent<scriptOWPlayer>().Halt();
		}
		}
		
		if(phase == 1)
		{
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 9);
			phase = 2;
			timer2 = 4f;
		}
		
		if(phase == 2 && timer2 < 0)
		{
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 9);
			phase = 3;
			timer2 = 3f;
		}
		
		if(phase == 3 && timer2 < 0)
		{
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(message[0]), true);
			msgShown = true;
			phase = 4;
		}
		
		// Phase 4 waits on the UI handler. Resetting to phase 0 with timer2 at 1.5 stops the same
		// button press from starting the notice again at once.
		if(phase == 4 && global.GetComponent<scriptUIHandler>().MessageComplete() == true)
		{
			timer2 = 1.5f;
			msgShown = false;
			player.GetComponent<scriptOWPlayer>().Free();
			global.GetComponent<scriptScreenEffects>().CameraReset();
			phase = 0;
		}
	}
}
