/*
 * Shows a monster as three stacked sprite layers (low, mid, high) plus a shadow, all driven from
 * outside. SetMonster has to run first: it stores the instance id, chooses palette or hue-shift
 * colouring, and shows a default frame. SetAnim then uses that id to fetch the same sprite sheet
 * and fills three four-frame arrays for one direction. While animate is true, Update loops through
 * those arrays. Reset clears the id and the layer sprites so the object can be reused, and every
 * sprite sheet comes from the scriptMonsters component on the object tagged Global.
 */
using UnityEngine;

public class scriptFollowMonsterDummy : MonoBehaviour {
    private UnityEngine.Sprite[] anim;
    public GameObject sprLow;
    public GameObject sprMid;
    public GameObject sprHigh;
    /// <summary>
    /// SetAnim moves this for every recognised direction even when useShadow is false, so it must
    /// always be assigned; useShadow only decides whether Reset and SetMonster hide or show its
    /// renderer.
    /// </summary>
    public GameObject shadow;
    public GameObject farmButton;
    public bool useShadow;
    /// <summary>
    /// Cached lookup of the Global object, filled by Reset or lazily by SetAnim; SetMonster uses
    /// its own local lookup and leaves this field unchanged.
    /// </summary>
    private GameObject global;

    /// <summary>
    /// Countdown in seconds for Update's frame cycle; it starts at 0, so the first animated frame
    /// wraps it straight to 1.2.
    /// </summary>
    private float timer = 0;
    public bool animate = false;
    /// <summary>
    /// Update plays these slots in order, one slot per 0.3 s; every slot starts null, and Update
    /// does nothing until SetAnim fills playAnimMid[0].
    /// </summary>
    public Sprite[] playAnimLow = new Sprite[4];
    public Sprite[] playAnimMid = new Sprite[4];
    public Sprite[] playAnimHigh = new Sprite[4];


    /// <summary>
    /// The monster instance on show: -1 after Reset, set by SetMonster and read by SetAnim.
    /// </summary>
    public int id = -1;


    /// <summary>
    /// Blanks the three layers and hides the shadow when it is used, but leaves the playAnim arrays
    /// filled, so if animate stays true Update puts the last direction's sprites back on the next
    /// frame.
    /// </summary>
    public void Reset() {
        anim = null;
        id = -1;
        sprLow.GetComponent<SpriteRenderer>().sprite = null;
        sprMid.GetComponent<SpriteRenderer>().sprite = null;
        sprHigh.GetComponent<SpriteRenderer>().sprite = null;
        if (useShadow) {
            shadow.GetComponent<SpriteRenderer>().enabled = false;
        }
        global = GameObject.FindGameObjectWithTag("Global");
    }

    /// <summary>
    /// Only the three layers get the new order; the shadow's renderer keeps its own.
    /// </summary>
    public void SetSortingOrder(int o) {
        sprLow.GetComponent<SpriteRenderer>().sortingOrder = o; 
        sprMid.GetComponent<SpriteRenderer>().sortingOrder = o; 
        sprHigh.GetComponent<SpriteRenderer>().sortingOrder = o; 
    }

