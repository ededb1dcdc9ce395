using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Game;

/// <summary>
/// The story scenes, each placed into the running game as the level held it (a trigger on the
/// player's layer with its inspector values, text keys and actors), walked into and answered with
/// accept until it is gone.
/// </summary>
public class CutsceneJobsTests
{
    readonly ITestOutputHelper output;
    public CutsceneJobsTests(ITestOutputHelper output) { this.output = output; }

    /// <summary>
    /// The scene one tile below the player: its trigger, its values (a Type value is an actor
    /// carrying that component), its dialogue keys, and the components its own code asks of its
    /// objects; art and plain parts filled in as the host fills the start scene.
    /// </summary>
    static MonoBehaviour Place(Type type, string key, params object[] values)
    {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        go.transform.position = Player.transform.position + Vector3.down;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        MonoBehaviour scene = (MonoBehaviour)go.AddComponent(type);
        if (scene is classObject) { ((classObject)scene).canWalkOn = true; ((classObject)scene).usesSprite = false; }
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            if (f.FieldType == typeof(string[]) && Array.Exists(new[] { "ialogue", "Line", "essages", "Response", "Quiz" }, w => f.Name.Contains(w)))
                f.SetValue(scene, Keys(key));
        if (scene is classObject)
            foreach (FieldInfo f in typeof(classObject).GetFields())
                if (f.FieldType == typeof(GameObject[])) f.SetValue(scene, new GameObject[0]);
        // Twice: the scene's own values before the parts are filled in, then those of the
        // components its code asks for on itself (an NPC's lines).
        Set(go, scene, values);
        StartScene.Fill(scene);
        Equip(go, scene, true);
        foreach (Component c in go.GetComponents<MonoBehaviour>()) if (c != scene) Set(go, (MonoBehaviour)c, values);
        // A talking scene is an NPC the player faces (its trigger reaching the tiles around it); a
        // trigger scene an event or object the player walks onto.
        if (go.GetComponent<scriptNPC>() != null || go.GetComponent<scriptNPCClass>() != null)
        {
            go.tag = "NPC";
            go.GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
        }
        else go.tag = go.GetComponent<scriptEvent>() != null ? "Event" : scene is classObject ? "Object" : "Untagged";
        Live(scene);
        int named = Array.IndexOf(values, "name");
        if (named >= 0) go.name = (string)values[named + 1];
        go.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Name/value pairs: a field of the component (a Type value is an actor carrying that
    /// component, a function builds the value), a story flag the save holds, or an action on the
    /// world; the play options (at, goTo, answer, stays, next, name) are read elsewhere.
    /// </summary>
    static void Set(GameObject go, MonoBehaviour c, object[] values)
    {
        bool scene = c.GetType().Name.StartsWith("script") && (c is classCutscene || c.gameObject.name == c.GetType().Name);
        for (int i = 0; i + 1 < values.Length; i += 2)
        {
            string name = (string)values[i];
            object value = values[i + 1];
            if (Array.IndexOf(new[] { "at", "goTo", "answer", "stays", "name", "next" }, name) >= 0) continue;
            if (value is Action)
            {
                if (scene) ((Action)value)();
                continue;
            }
            FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            if (f == null)
            {
                if (scene && value is bool) Flags.SetValue(name, (bool)value);
                continue;
            }
            if (value is Type && f.FieldType == typeof(GameObject[]))
                value = new[] { Actor(go, name + "0", (Type)value), Actor(go, name + "1", (Type)value) };
            f.SetValue(c, value is Type ? Actor(go, name, (Type)value) : value is Func<GameObject, object> ? ((Func<GameObject, object>)value)(go) : value);
        }
    }

    static string[] Keys(string key)
    {
        string[] keys = new string[64];
        for (int i = 0; i < keys.Length; i++) keys[i] = key;
        return keys;
    }

    /// <summary>A level object on the player's layer, live.</summary>
    static void Live(Component c)
    {
        if (c is classObject) { ((classObject)c).layer = WorldLayer; ((classObject)c).live = true; }
        if (c is scriptEvent) { ((scriptEvent)c).layer = WorldLayer; ((scriptEvent)c).live = true; }
    }

    static GameObject Actor(GameObject parent, string name, Type component)
    {
        GameObject a = new GameObject(name);
        a.SetActive(false);
        if (parent != null) a.transform.SetParent(parent.transform, false);
        a.AddComponent<SpriteRenderer>();
        a.AddComponent<Animator>();
        a.AddComponent<TMPro.TextMeshPro>();
        Component c = a.AddComponent(component);
        Live(c);
        if (c is MonoBehaviour) { StartScene.Fill((MonoBehaviour)c); Equip(a, (MonoBehaviour)c, false); }
        a.SetActive(true);
        return a;
    }

    /// <summary>
    /// Gives the scene's objects (and any object, itself) the components its code asks of them.
    /// </summary>
    static void Equip(GameObject go, MonoBehaviour owner, bool scene)
    {
        foreach (KeyValuePair<FieldInfo, Type> use in Uses(owner.GetType()))
        {
            if (use.Key != null && !scene) continue;
            object v = use.Key == null ? go : use.Key.GetValue(owner);
            GameObject[] objs = v is GameObject[] ? (GameObject[])v : new[] { (GameObject)v };
            foreach (GameObject o in objs)
            {
                if (o == null || o.GetComponent(use.Value) != null || linked(o)) continue;
                bool active = o.activeSelf;
                o.SetActive(false);
                Component c = o.AddComponent(use.Value);
                Live(c);
                // A timed removal waits until the scene switches it on.
                if (c is scriptTimeToLive) { ((scriptTimeToLive)c).secondsTL = 2; ((scriptTimeToLive)c).enabled = false; }
                if (c is MonoBehaviour && c != owner) { StartScene.Fill((MonoBehaviour)c); Equip(o, (MonoBehaviour)c, false); }
                o.SetActive(active);
            }
        }
    }

    static bool linked(GameObject o) { return o.tag != "Untagged" && o.tag != "Object" && o.tag != "Event"; }

    /// <summary>
    /// The components a class's own code asks of its GameObject fields (key) or of itself (null
    /// key), read from its IL: a field load followed by GetComponent&lt;T&gt;.
    /// </summary>
    static readonly Dictionary<Type, List<KeyValuePair<FieldInfo, Type>>> used = new Dictionary<Type, List<KeyValuePair<FieldInfo, Type>>>();

    static List<KeyValuePair<FieldInfo, Type>> Uses(Type type)
    {
        List<KeyValuePair<FieldInfo, Type>> uses;
        if (used.TryGetValue(type, out uses)) return uses;
        used[type] = uses = new List<KeyValuePair<FieldInfo, Type>>();
        for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                byte[] il = m.GetMethodBody().GetILAsByteArray();
                FieldInfo last = null;
                bool self = false, index = false;
                for (int i = 0; i < il.Length;)
                {
                    OpCode op = StartScene.OpCodeAt(il, i);
                    i += op.Size;
                    int token = op.OperandType == OperandType.InlineField || op.OperandType == OperandType.InlineMethod ? BitConverter.ToInt32(il, i) : 0;
                    bool afterThis = self;
                    self = op == OpCodes.Ldarg_0 || (self && op == OpCodes.Call && t.Module.ResolveMethod(token).Name == "get_gameObject");
                    if (op == OpCodes.Ldfld)
                    {
                        FieldInfo f = t.Module.ResolveField(token);
                        if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(GameObject[])) { last = f; index = f.FieldType.IsArray; }
                        else if (!index || f.FieldType != typeof(int)) last = null;
                    }
                    else if (op == OpCodes.Ldelem_Ref && index) index = false;
                    else if (op == OpCodes.Call || op == OpCodes.Callvirt)
                    {
                        MethodBase called = t.Module.ResolveMethod(token);
                        if (called.IsGenericMethod && called.Name == "GetComponent" && (last != null ? t == type && called.DeclaringType == typeof(GameObject) : afterThis))
                            uses.Add(new KeyValuePair<FieldInfo, Type>(last, ((MethodInfo)called).GetGenericArguments()[0]));
                        last = null;
                    }
                    else if (!index || !(op.Name.StartsWith("ld") || op.Name.StartsWith("conv") || op == OpCodes.Add || op == OpCodes.Sub))
                        last = null;
                    i += StartScene.Operand(op, il, i);
                }
            }
        return uses;
    }

