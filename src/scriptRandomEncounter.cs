/*
 * Controls one overworld monster that steps cell by cell, may chase the player, animates three
 * stacked sprite layers, and can be hit and destroyed. Start takes the monster's data from the
 * player's rolled encounter (or from monId and monLv when independent or nothing was rolled)
 * through scriptMonsters.GenerateEnemy, then SetMonster applies hit points and palette, and
 * SetAnim fills the four-frame arrays. Update runs countdown timers: moveCheck gates
 * TryMoveToward, which picks a one-cell step from raycasts and IsPositionOpen and stores it in
 * destination, which Update then moves toward. Every ttl seconds, distance checks can start a
 * chase or begin Fade. Damage lowers hit points, raises speed and tints the sprites red until
 * aggroTimer runs out; below 1 hit point it grants experience and spawns the destruct and
 * monsterBag objects.
 */
using UnityEngine;
using System;

public class scriptRandomEncounter : MonoBehaviour
{
	/// <summary>
	/// When true the monster keeps its inspector monId and monLv, skips the coin flip that can make
	/// it a non-chaser, shows the threat skull, and is never faded for being far from the player.
	/// </summary>
	public bool independent;
	public int monId;
	public int monLv;
	/// <summary>
	/// Facing code 0 up, 1 right, 2 down, 3 left, matching dir; it is applied only when
	/// independent.
	/// </summary>
	public int startFacing;
	public string setFlagIfDefeated = string.Empty;
	/// <summary>
	/// Seconds between the periodic checks in Update; liveCount counts down from this value and is
	/// reset to it after each check.
	/// </summary>
	public int ttl = 500;
	/// <summary>
	/// Units per second for movement. Start adds 0.4 per point of monster[20], so a base of 2 with
	/// monster[20] of "5" gives 4.
	/// </summary>
	public float speed = 2.0f;
	/// <summary>
	/// Speed after the stat bonus; Update puts speed back to this value whenever aggroTimer is
	/// below zero.
	/// </summary>
	private float speedCache = 2.0f;
	public bool chaser = true;
	/// <summary>
	/// Slate key in the form floor(x/45),floor(y/45); Damage treats the default "0,0" as not yet
	/// set.
	/// </summary>
	public string curSlate = "0,0";
	/// <summary>
	/// When false, or while blitz is set, IsPositionOpen accepts any position.
	/// </summary>
	public bool mapBound = true;
	/// <summary>
	/// If set, the periodic check fades the monster once the player's canEncounter is false.
	/// </summary>
	public bool killIfPlayerSafe;
	private GameObject player;
	private GameObject worldLoader;
	private GameObject global;
	/// <summary>
	/// Cell center the monster is walking to; TryMoveToward plans a new step only after the
	/// position exactly equals it.
	/// </summary>
	private Vector3 destination;
	private Vector3 destination2;
	private float liveCount;
    /// <summary>
    /// Sprite set id stored by SetMonster and passed to IndexToFollowSprites in SetAnim.
    /// </summary>
    private int index;
	/// <summary>
	/// Direction of the last SetAnim call: 0 up, 1 right, 2 down, 3 left.
	/// </summary>
	private int dir;
	public bool cannotChase;
	private bool lastMoveHorizontal;
	private bool flip;
	/// <summary>
	/// Four frames per layer, filled by SetAnim and cycled by Update; Update skips animation while
	/// playAnimMid[0] is still null.
	/// </summary>
	private Sprite[] playAnimLow = new Sprite[4];
	private Sprite[] playAnimMid = new Sprite[4];
	private Sprite[] playAnimHigh = new Sprite[4];
	public bool destroyOnTouch;
	public bool blitz;
	/// <summary>
	/// Counts down from animSpeed; the quarter it is in picks which of the four frames is shown.
	/// </summary>
	private float animBufferCount;
	/// <summary>
	/// Animation step timer; a step runs only once it is below zero and then sets it to 0.05 s.
	/// </summary>
	private float animCheck = 0.1f;
	public float animSpeed;
	public bool fading;
	private float fadeTimer;
	/// <summary>
	/// Both start at 1 so GetHPRatio is 1 before SetMonster runs; OnGUI draws the bar only when the
	/// two differ.
	/// </summary>
	private float hpCur = 1;
	private float hpTot = 1;
	/// <summary>
	/// Enemy record from GenerateEnemy. Entries used here: 0 sprite index, 2 hit points, 11 palette
	/// id, 13 display name, 20 the stat that feeds speed.
	/// </summary>
	private string[] monster;
	public GameObject spriteContainer;
	public Sprite threatSkull;
	public GameObject shadow;
	public GameObject spriteObjectMid;
	public GameObject spriteObjectHigh;
	public GameObject spriteObjectLow;
	private SpriteRenderer spriteCompMid;
	private SpriteRenderer spriteCompHigh;
	private SpriteRenderer spriteCompLow;
	public GameObject destruct;
	public GameObject monsterBag;
	/// <summary>
	/// 0 no jump, 1 rising, 2 falling; jumpCount is a one-second limit after which the sprite snaps
	/// back to the ground.
	/// </summary>
	private int jumpMode;
	private float jumpCount;
	/// <summary>
	/// Seconds until the next move attempt; set to 1/speed, so speed 4 gives 0.25 s.
	/// </summary>
	private float moveCheck;
	private GameObject mainCam;
	/// <summary>
	/// Index 0 is the bar background, 1 the normal fill, 2 the fill used under half hit points.
	/// </summary>
	public Sprite[] hpBar;
	private Color32[] curSlatePixelsGround;
	private Color32[] curSlatePixelsObj;
	/// <summary>
	/// Copied from scriptUIHandler in Start; GetDrawRatioWidth and GetDrawRatioHeight divide by
	/// these values.
	/// </summary>
	private float screenTruePixelWidth;
	private float screenTruePixelHeight;
	public bool aggro;
	/// <summary>
	/// Set to 10 by Damage; while it is below zero Update resets the tint and speed every frame.
	/// </summary>
	private float aggroTimer;

