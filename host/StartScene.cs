// The start scene, built in code as the engine would load it: the objects the code finds by tag
// or name, their components, the inspector values and links the code reads, and the prefabs the
// code instantiates (as inactive templates). Art fields get blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using TMPro;
using UnityEngine;

public static partial class StartScene
{
    /// <summary>How many placeholders an art array or a list of plain parts gets.</summary>
    const int ArtCount = 64, PartCount = 10;

    /// <summary>The scene's main objects, by the field names the components link them under.</summary>
    static readonly Dictionary<string, GameObject> linked = new Dictionary<string, GameObject>();

    /// <summary>The UI handler's inspector tick for the debug keys and overlay.</summary>
    public static bool DebugFunctions;

    public static void Build(bool serverInstance)
    {
        // Created inactive, filled in, then switched on, so Awake sees the inspector values.
        GameObject loader = Obj("masterLoader", "Untagged", null);
        GameObject global = Obj("Global", "Global", null);
        GameObject player = Obj("Player", "Player", null);
        GameObject follow = Obj("FollowMonster1", "FollowMonster1", null);
        GameObject mainCamera = Obj("MainCamera", "MainCamera", null);
        GameObject subCamera = Obj("SubCamera", "SubCamera", null);
        GameObject worldLoader = Obj("WorldLoader", "WorldLoader", null);
        GameObject spawnController = Obj("OWSpawnController", "OWSpawnController", null);
        GameObject hudMap = Obj("HUDMap", "HUDMap", null);
        GameObject bin = Obj("bin", "Untagged", null);
        GameObject startScreen = Obj("startScreen", "Untagged", bin.transform);
        GameObject server = Obj("server", "Untagged", null);
        GameObject serverCamera = Obj("serverCamera", "Untagged", null);
        GameObject eggArena = Obj("eggArena", "Untagged", null);
        GameObject transformArena = Obj("transformArena", "Untagged", null);
        GameObject controllerMapper = Obj("controllerMapper", "Untagged", null);
        linked.Clear();
        linked["global"] = global;
        linked["player"] = player;
        linked["followMonster"] = follow;
        linked["fM"] = follow;
        linked["mainCamera"] = mainCamera;
        linked["subCamera"] = subCamera;
        linked["worldLoader"] = worldLoader;
        linked["spawnController"] = spawnController;
        linked["hudMap"] = hudMap;
        linked["startScreen"] = startScreen;
        linked["controllerMapper"] = controllerMapper;
        linked["eggArena"] = eggArena;
        linked["transformArena"] = transformArena;
        controllerMapper.AddComponent<Rewired.UI.ControlMapper.ControlMapper>();

        // Global: the components scriptMasterLoader enables start disabled.
        global.AddComponent<AudioSource>();
        Add<scriptPlatform>(global).pc = true;
        Add<scriptUtility>(global);
        Add<scriptFinances>(global);
        Add<scriptDifficulties>(global);
        Add<scriptAchievements>(global);
        Add<scriptNotebook>(global);
        scriptUIHandler ui = Add<scriptUIHandler>(global, false);
        ui.txtSpd = 30;
        ui.debugFunctions = DebugFunctions;
        ui.textBox3Choice = Parts("textBox3Choice", 3, global.transform);
        ui.textBox3ChoiceWide = Parts("textBox3ChoiceWide", 3, global.transform);
        ui.textBox5Choice = Parts("textBox5Choice", 5, global.transform);
        ui.textBox5ChoiceWide = Parts("textBox5ChoiceWide", 5, global.transform);
        Add<scriptMonsters>(global, false);
        Add<scriptNPCData>(global, false);
        Add<scriptInputManager>(global, false);
        scriptInventory inventory = Add<scriptInventory>(global, false);
        scriptEventBools flags = Add<scriptEventBools>(global, false);
        Add<scriptJukebox>(global, false);
        Add<scriptScreenEffects>(global, false);
        Add<scriptMemory>(global, false);
        Add<scriptDayNightCycle>(global, false);
        Add<scriptObjectLayerHandler>(global, false);
        Add<scriptSaveFileHandler>(global, false);
        Add<NetClient>(global, false);
        Online(global);
        flags.flagNames = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Scene", "flags.txt"));
        flags.flags = new bool[flags.flagNames.Length];
        inventory.xmlItems = new TextAsset(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Scene", "items.xml")));

        // The player and the monster that follows it.
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        scriptOWPlayer owPlayer = Add<scriptOWPlayer>(player);
        owPlayer.playerSpeed = 4;
        owPlayer.playerSprite = Part("playerSprite", player.transform);
        // Shown as it stands (no text key): the caller passes it straight to ShowMessage.
        owPlayer.noLeaveWarning = "It is not safe out there yet. Stay close to home.";
        follow.AddComponent<SpriteRenderer>();
        follow.AddComponent<BoxCollider2D>().isTrigger = true;
        follow.layer = 2; // "Ignore Raycast": the player's step check passes through the follower
        // Its Start steps it one tile down, beside the player's start.
        follow.transform.position = new Vector3(40.5f, 41.5f, 0);

        scriptFollowMonster followMonster = Add<scriptFollowMonster>(follow);
        followMonster.toFollow = player;
        followMonster.spriteLow = HueSprite("spriteLow", follow.transform);
        followMonster.spriteMid = HueSprite("spriteMid", follow.transform);
        followMonster.spriteHigh = HueSprite("spriteHigh", follow.transform);

        // Cameras.
        mainCamera.AddComponent<Camera>();
        Add<scriptCamFollowPlayer>(mainCamera);
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionLookup>();
        subCamera.AddComponent<Camera>();

        // The world loader with its slate sizes and slate pools.
        scriptWorldLoader world = Add<scriptWorldLoader>(worldLoader);
        world.slateWidth = 45;
        world.slateHeight = 45;
        world.pixelTileWidth = 20;
        world.pixelTileHeight = 20;
        world.slateQueue = Pool("slate", worldLoader.transform, 30, true);
        world.waterQueue = Pool("water", worldLoader.transform, 8, false);

        Add<scriptOWSpawnController>(spawnController);
        scriptGUIMap map = Add<scriptGUIMap>(hudMap);
        // The map's world bounds: [minX, minY, maxX, maxY].
        map.mapBounds = new double[] { 0, 0, 180, 180 };

        // The title screen and the objects it moves.
        startScreen.AddComponent<SpriteRenderer>();
        script00StartScreen title = Add<script00StartScreen>(startScreen);
        title.spawnPointController = spawnController;
        title.bethScene = Prefab("bethOpening");
        title.bethScene.AddComponent<SpriteRenderer>();
        title.dad = Obj("npcDad", "Untagged", bin.transform);
        title.dad.transform.position = new Vector3(44.5f, 40.5f, 0);
        title.dad.AddComponent<SpriteRenderer>();
        Add<scriptNPC>(title.dad).layer = -1;
        title.dad.SetActive(true);
        title.fire = Part("fire", bin.transform);
        title.shade = Prefab("shade");
        title.logo = Part("logo", bin.transform);
        title.playerChild = Part("playerChild", bin.transform);

        // The relay server object and its camera, switched on for a server instance.
        NetworkHandler handler = Add<NetworkHandler>(server);
        handler.masterServerPort = 45555;

        // The loader that runs the start-up phases.
        loader.AddComponent<AudioSource>();
        scriptMasterLoader master = Add<scriptMasterLoader>(loader);
        master.serverInstance = serverInstance;
        master.globalObj = global;
        master.bin = bin;
        master.server = server;
        master.serverCamera = serverCamera;

        BuildOverworld(global, spawnController, follow, bin);
        BuildBattle(global, player, subCamera);
        PartyItems();
        Breeding();
        BuildNotebook();
        foreach (GameObject go in new[] { global, bin, player, mainCamera, subCamera, worldLoader, spawnController, hudMap, server, eggArena, transformArena, controllerMapper, loader })
            FillAll(go);
        BuildIsland();
        foreach (GameObject go in new[] { player, follow, mainCamera, subCamera, spawnController, hudMap, controllerMapper, startScreen, loader })
            go.SetActive(true);
    }

    static GameObject Obj(string name, string tag, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A plain scene part: a sprite, a text and an animator, as the code reads them.</summary>
    static GameObject Part(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<TextMeshPro>();
        go.AddComponent<Animator>();
        go.SetActive(true);
        return go;
    }

    static GameObject[] Parts(string name, int n, Transform parent)
    {
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++) a[i] = Part(name + i, parent);
        return a;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Engine.MakePrefab(go);
        return go;
    }

    static GameObject[] Pool(string name, Transform parent, int n, bool slate)
    {
        GameObject[] pool = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            pool[i] = Obj(name, "Untagged", parent);
            pool[i].AddComponent<SpriteRenderer>().enabled = false;
            if (slate) pool[i].AddComponent<scriptWorldSlate>();
            pool[i].SetActive(true);
        }
        return pool;
    }

