/*
 * Runs the flight map: a cursor that the player steers over a map to pick a travel point, then
 * either sends the player there or closes in view-only mode. TurnOn must run first, because it
 * caches the screen sizes that the GUI scaling divides by, freezes the overworld player, dresses
 * the cursor in the player's head, legs and palette, fades random encounters that are not marked
 * independent, and reveals only the map points whose event flags are set. Update moves the cursor
 * from held direction buttons. The 2D trigger callbacks keep destination, destinationName and
 * safeSpot in step with whichever "MapPoint" the cursor overlaps. Accept (or cancel in pointer
 * mode) starts a fade to black and a 2-second timer, after which the flight UI is toggled off.
 */
using UnityEngine;


public class scriptMapStorkLift : MonoBehaviour {

	/// <summary>
	/// World position the player is jumped to on accept; copied from the overlapped map point and
	/// reset to zero when nothing is selected.
	/// </summary>
	public Vector3 destination;

	/// <summary>
	/// Taken from the same map point; on accept it becomes the player's save point and chooses the
	/// track the jukebox plays.
	/// </summary>
	private Vector3 safeSpot;

	/// <summary>
	/// fadeOut is set by accept or cancel; once timer, which counts down every frame, drops below
	/// zero, Update closes the flight UI.
	/// </summary>
	private bool fadeOut;

	private float timer;

	public GameObject global;

	public GameObject player;

	public GameObject worldLoader;

	public GameObject playerIndicator;
	public GameObject playerLegs;

	public Sprite locationNameBackdrop;

	private GUISkin chosenStyle;

    /// <summary>
    /// "..." means no point is selected; accept is ignored while the name equals it, and the GUI
    /// label shows it as is.
    /// </summary>
    private string destinationName = "...";

    public GameObject pointMill;
    public GameObject pointCrossroads;
    public GameObject pointNioKio;
    public GameObject pointCharity;
    public GameObject pointHumanism;
    public GameObject pointEmpathy;
    public GameObject pointAppenton;
    public GameObject pointFrobec;
    public GameObject pointHewston;


    /// <summary>
    /// isRaptor widens the downward limit in Update; isPointer disables accept, enables cancel and
    /// hides the cursor sprites.
    /// </summary>
    public bool isRaptor;
    public bool isPointer;

    /// <summary>
    /// Filled in by TurnOn from the UI handler, so the GetDrawRatio methods depend on TurnOn having
    /// run.
    /// </summary>
    private float screenTruePixelWidth;
	private float screenTruePixelHeight;

	void Start(){
 		chosenStyle = global.GetComponent<scriptUIHandler>().chosenStyle;

    }

    public void SetRaptor(bool t){
    	isRaptor = t;
    }

    /// <summary>
    /// TurnOn resets isPointer to false and re-enables these sprites, so pointer mode only holds if
    /// this is called after TurnOn.
    /// </summary>
    public void SetPointer(bool t){
    	isPointer = t;
		GetComponent<SpriteRenderer>().enabled = false;

		playerIndicator.SetActive(false);
		playerLegs.SetActive(false);
    }

    /// <summary>
    /// Turns a pixel size into a fraction of the reference width, which OnGUI multiplies by
    /// Screen.width; e.g. a 400 px texture with a true width of 1600 gives 0.25, drawn 320 px wide
    /// on a 1280 px screen.
    /// </summary>
    public float GetDrawRatioWidth(float i){
		return i/screenTruePixelWidth;
   	}

   	public float GetDrawRatioHeight(float i){
		return i/screenTruePixelHeight;
   	}

	public void TurnOn(){
		screenTruePixelHeight = global.GetComponent<scriptUIHandler>().screenTruePixelHeight;
		screenTruePixelWidth = global.GetComponent<scriptUIHandler>().screenTruePixelWidth;

 		// Start point is at the top edge, matching the 3.4 upper limit used in Update.
 		transform.position = new Vector3(-0.6f,3.4f,0f);

 		// The overworld player is held still with no encounters while the map is open; accept
 		// frees it again.
 		player.GetComponent<scriptOWPlayer>().canEncounter = false;
		player.GetComponent<scriptOWPlayer>().Halt();

		GetComponent<SpriteRenderer>().enabled = true;

		playerIndicator.SetActive(true);
		playerLegs.SetActive(true);
		playerIndicator.GetComponent<SpriteRenderer>().sprite = player.GetComponent<scriptOWPlayer>().GetHeadSprite();
		playerLegs.GetComponent<SpriteRenderer>().sprite = player.GetComponent<scriptOWPlayer>().GetLegsSprite();

		// The same palette texture goes to both pieces so the cursor is coloured like the player.
		Texture t = player.GetComponent<scriptOWPlayer>().GetPaletteTexture();
		playerIndicator.GetComponent<Renderer>().material.SetTexture("_Palette",t);
		playerLegs.GetComponent<Renderer>().material.SetTexture("_Palette",t);


		isPointer = false;

		GameObject[] randomEncounters;
		randomEncounters = GameObject.FindGameObjectsWithTag("RandomEncounter");
		for(int i=0; i<randomEncounters.Length; i++){
		if(randomEncounters[i].GetComponent<scriptRandomEncounter>().independent == false)
			randomEncounters[i].GetComponent<scriptRandomEncounter>().Fade();
		}

		// Clears any selection left over from an earlier flight before the map points are shown
		// again.
		destinationName = "...";
		destination = new Vector3(0f,0f,0f);
		fadeOut = false;

		// Every point is hidden first and then re-shown per flag, so a point whose flag is unset
		// stays hidden even if it was visible last time.
		pointMill.SetActive(false);
		pointCrossroads.SetActive(false);
		pointNioKio.SetActive(false);
		pointHewston.SetActive(false);
		pointHumanism.SetActive(false);
		pointEmpathy.SetActive(false);
		pointFrobec.SetActive(false);
		pointAppenton.SetActive(false);
		pointCharity.SetActive(false);
		pointHumanism.SetActive(false);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyMill") == true)
            pointMill.SetActive(true);

		if(global.GetComponent<scriptEventBools>().GetValue("flagFlyCrossroads") == true)
            pointCrossroads.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyNioKio") == true)
            pointNioKio.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyHumanism") == true)
            pointHumanism.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyHewston") == true)
            pointHewston.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyEmpathy") == true)
            pointEmpathy.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyFrobec") == true)
            pointFrobec.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyAppenton") == true)
            pointAppenton.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyCharity") == true)
            pointCharity.SetActive(true);

        if(global.GetComponent<scriptEventBools>().GetValue("flagFlyHumanism") == true)
            pointHumanism.SetActive(true);
	}

