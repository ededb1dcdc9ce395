/*
 * Streams a tile-based overworld around the player in square "slates" keyed by "x,y" strings. On a
 * timer, Refresh works out the player's slate and which ninth of it the player stands in, and
 * picks that slate plus three neighbours. WorldLoad then spends one frame per step: it culls
 * out-of-range slate objects back into pooled arrays, then loads ground, water, object,
 * upper-level and topper sprites for the four picked slates. Sprites come from per-layer asset
 * bundles, or from Resources when a registered player island covers that slate. Textures of the
 * current slate's sprites are copied into pixel arrays, which IsPositionOpen and IsPositionOpenTop
 * sample to judge walkability. Placed objects are named "prefix?layer#x,y"; GameObject.Find
 * lookups and culling both parse that name, so naming, tags and pools must stay in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs entirely from Unity callbacks: Start primes the first slate and quadrant, and Update
/// advances the wind clocks and the staged world load every frame.
/// </summary>
public class scriptWorldLoader : MonoBehaviour {
    /// <summary>
    /// Shader given to ground and object slates; toppers get the standard shader instead.
    /// </summary>
    public Shader enviro;
    public Shader standard;

    /// <summary>
    /// Scene object destroyed once in Start through DeleteAtRuntime.
    /// </summary>
    public GameObject deleteAtRuntime;
    public GameObject global;

    /// <summary>
    /// Collider, world and water slate prefabs; in this code slates are only handed out from the
    /// two pool arrays and are never instantiated.
    /// </summary>
    public GameObject colliderTile;
    public GameObject worldSlate;
    public GameObject waterSlate;

    /// <summary>
    /// Slate size in world units; every world-to-slate conversion floors position / size, so
    /// negative positions map to negative slate keys.
    /// </summary>
    public int slateWidth;
    public int slateHeight;

    /// <summary>
    /// Tile size in world units; slate coordinates in this code are derived from slateWidth and
    /// slateHeight instead.
    /// </summary>
    public float tileWidth;
    public float tileHeight;

    /// <summary>
    /// Pixels per tile in the map textures; a slate texture row therefore holds slateWidth *
    /// pixelTileWidth pixels, the stride used in every pixel index below.
    /// </summary>
    public int pixelTileWidth;
    public int pixelTileHeight;

    /// <summary>
    /// Row-major pixel copies of the current slate's ground, object and topper textures, filled by
    /// UpdatePixels; an empty object layer is stored as null, while ground and topper keep their
    /// previous contents when no sprite is found.
    /// </summary>
    public Color32[] curSlatePixelsGround;
    public Color32[] curSlatePixelsObj;
    public Color32[] curSlatePixelsTop;
    public GameObject player;
    private float timer;

    /// <summary>
    /// Active map layer; only -1 and 0 have asset bundles, so any other value loads no bundle
    /// sprites.
    /// </summary>
    public int layer = 0;
    public int subLayer = 0;

    /// <summary>
    /// Slate key "x,y" the pixel arrays and quadrant were last computed for.
    /// </summary>
    public string curSlate = "0,0";
    /// <summary>
    /// Seconds between the periodic Refresh calls made from WorldLoad.
    /// </summary>
    public float timerSeconds = 4f;

    public Material matEnv;
    public Material matWater;
    /// <summary>
    /// When false, DestroyUnneeded returns every water slate to its pool.
    /// </summary>
    bool drawWater = true; //water ground layer yes/no
    /// <summary>
    /// Progress through WorldLoad's steps: 0 culls, 1 to 8 load ground or objects for one of the
    /// four quadHold slates, and 9 or more means idle until Refresh resets it to 0.
    /// </summary>
    int loadStep = 1;

    string[] novemHold;
    /// <summary>
    /// The four slate keys from GetTri for the current quadrant; index 0 is always the player's own
    /// slate.
    /// </summary>
    string[] quadHold;

    /// <summary>
    /// Wind phase values that Update sweeps from 1 down to -1 and wraps.
    /// </summary>
    public float windClock = 1f;

    AsyncOperation async;

    /// <summary>
    /// Object pools; a null entry is a free slot, and a non-null entry is an idle slate ready to be
    /// pulled.
    /// </summary>
    public GameObject[] slateQueue;
    public GameObject[] waterQueue;

    Sprite[] groundsn2;
    Sprite[] groundsn1;
    Sprite[] grounds0;
    Sprite[] grounds1;
    Sprite[] grounds2;
    Sprite[] groundsUpn2;
    Sprite[] groundsUpn1;
    Sprite[] groundsUp0;
    Sprite[] groundsUp1;
    Sprite[] groundsUp2;

    Sprite[] objectsn2;
    Sprite[] objectsn1;
    Sprite[] objects0;
    Sprite[] objects1;
    Sprite[] objects2;
    Sprite[] objectsUpn2;
    Sprite[] objectsUpn1;
    Sprite[] objectsUp0;
    Sprite[] objectsUp1;
    Sprite[] objectsUp2;

    Sprite[] toppers0;
    Sprite[] toppersn1;

    Sprite[] waters0;

    public float windClockAlt;

    public GameObject[] miniCoral;

    /// <summary>
    /// Single-entry cache for IsPositionOpen: the last position a player query checked and its
    /// result; UpdatePixels clears the position so stale results are not reused after the pixels
    /// change.
    /// </summary>
    Vector3 cachePositionCheck = Vector3.zero;
    int cachePositionOpen = 0;

    //Isle Stuff//
    public string[] isleSlateList;
    /// <summary>
    /// Per-island data set by RegisterIsland: index 0 holds the shapeId argument and index 1 the
    /// tilesetId argument; EraseIsland replaces the array with an empty one.
    /// </summary>
    int[] island0;
    int[] island1;
    int[] island2;
    int[] island3;
    int[] tamer0;
    int[] tamer1;
    int[] tamer2;
    int[] tamer3;
    string[] tamerParty0;
    string[] tamerParty1;
    string[] tamerParty2;
    string[] tamerParty3;
    /// <summary>
    /// Index 0 to 3 of the registered island, or -1 for none; while it is not -1 on layer 0, slates
    /// named in isleSlateList load island sprites from Resources.
    /// </summary>
    public int playerIslandID = -1;
    public GameObject isleDoor;
    public GameObject isleHouseTransition;
    public GameObject isleCaveTransition;
    public GameObject isleCaveTransition2;
    public GameObject isleHouseLeaveTransition;
    //Isle Stuff//

    //AssetBudnle Manager//
    public AssetBundle abMapGroundn1;
    /// <summary>
    /// Asset bundles by sprite kind, layer -1 ("n1") and layer 0; ResourcePullFromAssetBundle reads
    /// them without checking for null, so those needed by the active layer must be assigned before
    /// loading starts.
    /// </summary>
    public AssetBundle abMapGround0;

    public AssetBundle abMapGroundUpn1;
    public AssetBundle abMapGroundUp0;

    public AssetBundle abMapObjectn1;
    public AssetBundle abMapObject0;

    public AssetBundle abMapObjectUpn1;
    public AssetBundle abMapObjectUp0;

    public AssetBundle abMapToppern1;
    public AssetBundle abMapTopper0;
    //AssetBudnle Manager//
    //Current Quadrant on column//
    string quadrant = string.Empty;

    /// <summary>
    /// Counts down and resets every half second in Update.
    /// </summary>
    float pixelVerifyClock = 0.5f;
    /// <summary>
    /// Object sprite name without its leading type letter, e.g. "o3,4" gives "3,4"; IsPositionOpen
    /// compares it with curSlate to detect stale pixel data.
    /// </summary>
    string lastReadPixels = string.Empty;
    //Current Quadrant on column//
    // Use this for initialization
    void Start() {
        // Order matters: Refresh(0) sets layer, curSlate, the pixel arrays and quadHold, and sets
        // loadStep to 0 when the quadrant changes, so the first WorldLoad steps cull and load
        // around the player.
        DeleteAtRuntime();
        Refresh(0);
        BuildQueue();
        timer = timerSeconds;
    }

    //Current Quadrant on column//

    public void QuadrantReset() {
        // Clearing the quadrant makes the next Refresh see a quadrant change, so it rebuilds
        // quadHold and restarts the load steps.
        quadrant = string.Empty;
    }
    //Current Quadrant on column//

    void BuildQueue() {
    }

    /// <summary>
    /// Takes the first occupied slot of the chosen pool and empties it. Slates are tagged
    /// "WorldSlate", made visible and given matEnv; water is tagged "WaterSlate" and made visible.
    /// These tags are how the culling passes find live objects. For any other type, or an empty
    /// pool, the result is null and an error is logged.
    /// </summary>
    GameObject PullFromQueue(string type) {   //Used for slates. Feeding new content into the call center from the queue
        GameObject cachedObj = null;
        //Used for slates and water
        if (type == "slate") {              //Case is slate for worldslate and colliders
            for (int i = 0; i < slateQueue.Length; i++) {
                if (slateQueue[i] != null) {                    //if there's an object, pull it out
                    cachedObj = slateQueue[i];
                    slateQueue[i] = null;
                    i = slateQueue.Length;
                }
            }
            // The slate branch sets these properties without a null check, unlike the water branch
            // below.
            cachedObj.tag = "WorldSlate";
            cachedObj.GetComponent<SpriteRenderer>().enabled = true;
            cachedObj.GetComponent<Renderer>().material = matEnv;
        }
        if (type == "water") {              //Case is slate for worldslate and colliders
            for (int i = 0; i < waterQueue.Length; i++) {
                if (waterQueue[i] != null) {                    //if there's an object, pull it out
                    cachedObj = waterQueue[i];
                    waterQueue[i] = null;
                    i = waterQueue.Length;
                }
            }

            // The water branch checks for null before touching the object, so an empty water pool
            // reaches the error log below.
            if (cachedObj != null) {
                cachedObj.tag = "WaterSlate";
                cachedObj.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        
        if (cachedObj == null) {                                                                //If it came back null then we're out of objs
            Debug.LogError("OUT OF SLATES! :" + type);
        }
        else {
            
        }
        return cachedObj;
    }
    
    /// <summary>
    /// Returns an object to the first free slot of its pool. Every type loses its tag, so
    /// FindGameObjectsWithTag no longer sees it, and every type except water also loses its sprite.
    /// Slates additionally have buffer slots 0 and 1 cleared and their renderer hidden. Types other
    /// than "slate" and "water" (DestroyAll passes "collider") are only cleared and untagged, and
    /// go into neither pool. If the pool has no free slot, the object stays out of the pool.
    /// </summary>
    void AddToQueue(string type, GameObject obj) {    //Called when entity leaves bounds of reference - add to queue/hold area to be re-pooled
        // Water slates keep their sprite across pooling; only ground-type slates get a new sprite
        // on reuse.
        if (type != "water") {
            obj.GetComponent<SpriteRenderer>().sprite = null;
        }
        obj.tag = "Untagged";
        // Renaming to "EmptySlate" drops the "#x,y" part, so GameObject.Find on a slate key no
        // longer matches a pooled object.
        if (type == "slate") {
            obj.name = "EmptySlate";
            obj.GetComponent<SpriteRenderer>().enabled = false;
            obj.GetComponent<scriptWorldSlate>().buffer[0] = null;
            obj.GetComponent<scriptWorldSlate>().buffer[1] = null;
            for (int i = 0; i < slateQueue.Length; i++) {           //cycle through
                if (slateQueue[i] == null) {                //if obj is null, then this is a place we can send the object back to
                    slateQueue[i] = obj;
                    i = slateQueue.Length;
                }
            }
        }
        if (type == "water") {
            obj.name = "WaterSlate";
            obj.GetComponent<SpriteRenderer>().enabled = false;
            for (int i = 0; i < waterQueue.Length; i++) {           //cycle through
                if (waterQueue[i] == null) {                //if obj is null, then this is a place we can send the object back to
                    waterQueue[i] = obj;
                    i = waterQueue.Length;
                }
            }
        }
    }

    /// <summary>
    /// Maps a sprite kind and slate file name to a sprite. The kind string picks the Resources
    /// folder name, and its first letter becomes the asset name prefix, e.g. "ground" with "3,4"
    /// looks for "g3,4". With getPixMode set, a bundle miss retries with an "a" suffix, so "3,4"
    /// falls back to "3,4a".
    /// </summary>
    Sprite GrabResourceQuick(string type, string filename, bool getPixMode) {
        Sprite result = null;

        string basefilename = string.Empty;
        switch (type) {
            case "topper":
                basefilename = "tileToppers";
                break;
            case "object":
                basefilename = "tileObjects";
                break;
            case "objectUp":
                basefilename = "tileObjectsUp";
                break;
            case "ground":
                basefilename = "tileGround";
                break;
            case "groundUp":
                basefilename = "tileGroundUp";
                break;
            case "water":
                basefilename = "tileWater";
                break;
        }

        // Island override applies only on layer 0, with an island registered, and when the file
        // name equals an entry in isleSlateList exactly; a quarter name such as "3,4a" matches
        // only if listed itself.
        bool overridePlay = false;
        if(playerIslandID != -1 && layer==0) {
            for (int i = 0; i <isleSlateList.Length; i++) { 
                if(isleSlateList[i] == filename) {
                    overridePlay = true;
                }
            }
        }    //Exclusion template

        // Island sprites come from Resources at "Tilesets/isles/{entry
        // 0}/{folder}/{layer}/{letter}{filename}-{entry 1}". With island0 = [2,5], topper "3,4"
        // loads "Tilesets/isles/2/tileToppers/0/t3,4-5". There is no "a" retry on this path.
        if (overridePlay == true) {
            int islandAssetId = 0;
            int islandTilsetShapeId = 0;
            switch (playerIslandID) {
                case 0:
                    islandAssetId = island0[0];
                    islandTilsetShapeId = island0[1];
                    break;
                case 1:
                    islandAssetId = island1[0];
                    islandTilsetShapeId = island1[1];
                    break;
                case 2:
                    islandAssetId = island2[0];
                    islandTilsetShapeId = island2[1];
                    break;
                case 3:
                    islandAssetId = island3[0];
                    islandTilsetShapeId = island3[1];
                    break;
            }

            // For a "water" kind the switch above sets the folder to "tileWater", though
            // ResourcePullFromAssetBundle has no water case and returns null.
            result = Resources.Load<Sprite>("Tilesets/isles/"+islandAssetId+"/"+ basefilename +"/"+ layer + "/" + type[0].ToString() + filename + "-"+ islandTilsetShapeId);
        }
        else {
            // Normal path: the bundle for the current layer and kind.
            result = ResourcePullFromAssetBundle(layer, type, filename);  //Normal pull
            if (result == null && getPixMode == true) {
                result = ResourcePullFromAssetBundle(layer, type, filename + "a"); //Pixel alt mode return sprite 'a'
            }
        }
        return result;
    }


    /// <summary>
    /// Chooses one of ten bundles by kind and layer, and loads the asset named kind initial +
    /// filename. Kinds "ground" and "groundUp" both use the "g" prefix, and "object" and "objectUp"
    /// both use "o"; the difference comes only from the bundle. Unknown kinds and layers other than
    /// -1 and 0 return null.
    /// </summary>
    Sprite ResourcePullFromAssetBundle(int layer, string type, string filename) {
        Sprite result = null;
        switch (type) {    //search for the object with given type, layer, and name
            case "ground":
                switch (layer) {
                    case -1:
                        result = abMapGroundn1.LoadAsset<Sprite>(type[0]+filename);
                        break;
                    case 0:
                        result = abMapGround0.LoadAsset<Sprite>(type[0] + filename);
                        break;
                }
                break;

            case "groundUp":
                switch (layer) {
                    case -1:
                        result = abMapGroundUpn1.LoadAsset<Sprite>(type[0] + filename);
                        break;
                    case 0:
                        result = abMapGroundUp0.LoadAsset<Sprite>(type[0] + filename);
                        break;
                }
                break;

            case "object":
                switch (layer) {
                    case -1:
                        result = abMapObjectn1.LoadAsset<Sprite>(type[0] + filename);
                        break;
                    case 0:
                        result = abMapObject0.LoadAsset<Sprite>(type[0] + filename);
                        break;
                }
                break;
            case "objectUp":
                switch (layer) {
                    case -1:
                        result = abMapObjectUpn1.LoadAsset<Sprite>(type[0] + filename);
                        break;
                    case 0:
                        result = abMapObjectUp0.LoadAsset<Sprite>(type[0] + filename);
                        break;
                }
                break;
            case "topper":
                switch (layer) {
                    case -1:
                        result = abMapToppern1.LoadAsset<Sprite>(type[0] + filename);;
                        break;
                    case 0:
                        result = abMapTopper0.LoadAsset<Sprite>(type[0] + filename);
                        break;
                }
                break;
        }
        if (result == null) {
        }
        return result;
    }

    /// <summary>
    /// Slate key of the player, using floored division so it works for negative positions: with
    /// slateWidth 10 and x = -3, floor(-0.3) = -1, giving column -1.
    /// </summary>
    string GetPlayerSlate() {
        Vector3 pos = player.transform.position;
        int x = Mathf.FloorToInt(pos.x / slateWidth);
        int y = Mathf.FloorToInt(pos.y / slateHeight);
        string playerSlate = x + "," + y;
        return playerSlate;
    }

    /// <summary>
    /// True when pos falls in the slate recorded in curSlate, which may lag the player's real slate
    /// until the next Refresh.
    /// </summary>
    public bool OnCurrentSlate(Vector3 pos) {
        bool result = false;
        int x = Mathf.FloorToInt(pos.x / slateWidth);
        int y = Mathf.FloorToInt(pos.y / slateHeight);
        string refSlate = x + "," + y;
        if (curSlate == refSlate) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Places the ground, upper-ground and topper sprites for slate key p at the slate's centre,
    /// e.g. key "2,-1" with 10x10 slates is centred at (25, -5). The l parameter is unused; the
    /// layer field decides names and sprites. Each part is skipped if an object with its name
    /// already exists, so repeated calls for the same slate do not duplicate it. Sprites are
    /// fetched only on the listed platforms; elsewhere only water is placed.
    /// </summary>
    void LoadSlateGround(string p, int l) {
        string[] split = p.Split(new string[] { "," }, System.StringSplitOptions.None);
        int x = int.Parse(split[0]) * slateWidth;
        int y = int.Parse(split[1]) * slateHeight;

        Vector3 spot = new Vector3(x + slateWidth / 2f, y + slateHeight / 2f, 0);
        // Water sits only on layer 0 and is placed once per slate, found by its "w?0#x,y" name.
        if (layer == 0) {
            if (GameObject.Find("w?" + layer + "#" + p) == null) {
                LoadSlateWater(p, l);
            }
        }

        Sprite basedata = null;

        Sprite bufferA = null;
        Sprite bufferB = null;
        Sprite bufferC = null;
        Sprite bufferD = null;

        Sprite bufferUp = null;

        Sprite topdata = null;

        Sprite topbufferA = null;
        Sprite topbufferB = null;
        Sprite topbufferC = null;
        Sprite topbufferD = null;

        // Ground comes either as one whole sprite or as four quarters "a" to "d" that go into the
        // slate's buffer slots. Toppers work differently: a missing whole sprite is replaced by
        // quarter "a" as the main sprite, and "b" to "d" become topbufferA to C.
        if (global.GetComponent<scriptPlatform>().GetPlatform() == "pc" || global.GetComponent<scriptPlatform>().GetPlatform() == "android" || global.GetComponent<scriptPlatform>().GetPlatform() == "mac" || global.GetComponent<scriptPlatform>().GetPlatform() == "nx") {
            //PL BASE
            basedata = GrabResourceQuick("ground", p, false);
            if (basedata == null) {
                bufferA = GrabResourceQuick("ground", p + "a", false);
                bufferB = GrabResourceQuick("ground", p + "b", false);
                bufferC = GrabResourceQuick("ground", p + "c", false);
                bufferD = GrabResourceQuick("ground", p + "d", false);
            }

            // Topper lookup runs even when ground is missing, so a slate can carry a topper with
            // no ground.
            topdata = GrabResourceQuick("topper", p, false);
            if (topdata == null) {
                topdata = GrabResourceQuick("topper", p + "a", false);
                topbufferA = GrabResourceQuick("topper", p + "b", false);
                topbufferB = GrabResourceQuick("topper", p + "c", false);
                topbufferC = GrabResourceQuick("topper", p + "d", false);
            }

            // Upper ground is fetched separately and placed only inside the ground branch below,
            // so it needs ground "a" or a whole ground sprite to appear.
            bufferUp = GrabResourceQuick("groundUp", p, false);
        }
        
        // Only bufferA is tested, so a slate whose quarters "b" to "d" exist without "a" gets no
        // ground object.
        if(basedata != null || bufferA != null) {
            // Same slate-plus-layer key that DestroyUnneeded parses back: the part before "?" is
            // the kind, the part between "?" and "#" is the layer, and the part after "#" is the
            // slate key.
            if (GameObject.Find("g?" + layer + "#" + p) == null) {
                GameObject slate = PullFromQueue("slate");
                slate.transform.position = spot;
                // Setting name through the renderer renames its GameObject, which is what
                // GameObject.Find matches.
                slate.GetComponent<SpriteRenderer>().name = "g?" + layer + "#" + p;
                if(basedata != null) {
                    slate.GetComponent<SpriteRenderer>().sprite = basedata as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = null;
                }
                else {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = bufferA as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = bufferA as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = bufferB as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = bufferC as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = bufferD as Sprite;   //assign new sprite
                }
                
                slate.GetComponent<SpriteRenderer>().sortingOrder = 1;
                slate.GetComponent<scriptWorldSlate>().AdjustWind();
                slate.GetComponent<Renderer>().material.shader = enviro;

                //Level Up ground if we have one
                if(bufferUp != null) {
                    // The upper-ground object is pulled as a slate but not checked by name first;
                    // it is only reached when the base ground object did not already exist. The
                    // "U" in its name is stripped by DestroyUnneeded before the layer comparison.
                    GameObject slate2 = PullFromQueue("slate");
                    slate2.transform.position = spot;
                    slate2.GetComponent<SpriteRenderer>().name = "g?"+layer+"U#"+p;
                    slate2.GetComponent<SpriteRenderer>().sprite = bufferUp as Sprite;
                    slate2.GetComponent<SpriteRenderer>().sortingOrder = 12;
                }

                // Slates whose x and y keys are both even get a different "_WindOffset" in their
                // material; e.g. "2,-4" does, "3,4" does not.
                if (int.Parse(split[0]) % 2 == 0 && int.Parse(split[1]) % 2 == 0) {
                    slate.GetComponent<Renderer>().material.SetFloat("_WindOffset", 0.78f);
                }
            }
        }

        // Toppers draw at sorting order 17, above objects at 8 and 13 and ground at 1 and 12.
        if (topdata != null) {
            GameObject topper = GameObject.Find("t?" + layer + "#" + p);
            if (topper == null) {
                GameObject slate = PullFromQueue("slate");
                slate.transform.position = spot;
                slate.GetComponent<SpriteRenderer>().name = "t?" + layer + "#" + p;
                slate.GetComponent<SpriteRenderer>().sprite = topdata as Sprite;
                slate.GetComponent<SpriteRenderer>().sortingOrder = 17;
                if (topbufferA != null) {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = topdata as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = topbufferA as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = topbufferB as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = topbufferC as Sprite;   //assign new sprite
                }
                else {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] =  null;
                    slate.GetComponent<scriptWorldSlate>().buffer[1] =  null;
                    slate.GetComponent<scriptWorldSlate>().buffer[2] =  null;
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = null;
                }
                slate.GetComponent<Renderer>().material.shader = standard;
            }
        }
    }

    /// <summary>
    /// Pulls a pooled water slate, centres it on slate key p, and names it "w?{layer}#{p}". The l
    /// parameter is unused, and callers check for an existing water object.
    /// </summary>
    void LoadSlateWater(string p, int l) {  //instanstiate worldslate, give appropriate pos, query and pass in sprite as asset data
        Debug.Log("loading water: " + p);

        string[] split = p.Split(new string[] { "," }, System.StringSplitOptions.None);
        int x = int.Parse(split[0]) * slateWidth;
        int y = int.Parse(split[1]) * slateHeight;
        
        Vector3 spot = new Vector3(x + slateWidth / 2f,y + slateHeight / 2f, 0);
        GameObject slate = PullFromQueue("water");
        slate.transform.position = spot;
        slate.name = "w?" + layer + "#" + p;
    }

    /// <summary>
    /// Loads the object layer (order 8) and the upper object layer (order 13) for slate key p, with
    /// the same name-based duplicate check as ground. A missing whole sprite falls back to quarter
    /// "a" as the main sprite, with "b" to "d" going into buffer slots 1 to 3; the "a" sprite
    /// itself also goes into slot 0.
    /// </summary>
    void LoadSlateObjects(string p, int l) {  //instanstiate worldslate, give appropriate pos, query and pass in sprite as asset data
        string[] split = p.Split(new string[] { "," }, System.StringSplitOptions.None);
        int x = int.Parse(split[0]) * slateWidth;
        int y = int.Parse(split[1]) * slateHeight;

        Vector3 spot = new Vector3(x + slateWidth / 2f, y + slateHeight / 2f, 0);
        Sprite basedata = null;

        Sprite bufferA = null;
        Sprite bufferB = null;
        Sprite bufferC = null;
        Sprite bufferD = null; 

        Sprite bufferUp = null;

        Sprite bufferUpA = null;
        Sprite bufferUpB = null;
        Sprite bufferUpC = null;
        Sprite bufferUpD = null;

        
        if (global.GetComponent<scriptPlatform>().GetPlatform() == "pc" || global.GetComponent<scriptPlatform>().GetPlatform() == "android" || global.GetComponent<scriptPlatform>().GetPlatform() == "mac" || global.GetComponent<scriptPlatform>().GetPlatform() == "nx") {                //Bypass regular load for pixel processing
            basedata = GrabResourceQuick("object", p, false);
            if (basedata == null) {
                basedata = GrabResourceQuick("object", p+"a", false);
                bufferA = GrabResourceQuick("object", p + "b", false);
                bufferB = GrabResourceQuick("object", p + "c", false);
                bufferC = GrabResourceQuick("object", p + "d", false);
            }
            bufferUp = GrabResourceQuick("objectUp", p, false);
            if (bufferUp == null) {
                bufferUp = GrabResourceQuick("objectUp", p + "a", false);
                bufferUpA = GrabResourceQuick("objectUp", p + "b", false);
                bufferUpB = GrabResourceQuick("objectUp", p + "c", false);
                bufferUpC = GrabResourceQuick("objectUp", p + "d", false);
            }
        }
         
        // Buffer slots are filled only when quarter "b" was found; otherwise they are cleared so a
        // reused slate keeps no quarters from an earlier use.
        if (basedata != null) {
            if (GameObject.Find("o?" + layer + "#" + p) == null) {
                GameObject slate = PullFromQueue("slate");
                slate.transform.position = spot;
                slate.GetComponent<SpriteRenderer>().name = "o?" + layer + "#" + p;
                slate.GetComponent<SpriteRenderer>().sprite = basedata as Sprite;
                slate.GetComponent<SpriteRenderer>().sortingOrder = 8;
                slate.GetComponent<Renderer>().material.shader = enviro;
                if (bufferA != null) {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = basedata as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = bufferA as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = bufferB as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = bufferC as Sprite;   //assign new sprite
                }
                else {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = null; 
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = null;
                }
            }
        }


        if (bufferUp != null) {
            if (GameObject.Find("o?" + layer + "U#" + p) == null) {
                GameObject slate = PullFromQueue("slate");
                slate.transform.position = spot;
                slate.GetComponent<SpriteRenderer>().name = "o?" + layer + "U#" + p;
                slate.GetComponent<SpriteRenderer>().sprite = bufferUp as Sprite;
                slate.GetComponent<SpriteRenderer>().sortingOrder = 13;
                if (bufferUpA != null) { 
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = bufferUp as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = bufferUpA as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = bufferUpB as Sprite;   //assign new sprite
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = bufferUpC as Sprite;   //assign new sprite
                }
                else {
                    slate.GetComponent<scriptWorldSlate>().buffer[0] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[1] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[2] = null;
                    slate.GetComponent<scriptWorldSlate>().buffer[3] = null;
                }
                slate.GetComponent<Renderer>().material.shader = enviro;
            }
        }
    }


    /// <summary>
    /// Concatenates one digit per colour into a number, e.g. digits "1", "0", "3" become 103, and
    /// "0", "0", "7" become 7. The result is -1 only when the combined string is "XXX".
    /// </summary>
    public int ItemColorToNumber(Color first, Color second, Color third) {
        int result = -1;
        string bundle = "" + RGBtoNum(first) + RGBtoNum(second) + RGBtoNum(third);
        if (bundle != "XXX") {
            result = int.Parse(bundle);
        }
        return result;
    }

    /// <summary>
    /// Matches the colour's components exactly against a fixed list and returns its digit as a
    /// string; any colour not in the list gives "0".
    /// </summary>
    public string RGBtoNum(Color t) {
        string result = "0";
        if (t.r == 1 && t.g == 1 && t.b == 1) {
            result = "0";
        } else if (t.r == 237 && t.g == 28 && t.b == 36) {
            result = "1";
        } else if (t.r == 63 && t.g == 72 && t.b == 204) {
            result = "2";
        } else if (t.r == 34 && t.g == 177 && t.b == 76) {
            result = "3";
        } else if (t.r == 163 && t.g == 73 && t.b == 164) {
            result = "4";
        } else if (t.r == 1 && t.g == 174 && t.b == 201) {
            result = "5";
        } else if (t.r == 1 && t.g == 242 && t.b == 0) {
            result = "6";
        } else if (t.r == 1 && t.g == 127 && t.b == 39) {
            result = "7";
        } else if (t.r == 185 && t.g == 122 && t.b == 87) {
            result = "8";
        } else if (t.r == 181 && t.g == 230 && t.b == 29) {
            result = "9";
        }
        if (result != "") { //catch for empty texture cases
        }
        return result;
    }

    /// <summary>
    /// Reloads the current slate's pixel arrays from the sprites under pos, but only while the
    /// player is map-bound. The sub-layer picks plain or "Up" ground and object sprites; toppers
    /// ignore it. Each lookup tries the whole sprite and then quarter "a", with getPixMode adding
    /// another "a" retry inside GrabResourceQuick. GetPixels32(0) copies the full texture of the
    /// sprite, so the sprite is expected to fill its own texture for the index maths in the
    /// sampling methods to line up.
    /// </summary>
    public void UpdatePixels(Vector3 pos) {
        if (player.GetComponent<scriptOWPlayer>().mapBound) {
            int x = Mathf.FloorToInt(pos.x / slateWidth);
            int y = Mathf.FloorToInt(pos.y / slateHeight);
            int sublayer = player.GetComponent<scriptOWPlayer>().GetSubLayer();

            // Resetting the cache position makes the next IsPositionOpen call recompute against
            // the new pixels.
            cachePositionCheck = Vector3.zero;

            //Object Layer
            Sprite readObjectPixel = null;
            if (global.GetComponent<scriptPlatform>().GetPlatform() == "pc" || global.GetComponent<scriptPlatform>().GetPlatform() == "android" || global.GetComponent<scriptPlatform>().GetPlatform() == "mac" || global.GetComponent<scriptPlatform>().GetPlatform() == "nx") {
                if (sublayer == 0) {
                    readObjectPixel = GrabResourceQuick("object", x + "," + y, true);
                    if (readObjectPixel == null) {
                        readObjectPixel = GrabResourceQuick("object", x + "," + y + "a", true);
                    }
                }
                else if (sublayer == 1) {
                    readObjectPixel = GrabResourceQuick("objectUp", x + "," + y, true);
                    if (readObjectPixel == null) {
                        readObjectPixel = GrabResourceQuick("objectUp", x + "," + y + "a", true);
                    }
                }
            }

            if (readObjectPixel != null) {
                // Only object sprites update lastReadPixels, so slates without an object sprite
                // leave it unchanged.
                lastReadPixels = readObjectPixel.name.Substring(1, readObjectPixel.name.Length - 1);
            }
            //Ground Layer
            Sprite readGroundPixel = null;
            if(global.GetComponent<scriptPlatform>().GetPlatform() == "pc") {
               
            }
            if (global.GetComponent<scriptPlatform>().GetPlatform() == "pc" || global.GetComponent<scriptPlatform>().GetPlatform() == "android" || global.GetComponent<scriptPlatform>().GetPlatform() == "mac" || global.GetComponent<scriptPlatform>().GetPlatform() == "nx") {
                if (sublayer == 0) {
                    readGroundPixel = GrabResourceQuick("ground", x + "," + y, true);
                    if (readGroundPixel == null) {
                        readGroundPixel = GrabResourceQuick("ground", x + "," + y + "a", true);
                    }
                }
                if (sublayer == 1) {
                    readGroundPixel = GrabResourceQuick("groundUp", x + "," + y, true);
                    if (readGroundPixel == null) {
                        readGroundPixel = GrabResourceQuick("groundUp", x + "," + y + "a", true);
                    }
                }
            }
            
            //Top Layer
            Sprite readTopperPixel = null;
            if (global.GetComponent<scriptPlatform>().GetPlatform() == "pc" || global.GetComponent<scriptPlatform>().GetPlatform() == "android" || global.GetComponent<scriptPlatform>().GetPlatform() == "mac" || global.GetComponent<scriptPlatform>().GetPlatform() == "nx") {
                readTopperPixel = GrabResourceQuick("topper", x + "," + y, true);
                if (readTopperPixel == null) {
                    readTopperPixel = GrabResourceQuick("topper", x + "," + y + "a", true);
                }
            }

            // A missing ground sprite keeps the previous ground array, while a missing object
            // sprite below clears the object array; IsPositionOpen relies on the object array
            // being null to skip object sampling.
            if(readGroundPixel != null) {
                curSlatePixelsGround = readGroundPixel.texture.GetPixels32(0);
            }
            else {
                Debug.Log("Ground pixels are null");
            }
            if (readObjectPixel != null) {
                curSlatePixelsObj = readObjectPixel.texture.GetPixels32(0);
            }
            if (readObjectPixel == null) {
                curSlatePixelsObj = null;
            }
            if (readTopperPixel != null) {
                curSlatePixelsTop = readTopperPixel.texture.GetPixels32(0);
            }
        }
    }

    /// <summary>
    /// Returns false when the topper texture has any alpha at one sample point, else true. The
    /// point lies in the tile containing pos.y + 1, 10% into the tile vertically and 50% across. An
    /// index past the end of the array, or a null array, counts as open.
    /// </summary>
    public bool IsPositionOpenTop(Vector3 pos) {  //refactored to be able to jump tiles that are greenscreened
        bool result = true;
        int x = Mathf.FloorToInt(pos.x / slateWidth);
        int y = Mathf.FloorToInt(pos.y / slateHeight);

        // Fractions 0 to 1 across the slate. The tile index below multiplies by pixelTileWidth *
        // slateWidth / 20, e.g. 16 * 20 / 20 = 16 tiles per row, so a 0.5 fraction lands in tile
        // 8.
        float globalX = (pos.x - (x * slateWidth)) / (slateWidth); ;
        float globalY = ((pos.y + 1f) - (y * slateHeight)) / (slateHeight);

        //extra mile sample points
        int gx = Mathf.FloorToInt(globalX * ((pixelTileWidth * slateWidth) / 20f));
        int gy = Mathf.FloorToInt(globalY * ((pixelTileHeight * slateHeight) / 20f));

        int gxn = gx * pixelTileWidth;
        int gyn = gy * pixelTileHeight;

        // Row-major index: with pixelTileWidth 16, slateWidth 20 and gx = gy = 8, gxn = gyn = 128,
        // so the index is (128 + 1) * 320 + 128 + 8 = 41416.
        int topIndex = ((gyn + Mathf.FloorToInt(pixelTileHeight * 0.1f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.5f);
        if (curSlatePixelsTop != null && topIndex < curSlatePixelsTop.Length && curSlatePixelsTop[topIndex].a > 0f) {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Walkability code for pos: 0 when nothing blocks, 2 when object pixels have alpha at any
    /// sample or the ground has a transparent hole, and 1 when the ground pixel matches a fixed
    /// colour. Enemy queries outside curSlate get 1 without sampling. Player queries refresh pixel
    /// data when the slate has changed and cache their result; enemy queries do neither. Positions
    /// off the map-bound player's grid return 0.
    /// </summary>
    public int IsPositionOpen(Vector3 pos, bool fromEnemy) {
        

        // Cache hit: a repeated player position returns the stored result without touching the
        // pixel arrays.
        if (pos == cachePositionCheck) {
            return cachePositionOpen;
        }

        // Stale pixels are reloaded for the player's own position when either the player's slate
        // or the last object sprite read differs from curSlate.
        if (!fromEnemy) {
            if (curSlate != GetPlayerSlate() || curSlate != lastReadPixels) {
                UpdatePixels(player.transform.position);
            }
        }

        int result = 0;
        bool changed = false;

        bool ignoreCheck = true;   //Check chunk validity
        int chunkX = Mathf.FloorToInt(pos.x / slateWidth);
        int chunkY = Mathf.FloorToInt(pos.y / slateHeight);
        // Enemies only get real samples on the slate whose pixels are loaded; elsewhere
        // ignoreCheck turns the sampling off.
        if(fromEnemy) {
            if(chunkX.ToString()+","+chunkY.ToString() != curSlate) {
                ignoreCheck = false;
                result = 1;
            }
        }

        // Player queries for a slate other than curSlate load that slate's pixels temporarily;
        // changed makes sure the player's own slate is reloaded before returning.
        if (player.GetComponent<scriptOWPlayer>().mapBound && ignoreCheck) {
            if(curSlate != chunkX.ToString() + "," + chunkY.ToString() || curSlatePixelsGround == null) {
                if(!fromEnemy) {
                    UpdatePixels(pos);
                    changed = true;
                }
            }

            int x = Mathf.FloorToInt(pos.x / slateWidth);
            int y = Mathf.FloorToInt(pos.y / slateHeight);

            float globalX = (pos.x - (x * slateWidth)) / slateWidth;
            float globalY = (pos.y - (y * slateHeight)) / slateHeight;

            //extra mile sample points
            int gx = Mathf.FloorToInt(globalX * ((pixelTileWidth * slateWidth) / 20f));
            // Same tile grid as IsPositionOpenTop, but without the one-unit vertical shift.
            int gy = Mathf.FloorToInt(globalY * ((pixelTileHeight * slateHeight) / 20f));

            int gxn = gx * pixelTileWidth;
            int gyn = gy * pixelTileHeight;

            Color clear = new Color(0, 0, 0, 0);
            Color center = clear;
            Color south = clear;
            Color north = clear;
            Color east = clear;
            Color west = clear;

            if (curSlatePixelsObj != null) {
                // Four object samples per tile, at (50%, 50%), (80%, 20%), (20%, 80%) and (20%,
                // 20%) of the tile, given as (across, down); any alpha among them blocks the tile.
                center = curSlatePixelsObj[((gyn + Mathf.FloorToInt(pixelTileHeight * 0.5f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.5f)];
                north = curSlatePixelsObj[((gyn + Mathf.FloorToInt(pixelTileHeight * 0.2f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.8f)];
                east = curSlatePixelsObj[((gyn + Mathf.FloorToInt(pixelTileHeight * 0.8f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.2f)];
                west = curSlatePixelsObj[((gyn + Mathf.FloorToInt(pixelTileHeight * 0.2f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.2f)];
            }
            // Ground is read without a null check; when the object array is null, its four samples
            // stay fully clear.
            Color ground = curSlatePixelsGround[((gyn + Mathf.FloorToInt(pixelTileHeight * 0.5f)) * (slateWidth * pixelTileWidth)) + gxn + Mathf.FloorToInt(pixelTileWidth * 0.5f)];

            // Color32 values convert to Color with components scaled to 0 to 1, so the alpha sums
            // and the ground colour test below work on that scale.
            float totalColor = center.a + north.a + east.a + west.a;

            //Invisible tiles can be walked on: Important for ground objects later

            if ( totalColor > 0 || ground.a == 0f) {
                // Objects take precedence: result 1 is only possible when result is still 0 here.
                result = 2;
            }
            if (ground.a == 0f) {
                Debug.Log("Empty hole in ground layer");
            }
            if (result == 0 && Mathf.Abs(ground.r - 0.455f) < 0.02 && Mathf.Abs(ground.g - 0.847f) < 0.02 && Mathf.Abs(ground.b - 0.898f) < 0.02 && ground.a != 0f) {  //green screened values
                result = 1;
            }
        }

        // Reloads the player's own slate only if the temporary load returned a blocking result; a
        // temporary load that returns 0 leaves the queried slate's pixels in place.
        if (changed) {
            if (result == 1 || result == 2)
                if (ignoreCheck) {
                    UpdatePixels(player.transform.position);
                }
        }
        // Caching after the reload keeps the stored result for pos even though the pixel arrays
        // may now belong to another slate.
        if (!fromEnemy) {
            cachePositionCheck = pos;
            cachePositionOpen = result;
        }
        
        return result;
    }

    /// <summary>
    /// Row-major 3x3 block of slate keys around pP, from (x-1, y-1) at index 0 through the centre
    /// at index 4 to (x+1, y+1) at index 8.
    /// </summary>
    string[] GetNovemrant(string pP) {  //returns array of chunks 2D matrix
        //Split into x and y parameters
        string[] loc = pP.Split(new string[] { "," }, System.StringSplitOptions.None);
        //parse into ints
        int x = int.Parse(loc[0]);
        int y = int.Parse(loc[1]);

        // Index layout: 0,1,2 is row y-1; 3,4,5 is row y; 6,7,8 is row y+1.
        string[] pData = new string[9];
        pData[0] = (x - 1).ToString() + "," + (y - 1).ToString();
        pData[1] = (x).ToString() + "," + (y - 1).ToString();
        pData[2] = (x + 1).ToString() + "," + (y - 1).ToString();

        pData[3] = (x - 1).ToString() + "," + (y).ToString();
        pData[4] = (x).ToString() + "," + (y).ToString();
        pData[5] = (x + 1).ToString() + "," + (y).ToString();

        pData[6] = (x - 1).ToString() + "," + (y + 1).ToString();
        pData[7] = (x).ToString() + "," + (y + 1).ToString();
        pData[8] = (x + 1).ToString() + "," + (y + 1).ToString();

        return pData;
    }

    /// <summary>
    /// Quadrant code to case number, built on first use and shared by all instances.
    /// </summary>
    static Dictionary<string, int> fk;

    /// <summary>
    /// Returns slate pP at index 0 plus three neighbours on the side named by quadrant code d, e.g.
    /// "ur" at "3,4" gives "3,4", "3,5", "4,5", "4,4". Code "m" returns the left, right and upper
    /// neighbours. A null or unknown code leaves all four entries null.
    /// </summary>
    string[] GetTri(string pP, string d) {
        string[] loc = pP.Split(new string[] { "," }, System.StringSplitOptions.None);

        int x = int.Parse(loc[0]);
        int y = int.Parse(loc[1]);

        string[] fauxReturn = new string[4];

        if (d != null) {
            if (fk == null) fk = new Dictionary<string, int>(9) {{"ul", 0}, {"u", 1}, { "ur", 2 }, { "ml", 3 }, { "m", 4 }, { "mr", 5 }, { "dl", 6 }, { "d", 7 }, { "dr", 8 }};
            int x2;
            if (fk.TryGetValue(d, out x2))
            switch (x2) {
                case 0:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x - 1).ToString() + "," + y.ToString();
                    fauxReturn[2] = x.ToString() + "," + (y + 1).ToString();
                    fauxReturn[3] = (x - 1).ToString() + "," + (y + 1).ToString();
                    break;
                case 1:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x - 1).ToString() + "," + (y + 1).ToString();
                    fauxReturn[2] = x.ToString() + "," + (y + 1).ToString();
                    fauxReturn[3] = (x + 1).ToString() + "," + (y + 1).ToString();
                    break;
                case 2:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = x.ToString() + "," + (y + 1).ToString();
                    fauxReturn[2] = (x + 1).ToString() + "," + (y + 1).ToString();
                    fauxReturn[3] = (x + 1).ToString() + "," + (y).ToString();
                    break;
                case 3:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x - 1).ToString() + "," + (y + 1).ToString();
                    fauxReturn[2] = (x - 1).ToString() + "," + (y).ToString();
                    fauxReturn[3] = (x - 1).ToString() + "," + (y - 1).ToString();
                    break;
                case 4:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x + 1).ToString() + "," + (y).ToString();
                    fauxReturn[2] = (x - 1).ToString() + "," + (y).ToString();
                    fauxReturn[3] = (x).ToString() + "," + (y + 1).ToString();
                    break;
                case 5:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x + 1).ToString() + "," + (y + 1).ToString();
                    fauxReturn[2] = (x + 1).ToString() + "," + (y).ToString();
                    fauxReturn[3] = (x + 1).ToString() + "," + (y - 1).ToString();
                    break;
                case 6:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x - 1).ToString() + "," + (y).ToString();
                    fauxReturn[2] = (x - 1).ToString() + "," + (y - 1).ToString();
                    fauxReturn[3] = (x).ToString() + "," + (y - 1).ToString();
                    break;
                case 7:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x - 1).ToString() + "," + (y - 1).ToString();
                    fauxReturn[2] = (x).ToString() + "," + (y - 1).ToString();
                    fauxReturn[3] = (x + 1).ToString() + "," + (y - 1).ToString();
                    break;
                case 8:
                    fauxReturn[0] = x.ToString() + "," + y.ToString();
                    fauxReturn[1] = (x + 1).ToString() + "," + (y).ToString();
                    fauxReturn[2] = (x + 1).ToString() + "," + (y-1).ToString();
                    fauxReturn[3] = (x).ToString() + "," + (y - 1).ToString();
                    break;
            }
        }
        // Always a fresh four-element array, so two calls with the same arguments never return the
        // same reference.
        return fauxReturn;
    }

    /// <summary>
    /// Returns to the pools each tagged slate whose "#x,y" key is not in novem, or whose layer (the
    /// text between "?" and "#", with "U" removed) differs from the current layer. Water survives
    /// only on layer 0, with drawWater set and a listed key; every other water object is pooled. A
    /// tagged slate whose name has no "#" is always pooled.
    /// </summary>
    void DestroyUnneeded(string[] novem) {  //Culls dataslates that fall outside of single novemrant passed in

        //WorldSlate Destruction Run//
        GameObject[] slates = GameObject.FindGameObjectsWithTag("WorldSlate");
        GameObject[] waters = GameObject.FindGameObjectsWithTag("WaterSlate");

        bool cullThis = true;  //Auto remove culls, but true unless the array does not have match
        for (int i = 0; i < slates.Length; i++) {
            cullThis = true;
            string[] slatepos = slates[i].name.Split(new string[] { "#" }, System.StringSplitOptions.None);
            if (slatepos.Length > 1) {
                for (int j = 0; j < novem.Length; j++) {
                    if (slatepos[1] == novem[j]) { //pos match found
                        cullThis = false;
                    }
                }
                // Splitting "g?0U#3,4" on "#" gives ["g?0U", "3,4"]; splitting the first part on
                // "?" and removing "U" gives layer "0".
                string[] lalt = slatepos[0].Split(new string[] { "?" }, System.StringSplitOptions.None);
                lalt[1] = lalt[1].Replace("U", string.Empty);
                if (lalt[1] != layer.ToString()) {
                    cullThis = true;
                }
            }
            if (cullThis) {
                AddToQueue("slate", slates[i] as GameObject);
            }
        }

        // Water names carry no "U", so no stripping is needed before the layer comparison.
        for (int i = 0; i < waters.Length; i++) {
            cullThis = true;
            if (layer.ToString() == "0") {
                string[] slatepos = waters[i].name.Split(new string[] { "#" }, System.StringSplitOptions.None);
                if (slatepos.Length > 1) {
                    for (int j = 0; j < novem.Length; j++) {
                        if (slatepos[1] == novem[j]) { //pos match found
                            cullThis = false;
                        }
                    }
                    string[] lalt = slatepos[0].Split(new string[] { "?" }, System.StringSplitOptions.None);
                    if (lalt[1] != layer.ToString()) {
                        cullThis = true;
                    }
                }
            }
            // Applied after the key checks, so drawWater false pools all water regardless of
            // position.
            if (drawWater == false)
                cullThis = true;
            if (cullThis) {
                AddToQueue("water", waters[i] as GameObject);
            }
        }
    }

    /// <summary>
    /// Returns every tagged world slate and water slate to its pool. Objects tagged "ColliderSlate"
    /// are passed as "collider", which AddToQueue only clears and untags. The cullThis local is not
    /// used.
    /// </summary>
    void DestroyAll() {  //Unloads all datachunk's in ground and objects, for use when layer swaps
        //WorldSlate Destruction Run//
        GameObject[] slates = GameObject.FindGameObjectsWithTag("WorldSlate");
        GameObject[] colliders = GameObject.FindGameObjectsWithTag("ColliderSlate");
        GameObject[] waters = GameObject.FindGameObjectsWithTag("WaterSlate");

        bool cullThis = true;  //Auto remove culls, but true unless the array does not have match
        for (int i = 0; i < slates.Length; i++) {
            AddToQueue("slate", slates[i] as GameObject);
        }
        for (int i = 0; i < colliders.Length; i++) {
            AddToQueue("collider", colliders[i] as GameObject);
        }
        for (int i = 0; i < waters.Length; i++) {
            AddToQueue("water", waters[i] as GameObject);
        }
    }

    /// <summary>
    /// Recomputes the player's slate, sub-layer and layer; on any change, or when no object pixels
    /// are loaded, it stores them and reloads pixels. It then classifies the player into one of
    /// nine regions of curSlate, each band 10% of the slate size from the centre. On a region
    /// change it rebuilds quadHold and sets loadStep to 0, so WorldLoad culls and reloads over the
    /// next nine frames.
    /// </summary>
    public void Refresh(int l) {
        //Chunk detection algorithim//
        string prevquad = quadrant;
        // A null object array forces a reload on every Refresh, so slates without object sprites
        // reread their pixels each time.
        if (curSlate != GetPlayerSlate() || subLayer != player.GetComponent<scriptOWPlayer>().GetSubLayer() || l != layer || curSlatePixelsObj == null) { //new chunk, regen novemrant
            curSlate = GetPlayerSlate();
            subLayer = player.GetComponent<scriptOWPlayer>().GetSubLayer();
            layer = l;

            UpdatePixels(player.transform.position);
        }
        //Quadrant Stuff//
        //Quad changed, redraw

        Vector3 pos = player.transform.position;
        // Example: slate "0,0" with 20x20 slates has its centre at (10, 10) and band half-width 2.
        // A player at (13, 11) is in the middle row and right of centre, giving "mr".
        string[] lsplit = curSlate.Split(new string[] { "," }, System.StringSplitOptions.None);

        float x = float.Parse(lsplit[0]) * slateWidth + (slateWidth * 0.5f);
        float y = float.Parse(lsplit[1]) * slateHeight + (slateHeight * 0.5f);
        // A position exactly on a band edge, e.g. y = 12 here, fits none of the three rows and
        // leaves the previous quadrant.
        float rngX = slateWidth * 0.1f;
        float rngY = slateHeight * 0.1f;
        //if in top row
        if (pos.y > y + rngY) {
            if (pos.x > x + rngX) {
                quadrant = "ur";
            }
            else if (pos.x < x - rngX) {
                quadrant = "ul";
            }
            else {
                quadrant = "u";
            }
        }
        //if in bottom row
        if (pos.y < y - rngY) {
            if (pos.x > x + rngX) {
                quadrant = "dr";
            }
            else if (pos.x < x - rngX) {
                quadrant = "dl";
            }
            else {
                quadrant = "d";
            }
        }
        //if in middle row
        if (pos.y < y + rngY && pos.y > y - rngY) {
            if (pos.x > x + rngX) {
                quadrant = "mr";
            }
            else if (pos.x < x - rngX) {
                quadrant = "ml";
            }
            else {
                quadrant = "m";
            }
        }

        // Moving to another slate while keeping the same quadrant code leaves quadHold and
        // loadStep unchanged at this point.
        if (quadrant != prevquad) {
            //We transistioned to a new quadrant therefore our loadData should reset to 0 and delete out unneeded pool
            if (quadHold != GetTri(curSlate, quadrant)) {  //if this is a new organizational chunk, refresh down the road
                quadHold = GetTri(curSlate, quadrant);
                loadStep = 0;
            }
        }
        ////////////////
    }
    /// <summary>
    /// Switches layer for both loader and player, sets the water flag, and pools every slate before
    /// refreshing. Clearing quadrant last makes the next timed Refresh treat the quadrant as new,
    /// so the load steps rerun for the new layer.
    /// </summary>
    public void SetLayer(int t, bool showWater) {       //Used externally to forcibly change layers, will adjust object layer for ground passthrough
        layer = t;
        player.GetComponent<scriptOWPlayer>().SetLayer(t);
        drawWater = showWater;
        // Must precede Refresh so the reload starts from empty pools.
        DestroyAll();
        Refresh(t);
        UpdatePixels(player.transform.position);
        quadrant = string.Empty;
    }

    public void DeleteAtRuntime() {
        Destroy(deleteAtRuntime.gameObject);
    }

    /// <summary>
    /// Called once per frame from Update. It runs Refresh every timerSeconds, then performs at most
    /// one load step per frame, alternating ground and objects over quadHold entries 0 to 3.
    /// Spreading the work this way keeps asset loads to one slate part per frame.
    /// </summary>
    void WorldLoad() {
        timer -= Time.deltaTime;  //Normal increment
        if (timer < 0) {
            Refresh(layer);
            timer = timerSeconds;
        }
        // Steps stop at 9; only Refresh puts loadStep back to 0, and only on a quadrant change.
        if (loadStep < 9) {
            switch (loadStep) {

                // Culling runs first, so freed slates are back in the pools before any load pulls
                // from them.
                case 0:
                    DestroyUnneeded(quadHold);
                    loadStep++;
                    break;
                
                case 1:
                    LoadSlateGround(quadHold[0], layer);  //Load ground
                    loadStep++;
                    break;
                case 2:
                    LoadSlateObjects(quadHold[0], layer);   //Load object
                    loadStep++;
                    break;
                case 3:
                    LoadSlateGround(quadHold[1], layer);
                    loadStep++;
                    break;
                case 4:
                    LoadSlateObjects(quadHold[1], layer);
                    loadStep++;
                    break;
                case 5:
                    LoadSlateGround(quadHold[2], layer);
                    loadStep++;
                    break;
                case 6:
                    LoadSlateObjects(quadHold[2], layer);
                    loadStep++;
                    break;
                case 7:
                    LoadSlateGround(quadHold[3], layer);
                    loadStep++;
                    break;
                case 8:
                    LoadSlateObjects(quadHold[3], layer);
                    loadStep++;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the registered island index, or -1 if none.
    /// </summary>
    public int GetPlayerIsland() {
        return playerIslandID;
    }
    /// <summary>
    /// Empties the current island's data and clears playerIslandID, which turns off the Resources
    /// override in GrabResourceQuick. With no island registered, only the id reset happens.
    /// </summary>
    public void EraseIsland() {
        switch (playerIslandID) {
            case 0:
                island0 = new int[] { };
                break;
            case 1:
                island1 = new int[] { };
                break;
            case 2:
                island2 = new int[] { };
                break;
            case 3:
                island3 = new int[] { };
                break;
        }
        playerIslandID = -1;
    }
    /// <summary>
    /// Stores shapeId and tilesetId for island slot loc, hides every miniCoral object, and makes
    /// loc the player's island. Shapes 1 and 2 reposition the door and transition objects and set
    /// their destinations; other shape ids leave them as they are. Out-of-range loc values still
    /// set playerIslandID but store no data.
    /// </summary>
    public void RegisterIsland(int loc, int shapeId, int tilesetId) {
        switch (loc) {
            case 0:
                island0 = new int[2];
                island0[0] = shapeId;
                island0[1] = tilesetId;
                break;
            case 1:
                island1 = new int[2];
                island1[0] = shapeId;
                island1[1] = tilesetId;
                break;
            case 2:
                island2 = new int[2];
                island2[0] = shapeId;
                island2[1] = tilesetId;
                break;
            case 3:
                island3 = new int[2];
                island3[0] = shapeId;
                island3[1] = tilesetId;
                break;
        }
        // Every entry must be assigned, since each is accessed without a null check.
        for (int i = 0; i< miniCoral.Length; i++) {
            miniCoral[i].SetActive(false);
        }
        playerIslandID = loc;

        // Door uses a world position, while the transitions use local positions relative to their
        // parents.
        if(shapeId == 1) {
            isleDoor.transform.position = new Vector3(0.2f, 0.58f, 0f);
            isleHouseTransition.transform.localPosition = new Vector3(0.3f, 0.67f, 0f);
            isleCaveTransition.transform.localPosition = new Vector3(0.5f, 1.65f, 0f);
            isleCaveTransition2.transform.localPosition = new Vector3(-1.891f, 1.433f, 0f);
            isleHouseLeaveTransition.gameObject.GetComponent<scriptToArea>().destination = new Vector3(-242.5f, 206.5f, 0f);
            isleCaveTransition.gameObject.GetComponent<scriptToArea>().miniPelagoStartLoc = new Vector3(-241.5f, 211.5f, 0f);
            isleCaveTransition.gameObject.GetComponent<scriptToArea>().miniPelagoEndLoc = new Vector3(-253.5f, 210.5f, 0f);
            isleCaveTransition2.gameObject.GetComponent<scriptToArea>().miniPelagoEndLoc = new Vector3(-241.5f, 211.5f, 0f);
            isleCaveTransition2.gameObject.GetComponent<scriptToArea>().miniPelagoStartLoc = new Vector3(-253.5f, 210.5f, 0f);
        }

        if (shapeId == 2) {
            isleDoor.transform.position = new Vector3(-1.099f, 0.18f, 0f);
            isleHouseTransition.transform.localPosition = new Vector3(-1.083f, 0.299f, 0f);
            isleCaveTransition.transform.localPosition = new Vector3(-1.749f, 1.595f, 0f);
            isleCaveTransition2.transform.localPosition = new Vector3(0.492f, 2.621f, 0f);
            isleHouseLeaveTransition.gameObject.GetComponent<scriptToArea>().destination = new Vector3(-249.5f, 204.5f, 0f);
            isleCaveTransition.gameObject.GetComponent<scriptToArea>().miniPelagoStartLoc = new Vector3(-251.5f, 212.5f, 0f);
            isleCaveTransition.gameObject.GetComponent<scriptToArea>().miniPelagoEndLoc = new Vector3(-241.5f, 216.5f, 0f);
            isleCaveTransition2.gameObject.GetComponent<scriptToArea>().miniPelagoEndLoc = new Vector3(-251.5f, 212.5f, 0f);
            isleCaveTransition2.gameObject.GetComponent<scriptToArea>().miniPelagoStartLoc = new Vector3(-241.5f, 216.5f, 0f);
        }
    }
    /// <summary>
    /// Reads only island0, whatever playerIslandID is, and returns [entry 0, entry 1,
    /// playerIslandID], or an empty array when island0 is null or erased.
    /// </summary>
    public int[] GetPlayerIslandData() {
        int[] result = new int[] { };
        if (island0 != null && island0.Length > 0) {//is not null
            result = new int[3];
            result[0] = island0[0];
            result[1] = island0[1];
            result[2] = playerIslandID;
        }
        return result;
    }
    //Wind global script effect
    void Update() {
        // Both clocks fall by 0.25 per second from 1 and wrap past -1, a full cycle of about 8
        // seconds.
        windClock -= 0.25f * Time.deltaTime;
        windClockAlt -= 0.25f * Time.deltaTime;
        if (windClock < -1f) {
            windClock = 1f;
        }
        if (windClockAlt < -1f) {
            windClockAlt = 1f;
        }

        // Wraps to 0.5 every half second.
        pixelVerifyClock -= Time.deltaTime;
        if (pixelVerifyClock < 0f) {
            pixelVerifyClock = 0.5f;
        }
        
        // Runs after the clocks, so slates loaded this frame see the updated wind values.
        WorldLoad();
    }
}
