/*
 * Plays a scripted sequence once the attached scriptEvent reports triggered. A single timer drives
 * phases 0 to 8: halt the player, pan the camera to alieel, flash its expression sprites, show the
 * white screen, return the camera and free the player. In phase 7, the white screen is hidden once
 * alieel is gone or the player is close to it and high enough. Pressing cancel or dropping below y
 * 210 instead clears the trigger and resets to phase 0. Phase 8 waits until alieel is destroyed,
 * sets a global flag and removes both the white screen and this object.
 */
using UnityEngine;

public class scriptMonsterAlieel : MonoBehaviour
{
    public GameObject alieel;
    public GameObject player;
    public GameObject whiteScreen;
    public GameObject global;

    public Sprite[] alieelExpression;

    public Vector3 quitLoc;

    int phase;
    float timer;
    public bool running;

    void Update()
    {
        // Once set, running stays true until an abort path clears it, even if the event stops
        // reporting triggered.
        if (GetComponent<scriptEvent>().isTriggered())
        {
            running = true;
        }
        if (running)
        {
            // The timer is shared by every phase. Each phase sets the delay that the next phase
            // waits for.
            timer -= Time.deltaTime;
            // At first the timer is 0, so the player is halted on the first running frame. After
            // an abort, the timer is set to 1, which delays a restart by one second.
            if(phase == 0)
            {
                if(timer < 0f)
                {
                    player.GetComponent<scriptOWPlayer>().Halt();
                    phase = 1;
                    timer = 0.5f;
                }
            }
            // The phase checks are separate ifs, so a phase set in one block is tested again in
            // the same frame. Usually the new positive timer holds it back until later.
            if (phase == 1)
            {
                if (timer < 0f)
                {
                    global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(alieel.transform.position);
                    phase = 2;
                    timer = 4f;
                }
            }

            if (phase == 2)
            {
                if (timer < 0f)
                {
                    alieel.GetComponent<SpriteRenderer>().sprite = alieelExpression[1];
                    timer = 0.2f;
                    phase = 3;
                }
            }

            if (phase == 3)
            {
                if (timer < 0f)
                {
                    alieel.GetComponent<SpriteRenderer>().sprite = alieelExpression[0];
                    timer = 0.2f;
                    phase = 4;
                }
            }

            if (phase == 4)
            {
                if (timer < 0f)
                {
                    alieel.GetComponent<SpriteRenderer>().sprite = alieelExpression[1];
                    whiteScreen.SetActive(true);
                    timer = 0.5f;
                    phase = 5;
                }
            }

            if (phase == 5)
            {
                if (timer < 0f)
                {
                    global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                    timer = 4f;
                    phase = 6;
                }
            }

            if (phase == 6)
            {
                if (timer < 0f)
                {
                    // Phase 6 sets no new timer, so the timer is still negative and phase 7's
                    // check runs in this same frame.
                    player.GetComponent<scriptOWPlayer>().Free();
                    phase = 7;
                }
            }

            if (phase == 7)
            {
                if (timer < 0f)
                {
                    // && binds tighter than ||, so the test passes if alieel is destroyed, or if
                    // the player is within 5 units of it and above y 219.5.
                    if (alieel == null || Vector3.Distance(player.transform.position, alieel.transform.position) < 5f && player.transform.position.y > 219.5)
                    {
                        whiteScreen.SetActive(false);
                        phase = 8;
                    }
                }
                // Cancel hides the white screen, moves the player to quitLoc, clears the event
                // trigger and resets to phase 0, so the sequence can run again.
                if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel"))
                {
                    whiteScreen.SetActive(false);
                    player.GetComponent<scriptOWPlayer>().JumpTo(quitLoc);
                    GetComponent<scriptEvent>().Trigger(false);
                    running = false;
                    timer = 1f;
                    phase = 0;
                }
                // Leaving downward past y 210 resets the same way, but without moving the player.
                if (player.transform.position.y < 210f)
                {
                    whiteScreen.SetActive(false);
                    GetComponent<scriptEvent>().Trigger(false);
                    running = false;
                    timer = 1f;
                    phase = 0;
                }
            }
            if (phase == 8)
            {
                // Waits until alieel has been destroyed elsewhere, then records the flag and
                // removes the white screen and this controller.
                if (alieel == null)
                {
                    global.GetComponent<scriptEventBools>().SetValue("flagOldManAlieel", true);
                    Destroy(whiteScreen.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }
}
