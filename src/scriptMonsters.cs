using UnityEngine;
using System.Xml.Linq;

/// <summary>
/// The monster store on Global. It reads the species, attack, quirk, transformation and fixed
/// fusion tables from the xml bundle, and holds the player's monsters as instances. An instance id
/// is a place in list and never moves; a released monster leaves its place behind as "0".
/// A monster record (a generated enemy, an extract, an egg) has 25 fields:
///  0 species id      1 level         2 max HP       3 atk        4 mag        5 spd
///  6 res             7 def           8 exp          9 attacks (3-digit ids back to back)
/// 10 sprite id (3 digits, then a variant letter)   11 palette id (-1 = hue shift)
/// 12 type           13 name         14 learnset "move-level-"  15 quirk id   16 growth rate
/// 17-22 base hp, atk, mag, spd, def, res           23 gene ("?" per generation)   24 lore
/// </summary>
public class scriptMonsters : MonoBehaviour
{
    public TextAsset xmlMonstersRaw;
    public TextAsset xmlAttacksRaw;
    public TextAsset xmlQuirksRaw;
    public TextAsset xmlTransformationsRaw;
    public TextAsset xmlAbsoluteFusionsRaw;
    public AssetBundle abMonsterSprite;

    //Instances, one place per monster id
    public string[] list = new string[0];
    public string[] gene = new string[0];
    public string[] nicknames = new string[0];
    public string[] sprites = new string[0];
    public int[] palettes = new int[0];
    public int[] hp = new int[0];
    public int[] boxIds = new int[0];

    //Slots hold instance ids, -1 is empty. Breeding and fusion keep their result in slot 2.
    public int[] party = new int[0];
    public int[] breeding = new int[] { -1, -1, -1 };
    public int[] fusion = new int[] { -1, -1, -1 };
    public string[] eggs = new string[0];

    public string[] customChromosome = new string[] { "010101010101110101010101", "010101010101110101010101", "010101010101110101010101", "010101010101110101010101", "010101010101110101010101" };
    public string[] customChromosomeNames = new string[] { "Standard Gene", "Standard Gene", "Standard Gene", "Standard Gene", "Standard Gene" };

    public Texture2D[] dPalettes = new Texture2D[0];
    public float brilliantMonsterOdds = 0.01f;
    // Seconds from laying an egg to its hatching.
    public int eggHatchTime = 300;

    // The fields of each instance that have no public array of their own.
    private string[][] dex = new string[0][];
    private int[] caughtGrid = new int[0];
    private XDocument xmlMonsters;
    private XDocument xmlAttacks;
    private XDocument xmlQuirks;
    private string[] transformations = new string[0];
    private string[] absoluteFusions = new string[0];

    public void InitializeData()
    {
        xmlMonsters = XDocument.Parse(xmlMonstersRaw.text);
        xmlAttacks = XDocument.Parse(xmlAttacksRaw.text);
        xmlQuirks = XDocument.Parse(xmlQuirksRaw.text);

        // Triples: trigger (field effect or item power), species id, target species.
        XDocument xmlTrans = XDocument.Parse(xmlTransformationsRaw.text);
        transformations = new string[0];
        foreach (XElement t in xmlTrans.Root.Elements("transformation"))
        {
            transformations = Append(transformations, t.Element("trigger").Value);
            transformations = Append(transformations, t.Element("species").Value);
            transformations = Append(transformations, t.Element("target").Value);
        }
        // 4-tuples: dad species, mom species, result species, result palette.
        XDocument xmlFusions = XDocument.Parse(xmlAbsoluteFusionsRaw.text);
        absoluteFusions = new string[0];
        foreach (XElement f in xmlFusions.Root.Elements("fusion"))
        {
            absoluteFusions = Append(absoluteFusions, f.Element("dad").Value);
            absoluteFusions = Append(absoluteFusions, f.Element("mom").Value);
            absoluteFusions = Append(absoluteFusions, f.Element("result").Value);
            absoluteFusions = Append(absoluteFusions, f.Element("palette").Value);
        }

        dPalettes = new Texture2D[int.Parse(xmlMonsters.Root.Element("palettes").Value)];
        for (int i = 0; i < dPalettes.Length; i++)
        {
            dPalettes[i] = abMonsterSprite.LoadAsset<Texture2D>("palette" + i);
        }

        // Six cells per sprite number: the plain sprite, then the variants v, b, w, r and u.
        int highest = 0;
        foreach (XElement m in xmlMonsters.Root.Elements("monster"))
        {
            if (int.Parse(m.Element("sprite").Value) > highest)
            {
                highest = int.Parse(m.Element("sprite").Value);
            }
        }
        caughtGrid = new int[(highest + 1) * 6];

        ResetMonsters();
    }

