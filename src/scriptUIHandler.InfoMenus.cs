/*
 * Builds the data behind the monster info, move book, pack, item bank, notebook and encyclopedia
 * screens, and runs the item effects, text actions and debug battles those screens start. Each
 * Toggle method reads from the scriptMonsters, scriptInventory, scriptNotebook, scriptEventBools
 * and scriptNPCData components, fills the shared arrays that the drawing and input code read, then
 * resets menuCount, subMenuCount and menuDelayCount so a new screen starts at its first row. The
 * filled arrays are only rebuilt when a screen is opened again. ApplyItemEffect only acts once
 * menuDelayCount has dropped below zero, so the delay set by a Toggle method must run out before
 * an item can apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;
using TMPro;
using System.IO;

public partial class scriptUIHandler : MonoBehaviour
{
    /// <summary>
    /// Fills the twenty monsterInfo strings for the monster in party slot partyPlace, which must be
    /// a valid index into the party array. Slot 14 keeps the raw instance id, so later code can get
    /// back to the monster from the strings alone. Slots 15 to 19 hold the base stats next to the
    /// current ones in 6 to 10.
    /// </summary>
    private void GetMonsterInfo(int partyPlace)
    {

        // Read once here, so every later line looks up the same snapshot of the party.
        int[] party = global.GetComponent<scriptMonsters>().GetPartyMonsters();

        monsterInfoSprite = global.GetComponent<scriptMonsters>().InstanceToSprite(party[partyPlace]);
        // A palette id of -1 means the monster has no palette; monsterInfoPal is then null, and
        // ToGUIMaterial turns a null palette into a colour-cycling tint.
        int palID = global.GetComponent<scriptMonsters>().InstanceToPaletteID(party[partyPlace]);
        if (palID != -1) {
            monsterInfoPal = global.GetComponent<scriptMonsters>().IndexToPalette(palID);
        } else {
            monsterInfoPal = null;
        }
        monsterInfo[0] = global.GetComponent<scriptMonsters>().InstanceToName(party[partyPlace]);
        // The attribute is shown with its first letter upper-cased, which needs it to be at least
        // one character long.
        monsterInfo[1] = CapitalizeFirstLetter(global.GetComponent<scriptMonsters>().InstanceToAttr(party[partyPlace]));
        monsterInfo[2] = global.GetComponent<scriptMonsters>().InstanceToLvl(party[partyPlace]) + "";
        monsterInfo[3] = global.GetComponent<scriptMonsters>().InstanceToHP(party[partyPlace]) + "";
        monsterInfo[4] = global.GetComponent<scriptMonsters>().InstanceToCurrentHP(party[partyPlace]) + "";
        monsterInfo[5] = global.GetComponent<scriptMonsters>().InstanceToAttacks(party[partyPlace]) + "";
        monsterInfo[6] = (float)global.GetComponent<scriptMonsters>().InstanceToAtk(party[partyPlace]) + "";
        monsterInfo[7] = global.GetComponent<scriptMonsters>().InstanceToMag(party[partyPlace]) + "";
        monsterInfo[8] = global.GetComponent<scriptMonsters>().InstanceToSpeed(party[partyPlace]) + "";
        monsterInfo[9] = global.GetComponent<scriptMonsters>().InstanceToDef(party[partyPlace]) + "";
        monsterInfo[10] = global.GetComponent<scriptMonsters>().InstanceToRes(party[partyPlace]) + "";
        monsterInfo[11] = global.GetComponent<scriptMonsters>().InstanceToQuirk(party[partyPlace]) + "";
        monsterInfo[12] = global.GetComponent<scriptMonsters>().InstanceToExp(party[partyPlace]) + "";
        monsterInfo[13] = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(party[partyPlace]) + "";
        monsterInfo[14] = party[partyPlace] + "";
        monsterInfo[15] = global.GetComponent<scriptMonsters>().InstanceToBaseAtk(party[partyPlace]) + "";
        monsterInfo[16] = global.GetComponent<scriptMonsters>().InstanceToBaseMag(party[partyPlace]) + "";
        monsterInfo[17] = global.GetComponent<scriptMonsters>().InstanceToBaseSpeed(party[partyPlace]) + "";
        monsterInfo[18] = global.GetComponent<scriptMonsters>().InstanceToBaseDef(party[partyPlace]) + "";
        monsterInfo[19] = global.GetComponent<scriptMonsters>().InstanceToBaseRes(party[partyPlace]) + "";
    }

    /// <summary>
    /// Fills the same sprite, palette and twenty monsterInfo slots as GetMonsterInfo, but for any
    /// instance id rather than a party slot, so it also works for monsters that are not in the
    /// party.
    /// </summary>
    private void GetMonsterInstInfo(int inst)
    {
        monsterInfoSprite = global.GetComponent<scriptMonsters>().InstanceToSprite(inst);
        // Same rule as for party monsters: -1 leaves monsterInfoPal null, giving the cycling tint.
        int palID = global.GetComponent<scriptMonsters>().InstanceToPaletteID(inst);
        if (palID != -1) {
            monsterInfoPal = global.GetComponent<scriptMonsters>().IndexToPalette(palID);
        } else {
            monsterInfoPal = null;
        }
        monsterInfo[0] = global.GetComponent<scriptMonsters>().InstanceToName(inst);
        monsterInfo[1] = CapitalizeFirstLetter(global.GetComponent<scriptMonsters>().InstanceToAttr(inst));
        monsterInfo[2] = global.GetComponent<scriptMonsters>().InstanceToLvl(inst) + "";
        monsterInfo[3] = global.GetComponent<scriptMonsters>().InstanceToHP(inst) + "";
        monsterInfo[4] = global.GetComponent<scriptMonsters>().InstanceToCurrentHP(inst) + "";
        monsterInfo[5] = global.GetComponent<scriptMonsters>().InstanceToAttacks(inst) + "";
        monsterInfo[6] = (float)global.GetComponent<scriptMonsters>().InstanceToAtk(inst) + "";
        monsterInfo[7] = (float)global.GetComponent<scriptMonsters>().InstanceToMag(inst) + "";
        monsterInfo[8] = (float)global.GetComponent<scriptMonsters>().InstanceToSpeed(inst) + "";
        monsterInfo[9] = (float)global.GetComponent<scriptMonsters>().InstanceToDef(inst) + "";
        monsterInfo[10] = (float)global.GetComponent<scriptMonsters>().InstanceToRes(inst) + "";
        monsterInfo[11] = global.GetComponent<scriptMonsters>().InstanceToQuirk(inst) + "";
        monsterInfo[12] = (float)global.GetComponent<scriptMonsters>().InstanceToExp(inst) + "";
        monsterInfo[13] = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(inst) + "";
        // Slot 14 keeps the instance id, as in GetMonsterInfo.
        monsterInfo[14] = "" + inst;
        monsterInfo[15] = (float)global.GetComponent<scriptMonsters>().InstanceToBaseAtk(inst) + "";
        monsterInfo[16] = (float)global.GetComponent<scriptMonsters>().InstanceToBaseMag(inst) + "";
        monsterInfo[17] = (float)global.GetComponent<scriptMonsters>().InstanceToBaseSpeed(inst) + "";
        monsterInfo[18] = (float)global.GetComponent<scriptMonsters>().InstanceToBaseDef(inst) + "";
        monsterInfo[19] = (float)global.GetComponent<scriptMonsters>().InstanceToBaseRes(inst) + "";
    }

    /// <summary>
    /// Opens the info view for the party slot under the cursor; the caller has just filled
    /// monsterInfo for it. Left and right step through the party from that slot. In return mode
    /// the slot is not stored, because a waiting caller reads showPartyMonsterSelectValue as the
    /// pick. The options are one "|" entry: moves, rename, back.
    /// </summary>
    public void ToggleMonsterInfo()
    {
        // Outside return mode the slot under the cursor becomes the stored value, so the info view
        // knows where to start scrolling through the party.
        if (showPartyMonsterSelectReturn == false)
        {
            showPartyMonsterSelectValue = menuCount;
        }
        OpenMonsterInfo(true);
    }

    /// <summary>
    /// Opens the info view for any monster instance, as the farm does. It does not scroll, and
    /// closing it goes back to the screen that opened it instead of the party list.
    /// </summary>
    public void ToggleMonsterInstInfo(int inst)
    {
        // The data is read before the view opens, because OpenMonsterInfo only resets cursors and
        // never reads monster data.
        GetMonsterInstInfo(inst);
        OpenMonsterInfo(false);
    }

    /// <summary>
    /// Shared opening step for both info views. It resets every cursor and sub-menu flag, so
    /// reopening never keeps a half-open sub-menu. scroll records whether left and right may step
    /// through the party.
    /// </summary>
    void OpenMonsterInfo(bool scroll)
    {
        // The option labels come from one text entry split on "|".
        monInfoMenuOpts = global.GetComponent<scriptNPCData>().KeyToText("?001083").Split(new string[] { "|" }, System.StringSplitOptions.None);
        monInfoMenu = true;
        monInfoMenuScroll = scroll;
        monInfoSubMenu = false;
        monInfoMenuBD = 0;
        monInfoAltStats = false;
        monSubMenu2 = false;
        menuCount = 0;
        subMenuCount = 0;
        // Short input delay, so the press that opened the view does not also pick an option.
        menuDelayCount = 0.3f;
    }

    /// <summary>
    /// Opens the move book for monster instance inst. It lists the attacks in use, then every
    /// learnset move ("move-level-" pairs) whose level the monster has
    /// reached, each once. Every move takes six slots of monMoveSetArray: id, name, type, power,
    /// physical and description. Attacks in use start checked; closing the book writes the
    /// checked ids back as the attacks. The array has room for at least five moves, since the
    /// first page always reads five rows.
    /// </summary>
    public void ToggleMoveMenu(int inst)
    {
        // Remembered so that closing the book knows which monster to write the checked moves back
        // to.
        selectedMonster = inst;
        GetMonsterInstInfo(inst);
        string attacks = global.GetComponent<scriptMonsters>().InstanceToAttacks(inst);
        // Candidates start with the attacks in use, so those come first in the list and keep their
        // order.
        string candidates = attacks;
        // The learnset splits on "-" into id, level, id, level. For "012-1-013-5-" the parts are
        // "012","1","013","5","", so odd indexes hold levels and the trailing empty part is never
        // read.
        string[] learnset = global.GetComponent<scriptMonsters>().InstanceToLearnset(inst).Split(new string[] { "-" }, System.StringSplitOptions.None);
        int lvl = global.GetComponent<scriptMonsters>().InstanceToLvl(inst);
        for (int a = 1; a < learnset.Length; a += 2)
        {
            // A move is offered once the monster's level reaches its learn level. With the example
            // above and level 3, only "012" is added. Moves added by items are stored at level 0,
            // so they always pass.
            if (int.Parse(learnset[a]) <= lvl)
            {
                candidates += learnset[a - 1];
            }
        }
        string ids = string.Empty;
        // Walks the candidates in 3-character ids and keeps the first copy of each. For
        // "012013012" ids becomes "012013". A tail shorter than three characters is ignored.
        for (int a = 0; a + 3 <= candidates.Length; a += 3)
        {
            bool known = false;
            // Linear scan of the ids kept so far; lists are short, so the quadratic cost is small.
            for (int b = 0; b < ids.Length; b += 3)
            {
                if (ids.Substring(b, 3) == candidates.Substring(a, 3))
                {
                    known = true;
                }
            }
            if (!known)
            {
                ids += candidates.Substring(a, 3);
            }
        }
        monMoveLibrary = new string[ids.Length / 3];
        monMoveSetCheck = new bool[monMoveLibrary.Length];
        // Six strings per move, with at least five rows. With two moves the array holds 30 strings
        // and rows 2 to 4 stay null.
        monMoveSetArray = new string[Mathf.Max(monMoveLibrary.Length, 5) * 6];
        for (int a = 0; a < monMoveLibrary.Length; a++)
        {
            string id = ids.Substring(a * 3, 3);
            monMoveLibrary[a] = id;
            monMoveSetArray[a * 6] = id;
            monMoveSetArray[a * 6 + 1] = global.GetComponent<scriptMonsters>().IndexToAttackName(id);
            monMoveSetArray[a * 6 + 2] = global.GetComponent<scriptMonsters>().IndexToAttackType(id);
            monMoveSetArray[a * 6 + 3] = global.GetComponent<scriptMonsters>().IndexToAttackPower(id).ToString();
            monMoveSetArray[a * 6 + 4] = global.GetComponent<scriptMonsters>().IndexToAttackPhysical(id).ToString();
            // The description is stored as a text key and turned into display text here.
            monMoveSetArray[a * 6 + 5] = global.GetComponent<scriptNPCData>().KeyToText(global.GetComponent<scriptMonsters>().IndexToAttackDescrip(id));
            // A move starts checked if its id is among the attacks in use, compared in 3-character
            // steps.
            for (int b = 0; b + 3 <= attacks.Length; b += 3)
            {
                if (attacks.Substring(b, 3) == id)
                {
                    monMoveSetCheck[a] = true;
                }
            }
        }
        showMonMovesMenu = true;
        menuCount = 0;
        monMoveAnimTimer = -1;
        // Longer delay than the other screens before input is taken.
        menuDelayCount = 0.5f;
        // Stops the overworld player while the book is open.
        player.GetComponent<scriptOWPlayer>().Halt();
    }

    /// <summary>
    /// Returns whether fileName is in the feedback folder. On mac the folder sits beside the first
    /// two parts of the persistent data path; elsewhere it sits under that path.
    /// </summary>
    public bool DoesFileExist(string fileName)
    {
        string feedbackFilepath = "";
        if (global.GetComponent<scriptPlatform>().GetPlatform() == "mac") {
            feedbackFilepath = Application.persistentDataPath;
            // Splitting an absolute path on "/" gives an empty first part. For "/a/b/c/d" the
            // parts are "", "a", "b", "c", "d", and the folder becomes "/a/b/Feedback/". A path
            // with fewer than two parts after the root would make the index read fail.
            string[] splitString = feedbackFilepath.Split(new string[] { "/" }, System.StringSplitOptions.None);
            feedbackFilepath = splitString[0] + "/" + splitString[1] + "/" + splitString[2] + "/Feedback/";
        } else {
            feedbackFilepath = Application.persistentDataPath + "/Resources/Feedback/";
            Debug.Log(feedbackFilepath);
        }

        // Only checks that the file exists; nothing is opened or read.
        return (File.Exists(feedbackFilepath+fileName));
    }
    

    /// <summary>
    /// Fills the pack arrays for items of type typ; an empty typ takes every item. Matches are
    /// packed to the front. The arrays are sized for all pack items, so when a type filters some
    /// out, the entries after the last match stay null, zero or false.
    /// </summary>
    private void GetItemInfo(string typ)
    {
        // The ids come from this object's scriptInventory, while the names, types and costs are
        // looked up on global's.
        itemIds = GetComponent<scriptInventory>().GetPackInventory();
        itemList = new string[itemIds.Length];
        itemQuantity = new int[itemIds.Length];
        itemDescription = new string[itemIds.Length];
        itemIcons = new Sprite[itemIds.Length];
        itemCost = new int[itemIds.Length];
        itemUsable = new bool[itemIds.Length];

        int place = 0;
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (global.GetComponent<scriptInventory>().IndexToType(itemIds[i]) == typ || typ == string.Empty) {
                itemList[place] = global.GetComponent<scriptInventory>().IndexToName(itemIds[i]);
                itemQuantity[place] = global.GetComponent<scriptInventory>().GetPackQuantity(itemIds[i]);
                // Descriptions are stored as text keys and turned into display text here.
                itemDescription[place] = GetComponent<scriptNPCData>().KeyToText(global.GetComponent<scriptInventory>().IndexToDescription(itemIds[i]));
                itemIcons[place] = global.GetComponent<scriptInventory>().IndexToSprite(itemIds[i]);
                itemCost[place] = global.GetComponent<scriptInventory>().IndexToCost(itemIds[i]);
                itemUsable[place] = global.GetComponent<scriptInventory>().IndexToUsable(itemIds[i]);
                place++;
            }
        }
    }

    /// <summary>
    /// Opens the pack with every item listed, sliding in from above. Sell and give put it in shop
    /// sell mode or give mode. The option
    /// buttons are use, toss and cancel; in sell and give mode they are sell or give, and cancel.
    /// Use and cancel are the first and last entries of the item-use text.
    /// </summary>
    public void ToggleInventory(bool retrn, bool sell, bool give)
    {
        // Sell and give are stored so the option handler knows which action the first option runs.
        sellMode = sell;
        giveMode = give;
        // This text must have at least three "|" entries, because index 2 is read as the cancel
        // label.
        string[] useOpts = global.GetComponent<scriptNPCData>().KeyToText("?000557").Split(new string[] { "|" }, System.StringSplitOptions.None);
        itemSubOptions = new string[] { useOpts[0], global.GetComponent<scriptNPCData>().KeyToText("?000553"), useOpts[2] };
        if (sell)
        {
            // Sell mode replaces the use, toss and cancel set with two options.
            itemSubOptions = new string[] { global.GetComponent<scriptNPCData>().KeyToText("?000555"), useOpts[2] };
        }
        // Checked after sell, so if both flags are set, give mode is the one shown.
        if (give)
        {
            itemSubOptions = new string[] { global.GetComponent<scriptNPCData>().KeyToText("?000554"), useOpts[2] };
        }
        // An empty type lists every pack item.
        GetItemInfo(string.Empty);
        showInventory = true;
        showInventoryClosing = false;
        // The slide-in animation starts at full.
        showInventoryTimer = 1;
        menuCount = 0;
        subMenuCount = 0;
        startValue = 0;
        itemTossAmt = 0;
        // Clears both monster sub-menus so the pack never opens with a leftover monster submenu
        // showing.
        monSubMenu = false;
        monSubMenu2 = false;
        menuDelayCount = 0.3f;
    }

    /// <summary>
    /// Fills the bank arrays from the item store, a separate list from the pack. Every entry is
    /// listed with no type filter and no cost. The toss amount is reset so a count from an earlier
    /// screen is not carried over.
    /// </summary>
    private void GetItemBankInfo()
    {
        bankItemIds = GetComponent<scriptInventory>().GetItemInventory();
        Debug.Log("Received bank IDS:" + bankItemIds.Length);
        bankItemList = new string[bankItemIds.Length];
        bankItemQuantity = new int[bankItemIds.Length];
        bankItemDescription = new string[bankItemIds.Length];
        bankItemIcons = new Sprite[bankItemIds.Length];
        bankItemUsable = new bool[bankItemIds.Length];

        for (int i = 0; i < bankItemIds.Length; i++)
        {
            bankItemList[i] = global.GetComponent<scriptInventory>().IndexToName(bankItemIds[i]);
            bankItemQuantity[i] = global.GetComponent<scriptInventory>().GetItemQuantity(bankItemIds[i]);
            bankItemDescription[i] = GetComponent<scriptNPCData>().KeyToText(global.GetComponent<scriptInventory>().IndexToDescription(bankItemIds[i]));
            bankItemIcons[i] = global.GetComponent<scriptInventory>().IndexToSprite(bankItemIds[i]);
            bankItemUsable[i] = global.GetComponent<scriptInventory>().IndexToUsable(bankItemIds[i]);
        }
        itemTossAmt = 0;
    }

    /// <summary>
    /// Loads the notebook's registered monsters: names, sprites looked up by file name, palettes
    /// and lore. All three lists are assumed to have the same length and order as the names.
    /// </summary>
    private void GetNotebookInfo()
    {
        notebookNameList = global.GetComponent<scriptNotebook>().GetMonsterNames();
        string[] filenameList = global.GetComponent<scriptNotebook>().GetSpriteList();
        notebookSpriteList = new Sprite[filenameList.Length];
        for (int i = 0; i < filenameList.Length; i++) {
            notebookSpriteList[i] = global.GetComponent<scriptMonsters>().NameToSprite(filenameList[i]);
        }
        // tempList is only used for its length.
        int[] tempList = new int[notebookNameList.Length];
        notebookPalList = new Texture2D[tempList.Length];
        for (int i = 0; i < tempList.Length; i++) {
            // Palettes are taken by list position 0, 1, 2 and so on, not by any id kept in the
            // notebook.
            notebookPalList[i] = global.GetComponent<scriptMonsters>().IndexToPalette(i);
        }
        notebookLoreList = global.GetComponent<scriptNotebook>().GetLoreList();
    }

    /// <summary>
    /// Opening reads the notebook texts (one "|" entry: the intro page, where "!" starts a
    /// paragraph, an unused entry and the quest page heading) and the quests reached so far: a
    /// quest is reached once its notebookQuestFlag is set, and reached quests are listed newest
    /// first, so every quest after the first carries a check mark. Closing goes back to the field
    /// menu.
    /// </summary>
    public void ToggleNotebook(bool t)
    {
        if (t)
        {
            GetNotebookInfo();
            notebookMiscText = global.GetComponent<scriptNPCData>().KeyToText("?001080").Split(new string[] { "|" }, System.StringSplitOptions.None);
            // First pass counts the set flags so the text array can be sized exactly.
            int reached = 0;
            for (int i = 0; i < notebookQuestFlag.Length; i++)
            {
                if (global.GetComponent<scriptEventBools>().GetValue(notebookQuestFlag[i]))
                {
                    reached++;
                }
            }
            notebookQuestText = new string[reached];
            int place = 0;
            // Second pass walks from the last flag back, so the newest quest is first. With five
            // flags and flags 0, 1 and 3 set, the texts come out in the order 3, 1, 0.
            for (int i = notebookQuestFlag.Length - 1; i >= 0; i--)
            {
                if (global.GetComponent<scriptEventBools>().GetValue(notebookQuestFlag[i]))
                {
                    // Each quest flag pairs with the text key at the same index, so both arrays
                    // must be the same length.
                    notebookQuestText[place] = global.GetComponent<scriptNPCData>().KeyToText(notebookQuestTextID[i]);
                    place++;
                }
            }
            showNotebook = true;
            showNotebookClosing = false;
            showNotebookTimer = 1;
            menuCount = 0;
            subMenuCount = 0;
            subMenuCount2 = 0;
            // Delay like the move book, so the opening press is not read as a page turn.
            menuDelayCount = 0.5f;
        }
        else
        {
            showNotebook = false;
            showNotebookClosing = false;
            // Closing hands control back to the field menu.
            ToggleOWMenu();
        }
    }

    /// <summary>
    /// Lists every species with a form in the caught grid (six cells per species: the plain form,
    /// then the v, b, w, r and u variants). Each row holds the name, the number, the lore as its
    /// long text (its "|" parts are the pages) and the attribute; the sprite of each seen form and
    /// the species palette come from a generated level-1 monster. The monsters the notebook has
    /// registered follow, with their own name, lore, sprite and palette; the sprite id stands as
    /// their number and attribute (a digit, so no attribute icon). With nothing seen one empty row
    /// is shown.
    /// </summary>
    public void ToggleEncyclopedia(bool t)
    {
        showEncyclopedia = t;
        if (t)
        {
            GetNotebookInfo();
            string[] variants = new string[] { "", "v", "b", "w", "r", "u" };
            int[] grid = global.GetComponent<scriptMonsters>().GetCaughtGrid();
            // First pass counts each species once if any of its six cells is above zero; break
            // stops at the first seen form.
            int seen = 0;
            for (int i = 0; i < grid.Length / 6; i++)
            {
                for (int f = 0; f < 6; f++)
                {
                    if (grid[i * 6 + f] > 0)
                    {
                        seen++;
                        break;
                    }
                }
            }
            // Notebook entries each take a row after the species.
            seen += notebookNameList.Length;
            // Sizing with at least one row keeps the arrays non-empty when nothing is seen.
            // Columns 2 to 5 of the info table are not filled here.
            showEncyclopediaInfo = new string[Mathf.Max(seen, 1), 8];
            showEncyclopediaSprites = new Texture2D[Mathf.Max(seen, 1), 6];
            showEncyclopediaPal = new Texture2D[Mathf.Max(seen, 1)];
            int row = 0;
            for (int i = 0; i < grid.Length / 6; i++)
            {
                bool seenSpecies = false;
                for (int f = 0; f < 6; f++)
                {
                    if (grid[i * 6 + f] > 0)
                    {
                        seenSpecies = true;
                    }
                }
                if (seenSpecies)
                {
                    // A level-1 monster is generated only to read its sprite id, palette id and
                    // attribute; it is not added anywhere.
                    string[] generated = global.GetComponent<scriptMonsters>().GenerateEnemy(i, 1, string.Empty);
                    // The first three characters of field 10 are the base sprite id. A variant
                    // suffix from the list above is appended per form, so a form with suffix "v"
                    // uses the base id plus "v".
                    string spriteId = generated[10].Substring(0, 3);
                    showEncyclopediaInfo[row, 0] = global.GetComponent<scriptMonsters>().IndexToName(i);
                    // Species numbers are padded to three digits, so species 5 shows as "#005".
                    showEncyclopediaInfo[row, 1] = "#" + i.ToString("000");
                    showEncyclopediaInfo[row, 6] = global.GetComponent<scriptMonsters>().IndexToLore(i);
                    showEncyclopediaInfo[row, 7] = generated[12];
                    for (int f = 0; f < 6; f++)
                    {
                        // Only forms with a positive count get a sprite; the other cells stay
                        // null.
                        if (grid[i * 6 + f] > 0)
                        {
                            showEncyclopediaSprites[row, f] = global.GetComponent<scriptMonsters>().SpriteIDToSprite(spriteId + variants[f]).texture;
                        }
                    }
                    // A palette id of -1 leaves this row's palette null.
                    if (int.Parse(generated[11]) != -1)
                    {
                        showEncyclopediaPal[row] = global.GetComponent<scriptMonsters>().IndexToPalette(int.Parse(generated[11]));
                    }
                    row++;
                }
            }
            string[] notebookIds = global.GetComponent<scriptNotebook>().GetSpriteList();
            // Notebook rows go into the rows after the species, using the row counter left by the
            // loop above.
            for (int i = 0; i < notebookNameList.Length; i++)
            {
                showEncyclopediaInfo[row, 0] = notebookNameList[i];
                showEncyclopediaInfo[row, 1] = "#" + notebookIds[i];
                showEncyclopediaInfo[row, 6] = notebookLoreList[i];
                showEncyclopediaInfo[row, 7] = notebookIds[i];
                showEncyclopediaSprites[row, 0] = notebookSpriteList[i].texture;
                showEncyclopediaPal[row] = notebookPalList[i];
                row++;
            }
            menuCount = 0;
            subMenuCount = 0;
            showEncyclopediaPagination = 0;
            showEncyclopediaLongText = string.Empty;
            // The first page of row 0's lore is shown at once. The check skips this when the lone
            // empty row has no lore.
            if (showEncyclopediaInfo[0, 6] != null)
            {
                showEncyclopediaLongText = showEncyclopediaInfo[0, 6].Split(new string[] { "|" }, System.StringSplitOptions.None)[0];
            }
            menuDelayCount = 0.3f;
        }
    }

    /// <summary>
    /// Runs the special entries found in a text. The first character picks the action, and any
    /// other first character does nothing. Empty and null entries are skipped. The number after the
    /// letter must parse as an integer or int.Parse throws.
    /// </summary>
    private void RunTextActions(string[] mA)
    {
        for (int i = 0; i < mA.Length; i++)
        {
            if (mA[i] != string.Empty && mA[i] != null)
            {
                Debug.Log("Special symbol identified!" + mA[i]);
                switch (mA[i][0].ToString())
                {
                    // "M" uses every character after the letter as a species number and adds a
                    // level-20 monster to the party.
                    case "M"://give monster
                        Debug.Log("Granting monster:" + int.Parse(mA[i].Substring(1, mA[i].Length - 1)));
                        GetComponent<scriptMonsters>().AddMonster(global.GetComponent<scriptMonsters>().GenerateEnemy(int.Parse(mA[i].Substring(1, mA[i].Length - 1)), 20, string.Empty),true);
                        break;
                    // "E" gives a level-1 egg of the species that follows.
                    case "E"://give egg
                        Debug.Log("Granting egg:" + int.Parse(mA[i].Substring(1, mA[i].Length - 1)));
                        GetComponent<scriptMonsters>().AddEgg(global.GetComponent<scriptMonsters>().GenerateEnemy(int.Parse(mA[i].Substring(1, mA[i].Length - 1)), 1, string.Empty));
                        break;
                    // "G" and "F" drop both the letter and the last character. For a
                    // four-character entry only characters 1 and 2 are used.
                    case "G"://give item
                        Debug.Log("Granting item:" + int.Parse(mA[i].Substring(1, mA[i].Length - 2)));
                        GetComponent<scriptInventory>().GiveItem(int.Parse(mA[i].Substring(1, mA[i].Length - 2)), 1);
                        break;
                    // The flag name is set to true; a flag that is already set stays true.
                    case "F"://set flag
                        Debug.Log("Setting flag:" + mA[i].Substring(1, mA[i].Length - 2));
                        GetComponent<scriptEventBools>().SetValue(mA[i].Substring(1, mA[i].Length - 2) + "", true);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Spawns the screen effect prefab at index id at the target NPC's position, so targetNPC must
    /// be set and id must be in range.
    /// </summary>
    private void ScreenEffect(int id)
    {
        Instantiate(screenEffects[id], targetNPC.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Starts a preset battle: "1" gives two enemies and "2" gives three. Any other value leaves
    /// zero enemies and an empty intro.
    /// </summary>
    public void DebugBattle(string t)
    {
        int enemyAmount = 0;
        int[] enemyDexIds = new int[1];
        int[] enemyLevels = new int[1];
        string[] enemyMoves = new string[1] { string.Empty };
        string tamerIntro = string.Empty;

        switch (t)
        {
            case "1":
                enemyAmount = 2;
                // C# has no octal literals, so 037 is the decimal 37 and 004 is 4.
                enemyDexIds = new int[2] { 037, 004 };
                enemyLevels = new int[2] { 20, 15 };
                // Each move string is four 3-character attack ids.
                enemyMoves = new string[2] { "012013014015", "012013014015" };
                tamerIntro = tamerMessage[0];
                break;
            case "2":
                enemyAmount = 3;
                enemyDexIds = new int[3] { 019, 040, 028 };
                enemyLevels = new int[3] { 20, 22, 20 };
                enemyMoves = new string[3] { "012013014015", "012013014015", "012013014015" };
                tamerIntro = tamerMessage[1];
                break;
        }


        // Twenty-six columns per enemy, so GenerateEnemy is expected to return at most 26 fields.
        string[,] enemyParty = new string[enemyAmount, 26];

        for (int i = 0; i < enemyAmount; i++)
        {
            string[] tempString = global.GetComponent<scriptMonsters>().GenerateEnemy(enemyDexIds[i], enemyLevels[i],string.Empty);
            for (int j = 0; j < tempString.Length; j++)
            {
                enemyParty[i, j] = tempString[j];
            }
            // Column 9 is overwritten with the preset moves after the generated data is copied.
            enemyParty[i, 9] = enemyMoves[i];
        }
        player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(enemyParty);
        player.GetComponent<scriptOWPlayer>().SetBattleIntro(tamerIntro);
        // The battle transition spawns two units below the player.
        GameObject battleLoader = Instantiate(battleScreen, new Vector2(player.transform.position.x, player.transform.position.y-2f), Quaternion.identity);
        // Preset battles cannot be tamed or fled.
        battleLoader.GetComponent<scriptBattleTransition>().canTame = false;
        battleLoader.GetComponent<scriptBattleTransition>().canFlee = false;
        battleLoader.GetComponent<scriptBattleTransition>().tamerMsg = tamerIntro;
    }

    public string CapitalizeFirstLetter(string s)
    {
        // A single character is just upper-cased. Longer strings keep everything after the first
        // character unchanged. An empty string fails at Remove(1), so callers must pass at least
        // one character.
        if (s.Length == 1) return s.ToUpper();
        return s.Remove(1).ToUpper() + s.Substring(1);
    }

    /// <summary>
    /// Sets up the one shared monsterInfoMat and returns it, so every caller gets the same instance
    /// and the last settings win.
    /// </summary>
    public Material ToGUIMaterial(Texture2D p, int outli)
    {
        monsterInfoMat.SetInt("_Outline", outli);
        if (p == null) {
            // With no palette the tint cycles hue. PingPong over length 1 rises and falls across
            // two time units, so at speed 0.18 one full cycle takes about 11.1 seconds.
            monsterInfoMat.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * 0.18f, 1), 1, 1)));
        } else {
            // With a palette the tint is reset to white so the palette colours show unchanged.
            monsterInfoMat.SetTexture("_Palette", p);
            monsterInfoMat.SetColor("_Color", Color.white);
        }
        return monsterInfoMat;
    }

    public void UseItem(int itemId)
    {
        // The item's type picks the behaviour; types not listed here do nothing.
        switch (global.GetComponent<scriptInventory>().IndexToType(itemId))
        {
            case "free":
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // Both free and field items fade and open the party picker carrying the item id;
                // the effect itself is applied later when a monster is chosen.
                TogglePartySelect(false,false,itemId);
                break;
            case "field":
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                TogglePartySelect(false,false,itemId);
                break;
            case "wander":
                // Only item 9 is handled among wander items; other wander ids do nothing.
                if (itemId == 9) {
                    // Camping needs encounters to be enabled and the world loader on layer 0.
                    if (player.GetComponent<scriptOWPlayer>().canEncounter && GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().layer == 0) {
                        player.GetComponent<scriptOWPlayer>().Halt();
                        global.GetComponent<scriptScreenEffects>().FadeToBlack();
                        campScene.GetComponent<scriptCampFireScene>().Setup();
                        // One item is used up only when the camp actually starts.
                        GetComponent<scriptInventory>().ConsumeItem(itemId, 1);
                    } else {
                        showInventory = false;
                        // Otherwise the pack closes and a refusal message shows; no item is used.
                        ShowMessage(GetComponent<scriptNPCData>().KeyToText("?000982"),true,string.Empty,false);
                    }
                }
                    break;
        }
    }

    /// <summary>
    /// Applies item id to the monster in party slot partySelect, then refreshes the party data. It
    /// needs at least one item in the pack, a finished message and the input delay passed. The item
    /// is used up before the effect is chosen, whichever case runs.
    /// </summary>
    public void ApplyItemEffect(int id,int partySelect)
    {
        int tempID = -1;
        int tempPow = -1;
        if (GetComponent<scriptInventory>().GetPackQuantity(id) > 0 && MessageComplete() && menuDelayCount < 0)
        {

            GetComponent<scriptInventory>().ConsumeItem(id,1);
            Debug.Log("APPLYING ITEM EFFECT:" + id);
            switch (id)
            {
                //EFFECT: HEAL X HP
                case 1:
                                    global.GetComponent<scriptJukebox>().PlaySFX("sfxHeal");
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    // Current HP plus the item's power, capped at max HP. For example current 30
                    // plus power 50 is 80, capped to a max of 60.
                    tempPow = Mathf.FloorToInt(GetComponent<scriptMonsters>().InstanceToCurrentHP(tempID) + GetComponent<scriptInventory>().IndexToPower(id));
                    if (tempPow > GetComponent<scriptMonsters>().InstanceToHP(tempID)) {
                        tempPow = GetComponent<scriptMonsters>().InstanceToHP(tempID);
                    }
                    GetComponent<scriptMonsters>().InstanceSetCurrentHP(tempID, tempPow);
                    break;
                case 2:
                                    global.GetComponent<scriptJukebox>().PlaySFX("sfxHeal");
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptMonsters>().InstanceToCurrentHP(tempID) + GetComponent<scriptInventory>().IndexToPower(id));
                    if (tempPow > GetComponent<scriptMonsters>().InstanceToHP(tempID)) {
                        tempPow = GetComponent<scriptMonsters>().InstanceToHP(tempID);
                    }
                    GetComponent<scriptMonsters>().InstanceSetCurrentHP(tempID, tempPow);
                    break;
                //EFFECT: UPGRADE X AMT
                case 3:
                    // Transformation rows come in threes: item power, then a species entry matched
                    // against list for the instance. The third field is not read here.
                    string[] preTrans = global.GetComponent<scriptMonsters>().GetTransformations();
                    for (int i = 0; i < preTrans.Length / 3; i++)
                    {
                        tempID = GetComponent<scriptMonsters>().party[partySelect];
                        if (global.GetComponent<scriptMonsters>().list[tempID] == preTrans[(i * 3) + 1])
                        {
                            // The row only applies when the item's power, as text, equals the
                            // row's first field.
                            if (preTrans[i * 3] == GetComponent<scriptInventory>().IndexToPower(id) + "")
                            {
                                showPartyMonsterSelect = false;
                                showInventory = false;
                                transformArena.GetComponent<scriptTransformArena>().SetLive(true);
                                // Each matching row closes the picker and pack and starts the
                                // transform arena with the row index.
                                transformArena.GetComponent<scriptTransformArena>().Setup(tempID, i, true);
                            }
                        }
                    }
                    break;
                case 4:
                    preTrans = global.GetComponent<scriptMonsters>().GetTransformations();
                    for (int i = 0; i < preTrans.Length / 3; i++)
                    {
                        tempID = GetComponent<scriptMonsters>().party[partySelect];
                        if (global.GetComponent<scriptMonsters>().list[tempID] == preTrans[(i * 3) + 1])
                        {
                            if (preTrans[i * 3] == GetComponent<scriptInventory>().IndexToPower(id) + "")
                            {
                                showPartyMonsterSelect = false;
                                showInventory = false;
                                transformArena.GetComponent<scriptTransformArena>().SetLive(true);
                                transformArena.GetComponent<scriptTransformArena>().Setup(tempID, i, true);
                            }
                        }
                    }
                    break;
                //DOWNGRADE X AMT
                case 7:
                    preTrans = global.GetComponent<scriptMonsters>().GetTransformations();
                    for (int i = 0; i < preTrans.Length / 3; i++)
                    {
                        tempID = GetComponent<scriptMonsters>().party[partySelect];
                        if (global.GetComponent<scriptMonsters>().list[tempID] == preTrans[(i * 3) + 1])
                        {
                            if (preTrans[i * 3] == GetComponent<scriptInventory>().IndexToPower(id) + "")

                            {
                                showPartyMonsterSelect = false;
                                showInventory = false;
                                transformArena.GetComponent<scriptTransformArena>().SetLive(true);
                                transformArena.GetComponent<scriptTransformArena>().Setup(tempID, i, true);
                            }
                        }
                    }
                    break;
                //HONE SHARPNESS
                case 13:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    // Power is floored to a whole number before it is added to the stat.
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    GetComponent<scriptMonsters>().InstanceSetAtk(tempID, GetComponent<scriptMonsters>().InstanceToAtk(tempID) + tempPow);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"),false,string.Empty,false);
                    break;
                //BOLSTER
                case 14:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    GetComponent<scriptMonsters>().InstanceSetDef(tempID, GetComponent<scriptMonsters>().InstanceToDef(tempID) + tempPow);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
                //LOAD SOUL
                case 15:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    GetComponent<scriptMonsters>().InstanceSetMag(tempID, GetComponent<scriptMonsters>().InstanceToMag(tempID) + tempPow);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
                //TUNE FREQUENCY
                case 16:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    GetComponent<scriptMonsters>().InstanceSetRes(tempID, GetComponent<scriptMonsters>().InstanceToRes(tempID) + tempPow);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
                //HONE SPEED
                case 17:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    GetComponent<scriptMonsters>().InstanceSetSpd(tempID, GetComponent<scriptMonsters>().InstanceToSpeed(tempID) + tempPow);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
                //ANALYZE BODY
                case 18:
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    // Max HP grows by 5% per power point. Power 4 gives a 1.2 multiplier.
                    float locHpMult = 1 + (0.05f * tempPow);
                    Debug.Log("increasing HP by POW:" + tempPow + " total:" + locHpMult);
                    float hpPerc = (float)GetComponent<scriptMonsters>().InstanceToCurrentHP(tempID) / GetComponent<scriptMonsters>().InstanceToHP(tempID);
                    // The ratio is capped at 1 so a monster above max HP is not raised past the
                    // new max.
                    if (hpPerc > 1) {
                        hpPerc = 1;
                    }
                    Debug.Log("Cur HP Perc:" + hpPerc);
                    int newHP = Mathf.FloorToInt(((float)GetComponent<scriptMonsters>().InstanceToHP(tempID) * locHpMult));
                    GetComponent<scriptMonsters>().InstanceSetHP(tempID, newHP);
                    // Current HP keeps the same share of the new max. With max 50 and current 25,
                    // the new max is 60 and the new current is 30.
                    GetComponent<scriptMonsters>().InstanceSetCurrentHP(tempID, Mathf.FloorToInt(newHP * hpPerc));
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
                //MASS HEAL
                case 26:
                    global.GetComponent<scriptJukebox>().PlaySFX("sfxTeamHeal");
                    int[] tPart = global.GetComponent<scriptMonsters>().party;
                    for (int i = 0; i < tPart.Length; i++)
                    {
                        // Every party member is set to full HP, whichever slot was picked.
                        global.GetComponent<scriptMonsters>().InstanceSetCurrentHP(tPart[i], global.GetComponent<scriptMonsters>().InstanceToHP(tPart[i]));
                    }
                    break;
                //EFFECT: CHRYSALIS, USING TRANSFORMATION ARENA
                case 27:
                    preTrans = global.GetComponent<scriptMonsters>().GetTransformations();
                    for (int i = 0; i < preTrans.Length / 3; i++)
                    {
                        tempID = GetComponent<scriptMonsters>().party[partySelect];
                        if (global.GetComponent<scriptMonsters>().list[tempID] == preTrans[(i * 3) + 1])
                        {
                            if (preTrans[i * 3] == GetComponent<scriptInventory>().IndexToPower(id) + "")
                            {
                                showPartyMonsterSelect = false;
                                showInventory = false;
                                transformArena.GetComponent<scriptTransformArena>().SetLive(true);
                                transformArena.GetComponent<scriptTransformArena>().Setup(tempID, i, true);
                            }
                        }
                    }
                    break;
                default:
                    // Any other item teaches the move whose id is its power.
                    tempID = GetComponent<scriptMonsters>().party[partySelect];
                    tempPow = Mathf.FloorToInt(GetComponent<scriptInventory>().IndexToPower(id));
                    //ADD MOVE TO BACK OF LEARNSET 000-X-
                    string learnToAdd = tempPow.ToString("000") + "-0-";
                    string locLearnset = global.GetComponent<scriptMonsters>().InstanceToLearnset(tempID);
                    GetComponent<scriptMonsters>().InstanceSetLearnset(tempID,learnToAdd + locLearnset);
                    //ADD MOVE TO MOVESET
                    string curMoveset = global.GetComponent<scriptMonsters>().InstanceToMoveset(tempID);
                    // Under 18 characters means fewer than six 3-character moves, so the move is
                    // only appended when there is room. The learnset entry is added either way.
                    if (curMoveset.Length < 18) {
                        curMoveset = curMoveset + (tempPow.ToString("000"));
                    }
                    GetComponent<scriptMonsters>().InstanceSetMoveset(tempID,curMoveset);
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?001100"), false, string.Empty, false);
                    break;
            }
            // Party data is rebuilt after every applied item so the party screens show the
            // changes.
            GetPartyInfo();
        }
    }

    /// <summary>
    /// Picks which button sprite set text boxes use. Only on pc is the id changed from 0: 1 with no
    /// joystick, and 2 to 5 for the recognised joystick hardware types. An unknown joystick stays
    /// at 0.
    /// </summary>
    private void SetProperTextButtons()
    {
        controllerId = 0;//KEYBOARD / DEFAULT
        switch (GetComponent<scriptPlatform>().GetPlatform())
        {
            case "pc":
                if (ReInput.controllers.joystickCount == 0) {
                    controllerId = 1;//MOUSE & KEYBOARD
                } else {
                    // Only the first controller of player 0 is checked.
                    Player pl = (Player)ReInput.players.GetPlayer(0);
                    var joyControl = pl.controllers.GetController(ControllerType.Joystick, 0);
                    if (joyControl != null) {
                        // The hardware type GUID string is matched exactly against the known ones.
                        switch (((Joystick)joyControl).hardwareTypeGuid.ToString())
                        {
                            case "71dfe6c8-9e81-428f-a58e-c7e664b7fbed": controllerId = 2; break;//DS4
                            case "cd9718bf-a87a-44bc-8716-60a0def28a9f": controllerId = 3; break;//PS4
                            case "d74a350e-fe8b-4e9e-bbcd-efff16d34115": controllerId = 4; break;//XBONE
                            case "19002688-7406-4f4a-8340-8d25335406c8": controllerId = 5; break;//XBONE
                        }
                    }
                }
                break;
        }

        // controllerId indexes buttonProfileSet directly, so that array needs at least six
        // entries.
        textBox.GetComponent<TextMeshPro>().spriteAsset = buttonProfileSet[controllerId];

    }
    

    void FixedUpdate()
    {
        // Play time counts up each physics step.
        playTime += Time.fixedDeltaTime;
        playTimeJustify -= Time.fixedDeltaTime;
        // Every five seconds playTime is floored, which drops the fraction built up since the last
        // whole second. For example 12.98 becomes 12.
        if (playTimeJustify < 0) {
            playTime = Mathf.Floor(playTime);
            playTimeJustify = 5;
        }
    }
}
