/*
 * Drives an overworld tamer NPC through a numbered state. In state 0, an accept press while the
 * player is in its trigger and free to move either shows the conversation or, for a
 * confrontational tamer, builds the enemy team, hands it to the player and moves to state 1. Once
 * the message closes, the tamer spawns the battleScreen prefab (state 2) and configures the
 * transition and the live battle screen before returning to 0. When flagHold reads as null, it
 * shows beatMsg (state 10), walks off (state 11) and destroys itself after 2 seconds; OnDestroy
 * then may set the defeat flag.
 */
using System;
using UnityEngine;

public class scriptTamer : MonoBehaviour
{
   


    //Attributes
    public string layer;
    /// <summary>
    /// When true, Start generates the trade monster.
    /// </summary>
    public bool tradeable;
    /// <summary>
    /// Decides whether pressing accept starts a battle or only shows the conversation.
    /// </summary>
    public bool confrontational = true;
    public bool conversational = true;

    /// <summary>
    /// Event flag read in Start and OnDestroy; when it is already set, the tamer removes itself on
    /// load.
    /// </summary>
    public string killFlag;
    /// <summary>
    /// Destruction of this object starts the defeat sequence, and it is also handed to the battle
    /// as the object to destroy on defeat. If it is never assigned, the sequence starts on the
    /// first frame.
    /// </summary>
    public GameObject flagHold;

    public bool canTame = true;

    public string[] conversation;

    public string introMsg;
    public string beatMsg;
    public string tamerName;

    /// <summary>
    /// Parallel to levels and moveset, which need at least as many entries as this array.
    /// </summary>
    public int[] monsters;
    public int[] levels;
    public string[] moveset;

    //When trades are lined up
    public int tradeMonId;
    public string tradeMonModifier;
    public int tradeMonLvl;
    public int tradeMonPalId = -1;
    private string[] tradeMonExtract;

    /// <summary>
    /// Distance and direction the tamer walks after its defeat message.
    /// </summary>
    public int runSquares;
    public int runDir;

    /// <summary>
    /// 0 up, 1 right, 2 down, 3 left, using the same sprite blocks as Move.
    /// </summary>
    public int startFacing = 2;

    //Tamer's Image to display during boss battles
    public Sprite tamerImg;

    public bool destroyOnDefeat;

    /// <summary>
    /// Set while the player's collider is inside this trigger.
    /// </summary>
    private bool playerTouch = false;

    private GameObject player;
    private GameObject global;

    public GameObject battleScreen;

    public string EventFlagOnDefeat;
    public string EventFlagOnMeet;
    public string songToPlay;

    private GameObject battleTransition;

    private bool showMessage = false;
    private bool messageShown = false;
    public bool live = true;

    private bool destinationReached = true;
    /// <summary>
    /// Each direction uses a block of five slots: 0 down, 5 right, 10 left, 15 up. Update adds
    /// animCount (0 to 3) for walking frames, so at least 19 sprites are needed.
    /// </summary>
    public Sprite[] animations;

    /// <summary>
    /// Cycles from 0 to 3 on each physics step to pick the walking frame.
    /// </summary>
    private int animCount = 0;

    public GameObject spawnOnDefeat;

    // Boss Victory Parameters
    private int state = 0;
    /// <summary>
    /// Seconds left before removal in state 11; it drops every frame.
    /// </summary>
    private float counter = 0f;
    private bool attachedToDestroyOnDefeat = true;

    public Sprite[] battleBG;
    private Vector3 destination;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        global = GameObject.FindGameObjectWithTag("Global");
        // Starting with destination equal to the current position keeps Update from walking the
        // tamer anywhere.
        destination = this.transform.position;

        // Destroy takes effect after this frame, so the rest of Start still runs.
        if (global.GetComponent<scriptEventBools>().GetValue(killFlag))
        {
            Destroy(this.gameObject);
        }

        if (tradeable)
        {
            GenerateTrade();
        }