    /// <summary>
    /// Fills the frame arrays for direction v from the sheet of the current id, and minify picks
    /// the small or the normal sheet independently of the flag given to SetMonster. A v other than
    /// the eight names below leaves the arrays and the shadow as they were.
    /// </summary>
    public void SetAnim(string v, bool minify) {

        // The field can still be null here when SetMonster ran without a prior Reset, because
        // SetMonster stores its lookup in a local.
        if (global == null) {
            global = GameObject.FindGameObjectWithTag("Global");
        }

        Sprite[] spriteStream;
        if (minify) {
            spriteStream = global.GetComponent<scriptMonsters>().InstanceToFollowSpritesSmall(id);
        }
        else {
            spriteStream = global.GetComponent<scriptMonsters>().InstanceToFollowSprites(id);
        }

        // The sheet is indexed as pose*12 + layer*4 + direction, with layer 0 high, 1 mid, 2 low
        // and direction 0 up, 1 left, 2 down, 3 right, so it needs at least 36 sprites. For
        // walkRight low this gives 2*4+3 = 11, then 11+12 = 23 and 11+24 = 35, played as 11, 23,
        // 11, 35.
        if (v == "walkRight") {
            playAnimLow[0] = spriteStream[11];
            playAnimLow[1] = spriteStream[23];
            playAnimLow[2] = spriteStream[11];
            playAnimLow[3] = spriteStream[35];

            playAnimMid[0] = spriteStream[7];
            playAnimMid[1] = spriteStream[19];
            playAnimMid[2] = spriteStream[7];
            playAnimMid[3] = spriteStream[31];

            playAnimHigh[0] = spriteStream[3];
            playAnimHigh[1] = spriteStream[15];
            playAnimHigh[2] = spriteStream[3];
            playAnimHigh[3] = spriteStream[27];

            // The shadow offset depends only on direction: walk and face for the same direction
            // use the same x and y, and the current z is kept.
            shadow.transform.localPosition = new Vector3(-.34f, 0, shadow.transform.localPosition.z);
        }
        if (v == "walkLeft") {
            playAnimLow[0] = spriteStream[9];
            playAnimLow[1] = spriteStream[21];
            playAnimLow[2] = spriteStream[9];
            playAnimLow[3] = spriteStream[33];

            playAnimMid[0] = spriteStream[5];
            playAnimMid[1] = spriteStream[17];
            playAnimMid[2] = spriteStream[5];
            playAnimMid[3] = spriteStream[29];

            playAnimHigh[0] = spriteStream[1];
            playAnimHigh[1] = spriteStream[13];
            playAnimHigh[2] = spriteStream[1];
            playAnimHigh[3] = spriteStream[25];

            shadow.transform.localPosition = new Vector3(.34f, 0, shadow.transform.localPosition.z);
        }
        if (v == "walkUp") {
            playAnimLow[0] = spriteStream[8];
            playAnimLow[1] = spriteStream[20];
            playAnimLow[2] = spriteStream[8];
            playAnimLow[3] = spriteStream[32];

            playAnimMid[0] = spriteStream[4];
            playAnimMid[1] = spriteStream[16];
            playAnimMid[2] = spriteStream[4];
            playAnimMid[3] = spriteStream[28];

            playAnimHigh[0] = spriteStream[0];
            playAnimHigh[1] = spriteStream[12];
            playAnimHigh[2] = spriteStream[0];
            playAnimHigh[3] = spriteStream[24];

            shadow.transform.localPosition = new Vector3(-.012f, .215f, shadow.transform.localPosition.z);
        }
        if (v == "walkDown") {
            playAnimLow[0] = spriteStream[10];
            playAnimLow[1] = spriteStream[22];
            playAnimLow[2] = spriteStream[10];
            playAnimLow[3] = spriteStream[34];

            playAnimMid[0] = spriteStream[6];
            playAnimMid[1] = spriteStream[18];
            playAnimMid[2] = spriteStream[6];
            playAnimMid[3] = spriteStream[30];

            playAnimHigh[0] = spriteStream[2];
            playAnimHigh[1] = spriteStream[14];
            playAnimHigh[2] = spriteStream[2];
            playAnimHigh[3] = spriteStream[26];

            shadow.transform.localPosition = new Vector3(.1f, .03f, shadow.transform.localPosition.z);
        }
        // Face variants repeat the pose-0 frame in all four slots, so Update keeps cycling but the
        // image stays still.
        if (v == "faceRight") {
            playAnimLow[0] = spriteStream[11];
            playAnimLow[1] = spriteStream[11];
            playAnimLow[2] = spriteStream[11];
            playAnimLow[3] = spriteStream[11];

            playAnimMid[0] = spriteStream[7];
            playAnimMid[1] = spriteStream[7];
            playAnimMid[2] = spriteStream[7];
            playAnimMid[3] = spriteStream[7];

            playAnimHigh[0] = spriteStream[3];
            playAnimHigh[1] = spriteStream[3];
            playAnimHigh[2] = spriteStream[3];
            playAnimHigh[3] = spriteStream[3];

            shadow.transform.localPosition = new Vector3(-.34f, 0, shadow.transform.localPosition.z);
        }
        if (v == "faceLeft") {
            playAnimLow[0] = spriteStream[9];
            playAnimLow[1] = spriteStream[9];
            playAnimLow[2] = spriteStream[9];
            playAnimLow[3] = spriteStream[9];

            playAnimMid[0] = spriteStream[5];
            playAnimMid[1] = spriteStream[5];
            playAnimMid[2] = spriteStream[5];
            playAnimMid[3] = spriteStream[5];

            playAnimHigh[0] = spriteStream[1];
            playAnimHigh[1] = spriteStream[1];
            playAnimHigh[2] = spriteStream[1];
            playAnimHigh[3] = spriteStream[1];

            shadow.transform.localPosition = new Vector3(.34f, 0, shadow.transform.localPosition.z);
        }
        if (v == "faceUp") {
            playAnimLow[0] = spriteStream[8];
            playAnimLow[1] = spriteStream[8];
            playAnimLow[2] = spriteStream[8];
            playAnimLow[3] = spriteStream[8];

            playAnimMid[0] = spriteStream[4];
            playAnimMid[1] = spriteStream[4];
            playAnimMid[2] = spriteStream[4];
            playAnimMid[3] = spriteStream[4];

            playAnimHigh[0] = spriteStream[0];
            playAnimHigh[1] = spriteStream[0];
            playAnimHigh[2] = spriteStream[0];
            playAnimHigh[3] = spriteStream[0];

            shadow.transform.localPosition = new Vector3(-.012f, .215f, shadow.transform.localPosition.z);
        }
        if (v == "faceDown") {
            playAnimLow[0] = spriteStream[10];
            playAnimLow[1] = spriteStream[10];
            playAnimLow[2] = spriteStream[10];
            playAnimLow[3] = spriteStream[10];

            playAnimMid[0] = spriteStream[6];
            playAnimMid[1] = spriteStream[6];
            playAnimMid[2] = spriteStream[6];
            playAnimMid[3] = spriteStream[6];

            playAnimHigh[0] = spriteStream[2];
            playAnimHigh[1] = spriteStream[2];
            playAnimHigh[2] = spriteStream[2];
            playAnimHigh[3] = spriteStream[2];

            shadow.transform.localPosition = new Vector3(.1f, .03f, shadow.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Must run before SetAnim, which reads id. Before a colouring is chosen, each layer's _Color
    /// is reset to white, so a tint left by an earlier hue shift does not carry over when a palette
    /// is used.
    /// </summary>
    public void SetMonster(int instanceID, bool minify) {
        Debug.Log("follow monster coming alive");
        id = instanceID;
        GameObject global = GameObject.FindGameObjectWithTag("Global");
        int palID = global.GetComponent<scriptMonsters>().InstanceToPaletteID(instanceID);
        sprLow.GetComponent<scriptHueShift>().enabled = false;
        sprMid.GetComponent<scriptHueShift>().enabled = false;
        sprHigh.GetComponent<scriptHueShift>().enabled = false;

        sprLow.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        sprMid.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        sprHigh.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

        // A palette id of -1 means this instance has no palette, so the layers are hue-shifted
        // instead of palette-mapped.
        if (palID != -1) {
            // Looks the palette id up a second time instead of reusing palID, and assigns the
            // texture to each layer's own material.
            Texture2D pal = global.GetComponent<scriptMonsters>().IndexToPalette(global.GetComponent<scriptMonsters>().InstanceToPaletteID(instanceID));
            sprLow.GetComponent<Renderer>().material.SetTexture("_Palette", pal);
            sprMid.GetComponent<Renderer>().material.SetTexture("_Palette", pal);
            sprHigh.GetComponent<Renderer>().material.SetTexture("_Palette", pal);
        }
        else {
            sprLow.GetComponent<scriptHueShift>().enabled = true;
            sprMid.GetComponent<scriptHueShift>().enabled = true;
            sprHigh.GetComponent<scriptHueShift>().enabled = true;
        }

        Sprite[] spriteStream;
        if (minify) {
            spriteStream = global.GetComponent<scriptMonsters>().InstanceToFollowSpritesSmall(id);
        }
        else {
            spriteStream = global.GetComponent<scriptMonsters>().InstanceToFollowSprites(id);
        }
        // The starting image is pose 0 facing down (indices 10, 6, 2), the same as faceDown's
        // first frame.
        sprLow.GetComponent<SpriteRenderer>().sprite = spriteStream[10];
        sprMid.GetComponent<SpriteRenderer>().sprite = spriteStream[6];
        sprHigh.GetComponent<SpriteRenderer>().sprite = spriteStream[2];
        if (useShadow) {
            shadow.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// The checks run from the longest threshold down, so each later match overwrites the one
    /// before, and the frame shown is the last slot whose threshold timer is below. With timer 0.7,
    /// the 1.2 and 0.9 checks pass and 0.6 does not, leaving slot 1; a full loop takes 1.2 s.
    /// </summary>
    void Update() {
        if (animate && playAnimMid[0]!=null) {
            timer -= Time.deltaTime;
            if (timer < 1.2) {
                sprLow.GetComponent<SpriteRenderer>().sprite = playAnimLow[0];
                sprMid.GetComponent<SpriteRenderer>().sprite = playAnimMid[0];
                sprHigh.GetComponent<SpriteRenderer>().sprite = playAnimHigh[0];
            }
            if (timer < .9) {
                sprLow.GetComponent<SpriteRenderer>().sprite = playAnimLow[1];
                sprMid.GetComponent<SpriteRenderer>().sprite = playAnimMid[1];
                sprHigh.GetComponent<SpriteRenderer>().sprite = playAnimHigh[1];
            }
            if (timer < .6) {
                sprLow.GetComponent<SpriteRenderer>().sprite = playAnimLow[2];
                sprMid.GetComponent<SpriteRenderer>().sprite = playAnimMid[2];
                sprHigh.GetComponent<SpriteRenderer>().sprite = playAnimHigh[2];
            }
            if (timer < .3) {
                sprLow.GetComponent<SpriteRenderer>().sprite = playAnimLow[3];
                sprMid.GetComponent<SpriteRenderer>().sprite = playAnimMid[3];
                sprHigh.GetComponent<SpriteRenderer>().sprite = playAnimHigh[3];
            }
            // Wraps after slot 3 and drops any overshoot below zero, so a long frame does not
            // shorten the next loop.
            if (timer < 0) {
                timer = 1.2f;
            }
        }
    }
}
