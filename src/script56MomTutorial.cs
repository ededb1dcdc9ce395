/*
 * Runs the mom tutorial: mom turns to face the player, the screen fades out while the player, the
 * first follow monster and a separate mom set are placed, and then a scripted tutorial battle is
 * started. Afterwards the set is destroyed, the team is healed, "flagMomTutorial" is set and the
 * cutscene object destroys itself. RunStep handles the timed beats. OnGUI draws an overlay during
 * two of the steps. CustomUpdate resumes the sequence after the battle, because the battle step
 * leaves nextTrigger empty. StartBattle builds the enemy table from the monsters and lvls arrays.
 */
using UnityEngine;

public class script56MomTutorial : classCutscene {
	
	public string[] dialogue;
	public GameObject mom;
	
	public int[] monsters;
	public int[] lvls;
	public GameObject momSet;
	public Sprite tamerImg;
	public Texture2D[] momDetermine;
	
	public GameObject hidePrimigon;
	
	private GameObject flagHold;
	public GameObject battleTransition;
	private float miscTimer;
	private float animTimer;
	private GameObject fM;
	public Sprite[] battleBG;
	
	void OnGUI()
	{
		animTimer += Time.deltaTime;
		// The overlay appears only while step is 5 or 6. It is sized from the first texture
		// through the UI handler's draw ratios and fills from the top-left corner.
		if(step > 4 && step < 7)
		{
			// animTimer % 2 lies in [0, 2), so the index switches between 0 and 1 each second. At
			// animTimer 3.4, 3.4 % 2 = 1.4 gives frame 1. momDetermine therefore needs at least
			// two textures.
			GUI.DrawTexture(new Rect(0, 0, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(momDetermine[0].width) * Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(momDetermine[0].height) * Screen.height),  momDetermine[Mathf.FloorToInt(animTimer % 2)]);
		}
	}
	
