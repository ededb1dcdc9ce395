/*
 * Plays a scripted scene as a chain of numbered steps. RunStep performs the actions of step s,
 * then picks how to wait for the next one: nextTrigger "timer" with ctimer seconds, or
 * "messageComplete" for the dialogue box. The scene has four parts in order: a walk with an
 * attendant, a walk with the king on layer -1, a carriage ride on layer 0, and a roadside meeting
 * that frees the player and sets two event flags. CustomUpdate scales its motion by
 * Time.deltaTime. It hides the first carriage early on, slides the carriages during their steps,
 * cuts the long step-24 wait short and darkens the shade at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class script18CutSceneHumanismKingMeet : classCutscene {

  public GameObject attendant;
  public GameObject king;
  public GameObject carriage;
  public GameObject secondCarriage;
  public GameObject merryl;
  public GameObject tenna2;
  public GameObject mom;
  /// <summary>
  /// Destroyed outright at step 23, when the scene moves from the king's part to the carriages.
  /// </summary>
  public GameObject sceneSetup;
  /// <summary>
  /// Switched on at step 39, after which CustomUpdate scales its colour toward black on each call.
  /// </summary>
  public GameObject shade;
  /// <summary>
  /// Every entry is destroyed at step 15, so each slot must hold an object by the time that step
  /// runs.
  /// </summary>
  public GameObject[] residents;

  /// <summary>
  /// Each dialogue array holds text keys passed through KeyToText. The steps read only index 0,
  /// except dialogue19, whose index 1 is also read at step 39.
  /// </summary>
  public string[] dialogue;
  public string[] dialogue2;
  public string[] dialogue3;
  public string[] dialogue4;
  public string[] dialogue5;
  public string[] dialogue6;
  public string[] dialogue7;
  public string[] dialogue8;
  public string[] dialogue9;
  public string[] dialogue10;
  public string[] dialogue11;
  public string[] dialogue12;
  public string[] dialogue13;
  public string[] dialogue14;
  public string[] dialogue15;
  public string[] dialogue16;
  public string[] dialogue17;
  public string[] dialogue18;
  public string[] dialogue19;

  /// <summary>
  /// The switch has a case for each step from 0 to 40, and any other value falls to the empty
  /// default. Steps that only show a line wait on "messageComplete", and steps that move characters
  /// wait on a timer sized to the walk.
  /// </summary>
  public override void RunStep(int s)
  {
    switch(s)
    {
      // Opening step: freezes the player, places the camera at a fixed point and sets
      // flagMomTutorial before any dialogue is shown.
      case (0):
        player.GetComponent<scriptOWPlayer>().Halt();
        //Change the camera
        global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(new Vector3(244.5f, 234.5f, 0));
        //Set the flag
        global.GetComponent<scriptEventBools>().SetValue("flagMomTutorial",true);
        //Remove the wild Dad if it exists
        GameObject vis = GameObject.Find("npcDad4(Clone)");
        // Only the instantiated copy, found by its "(Clone)" name, is removed here. CustomUpdate
        // separately removes an object named plain "npcDad4".
        if(vis != null)
        {
          Destroy(vis.gameObject);
        }
        nextTrigger = "timer";
        ctimer = 1f;
      break;
      case (1):
        // Teleports the player to a fixed spot and starts a 3-tile walk up. The next step follows
        // after 1 second.
        player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(245.5f, 230.5f, 0));
        player.GetComponent<scriptOWPlayer>().SetSpeed(-1);
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
        nextTrigger = "timer";
        ctimer = 1f;
      break;
      case (2):
        // Steps 2 to 6 each show one line and wait for the box to close before the next step runs.
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (3):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (4):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue3[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (5):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue4[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (6):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue5[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (7):
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
        nextTrigger = "timer";
        ctimer = 0.8f;
      break;
      case (8):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue6[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (9):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue7[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (10):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue8[0]), false, "test",false);
        nextTrigger = "messageComplete";
      break;
      case (11):
        // The attendant steps 2 tiles south, the player sidesteps one tile left at step 12, and at
        // step 13 both go 5 tiles north together under a 4-second wait.
        attendant.GetComponent<scriptNPCClass>().Move(2, "south");
        nextTrigger = "timer";
        ctimer = 2f;
      break;
      case (12):
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
        nextTrigger = "timer";
        ctimer = 0.8f;
      break;
      case (13):
        attendant.GetComponent<scriptNPCClass>().Move(5, "north");
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 5);
        nextTrigger = "timer";
        ctimer = 4f;
      break;
      case (14):
        // Fades out and waits 4 seconds, so the relocation done at step 15 happens on a black
        // screen.
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        nextTrigger = "timer";
        ctimer = 4f;
      break;
      //King's section
      case (15):
        // The king's part: residents are removed, and the player and king are placed one tile
        // apart vertically. The king, the world loader and the object layer handler are all set to
        // layer -1 before the screen fades back in.
        for(int i = 0; i < residents.Length; i++)
        {
          Destroy(residents[i].gameObject);
        }
        player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(233.5f, 244.5f, 0));
        king.transform.position = new Vector3(233.5f, 243.5f, 0);
        king.GetComponent<scriptNPCClass>().layer = -1;
        global.GetComponent<scriptScreenEffects>().CameraReset();
        worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, true);
        global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
        king.SetActive(true);
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        player.GetComponent<scriptOWPlayer>().FaceDirection(1);
        king.GetComponent<scriptNPCClass>().FaceDirection(1);
        nextTrigger = "timer";
        ctimer = 1.3f;
      break;
      case (16):
        // Both move at speed 2, but the king is sent 25 tiles east against the player's 24, so he
        // ends one tile further along. Step 18 then moves him one tile north.
        player.GetComponent<scriptOWPlayer>().SetSpeed(2);
        king.GetComponent<scriptNPCClass>().SetSpeed(2f);
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 24);
        king.GetComponent<scriptNPCClass>().Move(25, "east");
        nextTrigger = "timer";
        ctimer = 1f;
      break;
      case (17):
        // This line passes true as its last argument, and the step waits on a 12-second timer
        // instead of messageComplete. Advancing therefore does not depend on the box closing.
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue9[0]), false, "test", true);
        nextTrigger = "timer";
        ctimer = 12f;
      break;
      case (18):
        nextTrigger = "timer";
        king.GetComponent<scriptNPCClass>().Move(1, "north");
        ctimer = 0.6f;
      break;
      case (19):
        nextTrigger = "timer";
        // Player and king walk 18 tiles north side by side, and the 12-second timer is what ends
        // the step.
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 18);
        king.GetComponent<scriptNPCClass>().Move(18, "north");
        ctimer = 12f;
      break;
      case (20):
        nextTrigger = "messageComplete";
        // The camera shifts one tile up while merryl turns and the king takes a further step
        // north.
        global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
        merryl.GetComponent<scriptNPCClass>().FaceDirection(2);
        king.GetComponent<scriptNPCClass>().Move(1, "north");
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue10[0]), false, "test", true);
      break;
      case (21):
        nextTrigger = "messageComplete";
        king.GetComponent<scriptNPCClass>().FaceDirection(3);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue11[0]), false, "test", true);
        merryl.GetComponent<scriptNPCClass>().Hop();
      break;
      //Screen Change
      case (22):
        // Screen change: fade out for 1 second so that step 23 rebuilds the scene on a black
        // screen.
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      case (23):
        // The carriages can stay active only because step is past 20 here. Below that value,
        // CustomUpdate switches the first carriage off on every call.
        Destroy(sceneSetup);
        carriage.SetActive(true);
        secondCarriage.SetActive(true);
        player.GetComponent<scriptOWPlayer>().JumpTo(carriage.transform.position + new Vector3(-0.091f, -0.038f, 0));
        // Parenting makes the player ride along as CustomUpdate slides the carriage. localPosition
        // is set again after parenting so the offset is measured in the carriage's own space.
        // SetPassive(true) stays on until step 35.
        player.transform.parent = carriage.transform;
        player.GetComponent<scriptOWPlayer>().FaceDirection(2);
        player.GetComponent<scriptOWPlayer>().SetPassive(true);
        player.transform.localPosition = new Vector3(-0.091f, -0.038f, 0);
        global.GetComponent<scriptScreenEffects>().CameraReset();
        worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, true);
        global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        // Camera offset (0, -1) is applied here, applied again at step 24, and cleared at step 26.
        global.GetComponent<scriptScreenEffects>().SetOffset(new Vector2(0f, -1f));
        player.GetComponent<scriptOWPlayer>().SetSpeed(-1);
        ctimer = 2f;
        nextTrigger = "timer";
      break;
      case (24):
        global.GetComponent<scriptScreenEffects>().SetOffset(new Vector2(0f, -1f));
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue12[0]), false, "test", true);
        // 50 seconds is only a ceiling. CustomUpdate drops ctimer to 0.2 once this message has
        // finished while more than 5 seconds remain.
        ctimer = 50f;
        nextTrigger = "timer";
      break;
      case (25):
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        ctimer = 2f;
        nextTrigger = "timer";
      break;
      case (26):
        global.GetComponent<scriptScreenEffects>().SetOffset(new Vector2(0f, 0f));
        // With the screen black, the player is moved from the first carriage to the second at a
        // new local offset. The view fades back in at step 27.
        player.transform.parent = secondCarriage.transform;
        player.transform.localPosition = new Vector3(-0.115f, -0.0672f, 0f);
        player.GetComponent<scriptOWPlayer>().FaceDirection(3);
        ctimer = 3f;
        nextTrigger = "timer";
      break;
      case (27):
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        ctimer = 2f;
        nextTrigger = "timer";
      break;
      case (28):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue13[0]), false, "test", true);
        // 22 seconds of riding while CustomUpdate moves the second carriage left.
        ctimer = 22f;
        nextTrigger = "timer";
      break;
      //Tenna Section
      case (29):
        // Removes the Animator component from the second carriage before tenna2 and merryl start
        // moving beside it.
        Destroy(secondCarriage.GetComponent<Animator>());
        tenna2.GetComponent<scriptNPCClass>().Move(2, "north");
        ctimer = 0.4f;
        nextTrigger = "timer";
      break;
      case (30):
        // merryl is made visible and live and drawn at sorting order 16. It is placed by
        // localPosition, so (-223.5, -232.5) is relative to its parent, not a world point.
        merryl.SetActive(true);
        merryl.GetComponent<SpriteRenderer>().enabled = true;
        merryl.GetComponent<scriptNPCClass>().SetLive(true);
        merryl.GetComponent<SpriteRenderer>().sortingOrder = 16;
        merryl.GetComponent<scriptNPCClass>().transform.localPosition = new Vector3(-223.5f, -232.5f, 0);
        tenna2.GetComponent<scriptNPCClass>().Move(2, "west");
        merryl.GetComponent<scriptNPCClass>().Move(2, "north");
        ctimer = 2.5f;
        nextTrigger = "timer";
      break;
      case (31):
        merryl.GetComponent<scriptNPCClass>().Move(1, "east");
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue14[0]), false, "test", false);
        ctimer = 0.4f;
        nextTrigger = "messageComplete";
      break;
      //Mom section
      case (32):
        merryl.GetComponent<scriptNPCClass>().FaceDirection(0);
        tenna2.GetComponent<scriptNPCClass>().FaceDirection(0);
        player.GetComponent<scriptOWPlayer>().FaceDirection(0);
        mom.SetActive(true);
        mom.GetComponent<SpriteRenderer>().enabled = true;
        mom.GetComponent<scriptNPCClass>().SetLive(true);
        // mom appears 2 tiles right of and 6 tiles above tenna2. At step 33 she walks 4 tiles
        // south while the camera rises 2.
        mom.transform.position = tenna2.transform.position + new Vector3(2, 6, 0);
        ctimer = 0.2f;
        nextTrigger = "timer";
      break;
      case (33):
        mom.GetComponent<scriptNPCClass>().Move(4, "south");
        global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue15[0]), false, "test", false);
        ctimer = 0.2f;
        nextTrigger = "messageComplete";
      break;
      case (34):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue16[0]), false, "test", false);
        merryl.GetComponent<scriptNPCClass>().FaceDirection(3);
        tenna2.GetComponent<scriptNPCClass>().FaceDirection(1);
        ctimer = 0.2f;
        nextTrigger = "messageComplete";
      break;
      case (35):
        // Ends the ride: both the passive state and the carriage parenting from steps 23 and 26
        // are undone before the player walks 3 tiles up.
        player.GetComponent<scriptOWPlayer>().SetPassive(false);
        player.transform.parent = null;
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue17[0]), false, "test", false);
        ctimer = 0.2f;
        nextTrigger = "messageComplete";
      break;
      case (36):
        player.GetComponent<scriptOWPlayer>().FaceDirection(3);
        tenna2.GetComponent<scriptNPCClass>().FaceDirection(1);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue18[0]), false, "test", false);
        ctimer = 0.2f;
        nextTrigger = "messageComplete";
      break;
      case (37):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue19[0]), false, "test", false);
        ctimer = 0.2f;
        nextTrigger = "messageComplete";
      break;
      case (38):
        player.GetComponent<scriptOWPlayer>().FaceDirection(3);
        // Setting parent to null keeps each object's world position, so the second carriage,
        // tenna2 and merryl stay where they are but no longer move with any parent.
        secondCarriage.transform.parent = null;
        tenna2.transform.parent = null;
        merryl.transform.parent = null;
        global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      case (39):
        // From this step on, CustomUpdate darkens the shade's colour on every call.
        shade.SetActive(true);
        player.GetComponent<scriptOWPlayer>().FaceDirection(2);
        // Reads the second entry of dialogue19, so that array needs at least two keys.
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue19[1]), false, "test", false);
        nextTrigger = "messageComplete";
      break;
      case (40):
        // Returns control to the player and records flagTennaMeet and flagTennaFarm as the scene's
        // outcome.
        player.GetComponent<scriptOWPlayer>().Free();
        global.GetComponent<scriptEventBools>().SetValue("flagTennaMeet", true);
        global.GetComponent<scriptEventBools>().SetValue("flagTennaFarm", true);
        ctimer = 1f;
        nextTrigger = "timer";
      break;
      default:
      break;
    }
  }

  /// <summary>
  /// Each block below checks the current step on its own, so several can act on the same call.
  /// </summary>
  public override void CustomUpdate()
  {
    // Before step 20 the first carriage is made not live and inactive on each call, which keeps it
    // hidden through the walking parts.
    if(step < 20)
    {
      carriage.GetComponent<classObject>().SetLive(false);
      carriage.SetActive(false);
    }
    //Destroy npcDad4 if it exists
    if(GameObject.Find("npcDad4"))
    {
      // Find runs a second time for the destroy. Only an object named exactly npcDad4 matches, not
      // the "(Clone)" name handled at step 0.
      Destroy(GameObject.Find("npcDad4"));
    }
    // Cuts step 24 short. Once its message has finished and more than 5 seconds remain, ctimer
    // becomes 0.2. With 30 seconds left, for example, step 25 follows 0.2 seconds later.
    if(step == 24 && global.GetComponent<scriptUIHandler>().MessageComplete() && ctimer > 5f)
    {
      ctimer = .2f;
      nextTrigger = "timer";
    }
    if(step == 24 || step == 25)
    {
      // MoveTowards aims 5 units below the current spot but is capped at 0.5 × deltaTime per call,
      // so the carriage drifts down at 0.5 units per second. At 60 frames per second that is about
      // 0.0083 per frame. The target is recomputed each call and never reached.
      Vector3 pos = carriage.transform.position;
      carriage.transform.position = Vector3.MoveTowards(pos, pos + new Vector3(0, -5,0), .5f * Time.deltaTime);
    }
    if(step == 27 || step == 28)
    {
      // Same drift during steps 27 and 28, but to the left at 0.6 units per second.
      Vector3 pos = secondCarriage.transform.position;
      secondCarriage.transform.position = Vector3.MoveTowards(pos, pos + new Vector3(-5, 0,0), .6f * Time.deltaTime);
    }
    if(step == 39)
    {
      // Each call multiplies red, green and blue by deltaTime and leaves alpha alone. At 60 frames
      // per second, a channel of 1.0 becomes about 0.017 after one call and keeps shrinking, so
      // the shade turns near black almost at once.
      Color current = shade.GetComponent<SpriteRenderer>().color;
      current.r = current.r * Time.deltaTime;
      current.g = current.g * Time.deltaTime;
      current.b = current.b * Time.deltaTime;
      shade.GetComponent<SpriteRenderer>().color = current;
    }
  }
}
