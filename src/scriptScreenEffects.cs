/*
 * Runs camera effects, weather and ambient world spawns for the overworld. Most public methods
 * only set flags, timers or targets, and Update advances them each frame: fog and water-shade
 * alpha fades, the save and bookmark icons fading in then out, camera jumps, glides and shakes,
 * one-shot fade requests passed to the scriptCamFollowPlayer on mainCamera, and timed random
 * spawns around the player. The weather setters call one another, and each one rewrites weatherID
 * and enableScreenEffects, so the order of calls decides the final state. Ambient spawns need
 * enableScreenEffects set and the world loader's layer at 0.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class scriptScreenEffects : MonoBehaviour
{
    //Attributes
    private float screenShakeIntensity = .5f;

    public GameObject mainCamera;
    public GameObject subCamera;
    public GameObject player;
    public GameObject worldLoader;
    public GameObject fog;
    /// <summary>
    /// Sprites whose alpha Update fades together when fog is switched on or off.
    /// </summary>
    public GameObject[] fogSet;

    /// <summary>
    /// Water shade alpha before clamping; it climbs past 1 up to 1.4 so the shade stays fully
    /// opaque for a short time.
    /// </summary>
    private float waterShadeAmt = 1f;
    /// <summary>
    /// Seconds between ambient spawn rolls in Update; a blowing-flower spawn cuts the next wait to
    /// a quarter of this.
    /// </summary>
    public float environmentalEffectFrequency = 1f;
    private float environmentEffectFrequencyCounter = 1f;

    private bool screenShakeFlag = false;

    /// <summary>
    /// Shake countdown in tenths of a second, because Update subtracts ten times the frame time.
    /// </summary>
    private float count;
    /// <summary>
    /// Camera position saved by ScreenShake, CameraMove and CameraMoveAbsolute; a shake returns the
    /// camera here when it ends, so a later move call replaces the return point.
    /// </summary>
    private Vector3 hold;

    public Texture2D screenEdgeShade;
    public bool screenEdgeShadeFlag;

    public GameObject waterShade;

    public bool waterFading = false;
    /// <summary>
    /// 0 while the water shade brightens, 1 while it fades back out.
    /// </summary>
    private int waterPhase = 0;

    /// <summary>
    /// These three requests wait for the next Update, which passes each one to
    /// scriptCamFollowPlayer once and then clears it.
    /// </summary>
    private bool fadeToBlackFlag = false;
    private bool fadeFromBlackFlag = false;
    private bool cutToBlackFlag = false;

    /// <summary>
    /// While set, Update glides the camera toward cameraDestination and clears the flag on arrival.
    /// </summary>
    private bool cameraMoveFlag = false;
    /// <summary>
    /// While set, Update pins the camera to jumpLoc every frame; only CameraReset clears it.
    /// </summary>
    private bool cameraJumpFlag = false;
    private Vector3 jumpLoc;
    private Vector3 cameraDestination;

    /// <summary>
    /// Lookup textures for SetDreamVisual, which uses only the first entry, so the array needs at
    /// least one.
    /// </summary>
    public Texture2D[] ramp;

    /// <summary>
    /// Gate for the ambient spawn rolls in Update; the weather toggles set it, and switching it off
    /// also hides rain.
    /// </summary>
    private bool enableScreenEffects = false;

    public bool generateBirds = true;
    public bool generateBlowingGrass = true;
    public bool generateBlowingFlower = false;
    public bool generateSnowStorm = false;
    public bool debug = false;

    public GameObject bird;
    public GameObject blowingGrass;
    public GameObject blowingFlower;
    public GameObject snowStorm;

    /// <summary>
    /// Spawn prefabs indexed by a direction roll from 0 to 3, so each array needs at least four
    /// entries.
    /// </summary>
    public GameObject[] herstacleGroups;
    public GameObject[] mimikaGroups;

    public GameObject rain;

    public GameObject saveBook;
    public GameObject bookmarkBook;
    /// <summary>
    /// Working color for the book icon fade; Save and Bookmark both overwrite it and Update steps
    /// its alpha.
    /// </summary>
    private Color bookColor;
    private float saveBookTimer = 0f;
    private float bookmarkBookTimer = 0f;

    /// <summary>
    /// Current fog alpha: it rises from 0 to 1 during a fade-in and falls from 1 to -0.3 during a
    /// fade-out.
    /// </summary>
    private float fogFade = 0f;
    /// <summary>
    /// 0 fades fog in, 1 fades it out, and -1 means the fade-out is done and the fog object is off.
    /// </summary>
    private int fogMode = 0;

    /// <summary>
    /// Matches the cases in SetWeatherID; -1 means no weather preset.
    /// </summary>
    public int weatherID = -1;
    public bool raining = false;

    public void SetupCamera()
    {
        // The second display is activated only when one is connected.
        Display.displays[0].Activate();
        if (Display.displays.Length > 1)
        {
            Display.displays[1].Activate();
        }
    }

    /// <summary>
    /// Applies a weather preset. ToggleStorm, ToggleRain and SetFog each overwrite weatherID, so
    /// the id is stored at the end to win. Ids outside -1 to 4 change nothing else but are still
    /// stored.
    /// </summary>
    public void SetWeatherID(int id)
    {
        switch (id)
        {
            case -1: //Clear
                SetFog(false);
                ToggleStorm(false);
                generateBlowingFlower = false;
                ToggleRain(false);
                break;
            case 0: //Fog
                SetFog(true);
                generateBlowingFlower = false;
                ToggleRain(false);
                break;
            case 1: //Storm
                ToggleStorm(true);
                generateBlowingFlower = false;
                ToggleRain(false);
                break;
            // Both toggles here pass false, which leaves enableScreenEffects off;
            // ToggleBlowingGrass turns it back on after calling this method.
            case 2: //Blowing Grass
                generateBlowingGrass = true;
                generateBlowingFlower = false;
                ToggleStorm(false);
                ToggleRain(false);
                break;
            case 3: //Blowing Flower
                generateBlowingFlower = true;
                ToggleStorm(false);
                ToggleRain(false);
                break;
            case 4: //Rain
                ToggleStorm(false);
                generateBlowingGrass = false;
                generateBlowingFlower = false;
                ToggleRain(true);
                break;
        }

        weatherID = id;
    }

    public int GetWeatherID()
    {
        return weatherID;
    }

    /// <summary>
    /// Shows the bookmark icon at zero alpha. Update then fades it in during the first second of
    /// the two-second timer, fades it out during the second, and hides it.
    /// </summary>
    public void Bookmark()
    {
        bookmarkBook.SetActive(true);
        bookColor = bookmarkBook.GetComponent<SpriteRenderer>().color;
        bookColor.a = 0;
        bookmarkBook.GetComponent<SpriteRenderer>().color = bookColor;
        bookmarkBookTimer = 2f;
    }
    public void Save()
    {
        saveBook.SetActive(true);
        bookColor = saveBook.GetComponent<SpriteRenderer>().color;
        bookColor.a = 0;
        saveBook.GetComponent<SpriteRenderer>().color = bookColor;
        saveBookTimer = 2f;
    }

    /// <summary>
    /// Switching effects off always hides rain; switching them on shows rain again only when
    /// raining is set.
    /// </summary>
    public void EnableScreenEffects(bool v)
    {
        enableScreenEffects = v;
        if (!v)
        {
            rain.SetActive(false);
        }
        else
        {
            if (raining)
            {
                rain.SetActive(true);
            }
        }
    }

    public void SetOffset(Vector2 v2)
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetOffset(v2);
    }

    public void SetTarget(GameObject tar)
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().toFollow = tar;
    }

    /// <summary>
    /// The duration counts down ten times faster than real time, so a duration of 5 shakes for
    /// about half a second. Camera follow is switched off for the shake and is not switched back on
    /// here.
    /// </summary>
    public void ScreenShake(float intensity, float duration)
    {
        screenShakeFlag = true;
        screenShakeIntensity = intensity;

        count = duration;

        hold = mainCamera.transform.position;

        mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(false);
    }

    /// <summary>
    /// true enables a color lookup built from ramp[0] and a screen-blended bloom at intensity 1.
    /// false asks scriptDayNightCycle on this object to refresh and sets bloom intensity to 0,
    /// leaving both components enabled.
    /// </summary>
    public void SetDreamVisual(bool t)
    {
        if (t)
        {
            mainCamera.GetComponent<ColorCorrectionLookup>().enabled = true;
            mainCamera.GetComponent<ColorCorrectionLookup>().Convert(ramp[0], "rmp");

            mainCamera.GetComponent<Bloom>().enabled = true;
            mainCamera.GetComponent<Bloom>().bloomIntensity = 1f;
            mainCamera.GetComponent<Bloom>().screenBlendMode = Bloom.BloomScreenBlendMode.Screen;
        }
        else
        {
            GetComponent<scriptDayNightCycle>().Refresh(true);
            mainCamera.GetComponent<Bloom>().bloomIntensity = 0f;
        }
    }

    /// <summary>
    /// The destination is the current camera position plus dir scaled by spaces. With dir (1,0,0)
    /// and spaces 3, the camera glides 3 units right at 5 units per second, which takes about 0.6
    /// seconds.
    /// </summary>
    public void CameraMove(Vector3 dir, int spaces)
    {
        cameraMoveFlag = true;
        hold = mainCamera.transform.position;
        cameraDestination = hold + (dir * spaces);
    }

    /// <summary>
    /// Keeps the camera's current z so that only x and y change.
    /// </summary>
    public void CameraMoveAbsolute(Vector3 pos)
    {
        cameraMoveFlag = true;
        hold = mainCamera.transform.position;

        cameraDestination = new Vector3(pos.x, pos.y, hold.z);
    }

    /// <summary>
    /// jumpLoc takes its z from this object, not from the camera; Update holds the camera there
    /// until CameraReset.
    /// </summary>
    public void CameraJump(Vector3 loc)
    {
        cameraJumpFlag = true;
        jumpLoc = new Vector3(loc.x, loc.y, this.gameObject.transform.position.z);
        cameraDestination = loc;
    }

    public void CameraMoveToBase()
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().MoveToBase();
    }

    public void CameraSticky()
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(false);
    }

    public void CameraDebug(bool t)
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetDebugFree(t);
        debug = true;
    }

    /// <summary>
    /// Clears the offset and any move or jump, follows the player again and lets the camera move
    /// freely; a running shake is left alone.
    /// </summary>
    public void CameraReset()
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetOffset(new Vector2(0, 0));
        cameraMoveFlag = false;
        cameraJumpFlag = false;
        SetTarget(player);
        mainCamera.GetComponent<scriptCamFollowPlayer>().MoveToBase();
        mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(true);
    }

    public void FadeToBlack()
    {
        fadeToBlackFlag = true;
    }

    public void FadeFromBlack()
    {
        fadeFromBlackFlag = true;
    }

    public void CutToBlack()
    {
        cutToBlackFlag = true;
    }

    /// <summary>
    /// Switching fog on activates the fog object and restarts the fade-in from 0. Switching it off
    /// starts a fade-out from 1, and Update finishes it by deactivating the object.
    /// </summary>
    public void SetFog(bool t)
    {
        if (t)
        {
            fog.SetActive(t);
            fogFade = 0;
            fogMode = 0;
            weatherID = 0;
        }
        else
        {
            fogFade = 1;
            fogMode = 1;
            weatherID = -1;
        }
    }

    public void ScreenEdgeShade(bool t)
    {
        screenEdgeShadeFlag = t;
    }

    public void ResetEffects()
    {
        mainCamera.GetComponent<scriptCamFollowPlayer>().ResetEffects();
        screenEdgeShadeFlag = false;
    }

    /// <summary>
    /// Offsets from the player are whole units: x from about -4 to 4 and y from about -4 to 6.
    /// </summary>
    public void GenerateBird()
    {
        Vector3 genPos = new Vector3(player.transform.position.x + Mathf.FloorToInt(Random.Range(-4f, 4f)), player.transform.position.y + Mathf.FloorToInt(Random.Range(-4f, 6f)), player.transform.position.z);
        Instantiate(bird, genPos, Quaternion.identity);
    }

    /// <summary>
    /// Spawns 7 units right of the player, at a whole-unit y offset of about -4 to 4.
    /// </summary>
    public void GenerateBlowingGrass()
    {
        Vector3 genPos = new Vector3(player.transform.position.x + 7, player.transform.position.y + Mathf.FloorToInt(Random.Range(-4f, 4f)), player.transform.position.z);
        Instantiate(blowingGrass, genPos, Quaternion.identity);
    }

    public void GenerateBlowingFlower()
    {
        Vector3 genPos = new Vector3(player.transform.position.x + 7, player.transform.position.y + Mathf.FloorToInt(Random.Range(-4f, 4f)), player.transform.position.z);
        Instantiate(blowingFlower, genPos, Quaternion.identity);
    }

    /// <summary>
    /// Restarts the water pulse from zero alpha with the renderer on; Update raises it, holds it,
    /// lowers it, then disables the renderer.
    /// </summary>
    public void FadeWater()
    {
        waterFading = true;
        waterShade.GetComponent<SpriteRenderer>().enabled = true;
        Color c = waterShade.GetComponent<SpriteRenderer>().color;
        waterShadeAmt = 0f;
        c.a = waterShadeAmt;
        waterShade.GetComponent<SpriteRenderer>().color = c;

        waterPhase = 0;
    }

    /// <summary>
    /// Rain shares enableScreenEffects with the ambient spawns, so stopping rain also stops them.
    /// raining is set after EnableScreenEffects has run.
    /// </summary>
    public void ToggleRain(bool v)
    {
        if (v)
        {
            weatherID = 4;
        }
        else
        {
            weatherID = -1;
        }

        rain.SetActive(v);
        EnableScreenEffects(v);
        raining = v;
    }

    /// <summary>
    /// While generateSnowStorm is true, Update then keeps the storm object's visibility in step
    /// with the world layer.
    /// </summary>
    public void ToggleStorm(bool v)
    {
        if (v)
        {
            weatherID = 1;
        }
        else
        {
            weatherID = -1;
        }
        EnableScreenEffects(v);
        generateSnowStorm = v;
        snowStorm.gameObject.active = v;
    }

    public void ToggleBlowingGrass(bool v)
    {
        if (v)
        {
            SetWeatherID(2);
        }

        EnableScreenEffects(v);
        generateBlowingGrass = v;
    }

    public void ToggleBlowingFlowers(bool v)
    {
        generateBlowingFlower = v;
        if (v)
        {
            SetWeatherID(3);
        }
        EnableScreenEffects(v);
        generateBlowingFlower = v;
    }

    /// <summary>
    /// Stretches screenEdgeShade over the whole screen on every GUI pass while the flag is on.
    /// </summary>
    public void OnGUI()
    {
        if (screenEdgeShadeFlag)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), screenEdgeShade);
        }
    }

    private void Update()
    {

        // Runs every frame, whether or not a shake is active, so count keeps falling below zero
        // between shakes.
        count -= 1f * (Time.deltaTime * 10f);

        // Fade-in: alpha rises by the frame time and reaches 1 in about one second.
        if (fogMode == 0 && fogFade < 1f)
        {
            fogFade += Time.deltaTime;
            for (int i = 0; i < fogSet.Length; i++)
            {
                Color c = fogSet[i].GetComponent<SpriteRenderer>().color;
                c.a = fogFade;
                fogSet[i].GetComponent<SpriteRenderer>().color = c;
            }
        }
        // Fade-out: alpha falls from 1 to -0.3, taking about 1.3 seconds, before the fog object is
        // switched off.
        if (fogMode == 1)
        {
            if (fogFade > -0.3)
            {
                fogFade -= Time.deltaTime;
                for (int i = 0; i < fogSet.Length; i++)
                {
                    Color c = fogSet[i].GetComponent<SpriteRenderer>().color;
                    c.a = fogFade;
                    fogSet[i].GetComponent<SpriteRenderer>().color = c;
                }
            }
            else
            {
                fogMode = -1;
                fog.SetActive(false);
            }
        }

        // Two-second timer: while more than 1 second is left the alpha rises, after that it falls,
        // so the icon fades in and back out. It is hidden once the timer drops below zero.
        if (saveBookTimer > 0)
        {
            saveBookTimer -= Time.deltaTime;
            if (saveBookTimer > 1f)
            {
                bookColor.a += Time.deltaTime;
            }
            else
            {
                bookColor.a -= Time.deltaTime;
            }
            saveBook.GetComponent<SpriteRenderer>().color = bookColor;

            if (saveBookTimer < 0)
            {
                saveBook.SetActive(false);
            }
        }
        if (bookmarkBookTimer > 0)
        {
            bookmarkBookTimer -= Time.deltaTime;
            if (bookmarkBookTimer > 1f)
            {
                bookColor.a += Time.deltaTime;
            }
            else
            {
                bookColor.a -= Time.deltaTime;
            }
            bookmarkBook.GetComponent<SpriteRenderer>().color = bookColor;

            if (bookmarkBookTimer < 0)
            {
                bookmarkBook.SetActive(false);
            }
        }

        // Alpha climbs past 1 to 1.4, is clamped to 1 for display, then falls below 0. The shade
        // stays fully opaque for about 0.4 of its roughly 2.8 seconds.
        if (waterFading)
        {
            if (waterPhase == 0)
            {
                waterShadeAmt += Time.deltaTime;
                if (waterShadeAmt > 1.4)
                {
                    waterPhase = 1;
                }

            }
            else
            {
                waterShadeAmt -= Time.deltaTime;
                if (waterShadeAmt < 0)
                {
                    waterFading = false;
                    waterShade.GetComponent<SpriteRenderer>().enabled = false;
                }
            }


            float temp = waterShadeAmt;

            if (temp < 0)
            {
                temp = 0;
            }
            if (temp > 1)
            {
                temp = 1;
            }
            Color tempC = waterShade.GetComponent<SpriteRenderer>().color;
            tempC.a = temp;
            waterShade.GetComponent<SpriteRenderer>().color = tempC;
        }

        // While the storm is on, its object is shown only when the world loader is on layer 0.
        if (generateSnowStorm)
        {
            if (worldLoader.GetComponent<scriptWorldLoader>().layer != 0)
            {
                snowStorm.SetActive(false);
            }
            else
            {
                snowStorm.SetActive(true);
            }
        }

        if (cameraJumpFlag)
        {
            mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(false);
            mainCamera.transform.position = jumpLoc;
        }

        // MoveTowards lands exactly on the target once it is within one step, so the equality
        // check ends the glide.
        if (cameraMoveFlag)
        {
            mainCamera.GetComponent<scriptCamFollowPlayer>().SetFree(false);

            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, cameraDestination, 5 * Time.deltaTime);
            if (mainCamera.transform.position == cameraDestination)
            {
                cameraMoveFlag = false;
            }
        }

        // Each frame places the camera at a random offset of up to screenShakeIntensity around
        // hold, with z fixed at -10. When count runs out, the camera returns to hold.
        if (screenShakeFlag)
        {
            if (count > 0)
            {
                Debug.Log("shaking screen");
                mainCamera.transform.position = new Vector3(hold.x + Random.Range(screenShakeIntensity * -1, screenShakeIntensity), hold.y + Random.Range(screenShakeIntensity * -1, screenShakeIntensity), -10);
            }
            else
            {
                mainCamera.transform.position = hold;
                screenShakeFlag = false;
            }
        }

        if (fadeToBlackFlag)
        {
            mainCamera.GetComponent<scriptCamFollowPlayer>().FadeToBlack();
            fadeToBlackFlag = false;
        }

        if (fadeFromBlackFlag)
        {
            mainCamera.GetComponent<scriptCamFollowPlayer>().FadeFromBlack();
            fadeFromBlackFlag = false;
        }

        if (cutToBlackFlag)
        {
            mainCamera.GetComponent<scriptCamFollowPlayer>().CutToBlack();
            cutToBlackFlag = false;
        }

        // The counter is reset only when a roll happens on layer 0; otherwise it stays negative
        // and the check repeats every frame.
        environmentEffectFrequencyCounter -= Time.deltaTime;

        if (environmentEffectFrequencyCounter < 0 && enableScreenEffects)
        {
            if(worldLoader.GetComponent<scriptWorldLoader>().layer == 0)
            {
                environmentEffectFrequencyCounter = environmentalEffectFrequency;
                if (Mathf.FloorToInt(Random.Range(0, 20)) == 0 && generateBirds && player.GetComponent<scriptOWPlayer>().layer == 0)
                {
                }
                // Random.Range with int bounds excludes the upper bound, so this is a 1 in 2
                // chance.
                if (Mathf.FloorToInt(Random.Range(0, 2)) == 0 && generateBlowingGrass && player.GetComponent<scriptOWPlayer>().layer == 0)
                {
                    GenerateBlowingGrass();
                }

                // The != 0 test makes this a 7 in 8 chance, and a spawn shortens the next wait:
                // with a frequency of 1, the next roll comes after 0.25 seconds.
                if (Mathf.FloorToInt(Random.Range(0, 8)) != 0 && generateBlowingFlower && player.GetComponent<scriptOWPlayer>().layer == 0)
                {
                    GenerateBlowingFlower();
                    environmentEffectFrequencyCounter = environmentalEffectFrequency / 4;
                }

                // 1 in 128 chance per roll. dir 0 and 2 place the group 10 units below or above
                // the player with an x offset from -8 to 7; dir 1 and 3 place it 14 units left or
                // right with a y offset from -8 to 7. The same dir picks the prefab.
                if (Mathf.FloorToInt(Random.Range(0, 128)) == 0 && player.GetComponent<scriptOWPlayer>().layer == 0)
                {
                    int dir = Random.Range(0, 4);

                    Vector3 location = new Vector3();

                    switch (dir)
                    {
                        case 0: //From Top
                            location = player.transform.position + new Vector3(Random.Range(-8, 8), -10, 0);
                            break;
                        case 1: //From Right
                            location = player.transform.position + new Vector3(-14, Random.Range(-8, 8), 0);
                            break;
                        case 2: //From Bottom
                            location = player.transform.position + new Vector3(Random.Range(-8, 8), 10, 0);
                            break;
                        case 3: //From Left
                            location = player.transform.position + new Vector3(14, Random.Range(-8, 8), 0);
                            break;
                    }

                    Instantiate(herstacleGroups[dir], location, Quaternion.identity);
                }

                // Uses the same placement rules as the group above, with its own independent 1 in
                // 128 roll.
                if (Mathf.FloorToInt(Random.Range(0, 128)) == 0 && player.GetComponent<scriptOWPlayer>().layer == 0)
                {
                    int dir = Random.Range(0, 4);

                    Vector3 location = new Vector3();

                    switch (dir)
                    {
                        case 0: //From Top
                            location = player.transform.position + new Vector3(Random.Range(-8, 8), -10, 0);
                            break;
                        case 1: //From Right
                            location = player.transform.position + new Vector3(-14, Random.Range(-8, 8), 0);
                            break;
                        case 2: //From Bottom
                            location = player.transform.position + new Vector3(Random.Range(-8, 8), 10, 0);
                            break;
                        case 3: //From Left
                            location = player.transform.position + new Vector3(14, Random.Range(-8, 8), 0);
                            break;
                    }

                    Instantiate(mimikaGroups[dir], location, Quaternion.identity);
                }
            }
        }
    }
}