	public override void RunStep(int s)
	{
		switch(s)
		{
			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				hidePrimigon.SetActive(false);
				
				// The mom object is looked up by name each time, with "npcMom2" as the second name
				// to try.
				mom = GameObject.Find("npcMom");
				if(mom == null)
					mom = GameObject.Find("npcMom2");
				
				// Horizontal offset is tested before vertical, each with a 0.1 dead zone. A player
				// to the right gets direction 1, to the left 3, below 2 and above 0. If the player
				// is within 0.1 on both axes, mom keeps her current facing.
				if(player.transform.position.x > mom.transform.position.x + 0.1f)
					mom.GetComponent<scriptNPCClass>().FaceDirection(1);
				else if(player.transform.position.x < mom.transform.position.x - 0.1f)
					mom.GetComponent<scriptNPCClass>().FaceDirection(3);
				else if(player.transform.position.y < mom.transform.position.y - 0.1f)
					mom.GetComponent<scriptNPCClass>().FaceDirection(2);
				else if(player.transform.position.y > mom.transform.position.y + 0.1f)
					mom.GetComponent<scriptNPCClass>().FaceDirection(0);
				
				nextTrigger = "timer";
				ctimer = 1.0f;
			break;
			
			case 1:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			
			case 2:
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				global.GetComponent<scriptEventBools>().SetValue("flagCanUseSynergy", true);
				ctimer = 3f;
				nextTrigger = "timer";
			break;
			
			case 3:
				// While the screen is black, the player is moved to a fixed position facing
				// direction 3. The follow monster is placed one tile above the player and given a
				// destination one tile to the left of that, so it faces the same way.
				player.GetComponent<scriptOWPlayer>().JumpTo(new Vector3(11.5f, 4.5f, 0));
				player.GetComponent<scriptOWPlayer>().FaceDirection(3);
				
				fM = GameObject.FindGameObjectWithTag("FollowMonster1");
					fM.GetComponent<scriptFollowMonster>().Chill();
					fM.transform.position = player.transform.position + Vector3.up;
					fM.GetComponent<scriptFollowMonster>().destination = player.transform.position + Vector3.up + Vector3.left;
					fM.GetComponent<scriptFollowMonster>().SetAnim("faceLeft");
				// The world loader and the object layer handler are both switched to layer 0, so
				// the new positions are seen on the same layer as mom's set.
				worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0, true);
				global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
				momSet.SetActive(true);
				ctimer = 1f;
				nextTrigger = "timer";
			break;
			
			case 4:
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				ctimer = 3f;
				nextTrigger = "timer";
			break;
			
			case 5:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]));
				nextTrigger = "messageComplete";
			break;
			
			case 6:
				ctimer = 0.5f;
				nextTrigger = "timer";
			break;
			
			case 7:
				// Setting step to 8 directly and leaving nextTrigger empty stalls the timed
				// sequence. Only CustomUpdate moves it on. miscTimer gives the battle five seconds
				// to bring up its screen before that check starts.
				StartBattle();
				miscTimer = 5f;
				nextTrigger = string.Empty;
				
				step = 8;
			break;
			
			case 8:
				nextTrigger = string.Empty;
			break;
			
			case 9:
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				nextTrigger = "timer";
				ctimer = 1f;
			break;
			
			case 10:
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]));
				nextTrigger = "messageComplete";
			break;
			
			case 11:
				global.GetComponent<scriptScreenEffects>().FadeToBlack();
				nextTrigger = "timer";
				ctimer = 1f;
			break;
			
			case 12:
				// The set is destroyed and the follow monster starts following again while the
				// screen is still black from step 11.
				Destroy(momSet.gameObject);
				fM.GetComponent<scriptFollowMonster>().ReFollow();
				global.GetComponent<scriptScreenEffects>().CameraReset();
				nextTrigger = "timer";
				ctimer = 4f;
			break;
			
			case 13:
				global.GetComponent<scriptScreenEffects>().FadeFromBlack();
				player.GetComponent<scriptOWPlayer>().Free();
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().JumpTo(player.transform.position + Vector3.up);
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().ReFollow();
				// Healing the team here means the tutorial battle has no lasting effect on the
				// party.
				global.GetComponent<scriptMonsters>().HealTeam();
				nextTrigger = "timer";
				ctimer = 1f;
				global.GetComponent<scriptEventBools>().SetValue("flagMomTutorial", true);
				hidePrimigon.SetActive(true);
				// The completion flag is set before the destroy call. Unity carries out Destroy at
				// the end of the frame, so the rest of this case still runs.
				Destroy(gameObject);
			break;
		}
	}
	
	
	/// <summary>
	/// miscTimer counts down every frame. Once it is below zero in step 8 and no object tagged
	/// "BattleScreen" is found, the battle is treated as over: the player is halted and step 9
	/// continues on a timer.
	/// </summary>
	public override void CustomUpdate() {
		miscTimer -= Time.deltaTime;
		if(step == 8 && miscTimer < 0 && GameObject.FindGameObjectWithTag("BattleScreen") == null)
		{
			player.GetComponent<scriptOWPlayer>().Halt();
			step = 9;
			nextTrigger = "timer";
		}
	}
	
	private void StartBattle()
	{
		// Each row holds one enemy's fields as returned by GenerateEnemy. The fixed width of 26
		// means a longer result would overflow its row. lvls must be at least as long as monsters.
		string[,] generatedMonsters = new string[monsters.Length, 26];
		
		for(int i = 0; i < monsters.Length; i++)
		{
			string[] gMonster =  global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);
			for(int j = 0; j < gMonster.Length; j++)
				generatedMonsters[i,j] = gMonster[j];
		}
		
		player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(generatedMonsters);
		
		// The transition is spawned two units left of and one unit above the player. It is set up
		// as tutorial 1 with no fleeing and no warp to safety, and it is given the tamer portrait
		// and the backdrop sprites.
		GameObject nTransition = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
		nTransition.GetComponent<scriptBattleTransition>().warpToSafety = false;
		nTransition.GetComponent<scriptBattleTransition>().canFlee = false;
		nTransition.GetComponent<scriptBattleTransition>().isTutorial = true;
		nTransition.GetComponent<scriptBattleTransition>().tutID = 1;
		nTransition.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
		nTransition.GetComponent<scriptBattleTransition>().backdrop = battleBG;
	}
}
