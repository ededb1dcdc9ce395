using UnityEngine;

namespace LANDELIN
{
    /// <summary>
    /// The dungeon's map, filled by Dungeon. map[x, y] is the cell at world (x, y): 0 for rock,
    /// Dungeon.floor_1 for floor. It is indexed by world cell, as Wall reads it, so it spans from
    /// 0 to the dungeon's far corner.
    /// </summary>
    public class Matrix : MonoBehaviour
    {
        public int[,] map;
    }
}