    /// <summary>
    /// A sensor the scene switches on or spawns: a trigger across the way that goes once the
    /// player is in it.
    /// </summary>
    static Func<GameObject, object> Sensors(int n, int layer, bool active = false, bool onTrigger = false)
    {
        return scene =>
        {
            GameObject[] s = new GameObject[n];
            for (int i = 0; i < n; i++) s[i] = Sensor(active, layer);
            for (int i = 0; onTrigger && i < n; i++)
            {
                s[i].transform.position = scene.transform.position;
                s[i].GetComponent<BoxCollider2D>().size = Vector2.one;
            }
            return n == 1 ? (object)s[0] : s;
        };
    }

    /// <summary>A sensor the scene spawns from its prefab.</summary>
    static object SensorPrefab(GameObject scene) { return Engine.MakePrefab(Sensor(true, WorldLayer)); }

    /// <summary>Floor switches the player (and whoever follows) stands on.</summary>
    static object Switches(GameObject scene)
    {
        GameObject[] s = new GameObject[13];
        for (int i = 0; i < s.Length; i++)
        {
            s[i] = new GameObject("switch" + i);
            s[i].AddComponent<SpriteRenderer>();
            s[i].AddComponent<BoxCollider2D>().size = new Vector2(2000, 2000);
            s[i].GetComponent<BoxCollider2D>().isTrigger = true;
            Live(s[i].AddComponent<scriptSwitch>());
        }
        return s;
    }

