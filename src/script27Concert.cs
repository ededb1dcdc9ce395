/*
 * Plays a timed concert scene. The follow monster fades in, the player is halted and the camera is
 * raised, then the singer hops, turns and shows popups while the camera pans down and back up. At
 * step 13 the screen fades to black and a second cutscene object is made live. Later steps destroy
 * all children, fade back in, reset the camera, free the player and set flagSawConcert. Every step
 * uses a "timer" trigger, so no step waits on dialogue.
 */
using UnityEngine;

public class script27Concert : classCutscene {
    public GameObject concertSinger;
    public GameObject concertDrummer;
    public GameObject concertGuitarist;
    public GameObject popupHappy;
    public GameObject popupSurprise;
    public GameObject postConcertScene;

    public script27Concert() { }

    public override void RunStep(int s) {
        switch(s) {
            case 0:
                // Looks up the object tagged FollowMonster1 at run time. If none exists,
                // FindGameObjectWithTag returns null and the GetComponent call throws.
                GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
                player.GetComponent<scriptOWPlayer>().Halt();
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 7);
                ctimer = 0.6f;
                nextTrigger = "timer";
            break;
            case 1:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 2:
                concertSinger.GetComponent<scriptNPCClass>().FaceDirection(1);
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 3:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 4:
                concertSinger.GetComponent<scriptNPCClass>().FaceDirection(3);
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 5:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.5f;
                nextTrigger = "timer";
            break;
            case 6:
                concertSinger.GetComponent<scriptNPCClass>().FaceDirection(2);
                
                // The popup is spawned at the singer's current position and is not referenced
                // again here.
                Instantiate(popupSurprise, concertSinger.transform.position, Quaternion.identity);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 7:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 6);
                ctimer = 4f;
                nextTrigger = "timer";
            break;
            case 8:
                // Pans back up by the same 6 units as step 7.
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 6);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 9:
                Instantiate(popupHappy, concertSinger.transform.position, Quaternion.identity);
                ctimer = 3f;
                nextTrigger = "timer";
            break;
            case 10:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.2f;
                nextTrigger = "timer";
            break;
            case 11:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.2f;
                nextTrigger = "timer";
            break;
            case 12:
                concertSinger.GetComponent<scriptNPCClass>().Hop();
                ctimer = 0.2f;
                nextTrigger = "timer";
            break;
            case 13:
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // The next cutscene is made live during the fade to black, so its start happens
                // off screen during the 5 s wait.
                postConcertScene.GetComponent<classCutscene>().SetLive(true);
                ctimer = 5f;
                nextTrigger = "timer";
            break;
            case 15:
                global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 6);
                ctimer = 1f;
                nextTrigger = "timer";
            break;
            case 16:
                for(int i = 0; i < children.Length; i++) {
                    // Destroys every object in the inherited children array while the screen is
                    // still dark, before the fade-in on the next line.
                    Destroy(children[i].gameObject);
                }
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                ctimer = 1f;
                nextTrigger = "timer";
            break;
            case 17:
                global.GetComponent<scriptScreenEffects>().CameraReset();
                // Free undoes the Halt from step 0, and the flag is set as control returns.
                player.GetComponent<scriptOWPlayer>().Free();

                global.GetComponent<scriptEventBools>().SetValue("flagSawConcert", true);
                ctimer = 1f;
                nextTrigger = "timer";
            break;
        }
    }
}
