/*
 * Runs an elevator on top of classInfoObject. Accepting while touching it opens a choice menu, and
 * each floor is only reached when its event flag is set. A reached floor fades to black and waits
 * 1.5 seconds on timer2. It then fades back in with the player moved and freed.
 */
using UnityEngine;

public class scriptElevator : classInfoObject {
    public Vector3 mainFloor;
    public Vector3 aberRoom;
    public Vector3 execRoom;

    /// <summary>
    /// -1 means no move is pending, 0 means execRoom and 1 means aberRoom.
    /// </summary>
    private int roomCache = -1;

    public override void Update(){
        timer2 -= Time.deltaTime;

        if(playerTouch && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept") && live && timer2 < 0 && !msgShown && message[0] != null){
            
            // Choice labels and their events come from text keys as ':'-separated lists.
            string[] choices = global.GetComponent<scriptNPCData>().KeyToText("?000770").Split(new string[]{":"},System.StringSplitOptions.None);
            string[] events = global.GetComponent<scriptNPCData>().KeyToText("?000771").Split(new string[]{":"},System.StringSplitOptions.None);
            global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(choices,events,0f);
            msgShown = true;
            
        }
        if(msgShown && global.GetComponent<scriptUIHandler>().GetChoiceReport() != string.Empty)
        {
            
            // Only the first character of the choice report is compared.
            if(global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
            {
                    
                        // Choice 0 needs flagKiddnapped and choice 1 needs flagDecisionMade.
                        // Without the flag, the same refusal message is shown and roomCache stays
                        // -1.
                        if(global.GetComponent<scriptEventBools>().GetValue("flagKiddnapped"))
                        {
                            global.GetComponent<scriptScreenEffects>().FadeToBlack();
                            roomCache = 0;
                        }else{
                            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000772"),transform,string.Empty,false);
                        }
                        
                    
            }
            if(global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "1")
            {
                if(global.GetComponent<scriptEventBools>().GetValue("flagDecisionMade"))
                        {
                            global.GetComponent<scriptScreenEffects>().FadeToBlack();
                            roomCache = 1;
                        }else{
                            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000772"),transform,string.Empty,false);
                        }
            }  

            // Set on every report, so the menu cannot reopen for 1.5 seconds and a pending move
            // waits that long for its fade-in.
            timer2 = 1.5f;
            msgShown = false;

        }
        if(timer2 < 0 && roomCache != -1)
        {
            if(roomCache == 0)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                player.GetComponent<scriptOWPlayer>().JumpTo(execRoom);
                roomCache = -1;
            }
            if(roomCache == 1)
            {
                global.GetComponent<scriptScreenEffects>().FadeFromBlack();
                player.GetComponent<scriptOWPlayer>().JumpTo(aberRoom);
                roomCache = -1;
            }
            // Runs once per move, because roomCache is reset above and the block is skipped on
            // later frames.
            player.GetComponent<scriptOWPlayer>().Free();

        }
        

        
    }



}
