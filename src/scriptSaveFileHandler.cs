/*
 * Saves and restores the game's state as text files in a Saves folder under
 * Application.persistentDataPath, and keeps a separate options file, monstercrown.ini, in the same
 * folder. Save gathers each subsystem's state into a string dictionary, and SaveDictionary writes
 * one 'key///value' line per entry, Base64-encoding the entries after the first six. Load rebuilds
 * that dictionary with LoadDictionary and passes it to one loader per section. The Legacy methods
 * use a second, line-ordered format: one StreamWriter or StreamReader is passed through every
 * section, so the call order defines the file layout. The platform string from scriptPlatform
 * picks which branch runs, and curSaveName names the file that save and load touch.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;
/// <summary>
/// Holds references to the scene objects whose state it serializes. Most reads and writes go
/// through components on global, player and worldLoader, and a few go through components on this
/// same GameObject.
/// </summary>
public class scriptSaveFileHandler : MonoBehaviour {				

	/// <summary>
	/// Object carrying the shared components read and written here, such as scriptPlatform,
	/// scriptUIHandler, scriptMonsters, scriptEventBools and scriptInventory.
	/// </summary>
	public GameObject global;
	/// <summary>
	/// Overworld player; its transform position and scriptOWPlayer fields are saved and restored.
	/// </summary>
	public GameObject player;
	public GameObject worldLoader;
	/// <summary>
	/// Prefab instantiated one unit below the player on load when flagAnneFollow is set and
	/// flagAppPuzzleSolve is not.
	/// </summary>
	public GameObject anneSpawn;

	/// <summary>
	/// Searched by texture name on load: a matching sprite and the three sprites after it become
	/// the player's four battle backgrounds, so the array is laid out in runs of four.
	/// </summary>
	public Sprite[] battleBG;
	/// <summary>
	/// File name inside the save directory used by Save, Load, LegacySave, LegacyLoad,
	/// SaveDictionary and LoadDictionary; SetNewSaveName and SetCurrentSaveName replace it.
	/// </summary>
	public string curSaveName = "mcSave0";

	private void InitializeSwitchFS()
	{
	}
	/// <summary>
	/// Saves .ini that represents options and customization.
	/// </summary>
	/// <returns>The INI.</returns>
	/// <param name="vals">Vals.</param>
	public int SaveINI(string vals)
	{		
		// Stays -1 for any platform other than pc, android or mac, including switch, so the caller
		// can tell the options were not written.
		int code = -1;
		switch (global.GetComponent<scriptPlatform> ().GetPlatform ()) {
		// The pc, android and mac branches do the same thing and all use GetSaveDir, so the INI
		// sits beside the save files.
		case "pc":										
			string path = GetSaveDir ();
			// File.Create truncates an existing options file, so the whole INI text is replaced
			// rather than appended; disposing the writer right after flushes it to disk.
			StreamWriter w = new StreamWriter (File.Create (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
			w.Write (vals);
			w.Dispose ();
			code = 0;
			break;

		case "android":			
			path = GetSaveDir ();
			w = new StreamWriter (File.Create (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
			w.Write (vals);
			w.Dispose ();
			code = 0;
			break;

		case "mac":			
			path = GetSaveDir ();
			w = new StreamWriter (File.Create (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
			w.Write (vals);
			w.Dispose ();
			code = 0;
			break;

		case "switch":
			break;
		}
		return code;
	}

	/// <summary>
	/// Loads .ini that represents options and customization.
	/// </summary>
	/// <returns>The INI.</returns>
	public string LoadINI()
	{		
		// Stays empty when the platform matches no case.
		string blob = string.Empty;
		switch (global.GetComponent<scriptPlatform> ().GetPlatform ()) {
			case "pc":		
				
				string path = GetSaveDir ();
				Debug.Log ("Loading Save:" + path + "monstercrown.ini");
				// File.OpenRead throws if monstercrown.ini does not exist yet, and nothing here
				// catches it, so a missing file reaches the caller as an exception.
				StreamReader r = new StreamReader (File.OpenRead (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
				blob = r.ReadToEnd ();
				Debug.Log ("READ IN BLOB:" + blob);
				r.Dispose ();
				break;

			case "android":			
				path = GetSaveDir ();
				Debug.Log ("Loading Save:" + path + "monstercrown.ini");
				r = new StreamReader (File.OpenRead (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
				blob = r.ReadToEnd ();
				Debug.Log ("READ IN BLOB:" + blob);
				r.Dispose ();
				break;

		case "mac":			
			path = GetSaveDir ();
			Debug.Log ("Loading Save:" + path + "monstercrown.ini");
			r = new StreamReader (File.OpenRead (path + "monstercrown.ini"), System.Text.Encoding.UTF8);
			blob = r.ReadToEnd ();
			Debug.Log ("READ IN BLOB:" + blob);
			r.Dispose ();
			break;

		case "switch":			
			// LoadBlobSwitch returns an empty string, so on switch the result is empty.
			blob = LoadBlobSwitch ("monstercrown.ini");
			Debug.Log ("READ IN BLOB:" + blob);
			break;
		}
		return blob;			
	}
		

	/// <summary>
	/// Constructs save file, delimited by special character. Stored as a text file ".csf".
	/// </summary>
	/// <returns>The dictionary.</returns>
	/// <param name="dict">Dict.</param>
	public int SaveDictionary(string saveName, Dictionary<string,string> dict)
	{
		
		// Becomes 0 only after every entry is written and the writer is disposed; any exception
		// inside the loop leaves it at -1.
		int success = -1;
		StreamWriter w;
		string path = GetSaveDir ();
		// Writes to curSaveName in the save directory; File.Create empties an existing file before
		// the first line is written.
		w = new StreamWriter (File.Create (path + curSaveName), System.Text.Encoding.UTF8);

		// Counts entries in enumeration order to choose between plain and encoded output.
		int index = 0;
		try {
		foreach(KeyValuePair<string, string> entry in dict)
		{
			Debug.Log ("WRITING" + entry.Key);
			// The first six entries enumerated are written as plain 'key///value' lines. Every
			// later entry has both its key and its value passed through EncryptString, joined by
			// the same '///' separator.
			if (index < 6) {
				w.WriteLine (entry.Key + "///" + entry.Value);
			} else {
				w.WriteLine (EncryptString(entry.Key) + "///" + EncryptString(entry.Value));
			}
				index++;
		}

		w.Dispose ();
		success = 0;
		}
		catch {}
		return success;
	}

	public int SaveDictionarySwitch(string saveName, Dictionary<string,string> dict)
	{
		int success = -1;
		return success;
	}
	/// <summary>
	/// Turn save file back into a dictionary.
	/// </summary>
	/// <returns>The dictionary.</returns>
	public Dictionary<string, string> LoadDictionary(string saveName)
	{		
		// Collects the key/value pairs from the file's lines; it stays empty when no line contains
		// the separator.
		Dictionary<string, string> dict = new Dictionary<string, string> ();
		string[] blob;
		// Platform is read from this GameObject's scriptPlatform here, while SaveINI and LoadINI
		// read global's.
		if (GetComponent<scriptPlatform> ().GetPlatform () == "nx") {
			string saveBlob = LoadBlobSwitch (saveName);
			Debug.Log ("READ IN BLOB:" + saveBlob);					
			// The string indexer takes its first character, so this splits on '['. LoadBlobSwitch
			// returns an empty string, which splits into one empty part and yields an empty
			// dictionary.
			blob = saveBlob.Split ("[" [0]);
		} else {
			string savePath = GetSaveDir ();
			Debug.Log ("Loading Save:" + savePath + curSaveName);
			// Reads curSaveName from the save directory; File.OpenRead throws if that file is
			// missing.
			StreamReader r = new StreamReader(File.OpenRead(savePath + curSaveName), Encoding.UTF8);	
			string ba = r.ReadToEnd ();
			r.Dispose ();
			Debug.Log ("READ IN BLOB:" + ba);				
			// Splits on '\n' only, giving one part per line written by SaveDictionary.
			blob = ba.Split ("\n" [0]);
		}
			int iterator = 0;
			for(int i = 0; i < blob.Length; i++)
			{
				// Splits on the full three-character separator. A line without it gives one part
				// and is skipped, which also drops the empty part after the final newline.
				string[] ent = blob [i].Split (new string[] { "///" }, StringSplitOptions.None);

				if (ent.Length > 1) {
					Debug.Log ("ADDING TO DICT:" + ent [0] + "///" + ent [1]);
					// Only lines that contain the separator advance iterator. The first five such
					// lines are added as read, and later ones are Base64-decoded.
					if (iterator < 5) {
						// Dictionary.Add throws on a repeated plain key, and this call sits
						// outside the try below, so such a line ends the load with an exception.
						dict.Add (ent [0], ent [1]);
					} else {
						try {
							// A decoded key already present is skipped, so the first occurrence
							// wins. Invalid Base64 makes DecryptString throw FormatException,
							// which is caught below and logged.
							if (!dict.ContainsKey (DecryptString (ent [0]))) {
								dict.Add (DecryptString (ent [0]), DecryptString (ent [1]));
							}
						} catch {
							Debug.Log ("Failed reading flag:" + ent [0]);
						}
					}
					iterator++;
				}
			}
		
		return dict;
	}	
	public string LoadBlobSwitch(string saveName)
	{
		// Returns an empty string for any name.
		string blob = string.Empty;
		return blob;
	}		
	public string GetSaveDir()
	{
		
		string path = string.Empty;
		string platform = global.GetComponent<scriptPlatform> ().GetPlatform ();
		// Every platform gets this same folder. It is created on first use so later File.Create
		// calls do not fail on a missing directory.
		path = Application.persistentDataPath + "/Resources/Saves/";
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}
		return path;			
	}							

	public string EncryptString(string s)
	{
		// Returns the Base64 text of the string's UTF-8 bytes; DecryptString reverses it exactly,
		// so any string round-trips through the pair.
		byte[] encodedBytes = System.Text.Encoding.UTF8.GetBytes(s);
		string encoded = Convert.ToBase64String(encodedBytes);
		return encoded;
	}
	public string DecryptString(string s)
	{
		// Throws FormatException when s is not valid Base64; LoadDictionary catches this per line.
		byte[] encodedBytes = System.Convert.FromBase64String(s);
		string decoded = System.Text.Encoding.UTF8.GetString(encodedBytes);
		return decoded;
	}
	public void SetNewSaveName()
	{
		// Candidate names run from mcSave0.csf to mcSave99.csf.
		string saveString = "mcSave";
		string extString = ".csf";
		string ovString = string.Empty;
		bool exists = true;
		//SEEK FOR NEW
		if (GetComponent<scriptPlatform> ().GetPlatform () != "nx") {
			// Takes the first index whose file is missing. With mcSave0.csf and mcSave1.csf
			// present, the loop stops at i = 2 and picks mcSave2.csf.
			for (int i = 0; i < 100; i++) {				
				exists = DoesFileExist (saveString + i.ToString () + extString);
				if (!exists) {
					ovString = saveString + i.ToString () + extString;
					break;
				}
			}
		}
		if (GetComponent<scriptPlatform> ().GetPlatform () == "nx") {

		}
		// When all hundred names exist, or the platform is nx, ovString is still empty and becomes
		// the save name.
		Debug.Log ("settling on file:" + ovString);
		curSaveName = ovString;
	}
	public void SetCurrentSaveName(string fn)
	{
		curSaveName = fn;
	}
	public string[] GetSaves()
	{		
		// Stays an empty array for platforms other than pc, android and mac.
		string[] pack = new string[0];
		if (GetComponent<scriptPlatform> ().GetPlatform () == "pc" || GetComponent<scriptPlatform> ().GetPlatform () == "android" || GetComponent<scriptPlatform> ().GetPlatform () == "mac") {
			string savePath = GetSaveDir ();
			if (savePath.Length > 0) {
				// Lists every file in the folder, including monstercrown.ini, since SaveINI writes
				// into the same directory.
				string[] pcFiles = Directory.GetFiles (savePath);

				Debug.Log ("Loading files from:" + savePath);
				// Uses five strings per file: file i fills indices 5i to 5i+4. For example, three
				// files give fifteen slots, and the second file starts at index 5.
				pack = new string[pcFiles.Length * 5];
				for (int i = 0; i < pcFiles.Length; i++) {					
					Debug.Log ("READING:" + pcFiles [i]);
					StreamReader r = new StreamReader (File.OpenRead (pcFiles [i]), System.Text.Encoding.UTF8);
					try {
						string ba = r.ReadToEnd();
						// Splits the whole file text on '///', not line by line, and takes parts
						// 1, 2, 3 and 6. Any file with fewer than seven parts throws here and
						// takes the catch branch.
						string[] ent = ba.Split(new string[] { "///" }, StringSplitOptions.None);
						string playTime = ent[1];
						string locale = ent[2];
						string area = ent[3];
						// The directory path ends with '/', so the last '/'-separated part is the
						// bare file name.
						string[] internalName = pcFiles [i].Split ("/" [0]);						
						// Slot order is file name, part 1, part 3, part 2, part 6: slot 2 receives
						// part 3 and slot 3 receives part 2.
						pack [i * 5] = internalName[internalName.Length-1];
						pack [i * 5 + 1] = playTime;
						pack [i * 5 + 2] = area;
						pack [i * 5 + 3] = locale;
						pack [i * 5 + 4] = ent[6].ToString();
					} catch {
						// The fallback still stores the file name in slot 0; only slot 1 is empty,
						// and slots 2 to 4 get fixed placeholder values.
						string[] internalName = pcFiles [i].Split ("/" [0]);
						pack [i * 5] = internalName[internalName.Length-1];
						// A file that is not a save is listed with a blank name.
						pack [i * 5 + 1] = string.Empty;
						pack [i * 5 + 2] = "0";
						pack [i * 5 + 3] = "0=0";
						pack [i * 5 + 4] = "0";
						Debug.Log ("Bad save:" + pcFiles[i]);
					}	
					// The reader is disposed after either branch, because the catch does not leave
					// the loop.
					r.Dispose ();
				}
			}
		}

		if (GetComponent<scriptPlatform> ().GetPlatform () == "nx") {
			
		}
		return pack;
	}
	public void LegacySave()
	{
		// Shows the loading UI and triggers the screen-effects save before anything is written.
		global.GetComponent<scriptUIHandler> ().ToggleLoading (true, true, 5f);
		global.GetComponent<scriptScreenEffects> ().Save ();
		StreamWriter w;
		string path = GetSaveDir ();
		// One writer is threaded through every section below, so this call order is the file
		// layout, and LegacyLoad reads it back in the same order. Adding, removing or reordering a
		// section here needs the matching change there.
		w = new StreamWriter (File.Create (path + curSaveName), System.Text.Encoding.UTF8);
		LegacySavePlayer(w);
		LegacySaveAchievements (w);
		LegacySaveFinances (w);
		LegacySaveAllFlags(w);
		LegacySaveAllMonsters(w);
		LegacySaveInventory (w);
		LegacySaveMusicPlaying (w);
		LegacySaveEncounters (w);
		LegacySaveExtra (w);
		w.Dispose ();
		Debug.Log ("SAVE: Complete");

	}
	public void Save()
	{			
		global.GetComponent<scriptUIHandler> ().ToggleLoading (true, true, 5f);
		global.GetComponent<scriptScreenEffects> ().Save ();
		// Each section adds its own keys with Dictionary.Add, which throws on a duplicate, so a
		// key may be added by only one section.
		Dictionary<string, string> dict = new Dictionary<string, string>();
		SavePlayer(dict);
		SaveAchievements (dict);
		SaveFinances (dict);
		SaveAllFlags(dict);
		SaveAllMonsters(dict);
		SaveInventory (dict);
		SaveMusicPlaying (dict);
		SaveEncounters (dict);
		SaveExtra (dict);
		// Platform is read from this GameObject; the return codes of both writers are discarded.
		if (GetComponent<scriptPlatform> ().GetPlatform () == "nx") {
			SaveDictionarySwitch (curSaveName, dict);
		} else {
			SaveDictionary (curSaveName, dict);
		}
		Debug.Log ("SAVE: Complete");
	}	
	private void LegacySavePlayer(StreamWriter w)
	{
		// Writes seven one-value lines in the order LegacyLoadPlayer reads them: name, pronoun
		// index, world layer, sub-layer, outfit as 'a=b', position as 'x+y+z' and save point as
		// 'x^y^z'.
		w.WriteLine (global.GetComponent<scriptUIHandler>().playerName);
		w.WriteLine (global.GetComponent<scriptUIHandler> ().pronounIndex);
		w.WriteLine (worldLoader.GetComponent<scriptWorldLoader> ().layer);
		w.WriteLine (player.GetComponent<scriptOWPlayer>().GetSubLayer()); 
		w.WriteLine (player.GetComponent<scriptOWPlayer> ().GetOutfit () [0] + "=" + player.GetComponent<scriptOWPlayer> ().GetOutfit () [1]);
		w.WriteLine (player.transform.position.x + "+" + player.transform.position.y +  "+" + player.transform.position.z);
		w.WriteLine (player.GetComponent<scriptOWPlayer> ().savePoint.x + "^" + player.GetComponent<scriptOWPlayer> ().savePoint.y +  "^" + player.GetComponent<scriptOWPlayer> ().savePoint.z);	


		// The eighth line packs eight '|'-separated fields: encounter flag, monsters each followed
		// by '^', level min, level max, delay, the battle timer floored to an int, the encounter
		// cap and play time. For example, a timer of 7.9 is written as 7.
		string encounter = string.Empty;
		encounter += player.GetComponent<scriptOWPlayer>().canEncounter+"|";
		string[] monsters = player.GetComponent<scriptOWPlayer>().monsters;
		for(int i = 0; i < monsters.Length; i++)
		{
			encounter += monsters [i] + "^";
		}
		encounter += "|";
		encounter += player.GetComponent<scriptOWPlayer>().levelMin+"|";
		encounter += player.GetComponent<scriptOWPlayer>().levelMax+"|";
		encounter += player.GetComponent<scriptOWPlayer>().encounterDelay+"|";
		encounter += Mathf.FloorToInt(player.GetComponent<scriptOWPlayer>().battleTimer)+"|";
		encounter += player.GetComponent<scriptOWPlayer> ().randomEncounterCap + "|";
		encounter += global.GetComponent<scriptUIHandler> ().GetPlayTime ();
		w.WriteLine (encounter);
	}
	private Dictionary<string, string> SavePlayer(Dictionary<string, string> dict)
	{
		dict.Add ("PLAYERNAME", global.GetComponent<scriptUIHandler>().playerName);
		// Outfit is written as 'a=b=' with a trailing '='. LoadPlayer splits it on '=' and passes
		// GetOutfit()[1] first and GetOutfit()[0] second to ChangeOutfit.
		dict.Add ("OUTFIT", player.GetComponent<scriptOWPlayer> ().GetOutfit () [0] + "=" + player.GetComponent<scriptOWPlayer> ().GetOutfit () [1]+"=");
		// Reads the first party slot, so the party must hold at least one entry when saving.
		int leaderInstance = global.GetComponent<scriptMonsters> ().party [0];
		string leadMon = global.GetComponent<scriptMonsters> ().InstanceToSprite(leaderInstance).name;
		int paletteID = global.GetComponent<scriptMonsters> ().InstanceToPaletteID (leaderInstance);
		// Lead monster is stored as '<sprite name>-<palette id>-'.
		dict.Add ("LEADMON", leadMon+"-"+paletteID+"-");
		dict.Add ("SAVEPLACE", "Somewhere");
		dict.Add ("SAVEVER", "1.0");
		dict.Add ("SEENCOUNT", GetSeenCount().ToString());
		dict.Add ("PRONOUN", global.GetComponent<scriptUIHandler> ().pronounIndex.ToString());
		dict.Add ("WORLDLAYER", worldLoader.GetComponent<scriptWorldLoader> ().layer.ToString());
		dict.Add ("WORLDSUBLAYER", player.GetComponent<scriptOWPlayer>().GetSubLayer().ToString()); 
		dict.Add ("WORLDPOSITION", player.transform.position.x + "+" + player.transform.position.y +  "+" + player.transform.position.z);
		dict.Add ("SAFEPOINT", player.GetComponent<scriptOWPlayer> ().savePoint.x + "^" + player.GetComponent<scriptOWPlayer> ().savePoint.y +  "^" + player.GetComponent<scriptOWPlayer> ().savePoint.z);	


		string encounter = string.Empty;
		// Concatenating with '' turns the bool into 'True' or 'False', which bool.Parse reads back
		// in LoadPlayer.
		encounter += player.GetComponent<scriptOWPlayer>().canEncounter+"";
		dict.Add ("CANENCOUNTER", encounter);
		encounter = string.Empty;
		string[] monsters = player.GetComponent<scriptOWPlayer>().monsters;
		for(int i = 0; i < monsters.Length; i++)
		{
			// Each monster is followed by '^', so {a, b} becomes 'a^b^'.
			encounter += monsters [i] + "^";
		}
		dict.Add("ENCOUNTERDATA", encounter);
		dict.Add ("ENCOUNTERLVLMIN", player.GetComponent<scriptOWPlayer> ().levelMin + "");
		dict.Add ("ENCOUNTERLVLMAX", player.GetComponent<scriptOWPlayer> ().levelMax + "");
		dict.Add ("ENCOUNTERDELAY", player.GetComponent<scriptOWPlayer> ().encounterDelay + "");
		// The timer is floored, so 7.9 is saved as 7 and the fraction is lost.
		dict.Add ("ENCOUNTERTIMER", Mathf.FloorToInt(player.GetComponent<scriptOWPlayer> ().battleTimer)+"");
		dict.Add ("ENCOUNTERCAP", player.GetComponent<scriptOWPlayer> ().randomEncounterCap + "");
		dict.Add ("PLAYTIME", global.GetComponent<scriptUIHandler> ().GetPlayTime ()+"");

		return dict;
	}	
	private void LegacySaveAchievements(StreamWriter w)
	{
		// Values are written with no separator, so LegacyLoadAchievements can read them back only
		// if every value is a single digit from 0 to 9.
		int[] achievs = global.GetComponent<scriptAchievements> ().GetAchievementExtract ();
		for (int i = 0; i < achievs.Length; i++) {
			w.Write (achievs [i]);
		}
		w.WriteLine();
	}
	private Dictionary<string, string> SaveAchievements(Dictionary<string, string> dict)
	{
		string achievs = string.Empty;
		int[] ach = global.GetComponent<scriptAchievements> ().GetAchievementExtract ();
		for (int i = 0; i < ach.Length; i++) 
		{
			// Puts a comma after every value, including the last: {1, 0, 2} becomes '1,0,2,'.
			achievs += ach [i]+",";
		}
		dict.Add ("ACHIEVEMENTS", achievs);
		return dict;
	}
	private int GetSeenCount()
	{
		// Counts caught-grid cells greater than zero; a grid of {0, 1, 2, 0} gives 2.
		int total = 0;
		int[] sData = global.GetComponent<scriptMonsters> ().GetCaughtGrid ();
		for(int i = 0; i < sData.Length; i++)
		{
			if (sData [i] > 0) {
				total++;
			}
		}
		return total;
	}
	private void LegacySaveFinances(StreamWriter w)
	{
		w.WriteLine (global.GetComponent<scriptFinances> ().wallet);
	}
	private Dictionary<string, string> SaveFinances(Dictionary<string, string> dict)
	{
		dict.Add ("MONEY", global.GetComponent<scriptFinances> ().wallet + "");
		return dict;
	}
	private void LegacySaveAllFlags(StreamWriter w)
	{
		string[] flagNames = global.GetComponent<scriptEventBools>().flagNames;
		for(int i = 0; i < flagNames.Length; i++)
		{
			bool val = global.GetComponent<scriptEventBools> ().GetValue (flagNames [i]);
			// Writes one 'name-True' or 'name-False' line per flag, closed by '***', which
			// LegacyLoadAllFlags uses as its end marker.
			w.WriteLine (flagNames[i]+"-"+val);
		}
		w.WriteLine ("***");
		Debug.Log ("SAVE: All Flags Written");
	}
	private Dictionary<string, string> SaveAllFlags(Dictionary<string, string> dict)
	{
		string flags = string.Empty;
		string[] flagNames = global.GetComponent<scriptEventBools>().flagNames;
		for(int i = 0; i < flagNames.Length; i++)
		{
			bool val = global.GetComponent<scriptEventBools> ().GetValue (flagNames [i]);
			// Flattens the pairs with '-' after both name and value: flags p and q give
			// 'p-True-q-False-'.
			flags += flagNames[i]+"-"+val+"-";
		}
		dict.Add ("FLAGS", flags);

		return dict;
	}
	private void LegacySaveAllMonsters(StreamWriter w)
	{
		// Writes blocks each closed by '***': one line per monster with '+' after each packet, the
		// caught grid as one digit string, then party, breeding and fusion ids one per line, then
		// eggs one per line.
		string[] monsters = global.GetComponent<scriptMonsters> ().list;
		for (int i = 0; i < monsters.Length; i++) {
			string[] packets = global.GetComponent<scriptMonsters> ().GetMonsterExtract (i);
			for (int j = 0; j < packets.Length; j++) {
				w.Write (packets [j] + "+");
			}
			w.WriteLine ();
		}			
		w.WriteLine ("***");

		int[] caughtGrid = global.GetComponent<scriptMonsters> ().GetCaughtGrid ();
		for (int i = 0; i < caughtGrid.Length; i++) {						
			w.Write (caughtGrid [i]);
		}				
		w.WriteLine ();
		w.WriteLine ("***");

		int[] party = global.GetComponent<scriptMonsters> ().party;
		for (int i = 0; i < party.Length; i++) {
			w.WriteLine (party [i]);
		}	
		w.WriteLine ("***");

		int[] breeding = global.GetComponent<scriptMonsters> ().breeding;
		for (int i = 0; i < breeding.Length; i++) {
			w.WriteLine (breeding [i]);
		}
		w.WriteLine ("***");
	
		int[] fusion = global.GetComponent<scriptMonsters> ().fusion;
		for (int i = 0; i < breeding.Length; i++) {
			w.WriteLine (fusion [i]);
		}
		w.WriteLine ("***");


		string[] eggs = global.GetComponent<scriptMonsters> ().GetEggs ();
		for (int i = 0; i < eggs.Length; i++) {			
			w.WriteLine (eggs[i]);
		}
		w.WriteLine ("***");


		Debug.Log ("SAVE: All Monsters Written");
	}
	private Dictionary<string,string> SaveAllMonsters(Dictionary<string, string> dict)
	{
		string data = string.Empty;
		string[] monsters = global.GetComponent<scriptMonsters> ().list;
		string monsterData = string.Empty;
		for (int i = 0; i < monsters.Length; i++) {
			string[] packets = global.GetComponent<scriptMonsters> ().GetMonsterExtract (i);
			string monDat = string.Empty;
			for (int j = 0; j < packets.Length; j++) {
				// Puts '+' after each packet and ends each monster with '#': packets {p1, p2, p3}
				// then {q1, q2, q3} give 'p1+p2+p3+#q1+q2+q3+#'.
				monDat += packets [j] + "+";
			}
			monsterData += monDat+"#";
		}			
		dict.Add ("ALLMONSTERS", monsterData);

		string bdat = string.Empty;
		for(int i = 0; i < monsters.Length; i++)
		{
			// Writes one 'boxId,0|' group per monster index. LoadAllMonsters uses each group's
			// position as the instance index and reads only the number before the comma.
			bdat += global.GetComponent<scriptMonsters>().InstanceToBoxID (i);
			int vv = 0;
			bdat += (","+vv + "|");
		}
		dict.Add("BOXIDS", bdat);

		data = string.Empty;
		int[] caughtGrid = global.GetComponent<scriptMonsters> ().GetCaughtGrid ();
		for (int i = 0; i < caughtGrid.Length; i++) {						
			// Digits are joined with no separator, one character per cell.
			data += caughtGrid [i];
		}				
		dict.Add("SEENGRID", data);

		data = string.Empty;
		int[] party = global.GetComponent<scriptMonsters> ().party;
		for (int i = 0; i < party.Length; i++) {
			// Each id is followed by '#': party {4, 9} becomes '4#9#'.
			data += (party [i])+"#";
		}	
		dict.Add("PARTY", data);

		data = string.Empty;
		int[] breeding = global.GetComponent<scriptMonsters> ().breeding;
		for (int i = 0; i < breeding.Length; i++) {
			data += (breeding [i]+"#");
		}
		dict.Add("BREEDING", data);

		data = string.Empty;
		int[] fusion = global.GetComponent<scriptMonsters> ().fusion;
		for (int i = 0; i < breeding.Length; i++) {
			data += (fusion[i]+"#");
		}
		dict.Add("FUSION", data);


		data = string.Empty;
		string[] eggs = global.GetComponent<scriptMonsters> ().GetEggs ();
		for (int i = 0; i < eggs.Length; i++) {			
			data += (eggs[i]+"#");
		}
		// Drops the trailing '#', so eggs {x, y} give 'x#y'; with no eggs the value is an empty
		// string.
		if (data.Length > 1)
		{
			data = data.Substring (0, data.Length - 1);
		}
			dict.Add("EGGS", data);
		return dict;
	}
	private void LegacySaveInventory(StreamWriter w)
	{
		int[] items = global.GetComponent<scriptInventory> ().items;
		int[] quantity = global.GetComponent<scriptInventory> ().quantity;
		int[] packItems = global.GetComponent<scriptInventory> ().packItems;
		int[] packQuantity = global.GetComponent<scriptInventory> ().packQuantity;
		// The item and quantity lines each end with '~' after the last comma, for example '4,7,~'.
		// LegacyLoadInventory takes that '~' in the quantity line as the sign that the two pack
		// lines follow.
		for (int i = 0; i < items.Length; i++) {
			w.Write (items [i] + ",");			
		}		
		w.Write("~");
		w.WriteLine (string.Empty);
		for (int i = 0; i < quantity.Length; i++) {						
			w.Write (quantity[i] + ",");
		}				
		w.Write("~");
		w.WriteLine (string.Empty);

		// The pack lines carry no '~' and end with a trailing comma.
		for (int i = 0; i < packItems.Length; i++) {
			w.Write (packItems [i] + ",");			
		}
		w.WriteLine (string.Empty);
		for (int i = 0; i < packQuantity.Length; i++) {						
			w.Write (packQuantity[i] + ",");
		}
		w.WriteLine ();
	}
	private Dictionary<string, string> SaveInventory(Dictionary<string, string> dict)
	{
		int[] items = global.GetComponent<scriptInventory> ().items;
		int[] quantity = global.GetComponent<scriptInventory> ().quantity;
		int[] packItems = global.GetComponent<scriptInventory> ().packItems;
		int[] packQuantity = global.GetComponent<scriptInventory> ().packQuantity;
		string data = string.Empty;
		// All four arrays use the same comma-terminated list: {4, 7} becomes '4,7,'.
		for (int i = 0; i < items.Length; i++) {
			data += (items [i] + ",");			
		}		
		dict.Add("ITEMS", data);

		data = string.Empty;
		for (int i = 0; i < quantity.Length; i++) {						
			data += (quantity[i] + ",");
		}				
		dict.Add("QUANTITY", data);

		data = string.Empty;
		for (int i = 0; i < packItems.Length; i++) {
			data += (packItems [i] + ",");			
		}
		dict.Add("PACKITEMS", data);

		data = string.Empty;
		for (int i = 0; i < packQuantity.Length; i++) {						
			data += (packQuantity[i] + ",");
		}
		dict.Add("PACKQUANTITY", data);
		return dict;
	}
	private void LegacySaveMusicPlaying(StreamWriter w)
	{
		string data = global.GetComponent<scriptJukebox> ().GetTrack ();
		w.WriteLine (data);		
	}
	private Dictionary<string, string> SaveMusicPlaying(Dictionary<string, string> dict)
	{
		dict.Add ("MUSICPLAYING", global.GetComponent<scriptJukebox> ().GetTrack ());
		return dict;
	}
	private void LegacySaveEncounters(StreamWriter w)
	{		
		// Stores the string returned by GetEncounterData as it is. LegacyLoadEncounters reads at
		// least five '|' fields from it.
		string data = player.GetComponent<scriptOWPlayer> ().GetEncounterData ();
		w.WriteLine (data);
	} 	
	private Dictionary<string,string> SaveEncounters(Dictionary<string, string> dict)
	{
		dict.Add("ENCOUNTERS", player.GetComponent<scriptOWPlayer>().GetEncounterData());
		return dict;
	}
	private void LegacySaveExtra(StreamWriter w)
	{
		// Builds one line of eleven '|'-separated fields in the numbered order below.
		// LegacyLoadExtra reads them by index 0 to 10, so their positions must not change.
		string packet = string.Empty;

		//1. Player State, Surfing, Cards
		bool surfBool = player.GetComponent<scriptOWPlayer>().waterMounted;
		packet += surfBool + "|";
		int[] slots = global.GetComponent<scriptUIHandler> ().cardCollection;
		int[] holo = global.GetComponent<scriptUIHandler> ().cardHolo;
		for(int i = 0; i < slots.Length; i++)
		{
			packet += slots [i] + "-" + holo [i];
		}
		packet += "|";

		//2. Exploring Islands
		int[] islandData = worldLoader.GetComponent<scriptWorldLoader> ().GetPlayerIslandData ();
		// Island data is written only when the array has more than one element, and then only its
		// first three values; otherwise the field is empty.
		if (islandData.Length > 1) {
			packet += islandData [0] + "-" + islandData [1] + "-" + islandData [2];
		}
		packet += "|";
		//3. Weather
		int weatherID = global.GetComponent<scriptScreenEffects> ().GetWeatherID ();
		packet += weatherID;
		packet += "|";
		//4. Battle Background
		if (player.GetComponent<scriptOWPlayer> ().battleBG.Length > 0) {
			// Stores the texture name of the first battle background, or a fixed default name when
			// the player has none; the loader looks this name up in battleBG.
			packet += player.GetComponent<scriptOWPlayer> ().battleBG [0].texture.name;
		} else {
			packet += "battleScreen0";
		}
		packet += "|";

		//5. Audio Save
		packet = packet + global.GetComponent<scriptJukebox> ().GetAudioLimit() ;
		packet += "|";

		//6. Unique Monsters
		packet = packet + player.GetComponent<scriptOWPlayer> ().uMonId;
		packet = packet + "." + player.GetComponent<scriptOWPlayer> ().uMonVar;
		packet = packet + "." + player.GetComponent<scriptOWPlayer> ().uMonPal;
		packet += "|";

		//7. Monster HP's
		int[] p = GetComponent<scriptMonsters> ().party;
		for (int i = 0; i < p.Length; i++) {
			// Writes one HP per party slot, each followed by '-'.
			packet += GetComponent<scriptMonsters> ().InstanceToCurrentHP (p [i]) + "-";
		}
		packet += "|";

		//8. Room song	
		packet = packet + player.GetComponent<scriptOWPlayer> ().saveSong + "|";

		//9. HUD state
		packet += GetComponent<scriptUIHandler> ().showHUDClock + "-" + GetComponent<scriptUIHandler> ().showHUDInventory + "-" + GetComponent<scriptUIHandler> ().showHUDParty + "|";

		//10. Shared EXP
		packet += global.GetComponent<scriptUIHandler> ().partyExpShare;
		w.WriteLine (packet);

	}
	private Dictionary<string, string> SaveExtra(Dictionary<string, string> dict)
	{
		//1. SURFING
		dict.Add("SURFING", player.GetComponent<scriptOWPlayer>().waterMounted.ToString());
		string packet = string.Empty;
		int[] slots = global.GetComponent<scriptUIHandler> ().cardCollection;
		int[] holo = global.GetComponent<scriptUIHandler> ().cardHolo;
		for(int i = 0; i < slots.Length; i++)
		{
			// Each card gives 'slot-holo-': slots {3, 5} with holo {0, 1} give '3-0-5-1-', which
			// LoadExtra reads back in pairs.
			packet += slots [i] + "-" + holo [i] + "-";
		}
		dict.Add ("CARDCOLLECTION", packet);
		//2. Exploring Islands
		packet = string.Empty;
		int[] islandData = worldLoader.GetComponent<scriptWorldLoader> ().GetPlayerIslandData ();
		if (islandData.Length > 1) {
			packet += islandData [0] + "-" + islandData [1] + "-" + islandData [2];
		}
		dict.Add("ISLEDATA", packet);
		//3. Weather
		dict.Add("WEATHERID", global.GetComponent<scriptScreenEffects>().GetWeatherID().ToString());
		//4. Battle Background
		packet = string.Empty;
		if (player.GetComponent<scriptOWPlayer> ().battleBG.Length > 0) {
			packet += player.GetComponent<scriptOWPlayer> ().battleBG [0].texture.name;
		} else {
			packet += "battleScreen0";
		}
		dict.Add("BATTLEBG", packet);
		//5. Audio Save
		dict.Add("VOLUME", global.GetComponent<scriptJukebox>().GetAudioLimit().ToString() );
		//6. Unique Monsters
		packet = string.Empty;
		packet = packet + player.GetComponent<scriptOWPlayer> ().uMonId;
		packet = packet + "." + player.GetComponent<scriptOWPlayer> ().uMonVar;
		// Format is 'id.variant.palette'; LoadExtra splits it on '.' and parses parts 0 and 2 as
		// ints.
		packet = packet + "." + player.GetComponent<scriptOWPlayer> ().uMonPal;
		dict.Add("UNIQUEMONSTERS", packet);
		//7. Party Monster HP's
		packet = string.Empty;
		int[] p = GetComponent<scriptMonsters> ().party;
		for (int i = 0; i < p.Length; i++) {
			// HPs follow party order: a party of {4, 9} whose members have 30 and 0 HP gives
			// '30-0-'.
			packet += GetComponent<scriptMonsters> ().InstanceToCurrentHP (p [i]) + "-";
		}
		dict.Add("PARTYHP", packet);
		//8. Room song
		dict.Add ("SAFEPOINTSONG", player.GetComponent<scriptOWPlayer> ().saveSong);
		//9. Hud state
		packet = GetComponent<scriptUIHandler> ().showHUDClock + "-" + GetComponent<scriptUIHandler> ().showHUDInventory + "-" + GetComponent<scriptUIHandler> ().showHUDParty;
		dict.Add("HUDOPTIONS", packet);
		dict.Add ("EXPSHARE", global.GetComponent<scriptUIHandler> ().partyExpShare + "");
		return dict;
	}
		

	public bool DoesFileExist(string fileName)
	{
		string savePath = string.Empty;
		bool doesFileExist = false;
		// Only mac, android and pc check the disk; nx and any other platform return false.
		if (global.GetComponent<scriptPlatform> ().GetPlatform () == "mac" || global.GetComponent<scriptPlatform> ().GetPlatform () == "android") {			
			// Same folder as GetSaveDir, but built here without creating the directory.
			savePath = Application.persistentDataPath + "/Resources/Saves/";
			Debug.Log (savePath);
			doesFileExist = File.Exists (savePath + fileName);
		}
		if (global.GetComponent<scriptPlatform> ().GetPlatform () == "nx") {
		}
		if (global.GetComponent<scriptPlatform> ().GetPlatform () == "pc") {
			savePath = Application.persistentDataPath + "/Resources/Saves/";
			Debug.Log (savePath);
			doesFileExist = File.Exists (savePath + fileName);
		}
		return doesFileExist;
	}		
	public int LegacyLoad()
	{
		// Stays 0; failures reach the caller as exceptions from the readers and parsers, not as a
		// code.
		int successCode = 0;
		// Clears the monster store before the section loaders add monsters back.
		global.GetComponent<scriptMonsters> ().ResetMonsters ();	
		StreamReader r;	
		string savePath = GetSaveDir ();
		Debug.Log ("Loading Save:" + savePath + curSaveName);
		// Sections are read in exactly the order LegacySave wrote them, each one consuming its own
		// lines from the shared reader.
		r = new StreamReader (File.OpenRead (savePath + curSaveName), System.Text.Encoding.UTF8);
		LegacyLoadPlayer (r);
		LegacyLoadAchievements (r);
		LegacyLoadFinances (r);
		LegacyLoadAllFlags (r);
		LegacyLoadAllMonsters (r);
		LegacyLoadInventory (r);
		LegacyLoadMusic (r);
		LegacyLoadEncounters (r);
		LegacyLoadExtra (r);
		r.Dispose ();

		// Runs after all sections so the restored flags are visible: nodes tagged Event that carry
		// a classCutscene refresh their state.
		GameObject[] eNodes = GameObject.FindGameObjectsWithTag ("Event");
		for (int i = 0; i < eNodes.Length; i++) 
		{
			if (eNodes [i].GetComponent<classCutscene> () != null) {
				eNodes [i].GetComponent<classCutscene> ().Refresh ();
			}
		}
		// These checks derive scene state from the restored flags: the player's mark, a following
		// NPC and the HUD map pointer.
		if (global.GetComponent<scriptEventBools> ().GetValue ("flagFrobecBeatKris") && !global.GetComponent<scriptEventBools> ().GetValue ("flagFrobecComplete")) {
			player.GetComponent<scriptOWPlayer> ().ToggleMark (true);
		}

		if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagAnneFollow") && !this.global.GetComponent<scriptEventBools> ().GetValue ("flagAppPuzzleSolve")) {
			// Spawns a new instance one unit below the player's restored position and sets it to
			// follow the player.
			GameObject annePFB = Instantiate (anneSpawn, this.player.transform.position + Vector3.down, Quaternion.identity);
			annePFB.SetActive (true);
			annePFB.GetComponent<scriptNPCClass> ().SetLive (true);
			annePFB.GetComponent<scriptNPCClass> ().followingPlayer = true;
		}

		if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagMonster7Reach")) {
			global.GetComponent<scriptUIHandler> ().ToggleHUDMap (true);
			if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagLearnedEncampment")) {
				GameObject.FindGameObjectWithTag ("HUDMap").GetComponent<scriptGUIMap> ().humanismPointer = true;
			}
		}

		// LegacyLoadPlayer turned the day-night cycle on for layer 0; here any other layer turns
		// it off.
		int newLayer = worldLoader.GetComponent<scriptWorldLoader> ().layer;
		global.GetComponent<scriptObjectLayerHandler> ().SetLayer (newLayer);

		if (newLayer != 0) {
			global.GetComponent<scriptDayNightCycle> ().Toggle (false);
		}
		global.GetComponent<scriptObjectLayerHandler> ().ReloadEvents ();

		Debug.Log ("LOAD: Complete");
		return successCode;
	}
	public int Load()
	{
		int successCode = 0;
		// Monsters are reset first because the loaders add monsters to the store.
		global.GetComponent<scriptMonsters> ().ResetMonsters ();
		//3. Load 
		Dictionary<string,string> dict = LoadDictionary (curSaveName);
		LoadPlayer (dict);
		LoadAchievements (dict);
		LoadFinances (dict);
		LoadAllFlags (dict);
		LoadAllMonsters (dict);
		LoadInventory (dict);
		LoadMusic (dict);
		LoadEncounters (dict);
		LoadExtra (dict);

		GameObject[] eNodes = GameObject.FindGameObjectsWithTag ("Event");
		for (int i = 0; i < eNodes.Length; i++) 
		{
			if (eNodes [i].GetComponent<classCutscene> () != null) {
				eNodes [i].GetComponent<classCutscene> ().Refresh ();
			}
		}
		if (global.GetComponent<scriptEventBools> ().GetValue ("flagFrobecBeatKris") && !global.GetComponent<scriptEventBools> ().GetValue ("flagFrobecComplete")) {
			player.GetComponent<scriptOWPlayer> ().ToggleMark (true);
		}

		if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagAnneFollow") && !this.global.GetComponent<scriptEventBools> ().GetValue ("flagAppPuzzleSolve")) {
			GameObject annePFB = Instantiate (anneSpawn, this.player.transform.position + Vector3.down, Quaternion.identity);
			annePFB.SetActive (true);
			annePFB.GetComponent<scriptNPCClass> ().SetLive (true);
			annePFB.GetComponent<scriptNPCClass> ().followingPlayer = true;
		}

		if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagMonster7Reach")) {
			global.GetComponent<scriptUIHandler> ().ToggleHUDMap (true);
			if (this.global.GetComponent<scriptEventBools> ().GetValue ("flagLearnedEncampment")) {
				GameObject.FindGameObjectWithTag ("HUDMap").GetComponent<scriptGUIMap> ().humanismPointer = true;
			}
		}

		int newLayer = worldLoader.GetComponent<scriptWorldLoader> ().layer;
		global.GetComponent<scriptObjectLayerHandler> ().SetLayer (newLayer);

		if (newLayer != 0) {
			global.GetComponent<scriptDayNightCycle> ().Toggle (false);
		}
		global.GetComponent<scriptObjectLayerHandler> ().ReloadEvents ();

		Debug.Log ("LOAD: Complete");
		return successCode;
	}	
	private void LegacyLoadPlayer(StreamReader r)
	{
		// Reads the seven leading lines in LegacySavePlayer's order, then the '|'-packed encounter
		// line.
		global.GetComponent<scriptUIHandler>().playerName = r.ReadLine();
		global.GetComponent<scriptUIHandler> ().RegisterPronoun (int.Parse (r.ReadLine ()));
		// Applies the layer to the player, the world loader and the object layer handler; layer 0
		// also turns the day-night cycle on.
		int newLayer = int.Parse (r.ReadLine ());
		player.GetComponent<scriptOWPlayer> ().SetLayer (newLayer);
		if (newLayer == 0) {
			global.GetComponent<scriptDayNightCycle> ().Toggle (true);
		}
		worldLoader.GetComponent<scriptWorldLoader> ().SetLayer (newLayer,true);
		global.GetComponent<scriptObjectLayerHandler> ().SetLayer (newLayer);

		player.GetComponent<scriptOWPlayer> ().SetSubLayer (int.Parse (r.ReadLine ()));

		string outfitCode = r.ReadLine ();
		// Splits 'a=b' on '=' and passes b, then a, to ChangeOutfit.
		player.GetComponent<scriptOWPlayer> ().ChangeOutfit (int.Parse(outfitCode.Split("="[0])[1]), int.Parse(outfitCode.Split("="[0])[0]));

		string[] posCode = r.ReadLine().Split("+"[0]);
		player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3(float.Parse(posCode[0]),float.Parse(posCode[1]),float.Parse(posCode[2])));

		string posCode2 = r.ReadLine ();
		player.GetComponent<scriptOWPlayer> ().savePoint = new Vector3(float.Parse(posCode2.Split("^"[0])[0]),float.Parse(posCode2.Split("^"[0])[1]),float.Parse(posCode2.Split("^"[0])[2]));

		string[] encounterCode = r.ReadLine().Split("|"[0]);
		player.GetComponent<scriptOWPlayer> ().canEncounter = bool.Parse(encounterCode[0]);
		// Split keeps the empty part after the final '^', so the array ends with one extra empty
		// element; LoadPlayer removes it instead.
		player.GetComponent<scriptOWPlayer> ().monsters = encounterCode[1].Split("^"[0]);
		player.GetComponent<scriptOWPlayer> ().levelMin = int.Parse(encounterCode[2]);
		player.GetComponent<scriptOWPlayer> ().levelMax = int.Parse(encounterCode[3]);
		player.GetComponent<scriptOWPlayer> ().encounterDelay = int.Parse(encounterCode[4]);
		// The floored timer goes back in as a whole number.
		player.GetComponent<scriptOWPlayer> ().battleTimer = int.Parse(encounterCode[5]);
		player.GetComponent<scriptOWPlayer> ().randomEncounterCap = int.Parse (encounterCode [6]);
		global.GetComponent<scriptUIHandler> ().SetPlayTime (float.Parse (encounterCode [7]));
	}
	private Dictionary<string,string> LoadPlayer(Dictionary<string,string> dict)
	{
		string strRetrieve = string.Empty;

		// TryGetValue leaves strRetrieve null when a key is absent, so a missing key in this
		// method throws from int.Parse, bool.Parse or Split.
		dict.TryGetValue ("PLAYERNAME", out strRetrieve);
		global.GetComponent<scriptUIHandler> ().RegisterPlayerName (strRetrieve);

		dict.TryGetValue ("PRONOUN", out strRetrieve);
		global.GetComponent<scriptUIHandler> ().RegisterPronoun (int.Parse (strRetrieve));

		dict.TryGetValue ("WORLDLAYER", out strRetrieve);
		// Applies the layer to the player, the world loader and the object layer handler. Layer 0
		// also turns the day-night cycle on, and Load later turns it off for any other layer.
		int newLayer = int.Parse (strRetrieve);
		player.GetComponent<scriptOWPlayer> ().SetLayer (newLayer);
		worldLoader.GetComponent<scriptWorldLoader> ().SetLayer (newLayer,true);


		global.GetComponent<scriptObjectLayerHandler> ().SetLayer (newLayer);
		if (newLayer == 0) {
			global.GetComponent<scriptDayNightCycle> ().Toggle (true);
		}
		dict.TryGetValue ("WORLDSUBLAYER", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().SetSubLayer (int.Parse(strRetrieve));

		dict.TryGetValue ("OUTFIT", out strRetrieve);
		string outfitCode = strRetrieve;
		// 'a=b=' splits into a, b and an empty part; b goes to ChangeOutfit first, then a.
		player.GetComponent<scriptOWPlayer> ().ChangeOutfit (int.Parse(outfitCode.Split("="[0])[1]), int.Parse(outfitCode.Split("="[0])[0]));
			
		dict.TryGetValue ("WORLDPOSITION", out strRetrieve);
		string[] posCode = strRetrieve.Split("+"[0]);
		// 'x+y+z' gives the three floats for JumpTo.
		player.GetComponent<scriptOWPlayer> ().JumpTo (new Vector3(float.Parse(posCode[0]),float.Parse(posCode[1]),float.Parse(posCode[2])));

		dict.TryGetValue ("SAFEPOINT", out strRetrieve);
		string posCode2 = strRetrieve;
		player.GetComponent<scriptOWPlayer> ().savePoint = new Vector3(float.Parse(posCode2.Split("^"[0])[0]),float.Parse(posCode2.Split("^"[0])[1]),float.Parse(posCode2.Split("^"[0])[2]));

		dict.TryGetValue ("CANENCOUNTER", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().canEncounter = bool.Parse(strRetrieve);

		dict.TryGetValue("ENCOUNTERDATA", out strRetrieve);
		// Each monster ends with '^', so the empty part after the last one is dropped.
		player.GetComponent<scriptOWPlayer> ().monsters = strRetrieve.Split (new string[] { "^" }, StringSplitOptions.RemoveEmptyEntries);

		dict.TryGetValue ("ENCOUNTERLVLMIN", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().levelMin = int.Parse(strRetrieve);

		dict.TryGetValue ("ENCOUNTERLVLMAX", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().levelMax = int.Parse(strRetrieve);

		dict.TryGetValue ("ENCOUNTERDELAY", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().encounterDelay = int.Parse(strRetrieve);

		dict.TryGetValue ("ENCOUNTERTIMER", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().battleTimer = int.Parse(strRetrieve);

		dict.TryGetValue ("ENCOUNTERCAP", out strRetrieve);
		player.GetComponent<scriptOWPlayer> ().randomEncounterCap = int.Parse (strRetrieve);

		dict.TryGetValue ("PLAYTIME", out strRetrieve);
		global.GetComponent<scriptUIHandler> ().SetPlayTime (float.Parse (strRetrieve));

		return dict;
	}		
	private void LegacyLoadAchievements(StreamReader r)
	{
		string achievs = r.ReadLine ();
		// Reads one element per character, so '102' gives {1, 0, 2}; a non-digit character throws
		// from int.Parse.
		int[] ach = new int[achievs.Length];
		for (int i = 0; i < achievs.Length; i++) {
			ach[i] = int.Parse(achievs[i].ToString());
		}
		global.GetComponent<scriptAchievements> ().SetAchievementExtract (ach);
	}
	private Dictionary<string,string> LoadAchievements(Dictionary<string, string> dict)
	{
		string achievs = string.Empty;		
		dict.TryGetValue ("ACHIEVEMENTS", out achievs);
		string[] packs = achievs.Split("," [0]);
		// '1,0,2,' splits into four parts. More than two parts are required, so a single value
		// such as '1,' or an empty string leaves achievements unchanged.
		if (packs.Length > 2) {
			// The trailing ',' leaves an empty last part, which is not a value.
			int[] ach = new int[packs.Length - 1];
			for (int i = 0; i < ach.Length; i++) {
				ach [i] = int.Parse (packs [i]);
			}
			global.GetComponent<scriptAchievements> ().SetAchievementExtract (ach);
		}
		return dict;
	}
	private void LegacyLoadFinances(StreamReader r)
	{
		// The line must be a whole number, or int.Parse throws.
		global.GetComponent<scriptFinances> ().wallet = int.Parse(r.ReadLine ());
	}
	private Dictionary<string,string> LoadFinances(Dictionary<string,string> dict)
	{
		string data = string.Empty;
		dict.TryGetValue ("MONEY", out data);
		global.GetComponent<scriptFinances> ().wallet = int.Parse (data);
		return dict;
	}
	private void LegacyLoadAllFlags(StreamReader r)
	{
		bool eol = false;
		// Each pass handles the current line and then reads the next one. Reading '***' ends the
		// loop, so the marker is consumed without being processed.
		string fl = r.ReadLine();
		while(!eol)
		{
			// Lines without '-' are skipped; a line 'name-True' sets name to true.
			if(fl.Contains("-"))
			{
				string[] flagPair = fl.Split("-"[0]);
				if(flagPair.Length > 0)
				{
					global.GetComponent<scriptEventBools> ().SetValue (flagPair [0], bool.Parse (flagPair [1]));
				}			
			}
			fl = r.ReadLine ();
			if (fl == "***") {
				eol = true;
			}
		}
		Debug.Log ("LOAD: All Flags Loaded");
	}	
	private Dictionary<string,string> LoadAllFlags(Dictionary<string,string> dict)
	{
		string data = string.Empty;
		dict.TryGetValue ("FLAGS", out data);
		// 'p-True-q-False-' splits into p, True, q, False and an empty part. The loop steps by two
		// over the names and ends once i passes the array length.
		string[] pack = data.Split ("-" [0]);
		for(int i = 0; i <= pack.Length; i+=2)
		{
			// The trailing empty part, and any name of one character or less, is skipped.
			if (pack [i].Length > 1) {
				global.GetComponent<scriptEventBools> ().SetValue (pack [i], bool.Parse (pack [i + 1]));
			}
		}
		return dict;
	}
	private void LegacyLoadAllMonsters(StreamReader r)
	{
		bool eol = false;
		// Reads monster lines until '***'; a block that starts with the marker adds nothing. Each
		// line is split on '+', which leaves an empty last part after the trailing '+'.
		string monMon = r.ReadLine();
		if (monMon != "***") {
			while (!eol) {

				string[] monData = monMon.Split ("+" [0]);
				global.GetComponent<scriptMonsters> ().AddMonsterExtract (monData, false);
				monMon = r.ReadLine ();
				if (monMon == "***") {
					eol = true;
				}							
			}
		}
		Debug.Log ("Monster list loaded");

		string gridInfo = r.ReadLine ();
		// Reads one digit per cell. The line after the grid is the '***' marker, which the next
		// ReadLine discards.
		int[] seenGrid = new int[gridInfo.Length];
		for (int i = 0; i < gridInfo.Length; i++) {
			seenGrid [i] = int.Parse (gridInfo [i].ToString ());
		}
		global.GetComponent<scriptMonsters> ().SetCaughtGrid (seenGrid);
		r.ReadLine ();
		Debug.Log ("caught grid loaded");
		eol = false;
		// Reads party ids one per line until '***'; an immediate marker adds nothing.
		string monToParty = r.ReadLine ();
		Debug.Log ("PARTY READ:" + monToParty);
		if(monToParty != "***")
		{
			while (!eol) {
				if (monToParty != "***") {
					Debug.Log ("PARTY READ:" + monToParty);
					global.GetComponent<scriptMonsters> ().AddToParty (int.Parse (monToParty));
					monToParty = r.ReadLine ();
				} else {

					eol = true;
				}
			}

		}
		Debug.Log ("party loaded");
		// Exactly three breeding ids are read, so the saved breeding block must hold three lines
		// before its marker, which the next ReadLine skips.
		int[] breedingSlots = new int[] {
			int.Parse(r.ReadLine()),int.Parse(r.ReadLine()),int.Parse(r.ReadLine())
		};
		global.GetComponent<scriptMonsters> ().SetBreedingMonsters (breedingSlots);
		r.ReadLine ();

		// Exactly three fusion ids are read, then their marker is skipped the same way.
		int[] fusionSlots = new int[] {
			int.Parse(r.ReadLine()),int.Parse(r.ReadLine()),int.Parse(r.ReadLine())
		};
		global.GetComponent<scriptMonsters> ().SetFusionMonsters (fusionSlots);
		r.ReadLine ();

		string feggs = r.ReadLine ();
		// Holds up to 20 egg lines read until '***'; realfiles then copies only the itt lines
		// actually read.
		string[] files = new string[20];
		int itt = 0;
		while (feggs != "***") {
			files[itt] = feggs;
			itt++;
			feggs = r.ReadLine ();
		}

		string[] realfiles = new string[itt];
		for (int i = 0; i < realfiles.Length; i++) {
			realfiles[i] = files [i];
		}
		global.GetComponent<scriptMonsters> ().SetEggs (realfiles);
		Debug.Log ("LOAD: All Monsters Loaded");

	}
	private Dictionary<string,string> LoadAllMonsters(Dictionary<string,string> dict)
	{
		string fetchVal = string.Empty;
		dict.TryGetValue ("ALLMONSTERS", out fetchVal);
		// 'p1+p2+p3+#q1+q2+q3+#' splits into two monster parts and a trailing empty part.
		string[] packets = fetchVal.Split ("#" [0]);
		for (int i = 0; i < packets.Length; i++) {
			string[] entry = packets [i].Split ("+" [0]);
			// Requires more than three '+'-parts, which means at least three packets plus the
			// empty part after the last '+'; this check also skips the empty part after the final
			// '#'.
			if (entry.Length > 3) {
				global.GetComponent<scriptMonsters> ().AddMonsterExtract (entry, false);
			}
		}
		fetchVal = string.Empty;
		dict.TryGetValue ("BOXIDS", out fetchVal);
		// BOXIDS may be missing or empty; in either case it is skipped.
		if (fetchVal != null && fetchVal.Length > 0) {
			string[] pbx = fetchVal.Split ("|" [0]);
			for (int i = 0; i < pbx.Length; i++) {
				if (pbx [i].Length > 0) {
					Debug.Log (pbx [i]);
					string[] dat = pbx [i].Split (","[0]);
					// Part i sets the box of instance i from the number before ','. For example,
					// '2,0|5,0|' puts instance 0 in box 2 and instance 1 in box 5.
					global.GetComponent<scriptMonsters> ().InstanceSetBoxID (i, int.Parse (dat [0]));
				}
			}
		}
		dict.TryGetValue ("SEENGRID", out fetchVal);
		if (fetchVal != null && fetchVal.Length > 0) {
			int[] seenGrid = new int[fetchVal.Length];
			for (int i = 0; i < fetchVal.Length; i++) {
				int objRead = 0;
				// Non-digit characters become 0 instead of throwing.
				int.TryParse(fetchVal [i].ToString (),out objRead);
				seenGrid [i] = objRead;
			}
			global.GetComponent<scriptMonsters> ().SetCaughtGrid (seenGrid);	
		}
		dict.TryGetValue ("PARTY", out fetchVal);
		string[] tVal = fetchVal.Split ("#" [0]);
		Debug.Log (fetchVal);
		// '4#9#' splits into 4, 9 and an empty part, so the party gets length 2. An empty middle
		// part would leave a 0 in that slot.
		int[] partPack = new int[tVal.Length-1];
		for (int i = 0; i < tVal.Length-1; i++) {
			if (tVal [i].Length > 0) {
				partPack [i] = int.Parse (tVal [i]);
			}
		}
		global.GetComponent<scriptMonsters> ().party = partPack;


		dict.TryGetValue ("BREEDING", out fetchVal);
		tVal = fetchVal.Split ("#" [0]);
		// Same layout as PARTY, except that an empty part becomes -1.
		partPack = new int[tVal.Length-1];
		for (int i = 0; i < tVal.Length-1; i++) {
			if (tVal [i].Length > 0) {
				partPack [i] = int.Parse (tVal [i]);
			} else {
				partPack [i] = -1;
			}
		}
		global.GetComponent<scriptMonsters> ().breeding = partPack;


		dict.TryGetValue ("FUSION", out fetchVal);
		tVal = fetchVal.Split ("#" [0]);
		partPack = new int[tVal.Length-1];
		for (int i = 0; i < tVal.Length-1; i++) {
			if (tVal [i].Length > 0) {
				partPack [i] = int.Parse (tVal [i]);
			} else {
				partPack [i] = -1;
			}
		}
		global.GetComponent<scriptMonsters> ().fusion = partPack;

		dict.TryGetValue ("EGGS", out fetchVal);
		tVal = fetchVal.Split ("#" [0]);
		int eggCount = 0;
		for (int i = 0; i < tVal.Length; i++) {
			// Parts of one character or less are not treated as eggs. The first pass counts the
			// rest to size eggPack, and the second pass copies them.
			if (tVal [i].Length > 1) {
				eggCount++;
			}				
		}
		string[] eggPack = new string[eggCount];
		eggCount = 0;
		for (int i = 0; i < tVal.Length; i++) {
			if (tVal [i].Length > 1) {
				eggPack[eggCount] = tVal [i];
				eggCount++;

			}				
		}
		for (int i = 0; i < eggPack.Length; i++) {
			// Each egg string is split on '|' and its fields are passed to AddEgg.
			string[] eggCode = eggPack[i].Split("|"[0]);
			global.GetComponent<scriptMonsters>().AddEgg(eggCode);
		}


		return dict;
	}
	private void LegacyLoadInventory(StreamReader r)
	{
		string[] cachedItems;
		string[] cachedQuantity;

		bool ext = false;
		// Items and quantities are paired by index, so both lines must have the same number of
		// parts. For example, '4,7,~' and '2,1,~' set item 4 to 2 and item 7 to 1, then the '~' in
		// the quantity line sets ext.
		string pItems = r.ReadLine ();
		string pQuantity = r.ReadLine ();

		cachedItems = pItems.Split (","[0]);
		cachedQuantity = pQuantity.Split (","[0]);
		for (int i = 0; i < cachedItems.Length; i++) {
			if(cachedItems[i] != string.Empty && cachedQuantity[i] != string.Empty && cachedItems[i] != "~")
			{
			global.GetComponent<scriptInventory> ().SetItemQuantity (int.Parse (cachedItems [i]), int.Parse (cachedQuantity [i]));
			}if(cachedQuantity[i] == "~")
			{
				ext = true;
			}
		}
		if (ext) {
			
			// Pack lines follow only when the marker was seen; they pair items with quantities the
			// same way but carry no '~'.
			string pItems2 = r.ReadLine ();
			string pQuantity2 = r.ReadLine ();
			string[] cachedItems2;
			string[] cachedQuantity2;
			cachedItems2 = pItems2.Split (","[0]);
			cachedQuantity2 = pQuantity2.Split (","[0]);
			for (int i = 0; i < cachedItems2.Length; i++) {
				if(cachedItems2[i] != string.Empty && cachedQuantity2[i] != string.Empty)
				{
					global.GetComponent<scriptInventory> ().SetPackQuantity (int.Parse (cachedItems2 [i]), int.Parse (cachedQuantity2 [i]));
				}
			}

		}
	}
	private Dictionary<string, string> LoadInventory(Dictionary<string,string> dict)
	{
		string[] cachedItems;
		string[] cachedQuantity;
		//1. Read item list
		string fetchVal = string.Empty;
		dict.TryGetValue ("ITEMS", out fetchVal);
		cachedItems = fetchVal.Split (","[0]);
		// Drops the empty part after the trailing comma: '4,7,' gives {4, 7}, and an empty value
		// gives an empty array.
		int[] intArr = new int[cachedItems.Length-1];
		for (int i = 0; i < intArr.Length; i++) {
			intArr [i] = int.Parse (cachedItems [i]);
		}
		global.GetComponent<scriptInventory> ().items = intArr;

		//2. Read item's quantity list		
		dict.TryGetValue ("QUANTITY", out fetchVal);
		cachedQuantity = fetchVal.Split (","[0]);
		// Quantities are read separately from items, so the two arrays line up only if they were
		// saved with the same length.
		intArr = new int[cachedQuantity.Length-1];
		for (int i = 0; i < intArr.Length; i++) {
			intArr [i] = int.Parse (cachedQuantity [i]);
		}
		global.GetComponent<scriptInventory> ().quantity = intArr;

		//3. Read item list
		dict.TryGetValue ("PACKITEMS", out fetchVal);
		cachedItems = fetchVal.Split (","[0]);
		intArr = new int[cachedItems.Length-1];
		for (int i = 0; i < intArr.Length; i++) {
			intArr [i] = int.Parse (cachedItems [i]);
		}
		global.GetComponent<scriptInventory> ().packItems = intArr;
		//4. Read item's quantity list

		dict.TryGetValue ("PACKQUANTITY", out fetchVal);
		cachedQuantity = fetchVal.Split ("," [0]);
		intArr = new int[cachedQuantity.Length-1];

		for (int i = 0; i < intArr.Length; i++) {
			intArr [i] = int.Parse (cachedQuantity [i]);
		}
		global.GetComponent<scriptInventory> ().packQuantity = intArr;
		return dict;
	}
	private void LegacyLoadMusic(StreamReader r)
	{
		string track = r.ReadLine ();
		// Starts playing the saved track immediately.
		global.GetComponent<scriptJukebox> ().Play (track);
	}
	private Dictionary<string,string> LoadMusic(Dictionary<string,string> dict)
	{
		string strRead = string.Empty;
		dict.TryGetValue ("MUSICPLAYING", out strRead);
		global.GetComponent<scriptJukebox> ().Play (strRead);
		return dict;
	}	
	private void LegacyLoadEncounters(StreamReader r)
	{		
		string data = r.ReadLine ();
		// Reads at least five '|' fields: encounter flag, a comma list, min level, max level and a
		// delay that may be fractional; for example, 12.7 becomes 12.
		string[] encounterData = data.Split ("|" [0]);
		bool canEnc = bool.Parse (encounterData [0]);
		string[] listData = encounterData [1].Split ("," [0]);
		int lvlMin = int.Parse (encounterData [2]);
		int lvlMax = int.Parse (encounterData [3]);
		Debug.Log (encounterData [4]);
		int delay = Mathf.FloorToInt(float.Parse (encounterData [4]));
		// The last three arguments are fixed at -1, an empty string and -1.
		player.GetComponent<scriptOWPlayer> ().SetEncounterData (canEnc, listData, lvlMin, lvlMax, delay, -1, string.Empty, -1);
	}
	private Dictionary<string,string> LoadEncounters(Dictionary<string,string> dict)
	{
		string strRead = string.Empty;
		dict.TryGetValue ("ENCOUNTERS", out strRead);
		// Uses the same field layout as the legacy encounter line.
		string[] encounterData = strRead.Split ("|" [0]);
		bool canEnc = bool.Parse (encounterData [0]);
		string[] listData = encounterData [1].Split ("," [0]);
		int lvlMin = int.Parse (encounterData [2]);
		int lvlMax = int.Parse (encounterData [3]);
		Debug.Log (encounterData [4]);
		int delay = Mathf.FloorToInt(float.Parse (encounterData [4]));
		player.GetComponent<scriptOWPlayer> ().SetEncounterData (canEnc, listData, lvlMin, lvlMax, delay, -1, string.Empty, -1);
		return dict;
	}
	private void LegacyLoadExtra(StreamReader r)
	{
		string data = r.ReadLine ();
		// Reads fields 0 to 10 by position, in the order LegacySaveExtra wrote them.
		string[] packets = data.Split("|" [0]);
		// 'True' and 'False' both pass the length test; an empty or very short first field skips
		// surfing, cards and islands.
		if (packets [0].Length > 2) 
		{
			bool surfState = bool.Parse (packets [0]);
			player.GetComponent<scriptOWPlayer> ().waterMounted = surfState;
			player.GetComponent<scriptOWPlayer> ().mounted = surfState;

			if (surfState) {
				// Surfing also sets mounted and makes the follower tagged FollowMonster1 ride.
				GameObject monster = GameObject.FindGameObjectWithTag ("FollowMonster1");
				monster.GetComponent<scriptFollowMonster> ().Ride();
			}

			string[] cardList = packets [1].Split ("-" [0]);
			// Reads the parts in pairs, even index as slot and odd index as holo. An odd leftover
			// part is dropped by the integer division.
			int[] slots = new int[cardList.Length / 2];
			int[] holos = new int[cardList.Length / 2];
			for (int i = 0; i < cardList.Length / 2; i++) {
				slots [i] = int.Parse (cardList [i * 2]);
				holos [i] = int.Parse (cardList [i * 2 + 1]);
			}
			global.GetComponent<scriptUIHandler> ().cardCollection = slots;
			global.GetComponent<scriptUIHandler> ().cardHolo = holos;

			Debug.Log ("DATA:" + packets[2]);
			string[] islands = packets [2].Split ("-" [0]);
			if (islands.Length > 1) {				
				// Island values saved as 'a-b-c' are passed as (c, a, b).
				worldLoader.GetComponent<scriptWorldLoader> ().RegisterIsland (int.Parse (islands [2]), int.Parse (islands [0]), int.Parse (islands [1]));
			}
		}
		int val = -1;
		// Weather is applied only if the field parses as an integer; otherwise it is left as it
		// is.
		if(int.TryParse(packets[3],out val))
		{
			global.GetComponent<scriptScreenEffects> ().SetWeatherID (int.Parse (packets [3]));
		}

		if (packets [4].Length > 1) {
			Debug.Log ("LOOKING FOR BG:" + packets [4]);
			Sprite[] bg = new Sprite[4];
			// Finds the sprite whose texture name matches, takes it and the next three, then sets
			// i past the end to stop. The match must have three sprites after it in battleBG.
			for (int i = 0; i < battleBG.Length; i++) {
				if (battleBG [i].texture.name == packets [4]) {
					bg [0] = battleBG [i];
					bg [1] = battleBG [i + 1];
					bg [2] = battleBG [i + 2];
					bg [3] = battleBG [i + 3];
					i = battleBG.Length;
				}
			}
			// No match leaves the player's current backgrounds in place.
			if (bg [0] != null) {
				player.GetComponent<scriptOWPlayer> ().battleBG = bg;
			}
		}
		// A field equal to '.' is skipped.
		if (packets [5] != ".") {
			Debug.Log (packets [5]);
			global.GetComponent<scriptJukebox> ().SetAudioLimit (float.Parse (packets [5]));
		}
		if (packets [6] != ".") {
			string[] packItUp = packets [6].Split ("." [0]);
			player.GetComponent<scriptOWPlayer> ().uMonId = int.Parse (packItUp [0]);
			player.GetComponent<scriptOWPlayer> ().uMonVar = packItUp [1];
			player.GetComponent<scriptOWPlayer> ().uMonPal = int.Parse (packItUp [2]);
		}
		if (packets [7].Length > 1) {
			int[] monID = GetComponent<scriptMonsters> ().party;
			string[] hp = packets [7].Split("-"[0]);
			Debug.Log("loading:" +packets[7]);
			for (int i = 0; i < hp.Length; i++) {
				// Empty parts, including the one after the last '-', are skipped. Values match
				// party slots by position, values beyond the party length are ignored, and a
				// negative value is raised to 0.
				if (hp [i] != null && hp [i] != string.Empty && monID.Length > i) {
					int hpVal = int.Parse (hp [i]);
					if (hpVal < 0) {
						hpVal = 0;
					}
					GetComponent<scriptMonsters> ().InstanceSetCurrentHP (monID [i], hpVal);
				}
			}
		}
		// The song, HUD and EXP-share fields apply only when they are longer than one character.
		if (packets [8].Length > 1) {
			player.GetComponent<scriptOWPlayer> ().saveSong = packets [8];
		}
		if (packets [9].Length > 1) {
			string[] hudFlags = packets [9].Split ("-" [0]);
			GetComponent<scriptUIHandler> ().showHUDClock = bool.Parse (hudFlags [0]);
			GetComponent<scriptUIHandler> ().showHUDInventory = bool.Parse (hudFlags [1]);
			GetComponent<scriptUIHandler> ().showHUDParty = bool.Parse (hudFlags [2]);
		}
		if (packets [10].Length > 1) {
			global.GetComponent<scriptUIHandler> ().partyExpShare = bool.Parse (packets [10]);
		}
	}
	private Dictionary<string,string> LoadExtra(Dictionary<string,string> dict)
	{
		string data = string.Empty;
		dict.TryGetValue ("SURFING", out data);
		// bool.Parse throws on a missing value or one other than 'True' or 'False', so SURFING is
		// required.
		bool surfState = bool.Parse (data);
		player.GetComponent<scriptOWPlayer> ().waterMounted = surfState;
		player.GetComponent<scriptOWPlayer> ().mounted = surfState;

		if (surfState) {
			GameObject monster = GameObject.FindGameObjectWithTag ("FollowMonster1");
			monster.GetComponent<scriptFollowMonster> ().Ride();
		}
		data = string.Empty;
		dict.TryGetValue ("CARDCOLLECTION", out data);
		string[] cardList = data.Split ("-" [0]);
		// Reads the parts in pairs: '3-0-5-1-' gives five parts and two cards, and the trailing
		// empty part is dropped by the integer division.
		int[] slots = new int[cardList.Length / 2];
		int[] holos = new int[cardList.Length / 2];
		for (int i = 0; i < cardList.Length / 2; i++) {
			slots [i] = int.Parse (cardList [i * 2]);
			holos [i] = int.Parse (cardList [i * 2 + 1]);
		}
		global.GetComponent<scriptUIHandler> ().cardCollection = slots;
		global.GetComponent<scriptUIHandler> ().cardHolo = holos;
		data = string.Empty;
		dict.TryGetValue ("ISLEDATA", out data);
		string[] islands = data.Split ("-" [0]);
		if (islands.Length > 1) {				
			// Island values saved as 'a-b-c' are passed as (c, a, b).
			worldLoader.GetComponent<scriptWorldLoader> ().RegisterIsland (int.Parse (islands [2]), int.Parse (islands [0]), int.Parse (islands [1]));
		}


		dict.TryGetValue ("WEATHERID", out data);
		// WEATHERID and VOLUME are applied without a presence check, so int.Parse or float.Parse
		// throws when either key is absent.
		global.GetComponent<scriptScreenEffects> ().SetWeatherID (int.Parse (data));
		dict.TryGetValue ("BATTLEBG", out data);
		if (data.Length > 1) {
			Debug.Log ("LOOKING FOR BG:" +data);
			Sprite[] bg = new Sprite[4];
			for (int i = 0; i < battleBG.Length; i++) {				
				// Finds the sprite whose texture name matches, takes it and the next three, then
				// sets i past the end to stop; with no match, the current backgrounds stay.
				if (battleBG [i].texture.name == data) {				
					bg [0] = battleBG [i];
					bg [1] = battleBG [i + 1];
					bg [2] = battleBG [i + 2];
					bg [3] = battleBG [i + 3];
					i = battleBG.Length;
				}
			}
			if (bg [0] != null) {
				player.GetComponent<scriptOWPlayer> ().battleBG = bg;
			}
		}
		dict.TryGetValue ("VOLUME", out data);
		global.GetComponent<scriptJukebox> ().SetAudioLimit (float.Parse (data));
		dict.TryGetValue ("UNIQUEMONSTERS", out data);
		// Skipped when the value is exactly '.'.
		if (data != ".") {			
			string[] packItUp = data.Split ("." [0]);
			player.GetComponent<scriptOWPlayer> ().uMonId = int.Parse (packItUp [0]);
			player.GetComponent<scriptOWPlayer> ().uMonVar = packItUp [1];
			player.GetComponent<scriptOWPlayer> ().uMonPal = int.Parse (packItUp [2]);
		}
		dict.TryGetValue ("PARTYHP", out data);
		if (data.Length > 1) {
			int[] monID = GetComponent<scriptMonsters> ().party;
			string[] hp = data.Split("-"[0]);
			Debug.Log("loading:" +data);
			for (int i = 0; i < hp.Length; i++) {
				// Uses the same matching as LegacyLoadExtra: position in the party, empty parts
				// skipped, negative values raised to 0.
				if (hp [i] != null && hp [i] != string.Empty && monID.Length > i) {
					int hpVal = int.Parse (hp [i]);
					if (hpVal < 0) {
						hpVal = 0;
					}
					GetComponent<scriptMonsters> ().InstanceSetCurrentHP (monID [i], hpVal);
				}
			}
		}
		dict.TryGetValue ("SAFEPOINTSONG", out data);
		// A missing key assigns null.
		player.GetComponent<scriptOWPlayer> ().saveSong = data;

		dict.TryGetValue ("HUDOPTIONS", out data);
		// HUDOPTIONS and EXPSHARE are optional: when absent or empty, the current settings stay.
		if (data != null && data.Length > 0) {
			string[] hudFlags = data.Split ("-" [0]);
			GetComponent<scriptUIHandler> ().showHUDClock = bool.Parse (hudFlags [0]);
			GetComponent<scriptUIHandler> ().showHUDInventory = bool.Parse (hudFlags [1]);
			GetComponent<scriptUIHandler> ().showHUDParty = bool.Parse (hudFlags [2]);
		}
		dict.TryGetValue ("EXPSHARE", out data);
		if (data != null && data.Length > 0) {
			global.GetComponent<scriptUIHandler> ().partyExpShare = bool.Parse (data);
		}
		return dict;
	}
}
