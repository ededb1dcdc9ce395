/*
 * Stages a chase with a shadow figure as a phase machine that advances when sensor objects are
 * destroyed; each sensor counts as passed once it compares equal to null. Passing sensor 0 shows
 * sensors 1 and 2 and moves the figure away, and it reappears at a fixed spot 1.4 seconds later.
 * Whichever of sensors 1 or 2 goes first decides the side where it next appears. Passing the other
 * one afterwards opens sensor 3, fades the figure out and sets flagSawForestGhost. Its colliders
 * are then disabled, and it is finally destroyed.
 */
using UnityEngine;

public class scriptForestChase : MonoBehaviour
{
    public GameObject[] sensors;
    public GameObject shadowKid;
    public GameObject cutscene;
    private int phase=0;
    private int playerChose;
    private float timer;
    private GameObject global;
    private GameObject player;

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        //PHASES BREAKDOWN
        //1 -> teleport ghost
        //2 -> update until a choice is made
        //3 -> teleport ghost to the chosen side
        if (phase==0)
        {
            if(sensors[0]==null)
            {
                sensors[1].SetActive(true);
                sensors[2].SetActive(true);
                shadowKid.GetComponent<scriptNPCClass>().Move(4,"south");
                shadowKid.GetComponent<scriptNPCClass>().FadeOut();
                // global and player are looked up only here, so the phase 6 checks depend on phase
                // 0 having run.
                global = GameObject.FindGameObjectWithTag("Global");
                player = GameObject.FindGameObjectWithTag("Player");
                phase = 1;
                timer = 1.4f;
            }
        }
        else if (phase == 1 && timer<0.0f)
        {
            shadowKid.transform.position = new Vector3(28.5f, 63.5f, 0f);
            shadowKid.GetComponent<scriptNPCClass>().FadeIn();
            shadowKid.GetComponent<scriptNPCClass>().SetAnim("faceDown");
            phase = 2;
        }
        else if (phase==2)
        {
            // Both sensor checks run on the same frame. If both sensors are gone, sensor 2 wins,
            // and playerChose ends at 2 with the one-second timer.
            if (sensors[1] == null)
            {
                playerChose = 1;
                shadowKid.GetComponent<scriptNPCClass>().Move(3,"west");
                shadowKid.GetComponent<scriptNPCClass>().FadeOut();
                phase = 3;
                timer = 0.8f;
            }
            if (sensors[2] == null)
            {
                playerChose = 2;
                shadowKid.GetComponent<scriptNPCClass>().Move(3,"east");
                shadowKid.GetComponent<scriptNPCClass>().FadeOut();
                phase = 3;
                timer = 1f;
            }
        }
        else if (phase==3 && timer<0f)
        {
            if (playerChose==1)
            {
                // These positions are local to the parent, unlike the world position used in phase
                // 1.
                shadowKid.transform.localPosition = new Vector3(-13.3f, -0.7f, 0f);
                shadowKid.GetComponent<scriptNPCClass>().FadeIn();
            }
            if (playerChose==2)
            {
                shadowKid.transform.localPosition = new Vector3(-3.26f, -0.68f, 0f);
                shadowKid.GetComponent<scriptNPCClass>().FadeIn();
            }
            phase = 4;
        }
        else if (phase==4)
        {
            // The figure waits on the chosen side until the opposite sensor is gone as well.
            if(playerChose==1 && sensors[2]==null)
            {
                shadowKid.GetComponent<scriptNPCClass>().Move(5,"north");
                shadowKid.GetComponent<scriptNPCClass>().FadeOut();
                sensors[3].SetActive(true);
                phase = 5;
                timer = 0.5f;
            }
            if (playerChose == 2 && sensors[1] == null)
            {
                shadowKid.GetComponent<scriptNPCClass>().Move(5,"north");
                shadowKid.GetComponent<scriptNPCClass>().FadeOut();
                sensors[3].SetActive(true);
                phase = 5;
                timer = 1f;
            }
        }
        else if (phase==5)
        {
            // The flag is set on every frame spent in phase 5, not just once.
            GameObject.FindGameObjectWithTag("Global").GetComponent<scriptEventBools>().SetValue("flagSawForestGhost", true);
            if(timer<0f)
            {
                // The first two Collider2D components on the figure are disabled, so at least two
                // must be present.
                shadowKid.GetComponents<Collider2D>()[0].enabled = false;
                shadowKid.GetComponents<Collider2D>()[1].enabled = false;
                phase = 6;
                timer = 3f;
            }
        }
        else if (phase==6 && timer<0f)
        {
                if (shadowKid != null) { Destroy(shadowKid.gameObject); }
                // Phase 6 is never left, so this check keeps running. With the player on layer 1
                // and flagDadSave unset, flagSawForestGhost is cleared and timer is reset to 1,
                // giving one check per second; otherwise the block runs every frame.
                if (player.GetComponent<scriptOWPlayer>().layer==1 && !global.GetComponent<scriptEventBools>().GetValue("flagDadSave"))
                {
                        global.GetComponent<scriptEventBools>().SetValue("flagSawForestGhost", false);
                        timer = 1f;
                }
        }
    }
}
