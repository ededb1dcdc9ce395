using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The monster store as the game joins it: on Global beside scriptUtility, handed the xml
/// bundle's TextAssets and the monster bundle, then InitializeData, as scriptMasterLoader does.
/// </summary>
public class ScriptMonstersTests
{
    static readonly string bundles = Application.streamingAssetsPath + "/AssetBundles/PC/";

    static scriptMonsters NewStore()
    {
        // The game reads and writes numbers in the invariant culture, which the host sets.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        GameObject global = new GameObject("Global");
        global.AddComponent<scriptUtility>();
        // An egg's hatch time is counted in the play time that scriptUIHandler keeps.
        global.AddComponent<scriptUIHandler>();
        scriptMonsters monsters = global.AddComponent<scriptMonsters>();
        AssetBundle xml = AssetBundle.LoadFromFile(bundles + "xml");
        monsters.abMonsterSprite = AssetBundle.LoadFromFile(bundles + "monster");
        monsters.xmlAbsoluteFusionsRaw = xml.LoadAsset("absoluteFusion") as TextAsset;
        monsters.xmlAttacksRaw = xml.LoadAsset("attackDB") as TextAsset;
        monsters.xmlMonstersRaw = xml.LoadAsset("monsterDB") as TextAsset;
        monsters.xmlQuirksRaw = xml.LoadAsset("quirkDB") as TextAsset;
        monsters.xmlTransformationsRaw = xml.LoadAsset("transformationsDB") as TextAsset;
        monsters.InitializeData();
        return monsters;
    }

    // A species' record in the shipped monsterDB.
    static XElement Species(int id)
    {
        XDocument db = XDocument.Parse(System.IO.File.ReadAllText(bundles + "xml/monsterDB.xml"));
        foreach (XElement m in db.Root.Elements("monster"))
        {
            if (m.Element("id").Value == id.ToString()) { return m; }
        }
        return null;
    }

    static float Field(XElement species, string name) { return float.Parse(species.Element(name).Value); }

    [Fact]
    public void GeneratedMonsterFollowsItsSpeciesAndLevel()
    {
        scriptMonsters monsters = NewStore();
        XElement starter = Species(7);
        float growth = Field(starter, "growth");

        string[] mon = monsters.GenerateEnemy(7, 6, string.Empty);
        Assert.True(mon.Length <= 26);
        Assert.Equal("7", mon[0]);
        Assert.Equal("6", mon[1]);
        Assert.Equal(Mathf.FloorToInt(growth * Field(starter, "hp") * 10f * 7), int.Parse(mon[2]));
        Assert.Equal(growth * Field(starter, "atk") * 7, float.Parse(mon[3]), 3);
        Assert.Equal(growth * Field(starter, "mag") * 7, float.Parse(mon[4]), 3);
        Assert.Equal(growth * Field(starter, "spd") * 7, float.Parse(mon[5]), 3);
        Assert.Equal(growth * Field(starter, "res") * 7, float.Parse(mon[6]), 3);
        Assert.Equal(growth * Field(starter, "def") * 7, float.Parse(mon[7]), 3);
        Assert.Equal(Field(starter, "spd"), float.Parse(mon[20]));
        Assert.Equal("007", mon[10]);
        Assert.Equal(starter.Element("type").Value, mon[12]);
        Assert.Equal(starter.Element("name").Value, mon[13]);

        // The moves come from the learnset up to the level: the level-5 move at 6, not the level-10 one.
        string[] learnset = starter.Element("learnset").Value.Split('-');
        Assert.Equal(learnset[0] + learnset[2] + learnset[4] + learnset[6], mon[9]);
        Assert.EndsWith(learnset[8], monsters.GenerateEnemy(7, 10, string.Empty)[9]);

        // A higher level raises every stat along the same growth.
        string[] older = monsters.GenerateEnemy(7, 13, string.Empty);
        Assert.Equal(float.Parse(mon[3]) * 2, float.Parse(older[3]), 3);

        // A variant letter follows the sprite id and sets the type.
        string[] variant = monsters.GenerateEnemy(7, 6, "v");
        Assert.Equal("007v", variant[10]);
        Assert.Equal("vicious", variant[12]);

        // Every shipped species gives a usable level-1 monster, the spawn controller's check.
        XDocument db = XDocument.Parse(System.IO.File.ReadAllText(bundles + "xml/monsterDB.xml"));
        foreach (XElement m in db.Root.Elements("monster"))
        {
            string[] test = monsters.GenerateEnemy(int.Parse(m.Element("id").Value), 1, string.Empty);
            Assert.True(float.Parse(test[2]) >= 2 && test[9].Length >= 3 && test[9].Length % 3 == 0);
        }
    }

