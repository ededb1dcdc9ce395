using System.Collections.Generic;
using LANDELIN;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Through the host-built scene: the notebook, the cards and their random dungeon, and the
/// island builder; then the rules they rest on.
/// </summary>
public class NotebookJobsTests
{
    /// <summary>Opens the overworld menu and takes its entry at the given place.</summary>
    static string Menu(Host host, int place)
    {
        Press(host, "enter");
        for (int i = 0; i < place; i++) Press(host, "right");
        return Press(host, "accept") + host.Run("wait 60");
    }

    /// <summary>Opens the card at the given place in the collection (cards are the fourth entry).</summary>
    static Dungeon OpenCard(Host host, int card)
    {
        Menu(host, 3);
        for (int i = 0; i < card; i++) Press(host, "right");
        Press(host, "accept");
        Press(host, "accept");
        host.Run("wait 150");
        return Object.FindObjectOfType<Dungeon>();
    }

    static GameObject Holder(Dungeon dungeon)
    {
        return dungeon.transform.Find("Dungeon").gameObject;
    }

    static (int x, int y) Cell(Vector3 p)
    {
        return (Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y));
    }

    /// <summary>
    /// The floor cells reached from the player's cell by steps through floor, each with the cell
    /// it was reached from; round the encounters if asked (touching one starts a battle).
    /// </summary>
    static Dictionary<(int x, int y), (int x, int y)> Reach(Dungeon dungeon, bool roundEncounters)
    {
        int[,] map = dungeon.GetComponent<Matrix>().map;
        Dictionary<(int x, int y), (int x, int y)> came = new Dictionary<(int x, int y), (int x, int y)>();
        if (roundEncounters)
            foreach (scriptRandomEncounter e in Holder(dungeon).GetComponentsInChildren<scriptRandomEncounter>()) came[Cell(e.transform.position)] = Cell(e.transform.position);
        Queue<(int x, int y)> open = new Queue<(int x, int y)>();
        came[Cell(Player.transform.position)] = Cell(Player.transform.position);
        open.Enqueue(Cell(Player.transform.position));
        while (open.Count > 0)
        {
            (int x, int y) c = open.Dequeue();
            foreach ((int x, int y) n in new[] { (c.x, c.y + 1), (c.x, c.y - 1), (c.x - 1, c.y), (c.x + 1, c.y) })
            {
                if (map[n.x, n.y] != dungeon.floor_1 || came.ContainsKey(n)) continue;
                came[n] = c;
                open.Enqueue(n);
            }
        }
        return came;
    }

    /// <summary>The steps from the player's cell to a cell round the encounters; null when there is no way.</summary>
    static List<(int x, int y)> Path(Dungeon dungeon, Vector3 target)
    {
        Dictionary<(int x, int y), (int x, int y)> came = Reach(dungeon, true);
        if (!came.ContainsKey(Cell(target))) return null;
        List<(int x, int y)> path = new List<(int x, int y)>();
        for ((int x, int y) c = Cell(target); c != came[c]; c = came[c]) path.Insert(0, c);
        return path;
    }

    /// <summary>Walks the player along the steps, one cell at a time.</summary>
    static void Walk(Host host, List<(int x, int y)> path)
    {
        foreach ((int x, int y) step in path)
        {
            (int x, int y) at = Cell(Player.transform.position);
            string way = step.x > at.x ? "right" : step.x < at.x ? "left" : step.y > at.y ? "up" : "down";
            for (int i = 0; i < 4 && Cell(Player.transform.position) == at; i++)
            {
                host.Run("hold " + way + " 2");
                host.Run("wait 16");
            }
        }
    }

    [Fact]
    public void NotebookShowsIntroQuestsEncyclopediaAndBigMap()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagNotebookGot", true);
        Flags.SetValue("flagGotStarter", true);
        // A named fusion registers its monster in the notebook, its lore in pages.
        Global.GetComponent<scriptNotebook>().RegisterMonster("017", 1, "Gonzo");
        Global.GetComponent<scriptNotebook>().SetLore(0, "First page.|Second page.");

        Assert.Contains("This is your notebook.", Menu(host, 1));
        Press(host, "down");
        string quests = Press(host, "accept");
        // Reached quests, newest first, each "title-body".
        Assert.Contains("Quests", quests);
        Assert.True(quests.IndexOf("The notebook") < quests.IndexOf("A monster of your own"));
        Assert.Contains("Write down what you see on your way.", quests);
        Assert.DoesNotContain("Jasper", quests);
        host.Run("cancel");
        host.Run("wait 70");

        // The encyclopedia: the species seen, then the monsters the notebook registered.
        Press(host, "down");
        string encyclopedia = Press(host, "accept") + host.Run("wait 60");
        Assert.Contains("Primigot", encyclopedia);
        Assert.Contains("Gonzo", encyclopedia);
        Assert.Contains("Primigot keeps to itself.", encyclopedia);
        host.Run("wait 60");
        Assert.Contains("First page.", Press(host, "down"));
        Assert.Contains("#017", Host.Screen());
        Assert.Contains("Second page.", Press(host, "accept"));
        Assert.NotNull(Private<Texture2D[,]>(Global.GetComponent<scriptUIHandler>(), "showEncyclopediaSprites")[1, 0]);
        Assert.Contains("Look at your party.", Press(host, "cancel"));

        // The big map: the flight map with its cursor as a pointer; cancel closes it and the notebook.
        host.Run("cancel");
        host.Run("wait 30");
        Menu(host, 1);
        for (int i = 0; i < 3; i++) Press(host, "down");
        Press(host, "accept");
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        Assert.True(ui.flightMap.activeSelf);
        Assert.True(ui.flightMapPointer.GetComponent<scriptMapStorkLift>().isPointer);
        host.Run("cancel");
        Assert.Contains("Look at your party.", host.Run("wait 150"));
        Assert.False(ui.flightMap.activeSelf);
    }

    [Fact]
    public void CardOpensARandomDungeonThePlayerWalks()
    {
        Host host = NewGame("Ash");
        Dungeon dungeon = OpenCard(host, 0);
        Assert.Equal(new Vector3(500, 500, 0), dungeon.transform.position);
        GameObject holder = Holder(dungeon);
        Assert.NotEmpty(holder.GetComponentsInChildren<Floor>());
        Assert.NotEmpty(holder.GetComponentsInChildren<Wall>());
        scriptRandomEncounter[] encounters = holder.GetComponentsInChildren<scriptRandomEncounter>();
        Assert.Equal(dungeon.encounters, encounters.Length);
        Assert.Equal(21, encounters[0].monId);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        // A floor whose exit lies clear of the encounters with a chest on the way, as the exit
        // builds them.
        List<(int x, int y)> path = null;
        Chest chest = null;
        for (int i = 0; i < 50 && chest == null; i++)
        {
            if (i > 0)
            {
                dungeon.Create();
                host.Run("wait 1");
            }
            path = Path(dungeon, GameObject.FindGameObjectWithTag("Exit").transform.position);
            foreach (Chest c in Holder(dungeon).GetComponentsInChildren<Chest>())
                if (path != null && path.Contains(Cell(c.transform.position))) chest = c;
        }

        // The chest on the way opens (or shows itself a mimic); the exit builds the next floor,
        // the player on its first cell.
        holder = Holder(dungeon);
        Animator lid = chest.GetComponent<Animator>();
        Walk(host, path);
        host.Run("wait 2");
        Assert.Contains(lid.currentState, new[] { "Open", "Mimic" });
        Assert.False(holder);
        Assert.Equal(dungeon.encounters, Holder(dungeon).GetComponentsInChildren<scriptRandomEncounter>().Length);
        Assert.Equal(dungeon.floor_1, dungeon.GetComponent<Matrix>().map[Cell(Player.transform.position).x, Cell(Player.transform.position).y]);
    }

    [Fact]
    public void RandomDungeonTransitionBuildsTheIslandDungeon()
    {
        Host host = NewGame("Ash");
        Vector3 start = Player.transform.position;
        // The island dungeon the transition leads to: its two ends and the spots of its encounters.
        GameObject island = new GameObject("autoDungeon");
        Engine.MakePrefab(island);
        scriptAutoDungeon auto = island.AddComponent<scriptAutoDungeon>();
        auto.bottomExit = Transition("bottomExit", island.transform, Vector3.zero, -1);
        auto.topExit = Transition("topExit", island.transform, new Vector3(0, 5, 0), -1);
        auto.randomEncounter = Global.GetComponent<scriptUIHandler>().randomDungeon.GetComponent<Dungeon>().randomEncounter;
        auto.encounterSpots = new[] { new Vector3(2, 2, 0), new Vector3(-2, 3, 0) };
        scriptToArea toIsland = Transition("toIsland", null, start + Vector3.down, -1);
        toIsland.randomDungeon = true;
        toIsland.autoDungeon = island;
        toIsland.miniPelagoStartLoc = start;
        toIsland.miniPelagoEndLoc = start + Vector3.right;
        toIsland.SetLive(true);

        host.Run("hold down 2");
        host.Run("wait 150");
        GameObject built = GameObject.Find("autoDungeon(Clone)");
        Assert.Equal(new Vector3(500.5f, 500.5f, 0), built.transform.position);
        Assert.Equal(new Vector3(500.5f, 501.5f, 0), Player.transform.position);
        scriptRandomEncounter[] encounters = built.GetComponentsInChildren<scriptRandomEncounter>();
        Assert.Equal(2, encounters.Length);
        Assert.Equal(7, encounters[0].monId);
        Assert.Equal(new Vector3(502.5f, 502.5f, 0), encounters[0].transform.position);

        // The far end leads on and removes the island.
        host.Run("hold up 60");
        host.Run("wait 150");
        Assert.Equal(start + Vector3.right, Player.transform.position);
        Assert.False(built);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    /// <summary>A transition as the scene holds one: tagged, a trigger, on its layer.</summary>
    static scriptToArea Transition(string name, Transform parent, Vector3 at, int layer)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = "Transition";
        go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        scriptToArea t = go.AddComponent<scriptToArea>();
        t.layer = layer;
        t.destLayer = layer;
        go.SetActive(true);
        return t;
    }

    /// <summary>Places the living coral under the player, walks onto it and answers yes: the island builder opens.</summary>
    static string OpenIslandBuilder(Host host)
    {
        GameObject coral = new GameObject("coral");
        coral.SetActive(false);
        coral.tag = "Event";
        coral.transform.position = Player.transform.position + Vector3.down;
        coral.AddComponent<SpriteRenderer>();
        coral.AddComponent<BoxCollider2D>().isTrigger = true;
        coral.AddComponent<scriptEvent>().live = true;
        coral.AddComponent<scriptCoralTrigger>();
        coral.SetActive(true);
        host.Run("hold down 2");
        host.Run("wait 20");
        Assert.Contains("Shape an island from it?", Press(host, "accept") + host.Run("wait 90"));
        return Press(host, "accept") + host.Run("wait 60");
    }

    static string Slate(string name)
    {
        GameObject slate = GameObject.Find(name);
        return slate == null ? null : slate.GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void CoralBuildsAnIslandThatComesBackAfterSaveAndLoad()
    {
        Host host = NewGame("Ash");
        Assert.Contains("Rebuild", OpenIslandBuilder(host));
        Assert.Contains("Palette", Press(host, "accept"));
        Assert.Contains("Ring", Press(host, "accept"));
        Press(host, "down");
        Press(host, "cancel");
        Assert.Contains("Snow", Press(host, "accept"));
        Press(host, "down");
        Press(host, "cancel");
        Press(host, "cancel");
        // Load registers the island (shape 1, palette 2) and loads its tiles in place of the map's.
        Press(host, "accept");
        Assert.Equal(new[] { 1, 2, 0 }, World.GetPlayerIslandData());
        host.Run("wait 300");
        Assert.Equal("g1,1-2", Slate("g?0#1,1"));
        Press(host, "down");
        Press(host, "accept");
        host.Run("wait 90");
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        Assert.Contains("Save completed successfully!", Menu(host, 1) + host.Run("wait 60"));
        Press(host, "accept");
        Continue(Restart(out _));
        Assert.Equal("Ash", Global.GetComponent<scriptUIHandler>().playerName);
        Assert.Equal(new[] { 1, 2, 0 }, World.GetPlayerIslandData());
        Assert.Equal("g1,1-2", Slate("g?0#1,1"));
    }

    [Fact]
    public void IslandOverwriteIsAskedBeforeTheIslandGoes()
    {
        Host host = NewGame("Ash");
        World.RegisterIsland(0, 1, 2);
        OpenIslandBuilder(host);
        // Build asks first; cancel goes back to the options with the island kept.
        Assert.Contains("An island already exists!", Press(host, "accept"));
        Assert.DoesNotContain("An island already exists!", Press(host, "cancel") + Host.Screen());
        Assert.Equal(0, World.GetPlayerIsland());
        Press(host, "down");
        Assert.Contains("An island already exists!", Press(host, "accept"));
        // Yes removes the island and opens the builder.
        Assert.Contains("Palette", Press(host, "accept"));
        Assert.Equal(-1, World.GetPlayerIsland());
    }

    [Fact]
    public void EncountersFollowTheCard()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        int level = monsters.InstanceToLvl(monsters.GetPartyMonsters()[0]);
        // Past the end of the collection the cursor stays on the last card (3).
        Dungeon dungeon = OpenCard(host, 6);
        foreach (scriptRandomEncounter e in Holder(dungeon).GetComponentsInChildren<scriptRandomEncounter>())
        {
            Assert.Equal(76, e.monId);
            Assert.Equal(level, e.monLv);
        }
        // The floors after the first keep the card's monster.
        dungeon.Create();
        host.Run("wait 1");
        Assert.Equal(76, Holder(dungeon).GetComponentInChildren<scriptRandomEncounter>().monId);
    }

    [Fact]
    public void DungeonMapIsConnectedAndWalledAtItsFloorEdges()
    {
        Host host = NewGame("Ash");
        Dungeon dungeon = OpenCard(host, 0);
        for (int floor = 0; floor < 10; floor++)
        {
            int[,] map = dungeon.GetComponent<Matrix>().map;
            GameObject holder = Holder(dungeon);
            // Every floor cell is reached from the player's cell.
            Dictionary<(int x, int y), (int x, int y)> reached = Reach(dungeon, false);
            Floor[] floors = holder.GetComponentsInChildren<Floor>();
            Assert.Equal(floors.Length, reached.Count);
            foreach (Floor f in floors) Assert.True(reached.ContainsKey(Cell(f.transform.position)));
            Assert.True(reached.ContainsKey(Cell(GameObject.FindGameObjectWithTag("Exit").transform.position)));
            // The walls are exactly the rock cells touching the floor, corners included.
            HashSet<(int x, int y)> walls = new HashSet<(int x, int y)>();
            foreach (Wall w in holder.GetComponentsInChildren<Wall>()) Assert.True(walls.Add(Cell(w.transform.position)));
            for (int x = 501; x < 499 + dungeon.width; x++)
                for (int y = 501; y < 499 + dungeon.height; y++)
                {
                    bool touches = false;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            touches |= map[x + dx, y + dy] == dungeon.floor_1;
                    Assert.Equal(map[x, y] != dungeon.floor_1 && touches, walls.Contains((x, y)));
                }
            dungeon.Create();
            host.Run("wait 1");
        }
    }
}
