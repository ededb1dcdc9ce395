using UnityEngine;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Reads NPC data from an XML asset and dialogue text from a semicolon-separated CSV asset.
/// InitializeData must run before the XML lookups.
/// </summary>
public class scriptNPCData : MonoBehaviour {

    //Hold NPC data
    public TextAsset xmlNPCFile;

	//Hold npc dialogue keywords
	public TextAsset npcDialogueCSV;

    private XDocument xmlNPC;

    public void InitializeData()
    {
        //Create new XDocument that loads XML file containing data about NPCs in the level
        xmlNPC = XDocument.Parse(xmlNPCFile.text);
    }

    public string NameToDefaultText(int n)
    {
        string TextString = string.Empty;

        //Grab data from the given NPC
        TextString = gameObject.GetComponent<scriptUtility>().XMLGrabElementString(xmlNPC, "npcs/npc/text", n);

        return TextString;
    }

	public string KeyToText(string key)
	{
        string TextString = null;

		string[] lines = npcDialogueCSV.text.Split(new string[]{"\n"}, System.StringSplitOptions.None);
        
		for(int i = 0; i < lines.Length; i++)
		{
            // Lines of 7 characters or fewer are skipped, so a key shorter than 7 characters can
            // never match.
            if (lines[i] != null && lines[i].Length > 7)
            {
				// Only the first 7 characters are compared; the text is the part after the first
				// ';', and null is returned when no line matches.
				if (lines[i].Substring(0, 7) == key)
            	{
            	    string[] temp = lines[i].Split(new string[]{";"}, System.StringSplitOptions.None);
            	    TextString = temp[1];
            	    // Pushing the index past the end stops the search at the first matching line.
            	    i = lines.Length;
                }
            }
		}

		return TextString;
	}

    public string[] NameToFlagArray(int n)
    {
        string[] FlagData = null;

        //Grab data from the given NPC
        FlagData = gameObject.GetComponent<scriptUtility>().XMLGrabSet(xmlNPC, "npcs/npc/dia/flag0", n, 2);

        return FlagData;
    }

    public string[] NameToTextArray(int n)
    {
        string[] TextData = null;

        //Grab data from the given NPC
        TextData = gameObject.GetComponent<scriptUtility>().XMLGrabSet(xmlNPC, "npcs/npc/dia/text0", n, 2);

        return TextData;
    }

}