     void OnTriggerEnter2D(Collider2D other) {
    	Debug.Log("Entering Trigger of:" + other.gameObject.tag);

        // With overlapping points, the most recently entered one becomes the selection.
        if(other.gameObject.tag == "MapPoint") {
    		destination = other.gameObject.GetComponent<scriptMapPoint>().destination;
    		destinationName = other.gameObject.GetComponent<scriptMapPoint>().spotName;
    		safeSpot = other.gameObject.GetComponent<scriptMapPoint>().safeSpot;
        }
     }

     void OnTriggerExit2D(Collider2D other) {
    	Debug.Log("Entering Trigger of:" + other.gameObject.tag);

        if(other.gameObject.tag == "MapPoint") {
        	// Clears only when the point being left is the selected one (matched by name), so
        	// leaving an older overlapped point keeps the newer selection.
        	if(other.gameObject.GetComponent<scriptMapPoint>().spotName == destinationName){
	    		destinationName = "...";
	    		destination = new Vector3(0f,0f,0f);
        	}
        }
     }

     /// <summary>
     /// Draws the name backdrop near the bottom of the screen, scaled by the ratio helpers, then
     /// prints the destination name in black and restores the previous GUI colour.
     /// </summary>
     void OnGUI () {
    	chosenStyle.label.alignment = TextAnchor.MiddleCenter;
        GUI.skin = chosenStyle;

        GUI.DrawTexture(new Rect(Screen.width*(0.27f), Screen.height*(0.83f), GetDrawRatioWidth(locationNameBackdrop.texture.width) * Screen.width, GetDrawRatioHeight(locationNameBackdrop.texture.height) * Screen.height), locationNameBackdrop.texture);

		Color tempColor = GUI.color;
		GUI.color = Color.black;
		GUI.Label(new Rect(Screen.width*(0.245f),Screen.height*(0.845f),Screen.width*(0.50f),Screen.height*(0.10f)),destinationName);
		GUI.color = tempColor;
     }

    void Update(){

		timer -= Time.deltaTime;

		// Builds a target one unit away along each held axis; MoveTowards caps travel at 5 units
		// per second, so holding right and up from (0,0) aims at (1,1) but still moves only
		// 5·deltaTime per frame.
		Vector3 internalDestination = transform.position;

		if(global.GetComponent<scriptInputManager>().OnButtonHold("right")){
	    	if(transform.localPosition.x < 2.5f)
	    		internalDestination += Vector3.right;
		}

		if(global.GetComponent<scriptInputManager>().OnButtonHold("left")){
	    	if(transform.localPosition.x> -2.5f)
	    		internalDestination += Vector3.left;
		}

		if(global.GetComponent<scriptInputManager>().OnButtonHold("up")){
	    	if(transform.localPosition.y < 3.4f)
	    		internalDestination += Vector3.up;
		}

		if(global.GetComponent<scriptInputManager>().OnButtonHold("down")){
	    	// Down uses world position, unlike the local checks above: the limit is 0.2 normally
	    	// and -3.7 when isRaptor is set.
	    	if(transform.position.y > 0.2f || (transform.position.y > -3.7f && isRaptor))
	    		internalDestination += Vector3.down;
		}

		transform.position = Vector3.MoveTowards(transform.position,internalDestination,5f * Time.deltaTime);

		// Accept needs a selected point and no pointer mode. It jumps the player, puts both layer
		// systems on layer 0, frees the player, records the safe spot and track, keeps encounters
		// off, then starts the fade and the 2-second wait.
		if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && destinationName != "..." && isPointer == false) {

			player.GetComponent<scriptOWPlayer>().JumpTo(destination);

			worldLoader.GetComponent<scriptWorldLoader>().SetLayer(0,false);

			global.GetComponent<scriptObjectLayerHandler>().SetLayer(0);
			player.GetComponent<scriptOWPlayer>().Free();
			player.GetComponent<scriptOWPlayer>().SetSavePoint(safeSpot);

			global.GetComponent<scriptJukebox>().SafepointToPlayTrack(safeSpot);

 		 	player.GetComponent<scriptOWPlayer>().canEncounter = false;

 			global.GetComponent<scriptScreenEffects>().FadeToBlack();
 			fadeOut = true;
 			timer = 2f;
		}

		// Cancel only acts in pointer mode and uses the same fade and timer as accept.
		if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && isPointer == true){
 			global.GetComponent<scriptScreenEffects>().FadeToBlack();
 			fadeOut = true;
 			timer = 2f;
		}

 		if(fadeOut == true && timer < 0f){
 			global.GetComponent<scriptUIHandler>().ToggleFlight(false,false);
 			// In pointer mode the notebook is closed as well.
 			if(isPointer){
 				isPointer = false;
 				global.GetComponent<scriptUIHandler>().ToggleNotebook(false);
 			}
 		}
    }

}
