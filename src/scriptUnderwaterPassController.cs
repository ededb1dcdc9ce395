/*
 * Opens two sets of barricades from switch and chalice state, checked every frame. When the first
 * three thunder switch entries are gone it halts the player, pans the camera to the first thunder
 * barricade and runs a 5-second countdown that animates, then destroys, the thunder barricades
 * before freeing the player. The orb barricades follow the two chalices: one filled raises some,
 * none lowers them, and both filled animate and destroy them all, set flagReachedMarket and remove
 * this controller.
 */
using UnityEngine;

//Opens the underwater pass barricades once the thunder switches are gone and both orb chalices are filled

public class scriptUnderwaterPassController : MonoBehaviour {
    public GameObject global;

    public GameObject[] thunderSwitch;
    public GameObject[] thunderBarricade;
    //0 = top T  1 = bottom  
    //2 = R item  3 = L item  
    public GameObject[] orbChalice;
    //0 = top T  1 = bottom  
    //2 = R item  3 = L item  
    public GameObject[] orbBarricade;

    /// <summary>
    /// Both countdowns start at 0 and keep falling below zero, so their blocks stay idle until a
    /// value is assigned.
    /// </summary>
    private float thunderDestroyCountdown;
    private float orbDestroyCountdown;

    private bool thunderActivated;
    private bool orbActivated;

	// Update is called once per frame
	void Update () {
        thunderDestroyCountdown -= Time.deltaTime;
        orbDestroyCountdown -= Time.deltaTime;

        // Unity reports destroyed objects as null, so this holds once the switches are destroyed;
        // thunderActivated limits it to one start.
        if (thunderSwitch[0] == null && thunderSwitch[1] == null && thunderSwitch[2] == null && thunderActivated == false)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Halt();
            global.GetComponent<scriptScreenEffects>().CameraMoveAbsolute(thunderBarricade[0].transform.position);
            thunderDestroyCountdown = 5;
            thunderActivated = true;
        }

        if(thunderDestroyCountdown > 0)
        {
            // From the 5-second start, animation is enabled between 3 and 3.5 seconds in,
            // destruction begins after 4.7 and the player is freed after 4.9, while the countdown
            // is still above 0.
            if (thunderDestroyCountdown > 1.5f && thunderDestroyCountdown < 2f)
            {
                for (int i = 0; i < thunderBarricade.Length; i++)
                {
                    thunderBarricade[i].GetComponent<Animator>().enabled = true;
                    thunderBarricade[i].GetComponent<scriptTimeToLive>().enabled = true;
                }
            }

            if(thunderDestroyCountdown < 0.3f)
            {
                for (int i = 0; i < thunderBarricade.Length; i++)
                {
                    // Entries destroyed on an earlier frame compare as null and are skipped.
                    if (thunderBarricade[i] != null)
                    {
                        Destroy(thunderBarricade[i].gameObject);
                    }
                    global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
                }
                if (thunderDestroyCountdown < 0.1f)
                {
                    GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Free();
                    global.GetComponent<scriptScreenEffects>().CameraReset();
                }
            }
        }

        // Exactly one filled chalice activates barricades 0, 1 and 3; index 2 is not touched by
        // this or the empty case.
        if ((orbChalice[0].GetComponent<scriptItemSlot>().filled == true && orbChalice[1].GetComponent<scriptItemSlot>().filled == false) ||
            (orbChalice[0].GetComponent<scriptItemSlot>().filled == false && orbChalice[1].GetComponent<scriptItemSlot>().filled == true))
        {
            orbBarricade[0].SetActive(true);
            orbBarricade[1].SetActive(true);
            orbBarricade[3].SetActive(true);
        }

        if (orbChalice[0].GetComponent<scriptItemSlot>().filled == false && orbChalice[1].GetComponent<scriptItemSlot>().filled == false)
        {
            orbBarricade[0].SetActive(false);
            orbBarricade[1].SetActive(false);
            orbBarricade[3].SetActive(false);
        }

        if (orbChalice[0].GetComponent<scriptItemSlot>().filled == true && orbChalice[1].GetComponent<scriptItemSlot>().filled == true)
        {

            // The countdown is already negative from its per-frame decrement, so the first frame
            // with both filled sets 3 seconds once; with 1 second or less left, the barricades are
            // destroyed.
            if (orbDestroyCountdown < 0f && orbActivated == false)
            {
                orbDestroyCountdown = 3;
                orbActivated = true;
            }

            if (orbDestroyCountdown > 1f)
            {
                for (int i = 0; i < orbBarricade.Length; i++)
                {
                    orbBarricade[i].GetComponent<Animator>().enabled = true;
                }

            }else
            {
                for (int i = 0; i < orbBarricade.Length; i++)
                {
                    Destroy(orbBarricade[i].gameObject);
                }
                //Set the flag
                global.GetComponent<scriptEventBools>().SetValue("flagReachedMarket", true);
                Destroy(gameObject);
            }
        }
    }
}
