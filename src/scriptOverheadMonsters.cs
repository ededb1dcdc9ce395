/*
 * Drifts an object steadily in one of four directions. Once a second it checks the player's
 * distance and destroys itself when more than 15 units away. On the first of these checks it also
 * turns on its child NPCs and their shadows.
 */
using UnityEngine;

public class scriptOverheadMonsters : MonoBehaviour {
	public float speed = 1; //in blocks per second
	public int dir = 0; //up = 0, right = 1, down = 2, left = 3

	private Vector3 dest;
	private float checkTimer;
	private GameObject player;

	private bool shadowInit;

	void Update ()
	{
		checkTimer -= Time.deltaTime;
		// checkTimer starts at 0, so the first check runs on the first frame.
		if(checkTimer < 0)
		{
			if(player == null)
				player = GameObject.FindGameObjectWithTag("Player");

			if(!shadowInit)
			{
				scriptNPCClass[] npcs = this.GetComponentsInChildren<scriptNPCClass>();
				for(int i = 0; i < npcs.Length; i++)
				{
					npcs[i].SetLive(true);
					npcs[i].npcShadowHold.GetComponent<SpriteRenderer>().enabled = true;
				}

				shadowInit = true;
			}

			if(Vector3.Distance(player.transform.position, transform.position) > 15)
			{
				Destroy(gameObject);
			}

			checkTimer = 1;
		}

		// dest is always one unit ahead of the current position, so the object never arrives and
		// keeps moving at speed units per second.
		switch(dir)
		{
		case 0:
			dest = transform.position + Vector3.up;
			break;
		case 1:
			dest = transform.position + Vector3.right;
			break;
		case 2:
			dest = transform.position + Vector3.down;
			break;
		case 3:
			dest = transform.position + Vector3.left;
			break;
		}

		transform.position = Vector3.MoveTowards(transform.position, dest, speed*Time.deltaTime);
	}
}
