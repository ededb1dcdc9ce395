/*
 * Removes the object's SpriteRenderer on Start, so it is visible only in the editor.
 */
using UnityEngine;

public class scriptDestorySpriteRendererOnLoad : MonoBehaviour
{
    void Start()
    {
        Destroy(this.GetComponent<SpriteRenderer>());
    }
}
