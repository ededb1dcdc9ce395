/*
 * Plays a fusion scene: two parent sprites float up and fade out, a lightning object appears with
 * a thunder sound, and then the fused child is shown between them. Setup loads the three monsters
 * from the fusion slots of scriptMonsters on the Global-tagged object and resets the scene.
 * Trigger starts the scene. Update advances it each frame with two countdowns: count times the
 * fade-out and count2 times the lightning window. Setup should run before Trigger so the sprites,
 * palettes and shader values are in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scriptFusionArena : MonoBehaviour
{
    public GameObject lightning;
    public GameObject parenta;
    public GameObject parentb;
    public GameObject child;

    /// <summary>
    /// Trigger sets this and the lightning spawn clears it. While it is true, Update moves and
    /// fades the parents.
    /// </summary>
    public bool triggered;

    private float count2;
    /// <summary>
    /// Seconds of fade-out left before the lightning. Both Trigger and Setup set it to 2.
    /// </summary>
    public float count = 2.0f;

    public AudioClip sndThunder;

    /// <summary>
    /// The spawned lightning instance. It is non-null only between the spawn and its removal, and
    /// that gates the child reveal.
    /// </summary>
    private GameObject lightningHold;
    // Start is called before the first frame update
    void Start()
    {
        child.SetActive(false);
    }

    public void Trigger()
    {
       
        triggered = true;
        count = 2.0f;
        count2 = 0.0f;
    }

    /// <summary>
    /// Fusion slots 0 and 1 fill the parents and slot 2 fills the child, so all three must be valid
    /// indices. Fade and transparency start at 1, and the child stays hidden until the lightning.
    /// </summary>
    public void Setup()
    {
        GameObject globalobj = GameObject.FindGameObjectWithTag("Global");
        int[] mons = globalobj.GetComponent<scriptMonsters>().GetFusionMonsters();

        
        parenta.transform.localPosition = new Vector3(-3f, 1f, 0f);
        parentb.transform.localPosition = new Vector3(3f, 1f, 0f);
        child.transform.localPosition = new Vector3(0f, 1f, 0f);

        parenta.GetComponent<SpriteRenderer>().sprite = globalobj.GetComponent<scriptMonsters>().InstanceToSprite(mons[0]);
        parenta.GetComponent<Renderer>().material.SetTexture("_Palette", globalobj.GetComponent<scriptMonsters>().IndexToPalette(globalobj.GetComponent<scriptMonsters>().InstanceToPaletteID(mons[0])));

        parentb.GetComponent<SpriteRenderer>().sprite = globalobj.GetComponent<scriptMonsters>().InstanceToSprite(mons[1]);
        parentb.GetComponent<Renderer>().material.SetTexture("_Palette", globalobj.GetComponent<scriptMonsters>().IndexToPalette(globalobj.GetComponent<scriptMonsters>().InstanceToPaletteID(mons[1])));

        child.GetComponent<SpriteRenderer>().sprite = globalobj.GetComponent<scriptMonsters>().InstanceToSprite(mons[2]);
        child.GetComponent<Renderer>().material.SetTexture("_Palette", globalobj.GetComponent<scriptMonsters>().IndexToPalette(globalobj.GetComponent<scriptMonsters>().InstanceToPaletteID(mons[2])));

        count = 2.0f;
        count2 = 0.0f;
        triggered = false;

        child.SetActive(false);

        parenta.GetComponent<Renderer>().material.SetFloat("_Fade", 1f);
        parenta.GetComponent<Renderer>().material.SetFloat("_Transparent", 1f);
        parentb.GetComponent<Renderer>().material.SetFloat("_Fade", 1f);
        parentb.GetComponent<Renderer>().material.SetFloat("_Transparent", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // count2 runs down every frame; the windows below fire only while the thunder's bolt
        // exists.
        count2 -= Time.deltaTime;
        if (triggered)
        {
            count -= Time.deltaTime;
            // Both parents rise at 2 units per second, so they climb about 4 units over the 2 s
            // countdown.
            parenta.transform.position = Vector3.MoveTowards(parenta.transform.position, parenta.transform.position + new Vector3(0f, 1f, 0f), 2f * Time.deltaTime);
            parentb.transform.position = Vector3.MoveTowards(parentb.transform.position, parentb.transform.position + new Vector3(0f, 1f, 0f), 2f * Time.deltaTime);

            // Both parents are set from parenta's values, which keeps them in step. Over 2 s,
            // _Fade drops from 1 to about -0.4 and _Transparent drops from 1 to about 0.8.
            float fade = parenta.GetComponent<Renderer>().material.GetFloat("_Fade");
            float transparent = parenta.GetComponent<Renderer>().material.GetFloat("_Transparent");
            parenta.GetComponent<Renderer>().material.SetFloat("_Fade", fade - (0.7f * Time.deltaTime));
            parenta.GetComponent<Renderer>().material.SetFloat("_Transparent", transparent - (0.1f * Time.deltaTime));
            parentb.GetComponent<Renderer>().material.SetFloat("_Fade", fade - (0.7f * Time.deltaTime));
            parentb.GetComponent<Renderer>().material.SetFloat("_Transparent", transparent - (0.1f * Time.deltaTime));
            if (count < 0f)
            {
                // The bolt appears 1 unit above this object, and this object plays the thunder
                // through its own AudioSource.
                lightningHold = Instantiate(lightning, transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity);

                GetComponent<AudioSource>().clip = sndThunder;
                GetComponent<AudioSource>().Play();

                // From 0.6, the child appears once count2 drops below 0.52, about 0.08 s after
                // the thunder. The bolt is removed once count2 falls below 0.1, about 0.5 s
                // after it.
                count2 = .6f;
                triggered = false;
            }
        }

        if(count2 < .52f && lightningHold != null)
        {
            child.SetActive(true);
            child.gameObject.SetActive(true);
        }

        // Only reachable after lightningHold has been spawned. Clearing it ends the window, so
        // Destroy runs once.
        if(count2 < .1f && lightningHold != null)
        {
            Destroy(lightningHold.gameObject);
            lightningHold = null;
            triggered = false;
        }
    }
}
