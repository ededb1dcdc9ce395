using UnityEngine;

//This trigger turns on the player's mark when they pass through

public class scriptTurnOnMark : MonoBehaviour {

    /// <summary>
    /// Only the Player tag turns the mark on, and nothing here turns it off.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<scriptOWPlayer>().ToggleMark(true);
        }
    }
}
