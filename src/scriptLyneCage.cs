/*
 * Runs a scripted encounter: after talking to a caged creature enough times and accepting a
 * choice, the player watches the cage door slide, the creature step out and roar, and a battle
 * begin. Trigger callbacks track whether the player is in range. Update steps a phase machine
 * gated by one shared countdown timer. StartBattle builds a single enemy and spawns the battle
 * transition. Nothing advances while the attached event is not live.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class scriptLyneCage : MonoBehaviour
{
    public GameObject lyne;
    public Sprite lyneStand;
    public Sprite lyneRoar;
    public GameObject cageDoor;
    public Vector3 cageDestination;
    bool msgShown;
    public GameObject global;
    /// <summary>
    /// Shared countdown for every phase, decremented only while the event is live; it starts at 0,
    /// so the first accept counts once a frame has pushed it below zero.
    /// </summary>
    float timer;
    bool playerTouch;
    /// <summary>
    /// Set when the player enters the trigger and kept after they leave; it stays null until the
    /// first entry, and the playerTouch check in phase -1 comes before any use of it.
    /// </summary>
    GameObject player;
    scriptEvent scrEvent;
    GameObject flag;
    public string songToPlay;
    public Sprite tamerImage;
    public Sprite[] battleBG;
    public GameObject battleTransition;
    /// <summary>
    /// -1 waits for the talk, 0 waits for the choice, 1 opens the door, 2 walks the creature out, 3
    /// and 4 roar, 5 starts the battle; 6 and 7 are idle end states.
    /// </summary>
    int phase = -1;
    // Start is called before the first frame update
    void Start()
    {
        // Update calls IsLive on this every frame, so the object needs a scriptEvent component.
        scrEvent = GetComponent<scriptEvent>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerTouch = true;
            player = other.gameObject;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerTouch = false;
        }
    }
    void StartBattle()
    {
        string[,] genMon = new string[1, 26];
        flag = new GameObject();
        int highest = 0;
        int[] playerParty = global.GetComponent<scriptMonsters>().party;
        for (int i = 0; i < playerParty.Length; i++)
        {
            int a = global.GetComponent<scriptMonsters>().InstanceToLvl(playerParty[i]);
            if (a > highest)
            {
                highest = a;
            }
        }
        // Enemy level is the highest party level plus five, e.g. party levels 12, 18 and 9 give
        // 23; an empty party gives 5.
        highest += 5;
        for (int i = 0; i < genMon.Length; i++)
        {
            string[] mon = new string[0];
            mon = global.GetComponent<scriptMonsters>().GenerateEnemy(122, highest, string.Empty);
            for (int j = 0; j < mon.Length; j++)
            {
                // Copies the generated fields into row 0; a result longer than 26 entries would
                // overrun the row.
                genMon[0, j] = mon[j];
            }
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(genMon);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
        // Spawns the transition 2 units left of and 1 unit above the player.
        GameObject transition = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
        if (tamerImage != null)
        {
            transition.GetComponent<scriptBattleTransition>().tamerImage = tamerImage;
        }
        // Backdrops are passed on only when the array is set and non-empty, and tamerImage only
        // when assigned; otherwise the transition keeps its own.
        if (battleBG != null)
        {
            if (battleBG.Length > 0)
            {
                transition.GetComponent<scriptBattleTransition>().backdrop = battleBG;
            }
        }
        // The empty object made at the start is handed over as destroyOnDefeat, and this fight
        // allows neither taming nor fleeing.
        transition.GetComponent<scriptBattleTransition>().destroyOnDefeat = flag;
        transition.GetComponent<scriptBattleTransition>().canTame = false;
        transition.GetComponent<scriptBattleTransition>().canFlee = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (scrEvent.IsLive() == true)
        {
            timer -= Time.deltaTime;
            // pre-cage
            switch (phase)
            {
                case -1:
                    // Fires once per accept press, only while the player stands in the trigger and
                    // can move and the timer has run out.
                    if (phase == -1 && playerTouch == true && player.GetComponent<scriptOWPlayer>().GetCanMove() == true && global.GetComponent<scriptInputManager>().OnButtonDown("accept") == true
                        && scrEvent.IsLive() == true && timer < 0 && msgShown == false)
                    {
                        // The first two talks show one-off lines and set their flags; only from
                        // the third talk on is the choice offered and the sequence started.
                        if (global.GetComponent<scriptEventBools>().GetValue("flagMetLyne") == false)
                        {
                            global.GetComponent<scriptEventBools>().SetValue("flagMetLyne", true);
                            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000988"), true, string.Empty, false);
                        }
                        else
                        {
                            if (global.GetComponent<scriptEventBools>().GetValue("flagMetLyne2") == false)
                            {
                                global.GetComponent<scriptEventBools>().SetValue("flagMetLyne2", true);
                                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000989"), true, string.Empty, false);
                            }
                            else
                            {
                                string[] optionString = new string[1];
                                optionString[0] = global.GetComponent<scriptNPCData>().KeyToText("?000975");
                                string[] optionLines = new string[1];
                                optionLines[0] = global.GetComponent<scriptNPCData>().KeyToText("?000586");
                                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(optionString, optionLines, 0.0f);
                                phase = 0; // open the cage, start the fight?
                            }
                        }
                        // The 2 second wait keeps the next accept press from retriggering the talk
                        // while the message is still up.
                        timer = 2.0f;
                        msgShown = false;
                    }
                    break;
                case 0:
                    if (timer < 0 && global.GetComponent<scriptUIHandler>().MessageComplete() == true)
                    {
                        // The first choice opens the cage; any other answer returns to phase -1
                        // with a 0.3 second cooldown and frees the player.
                        if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
                        {
                            phase = 1;
                            player.GetComponent<scriptOWPlayer>().Halt();
                            timer = 3.0f;
                        }
                        else
                        {
                            phase = -1; // player says no!
                            timer = 0.3f;
                            player.GetComponent<scriptOWPlayer>().Free();
                        }
                        msgShown = false;
                    }
                    break;
                case 1:
                    // Moves only the door's y toward cageDestination.y at 0.1 units per second, so
                    // the 3 second phase covers at most 0.3 units.
                    cageDoor.transform.localPosition = Vector3.MoveTowards(cageDoor.transform.localPosition, new Vector3(cageDoor.transform.localPosition.x, cageDestination.y, cageDoor.transform.localPosition.z), Time.deltaTime / 10.0f);
                    if (timer < 0)
                    {
                        phase = 2;
                        timer = 5f;
                    }
                    break;
                case 2:
                    // The target is recomputed 0.3 below the current position each frame, so the
                    // creature keeps sliding down at 0.1 units per second for the full 5 seconds,
                    // about 0.5 units.
                    lyne.transform.localPosition = Vector3.MoveTowards(lyne.transform.localPosition, new Vector3(lyne.transform.localPosition.x, lyne.transform.localPosition.y - 0.3f, lyne.transform.localPosition.z), Time.deltaTime / 10.0f);
                    if (timer < 0)
                    {
                        phase = 3;
                        timer = 5f;
                    }
                    break;
                case 3:
                    // Phase 3 moves on in the next frame and phase 4 ignores the timer, so the
                    // roar follows at once.
                    phase = 4;
                    timer = 3.0f;
                    break;
                case 4:
                    lyne.GetComponent<scriptNPCClass>().enabled = false;
                    lyne.GetComponent<SpriteRenderer>().sprite = lyneRoar; 
                    global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 2);
                    phase = 5;
                    timer = 2.0f;
                    break;
                case 5:
                    if (timer < 0)
                    {
                        lyne.GetComponent<SpriteRenderer>().sprite = lyneStand;
                        // Restores the standing sprite before the battle starts; nothing here
                        // leaves phase 6 afterwards.
                        StartBattle();
                        phase = 6;
                        timer = 2.0f;
                    }
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }
        }
    }
}
