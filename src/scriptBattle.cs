/*
 * Runs the setup and shared state of a turn-based monster battle screen. Start finds the tagged
 * Global object and reads settings, flags, the party and the enemy table from it. It then draws
 * the opening sprites and backdrop and keeps the object alive across scene loads. RefreshPartyInfo
 * writes party HP back to the global monster store, then rebuilds the local party arrays.
 * GetLeadMonsterInfo loads the player's active monster from those rebuilt arrays. SetEnemy and
 * SetEnemyNetSync copy one row of the enemies table into enemyMonster and redraw it through
 * DrawEnemyMonster.
 */
using System;
using UnityEngine;

public partial class scriptBattle : MonoBehaviour 
{
	public int battleId = -1		;
	private int battleMiscData = -1	;

	/// <summary>
	/// One entry per row of enemies, filled from column 2 in Start; SetEnemy divides the selected
	/// entry by enemyHealthHold to get the bar fraction.
	/// </summary>
	public float[] enemyHP;
	public string[] enemyStatus;
	/// <summary>
	/// Written back to the global store, floored to int, at the start of every RefreshPartyInfo
	/// call before it is rebuilt from that store.
	/// </summary>
	public float[] partyHP;
	public string[] partyStatus;
	public bool quickSwap;
	public int monsterLvl;

	public string[] battleTextMisc;

	public int stockPile;
	public int enemyStockPile;

	private bool playerTurn;
	private bool enemyTurn;

	public bool warpToSafety = true;

	/// <summary>
	/// Max HP of the lead monster and the denominator for healthDestination; forced to 1 when the
	/// lead is level 0.
	/// </summary>
	public float monsterHealthHold;
	public float enemyHealthPerc = 1f;
	public float healthPerc;
	public float healthDestination;
	public float healthPercSlow;

	/// <summary>
	/// Column 2 of the current enemy row, used as the denominator for the enemy bar; Start reads it
	/// from the same value as enemyHP[0], so the bar starts at 1.
	/// </summary>
	public float enemyHealthHold;
	public float enemyHealthDestination;
	public float enemyHealthPercSlow;

	public bool swapEnemy;

	public float msgCount;
	public bool occured;

	public GameObject mainCamera;

	public GameObject playerSprite;
	public GameObject monsterShadow;
	public GameObject enemyShadow;
	public GameObject enemySprite;

	public GameObject superEffectiveFlame;

	public Material matMonster;

	public GUISkin myStyle160;
	public GUISkin myStyle320;
	public GUISkin myStyle640;
	public GUISkin myStyleTiny;
	public GUISkin chosenStyle;

	public GameObject battleModal;

	public Sprite attackButtons;
	public Sprite attackPanel;
	public Texture2D[] attackPhysMag;
	public Texture2D[] progBars;
	public Texture2D[] colorBars;

	public Texture2D[] stockPileBar;
	public GameObject stockPileAnim;

	public Sprite[] monsterSwapPanel;
	public GameObject swapTornado;

	public Texture2D[] hpBar;
	public Texture2D[] hpBarB;
	private int hpAnimCount;

	public Texture2D[] monTypeIcons;

	public Texture2D[] monsterBanner;
	public Texture2D[] monsterBanner1;
	private float bannerShakePlayer;
	private float bannerShakeEnemy;
	private float bannerShakePlayerTimer;
	private float bannerShakeEnemyTimer;

	public GameObject animator;
	public GameObject battleBackdrop;
	public GameObject subCamera;

	public GameObject[] textBoxes;

	public bool deathCheckDone;
	public bool monsterDied;
	public Sprite graveStone;
	public GameObject CROWNEDLightning;
	public GameObject CROWNEDcrown;

	public Sprite[] crownAnim;

	GameObject player;

	public string[] partyNames;
	public int[] partyIndexes;
	public int[] partyLevels;
	public Sprite partySizeIndicator;

	/// <summary>
	/// One row per enemy monster, with at least 26 columns read; besides the columns listed on
	/// enemyMonster, column 12 holds the attribute word used by CacheEnemyTypeIndex and column 13
	/// the display name.
	/// </summary>
	public string[,] enemies;

