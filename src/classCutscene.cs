/*
 * Runs a scripted sequence of steps once the player walks into its trigger while the object is
 * live and on the world loader's current layer. Subclasses override RunStep. In each step they set
 * nextTrigger, and ctimer if needed, to choose how Update advances: "timer" waits for ctimer to
 * drop below zero, "messageComplete" waits for the UI message, and an empty string runs the same
 * step again every frame. When step reaches finalStep, Destr raises setFlag, fades the follow
 * monster back in and destroys the object. Event flags are rechecked every 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class classCutscene : classObject
{
    /// <summary>
    /// Countdown in seconds. It only decreases while started and only matters when nextTrigger is
    /// "timer".
    /// </summary>
    public float ctimer = 0;
    public bool started = false;
    /// <summary>
    /// -1 means the sequence has not begun. On the first started frame, Update sets it to 0 and
    /// runs step 0.
    /// </summary>
    public int step = -1;
    public int finalStep = 0;
    public bool dontDestroy = false;
    public bool dontFadeMonster = false;
    public string nextTrigger = string.Empty;
    public string setFlag;

    /// <summary>
    /// Starts at 0, so the first Update calls Refresh again right after Start, and then every 10
    /// seconds.
    /// </summary>
    private float refreshTimer = 0;

    public override void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        Refresh();
    }

    public void Refresh()
    {
        CheckEventBools();
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (worldLoader.GetComponent<scriptWorldLoader>().layer == layer)
            {
                if(live)
                {
                    if(!dontFadeMonster)
                    {
                        // Unless dontFadeMonster is set, the follow monster fades out for the
                        // cutscene. Destr always fades it back in.
                        GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeOut();
                    }
                    started = true;
                    player.GetComponent<scriptOWPlayer>().SetSpeed(-1);
                }
            }
        }
    }

    /// <summary>
    /// The base version only handles step 0: it clears nextTrigger and ctimer, so Update runs the
    /// step again each frame.
    /// </summary>
    public virtual void RunStep(int s)
    {
        
        switch(s)
        {

            case 0:
            Debug.Log("test");
            nextTrigger = string.Empty;
            ctimer = 0;
            break;
            
        }
        
    }

    public void Reset()
    {
        step = -1;
        started = false;
    }

    public virtual void CustomUpdate()
    {

    }

    void Update()
    {
        if(global.GetComponent<scriptUIHandler>().debugFunctions)
        {
        // Debug shortcut, active only when debugFunctions is on: F11 jumps step to finalStep and
        // arms the timer trigger with zero time.
        if(Input.GetKeyDown(KeyCode.F11))
            {
            step = finalStep;
            nextTrigger = "timer";
            ctimer = 0;
            }
        }
        
        refreshTimer -= Time.deltaTime;
        if(refreshTimer < 0)
        {
            Refresh();
            refreshTimer = 10;
        }
        if(started)
        {
            ctimer -= Time.deltaTime;

            // trigger first step step
            if(step<0)
            {
                step = 0;
                RunStep(step);
            }

            // advancing to next step
            if(nextTrigger == "timer")
            {
                if(ctimer < 0)
                {
                    step += 1;
                    // Destroy takes effect at the end of the frame, so RunStep for the final step
                    // still runs after Destr.
                    if(finalStep == step)
                    {
                        Destr();
                    }
                    RunStep(step);
                }
            }

            //go to next step after message complete
            if(nextTrigger == "messageComplete")
            {
                if(global.GetComponent<scriptUIHandler>().MessageComplete())
                {
                    step += 1;
                    if(finalStep == step)
                    {
                        Destr();
                    }
                    RunStep(step);
                }
            }

            // With no trigger, step never advances here. The current step runs every frame until
            // it sets a trigger itself. At finalStep the object is destroyed unless dontDestroy is
            // set.
            if(nextTrigger == string.Empty)
            {
                if(finalStep == step)
                {
                    if(!dontDestroy) Destr();
                }
                RunStep(step);
            }

            
        }
        CustomUpdate();
    }

    void Destr()
    {
        // setFlag is written to scriptEventBools only when it is non-empty.
        if(setFlag != null && setFlag != string.Empty)
        {
            global.GetComponent<scriptEventBools>().SetValue(setFlag, true);
        }
        GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
        Destroy(this.gameObject);
    }

}
