/*
 * Plays the final cutscene as a numbered sequence of steps, and branches into one of two endings
 * once CustomUpdate reads the flagDavidSide or flagGangsterSide event flag into bigChoice. RunStep
 * performs the actions of a single step, then sets nextTrigger either to "timer" with a ctimer
 * delay or to "messageComplete". CustomUpdate runs every frame and plays effects tied to
 * particular step values. It also watches battles, and writes step itself to move the scene past
 * the waiting steps once a battle screen is gone. StartBattle builds one of three enemy teams and
 * launches a battle transition, leaving flagHold and miscTimer for CustomUpdate to test. OnGUI
 * draws the credits once a late step sets showCredits, and both endings save, set
 * flagBeatMainQuest and reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script42Finale : classCutscene {
    /// <summary>
    /// Only entries 0 and 1 are read: each hops and speaks in steps 1 and 2 of both endings, and
    /// both walk south in step 3. The array therefore needs at least two entries.
    /// </summary>
    public GameObject[] guards;
    public GameObject bant;
    public GameObject beth;
    public GameObject mau;
    /// <summary>
    /// Used as a prefab: each use instantiates a new copy at a character's position, and the script
    /// keeps no reference to the copy.
    /// </summary>
    public GameObject surprisePopup;
    public GameObject david;
    public GameObject crumpledDavid;
    /// <summary>
    /// Scene object hidden in step 0 of the good ending and shown again later in either ending. The
    /// good ending destroys it at step 54 and the bad ending at step 118.
    /// </summary>
    public GameObject omozon;
    public GameObject disintegrate;
    public GameObject elements;
    public GameObject portal;
    public GameObject portalEyes;
    public GameObject nicole;
    public GameObject aber;
    /// <summary>
    /// Template for aberHold: step 93 of the good ending and step 70 of the bad ending instantiate
    /// it, and the steps after that drive the copy through aberHold.
    /// </summary>
    public GameObject aberHold;
    /// <summary>
    /// The live copy of aber. The good ending destroys it in step 144 and the bad ending in step
    /// 89.
    /// </summary>
    public GameObject aberMon;
    public GameObject darkWaves;
    public GameObject destruction;
    public GameObject energyPulse;
    public GameObject door;
    public Sprite spriteDoorsOpen;
    public GameObject bloodPool;
    public GameObject blood2;
    /// <summary>
    /// Activated in good step 159, then moved by CustomUpdate from step 159 to step 163 while the
    /// player is pinned beside it.
    /// </summary>
    public GameObject carriage;
    public GameObject blackLightning;
    /// <summary>
    /// bethMonster and bethMonsterDoubt are swapped by SetActive in bad steps 40, 44 and 51, so
    /// that only one of them shows at a time.
    /// </summary>
    public GameObject bethMonster;
    public GameObject bethMonsterDoubt;
    public GameObject davidCrawl;
    /// <summary>
    /// Shown in good step 10, moved upward by CustomUpdate while step is 10, and destroyed in step
    /// 11.
    /// </summary>
    public GameObject energyBlast;
    /// <summary>
    /// Takes beth's place in good step 71, after which the beth field refers to it. The bad ending
    /// destroys it in its step 0.
    /// </summary>
    public GameObject bethCrawl;
    public GameObject bethBlood;
    /// <summary>
    /// All entries are switched on in good step 8. They are destroyed together when the energy
    /// blast reaches entry 0, so entry 0 must be set.
    /// </summary>
    public GameObject[] guardBatch;

    /// <summary>
    /// Keys that scriptNPCData.KeyToText turns into message text. Indices up to 49 are read, so the
    /// array needs at least 50 entries. The bad ending also reads entries 0 and 1 for the guards'
    /// lines.
    /// </summary>
    public string[] goodDialogue;
    /// <summary>
    /// Message keys for the bad ending. Indices up to 21 are read, so the array needs at least 22
    /// entries.
    /// </summary>
    public string[] badDialogue;

    /// <summary>
    /// Enemy ids for the first battle. lvls must hold at least as many entries, because StartBattle
    /// reads lvls[i] for every monster.
    /// </summary>
    public int[] monsters;
    public int[] lvls;
    /// <summary>
    /// Optional overrides: movesets replaces column 9 and palettes replaces column 11 of a
    /// generated enemy row. An override array is used only when it is exactly as long as monsters.
    /// A null or empty entry keeps the generated value.
    /// </summary>
    public string[] movesets;
    public string[] palettes;
    /// <summary>
    /// Item names, paired by index with battleItemsQuantity, which must have at least as many
    /// entries. StartBattle(1) also reads these two arrays.
    /// </summary>
    public string[] battleItems;
    public int[] battleItemsQuantity;
    public string songToPlay;
    public GameObject battleTransition;
    public string[] battleText;
    /// <summary>
    /// Passed as the backdrop for all three battles.
    /// </summary>
    public Sprite[] battleBG;
    public Sprite tamerImg;

    /// <summary>
    /// Team for StartBattle(1) in the bad ending. lvls2 must be at least as long, and movesets2 and
    /// palettes2 follow the same length rule as movesets.
    /// </summary>
    public int[] monsters2;
    public int[] lvls2;
    public string[] movesets2;
    public string[] palettes2;
    public string[] battleItems2;
    public int[] battleItems2Quantity;
    public string songToPlay2;
    public GameObject battleTransition2;
    public string[] battleText2;
    public Sprite tamerImg2;

    /// <summary>
    /// Team for StartBattle(2), started in bad step 66. battleItems3 and battleItems3Quantity
    /// supply this battle's items.
    /// </summary>
    public int[] monsters3;
    public int[] lvls3;
    public string[] movesets3;
    public string[] palettes3;
    public string[] battleItems3;
    public int[] battleItems3Quantity;
    public string songToPlay3;
    public GameObject battleTransition3;
    public string[] battleText3;
    public Sprite tamerImg3;

    /// <summary>
    /// Counted down by Time.deltaTime every frame in CustomUpdate and reused as several gates. It
    /// sets the delay before bigChoice is read and the five-second wait after each battle starts.
    /// It also times the energy blast's launch in good step 10 and the portalEyes toggling at good
    /// step 111.
    /// </summary>
    public float miscTimer;

    /// <summary>
    /// Empty GameObject that StartBattle creates and hands to the battle transition as
    /// destroyOnDefeat. Once the battle screen is gone, CustomUpdate goes on with the scene when
    /// this reference compares equal to null, and spawns the sensor otherwise.
    /// </summary>
    public GameObject flagHold;
    /// <summary>
    /// Prefab spawned at (9, 254) when a battle check finds flagHold still present.
    /// </summary>
    public GameObject sensor;

    // 0 == Glebelieve; 1 == NOT Glebelieve
    public int bigChoice = -1;

    // 0 == none, 1 == battle 1, etc.
    public int hadBattle = -1;
    /// <summary>
    /// Text key resolved in step 0 of either ending. The resulting text is split on "|" into
    /// credits.
    /// </summary>
    public string creditsKey;
    /// <summary>
    /// OnGUI reads entries 0, 1, 2 and 4, so the split text needs at least five parts. Entry 3 is
    /// not drawn; fixed "-" labels sit between the groups.
    /// </summary>
    string[] credits;
    /// <summary>
    /// Fraction of the screen height added to the y of every credits label, so it moves the whole
    /// block together.
    /// </summary>
    public float creditsOffset;

    GUISkin chosenStyle;

    /// <summary>
    /// Set only by good step 163 and bad step 125. Nothing in this script clears it before the
    /// scene reloads.
    /// </summary>
    bool showCredits = false;

    /// <summary>
    /// Holds the spawned sensor. All three battle checks spawn a sensor only while this compares
    /// equal to null, so a sensor that still exists blocks another spawn.
    /// </summary>
    GameObject sensorHoldA;
    GameObject sensorHoldB;

    /// <summary>
    /// Draws the credits on every GUI event once showCredits is set. Each label is placed by
    /// fractions of the screen, so the layout scales with resolution. For example, with
    /// creditsOffset 0.1 on a screen 1080 pixels high, credits[0] starts at y 108 and credits[1] at
    /// (0.18 + 0.1) × 1080 ≈ 302. chosenStyle must already be set; step 0 of either ending sets it
    /// together with credits.
    /// </summary>
    public void OnGUI() {
        if (showCredits) {
            if (credits != null && credits.Length > 0) {
                // Centres the label text of the skin read from scriptUIHandler before that skin
                // becomes GUI.skin for these labels.
                chosenStyle.label.alignment = TextAnchor.MiddleCenter;
                GUI.skin = chosenStyle;
                GUI.Label(new Rect(Screen.width * 0.32f, Screen.height * creditsOffset, Screen.width * 0.38f, Screen.height * 0.2f), credits[0]);
                GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * (0.18f + creditsOffset), Screen.width * 0.3f, Screen.height * 0.2f), credits[1]);
                GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * (0.32f + creditsOffset), Screen.width * 0.3f, Screen.height * 0.2f), credits[2]);
                GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * (0.39f + creditsOffset), Screen.width * 0.3f, Screen.height * 0.2f), "-");
                GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * (0.54f + creditsOffset), Screen.width * 0.3f, Screen.height * 0.2f), credits[4]);
                GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * (0.64f + creditsOffset), Screen.width * 0.3f, Screen.height * 0.2f), "-");
            }
        }
    }

    /// <summary>
    /// Runs the actions of step s for the ending chosen in bigChoice. While bigChoice is still -1,
    /// neither branch matches and nothing happens. Inside a branch the if blocks are independent,
    /// so only the block whose number equals s runs. Battle steps also write step directly, jumping
    /// to a waiting step that only CustomUpdate moves on from.
    /// </summary>
    public override void RunStep(int s) {
        // The Glebelieve path
        if (bigChoice == 0) {
        
            if (s == 0) {
                // The credits text and skin are loaded at the very start, so OnGUI has both when
                // showCredits turns on near the end. StringSplitOptions.None keeps empty pieces,
                // so "A||C" gives three entries with an empty middle one.
                credits = this.@global.GetComponent<scriptNPCData>().KeyToText(creditsKey).Split(new string[] { "|" }, System.StringSplitOptions.None);
                chosenStyle = this.@global.GetComponent<scriptUIHandler>().chosenStyle;

                mau.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                nicole.GetComponent<scriptNPCClass>().SetAnim("Aux1");

                this.@global.GetComponent<scriptJukebox>().Play("Cave");
                player.GetComponent<scriptOWPlayer>().Halt();
                // omozon and crumpledDavid are hidden here and reactivated by steps 48 and 158.
                omozon.SetActive(false);
                crumpledDavid.SetActive(false);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 3);
                
                // Each step ends by choosing nextTrigger: "timer" with a ctimer length in seconds
                // (two here), or "messageComplete" in steps that call ShowMessage.
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 1) {
                guards[0].GetComponent<scriptNPCClass>().Hop();
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[0]), false);
                nextTrigger = "messageComplete";
                ctimer = 2f;
            }
            if (s == 2) {
                guards[1].GetComponent<scriptNPCClass>().Hop();
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[1]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 3) {
                guards[1].GetComponent<scriptNPCClass>().Move(8, "south");
                guards[0].GetComponent<scriptNPCClass>().Move(8, "south");
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 4) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 1);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 4);
                nextTrigger = "timer";
                ctimer = 2.2f;
            }
            if (s == 5) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
                nextTrigger = "timer";
                ctimer = 1.2f;
            }
            if (s == 6) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 7) {
                // An active object tagged FollowMonster1 must exist here. FindGameObjectWithTag
                // returns null when none is found, and SetActive would then throw.
                GameObject.FindGameObjectWithTag("FollowMonster1").SetActive(false);
                // The jump to a fixed spot happens while the screen is black from step 6, and the
                // camera is reset after it.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(27.5f, 244.5f, 0));
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 1.2f;   
            }
            if (s == 8) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(0);
                // Every guardBatch entry is switched on before the fade-in; CustomUpdate destroys
                // them all once the energy blast reaches them.
                for (int i = 0; i < guardBatch.Length; i++) {
                    guardBatch[i].SetActive(true);
                }
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 1.2f;
            }
            if (s == 9) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 7);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 10) {
                // Step 10 sets miscTimer to 3, and CustomUpdate starts moving the blast once
                // miscTimer is below 1.5, about 1.5 seconds into this three-second step.
                // nextTrigger is not set here, so the "timer" value from step 9 still applies.
                energyBlast.SetActive(true);
                energyBlast.transform.localPosition = new Vector3(0f, 0.22f, 0);
                miscTimer = 3f;
                ctimer = 3f;
            }
            if (s == 11) {
                // Destroying the blast here coincides with step leaving 10, so CustomUpdate's
                // blast block stops running.
                Destroy(energyBlast.gameObject);
                bant.GetComponent<scriptNPCClassBant>().Move(16, "north");
                bant.GetComponent<scriptNPCClassBant>().SetAnim("walkUp");
                nextTrigger = "timer";
                ctimer = 2.7f;
            }
            if (s == 12) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(6);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 7);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 13) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 14);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 15) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 16) {
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                bant.GetComponent<scriptNPCClassBant>().FaceDirection(1);
                // Order matters. mau is raised one unit, beth is detached from her parent and
                // placed one unit left of mau, and then mau is parented to beth at a small local
                // offset. For mau at (10, 5), beth ends at (9, 6), and mau sits at beth's position
                // plus (0.101, 0.03) in beth's local space. From then on mau moves with beth until
                // step 28 unparents it.
                mau.transform.position += new Vector3(0, 1, 0);
                beth.transform.parent = null;
                beth.transform.position = mau.transform.position + Vector3.left;
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux3");
                bant.transform.localPosition = new Vector3(11.172f, 8.47f, 0);
                bant.GetComponent<scriptNPCClassBant>().FaceDirection(0);
            
                mau.transform.parent = beth.transform;
                mau.transform.localPosition = new Vector3(0.101f, 0.03f, 0);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 17) {
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 18) {
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux3");
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1f,1f,0f), 3);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 20) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[2]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 21) {
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 22) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[3]), false);
                // The player is jumped to 0.1 units left of and six units below beth while the
                // message shows.
                player.GetComponent<scriptOWPlayer>().JumpTo(beth.transform.position - new Vector3(0.1f, 6, 0));
                nextTrigger = "messageComplete";
            }
            if (s == 23) {
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 24) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[4]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 25) {
                ctimer = 0.1f;
                nextTrigger = "timer";
            }
            if (s == 26) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 5);
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 27) {
                Instantiate(surprisePopup, beth.transform.position, Quaternion.identity);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 28) {
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(2);
                // Undoes the parenting from step 16: mau is detached and set one unit right of
                // beth, so it no longer follows her.
                mau.transform.parent = null;
                mau.transform.position = beth.transform.position + Vector3.right;
                mau.GetComponent<scriptNPCClass>().FaceDirection(2);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 29) {
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("faceDown");
                ctimer = 0.2f;
                nextTrigger = "timer";
            }
            if (s == 30) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[5]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 31) {
                beth.GetComponent<scriptNPCClass>().Move(1, "south");
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux2");
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 32) {
                player.GetComponent<scriptOWPlayer>().FloatTo(Vector3.down + Vector3.down, true);
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 33) {
                ctimer = 1f;
                nextTrigger = "timer";
            }

            if (s == 34) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("faceDown");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 35) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[6]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 36) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                beth.GetComponent<scriptNPCClass>().Move(1, "south");
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux4");
                // A small downward jump of 0.086 units from the player's current position.
                player.GetComponent<scriptOWPlayer>().JumpTo(player.transform.position + new Vector3(0f, -0.086f, 0));
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 37) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[7]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 38) {
                ctimer = 2f;
                nextTrigger = "timer";
            }

            if (s == 39) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[8]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 40) {
                Instantiate(surprisePopup, beth.transform.position, Quaternion.identity);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }

            if (s == 41) {
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(3);
                // The player is first jumped onto beth's position, then FloatTo is called with
                // (-8, 0, 0).
                player.GetComponent<scriptOWPlayer>().JumpTo(beth.transform.position);
            
                player.GetComponent<scriptOWPlayer>().FloatTo(new Vector3(-8, 0, 0), true);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }

            if (s == 42) {
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(2);
                // david is activated, made live and placed six units below beth, ready to move
                // north in step 43.
                david.SetActive(true);
                david.GetComponent<scriptNPCClass>().SetLive(true);
                david.transform.position = beth.transform.position - new Vector3(0, 6, 0);
                ctimer = 0.2f;
                nextTrigger = "timer";
            }
            if (s == 43) {
                david.GetComponent<scriptNPCClass>().SetSpeed(6);
                david.GetComponent<scriptNPCClass>().Move(5, "north");
                ctimer = 1.6f;
                nextTrigger = "timer";
            }
            if (s == 44) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux3");
                // After the walk, david is snapped to 0.08 units below beth, so his final spot is
                // fixed relative to her whatever position the move ended at.
                david.transform.position = beth.transform.position + new Vector3(0f, -0.08f, 0);

                ctimer = 1f;
                nextTrigger = "timer";
            }

            if (s == 45) {
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(3);
                david.GetComponent<scriptNPCClass>().Float(6, "west");
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 46) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 3);
                ctimer = 2f;
                nextTrigger = "timer";
            }

            if (s == 47) {
                david.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 48) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1f,-1f,0), 3);
                // omozon is reactivated, made live and placed six units below beth before it moves
                // north in step 49.
                omozon.SetActive(true);
                omozon.transform.position = beth.transform.position + new Vector3(0, -6, 0);
                omozon.GetComponent<scriptNPCClass>().SetLive(true);
                omozon.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 49) {
                beth.GetComponent<scriptNPCClass>().FaceDirection(2);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 3);
                omozon.GetComponent<scriptNPCClass>().Move(5, "north");
                omozon.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 50) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux3");

                omozon.GetComponent<scriptNPCClass>().SetAnim("faceUp");
                // omozon is nudged 0.4 units up and starts Struggle(1f). While step is 53 or 54,
                // CustomUpdate darkens its colour every frame.
                omozon.transform.position += new Vector3(0, 0.4f, 0);
                david.GetComponent<scriptNPCClass>().FaceDirection(1);
                omozon.GetComponent<scriptNPCClass>().Struggle(1f);
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 51) {
            }
            if (s == 52) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[10]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 53) {
                omozon.GetComponent<scriptNPCClass>().Struggle(0.8f);
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 54) {
                // The disintegrate effect is spawned at omozon's position, then omozon is
                // destroyed. CustomUpdate's fade keeps running during step 54 and skips the
                // destroyed object through its null test.
                Instantiate(disintegrate, omozon.transform.position, Quaternion.identity);
                Destroy(omozon);
                ctimer = 5f;
                nextTrigger = "timer";
            }
            if (s == 55) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 3);
                ctimer = 1.5f;
                nextTrigger = "timer";
            }
            if (s == 56) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[11]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 57) {
                david.GetComponent<scriptNPCClass>().SetAnim("Aux2");
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 58) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[12]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 59) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
                beth.GetComponent<scriptNPCClassBeth>().SetSpeed(2);
            
                beth.GetComponent<scriptNPCClassBeth>().Move(5, "west");
                ctimer = 4f;
                nextTrigger = "timer";
            }

            if (s == 60) {
                beth.GetComponent<scriptNPCClassBeth>().SetAnim("Aux5");
                // david is placed 0.15 units left of beth after her five-unit walk west at speed
                // 2.
                david.transform.position = beth.transform.position + new Vector3(-0.15f, 0, 0);
                ctimer = 1f;
                nextTrigger = "timer";
            }

            if (s == 61) {
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(0);
                david.GetComponent<scriptNPCClass>().SetSpeed(6);
                david.GetComponent<scriptNPCClass>().Float(5, "north");
                ctimer = 2f;
                nextTrigger = "timer";
            }

            if (s == 62) {
                ctimer = 0.5f;
                nextTrigger = "timer";
            }

            if (s == 63) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[13]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 64) {
                // davidCrawl replaces david: it is set to a fixed local position, david is
                // destroyed, and the crawling version is activated and made live.
                davidCrawl.transform.localPosition = new Vector3(8.17f, 18.24f, 0f);
                Destroy(david.gameObject);
                davidCrawl.SetActive(true);
                mau.GetComponent<scriptNPCClass>().FaceDirection(3);
                davidCrawl.GetComponent<scriptNPCClass>().SetLive(true);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[14]), false);

                nextTrigger = "messageComplete";
            }

            if (s == 65) {
                ctimer = 0.2f;
                nextTrigger = "timer";
            }

            if (s == 66) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 1);
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                beth.GetComponent<scriptNPCClassBeth>().FaceDirection(3);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[15]), false);

                nextTrigger = "messageComplete";
            }

            if (s == 67) {
                ctimer = 0.5f;
                nextTrigger = "timer";
            }

            if (s == 68) {
                // Starts the first battle and sets step to 69 directly, so the cutscene waits
                // there. nextTrigger is cleared and miscTimer set to 5, so CustomUpdate's step-69
                // check cannot pass in the first five seconds, before a BattleScreen object may
                // exist. After that, CustomUpdate moves to step 71 or spawns the sensor, depending
                // on flagHold.
                StartBattle(0);
                nextTrigger = "";

                miscTimer = 5;
                step = 69;

            }

            // awaiting bold flags or battles
            if (s == 69) {
            }

            // part of the battle section
            if (s == 70) {
            }

            // bold flag 1
            if (s == 71) {
                // bant ends up five units left of and two above the player, facing direction 1.
                bant.transform.localPosition = new Vector3(6, 16, 0);
                bant.transform.position = player.transform.position + new Vector3(-5, 2, 0);
                bant.GetComponent<scriptNPCClassBant>().FaceDirection(1);

                // bethCrawl takes beth's position, beth is destroyed and the beth field is
                // switched to bethCrawl. Every later step that uses beth, such as 76 and 84,
                // therefore acts on the crawling version.
                bethCrawl.transform.position = beth.transform.position;
                bethCrawl.SetActive(true);
                bethCrawl.GetComponent<scriptNPCClassBeth>().SetLive(true);

                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 1);
                Destroy(beth.gameObject);
                beth = bethCrawl;

                // A ctimer of 0.01 gives an almost immediate timer to the next step.
                ctimer = 0.01f;
                nextTrigger = "timer";
            }

            if (s == 74) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[16]), false);

                nextTrigger = "messageComplete";
            }

            if (s == 75) {
                beth.GetComponent<scriptNPCClassBeth>().SetSpeed(2f);

                ctimer = 4f;
                nextTrigger = "timer";
            }

            if (s == 76) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);
                beth.GetComponent<scriptNPCClassBeth>().Move(4, "north");

                ctimer = 4f;
                nextTrigger = "timer";
            }

            if (s == 77) {
                elements.SetActive(true);
                ctimer = 4f;
                nextTrigger = "timer";
            }

            if (s == 78) {
                // elements, shown in step 77, is destroyed. The portal and darkWaves appear
                // together; darkWaves stays until step 103 and the portal until step 112.
                Destroy(elements.gameObject);
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f, 3f);
                portal.SetActive(true);

                darkWaves.SetActive(true);
                ctimer = 5f;
                nextTrigger = "timer";
            }
            if (s == 79) {
                // portalEyes is hidden here and switched on again by CustomUpdate while step is
                // 111.
                portalEyes.SetActive(false);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[18]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 80) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1f,-1f,0f), 2);
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 81) {
                Instantiate(surprisePopup, nicole.transform.position, Quaternion.identity);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 82) {
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 0.8f);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[19]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 83) {
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 0.8f);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[20]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 84) {
                mau.GetComponent<scriptNPCClass>().FaceDirection(3);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1f,-1f,0), 2);
                // The player is jumped to six units below beth, which at this point is bethCrawl.
                player.GetComponent<scriptOWPlayer>().JumpTo(beth.transform.position - new Vector3(0f,6f,0f));

                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[21]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 85) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1f,-1f,0), 3);
                ctimer = 3f;
                nextTrigger = "timer";
            }
                    
            // Steps 86 to 91 alternate WalkTo upward at speed 1 with FloatTo downward, each
            // lasting half a second. Step 91 waits two seconds before step 92 raises the speed to
            // 8.
            if (s == 86) {
                destruction.SetActive(true);
                player.GetComponent<scriptOWPlayer>().SetSpeed(1);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 87) {
                player.GetComponent<scriptOWPlayer>().FloatTo(player.transform.position + Vector3.down, true);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 88) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(1);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 89) {
                player.GetComponent<scriptOWPlayer>().FloatTo(Vector3.down, true);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 90) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(1);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 91) {
                player.GetComponent<scriptOWPlayer>().FloatTo(Vector3.down, true);
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 92) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(8);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 4);

                player.GetComponent<scriptOWPlayer>().FloatTo(new Vector3(0, -6, 0), true);
                ctimer = 3f;
                nextTrigger = "timer";
            }
            if (s == 93) {
                player.GetComponent<scriptOWPlayer>().SetAnim("struckDown");
                // aberHold receives the copy of aber, spawned one unit right of and three below
                // the player. Steps 94 to 143 move this copy, and step 144 destroys it.
                aberHold = Instantiate(aber, player.transform.position + new Vector3(1f, -3f, 0), Quaternion.identity);
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 94) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
                aberHold.GetComponent<scriptNPCClass>().Move(3, "north");
                ctimer = 4f;
                nextTrigger = "timer";
            }

            if (s == 95) {
                aberHold.GetComponent<scriptNPCClass>().FaceDirection(3);
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 96) {
                aberHold.GetComponent<scriptNPCClass>().Move(1, "north");
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 97) {
                aberHold.GetComponent<scriptNPCClass>().Move(1, "west");
                ctimer = 0.8f;
                nextTrigger = "timer";
            }
            if (s == 98) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 4);
                aberHold.GetComponent<scriptNPCClass>().SetSpeed(2);
                aberHold.GetComponent<scriptNPCClass>().Move(4, "north");
                ctimer = 9f;
                nextTrigger = "timer";
            }
            if (s == 99) {
                aberHold.GetComponent<scriptNPCClass>().Float(1, "south");
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 100) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 3);
                aberHold.GetComponent<scriptNPCClass>().Move(5, "north");
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 101) {
                aberHold.GetComponent<scriptNPCClass>().Float(1, "south");
                mau.GetComponent<scriptNPCClass>().FaceDirection(3);
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 102) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 3);
                aberHold.GetComponent<scriptNPCClass>().Move(1, "north");
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 103) {
                // bant is moved six units left of bethCrawl, and aberMon is shown at a fixed local
                // position. darkWaves is destroyed and both blood effects appear.
                bant.transform.position = bethCrawl.transform.position + new Vector3(-6, 0, 0);  
                aberMon.transform.localPosition = new Vector3(11.11f, 3.06f, 0);
                aberMon.SetActive(true);
                aberHold.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                Destroy(darkWaves.gameObject);
                bethBlood.SetActive(true);
                bloodPool.SetActive(true);
                
                ctimer = 2f;
                nextTrigger = "timer";
            }
            if (s == 104) {
                aberHold.GetComponent<scriptNPCClass>().SetAnim("faceUp");
                player.GetComponent<scriptOWPlayer>().Halt();
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 4);
                ctimer = 8f;
                nextTrigger = "timer";
            }
            if (s == 105) {
                mau.GetComponent<scriptNPCClass>().FaceDirection(3);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(0.5f,-1f,0f), 3);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 106) {
                Instantiate(surprisePopup, mau.transform.position, Quaternion.identity);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 107) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[22]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 108) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1f,-0.5f,0), 1);
                aberHold.GetComponent<scriptNPCClass>().Move(1, "north");
                ctimer = 1f;
                nextTrigger = "timer";
            }

            if (s == 109) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[23]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 110) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
                ctimer = 1.2f;
                nextTrigger = "timer";
            }
            if (s == 111) {
                ctimer = 1.2f;
                nextTrigger = "timer";
            }
            if (s == 112) {
                // The portal goes one step after step 111, so CustomUpdate's portalEyes toggling
                // has already stopped.
                Destroy(portal.gameObject);
                ctimer = 1.2f;
                nextTrigger = "timer";
            }
            if (s == 113) {
                ctimer = 0.2f;
                nextTrigger = "timer";
            }
            if (s == 114) {

                // bant runs east. bethCrawl is destroyed one step later, and bant itself at step
                // 117 after a five-second pause.
                bant.GetComponent<scriptNPCClassBant>().Run(50f, "east");
                ctimer = 1.2f;
                nextTrigger = "timer";
            }
            if (s == 115) {
                bant.GetComponent<scriptNPCClassBant>().SetAnim("Aux1");
                Destroy(bethCrawl.gameObject);
                ctimer = 0.2f;
                nextTrigger = "timer";
            }
            if (s == 116) {
                ctimer = 5f;
                nextTrigger = "timer";
            }
            if (s == 117) {
                Destroy(bant.gameObject);
                ctimer = 0.2f;
                nextTrigger = "timer";
            }
            if (s == 118) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 3);
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 119) {
                mau.GetComponent<scriptNPCClass>().Move(1, "west");
                nicole.GetComponent<scriptNPCClass>().Move(1, "west");
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 120) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(1,1,0), 2);
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 121) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[24]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 122) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 4);
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 123) {
                player.GetComponent<scriptOWPlayer>().JumpTo(aberHold.transform.position + new Vector3(-2, -2, 0));
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[25]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 124) {
                aberHold.GetComponent<scriptNPCClass>().Move(1, "west");
            
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 125) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[26]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 126) {
                ctimer = 4f;
                nextTrigger = "timer";
            }
            if (s == 127) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[27]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 128) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[28]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 129) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[29]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 130) {
                aberHold.GetComponent<scriptNPCClass>().Move(1, "south");
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 131) {
                mau.GetComponent<scriptNPCClass>().Move(1, "south");
                nicole.GetComponent<scriptNPCClass>().Move(1, "south");
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 132) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
                aber.GetComponent<scriptNPCClass>().FaceDirection(0);
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 133) {
                ctimer = 0.1f;
                nextTrigger = "timer";
            }
            if (s == 134) {
                aberHold.GetComponent<scriptNPCClass>().Move(1, "south");
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 135) {
                nicole.GetComponent<scriptNPCClass>().FaceDirection(2);
                mau.GetComponent<scriptNPCClass>().Move(1, "west");
                ctimer = 0.5f;
                nextTrigger = "timer";
            }
            if (s == 136) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[30]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 137) {
                aberHold.GetComponent<scriptNPCClass>().FaceDirection(1);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[31]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 138) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[32]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 139) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[33]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 140) {
                Instantiate(surprisePopup, mau.transform.position, Quaternion.identity);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[34]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 141) {
                aberHold.GetComponent<scriptNPCClass>().FaceDirection(2);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[35]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 142) {
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 143) {
                aberHold.GetComponent<scriptNPCClass>().Move(5, "south");
                ctimer = 3f;
                nextTrigger = "timer";
            }
            if (s == 144) {
                // aberHold is destroyed after its five-unit walk south; mau and nicole then step
                // west.
                Destroy(aberHold.gameObject);
                mau.GetComponent<scriptNPCClass>().Move(1, "west");
                nicole.GetComponent<scriptNPCClass>().Move(2, "west");
                ctimer = 0.3f;
                nextTrigger = "timer";
            }
            if (s == 145) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[36]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 147) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[37]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 148) {
                davidCrawl.GetComponent<scriptNPCClass>().SetSpeed(2);
                davidCrawl.GetComponent<scriptNPCClass>().Move(2, "south");
                nextTrigger = "timer";
                ctimer = 0.8f;
            }
            if (s == 149) {
                mau.GetComponent<scriptNPCClass>().Move(1, "west");
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[38]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 150) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[39]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 151) {
                // mau and nicole walk 19 units south, and step 152 destroys both one second later.
                mau.GetComponent<scriptNPCClass>().Move(19, "south");
                nicole.GetComponent<scriptNPCClass>().Move(19, "south");
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 152) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 1);
                Destroy(mau.gameObject);
                Destroy(nicole.gameObject);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 153) {
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 154) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[40]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 155) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[41]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 156) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[42]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 157) {
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 158) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // Under the black screen, crumpledDavid is shown and parented to the player at
                // (0.2, 0), with its SpriteRenderer enabled. It moves with the player, and so with
                // the carriage.
                crumpledDavid.SetActive(true);
                crumpledDavid.transform.parent = player.transform;
                crumpledDavid.transform.localPosition = new Vector3(0.2f,0,0f);
                crumpledDavid.GetComponent<SpriteRenderer>().enabled = true;
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 159) {
                // Layer 0 is set on the player, the world loader and the object layer handler in
                // the same step. The player is made passive and the carriage activated. From step
                // 159 to 163, CustomUpdate moves the carriage down and pins the player to it.
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                this.@global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                carriage.SetActive(true);
                player.GetComponent<scriptOWPlayer>().SetPassive(true);
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 160) {
                ctimer = 2f;
                nextTrigger = "timer";
            }

            if (s == 161) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[43]), false, "", true);
                nextTrigger = "messageComplete";
            }

            if (s == 162) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 163) {
                // Credits come up while the screen is black from step 162.
                showCredits = true;
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 164) {
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                // The player is moved to a fixed spot, and the world and object layers switch to
                // -1. Step 164 is outside CustomUpdate's carriage range (159 to 163), so the
                // player is no longer pinned.
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f, 40.5f, 0));
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                this.@global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 165) {
                // Saves through scriptSaveFileHandler three seconds after the fade-in, before the
                // closing messages.
                this.@global.GetComponent<scriptSaveFileHandler>().Save();
                ctimer = 3f;
                nextTrigger = "timer";
            }

            if (s == 166) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[47]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 167) {
                ctimer = 2f;
                nextTrigger = "timer";
            }

            if (s == 168) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[48]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 169) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[49]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 170) {
                // End the game here
                this.@global.GetComponent<scriptEventBools>().SetValue("flagBeatMainQuest", true);
                // Reloads the active scene by build index in Single mode. This replaces the
                // current scene's objects, including this one, and ends the cutscene.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
            }
        }

        // The NOT Glebelieve path
        if (bigChoice == 1) {

            if (s == 0) {
                // Same credits and skin setup as good step 0, since OnGUI needs both at the end of
                // this ending too.
                credits = this.@global.GetComponent<scriptNPCData>().KeyToText(creditsKey).Split(new string[] { "|" }, System.StringSplitOptions.None); ;
                chosenStyle = this.@global.GetComponent<scriptUIHandler>().chosenStyle;
                player.GetComponent<scriptOWPlayer>().Halt();
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 2);
                // This ending never uses bethCrawl; it works with bethMonster and bethMonsterDoubt
                // instead.
                Destroy(bethCrawl);
                ctimer = 1f;
                nextTrigger = "timer";
            }
            if (s == 1) {
                guards[0].GetComponent<scriptNPCClass>().Hop();
                // The guards reuse goodDialogue entries 0 and 1, so goodDialogue must be filled
                // for this ending as well.
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[0]), false);
                nextTrigger = "messageComplete";
                ctimer = 2f;
            }
            if (s == 2) {
                guards[1].GetComponent<scriptNPCClass>().Hop();
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[1]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 3) {
                guards[1].GetComponent<scriptNPCClass>().Move(8, "south");
                guards[0].GetComponent<scriptNPCClass>().Move(8, "south");
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 4) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 2);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 4);
                nextTrigger = "timer";
                ctimer = 1.2f;
            }
            if (s == 5) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 6) {
                david.SetActive(true);
                david.GetComponent<scriptNPCClass>().SetLive(true);
                // david is activated, made live and placed five units above the player, who turns
                // to face direction 0.
                david.transform.position = player.transform.position + new Vector3(0, 5, 0);
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 7) {
                this.@global.GetComponent<scriptJukebox>().Play("DavidTheme");
                david.GetComponent<scriptNPCClass>().Move(3, "south");
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[0]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 8) {
                omozon.SetActive(true);
                omozon.GetComponent<scriptNPCClass>().SetLive(true);
                // omozon appears six units above david, and in step 9 walks seven units south.
                omozon.transform.position = david.transform.position + new Vector3(0, 6, 0);
                david.GetComponent<scriptNPCClass>().SetAnim("Aux2");
                nextTrigger = "timer";
                ctimer = 0.8f;
            }
            if (s == 9) {
                omozon.GetComponent<scriptNPCClass>().Move(7, "south");
                nextTrigger = "timer";
                ctimer = 2.8f;
            }
            if (s == 10) {
                omozon.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                player.GetComponent<scriptOWPlayer>().FloatTo(Vector3.down, false);
                nextTrigger = "timer";
                ctimer = 5f;
            }

            if (s == 11) {
                // Starts the second battle and sets step to 12. CustomUpdate waits at least five
                // seconds of miscTimer, then for the BattleScreen object to be gone, before moving
                // to step 14, or to step 13 with a sensor.
                StartBattle(1);
                nextTrigger = "";

                step = 12;
                miscTimer = 5;

                ctimer = 0.8f;
            }

            // awaiting bold flag
            if (s == 12) {
            }

            if (s == 13) {
            }

            if (s == 14) {
                nextTrigger = "timer";
                this.@global.GetComponent<scriptScreenEffects>().CameraSticky();
                ctimer = 0.8f;
            }

            if (s == 15) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[0]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 16) {
                david.GetComponent<scriptNPCClass>().Move(1, "south");
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
                nextTrigger = "timer";
                ctimer = 0.8f;
            }
            if (s == 17) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                david.GetComponent<scriptNPCClass>().Move(10, "south");
                omozon.GetComponent<scriptNPCClass>().Move(10, "south");
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 18) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(5);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 19) {
                // As in good step 7, an active object tagged FollowMonster1 must exist here, or
                // this line throws.
                GameObject.FindGameObjectWithTag("FollowMonster1").SetActive(false);
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 20) {
                // Under the black screen, david is destroyed and the player is jumped to a fixed
                // spot, with beth two units above. The music changes before the fade-in.
                Destroy(david);
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(34.5f, 258.5f, 0));
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                beth.transform.position = player.transform.position + Vector3.up + Vector3.up;
                
                this.@global.GetComponent<scriptJukebox>().Play("BethTheme");
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                crumpledDavid.SetActive(true);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 21) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 6);
                beth.GetComponent<scriptNPCClass>().Move(3, "north");
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 30) {
                elements.SetActive(true);
                nextTrigger = "timer";
                ctimer = 5f;
            }
            if (s == 31) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[1]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 32) {
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f, 2f);
                portal.SetActive(true);
                elements.SetActive(false);
                nextTrigger = "timer";
                ctimer = 5f;
            }
            if (s == 33) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[2]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 34) {
                portalEyes.SetActive(false);
                nextTrigger = "timer";
                ctimer = 5f;
            }

            if (s == 35) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[3]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 36) {
                nextTrigger = "timer";
                ctimer = 1f;
            }

            if (s == 37) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[4]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 38) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 1);
                Instantiate(blackLightning, beth.transform.position, Quaternion.identity);
                nextTrigger = "timer";
                ctimer = 0.8f;
            }
            if (s == 39) {
                // bethMonster takes beth's position before beth is destroyed.
                bethMonster.transform.position = beth.transform.position;
                bethMonster.SetActive(true);
                Destroy(beth.gameObject);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[5]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 40) {
                // bethMonsterDoubt replaces bethMonster at the same position. Steps 44 and 51 swap
                // them back.
                bethMonsterDoubt.transform.position = bethMonster.transform.position;
                bethMonsterDoubt.SetActive(true);
                bethMonster.SetActive(false);
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 42) {
                nextTrigger = "timer";
                ctimer = 4f;
            }

            if (s == 43) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[6]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 44) {
                bethMonster.SetActive(true);
                bethMonsterDoubt.SetActive(false);
                nextTrigger = "timer";
                ctimer = 1f;
            }

            if (s == 50) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[7]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 51) {
                bethMonster.SetActive(true);
                bethMonsterDoubt.SetActive(false);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[8]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 52) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 4);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 53) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[9]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 54) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[10]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 55) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[11]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 56) {
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.8f, 2f);
                // Black lightning is spawned on the player with a screen shake, and the player's
                // outfit and facing animation are changed in the same step.
                Instantiate(blackLightning, player.transform.position, Quaternion.identity);
                player.GetComponent<scriptOWPlayer>().ChangeOutfit(99, -1);
                player.GetComponent<scriptOWPlayer>().SetAnim("faceUp");
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 60) {
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 61) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 62) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[12]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 63) {
                nextTrigger = "timer";
                ctimer = 0.5f;
            }

            if (s == 64) {
                this.@global.GetComponent<scriptScreenEffects>().ScreenShake(0.5f, 0.8f);
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[13]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 65) {
                bethMonster.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                bethMonster.GetComponent<scriptNPCClass>().Float(2, "south");
                bethMonster.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                nextTrigger = "timer";
                ctimer = 1f;
            }
            
            if (s == 66) {
                // Starts the third battle and sets step to 68. When CustomUpdate's step-68 check
                // finds flagHold gone, it moves to step 69, shows blood2 and gives bethMonster the
                // Aux3 animation.
                bethMonster.GetComponent<scriptNPCClass>().SetAnim("Aux1");
                // trigger a battle
                StartBattle(2);
                step = 68;
                miscTimer = 5;
                nextTrigger = "";
            }

            if (s == 67) {
            }

            if (s == 68) {
            }

            if (s == 69) {
                bethMonster.GetComponent<scriptNPCClass>().SetAnim("faceDown");
            
                nextTrigger = "timer";
                ctimer = 1f;
            }

            if (s == 70) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);
                // The copy of aber is spawned ten units below bethMonster as the camera pans down.
                aberHold = Instantiate(aber, bethMonster.transform.position + new Vector3(0, -10, 0), Quaternion.identity);
                nextTrigger = "timer";
                ctimer = 4f;
            }

            if (s == 80) {
                nextTrigger = "timer";
                ctimer = 4f;
            }

            if (s == 81) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 2);
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                nextTrigger = "timer";
                ctimer = 0.2f;
            }

            if (s == 82) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 10);
                aberHold.GetComponent<scriptNPCClass>().Move(8, "north");
                nextTrigger = "timer";
                ctimer = 4f;
            }
            if (s == 83) {
                Instantiate(surprisePopup, aberHold.transform.position, Quaternion.identity);
                nextTrigger = "timer";
                ctimer = 1f;
            }

            if (s == 84) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[14]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 85) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(6);
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 2);
                nextTrigger = "timer";
                ctimer = 1.2f;
            }
            if (s == 86) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 2);
                nextTrigger = "timer";
                ctimer = 1.2f;
            }
            if (s == 87) {
                // aberHold is parented to the player at local (0.15, 0), so it travels with the
                // player. Step 88 moves it south and step 89 destroys it.
                aberHold.transform.parent = player.transform;
                aberHold.transform.localPosition = new Vector3(0.15f, 0, 0);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 88) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                aberHold.GetComponent<scriptNPCClass>().Move(9, "south");
            
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 89) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 4);
                Destroy(aberHold);
                nextTrigger = "timer";
                ctimer = 1.5f;
            }

            if (s == 90) {
                player.GetComponent<scriptOWPlayer>().SetAnim("Aux1");
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 91) {
                player.GetComponent<scriptOWPlayer>().SetSpeed(2);
                // The disintegrate effect appears where bethMonster stood, and bethMonster is
                // destroyed.
                Instantiate(disintegrate, bethMonster.transform.position, Quaternion.identity);
                Destroy(bethMonster.gameObject);
                Destroy(beth.gameObject);
                nextTrigger = "timer";
                ctimer = 8f;
            }

            if (s == 92) {
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
                nextTrigger = "timer";
                ctimer = 3f;
            }

            if (s == 93) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[15]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 94) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[16]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 95) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[17]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 96) {
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 97) {
                Destroy(portal.gameObject);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 98) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 99) {
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1, 1, 0), 2);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 100) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[18]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 101) {
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 102) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 6);
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 110) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 111) {
                // Under the black screen, layer 0 is set on the player, the world loader and the
                // object layer handler, and the player is jumped to a fixed spot.
                player.GetComponent<scriptOWPlayer>().SetLayer(0);
                worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
                this.@global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
                player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(25.5f, 249.5f, 0));
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                nextTrigger = "timer";
                ctimer = 2f;
            }
            if (s == 112) {
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 113) {
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 114) {
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 115) {
                omozon.SetActive(true);
                // omozon's layer field is set to 0, the same layer step 111 switched to. It is
                // then made live, placed five units below the player and walked north at speed 8.
                omozon.GetComponent<scriptNPCClass>().layer = 0;
                omozon.GetComponent<scriptNPCClass>().SetLive(true);
                omozon.transform.position = player.transform.position + new Vector3(0f,-5f,0);
                omozon.GetComponent<scriptNPCClass>().SetSpeed(8f);
                omozon.GetComponent<scriptNPCClass>().Move(4, "north");
                omozon.GetComponent<scriptNPCClass>().SetAnim("Aux3");
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 116) {
                omozon.GetComponent<scriptNPCClass>().SetAnim("faceUp");
                // omozon is parented to the player at local (0, -0.13), so it stays attached while
                // it struggles in step 117.
                omozon.transform.parent = player.transform;
                omozon.transform.localPosition = new Vector3(0f, -0.13f, 0f);
                nextTrigger = "timer";
                ctimer = 1f;
            }
            if (s == 117) {
                omozon.GetComponent<scriptNPCClass>().Struggle(1f);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 118) {
                Instantiate(disintegrate, omozon.transform.position, Quaternion.identity);
                Destroy(omozon.gameObject);
                nextTrigger = "timer";
                ctimer = 3f;
            }

            if (s == 119) {
                // davidCrawl is activated, made live and placed two units above the player.
                davidCrawl.SetActive(true);
                davidCrawl.GetComponent<scriptNPCClass>().SetLive(true);
                davidCrawl.transform.position = player.transform.position + new Vector3(0, 2, 0);
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 120) {
                davidCrawl.GetComponent<scriptNPCClass>().Move(1, "south");
                this.@global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
                nextTrigger = "timer";
                ctimer = 3f;
            }

            if (s == 121) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[19]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 122) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[20]), false);
                nextTrigger = "messageComplete";
            }

            if (s == 123) {
                // The camera moves to its base and is reset in the next step.
                this.@global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 124) {
                this.@global.GetComponent<scriptScreenEffects>().CameraReset();
                player.GetComponent<scriptOWPlayer>().SetSpeed(2);
                // A long walk south at speed 2; the credits come up in the next step, two seconds
                // later.
                player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 90);
                nextTrigger = "timer";
                ctimer = 2f;
            }

            if (s == 125) {
                showCredits = true;
                nextTrigger = "timer";
                ctimer = 3f;
            }

            if (s == 126) {
                this.@global.GetComponent<scriptScreenEffects>().FadeToBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 127) {
                nextTrigger = "timer";
                ctimer = 3f;
            }
            if (s == 128) {
                this.@global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                nextTrigger = "timer";
                ctimer = 3f;
            }

            if (s == 129) {
                // Saves after the fade-in from step 128, and before the final message and the
                // reload.
                this.@global.GetComponent<scriptSaveFileHandler>().Save();
                nextTrigger = "timer";
                ctimer = 5f;
            }

            if (s == 130) {
                this.@global.GetComponent<scriptUIHandler>().ShowMessage(this.@global.GetComponent<scriptNPCData>().KeyToText(badDialogue[21]), false);
                nextTrigger = "messageComplete";
            }
            if (s == 131) {
                // End the game here
                this.@global.GetComponent<scriptEventBools>().SetValue("flagBeatMainQuest", true);
                // Reloads the active scene by build index in Single mode, ending the cutscene as
                // the good ending does.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
            }
        }
    }

    /// <summary>
    /// Runs every frame alongside RunStep. It counts miscTimer down, decides bigChoice once, plays
    /// effects tied to particular steps and watches for battles to end. Each block tests step
    /// directly, so an effect runs only while step holds that exact value or range.
    /// </summary>
    public override void CustomUpdate() {
        miscTimer -= Time.deltaTime;

        // bigChoice is read only while it is undecided and miscTimer has dropped below zero. If
        // both flags are true, the gangster flag wins, because it is checked second and overwrites
        // bigChoice with 1. If neither flag is set, bigChoice stays -1 and the check repeats every
        // frame.
        if (bigChoice == -1 && miscTimer < 0) {
            if (this.@global.GetComponent<scriptEventBools>().GetValue("flagDavidSide")) {
                bigChoice = 0;
            }
            if (this.@global.GetComponent<scriptEventBools>().GetValue("flagGangsterSide")) {
                bigChoice = 1;
            }
        }

        if (bigChoice == 0) {


            if (step == 10 && miscTimer < 1.5f) {
                // MoveTowards toward a point one unit above moves the blast exactly 15 × deltaTime
                // each frame. That is about 0.25 units per frame at 60 frames per second, or 15
                // units per second. A frame longer than 1/15 s caps the move at one unit.
                energyBlast.transform.position = Vector3.MoveTowards(energyBlast.transform.position, energyBlast.transform.position + Vector3.up, 15f * Time.deltaTime);
            
                // Once guardBatch[0]'s y is at or above the blast's y, every guard in the batch is
                // destroyed. Destroyed objects then compare equal to null, so the guardBatch[0]
                // test keeps the loop from running again on later frames.
                if (guardBatch[0] != null) {
                    if (guardBatch[0].transform.position.y >= energyBlast.transform.position.y) {
                        for (int i = 0; i < guardBatch.Length; i++) {
                            Destroy(guardBatch[i].gameObject);
                        }
                    }
                }
            }

            // omozon fade
            if (step == 53 || step == 54) {
                // The null test is needed because step 54 destroys omozon while step stays at 54.
                // Each frame multiplies red and green by 0.9 and blue by 0.8, so the fade depends
                // on frame rate. At 60 frames per second, red falls to about 0.9^60 ≈ 0.002 of its
                // start within one second. Alpha is left as it was.
                if (omozon != null) {
                    Color tempC = omozon.GetComponent<SpriteRenderer>().color;
                
                    tempC.r *= 0.9f;
                    tempC.g *= 0.9f;
                    tempC.b *= 0.8f;

                    omozon.GetComponent<SpriteRenderer>().color = tempC;
                }
            }

            // Waits for the first battle to end: miscTimer must be below zero, five seconds after
            // StartBattle, and no object tagged BattleScreen may exist. A null flagHold halts the
            // player and sends the scene to step 71 with bethCrawl active. Otherwise a sensor is
            // spawned at (9, 254) and step becomes 70.
            if (step == 69 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null) {

                if (flagHold == null) {
                    player.GetComponent<scriptOWPlayer>().Halt();

                    step = 71;
                    bethCrawl.SetActive(true);
                }
                else if (sensorHoldA == null) {
                    sensorHoldA = Instantiate(sensor, new Vector3(9f, 254f, 0), Quaternion.identity);
                    step = 70;
                }
            }

            // While step is 111, miscTimer is reloaded to 0.2 whenever it falls below zero, and
            // portalEyes is switched off in that case. portalEyes is switched on whenever the
            // timer is positive, which includes the same frame, right after a reload.
            if (step == 111) {
                if (miscTimer < 0f) {
                    portalEyes.SetActive(false);
                    miscTimer = 0.2f;
                }
                if (miscTimer > 0f) {
                    portalEyes.SetActive(true);
                }
            }

            // Between steps 159 and 163 the carriage slides down one unit per second, since
            // MoveTowards toward a point one unit below moves exactly deltaTime. Each frame the
            // player is set to (-0.4, -0.27) from the carriage, so they ride along. Step 164 jumps
            // the player elsewhere once this range ends.
            if (step > 158 && step < 164) {
                carriage.transform.position = Vector3.MoveTowards(carriage.transform.position, carriage.transform.position + Vector3.down, Time.deltaTime);
                player.transform.position = carriage.transform.position + new Vector3(-0.4f, -0.27f, 0f);
            }
        }

        if (bigChoice == 1) {

            // Same wait as the good ending's battle check, for the second battle. A null flagHold
            // halts the player and moves to step 14. Otherwise the sensor is spawned and step
            // becomes 13.
            if (step == 12 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null) {
                // Battle is over!!
                if (flagHold == null) {
                    player.GetComponent<scriptOWPlayer>().Halt();

                    step = 14;
                }
                else if (sensorHoldA == null) {
                    sensorHoldA = Instantiate(sensor, new Vector3(9f, 254f, 0), Quaternion.identity);
                    step = 13;
                }
            }

            // Same wait for the third battle. When flagHold is gone, step moves to 69 with
            // bethMonster on Aux3 and blood2 shown. Otherwise step is written back to 68, so the
            // check repeats every frame, but sensorHoldA blocks another spawn while the first
            // sensor exists.
            if (step == 68 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null) {

                // Battle is over!!
                if (flagHold == null) {
                    step = 69;
                    bethMonster.GetComponent<scriptNPCClass>().SetAnim("Aux3");

                    blood2.SetActive(true);
                }
                else if (sensorHoldA == null) {
                    sensorHoldA = Instantiate(sensor, new Vector3(9f, 254f, 0), Quaternion.identity);
                    step = 68;
                }
            }
        }
    }

    /// <summary>
    /// Builds the enemy team for battle t, stores it on the player with SetGeneratedMonster, and
    /// instantiates the battle transition with items, backdrop and flags set. Only t values 0, 1
    /// and 2 do anything beyond setting hadBattle to t + 1 and clearing flagHold. Each of those
    /// three creates a new empty GameObject in flagHold and gives it to the transition as
    /// destroyOnDefeat; CustomUpdate tests it later.
    /// </summary>
    void StartBattle(int t) {
        hadBattle = t + 1;
        // Cleared first, so a t outside 0 to 2 leaves flagHold null.
        flagHold = null;

        if (t == 0) {
            // Each row has 26 columns and receives the generated array for one monster, so
            // GenerateEnemy must return at most 26 entries or the copy runs past the row. With
            // three monsters and a movesets array of two entries, the length check fails and no
            // moveset is overridden.
            string[,] monPreset = new string[monsters.Length, 26];
            for (int i = 0; i < monsters.Length; i++) {
                string[] temp = this.@global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], "");
            
                if (movesets.Length == monsters.Length) {
                    if (movesets[i] != null && movesets[i] != "") {
                        temp[9] = movesets[i];
                    }
                }
                if (palettes.Length == monsters.Length) {
                    if (palettes[i] != null && palettes[i] != "") {
                        temp[11] = palettes[i];
                    }
                }

                for (int j = 0; j < temp.Length; j++) {
                    monPreset[i, j] = temp[j];
                }
            }

            flagHold = new GameObject();

            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monPreset);
            player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
            // The transition spawns two units left of and one unit above the player. A player at
            // (30, 250) gives (28, 251), with z 0 because a Vector2 is passed.
            GameObject temp2 = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
            // Item rows are [name, quantity] string pairs. battleItemsQuantity needs at least as
            // many entries as battleItems, or the loop throws.
            string[,] itemLoad = new string[battleItems.Length, 2];
            for (int i = 0; i < battleItems.Length; i++) {
                itemLoad[i, 0] = battleItems[i].ToString();
                itemLoad[i, 1] = battleItemsQuantity[i].ToString();
            }
            temp2.GetComponent<scriptBattleTransition>().items = itemLoad;
            temp2.GetComponent<scriptBattleTransition>().warpToSafety = true;
            // Fleeing is disabled. This branch leaves canTame at the transition's own value, while
            // the other two battles set it to false.
            temp2.GetComponent<scriptBattleTransition>().canFlee = false;
            temp2.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
            temp2.GetComponent<scriptBattleTransition>().backdrop = battleBG;

            temp2.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        }

        if (t == 1) {
            // Same team building as battle 0, using monsters2, lvls2, movesets2 and palettes2 with
            // the same 26-column and length rules.
            string[,] monPreset = new string[monsters2.Length, 26];
            for (int i = 0; i < monsters2.Length; i++) {
                string[] temp = this.@global.GetComponent<scriptMonsters>().GenerateEnemy(monsters2[i], lvls2[i], "");

                if (movesets2.Length == monsters2.Length) {
                    if (movesets2[i] != null && movesets2[i] != "") {
                        temp[9] = movesets2[i];
                    }
                }
                if (palettes2.Length == monsters2.Length) {
                    if (palettes2[i] != null && palettes2[i] != "") {
                        temp[11] = palettes2[i];
                    }
                }

                for (int j = 0; j < temp.Length; j++) {
                    monPreset[i, j] = temp[j];
                }
            }

            flagHold = new GameObject();

            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monPreset);
            player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay2;
            GameObject temp2 = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
            string[,] itemLoad = new string[battleItems.Length, 2];
            for (int i = 0; i < battleItems.Length; i++) {
                itemLoad[i, 0] = battleItems[i].ToString();
                itemLoad[i, 1] = battleItemsQuantity[i].ToString();
            }
            temp2.GetComponent<scriptBattleTransition>().items = itemLoad;
            temp2.GetComponent<scriptBattleTransition>().warpToSafety = true;
            temp2.GetComponent<scriptBattleTransition>().canFlee = false;
            temp2.GetComponent<scriptBattleTransition>().canTame = false;
            temp2.GetComponent<scriptBattleTransition>().tamerImage = tamerImg2;
            temp2.GetComponent<scriptBattleTransition>().backdrop = battleBG;

            temp2.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        }

        if (t == 2) {
            // Same team building for the third battle from monsters3, lvls3, movesets3 and
            // palettes3.
            string[,] monPreset = new string[monsters3.Length, 26];
            for (int i = 0; i < monsters3.Length; i++) {
                string[] temp = this.@global.GetComponent<scriptMonsters>().GenerateEnemy(monsters3[i], lvls3[i], "");

                if (movesets3.Length == monsters3.Length) {
                    if (movesets3[i] != null && movesets3[i] != "") {
                        temp[9] = movesets3[i];
                    }
                }
                if (palettes3.Length == monsters3.Length) {
                    if (palettes3[i] != null && palettes3[i] != "") {
                        temp[11] = palettes3[i];
                    }
                }

                for (int j = 0; j < temp.Length; j++) {
                    monPreset[i, j] = temp[j];
                }
            }

            flagHold = new GameObject();

            player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monPreset);
            player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay3;
            GameObject temp2 = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
            // Items for this battle come from battleItems3, paired with battleItems3Quantity,
            // which must be at least as long.
            string[,] itemLoad = new string[battleItems3.Length, 2];
            for (int i = 0; i < battleItems3.Length; i++) {
                itemLoad[i, 0] = battleItems3[i].ToString();
                itemLoad[i, 1] = battleItems3Quantity[i].ToString();
            }
            temp2.GetComponent<scriptBattleTransition>().items = itemLoad;
            temp2.GetComponent<scriptBattleTransition>().warpToSafety = true;
            temp2.GetComponent<scriptBattleTransition>().canFlee = false;
            temp2.GetComponent<scriptBattleTransition>().canTame = false;
            temp2.GetComponent<scriptBattleTransition>().backdrop = battleBG;

            temp2.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
        }

    }
}
