/*
 * Plays a short scene in which four gangsters turn, hop and run off west while the camera pans up
 * and the thug theme plays, then restores the camera, the overworld music and player control.
 * RunStep receives the step index, and each case sets ctimer and a "timer" trigger for the wait
 * before the next step. The last step sets neither.
 */
using UnityEngine;

public class script22ThugDisperse : classCutscene {
    /// <summary>
    /// Only indexes 0 to 3 are read, so the array needs at least four entries.
    /// </summary>
    public GameObject[] gangsters;

    public script22ThugDisperse() {}

    public override void RunStep(int s) {
        switch(s) {
            case 0:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 5);
                // This Halt is paired with Free in the last step, so the player stays locked for
                // the whole scene.
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptJukebox>().Play("ThugTheme");
                nextTrigger = "timer";
                ctimer = 2f;
            break;
            case 1:
                gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(2);
                gangsters[1].GetComponent<scriptNPCClass>().FaceDirection(2);
                gangsters[2].GetComponent<scriptNPCClass>().FaceDirection(2);
                gangsters[3].GetComponent<scriptNPCClass>().FaceDirection(2);

                gangsters[0].GetComponent<scriptNPCClass>().Hop();
                gangsters[1].GetComponent<scriptNPCClass>().Hop();
                gangsters[2].GetComponent<scriptNPCClass>().Hop();
                gangsters[3].GetComponent<scriptNPCClass>().Hop();

                ctimer = 0.8f;
                nextTrigger = "timer";
            break;
            case 2:
                // Speed is raised in its own step, 0.1 s before the Move calls in the next step,
                // so the run west already uses speed 6.
                gangsters[0].GetComponent<scriptNPCClass>().movementSpeed = 6;
                gangsters[1].GetComponent<scriptNPCClass>().movementSpeed = 6;
                gangsters[2].GetComponent<scriptNPCClass>().movementSpeed = 6;
                gangsters[3].GetComponent<scriptNPCClass>().movementSpeed = 6;
                ctimer = 0.1f;
                nextTrigger = "timer";
            break;
            case 3:
                gangsters[0].GetComponent<scriptNPCClass>().Move(12, "west");
                gangsters[1].GetComponent<scriptNPCClass>().Move(12, "west");
                gangsters[2].GetComponent<scriptNPCClass>().Move(12, "west");
                gangsters[3].GetComponent<scriptNPCClass>().Move(12, "west");
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 4:
                // Camera and music go back to their base state before control returns, with a 2 s
                // wait between the two.
                global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                global.GetComponent<scriptJukebox>().Play("Overworld");
                ctimer = 2f;
                nextTrigger = "timer";
            break;
            case 5:
                player.GetComponent<scriptOWPlayer>().Free();
            break;
        }
    }
}
