/*
 * Dresses a floor tile at Start: a one-in-six chance of a random decoration sprite, and a
 * one-in-twenty-five chance of spawning the "Floor/skull" prefab from Resources.
 */
using UnityEngine;

namespace LANDELIN
{
	public class Floor : MonoBehaviour
	{
        [SerializeField]
        private Sprite[] decoration;

        private GameObject skull;

		private void Awake()
		{
            skull = Resources.Load("Floor/skull") as GameObject;
		}

		private void Start()
		{
			int xPos = (int)transform.position.x;
			int yPos = (int)transform.position.y;

			if(Random.Range(0, 6) == 0) GetComponent<SpriteRenderer>().sprite = decoration[Random.Range(0, decoration.Length)];

			if(Random.Range(0, 25) == 0)
			{
                // The skull is placed at the tile's x and y after the int casts truncate them to
                // whole numbers, with z set to 0.
                Instantiate(skull, new Vector3(xPos, yPos, 0), Quaternion.identity);
			}
		}
	}
}
