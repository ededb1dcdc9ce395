using UnityEngine;

public class script04CutScenePrimigonCongrats : MonoBehaviour{

    /// <summary>
    /// What to replace this script with after the quiz.
    /// </summary>
    public GameObject replacement;

    /// <summary>
    /// Private components to be cached.
    /// </summary>
    private GameObject global, player;

    /// <summary>
    /// States for message behavior.
    /// </summary>
    private bool messageDone = true;
    private bool playerTouch, primigonGot, spawnedReplacement;

    public GameObject homeEventToDestroy;

    /// <summary>
    /// Text displayed when encountering Dad without Primigon.
    /// Contains 1 line in the array.
    /// </summary>
    public string[] rodaskResponse;

    /// <summary>
    /// Text displayed when encountering Dad without Primigon.
    /// Contains 1 line in the array.
    /// </summary>
    public string[] lazResponse;

    /// <summary>
    /// Text displayed when encountering Dad without Primigon.
    /// Contains 1 line in the array.
    /// </summary>
    public string[] seycretResponse;

    /// <summary>
    /// Text displayed when encountering Dad with Primigon.
    /// Contains 1 line in the array.
    /// </summary>
    public string[] primigonResponse;

    /// <summary>
    /// Text displayed when encountering Dad without a contract.
    /// Contains 1 line in the array.
    /// </summary>
    public string[] moreContractsResponse;

    private float timer;
    private bool done;

    /// <summary>
    /// Dad's facing sprites.
    /// </summary>
    public Sprite[] animations;

    /// <summary>
    /// Caching components.
    /// </summary>
    void Start(){
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");

        // The flag is set as soon as this scene starts, so the tamed-monster scene removes itself
        // on later loads.
        global.GetComponent<scriptEventBools>().SetValue("flagPrimigot", true);

        // Spawn FollowMonster
        Debug.Log("Attempting to activate follow monster");
        int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();

        GameObject fmonster = GameObject.FindGameObjectWithTag("FollowMonster1");
        fmonster.GetComponent<scriptFollowMonster>().ReFollow();
        fmonster.GetComponent<scriptFollowMonster>().JumpTo(player.transform.position);
        fmonster.GetComponent<scriptFollowMonster>().Reset();
        fmonster.GetComponent<scriptFollowMonster>().SetMonster(
            0,
            global.GetComponent<scriptMonsters>().InstanceToPaletteID(0)
            );
        fmonster.GetComponent<scriptFollowMonster>().SetFree(true);

        // Only the instance whose name matches the first "npcDad2(Clone)" found survives, so
        // duplicate copies remove themselves.
        if (GameObject.Find("npcDad2(Clone)") != gameObject){
            Destroy(gameObject);
        }

        // A short delay stops the same accept press that opened the scene from also triggering the
        // dad's check.
        timer = 0.3f;
    }

    /// <summary>
    /// Return which monster the player obtained, or "-1" if none.
    /// </summary>
    private string GetMonsterObtained(){
        string[] monsters = global.GetComponent<scriptMonsters>().GetMonsters();
        int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();

        // start by assuming we don't have anything special from dad
        string monsterObtained = "-1";
        // A one-monster party always gives "-1". A monster only counts once there are at least
        // two.
        if (party.Length > 1){
            for (int i = 0; i < party.Length; i++){
                // For any party member whose entry is not "7", the result becomes that member's
                // roster entry.
                if (monsters[party[i]] != "7"){
                    monsterObtained = monsters[party[i]];
                }
            }

            // properly remembering what we got from him, in case he attached
            // his gift at the last roster spot.
            for (int i = 0; i < party.Length; i++){
                // Runs after the first loop so "1" overrides any other result when it appears
                // anywhere in the party.
                if (monsters[party[i]] == "1"){
                    monsterObtained = "1";
                }
            }
        }
        Debug.Log("obtained " + monsterObtained);
        return monsterObtained;
    }

