/*
 * Moves meerlin between two local positions in response to the player once the attached event is
 * triggered. Every 0.3 seconds it samples the player's position, and when the player has moved
 * more than 0.9 units, meerlin may switch sides depending on the player's x. When meerlin is gone,
 * it sets the old man's dialogue and a global flag.
 */
using UnityEngine;

public class scriptMonsterMeerlin : MonoBehaviour
{
    public GameObject player;
    public GameObject global;
    public GameObject meerlin;
    public GameObject oldMan;

    public Vector3 posA;
    public Vector3 posB;

    Vector3 locCache = Vector3.zero;
    float locTimer;
    float checkTimer;
    bool alive = true;

    private void Start()
    {
        // Meerlin starts at posA, which the swap checks below compare against exactly.
        meerlin.transform.localPosition = posA;
    }

    void Update()
    {
        if (GetComponent<scriptEvent>().isTriggered() && alive)
        {
            checkTimer -= Time.deltaTime;
            if (checkTimer < 0f)
            {
                if (player == null) { player = GameObject.FindGameObjectWithTag("Player"); }
                if (Vector3.Distance(locCache, player.transform.position) > 0.9)
                {
                    locCache = player.transform.position;
                    // locTimer grows by 0.3 for each check where the player stood still. After
                    // four such checks (1.2 seconds), the next move does not swap meerlin but only
                    // resets locTimer to 0.
                    if (locTimer < 1f)
                    {
                        if (meerlin.transform.localPosition == posB)
                        {
                            if (locCache.x > meerlin.transform.position.x - 2f)
                            {
                                meerlin.transform.localPosition = posA;
                            }
                        }
                        // This check runs after the posB check. A move to posA made just above is
                        // tested again here against meerlin's new position.
                        if (meerlin.transform.localPosition == posA)
                        {
                            if (locCache.x < meerlin.transform.position.x + 2f)
                            {
                                meerlin.transform.localPosition = posB;
                            }
                        }
                    }
                    locTimer = 0f;
                } else
                {
                    locTimer += 0.3f;
                }
                checkTimer = 0.3f;
            }
            // Runs every frame while triggered and alive, once meerlin has been destroyed.
            if(meerlin == null)
            {
                oldMan.GetComponent<scriptNPCClass>().SetDialogue("?001049");
                global.GetComponent<scriptEventBools>().SetValue("flagOldManMeerlin", true);
            }
        }
    }
}
