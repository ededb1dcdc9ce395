/*
 * Holds one tamer's connection id, name, party, sprite, palette and slogan; Fill sets all of them
 * in one call and the getters read them back.
 */
using UnityEngine;

public class Tamer : MonoBehaviour {
	private int connectionID;
	private string pName;
	private Monster[] party;
	private int spriteID;
	private int paletteID;
	private string slogan = "Looking For Love!";

	public void Fill(int cId, string n, Monster[] p, int spr, int pal, string s){
		connectionID = cId;
		pName = n;
		party = p;
		spriteID = spr;
		paletteID = pal;
		slogan = s;
	}

	public void SetConnectionID(int id){ connectionID = id; }
	public int GetConnectionID(){ return connectionID; }
	public string GetName(){ return pName; }
	public string GetSlogan(){ return slogan; }
	public int GetSpriteID(){ return spriteID; }
	public int GetPaletteID(){ return paletteID; }

	/// <summary>
	/// Averages Monster.GetWeight over the party, so weights 2, 4 and 9 give 15 / 3 = 5; an empty
	/// party gives 0 / 0, which is NaN for float.
	/// </summary>
	public float GetWeight()
	{
		float w = 0f;
		int c = 0;
		for(int i = 0; i < party.Length; i++)
		{
			w += party[i].GetWeight();
			c += 1;
		}
		return (w/c);
	}
}
