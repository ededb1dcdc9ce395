/*
 * Stages the thug finale: a theme plays, the camera pans, a surprise mark appears over the first
 * thug and he speaks, and then a battle is started. After the battle, CustomUpdate either lets the
 * thugs hop, talk and walk off north, or resets the cutscene. The end of the sequence restores the
 * overworld music and camera, sets "flagThugFinale" and destroys the cutscene. StartBattle builds
 * the enemy table, with optional moveset and palette overrides, plus the item list, and hands a
 * marker object to the battle transition.
 */
using UnityEngine;

public class script60ThugFinale : classCutscene {
	
	public GameObject[] thugs;
	public string[] dialogue;
	public GameObject surpriseMark;
	
	//Battle
	public int[] monsters;
	public int[] lvls;
	public string[] movesets;
	public string[] palettes;
	public string[] battleItems;
	public int[] battleItemsQuantity;
	public string songToPlay;
	public GameObject battleTransition;
	public string[] battleText;
	public Sprite[] battleBG;
	public Sprite tamerImg;
	
	
	/// <summary>
	/// Marker object given to the transition as destroyOnDefeat. Whether it still exists after the
	/// battle decides which way CustomUpdate branches.
	/// </summary>
	private GameObject flagHold;
	private float miscTimer;
	
	public override void RunStep(int s)
	{
		switch(s)
		{
			case 0:
				player.GetComponent<scriptOWPlayer>().Halt();
				global.GetComponent<scriptJukebox>().Play("ThugTheme");
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.right, 2);
				nextTrigger = "timer";
				ctimer = 1.5f;
			break;
			
			case 1:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[0]));
				nextTrigger = "messageComplete";
			break;
			
			case 2:
				Instantiate(surpriseMark, thugs[0].transform.position, Quaternion.identity);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
			
			case 3:
				thugs[0].GetComponent<scriptNPCClass>().FaceDirection(3);
				global.GetComponent<scriptScreenEffects>().CameraMove(Vector3.left, 2);
				nextTrigger = "timer";
				ctimer = 1.5f;
			break;
			
			case 4:
				thugs[0].GetComponent<scriptNPCClass>().Hop();
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[1]));
				nextTrigger = "messageComplete";
			break;
			
			case 5:
				// miscTimer is reset here, so the five-second wait in CustomUpdate counts from the
				// start of the battle.
				miscTimer = 0;
				StartBattle();
				nextTrigger = "timer";
				ctimer = 2f;
			break;
			
			case 6:
				// An empty trigger holds the sequence at step 6 until CustomUpdate changes step.
				nextTrigger = string.Empty;
			break;
			
			case 7:
				// Steps 7 to 9 make the second thug hop three times, 0.1 seconds apart.
				thugs[1].GetComponent<scriptNPCClass>().Hop();
				nextTrigger = "timer";
				ctimer = 0.1f;
			break;
			
			case 8:
				thugs[1].GetComponent<scriptNPCClass>().Hop();
				nextTrigger = "timer";
				ctimer = 0.1f;
			break;
			
			case 9:
				thugs[1].GetComponent<scriptNPCClass>().Hop();
				nextTrigger = "timer";
				ctimer = 0.1f;
			break;
			
			case 10:
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[2]));
				nextTrigger = "messageComplete";
			break;
			
			case 11:
				thugs[0].GetComponent<scriptNPCClass>().FaceDirection(1);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[3]));
				nextTrigger = "messageComplete";
			break;
			
			case 12:
				thugs[0].GetComponent<scriptNPCClass>().FaceDirection(3);
				global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText(dialogue[4]));
				nextTrigger = "messageComplete";
			break;
			
			case 13:
				thugs[0].GetComponent<scriptNPCClass>().Move(10, "north");
				thugs[1].GetComponent<scriptNPCClass>().Move(2, "west");
				nextTrigger = "timer";
				ctimer = 3f;
			break;
			
			case 14:
				thugs[1].GetComponent<scriptNPCClass>().Move(10, "north");
				nextTrigger = "timer";
				ctimer = 2f;
			break;
			
			case 15:
				global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
				global.GetComponent<scriptJukebox>().Play("Overworld");
				nextTrigger = "timer";
				ctimer = 2f;
			break;
			
			case 16:
				global.GetComponent<scriptScreenEffects>().CameraReset();
				player.GetComponent<scriptOWPlayer>().Free();
				GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().FadeIn();
				global.GetComponent<scriptEventBools>().SetValue("flagThugFinale", true);
				Destroy(gameObject);
				nextTrigger = "timer";
				ctimer = 0.5f;
			break;
		}
	}
	
	
	public override void CustomUpdate() {
		miscTimer += Time.deltaTime;
		// Checked only in step 6, at least five seconds after the battle started, and once no
		// object tagged "BattleScreen" remains.
		if(step == 6 && miscTimer > 5 && GameObject.FindGameObjectWithTag("BattleScreen") == null)
		{
			// Unity reports a destroyed object as null. If the transition has destroyed flagHold,
			// the scene goes on to step 7. Otherwise it goes to the else branch.
			if(flagHold == null)
			{
				step = 7;
				player.GetComponent<scriptOWPlayer>().Halt();
			}
			else
			{
				// Setting step to -1, clearing started and turning the thug back to direction 1
				// puts the cutscene back where it can be started again.
				step = -1;
				thugs[0].GetComponent<scriptNPCClass>().FaceDirection(1);
				started = false;
			}
		}
	}
	
	private void StartBattle()
	{
		string[,] generatedMonsters = new string[monsters.Length, 26];
		
		for(int i = 0; i < monsters.Length; i++)
		{
			string[] gMonster =  global.GetComponent<scriptMonsters>().GenerateEnemy(monsters[i], lvls[i], string.Empty);
			// A moveset or palette override is applied only when its array matches monsters in
			// length and the entry is non-empty. It replaces field 9 or field 11 of the generated
			// enemy.
			if(movesets.Length == monsters.Length)
				if(movesets[i] != null && movesets[i] != string.Empty)
					gMonster[9] = movesets[i];
			if(palettes.Length == monsters.Length)
				if(palettes[i] != null && palettes[i] != string.Empty)
					gMonster[11] = palettes[i];
			
			for(int j = 0; j < gMonster.Length; j++)
				generatedMonsters[i,j] = gMonster[j];
		}
		
		// A fresh marker is created for each battle, replacing any earlier reference.
		flagHold = new GameObject();
		
		player.GetComponent<scriptOWPlayer>().SetGeneratedMonster(generatedMonsters);
		player.GetComponent<scriptOWPlayer>().songToPlay = songToPlay;
		
		GameObject nTransition = Instantiate(battleTransition, new Vector2(player.transform.position.x - 2, player.transform.position.y + 1), Quaternion.identity) as GameObject;
		// Each item becomes a row of name and quantity as strings. battleItemsQuantity must be at
		// least as long as battleItems.
		string[,] itemsHold = new string[battleItems.Length, 2];
		for(int i = 0; i < battleItems.Length; i++)
		{
			itemsHold[i,0] = battleItems[i].ToString();
			itemsHold[i,1] = battleItemsQuantity[i].ToString();
		}
		nTransition.GetComponent<scriptBattleTransition>().items = itemsHold;
		nTransition.GetComponent<scriptBattleTransition>().warpToSafety = true;
		nTransition.GetComponent<scriptBattleTransition>().canFlee = false;
		nTransition.GetComponent<scriptBattleTransition>().tamerImage = tamerImg;
		nTransition.GetComponent<scriptBattleTransition>().backdrop = battleBG;
		nTransition.GetComponent<scriptBattleTransition>().destroyOnDefeat = flagHold;
	}
}
