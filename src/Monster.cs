/*
 * Holds a monster as pipe-separated fields that split and rejoin unchanged; Fill must run before
 * the other methods.
 */
using UnityEngine;

public class Monster : MonoBehaviour {
	string[] values;

	public void Fill(string v){
		values = v.Split (new string[] {"|"}, System.StringSplitOptions.None);
	}

	public string Serialize(){
		return string.Join ("|", values);
	}

	public float GetWeight(){
		float returning = 0;
		int i = 0;
		// Averages fields 2 to 7: values 1 to 6 give 21 / 6 = 3.5.
		for (int j = 2; j < 8; j++) {
			returning += float.Parse (values [j]);
			i++;
		}
		return returning / i;
	}
}
