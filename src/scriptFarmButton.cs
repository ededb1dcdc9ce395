/*
 * One monster slot in the farm screen, holding an instance id shown through a dummy monster. Grab
 * hands the monster to the pointer, and Write records where it now lives in scriptMonsters: the
 * party, a farm box, or a breeding or fusion slot. The flags are checked in that order, so party
 * wins over farm, and farm over breeding.
 */
using UnityEngine;

public class scriptFarmButton : MonoBehaviour
{
    public bool party;
    public bool farm = true;
    public bool breeding;
    public bool fusion;

    public int boxId;
    public int slotId;
    /// <summary>
    /// -1 means the slot is empty.
    /// </summary>
    public int instanceID;

    public GameObject dummyMon;

    public Vector3 monsterOffset;

    GameObject global;

    public void SetMonster(int instID)
    {
        // Filling a slot writes it at once; clearing with -1 only resets the dummy and writes
        // nothing.
        if(instID != -1)
        {

            instanceID = instID;
            dummyMon.GetComponent<scriptFollowMonsterDummy>().SetMonster(instID,true);
            Write();
            dummyMon.transform.localPosition = monsterOffset;
        }else{
            instanceID = instID;
            dummyMon.GetComponent<scriptFollowMonsterDummy>().Reset();
        }
        
    }

    /// <summary>
    /// Write sees instanceID -1 here and does nothing, so the breeding or fusion entry is cleared
    /// directly below.
    /// </summary>
    public void Grab(GameObject pointer)
    {
        
        dummyMon.GetComponent<scriptFollowMonsterDummy>().Reset();
        pointer.GetComponent<scriptFarmPointer>().SetMonster(instanceID);
        instanceID = -1;
        Write();
        if(!party && !farm && (breeding || fusion))
        {
            if(global == null)
            {
                global = GameObject.FindGameObjectWithTag("Global");
            }
            if(breeding)
            {
                global.GetComponent<scriptMonsters>().breeding[slotId] = -1;
            }else
            {
                global.GetComponent<scriptMonsters>().fusion[slotId] = -1;
            }
        }

    }

    public void Return()
    {
        dummyMon.transform.parent = gameObject.transform;
        dummyMon.transform.localPosition = monsterOffset;
    }

    public void Write()
    {
        
        Debug.Log("Writing...");
        // An empty slot writes nothing.
        if(instanceID != -1)
        {
        

        if(global == null)
        {
            global = GameObject.FindGameObjectWithTag("Global");
        }
        
        if(party)
        {
            
            int[] partyArray = global.GetComponent<scriptMonsters>().party;
            var isPresent = false;
            // A monster already in the party only gets box ID -1; otherwise AddToParty adds it.
            for(int i = 0; i < partyArray.Length;i++)
            {
                if(partyArray[i] == instanceID)
                {
                    isPresent = true;
                    global.GetComponent<scriptMonsters>().InstanceSetBoxID(instanceID, -1);
                }
            }

            if(!isPresent)    
            {
                Debug.Log("adding to party");
                global.GetComponent<scriptMonsters>().AddToParty(instanceID);
            }        
        }else if(farm)
        {
            int[] partyArray = global.GetComponent<scriptMonsters>().party;

            bool isPresent = false;
            for(int i = 0; i < partyArray.Length;i++)
            {
                if(partyArray[i] == instanceID)
                {
                    isPresent = true;
                    
                }
            }

            // Either way the monster ends up with this button's boxId; a party member is first
            // taken out of the party.
            if(isPresent)
            {
                global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(instanceID);
                global.GetComponent<scriptMonsters>().InstanceSetBoxID(instanceID, boxId);
            
            }else
            {
                global.GetComponent<scriptMonsters>().InstanceSetBoxID(instanceID, boxId);
            }
            
        }else if(breeding)
        {
            // The monster leaves the party before it takes the slotId entry of breeding or fusion.
            global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(instanceID);
            global.GetComponent<scriptMonsters>().breeding[slotId] = instanceID; 
        }else if(fusion)
        {
            global.GetComponent<scriptMonsters>().RemoveFromPartyByInstance(instanceID);
            global.GetComponent<scriptMonsters>().fusion[slotId] = instanceID; 
        }
        }

    }

}
