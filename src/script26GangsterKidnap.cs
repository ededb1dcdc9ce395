/*
 * Stages an ambush. Once the player stands on a set tile facing direction 2, gangsters rush in,
 * the screen cuts to black, and the player is moved to layer -1 and spoken to by a fifth gangster.
 * A scripted battle that cannot be fled follows, then more dialogue. Finally the team is healed,
 * the player is put back on layer 0 at a new spot, and two event flags are set. CustomUpdate moves
 * step itself in two places: out of 0 when the player arrives, and out of 14 once the battle
 * screen is gone. StartBattle builds the enemy table and the transition object from the inspector
 * arrays.
 */
using UnityEngine;

public class script26GangsterKidnap : classCutscene {
    /// <summary>
    /// Entries 0 to 3 rush in during step 1, and entry 4 is placed beside the player and talks, so
    /// at least five entries are needed.
    /// </summary>
    public GameObject[] gangsters;
    public string[] dialogue;
    public Sprite tamerImage;
    /// <summary>
    /// monsters and lvls are parallel: lvls[i] is the level for monsters[i], so lvls needs at least
    /// as many entries.
    /// </summary>
    public int[] monsters;
    public int[] lvls;
    /// <summary>
    /// Each entry is applied only when the array length equals monsters.Length and the entry is
    /// non-empty. Otherwise the generated value stays.
    /// </summary>
    public string[] movesets;
    public string[] palettes;
    /// <summary>
    /// Parallel with battleItemsQuantity, which must be at least as long.
    /// </summary>
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    public Sprite[] backdrop;
    private GameObject flagHold;
    /// <summary>
    /// Delay before CustomUpdate checks whether the battle is over. CustomUpdate decrements it
    /// every frame.
    /// </summary>
    private float miscTimer = 0f;

    public script26GangsterKidnap() { }

