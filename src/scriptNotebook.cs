/*
 * Keeps a record of registered monsters in four parallel arrays, where one index refers to the
 * same monster in each. RegisterMonster grows every array by one through ExpandArrays and fills
 * the new last slot, giving the lore a default text. The getters hand out the live arrays, so
 * callers see later changes and writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class scriptNotebook : MonoBehaviour
{
    string[] spriteID = new string[0];
    int[] palID = new int[0];
    string[] monsterNames = new string[0];
    string[] lore = new string[0];

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void RegisterMonster(string newSpriteID, int newPalID, string newName)
    {
        // All four arrays grow together, keeping their lengths equal so that Length - 1 is the new
        // monster's index in each.
        ExpandArrays();

        spriteID[spriteID.Length - 1] = newSpriteID;
        palID[palID.Length - 1] = newPalID;
        monsterNames[monsterNames.Length - 1] = newName;
        lore[lore.Length - 1] = "This monster is currently a subject of avid research!";
    }

    public string GetLore(int id)
    {
        // The index is the registration order. Out-of-range values throw IndexOutOfRangeException.
        return lore[id];
    }

    public void SetLore(int id, string txt)
    {
        lore[id] = txt;
    }

    public string[] GetMonsterNames()
    {
        return monsterNames;
    }

    public string[] GetSpriteList()
    {
        return spriteID;
    }

    public int[] GetPalList()
    {
        return palID;
    }

    public string[] GetLoreList()
    {
        return lore;
    }

    // Helper method that expands arrays
    void ExpandArrays()
    {
        // Each registration copies every array into one a single slot longer, so n registrations
        // cost time proportional to n squared overall.
        string[] holdStr = new string[spriteID.Length + 1];
        spriteID.CopyTo(holdStr, 0);
        spriteID = holdStr;

        int[] holdInt = new int[palID.Length + 1];
        palID.CopyTo(holdInt, 0);
        palID = holdInt;

        holdStr = new string[monsterNames.Length + 1];
        monsterNames.CopyTo(holdStr, 0);
        monsterNames = holdStr;

        holdStr = new string[lore.Length + 1];
        lore.CopyTo(holdStr, 0);
        lore = holdStr;
    }
}
