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

        // Destroys the object once secondsTL seconds have passed.
        if (count <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
