/*
 * Runs the title screen, the main menu and the new-game opening as one state machine keyed on the
 * integer menuState. Update advances the states using a shared countdown timer, actions from the
 * global input manager and message completion from the UI handler. OnGUI draws whatever the
 * current state needs from the same fields. Leaving the title loads the save list and menu texts.
 * The menu then either queues a load through setToLoad or starts a chain of states (3, 5–11,
 * 15–27) where the player enters a name, picks pronouns, outfit and colors and watches scripted
 * scenes. Both paths end in state 14, which restores the world, frees the player and destroys this
 * object.
 */
using System.Linq;
using UnityEngine;

public class script00StartScreen : MonoBehaviour
{

    private float count;

    /// <summary>
    /// Reference canvas size in pixels. GetDrawRatioWidth and GetDrawRatioHeight divide sprite
    /// pixel sizes by these to get screen fractions, so art keeps its proportions at any
    /// resolution.
    /// </summary>
    public float screenTruePixelWidth = 287, screenTruePixelHeight = 160;

    /// <summary>
    /// Shared countdown for every state. Update subtracts Time.deltaTime each frame, and states
    /// either wait for it to drop below zero or act while it is inside a window of values. It
    /// starts at zero, so it is negative right after the first frame.
    /// </summary>
    float timer;
    public GameObject mainCamera, controllerMapper;

    //Title permanents
    public GUISkin myStyle, myStylePK;
    /// <summary>
    /// Assigned myStyle in Start and refers to the same GUISkin object, so alignment changes made
    /// through it also change the skin OnGUI puts in GUI.skin.
    /// </summary>
    public GUISkin chosenStyle;
    /// <summary>
    /// colors[3] is the solid full-screen fill used in states 1, 3 and 5.
    /// </summary>
    public Texture2D[] colors;
    public Texture2D playerIcon;
    public Sprite[] titleScreen;
    public Texture2D[] startScreenButtons;
    public Texture2D[] progressBar;
    public Sprite pointer, loadFileArrows, buttonLayout;
    /// <summary>
    /// Flat list from the save handler with five entries per save, so save n starts at index n*5.
    /// Filled when the title screen is left.
    /// </summary>
    string[] saves;
    /// <summary>
    /// Menu input cooldown. It keeps decreasing without limit, and its fractional part also drives
    /// the blinking of the save file arrows.
    /// </summary>
    float menuDelayCount;
    string[] mainMenuOpts;
    int mainMenuResolutionIndex = 1;
    string[] mainMenuResolutions;
    string mainMenuControllerText;

    Sprite monSprite;
    Texture2D monPal;
    public Material monMat;
    public Sprite[] tamerSprites;
    public Texture2D[] tamerPalettes;
    string tamerName, pName = string.Empty;
    Sprite tamerSprite;
    Texture2D tamerPal;
    public Material tamerMat;
    string tamerSeen;

    public string dialogue0, dialogue1;
    public Texture2D msgBox;

    /// <summary>
    /// Current step of the sequence: 0 title, 1 fade, 2 main menu, 3 and 5–11 new-game setup, 15–27
    /// opening scenes, 14 finish. Each Update block tests one value.
    /// </summary>
    int menuState = 0;
    /// <summary>
    /// Outfit color cycled 0–6 in state 11 and passed with costumeIndex to ChangeOutfit.
    /// </summary>
    int colorIndex = 2;

    //Continuity items
    GameObject global, player, worldLoader;

    int costumeCounter;
    public Texture2D[] costumes;

    public GameObject bethScene;
    /// <summary>
    /// Instance created in Start. Later states swap its sprite and scale to show scene images or a
    /// black cover, and it is destroyed in state 14 or after a load.
    /// </summary>
    GameObject bethSceneHolder;

    public Sprite black;

    int costumeIndex;

    /// <summary>
    /// Instantiated only in state 12 and destroyed in state 14 or after a load.
    /// </summary>
    public GameObject shade;
    GameObject shadeHold;

    /// <summary>
    /// menuPos is the selected main menu row (0 load, 1 new game, 2 options, 3 quit). menuPos2 is
    /// the selected save while row 0 is active and resets to 0 whenever the row changes.
    /// </summary>
    int menuPos, menuPos2;

    /// <summary>
    /// setToLoad makes Update perform a load once timer drops below zero. setToLegacyLoad picks
    /// LegacyLoad instead of Load for that call.
    /// </summary>
    bool setToLoad, setToLegacyLoad;

    string[] inputDescrip, inputDefaults;

    /// <summary>
    /// startScreen[0] is the menu background. dadSceneSprites is shown on the scene holder in state
    /// 22 and bethSceneSprites in states 26 and 27.
    /// </summary>
    public Sprite[] startScreen, bethSceneSprites, dadSceneSprites;

    public GameObject playerChild, fire, dad;
    /// <summary>
    /// Start positions captured in Start so that state 14 can put dad and the follow monster back
    /// after the opening moved them.
    /// </summary>
    Vector3 dadSpot;
    public GameObject followMonster;

    Vector3 followMonPos;

    public GameObject spawnPointController;

    public GameObject logo;

    public Sprite discordBanner;

    public Sprite[] acceptButtonSpr;

    /// <summary>
    /// Offsets added to screen fractions in OnGUI: bumpTimer0 shifts the selected row right and
    /// bumpTimer1 shifts the save panel down. Each is set to 0.02 on a move and reduced by half of
    /// deltaTime per frame, so 0.02 reaches zero after about 0.04 seconds.
    /// </summary>
    float bumpTimer0, bumpTimer1;

    /// <summary>
    /// Set when a save is continued. It stops state 14 from starting the farm track and is required
    /// for the random food gift there.
    /// </summary>
    bool chooseContinue;

    /// <summary>
    /// Sub-step counter for states 5, 14 and 25. The load path enters state 14 with 0, which runs
    /// the world reset first. State 27 enters with 1, which skips straight to the final setup.
    /// </summary>
    int arbiPhase;

    bool controllerMapperOpen;

