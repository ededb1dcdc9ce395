/*
 * Builds new monster records by combining two parent records held by the scriptMonsters component
 * on the Global-tagged object. It also drives the overworld interaction that opens the breeding or
 * fusion menu. MixMonsters picks the parent pair from the fusion or breeding slots and builds a
 * 24-gene chromosome. GenerateOffspring turns these into a string array, which is stored as a
 * monster, as an egg or, in network mode, as an egg made with a record fetched through NetClient.
 * Slots hold indices into the monster list, and -1 marks an empty slot; Update runs the accept,
 * fade and menu sequence, and Reset clears its flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scriptFusionGenerator : MonoBehaviour
{
    public GameObject fusionTrigger;
    public GameObject fusionScreen;
    public GameObject breedingTrigger;
    public GameObject breedingScreen;
    /// <summary>
    /// Chooses which menu the fade opens: ToggleMerylMenu when true, ToggleFusionMenu when false.
    /// </summary>
    public bool breeding = true;
    public string[] msg0;
    public string[] choice0;
    public string[] msg1;
    public string[] choice1;
    public string[] msgF;
    public string[] msgE;
    public string[] msgS;
    public string[] msg2;
    public string[] choice2;
    /// <summary>
    /// Key passed to KeyToText for the message shown on the first accept, before flagLearnBreeding
    /// is set.
    /// </summary>
    public string tutorialText;

    private GameObject global;
    private GameObject player;
    /// <summary>
    /// Reset returns trig, asked, selectOpen, leaving, retrieving, domSelect, domChosen and
    /// selectedPartyMon to these values. It leaves fading and netEgg alone.
    /// </summary>
    private bool trig = false;
    /// <summary>
    /// True from the moment the menu opens until Reset runs. While it is set, accept cannot start
    /// another interaction.
    /// </summary>
    private bool asked = false;
    /// <summary>
    /// Set when the fade to black starts. Update opens the menu and clears this flag once timer
    /// drops below 0.1.
    /// </summary>
    private bool fading = false;
    private bool selectOpen = false;
    private bool leaving = false;
    private bool retrieving = false;
    private bool domSelect = false;
    private bool domChosen = false;
    /// <summary>
    /// When set, GenerateOffspring takes the first parent's record from currentNetEgg. In any mode
    /// other than 0, MixMonsters then also accepts an empty first slot.
    /// </summary>
    public bool netEgg = false;
    private int selectedPartyMon = -1;
    /// <summary>
    /// Holds the last record accepted by GrabNetEgg. It starts as an empty array.
    /// </summary>
    private string[] currentNetEgg = new string[0];
    /// <summary>
    /// MixMonsters sets these two flags before calling GenerateOffspring. When either is true,
    /// GenerateOffspring copies a whole parent record instead of working gene by gene.
    /// </summary>
    private bool isTardigenPrimary = false;
    private bool isTardigenSecondary = false;
    /// <summary>
    /// Counts down every frame. It is only read while fading, after being set to 1.
    /// </summary>
    private float timer;

    // Start is called before the first frame update
    void Start(){
        // Both lookups run only here, and every other method uses these cached objects. The Global
        // and Player tagged objects must therefore exist when this component starts.
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
        RefreshMonsterIcons();
    }

    /// <summary>
    /// Shows the first party entry, with its palette, on the FollowMonster1 object. With an empty
    /// party array nothing changes, and a party slot holding -1 is still passed through.
    /// </summary>
    private void RefreshMonsterIcons()
    {
        int[] mons = global.GetComponent<scriptMonsters>().GetFusionMonsters();
        int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();
        if(party.Length > 0)
        {
            GameObject followObj = GameObject.FindGameObjectWithTag("FollowMonster1");
            followObj.GetComponent<scriptFollowMonster>().SetMonster(party[0], global.GetComponent<scriptMonsters>().InstanceToPaletteID(party[0]));
        }
    }

    /// <summary>
    /// True only when neither of the first two fusion slots is -1. Slot 2, the result, is not
    /// checked.
    /// </summary>
    public bool BothParentsSetFusion()
    {
        bool outBool = false;
        int[] mons = global.GetComponent<scriptMonsters>().GetFusionMonsters();
        if (mons[0] != -1 && mons[1] != -1)
        {
            outBool = true;
        }

        return outBool;
    }

    /// <summary>
    /// Same test as BothParentsSetFusion, applied to the breeding slots.
    /// </summary>
    public bool BothParentsSetBreeding()
    {
        bool outBool = false;
        int[] mons = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (mons[0] != -1 && mons[1] != -1)
        {
            outBool = true;
        }

        return outBool;
    }

    /// <summary>
    /// Puts pointer into fusion slot 0. If the slot already held a monster, every party entry equal
    /// to that index is first set to -1 and the party is written back. Example: slot 0 holds 7 and
    /// the party is {7, 3, 7}, so the party becomes {-1, 3, -1} and then slot 0 becomes pointer.
    /// The follow icon is refreshed afterwards.
    /// </summary>
    private void SetDomMonsterFusion(int pointer)
    {
        int[] monsList = global.GetComponent<scriptMonsters>().GetFusionMonsters();
        if(monsList[0] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {
                
                if(partyList[i] == monsList[0])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        monsList[0] = pointer;
        global.GetComponent<scriptMonsters>().SetFusionMonsters(monsList);

        RefreshMonsterIcons();
    }

    /// <summary>
    /// Same steps as SetDomMonsterFusion, applied to breeding slot 0.
    /// </summary>
    private void SetDomMonsterBreeding(int pointer)
    {
        int[] monsList = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (monsList[0] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {

                if (partyList[i] == monsList[0])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        monsList[0] = pointer;
        global.GetComponent<scriptMonsters>().SetBreedingMonsters(monsList);

        RefreshMonsterIcons();
    }

    /// <summary>
    /// Same steps as SetDomMonsterFusion, applied to fusion slot 1.
    /// </summary>
    private void SetSubMonsterFusion(int pointer)
    {
        int[] monsList = global.GetComponent<scriptMonsters>().GetFusionMonsters();
        if (monsList[1] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {

                if (partyList[i] == monsList[1])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        monsList[1] = pointer;
        global.GetComponent<scriptMonsters>().SetFusionMonsters(monsList);
        RefreshMonsterIcons();
    }

    /// <summary>
    /// Same steps as SetDomMonsterFusion, applied to breeding slot 1.
    /// </summary>
    private void SetSubMonsterBreeding(int pointer)
    {
        int[] monsList = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        if (monsList[1] != -1)
        {
            int[] partyList = global.GetComponent<scriptMonsters>().GetPartyMonsters();
            for (int i = 0; i < partyList.Length; i++)
            {

                if (partyList[i] == monsList[1])
                {
                    partyList[i] = -1;
                }
            }
            global.GetComponent<scriptMonsters>().SetPartyMonsters(partyList);
        }
        monsList[1] = pointer;
        global.GetComponent<scriptMonsters>().SetBreedingMonsters(monsList);
        RefreshMonsterIcons();
    }

    /// <summary>
    /// Adds the result index from fusion slot 2 to the party, then sets all three fusion slots to
    /// -1. The slot must be read before clearing; reversing the order would add -1 instead.
    /// </summary>
    public void ConsumeParentsFusion()
    {
        int[] monsList = global.GetComponent<scriptMonsters>().GetFusionMonsters();

        //Store fusion in party
        global.GetComponent<scriptMonsters>().AddToParty(monsList[2]);

        //Delete everything in fusion monsters list.
        int[] empty = {-1, -1, -1};

        global.GetComponent<scriptMonsters>().SetFusionMonsters(empty);
    }

    /// <summary>
    /// Clears the interaction state so that Update's accept check can pass again. Update calls it
    /// when cancel is pressed or showMerrylMenu is true while asked is set.
    /// </summary>
    private void Reset()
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
    /// Returns the child's name, dex[13], or an empty string when the pair is incomplete. selChrom
    /// indexes GetChromosomes, with -1 selecting the built-in pattern. Mode 0 reads the fusion
    /// slots; every other mode reads the breeding slots.
    /// </summary>
    public string MixMonsters(string name, int selChrom, int fusionMode)
    {
       // 0: Normal fusion
       // 1: breeding
       //2: egg force fusion
       //9 : nethandshake fusion
       string newMonName = string.Empty;
       int[] monsList;
        //Retrieve fusion monsters
        if (fusionMode == 0)
        {
            monsList = global.GetComponent<scriptMonsters>().GetFusionMonsters();
        }
        else
        {
            monsList = global.GetComponent<scriptMonsters>().GetBreedingMonsters();
        }
        

        // Breeding with a net egg needs no first parent: the net egg takes its place.
        if((monsList[0] != -1 || (netEgg && fusionMode != 0)) && monsList[1] != -1)
        {
            //Generate chromosome 
            int[] chromo = GenerateChromosome(selChrom);
            // Both flags are cleared on every call because GenerateOffspring reads them as fields,
            // not as arguments.
            isTardigenPrimary = false;
            isTardigenSecondary = false;
            //Tardigen Settings for 0
            if (monsList[0] != -1 && global.GetComponent<scriptMonsters>().list[monsList[0]] == "0")
            {
                // A first parent whose list entry is "0" forces every gene to 1, so every field
                // comes from the second slot's record. The -1 check above avoids indexing the list
                // with an empty slot.
                int[] tardigenChrom = new int[]{1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1};
                chromo = tardigenChrom;
                isTardigenPrimary = true;
            }

            // A second parent whose list entry is "0" forces every gene to 0, so everything comes
            // from the first slot. This check runs after the first one, so when both match, the
            // all-zero chromosome wins and both flags stay set. No -1 check is needed because the
            // outer condition already requires slot 1 to be filled.
            if (global.GetComponent<scriptMonsters>().list[monsList[1]] == "0")
            {
                int[] tardigenChrom = new int[24];
                chromo = tardigenChrom;
                isTardigenSecondary = true;
            }

            //Generate Dex
            string[] dex = GenerateOffspring(monsList[0], monsList[1], chromo,  name, fusionMode);
            //Store Dex
            
            if(fusionMode == 0)
            {
                // Slot 2 is then set to list.Length - 1, the last list entry after AddMonster
                // runs. ConsumeParentsFusion can later move that index into the party.
                global.GetComponent<scriptMonsters>().AddMonster(dex, true);

                //Store fusion in monster list
                monsList[2] = global.GetComponent<scriptMonsters>().list.Length -1;
                global.GetComponent<scriptMonsters>().SetFusionMonsters(monsList);
            }

            // Breeding stores the record only as an egg, and no slot changes.
            if (fusionMode == 1)
            {
                //Store Dex in egg list
                global.GetComponent<scriptMonsters>().AddEgg(dex);
            }

            // Mode 2 stores the child the same way as mode 0. However, monsList came from the
            // breeding slots, so the breeding pair and the new index are written into the fusion
            // slots.
            if (fusionMode == 2) 
            {
                global.GetComponent<scriptMonsters>().AddMonster(dex, true);

                //Store fusion in monster list
                monsList[2] = global.GetComponent<scriptMonsters>().list.Length - 1;
                global.GetComponent<scriptMonsters>().SetFusionMonsters(monsList);
            }

            //Grab the net egg
            if (fusionMode == 9 && GrabNetEgg())
            {
                //set up like forefusion, use dad as net egg
                global.GetComponent<scriptMonsters>().AddMonsterExtract(currentNetEgg, false);
                // Mode 9 builds the child a second time. The fetched record is appended as a
                // temporary list entry and used as the first parent at index list.Length - 1. That
                // entry is then removed, and the child goes into the egg list. If GrabNetEgg
                // returns false nothing is stored, but the name from the first GenerateOffspring
                // call is still returned.
                dex = GenerateOffspring(global.GetComponent<scriptMonsters>().list.Length - 1, monsList[1], chromo, name, fusionMode);
                //Now destroy the fake dad
                global.GetComponent<scriptMonsters>().RemoveFromList(global.GetComponent<scriptMonsters>().list.Length - 1);
                //Put resulting fusion in egglist
                global.GetComponent<scriptMonsters>().AddEgg(dex);
            }
            newMonName = dex[13];
        }
        return newMonName;
    }

    /// <summary>
    /// Returns 24 genes. In GenerateOffspring a gene of 0 takes the field from the dad argument
    /// (the first slot) and a gene of 1 takes it from mom (the second slot). With the built-in
    /// pattern, gene 16 is 0, so the stat multiplier comes from the first parent, and gene 17 is 1,
    /// so base health comes from the second.
    /// </summary>
    private int[] GenerateChromosome(int selChrom)
    {
        //0 = Take Mom
        //1 = Take Dad
        int[] chrom = {0,1,0,1, //Set 1
                       0,1,0,1, //Set 2
                       0,1,0,1, //Set 3
                       1,1,0,1, //Set 4
                       0,1,0,1, //Set 5
                       0,1,0,1};//Set 6

        if(selChrom != -1)
        {
            // The selected string is read character by character, and each character is parsed as
            // one gene. It therefore needs at least 24 characters, and any non-digit among them
            // makes int.Parse throw.
            string selectedChrom = global.GetComponent<scriptMonsters>().GetChromosomes()[selChrom];
            for(int i = 0; i  < chrom.Length; i++)
            {
                chrom[i] = int.Parse(selectedChrom[i].ToString());
            }
        }
        return chrom;
    }

    /// <summary>
    /// Returns true only when NetClient is connected and its curNetEgg is non-empty right after
    /// SendNetEgg. When not connected, it only calls SetupConnection and returns false, so a later
    /// call is needed to fetch a record. On success, currentNetEgg refers to the same array as
    /// curNetEgg.
    /// </summary>
    public bool GrabNetEgg()
    {
        bool isWorking = false;
        if (!global.GetComponent<NetClient>().IsConnected())
        {
            global.GetComponent<NetClient>().SetupConnection();
        }else
        {
            Debug.Log("sending net egg request");
            global.GetComponent<NetClient>().SendNetEgg();
            if (global.GetComponent<NetClient>().curNetEgg.Length > 0)
                {
                
                currentNetEgg = global.GetComponent<NetClient>().curNetEgg;
                isWorking = true;
            }
        }
        return isWorking;
    }

    /// <summary>
    /// Builds a child record one field at a time; dex has one more slot than the chromosome, 25 for
    /// 24 genes. Without a tardigen flag, each field is copied from the parent its gene names, and
    /// then specific indices are rewritten. With a flag, one parent's whole record is copied and
    /// only the size and stats are recomputed. Mode 0 also checks for a fixed fusion result at the
    /// end.
    /// </summary>
    private string[] GenerateOffspring(int dad, int mom, int[] chromosome, string name, int fusionType)
    {
        //            0        Species ID
        //            1        Size (Species)
        //            2        HP
        //            3        Power
        //            4        Defense
        //            5        Speed
        //            6        SpAttack
        //            7        SpDefense
        //            8        Magic
        //            9        Attacks (Throw out string)
        //            10       Sprite ID
        //            11       Team ID
        //            12       Gender
        //            13       Name
        //            14       Moves
        //            15       Color
        //            16       PaletteID
        //            17       Height
        //            18       Weight
        //            19       Catch Rate
        //            20       Capture Difficulty
        //            21       Joy Rate
        //            22       Dirt Rate
        //            23       Genus
        //            24       Summary
        string binary = string.Empty;
        // The joined genes are only written to the log.
        for(int i = 0; i < chromosome.Length; i++)
        {
            binary += chromosome[i].ToString();
        }

        Debug.Log(binary);

        string[] dex = new string[chromosome.Length + 1];

        // When netEgg is set, the network egg replaces dad's record entirely, whichever index was
        // passed (-1 when the first box is empty).
        string[] dadDex = netEgg ? currentNetEgg : global.GetComponent<scriptMonsters>().GetMonsterExtract(dad);
        string[] momDex = global.GetComponent<scriptMonsters>().GetMonsterExtract(mom);
        if (!isTardigenPrimary && !isTardigenSecondary)
        {
            for (int i = 0; i < chromosome.Length; i++)
            {
                if (chromosome[i] == 0)
                {
                    dex[i] = dadDex[i];

                }
                else
                {
                    dex[i] = momDex[i];

                }
                // Size: mode 0 uses the parents' average rounded down, because integer division
                // runs before FloorToInt, so sizes 3 and 6 give 4. Mode 1 fixes the size at 4 and
                // mode 2 at 0, while mode 9 keeps the copied value.
                if(i == 1)
                {
                    //Set Monster Size
                    if(fusionType == 0)
                    {
                        dex[i] = (Mathf.FloorToInt((int.Parse(dadDex[1]) + int.Parse(momDex[1])) / 2)).ToString();
                    }
                    if(fusionType == 1)
                    {
                        dex[i] = (4).ToString();
                    }
                    if (fusionType == 2)
                    {
                        dex[i] = (0).ToString();
                    }
                }
                // Only modes above 0 recompute stats; in mode 0, fields 2-7 and 17-22 stay as
                // copied from each gene's parent. Every index in the range reruns the whole
                // calculation. The values written at index 22 are therefore final, and the copies
                // made at indices 3-7 are always overwritten.
                if(i > 1 && i < 8 || i > 16 && i < 23)
                {
                    if (fusionType > 0)
                    {
                        //Base health, attack, speed, defense, special attack, special defense
                        float fakeBase = 0f;
                        // Field 16 of the parent chosen by gene 16 becomes the multiplier for all
                        // six stats.
                        if (chromosome[16] == 0)
                        {
                            fakeBase = float.Parse(dadDex[16]);
                        }
                        else
                        {
                            fakeBase = float.Parse(momDex[16]);
                        }
                        double baseHealth = 0;
                        double basePower = 0;
                        double baseSpeed = 0;
                        double baseDef = 0;
                        double baseSpecAtt = 0;
                        double baseSpecDef = 0;
                        if (chromosome[17] == 0)
                        {
                            baseHealth = double.Parse(dadDex[17]);
                        }
                        else
                        {
                            baseHealth = double.Parse(momDex[17]);
                        }

                        if (chromosome[18] == 0)
                        {
                            basePower = double.Parse(dadDex[18]);
                        }
                        else
                        {
                            basePower = double.Parse(momDex[18]);
                        }

                        if (chromosome[19] == 0)
                        {
                            baseSpeed = double.Parse(dadDex[19]);
                        }
                        else
                        {
                            baseSpeed = double.Parse(momDex[19]);
                        }

                        if (chromosome[20] == 0)
                        {
                            baseDef = double.Parse(dadDex[20]);
                        }
                        else
                        {
                            baseDef = double.Parse(momDex[20]);
                        }

                        if (chromosome[21] == 0)
                        {
                            baseSpecAtt = double.Parse(dadDex[21]);
                        }
                        else
                        {
                            baseSpecAtt = double.Parse(momDex[21]);
                        }

                        if (chromosome[22] == 0)
                        {
                            baseSpecDef = double.Parse(dadDex[22]);
                        }
                        else
                        {
                            baseSpecDef = double.Parse(momDex[22]);
                        }

                        //Set new bases

                        dex[17] = (baseHealth).ToString();
                        dex[18] = (basePower).ToString();
                        dex[19] = (baseSpeed).ToString();
                        dex[20] = (baseDef).ToString();
                        dex[21] = (baseSpecAtt).ToString();
                        dex[22] = (baseSpecDef).ToString();
                        //take the bases and multiply with the fake base and proper size multiplier, unnerf it a bit
                        double newhp = (fakeBase * (baseHealth) * 10f);
                        double newpower = (fakeBase * (basePower));
                        double newspeed = (fakeBase * (baseSpeed));
                        double newdef = (fakeBase * (baseDef));
                        double newspecAtt = (fakeBase * (baseSpecAtt));
                        double newspecDef = (fakeBase * (baseSpecDef));
                        var sizeModifier = 4;
                        if(fusionType == 2)
                        {
                            sizeModifier = 0;
                        }
                        // Each stat is multiplier × base × (1 + sizeModifier), and health is also
                        // multiplied by 10. Example in mode 1 with multiplier 2, base health 5 and
                        // base power 3: health is 100 + 400 = 500 and power is 6 + 24 = 30. Mode 2
                        // gives 100 and 6.
                        newhp = (newhp + (sizeModifier *(fakeBase* baseHealth) * 10));
                        newpower = (newpower + (sizeModifier * (fakeBase * basePower)));
                        newspeed = (newspeed + (sizeModifier * (fakeBase * baseSpeed)));
                        newdef = (newdef + (sizeModifier * (fakeBase * baseDef)));
                        newspecAtt = (newspecAtt + (sizeModifier * (fakeBase * baseSpecAtt)));
                        newspecDef = (newspecDef + (sizeModifier * (fakeBase * baseSpecDef)));


                        // Any stat below 1, for example one from a base of 0, is raised to 1.
                        if (newhp < 1)
                        {
                            newhp = 1;
                        }
                        if (newpower < 1)
                        {
                            newpower = 1;
                        }
                        if (newspeed < 1)
                        {
                            newspeed = 1;
                        }
                        if (newdef < 1)
                        {
                            newdef = 1;
                        }
                        if (newspecAtt < 1)
                        {
                            newspecAtt = 1;
                        }
                        if (newspecDef < 1)
                        {
                            newspecDef = 1;
                        }

                        // These writes put speed in field 4, defence in 5, special defence in 6
                        // and special attack in 7.
                        dex[2] = newhp.ToString();
                        dex[3] = newpower.ToString();
                        dex[4] = newspeed.ToString();
                        dex[5] = newdef.ToString();
                        dex[6] = newspecDef.ToString();
                        dex[7] = newspecAtt.ToString();
                    }
                 
                }
                // Field 8 is always "0" in the child.
                if (i == 8)
                {
                    dex[i] = "0";
                }//moves
                // Attacks: the two strings are joined and read in 3-character codes. A repeated
                // code is removed, and j steps back so that the code sliding into its place is
                // checked too. Example: "AAABBB" + "BBBCCC" gives "AAABBBCCC". Characters past the
                // last full code are kept, and the result is cut to 18 characters, which is six
                // codes.
                if (i == 9)
                {
                    dex[i] = dadDex[i] + momDex[i];

                    //Merge the damage types of the monsters
                    HashSet<string> damageTypes = new HashSet<string>();
                    for(int j = 0; j < dex[i].Length / 3; j++)
                    {
                        var v = dex[i].Substring(j * 3, 3);
                        if (!damageTypes.Add(v))
                        {
                            dex[i] = dex[i].Remove(j*3, 3);
                            j--;
                        }
                    }
                    if(dex[i].Length > 18)
                    {
                        //truncate the damage to 6
                        dex[i] = dex[i].Substring(0, 18);
                    }
                }
                //Sprite ID
                if(i == 10)
                {
                    // The chosen parent's first three sprite characters get a suffix from the
                    // other parent's gender field: its first letter in lower case, with "m" turned
                    // into "v". Example: a chosen sprite of "123x" and another gender of "Female"
                    // give "123f".
                    string sprite = string.Empty;
                    if (chromosome[i] == 0)
                    {
                        sprite = dadDex[i].Substring(0, 3);
                        if (momDex[12][0].ToString().ToLower() == "m")
                        {
                            sprite += "v";
                        }
                        else
                        {
                            sprite += momDex[12][0].ToString().ToLower();
                        }
                        Debug.Log("mom's sprite ID is " + sprite.ToString());
                    }
                    else
                    {
                        sprite = momDex[i].Substring(0,3);
                        if (dadDex[12][0].ToString().ToLower() == "m")
                        {
                            sprite += "v";
                        }
                        else
                        {
                            sprite += dadDex[12][0].ToString().ToLower();
                        }
                        Debug.Log("dad's sprite ID is " + sprite.ToString());
                    }
                    
                    
                    //Convert back to ID to check if it's monstrous
                   if ((int.Parse(sprite.Substring(0, 3)) >= 600)){
                        // When the three characters parse to 600 or more, the sprite is replaced.
                        // The new value is the name of the sprite looked up from the chosen
                        // parent's species ID (field 0), plus the other parent's gender letter,
                        // this time without the "m" to "v" change. A non-numeric prefix makes the
                        // int.Parse above throw.
                        int overallDexInt = 0;
                        string enforcedGender;
                        if (chromosome[i] == 0)
                        {
                            overallDexInt = int.Parse(dadDex[0]);
                            sprite = global.GetComponent<scriptMonsters>().IndexToSprite(overallDexInt).name;
                            enforcedGender = momDex[12][0].ToString().ToLower();
                            sprite += enforcedGender;

                        }
                        else
                        {
                            overallDexInt = int.Parse(momDex[0]);
                            sprite = global.GetComponent<scriptMonsters>().IndexToSprite(overallDexInt).name;
                            enforcedGender = dadDex[12][0].ToString().ToLower();
                            sprite += enforcedGender;
                        }
                    }
                   //If both parents share a sprite, override
                    string dadSpriteCode = dadDex[i].Substring(0, 3);
                    string momSpriteCode = momDex[i].Substring(0, 3);
                    if(dadSpriteCode == momSpriteCode)
                    {
                        sprite = dadSpriteCode;
                    }
                    dex[i] = sprite;
                    Debug.Log("child's sprite ID is " + sprite.ToString());
                }

                //Team ID
                if (i == 11)
                {
                    // The team ID comes from the gene's parent. A value of "-1" stays in mode 0.
                    // In other modes it is replaced by Random.Range(0, dPalettes.Length - 1),
                    // whose int upper bound is exclusive, so with 10 palettes the result is 0 to
                    // 8.
                    if (chromosome[i] == 0)
                    {
                        if(dadDex[i] == "-1")
                        {
                            if (fusionType == 0)
                            {
                                dex[i] = (dadDex[i]);
                            }
                            else
                            {
                                int rndNum = global.GetComponent<scriptMonsters>().dPalettes.Length;
                                dex[i] = (UnityEngine.Random.Range(0, rndNum - 1).ToString());
                            }
                        }
                        else
                        {
                            dex[i] = (dadDex[i]);
                        }
                    }
                    else
                    {
                        if (momDex[i] == "-1")
                        {
                            if (fusionType == 0)
                            {
                                dex[i] = (momDex[i]);
                            }
                            else
                            {
                                int rndNum = global.GetComponent<scriptMonsters>().dPalettes.Length;
                                dex[i] = (UnityEngine.Random.Range(0, rndNum - 1).ToString());
                            }
                        }
                        else
                        {
                            dex[i] = (momDex[i]);
                        }
                    }
                    // Afterwards, in every mode, the team ID is forced to "-1" with probability
                    // brilliantMonsterOdds.
                    if (UnityEngine.Random.Range(0f, 1f) < global.GetComponent<scriptMonsters>().brilliantMonsterOdds)
                    {
                        dex[i] = "-1";
                    }
                }
                //Change name
                if (i == 13)
                {   
                    Debug.Log("Combining names:" + dadDex[13] + "," + momDex[13]);
                    // Name: the first half of the dad's name, rounded down, plus the second half
                    // of the mom's name without its last character. Example: "Abcdef" and "Ghijkl"
                    // give "Abc" + "jk" = "Abcjk". A one-letter mom name contributes nothing, and
                    // an empty one makes Substring throw.
                    string firstHalf = dadDex[13].Substring(0, Mathf.FloorToInt(dadDex[13].Length / 2));
                    string secondHalf = momDex[13].Substring(Mathf.FloorToInt(momDex[13].Length / 2), momDex[13].Length - 1 - Mathf.FloorToInt(momDex[13].Length / 2));
                    dex[i] = firstHalf + secondHalf;
                }

                //Moveset
                if (i == 14)
                {

                    Debug.Log("Combining movesets:" + dadDex[14] + "," + momDex[14]);
                    //Mom: 1-22-5-44
                    //Dad: 3-44-2-50
                    string[] splitDad = dadDex[14].Split(new string[]{"-"}, StringSplitOptions.None);
                    string[] splitMom = momDex[14].Split(new string[]{"-"}, StringSplitOptions.None);
                    string[] outMoveset = new string[200]; //Maximum move number + 1
                    if (chromosome[i] == 0)
                    {                      
                        for(int j = 0; j < splitMom.Length - 1; j+=2)
                        {
                            outMoveset[int.Parse(splitMom[j + 1])] = splitMom[j];
                        }
                        for (int j = 0; j < splitDad.Length - 1; j += 2)
                        {
                            outMoveset[int.Parse(splitDad[j + 1])] = splitDad[j];
                        }

                    }
                    else
                    {
                        for (int j = 0; j < splitDad.Length - 1; j += 2)
                        {
                            outMoveset[int.Parse(splitDad[j + 1])] = splitDad[j];
                        }
                        for (int j = 0; j < splitMom.Length - 1; j += 2)
                        {
                            outMoveset[int.Parse(splitMom[j + 1])] = splitMom[j];
                        }
                    }
                    var outLearnSet = string.Empty;
                    // Pairs are written in ascending number order, each followed by "-". The
                    // example above becomes "1-22-3-44-2-50-".
                    for (int j = 0; j < outMoveset.Length; j++)
                    {
                        if(outMoveset[j] != null)
                        {
                            if(outMoveset[j].Length > 0)
                            {
                                outLearnSet += (outMoveset[j] + "-" + j + "-");
                            }
                        }
                    }
                    dex[14] = outLearnSet;
                }
                //Genus
                if (i == 23)
                {
                    // Genus is "?" in every mode except 1 and 2, which use the dad's genus
                    // followed by "?".
                    dex[i] = "?";
                    if(fusionType == 1 || fusionType == 2)
                    {
                        dex[i] = dadDex[i] + "?";
                    }
                }

                //Summary
                if(i == 24)
                {
                    dex[i] = string.Empty;
                }

                
            }

            //Check if the monster is an absolute fusion here
            if (fusionType == 0)
            {
                // Absolute fusions are read in groups of four: species A, species B, result index
                // and palette. The parents' field 0 is compared in both orders. The swapped loop
                // runs second, and later matches overwrite earlier ones, so the last swapped match
                // wins. The array length must be a multiple of four, or the reads at i + 1 to i +
                // 3 go out of range.
                string[] fusions = global.GetComponent<scriptMonsters>().GetAbsoluteFusions();
                string outmon = string.Empty;
                string outpalette = string.Empty;
                for (int i = 0; i < fusions.Length; i += 4)
                {
                    if (fusions[i] == dadDex[0] && fusions[i+1] == momDex[0])
                    {
                        outmon = fusions[i+2];
                        outpalette = fusions[i+3];
                    }
                }

                //Swap if necesarry

                for (int i = 0; i < fusions.Length; i += 4)
                {
                    if (fusions[i + 1] == dadDex[0] && fusions[i] == momDex[0])
                    {
                        outmon = fusions[i + 2];
                        outpalette = fusions[i + 3];
                    }
                }
                // A matching fixed result replaces the sprite, palette and name. Its stat spread
                // rescales the six stats.
                if (outmon != string.Empty)
                {
                    //Set Sprite ID
                    dex[10] = global.GetComponent<scriptMonsters>().SpriteNumberToSpriteID(global.GetComponent<scriptMonsters>().IndexToSpriteNumber(int.Parse(outmon)));
                    dex[11] = outpalette;
                    //Set base stats
                    double[] spread = global.GetComponent<scriptMonsters>().GetTransformationStatSpread(int.Parse(outmon));
                    // The spread multiplies the copied stats, because mode 0 skips the
                    // recomputation, and Abs keeps each result non-negative. Example: a health of
                    // 40 with a spread of 1.5 becomes 60.
                    dex[2] = Mathf.Abs((float)(float.Parse(dex[2]) * spread[0])).ToString();
                    dex[3] = Mathf.Abs((float)(float.Parse(dex[3]) * spread[1])).ToString();
                    dex[4] = Mathf.Abs((float)(float.Parse(dex[4]) * spread[2])).ToString();
                    dex[5] = Mathf.Abs((float)(float.Parse(dex[5]) * spread[3])).ToString();
                    dex[6] = Mathf.Abs((float)(float.Parse(dex[6]) * spread[4])).ToString();
                    dex[7] = Mathf.Abs((float)(float.Parse(dex[7]) * spread[5])).ToString();
                    //Set species name
                    dex[13] = global.GetComponent<scriptMonsters>().IndexToName(int.Parse(outmon));
                }
            }
        }
        else
        {
            //Account for tardigens
            //Secondary tardigen inherits primary
            if (isTardigenSecondary)
            {
                // Copies the first parent's record whole; dex holds 25 entries, so a longer record
                // would throw. Bases come only from genes that are 0, and with this branch's
                // all-zero chromosome that is every base. The same stat formula then runs in every
                // mode, including mode 0.
                for (int i = 0; i < dadDex.Length; i++)
                {
                    dex[i] = dadDex[i];
                    if (i > 1 && i < 8 || i > 16 && i < 23)
                    {
                        //Inherit base stat manpower but skip inheriting stats.
                        float fakeBase = 0;
                        fakeBase = float.Parse(dadDex[16]);
                        double baseHealth = 0;
                        double basePower = 0;
                        double baseSpeed = 0;
                        double baseDef = 0;
                        double baseSpecAtt = 0;
                        double baseSpecDef = 0;
                        //Only inherit the parent's "depending" stat
                        if (chromosome[17] == 0)
                        {
                            baseHealth = double.Parse(dadDex[17]);
                        }

                        if (chromosome[18] == 0)
                        {
                            basePower = double.Parse(dadDex[18]);
                        }

                        if (chromosome[19] == 0)
                        {
                            baseSpeed = double.Parse(dadDex[19]);
                        }

                        if (chromosome[20] == 0)
                        {
                            baseDef = double.Parse(dadDex[20]);
                        }

                        if (chromosome[21] == 0)
                        {
                            baseSpecAtt = double.Parse(dadDex[21]);
                        }

                        if (chromosome[22] == 0)
                        {
                            baseSpecDef = double.Parse(dadDex[22]);
                        }
                        //Set new bases

                        dex[17] = (baseHealth).ToString();
                        dex[18] = (basePower).ToString();
                        dex[19] = (baseSpeed).ToString();
                        dex[20] = (baseDef).ToString();
                        dex[21] = (baseSpecAtt).ToString();
                        dex[22] = (baseSpecDef).ToString();
                        //take the bases and multiply with the fake base and proper size multiplier, unnerf it a bit
                        double newhp = (fakeBase * (baseHealth) * 10f);
                        double newpower = (fakeBase * (basePower));
                        double newspeed = (fakeBase * (baseSpeed));
                        double newdef = (fakeBase * (baseDef));
                        double newspecAtt = (fakeBase * (baseSpecAtt));
                        double newspecDef = (fakeBase * (baseSpecDef));
                        var sizeModifier = 4;
                        if (fusionType == 2)
                        {
                            sizeModifier = 0;
                        }
                        newhp = (newhp + (sizeModifier * (fakeBase * baseHealth) * 10));
                        newpower = (newpower + (sizeModifier * (fakeBase * basePower)));
                        newspeed = (newspeed + (sizeModifier * (fakeBase * baseSpeed)));
                        newdef = (newdef + (sizeModifier * (fakeBase * baseDef)));
                        newspecAtt = (newspecAtt + (sizeModifier * (fakeBase * baseSpecAtt)));
                        newspecDef = (newspecDef + (sizeModifier * (fakeBase * baseSpecDef)));
                        if (newhp < 1)
                        {
                            newhp = 1;
                        }
                        if (newpower < 1)
                        {
                            newpower = 1;
                        }
                        if (newspeed < 1)
                        {
                            newspeed = 1;
                        }
                        if (newdef < 1)
                        {
                            newdef = 1;
                        }
                        if (newspecAtt < 1)
                        {
                            newspecAtt = 1;
                        }
                        if (newspecDef < 1)
                        {
                            newspecDef = 1;
                        }

                        dex[2] = newhp.ToString();
                        dex[3] = newpower.ToString();
                        dex[4] = newspeed.ToString();
                        dex[5] = newdef.ToString();
                        dex[6] = newspecDef.ToString();
                        dex[7] = newspecAtt.ToString();
                    }

                }
                // Size: mode 0 keeps the first parent's size, mode 1 sets 4 and mode 2 sets 0,
                // while mode 9 keeps the copied value.
                if (fusionType == 0)
                {
                    dex[1] = dadDex[1];
                }
                if (fusionType == 1)
                {
                    dex[1] = 4.ToString();
                }
                if (fusionType == 2)
                {
                    dex[1] = 0.ToString();
                }
            }
            //Primary tardigen overwrites stats
            if (isTardigenPrimary)
            {
                // This block runs after the secondary one, so with both flags set it overwrites
                // dex with the second parent's record. Bases come only from genes that are 1. With
                // only this flag the chromosome is all ones, so every base comes from the second
                // parent. With both flags it is all zeros, so every base stays 0 and every stat is
                // clamped to 1.
                for(int i = 0; i < momDex.Length; i++)
                {
                    dex[i] = momDex[i];
                    if (i > 1 && i < 8 || i > 16 && i < 23)
                    {
                        //Inherit base stat manpower but skip inheriting stats.
                        float fakeBase = 0f;
                        fakeBase = float.Parse(momDex[16]);
                        double baseHealth = 0;
                        double basePower = 0;
                        double baseSpeed = 0;
                        double baseDef = 0;
                        double baseSpecAtt = 0;
                        double baseSpecDef = 0;
                        //Only inherit the parent's "depending" stat
                        if (chromosome[17] == 1)
                        {
                            baseHealth = double.Parse(momDex[17]);
                        }

                        if (chromosome[18] == 1)
                        {
                            basePower = double.Parse(momDex[18]);
                        }

                        if (chromosome[19] == 1)
                        {
                            baseSpeed = double.Parse(momDex[19]);
                        }

                        if (chromosome[20] == 1)
                        {
                            baseDef = double.Parse(momDex[20]);
                        }

                        if (chromosome[21] == 1)
                        {
                            baseSpecAtt = double.Parse(momDex[21]);
                        }

                        if (chromosome[22] == 1)
                        {
                            baseSpecDef = double.Parse(momDex[22]);
                        }
                        //Set new bases

                        dex[17] = (baseHealth).ToString();
                        dex[18] = (basePower).ToString();
                        dex[19] = (baseSpeed).ToString();
                        dex[20] = (baseDef).ToString();
                        dex[21] = (baseSpecAtt).ToString();
                        dex[22] = (baseSpecDef).ToString();
                        //take the bases and multiply with the fake base and proper size multiplier, unnerf it a bit
                        double newhp = (fakeBase * (baseHealth) * 10f);
                        double newpower = (fakeBase * (basePower));
                        double newspeed = (fakeBase * (baseSpeed));
                        double newdef = (fakeBase * (baseDef));
                        double newspecAtt = (fakeBase * (baseSpecAtt));
                        double newspecDef = (fakeBase * (baseSpecDef));
                        var sizeModifier = 4;
                        if(fusionType == 2)
                        {
                            sizeModifier = 0;
                        }
                        newhp = (newhp + (sizeModifier * (fakeBase * baseHealth) * 10));
                        newpower = (newpower + (sizeModifier * (fakeBase * basePower)));
                        newspeed = (newspeed + (sizeModifier * (fakeBase * baseSpeed)));
                        newdef = (newdef + (sizeModifier * (fakeBase * baseDef)));
                        newspecAtt = (newspecAtt + (sizeModifier * (fakeBase * baseSpecAtt)));
                        newspecDef = (newspecDef + (sizeModifier * (fakeBase * baseSpecDef)));
                        if (newhp < 1)
                        {
                            newhp = 1;
                        }
                        if (newpower < 1)
                        {
                            newpower = 1;
                        }
                        if (newspeed < 1)
                        {
                            newspeed = 1;
                        }
                        if (newdef < 1)
                        {
                            newdef = 1;
                        }
                        if (newspecAtt < 1)
                        {
                            newspecAtt = 1;
                        }
                        if (newspecDef < 1)
                        {
                            newspecDef = 1;
                        }

                        dex[2] = newhp.ToString();
                        dex[3] = newpower.ToString();
                        dex[4] = newspeed.ToString();
                        dex[5] = newdef.ToString();
                        dex[6] = newspecDef.ToString();
                        dex[7] = newspecAtt.ToString();
                    }

                }
                
                // Size follows the same rules as the block above, using the second parent's value
                // in mode 0.
                if (fusionType == 0)
                {
                    dex[1] = momDex[1];
                }
                if (fusionType == 1)
                {
                    dex[1] = 4.ToString();
                }
                if (fusionType == 2)
                {
                    dex[1] = 0.ToString();
                }
            }

           

        }
        //BASE STATS
        //DEXINDEX = 2 - 7
        //BASES = 17 - 22

        return dex;
    }

    private void MergeMoveset(string a, string b, int favor)
    {

    }

    private void MergeLearnset(){ 

    }

    // Update is called once per frame
    void Update(){

        // timer is only read while fading, after the fade start sets it to 1.
        timer -= Time.deltaTime;

        if (asked)
        {
            // While the menu is up, cancel or the showMerrylMenu flag ends the interaction through
            // Reset.
            if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel") || global.GetComponent<scriptUIHandler>().showMerrylMenu)
            {               
                Reset();
            }
        }

        if (GetComponent<scriptEvent>().IsLive())
        {
            // A new interaction needs all of these together: the event is live, no interaction is
            // in progress, the player can move, the event is triggered, and accept was pressed
            // this frame.
            if (!asked && player.GetComponent<scriptOWPlayer>().GetCanMove())
            {
                if (GetComponent<scriptEvent>().isTriggered())
                {
                    if (global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
                    {
                                          
                        // The first accept only shows the tutorial and sets flagLearnBreeding. The
                        // next accept halts the player and starts the fade.
                        if (global.GetComponent<scriptEventBools>().GetValue("flagLearnBreeding"))
                        {
                            player.GetComponent<scriptOWPlayer>().Halt();


                            //Do the fusion thing.
                            global.GetComponent<scriptScreenEffects>().FadeToBlack();
                            // The menu opens about 0.9 s later, when timer drops below 0.1.
                            timer = 1f;
                            fading = true;
                            
                        }
                        else
                        {
                            //Show the tutorial message
                            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(tutorialText), true, string.Empty,  false);
                            global.GetComponent<scriptEventBools>().SetValue("flagLearnBreeding", true);
                        }


                    }
                }
            }
        }

            // Runs once, in the first frame after the fade's timer falls below 0.1.
            if (fading && timer < .1)
            {
                fading = false;
                // The screen then fades back in and asked is set, which blocks new accepts until
                // Reset.
                if (breeding)
                {
                    global.GetComponent<scriptUIHandler>().ToggleMerylMenu(true);
                }
                else
                {
                    global.GetComponent<scriptUIHandler>().ToggleFusionMenu(true);
                }
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                asked = true;
            }
        }
}
