/*
 * An egg the player interacts with by pressing accept while touching it, if it is live and off
 * cooldown. It shows its first message; with destroyAfterTalk it also builds monster data from
 * monId and var, adds it as an egg and destroys itself. Once the message finishes, a 1.5 second
 * cooldown blocks an immediate re-trigger.
 */
using UnityEngine;

public class scriptMonsterEgg : classInfoObject
{
	public int monId = 1;
	public string var = string.Empty;
	public string specMove = string.Empty;
	public string specPal = string.Empty;

	public override void Update ()
	{
		timer2 -= Time.deltaTime;

		if(player == null)
			player = GameObject.FindGameObjectWithTag("Player");

		if(playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && @global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
		{
			if(live && timer2 < 0 && !msgShown)
			{
				if(message[0] != null)
				{
					@global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(message[0]), true, string.Empty, false);
					msgShown = true;

					if(destroyAfterTalk)
					{
						string[] monData = @global.GetComponent<scriptMonsters>().GenerateEnemy(monId, 0, var);
						// specMove is appended to the existing string at index 9, while specPal
						// replaces index 11 outright.
						if(specMove != string.Empty)
						{
							monData[9] += specMove;
						}

						if(specPal != string.Empty)
						{
							monData[11] = specPal;
						}
							
						@global.GetComponent<scriptMonsters>().AddEgg(monData);

						GameObject.Destroy(this.gameObject);
					}
				}
			}
		}

		if(msgShown)
		{
			if(@global.GetComponent<scriptUIHandler>().MessageComplete())
			{
				timer2 = 1.5f;
				msgShown = false;
			}
		}
	}
}
