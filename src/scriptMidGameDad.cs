/*
 * Makes an NPC act as a rest point. Once the player has finished talking to it on layer 0, the
 * screen fades to black. About 3 seconds later the player is moved to a fixed position on layer
 * -1, the team is healed, item 0 is topped up and the screen fades back in.
 */
using UnityEngine;

public class scriptMidGameDad : MonoBehaviour{

	public GameObject replacement;

	private GameObject global;

	private GameObject player;

	private GameObject worldLoader;


	public GameObject homeEventToDestroy;

	public Sprite[] animations;

	private bool playerTouch;

	private bool primigonGot;

	private bool spawnedReplacement;

	public string[] dialogue;
	private float timer;

	private bool done;

	private bool proneToSleep;

	private bool  messageDone = true;

	void Start(){
		global = GameObject.FindGameObjectWithTag("Global");
		player = GameObject.FindGameObjectWithTag("Player");

		worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
		timer = 0.3f;

	}

	public void FaceDirection(int d){
		switch(d){
			case 0: 
			GetComponent<SpriteRenderer>().sprite = animations[15];
			break;

			case 1: 
			GetComponent<SpriteRenderer>().sprite = animations[5];
			break;

			case 2: 
			GetComponent<SpriteRenderer>().sprite = animations[0];
			break;
			
			case 3: 
			GetComponent<SpriteRenderer>().sprite = animations[10];
			break;
		}
	}

	void Update(){

		timer -= 1f * Time.deltaTime;

		// Reads and then clears the NPC component's touch and speech flags, so each finished
		// conversation starts the sequence once.
		if(GetComponent<scriptNPC>().doneSpeaking == true && GetComponent<scriptNPC>().playerTouch == true && proneToSleep == false){
			proneToSleep = true;
			timer = 3f;
			GetComponent<scriptNPC>().playerTouch = false;
			GetComponent<scriptNPC>().doneSpeaking = false;

		}

		// Only on world layer 0; SetMessageIncomplete stops this from firing again on the next
		// frame.
		if(global.GetComponent<scriptUIHandler>().MessageComplete() == true && proneToSleep == true && worldLoader.GetComponent<scriptWorldLoader>().layer == 0){
			global.GetComponent<scriptUIHandler>().SetMessageIncomplete();
			messageDone = true;

			global.GetComponent<scriptScreenEffects>().FadeToBlack();
		}

		if(proneToSleep == true && timer < 0f){
			
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(39.5f,40.5f,0f));		
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1,false);

			global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);

			global.GetComponent<scriptMonsters>().HealTeam();
			// Top-up rule: with 2 of item 0 the player gets 5 more (7); with 3 or more, nothing.
			if(global.GetComponent<scriptInventory>().GetPackQuantity(0) < 3){
				global.GetComponent<scriptInventory>().GiveItem(0,5);
			}

			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			player.GetComponent<scriptOWPlayer>().Free();

			proneToSleep = false;
		}

	}
}
