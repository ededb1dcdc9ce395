/*
 * Shows the organ sprite while its scriptEvent is triggered and plays audioName through the
 * jukebox at most once per second. The timer starts at zero, so the first triggered frame plays it
 * at once.
 */
using UnityEngine;

public class scriptOrgan : MonoBehaviour
{
    public string audioName;
    private float musicTimer = 0;
    public GameObject global;

    // Update is called once per frame
    void Update()
    {
        musicTimer -= Time.deltaTime;

        if (GetComponent<scriptEvent>().isTriggered())
        {
            GetComponent<SpriteRenderer>().enabled = true;
            if(musicTimer < 0)
            {
                global.GetComponent<scriptJukebox>().PlaySFX(audioName);
                musicTimer = 1f;
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }

    }
}
