/*
 * Stops the player, turns npc toward them, shows one message and then lets the player move again,
 * over three steps that each wait on a timer or a finished message. The npc faces direction 3 when
 * the player is left of it and 1 otherwise.
 */
using UnityEngine;

public class script67MailInterrupt : classCutscene
{

    public string[] dialogue;
    public GameObject npc;

    public override void RunStep(int s)
    {
        switch (s) {

            case 0:
                player.GetComponent<scriptOWPlayer>().Halt();
                if (player.transform.position.x < npc.transform.position.x) {
                    npc.GetComponent<scriptNPCClass>().FaceDirection(3);
                } else {
                    npc.GetComponent<scriptNPCClass>().FaceDirection(1);
                }
                ctimer = 0.2f;
                nextTrigger = "timer";
                break;

            case 1:
                global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false, string.Empty, true);
                ctimer = 0.5f;
                nextTrigger = "messageComplete";
                break;

            case 2:
                player.GetComponent<scriptOWPlayer>().SetCanMove(true);
                ctimer = 0.5f;
                nextTrigger = "timer";
                break;
        }
    }


}
