using UnityEngine;

/// <summary>
/// Opens the shop for the item list when the player presses accept on a live, triggered event; the
/// first visit plays intro dialogue instead.
/// </summary>
public class scriptShopTrigger : MonoBehaviour
{
    //Attributes
    private GameObject global;
    private GameObject player;
    /// <summary>
    /// Starts at 0 and is reduced every frame. Setting it to 1 opens the shop about 0.9 seconds
    /// later, once the fade to black has run.
    /// </summary>
    private float timer;
    private bool asked;
    private bool fading;

    public bool initDialogue;

    public int[] itemList;

    // Start is called before the first frame update
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Reset()
    {
        asked = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        
        if (GetComponent<scriptEvent>().IsLive()&&!asked && player.GetComponent<scriptOWPlayer>().GetCanMove() && GetComponent<scriptEvent>().isTriggered() && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
        {
            // Check if this is the shopkeeper's first time
            if (global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();

                timer = 1;
                fading = true;

            }
            if (!global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
            {
                // Do intro dialogue, and update timer
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000727"),false,"Shopkeeper",true);
                global.GetComponent<scriptEventBools>().SetValue("flagGotBackpack", true);

                initDialogue = true;
            }

        }


        // Runs once, in the first frame after the fade's timer falls below 0.1.
        if (fading && timer < .1)
        {
            fading = false;
            player.GetComponent<scriptOWPlayer>().Halt();

            global.GetComponent<scriptUIHandler>().ToggleShopMenu(true, itemList);
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();

            asked = true;
        }

        // About six seconds after opening, the trigger can be used again.
        if (timer < -5)
        {
            asked = false;
        }

        // Erase the initDialogue flag when the dialogue is over
        if (initDialogue && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            player.GetComponent<scriptOWPlayer>().SetCanMove(true);
            initDialogue = false;
        }
        
    }
}
