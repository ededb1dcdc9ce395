using System;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The farm, breeding, eggs, fusion, transformation and the gene editor after a new game, with the
/// lounge, the breed kid and the gene editor placed into the running scene as the scene held them
/// and the farm, arenas and incubator the host builds; then the rules the jobs rest on.
/// </summary>
public class BreedingJobsTests
{
    static scriptUIHandler UI { get { return Global.GetComponent<scriptUIHandler>(); } }

    static Sprite Blank()
    {
        return Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
    }

    /// <summary>Walks down into the lounge and talks until its menu shows.</summary>
    static string Enter(Host host)
    {
        string shown = Press(host, "hold down 10", 20);
        for (int i = 0; i < 8 && !shown.Contains("What would you like to do?"); i++) shown += Press(host, "accept", 120);
        return shown;
    }

    /// <summary>From the lounge menu's row, down to a parent box and the party's first monster into it.</summary>
    static void SetParent(Host host, int rowsDown)
    {
        Press(host, "down", 15, rowsDown);
        Press(host, "accept", 60);
        Press(host, "accept", 15);
        Press(host, "accept", 30);
    }

    static string Unlock(Host host, string code)
    {
        Press(host, "accept", 15);
        host.Run("type " + code);
        Press(host, "enter", 30);
        return Press(host, "key Return", 30);
    }

    [Fact]
    public void FarmListsChecksMovesAndDissolvesBoxMonsters()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.AddMonster(monsters.GenerateEnemy(17, 5, string.Empty), false);
        monsters.AddMonster(monsters.GenerateEnemy(56, 4, string.Empty), false);
        Flags.SetValue("flagLearnBreeding", true);
        Lounge(true);
        Enter(host);

        // The farm row lists the party and box 0, which takes the two unboxed monsters.
        Assert.Contains("Primigon", Press(host, "accept", 90));
        Assert.Equal(new[] { -1, 0, 0 }, monsters.boxIds);
        Assert.Equal(1, UI.farmSelectedMonsterId);
        Assert.Contains("Dissolve", Press(host, "accept", 15));
        Assert.Contains("Lv: 5", Press(host, "accept", 60));
        Press(host, "cancel", 60);

        // Move: grab it, slide the party out, drop it on an empty party slot.
        Press(host, "down", 15);
        Press(host, "accept", 15);
        Press(host, "select", 30);
        Press(host, "right", 20, 4);
        Press(host, "down", 20);
        Press(host, "accept", 15, 2);
        Assert.Equal(new[] { 0, 1 }, monsters.party);
        Assert.Equal(-1, monsters.boxIds[1]);

        // Dissolve the other after confirming.
        Press(host, "select", 30);
        Assert.Contains("Monster 56", Press(host, "right", 20));
        Press(host, "accept", 15);
        Press(host, "down", 15);
        Assert.Contains("Dissolve Monster 56?", Press(host, "accept", 15));
        Press(host, "down", 15);
        Press(host, "accept", 30);
        Assert.Equal("0", monsters.list[2]);

        // The box row pages to box 1; cancel leaves the lounge.
        Press(host, "cancel", 15);
        Press(host, "up", 20);
        Press(host, "right", 20);
        Press(host, "accept", 20);
        Assert.Equal(1, UI.farmListButtons[8].GetComponent<scriptFarmButton>().boxId);
        Press(host, "cancel", 200);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void LoungeUnlocksCodesAndBreedsTwoParentsIntoAnEgg()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        Lounge(true);
        Assert.Contains("Leave two monsters here", Enter(host));

        Press(host, "down", 15, 2);
        Assert.Contains("Unlocked the Terrible Croc! Frigidile!", Unlock(host, "78MJNEYTYF"));
        Assert.Contains("Unlocked the Tunneling Jaw! Molkuran!", Unlock(host, "UMC3N7KDND"));
        Assert.Equal(new[] { "7", "76", "80" }, monsters.list);

