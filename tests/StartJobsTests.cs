using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J1-J3 through the host-built start scene, driven by the commands a player types.
/// </summary>
public class StartJobsTests
{
    /// <summary>A started game with its own save folder, the title dismissed if asked.</summary>
    public static Host Boot()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Host host = new Host(false);
        host.Start();
        // A seeded Random keeps each run the same.
        UnityEngine.Random.InitState(1);
        host.Run("wait 120");
        return host;
    }

    /// <summary>Main menu New through the controls, name, pronoun, outfit and the opening.</summary>
    public static Host NewGame(string name)
    {
        Host host = Boot();
        host.Run("accept");
        host.Run("wait 200");
        host.Run("down");
        host.Run("accept");
        host.Run("wait 200");
        host.Run("accept");
        host.Run("wait 700");
        host.Run("enter");
        host.Run("type " + name);
        host.Run("enter");
        host.Run("wait 120");
        host.Run("accept");
        // The opening's messages, until the title screen removes itself.
        for (int i = 0; i < 40 && UnityEngine.Object.FindObjectOfType<script00StartScreen>() != null; i++)
        {
            host.Run("wait 150");
            host.Run("accept");
        }
        host.Run("wait 60");
        return host;
    }

    static GameObject Global { get { return GameObject.FindGameObjectWithTag("Global"); } }

    [Fact]
    public void BootShowsTitleThenMainMenuRows()
    {
        Host host = Boot();
        string title = "";
        for (int i = 0; i < 4; i++) title += host.Run("wait 30");
        Assert.Contains("Press Any Button", title);
        host.Run("accept");
        string menu = host.Run("wait 200");
        Assert.Contains("Continue", menu);
        Assert.Contains("New Game", menu);
        Assert.Contains("Options", menu);
        Assert.Contains("Quit", menu);
    }

    [Fact]
    public void NewGameGivesTheStarterAndFreesThePlayer()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Global.GetComponent<scriptMonsters>();
        Assert.Equal("Ash", Global.GetComponent<scriptUIHandler>().playerName);
        int lead = monsters.GetPartyMonsters()[0];
        Assert.Equal("7", monsters.list[lead]);
        Assert.Equal(6, monsters.InstanceToLvl(lead));
        scriptFollowMonster follower = GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>();
        Assert.Equal(lead, typeof(scriptFollowMonster).GetField("id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(follower));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3 before = player.transform.position;
        host.Run("hold down 40");
        Assert.NotEqual(before, player.transform.position);
    }

    [Fact]
    public void MainMenuQuitEndsTheProgram()
    {
        Host host = Boot();
        host.Run("accept");
        host.Run("wait 200");
        for (int i = 0; i < 3; i++)
        {
            host.Run("down");
            host.Run("wait 10");
        }
        host.Run("accept");
        Assert.True(Engine.QuitRequested);
    }
}
