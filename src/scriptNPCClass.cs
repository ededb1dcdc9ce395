/*
 * Drives an overworld character: grid steps that FixedUpdate slides toward a destination,
 * four-frame directional animation taken from a fixed sprite sheet layout, and Update-driven
 * behaviours such as wandering, lap running, following, hopping, struggling, fading and tackling.
 * Talking starts when the player stands in the trigger and presses accept. The dialogue key comes
 * from RefreshFlags, which picks the text for the leading run of set event flags. When a message
 * finishes, the character is marked as chatted, offers a battle or opens a trade. StartBattle sets
 * up a battle, and Update detects its end through battlingPhase, timer2 and the flag object handed
 * to the battle transition. Most game services are reached through components on the object tagged
 * Global.
 */
using UnityEngine;

public class scriptNPCClass : classObject {

    /// <summary>
    /// Four frames that FixedUpdate cycles through by animCount. SetAnim refills them slot by slot,
    /// while the Aux cases replace the whole array.
    /// </summary>
    public Sprite[] animBuffer = new Sprite[4];

    public bool startFacingPlayer;

    public Sprite[] aux1;
	public Sprite[] aux2;
	public Sprite[] aux3;
	public Sprite[] aux4;
	public Sprite[] aux5;
	public Sprite[] aux6;

	public Sprite[] animations;

	/// <summary>
	/// Event flag names paired by index with textArray. RefreshFlags fills both from scriptNPCData
	/// only while this array is empty.
	/// </summary>
	public string[] flagArray;
	private string[] textArray;
	
	/// <summary>
	/// Direction code used across the class: 0 up, 1 right, 2 down, 3 left.
	/// </summary>
	public int startFacing = 2;
	
	private bool showMessage;
	
	private string dialogue = "";
	
	public bool msgShown;
	public bool playerTouch;

	/// <summary>
	/// False while a move is in progress. FixedUpdate sets it true on arrival, and wandering only
	/// starts while it is true.
	/// </summary>
	public bool destinationReached = true;
	[HideInInspector]public Vector3 destination;
	public float movementSpeed = 4f;

	public bool floating;

	/// <summary>
	/// Index into animBuffer, always kept within 0 to 3 by FixedUpdate.
	/// </summary>
	public int animCount;
	public float animTimer;
	public float animationSpeed = 0.25f;

	/// <summary>
	/// Size of the virtual screen the trade preview is laid out in. OnGUI divides texture pixel
	/// sizes by these values to get fractions of the real screen.
	/// </summary>
	private float screenTruePixelWidth = 267;
    private float screenTruePixelHeight = 160;

    /// <summary>
    /// General cooldown in seconds, counted down every Update. Talking, halting and the post-battle
    /// check wait for it to drop below zero, and StartBattle sets it to 3.
    /// </summary>
    public float timer2 = 0.5f;
	
	public bool destroyAfterTalk;

	public string flagToSetAfterMeet = "";
	public string flagToMakeBattle = "";
	public string flagtoDisableBattle = "";
	public string flagToSetOnDefeat = "";
	
	public bool mute;

	private bool struggling;
	private float struggleTimer;
	private Vector3 struggleBase = Vector3.zero;
	
	private float wanderTimer;
	public bool crossWander;
    public bool wanderTowardObj;
    public GameObject towardObj;
	public bool wanderPoints;
	public Vector3 wanderPointA;
	public Vector3 wanderPointB;
	/// <summary>
	/// Tile that cross wandering returns to, recorded once in Start.
	/// </summary>
	private Vector3 wanderBase = Vector3.zero;
	
	public bool canFight;
	public bool canFightAfterChat;

	public bool canTrade;
	public int tradeMonId;
	public string tradeMonModifier;
	public int tradeMonLvl;
	private string[] tradeMonExtract;
	public Sprite showTradePreviewBG;

	private bool showTradePreviewImage;
	private Sprite showTradePreviewSprite;
	private Texture2D showTradePreviewPal;

	public Material monsterInfoMat;
	
	public string tradeFlag = "";
	public int tradeMonPalId = -1;
	public string tradeMonName = "";

	/// <summary>
	/// Monster id the player must have in the party for a trade. It is compared as text against
	/// scriptMonsters.list entries.
	/// </summary>
	public int tradeMonsterExpectId = -1;

	/// <summary>
	/// Per-monster modifiers passed to GenerateEnemy in StartBattle. When non-empty it is indexed
	/// like monsters, so it needs one entry for each monster.
	/// </summary>
	[HideInInspector]public string[] variants = new string[0];
	
	public bool hasChatted;
	public Sprite tamerImage;
	public int[] monsters;
	public int[] lvls;
	public string[] movesets;
	public string[] palettes;
	public string[] nicknames;
	public string[] battleItems;
	public int[] battleItemsQuantity;
	/// <summary>
	/// Item rows of name and quantity for the battle. When this is null or empty, StartBattle
	/// builds it from battleItems and battleItemsQuantity.
	/// </summary>
	public string[,] battleItems2;
	public string songToPlay;
	public GameObject battleTransition;
	public string defeatText = "";
	public string[] battleText;
    public Sprite[] battleBG;
    /// <summary>
    /// When set, StartBattle sends this team as it is, instead of generating one from monsters and
    /// lvls.
    /// </summary>
    public string[,] manualTeam;

    public int[] lootList;
    public int[] lootListQuantity;
	
	/// <summary>
	/// Empty object created in StartBattle and handed to the battle transition as destroyOnDefeat.
	/// If it is gone when the battle screen closes, Update handles the battle as this character's
	/// defeat.
	/// </summary>
	private GameObject flag;
	/// <summary>
	/// 0 idle, 1 waiting for a started battle to end, 2 defeat handled and its message showing.
	/// </summary>
	private int battlingPhase;

	public Sprite monSprite;
	public Sprite monSpriteBG;

	public bool runningLaps;
	/// <summary>
	/// Centre of the lap shuttle. Laps run between 3 units left and 3 units right of this point.
	/// </summary>
	private Vector3 lapMiddle = Vector3.zero;
	public bool skating;

