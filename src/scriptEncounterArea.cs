/*
 * Sets up the overworld for the zone the player has entered: FillEncounterData shows the area
 * banner, raises an event flag, applies weather and screen effects, and passes the zone's monster
 * table, level range and encounter settings to the player component. Rain is rolled in the same
 * call, and rain-only monsters join the table only when rain starts then. The method may also fade
 * existing wandering encounters and sometimes spawn a colossal encounter at one of the listed
 * spots. It relies on objects tagged "Global" and "Player" being present.
 */
using UnityEngine;
using Rewired;

public class scriptEncounterArea : MonoBehaviour
{
    public int layer = -9;
    public bool snowing;
    public bool canRain = true;
    public bool blowingGrass;
    public bool blowingFlowers;
    public string[] monsters;
    public string[] rainMonsters;
    public bool canEncounter = true;
    public int levelMin;
    public int levelMax;
    public int encounterDelay;
    public int colossalID = -1;
    public int colossalLv = -1;
    public bool destroyCurrentEncounters;
    public Sprite[] battleBG;
    public int encounterCap;
    public Vector3[] collosalSpots;
    public GameObject randomEncounter;
    public int uMonID = -1;
    public string uMonVar;
    public int uMonPal;
    public bool showBanner = true;
    public string title;
    public Texture2D icon;
    public Vector3 safeSpot;
    public string songToPlay;
    public string setFlag;

	// Use this for initialization
	void Start () {
        // The zone's sprite is hidden once play starts, so the area is not drawn in the game view.
        GetComponent<SpriteRenderer>().enabled = false;
	}

    public void PlayMusic()
    {
        // Music only changes when a song name is set; otherwise whatever is playing continues.
        if (songToPlay != null & songToPlay != string.Empty)
        {
            GameObject global = GameObject.FindGameObjectWithTag("Global");
            global.GetComponent<scriptJukebox>().Play(songToPlay);
        }
    }

    public void FillEncounterData()
    {
        GameObject global = GameObject.FindGameObjectWithTag("Global");
        if (showBanner == true)
        {
            global.GetComponent<scriptUIHandler>().ToggleAreaIcon(title, icon);
        }

        if (setFlag != null && setFlag != string.Empty)
        {
            global.GetComponent<scriptEventBools>().SetValue(setFlag, true);
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Effects are switched off first, then this area's snow is applied; grass and flowers are
        // only ever switched on here.
        global.GetComponent<scriptScreenEffects>().EnableScreenEffects(false);
        global.GetComponent<scriptScreenEffects>().ToggleStorm(snowing);
        if (blowingGrass)
        {
            global.GetComponent<scriptScreenEffects>().ToggleBlowingGrass(true);
        }
        if (blowingFlowers)
        {
            global.GetComponent<scriptScreenEffects>().ToggleBlowingFlowers(true);
        }
        // The table stays the plain list unless rain starts during this call, so an area entered
        // while it is already raining gets no rain monsters.
        string[] monsTable = monsters;
        if (global.GetComponent<scriptScreenEffects>().raining == false)
        {
            // Random.Range on ints excludes the upper bound, so this is a 1 in 14 chance, and only
            // on layer 0.
            if (canRain == true && player.GetComponent<scriptOWPlayer>().layer == 0 && Random.Range(0, 14) == 1)
            {
                global.GetComponent<scriptScreenEffects>().ToggleRain(true);
                player.GetComponent<scriptOWPlayer>().rainTimer = 5f;
                global.GetComponent<scriptJukebox>().Play("Rain");
                //ARRAY SIZE CORRECTNESS //
                monsTable = new string[monsters.Length + rainMonsters.Length];
                int index = 0;
                for (int i = 0; i < monsters.Length; i++)
                {
                    monsTable[index] = monsters[i];
                    index = index + 1;
                }
                for (int i = 0; i < rainMonsters.Length; i++)
                {
                    monsTable[index] = rainMonsters[i];
                    index = index + 1;
                }
            }
        }
        else
        {
            //Stop Randomly (1/5 chance)
            if ((Random.Range(1, 6) == 1 && player.GetComponent<scriptOWPlayer>().rainTimer < 0) || player.GetComponent<scriptOWPlayer>().layer != 0)
            {
                // Rain also stops at once whenever the player is off layer 0, whatever the timer
                // says.
                global.GetComponent<scriptScreenEffects>().ToggleRain(false);
            }
        }
        // A zero vector means the area has no safe spot, so the save point is left unchanged.
        if (safeSpot != new Vector3(0f, 0f, 0f))
        {
            GameObject.FindGameObjectWithTag("Global").GetComponent<scriptScreenEffects>().Bookmark();
            player.GetComponent<scriptOWPlayer>().SetSavePoint(safeSpot);
        }
        player.GetComponent<scriptOWPlayer>().SetEncounterData(canEncounter, monsTable, levelMin, levelMax, encounterDelay, uMonID, uMonVar, uMonPal);
        // When no backgrounds are set, the player keeps those of the previous area.
        if (battleBG != null)
        {
            player.GetComponent<scriptOWPlayer>().battleBG = battleBG;
        }
        player.GetComponent<scriptOWPlayer>().randomEncounterCap = encounterCap;
        if (destroyCurrentEncounters == true)
        {
            GameObject[] currentMons = GameObject.FindGameObjectsWithTag("RandomEncounter");
            for (int i = 0; i < currentMons.Length; i++)
            {
                // Independent encounters, such as spawned colossi, survive this clear.
                if (currentMons[i].GetComponent<scriptRandomEncounter>().independent == false)
                {
                    currentMons[i].GetComponent<scriptRandomEncounter>().Fade();
                }
            }
        }
        // A colossalID of -1 means the area has none; otherwise Random.Range(0, 5) gives a 1 in 5
        // chance.
        if (canEncounter == true && colossalID != -1)
        {
            if (Random.Range(0, 5) == 1)
            {
                // collosalSpots must hold at least one spot once a colossal ID is set.
                Vector3 colossalSpot = collosalSpots[Random.Range(0, collosalSpots.Length)];
                //A1: Check if enc is already near:
                bool nearOnes = false;
                GameObject[] encs = GameObject.FindGameObjectsWithTag("RandomEncounter");
                for (int i = 0; i < encs.Length; i++)
                {
                    // Any encounter within 2 units of the chosen spot blocks the spawn, so
                    // repeated entries do not stack colossi there.
                    if (Vector3.Distance(encs[i].transform.position, colossalSpot) < 2)
                    {
                        nearOnes = true;
                    }
                }
                if (!nearOnes)
                {
                    Debug.Log("Generating colossus");
                    GameObject colossalEnc = Instantiate(randomEncounter, colossalSpot, Quaternion.identity);
                    // Marking it independent keeps later areas' destroyCurrentEncounters from
                    // fading it.
                    colossalEnc.GetComponent<scriptRandomEncounter>().independent = true;
                    colossalEnc.GetComponent<scriptRandomEncounter>().ManualGenerate(colossalID, colossalLv, string.Empty);
                    colossalEnc.GetComponent<scriptRandomEncounter>().SetBlitz(false,false);
                    colossalEnc.GetComponent<scriptRandomEncounter>().chaser = false;
                    colossalEnc.GetComponent<scriptRandomEncounter>().cannotChase = true;
                }
            }
        }
    }
}
