using UnityEngine;

//Based on a random number, pick a tamer NPC for the overworld

public class scriptWanderingTamer : MonoBehaviour
{
    public int tamerID = 0;

    //0 sleet
    //1 terra
    //2 Dr. Riley
    //3 silver
    public Sprite[] tamerImg;

    public GameObject npcTamer;
    public GameObject npcMonster;

    public void Generate()
    {
        // The int Range leaves out its max, so tamerID is 0 to 3, one for each tamerImg entry.
        tamerID = Random.Range(0, 4);        
    }

	// Update is called once per frame
	void Update ()
    {
		
	}
}