	public string debugEnemyID;

	public string[] enemyMonster;
	//0: ID
	//2: HP						(float)
	//10: SpriteID
	//11: PaletteID

	public int leadMonster;
	public string[] leadMonsterAttackNames;
	public int[] leadMonsterAttackTypes;
	public int[] leadMonsterAttackPow;
	public bool[] leadMonsterAttackPhys;
	public string[] leadMonsterAttackDescrip;
	public bool[] leadMonsterAttackSuperEffective;

	public int turnState;
	public int attackProg;
	public Texture2D[] statusIndicators;


	public Sprite popupBG;

	private int tutPhase = -1;
	private Vector2 tutModalPos = Vector2.zero;
	private Vector2 tutDestination = Vector2.zero;
	private Vector2 tutOvershoot = Vector2.zero;
	public int[] statusTimer = new int[2];

	public bool offeringContract;
	public bool usingItem;
	public bool enemyUsingItem;

	public string[,] itemList;
	public string[,] enemyItemList;

	GameObject global;

	public string showString;
	public bool showStringFlicker;
	public bool isEnigma;

	int tempCount;
	int tempCount2;
	int menuLocX;
	int menuLocY;
	float menuDelayCount;
	int menuCount;
	int subMenuCount;
	int atkSubMenucount;

	/// <summary>
	/// Index 5 is replaced with "-" in Start when canFlee is false.
	/// </summary>
	public string[] menu0 = { "Attack", "Defend", "Switch", "Item", "Offer", "Flee" };
	public int menuState = -2;
	public float menuDelay = 1f;
	public int selectedMonster = -1;
	public int selectedEnemy = -1;
	public string SetFlagIfDefeat = string.Empty;
	public float msgDuration = 1.6f;

	float expProg;
	private bool expNotify = true;
	private bool[] levelUp = new bool[11];
	private bool[] embryoGrowList = new bool[11];

	public GameObject mainMenuButtons;
	public GameObject tamerObj;
	public GameObject[] tamerAnim;
	bool showedTamer;
	public Texture2D[] anims;
	bool spriteFadeIn;
	GameObject animTarget;
	int animCount;
	float startDelay;
	bool battleLoaded;

	public Texture2D[] quirkIndicators;
	public Texture2D[] quirkArrows;
	public Texture2D[] enemyQuirkIndicators;
	public Texture2D[] playerQuirkIndicators;

	/// <summary>
	/// Start fills every slot with a single space, so no entry is null.
	/// </summary>
	public string[] delayedMessage = new string[10];

	public bool showIntro = true;
	public int deathAction = -1;

	/// <summary>
	/// Eight slots that start at -1; with partyExpShare on, Start sets one slot to 1 for each party
	/// slot, and RefreshPartyInfo only ever shrinks the array.
	/// </summary>
	public int[] partyParticipants = { -1, -1, -1, -1, -1, -1, -1, -1 };

	public string enemyMonsterName = string.Empty;

	public string leadMonsterName = string.Empty;
	public string leadMonsterAttackIDs = string.Empty;

	public float monsterAtkBonus = 1f;
	public float monsterDefBonus = 1f;
	public float monsterResBonus = 1f;
	public float monsterMagBonus = 1f;
	public float monsterSpdBonus = 1f;
	public float enemyAtkBonus = 1f;
	public float enemyDefBonus = 1f;
	public float enemyResBonus = 1f;
	public float enemyMagBonus = 1f;
	public float enemySpdBonus = 1f;

	public float tempMonsterAtkBonus = 1f;
	public float tempMonsterDefBonus = 1f;
	public float tempMonsterResBonus = 1f;
	public float tempMonsterMagBonus = 1f;
	public float tempMonsterSpdBonus = 1f;
	public string tempMonsterTypeBonus = string.Empty;
	public float tempEnemyAtkBonus = 1f;
	public float tempEnemyDefBonus = 1f;
	public float tempEnemyResBonus = 1f;
	public float tempEnemyMagBonus = 1f;
	public float tempEnemySpdBonus = 1f;
	public string tempEnemyTypeBonus = string.Empty;

