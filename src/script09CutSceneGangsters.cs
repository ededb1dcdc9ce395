/*
 * Plays a scripted encounter with a group of gangsters once the attached scriptEvent triggers.
 * Update advances phase by phase, each phase gated on either a countdown timer or the UI's
 * MessageComplete, while moving individual gangsters by index and panning the camera. At the end
 * it destroys every gangster, restores player control, encounters and music, sets
 * flag04GangsterMeet, activates finalGangster and destroys itself. Alongside the phases it watches
 * the UI's current speaker and spawns a talk pop-up above the matching object.
 */
using UnityEngine;

//"The Gangsters" cutscene
public class script09CutSceneGangsters : MonoBehaviour
{

    public string[] dialogue0;
    public string[] dialogue1;
    public string[] dialogue2;
    public string[] dialogue3;
    public string[] dialogue4;
    public string[] dialogue5;
    public string[] dialogue6;
    /// <summary>
    /// The phases index this array from 0 to 4, so it needs at least five entries.
    /// </summary>
    public GameObject[] gangsters;
    private bool shown = false;
    private int phase = 0;
    private float timer = 0;
    private GameObject global;
    private GameObject player;
    private GameObject mainCamera;
    public GameObject finalGangster;
    public GameObject popUpTalk;

    /// <summary>
    /// This array runs parallel to speakerObj: an entry here names a speaker, and the object at the
    /// same index gets the pop-up. speakerObj therefore needs at least as many entries.
    /// </summary>
    public string[] speakerstring;
    public GameObject[] speakerObj;

    private string speakerCache = string.Empty;

    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        finalGangster.SetActive(false);
    }

    public void Refresh()
    {
        // Refresh runs at the top of every Update, so once the flag is set, phase is put back to 7
        // on every frame.
        if (global.GetComponent<scriptEventBools>().GetValue("flag04GangsterMeet")) { phase = 7;}
    }

    // Update is called once per frame
    void Update()
    {
        timer -= 1f * Time.deltaTime;
        Refresh();
        if(phase > 0)
        {
            string speaker = global.GetComponent<scriptUIHandler>().speakerString;
            // A pop-up spawns only when the speaker string changes, so consecutive lines from the
            // same speaker produce one pop-up. For example, a new speaker equal to
            // speakerstring[1] places popUpTalk one unit above speakerObj[1].
            if(speaker != speakerCache)
            {
                speakerCache = speaker;
                for(int i=0;i<speakerstring.Length;i++)
                {
                    if(speakerstring[i] == speakerCache)
                    {
                        Instantiate(popUpTalk, speakerObj[i].transform.position + Vector3.up, Quaternion.identity);
                    }
                }
            }
        }
        if (GetComponent<scriptEvent>().isTriggered() && !shown)
        {
            global.GetComponent<scriptJukebox>().Play("ThugTheme");
            // Only the first element of each dialogue array is used, as a key that KeyToText
            // resolves to text.
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue0[0]),false, "Gangsters");

            shown = true;
            phase = 1;
            // Random encounters are switched off and the camera stops following the player; phase
            // 8 restores both.
            player.GetComponent<scriptOWPlayer>().canEncounter = false;
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(false);
            global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 0, 0),3);

        }
        if(phase == 1 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue1[0]),false, "Gangsters");
            shown = true;
            phase = 2;
        }
        if (phase == 2 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            gangsters[4].GetComponent<scriptNPC>().Move(1, "east");
            global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1, 0, 0),1);
            timer = 1;
            phase = 3;
            
        }
        // After one second, gangsters 4 and 1 are turned. Phase 4 then waits on the same
        // MessageComplete gate as phase 2, since no new message is shown in between.
        if (phase == 3 && timer < 0)
        {
            gangsters[4].GetComponent<scriptNPC>().FaceDirection(2);
            gangsters[1].GetComponent<scriptNPC>().FaceDirection(1);
            phase = 4;
        }
        if (phase == 4 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            gangsters[3].GetComponent<scriptNPC>().Move(1, "south");
            timer = 1;
            phase = 5;
        }
        if (phase == 5 && timer < 0)
        {
            gangsters[3].GetComponent<scriptNPC>().Move(1, "east");
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "Gangster");
            phase = 6;
        }
        if (phase == 6 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            gangsters[2].GetComponent<scriptNPC>().Move(8, "north");
            gangsters[0].GetComponent<scriptNPC>().Move(8, "north");
            gangsters[1].GetComponent<scriptNPC>().Move(1, "west");
            gangsters[3].GetComponent<scriptNPC>().Move(3, "west");
            // Setting the timer to 5 schedules phase 7. The window from 4 to 3 opens about 1 s
            // later, the window from 2 to 1 about 3 s later, and the timer drops below zero at
            // about 5 s.
            timer = 5;
            phase = 7;
        }
        if(phase == 7)
        {
            if (timer > 3 && timer < 4)
            {
                gangsters[1].GetComponent<scriptNPC>().Move(15, "north");
                gangsters[2].GetComponent<scriptNPC>().Move(15, "north");
                gangsters[4].GetComponent<scriptNPC>().Move(3, "west");
                gangsters[3].GetComponent<scriptNPC>().Move(15, "north");
                
                
                    // Resetting the timer to 3 pushes it out of the 3 to 4 window, so these moves
                    // are issued only once.
                    timer = 3;
                
            }
            if (timer > 1 && timer < 2)
            {
                // Gangster 4 leaves last. This call repeats on every frame while the timer is
                // between 1 and 2.
                gangsters[4].GetComponent<scriptNPC>().Move(15, "north");
            }
            if(timer < 0)
            {
                phase = 8;
                timer = 1;
            }
        }
        if(phase == 8 && timer < 0)
        {
            for (int i = 0; i < gangsters.Length; i++)
            {
                Destroy(gangsters[i]);
            }
            player.GetComponent<scriptOWPlayer>().canEncounter = true;
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
            // Refresh reads this flag, so the scene only plays once.
            global.GetComponent<scriptEventBools>().SetValue("flag04GangsterMeet",true);
            finalGangster.SetActive(true);
            global.GetComponent<scriptJukebox>().Play("Overworld");
            Destroy(this.gameObject);
        }
    }

    void Destroy()
    {
        for (int i = 0; i < gangsters.Length; i++) { Destroy(gangsters[i]); }
    }
}
