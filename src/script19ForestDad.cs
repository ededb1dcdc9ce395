/*
 * Runs a forest scene in which collure smiles, transforms and is fought in a tameable battle,
 * followed by a meeting with mom, dad, tenna and merryl that ends by freeing the player. RunStep
 * carries out each numbered step and sets how to wait for the next. The battle step hands waiting
 * over to CustomUpdate, which watches for the battle screen to close. CustomUpdate then checks
 * whether flag still exists. If flag is gone the scene goes on at step 10; otherwise it is reset
 * to step -1 with started cleared and collure restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class script19ForestDad : classCutscene {

  /// <summary>
  /// Instantiated at step 8 to open the battle.
  /// </summary>
  public GameObject battleScreen;
  public string moveset;
  public int lvl;
  public Sprite[] backdrop;
  /// <summary>
  /// Passed to the battle as destroyOnDefeat. After the battle, CustomUpdate continues the scene if
  /// it is null and resets the scene if it still exists.
  /// </summary>
  public GameObject flag;
  bool battle = false;
  /// <summary>
  /// Counts down in CustomUpdate and is set to 4 when the battle starts, so the battle-screen check
  /// waits 4 seconds.
  /// </summary>
  float fTimer = 0f;
  /// <summary>
  /// Three frames shown in order at steps 3 to 5.
  /// </summary>
  public Sprite[] smile;

  //Generic objects
  public string[] dialogue;
  public string[] dialogue2;
  public string[] dialogue3;
  public string[] dialogue4;
  public string[] dialogue5;
  public string[] dialogue6;
  public string[] dialogue7;
  public GameObject carriage;
  public GameObject merryl;
  public GameObject tenna;
  public GameObject mom;
  public GameObject dad;
  public GameObject collure;
  public GameObject collureTransform;
  public GameObject collureFull;
  public GameObject endDad;
  public GameObject breedingDoor;

  public override void RunStep(int s)
  {
    switch(s)
    {
      case (0):
        global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 3);
        player.GetComponent<scriptOWPlayer>().Halt();
        nextTrigger = "timer";
        ctimer = 1f;
      break;
      case (1):
        player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
        nextTrigger = "timer";
        ctimer = 0.8f;
      break;
      case (2):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, "test", false);
        nextTrigger = "messageComplete";
      break;
      //Collure Smile ;)
      case (3):
        // Steps 3 to 5 swap collure's sprite through smile[0], smile[1] and smile[2], 0.3 seconds
        // apart, and hold the last frame for 6 seconds.
        collure.GetComponent<SpriteRenderer>().sprite = smile[0];
        nextTrigger = "timer";
        ctimer = 0.3f;
      break;
      case (4):
        collure.GetComponent<SpriteRenderer>().sprite = smile[1];
        nextTrigger = "timer";
        ctimer = 0.3f;
      break;
      case (5):
        collure.GetComponent<SpriteRenderer>().sprite = smile[2];
        nextTrigger = "timer";
        ctimer = 6f;
      break;
      //Transform!
      case (6):
        // Transformation: collure is swapped for collureTransform for 1.4 seconds, then for
        // collureFull.
        collure.SetActive(false);
        collureTransform.SetActive(true);
        nextTrigger = "timer";
        ctimer = 1.4f;
      break;
      case (7):
        collureFull.SetActive(true);
        collureTransform.SetActive(false);
        nextTrigger = "timer";
        ctimer = 5f;
      break;
      //Battle sequence
      case (8):
        // Builds a 1×26 string table for the enemy. GenerateEnemy's stats fill row 0 from index 0,
        // so it must return at most 26 entries, and slot 9 is then overwritten with moveset. With
        // 12 stats, slots 0–11 are filled, slot 9 is replaced and slots 12–25 stay null.
        string[,] d;
        d = new string[1,26];
        string[] stats = global.GetComponent<scriptMonsters>().GenerateEnemy(8, lvl, string.Empty);
        for(int v = 0; v < stats.Length; v++)
        {
          d[0,v] = stats[v];
        }
        d[0,9] = moveset;
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(d);
        //Battle the wild one
        player.GetComponent<scriptOWPlayer>().SetBattleIntro(global.GetComponent<scriptNPCData>().KeyToText(dialogue7[0]));
        // The battle screen is spawned 2 units below the player, tameable, with flag as its
        // destroy-on-defeat object and the backdrop sprites.
        GameObject bat = Instantiate(battleScreen, new Vector2(player.transform.position.x, player.transform.position.y - 2f), Quaternion.identity);
        bat.GetComponent<scriptBattleTransition>().canTame = true;
        bat.GetComponent<scriptBattleTransition>().destroyOnDefeat = flag;
        bat.GetComponent<scriptBattleTransition>().backdrop = backdrop;

        // Hands control to CustomUpdate. step is set to 9 directly and nextTrigger is empty, so no
        // timer or message moves the scene on. fTimer gives the battle screen 4 seconds before its
        // absence is checked.
        battle = true;
        fTimer = 4f;
        ctimer = 4f;
        nextTrigger = "";
        step = 9;
      break;
      case (9):
        // An empty trigger keeps step 9 waiting, and only CustomUpdate moves the scene out of it.
        nextTrigger = "";
        ctimer = 3f;
      break;
      case (10):
        nextTrigger = "timer";
        ctimer = 3f;
      break;
      case (11):
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        nextTrigger = "timer";
        ctimer = 3f;
      break;
      case (12):
        //Delete the owtenna
        GameObject owt = GameObject.Find("npcTennaCarriage");
        // The carriage Tenna object is removed only if present; Find returns null when nothing has
        // that name.
        if(owt != null)
        {
          Destroy(owt);
        }
        //Darkness falls
        player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(21.5f, 13.5f, 0));
        // With the screen black, the camera is centred 1.5 units right of the player, fog is
        // turned off and layer 0 is loaded before the fade in.
        global.GetComponent<scriptScreenEffects>().CameraJump(player.transform.position + new Vector3(1.5f, 0, 0));
        global.GetComponent<scriptScreenEffects>().SetFog(false);
        worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, true);
        global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        mom.SetActive(true);
        dad.SetActive(true);
        dad.GetComponent<scriptMidGameDad>().FaceDirection(3);
        tenna.SetActive(true);
        // tenna is placed one tile left of and one tile above dad, so dad must already be active
        // at its final spot.
        tenna.transform.position = dad.transform.position + new Vector3(-1f, 1f, 0f);
        tenna.GetComponent<scriptNPCClass>().FaceDirection(2);
        global.GetComponent<scriptJukebox>().Play("Farm");
        merryl.SetActive(true);
        nextTrigger = "timer";
        ctimer = 3f;
      break;
      case (13):
        // Steps 13 to 16 and step 19 each show one line with "mom" as the third argument and wait
        // for the box to close.
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue2[0]), false, "mom", false);
        nextTrigger = "messageComplete";
        ctimer = 3f;
      break;
      case (14):
        player.GetComponent<scriptOWPlayer>().FaceDirection(1);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue3[0]), false, "mom", false);
        nextTrigger = "messageComplete";
        ctimer = 3f;
      break;
      case (15):
        dad.GetComponent<scriptMidGameDad>().FaceDirection(3);
        //Tenna's turn
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue4[0]), false, "mom", false);
        nextTrigger = "messageComplete";
        ctimer = 3f;
      break;
      case (16):
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue5[0]), false, "mom", false);
        nextTrigger = "messageComplete";
        ctimer = 3f;
      break;
      case (17):
        tenna.GetComponent<scriptNPCClass>().Move(1, "south");
        nextTrigger = "timer";
        ctimer = 0.5f;
      break;
      //Dad intervenes, kudos from him
      case (18):
        // A 0.2-second pause with no action before step 19.
        nextTrigger = "timer";
        ctimer = 0.2f;
      break;
      case (19):
        tenna.GetComponent<scriptNPCClass>().FaceDirection(3);
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue6[0]), false, "mom", false);
        nextTrigger = "messageComplete";
        ctimer = 3f;
      break;
      //Tenna Exit!
      case (20):
        // tenna leaves in two legs: 2 tiles north, then 8 tiles east one second later.
        tenna.GetComponent<scriptNPCClass>().Move(2, "north");
        nextTrigger = "timer";
        ctimer = 1f;
      break;
      case (21):
        tenna.GetComponent<scriptNPCClass>().Move(8, "east");
        nextTrigger = "timer";
        ctimer = 2f;
      break;
      case (22):
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        nextTrigger = "timer";
        ctimer = 4f;
      break;
      case (23):
        // Final clean-up while the screen is black: encounters are turned off, the scene's
        // characters and carriages are destroyed, control is returned and endDad is made live.
        player.GetComponent<scriptOWPlayer>().canEncounter = false;
        Destroy(mom);
        Destroy(merryl);
        Destroy(merryl);
        global.GetComponent<scriptScreenEffects>().CameraReset();
        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        player.GetComponent<scriptOWPlayer>().Free();
        Destroy(tenna.gameObject);
        Destroy(carriage.gameObject);
        GameObject carr = GameObject.Find("royalCarriageHor_0");
        if(carr != null)
        {
          Destroy(carr);
        }
        //Enable end dad
        endDad.GetComponent<scriptNPCClass>().SetLive(true);
        // The map HUD's pointer moves from humanism to empathy. Both lines look up the same
        // HUDMap-tagged object.
        GameObject.FindGameObjectWithTag("HUDMap").GetComponent<scriptGUIMap>().humanismPointer = false;
        GameObject.FindGameObjectWithTag("HUDMap").GetComponent<scriptGUIMap>().empathyPointer = true;

        if(breedingDoor != null)
        {
          Destroy(breedingDoor);
        }

        global.GetComponent<scriptEventBools>().SetValue("flagDadSave", true);
        //Endless dad
        global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001091"), true, string.Empty, false);

        global.GetComponent<scriptEventBools>().SetValue("flagOnlinePlay", true);
        // ReloadEvents is called only after flagDadSave and flagOnlinePlay have both been written.
        global.GetComponent<scriptObjectLayerHandler>().ReloadEvents();

        global.GetComponent<scriptMonsters>().HealTeam();
        // The follower tagged FollowMonster1 must exist here, because its component is used
        // without a null check.
        GameObject vis = GameObject.FindGameObjectWithTag("FollowMonster1");
        vis.GetComponent<scriptFollowMonster>().SetToLeadMonster();

        nextTrigger = "timer";
        ctimer = 0f;
      break;
    }
  }

  public override void CustomUpdate()
  {
    // fTimer counts down on every call regardless of step.
    fTimer -= Time.deltaTime;

    //Destroy npcDad4 if it exists
    if(GameObject.Find("npcDad4"))
    {
      Destroy(GameObject.Find("npcDad4"));
    }

    // The battle is checked only once step is 9, fTimer has run out and no BattleScreen-tagged
    // object remains. A destroyed flag compares equal to null, so its absence halts the player and
    // moves the scene to step 10.
    if(step == 9 && fTimer < 0f && GameObject.FindGameObjectWithTag("BattleScreen") == null)
    {
      if(flag == null)
      {
        player.GetComponent<scriptOWPlayer>().Halt();
        step = 10;
      }
      //Lose condition - reset cutscene
      else
      {
        // Step -1 and started false put the cutscene back to its unstarted state. collure is shown
        // untransformed again so a restart begins from its first look.
        step = -1;
        battle = false;
        started = false;
        collureFull.SetActive(false);
        collure.SetActive(true);
      }
    }
  }
}
