/*
 * Manages a breeding pen with three slots kept by scriptMonsters: slot 0 (dom), slot 1 (sub) and
 * slot 2 (kid), each shown by its own follow-monster sprite. Talking offers a menu: placing a
 * monster opens the party selector and then a dom or sub question, retrieving returns one slot's
 * monster to the party, and the third option leaves. Update runs the talk as a chain of bool
 * switches, each block firing when its message or selection completes, and the paths end in Reset
 * with the player freed. BreedMonsters, called by scriptBreedingTrigger, builds a child from both
 * parents field by field, appends it and stores it in slot 2.
 */
using UnityEngine;
using Rewired;

public class scriptBreedingGenerator : MonoBehaviour
{
    //variables just for this script
    public GameObject followMonsterA;
    public GameObject followMonsterB;
    public GameObject followMonsterC;
    public GameObject breedingTrigger;

    /// <summary>
    /// Opening question; reply 0 places a monster, 1 retrieves and 2 leaves.
    /// </summary>
    public string[] msg0;

    public string[] choice0;

    /// <summary>
    /// Dom or sub question after a party pick; reply 0 means dom, any other reply means sub.
    /// </summary>
    public string[] msg1;

    public string[] choice1;

    public string[] msgF;//msg if there is not enough party members

    public string[] msgE;//msg if there is no parent
    public string[] msgS;//msg if there is not choice
    /// <summary>
    /// Retrieve question; replies 0, 1 and 2 pick the dom, sub and kid slots.
    /// </summary>
    public string[] msg2;
    public string[] choice2;

    //some useful material
    private GameObject global; //a global variable to store scriptGlobal in

    /// <summary>
    /// Mirrors the event's triggered state each frame while nothing is asked; losing it resets the
    /// whole talk.
    /// </summary>
    private bool trig; //a local variable to see if the NPC has just encountered the player character

    private bool asked; //a local variable to see if the NPC has yet to ask the player

    //a series of switches to open/close portions of ulterior control
    private bool selectOpen;
    /// <summary>
    /// Set with selectOpen when placing, which marks the open selector as the party picker rather
    /// than the retrieve menu.
    /// </summary>
    private bool leaving;
    /// <summary>
    /// Set when retrieving; it reuses selectOpen to record that the retrieve menu is already shown.
    /// </summary>
    private bool retrieving;
    /// <summary>
    /// One-frame switch that shows the dom or sub question.
    /// </summary>
    private bool domSelect;
    /// <summary>
    /// True while the dom or sub question is open; its block reads the answer.
    /// </summary>
    private bool domChosen;

    //necessary memory
    private int selectedPartyMon = -1;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");

