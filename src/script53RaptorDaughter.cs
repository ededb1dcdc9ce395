/*
 * Plays a short rescue scene that hides each scene change behind a fade to black. Step 0 halts the
 * player, step 1 shows dialogue[0], and step 2 fades out. While the screen is dark, step 3 moves
 * the player to a fixed map point and places raptorDaughter 3 right and 6 up from the player
 * facing direction 3. It also sets layer -1 on the world loader and the object layer handler. Step
 * 4 fades in and raises the camera by 2, and step 5 shows dialogue[1]. Step 6 fades out, step 7
 * sets flagRaptorDaughterSaved and resets the camera, and step 8 fades in, frees the player and
 * destroys this cutscene's own GameObject.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Rewired;
using TMPro;

public class script53RaptorDaughter : classCutscene
{
    public GameObject raptorElder;
    public GameObject raptorDaughter;
    public string[] dialogue;

    public override void RunStep(int s)
    {
        if (s == 0)
        {
            player.GetComponent<scriptOWPlayer>().Halt();
            nextTrigger = "timer";
            ctimer = 1;
        }
        if (s == 1)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]), false);
            nextTrigger = "messageComplete";
        }
        if (s == 2)
        {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 3)
        {
            player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(164.5f, 168.5f, 0));
            raptorDaughter.transform.position = player.transform.position + new Vector3(3, 6, 0);
            raptorDaughter.GetComponent<scriptNPCClass>().FaceDirection(3);
            worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
            global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
            player.GetComponent<scriptOWPlayer>().FaceDirection(0);
            nextTrigger = "timer";
            ctimer = 2;
        }

        if (s == 4)
        {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 2);
            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 5)
        {
            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]), false);
            nextTrigger = "messageComplete";
        }

        if (s == 6)
        {
            global.GetComponent<scriptScreenEffects>().FadeToBlack();
            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 7)
        {
            global.GetComponent<scriptEventBools>().SetValue("flagRaptorDaughterSaved", true);
            global.GetComponent<scriptScreenEffects>().CameraReset();
            nextTrigger = "timer";
            ctimer = 1;
        }

        if (s == 8)
        {
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
            Destroy(gameObject);
            nextTrigger = "timer";
            ctimer = 1;
        }
    }
}
