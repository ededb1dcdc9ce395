/*
 * Runs a fusion event as a state machine that advances once per frame in Update. It starts when
 * the player presses accept while touching a live event and the parent generator has both parents
 * set. It then asks a question, plays an animation, mixes the two monsters, shows the result with
 * flickering static copies, asks for a species name, stores it and hands control back. The state
 * field picks the step and the shared countdown timer gates each change; every step sets the timer
 * the next one waits on. The player is halted at the start and freed on decline, on cancel, or
 * after the final fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class scriptFusionTrigger : MonoBehaviour
{
    public string[] msg0;
    public string[] choice0;
    public string[] msg1;
    public GameObject animation;
    public GameObject monsterPreview;
    public Sprite[] anim;
    public Texture2D[] fusePalettes;
    public GameObject fusionScreen;
    GameObject global;
    GameObject player;
    /// <summary>
    /// Current step: 0 idle, 1 waiting on the yes/no answer, 2 to 4 timed animation and result
    /// display, 5 waiting for the name entry, 6 fading back in; Reset returns it to 0.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Counts down by frame time in every Update; each step sets it, and the next step fires once
    /// it drops below zero.
    /// </summary>
    float timer;
    bool waitingToReset;
    /// <summary>
    /// Static copies of the result sprite; each fusionStaticCount entry is the remaining visible
    /// time of the copy at the same index, and the random pick below uses indexes 0 to 3 of both
    /// arrays.
    /// </summary>
    public GameObject[] fusionStatic;
    public float[] fusionStaticCount;
    /// <summary>
    /// Palettes alternated over the static copies by index parity.
    /// </summary>
    public Texture2D[] fusionPal;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }
    void Reset()
    {

        state = 0;
    }
    /// <summary>
    /// Sets the sprite to a facing frame for the direction code chosen in Update: 0 player above, 1
    /// right, 2 below, 3 left; any other value leaves the sprite unchanged.
    /// </summary>
    public void FaceDirection(int d)
    {
        switch (d)
        {
            case 0:
                GetComponent<SpriteRenderer>().sprite = anim[15]; break;
            case 1:
                GetComponent<SpriteRenderer>().sprite = anim[5]; break;
            case 2:
                GetComponent<SpriteRenderer>().sprite = anim[0]; break;
            case 3:
                GetComponent<SpriteRenderer>().sprite = anim[10]; break;

        }
    }
    void Update()
    {
        timer -= Time.deltaTime;
        if (GetComponent<scriptEvent>().IsLive())
        {
            if (state == 0 && timer < 0 && GetComponent<scriptEvent>().isTriggered() &&
                global.GetComponent<scriptInputManager>().OnButtonDown("accept") && player.GetComponent<scriptOWPlayer>().GetCanMove())
            {

                //orient sprite
                int dir = 0;
                // The vertical checks come last, so they win on diagonals: a player at offset (1,
                // 1) gives 1 and then 0. Within 0.5 on both axes dir stays 0.
                if (player.transform.position.x > transform.position.x + 0.5f) { dir = 1; }
                if (player.transform.position.x < transform.position.x - 0.5f) { dir = 3; }
                if (player.transform.position.y > transform.position.y + 0.5f) { dir = 0; }
                if (player.transform.position.y < transform.position.y - 0.5f) { dir = 2; }
                FaceDirection(dir);

                // The question is only asked once the parent generator reports both fusion parents
                // set; otherwise the sprite just turns.
                if (transform.parent.gameObject.GetComponent<scriptFusionGenerator>().BothParentsSetFusion())
                {
                    player.GetComponent<scriptOWPlayer>().Halt();
                    Debug.Log("ONE");
                    global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msg0, choice0);
                    Debug.Log("TWO");
                    monsterPreview.transform.position = player.transform.position + new Vector3(0, 1f, 0);
                    Debug.Log("THREE");
                    state = 1;
                    // Cancel in step 1 is ignored for these 0.2 seconds.
                    timer = .2f;
                }
            }
        }
        if (state == 1)
        {
            //ask monsters ready to fuse
            //canvas show wants to fuse these monsters? Yes, No
            //state 1
            if (global.GetComponent<scriptUIHandler>().MessageComplete())
            {
                string choice = global.GetComponent<scriptUIHandler>().GetChoiceReport();
                // The first character of the choice report picks the answer: "0" goes on to the
                // fusion after a 2-second wait, "1" declines and frees the player.
                if (choice[0].ToString() == "0")
                {
                    state = 2;
                    timer = 2;
                    player.GetComponent<scriptOWPlayer>().Halt();
                }
                if (choice[0].ToString() == "1")
                {
                    Reset();
                    player.GetComponent<scriptOWPlayer>().Free();
                    // Keeps step 0 from starting again for 0.2 seconds.
                    timer = .2f;
                }

            }
            //no hit
            if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && timer < 0)
            {
                Reset();
                player.GetComponent<scriptOWPlayer>().Free();
            }
        }
        if (state == 2)
        {
            if (timer < 0)
            {
                // After 2 seconds the animation object is shown for 3 seconds.
                animation.SetActive(true);

                state = 3;
                timer = 3;
            }
        }
        if (state == 3)
        {
            if (timer < 0)
            {
                //fuse result text monster
                animation.SetActive(false);
                // Mixes the parents through the generator, then reads the fusion array back; the
                // preview's sprite and palette come from its entry 2.
                transform.parent.gameObject.GetComponent<scriptFusionGenerator>().MixMonsters("tempname", 0, 0);
                int[] show = global.GetComponent<scriptMonsters>().GetFusionMonsters();
                monsterPreview.SetActive(true);
                monsterPreview.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(show[2]);
                int pal = global.GetComponent<scriptMonsters>().InstanceToPaletteID(show[2]);
                monsterPreview.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(pal));

                //init static 
                for (int i = 0; i < fusionStatic.Length; i++)
                {
                    fusionStatic[i].GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(show[2]);
                    fusionStatic[i].GetComponent<Renderer>().material.SetTexture("_Palette", fusionPal[i % 2]);
                    fusionStatic[i].GetComponent<Renderer>().material.SetFloat("_Transparent", .5f);
                    fusionStatic[i].GetComponent<Renderer>().material.SetFloat("_Fade", 0.5f);
                }

                state = 4;
                timer = 4;
                global.GetComponent<scriptUIHandler>().ShowMessage("A bold new child rises to meet the day...", false);
            }

        }
        // Flicker runs through steps 3 to 5: each copy hides once its countdown drops below zero.
        // On about one frame in 40, a random copy among the first four is shown again for 0.2
        // seconds.
        if (state == 3 || state == 4 || state == 5)
        {
            //update fusion static
            for (int i = 0; i < fusionStatic.Length; i++)
            {
                fusionStaticCount[i] -= Time.deltaTime;
                if (fusionStaticCount[i] < 0)
                {
                    fusionStatic[i].SetActive(false);
                }
            }
            if (Random.Range(0, 40) < 1)
            {

                int num = Mathf.FloorToInt(Random.Range(0, 4));
                fusionStatic[num].SetActive(true); fusionStaticCount[num] = 0.2f;
            }
        }
        // After the 4-second message, the name entry opens and step 5 waits for it.
        if (state == 4 && timer < 0)
        {
            //name monster
            global.GetComponent<scriptUIHandler>().ToggleTextEntry("What is this new species called?");
            state = 5;
        }
        // The entered text becomes the nickname of monster fusion[2] and is registered in the
        // notebook with that monster's sprite and palette. The parents are then consumed and the
        // event trigger cleared, all under a fade to black.
        if (state == 5 && global.GetComponent<scriptUIHandler>().EntryDone())
        {
            //fusion naming complete
            Debug.Log("Naming complete");
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            string name = global.GetComponent<scriptUIHandler>().GetEntry();
            int monsID = global.GetComponent<scriptMonsters>().fusion[2];
            string nickname = global.GetComponent<scriptUIHandler>().GetEntry();
            global.GetComponent<scriptMonsters>().nicknames[monsID] = nickname;
            global.GetComponent<scriptNotebook>().RegisterMonster(global.GetComponent<scriptMonsters>().sprites[monsID], global.GetComponent<scriptMonsters>().palettes[monsID], nickname);
            transform.parent.gameObject.GetComponent<scriptFusionGenerator>().ConsumeParentsFusion();
            GetComponent<scriptEvent>().Trigger(false);

            state = 6;
            timer = 1;
        }
        // One second later the preview hides, the screen fades in and the player is freed. Reset
        // to 0 lets the event start again once the timer is below zero.
        if (state == 6 && timer < 0)
        {
            monsterPreview.SetActive(false);

            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            player.GetComponent<scriptOWPlayer>().Free();
            Reset();
        }
    }
}