        // The starter as the first parent, Frigidile as the second.
        SetParent(host, 3);
        SetParent(host, 6);
        Assert.Equal(new[] { 0, 1, -1 }, monsters.breeding);
        Assert.Equal(new[] { 2 }, monsters.party);

        Press(host, "down", 15);
        Press(host, "accept", 30);
        Assert.True(UI.breedingArena.activeSelf);
        // The standard chromosome: species from the first parent, type from the second, and the
        // sprite is the first's number with the second's type letter.
        string[] egg = monsters.GetEggs()[0].Split('|');
        Assert.Equal("7", egg[0]);
        Assert.Equal("brute", egg[12]);
        Assert.Equal("007b", egg[10]);
        Assert.Equal("021-0-028-5-014-10-", egg[14]);
        Assert.Contains("Farm", Press(host, "wait 60", 420));
        Assert.False(UI.breedingArena.activeSelf);
        Assert.Single(monsters.GetEggs());
    }

    [Fact]
    public void BreedKidHatchesTheEggItBred()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.AddEgg(monsters.GenerateEnemy(17, 1, string.Empty));
        scriptFusionGenerator lounge = Lounge(true);
        lounge.transform.position += new Vector3(5, 0, 0);
        // The kid stands below the player, facing it.
        GameObject kid = PlaceEvent("breedKid", new Vector3(0, -1, 0));
        kid.tag = "NPC";
        kid.GetComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
        kid.AddComponent<SpriteRenderer>();
        scriptNPCClass npc = kid.AddComponent<scriptNPCClass>();
        npc.animations = new Sprite[20];
        for (int i = 0; i < 20; i++) npc.animations[i] = Blank();
        npc.talkOverride = true;
        npc.live = true;
        scriptBreedKid breedKid = kid.AddComponent<scriptBreedKid>();
        breedKid.breedingArena = UI.breedingArena;
        breedKid.eggArena = UI.eggArena;
        breedKid.fusionEngine = lounge.gameObject;
        kid.SetActive(true);

        // Met, then asked; yes, and the starter from the party.
        string shown = "";
        for (int i = 0; i < 12 && monsters.GetEggs().Length < 2; i++) shown += Press(host, "accept", 60);
        Assert.Contains("Hi! I can breed two of your monsters.", shown);
        Assert.Contains("Want me to breed two of your monsters?", shown);
        Assert.Equal(2, monsters.GetEggs().Length);
        string[] bred = monsters.GetEggs()[1].Split('|');
        Assert.Contains("Oh? The egg is moving!", Press(host, "wait 60", 660));
        Press(host, "accept", 60, 6);
        host.Run("type Kiddo");
        Press(host, "enter", 330);
        // The egg just bred hatched; the older one waits.
        Assert.Equal("Kiddo", monsters.InstanceToName(monsters.list.Length - 1));
        Assert.Equal(bred[10], monsters.sprites[monsters.list.Length - 1]);
        Assert.Equal("17", monsters.GetEggs()[0].Split('|')[0]);
    }

    [Fact]
    public void EggHatchesInTheArenaOnceItsPlayTimeHasPassed()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.eggHatchTime = 5;
        monsters.AddEgg(monsters.GenerateEnemy(17, 1, string.Empty));

        Press(host, "enter", 30);
        Assert.Contains("Look at your eggs.", Press(host, "right", 10, 2));
        Press(host, "accept", 60);
        Press(host, "cancel", 120);
        Assert.Single(monsters.GetEggs());

        Press(host, "wait 60", 360);
        Press(host, "right", 10, 2);
        Assert.Contains("Oh? The egg is moving!", Press(host, "accept", 60, 2));
        string shown = Press(host, "accept", 60, 5);
        Assert.Contains("The egg hatched!", shown);
        Assert.Contains("What will you name it?", shown);
        host.Run("type Eggy");
        Press(host, "enter", 330);
        Assert.Empty(monsters.GetEggs());
        Assert.Equal(2, monsters.party.Length);
        Assert.Equal("Eggy", monsters.InstanceToName(monsters.party[1]));
        Assert.Equal("17", monsters.list[monsters.party[1]]);
    }

    [Fact]
    public void FusionLabFusesTwoMonstersIntoTheTablesFixedFusion()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.AddMonster(monsters.GenerateEnemy(17, 5, string.Empty), true);
        Flags.SetValue("flagLearnBreeding", true);
        Lounge(false);
        Assert.Contains("Welcome to the fusion lab.", Enter(host));

        // Rename takes a name; Return gives the rows back.
        Press(host, "down", 15, 2);
        Unlock(host, "Fusey");
        Assert.Equal("Fusey", UI.GetEntry());

        // Primigot first; Fuse with one is refused and the menu still answers: Primigon in its place.
        SetParent(host, 3);
        Press(host, "down", 15);
        string refused = Press(host, "accept", 30) + Press(host, "down", 15);
        Assert.Contains("Choose two monsters first.", refused);
        Assert.DoesNotContain("Exception", refused);
        SetParent(host, 3);
        Assert.Equal(1, monsters.fusion[0]);
        Assert.Equal(new[] { 0 }, monsters.party);
        // Primigot second: the table's first tuple the other way round, species 120 in palette 3.
        SetParent(host, 6);
        Assert.Equal(new[] { 1, 0, -1 }, monsters.fusion);
        Press(host, "down", 15);
        Press(host, "accept", 30);
        Assert.True(UI.fusionArena.activeSelf);
        Assert.Equal(new[] { 2 }, monsters.party);
        Assert.Equal("120", monsters.sprites[2]);
        Assert.Equal(3, monsters.palettes[2]);
        Assert.Equal("Monster 120", monsters.InstanceToName(2));
        Assert.Equal(monsters.InstanceToAtk(0) * 1.1f, monsters.InstanceToAtk(2), 3);
        Press(host, "wait 60", 420);
        Assert.Equal(-1, monsters.fusion[2]);
        Assert.False(UI.fusionArena.activeSelf);
        Press(host, "cancel", 60);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void SayingNoAtTheFusionStationLeavesThePlayerFree()
    {
        Host host = NewGame("Ash");
        Monsters.AddMonster(Monsters.GenerateEnemy(17, 5, string.Empty), true);
        Monsters.SetFusionMonsters(new[] { 0, 1, -1 });
        // The station as the lab held it: an event to the player's right, under the lab with the pair.
        GameObject station = PlaceEvent("fusionStation", Vector3.right);
        station.AddComponent<SpriteRenderer>();
        scriptFusionTrigger trigger = station.AddComponent<scriptFusionTrigger>();
        trigger.anim = new Sprite[16];
        trigger.msg0 = new[] { "Fuse these two?" };
        trigger.choice0 = new[] { "Yes|No" };
        trigger.monsterPreview = new GameObject("monsterPreview");
        station.transform.SetParent(Lounge(false).transform, true);
        station.SetActive(true);
        Press(host, "hold right 10", 20);
        Assert.Contains("Fuse these two?", Press(host, "accept", 120));
        Press(host, "right", 20);
        Press(host, "accept", 60);
        Assert.Equal("1,", UI.GetChoiceReport());
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void TransformationItemChangesTheMonsterInTheTransformArena()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        Flags.SetValue("flagGotBackpack", true);
        Global.GetComponent<scriptInventory>().GiveItem(3, 1);
        float atk = monsters.InstanceToAtk(0);

        // Items, Field Charm A, use, on the starter.
        Press(host, "enter", 30);
        Press(host, "right", 10, 2);
        Press(host, "accept", 60);
        Press(host, "accept", 30);
        Press(host, "accept", 60);
        Press(host, "accept", 30);
        Assert.Contains("Your monster is changing!", Press(host, "accept", 60, 2));
        Assert.Contains("Your monster took a new form!", Press(host, "accept", 120, 3));
        // Field power 1 on species 7 is the first transformation: species 107's look, palette and spread.
        Assert.Equal("107", monsters.sprites[0]);
        Assert.Equal(3, monsters.palettes[0]);
        Assert.Equal(atk * 1.1f, monsters.InstanceToAtk(0), 3);
        Press(host, "accept", 400);
        Assert.False(UI.transformArena.GetComponent<scriptTransformArena>().enabled);
    }

    [Fact]
    public void GeneEditorSavesANamedChromosomeThatTheLoungeBreedsWith()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        // Ten switches in a row to the left of the player, the editor below the first.
        GameObject editorObj = PlaceEvent("geneEditor", new Vector3(-1, -1, 0));
        scriptGeneEditor editor = editorObj.AddComponent<scriptGeneEditor>();
        editor.global = Global;
        editor.player = Player;
        editor.geneBG = Blank();
        editor.geneTab = Blank();
        editor.geneIndicator = new[] { Blank(), Blank() };
        editor.geneSwitch = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject switchObj = PlaceEvent("geneSwitch" + i, new Vector3(-1 - i, 0, 0));
            switchObj.AddComponent<SpriteRenderer>();
            scriptGeneSwitch geneSwitch = switchObj.AddComponent<scriptGeneSwitch>();
            geneSwitch.global = Global;
            geneSwitch.player = Player;
            geneSwitch.switchGFX = new[] { Blank(), Blank() };
            editor.geneSwitch[i] = switchObj;
            switchObj.SetActive(true);
        }
        editorObj.SetActive(true);

        // Switch 0 (base HP) on, then the editor: yes, the first slot, a name.
        Press(host, "hold left 10", 20);
        Press(host, "accept", 20);
        Assert.Equal(1, editor.geneSwitch[0].GetComponent<scriptGeneSwitch>().GetValue());
        Press(host, "hold down 10", 20);
        Assert.Contains("Use the gene editor?", Press(host, "accept", 60, 2));
        Assert.Contains("SAVED CHROMOSOMES", Press(host, "accept", 60));
        Press(host, "accept", 60);
        host.Run("type Tough");
        Assert.Contains("Tough", Press(host, "enter", 300));
        Assert.Equal("Tough", monsters.GetChromosomeNames()[0]);
        Assert.Equal("010101010100010101000001", monsters.GetChromosomes()[0]);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());

        // Two parents already in the lounge; its chromosome row offers the saved set.
        monsters.AddMonster(monsters.GenerateEnemy(76, 7, string.Empty), false);
        monsters.AddMonster(monsters.GenerateEnemy(56, 7, string.Empty), false);
        monsters.SetBreedingMonsters(new[] { 1, 2, -1 });
        Flags.SetValue("flagLearnBreeding", true);
        Lounge(true);
        Enter(host);
        Press(host, "down", 15, 3);
        Assert.Contains("< Tough >", Press(host, "accept", 30));
        Press(host, "accept", 30);
        Press(host, "up", 15, 2);
        Press(host, "accept", 30);
        // Base HP now comes from the second parent, the rest as the standard set.
        string[] egg = monsters.GetEggs()[0].Split('|');
        Assert.Equal(monsters.GetMonsterExtract(2)[17], egg[17]);
        Assert.Equal(monsters.GetMonsterExtract(1)[18], egg[18]);
    }

    /// <summary>A daycare pen's monster, drawn in three layers.</summary>
    static GameObject Pen(string name)
    {
        GameObject pen = new GameObject(name);
        pen.AddComponent<SpriteRenderer>();
        scriptFollowMonsterDummy dummy = pen.AddComponent<scriptFollowMonsterDummy>();
        GameObject[] layers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            layers[i] = new GameObject(name + i);
            layers[i].AddComponent<SpriteRenderer>();
            layers[i].AddComponent<scriptHueShift>();
        }
        dummy.sprLow = layers[0];
        dummy.sprMid = layers[1];
        dummy.sprHigh = layers[2];
        return pen;
    }

    /// <summary>A started game with a generator on a scene object, ready to mix.</summary>
    static scriptFusionGenerator Mixer(Host host)
    {
        GameObject engine = new GameObject("fusionEngine");
        engine.AddComponent<scriptEvent>();
        scriptFusionGenerator generator = engine.AddComponent<scriptFusionGenerator>();
        host.Run("wait 1");
        return generator;
    }

    [Fact]
    public void MixingTakesEachGeneFromTheParentItsChromosomeNames()
    {
        Host host = Boot();
        scriptMonsters monsters = Monsters;
        scriptFusionGenerator generator = Mixer(host);
        int first = monsters.list.Length;
        monsters.AddMonster(monsters.GenerateEnemy(7, 6, string.Empty), true);
        monsters.AddMonster(monsters.GenerateEnemy(76, 7, string.Empty), true);
        string[] dad = monsters.GetMonsterExtract(first), mom = monsters.GetMonsterExtract(first + 1);
        monsters.SetBreedingMonsters(new[] { first, first + 1, -1 });

        // Slot 1 of the chromosomes: all from the second parent but the first field.
        monsters.SetChromosome(1, "Mom", "011111111111111111111111");
        Assert.Equal("Primer 7", generator.MixMonsters("tempname", 1, 1));
        string[] egg = monsters.GetEggs()[0].Split('|');
        Assert.Equal(dad[0], egg[0]);
        Assert.Equal(mom[12], egg[12]);
        Assert.Equal(mom[17], egg[17]);
        Assert.Equal("076w", egg[10]);
        // Breeding fixes field 1 at 4; the genus grows by a generation.
        Assert.Equal("4", egg[1]);
        Assert.Equal("??", egg[23]);
        // Every learnset pair of both parents is merged, one move a level, the favoured parent's last.
        Assert.Equal("030-0-017-5-023-10-", egg[14]);

        // The daycare generator builds the standard set's sprite id (the first parent's number, the
        // second's type letter), which the store takes as a monster.
        GameObject daycare = new GameObject("daycare");
        daycare.AddComponent<scriptEvent>();
        scriptBreedingGenerator breeder = daycare.AddComponent<scriptBreedingGenerator>();
        breeder.followMonsterA = Pen("followMonsterA");
        breeder.followMonsterB = Pen("followMonsterB");
        breeder.followMonsterC = Pen("followMonsterC");
        host.Run("wait 1");
        breeder.BreedMonsters("Kid");
        int kid = monsters.GetBreedingMonsters()[2];
        Assert.Equal("007b", monsters.sprites[kid]);
        Assert.Equal("Kid", monsters.InstanceToName(kid));

        // A tardigen first parent gives way to the second: the child keeps its base stats.
        int tardigen = monsters.list.Length;
        monsters.AddMonster(monsters.GenerateEnemy(0, 6, string.Empty), true);
        monsters.SetFusionMonsters(new[] { tardigen, first + 1, -1 });
        generator.MixMonsters("tempname", -1, 0);
        string[] child = monsters.GetMonsterExtract(monsters.GetFusionMonsters()[2]);
        for (int i = 17; i < 23; i++) Assert.Equal(float.Parse(mom[i]), float.Parse(child[i]));
    }

    [Fact]
    public void TheDaycareTakesAPartyMonsterIntoTheSlotTheAnswerNames()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        monsters.AddMonster(monsters.GenerateEnemy(7, 5, string.Empty), true);
        int lead = monsters.GetPartyMonsters()[0];
        GameObject daycare = PlaceEvent("daycare", new Vector3(0, -1, 0));
        scriptBreedingGenerator breeder = daycare.AddComponent<scriptBreedingGenerator>();
        breeder.followMonsterA = Pen("followMonsterA");
        breeder.followMonsterB = Pen("followMonsterB");
        breeder.followMonsterC = Pen("followMonsterC");
        breeder.msg0 = new[] { "What brings you here?" };
        breeder.choice0 = new[] { "Leave one|Collect|Nothing" };
        breeder.msg1 = new[] { "Which pen?" };
        breeder.choice1 = new[] { "Dominant|Submissive|Other" };
        daycare.SetActive(true);

        Press(host, "hold down 10", 20);
        // Backing out of the party list ends the visit.
        Press(host, "accept", 60, 3);
        Press(host, "cancel", 60);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
        // The question, Leave one, the lead's Select, then the pen question.
        Press(host, "accept", 60, 6);
        Press(host, "down");
        Press(host, "accept", 60);
        Assert.Equal(new[] { -1, lead, -1 }, monsters.GetBreedingMonsters());
        Assert.DoesNotContain(lead, monsters.GetPartyMonsters());
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void EggTimerCountsInPlayTime()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        // A continued game's play time, far past the time since start-up.
        UI.SetPlayTime(5000);
        monsters.AddEgg(monsters.GenerateEnemy(17, 1, string.Empty));
        Assert.Equal(5000 + monsters.eggHatchTime, monsters.IndexToEggTimer(0));

        UI.ToggleEggMenu(true);
        host.Run("wait 60");
        Assert.Single(monsters.GetEggs());
        UI.ToggleEggMenu(false);

        UI.SetPlayTime(5000 + monsters.eggHatchTime + 1);
        UI.ToggleEggMenu(true);
        host.Run("wait 60");
        Assert.Empty(monsters.GetEggs());
    }

    [Fact]
    public void FixedFusionLookupFindsEveryTupleInEitherOrder()
    {
        Host host = Boot();
        scriptMonsters monsters = Monsters;
        scriptFusionGenerator generator = Mixer(host);
        int first = monsters.list.Length;
        monsters.AddMonster(monsters.GenerateEnemy(76, 7, string.Empty), true);
        monsters.AddMonster(monsters.GenerateEnemy(56, 7, string.Empty), true);
        monsters.AddMonster(monsters.GenerateEnemy(17, 7, string.Empty), true);

        // The second tuple (56, 76) with its parents swapped.
        monsters.SetFusionMonsters(new[] { first, first + 1, -1 });
        Assert.Equal("Monster 117", generator.MixMonsters("tempname", -1, 0));
        int fused = monsters.GetFusionMonsters()[2];
        Assert.Equal("117", monsters.sprites[fused]);
        Assert.Equal(5, monsters.palettes[fused]);

        // A pair in no tuple keeps its mixed sprite, palette and name.
        monsters.SetFusionMonsters(new[] { first, first + 2, -1 });
        string name = generator.MixMonsters("tempname", -1, 0);
        fused = monsters.GetFusionMonsters()[2];
        Assert.Equal("Monstigo", name);
        Assert.Equal("076w", monsters.sprites[fused]);
    }

    [Fact]
    public void TransformationMatchesSpeciesAndItemPower()
    {
        Host host = NewGame("Ash");
        scriptMonsters monsters = Monsters;
        scriptInventory inventory = Global.GetComponent<scriptInventory>();
        monsters.AddMonster(monsters.GenerateEnemy(17, 5, string.Empty), true);
        scriptTransformArena arena = UI.transformArena.GetComponent<scriptTransformArena>();

        // Field power 5 matches no transformation: the item is spent, nothing changes.
        inventory.GiveItem(7, 1);
        UI.ApplyItemEffect(7, 0);
        Assert.Equal("007", monsters.sprites[0]);
        Assert.Equal(-1, arena.GetPhase());

        // Power 2 on species 7 is the second transformation; power 1 on species 17 the third.
        inventory.GiveItem(4, 1);
        UI.ApplyItemEffect(4, 0);
        Assert.Equal("108", monsters.sprites[0]);
        Assert.Equal(4, monsters.palettes[0]);
        Assert.Equal(0, arena.GetPhase());
        // The scene plays out before the next item.
        for (int i = 0; i < 10 && arena.GetPhase() != 8; i++) Press(host, "accept", 120);
        host.Run("wait 400");
        Assert.Equal(-1, arena.GetPhase());
        inventory.GiveItem(3, 1);
        UI.ApplyItemEffect(3, 1);
        Assert.Equal("117", monsters.sprites[1]);
        Assert.Equal(5, monsters.palettes[1]);
    }
}
