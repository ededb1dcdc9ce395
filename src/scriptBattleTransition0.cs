/*
 * Plays the battle music and animates a screen-covering transition that closes two halves, shakes,
 * flashes the top half through three sprites, then reopens and removes itself. Start chooses the
 * song, anchors the object above the camera and attaches it to the player. Update then advances a
 * chain of flags (closed, blinked, readyToOpen, opening) in order, with counter timing the gaps
 * between steps and percent setting how far the halves have moved.
 */
using UnityEngine;

public class scriptBattleTransition0: MonoBehaviour { 
    public GameObject topHalf;
    public GameObject bottomHalf;

    public Sprite[] frames;
    public float distance;

    private float percent;
    private GameObject mainCamera;

    private bool closed;
    private bool readyToOpen;
    private bool opening;
    private bool blinked;
    private float counter;
    private float shakingCounter;
    private Vector3 origin;
    public float ttl;

    public float speed = 1.0f;

    // Use this for initialization
    void Start () {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        GameObject globalObject = GameObject.FindGameObjectWithTag("Global");
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        string songToPlay= "WildBattle";

        // The player's pending song is used once and then cleared, so a later battle without one
        // falls back to the default.
        if (player.GetComponent<scriptOWPlayer>().songToPlay != string.Empty)
        {
            songToPlay = player.GetComponent<scriptOWPlayer>().songToPlay;
            player.GetComponent<scriptOWPlayer>().songToPlay = string.Empty;
        }

        globalObject.GetComponent<scriptJukebox>().Play(songToPlay);

        transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + 2.4f, 0.0f);
        // Parenting to the player makes the transition follow the player's movement.
        transform.parent = player.transform;
    }

    // Update is called once per frame
    void Update () {
        ttl -= Time.deltaTime;

        counter -= 1.0f * Time.deltaTime;

        if (shakingCounter > 0)
        {
            shakingCounter -= Time.deltaTime;
            transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + 2.4f, 0.0f) + 
                new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), origin.z);

            // When the shake time runs out, the object snaps back to its unshaken camera-anchored
            // position.
            if (shakingCounter < 0)
            {
                transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + 2.4f, 0.0f);
            }
        }

        if (percent < 1.0f && !opening)
        {
            // With speed 1, percent grows by 0.5 per second, so the halves take about two seconds
            // to close; it can pass 1 slightly on the last frame.
            percent += 0.5f * (speed * Time.deltaTime);
        }

        if (percent > 0.0f && opening)
        {
            percent -= 0.5f * (speed * Time.deltaTime);
        }

        // Closing is detected at 0.99, since percent rises in per-frame steps and may not land
        // exactly on 1.
        if (percent > 0.99 && !closed)
        {
            closed = true;
            shakingCounter = 0.4f;
            topHalf.GetComponent<SpriteRenderer>().sprite = frames[0];
            counter = 0.1f;
        }

        // Each step waits for counter to drop below zero: 0.1 seconds after closing, then 0.2,
        // then 0.2 more.
        if (closed && counter < 0 && !blinked)
        {
            topHalf.GetComponent<SpriteRenderer>().sprite = frames[1];
            blinked = true;
            counter = 0.2f;
        }

        if (blinked && counter < 0 && !readyToOpen)
        {
            topHalf.GetComponent<SpriteRenderer>().sprite = frames[2];

            readyToOpen = true;
            counter = 0.2f;
        }

        if (readyToOpen && counter < 0 && !opening)
        {
            opening = true;
            // Opening runs 1.5 times faster; with speed 1, percent falls by 0.75 per second.
            speed = speed* 1.5f;
        }

        

        // Offsets are relative to this object: with distance 6 and percent 1, the top half sits
        // 2.2 below it and the bottom half 2.8 below.
        topHalf.transform.position = new Vector3(transform.position.x, transform.position.y + (3.8f - (distance * percent)), 0.0f);
        bottomHalf.transform.position = new Vector3(transform.position.x, transform.position.y + (-8.8f + (distance * percent)), 0.0f);

        // ttl is checked independently of the animation, so the object is destroyed when ttl runs
        // out, whatever step it has reached.
        if (ttl < 0)
        {
            Destroy(gameObject);
        }
    }
}
