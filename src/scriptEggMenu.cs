/*
 * Runs the incubator screen. Start fills up to six egg slots with each stored egg's sprite and
 * palette. Update moves a chosen-egg index, randomly animates the other eggs, and switches between
 * a row view and a zoom view. Each view switch goes through a screen fade: accept or cancel starts
 * the fade, and Toggle is called near its end. delayCount throttles both input and Toggle.
 */
using UnityEngine;

public class scriptEggMenu : MonoBehaviour
{
    public GameObject[] eggs;
    public GameObject[] eggHolders;

    private GameObject global;

    public GameObject shade;
    
    public Sprite eggsRay;

    public Sprite incubator;
    public float animSpeed = 1f;

    float delayCount = 1f;
    float fadeTimer = -1;
    bool fading;
    float animCount;

    int chosenEgg;
    int view;

    Vector3 eggPosHold;
    int eggDepthHold;
    Sprite eggSpriteHold;

    /// <summary>
    /// Fixed at six entries; eggs, eSpr and ePal are indexed together by egg position.
    /// </summary>
    Sprite[] eSpr;
    Texture2D[] ePal;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        transform.position = player.transform.position;        
        

        eSpr = new Sprite[6];
        ePal = new Texture2D[6];

        // Both loops run over the stored egg count, which has to stay within six and within the
        // eggs array length.
        string[] eggArray = global.GetComponent<scriptMonsters>().eggs;
        for(int i = 0; i < eggArray.Length; i++)
        {
            eSpr[i] = global.GetComponent<scriptMonsters>().InstanceToEggSprite(i);
            ePal[i] = global.GetComponent<scriptMonsters>().InstanceToEggPalette(i);
        }
        for(int i = 0; i < eggArray.Length; i++)
        {
            // Slots whose sprite lookup returned null keep their scene sprite and material.
            if(eSpr[i] != null)
            {
                eggs[i].GetComponent<SpriteRenderer>().sprite = eSpr[i];
                eggs[i].GetComponent<Renderer>().material.SetTexture("_Palette",ePal[i]);
            }
        }

        shade.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Only acts when delayCount is below zero, then blocks further toggles for 2 seconds.
    /// </summary>
    void Toggle()
    {
        if(delayCount < 0)
        {
            switch(view)
            {
                // The zoom case saves the holder position, sorting order and sprite so that case 1
                // can restore them. It then centres the holder, shows the eggsRay sprite at
                // sorting order 109 and turns on the shade.
                case 0:
                    eggPosHold = eggHolders[chosenEgg].transform.localPosition;
                    eggDepthHold = eggs[chosenEgg].GetComponent<SpriteRenderer>().sortingOrder;
                    eggSpriteHold = eggs[chosenEgg].GetComponent<SpriteRenderer>().sprite;
                    eggHolders[chosenEgg].transform.localPosition = new Vector3(0,0,0);
                    eggs[chosenEgg].GetComponent<SpriteRenderer>().sprite = eggsRay;
                    eggs[chosenEgg].GetComponent<SpriteRenderer>().sortingOrder = 109;
                    shade.GetComponent<SpriteRenderer>().enabled = true;
                    view = 1;
                    Debug.Log("Incubator: Going to Zoom View");
                break;
                case 1:
                    eggHolders[chosenEgg].transform.localPosition = eggPosHold;
                    eggs[chosenEgg].GetComponent<SpriteRenderer>().sprite = eggSpriteHold;
                    eggs[chosenEgg].GetComponent<SpriteRenderer>().sortingOrder = eggDepthHold;
                    shade.GetComponent<SpriteRenderer>().enabled = false;
                    view = 0;
                    Debug.Log("Incubator: Back to standard view");
                break;

            }

            delayCount = 2f;
        }

    }

    /// <summary>
    /// A random draw picks one egg. Above 0.8 gives egg 0 (20%); eggs 1 and 2 get 15% each; egg 3
    /// gets 5%; eggs 4 and 5 get 15% each. A draw of 0.15 or below (15%) animates none. The chosen
    /// egg is never animated, and roll or hop are equally likely.
    /// </summary>
    void Animate()
    {
        float num = Random.Range(0f,1f);
        int pick = -1;
        if(num > 0.8)
        {
            pick = 0;
        }else if(num > 0.65){
            pick = 1;
        }
        else if(num > 0.5){
            pick = 2;
        }
        else if(num > 0.45){
            pick = 3;
        }
        else if(num > 0.3){
            pick = 4;
        }
        else if(num > 0.15){
            pick = 5;
        }
        if(pick != -1 && pick != chosenEgg)
        {
            float n = Random.Range(0f,1f);
            if(n > 0.5)
            {
                eggs[pick].GetComponent<Animation>().Play("eggRoll");
            }
            else
            {
                eggs[pick].GetComponent<Animation>().Play("eggHop");
            }
            
        }

    }

    void Update()
    {
        delayCount -= Time.deltaTime;
        fadeTimer -= Time.deltaTime;
        animCount -= Time.deltaTime;
        // In zoom view the chosen egg drifts toward a point 1.8 units above this object at 0.4
        // units per second.
        if(view != 0)
        {
            eggs[chosenEgg].transform.position = Vector3.MoveTowards(eggs[chosenEgg].transform.position,transform.position + new Vector3(0,1.8f,0), 0.4f * Time.deltaTime);
        }
        if(animCount < 0)
        {
            Animate();
            animCount = animSpeed;
        }
        // Fires once, in the first frame after fadeTimer falls below 0.1, near the end of the
        // 0.5 second fade.
        if(fading && fadeTimer < 0.1)
        {
            fading = false;
            Toggle();
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        }

        if(delayCount < 0)
        {
            // Up and down only change the chosen egg in row view, clamped to 0..5, with a 0.1
            // second repeat delay.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("up") && chosenEgg < 5 && view == 0)
            {
                chosenEgg++;
                delayCount = 0.1f;

            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("down") && chosenEgg > 0 && view == 0)
            {
                chosenEgg--;
                delayCount = 0.1f;
            }

            // Accept fades in either view, so it zooms both in and out; cancel only works in zoom
            // view. The 0.1 delay set here has run out by the time Toggle runs about 0.4 seconds
            // later.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                fadeTimer = 0.5f;
                fading = true;
                delayCount = 0.1f;
            }
            if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && view == 1)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                fadeTimer = 0.5f;
                fading = true;
                delayCount = 0.1f;
            }
        }
    }
}
