using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// What the tests share: the running scene's main objects, the commands a player types to start,
/// restart and continue a game, and the small steps every test takes (press, wait until).
/// </summary>
public static class Game
{
    public static GameObject Global { get { return GameObject.FindGameObjectWithTag("Global"); } }
    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static scriptMonsters Monsters { get { return Global.GetComponent<scriptMonsters>(); } }
    public static scriptEventBools Flags { get { return Global.GetComponent<scriptEventBools>(); } }
    public static scriptWorldLoader World { get { return GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>(); } }
    public static int WorldLayer { get { return World.layer; } }

    /// <summary>The battle on screen, or null.</summary>
    public static scriptBattle Battle
    {
        get
        {
            GameObject b = GameObject.FindGameObjectWithTag("BattleScreen");
            return b != null ? b.GetComponent<scriptBattle>() : null;
        }
    }

    /// <summary>A new, empty data folder for a game (its saves, its feedback).</summary>
    public static string NewDataDir()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A started game at the title: by default on its own new data folder with Random seeded (which
    /// keeps each run the same); a restart keeps the folder and lets Random run on.
    /// </summary>
    public static Host Boot(bool newDataDir = true, bool seedRandom = true)
    {
        if (newDataDir) Environment.SetEnvironmentVariable("GAME_DATA_DIR", NewDataDir());
        Host host = new Host(false);
        host.Start();
        if (seedRandom) UnityEngine.Random.InitState(1);
        host.Run("wait 120");
        return host;
    }

    /// <summary>From the title, main menu New through the controls, name, pronoun and outfit, up to the opening.</summary>
    public static string[] NewGameCommands(string name)
    {
        return new[] { "accept", "wait 200", "down", "accept", "wait 200", "accept", "wait 700", "enter", "type " + name, "enter", "wait 120", "accept" };
    }

    /// <summary>Main menu New through the controls, name, pronoun, outfit and the opening.</summary>
    public static Host NewGame(string name)
    {
        Host host = Boot();
        foreach (string command in NewGameCommands(name)) host.Run(command);
        // The opening's messages, until the title screen removes itself.
        for (int i = 0; i < 40 && UnityEngine.Object.FindObjectOfType<script00StartScreen>() != null; i++)
        {
            host.Run("wait 150");
            host.Run("accept");
        }
        host.Run("wait 60");
        return host;
    }

    /// <summary>A fresh start on the same save folder, through the title to the main menu.</summary>
    public static Host Restart(out string menu)
    {
        Host host = Boot(newDataDir: false, seedRandom: false);
        host.Run("accept");
        menu = host.Run("wait 200");
        return host;
    }

    /// <summary>Main menu Continue on the first save, then the fade and the finish step.</summary>
    public static string Continue(Host host)
    {
        string shown = host.Run("accept");
        shown += host.Run("wait 200");
        return shown + host.Run("wait 150");
    }

    /// <summary>Presses an action, then lets the menus' input delay run out, as often as asked; returns what the screen showed.</summary>
    public static string Press(Host host, string action, int wait = 30, int times = 1)
    {
        string shown = "";
        for (int i = 0; i < times; i++) shown += host.Run(action) + host.Run("wait " + wait);
        return shown;
    }

    /// <summary>
    /// Runs the game a frame at a time (each frame after a pause in real time, if asked) until the
    /// condition holds, at most the frames given; what the game printed goes to the log if one is given.
    /// </summary>
    public static void Until(Host host, Func<bool> condition, int frames, int sleepMilliseconds = 0, StringBuilder log = null)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            string shown = host.Run("wait 1");
            if (log != null) log.Append(shown);
            if (sleepMilliseconds > 0) Thread.Sleep(sleepMilliseconds);
        }
        Assert.True(condition());
    }

    /// <summary>The value of an object's field that the game keeps to itself.</summary>
    public static T Private<T>(object owner, string fieldName)
    {
        return (T)owner.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    /// <summary>An event the player walks into, placed at an offset from the player, inactive.</summary>
    public static GameObject PlaceEvent(string name, Vector3 offset)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = "Event";
        go.transform.position = Player.transform.position + offset;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<scriptEvent>().live = true;
        return go;
    }

    /// <summary>The breeding lounge or the fusion lab one tile below the player, linked as Global's fusion engine.</summary>
    public static scriptFusionGenerator Lounge(bool breeding)
    {
        GameObject lounge = PlaceEvent(breeding ? "breedingLounge" : "fusionLab", new Vector3(0, -1, 0));
        scriptFusionGenerator generator = lounge.AddComponent<scriptFusionGenerator>();
        generator.breeding = breeding;
        generator.tutorialText = "?001147";
        Global.GetComponent<scriptUIHandler>().fusionEngine = lounge;
        lounge.SetActive(true);
        return generator;
    }
}
