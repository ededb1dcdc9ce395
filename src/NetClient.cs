/*
 * Connects the player to a master server through UNet's NetworkClient and runs online battles and
 * one-to-one monster trades from one menu. Toggle opens or closes the menu, SetMenuMode picks the
 * top-level, battle or trade screen, Update reads input and advances each screen's state, and
 * OnGUI draws what the shared fields describe. SetupConnection builds a fresh client and registers
 * one handler per incoming message id; the handlers and the Send calls exchange profiles, tamer
 * lists, challenges, battle syncs, thanks, prizes and trade offers. Monsters travel as string
 * fields joined with '=' or '|', and tamerId, connectedTamerId and the trade ids tie each exchange
 * to one peer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetClient : MonoBehaviour
{
    /// <summary>
    /// Created anew by InitMasterConnection each time battle or trade mode is entered. IsConnected
    /// treats null as not connected, while the Send paths expect the client to exist already.
    /// </summary>
    private NetworkClient client;

	/// <summary>
	/// Message ids shared with the server. Each Send uses one of these, and InitMasterConnection
	/// registers a handler for those this client receives, so both ends must use the same numbers.
	/// UNet keeps the low ids for its own messages, which is why these sit far above them.
	/// </summary>
	const short msgInitialConnection = 1050;
	const short msgTamerList = 1051;
	const short msgTamerProfile = 1052;
	const short msgRequestForTamerProfile = 1053;
	const short msgRequestTamerListing = 1054;
	const short msgRequestTamerConnection = 1055;
	const short msgTamerRequestResponse = 1056;
	const short msgPreBattleSync = 1057;
	const short msgBattleSync = 1058;
	const short msgThanks = 1059;
	const short msgLoss = 1060;
	const short msgDisconnectRequest = 1061;
	const short msgTradeProfile = 1062;
	const short msgTradeRequest = 1063;
	const short msgTradeAgree = 1064;
	const short msgTradeCancel = 1065;
	const short msgTradeConfirmReceived = 1066;
	const short msgNetEggSend = 1067;
	const short msgNetEggRequest = 1068;

	/// <summary>
	/// True from the moment a challenge is accepted, on either side, until SendBattleLoss or
	/// BattleWin. While it is true, Update counts lastSync toward the 120-second timeout.
	/// </summary>
	bool netBattle = false;

	public string MasterServerIP = "localhost";
	int MasterServerPort = 45555;

	private string netMsg = "Not yet connected";

	private int mode = 0;

	GameObject player;
	GameObject global;

	/// <summary>
	/// Tamer ids of the other listed players, in the order LoadTamerList builds. The grid cursor
	/// menuPos1 and RequestTamerConnection use the index into this array, not the id. This array is
	/// trimmed to the real count, while the parallel arrays below keep the length of the server's
	/// list.
	/// </summary>
	public int[] clients = new int[0];
	/// <summary>
	/// Peer of the current battle. It is set when this player challenges (RequestTamerConnection)
	/// or is challenged (ProcessTamerRequest), and every response, sync, thanks and loss message is
	/// addressed to it.
	/// </summary>
	private int connectedTamerId;
	/// <summary>
	/// Parallel to clients: entry i of each of these arrays describes clients[i].
	/// </summary>
	private string[] playerName = new string[0];

	private int[] playerPalID = new int[0];
	private int[] playerSpriteID = new int[0];

	private string[] playerSlogan = new string[0];
	private double[] playerWeight = new double[0];
	private int[] opponentPrizeValue = new int[0];

	private string clientVersion = string.Empty;

	public Texture2D[] playerPalette;
	public Sprite[] playerSprite;

	public Material monsterInfoMat;
	public Material playerMat;

	public GUISkin myStyle640;
	private GUISkin chosenStyle;

	private int menuMode = 0;
	public bool menuEntered = false;

	public Sprite onlineBG;
	public Sprite green;
	public Sprite red;
	public Sprite battlePrompt;
	public Sprite buttonBackdrop;

	public Texture2D black;
	public Texture2D tradePanel;
	public Texture2D[] lazIndicator;

	public Texture2D sprAccept;
	public Texture2D sprCancel;

	public Sprite buttonSpr;

	public GameObject battleMenu;
	public GameObject[] tamerButtons;
	public GameObject tradeMenu;
	public GameObject[] tradeMonsterSlots;
	public GameObject[] miscMenuButtons;
	public GameObject miscMenuButtonsModal;
	public GameObject textArea;
	public Sprite[] tamerFullBodies;
	public Sprite[] buttonSprites;
	public Sprite[] tradeMenuBG;
	/// <summary>
	/// Sub-state within a menu mode. In battle mode: 0 lobby buttons, 1 tamer grid, 2
	/// Challenge/Prize popup, 3 confirm, 4 typed id entry, -1 while the party picker is open. In
	/// trade mode: 0 buttons, 4 id entry, 5 waiting on the accept-trade dialogue.
	/// </summary>
	private int menuDepth = 0;
	/// <summary>
	/// Seconds left before input is read again. Every mode switch sets it, so the key press that
	/// caused the switch is not read a second time. Update counts it down only while the menu is
	/// open and no message is playing.
	/// </summary>
	private float menuDelay = 0;
	/// <summary>
	/// menuPos is the highlighted button of miscMenuButtons (0 to 4). menuPos1 is the cell in the
	/// tamer grid, menuPos2 the row of the Challenge/Prize popup, and menuPos3 is reset along with
	/// the others.
	/// </summary>
	int menuPos = 0, menuPos2 = 0, menuPos3 = 0;
	/// <summary>
	/// Inclusive range that menuPos may move within in trade mode. Update's up and down handlers
	/// clamp to it, so only the visible buttons can be reached. For example, once an offer is
	/// picked the range is 3 to 4.
	/// </summary>
	int tradingMenuPosLowerBound = 0, tradingMenuPosUpperBound = 1;

  /// <summary>
  /// Rate limit for outgoing battle messages. It drops every frame; SendPreBattle and
  /// SendBattleUpdate send only while it is below zero and then reset it to 0.3, so each sends at
  /// most once every 0.3 seconds.
  /// </summary>
  float netCount = 1;
  /// <summary>
  /// Trade-mode tick. Update runs its periodic trade work when this falls below zero and then
  /// resets it to 1, so resends and timeout checks happen once a second.
  /// </summary>
  float netTimer = 0;

	public bool showBattleStartPrompt = false;
	public bool showBattleRequestPrompt = false;

	/// <summary>
	/// Tamer id of whoever last challenged this player. Both challenge prompts in OnGUI look this
	/// id up in clients to find the row to draw. If the id is not in the list yet, only the
	/// backdrop appears.
	/// </summary>
	public int tamerBuffer = 0;
	/// <summary>
	/// This client's id as given by the server, or -1 when unregistered. Battle mode gets it from
	/// the profile request (SupplyTamerProfile) and trade mode from LoadProfile. Most menus choose
	/// which buttons to show by whether it is -1. Leaving a mode, finishing a battle or finishing a
	/// trade sets it back to -1.
	/// </summary>
	private int tamerId = -1;
	private bool registered = false;

	public bool connected = false;

	bool waitOnPartyMonSelect = false;

	bool tamerSelecting = false;

	/// <summary>
	/// Prize monster fields for each listed tamer: one row per clients index and up to 26 columns,
	/// split from the '='-joined string in each list entry.
	/// </summary>
	string[,] opponentPrize;
	public string[] curNetEgg = new string[0];
	/// <summary>
	/// Set after the first egg offer is sent. While it is true, the parameterless SendNetEgg sends
	/// nothing.
	/// </summary>
	bool netEggOffered = false;

	bool beingChallenged = false;

	float disconnectTimer =-1;

	bool toggled = false;

	int optionMode = 0;

	int menuPos1 = 0;

	bool battleWon;
	double tamerWeight = 0;

	/// <summary>
	/// Seconds since the last BattleSync arrived during a net battle. Update abandons the battle
	/// after 120 seconds, but only if the battle screen is in menuState 10 or 11.
	/// </summary>
	float lastSync = 0;

	/// <summary>
	/// Asks Update to finish a net battle. Once no BattleScreen object exists, Update disconnects,
	/// returns any staked prize monster, saves, lets the player move and clears this flag.
	/// </summary>
	public bool disconnectAfterBattleEnd;

	string[] menuOpts;

	/// <summary>
	/// tradeTamerIDDestination is the locked trade partner, or -1 for none. The Temp value is the
	/// id this player is asking or being asked by, held until the handshake completes.
	/// </summary>
	int tradeTamerIDDestination = -1;
	int tradeTamerIDDestinationTemp = -1;

	/// <summary>
	/// Field arrays of the offer this player sends and the offer the partner sent; an empty array
	/// means no offer. OnGUI reads fields 2 to 7, 10, 11, 13 and 16 of each.
	/// </summary>
	string[] tradeMonSend = new string[0];
	string[] tradeMonReceive = new string[0];

  /// <summary>
  /// Move names decoded from field 9 of each offer by BufferTradeMonMoves, at three characters per
  /// move.
  /// </summary>
  string[] tradeMonSendMoves = new string[0];
  string[] tradeMonReceiveMoves = new string[0];

	float tradeSearchTimer = 0;
	/// <summary>
	/// Instance id of the party monster offered for trade. It is removed from the party and the
	/// list only when the partner's receipt confirmation arrives.
	/// </summary>
	int tradingMonId = -1;
	Vector3 oldMenuPos = Vector3.zero;
	/// <summary>
	/// tradeAccept means this player pressed agree. PerformTrade hands over the received monster
	/// only while it is true, and Update resends the agreement every second until PerformTrade or
	/// the receipt handler clears it.
	/// </summary>
	bool tradeAccept = false, tradeReject = false, tradeComplete = false;

	bool showTradeStats = false;

	/// <summary>
	/// Seconds before a silent partner is dropped. It is reset to 300 by each request from the
	/// partner and by an accepted handshake, drops every frame, and Update checks it once a second.
	/// </summary>
	float tradeTamerConnectionTimer =0;

  public Sprite dialogueBGSprite;
   public bool showDiaBG;

   /// <summary>
   /// Set after a finished trade. Update re-enables the button modal and its parent as soon as it
   /// finds either one hidden, then clears this flag.
   /// </summary>
   bool watchForMenuDisable;

   /// <summary>
   /// RequestTrade and ReceiveTradeRequest do nothing while this is true; SetMenuMode(2) clears it.
   /// </summary>
   bool finalPhase = false;

   /// <summary>
   /// Guards against adding the partner's monster twice. PerformTrade and
   /// ReceiveTradeReceiptConfirmed can both add it, and whichever runs first sets this flag.
   /// SetMenuMode(2) clears it for the next trade.
   /// </summary>
   bool alreadyReceived = false;

  /// <summary>
  /// Font size grows in whole steps of 25 because Screen.width / 400 is integer division. A width
  /// of 1280 gives 3 * 25 = 75, a width of 640 gives 25, and a width below 400 gives 0. chosenStyle
  /// refers to the myStyle640 skin itself, so the change applies wherever that skin is used.
  /// </summary>
  private void Start()
  {
    chosenStyle = myStyle640;
    chosenStyle.label.fontSize = Mathf.FloorToInt((Screen.width / 400) * 25);
    Debug.Log("setting font to 640");
    GUI.color = Color.white;
    chosenStyle.label.alignment = TextAnchor.UpperLeft;
    // global is this same object, so later calls through global.GetComponent and this.GetComponent
    // reach the same components.
    global = this.gameObject;
  }

  /// <summary>
  /// Opens the online menu (t true) or closes it. Opening labels and shows the top-level buttons
  /// and moves the modal to the centre. Closing hides everything and hands control back to the
  /// overworld menu and day-night cycle. Unless keepCons is set, closing also disconnects, returns
  /// a staked prize monster to the collection and forgets the tamer id. StartBattle passes keepCons
  /// true so the connection survives into the battle.
  /// </summary>
  public void Toggle(bool t, bool keepCons = false)
  {
    toggled = t;
    menuMode = 0;
    menuEntered = t;
    menuPos = 0;
    menuDelay = 0.05f;
    // Stays empty when closing, so the loop at the end runs only when opening. It labels one
    // button per '-'-separated text and highlights only the first.
    string[] choiceStrings = new string[0];
    battleMenu.SetActive(false);
    disconnectAfterBattleEnd = false;
    if (t == true)
    {
      choiceStrings = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001028").Split('-');
      clientVersion = this.gameObject.GetComponent<scriptUIHandler>().game_version;
      miscMenuButtonsModal.SetActive(t);
      miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
      // The position is saved here and put back on close, so open and close calls must come in
      // pairs.
      oldMenuPos = miscMenuButtonsModal.transform.localPosition;
      miscMenuButtonsModal.transform.localPosition = new Vector3(0,-0.2f,0);
      miscMenuButtonsModal.transform.parent.GetComponent<SpriteRenderer>().enabled = false;
    }
    else
    {
      miscMenuButtonsModal.SetActive(false);
      miscMenuButtonsModal.transform.parent.gameObject.GetComponent<SpriteRenderer>().enabled = true;
      miscMenuButtonsModal.transform.parent.gameObject.SetActive(false);


      miscMenuButtonsModal.transform.localPosition = oldMenuPos;
      miscMenuButtons[0].SetActive(false);
      miscMenuButtons[1].SetActive(false);
      miscMenuButtons[2].SetActive(false);
      miscMenuButtons[3].SetActive(false);
      miscMenuButtons[4].SetActive(false);
      this.gameObject.GetComponent<scriptUIHandler>().ToggleOWMenu();
      this.GetComponent<scriptDayNightCycle>().MakeActive();
      if (keepCons == false)
      {
        if (IsConnected())
        {
          client.Disconnect();
        }
        if (prizeMonster != null)
        {
          global.GetComponent<scriptMonsters>().AddMonsterExtract(prizeMonster, true);
          prizeMonster = null;
        }
        tamerId = -1;
      }
      menuEntered = false;
    }
    for (int i = 0; i < choiceStrings.Length; i++)
    {
      miscMenuButtons[i].SetActive(t);
      if (t == true)
      {
        miscMenuButtons[i].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[i]);
        if (i > 0)
        {
          Color ntrans = new Color(0.7f, 0.7f, 0.7f, 1);
          miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = ntrans;
        }
        else
        {
          miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
        }
      }
    }
  }

	/// <summary>
	/// Switches screens: 0 is the top-level choice, 1 the battle lobby and 2 the trade lobby. Every
	/// switch resets all three cursors and sets a 0.1-second input delay. Mode 0 also forgets the
	/// tamer id and returns any staked prize monster. Modes 1 and 2 label all five buttons and show
	/// either the pre-registration buttons or, when tamerId is set, the later buttons with the
	/// cursor on 2.
	/// </summary>
	private void SetMenuMode(int v)
	{
		menuMode = v;
		menuPos = 0;
    menuPos2 = 0;
    menuPos3 = 0;
		menuDelay = 0.1f;
		switch (menuMode)
		{
      case 0:
        battleMenu.SetActive(false);
        tamerId = -1;
        miscMenuButtonsModal.transform.localPosition = new Vector3(-0.95f,-0.2f,0);
        menuOpts = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001028").Split('-');
        for (int i=0;i<miscMenuButtons.Length;i++)
        {
          miscMenuButtons[i].SetActive(true);
          if (menuOpts.Length > i)
          {
            miscMenuButtons[i].GetComponent<TMPro.TextMeshPro>().SetText(menuOpts[i]);
          }
					if (i > 0)
					{
						Color ntrans = new Color(0.7f, 0.7f, 0.7f, 1);
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = ntrans;
					}
					else
					{
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
					}
				}
        // The top level uses only buttons 0 to 3; in Update, button 3 closes the menu.
        miscMenuButtons[4].SetActive(false);
        if (prizeMonster != null)
        {
          this.gameObject.GetComponent<scriptMonsters>().AddMonsterExtract(prizeMonster, true);
          prizeMonster = null;
        }
        break;
      case 1:
				battleMenu.SetActive(true);
				menuPos = 0;
				// The text must split into at least five '-'-separated labels, because each of the
				// five buttons is indexed directly.
				string[] choiceStrings = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001029").Split('-');

				miscMenuButtons[0].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[0]);
				miscMenuButtons[1].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[1]);
				miscMenuButtons[2].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[2]);
				miscMenuButtons[3].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[3]);
				miscMenuButtons[4].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings[4]);
				miscMenuButtonsModal.transform.localPosition = new Vector3(-0.95f, -0.2f, 0);

				for (int j = 0; j < tamerButtons.Length; j++)
				{
					tamerButtons[j].GetComponent<UnityEngine.SpriteRenderer>().sprite = buttonSprites[0];
				}

				// Before registration only button 0 (register) and button 1 (stake a prize) are
				// reachable. After registration, buttons 2 to 4 are shown: challenge, refresh the
				// list and challenge by typed id.
				if (tamerId == -1)
				{
					miscMenuButtons[0].SetActive(true);
					miscMenuButtons[1].SetActive(true);
					miscMenuButtons[2].SetActive(false);
					miscMenuButtons[3].SetActive(false);
					miscMenuButtons[4].SetActive(false);
					menuPos = 0;
				}
				else
				{
					miscMenuButtons[0].SetActive(false);
					miscMenuButtons[1].SetActive(false);
					miscMenuButtons[2].SetActive(true);
					miscMenuButtons[3].SetActive(true);
					miscMenuButtons[4].SetActive(true);
					menuPos = 2;
				}

				for (int i = 0; i < miscMenuButtons.Length; i++)
				{
					if (i == menuPos)
					{
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
					}
					else
					{
						Color ntrans = new Color(0.7f, 0.7f, 0.7f, 1);
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = ntrans;
					}
				}
				menuDepth = 0;
        break;
      case 2:
        menuPos = 0;
        finalPhase = false;
        alreadyReceived = false;
        tradeAccept = false;
        // Trade state starts over: the handshake flags are cleared and the cursor range is pinned
        // to button 0.
        tradingMenuPosLowerBound = 0;
        tradingMenuPosUpperBound = 0;
				string[] choiceStrings2 = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001102").Split('-');

				miscMenuButtons[0].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings2[0]);
				miscMenuButtons[1].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings2[1]);
				miscMenuButtons[2].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings2[2]);
				miscMenuButtons[3].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings2[3]);
				miscMenuButtons[4].GetComponent<TMPro.TextMeshPro>().SetText(choiceStrings2[4]);
				miscMenuButtonsModal.transform.localPosition = new Vector3(-0.95f, -0.2f, 0);

        // Unregistered, only button 0 (register as a trader) is shown. Registered, buttons 1 to 4
        // are shown with the cursor on 2.
        if (tamerId == -1)
        {
          miscMenuButtons[0].SetActive(true);
          miscMenuButtons[1].SetActive(false);
          miscMenuButtons[2].SetActive(false);
          miscMenuButtons[3].SetActive(false);
          miscMenuButtons[4].SetActive(false);
          menuPos = 0;
        }
        else
        {
          miscMenuButtons[0].SetActive(false);
          miscMenuButtons[1].SetActive(true);
          miscMenuButtons[2].SetActive(true);
          miscMenuButtons[3].SetActive(true);
          miscMenuButtons[4].SetActive(true);
          menuPos = 2;
        }

				for (int i = 0; i < miscMenuButtons.Length; i++)
				{
					if (i == menuPos)
					{
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
					}
					else
					{
						Color ntrans = new Color(0.7f, 0.7f, 0.7f, 1);
						miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>().color = ntrans;
					}
				}
				menuDepth = 0;
        break;

		}
	}

	/// <summary>
	/// Answers the server's profile request, which is also how this client learns its tamer id. The
	/// profile carries a name built from the player name, '-' and the id, the outfit palette and
	/// sprite, any staked prize, each party monster's fields joined with '|', and the party's
	/// average cost. Example: costs 100, 120 and 30 sum to 250, and the integer division 250 / 3
	/// gives a weight of 83. The division requires a non-empty party.
	/// </summary>
	private void SupplyTamerProfile(NetworkMessage m)
	{
		netMsg = "Sending over Tamer Profile...";
		Debug.Log("Sending over Tamer Profile...");
		RequestForTamerProfile rT = m.ReadMessage<RequestForTamerProfile>();
		tamerId = rT.tamerId;
		TamerProfile profile = new TamerProfile();
		profile.tamerId = tamerId;
		profile.name = this.GetComponent<scriptUIHandler>().playerName+"-"+tamerId.ToString();
		profile.paletteId = player.GetComponent<scriptOWPlayer>().GetOutfit()[0];
		profile.spriteId = player.GetComponent<scriptOWPlayer>().GetOutfit()[1];
		if (prizeMonster != null)
		{
			profile.prizeMonster = MonsterExtractToJoin(prizeMonster);
		}
		
		int[] tamer = global.GetComponent<scriptMonsters>().GetPartyMonsters();
    int sumCost = 0;
		string[] thisTamer = new string[tamer.Length];
		for (int i = 0; i < tamer.Length; i++)
		{
			thisTamer[i] = string.Join("|", global.GetComponent<scriptMonsters>().GetMonsterExtract(tamer[i]));
      sumCost += this.GetComponent<scriptMonsters>().ExtractToCost(global.GetComponent<scriptMonsters>().GetMonsterExtract(tamer[i]));
		}
		profile.party = thisTamer;
		profile.weight = Mathf.FloorToInt(sumCost / tamer.Length);
		// tamerWeight keeps the sum, not the average; SortTamersByChallengeLevels measures each
		// listed weight against this value.
		tamerWeight = sumCost;
		client.Send(msgTamerProfile, profile);
	}

	/// <summary>
	/// Asks the server for the current list; the answer arrives in LoadTamerList. The request uses
	/// the empty InitialConnection message as its body.
	/// </summary>
	private void GrabTamerList()
	{
		client.Send(msgRequestTamerListing, new InitialConnection());
		netMsg = "Requesting Tamer List";
	}

	/// <summary>
	/// Empties every per-tamer array so a new list never mixes with the old one. opponentPrize
	/// keeps its 26-column width.
	/// </summary>
	private void ResetArrays()
	{
		clients = new int[0];
		playerName = new string[0];
		playerPalID = new int[0];
		playerSpriteID = new int[0];
		playerSlogan = new string[0];
    playerWeight = new double[0];
    opponentPrize = new string[0, 26];
    opponentPrizeValue = new int[0];
	}

  /// <summary>
  /// Rebuilds the list in the order of a SortedDictionary keyed by each tamer id's text. Entries
  /// therefore come out in string order of the id ("10" before "9"), and the weight distance stored
  /// as the value does not affect the order. An id that appears twice makes Add throw. For each
  /// key, the inner loop scans the input from the end and copies the matching entry's eight
  /// parallel fields into slot ind.
  /// </summary>
  ClientList SortTamersByChallengeLevels(ClientList cl)
  {
    ClientList newList = new ClientList();
    SortedDictionary<string,double> sortedTamerList = new SortedDictionary<string,double>();
    for (int i=0;i<cl.name.Length;i++)
    {
      Debug.Log("adding to dictionary: " + cl.name[i]);
      sortedTamerList.Add(cl.tamerId[i].ToString(),Mathf.Abs((float)(cl.weight[i]-tamerWeight)));
    }
    Debug.Log("Dict length:" + sortedTamerList.Keys.Count.ToString());
    int dictLen = sortedTamerList.Keys.Count;
    newList.connectionId = new int[dictLen];
    newList.tamerId = new int[dictLen];
    newList.name = new string[dictLen];
    newList.spriteID = new int[dictLen];
    newList.paletteID = new int[dictLen];
    newList.slogan = new string[dictLen];
    newList.weight = new double[dictLen];
    newList.prizeMonster = new string[dictLen];
    int ind = 0;
    foreach (var pair in sortedTamerList)
    {
      for (int i=dictLen;i>0;i--)
      {
        Debug.Log("checking against key:" + pair.Key);
        if (cl.tamerId.Length > 0 && i > -1)
        {
          Debug.Log("checking against tamer:" + cl.tamerId[i-1]);
          if (cl.tamerId[i-1].ToString() == pair.Key)
          {
            Debug.Log("Key match");
            newList.connectionId[ind] = cl.connectionId[i-1];
            newList.tamerId[ind] = cl.tamerId[i-1];
            newList.name[ind] = cl.name[i-1];
            newList.spriteID[ind] = cl.spriteID[i-1];
            newList.paletteID[ind] = cl.paletteID[i-1];
            newList.slogan[ind] = cl.slogan[i-1];
            newList.weight[ind] = cl.weight[i-1];
            newList.prizeMonster[ind] = cl.prizeMonster[i - 1];
          }
        }

      }
      ind++;
    }
    return newList;
  }

	/// <summary>
	/// Handler for the tamer list. After sorting, it copies each entry except this client's own id
	/// into the parallel arrays, packing them from index 0. clients is then trimmed to the number
	/// copied, while the other arrays keep the full length. SetupTamerBodies then paints the grid
	/// buttons from the result.
	/// </summary>
	private void LoadTamerList(NetworkMessage m)
	{
		netMsg = "Loading Tamer Profiles...";
		ResetArrays();
		ClientList cl = m.ReadMessage<ClientList>();
		Debug.Log("# of clients:" + cl.name.Length);
    ClientList sortedClients = SortTamersByChallengeLevels(cl);
		if (sortedClients.tamerId.Length > 0)
		{
			clients = new int[sortedClients.tamerId.Length];
			playerName = new string[sortedClients.tamerId.Length];
			playerPalID = new int[sortedClients.tamerId.Length];
			playerSpriteID = new int[sortedClients.tamerId.Length];
			playerSlogan = new string[sortedClients.tamerId.Length];
      playerWeight = new double[sortedClients.tamerId.Length];
      opponentPrize = new string[sortedClients.tamerId.Length, 26];
      opponentPrizeValue = new int[sortedClients.tamerId.Length];
      int ind = 0;
      for (int i = 0; i < sortedClients.tamerId.Length; i++)
			{
				if (sortedClients.tamerId[i] != tamerId)
				{
					Debug.Log("Cycle:" + sortedClients.tamerId[i].ToString() + " "+sortedClients.name[i].ToString());
					clients[ind] = sortedClients.tamerId[i];
					playerName[ind] = sortedClients.name[i];
					playerSpriteID[ind] = sortedClients.spriteID[i];
					playerPalID[ind] = sortedClients.paletteID[i];
					playerSpriteID[ind] = sortedClients.spriteID[i];
					playerSlogan[ind] = sortedClients.slogan[i];
          playerWeight[ind] = sortedClients.weight[i];
          // A prize arrives as fields joined by '=' with a trailing '=', so Split yields one extra
          // empty field: "a=b=" becomes a, b and an empty string. The stored value is the cost of
          // the whole split array and is the same on every pass of the loop.
          if (sortedClients.prizeMonster[i]!=null && sortedClients.prizeMonster[i].Length > 0)
          {
            string[] p = sortedClients.prizeMonster[i].Split('=');
            if (p != null)
            {
              for (int j = 0; j < p.Length; j++)
              {
                opponentPrize[ind, j] = p[j];
                opponentPrizeValue[ind] = this.GetComponent<scriptMonsters>().ExtractToCost(p);
              }
            }
          }
					ind++;
				}
			}
			System.Array.Resize(ref clients, ind);
		}
		SetupTamerBodies();
		mode = 1;
	}

	/// <summary>
	/// Gives each grid button whose index is within clients the sprite, palette and id of the
	/// listed tamer at that index. Buttons past the end of the list keep whatever they showed
	/// before.
	/// </summary>
	private void SetupTamerBodies()
	{
		if (clients.Length > 0)
		{
			for (int i = 0; i < tamerButtons.Length; i++)
			{
				if (clients.Length > i)
				{
					tamerButtons[i].GetComponent<scriptTamerButton>().SetTamer(playerSpriteID[i], playerPalID[i], clients[i]);
				}
			}
		}
	}

	/// <summary>
	/// k is an index into clients, not a tamer id. Nothing is sent while a BattleScreen object
	/// exists. The target's id is stored as connectedTamerId before any answer arrives, so later
	/// battle messages already go to it.
	/// </summary>
	private void RequestTamerConnection(int k)
	{
		if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
		{
			netMsg = "Sending over Battle Request to " + k + "...";
			Debug.Log("Sending over Battle Request to " + k + "...");
			int kid = clients[k];
			RequestTamerConnection request = new RequestTamerConnection();
			request.tamerId = kid;
			this.connectedTamerId = kid;
			request.sourceid = tamerId;
			client.Send(msgRequestTamerConnection, request);
		}
	}

	/// <summary>
	/// Handler for an incoming challenge. It is ignored unless the menu is open and no battle is
	/// running, and in that case the message body is never read. Otherwise it records the
	/// challenger, asks for a fresh list so the prompt can find the challenger's row, and raises
	/// the prompt that Update answers through RespondTamerRequest.
	/// </summary>
	private void ProcessTamerRequest(NetworkMessage m)
	{
		if (toggled == true)
		{
			if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
			{
				netMsg = "Received Battle Request...";
				Debug.Log("Received Battle Request...");
				RequestTamerConnection request = m.ReadMessage<RequestTamerConnection>();
				GrabTamerList();
				tamerBuffer = request.sourceid;
				this.connectedTamerId = request.sourceid;
				beingChallenged = true;
				showBattleStartPrompt = true;
			}
		}
	}

	/// <summary>
	/// Replies to the pending challenge with 1 for yes or 0 for no. On yes, this side starts its
	/// battle before sending the reply; the challenger starts its own battle in
	/// ProcessTamerRequestResponse when the 1 arrives.
	/// </summary>
	private void RespondTamerRequest(bool t)
	{
		Debug.Log("Responding to tamer request and starting battle");
		TamerRequestResponse response = new TamerRequestResponse();
		response.tamerId = tamerId;
		if (t)
		{
			response.response = 1;
			StartBattle();
			netBattle = true;
			lastSync = 0;
			menuEntered= false;
		}
		else
		{
			response.response = 0;
		}

		response.destinationId = connectedTamerId;
		client.Send(msgTamerRequestResponse, response);
	}

	/// <summary>
	/// Handler for the answer to this player's challenge. Only a response of 1 starts the battle; a
	/// refusal only updates the status text.
	/// </summary>
	private void ProcessTamerRequestResponse(NetworkMessage m)
	{
		netMsg = "Received Battle Request Response...";
			Debug.Log("Received Battle Request Response...");
		TamerRequestResponse response = m.ReadMessage<TamerRequestResponse>();
		netMsg = "\n"+response.tamerId+" challenge " +response.destinationId+ " answer " +response.response;
		if (response.response == 1)
		{
			netBattle = true;
			lastSync = 0;
			menuEntered = false;
			StartBattle();
		}
	}


	/// <summary>
	/// Opens the battle screen through the UI handler, hides the lobby buttons and moves the modal
	/// to the battle position. It then closes the menu with keepCons true, so the connection and
	/// tamerId stay for the battle.
	/// </summary>
	private void StartBattle()
	{
		global.GetComponent<scriptUIHandler>().DebugBattle("99");
    for (int i=0;i<miscMenuButtons.Length;i++)
    {
      miscMenuButtons[i].SetActive(false);
    }
    miscMenuButtonsModal.SetActive(false);
    miscMenuButtonsModal.transform.parent.gameObject.GetComponent<SpriteRenderer>().enabled = true;
    miscMenuButtonsModal.transform.localPosition = new Vector3(0f, -2.47f, 0f);

		Toggle(false, true);
	}

  /// <summary>
  /// Draws the immediate-mode parts of the menu, only while menuEntered is set. Mode 0 shows the
  /// title screen. Mode 1 shows the battle lobby: the status light, the selected tamer's name,
  /// value and full body, the Challenge/Prize popup, the prize panel and the outgoing challenge
  /// prompt. Mode 2 shows the two trade offers between two background layers. The dialogue backdrop
  /// and the incoming challenge prompt are drawn on top in every mode.
  /// </summary>
  private void OnGUI()
	{
		if (menuEntered == true)
		{
      GUI.skin = chosenStyle;
      if (this.menuMode == 0)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), onlineBG.texture);
        GUI.Label(new Rect(Screen.width * 0.2f, Screen.height * 0.01f, Screen.width * 0.8f, Screen.height * 0.1f), "Monster Crown - Online");
				GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.01f, Screen.width * 0.25f, Screen.height * 0.1f), "v:" + clientVersion);
				int lazSprite = 1;
				// lazSprite is fixed at 1, so the second indicator texture is drawn at the size of
				// the first one.
				GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.74f, Screen.width * this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(lazIndicator[0].width),
						Screen.height * this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(lazIndicator[0].height)), lazIndicator[lazSprite]);
			}
			if (this.menuMode == 1)
			{
        int sm = 0;
        if (menuPos > 2)
        {
          sm = 1;
        }
				GUI.depth = -200;
				GUI.Label(new Rect(0.01f * Screen.width, 0.89f * Screen.height, Screen.width * 0.3f, Screen.height * 0.1f), "My ID: " + tamerId);

				GUI.Label(new Rect(Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * 0.25f, Screen.height * 0.1f), "Monster Crown - Online Battling" + clientVersion);
				Color c = GUI.color;
				GUI.color = Color.red;
				// Shows green while the client exists and reports a connection, and red otherwise.
				if (client != null && client.isConnected == true)
				{
					GUI.DrawTexture(new Rect(Screen.width * 0.3f, Screen.height * 0.92f, Screen.width * 0.03f, Screen.height * 0.05f), green.texture);
				}
				else
				{
					GUI.DrawTexture(new Rect(Screen.width * 0.3f, Screen.height * 0.92f, Screen.width * 0.03f, Screen.height * 0.05f), red.texture);
				}
				GUI.color = c;
				// Tamer details need the grid open (depth above 0) and at least one name. menuPos1
				// indexes the parallel arrays, so it must stay below their length.
				if (menuDepth > 0 && playerName.Length > 0)
				{
          chosenStyle.label.alignment = TextAnchor.UpperCenter;
					GUI.Label(new Rect(Screen.width * 0.38f, Screen.height * 0.77f, Screen.width * 0.4f, Screen.height * 0.2f), playerName[menuPos1]);
          chosenStyle.label.alignment = TextAnchor.UpperLeft;
          GUI.Label(new Rect(Screen.width * 0.39f, Screen.height * 0.89f, Screen.width * 0.4f, Screen.height * 0.2f), "Team Val: $" + playerWeight[menuPos1]);
					Color l = GUI.color;

					// The full body uses the width of the first sprite and the height of the
					// selected one. The source rectangle is turned into 0-to-1 texture coordinates
					// by dividing by the texture size.
					Texture pt = tamerFullBodies[playerSpriteID[menuPos1]].texture;
					Rect offsetP = new Rect(0, 0, tamerFullBodies[0].texture.width, tamerFullBodies[playerSpriteID[menuPos1]].texture.height);
					Rect outOffsetP = new Rect(offsetP.x / pt.width, offsetP.y / pt.height, offsetP.width / pt.width, offsetP.height / pt.height);
					playerMat.SetTexture("_Palette", playerPalette[playerPalID[menuPos1]]);
					this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.79f, Screen.height * 0.5f,
					this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(offsetP.width) * Screen.width, this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(offsetP.height) * Screen.height),
					pt, outOffsetP, 0, 0, 0, 0, playerMat);

					GUI.color = l;
				}

				if (menuDepth == 2)
				{
					// The popup sits over grid cell menuPos1. Rows hold five cells, so posy steps
					// 0.205 per row, while posx grows with the full index. For example, menuPos1 =
					// 7 gives posy 0.205 and posx 0.91. The cursor mark moves down by 0.08 of the
					// screen height for each menuPos2 row.
					float posy = 0.205f * Mathf.FloorToInt(menuPos1/5);

					float posx = 0.13f * (menuPos1);
					GUI.DrawTexture(new Rect(Screen.width * (0.09f+posx), Screen.height * (0.13f+posy), Screen.width * 0.25f, Screen.height * 0.2f), black);
					GUI.Label(new Rect(Screen.width * (0.09f + posx), Screen.height *(0.14f + posy + (menuPos2 * 0.08f)), Screen.width * 0.25f, Screen.height * 0.1f), ">");
					GUI.Label(new Rect(Screen.width * (0.12f + posx), Screen.height * (0.14f + posy), Screen.width  *0.25f, Screen.height * 0.1f), "Challenge");
					GUI.Label(new Rect(Screen.width * (0.12f + posx), Screen.height * (0.22f + posy), Screen.width * 0.25f, Screen.height * 0.1f), "Prize");
				}

        // The prize panel appears only at depth 3 after choosing Prize (menuPos2 = 1), and only if
        // that tamer's prize has a positive value. Field 10 of the prize is passed to
        // SpriteIDToSprite and field 11 to IndexToPalette, and the art is sampled from a 69 by 69
        // region.
        if (menuDepth == 3 && menuPos2 == 1 && opponentPrizeValue.Length - 1 >= menuPos3 && opponentPrizeValue[menuPos1] > 0)
        {
          //draw the monster, the monster's art, and the cost
          GUI.DrawTexture(new Rect(0.38f * Screen.width,0.2f*Screen.height, this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(tradePanel.width) * Screen.width,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(tradePanel.height) * Screen.height), tradePanel);
          Texture2D artSprite = this.GetComponent<scriptMonsters>().SpriteIDToSprite(opponentPrize[menuPos1, 10]).texture;
          float artScale = artSprite.width * 5;
          float artScaleH = artSprite.height * 5;
          Texture memUpper = artSprite;
          Rect memOffsetUpper = new Rect(0, 0, 69, 69);
          Rect memOutOffsetUpper = new Rect(memOffsetUpper.x / memUpper.width, memOffsetUpper.y / memUpper.height, memOffsetUpper.width / memUpper.width, memOffsetUpper.height / memUpper.height);
          monsterInfoMat.SetTexture("_Palette", this.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(opponentPrize[menuPos1, 11])));
          this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.38f, Screen.height * 0.2f,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(memOffsetUpper.width) * Screen.width, this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(memOffsetUpper.height) * Screen.height),
            memUpper, memOutOffsetUpper, 0, 0, 0, 0, monsterInfoMat);
          GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.65f, 0.2f * Screen.width, 0.1f * Screen.height), black);
          GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.65f, 0.2f * Screen.width, 0.1f * Screen.height), "Val: $"+opponentPrizeValue[menuPos1].ToString());
        }

				// The outgoing-challenge prompt looks up tamerBuffer in clients. If the id is
				// found, it draws that tamer's sprite crop, id, name and value with the accept and
				// cancel images; if an id repeats, the last match wins.
				if (showBattleRequestPrompt)
				{
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), battlePrompt.texture);
					int lid = -1;
					for (int i = 0; i < clients.Length; i++)
					{
						if (clients[i] == tamerBuffer)
						{
							lid = i;
						}
					}
					if (lid > -1)
					{
						Texture pt = tamerFullBodies[playerSpriteID[lid]].texture;
						Rect offsetP = new Rect(0, 32, 60, 35);
						Rect outOffsetP = new Rect(offsetP.x / pt.width, offsetP.y / pt.height, offsetP.width / pt.width, offsetP.height / pt.height);
						playerMat.SetTexture("_Palette", playerPalette[playerPalID[lid]]);
						this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.47f, Screen.height * 0.3f,
						global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(offsetP.width) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(offsetP.height) * Screen.height),
						pt, outOffsetP, 0, 0, 0, 0, playerMat);

						string[] text = new string[]{"Challenge?"};

            GUI.DrawTexture(new Rect(Screen.width * 0.365f,Screen.height * 0.64f,
              this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(sprAccept.width) * Screen.width,
              this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(sprAccept.height) * Screen.height), sprAccept);
            GUI.DrawTexture(new Rect(Screen.width * 0.455f, Screen.height * 0.64f,
              this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(sprAccept.width) * Screen.width,
              this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(sprAccept.height) * Screen.height), sprCancel);
						GUI.Label(new Rect(Screen.width * 0.39f, Screen.height * 0.23f, Screen.width * 0.385f, Screen.height * 0.2f), clients[lid].ToString());
						GUI.Label(new Rect(Screen.width * 0.37f, Screen.height * 0.53f, Screen.width * 0.385f, Screen.height * 0.2f), playerName[lid]);
						GUI.Label(new Rect(Screen.width * 0.55f, Screen.height * 0.53f, Screen.width * 0.385f, Screen.height * 0.2f), "$" + playerWeight[lid]);
					}
				}
			}
			if (this.menuMode == 2)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), onlineBG.texture);
				GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.01f, Screen.width * 0.6f, Screen.height * 0.1f), "Online Trading");

        GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.01f, Screen.width * 0.25f, Screen.height * 0.1f), "v:" + clientVersion);
				if (tamerId != -1)
        {
          GUI.Label(new Rect(Screen.width * 0f, Screen.height * 0.01f, Screen.width * 0.6f, Screen.height * 0.1f), "ID:"+tamerId.ToString());
        }
        // tradeMenuBG[0] is drawn before the offers and tradeMenuBG[1] after them, so the second
        // layer frames the monster art.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tradeMenuBG[0].texture);
				// Field 13 is the label, and fields 10 and 11 choose the art and palette. The
				// whole texture is used, so the texture rectangle works out to 0, 0, 1, 1.
				if (tradeMonSend.Length > 0)
				{
					GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.17f, Screen.width * 0.25f, Screen.height * 0.1f), tradeMonSend[13]);
					Texture2D artSprite = this.GetComponent<scriptMonsters>().SpriteIDToSprite(tradeMonSend[10]).texture;
					Texture memUpper = artSprite;
					Rect memOffsetUpper = new Rect(0, 0, artSprite.width, artSprite.height);
					Rect memOutOffsetUpper = new Rect(memOffsetUpper.x / memUpper.width, memOffsetUpper.y / memUpper.height, memOffsetUpper.width / memUpper.width, memOffsetUpper.height / memUpper.height);

					monsterInfoMat.SetTexture("_Palette", this.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(tradeMonSend[11])));
					this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.35f, Screen.height * 0.2f,
						this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(memOffsetUpper.width) * Screen.width, this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(memOffsetUpper.height) * Screen.height),
						memUpper, memOutOffsetUpper, 0, 0, 0, 0, monsterInfoMat);

          // Stats need both the select toggle and the decoded moves. Fields 3 to 7 are cut to four
          // characters each, so each must be at least four characters long. Fields 2 and 16 are
          // shown in full.
          if (showTradeStats == true && tradeMonSendMoves.Length > 0)
          {
            GUI.DrawTexture(new Rect(Screen.width * 0.335f, Screen.height * (0.24f), Screen.width * 0.3f, Screen.height * 0.72f), black);
            GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * (0.24f), Screen.width * 0.2f, Screen.height * 0.8f), "A:" + tradeMonSend[3].Substring(0, 4) + " M:" + tradeMonSend[4].Substring(0, 4) + " S:" + tradeMonSend[5].Substring(0, 4) + " R:" + tradeMonSend[6].Substring(0, 4) + " D:" + tradeMonSend[7].Substring(0, 4) + " H:" + tradeMonSend[2] + " \nG:"+tradeMonSend[16]);

            for (int i = 0; i < tradeMonSendMoves.Length; i++)
            {
              GUI.Label(new Rect(Screen.width * 0.34f, Screen.height * (0.64f + (i * 0.08f)), Screen.width * 0.4f, Screen.height * 0.8f), tradeMonSendMoves[i]);
            }
          }
        }

				if (tradeMonReceive.Length > 0)
				{
					GUI.Label(new Rect(Screen.width * 0.78f, Screen.height * 0.17f, Screen.width * 0.25f, Screen.height * 0.1f), tradeMonReceive[13]);
					Texture2D artSprite = this.GetComponent<scriptMonsters>().SpriteIDToSprite(tradeMonReceive[10]).texture;
					Texture memUpper = artSprite;
					Rect memOffsetUpper = new Rect(0, 0, artSprite.width, artSprite.height);
					Rect memOutOffsetUpper = new Rect(memOffsetUpper.x / memUpper.width, memOffsetUpper.y / memUpper.height, memOffsetUpper.width / memUpper.width, memOffsetUpper.height / memUpper.height);

					monsterInfoMat.SetTexture("_Palette", this.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(tradeMonReceive[11])));
					this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.73f, Screen.height * 0.2f,
						this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(memOffsetUpper.width) * Screen.width, this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(memOffsetUpper.height) * Screen.height),
						memUpper, memOutOffsetUpper, 0, 0, 0, 0, monsterInfoMat);

          if (showTradeStats == true && tradeMonReceiveMoves.Length > 0)
          {
            GUI.DrawTexture(new Rect(Screen.width * 0.695f, Screen.height * (0.24f), Screen.width * 0.3f, Screen.height * 0.72f), black);
            GUI.Label(new Rect(Screen.width * 0.775f, Screen.height * (0.24f), Screen.width * 0.25f, Screen.height * 0.8f), "A:" + tradeMonReceive[3].Substring(0, 4) + " M:" + tradeMonReceive[4].Substring(0, 4) + " S:" + tradeMonReceive[5].Substring(0, 4) + " R:" + tradeMonReceive[6].Substring(0, 4) + " D:" + tradeMonReceive[7].Substring(0, 4) + " H:" + tradeMonReceive[2] + " \nG:" + tradeMonReceive[16]);
            for (int i = 0; i < tradeMonReceiveMoves.Length; i++)
            {
              GUI.Label(new Rect(Screen.width * 0.705f, Screen.height * (0.64f + (i * 0.08f)), Screen.width * 0.4f, Screen.height * 0.8f), tradeMonReceiveMoves[i]);
            }
          }
        }
GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tradeMenuBG[1].texture);
      }
      // The dialogue backdrop is drawn 15 percent larger than its native ratio and slightly past
      // the left edge, under the message text.
      if (showDiaBG == true)
      {
        GUI.DrawTexture(new Rect(Screen.width * -0.06f, Screen.height * 0.6f, Screen.width * this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(dialogueBGSprite.texture.width) * 1.15f,
           Screen.height * this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(dialogueBGSprite.texture.height) * 1.15f), dialogueBGSprite.texture);
      }
       // The incoming challenge prompt is drawn whenever its flag is set, above every other layer.
       // The backdrop shows even before the challenger appears in clients; the details fill in
       // once LoadTamerList delivers them.
       if (showBattleStartPrompt == true)
			{
				int lid = -1;
				for (int i = 0; i < clients.Length; i++)
				{
					if (clients[i] == tamerBuffer)
					{
						lid = i;
					}
				}
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), battlePrompt.texture);
				if (lid != -1)
				{
					Texture pt = tamerFullBodies[playerSpriteID[lid]].texture;
					Rect offsetP = new Rect(0, 32, 60, 35);
					Rect outOffsetP = new Rect(offsetP.x / pt.width, offsetP.y / pt.height, offsetP.width / pt.width, offsetP.height / pt.height);
					playerMat.SetTexture("_Palette", playerPalette[playerPalID[lid]]);
					this.gameObject.GetComponent<scriptUIHandler>().DrawWithMaterial(new Rect(Screen.width * 0.47f, Screen.height * 0.3f,
					global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(offsetP.width) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(offsetP.height) * Screen.height),
					pt, outOffsetP, 0, 0, 0, 0, playerMat);

					string[] text = new string[] { "Challenge!" };

          GUI.DrawTexture(new Rect(Screen.width * 0.365f,Screen.height * 0.64f,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(sprAccept.width) * Screen.width,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(sprAccept.height) * Screen.height), sprAccept);
					GUI.DrawTexture(new Rect(Screen.width * 0.455f, Screen.height * 0.64f,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioWidth(sprAccept.width) * Screen.width,
            this.gameObject.GetComponent<scriptUIHandler>().GetDrawRatioHeight(sprAccept.height) * Screen.height), sprCancel);
					GUI.Label(new Rect(Screen.width * 0.39f, Screen.height * 0.23f, Screen.width * 0.385f, Screen.height * 0.2f), clients[lid].ToString());
					GUI.Label(new Rect(Screen.width * 0.37f, Screen.height * 0.53f, Screen.width * 0.385f, Screen.height * 0.2f), playerName[lid]);
					GUI.Label(new Rect(Screen.width * 0.55f, Screen.height * 0.53f, Screen.width * 0.385f, Screen.height * 0.2f), "$" + playerWeight[lid]);
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh client with one reliable fragmented channel, so large messages such as whole
	/// parties can be split across packets. It configures the client for up to 4000 connections,
	/// starts connecting and registers every incoming handler. It also resets the battle-menu state
	/// and lets the game keep running in the background, so syncs continue while the window is
	/// unfocused.
	/// </summary>
	private void InitMasterConnection()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		client = new NetworkClient();
		ConnectionConfig config = new ConnectionConfig();
		config.AddChannel(QosType.ReliableFragmented);
		client.Configure(config, 4000);
		client.Connect(MasterServerIP, MasterServerPort);
		client.RegisterHandler(msgRequestForTamerProfile, SupplyTamerProfile);
		client.RegisterHandler(msgTamerList, LoadTamerList);
		client.RegisterHandler(msgRequestTamerConnection, ProcessTamerRequest);
		client.RegisterHandler(msgTamerRequestResponse, ProcessTamerRequestResponse);
		client.RegisterHandler(msgPreBattleSync, ReceivePreBattle);
		client.RegisterHandler(msgBattleSync, ReceiveBattleSync);
		client.RegisterHandler(msgThanks, Thanked);
		client.RegisterHandler(msgLoss, BattleWin);
		client.RegisterHandler(msgTradeRequest, ReceiveTradeRequest);
		client.RegisterHandler(msgTradeProfile, LoadProfile);
		client.RegisterHandler(msgTradeAgree, PerformTrade);
		client.RegisterHandler(msgTradeCancel, ReceiveTradeCancel);
		client.RegisterHandler(msgTradeConfirmReceived, ReceiveTradeReceiptConfirmed);
		client.RegisterHandler(msgNetEggRequest, SendNetEgg);
		client.RegisterHandler(msgNetEggSend, ReceiveNetEgg);

		optionMode = 0;
		netBattle = false;
		tamerBuffer = 0;
		menuDepth = 0;
    mode = 0;
    menuPos = 0;
    menuPos2 = 0;
    menuPos3 = 0;
		optionMode = 0;


		netMsg = "Connection Initialized and connected to server: " + client.isConnected;
		Debug.Log("Connection Initialized and connected to server: " + client.isConnected);
    Application.runInBackground = true;
	}

	/// <summary>
	/// Joins fields with '=' and leaves a trailing '='. Example: {"a","b"} becomes "a=b=", which
	/// Split('=') on the receiving end turns back into a, b and an empty last field. An empty array
	/// gives an empty string.
	/// </summary>
	private string MonsterExtractToJoin(string[] mons)
	{
		string monMessage = string.Empty;
		for (int i = 0; i < mons.Length; i++)
		{
			monMessage += mons[i] + "=";
		}
		Debug.Log("Prize sending:" + monMessage);
		return monMessage;
	}

	public bool IsNetBattle()
	{
		return netBattle;
	}

	/// <summary>
	/// Replaces the staked monster without returning the previous one to the player.
	/// </summary>
	public void SetPrizeMonster(string[] m)
	{
		prizeMonster = m;
	}

	/// <summary>
	/// Reads field 9 of each offer as three-character move indexes. A 9-character field yields
	/// three names through IndexToAttackName, and characters left over past a multiple of three are
	/// ignored. Update calls this once a second while a partner and an offer exist.
	/// </summary>
	void BufferTradeMonMoves()
  {
    
    if (tradeMonSend.Length>0){
			tradeMonSendMoves = new string[tradeMonSend[9].Length / 3];
			for (int i = 0; i < tradeMonSendMoves.Length; i++)
			{
				tradeMonSendMoves[i] = global.GetComponent<scriptMonsters>().IndexToAttackName(tradeMonSend[9].Substring((i * 3), 3));
			}
		}
		if (tradeMonReceive.Length > 0)
		{
			tradeMonReceiveMoves = new string[tradeMonReceive[9].Length / 3];
			for (int i = 0; i < tradeMonReceiveMoves.Length; i++)
			{
				tradeMonReceiveMoves[i] = global.GetComponent<scriptMonsters>().IndexToAttackName(tradeMonReceive[9].Substring((i * 3), 3));
			}
		}
  }

  void ClearTradeMonMoves()
  {
    tradeMonSendMoves = new string[0];
    tradeMonReceiveMoves = new string[0];
  }

	/// <summary>
	/// Stakes a party monster as the battle prize. Its fields are copied into prizeMonster and the
	/// monster is removed from both party and list, so until it is returned or lost in
	/// SendBattleLoss it exists only here. Does nothing if a prize is already staked or ind is -1.
	/// </summary>
	public void PrizeFromParty(int ind)
	{
    if (prizeMonster == null)
    {
	  string[] ret = new string[0];
	  if (ind != -1)
	  {
			int[] k = global.GetComponent<scriptMonsters>().GetPartyMonsters();
		  ret = this.gameObject.GetComponent<scriptMonsters>().GetMonsterExtract(k[ind]);
		  this.gameObject.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(k[ind]);
		  this.gameObject.GetComponent<scriptMonsters>().RemoveFromList(k[ind]);
	  }
	  if (ret.Length > 0)
	  {
		  SetPrizeMonster(ret);
	  }
    }
	}

	/// <summary>
	/// Marks a party monster as the trade offer without removing it. Only its fields and instance
	/// id are kept; ReceiveTradeReceiptConfirmed removes the monster once the partner confirms
	/// receipt.
	/// </summary>
	public void SetTradeOfferFromParty(int ind)
	{
		string[] ret = new string[0];
		if (ind != -1)
		{
			int[] k = global.GetComponent<scriptMonsters>().GetPartyMonsters();
			ret = this.gameObject.GetComponent<scriptMonsters>().GetMonsterExtract(k[ind]);
			tradingMonId = k[ind];
		}
		if (ret.Length > 0)
		{
			tradeMonSend = ret;
		}
	}

	/// <summary>
	/// Asks the server to register this client for battles. tamerId is set later, when
	/// SupplyTamerProfile reads it from the server's profile request.
	/// </summary>
	private void Register()
	{
		client.Send(msgInitialConnection, new InitialConnection());
		netMsg = "Beginning Registration";
	}

	/// <summary>
	/// Registers for trading with only the player's name; the id comes back in a trade profile that
	/// LoadProfile handles.
	/// </summary>
	private void RegisterTrader()
	{
		TamerProfile tP = new TamerProfile();
    tP.name = this.GetComponent<scriptUIHandler>().playerName;
    client.Send(msgTradeProfile, tP);
  }

	private void LoadProfile(NetworkMessage m)
	{
		TamerProfile tP = m.ReadMessage<TamerProfile>();
		tamerId = tP.tamerId;
		Debug.Log("Registered as a Trade with id:" + tamerId);
	}

	/// <summary>
	/// Egg offers use '|' between fields, unlike the '=' of battle prizes. Each new offer replaces
	/// curNetEgg.
	/// </summary>
	void ReceiveNetEgg(NetworkMessage m)
	{
		NetEggOffer noff = m.ReadMessage<NetEggOffer>();
		curNetEgg = noff.monExtract.Split('|');
  }

  /// <summary>
  /// Handler for the server's egg request. An unregistered client registers as a trader instead of
  /// answering. Otherwise it draws a list index with the int overload of Random.Range, whose upper
  /// bound is exclusive, so a list of 10 gives an index from 0 to 8.
  /// </summary>
  public void SendNetEgg(NetworkMessage m)
  {
    if (tamerId != -1)
    {
      NetEggOffer off = new NetEggOffer();
      off.monExtract = string.Join("|",this.GetComponent<scriptMonsters>().GetMonsterExtract(UnityEngine.Random.Range(0,
        this.GetComponent<scriptMonsters>().list.Length-1)));
      off.tamerId = tamerId;
      client.Send(msgNetEggSend, off);
    }
    else
    {
      RegisterTrader();
    }
  }

	/// <summary>
	/// Player-triggered egg offer. It draws a list index the same way as the handler overload and
	/// skips the send when that slot holds "0". After a send it sets netEggOffered.
	/// </summary>
	public void SendNetEgg()
	{
		if (tamerId != -1)
		{
			NetEggOffer off = new NetEggOffer();
			int procID = UnityEngine.Random.Range(0, this.GetComponent<scriptMonsters>().list.Length-1);
			// Only one offer: the egg that answers it is kept, and a later offer could be answered
			// with this player's own earlier one.
			if (netEggOffered == false && this.GetComponent<scriptMonsters>().list[procID] != "0")
			{
				off.monExtract = string.Join("|", this.GetComponent<scriptMonsters>().GetMonsterExtract(procID));
				off.tamerId = tamerId;
				client.Send(msgNetEggSend, off);
				netEggOffered = true;
			}
		}
		else
		{
			RegisterTrader();
		}
	}

	/// <summary>
	/// Sends a trade request to tId, unless the trade has reached its final phase. With no partner
	/// locked, it starts fresh: it clears both offers and the flags, stores tId as the pending
	/// partner and leaves only button 2 (pick an offer). With a partner locked, it resends the
	/// current offer. Update does this once a second, which also keeps the partner's 300-second
	/// timer from running out.
	/// </summary>
	private void RequestTrade(int tId)
	{
		if (finalPhase == false)
    {
      if (tradeTamerIDDestination == -1)
      {
        tradeMonSend = new string[0];
        tradeMonReceive = new string[0];
        tradeAccept = false;
        tradeReject = false;
        tradingMonId = -1;
        tradeTamerIDDestinationTemp = tId;
        TradeRequest request = new TradeRequest();
        request.destinationId = tId;
        request.tamerId = tamerId;
        tradeSearchTimer = 10;
        miscMenuButtonsModal.SetActive(true);
        miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
        miscMenuButtons[0].SetActive(false);
        miscMenuButtons[1].SetActive(false);
        miscMenuButtons[2].SetActive(true);
        miscMenuButtons[3].SetActive(false);
        miscMenuButtons[4].SetActive(false);
        menuPos = 2;
        UpdateButtonColors();
        tradingMenuPosLowerBound = 2;
        tradingMenuPosUpperBound = 2;
        client.Send(msgTradeRequest, request);
      }
      else
      {
        TradeRequest request = new TradeRequest();
        request.destinationId = tId;
        request.tamerId = tamerId;
        request.offerMonster = tradeMonSend;
        // The locked partner replaces tId as the destination, so the resend always goes to the
        // partner.
        request.destinationId = tradeTamerIDDestination;
        client.Send(msgTradeRequest, request);
      }
    }
	}

  /// <summary>
  /// Highlights the button at menuPos in white and greys the rest. Passing true includes inactive
  /// children, so hidden buttons are recoloured as well.
  /// </summary>
  void UpdateButtonColors()
  {
    for (int i = 0; i < miscMenuButtons.Length; i++)
    {
      if (i == menuPos)
      {
        miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>(true).color = Color.white;
      }
      else
      {
        Color ntrans = new Color(0.7f, 0.7f, 0.7f, 1);
        miscMenuButtons[i].GetComponentInChildren<SpriteRenderer>(true).color = ntrans;
      }
    }
  }

	/// <summary>
	/// Handler for trade requests. It ignores its own echo, anything after the final phase and
	/// anything outside trade mode. With no partner locked there are two cases: a request from
	/// anyone but the pending id asks the player with a yes/no dialogue (menuDepth 5, answered in
	/// Update), while a request from the pending id completes the handshake and locks that partner.
	/// With a partner locked, the message only refreshes the partner's offer and the 300-second
	/// timer.
	/// </summary>
	void ReceiveTradeRequest(NetworkMessage m)
	{
		TradeRequest r = m.ReadMessage<TradeRequest>();
	  if (r.tamerId != tamerId && finalPhase == false && menuMode == 2)
	  {
		  if (tradeTamerIDDestination == -1)
		  {
        // Example: A types B's id, so A's pending id becomes B and A sends. B has no pending id,
        // so B is asked. After B agrees and picks an offer, B's once-a-second resend reaches A. It
        // comes from A's pending id, so A takes the else branch and locks B as partner.
        if (r.tamerId != tradeTamerIDDestinationTemp)
        {
          tradeAccept = false;
          tradeReject = false;
          tradeComplete = false;
          tradeTamerIDDestinationTemp = r.tamerId;
          tradeMonReceive = r.offerMonster;
          string[] question = new string[1];
          // The X in the question text is replaced with the requester's id. The dialogue is shown
          // only if no other message is playing, but menuDepth is set to 5 either way.
          question[0] = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001109");
          question[0] = question[0].Replace("X", r.tamerId.ToString());
          string[] answer = new string[1];
          answer[0] = this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001111");
          Debug.Log("Q:" + question[0]);
          Debug.Log("A:" + answer[0]);
          if (this.gameObject.GetComponent<scriptUIHandler>().MessageComplete())
          {
            this.gameObject.GetComponent<scriptUIHandler>().ShowMessageWithChoices(question, answer, 0);
            showDiaBG = true;
          }
          menuDepth = 5;
        }
        else
        {
          tradeAccept = false;
          tradeReject = false;
          tradeComplete = false;
          tradeTamerIDDestinationTemp = r.tamerId;
          tradeMonReceive = r.offerMonster;
          tradeTamerIDDestination = tradeTamerIDDestinationTemp;
          showDiaBG = false;
          tradeTamerConnectionTimer = 300;
          menuDelay = 0.5f;
          // If the cursor was on button 3 or 4, those stay shown; otherwise only the offer button
          // remains.
          if (menuPos<3) {
            menuPos = 2;
            miscMenuButtons[0].SetActive(false);
            miscMenuButtons[1].SetActive(false);
            miscMenuButtons[2].SetActive(true);
            miscMenuButtons[3].SetActive(false);
            miscMenuButtons[4].SetActive(false);
            UpdateButtonColors();
          }
          else
          {
            miscMenuButtons[0].SetActive(false);
            miscMenuButtons[1].SetActive(false);
            miscMenuButtons[2].SetActive(false);
            miscMenuButtons[3].SetActive(true);
            miscMenuButtons[4].SetActive(true);
          }
        }
		  }
		  else
      {
        // Once the partner's monster has been received, later resends cannot put an offer back
        // into the emptied array.
        if (r.offerMonster != null && r.offerMonster.Length > 0 && alreadyReceived == false)
        {
          tradeMonReceive = r.offerMonster;
        }
        tradeTamerConnectionTimer = 300;
		  }
	  }
	}

	/// <summary>
	/// On accept, sends a request back to the pending id, locks it as partner and starts the
	/// 300-second timer. On decline, nothing is sent.
	/// </summary>
	void RespondTradeRequest(bool t)
	{
		if (t==true)
		{
			TradeRequest r = new TradeRequest();
			r.tamerId = tamerId;
			tradeTamerIDDestination = tradeTamerIDDestinationTemp;
			r.destinationId = tradeTamerIDDestination;
			client.Send(msgTradeRequest, r);
			miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
			miscMenuButtons[0].SetActive(false);
			miscMenuButtons[1].SetActive(false);
			miscMenuButtons[2].SetActive(true);
			miscMenuButtons[3].SetActive(false);
			miscMenuButtons[4].SetActive(false);
			tradeTamerConnectionTimer = 300;
		}
	}

	/// <summary>
	/// Handler for the partner's agreement. It acts only if this player has also agreed and holds
	/// the partner's offer. It then adds the offered monster once, tells the partner the monster
	/// arrived, and clears tradeAccept so the once-a-second agreement resend stops. If this player
	/// has not agreed yet, the message is dropped, and the partner's own resend delivers it again a
	/// second later.
	/// </summary>
	void PerformTrade(NetworkMessage m)
	{
		if (tradeAccept == true && tradeMonReceive.Length>0)
		{
			if (alreadyReceived == false)
      {
        global.GetComponent<scriptMonsters>().AddMonsterExtract(tradeMonReceive, true);
        tradeMonReceive = new string[0];
        alreadyReceived = true;
      }
			TradeConfirmReceived cr = new TradeConfirmReceived();
			cr.destinationId = tradeTamerIDDestination;
			client.Send(msgTradeConfirmReceived, cr);
			tradeAccept = false;
		}
	}

	/// <summary>
	/// Handler for a cancelled trade: forgets the partner, the pending id and both offers, then
	/// tells the player. tradeAccept and tamerId are left unchanged.
	/// </summary>
	void ReceiveTradeCancel(NetworkMessage m)
	{
		tradeTamerIDDestination = -1;
    tradeTamerIDDestinationTemp = -1;
		tradeMonReceive = new string[0];
		tradeMonSend = new string[0];
		this.gameObject.GetComponent<scriptUIHandler>().ShowMessage(this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001112"), false, string.Empty, false);
	}

	/// <summary>
	/// Handler for the partner's receipt confirmation; it ends the trade on this side. It adds the
	/// partner's monster if PerformTrade has not, removes the monster this player offered, confirms
	/// back, clears every trade id, both offers and tamerId, returns to the top level and saves.
	/// Because this side also confirms back, the partner runs this same handler: it finds its
	/// monster already received and only removes the one it offered.
	/// </summary>
	void ReceiveTradeReceiptConfirmed(NetworkMessage m)
	{
		if (tradeMonReceive.Length > 0 && alreadyReceived == false)
		{
			global.GetComponent<scriptMonsters>().AddMonsterExtract(tradeMonReceive,true);
			tradeMonReceive = new string[0];
			alreadyReceived = true;
		}
		if (tradingMonId != -1)
		{
			global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(tradingMonId);
			global.GetComponent<scriptMonsters>().RemoveFromList(tradingMonId);
			tradingMonId = -1;
			tradeAccept = false;
		}
    TradeConfirmReceived cr = new TradeConfirmReceived();
    cr.destinationId = tradeTamerIDDestination;
    client.Send(msgTradeConfirmReceived, cr);
		tamerId = -1;
    tradeTamerIDDestination = -1;
    tradeTamerIDDestinationTemp = -1;
		tradingMonId = -1;
		tradeMonSend = new string[0];
    tradeMonReceive = new string[0];
		SetMenuMode(0);
		this.gameObject.GetComponent<scriptUIHandler>().ShowMessage(this.gameObject.GetComponent<scriptNPCData>().KeyToText("?001110"), false, string.Empty, false);
		this.gameObject.GetComponent<scriptSaveFileHandler>().Save();
    showDiaBG = true;
    // showDiaBG keeps the backdrop behind the result message; watchForMenuDisable makes Update
    // bring the buttons back once they are hidden.
    watchForMenuDisable = true;
	}

  /// <summary>
  /// Called on entering battle or trade mode. connected records whether the client reported a
  /// connection right after Connect returned.
  /// </summary>
  public void SetupConnection()
  {
    InitMasterConnection();
    ResetArrays();
    connected = client.isConnected;
  }

  /// <summary>
  /// False before the first SetupConnection; after that it asks the client's connection object.
  /// </summary>
  public bool IsConnected()
  {
    if (client == null)
    {
      return false;
    }
    return client.connection.isConnected;
  }

	/// <summary>
	/// Needs a client created by SetupConnection. It clears tamerId first, so the menus fall back
	/// to their unregistered buttons.
	/// </summary>
	public void DisconnectFromServer()
	{
		tamerId = -1;
		client.Disconnect();
	}

	/// <summary>
	/// Shows or hides the menu without touching the buttons or the connection, and sets a
	/// 0.2-second input delay.
	/// </summary>
	public void SetActive(bool t)
	{
    menuEntered = t;
    menuPos = 0;
    menuDelay = 0.2f;
	}

  /// <summary>
  /// Fields of the staked battle prize, taken out of the party by PrizeFromParty; null when nothing
  /// is staked. Toggle(false, false), SetMenuMode(0) and the post-battle step in Update return it
  /// through AddMonsterExtract and set it to null. SendBattleLoss instead sends it to the opponent
  /// and then sets it to null.
  /// </summary>
  string[] prizeMonster;

	/// <summary>
	/// Handler for the opponent's opening data: the selected monster and the whole party. It must
	/// arrive while the battle screen exists, because the screen object is used without a check.
	/// Each party entry is split on '=' into one row of a 26-column table. netPhase moves from 1 to
	/// 2, and netCount is reset so this side waits 0.3 seconds before its next send.
	/// </summary>
	void ReceivePreBattle(NetworkMessage m)
	{
		netMsg = "Received Opponent's info...";
		GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
			PreBattleSync response = m.ReadMessage<PreBattleSync>();
			Debug.Log(response.party.ToString() + " " + response.party.Length);
			battleScreen.GetComponent<scriptBattle>().selectedEnemy = response.selectedMonster;
			string[] party = response.party;
			string[,] enemyParty = new string[party.Length, 26];
			for (int i = 0; i < party.Length; i++)
			{
				string[] fields = party[i].Split('=');
				for (int j = 0; j < fields.Length; j++)
				{
					enemyParty[i, j] = fields[j];
				}
			}
			battleScreen.GetComponent<scriptBattle>().enemies = enemyParty;
			if (battleScreen.GetComponent<scriptBattle>().netPhase == 1)
			{
				battleScreen.GetComponent<scriptBattle>().netPhase = 2;
			}
    netCount = 0.3f;
	}

	/// <summary>
	/// Sends the same thanks message to the battle peer that ReceiveBattleSync sends.
	/// </summary>
	public void SendPreBattleThanks()
	{
		NetThanks thanks = new NetThanks();
		thanks.destinationId = connectedTamerId;
		client.Send(msgThanks, thanks);
		Debug.Log("NET: Received - Sending Thanks");
	}

  /// <summary>
  /// Called from Update when the partner's 300-second timer runs out. It drops the partner and
  /// pending ids and shows the message, leaving both offers in place.
  /// </summary>
  public void TradeTamerDisconnected()
  {
    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001113"), false, string.Empty, false);
    tradeTamerIDDestination = -1;
    tradeTamerIDDestinationTemp = -1;
    showDiaBG = true;
  }

  /// <summary>
  /// Sends this side's selected monster and whole party to the peer, at most once every 0.3 seconds
  /// through netCount. Each party entry ends in '=', as in MonsterExtractToJoin. Needs the battle
  /// screen to exist.
  /// </summary>
  public void SendPreBattle()
  {
		if (netCount < 0)
		{
			netMsg = "sending my info to opponent";
			GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
			PreBattleSync response = new PreBattleSync();
			response.tamerId = connectedTamerId;
			response.selectedMonster = battleScreen.GetComponent<scriptBattle>().selectedMonster;
			int[] party = global.GetComponent<scriptMonsters>().party;
			string[] partySend = new string[party.Length];
			for (int i = 0; i < partySend.Length; i++)
			{
				string[] arr = global.GetComponent<scriptMonsters>().GetMonsterExtract(party[i]);
				partySend[i] = string.Empty;
				for (int j = 0; j < arr.Length; j++)
				{
					partySend[i] += arr[j] + "=";
				}
				partySend[i].Substring(0, partySend[i].Length - 2);
			}
			response.party = partySend;
			Debug.Log("NET: Sending Pre Battle");
			client.Send(msgPreBattleSync, response);
			netCount = 0.3f;
		}
	}

	/// <summary>
	/// Handler for the peer's per-turn state. It resets the 120-second timeout, then acts by the
	/// battle screen's menuState. Above 6, it applies the peer's HP, status, stat bonuses, party,
	/// move and swaps and sends thanks. Below 4, once an enemy is chosen and the enemy table is
	/// filled, it only sends thanks. At exactly 4, it applies the state without sending thanks. For
	/// values above 4 up to 6, the message is not read. Finally netPhase 3 becomes 4, and the
	/// screen's own lastSync is set to 4.
	/// </summary>
	void ReceiveBattleSync(NetworkMessage m)
	{
		lastSync = 0;
		GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
		if (battleScreen != null)
		{
			if (battleScreen.GetComponent<scriptBattle>().menuState > 6)
			{
				BattleSync bS = m.ReadMessage<BattleSync>();
				battleScreen.GetComponent<scriptBattle>().enemyHP[bS.selectedMonster] = bS.playerHP;
				battleScreen.GetComponent<scriptBattle>().enemyStatus[bS.selectedMonster] = bS.playerStatus;
				battleScreen.GetComponent<scriptBattle>().statusTimer[1] = bS.statusTimer[1];
				battleScreen.GetComponent<scriptBattle>().enemyStockPile = bS.stockPile;
				battleScreen.GetComponent<scriptBattle>().enemyHealthHold = bS.monsterHealthHold;
				battleScreen.GetComponent<scriptBattle>().enemyHealthDestination = bS.healthDestination;
				// In netPhase 6, a selected monster other than -1 is the peer's replacement after
				// a faint: the enemy is swapped in and the turn is ended.
				if (battleScreen.GetComponent<scriptBattle>().netPhase == 6 && bS.selectedMonster != -1)
				{
					Debug.Log("Player has chosen a new monster after death:" + bS.selectedMonster);
					battleScreen.GetComponent<scriptBattle>().SetEnemy(bS.selectedMonster, true);
					battleScreen.GetComponent<scriptBattle>().swapEnemy = true;
					battleScreen.GetComponent<scriptBattle>().EndTurn();
				}
				// A playerSwitch other than -1 is a swap the peer chose; it is applied without
				// ending the turn.
				if (bS.playerSwitch != -1)
				{
					Debug.Log("Player has voluntarily swapped monsters");
					battleScreen.GetComponent<scriptBattle>().SetEnemy(bS.playerSwitch, false);
					battleScreen.GetComponent<scriptBattle>().swapEnemy = true;
				}
				string[] party = bS.party;
				string[,] enemyParty = new string[party.Length, 26];
				for (int i = 0; i < party.Length; i++)
				{
					string[] fields = party[i].Split('=');
					for (int j = 0; j < fields.Length; j++)
					{
						enemyParty[i, j] = fields[j];
					}
				}
				battleScreen.GetComponent<scriptBattle>().enemies = enemyParty;
				battleScreen.GetComponent<scriptBattle>().enemyAtkBonus = bS.monsterAtkBonus;
				battleScreen.GetComponent<scriptBattle>().enemyDefBonus = bS.monsterDefBonus;
				battleScreen.GetComponent<scriptBattle>().enemyResBonus = bS.monsterResBonus;
				battleScreen.GetComponent<scriptBattle>().enemyMagBonus = bS.monsterMagBonus;
				battleScreen.GetComponent<scriptBattle>().enemySpdBonus = bS.monsterSpdBonus;

				battleScreen.GetComponent<scriptBattle>().tempEnemyAtkBonus = bS.tempMonsterAtkBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyDefBonus = bS.tempMonsterDefBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyResBonus = bS.tempMonsterResBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyMagBonus = bS.tempMonsterMagBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemySpdBonus = bS.tempMonsterSpdBonus;

				battleScreen.GetComponent<scriptBattle>().NetUpdateEnemyMove(bS.playerMoveId);
				battleScreen.GetComponent<scriptBattle>().enemySwitch = bS.playerSwitch;
				battleScreen.GetComponent<scriptBattle>().enemyDilla = bS.playerDilla;
				battleScreen.GetComponent<scriptBattle>().enemyDillaUsed = bS.playerDillaUsed;
				battleScreen.GetComponent<scriptBattle>().enemyDillaOn = bS.playerDillaOn;
				NetThanks thanks = new NetThanks();
				thanks.destinationId = connectedTamerId;
				client.Send(msgThanks, thanks);
				Debug.Log("Received data - sending Thanks");
			}
			if (battleScreen.GetComponent<scriptBattle>().menuState < 4 && battleScreen.GetComponent<scriptBattle>().selectedEnemy != -1 && battleScreen.GetComponent<scriptBattle>().enemies.GetLength(0) > 0)
			{
				NetThanks thanks = new NetThanks();
				thanks.destinationId = connectedTamerId;
				client.Send(msgThanks, thanks);
				Debug.Log("Received data - sending Thanks");
			}
			if (battleScreen.GetComponent<scriptBattle>().menuState == 4)
			{
				BattleSync bS = m.ReadMessage<BattleSync>();
				battleScreen.GetComponent<scriptBattle>().enemyHP[bS.selectedMonster] = bS.playerHP;
				battleScreen.GetComponent<scriptBattle>().enemyStatus[bS.selectedMonster] = bS.playerStatus;
				battleScreen.GetComponent<scriptBattle>().statusTimer[1] = bS.statusTimer[1];
				battleScreen.GetComponent<scriptBattle>().enemyStockPile = bS.stockPile;
				battleScreen.GetComponent<scriptBattle>().enemyHealthHold = bS.monsterHealthHold;
				battleScreen.GetComponent<scriptBattle>().enemyHealthDestination = bS.healthDestination;
				string[] party = bS.party;
				string[,] enemyParty = new string[party.Length, 26];
				for (int i = 0; i < party.Length; i++)
				{
					string[] fields = party[i].Split('=');
					for (int j = 0; j < fields.Length; j++)
					{
						enemyParty[i, j] = fields[j];
					}
				}
				battleScreen.GetComponent<scriptBattle>().enemies = enemyParty;
				battleScreen.GetComponent<scriptBattle>().enemyAtkBonus = bS.monsterAtkBonus;
				battleScreen.GetComponent<scriptBattle>().enemyDefBonus = bS.monsterDefBonus;
				battleScreen.GetComponent<scriptBattle>().enemyResBonus = bS.monsterResBonus;
				battleScreen.GetComponent<scriptBattle>().enemyMagBonus = bS.monsterMagBonus;
				battleScreen.GetComponent<scriptBattle>().enemySpdBonus = bS.monsterSpdBonus;

				battleScreen.GetComponent<scriptBattle>().tempEnemyAtkBonus = bS.tempMonsterAtkBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyDefBonus = bS.tempMonsterDefBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyResBonus = bS.tempMonsterResBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemyMagBonus = bS.tempMonsterMagBonus;
				battleScreen.GetComponent<scriptBattle>().tempEnemySpdBonus = bS.tempMonsterSpdBonus;

				// At state 4, a changed selection goes through SetEnemyNetSync instead of
				// SetEnemy.
				if (battleScreen.GetComponent<scriptBattle>().selectedEnemy != bS.selectedMonster)
				{
					battleScreen.GetComponent<scriptBattle>().SetEnemyNetSync(bS.selectedMonster);
				}
				battleScreen.GetComponent<scriptBattle>().enemyDilla = bS.playerDilla;
				battleScreen.GetComponent<scriptBattle>().enemyDillaUsed = bS.playerDillaUsed;
				battleScreen.GetComponent<scriptBattle>().enemyDillaOn = bS.playerDillaOn;
			}
			if (battleScreen.GetComponent<scriptBattle>().netPhase == 3)
			{
				battleScreen.GetComponent<scriptBattle>().netPhase = 4;
			}
			battleScreen.GetComponent<scriptBattle>().lastSync = 4;
		}
	}

	/// <summary>
	/// Mirror of ReceiveBattleSync, rate-limited by netCount like SendPreBattle. It packs the
	/// active monster's HP and status, the timers, stockpile, health animation values, switch,
	/// party, permanent and temporary stat bonuses, chosen move and Dilla values, and sends them to
	/// the peer. statusTimer is sent as the whole array the battle screen holds; the receiver
	/// copies only index 1.
	/// </summary>
	public void SendBattleUpdate()
	{
		if (netCount < 0)
		{
			GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
			BattleSync response = new BattleSync();
			response.destinationId = connectedTamerId;
			int savedMon = battleScreen.GetComponent<scriptBattle>().selectedMonster;
			response.playerHP = battleScreen.GetComponent<scriptBattle>().partyHP[savedMon];
			response.playerStatus = battleScreen.GetComponent<scriptBattle>().partyStatus[savedMon];

			response.statusTimer = battleScreen.GetComponent<scriptBattle>().statusTimer;
			response.stockPile = battleScreen.GetComponent<scriptBattle>().stockPile;
			response.monsterHealthHold = battleScreen.GetComponent<scriptBattle>().monsterHealthHold;
			response.healthDestination = battleScreen.GetComponent<scriptBattle>().healthDestination;

			response.playerSwitch = battleScreen.GetComponent<scriptBattle>().playerSwitch;
			response.selectedMonster = battleScreen.GetComponent<scriptBattle>().selectedMonster;
			int[] party = global.GetComponent<scriptMonsters>().party;
			string[] partySend = new string[party.Length];
			for (int i = 0; i < partySend.Length; i++)
			{
				string[] arr = global.GetComponent<scriptMonsters>().GetMonsterExtract(party[i]);
				partySend[i] = string.Empty;
				for (int j = 0; j < arr.Length; j++)
				{
					partySend[i] +=arr[j] + "=";
				}
				partySend[i].Substring(0, partySend[i].Length - 2);
			}
			response.party = partySend;
			response.monsterAtkBonus = battleScreen.GetComponent<scriptBattle>().monsterAtkBonus;
			response.monsterDefBonus = battleScreen.GetComponent<scriptBattle>().monsterDefBonus;
			response.monsterResBonus = battleScreen.GetComponent<scriptBattle>().monsterResBonus;
			response.monsterMagBonus = battleScreen.GetComponent<scriptBattle>().monsterMagBonus;
			response.monsterSpdBonus = battleScreen.GetComponent<scriptBattle>().monsterSpdBonus;

			response.tempMonsterAtkBonus = battleScreen.GetComponent<scriptBattle>().tempMonsterAtkBonus;
			response.tempMonsterDefBonus = battleScreen.GetComponent<scriptBattle>().tempMonsterDefBonus;
			response.tempMonsterResBonus = battleScreen.GetComponent<scriptBattle>().tempMonsterResBonus;
			response.tempMonsterMagBonus = battleScreen.GetComponent<scriptBattle>().tempMonsterMagBonus;
			response.tempMonsterSpdBonus = battleScreen.GetComponent<scriptBattle>().tempMonsterSpdBonus;

			response.playerMoveId = battleScreen.GetComponent<scriptBattle>().playerMoveID;
			response.playerSwitch = battleScreen.GetComponent<scriptBattle>().playerSwitch;
			response.playerDilla = battleScreen.GetComponent<scriptBattle>().playerDilla;
			response.playerDillaUsed = battleScreen.GetComponent<scriptBattle>().playerDillaUsed;
			response.playerDillaOn = battleScreen.GetComponent<scriptBattle>().playerDillaOn;
			client.Send(msgBattleSync, response);
			Debug.Log("NET: Sending Battle Sync");
			netCount = 0.3f;
		}
	}

	/// <summary>
	/// Handler for the peer's acknowledgement. In netPhase 1 it moves to 2 and thanks back, but
	/// only once an enemy is selected. In netPhase 4 it moves to 5. Together with ReceivePreBattle
	/// and ReceiveBattleSync, these are the only netPhase steps this class makes: 1 to 2, 3 to 4
	/// and 4 to 5.
	/// </summary>
	void Thanked(NetworkMessage m)
	{
		netMsg = "Thanked..";
		Debug.Log(netMsg);
		GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
		if (battleScreen != null)
		{
			if (battleScreen.GetComponent<scriptBattle>().netPhase == 1)
			{
        if (battleScreen.GetComponent<scriptBattle>().selectedEnemy != -1)
				{
					battleScreen.GetComponent<scriptBattle>().netPhase = 2;
					NetThanks thanks = new NetThanks();
					thanks.destinationId = connectedTamerId;
					client.Send(msgThanks, thanks);
				}
				Debug.Log("Received Thanks, sending thanks and moving on to main battle");
			}
			if (battleScreen.GetComponent<scriptBattle>().netPhase == 4)
			{
				battleScreen.GetComponent<scriptBattle>().netPhase = 5;
				Debug.Log("Received Thanks, moving on to battle phase");
			}
		}
	}

	/// <summary>
	/// Tells the peer this side lost and hands over the staked prize as an '='-joined string. The
	/// prize is then forgotten, so it is not returned later. The team is healed, and Update
	/// disconnects and saves once the battle screen is gone.
	/// </summary>
	public void SendBattleLoss()
	{
		BattleLoss loss = new BattleLoss();
    if (prizeMonster != null)
    {
		  loss.prizeMonster = MonsterExtractToJoin(prizeMonster);
    }
    loss.destinationId = connectedTamerId;
		client.Send(msgLoss, loss);
		netBattle = false;
		prizeMonster = null;
		this.gameObject.GetComponent<scriptMonsters>().HealTeam();
		Debug.Log("NET: Sending Battle Loss");
		netCount = 0.3f;
		disconnectAfterBattleEnd = true;
		tamerId = -1;
	}

	/// <summary>
	/// Handler for the peer's loss message, meaning this side won. It destroys the battle screen,
	/// adds any prize the peer sent (split back on '='), shows the win message, heals the team and
	/// asks Update to disconnect and save. This side's own staked prize stays in prizeMonster, and
	/// Update gives it back.
	/// </summary>
	void BattleWin(NetworkMessage m)
	{
		BattleLoss winStatement = m.ReadMessage<BattleLoss>();
		battleWon = true;
		GameObject.Destroy(GameObject.FindGameObjectWithTag("BattleScreen"));

		if (winStatement.prizeMonster != null && winStatement.prizeMonster != string.Empty && winStatement.prizeMonster.Length > 0)
    {
      Debug.Log("Won PRIZE!: "+winStatement.prizeMonster);
      string monMes = winStatement.prizeMonster;
      string[] monE = monMes.Split('=');
      global.GetComponent<scriptMonsters>().AddMonsterExtract(monE,true);
		}
		global.GetComponent<scriptUIHandler>().ShowMessage("You are the winner!", true, string.Empty, false);
		Debug.Log("NET: Received Win!");
		netBattle = false;
		this.gameObject.GetComponent<scriptMonsters>().HealTeam();
		disconnectAfterBattleEnd = true;
		tamerId = -1;
	}

	/// <summary>
	/// Runs every frame: counts down the network timers, restores the button modal after a trade,
	/// finishes a battle once its screen is gone and ends a stalled net battle. While the menu is
	/// open and no message is playing, it also reads input for the current menu mode. Each mode's
	/// block checks menuDelay, and the party-picker poll at the end serves both battle and trade
	/// mode.
	/// </summary>
	private void Update()
	{
    netCount -= Time.deltaTime;
    tradeTamerConnectionTimer -= Time.deltaTime;

    if (watchForMenuDisable==true)
    {
      if (miscMenuButtonsModal.active == false || miscMenuButtonsModal.transform.parent.gameObject.active == false)
      {
        miscMenuButtonsModal.SetActive(true);
        miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
        showDiaBG = false;
        watchForMenuDisable = false;
      }
    }

    // Runs only once the battle screen is gone, so the disconnect and the save wait until the
    // battle has closed.
    if (disconnectAfterBattleEnd == true && GameObject.FindGameObjectWithTag("BattleScreen") == null)
		{
		  if (IsConnected() == true)
			{
				client.Disconnect();
				miscMenuButtons[0].SetActive(false);
				miscMenuButtons[1].SetActive(false);
				miscMenuButtons[2].SetActive(false);
				miscMenuButtons[3].SetActive(false);
				miscMenuButtons[4].SetActive(false);
			}
			if (prizeMonster != null)
			{
				UnityEngine.Debug.Log("Adding your monster back");
				global.GetComponent<scriptMonsters>().AddMonsterExtract(prizeMonster,true);
				prizeMonster = null;
			}
			global.GetComponent<scriptSaveFileHandler>().Save();
			player.GetComponent<scriptOWPlayer>().SetCanMove(true);
			disconnectAfterBattleEnd = false;
		}
		if (netBattle == true)
		{
			lastSync += Time.deltaTime;
			// After 120 seconds without a sync, the battle is abandoned only if the screen is in
			// menuState 10 or 11. In any other state the timer keeps growing and the check repeats
			// every frame.
			if (lastSync > 120)
			{
				GameObject battleScreen = GameObject.FindGameObjectWithTag("BattleScreen");
				if (battleScreen != null)
				{
					if (battleScreen.GetComponent<scriptBattle>().menuState == 10 ||
						battleScreen.GetComponent<scriptBattle>().menuState == 11)
					{
						GameObject.Destroy(battleScreen.transform.gameObject);
						global.GetComponent<scriptUIHandler>().ShowMessage("Opponent has lost connection to the server!", true, "SERVER", false);
						Debug.Log("Opponent has lost connection to the server!");
						SetMenuMode(0);
						Toggle(false, false);
						netBattle = false;
						miscMenuButtons[0].SetActive(false);
						miscMenuButtons[1].SetActive(false);
						miscMenuButtons[2].SetActive(false);
						miscMenuButtons[3].SetActive(false);
						miscMenuButtons[4].SetActive(false);
						miscMenuButtonsModal.transform.localPosition = new Vector3(0f, -2.47f, 0f);
					}
				}
			}
		}
		if (menuEntered == true && global.GetComponent<scriptUIHandler>().MessageComplete())
		{
			menuDelay -= Time.deltaTime;
      netTimer -= Time.deltaTime;
			disconnectTimer -= Time.deltaTime;

      // Top level: button 0 connects and opens the battle lobby, button 1 connects and opens
      // trading, and button 3 or cancel closes the menu.
      if (menuMode == 0 && menuDelay < 0)
			{
        if (this.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelay<0)
				{
					switch (menuPos)
					{
						case 0: SetupConnection(); SetMenuMode(1); break;
						case 1: SetupConnection(); SetMenuMode(2); break;
						case 2: break;
						case 3: Toggle(false, false); disconnectTimer = 2; break;
					}
				}
        if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelay < 0)
        {
          Toggle(false, false); disconnectTimer = 2;
        }

        // The cursor can reach button 4 even though SetMenuMode(0) hides it.
        if (this.GetComponent<scriptInputManager>().OnButtonDown("down") && menuPos < 4)
				{
					menuPos++;
					UpdateButtonColors();
				}
				if (this.GetComponent<scriptInputManager>().OnButtonDown("up") && menuPos > 0)
				{
					menuPos--;
					UpdateButtonColors();
				}
			}
			// Battle lobby. While a challenge prompt is up, only its accept and cancel are read.
			if (menuMode == 1 && menuDelay < 0)
			{
        if (showBattleStartPrompt == false)
				{
					switch (menuDepth)
					{
						case 0:
							if (this.GetComponent<scriptInputManager>().OnButtonDown("down"))
							{
									// Unregistered, the cursor moves between buttons 0 and 1;
									// registered, between buttons 2 and 4.
									if ((tamerId > -1 && menuPos < 4) || (tamerId == -1 && menuPos < 1))
									{
										menuPos++;
										UpdateButtonColors();
									}
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("up"))
							{
								if ((tamerId == -1 && menuPos > 0) || (tamerId != -1 && menuPos > 2))
								{
									menuPos--;
									UpdateButtonColors();
								}
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("accept"))
							{
								switch (menuPos)
								{
									case 0:
										// Registers and then asks for the list. tamerId itself
										// arrives later through SupplyTamerProfile, so the
										// registered buttons appear before the id is set.
										if (tamerId == -1)
										{
											if (IsConnected() == true)
											{
												Register();
												GrabTamerList();
												miscMenuButtons[0].SetActive(false);
												miscMenuButtons[1].SetActive(false);
												miscMenuButtons[2].SetActive(true);
                        miscMenuButtons[3].SetActive(true);
                        miscMenuButtons[4].SetActive(true);
                        menuPos = 2;
                        UpdateButtonColors();
                      }
										}
										break;
									case 1:
                    // Opens the party picker to stake a prize. menuDepth -1 parks the lobby until
                    // the poll at the end of Update sees a choice.
                    this.gameObject.GetComponent<scriptUIHandler>().TogglePartySelect(true, false, -1);
                    waitOnPartyMonSelect = true;
                    miscMenuButtons[0].SetActive(false);
                    miscMenuButtons[1].SetActive(false);
                    miscMenuButtons[2].SetActive(false);
                    miscMenuButtons[3].SetActive(false);
                    miscMenuButtons[4].SetActive(false);
                    menuDepth = -1;
                    break;
									case 2:
										//Start battling
										menuDepth = 1;
										tamerButtons[0].GetComponent<SpriteRenderer>().sprite = buttonSprites[1];
										break;
									case 3:
										GrabTamerList();
										break;
									case 4:
                    // Challenge by typed id: the list is refreshed so the entered id can be
                    // matched, and depth 4 waits for enter.
                    GrabTamerList();
                    //start text area entry
                    this.gameObject.GetComponent<scriptUIHandler>().ToggleTextEntry("Enter Tamer ID:");
										textArea.transform.localPosition = new Vector3(1.771f,0.289f,0);
										showDiaBG = true;
                    menuDepth = 4;
                    break;
                  case 5:
                    SetMenuMode(0);
                    break;
								}
							}
							// Cancel at the top of the lobby leaves the server and returns to the
							// top level.
							if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								DisconnectFromServer();
								SetMenuMode(0);
							}
							break;
						case 1:
							// Grid of five columns. Down adds 5, only from the first row and only
							// when that cell exists and holds an id above 0. Up subtracts 5, and
							// right and left step by one while another listed tamer exists.
							// Example: with 9 tamers, menuPos1 2 moves down to 7.
							bool hasChanged = false;
							if (this.GetComponent<scriptInputManager>().OnButtonDown("down"))
							{
								if (menuPos1 < 4 && clients.Length > menuPos1 + 5) { if (clients[menuPos1 + 5] > 0) { menuPos1 += 5; hasChanged = true; } }
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("up"))
							{
								if (menuPos1 > 4)
								{
									menuPos1 -= 5;
									hasChanged = true;
								}
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("right"))
							{
								if (menuPos1 < 4 || (menuPos1 > 4 && menuPos < 9))
								{
									if (clients.Length > menuPos1 + 1)
									{
										menuPos1++;
										hasChanged = true;
									}
								}
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("left"))
							{
								if (menuPos1 > 0)
								{
									menuPos1 -= 1;
                   hasChanged = true;
								}
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("accept"))
							{
								menuDepth = 2;
								hasChanged = true;
							}
							if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
							{
								menuDepth = 0;
								hasChanged = true;
							}
							// Only the cell at menuPos1 gets the highlighted sprite.
							if (hasChanged)
							{
								for (int i = 0; i < tamerButtons.Length; i++)
								{
									if (i != menuPos1)
									{
										tamerButtons[i].GetComponent<SpriteRenderer>().sprite = buttonSprites[0];
									}
									else
									{
										tamerButtons[i].GetComponent<SpriteRenderer>().sprite = buttonSprites[1];
									}
								}
							}
							break;
          // The popup: row 0 (Challenge) raises the outgoing prompt, and row 1 (Prize) shows the
          // prize panel. Both go to depth 3.
          case 2:
            if (this.GetComponent<scriptInputManager>().OnButtonDown("up") && menuPos2 > 0)
            {
              menuPos2 -= 1;
            }
            else if (this.GetComponent<scriptInputManager>().OnButtonDown("down") && menuPos2 < 1)
            {
              menuPos2 += 1;
            }
            else if (this.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
              if (menuPos2 == 0)
              {
                //request battle
                showBattleRequestPrompt = true;
              }
              if (menuPos2 ==1)
              {
              }
              menuDepth = 3;
            }
            else if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
            {
              menuDepth = 1;
              menuPos2 = 0;
            }
            break;
          // Accept on Challenge sends the challenge for the selected grid index. Cancel always
          // returns to the grid at depth 1, whichever row was chosen.
          case 3:
            if (this.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
              if (menuPos2 == 0)
              {
                //request a battle from tamer
                RequestTamerConnection(menuPos1);
                showBattleRequestPrompt = false;
                menuDepth = 1;
              }
            }
            else if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
            {
              if (menuPos2 == 0)
              {
                showBattleRequestPrompt = false;
              }
              if (menuPos2 == 1)
              {
                menuDepth = 2;
              }
              menuDepth = 1;
            }
            break;
          // Enter challenges each listed tamer whose id text exactly equals the entry, then
          // returns to the lobby buttons with the cursor on 2. An id that is not in clients sends
          // nothing.
          case 4:
            if (this.GetComponent<scriptInputManager>().OnButtonDown("enter"))
            {
					  if (this.GetComponent<scriptUIHandler>().GetEntry().Length>0)
					  {
						  for (int i = 0; i < clients.Length; i++)
						  {
							  if (clients[i].ToString() == this.GetComponent<scriptUIHandler>().GetEntry())
							  {
								  RequestTamerConnection(i);
								  miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
								  miscMenuButtonsModal.SetActive(true);
							  }
						  }
						  textArea.transform.localPosition = new Vector3(0.193f, -0.034f, 0);
						  miscMenuButtonsModal.SetActive(true);
						  menuDepth = 0;
						  menuPos = 2;
						  UpdateButtonColors();
						  tradingMenuPosLowerBound = 2;
						  tradingMenuPosUpperBound = 2;
					  }
            }
            break;
					}
				}
				else
        {
          if (this.GetComponent<scriptInputManager>().OnButtonDown("accept"))
					{
						RespondTamerRequest(true);
						showBattleStartPrompt = false;
					}
					else if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
					{
						RespondTamerRequest(false);
						showBattleStartPrompt = false;
					}
				}
			}
			// Trading, paused while the party picker is open. The block under netTimer runs once a
			// second; the input handlers below it run on every frame that passes the checks.
			if (menuMode == 2 && menuDelay < 0 && waitOnPartyMonSelect==false)
			{
			  if (netTimer<0)
			  {
				  // With a partner and an offer, this resends the offer, refreshes the move names
				  // and, while this player has agreed, resends the agreement. PerformTrade on the
				  // partner's side acts on the first agreement that arrives after the partner has
				  // agreed as well.
				  if (tradeTamerIDDestination != -1 && tradeMonSend != null && tradeMonSend.Length > 0)
				  {
				    RequestTrade(tradeTamerIDDestination);
				    BufferTradeMonMoves();
            if (tradeAccept == true)
						{
							TradeAgree agreement = new TradeAgree();
							agreement.destinationId = tradeTamerIDDestination;
							client.Send(msgTradeAgree, agreement);
						}
					}
          if (tradeTamerIDDestination != -1 && tradeTamerConnectionTimer < 0)
          {
            TradeTamerDisconnected();
          }
          // Answer to the accept-trade dialogue. Choice "0" locks the pending id as partner and
          // leaves only the offer button. Any answer clears depth 5 and pins the cursor range to
          // button 2.
          if (menuDepth == 5 && this.gameObject.GetComponent<scriptUIHandler>().GetChoiceReport().Length > 0)
          {
            player.GetComponent<scriptOWPlayer>().Halt();
            if (this.gameObject.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
            {
              tradeTamerIDDestination = tradeTamerIDDestinationTemp;
              showDiaBG = false;
              tradeTamerConnectionTimer = 300;
              menuDelay = 0.5f;
              miscMenuButtons[0].SetActive(false);
              miscMenuButtons[1].SetActive(false);
              miscMenuButtons[2].SetActive(true);
              miscMenuButtons[3].SetActive(false);
              miscMenuButtons[4].SetActive(false);
              menuPos = 2;
              UpdateButtonColors();
            }
            menuDepth = 0;
            miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
					  tradingMenuPosLowerBound = 2;
					  tradingMenuPosUpperBound = 2;
				  }
				  netTimer = 1;
			  }
				// Buttons: 0 registers as a trader, 1 opens id entry, 2 opens the party picker to
				// choose an offer, and 3 agrees to the trade.
				if (this.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDepth == 0 && menuDelay<0)
				{
					switch (menuPos)
					{
						case 0:
							// REGISTER as a trader
							if (tamerId == -1)
							{
								if (IsConnected() == true)
                {
                  RegisterTrader();
                  miscMenuButtons[0].SetActive(false);
                  miscMenuButtons[1].SetActive(true);
                  miscMenuButtons[2].SetActive(false);
                  miscMenuButtons[3].SetActive(false);
                  miscMenuButtons[4].SetActive(false);
                  menuPos = 1;
                  tradingMenuPosLowerBound = 1;
                  tradingMenuPosUpperBound = 1;
                  UpdateButtonColors();
                }
							}
							break;
						case 1:
							// TRADE ID
							this.gameObject.GetComponent<scriptUIHandler>().ToggleTextEntry("Enter Tamer ID:");
              showDiaBG = true;
              menuDepth = 4;
							break;
						case 2:
							this.gameObject.GetComponent<scriptUIHandler>().TogglePartySelect(true, false, -1);
              miscMenuButtonsModal.SetActive(false);
              waitOnPartyMonSelect = true;
							break;
						case 3:
							TradeAgree agreement = new TradeAgree();
							agreement.destinationId = tradeTamerIDDestination;
							// tradeAccept stays true, so Update resends the agreement every second
							// until PerformTrade or the receipt handler clears it.
							tradeAccept = true;
              miscMenuButtons[3].GetComponentInChildren<SpriteRenderer>().color = new Color(0.5f, 0.99f, 33f);
							tradeReject = false;
							Debug.Log("AGREEING TO:"+tradeTamerIDDestination.ToString());
							client.Send(msgTradeAgree, agreement);
							break;
						case 4:
							break;
						case 5:
							if (this.gameObject.GetComponent<scriptUIHandler>().GetChoiceReport().Length > 0)
							{
								if (this.gameObject.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
								{
									RespondTradeRequest(true);
                  miscMenuButtons[0].SetActive(false);
                  miscMenuButtons[1].SetActive(false);
                  miscMenuButtons[2].SetActive(true);
                  miscMenuButtons[3].SetActive(false);
                  miscMenuButtons[4].SetActive(false);
                  menuPos = 2;
                  UpdateButtonColors();
									tradingMenuPosLowerBound = 2;
									tradingMenuPosUpperBound = 2;
								}
                miscMenuButtonsModal.SetActive(true);
              }
							break;
					}
				}
				// An entry that is not a number becomes -1 and sends nothing; any other number
				// starts RequestTrade.
				if (this.GetComponent<scriptInputManager>().OnButtonDown("enter") && menuDepth == 4)
				{
					int res = -1;
					if (!int.TryParse(this.gameObject.GetComponent<scriptUIHandler>().GetEntry(), out res)) res = -1;
					if (res != -1)
					{
						UnityEngine.Debug.Log("RET:" + res.ToString());
						RequestTrade(res);
					}
					textArea.transform.localPosition = new Vector3(0.193f, -0.034f, 0);
					miscMenuButtonsModal.SetActive(true);
					menuDepth = 0;
          miscMenuButtons[0].SetActive(false);
          miscMenuButtons[1].SetActive(false);
          miscMenuButtons[2].SetActive(true);
          miscMenuButtons[3].SetActive(false);
          miscMenuButtons[4].SetActive(false);
          showDiaBG = false;
        }
				// Up and down stay inside the current trading bounds; moving down also needs a
				// live connection.
				if (this.GetComponent<scriptInputManager>().OnButtonDown("up") && menuPos > 0 && menuPos>tradingMenuPosLowerBound)
				{
          menuPos--;
          UpdateButtonColors();
        }
				if (this.GetComponent<scriptInputManager>().OnButtonDown("down") && menuPos < 4 && IsConnected() == true && menuPos < tradingMenuPosUpperBound)
				{
          menuPos++;
          UpdateButtonColors();
        }
				// Cancel drops the partner and both offers and disconnects. No trade message is
				// sent from here.
				if (this.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
				{
					tradeTamerIDDestination = -1;
          tradeTamerIDDestinationTemp = -1;
          tradeMonSend = new string[0];
          tradeMonReceive = new string[0];
          DisconnectFromServer();
					SetMenuMode(0);
				}
				// Select toggles the stats overlay, but only once a partner's offer is shown.
				if (this.GetComponent<scriptInputManager>().OnButtonDown("select"))
				{
					if (tradeMonReceive.Length > 0)
					{
            showTradeStats = !showTradeStats;
          }
        }
			}
			// Polls the party picker. A value above -1 is the chosen party index, -9 means the
			// picker was closed without a choice, and any other value keeps waiting.
			if (waitOnPartyMonSelect)
			{
				if (menuMode == 1)
				{
					int monip = this.gameObject.GetComponent<scriptUIHandler>().GetPartySelect();
					if (monip > -1)
					{
						waitOnPartyMonSelect = false;
						PrizeFromParty(monip);
						miscMenuButtons[0].SetActive(true);
						miscMenuButtons[1].SetActive(true);
						menuDepth = 0;
						menuDelay = 0.2f;
					}
					if (monip == -9)
					{
            waitOnPartyMonSelect = false;
            miscMenuButtons[0].SetActive(true);
            miscMenuButtons[1].SetActive(true);
            menuDepth = 0;
            menuDelay = 0.2f;
          }
				}
				if (menuMode == 2)
				{
          int monip = this.gameObject.GetComponent<scriptUIHandler>().GetPartySelect();
					if (monip > -1)
					{
						waitOnPartyMonSelect = false;
						// Once an offer is picked, the cursor moves to agree (button 3) and the
						// range becomes 3 to 4.
						SetTradeOfferFromParty(monip);
						miscMenuButtonsModal.SetActive(true);
						menuDepth = 0;
						menuDelay = 0.2f;
						miscMenuButtons[0].SetActive(false);
						miscMenuButtons[1].SetActive(false);
						miscMenuButtons[2].SetActive(false);
						miscMenuButtons[3].SetActive(true);
						miscMenuButtons[4].SetActive(true);
            menuPos = 3;
						UpdateButtonColors();
						tradingMenuPosLowerBound = 3;
            tradingMenuPosUpperBound = 4;
          }
          if (monip == -9)
					{
            waitOnPartyMonSelect = false;
            miscMenuButtonsModal.SetActive(true);
            miscMenuButtonsModal.transform.parent.gameObject.SetActive(true);
            menuPos = 2;
            UpdateButtonColors();
            menuDepth = 0;
            menuDelay = 0.2f;
					}
				}
			}
		}
	}
}