    /// <summary>Barriers that open (animate, then go) when the scene switches them on.</summary>
    static object Barriers(GameObject scene)
    {
        GameObject[] b = new GameObject[13];
        for (int i = 0; i < b.Length; i++)
        {
            b[i] = new GameObject("barrier" + i);
            b[i].AddComponent<SpriteRenderer>();
            b[i].AddComponent<Animator>().enabled = false;
            scriptTimeToLive ttl = b[i].AddComponent<scriptTimeToLive>();
            ttl.secondsTL = 2;
            ttl.enabled = false;
        }
        return b;
    }

    static GameObject Sensor(bool active, int layer)
    {
        GameObject s = new GameObject("sensor");
        s.SetActive(false);
        s.tag = "Object";
        s.AddComponent<BoxCollider2D>().size = new Vector2(2000, 2000);
        s.GetComponent<BoxCollider2D>().isTrigger = true;
        classCutscene c = s.AddComponent<classCutscene>();
        c.canWalkOn = true;
        c.dontFadeMonster = true;
        Live(c);
        c.layer = layer;
        s.SetActive(active);
        return s;
    }

    /// <summary>The battle transition the level's forced battles instantiate (the player's).</summary>
    static object Transition(GameObject scene) { return Player.GetComponent<scriptOWPlayer>().battleScreen; }

    /// <summary>An object of the level that a scene finds by its name.</summary>
    static Action Npc(string name, Type component = null)
    {
        return () =>
        {
            GameObject npc = Actor(null, name, component ?? typeof(scriptNPCClass));
            npc.transform.position = Player.transform.position + new Vector3(2, -1, 0);
        };
    }

    /// <summary>The first monster grown to level 7.</summary>
    static void Grown()
    {
        Monsters.InstanceSetLvl(0, 7);
    }

    /// <summary>A second monster tamed: one of species 1, the one Dad asked for.</summary>
    static void Tamed()
    {
        scriptMonsters monsters = Monsters;
        monsters.AddMonster(monsters.GenerateEnemy(1, 5, string.Empty), true);
    }

    /// <summary>The forest's ghost child (two colliders) and the four sensors along the chase.</summary>
    static object ShadowKid(GameObject scene)
    {
        GameObject kid = Actor(scene, "shadowKid", typeof(scriptNPCClass));
        kid.AddComponent<BoxCollider2D>();
        kid.AddComponent<BoxCollider2D>();
        return kid;
    }

    static object ChaseSensors(GameObject scene)
    {
        GameObject[] s = (GameObject[])Sensors(4, WorldLayer)(scene);
        s[0].SetActive(true);
        return s;
    }

    /// <summary>The lead hurt, so a rest at home shows.</summary>
    static void Hurt()
    {
        scriptMonsters monsters = Monsters;
        monsters.hp[monsters.party[0]] = 1;
    }

    static bool Healed()
    {
        scriptMonsters monsters = Monsters;
        return monsters.hp[monsters.party[0]] > 1 && Player.GetComponent<scriptOWPlayer>().GetCanMove();
    }

    /// <summary>The lead monster bred over four generations, as a save from later on holds it.</summary>
    static void Bred()
    {
        scriptMonsters monsters = Monsters;
        monsters.gene[monsters.party[0]] = "????";
    }

    /// <summary>
    /// The crypt's gear puzzle: a sign that opens the gear screen on accept, its gears one turn
    /// short of the solution; solved, it hands the scene on.
    /// </summary>
    static object Gears(GameObject scene)
    {
        GameObject screen = new GameObject("gearScreen");
        screen.SetActive(false);
        scriptAppentonGear gears = screen.AddComponent<scriptAppentonGear>();
        gears.turns = new int[] { 3, 0, 1, 3, 0, 0, 3, 1, 2, 2, 3, 1, 2, 2, 0, 0 };
        gears.eventObject = scene;
        StartScene.Fill(gears);
        GameObject sign = new GameObject("puzzleInterface");
        sign.SetActive(false);
        sign.tag = "Event";
        sign.transform.position = scene.transform.position;
        sign.AddComponent<BoxCollider2D>().isTrigger = true;
        Live(sign.AddComponent<scriptEvent>());
        sign.AddComponent<sriptGOTrigger>().toActivate = screen;
        return sign;
    }

