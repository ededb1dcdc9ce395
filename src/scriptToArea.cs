/*
 * Moves the player to another spot when a transition is triggered, as a two-stage timed sequence
 * driven by the shared timer. Transition fades to black, halts the player and arms transitionFlag.
 * Update counts the timer down and, once it drops below zero, calls TrueTransition. That relocates
 * the player (or spawns a generated dungeon), sets layers, fog, music and encounter state, and
 * fades back in. TrueTransition then arms freeFlag with a fresh timer, so Update later frees the
 * player and destroys any named object. Start must run first, since the other methods use the
 * tagged objects it looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class scriptToArea : classObject
{

    public int resideLayer;
    public int destLayer;
    public int subLayer;
    public Vector3 destination;
    public string destFlag0;
    public string destFlag1;
    public Vector3 flagDest0;
    public Vector3 flagDest1;
    /// <summary>
    /// transitionFlag gates the first timed stage (TrueTransition) and freeFlag gates the second
    /// (freeing the player); Update clears each one after it fires once.
    /// </summary>
    bool transitionFlag = false;
    bool freeFlag = false;
    public bool showWater = true;
    public bool triggerFog = false;

    public bool randomDungeon = false;
    public GameObject autoDungeon;
    public Vector3 miniPelagoStartLoc;
    public Vector3 miniPelagoEndLoc;
    public bool autoDungeonFromTop;

    public GameObject inst;
    public Vector3 instLoc;

    public string destroyOnTransition;

    public string toPlay;

    public GameObject manualEncounterArea;

    public bool enableScreenEffects = true;

    public bool worldLoaderOnTransit = true;

    /// <summary>
    /// Set to 1 only by the dungeon branch of TrueTransition; Update then configures rd and resets
    /// it to 0.
    /// </summary>
    int phase;
    GameObject rd;

    /// <summary>
    /// Facing applied on arrival: 0 up, 1 right, 2 down, 3 left; any other value, such as the
    /// default -1, keeps the current facing.
    /// </summary>
    public int playerFaceDir = -1;

    public bool customBattleBG = false;
    public Sprite[] battleBG;

    float duration = .8f;

    // Use this for initialization
    public override void Start()
    {

        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        // Clears this trigger's sprite so nothing is drawn for it.
        GetComponent<SpriteRenderer>().sprite = null;

    }

    public void PlayMusic()
    {
        if (toPlay != null && toPlay != string.Empty)
        {
            global.GetComponent<scriptJukebox>().Play(toPlay);
        }
    }

    public void Transition()
    {
        global.GetComponent<scriptScreenEffects>().FadeToBlack();
        player.GetComponent<scriptOWPlayer>().Halt();

        if (customBattleBG)
        {
            player.GetComponent<scriptOWPlayer>().battleBG = battleBG;
        }

        player.GetComponent<scriptOWPlayer>().DropHoldingIfFruit();
        transitionFlag = true;

        PlayMusic();

        // Update calls TrueTransition once this 0.8 second countdown falls below zero.
        timer = duration;
    }

    public void TrueTransition()
    {

        Vector3 destUse = destination;
        if (destFlag0 != null) {
            Debug.Log("CHECKING LOC FLAG 0");
            if (global.GetComponent<scriptEventBools>().GetValue(destFlag0))
            {
                Debug.Log("Going to flag loc 0");
                destUse = flagDest0;
            }
        }
        // Checked after flag 0, so when both flags are set flagDest1 wins.
        if (destFlag1 != null) {
            Debug.Log("CHECKING LOC FLAG 1");
            if (global.GetComponent<scriptEventBools>().GetValue(destFlag1))
            {
                Debug.Log("Going to flag loc 1");
                destUse = flagDest1;
            }
        }

        if (!randomDungeon)
        {
            player.GetComponent<scriptOWPlayer>().JumpTo(destUse);

            if (playerFaceDir == 3)
            {
                player.GetComponent<scriptOWPlayer>().FaceDirection(3);
                player.GetComponent<scriptOWPlayer>().AdjustCollider("left");
            }
            if (playerFaceDir == 1)
            {
                player.GetComponent<scriptOWPlayer>().FaceDirection(1);
                player.GetComponent<scriptOWPlayer>().AdjustCollider("right");
            }
            if (playerFaceDir == 2)
            {
                player.GetComponent<scriptOWPlayer>().FaceDirection(2);
                player.GetComponent<scriptOWPlayer>().AdjustCollider("down");
            }
            if (playerFaceDir == 0)
            {
                player.GetComponent<scriptOWPlayer>().FaceDirection(0);
                player.GetComponent<scriptOWPlayer>().AdjustCollider("up");
            }

            player.GetComponent<scriptOWPlayer>().SetLayer(destLayer);
            player.GetComponent<scriptOWPlayer>().SetSubLayer(subLayer);

            worldLoader.GetComponent<scriptWorldLoader>().SetLayer(destLayer, showWater);

            global.GetComponent<scriptObjectLayerHandler>().SetLayer(destLayer);

            // The day-night cycle runs only on layer 0 and is switched off on every other layer.
            if (destLayer == 0)
            {
                global.GetComponent<scriptDayNightCycle>().Toggle(true);
            }
            else
            {
                global.GetComponent<scriptDayNightCycle>().Toggle(false);
            }

            GameObject followMonster = GameObject.FindGameObjectWithTag("FollowMonster1");
            // A free follower is moved onto the player's new position; its sprite order and lead
            // status are updated either way.
            if (followMonster.GetComponent<scriptFollowMonster>().GetFree())
            {
                Debug.Log("MONSTER IS FREE");
                followMonster.GetComponent<scriptFollowMonster>().JumpTo(player.transform.position);
            }
            followMonster.GetComponent<scriptFollowMonster>().SetSpriteLayer(player.GetComponent<SpriteRenderer>().sortingOrder);
            followMonster.GetComponent<scriptFollowMonster>().SetToLeadMonster();

        }
        else {
            // Spawns the dungeon at a fixed far-off position; Update finishes its setup in phase
            // 1.
            rd = Instantiate(autoDungeon, new Vector3(500.5f, 500.5f, 0.0f), Quaternion.identity) as GameObject;
            phase = 1;
            timer = .1f;
        }

        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        global.GetComponent<scriptScreenEffects>().EnableScreenEffects(enableScreenEffects);
        // Set after both branches. The fade-in starts 0.8 s after Transition, and 1.2 s later the
        // player is freed (and, in the dungeon case, phase 1 runs), about 2 s in all.
        timer = 1.2f;
        freeFlag = true;

        global.GetComponent<scriptScreenEffects>().SetFog(triggerFog);

        if (manualEncounterArea != null) {
            // Every non-independent random encounter area is faded before the manual area takes
            // over music and encounter data.
            GameObject[] encounterAreaForFade = GameObject.FindGameObjectsWithTag("RandomEncounter");
            for (int i = 0; i < encounterAreaForFade.Length; i++) {
                if (!encounterAreaForFade[i].GetComponent<scriptRandomEncounter>().independent)
                {
                    encounterAreaForFade[i].GetComponent<scriptRandomEncounter>().Fade();
                }
            }
            manualEncounterArea.GetComponent<scriptEncounterArea>().PlayMusic();
            manualEncounterArea.GetComponent<scriptEncounterArea>().FillEncounterData();
        }

        // The world loader's active state and the player's mapBound flag are always set together.
        if (worldLoaderOnTransit)
        {
            worldLoader.SetActive(true);
            player.GetComponent<scriptOWPlayer>().mapBound = true;
        }
        else
        {
            worldLoader.SetActive(false);
            player.GetComponent<scriptOWPlayer>().mapBound = false;
        }

        if (inst != null) {
            Instantiate(inst, instLoc, Quaternion.identity);
        }

    }

    void Update()
    {

        // The timer runs down every frame and goes negative; the flags decide which stage, if any,
        // acts on it.
        timer -= Time.deltaTime;

        // TrueTransition resets the timer to 1.2, so the freeFlag check below cannot pass in the
        // same frame.
        if (timer < 0.0f && transitionFlag)
        {
            TrueTransition();
            transitionFlag = false;
        }
        if (timer < 0.0f && freeFlag)
        {
            player.GetComponent<scriptOWPlayer>().Free();
            freeFlag = false;

            if (destroyOnTransition != null && destroyOnTransition != string.Empty) {
                Destroy(GameObject.Find(destroyOnTransition));
            }
        }

        if (timer < 0.0f && phase == 1)
        {
            // Reads the monster list entry for the first party monster, parses it as an integer
            // and passes it to FillEncounters; a non-numeric entry makes Int32.Parse throw.
            rd.GetComponent<scriptAutoDungeon>().FillEncounters(
                System.Int32.Parse(global.GetComponent<scriptMonsters>().list
                [global.GetComponent<scriptMonsters>().GetPartyMonsters()[0]]));
            rd.GetComponent<scriptAutoDungeon>().SetIsland(miniPelagoStartLoc, miniPelagoEndLoc, autoDungeonFromTop);
            phase = 0;
        }
    }
}
