using UnityEngine;

//This trigger activates an object in the next room, ie blocking the door

public class sriptGOTrigger : MonoBehaviour
{
    private GameObject global;
    private GameObject player;
    private float timer;

    private bool asked;

    public string dialogue;
    public GameObject toActivate;

    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Reset()
    {
        asked = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // Fires on accept only while the event is live and triggered and the player can move.
        // asked blocks repeats.
        if (GetComponent<scriptEvent>().IsLive() && asked == false && player.GetComponent<scriptOWPlayer>().GetCanMove() == true && GetComponent<scriptEvent>().isTriggered() == true && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
        {
            toActivate.SetActive(true);
            timer = 1.0f;
            player.GetComponent<scriptOWPlayer>().Halt();
            asked = true;
        }


        // The timer is 1 when the trigger fires, so asked clears about six seconds later and the
        // trigger can fire again.
        if (timer < -5.0f)
        {
            asked = false;
        }

    }
}
