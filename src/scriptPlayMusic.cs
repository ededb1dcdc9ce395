using UnityEngine;

public class scriptPlayMusic : MonoBehaviour {
	//play the music in Jukebox when triggered
	public string toPlay;
	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer>().enabled = false;	
	}
	
	public void Play()
	{
		// Needs an object tagged "Global" with a scriptJukebox, or this throws.
		GameObject globalObj = GameObject.FindGameObjectWithTag("Global");
		globalObj.GetComponent<scriptJukebox>().Play(toPlay);
	}
}
