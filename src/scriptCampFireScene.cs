/*
 * Plays a timed campfire scene that heals the party. Setup halts the player, fades to black, and
 * fills the follower dummies with the party's monsters. It also copies the player's head sprite
 * and palette onto tamerHead, then starts phase 0. Update then steps through four timed phases:
 * reveal the scene, play the shooting star and heal, fade out, and finally fade in and free the
 * player.
 */
using UnityEngine;

public class scriptCampFireScene : MonoBehaviour {
	public GameObject tamerHead, shootingStar, global, player, playerHead;
	public AnimationClip animShootingStar;

	public GameObject[] monsterDummies;
	public GameObject allParts;
	float timer;
	/// <summary>
	/// A value of -1 means idle, so Update does nothing until Setup sets it to 0.
	/// </summary>
	int phase = -1;
	// Use this for initialization
	public void Setup(){
		player.GetComponent<scriptOWPlayer> ().Halt ();
		global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
		//Set monster sprites on player behind
		for (int i = 0; i < monsterDummies.Length; i++) {
			monsterDummies[i].GetComponent<scriptFollowMonsterDummy> ().Reset ();
		}
		int[] partyMonsters = global.GetComponent<scriptMonsters> ().GetPartyMonsters ();
		// Assumes monsterDummies has at least as many entries as the party has monsters.
		for (int i = 0; i < partyMonsters.Length; i++) {
			monsterDummies[i].GetComponent<scriptFollowMonsterDummy> ().SetMonster (partyMonsters[i],false); 
		}
		//Stare intensely off into space, waiting for destiny
		player.GetComponent<scriptOWPlayer> ().SetAnim ("faceDown");
		tamerHead.GetComponent<SpriteRenderer> ().sprite = playerHead.GetComponent<SpriteRenderer> ().sprite;
		// The palette texture is copied through the material so tamerHead's colours match the
		// player's head.
		tamerHead.GetComponent<Renderer> ().material.SetTexture ("_Palette", playerHead.GetComponent<Renderer> ().material.GetTexture ("_Palette"));
		phase=0;
		timer = 2f;
	}
	void Update () {
		timer-=Time.deltaTime;
		// Each case sets the delay for the next phase, for example 2 s dark, then 3 s, 3 s and 2
		// s. Phase 3 returns to -1 to stop.
		if (timer < 0 && phase > -1) {
			switch (phase) {
			case 0://Show party members
				if (timer < 0) {
					allParts.SetActive (true);
					global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
					timer = 3f;
					phase = 1;
				}
				break;
			case 1://Shooting Star
				if (timer < 0) {
					shootingStar.GetComponent<Animation> ().clip = animShootingStar;
					shootingStar.GetComponent<Animation> ().Play ();
					global.GetComponent<scriptMonsters> ().HealTeam ();
					global.GetComponent<scriptJukebox>().PlaySFX ("sfxTeamHeal");
					timer = 3f;
					phase = 2;
				}
				break;
			case 2://Hide party members
				if(timer<0){
					global.GetComponent<scriptScreenEffects> ().FadeToBlack ();
					timer=2f;
					phase=3;
				}	
				break;
			case 3://restore player movement
				if(timer<0){
					global.GetComponent<scriptScreenEffects> ().FadeFromBlack ();
					player.GetComponent<scriptOWPlayer> ().Free ();
					allParts.SetActive (false);
					phase = -1;
				}
				break;
			}
		}
	}
}
