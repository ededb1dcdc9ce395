/*
 * Runs a monster transformation or hatching cutscene as a phase state machine. Setup, accepted
 * only while phase is -1, loads the before and after sprites and palettes, applies the
 * transformation to the stored monster instance and resolves the message texts, then sets phase 0.
 * SetLive(true) shows the backdrop and enables the component so Update steps through phases 0 to
 * 8. Phase 8 calls SetLive(false), which hides everything and returns phase to -1. Several phases
 * chain within one frame because each check is a separate if.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

//Plays the monster transformation scene

public class scriptTransformArena : MonoBehaviour {
    public GameObject global;
    public GameObject mainCamera;

    public string[] text;
    public string[] transformText;
    private string[] displayText;

    public GameObject monObj;
    public GameObject transformShine;
    public GameObject flash;
    public GameObject bg;

    //0 first message
    //1 wait for message, then bloom
    //2 fade and bloom, then swap sprite
    //3 unbloom and shine
    //4 opacity to 25%
    //5 opacity to 50%, then to 100%
    //6 second message
    //7 wait for message, then fade to black
    //8 end
    private int phase = -1;

    private bool returnToFree = true;

    /// <summary>
    /// Decreases by Time.deltaTime every frame; phases 2, 5 and 8 set it and wait for it to fall
    /// below zero.
    /// </summary>
    private float timer;

    private Sprite monSprite;
    private Sprite finalMonSprite;
    private Texture2D finalMonPal;

    /// <summary>
    /// Drives the shader _Fade and the bloom intensity; raised toward 1 in phase 2, lowered in
    /// phase 3 and reset to 0 by SetLive(true).
    /// </summary>
    private float transformPercent = 0;

    public int GetPhase()
    {
        return phase;
    }

    public void Setup(int monInst, int transformationId, bool returnFree)
    {
        // Ignored while a sequence is running or finished but not yet cleared, so a second call
        // cannot swap sprites or reapply the stat multipliers.
        if (phase == -1)
        {
            global.GetComponent<scriptDayNightCycle>().Toggle(false);
            monObj.GetComponent<scriptHueShift>().enabled = false;
            returnToFree = returnFree;

            monSprite = global.GetComponent<scriptMonsters>().InstanceToSprite(monInst);
            Texture2D monSpritePal = global.GetComponent<scriptMonsters>().IndexToPalette(global.GetComponent<scriptMonsters>().InstanceToPaletteID(monInst));

            if (transformationId != -1)
            {
                // Transformations are stored three strings per entry, and the third holds the
                // resulting sprite ID, used both as a name and parsed as an integer;
                // transformationId 4, for example, reads element 14.
                string[] transformData = global.GetComponent<scriptMonsters>().GetTransformations();
                finalMonSprite = global.GetComponent<scriptMonsters>().SpriteIDToSprite(transformData[transformationId * 3 + 2]);
                double[] statBoosts = global.GetComponent<scriptMonsters>().GetTransformationStatSpread(int.Parse(transformData[transformationId * 3 + 2]));
                // The spread is indexed hp, atk, mag, spd, res, def; each applied stat is
                // multiplied, so an attack of 10 with a 1.2 entry becomes 12.
                float atk = (float)statBoosts[1];
                float mag = (float)statBoosts[2];
                float spd = (float)statBoosts[3];
                float res = (float)statBoosts[4];
                float def = (float)statBoosts[5];
                float hp = (float)statBoosts[0];

                global.GetComponent<scriptMonsters>().InstanceSetSpriteID(monInst, finalMonSprite.name);
                global.GetComponent<scriptMonsters>().InstanceSetAtk(monInst, global.GetComponent<scriptMonsters>().InstanceToAtk(monInst) * atk);
                global.GetComponent<scriptMonsters>().InstanceSetMag(monInst, global.GetComponent<scriptMonsters>().InstanceToMag(monInst) * mag);
                global.GetComponent<scriptMonsters>().InstanceSetSpd(monInst, global.GetComponent<scriptMonsters>().InstanceToSpeed(monInst) * spd);
                global.GetComponent<scriptMonsters>().InstanceSetRes(monInst, global.GetComponent<scriptMonsters>().InstanceToRes(monInst) * res);
                global.GetComponent<scriptMonsters>().InstanceSetDef(monInst, global.GetComponent<scriptMonsters>().InstanceToDef(monInst) * def);

                // With a palette, the instance switches to the transformation's palette unless the
                // lookup returns -1; without one, hue shifting is turned back on.
                if (monSpritePal != null)
                {
                    //Palette change if the monster uses a palette
                    int colorSet = global.GetComponent<scriptMonsters>().GetTransformationPaletteID(int.Parse(transformData[transformationId * 3 + 2]));
                    if(colorSet != -1)
                    {
                        global.GetComponent<scriptMonsters>().InstanceSetPaletteID(monInst, colorSet);
                    }
                }else
                {
                    monObj.GetComponent<scriptHueShift>().enabled = true;
                }

                // Update reads displayText[0] and displayText[1], so the key arrays need at least
                // two entries.
                displayText = new string[transformText.Length];
                for(int i=0;i<transformText.Length;i++)
                {
                    displayText[i] = global.GetComponent<scriptNPCData>().KeyToText(transformText[i]);
                }

            }
            else
            {
                // A transformationId of -1 plays the hatching variant: the monster starts as the
                // embryo sprite and ends as its own current sprite, with no stat changes.
                finalMonSprite = global.GetComponent<scriptMonsters>().InstanceToSprite(monInst);
                monSprite = global.GetComponent<scriptMonsters>().SpriteIDToSprite("embryo");
                displayText = new string[text.Length];
                for (int i = 0; i < text.Length; i++)
                {
                    displayText[i] = global.GetComponent<scriptNPCData>().KeyToText(text[i]);
                }
            }

            // The final palette is looked up after InstanceSetPaletteID, so it reflects the new
            // palette ID when one was assigned.
            finalMonPal = null;
            if(monSpritePal != null)
            {
                finalMonPal = global.GetComponent<scriptMonsters>().IndexToPalette(global.GetComponent<scriptMonsters>().InstanceToPaletteID(monInst));
            }

            monObj.GetComponent<SpriteRenderer>().sprite = monSprite;
            monObj.GetComponent<Renderer>().material.SetTexture("_Palette", monSpritePal);

            transformShine.GetComponent<SpriteRenderer>().enabled = false;
            phase = 0;
        }
    }

    public void SetLive(bool t)
    {
        // Only an idle or finished scene is shown or hidden; mid-sequence calls just enable or
        // disable the component, pausing Update where it stands.
        if (phase == -1 || phase == 8)
        {
            if (t == true)
            {
                bg.GetComponent<SpriteRenderer>().enabled = true;
                monObj.GetComponent<SpriteRenderer>().enabled = true;
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // Starting at 0 makes phase 2 begin from _Fade 1 and zero bloom.
                transformPercent = 0;
            }
            else
            {
                bg.GetComponent<SpriteRenderer>().enabled = false;
                monObj.GetComponent<SpriteRenderer>().enabled = false;
                phase = -1;
            }
        }

        this.enabled = t;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (phase == 0)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(displayText[0], false, string.Empty, false);
            phase = 1;
        }

        if (phase == 1)
        {
            if (global.GetComponent<scriptUIHandler>().MessageComplete())
            {
                phase = 2;
                timer = 2.0f;
                mainCamera.GetComponent<Bloom>().enabled = true;
            }
        }

        if(phase == 2)
        {
            // transformPercent climbs about 1 per second, so the fade and the bloom rise to 5 in
            // roughly the first second of the two-second timer; it can overshoot 1 by one frame's
            // delta.
            if(transformPercent < 1)
            {
                transformPercent += Time.deltaTime;
            }
            monObj.GetComponent<Renderer>().material.SetFloat("_Fade", 1.0f-transformPercent);
            mainCamera.GetComponent<Bloom>().bloomIntensity = 5.0f * transformPercent;
            if (timer < 0)
            {
                phase += 1;
                monObj.GetComponent<SpriteRenderer>().sprite = finalMonSprite;
                if (finalMonPal != null)
                {
                    monObj.GetComponent<Renderer>().material.SetTexture("_Palette", finalMonPal);
                }else
                {
                    monObj.GetComponent<scriptHueShift>().enabled = true;
                }
                timer = 2.0f;
            }
        }

        if(phase == 3)
        {
            // This phase runs for a single pass: transformPercent drops once, the shine is enabled
            // and the sequence moves to phase 4 in the same frame.
            if (transformPercent > 0)
            {
                transformPercent -= Time.deltaTime;
            }
            monObj.GetComponent<Renderer>().material.SetFloat("_Fade", 1.0f*transformPercent);
            mainCamera.GetComponent<Bloom>().bloomIntensity = 5.0f - (5.0f * transformPercent);

            monObj.GetComponent<SpriteRenderer>().enabled = false;
            transformShine.GetComponent<SpriteRenderer>().enabled = true;

            phase = 4;
        }

        if(phase == 4)
        {
            transformShine.GetComponent<SpriteRenderer>().enabled = false;

            monObj.GetComponent<SpriteRenderer>().enabled = true;
            monObj.GetComponent<Renderer>().material.SetFloat("_Transparent", 0.25f);
            monObj.GetComponent<Renderer>().material.SetFloat("_Fade", 10);

            phase = 5;
            timer = 1f;
        }

        if(phase == 5)
        {
            // Phase 4 set quarter transparency and a 1-second timer; this steps to half once the
            // timer is under 1, then to full opacity once it passes zero.
            if (timer > 0 && timer < 1)
            {
                monObj.GetComponent<Renderer>().material.SetFloat("_Transparent", 0.5f);
                monObj.GetComponent<Renderer>().material.SetFloat("_Fade", 5);
            }
            
            if(timer < 0)
            {
                monObj.GetComponent<Renderer>().material.SetFloat("_Transparent", 1.0f);
                monObj.GetComponent<Renderer>().material.SetFloat("_Fade", 1.0f);
                phase = 6;
            }
        }

        // Shows the second message and falls into phase 7, which waits for it to finish before
        // starting a 5-second fade to black.
        if (phase == 6)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(displayText[1], false, string.Empty, false);
            phase = 7;
        }

        if (phase == 7)
        {
            if(global.GetComponent<scriptUIHandler>().MessageComplete())
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                timer = 5f;
                phase = 8;
            }
        }

        if(phase == 8)
        {
            if (timer < 0)
            {
                // Since phase is 8, SetLive(false) hides the backdrop and monster, resets phase to
                // -1 and disables this component, so this block runs once.
                SetLive(false);

                // The day-night cycle switched off in Setup is restored only when the player is on
                // layer 0.
                if (GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().GetLayer() == 0)
                {
                    global.GetComponent<scriptDayNightCycle>().Toggle(true);
                    global.GetComponent<scriptDayNightCycle>().Refresh(true);
                }
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                if (returnToFree)
                {
                    global.GetComponent<scriptUIHandler>().ToggleOWMenu();
                }
            }
        }
    }
}
