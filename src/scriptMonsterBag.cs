/*
 * A pickup that pays out as soon as the player touches it while it is live. It gives 1 to 14 of
 * item -1, shows the find popup and plays a sound. It then tells the spawn controller to free its
 * spot and destroys itself.
 */
using UnityEngine;

public class scriptMonsterBag : classInfoObject
{
	public int lootId = -1;

	public override void Update ()
	{
		timer2 -= Time.deltaTime;

		if(playerTouch && live)
		{
			int[] lootID = new int[1];
			int[] lootQuan = new int[1];

			lootID[0] = -1;
			lootQuan[0] = UnityEngine.Random.Range(1, 15);

			for(int i = 0; i < lootID.Length; i++)
			{
				@global.GetComponent<scriptInventory>().GiveItem(lootID[i], lootQuan[i]);
			}

			@global.GetComponent<scriptUIHandler>().ToggleItemFind(lootID, lootQuan, true);

			@global.GetComponent<scriptJukebox>().PlaySFX("sfxCash");

			GameObject.FindGameObjectWithTag("OWSpawnController").GetComponent<scriptOWSpawnController>().Consume(transform.position);

			Destroy(this.gameObject);
		}

		// While timer2 is still positive, the bag slides down at 10 units per second.
		if(timer2 > 0)
			transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.down, 10 * Time.deltaTime);
	}
}
