using UnityEngine;

public class script41NotOnList : classCutscene
{
    public string[] dialogue;

    public override void RunStep (int s)
    {
        switch(s)
        {
            // Only step 0 acts: the player is halted first, then a two-second timer runs.
            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                nextTrigger = "timer";
                ctimer = 2;
                break;
        }
    }
}