    public void ResetMonsters()
    {
        list = new string[0];
        gene = new string[0];
        nicknames = new string[0];
        sprites = new string[0];
        palettes = new int[0];
        hp = new int[0];
        boxIds = new int[0];
        dex = new string[0][];
        party = new int[0];
        breeding = new int[] { -1, -1, -1 };
        fusion = new int[] { -1, -1, -1 };
        eggs = new string[0];
    }

    string[] Append(string[] a, string s)
    {
        System.Array.Resize(ref a, a.Length + 1);
        a[a.Length - 1] = s;
        return a;
    }

    int[] Append(int[] a, int n)
    {
        System.Array.Resize(ref a, a.Length + 1);
        a[a.Length - 1] = n;
        return a;
    }

    string MonsterField(int species, string field)
    {
        return GetComponent<scriptUtility>().XMLGrabElementString(xmlMonsters, "monsters/monster/" + field, species);
    }

    string AttackField(string id, string field)
    {
        return GetComponent<scriptUtility>().XMLGrabElementString(xmlAttacks, "attacks/attack/" + field, int.Parse(id));
    }

    //GENERATION

    /// <summary>
    /// A fresh monster of the species at the level. Each stat is its base times the growth rate
    /// for every level plus one, HP ten times over, as each level-up adds growth times base. It
    /// knows the learnset's moves up to its level, at most the last six. A variant letter (v, b,
    /// w, r, u) goes after the sprite id and sets the type.
    /// </summary>
    public string[] GenerateEnemy(int species, int lvl, string variant)
    {
        string[] mon = new string[25];
        float growth = float.Parse(MonsterField(species, "growth"));
        string[] stats = new string[] { "hp", "atk", "mag", "spd", "def", "res" };
        float[] bases = new float[6];
        for (int i = 0; i < 6; i++)
        {
            bases[i] = float.Parse(MonsterField(species, stats[i]));
            mon[17 + i] = bases[i].ToString();
        }
        mon[0] = species.ToString();
        mon[1] = lvl.ToString();
        mon[2] = Mathf.FloorToInt(growth * bases[0] * 10f * (lvl + 1)).ToString();
        mon[3] = (growth * bases[1] * (lvl + 1)).ToString();
        mon[4] = (growth * bases[2] * (lvl + 1)).ToString();
        mon[5] = (growth * bases[3] * (lvl + 1)).ToString();
        mon[6] = (growth * bases[5] * (lvl + 1)).ToString();
        mon[7] = (growth * bases[4] * (lvl + 1)).ToString();
        mon[8] = "0";
        mon[14] = MonsterField(species, "learnset");
        string[] learnset = mon[14].Split('-');
        string attacks = string.Empty;
        for (int i = 1; i < learnset.Length; i += 2)
        {
            if (int.Parse(learnset[i]) <= lvl)
            {
                attacks += learnset[i - 1];
            }
        }
        if (attacks.Length > 18)
        {
            attacks = attacks.Substring(attacks.Length - 18);
        }
        mon[9] = attacks;
        mon[10] = SpriteNumberToSpriteID(IndexToSpriteNumber(species)) + variant;
        mon[11] = MonsterField(species, "palette");
        mon[12] = MonsterField(species, "type");
        switch (variant)
        {
            case "v": mon[12] = "vicious"; break;
            case "b": mon[12] = "brute"; break;
            case "w": mon[12] = "will"; break;
            case "r": mon[12] = "relentless"; break;
            case "u": mon[12] = "unstable"; break;
        }
        mon[13] = MonsterField(species, "name");
        int quirks = 0;
        foreach (XElement q in xmlQuirks.Root.Elements("quirk"))
        {
            quirks++;
        }
        mon[15] = Random.Range(0, quirks).ToString();
        mon[16] = growth.ToString();
        mon[23] = "?";
        mon[24] = string.Empty;
        return mon;
    }

