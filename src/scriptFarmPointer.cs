/*
 * Drives the farm screen cursor. While farmControlPhase is 0, Update moves it on a grid with the
 * input buttons, easing toward a destination, and the trigger callback decides which button it
 * hovers. The hovered slot's ids go to scriptUIHandler, and BindToMonster moves monsters between
 * the cursor's own dummy and scriptFarmButton slots. Accept on a box button loads that box.
 * Columns 4 and 5 only exist while the party panel is slid out, and row -1 drives the box
 * selector.
 */
using UnityEngine;

public class scriptFarmPointer : MonoBehaviour
{
    public GameObject global;

    /// <summary>
    /// The button under the cursor, set by OnTriggerEnter2D.
    /// </summary>
    public GameObject curHover;

    public GameObject partySlider;

    public Sprite[] buttons;
    public GameObject[] farmBoxButtons;
    float timer;
    /// <summary>
    /// Columns 0 to 3 are box slots at x = -1.193 + 0.38 per column; 4 and 5 are party columns.
    /// </summary>
    public int xInd;
    /// <summary>
    /// Rows 0 to 3 sit at y = 0.55 - 0.349 per row, so row 3 is at -0.497; -1 is the box selector
    /// row.
    /// </summary>
    public int yInd;

    Vector3 destination = Vector3.zero;
    Vector3 partyDestination = Vector3.zero;

    public bool partySlidOut;

    public bool live = true;

    
    /// <summary>
    /// Dummy showing the monster the cursor carries; its id is -1 when empty.
    /// </summary>
    public GameObject ownDummyMon;

    // Use this for initialization
    void Start ()
    {
        destination = transform.localPosition;
        partyDestination = partySlider.transform.localPosition;
        farmBoxButtons[0].GetComponent<SpriteRenderer>().color = Color.blue;
        global.GetComponent<scriptUIHandler>().GetFarmInfo(0);
        ownDummyMon.GetComponent<scriptFollowMonsterDummy>().Reset();
    }

    public void SetMonster(int instanceId)
    {
        ownDummyMon.GetComponent<scriptFollowMonsterDummy>().SetMonster(instanceId,true);
    }
    
   /// <summary>
   /// Lays the box buttons out from x -1.203 at 0.27 spacing, so button 2 lands at -0.663. It then
   /// clears the highlights, marks button 0 and loads box 0.
   /// </summary>
   public void ResetSetup()
   {
        
       farmBoxButtons[0].transform.localPosition = new Vector3(-1.203f,farmBoxButtons[0].transform.localPosition.y,farmBoxButtons[0].transform.localPosition.z);
        for(int i = 0; i < farmBoxButtons.Length;i++)
        {
            farmBoxButtons[i].GetComponent<SpriteRenderer>().color = Color.white;
            farmBoxButtons[i].transform.localPosition = farmBoxButtons[0].transform.localPosition + new Vector3(0.27f * (float)i,0f,0f);
        }
        
        


        farmBoxButtons[0].GetComponent<SpriteRenderer>().color = Color.blue;
        ownDummyMon.GetComponent<scriptFollowMonsterDummy>().Reset();
        global.GetComponent<scriptUIHandler>().GetFarmInfo(0);
   }

    /// <summary>
    /// Hover moves to a FarmButton only when curHover is already set, while a FarmBoxButton is
    /// taken even with nothing hovered. In both cases a FarmButton left behind gets sprite 0 back,
    /// and a newly hovered FarmButton gets sprite 1.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Entering Trigger of:"+other.gameObject.name);

