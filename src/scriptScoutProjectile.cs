using UnityEngine;

/// <summary>
/// A scout's shot: the damage it does to a wild monster it hits.
/// </summary>
public class scriptScoutProjectile : MonoBehaviour
{
    public float amt;
}
