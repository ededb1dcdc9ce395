/*
 * Runs a paid healing event. On accept while touching the NPC, the first visit shows an intro and
 * sets flagLearnKiry; later visits show a message with a choice. Choosing "0" with more money than
 * cost takes the fee, heals the team and plays a flame effect through the healPhase steps. Like
 * the question, each of those steps is gated by the shared countdown timer. The player is halted
 * for the effect and freed at its end, or freed at once on the other answer.
 */
using UnityEngine;

public class scriptHealTrigger : MonoBehaviour
{
    GameObject global;
    GameObject player;
    public GameObject flame;
    public GameObject[] flames;
    public GameObject flameShade;
    /// <summary>
    /// Fee for one heal; the wallet must hold strictly more than this.
    /// </summary>
    public int cost;
    float timer;
    bool asked;
    public bool initDialogue = false;
    /// <summary>
    /// Alpha shared by every flame and the shade during the fades; it carries over from one heal to
    /// the next.
    /// </summary>
    float transparency;
    Color c;
    /// <summary>
    /// -1 idle, 0 waits 2 seconds, 1 fades in and holds for 5 seconds, 2 fades out over 1 second, 3
    /// frees the player.
    /// </summary>
    int healPhase = -1;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Reset()
    {
        asked = false;


    }
    void Update()
    {
        timer -= Time.deltaTime;
        if (GetComponent<scriptEvent>().IsLive())
        {
            if (asked == false && player.GetComponent<scriptOWPlayer>().GetCanMove()  && GetComponent<scriptNPCClass>().playerTouch &&
                global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                //if already known
                if (global.GetComponent<scriptEventBools>().GetValue("flagLearnKiry"))
                {
                        string[] msgs = { global.GetComponent<scriptNPCData>().KeyToText("?000975") };
                        string[] choices = { global.GetComponent<scriptNPCData>().KeyToText("?000586") };
                        global.GetComponent<scriptUIHandler>().ShowMessageWithChoices(msgs, choices);
                        // The answer is polled only after 0.4 seconds.
                        timer = .4f;
                        asked = true;

                    
                }
                //if never knew
                if (!global.GetComponent<scriptEventBools>().GetValue("flagLearnKiry"))
                {
                    global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000974"), true);
                    global.GetComponent<scriptEventBools>().SetValue("flagLearnKiry", true);
                    initDialogue = true;

                }

            }
        }
        if (asked && timer < 0 )
        {
            
                if (global.GetComponent<scriptUIHandler>().MessageComplete())
                {
                    if (global.GetComponent<scriptUIHandler>().GetChoiceReport()[0].ToString() == "0")
                    {
                        asked = false;
                        // Equal money is not enough: wallet 50 with cost 50 takes the else branch
                        // and shows the other message.
                        if (global.GetComponent<scriptFinances>().wallet > cost)
                        {
                            //heal
                            global.GetComponent<scriptFinances>().TakeBucks(cost);
                            player.GetComponent<scriptOWPlayer>().Halt();
                            global.GetComponent<scriptMonsters>().HealTeam();
                            global.GetComponent<scriptJukebox>().PlaySFX("sfxTeamHeal");
                            // The flame starts 2 seconds after the heal itself.
                            healPhase = 0;
                            timer = 2;
                        }
                        else
                        {
                            global.GetComponent<scriptUIHandler>().ShowMessage(global.GetComponent<scriptNPCData>().KeyToText("?000976"), true);

                        }

                    }
                    else
                    {
                        asked = false;
                    player.GetComponent<scriptOWPlayer>().Free();
                    }

                }
            
        }
        
        //handle heal
        if (healPhase != -1)
        {
            switch (healPhase)
            {
                case 0:
                    //init flame
                    if (timer < 0)
                    {
                        flame.SetActive(true);
                        // Every flame and the shade take flames[0]'s RGB with alpha 0, so they
                        // start invisible and share that tint.
                        c = flames[0].GetComponent<SpriteRenderer>().color;
                        c.a = 0;
                        foreach (GameObject f in flames)
                        {
                            f.GetComponent<SpriteRenderer>().color = c;
                        }
                        flameShade.GetComponent<SpriteRenderer>().color = c;
                        healPhase = 1;
                        timer = 5;
                    }
                    break;
                case 1:
                    // Alpha rises by frame time and is applied only up to 1, so it reaches full in
                    // about a second; the 5-second timer holds the flame before the second sound.
                    transparency += Time.deltaTime;
                    c = flames[0].GetComponent<SpriteRenderer>().color;
                    c.a = transparency;
                    if (transparency <= 1)
                    {
                        foreach (GameObject f in flames)
                        {
                            f.GetComponent<SpriteRenderer>().color = c;
                        }
                        flameShade.GetComponent<SpriteRenderer>().color = c;
                    }
                    if (timer < 0)
                    {
                        global.GetComponent<scriptJukebox>().PlaySFX("sfxTeamHeal");
                        // The fade-out starts from exactly 1 and drops in step with the timer.
                        // Both go below zero on the same frame, which leaves transparency slightly
                        // negative for the next heal.
                        transparency = 1;
                        healPhase = 2;
                        timer = 1;
                    }
                    break;
                case 2:
                    transparency -= Time.deltaTime;
                    c = flames[0].GetComponent<SpriteRenderer>().color;
                    c.a = transparency;
                    if (transparency >= 0)
                    {
                        foreach (GameObject f in flames)
                        {
                            f.GetComponent<SpriteRenderer>().color = c;
                        }
                        flameShade.GetComponent<SpriteRenderer>().color = c;
                    }
                    if (timer < 0 )
                    {
                        healPhase = 3;
                        flame.SetActive(false);
                        timer = 1;
                    }
                    break;
                case 3:
                    
                    // Frees the player one frame after the flame is hidden.
                    healPhase = -1;
                    player.GetComponent<scriptOWPlayer>().Free();
                    break;

            }
        }
    }
}
