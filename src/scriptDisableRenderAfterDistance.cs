/*
 * Finds the Player and marks its object static on Start.
 */
using UnityEngine;

public class scriptDisableRenderAfterDistance : MonoBehaviour
{
    private GameObject player;
    private int count = 10;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        this.gameObject.isStatic = true;
    }

    void Update()
    {
        // The counter cycles from 10 down to -1 and then back to 10.
        count--;
        if (count < 0)
        {
            count = 10;
        }
    }
}