    /// <summary>
    /// Directional logic for what anim to show for Dad.
    /// </summary>
    /// <param name="d">The direction to look at. 0 is up, 1 is right, 2 is down, 3 is left.</param>
    public void FaceDirection(int d){
        // Directions outside 0 to 3 leave the current sprite unchanged.
        switch(d){
            case 0:
                GetComponent<SpriteRenderer>().sprite = animations[15];
                break;
            case 1:
                GetComponent<SpriteRenderer>().sprite = animations[5];
                break;
            case 2:
                GetComponent<SpriteRenderer>().sprite = animations[0];
                break;
            case 3:
                GetComponent<SpriteRenderer>().sprite = animations[10];
                break;
        }
    }


    /// <summary>
    /// Responds to the player depending on the monster obtained, and spawns the replacement once Primigon is confirmed.
    /// </summary>
    void Update(){
        timer -= 1.0f * Time.deltaTime;
        // All must hold at once: triggered, accept pressed this frame, previous message finished,
        // Primigon not yet confirmed, delay expired and the player free to move.
        if ((GetComponent<scriptEvent>().isTriggered()) && (global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            && (messageDone) && (!primigonGot) && (timer < 0) && (player.GetComponent<scriptOWPlayer>().GetCanMove())){
            Debug.Log("checking for caught monster...");
            messageDone = false;

            // flip towards the player if they're nearby.
            int dir = 0;
            // Later checks override earlier ones, so vertical offset wins. For example, a player 1
            // unit right and 1 unit above makes dir 0, not 1. Within 0.5 units on both axes dir
            // stays 0.
            if (player.transform.position.x > transform.position.x + 0.5f){
                dir = 1;
            }
            if (player.transform.position.x < transform.position.x - 0.5f){
                dir = 3;
            }
            if (player.transform.position.y > transform.position.y + 0.5f){
                dir = 0;
            }
            if (player.transform.position.y < transform.position.y - 0.5f){
                dir = 2;
            }
            FaceDirection(dir);

            playerTouch = false;
            string monsterGiven = GetMonsterObtained();
            if (monsterGiven == "1"){
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(primigonResponse[0]), true, string.Empty, false);
                primigonGot = true;
                playerTouch = false;
            }
            else if (monsterGiven == "17"){
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(rodaskResponse[0]), true, "Dad", false);
                // The team is cleared and rebuilt with one monster from GenerateEnemy(7, 10). This
                // branch and the next two differ only in the response text.
                global.GetComponent<scriptMonsters>().ResetMonsters();
                global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(7, 10, string.Empty), true);
                Debug.Log("Added TEEDON to team");
                playerTouch = false;
            }
            else if (monsterGiven == "21"){
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(lazResponse[0]), true, "Dad", false);
                global.GetComponent<scriptMonsters>().ResetMonsters();
                global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(7, 10, string.Empty), true);
                Debug.Log("Added TEEDON to team");
                playerTouch = false;
            }
            else if (monsterGiven == "26"){
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(seycretResponse[0]), true, "Dad", false);
                global.GetComponent<scriptMonsters>().ResetMonsters();
                global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(7, 10, string.Empty), true);
                Debug.Log("Added TEEDON to team");
                playerTouch = false;
            }
            else{
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(moreContractsResponse[0]), true, "Dad", false);
                // With no match, pack 0 is set to 5, so the player can try again. The quantity is
                // set, not added.
                global.GetComponent<scriptInventory>().SetPackQuantity(0, 5);
                playerTouch = false;
            }
        }

        // Runs on every finished message, including ones from other scripts, and marks it
        // incomplete again so each message is handled once.
        if (global.GetComponent<scriptUIHandler>().MessageComplete()){
            messageDone = true;
            if ((primigonGot) && (!spawnedReplacement)){
                Instantiate(replacement, transform.position, Quaternion.identity);
                spawnedReplacement = true;
                // This 5 second value is overwritten by the 0.3 second reset just below, so the
                // component is removed about 0.3 seconds after the replacement appears.
                timer = 5.0f;
                done = true;
            }
            timer = 0.3f;
            global.GetComponent<scriptUIHandler>().SetMessageIncomplete();
        }

        if ((done) && (timer < 0.0f)){
            // Removes only this component, not the GameObject, so the dad's sprite stays in the
            // scene.
            Destroy(this);
        }
    }
}
