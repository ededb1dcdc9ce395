using UnityEngine;

//Triggers the water fade and the jump when riding a water spurt in the dew cave

public class scriptWaterSpurt : MonoBehaviour {

    public Vector3 dest;
    //0 = Start rapidly moving up the stream
    //1 = Jump across
    private int phase = 0;

    public int levelToSet = 1;
    //0 = pushing the rock
    //1 = upstairs
    //2 = downstairs

    private float timer = 1f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        timer -= Time.deltaTime;

        if(timer < 0)
        {
            // Phase 1 is checked before phase 0, so after the switch to 1 the jump waits a full
            // second instead of running in the same frame.
            if(phase == 1)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().JumpTo(dest);
                GameObject.FindGameObjectWithTag("DewCave").GetComponent<scriptDewCave>().SetLevel(levelToSet);
                Destroy(gameObject);
            }

            if(phase == 0)
            {
                // After the first second the water fade plays and the pushed object is removed.
                // After the second the player jumps and the spurt destroys itself.
                GameObject.FindGameObjectWithTag("Global").GetComponent<scriptScreenEffects>().FadeWater();
                Destroy(GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().pushing);
                phase = 1;
                timer = 1f;
            }

        }
    }
}
