/*
 * Drives a monster that trails a leader object across a tile grid. It can also be switched into
 * roaming, riding, scouting and chasing modes. IssueCommand or Scout, Chase and SetToChase choose
 * a destination, and Update moves toward it each frame. Update also plays a four-frame cycle on
 * three stacked sprite layers, using arrays that SetAnim fills from the sheet that SetMonster
 * loads. The flags free, mounted, readyForScout and readyToChase, plus several countdown timers,
 * select which branch of Update acts. SetMonster must run before anything animates, because the
 * sheet stays null until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class scriptFollowMonster : MonoBehaviour {

	/// <summary>
	/// Leader whose position is trailed; several methods read its SpriteRenderer and
	/// scriptOWPlayer, so it needs both.
	/// </summary>
	public GameObject toFollow;
	/// <summary>
	/// Position recorded by Update at the moment a move away from a resting point begins.
	/// </summary>
	Vector3 lastLoc;
	/// <summary>
	/// Point Update steps toward each frame with MoveTowards.
	/// </summary>
	public Vector3 destination;
	public string freeFlag;
	/// <summary>
	/// roam is set by Chill and cleared by Reset and ReFollow; touching is set when a Player-tagged
	/// collider enters this object's trigger.
	/// </summary>
	private bool lastLocUpdated, roam, touching;
	/// <summary>
	/// While free, IssueCommand is obeyed and Update picks walk or face animations itself; mounted
	/// makes Update pin the destination to the leader and SetAnim draw the mid layer below it.
	/// </summary>
	public bool free = true, mounted;

	private float biteTimer;
	private float timer;
	public GameObject spriteLow, spriteMid, spriteHigh;
	/// <summary>
	/// Four-frame cycles per layer, filled by SetAnim and indexed by the animation phase in Update.
	/// </summary>
	private Sprite[] playAnimLow = new Sprite[4];
	public Sprite[] playAnimMid = new Sprite[4];
	private Sprite[] playAnimHigh = new Sprite[4];
	/// <summary>
	/// Sheet from SetMonster; SetAnim reads indices up to 35, so it needs at least 36 sprites, and
	/// while it is null Update skips animation.
	/// </summary>
	Sprite[] animation;
	Sprite[] animLibrary;

	public GameObject shadow, alert;

	GameObject global;

	/// <summary>
	/// speed is in world units per second; animSpeed is the length in seconds of one four-frame
	/// cycle.
	/// </summary>
	public float speed = 4f, animSpeed = 1f;

	/// <summary>
	/// dir follows SetAnim: 0 up, 1 right, 2 down, 3 left. lastMove is the step last passed to
	/// chainFollow and starts at -1.
	/// </summary>
	int dir, id, lastMove = -1;

	public Sprite[] expressions;

	/// <summary>
	/// Next follower in a chain; it is handed this follower's previous step.
	/// </summary>
	public GameObject chainFollow;

	string textToShow = "";

	bool readyForScout, moveFast, readyToChase;

	/// <summary>
	/// Chooses the action Update runs when the SetToChase timer expires: 0 dash, 1 projectile, 2
	/// flame.
	/// </summary>
	public int scoutTypeId;

	public GameObject[] scoutObjects;

	/// <summary>
	/// Reset to 0.4 on arrival once expired; Update shows a facing pose only while it is between 0
	/// and 0.1, i.e. after roughly 0.3 s standing still.
	/// </summary>
	public float stillTimer;
	float animBufferCount;

	/// <summary>
	/// Layers start blank and are ordered relative to the leader: low at its order, mid one above,
	/// high two above. The first destination is one unit below, so the follower steps down at once.
	/// </summary>
	void Start () {
		spriteLow.GetComponent<SpriteRenderer> ().sprite = null;
		spriteMid.GetComponent<SpriteRenderer> ().sprite = null;
		spriteHigh.GetComponent<SpriteRenderer> ().sprite = null;
		spriteLow.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder;
		spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder + 1;
		spriteHigh.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder + 2;
		global = GameObject.FindGameObjectWithTag ("Global");
		destination = transform.position + new Vector3 (0, -1f);
	}

	/// <summary>
	/// Opacity from 0 to 1 that Update ramps by deltaTime, so a full fade lasts about one second.
	/// </summary>
	float fadeRamp;
	public void FadeOut (){
		fadeOut = true;
		fadeRamp = 1;
	}

	public void FadeIn (){
		fadeIn = true;
		fadeRamp = 0;
	}

	/// <summary>
	/// Setting destination and lastLoc too keeps MoveTowards from sliding back and stops the next
	/// move from recording a stale start.
	/// </summary>
	public void JumpTo(Vector3 l){
		transform.position = l;
		destination = l;
		lastLoc = l;
	}

	/// <summary>
	/// c is 0 to 3 for a one-tile step up, right, down or left, and -1 to head straight for the
	/// leader; s becomes the movement speed. Calls are ignored unless free.
	/// </summary>
	public void IssueCommand(int c, float s){

		if (free) {
			if (c != -1) {


				// The chain is handed lastMove before it is overwritten, so each link repeats the
				// step its leader took one command earlier. Anything without scriptNPCClass is
				// assumed to carry scriptFollowMonster.
				if (chainFollow != null && chainFollow.transform.position != transform.position) {
					if (chainFollow.GetComponent<scriptNPCClass> () != null) {
						chainFollow.GetComponent<scriptNPCClass> ().IssueCommand (lastMove, s, this.gameObject);
					} else {
						chainFollow.GetComponent<scriptFollowMonster> ().IssueCommand (lastMove, s);
					}
				}

				// The step is measured from the current position, not from the previous
				// destination.
				destination = transform.position;

				switch (c) {
				case 0:
					destination += Vector3.up;
					break;
				case 1:
					destination += Vector3.right;
					break;
				case 2:
					destination += Vector3.down;
					break;
				case 3:
					destination += Vector3.left;
					break;
				}

				// Snaps to a tile centre: from (3.7, 2.2) with c=0 the point (3.7, 3.2) becomes
				// (3.5, 3.5). A c outside 0 to 3 just snaps the current position.
				destination = new Vector3 (Mathf.FloorToInt (destination.x) + 0.5f, Mathf.FloorToInt (destination.y) + 0.5f, destination.z);

				lastMove = c;
				speed = s;
			} else {
				destination = toFollow.transform.position;
			}



			// Runs after the destination is chosen and overrides it, teleporting onto the leader
			// whenever the gap exceeds 1.3 units, which includes a one-tile diagonal of about
			// 1.41.
			if (Vector3.Distance (transform.position, toFollow.transform.position) > 1.3) {
				JumpTo (toFollow.transform.position);
			}
		}
	}

	/// <summary>
	/// When freeFlag is set, Reset clears the sheet and ReFollow restores following; sprites stay
	/// blank until SetMonster loads a sheet again.
	/// </summary>
	public void CheckEventBools(){
		if (GameObject.FindGameObjectWithTag ("Global").GetComponent<scriptEventBools> ().GetValue (freeFlag)) {
			Reset ();
			ReFollow ();
		}
	}

	/// <summary>
	/// Leaves order l itself free for the leader, between the mid and high layers.
	/// </summary>
	public void SetSpriteLayer(int l){
		spriteLow.GetComponent<SpriteRenderer> ().sortingOrder = l - 2;
		spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = l - 1;
		spriteHigh.GetComponent<SpriteRenderer> ().sortingOrder = l + 1;
	}

	public Vector3 GetLastLocation(){
		return lastLoc;
	}

	public void SetLastLocation(Vector3 loc){
		lastLoc = loc;
	}

	public void SetFree(bool t){
		free = t;
	}

	public bool GetFree(){
		return free;
	}

	/// <summary>
	/// Every call first puts the mid layer at the leader's order. Up-facing poses lift it one above
	/// when not mounted, and any pose drops it one below when mounted. An unknown string changes
	/// nothing else.
	/// </summary>
	public void SetAnim (string v){
		spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder;
		
		// Sheet layout, read from these indices: high layer rows 0 to 3, mid 4 to 7, low 8 to 11,
		// with offsets up 0, left 1, down 2, right 3. Walk frames add 12 or 24, giving the
		// sequence base, step, base, other step.
		if (v == "walkRight") {
			playAnimLow [0] = animation [11];
			playAnimLow [1] = animation [23];
			playAnimLow [2] = animation [11];
			playAnimLow [3] = animation [35];

			playAnimMid [0] = animation [7];
			playAnimMid [1] = animation [19];
			playAnimMid [2] = animation [7];
			playAnimMid [3] = animation [31];

			playAnimHigh [0] = animation [3];
			playAnimHigh [1] = animation [15];
			playAnimHigh [2] = animation [3];
			playAnimHigh [3] = animation [27];

			dir = 1;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			// The shadow is offset opposite to the facing side, so the left and right values are
			// mirrored.
			shadow.transform.localPosition = new Vector3 (-0.34f, 0, shadow.transform.localPosition.z);
		}

		if (v == "walkLeft") {
			playAnimLow [0] = animation [9];
			playAnimLow [1] = animation [21];
			playAnimLow [2] = animation [9];
			playAnimLow [3] = animation [33];

			playAnimMid [0] = animation [5];
			playAnimMid [1] = animation [17];
			playAnimMid [2] = animation [5];
			playAnimMid [3] = animation [29];

			playAnimHigh [0] = animation [1];
			playAnimHigh [1] = animation [13];
			playAnimHigh [2] = animation [1];
			playAnimHigh [3] = animation [25];

			dir = 3;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			shadow.transform.localPosition = new Vector3 (0.34f, 0, shadow.transform.localPosition.z);
		}

		if (v == "walkUp") {
			playAnimLow [0] = animation [8];
			playAnimLow [1] = animation [20];
			playAnimLow [2] = animation [8];
			playAnimLow [3] = animation [32];

			playAnimMid [0] = animation [4];
			playAnimMid [1] = animation [16];
			playAnimMid [2] = animation [4];
			playAnimMid [3] = animation [28];

			playAnimHigh [0] = animation [0];
			playAnimHigh [1] = animation [12];
			playAnimHigh [2] = animation [0];
			playAnimHigh [3] = animation [24];

			dir = 0;
			shadow.transform.localPosition = new Vector3 (-0.012f, 0.215f, shadow.transform.localPosition.z);

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			} else {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder + 1;
			}
		}

		if (v == "walkDown") {
			playAnimLow [0] = animation [10];
			playAnimLow [1] = animation [22];
			playAnimLow [2] = animation [10];
			playAnimLow [3] = animation [34];

			playAnimMid [0] = animation [6];
			playAnimMid [1] = animation [18];
			playAnimMid [2] = animation [6];
			playAnimMid [3] = animation [30];

			playAnimHigh [0] = animation [2];
			playAnimHigh [1] = animation [14];
			playAnimHigh [2] = animation [2];
			playAnimHigh [3] = animation [26];

			dir = 2;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			shadow.transform.localPosition = new Vector3 (0.1f, 0.03f, shadow.transform.localPosition.z);
		}

		// Face poses fill all four slots with the base frame, so the running cycle shows a still
		// image.
		if (v == "faceRight") {
			playAnimLow [0] = animation [11];
			playAnimLow [1] = animation [11];
			playAnimLow [2] = animation [11];
			playAnimLow [3] = animation [11];

			playAnimMid [0] = animation [7];
			playAnimMid [1] = animation [7];
			playAnimMid [2] = animation [7];
			playAnimMid [3] = animation [7];

			playAnimHigh [0] = animation [3];
			playAnimHigh [1] = animation [3];
			playAnimHigh [2] = animation [3];
			playAnimHigh [3] = animation [3];

			dir = 1;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			shadow.transform.localPosition = new Vector3 (-0.34f, 0, shadow.transform.localPosition.z);
		}

		if (v == "faceLeft") {
			playAnimLow [0] = animation [9];
			playAnimLow [1] = animation [9];
			playAnimLow [2] = animation [9];
			playAnimLow [3] = animation [9];

			playAnimMid [0] = animation [5];
			playAnimMid [1] = animation [5];
			playAnimMid [2] = animation [5];
			playAnimMid [3] = animation [5];

			playAnimHigh [0] = animation [1];
			playAnimHigh [1] = animation [1];
			playAnimHigh [2] = animation [1];
			playAnimHigh [3] = animation [1];

			dir = 3;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			shadow.transform.localPosition = new Vector3 (0.34f, 0, shadow.transform.localPosition.z);
		}

		if (v == "faceUp") {
			playAnimLow [0] = animation [8];
			playAnimLow [1] = animation [8];
			playAnimLow [2] = animation [8];
			playAnimLow [3] = animation [8];

			playAnimMid [0] = animation [4];
			playAnimMid [1] = animation [4];
			playAnimMid [2] = animation [4];
			playAnimMid [3] = animation [4];

			playAnimHigh [0] = animation [0];
			playAnimHigh [1] = animation [0];
			playAnimHigh [2] = animation [0];
			playAnimHigh [3] = animation [0];

			dir = 0;

			shadow.transform.localPosition = new Vector3 (-0.012f, 0.215f, shadow.transform.localPosition.z);

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			} else {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder + 1;
			}
		}

		if (v == "faceDown") {
			playAnimLow [0] = animation [10];
			playAnimLow [1] = animation [10];
			playAnimLow [2] = animation [10];
			playAnimLow [3] = animation [10];

			playAnimMid [0] = animation [6];
			playAnimMid [1] = animation [6];
			playAnimMid [2] = animation [6];
			playAnimMid [3] = animation [6];

			playAnimHigh [0] = animation [2];
			playAnimHigh [1] = animation [2];
			playAnimHigh [2] = animation [2];
			playAnimHigh [3] = animation [2];

			dir = 2;

			if (mounted) {
				spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}

			shadow.transform.localPosition = new Vector3 (0.1f, 0.03f, shadow.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Leaves the follower inert: with no sheet Update skips animation, and since free is false
	/// IssueCommand is ignored, though movement toward the destination continues.
	/// </summary>
	public void Reset(){
		animation = null;
		spriteLow.GetComponent<SpriteRenderer> ().sprite = null;
		spriteMid.GetComponent<SpriteRenderer> ().sprite = null;
		spriteHigh.GetComponent<SpriteRenderer> ().sprite = null;
		free = false;
		roam = false;
	}

	/// <summary>
	/// Drops any trigger collider added by Chill or Chase. JumpTo puts destination and lastLoc on
	/// the leader, then the position is moved back to the leader's last location, so the follower
	/// walks up to the leader from one step behind.
	/// </summary>
	public void ReFollow(){
		Destroy (GetComponent<BoxCollider2D> ());
		free = true;
		roam = false;
		mounted = false;
		JumpTo (toFollow.transform.position);
		toFollow.GetComponent<scriptOWPlayer> ().mounted = false;
		transform.position = toFollow.GetComponent<scriptOWPlayer> ().GetLastLocation ();
		spriteLow.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 2;
		spriteMid.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder - 1;
		spriteHigh.GetComponent<SpriteRenderer> ().sortingOrder = toFollow.GetComponent<SpriteRenderer> ().sortingOrder + 1;
	}

	public void React (string t){
		// The alert appears one unit above the follower.
		GameObject a = (GameObject)Instantiate (alert, transform.position + Vector3.up, Quaternion.identity);

		// Turns toward the leader with a 0.1 dead zone on each axis; the vertical checks run last,
		// so they win when both axes qualify.
		if (toFollow.transform.position.x > (transform.position + new Vector3(0.1f, 0,0)).x) {
			SetAnim ("faceRight");
		}
		if (toFollow.transform.position.x < (transform.position + new Vector3(-0.1f, 0,0)).x) {
			SetAnim ("faceLeft");
		}
		if (toFollow.transform.position.y > (transform.position + new Vector3(0, 0.1f,0)).y) {
			SetAnim ("faceUp");
		}
		if (toFollow.transform.position.y < (transform.position + new Vector3(0, -0.1f,0)).y) {
			SetAnim ("faceDown");
		}


		// Needs at least three expressions; any other t leaves the alert with its own default
		// sprite.
		switch (t) {
		case "exclaim":
			a.GetComponent<SpriteRenderer> ().sprite = expressions [0];
			break;
		case "happy":
			a.GetComponent<SpriteRenderer> ().sprite = expressions [2];
			break;
		}
	}

	/// <summary>
	/// Rideability comes from scriptMonsters for instance id. Disabling the collider keeps triggers
	/// from firing while ridden. The result is the mounted field itself.
	/// </summary>
	public bool Ride(){
		if (global.GetComponent<scriptMonsters> ().InstanceToRideable (id)) {
			Debug.Log ("Monster is rideable");
			if (GetComponent<BoxCollider2D> () != null) {
				GetComponent<BoxCollider2D> ().enabled = false;
			}
			mounted = true;
		} else {
			Debug.Log ("This monster cannot be ridden");
		}
		return mounted;
	}

	/// <summary>
	/// Stops following and adds a 0.2 by 0.2 trigger collider, so OnTriggerEnter2D can detect the
	/// player and Update's touching-and-not-free interaction can run.
	/// </summary>
	public void Chill(){
		if (free) {
			free = false;
			roam = true;
			gameObject.AddComponent<BoxCollider2D> ();
			gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.2f, 0.2f);
			GetComponent<BoxCollider2D> ().isTrigger = true;
		}
	}

	public void ToggleChill (){
		if (free) {
			Chill ();
		} else {
			ReFollow ();
		}
	}

	/// <summary>
	/// During a scout, touching an encounter halts movement and deals attack times 5 (attack 7
	/// deals 35). It also starts a 1.3 s timer that Update turns into the end of the scout about
	/// one second later.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (readyForScout) {
			if (other.gameObject.tag == "RandomEncounter") {
				destination = transform.position;
				other.gameObject.GetComponent<scriptRandomEncounter> ().Damage(global.GetComponent<scriptMonsters>().InstanceToAtk(id) * 5);
				scountEndTimer = 1.3f;
			}
		}

		if (other.gameObject.tag == "Player") {
			touching = true;
		}
	}

	/// <summary>
	/// Clearing free makes IssueCommand ignore orders. The follower moves to a spot one unit from
	/// the leader chosen by the leader's direction, takes the pose paired with it in the switch,
	/// shades the screen edge, and arms readyForScout for the trigger and cancel handling.
	/// </summary>
	public void Scout(){
		Debug.Log ("Scouting!!!");
		free = false;
		int d = toFollow.GetComponent<scriptOWPlayer> ().GetDir ();
		Vector3 v = new Vector3 ();
		switch (d) {
		case 0:
			v = toFollow.transform.position + new Vector3 (1, 0, 0);
			dir = 0;
			SetAnim ("faceUp");
			break;
		case 1:
			v = toFollow.transform.position + new Vector3 (0, -1, 0);
			dir = 1;
			SetAnim ("faceRight");
			break;
		case 2:
			v = toFollow.transform.position + new Vector3 (-1, 0, 0);
			dir = 2;
			SetAnim ("faceDown");
			break;
		case 3:
			v = toFollow.transform.position + new Vector3 (0, 1f, 0);
			dir = 3;
			SetAnim ("faceLeft");
			break;
		}
		destination = v;
		global.GetComponent<scriptScreenEffects> ().ScreenEdgeShade (true);
		readyForScout = true;
	}

	/// <summary>
	/// All timers count down first, so every check below sees this frame's values.
	/// </summary>
	void Update(){
		biteTimer -= Time.deltaTime;
		personalityTimer -= Time.deltaTime;
		scountEndTimer -= Time.deltaTime;

		if (touching && !free) {
			// The menu delay only runs down while no message is still being shown, so the press
			// that closes a message cannot instantly reopen one.
			if (global.GetComponent<scriptUIHandler> ().MessageComplete ()) {
				menuDelayCount -= Time.deltaTime;
			}

			// Needs an accept press, a player able to move, an elapsed delay and a distance under
			// 2 units.
			if (global.GetComponent<scriptInputManager> ().OnButtonDown ("accept") && toFollow.GetComponent<scriptOWPlayer>().GetCanMove() && menuDelayCount < 0 && Vector3.Distance (transform.position, toFollow.transform.position) < 2f) {

				// Held food is bitten at most once per 0.2 s with a happy reaction; otherwise the
				// personality line appears only when flagUseRadar is set.
				if (toFollow.GetComponent<scriptOWPlayer>().GetHoldingType () == "food") {
					if (biteTimer < 0) {
						GameObject t = toFollow.GetComponent<scriptOWPlayer> ().GetHolding ();
						t.gameObject.GetComponent<scriptPickupFood> ().Bite ();
						React ("happy");
						biteTimer = 0.2f;
					}
				} else if (global.GetComponent<scriptEventBools> ().GetValue ("flagUseRadar")) {
					ShowPersonality ();
				}
				menuDelayCount = 0.2f;
			}
		}


		// Cancel aborts a scout and hands control back to the player.
		if (readyForScout && global.GetComponent<scriptInputManager> ().OnButtonDown ("cancel")) {
			readyForScout = false;
			ReFollow ();
			toFollow.GetComponent<scriptOWPlayer> ().EndScout ();
		}

		// This window is only reached after an encounter hit sets the timer to 1.3; before any hit
		// the timer is at or below zero.
		if (scountEndTimer > 0 && scountEndTimer < 0.3f) {
			readyForScout = false;
			ReFollow ();
			toFollow.GetComponent<scriptOWPlayer> ().EndScout ();
		}

		// Each frame writes the ramp into each layer material's _Transparent value and into the
		// shadow alpha; the frame that reaches the limit only clears the flag.
		if (fadeIn) {
			fadeRamp += Time.deltaTime;
			if (fadeRamp >= 1) {
				fadeIn = false;
			} else {
				spriteLow.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				spriteMid.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				spriteHigh.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				Color oc = shadow.GetComponent<SpriteRenderer> ().color;
				oc.a = fadeRamp;
				shadow.GetComponent<SpriteRenderer> ().color = oc;
			}
		}

		if (fadeOut) {
			fadeRamp -= Time.deltaTime;
			if (fadeRamp <= 0) {
				fadeOut = false;
			} else {
				spriteLow.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				spriteMid.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				spriteHigh.GetComponent<Renderer> ().material.SetFloat ("_Transparent", fadeRamp);
				Color oc = shadow.GetComponent<SpriteRenderer> ().color;
				oc.a = fadeRamp;
				shadow.GetComponent<SpriteRenderer> ().color = oc;
			}
		}

		// Without a pending chase the timer simply rearms every 2 s; with one, the scout action
		// runs once, 2 s after SetToChase.
		timer -= Time.deltaTime;
		stillTimer -= Time.deltaTime;
		if (timer < 0) {
			if (readyToChase) {
				Debug.Log ("Timer has run out, trying to chase");
				if (global == null) {
					global = GameObject.FindGameObjectWithTag ("Global");
				}
				
				switch (scoutTypeId) {
				case 0:
					Chase ();
					break;
				case 1:


					// Projectile setup: a travel distance of 5 at speed 8 along dir, a 1.6 s
					// lifetime, and magic times 5 as its amount (magic 4 gives 20).
					GameObject toShoot2 = (GameObject)Instantiate (scoutObjects [0], transform.position, Quaternion.identity);
					toShoot2.GetComponent<scriptLoopMovement> ().dist = 5;
					switch (dir) {
					case 0:
						toShoot2.GetComponent<scriptLoopMovement> ().dir = Vector3.up;
						break;
					case 1:
						toShoot2.GetComponent<scriptLoopMovement> ().dir = Vector3.right;
						break;
					case 2:
						toShoot2.GetComponent<scriptLoopMovement> ().dir = Vector3.down;
						break;
					case 3:
						toShoot2.GetComponent<scriptLoopMovement> ().dir = Vector3.left;
						break;
					}
					toShoot2.GetComponent<scriptLoopMovement> ().spd = 8;
					toShoot2.GetComponent<scriptLoopMovement> ().enabled = true;
					toShoot2.GetComponent<scriptTimeToLive> ().secondsTL = 1.6f;
					toShoot2.GetComponent<scriptTimeToLive> ().enabled = true;
					toShoot2.GetComponentInChildren<scriptScoutProjectile> ().amt = global.GetComponent<scriptMonsters> ().InstanceToMag (id) * 5;
					toFollow.GetComponent<scriptOWPlayer> ().EndScout ();
					break;
				case 2:
					// The flame plays its state on animator layer 1 and carries the same
					// magic-times-5 amount.
					GameObject flame = (GameObject)Instantiate (scoutObjects [0], transform.position, Quaternion.identity);
					flame.GetComponentInChildren<Animator> ().Play ("scoutFlame0", 1);
					flame.GetComponentInChildren<scriptScoutProjectile> ().amt = global.GetComponent<scriptMonsters> ().InstanceToMag (id) * 5;
					toFollow.GetComponent<scriptOWPlayer> ().EndScout ();
					break;
				}
				readyToChase = false;
			} else {
				timer = 2f;
			}
		}
			
		// Records where each move starts, once per move; arrival clears lastLocUpdated so the next
		// move records again.
		if (transform.position != destination && !lastLocUpdated) {
			lastLoc = transform.position;
			lastLocUpdated = true;
		}

		// While ridden, the follower is dragged to the leader every frame.
		if (!free && mounted) {
			destination = toFollow.transform.position;
		}

		// Exact equality works here because MoveTowards lands exactly on its target once within
		// one step.
		if (transform.position == destination) {
			if (stillTimer < 0 ) {
				stillTimer = 0.4f;
			}
			lastLocUpdated = false;
			moveFast = false;
		}

		if (animation != null) {
			// The counter runs down from animSpeed, so with animSpeed 1 the slots show in time
			// order as 3 (1 to 0.75), 2, 1, then 0 (0.25 and below).
			animBufferCount -= 1 * Time.deltaTime;
			if (animBufferCount < 0) {
				animBufferCount = animSpeed;
			}

            
			if (animBufferCount <= animSpeed * 0.25f) {
				spriteLow.GetComponent<SpriteRenderer> ().sprite = playAnimLow [0];
				spriteMid.GetComponent<SpriteRenderer> ().sprite = playAnimMid [0];
				spriteHigh.GetComponent<SpriteRenderer> ().sprite = playAnimHigh [0];
			} else if (animBufferCount <= animSpeed * 0.50f) {
				spriteLow.GetComponent<SpriteRenderer> ().sprite = playAnimLow [1];
				spriteMid.GetComponent<SpriteRenderer> ().sprite = playAnimMid [1];
				spriteHigh.GetComponent<SpriteRenderer> ().sprite = playAnimHigh [1];
			} else if (animBufferCount <= animSpeed * 0.75f) {
				spriteLow.GetComponent<SpriteRenderer> ().sprite = playAnimLow [2];
				spriteMid.GetComponent<SpriteRenderer> ().sprite = playAnimMid [2];
				spriteHigh.GetComponent<SpriteRenderer> ().sprite = playAnimHigh [2];
			} else if (animBufferCount <= animSpeed * 1.0f) {
				spriteLow.GetComponent<SpriteRenderer> ().sprite = playAnimLow [3];
				spriteMid.GetComponent<SpriteRenderer> ().sprite = playAnimMid [3];
				spriteHigh.GetComponent<SpriteRenderer> ().sprite = playAnimHigh [3];
			}

			if (free) {
				// Standing still with stillTimer inside its window switches to the facing pose for
				// dir. Outside that window while still, no call is made and the last cycle keeps
				// playing.
				if (destination == transform.position && stillTimer > 0 && stillTimer < 0.1f) {
					if (dir == 1) {
						SetAnim ("faceRight");
					}
					if (dir == 3) {
						SetAnim ("faceLeft");
					}
					if (dir == 0) {
						SetAnim ("faceUp");
					}
					if (dir == 2) {
						SetAnim ("faceDown");
					}
				} else {
					// A walk cycle follows the direction to the destination; the vertical checks
					// run last, so vertical wins on diagonals.
					if (destination.x > transform.position.x) {
						SetAnim ("walkRight");
					}
					if (destination.x < transform.position.x) {
						SetAnim ("walkLeft");
					}
					if (destination.y > transform.position.y) {
						SetAnim ("walkUp");
					}
					if (destination.y < transform.position.y) {
						SetAnim ("walkDown");
					}
				}
			}
		}

		// moveFast doubles speed; Chase sets it and arrival clears it.
		if (!moveFast) {
			transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);	
		} else {
			transform.position = Vector3.MoveTowards (transform.position, destination, speed * 2 * Time.deltaTime);	
		}
	}

	/// <summary>
	/// Steps one diagonal tile chosen from the leader's direction, then arms readyToChase with a 2
	/// s timer so Update fires the scoutTypeId action.
	/// </summary>
	public void SetToChase(){
		GameObject activeCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		Debug.Log ("SETTOCHASE!!!!");
		switch (toFollow.GetComponent<scriptOWPlayer>().GetDir()) {
		case 0:
			destination = transform.position + new Vector3 (-1, 1, 0);
			break;
		case 1:
			destination = transform.position + new Vector3 (1, 1, 0);
			break;
		case 2:
			destination = transform.position + new Vector3 (1, -1, 0);
			break;
		case 3:
			destination = transform.position + new Vector3 (-1, -1, 0);
			break;
		}
		readyToChase = true;
		timer = 2;
	}

	/// <summary>
	/// Dashes 10 units in the leader's direction at double speed with a small trigger collider, so
	/// OnTriggerEnter2D can register an encounter hit while readyForScout is set.
	/// </summary>
	public void Chase(){
		Debug.Log ("chasing the scouted monster!");
		moveFast = true;
		gameObject.AddComponent<BoxCollider2D>();
		GetComponent<BoxCollider2D> ().isTrigger = true;
		GetComponent<BoxCollider2D> ().size = new Vector2 (0.2f, 0.2f);
		free = false;

		switch (toFollow.GetComponent<scriptOWPlayer>().GetDir()) {
		case 0:
			destination = transform.position + new Vector3 (0, 10f);
			SetAnim ("walkUp");
			break;
		case 1:
			destination = transform.position + new Vector3 (10f, 0);
			SetAnim ("walkRight");
			break;
		case 2:
			destination = transform.position + new Vector3 (0, -10f);
			SetAnim ("walkDown");
			break;
		case 3:
			destination = transform.position + new Vector3 (-10f, 0);
			SetAnim ("walkLeft");
			break;
		}
	}

	/// <summary>
	/// Loads the first party slot and forces full opacity on all layers and the shadow, overriding
	/// any fade in progress.
	/// </summary>
	public void SetToLeadMonster(){
		int[] partyMembers = global.GetComponent<scriptMonsters>().GetPartyMonsters();
		SetMonster (partyMembers[0], global.GetComponent<scriptMonsters>().InstanceToPaletteID(partyMembers[0]));
		Debug.Log ("set to lead monster");

		spriteLow.GetComponent<Renderer> ().enabled = true;
		spriteMid.GetComponent<Renderer> ().enabled = true;
		spriteHigh.GetComponent<Renderer> ().enabled = true;
		spriteLow.GetComponent<Renderer> ().material.SetFloat ("_Transparent", 1);
		spriteMid.GetComponent<Renderer> ().material.SetFloat ("_Transparent", 1);
		spriteHigh.GetComponent<Renderer> ().material.SetFloat ("_Transparent", 1);
		Color c = shadow.GetComponent <SpriteRenderer>().color;
		c.a = 1;
		shadow.GetComponent <SpriteRenderer>().color = c;
	}

	/// <summary>
	/// A 180 s cooldown between new lines; within it ShowPersonality shows the previous text again.
	/// </summary>
	float personalityTimer = 0;
	float menuDelayCount;
	bool fadeIn;
	bool fadeOut;
	/// <summary>
	/// HP is cast to float before dividing so the ratio is not truncated: 9 of 20 gives 0.45, below
	/// 0.5, so the low-HP key is used. Lines are split on "|", one is picked at random, and $n
	/// becomes the monster's name. An unlisted attribute keeps the earlier text.
	/// </summary>
	public void ShowPersonality(){
		if (personalityTimer < 0) {
			bool liow = false;
			personalityTimer = 180;
			if ((((float)global.GetComponent<scriptMonsters>().InstanceToCurrentHP (id) / global.GetComponent<scriptMonsters>().InstanceToHP (id)) < 0.5f)) {
				liow = true;
			}
			switch (global.GetComponent<scriptMonsters> ().InstanceToAttr (id)) {
			case "vicious":
				if (liow) {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001072").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				} else {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001071").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				}
				break;
			case "brute":
				if (liow) {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001073").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				} else {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001074").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				}
				break;
			case "will":
				if (liow) {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001075").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				} else {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001076").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				}
				break;
			case "relentless":
				if (liow) {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001077").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				} else {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001077").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				}
				break;
			case "unstable":
				if (liow) {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001077").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				} else {
					string[] l = global.GetComponent<scriptNPCData> ().KeyToText ("?001077").Split (new string[]{ "|" }, System.StringSplitOptions.None);
					textToShow = l [Random.Range (0, (l.Length - 1))];
				}
				break;
			}
			textToShow = textToShow.Replace ("$n", global.GetComponent<scriptMonsters> ().InstanceToName (id));
		}

		global.GetComponent<scriptUIHandler> ().ShowMessage (textToShow, true, "", false);
	}

	/// <summary>
	/// Scout end countdown, set to 1.3 on an encounter hit and read by Update.
	/// </summary>
	float scountEndTimer = 0;

	/// <summary>
	/// personalityTimer is set to zero so that after Update's next decrement a new monster gets a
	/// fresh line. A monster with hp at or below zero is only hidden; id and the sheet keep their
	/// old values.
	/// </summary>
	public void SetMonster (int instanceID, int palID){

		GameObject globalObject = GameObject.FindGameObjectWithTag ("Global");

		personalityTimer = 0;

		if (globalObject.GetComponent<scriptMonsters> ().hp [instanceID] > 0) {
			spriteLow.GetComponent<Renderer> ().enabled = true;
			spriteMid.GetComponent<Renderer> ().enabled = true;
			spriteHigh.GetComponent<Renderer> ().enabled = true;
			spriteLow.GetComponent<Renderer> ().material.SetFloat ("_Outline", 0);
			spriteMid.GetComponent<Renderer> ().material.SetFloat ("_Outline", 0);
			spriteHigh.GetComponent<Renderer> ().material.SetFloat ("_Outline", 0);
			id = instanceID;

			// A palette index swaps in that palette texture with hue shift off and a white tint;
			// -1 turns hue shift on instead.
			if (palID != -1) {
				Texture2D toChange = globalObject.GetComponent<scriptMonsters>().IndexToPalette(palID);
				spriteLow.GetComponent<Renderer> ().material.SetTexture("_Palette", toChange);
				spriteMid.GetComponent<Renderer> ().material.SetTexture("_Palette", toChange);
				spriteHigh.GetComponent<Renderer> ().material.SetTexture ("_Palette", toChange);

				spriteLow.GetComponent<scriptHueShift> ().enabled = false;
				spriteMid.GetComponent<scriptHueShift> ().enabled = false;
				spriteHigh.GetComponent<scriptHueShift> ().enabled = false;

				spriteLow.GetComponent<Renderer> ().material.color = Color.white;
				spriteMid.GetComponent<Renderer> ().material.color = Color.white;
				spriteHigh.GetComponent<Renderer> ().material.color = Color.white;
			} else {
				spriteLow.GetComponent<scriptHueShift> ().enabled = true;
				spriteMid.GetComponent<scriptHueShift> ().enabled = true;
				spriteHigh.GetComponent<scriptHueShift> ().enabled = true;
			}

			// World layer 0 uses the full-size follow sprites and any other layer the small set;
			// the faceDown call fills the frame arrays from the new sheet.
			if (GameObject.FindGameObjectWithTag ("WorldLoader").GetComponent<scriptWorldLoader> ().layer == 0) {
				animation = globalObject.GetComponent<scriptMonsters> ().InstanceToFollowSprites (instanceID);
			} else {
				animation = globalObject.GetComponent<scriptMonsters> ().InstanceToFollowSpritesSmall (instanceID);
			}
			SetAnim ("faceDown");
		} else {
			spriteLow.GetComponent<Renderer> ().enabled = false;
			spriteMid.GetComponent<Renderer> ().enabled = false;
			spriteHigh.GetComponent<Renderer> ().enabled = false;
		}
	}
}
