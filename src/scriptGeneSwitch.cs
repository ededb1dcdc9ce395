/*
 * A two-state switch that the player flips with accept while standing in its trigger and able to
 * move. value holds the state and the sprite follows it. scriptGeneEditor reads the state through
 * GetValue when it builds a chromosome. After each flip, input is ignored for 0.3 seconds.
 */
using UnityEngine;

public class scriptGeneSwitch : MonoBehaviour
{

	public int value;
    public GameObject global;
    public GameObject player;
    public Sprite[] switchGFX;
    public bool touching;
    private float menuDelay = 0.1f;


    /// <summary>
    /// Any value other than 0 becomes 0, so an inspector value of 2 turns into 0. switchGFX must
    /// hold at least two sprites.
    /// </summary>
    public void Toggle()
    {
        if (value==0)
        {
            GetComponent<SpriteRenderer>().sprite=switchGFX[1];
            value=1;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite=switchGFX[0];
            value=0;
        }
    }

    public int GetValue()
    {
        return value;
    }
    //When a player is in the trigger, make it known.
    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Entering Trigger of:" + other.gameObject.tag);
        if (other.gameObject.tag=="Player")
        {
            touching = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("Exiting Trigger of:" + other.gameObject.tag);
        if (other.gameObject.tag=="Player")
        {
            touching = false;
        }
    }
    void Update()
    {
        menuDelay -= Time.deltaTime;
        if (touching && menuDelay<0f && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && player.GetComponent<scriptOWPlayer>().GetCanMove())
        {
            Toggle();
            menuDelay = 0.3f;
        }
    }
}
