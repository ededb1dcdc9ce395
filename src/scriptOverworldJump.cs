/*
 * Holds a jump point's destination, layer, facing direction and live flag, and exposes them
 * through getters and SetLive for other code to read.
 */
using UnityEngine;

public class scriptOverworldJump : MonoBehaviour {

	public Vector3 destination;

	private GameObject global;

	private GameObject player;

	public int layer;

	public int playerDir;

 	private int timer;

	public bool live = true;	 

	void Start () {
		global = GameObject.FindGameObjectWithTag("Global");
		player = GameObject.FindGameObjectWithTag("Player");

	}

	public int GetLayer(){
		return layer;
	}

	public Vector3 GetDestination(){
		return destination;
	}

	public bool IsLive(){
		return live;
	}

	public void SetLive(bool t){
		live = t;
	}

}
