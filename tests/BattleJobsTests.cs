using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Wild battles, taming, tamer battles and the debug keys through the host-built scene after a new
/// game, then the rules the battle rests on. Random is seeded before each fight so the rolls
/// repeat.
/// </summary>
public class BattleJobsTests
{
    /// <summary>
    /// A new game past Dad's tutorial (flagCanLeave), walked out to the corner of slate 0,0.
    /// </summary>
    static Host Afield()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagCanLeave", true);
        host.Run("hold left 400");
        host.Run("hold down 450");
        host.Run("wait 30");
        return host;
    }

    /// <summary>Waits for the command menu and its input delay, then presses each action.</summary>
    static void Command(Host host, params string[] presses)
    {
        Until(host, () => Battle != null && Battle.menuState == 2, 2400);
        host.Run("wait 70");
        foreach (string press in presses)
        {
            host.Run(press);
            host.Run("wait 2");
        }
    }

    /// <summary>Presses accept through the turn's messages until the command menu is back.</summary>
    static string AcceptToMenu(Host host)
    {
        string shown = "";
        for (int i = 0; i < 60 && Battle.menuState != 2; i++) shown += host.Run("accept") + host.Run("wait 20");
        Assert.Equal(2, Battle.menuState);
        return shown;
    }

    /// <summary>Presses accept through the messages until the battle screen is gone.</summary>
    static string AcceptToEnd(Host host)
    {
        string shown = "";
        for (int i = 0; i < 120 && Battle != null; i++) shown += host.Run("accept") + host.Run("wait 30");
        Assert.Null(Battle);
        return shown;
    }

    /// <summary>A fight started as a cutscene starts one: the team row, then the transition.</summary>
    static void StartBattle(Host host, string[] mon)
    {
        string[,] team = new string[1, 26];
        for (int i = 0; i < mon.Length; i++) team[0, i] = mon[i];
        scriptOWPlayer owPlayer = Player.GetComponent<scriptOWPlayer>();
        owPlayer.SetGeneratedMonster(team);
        UnityEngine.Object.Instantiate(owPlayer.battleScreen, Player.transform.position, Quaternion.identity);
        Until(host, () => Battle != null && Battle.menuState >= 0, 2400);
        // With more than one in the party the lead is picked first: the one shown.
        if (Battle.menuState == 0) host.Run("accept");
        Until(host, () => Battle.menuState == 2, 600);
    }

    /// <summary>A level object with a sprite and a trigger, switched on once filled in.</summary>
    static T Place<T>(string name, string tag, Vector3 at, Vector2 size) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        go.transform.position = at;
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        return go.AddComponent<T>();
    }

    static Sprite[] Sprites(int n)
    {
        Sprite[] s = new Sprite[n];
        for (int i = 0; i < n; i++) s[i] = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
        return s;
    }

    [Fact]
    public void WildMonsterFromAnEncounterAreaFightsBothWaysAndIsBeaten()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        float exp = Monsters.InstanceToExp(lead);
        // An encounter area as the scene held it: Monster 3 at level 1, one at a time.
        scriptEncounterArea area = Place<scriptEncounterArea>("encounterArea", "EncounterArea", Player.transform.position + new Vector3(0, -2, 0), Vector2.one);
        area.monsters = new string[] { "3" };
        area.levelMin = 1;
        area.levelMax = 1;
        area.encounterDelay = 1;
        area.encounterCap = 1;
        area.canRain = false;
        area.showBanner = false;
        area.battleBG = Sprites(4);
        area.gameObject.SetActive(true);
        UnityEngine.Random.InitState(6);
        host.Run("hold down 20");
        // The spawner puts a monster near the player; a chaser walks into the player.
        Until(host, () => Battle != null, 1200);
        Command(host, "select");
        AcceptToMenu(host);
        Assert.True(Battle.partyHP[0] < Monsters.InstanceToHP(lead));
        Command(host, "left", "accept");
        Until(host, () => Battle.menuState == 12, 1200);
        Assert.True(Battle.enemyHP[0] <= 0);
        AcceptToEnd(host);
        Assert.True(Monsters.InstanceToExp(lead) > exp);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void PactOfferTamesTheMonsterIntoThePartyAndTheCaughtGrid()
    {
        Host host = Afield();
        scriptInventory inventory = Global.GetComponent<scriptInventory>();
        inventory.GiveItem(0, 2);
        UnityEngine.Random.InitState(7);
        StartBattle(host, Monsters.GenerateEnemy(3, 1, string.Empty));
        Command(host, "up");
        host.Run("wait 70");
        Assert.Contains("- Pacts -", Host.Screen());
        host.Run("accept");
        Until(host, () => Battle == null, 1800);
        int[] party = Monsters.GetPartyMonsters();
        Assert.Equal(2, party.Length);
        Assert.Equal("3", Monsters.list[party[1]]);
        Assert.Equal(1, Monsters.GetCaughtGrid()[3 * 6]);
        Assert.Equal(1, inventory.GetPactCount());
    }

    [Fact]
    public void BeatenTamerSetsItsFlagAndLeavesAndASpawnedTamerPaysThroughItsMarker()
    {
        Host host = Afield();
        scriptEventBools flags = Flags;
        scriptOWPlayer owPlayer = Player.GetComponent<scriptOWPlayer>();
        // A tamer as the scene held it, below the player, its trigger reaching the player.
        scriptTamer tamer = Place<scriptTamer>("tamer", "Untagged", Player.transform.position + new Vector3(0, -1, 0), new Vector2(1f, 3f));
        tamer.animations = Sprites(20);
        tamer.conversation = new string[] { "You there! Let's battle!" };
        tamer.introMsg = "The tamer sends out a monster!";
        tamer.beatMsg = "You beat me fair and square.";
        tamer.tamerName = "Tamer";
        tamer.monsters = new int[] { 3 };
        tamer.levels = new int[] { 1 };
        tamer.moveset = new string[] { "" };
        tamer.killFlag = "flagCaveThugBeat";
        tamer.EventFlagOnDefeat = "flagCaveThugBeat";
        tamer.runSquares = 3;
        tamer.runDir = 1;
        tamer.flagHold = new GameObject("flagHold");
        tamer.flagHold.transform.SetParent(tamer.transform, false);
        tamer.battleScreen = owPlayer.battleScreen;
        tamer.battleBG = Sprites(4);
        tamer.gameObject.SetActive(true);
        UnityEngine.Random.InitState(8);
        host.Run("wait 2");
        for (int i = 0; i < 10 && Battle == null; i++) host.Run("accept");
        Until(host, () => Battle != null && Battle.menuState == 2, 2400);
        Assert.False(Battle.tameable);
        Command(host, "left", "accept");
        Until(host, () => Battle.menuState == 12, 1200);
        AcceptToEnd(host);
        for (int i = 0; i < 10 && tamer != null; i++) host.Run("accept");
        Until(host, () => tamer == null, 300);
        Assert.True(flags.GetValue("flagCaveThugBeat"));

        // A wandering tamer from the spawner's template, set up as the spawner sets it: its
        // team, a money reward, and a challenge once it has chatted.
        scriptOWSpawnController spawns = GameObject.FindGameObjectWithTag("OWSpawnController").GetComponent<scriptOWSpawnController>();
        GameObject go = UnityEngine.Object.Instantiate(spawns.tamerSpawn, Player.transform.position + new Vector3(0, -1, 0), Quaternion.identity);
        scriptNPCClass npc = go.GetComponent<scriptNPCClass>();
        npc.monsters = new int[] { 3 };
        npc.lvls = new int[] { 1 };
        npc.lootList = new int[] { -1 };
        npc.lootListQuantity = new int[] { 20 };
        npc.defeatText = "?000955";
        npc.canFightAfterChat = true;
        npc.hasChatted = true;
        scriptFinances money = Global.GetComponent<scriptFinances>();
        int wallet = money.wallet;
        host.Run("wait 60");
        string shown = "";
        for (int i = 0; i < 10 && Battle == null; i++) shown += host.Run("accept") + host.Run("wait 30");
        Assert.Contains("I am a tamer too. Want to battle?", shown);
        Until(host, () => Battle != null && Battle.menuState == 2, 2400);
        Assert.False(Battle.canFlee);
        Command(host, "down", "down", "left", "accept");
        Until(host, () => Battle.menuState == 12, 1200);
        // The battle destroyed the marker handed over as destroyOnDefeat: the tamer reads a win.
        shown = AcceptToEnd(host) + host.Run("wait 120");
        Assert.Contains("You win. Take this as a reward.", shown);
        Assert.Equal(wallet + 20, money.wallet);
    }

    [Fact]
    public void AnUnbeatenTamerThatGoesSetsNoDefeatFlag()
    {
        Host host = NewGame("Ash");
        scriptTamer tamer = Place<scriptTamer>("tamer", "Untagged", Player.transform.position + new Vector3(20, 0, 0), Vector2.one);
        tamer.animations = Sprites(20);
        tamer.killFlag = "flagCaveThugBeat";
        tamer.EventFlagOnDefeat = "flagCaveThugBeat";
        tamer.flagHold = new GameObject("flagHold");
        tamer.gameObject.SetActive(true);
        host.Run("wait 30");
        UnityEngine.Object.Destroy(tamer.gameObject);
        host.Run("wait 2");
        Assert.False(Flags.GetValue("flagCaveThugBeat"));
    }

    [Fact]
    public void DebugOverlayGivesItemsF11FreesTheCameraAndF2EndsTheBattle()
    {
        Host host = Afield();
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        ui.debugFunctions = true;
        string overlay = host.Run("key F1");
        Assert.Contains(Player.transform.position.ToString(), overlay);
        Assert.False(Player.GetComponent<scriptOWPlayer>().mapBound);
        scriptInventory inventory = Global.GetComponent<scriptInventory>();
        Assert.Equal(-1, inventory.GetPackQuantity(13));
        host.Run("field 0 13");
        host.Run("field 1 2");
        host.Run("click Give");
        Assert.Equal(2, inventory.GetPackQuantity(13));
        host.Run("key F11");
        Assert.True(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<scriptCamFollowPlayer>().GetDebugFree());
        UnityEngine.Random.InitState(34);
        StartBattle(host, Monsters.GenerateEnemy(3, 1, string.Empty));
        host.Run("key F2");
        Assert.Null(Battle);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void DamageIsMovePowerTimesStatAndTypeLessTheGuardBothWays()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        string[] foe = Monsters.GenerateEnemy(3, 1, string.Empty);
        // A fixed team row can give its monster more HP than the hit takes.
        foe[2] = "5000";
        UnityEngine.Random.InitState(9);
        StartBattle(host, foe);
        // Move 12 (will, physical, 20) against relentless is resisted: half.
        Command(host, "left", "accept");
        Until(host, () => Battle.enemyHP[0] < 5000f, 600);
        float dealt = 20f * Monsters.InstanceToAtk(lead) * 0.5f - float.Parse(foe[7]);
        Assert.Equal(5000f - dealt, Battle.enemyHP[0], 1);
        // The resisted mark goes up over the foe, who took the player's hit.
        Assert.Equal(Battle.enemySprite.transform.position, GameObject.Find("popup7(Clone)").transform.position);
        // The foe's strongest, Move 13 (relentless, magic, 25), hits the will lead's weak spot.
        Until(host, () => Battle.turnState >= 8, 1200);
        float taken = 25f * float.Parse(foe[4]) * 1.5f - Monsters.InstanceToRes(lead);
        Assert.Equal(Monsters.InstanceToHP(lead) - taken, Battle.partyHP[0], 1);
    }

    [Fact]
    public void HealthyFoeRaisesItsGuardFromItsMoveListAndItsMagicDoesNotHeal()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        Monsters.InstanceSetCurrentHP(lead, 100);
        string[] foe = Monsters.GenerateEnemy(3, 1, string.Empty);
        // Move 82 raises the user's defense and attack ("def|atk", "1.2|1.1") and deals nothing.
        foe[9] = "013082";
        UnityEngine.Random.InitState(10);
        StartBattle(host, foe);
        Command(host, "select");
        Until(host, () => Battle.turnState >= 8, 1200);
        Assert.Equal(1.2f, Battle.enemyDefBonus, 3);
        Assert.Equal(1.1f, Battle.enemyAtkBonus, 3);
        Assert.Equal(100f, Battle.partyHP[0]);
    }

    [Fact]
    public void OnlyTheFightersShareExperienceAndALevelUpGrowsStatsAndTeachesAMove()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        // Experience share off in the options: only the monsters that fought gain.
        Global.GetComponent<scriptUIHandler>().partyExpShare = false;
        Monsters.AddMonster(Monsters.GenerateEnemy(0, 6, string.Empty), true);
        int bench = Monsters.GetPartyMonsters()[1];
        // Level 9, 95 of the 100 experience level 10 needs; Primigot learns Move 14 at 10.
        Monsters.InstanceSetLvl(lead, 9);
        Monsters.InstanceSetExp(lead, 95);
        int hp = Monsters.InstanceToHP(lead);
        UnityEngine.Random.InitState(11);
        StartBattle(host, Monsters.GenerateEnemy(2, 1, string.Empty));
        Command(host, "left", "accept");
        Until(host, () => Battle.menuState == 12, 1200);
        string shown = AcceptToEnd(host);
        // 5 experience a foe level, times 1.4, for the one fighter: 7.
        Assert.Contains("Participants gained 7 EXP!", shown);
        Assert.Contains("Primigot grew to level 10!", shown);
        Assert.Contains("Primigot learned Move 14!", shown);
        Assert.Equal(10, Monsters.InstanceToLvl(lead));
        Assert.Equal(2f, Monsters.InstanceToExp(lead));
        // HP grows by growth 1.1 times base 7, ten times over.
        Assert.Equal(hp + 77, Monsters.InstanceToHP(lead));
        Assert.EndsWith("014", Monsters.InstanceToAttacks(lead));
        Assert.Equal(0f, Monsters.InstanceToExp(bench));
    }

    [Fact]
    public void ATamedMonsterGoesToTheFarmWhenThePartyIsFull()
    {
        Host host = Afield();
        Global.GetComponent<scriptInventory>().GiveItem(0, 1);
        for (int i = 0; i < 7; i++) Monsters.AddMonster(Monsters.GenerateEnemy(0, 2, string.Empty), true);
        UnityEngine.Random.InitState(12);
        StartBattle(host, Monsters.GenerateEnemy(3, 1, string.Empty));
        Command(host, "up");
        host.Run("wait 70");
        string shown = host.Run("accept");
        for (int i = 0; i < 60 && Battle != null; i++) shown += host.Run("wait 30");
        Assert.Null(Battle);
        Assert.Contains("Full party! Monster sent to farm.", shown);
        Assert.Equal(8, Monsters.GetPartyMonsters().Length);
        Assert.Equal("3", Monsters.list[Monsters.list.Length - 1]);
        Assert.Equal(1, Monsters.GetCaughtGrid()[3 * 6]);
    }

    [Fact]
    public void AHealingItemAndASwapEachTakeTheTurnAndFleeingEndsTheBattle()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        Monsters.InstanceSetCurrentHP(lead, 300);
        Monsters.AddMonster(Monsters.GenerateEnemy(0, 6, string.Empty), true);
        int second = Monsters.GetPartyMonsters()[1];
        scriptInventory inventory = Global.GetComponent<scriptInventory>();
        inventory.GiveItem(1, 1);
        UnityEngine.Random.InitState(15);
        StartBattle(host, Monsters.GenerateEnemy(3, 1, string.Empty));
        // Small Heal from the bag's battle items: 20 HP back, then the foe's move.
        Command(host, "use");
        Assert.Contains("Small Heal", Host.Screen());
        Assert.Contains("Primigot recovered 20 HP!", host.Run("accept") + AcceptToMenu(host));
        Assert.Equal(0, inventory.GetItemInventorySpecific("battle").GetLength(0));
        float taken = 25f * float.Parse(Battle.enemyMonster[4]) * 1.5f - Monsters.InstanceToRes(lead);
        Assert.Equal(320f - taken, Battle.partyHP[0], 1);
        // Switch opens the party list; the second monster comes out and takes the foe's move.
        Command(host, "right");
        host.Run("wait 50");
        host.Run("right");
        host.Run("wait 20");
        host.Run("accept");
        host.Run("wait 20");
        host.Run("accept");
        AcceptToMenu(host);
        Assert.Equal(1, Battle.selectedMonster);
        float left = Battle.partyHP[1];
        Assert.True(left < Monsters.InstanceToHP(second));
        // Down twice runs from the weaker monster; the battle's HP goes back to the party.
        Command(host, "down", "down");
        Until(host, () => Battle == null, 600);
        Assert.Equal(Mathf.FloorToInt(left), Monsters.InstanceToCurrentHP(second));
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void LosingEveryMonsterBlacksOutToTheSavePointWithThePartyHealed()
    {
        Host host = Afield();
        int lead = Monsters.GetPartyMonsters()[0];
        Vector3 safe = Player.transform.position + new Vector3(1, 0, 0);
        Player.GetComponent<scriptOWPlayer>().SetSavePoint(safe);
        host.Run("hold down 20");
        UnityEngine.Random.InitState(14);
        StartBattle(host, Monsters.GenerateEnemy(3, 10, string.Empty));
        Command(host, "left", "accept");
        Until(host, () => Battle.turnState == 11, 1200);
        host.Run("accept");
        Assert.Contains("No! Only option is to run in fear!", Host.Screen());
        Until(host, () => Battle == null, 600);
        Assert.Equal(safe, Player.transform.position);
        Assert.Equal(Monsters.InstanceToHP(lead), Monsters.InstanceToCurrentHP(lead));
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }
}
