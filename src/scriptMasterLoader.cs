/*
 * Runs the client start-up sequence. It loads asset bundles from streaming assets and hands their
 * text assets and bundles to components on the global object and the world loader. It then
 * switches those systems on one step per frame. Start either sets this instance up as the server
 * and destroys the loader, or clears old bundles and builds the platform bundle path. Update then
 * advances phase from 0 to 17, doing one switch case per frame, so each step can rely on the steps
 * before it. OnGUI draws a loading screen while phase is below 17, once ShowDisplay has been
 * called.
 */
using UnityEngine;

public class scriptMasterLoader : MonoBehaviour
{
    /// <summary>
    /// Starts false and is set on the first Update, which moves phase from -1 to 0 so loading
    /// begins on that same frame.
    /// </summary>
    bool beginLoad = false;
    /// <summary>
    /// Gains one timestamped line for each finished loading step.
    /// </summary>
    string displayString = "";
    /// <summary>
    /// Progress fraction (phase / 17) that OnGUI uses to scale the green bar's width.
    /// </summary>
    float percLoaded = 0f;
    public bool serverInstance;
    public GameObject serverCamera;
    public GameObject server;
    public GUISkin myStyle;
    public Texture2D black;
    public Texture2D green;
    /// <summary>
    /// Frames of the loading-screen animation. Index 0 is drawn first, so the array needs at least
    /// one sprite.
    /// </summary>
    public Sprite[] alfric;

    /// <summary>
    /// Kept as a field because case 0 loads it and cases 4 and 5 read assets from it on later
    /// frames.
    /// </summary>
    AssetBundle abXML;

    AssetBundle abFollowMonster;
    AssetBundle abMonster;
    
    /// <summary>
    /// Map bundles loaded in case 3: the n1 fields come from the "-1" folders and the 0 fields from
    /// the "0" folders. All are passed to the world loader in case 14.
    /// </summary>
    AssetBundle abMapGroundn1;
    AssetBundle abMapGround0;
    AssetBundle abMapGroundUpn1;
    AssetBundle abMapGroundUp0;
    AssetBundle abMapObjectn1;
    AssetBundle abMapObject0;
    AssetBundle abMapObjectUpn1;
    AssetBundle abMapObjectUp0;
    AssetBundle abMapToppern1;
    AssetBundle abMapTopper0;


    /// <summary>
    /// Built in Start. For example, on "nx" it becomes streamingAssetsPath +
    /// "/AssetBundles/Switch/". A platform outside the checked list gets no subfolder.
    /// </summary>
    string assetPath = "";

    public GameObject globalObj;

    public GameObject eggArena;
    public GameObject transformArena;

    public GameObject worldLoader;

    public GameObject bin;

    /// <summary>
    /// Counts down every Update. Only phase 16 reads it, after phase 15 sets it to 1 second.
    /// </summary>
    float timer;
    public bool showDisply = false;
    float animTimer = 0f;
    int animIndex = 0;

    /// <summary>
    /// -1 before the first Update, 0 to 16 while loading, and 17 when done, which stops both the
    /// switch in Update and the drawing in OnGUI.
    /// </summary>
    int phase = -1; 

    void Start()
    {
        // Server path: mark the NetworkHandler as server, activate the server objects and remove
        // this loader instead of loading client assets.
        if (serverInstance)
        {
            server.GetComponent<NetworkHandler>().isServer = true;
            server.SetActive(true);
            serverCamera.SetActive(true);
            Destroy(gameObject);
        }
        else
        {
            // Unloads every loaded bundle and its loaded objects before the LoadFromFile calls
            // below, so they don't collide with bundles that are still loaded.
            AssetBundle.UnloadAllAssetBundles(true);
            System.GC.Collect();
            assetPath = Application.streamingAssetsPath + "/AssetBundles/";
            string pl = globalObj.GetComponent<scriptPlatform>().GetPlatform();
            // "nx" maps to the Switch bundle folder; "pc", "mac" and "android" share the PC
            // folder.
            if (pl == "nx") { assetPath += "Switch/"; } else if (pl == "pc" || pl == "mac" || pl == "android") { assetPath += "PC/"; }
            displayString = System.DateTime.Now + " : Loader ready...\n";
        }
    }

