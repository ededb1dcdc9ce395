/*
 * Holds the box index that scriptFarmPointer loads when this button is accepted.
 */
using UnityEngine;

public class scriptFarmBoxButton : MonoBehaviour
{
    public int boxId;
}