    /// <summary>
    /// Appends a monster as a new instance and records it in the caught grid. With toParty it
    /// joins the party when there is room.
    /// </summary>
    public void AddMonster(string[] m, bool toParty)
    {
        AddMonsterExtract(m, toParty);
        AddToCaughtGrid(m[10]);
    }

    /// <summary>
    /// Restores a monster from its record (save, trade, egg) as a new instance at full HP. Fields
    /// past 25, such as an egg's hatch time or the empty tail of a joined record, are left out.
    /// </summary>
    public void AddMonsterExtract(string[] m, bool toParty)
    {
        string[] d = new string[25];
        for (int i = 0; i < d.Length; i++)
        {
            d[i] = string.Empty;
            if (i < m.Length)
            {
                d[i] = m[i];
            }
        }
        System.Array.Resize(ref dex, dex.Length + 1);
        dex[dex.Length - 1] = d;
        list = Append(list, d[0]);
        sprites = Append(sprites, d[10]);
        palettes = Append(palettes, int.Parse(d[11]));
        nicknames = Append(nicknames, d[13]);
        gene = Append(gene, d[23]);
        boxIds = Append(boxIds, -1);
        hp = Append(hp, 0);
        hp[hp.Length - 1] = InstanceToHP(list.Length - 1);
        if (toParty)
        {
            AddToParty(list.Length - 1);
        }
    }

    public string[] GetMonsterExtract(int inst)
    {
        string[] d = (string[])dex[inst].Clone();
        d[0] = list[inst];
        d[10] = sprites[inst];
        d[11] = palettes[inst].ToString();
        d[13] = nicknames[inst];
        d[23] = gene[inst];
        return d;
    }

    /// <summary>
    /// What a monster is worth in a net battle: its HP tenths and its stats.
    /// </summary>
    public int ExtractToCost(string[] m)
    {
        float cost = float.Parse(m[2]) / 10f;
        for (int i = 3; i < 8; i++)
        {
            cost += float.Parse(m[i]);
        }
        return Mathf.FloorToInt(cost);
    }

    public string[] GetMonsters()
    {
        return list;
    }

    /// <summary>
    /// Releases a monster: its place stays as "0", out of the party, the slots and every box
    /// (box -2, which GetFarmInfo never lists or refiles).
    /// </summary>
    public void RemoveFromList(int inst)
    {
        list[inst] = "0";
        RemoveFromPartyByInstance(inst);
        for (int i = 0; i < breeding.Length; i++)
        {
            if (breeding[i] == inst) { breeding[i] = -1; }
        }
        for (int i = 0; i < fusion.Length; i++)
        {
            if (fusion[i] == inst) { fusion[i] = -1; }
        }
        boxIds[inst] = -2;
    }

    //PARTY AND SLOTS

    public int[] GetPartyMonsters()
    {
        return party;
    }

    /// <summary>
    /// Entries of -1 are dropped, so the party stays a list of monsters.
    /// </summary>
    public void SetPartyMonsters(int[] p)
    {
        int[] newParty = new int[0];
        for (int i = 0; i < p.Length; i++)
        {
            if (p[i] != -1)
            {
                newParty = Append(newParty, p[i]);
            }
        }
        party = newParty;
    }

