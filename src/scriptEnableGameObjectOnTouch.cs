/*
 * Sets obj active or inactive, according to enable, on each frame that the sibling scriptEvent
 * reports a trigger.
 */
using UnityEngine;

public class scriptEnableGameObjectOnTouch : MonoBehaviour {

    public GameObject obj;
    public bool enable = true;

    void Update() {
        if (GetComponent<scriptEvent>().isTriggered()) {
            obj.SetActive(enable);
        }
    }
}
