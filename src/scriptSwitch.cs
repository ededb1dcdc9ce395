/*
 * Tracks whether a Player- or NPC-tagged collider is inside this trigger, hiding the switch sprite
 * while one is, and destroys the switch when a stomp is detected during that contact.
 */
using UnityEngine;

//Controls a thunder switch that is destroyed by a thunder stomp

public class scriptSwitch : classObject {

    public bool pressed;
    public bool touching;

    public scriptSwitch() {
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Entering Trigger of:" + other.gameObject.tag);
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC")
        {
            pressed = true;
            GetComponent<SpriteRenderer>().enabled = false;
            touching = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC")
        {
            pressed = false;
            GetComponent<SpriteRenderer>().enabled = true;
            touching = false;
        }
    }

    void Update() {
        // Only while touching is set does the stomp phase matter; a thunderStompPhase above 1,
        // such as 2, removes the switch that frame.
        if(touching && player.GetComponent<scriptOWPlayer>().thunderStompPhase > 1)
        {
            Destroy(gameObject);
        }
    }
}
