using UnityEngine;

public class script01CutSceneFirstRoom : MonoBehaviour{

    /// <summary>
    /// Name of the bool to use as a trigger when done.
    /// </summary>
	public string boolTrigger;

    /// <summary>
    /// Dialogue keys to look up and read out line by line.
    /// </summary>
    public string[] dialogue;

    /// <summary>
    /// Set once the first line is shown; stays true so the player is held still every frame until
    /// the message finishes.
    /// </summary>
    private bool spoke;

    /// <summary>
    /// Private components to be cached.
    /// </summary>
    private GameObject global, player;

    /// <summary>
    /// Caching components.
    /// </summary>
    void Start(){
    	global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Removes this cutscene for good once its flag is set, so it never replays.
    /// </summary>
    public void Refresh(){
        if (global.GetComponent<scriptEventBools>().GetValue("flag01CutSceneFirstRoom")){
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Checks if the script is triggered, and reads from the dialogue array and feeds it to the textbox.
    /// </summary>
    public void Update(){
        Refresh();

    	if (GetComponent<scriptEvent>().IsLive()){
            if (GetComponent<scriptEvent>().isTriggered()){
                if (!spoke){
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), true, string.Empty, false);
                    player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                    spoke = true;
                }
            }
        }

        // Halt runs every frame while the message is open, not only once, so the player cannot
        // walk off mid-dialogue.
        if (spoke){
            player.GetComponent<scriptOWPlayer>().Halt();
            if (global.GetComponent<scriptUIHandler>().MessageComplete()){
                player.GetComponent<scriptOWPlayer>().Free();
                // Refresh reads this flag, so the scene only plays once.
                global.GetComponent<scriptEventBools>().SetValue("flag01CutSceneFirstRoom", true);
                Destroy(gameObject);
                // Destroy is deferred to the end of the frame, so gameObject is still readable
                // here.
                Debug.Log(gameObject.name);
            }
        }
    }
}
