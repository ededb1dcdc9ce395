/*
 * Introduces the monster radar. An npc reacts with a surprise popup, turns toward the player and
 * gives four messages; the fourth sets canUseRadar on the player. While step is 5, OnGUI draws a
 * preview sprite from radarPreview over the screen and switches from the first sprite to the
 * second once the message index passes 2. Step 7 frees the player and sets the flagUseRadar event
 * flag.
 */
using UnityEngine;

public class script66MonsterRadar : classCutscene
{

    public string[] dialogue;
    public GameObject npc;
    public GameObject surprisePopup;
    public Sprite[] radarPreview;
    /// <summary>
    /// Index into radarPreview. It starts at 0 and is only ever raised to 1, so radarPreview needs
    /// at least two sprites.
    /// </summary>
    private int drawIndex;
    /// <summary>
    /// Counts down in OnGUI. The message index is checked only after this drops below zero, and the
    /// timer is then reset to 0.2.
    /// </summary>
    private float timer;

    public override void RunStep(int s)
    {
        switch (s) {

            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                ctimer = 0.2f;
                nextTrigger = "timer";
                break;

            case 1:
                Instantiate(surprisePopup, npc.transform.position + Vector3.up, Quaternion.identity);
                ctimer = 0.2f;
                nextTrigger = "timer";
                break;

            case 2:
                // Compares the player with this cutscene's own position, not npc's: the npc faces
                // direction 3 when the player is to the left and 1 otherwise.
                if(player.transform.position.x < transform.position.x) {
                    npc.GetComponent<scriptNPCClass>().FaceDirection(3);
                } else {
                    npc.GetComponent<scriptNPCClass>().FaceDirection(1);
                }
                ctimer = 1;
                nextTrigger = "timer";
                break;

            case 3:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;

            case 4:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;


            case 5:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                break;


            case 6:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                player.GetComponent<scriptOWPlayer>().canUseRadar = true;
                nextTrigger = "messageComplete";
                break;

            case 7:
                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptEventBools>().SetValue("flagUseRadar", true);
                nextTrigger = "timer";
                break;
        }
    }


    private void OnGUI() {
        if(step == 5) {
            
            // OnGUI can run more than once per frame, and each call subtracts Time.deltaTime, so
            // the 0.2 interval can pass faster than real time.
            timer -= Time.deltaTime;
            if(timer < 0) {
                if(global.GetComponent<scriptUIHandler>().messageIndex > 2) {
                    drawIndex = 1;
                }
                timer = 0.2f;
            }
            // The rectangle's top-left corner sits at 35% of screen width and 30% of screen
            // height. Its size is the screen size times ratios that scriptUIHandler derives from
            // the texture's pixel width and height.
            GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.30f, Screen.width * global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(radarPreview[drawIndex].texture.width), Screen.height * global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(radarPreview[drawIndex].texture.height)), radarPreview[drawIndex].texture);
        }
    }

}
