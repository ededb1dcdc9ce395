// The breeding lounge's side of the start scene: the arenas the lounge, the eggs and the
// transformation items activate (breeding, fusion, egg, transform), the egg incubator, the farm
// screen with its pointer, slots and box tabs, and the lounge menu's rows and two parent boxes.
using UnityEngine;

public static partial class StartScene
{
    static void Breeding()
    {
        GameObject global = linked["global"];
        scriptUIHandler ui = global.GetComponent<scriptUIHandler>();

        // The breeding and fusion scenes: inactive until the lounge menus switch them on.
        GameObject breedingArena = Obj("breedingArena", "Untagged", null);
        breedingArena.AddComponent<AudioSource>();
        scriptBreedingArena breeding = Add<scriptBreedingArena>(breedingArena);
        breeding.lightning = Prefab("lightning");
        breeding.parenta = HueSprite("parenta", breedingArena.transform);
        breeding.parentb = HueSprite("parentb", breedingArena.transform);
        breeding.child = HueSprite("child", breedingArena.transform);
        linked["breedingArena"] = breedingArena;

        GameObject fusionArena = Obj("fusionArena", "Untagged", null);
        fusionArena.AddComponent<AudioSource>();
        scriptFusionArena fusion = Add<scriptFusionArena>(fusionArena);
        fusion.lightning = breeding.lightning;
        fusion.parenta = HueSprite("parenta", fusionArena.transform);
        fusion.parentb = HueSprite("parentb", fusionArena.transform);
        fusion.child = HueSprite("child", fusionArena.transform);
        linked["fusionArena"] = fusionArena;

        // The hatching and transformation scenes: the loader switches their objects on, SetLive
        // their components. Their texts are text keys.
        scriptEggArena egg = Add<scriptEggArena>(linked["eggArena"], false);
        egg.text = new[] { "?001140", "?001141", "?001142" };
        egg.eggObj = HueSprite("eggObj", egg.transform);
        egg.monObj = HueSprite("monObj", egg.transform);
        scriptTransformArena transformScene = Add<scriptTransformArena>(linked["transformArena"], false);
        transformScene.text = new[] { "?001143", "?001144" };
        transformScene.transformText = new[] { "?001145", "?001146" };
        transformScene.monObj = HueSprite("monObj", transformScene.transform);

        // The incubator, six eggs in their holders.
        GameObject incubator = Obj("eggMenu", "Untagged", null);
        scriptEggMenu eggMenu = Add<scriptEggMenu>(incubator);
        eggMenu.eggHolders = Parts("eggHolder", 6, incubator.transform);
        eggMenu.eggs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            eggMenu.eggs[i] = Part("egg" + i, eggMenu.eggHolders[i].transform);
            eggMenu.eggs[i].AddComponent<Animation>();
        }
        linked["eggMenuObject"] = incubator;