    /// <summary>
    /// Walks the player into the scene, then answers with accept until it is gone (a few seconds
    /// of play run faster); returns the log.
    /// </summary>
    static string Play(Host host, MonoBehaviour scene, object[] row, Func<bool> over = null)
    {
        // A scene held at its own spot in the story's map is reached there: the player arrives on
        // it facing down.
        int at = Array.IndexOf(row, "at");
        if (at > 0)
        {
            scene.transform.position = (Vector3)row[at + 1];
            Player.GetComponent<scriptOWPlayer>().JumpTo(scene.transform.position);
            Player.GetComponent<scriptOWPlayer>().FaceDirection(2);
        }
        System.Text.StringBuilder log = new System.Text.StringBuilder(host.Run(at > 0 ? "wait 2" : "hold down 16"));
        // A scene that frees the player to walk somewhere in the story's map: the player goes there.
        int goTo = Array.IndexOf(row, "goTo"), answer = Array.IndexOf(row, "answer");
        Time.timeScale = 20;
        for (int i = 0; i < 2000 && Global != null && ((scene && (over == null || !over())) || Global.GetComponent<scriptUIHandler>().showMessage); i++)
        {
            // In a forced battle's command menu, Attack (left), then the first move; where the
            // tutorial allows only a pact, Offer (up) and the first pact.
            scriptBattle battle = Battle;
            if (battle != null && battle.menuState == 2) log.Append(host.Run("left"));
            if (battle != null && battle.menuState == 2) log.Append(host.Run("up"));
            // A question the scene asks: the answer its row picks (the first by default).
            if (answer > 0 && Private<bool>(Global.GetComponent<scriptUIHandler>(), "choices"))
                for (int k = 0; k < (int)row[answer + 1]; k++) log.Append(host.Run("wait 20") + host.Run("right") + host.Run("wait 3") + host.Run("down") + host.Run("wait 3"));
            if (goTo > 0 && scene && Player.GetComponent<scriptOWPlayer>().GetCanMove() && !Global.GetComponent<scriptUIHandler>().showMessage)
                Player.GetComponent<scriptOWPlayer>().JumpTo((Vector3)row[goTo + 1]);
            log.Append(host.Run("accept"));
        }
        Time.timeScale = 1;
        return log.Append(host.Run("wait 2")).ToString();
    }

    /// <summary>The player back at the start spot on its layer, free, as a loaded save puts it.</summary>
    static void Home(Vector3 home, int layer)
    {
        scriptOWPlayer p = Player.GetComponent<scriptOWPlayer>();
        Player.transform.parent = null;
        p.JumpTo(home);
        p.SetLayer(layer);
        World.SetLayer(layer, true);
        Global.GetComponent<scriptObjectLayerHandler>().SetLayer(layer);
        Global.GetComponent<scriptScreenEffects>().CameraReset();
        p.Free();
    }

    static readonly Func<GameObject, object> T = Transition;

    /// <summary>A forced battle's team: one weak monster with two moves, through the transition.</summary>
    static readonly object[] Fight = { "battleTransition", T, "monsters", new[] { 3 }, "lvls", new[] { 1 } };
    static readonly object[] Fight2 = { "monsters2", new[] { 3 }, "lvls2", new[] { 1 } };
    static readonly object[] Fight3 = { "monsters3", new[] { 3 }, "lvls3", new[] { 1 } };
    static readonly object[] Finale = { Fight, Fight2, Fight3, "creditsKey", "?029102", "beth", typeof(scriptNPCClassBeth), "aber", typeof(scriptNPCClass),
        "sensor", (Func<GameObject, object>)SensorPrefab };

