/*
 * Stages a short cutscene with the player's parents and the starter monster, then hands control
 * back. Start places the player, the mom, a freshly instantiated dad and the follow monster on
 * fixed tiles on layer -1. Update then steps through phases driven by a countdown timer and the
 * UI's message state: fade in with the mom's dialogue, halt, fade to black, then cleanup. The
 * cleanup removes the dad objects, frees the player, camera and monster, spawns the replacement
 * object, sets flagGotStarter and destroys this controller.
 */
using UnityEngine;

public class script07CutSceneMonsterReview : MonoBehaviour
{

    public string[] dialogue0;
    private GameObject global;
    private GameObject worldLoader;
    public GameObject mom;
    public GameObject dad;
    private GameObject followMonster;
    private GameObject mainCamera;
    private float timer;
    private int phase = 0;
    public GameObject replacement;
    private GameObject dadHolder;
    private GameObject player;



    // Use this for initialization
    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(true);
        player = GameObject.FindGameObjectWithTag("Player");
        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        // All four characters are placed around one tile. The player is at (37.5, 23.5), the
        // monster directly below at (37.5, 22.5), and the mom and dad one tile to either side of
        // the monster.
        player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(37.5f,23.5f,0));
        player.GetComponent<scriptOWPlayer>().Halt();
        player.GetComponent<scriptOWPlayer>().SetAnim("faceDown");
        global = GameObject.FindGameObjectWithTag("Global");
        worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
        global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
        mom = GameObject.Find("npcMom");
        mom.transform.position = new Vector3(38.5f, 22.5f, 0);
        dadHolder = Instantiate(dad, new Vector3(36.5f, 22.5f, 0), Quaternion.identity);
        dadHolder.GetComponent<scriptNPC>().FaceDirection(1);

        followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");

        followMonster.GetComponent<SpriteRenderer>().enabled = true;
        // With a non-empty party, the follow monster takes the first party monster's instance ID
        // and its palette. With an empty party it keeps whatever monster it already has, but its
        // sprite is still switched on.
        int[] monsters = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            if (monsters.Length > 0)
            {
            followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");
            followMonster.GetComponent<scriptFollowMonster>().SetMonster(monsters[0], global.GetComponent<scriptMonsters>().InstanceToPaletteID(monsters[0]));
            
            }
        // The monster stays not free until phase 3 calls SetFree(true) and ReFollow.
        followMonster.GetComponent<scriptFollowMonster>().Chill();
        followMonster.GetComponent<scriptFollowMonster>().SetFree(false);
        followMonster.transform.position = new Vector3(37.5f, 22.5f, 0);


        }

        // Update is called once per frame
    void Update()
    {
        // The timer starts at 0, so the first frame already drives it below zero and phase 0 runs
        // at once.
        timer -= 1f*Time.deltaTime;
        // Re-pinning the position every frame holds the monster on its tile for the whole scene.
        followMonster.transform.position = new Vector3(37.5f, 22.5f, 0);
        
        if (phase == 0 && timer < 0)
        {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down,1);
            global.GetComponent<scriptUIHandler>().ShowMessage(dialogue0, false, "Mom");
            phase = 1;
        }

        if (phase == 1 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            player.GetComponent<scriptOWPlayer>().Halt();
            timer = 2;
            phase = 2;
        }

        // Phase 1 reset the timer to 2, so FadeToBlack is requested on every frame while the timer
        // falls from 1.0 to 0.8. That is roughly 1.0 to 1.2 s after the dialogue closes, ahead of
        // the object swap in phase 3.
        if (phase == 2 && timer < 1 && timer > 0.8f)
        {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
        }

        // Another 2 s wait follows, so the cleanup in phase 3 runs about 4 s after the dialogue
        // closes.
        if(phase == 2 && timer < 0)
        {
            timer = 2;
            phase = 3;


        }

        if (phase == 3 && timer < 0)
        {
            
                // The instantiated dad is removed along with the objects named npcDadDummy(Clone)
                // and npcDad2(Clone), so none of those dad objects remain in free play.
                Destroy(dadHolder);
                Destroy(GameObject.Find("npcDadDummy(Clone)"));
                mom.transform.position = new Vector3(39.5f, 25.5f, 0);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                followMonster.GetComponent<scriptFollowMonster>().SetFree(true);
            GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            
                mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(true);
            Instantiate(replacement, new Vector3(24.5f, 13.5f, 0), Quaternion.identity);
            GameObject player = GameObject.FindGameObjectWithTag("Player");
                player.GetComponent<scriptOWPlayer>().Free();
                followMonster.GetComponent<scriptFollowMonster>().ReFollow();
                // flagGotStarter is recorded before the closing message and the self-destruct, all
                // within the same frame.
                global.GetComponent<scriptEventBools>().SetValue("flagGotStarter",true);
                Destroy(GameObject.Find("npcDad2(Clone)").gameObject);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001079"), true);

                Destroy(this.gameObject);
            
            
        }
    }
}
