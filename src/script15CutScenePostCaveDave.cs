/*
 * Three steps: an unnamed speaker's message plays with its theme, then david walks 8 north while a
 * 4 s timer runs, then overworld music returns, the player is freed and flagDavidMeet is set.
 */
using UnityEngine;

public class script15CutScenePostCaveDave : classCutscene {

	public string[] dialogue;

	public GameObject david;

	public override void RunStep (int s)
	{
		switch (s) {
		case 0:
			@global.GetComponent<scriptJukebox> ().Play ("DavidTheme");
			@global.GetComponent<scriptUIHandler> ().ShowMessage (@global.GetComponent<scriptNPCData> ().KeyToText (dialogue [0]), false, "???", false);
			nextTrigger = "messageComplete";
			ctimer = 0;
			break;
		case 1:
			david.GetComponent<scriptNPC> ().Move (8, "north");
			ctimer = 4;
			nextTrigger = "timer";
			break;
		case 2:
			@global.GetComponent<scriptJukebox> ().Play ("Overworld");
			player.GetComponent<scriptOWPlayer> ().Free ();
			@global.GetComponent<scriptEventBools> ().SetValue ("flagDavidMeet", true);
			ctimer = 0.1f;
			nextTrigger = "timer";
			break;
		}
	}
}
