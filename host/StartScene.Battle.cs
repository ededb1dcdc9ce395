// The battle prefabs as the scene held them: the battle transition and its closing animation, the
// battle screen with its sprites, animator, command buttons and the effects it spawns, and the
// random encounter that the player's spawner and the encounter areas instantiate. Linked where
// the scene linked them: the player, the spawner's tamers, the UI handler's debug battle and the
// inventory's battle list.
using UnityEngine;
using TMPro;

public static partial class StartScene
{
    static void BuildBattle(GameObject global, GameObject player, GameObject subCamera)
    {
        // A battle sprite: what the battle plays on it, its material and its hue shift.
        GameObject BattleSprite(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = Obj(name, "Untagged", parent);
            go.transform.localPosition = localPosition;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animation>();
            Add<scriptHueShift>(go, false);
            go.SetActive(true);
            return go;
        }
        // An effect prefab that removes itself after its time to live.
        GameObject Effect(string name, float seconds)
        {
            GameObject go = Prefab(name);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<scriptTimeToLive>().secondsTL = seconds;
            return go;
        }

        // The battle screen. Its tutorial flag stays on as in the code; flagCanLeave turns it off.
        GameObject battleScreen = Prefab("battleScreen");
        battleScreen.tag = "BattleScreen";
        battleScreen.AddComponent<AudioSource>();
        scriptBattle battle = battleScreen.AddComponent<scriptBattle>();
        battle.selectedEnemy = 0;
        battle.monsterTypeIndexCache = 1;
        battle.enemyTypeIndexCache = 1;
        battle.playerSprite = BattleSprite("playerSprite", battleScreen.transform, new Vector3(-3.5f, -1f, 0));
        battle.enemySprite = BattleSprite("enemySprite", battleScreen.transform, new Vector3(6f, 1f, 0));
        battle.textBoxes = new GameObject[] { Part("textBox0", battleScreen.transform), Part("textBox1", battleScreen.transform) };
        foreach (GameObject box in battle.textBoxes)
        {
            box.GetComponent<TextMeshPro>().color = new Color(1f, 1f, 1f, 0f);
            box.SetActive(false);
        }
        battle.tamerObj = Part("tamerObj", battleScreen.transform);
        battle.tamerObj.SetActive(false);
        battle.playerFieldEffectObjects = Parts("playerFieldEffect", 7, battleScreen.transform);
        battle.enemyFieldEffectObjects = Parts("enemyFieldEffect", 7, battleScreen.transform);
        for (int i = 0; i < 7; i++)
        {
            battle.playerFieldEffectObjects[i].SetActive(false);
            battle.enemyFieldEffectObjects[i].SetActive(false);
        }
        battle.mainMenuButtons = Obj("mainMenuButtons", "Untagged", battleScreen.transform);
        Add<scriptBattleMainButtons>(battle.mainMenuButtons);
        battle.mainMenuButtons.SetActive(true);

        // The animator plays each move's effect, one prefab per move id (31 is the pact).
        battle.animator = Obj("animator", "Untagged", battleScreen.transform);
        battle.animator.AddComponent<AudioSource>();
        scriptBattleAnimation anim = Add<scriptBattleAnimation>(battle.animator);
        anim.enemySprite = battle.enemySprite;
        anim.playerSprite = battle.playerSprite;
        anim.effects = new GameObject[82];
        for (int i = 0; i < anim.effects.Length; i++) anim.effects[i] = Effect("effect" + i, 2f);
        battle.animator.SetActive(true);

        // What the battle spawns: short-lived effects, the end screen's shade, bars and icons.
        battle.popup = new GameObject[8];
        for (int i = 0; i < battle.popup.Length; i++) battle.popup[i] = Effect("popup" + i, 2f);
        battle.tamerAnim = new GameObject[] { Effect("tamerAnim0", 2f), Effect("tamerAnim1", 2f), Effect("tamerAnim2", 2f) };
        battle.swapTornado = Effect("swapTornado", 2f);
        battle.stockPileAnim = Effect("stockPileAnim", 2f);
        battle.dillaPoof = Effect("dillaPoof", 2f);
        battle.monsterDecisionAnim = Effect("monsterDecisionAnim", 3f);
        battle.CROWNEDLightning = Effect("CROWNEDLightning", 2f);
        battle.CROWNEDSteam = Effect("CROWNEDSteam", 2f);
        battle.shade = Prefab("shade");
        battle.shade.AddComponent<SpriteRenderer>();
        battle.expBar = Prefab("expBar");
        battle.expBar.AddComponent<SpriteRenderer>();
        battle.followMonster = Prefab("followMonsterDummy");
        scriptFollowMonsterDummy dummy = battle.followMonster.AddComponent<scriptFollowMonsterDummy>();
        dummy.sprLow = BattleSprite("sprLow", battle.followMonster.transform, Vector3.zero);
        dummy.sprMid = BattleSprite("sprMid", battle.followMonster.transform, Vector3.zero);
        dummy.sprHigh = BattleSprite("sprHigh", battle.followMonster.transform, Vector3.zero);
        FillAll(battle.followMonster);
        FillAll(battleScreen);
        // A tamer's image is handed over per battle; the screen itself holds none.
        battle.tamerImage = null;

        // The transition: fades to black under the closing halves, then spawns the battle screen.
        GameObject closing = Prefab("battleTransition0");
        scriptBattleTransition0 halves = closing.AddComponent<scriptBattleTransition0>();
        halves.topHalf = Part("topHalf", closing.transform);
        halves.bottomHalf = Part("bottomHalf", closing.transform);
        halves.distance = 6.3f;
        halves.ttl = 4.5f;
        FillAll(closing);
        GameObject transition = Prefab("battleTransition");
        transition.tag = "battleTransition";
        transition.AddComponent<SpriteRenderer>();
        scriptBattleTransition bt = transition.AddComponent<scriptBattleTransition>();
        bt.transitionAnimation = closing;
        bt.battleScreen = battleScreen;
        bt.canTame = true;
        FillAll(transition);
        bt.tamerImage = null;
        bt.backdrop = new Sprite[0];

        // The overworld monster: a trigger the player touches, its three sprite layers and shadow.
        GameObject encounter = Prefab("randomEncounter");
        encounter.tag = "RandomEncounter";
        encounter.AddComponent<BoxCollider2D>().isTrigger = true;
        scriptRandomEncounter re = encounter.AddComponent<scriptRandomEncounter>();
        re.ttl = 3;
        re.animSpeed = 0.7f;
        re.spriteContainer = Obj("spriteContainer", "Untagged", encounter.transform);
        re.spriteObjectLow = BattleSprite("spriteLow", re.spriteContainer.transform, Vector3.zero);
        re.spriteObjectMid = BattleSprite("spriteMid", re.spriteContainer.transform, Vector3.zero);
        re.spriteObjectHigh = BattleSprite("spriteHigh", re.spriteContainer.transform, Vector3.zero);
        re.spriteContainer.SetActive(true);
        re.shadow = Part("shadow", encounter.transform);
        re.destruct = Effect("destruct", 2f);
        FillAll(encounter);

        scriptOWPlayer owPlayer = player.GetComponent<scriptOWPlayer>();
        owPlayer.battleScreen = transition;
        owPlayer.randomEncounter = encounter;
        // The spawner's wandering tamers start their fights through the same transition.
        linked["spawnController"].GetComponent<scriptOWSpawnController>().tamerSpawn.GetComponent<scriptNPCClass>().battleTransition = transition;
        scriptUIHandler ui = global.GetComponent<scriptUIHandler>();
        ui.battleScreen = transition;
        ui.tamerMessage = new string[] { "A debug tamer wants to battle!", "Three debug monsters step up!" };
        global.GetComponent<scriptInventory>().battleItems = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        // The battle intro lights the lore text through the sub camera's bloom.
        subCamera.AddComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;
    }
}