        switch (startFacing)
        {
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
    /// A palette id of -1 keeps the generated palette; any other value overwrites entry 11 of the
    /// generated data.
    /// </summary>
    public void GenerateTrade()
    {
        //Get string[] of monster
        tradeMonExtract = global.GetComponent<scriptMonsters>().GenerateEnemy(tradeMonId, tradeMonLvl, tradeMonModifier);

        //Change Palette if need be
        if(tradeMonPalId != -1)
        {
            tradeMonExtract[11] = tradeMonPalId.ToString();
        }
    }

    public void FaceDirection(int d)
    {
        switch (d)
        {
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

    public void SetDialogue(string[] conv)
    {
        conversation = conv;
    }

    /// <summary>
    /// Sets a target squares units away and the facing sprite, and Update walks there. A dir
    /// outside 0 to 3 keeps the old destination but still marks it unreached.
    /// </summary>
    public void Move(int squares, int dir)
    {
        destinationReached = false;
        if(dir == 0)
        {
            GetComponent<SpriteRenderer>().sprite = animations[15];
            destination = new Vector3(this.transform.position.x, this.transform.position.y + squares, this.transform.position.z);
        }
        if(dir == 2)
        {
            GetComponent<SpriteRenderer>().sprite = animations[0];
            destination = new Vector3(this.transform.position.x, this.transform.position.y - squares, this.transform.position.z);
        }
        if (dir == 1)
        {
            GetComponent<SpriteRenderer>().sprite = animations[5];
            destination = new Vector3(this.transform.position.x + squares, this.transform.position.y, this.transform.position.z);
        }
        if (dir == 3)
        {
            GetComponent<SpriteRenderer>().sprite = animations[10];
            destination = new Vector3(this.transform.position.x - squares, this.transform.position.y, this.transform.position.z);
        }
    }

    public string GetLayer()
    {
        return layer;
    }

    public bool IsLive()
    {
        return live;
    }

    /// <summary>
    /// The sprite is hidden along with the flag, so a tamer that is not live is invisible.
    /// </summary>
    public void SetLive(bool t)
    {
        live = t;
        GetComponent<SpriteRenderer>().enabled = t;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerTouch = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerTouch = false;
        }
    }

    private void FixedUpdate()
    {
        animCount++;

        if (animCount > 3)
        {
            animCount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        counter -= 1f * Time.deltaTime;

        // Check if the boss's flag has been removed, then autocontinue if not in the middle of other stuff
        if(flagHold == null && state < 10)
        {
            // Unity's null check is true for destroyed objects, so this runs once the held object
            // is gone, from any state below 10.
            global.GetComponent<scriptUIHandler>().ShowMessage(beatMsg, false, tamerName, false);
            state = 10;
        }

        // Walks off once the player closes the defeat message, and gives the walk 2 seconds.
        if(state == 10 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            Move(runSquares, runDir);
            state = 11;
            counter = 2;
        }

        if (state == 11 && counter < 0)
        {
            player.GetComponent<scriptOWPlayer>().Free();
            Destroy(this.gameObject);
        }

        // Moving more than 7 units away cancels a pending encounter (states 1 and 2) and the
        // touch, but not the defeat sequence.
        if (Vector3.Distance(player.transform.position,this.transform.position)>7&&state<10) {
            state = 0;
            playerTouch = false;
        }

        // After showed a message, set up enemy team with name, then start battle transition
        if (state == 2)
        {
            // State 2 runs every frame. The transition gets its parameters as soon as it exists,
            // and the battle screen is configured once an object tagged BattleScreen appears,
            // which also returns the tamer to idle.
            if(battleTransition!=null)
            {
                battleTransition.GetComponent<scriptBattleTransition>().canTame = false;
                battleTransition.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
                battleTransition.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
                battleTransition.GetComponent<scriptBattleTransition>().tamerMsg = introMsg;
            }
            

            // This local hides the battleScreen field, which holds the prefab.
            GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
            if (battleScreen != null)
            {
                battleScreen.GetComponent<scriptBattle>().destroyOnBeat = flagHold;
                player.GetComponent<scriptOWPlayer>().battleBG = battleBG;
                battleScreen.GetComponent<scriptBattle>().SetBattleBG();
                battleScreen.GetComponent<scriptBattle>().instantiateOnDefeat = spawnOnDefeat;
                battleScreen.GetComponent<scriptBattle>().tameable = false;
                state = 0;
                playerTouch = false;
            }
        }

        // When player presses are while next to tamer and in free time, start stuff
        if(playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() &&global.GetComponent<scriptInputManager>().OnButtonDown("accept")  && state == 0)
        {
            // Show dialogue if a confrontational tamer
            if (confrontational)
            {
                global.GetComponent<scriptUIHandler>().ShowMessage(conversation, false, tamerName, false);

                // One row per monster with 26 columns; each generated array must fit in 26
                // entries.
                String[,] monList = new String[monsters.Length,26];

                for(int i = 0; i<monsters.Length; i++)
                {
                    String[] currMon = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], levels[i], "");

                    for(int j = 0; j<currMon.Length; j++)
                    {
                        monList[i, j] = currMon[j];
                    }

                    // A non-empty moveset entry replaces column 9 of that monster's generated
                    // data.
                    if (moveset[i] != null && moveset[i]!=String.Empty)
                    {
                        monList[i, 9] = moveset[i];
                    }

                }

                player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monList);
                player.GetComponent<scriptOWPlayer>().SetBattleIntro(introMsg);
                player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;

                // Waits in state 1 until the conversation finishes.
                state = 1;
                Debug.Log("state IS 1");
            }
            // Or just talk if a non-confrontational tamer that doesn't trade
            else
            {
                if (tradeable)
                {

                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(conversation, true, "Monster", false);
                }

            }
        }
        // After the dialogue is finished, instantiate the battle transition prg
        if(state == 1 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            Debug.Log("Instantiating Event battle");
            // Spawns the battleScreen prefab 2 units left of and 1 unit above the player.
            battleTransition = Instantiate(battleScreen, new Vector2(player.transform.position.x - 2, player.transform.position.y+1), Quaternion.identity);

            state = 2;
            Debug.Log("state IS 2");
        }

        

        // Walks at 4 units per second. Horizontal checks run before vertical ones, so on a
        // diagonal the vertical sprite wins.
        if (!destinationReached)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, 4 * Time.deltaTime);

            if(destination.x > transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[5 + animCount];
            }
            if (destination.x < transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[10 + animCount];
            }
            if (destination.y > transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[15 + animCount];
            }
            if (destination.y < transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[0 + animCount];
            }
        }
        // MoveTowards lands exactly on the target, so this equality check marks arrival.
        if(destination == transform.position)
        {
            destinationReached = true;
        }
    }

    void OnDestroy()
    {
        // Runs on every destruction, including scene unload, so the defeat flag is only set once
        // the tamer has been beaten or its kill flag is already set.
        if (EventFlagOnDefeat != string.Empty && EventFlagOnDefeat != null && (state >= 10 || global.GetComponent<scriptEventBools>().GetValue(killFlag)))
        {
            global.GetComponent<scriptEventBools>().SetValue(EventFlagOnDefeat, true);
        }
    }
}
