using UnityEngine;

/// <summary>
/// A dock where the player may row out: how many cells the boat goes, and the encounter area
/// whose data is filled when it does.
/// </summary>
public class scriptRedDock : MonoBehaviour
{
    public int squares;
    public GameObject encounterArea;
}
