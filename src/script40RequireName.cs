using UnityEngine;

public class script40RequireName : classCutscene
{
    public string[] dialogue;

    public override void RunStep (int s)
    {
        switch(s)
        {
            // Step 0 halts the player for two seconds on the timer; step 1 frees them.
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                nextTrigger = "timer";
                ctimer = 2;
                break;
            case 1:
                player.GetComponent<scriptOWPlayer>().Free();
                break;
        }
    }
}