    /// <summary>
    /// The party holds at most eight. A monster joining it leaves its box and any parent slot.
    /// </summary>
    public void AddToParty(int inst)
    {
        for (int i = 0; i < party.Length; i++)
        {
            if (party[i] == inst) { return; }
        }
        if (party.Length < 8)
        {
            party = Append(party, inst);
            boxIds[inst] = -1;
            for (int i = 0; i < 2; i++)
            {
                if (breeding[i] == inst) { breeding[i] = -1; }
                if (fusion[i] == inst) { fusion[i] = -1; }
            }
        }
    }

    /// <summary>
    /// slot is a place in the party. The party is rebuilt, so an array read before still holds
    /// the removed monster.
    /// </summary>
    public void RemoveFromParty(int slot)
    {
        int[] newParty = new int[0];
        for (int i = 0; i < party.Length; i++)
        {
            if (i != slot)
            {
                newParty = Append(newParty, party[i]);
            }
        }
        party = newParty;
    }

    public void RemoveFromPartyByInstance(int inst)
    {
        int[] newParty = new int[0];
        for (int i = 0; i < party.Length; i++)
        {
            if (party[i] != inst)
            {
                newParty = Append(newParty, party[i]);
            }
        }
        party = newParty;
    }

    public int[] GetBreedingMonsters()
    {
        return breeding;
    }

    public void SetBreedingMonsters(int[] b)
    {
        breeding = (int[])b.Clone();
    }

    public int[] GetFusionMonsters()
    {
        return fusion;
    }

    public void SetFusionMonsters(int[] f)
    {
        fusion = (int[])f.Clone();
    }

    public int GetPartyAvgLvl()
    {
        int total = 0;
        for (int i = 0; i < party.Length; i++)
        {
            total += InstanceToLvl(party[i]);
        }
        if (party.Length > 0)
        {
            total = total / party.Length;
        }
        return total;
    }

    public void HealTeam()
    {
        for (int i = 0; i < party.Length; i++)
        {
            hp[party[i]] = InstanceToHP(party[i]);
        }
    }

    /// <summary>
    /// The lowest box with room: a box holds 16 monsters.
    /// </summary>
    public int GetNextBoxID()
    {
        int box = 0;
        bool full = true;
        while (full)
        {
            int count = 0;
            for (int i = 0; i < boxIds.Length; i++)
            {
                if (boxIds[i] == box) { count++; }
            }
            full = count >= 16;
            if (full) { box++; }
        }
        return box;
    }

    //EXPERIENCE

    /// <summary>
    /// Adds experience only; a battle or the caller levels the monster up once
    /// InstanceToExpPercent reaches 1.
    /// </summary>
    public void GiveMonsterExp(int inst, int amount)
    {
        InstanceSetExp(inst, InstanceToExp(inst) + amount);
    }

    /// <summary>
    /// The party shares the experience evenly.
    /// </summary>
    public void GivePartyExp(int amount)
    {
        for (int i = 0; i < party.Length; i++)
        {
            GiveMonsterExp(party[i], amount / party.Length);
        }
    }

    /// <summary>
    /// [0] experience a level needs per level reached, [1] experience it yields per its level.
    /// </summary>
    public string[] IndexToExpSpread(string species)
    {
        return MonsterField(int.Parse(species), "exp").Split('|');
    }

    // Experience from this level to the next, e.g. 10 per level at level 6 gives 70.
    float ExpToNextLevel(int inst)
    {
        return float.Parse(IndexToExpSpread(list[inst])[0]) * (InstanceToLvl(inst) + 1);
    }

    public float InstanceToExpPercent(int inst)
    {
        return InstanceToExp(inst) / ExpToNextLevel(inst);
    }

    public float InstanceToExpAfterLevelUp(int inst)
    {
        return InstanceToExp(inst) - ExpToNextLevel(inst);
    }

    //INSTANCE FIELDS

