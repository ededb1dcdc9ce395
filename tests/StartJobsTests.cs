/*
 * Starts the game through the Host and checks the title, main menu rows, the state a new game sets
 * up and quitting, using the same typed commands a player would.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Boot, new game and quit through the host-built start scene, driven by the commands a player
/// types.
/// </summary>
public class StartJobsTests
{
    [Fact]
    public void BootShowsTitleThenMainMenuRows()
    {
        Host host = Boot();
        string title = "";
        // The title text is gathered over four waits, so the prompt only has to show in one of
        // them.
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
        scriptMonsters monsters = Monsters;
        Assert.Equal("Ash", Global.GetComponent<scriptUIHandler>().playerName);
        int lead = monsters.GetPartyMonsters()[0];
        Assert.Equal("7", monsters.list[lead]);
        Assert.Equal(6, monsters.InstanceToLvl(lead));
        scriptFollowMonster follower = GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>();
        // The follower's private id must be the lead party member.
        Assert.Equal(lead, Private<int>(follower, "id"));
        GameObject player = Player;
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
        // Three downs from Continue land on Quit, the fourth row.
        for (int i = 0; i < 3; i++)
        {
            host.Run("down");
            host.Run("wait 10");
        }
        host.Run("accept");
        // Quit only raises the engine's quit request, which the test reads back.
        Assert.True(Engine.QuitRequested);
    }
}
