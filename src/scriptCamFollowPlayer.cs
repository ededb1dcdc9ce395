/*
 * Keeps the camera on a target, the Player-tagged object by default, and draws full-screen
 * overlays for time of day and black transitions. Update advances the fade counter, maps it to one
 * of five alpha levels, then snaps the camera to the target plus an offset while free, or glides
 * it back after MoveToBase. OnGUI paints the night or sunset texture, then the black effect with
 * the current alpha. FadeToBlack, FadeFromBlack and CutToBlack only set flags, so the visible
 * change comes over later frames.
 */
using UnityEngine;

public class scriptCamFollowPlayer : MonoBehaviour {
    public float xOffset;
    public float yOffset;

    public bool night;
    public bool sunset;
    public Texture2D nightImg;
    public Texture2D sunsetImg;

    /// <summary>
    /// All three black effects use index 3, so this needs at least four entries.
    /// </summary>
    public Texture2D[] colors;

    public bool debug;
    private bool debugFree;
    private bool effect;
    private Texture2D effectTexture;
    /// <summary>
    /// Overlay opacity, stepped in quarters from 0 to 1.
    /// </summary>
    private float alphaSlide;
    /// <summary>
    /// Fade progress, rising 5 per second toward black and falling 5 per second back.
    /// </summary>
    private float count;
    private bool fadeToFlag;
    private bool cutToFlag;
    private bool fadeFromFlag;

    private bool returnToBase;

    /// <summary>
    /// While set, the orthographic size grows 1.5 per second until it is no longer below 15.
    /// </summary>
    public bool GoToFifteen;

    private bool free = true;
    public GameObject toFollow;
    
	// Use this for initialization
	void Start () {
        toFollow = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Turning debug mode off also zeroes the offsets that WASD may have built up.
    /// </summary>
    public void SetDebugFree(bool t)
    {
        debugFree = t;
        if (!t)
        {
            xOffset = 0;
            yOffset = 0;
        }
    }
    public bool GetDebugFree()
    {
        return debugFree;
    }

    /// <summary>
    /// Leaving follow mode zeroes the offset, so following later resumes centred on the target.
    /// </summary>
    public void SetFree(bool t)
    {
        free = t;
        if (!t)
        {
            xOffset = 0;
            yOffset = 0;
        }
    }
    public bool GetFree()
    {
        return free;
    }

    /// <summary>
    /// Update then moves the camera at 3 units per second to the target plus offset and restores
    /// follow mode on arrival.
    /// </summary>
    public void MoveToBase()
    {
        returnToBase = true;
    }

    public void SetOffset(Vector2 v2)
    {
        xOffset = v2.x;
        yOffset = v2.y;
    }
    /// <summary>
    /// Any other string leaves both flags as they were.
    /// </summary>
    public void SetTime(string t)
    {
        if (t == "night")
        {
            night = true;
            sunset = false;
        }
        if (t == "day")
        {
            night = false;
            sunset = false;
        }
        if (t == "sunset")
        {
            night = false;
            sunset = true;
        }
    }

    /// <summary>
    /// count starts at 0, and alpha reaches 1 once count passes 1, after about 0.2 s; the screen
    /// then stays black until FadeFromBlack or ResetEffects.
    /// </summary>
    public void FadeToBlack()
    {
        effectTexture = colors[3];
        effect = true;
        count = 0f;
        fadeToFlag = true;
        fadeFromFlag = false;
    }
    /// <summary>
    /// From 1.4 at 5 per second, count falls below 0.25 after about 0.23 s, and the overlay then
    /// turns off.
    /// </summary>
    public void FadeFromBlack()
    {
        effectTexture = colors[3];
        effect = true;
        count = 1.4f;
        fadeFromFlag = true;
        fadeToFlag = false;
        Debug.Log("Fading from  black");
    }

    /// <summary>
    /// Goes fully black on the next Update with no ramp; cutToFlag is cleared only once the effect
    /// is off.
    /// </summary>
    public void CutToBlack()
    {
        effectTexture = colors[3];
        effect = true;
        cutToFlag = true;
    }
    /// <summary>
    /// The next Update then zeroes alpha and clears all three effect flags.
    /// </summary>
    public void ResetEffects()
    {
        effect = false;
    }

    void OnGUI()
    {
        // A low depth draws this over OnGUI output with a greater depth.
        GUI.depth = -100;
        if (night == true && debug == false)
        {
            GUI.DrawTexture(new Rect(0, 0, 1000, 1000), nightImg);
        }
        if (sunset == true && debug == false)
        {
            GUI.DrawTexture(new Rect(0, 0, 1000, 1000), sunsetImg);
        }
        if (effect)
        {
            GUI.color = new Color(0f, 0f, 0f, alphaSlide);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), effectTexture);
        }

    }

    // Update is called once per frame
    void Update () {
        //emergency zoom
        if(GoToFifteen && GetComponent<Camera>().orthographicSize < 15)
        {
            GetComponent<Camera>().orthographicSize += 1.5f * Time.deltaTime;
        }

        if (fadeToFlag)
        {
            count += 5f * Time.deltaTime;
        }
        if (fadeFromFlag)
        {
            count -= 5f*Time.deltaTime;
        }
        if(effect)
        {
            if (fadeToFlag)
            {
                // The checks run in rising order so the last one passed wins; count 0.6 sets 0.25
                // and then 0.5.
                if (count > 0.25)
                {
                    alphaSlide = 0.25f;
                }
                if (count > 0.5)
                {
                    alphaSlide = 0.5f;
                }
                if (count > 0.75)
                {
                    alphaSlide = 0.75f;
                }
                if (count > 1f)
                {
                    alphaSlide = 1f;
                }
            }
            if (fadeFromFlag)
            {
                // The mirror of the fade in: count 0.6 gives 0.75 and then 0.5, and below 0.25 the
                // overlay switches off.
                if (count < 1f)
                {
                    alphaSlide = 0.75f;
                }
                if (count < 0.75)
                {
                    alphaSlide = 0.5f;
                }
                if (count < 0.5)
                {
                    alphaSlide = 0.25f;
                }
                if (count < 0.25)
                {
                    alphaSlide = 0f;
                    effect = false;
                    Debug.Log("faded from black complete");
                }
            }
            if (cutToFlag)
            {
                alphaSlide = 1f;
            }
        }
        else
        {
            alphaSlide = 0f;
            fadeToFlag = false;
            fadeFromFlag = false;
            cutToFlag = false;
        }

        if (free)
        {
            // z is fixed at -10 whatever the target's depth.
            transform.position = new Vector3(toFollow.transform.position.x + xOffset, toFollow.transform.position.y + yOffset, -10);
            // The position is set before WASD changes the offset, so each change shows on the next
            // frame.
            if (debugFree)//debug control of camera
            {
                if (Input.GetKey(KeyCode.W))
                {
                    yOffset += Time.deltaTime;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    xOffset -= Time.deltaTime;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    yOffset -= Time.deltaTime;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    xOffset += Time.deltaTime;
                }
            }
        }
        if (returnToBase)
        {
            Vector3 pos = new Vector3(toFollow.transform.position.x + xOffset, toFollow.transform.position.y + yOffset, -10);
            transform.position = Vector3.MoveTowards(transform.position,pos, 3f * Time.deltaTime);
            // MoveTowards lands exactly on pos once it is within one step, so this equality does
            // end the glide.
            if(transform.position == pos)
            {
                returnToBase = false;
                free = true;
            }
        }
    }
}
