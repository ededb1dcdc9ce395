using UnityEngine;

public class script03CutSceneTamePrimigon : MonoBehaviour{

    /// <summary>
    /// The next version of Dad to spawn when the tutorial finishes. 
    /// </summary>
    public GameObject nextDad, battleScreen;

    /// <summary>
    /// Private components to be cached.
    /// </summary>
    private GameObject global;
    private bool tutStarted;
    private float battleSearch;
    private bool battleScanDone;

    /// <summary>
    /// Caching components and removing this script if the monster was already obtained.
    /// </summary>
    void Start(){
        global = GameObject.FindGameObjectWithTag("Global");
        if (global.GetComponent<scriptEventBools>().GetValue("flagPrimigot")){
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Checks if dialogue is complete and in which controls have been read, and spawns the battle at certain spots in that list.
    /// </summary>
    void Update(){
        // The battle screen is searched for only every half second, to avoid a tag lookup each
        // frame.
        battleSearch -= Time.deltaTime;

        if ((battleSearch < 0) && (!battleScanDone)){
            GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
            if (battleScreen != null){
                battleScreen.GetComponent<scriptBattle>().canFlee = false;
            }
            // Once the tutorial battle has started and its screen is gone, the battle is taken as
            // over and the pause is lifted. Before the battle starts a missing screen means
            // nothing.
            if ((battleScreen == null) && (tutStarted)){
                global.GetComponent<scriptUIHandler>().Pause(false);
                battleScanDone = true;
            }
            battleSearch = 0.5f;
        }

        // Starts the battle only when the dialogue reaches message index 4 while the player is
        // touching the NPC.
        if (GetComponent<scriptNPC>().playerTouch && (!tutStarted) && (global.GetComponent<scriptUIHandler>().messageIndex == 4)){
            global.GetComponent<scriptUIHandler>().Pause(true);

            // The generated monster row is copied into a 1 by 26 grid, so GenerateEnemy must
            // return at most 26 fields.
            string[,] tut = new string[1,26];
            string[] primigon = global.GetComponent<scriptMonsters>().GenerateEnemy(17, 4, string.Empty);
            for (int i = 0; i < primigon.Length ; i++){
                tut[0,i] = primigon[i];
            }
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(tut);
            Instantiate(battleScreen, new Vector2(player.transform.position.x - 2.0f, player.transform.position.y + 1.0f), Quaternion.identity);
            
            tutStarted = true;
            // Gives the battle screen 1.5 seconds to appear before the first scan, so it is not
            // read as already finished.
            battleSearch = 1.5f;
        }

        if (GetComponent<scriptNPC>().doneSpeaking){
            // Avoids a second dad when one with this clone name already exists.
            if (GameObject.Find("npcDad2(Clone)") == null){
                Instantiate(nextDad, transform.position, Quaternion.identity);
            }
            global.GetComponent<scriptEventBools>().SetValue("flagCanLeave", true);
            Destroy(gameObject);
        }   
    }
}
