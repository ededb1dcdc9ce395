/*
 * Stages the breeding cutscene with two parents, lightning and a child. Setup loads the parent
 * sprites and the child's look from the scriptMonsters component on the Global object, and resets
 * the timers and shader values. Trigger then starts the sequence, and Update does the work frame
 * by frame. Over the countdown, Update lifts the parents and fades them. It then spawns lightning
 * with a thunder sound, reveals the child shortly after, and removes the lightning. Setup must run
 * before the strike, because Update reads the volume through the global reference that Setup
 * stores.
 */
using UnityEngine;

public class scriptBreedingArena : MonoBehaviour
{

    public GameObject lightning;
    public GameObject parenta;
    public GameObject parentb;
    public GameObject child;
    /// <summary>
    /// True only while the parents rise; it is cleared when the countdown ends.
    /// </summary>
    public bool triggered;
    public float count = 2;
    /// <summary>
    /// Timer for the reveal after the strike. It drops every frame even when idle, so at rest it is
    /// negative and only lightningHold being null keeps the reveal checks from firing.
    /// </summary>
    private float count2;
    public AudioClip sndThunder;
    private GameObject lightningHold;
    private GameObject global;
    public bool netEgg;
    public Sprite netEggSprite;
    
    // Use this for initialization
    void Start()
    {
        // The child stays hidden until the lightning strikes.
        child.SetActive(false);
    }

    public void Trigger() {
        // The countdown restarts at a fixed 2 seconds, whatever count held before.
        triggered = true;
        count = 2;
        count2 = 0;
    }

    public void Setup(bool hiTemp = false) {
        global = GameObject.FindGameObjectWithTag("Global");
        // Only entries 0 and 1 are read, so the list must hold at least two; with netEgg, entry 0
        // is ignored.
        int[] lst = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        parenta.transform.localPosition = new Vector3(-3f, 1f, 0f);
        parentb.transform.localPosition = new Vector3(3f, 1f, 0);
        child.transform.localPosition = new Vector3(0, 1f, 0f);
        if (!netEgg)
        {
            parenta.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(lst[0]);
            int tempid = global.GetComponent<scriptMonsters>().InstanceToPaletteID(lst[0]);
            // A palette id of -1 keeps the hue-shift script on; any other id turns it off and
            // applies that palette texture.
            if (tempid != -1)
            {
                parenta.GetComponent<scriptHueShift>().enabled = false;
                parenta.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(tempid));
            }
            else
            {
                parenta.GetComponent<scriptHueShift>().enabled = true;
            }
        }
        else {
            // netEgg only swaps the sprite, so parenta's hue shift and palette stay as a previous
            // Setup left them.
            parenta.GetComponent<SpriteRenderer>().sprite = netEggSprite;
        }
        parentb.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(lst[1]);
        int tempid2 = global.GetComponent<scriptMonsters>().InstanceToPaletteID(lst[1]);
        if (tempid2 != -1)
        {
            parentb.GetComponent<scriptHueShift>().enabled = false;
            parentb.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(tempid2));
        }
        else {
            parentb.GetComponent<scriptHueShift>().enabled = true;
        }
        if (hiTemp)
        {
            // hiTemp shows the last entry of list (Length - 1) with its palette; the child's
            // hue-shift setting is not changed on this path.
            child.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToSprite(global.GetComponent<scriptMonsters>().list.Length - 1);
            child.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(global.GetComponent<scriptMonsters>().InstanceToPaletteID(global.GetComponent<scriptMonsters>().list.Length - 1)));
        }
        else {
            // The newest egg record is split on "|". The first three characters of field 10 choose
            // the egg sprite, and field 11 must parse as an integer palette index. A value of "-1"
            // switches hue shift back on after the texture is set. The record needs at least 12
            // fields.
            string[] eggset = global.GetComponent<scriptMonsters>().GetEggs()[global.GetComponent<scriptMonsters>().GetEggs().Length - 1].Split(new string[] { "|" }, System.StringSplitOptions.None);
            child.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().IndexToEggSprite(eggset[10].Substring(0,3));
            child.GetComponent<scriptHueShift>().enabled = false;
            child.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(eggset[11])));
            if (eggset[11] == "-1") {
                child.GetComponent<scriptHueShift>().enabled = true;
            }
        }
        // Returns the timers and flags to idle, so the next Trigger starts a fresh sequence.
        count = 2;
        count2 = 0;
        triggered = false;
        child.SetActive(false);

        // Restores both parents to full fade, transparency and outline, undoing the previous run's
        // fading.
        parenta.GetComponent<Renderer>().material.SetFloat("_Fade", 1);
        parenta.GetComponent<Renderer>().material.SetFloat("_Transparent", 1);

        parentb.GetComponent<Renderer>().material.SetFloat("_Fade", 1);
        parentb.GetComponent<Renderer>().material.SetFloat("_Transparent", 1);
        parenta.GetComponent<Renderer>().material.SetFloat("_Outline", 1);
        parentb.GetComponent<Renderer>().material.SetFloat("_Outline", 1);
    }

    // Update is called once per frame
    void Update()
    {
        count2 -= Time.deltaTime;
        if (triggered)
        {
            count-=Time.deltaTime;
            // The target is always one unit above, so with frames under 0.5 s each parent rises 2
            // units per second, about 4 units over the 2-second countdown.
            parenta.transform.position = Vector3.MoveTowards(parenta.transform.position, parenta.transform.position + new Vector3(0, 1, 0), 2* Time.deltaTime);
            parentb.transform.position = Vector3.MoveTowards(parentb.transform.position, parentb.transform.position + new Vector3(0, 1, 0), 2* Time.deltaTime);

            // Both parents are written from parenta's current values, so they fade in step. _Fade
            // drops 0.7 per second and _Transparent 0.1 per second, so over 2 seconds they go from
            // 1 to -0.4 and 0.8.
            float fade = parenta.GetComponent<Renderer>().material.GetFloat("_Fade");
            float transparent = parenta.GetComponent<Renderer>().material.GetFloat("_Transparent");
            parenta.GetComponent<Renderer>().material.SetFloat("_Fade", fade - 0.7f * Time.deltaTime);
            parenta.GetComponent<Renderer>().material.SetFloat("_Transparent", transparent - 0.1f * Time.deltaTime);
            parentb.GetComponent<Renderer>().material.SetFloat("_Fade", fade - 0.7f * Time.deltaTime);
            parentb.GetComponent<Renderer>().material.SetFloat("_Transparent", transparent - 0.1f * Time.deltaTime);
            parenta.GetComponent<Renderer>().material.SetFloat("_Outline", 0);
            parentb.GetComponent<Renderer>().material.SetFloat("_Outline", 0);
            if (count < 0)
            {
                lightningHold=(GameObject)Instantiate(lightning, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                // The volume limit is read again at the strike, so jukebox changes made during the
                // countdown apply.
                GetComponent<AudioSource>().volume = global.GetComponent<scriptJukebox>().GetAudioLimit();
                GetComponent<AudioSource>().clip = sndThunder;
                GetComponent<AudioSource>().Play();
                // Starting at 0.6s, the child appears once count2 drops below 0.52, about 0.08s
                // after the strike, and the lightning is removed below 0.1.
                count2 = 0.6f;
                triggered = false;
            }
        }
        if (count2 <0.52f && lightningHold != null){
            child.SetActive(true);
            child.gameObject.SetActive(true);
        }
        // lightningHold is then cleared, so this runs only once per strike.
        if (count2 < 0.1f && lightningHold != null) {
            Destroy(lightningHold.gameObject);
            lightningHold = null;
            triggered = false;
        }
    }
}
