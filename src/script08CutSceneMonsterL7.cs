/*
 * Waits until the first party monster is above level 5, then has its NPC deliver a dialogue and
 * heals the team. It then opens the farm path, pays out rewards and replaces itself. Phase 0 polls
 * once per second, phase 1 waits for both the NPC and the UI to finish speaking, and phase 2 fires
 * 0.7 s later.
 */
using UnityEngine;


public class script08CutSceneMonsterL7 : MonoBehaviour
{

    private GameObject global;
    private float count;
    public string[] dialogue;
    private int phase;
    public GameObject replacement;
    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
    }

    // Update is called once per frame
    void Update()
    {
        count -= Time.deltaTime;
        if (count < 0 && phase == 0)
        {
            // The level is polled once per second. At level 5 the check fails and count resets to
            // 1; at level 6 it passes.
            if (global.GetComponent<scriptMonsters>().InstanceToLvl(0) > 5)
            {
                GetComponent<scriptNPC>().SetDialogue( dialogue );
                GetComponent<scriptNPC>().doneSpeaking = false;
                global.GetComponent<scriptUIHandler>().SetMessageIncomplete();
                global.GetComponent<scriptMonsters>().HealTeam();
                phase = 1;

            }
            count = 1;

        }
        if (phase == 1 && GetComponent<scriptNPC>().doneSpeaking && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            GameObject pushBack = GameObject.Find("pushBackFarm");
            Destroy(pushBack);
            global.GetComponent<scriptEventBools>().SetValue("flagMonster7Reach", true); 
            // door1Block re-reads the event flags so it can react to flagMonster7Reach, which is
            // set just before.
            GameObject.Find("door1Block").gameObject.GetComponent<classObject>().CheckEventBools();
            global.GetComponent<scriptUIHandler>().ToggleHUDMap(true);

            phase = 2;
            count = 0.7f;
        }

        if(phase == 2 && count < 0)
        {
                global.GetComponent<scriptInventory>().SetPackQuantity(0, 5);
                global.GetComponent<scriptFinances>().AddBucks(300);
                
                Destroy(this.gameObject);
            Instantiate(replacement, this.transform.position, Quaternion.identity);
        }
    }
}
