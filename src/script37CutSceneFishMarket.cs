/*
 * Plays a scripted market scene as a chain of numbered steps, each a case in RunStep that moves
 * NPCs, the player and the camera, shows dialogue or spawns effects. A step then sets nextTrigger
 * to "timer" with ctimer seconds or to "messageComplete", and the inherited cutscene logic uses
 * that to decide when the next step runs. At step 55 the player picks a side: CustomUpdate reads
 * left, right and accept into bigChoice, and OnGUI draws the two choice panels. From step 56 most
 * steps branch on bigChoice, reading goodDialogue or badDialogue. The David side (bigChoice 0)
 * runs a battle through StartBattle, and CustomUpdate watches for its screen to close. Step 138
 * records the outcome in event flags.
 */
using UnityEngine;

/// <summary>
/// Runs one cutscene through the step, nextTrigger, ctimer, global, player and worldLoader members
/// that it inherits from classCutscene rather than declares. Together these members hold the
/// scene's progress and the services every step calls.
/// </summary>
public class script37CutSceneFishMarket : classCutscene
{
	/// <summary>
	/// Text keys for the shared opening, turned into display text by scriptNPCData.KeyToText. Steps
	/// 1 to 53 read indices 0 through 17, so the array needs at least 18 entries.
	/// </summary>
	public string [] dialogue;
	/// <summary>
	/// Keys read only when bigChoice is 0. The highest index any step reads is 42, so this array
	/// needs at least 43 entries.
	/// </summary>
	public string [] goodDialogue;
	/// <summary>
	/// Keys read only when bigChoice is 1. The highest index read is 21, so at least 22 entries are
	/// needed.
	/// </summary>
	public string [] badDialogue;

	/// <summary>
	/// NPC that takes part only after step 65 moves the scene to layer -1. Both branches walk and
	/// turn it through its scriptNPCClass component.
	/// </summary>
	public GameObject aber;
	/// <summary>
	/// Step 11 activates each crow and makes it live. Steps 12, 13 and 17 address indices 0, 1 and
	/// 2 directly, so the array needs at least three entries. Step 20 destroys every entry.
	/// </summary>
	public GameObject[] crows;
	/// <summary>
	/// Steps 10, 11 and 14 address indices 0 to 2 directly, while step 15 loops over the whole
	/// array. At each one it leaves a slash effect and then destroys the object.
	/// </summary>
	public GameObject [] gandits;
	/// <summary>
	/// Activated at step 23 and placed 5 units above gangsters[0]. The same object stays in use
	/// through both branches up to the final steps.
	/// </summary>
	public GameObject David;
	/// <summary>
	/// Indices 0 to 2 are addressed directly, so at least three entries are needed. Step 17 walks
	/// every thug 8 tiles west, and step 18 destroys them all.
	/// </summary>
	public GameObject [] thugs;
	/// <summary>
	/// Indices 0 to 3 are used. gangsters[0] is the one that moves and talks through both branches
	/// and is repositioned onto layer -1 at step 65. Step 122 destroys every entry.
	/// </summary>
	public GameObject [] gangsters;
	/// <summary>
	/// Step 63 reveals each gun by enabling its SpriteRenderer, with the same code in both
	/// branches.
	/// </summary>
	public GameObject [] guns;
	/// <summary>
	/// These are moved through scriptNPC, not scriptNPCClass. The David branch walks them 15 north
	/// and then 17 south; the gangster branch destroys them all at step 66.
	/// </summary>
	public GameObject [] showGirls;
	/// <summary>
	/// Activated at step 122 beside the player. CustomUpdate then drifts it upward every frame once
	/// step is past 123.
	/// </summary>
	public GameObject storkFly;		
	/// <summary>
	/// Step 41 switches on this object's Animator and scriptTimeToLive components.
	/// </summary>
	public GameObject sheet;
	/// <summary>
	/// Removed at step 122 along with the gangsters and thugs.
	/// </summary>
	public GameObject cart;

	/// <summary>
	/// Reaction prefabs are spawned at a character's position with Instantiate. This script keeps
	/// no reference to the copies it spawns.
	/// </summary>
	public GameObject surprisePopup;
	public GameObject questionPopup;
	/// <summary>
	/// OnGUI draws index bigChoice in the left panel and index 2 + bigChoice in the right one, so
	/// four sprites are needed. Both panels are sized from the texture at index 0.
	/// </summary>
	public Sprite [] bigQuestionSpr;
	public GameObject happyPopup;
	/// <summary>
	/// Shown at step 53, just before the choice, and hidden again at step 55.
	/// </summary>
	public GameObject shade;
	/// <summary>
	/// The gangster branch shows it at step 65, hides it at step 71 while David is carried, and
	/// shows it again at step 74 after putting him down.
	/// </summary>
	public GameObject davidRope;
	public GameObject slash;
	/// <summary>
	/// Used in both branches. Its scriptKeepInLineWithCam.offsetPos is the value CustomUpdate
	/// lowers to slide it down the screen.
	/// </summary>
	public GameObject aberFrame;

	//battle shenanigans
	public int [] monsters;
	/// <summary>
	/// Parallel to monsters. StartBattle reads lvls[i] for every monster index, so this array must
	/// be at least as long as monsters.
	/// </summary>
	public int [] lvls;
	/// <summary>
	/// Used only when this array is exactly as long as monsters. A null or empty entry keeps the
	/// moveset that GenerateEnemy produced.
	/// </summary>
	public string[] movesets;		//custom movesets
	/// <summary>
	/// Follows the same length and empty-entry rule as movesets, but overwrites slot 11 of the
	/// generated monster instead of slot 9.
	/// </summary>
	public string [] palettes;	//custom palettes
	/// <summary>
	/// Paired by index with battleItemsQuantity. Each pair becomes one row of name and quantity
	/// text in StartBattle, so the quantities must be at least as many as the items.
	/// </summary>
	public string [] battleItems; 
	public int [] battleItemsQuantity;