	public bool followingPlayer;
	public bool directFollow;
	public float keepDistance;
	public bool followPlayerHalt;
	/// <summary>
	/// Object that last issued a step through IssueCommand. Resuming from a halt teleports this
	/// character to it.
	/// </summary>
	private GameObject commander;
	public bool canHalt;
	public GameObject chainFollow;

	public bool constantWalk;

    public Texture2D isMonsterPal;
    public GameObject npcShadow;
    public GameObject npcShadowHold;
    public Vector3 shadowOffset;

    /// <summary>
    /// Last direction code this character was moved in through IssueCommand. It is passed down the
    /// chain so the next follower repeats the step this one made before. It stays -1 until the
    /// first command.
    /// </summary>
    private int lastMove = -1;
	
	public override void Start () {
		@global = GameObject.FindGameObjectWithTag("Global");
	    player = GameObject.FindGameObjectWithTag ("Player");
		destination = transform.position;
		wanderBase = transform.position;
		RefreshFlags();
		if(usesSprite){
			if(!startFacingPlayer){
                // A constant walker keeps its walking loop even while standing, so it starts on
                // the walk frames of its facing.
                if (!constantWalk)
                {
                    switch (startFacing)
                    {
                        case 0: SetAnim("faceUp"); break;
                        case 1: SetAnim("faceRight"); break;
                        case 2: SetAnim("faceDown"); break;
                        case 3: SetAnim("faceLeft"); break;
                    }
                }
                else
                {
                    switch (startFacing)
                    {
                        case 0: SetAnim("walkUp"); break;
                        case 1: SetAnim("walkRight"); break;
                        case 2: SetAnim("walkDown"); break;
                        case 3: SetAnim("walkLeft"); break;
                    }
                }
			}else{
				FacePlayer();
			}
		}
		// oldPos starts at the spawn point, so the first arrival in FixedUpdate compares against
		// it.
		oldPos = transform.position;
        //Shadow
        if (npcShadow != null)
        {
            // The shadow is parented to this object so it moves with it. It starts visible only if
            // the character is live.
            npcShadowHold = Instantiate(npcShadow, gameObject.transform);
            npcShadowHold.transform.localPosition = shadowOffset;
            if (npcShadowHold != null)
            {
                if (live){
                    npcShadowHold.GetComponent<SpriteRenderer>().enabled = true;
                }
                else{
                    npcShadowHold.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
		// Lap runners move at 6 units per second and shuttle around the spawn point recorded here.
		if(runningLaps){
			lapMiddle = transform.position;
			movementSpeed = 6f;
		}
		// Only positive ids get a trade monster. The preview and the trade display later read
		// tradeMonExtract.
		if(tradeMonId > 0){
			GenerateTrade();
		}
	}

    /// <summary>
    /// Chooses the current dialogue key from event flags and updates whether a battle is offered.
    /// Only names that parse to a non-zero number are handled. flagArray is scanned in order, and
    /// the text paired with each set flag replaces the dialogue until the first unset flag stops
    /// the scan. Example: with flags A, B, C where A and B are set, the result is textArray[1];
    /// with A unset, the default text stays.
    /// </summary>
    public void RefreshFlags()
    {
        if(nameString != null && nameString != "") {
            int i = 0;
            int.TryParse(nameString, out i);
            if (i != 0 && @global != null)
            {
                // The lookup runs only while flagArray is empty, so later calls reuse the arrays
                // already loaded.
                if (flagArray.Length == 0)
                {
                    flagArray = @global.GetComponent<scriptNPCData>().NameToFlagArray(int.Parse(nameString));
                    textArray = @global.GetComponent<scriptNPCData>().NameToTextArray(int.Parse(nameString));
                    dialogue = @global.GetComponent<scriptNPCData>().NameToDefaultText(int.Parse(nameString));
                }
                if (flagArray != null)
                {
                    for (int i2 = 0; i2 < flagArray.Length; i2++)
                    {
                        if (@global.GetComponent<scriptEventBools>().GetValue(flagArray[i2]))
                        {
                            dialogue = textArray[i2];
                        }
                        else
                        {
                            // Moving the index past the end ends the loop at the first unset flag,
                            // so only an unbroken run of set flags from the start counts.
                            i2 = flagArray.Length;
                        }
                    }
                }
                if (flagToMakeBattle != "" && @global.GetComponent<scriptEventBools>().GetValue(flagToMakeBattle))
                {
                    // Clearing hasChatted means the next talk shows the dialogue again before the
                    // battle offer on the talk after it.
                    canFightAfterChat = true;
                    hasChatted = false;
                }
                // This is checked after flagToMakeBattle, so when both flags are set the battle
                // stays disabled.
                if (flagtoDisableBattle != "" && @global.GetComponent<scriptEventBools>().GetValue(flagtoDisableBattle))
                {
                    canFightAfterChat = false;
                }
            }
        }
    }

    /// <summary>
    /// Steps one tile in direction c at speed s, and passes the previous step down to chainFollow
    /// so a line of followers walks in single file. Commands are ignored while halted, or when c is
    /// -1. A chain link standing on this object's own position gets no command.
    /// </summary>
    public void IssueCommand(int c, float s, GameObject issuer)
    {
        if (!followPlayerHalt && c != -1)
        {
            commander = issuer;
            if(chainFollow != null && chainFollow.transform.position != transform.position)
            {
                if (chainFollow.GetComponent<scriptNPCClass>() != null)
                {
                    // This passes lastMove, not c, so the follower moves onto the tile this
                    // character stands on now and is about to leave.
                    chainFollow.GetComponent<scriptNPCClass>().IssueCommand(lastMove, s, gameObject);
                }
                else
                {
                    // Without scriptNPCClass, the chain link is reached through
                    // scriptFollowMonster, whose command takes no issuer.
                    chainFollow.GetComponent<scriptFollowMonster>().IssueCommand(lastMove, s);
                }
            }
            switch (c)
            {
                case 0: Move(1, "north"); break;
                case 1: Move(1, "east"); break;
                case 2: Move(1, "south"); break;
                case 3: Move(1, "west"); break;
            }
            lastMove = c;
            movementSpeed = s;
        }
    }

    /// <summary>
    /// Turns the OnGUI trade preview on or off. Turning it on loads the sprite from entry 10 and
    /// the palette from entry 11 of tradeMonExtract, so GenerateTrade must have run first.
    /// </summary>
    private void ToggleTradePreview(bool t)
    {
        showTradePreviewImage = t;
        if(t)
        {
            showTradePreviewSprite = @global.GetComponent<scriptMonsters>().SpriteIDToSprite(tradeMonExtract[10]);
            showTradePreviewPal = @global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(tradeMonExtract[11]));
        }
    }

    /// <summary>
    /// Draws the preview background at 5% across and 20% down the screen, then draws the monster
    /// sprite through monsterInfoMat with its palette set. Sizes are texture pixels scaled by the
    /// 267 by 160 virtual screen. Example: a background 267 pixels wide spans the full screen
    /// width.
    /// </summary>
    private void OnGUI()
    {
		if(showTradePreviewImage){
			GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.2f,GetDrawRatioWidth(showTradePreviewBG.texture.width)*Screen.width, GetDrawRatioHeight(showTradePreviewBG.texture.height)*Screen.height), showTradePreviewBG.texture);

            Texture t = showTradePreviewSprite.texture;
            Rect tCoords = new Rect(0, 0, showTradePreviewSprite.texture.width, showTradePreviewSprite.texture.height);

            // The source rect covers the whole texture, so this UV rect works out to 0,0 with size
            // 1,1.
            Rect uv = new Rect(tCoords.x / t.width, tCoords.y / t.height, tCoords.width / t.width, tCoords.height / t.height);
            // The material reads the palette from _Palette, so it is set just before the draw that
            // uses it.
            monsterInfoMat.SetTexture("_Palette", showTradePreviewPal);

            Graphics.DrawTexture(new Rect(Screen.width*0.055f,Screen.height*0.2f,GetDrawRatioWidth(tCoords.width)*Screen.width, GetDrawRatioHeight(tCoords.height)*Screen.height), t, uv, 0, 0, 0, 0, monsterInfoMat);

		}
	}