	public string playerMoveID = "XX";
	public string enemyMoveID = "XX";

	public int playerSwitch = -1;
	public int enemySwitch = -1;
	public int chosenItem = -1;
	public int enemyChosenItem = -1;

	public bool playerDilla = true;
	public bool tameable = true;
	public bool canFlee = true;
	public bool canForfeit = true;

	public int monsterTamed = -1;

	public string showStringTemp = string.Empty;

	private float transformPercent = 1f;

	public int playerFieldEffect = -1;
	public int enemyFieldEffect = -1;

	// Start is called before the first frame update
	void Start()
	{
		// The countdown starts at the full delay, so menu input waits menuDelay before it is
		// taken.
		menuDelayCount = menuDelay;
		startDelay = 2.5f;

		// The integer overload of Random.Range excludes the upper bound, giving 0 to 9;
		// EnsureSingle compares these values to decide which battle object removes itself.
		randID = Mathf.FloorToInt(UnityEngine.Random.Range(0, 10));

		for (int i = 0; i < delayedMessage.Length; i++)
		{
			delayedMessage[i] = " ";
		}

		// Encounter objects not marked independent are destroyed so they cannot start another
		// battle while this one runs.
		GameObject[] otherEncounters = GameObject.FindGameObjectsWithTag("RandomEncounter");
		for (int i = 0; i < otherEncounters.Length; i++)
		{
			if (otherEncounters[i].GetComponent<scriptRandomEncounter>().independent == false)
			{
				Destroy(otherEncounters[i]);
			}
		}

		// Every later global lookup, here and in the other methods, goes through this object, so
		// it must exist before anything below runs.
		global = GameObject.FindGameObjectWithTag("Global");
		if (isTutorial)
		{
			global.GetComponent<scriptUIHandler>().Pause(true);
		}

		// Cached for GetDrawRatioWidth and GetDrawRatioHeight, which divide by these values.
		screenTruePixelHeight = global.GetComponent<scriptUIHandler>().screenTruePixelHeight;
		screenTruePixelWidth = global.GetComponent<scriptUIHandler>().screenTruePixelWidth;

		// With exp share on, every current party slot is marked as a participant from the start,
		// not only monsters that fight.
		if (global.GetComponent<scriptUIHandler>().partyExpShare)
		{
			for (int monsParticip = 0; monsParticip < global.GetComponent<scriptMonsters>().party.Length; monsParticip++)
			{
				partyParticipants[monsParticip] = 1;
			}
		}

		Debug.Log("running progress checks for dilla and synergy");

		// Read once at start; later changes to these event flags do not reach this battle.
		canDilla = global.GetComponent<scriptEventBools>().GetValue("flagCanUseDilla");
		canSynergy = global.GetComponent<scriptEventBools>().GetValue("flagCanUseSynergy");

		global.GetComponent<scriptDayNightCycle>().Toggle(false);
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

		global.GetComponent<scriptScreenEffects>().ResetEffects();
		Debug.Log("resolution is :" + Screen.height);
		if (Screen.height == 160) { chosenStyle = myStyle160; Debug.Log("setting font to 160"); }
		if (Screen.height == 320) { chosenStyle = myStyle320; Debug.Log("setting font to 320"); }
		if (Screen.height == 480) { chosenStyle = myStyle640; Debug.Log("setting font to 640"); }
		chosenStyle = myStyle640;
		GUI.color = Color.black;

		// Battle audio is capped at the jukebox's current limit.
		GetComponent<AudioSource>().volume = global.GetComponent<scriptJukebox>().audioLimit;

		// -1 means nothing is removed from the party; the call only syncs HP and rebuilds the
		// party arrays.
		RefreshPartyInfo(-1);

		player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<scriptOWPlayer>().Halt();

		// The tutorial is turned off only when both conditions hold: the leave flag is set and
		// tutID is 0.
		if (global.GetComponent<scriptEventBools>().GetValue("flagCanLeave") && tutID == 0)
		{
			isTutorial = false;
		}

		subCamera = GameObject.FindGameObjectWithTag("SubCamera");
		if (!canFlee)
		{
			menu0[5] = "-";
		}

		// The net client component lives on the same global object.
		netClient = global;
		netBattle = netClient.GetComponent<NetClient>().IsNetBattle();

		// Offline battles take their enemies from the overworld player's generated monster table;
		// the first row becomes the active enemy.
		if (!netBattle)
		{
			enemies = player.GetComponent<scriptOWPlayer>().GetGeneratedMonster();
			// Exactly 26 columns are copied, so a row shorter than that would fail here.
			string[] newEnemy = new string[26];
			for (int i = 0; i < 26; i++)
			{
				newEnemy[i] = enemies[0, i];
			}
			enemyMonster = newEnemy;

			enemyStatus = new string[enemies.GetLength(0)];
			enemyHP = new float[enemies.GetLength(0)];

			// Taken from the same column as enemyHP[0], so the enemy's bar fraction starts at 1.
			enemyHealthHold = float.Parse(enemyMonster[2]);

			for (int i = 0; i < enemies.GetLength(0); i++)
			{
				enemyHP[i] = float.Parse(enemies[i, 2]);
			}

			// With no tamer image, the enemy monster sprite is drawn; otherwise the tamer image is
			// shown and tamerMsg is put in showString.
			if (tamerImage == null)
			{
				DrawEnemyMonster((enemyMonster[10]));
			}
			else
			{
				DrawEnemyNPC();
			}
		}

		animTarget = enemySprite;

		// Assigned after the draw above, so this intro text replaces whatever DrawEnemyNPC put in
		// showString.
		showString = player.GetComponent<scriptOWPlayer>().GetBattleIntro();

		// A non-empty tamer message suppresses the intro.
		if (tamerMsg != string.Empty)
		{
			showIntro = false;
		}

		superEffectiveFlame.SetActive(false);

		//CHECK TO SEE IF THE SPECIES IS IN OUR CAUGHT LIST, IF SO, SKIP THE BATTLE INTRO.
		if (!netBattle)
		{
			// Only species IDs below 900 are checked against the caught grid, which uses six
			// entries per species; for ID 12 the entry read is index 72.
			if (int.Parse(enemyMonster[0]) < 900)
			{
				int[] checkGridArray = global.GetComponent<scriptMonsters>().GetCaughtGrid();
				if (checkGridArray[(int.Parse(enemyMonster[0])) * 6] == 1)
				{
					showIntro = false;
				}
				if (checkGridArray[(int.Parse(enemyMonster[0])) * 6] == 1)
				{
					global.GetComponent<scriptMonsters>().AddToCaughtGrid(enemyMonster[10]);

				}
			}
		}


		// Resets the enemy material before its fade-in: no outline, no transparency, and fade set
		// to 10.
		enemySprite.GetComponent<Renderer>().material.SetFloat("_Outline", 0f);
		enemySprite.GetComponent<Renderer>().material.SetFloat("_Transparent", 0f);
		enemySprite.GetComponent<Renderer>().material.SetFloat("_Fade", 10f);

		monsterShadow.GetComponent<SpriteRenderer>().enabled = false;
		playerSprite.GetComponent<Renderer>().material.SetColor("_ReplaceWithWhite", new Color(156f, 64f, 157f, 0f));

		// DrawEnemyMonster already turned the enemy shadow on in Start, so this leaves both
		// shadows hidden until a later GetLeadMonsterInfo or DrawEnemyMonster call turns them back
		// on.
		monsterShadow.SetActive(false);
		enemyShadow.SetActive(false);

		SetBattleBG();
		Application.runInBackground = true;

		// The battle object survives scene loads; EnsureSingle is what decides between overlapping
		// battle objects.
		DontDestroyOnLoad(gameObject);
	}

