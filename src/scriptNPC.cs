/*
 * Drives an overworld NPC each frame: walking toward a destination, a short hop, a tackle lunge,
 * and a one-line conversation with the player. Move and Float set a destination, and Update walks
 * toward it at 4 units per second. While walking, Update picks frames from a sheet laid out as
 * down 0–3, right 5–8, left 10–13 and up 15–18, indexed by a counter that cycles every 0.1
 * seconds. Trigger callbacks set playerTouch. An accept press then shows the first conversation
 * key, turns the NPC toward the player, and starts a 2-second cooldown once the message completes.
 * Start also seeds an empty party with a generated monster unless a flag is set.
 */
using UnityEngine;

public class scriptNPC : classObject
{
    public string[] conversation;
    public bool playerTouch;
    bool showMessage;
    int messageIndex;
    int messageScroll;
    public bool mute;
    /// <summary>
    /// Starts true, so a freshly placed NPC does not walk until Move or Float is called.
    /// </summary>
    bool destinationReached = true;

    /// <summary>
    /// At least 19 sprites are needed, since walk frames go up to index 15 + 3.
    /// </summary>
    public Sprite[] animations;

    private Vector3 destination;

    int animCount;
    float animTimer;
    /// <summary>
    /// Starts at 0.5, so the NPC cannot be spoken to during its first half second. Later it holds
    /// the 2-second post-conversation cooldown.
    /// </summary>
    float timer2 = 0.5f;

    /// <summary>
    /// 0 is up, 1 right, 2 down and 3 left, the same mapping as FaceDirection.
    /// </summary>
    public int startFacing = 2;

    /// <summary>
    /// Stays true while a message from this NPC is open, which blocks re-triggering until
    /// MessageComplete reports done.
    /// </summary>
    bool msgShown;

    public string npcName;

    /// <summary>
    /// Becomes true each time a conversation message completes. This class never sets it back to
    /// false.
    /// </summary>
    public bool doneSpeaking;

    public GameObject npcShadow;
    /// <summary>
    /// Holds the shadow instance created in Start. SetLive toggles its renderer together with the
    /// NPC's.
    /// </summary>
    public GameObject npcShadowHold;

    bool hopping;
    float hopTimer;
    int hopPhase;

    /// <summary>
    /// The local position at the moment Hop was called. The hop rises from it and returns to it.
    /// </summary>
    Vector3 hopBase = Vector3.zero;

    /// <summary>
    /// The remaining tackle time in seconds. Above 0.1 the NPC lunges out, and below it the NPC
    /// returns to holdPos.
    /// </summary>
    float tackle;

    float tackleModifierX, tackleModifierY;
    Vector3 holdPos = Vector3.zero;

    bool struggling;
    float struggleTimer;
    Vector3 struggleBase = Vector3.zero;

    // Start is called before the first frame update
    public override void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");

        // Set initial destination to wherever the NPC was placed in the level
        destination = transform.position;

