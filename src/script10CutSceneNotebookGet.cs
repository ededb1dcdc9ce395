/*
 * Runs a notebook hand-off with a gangster NPC; the player can talk to it first, and the hand-off
 * plays once the walerus object is gone. Phase 0 handles talking and waits for walerus to become
 * null. Later phases walk the NPC east, show a line, step it aside and send it off, then free the
 * player, set flagNotebookGot and destroy the controller. Start removes the controller outright if
 * that flag is already set.
 */
using UnityEngine;

public class script10CutSceneNotebookGet : MonoBehaviour
{

    public string[] dialogue0;
    public string[] dialogue1;
    private bool shown = false;
    private int phase = 0;
    private float timer = 0;
    private GameObject global;
    private GameObject player;
    private GameObject mainCamera;
    public GameObject walerus;

    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        if(global.GetComponent<scriptEventBools>().GetValue("flagNotebookGot") && phase == 0) { Destroy(this.gameObject); }
    }

    // Update is called once per frame
    void Update()
    {
        timer -= 1f * Time.deltaTime;
        
        if (phase == 0 && timer < 0)
        {
            // Talking requires player contact, a player who can move, a fresh accept press and no
            // message already shown. Setting the timer to 7 then blocks another talk for 7 s.
            if(GetComponent<scriptNPCClass>().playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && !GetComponent<scriptNPCClass>().msgShown && timer < 0)
            {
                // Each axis is checked with a 0.1 dead zone, and the y checks run last, so on a
                // diagonal the vertical facing wins. A player at +1, +1 from the NPC ends with
                // FaceDirection(0).
                if(player.transform.position.x > transform.position.x + 0.1f) { Debug.Log("ADJUST");GetComponent<scriptNPCClass>().FaceDirection(1); }
                if(player.transform.position.x < transform.position.x - 0.1f) { Debug.Log("ADJUST"); GetComponent<scriptNPCClass>().FaceDirection(3); }
                if(player.transform.position.y > transform.position.y + 0.1f) { Debug.Log("ADJUST"); GetComponent<scriptNPCClass>().FaceDirection(0); }
                if(player.transform.position.y < transform.position.y - 0.1f) { Debug.Log("ADJUST"); GetComponent<scriptNPCClass>().FaceDirection(2); }
                
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue0[0]), true, "Gangster");
                GetComponent<scriptNPCClass>().msgShown = true;
                timer = 7;
            }
            // Unity's null comparison is also true for a destroyed walerus, and phase 1 then runs
            // in the same frame.
            if(walerus == null) 
            {
                phase = 1;
                player.GetComponent<scriptOWPlayer>().Halt();
            }
        }

        if (phase == 1)
        {
            GetComponent<scriptNPCClass>().Move(5,"east");
            phase = 2;
            timer = 1;
        }
        
        if (phase == 2 && timer < 0)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue1[0]), false, "");
            player.GetComponent<scriptOWPlayer>().FaceDirection(3);
            phase = 3;
        }
        if (phase == 3 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            phase = 4;
            timer = 1.1f;
            // The NPC steps south first only when the player is not more than 0.2 below it, for
            // example when the two share the same y. The 1.1 s wait covers that step.
            if(player.transform.position.y > transform.position.y - 0.2f) { GetComponent<scriptNPCClass>().Move(1, "south"); }
        }
        if (phase == 4 && timer < 0)
        {
            phase = 5;
            timer = 3;
            GetComponent<scriptNPCClass>().Move(14, "east");
        }
        if (phase == 5 && timer < 0)
        {
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptEventBools>().SetValue("flagNotebookGot",true);
            Destroy(this.gameObject);
        }
    }
}