    [Fact]
    public void TransformationsAndFixedFusionsNameKnownSpecies()
    {
        scriptMonsters monsters = NewStore();
        // Triples: trigger, species, target; the target's spread has six multipliers.
        string[] trans = monsters.GetTransformations();
        Assert.True(trans.Length >= 3 && trans.Length % 3 == 0);
        for (int i = 0; i < trans.Length / 3; i++)
        {
            Assert.NotEmpty(monsters.IndexToName(int.Parse(trans[i * 3 + 1])));
            Assert.Equal(6, monsters.GetTransformationStatSpread(int.Parse(trans[i * 3 + 2])).Length);
            Assert.Equal(trans[i * 3 + 2], monsters.SpriteIDToSprite(trans[i * 3 + 2]).name);
        }
        // 4-tuples: dad, mom, result, palette.
        string[] fusions = monsters.GetAbsoluteFusions();
        Assert.True(fusions.Length >= 4 && fusions.Length % 4 == 0);
        Assert.NotEmpty(monsters.IndexToName(int.Parse(fusions[2])));
        Assert.NotNull(monsters.IndexToPalette(int.Parse(fusions[3])));
        Assert.Null(monsters.IndexToPalette(-1));
    }

    [Fact]
    public void ExperienceLevelsAMonsterUp()
    {
        scriptMonsters monsters = NewStore();
        monsters.AddMonster(monsters.GenerateEnemy(7, 6, string.Empty), true);
        int starter = monsters.party[0];
        // Level 6 needs the species' experience per level times 7.
        float needed = float.Parse(monsters.IndexToExpSpread("7")[0]) * 7;

        monsters.GiveMonsterExp(starter, Mathf.FloorToInt(needed) - 1);
        Assert.True(monsters.InstanceToExpPercent(starter) < 1);
        monsters.GiveMonsterExp(starter, 5);
        Assert.True(monsters.InstanceToExpPercent(starter) >= 1);

        // The battle's level-up: keep what is over the mark, one level more, each stat grows by
        // growth times base (HP ten times). The result is the species' level-7 monster.
        monsters.InstanceSetExp(starter, monsters.InstanceToExpAfterLevelUp(starter));
        monsters.InstanceSetLvl(starter, monsters.InstanceToLvl(starter) + 1);
        float growth = monsters.InstanceToGrowthRate(starter);
        monsters.InstanceSetHP(starter, Mathf.FloorToInt(monsters.InstanceToHP(starter) + growth * monsters.InstanceToBaseHP(starter) * 10f));
        monsters.InstanceSetAtk(starter, monsters.InstanceToAtk(starter) + growth * monsters.InstanceToBaseAtk(starter));
        Assert.Equal(7, monsters.InstanceToLvl(starter));
        Assert.Equal(4f, monsters.InstanceToExp(starter));
        Assert.True(monsters.InstanceToExpPercent(starter) < 1);
        string[] levelSeven = monsters.GenerateEnemy(7, 7, string.Empty);
        Assert.InRange(monsters.InstanceToHP(starter), int.Parse(levelSeven[2]) - 1, int.Parse(levelSeven[2]) + 1);
        Assert.Equal(float.Parse(levelSeven[3]), monsters.InstanceToAtk(starter), 3);

        // Shared experience is split evenly over the party.
        monsters.AddMonster(monsters.GenerateEnemy(17, 4, string.Empty), true);
        monsters.GivePartyExp(10);
        Assert.Equal(9f, monsters.InstanceToExp(starter));
        Assert.Equal(5f, monsters.InstanceToExp(monsters.party[1]));
    }

