/*
 * Turns the play time from scriptUIHandler into a day phase and restyles the scene when the phase
 * changes. Each change sets the sky sprite, the camera colour lookup and bloom, and asks the spawn
 * controller to regenerate. Update calls Refresh about once a second while active, and
 * Toggle(true) forces one. MakeNight and MakeDay set a fixed look and clear active so the timed
 * refresh leaves it alone until MakeActive.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class scriptDayNightCycle : MonoBehaviour {

	public float playTime;
	public GameObject mainCamera;
	public GameObject spawnController;
	public GameObject sky;
	public GameObject[] clouds;
	public Sprite[] skies;
	public Sprite[] cloudSprites;
	public Texture2D dayLUT,morningLUT,eveningLUT,nightLUT;
	private int adjustedPlayTime,adjustedPlayTime2;
	private int curDayPhase = -1;
	private int adjustedPlayTime3;
	private float refreshTimer;
	public bool active,specialNight;

	public void Toggle(bool t){
		active = t;
		if(t){
			sky.GetComponent<SpriteRenderer>().enabled = true;
			for(int i = 0; i<clouds.Length; i++){
				clouds[i].GetComponent<SpriteRenderer>().enabled = true;
			}
			Refresh(true);
		}else{
			sky.GetComponent<SpriteRenderer>().enabled = false;
			// When switched off, the camera goes back to the day lookup.
			mainCamera.GetComponent<ColorCorrectionLookup>().Convert(dayLUT, "");
			for(int i = 0; i<clouds.Length; i++){
				clouds[i].GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}

	public int GetDayPhase(){
		// Gives the phase from the last active Refresh: 0 day, 1 evening, 2 night, 3 morning.
		return adjustedPlayTime3;
	}

	public void Refresh(bool force){
		if(active){
			playTime = GetComponent<scriptUIHandler>().GetPlayTime();
			specialNight= false;
			
			// Play time is in seconds. 5430 s gives 90 minutes, then 90 % 60 = 30, then 30 / 15 =
			// phase 2, so each phase lasts 15 minutes of a 60-minute cycle.
			adjustedPlayTime = Mathf.FloorToInt(playTime/60);
			adjustedPlayTime2 = Mathf.FloorToInt((adjustedPlayTime%60));
			adjustedPlayTime3 = Mathf.FloorToInt((adjustedPlayTime2/ 15));		
		
			if(curDayPhase != adjustedPlayTime3 || force){	
				// Bloom goes off first so that only the night case turns it back on.
				mainCamera.GetComponent<Bloom>().enabled = false;			
				switch(adjustedPlayTime3){
					case 0:
					sky.GetComponent<SpriteRenderer>().sprite = skies[0];
					mainCamera.GetComponent<ColorCorrectionLookup>().Convert(dayLUT, "");
					spawnController.GetComponent<scriptOWSpawnController>().Generate();
					break;case 1:
					sky.GetComponent<SpriteRenderer>().sprite = skies[1];
					mainCamera.GetComponent<ColorCorrectionLookup>().Convert(eveningLUT, "");
					spawnController.GetComponent<scriptOWSpawnController>().Generate();
					break;case 2:
					sky.GetComponent<SpriteRenderer>().sprite = skies[2];
					mainCamera.GetComponent<ColorCorrectionLookup>().Convert(nightLUT, "");
					mainCamera.GetComponent<Bloom>().enabled = true;
					mainCamera.GetComponent<Bloom>().bloomIntensity = 0.1f;
					// This works in minutes over a 420-minute span. At 400 minutes the phase is
					// night and 400 % 420 = 400 > 340, so specialNight is set.
					if(adjustedPlayTime % 420 > 340){
						specialNight = true;
					}	
					spawnController.GetComponent<scriptOWSpawnController>().Generate();
					break;case 3:
					sky.GetComponent<SpriteRenderer>().sprite = skies[3];
					mainCamera.GetComponent<ColorCorrectionLookup>().Convert(morningLUT, "");
					spawnController.GetComponent<scriptOWSpawnController>().Generate();
					break;
				}
				// Recording the applied phase stops the same look from being rebuilt every second.
				curDayPhase = adjustedPlayTime3;
			}
		}
	}

	public void MakeNight(){
		Debug.Log("Now night");
		sky.GetComponent<SpriteRenderer>().sprite = skies[2];
		mainCamera.GetComponent<ColorCorrectionLookup>().Convert(nightLUT, "");
		active = false;
	}
	public void MakeDay(){
		Debug.Log("Now day");
		sky.GetComponent<SpriteRenderer>().sprite = skies[0];
		mainCamera.GetComponent<ColorCorrectionLookup>().Convert(dayLUT, "");
		active = false;
	}
	public void MakeActive(){
		active = true;
	}

	void Update(){
		refreshTimer -= Time.deltaTime;
		if(refreshTimer < 0){
			if(active){
				Refresh(false);
			}
			// Refresh checks are held to one per second.
			refreshTimer = 1;
		}
	}
}
