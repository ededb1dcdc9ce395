/*
 * Holds three inspector-set values for a map point: safe spot, name and destination.
 */
using UnityEngine;

public class scriptMapPoint : MonoBehaviour
{
    public Vector3 safeSpot;
    public string spotName = string.Empty;
    public Vector3 destination = Vector3.zero;
}
