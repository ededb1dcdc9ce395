/*
 * An NPC variant that plays four-frame animations by cycling animBuffer in FixedUpdate, with
 * SetAnim filling the buffer from sprite arrays chosen by name. Run sets a destination a given
 * number of squares along one axis. Update moves toward it and picks a facing animation on
 * arrival. Whip and Slash swap in their own frames, and CustomUpdate counts down the whip's
 * one-second state.
 */
using UnityEngine;


public class scriptNPCClassBant : scriptNPCClass {

	public Sprite[] running;

	public Sprite[] slashingSprite;

	public Sprite whippedSprite;

	private bool whipped;

	private float whipCount;

	private float slashCount;

	private bool slashing;

	/// <summary>
	/// All four slots show the same sprite, so the NPC holds one pose; whipped clears after 1
	/// second, but the buffer keeps the whipped frames until SetAnim replaces them.
	/// </summary>
	public void Whip(){

		animBuffer[0] = whippedSprite;
		animBuffer[1] = whippedSprite;
		animBuffer[2] = whippedSprite;
		animBuffer[3] = whippedSprite;

		whipped = true;

		whipCount = 1f;
	}

	/// <summary>
	/// Fills the buffer with the four slashing frames and stores l as slashCount.
	/// </summary>
	public void Slash(string dir, float l){
		animBuffer[0] = slashingSprite[0];
		animBuffer[1] = slashingSprite[1];
		animBuffer[2] = slashingSprite[2];		
		animBuffer[3] = slashingSprite[3];

		slashing = true;
		slashCount = l;
	}

	/// <summary>
	/// Names that match no branch leave the buffer unchanged. Walk frames come from animations 1–4
	/// (down), 6–9 (right), 11–14 (left) and 16–19 (up); single facing frames are 0, 5, 10 and 15.
	/// </summary>
	public override void SetAnim(string v){
		if (v == "walkRight"){
			animBuffer[0] = animations[6];
			animBuffer[1] = animations[7];
			animBuffer[2] = animations[8];		
			animBuffer[3] = animations[9];
		}
		if (v == "walkLeft"){
			animBuffer[0] = animations[11];
			animBuffer[1] = animations[12];
			animBuffer[2] = animations[13];		
			animBuffer[3] = animations[14];			
		}
		if (v == "walkUp"){
			animBuffer[0] = animations[16];
			animBuffer[1] = animations[17];
			animBuffer[2] = animations[18];		
			animBuffer[3] = animations[19];
		}
		if (v == "walkDown"){
			animBuffer[0] = animations[1];
			animBuffer[1] = animations[2];
			animBuffer[2] = animations[3];		
			animBuffer[3] = animations[4];			
		}
		if (v == "runRight"){
			animBuffer[0] = running[0];
			animBuffer[1] = running[1];
			animBuffer[2] = running[2];		
			animBuffer[3] = running[3];
		}

		//FACE
		if (v == "faceRight"){
			animBuffer[0] = animations[5];
			animBuffer[1] = animations[5];
			animBuffer[2] = animations[5];		
			animBuffer[3] = animations[5];						
		}
		if (v == "faceLeft"){
			animBuffer[0] = animations[10];
			animBuffer[1] = animations[10];
			animBuffer[2] = animations[10];		
			animBuffer[3] = animations[10];						
		}
		if (v == "faceUp"){
			animBuffer[0] = animations[15];
			animBuffer[1] = animations[15];
			animBuffer[2] = animations[15];		
			animBuffer[3] = animations[15];						
		}
		if (v == "faceDown"){
			animBuffer[0] = animations[0];
			animBuffer[1] = animations[0];
			animBuffer[2] = animations[0];		
			animBuffer[3] = animations[0];			
		}
		// The buffer becomes a copy of the aux array, so later per-slot writes by the other
		// animations leave the aux frames as they are.
		if (v == "Aux1" ){
			animBuffer = (Sprite[])aux1.Clone();
			GetComponent<SpriteRenderer>().sprite = aux1[0];
		}
		if (v == "Aux2"){
			animBuffer = (Sprite[])aux2.Clone();
			GetComponent<SpriteRenderer>().sprite = aux2[0];

		}
		if (v == "Aux3"){
			animBuffer = (Sprite[])aux3.Clone();
			GetComponent<SpriteRenderer>().sprite = aux3[0];

		}
		if (v == "Aux4"){
			animBuffer = (Sprite[])aux4.Clone();
			GetComponent<SpriteRenderer>().sprite = aux4[0];

		}
		if (v == "Aux5"){
			animBuffer = (Sprite[])aux5.Clone();
			GetComponent<SpriteRenderer>().sprite = aux5[0];

		}
		if (v == "Aux6"){
			animBuffer = (Sprite[])aux6.Clone();
			GetComponent<SpriteRenderer>().sprite = aux6[0];

		}
		if (v == "float"){
			// Freezes the frame currently shown by putting it in all four slots.
			animBuffer[0] = GetComponent<SpriteRenderer>().sprite;
			animBuffer[1] = GetComponent<SpriteRenderer>().sprite;
			animBuffer[2] = GetComponent<SpriteRenderer>().sprite;		
			animBuffer[3] = GetComponent<SpriteRenderer>().sprite;			
		}
	}