        if (curHover != null)
        {
            if (other.gameObject.tag == "FarmButton")
            {
                if(live)
                {
                    if(curHover.gameObject.tag == "FarmButton")
                    {
                    curHover.GetComponent<SpriteRenderer>().sprite = buttons[0];
                    }
                
                    curHover = other.gameObject;
                    curHover.GetComponent<SpriteRenderer>().sprite = buttons[1];

                    // Publishes the hovered slot's instance and slot ids for the UI handler.
                    global.GetComponent<scriptUIHandler>().farmSelectedMonsterId = curHover.GetComponent<scriptFarmButton>().instanceID;
                    global.GetComponent<scriptUIHandler>().farmSelectedMonsterSlotId = curHover.GetComponent<scriptFarmButton>().slotId;
                }
            }
        }
        if(other.gameObject.tag == "FarmBoxButton")
        {
            if(live)
            {
                if(curHover != null)
                {
                    if(curHover.gameObject.tag == "FarmButton")
                    {
                        curHover.GetComponent<SpriteRenderer>().sprite = buttons[0];
                    }
                }
                curHover = other.gameObject;
            }
        }
    }

    /// <summary>
    /// true moves the panel target to x 0.673. false moves it to 1.622 and, if the cursor is in a
    /// party column, sends the cursor back to row 0, column 0.
    /// </summary>
    public void SlideOutParty(bool t)
    {
        partySlider.SetActive(true);

        if(t)
        {
            partyDestination = new Vector3(0.673f,0.418f,0);
            partySlidOut = true;
        }else
        {
            partyDestination = new Vector3(1.622f,0.418f,0);
            partySlidOut = false;
            if(xInd > 3)
            {
                ResetPosition();
            }
        }
    }

    /// <summary>
    /// An empty cursor on a filled slot grabs its monster. A full cursor on an empty slot places
    /// the carried monster, and a full cursor on a different monster swaps the two. The same
    /// monster on both sides is left as is.
    /// </summary>
    public void BindToMonster()
    {
        if(ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id == -1 && curHover != null && curHover.GetComponent<scriptFarmButton>().instanceID != -1)
        {
            Debug.Log("grabbing monster");
            curHover.GetComponent<scriptFarmButton>().Grab(gameObject);
        }else if(ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id != -1 && curHover.GetComponent<scriptFarmButton>().instanceID == -1)
        {
            
            // SetMonster already writes the placed monster, and Write is then called again.
            curHover.GetComponent<scriptFarmButton>().SetMonster(ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id);
            ownDummyMon.GetComponent<scriptFollowMonsterDummy>().Reset();
            curHover.GetComponent<scriptFarmButton>().Write();

        }else if(ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id != -1 && curHover.GetComponent<scriptFarmButton>().instanceID != -1)
        {
            // Keeps the slot's monster so the cursor can take it once the slot holds the carried
            // one.
            var storeMon = curHover.GetComponent<scriptFarmButton>().instanceID;
            if(storeMon != ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id)
            {
                curHover.GetComponent<scriptFarmButton>().SetMonster(ownDummyMon.GetComponent<scriptFollowMonsterDummy>().id);
                ownDummyMon.GetComponent<scriptFollowMonsterDummy>().SetMonster(storeMon,true);
                curHover.GetComponent<scriptFarmButton>().Write();
            }
        }
        
    }

    /// <summary>
    /// Top-left box slot.
    /// </summary>
    public void ResetPosition()
    {
        xInd = 0;
        yInd = 0;
        destination = new Vector3(-1.193f,0.55f,0f);
    }

    // Update is called once per frame
    void Update ()
    {
        if(live)
        {
          timer -= Time.deltaTime;

          // Grid movement only happens in control phase 0; accept and the reload key below work in
          // any phase.
          if(global.GetComponent<scriptUIHandler>().farmControlPhase == 0)
          {
              if(global.GetComponent<scriptInputManager>().OnButtonDown("down") && yInd < 3)
              {
                // Example: moving down from row 1 gives y = 0.55 - 2 × 0.349 = -0.148.
                destination = new Vector3(destination.x, 0.55f - ((float)(yInd + 1)* 0.349f),0f);
                if(yInd < 0){
                    new Vector3(destination.x,0.55f,0f);
                }
                yInd++;

              }else if(global.GetComponent<scriptInputManager>().OnButtonDown("up") && yInd >= 0)
              {
                // From row 0, up goes to the box selector row at (-1.206, 0.8) and resets the
                // column to 0.
                if(yInd > 0)
                {
                    destination = new Vector3(destination.x, 0.55f - ((float)(yInd - 1)* 0.349f),0f);
                    yInd--;

                }
                else
                {
                    destination = new Vector3(-1.206f,0.8f,0f);
                    yInd--;
                    xInd = 0;
                }
                

              }else if(global.GetComponent<scriptInputManager>().OnButtonDown("left"))
              {
                // On the box selector row, left and right step the selected box instead.
                if(yInd >= 0){
                if(xInd > 0)
                {
                    if(xInd < 4)
                    {
                        // Example: from column 2, x becomes -1.193 + 0.38 = -0.813.
                        destination = new Vector3(-1.193f + ((float)(xInd - 1) * 0.38f), destination.y,0f);
                        xInd--;
                    }else
                    {
                        // Party columns step back by 0.4 from 5 to 4 and by 0.6 from 4 to 3, only
                        // while the panel is out. The 4 check runs before the 5 check, so each
                        // press moves one column.
                        if(partySlidOut)
                            {
                                if (xInd == 4)
                                {
                                    destination += new Vector3(-0.6f, 0f, 0f);
                                    xInd--;
                                }

                                if (xInd == 5)
                                {
                                    destination += new Vector3(-0.4f, 0f, 0f);
                                    xInd--;
                                }
                            }
                    }

                    
                }
                }else
                {
                    global.GetComponent<scriptUIHandler>().DecrementBoxSelectorIndex();
                }
              }else if(global.GetComponent<scriptInputManager>().OnButtonDown("right"))
              {
                  if(yInd >= 0){
                  if(xInd < 3)
                    {
                        destination = new Vector3(-1.193f + ((float)(xInd + 1) * 0.38f), destination.y,0f);
                        xInd++;
                    }else
                    {
                        // Past column 3 the cursor only continues while the party panel is out:
                        // +0.6 into column 4, +0.4 into column 5, and no further.
                        if(partySlidOut)
                        {
                            if (xInd == 3)
                            {
                                destination += new Vector3(0.6f, 0f, 0f);
                                xInd++;
                            }else if (xInd < 5)
                            {
                                destination += new Vector3(0.4f, 0f, 0f);
                                xInd++;
                            }
                        }   
                    }
                  }else
                  {
                      global.GetComponent<scriptUIHandler>().IncrementBoxSelectorIndex();
                  }  

              }

              // Both the cursor and the panel ease toward their targets at 5 units per second.
              transform.localPosition =  Vector3.MoveTowards(transform.localPosition, destination, 5.0f * Time.deltaTime);
              partySlider.transform.localPosition = Vector3.MoveTowards(partySlider.transform.localPosition, partyDestination, 5.0f * Time.deltaTime);

          }

          

          // On the box selector row, accept activates the box selector with a 0.4 second cooldown.
          // On a box button it loads that box and makes that button the only blue one.
          if(global.GetComponent<scriptInputManager>().OnButtonDown("accept") && curHover != null && timer < 0)
          {
              if(yInd < 0)
              {
                  global.GetComponent<scriptUIHandler>().SetBoxSelectorBoxActive();
                  timer = 0.4f; 
              }
              else if (curHover.tag == "FarmBoxButton")
              {
                for(int i = 0; i < farmBoxButtons.Length;i++)
                {
                    farmBoxButtons[i].GetComponent<SpriteRenderer>().color = Color.white;
                }
                global.GetComponent<scriptUIHandler>().GetFarmInfo(curHover.GetComponent<scriptFarmBoxButton>().boxId);
                curHover.GetComponent<SpriteRenderer>().color = Color.blue;
            }
          }

            //FORCE RELOAD BOX BY PRESSING BACKSPACE
            if (Input.GetKeyDown(KeyCode.Backspace) && timer < 0)
            {
                global.GetComponent<scriptUIHandler>().GetFarmInfo(global.GetComponent<scriptUIHandler>().showFarmMonsterCurBox+1);
                timer = 0.2f;
            }
        }
    }
}