	/// <summary>
	/// Copied onto the player before the battle transition is spawned.
	/// </summary>
	public string songToPlay;
	/// <summary>
	/// Prefab that StartBattle instantiates and then configures with items, flags, backdrop and
	/// tamer image.
	/// </summary>
	public GameObject battleTransition;
	public string [] battleText;
	/// <summary>
	/// Handed to the transition as its backdrop, with tamerImg as its tamerImage.
	/// </summary>
	public Sprite [] battleBG;
	public Sprite tamerImg;

	/// <summary>
	/// Holds -1 until step 54 sets it to 0; during step 55 CustomUpdate sets it to 0 (left, David)
	/// or 1 (right, gangsters). Every branching step tests == 0 and == 1 in separate if blocks, so
	/// a value of -1 would run neither block.
	/// </summary>
	public int bigChoice = -1;
	/// <summary>
	/// A fresh empty GameObject is created on each StartBattle call and handed to the transition as
	/// destroyOnDefeat.
	/// </summary>
	private GameObject flagHold;
	/// <summary>
	/// CustomUpdate lowers this every frame and lets it go negative. It only paces the check for
	/// the end of the battle at step 60.
	/// </summary>
	private float miscTimer = 0;
	/// <summary>
	/// Cached at step 0 and zero until then. GetDrawRatioWidth and GetDrawRatioHeight divide by
	/// these values.
	/// </summary>
	private float screenTruePixelWidth, screenTruePixelHeight;
	/// <summary>
	/// Skin cached at step 0 and applied in OnGUI before the choice labels are drawn.
	/// </summary>
	private GUISkin myStyle;
	
