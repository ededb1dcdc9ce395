using UnityEngine;

public class script40RequireName : classCutscene
{
    public string[] dialogue;

    public override void RunStep (int s)
    {
        switch(s)
        {
            // Only step 0 does anything: it halts the player, then waits two seconds on the timer.
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                nextTrigger = "timer";
                ctimer = 2;
                break;
        }
    }
}
