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
