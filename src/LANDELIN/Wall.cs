/*
 * Dresses a wall tile at Start. A wall standing above floor may get a banner, and any wall has a
 * one-in-eight chance of a hole sprite. The "wall_goo" hole is applied only to walls above floor.
 */
using UnityEngine;

namespace LANDELIN
{
	public class Wall : MonoBehaviour
	{
        [SerializeField]
        private Sprite[] holes;
        [SerializeField]
        private Sprite[] banners;

        private Dungeon dungeon;
        private Matrix matrix;

		private void Start()
		{
            // Start looks up dungeon and matrix before the Ground property uses them.
            dungeon = FindObjectOfType<Dungeon>();
            matrix = dungeon.GetComponent<Matrix>();

			int xPos = (int)transform.position.x;
			int yPos = (int)transform.position.y;

            if (Ground && Random.Range(0, 10) == 0) GetComponent<SpriteRenderer>().sprite = banners[Random.Range(0, banners.Length)];

			if(Random.Range(0, 8) == 0)
			{
                Sprite sprite = holes[Random.Range(0, holes.Length)];

                // This reduces to: use any sprite that is not "wall_goo", and use "wall_goo" only
                // on a Ground wall.
                if(sprite.name != "wall_goo" || (Ground && sprite.name == "wall_goo")) GetComponent<SpriteRenderer>().sprite = sprite;
			}
		}

        private bool Ground
        {
            get
            {
                int xPos = (int)transform.position.x;
                int yPos = (int)transform.position.y;
                // The wall counts as Ground when the Matrix cell one row below it (y - 1) holds
                // the dungeon's floor_1 value.
                return matrix.map[xPos, yPos - 1] == dungeon.floor_1;
            }
        }
	}
}
