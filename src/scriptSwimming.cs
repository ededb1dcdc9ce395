using UnityEngine;

/// <summary>
/// Marker on a water edge: touching it starts swimming, or with swimming off ends it.
/// </summary>
public class scriptSwimming : MonoBehaviour
{
    public bool swimming = true;

    public bool isSwimming()
    {
        return swimming;
    }
}
