/*
 * Holds two inventories as parallel int arrays: a stored set (items with quantity) and a carried
 * pack (packItems with packQuantity), where each item ID sits at the same index as its count. Item
 * properties come from an XML text asset parsed by InitiailizeData and are read by ID through
 * scriptUtility, so that call has to come before any IndexTo lookup. Adding an unknown ID grows
 * both arrays by one. Consuming a count below one moves the last entry into the freed slot and
 * shrinks both arrays, so entry order is not kept. The listing methods filter the pack by XML type
 * or by the battleItems ID list.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class scriptInventory : MonoBehaviour {
    /// <summary>
    /// Has to stay the same length as quantity; the set and consume methods below resize both
    /// together.
    /// </summary>
    public int[] items; //item refference table
    public int[] quantity; //how many of each item
    public Sprite[] icons;
    /// <summary>
    /// Pack counterparts of items and quantity, kept in step the same way.
    /// </summary>
    public int[] packItems;
    public int[] packQuantity;
    public GameObject[] objects; //gameobject data
    public TextAsset xmlItems;
    XDocument xmlDoc;
    //battle
    public int[] battleItems;

    
	/// <summary>
	/// Parses the whole item XML once; until this runs, xmlDoc stays unset and the IndexTo lookups
	/// have no document to read.
	/// </summary>
	public void InitiailizeData(){
        //load xml
        var msg = xmlItems.text;
        xmlDoc = XDocument.Parse(xmlItems.text);

    }
    /// <summary>
    /// Empties only the pack; stored items stay.
    /// </summary>
    public void DumpBag()
    {
        packItems = new int[]{ };
        packQuantity = new int[]{ };

    }



    //functions to convert inventory indexes to stats/whatever
    public string IndexToName(int index)
    {
        string s = string.Empty;
        s = GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/name", index);
        return s;
    }
    public GameObject IndexToObject(int index)
    {
        return objects[index];
    }
    public string IndexToType(int index)
    {
        string s = string.Empty;
        s = GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/type", index);
        return s;
    }
    public string IndexToDescription(int index)
    {
        string s = string.Empty;
        s = GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/description", index);
        return s;
    }
    public int IndexToCost(int index)
    {
        int s = 0;
        s = GetComponent<scriptUtility>().XMLGrabElementInt(xmlDoc, "items/item/cost", index);
        return s;
    }
    public string IndexToStoreDescription(int index)
    {
        string s = string.Empty;
        s = GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/storedescrip", index);
        return s;
    }
    public float IndexToPower(int index)
    {
        float s = 0;
        // Throws if the strength text is not a number in the invariant culture.
        s = float.Parse(GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/strength", index), System.Globalization.CultureInfo.InvariantCulture);
        return s;
    }

    public int IndexToIconID(int index)
    {
        int s = 0;
        s = GetComponent<scriptUtility>().XMLGrabElementInt(xmlDoc, "items/item/icon", index);
        return s;
    }
    public bool IndexToUsable(int index)
    {
        // bool.Parse accepts only true or false text, in any case and with surrounding whitespace,
        // and throws on anything else.
        bool s = bool.Parse(GetComponent<scriptUtility>().XMLGrabElementString(xmlDoc, "items/item/usable", index));
        return s;
    }
    public Sprite IndexToSprite(int index)
    {
        // The icon number read from the XML indexes icons, so it has to fall within that array.
        return icons[IndexToIconID(index)];
    }

    //getter/setters
    public int[] GetItemInventory(){
		return items;
	}
    public int[] GetPackInventory()
    {
        return packItems;
    }

    /// <summary>
    /// Returns -1 when the ID is not stored; if an ID appears twice, the last match wins.
    /// </summary>
    public int GetItemQuantity(int id)
    {
        int q = -1;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == id)
            {
                q = quantity[i];
            }
        }
        return q;
    }
    /// <summary>
    /// Same lookup as GetItemQuantity, over the pack.
    /// </summary>
    public int GetPackQuantity(int id)
    {
        int q = -1;
        for (int i = 0; i < packItems.Length; i++)
        {
            if (packItems[i] == id)
            {
                q = packQuantity[i];
            }
        }
        return q;
    }
    public void GiveItem(int id, int quan)
    {
        // ID -1 is money: the amount goes to scriptFinances and the pack is untouched.
        if (id == -1)
        {
            //if id=-1 that means its a money
            GetComponent<scriptFinances>().AddBucks(quan);
        }
        else
        {
            // Adds to the current pack count, taken as 0 when absent: a pack holding item 7 with
            // count 3, plus GiveItem(7, 2), sets it to 5.
            int amt = 0;
            for (int i = 0; i < packItems.Length; i++)
            {
                if (packItems[i] == id)
                {
                    amt = packQuantity[i];
                }
            }
            SetPackQuantity(id, amt + quan);
        }
    }
    public void StoreItem(int id, int quan)
    {
        // Same add as GiveItem but into stored items, with no money case.
        int amt = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == id)
            {
                amt = quantity[i];
            }
        }
        SetItemQuantity(id, amt + quan);
    }
    public void SetItemQuantity(int id, int quan)
    {
        // Overwrites the count of every matching entry; a count of 0 or below is stored as given,
        // not removed.
        bool found = false;
        for(int i = 0; i< items.Length; i++)
        {
            if(items[i] == id)
            {
                found = true;
                quantity[i] = quan;
            }
        }
        if (!found)
        {
            //add
            int[] temp = new int[items.Length+1];
            items.CopyTo(temp, 0); items = temp;
            items[items.Length - 1] = id;

            int[] q = new int[quantity.Length + 1];
            quantity.CopyTo(q, 0); quantity = q;
            quantity[quantity.Length - 1] = quan;
        }
    }
    public void SetPackQuantity(int id, int quan)
    {
        // Same overwrite-or-append as SetItemQuantity, on the pack arrays.
        bool found = false;
        for (int i = 0; i < packItems.Length; i++)
        {
            if (packItems[i] == id)
            {
                found = true;
                packQuantity[i] = quan;
            }
        }
        if (!found)
        {
            //add
            int[] temp = new int[packItems.Length + 1];
            packItems.CopyTo(temp, 0); packItems = temp;
            packItems[packItems.Length - 1] = id;

            int[] q = new int[packQuantity.Length + 1];
            packQuantity.CopyTo(q, 0); packQuantity = q;
            packQuantity[packQuantity.Length - 1] = quan;
        }

    }

    //functions for inventory frame
    public void ConsumeStoredItem(int index, int amt)
    {
        // Subtracts amt from the stored entry with this ID; once it drops below 1, the entry is
        // removed so that no count under 1 stays listed.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == index)
            {
                quantity[i] -= amt;
                if (quantity[i] < 1)
                {
                    //remove count
                    int[] temp = items;
                    int[] tempQuantity = quantity;
                    // Removal example: items [2,5,9] and quantity [1,1,4], removing 5, copy 9 and
                    // 4 into slot 1, then keep the first two entries, giving [2,9] and [1,4]. temp
                    // and tempQuantity refer to the live arrays, so this copy writes into them
                    // before the shorter arrays replace them.
                    temp[i] = temp[temp.Length - 1];
                    tempQuantity[i] = tempQuantity[tempQuantity.Length - 1];
                    int[] temp2 = new int[temp.Length - 1];
                    int[] temp3 = new int[tempQuantity.Length - 1];
                    for (int j = 0; j < temp2.Length; j++)
                    {
                        temp2[j] = temp[j];
                    }
                    for (int j = 0; j < temp3.Length; j++)
                    {
                        temp3[j] = tempQuantity[j];
                    }
                    items = temp2;
                    quantity = temp3;
                   
                }
            }
        }
    }
    public void ConsumeItem(int index, int amt)
    {
        // Pack version of the same subtract and removal; an ID not in the pack changes nothing,
        // and a large amt removes the entry outright.
        for (int i = 0; i < packItems.Length; i++)
        {
            if (packItems[i] == index)
            {
                packQuantity[i] -= amt;
                if(packQuantity[i] < 1)
                {
                    //remove count
                    int[] temp = packItems;
                    int[] temp2 = packQuantity;
                    temp[i] = temp[temp.Length - 1];
                    temp2[i] = temp2[temp2.Length - 1];
                    int[] temp3 = new int[temp.Length - 1];
                    int[] temp4 = new int[temp2.Length - 1];
                    for (int j = 0; j < temp3.Length; j++)
                    {
                        temp3[j] = temp[j];
                    }
                    for (int j = 0; j < temp4.Length; j++)
                    {
                        temp4[j] = temp2[j];
                    }
                    packItems = temp3;
                    packQuantity = temp4;
                }
            }
        }
    }
    public void ConsumeBankItem(int index, int amt)
    {
        // Same steps as ConsumeStoredItem, on the stored arrays.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == index)
            {
                quantity[i] -= amt;
                if (quantity[i] < 1)
                {
                    //remove count
                    int[] temp = items;
                    int[] temp2 = quantity;
                    temp[i] = temp[temp.Length - 1];
                    temp2[i] = temp2[temp2.Length - 1];
                    int[] temp3 = new int[temp.Length - 1];
                    int[] temp4 = new int[temp2.Length - 1];
                    for (int j = 0; j < temp3.Length; j++)
                    {
                        temp3[j] = temp[j];
                    }
                    for (int j = 0; j < temp4.Length; j++)
                    {
                        temp4[j] = temp2[j];
                    }
                    items = temp3;
                    quantity = temp4;
                }
            }
        }
    }
    public int GetPactCount()
    {
        // Sums the pack counts of every item whose XML type is contract: two contract items with
        // counts 2 and 3 give 5.
        int count = 0;
        for (int i = 0; i < packItems.Length; i++)
        {
            if (IndexToType(packItems[i]) == "contract")
            {

                count += packQuantity[i];
            }
        }
        return count;
    }
    //advanced
    public string[,] GetItemInventorySpecific(string type)
    {
        // Builds rows of name, quantity text and ID text from the pack in two passes. The first
        // pass counts matches so the array is sized exactly, and the second fills it using the
        // same test. Any type other than free, contract or battle returns an empty 0-by-0 array.
        int count = 0;
        string[,] list = new string[0,0];
        if (type == "free" || type == "contract")
        {
            for (int i = 0; i < packItems.Length; i++)
            {
                // "free" takes every item whose type is not contract, items typed free included;
                // "contract" takes only contract items.
                if (IndexToType(packItems[i]) == type || (type == "free" && IndexToType(packItems[i]) != "contract"))
                {

                    count++;
                }
            }
            list = new string[count, 3];
            int temp = 0;
            for (int i = 0; i < packItems.Length; i++)
            {
                if (IndexToType(packItems[i]) == type || (type == "free" && IndexToType(packItems[i]) != "contract"))
                {
                    list[temp, 0] = IndexToName(packItems[i]);
                    list[temp, 1] = packQuantity[i].ToString();
                    list[temp, 2] = packItems[i].ToString();
                    temp++;
                }
            }

        }
        if(type == "battle")
        {
            for (int i = 0; i < packItems.Length; i++)
            {
                // "battle" checks each pack ID against battleItems; every matching entry there
                // adds a row, so an ID listed twice in battleItems appears twice.
                for (int j = 0; j < battleItems.Length;j++)
                {
                    if (packItems[i] == battleItems[j])
                    {

                        count++;
                    }
                }
            }
            list = new string[count, 3];
            int temp = 0;
            for (int i = 0; i < packItems.Length; i++)
            {
                for (int j = 0; j < battleItems.Length; j++)
                {
                    if (packItems[i] == battleItems[j])
                    {
                        list[temp, 0] = IndexToName(packItems[i]);
                        list[temp, 1] = packQuantity[i].ToString();
                        list[temp, 2] = packItems[i].ToString();
                        temp++;
                    }
                    
                }
            }
        }
        return list;
    }
}
