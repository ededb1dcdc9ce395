/*
 * Once its flag object has been destroyed and so compares equal to null, the Animator is enabled
 * and this door is destroyed destructTimer seconds later.
 */
using UnityEngine;

public class scriptElecDoor : classObject
{
    public GameObject flag;
    private bool destruct = false;
    public float destructTimer = 1.0f;


    void Update()
    {
        if (destruct)
        {
            destructTimer -= Time.deltaTime;
            if (destructTimer<0f)
            {
                Destroy(this.gameObject);
            }
        }
        if (flag==null)
        {
            GetComponent<Animator>().enabled = true;
            destruct = true;
        }
    }
}
