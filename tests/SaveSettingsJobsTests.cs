/*
 * Drives the game through a scripted host, feeding it key and wait commands and checking the text
 * each call returns, then reads game components and files on disk. The tests cover saving from the
 * overworld menu, continuing from the title (including the F1 legacy load), the title options
 * tabs, the overworld tutorial pages, the settings Restart row and the F3 bug report file. Every
 * test starts from NewGame, Boot or Restart. The last test snapshots the saved state as text and
 * compares it with the same snapshot after a restart and continue.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Through the host-built start scene: save, continue, settings and tutorial, bug report;
/// then the rule they rest on: a changed game loads back equal.
/// </summary>
public class SaveSettingsJobsTests
{
    /// <summary>
    /// Folder the tests read saves from; the menu save is expected to write mcSave0.csf here.
    /// </summary>
    static string SaveDir { get { return Path.Combine(Application.persistentDataPath, "Resources", "Saves"); } }

    /// <summary>Opens the overworld menu and moves the cursor by the given actions.</summary>
    static string OverworldMenu(Host host, params string[] moves)
    {
        // Only the text after the wait is collected, so the returned string starts with the opened
        // menu.
        host.Run("enter");
        string shown = host.Run("wait 60");
        foreach (string m in moves)
        {
            // The text from each move and its short wait is kept, so callers can search pages
            // passed on the way.
            shown += host.Run(m);
            shown += host.Run("wait 10");
        }
        // The result ends with the screen after the chosen entry opens, which is where callers
        // look for that entry's text.
        return shown + host.Run("accept") + host.Run("wait 20");
    }

    [Fact]
    public void MenuSaveWritesTheSaveFile()
    {
        Host host = NewGame("Ash");
        // One move right reaches the save entry, and the extra wait of 120 is included so the
        // completion message lands in the returned text.
        string shown = OverworldMenu(host, "right") + host.Run("wait 120");
        Assert.Contains("Save completed successfully!", shown);
        string[] lines = File.ReadAllLines(Path.Combine(SaveDir, "mcSave0.csf"));
        // The header line stays readable: the key, three slashes, then the value.
        Assert.Equal("PLAYERNAME///Ash", lines[0]);
        // Past the plain header, keys and values are Base64.
        Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("MONEY")) + "///", File.ReadAllText(Path.Combine(SaveDir, "mcSave0.csf")));
    }

    [Fact]
    public void TitleContinuePreviewsAndLoadsTheSave()
    {
        NewGame("Ash");
        // Saves through the handler directly, skipping the menu.
        Global.GetComponent<scriptSaveFileHandler>().Save();
        string menu;
        // Restart hands back the title text, whose save preview shows the tamer name and the seen
        // count.
        Host host = Restart(out menu);
        Assert.Contains("Tamer Ash\n", menu);
        Assert.Contains("\n1 Seen\n", menu);
        Continue(host);
        Assert.Null(UnityEngine.Object.FindObjectOfType<script00StartScreen>());
        Assert.Equal("Ash", Global.GetComponent<scriptUIHandler>().playerName);
        scriptMonsters monsters = Monsters;
        // After loading, the list entry at the first party index holds "7".
        Assert.Equal("7", monsters.list[monsters.GetPartyMonsters()[0]]);
        Vector3 before = Player.transform.position;
        // Moving the player shows that control has returned after Continue.
        host.Run("hold down 40");
        Assert.NotEqual(before, Player.transform.position);

        // F1 on the save list takes the legacy loader, which restores the card collection too.
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        // The cards are set just before LegacySave, so the F1 load can only restore them from that
        // file.
        ui.cardCollection = new[] { 3 };
        ui.cardHolo = new[] { 1 };
        Global.GetComponent<scriptSaveFileHandler>().LegacySave();
        host = Restart(out menu);
        host.Run("key F1");
        host.Run("wait 350");
        ui = Global.GetComponent<scriptUIHandler>();
        Assert.Equal(new[] { 3 }, ui.cardCollection);
        Assert.Equal(new[] { 1 }, ui.cardHolo);
    }

    [Fact]
    public void TitleOptionsTabsChangeTheirValues()
    {
        Host host = Boot();
        // Accept on the title, then two downs, reach the options, whose first tab shows Exp share.
        host.Run("accept");
        host.Run("wait 200");
        host.Run("down");
        host.Run("wait 10");
        host.Run("down");
        host.Run("wait 10");
        Assert.Contains("Exp share", host.Run("accept"));
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        scriptDifficulties difficulty = Global.GetComponent<scriptDifficulties>();
        scriptJukebox jukebox = Global.GetComponent<scriptJukebox>();
        // Each tab: down to a row, change it, back up to the tab row, right to the next tab.
        // General: exp share; Display: scanlines; Sound: the volume limit; Difficulty: tamer AI;
        // Randomiser: starter.
        foreach (string keys in new[] { "down accept up", "down down left up up", "down left up", "down accept up", "down accept up" })
        {
            // Keys run without waits between them.
            foreach (string key in keys.Split(' ')) host.Run(key);
            host.Run("right");
        }
        Assert.Contains("Random starter", Host.Screen());
        Assert.False(ui.partyExpShare);
        Assert.True(ui.showScanline);
        // One left on the Sound row lowers the limit to 0.8, and the global AudioSource volume
        // follows it to 0.8.
        Assert.Equal(0.8f, jukebox.GetAudioLimit(), 3);
        Assert.Equal(0.8f, Global.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(1, difficulty.tamerAI);
        Assert.Equal(1, difficulty.randomizeStarter);
        // Cancel closes the settings, so the Randomiser text is gone and GetShowingSettings is
        // false.
        Assert.DoesNotContain("Random starter", host.Run("cancel"));
        Assert.False(ui.GetShowingSettings());
    }

    [Fact]
    public void OverworldTutorialPagesAndSettingsRestartGoesBackToTheTitle()
    {
        Host host = NewGame("Ash");
        // Down then right opens the tutorial list, where Breeding is listed.
        Assert.Contains("Breeding", OverworldMenu(host, "down", "right"));
        host.Run("down");
        Assert.Contains("Pick a move to attack.", host.Run("accept"));
        Assert.Contains("Plan ahead.", host.Run("accept"));
        Assert.Contains("Flee if a battle goes badly.", host.Run("accept") + host.Run("accept"));
        // The first cancel goes back to the page list (Synergy), and the second returns to the
        // menu ("Look at your party.").
        Assert.Contains("Synergy", host.Run("cancel"));
        Assert.Contains("Look at your party.", host.Run("cancel"));
        host.Run("wait 60");
        host.Run("cancel");
        host.Run("wait 60");
        // Settings, General tab, the Restart row.
        Assert.Contains("Restart", OverworldMenu(host, "down"));
        // Holds the old Global so the test can check it is destroyed after Restart.
        GameObject oldGlobal = Global;
        // Three downs from the General tab row land on Restart.
        for (int i = 0; i < 3; i++) host.Run("down");
        host.Run("accept");
        host.Run("wait 120");
        // A UnityEngine.Object tests false once destroyed, so this checks the old Global is gone.
        Assert.False(oldGlobal);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<script00StartScreen>());
        // On the new title, accept and then one down reach an entry whose screen lists Controls.
        host.Run("accept");
        host.Run("wait 200");
        host.Run("down");
        host.Run("wait 10");
        host.Run("accept");
        Assert.Contains("Controls", host.Run("wait 200"));
    }

    [Fact]
    public void F3ReportIsWrittenToFeedback()
    {
        Host host = NewGame("Ash");
        // The first F3 opens the report box, and the second F3 submits the typed text.
        host.Run("key F3");
        host.Run("wait 40");
        Assert.Contains("The bridge is out", host.Run("type The bridge is out"));
        host.Run("wait 40");
        host.Run("key F3");
        host.Run("wait 200");
        string[] lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Resources", "Feedback", "feedBack0.txt"));
        // The report puts the player position as text on its first line and the typed message on
        // its second.
        Assert.Equal(Player.transform.position.ToString(), lines[0]);
        Assert.Equal("The bridge is out", lines[1]);
    }

    /// <summary>What a save holds, read off the running game.</summary>
    static string Snapshot()
    {
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        scriptOWPlayer p = Player.GetComponent<scriptOWPlayer>();
        scriptMonsters m = Monsters;
        scriptInventory inv = Global.GetComponent<scriptInventory>();
        scriptEventBools flags = Flags;
        // Fields are joined one area per line, so a single string comparison catches a difference
        // in any of them.
        string s = ui.playerName + "|" + ui.pronounIndex + "|" + string.Join(",", p.GetOutfit()) + "|" + Player.transform.position + "|" + p.GetLayer() + "|" + World.layer + "\n";
        s += "party " + string.Join(",", m.party) + "\n";
        // Every entry in list is included, not only the party, each with its extract and current
        // HP.
        for (int i = 0; i < m.list.Length; i++) s += string.Join("+", m.GetMonsterExtract(i)) + " hp " + m.InstanceToCurrentHP(i) + "\n";
        // Only flags that are true are named, in flagNames order.
        foreach (string f in flags.flagNames) s += flags.GetValue(f) ? f + " " : "";
        s += "\nmoney " + Global.GetComponent<scriptFinances>().wallet + " items " + string.Join(",", inv.items) + "/" + string.Join(",", inv.quantity) + " pack " + string.Join(",", inv.packItems) + "/" + string.Join(",", inv.packQuantity) + "\n";
        s += "encounter " + p.canEncounter + " " + string.Join(",", p.monsters) + " " + p.levelMin + "-" + p.levelMax + " " + p.encounterDelay + "\n";
        s += "cards " + string.Join(",", ui.cardCollection) + "/" + string.Join(",", ui.cardHolo) + " achievements " + string.Join(",", Global.GetComponent<scriptAchievements>().GetAchievementExtract()) + "\n";
        s += "music " + Global.GetComponent<scriptJukebox>().GetTrack() + " volume " + Global.GetComponent<scriptJukebox>().GetAudioLimit() + " share " + ui.partyExpShare + " hud " + ui.showHUDClock + ui.showHUDInventory + ui.showHUDParty + "\n";
        return s;
    }

    [Fact]
    public void ChangedGameLoadsBackEqual()
    {
        Host host = NewGame("Ash");
        // Walking down moves the player away from the spot a new game starts on.
        host.Run("hold down 30");
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        scriptMonsters monsters = Monsters;
        // Each change below sets a field that Snapshot reads, so any part the save fails to keep
        // shows up in the comparison.
        ui.RegisterPronoun(2);
        World.SetLayer(0, false);
        Player.GetComponent<scriptOWPlayer>().SetLayer(0);
        Player.GetComponent<scriptOWPlayer>().ChangeOutfit(2, 5);
        // Passing true adds the generated monster to the party, so party[1] exists for the rename
        // two lines down.
        monsters.AddMonster(monsters.GenerateEnemy(3, 9, "v"), true);
        monsters.InstanceSetCurrentHP(monsters.party[0], 12);
        monsters.InstanceSetName(monsters.party[1], "Nib");
        Flags.SetValue("flagCanLeave", true);
        Flags.SetValue("flagGotBackpack", true);
        Global.GetComponent<scriptFinances>().wallet = 1234;
        Global.GetComponent<scriptInventory>().SetItemQuantity(2, 3);
        Global.GetComponent<scriptInventory>().SetPackQuantity(2, 3);
        Player.GetComponent<scriptOWPlayer>().SetEncounterData(true, new[] { "3", "7" }, 5, 9, 400, -1, string.Empty, -1);
        ui.cardCollection = new[] { 3, 5 };
        ui.cardHolo = new[] { 0, 1 };
        Global.GetComponent<scriptAchievements>().SetAchievementExtract(new[] { 1, 2 });
        Global.GetComponent<scriptJukebox>().Play("Town");
        Global.GetComponent<scriptJukebox>().SetAudioLimit(0.6f);
        ui.partyExpShare = false;
        ui.showHUDClock = false;
        Global.GetComponent<scriptSaveFileHandler>().Save();
        // The snapshot is taken after Save, so it describes what was written.
        string saved = Snapshot();
        string menu;
        host = Restart(out menu);
        Continue(host);
        // Equal text means every field in the snapshot survived the save, the restart and
        // Continue.
        Assert.Equal(saved, Snapshot());
    }
}
