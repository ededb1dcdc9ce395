/*
 * Runs a training area for blitz sprees. On start it fades every random encounter not marked
 * independent and stores the player's battle count, and Update then steps through numbered values
 * in phase. Phase 0 becomes 1 once the player can encounter, which switches blitzTraining on. A
 * check that runs once per second moves phase to 2 after enough extra battles; phase 2 enables
 * blitzSpree and becomes 3. Straying more than 10 units away clears both player flags and destroys
 * this object.
 */
using UnityEngine;

public class scriptBlitzTraining : MonoBehaviour
{

    public GameObject blitzLog;
    public Sprite blitzLogUnlit;
    public GameObject player;
    public GameObject global;
    /// <summary>
    /// Public, and when it holds 4, Update calls IncreaseBlitz once and sets it back to 1.
    /// </summary>
    public int phase;
    private int battleNumCache;
    public GameObject dillaFace;
    public Sprite[] dillaSprites;
    private float timer;
    private bool playerTouch;
    private float timer2;
    private bool msgShown;

    private void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        //Fade existing blitz spree encounters
        GameObject[] gList = GameObject.FindGameObjectsWithTag("RandomEncounter");
        for (int i = 0; i < gList.Length; i++)
        {
            if (!gList[i].GetComponent<scriptRandomEncounter>().independent)
            { gList[i].GetComponent<scriptRandomEncounter>().Fade(); }
        }

        // This is the baseline for the victory check. With a cache of 10, phase moves to 2 only
        // once numBattles reaches 16, because the test is strictly greater than 15.
        battleNumCache = player.GetComponent<scriptOWPlayer>().numBattles;
        phase = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //Decrement timers
        timer -= Time.deltaTime;
        timer2 -= Time.deltaTime;
        //Player touches and is at heal point
        if (playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && phase==3
            && timer2<0 && !msgShown)
        {
            // Healing needs phase 3, so it is only available after the spree has been unlocked,
            // and only while the player can move and no message is marked shown.
            global.GetComponent<scriptMonsters>().HealTeam();
        }

        // timer starts at 0, so the first check comes on the first frame. After each pass it is
        // reset to 1, so the distance and battle checks run at most once per second.
        if (timer<0f)
        {
            if (Vector3.Distance(transform.position, player.transform.position)>10f)
            {
                //remove training, end it.
                player.GetComponent<scriptOWPlayer>().blitzTraining = false;
                player.GetComponent<scriptOWPlayer>().blitzSpree = false;
                Destroy(gameObject);
            }
            //check for victory conditions
            if (player.GetComponent<scriptOWPlayer>().numBattles>(battleNumCache+5))
            {
                // This repeats every second while the count stays above the threshold. Each time,
                // phase is set to 2 and then back to 3 later in the same frame, setting blitzSpree
                // true again.
                phase = 2;
            }
            timer = 1f;
        }
        //Training begins
        if (phase==0 && player.GetComponent<scriptOWPlayer>().canEncounter)
        {
            phase = 1;
            player.GetComponent<scriptOWPlayer>().blitzTraining = true;
        }
        //Exercise chosen, begin and unlock blitz spree
        if (phase==2)
        {
            player.GetComponent<scriptOWPlayer>().blitzSpree = true;
            phase = 3;
        }
        //Exercise completed
        if (phase==4)
        {
            player.GetComponent<scriptOWPlayer>().IncreaseBlitz();
            phase = 1;
        }
    }
}
