using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Rewired;
using System.Collections.Generic;

public partial class scriptUIHandler : MonoBehaviour {
    public string game_version = "0.1.33";
    public Scene mainScene;
    public bool debugFunctions;
    bool showDebug;
    string debugMessage = "DEBUG MESSAGE";
    bool showDebugMessage = false;
    int screenShotStep = 0;
    public RenderTexture subCamera;
    public TMP_SpriteAsset[] buttonProfileSet;
    public Sprite[] toolTipPopup;
    int toolTipPopupInd;
    bool showToolTip = false;
    Sprite showToolTipSpr;
    public Texture2D[] debugButtons;
    public GameObject startScreen, startScreeNewInst, hudMap;
    public float txtSpd;
    public string[] message;
    bool messageComplete = true;
    public int messageIndex;
    public float messageScroll;
    private float autoScrollTimer;
    bool autoScroll;
    public bool showMessage = false;
    public GameObject textBox, textBoxBG, textBoxSpeaker, textBoxSpeakerBG,
        textBoxSimpleChoice, textBoxSimpleChoiceBG;
    public GameObject[] textBox3Choice, textBox3ChoiceWide, textBox5Choice, textBox5ChoiceWide,
        textBoxMiscChoices, miscMonsterBoxes;
    public Sprite[] miscMonsterBoxesSprites;
    public Texture2D[] menuBars, gradients;
    public Sprite simpleChoiceSelector;
    string[] answers;
    public string playerName;
    public int pronounIndex;
    public string[] pronouns = new string[] { "He", "She", "They" };
    float inputDelay;
    bool choices;
    int selectCount, tempCount;
    string choiceReport;
    float choiceWidth;
    public GameObject[] screenEffects;
    GameObject targetNPC;
    public GameObject campFireScene;
    public float coolDown;
    public float playTime;
    float playTimeJustify;
    public GUISkin myStyle160, myStyle320, myStyle640, myStyle640PK, myStyleTinyText;
    public GUISkin chosenStyle;
    public Texture2D[] menuSquareStandard, menuSquareSprites;
    public Texture2D menuSquareShine;
    public Texture2D[] bloodDrip;
    public Texture2D msgHeader;
    public Texture2D[] mmIcons;
    public Texture2D[] partyCarousel;
    public Sprite[] crownGenerationIndicator;
    public Texture2D farmListBG;
    public GameObject[] farmListButtons;
    public GameObject farmListPointer;
    public int[] farmIndexes = new int[0];
    public string farmDissolveText = string.Empty;
    string[] farmNames;
    Sprite[] farmSprites;
    string[] farmAttr;
    Texture2D[] farmPal;
    int[] farmLvl, farmCrownId;
    int[,] farmBoxIds;
    public int farmSelectedMonsterId;
    public int farmSelectedMonsterSlotId;
    int farmBoxSelectorInd;
    GameObject[] farmButtons;
    public int farmControlPhase;
    bool farmPartySlidOut;
    Sprite[] monsterOWSprite;
    public bool showAchievementDisplay;
    public Texture2D achievementDisplay;
    private float achievementDisplayTimer;
    string showAchievementDisplayString = "";
    int achievementPhase;
    float selectOffset;
    public int menuCount;  //for the resetting between menu layers. Most major windows will have it's
                          // anchor point at 0, then all contents located after. That way, you
                           // can easily do "subscreens"
    float menuDelayCount = 1,
                animCount;
    int curButtonIndex = 2,
            subMenuCount,
            subMenuCount2;
    float controlTimer;
    public string showString, speakerString;
    bool paused;
    float fadeHold;
    bool monInfoMenuScroll = true;
    string[] monInfoMenuOpts = new string[] { };
    bool closing;
    public Texture2D[] buttonIcons;
    public bool toggleButtonBind;
    public bool toggleButtonBindTempHide;
    public GameObject controllerMapper;
    string[] buttonBindText;
    public Sprite buttonLayoutImage;
    bool buttonWaitForEntry;
    int[] partyIndexes;
    string[] partyNames;
    Sprite[] partyAttr;
    Texture2D[] partyPal;
    int[] partyLvl,
            partyHP;
    double[] partyOHP;
    public Texture2D[] attrSymbols;
    public Texture2D[] selBox;
    public Texture2D[] progBars, colorBars;
    public Texture2D textArrow;
    public int controllerId;  //Detect/set to refer to later for controller icons
    public Sprite[] acceptButtonSpr, togButtonSpr, useButtonSpr, monActButtonSpr;
    public Texture2D displaySettings;
    public bool cutsceneMode;  //if true, player is docked.
    bool monSubMenu, monSubMenu2, monSubMenu3, monSubMenu4, monInfoMenu, monInfoAltStats;
    int monInfoMenuBD;
    bool monInfoSubMenu;
    public Sprite monSubMenuPanel, monMoveMenuBG;
    Vector2 moveHandPos = Vector2.zero;
    bool showMonMovesMenu;
    string[] monMoveLibrary, monMoveSet;
    string[] monMoveSetArray;
    bool[] monMoveSetCheck;
    public Sprite[] checkMark;
    public Sprite[] monMoveBook, monMoveHand;
    float monMoveAnimTimer = -1;
    int selectedMonster = -1;
    string[] tempChoices;
    bool textEntry;
    string entry = "";
    int entryLimit = 11;
    bool entryDone;
    string[] monInfoSubMenuAttacks,
                monInfoSubMenuLearnset;
    int[] monInfoSubMenuAttr;
    string[] monInfoSubMenuPower;
    bool[] monInfoSubMenuAttackPhys;
    string[] monInfoSubMenuAttackDescrip;
    string[] monSubMenuOpt = new string[] { "Make Leader", "Check", "Cancel" };
    string[] monSubMenuOptRet = new string[] { "Select", "Check", "Cancel" };
    int selectedMonsterIndex;
    string[] notebookNameList = new string[] { };
    Sprite[] notebookSpriteList = new Sprite[] { };
    Texture2D[] notebookPalList = new Texture2D[] { };
    string[] notebookLoreList = new string[] { };
    public Sprite[] notebookDisplay;
    public Sprite notebookQuestBG;
    public string[] notebookQuestTextID, notebookQuestFlag;
    string[] notebookQuestText;
    public Sprite horArrow;
    string[] notebookMiscText;
    bool notebookSubMenu, notebookSubSubMenu;
    public Sprite[] buttonTypeTab, buttonTypeIcons, atkPhysMag;
    public string[] noteBookSubMenuOptions;
    bool waitOnPartyMonsterSelect;
    int selecting;
    bool waitForFusion;  //wait for a fusion instance to appear while the menu is animating.
    bool alreadyFused;  //After fusion closes, this will tell merryl to shut the hell up
    public Sprite[] merrylMenuBG, merrylFaces,
            fusionMenuBG, fusionMenuFaces;
    int reactionId;
    public Sprite codeMenuBG;
    float shopCoinOffset = 1;
    public GameObject fusionArena, breedingArena, fusionEngine, transformArena,
        campScene;
    float x1 = -1, y1 = -1, horStretch = -1, verStretch = -1, shineLoc = -1;
    public Sprite[] tutorialMenu;
    public bool showTutorialMenu;
    public string[] showTutorialTexts, showTutorialTamingTxt, showTutorialBattleTxt,
        showTutorialSynergyTxt, showTutorialBreedingTxt;
    public Sprite[] showTutorialImages;
    public bool showTamerWardrobe;
    public Sprite[] tamerCostume;
    public Sprite tamerCostumeBackdrop;
    public Sprite[] shopBG, keithFaces;
    int shopInventoryAmt;
    public Sprite encyclopediaBG;
    public GameObject flightMap, flightMapPointer;
    public GameObject eggArena;
    public Sprite[] incubator;
    bool showDialogueBox;
    public bool showPartyMonsterSelect;
    bool showPartyMonsterSelectReturn;
    int showPartyMonsterSelectValue = -1;
    int showPartyMonsterSelectItem = -1;
    string[] partyUseOptions;
    bool showFarmMonsterSelect;
    bool showFarmMonsterSelectReturn;
    public GameObject farmMonsterSelectSetup;
    int showFarmMonsterSelectValue = -1;
    public int showFarmMonsterCurBox = -1;
    public bool showMerrylMenu;
    public Sprite netEggIcon;
    string[] showMerrylMenuOpt0, showMerrylMenuOpt1, showMerrylMenuOpt2;
    bool showMerrylMenuNetEggIcon, showMerrylMenuHiTemp;
    string[] showShopMenuOpt0, showShopMenuOpt1;
    bool canHiTemp;
    bool showFusionMenu, showShopMenu, showEggMenu, showEggClosing;
    int selectedChromosome = -1;
    float showEggTimer = 1;
    bool showGeneEditMenu, showTradeMenu;
    string showTradeMenuFlag = "";
    bool showSpriteDialogue;
    Sprite showSpriteA, showSpriteB;
    public Sprite showTradeMenuBG;
    Sprite[] showTradeMenuSprites;
    Texture2D[] showTradeMenuPals;
    int[] showTradeMenuLvls;
    string[] showTradeMenuNames;
    int showTradeMenuSelectedMon;
    string[] showTradeMenuReceiveExtract;
    int shopPhase;
    string[] shopItemName;
    int[] shopItemCost;
    int[] shopItemIndex;
    string[] shopItemDescrip;
    Sprite[] shopItemImageBuffer;
    bool showEncyclopedia;
    string showEncyclopediaLongText = "";
    string[,] showEncyclopediaInfo;
    int showEncyclopediaPagination;
    Texture2D[,] showEncyclopediaSprites;
    Texture2D[] showEncyclopediaPal;
    bool freePlayerPostMessage = true;
    string[] lorePrefixes;
    int altGene;
    bool monsterDied;
    int eggHatchingId = -1;
    bool showOWMenu;
    int[] showOWMenuOpts;
    string[] showOWMenuOptsDescrip;
    bool showInventory, showInventoryReturn;
    bool sellMode;
    bool giveMode;
    float showInventoryTimer;
    bool showInventoryClosing;
    int itemTossAmt;
    bool showSettings;
    int showSettingsIndex;
    string[] showSettingsText0, showSettingsText1, showSettingsText2,
        showSettingsText3, showSettingsText4, showSettingsText5,
        showSettingsResolutions, showSettingsAIMode, showSettingsLossMode,
        showSettingsHealingMode, showSettingsLevelMode, showSettingsFleeMode;
    int showSettingsResolutionsIndex;
    public Texture2D[] displayInventory;
    public Sprite displayInventoryItemButton;
    public Sprite[] displayInventoryCategoryIcon,
                                displayInventoryOptionsButton;
    string[] itemSubOptions = new string[] { "Use Toss Cancel", "Toss Cancel" };
    bool showMonsterInventory;
    bool showNotebook;
    float showNotebookTimer;
    bool showNotebookClosing;
    public Texture2D[] displayMonsterInfo;
    float[] menuSquareCoords;
    int menuSquareBuffer = 0;
    float openPercent = 0;
    int openPhase;
    int startValue = 0;
    int[] itemIds;
    bool[] itemUsable;
    string[] itemList;
    int[] itemQuantity;
    string[] itemDescription;
    Sprite[] itemIcons;
    int[] itemCost;
    string[] monsterInfo;
    Sprite monsterInfoSprite;
    Texture2D monsterInfoPal;
    public Material monsterInfoMat;
    string[] actions;
    string[,] eggs;
    Sprite[] eggSprites;
    Texture2D[] eggPals;
    int[] eggAges;
    bool[] eggHatching;
    int[] identifiers;
    string[] identifiers2;
    bool eggMenu;
    public GameObject eggMenuObject;
    public GameObject eggHUDIndicator;
    public Sprite attackTab;
    bool showTamerCard;
    public Sprite[] tamerCardTamerSpr;
    public Texture2D[] tamerCardTamerPals;
    public Sprite tamerCardBG;
    Sprite[] tamerCardMonsterSpr;
    Texture2D[] tamerCardMonsterPals;
    int tamerCardCostumeInd, tamerCardPalInd;
    public bool showIslandMenu;
    string[] islandOpts0, islandOpts1, islandOpts2, islandOpts3;
    public Sprite islandBG, islandButton0, islandButton1, islandModal, IslandImg;
    public Sprite[] islandPreview;
    int islandSubMenu;
    bool playerHasIsland;
    public GameObject worldLoader;
    int islandShapeIndex, islandPalIndex;
    public bool showItemBank;
    public Sprite[] itemBankBG;
    int[] bankItemIds;
    bool[] bankItemUsable;
    string[] bankItemList;
    int[] bankItemQuantity;
    string[] bankItemDescription;
    Sprite[] bankItemIcons;
    public Texture2D areaTitle;
    bool showAreaTitle;
    float areaTitleCount;
    string areaTitleName = "The Farm";
    public Texture2D areaTitleIcon;
    public Sprite[] clockTimeSprite;
    public int clockTime;
    public Sprite hudContractSprite, hudGoldSprite;
    bool showHUDCanMove = true;
    bool showHUDDisplay;
    public bool showHUDClock = true,
        showHUDInventory = true,
        showHUDParty = true;
    string moneyHold = "0",
        pactHold = "0";
    float hudUpdateTimer;
    public Sprite[] hudOWPartyPanel;
    bool showItemFind;
    public Sprite tamerPackModal;
    int[] showItemFindQuantity = new int[] { };
    string[] showItemFindName = new string[] { };
    bool showItemFindPassive;
    public GameObject randomDungeon;
    public bool showCardMenu;
    public Sprite[] cardBG, cardSpr;
    public int[] cardCollection;
    public int[] cardHolo;
    int cardHoloCount;
    string[] cardOptions;
    string[] cardDialogue;
    public GameObject player;
    GameObject global;
    public float screenTruePixelWidth = 287, screenTruePixelHeight = 160;
    string batVal, quanVal, itVal;
    public Texture2D[] OWMonsterOptions;
    bool showOWMonsterOptions;
    public Sprite[] tamerImage;
    public string[] tamerMessage;
    public GameObject battleScreen;
    string sSymbol = "his", mSymbol = "him", eSymbol = "he", fSymbol = "he's", qSymbol = "boy",
        jSymbol = "a boy", oSymbol = "guy", ySymbol = "son",
        zSymbol = "he was", rSymbol = "he was", pSymbol = "brother",
        aSymbol = "himself";
    public bool partyExpShare = true;
    bool showNetMenuOnConnect;
    public float timerToResetAndFree;
    private float netEggSeekTimer;
    public Vector3 locationCache = Vector3.zero;
    public string illegalCharacters = "!@#$%^&";
    public string enterFeedbackEntry = "";
    public Sprite enterFeedbackBG;
    private bool loadingState;
    public Sprite[] loadingLaz;
    public GameObject loadingHani;
    public Sprite loadingBG;
    bool loadHoldPlayer;
    float loadTimer;
    public Texture2D scanline0;
    public bool showScanline;
    bool initialized;
    /// <summary>
    /// Call once the scene is loaded, since it looks up the object tagged "Global"; later calls
    /// that use global depend on this having run. Sets initialized once done.
    /// </summary>
    public void InitializeData() {  //Needs to be put in to start. Didn't have enough info on wake to
                                    //initialize the stuff I needed to.
        global = GameObject.FindGameObjectWithTag("Global");
        Application.targetFrameRate = 120;
        GetComponent<AudioSource>().Play();
        chosenStyle = myStyle640;
        // Font size follows the window width: a 1280-pixel-wide screen gives floor(1280 * 0.035) =
        // 44. The size is written into the shared GUISkin, so every user of myStyle640 sees the
        // change.
        chosenStyle.label.fontSize = Mathf.FloorToInt(Screen.width * 0.035f);
        GUI.color = Color.white;
        chosenStyle.label.alignment = TextAnchor.UpperLeft;
        GUI.color = Color.white;
        chosenStyle.label.alignment = TextAnchor.UpperLeft;
        // Thirteen slots for menu square coordinates and thirty for monster info lines; other code
        // that indexes these arrays must stay inside those bounds.
        menuSquareCoords = new float[13];
        monsterInfo = new string[30];
        initialized = true;
    }
    public int GetFontSize() {
        return chosenStyle.label.fontSize;
    }
    public float GetPlayTime() {
        return playTime;
    }
    public void SetPlayTime(float pT) {
        playTime = pT;
    }
    /// <summary>
    /// Keeps the farm box selector within 0 to 50 inclusive, so it can take 51 distinct values.
    /// </summary>
    public void IncrementBoxSelectorIndex() {
        if (farmBoxSelectorInd < 50) {
            farmBoxSelectorInd++;
        }
    }
    public void DecrementBoxSelectorIndex() {
        if (farmBoxSelectorInd > 0) {
            farmBoxSelectorInd--;
        }
    }
    /// <summary>
    /// Loads farm data for the currently selected box index.
    /// </summary>
    public void SetBoxSelectorBoxActive() {
        GetFarmInfo(farmBoxSelectorInd);
    }
    static Dictionary<string, int> fj;
    /// <summary>
    /// Ratio of a texture's pixel size to the 287x160 reference screen, so art can be scaled to any
    /// resolution. A 287-wide texture gives 1.0, a 143.5-wide one gives 0.5.
    /// </summary>
    public float GetDrawRatioWidth(Texture2D t) {
        return t.width / screenTruePixelWidth;
    }
    public float GetDrawRatioHeight(Texture2D t) {
        return t.height / screenTruePixelHeight;
    }
    /// <summary>
    /// Same ratio for a raw pixel count: 80 pixels of height gives 80 / 160 = 0.5.
    /// </summary>
    public float GetDrawRatioWidth(float i) {
        return i / screenTruePixelWidth;
    }
    public float GetDrawRatioHeight(float i) {
        return i / screenTruePixelHeight;
    }

