/*
 * Plays the first prospector meeting when the attached scriptEvent triggers. It pays the player
 * 100 bucks, removes the first roughneck and runs four lines of dialogue between the prospector
 * and the apprentice. Phases advance on MessageComplete or a countdown timer, with the apprentice
 * walking south and later north. The final phase returns the camera and control, makes
 * roughNeckMsg and roughNeck2 live, removes the apprentice, sets flagProspectorMeet and destroys
 * the controller.
 */
using UnityEngine;

public class script11CutSceneProspector1 : MonoBehaviour
{

    public string[] dialogue0;
    public string[] dialogue1;
    public string[] dialogue2;
    public string[] dialogue3;
    private bool shown = false;
    private int phase = 0;
    private float timer = 0;
    private GameObject global;
    private GameObject player;
    private GameObject mainCamera;
    public GameObject prospector;
    public GameObject youngProspector;
    public GameObject roughNeck;
    public GameObject roughNeck2;
    public GameObject surprisePopup;
    public GameObject roughNeckMsg;

    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    /// <summary>
    /// Jumps to phase 5 when flagProspectorMeet is set; from there only the last prospector line
    /// and the exit phases run.
    /// </summary>
    public void Refresh()
    {
        if (global.GetComponent<scriptEventBools>().GetValue("flagProspectorMeet")) { phase = 5; }
    }
        // Update is called once per frame
    void Update()
    {
        timer -= 1f * Time.deltaTime;

        // The phase == 0 check makes the trigger fire only once, and phase 1 then runs in the same
        // frame.
        if (GetComponent<scriptEvent>().isTriggered() && phase == 0)
        {
            phase = 1;
            player.GetComponent<scriptOWPlayer>().Halt();
            global.GetComponent<scriptFinances>().AddBucks(100);
            Vector3 roughNeckPos = roughNeck.transform.position;
            Destroy(roughNeck);

        }
            if (phase == 1)
        {
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,2);
            Instantiate(surprisePopup, prospector.transform.position+Vector3.up, Quaternion.identity);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue0[0]), false, "Apprentice");
            phase = 2;
        }
        
        if (phase == 2 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            Debug.Log("phase 1");
            youngProspector.GetComponent<scriptNPC>().Move(2, "south");
            timer = 2;
            phase = 3;
        }
        // Two seconds after the apprentice starts walking south, both characters turn and the
        // prospector speaks.
        if (phase == 3 && timer < 0)
        {
            Debug.Log("phase2");
            youngProspector.GetComponent<scriptNPC>().FaceDirection(2);
            // The prospector is driven through scriptNPCClass while the apprentice uses scriptNPC,
            // so facing and movement calls go to different components.
            prospector.GetComponent<scriptNPCClass>().FaceDirection(0);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue1[0]), false, "Prospector");
            phase = 4;
        }
        if (phase == 4 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            prospector.GetComponent<scriptNPCClass>().FaceDirection(3);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "Prospector");
            phase = 5;
        }
        if (phase == 5 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            
            
            prospector.GetComponent<scriptNPCClass>().FaceDirection(2);
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue3[0]), false, "Prospector");
            phase = 6;
        }
        if (phase == 6 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            // The apprentice is destroyed in phase 7, 2 s after this walk north starts.
            youngProspector.GetComponent<scriptNPC>().Move(10, "north");
            phase = 7;
            timer = 2;
        }
        if (phase == 7 && timer < 0)
        {
            Debug.Log("phase final");
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            mainCamera.GetComponent<scriptCamFollowPlayer>().MoveToBase();
            player.GetComponent<scriptOWPlayer>().Free();
            // roughNeck2 has both its classObject and its scriptNPC switched live, while
            // roughNeckMsg has only its classObject switched live.
            roughNeckMsg.GetComponent<classObject>().SetLive(true);
            roughNeck2.GetComponent<classObject>().SetLive(true);
            roughNeck2.GetComponent<scriptNPC>().SetLive(true);
            Destroy(youngProspector.gameObject);
            global.GetComponent<scriptEventBools>().SetValue("flagProspectorMeet",true);
            Destroy(this.gameObject);

        }
    }
}
