/*
 * Shows a text message when the player presses "accept" while touching this object. The trigger
 * enter and exit events keep playerTouch current. The message appears only if the player can move,
 * the object is live and on the world loader's current layer, no message is open and the cooldown
 * has run out. Only message[0] is used, as a key that scriptNPCData turns into text. When the
 * message finishes, a 1.5-second cooldown starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class classInfoObject : classObject
{

    /// <summary>
    /// Cooldown in seconds. It keeps the same accept press that closes a message from reopening it
    /// at once.
    /// </summary>
    public float timer2 = 0;

    public bool playerTouch = false;
    /// <summary>
    /// True from the moment the message is shown until the UI handler reports MessageComplete.
    /// </summary>
    public bool msgShown = false;

    public bool destroyAfterTalk;

    public string setFlag;

    
    public string[] message;

    
    // Start is called before the first frame update
    public override void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            playerTouch = true;
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            playerTouch = false;
        }

    }

    public virtual void Update()
    {
        timer2 -= Time.deltaTime;

        if(
            playerTouch 
            && player.GetComponent<scriptOWPlayer>().GetCanMove()
            && global.GetComponent<scriptInputManager>().OnButtonDown("accept")
            && live
            && timer2 < 0
            && !msgShown
            && message[0] != null
            && GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().layer == layer
            )
        {

        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(message[0]), true, string.Empty, false);

        msgShown = true;
        
        // With destroyAfterTalk set, setFlag is raised and the object is destroyed in the same
        // frame the message opens.
        if(destroyAfterTalk)
        {
            global.GetComponent<scriptEventBools>().SetValue(setFlag, true);
            Destroy(this.gameObject);
        }

        }

        if(
            msgShown
            && global.GetComponent<scriptUIHandler>().MessageComplete()
            )
        {
            // Closing the message resets msgShown and starts the cooldown checked above.
            timer2 = 1.5f;
            msgShown = false;
        }

    }
}
