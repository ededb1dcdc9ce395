/*
 * On start, copies the inspector's sorting layer name and order onto this object's MeshRenderer.
 */
using UnityEngine;

public class scriptSetSortingOrder : MonoBehaviour {
    public int sortingOrd;
    public string sortingName = string.Empty;

    void Start() {
        GetComponent<MeshRenderer>().sortingLayerName = this.sortingName;
        GetComponent<MeshRenderer>().sortingOrder = this.sortingOrd;
    }
}
