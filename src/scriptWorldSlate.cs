/*
 * Animates a world tile. Each frame it passes one of two wind clocks from the WorldLoader-tagged
 * object to the material's _WindOffset, and every animSpeed seconds it shows the next of four
 * sprites. AdjustWind chooses the clock from the object's name; until it is called, mod stays 0.
 */
using UnityEngine;

public class scriptWorldSlate : MonoBehaviour {
    public Sprite[] buffer = new Sprite[4];
    public float animSpeed = 0.5f;
    public float windSpeed = 0.35f;
    float timer;
    SpriteRenderer spR;
    int index;
    GameObject worldLoader;
    private int mod;

    void Start () {
        spR = GetComponent<SpriteRenderer>();
        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
    }

    public void AdjustWind () {
        mod = 0;
        if (name.Contains("#"))
        {
            // For a name like "slate#3,5" this takes "3", and an odd number selects windClockAlt.
            string s = name.Split(new string[]{"#"}, System.StringSplitOptions.None)[1].Split(new string[]{","}, System.StringSplitOptions.None)[0];
            if (int.Parse(s) % 2 != 0)
            {
                mod = 1;
            }
        }
    }

    void WindBlow()
    {
        float offset;
        if (mod == 0)
        {
            offset = worldLoader.GetComponent<scriptWorldLoader>().windClock;
        }
        else
        {
            offset = worldLoader.GetComponent<scriptWorldLoader>().windClockAlt;
        }
        GetComponent<Renderer>().material.SetFloat("_WindOffset", offset);
    }

    void Update () {
        WindBlow();

        // Animation
        timer -= 1 * Time.deltaTime;
        // The sprite cycle runs only when buffer[1] is assigned.
        if (timer < 0 && buffer[1] != null)
        {
            spR.sprite = buffer[index];
            if (index < 3) index++;
            else index = 0;
            timer = animSpeed;
        }
    }
}
