// The party's side of the start scene: the camp scene that the camp kit (item 9) plays, a scene
// object the inventory calls Setup on. Its parts (the tamer's head, the shooting star and a place
// by the fire for each of the party's eight monsters) stay hidden until the scene shows them.
using UnityEngine;

public static partial class StartScene
{
    static void PartyItems()
    {
        GameObject camp = Obj("campFireScene", "Untagged", null);
        scriptCampFireScene scene = Add<scriptCampFireScene>(camp);
        scene.allParts = Obj("allParts", "Untagged", camp.transform);
        scene.tamerHead = Part("tamerHead", scene.allParts.transform);
        scene.shootingStar = Part("shootingStar", scene.allParts.transform);
        scene.shootingStar.AddComponent<Animation>();
        scene.monsterDummies = new GameObject[8];
        for (int i = 0; i < 8; i++)
            scene.monsterDummies[i] = Dummy("monsterDummy" + i, scene.allParts.transform);
        scriptUIHandler ui = linked["global"].GetComponent<scriptUIHandler>();
        ui.campScene = camp;
        FillAll(camp);
        camp.SetActive(true);
    }
}
