using UnityEngine;

/// <summary>
/// A 4x4 grid of gears, indices 0 to 15 in row order; the puzzle is solved when each gear's turn
/// count mod 4 matches a set target.
/// </summary>
public class scriptAppentonGear : MonoBehaviour
{
    public int[] turns;
    //this is a list of all gears in the puzzle.
    //Used to draw screens.
    public GameObject[] gears;
    //The sprite to set when spinning a gear.
    public Sprite gearTurnSprite;
    public GameObject global;
    //The sprite that moves around to indicate the gear selected.
    public GameObject gearGlow;
    //Sets of turn sprites
    public Sprite[] UL;
    public Sprite[] UR;
    public Sprite[] LR;
    public Sprite[] LL;
    //The current selected gear.
    private int selectedIndex=0;
    //A menu delay on input to avoid rapid fire switching etc.
    private float menuDelay;
    private bool turning;
    public GameObject bigGlow;
    public GameObject eventObject;
    private bool complete;
    //Solutions are, base four numbers, mod 4.
    public void Spin(int id)
    {
        // Counts only go up, so the mod 4 value wraps from 3 back to 0.
        turns[id]+=1;
        selectedIndex = id;
        gears[id].GetComponent<SpriteRenderer>().sprite = gearTurnSprite;
        // The turn sprite shows until menuDelay drops below 0.2, which is about 0.1 seconds, and
        // then the final angle sprite takes its place.
        menuDelay = 0.3f;
        turning = true;
    }

	// Update is called once per frame
	void Update () {
        menuDelay -= Time.deltaTime;
        //Active if the code is not completed.
        if (!complete)
        {
            //If the user presses spin, spin
            if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelay < 0f)
            {
                Spin(selectedIndex);
            }
            //If pressing back, go back to play
            if (global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && menuDelay < 0f)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Free();
                this.gameObject.SetActive(false);
            }
            //Move right
            if (global.GetComponent<scriptInputManager>().OnButtonDown("right") && menuDelay < 0f && selectedIndex%4<3)
            {
                selectedIndex += 1;
                menuDelay = 0.2f;
                gearGlow.transform.position = gears[selectedIndex].transform.position;
            }
            //Move left
            if (global.GetComponent<scriptInputManager>().OnButtonDown("left") && menuDelay < 0f && selectedIndex % 4 > 0)
            {
                selectedIndex -= 1;
                menuDelay = 0.2f;
                gearGlow.transform.position = gears[selectedIndex].transform.position;
            }
            //Move down
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuDelay < 0f && selectedIndex<12)
            {
                selectedIndex += 4;
                menuDelay = 0.2f;
                gearGlow.transform.position = gears[selectedIndex].transform.position;
            }
            //Move up
            if (global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuDelay < 0f && selectedIndex>3)
            {
                selectedIndex -= 4;
                menuDelay = 0.2f;
                gearGlow.transform.position = gears[selectedIndex].transform.position;
            }
            //Check for solution. All gears have a correct position (mod 4).
            if ((turns[0]%4==0) && 
                (turns[1]%4==0) && 
                (turns[2]%4==1) && 
                (turns[3]%4==3) &&            
                (turns[4]%4==0) && 
                (turns[5]%4==0) && 
                (turns[6]%4==3) && 
                (turns[7]%4==1) && 
                (turns[8]%4==2) &&
                (turns[9]%4==2) &&
                (turns[10]%4==3) &&
                (turns[11]%4==1) && 
                (turns[12]%4==2) &&  
                (turns[13]%4==2) &&  
                (turns[14]%4==0) &&  
                (turns[15]%4==0))
            {
                complete = true;
                // Keeps the big glow showing for 5 seconds before the event moves on.
                menuDelay = 5.0f;
            }
        }
        //Handle gear turning.
        if (turning && menuDelay<0.2)
        {
            Sprite s = null;
            //wrapping each quad of gears to turn correctly
            if (selectedIndex == 0 || selectedIndex == 2 || selectedIndex == 8 || selectedIndex == 10)
            {
                int v = 0;
                v = turns[selectedIndex] % 4;
                s = UL[v];
            }
            if (selectedIndex == 1 || selectedIndex == 3 || selectedIndex == 9 || selectedIndex == 11)
            {
                int v = 0;
                v = turns[selectedIndex] % 4;
                s = UR[v];
            }
            if (selectedIndex == 4 || selectedIndex == 6 || selectedIndex == 12 || selectedIndex == 14)
            {
                int v = 0;
                v = turns[selectedIndex] % 4;
                s = LL[v];
            }
            if (selectedIndex == 5 || selectedIndex == 7 || selectedIndex == 13 || selectedIndex == 15)
            {
                int v = 0;
                v = turns[selectedIndex] % 4;
                s = LR[v];
            }
            gears[selectedIndex].GetComponent<SpriteRenderer>().sprite = s;
            turning = false;
        }
        //Handle solution
        if (complete)
        {
            bigGlow.SetActive(true);
            if (menuDelay<0f)
            {
                // Passes control back to the event script at its step 17, then removes the puzzle.
                eventObject.GetComponent<script30AppentonPuzzle>().step = 17;
                Destroy(gameObject);
            }
        }
	}
}
