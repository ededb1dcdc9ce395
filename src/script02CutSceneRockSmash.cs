using UnityEngine;

public class script02CutSceneRockSmash : MonoBehaviour{

    /// <summary>
    /// Dad NPC to destroy self and replace with upon completion.
    /// </summary>
    public GameObject nextDad;

    /// <summary>
    /// FollowMonster to enable upon script completion.
    /// </summary>
    public GameObject followMonster;

    /// <summary>
    /// Rocks for the NPC to smash.
    /// </summary>
    public GameObject[] destructibles;

    /// <summary>
    /// Private components to be cached.
    /// </summary>
    private GameObject global;

    /// <summary>
    /// Caching components.
    /// </summary>
    void Start(){
        global = GameObject.FindGameObjectWithTag("Global");
        followMonster.SetActive(true);
        followMonster.GetComponent<scriptFollowMonster>().Chill();
        followMonster.GetComponent<scriptFollowMonster>().SetMonster(
            0,
            global.GetComponent<scriptMonsters>().InstanceToPaletteID(0));
    }

    /// <summary>
    /// Remove this NPC once the player is allowed to leave.
    /// </summary>
    public void Refresh(){
        if (global.GetComponent<scriptEventBools>().GetValue("flagCanLeave")){
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Checks if all rocks are destroyed, and runs end script if so.
    /// </summary>
    private void Update(){
        // Runs first so the NPC disappears as soon as leaving is allowed, before any rock check.
        Refresh();
        bool allDefeated = true;

        if (GetComponent<scriptNPC>().doneSpeaking){
            global.GetComponent<scriptEventBools>().SetValue("flagCanPickup", true);
        }

        // A destroyed rock compares equal to null under Unity's object rules, so every slot must
        // be null before the dad is replaced. An empty array counts as all defeated.
        for (int i = 0; i < destructibles.Length; i++){
            if (destructibles[i] != null){
                allDefeated = false;
            }
        }
        if (allDefeated){
            // Only swaps the dad while the NPC is live, so a rock cleared off-screen does not
            // replace him early.
            if (GetComponent<scriptNPC>().IsLive()){
                Debug.Log("rocks destroyed, replacing dad");
                global.GetComponent<scriptEventBools>().SetValue("flagFedPunkins", true);
                global.GetComponent<scriptUIHandler>().ToggleAchievementDisplay(
                    global.GetComponent<scriptNPCData>().KeyToText("?000717"));
                // The new dad is spawned before this one is destroyed so the spot is never left
                // empty.
                Instantiate(nextDad, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }
}
