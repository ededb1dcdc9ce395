/*
 * Runs an encounter with a beast in fog. The player is halted, the camera pans toward the beast
 * and the beast's sprite flickers during a screen shake. The player is then moved and walked
 * toward it, and a battle starts against the ids in monsters at level lvl. StartBattle and
 * CustomUpdate share flagHold: StartBattle creates it and hands it to the battle transition, and
 * CustomUpdate reads it to choose between the egg steps and the reset. Beast sprites come from
 * enigmaBeastSprites in groups whose first index is enigmaID * 5.
 */
using UnityEngine;

public class scriptEnigmaBeast : classCutscene
{

    public GameObject enigmaEgg;
    public int[] enigmaEggMonster;
    public GameObject beast;
    public Sprite[] enigmaBeastSprites;
    public int enigmaID;
    public int[] monsters;
    public int lvl;
    public string songToPlay;

    public GameObject battleTransition;
    public string[] battleText;
    private GameObject flagHold;

    public string eggText;
    public string eggFullText;
    public string failText;
    private bool eggFull;

    public void EnigmaSetup() {
        enigmaID = Random.Range(0, enigmaBeastSprites.Length / 8);
        enigmaID = 0;
        // Index enigmaID * 5 is the group's resting sprite; step 2 shows index +1 during the
        // shake, and steps 3 and 4 set the resting sprite again.
        beast.GetComponent<SpriteRenderer>().sprite = enigmaBeastSprites[enigmaID * 5];
    }

    /// <summary>
    /// Moves step 7 on once the battle is over: a destroyed flagHold is a win and shows the egg;
    /// otherwise the fog lifts and the scene waits to be entered again.
    /// </summary>
    public override void CustomUpdate() {
        if (step == 7 && GameObject.FindGameObjectWithTag("battleTransition") == null && GameObject.FindGameObjectWithTag("BattleScreen") == null) {
            // A destroyed flagHold compares equal to null through Unity's object equality, and
            // that is what separates the two outcomes.
            if (flagHold == null) {
                step = 8;
            } else {
                global.GetComponent<scriptScreenEffects>().SetFog(false);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                step = -1;
                started = false;
            }
        }
    }

    private void StartBattle() {
        //Start Battle
        string[,] monsters = new string[this.monsters.Length, 26];
        for (int i = 0; i < this.monsters.Length; i++) {
            string[] ourMonster = global.GetComponent<scriptMonsters>().GenerateEnemy(this.monsters[i], lvl, string.Empty);
            // GenerateEnemy must return at most 26 entries per monster for the copy to fit the
            // row.
            for (int j = 0; j < ourMonster.Length; j++) {
                monsters[i, j] = ourMonster[j];
            }
        }
        // flagHold is created before the transition exists and is passed to it as destroyOnDefeat.
        flagHold = new GameObject();
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monsters);
        player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
        GameObject trans = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);
        // Unlike the ambush battle, this one warps to safety and leaves canTame at the
        // transition's own value.
        trans.GetComponent<scriptBattleTransition>().warpToSafety = true;
        trans.GetComponent<scriptBattleTransition>().canFlee = false;
        trans.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
    }

    public override void RunStep(int s) {
        switch (s) {

            //Freeze and fog
            case 0:
                EnigmaSetup();
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptScreenEffects>().SetFog(true);
                ctimer = 2;
                nextTrigger = "timer";
                break;

            //Pan
            case 1:

                Vector3 tgt = Vector3.zero;
                // Later tests override earlier ones, so an offset of more than 3 units on x wins
                // over one on y. A player 5 right and 4 above first gets tgt down, then left.
                // Within 3 units on both axes, tgt stays zero.
                if (player.transform.position.y > transform.position.y + 3) {
                    tgt = Vector3.down;
                }
                if (player.transform.position.y < transform.position.y - 3) {
                    tgt = Vector3.up;
                }
                if (player.transform.position.x > transform.position.x + 3) {
                    tgt = Vector3.left;
                }
                if (player.transform.position.x < transform.position.x - 3) {
                    tgt = Vector3.right;
                }
                global.GetComponent<scriptScreenEffects>().CameraMove(tgt, 3);
                ctimer = 5;
                nextTrigger = "timer";
                break;

            //Slight shake
            case 2:
                beast.GetComponent<SpriteRenderer>().sprite = enigmaBeastSprites[enigmaID * 5 + 1];
                global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f, 4);
                ctimer = 2;
                nextTrigger = "timer";
                break;

            //Blink Player
            case 3:
                beast.GetComponent<SpriteRenderer>().sprite = enigmaBeastSprites[enigmaID * 5];
                Vector3 pos = player.transform.position;
                // Uses the same side tests as the pan but moves the player 8 units further out on
                // that side. Step 4 then walks them 8 units back toward the beast. This step sets
                // neither ctimer nor nextTrigger, so the "timer" trigger from step 2 carries over.
                if (player.transform.position.y > transform.position.y + 3) {
                    pos = player.transform.position + new Vector3(0, 8, 0);
                }
                if (player.transform.position.y < transform.position.y - 3) {
                    pos = player.transform.position + new Vector3(0, -8, 0);
                }
                if (player.transform.position.x > transform.position.x + 3) {
                    pos = player.transform.position + new Vector3(8, 0, 0);
                }
                if (player.transform.position.x < transform.position.x - 3) {
                    pos = player.transform.position + new Vector3(-8, 0, 0);
                }
                player.GetComponent<scriptOWPlayer>().JumpTo(pos);
                break;

            //Walk player
            case 4:
                beast.GetComponent<SpriteRenderer>().sprite = enigmaBeastSprites[enigmaID * 5];
                Vector3 tgt1 = Vector3.zero;
                if (player.transform.position.y > transform.position.y + 3) {
                    tgt1 = Vector3.down;
                }
                if (player.transform.position.y < transform.position.y - 3) {
                    tgt1 = Vector3.up;
                }
                if (player.transform.position.x > transform.position.x + 3) {
                    tgt1 = Vector3.left;
                }
                if (player.transform.position.x < transform.position.x - 3) {
                    tgt1 = Vector3.right;
                }
                player.GetComponent<scriptOWPlayer>().WalkTo(tgt1, 8);
                ctimer = 2;
                nextTrigger = "timer";
                break;

            //Wait
            case 5:

                ctimer = 4;
                nextTrigger = "timer";
                break;

            //Start Battle
            case 6:
                StartBattle();
                nextTrigger = string.Empty;
                // step is set to 7 directly with an empty trigger, so the scene stays on step 7
                // until CustomUpdate moves it to 8.
                step = 7;
                break;

            //Battle
            case 7:
                nextTrigger = string.Empty;
                break;

            //Show egg
            case 8:
                enigmaEgg.GetComponent<SpriteRenderer>().enabled = true;
                nextTrigger = "timer";
                ctimer = 4;
                break;


            //text
            case 9:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(eggText), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

                
            case 10:
                // eggFull chooses between hiding the egg and showing eggFullText; either way the
                // step waits on a finished message.
                if (!eggFull) {
                    enigmaEgg.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(eggFullText), false, string.Empty, false);
                }
                nextTrigger = "messageComplete";
                break;

            //Free
            case 11:
                // The final step lifts the fog, resets the camera and frees the player, and sets
                // no trigger.
                global.GetComponent<scriptScreenEffects>().SetFog(false);
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();
                break;



                
        }
    }

}
