using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Through the host-built scene after a new game: the party and monster info, the items
/// menu, the shop and the healers (a healer, a camp fire, a bed and the camp kit), then the rules
/// they rest on.
/// </summary>
public class PartyItemsJobsTests
{
    static scriptInventory Inventory { get { return Global.GetComponent<scriptInventory>(); } }

    /// <summary>A level object as the scene held it: inactive while filled, a sprite and a trigger.</summary>
    static GameObject Place(string name, string tag, Vector3 at, float size)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        go.transform.position = at;
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        return go;
    }

    /// <summary>A part of a level object that is only drawn.</summary>
    static GameObject Drawn(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A shop counter on the tile below the player, selling small heals, big heals and camp kits.</summary>
    static void PlaceShop()
    {
        GameObject shop = Place("shopCounter", "Event", Player.transform.position + Vector3.down, 0.8f);
        scriptEvent ev = shop.AddComponent<scriptEvent>();
        ev.live = true;
        ev.layer = -1;
        shop.AddComponent<scriptShopTrigger>().itemList = new int[] { 1, 2, 9 };
        shop.SetActive(true);
    }

    /// <summary>
    /// A healer below the player: a quiet NPC (its own talk is the heal trigger's) with its flames.
    /// </summary>
    static void PlaceHealer(int cost)
    {
        Vector3 at = Player.transform.position + Vector3.down;
        GameObject healer = Place("healer", "NPC", at, 1.8f);
        scriptEvent ev = healer.AddComponent<scriptEvent>();
        ev.live = true;
        ev.layer = -1;
        scriptNPCClass npc = healer.AddComponent<scriptNPCClass>();
        npc.live = true;
        npc.layer = -1;
        npc.mute = true;
        npc.animations = new Sprite[20];
        for (int i = 0; i < 20; i++) npc.animations[i] = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
        scriptHealTrigger heal = healer.AddComponent<scriptHealTrigger>();
        heal.cost = cost;
        heal.flame = Drawn("flame");
        heal.flame.SetActive(false);
        heal.flames = new GameObject[] { Drawn("flame0"), Drawn("flame1") };
        heal.flameShade = Drawn("flameShade");
        healer.SetActive(true);
    }

    /// <summary>Walks onto the shop and talks to the keeper the first time: the backpack is given.</summary>
    static void FirstShopVisit(Host host)
    {
        PlaceShop();
        Press(host, "hold down 16", 20);
        for (int i = 0; i < 3; i++) Press(host, "accept", 100);
        Press(host, "accept", 80);
    }

    /// <summary>Opens the overworld menu and the entry at place n (Items is 2 before the notebook).</summary>
    static string OpenMenu(Host host, int n)
    {
        Press(host, "enter", 60);
        for (int i = 0; i < n; i++) Press(host, "right", 10);
        return Press(host, "accept", 60);
    }

    /// <summary>In the open pack: uses item row n on the lead (the item's Use, then the monster's Use).</summary>
    static void UseOnLead(Host host, int n)
    {
        for (int i = 0; i < n; i++) Press(host, "down");
        Press(host, "accept");
        Press(host, "accept", 60);
        Press(host, "accept");
        Press(host, "accept");
    }

    /// <summary>Answers a yes/no prompt once its text is out: Yes is the first choice.</summary>
    static void SayYes(Host host)
    {
        Press(host, "accept", 60);
        Press(host, "accept");
    }

    [Fact]
    public void PartySwapsTheLeadShowsInfoAndRenames()
    {
        Host host = NewGame("Ash");
        int starter = Monsters.GetPartyMonsters()[0];
        Monsters.AddMonster(Monsters.GenerateEnemy(7, 5, ""), true);
        int second = Monsters.GetPartyMonsters()[1];

        Assert.Contains("Primigot - Lv6", OpenMenu(host, 0));
        Assert.Contains("Lv5", Press(host, "right"));
        Assert.Contains("Make Leader", Press(host, "accept"));
        Press(host, "accept");
        Assert.Equal(new[] { second, starter }, Monsters.GetPartyMonsters());

        // Check: the stats and moves of the monster under the cursor, then the next one.
        Press(host, "accept");
        Press(host, "down");
        string info = Press(host, "accept");
        Assert.Contains("Lv: 6", info);
        Assert.Contains("Atk:", info);
        Assert.Contains(Monsters.IndexToAttackName(Monsters.InstanceToMoveset(starter).Substring(0, 3)), Press(host, "accept"));
        Press(host, "cancel");
        Press(host, "left");
        Assert.Contains("Lv: 5", Host.Screen());

        Press(host, "down");
        Assert.Contains("NAME:", Press(host, "accept"));
        host.Run("type Bolt");
        Press(host, "enter");
        Assert.Equal("Bolt", Monsters.InstanceToName(second));
        Assert.Contains("Bolt", Host.Screen());

        // Back to the list and out: the follower shows the new lead.
        Press(host, "down");
        Press(host, "accept", 60);
        Press(host, "cancel", 60);
        scriptFollowMonster follower = GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>();
        Assert.Equal(second, Private<int>(follower, "id"));
    }

    [Fact]
    public void ItemsHealRaiseTeachAndToss()
    {
        Host host = NewGame("Ash");
        FirstShopVisit(host);
        Inventory.GiveItem(1, 3);
        Inventory.GiveItem(13, 1);
        Inventory.GiveItem(19, 1);
        int lead = Monsters.GetPartyMonsters()[0];
        Monsters.InstanceSetCurrentHP(lead, 100);
        float atk = Monsters.InstanceToAtk(lead);
        string moves = Monsters.InstanceToMoveset(lead);

        string pack = OpenMenu(host, 2);
        Assert.Contains("Small Heal", pack);
        Assert.Contains("x3", pack);
        UseOnLead(host, System.Array.IndexOf(Inventory.packItems, 1));
        Assert.Equal(120, Monsters.InstanceToCurrentHP(lead));
        Assert.Equal(2, Inventory.GetPackQuantity(1));
        Press(host, "cancel");
        Press(host, "cancel", 60);

        UseOnLead(host, System.Array.IndexOf(Inventory.packItems, 13));
        Assert.Equal(atk + 2, Monsters.InstanceToAtk(lead));
        Assert.Equal(-1, Inventory.GetPackQuantity(13));
        Assert.Contains("The item took effect.", host.Run("wait 60"));
        Press(host, "accept");
        Press(host, "cancel");
        Press(host, "cancel", 60);

        UseOnLead(host, System.Array.IndexOf(Inventory.packItems, 19));
        Assert.Equal(moves + "020", Monsters.InstanceToMoveset(lead));
        host.Run("wait 60");
        Press(host, "accept");
        Press(host, "cancel");
        Press(host, "cancel", 60);

        // Toss two small heals: the item, Toss, then the amount counted up.
        for (int i = 0; i < System.Array.IndexOf(Inventory.packItems, 1); i++) Press(host, "down");
        Press(host, "accept");
        Press(host, "right");
        Assert.Contains("Toss: x0", Press(host, "accept"));
        Press(host, "up");
        Assert.Contains("Toss: x2", Press(host, "up"));
        Press(host, "accept");
        Assert.Equal(-1, Inventory.GetPackQuantity(1));
        Assert.DoesNotContain("Small Heal", Host.Screen());
    }

    [Fact]
    public void ShopBuysRefusesSellsAndLetsGo()
    {
        Host host = NewGame("Ash");
        FirstShopVisit(host);
        Assert.True(Flags.GetValue("flagGotBackpack"));
        scriptFinances money = Global.GetComponent<scriptFinances>();
        money.AddBucks(50);

        string shop = Press(host, "accept", 80);
        Assert.Contains("Buy", shop);
        Assert.Contains("$50", shop);
        Assert.Contains("Small Heal", Press(host, "accept"));
        Press(host, "accept");
        Assert.Equal(30, money.wallet);
        Assert.Equal(1, Inventory.GetPackQuantity(1));
        Assert.Contains("Big Heal", Press(host, "left"));
        Assert.Contains("You don't have enough money.", Press(host, "accept"));
        Assert.Equal(30, money.wallet);
        Assert.Equal(-1, Inventory.GetPackQuantity(2));

        // Sell the small heal back at its price.
        Press(host, "cancel");
        Press(host, "down");
        Press(host, "accept");
        Press(host, "accept");
        Press(host, "accept");
        Press(host, "up");
        Press(host, "accept");
        Assert.Equal(50, money.wallet);
        Assert.Equal(-1, Inventory.GetPackQuantity(1));

        // Back at the counter, Leave frees the player.
        Assert.Contains("Leave", Press(host, "cancel"));
        Press(host, "down");
        Press(host, "down");
        Press(host, "accept", 200);
        Vector3 at = Player.transform.position;
        host.Run("hold left 16");
        Assert.NotEqual(at, Player.transform.position);
    }

    [Fact]
    public void HealerBedAndCampFireRestoreTheParty()
    {
        Host host = NewGame("Ash");
        scriptFinances money = Global.GetComponent<scriptFinances>();
        money.AddBucks(50);
        int lead = Monsters.GetPartyMonsters()[0];
        int max = Monsters.InstanceToHP(lead);
        Vector3 home = Player.transform.position;

        // The healer below: the first talk tells the fee, the next asks and charges it.
        Monsters.InstanceSetCurrentHP(lead, 10);
        PlaceHealer(10);
        Press(host, "down");
        Assert.Contains("I can heal your monsters", Press(host, "accept", 100));
        Press(host, "accept", 100);
        Press(host, "accept", 60);
        SayYes(host);
        Assert.Equal(max, Monsters.InstanceToCurrentHP(lead));
        Assert.Equal(40, money.wallet);
        host.Run("wait 500");
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        // The camp fire to the right: faced and asked.
        Monsters.InstanceSetCurrentHP(lead, 10);
        GameObject fire = Place("campFire", "Object", home + Vector3.right, 1.8f);
        classObject fireObject = fire.AddComponent<classObject>();
        fireObject.live = true;
        fireObject.layer = -1;
        scriptHealCamp camp = fire.AddComponent<scriptHealCamp>();
        camp.questions = new string[] { "?000975" };
        camp.options = new string[] { "?000983" };
        fire.SetActive(true);
        Press(host, "right");
        Press(host, "accept", 120);
        Assert.Contains("Do you want to go ahead?", Host.Screen());
        SayYes(host);
        Assert.Equal(max, Monsters.InstanceToCurrentHP(lead));
        Assert.Equal(40, money.wallet);
        host.Run("wait 150");
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        // The bed to the left: walked onto, asked, free of charge.
        Monsters.InstanceSetCurrentHP(lead, 10);
        GameObject bedObj = Place("bed", "Event", home + Vector3.left, 0.8f);
        scriptEvent ev = bedObj.AddComponent<scriptEvent>();
        ev.live = true;
        ev.layer = -1;
        scriptBed bed = bedObj.AddComponent<scriptBed>();
        bed.questions = new string[] { "Rest in the bed?" };
        bed.options = new string[] { "?000586" };
        bed.shade = Drawn("bedShade");
        bedObj.SetActive(true);
        Press(host, "hold left 16", 20);
        Press(host, "accept", 120);
        Assert.Contains("Rest in the bed?", Host.Screen());
        SayYes(host);
        Assert.Equal(max, Monsters.InstanceToCurrentHP(lead));
        host.Run("wait 150");
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void CampKitCampsOnlyOutdoorsAndHeals()
    {
        Host host = NewGame("Ash");
        FirstShopVisit(host);
        Inventory.GiveItem(9, 1);
        int lead = Monsters.GetPartyMonsters()[0];
        Monsters.InstanceSetCurrentHP(lead, 10);
        Press(host, "hold left 16", 20);

        // Indoors the kit is refused and kept.
        OpenMenu(host, 2);
        Press(host, "accept");
        Press(host, "accept", 120);
        Assert.Contains("You can't set up camp here.", Host.Screen());
        Assert.Equal(1, Inventory.GetPackQuantity(9));
        Press(host, "accept", 60);

        // Out the door below to layer 0, then a step into the fields (the story has let the
        // player leave by then).
        Flags.SetValue("flagCanLeave", true);
        GameObject door = Place("door", "Transition", Player.transform.position + Vector3.down, 0.8f);
        scriptToArea toArea = door.AddComponent<scriptToArea>();
        toArea.live = true;
        toArea.layer = -1;
        toArea.canWalkOn = true;
        toArea.destination = new Vector3(39.5f, 30.5f, 0);
        toArea.destLayer = 0;
        door.SetActive(true);
        GameObject fields = Place("fields", "EncounterArea", new Vector3(39.5f, 28.5f, 0), 2);
        scriptEncounterArea area = fields.AddComponent<scriptEncounterArea>();
        area.layer = 0;
        area.monsters = new string[] { "7" };
        area.levelMin = 2;
        area.levelMax = 3;
        area.canRain = false;
        area.showBanner = false;
        fields.SetActive(true);
        Press(host, "hold down 16", 120);
        Press(host, "hold down 16", 20);
        Assert.True(Player.GetComponent<scriptOWPlayer>().canEncounter);

        OpenMenu(host, 2);
        Press(host, "accept");
        Press(host, "accept", 60);
        Assert.Equal(-1, Inventory.GetPackQuantity(9));
        host.Run("wait 360");
        Assert.Equal(Monsters.InstanceToHP(lead), Monsters.InstanceToCurrentHP(lead));
        host.Run("wait 300");
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void TheFieldMenuAndThePackKeepTheCursorOnAShownEntry()
    {
        Host host = NewGame("Ash");
        // Nine entries before the notebook and the backpack: down from the fifth has no entry below.
        Press(host, "enter", 60);
        for (int i = 0; i < 4; i++) Press(host, "right", 10);
        Assert.DoesNotContain("Exception", Press(host, "down", 10));
        Assert.DoesNotContain("Exception", Press(host, "cancel", 60));

        // Down past the fourth row scrolls the pack; back up at the top, its first rows show again.
        Flags.SetValue("flagGotBackpack", true);
        foreach (int item in new[] { 1, 2, 9, 13, 18, 19, 26 }) Inventory.GiveItem(item, 1);
        OpenMenu(host, 2);
        string first = Private<string[]>(Global.GetComponent<scriptUIHandler>(), "itemList")[0];
        Press(host, "down", 30, 5);
        Assert.DoesNotContain(first, Host.Screen());
        Press(host, "up", 30, 5);
        Assert.Contains(first, Host.Screen());
    }

    [Fact]
    public void HealItemsStopAtMaxHpAndHealthTonicKeepsTheRatio()
    {
        NewGame("Ash");
        scriptUIHandler ui = Global.GetComponent<scriptUIHandler>();
        Monsters.AddMonster(Monsters.GenerateEnemy(7, 5, ""), true);
        int[] party = Monsters.GetPartyMonsters();
        int max = Monsters.InstanceToHP(party[0]);
        Inventory.GiveItem(1, 1);
        Inventory.GiveItem(2, 1);
        Inventory.GiveItem(26, 1);
        Inventory.GiveItem(18, 1);

        Monsters.InstanceSetCurrentHP(party[0], max - 5);
        ui.ApplyItemEffect(1, 0);
        Assert.Equal(max, Monsters.InstanceToCurrentHP(party[0]));
        Monsters.InstanceSetCurrentHP(party[0], 100);
        ui.ApplyItemEffect(2, 0);
        Assert.Equal(150, Monsters.InstanceToCurrentHP(party[0]));

        // The team heal fills every party member, whichever was picked.
        Monsters.InstanceSetCurrentHP(party[1], 1);
        ui.ApplyItemEffect(26, 1);
        Assert.Equal(max, Monsters.InstanceToCurrentHP(party[0]));
        Assert.Equal(Monsters.InstanceToHP(party[1]), Monsters.InstanceToCurrentHP(party[1]));

        // Max HP up by 5% a point of power (4 here); the current HP keeps its share of it.
        Monsters.InstanceSetCurrentHP(party[0], 100);
        ui.ApplyItemEffect(18, 0);
        int newMax = Mathf.FloorToInt(max * 1.2f);
        Assert.Equal(newMax, Monsters.InstanceToHP(party[0]));
        Assert.Equal(Mathf.FloorToInt(newMax * (100f / max)), Monsters.InstanceToCurrentHP(party[0]));
        Assert.Equal(new int[0], Inventory.packItems);
    }

    [Fact]
    public void HealerSendsATamerShortOfItsFeeAwayUnhealed()
    {
        Host host = NewGame("Ash");
        scriptFinances money = Global.GetComponent<scriptFinances>();
        money.AddBucks(5);
        int lead = Monsters.GetPartyMonsters()[0];
        Monsters.InstanceSetCurrentHP(lead, 10);
        Flags.SetValue("flagLearnKiry", true);
        PlaceHealer(10);
        Press(host, "down");
        Press(host, "accept", 120);
        Assert.Contains("Do you want to go ahead?", Host.Screen());
        SayYes(host);
        host.Run("wait 120");
        Assert.Contains("You don't have enough money for that.", Host.Screen());
        Assert.Equal(5, money.wallet);
        Assert.Equal(10, Monsters.InstanceToCurrentHP(lead));
    }
}
