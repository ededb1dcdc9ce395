/*
 * Drives a standalone NPC outside the cutscene steps. When its scriptEvent is triggered, accept is
 * pressed and no message is running, it turns to face the player. The first time, it also shows
 * defaultResponse under the name June. Once that message completes, Update activates replacement
 * and destroys this object.
 */
using UnityEngine;

public class scriptDEMO1June : MonoBehaviour
{
    public GameObject replacement;

    private GameObject global;
    private GameObject player;

    public string[] defaultResponse;
    private int phase = 0;
    private float timer;

    public Sprite[] animations;


    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Directions 0, 1, 2 and 3 map to sprites 15, 5, 0 and 10 in animations; any other value
    /// leaves the sprite unchanged.
    /// </summary>
    public void FaceDirection(int d)
    {
        switch (d)
        {

            case 0:
                GetComponent<SpriteRenderer>().sprite = animations[15];
                break;
            case 1:
                GetComponent<SpriteRenderer>().sprite = animations[5];
                break;
            case 2:
                GetComponent<SpriteRenderer>().sprite = animations[0];
                break;
            case 3:
                GetComponent<SpriteRenderer>().sprite = animations[10];
                break;
        }
    }

    void EnableFusion()
    {
        replacement.SetActive(true);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        timer -= 1 * Time.deltaTime;
        if(GetComponent<scriptEvent>().isTriggered() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            // Later tests override earlier ones, so vertical offsets win. A player one unit right
            // and one unit above gets dir 0, not 1. Within half a unit on both axes, dir stays 0.
            int dir = 0;
            if (player.transform.position.x > transform.position.x + 0.5f) {
                dir = 1;
            }
            if (player.transform.position.x < transform.position.x - 0.5f) {
                dir = 3;
            }
            if (player.transform.position.y > transform.position.y + 0.5f) {
                dir = 0;
            }
            if (player.transform.position.y < transform.position.y - 0.5f) {
                dir = 2;
            }
            FaceDirection(dir);

            if(phase == 0) {
                global.GetComponent<scriptUIHandler>().ShowMessage(defaultResponse, true, "June",false);
                phase = 1;
            }
        }

        // phase becomes 1 only after defaultResponse is shown, so this waits for that message to
        // finish before swapping in replacement.
        if(phase == 1 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            EnableFusion();
            Destroy(gameObject);
        }
    }
}
