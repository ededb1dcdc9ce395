/*
 * Plays the egg-hatching scene. Setup turns the chosen egg record into a new monster, then loads
 * the egg and monster sprites with a shared palette. Update then steps a numbered phase field
 * through a message, the shake, the flash, the reveal, naming and the fade-out. Phase -1 means
 * idle: Setup only runs from there and moves to phase 0, and SetLive(false) returns the scene to
 * -1. The phase checks are separate ifs rather than else-ifs, so several steps can run in one
 * frame, for example 3, 4 and 5. After the closing fade, control goes back to the overworld menu
 * and the day/night cycle.
 */
using UnityEngine;

public class scriptEggArena : MonoBehaviour
{
    public GameObject global;
    public string[] text;
    private string[] displayText;

    public GameObject eggObj;
    public GameObject monObj;
    public GameObject[] eggShine;
    public GameObject flash;
    public GameObject bg;

    /// <summary>
    /// -1 is idle and 0 to 10 are the hatching steps run by Update.
    /// </summary>
    private int phase = -1;

    float timer;

    private Sprite monSprite;
    public string tempName;
    private Vector3 eggPos = Vector3.zero;

    public void Setup(int eggId)
    {
        if(phase == -1)
        {
            global.GetComponent<scriptDayNightCycle>().MakeDay();

            Debug.Log("Hatching egg:"+eggId);
            displayText = new string[text.Length];
            for(int i = 0; i < text.Length;i++)
            {
                displayText[i] = global.GetComponent<scriptNPCData>().KeyToText(text[i]);
            }
            string[] eggs = global.GetComponent<scriptMonsters>().GetEggs();
            // The egg record is '|'-separated. Field 0 is the index passed to IndexToEggSprite,
            // field 11 is the palette index ("-1" turns on hue shifting) and field 13 is copied to
            // tempName.
            string[] editing = eggs[eggId].Split(new string[] { "|" }, System.StringSplitOptions.None);
            
            // The index is zero-padded to three digits, so "7" becomes "007".
            Sprite eggSprite = global.GetComponent<scriptMonsters>().IndexToEggSprite(int.Parse(editing[0]).ToString("000"));
            Texture2D pal = global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(editing[11]));
            tempName = editing[13];

            // The monster is added and the egg removed before anything is shown. The sprite lookup
            // below takes the last entry of list as the new monster.
            global.GetComponent<scriptMonsters>().AddMonsterExtract(editing,true);
            global.GetComponent<scriptMonsters>().RemoveEgg(eggId);

            monSprite = global.GetComponent<scriptMonsters>().InstanceToSprite(global.GetComponent<scriptMonsters>().list.Length-1);

            eggObj.GetComponent<SpriteRenderer>().sprite = eggSprite;
            eggObj.GetComponent<Renderer>().material.SetTexture("_Palette",pal);

            monObj.GetComponent<SpriteRenderer>().sprite = monSprite;
            monObj.GetComponent<Renderer>().material.SetTexture("_Palette",pal);

            monObj.GetComponent<scriptHueShift>().enabled = false;
            eggObj.GetComponent<scriptHueShift>().enabled = false;
            // Palette index -1 enables the hue-shift script on both sprites. Any other value
            // leaves them off, as set just above.
            if(editing[11] == "-1")
            {
                monObj.GetComponent<scriptHueShift>().enabled = true;
                eggObj.GetComponent<scriptHueShift>().enabled = true;

            }

            for(int i = 0; i < eggShine.Length;i++)
            {
                eggShine[i].SetActive(false);
            }
            monObj.GetComponent<SpriteRenderer>().enabled = false;

            phase = 0;

        }
    }

    /// <summary>
    /// Sprites are only changed while idle (-1) or finished (10), so a mid-hatch call only toggles
    /// enabled. Passing false hides all three sprites and resets phase to -1, which lets Setup run
    /// for the next egg.
    /// </summary>
    public void SetLive(bool t)
    {
        if(phase == -1 || phase == 10)
        {
            if(t)
            {
                bg.GetComponent<SpriteRenderer>().enabled = true;
                monObj.GetComponent<SpriteRenderer>().enabled = false;
                eggObj.GetComponent<SpriteRenderer>().enabled = true;
                
            }else{
                bg.GetComponent<SpriteRenderer>().enabled = false;
                monObj.GetComponent<SpriteRenderer>().enabled = false;
                eggObj.GetComponent<SpriteRenderer>().enabled = false;
                phase = -1;
            }
        }

        // Disabling the component stops Update, which is how the scene halts once phase 10 calls
        // SetLive(false).
        enabled = t;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if(phase == 0)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(displayText[0],false,string.Empty,false);
            eggPos = eggObj.transform.position;
            phase = 1;
        }
        if(phase == 1)
        {
            if(global.GetComponent<scriptUIHandler>().MessageComplete() || !global.GetComponent<scriptUIHandler>().showMessage)
            {
                phase = 2;
                timer = 2f;
            }
        }
        if(phase == 2)
        {
            // Each frame moves the egg by a random horizontal offset within ±0.5 of the position
            // stored in phase 0 and requests the shake sound. This lasts 2 seconds.
            eggObj.transform.position = new Vector3(eggPos.x + Random.Range(-0.5f,0.5f),eggPos.y,eggPos.z);
            global.GetComponent<scriptJukebox>().PlaySFX("sfxEggShake");
            if(timer < 0)
            {
                phase = 3;
                timer = 2f;
            }
        }
        // Restores the stored position so the egg is not left offset, then swaps the egg sprite
        // for the shine objects.
        if(phase == 3)
        {
            eggObj.transform.position = eggPos;
            eggObj.GetComponent<SpriteRenderer>().enabled = false;
            for(int i = 0; i < eggShine.Length;i++)
            {
                eggShine[i].SetActive(true);
            }
            phase = 4;
        }
        if(phase == 4)
        {
            global.GetComponent<scriptJukebox>().Play("sfxEggHatch");
            monObj.GetComponent<SpriteRenderer>().enabled = true;
            // Phase 4 sets timer to 1 and phase 5 runs in the same frame, where timer is exactly
            // 1. So the 0.25/10 look lasts only that frame, the 0.5/5 step applies from the next
            // frame, and full opacity (1, fade 1) comes after about one second.
            monObj.GetComponent<Renderer>().material.SetFloat("_Transparent",0.25f);
            monObj.GetComponent<Renderer>().material.SetFloat("_Fade",10);
            phase = 5;
            timer = 1f;
        }
        if(phase == 5)
        {
            if(timer > 0 && timer < 1)
            {
                monObj.GetComponent<Renderer>().material.SetFloat("_Transparent",0.5f);
                monObj.GetComponent<Renderer>().material.SetFloat("_Fade",5);
            }

            if(timer < 0)
            {
                monObj.GetComponent<Renderer>().material.SetFloat("_Transparent",1f);
                monObj.GetComponent<Renderer>().material.SetFloat("_Fade",1);
                phase = 6;
            }

        }
        if(phase == 6)
        {

            for(int i = 0; i < eggShine.Length;i++)
            {
                eggShine[i].SetActive(false);
            }

            global.GetComponent<scriptUIHandler>().ShowMessage(displayText[1],false,string.Empty,false);
            phase = 7;
        }
        if(phase == 7)
        {    
            if(global.GetComponent<scriptUIHandler>().MessageComplete() || !global.GetComponent<scriptUIHandler>().showMessage)
            {
                global.GetComponent<scriptUIHandler>().ToggleTextEntry(displayText[2]);
                phase = 8;
            }
        }
        // Mute is repeated every frame while the name entry is open; phase 10 unmutes.
        if(phase == 8)
        {
            global.GetComponent<scriptJukebox>().Mute(true);
            if(global.GetComponent<scriptUIHandler>().EntryDone())
            {
                // The entered name goes to the last monster in list, the one created in Setup.
                global.GetComponent<scriptMonsters>().InstanceSetName(global.GetComponent<scriptMonsters>().list.Length-1,global.GetComponent<scriptUIHandler>().GetEntry());
                phase = 9;
            }
        }
        if(phase == 9)
        {
            // Phase 10 is entered in this same frame with a 5-second timer, so the restore steps
            // below wait for the fade.
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            timer = 5f;
            phase = 10;
        }
        if(phase == 10 && timer < 0)
        {
            global.GetComponent<scriptJukebox>().Mute(false);
            global.GetComponent<scriptJukebox>().PlayPreviousSong();
            SetLive(false);
            global.GetComponent<scriptUIHandler>().ToggleOWMenu();
            global.GetComponent<scriptDayNightCycle>().MakeActive();
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        }
    }
}
