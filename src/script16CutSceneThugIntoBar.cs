/*
 * Halts the player and pans the camera toward this object from whichever side the player stands.
 * The two thugs then walk north and are removed, the camera returns to its base and the player is
 * freed, each step waiting on ctimer.
 */
using UnityEngine;

public class script16CutSceneThugIntoBar : classCutscene {

	public string[] dialogue;
	public GameObject thug1,thug2;

	public override void RunStep (int s)
	{
		switch (s) {
		case 0:
			player.GetComponent<scriptOWPlayer> ().Halt ();


			// The four side tests run in order, and later matches override ctimer and request
			// another camera move. Example: a player 6 left and 6 below matches bottom (3 s), then
			// left, ending with ctimer 5. A player within 5 units on both axes keeps the earlier
			// ctimer.
			if (player.transform.position.y < transform.position.y + 5) {
				@global.GetComponent<scriptScreenEffects> ().CameraMove (new Vector3 (0.5f, 1, 0), 16);
				Debug.Log ("Crossroads Bottom");
				ctimer = 3;
			}
			if (player.transform.position.y > transform.position.y + 5) {
				@global.GetComponent<scriptScreenEffects> ().CameraMove (new Vector3 (0.5f, -1, 0), 13);
				Debug.Log ("Crossroads Top");
				ctimer = 3;
			}
			if (player.transform.position.x < transform.position.x - 5) {
				@global.GetComponent<scriptScreenEffects> ().CameraMove (new Vector3 (1, 0, 0), 20);
				Debug.Log ("Crossroads Left");
				ctimer = 5;
			}
			if (player.transform.position.x > transform.position.x + 5) {
				@global.GetComponent<scriptScreenEffects> ().CameraMove (new Vector3 (-1, 0, 0), 9);
				Debug.Log ("Crossroads Right");
				ctimer = 2;
			}


			nextTrigger = "timer";
			break;
		case 1:
			thug1.GetComponent<scriptNPC> ().Move (2.8, "north");
			thug2.GetComponent<scriptNPC> ().Move (3.8, "north");
			ctimer = 2;
			nextTrigger = "timer";
			break;
		case 2:
			Destroy (thug1.gameObject);
			Destroy (thug2.gameObject);
			@global.GetComponent<scriptScreenEffects> ().CameraMoveToBase ();
			ctimer = 2;
			nextTrigger = "timer";
			break;
		case 3:
			player.GetComponent<scriptOWPlayer> ().Free ();
			nextTrigger = "timer";
			break;
		}
	}
}