    /// <summary>
    /// Converts a width in virtual pixels to a fraction of screen width. Example: 133.5 gives 0.5.
    /// </summary>
    public float GetDrawRatioWidth(float i)
    {
        return i / screenTruePixelWidth;
    }

    /// <summary>
    /// Converts a height in virtual pixels against 160. Example: 80 gives 0.5.
    /// </summary>
    public float GetDrawRatioHeight(float i)
    {
        return i / screenTruePixelHeight;
    }

    /// <summary>
    /// Builds the trade monster's data array from id, level and modifier. It then applies an
    /// optional palette override in entry 11 and an optional nickname in entry 13, the same entries
    /// StartBattle uses for palettes and nicknames.
    /// </summary>
    public void GenerateTrade()
    {
        tradeMonExtract = @global.GetComponent<scriptMonsters>().GenerateEnemy(tradeMonId, tradeMonLvl, tradeMonModifier);
        if(tradeMonPalId != -1)
        {
            tradeMonExtract[11] = tradeMonPalId.ToString();
        }
        if(tradeMonName != "")
        {
            tradeMonExtract[13] = tradeMonName;
        }
    }

    /// <summary>
    /// Returns the party slot holding the expected monster, or -1 when there is none. The scan does
    /// not stop at a match, so with two matches the later slot wins. Party values index into list,
    /// and those entries are compared as strings with tradeMonsterExpectId.
    /// </summary>
    private int CheckHaveMonster()
    {
        int[] party = @global.GetComponent<scriptMonsters>().party;
        string[] list = @global.GetComponent<scriptMonsters>().list;
        
        int has = -1;

        for (int i = 0; i < party.Length; i++)
        {
            if (list[party[i]] == tradeMonsterExpectId.ToString())
            {
                has = i;
            }
        }

        return has;
    }

    /// <summary>
    /// Sets follow mode and switches every BoxCollider2D on this object to match t.
    /// </summary>
    public void SetToFollow(bool t)
    {
        followingPlayer = t;
        BoxCollider2D[] col = GetComponents<BoxCollider2D>();
        for(int i = 0; i < col.Length; i++)
        {
            col[i].enabled = t;
        }
    }

    /// <summary>
    /// Starts a fade from transparent. Update raises alpha by elapsed time, so the fade takes about
    /// one second.
    /// </summary>
    public void FadeIn()
    {
        fadePerc = 0f;
        fadePhase = 1;
    }

    /// <summary>
    /// Mirror of FadeIn, going from opaque down to zero over about one second.
    /// </summary>
    public void FadeOut()
    {
        fadePerc = 1f;
        fadePhase = 2;
    }

    /// <summary>
    /// Skating reuses the lap behaviour, and the lap centre is taken from the current position only
    /// if laps were not already running. Turning skating off stops the character in place by making
    /// the current position the reached destination.
    /// </summary>
    public void ToggleSkating(bool t)
    {
        if (t)
        {
            skating = true;
            if (!runningLaps)
            {
                lapMiddle = transform.position;
            }
            runningLaps = true;
        }
        else
        {
            skating = false;
            runningLaps = false;
            destination = transform.position;
            destinationReached = true;
        }
    }