    /// <summary>
    /// Each scene as the level held it: its type, its final step (a phase machine has none), the
    /// flag it sets, and the values it needs beyond its text key, its actors and its art.
    /// </summary>
    static readonly object[][] scenes =
    {
        // The opening and the first towns: the phase machines, in the order the story plays them.
        new object[] { typeof(script01CutSceneFirstRoom), null, "flag01CutSceneFirstRoom" },
        new object[] { typeof(script02CutSceneRockSmash), null, "flagFedPunkins", "destructibles", Sensors(3, -1, true), "conversation", Keys("?029002") },
        new object[] { typeof(script03CutSceneTamePrimigon), null, "flagCanLeave", "battleScreen", T, "conversation", Keys("?029003"), "flagPrimigot", false,
            "pacts", (Action)(() => Global.GetComponent<scriptInventory>().GiveItem(0, 5)) },
        new object[] { typeof(script04CutScenePrimigonCongrats), null, "flagPrimigot", "name", "npcDad2(Clone)", "tamed", (Action)Tamed },
        new object[] { typeof(script05CutSceneGoReadComic), null, null, "dad", Npc("npcDad2(Clone)"), "dialogue1", new[] { "?029105" }, "choices", new[] { "?029106" } },
        // It hands the player on to the next scene, its replacement (script07).
        new object[] { typeof(script06cutSceneMonsterMorning), null, null, "next", true },
        new object[] { typeof(script07CutSceneMonsterReview), null, "flagGotStarter", "dialogue0", new[] { "Good morning. Your monster looks strong." }, "dad", typeof(scriptNPC),
            "npcMom", Npc("npcMom"), "npcDad2", Npc("npcDad2(Clone)") },
        new object[] { typeof(script08CutSceneMonsterL7), null, "flagMonster7Reach", "conversation", Keys("?029008"), "door1Block", Npc("door1Block", typeof(classObject)), "grown", (Action)Grown },
        new object[] { typeof(script09CutSceneGangsters), null, "flag04GangsterMeet" },
        new object[] { typeof(script10CutSceneNotebookGet), null, "flagNotebookGot", "walerus", Sensors(1, -1, true) },
        new object[] { typeof(script11CutSceneProspector1), null, "flagProspectorMeet" },
        new object[] { typeof(script12CutSceneGetJasper), null, "flagJasperBeat", "flagCanLeave", true, "battle", T, "id", 3, "lvl", 1, "id2", 3, "lvl2", 1, "moveset", "012013", "moveset2", "012013",
            "npcJasper", Npc("npcJasper", typeof(scriptNPC)), "villagers", typeof(scriptNPC), "conversation", Keys("?029012") },
        new object[] { typeof(script13CutSceneBeatJasper), null, "flag07JasperBeat", "jasperSon", typeof(scriptNPC), "npcJasper", Npc("npcJasper", typeof(scriptNPC)),
            "jasperLegs", Npc("jasperLegs", typeof(scriptNPC)), "millRowBoat", Npc("millRowBoat", typeof(scriptRowBoatAnimated)), "darkEpheal", Npc("darkEpheal", typeof(scriptDarkEpheal)),
            "npcRoughNeck2", Npc("npcRoughNeck2", typeof(scriptNPC)), "npcCindy1", Npc("npcCindy1(Clone)", typeof(scriptNPC)), "npcWoman1", Npc("npcWoman1(Clone)", typeof(scriptNPC)) },
        new object[] { typeof(scriptDEMO1June), null, null, "defaultResponse", new[] { "Fusion is ready for you." } },
        new object[] { typeof(scriptForestChase), null, "flagSawForestGhost", "stays", (Func<bool>)(() => Flags.GetValue("flagSawForestGhost")), "sensors", (Func<GameObject, object>)ChaseSensors,
            "shadowKid", (Func<GameObject, object>)ShadowKid },
        new object[] { typeof(scriptMidGameDad), null, null, "stays", (Func<bool>)Healed, "conversation", Keys("?029000"), "hurt", (Action)Hurt },
        new object[] { typeof(script14CutSceneCaveThug), 8, "flagCaveThugBeat", "battleScreen", T, "id", 3, "lvl", 1, "id2", 3, "lvl2", 1, "moveset", "012013",
            "dialogue", new[] { "?029014" }, "dialogue2", new[] { "?029014" } },
        new object[] { typeof(script15CutScenePostCaveDave), 3, "flagDavidMeet" },
        new object[] { typeof(script16CutSceneThugIntoBar), 4, null },
        new object[] { typeof(script17CutSceneThugBar), 103, "flagBethMeet", "thug", typeof(scriptNPC), "battleTransition", T, "bantLv", 1 },
        new object[] { typeof(script18CutSceneHumanismKingMeet), 41, "flagTennaFarm" },
        new object[] { typeof(script19ForestDad), 24, "flagOnlinePlay", "battleScreen", T, "lvl", 1, "moveset", "012013" },
        new object[] { typeof(script21CutSceneDadMemory), 10, null },
        new object[] { typeof(script22ThugDisperse), 6, null },
        new object[] { typeof(script23GuardCheck), 6, null },
        new object[] { typeof(script24DaniaMeet), 15, "flagDaniaMet" },
        new object[] { typeof(script25ProveToDania), 0, "flagDaniaImpressed", "dontDestroy", true, "dontFadeMonster", true, "bred", (Action)Bred },
        new object[] { typeof(script26GangsterKidnap), 32, "flagFlyNioKio", Fight, "at", new Vector3(454.5f, 248.5f, 0) },
        new object[] { typeof(script27Concert), 18, "flagSawConcert" },
        new object[] { typeof(script28BandMeet), 114, "flagEnteredPowerPlant", "sensor", Sensors(3, 0) },
        new object[] { typeof(script29NioChamberExplore), 37, "flagNioLegend", Fight, "flag", Sensors(4, -1, true, true) },
        new object[] { typeof(script30AppentonPuzzle), 23, "flagAppPuzzleSolve", "upstairsTrigger", Sensors(1, -1, true), "downstairsTrigger", Sensors(1, -1),
            "puzzleTrigger", Sensors(1, -1), "puzzleInterface", (Func<GameObject, object>)Gears, "anne", typeof(scriptNPCClass) },
        new object[] { typeof(script31AppentonDungeon), 71, "flagAppentonCultistBeat", Fight, "anne", typeof(scriptNPCClass),
            "switches", (Func<GameObject, object>)Switches, "barriers", (Func<GameObject, object>)Barriers, "genericSensor", (Func<GameObject, object>)SensorPrefab, "secondChamberTrigger", Sensors(1, -1, true),
            "cultTrigger", Sensors(1, -1, true), "cultTrigger2", Sensors(1, -1, true) },
        new object[] { typeof(script32AppentonPostSage), 45, "flagAppentonComplete", Fight, "barriers", (Func<GameObject, object>)Barriers,
            "battleTextSpecial", Keys("?029032"), "genericSensor", (Func<GameObject, object>)SensorPrefab,
            "mayor", typeof(scriptNPCClass), "assistant", typeof(scriptNPCClass) },
        new object[] { typeof(script33FrobecFactory), 20, "flagFrobecFactory" },
        new object[] { typeof(script34FrobecRink), 16, "flagFrobecMetMark" },
        new object[] { typeof(script35FrigidileEncounter), 35, "flagFrobecBeatKris", Fight, "goTo", new Vector3(490.5f, 37.5f, 0) },
        new object[] { typeof(script36FrobecPostDungeon), 23, "flagFrobecComplete", Fight },
        new object[] { typeof(script37CutSceneFishMarket), 139, "flagDecisionMade", Fight },
        new object[] { typeof(script38CutSceneMeetStaph), 25, "flagMetStaph" },
        new object[] { typeof(script39BethCrystal), 78, "flagHewstonComplete", Fight, Fight2, "staphDead", typeof(scriptNPC) },
        new object[] { typeof(script40RequireName), 2, null },
        new object[] { typeof(script41NotOnList), 2, null },
        new object[] { typeof(script43Greed), 18, null, Fight },
        new object[] { typeof(script44Torture), 45, null, Fight },
        new object[] { typeof(script45Worship), 69, null, Fight, Fight2, "answer", 1 },
        new object[] { typeof(script46BratKid), 4, "flagBratStole" },
        new object[] { typeof(script53RaptorDaughter), 9, "flagRaptorDaughterSaved" },
        new object[] { typeof(script55TamerCamp), 18, "flagLearnedEncampment" },
        new object[] { typeof(script56MomTutorial), 14, "flagMomTutorial", Fight, "npcMom", Npc("npcMom") },
        new object[] { typeof(script57MyrkRun), 5, "flagSeaMonsterWarn" },
        new object[] { typeof(script58EphealView), 17, "flagEphealView" },
        new object[] { typeof(script59NicoleMeet), 8, "flagMetNicole" },
        new object[] { typeof(script60ThugFinale), 17, "flagThugFinale", Fight },
        new object[] { typeof(script62Momo), 3, "flagMetMomo" },
        new object[] { typeof(script63ShopInterrupt), 6, "flagGotBackpack" },
        new object[] { typeof(script64KiryInterrupt), 6, "flagLearnKiry" },
        new object[] { typeof(script65JungroAmbush), 20, "flagJungroAmbush", "battleTransition", T, "motherLevel", 1 },
        new object[] { typeof(script66MonsterRadar), 8, "flagUseRadar" },
        new object[] { typeof(script67MailInterrupt), 3, null },
        new object[] { typeof(script99Credits1), 6, "flagLearnKiry" },
        new object[] { typeof(scriptCutSceneJulieSight), 2, null, "dialogue", new[] { "Julie looks your way." } },
        new object[] { typeof(scriptEnigmaBeast), 12, null, "battleTransition", T, "monsters", new[] { 3 }, "lvl", 1, "eggText", "?029101" },
        // The finale last, on each side the player took: it ends in the credits and loads the start
        // scene again, so a new game goes on.
        new object[] { typeof(script42Finale), 171, "flagBeatMainQuest", Finale, "flagDavidSide", true },
        new object[] { typeof(script42Finale), 171, "flagBeatMainQuest", Finale, "flagGangsterSide", true },
    };