    public int InstanceToLvl(int inst) { return int.Parse(dex[inst][1]); }
    public void InstanceSetLvl(int inst, int lvl) { dex[inst][1] = lvl.ToString(); }
    public int InstanceToHP(int inst) { return Mathf.FloorToInt(float.Parse(dex[inst][2])); }
    public void InstanceSetHP(int inst, int v) { dex[inst][2] = v.ToString(); }
    public int InstanceToCurrentHP(int inst) { return hp[inst]; }
    public void InstanceSetCurrentHP(int inst, int v) { hp[inst] = v; }
    public float InstanceToAtk(int inst) { return float.Parse(dex[inst][3]); }
    public void InstanceSetAtk(int inst, float v) { dex[inst][3] = v.ToString(); }
    public float InstanceToMag(int inst) { return float.Parse(dex[inst][4]); }
    public void InstanceSetMag(int inst, float v) { dex[inst][4] = v.ToString(); }
    public float InstanceToSpeed(int inst) { return float.Parse(dex[inst][5]); }
    public void InstanceSetSpd(int inst, float v) { dex[inst][5] = v.ToString(); }
    public float InstanceToRes(int inst) { return float.Parse(dex[inst][6]); }
    public void InstanceSetRes(int inst, float v) { dex[inst][6] = v.ToString(); }
    public float InstanceToDef(int inst) { return float.Parse(dex[inst][7]); }
    public void InstanceSetDef(int inst, float v) { dex[inst][7] = v.ToString(); }
    public float InstanceToExp(int inst) { return float.Parse(dex[inst][8]); }
    public void InstanceSetExp(int inst, float v) { dex[inst][8] = v.ToString(); }
    public string InstanceToAttacks(int inst) { return dex[inst][9]; }
    public void InstanceSetAttacks(int inst, string a) { dex[inst][9] = a; }
    // The moveset is the attacks the monster can use.
    public string InstanceToMoveset(int inst) { return dex[inst][9]; }
    public void InstanceSetMoveset(int inst, string a) { dex[inst][9] = a; }
    public string InstanceToAttr(int inst) { return dex[inst][12]; }
    public string InstanceToLearnset(int inst) { return dex[inst][14]; }
    public void InstanceSetLearnset(int inst, string l) { dex[inst][14] = l; }
    public float InstanceToGrowthRate(int inst) { return float.Parse(dex[inst][16]); }
    public float InstanceToBaseHP(int inst) { return float.Parse(dex[inst][17]); }
    public void InstanceSetBaseHP(int inst, double v) { dex[inst][17] = ((float)v).ToString(); }
    public float InstanceToBaseAtk(int inst) { return float.Parse(dex[inst][18]); }
    public float InstanceToBaseMag(int inst) { return float.Parse(dex[inst][19]); }
    public float InstanceToBaseSpeed(int inst) { return float.Parse(dex[inst][20]); }
    public float InstanceToBaseDef(int inst) { return float.Parse(dex[inst][21]); }
    public float InstanceToBaseRes(int inst) { return float.Parse(dex[inst][22]); }
    public string InstanceToLore(int inst) { return dex[inst][24]; }
    public string InstanceToName(int inst) { return nicknames[inst]; }
    public void InstanceSetName(int inst, string n) { nicknames[inst] = n; }
    public string InstanceToGene(int inst) { return gene[inst]; }
    public int InstanceToPaletteID(int inst) { return palettes[inst]; }
    public void InstanceSetPaletteID(int inst, int p) { palettes[inst] = p; }
    public void InstanceSetSpriteID(int inst, string s) { sprites[inst] = s; }
    public int InstanceToBoxID(int inst) { return boxIds[inst]; }
    public void InstanceSetBoxID(int inst, int b) { boxIds[inst] = b; }

    public string InstanceToQuirk(int inst)
    {
        return GetComponent<scriptUtility>().XMLGrabElementString(xmlQuirks, "quirks/quirk/name", int.Parse(dex[inst][15]));
    }