    /// <summary>
    /// Shows or hides the character, its children and its shadow, and sets collider state. Children
    /// are activated or deactivated, and only when showing are their own SetLive calls made.
    /// Colliders follow t unless the character is actively following the player; showing it then
    /// turns them off. Hiding a following character that is not halted leaves its colliders as they
    /// were.
    /// </summary>
    public override void SetLive(bool t)
    {
        live = t;
        if(GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().enabled = t;
        }
        for(int i = 0; i < children.Length; i++)
        {
            children[i].SetActive(t);
            if(t && children[i].GetComponent<classObject>() != null)
            {
                children[i].GetComponent<classObject>().SetLive(t);
            }
        }
        
        if((!followingPlayer) || (followingPlayer && followPlayerHalt))
        {
            BoxCollider2D[] col = GetComponents<BoxCollider2D>();
            for (int i = 0; i < col.Length; i++)
            {
                col[i].enabled = t;
            }
        }
        if (followingPlayer && !followPlayerHalt && t)
        {
            BoxCollider2D[] col = GetComponents<BoxCollider2D>();
            for (int i = 0; i < col.Length; i++)
            {
                col[i].enabled = false;
            }
        }
        
        // Showing re-reads flags, so the dialogue reflects events that changed while the character
        // was hidden.
        if(t)RefreshFlags();
        // A monster palette replaces the material palette and turns the outline off each time the
        // character is shown or hidden.
        if(isMonsterPal != null)
        {
            GetComponent<Renderer>().material.SetTexture("_Palette", isMonsterPal);
            GetComponent<Renderer>().material.SetFloat("_Outline", 0);
        }
        if (npcShadowHold != null)
        {
            npcShadowHold.GetComponent<SpriteRenderer>().enabled = t;
        }
    }

    /// <summary>
    /// Ends any pending move by marking the destination reached, then shows the standing frame for
    /// d. Constant walkers switch to the walking loop for d instead. Codes outside 0 to 3 leave the
    /// animation unchanged but still end the move.
    /// </summary>
    public void FaceDirection(int d)
	{
		destinationReached = true;
		switch(d){
		case 0: SetAnim("faceUp"); break;
		case 1: SetAnim("faceRight"); break;
		case 2: SetAnim("faceDown"); break;
		case 3: SetAnim("faceLeft"); break;
		}
        if (constantWalk)
        {
            switch (d)
            {
                case 0: SetAnim("walkUp"); break;
                case 1: SetAnim("walkRight"); break;
                case 2: SetAnim("walkDown"); break;
                case 3: SetAnim("walkLeft"); break;
            }
        }
	}

    private Vector3 holdPos = Vector3.zero;
    private float tackle = 0;
    private float tackleModifierX;
    private float tackleModifierY;
    /// <summary>
    /// Starts a 0.2-second lunge that Update plays out. The offset is half a unit opposite to dest,
    /// so "south" lunges up and "east" lunges left. holdPos is the point it returns to. An unknown
    /// dest reuses the previous offsets.
    /// </summary>
    public void Tackle(string dest)
    {
        holdPos = transform.position;
        switch (dest)
        {
            case "south":
                tackleModifierX = 0f;
                tackleModifierY = 0.5f;                
                break;
            case "north":
                tackleModifierX = 0f;
                tackleModifierY = -0.5f;
                break;
            case "east":
                tackleModifierX = -0.5f;
                tackleModifierY = 0f;
                break;
            case "west":
                tackleModifierX = 0.5f;
                tackleModifierY = 0f;
                break;
        }
        tackle = 0.2f;
    }
	