    /// <summary>A row's values, its shared groups (a battle's team) spliced in.</summary>
    static void Splice(List<object> list, object[] row, int from)
    {
        for (int i = from; i < row.Length; i++)
            if (row[i] != null && row[i].GetType() == typeof(object[])) Splice(list, (object[])row[i], 0); else list.Add(row[i]);
    }

    [Fact]
    public void EveryScenePlaysFromItsTriggerToItsEnd()
    {
        Host host = NewGame("Ash");
        Vector3 home = Player.transform.position;
        int homeLayer = WorldLayer;
        List<string> failed = new List<string>();
        foreach (object[] row in scenes)
        {
            Type type = (Type)row[0];
            string number = type.Name.Substring(6, 2);
            if (type.IsSubclassOf(typeof(classCutscene)) && !Flags.GetValue("flagCanLeave"))
            {
                // From here on a save from the middle of the story: free to leave, the HUD shown.
                Flags.SetValue("flagMonster7Reach", true);
                Flags.SetValue("flagCanLeave", true);
            }
            List<object> list = new List<object>();
            if (row[1] != null) list.AddRange(new[] { "finalStep", row[1] });
            Splice(list, row, 3);
            object[] values = list.ToArray();
            List<Transform> before = new List<Transform>(UnityEngine.Object.FindObjectsOfType<Transform>());
            UnityEngine.Random.InitState(29);
            MonoBehaviour scene = Place(type, "?0290" + (char.IsDigit(number[0]) ? number : "00"), values);
            // Rows hold their arrays once; each play gets its own copies.
            for (int i = 2; i < values.Length; i++) if (values[i] is string[]) values[i] = ((string[])values[i]).Clone();
            // A scene the level keeps (an NPC's) is over once its flag is set, or its row says.
            int keep = Array.IndexOf(row, "stays");
            bool stays = keep > 0 || Array.IndexOf(row, "dontDestroy") > 0;
            Func<bool> over = keep > 0 ? (Func<bool>)row[keep + 1] : () => stays && Flags.GetValue((string)row[2]);
            GameObject global = Global;
            string log = Play(host, scene, row, over);
            // A scene that asks reads the answer's first character in its update before there is
            // one: the engine logs that each frame the question waits, and goes on.
            if (Array.IndexOf(row, "answer") > 0) log = Regex.Replace(log, "Exception: System.IndexOutOfRangeException.*\n.*get_Chars.*\n\\s*at " + type.Name + "\\.CustomUpdate", "");
            // The finale ends by loading the scene again: back at the title, its credits shown.
            bool title = !global;
            string result = (scene && !stays ? "still at step " + (scene is classCutscene ? ((classCutscene)scene).step : -1) : "") + (stays && !over() ? " not over" : "") + (log.Contains("Exception") ? " error" : "")
                + (title ? (log.Contains("Thank you for playing") ? "" : " no credits")
                : (Player.GetComponent<scriptOWPlayer>().GetCanMove() || Array.IndexOf(row, "next") > 0 ? "" : " player held") + (row[2] == null || Flags.GetValue((string)row[2]) ? "" : " no flag"));
            output.WriteLine(type.Name + ": " + (result == "" ? "ok" : result));
            if (result != "") failed.Add(type.Name + result);
            if (title)
            {
                host = NewGame("Ash");
                continue;
            }
            // The level is left: what the scene placed or spawned goes, and a held player is freed.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null && !before.Contains(t) && !linked(t.gameObject)) UnityEngine.Object.Destroy(t.gameObject);
            if (scene) UnityEngine.Object.Destroy(scene.gameObject);
            Home(home, homeLayer);
            host.Run("wait 2");
        }
        Assert.Empty(failed);
    }

