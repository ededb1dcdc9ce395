/*
 * On P, swaps this object's sprite and its glow's sprite to the first two entries of sprites, then
 * starts a screen shake through the Global-tagged object.
 */
using UnityEngine;

public class tempScriptTrailerLucifer : MonoBehaviour
{
    public GameObject glow;
    public Sprite[] sprites;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            GetComponent<SpriteRenderer>().sprite = sprites[0];
            glow.GetComponent<SpriteRenderer>().sprite = sprites[1];

            GameObject gb = GameObject.FindGameObjectWithTag("Global");
            gb.GetComponent<scriptScreenEffects>().ScreenShake(0.2f, 8.0f);
        }
    }
}
