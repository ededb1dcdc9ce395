/*
 * A dropped backpack the player opens with accept. It shows its first message with a sound. With
 * destroyAfterTalk it also gives every item in itemList in the paired itemQuan amount, lists them
 * in the find popup, frees its spawn spot and destroys itself. A 1.5 second cooldown follows each
 * finished message.
 */
using UnityEngine;

public class scriptTamerPack : classInfoObject
{
	public GameObject spawnController;

	public int[] itemList;
	public int[] itemQuan;

	public override void Update ()
	{
		timer2 -= Time.deltaTime;

		if(playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && @global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
		{
			if(live && timer2 < 0 && !msgShown)
			{
				if(message[0] != null)
				{
					@global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(message[0]), false, string.Empty, false);
					@global.GetComponent<scriptJukebox>().PlaySFX("sfxItem");
					msgShown = true;

					if(destroyAfterTalk)
					{
						// itemQuan is read by the same index, so it must be at least as long as
						// itemList.
						for(int i = 0; i < itemList.Length; i++)
						{
							@global.GetComponent<scriptInventory>().GiveItem(itemList[i], itemQuan[i]);
						}

						@global.GetComponent<scriptUIHandler>().ToggleItemFind(itemList, itemQuan, false);

						GameObject.FindGameObjectWithTag("OWSpawnController").GetComponent<scriptOWSpawnController>().Consume(transform.position);
						Destroy(this.gameObject);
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