	/// <summary>
	/// Each case starts its actions and then names what the next step waits for. "timer" waits on
	/// ctimer, "messageComplete" waits on the message box, and "" waits on CustomUpdate writing
	/// step itself. From case 56 on, most cases hold one if block per choice value.
	/// </summary>
	public override void RunStep(int s)
	{
		switch(s)
		{
		case 0:
			// The screen metrics and skin must be cached here, before step 55, because OnGUI's
			// size ratios divide by the metrics. Halt here is paired with Free at step 137.
			screenTruePixelWidth = global.GetComponent<scriptUIHandler>().screenTruePixelWidth;
			screenTruePixelHeight = global.GetComponent<scriptUIHandler>().screenTruePixelHeight;
			myStyle = global.GetComponent<scriptUIHandler>().chosenStyle;
			player.GetComponent<scriptOWPlayer>().Halt();

			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(3);
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 11);
			global.GetComponent<scriptJukebox>().Play("ThugTheme");
			// nextTrigger names what the cutscene waits for before the next step, and ctimer gives
			// the seconds for a "timer" wait, here 2.
			nextTrigger = "timer";
			ctimer = 2;
		break;

		case 1:
			gangsters[0].GetComponent<scriptNPCClass>().Hop();
			// KeyToText turns the key into display text. "messageComplete" holds this step until
			// that message is finished.
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
			nextTrigger = "messageComplete";
		break;

		case 2:
			//Thugs move
			thugs[1].GetComponent<scriptNPCClass>().FaceDirection(1);
			thugs[0].GetComponent<scriptNPCClass>().Move(2, "south");
			thugs[2].GetComponent<scriptNPCClass>().Move(2, "south");
			nextTrigger = "timer";
			ctimer = 1;
		break;

		case 3:
			thugs[0].GetComponent<scriptNPCClass>().FaceDirection(1);
			thugs[1].GetComponent<scriptNPCClass>().FaceDirection(1);
			thugs[2].GetComponent<scriptNPCClass>().Move(1, "east");
			nextTrigger = "timer";
			ctimer = 1.5f;
		break;

		case 4:
			gangsters[3].GetComponent<scriptNPCClass>().FaceDirection(3);
			thugs[0].GetComponent<scriptNPCClass>().Hop();
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]));
			nextTrigger = "messageComplete";
		break;

		case 5:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]));
			nextTrigger = "messageComplete";
		break;

		case 6:
			thugs[1].GetComponent<scriptNPCClass>().FaceDirection(2);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]));
			nextTrigger = "messageComplete";
		break;

		case 7:
			thugs[1].GetComponent<scriptNPCClass>().Move(1, "east");
			thugs[2].GetComponent<scriptNPCClass>().Move(1, "east");
			gangsters[0].GetComponent<scriptNPCClass>().Move(1, "west");
			nextTrigger = "timer";
			ctimer = 1.5f;
		break;

		case 8:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]));
			nextTrigger = "messageComplete";
		break;

		case 9:
			thugs[0].GetComponent<scriptNPCClass>().Hop();
			nextTrigger = "timer";
			ctimer = 1;
		break;

		case 10:
			gandits[0].GetComponent<scriptNPCClass>().Move(6, "south");
			gandits[1].GetComponent<scriptNPCClass>().Move(6, "south");
			gandits[2].GetComponent<scriptNPCClass>().Move(6, "south");
			nextTrigger = "timer";
			ctimer = 2.4f;
		break;

		case 11:
			gandits[0].GetComponent<scriptNPCClass>().FaceDirection(1);
			gandits[1].GetComponent<scriptNPCClass>().FaceDirection(1);
			gandits[2].GetComponent<scriptNPCClass>().FaceDirection(1);

			// Every crow is both activated and made live. Steps 12 and 13 then address the first
			// three individually.
			for(int i = 0; i < crows.Length; i++)
			{
				crows[i].SetActive(true);
				crows[i].GetComponent<scriptNPCClass>().SetLive(true);
			}
			gangsters[0].GetComponent<scriptNPCClass>().Hop();
			nextTrigger = "timer";
			ctimer = 1;
		break;

		case 12:
			crows[0].GetComponent<scriptNPCClass>().Move(6, "north");
			crows[1].GetComponent<scriptNPCClass>().Move(6, "north");
			crows[2].GetComponent<scriptNPCClass>().Move(6, "north");
			nextTrigger = "timer";
			ctimer = 2;
		break;

		case 13:
			crows[0].GetComponent<scriptNPCClass>().FaceDirection(3);
			crows[1].GetComponent<scriptNPCClass>().FaceDirection(3);
			crows[2].GetComponent<scriptNPCClass>().FaceDirection(3);

			// The crows tackle first; step 14 then has the gandits tackle, and step 15 removes the
			// gandits, each step half a second apart.
			crows[0].GetComponent<scriptNPCClass>().Tackle("west");
			crows[1].GetComponent<scriptNPCClass>().Tackle("west");
			crows[2].GetComponent<scriptNPCClass>().Tackle("west");

			nextTrigger = "timer";
			ctimer = 0.5f;
		break;

		case 14:
			gandits[0].GetComponent<scriptNPCClass>().Tackle("west");
			gandits[1].GetComponent<scriptNPCClass>().Tackle("west");
			gandits[2].GetComponent<scriptNPCClass>().Tackle("west");
			nextTrigger = "timer";
			ctimer = 0.5f;
		break;

		case 15:
			// The slash is spawned from each gandit's position before Destroy removes that object
			// at the end of the frame.
			for(int i = 0; i < gandits.Length; i++)
			{
				Instantiate(slash, gandits[i].transform.position, Quaternion.identity);
				Destroy(gandits[i].gameObject);
			}

			nextTrigger = "timer";
			ctimer = 4;
		break;

		case 16:
			// The player keeps their current x and lands at y 19.5.
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(player.transform.position.x, 19.5f, 0));
			Instantiate(surprisePopup, thugs[0].transform.position, Quaternion.identity);
			Instantiate(surprisePopup, thugs[1].transform.position, Quaternion.identity);
			Instantiate(surprisePopup, thugs[2].transform.position, Quaternion.identity);
			nextTrigger = "timer";
			ctimer = 2;
		break;

		case 17:
			// The thugs walk 8 tiles west while the crows go 9. After 2.5 seconds step 18 destroys
			// every thug.
			for(int i = 0; i < thugs.Length; i++)
			{
				thugs[i].GetComponent<scriptNPCClass>().Move(8, "west");
			}

			crows[0].GetComponent<scriptNPCClass>().Move(9, "west");
			crows[1].GetComponent<scriptNPCClass>().Move(9, "west");
			crows[2].GetComponent<scriptNPCClass>().Move(9, "west");
			nextTrigger = "timer";
			ctimer = 2.5f;
		break;

		case 18:
			for(int i = 0; i < thugs.Length; i++)
			{
				Destroy(thugs[i].gameObject);
			}

			nextTrigger = "timer";
			ctimer = 1.5f;
		break;

		case 19:
			// The player walks 6 tiles right while the camera pans back 1 to the left; the step
			// allows 5 seconds for this.
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 6);
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 1);
			nextTrigger = "timer";
			ctimer = 5;
		break;

		case 20:
			// Step 20 destroys the crows that were activated back at step 11.
			for(int i = 0; i < crows.Length; i++)
			{
				Destroy(crows[i].gameObject);
			}

			gangsters[0].GetComponent<scriptNPCClass>().Move(3, "west");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[5]));
			nextTrigger = "messageComplete";
		break;

		case 23:
			Instantiate(surprisePopup, gangsters[0].transform.position, Quaternion.identity);
			Instantiate(surprisePopup, player.transform.position, Quaternion.identity);
			global.GetComponent<scriptJukebox>().Play("DavidTheme");
			// David is activated and placed 5 units above gangsters[0]. At step 24 he walks 4
			// tiles south at speed 5, which leaves him 1 tile above the gangster before he tackles
			// at step 25.
			David.SetActive(true);
			David.GetComponent<scriptNPCClass>().SetLive(true);
			David.transform.position = gangsters[0].transform.position + new Vector3(0,5,0);
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;

		case 24:
			David.GetComponent<scriptNPCClass>().SetSpeed(5);
			David.GetComponent<scriptNPCClass>().Move(4, "south");
			ctimer = 1.5f;
			nextTrigger = "timer";
		break;

		case 25:
			// The tackle at step 25 is followed by gangsters[0] stepping 1 tile south at step 26,
			// then turning with a surprise popup at step 27.
			David.GetComponent<scriptNPCClass>().Tackle("south");
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;
		
		case 26:
			gangsters[0].GetComponent<scriptNPCClass>().Move(1, "south");
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;
		
		case 27:
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
			Instantiate(surprisePopup, gangsters[0].transform.position, Quaternion.identity);
			ctimer = 1;
			nextTrigger = "timer";
		break;
		
		case 28:
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 1;
			nextTrigger = "timer";
		break;

		case 29:
			global.GetComponent<scriptJukebox>().Play("ThugTheme");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[6]));
			nextTrigger = "messageComplete";
		break;

		case 30:
			// David's facing runs 3, 2, 3 at half-second intervals before dialogue[7]. Steps 35 to
			// 37 repeat the same pattern before dialogue[9].
			David.GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;

		case 31:
			David.GetComponent<scriptNPCClass>().FaceDirection(2);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;
		
		case 32:
			David.GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;

		case 33:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[7]));
			nextTrigger = "messageComplete";
		break;

		case 34:
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[8]));
			nextTrigger = "messageComplete";
		break;
		
		case 35:
			David.GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;

		case 36:
			David.GetComponent<scriptNPCClass>().FaceDirection(2);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;
		
		case 37:
			David.GetComponent<scriptNPCClass>().FaceDirection(3);
			ctimer = 0.5f;
			nextTrigger = "timer";
		break;

		case 38:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[9]));
			nextTrigger = "messageComplete";
		break;

		case 39:
			// David walks 6 tiles east at speed 4 while the camera pans 3 right. Step 44 pans it 3
			// back left, so the net camera shift is zero.
			David.GetComponent<scriptNPCClass>().SetSpeed(4);
			David.GetComponent<scriptNPCClass>().Move(6, "east");
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 3);
			ctimer = 1.8f;
			nextTrigger = "timer";
		break;

		case 40:
			David.GetComponent<scriptNPCClass>().FaceDirection(2);
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;
		
		case 41:
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(1);
			// Enabling both components here starts the sheet's animation and its time-to-live
			// behaviour together.
			sheet.GetComponent<Animator>().enabled = true;
			sheet.GetComponent<scriptTimeToLive>().enabled = true;
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;
		
		case 42:
			David.GetComponent<scriptNPCClass>().Move(1, "west");
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;

		case 43:
			// The question popup spawns at David's position, which is one tile west of where step
			// 39 left him because of the move at step 42.
			Instantiate(questionPopup, David.transform.position, Quaternion.identity);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[10]));
			nextTrigger = "messageComplete";
		break;

		case 44:
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 3);
			player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 2);
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;
		
		case 45:
			player.GetComponent<scriptOWPlayer>().FaceDirection(2);
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;
		
		case 46:
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);
			ctimer = 0.8f;
			nextTrigger = "timer";
		break;

		case 47:
			David.GetComponent<scriptNPCClass>().Move(1, "west");
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[11]));
			nextTrigger = "messageComplete";
		break;
		
		case 48:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[12]));
			nextTrigger = "messageComplete";
		break;

		case 49:
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[13]));
			nextTrigger = "messageComplete";
		break;

		case 50:
			Instantiate(questionPopup, gangsters[0].transform.position, Quaternion.identity);
			player.GetComponent<scriptOWPlayer>().FaceDirection(2);
			Instantiate(questionPopup, David.transform.position, Quaternion.identity);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[14]));
			nextTrigger = "messageComplete";
		break;

		case 51:
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[15]));
			nextTrigger = "messageComplete";
		break;
		
		case 52:
			David.GetComponent<scriptNPCClass>().Move(2, "west");
			player.GetComponent<scriptOWPlayer>().FaceDirection(1);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[16]));
			nextTrigger = "messageComplete";
		break;
		
		case 53:
			// The shade goes up with the last opening line, dialogue[17], and stays through step
			// 54.
			shade.SetActive(true);
			global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[17]));
			nextTrigger = "messageComplete";
		break;
		
		case 54:
			// Preselects the David side. OnGUI draws nothing while bigChoice is -1, so this makes
			// the panels appear as soon as step 55 runs.
			bigChoice = 0;
			nextTrigger = "messageComplete";
		break;
		
		case 55:
			shade.SetActive(false);
			ctimer = 0.5f;
			// An empty trigger means no timer or message advances this step. Instead CustomUpdate
			// writes step = 56 when accept is pressed, and OnGUI draws the panels only while step
			// is 55.
			nextTrigger = "";
		break;

		//ATTACK THE GANGSTERS!
		case 56:
			// From here on both blocks are written out for each step, and only the one matching
			// bigChoice runs.
			if(bigChoice == 0)
			{

				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[0]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(2);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[0]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 57:
			if(bigChoice == 0)
			{
				gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
				player.GetComponent<scriptOWPlayer>().FaceDirection(2);
				Instantiate(questionPopup, gangsters[0].transform.position, Quaternion.identity);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[1]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				Instantiate(questionPopup, David.transform.position, Quaternion.identity);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[1]));	
				nextTrigger = "messageComplete";
			}
		break;
				
		case 58:
			if(bigChoice == 0)
			{
				gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[2]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				// While the David branch shows goodDialogue[2], the gangster branch only pauses 2
				// seconds before badDialogue[2] at step 59.
				nextTrigger = "timer";
				ctimer = 2;
			}
		break;
		
		case 59:
			if(bigChoice == 0)
			{
				gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
				// Starts the battle, clears the trigger so nothing auto-advances, and jumps
				// straight to step 60. Setting miscTimer to 5 delays CustomUpdate's first
				// battle-screen check by five seconds.
				StartBattle();
				nextTrigger = "";
				miscTimer = 5;
				step = 60;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[2]));	
				nextTrigger = "messageComplete";
			}
		break;

		//WAITS FOR BATTLE TO END BEFORE PROCEEDING
		case 60:
			// Does nothing itself. For the David branch, CustomUpdate moves step to 61 once no
			// object tagged BattleScreen remains.
			if(bigChoice == 0)
			{
				
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 61:
			if(bigChoice == 0)
			{
				// The fade from black follows the battle's return; the story continues with
				// goodDialogue[4].
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[4]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 62:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[5]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 63:
			if(bigChoice == 0)
			{
				gangsters[1].GetComponent<scriptNPCClass>().FaceDirection(3);
				gangsters[2].GetComponent<scriptNPCClass>().FaceDirection(3);
				gangsters[3].GetComponent<scriptNPCClass>().FaceDirection(3);

				// The same reveal runs in both branches: the other three gangsters turn and every
				// gun sprite appears.
				for(int i = 0; i < guns.Length; i++)
				{
					guns[i].GetComponent<SpriteRenderer>().enabled = true;
				}

				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				gangsters[1].GetComponent<scriptNPCClass>().FaceDirection(3);
				gangsters[2].GetComponent<scriptNPCClass>().FaceDirection(3);
				gangsters[3].GetComponent<scriptNPCClass>().FaceDirection(3);

				for(int i = 0; i < guns.Length; i++)
				{
					guns[i].GetComponent<SpriteRenderer>().enabled = true;
				}

				nextTrigger = "timer";
				ctimer = 2;
			}
		break;

		case 64:
			if(bigChoice == 0)
			{
				// The fade to black here covers the teleport at step 65, which happens 2 seconds
				// later.
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}
		break;

		case 65:
			// The player lands at a fixed point, David 1 unit below them and gangsters[0] 4 units
			// to their left. Step 65 switches the player, the world loader and the object layer
			// handler to layer -1 together, and step 122 switches all three back to 0.
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(234.5f, -16.5f, 0));
			David.transform.position = player.transform.position + new Vector3(0, -1, 0);
			gangsters[0].transform.position = player.transform.position + new Vector3(-4, 0, 0);

			player.GetComponent<scriptOWPlayer>().SetLayer(-1);
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(-1, false);
			global.GetComponent<scriptObjectLayerHandler>().SetLayer(-1);
			player.GetComponent<scriptOWPlayer>().FaceDirection(3);

			// In the gangster branch, the player jumps 3 units further left, David is placed 2
			// units right with the rope shown, and gangsters[0] is parked at the world origin.
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(2);
				player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(231.5f, -16.5f, 0));
				David.transform.position = player.transform.position + new Vector3(2, 0, 0);
				davidRope.SetActive(true);
				gangsters[0].transform.position = Vector3.zero;

				player.GetComponent<scriptOWPlayer>().FaceDirection(1);

			}

			David.SetActive(true);
			// Each NPC's layer is set to -1 to match the player and world before SetLive is
			// called.
			David.GetComponent<scriptNPCClass>().layer = -1;
			David.GetComponent<scriptNPCClass>().SetLive(true);
			David.SetActive(true);
			David.GetComponent<scriptNPCClass>().FaceDirection(3);

			gangsters[0].SetActive(true);
			gangsters[0].GetComponent<scriptNPCClass>().layer = -1;
			gangsters[0].GetComponent<scriptNPCClass>().SetLive(true);
			gangsters[0].SetActive(true);
			gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(1);

			// The camera is reset after all of the step's repositioning, so it frames the player's
			// new location.
			global.GetComponent<scriptScreenEffects>().CameraReset();
			
			nextTrigger = "timer";
			ctimer = 4;
		break;

		case 66:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 1;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();

				// Only the gangster branch destroys the show girls; the David branch still walks
				// them at steps 70 and 72.
				for(int i = 0; i < showGirls.Length; i++)
				{
					Destroy(showGirls[i].gameObject);
				}

				Instantiate(surprisePopup, David.transform.position, Quaternion.identity);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[3]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 67:
			if(bigChoice == 0)
			{

			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[4]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 68:
			if(bigChoice == 0)
			{

			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(4, "south");
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 69:
			if(bigChoice == 0)
			{

			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[5]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 70:
			if(bigChoice == 0)
			{
				for(int i = 0; i < showGirls.Length; i++)
				{
					// They walk 15 tiles north here and 17 south at step 72, ending 2 tiles south
					// of where they started.
					showGirls[i].GetComponent<scriptNPC>().Move(15, "north");
				}
				nextTrigger = "timer";
				ctimer = 5;
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 1);
				nextTrigger = "timer";
				ctimer = 1.4f;
			}	
		break;

		case 71:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 3;
			}
			if(bigChoice == 1)
			{
				// Parenting David to the player, with a small local offset and sortingOrder 12,
				// makes him ride along during step 72's 9-tile walk up. The rope is hidden while
				// he is carried.
				David.transform.parent = player.transform;
				David.GetComponent<scriptNPCClass>().SetAnim("Aux1");
				David.transform.localPosition = new Vector3(0.03f, -0.1f, 0);
				David.GetComponent<SpriteRenderer>().sortingOrder = 12;
				davidRope.SetActive(false);
				nextTrigger = "timer";
				ctimer = 2;
			}	
		break;

		case 72:
			if(bigChoice == 0)
			{

				for(int i = 0; i < showGirls.Length; i++)
				{
					showGirls[i].GetComponent<scriptNPC>().Move(17, "south");
				}
				nextTrigger = "timer";
				ctimer = 1;
			}
			if(bigChoice == 1)
			{
				// The walk is 9 tiles, with 8 seconds allowed before step 73.
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 9);
				nextTrigger = "timer";
				ctimer = 8;
			}	
		break;

		case 73:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[6]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 74:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().SetSpeed(2);
				aber.GetComponent<scriptNPCClass>().Move(4, "south");
				nextTrigger = "timer";
				ctimer = 3;
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(1);
				// Unparenting must happen before David's world position is set. He is then placed
				// 1 unit right of the player, with the rope shown again.
				David.transform.parent = null;
				David.transform.position = player.transform.position + Vector3.right;
				davidRope.SetActive(true);
				David.GetComponent<scriptNPCClass>().FaceDirection(3);
				nextTrigger = "timer";
				ctimer = 0.8f;
			}
		break;

		case 75:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 1;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
				// The camera pans 1 up while aber walks 9 tiles north, with 6.5 seconds allowed.
				aber.GetComponent<scriptNPCClass>().Move(9, "north");
				nextTrigger = "timer";
				ctimer = 6.5f;
			}
		break;

		case 76:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[7]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}	
		break;

		case 77:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().Move(9, "north");
				player.GetComponent<scriptOWPlayer>().FaceDirection(2);
				David.GetComponent<scriptNPCClass>().FaceDirection(0);

			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[6]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 78:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[8]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[7]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 79:
			if(bigChoice == 0)
			{
				// The camera rises 10 while the player and David walk 2 tiles left; step 80 then
				// walks both 10 tiles north.
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 10);
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 2);
				David.GetComponent<scriptNPCClass>().Move(2, "west");
				nextTrigger = "timer";
				ctimer = 1.5f;

			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(1, "east");
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 80:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.up, 10);
				David.GetComponent<scriptNPCClass>().Move(10, "north");
				nextTrigger = "timer";
				ctimer = 5;
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(1, "south");
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[8]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 81:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[9]));	
				// This message step moves on after a 0.8 second timer, not on messageComplete.
				nextTrigger = "timer";
				ctimer = 0.8f;
			}
			if(bigChoice == 1)
			{
				David.GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[9]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 82:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 1);
				David.GetComponent<scriptNPCClass>().Move(1, "east");
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(1, "north");
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 83:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(3);
				David.GetComponent<scriptNPCClass>().FaceDirection(3);
				aber.GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[10]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(3, "west");
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 84:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[11]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().FaceDirection(3);
				David.GetComponent<scriptNPCClass>().FaceDirection(3);
				aber.GetComponent<scriptNPCClass>().FaceDirection(2);
				nextTrigger = "timer";
				ctimer = 0.5f;
			}	
		break;

		case 85:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().FaceDirection(0);
				David.GetComponent<scriptNPCClass>().Hop();
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[12]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[10]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 86:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[13]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[11]));	
				nextTrigger = "messageComplete";
			}	
		break;
		
		case 87:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().Hop();
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[14]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				Instantiate(questionPopup, David.transform.position, Quaternion.identity);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[12]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 88:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().Move(2, "west");
				aber.GetComponent<scriptNPCClass>().SetSpeed(4);
				nextTrigger = "timer";
				ctimer = 1.2f;
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().Move(2, "east");
				nextTrigger = "timer";
				ctimer = 2.5f;
			}	
		break;
		
		case 89:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(2);
				nextTrigger = "timer";
				ctimer = 0.5f;
			}
			if(bigChoice == 1)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(0);
				nextTrigger = "timer";
				ctimer = 1.8f;
			}	
		break;

		case 90:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 3;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}	
		break;
		
		case 91:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().Move(2, "east");
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[15]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				// The gangster branch activates aberFrame after its fade back in. Step 93 then
				// places the frame at the player, and CustomUpdate slides it during that step.
				aberFrame.SetActive(true);
				nextTrigger = "timer";
				ctimer = 1;
			}	
		break;

		case 92:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[16]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[13]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 93:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
			}
			if(bigChoice == 1)
			{
				aberFrame.SetActive(true);
				// CustomUpdate lowers this frame's offset while step is 93 in this branch.
				aberFrame.transform.position = player.transform.position;
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 2;
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[14]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 94:
			if(bigChoice == 0)
			{
				aberFrame.SetActive(true);
				// The offset starts at y 4. During step 95, CustomUpdate lowers it by 0.5 per
				// second until it is no longer above -2.2. From 4 that is 6.2 units, about 12.4
				// seconds, unless the step moves on first.
				aberFrame.GetComponent<scriptKeepInLineWithCam>().offsetPos = new Vector3(0, 4, 0);
				aberFrame.transform.position = player.transform.position;
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[15]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 95:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[17]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}	
		break;

		case 96:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				aberFrame.SetActive(false);
				nextTrigger = "timer";
				ctimer = 0.5f;
			}	
		break;

		case 97:
			if(bigChoice == 0)
			{
				// The frame is removed once the scene has faded back in at step 97.
				Destroy(aberFrame.gameObject);
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				aber.GetComponent<scriptNPCClass>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[18]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}	
		break;

		case 98:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[19]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}	
		break;

		case 99:
			if(bigChoice == 0)
			{
				Instantiate(surprisePopup, David.transform.position, Quaternion.identity);
				aber.GetComponent<scriptNPCClass>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[20]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}	
		break;

		case 100:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[21]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 2;
			}	
		break;

		case 101:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[22]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
				aber.GetComponent<scriptNPCClass>().Move(2, "south");
				nextTrigger = "timer";
				ctimer = 2f;
			}	
		break;

		case 102:
			if(bigChoice == 0)
			{
				Instantiate(surprisePopup, David.transform.position, Quaternion.identity);
				aber.GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[23]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[16]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 103:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[17]));	
				nextTrigger = "messageComplete";
			}	
		break;

		case 104:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 3;
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
				nextTrigger = "timer";
				ctimer = 0.8f;
			}	
		break;

		case 105:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[25]));	
				nextTrigger = "messageComplete";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				David.GetComponent<scriptNPCClass>().Struggle(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[18]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 106:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 107:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{
				nextTrigger = "timer";
				ctimer = 2;
			}
		break;

		case 108:
			if(bigChoice == 0)
			{

			}
			if(bigChoice == 1)
			{

			}
		break;

		case 109: //head back
			if(bigChoice == 0)
			{
				// The compound assignment first moves aber 8 units down, then puts gangsters[0] at
				// that same new position.
				gangsters[0].transform.position = aber.transform.position += new Vector3(0, -8, 0);
				nextTrigger = "timer";
				ctimer = 1;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 110:
			if(bigChoice == 0)
			{
				Destroy(aberFrame.gameObject);
				global.GetComponent<scriptScreenEffects>().CameraReset();
				// aber is placed one unit left of the player and one unit above.
				aber.transform.position = player.transform.position + new Vector3(-1, 1, 0); 

				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 1;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 111:
			if(bigChoice == 0)
			{
				gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(1);
				nextTrigger = "timer";
				ctimer = 0.5f;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 112:
			if(bigChoice == 0)
			{
				gangsters[0].GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[26]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 113:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[27]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 114:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
				gangsters[0].GetComponent<scriptNPCClass>().Move(6, "north");
				aber.GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[28]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 115:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[29]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 116:
			if(bigChoice == 0)
			{
				aber.GetComponent<scriptNPCClass>().FaceDirection(0);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[30]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 117:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().Move(1, "west");
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.left, 1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[31]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 118:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
				David.GetComponent<scriptNPCClass>().Move(1, "south");
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[32]));	
				ctimer = 2;
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[19]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 119:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[33]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 1);
				ctimer = 2;
				nextTrigger = "timer";
			}
		break;

		case 120:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[34]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[20]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 121:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.down, 5);
				David.GetComponent<scriptNPCClass>().Move(5, "south");
				// All three walk 5 tiles south as the screen fades to black, which covers the
				// teleport at step 122.
				gangsters[0].GetComponent<scriptNPCClass>().Move(5, "south");
				
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				ctimer = 2;
				nextTrigger = "timer";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				ctimer = 2;
				nextTrigger = "timer";
			}
		break;

		case 122:
			// Restores layer 0 on the player, world loader and object layer handler, undoing step
			// 65. The player then jumps to a fixed point back on the main layer.
			player.GetComponent<scriptOWPlayer>().SetLayer(0);
			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, false);
			global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
			player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(600.5f, 19.5f, 0));
			if(bigChoice == 0)
			{
				// Only the David branch places him 2 units left of the player and makes him live
				// on layer 0.
				David.transform.position = player.transform.position + new Vector3(-2, 0, 0);
				David.SetActive(true);
				David.GetComponent<scriptNPCClass>().layer = 0;
				David.GetComponent<scriptNPCClass>().SetLive(true);
				David.SetActive(true);
				David.GetComponent<scriptNPCClass>().FaceDirection(3);
			}
			
			global.GetComponent<scriptScreenEffects>().CameraReset();
			global.GetComponent<scriptScreenEffects>().FadeFromBlack();
			global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.up, 1);
			player.GetComponent<scriptOWPlayer>().FaceDirection(0);
			David.GetComponent<scriptNPCClass>().FaceDirection(0);
			global.GetComponent<scriptScreenEffects>().CameraReset();

			storkFly.SetActive(true);
			// The stork starts 1.5 units left of the player and keeps its own height. CustomUpdate
			// lifts it from step 124 onward.
			storkFly.transform.position = new Vector3(player.transform.position.x - 1.5f, storkFly.transform.position.y, 0);
			// The scene's gangsters, the thugs and the cart are destroyed here, while the screen
			// is still fading in.
			for(int i = 0; i < gangsters.Length; i++)
			{
				Destroy(gangsters[i].gameObject);
			}

			for(int i = 0; i < thugs.Length; i++)
			{
				Destroy(thugs[i].gameObject);
			}

			Destroy(cart.gameObject);

			ctimer = 4;
			nextTrigger = "timer";

		break;

		case 123:
			// The diagonal camera move runs in both branches before the branch's message is shown.
			global.GetComponent<scriptScreenEffects>().CameraMove(new Vector3(-1,1,0), 2);
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[35]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(badDialogue[21]));	
				nextTrigger = "messageComplete";
			}
		break;

		case 124:
			if(bigChoice == 0)
			{
				// The David theme returns for the David branch's closing beats.
				global.GetComponent<scriptJukebox>().Play("DavidTheme");
				ctimer = 5;
				nextTrigger = "timer";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 125:
			if(bigChoice == 0)
			{
				ctimer = 5;
				nextTrigger = "timer";
			}
			if(bigChoice == 1)
			{

			}
		break;
		
		case 126:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.down, 2);
				David.GetComponent<scriptNPCClass>().FaceDirection(1);
				player.GetComponent<scriptOWPlayer>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[36]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 127:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().FaceDirection(1);
				player.GetComponent<scriptOWPlayer>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[37]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 128:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[38]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 129:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[39]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 130:
			if(bigChoice == 0)
			{
				nextTrigger = "timer";
				ctimer = 2;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 131:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[40]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 132:
			if(bigChoice == 0)
			{
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[41]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 133:
			if(bigChoice == 0)
			{
				Instantiate(happyPopup, David.transform.position, Quaternion.identity);
				nextTrigger = "timer";
				ctimer = 4;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 134:
			if(bigChoice == 0)
			{
				player.GetComponent<scriptOWPlayer>().WalkTo(Vector3.right, 2);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(goodDialogue[42]));	
				nextTrigger = "messageComplete";
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 135:
			if(bigChoice == 0)
			{
				David.GetComponent<scriptNPCClass>().Move(8, "north");
				nextTrigger = "timer";
				ctimer = 4;
			}
			if(bigChoice == 1)
			{

			}
		break;

		case 136:
			if(bigChoice == 0)
			{
				// Both branches send the camera back to its base before control returns at step
				// 137.
				global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
				nextTrigger = "timer";
				ctimer = 1f;
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
				nextTrigger = "timer";
				ctimer = 1f;
			}
		break;

		case 137:
			// Free undoes step 0's Halt. The overworld music and a camera reset come with it.
			global.GetComponent<scriptJukebox>().Play("Overworld");
			player.GetComponent<scriptOWPlayer>().Free();
			global.GetComponent<scriptScreenEffects>().CameraReset();
			nextTrigger = "timer";
			ctimer = 1;
		break;

		case 138:
			if(bigChoice == 0)
			{
				// flagDavidSide or flagGangsterSide records which side was taken, and
				// flagDecisionMade is set in either case.
				global.GetComponent<scriptEventBools>().SetValue("flagDavidSide", true);
			}
			if(bigChoice == 1)
			{
				global.GetComponent<scriptEventBools>().SetValue("flagGangsterSide", true);
			}
			
			global.GetComponent<scriptEventBools>().SetValue("flagDecisionMade", true);
		break;
		}

	}

	/// <summary>
	/// Draws the two choice panels only while step is 55 and a choice value exists. The left panel
	/// sits at 15% of screen width and the right at 54%, both at 10% of screen height, and each is
	/// sized from the index-0 texture scaled by the ratio helpers.
	/// </summary>
	public void OnGUI()
	{
		if(step == 55 && bigChoice != -1)
		{
			int good, bad;
			good = bigChoice;
			// With bigChoice 0 the panels use sprites 0 and 2; with 1 they use sprites 1 and 3.
			// Each side swaps its sprite as the choice moves.
			bad = 2 + bigChoice;
			GUI.DrawTexture(new Rect(Screen.width * 0.15f, Screen.height * 0.1f, GetDrawRatioWidth(bigQuestionSpr[0].texture.width) * Screen.width,
			GetDrawRatioHeight(bigQuestionSpr[0].texture.height) * Screen.height), bigQuestionSpr[good].texture);
			GUI.DrawTexture(new Rect(Screen.width * 0.54f, Screen.height * 0.1f, GetDrawRatioWidth(bigQuestionSpr[0].texture.width) * Screen.width,
			GetDrawRatioHeight(bigQuestionSpr[0].texture.height) * Screen.height), bigQuestionSpr[bad].texture);

			GUI.skin = myStyle;
			// The current GUI color is saved so the black labels do not tint whatever else is
			// drawn after this.
			Color col = GUI.color;

			GUI.color = Color.black;
			GUI.Label(new Rect(Screen.width * 0.18f, Screen.height * 0.14f, 
			Screen.width * 0.3f, Screen.height * 0.2f), "Side with David?");	
			
			GUI.Label(new Rect(Screen.width * 0.57f, Screen.height * 0.14f, 
			Screen.width * 0.3f, Screen.height * 0.2f), "Side with the Gangsters?");		

			GUI.color = col;

		}
	}

	/// <summary>
	/// Converts a texture size in the game's true pixels into a fraction of the screen. A
	/// 160-pixel-wide texture with screenTruePixelWidth 320 gives 0.5, which OnGUI multiplies by
	/// Screen.width to get half the screen width.
	/// </summary>
	public float GetDrawRatioWidth(float i)
	{
		return i/screenTruePixelWidth;
	}

	public float GetDrawRatioHeight(float i)
	{
		return i/screenTruePixelHeight;
	}
	
	/// <summary>
	/// Runs per-frame work the step switch cannot do by itself: the choice input, the check for the
	/// end of the battle, the aberFrame slide and the stork's rise.
	/// </summary>
	public override void CustomUpdate()
	{
		miscTimer -= Time.deltaTime;
		if(step == 55)
		{
			// The right, left and accept checks run in that order within a frame. If left and
			// right are both pressed in one frame, left wins; accept in that same frame commits
			// the value just set.
			if(global.GetComponent<scriptInputManager>().OnButtonDown("right"))
			{
				bigChoice = 1;
			}

			if(global.GetComponent<scriptInputManager>().OnButtonDown("left"))
			{
				bigChoice = 0;
			}

			if(global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
			{
				step = 56;
			}
		}

		// While step is 60, this checks every 0.2 seconds, after the initial 5-second delay,
		// whether any object tagged BattleScreen is left. When none is found it moves the cutscene
		// to step 61.
		if(step == 60 && miscTimer < 0)
		{
			if(GameObject.FindGameObjectWithTag("BattleScreen") == null)
			{
				step = 61;
			}
			miscTimer = 0.2f;
		}

		// The slide runs only on the David branch's step 95 or the gangster branch's step 93.
		// Lowering offsetPos.y by deltaTime/2 moves the frame at 0.5 units per second until y is
		// no longer above -2.2.
		if((bigChoice == 0 && step == 95) || (bigChoice == 1 && step == 93))
		{
			Vector3 meoff = aberFrame.GetComponent<scriptKeepInLineWithCam>().offsetPos;
			if(meoff.y > -2.2f)
			{
				meoff.y -= Time.deltaTime/2f;
				aberFrame.GetComponent<scriptKeepInLineWithCam>().offsetPos = meoff;
			}
		}

		if(step > 123)
		{
			// MoveTowards with a target one unit up and deltaTime as its limit moves the stork up
			// at 1 unit per second for as long as step is past 123.
			storkFly.transform.position = Vector3.MoveTowards(storkFly.transform.position, storkFly.transform.position + Vector3.up, Time.deltaTime);
		}
		
	}

	/// <summary>
	/// Builds the enemy table and the item list, then spawns and configures the battle transition
	/// next to the player. Step 59 calls this on the David branch only.
	/// </summary>
	private void StartBattle()
	{
	
		// One row per monster, with 26 string columns. The copy below assumes GenerateEnemy
		// returns at most 26 entries.
		string [,] monsterList = new string [monsters.Length, 26];
		for(int i = 0; i < monsters.Length; i++)
		{
			// GenerateEnemy is called with the species from monsters and the level from lvls at
			// the same index, plus an empty string.
			string [] gennedMonster = global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], "");
		
			if(movesets.Length == monsters.Length)
			{
				if(movesets[i] != null && movesets[i] != "")
				{
					gennedMonster[9] = movesets[i];		//Custom moveset?
				}
			}

			if(palettes.Length == monsters.Length)
			{
				if(palettes[i] != null && palettes[i] != "")
				{
					gennedMonster[11] = palettes[i];		//Custom palettes
				}
			}

			// Copies the generated, possibly customised, entries into row i of the table.
			for (int j = 0; j < gennedMonster.Length; j++)
			{	
				monsterList[i,j] = gennedMonster[j];
			}
		}
		
		// The new empty object is later handed to the transition as destroyOnDefeat.
		flagHold = new GameObject();
		player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(monsterList);
		player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
		// The transition appears 2 units left of the player and 1 unit above.
		GameObject transit = (GameObject)Instantiate(battleTransition, 
		new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity);

		string [,] heldItems = new string[battleItems.Length,2];
		for(int i = 0; i < battleItems.Length; i++)
		{
			heldItems[i,0] = battleItems[i];
			// Concatenating with "" turns the quantity into text, so a quantity of 3 becomes "3"
			// in column 1 beside the item name.
			heldItems[i,1] = battleItemsQuantity[i] + "";
		}

		transit.GetComponent<scriptBattleTransition>().items = heldItems;
		// Both flags are set false for this battle, and the destroyOnDefeat object, backdrop and
		// tamer image follow below.
		transit.GetComponent<scriptBattleTransition>().warpToSafety = false;
		transit.GetComponent<scriptBattleTransition>().canFlee = false;

		transit.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
		transit.GetComponent<scriptBattleTransition>().backdrop = battleBG;
		transit.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
		
	}
}
