using UnityEngine;

/// <summary>
/// Destroys its object a set time after Start.
/// </summary>
public class scriptTimeToLive : MonoBehaviour
{
    public float secondsTL;
    private float count;

    // Start is called before the first frame update
    void Start()
    {
        count = secondsTL;   
    }

    // Update is called once per frame
    void Update()
    {
        count -= 1f * Time.deltaTime;

        // Destroys one second early: a secondsTL of 3 lasts about 2 seconds, and values of 1 or
        // less remove the object on the first frame.
        if (count < 1)
        {
            Destroy(this.gameObject);
        }
    }
}
