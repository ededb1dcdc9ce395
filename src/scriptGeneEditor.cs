/*
 * Lets the player save the current settings of ten gene switches as a named chromosome. Pressing
 * accept while touching the editor shows a question with choices. Choosing the first option halts
 * the player and opens a full-screen menu listing the saved names with pips for their switch bits.
 * Accept on a slot opens text entry. When entry finishes, OnGUI stores the switch pattern under
 * that name through scriptMonsters, refreshes the lists and fades to black, and Update later
 * closes the menu and frees the player. phase runs 0 idle, 1 question shown, 2 menu, 4 naming, 5
 * saving.
 */
using UnityEngine;

public class scriptGeneEditor : MonoBehaviour
{

    public GameObject[] geneSwitch;
    public GameObject modulatorBest;
    public GameObject modulatorWorst;
    public Sprite geneBG;
    public Sprite geneTab;
    public Sprite[] geneIndicator;
    public GameObject global;
    public GameObject player;
    private bool touching;
    private int phase=0;
    private bool inMenu;
    private int menuCount=0;
    private float menuDelay=0.1f;
    /// <summary>
    /// These are the positions in the 24-character chromosome that the switches write. Pip j reads
    /// relevantElems[j], which matches switch j except for pips 7 and 8, because switch 8 writes
    /// position 11 and switch 7 writes position 12.
    /// </summary>
    private int[] relevantElems = new int[10] { 17, 18, 19, 20, 21, 22, 10, 11, 12, 16 };
    /// <summary>
    /// Defaults to 0, and the close block needs a value between 0 and 0.3, so nothing closes until
    /// a save sets it.
    /// </summary>
    private float timerToFree;
    private string[] chromNames;
    private string[] chroms;
    private GUISkin chosenStyle;

    //When a player is in the trigger, make it known.
    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Entering Trigger of:" + other.gameObject.tag);
        if (other.gameObject.tag=="Player")
        {
            touching = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("Exiting Trigger of:" + other.gameObject.tag);
        if (other.gameObject.tag=="Player")
        {
            touching = false;
        }
    }
    
    //Returns a string based on the current gene settings.
    private string GetCurChrom()
    {
        // Fixed bits fill the 14 positions no switch controls, each switch value overwrites its
        // own position, and the digits are joined in order. With every switch at 0 the result is
        // 010101010100010100000001.
        int[] tempChrom = new int[24] { 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 1, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 };

        tempChrom[17] = geneSwitch[0].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[18] = geneSwitch[1].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[19] = geneSwitch[2].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[20] = geneSwitch[3].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[21] = geneSwitch[4].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[22] = geneSwitch[5].GetComponent<scriptGeneSwitch>().GetValue();

        tempChrom[10] = geneSwitch[6].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[11] = geneSwitch[8].GetComponent<scriptGeneSwitch>().GetValue();
        tempChrom[12] = geneSwitch[7].GetComponent<scriptGeneSwitch>().GetValue();

        tempChrom[16] = geneSwitch[9].GetComponent<scriptGeneSwitch>().GetValue();

        string s = string.Empty;
        for (int i=0;i<tempChrom.Length;i++)
        {
            s += tempChrom[i].ToString();
        }
        return s;
    }