    // Use this for initialization
    void Start()
    {
        // Shared objects are looked up by tag. Update and OnGUI call into their components every
        // frame, so all three must exist when this starts.
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");

        acceptButtonSpr = global.GetComponent<scriptUIHandler>().acceptButtonSpr;

        bethSceneHolder = Instantiate(bethScene, new Vector3(42.48f, 16.26f, 0), Quaternion.identity);

        dadSpot = dad.transform.position;
        followMonPos = followMonster.transform.position;

        // Stops the player and places it at the spot that states 12 and 22 also return to. It
        // stays held until Free is called after a load or in state 14.
        player.GetComponent<scriptOWPlayer>().Halt();
        player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f, 40.5f, 0));
        player.GetComponent<scriptOWPlayer>().Halt();

        //Update label positions based on resolution     
        chosenStyle = myStyle;
        chosenStyle.label.fontSize = Mathf.FloorToInt(Screen.width*0.03f);


        GUI.color = Color.white;
        chosenStyle.label.alignment = TextAnchor.UpperLeft;

        costumeIndex = 0; colorIndex = 2;
        // Shows costume 0 with color 2, matching the starting values used by the selection states
        // 10 and 11.
        player.GetComponent<scriptOWPlayer>().ChangeOutfit(costumeIndex, colorIndex);

        global.GetComponent<scriptUIHandler>().ToggleHUDMap(false);

        // Loads the stored Rewired bindings. ControllerMapperClosed writes them back after the
        // mapper has been used.
        Rewired.ReInput.userDataStore.Load();
    }

    /// <summary>
    /// Clears the open flag and saves the current bindings through Rewired's user data store so
    /// they persist.
    /// </summary>
    public void ControllerMapperClosed() {
        controllerMapperOpen = false;
        Rewired.ReInput.userDataStore.Save();
    }

    void OnGUI()
    {
        // Draws the screen for the current menuState on each GUI event, reading the fields Update
        // maintains. The label size follows screen width, for example 1920 × 0.026 = 49.92,
        // floored to 49.
        GUI.skin = myStyle;
        GUI.skin.label.fontSize = Mathf.FloorToInt(Screen.width * 0.026f);

        // Nothing is drawn while the UI handler's toggleButtonBind flag is set.
        if (!global.GetComponent<scriptUIHandler>().toggleButtonBind) {
            if (menuState == 0) {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleScreen[0].texture);

                Color c = GUI.color;
                // PingPong over 3 seconds divided by 3 gives an alpha that rises from 0 to 1 and
                // back every 6 seconds, so layer 1 fades in and out over layer 0. Alpha is reset
                // to 1 before layers 2 and 3.
                c.a = Mathf.PingPong(Time.time, 3f) / 3f;
                GUI.color = c;
                
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleScreen[1].texture);
                c.a = 1; GUI.color = c;

                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleScreen[2].texture);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleScreen[3].texture);


                // Time.time % 2 > 1 holds during the second half of every two-second cycle, so the
                // prompt blinks once a second. The black label, offset slightly right and down,
                // sits under the normal one as a shadow.
                if (Time.time % 2 > 1f)
                {
                    Color originalColor = GUI.color;
                    GUI.color = Color.black;
                    GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.905f, Screen.width * 0.56f, Screen.height * 0.2f), "Press Any Button");

                    GUI.color = originalColor;
                    GUI.Label(new Rect(Screen.width * 0.295f, Screen.height * 0.9f, Screen.width * 0.56f, Screen.height * 0.2f), "Press Any Button");
                }

                // Requests the title track on every GUI call while timer is above -1.
                if (timer > -1) {
                    global.GetComponent<scriptJukebox>().Play("Title");
                }

                count = count + Time.deltaTime;
                if (count > 2.2)
                {
                    count = 0;
                }

            }

            // States 1 and 3 cover the screen with a solid color while a fade runs.
            if (menuState == 1 || menuState == 3)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), colors[3]);
            }

            // The menu is drawn in states 2 and 3, and in state 4 while timer is above 12.
            if ((menuState > 1 && menuState < 4) || (menuState == 4 && timer > 12))
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), startScreen[0].texture);


                if (Time.time % 2 > 1f)
                {
                    int controllerId = global.GetComponent<scriptUIHandler>().controllerId;

                    // The accept prompt uses the sprite indexed by the UI handler's controller id,
                    // so acceptButtonSpr needs an entry for every id it can report.
                    GUI.DrawTexture(new Rect(Screen.width * 0.89f, Screen.height*0.89f, GetDrawRatioWidth(acceptButtonSpr[controllerId].texture.width) * Screen.width, GetDrawRatioHeight(acceptButtonSpr[controllerId].texture.height) * Screen.height), acceptButtonSpr[controllerId].texture);
                }




                // Rows are drawn bottom to top (i from 3 down to 0), so the save panel drawn with
                // row 0 lands over the others. mainMenuOpts needs at least four entries.
                for (int i = 3; i >= 0; i--) {
                    int sprRef = 0;

                    float greaterBump = bumpTimer0;
                    float lowerBump = bumpTimer1;

                    // Update can push the timers past zero, so they are clamped here. The local
                    // copies still carry this frame's value.
                    if (greaterBump < 0) {
                        bumpTimer0 = 0;
                    }

                    if (lowerBump < 0)
                    {
                        bumpTimer1 = 0;
                    }

                    // Only row 0 moves down with bumpTimer1, and only the selected row moves right
                    // with bumpTimer0 and uses button sprite 1 instead of 0. For example, just
                    // after a move the selected row starts at 0.03 + 0.02 = 0.05 of the width.
                    if (i != 0)
                    {
                        lowerBump = 0;
                    }

                    if (i != menuPos)
                    {
                        greaterBump = 0;
                    }

                    if (i == menuPos)
                    {
                        sprRef = 1;
                    }

                    GUI.DrawTexture(new Rect(Screen.width * (0.03f+greaterBump), Screen.height * (0.14f + (i * 0.12f)), GetDrawRatioWidth(startScreenButtons[sprRef].width) * Screen.width, GetDrawRatioHeight(startScreenButtons[sprRef].height) * Screen.height), startScreenButtons[sprRef]);
                    Color originalColor = GUI.color;

                    // Unselected labels are tinted blue. The previous color is restored right
                    // after the label is drawn.
                    if (i != menuPos)
                    {
                        GUI.color = new Color(0.21f, 0.55f, 0.95f);
                    }

                    GUI.Label(new Rect(Screen.width*(0.1f+greaterBump), Screen.height * (0.17f + (i * 0.12f)), Screen.width * 0.4f, Screen.height * 0.2f), mainMenuOpts[i]);

                    GUI.color = originalColor;

                    //Draw all the legacy save data
                    if (menuPos == 0 && menuPos == i && saves.Length > 0)
                    {
                        GUI.DrawTexture(new Rect(Screen.width * (0.03f), Screen.height * (0.14f + (lowerBump)), GetDrawRatioWidth(startScreenButtons[2].width) * Screen.width, GetDrawRatioHeight(startScreenButtons[sprRef].height) * Screen.height), startScreenButtons[2]);

                        if (tamerSprite != null) {
                            //Draw the background
                            Texture tex = tamerSprite.texture;
                            // Cuts a 69 by 69 pixel region starting 7 pixels up from the bottom of
                            // the tamer texture and converts it to UV fractions for
                            // Graphics.DrawTexture. The material receives the save's palette under
                            // _Palette.
                            Rect originLS = new Rect(0, 7, 69, 69);
                            Rect uvLS = new Rect(originLS.x / tex.width, originLS.y / tex.height, originLS.width / tex.width, originLS.height / tex.height);

                            tamerMat.SetTexture("_Palette", tamerPal);
                            tamerMat.SetColor("_Color", Color.white);
                            Graphics.DrawTexture(new Rect(Screen.width * (0.79f), Screen.height * (0.121f + (lowerBump)), GetDrawRatioWidth(originLS.width) * Screen.width, GetDrawRatioHeight(originLS.height) * Screen.height), tex, uvLS, 0, 0, 0, 0, tamerMat);

                        }

                        if (monSprite != null) {
                            Texture tex = monSprite.texture;
                            Rect originLS = new Rect(0, 7, monSprite.texture.width, monSprite.texture.height);
                            Rect uvLS = new Rect(originLS.x / tex.width, originLS.y / tex.height, originLS.width / tex.width, originLS.height/ tex.height);

                            // Without a palette, the monster is tinted with a hue that sweeps the
                            // spectrum and back, one way every 1 / 0.18 ≈ 5.6 seconds. With a
                            // palette, it is drawn with a white tint.
                            if (monPal == null)
                            {
                                monMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time*0.18f, 1f), 1f, 1f)));
                            }
                            else {
                                monMat.SetTexture("_Palette", monPal);
                                monMat.SetColor("_Color", Color.white);
                            }

                            Graphics.DrawTexture(new Rect(Screen.width * (0.61f), Screen.height * (0.121f + (lowerBump)), GetDrawRatioWidth(originLS.width) * Screen.width, GetDrawRatioHeight(originLS.height) * Screen.height), tex, uvLS, 0, 0, 0, 0, monMat);
                        }

                        // Only the first line of the name and the seen count is shown. Text read
                        // from save data is cut at the first line break of either style.
                        tamerName = tamerName.Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.None)[0];
                        tamerSeen = tamerSeen.Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.None)[0];

                        originalColor = GUI.color;
                        GUI.color = Color.gray;
                        GUI.Label(new Rect(Screen.width * (0.39f + greaterBump), Screen.height * (0.20f + lowerBump), Screen.width * 0.6f, Screen.height * 0.3f), "Tamer " + tamerName);
                        GUI.Label(new Rect(Screen.width * (0.39f + greaterBump), Screen.height * (0.275f + (lowerBump)), Screen.width * 0.6f, Screen.height * 0.3f), tamerSeen+" Seen");

                        GUI.color = originalColor;

                        // menuDelayCount keeps falling, and C# gives a negative remainder for
                        // negative values, which the second test covers. For example, -3.7 % 1 =
                        // -0.7, which is below -0.6, so the arrows show for that part of each
                        // second.
                        if (saves.Length > 1) {
                            if (menuDelayCount % 1f > 0.6f || menuDelayCount % 1f < -0.6f)
                            {
                                Graphics.DrawTexture(new Rect(Screen.width * (0.92f), Screen.height * (0.52f), GetDrawRatioWidth(loadFileArrows.texture.width) * Screen.width, GetDrawRatioHeight(loadFileArrows.texture.height) * Screen.height), loadFileArrows.texture);
                            }
                        }
                    }

                    //Resolution option is selected...
                    if (sprRef == 2 && menuPos == 2) {
                        GUI.Label(new Rect(Screen.width * 0.49f, Screen.height * 0.48f, Screen.width * 0.52f, Screen.height * 0.3f), mainMenuResolutions[mainMenuResolutionIndex]);
                        GUI.Label(new Rect(Screen.width * 0.46f, Screen.height * 0.48f, Screen.width * 0.52f, Screen.height * 0.3f), "<             >");

                        GUI.Label(new Rect(Screen.width * 0.48f, Screen.height * 0.57f, Screen.width * 0.52f, Screen.height * 0.3f), "Enter to apply.");
                    }

                    if (sprRef == 2 && menuPos == 3)
                    {
                        GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.58f, Screen.width * 0.49f, Screen.height * 0.3f), mainMenuControllerText);
                    }

                    // The banner is drawn at one fifth of its reference size, near the bottom
                    // left.
                    GUI.DrawTexture(new Rect(Screen.width * 0.13f, Screen.height * 0.78f, GetDrawRatioWidth(discordBanner.texture.width) / 5f * Screen.width, GetDrawRatioHeight(discordBanner.texture.height) / 5f * Screen.height), discordBanner.texture);

                    //Check to see if the discord logo has been clicked, then try to open a URL to discord
                    if (Input.GetMouseButtonDown(0) && timer < 0 && menuState != 5)
                    {
                        if (Input.mousePosition.y < 200)
                        {
                            Application.OpenURL("https://community.example/invite");
                            timer = 0.2f;
                        }
                    }
                }



            }

            if (menuState == 5)
            {
                // State 5 starts with timer at 10. The fade from black is requested between 9.4
                // and 9, and the controls screen is drawn for the remaining 9 seconds until Update
                // fades out at zero.
                if (timer < 9.4f && timer > 9f)
                {
                    global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                }

                if (timer < 9f)
                {
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), colors[3]);
                    // inputDefaults[0] is the heading, and inputDefaults[i+1] pairs with
                    // inputDescrip[i], so inputDefaults needs one more entry than inputDescrip.
                    // The right-aligned box begins at -0.14 of the width, so its text ends at 0.14
                    // of the width.
                    GUI.Label(new Rect(Screen.width * 0.03f, Screen.height * 0.06f, Screen.width * 0.9f, Screen.height * 0.1f), inputDefaults[0]);

                    for (int i = 0; i < inputDescrip.Length; i++)
                    {
                        // This changes the active skin's alignment as well. It is set back to
                        // UpperLeft for the description and for every later label.
                        chosenStyle.label.alignment = TextAnchor.UpperRight;
                        GUI.Label(new Rect(Screen.width * -0.14f, Screen.height * (0.205f + (i * 0.066f)), Screen.width * 0.28f, Screen.height * 0.1f), inputDefaults[i+1]);

                        chosenStyle.label.alignment = TextAnchor.UpperLeft;
                        GUI.Label(new Rect(Screen.width * 0.27f, Screen.height * (0.195f + (i * 0.066f)), Screen.width * 0.75f, Screen.height * 0.1f), inputDescrip[i]);
                    }

                    GUI.DrawTexture(new Rect(Screen.width * 0.15f, Screen.height * 0.18f, GetDrawRatioWidth(buttonLayout.texture.width) * Screen.width, GetDrawRatioHeight(buttonLayout.texture.height) * Screen.height), buttonLayout.texture);
                }

            }
        }
    }

    /// <summary>
    /// Converts a pixel length on the 287 by 160 reference canvas into a fraction of screen width;
    /// callers multiply by Screen.width. For example, 69 / 287 ≈ 0.24, about 461 pixels on a
    /// 1920-wide screen.
    /// </summary>
    public float GetDrawRatioWidth(float i) {
        return i / screenTruePixelWidth;
    }

    /// <summary>
    /// Same conversion for heights. For example, 69 / 160 ≈ 0.43 of screen height.
    /// </summary>
    public float GetDrawRatioHeight(float i) {
        return i / screenTruePixelHeight;
    }


    //Each save takes five entries: file name, tamer name, monster, tamer look, seen count
    void GrabCachedSaveInfo(int i) {

        // Fills the panel fields for save i. Entry i*5+2 holds a sprite id and a palette index
        // separated by '-', and entry i*5+3 holds a tamer palette and kit separated by '='. Both
        // sprites are cleared first, so OnGUI skips any part whose field fails its length check.
        // For example, i = 2 reads entries 10 to 14.
        monSprite = null;
        tamerSprite = null;

        //Get the monster!
        if (saves[(i * 5)+2] != null && saves[(i * 5)+2].Length > 2) {
            Debug.Log("parsing mon:" + saves[(i * 5) + 2]);
            string monsterIDX = saves[(i * 5) + 2].Split('-')[0];
            string monsterPAL = saves[(i * 5) + 2].Split('-')[1];

            monSprite = global.GetComponent<scriptMonsters>().SpriteIDToSprite(monsterIDX);
            Debug.Log("PAL:" + monsterPAL);

            // Any exception from parsing or looking up the palette is swallowed, and the monster
            // sprite is still shown.
            try
            {
                monPal = global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(monsterPAL));
            }
            catch { }


        }
        //Get tamer
        if (saves[(i*5)+3] != null && saves[(i * 5) + 3].Length > 1) {
            // The part after '=' is the kit and the part before it is the palette. TryParse leaves
            // 0 for text it cannot read. For example, "3=1" gives palette 3 and kit 1.
            int kitIndex = 0; int.TryParse(saves[(i * 5) + 3].Split('=')[1], out kitIndex);
            int palIndex = 0; int.TryParse(saves[(i * 5) + 3].Split('=')[0], out palIndex);

            // An index past the end of its array falls back to 0.
            if (kitIndex >= tamerSprites.Length) {
                kitIndex = 0;
            }

            if (palIndex >= tamerPalettes.Length)
            {
                palIndex = 0;
            }

            tamerSprite = tamerSprites[kitIndex];
            tamerPal = tamerPalettes[palIndex];
         }

        tamerName = saves[(i*5) + 1];
        tamerSeen = saves[(i * 5) + 4];

    }

    /// <summary>
    /// Advances the state machine once per frame. The blocks run in order within one frame, so a
    /// state set by an earlier block can act in the same frame. For example, state 1 flows straight
    /// into the state 2 checks, and state 8 into the state 9 test.
    /// </summary>
    void Update()
    {
        //Save Timer
        timer -= Time.deltaTime;
        menuDelayCount -= Time.deltaTime;

        //Bump timer
        if (bumpTimer0 > 0) {
            bumpTimer0 -= Time.deltaTime / 2f;
        }
        if (bumpTimer1 > 0)
        {
            bumpTimer1 -= Time.deltaTime / 2f;
        }

        if (menuState == 0) {
            if (global.GetComponent<scriptInputManager>().OnButtonDown("enter") || Input.anyKeyDown)
            {
                // Any key or the enter action leaves the title, but only while timer is negative,
                // which blocks repeats during the 3 second fade.
                if (timer < 0)
                {
                    timer = 3f;
                    worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
                    global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
                    global.GetComponent<scriptJukebox>().Mute(true);
                    global.GetComponent<scriptScreenEffects>().FadeToBlack();

                    Destroy(logo.gameObject);

                    // Texts are fetched by key from the NPC data and split: the controls texts on
                    // '-', the menu options and resolutions on '|'.
                    inputDescrip = global.GetComponent<scriptNPCData>().KeyToText("?001042").Split('-');
                    inputDefaults = global.GetComponent<scriptNPCData>().KeyToText("?001043").Split('-');

                    menuState = 1;
                    // Saves are read once here, and the first save's panel data is cached so it is
                    // ready when the menu appears.
                    saves = global.GetComponent<scriptSaveFileHandler>().GetSaves();

                    if (saves.Length > 0) {
                        GrabCachedSaveInfo(0);
                    }

                    mainMenuOpts = global.GetComponent<scriptNPCData>().KeyToText("?000950").Split('|');

                    mainMenuResolutions = global.GetComponent<scriptNPCData>().KeyToText("?001103").Split('|');
                    mainMenuControllerText = global.GetComponent<scriptNPCData>().KeyToText("?000952");
                }
            }



        }

        // After the 3 second fade, hides this object's sprite, sets the player to face 2 in outfit
        // 0 with color 3, and fades the menu in as state 2.
        if (menuState == 1 && timer < 0)
        {
            Debug.Log("preparing for message");
            menuState = 2;
            GetComponent<SpriteRenderer>().sprite = null;
            GameObject go = GameObject.FindGameObjectWithTag("Player");

            //Have the player start in their house facing down
            go.GetComponent<scriptOWPlayer>().FaceDirection(2);
            go.GetComponent<scriptOWPlayer>().ChangeOutfit(0, 3);

            global.GetComponent<scriptUIHandler>().ToggleHUDMap(false);


            menuState = 2;
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        }

        // Menu input is ignored while the settings screen is open. Each move sets a 0.1 second
        // cooldown and a bump, and menuPos stays between 0 and the option count minus one.
        if (menuState == 2 && !global.GetComponent<scriptUIHandler>().GetShowingSettings()) {
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuPos < mainMenuOpts.Length - 1 && menuDelayCount < 0 && !global.GetComponent<scriptUIHandler>().toggleButtonBind)
            {
                menuPos++; menuPos2 = 0;
                menuDelayCount = 0.1f;
                bumpTimer0 = 0.02f;
            }

            if (global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuPos > 0 && menuDelayCount < 0 && !global.GetComponent<scriptUIHandler>().toggleButtonBind)
            {
                menuPos--;
                menuPos2 = 0;
                menuDelayCount = 0.1f;
                bumpTimer0 = 0.02f;
            }

            //Load Game Menu Opt
            if (menuPos == 0)
            {
                // menuPos2 + 1 < saves.Length / 5 keeps the selection within the saves. For
                // example, 15 entries make 3 saves, so menuPos2 can reach 2.
                if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelayCount < 0 && !global.GetComponent<scriptUIHandler>().toggleButtonBind && (menuPos2 + 1 < saves.Length/5))
                {
                    menuPos2++;
                    GrabCachedSaveInfo(menuPos2);

                    menuDelayCount = 0.1f;
                    bumpTimer1 = 0.02f;
                }

                if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelayCount < 0 && !global.GetComponent<scriptUIHandler>().toggleButtonBind)
                {
                    if (menuPos2 > 0)
                    {
                        menuPos2--;
                        GrabCachedSaveInfo(menuPos2);
                        menuDelayCount = 0.1f;
                        bumpTimer1 = 0.02f;
                    }

                }


                // Confirming only queues the load: the save name is set, the screen fades for 2
                // seconds, and the setToLoad block below performs it.
                if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") || Input.GetKeyDown(KeyCode.Return))
                {
                    if (!global.GetComponent<scriptUIHandler>().toggleButtonBind && saves.Length > 0 && global.GetComponent<scriptSaveFileHandler>().DoesFileExist(saves[menuPos2*5]))
                    {
                        Debug.Log("File exists, now loading...");
                        global.GetComponent<scriptSaveFileHandler>().SetCurrentSaveName(saves[menuPos2*5]);
                        global.GetComponent<scriptScreenEffects>().FadeToBlack();
                        setToLoad = true;
                        chooseContinue = true;
                        timer = 2f;
                    }

                   
                }

                // F1 queues the same load but routes it through LegacyLoad.
                if (Input.GetKeyDown(KeyCode.F1) && saves.Length > 0 && global.GetComponent<scriptSaveFileHandler>().DoesFileExist(saves[menuPos2 * 5]))
                {
                    //This is technically a legacy load call
                    Debug.Log("File exists, now loading...");
                    global.GetComponent<scriptSaveFileHandler>().SetCurrentSaveName(saves[menuPos2 * 5]);
                    global.GetComponent<scriptScreenEffects>().FadeToBlack();
                    setToLoad = true;
                    setToLegacyLoad = true;
                    chooseContinue = true;
                    timer = 2f;
                }
            }

            //New Game Option
            if (menuPos == 1)
            {
                // Picks a fresh save name, blackens the scene holder and fades out. After 2
                // seconds, state 3 moves on to state 5.
                if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") || Input.GetKeyDown(KeyCode.Return))
                {
                    
                    Debug.Log("Starting a new game...");
                    global.GetComponent<scriptSaveFileHandler>().SetNewSaveName();

                    menuState = 3;
                    global.GetComponent<scriptScreenEffects>().FadeToBlack();
                    timer = 2f;

                    bethSceneHolder.GetComponent<SpriteRenderer>().sprite = black;
                }
            }

            //Options
            if (menuPos == 2)
            {

                if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") || Input.GetKeyDown(KeyCode.Return))
                {
                    // Opens the UI handler's settings menu. The GetShowingSettings check above
                    // pauses this menu until it closes.
                    global.GetComponent<scriptUIHandler>().ToggleSettingsMenu();

                }
            }



            //Quit option
            if (menuPos == 3)
            {
                if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") || Input.GetKeyDown(KeyCode.Return))
                {
                    Application.Quit();
                }
            }

            // F8 opens the Rewired control mapper. ControllerMapperClosed saves the bindings when
            // it is closed.
            if (Input.GetKeyDown(KeyCode.F8))
            {
                Debug.Log("Binding buttons...");

                controllerMapper.GetComponent<Rewired.UI.ControlMapper.ControlMapper>().Open();
                controllerMapperOpen = true;

                menuDelayCount = 0.2f;
            }
        }

        //Load the chosen save file once the fade has finished
        if (setToLoad && timer < 0)
        {
            int result = 0;
            if (!setToLegacyLoad)
            {
                result = global.GetComponent<scriptSaveFileHandler>().Load();
            }
            else {
                result = global.GetComponent<scriptSaveFileHandler>().LegacyLoad();
            }

            if (result == -1)
            {
                setToLoad = false;
            }
            else
            {
                // With flagCanLeave set, the first party monster is shown as the follow monster at
                // the player's position.
                if (global.GetComponent<scriptEventBools>().GetValue("flagCanLeave"))
                {
                    GameObject fm = GameObject.FindGameObjectWithTag("FollowMonster1");

                    int[] squad = global.GetComponent<scriptMonsters>().GetPartyMonsters();

                    if (squad.Length > 0)
                    {
                        fm.GetComponent<scriptFollowMonster>().SetMonster(squad[0], global.GetComponent<scriptMonsters>().InstanceToPaletteID(squad[0]));
                        fm.GetComponent<scriptFollowMonster>().JumpTo(player.transform.position);
                    }
                }

                player.GetComponent<scriptOWPlayer>().Free();
                global.GetComponent<scriptScreenEffects>().CameraReset();

                // The opening scene objects are destroyed before the finish state runs.
                Destroy(shadeHold);
                if (bethSceneHolder != null)
                {
                    bethSceneHolder.GetComponent<SpriteRenderer>().sprite = null;
                    Destroy(bethSceneHolder.gameObject);
                }

                Destroy(GameObject.Find("bethOpening(Clone)").gameObject);

                menuState = 14;
                arbiPhase = 0;
                timer = 2f;
                setToLoad = false;
                setToLegacyLoad = false;
            }
        }




        //Transition into Abi phase
        if (menuState == 3 && timer < 0)
        {
            timer = 10f;
            menuState = 5;
        }

        // Stages the night scene. The player jumps to a fixed point and both layers switch to 0.
        // Dad stands at offset (2, -7) from the player, facing 3, and the child's material gets
        // the player's palette so their colors match. Bloom is switched on, and the follow monster
        // is placed at (-2, -2) from the child.
        if (menuState == 15 && timer < 0)
        {
            player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(42.5f, 23.5f, 0f));

            worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
            global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);

            //Adjust dad's position
            dad.transform.position = player.transform.position + new Vector3(2f, -7f, 0);
            dad.GetComponent<scriptNPC>().FaceDirection(3);

            //Pull the color palette from the player character and make the player child use it for herself
            Texture tex = player.GetComponent<scriptOWPlayer>().GetPalette();
            Debug.Log("PAL");

            playerChild.GetComponent<Renderer>().material.SetTexture("_Palette", tex);

            global.GetComponent<scriptDayNightCycle>().MakeNight();
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = true;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().bloomIntensity = 1.5f;

            //Adjust follow monster's position
            followMonster.transform.position = playerChild.transform.position + new Vector3(-2f, -2f, 0);

            timer = 5f;
            menuState = 16;
        }

        if (menuState == 16) {

            // The camera move fires once: it runs while timer is between 5 and 3, then sets timer
            // to 3, which fails the > 3 test on the next frame. At zero, the scene fades in with
            // the first message.
            if (timer < 5f && timer > 3f) {
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 7);
                timer = 3f;
            }

            if (timer < 0)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000694"), false, string.Empty, false);

                menuState = 17;
            }
        }

        // States 17 to 21 alternate between waiting for a message to finish, pausing 2 seconds,
        // and showing the next text by key.
        if (menuState == 17 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            timer = 2f;
            menuState = 18;
        }

        if (menuState == 18 && timer < 0) {

            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000695"), false, string.Empty, false);
            menuState = 19;
        }

        if (menuState == 19 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            timer = 2f;
            menuState = 20;
        }

        if (menuState == 20 && timer < 0) {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000696"), false, string.Empty, false);
            menuState = 21;
        }

        if (menuState == 21 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            timer = 3f;
            menuState = 22;
        }

        // Moves the player and both layers back to -1, turns bloom off, shows the first dad scene
        // sprite on the holder and fades in. After 2 seconds, state 23 shows the next message.
        if (menuState == 22 && global.GetComponent<scriptUIHandler>().MessageComplete() && timer < 0)
        {
            player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f, 40.5f, 0f));
            worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
            global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);

            bethSceneHolder.SetActive(true);

            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().bloomIntensity = 0f;

            bethSceneHolder.GetComponent<SpriteRenderer>().sprite = dadSceneSprites[0];
            bethSceneHolder.GetComponent<SpriteRenderer>().enabled = true;

            global.GetComponent<scriptScreenEffects>().FadeFromBlack();

            timer = 2f;
            menuState = 23;
        }

        if (menuState == 23 && timer < 0) {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000697"), false, string.Empty, false);
            menuState = 24;
        }

        if (menuState == 24 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            timer = 2f;
            menuState = 25;
            arbiPhase = 0;
        }

        if (menuState == 25) {
            // The holder becomes a black sprite scaled to 1000 so it covers the view while the
            // message shows. arbiPhase 1 then waits for the message and 2 seconds before fading
            // out.
            if (timer < 0 && arbiPhase == 0)
            {
                bethSceneHolder.GetComponent<SpriteRenderer>().sprite = black;
                bethSceneHolder.transform.localScale = new Vector3(1000, 1000, 1f);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000698"), false, string.Empty, false);
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                timer = 2f;
                arbiPhase = 1;
            }

            if (arbiPhase == 1 && timer < 0 && global.GetComponent<scriptUIHandler>().MessageComplete()) {
                menuState = 26;
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                timer = 2f;
            }
        }

        // Shows the first beth scene sprite at scale 5 and starts the 15 second timeline read by
        // state 27.
        if (menuState == 26 && timer < 0 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            menuState = 27;
            bethSceneHolder.GetComponent<SpriteRenderer>().sprite = bethSceneSprites[0];
            bethSceneHolder.transform.localScale = new Vector3(5, 5, 5);
            timer = 15;
        }

        if (menuState == 27) {
            // Each window acts on every frame the timer is inside it: fade in at 14–12, fade out
            // at 7–6, second sprite and fade in at 5–4, fade out at 2–1.5, black cover and fade in
            // just before zero, then the message during the following second.
            if (timer > 12 && timer < 14)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            }

            if (timer > 6 && timer < 7)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
            }


            if (timer > 4 && timer < 5) {
                bethSceneHolder.GetComponent<SpriteRenderer>().sprite = bethSceneSprites[1];
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            }

            if (timer < 2 && timer > 1.5)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
            }

            if (timer < 0.5 && timer > 0f)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                bethSceneHolder.GetComponent<SpriteRenderer>().sprite = black;
            }

            if (timer < 0 && timer > -1)
            {
                bethSceneHolder.GetComponent<SpriteRenderer>().sprite = black;
                bethSceneHolder.transform.localScale = new Vector3(1000, 1000, 1f);
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                string dialogueA = global.GetComponent<scriptNPCData>().KeyToText(dialogue0);
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000699"), false, string.Empty, false);
            }

            // Once the message is done, state 14 is entered with arbiPhase 1. It skips the world
            // reset used after a load and runs the final setup after 5 seconds.
            if (timer < -1 && global.GetComponent<scriptUIHandler>().MessageComplete())
            {
                arbiPhase = 1;
                menuState = 14;
                timer = 5f;
            }
            
        }


        //Start the abilification process
        if (menuState == 5)
        {
            // After the 10 second controls screen, fades out for 3 seconds, then hides the scene
            // holder, fades in and moves to state 6.
            if (timer < 0 && arbiPhase == 0)
            {
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                timer = 3f;
                arbiPhase = 1;
            }

            if (timer < 0 && arbiPhase == 1)
            {
                bethSceneHolder.GetComponent<SpriteRenderer>().enabled = false;
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();

                player.GetComponent<scriptOWPlayer>().FaceDirection(2);

                menuState = 6;
                timer = 3f;
            }

        }

        //Start the message
        if (menuState == 6)
        {
            if (timer < 1f)
            {
                global.GetComponent<scriptScreenEffects>().ResetEffects();

            }

            // State 6 lasts a single frame: it halts the player, opens text entry with the name
            // prompt and moves to state 7.
            player.GetComponent<scriptOWPlayer>().Halt();

            global.GetComponent<scriptUIHandler>().ToggleTextEntry(global.GetComponent<scriptNPCData>().KeyToText("?000915"));
            menuState = 7;
        }

        //Register the player name
        if (menuState == 7 && global.GetComponent<scriptInputManager>().OnButtonDown("enter") && global.GetComponent<scriptUIHandler>().GetEntry().Length > 0)
        {
            global.GetComponent<scriptUIHandler>().RegisterPlayerName(global.GetComponent<scriptUIHandler>().GetEntry());
            menuState = 8;
        }

        //Transition to Choice phase
        if (menuState == 8)
        {
            // Shows a two-way choice, and state 9 reads which one was taken.
            string[] name1 = { global.GetComponent<scriptNPCData>().KeyToText("?000004") };
            string[] name2 = { global.GetComponent<scriptNPCData>().KeyToText("?000005") };

            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(name2, name1, 0f);
            player.GetComponent<scriptOWPlayer>().FaceDirection(2);

            menuState = 9;
        }

        //Read the choice report and register the pronouns! :D
        if (menuState == 9 && global.GetComponent<scriptUIHandler>().GetChoiceReport() != string.Empty && global.GetComponent<scriptUIHandler>().GetChoiceReport() != null && global.GetComponent<scriptUIHandler>().GetChoiceReport() != "-9")
        {

            // Only reached once the report is neither empty, null nor "-9". Its first character is
            // parsed as the pronoun index; for example, a report of "1" registers 1. Setting timer
            // to 1 makes state 10 ignore input for one second.
            global.GetComponent<scriptUIHandler>().RegisterPronoun(int.Parse(global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString()));
            menuState = 10;

            string remaining = global.GetComponent<scriptNPCData>().KeyToText("?000006");

            global.GetComponent<scriptUIHandler>().ShowMessage(remaining, false, string.Empty, false);
            timer = 1f;
        }

        //Costume selection phase
        if (menuState == 10)
        {
            //Read directional input and adjust costume selection
            if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && timer < 0)
            {
                // Right and left cycle costumeIndex through 0–6 with wrap-around and redraw the
                // outfit, and a 0.2 second timer limits the rate. For example, right at 6 gives 0,
                // and left at 0 gives 6.
                costumeIndex += 1;

                if (costumeIndex > 6)
                {
                    costumeIndex = 0;
                }

                player.GetComponent<scriptOWPlayer>().ChangeOutfit(costumeIndex, colorIndex);

                timer = 0.2f;
            }

            if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && timer < 0)
            {
                costumeIndex -= 1;

                if (costumeIndex < 0)
                {
                    costumeIndex = 6;
                }

                player.GetComponent<scriptOWPlayer>().ChangeOutfit(costumeIndex, colorIndex);

                timer = 0.2f;
            }

            //Transition to outfit ready state
            if (global.GetComponent<scriptUIHandler>().MessageComplete() || (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && timer < 0))
            {
                // Entered when the message finishes or accept is pressed. SetMessageComplete
                // closes the current message before the color prompt is shown.
                menuState = 11;
                global.GetComponent<scriptUIHandler>().SetMessageComplete();

                string remaining = global.GetComponent<scriptNPCData>().KeyToText("?000526");

                global.GetComponent<scriptUIHandler>().ShowMessage(remaining, false, string.Empty, false);
                timer = 0.3f;
            }


        }

        //Style selection
        if (menuState == 11)
        {
            //Read directional input and adjust color selection
            if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && timer < 0)
            {
                // Same 0–6 wrap-around, applied to colorIndex.
                colorIndex += 1;

                if (colorIndex > 6)
                {
                    colorIndex = 0;
                }

                player.GetComponent<scriptOWPlayer>().ChangeOutfit(costumeIndex, colorIndex);

                timer = 0.2f;
            }

            if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && timer < 0)
            {
                colorIndex -= 1;

                if (colorIndex < 0)
                {
                    colorIndex = 6;
                }

                player.GetComponent<scriptOWPlayer>().ChangeOutfit(costumeIndex, colorIndex);

                timer = 0.2f;
            }


            //Transition to proper game phase
            if (global.GetComponent<scriptUIHandler>().MessageComplete() || (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && timer < 0))
            {
                // Confirming the color fades out, and after 3 seconds state 15 starts the night
                // scene.
                menuState = 15;
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                timer = 3f;
            }
        }

        if (menuState == 12 && timer < 0)
        {
            // Places a shade sprite at the player with sorting order 99, returns the player to the
            // start spot and shows dialogue1. State 13 then fades out into state 15.
            player.GetComponent<scriptOWPlayer>().FaceDirection(1);
            shadeHold = Instantiate(shade, player.transform.position, Quaternion.identity);
            shadeHold.GetComponent<SpriteRenderer>().sortingOrder = 99;

            player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f, 40.5f, 0f));

            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            string remaining = global.GetComponent<scriptNPCData>().KeyToText(dialogue1);

            global.GetComponent<scriptUIHandler>().ShowMessage(remaining, false, string.Empty, false);

            menuState = 13;

        }


        if (menuState == 13 && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();

            menuState = 15;
            timer = 3f;
        }

        //Put this here to shorten the bit from teleport to start
        if (menuState == 14)
        {
            //Finish menu -> teleport to inside house -> start
            if (timer < 0 && arbiPhase == 0)
            {
                // First finish phase, reached from a load with arbiPhase 0. It clears opening
                // objects, resets the world loader quadrants and returns dad to his start. The
                // day/night cycle is turned on only when the player is on layer 0. The follow
                // monster goes back to its start unless flagCanLeave is set, and music is unmuted.
                Destroy(shadeHold);

                worldLoader.GetComponent<scriptWorldLoader>().QuadrantReset();

                if (bethSceneHolder != null)
                {
                    Destroy(bethSceneHolder.gameObject);
                }

                if (dad != null && dad.transform.position != dadSpot)
                {
                    dad.transform.position = dadSpot;
                }

                if (player.GetComponent<scriptOWPlayer>().GetLayer() == 0)
                {
                    global.GetComponent<scriptDayNightCycle>().MakeActive();
                    global.GetComponent<scriptDayNightCycle>().Toggle(true);
                }
                else
                {
                    global.GetComponent<scriptDayNightCycle>().Toggle(false);
                }

                //Readjust the position of the follow monster
                //if not loaded
                if (followMonster == null)
                {
                    followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");
                }

                if (!global.GetComponent<scriptEventBools>().GetValue("flagCanLeave"))
                {
                    followMonster.GetComponent<scriptFollowMonster>().JumpTo(followMonPos);
                }
                global.GetComponent<scriptJukebox>().Mute(false);

                // The radar is enabled from the saved flag.
                if (global.GetComponent<scriptEventBools>().GetValue("flagUseRadar")) {
                    player.GetComponent<scriptOWPlayer>().canUseRadar = true;
                }

                arbiPhase = 1;
                timer = 0.5f;

                // The child from the opening is removed, and phase 1 also destroys any object
                // still named playerChild.
                Destroy(playerChild);
            }

            if (timer < 0 && arbiPhase == 1)
            {

                // A seed of -1 causes a new seed to be generated.
                if (global.GetComponent<scriptDifficulties>().GetRNGSeed() == -1)
                {
                    global.GetComponent<scriptDifficulties>().GenerateRNGSeed();
                }

                // Both paths end here, so any leftover opening objects found by name are destroyed
                // if they still exist.
                GameObject go = GameObject.Find("bethOpening(Clone)");
                if (go != null)
                {
                    Destroy(go.gameObject);
                }

                if (dad != null && dad.transform.position != dadSpot)
                {
                    dad.transform.position = dadSpot;
                }

                GameObject go2 = GameObject.Find("playerChild");
                if (go2 != null)
                {
                    Destroy(go2.gameObject);
                }

                if (spawnPointController == null)
                {
                    spawnPointController = GameObject.FindGameObjectWithTag("OWSpawnController");
                }

                // Generates overworld spawns after the world and camera are back in place.
                spawnPointController.GetComponent<scriptOWSpawnController>().Generate();
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();

                //Reset the screen
                global.GetComponent<scriptScreenEffects>().CameraReset();

                // The farm track is started only for a new game. A continued game does not start
                // it here.
                if (!chooseContinue)
                {
                    global.GetComponent<scriptJukebox>().Play("Farm");
                    global.GetComponent<scriptJukebox>().Mute(false);

                    //Redundant 
                    global.GetComponent<scriptJukebox>().Play("Farm");
                }

                

                // An empty party gets a generated monster, so that party[0] can be read below.
                if (global.GetComponent<scriptMonsters>().party.Length == 0)
                {
                    global.GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(7, 6, string.Empty), true);
                }

                //Now have the follow monster display the very first monster
                GameObject followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");
                followMonster.GetComponent<scriptFollowMonster>().SetMonster(global.GetComponent<scriptMonsters>().party[0],global.GetComponent<scriptMonsters>().InstanceToPaletteID(global.GetComponent<scriptMonsters>().party[0]));

                player.GetComponent<scriptOWPlayer>().Free();

                //1 in 8 chance to receive some food at the start of the game
                if (chooseContinue && Random.Range(0f, 8f) < 1 && player.GetComponent<scriptOWPlayer>().layer == 0 && global.GetComponent<scriptMonsters>().InstanceToLvl(global.GetComponent<scriptMonsters>().party[0])>0)
                {
                    string message = global.GetComponent<scriptNPCData>().KeyToText("?001039");
                    string mmonname = global.GetComponent<scriptMonsters>().InstanceToName(global.GetComponent<scriptMonsters>().party[0]);

                    message = message.Replace("$m", mmonname);

                    int itemref = Random.Range(0, 2);

                    message = message.Replace("$i", global.GetComponent<scriptInventory>().IndexToName(itemref));
                    global.GetComponent<scriptUIHandler>().ShowMessage(message, true, string.Empty, false);
                    global.GetComponent<scriptInventory>().GiveItem(itemref, 1);

                    //Play the Play nice SFX
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxItem");

                }

                //Destroy Script
                Destroy(gameObject);
            }
        }

    }
}
