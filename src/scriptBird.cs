/*
 * A bird lands near where it spawns, rests, then flies away and removes itself. Start picks a
 * landing point up to two units left of and below the spawn point, at the player's depth, and
 * gives up at once if the world loader rates that point 2. Update then runs three states in order:
 * fly to the landing point, stand for 1.2 seconds, and fly to a far point until it is reached.
 * timer counts down the rest, while timer2 and flag alternate two sprite frames.
 */
using UnityEngine;

public class scriptBird : MonoBehaviour {

	public Sprite spriteStand0,spriteStand1;
	public Sprite spriteFly0,spriteFly1;
	public float speed = 1f;
	private float timer,timer2;
	private bool flag;
	private int state;
	private Vector3 landPoint;
	private Vector3 finalDestination;
	private Vector3 startPoint;

	// Use this for initialization
	void Start () {
		GameObject p = GameObject.FindGameObjectWithTag("Player");
		// Integer Random.Range(0,3) yields 0, 1 or 2, so a bird spawned at (10,5) lands at x 8 to
		// 10 and y 3 to 5.
		landPoint = new Vector3(transform.position.x - Mathf.RoundToInt(Random.Range(0,3)),transform.position.y-Mathf.RoundToInt(Random.Range(0,3)),p.transform.position.z);
		if(GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().IsPositionOpen(landPoint,true) == 2){
			// Destroy takes effect after the frame, so the rest of Start still runs.
			Destroy(gameObject);
		}
		// The exit point is seven units left of the landing point, raised by the bird's spawn
		// height.
		finalDestination = landPoint + new Vector3(-7,transform.position.y,0);
		startPoint = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		timer2 -= Time.deltaTime;

		if(state == 0){
			if(transform.position != landPoint){
				transform.position = Vector3.MoveTowards(transform.position,landPoint,speed*Time.deltaTime);
			}else{
				state = 1;
				// Start the 1.2-second rest that state 1 counts down.
				timer = 1.2f;
			}
			// The first swap resets timer2, so the second check fails this frame and only one
			// frame change happens per 0.1 seconds.
			if(flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteFly1;
				flag = false;
				timer2 = 0.1f;
			}
			if(!flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteFly0;
				flag = true;
				timer2 = 0.1f;
			}
		}
		if(state == 1){
			if(timer < 0){
				state = 2;
			}
			if(flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteStand0;
				flag = false;
				timer2 = 0.5f;
			}
			if(!flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteStand1;
				flag = true;
				timer2 = 0.5f;
			}
		}
		if(state == 2){
			transform.position = Vector3.MoveTowards(transform.position,finalDestination,speed*Time.deltaTime);
			if(transform.position != finalDestination){
				transform.position = Vector3.MoveTowards(transform.position,finalDestination,speed*Time.deltaTime);
			}else{
				Destroy(gameObject);
			}
			if(flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteFly1;
				flag = false;
				timer2 = 0.1f;
			}
			if(!flag && timer2 < 0){
				GetComponent<SpriteRenderer>().sprite = spriteFly0;
				flag = true;
				timer2 = 0.1f;
			}
		}
	}

}
