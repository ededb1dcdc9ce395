/*
 * Controls a placed map event by reading named flags from the scriptEventBools component on the
 * object tagged "Global". Each time the object is enabled it checks its kill flag. If that flag is
 * set, it destroys linked objects, spawns at most one replacement, activates dependants and
 * removes itself. Separately, a hide flag and the world loader's current layer decide whether the
 * event is live, and SetLive also shows or hides the sprite when usesSprite is on.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class scriptEvent : MonoBehaviour
{
    public bool live = false;
    public int layer = 0;
    public bool canWalkOn = true;
    private bool triggered = false;
    public bool usesSprite = false;

    public string killFlag;
    public string hideIfFalseFlag;
    public string[] replaceFlags;
    public GameObject[] replaceWith;
    public GameObject[] destroyAlso; 
    public GameObject[] activateOnKill;

    // Use this for initialization
    private void Start()
    {
        // Without usesSprite the renderer is switched off at start, and SetLive never turns it
        // back on.
        if (GetComponent<SpriteRenderer>() != null)
        {
            if (!usesSprite)
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    public void OnEnable()
    {
        CheckEventBools();
    }
    public void CheckEventBools()
    {
        GameObject global = GameObject.FindGameObjectWithTag("Global");

        if (global.GetComponent<scriptEventBools>().GetValue(killFlag))
        {
            for (int i = 0; i < destroyAlso.Length; i++)
            {
                Destroy(destroyAlso[i]);
            }
            // replaceWith is indexed in step with replaceFlags, so it needs at least as many
            // entries.
            for (int i = 0; i < replaceFlags.Length; i++)
            {
               
                if (global.GetComponent<scriptEventBools>().GetValue(replaceFlags[i]))
                {
                    Instantiate(replaceWith[i], transform.position, Quaternion.identity);
                    // Setting i to the length ends the loop, so only the first set flag spawns its
                    // replacement; e.g. with A unset, B set and C set, only replaceWith[1]
                    // appears.
                    i = replaceFlags.Length;
                }
            }


            for (int i = 0; i < activateOnKill.Length; i++)
            {
                activateOnKill[i].SetActive(true);
            }

            
       

            Destroy(gameObject);
        }

        // A null or empty hideIfFalseFlag skips this block and leaves live unchanged.
        if(hideIfFalseFlag != null && hideIfFalseFlag != string.Empty)
        {
            if(!global.GetComponent<scriptEventBools>().GetValue(hideIfFalseFlag))
            {
                SetLive(false);
            }
            else
            {
                GameObject mapKeeper = GameObject.FindGameObjectWithTag("WorldLoader");
                // With the flag true, the event becomes live only if its layer matches the
                // loader's current layer; otherwise live keeps its value.
                if (mapKeeper.GetComponent<scriptWorldLoader>().layer == layer)
                {
                    SetLive(true);
                }
            }
        }
    }
    
    public int GetLayer()
    {
        return layer;
    }

    public bool IsLive()
    {
        return live;
    }

    public void Trigger(bool t)
    {
        triggered = t;
    }
    public bool isTriggered()
    {
        return triggered;
    }

    public void SetLive(bool t)
    {
        live = t;
        if (usesSprite)
        {
            GetComponent<SpriteRenderer>().enabled = t;
        }
    }
}
