using UnityEngine;

//Attach this to any objects there you want to toggle player cover when standing in water
//NOTE: This relies on the object having a collider

public class scriptWaterTrigger : MonoBehaviour {
    /// <summary>
    /// Sets whether standing in this water gives the player cover. The object also needs a
    /// collider.
    /// </summary>
    public bool cover = true;
}