	/// <summary>
	/// Builds the opposing team, one row of 26 entries per monster, and spawns the battle
	/// transition near the player. Generated monsters take optional overrides by index: moveset in
	/// entry 9, palette in 11 and nickname in 13. The new flag object and battlingPhase 1 let
	/// Update detect the result. Setting timer2 to 3 keeps that check from running before the
	/// battle screen appears.
	/// </summary>
	void StartBattle(){
		string[,] genMons = new string[monsters.Length,26];
		flag = new GameObject();
		battlingPhase = 1;
		if(manualTeam == null){
			for(int i = 0; i < monsters.Length; i++)
			{
                string[] genMon = new string[0];
                if (variants.Length > 0)
                {
                    genMon = @global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], variants[i]);
                }
                else
                {
                    genMon = @global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], "");
                }
                if (movesets.Length > i && movesets[i] != null){
					genMon[9] = movesets[i];
				}
				if(palettes.Length > i && palettes[i] != null){
					genMon[11] = palettes[i];
				}
				if(nicknames.Length > i && nicknames[i] != null && nicknames[i] != ""){
					genMon[13] = nicknames[i];
				}
				for(int i2 = 0; i2 < genMon.Length; i2++){
					genMons[i,i2] = genMon[i2];
				}
			}
		}else{
			genMons = manualTeam;
		}
		player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(genMons);
		player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
		// The transition is placed 2 units left of the player and 1 unit above.
		GameObject bt = (GameObject)Instantiate(battleTransition, new Vector2(player.transform.position.x - 2f, player.transform.position.y + 1f), Quaternion.identity);
		if (battleItems2 == null || battleItems2.GetLength(0) == 0)
		{
			battleItems2 = new string[battleItems.Length,2];
			for(int i = 0; i < battleItems.Length; i++)
			{
				battleItems2[i,0] = battleItems[i].ToString();
				battleItems2[i,1] = battleItemsQuantity[i].ToString();
			}
		}
		bt.GetComponent<scriptBattleTransition>().items = battleItems2;
		if(tamerImage != null){
			bt.GetComponent<scriptBattleTransition>().tamerImage = tamerImage;
		}
        if (battleBG != null && battleBG.Length > 0)
        {
            bt.GetComponent<scriptBattleTransition>().backdrop = battleBG;
        }
		bt.GetComponent<scriptBattleTransition>().destroyOnDefeat = flag;
		// Battles started here never allow taming or fleeing.
		bt.GetComponent<scriptBattleTransition>().canTame = false;
		bt.GetComponent<scriptBattleTransition>().canFlee = false;
		timer2 = 3f;
	}

    public void SetDialogue(string d)
    {
        dialogue = d;
    }

    /// <summary>
    /// A value of -1 restores the default speed of 4.
    /// </summary>
    public void SetSpeed(float s)
    {
        movementSpeed = s;
        if (s == -1f)
        {
            movementSpeed = 4f;
        }
    }
	
	/// <summary>
	/// Fills animBuffer from the animations sheet, which must follow a fixed layout of at least 20
	/// sprites: 0 face down, 1-4 walk down, 5 face right, 6-9 walk right, 10 face left, 11-14 walk
	/// left, 15 face up, 16-19 walk up. Face states repeat one frame four times, so the FixedUpdate
	/// cycle shows a still pose. Names with no case here, such as the run names, leave the buffer
	/// as it was.
	/// </summary>
	public virtual void SetAnim(string v){
        // Skaters glide, so walking requests are turned into still facing frames.
        if (skating)
        {
            switch (v)
            {
                case "walkRight": v = "faceRight"; break;
                case "walkUp": v = "faceUp"; break;
                case "walkDown": v = "faceDown"; break;
                case "walkLeft": v = "faceLeft"; break;
            }
        }

		if(v == "walkRight"){
			animBuffer[0] = animations[6];
			animBuffer[1] = animations[7];
			animBuffer[2] = animations[8];
			animBuffer[3] = animations[9];
		}
		if(v == "walkLeft"){
			animBuffer[0] = animations[11];
			animBuffer[1] = animations[12];
			animBuffer[2] = animations[13];
			animBuffer[3] = animations[14];
		}
		if(v == "walkUp"){
			animBuffer[0] = animations[16];
			animBuffer[1] = animations[17];
			animBuffer[2] = animations[18];
			animBuffer[3] = animations[19];
		}
		if(v == "walkDown"){
			animBuffer[0] = animations[1];
			animBuffer[1] = animations[2];
			animBuffer[2] = animations[3];
			animBuffer[3] = animations[4];
		}
		if(v == "faceRight"){
			animBuffer[0] = animations[5];
			animBuffer[1] = animations[5];
			animBuffer[2] = animations[5];
			animBuffer[3] = animations[5];
		}
		if(v == "faceLeft"){
			animBuffer[0] = animations[10];
			animBuffer[1] = animations[10];
			animBuffer[2] = animations[10];
			animBuffer[3] = animations[10];
		}
		if(v == "faceUp"){
			animBuffer[0] = animations[15];
			animBuffer[1] = animations[15];
			animBuffer[2] = animations[15];
			animBuffer[3] = animations[15];
		}
		if(v == "faceDown"){
			animBuffer[0] = animations[0];
			animBuffer[1] = animations[0];
			animBuffer[2] = animations[0];
			animBuffer[3] = animations[0];
		}
        // "float" freezes the sprite shown now, since FixedUpdate stops drawing the buffer while
        // floating.
        if (v == "float")
        {
            animBuffer[0] = GetComponent<SpriteRenderer>().sprite;
            animBuffer[1] = animBuffer[0];
            animBuffer[2] = animBuffer[0];
            animBuffer[3] = animBuffer[0];
            
        }
        if (v == "Aux1")
        {
            // A copy of the aux array replaces the buffer, so later per-slot writes leave the aux
            // frames as they are. FixedUpdate indexes it with animCount 0-3, so it needs at least
            // four sprites.
            animBuffer = (Sprite[])aux1.Clone();
            GetComponent<SpriteRenderer>().sprite = aux1[0];
        }
        if (v == "Aux2")
        {
            animBuffer = (Sprite[])aux2.Clone();
            GetComponent<SpriteRenderer>().sprite = aux2[0];
        }
		if(v == "Aux3"){
			animBuffer = (Sprite[])aux3.Clone();
			GetComponent<SpriteRenderer>().sprite = aux3[0];
		}
		if(v == "Aux4"){
			animBuffer = (Sprite[])aux4.Clone();
			GetComponent<SpriteRenderer>().sprite = aux4[0];
		}
		if(v == "Aux5"){
			animBuffer = (Sprite[])aux5.Clone();
			GetComponent<SpriteRenderer>().sprite = aux5[0];
		}
		if(v == "Aux6"){
			animBuffer = (Sprite[])aux6.Clone();
			GetComponent<SpriteRenderer>().sprite = aux6[0];
		}
	}
	
	/// <summary>
	/// Starts a straight move of squares tiles; FixedUpdate slides toward destination and sets the
	/// facing frame on arrival. The sprite changes to the still frame at once, so the turn shows
	/// before the next animation tick. An unknown dir leaves destination unchanged, so FixedUpdate
	/// ends the move on its next step.
	/// </summary>
	public void Move(int squares, string dir){
		destinationReached = false;
		oldPos = transform.position;
        if (dir == "north")
        {
            SetAnim("walkUp");
            GetComponent<SpriteRenderer>().sprite = animations[15];
            destination = new Vector3(transform.position.x, transform.position.y + squares, transform.position.z);
        }
        if (dir == "south")
        {
            SetAnim("walkDown");
            GetComponent<SpriteRenderer>().sprite = animations[0];
            destination = new Vector3(transform.position.x, transform.position.y - squares, transform.position.z);
        }
        if (dir == "east")
        {
            SetAnim("walkRight");
            GetComponent<SpriteRenderer>().sprite = animations[5];
            destination = new Vector3(transform.position.x + squares, transform.position.y, transform.position.z);
        }
        if (dir == "west")
        {
            SetAnim("walkLeft");
            GetComponent<SpriteRenderer>().sprite = animations[10];
            destination = new Vector3(transform.position.x - squares, transform.position.y, transform.position.z);
        }
	}
	
	/// <summary>
	/// Moves only if the target tile is open, meaning IsPositionOpen returns 0, and the player is
	/// not on the side being moved toward along that axis. Example: a step north is allowed only
	/// when the player's y is at or below this character's y, so the character never steps toward a
	/// player above it.
	/// </summary>
	public void MoveWithConsideration(int squares, string dir){
		if(dir == "north"){
			if(worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(transform.position + (Vector3.up * squares), true) == 0){
				if(player.transform.position.y <= transform.position.y){
					Move(squares, dir);
				}
			}
		}
		if(dir == "south"){
			if(worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(transform.position + (Vector3.down * squares), true) == 0){
				if(player.transform.position.y >= transform.position.y){
					Move(squares, dir);
				}
			}
		}
		if(dir == "east"){
			if(worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(transform.position + (Vector3.right * squares), true) == 0){
				if(player.transform.position.x <= transform.position.x){
					Move(squares, dir);
				}
			}
		}
		if(dir == "west"){
			if(worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(transform.position + (Vector3.left * squares), true) == 0){
				if(player.transform.position.x >= transform.position.x){
					Move(squares, dir);
				}
			}
		}
	}
	
	/// <summary>
	/// Works like Move but takes a fractional distance and requests run animations. The base
	/// SetAnim has no run cases, so the buffer keeps its previous frames unless an override handles
	/// them.
	/// </summary>
	public virtual void Run(float squares, string dir){
		destinationReached = false;
		oldPos = transform.position;
		if(dir == "north"){
			SetAnim("runUp");
			GetComponent<SpriteRenderer>().sprite = animations[15];
			destination = new Vector3(transform.position.x, transform.position.y + squares, transform.position.z);
		}
		if(dir == "south"){
			SetAnim("runDown");
			GetComponent<SpriteRenderer>().sprite = animations[0];
			destination = new Vector3(transform.position.x, transform.position.y - squares, transform.position.z);
		}
		if(dir == "east"){
			SetAnim("runRight");
			GetComponent<SpriteRenderer>().sprite = animations[5];
			destination = new Vector3(transform.position.x + squares, transform.position.y, transform.position.z);
		}
		if(dir == "west"){
			SetAnim("runLeft");
			GetComponent<SpriteRenderer>().sprite = animations[10];
			destination = new Vector3(transform.position.x - squares, transform.position.y, transform.position.z);
		}
	}

    /// <summary>
    /// Same movement as Move, but it passes RunUp-style names to SetAnim, which the base class
    /// leaves unmatched.
    /// </summary>
    public void Dive(int squares, string dir)
    {
        destinationReached = false;
        oldPos = transform.position;
        if (dir == "north")
        {
            SetAnim("RunUp");
            GetComponent<SpriteRenderer>().sprite = animations[15];
            destination = new Vector3(transform.position.x, transform.position.y + squares, transform.position.z);
        }
        if (dir == "south")
        {
            SetAnim("RunDown");
            GetComponent<SpriteRenderer>().sprite = animations[0];
            destination = new Vector3(transform.position.x, transform.position.y - squares, transform.position.z);
        }
        if (dir == "east")
        {
            SetAnim("RunRight");
            GetComponent<SpriteRenderer>().sprite = animations[5];
            destination = new Vector3(transform.position.x + squares, transform.position.y, transform.position.z);
        }
        if (dir == "west")
        {
            SetAnim("RunLeft");
            GetComponent<SpriteRenderer>().sprite = animations[10];
            destination = new Vector3(transform.position.x - squares, transform.position.y, transform.position.z);
        }
    }
	
	/// <summary>
	/// Shakes in place for t seconds. Update jitters x around struggleBase, and FixedUpdate pauses
	/// movement until the timer ends.
	/// </summary>
	public void Struggle(float t){
		struggling = true;
		struggleTimer = t;
		struggleBase = transform.localPosition;
	}

    private Vector3 hopBase = Vector3.zero;
    private bool hopping;
    private float hopTimer;
    private int hopPhase;
    /// <summary>
    /// Starts a small jump that Update plays out. For 0.08 seconds it rises toward 0.3 units above
    /// hopBase at 10 units per second, then for 0.05 seconds it moves back toward the base.
    /// </summary>
    public void Hop()
    {
        hopping = true;
        hopTimer = 0.08f;
        hopPhase = 0;
        hopBase = transform.localPosition;
    }

	/// <summary>
	/// Moves like Move but keeps the current sprite. floating stops FixedUpdate from drawing
	/// animBuffer until arrival clears it.
	/// </summary>
	public void Float(int squares, string dir){
		destinationReached = false;
		oldPos = transform.position;
		if(dir == "north"){
			destination = new Vector3(transform.position.x, transform.position.y + squares, transform.position.z);
		}
		if(dir == "south"){
			destination = new Vector3(transform.position.x, transform.position.y - squares, transform.position.z);
		}
		if(dir == "east"){
			destination = new Vector3(transform.position.x + squares, transform.position.y, transform.position.z);
		}
		if(dir == "west"){
			destination = new Vector3(transform.position.x - squares, transform.position.y, transform.position.z);
		}
		SetAnim("float");
		floating = true;
	}
	
	public Vector3 oldPos;
	
	/// <summary>
	/// Empty hook for subclasses, run at the end of every Update.
	/// </summary>
	public virtual void CustomUpdate(){
		
	}
	
	/// <summary>
	/// playerTouch marks that the player is inside this object's trigger, which is required before
	/// talking.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player"){
			playerTouch = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Player"){
			playerTouch = false;
		}
	}
	
	/// <summary>
	/// Picks the direction toward the player, ignoring offsets within half a unit, then calls
	/// FaceDirection. Vertical checks come last and win. Example: a player 2 right and 1 up sets d
	/// to 1 and then to 0, so the character faces up. A player within half a unit on both axes
	/// leaves d at 0.
	/// </summary>
	private void FacePlayer(){
		int d = 0;
		if(player.transform.position.x > transform.position.x + 0.5f){
			d = 1;
		}
		if(player.transform.position.x < transform.position.x - 0.5f){
			d = 3;
		}
		if(player.transform.position.y > transform.position.y + 0.5f){
			d = 0;
		}
		if(player.transform.position.y < transform.position.y - 0.5f){
			d = 2;
		}
		FaceDirection(d);
	}
    
	/// <summary>
	/// Advances the four-frame animation counter every animationSpeed seconds, moves toward
	/// destination, and on arrival picks a facing from the move just made. Example: with a speed of
	/// 0.25, each frame shows for a quarter second and a full loop takes one second.
	/// </summary>
	public virtual void FixedUpdate()
    {
        animTimer -= Time.deltaTime;
		if(animTimer < 0f){
			animCount ++;
			if(animCount > 3){
				animCount = 0;
			}
			animTimer = animationSpeed;
		}
		if(!struggling){
			if(!destinationReached){
				transform.position = Vector3.MoveTowards (transform.position, destination, movementSpeed * Time.deltaTime);
			}
			
			// Exact equality holds once MoveTowards has snapped onto the target. The facing
			// compares destination with oldPos, and the y checks run after the x checks, so a
			// diagonal move ends facing up or down.
			if(destination == transform.position && !destinationReached){
				destinationReached = true;
				floating = false;
				if(destination.x > oldPos.x){
					SetAnim("faceRight");
				}
				if(destination.x < oldPos.x){
					SetAnim("faceLeft");
				}
				if(destination.y > oldPos.y){
					SetAnim("faceUp");
				}
				if(destination.y < oldPos.y){
					SetAnim("faceDown");
				}
			}
		}
		// While floating, the sprite already set stays, so Float's frozen frame is kept.
		if(!floating){
			GetComponent<SpriteRenderer>().sprite = animBuffer[animCount];
		}
	}

    private float fadePerc;
    private int fadePhase;
    
    /// <summary>
    /// While true, no conversation can be started.
    /// </summary>
    public bool talkOverride;
	
	/// <summary>
	/// Runs per-frame behaviours in a fixed order: cooldown, wandering, fading, struggling, battle
	/// result, follow handling, laps, hopping, talking, message completion, tackling, then
	/// CustomUpdate.
	/// </summary>
	public virtual void Update () {
		timer2 -= Time.deltaTime;
        // Wandering only starts from rest and only while no message from this character is open.
        if (live && destinationReached && !msgShown)
        {
            if (worldLoader == null)
            {
                worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
            }
            wanderTimer -= Time.deltaTime;
            if (crossWander && wanderTimer < 0f)
            {
                // Cross wandering alternates between the base tile and one neighbour: at the base
                // it tries a random direction, and elsewhere it steps back toward the base. After
                // each attempt, whether it moved or was blocked, it waits 3 to 4.6 seconds before
                // the next one.
                if (wanderBase == destination)
                {
                    if (worldLoader.GetComponent<scriptWorldLoader>().OnCurrentSlate(transform.position))
                    {
                        int r = Random.Range(0, 4);
                        switch (r)
                        {
                            case 0:
                                MoveWithConsideration(1, "north");
                                break;
                            case 1:
                                MoveWithConsideration(1, "east");
                                break;
                            case 2:
                                MoveWithConsideration(1, "south");
                                break;
                            case 3:
                                MoveWithConsideration(1, "west");
                                break;
                        }
                        wanderTimer = Random.Range(3f, 4.6f);
                    }
                }
                else
                {
                    if (destination.x > wanderBase.x)
                    {
                        MoveWithConsideration(1, "west");
                    }
                    else if (destination.x < wanderBase.x)
                    {
                        MoveWithConsideration(1, "east");
                    }
                    else if (destination.y > wanderBase.y)
                    {
                        MoveWithConsideration(1, "south");
                    }
                    else if (destination.y < wanderBase.y)
                    {
                        MoveWithConsideration(1, "north");
                    }
                    wanderTimer = Random.Range(3f, 4.6f);
                }
            }
        }
        // Fades change only alpha, by one unit per second, and stop once they reach the end value.
        if(fadePhase != 0)
        {
            if(fadePhase == 1)
            {
                fadePerc += Time.deltaTime;
                Color col = GetComponent<SpriteRenderer>().color;
                col.a = fadePerc;
                GetComponent<SpriteRenderer>().color = col;
                if(fadePerc >= 1f)
                {
                    fadePhase = 0;
                }
            }
            if (fadePhase == 2)
            {
                fadePerc -= Time.deltaTime;
                Color col = GetComponent<SpriteRenderer>().color;
                col.a = fadePerc;
                GetComponent<SpriteRenderer>().color = col;
                if (fadePerc <= 0f)
                {
                    fadePhase = 0;
                }
            }
        }
		if(struggling){
			transform.localPosition = struggleBase + new Vector3(0.05f * Random.Range(-1, 1), 0, 0);
			struggleTimer -= Time.deltaTime;
			if(struggleTimer < 0f){
				struggling = false;
			}
		}
		// Once timer2 runs out and no BattleScreen remains, a destroyed flag object is handled as
		// this character's defeat. The code sets the defeat flag, reloads dialogue, shows the
		// defeat text and gives the loot. If flag still exists, the phase simply resets.
		if(battlingPhase == 1){
			if(timer2 < 0f){
				if(GameObject.FindGameObjectWithTag("BattleScreen") == null){
					if(flag == null){
						if(flagToSetOnDefeat != "")@global.GetComponent<scriptEventBools>().SetValue(flagToSetOnDefeat, true);
						RefreshFlags();
						timer2 = 0.5f;
						if(defeatText != ""){
							@global.GetComponent<scriptUIHandler>().ShowMessage(@global.GetComponent<scriptNPCData>().KeyToText(defeatText), true,"", false);
						}
                        if (lootList.Length > 0) {
                            @global.GetComponent<scriptUIHandler>().ToggleItemFind(lootList, lootListQuantity, false);
                            for(int i = 0; i < lootList.Length; i++)
                            {
                                @global.GetComponent<scriptInventory>().GiveItem(lootList[i], lootListQuantity[i]);
                            }
                        }
                        // Phase 2 together with msgShown lets the message-complete block below
                        // reset the phase after the defeat text closes.
                        battlingPhase = 2;
						msgShown = true;
					}else{
						battlingPhase = 0;
					}
				}
			}
		}

        // Select toggles halting, with a half-second cooldown. Resuming teleports the character to
        // the commander that last issued a step, and SetLive(true) reapplies the collider rule for
        // the new halt state. While following, a character more than 10 units behind snaps to the
        // player.
        if (followingPlayer && live)
        {
            if (@global.GetComponent<scriptInputManager>().OnButtonDown("select") && timer2 < 0f)
            {
                if (canHalt)
                {
                    timer2 = 0.5f;
                    followPlayerHalt = !followPlayerHalt;
                    if (!followPlayerHalt && commander != null)
                    {
                        transform.position = commander.transform.position;
                    }
                    SetLive(true);
                }
            }
            if (!followPlayerHalt)
            {
                if (Mathf.Abs(Vector3.Distance(player.transform.position, transform.position)) > 10f)
                {
                    transform.position = player.transform.position;
                }
            }
        }
        
		// Lap running turns around within 0.2 units of the target, alternating between 3 units
		// right and 3 units left of lapMiddle.
		if(runningLaps){
			if(Vector3.Distance(transform.position, destination) < 0.2f){
				if(transform.position.x <= lapMiddle.x){
					destination = lapMiddle + new Vector3(3f, 0, 0);
					SetAnim("walkRight");
				}else{
					destination = lapMiddle + new Vector3(-3f, 0, 0);
					SetAnim("walkLeft");
				}
				destinationReached = false;
			}
		}
        
        if (hopping)
        {
            hopTimer -= Time.deltaTime;
            if (hopPhase == 0)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, hopBase + new Vector3(0, 0.3f, 0), 10f * Time.deltaTime);
                if (hopTimer < 0f)
                {
                    hopPhase = 1;
                    hopTimer = 0.05f;
                }
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, hopBase, 10f * Time.deltaTime);
                if (hopTimer < 0f)
                {
                    hopPhase = 0;
                    hopping = false;
                }
            }
        }

        // Talking needs the player in the trigger and free to move, accept pressed, the character
        // shown, the cooldown done, no open message and no override. Mute characters only turn to
        // face the player.
        if (playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && @global.GetComponent<scriptInputManager>().OnButtonDown("accept") && live && timer2 < 0f && !msgShown && !talkOverride)
        {
            if (!mute)
            {
                if (flagToSetAfterMeet != "")
                {
                    @global.GetComponent<scriptEventBools>().SetValue(flagToSetAfterMeet, true);
                }
                // The first talk, or any talk with a character that offers no trade or battle,
                // shows the current dialogue. For an unfinished trade, $m becomes the expected
                // monster's name and the preview appears.
                if (!hasChatted || (!canTrade && !canFight && !canFightAfterChat))
                {
                    string msg = @global.GetComponent<scriptNPCData>().KeyToText(dialogue);
                    if (canTrade && !@global.GetComponent<scriptEventBools>().GetValue(tradeFlag))
                    {
                        msg = msg.Replace("$m", @global.GetComponent<scriptMonsters>().IndexToName(tradeMonsterExpectId));
                        ToggleTradePreview(true);
                        msgShown = true;
                    }
                    @global.GetComponent<scriptUIHandler>().ShowMessage(msg, true, "", false);
                }
                else
                {
                    // After the first chat, a battle character asks with battleText[0] and offers
                    // one choice from battleText[1]. The answer is read once the message
                    // completes.
                    if (canFightAfterChat)
                    {
                        string[] msgs = new string[1];
                        string[] choices = new string[1];
                        msgs[0] = @global.GetComponent<scriptNPCData>().KeyToText(battleText[0]);
                        choices[0] = @global.GetComponent<scriptNPCData>().KeyToText(battleText[1]);
                        @global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msgs, choices, 0f);
                    }
                    if (canTrade)
                    {
                        // If the expected monster is in the party and the trade is not done, the
                        // trade display opens for that slot. Otherwise the request text is shown
                        // again, with the preview while the trade is undone.
                        int challenge = CheckHaveMonster();
                        if (challenge != -1 && !@global.GetComponent<scriptEventBools>().GetValue(tradeFlag))
                        {
                            @global.GetComponent<scriptUIHandler>().SetMessageIncomplete();
                            @global.GetComponent<scriptUIHandler>().ToggleTradeDisplay(challenge, tradeMonExtract, tradeFlag);
                        }
                        else
                        {
                            string msg = @global.GetComponent<scriptNPCData>().KeyToText(dialogue);
                            msg = msg.Replace("$m", @global.GetComponent<scriptMonsters>().IndexToName(tradeMonsterExpectId));
                            @global.GetComponent<scriptUIHandler>().ShowMessage(msg, true, "", false);
                            if (!@global.GetComponent<scriptEventBools>().GetValue(tradeFlag))
                            {
                                ToggleTradePreview(true);
                                msgShown = true;
                            }
                        }
                    }
                }
                if (monSprite != null)
                {
                    @global.GetComponent<scriptUIHandler>().ToggleSpriteDisplay(monSprite, monSpriteBG);
                }
                msgShown = true;
            }
			FacePlayer();
		}
		// When the message closes and no battle is running, the cooldown becomes one second and
		// the preview hides. hasChatted is set, and destroyAfterTalk removes the character, except
		// for a trade or battle character that has already chatted. A battle character that has
		// chatted starts the battle when the choice report is "0,", and frees the player
		// otherwise.
		if(msgShown && @global.GetComponent<scriptUIHandler>().MessageComplete()){
			if(battlingPhase == 0 || battlingPhase == 2){
				timer2 = 1f;
				ToggleTradePreview(false);
				if(canFightAfterChat == false || hasChatted == false){
					if(canTrade == false || hasChatted == false){
						hasChatted = true;
						if(destroyAfterTalk){
							Kill();
						}
					}
				}
				else if(canFightAfterChat == true && hasChatted == true){
					if(battlingPhase == 0){
						if(@global.GetComponent<scriptUIHandler>().GetChoiceReport() == "0,"){
							StartBattle();
						}else{
							player.GetComponent<scriptOWPlayer>().Free();
						}
					}
				}
                if (battlingPhase == 2)
                {
                    battlingPhase = 0;
                }
				msgShown = false;
				// Flags set during the talk or battle take effect here and pick the dialogue for
				// the next talk.
				RefreshFlags();
			}
		}

        // For its first 0.1 seconds the lunge moves out at 6 units per second. That covers up to
        // 0.6 units, enough to reach the half-unit offset, and then the character returns to
        // holdPos.
        if (tackle > 0f) {
            tackle -= Time.deltaTime;
            if (tackle > 0.1) {
                transform.position = Vector3.MoveTowards(transform.position, holdPos + new Vector3(tackleModifierX, tackleModifierY, 0), 6f * Time.deltaTime);
            } else {
                transform.position = Vector3.MoveTowards(transform.position, holdPos, 6f * Time.deltaTime);
            }
        }

		CustomUpdate();
		
	}
}
