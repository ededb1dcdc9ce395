using UnityEngine;

/// <summary>
/// Marker read by the spawn controller for intensity and province. It is hidden at start.
/// </summary>
public class scriptOWSpawn : MonoBehaviour {
	public int intensity;
	public string province;

	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer>().enabled = false;
	}

}