	private float screenTruePixelWidth;
	private float screenTruePixelHeight;

	private bool canSynergy;
	public bool canDilla;


	private float healthPercDrainSpeed = 0.33f;
	private float healthPercDrainSpeedSlow = 0.22f;
	private float healthPercDrainSpeedTemp = 0.33f;
	private float healthPercDrainSpeedSlowTemp = 0.22f;


	public AudioClip[] monCries;

	public GameObject playerMonsterSwapPreview;

	public int monsterTypeIndexCache;
	public int enemyTypeIndexCache;

	public Sprite acceptButtonSpr;
	public Sprite acceptButtonSpr2;

	float fleeInputTimer = 0f;

	bool netBattle = false;
	public GameObject netClient;
	public int netPhase = 0;
	public int netChosen = -1;
	public float lastSync = 0f;
	bool netSwapDelay = false;

	public string[] enemyBattleScript;
	public int enemyBattleScriptStep = 0;
	public bool aggro = false;

	public float aggroRatio = 1f;

	float expGain;
	scriptUIHandler sUH;

	bool usedRuinCleave;
	float queuedMessageCooldown;

	public GameObject expBar;

	private GameObject[] expBarHold;

	GameObject backdrop;


	public GameObject followMonster;
	public GameObject transformArena;
	int levelHold;
	/// <summary>
	/// Turns a pixel width into a fraction of the screen width cached in Start; 160 on a 640-wide
	/// screen gives 0.25.
	/// </summary>
	public float GetDrawRatioWidth(float i)
	{
		return i / screenTruePixelWidth;
	}
	/// <summary>
	/// Same as GetDrawRatioHeight's width counterpart, dividing by the cached screen height.
	/// </summary>
	public float GetDrawRatioHeight(float i)
	{
		return i / screenTruePixelHeight;
	}
	public void SetDillaUsed(bool val)
	{
		playerDillaUsed = val;
	}

