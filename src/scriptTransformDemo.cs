/*
 * Plays a four-second transformation effect on the player sprite after B is pressed. In the first
 * two seconds the material's _Fade falls from 1 to 0 while the camera's Bloom intensity rises to
 * 5. In the last two seconds the sprite and palette are swapped, _Fade climbs back to 1 and Bloom
 * falls to 0. After four seconds Bloom is disabled and the timer resets.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class scriptTransformDemo : MonoBehaviour
{
    public Texture2D pallete;
    public GameObject playerSprite;
    public Sprite transformTest;
    bool transforming;
    public GameObject mainCamera;

    float transformCount;
    float transformPercent;

    int transformMode;

    void Update()
    {
        // Pressing B during the effect does not restart it, because the timer is reset only when
        // the effect ends.
        if (Input.GetKeyDown(KeyCode.B))
        {
        transforming = true;
        }

        if (transforming)
        {
            transformCount += Time.deltaTime;

            transformPercent = 1;

            if (transformCount < 2)
            {
                transformMode = 0;
                transformPercent = transformCount / 2;
            }
            else
            {
                transformMode = 1;
                // At 3 seconds, (3 - 2) / 2 gives 0.5, so _Fade is 0.5 and bloom is 2.5.
                transformPercent = (transformCount - 2) / 2;
            }

            if (transformPercent > 1)
            {
                transformPercent = 1;
            }

            // Bloom
            if(transformCount < 0.2f)
            {
                mainCamera.GetComponent<Bloom>().enabled = true;
            }

            if (transformMode == 0)
            {
                playerSprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1 - transformPercent);
            }

            if(transformMode == 1)
            {
                playerSprite.GetComponent<Renderer>().material.SetFloat("_Fade", 1 * transformPercent);
            }

            if(transformMode == 0) mainCamera.GetComponent<Bloom>().bloomIntensity = 5.0f * transformPercent;
            if (transformMode == 1) mainCamera.GetComponent<Bloom>().bloomIntensity = 5.0f - (5.0f * transformPercent);

            if (transformMode == 1)
            {
                playerSprite.GetComponent<SpriteRenderer>().sprite = transformTest;
                playerSprite.GetComponent<Renderer>().material.SetTexture("_Palette", pallete);
            }

            if (transformCount > 4.0f)
            {
                mainCamera.GetComponent<Bloom>().enabled = false;
                transformCount = 0.0f;
                transforming = false;
            }
        }

    }
}