    static T Add<T>(GameObject go, bool enabled = true) where T : MonoBehaviour
    {
        T c = go.AddComponent<T>();
        c.enabled = enabled;
        return c;
    }

    /// <summary>Fills the art and plain parts a scene object's components left empty.</summary>
    static void FillAll(GameObject go)
    {
        foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c);
    }

    static readonly Type[] art = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(Material), typeof(GUISkin), typeof(Font), typeof(AudioClip), typeof(TMP_SpriteAsset), typeof(AnimationClip), typeof(RenderTexture) };

    /// <summary>Fills the art and plain parts a component left empty, as the scene's own objects get them.</summary>
    public static void Fill(MonoBehaviour c)
    {
        if (c.GetType().Assembly != typeof(scriptUIHandler).Assembly) return;
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsNotSerialized) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (Array.IndexOf(art, ft) >= 0 && (UnityEngine.Object)v == null) f.SetValue(c, Blank(ft, f.Name));
                else if (ft.IsArray && Array.IndexOf(art, ft.GetElementType()) >= 0 && (v == null || ((Array)v).Length == 0))
                {
                    Array a = Array.CreateInstance(ft.GetElementType(), ArtCount);
                    for (int i = 0; i < ArtCount; i++) a.SetValue(Blank(ft.GetElementType(), f.Name + i), i);
                    f.SetValue(c, a);
                }
                else if (ft == typeof(GameObject) && (GameObject)v == null && linked.ContainsKey(f.Name)) f.SetValue(c, linked[f.Name]);
                else if (Written().Contains(f)) continue;
                else if (ft == typeof(GameObject) && (GameObject)v == null) f.SetValue(c, Part(f.Name, c.transform));
                else if (ft == typeof(GameObject[]) && (v == null || ((Array)v).Length == 0))
                    f.SetValue(c, Parts(f.Name, PartCount, c.transform));
            }
    }

    static HashSet<FieldInfo> written;

    /// <summary>
    /// The fields the game's code assigns itself: runtime state, which the scene leaves empty. The
    /// others are the links an inspector sets.
    /// </summary>
    static HashSet<FieldInfo> Written()
    {
        if (written != null) return written;
        written = new HashSet<FieldInfo>();
        Module module = typeof(scriptUIHandler).Module;
        foreach (Type t in module.GetTypes())
            foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                MethodBody body = m.GetMethodBody();
                if (body == null) continue;
                byte[] il = body.GetILAsByteArray();
                for (int i = 0; i < il.Length;)
                {
                    OpCode op = OpCodeAt(il, i);
                    i += op.Size;
                    if (op == OpCodes.Stfld)
                    {
                        try { written.Add(module.ResolveField(BitConverter.ToInt32(il, i))); } catch (ArgumentException) { }
                    }
                    i += Operand(op, il, i);
                }
            }
        return written;
    }

    /// <summary>Every IL instruction by its value.</summary>
    static readonly Dictionary<short, OpCode> opCodes = OpCodeTable();

    static Dictionary<short, OpCode> OpCodeTable()
    {
        Dictionary<short, OpCode> codes = new Dictionary<short, OpCode>();
        foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            OpCode op = (OpCode)f.GetValue(null);
            codes[op.Value] = op;
        }
        return codes;
    }

    /// <summary>The IL instruction that starts at the given byte (one byte, or two after the 0xFE prefix).</summary>
    public static OpCode OpCodeAt(byte[] il, int at)
    {
        return opCodes[il[at] == 0xFE ? (short)(0xFE00 | il[at + 1]) : il[at]];
    }

    /// <summary>The size in bytes of an instruction's operand, which starts at the given byte.</summary>
    public static int Operand(OpCode op, byte[] il, int at)
    {
        switch (op.OperandType)
        {
            case OperandType.InlineNone: return 0;
            case OperandType.ShortInlineBrTarget:
            case OperandType.ShortInlineI:
            case OperandType.ShortInlineVar: return 1;
            case OperandType.InlineVar: return 2;
            case OperandType.InlineI8:
            case OperandType.InlineR: return 8;
            case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
            default: return 4;
        }
    }

    static object Blank(Type t, string name)
    {
        Texture2D tex = new Texture2D(16, 16);
        tex.name = name;
        if (t == typeof(Texture2D) || t == typeof(Texture)) return tex;
        if (t == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
        if (t == typeof(Material)) return new Material((Shader)null);
        if (t == typeof(GUISkin)) return new GUISkin();
        if (t == typeof(RenderTexture)) return new RenderTexture(16, 16, 0);
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
        o.name = name;
        return o;
    }
}
