/*
 * Plays the scene after the Frobec dungeon. Mark is activated beside the player, the camera pans
 * up, and after a screen shake a battle that cannot be fled starts. CustomUpdate waits for the
 * battle screen to close: if the flagHold marker survives, the cutscene resets to not started;
 * otherwise the legend object is removed and the scene goes on through a talk with Mark, a reveal
 * of Beth, and a fade back to layer 0. There the completion flags are set and a second Mark object
 * is made live.
 */
using UnityEngine;

public class script36FrobecPostDungeon : classCutscene
{
    public string[] dialogue;
    /// <summary>
    /// Counts down every frame; set to 5 when the battle starts, then paces the post-battle check.
    /// </summary>
    float miscTimer;
    public GameObject mark;
    public GameObject legend;
    public Sprite[] battleBG;
    public GameObject postMark;
    public int[] monsters;
    public int[] lvls;
    public string[] movesets;
    public string[] palettes;
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    public GameObject bethBase;
    public GameObject beth;
    public GameObject bant;
    public GameObject bethOverlay;
    /// <summary>
    /// Marker object created by StartBattle and passed to the transition as destroyOnDefeat.
    /// Whether it still exists after the battle decides between resetting the scene and continuing
    /// it.
    /// </summary>
    public GameObject flagHold;

    /// <summary>
    /// Each case runs one beat and sets nextTrigger to "timer" (wait ctimer seconds) or
    /// "messageComplete" (wait for the shown message). Case 3 sets step itself and clears
    /// nextTrigger, so the scene idles in case 4 until CustomUpdate moves it.
    /// </summary>
    public override void RunStep(int s)
    {
        switch (s)
        {
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                mark.SetActive(true);
                mark.GetComponent<scriptNPCClass>().SetLive(true);
                // The player's own Mark is switched off while the Mark NPC is made live one unit
                // left of and one unit above the player.
                player.GetComponent<scriptOWPlayer>().ToggleMark(false);
                mark.transform.position = player.transform.position + new Vector3(-1, 1, 0);
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 1:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 2);
                // The player walks up 2 while the camera pans up 4, and the 6 second wait lets
                // both finish before the shake.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 4);
                nextTrigger = "timer";
                ctimer = 6;
                break;

            // Battle
            case 2:
                global.GetComponent<scriptScreenEffects>().ScreenShake(1, 2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 3:
                // Parks the scene in step 4 with no trigger before starting the battle, so only
                // CustomUpdate can move it on. miscTimer 5 delays the first post-battle check by
                // at least 5 seconds.
                step = 4;
                nextTrigger = string.Empty;
                StartBattle();
                miscTimer = 5;
                break;

            // Lull
            case 4:
                break;

            case 5:
                // First beat after a won battle: the camera is reset from the earlier upward pan.
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 6:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 2);
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;

            // Conversation with Mark
            case 7:
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                mark.GetComponent<scriptNPCClass>().Hop();
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 8:
                mark.GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 9:
                mark.GetComponent<scriptNPCClass>().Move(2, "west");
                nextTrigger = "timer";
                ctimer = 2f;
                break;

            case 10:
                mark.GetComponent<scriptNPCClass>().Move(2, "east");
                nextTrigger = "timer";
                ctimer = 1.5f;
                break;

            case 11:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 12:
                mark.GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            // Beth is revealed
            case 13:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 14:
                bethBase.SetActive(true);
                beth.SetActive(true);
                bant.SetActive(true);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 5;
                break;

            case 15:
                // Uses a literal text key instead of a dialogue entry.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001059"), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 16:
                nextTrigger = "timer";
                ctimer = 3;
                break;

            case 17:
                // The overlay is shown for 0.2 seconds while Beth plays "Aux1", then hidden in
                // case 18.
                bethOverlay.SetActive(true);
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux1");
                nextTrigger = "timer";
                ctimer = 0.2f;
                break;

            case 18:
                bethOverlay.SetActive(false);
                nextTrigger = "timer";
                ctimer = 5;
                break;

            case 19:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                ctimer = 3;
                break;

            case 20:
                // The overlay is destroyed here, after the fade in case 19, since it is no longer
                // shown.
                Destroy(bethOverlay.gameObject);
                // The player, the world loader and the object layer handler are all set to layer 0
                // together before the jump to (474.5, 17.5), so the player and the loaded world
                // match. Mark's own layer is also set to 0 and he is placed 2 units to the
                // player's left.
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(474.5f, 17.5f, 0));
                mark.transform.position = player.transform.position + new Vector3(-2, 0, 0);
                mark.SetActive(true);
                mark.GetComponent<scriptNPCClass>().layer = 0;
                mark.GetComponent<scriptNPCClass>().SetLive(true);
                mark.SetActive(true);
                mark.GetComponent<scriptNPCClass>().FaceDirection(1);
                // The storm is turned off and the camera reset while the screen is black, so the
                // fade-in shows the calm scene.
                global.GetComponent<scriptScreenEffects>().ToggleStorm(false);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 2;
                break;