    /// <summary>
    /// Turns on the loading-screen drawing and starts the loader's audio, which phase 16 later
    /// fades out.
    /// </summary>
    public void ShowDisplay() { showDisply = true; GetComponent<AudioSource>().Play();  }

    void OnGUI()
    {
        if (phase < 17 && showDisply)
        {
            GUI.skin = myStyle;
            // The bar starts at 24.7% of the screen width and reaches 54.3% of the width at full
            // progress. For example, at phase 8 percLoaded is 8/17 ≈ 0.47, so the bar is about
            // 25.6% of the screen wide.
            GUI.DrawTexture(new Rect(Screen.width * 0.247f, Screen.height * 0.858f, Screen.width * 0.543f * percLoaded, Screen.height * 0.08f), green);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), black);

            GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.27f, 0.3f * Screen.width, 0.55f * Screen.height), alfric[animIndex].texture);

            // The animation moves to the next sprite each time animTimer drops below zero, then
            // waits another 0.5 seconds, wrapping back to frame 0 after the last sprite.
            animTimer -= Time.deltaTime;
            if(animTimer < 0f)
            {
                animTimer = 0.5f;
                animIndex++;
                if(animIndex == alfric.Length) { animIndex = 0; }
            }

            // percLoaded is updated after drawing, so the bar reflects the phase seen on the
            // previous GUI call.
            percLoaded = (float)phase / 17f;
        }
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (phase < 17)
        {
            // First frame only: phase changes from -1 to 0 here, so case 0 runs in this same
            // Update.
            if (!beginLoad)
            {
                displayString += System.DateTime.Now + " : Global now active...\n";
                beginLoad = true;
                phase = 0;
            }
            // Exactly one case runs per frame, and each case sets the next phase. The work is
            // spread over frames, and each step runs only after everything it depends on.
            switch (phase)
            {
                case 0:
                    abXML = AssetBundle.LoadFromFile(assetPath + "xml");
                    displayString += System.DateTime.Now + " : XML Assets Loaded...\n";
                    Debug.Log("XML loaded");
                    phase = 1;
                    break;
                case 1:
                    abFollowMonster = AssetBundle.LoadFromFile(assetPath + "followmonster");
                    displayString += System.DateTime.Now + " : FollowMonsters Loaded...\n";
                    Debug.Log("FollowMonsters loaded");
                    phase = 2;
                    break;
                case 2:
                    abMonster = AssetBundle.LoadFromFile(assetPath + "monster");
                    // The monster bundle is handed to scriptMonsters so that component can load
                    // sprites from it later.
                    globalObj.GetComponent<scriptMonsters>().abMonsterSprite = abMonster;
                    displayString += System.DateTime.Now + " : Monsters Loaded...\n";
                    Debug.Log("Monsters loaded");
                    phase = 3;
                    break;
                case 3:
                    // All ten map bundles load in this single frame. They stay in fields until the
                    // world loader takes them in case 14.
                    abMapGroundn1 = AssetBundle.LoadFromFile(assetPath + "worldmap/ground/-1");
                    abMapGround0 = AssetBundle.LoadFromFile(assetPath + "worldmap/ground/0");
                    Debug.Log("Ground loaded");
                    abMapGroundUpn1 = AssetBundle.LoadFromFile(assetPath + "worldmap/groundup/-1");
                    abMapGroundUp0 = AssetBundle.LoadFromFile(assetPath + "worldmap/groundup/0");
                    Debug.Log("GroundUp loaded");
                    abMapObjectn1 = AssetBundle.LoadFromFile(assetPath + "worldmap/objects/-1");
                    abMapObject0 = AssetBundle.LoadFromFile(assetPath + "worldmap/objects/0");
                    Debug.Log("objects loaded");
                    abMapObjectUpn1 = AssetBundle.LoadFromFile(assetPath + "worldmap/objectsup/-1");
                    abMapObjectUp0 = AssetBundle.LoadFromFile(assetPath + "worldmap/objectsup/0");
                    Debug.Log("objectsUp loaded");
                    abMapToppern1 = AssetBundle.LoadFromFile(assetPath + "worldmap/topper/-1");
                    abMapTopper0 = AssetBundle.LoadFromFile(assetPath + "worldmap/topper/0");
                    Debug.Log("toppers loaded");
                    displayString += System.DateTime.Now + " : Map Data Loaded...\n";
                    phase = 4;
                    break;
                case 4:
                    // Reads named TextAssets from the XML bundle loaded in case 0. The `as` cast
                    // gives null if an asset is missing or is not a TextAsset.
                    globalObj.GetComponent<scriptNPCData>().xmlNPCFile = abXML.LoadAsset("npc") as TextAsset;
                    globalObj.GetComponent<scriptNPCData>().npcDialogueCSV = abXML.LoadAsset("textLibrary") as TextAsset;
                    displayString += System.DateTime.Now + " : Text Database Loaded...\n";
                    Debug.Log("Text Database Loaded");
                    phase = 5;
                    break;
                case 5:
                    // Fills the raw database fields on scriptMonsters. Its InitializeData call in
                    // case 12 comes after these fields are set.
                    globalObj.GetComponent<scriptMonsters>().xmlAbsoluteFusionsRaw = abXML.LoadAsset("absoluteFusion") as TextAsset;
                    globalObj.GetComponent<scriptMonsters>().xmlAttacksRaw = abXML.LoadAsset("attackDB") as TextAsset;
                    globalObj.GetComponent<scriptMonsters>().xmlMonstersRaw = abXML.LoadAsset("monsterDB") as TextAsset;
                    globalObj.GetComponent<scriptMonsters>().xmlQuirksRaw = abXML.LoadAsset("quirkDB") as TextAsset;
                    globalObj.GetComponent<scriptMonsters>().xmlTransformationsRaw = abXML.LoadAsset("transformationsDB") as TextAsset;
                    displayString += System.DateTime.Now + " : Monster Database Loaded...\n";
                    Debug.Log("Monster Database Loaded");
                    phase = 6;
                    break;
                case 6:
                    // The global object is activated only after its data fields were filled in
                    // cases 2, 4 and 5.
                    globalObj.SetActive(true);
                    displayString += System.DateTime.Now + " : Global now live...\n";
                    Debug.Log("Global now live");
                    phase = 7;
                    break;
                case 7:
                    // Cases 7 to 10 enable the global components in groups of three. Case 8 also
                    // sets scriptEventBools.initialized.
                    globalObj.GetComponent<scriptNPCData>().enabled = true;
                    globalObj.GetComponent<scriptMonsters>().enabled = true;
                    globalObj.GetComponent<scriptInputManager>().enabled = true;
                    displayString += System.DateTime.Now + " : Global components loaded (1/7)...\n";
                    Debug.Log("Global components loaded(1 / 7)");
                    phase = 8;
                    break;
                case 8:
                    globalObj.GetComponent<scriptUIHandler>().enabled = true;
                    globalObj.GetComponent<scriptInventory>().enabled = true;
                    globalObj.GetComponent<scriptEventBools>().enabled = true;
                    globalObj.GetComponent<scriptEventBools>().initialized = true;
                    displayString += System.DateTime.Now + " : Global components loaded (2/7)...\n";
                    Debug.Log("Global components loaded(2 / 7)");
                    phase = 9;
                    break;
                case 9:
                    globalObj.GetComponent<scriptJukebox>().enabled = true;
                    globalObj.GetComponent<scriptScreenEffects>().enabled = true;
                    globalObj.GetComponent<scriptMemory>().enabled = true;
                    displayString += System.DateTime.Now + " : Global components loaded (3/7)...\n";
                    Debug.Log("Global components loaded(3 / 7)");
                    phase = 10;
                    break;
                case 10:
                    globalObj.GetComponent<scriptDayNightCycle>().enabled = true;
                    globalObj.GetComponent<scriptObjectLayerHandler>().enabled = true;
                    globalObj.GetComponent<scriptSaveFileHandler>().enabled = true;
                    displayString += System.DateTime.Now + " : Global components loaded (4/7)...\n";
                    Debug.Log("Global components loaded(4 / 7)");
                    phase = 11;
                    break;
                case 11:
                    // Runs after the NPC text assets were set in case 4 and the component was
                    // enabled in case 7.
                    globalObj.GetComponent<scriptNPCData>().InitializeData();
                    displayString += System.DateTime.Now + " : Global components loaded (5/7)...\n";
                    Debug.Log("Global components loaded(5 / 7)");
                    phase = 12;
                    break;
                case 12:
                    // Runs after the monster databases were set in case 5 and the component was
                    // enabled in case 7.
                    globalObj.GetComponent<scriptMonsters>().InitializeData();
                    displayString += System.DateTime.Now + " : Global components loaded (6/7)...\n";
                    Debug.Log("Global components loaded(7 / 7)");
                    phase = 13;
                    break;
                case 13:
                    globalObj.GetComponent<scriptUIHandler>().InitializeData();
                    globalObj.GetComponent<scriptInventory>().InitiailizeData();
                    // The network client and both arenas are switched on only after all global
                    // data has been initialized.
                    globalObj.GetComponent<NetClient>().enabled = true;
                    transformArena.SetActive(true);
                    eggArena.SetActive(true);
                    displayString += System.DateTime.Now + " : Global components loaded (7/7)...\n";
                    Debug.Log("Global components loaded(FULL)");
                    phase = 14;
                    break;
                case 14:
                    // Every map bundle is assigned before the world loader is activated, so its
                    // components have the bundles when it goes live.
                    worldLoader.GetComponent<scriptWorldLoader>().abMapGroundn1 = abMapGroundn1;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapGround0 = abMapGround0;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapGroundUpn1 = abMapGroundUpn1;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapGroundUp0 = abMapGroundUp0;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapObjectn1 = abMapObjectn1;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapObject0 = abMapObject0;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapObjectUpn1 = abMapObjectUpn1;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapObjectUp0 = abMapObjectUp0;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapToppern1 = abMapToppern1;
                    worldLoader.GetComponent<scriptWorldLoader>().abMapTopper0 = abMapTopper0;
                    worldLoader.SetActive(true);
                    displayString += System.DateTime.Now + " : World Loader loaded...\n";
                    Debug.Log("World Loader loaded");
                    phase = 15;
                    break;
                case 15:
                    displayString += System.DateTime.Now + " : Final step...\n";
                    // Activates bin and starts a fade to black, then gives phase 16 one second via
                    // timer.
                    bin.SetActive(true);
                    globalObj.GetComponent<scriptScreenEffects>().FadeToBlack();
                    phase = 16;
                    timer = 1f;
                    Debug.Log("Final step");
                    break;
                case 16:
                    // Volume drops by 0.5 per second. Starting from 1.0, it is about 0.5 when the
                    // one-second timer runs out.
                    GetComponent<AudioSource>().volume -= Time.deltaTime / 2f;
                    // Ends the sequence when the timer expires, or earlier if Return or Backspace
                    // is pressed. Setting phase to 17 stops both Update's switch and OnGUI's
                    // drawing.
                    if(timer < 0f || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Backspace) )
                    {
                        phase = 17;
                        globalObj.GetComponent<scriptScreenEffects>().FadeFromBlack();
                        Debug.Log("Fading from black");
                    }
                    break;
            }
        }
        
        
    }
}
