/*
 * Runs a relay server that keeps one roster of tamers for battles and one for trades, and passes
 * messages between their clients. Awake strips the scene down to this object and starts listening.
 * Each message id is bound to a handler that adds to a roster, answers from it, or resolves a
 * tamer id to a connection id and forwards the message there. Battle messages resolve through
 * clientList, trade messages through tradeClientList, and GetUniqueId draws ids that are unused in
 * either list.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkHandler : MonoBehaviour
{
	
	public Sprite backdrop;
	public int masterServerPort;
	private bool master_ready = false;
	public bool isServer;

	/// <summary>
	/// Custom message ids; clients must use the same numbers for each message type so it reaches
	/// the matching handler here.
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
	/// Latest status line, overwritten by most handlers and drawn by OnGUI.
	/// </summary>
	string msg = "Not Initialized";

	/// <summary>
	/// Battle roster; it grows by one per received profile and shrinks on disconnect, so its order
	/// is not stable.
	/// </summary>
	public TamerProfile[] clientList = new TamerProfile[0];
	/// <summary>
	/// Trade roster, kept apart from clientList; tamer ids stay unique across both lists because
	/// GetUniqueId scans both.
	/// </summary>
	public TamerProfile[] tradeClientList = new TamerProfile[0];

	/// <summary>
	/// Pool of monster extract strings offered by clients; the shown handlers only ever append to
	/// it.
	/// </summary>
	public string[] netEggs = new string[0];

	/// <summary>
	/// Only the server instance survives; any other instance destroys itself.
	/// </summary>
	void Awake(){
		if (!isServer) {
			Destroy (gameObject);
		} else {
			Application.runInBackground = true;
			// Removes every other object except those tagged MainCamera or named Scene Loader, and
			// disables a MainCamera's scriptCamFollowPlayer, leaving a bare server screen.
			GameObject[] obj = FindObjectsOfType<GameObject> ();
			for (int i=0; i < obj.Length; i++) {
				if (obj [i] != gameObject) {
					if (obj [i].tag != "MainCamera" && obj [i].name != "Scene Loader") {
						Destroy (obj [i]);
					}
					if (obj [i].tag == "MainCamera" && obj [i].GetComponent<scriptCamFollowPlayer> () != null) {
						obj[i].GetComponent<scriptCamFollowPlayer>().enabled = false;
					}
				}
			}
			InitializeServer ();
		}
	}

	public void InitializeServer(){
		// This guard makes repeated calls do nothing once the server is listening.
		if (NetworkServer.active) {
			return;
		}

		// One reliable fragmented channel, so large messages are split and reassembled;
		// configuration, with up to 4000 connections, is set before Listen.
		ConnectionConfig cc = new ConnectionConfig ();
		cc.AddChannel (QosType.ReliableFragmented);
		NetworkServer.Configure (cc, 4000);

		NetworkServer.Listen (masterServerPort);
		Debug.Log("MasterServer Initialized");
		msg = "MasterServer is ready";

		NetworkServer.RegisterHandler (MsgType.Connect, OnServerConnect);
		NetworkServer.RegisterHandler (MsgType.Disconnect, OnServerDisconnect);
		NetworkServer.RegisterHandler (MsgType.Error, OnServerError);

		// Registration takes two steps: msgInitialConnection hands out an id, then msgTamerProfile
		// stores the client's profile.
		NetworkServer.RegisterHandler (msgInitialConnection, OnClientRegister);
		NetworkServer.RegisterHandler (msgTamerProfile, ReceivedTamerProfile);
		NetworkServer.RegisterHandler (msgRequestTamerListing, RequestForTamerListing);
		NetworkServer.RegisterHandler (msgRequestTamerConnection, RequestForTamerConnection);
		NetworkServer.RegisterHandler (msgTamerRequestResponse, TamerResponseSupplied);
		NetworkServer.RegisterHandler (msgPreBattleSync, SendPreBattleSync);
		NetworkServer.RegisterHandler (msgBattleSync, SendBattleSync);
		NetworkServer.RegisterHandler (msgThanks, Thank);
		NetworkServer.RegisterHandler (msgLoss, SendBattleLoss);
		NetworkServer.RegisterHandler (msgDisconnectRequest, ClientDisconnect);

		NetworkServer.RegisterHandler (msgTradeProfile, RegisterTrade);
		NetworkServer.RegisterHandler (msgTradeRequest, RequestTrade);
		NetworkServer.RegisterHandler (msgTradeAgree, AgreeTrade);
		NetworkServer.RegisterHandler (msgTradeCancel, CancelTrade);
		NetworkServer.RegisterHandler (msgTradeConfirmReceived, ConfirmReceivedTrade);
		NetworkServer.RegisterHandler (msgNetEggSend, NetEggAdd);
		NetworkServer.RegisterHandler (msgNetEggRequest, NetEggSend);

		InitPorts ();
		master_ready = true;
	}

	void InitPorts(){
	}

	void OnServerConnect(NetworkMessage m){
		msg = "Connection success! Connection ID:" + m.conn.connectionId;
	}

	/// <summary>
	/// Removes every entry whose connectionId matches the dropped connection from both rosters.
	/// Each removal copies the last entry into the freed slot and drops the final slot, so [A, B,
	/// C] losing B becomes [A, C, C] and then [A, C].
	/// </summary>
	void OnServerDisconnect(NetworkMessage m){
		msg = "Disconnected...";
		Debug.Log(msg);
		for (int i=0; i<clientList.Length; i++) {
			if (clientList [i].connectionId == m.conn.connectionId) {
				clientList [i] = clientList [clientList.Length - 1];
				TamerProfile[] temp = new TamerProfile[clientList.Length - 1];
				for (int j = 0; j < temp.Length; j++) {
					temp [j] = clientList [j];
				}
				clientList = temp;
			}
		}

		for (int i=0; i<tradeClientList.Length; i++) {
			if (tradeClientList [i].connectionId == m.conn.connectionId) {
				tradeClientList [i] = tradeClientList [tradeClientList.Length - 1];
				TamerProfile[] temp = new TamerProfile[tradeClientList.Length - 1];
				for (int j = 0; j < temp.Length; j++) {
					temp [j] = tradeClientList [j];
				}
				tradeClientList = temp;
			}
		}

	}

	void OnServerError(NetworkMessage m){
		msg = "Server Error!";
	}

	/// <summary>
	/// Picks a fresh tamer id and sends it back to the same connection; the id is not recorded
	/// anywhere until a profile arrives on msgTamerProfile.
	/// </summary>
	void OnClientRegister(NetworkMessage m){
		msg = "Client Connected!";
		RequestForTamerProfile message = new RequestForTamerProfile();
		message.tamerId = GetUniqueId();
		NetworkServer.SendToClient(m.conn.connectionId, msgRequestForTamerProfile, message);
	}

	/// <summary>
	/// Appends the profile and stamps it with the sender's connection id, while tamerId is kept
	/// exactly as the message carries it. Every call appends, so two profiles from one connection
	/// give two entries.
	/// </summary>
	void ReceivedTamerProfile(NetworkMessage m){
		TamerProfile[] temp = new TamerProfile[clientList.Length + 1];
		clientList.CopyTo (temp, 0);
		clientList = temp;

		TamerProfile tp = m.ReadMessage<TamerProfile> ();
		tp.connectionId = m.conn.connectionId;
		clientList [(clientList.Length -1)] = tp;
		msg = "Tamer " + tp.name + " Registered!";
	}

	/// <summary>
	/// Fill sizes the ClientList arrays to the roster length, so an empty roster sends empty
	/// arrays; each entry is then copied to the same index, with weight widened from int to double.
	/// </summary>
	void RequestForTamerListing(NetworkMessage m){
		msg = "Supplied Tamer Listing";
		ClientList cl = new ClientList ();
		cl.Fill (clientList.Length);
		for (int i=0; i<clientList.Length; i++) {
			Debug.Log ("Filling Tamer:" + clientList [i].tamerId);	
			cl.tamerId [i] = clientList [i].tamerId;
			cl.name [i] = clientList [i].name;
			cl.paletteID [i] = clientList [i].paletteId;
			cl.slogan [i] = clientList [i].slogan;
			cl.weight [i] = clientList [i].weight;
			cl.spriteID [i] = clientList [i].spriteId;
			cl.prizeMonster [i] = clientList [i].prizeMonster;
		}

		NetworkServer.SendToClient (m.conn.connectionId, msgTamerList, cl);
	}

	void RequestForTradeTamerListing(NetworkMessage m){
		msg = "Supplied Trade Tamer Listing";
		ClientList cl = new ClientList ();
		cl.Fill (tradeClientList.Length);
		for (int i=0; i<tradeClientList.Length; i++) {
			Debug.Log ("Filling Trade Tamer:" + tradeClientList [i].tamerId);	
			cl.tamerId [i] = tradeClientList [i].tamerId;
			cl.name [i] = tradeClientList [i].name;
			cl.paletteID [i] = tradeClientList [i].paletteId;
			cl.slogan [i] = tradeClientList [i].slogan;
			cl.weight [i] = tradeClientList [i].weight;
			cl.spriteID [i] = tradeClientList [i].spriteId;
			cl.prizeMonster [i] = tradeClientList [i].prizeMonster;
		}

		NetworkServer.SendToClient (m.conn.connectionId, msgTamerList, cl);
	}

	/// <summary>
	/// Delivers the request to the tamer named in rtc.tamerId; sourceid is only passed along.
	/// </summary>
	void RequestForTamerConnection(NetworkMessage m){
		msg = "Request for Tamer Connection";
		RequestTamerConnection rtc = m.ReadMessage<RequestTamerConnection> ();
		msg += "\n" + rtc.tamerId + " - " + rtc.sourceid;
		NetworkServer.SendToClient (TamerIdToConnectionId (rtc.tamerId), msgRequestTamerConnection, rtc);
	}

	/// <summary>
	/// Routes the answer to destinationId through the battle roster.
	/// </summary>
	void TamerResponseSupplied(NetworkMessage m){
		msg = "Tamer Connection Responded to";
		TamerRequestResponse trr = m.ReadMessage<TamerRequestResponse> ();
		msg += "\n" + trr.tamerId + " challenge " + trr.destinationId + " answer " + trr.response;
		Debug.Log (trr.tamerId + " challenge " + trr.destinationId + " answer " + trr.response);
		NetworkServer.SendToClient (TamerIdToConnectionId (trr.destinationId), msgTamerRequestResponse, trr);
	}

	/// <summary>
	/// Pre-battle data goes to the tamer whose id is inside the message itself.
	/// </summary>
	void SendPreBattleSync(NetworkMessage m){
		PreBattleSync pb = m.ReadMessage<PreBattleSync> ();
		NetworkServer.SendToClient (TamerIdToConnectionId (pb.tamerId), msgPreBattleSync, pb);
		msg = "Sending pre battle info to " + pb.tamerId.ToString () + "...";
	}

	void SendBattleSync(NetworkMessage m){
		msg = "Request for Tamer Connection";
		BattleSync bs = m.ReadMessage<BattleSync> ();
		NetworkServer.SendToClient (TamerIdToConnectionId (bs.destinationId), msgBattleSync, bs);
	}

	/// <summary>
	/// Battle syncs and losses are both routed by destinationId through the battle roster.
	/// </summary>
	void SendBattleLoss(NetworkMessage m){
		msg = "Sending Loss";
		BattleLoss bl = m.ReadMessage<BattleLoss> ();
		NetworkServer.SendToClient (TamerIdToConnectionId (bl.destinationId), msgLoss, bl);
	}

	/// <summary>
	/// Grows the trade roster before reading the profile, so while GetUniqueId runs the last slot
	/// is still null, which is why GetUniqueId null-checks trade entries. Unlike the battle path,
	/// the server assigns the tamerId itself and echoes the profile on msgTradeProfile so the
	/// client learns its id.
	/// </summary>
	void RegisterTrade(NetworkMessage m){
		TamerProfile[] temp = new TamerProfile[tradeClientList.Length + 1];
		tradeClientList.CopyTo (temp, 0);
		tradeClientList = temp;

		TamerProfile tp = m.ReadMessage<TamerProfile> ();
		tp.connectionId = m.conn.connectionId;
		tp.tamerId = GetUniqueId ();
		tradeClientList [(tradeClientList.Length -1)] = tp;
		NetworkServer.SendToClient (tp.connectionId, msgTradeProfile, tp);
		msg = "Trade Tamer " + tp.name + " Registered!";
	}

	/// <summary>
	/// This relay and the three after it resolve destinationId through tradeClientList, not
	/// clientList.
	/// </summary>
	void RequestTrade(NetworkMessage m){
		msg = "Trade Request...";
		Debug.Log(msg);
		TradeRequest tr = m.ReadMessage<TradeRequest> ();
		NetworkServer.SendToClient (TradeTamerIdToConnectionId (tr.destinationId), msgTradeRequest, tr);
	}

	void AgreeTrade(NetworkMessage m){
		msg = "Trade Agreed...";
		Debug.Log(msg);
		TradeAgree a = m.ReadMessage<TradeAgree> ();
		NetworkServer.SendToClient (TradeTamerIdToConnectionId (a.destinationId), msgTradeAgree, a);
	}

	void CancelTrade(NetworkMessage m){
		msg = "Trade Cancel...";
		Debug.Log(msg);
		TradeCancel c = m.ReadMessage<TradeCancel> ();
		NetworkServer.SendToClient (TradeTamerIdToConnectionId (c.destinationId), msgTradeCancel, c);
	}

	void ConfirmReceivedTrade(NetworkMessage m){
		msg = "Trade Confrim Received...";
		Debug.Log(msg);
		TradeConfirmReceived cr = m.ReadMessage<TradeConfirmReceived> ();
		NetworkServer.SendToClient (TradeTamerIdToConnectionId (cr.destinationId), msgTradeConfirmReceived, cr);
	}

	/// <summary>
	/// Adds the offered extract to the pool, then sends one pool entry picked with integer
	/// Random.Range back to the sender, found in the trade roster. With one egg in the pool,
	/// Range(0, 0) gives index 0, the egg just added.
	/// </summary>
	void NetEggAdd(NetworkMessage m){
		NetEggOffer no = m.ReadMessage<NetEggOffer> ();
		msg = "Recieving Net Egg from client:" + no.tamerId.ToString ();
		Debug.Log (msg);
		string[] temp = new string[netEggs.Length + 1];
		netEggs.CopyTo (temp, 0);
		netEggs = temp;
		netEggs [netEggs.Length - 1] = no.monExtract;

		NetEggOffer no2 = new NetEggOffer ();
		no2.monExtract = netEggs[UnityEngine.Random.Range(0,netEggs.Length-1)];
		NetworkServer.SendToClient (TradeTamerIdToConnectionId (no.tamerId), msgNetEggSend, no2);
	}

	/// <summary>
	/// Sends the entire pool, sharing the netEggs array itself, to the requester resolved through
	/// the battle roster, with msgNetEggSend as the id.
	/// </summary>
	void NetEggSend(NetworkMessage m){
		msg = "Sending All NetEggs";
		Debug.Log(msg);
		NetEggRequest n = m.ReadMessage<NetEggRequest> ();
		NetEggGenes ng = new NetEggGenes ();
		ng.monExtracts = netEggs;
		NetworkServer.SendToClient (TamerIdToConnectionId (n.tamerId), msgNetEggSend, ng);
	}

	/// <summary>
	/// Thanks go to destinationId through the battle roster.
	/// </summary>
	void Thank(NetworkMessage m){
		msg = "Thanking...";
		NetThanks n = m.ReadMessage<NetThanks> ();
		msg = "Thanking... " + n.destinationId.ToString ();
		NetworkServer.SendToClient (TamerIdToConnectionId (n.destinationId), msgThanks, n);
	}

	/// <summary>
	/// Client-requested leave: it prunes only clientList with the same swap-and-shrink as
	/// OnServerDisconnect, while the connection and any trade entry stay.
	/// </summary>
	void ClientDisconnect(NetworkMessage m){
		msg = "Disconnecting...";
		for (int i=0; i<clientList.Length; i++) {
			if (clientList [i].connectionId == m.conn.connectionId) {
				clientList [i] = clientList [clientList.Length - 1];
				TamerProfile[] temp = new TamerProfile[clientList.Length - 1];
				for (int j = 0; j < temp.Length; j++) {
					temp [j] = clientList [j];
				}
				clientList = temp;
			}
		}
	}

	/// <summary>
	/// Draws random ints in [0, 100000), since Random.Range with int bounds excludes the maximum,
	/// and retries until no entry in either roster holds that id.
	/// </summary>
	int GetUniqueId(){
		bool UniqueIdFound = false;
		int uniqueId = -1;
		while (!UniqueIdFound) {
			uniqueId = Mathf.FloorToInt(UnityEngine.Random.Range (0, 100000));
			UniqueIdFound = true;
			for (int i=0; i < clientList.Length; i++) {
				if (clientList [i].tamerId == uniqueId) {
					UniqueIdFound = false;
				}
			}
			for (int i=0; i < tradeClientList.Length; i++) {
				if (tradeClientList [i] != null && tradeClientList [i].tamerId == uniqueId) {
					UniqueIdFound = false;
				}
			}
		}
		if (uniqueId != -1) {
			msg = "ID GENERATED:" + uniqueId.ToString ();
			Debug.Log (msg);
		}
		return uniqueId;
	}

	/// <summary>
	/// Linear scan of the battle roster: the last match wins, and -1 comes back when nothing
	/// matches, as with an id that is only in tradeClientList.
	/// </summary>
	int TamerIdToConnectionId(int k){
		int connectionId = -1;
		for (int i=0; i < clientList.Length; i++) {
			if (clientList [i].tamerId == k) {
				connectionId = clientList [i].connectionId;
			}
		}
		Debug.Log ("Resolved Tamer ID " + k.ToString () + " to connection " + connectionId.ToString ());
		return connectionId;
	}

	/// <summary>
	/// Same lookup over tradeClientList, so ids found only in the battle roster resolve to -1 here.
	/// </summary>
	int TradeTamerIdToConnectionId(int k){
		int connectionId = -1;
		for (int i=0; i < tradeClientList.Length; i++) {
			if (tradeClientList [i].tamerId == k) {
				connectionId = tradeClientList [i].connectionId;
			}
		}
		Debug.Log ("Resolved Trade Tamer ID " + k.ToString () + " to connection " + connectionId.ToString ());
		return connectionId;
	}

	void Update(){

	}

	/// <summary>
	/// Draws the backdrop at its texture's pixel size from the top-left corner, then the title and
	/// msg on top; backdrop must be assigned.
	/// </summary>
	void OnGUI(){
		GUI.DrawTexture (new Rect (0, 0, backdrop.texture.width, backdrop.texture.height), backdrop.texture);
		GUI.Label (new Rect (0, 0, 500, 200), "SERVER");
		GUI.Label (new Rect (0, 20, 500, 200), "===================================");
		GUI.Label (new Rect (0, 40, 500, 200), msg);
	}
}