	public bool enemyDilla;
	public bool playerDillaUsed;
	public bool enemyDillaUsed;

	public bool playerDillaOn;
	public bool enemyDillaOn;

	public GameObject dillaPoof;
	public GameObject playerDillaSprite;
	public GameObject enemyDillaSprite;

	/// <summary>
	/// The poof is spawned at an offset of (2, -1) from the player sprite whether val shows or
	/// hides the companion sprite.
	/// </summary>
	public void DillaAppear(bool val)
	{
		Instantiate(dillaPoof, playerSprite.transform.position + new Vector3(2, -1, 0), Quaternion.identity);
		playerDillaSprite.GetComponent<SpriteRenderer>().enabled = val;
	}

	public GameObject destroyOnBeat;
	public GameObject instantiateOnDefeat;
	public GameObject monsterDecisionAnim;

	public AudioClip sndInfection;

	int randID;

	public Sprite tamerImage;
	public string tamerMsg;

	public Sprite transformTest;
	bool transforming;
	float transformCount;
	int transformMode;

	bool crowning;
	float crownCount;
	int crownMode;


	public GameObject CROWNEDShade;
	public GameObject CROWNEDSteam;

	public Sprite CROWNEDShadow;

	bool playerTransforming;
	bool playerTransformed;
	bool enemyTransforming;
	bool enemyTransformed;
	Sprite playerSpriteDestination;
	Sprite enemySpriteDestination;
	double[] playerTransformStatDest;
	double[] enemyTransformStatDest;

	public Sprite tutBackdrop;
	public Sprite[] tutDad;
	public Sprite[] tutMom;
	public Sprite tutDialogueBox;
	public Sprite tutShade;
	public Sprite tutShadow;
	float tutPhaseCounter;
	float tutBGFade;
	bool tutShowText;
	string[] tutText;
	int tutTextIndex;
	bool tutOccured;
	public Sprite[] tutArrow;
	float timerToEnd;

	/// <summary>
	/// The day phase from the cycle component indexes the player's battleBG array, so that array
	/// needs an entry for every phase the cycle can return.
	/// </summary>
	public void SetBattleBG()
	{
		int dayPhase = global.GetComponent<scriptDayNightCycle>().GetDayPhase();
		Debug.Log("DAYPHASE:" + dayPhase.ToString());
		battleBackdrop.GetComponent<SpriteRenderer>().sprite = player.GetComponent<scriptOWPlayer>().battleBG[dayPhase];
	}

