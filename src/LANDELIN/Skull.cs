/*
 * On Start, moves a skull under the "Dungeon" object and flips one skull in three horizontally.
 */
using UnityEngine;

namespace LANDELIN
{
	public class Skull : MonoBehaviour
	{
		private void Start()
		{
            transform.SetParent(GameObject.Find("Dungeon").transform);

			if (Random.Range(0, 3) == 0) GetComponent<SpriteRenderer>().flipX = true;
		}
	}
}
