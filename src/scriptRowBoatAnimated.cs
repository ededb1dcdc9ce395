using UnityEngine;

/// <summary>
/// A rowing boat. While animated it keeps the place it had beside ToFollow, so it rows along with
/// whoever sits in it, and its Animator runs.
/// </summary>
public class scriptRowBoatAnimated : MonoBehaviour
{
    public GameObject ToFollow;
    private bool animate;
    private Vector3 offset;

    public void ActivateAnimate(bool t)
    {
        animate = t;
        if (t)
        {
            offset = transform.position - ToFollow.transform.position;
        }
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = t;
        }
    }

    void Update()
    {
        if (animate)
        {
            transform.position = ToFollow.transform.position + offset;
        }
    }
}
