/*
 * Stages a theft by a child NPC. Step 0 halts the player, activates the kid 8 units east and walks
 * it west. Step 1 shows dialogue[0], and step 2 takes 20 bucks and sends the kid 10 units east.
 * Step 3 frees the player, sets flagBratStole and destroys the kid. kidShown, set at step 0, stops
 * CustomUpdate from hiding the kid again.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Rewired;
using TMPro;

public class script46BratKid : classCutscene
{
    public GameObject kid;
    public GameObject mom;
    public string[] dialogue;
    float miscTimer = 0;
    bool kidShown = false;

    public override void RunStep(int s)
    {
        if (s == 0)
        {
            player.GetComponent<scriptOWPlayer>().Halt();
            kid.SetActive(true);
            kidShown = true;
            // The two-argument Vector3 constructor sets z to 0, so only x and y follow the player.
            kid.transform.position = new Vector3(player.transform.position.x + 8, player.transform.position.y);
            kid.GetComponent<scriptNPCClass>().Move(6, "west");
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
            global.GetComponent<scriptFinances>().TakeBucks(20);
            player.GetComponent<scriptOWPlayer>().Halt();
            kid.GetComponent<scriptNPCClass>().Move(10, "east");
            nextTrigger = "timer";
            ctimer = 4;
        }
        if (s == 3)
        {
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptEventBools>().SetValue("flagBratStole", true);
            Destroy(kid.gameObject);
            nextTrigger = "timer";
            ctimer = 1;
        }
    }

    public override void CustomUpdate()
    {
        // Every second the kid is deactivated, until step 0 activates it.
        miscTimer -= Time.deltaTime;

        if (miscTimer < 0 && !kidShown)
        {
            kid.SetActive(false);
            miscTimer = 1;
        }
    }
}
