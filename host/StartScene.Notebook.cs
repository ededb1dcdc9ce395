// The notebook's, the cards' and the island builder's part of the start scene: the quests and the
// cards the inspector gives scriptUIHandler, the random dungeon prefab with the templates it builds
// its floors from (and the skull kept under Resources), and, after Fill, the island's transitions
// on the world loader.
using LANDELIN;
using UnityEngine;

public static partial class StartScene
{
    static void BuildNotebook()
    {
        scriptUIHandler ui = linked["global"].GetComponent<scriptUIHandler>();
        // A quest is reached once its flag is set; its text is "title-body".
        ui.notebookQuestFlag = new[] { "flagGotStarter", "flagNotebookGot", "flagJasperBeat" };
        ui.notebookQuestTextID = new[] { "?005101", "?005102", "?005103" };
        // The cards held: each opens a random dungeon of its monster.
        ui.cardCollection = new[] { 0, 1, 2, 3 };
        ui.cardHolo = new[] { 0, 0, 0, 1 };

        // The dungeon's templates. Chests and the exit are triggers on the Ignore Raycast layer,
        // so the player steps onto them; walls block.
        GameObject floor = Prefab("floor");
        floor.AddComponent<SpriteRenderer>();
        floor.AddComponent<Floor>();
        GameObject wall = Prefab("wall");
        wall.AddComponent<SpriteRenderer>();
        wall.AddComponent<BoxCollider2D>();
        wall.AddComponent<Wall>();
        GameObject chest = Prefab("chest");
        chest.tag = "RNGChest";
        chest.layer = 2;
        chest.AddComponent<SpriteRenderer>();
        chest.AddComponent<Animator>();
        chest.AddComponent<AudioSource>();
        chest.AddComponent<BoxCollider2D>().isTrigger = true;
        chest.AddComponent<Chest>();
        GameObject exit = Prefab("exit");
        exit.tag = "Exit";
        exit.layer = 2;
        exit.AddComponent<SpriteRenderer>();
        exit.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject skull = Prefab("skull");
        skull.AddComponent<SpriteRenderer>();
        skull.AddComponent<Skull>();
        Resources.Register("Floor/skull", skull);

        // The dungeon's encounter: a monster standing in wait, its sprite in three parts.
        GameObject encounter = Prefab("dungeonEncounter");
        encounter.tag = "RandomEncounter";
        encounter.layer = 2;
        encounter.AddComponent<BoxCollider2D>().isTrigger = true;
        scriptRandomEncounter monster = Add<scriptRandomEncounter>(encounter);
        monster.spriteContainer = Obj("spriteContainer", "Untagged", encounter.transform);
        monster.spriteObjectLow = HueSprite("spriteLow", monster.spriteContainer.transform);
        monster.spriteObjectMid = HueSprite("spriteMid", monster.spriteContainer.transform);
        monster.spriteObjectHigh = HueSprite("spriteHigh", monster.spriteContainer.transform);
        monster.spriteContainer.SetActive(true);

        GameObject randomDungeon = Prefab("randomDungeon");
        randomDungeon.AddComponent<Matrix>();
        Dungeon dungeon = randomDungeon.AddComponent<Dungeon>();
        dungeon.floor = floor;
        dungeon.wall = wall;
        dungeon.chest = chest;
        dungeon.exit = exit;
        dungeon.randomEncounter = encounter;
        ui.randomDungeon = randomDungeon;
        foreach (GameObject go in new[] { floor, wall, chest, exit, skull, encounter, randomDungeon })
            FillAll(go);
    }

    static void BuildIsland()
    {
        // The island's door and transitions (the plain parts Fill gave), which RegisterIsland
        // moves for shapes 1 and 2, and the slate its tiles replace.
        scriptWorldLoader world = linked["worldLoader"].GetComponent<scriptWorldLoader>();
        world.isleSlateList = new[] { "1,1" };
        foreach (GameObject go in new[] { world.isleHouseTransition, world.isleCaveTransition, world.isleCaveTransition2, world.isleHouseLeaveTransition })
        {
            go.tag = "Transition";
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<scriptToArea>();
        }
    }
}