        // The lounge menu: its choice rows under a frame and a panel (the code entry shows the
        // panel again), and the two parent boxes under their own panel. The boxes only show the
        // parents; the menus write the slots themselves.
        GameObject choicePanel = Obj("miscChoicePanel", "Untagged", global.transform);
        GameObject choiceFrame = Obj("miscChoiceFrame", "Untagged", choicePanel.transform);
        ui.textBoxMiscChoices = Parts("textBoxMiscChoices", PartCount, choiceFrame.transform);
        choiceFrame.SetActive(true);
        choicePanel.SetActive(true);
        GameObject boxPanel = Obj("miscMonsterBoxPanel", "Untagged", global.transform);
        ui.miscMonsterBoxes = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            ui.miscMonsterBoxes[i] = Obj("miscMonsterBox" + i, "Untagged", boxPanel.transform);
            ui.miscMonsterBoxes[i].AddComponent<SpriteRenderer>();
            Add<scriptFarmButton>(ui.miscMonsterBoxes[i]).farm = false;
            ui.miscMonsterBoxes[i].GetComponent<scriptFarmButton>().dummyMon = Dummy("dummyMon", ui.miscMonsterBoxes[i].transform);
        }
        boxPanel.SetActive(true);

        // The farm screen, off the map: the pointer moves over a 4 by 4 box grid (slots 8-23 of
        // farmListButtons), the party slides in from the right (slots 0-7, two columns), and the
        // box tabs sit above the grid.
        GameObject farm = Obj("farmMonsterSelectSetup", "Untagged", null);
        farm.transform.position = new Vector3(-300, -300, 0);
        GameObject slider = Obj("partySlider", "Untagged", farm.transform);
        slider.transform.localPosition = new Vector3(1.622f, 0.418f, 0);
        ui.farmListButtons = new GameObject[24];
        for (int i = 0; i < 8; i++)
        {
            Vector3 at = new Vector3(-1.193f + 3 * 0.38f + 0.6f + (i % 2) * 0.4f - 0.673f, 0.55f - (i / 2) * 0.349f - 0.418f, 0);
            ui.farmListButtons[i] = FarmSlot("farmPartyButton" + i, slider.transform, at);
            ui.farmListButtons[i].GetComponent<scriptFarmButton>().party = true;
            ui.farmListButtons[i].GetComponent<scriptFarmButton>().farm = false;
            ui.farmListButtons[i].GetComponent<scriptFarmButton>().slotId = i;
        }
        for (int i = 0; i < 16; i++)
        {
            ui.farmListButtons[8 + i] = FarmSlot("farmBoxButton" + i, farm.transform, new Vector3(-1.193f + (i % 4) * 0.38f, 0.55f - (i / 4) * 0.349f, 0));
            ui.farmListButtons[8 + i].GetComponent<scriptFarmButton>().slotId = i;
        }
        slider.SetActive(true);
        GameObject pointerObj = Obj("farmListPointer", "Untagged", farm.transform);
        pointerObj.transform.localPosition = new Vector3(-1.193f, 0.55f, 0);
        pointerObj.AddComponent<SpriteRenderer>();
        pointerObj.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        pointerObj.GetComponent<BoxCollider2D>().isTrigger = true;
        scriptFarmPointer pointer = Add<scriptFarmPointer>(pointerObj);
        pointer.partySlider = slider;
        pointer.curHover = ui.farmListButtons[8];
        pointer.ownDummyMon = Dummy("ownDummyMon", pointerObj.transform);
        pointer.farmBoxButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject tab = Obj("farmBoxTab" + i, "FarmBoxButton", farm.transform);
            tab.transform.localPosition = new Vector3(-1.203f + 0.27f * i, 0.8f, 0);
            tab.AddComponent<SpriteRenderer>();
            tab.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
            tab.AddComponent<scriptFarmBoxButton>().boxId = i;
            tab.SetActive(true);
            pointer.farmBoxButtons[i] = tab;
        }
        pointerObj.SetActive(true);
        linked["farmListPointer"] = pointerObj;
        linked["farmMonsterSelectSetup"] = farm;

        foreach (GameObject go in new[] { breedingArena, fusionArena, incubator, farm })
            FillAll(go);
    }

    /// <summary>A sprite that shows a monster: its palette or, without one, a hue shift.</summary>
    static GameObject HueSprite(string name, Transform parent)
    {
        GameObject go = Part(name, parent);
        Add<scriptHueShift>(go, false);
        return go;
    }

    /// <summary>A monster drawn in three layers, as the farm slots and the pointer hold it.</summary>
    static GameObject Dummy(string name, Transform parent)
    {
        GameObject go = Obj(name, "Untagged", parent);
        go.AddComponent<SpriteRenderer>();
        scriptFollowMonsterDummy dummy = Add<scriptFollowMonsterDummy>(go);
        dummy.sprLow = HueSprite("sprLow", go.transform);
        dummy.sprMid = HueSprite("sprMid", go.transform);
        dummy.sprHigh = HueSprite("sprHigh", go.transform);
        go.SetActive(true);
        return go;
    }

    /// <summary>A farm slot the pointer hovers: a box slot unless its flags say otherwise.</summary>
    static GameObject FarmSlot(string name, Transform parent, Vector3 at)
    {
        GameObject go = Obj(name, "FarmButton", parent);
        go.transform.localPosition = at;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<TMPro.TextMeshPro>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        scriptFarmButton button = Add<scriptFarmButton>(go);
        button.dummyMon = Dummy("dummyMon", go.transform);
        go.SetActive(true);
        return go;
    }
}