	/// <summary>
	/// Names are returned in the order GetPartyMonsters gives, so they line up with partyIndexes as
	/// RefreshPartyInfo rebuilds it.
	/// </summary>
	string[] GetPartyNames()
	{
		// Instead of grabbing names by index, we need to go straight to their assigned instances.
		int[] partyInstances = global.GetComponent<scriptMonsters>().GetPartyMonsters();
		string[] names = new string[partyInstances.Length];

		for (int i = 0; i < partyInstances.Length; i++)
		{
			Debug.Log("Attempting to get party using identifier: " + partyInstances[i]);
			names[i] = global.GetComponent<scriptMonsters>().InstanceToName(partyInstances[i]);

			Debug.Log(names[i]);
		}

		return names;
	}

	/// <summary>
	/// HP is written back using the old partyIndexes before any removal or rebuild; doing it after
	/// would pair HP values with the wrong instances. A value of 37.8 is stored as 37.
	/// </summary>
	void RefreshPartyInfo(int drop)
	{
		for (int i = 0; i < partyHP.Length; i++)
		{
			global.GetComponent<scriptMonsters>().InstanceSetCurrentHP(partyIndexes[i], Mathf.FloorToInt(partyHP[i]));
		}

		// Any value other than -1 is passed to RemoveFromList, and the player's selection is
		// cleared because slot positions may have shifted.
		if (drop != -1)
		{
			global.GetComponent<scriptMonsters>().RemoveFromList(drop);
			selectedMonster = -1;
		}

		partyNames = GetPartyNames();
		partyIndexes = global.GetComponent<scriptMonsters>().GetPartyMonsters();
		partyHP = new float[partyIndexes.Length];
		partyStatus = new string[partyIndexes.Length];
		partyLevels = new int[partyIndexes.Length];


		for (int i = 0; i < partyIndexes.Length; i++)
		{
			partyStatus[i] = global.GetComponent<scriptMonsters>().InstanceToStatus(partyIndexes[i]);

			partyLevels[i] = global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[i]);

			// Slots at level 0 get HP 1 instead of reading stored HP; GetLeadMonsterInfo treats
			// such a lead as full health too.
			if (partyLevels[i] > 0)
			{
				partyHP[i] = global.GetComponent<scriptMonsters>().InstanceToCurrentHP(partyIndexes[i]);
			}
			else
			{
				partyHP[i] = 1;
			}
		}

