/*
 * An NPC variant whose Whip fills the four animation slots with whipping frames and sets a
 * whipping state that CustomUpdate clears after one second.
 */
using UnityEngine;


public class scriptNPCClassBeth : scriptNPCClass {

	public Sprite[] running;

	public Sprite[] whippingSprites;

	public Sprite[] slashingSprites;

	private float whipCount;

	private bool whipping;

	public void Whip(){

		animBuffer[0] = whippingSprites[0];
		animBuffer[1] = whippingSprites[1];
		animBuffer[2] = whippingSprites[2];
		animBuffer[3] = whippingSprites[3];

		whipping = true;

		whipCount = 1f;
	}

	public override void CustomUpdate(){
		if (whipping){
			whipCount -= Time.deltaTime;

			if(whipCount < 0f){
				whipping = false;
			}
		}
	}
}
