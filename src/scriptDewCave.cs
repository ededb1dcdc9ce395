/*
 * Raises the water in a cave in stages. RaiseWaterLevel freezes the camera and starts fading in a
 * screen sprite placed at the player. During the fade-in the player is warped to a fixed position
 * chosen by curLevel. Once the fade passes 0.95, the level is incremented and the screen fades
 * back out, after which the player's speed is set and the camera released. SetLevel stores the
 * level and sets one global flag for each level reached.
 */
using UnityEngine;

public class scriptDewCave : MonoBehaviour
{
    public GameObject waterScreen;
    private GameObject player;
    private GameObject cam;
    private bool waterFadingIn;
    private bool waterFadingOut;
    private float waterFade;
    private int curLevel=0;
    public GameObject moveRock1;
    public GameObject moveRock2;
    private Vector3 moveRock1Pos;
    private Vector3 moveRock2Pos;

    // Use this for initialization
    void Start()
    {
        // The screen is made active here but fully transparent, so Update can fade it by changing
        // alpha alone.
        waterScreen.SetActive(true);
        Color col = waterScreen.GetComponent<SpriteRenderer>().color;
        col.a = 0f;
        waterScreen.GetComponent<SpriteRenderer>().color = col;
        player = GameObject.FindGameObjectWithTag("Player");
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        moveRock1Pos = moveRock1.transform.position;
        moveRock2Pos = moveRock2.transform.position;
    }

    public void RaiseWaterLevel()
    {
        //When the player raises the bridge, we freeze the camera to raise the water level.
        //Next, we setup the fade-in to black.
        cam.GetComponent<scriptCamFollowPlayer>().SetFree(false);
        waterFadingIn = true;
        waterScreen.transform.position = player.transform.position;
    }

    public void SetLevel(int n)
    {
        curLevel = n; 
        // SetLevel(2) sets both flags, while SetLevel(0) sets neither and clears none.
        if (curLevel > 0) { GameObject.FindGameObjectWithTag("Global").GetComponent<scriptEventBools>().SetValue("flagDewCaveElevated1", true); }
        if (curLevel > 1) { GameObject.FindGameObjectWithTag("Global").GetComponent<scriptEventBools>().SetValue("flagDewCaveElevated2", true); }
    }
    // Update is called once per frame
    void Update()
    {
        //Fading to black
        if (waterFadingIn)
        {
            //Fade in
            if (waterFade < 1f)
            {
                Color col = waterScreen.GetComponent<SpriteRenderer>().color;
                col.a = waterFade;
                waterScreen.GetComponent<SpriteRenderer>().color = col;
                // The jump runs on every frame of the fade-in, not once. At level 2 or above no
                // jump happens, but the fade still runs and the level still rises.
                if (curLevel == 0)
                {
                    Debug.Log("Warping player to entrance to dew cave B");
                    player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(142.5f, -54.5f, 0f));
                }
                if (curLevel == 1)
                {
                    Debug.Log("Warping player to entrance to dew cave C");
                    player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(142.5f, -99.5f, 0f));
                }
                waterFade += Time.deltaTime;
            }
            // waterFade grows by frame time, so this switch comes roughly a second after
            // RaiseWaterLevel, and the fade-out starts from that same value.
            if (waterFade > 0.95f)
            {
                waterFadingOut = true;
                waterFadingIn = false;
                SetLevel(curLevel + 1);
            }
        }
        //Fading from black
        if (waterFadingOut)
        {
            //Fade out
            if (waterFade > 0.01)
            {
                Color col = waterScreen.GetComponent<SpriteRenderer>().color;
                col.a = waterFade;
                waterScreen.GetComponent<SpriteRenderer>().color = col;
                waterFade -= Time.deltaTime;
            }
            else
            {
                // This is reached once waterFade is at or below 0.01. The camera is released only
                // here, so it stays frozen for the whole rise.
                player.GetComponent<scriptOWPlayer>().SetSpeed(-1);
                cam.GetComponent<scriptCamFollowPlayer>().SetFree(true);
                waterFadingOut = false;
            }
        }
    }
}
