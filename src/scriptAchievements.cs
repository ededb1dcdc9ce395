/*
 * Stores achievement values in an array parallel to achievementNames, read and written by name;
 * the whole value array can also be exported and replaced.
 */
using UnityEngine;

public class scriptAchievements : MonoBehaviour
{
	public string[] achievementNames;
	public string[] achievementDescriptions;
	public int[] achieveValues;

	public int[] GetAchievementExtract()
	{
		return achieveValues;
	}

	public void SetAchievementExtract(int[] aV)
	{
		achieveValues = aV;
	}

	public int CheckAchievement(string n)
	{
		// Every entry is scanned, so with duplicate names the last match wins; an unknown name
		// returns -1.
		int value = -1;
		for(int i = 0; i < achievementNames.Length; i++)
		{
			if(achievementNames[i] == n)
			{
				value = achieveValues[i];
			}
		}
		return value;
	}

	public void SetAchievement(string n, int v)
	{
		for(int i = 0; i < achievementNames.Length; i++)
		{
			if(achievementNames[i] == n)
			{
				achieveValues[i] = v;
			}
		}
	}
}
