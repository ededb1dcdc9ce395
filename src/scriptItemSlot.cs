/*
 * Implements a slot the player fills by pressing accept inside its trigger while holding an item
 * whose type string equals requiredID, and empties by pressing accept again with empty hands.
 * Update runs both exchanges through the player component, and Fill decides which sprite is
 * visible. A 0.3 second btnDelay keeps one press from filling and emptying in the same frame.
 * SetLive turns the slot's box colliders on or off.
 */
using UnityEngine;

public class scriptItemSlot : classObject
{   
    public bool filled;
    public int requiredID;
    private bool playerTouch;
    public GameObject toDestroy;
    public GameObject toDestroy2;
    public GameObject passedObj;
    private float btnDelay;

    /// <summary>
    /// Shows this slot's own sprite when t is true and hides the filler's sprite, so the item
    /// appears to sit in the slot; a null filler skips the hiding step.
    /// </summary>
    void Fill(bool t, GameObject filledWith)
    {
        filled = t;
        toDestroy2 = filledWith;
        GetComponent<SpriteRenderer>().enabled = t;
        passedObj = filledWith;

        if(passedObj != null && passedObj.GetComponent<SpriteRenderer>() != null)
        {
            passedObj.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public override void SetLive(bool t)
    {
        if(worldLoader == null)
        {
            worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        }

        live = t;
        for (int i = 0; i < children.Length; i++)
        {
            // Children are woken only when t is true and their layer equals the world loader's
            // current layer; turning the slot off leaves children untouched.
            if (children[i] != null && t && children[i].GetComponent<classObject>() != null)
            {
                if (children[i].GetComponent<classObject>().layer == worldLoader.GetComponent<scriptWorldLoader>().layer)
                {
                    children[i].GetComponent<classObject>().SetLive(t);
                    children[i].GetComponent<classObject>().CheckEventBools();
                }

            }
        }
        BoxCollider2D[] bxs = GetComponents<BoxCollider2D>();
        for (int i = 0; i < bxs.Length; i++)
        {
            bxs[i].enabled = t;
        }
    }

    public GameObject GetFillerObject()
    {
        return toDestroy2;
        
    }
    public void RemoveFillerObject()
    {
        toDestroy2 = null;
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player")
        {
            playerTouch = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player")
        {
            playerTouch = false;
        }
    }

    void Update()
    {
        btnDelay -= Time.deltaTime;

        // btnDelay must be below zero, so a press within 0.3 seconds of the last exchange is
        // ignored.
        if (playerTouch && btnDelay < 0 && (@global.GetComponent<scriptInputManager>().OnButtonDown("accept")) && btnDelay < 0)
        {
            if (filled != true && btnDelay < 0)
            {
                if (player.GetComponent<scriptOWPlayer>().GetHoldingType() == requiredID.ToString())
                {
                    Fill(true, player.GetComponent<scriptOWPlayer>().GetHolding());
                    player.GetComponent<scriptOWPlayer>().SetHolding(null, string.Empty);
                    // toDestroy must be assigned, because its gameObject is read before Destroy is
                    // called.
                    GameObject.Destroy(toDestroy.gameObject);
                }

                // Set even when the held type does not match, so a failed attempt also starts the
                // delay; it also makes the emptying branch below skip this frame.
                btnDelay = 0.3f;
            }
            if (filled == true && player.GetComponent<scriptOWPlayer>().GetHolding() == null && GetFillerObject() != null && btnDelay < 0)
            {
                GetFillerObject().GetComponent<SpriteRenderer>().enabled = true;
                player.GetComponent<scriptOWPlayer>().SetHolding(GetFillerObject(), "3");
                Fill(false, null);
                RemoveFillerObject();

                btnDelay = 0.3f;
            }

        }
    }
}
