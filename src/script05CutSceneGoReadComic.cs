using UnityEngine;

public class script05CutSceneGoReadComic : MonoBehaviour{

    /// <summary>
    /// Private components to be cached.
    /// </summary>
    private GameObject global, worldLoader, player;

    /// <summary>
    /// The first section of dialogue, before the quiz.
    /// </summary>
    public string[] dialogue;

    /// <summary>
    /// Phase 1 is for talk, with dad engagement 
    /// </summary>
    private int phase, part = 1;

    /// <summary>
    /// Dialogue for between intro and quiz.
    /// </summary>
    public string[] dialogue1;

    /// <summary>
    /// Dialogue for choices in the quiz.
    /// </summary>
    public string[] dialogue2;

    /// <summary>
    /// Choices in the quiz.
    /// </summary>
    public string[] choices;

    /// <summary>
    /// Dialogue for after the quiz, and before the quiz has completed.
    /// </summary>
    public string[] postQuiz;

    /// <summary>
    /// The script to spawn once this one completes.
    /// </summary>
    public GameObject replacement;

    private float timer;

    private bool quizAnswered;


    /// <summary>
    /// Caching components.
    /// </summary>
    void Start(){
        global = GameObject.FindGameObjectWithTag("Global");
        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        player = GameObject.FindGameObjectWithTag("Player");

        // this replaces the fmonster, but doesn't actually get rid of him from the page.
        GameObject fmonster = GameObject.FindGameObjectWithTag("FollowMonster1");
        fmonster.GetComponent<scriptFollowMonster>().Reset();

        global.GetComponent<scriptScreenEffects>().FadeToBlack();
    }

    /// <summary>
    /// Steps through the fade, dialogue and quiz phases, then stores the choices and spawns the replacement.
    /// </summary>
    void Update(){
        timer -= 1.0f * Time.deltaTime;

        // The part checks run in reverse order so each frame moves forward by at most one part.
        // Checking 1 first would let a single frame run through several parts.
        if (part == 5 && timer < 1.0f){
            phase = 1;
            part = 6;
            timer = 2.0f;
        }
        // Part 3 sets the timer to 1.0, which is already below 4.0, so part 4 passes to 5 on the
        // next frame. Part 5 then needs the timer to drop below 1.0.
        if (part == 4 && timer < 4.0f){
            part = 5;
        }
        if (part == 3 && timer < 0.0f){
            part = 4;
            timer = 1.0f;
        }
        if (part == 2 && timer < 0.0f){
            GameObject npcDad = GameObject.Find("npcDad2(Clone)");
            // The wait is shorter, 0.5 instead of 0.8 seconds, when the player is above the dad.
            if (player.transform.position.y > npcDad.transform.position.y + 0.1f){                
                timer = 0.5f;
            }
            else{
                timer = 0.8f;
            }
            part = 3;
        }
        if (part == 1){
            GameObject npcDad = GameObject.Find("npcDad2(Clone)");
            if (player.transform.position.y < npcDad.transform.position.y - 0.1f){
                part = 2;
                timer = 0.3f;
            }
            else{
                part = 2;
            }
        }

        // Position, facing and layers are applied every frame while the screen is black, until the
        // timer set in part 5 runs out.
        if (phase == 1){
            player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f, 39.5f, 0));
            player.GetComponent<scriptOWPlayer>().SetAnim("faceRight");
            worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
            global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
            if (timer < 0){
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), true, string.Empty, false);
                phase = 2;
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            }
        }
        if (global.GetComponent<scriptUIHandler>().MessageComplete() && phase == 2){
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(
                global.GetComponent<scriptNPCData>().KeyToText(dialogue1[0]).Split(new string[] { "#" }, System.StringSplitOptions.None),
                global.GetComponent<scriptNPCData>().KeyToText(choices[0]).Split(new string[] { "#" }, System.StringSplitOptions.None),
                1.0f);
            phase = 3;
        }
        // The 1.0 passed with the choices is not a timer here. This step waits until the part 5
        // timer has expired.
        if (global.GetComponent<scriptUIHandler>().MessageComplete() && phase == 3 && timer < 0){
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), true, string.Empty, false);
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
            // Setting the timer to 30 stops this step from firing again. Phase moves on to 4 only
            // when that long timer drops below 2 seconds.
            timer = 30.0f;
            quizAnswered = true;
        }
        if (phase == 3 && quizAnswered && timer < 2.0f){
            phase = 4;
        }
        if (global.GetComponent<scriptUIHandler>().MessageComplete() && phase == 4){
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(postQuiz[0]), true, string.Empty, false);
            phase = 5;
        }
        if (global.GetComponent<scriptUIHandler>().MessageComplete() && phase == 5){
            phase = 6;
            timer = 1.0f;
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
        }
        if (phase == 6 && timer < 0){
            // The quiz answers are stored before the team is reset and this object removed, so
            // they are kept when the scene ends.
            global.GetComponent<scriptMemory>().StoreString(global.GetComponent<scriptUIHandler>().GetChoiceReport());
            Debug.Log("resetting monsters");
            global.GetComponent<scriptMonsters>().ResetMonsters();

            Instantiate(replacement, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
