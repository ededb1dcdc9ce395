/*
 * Adds a scriptDisableRenderAfterDistance component to every direct child when the scene starts.
 */
using UnityEngine;

public class scriptAddDisabler : MonoBehaviour
{
    void Start()
    {
        foreach(Transform t in this.transform)
        {
            t.gameObject.AddComponent<scriptDisableRenderAfterDistance>();
        }
    }
}
