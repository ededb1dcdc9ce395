using UnityEngine;

/// <summary>
/// Moves its object along dir at spd units a second, back to where it started each time it has
/// gone dist.
/// </summary>
public class scriptLoopMovement : MonoBehaviour
{
    public float dist;
    public Vector3 dir;
    public float spd;
    private Vector3 origin;

    void Start()
    {
        origin = transform.position;
    }

    void Update()
    {
        transform.position += dir * spd * Time.deltaTime;
        if (Vector3.Distance(origin, transform.position) >= dist)
        {
            transform.position = origin;
        }
    }
}