    // Statuses last only inside a battle, so a monster in the store has none.
    public string InstanceToStatus(int inst)
    {
        return string.Empty;
    }

    public bool InstanceToRideable(int inst)
    {
        return bool.Parse(MonsterField(int.Parse(list[inst]), "ride"));
    }

    public bool InstanceToSurfable(int inst)
    {
        return bool.Parse(MonsterField(int.Parse(list[inst]), "surf"));
    }

    //SPECIES

    public string IndexToName(int species)
    {
        return MonsterField(species, "name");
    }

    public string IndexToLore(int species)
    {
        return MonsterField(species, "lore");
    }

    public int IndexToSpriteNumber(int species)
    {
        return int.Parse(MonsterField(species, "sprite"));
    }

    public string GetRandomMonsterName()
    {
        int count = 0;
        foreach (XElement m in xmlMonsters.Root.Elements("monster"))
        {
            count++;
        }
        int pick = Random.Range(0, count);
        string name = string.Empty;
        foreach (XElement m in xmlMonsters.Root.Elements("monster"))
        {
            if (pick == 0) { name = m.Element("name").Value; }
            pick--;
        }
        return name;
    }

    public string[] GetTransformations()
    {
        return transformations;
    }

    /// <summary>
    /// The six stat multipliers of a target species: hp, atk, mag, spd, res, def.
    /// </summary>
    public double[] GetTransformationStatSpread(int species)
    {
        string[] spread = MonsterField(species, "spread").Split('|');
        double[] result = new double[6];
        for (int i = 0; i < 6; i++)
        {
            result[i] = double.Parse(spread[i]);
        }
        return result;
    }

    public int GetTransformationPaletteID(int species)
    {
        return int.Parse(MonsterField(species, "palette"));
    }

    public string[] GetAbsoluteFusions()
    {
        return absoluteFusions;
    }

    //ATTACKS

    public string IndexToAttackName(string id) { return AttackField(id, "name"); }
    public int IndexToAttackPower(string id) { return int.Parse(AttackField(id, "power")); }
    public string IndexToAttackType(string id) { return AttackField(id, "type"); }
    public bool IndexToAttackPhysical(string id) { return bool.Parse(AttackField(id, "physical")); }
    public string IndexToAttackDescrip(string id) { return AttackField(id, "descrip"); }

    /// <summary>
    /// [0] status, [1] its chance, [2]/[3] the user's stats and multipliers, [4]/[5] the foe's,
    /// [6]/[7] the user's and the foe's stockpile changes. Unused entries are empty.
    /// </summary>
    public string[] IndexToAttackEffect(string id)
    {
        string[] fields = new string[] { "status", "chance", "userstat", "usermult", "foestat", "foemult", "userstock", "foestock" };
        string[] effect = new string[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            effect[i] = AttackField(id, fields[i]);
        }
        return effect;
    }

    //ART

    public Sprite SpriteIDToSprite(string id)
    {
        return abMonsterSprite.LoadAsset<Sprite>(id);
    }

    public Sprite NameToSprite(string name)
    {
        return abMonsterSprite.LoadAsset<Sprite>(name);
    }

    public Sprite IndexToSprite(int species)
    {
        return SpriteIDToSprite(SpriteNumberToSpriteID(IndexToSpriteNumber(species)));
    }

    public Sprite InstanceToSprite(int inst)
    {
        return SpriteIDToSprite(sprites[inst]);
    }

    /// <summary>
    /// The crowned form's sprite of the monster, for the variant letter v.
    /// </summary>
    public Sprite InstanceToCROWNEDSprite(int inst, string v)
    {
        return SpriteIDToSprite(sprites[inst].Substring(0, 3) + v);
    }

    public int SpriteIDToSpriteNumber(string id)
    {
        return int.Parse(id.Substring(0, 3));
    }

    public string SpriteNumberToSpriteID(int n)
    {
        return n.ToString("000");
    }

