using UnityEngine;

/// <summary>
/// Runs cutscene scripts with one instruction per line, in the form OPCODE:arg:arg. Each
/// instruction runs only after the previous wait has ended.
/// </summary>
public class scriptDirector : MonoBehaviour
{
    private string[] cutScene;
    private int position;
    private float waitToNext;
    private bool waitForMessageComplete;

    private bool flagNext = true;

    public void NewScene(string s)
    {
        // Removes '\r' before splitting on '\n', so "\r\n" line endings leave no trailing '\r' in
        // the last field.
        cutScene = s.Replace("\r", string.Empty).Split('\n');
        position = 0;
    }

    void Perform(string instruction)
    {
        string[] breakdown = instruction.Split(':');
    //INSTRUCTION SET
    //TRAN = Transition.   TRAN:FADETOBLACK:3 - Transition for 3 seconds using Fade to Black
    //                                          TRAN:FADEFROMBLACK:2 - Transition away from black, 2 second

        switch (breakdown[0])
        {
            case "TRAN":
                if(breakdown[1] == "FADETOBLACK")
                {
                    GetComponent<scriptScreenEffects>().FadeToBlack();
                    // Durations for TRAN are parsed as whole seconds.
                    waitToNext = int.Parse(breakdown[2]);
                }
                else if(breakdown[1] == "FADEFROMBLACK")
                {
                    GetComponent<scriptScreenEffects>().FadeFromBlack();
                    waitToNext = int.Parse(breakdown[2]);
                }
                break;

    //MSG = Initiate message.  MSG:Test(test2):3 - dialogue sequence by scriptUIHandler for 3 seconds
    //                                             MSG:Test(test2):MAN - dialogue sequence by scriptUIHandler until player input
                            
                
            case "MSG":
                string s = breakdown[1];
                // '(' separates the message pages.
                string[] msgList = s.Split('(');
                GetComponent<scriptUIHandler>().ShowMessage(msgList, true, string.Empty, false);
                if(breakdown[2] == "MAN")
                {
                    waitForMessageComplete = true;
                }
                else
                {
                    waitToNext = float.Parse(breakdown[2]);
                }
                break;

                //move NPC script

    //MOV = Move Game Object with tag in particular direction - MOV:Hero:East(2):1 - move hero NPC 2 units east, and wait for 1 second for it to complete
            case "MOV":
                GameObject temp = GameObject.FindGameObjectWithTag(breakdown[1]);
                string dir = breakdown[2];
                string[] dirSplit = dir.Split('(');
                // The amount sits inside the parentheses. For example, "East(2)" becomes Move(2,
                // "East").
                temp.GetComponent<scriptNPC>().Move(int.Parse(dirSplit[1].TrimEnd(')')), dirSplit[0]);
                waitToNext = float.Parse(breakdown[3]);
                break;
        }


    }

    // Update is called once per frame
    void Update ()
    {
        // An unknown opcode sets no wait, so the runner stops on that line.
        if(flagNext && cutScene != null && position < cutScene.Length)
        {
            Perform(cutScene[position]);
            position++;
            flagNext = false;
        }
        if(waitToNext > 0)
        {
            waitToNext -= 1 * Time.deltaTime;
            // The wait ends once the remaining time reaches zero or below.
            if(waitToNext <= 0)
            {
                waitToNext = 0;
                flagNext = true;
            }

        }
        if(waitForMessageComplete && GetComponent<scriptUIHandler>().MessageComplete())
        {
            flagNext = true;
            waitForMessageComplete = false;
        }



    }
}
