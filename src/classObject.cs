/*
 * Base component for world objects. It ties a layer and a live state to event flags stored in
 * scriptEventBools on the Global object. CheckEventBools runs on enable and when other code calls
 * it. It destroys the object once killFlag is set, hides it while hideIfFalseFlag is false, and
 * swaps in the replaceWith prefab for the first replaceFlags entry that is true. SetLive switches
 * the sprite renderer and box colliders, and when enabling it also passes the state to children on
 * the current world layer. OnDestroy makes each refreshOnKill object recheck its flags, so one
 * object's removal can update others.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class classObject : MonoBehaviour
{
    public string nameString = string.Empty;

    /// <summary>
    /// Compared with scriptWorldLoader.layer: children and hide-flag objects are made live only
    /// when the two match.
    /// </summary>
    public int layer = 0;
    public bool live;
    public bool usesSprite = true;
    public float timer = 30;

    public bool onlySpecialNight = false;

    public string killFlag;

    public string hideIfFalseFlag;

    /// <summary>
    /// Parallel to replaceWith: when flag i is true, prefab i is spawned in this object's place.
    /// </summary>
    public string[] replaceFlags;
    public GameObject[] replaceWith;

    public GameObject replaceOnKill;
    public GameObject[] activateOnKill;
    public GameObject[] refreshOnKill;
    public GameObject[] destroyAlso;

    public GameObject[] children;

    public GameObject global;
    public GameObject worldLoader;
    public GameObject player;

    public bool canWalkOn = false;

    /// <summary>
    /// Set once a replacement has been spawned. Later CheckEventBools calls before the deferred
    /// Destroy then spawn nothing more.
    /// </summary>
    private bool cueToDestroy = false;



    public virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if(!usesSprite)
        {
            Destroy(GetComponent<SpriteRenderer>());
        }
    }

    /// <summary>
    /// OnEnable can run before Start, which is why CheckEventBools finds global itself when it is
    /// null.
    /// </summary>
    public void OnEnable()
    {
        CheckEventBools();
    }

    public void CheckEventBools()
    {
        if(!cueToDestroy)
        {
            if(global == null)
            {
                global = GameObject.FindGameObjectWithTag("Global");
            }
            // Destroy is deferred, so the hide-flag and replace checks below still run during this
            // call.
            if(global.GetComponent<scriptEventBools>().GetValue(killFlag))
            {
                for(int i = 0; i < destroyAlso.Length; i++)
                {
                    Destroy(destroyAlso[i]);
                }

                for(int i = 0; i < activateOnKill.Length; i++)
                {
                    if(activateOnKill[i] != null)
                    {
                        activateOnKill[i].SetActive(true);
                    }
                }

                Destroy(this.gameObject);
                
            }

            // If the flag is false the object is hidden. If it is true the object is shown only
            // when on the current layer; otherwise live stays as it is.
            if(hideIfFalseFlag != null && hideIfFalseFlag != string.Empty)
            {
                if(!global.GetComponent<scriptEventBools>().GetValue(hideIfFalseFlag))
                {
                    SetLive(false);
                }
                else
                {
                    if(worldLoader == null)
            {
                worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
            }
            if(worldLoader.GetComponent<scriptWorldLoader>().layer == layer)
            {
                SetLive(true);
            }
                }
            }

            for(int i = 0; i < replaceFlags.Length; i++)
            {
                if(global.GetComponent<scriptEventBools>().GetValue(replaceFlags[i]))
                {
                    Instantiate(replaceWith[i], transform.position, Quaternion.identity);
                    // Both the assignment and the break end the loop, so only the first true flag
                    // causes a replacement.
                    i = 200;
                    cueToDestroy = true;
                    Destroy(this.gameObject);
                    break;
                }
            }
        }
    }

    public void Kill()
    {
        if(global == null)
        {
            global = GameObject.FindGameObjectWithTag("Global");
        }

                for(int i = 0; i < destroyAlso.Length; i++)
                {
                    Destroy(destroyAlso[i]);
                }

                for(int i = 0; i < activateOnKill.Length; i++)
                {
                    activateOnKill[i].SetActive(true);
                }
        
        
        
        // This loop does not return. A matching replaceWith prefab and replaceOnKill can therefore
        // both be spawned in one Kill call.
        for(int i = 0; i < replaceFlags.Length; i++)
        {
            if(global.GetComponent<scriptEventBools>().GetValue(replaceFlags[i]))
            {
                Instantiate(replaceWith[i], transform.position, Quaternion.identity);
                
                i = replaceFlags.Length;
                
                Destroy(this.gameObject);
            }
        }

        if(replaceOnKill != null)
        {
            Instantiate(replaceOnKill, transform.position, Quaternion.identity);
        }
        Destroy(this.gameObject);
    }




    public virtual int GetLayer()
    {
        return layer;
    }

    public virtual bool IsLive()
    {
        return live;
    }

    /// <summary>
    /// Children and NPC children are only updated when enabling (t true); disabling leaves them as
    /// they are.
    /// </summary>
    public virtual void SetLive(bool t)
    {
        if(worldLoader == null)
            {
                worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
            }
        live = t;

        


        
        if(GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().enabled = t;
        }

        for(int i = 0; i < children.Length; i++)
        {
            if(children[i] != null)
            {

                if(t)
                {
                    if(children[i].GetComponent<classObject>() != null)
                    {
                        // A child that has both classObject and scriptNPCClass is handled once by
                        // each of the two blocks.
                        if(children[i].GetComponent<classObject>().layer == worldLoader.GetComponent<scriptWorldLoader>().layer)
                        {
                            children[i].GetComponent<classObject>().SetLive(t);
                            if(t)
                            {
                                children[i].GetComponent<classObject>().CheckEventBools();
                            }
                        }
                    }
                    if(children[i].GetComponent<scriptNPCClass>() != null)
                    {
                        if(children[i].GetComponent<scriptNPCClass>().layer == worldLoader.GetComponent<scriptWorldLoader>().layer)
                        {
                            children[i].GetComponent<scriptNPCClass>().SetLive(t);
                            if(t)
                            {
                                children[i].GetComponent<scriptNPCClass>().CheckEventBools();
                            }
                        }
                    }
                }
                
            }
        }

        BoxCollider2D[] bc = GetComponents<BoxCollider2D>();
        for(int j = 0; j < bc.Length; j++)
        {
            bc[j].enabled = t;
        }

        // Example: enabling an onlySpecialNight object on a normal night makes this call
        // SetLive(false). That call sees live as false and does not recurse again.
        if(onlySpecialNight && live && !global.GetComponent<scriptDayNightCycle>().specialNight)
        {
            SetLive(false);
        }
    }

    void OnDestroy()
    {
        // Null entries are skipped, as are objects without classObject.
        for(int i = 0; i < refreshOnKill.Length; i++)
        {
            if(refreshOnKill[i] != null)
            {
            if(refreshOnKill[i].GetComponent<classObject>() != null)
            {
                refreshOnKill[i].GetComponent<classObject>().CheckEventBools();
            }
            }
        }
    }
}
