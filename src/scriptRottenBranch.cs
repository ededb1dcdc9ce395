/*
 * Destruct starts the animator and a timer from 0.01. Update advances the timer and destroys the
 * object once it passes 0.5, about half a second later.
 */
using UnityEngine;

public class scriptRottenBranch : MonoBehaviour
{
    private float destructCount = -1;

    public void Destruct()
    {
        GetComponent<Animator>().enabled = true;
        destructCount = 0.01f;
       
    }


    void Update()
    {
        if(destructCount > 0)
        {
            destructCount += Time.deltaTime;
        }

        if(destructCount > 0.5f)
        {
            GameObject.Destroy(gameObject);
        }

    }
}
