/*
 * Walks the player up to an NPC and plays two lines. It then fades out and opens party select, and
 * while two more lines play, the lead party monster's gene string is replaced by a cycling run of
 * question marks. Step 7 copies the real gene into geneHold before CustomUpdate starts overwriting
 * it at step 8. Step 14 writes it back, clears the UI state and frees the player.
 */
using UnityEngine;

public class script24DaniaMeet : classCutscene {
    public string[] dialogue;
    public GameObject dania;
    /// <summary>
    /// Counts down to the next question mark. It starts at 0, so the first one is added on the very
    /// first frame of step 8.
    /// </summary>
    private float customTimer;
    /// <summary>
    /// gene is the placeholder written over the monster's gene, and geneHold keeps the real value
    /// for step 14 to restore.
    /// </summary>
    private string gene = string.Empty;
    private string geneHold = string.Empty;

    public script24DaniaMeet() { }

    public override void RunStep(int s) {
        switch(s) {
            case 0:
                ctimer = 0.6f;
                nextTrigger = "timer";
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);
            break;
            case 1:
                ctimer = 0.1f;
                // Places the player 5 units below the NPC, ahead of the 3-unit walk up in the next
                // step.
                player.GetComponent<scriptOWPlayer>().JumpTo(dania.transform.position + new Vector3(0f, -5f, 0f));
                nextTrigger = "timer";
            break;
            case 2:
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
                nextTrigger = "timer";
                ctimer = 2f;

            break;
            case 3:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 4:
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 5:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false, string.Empty, false);
                nextTrigger = "messageComplete";
            break;
            case 6:
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 7:
                geneHold = global.GetComponent<scriptMonsters>().gene[global.GetComponent<scriptMonsters>().party[0]];
                
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 8:
                global.GetComponent<scriptUIHandler>().TogglePartySelect(false, false, -1);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 9:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 10:
                nextTrigger = "timer";
                ctimer = 4f;
            break;
            case 11:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]), false, string.Empty, false);
                nextTrigger = "messageComplete";
                ctimer = 1f;
            break;
            case 12:
                nextTrigger = "timer";
                ctimer = 1f;
            break;
            case 13:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // nextTrigger is not set here, so it keeps "timer" from step 12 and the 2 s delay
                // still applies.
                ctimer = 2f;
            break;
            case 14:
                // party[0] is read again here, so the saved gene goes to whichever monster is
                // first at this moment.
                global.GetComponent<scriptMonsters>().gene[global.GetComponent<scriptMonsters>().party[0]] = geneHold;
                global.GetComponent<scriptUIHandler>().cutsceneMode = false;
                global.GetComponent<scriptUIHandler>().showPartyMonsterSelect = false;
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().Free();

                global.GetComponent<scriptEventBools>().SetValue("flagDaniaMet", true);
            break;
        }
    }

    public override void CustomUpdate() {
        // Runs only while step is 8 through 13, so it starts after geneHold is saved and stops
        // once step 14 restores the value.
        if(step > 7 && step < 14) {
            customTimer -= Time.deltaTime;
            if(customTimer < 0f) {
                gene += "?";
                // Cycles from "?" to "?????". The sixth append makes the length 6, which resets
                // the string to empty, so the pattern repeats every 6 ticks of 1 s.
                if(gene.Length > 5) {
                    gene = string.Empty;
                }
                customTimer = 1f;
            }
            // The gene and cutsceneMode are written every frame, so any other change to them
            // during these steps is overridden on the next frame.
            global.GetComponent<scriptMonsters>().gene[global.GetComponent<scriptMonsters>().party[0]] = gene;
            global.GetComponent<scriptUIHandler>().cutsceneMode = true;
        }
    }
}
