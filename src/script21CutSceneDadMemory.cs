/*
 * Shows a dream memory: the screen fades out, the player is moved near youngMau under a dream
 * visual, and two lines play. The player is then put back where they stood, and a last line ends
 * the scene. playPos links the two halves, so step 0, which saves it, must run before step 6,
 * which restores it.
 */
using UnityEngine;

//Dad's cutscene - dream previsualization!
public class script21CutSceneDadMemory : classCutscene {

  float count = 0f;
  public string[] dialogue;
  public string[] dialogue1;
  public string[] dialogue2;
  int phase = 0;

  public GameObject replacement;
  public GameObject youngTenna;
  public GameObject youngDad;
  public GameObject youngDania;
  public GameObject youngMau;

  Vector3 playPos;

  public override void RunStep(int s)
  {
    switch(s)
    {
      //Fade to black, first of all. And remember the player position
      case (0):
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        // Saved before any movement so that step 6 can return the player to this exact spot.
        playPos = player.transform.position;
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      case (1):
        //Set the DreamVisual on the screen
        global.GetComponent<scriptScreenEffects>().SetDreamVisual(true);
        // The player lands 0.5 units right of and 7 units below youngMau, and step 2 then moves
        // the camera 5 up.
        player.GetComponent<scriptOWPlayer>().JumpTo(youngMau.transform.position + new Vector3(0.5f, -7, 0f));
        // Steps 1 and 2 set ctimer without setting nextTrigger, so they rely on the "timer"
        // trigger left by step 0.
        ctimer = 0.5f;
      break;
      case (2):
        global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);
        ctimer = 2f;
      break;
      //Dialogue 1
      case (3):
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "test", false);
        nextTrigger = "messageComplete";
      break;
      case (4):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue1[0]), false, "test", false);
        nextTrigger = "messageComplete";
      break;
      case (5):
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      case(6):
        // The dream visual is switched off while the screen is still black.
        global.GetComponent<scriptScreenEffects>().SetDreamVisual(false);
        //Put the player back into place
        player.GetComponent<scriptOWPlayer>().JumpTo(playPos);
        // The camera jumps to the saved x and y, with z fixed at -10 rather than taken from
        // playPos.
        global.GetComponent<scriptScreenEffects>().CameraJump(new Vector3(playPos.x, playPos.y, -10f));
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      //Fade in
      case (7):
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      case (8):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "test", false);
        nextTrigger = "messageComplete";
      break;
      case (9):
        // Control returns and the camera is reset, and a half-second timer is the final wait.
        player.GetComponent<scriptOWPlayer>().Free();
        global.GetComponent<scriptScreenEffects>().CameraReset();
        ctimer = 0.5f;
        nextTrigger = "timer";
      break;
    }
   }

   public override void CustomUpdate()
   {

   }
}
