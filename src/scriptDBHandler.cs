using UnityEngine;

/// <summary>
/// Start and Update contain no code, so this component adds no behaviour.
/// </summary>
public class scriptDBHandler : MonoBehaviour {
    void Start () {}

    // Update is called once per frame
    void Update () {}
}
