// The start scene, built in code as the engine would load it: the objects the code finds by tag
// or name, their components, the inspector values and links the code reads, and the prefabs the
// code instantiates (as inactive templates). Art fields get blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class StartScene
{
    /// <summary>How many placeholders an art array or a list of plain parts gets.</summary>
    const int ArtCount = 64, PartCount = 10;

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
        Add<scriptMonsters>(global, false);
        Add<scriptNPCData>(global, false);
        Add<scriptInputManager>(global, false);
        Add<scriptInventory>(global, false);
        scriptEventBools flags = Add<scriptEventBools>(global, false);
        Add<scriptJukebox>(global, false);
        scriptScreenEffects effects = Add<scriptScreenEffects>(global, false);
        Add<scriptMemory>(global, false);
        scriptDayNightCycle dayNight = Add<scriptDayNightCycle>(global, false);
        Add<scriptObjectLayerHandler>(global, false);
        scriptSaveFileHandler save = Add<scriptSaveFileHandler>(global, false);
        Add<NetClient>(global, false);
        ui.startScreen = startScreen;
        ui.hudMap = hudMap;
        ui.controllerMapper = controllerMapper;
        effects.mainCamera = mainCamera;
        effects.subCamera = subCamera;
        effects.player = player;
        effects.worldLoader = worldLoader;
        dayNight.mainCamera = mainCamera;
        dayNight.spawnController = spawnController;
        save.global = global;
        save.player = player;
        save.worldLoader = worldLoader;
        flags.flagNames = FlagNames();
        flags.flags = new bool[flags.flagNames.Length];

        // The player and the monster that follows it.
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        scriptOWPlayer owPlayer = Add<scriptOWPlayer>(player);
        owPlayer.global = global;
        owPlayer.worldLoader = worldLoader;
        owPlayer.mainCamera = mainCamera;
        owPlayer.playerSprite = Part("playerSprite", player.transform);
        follow.AddComponent<SpriteRenderer>();
        follow.AddComponent<BoxCollider2D>().isTrigger = true;
        scriptFollowMonster followMonster = Add<scriptFollowMonster>(follow);
        followMonster.toFollow = player;

        // Cameras.
        mainCamera.AddComponent<Camera>();
        Add<scriptCamFollowPlayer>(mainCamera).toFollow = player;
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
        mainCamera.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionLookup>();
        subCamera.AddComponent<Camera>();

        // The world loader with its slate sizes and slate pools.
        scriptWorldLoader world = Add<scriptWorldLoader>(worldLoader);
        world.global = global;
        world.player = player;
        world.slateWidth = 20;
        world.slateHeight = 20;
        world.tileWidth = 1;
        world.tileHeight = 1;
        world.pixelTileWidth = 20;
        world.pixelTileHeight = 20;
        world.slateQueue = Pool("slate", worldLoader.transform, 30, true);
        world.waterQueue = Pool("water", worldLoader.transform, 8, false);

        scriptOWSpawnController spawns = Add<scriptOWSpawnController>(spawnController);
        spawns.global = global;
        spawns.worldLoader = worldLoader;
        scriptGUIMap map = Add<scriptGUIMap>(hudMap);
        map.player = player;
        map.global = global;

        // The title screen and the objects it moves.
        startScreen.AddComponent<SpriteRenderer>();
        script00StartScreen title = Add<script00StartScreen>(startScreen);
        title.mainCamera = mainCamera;
        title.controllerMapper = controllerMapper;
        title.followMonster = follow;
        title.spawnPointController = spawnController;
        title.bethScene = Prefab("bethOpening");
        title.bethScene.AddComponent<SpriteRenderer>();
        title.dad = Part("npcDad", bin.transform);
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
        master.worldLoader = worldLoader;
        master.bin = bin;
        master.eggArena = eggArena;
        master.transformArena = transformArena;
        master.server = server;
        master.serverCamera = serverCamera;

        foreach (GameObject go in new[] { global, player, follow, mainCamera, subCamera, worldLoader, spawnController, hudMap, bin, server, serverCamera, eggArena, transformArena, controllerMapper })
            FillAll(go);
        foreach (GameObject go in new[] { player, follow, mainCamera, subCamera, spawnController, hudMap, controllerMapper, loader })
            go.SetActive(true);
        startScreen.SetActive(true);
        loader.SetActive(true);
        FillAll(loader);
    }

    /// <summary>The flag names of scriptEventBools, as the scene held them.</summary>
    static string[] FlagNames()
    {
        return new[] { "flagCanLeave", "flagPrimigot" };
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

    static void Fill(MonoBehaviour c)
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
                else if (ft == typeof(GameObject) && (GameObject)v == null) f.SetValue(c, Part(f.Name, c.transform));
                else if (ft == typeof(GameObject[]) && (v == null || ((Array)v).Length == 0))
                {
                    GameObject[] a = new GameObject[PartCount];
                    for (int i = 0; i < PartCount; i++) a[i] = Part(f.Name + i, c.transform);
                    f.SetValue(c, a);
                }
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