    void OnGUI()
    {
        if (inMenu)
        {
            GUI.skin = chosenStyle;
            GUI.depth = 10;
            GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), geneBG.texture);
            //Draw stuff
            Color col = GUI.color;
            GUI.color = Color.black;
            GUI.Label(new Rect(Screen.width * 0.26f, Screen.height * 0.05f, Screen.width * 0.5f, Screen.height * 0.6f), "SAVED CHROMOSOMES");
            // Each row sits 0.135 of the screen height below the previous one, starting at 0.27.
            // The ">" marker is drawn on the row whose index equals menuCount.
            for(int i=0;i<chromNames.Length;i++)
            {
                if (i==menuCount)
                {
                    GUI.Label(new Rect(Screen.width * 0.08f, Screen.height * (0.27f + (i * 0.135f)), Screen.width * 0.4f, Screen.height * 0.6f), ">");
                }
                GUI.Label(new Rect(Screen.width * 0.12f, Screen.height * (0.27f+(i*0.135f)), Screen.width * 0.4f, Screen.height * 0.6f), chromNames[i]);
            }
            GUI.color = col;
            for (int i=0;i<chroms.Length;i++)
            {
                //For each pip
                for(int j=0;j<relevantElems.Length;j++)
                {
                    int n = 0;
                    // Each pip reads the saved chromosome at the position its switch sets, taken
                    // from relevantElems.
                    if (chroms[i][relevantElems[j]].ToString()=="1")
                    {
                        n = 1;
                    }
                    GUI.DrawTexture(new Rect(Screen.width * (0.482f + j * 0.0412f), Screen.height * (0.27f+(i*0.135f)), Screen.width * 0.0375f, Screen.height * 0.1f), geneIndicator[n].texture);
                }
                //For each tab
                GUI.DrawTexture(new Rect(Screen.width * 0.46f, Screen.height * (0.25f+(i*0.135f)), Screen.width * 0.4606f, Screen.height * 0.1375f), geneTab.texture);
            }
            // Saving happens here in OnGUI. Once text entry reports done in phase 4, the entry
            // names slot menuCount, and the lists are reloaded so the new row is drawn.
            if (phase==4 && global.GetComponent<scriptUIHandler>().EntryDone())
            {
                global.GetComponent<scriptMonsters>().SetChromosome(menuCount, global.GetComponent<scriptUIHandler>().GetEntry(), GetCurChrom());
                chromNames = global.GetComponent<scriptMonsters>().GetChromosomeNames();
                chroms = global.GetComponent<scriptMonsters>().GetChromosomes();
                global.GetComponent<scriptScreenEffects>().FadeToBlack();
                // The close window opens below 0.3, so the player is freed about 3.7 seconds after
                // this, while the screen is black.
                timerToFree = 4.0f;
                phase = 5;
            }

        }
    }

    void Update()
    {
        menuDelay -= Time.deltaTime;
        //Interact with the gene editor with accept
        if (touching && menuDelay < 0f && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && player.GetComponent<scriptOWPlayer>().GetCanMove())
        {
            // Only phase 0 opens the question, but accept in any other phase still restarts the
            // 0.3-second delay.
            if (phase==0)
            {
                string[] s = new string[1] { global.GetComponent<scriptNPCData>().KeyToText("?000584") };
                string[] k = global.GetComponent<scriptNPCData>().KeyToText("?001111").Split(new string[1] { "|" }, System.StringSplitOptions.None);
                global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(s, k, 0);
                phase = 1;
            }
            menuDelay = 0.3f;
        }
        // The report is polled every frame while phase is 1 and the player is touching the editor.
        // If the player leaves the trigger, phase stays at 1. Any answer not starting with "0"
        // returns to phase 0.
        if (touching && menuDelay<0f && phase==1 && global.GetComponent<scriptUIHandler>().GetChoiceReport().Length>0)
        {
            if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString()=="0")
            {
                inMenu = true;
                player.GetComponent<scriptOWPlayer>().Halt();
                chosenStyle = global.GetComponent<scriptUIHandler>().chosenStyle;
                chromNames = global.GetComponent<scriptMonsters>().GetChromosomeNames();
                chroms = global.GetComponent<scriptMonsters>().GetChromosomes();
                phase = 2;
                menuDelay = 0.3f;
            }
            else
            {
                phase = 0;
            }
        }
        if (inMenu && menuDelay<0)
        {
            if (global.GetComponent<scriptInputManager>().OnButtonDown("accept") && menuDelay<0f)
            {
                if (phase==2)
                {
                    phase = 4;
                    global.GetComponent<scriptUIHandler>().ToggleTextEntry("Name:");
                }
                menuDelay = 0.3f;
            }
            // menuCount stays between 0 and 4, giving five slots. Up and down do not restart
            // menuDelay, so each press moves one step.
            if (global.GetComponent<scriptInputManager>().OnButtonDown("down") && menuCount<4 && phase==2)
            {
                menuCount += 1;
            }
            if (global.GetComponent<scriptInputManager>().OnButtonDown("up") && menuCount>0 && phase==2)
            {
                menuCount -= 1;
            }

        }
        // timerToFree keeps falling every frame, so this block runs on each frame it spends
        // between 0.3 and 0, repeating Free and FadeFromBlack.
        timerToFree -= Time.deltaTime;
        if (timerToFree<0.3 && timerToFree>0f)
        {
            inMenu = false;
            phase = 0;
            global.GetComponent<scriptScreenEffects>().CameraReset();
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptScreenEffects>().FadeFromBlack();
        }
    }
}
