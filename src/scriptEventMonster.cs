/*
 * Drives an overworld monster that the player can talk to or fight. Start removes it if its kill
 * flag is already set and picks a facing or walking frame set from startFacing. FixedUpdate
 * advances a four-step frame counter that Update uses for walking sprites. Update runs a small
 * state machine: 0 is idle, 1 waits for the pre-battle message to finish, and 2 means a battle
 * screen has been spawned. In state 2 it waits to find that screen by the "BattleScreen" tag,
 * hands it this monster's battle data, then returns to 0.
 */
using System;
using UnityEngine;
using Rewired;
using Random = UnityEngine.Random;

public class scriptEventMonster : MonoBehaviour
{
    public bool live=true;
    public string layer;
    /// <summary>
    /// battleOnTouch starts a battle as soon as the scriptEvent on this object reports triggered,
    /// with no accept press needed.
    /// </summary>
    public bool battleOnTouch = false;
    //UI
    public bool showSpriteOnTalk = false;
    public Sprite monSprite;
    public Sprite monSpriteBG;

    public bool confrontational = true;
    public bool conversational = true;

    //Battle ID Extraction
    public string killFlag;
    /// <summary>
    /// Set while the player's collider overlaps this trigger; cleared on exit or when the player is
    /// more than 7 units away.
    /// </summary>
    private bool playerTouch;
    public string conversationKey;
    public int id;
    public int lvl;
    /// <summary>
    /// A non-empty moveset overwrites column 9 of the generated monster row.
    /// </summary>
    public string moveset;
    public string[] battleScript;
    public bool destroyOnDefeat;


    private GameObject player;
    private GameObject global;
    public GameObject battleScreen;
    public bool canTame = true;


    //play a song (conditional for battle)
    public string EventFlagOnDefeat;
    public string EventFlagOnMeet;
    public string songToPlay;

    public bool animate;
    private float animDelayCount = 0f;
    public float animLoopDelay = 1f;
    private float animTimer = 0;

    /// <summary>
    /// While this flag is named and still false, talking shows only the message and no battle
    /// starts.
    /// </summary>
    public string requiredFlagToFight = string.Empty;


    //can use your own data.
    public bool useCustomExtract;
    /// <summary>
    /// customExtract is split on "|" and its fields fill the monster row in order, in place of
    /// GenerateEnemy.
    /// </summary>
    public string customExtract;
    private bool showMessage;
    private bool messageShown;

   
    public bool roar;
    /// <summary>
    /// Needs at least two frames, shown in order during the roar.
    /// </summary>
    public Sprite[] roarAnim;
    private int roarPhase = 0;

    public Texture2D isMonsterPal;

    //for ambient walking and facing
    public int startFacing = 2;
    /// <summary>
    /// Laid out in blocks of five per direction, a standing frame then four walk frames: down at 0,
    /// right at 5, left at 10, up at 15, so at least 20 entries are needed.
    /// </summary>
    public Sprite[] animations;
    private bool destinationReached = true;
    private Vector3 destination;
    public float animationSpeed = 0.25f;
    /// <summary>
    /// Cycles 0 to 3 and indexes both animBuffer and the walk frame offsets.
    /// </summary>
    private int animCount = 0;
    /// <summary>
    /// 0 idle, 1 message pending before battle, 2 battle screen spawned and awaiting setup.
    /// </summary>
    private int state = 0;
    private bool msgShown;
    public GameObject spawnOnDefeat;
    public Sprite[] battleBG;

    private bool attachedToDestroyOnDefeat = true;

    public bool constantWalk = false;

    /// <summary>
    /// Holds the four frames for the current SetAnim name; standing names fill all four slots with
    /// one frame.
    /// </summary>
    private Sprite[] animBuffer = new Sprite[4];

    /// <summary>
    /// Drops by elapsed seconds every Update and times both the roar and the pause before talking
    /// again.
    /// </summary>
    private float counter;

