/*
 * A door shows its second sprite while a Player or NPC collider is inside its trigger and returns
 * to main when it leaves. SetLive shows or hides the door with every box collider on it.
 */
using UnityEngine;

public class scriptDoor : classObject {
	public Sprite main;
	public Sprite second;
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC") {
			GetComponent<SpriteRenderer>().sprite = second;
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC") {
			GetComponent<SpriteRenderer>().sprite = main;
		}
	}
	public void SetOpen(){
		GetComponent<SpriteRenderer>().sprite = second;
	}

	public override void SetLive(bool t){
		live = t;
		if(GetComponent<SpriteRenderer>() != null){
			GetComponent<SpriteRenderer>().enabled = t;	
		}		
		// Every box collider on the object is switched, trigger included, so a hidden door neither
		// blocks nor opens.
		BoxCollider2D[] list = GetComponents<BoxCollider2D>();
		foreach(BoxCollider2D l in list){
			l.enabled = t;
		}
		// Toggling always resets the door to its closed sprite.
		GetComponent<SpriteRenderer>().sprite = main;
	}
}