        // If the party is empty, add a Primigot!
        int[] pt = global.GetComponent<scriptMonsters>().party;
        // Stays true only if every party slot holds -1, which the loop treats as an empty slot.
        bool pz = true;
        for (int i = 0; i < pt.Length; i++)
        {
            if (pt[i] != -1)
            {
                pz = false;
            }
        }
        if (pz && !global.GetComponent<scriptEventBools>().GetValue("flagPrimigot"))
        {
            global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(7, 6, string.Empty), true);
        }

        // Values outside 0–3 leave whatever sprite the renderer already had.
        switch(startFacing)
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

        if (npcShadow != null)
        {
            // Parenting the shadow to the NPC makes it follow every move. The scale is reset to 1
            // and the shadow is nudged slightly right and down.
            npcShadowHold = Instantiate(npcShadow, gameObject.transform);
            npcShadowHold.transform.localScale = new Vector3(1, 1, 1);
            npcShadowHold.transform.localPosition = new Vector3(0.008f, -0.025f, 0);
        }
    }

    public void FaceDirection(int d)
    {
        // Marking the destination reached stops any walk in progress on the current frame, leaving
        // the NPC where it stands.
        destinationReached = true;
        switch (d)
        {
            case 0: // up
                GetComponent<SpriteRenderer>().sprite = animations[15];
                break;
            case 1: // right
                GetComponent<SpriteRenderer>().sprite = animations[5];
                break;
            case 2: // down
                GetComponent<SpriteRenderer>().sprite = animations[0];
                break;
            case 3: // left
                GetComponent<SpriteRenderer>().sprite = animations[10];
                break;
        }
    }

    public void SetDialogue(string[] conv)
    {
        // The array is stored, not copied. Only element 0 is ever displayed.
        conversation = conv;
    }

    public void Tackle(string dest)
    {
        holdPos = transform.position;
        // The offset is opposite the named direction: "south" moves the NPC 0.5 units up. Any
        // other string keeps the previous offsets.
        switch (dest)
        {
            case "south":
                tackleModifierX = 0;
                tackleModifierY = 0.5f;
                break;
            case "north":
                tackleModifierX = 0;
                tackleModifierY = -0.5f;
                break;
            case "east":
                tackleModifierX = -0.5f;
                tackleModifierY = 0;
                break;
            case "west":
                tackleModifierX = 0.5f;
                tackleModifierY = 0;
                break;
        }
        // At 6 units per second, the first 0.1 seconds covers 0.6 units, enough to reach the 0.5
        // offset before the return half begins.
        tackle = 0.2f;
    }

    // A small organic-looking hop, typically done by overworld monsters
    public void Hop()
    {
        hopping = true;
        // The rise phase lasts 0.08 seconds at 10 units per second, which is up to 0.8 units, so
        // it reaches the full 0.3 height.
        hopTimer = 0.08f;
        hopPhase = 0;
        hopBase = transform.localPosition;
    }

    /// <summary>
    /// Squares are world units added to the current position. An unrecognised direction leaves the
    /// destination as it was but still sets the NPC walking toward it.
    /// </summary>
    public void Move(double squares, string dir)
    {
        destinationReached = false;
        if (dir == "north")
        {
            GetComponent<SpriteRenderer>().sprite = animations[15];
            destination = new Vector3(transform.position.x, transform.position.y + ((float)squares), transform.position.z);
        }

        if (dir == "south")
        {
            GetComponent<SpriteRenderer>().sprite = animations[0];
            destination = new Vector3(transform.position.x, transform.position.y - ((float)squares), transform.position.z);
        }

        if (dir == "east")
        {
            GetComponent<SpriteRenderer>().sprite = animations[5];
            destination = new Vector3(transform.position.x + ((float)squares), transform.position.y, transform.position.z);
        }

        if (dir == "west")
        {
            GetComponent<SpriteRenderer>().sprite = animations[10];
            destination = new Vector3(transform.position.x - ((float)squares), transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// Unlike Move, Float sets no facing frame up front. Update still plays walk frames during the
    /// trip, because it does not tell the two apart.
    /// </summary>
    public void Float(double squares, string dir)
    {
        if (dir == "north")
        {
            destination = new Vector3(transform.position.x, transform.position.y + ((float)squares + 0), transform.position.z);
        }

        if (dir == "south")
        {
            destination = new Vector3(transform.position.x, transform.position.y - ((float)squares - 0), transform.position.z);
        }

        if (dir == "east")
        {
            destination = new Vector3(transform.position.x + ((float)squares - 0), transform.position.y, transform.position.z);
        }

        if (dir == "west")
        {
            destination = new Vector3(transform.position.x - ((float)squares - 0), transform.position.y, transform.position.z);
        }
        destinationReached = false;

        Debug.Log("NPC starting to float to:" + destination);
    }

    public override int GetLayer()
    {
        return layer;
    }

    public override bool IsLive()
    {
        return live;
    }

    public override void SetLive(bool t)
    {
        live = t;
        GetComponent<SpriteRenderer>().enabled = t;
        // Every BoxCollider2D on the object is toggled, including the trigger that sets
        // playerTouch.
        BoxCollider2D[] bcs = GetComponents<BoxCollider2D>();
        for (int i = 0; i < bcs.Length; i++)
        {
            bcs[i].enabled = t;
        }
        if (npcShadowHold != null)
        {
            npcShadowHold.GetComponent<SpriteRenderer>().enabled = t;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerTouch = true;
        }
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D other)
    {

        if (other.tag == "Player")
        {
            playerTouch = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer2 -= Time.deltaTime;
        animTimer -= Time.deltaTime;

        // handle the NPC's walk animations and movement, if any
        if (animTimer < 0)
        {
            // The counter cycles 0,1,2,3 every 0.1 seconds whether or not the NPC moves. It is
            // added to a direction base to pick a walk frame.
            animCount++;
            if (animCount > 3)
            {
                animCount = 0;
            }
            animTimer = 0.1f;
        }

        if (!destinationReached)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, 4f * Time.deltaTime);

            // Vertical checks run after horizontal ones, so diagonal travel shows up or down
            // frames.
            if (destination.x > transform.position.x)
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

        // This also runs every idle frame, re-marking the destination as reached.
        if (destination == transform.position)
        {
            destinationReached = true;
            if (destination.x > transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[5];
            }

            if (destination.x < transform.position.x)
            {
                GetComponent<SpriteRenderer>().sprite = animations[10];
            }

            if (destination.y > transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[15];
            }

            if (destination.y < transform.position.y)
            {
                GetComponent<SpriteRenderer>().sprite = animations[0];
            }
        }

        #region Hopping
        // Small NPC hop
        if (hopping)
        {
            hopTimer -= Time.deltaTime;

            if (hopPhase == 0)
            {
                // Hop positions are set in local space, so a parented NPC hops relative to its
                // parent.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, hopBase + new Vector3(0, 0.3f, 0), 10 * Time.deltaTime);
                if (hopTimer < 0)
                {
                    hopPhase = 1;
                    hopTimer = 0.05f;
                }
            }
            else
            {
                // The 0.05-second descent at 10 units per second covers up to 0.5 units, so it
                // returns fully to hopBase.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, hopBase, 10 * Time.deltaTime);
                if (hopTimer < 0)
                {
                    hopPhase = 0;
                    hopping = false;
                }
            }
        }
        #endregion

        #region Handle Dialogue
        // Only conversation[0] is shown, so the array must hold at least one key.
        if (playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && live && timer2 < 0 && !msgShown && !mute)
        {
            Debug.Log(global.GetComponent<scriptNPCData>().KeyToText(conversation[0]));
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(conversation[0]), true, npcName, false);
            msgShown = true;

            // figure out where the player is
            int tempDir = 0;
            // Vertical checks come last and win. A player 1 unit right and 1 unit above leads to
            // tempDir 0, so the NPC faces up. Within 0.5 units on both axes, the NPC also faces
            // up.
            if (player.transform.position.x > transform.position.x + 0.5f)
            {
                tempDir = 1;
            }

            if (player.transform.position.x < transform.position.x - 0.5f)
            {
                tempDir = 3;
            }

            if (player.transform.position.y > transform.position.y + 0.5f)
            {
                tempDir = 0;
            }

            if (player.transform.position.y < transform.position.y - 0.5f)
            {
                tempDir = 2;
            }

            FaceDirection(tempDir);
        }

        if (msgShown && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            // The 2-second cooldown keeps the same accept press that closes the message from
            // reopening it.
            timer2 = 2.0f;
            doneSpeaking = true;
            msgShown = false;
        }
        #endregion

        #region Handle Tackle AI
        if (tackle > 0)
        {
            tackle -= Time.deltaTime;
            
            if (tackle > 0.1)
            {
                // holdPos is the fixed anchor for both legs, so the NPC ends where it stood when
                // Tackle was called.
                transform.position = Vector3.MoveTowards(transform.position, holdPos + new Vector3(tackleModifierX,tackleModifierY,0), 6 * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, holdPos, 6 * Time.deltaTime);
            }
        }
        #endregion

    }
}