    // Use this for initialization
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        global = GameObject.FindGameObjectWithTag("Global");
        // Starting at the current position means nothing moves until Move is called.
        destination = transform.position;
        // A true killFlag removes the monster as soon as it starts.
        if (global.GetComponent<scriptEventBools>().GetValue(killFlag))
        {
            Destroy(gameObject);
        }
        if (constantWalk)
        {
            switch (startFacing)
            {
                case 0:
                    
                    SetAnim("walkUp");
                    break;
                case 1:
                    SetAnim("walkRight");
                    break;
                case 2:
                    SetAnim("walkDown");
                    break;
                case 3:
                    SetAnim("walkLeft");
                    break;
            }
        }
        else
        {
            switch (startFacing)
            {
                case 0:
                    SetAnim("faceUp");
                    break;
                case 1:
                    SetAnim("faceRight");
                    break;
                case 2:
                    SetAnim("faceDown");
                    break;
                case 3:
                    SetAnim("faceLeft");
                    break;
            }
        }

       
        // Renderer.material gives this object its own material copy, so the palette settings
        // affect only this monster.
        if (isMonsterPal != null)
        {
            GetComponent<SpriteRenderer>().material.SetTexture("_Palette", isMonsterPal);
            GetComponent<SpriteRenderer>().material.SetFloat("_Outline", 0);
        }
    }

    /// <summary>
    /// Shows the standing frame for d using the startFacing numbering; other values change nothing.
    /// </summary>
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

    public void SetDialogueKey(String conv)
    {
        conversationKey = conv;
    }

  /// <summary>
  /// Walk names copy four distinct frames and face names repeat one frame; an unrecognised name
  /// leaves the buffer as it was. The buffer is only drawn while constantWalk is on.
  /// </summary>
  public virtual void SetAnim(string v)
    {
       

       
        if (v == "walkRight")
        {
            animBuffer[0] = animations[6];
            animBuffer[1] = animations[7];
            animBuffer[2] = animations[8];
            animBuffer[3] = animations[9];
        }
           
        

        if (v == "walkLeft")
        {
            animBuffer[0] = animations[11];
            animBuffer[1] = animations[12];
            animBuffer[2] = animations[13];
            animBuffer[3] = animations[14];
        }

        if (v == "walkUp")
        {
            animBuffer[0] = animations[16];
            animBuffer[1] = animations[17];
            animBuffer[2] = animations[18];
            animBuffer[3] = animations[19];
        }

        if (v == "walkDown")
        {
            animBuffer[0] = animations[1];
            animBuffer[1] = animations[2];
            animBuffer[2] = animations[3];
            animBuffer[3] = animations[4];
        }

        if (v == "faceRight")
        {
            animBuffer[0] = animations[5];
            animBuffer[1] = animations[5];
            animBuffer[2] = animations[5];
            animBuffer[3] = animations[5];

        }

        if (v == "faceLeft")
        {
            animBuffer[0] = animations[10];
            animBuffer[1] = animations[10];
            animBuffer[2] = animations[10];
            animBuffer[3] = animations[10];
        }

        if (v == "faceUp")
        {
            animBuffer[0] = animations[15];
            animBuffer[1] = animations[15];
            animBuffer[2] = animations[15];
            animBuffer[3] = animations[15];
        }

        if (v == "faceDown")
        {
            animBuffer[0] = animations[0];
            animBuffer[1] = animations[0];
            animBuffer[2] = animations[0];
            animBuffer[3] = animations[0];
        }
            
        

    }

    /// <summary>
    /// Sets a target squares units away along a compass direction and shows that direction's
    /// standing frame; Update then moves toward it. An unrecognised dir keeps the old destination.
    /// </summary>
    public void Move(int squares, String dir)
    {
        destinationReached = false;
        if (dir == "north")
        {
            GetComponent<SpriteRenderer>().sprite = animations[15];
            destination = new Vector3(transform.position.x, transform.position.y + squares, transform.position.z);
        }
        if (dir == "south")
        {
            GetComponent<SpriteRenderer>().sprite = animations[0];
            destination = new Vector3(transform.position.x, transform.position.y - squares, transform.position.z);
        }
        if (dir == "east")
        {
            GetComponent<SpriteRenderer>().sprite = animations[5];
            destination = new Vector3(transform.position.x + squares, transform.position.y, transform.position.z);
        }
        if (dir == "west")
        {
            GetComponent<SpriteRenderer>().sprite = animations[10];
            destination = new Vector3(transform.position.x - squares, transform.position.y, transform.position.z);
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

    /// <summary>
    /// Steps animCount every animationSpeed seconds, so at the default 0.25 a full four-frame cycle
    /// takes one second.
    /// </summary>
    private void FixedUpdate()
    {
        animTimer -= Time.deltaTime;
        if (animTimer < 0)
        {
            animCount++;
            if (animCount > 3)
            {
                animCount = 0;
            }
            animTimer = animationSpeed;
        }
    }
    private void Update()
    {
        counter -= (1 * Time.deltaTime);
        // Pressing M while touching starts the roar timed from counter = 2. The camera moves on
        // the next frame, roarAnim[0] shows at 0.4 seconds, and roarAnim[1] with a screen shake
        // follows at 0.8 seconds. Phase 4 ends the sequence.
        if (playerTouch && roar && Input.GetKeyDown(KeyCode.M))
        {
            roarPhase = 1;
            counter = 2;
        }

        if (roar && roarPhase > 0)
        {
            if (roarPhase == 1 && counter < 2)
            {
                
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up,1);
                roarPhase = 2;
            }
            if(roarPhase == 2 && counter< 1.6f)
            {
                GetComponent<SpriteRenderer>().sprite = roarAnim[0];
                roarPhase = 3;
            }
            if(roarPhase == 3 && counter < 1.2f)
            {
                GetComponent<SpriteRenderer>().sprite = roarAnim[1];

                global.GetComponent<scriptScreenEffects>().ScreenShake(0.4f, 20);
                roarPhase = 4;
            }
        }

        // Moving more than 7 units away cancels any pending step, including a battle screen not
        // yet set up.
        if (Vector3.Distance(player.transform.position, transform.position) > 7)
        {
            state = 0;
            playerTouch = false;
        }
        // The screen was spawned in an earlier frame, so it is looked up each frame until found.
        // This object is passed as the one destroyed on a win, along with the background, spawn,
        // tame rule and script, and fleeing is disabled.
        if (state == 2)
        {
            GameObject currentBattleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
            if(currentBattleScreen != null)
            {
                currentBattleScreen.GetComponent<scriptBattle>().destroyOnBeat = gameObject;
                player.GetComponent<scriptOWPlayer>().battleBG = battleBG;
                currentBattleScreen.GetComponent<scriptBattle>().SetBattleBG();
                currentBattleScreen.GetComponent<scriptBattle>().instantiateOnDefeat = spawnOnDefeat;
                currentBattleScreen.GetComponent<scriptBattle>().tameable = canTame;
                currentBattleScreen.GetComponent<scriptBattle>().enemyBattleScript = battleScript;

                currentBattleScreen.GetComponent<scriptBattle>().canFlee = false;
                state = 0;
                playerTouch = false;
            }
        }
        if (battleOnTouch)
        {
            // Requires a scriptEvent on the same object; state goes straight to 2 here, skipping
            // the message step used when talking.
            if (GetComponent<scriptEvent>().isTriggered() && player.GetComponent<scriptOWPlayer>().GetCanMove() && state == 0)
            {
                // The row has 26 columns, so more than 26 values from GenerateEnemy or
                // customExtract would throw IndexOutOfRangeException.
                string[,] generated = new string[1, 26];
                if (!useCustomExtract)
                {
                    generated = new string[1, 26];
                    string[] e = global.GetComponent<scriptMonsters>().GenerateEnemy(id, lvl, string.Empty);
                    for (int i = 0; i < e.Length; i++)
                    {
                        generated[0, i] = e[i];
                    }
                    if (moveset != null &moveset != string.Empty)
                    {
                        generated[0, 9] = moveset;
                    }
                }
                else
                {
                    string[] genString = customExtract.Split(new string[] { "|" }, System.StringSplitOptions.None);
                    for (int i = 0; i < genString.Length; i++)
                    {
                        generated[0, i] = genString[i];
                    }
                }


                // The row and song are stored on the player before the battle screen is spawned
                // two units left and one unit up from the player.
                player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(generated);
                player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
                Instantiate(battleScreen, new Vector2(player.transform.position.x - 2, player.transform.position.y +1), Quaternion.identity);
                // The meet flag is set only on this touch path, not when a battle starts through
                // talking.
                if (EventFlagOnMeet != string.Empty && EventFlagOnMeet != null)
                {
                    global.GetComponent<scriptEventBools>().SetValue(EventFlagOnMeet, true);
                }
                state = 2;
            }
        }

        
        // Talking needs the player in the trigger, no cooldown pending, the player free to move,
        // an "accept" press and state 0.
        if (playerTouch && !msgShown && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && state == 0)
        {
            if (confrontational)
            {
                

                // With the required flag unset, only the message appears, and msgShown starts the
                // cooldown so the player can try again later.
                if (requiredFlagToFight != string.Empty && requiredFlagToFight != null && !global.GetComponent<scriptEventBools>().GetValue(requiredFlagToFight))
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(conversationKey), true, "Monster", false);
                    msgShown = true;
                }
                else
                {
                    if (requiredFlagToFight == string.Empty || requiredFlagToFight == null || global.GetComponent<scriptEventBools>().GetValue(requiredFlagToFight))
                    {
                        // Shows the message and stores the monster; state 1 then waits for the
                        // message to end before spawning the battle.
                        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(conversationKey), false, "Monster", false);

                        string[,] generated = new string[1, 26];
                        if (!useCustomExtract)
                        {
                            string[] e = global.GetComponent<scriptMonsters>().GenerateEnemy(id, lvl, string.Empty);
                            for (int i = 0; i < e.Length; i++)
                            {
                                generated[0, i] = e[i];
                            }
                            if (moveset != null && moveset != string.Empty)
                            {
                                generated[0, 9] = moveset;
                            }
                        }
                        else
                        {
                            string[] genString = customExtract.Split(new string[] { "|" }, System.StringSplitOptions.None);
                            for (int i = 0; i < genString.Length; i++)
                            {
                                generated[0, i] = genString[i];
                            }
                        }


                        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(generated);
                        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
                        state = 1;
                        Debug.Log("state IS 1");
                    }
                } 
            }
            else
            {
                
                // Non-confrontational monsters show their message, pass monSprite and monSpriteBG
                // to the UI, and never start a battle.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(conversationKey), true, "Monster",false);
                global.GetComponent<scriptUIHandler>().ToggleSpriteDisplay(monSprite,monSpriteBG);
                msgShown = true;
            }
            
        }

        // The battle screen appears only after the talk message has finished, at the same offset
        // as the touch path.
        if (state == 1 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
          
            Debug.Log("Instantiating Event battle");
            Instantiate(battleScreen, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
            state = 2;

            Debug.Log("state IS 2");
        }

        // After the message ends, counter is reset to 1 if it is below -1, and msgShown clears
        // once it drops under 0; e.g. counter at -5 becomes 1 and talking is allowed again about
        // one second later.
        if (msgShown && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            if(counter < -1)
            {
                counter = 1;
            }
            if(counter < 0)
            {
                msgShown = false;
            }
        }

        // Calls Animator.Play(0, 0) every animLoopDelay seconds.
        if (animate)
        {
            animDelayCount -= Time.deltaTime;
            if(animDelayCount < 0)
            {
                GetComponent<Animator>().Play(0, 0);
                animDelayCount = animLoopDelay;
            }
        }
        // Moves at 8 units per second. Each axis check can overwrite the sprite, so vertical
        // frames win when both axes differ. The frame is the direction's base plus animCount, e.g.
        // moving east with animCount 2 shows animations[7].
        if (!destinationReached)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, 8*Time.deltaTime);
            if (destination.x > transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[5 + animCount];
            }
            if (destination.x  < transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[10 + animCount];
            }
            if (destination.y > transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[15 + animCount];
            }
            if (destination.y < transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[0+animCount];
            }
        }

        // Overrides the movement sprite every frame with the current animBuffer frame.
        if(constantWalk)
        {
            GetComponent<SpriteRenderer>().sprite = animBuffer[animCount];
        }
        // MoveTowards lands exactly on the target, so the equality test ends movement.
        if (destination == transform.position)
        {
            destinationReached = true;
        }

     
    }

    /// <summary>
    /// Sets the defeat flag when the object is destroyed while its scene stays loaded, including
    /// the killFlag removal in Start.
    /// </summary>
    private void OnDestroy()
    {
        // Unloading the scene destroys the creature without a battle.
        if (!gameObject.scene.isLoaded)
        {
            return;
        }

        if (EventFlagOnDefeat != string.Empty && EventFlagOnDefeat != null)
        {
            // global is cached in Start, so it is looked up again if the object is destroyed
            // before Start has run.
            if (global == null)
            {
                global = GameObject.FindGameObjectWithTag("Global");
            }
            global.GetComponent<scriptEventBools>().SetValue(EventFlagOnDefeat, true);
        }
    }
}
