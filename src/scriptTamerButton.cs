using UnityEngine;

/// <summary>
/// A lobby button for one listed tamer: its child shows the tamer's body in the tamer's palette.
/// The button's own sprite is the highlight, which NetClient sets.
/// </summary>
public class scriptTamerButton : MonoBehaviour
{
    public GameObject tamerBody;
    public Sprite[] tamerSprites;
    public Texture2D[] palettes;

    public void SetTamer(int spriteId, int paletteId, int id)
    {
        tamerBody.GetComponent<SpriteRenderer>().sprite = tamerSprites[spriteId];
        tamerBody.GetComponent<SpriteRenderer>().material.SetTexture("_Palette", palettes[paletteId]);
    }
}
