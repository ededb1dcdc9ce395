/*
 * Controls one wild monster at a fruit spot. On the first Update while alive, Setup spawns the
 * monster only if this spot lies on the world loader's current slate and layer; otherwise it
 * destroys this object. After setup the monster shows a happy popup every 3 seconds. Once
 * ReactToPlayer picks a direction code from the player's position, it tries to move that way every
 * 0.5 seconds.
 */
using UnityEngine;

public class scriptMonFruit : MonoBehaviour
{
    public int layer;

    public GameObject[] fruitList;
    public GameObject worldLoader;
    public GameObject wildMonster;
    public GameObject popupSurprise;
    public GameObject popupHappy;

    public bool alive;
    public bool moves;

    public int monId;
    public int monLvl;

    /// <summary>
    /// A code from 0 to 3 chosen by ReactToPlayer and passed to TryMoveDirection.
    /// </summary>
    int direction;

    GameObject fruitHold;

    bool setupDone;
    float timer;

    public void Setup(int monId, int monLvl)
    {
        // Spawns only when the spot is on the slate currently loaded and on the same layer. The
        // monster is given that slate's ground and object pixel data for collisions.
        if (worldLoader.GetComponent<scriptWorldLoader>().OnCurrentSlate(transform.position) && worldLoader.GetComponent<scriptWorldLoader>().layer == layer)
        {
            Color32[] pG = worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround;
            Color32[] pO = worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj;

            wildMonster.SetActive(true);
            wildMonster.GetComponent<scriptRandomEncounter>().SetMonster(monId, monLvl);
            wildMonster.GetComponent<scriptRandomEncounter>().chaser = false;
            wildMonster.GetComponent<scriptRandomEncounter>().SetCollisions(pG, pO);
            wildMonster.GetComponent<scriptRandomEncounter>().curSlate = worldLoader.GetComponent<scriptWorldLoader>().curSlate;
            wildMonster.GetComponent<scriptRandomEncounter>().SetAnim("walkRight");
            Instantiate(popupHappy, wildMonster.transform.position, Quaternion.identity);
        }
        else
        {
            Destroy(gameObject);
        }
        // Set on both paths, so Update never calls Setup twice, even while a Destroy is pending.
        setupDone = true;
    }

    public void ReactToPlayer(Vector3 pos)
    {
        float diffX = pos.x - transform.position.x;
        float diffY = pos.y - transform.position.y;
        // The larger offset axis decides the direction, and ties go to the Y axis. For example, a
        // player offset of (2, -5) uses Y, and since diffY is negative, direction becomes 0.
        if (Mathf.Abs(diffX) > Mathf.Abs(diffY))
        {
            if(diffX > 0f)
            {
                direction = 3;
            } else
            {
                direction = 1;
            }
        } else
        {
            if(diffY > 0f)
            {
                direction = 2;
            } else
            {
                direction = 0;
            }
        }
        moves = true;
        GameObject st = Instantiate(popupSurprise, wildMonster.transform.position + Vector3.up, Quaternion.identity) as GameObject;
        // Sorting order 14 sets where the surprise popup draws relative to other sprites.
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
                        wildMonster.GetComponent<scriptRandomEncounter>().TryMoveDirection(direction);
                        // While moving, a step is tried every 0.5 seconds. While idle, a happy
                        // popup appears every 3 seconds.
                        timer = 0.5f;
                    }
                    else
                    {
                        Instantiate(popupHappy, wildMonster.transform.position, Quaternion.identity);
                        timer = 3f;
                    }
                }
            }
            else
            {
                Setup(monId, monLvl);
            }
        }
    }
}