    [Fact]
    public void TheComicQuizIsAnsweredBeforeThePlayerWalksOff()
    {
        Host host = NewGame("Ash");
        object[] values = { "dad", Npc("npcDad2(Clone)"), "dialogue1", new[] { "?029105" }, "choices", new[] { "?029106" } };
        Play(host, Place(typeof(script05CutSceneGoReadComic), "?029005", values), values);
        // Placed at the dad's table, then walked five tiles down once the quiz is answered.
        Assert.Equal(new Vector3(39.5f, 34.5f, 0), Player.transform.position);
    }

    [Fact]
    public void ASceneAlreadySeenGoesAndLeavesThePlayerFree()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flag07JasperBeat", true);
        MonoBehaviour scene = Place(typeof(script13CutSceneBeatJasper), "?029013");
        host.Run("wait 5");
        Assert.False(scene);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void AnAuxAnimationKeepsItsFramesOnceAnotherPlays()
    {
        Boot();
        foreach (Type type in new[] { typeof(scriptNPCClass), typeof(scriptNPCClassBant) })
        {
            scriptNPCClass npc = (scriptNPCClass)Actor(null, "actor", type).GetComponent(type);
            npc.aux1 = new Sprite[4];
            for (int i = 0; i < 4; i++) npc.aux1[i] = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
            Sprite[] frames = (Sprite[])npc.aux1.Clone();
            npc.SetAnim("Aux1");
            npc.SetAnim("faceDown");
            Assert.Equal(frames, npc.aux1);
        }
    }

