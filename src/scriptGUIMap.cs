/*
 * Draws a minimap in the lower-left of the screen with IMGUI: the map image, a marker for the
 * player, and coloured pointers for the current story goal. Every five seconds, Update recomputes
 * the player's fractional position within mapBounds and re-reads the event flags. OnGUI draws from
 * those cached values on each GUI pass. Drawn sizes are sprite pixel sizes divided by a fixed 287
 * by 160 reference, so they scale with the screen.
 */
using UnityEngine;

public class scriptGUIMap : MonoBehaviour {
    public GameObject player;
    public GameObject pointer;
    public GameObject global;
    public Sprite[] mapImg;
    public Sprite pointerSpr;
    public Sprite playerIndicator;

    public Vector3 origin = new Vector3(-.2113f, -.0971f, 0);

    private double percX;
    private double percY;
    /// <summary>
    /// Reference resolution used by the GetDrawRatio methods; a 64-pixel-wide texture, for example,
    /// takes 64/287 ≈ 0.223 of the screen width.
    /// </summary>
    private float screenTruePixelWidth = 287;
    private float screenTruePixelHeight = 160;
    /// <summary>
    /// Starts at 5, so percX and percY stay 0 for the first five seconds and the player marker sits
    /// at the map's bottom-left corner until then.
    /// </summary>
    private float timer = 5;

    public Sprite[] maps;

    /// <summary>
    /// Update reads this as [minX, minY, maxX, maxY] in world units.
    /// </summary>
    public double[] mapBounds;

    public double[] hellBounds;

    public bool humanismPointer = false;
    public bool empathyPointer = false;
    public bool threeCityPointer = false;
    public bool hewstonPointer = false;
    public bool charityPointer = false;

    // Use this for initialization
    void Start() {
        UpdateFlags();
    }

    /// <summary>
    /// Each later check overrides the earlier ones, so only the pointer of the last set flag in
    /// this order stays on; if no flag is set, the pointers keep their current values.
    /// </summary>
    void UpdateFlags() {
        if (global.GetComponent<scriptEventBools>().GetValue("flagLearnedEncampment")) {
            humanismPointer = true; 
            empathyPointer = false; 
            threeCityPointer = false; 
            hewstonPointer = false; 
            charityPointer = false; 
        }

        if (global.GetComponent<scriptEventBools>().GetValue("flagDadSave")) {
            humanismPointer = false; 
            empathyPointer = true; 
            threeCityPointer = false; 
            hewstonPointer = false; 
            charityPointer = false; 
        }
        if (global.GetComponent<scriptEventBools>().GetValue("flagKiddnapped")) {
            humanismPointer = false; 
            empathyPointer = false; 
            threeCityPointer = true; 
            hewstonPointer = false; 
            charityPointer = false; 
        }
        if (global.GetComponent<scriptEventBools>().GetValue("flagThreeCities")) {
            humanismPointer = false; 
            empathyPointer = false; 
            threeCityPointer = false; 
            hewstonPointer = true; 
            charityPointer = false; 
        }
        if (global.GetComponent<scriptEventBools>().GetValue("flagHewstonComplete")) {
            humanismPointer = false; 
            empathyPointer = false; 
            threeCityPointer = false; 
            hewstonPointer = false; 
            charityPointer = true; 
        }
    }


    void OnGUI() {
        // Only mapImg[0] is drawn.
        float w = GetDrawRatioWidth(mapImg[0].texture.width);
        float h = GetDrawRatioHeight(mapImg[0].texture.height);

        GUI.DrawTexture(new Rect(Screen.width * 0.015f,
                                Screen.height * .83f,
                                w * Screen.width,
                                h * Screen.height), mapImg[0].texture);

        // percY is flipped because GUI y grows downward. With bounds {0, 0, 100, 50} and the
        // player at (25, 10), percX is 0.25 and percY is 0.2, so x = (0.013 + 0.25*0.134)W =
        // 0.0465W and y = (0.83 + 0.8*0.132)H = 0.9356H.
        GUI.DrawTexture(new Rect(Screen.width * (float)(.013f + percX * .134f),
                                Screen.height * (float)(.83f + (1.0f - percY) * .132f),
                                GetDrawRatioWidth(playerIndicator.texture.width) * Screen.width,
                                GetDrawRatioHeight(playerIndicator.texture.height) * Screen.height), playerIndicator.texture);

        if (humanismPointer) {
            // GUI.color tints every later draw, so it is saved before each pointer and restored
            // after it.
            Color col = GUI.color;
            GUI.color = Color.red;
            GUI.DrawTexture(new Rect(Screen.width * .058f,
                                Screen.height * .832f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.color = col;
        }
        if (empathyPointer) {
            Color col = GUI.color;
            GUI.color = Color.red;
            GUI.DrawTexture(new Rect(Screen.width * .093f,
                                Screen.height * .832f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.color = col;
        }
        // This goal marks three places at once, in blue.
        if (threeCityPointer) {
            Color col = GUI.color;
            GUI.color = Color.blue;
            GUI.DrawTexture(new Rect(Screen.width * .0985f,
                                Screen.height * .88f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.DrawTexture(new Rect(Screen.width * .058f,
                                Screen.height * .93f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.DrawTexture(new Rect(Screen.width * .0955f,
                                Screen.height * .93f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.color = col;
        }
        if (hewstonPointer) {
            Color col = GUI.color;
            GUI.color = Color.red;
            GUI.DrawTexture(new Rect(Screen.width * .125f,
                                Screen.height * .915f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.color = col;
        }
        if (charityPointer) {
            Color col = GUI.color;
            GUI.color = Color.red;
            GUI.DrawTexture(new Rect(Screen.width * .015f,
                                Screen.height * .84f,
                                GetDrawRatioWidth(pointerSpr.texture.width) * Screen.width,
                                GetDrawRatioHeight(pointerSpr.texture.height) * Screen.height), pointerSpr.texture);
            GUI.color = col;
        }
    }

    public float GetDrawRatioWidth(float i) {
        return i / screenTruePixelWidth;
    }

    public float GetDrawRatioHeight(float i) {
        return i / screenTruePixelHeight;
    }

    // Update is called once per frame
    void Update() {

        timer -= Time.deltaTime;
        if (timer < 0) {

            double mapWidth = mapBounds[2] - mapBounds[0];
            double mapHeight = mapBounds[3] - mapBounds[1];

            // Positions outside the bounds give fractions below 0 or above 1, which put the marker
            // outside the map image.
            percX = (player.transform.position.x - mapBounds[0]) / mapWidth;
            percY = (player.transform.position.y - mapBounds[1]) / mapHeight;
            UpdateFlags();

            timer = 5;
        }

        // F6 disables this component, which stops both drawing and updates; nothing here turns it
        // back on.
        if (Input.GetKeyDown(KeyCode.F6)) {
            GetComponent<scriptGUIMap>().enabled = false;
        }
    }
}