		// The array only shrinks, keeping the -1 and 1 marks of the slots that remain.
		if (partyParticipants.Length > partyIndexes.Length)
		{
			Array.Resize(ref partyParticipants, partyIndexes.Length);
		}
	}

	int tutDadIndex;

	int tutStep = 0;

	public int tutID = 0;

	bool midTurn;

	public GameObject[] popup;
	public GameObject shade;

	GameObject[] attrIcons;

	public int[] participantIndexes;
	public double[] participantExps;

	public GameObject[] playerFieldEffectObjects;
	public GameObject[] enemyFieldEffectObjects;
	/// <summary>
	/// m is a position in partyIndexes after the refresh inside this method, not an instance ID.
	/// </summary>
	void GetLeadMonsterInfo(int m)
	{
		Debug.Log("Getting Lead Monster Info");
		RefreshPartyInfo(-1);
		// Sprite and palette change only when crownMode is 0; otherwise the current sprite is
		// kept.
		if (crownMode == 0) { playerSprite.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(partyIndexes[m]); }

		playerSprite.GetComponent<Renderer>().material = matMonster;
		int next = global.GetComponent<scriptMonsters>().InstanceToPaletteID(partyIndexes[m]);
		// A palette ID of -1, or any nonzero crownMode, enables hue shifting instead of a fixed
		// palette.
		if (next != -1 && crownMode == 0)
		{
			playerSprite.GetComponent<Renderer>().material.SetTexture("_Palette",
			global.GetComponent<scriptMonsters>().IndexToPalette(next));
			playerSprite.GetComponent<scriptHueShift>().enabled = false;
			playerSprite.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		}
		else
		{
			playerSprite.GetComponent<scriptHueShift>().enabled = true;
		}
		playerSprite.GetComponent<Renderer>().material.SetFloat("_Outline", 1f);


		monsterLvl = global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[m]);

		monsterHealthHold = global.GetComponent<scriptMonsters>().InstanceToHP(partyIndexes[m]);


		leadMonsterName = global.GetComponent<scriptMonsters>().InstanceToName(partyIndexes[m]);

		levelHold = global.GetComponent<scriptMonsters>().InstanceToLvl(partyIndexes[m]);

		// The type index is cached only when enemy types are visible; malicious and vicious share
		// index 1, and any other attribute leaves the previous value.
		if (global.GetComponent<scriptEventBools>().GetValue("flagSeeEnemyTypes"))
		{
			switch (global.GetComponent<scriptMonsters>().InstanceToAttr(partyIndexes[m]))
			{
				case "malicious":
					monsterTypeIndexCache = 1;
					break;
				case "vicious":
					monsterTypeIndexCache = 1;
					break;
				case "brute":
					monsterTypeIndexCache = 2;
					break;
				case "will":
					monsterTypeIndexCache = 3;
					break;
				case "relentless":
					monsterTypeIndexCache = 4;
					break;
				case "unstable":
					monsterTypeIndexCache = 5;
					break;
			}
		}

		// A lead with 30 of 120 HP gives 0.25; healthPerc is set to the same value so the bar
		// jumps there instead of draining.
		healthDestination = partyHP[m] / monsterHealthHold;
		healthPerc = healthDestination;

		// Level 0 monsters always show a full bar with a max of 1.
		if (monsterLvl == 0)
		{
			monsterHealthHold = 1;
			healthDestination = 1;
			healthPerc = 1;
		}

		monsterShadow.SetActive(true);
		monsterShadow.GetComponent<SpriteRenderer>().enabled = true;
	}

	/// <summary>
	/// Copies row ind of enemies into enemyMonster and redraws it. The enemy bar snaps to its
	/// stored HP, the switch is announced and the species is added to the caught grid. dead set to
	/// false also plays the tornado effect and sound.
	/// </summary>
	public void SetEnemy(int ind, bool dead)
	{
		Debug.Log("Setting enemy to index:" + ind.ToString());

		// Phase 6 is stepped back to 5 on any enemy switch.
		if (netPhase == 6)
		{
			netPhase = 5;
		}

		selectedEnemy = ind;
		string[] newEnemy = new string[26];
		for (int i = 0; i < 26; i++)
		{
			newEnemy[i] = enemies[selectedEnemy, i];
		}
		enemyMonster = newEnemy;

		// A switched-in enemy starts untransformed.
		enemyTransformed = false;
		enemyHealthHold = float.Parse(enemyMonster[2]);
		DrawEnemyMonster(enemyMonster[0]);
		enemySprite.GetComponent<Animation>().enabled = true;
		// An enemy at 45 of 90 HP gives 0.5 for both values, so the bar shows its level without
		// animating.
		enemyHealthDestination = enemyHP[selectedEnemy] / enemyHealthHold;
		enemyHealthPerc = enemyHP[selectedEnemy] / enemyHealthHold;

		swapEnemy = true;
		AddQueuedMessage("Enemy switched to " + enemyMonsterName);

		global.GetComponent<scriptMonsters>().AddToCaughtGrid(enemyMonster[10]);

		if (global.GetComponent<scriptEventBools>().GetValue("flagSeeEnemyTypes"))
		{
			CacheEnemyTypeIndex();
		}

		if (!dead)
		{
			global.GetComponent<scriptJukebox>().PlaySFX("sfxTornado");
			Instantiate(swapTornado, enemySprite.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Does the same row copy, redraw and bar snap as SetEnemy, but leaves out the swapEnemy flag,
	/// the caught-grid update, the explicit type cache and the tornado effect.
	/// </summary>
	public void SetEnemyNetSync(int ind)
	{
		Debug.Log("Setting enemy to index:" + ind.ToString());

		if (netPhase == 6)
		{
			netPhase = 5;
		}

		selectedEnemy = ind;
		string[] newEnemy = new string[26];
		for (int i = 0; i < 26; i++)
		{
			newEnemy[i] = enemies[selectedEnemy, i];
		}
		enemyMonster = newEnemy;

		enemyTransformed = false;
		enemyHealthHold = float.Parse(enemyMonster[2]);
		DrawEnemyMonster(enemyMonster[0]);
		AddQueuedMessage("Enemy switched to " + enemyMonsterName);
		enemySprite.GetComponent<Animation>().enabled = true;
		enemyHealthDestination = enemyHP[selectedEnemy] / enemyHealthHold;
		enemyHealthPerc = enemyHP[selectedEnemy] / enemyHealthHold;
	}

	/// <summary>
	/// Reads the attribute word in column 12 and maps it to the same indices as the player's type
	/// cache; an unknown word leaves the cache unchanged.
	/// </summary>
	void CacheEnemyTypeIndex()
	{
		switch (enemyMonster[12])
		{
			case "malicious":
				enemyTypeIndexCache = 1;
				break;
			case "vicious":
				enemyTypeIndexCache = 1;
				break;
			case "brute":
				enemyTypeIndexCache = 2;
				break;
			case "will":
				enemyTypeIndexCache = 3;
				break;
			case "relentless":
				enemyTypeIndexCache = 4;
				break;
			case "unstable":
				enemyTypeIndexCache = 5;
				break;
		}
	}

	/// <summary>
	/// Sprite comes from column 10 and palette from column 11, with -1 meaning no palette, so hue
	/// shifting is used instead. The name comes from column 13.
	/// </summary>
	void DrawEnemyMonster(string m)
	{
		enemySprite.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().SpriteIDToSprite(enemyMonster[10]);
		enemySprite.GetComponent<Renderer>().material = matMonster;
		if (int.Parse(enemyMonster[11]) != -1)
		{
			enemySprite.GetComponent<Renderer>().material.SetTexture("_Palette",
			global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(enemyMonster[11])));
			enemySprite.GetComponent<scriptHueShift>().enabled = false;
			enemySprite.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		}
		else
		{
			enemySprite.GetComponent<scriptHueShift>().enabled = true;
		}

		enemyMonsterName = enemyMonster[13];

		enemyShadow.SetActive(true);
		if (global.GetComponent<scriptEventBools>().GetValue("flagSeeEnemyTypes"))
		{
			CacheEnemyTypeIndex();
		}

		// Species "902" sets isEnigma; nothing here sets it back to false when another enemy is
		// drawn.
		if (enemyMonster[0] == "902")
		{
			isEnigma = true;
		}
	}
	/// <summary>
	/// Shows the tamer image in place of a monster and puts the tamer's message into showString.
	/// </summary>
	void DrawEnemyNPC()
	{
		enemySprite.GetComponent<SpriteRenderer>().sprite = tamerImage;

		showString = tamerMsg;
	}

	private int blackOutState = -1;

	public bool isTutorial = true;

	bool flickerPlayerSynergy = true;
	bool flickerEnemySynergy = true;

	/// <summary>
	/// Destroys this battle object if any object tagged BattleScreen has a lower randID. The check
	/// is strictly less-than, so the object's own entry never triggers it, and two objects with
	/// equal IDs both stay.
	/// </summary>
	void EnsureSingle()
	{
		GameObject[] otherBattles = GameObject.FindGameObjectsWithTag("BattleScreen");
		if (otherBattles.Length > 0)
		{
			for (int i = 0; i < otherBattles.Length; i++)
			{
				if (otherBattles[i].GetComponent<scriptBattle>().randID < randID)
				{
					Destroy(gameObject);
				}
			}

		}
	}
}
