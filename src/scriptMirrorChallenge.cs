/*
 * Builds the opponent for a randomly generated challenge floor. NextFloor moves the player to
 * spawnPoint, asks GenerateTeam for a random team around level 50 and GenerateItemList for a
 * battle item list, and writes the tamer image, team, items and song onto enemyNPC's
 * scriptNPCClass before fading in from black. GenerateTeam draws monster indices, levels and
 * variants (from GetRandomVariant) and lets scriptMonsters build each monster's data.
 */
using UnityEngine;

public class scriptMirrorChallenge : MonoBehaviour
{
    public GameObject player;
    public GameObject global;
    public GameObject nextWarp;
    /// <summary>
    /// Exclusive upper bound for random monster indices, so drawn indices run from 0 to
    /// monsterLimit - 1.
    /// </summary>
    public int monsterLimit = 100;
    public Vector3 spawnPoint;
    public GameObject enemyNPC;
    public Sprite tamerImg;

    public string songToPlay;

    public int[] SuperGroSet;
    public int[] AtomicClockSet;
    public int[] BOTDSet;
    public int[] BurningSkySet;
    public int[] FerrorizeSet;
    public int[] FrostbiteSet;

    private int floorCount;
   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Setup()
    {

    }

    /// <summary>
    /// Returns the battle item IDs for a team type as strings; a teamType outside 0 to 7 returns an
    /// empty array rather than null.
    /// </summary>
    string[] GenerateItemList(int teamType)
    {
        string[] generatedItems = new string[0];

        switch (teamType)
        {
            case 0: //Super Gro
                generatedItems = new string[] {
                    "1", "5"
                };
                break;
            case 1: //Atomic Clock
                generatedItems = new string[] {
                    "1", "5"
                };
                break;
            case 2: //BotD
                generatedItems = new string[] {
                    "4", "1"
                };
                break;
            case 3: //Burning Sky
                generatedItems = new string[] {
                    "3", "1"
                };
                break;
            case 4: //Ferrorize
                generatedItems = new string[] {
                    "7", "1"
                };
                break;
            case 5: //Frostbite
                generatedItems = new string[] {
                    "8", "1"
                };
                break;
            case 6: //Random 0
                generatedItems = new string[] {
                    "6", "1"
                };
                break;
            case 7: //Nursery
                generatedItems = new string[] {
                    "5", "1"
                };
                break;

        }

        return generatedItems;
    }

    string[,] GenerateTeam(int avgLvl, int teamType)
    {
        // Integer Random.Range excludes its maximum, so a team has 4 to 7 monsters.
        int baseTeamSize = Random.Range(4, 8);

        int[] MonsterTeam = new int[baseTeamSize];

        // Each row holds one monster's string fields, up to 26 of them; GenerateEnemy must return
        // no more than 26 values or the copy below throws IndexOutOfRangeException.
        string[,] teamArr = new string[baseTeamSize, 26];

        switch(teamType)
        {
            case 0: //Base team
                for (int i = 0; i < MonsterTeam.Length; i++)
                {
                    int randMon = Random.Range(0, monsterLimit);
                    // The level is drawn from 90% of avgLvl up to just under 110%: for avgLvl 50
                    // the bounds floor to 45 and 55, giving levels 45 to 54.
                    int rLvl = Random.Range(Mathf.FloorToInt(avgLvl * 0.9f), Mathf.FloorToInt(avgLvl * 1.1f));
                    string randVariant = GetRandomVariant();
                    string[] genTeam = global.GetComponent<scriptMonsters>().GenerateEnemy(randMon, rLvl, randVariant);

                    for (int j = 0; j < genTeam.Length; j++)
                    {
                        teamArr[i, j] = genTeam[j];
                    }
                }
                break;

            case 1: //Book of the Dead team

                break;

            case 2: //Nursery Team

                break;
        }

        return teamArr;
    }

    string GetRandomVariant()
    {
        string variantToken = string.Empty;

        // The integer overload excludes its maximum, so the draw is 0 to 4 with equal odds; case 0
        // returns string.Empty.
        switch(Random.Range(0, 5))
        {
            case 0: //Normal
                variantToken = string.Empty;
                break;
            case 1: //Venom
                variantToken = "v";
                break;
            case 2: //Blizzard
                variantToken = "b";
                break;
            case 3: //Wave
                variantToken = "w";
                break;
            case 4: //Whirl
                variantToken = "r";
                break;
            case 5: //Cursed
                variantToken = "u";
                break;
        }

        return variantToken;
    }

    void NextFloor()
    {
        player.transform.position = spawnPoint;

        //Random Mythology
        int myThology = Random.Range(0, 7);

        // The team always uses average level 50 and the base team type, whatever value myThology
        // has.
        string[,] generatedTeam = GenerateTeam(50, 0);
        string[] generatedItems = GenerateItemList(myThology);

        // Overwrites enemyNPC's tamer image, team, items and song each time a floor is generated.
        enemyNPC.GetComponent<scriptNPCClass>().tamerImage = tamerImg;
        enemyNPC.GetComponent<scriptNPCClass>().manualTeam = generatedTeam;
        enemyNPC.GetComponent<scriptNPCClass>().battleItems = generatedItems;
        enemyNPC.GetComponent<scriptNPCClass>().songToPlay = songToPlay;

        global.GetComponent<scriptScreenEffects>().FadeFromBlack();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
