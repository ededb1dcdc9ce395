/*
 * Fades epheal[3] and the fog sprites in and out, and plays a short frame animation on epheal[3].
 * Start makes epheal[3] and all fog fully transparent. The Trigger methods and Animate set flags
 * that Update turns into per-frame alpha or sprite changes. Every ramp moves 0.25 per second, so a
 * full fade takes 4 seconds. Once fadingOutFog is set, further fade-in changes to both ramps stop.
 */
using UnityEngine;

public class scriptDarkEpheal : MonoBehaviour {
	public GameObject[] epheal;
	public GameObject[] fog;
	private bool fadingIn, fadingOut, fadingFog;
	public bool fadingOutFog;
	public Sprite[] ephealAnim;
	private float alphaRamp,fogRamp;
	private bool animate;
	private float animRamp = 1.0f;

	// Use this for initialization
	void Start () {
		Color fore = epheal [3].GetComponent<SpriteRenderer> ().color;
		fore.a=0;
		epheal [3].GetComponent<SpriteRenderer> ().color = fore;
		for (int i = 0; i < fog.Length; i++) {
			Color cl = fog [i].GetComponent<SpriteRenderer> ().color;
			cl.a=0;
			fog [i].GetComponent<SpriteRenderer> ().color = cl;
		}
	}
	public void TriggerFadeIn(){
		fadingOut = false;
		fadingIn = true;
		alphaRamp = 0;
	}
	public void Animate(){
		animate = true;
		// Requires fog to have at least four entries. Vanish needs five.
		fog[3].GetComponent<SpriteRenderer>().sprite=null;
	}
	public void TriggerFadeOut(){
		// The fog fade-out always starts from full alpha 1, whatever fogRamp held before.
		fogRamp = 1;
		fadingOutFog = true;
	}
	public void TriggerFog(){
		fadingFog = true;
		fogRamp = 0;
	}
	public void Vanish(){
		fog [3].GetComponent<SpriteRenderer> ().enabled = false;
		fog [4].GetComponent<SpriteRenderer> ().enabled = false;
	}
	// Update is called once per frame
	void Update () {
		if (fadingIn && alphaRamp < 1 && !fadingOutFog) {
			alphaRamp += 0.25f * Time.deltaTime;
		}
		if (fadingOut && alphaRamp > 0 && !fadingOutFog) {
			alphaRamp -= 0.25f * Time.deltaTime;
		}
		if (fadingIn) {
			Color fore = epheal [3].GetComponent<SpriteRenderer> ().color;
			fore.a=alphaRamp;
			epheal [3].GetComponent<SpriteRenderer> ().color = fore;
		}
		if (animate) {
			animRamp-=Time.deltaTime;
			// animRamp starts at 1, and later checks override earlier ones within a frame. After
			// 0.15 s frame 1 shows, at 0.3 s frame 2, at 0.35 s frame 3 and at 0.5 s frame 4. From
			// 0.55 s on, the sprite is cleared.
			if(animRamp<1){
				epheal[3].GetComponent<SpriteRenderer>().sprite=ephealAnim[0];
			}
			if(animRamp<0.85){
				epheal[3].GetComponent<SpriteRenderer>().sprite=ephealAnim[1];
			}
			if(animRamp<0.7){
				epheal[3].GetComponent<SpriteRenderer>().sprite=ephealAnim[2];
			}
			if(animRamp<0.65){
				epheal[3].GetComponent<SpriteRenderer>().sprite=ephealAnim[3];
			}
			if(animRamp<0.5){
				epheal[3].GetComponent<SpriteRenderer>().sprite=ephealAnim[4];
			}
			if(animRamp<0.45){
				epheal[3].GetComponent<SpriteRenderer>().sprite=null;
			}
		}
		// Raises every fog sprite's alpha together until it reaches 1 or a fade-out begins.
		if (fadingFog && fogRamp < 1 && !fadingOutFog) {
			fogRamp += 0.25f * Time.deltaTime;
			for (int i = 0; i < fog.Length; i++) {
				Color cl = fog [i].GetComponent<SpriteRenderer> ().color;
				cl.a=fogRamp;
				fog [i].GetComponent<SpriteRenderer> ().color = cl;
			}
		}
		if (fadingOutFog ) {
			// Has no lower bound, so fogRamp keeps falling below 0 for as long as the flag stays
			// set.
			fogRamp -= 0.25f * Time.deltaTime;
			for (int i = 0; i < fog.Length; i++) {
				Color cl = fog [i].GetComponent<SpriteRenderer> ().color;
				cl.a=fogRamp;
				fog [i].GetComponent<SpriteRenderer> ().color = cl;
			}
		}
	}
}
