/*
 * Stores game flags as two parallel arrays, where flags[i] holds the value for flagNames[i], and
 * lets other components read and write them by name. Once initialized is true, it also maps the
 * system clock's hour to a time-of-day label. It pushes that label to the main camera's
 * scriptCamFollowPlayer whenever the hour changes.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class scriptEventBools: MonoBehaviour
{
    public TextAsset xmlFlagFile;

    public string[] flagNames;
    public bool[] flags;

    private String timeOfDay = "day";
    private int lastTime = 0;

    public bool initialized = false;
	private void Load()
    {
        
    }

    private void FixedUpdate()
    {
        if (initialized)
        {
            // Hours 6 to 19 give "day", 0 to 4 and 21 to 23 give "night", 20 gives "sunset" and 5
            // gives "sunRise"; e.g. 14:30 reads hour 14 and yields "day".
            int currHour = DateTime.Now.Hour;
            if (lastTime != currHour)
            {
                if (currHour > 5 && currHour < 20)
                {
                    timeOfDay = "day";
                }
                if (currHour < 5 || currHour > 20)
                {
                    timeOfDay = "night";
                }
                if (currHour == 20)
                {
                    timeOfDay = "sunset";
                }

                if (currHour == 5)
                {
                    timeOfDay = "sunRise";
                }


                // A missing camera or component is skipped, but lastTime still advances, so the
                // label is not sent again until the next hour change.
                GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
                if (cam != null)
                {
                    if (cam.GetComponent<scriptCamFollowPlayer>() != null)
                    {
                        cam.GetComponent<scriptCamFollowPlayer>().SetTime(timeOfDay);
                    }
                }

                lastTime = currHour;
            }
        }
    }
	public bool GetValue(string fN)
    {
        bool flag = false;
        int pointer = -1;
        if (flagNames!= null && flagNames.Length > 0)
        {
           
            // The scan does not stop at a match, so with duplicate names the last one wins; an
            // unknown name, or null or empty flagNames, returns false.
            for (int i = 0; i < flagNames.Length; i++)
            {
                if (flagNames[i] == fN)
                {
                    pointer = i;
                }
            }
            if (pointer != -1)
            {
                flag = flags[pointer];
            }
        }
        return flag;
    }
    public void SetValue(string fN, bool b)
    {
        // Every entry with a matching name is set; an unknown name changes nothing.
        for (int i = 0; i < flagNames.Length; i++)
        {
            if (flagNames[i] == fN)
            {
                flags[i] = b;
            }
        }
    }
}