    // A follow sheet has 36 frames, name_0 to name_35.
    Sprite[] FollowSheet(string name)
    {
        Sprite[] frames = new Sprite[36];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = abMonsterSprite.LoadAsset<Sprite>(name + "_" + i);
        }
        return frames;
    }

    public Sprite[] IndexToFollowSprites(int species)
    {
        return FollowSheet("follow" + SpriteNumberToSpriteID(IndexToSpriteNumber(species)));
    }

    public Sprite[] InstanceToFollowSprites(int inst)
    {
        return FollowSheet("follow" + sprites[inst]);
    }

    public Sprite[] InstanceToFollowSpritesSmall(int inst)
    {
        return FollowSheet("followSmall" + sprites[inst]);
    }

    /// <summary>
    /// Palette ids are places in dPalettes. -1 (hue shift) and any other id outside it give no
    /// palette.
    /// </summary>
    public Texture2D IndexToPalette(int id)
    {
        if (id < 0 || id >= dPalettes.Length)
        {
            return null;
        }
        return dPalettes[id];
    }

    public string IndexToPaletteID(int index)
    {
        return index.ToString();
    }

    //CAUGHT GRID

    public int[] GetCaughtGrid()
    {
        return caughtGrid;
    }

    public void SetCaughtGrid(int[] grid)
    {
        caughtGrid = grid;
    }

    public void AddToCaughtGrid(string spriteId)
    {
        int cell = 0;
        switch (spriteId.Substring(3))
        {
            case "v": cell = 1; break;
            case "b": cell = 2; break;
            case "w": cell = 3; break;
            case "r": cell = 4; break;
            case "u": cell = 5; break;
        }
        caughtGrid[SpriteIDToSpriteNumber(spriteId) * 6 + cell] = 1;
    }

    //EGGS

    public string[] GetEggs()
    {
        return eggs;
    }

    public void SetEggs(string[] e)
    {
        eggs = e;
    }

    /// <summary>
    /// An egg is a monster record joined with "|", with its hatch time as a 26th field: the
    /// play time when it was laid plus eggHatchTime, which the egg menu compares with the play
    /// time. A record that already has one (a loaded egg) keeps it.
    /// </summary>
    public void AddEgg(string[] m)
    {
        string[] egg = new string[26];
        for (int i = 0; i < egg.Length; i++)
        {
            egg[i] = string.Empty;
            if (i < m.Length)
            {
                egg[i] = m[i];
            }
        }
        if (m.Length < 26)
        {
            egg[25] = (Mathf.FloorToInt(GetComponent<scriptUIHandler>().GetPlayTime()) + eggHatchTime).ToString();
        }
        eggs = Append(eggs, string.Join("|", egg));
    }

    public void RemoveEgg(int id)
    {
        string[] newEggs = new string[0];
        for (int i = 0; i < eggs.Length; i++)
        {
            if (i != id)
            {
                newEggs = Append(newEggs, eggs[i]);
            }
        }
        eggs = newEggs;
    }

    public int IndexToEggTimer(int id)
    {
        return int.Parse(eggs[id].Split('|')[25]);
    }

    public Sprite IndexToEggSprite(string id)
    {
        return abMonsterSprite.LoadAsset<Sprite>("egg" + id);
    }

    public Sprite InstanceToEggSprite(int id)
    {
        return IndexToEggSprite(eggs[id].Split('|')[10].Substring(0, 3));
    }

    public Texture2D InstanceToEggPalette(int id)
    {
        return IndexToPalette(int.Parse(eggs[id].Split('|')[11]));
    }

    //CHROMOSOMES

    public string[] GetChromosomes()
    {
        return customChromosome;
    }

    public string[] GetChromosomeNames()
    {
        return customChromosomeNames;
    }

    public void SetChromosome(int slot, string name, string chrom)
    {
        customChromosomeNames[slot] = name;
        customChromosome[slot] = chrom;
    }
}