    /// <summary>
    /// Pausing hides the message box and its speaker and background objects, and unpausing shows
    /// them all again. showMessage is simply the inverse of the pause flag, so unpausing always
    /// turns it back on.
    /// </summary>
    public void Pause(bool t) {
        paused = t;
        showMessage = !t;
        textBoxSpeakerBG.SetActive(!t);
        textBoxSpeaker.SetActive(!t);
        textBoxBG.SetActive(!t);
        textBox.SetActive(!t);
    }
    /// <summary>
    /// Opening a tooltip also starts a message with the given text. ind 0 picks the accept button
    /// icon and ind 1 the toggle button icon for the current controller; any other ind leaves the
    /// previous icon in place. controllerId must be a valid index into those sprite arrays.
    /// </summary>
    public void ShowToolTip(bool t, int ind, string message) {
        if (t) {
            showToolTip = t;
            toolTipPopupInd = 0;
            ShowMessage(message, true, string.Empty, false);
            switch (ind) {
                case 0:
                showToolTipSpr = acceptButtonSpr[controllerId];
                    break;
                case 1:
                    showToolTipSpr = togButtonSpr[controllerId];
                    break;
            }
        } else {
            showToolTip = t;
        }
    }
    public void ToggleButtonBindHide(bool t) {
        if (t) {
            toggleButtonBindTempHide = true;
        } else {
            toggleButtonBindTempHide = false;
        }
    }
    /// <summary>
    /// Opening the binder loads its labels from one dash-separated text entry and opens the Rewired
    /// control mapper. The button index of -1 means nothing is highlighted yet, and the longer menu
    /// delay keeps the press that opened it from being read as input. Closing saves the bindings
    /// through Rewired's user data store.
    /// </summary>
    public void ToggleButtonBind(bool t) {
        if (t) {
            toggleButtonBind = true;
            toggleButtonBindTempHide = false;
            buttonBindText = global.GetComponent<scriptNPCData>().KeyToText("?001042").Split(new string[1] { "-" }, System.StringSplitOptions.None);
            controllerMapper.GetComponent<Rewired.UI.ControlMapper.ControlMapper>().Open();
            curButtonIndex = -1;
            buttonWaitForEntry = false;
            menuDelayCount = 5;
        } else {
            toggleButtonBind = false;
            ReInput.userDataStore.Save();
        }
    }
    /// <summary>
    /// The egg HUD indicator's renderer follows the HUD visibility flag.
    /// </summary>
    public void ToggleHUD(bool t) {
        showHUDDisplay = t;
        eggHUDIndicator.GetComponent<SpriteRenderer>().enabled = t;
    }
    /// <summary>
    /// Shows or hides the minimap object. It is found by its "HUDMap" tag only while shown.
    /// </summary>
    public void ToggleHUDMap(bool t) {
        hudMap.SetActive(t);
    }
    /// <summary>
    /// The area banner fades out over four seconds, counted down in OnGUI.
    /// </summary>
    public void ToggleAreaIcon(string title, Texture2D icon) {
        areaTitleName = title;
        areaTitleCount = 4f;
        showAreaTitle = true;
    }
    /// <summary>
    /// Shows the "Working..." overlay for time seconds; Update hides it once the timer is below
    /// 0.2. With hold the player is halted as well.
    /// </summary>
    public void ToggleLoading(bool t, bool hold, float time) {
        loadingState = t;
        loadTimer = time;
        loadingHani.SetActive(t);
        if (t && hold) {
            player.GetComponent<scriptOWPlayer>().Halt();
        }
    }
    /// <summary>
    /// Party sprites and palettes are cached when the card opens so drawing does not have to look
    /// them up every frame. The party list comes from the global object, but the sprite and palette
    /// lookups use the scriptMonsters component on this object.
    /// </summary>
    public void ToggleTamerCard(bool t) {
        showTamerCard = t;
        if (t) {
            tamerCardCostumeInd = 0;
            tamerCardPalInd = 0;
            //get party status on card, just so we don't have to re-call this data sans monsters
            //on draw. Seems like a cleaner way to do the program
            int[] mIn = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            tamerCardMonsterSpr = new Sprite[mIn.Length];
            tamerCardMonsterPals = new Texture2D[mIn.Length];
            for (int i = 0; i < mIn.Length; i++) {
                tamerCardMonsterSpr[i] = GetComponent<scriptMonsters>().InstanceToSprite(mIn[i]);
                tamerCardMonsterPals[i] = GetComponent<scriptMonsters>().IndexToPalette(GetComponent<scriptMonsters>().InstanceToPaletteID(mIn[i]));
            }
        }
    }
    /// <summary>
    /// Entries in itemList set to -1 stand for money and get the money label in place of an item
    /// name. The quantity array is sized from itemList and the name array from itemQuan, so both
    /// inputs must be the same length. A passive find does not halt the player. The final
    /// assignment sets the menu delay to 0.3 in both cases, so the 2.5 set for a passive find never
    /// takes effect.
    /// </summary>
    public void ToggleItemFind(int[] itemList, int[] itemQuan, bool passive) {
        showItemFind = true;
        showItemFindQuantity = new int[itemList.Length];
        showItemFindName = new string[itemQuan.Length];
        showItemFindPassive = false;
        for (int i = 0; i < itemList.Length; i++) {
            if (itemList[i] != -1) {
                showItemFindName[i] = GetComponent<scriptInventory>().IndexToName(itemList[i]);
            } else {  //money
                showItemFindName[i] = global.GetComponent<scriptNPCData>().KeyToText("?000954");
            }
            showItemFindQuantity[i] = itemQuan[i];
        }
        if (passive) {
            showItemFindPassive = true;
            menuDelayCount = 2.5f;
        } else {
            player.GetComponent<scriptOWPlayer>().Halt();
        }
        menuDelayCount = 0.3f;
    }
    public void ToggleSpriteDisplay(Sprite spr, Sprite bgSpr) {
        showSpriteDialogue = true;
        showSpriteA = spr;
        showSpriteB = bgSpr;
        menuDelayCount = 0.3f;
    }
    /// <summary>
    /// receiveMon is a field array for the incoming monster: index 10 holds the sprite id, 11 the
    /// palette id as an integer, 13 the name and 1 the level as an integer. int.Parse throws if 11
    /// or 1 is not a number. selectedPartyMonster is a party slot, not an instance id; it is mapped
    /// through party[] to get the instance id. Slot 0 of each array is the outgoing monster and
    /// slot 1 the incoming one.
    /// </summary>
    public void ToggleTradeDisplay(int selectedPartyMonster, string[] receiveMon, string flagToSet) {
        showTradeMenu = true;
        showTradeMenuSprites = new Sprite[2];  //Fetch sprites of the input mons
        showTradeMenuSprites[0] = @global.GetComponent<scriptMonsters>().InstanceToSprite(@global.GetComponent<scriptMonsters>().party[selectedPartyMonster]);
        showTradeMenuSprites[1] = @global.GetComponent<scriptMonsters>().SpriteIDToSprite(receiveMon[10]);
        showTradeMenuPals = new Texture2D[2];  //Fetch pals of the input mons
        showTradeMenuPals[0] = @global.GetComponent<scriptMonsters>().IndexToPalette(@global.GetComponent<scriptMonsters>().InstanceToPaletteID(@global.GetComponent<scriptMonsters>().party[selectedPartyMonster]));
        showTradeMenuPals[1] = @global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(receiveMon[11]));
        showTradeMenuNames = new string[2];  //Fetch names of the input mons
        showTradeMenuNames[0] = @global.GetComponent<scriptMonsters>().InstanceToName(@global.GetComponent<scriptMonsters>().party[selectedPartyMonster]);
        showTradeMenuNames[1] = receiveMon[13];
        showTradeMenuLvls = new int[2];  //Fetch levels of the input mons
        showTradeMenuLvls[0] = @global.GetComponent<scriptMonsters>().InstanceToLvl(@global.GetComponent<scriptMonsters>().party[selectedPartyMonster]);
        showTradeMenuLvls[1] = int.Parse(receiveMon[1]);
        showTradeMenuSelectedMon = @global.GetComponent<scriptMonsters>().party[selectedPartyMonster];
        showTradeMenuReceiveExtract = receiveMon;
        showTradeMenuFlag = flagToSet;
        //Activate the dialogue
        string[] rep = new string[1] { @global.GetComponent<scriptNPCData>().KeyToText("?000746") };
        string[] can = new string[1] { @global.GetComponent<scriptNPCData>().KeyToText("?001111") };
        @global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(rep, can, 0);
        SetMessageIncomplete();
        menuDelayCount = 0.3f;
    }
    /// <summary>
    /// Each tutorial text is a single entry split on "|" into pages. The menu counters are reset so
    /// the menu always opens on the first page.
    /// </summary>
    public void ToggleTutorialMenu() {
        showTutorialMenu = true;
        //Grab text
        showTutorialTexts = @global.GetComponent<scriptNPCData>().KeyToText("?001050").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showTutorialTamingTxt = @global.GetComponent<scriptNPCData>().KeyToText("?001051").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showTutorialBattleTxt = @global.GetComponent<scriptNPCData>().KeyToText("?001052").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showTutorialSynergyTxt = @global.GetComponent<scriptNPCData>().KeyToText("?001053").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showTutorialBreedingTxt = @global.GetComponent<scriptNPCData>().KeyToText("?001054").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        menuCount = 0;
        subMenuCount = 0;
        tempCount = 0;
        menuDelayCount = 0.2f;
    }
    /// <summary>
    /// Each settings label set is one text entry split on "|": the five tab names, then the rows
    /// of each tab (4 general, 5 display, 2 sound, 5 difficulty, 3 randomiser), the five
    /// resolutions and the two words of each difficulty option. The menu opens on the tab row of
    /// the first tab.
    /// </summary>
    public void ToggleSettingsMenu() {
        showSettingsText0 = @global.GetComponent<scriptNPCData>().KeyToText("?001092").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsText1 = @global.GetComponent<scriptNPCData>().KeyToText("?001093").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsText2 = @global.GetComponent<scriptNPCData>().KeyToText("?001094").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsText3 = @global.GetComponent<scriptNPCData>().KeyToText("?001095").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsText4 = @global.GetComponent<scriptNPCData>().KeyToText("?001096").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsText5 = @global.GetComponent<scriptNPCData>().KeyToText("?001097").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsResolutions = @global.GetComponent<scriptNPCData>().KeyToText("?001098").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsAIMode = @global.GetComponent<scriptNPCData>().KeyToText("?001099").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsLossMode = @global.GetComponent<scriptNPCData>().KeyToText("?001104").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsHealingMode = @global.GetComponent<scriptNPCData>().KeyToText("?001105").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsLevelMode = @global.GetComponent<scriptNPCData>().KeyToText("?001106").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettingsFleeMode = @global.GetComponent<scriptNPCData>().KeyToText("?001107").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        showSettings = true;
        menuCount = 0;
        subMenuCount = 0;
        menuDelayCount = 0.2f;
    }
    public bool GetShowingSettings() {
        return showSettings;
    }
    /// <summary>
    /// The card texts are two "|" entries: the two options of an opened card, and the four
    /// dialogue lines (count label, holo label, open question, no-cards line). The holo count is
    /// the number of cards with a holo flag.
    /// </summary>
    public void ToggleCardCollection() {
        cardOptions = @global.GetComponent<scriptNPCData>().KeyToText("?001081").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        cardDialogue = @global.GetComponent<scriptNPCData>().KeyToText("?001082").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        cardHoloCount = 0;
        for (int i = 0; i < cardHolo.Length; i++) {
            if (cardHolo[i] > 0) {
                cardHoloCount++;
            }
        }
        showCardMenu = true;
        monSubMenu = false;
        monSubMenu2 = false;
        menuCount = 0;
        subMenuCount = 0;
        menuDelayCount = 0.3f;
        player.GetComponent<scriptOWPlayer>().Halt();
    }
    /// <summary>
    /// Opens the shop on its first phase (buy, sell, leave) with the items of this shop. Names,
    /// prices, store descriptions (text keys) and icons are cached by position, so subMenuCount
    /// indexes all of them.
    /// </summary>
    public void ToggleShopMenu(bool t, int[] items) {
        showShopMenu = t;
        if (t) {
            showShopMenuOpt0 = @global.GetComponent<scriptNPCData>().KeyToText("?000550").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            showShopMenuOpt1 = @global.GetComponent<scriptNPCData>().KeyToText("?000552").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            shopItemIndex = items;
            shopItemName = new string[items.Length];
            shopItemCost = new int[items.Length];
            shopItemDescrip = new string[items.Length];
            shopItemImageBuffer = new Sprite[items.Length];
            for (int i = 0; i < items.Length; i++) {
                shopItemName[i] = @global.GetComponent<scriptInventory>().IndexToName(items[i]);
                shopItemCost[i] = @global.GetComponent<scriptInventory>().IndexToCost(items[i]);
                shopItemDescrip[i] = @global.GetComponent<scriptNPCData>().KeyToText(@global.GetComponent<scriptInventory>().IndexToStoreDescription(items[i]));
                shopItemImageBuffer[i] = @global.GetComponent<scriptInventory>().IndexToSprite(items[i]);
            }
            shopPhase = 0;
            menuCount = 0;
            subMenuCount = 0;
            reactionId = 0;
            shopCoinOffset = 1;
            sellMode = false;
            giveMode = false;
            message = new string[1];
            messageIndex = 0;
            message[0] = shopItemDescrip[0];
            shopInventoryAmt = GetComponent<scriptInventory>().GetPackQuantity(items[0]);
            ShowMiscChoices(showShopMenuOpt0);
            menuDelayCount = 0.3f;
        }
    }
    /// <summary>
    /// Opens the breeding lounge. Its texts are four entries: the greeting, the five row labels
    /// (farm, breed, code, chromosome, leave), the six labels of the parent sub menu and the three
    /// labels of the take-back menu, each split on "|". All choice boxes belong to the lounge, as
    /// the return from the party list shows them all again. The two monster boxes show the
    /// breeding parents.
    /// </summary>
    public void ToggleMerylMenu(bool t) {
        showMerrylMenu = t;
        if (t) {
            showMerrylMenuOpt0 = @global.GetComponent<scriptNPCData>().KeyToText("?000569").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            showMerrylMenuOpt1 = @global.GetComponent<scriptNPCData>().KeyToText("?000572").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            showMerrylMenuOpt2 = @global.GetComponent<scriptNPCData>().KeyToText("?000575").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            message = new string[1];
            message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?000568");
            messageIndex = 0;
            showMerrylMenuNetEggIcon = false;
            showMerrylMenuHiTemp = false;
            netEggSeekTimer = 0;
            OpenLounge(@global.GetComponent<scriptMonsters>().GetBreedingMonsters());
        }
    }
    /// <summary>
    /// Opens the fusion lab. It works like the breeding lounge, with its own greeting and row
    /// labels (farm, fuse, code, chromosome, leave), and the monster boxes show the fusion slots.
    /// </summary>
    public void ToggleFusionMenu(bool t) {
        showFusionMenu = t;
        if (t) {
            showMerrylMenuOpt0 = @global.GetComponent<scriptNPCData>().KeyToText("?000577").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            message = new string[1];
            message[0] = @global.GetComponent<scriptNPCData>().KeyToText("?000576");
            messageIndex = 0;
            OpenLounge(@global.GetComponent<scriptMonsters>().GetFusionMonsters());
        }
    }
    /// <summary>
    /// The row buttons are the misc choice boxes; the text box background holds them with its
    /// own sprite hidden, as the collapse in Update expects. Every box is switched on, as the
    /// cursor code recolours all of them; boxes past the labels stay blank.
    /// </summary>
    void ShowMiscChoices(string[] labels) {
        textBoxBG.SetActive(true);
        textBoxBG.GetComponent<SpriteRenderer>().enabled = false;
        for (int a = 0; a < textBoxMiscChoices.Length; a++) {
            textBoxMiscChoices[a].SetActive(true);
            textBoxMiscChoices[a].GetComponent<TextMeshPro>().SetText(string.Empty);
            if (a < labels.Length) {
                textBoxMiscChoices[a].GetComponent<TextMeshPro>().SetText(labels[a]);
            }
            textBoxMiscChoices[a].GetComponentInChildren<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        textBoxMiscChoices[0].GetComponentInChildren<SpriteRenderer>().color = Color.white;
    }
    /// <summary>
    /// What the breeding lounge and the fusion lab share on opening: menu state reset, the row
    /// labels from showMerrylMenuOpt0 and the two parent boxes.
    /// </summary>
    void OpenLounge(int[] parents) {
        menuCount = 0;
        subMenuCount = 0;
        reactionId = 0;
        monSubMenu = false;
        monSubMenu2 = false;
        monSubMenu3 = false;
        monSubMenu4 = false;
        waitForFusion = false;
        alreadyFused = false;
        waitOnPartyMonsterSelect = false;
        canHiTemp = false;
        selectedChromosome = -1;
        ShowMiscChoices(showMerrylMenuOpt0);
        miscMonsterBoxes[0].transform.parent.gameObject.SetActive(true);
        for (int a = 0; a < 2; a++) {
            miscMonsterBoxes[a].SetActive(true);
            miscMonsterBoxes[a].GetComponent<scriptFarmButton>().SetMonster(parents[a]);
        }
        miscMonsterBoxes[0].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[0];
        miscMonsterBoxes[1].GetComponent<SpriteRenderer>().sprite = miscMonsterBoxesSprites[2];
        menuDelayCount = 0.3f;
    }
    /// <summary>
    /// Opens the island builder on its first option list. The four lists are "|" entries: the
    /// main options (build, rebuild, load, leave), the builder options (shape, palette, back), the
    /// three shapes plus a closing entry that is not drawn, and the four palettes.
    /// </summary>
    public void ToggleMiniPelago(bool t) {
        showIslandMenu = t;
        if (t) {
            islandOpts0 = @global.GetComponent<scriptNPCData>().KeyToText("?000578").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            islandOpts1 = @global.GetComponent<scriptNPCData>().KeyToText("?000579").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            islandOpts2 = @global.GetComponent<scriptNPCData>().KeyToText("?000580").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            islandOpts3 = @global.GetComponent<scriptNPCData>().KeyToText("?000583").Split(new string[1] { "|" }, System.StringSplitOptions.None);
            playerHasIsland = worldLoader.GetComponent<scriptWorldLoader>().GetPlayerIsland() != -1;
            islandSubMenu = 0;
            islandShapeIndex = 0;
            islandPalIndex = 0;
            menuCount = 0;
            menuDelayCount = 0.3f;
            player.GetComponent<scriptOWPlayer>().Halt();
        }
    }
    /// <summary>
    /// Shows the flight map and its cursor, and points the camera at the map. The cursor's
    /// TurnOn halts the player and shows the unlocked points; raptor lets it reach the southern
    /// points. Closing puts the camera back on the player and lifts the fade the cursor started.
    /// </summary>
    public void ToggleFlight(bool t, bool raptor) {
        flightMap.SetActive(t);
        flightMapPointer.SetActive(t);
        if (t) {
            GetComponent<scriptScreenEffects>().CameraJump(flightMap.transform.position);
            flightMapPointer.GetComponent<scriptMapStorkLift>().TurnOn();
            flightMapPointer.GetComponent<scriptMapStorkLift>().SetRaptor(raptor);
        } else {
            GetComponent<scriptScreenEffects>().CameraReset();
            GetComponent<scriptScreenEffects>().FadeFromBlack();
        }
    }
    /// <summary>
    /// The notebook's big map is the flight map in pointer mode: it only shows the player's place,
    /// and cancel closes it along with the notebook.
    /// </summary>
    public void ToggleBigMap(bool t) {
        ToggleFlight(t, false);
        if (t) {
            flightMapPointer.GetComponent<scriptMapStorkLift>().SetPointer(true);
        }
    }
    /// <summary>
    /// retrn swaps the sub-menu options for the select-and-return set. When an item id is given
    /// (not -1), the first option is replaced with the item-use label. Because partyUseOptions
    /// refers to the same array as whichever option set it points at, that replacement also changes
    /// the stored option set. The player is halted while the menu is open.
    /// </summary>
    public void TogglePartySelect(bool retrn, bool mD, int it = -1) {
        GetPartyInfo();
        monSubMenu = false;
        monsterDied = mD;
        showPartyMonsterSelect = true;
        showPartyMonsterSelectReturn = false;
        menuCount = 0;
        // menuCount was just set to 0, so this offset always comes out as 0 here.
        selectOffset = Screen.width * 0.27f * menuCount;
        showPartyMonsterSelectValue = -1;
        showPartyMonsterSelectReturn = retrn;
        showPartyMonsterSelectItem = it;
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        monSubMenuOpt = global.GetComponent<scriptNPCData>().KeyToText("?001021").Split(new string[1] { "|" }, System.StringSplitOptions.None);
        partyUseOptions = monSubMenuOpt;
        if (showPartyMonsterSelectReturn) {
            partyUseOptions = monSubMenuOptRet;
        }
        if (it != -1) {
            partyUseOptions[0] = global.GetComponent<scriptNPCData>().KeyToText("?000557").Split(new string[1] { "|" }, System.StringSplitOptions.None)[0];
        }
        menuDelayCount = 0.7f;
        player.GetComponent<scriptOWPlayer>().Halt();
    }
    /// <summary>
    /// The party slot picked in return mode: -1 while still choosing, -9 when the player backed
    /// out. The value stays until the party menu is opened again.
    /// </summary>
    public int GetPartySelect() {
        return showPartyMonsterSelectValue;
    }
    /// <summary>
    /// Closes the party, info, inventory and field menus and clears their cursors. The picked
    /// party slot is kept for the caller waiting on GetPartySelect, and the lounge, shop and card
    /// menus stay as they are, so a pick made for them returns to them. The short delay keeps the
    /// press that closed the party menu from also acting on the menu below.
    /// </summary>
    public void Reset() {
        showPartyMonsterSelect = false;
        showPartyMonsterSelectReturn = false;
        showPartyMonsterSelectItem = -1;
        monsterDied = false;
        monInfoMenu = false;
        monInfoSubMenu = false;
        showInventory = false;
        showInventoryClosing = false;
        showOWMenu = false;
        closing = false;
        menuCount = 0;
        subMenuCount = 0;
        subMenuCount2 = 0;
        menuDelayCount = 0.3f;
    }
    /// <summary>
    /// The achievement text is prefixed with a localized header, and the display's phase and timer
    /// restart from zero each time this is called, even if one is already showing.
    /// </summary>
    public void ToggleAchievementDisplay(string text) {
        Debug.Log("Trigginering achievement");
        showAchievementDisplayString = global.GetComponent<scriptNPCData>().KeyToText("?000716") + text;
        showAchievementDisplay = true;
        achievementPhase = 0;
        achievementDisplayTimer = 0;
    }
}
