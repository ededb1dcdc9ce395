using UnityEngine;

namespace LANDELIN
{
    /// <summary>
    /// A random dungeon. Each floor is carved into the Matrix by a random walk from the middle,
    /// then built as floor, wall, chest and exit objects under a child named "Dungeon", and the
    /// player is put on the first cell. Touching the exit builds the next floor.
    /// </summary>
    public class Dungeon : MonoBehaviour
    {
        // Filled in the scene.
        public GameObject floor;
        public GameObject wall;
        public GameObject chest;
        public GameObject exit;
        public GameObject randomEncounter;

        public int width = 24;
        public int height = 24;
        public int steps = 150;
        public int chests = 2;
        public int encounters = 3;

        // The map's value for floor; 0 is rock.
        public int floor_1 = 1;

        private Matrix matrix;
        private GameObject holder;
        private Vector3[] cells;
        private int cellCount;
        private int monsterId = -1;

        private void Awake()
        {
            matrix = GetComponent<Matrix>();
        }

        private void Start()
        {
            Create();
        }

        /// <summary>
        /// Builds a new floor in place of the last one (that one is removed at the end of the
        /// frame). The dungeon must stand at positive coordinates, as the map starts at 0.
        /// </summary>
        public void Create()
        {
            if (holder != null) Destroy(holder);
            holder = new GameObject("Dungeon");
            holder.transform.SetParent(transform, false);

            int ox = Mathf.FloorToInt(transform.position.x);
            int oy = Mathf.FloorToInt(transform.position.y);
            matrix.map = new int[ox + width, oy + height];

            // The walk keeps two cells of rock round the edge, room for the walls. cells holds
            // each floor cell once, in the order carved, cells[0] being the start.
            cells = new Vector3[steps];
            cellCount = 0;
            int far = 0;
            int x = ox + width / 2;
            int y = oy + height / 2;
            for (int i = 0; i < steps; i++)
            {
                if (matrix.map[x, y] != floor_1)
                {
                    matrix.map[x, y] = floor_1;
                    cells[cellCount] = new Vector3(x + 0.5f, y + 0.5f, 0f);
                    if (Vector3.Distance(cells[cellCount], cells[0]) > Vector3.Distance(cells[far], cells[0])) far = cellCount;
                    cellCount++;
                }
                // Direction.None is 0, so Range(1, 5) gives one of the four ways.
                switch ((Direction)Random.Range(1, 5))
                {
                    case Direction.Up: y++; break;
                    case Direction.Down: y--; break;
                    case Direction.Right: x++; break;
                    case Direction.Left: x--; break;
                }
                x = Mathf.Clamp(x, ox + 2, ox + width - 3);
                y = Mathf.Clamp(y, oy + 2, oy + height - 3);
            }

            for (int i = 0; i < cellCount; i++)
            {
                Instantiate(floor, cells[i], Quaternion.identity, holder.transform);
            }
            // A wall on every rock cell next to the floor, corners included.
            for (int wx = ox + 1; wx < ox + width - 1; wx++)
            {
                for (int wy = oy + 1; wy < oy + height - 1; wy++)
                {
                    if (matrix.map[wx, wy] != floor_1 && NextToFloor(wx, wy))
                    {
                        Instantiate(wall, new Vector3(wx + 0.5f, wy + 0.5f, 0f), Quaternion.identity, holder.transform);
                    }
                }
            }
            // The exit is on the cell farthest from the start; chests go elsewhere.
            Instantiate(exit, cells[far], Quaternion.identity, holder.transform);
            for (int i = 0; i < chests; i++)
            {
                int c = Random.Range(1, cellCount);
                if (c != far) Instantiate(chest, cells[c], Quaternion.identity, holder.transform);
            }

            // Off the world map, unbound by it; the world loader stays on, as the card menu's close
            // finds it to set up the follow monster. Only the dungeon's own encounters appear here.
            scriptOWPlayer player = GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>();
            player.JumpTo(cells[0]);
            player.mapBound = false;
            player.canEncounter = false;

            if (monsterId > -1) PlaceEncounters();
        }

        /// <summary>
        /// The encounters of this and each next floor are of the given monster. Called before the
        /// first floor is built, Create places them.
        /// </summary>
        public void FillEncounters(int id)
        {
            monsterId = id;
        }

        // Set up as an encounter area sets up its colossus: independent, generated by hand, not
        // chasing. They stand on the later half of the walk, away from the start, at the level of
        // the lead monster.
        private void PlaceEncounters()
        {
            GameObject global = GameObject.FindGameObjectWithTag("Global");
            int lvl = global.GetComponent<scriptMonsters>().InstanceToLvl(global.GetComponent<scriptMonsters>().GetPartyMonsters()[0]);
            for (int i = 0; i < encounters; i++)
            {
                GameObject enc = Instantiate(randomEncounter, cells[Random.Range(cellCount / 2, cellCount)], Quaternion.identity, holder.transform);
                enc.GetComponent<scriptRandomEncounter>().independent = true;
                enc.GetComponent<scriptRandomEncounter>().mapBound = false;
                enc.GetComponent<scriptRandomEncounter>().ManualGenerate(monsterId, lvl, string.Empty);
                enc.GetComponent<scriptRandomEncounter>().SetBlitz(false, false);
                enc.GetComponent<scriptRandomEncounter>().chaser = false;
                enc.GetComponent<scriptRandomEncounter>().cannotChase = true;
            }
        }

        private bool NextToFloor(int x, int y)
        {
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (matrix.map[x + dx, y + dy] == floor_1) return true;
                }
            }
            return false;
        }
    }
}
