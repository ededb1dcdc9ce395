/*
 * Runs an NPC talk that lets the player breed one party monster a single time. The first talk
 * shows an intro and sets flagMetBreedKid. Later talks, until flagMetBreedKidComplete is set,
 * offer a choice, and accepting opens the party selector. Update then steps breedPhase: phase 1
 * waits for a pick, puts it in breeding slot 0 with a newly generated monster in slot 1, calls the
 * fusion engine, starts the breeding arena, then empties both slots and removes the generated
 * monster. Phase 2 waits ten seconds before hiding the arena, and phase 3 hands the last egg to
 * the egg arena.
 */
using UnityEngine;

public class scriptBreedKid : MonoBehaviour
{
    private GameObject global; //a global variable to store scriptGlobal in
    private GameObject player;

    /// <summary>
    /// While true, the talk trigger below cannot fire; the reply block clears it after the choice
    /// is answered.
    /// </summary>
    private bool asked; //a local variable to see if the NPC has yet to ask the player

    /// <summary>
    /// Counts down every frame, and several checks need it below zero, so a positive value delays
    /// the next step by that many seconds.
    /// </summary>
    private float timer; //a timer allowing us to put a gap between message popups

    public bool initDialogue;

    public GameObject breedingArena;
    public GameObject fusionEngine;
    public GameObject eggArena;
    //local vars
    private int breedPhase = -1;
    private float transparency;

    private bool waitForBreeding;

    // Use this for initialization
    void Start()
    {
        // Both lookups need objects tagged Global and Player to exist when the scene starts, since
        // Update uses them every frame.
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Reset()
    {
        asked = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before any check, so the delays set below count from the frame after they are set.
        timer -= Time.deltaTime;


        //ask to use kiosk
        if (GetComponent<scriptEvent>().IsLive() && asked == false && player.GetComponent<scriptOWPlayer>().GetCanMove() && GetComponent<scriptNPCClass>().playerTouch && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && timer < 0)
        {
            // Reached only when the event is live, nothing is being asked, the player can move and
            // touches the NPC, accept was pressed this frame and the timer has run out.
            if (global.GetComponent<scriptEventBools>().GetValue("flagMetBreedKidComplete") == false)
            {
                // Only a repeat visit gets the choice; the first visit takes the else branch,
                // which introduces the NPC and sets the flag that unlocks the choice next time.
                if (global.GetComponent<scriptEventBools>().GetValue("flagMetBreedKid") == true)
                {
                    string[] tempMsg = { global.GetComponent<scriptNPCData>().KeyToText("?001115") };
                    string[] tempChoice0 = { global.GetComponent<scriptNPCData>().KeyToText("?000586") };

                    global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(tempMsg, tempChoice0, 0);
                    // The reply check below waits until this 0.4 s has run out as well as for the
                    // message to finish.
                    timer = 0.4f;
                    asked = true;
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001114"), true, string.Empty, false);
                    global.GetComponent<scriptEventBools>().SetValue("flagMetBreedKid", true);
                    // asked stays false here, so the next accept press goes straight to the choice
                    // branch.
                    initDialogue = true;
                }
            }
            else
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001116"), true, string.Empty, false);
                asked = true;
            }
        }
        if(asked && timer < 0 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            if (global.GetComponent<scriptEventBools>().GetValue("flagMetBreedKidComplete") == false)
            {
                // Reply character '0' opens the party selector and starts phase 1; any other reply
                // frees the player and leaves breedPhase idle.
                if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
                {
                    asked = false;
                    global.GetComponent<scriptUIHandler>().TogglePartySelect(true, false, -1);
                    breedPhase = 1;
                    timer = 2f;
                }
                else
                {
                    asked = false;
                    player.GetComponent<scriptOWPlayer>().Free();
                }
            }
            timer = 0.30f; //ready to trigger again
        }

        if(breedPhase == 1)
        {
            int tempChoice = global.GetComponent<scriptUIHandler>().GetPartySelect();
            // -1 means no pick yet, so this waits across frames; -9 means the player backed out,
            // and any other value is a party position.
            if (tempChoice != -1)
            {
                if (tempChoice == -9)
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001117"), true, string.Empty, false);
                    breedPhase = -1;
                }
                else
                {
                    int[] breedMon = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
                    //insert selected monster into "dom" slot
                    int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();
                    // Slot 0 takes the value stored at that party position, not the position
                    // itself.
                    breedMon[0] = party[tempChoice];


                    //generate a dummy
                    global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(56, 10,string.Empty),false);
                    // AddMonster appended the generated monster, so its index is the length minus
                    // one; with 12 entries after the add it is 11.
                    string[] tempList = global.GetComponent<scriptMonsters>().list;
                    //insert that dummy into "sub" slot
                    breedMon[1] = tempList.Length - 1;
                    //transmit necessary data to fusion engine by way of SetBreedingMonsters
                    global.GetComponent<scriptMonsters>().SetBreedingMonsters(breedMon);

                    //Breed!
                    fusionEngine.GetComponent<scriptFusionGenerator>().MixMonsters("tempname",0,1);
                    //setup breeding arena to do the breeding projection
                    breedingArena.SetActive(true);
                    breedingArena.GetComponent<scriptBreedingArena>().Setup(false);
                    breedingArena.GetComponent<scriptBreedingArena>().triggered = true;
                    //wait X seconds for breeding arena
                    waitForBreeding = true;
                    
                    //deleted dummy parent
                    //relieve breeding monsters
                    breedMon[0] = -1;
                    // Both slots are emptied right after MixMonsters, so the breeding list is back
                    // to empty before the arena finishes.
                    breedMon[1] = -1;
                    tempList = global.GetComponent<scriptMonsters>().list;
                    global.GetComponent<scriptMonsters>().SetBreedingMonsters(breedMon);
                    // Removes the last list entry, which is the generated partner as long as the
                    // list has not grown since it was added.
                    global.GetComponent<scriptMonsters>().RemoveFromList(tempList.Length - 1);
                    // From now on a talk only shows the ?001116 message.
                    global.GetComponent<scriptEventBools>().SetValue("flagMetBreedKidComplete", true);
                    breedPhase = 2;
                    // Phase 2 leaves the arena shown for these 10 seconds.
                    timer = 10f;
                }
            }
            
        }

        if(breedPhase == 2)
        {
            if(timer < 0)
            {
                breedingArena.SetActive(false);
                breedPhase = 3;
            }
        }
        if(breedPhase == 3)
        {
            eggArena.GetComponent<scriptEggArena>().SetLive(true);
            // Passes the last egg's index; with 3 eggs that is 2.
            eggArena.GetComponent<scriptEggArena>().Setup(global.GetComponent<scriptMonsters>().GetEggs().Length - 1);
            // Phase 3 lasts one frame and returns to idle.
            breedPhase = -1;
        }
    }
}