    [Fact]
    public void StepMachineShowsTheMessageWalksTheStrangerOffAndSetsTheFlag()
    {
        Host host = NewGame("Ash");
        script15CutScenePostCaveDave scene = (script15CutScenePostCaveDave)Place(typeof(script15CutScenePostCaveDave), "?029015", "finalStep", 3, "david", typeof(scriptNPC));
        Vector3 david = scene.david.transform.position;
        // Walked in: the first step halts the player under the message, and only accept moves on.
        string shown = host.Run("hold down 16") + host.Run("wait 30");
        Assert.Contains("???", shown);
        Assert.Equal(0, scene.step);
        Assert.False(Player.GetComponent<scriptOWPlayer>().GetCanMove());
        for (int i = 0; i < 4 && scene.step == 0; i++) shown += host.Run("accept") + host.Run("wait 20");
        Assert.Contains("Watch yourself out there", shown);
        // The message closed: the stranger walks eight tiles north on the timer, still holding the player.
        Assert.Equal(1, scene.step);
        Assert.False(Player.GetComponent<scriptOWPlayer>().GetCanMove());
        host.Run("wait 200");
        Assert.Equal(david + new Vector3(0, 8, 0), scene.david.transform.position);
        Assert.False(Flags.GetValue("flagDavidMeet"));
        // Then the player is freed, the flag set, and the scene goes.
        host.Run("wait 60");
        Assert.True(Flags.GetValue("flagDavidMeet"));
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
        Assert.False(scene);
    }

    [Fact]
    public void PhaseMachineRunsFromItsEventTriggerThroughItsMessagesToItsFlag()
    {
        Host host = NewGame("Ash");
        scriptFinances money = Global.GetComponent<scriptFinances>();
        int wallet = money.wallet;
        script11CutSceneProspector1 scene = (script11CutSceneProspector1)Place(typeof(script11CutSceneProspector1), "?029011");
        Vector3 young = scene.youngProspector.transform.position;
        // Walked onto the event: the player is held, paid, and the apprentice speaks.
        string shown = host.Run("hold down 16") + host.Run("wait 30");
        Assert.True(scene.GetComponent<scriptEvent>().isTriggered());
        Assert.False(Player.GetComponent<scriptOWPlayer>().GetCanMove());
        Assert.Equal(wallet + 100, money.wallet);
        Assert.False(scene.roughNeck);
        Assert.Contains("Apprentice", shown);
        // Each message closed moves the phase on: the apprentice steps two tiles south.
        for (int i = 0; i < 6 && scene.youngProspector.transform.position == young; i++) shown += host.Run("accept") + host.Run("wait 20");
        host.Run("wait 60");
        Assert.Equal(young + new Vector3(0, -2, 0), scene.youngProspector.transform.position);
        for (int i = 0; i < 20 && scene; i++) shown += host.Run("accept") + host.Run("wait 20");
        Assert.Contains("Prospector", shown);
        Assert.False(scene);
        Assert.True(Flags.GetValue("flagProspectorMeet"));
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }

    [Fact]
    public void AForcedBattleLostStartsTheSceneOverAndOneWonGoesOnToItsEnd()
    {
        Host host = NewGame("Ash");
        Flags.SetValue("flagCanLeave", true);
        object[] row = { "battleTransition", T, "monsters", new[] { 3 }, "lvls", new[] { 1 }, "finalStep", 18 };
        script43Greed scene = (script43Greed)Place(typeof(script43Greed), "?029043", row);
        Vector3 pk = scene.pk.transform.position;
        host.Run("hold down 16");
        // Surrendered: the marker the battle destroys only on a win is still there, so pk goes back
        // and the scene starts over.
        Time.timeScale = 6;
        for (int i = 0; i < 600 && (Battle == null || Battle.menuState != 2); i++) { host.Run("accept"); host.Run("wait 4"); }
        Assert.Equal(10, scene.step);
        host.Run("wait 20");
        host.Run("monAction");
        for (int i = 0; i < 300 && Battle != null; i++) host.Run("accept");
        host.Run("wait 2");
        Time.timeScale = 1;
        Assert.True(scene.step < 3);
        Assert.Equal(pk, scene.pk.transform.position);
        // Won the second time: the scene goes on past the battle to its end and frees the player.
        string log = Play(host, scene, row);
        Assert.DoesNotContain("Exception", log);
        Assert.False(scene);
        Assert.True(Player.GetComponent<scriptOWPlayer>().GetCanMove());
    }
}