	/// <summary>
	/// The facing sprite is set at once, before FixedUpdate's next frame; e.g. north with squares 2
	/// from (1,1,0) targets (1,3,0).
	/// </summary>
	public override void Run(float squares, string dir){
		destinationReached = false;
		oldPos = transform.position;

		if (dir == "north"){
			SetAnim("runUp");
     		GetComponent<SpriteRenderer>().sprite = animations[15];
			destination = new Vector3 (transform.position.x, transform.position.y + squares, transform.position.z);
		}

		if (dir == "south"){
			SetAnim("runDown");
     		GetComponent<SpriteRenderer>().sprite = animations[0];
			destination = new Vector3 (transform.position.x, transform.position.y - squares, transform.position.z);
		}
		if (dir == "east"){
			SetAnim("runRight");
     		GetComponent<SpriteRenderer>().sprite = animations[5];
			destination = new Vector3 (transform.position.x + squares, transform.position.y, transform.position.z);
		}
		if (dir == "west"){
			SetAnim("runLeft");
     		GetComponent<SpriteRenderer>().sprite = animations[10];
			destination = new Vector3 (transform.position.x - squares, transform.position.y, transform.position.z);		
		}		
	}

	public override void CustomUpdate(){
		if(whipped){
			whipCount -= Time.deltaTime;
			if(whipCount<0f){
				whipped=false;
			}
		}	
	}

	/// <summary>
	/// animCount steps 0→1→2→3→0, one frame each time animTimer runs past animationSpeed; while
	/// floating, the renderer's sprite is left untouched.
	/// </summary>
	public override void FixedUpdate(){
		animTimer -= Time.deltaTime;


		if(animTimer < 0f){
				animCount++;
			if(animCount>3){
				animCount = 0;
			}
			animTimer = animationSpeed;
		}
		if(floating != true)
			GetComponent<SpriteRenderer>().sprite = animBuffer[animCount];
		
	}

	public override void Update(){
		timer2 -= Time.deltaTime;	

		if(destinationReached==false)
			transform.position = Vector3.MoveTowards(transform.position,destination,movementSpeed * Time.deltaTime);

		// MoveTowards lands exactly on the destination, so the equality test works; for a diagonal
		// move the later vertical checks win, e.g. up-right ends facing up.
		if (destination == transform.position && destinationReached == false){
			destinationReached = true;
			floating = false;
			if(destination.x > oldPos.x){
				SetAnim("faceRight");
			}
			if(destination.x < oldPos.x){
				SetAnim("faceLeft");
			}
			if(destination.y > oldPos.y){
				SetAnim("faceUp");
			}
			if(destination.y < oldPos.y){
				SetAnim("faceDown");
			}			
		}

		// Runs after movement every frame so subclasses can add timed states.
		CustomUpdate();

	}
}
