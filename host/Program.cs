// The start: builds the start scene in code, runs frames and reads typed commands, doing the
// engine's part and no more. `--server` starts the same scene as a relay server instance;
// `--debug` ticks the UI handler's debugFunctions, as the inspector would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool server = Array.IndexOf(args, "--server") >= 0;
        StartScene.DebugFunctions = Array.IndexOf(args, "--debug") >= 0;
        Host host = new Host(server);
        Console.Write(host.Start());
        string line;
        if (!server)
        {
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Write(host.Run(line));
            }
            return 0;
        }
        // The relay keeps running frames in real time; typed commands are taken between frames.
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        Thread reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) typed.Enqueue(l); });
        reader.IsBackground = true;
        reader.Start();
        while (!Engine.QuitRequested)
        {
            Console.Write(typed.TryDequeue(out line) ? host.Run(line) : host.Run("wait 1"));
            Thread.Sleep(16);
        }
        return 0;
    }
}

/// <summary>Runs the game: the scene, the frames and the commands a player types.</summary>
public class Host
{
    readonly bool server;
    string lastScreen = "";

    public Host(bool server)
    {
        this.server = server;
    }

    /// <summary>Builds the start scene and runs the first frames; returns what the screen shows.</summary>
    public string Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Clear();
        Engine.SceneBuilder = () => StartScene.Build(server);
        StartScene.Build(server);
        return Frames(server ? 10 : 60);
    }

    /// <summary>Carries out one typed command; returns the screen text that changed and the log.</summary>
    public string Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
        switch (cmd)
        {
            case "":
                return Frames(1);
            case "quit":
                Application.Quit();
                return "";
            case "wait":
                return Frames(Number(rest, 1));
            case "type":
                Input.Type(rest);
                return Frames(1);
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, true, out key)) return "unknown key: " + rest + "\n";
                return Pressed(() => Input.Press(key), () => Input.Release(key), 1);
            case "click":
                GUI.Click(rest);
                return Frames(1);
            case "field":
                string[] field = rest.Split(new[] { ' ' }, 2);
                GUI.Fill(Number(field[0], 0), field.Length > 1 ? field[1] : "");
                return Frames(1);
            case "hold":
                string[] hold = rest.Split(' ');
                return Pressed(() => player.Press(hold[0]), () => player.Release(hold[0]), hold.Length > 1 ? Number(hold[1], 1) : 1);
            default:
                return Pressed(() => player.Press(cmd), () => player.Release(cmd), 1);
        }
    }

    /// <summary>Holds a key or action for the given frames, then lets it go for one frame.</summary>
    string Pressed(Action press, Action release, int frames)
    {
        press();
        string shown = Frames(frames);
        release();
        return shown + Frames(1);
    }

    static int Number(string s, int fallback)
    {
        int n;
        return int.TryParse(s, out n) ? n : fallback;
    }

    string Frames(int n)
    {
        StringBuilder log = new StringBuilder();
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            Engine.RunFrame();
            lock (UnityEngine.Debug.Lines)
            {
                foreach (string l in UnityEngine.Debug.Lines) log.Append("log: ").Append(l).Append('\n');
                UnityEngine.Debug.Lines.Clear();
            }
        }
        string screen = Screen();
        StringBuilder o = new StringBuilder();
        if (screen != lastScreen)
        {
            o.Append("--- screen ---\n").Append(screen);
            lastScreen = screen;
        }
        return o.Append(log).ToString();
    }

    /// <summary>The text on screen now: this frame's GUI labels, then visible TextMeshPro text.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        List<string> seen = new List<string>();
        foreach (string t in GUI.FrameText)
        {
            if (seen.Contains(t)) continue;
            seen.Add(t);
            s.Append(t).Append('\n');
        }
        foreach (TMPro.TextMeshPro t in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
            if (t.VisibleText.Length > 0) s.Append(t.VisibleText).Append('\n');
        return s.ToString();
    }
}
