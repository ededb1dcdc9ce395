// The overworld's scene values: the follower's place in the world the loader switches on last,
// the flight map (its points and the stork lift cursor that scriptUIHandler.ToggleFlight opens)
// and the spawn controller's item lists, monster pool and the prefabs it places on spawn points.
using UnityEngine;

public static partial class StartScene
{
    static void BuildOverworld(GameObject global, GameObject spawnController, GameObject follow, GameObject bin)
    {
        // The follower finds Global in its Start, so it wakes with bin, after Global.
        follow.transform.SetParent(bin.transform, true);

        // The flight map lies at the world's origin, where the camera jumps to it. A point sits at
        // its destination scaled down: 1/16 across from x -2.5 and 1/25 up from y 0.2, the range
        // the cursor may travel.
        scriptUIHandler ui = global.GetComponent<scriptUIHandler>();
        ui.flightMap = Obj("flightMap", "Untagged", null);
        ui.flightMap.AddComponent<SpriteRenderer>();
        ui.flightMapPointer = Obj("flightMapPointer", "Untagged", null);
        ui.flightMapPointer.AddComponent<SpriteRenderer>();
        ui.flightMapPointer.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        scriptMapStorkLift lift = Add<scriptMapStorkLift>(ui.flightMapPointer);
        Vector3[] spots = { new Vector3(10.5f, 70.5f, 0), new Vector3(30.5f, 70.5f, 0), new Vector3(50.5f, 70.5f, 0), new Vector3(70.5f, 70.5f, 0), new Vector3(70.5f, 50.5f, 0), new Vector3(10.5f, 30.5f, 0), new Vector3(30.5f, 30.5f, 0), new Vector3(50.5f, 30.5f, 0), new Vector3(70.5f, 10.5f, 0) };
        string[] names = { "Mill", "Crossroads", "Nio Kio", "Charity", "Humanism", "Empathy", "Appenton", "Frobec", "Hewston" };
        GameObject[] points = new GameObject[spots.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            points[i] = Obj("point" + names[i].Replace(" ", ""), "MapPoint", ui.flightMap.transform);
            points[i].transform.localPosition = new Vector3(-2.5f + spots[i].x / 16f, 0.2f + spots[i].y / 25f, 0);
            BoxCollider2D box = points[i].AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.5f, 0.5f);
            box.isTrigger = true;
            scriptMapPoint point = points[i].AddComponent<scriptMapPoint>();
            point.spotName = names[i];
            point.destination = spots[i];
            point.safeSpot = spots[i];
            points[i].SetActive(true);
        }
        lift.pointMill = points[0];
        lift.pointCrossroads = points[1];
        lift.pointNioKio = points[2];
        lift.pointCharity = points[3];
        lift.pointHumanism = points[4];
        lift.pointEmpathy = points[5];
        lift.pointAppenton = points[6];
        lift.pointFrobec = points[7];
        lift.pointHewston = points[8];
        FillAll(ui.flightMapPointer);

        // A spawned object's template: its sprite and its collider.
        GameObject Spawned(string name, string tag, bool trigger)
        {
            GameObject go = Prefab(name);
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().isTrigger = trigger;
            return go;
        }
        // A spawned tamer: a body that blocks, a wider trigger that hears the player, its walk
        // frames, and the battle lines the controller fills in.
        scriptNPCClass Tamer(string name)
        {
            GameObject go = Spawned(name, "NPC", false);
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            BoxCollider2D near = go.AddComponent<BoxCollider2D>();
            near.size = new Vector2(1.8f, 1.8f);
            near.isTrigger = true;
            scriptNPCClass npc = go.AddComponent<scriptNPCClass>();
            npc.animations = new Sprite[20];
            for (int i = 0; i < npc.animations.Length; i++) npc.animations[i] = (Sprite)Blank(typeof(Sprite), name + i);
            npc.battleText = new string[] { "?000191", "?000192" };
            npc.live = true;
            return npc;
        }

        // The spawn controller: pack items by intensity (A for 0, B for 1, C for 2), the species
        // it draws tamers' teams, trades and eggs from, and what it places.
        scriptOWSpawnController spawns = spawnController.GetComponent<scriptOWSpawnController>();
        spawns.itemsA = new int[] { 1, 2 };
        spawns.itemsB = new int[] { 1, 2, 13, 14, 26 };
        spawns.itemsC = new int[] { 2, 13, 14, 15, 16, 17, 18, 19, 26 };
        spawns.validMonsters = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        spawns.tamerSpawn = Tamer("tamerSpawn").gameObject;
        scriptNPCClass trader = Tamer("tamerTrade");
        trader.canTrade = true;
        // npc 3 asks for the monster the trader wants.
        trader.nameString = "3";
        spawns.tamerTrade = trader.gameObject;
        spawns.tamerPack = Spawned("tamerPack", "InfoObject", true);
        scriptTamerPack pack = spawns.tamerPack.AddComponent<scriptTamerPack>();
        pack.live = true;
        pack.message = new string[] { "?002900" };
        pack.destroyAfterTalk = true;
        spawns.monsterEgg = Spawned("monsterEgg", "Object", false);
        spawns.monsterEgg.AddComponent<classObject>().live = true;
        spawns.monsterEgg.AddComponent<scriptItem>();
        spawns.punkin = Spawned("punkin", "Punkin", false);
        spawns.punkin.AddComponent<classObject>().live = true;
        spawns.aloe = Spawned("aloe", "Object", false);
        spawns.aloe.AddComponent<classObject>().live = true;
    }
}