        // The slot sprites stay blank until RefreshMonsterIcons assigns them.
        followMonsterA.GetComponent<SpriteRenderer>().sprite = null;
        followMonsterB.GetComponent<SpriteRenderer>().sprite = null;
        followMonsterC.GetComponent<SpriteRenderer>().sprite = null;

    }

    /// <summary>
    /// Syncs each slot dummy with the breeding list: a slot holding -1 resets its dummy, any other
    /// value sets the dummy to that monster and the first of its follow sprites. It then points the
    /// FollowMonster1 object at the first party entry, so the lead follower matches the party after
    /// placing or retrieving.
    /// </summary>
    void RefreshMonsterIcons()
    {
        int[] tempBreedList;
        tempBreedList = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (tempBreedList[0] != -1)
        {
            followMonsterA.GetComponent<scriptFollowMonsterDummy>().SetMonster(tempBreedList[0],false);
            followMonsterA.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToFollowSprites(tempBreedList[0])[0];
        }
        else
        {
            followMonsterA.GetComponent<scriptFollowMonsterDummy>().Reset();
        }
        if (tempBreedList[1] != -1)
        {
            followMonsterB.GetComponent<scriptFollowMonsterDummy>().SetMonster(tempBreedList[1],false);
            followMonsterB.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToFollowSprites(tempBreedList[1])[0];
        }
        else
        {
            followMonsterB.GetComponent<scriptFollowMonsterDummy>().Reset();
        }
        if (tempBreedList[2] != -1)
        {
            followMonsterC.GetComponent<scriptFollowMonsterDummy>().SetMonster(tempBreedList[2],false);
            followMonsterC.GetComponent<SpriteRenderer>().sprite = global.GetComponent<scriptMonsters>().InstanceToFollowSprites(tempBreedList[2])[0];
        }
        else
        {
            followMonsterC.GetComponent<scriptFollowMonsterDummy>().Reset();
        }

        int[] tempParty = global.GetComponent<scriptMonsters>().GetPartyMonsters();
        if (tempParty.Length > 0) {
                GameObject temp = GameObject.FindGameObjectWithTag("FollowMonster1");
                temp.GetComponent<scriptFollowMonster>().SetMonster(tempParty[0],global.GetComponent<scriptMonsters>().InstanceToPaletteID(tempParty[0]));
        }

    }


    /// <summary>
    /// True only when slots 0 and 1 both hold a monster; scriptBreedingTrigger checks this before
    /// it offers to breed.
    /// </summary>
    public bool BothParentsSet()
    {
        bool temp = false;
        int[] tempBreedList;
        tempBreedList = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if(tempBreedList[0] != -1 && tempBreedList[1] != -1)
        {
            temp = true;
        }
        return temp;
    }

    /// <summary>
    /// Puts a monster value, not a party position, into slot 0. If the slot was already filled,
    /// every party entry equal to the old occupant becomes -1 before the slot is replaced, and the
    /// icons are refreshed.
    /// </summary>
    void SetDomMonster(int pointer)
    {
        int[] breedMon = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (breedMon[0] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {
                if (partyList[i] == breedMon[0])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        breedMon[0] = pointer;
        global.GetComponent<scriptMonsters>().SetBreedingMonsters(breedMon);
        RefreshMonsterIcons();
    }

    /// <summary>
    /// Same steps as SetDomMonster, applied to slot 1.
    /// </summary>
    void SetSubMonster(int pointer)
    {
        int[] breedMon = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (breedMon[1] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {
                if (partyList[i] == breedMon[1])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        breedMon[1] = pointer;
        global.GetComponent<scriptMonsters>().SetBreedingMonsters(breedMon);
        RefreshMonsterIcons();
    }

    /// <summary>
    /// Returns every talk switch to idle and forgets the picked party position; cancel, leaving and
    /// the end of each finished path call it.
    /// </summary>
    void Reset()
    {
        trig = false;
        asked = false;
        selectOpen = false;
        leaving = false;
        retrieving = false;
        domSelect = false;
        domChosen = false;
        selectedPartyMon = -1;
    }

    /// <summary>
    /// Does nothing unless slots 0 and 1 are filled. Otherwise the child is built with slot 0 as
    /// dad and slot 1 as mom, appended to the monster list, and its index (length minus one)
    /// overwrites slot 2, so retrieving the kid later adds that index to the party.
    /// </summary>
    public void BreedMonsters(string name)
    {
        int[] breedMon = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if(breedMon[0] != -1 && breedMon[1] != -1)
        {
            int[] chromosome;
            chromosome = GenerateChromosome();
            string[] newKid = new string[24];
            newKid = GenerateOffspring(breedMon[0],breedMon[1],chromosome,name);

            global.GetComponent<scriptMonsters>().AddMonster(newKid,false);
            string[] tempList = global.GetComponent<scriptMonsters>().GetMonsters();
            breedMon[2] = tempList.Length - 1;
            global.GetComponent<scriptMonsters>().SetBreedingMonsters(breedMon);
            RefreshMonsterIcons();
        }
    }


    /// <summary>
    /// Returns a fixed 24-entry pattern alternating 0 and 1, so even fields come from the dad and
    /// odd fields from the mom; nothing is random.
    /// </summary>
    int[] GenerateChromosome()
    {
        int[] chromosome = new int[24] {0,1,0,1,0,1
                                        ,0, 1, 0, 1, 0, 1
                                        ,0, 1, 0, 1, 0, 1
                                        ,0, 1, 0, 1, 0, 1};
        return chromosome;
    }


    /// <summary>
    /// Copies field i from the dad's extract when chromosome[i] is 0 and from the mom's otherwise,
    /// then overrides field 1 with "1", rebuilds field 10 from both parents and sets field 13 to
    /// the given name. The result has one field per chromosome entry, so both extracts need at
    /// least that many fields, 24 here.
    /// </summary>
    string[] GenerateOffspring(int dad, int mom, int[] chromosome, string name)
    {
        string[] offspring = new string[chromosome.Length];

        string[] dadextract = global.GetComponent<scriptMonsters>().GetMonsterExtract(dad);
        string[] momExtract = global.GetComponent<scriptMonsters>().GetMonsterExtract(mom);

        for ( int i = 0; i < chromosome.Length; i++)
        {
            if (chromosome[i] == 0)//a chromosome with 0 favors the dad
            {
                offspring[i] = dadextract[i];
            }
            else//a chromosome with one favors the mom
            {
                offspring[i] = momExtract[i];
            }

            // With the fixed pattern field 1 would come from the mom, but it is forced to "1"
            // here.
            if(i == 1)//kid is level 1
            {
                offspring[i] = "1";
            }
            // Field 10 is rebuilt from the favoured parent's sprite number plus the first character
            // of the other parent's field 12. For example, with chromosome[10] = 0 the base comes
            // from the dad and the suffix from the mom.
            if (i == 10)//kid has mixed class, front base from
            {
                string tempString = "";
                // GenerateChromosome puts 0 at index 10, so this dad branch is the one taken.
                if (chromosome[i] == 0)
                {
                    tempString = global.GetComponent<scriptMonsters>().SpriteNumberToSpriteID(global.GetComponent<scriptMonsters>().SpriteIDToSpriteNumber(dadextract[i]));
                    // Appends one char, so the other parent's field 12 must not be empty.
                    tempString += momExtract[12][0];
                }
                else
                {
                    tempString = global.GetComponent<scriptMonsters>().SpriteNumberToSpriteID(global.GetComponent<scriptMonsters>().SpriteIDToSpriteNumber(momExtract[i]));
                    tempString += dadextract[12][0];
                }
                offspring[i] = tempString;
            }
            if (i == 13)//kid's name is set by player
            {
                offspring[i] = name;
            }
        }
        // Logs the last field, index 23, which the fixed pattern takes from the mom.
        Debug.Log("Chold lore:" + offspring[offspring.Length - 1]);
        return offspring;
    }


    void MergeMoveset(string a, string b, int favor)
    {

    }

    void MergeLearnset()
    {

    }


    void Update()
    {
        // Cancel resets the talk only while selectOpen is false, so it does not end the talk while
        // a selector or the retrieve menu is open.
        if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && !selectOpen)
        {
            Reset();
        }

        // The three slot sprites are shown only while the event is live.
        if (GetComponent<scriptEvent>().IsLive())
        {
            followMonsterA.SetActive(true);
            followMonsterB.SetActive(true);
            followMonsterC.SetActive(true);
        }
        else
        {
            followMonsterA.SetActive(false);
            followMonsterB.SetActive(false);
            followMonsterC.SetActive(false);
        }


        // While idle, trig follows the event trigger; accept while triggered opens the main menu,
        // and losing the trigger resets all state.
        if(GetComponent<scriptEvent>().IsLive() && asked == false )
        {
            trig = GetComponent<scriptEvent>().isTriggered();
            if (trig && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msg0, choice0, 0f);
                asked = true;
            }

            if (trig == false)
            {
                Reset();
            }

        }






        //check for choice, and set choice-relevant switches on

        if (asked && global.GetComponent<scriptUIHandler>().MessageComplete() && !selectOpen && retrieving == false && leaving == false)
        {
            // Each handled reply closes this block's condition afterward, by setting selectOpen or
            // retrieving or by calling Reset, so it acts once per answer.
            string tempReply = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            if (tempReply[0].ToString() == "0")//Set Monsters
            {
                // Placing needs at least two party members; with fewer, msgF is shown and the
                // visit ends.
                if(global.GetComponent<scriptMonsters>().party.Length < 2)
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgF, true, string.Empty, false);
                    Reset();
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().TogglePartySelect(true, false, -1);
                    selectOpen = true;
                    leaving = true;
                }
            }
            if(tempReply[0].ToString() == "1")//Retrieve Monsters
            {
                retrieving = true;
            }
            if (tempReply[0].ToString() == "2")//Just Leave
            {
                Reset();
            }
            
        }



        //if leaving is true, and mon is selected, ask if dom or sub and toggle corresponding switches on
        if (selectOpen && leaving && global.GetComponent<scriptUIHandler>().GetPartySelect() != -1)
        {
            // -1 means no pick yet, so this block waits across frames until the selector returns a
            // value.
            selectedPartyMon = global.GetComponent<scriptUIHandler>().GetPartySelect();
            selectOpen = false;
            domSelect = true;
            global.GetComponent<scriptUIHandler>().Reset();
            // Backing out of the party list (-9) ends the visit.
            if (selectedPartyMon == -9)
            {
                // Reset also clears the domSelect set just above, so backing out never shows the
                // dom or sub question.
                Reset();
                GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Free();
            }
        }

        // selectOpen keeps the retrieve menu from being shown again on every frame.
        if (retrieving && !selectOpen)
        {
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msg2, choice2, 0f);
            selectOpen = true;
        }

        // Each retrieve branch adds the monster back to the party and clears its slot.
        if (retrieving && selectOpen && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            // An empty slot shows msgE instead of adding anything; in every case the list is
            // written back, icons refresh, the talk resets and the player is freed.
            string tempReply = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            int[] tempMons = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
            if (tempReply[0].ToString() == "0")//Retrieve Dom
            {
                if(tempMons[0] != -1)
                {
                    global.GetComponent<scriptMonsters>().AddToParty(tempMons[0]);
                    tempMons[0] = -1;
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgE, true, string.Empty, false);
                    Reset();
                }
            }
            if (tempReply[0].ToString() == "1")//Retrieve Sub
            {
                if (tempMons[1] != -1)
                {
                    global.GetComponent<scriptMonsters>().AddToParty(tempMons[1]);
                    tempMons[1] = -1;
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgE, true, string.Empty, false);
                    Reset();
                }
            }
            if (tempReply[0].ToString() == "2")//Retrieve Kid
            {
                if (tempMons[2] != -1)
                {
                    global.GetComponent<scriptMonsters>().AddToParty(tempMons[2]);
                    tempMons[2] = -1;
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgE, true, string.Empty, false);
                    Reset();
                }
            }
            global.GetComponent<scriptMonsters>().SetBreedingMonsters(tempMons);
            RefreshMonsterIcons();
            Reset();
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<scriptOWPlayer>().Free();
        }

        // domSelect lasts one frame: it shows msg1 and passes control to domChosen.
        if(domSelect == true)
        {
            domSelect = false;
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msg1, choice1, 0);
            domChosen = true;
        }

        // Waits until the dom/sub question is answered.
        if (domChosen == true && global.GetComponent<scriptUIHandler>().MessageComplete())
        {
            domChosen = false;
            string tempReply = global.GetComponent<scriptUIHandler>().GetChoiceReport();
            Debug.Log("choice:" + tempReply);
            global.GetComponent<scriptUIHandler>().Reset();
            int[] tempParty = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            int[] tempBreed = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
            // An occupied target slot shows msgS and nothing moves.
            if (tempReply[0].ToString() == "0")//Set to Dom
            {
                if (tempBreed[0] == -1)
                {
                    // The monster value is read from the party before that position is removed,
                    // since removing it first would shift what the position holds.
                    SetDomMonster(tempParty[selectedPartyMon]);
                    global.GetComponent<scriptMonsters>().RemoveFromParty(selectedPartyMon);
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgS, true, string.Empty, false);
                }
                    
            }

            else
            {

                if(tempBreed[1] == -1)
                {
                    SetSubMonster(tempParty[selectedPartyMon]);
                    global.GetComponent<scriptMonsters>().RemoveFromParty(selectedPartyMon);
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(msgS, true, string.Empty, false);
                }

            }
            // Runs for both answers, ending the visit and freeing the player.
            RefreshMonsterIcons();
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Reset();
            player.GetComponent<scriptOWPlayer>().Free();
        }
    }

 
}
