/*
 * Drives a fresh game through a Host with scripted input commands ("hold right 10", "wait 20",
 * "accept") and checks the world state that follows: positions of the player, follower and camera,
 * the text the screen showed, flags, pack and wallet, day phase, weather and spawn spots. Each
 * test starts from NewGame and then builds only the level objects it needs. Level makes an
 * inactive tagged object with a sprite, Box adds colliders, and the caller attaches a behaviour
 * component and fills its fields before calling SetActive(true). Talk presses accept until the UI
 * handler reports the message complete and returns every page it saw. All state is shared through
 * Game's statics (Player, World, Global, Flags, Monsters, WorldLayer), so the order of flag
 * changes, placements and inputs within a test decides what each later command does.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Walking, talking, the fly map, the world systems and the spawns after a new game, with the level
/// object each needs placed into the running scene as the scene held it; then the rules they rest
/// on.
/// </summary>
public class OverworldJobsTests
{
    /// <summary>A level object, inactive until its components are set: a sprite, a position, a tag.</summary>
    static GameObject Level(string name, string tag, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        // Deactivating first means no component added below runs Awake or OnEnable until the
        // caller activates the object, so each component starts with the fields the caller set.
        go.SetActive(false);
        go.tag = tag;
        go.transform.position = pos;
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Each call adds another collider rather than resizing an existing one. The size is the side
    /// in world units, and one step moves one unit, so 1f spans a tile.
    /// </summary>
    static void Box(GameObject go, float size, bool trigger)
    {
        BoxCollider2D b = go.AddComponent<BoxCollider2D>();
        b.size = new Vector2(size, size);
        b.isTrigger = trigger;
    }

    /// <summary>An NPC from the npc data: a body that blocks and a wider trigger that hears the player.</summary>
    static scriptNPCClass Npc(string id, Vector3 pos)
    {
        // The object is named "npc" plus the id, so Npc("2", ...) gives "npc2". The same id goes
        // into nameString, which the dialogue tests rely on: npc 2 speaks the tall-grass lines and
        // npc 1 greets by name.
        GameObject go = Level("npc" + id, "NPC", pos);
        Box(go, 0.8f, false);
        Box(go, 1.8f, true);
        scriptNPCClass npc = go.AddComponent<scriptNPCClass>();
        npc.nameString = id;
        // Placed on the layer the player is on now; the walking test checks that such an NPC's
        // live turns false once the player moves to another layer.
        npc.layer = WorldLayer;
        npc.live = true;
        npc.animations = new Sprite[20];
        // Activated last, after every field is set.
        go.SetActive(true);
        return npc;
    }

    /// <summary>
    /// destination is where the player lands and destLayer the layer it switches to; the flag test
    /// passes -1 and relies on the flag destinations instead.
    /// </summary>
    static scriptToArea Door(Vector3 pos, Vector3 destination, int destLayer)
    {
        GameObject go = Level("door", "Transition", pos);
        Box(go, 1f, true);
        scriptToArea door = go.AddComponent<scriptToArea>();
        door.layer = WorldLayer;
        door.live = true;
        door.destination = destination;
        door.destLayer = destLayer;
        go.SetActive(true);
        return door;
    }

    /// <summary>The object layer of the player's slate, cleared, with the tile at a position marked as filled.</summary>
    static void Fill(Vector3 at)
    {
        scriptWorldLoader world = World;
        // Tile indices are the floored world coordinates modulo the slate size. With a slateWidth
        // of 20, x = 37.5 floors to 37 and gives tile column 17.
        int tileX = Mathf.FloorToInt(at.x) % world.slateWidth, tileY = Mathf.FloorToInt(at.y) % world.slateHeight;
        // A new array replaces the slate's object pixels, so any tile an earlier Fill marked is no
        // longer marked; only the tile marked below stays filled.
        world.curSlatePixelsObj = new Color32[world.slateWidth * world.pixelTileWidth * world.slateHeight * world.pixelTileHeight];
        // The pixels are stored row by row: the row is tileY*pixelTileHeight + y and the row width
        // is slateWidth*pixelTileWidth. With 16-pixel tiles, slateWidth 20 and tile (17, 3), pixel
        // (0, 0) lands at 48*320 + 272 = 15632.
        for (int y = 0; y < world.pixelTileHeight; y++)
            for (int x = 0; x < world.pixelTileWidth; x++)
                world.curSlatePixelsObj[(tileY * world.pixelTileHeight + y) * world.slateWidth * world.pixelTileWidth + tileX * world.pixelTileWidth + x] = new Color32(0, 0, 0, 255);
    }

    /// <summary>Accept until the text box closes; returns what the screen showed.</summary>
    static string Talk(Host host)
    {
        // The first accept opens or advances the text and the wait lets it play out. The loop adds
        // at most ten more accept and wait pairs, so a box that never closes still returns.
        // Because pages are concatenated, a line shown on any page passes Assert.Contains.
        string shown = host.Run("accept") + host.Run("wait 40");
        for (int i = 0; i < 10 && !Global.GetComponent<scriptUIHandler>().MessageComplete(); i++)
            shown += host.Run("accept") + host.Run("wait 40");
        return shown;
    }

    [Fact]
    public void WalkingStepsTileByTileAndATransitionMovesToItsLayer()
    {
        Host host = NewGame("Ash");
        Vector3 start = Player.transform.position;
        GameObject follower = GameObject.FindGameObjectWithTag("FollowMonster1");
        // Before any input, the follower stands within one unit of the player.
        Assert.True(Vector3.Distance(start, follower.transform.position) <= 1f);
        host.Run("hold right 10");
        host.Run("wait 20");
        Assert.Equal(start + Vector3.right, Player.transform.position);
        // After one step the follower takes the tile the player left, and the camera's x matches
        // the player's.
        Assert.Equal(start, follower.transform.position);
        Assert.Equal(Player.transform.position.x, GameObject.FindGameObjectWithTag("MainCamera").transform.position.x);

        // Created before the transition, on the layer the player is leaving, so the check on its
        // live at the end shows that the old layer's objects are switched off.
        scriptNPCClass resident = Npc("2", start + new Vector3(-3, 0, 0));
        // The door is two tiles above the player, so holding up walks one tile and then onto its
        // trigger; the wait of 150 lets the move finish.
        Door(Player.transform.position + Vector3.up * 2, new Vector3(60.5f, 20.5f, 0), 0);
        host.Run("hold up 20");
        host.Run("wait 150");
        Assert.Equal(new Vector3(60.5f, 20.5f, 0), Player.transform.position);
        // After the jump, the follower is brought back to within one unit of the player.
        Assert.True(Vector3.Distance(Player.transform.position, follower.transform.position) <= 1f);
        Assert.Equal(0, Player.GetComponent<scriptOWPlayer>().GetLayer());
        Assert.Equal(0, WorldLayer);
        Assert.False(resident.live);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void TalkingPagesAnNpcsLineReadsASignAPackGoesIntoTheBagAndATamerAsksFirst()
    {
        Host host = NewGame("Ash");
        Npc("2", Player.transform.position + new Vector3(2, 0, 0));
        // Holding right walks one tile and then presses against the NPC's solid body, which leaves
        // the player facing it.
        host.Run("hold right 40");
        string shown = Talk(host);
        Assert.Contains("Tall grass hides wild monsters.", shown);
        Assert.Contains("Be careful out there.", shown);

        GameObject go = Level("sign", "InfoObject", Player.transform.position + Vector3.up);
        Box(go, 1f, true);
        classInfoObject sign = go.AddComponent<classInfoObject>();
        sign.layer = WorldLayer;
        sign.live = true;
        sign.message = new[] { "?001089" };
        go.SetActive(true);
        // The wait lets the finished conversation release the player before the next walk.
        host.Run("wait 90");
        host.Run("hold up 10");
        host.Run("wait 20");
        Assert.Contains("Press accept at a red dock to take a boat.", Talk(host));

        go = Level("pack", "InfoObject", Player.transform.position + Vector3.up);
        Box(go, 1f, true);
        scriptTamerPack pack = go.AddComponent<scriptTamerPack>();
        pack.layer = WorldLayer;
        pack.live = true;
        pack.message = new[] { "?002900" };
        pack.destroyAfterTalk = true;
        // itemList and itemQuan pair up by index: item 13 with 2, and the -1 entry with 25, which
        // the asserts below expect to arrive in the wallet rather than in the pack.
        pack.itemList = new[] { 13, -1 };
        pack.itemQuan = new[] { 2, 25 };
        go.SetActive(true);
        host.Run("wait 90");
        host.Run("hold up 10");
        host.Run("wait 20");
        Assert.Contains("A tamer left a pack here.", Talk(host));
        Assert.Equal(2, Global.GetComponent<scriptInventory>().GetPackQuantity(13));
        Assert.Equal(25, Global.GetComponent<scriptFinances>().wallet);
        // Unity's overloaded == reports a destroyed object as null, so this shows destroyAfterTalk
        // removed the pack.
        Assert.True(go == null);

        // A tamer: its line on the first talk (the pronoun's answer still recorded), then the question.
        scriptNPCClass tamer = Npc("2", Player.transform.position + Vector3.up);
        tamer.canFightAfterChat = true;
        tamer.battleText = new string[] { "?000191", "?000192" };
        host.Run("wait 90");
        // The extra wait is added to the talk output so the last page is captured; the first talk
        // gives the NPC's normal line and starts no battle.
        Assert.Contains("Tall grass hides wild monsters.", Talk(host) + host.Run("wait 60"));
        Assert.Null(Battle);
        // Only the next accept brings up the battle question.
        Assert.Contains("Want to battle?", host.Run("accept") + host.Run("wait 150"));
    }

    [Fact]
    public void TheStorkLiftFliesToThePointedPlaceAndTheMinimapShowsIt()
    {
        Host host = NewGame("Ash");
        // Only the Mill flag is set, so the map shows pointMill and hides pointCrossroads.
        Flags.SetValue("flagFlyMill", true);
        Flags.SetValue("flagMonster7Reach", true);
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        GameObject perch = Level("storkLift", "Event", Player.transform.position + Vector3.down);
        Box(perch, 1f, true);
        scriptEvent ev = perch.AddComponent<scriptEvent>();
        ev.layer = WorldLayer;
        ev.live = true;
        perch.AddComponent<scriptStorkLiftTrigger>();
        perch.SetActive(true);
        host.Run("wait 20");
        host.Run("hold down 10");
        host.Run("wait 20");
        host.Run("accept");
        host.Run("wait 5");
        Assert.True(ui.flightMap.activeSelf);
        Assert.True(ui.flightMap.transform.Find("pointMill").gameObject.activeSelf);
        Assert.False(ui.flightMap.transform.Find("pointCrossroads").gameObject.activeSelf);
        // After holding left, the output of the next move names Mill, showing the cursor is on
        // that point before accept picks it.
        host.Run("hold left 15");
        Assert.Contains("Mill", host.Run("hold down 5"));
        host.Run("accept");
        host.Run("wait 150");
        // The flight ends on the Mill landing tile, with the map closed and control given back.
        Assert.Equal(new Vector3(10.5f, 70.5f, 0), Player.transform.position);
        Assert.False(ui.flightMap.activeSelf);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        // The long wait gives the minimap time to take up the new position before its private
        // fields are read.
        host.Run("wait 320");
        scriptGUIMap map = GameObject.FindGameObjectWithTag("HUDMap").GetComponent<scriptGUIMap>();
        // The expected shares are the position divided by 180, compared to three decimal places:
        // 10.5/180 is about 0.0583 and 70.5/180 about 0.3917.
        Assert.Equal(10.5 / 180, Private<double>(map, "percX"), 3);
        Assert.Equal(70.5 / 180, Private<double>(map, "percY"), 3);
    }

    [Fact]
    public void PlayTimeTurnsTheDayZonesChangeTheTrackAndTheHudShowsMoney()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagMonster7Reach", true);
        Global.GetComponent<scriptFinances>().AddBucks(120);
        Vector3 start = Player.transform.position;
        GameObject zone = Level("zone", "MusicPlay", start + Vector3.right);
        Box(zone, 1f, true);
        // Stepping onto this trigger one tile to the right switches the jukebox to "Meadow".
        zone.AddComponent<scriptPlayMusic>().toPlay = "Meadow";
        zone.SetActive(true);
        // This spawn point exists before the day turns, so the later Assert.Empty shows the phase
        // change removed it.
        GameObject spot = Level("spawn", "OWSpawnPoint", start + new Vector3(-3, 3, 0));
        spot.AddComponent<scriptOWSpawn>();
        spot.SetActive(true);
        host.Run("hold right 10");
        host.Run("wait 20");
        Assert.Equal("Meadow", Global.GetComponent<scriptJukebox>().GetTrack());

        // Out of the house onto layer 0, where the day runs.
        Door(Player.transform.position + Vector3.up, start + new Vector3(1, 3, 0), 0);
        // The HUD drawn while walking out shows the 120 added above.
        Assert.Contains("$120", host.Run("hold up 10") + host.Run("wait 240"));
        scriptDayNightCycle day = Global.GetComponent<scriptDayNightCycle>();
        Assert.True(day.active);
        Assert.Equal(0, day.GetDayPhase());
        Flags.SetValue("flagGotBackpack", true);
        // Sets the play time to 15 * 60 = 900 with the backpack flag already set; after the wait
        // the day phase reads 1 instead of 0.
        Global.GetComponent<scriptUIHandler>().SetPlayTime(15 * 60);
        host.Run("wait 90");
        Assert.Equal(1, day.GetDayPhase());
        Assert.Empty(GameObject.FindGameObjectsWithTag("OWSpawnPoint"));

        Global.GetComponent<scriptScreenEffects>().SetWeatherID(4);
        Assert.True(Global.GetComponent<scriptScreenEffects>().raining);
    }

    [Fact]
    public void TheSpawnControllerPlacesTamersAndPacksAndATakenPackFreesItsSpot()
    {
        Host host = NewGame("Ash");
        Door(Player.transform.position + Vector3.up, new Vector3(40.5f, 28.5f, 0), 0);
        host.Run("hold up 10");
        host.Run("wait 150");
        Flags.SetValue("flagGotBackpack", true);
        Flags.SetValue("flagBethMeet", true);
        // Seeding Unity's Random makes Generate pick the same spots and contents on every run.
        Random.InitState(9);
        for (int i = 0; i < 12; i++)
        {
            // Twelve spots on a stair-step line: x runs from 30.5 to 41.5, y cycles through 30.5,
            // 31.5 and 32.5, and intensity cycles 0, 1, 2.
            GameObject spot = Level("spawn" + i, "OWSpawnPoint", new Vector3(30.5f + i, 30.5f + i % 3, 0));
            spot.AddComponent<scriptOWSpawn>().intensity = i % 3;
            spot.SetActive(true);
        }
        scriptOWSpawnController spawns = GameObject.FindGameObjectWithTag("OWSpawnController").GetComponent<scriptOWSpawnController>();
        // Generate is called directly rather than waiting for the controller to run on its own.
        spawns.Generate();
        host.Run("wait 2");
        GameObject tamer = GameObject.Find("npcBattleTamer");
        Assert.NotNull(tamer);
        Assert.NotEmpty(tamer.GetComponent<scriptNPCClass>().monsters);
        scriptTamerPack pack = Object.FindObjectOfType<scriptTamerPack>();
        Assert.NotNull(pack);
        Assert.True(pack.itemList.Length > 1);
        // The final entry of the generated pack is -1, the same entry the talking test saw pay
        // into the wallet.
        Assert.Equal(-1, pack.itemList[pack.itemList.Length - 1]);

        // Taking the pack frees its spot for the next pass.
        int free = Free(spawns);
        // Placing the player one tile below the pack lets a single step up face it.
        Player.GetComponent<scriptOWPlayer>().JumpTo(pack.transform.position + Vector3.down);
        host.Run("hold up 10");
        host.Run("wait 20");
        Talk(host);
        Assert.True(pack == null);
        // Taking the pack raises the count of true entries in spotConsumed by exactly one.
        Assert.Equal(free + 1, Free(spawns));
    }

    /// <summary>
    /// Counts the true entries in spotConsumed; an empty array gives 0.
    /// </summary>
    static int Free(scriptOWSpawnController spawns)
    {
        int n = 0;
        foreach (bool consumed in spawns.spotConsumed) if (consumed) n++;
        return n;
    }

    [Fact]
    public void ABlockedTileOrABodyStopsTheStep()
    {
        Host host = NewGame("Ash");
        Vector3 start = Player.transform.position;
        // Only the tile to the left is filled, so that step is blocked while the other directions
        // stay open.
        Fill(start + Vector3.left);
        host.Run("hold left 30");
        Assert.Equal(start, Player.transform.position);

        // A body with a collider on the open tile below stops the step as well.
        Npc("2", start + Vector3.down);
        host.Run("hold down 30");
        Assert.Equal(start, Player.transform.position);
        // Up is neither filled nor occupied, so this step succeeds and shows that the earlier
        // holds were blocked, not ignored.
        host.Run("hold up 10");
        host.Run("wait 20");
        Assert.Equal(start + Vector3.up, Player.transform.position);
    }

    [Fact]
    public void ATransitionGoesWhereItsSetFlagsPoint()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagCanLeave", true);
        // The plain destination and the -1 layer are never reached in this test, since a listed
        // flag is always set.
        scriptToArea door = Door(Player.transform.position + Vector3.up, new Vector3(20.5f, 20.5f, 0), -1);
        door.destFlag0 = "flagCanLeave";
        door.flagDest0 = new Vector3(25.5f, 20.5f, 0);
        door.destFlag1 = "flagPrimigot";
        door.flagDest1 = new Vector3(30.5f, 20.5f, 0);
        host.Run("hold up 10");
        host.Run("wait 90");
        // With only flagCanLeave set, the player lands on flagDest0 rather than on destination.
        Assert.Equal(new Vector3(25.5f, 20.5f, 0), Player.transform.position);

        // With both flags set the second one wins.
        Flags.SetValue("flagPrimigot", true);
        host.Run("wait 60");
        // The same door is moved to the tile above the player's new spot so that a step up walks
        // into it again.
        door.transform.position = Player.transform.position + Vector3.up;
        host.Run("hold up 10");
        host.Run("wait 90");
        Assert.Equal(new Vector3(30.5f, 20.5f, 0), Player.transform.position);
    }

    [Fact]
    public void AnNpcSpeaksTheLineOfItsLastFlagInAnUnbrokenRun()
    {
        Host host = NewGame("Ash");
        // npc 1: flagCanLeave then flagPrimigot pick its lines; a later flag counts only after the earlier.
        Flags.SetValue("flagPrimigot", true);
        Npc("1", Player.transform.position + new Vector3(2, 0, 0));
        host.Run("hold right 40");
        Assert.Contains("Hello, Ash!", Talk(host));

        Flags.SetValue("flagCanLeave", true);
        // Each new NPC is placed in a fresh direction, because the earlier ones stay where they
        // were placed.
        Npc("1", Player.transform.position + new Vector3(0, 2, 0));
        host.Run("wait 90");
        host.Run("hold up 40");
        Assert.Contains("Your father must be proud of you.", Talk(host));

        Flags.SetValue("flagPrimigot", false);
        Npc("1", Player.transform.position + new Vector3(-2, 0, 0));
        host.Run("wait 90");
        host.Run("hold left 40");
        Assert.Contains("So you have a monster now?", Talk(host));
    }

    [Fact]
    public void PuzzleObjectsChangeTheWorldAndSetTheirFlags()
    {
        Host host = NewGame("Ash");
        // The elevator rides to the unlocked floor and leaves the player free.
        Flags.SetValue("flagKiddnapped", true);
        GameObject lift = Level("elevator", "InfoObject", Player.transform.position + Vector3.up);
        Box(lift, 1f, true);
        scriptElevator elevator = lift.AddComponent<scriptElevator>();
        elevator.layer = WorldLayer;
        elevator.live = true;
        elevator.message = new[] { "?000770" };
        elevator.execRoom = new Vector3(60.5f, 20.5f, 0);
        lift.SetActive(true);
        host.Run("hold up 10");
        host.Run("wait 20");
        // Three accept and wait pairs page through the elevator text before the ride.
        for (int i = 0; i < 3; i++)
        {
            host.Run("accept");
            host.Run("wait 60");
        }
        host.Run("wait 60");
        Assert.Equal(new Vector3(60.5f, 20.5f, 0), Player.transform.position);
        host.Run("hold down 10");
        host.Run("wait 20");
        // One step down from the elevator's landing tile; the pushes below are measured from here.
        Vector3 start = new Vector3(60.5f, 19.5f, 0);
        Assert.Equal(start, Player.transform.position);

        // A rock pushed into the hole sets its flag; a rock waiting on that flag goes away.
        GameObject rock = Level("rock", "pushRock", start + Vector3.right * 2);
        Box(rock, 1.8f, true);
        // Pushing this rock onto the hole trigger three tiles past it sets flagAppPuzzleSolveA.
        rock.AddComponent<classPushable>().flagOnTerminate = "flagAppPuzzleSolveA";
        rock.SetActive(true);
        GameObject hole = Level("hole", "PushTerminate", start + Vector3.right * 5);
        Box(hole, 0.5f, true);
        hole.SetActive(true);
        GameObject solved = Level("solvedRock", "pushRock", start + new Vector3(0, 5, 0));
        // This rock has no collider and is never pushed; it is removed only because the flag named
        // here becomes true.
        solved.AddComponent<classPushable>().terminateOnFlag = "flagAppPuzzleSolveA";
        solved.SetActive(true);
        host.Run("hold right 120");
        Assert.True(Flags.GetValue("flagAppPuzzleSolveA"));
        host.Run("wait 320");
        Assert.True(solved == null);

        // An event trigger answers accept by switching on the object it guards.
        host.Run("use");
        // The guard comes from Level and stays inactive until the trigger's accept switches it on.
        GameObject guard = Level("guard", "Untagged", Player.transform.position + Vector3.down * 3);
        GameObject go = Level("trigger", "Event", Player.transform.position + Vector3.down);
        Box(go, 1f, true);
        scriptEvent ev = go.AddComponent<scriptEvent>();
        ev.layer = WorldLayer;
        ev.live = true;
        go.AddComponent<sriptGOTrigger>().toActivate = guard;
        go.SetActive(true);
        host.Run("wait 20");
        host.Run("hold down 10");
        host.Run("wait 20");
        host.Run("accept");
        Assert.True(guard.activeSelf);
    }

    [Fact]
    public void AMountedPlayerBoardsTheWaterAheadAndLandsOnTheGroundAhead()
    {
        Host host = NewGame("Ash");
        scriptOWPlayer hero = Player.GetComponent<scriptOWPlayer>();
        Monsters.AddMonster(Monsters.GenerateEnemy(6, 5, string.Empty), true);
        // The party order is swapped so the newly added monster leads.
        Monsters.party = new[] { Monsters.party[1], Monsters.party[0] };
        GameObject lake = Level("lake", "EncounterArea", Player.transform.position);
        lake.AddComponent<scriptEncounterArea>().showBanner = false;
        // The lake area sits under the player and is handed to the player as waterEA.
        hero.waterEA = lake;
        hero.mounted = true;
        // Facing right, two tiles on is water (a filled tile) and the ground beyond it is open.
        host.Run("hold right 10");
        host.Run("wait 20");
        Vector3 start = Player.transform.position;
        // Filled only after the turn to the right, and Fill clears every other tile, so the tile
        // two ahead is the filled one and the tile beyond it is open.
        Fill(start + Vector3.right * 2);
        host.Run("accept");
        host.Run("wait 60");
        Assert.True(hero.waterMounted);
        Assert.Equal(start + Vector3.right * 2, Player.transform.position);
        // The float's end lets the monster follow again; the rider mounts it again.
        hero.mounted = true;
        host.Run("accept");
        host.Run("wait 60");
        Assert.False(hero.waterMounted);
        Assert.Equal(start + Vector3.right * 4, Player.transform.position);
    }

    [Fact]
    public void ARedirectedRockLetsThePlayerGoAndStopsOnTheTileOfItsStop()
    {
        Host host = NewGame("Ash");
        Vector3 start = Player.transform.position;
        GameObject rock = Level("rock", "pushRock", start + Vector3.right * 2);
        Box(rock, 1.8f, true);
        classPushable pushable = rock.AddComponent<classPushable>();
        rock.SetActive(true);
        GameObject turn = Level("redirect", "PushRedirect", start + Vector3.right * 4);
        Box(turn, 0.2f, true);
        turn.AddComponent<scriptPushRedirect>().redirection = new Vector3(0, 4, 0);
        turn.SetActive(true);
        GameObject stop = Level("stop", "PushStop", start + new Vector3(3, 2, 0));
        Box(stop, 0.2f, true);
        stop.SetActive(true);

        // The rock the player carries is sent on by the redirect, which lets the player go.
        bool carried = false;
        // Presses right one frame at a time, at most 120 times. carried records that the player
        // picked up the rock at some point, and the loop ends once the rock has been picked up and
        // let go.
        for (int i = 0; i < 120 && (!carried || pushable.childed); i++)
        {
            host.Run("hold right 1");
            carried |= pushable.childed;
        }
        Assert.True(carried && !pushable.childed);
        Assert.Null(Player.GetComponent<scriptOWPlayer>().pushing);
        // Once the rock is let go, pushing is null and the speed reads 4.
        Assert.Equal(4, Player.GetComponent<scriptOWPlayer>().GetSpeed());
        host.Run("wait 180");
        // After the redirect the rock comes to rest within 1.5 units of the stop trigger.
        Assert.True(Vector3.Distance(stop.transform.position, rock.transform.position) < 1.5f);
    }

    [Fact]
    public void AThunderStompBreaksOnlyTheSwitchUnderfoot()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagTennaMeet", true);
        Flags.SetValue("flagNioLegend", true);
        Vector3 start = Player.transform.position;
        scriptSwitch[] switches = new scriptSwitch[2];
        for (int i = 0; i < 2; i++)
        {
            // Switch 0 sits under the player and switch 1 one tile to the right.
            GameObject go = Level("switch" + i, "Object", start + Vector3.right * i);
            Box(go, 0.8f, true);
            switches[i] = go.AddComponent<scriptSwitch>();
            switches[i].layer = WorldLayer;
            switches[i].live = true;
            switches[i].canWalkOn = true;
            go.SetActive(true);
        }
        host.Run("select");
        host.Run("wait 20");
        // Stomping before any step lands through the follower as well.
        string shown = host.Run("use") + host.Run("wait 120");
        Assert.DoesNotContain("Exception", shown);
        // The stomp before any step removes the switch under the player, and the player can move
        // afterwards.
        Assert.True(switches[0] == null);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        host.Run("hold right 10");
        host.Run("wait 20");
        // Stepping onto switch 1 presses it, and stepping on to the next tile releases it.
        Assert.True(switches[1].pressed);
        host.Run("hold right 10");
        host.Run("wait 20");
        Assert.False(switches[1].pressed);
        host.Run("use");
        host.Run("wait 120");
        // The second stomp lands one tile past switch 1, so that switch survives.
        Assert.False(switches[1] == null);
    }
}