    [Fact]
    public void AnExtractRoundTrips()
    {
        scriptMonsters monsters = NewStore();
        string[] wild = monsters.GenerateEnemy(17, 9, "b");
        monsters.AddMonster(wild, true);
        int inst = monsters.list.Length - 1;
        Assert.Equal(wild, monsters.GetMonsterExtract(inst));
        Assert.Equal(monsters.InstanceToHP(inst), monsters.InstanceToCurrentHP(inst));

        // What the monster gained travels with it.
        monsters.InstanceSetName(inst, "Pebble");
        monsters.InstanceSetExp(inst, 12.5f);
        monsters.InstanceSetAttacks(inst, monsters.InstanceToAttacks(inst) + "030");
        monsters.InstanceSetLearnset(inst, "030-0-" + monsters.InstanceToLearnset(inst));
        monsters.InstanceSetAtk(inst, 41.25f);
        monsters.InstanceSetPaletteID(inst, 5);
        monsters.InstanceSetSpriteID(inst, "107");
        string[] extract = monsters.GetMonsterExtract(inst);
        Assert.True(extract.Length <= 25);

        // The save joins the fields with '+' and a trailing '+'; the network with '=' into 26 columns.
        string saved = string.Join("+", extract) + "+";
        scriptMonsters loaded = NewStore();
        loaded.AddMonsterExtract(saved.Split('+'), false);
        Assert.Equal(extract, loaded.GetMonsterExtract(0));
        Assert.Equal("Pebble", loaded.InstanceToName(0));
        Assert.Equal(12.5f, loaded.InstanceToExp(0));
        Assert.Equal(41.25f, loaded.InstanceToAtk(0));
        Assert.EndsWith("030", loaded.InstanceToAttacks(0));
        Assert.Equal(5, loaded.InstanceToPaletteID(0));
        Assert.Equal("107", loaded.sprites[0]);
        Assert.Equal(26, (string.Join("=", extract) + "=").Split('=').Length);

        // An egg is a record with its hatch time; hatching restores the monster in it.
        monsters.AddEgg(monsters.GenerateEnemy(7, 0, string.Empty));
        string[] egg = monsters.GetEggs()[0].Split('|');
        Assert.Equal(26, egg.Length);
        Assert.True(monsters.IndexToEggTimer(0) >= monsters.eggHatchTime);
        monsters.AddMonsterExtract(egg, true);
        monsters.RemoveEgg(0);
        Assert.Empty(monsters.GetEggs());
        Assert.Equal("7", monsters.list[monsters.list.Length - 1]);
        Assert.Equal(0, monsters.InstanceToLvl(monsters.list.Length - 1));
    }

    [Fact]
    public void PartyAndSlotChangesKeepTheStoreConsistent()
    {
        scriptMonsters monsters = NewStore();
        for (int i = 0; i < 9; i++)
        {
            monsters.AddMonster(monsters.GenerateEnemy(i, 5, string.Empty), true);
        }
        // The party holds eight; the ninth waits for a box.
        Assert.Equal(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, monsters.GetPartyMonsters());
        Assert.Equal(-1, monsters.InstanceToBoxID(8));
        Assert.Equal(0, monsters.GetNextBoxID());

        // A party monster goes into a breeding slot (the slot set, then its party place removed).
        int[] party = monsters.GetPartyMonsters();
        int[] slots = monsters.GetBreedingMonsters();
        slots[0] = party[2];
        monsters.SetBreedingMonsters(slots);
        monsters.RemoveFromParty(2);
        Assert.Equal(2, party[2]);
        Assert.Equal(new int[] { 0, 1, 3, 4, 5, 6, 7 }, monsters.party);

        // Back to the party: it leaves the slot.
        monsters.AddToParty(2);
        Assert.Equal(-1, monsters.breeding[0]);
        Assert.Contains(2, monsters.party);

        // Blanked entries are dropped from the party.
        party = monsters.GetPartyMonsters();
        party[0] = -1;
        monsters.SetPartyMonsters(party);
        Assert.Equal(new int[] { 1, 3, 4, 5, 6, 7, 2 }, monsters.party);

        // A released monster leaves the party and the slots; its place stays, so ids do not move.
        monsters.SetFusionMonsters(new int[] { 8, 0, -1 });
        monsters.RemoveFromList(8);
        monsters.RemoveFromList(4);
        Assert.Equal(9, monsters.list.Length);
        Assert.Equal("0", monsters.list[8]);
        Assert.Equal(new int[] { -1, 0, -1 }, monsters.fusion);
        Assert.DoesNotContain(4, monsters.party);
        Assert.Equal("Monster 5", monsters.InstanceToName(5));

        // Healing refills the party only.
        monsters.InstanceSetCurrentHP(1, 3);
        monsters.InstanceSetCurrentHP(0, 3);
        monsters.HealTeam();
        Assert.Equal(monsters.InstanceToHP(1), monsters.InstanceToCurrentHP(1));
        Assert.Equal(3, monsters.InstanceToCurrentHP(0));

        monsters.ResetMonsters();
        Assert.Empty(monsters.list);
        Assert.Empty(monsters.party);
        Assert.Equal(new int[] { -1, -1, -1 }, monsters.breeding);
    }
}
