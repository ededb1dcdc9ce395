/*
 * Controls a herd of wild monsters that share one spot. On the first Update while alive, Setup
 * activates every herd member if the spot is on the world loader's current slate and layer;
 * otherwise it destroys this object. Each member gets the slate's collision pixels and faces a
 * random direction. After ReactToPlayer sets a direction code, Update moves all members together
 * every 0.5 seconds, and an alert popup appears over one random member.
 */
using UnityEngine;

public class scriptMonHerd : MonoBehaviour
{
    public bool alive;
    public int monId;
    public int monLvl;
    public GameObject[] wildMonsters;
    public GameObject popupAlert;
    public bool moves;
    /// <summary>
    /// A code from 0 to 3 set by ReactToPlayer and passed to each member's TryMoveDirection.
    /// </summary>
    public int direction;
    public GameObject worldLoader;
    public int layer;

    bool setupDone;
    float timer;

    public void Setup(int monId, int monLvl)
    {
        if (worldLoader.GetComponent<scriptWorldLoader>().OnCurrentSlate(transform.position) && worldLoader.GetComponent<scriptWorldLoader>().layer == layer)
        {
            Color32[] pG = worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround;
            Color32[] pO = worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj;

            // Every member receives the same monster id, collision data and current slate, so the
            // herd moves on the same map data.
            for (int i = 0; i < wildMonsters.Length; i++)
            {
                wildMonsters[i].SetActive(true);
                // The level passed here is the constant 3.
                wildMonsters[i].GetComponent<scriptRandomEncounter>().SetMonster(monId, 3);
                wildMonsters[i].GetComponent<scriptRandomEncounter>().chaser = false;
                wildMonsters[i].GetComponent<scriptRandomEncounter>().SetCollisions(pG, pO);
                wildMonsters[i].GetComponent<scriptRandomEncounter>().curSlate = worldLoader.GetComponent<scriptWorldLoader>().curSlate;
                // Random.Range with integer arguments excludes 4, so the four cases cover every
                // result, with one facing chosen for each member.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        wildMonsters[i].GetComponent<scriptRandomEncounter>().SetAnim("faceUp");
                        break;
                    case 1:
                        wildMonsters[i].GetComponent<scriptRandomEncounter>().SetAnim("faceRight");
                        break;
                    case 2:
                        wildMonsters[i].GetComponent<scriptRandomEncounter>().SetAnim("faceDown");
                        break;
                    case 3:
                        wildMonsters[i].GetComponent<scriptRandomEncounter>().SetAnim("faceLeft");
                        break;
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
        // Set on both paths, so Setup is not repeated on later frames.
        setupDone = true;
    }

    public void ReactToPlayer(Vector3 pos)
    {
        float diffX = pos.x - transform.position.x;
        float diffY = pos.y - transform.position.y;
        // Ties go to the Y axis. For example, an offset of (4, 4) is treated as vertical and, with
        // a positive diffY, gives direction 2.
        if (Mathf.Abs(diffX) > Mathf.Abs(diffY))
        {
            if (diffX > 0f)
            {
                direction = 3;
            }
            else
            {
                direction = 1;
            }
        }
        else
        {
            if (diffY > 0f)
            {
                direction = 2;
            }
            else
            {
                direction = 0;
            }
        }
        moves = true;
        // Random.Range(0, Length) never returns Length, so the index stays in bounds as long as
        // the array is not empty.
        GameObject st = Instantiate(popupAlert, wildMonsters[Random.Range(0, wildMonsters.Length)].transform.position + Vector3.up, Quaternion.identity) as GameObject;
        st.GetComponent<SpriteRenderer>().sortingOrder = 14;
    }

    void Update()
    {
        if (alive)
        {
            if (setupDone)
            {
                timer -= Time.deltaTime;
                if (timer < 0f)
                {
                    if (moves)
                    {
                        for (int i = 0; i < wildMonsters.Length; i++)
                        {
                            wildMonsters[i].GetComponent<scriptRandomEncounter>().TryMoveDirection(direction);
                        }
                    }
                    // The 0.5-second tick is reset whether or not the herd is moving, so moves
                    // start on the next tick after ReactToPlayer.
                    timer = 0.5f;
                }
            }
            else
            {
                Setup(monId, monLvl);
            }
        }
    }
}