    public override void RunStep(int s) {
        switch(s) {
            case 0:
                for(int i = 0; i <gangsters.Length; i++) {
                    gangsters[i].SetActive(false);
                }
                // Empty trigger. Step 0 is left when CustomUpdate sets step to 1 after the player
                // arrives, not by a timer.
                nextTrigger = string.Empty;
                ctimer = 1f;
            break;
            case 1:
                global.GetComponent<scriptJukebox>().PlaySFX("whistle");
                gangsters[0].GetComponent<scriptNPCClass>().SetSpeed(6f);
                gangsters[0].GetComponent<scriptNPCClass>().Move(3, "east");
                gangsters[1].GetComponent<scriptNPCClass>().SetSpeed(6f);
                gangsters[1].GetComponent<scriptNPCClass>().Move(3, "north");
                gangsters[2].GetComponent<scriptNPCClass>().SetSpeed(6f);
                gangsters[2].GetComponent<scriptNPCClass>().Move(4, "west");
                gangsters[3].GetComponent<scriptNPCClass>().SetSpeed(6f);
                gangsters[3].GetComponent<scriptNPCClass>().Move(3, "west");
                ctimer = 1f;
                nextTrigger = "timer";
            break;
            case 2:
                global.GetComponent<scriptScreenEffects>().CutToBlack();
                global.GetComponent<scriptJukebox>().Mute(true);
                ctimer = 5f;
                nextTrigger = "timer";
            break;
            case 3:
                // Teleports the player. The layer is then changed on the player, the world loader
                // and the object layer handler together, and step 30 sets all three back to 0.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(251.5f, -4.7f, 0f));
                player.GetComponent<scriptOWPlayer>().SetLayer(-1);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 4:
                // Entry 4 is placed 4 units left of the player and made live, then the camera pans
                // 2 left toward it.
                gangsters[4].SetActive(true);
                gangsters[4].transform.position = player.transform.position + new Vector3(-4f, 0f, 0f);
                gangsters[4].GetComponent<scriptNPCClass>().SetLive(true);
                global.GetComponent<scriptJukebox>().Mute(false);
                global.GetComponent<scriptJukebox>().Play("ThugTheme");
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 5:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                
                ctimer = 2f;
                nextTrigger = "timer";
            break;
            case 6:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 7:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 8:
                gangsters[4].GetComponent<scriptNPCClass>().Move(1, "east");
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 9:
                nextTrigger = "timer";
                ctimer = 4f;
            break;
            case 10:
                gangsters[4].GetComponent<scriptNPCClass>().Move(1, "east");
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 11:
                gangsters[4].GetComponent<scriptNPCClass>().FaceDirection(3);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 12:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 13:
                // StartBattle spawns the transition. step++ then moves the counter to 14, and the
                // empty trigger leaves the next advance to CustomUpdate.
                StartBattle();
                // CustomUpdate ignores the BattleScreen check for the first 5 seconds, so a frame
                // during the transition with no such object does not count as the battle being
                // over.
                miscTimer = 5;
                step ++;
                nextTrigger = string.Empty;
            break;
            case 14:
                // Sets no timer; only CustomUpdate moves the scene out of step 14.
                nextTrigger = string.Empty;
            break;
            case 15:
                // First step after the battle, so the screen is faded back in before the next line
                // is shown.
                global.GetComponent<scriptScreenEffects>().FadeFromBlack(); 
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 16:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                gangsters[4].GetComponent<scriptNPCClass>().Move(1, "south");
                nextTrigger = "timer";
                ctimer = 0.6f;
            break;
            case 17:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 4);
                gangsters[4].GetComponent<scriptNPCClass>().Move(4, "south");
                nextTrigger = "timer";
                ctimer = 0.8f;
            break;
            case 18:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 19:
                global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 20:
                // The screen has been black since step 18, so the player and gangster 4 are moved
                // here without being seen.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(248.5f, -17.5f, 0f));
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                gangsters[4].transform.position = new Vector3(248f, -14.2f, 0f);
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 21:
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 22:
                // Steps 22 to 28 show dialogue[6] through dialogue[12] in order, so dialogue needs
                // at least 13 entries.
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 23:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 24:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 25:
                gangsters[4].GetComponent<scriptNPCClass>().Move(1, "south");
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 26:
                gangsters[4].GetComponent<scriptNPCClass>().FaceDirection(1);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 27:
                gangsters[4].GetComponent<scriptNPCClass>().FaceDirection(2);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 28:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 29:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            break;
            case 30:
                // The team is healed while the screen is still black from step 29.
                global.GetComponent<scriptMonsters>().HealTeam();
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(265.5f, -40.5f, 0f));
                // Player, world loader and object layers all return to layer 0, mirroring the
                // change in step 3.
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 31:
                global.GetComponent<scriptJukebox>().Play("NioKio");
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                player.GetComponent<scriptOWPlayer>().Free();
                nextTrigger = "timer";
                ctimer = 2f;
                // Both flags are set in the step that frees the player.
                global.GetComponent<scriptEventBools>().SetValue("flagKiddnapped", true);
                global.GetComponent<scriptEventBools>().SetValue("flagFlyNioKio", true);
            break;
        }
    }

    public override void CustomUpdate() {
        // Counts down every frame regardless of step; only its value at step 14 matters.
        miscTimer -= Time.deltaTime;
        if(step == 0) {
            // Exact float comparisons: the scene starts only when the player is exactly on (454.5,
            // 248.5) and GetDir returns 2.
            if(player.transform.position.x == 454.5f) {
                if(player.transform.position.y == 248.5f && player.GetComponent<scriptOWPlayer>().GetDir() == 2) {
                    for(int i = 0; i <gangsters.Length; i++) {
                        gangsters[i].SetActive(true);
                    }
                    // Sets step directly instead of using nextTrigger. This also re-shows the
                    // gangsters that step 0 hid.
                    step = 1;
                }
            }
        }

        // Leaves step 14 once the 5 s delay has run out and no object tagged BattleScreen can be
        // found.
        if(step == 14 && miscTimer < 0f && GameObject.FindGameObjectWithTag("BattleScreen") == null) {
            step ++;
        }
    }

    /// <summary>
    /// Builds a string table of monsters.Length rows by 26 columns, one row per enemy from
    /// GenerateEnemy, with optional moveset and palette overrides. It passes that table and the
    /// song to the player object. It then instantiates the battle transition 2 units left of and 1
    /// up from the player, and gives it the items, the tamer image and the backdrop, with
    /// warpToSafety and canFlee both false.
    /// </summary>
    private void StartBattle() {
        // The width is fixed at 26. A generated monster array longer than 26 throws in the copy
        // below, and a shorter one leaves the remaining cells null.
        string[,] target = new string[monsters.Length, 26];
        for(int i = 0; i< monsters.Length; i++) {
            string[] monster = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);
            // Example: if monsters has 3 entries and movesets has 2, no moveset override applies.
            // With movesets { "", "A", null }, only the second enemy gets "A" at index 9.
            if(movesets.Length == monsters.Length) {
                if(movesets[i] != null && movesets[i] != string.Empty)
                monster[9] = movesets[i];
            }
            if(palettes.Length == monsters.Length) {
                if(palettes[i] != null && palettes[i] != string.Empty)                
                monster[11] = palettes[i];
            }
            for(int j = 0; j < monster.Length; j++) {
                target[i, j] = monster[j];
            }
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(target);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;

        GameObject trans = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
        // Each row holds an item name and its quantity, both as strings. An empty battleItems
        // gives a table with 0 rows.
        string[,] finalItems = new string[battleItems.Length, 2];
        for(int i = 0; i < battleItems.Length; i++) {
            finalItems[i, 0] = battleItems[i].ToString();
            finalItems[i, 1] = battleItemsQuantity[i].ToString();
        }
        trans.GetComponent<scriptBattleTransition>().items = finalItems;
        trans.GetComponent<scriptBattleTransition>().warpToSafety = false;
        trans.GetComponent<scriptBattleTransition>().canFlee = false;
        trans.GetComponent<scriptBattleTransition>().tamerImage = tamerImage;
        trans.GetComponent<scriptBattleTransition>().backdrop = backdrop;

    }
}
