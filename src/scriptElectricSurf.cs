using UnityEngine;

/// <summary>
/// An electric line the player surfs along. scriptOWPlayer does the ride while it touches the
/// line; the line keeps who rides it until they leave it. Hidden on other layers like any
/// classObject.
/// </summary>
public class scriptElectricSurf : classObject
{
    public GameObject rider;

    public void Ride(GameObject r)
    {
        rider = r;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == rider)
        {
            rider = null;
        }
    }
}
