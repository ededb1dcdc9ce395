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

            }
            if (!global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
            {
                // Do intro dialogue, and update timer
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000727"),false,"Shopkeeper",true);
                global.GetComponent<scriptEventBools>().SetValue("flagGotBackpack", true);

                initDialogue = true;
            }

        }


        // The window is 0.1 seconds wide and covers several frames, so Halt, ToggleShopMenu and
        // FadeFromBlack can run more than once.
        if (timer < .1 && timer > 0)
        {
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