	void Start()
	{
		// A Player-tagged object must exist, because Start and Update read its components and
		// position.
		player = GameObject.FindGameObjectWithTag("Player");
		destination = transform.position;
		liveCount = ttl;
		spriteCompLow = spriteObjectLow.GetComponent<SpriteRenderer>();
		spriteCompMid = spriteObjectMid.GetComponent<SpriteRenderer>();
		spriteCompHigh = spriteObjectHigh.GetComponent<SpriteRenderer>();

		spriteCompLow.GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);
		spriteCompMid.GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);
		spriteCompHigh.GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);

		spriteCompLow.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		spriteCompMid.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		spriteCompHigh.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

		// global may already be set if ManualGenerate ran before Start.
		if (global == null){
			global = GameObject.FindGameObjectWithTag("Global");
		}

		screenTruePixelWidth = global.GetComponent<scriptUIHandler>().screenTruePixelWidth;
		screenTruePixelHeight = global.GetComponent<scriptUIHandler>().screenTruePixelHeight;

		// Random.Range with ints excludes the upper bound, so it returns 0 or 1 and a
		// non-independent monster has an even chance of not chasing.
		if (UnityEngine.Random.Range(0, 2) < 1 && !independent){
			chaser = false;
		}

		// Independent chasers load the current slate's collision pixels right away; others get
		// them when the periodic check makes them chase.
		if (independent && chaser){
			worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
			SetCollisions(worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround, worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj);
		}

		global = GameObject.FindGameObjectWithTag("Global");

		if (!independent){
			// As used here, results holds [0] monster id or -1 for none, [1] level, [2] variant
			// code 0 to 4 or -1, [3] palette id, and [4] -99 to request a random variant and
			// palette.
			int[] results = player.GetComponent<scriptOWPlayer>().GetEncounter();
			if (results[0] != -1){
				string myVariant = string.Empty;
				if (results[2] != -1){
					switch(results[2]){
						case 0: myVariant = "v"; break;
						case 1: myVariant = "b"; break;
						case 2: myVariant = "w"; break;
						case 3: myVariant = "r"; break;
						case 4: myVariant = "u"; break;
					}
				}
				// A negative monId on the object turns down the rolled encounter and removes the
				// object; Destroy takes effect at end of frame, so the rest of Start is skipped
				// and the component is disabled until then.
				if(monId >= 0){
					monId = results[0];
					monLv = results[1];
					monster = global.GetComponent<scriptMonsters>().GenerateEnemy(results[0], results[1], myVariant);
					
					// The first GenerateEnemy result is replaced here. The integer Range excludes
					// its upper bound, so with a dPalettes length of 8 the palette index is 0 to
					// 6.
					if (results[4] == -99){
						//Randomly choose variant, then generate
						switch(UnityEngine.Random.Range(0,5)){
							case 0: myVariant = "v"; break;
							case 1: myVariant = "b"; break;
							case 2: myVariant = "w"; break;
							case 3: myVariant = "r"; break;
							case 4: myVariant = "u"; break;
						}
						monster = global.GetComponent<scriptMonsters>().GenerateEnemy(results[0], results[1], myVariant);

						//Generate a random palette id 
						monster[11] = global.GetComponent<scriptMonsters>().IndexToPaletteID(UnityEngine.Random.Range(0, global.GetComponent<scriptMonsters>().dPalettes.Length-1));
						monster[13] = "???";
					}else{
						//Grab everything normally, display "???" instead of name
						monster = global.GetComponent<scriptMonsters>().GenerateEnemy(results[0], results[1], myVariant);
						// A rolled variant keeps the palette from results[3] and hides the name
						// behind "???".
						if (results[2] != -1){ 
							monster[13] = "???";
							monster[11] = results[3].ToString();
						}
					}
				}
				else{
					Destroy(gameObject);
					enabled = false;
					return;
				}
			}
			else{
				// No rolled encounter (results[0] of -1) falls back to the inspector monId and
				// monLv.
				monster = global.GetComponent<scriptMonsters>().GenerateEnemy(monId, monLv, string.Empty);
			}
		}
		else{
			monster = global.GetComponent<scriptMonsters>().GenerateEnemy(monId, monLv, string.Empty);
		}

		//Set monster visual to whatever the index value is
		SetMonster(int.Parse(monster[0]), int.Parse(monster[11]));

		// The bonus is added to the current speed, so an inspector speed of 2 with monster[20] of
		// "3" gives 3.2.
		speed += (0.4f * float.Parse(monster[20]));
		speedCache = speed;

		// Only independent monsters get their start facing; others keep the faceRight pose that
		// SetMonster set.
		if (independent){
			switch(startFacing){
				case 0:
					SetAnim("faceUp");
				break;
				case 1:
					SetAnim("faceRight");
				break;
				case 2:
					SetAnim("faceDown");
				break;
				case 3:
					SetAnim("faceLeft");
				break;
			}
		}
			
		// Looked up for every monster, because TryMoveToward, IsPositionOpen and Update all call
		// into the world loader.
		worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
	}

	/// <summary>
	/// Builds the monster from the given id, level and variant. Unlike Start it resets speed to a
	/// base of 2 before adding 0.4 per point of monster[20], so repeated calls do not stack.
	/// </summary>
	public void ManualGenerate(int id, int lv, string v){
		monId = id;
		monLv = lv;

		if (global == null){ global = GameObject.FindGameObjectWithTag("Global"); }
		monster = global.GetComponent<scriptMonsters>().GenerateEnemy(monId, monLv, v);

		//Set monster visual to whatever the index value is
		SetMonster(int.Parse(monster[0]), int.Parse(monster[11]));

		speed = 2.0f + (0.4f * float.Parse(monster[20]));
		speedCache = speed;

		if (independent){
			switch(startFacing){
				case 0:
					SetAnim("faceUp");
				break;
				case 1:
					SetAnim("faceRight");
				break;
				case 2:
					SetAnim("faceDown");
				break;
				case 3:
					SetAnim("faceLeft");
				break;
			}
		}
	}

	/// <summary>
	/// Stores the ground and object pixel arrays as given, replacing any earlier ones.
	/// </summary>
	public void SetCollisions(Color32[] cG, Color32[] cO){
		curSlatePixelsGround = cG;
		curSlatePixelsObj = cO;
	}

	/// <summary>
	/// Returns true when the monster is not map-bound or is in blitz. Otherwise the cell must lie
	/// in the world loader's current slate and the loader's check must return 0; for example (46.5,
	/// 10.5) gives the key "1,0".
	/// </summary>
	public bool IsPositionOpen(Vector3 pos){
		bool result = false;
		if (mapBound && !blitz){
			if (Mathf.FloorToInt(pos.x/45).ToString() + "," + Mathf.FloorToInt(pos.y/45).ToString() == worldLoader.GetComponent<scriptWorldLoader>().curSlate){
				if(worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(pos, true) == 0){
					result = true;
				}
			}
			else{
				result = false;
			}
		}
		else{
			result = true;
		}

		return result;
	}

	////Load Animations based on what direction it is walking
	public void SetAnim(string v){
		// Expects 36 sprites. Indices 0 to 3 are the high layer facing up, left, down and right, 4
		// to 7 the mid layer and 8 to 11 the low layer in the same order; adding 12 and 24 gives
		// the two stepping frames. Unknown names leave the frames unchanged.
		Sprite[] anims = global.GetComponent<scriptMonsters>().IndexToFollowSprites(index);

        // Walks alternate standing, step, standing, other step, so the loop in Update shows a
        // two-step cycle.
        if (v=="walkRight"){
            playAnimHigh[0] = anims[3];
            playAnimHigh[1] = anims[15];  
            playAnimHigh[2] = anims[3];
            playAnimHigh[3] = anims[27];
            playAnimMid[0] = anims[7];
            playAnimMid[1] = anims[19];  
            playAnimMid[2] = anims[7];
            playAnimMid[3] = anims[31];
            playAnimLow[0] = anims[11];
            playAnimLow[1] = anims[23];  
            playAnimLow[2] = anims[11];
            playAnimLow[3] = anims[35];
			dir = 1;
        }

        if (v=="walkLeft"){
            playAnimHigh[0] = anims[1];
            playAnimHigh[1] = anims[13];  
            playAnimHigh[2] = anims[1];
            playAnimHigh[3] = anims[25];
            playAnimMid[0] = anims[5];
            playAnimMid[1] = anims[17];  
            playAnimMid[2] = anims[5];
            playAnimMid[3] = anims[29];
            playAnimLow[0] = anims[9];
            playAnimLow[1] = anims[21];  
            playAnimLow[2] = anims[9];
            playAnimLow[3] = anims[33];
			dir = 3;
        }

        if (v=="walkUp"){
            playAnimHigh[0] = anims[0];
            playAnimHigh[1] = anims[12];  
            playAnimHigh[2] = anims[0];
            playAnimHigh[3] = anims[24];
            playAnimMid[0] = anims[4];
            playAnimMid[1] = anims[16];  
            playAnimMid[2] = anims[4];
            playAnimMid[3] = anims[28];
            playAnimLow[0] = anims[8];
            playAnimLow[1] = anims[20];  
            playAnimLow[2] = anims[8];
            playAnimLow[3] = anims[32];
			dir = 0;
        }

        if (v=="walkDown"){
            playAnimHigh[0] = anims[2];
            playAnimHigh[1] = anims[14];  
            playAnimHigh[2] = anims[2];
            playAnimHigh[3] = anims[26];
            playAnimMid[0] = anims[6];
            playAnimMid[1] = anims[18];  
            playAnimMid[2] = anims[6];
            playAnimMid[3] = anims[30];
            playAnimLow[0] = anims[10];
            playAnimLow[1] = anims[22];  
            playAnimLow[2] = anims[10];
            playAnimLow[3] = anims[34];
			dir = 2;
        }

		//Idles here

		if (v=="faceRight"){
            // Idles fill all four frames with the standing sprite, so the same animation loop
            // shows a still pose.
            playAnimHigh[0] = anims[3];
            playAnimHigh[1] = anims[3];  
            playAnimHigh[2] = anims[3];
            playAnimHigh[3] = anims[3];
            playAnimMid[0] = anims[7];
            playAnimMid[1] = anims[7];  
            playAnimMid[2] = anims[7];
            playAnimMid[3] = anims[7];
            playAnimLow[0] = anims[11];
            playAnimLow[1] = anims[11];  
            playAnimLow[2] = anims[11];
            playAnimLow[3] = anims[11];
			dir = 1;
        }

        if (v=="faceLeft"){
            playAnimHigh[0] = anims[1];
            playAnimHigh[1] = anims[1];  
            playAnimHigh[2] = anims[1];
            playAnimHigh[3] = anims[1];
            playAnimMid[0] = anims[5];
            playAnimMid[1] = anims[5];  
            playAnimMid[2] = anims[5];
            playAnimMid[3] = anims[5];
            playAnimLow[0] = anims[9];
            playAnimLow[1] = anims[9];  
            playAnimLow[2] = anims[9];
            playAnimLow[3] = anims[9];
			dir = 3;
        }

        if (v=="faceUp"){
            playAnimHigh[0] = anims[0];
            playAnimHigh[1] = anims[0];  
            playAnimHigh[2] = anims[0];
            playAnimHigh[3] = anims[0];
            playAnimMid[0] = anims[4];
            playAnimMid[1] = anims[4];  
            playAnimMid[2] = anims[4];
            playAnimMid[3] = anims[4];
            playAnimLow[0] = anims[8];
            playAnimLow[1] = anims[8];  
            playAnimLow[2] = anims[8];
            playAnimLow[3] = anims[8];
			dir = 0;
        }

        if (v=="faceDown"){
            playAnimHigh[0] = anims[2];
            playAnimHigh[1] = anims[2];  
            playAnimHigh[2] = anims[2];
            playAnimHigh[3] = anims[2];
            playAnimMid[0] = anims[6];
            playAnimMid[1] = anims[6];  
            playAnimMid[2] = anims[6];
            playAnimMid[3] = anims[6];
            playAnimLow[0] = anims[10];
            playAnimLow[1] = anims[10];  
            playAnimLow[2] = anims[10];
            playAnimLow[3] = anims[10];
			dir = 2;
        }
	}

    //Used to change the sprite to mimic another sprite
    public void SetMonster(int id, int palID){
        // index must be set first, because SetAnim at the end reads it.
        index = id;

		// Hit points come from a fresh GenerateEnemy for the current monId and monLv, held in
		// locals that hide the fields, so the field monster array is not replaced and id only
		// changes the sprites.
		GameObject global = GameObject.FindGameObjectWithTag("Global");
		string[] monster = global.GetComponent<scriptMonsters>().GenerateEnemy(monId, monLv, string.Empty);
		hpCur = float.Parse(monster[2]);
		hpTot = hpCur;

        // The renderers are cached in Start, so a call before Start sets hit points only; Start's
        // own call later applies the palette and pose.
        if(spriteCompMid != null){
			// A palette id of -1 turns on the hue-shift components instead of a fixed palette
			// texture.
			if (palID != -1){
            	spriteCompMid.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(palID));
            	spriteCompLow.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(palID));
            	spriteCompHigh.GetComponent<Renderer>().material.SetTexture("_Palette", global.GetComponent<scriptMonsters>().IndexToPalette(palID));
            	spriteCompMid.GetComponent<scriptHueShift>().enabled = false;
				spriteCompLow.GetComponent<scriptHueShift>().enabled = false;
				spriteCompHigh.GetComponent<scriptHueShift>().enabled = false;
			}else{
            	spriteCompMid.GetComponent<scriptHueShift>().enabled = true;
				spriteCompLow.GetComponent<scriptHueShift>().enabled = true;
				spriteCompHigh.GetComponent<scriptHueShift>().enabled = true;
			}

            SetAnim("faceRight");
        }
    }

	/// <summary>
	/// Spawns the destruct effect, adds experience to the lead party member through GiveExp, then
	/// removes the monster.
	/// </summary>
	public void Poof(){
		Instantiate(destruct, transform.position, Quaternion.identity);
		GiveExp();
		Destroy(gameObject);
	}

	/// <summary>
	/// Removes the shadow at once; Update then fades the sprites over one second and destroys the
	/// object.
	/// </summary>
	public void Fade(){
		Debug.Log("FADING");
		fading = true;
		Destroy(shadow);
		fadeTimer = 1.0f;
	}

	/// <summary>
	/// Only switches blitz on; a false first argument leaves blitz and destroyOnTouch as they were.
	/// </summary>
	public void SetBlitz(bool t, bool st){
		if (t){
			blitz = true;
			destroyOnTouch = st;
		}
	}

	/// <summary>
	/// Direction codes match dir: 0 up, 1 right, 2 down, 3 left, one unit each.
	/// </summary>
	public void TryMoveDirection(int d){
		switch(d){
			case 0: TryMoveToward(transform.position + Vector3.up); break;
			case 1: TryMoveToward(transform.position + Vector3.right); break;
			case 2: TryMoveToward(transform.position + Vector3.down); break;
			case 3: TryMoveToward(transform.position + Vector3.left); break;
		}
	}

	/// <summary>
	/// Plans only when standing on destination. The axis with the larger distance is tried first:
	/// for a target 3 right and 1 down it tries right, then left if right is blocked, and only if
	/// both fail does it try the vertical steps. Raycasts have no length limit, so a hit anywhere
	/// along the ray counts, and only objects rejected by CheckIfAcceptableTag block.
	/// </summary>
	public void TryMoveToward(Vector3 newDest){
		if (transform.position == destination){

			float diffX = newDest.x - transform.position.x;
			float diffY = newDest.y - transform.position.y;

			float absDiffX = Mathf.Abs(diffX);
			float absDiffY = Mathf.Abs(diffY);

			Vector3 nextStep = transform.position;
			Vector3 nextStep2 = transform.position;

			bool foundOpening = false;

			RaycastHit2D outInfo;

			if (absDiffX > absDiffY && absDiffX > 0){
				if (diffX > 0){
					//Right this good?
				    outInfo = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y), Vector2.right);
					Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), Vector3.right);
					if (outInfo.collider == null || CheckIfAcceptableTag(outInfo.collider.gameObject)){
						nextStep = transform.position + Vector3.right;
						nextStep2 = transform.position + (Vector3.right * 2.0f);
						SetAnim("walkRight");
						foundOpening = true;
					}
				}
				// Runs when the target is to the left, or when the right step was blocked.
				if (diffX < 0 || !foundOpening){
					//Left this good?
					outInfo = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y), Vector2.left);
					Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), Vector3.right);
					if (outInfo.collider == null || CheckIfAcceptableTag(outInfo.collider.gameObject)){
						nextStep = transform.position + Vector3.left;
						nextStep2 = transform.position + (Vector3.left * 2.0f);
						SetAnim("walkLeft");
						foundOpening = true;
					}
				}
			}
		
			// Vertical steps are tried when that axis is larger or nothing was found yet; when
			// both up and down are tried and open, the later down step overwrites the up step.
			if ((absDiffY >= absDiffX && absDiffY > 0) || !foundOpening){
				if (diffY > 0 || !foundOpening){
					//Up this good?
					outInfo = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y), Vector2.up);
					Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), Vector3.right);
					if (outInfo.collider == null || CheckIfAcceptableTag(outInfo.collider.gameObject)){
						nextStep = transform.position + Vector3.up;
						nextStep2 = transform.position + (Vector3.up * 2.0f);
						SetAnim("walkUp");
						foundOpening = true;
					}
				}
				if (diffY < 0 || !foundOpening){
					//Down this good?
					outInfo = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y), Vector2.down);
					Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), Vector3.right);
					if (outInfo.collider == null || CheckIfAcceptableTag(outInfo.collider.gameObject)){
						nextStep = transform.position + Vector3.down;
						nextStep2 = transform.position + (Vector3.down * 2.0f);
						SetAnim("walkDown");
						foundOpening = true;
					}
				}
			}
			if (nextStep != transform.position){
				// Snaps to the cell center with z of 0; from (3.5, 2.5) a right step gives (4.5,
				// 2.5).
				nextStep = new Vector3(Mathf.FloorToInt(nextStep.x) + 0.5f,Mathf.FloorToInt(nextStep.y) + 0.5f,0);
				if (IsPositionOpen(nextStep)){
					destination = nextStep;
				}else if (worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpenTop(nextStep) && IsPositionOpen(nextStep2)){
					//Can it jump over?
					destination = nextStep2;
					jumpMode = 1;
					jumpCount = 1.0f;
				}
			}

			// The cooldown is reset after every planning attempt, whether or not a destination was
			// chosen.
			moveCheck = (1.0f/speed);
		}
	}

	/// <summary>
	/// Only monsters marked destroyOnTouch react; they are removed with the effect but give no
	/// experience.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll) {
		if(destroyOnTouch){
			Instantiate(destruct, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Scout projectiles deal their amt as damage.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "ScoutProjectile"){
			Debug.Log("GOT HERE MON");
			Damage(other.gameObject.GetComponent<scriptScoutProjectile>().amt);
		}
	}

	/// <summary>
	/// Returns false only for another object tagged MonsterHerd, RandomEncounter, NPC or Object;
	/// the monster itself and any other tag are accepted.
	/// </summary>
	public bool CheckIfAcceptableTag(GameObject obj){
		bool result = true;

		if (obj != this.gameObject && obj.tag != null){
			if(obj.tag == "MonsterHerd" || obj.tag == "RandomEncounter" || obj.tag == "NPC" || obj.tag == "Object"){
				result = false;
				Debug.Log("Unacceptable tag");
			}
		}

		return result;
	}

	/// <summary>
	/// Adds entry 1 of the exp spread times monLv to party[0]. When its percent reaches 1,
	/// experience resets to 0 and the level rises by one, once per call.
	/// </summary>
	private void GiveExp(){
		int[] myParty = global.GetComponent<scriptMonsters>().party;

		//Get EXP per mon gave
		string[] expFromMon = global.GetComponent<scriptMonsters>().IndexToExpSpread(monId.ToString());
		float gainedExpAmt = (float.Parse(expFromMon[1]) * monLv);
		global.GetComponent<scriptMonsters>().InstanceSetExp(myParty[0], global.GetComponent<scriptMonsters>().InstanceToExp(myParty[0]) + gainedExpAmt);

		if (global.GetComponent<scriptMonsters>().InstanceToExpPercent(myParty[0]) >= 1.0f){
			global.GetComponent<scriptMonsters>().InstanceSetExp(myParty[0], 0);
			global.GetComponent<scriptMonsters>().InstanceSetLvl(myParty[0], global.GetComponent<scriptMonsters>().InstanceToLvl(myParty[0]) + 1);
			
			float exponent = global.GetComponent<scriptMonsters>().InstanceToGrowthRate(myParty[0]);

			double baseHp = global.GetComponent<scriptMonsters>().InstanceToBaseHP(myParty[0]);
			float attack = global.GetComponent<scriptMonsters>().InstanceToAtk(myParty[0]);
			float magic = global.GetComponent<scriptMonsters>().InstanceToMag(myParty[0]);
			float speed = global.GetComponent<scriptMonsters>().InstanceToSpeed(myParty[0]);
			float defence = global.GetComponent<scriptMonsters>().InstanceToDef(myParty[0]);
			float resist = global.GetComponent<scriptMonsters>().InstanceToRes(myParty[0]);

			// Average of the six stats; each stat's ratio to it sets its growth. With all stats 10
			// and a growth rate of 2, each stat gains 2 and base HP gains 20.
			float total = ((float)baseHp + attack + magic + speed + defence + resist) / 6.0f;

			double hpRatio = (baseHp/total);
			float aRatio = (attack/total);
			float mRatio = (magic/total);
			float spRatio = (speed/total);
			float deRatio = (defence/total);
			float reRatio = (resist/total);

			// The floor of 1 is applied after the ratios, so it only affects the base a gain is
			// added to.
			if (baseHp < 1){ baseHp = 1; }
			if (attack < 1){ attack = 1;}
			if (magic < 1){ magic = 1; }
			if (speed < 1){ speed = 1; }
			if (defence < 1){ defence = 1; }
			if (resist < 1){ resist = 1; }

			global.GetComponent<scriptMonsters>().InstanceSetBaseHP(myParty[0], baseHp + (exponent * (hpRatio*10.0f)));
			global.GetComponent<scriptMonsters>().InstanceSetAtk(myParty[0], attack + (exponent * aRatio));
			global.GetComponent<scriptMonsters>().InstanceSetMag(myParty[0], magic + (exponent * mRatio));
			global.GetComponent<scriptMonsters>().InstanceSetSpd(myParty[0], speed + (exponent * spRatio));
			global.GetComponent<scriptMonsters>().InstanceSetDef(myParty[0], defence + (exponent * deRatio));
			global.GetComponent<scriptMonsters>().InstanceSetRes(myParty[0], resist + (exponent * reRatio));
		}
	}

	/// <summary>
	/// Copies the record into a 1-by-26 array; a record with more than 26 entries would index past
	/// the end, and monster is null until Start or ManualGenerate runs.
	/// </summary>
	public string[,] GetMonsterData(){
		string[,] cont = new string[1,26];
		for (int i = 0; i < monster.Length; i++){
			cont[0, i] = monster[i];
		}
		return cont;
	}

	/// <summary>
	/// Multiplied by Screen.width in OnGUI: a 16-pixel texture with a true width of 320 on a
	/// 1280-pixel screen is drawn 64 pixels wide.
	/// </summary>
	public float GetDrawRatioWidth(float i){
		return (i/screenTruePixelWidth);
	}

	public float GetDrawRatioHeight(float i){
		return (i/screenTruePixelHeight);
	}

	public float GetHPRatio(){
		return (hpCur/hpTot);
	}

	/// <summary>
	/// Each hit turns the monster into a chaser and multiplies speed by 1.2 times speedCache,
	/// capped at 7: with both at 2, speed becomes 4.8. The boost and red tint last for the 10
	/// seconds of aggroTimer.
	/// </summary>
	public void Damage(float amt){
		hpCur -= amt;
		chaser = true;
		speed *= speedCache*1.2f;
		if (speed > 7){ speed = 7; } 
		aggro = true;
		aggroTimer = 10;
		global.GetComponent<scriptJukebox>().PlaySFX("sfxSlash");
		// Experience is floor(spread times level), then floor of that times 1.4: spread 5 at level
		// 3 gives 15, then 21. It goes to the whole party when partyExpShare is on, otherwise to
		// party[0].
		if(hpCur < 1){
			int givenExp = Mathf.FloorToInt(float.Parse(global.GetComponent<scriptMonsters>().IndexToExpSpread(monId.ToString())[1]) * monLv);
			givenExp = Mathf.FloorToInt((float)givenExp*1.4f);
			Debug.Log("Giving exp:" + givenExp);
			if (global.GetComponent<scriptUIHandler>().partyExpShare){
				global.GetComponent<scriptMonsters>().GivePartyExp(givenExp);
			}else{
				global.GetComponent<scriptMonsters>().GiveMonsterExp(global.GetComponent<scriptMonsters>().party[0], givenExp);
			}
			Instantiate(destruct, transform.position, Quaternion.identity);
			Instantiate(monsterBag, transform.position + Vector3.up, Quaternion.identity);
			Destroy(gameObject);
		}else{
			spriteObjectHigh.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
			spriteObjectMid.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
			spriteObjectLow.GetComponent<Renderer>().material.SetColor("_Color", Color.red);

			//Hack for getting map collisions on spawn
			if(curSlate == "0,0" && mapBound){
				// The slate key is rebuilt from the position, so this block runs again only while
				// the monster stands in slate 0,0.
				if (worldLoader == null){
					worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
				}
				SetCollisions(worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround, worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj);
				curSlate = Mathf.FloorToInt(transform.position.x/45).ToString() + "," + Mathf.FloorToInt(transform.position.y/45).ToString();
			}
		}
	}

	/// <summary>
	/// Both textures are anchored at the same point above the monster. GUI rectangles count y from
	/// the top while screen points count from the bottom, hence Screen.height minus y.
	/// </summary>
	void OnGUI(){
		//If independent, and a skull was defined
		if(independent && threatSkull != null){
			//Grab the camera
			if (mainCam == null){
				mainCam = GameObject.FindGameObjectWithTag("MainCamera");
			}

			//Get screen coords for world position
			Vector3 screenPos = mainCam.GetComponent<Camera>().WorldToScreenPoint(transform.position + new Vector3(-0.5f,1.3f,0));
			//Draw the threat skull
			GUI.DrawTexture(new Rect(screenPos.x, Screen.height-screenPos.y, Screen.width * GetDrawRatioWidth(threatSkull.texture.width), Screen.height * GetDrawRatioHeight(threatSkull.texture.height)), threatSkull.texture);
		}
		
		//If hp bar array has any sprites, and the monster has taken damage
		if (hpBar.Length > 0 && hpCur != hpTot){
			//Grab the camera
			if (mainCam == null){
				mainCam = GameObject.FindGameObjectWithTag("MainCamera");
			}

			//Get screen coords for world position
			Vector3 screenPos = mainCam.GetComponent<Camera>().WorldToScreenPoint(transform.position + new Vector3(-0.5f,1.3f,0));
			//Draw the background of the HP bar
			GUI.DrawTexture(new Rect(screenPos.x, Screen.height-screenPos.y, Screen.width * GetDrawRatioWidth(hpBar[0].texture.width), Screen.height * GetDrawRatioHeight(hpBar[0].texture.height)), hpBar[0].texture);
			
			//Initialize default bar color
			int barIndex = 1;

			//If the HP percentage is less than 50, use the low HP bar color
			if (hpCur/hpTot < 0.5){
				barIndex = 2;
			}

			//Draw the foreground of the HP bar ratio
			GUI.DrawTexture(new Rect(screenPos.x, Screen.height-screenPos.y, Screen.width * (GetDrawRatioWidth(hpBar[0].texture.width) * (hpCur/hpTot)), Screen.height * GetDrawRatioHeight(hpBar[0].texture.height)), hpBar[barIndex].texture);
		}
	}

	/// <summary>
	/// Timers fall first, so every check below sees this frame's values; the position step runs
	/// last and uses any destination set this frame.
	/// </summary>
	void Update()
	{
		//Cooldowns
		liveCount -= Time.deltaTime;
		fadeTimer -= Time.deltaTime;
		animCheck -= Time.deltaTime;
		moveCheck -= Time.deltaTime;
		aggroTimer -= Time.deltaTime;

		//Calm down once aggro runs out
		if (aggroTimer < 0){
			// aggroTimer starts at 0, so this runs every frame except during the 10 seconds after
			// a hit, holding speed at speedCache and the tint white.
			spriteObjectHigh.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			spriteObjectMid.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			spriteObjectLow.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			speed = speedCache;
		}

		//Fade, then Bye
		if (fading){
			// fadeTimer falls from 1 to 0 and is used directly as the _Transparent value.
			if(fadeTimer > 0){
				spriteCompMid.GetComponent<Renderer>().material.SetFloat("_Transparent", fadeTimer);
				spriteCompHigh.GetComponent<Renderer>().material.SetFloat("_Transparent", fadeTimer);
				spriteCompLow.GetComponent<Renderer>().material.SetFloat("_Transparent", fadeTimer);
			}else{
				Destroy(gameObject);
			}
		}

		//Periodic distance checks
		if (liveCount < 0){
			// These checks run only once per ttl seconds: farther than 8 units fades a rolled
			// monster, closer than 4 starts a chase unless cannotChase is set.
			if (Vector3.Distance(player.transform.position, this.transform.position) > 8 && !independent){
				Fade();
			}

			if (Vector3.Distance(player.transform.position, this.transform.position) < 4 && !chaser && !cannotChase){
				chaser = true;
				SetCollisions(worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsGround, worldLoader.GetComponent<scriptWorldLoader>().curSlatePixelsObj);
			}

			if ((killIfPlayerSafe && !player.GetComponent<scriptOWPlayer>().canEncounter)){
				Fade();
			}

			liveCount = ttl;
		}

		//If jumping
		if (jumpMode != 0){
			// Rising and falling each move 0.6 units at half of speed; at speed 4 that is 2 units
			// per second, so each half takes 0.3 s, within the one-second limit.
			jumpCount -= Time.deltaTime;

			//Rise
			if (jumpMode == 1){
				spriteContainer.transform.position = Vector3.MoveTowards(spriteContainer.transform.position,transform.position + new Vector3(0,0.6f,0), speed/2.0f * Time.deltaTime);
				if (spriteContainer.transform.position == transform.position + new Vector3(0,0.6f,0)){
					jumpMode = 2;
				}
			}
			
			if (jumpMode == 2){
				spriteContainer.transform.position = Vector3.MoveTowards(spriteContainer.transform.position,transform.position, speed/2.0f * Time.deltaTime);
				if (spriteContainer.transform.position == transform.position){
					jumpMode = 0;
				}
			}

			if (jumpCount < 0.0f){
				jumpMode = 0;
				spriteContainer.transform.position = transform.position;
			}
		}

		//Only move when the cooldown is up, the player can move and is not pushing, and this is a chaser
		if (moveCheck < 0.0f && player.GetComponent<scriptOWPlayer>().GetCanMove() && player.GetComponent<scriptOWPlayer>().pushing == null && chaser){
			// Each attempt aims at the player's current position and does nothing until the
			// previous step has been reached.
			TryMoveToward(player.transform.position);	
		}

		//Animate Sprite
		if (animCheck < 0.0f && playAnimMid[0] != null){
			// Frames are picked as the count falls, so they show in order 3, 2, 1, 0; with
			// animSpeed 1, values 0.9, 0.6, 0.3 and 0.1 pick frames 3, 2, 1 and 0. Only the
			// current frame's deltaTime is taken off, and only on steps 0.05 s apart, so the count
			// drains more slowly than real time.
			animBufferCount -= (1.0f * Time.deltaTime);
			if (animBufferCount < (animSpeed * 0.25f)){
				spriteCompMid.sprite = playAnimMid[0];
				spriteCompHigh.sprite = playAnimHigh[0];
				spriteCompLow.sprite = playAnimLow[0];
			}else if (animBufferCount < (animSpeed * 0.5f)){
				spriteCompMid.sprite = playAnimMid[1];
				spriteCompHigh.sprite = playAnimHigh[1];
				spriteCompLow.sprite = playAnimLow[1];
			}else if (animBufferCount < (animSpeed * 0.75f)){
				spriteCompMid.sprite = playAnimMid[2];
				spriteCompHigh.sprite = playAnimHigh[2];
				spriteCompLow.sprite = playAnimLow[2];
			}else if (animBufferCount < (animSpeed * 1.0f)){
				spriteCompMid.sprite = playAnimMid[3];
				spriteCompHigh.sprite = playAnimHigh[3];
				spriteCompLow.sprite = playAnimLow[3];
			}
			// Wraps back to the start of the cycle once the count passes zero.
			if (animBufferCount < 0.0f){
				animBufferCount = animSpeed;
			}

			animCheck = 0.05f;
		}
		
		//If not at its dest, move to dest
		if(transform.position != destination){
			// MoveTowards lands exactly on destination, which lets TryMoveToward's equality check
			// pass and plan the next step.
			transform.position = Vector3.MoveTowards(transform.position, destination, speed*Time.deltaTime);
		}
	}
}
