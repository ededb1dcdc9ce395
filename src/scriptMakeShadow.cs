/*
 * Copies a target's sprite onto this object's renderer and gives its material a shadow palette;
 * UpdateSprite must be called again whenever the target's sprite changes.
 */
using UnityEngine;

public class scriptMakeShadow : MonoBehaviour
{
    public GameObject target;
    public Texture2D shadowPalette;
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = target.GetComponent<SpriteRenderer>().sprite;
        GetComponent<Renderer>().material.SetTexture("_Palette", shadowPalette);
    }
    public void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = target.GetComponent<SpriteRenderer>().sprite;
    }
}
