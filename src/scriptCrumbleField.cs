/*
 * Returns the player to the location cached on entering this trigger if their speed is still below
 * 5 between 0.8 and 1 second after entry. The jump repeats on every frame of that window.
 */
using UnityEngine;

public class scriptCrumbleField : MonoBehaviour
{
    private Vector3 playerPosCache;
    private GameObject player;
    private float playerTimer = 0f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag=="Player")
        {
            player = other.gameObject;
            playerPosCache = player.GetComponent<scriptOWPlayer>().GetLastLocation();
            playerTimer = 1f;
        }
    }

    void Update()
    {
        playerTimer -= Time.deltaTime;
        if (playerTimer>0f && playerTimer<0.2 && player.GetComponent<scriptOWPlayer>().playerSpeed < 5)
        {
            player.GetComponent<scriptOWPlayer>().JumpTo(playerPosCache);
        }
    }
}