            case 21:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 22:
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // flagFrobecComplete is set just before the check, so flagThreeCities depends only
                // on flagAppentonComplete and flagNioLegend being true as well.
                global.GetComponent<scriptEventBools>().SetValue("flagFrobecComplete", true);
                if (global.GetComponent<scriptEventBools>().GetValue("flagFrobecComplete") && global.GetComponent<scriptEventBools>().GetValue("flagAppentonComplete") && global.GetComponent<scriptEventBools>().GetValue("flagNioLegend"))
                {
                    global.GetComponent<scriptEventBools>().SetValue("flagThreeCities", true);
                }
                // The scene's Mark is left as is and a separate Mark object is activated and made
                // live.
                postMark.SetActive(true);
                postMark.GetComponent<scriptNPCClass>().SetLive(true);
                nextTrigger = "timer";
                ctimer = 2;
                break;


        }
    }

    public override void CustomUpdate()
    {
        miscTimer -= Time.deltaTime;

        // Runs only while parked in step 4 and once miscTimer has run out. While an object tagged
        // "BattleScreen" exists, it re-checks every 0.2 seconds.
        if (step == 4 && miscTimer < 0)
        {
            if (GameObject.FindGameObjectWithTag("BattleScreen") == null)
            {
                // If the marker survived, step is set to -1 and started cleared, resetting the
                // cutscene to not started. If it was destroyed, the player is halted, the legend
                // object is destroyed, and the scene goes on at step 5.
                if (flagHold != null)
                {
                    step = -1;
                    started = false;
                }
                else
                {
                    player.GetComponent<scriptOWPlayer>().Halt();
                    Destroy(legend.gameObject);
                    step = 5;
                }
            }
            miscTimer = 0.2f;
        }

    }

    /// <summary>
    /// Builds one 26-field row per enemy from monsters and lvls (which must be at least as long as
    /// monsters). Moveset (field 9) and palette (field 11) overrides apply only when their array is
    /// exactly as long as monsters and the entry is not null or empty. It then creates the marker,
    /// pairs items with quantities (battleItemsQuantity at least as long as battleItems), and
    /// spawns the transition 2 left of and 1 above the player.
    /// </summary>
    void StartBattle()
    {
        string[,] monster = new string[monsters.Length, 26];

        for (int i = 0; i < monsters.Length; i++)
        {
            string[] line = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);

            if (movesets.Length == monsters.Length && movesets[i] != null && movesets[i] != string.Empty)
            {
                line[9] = movesets[i];
            }
            if (palettes.Length == monsters.Length && palettes[i] != null && palettes[i] != string.Empty)
            {
                line[11] = palettes[i];
            }

            for (int j = 0; j < line.Length; j++)
            {
                monster[i, j] = line[j];
            }
        }

        // I know this is super hacky but oh well
        flagHold = new GameObject();


        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monster);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
        GameObject transition = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);

        // Grab items
        string[,] items = new string[battleItems.Length, 2];
        for (int i = 0; i < battleItems.Length; i++)
        {
            items[i, 0] = battleItems[i].ToString();
            items[i, 1] = battleItemsQuantity[i].ToString();
        }

        transition.GetComponent<scriptBattleTransition>().items = items;
        transition.GetComponent<scriptBattleTransition>().warpToSafety = true;
        // Fleeing is turned off and the marker is handed over as destroyOnDefeat; CustomUpdate
        // reads its state once the battle screen is gone.
        transition.GetComponent<scriptBattleTransition>().canFlee = false;
        transition.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        transition.GetComponent<scriptBattleTransition>().backdrop = battleBG;
    }
}
