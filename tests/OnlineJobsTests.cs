using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The relay, online battle, trade and net egg with three processes: the relay (`--server`) and a
/// second game run as child processes of the test, the test's in-process host being the first game;
/// then the rules the jobs rest on. One relay serves the class. The battle's second game continues
/// a save made past Dad's lesson (before it every battle is his tutorial); the net egg's other
/// player is an earlier game of the test process, as a child game cannot reach the lounge, a level
/// object the test places.
/// </summary>
public class OnlineJobsTests : IClassFixture<OnlineJobsTests.Relay>, IDisposable
{
    /// <summary>A child process of the built host, fed commands on its standard input.</summary>
    public class Child : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        int read;

        public Child(string args, string dataDir = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(Environment.ProcessPath.Contains("dotnet") ? Environment.ProcessPath : "dotnet");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            if (args != null) info.ArgumentList.Add(args);
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            info.Environment["GAME_DATA_DIR"] = dataDir ?? NewDataDir();
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data).Append('\n'); };
            process.BeginOutputReadLine();
        }

        public void Send(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }

        /// <summary>What the child printed since the last call.</summary>
        public string Read()
        {
            lock (output)
            {
                string s = output.ToString(read, output.Length - read);
                read = output.Length;
                return s;
            }
        }

        public string All()
        {
            lock (output) return output.ToString();
        }

        /// <summary>The screen text the child showed last.</summary>
        public string Screen()
        {
            string all = All();
            int at = all.LastIndexOf("--- screen ---\n");
            if (at < 0) return "";
            StringBuilder s = new StringBuilder();
            foreach (string line in all.Substring(at + 15).Split('\n'))
            {
                if (line.StartsWith("log: ") || line.StartsWith("unknown key: ")) break;
                s.Append(line).Append('\n');
            }
            return s.ToString();
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }

    /// <summary>The relay server instance, listening on the port the games connect to.</summary>
    public class Relay : IDisposable
    {
        public readonly Child server = new Child("--server");

        public Relay()
        {
            for (int i = 0; i < 1500 && !server.All().Contains("MasterServer is ready"); i++) Thread.Sleep(20);
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    readonly Relay relay;

    public OnlineJobsTests(Relay relay)
    {
        this.relay = relay;
    }

    /// <summary>The in-process game leaves the relay, as leaving the net menu does.</summary>
    public void Dispose()
    {
        NetClient net = UnityEngine.Object.FindObjectOfType<NetClient>();
        if (net != null && net.IsConnected()) net.DisconnectFromServer();
    }

    /// <summary>What the in-process game printed while running alongside the child.</summary>
    static readonly StringBuilder hostLog = new StringBuilder();

    /// <summary>The commands of Game.NewGame, for a child game.</summary>
    static void NewGame(Child game, string name)
    {
        game.Send("wait 120");
        foreach (string c in NewGameCommands(name)) game.Send(c);
        for (int i = 0; i < 30; i++)
        {
            game.Send("wait 150");
            game.Send("accept");
        }
        game.Send("wait 60");
    }

    /// <summary>From the overworld: the menu, its Net entry, then the net menu row asked for.</summary>
    static string[] NetMenu(int row)
    {
        return new[] { "enter", "wait 60", "right", "wait 10", "right", "wait 10", "right", "wait 10", "right", "wait 10", "accept", "wait 30",
            row == 1 ? "down" : "wait 1", "wait 10", "accept", "wait 30" };
    }

    /// <summary>Runs both games in real time (the child a few frames at a time) until the check holds.</summary>
    static string Until(Host host, Child game, Func<string, bool> check)
    {
        string seen = "";
        for (int i = 0; i < 1500; i++)
        {
            hostLog.Append(host.Run("wait 1"));
            game.Send("wait 2");
            Thread.Sleep(10);
            seen += game.Read();
            if (check(seen)) return seen;
        }
        throw new TimeoutException(seen);
    }

    /// <summary>Waits until the child has carried out every command sent so far; returns what it printed.</summary>
    static string Sync(Child game)
    {
        string mark = "sync" + Guid.NewGuid().ToString("N");
        game.Send("key " + mark);
        string seen = "";
        for (int i = 0; i < 1000 && !seen.Contains("unknown key: " + mark); i++)
        {
            Thread.Sleep(10);
            seen += game.Read();
        }
        return seen;
    }

    /// <summary>Sends the commands to the child, then lets it run until it shows the text.</summary>
    static string Expect(Child game, string expect, params string[] commands)
    {
        foreach (string c in commands) game.Send(c);
        string seen = Sync(game);
        for (int i = 0; i < 100 && !seen.Contains(expect) && !game.Screen().Contains(expect); i++)
        {
            game.Send("wait 5");
            seen += Sync(game);
        }
        Assert.Contains(expect, seen + game.Screen());
        return seen;
    }

    /// <summary>Presses an action in the in-process game, then runs frames until the screen shows the text.</summary>
    static void PressUntil(Host host, string action, string expect)
    {
        host.Run(action);
        for (int i = 0; i < 300 && !Host.Screen().Contains(expect); i++) host.Run("wait 1");
        Assert.Contains(expect, Host.Screen());
        host.Run("wait 20");
    }

    /// <summary>Both games after a new game, in the net menu's row (0 battle, 1 trade), connected.</summary>
    static Host BothInNetMenu(Child game, int row)
    {
        NewGame(game, "Misty");
        Host host = Game.NewGame("Ash");
        Sync(game);
        foreach (string c in NetMenu(row))
        {
            host.Run(c);
            game.Send(c);
        }
        int frames = 0;
        Until(host, game, x => Global.GetComponent<NetClient>().IsConnected() && ++frames > 10);
        return host;
    }

    /// <summary>Runs the in-process game in real time until the condition holds.</summary>
    static void RunUntil(Host host, Func<bool> condition)
    {
        Game.Until(host, condition, 1500, 10, hostLog);
    }

    /// <summary>Both games registered in the battle lobby, each listing the other; returns the child's tamer id.</summary>
    static int BothInLobby(Host host, Child misty)
    {
        PressUntil(host, "accept", "Challenge");
        Expect(misty, "Challenge", "accept");
        Until(host, misty, x => Regex.IsMatch(misty.Screen(), "My ID: \\d"));
        int mistyId = int.Parse(Regex.Match(misty.Screen(), "My ID: (\\d+)").Groups[1].Value);
        host.Run("down");
        misty.Send("down");
        NetClient net = Global.GetComponent<NetClient>();
        // Refresh list until each lists the other.
        Until(host, misty, x =>
        {
            host.Run("accept");
            misty.Send("accept");
            return Array.IndexOf(net.clients, mistyId) >= 0 && x.Contains("# of clients:2");
        });
        return mistyId;
    }

    /// <summary>The child challenges the in-process game from the lobby; returns once the prompt shows.</summary>
    static void MistyChallenges(Host host, Child misty, int mistyId)
    {
        Expect(misty, "Challenge", "up", "wait 10", "accept", "wait 10", "accept", "wait 10");
        misty.Send("accept");
        misty.Send("wait 10");
        misty.Send("accept");
        Until(host, misty, x => Host.Screen().Contains("Misty-" + mistyId));
    }

    /// <summary>From the overworld: into the breeding lounge placed below the player, then Backspace seeks a net egg until one is found.</summary>
    static void SeekNetEgg(Host host)
    {
        Flags.SetValue("flagLearnBreeding", true);
        Lounge(true);
        host.Run("hold down 10");
        host.Run("wait 20");
        PressUntil(host, "accept", "breeding lounge");
        host.Run("wait 30");
        PressUntil(host, "key Backspace", "Looking for an egg online.");
        RunUntil(host, () => Host.Screen().Contains("An egg was found!"));
    }

    /// <summary>A new game past Dad's lesson (flagCanLeave) whose starter has the HP and speed asked.</summary>
    static Host Fighter(string name, int hp, float speed)
    {
        Host host = Game.NewGame(name);
        Flags.SetValue("flagCanLeave", true);
        scriptMonsters monsters = Monsters;
        int lead = monsters.GetPartyMonsters()[0];
        monsters.InstanceSetHP(lead, hp);
        monsters.InstanceSetCurrentHP(lead, hp);
        monsters.InstanceSetSpd(lead, speed);
        return host;
    }

    [Fact]
    public void RelayRegistersListsAndDropsTamers()
    {
        using (Child misty = new Child(null))
        {
            Host host = BothInNetMenu(misty, 0);
            int mistyId = BothInLobby(host, misty);
            NetClient net = Global.GetComponent<NetClient>();
            // The list holds the other tamer only: not this one, and no empty slot.
            Assert.Equal(new[] { mistyId }, net.clients);
            Expect(misty, "Battle", "cancel", "wait 20");
            Expect(misty, "Look at your party.", "cancel", "wait 20");
            Until(host, misty, x =>
            {
                host.Run("accept");
                return net.clients.Length == 0;
            });
        }
    }

    [Fact]
    public void OnlineBattleRunsInStepUntilTheLoserHandsOverThePrize()
    {
        // Misty continues a saved game; Ash is slower, so Misty strikes first each turn.
        Fighter("Misty", 1500, 30);
        Global.GetComponent<scriptSaveFileHandler>().Save();
        using (Child misty = new Child(null, Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
        {
            foreach (string c in new[] { "wait 120", "accept", "wait 200", "accept", "wait 200", "wait 150" }) misty.Send(c);
            Host host = Fighter("Ash", 1500, 20);
            scriptMonsters monsters = Monsters;
            monsters.AddMonster(monsters.GenerateEnemy(17, 5, string.Empty), true);
            Sync(misty);
            foreach (string c in NetMenu(0))
            {
                host.Run(c);
                misty.Send(c);
            }
            Until(host, misty, x => Global.GetComponent<NetClient>().IsConnected() && x.Contains("Register"));
            // Ash puts up its Primigon as the prize, then both register and Misty challenges.
            host.Run("down");
            host.Run("wait 10");
            PressUntil(host, "accept", "Primigot - Lv6");
            host.Run("wait 60");
            PressUntil(host, "right", "Primigon - Lv5");
            PressUntil(host, "accept", "Select");
            PressUntil(host, "accept", "Register");
            Assert.Equal("0", monsters.list[1]);
            host.Run("up");
            host.Run("wait 10");
            int mistyId = BothInLobby(host, misty);
            MistyChallenges(host, misty, mistyId);
            host.Run("accept");
            Until(host, misty, x => Battle != null && Battle.menuState == 0 && misty.Screen().Contains("<"));
            host.Run("wait 10");
            misty.Send("wait 10");
            host.Run("accept");
            misty.Send("accept");

            // Each turn both pick Move 12 and wait for the other's sync; Misty's second hit ends it.
            hostLog.Clear();
            string seen = "";
            bool commanded = false, mistysDilla = false;
            int mistyWaits = 0, turns = 0;
            for (int i = 0; i < 6000 && !(Battle == null && seen.Contains("SAVE: Complete")); i++)
            {
                hostLog.Append(host.Run("wait 4"));
                misty.Send("wait 4");
                Thread.Sleep(2);
                string shown = misty.Read();
                seen += shown;
                if (Battle != null && Battle.menuState == 2 && !commanded)
                {
                    // The foe is Misty's monster as her pre-battle sync sent it.
                    Assert.Equal("Primigot|1500|30", Battle.enemies[0, 13] + "|" + Battle.enemies[0, 2] + "|" + Battle.enemies[0, 5]);
                    // Ash's own Dilla is spent; the foe's comes from Misty's sync.
                    Battle.playerDilla = false;
                    foreach (string c in new[] { "wait 70", "left", "wait 2", "accept" }) host.Run(c);
                    turns++;
                }
                commanded = Battle != null && Battle.menuState == 2;
                mistysDilla |= Battle != null && Battle.enemyDilla;
                if (shown.Contains("What will you do?") && --mistyWaits < 0)
                {
                    foreach (string c in new[] { "wait 70", "left", "wait 2", "accept" }) misty.Send(c);
                    mistyWaits = 100;
                }
                mistyWaits--;
                if (Battle != null && Battle.turnState == 11 && i % 50 == 0) host.Run("accept");
                if (shown.Contains("You are the winner!")) misty.Send("accept");
            }
            Assert.Equal(2, turns);
            Assert.True(mistysDilla);
            // Ash lost: it told the relay, gave up its prize and saved, healed.
            Assert.Contains("NET: Sending Battle Loss", hostLog.ToString());
            Assert.Contains("SAVE: Complete", hostLog.ToString());
            Assert.Equal(new[] { "7", "0" }, monsters.list);
            Assert.Equal(1500, monsters.InstanceToCurrentHP(0));
            // Misty won the prize, once, and saved.
            Assert.Single(Regex.Matches(seen, "Won PRIZE!: 17=5=").Cast<Match>());
            Assert.Contains("You are the winner!", seen);
            Assert.Contains("SAVE: Complete", seen.Substring(seen.IndexOf("Won PRIZE!")));
        }
    }

    [Fact]
    public void TradeMovesTheOfferedMonstersBetweenTheGames()
    {
        using (Child misty = new Child(null))
        {
            Host host = BothInNetMenu(misty, 1);
            scriptMonsters monsters = Monsters;
            int mine = monsters.GetPartyMonsters()[0];
            monsters.InstanceSetName(mine, "Sparky");
            // Both register as traders; Ash requests a trade by Misty's id, Misty accepts.
            PressUntil(host, "accept", "ID:");
            string mistyId = Regex.Match(Expect(misty, "ID:", "accept"), "ID:(\\d+)").Groups[1].Value;
            // A typed id that is not a number requests nothing.
            foreach (string c in new[] { "accept", "wait 10", "type x", "enter", "wait 10" }) host.Run(c);
            host.Run("accept");
            host.Run("wait 10");
            host.Run("type " + mistyId);
            host.Run("enter");
            Until(host, misty, x => x.Contains("Tamer " + Regex.Match(Host.Screen(), "ID:(\\d+)").Groups[1].Value + " wants to trade"));
            Expect(misty, "Message Complete", "wait 150", "accept");
            // Each offers its monster from the party and sees the other's offer; both agree.
            Expect(misty, "Offer monster", "wait 60");
            Expect(misty, "Lv6", "accept", "wait 60");
            Expect(misty, "Select", "accept", "wait 20");
            Expect(misty, "Agree", "accept");
            Until(host, misty, x => Host.Screen().Contains("Primigot"));
            host.Run("wait 40");
            PressUntil(host, "accept", "Sparky - Lv6");
            host.Run("wait 60");
            PressUntil(host, "accept", "Select");
            PressUntil(host, "accept", "Agree");
            Until(host, misty, x => misty.Screen().Contains("Sparky"));
            host.Run("accept");
            Expect(misty, "AGREEING", "accept");
            Until(host, misty, x => x.Contains("Trade complete") && x.Contains("SAVE: Complete") && Host.Screen().Contains("Trade complete"));
            Assert.Contains("SAVE: Complete", hostLog.ToString());
            Assert.DoesNotContain("Resolved Trade Tamer ID 0 ", relay.server.All());
            // One monster each way: Ash holds Misty's Primigot in place of Sparky...
            Assert.Equal("0", monsters.list[mine]);
            int[] party = monsters.GetPartyMonsters();
            Assert.Single(party);
            Assert.Equal("Primigot", monsters.InstanceToName(party[0]));
            Assert.Equal(2, monsters.list.Length);
            // ... and Misty's party holds Sparky alone.
            Expect(misty, "Look at your party.", "wait 150", "accept", "wait 20", "cancel", "wait 20");
            string mistyParty = Expect(misty, "Lv6", "wait 60", "accept", "wait 60");
            Assert.Contains("Sparky - Lv6", mistyParty);
            Assert.DoesNotContain("Primigot", misty.Screen());
        }
    }

    [Fact]
    public void NetEggFromTheLoungeBreedsWithTheOtherPlayersMonster()
    {
        // Misty seeks first from her lounge: the relay stores her starter, Sparky.
        int stored = Regex.Matches(relay.server.All(), "log: Recieving Net Egg").Count;
        Host host = Game.NewGame("Misty");
        Monsters.InstanceSetName(Monsters.GetPartyMonsters()[0], "Sparky");
        SeekNetEgg(host);
        // Then Ash, who sets only the second parent: the net egg takes the first box's place.
        host = Game.NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.AddMonster(monsters.GenerateEnemy(56, 4, string.Empty), false);
        monsters.SetBreedingMonsters(new[] { -1, 1, -1 });
        SeekNetEgg(host);

        // Breeding takes the net egg for the first parent: the first half of Sparky's name.
        PressUntil(host, "down", "Breed");
        string log = host.Run("accept") + host.Run("wait 30");
        Assert.StartsWith("Spa", monsters.GetEggs()[0].Split('|')[13]);
        Assert.DoesNotContain("Exception", log);
        // The relay got one offer from each search.
        RunUntil(host, () => Regex.Matches(relay.server.All(), "log: Recieving Net Egg").Count >= stored + 2);
        Assert.Equal(stored + 2, Regex.Matches(relay.server.All(), "log: Recieving Net Egg").Count);
    }

    [Fact]
    public void DecliningAChallengeAnswersTheChallenger()
    {
        using (Child misty = new Child(null))
        {
            Host host = BothInNetMenu(misty, 0);
            int mistyId = BothInLobby(host, misty);
            MistyChallenges(host, misty, mistyId);
            string ashId = Regex.Match(Host.Screen(), "My ID: (\\d+)").Groups[1].Value;
            host.Run("cancel");
            Until(host, misty, x => x.Contains("Received Battle Request Response"));
            Assert.Contains(ashId + " challenge " + mistyId + " answer 0", relay.server.All());
            Assert.DoesNotContain("Misty-" + mistyId, Host.Screen());
        }
    }
}
