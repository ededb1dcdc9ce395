/*
 * Offers breeding from a child object of the breeding generator and runs the sequence through
 * flags in Update. It reacts only when the event is live and triggered, accept is pressed, nothing
 * is in progress and the parent reports both parents set. Choosing to breed fades to black, and
 * three seconds later the screen fades in with the camera moved away and a name prompt open. Once
 * the name is entered it fades out, points the camera at the player, has the parent breed with
 * that name and untriggers the event; on the next frame it shows the farewell, fades in and resets
 * the camera.
 */
using UnityEngine;

public class scriptBreedingTrigger : MonoBehaviour
{
    
    public string[] msg0;//ask
    public string[] choice0;
    public string[] msg1;//Farewell

    private GameObject global; //a global variable to store scriptGlobal in

    private bool asked; //a local variable to see if the NPC has yet to ask the player
    private bool breeding;
    /// <summary>
    /// True while the name prompt is open; Reset leaves it alone, and only the naming block clears
    /// it.
    /// </summary>
    private bool naming;
    /// <summary>
    /// Counts down every frame; the breeding step waits for it to pass zero.
    /// </summary>
    private float timer;
    /// <summary>
    /// Set after naming; because the cleanup block comes earlier in Update, the farewell shows on
    /// the following frame.
    /// </summary>
    private bool waitingToReset;


    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
    }

    void Reset()
    {
        asked = false;
        breeding = false;
        waitingToReset = false;
    }

    
    void Update()
    {
        timer -= Time.deltaTime;
        if (GetComponent<scriptEvent>().IsLive() && asked == false && breeding == false && waitingToReset == false && GetComponent<scriptEvent>().isTriggered() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && naming == false && transform.parent.gameObject.GetComponent<scriptBreedingGenerator>().BothParentsSet())
        {
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msg0, choice0, 0f);
            asked = true;
        }

        if(asked && global.GetComponent<scriptUIHandler>().MessageComplete() && breeding == false && waitingToReset == false)
        {
            string tempReply = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            // Reply 0 starts the fade and timer; reply 1 resets.
            if (tempReply[0].ToString() == "0")//Start Breeding
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                breeding = true;
                timer = 3f;
                asked = false;
            }
            if (tempReply[0].ToString() == "1")//Leave
            {
                Reset();
            }
        }

        //after breeding, move camera
        if (breeding && timer < 0 && waitingToReset == false)
        {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            global.GetComponent<scriptScreenEffects>().CameraJump(new Vector3(-100, -100, 0));
            global.GetComponent<scriptUIHandler>().ToggleTextEntry("You dream of a Monster. What is it's name?");
            naming = true;
            breeding = false;
        }
        if (waitingToReset)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(msg1, true, string.Empty, false);
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            global.GetComponent<scriptScreenEffects>().CameraReset();
            Reset();
        }
        if(naming && waitingToReset == false && global.GetComponent<scriptUIHandler>().EntryDone())
        {
            Debug.Log("Naming complete");
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            GameObject tempPlayer = GameObject.FindGameObjectWithTag("Player");
            global.GetComponent<scriptScreenEffects>().CameraJump(tempPlayer.transform.position);
            transform.parent.gameObject.GetComponent<scriptBreedingGenerator>().BreedMonsters(global.GetComponent<scriptUIHandler>().GetEntry());
            GetComponent<scriptEvent>().Trigger(false);
            waitingToReset = true;
            naming = false;
        }

    }
}
