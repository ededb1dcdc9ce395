/*
 * A pushable object that slides one tile at a time toward a stored destination, with Update moving
 * it there a little each frame. A player push is accepted only while the object is at rest. The
 * push must pass the direction and axis locks and an open-tile check, and the target is then
 * snapped to a tile centre. While ParentTo has childed it to a pusher, Update leaves it alone and
 * Push ignores calls. Trigger zones redirect, stop, hop or end the slide, and a check every five
 * seconds can destroy it once a global flag is set.
 */
using UnityEngine;

public class classPushable : MonoBehaviour
{
    private void Start()
    {
        // Starting with destination equal to the position keeps Update idle and lets the first
        // player push pass its at-rest test.
        destination = this.transform.position;

        worldLoader = GameObject.FindGameObjectWithTag("WorldLoader");
        global = GameObject.FindGameObjectWithTag("Global");

        // The animator stays off until a push turns it back on.
        if(this.GetComponent<Animator>() != null)
        {
            this.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Update moves the object toward destination plus offset, but measures arrival against
    /// destination alone.
    /// </summary>
    public Vector3 destination;
    public float speed = 2;
    /// <summary>
    /// Only the y component is used, as the hop lift.
    /// </summary>
    public Vector3 offset = Vector3.zero;
    private GameObject worldLoader;
    public GameObject shadow;
    /// <summary>
    /// Seconds left in a hop; PushHop sets it to 1.
    /// </summary>
    private float hopCount;
    private GameObject global;
    public bool diagMovement;
    public GameObject activateOnMove;
    public GameObject activateOnTerminate;
    public string flagOnTerminate = string.Empty;
    public string terminateOnFlag = string.Empty;
    public GameObject pusher;

    public bool lockToHorizontal;
    public bool lockToVertical;
    /// <summary>
    /// Blocks one push direction: 0 for +y, 1 for +x, 2 for -y and 3 for -x; other values block
    /// nothing.
    /// </summary>
    public int InvalidDir = -1;

    public void ParentTo(GameObject p)
    {
        if (p != null)
        {
            // The && clauses bind before the ||, so there are three ways in: no axis lock, or a
            // vertical lock with the pusher more than 0.3 away in y, or a horizontal lock with the
            // pusher more than 0.3 away in x.
            if (lockToVertical == false && lockToHorizontal == false || Mathf.Abs(p.transform.position.y - this.transform.position.y) > 0.3f && lockToVertical == true || Mathf.Abs(p.transform.position.x - this.transform.position.x) > 0.3f && lockToHorizontal == true)
            {
                pusher = p;
                this.transform.parent = p.transform;
                childed = true;
                if(activateOnMove != null)
                {
                    activateOnMove.SetActive(true);
                }
            }
        }
        else
        {
            pusher = null;
            this.transform.parent = null;
            childed = false;
            // Resetting destination here stops Update from pulling the object back to an older
            // target after it is released.
            destination = this.transform.position;
        }
    }

    public bool childed;

    /// <summary>
    /// Counts down to the terminateOnFlag check that Update makes every five seconds.
    /// </summary>
    private float timer = 5;

    public virtual void Push(Vector3 dir, bool playerPushed)
    {
        if (this.GetComponent<Animator>() != null)
        {
            this.GetComponent<Animator>().enabled = true;
        }

        // A childed object moves with its parent, so pushes are ignored until ParentTo(null).
        if (childed == false)
        {
            if(playerPushed == false)
            {
                Debug.Log(dir.ToString());
                // Pushes that are not from the player set an unsnapped target. They also release
                // any pusher, restoring its speed to 4 and clearing its pushing reference.
                destination = this.transform.position + dir;
                if (pusher != null)
                {
                    pusher.GetComponent<scriptOWPlayer>().SetSpeed(4);
                    pusher.GetComponent<scriptOWPlayer>().pushing = null;
                    pusher = null;
                }
            }


            // A player push counts only when the object has reached its last destination, so
            // pushes cannot stack mid-slide.
            if (playerPushed == true && destination == transform.position)
            {
                bool shouldPush = true;

                if (InvalidDir == 0 && dir.y > 0)
                {
                    shouldPush = false;
                }
                if (InvalidDir == 1 && dir.x > 0)
                {
                    shouldPush = false;
                }
                if (InvalidDir == 2 && dir.y < 0)
                {
                    shouldPush = false;
                }
                if (InvalidDir == 3 && dir.x < 0)
                {
                    shouldPush = false;
                }

                if (lockToHorizontal == true && dir.y != 0)
                {
                    shouldPush = false;
                }
                if (lockToVertical == true && dir.x != 0)
                {
                    shouldPush = false;
                }

                if (shouldPush)
                {
                    if (diagMovement)
                    {
                        // With diagonal movement, a horizontal push also gets a y step of the same
                        // sign, so (1,0,0) becomes (1,1,0) and (-1,0,0) becomes (-1,-1,0).
                        if (dir.x > 0)
                        {
                            dir = dir + new Vector3(0, 1, 0);
                        }

                        if (dir.x < 0)
                        {
                            dir = dir + new Vector3(0, -1, 0);
                        }
                    }

                    if (GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().mapBound)
                    {
                        // The move happens only when the world loader returns 0 for the target
                        // tile. If the player is not mapBound, no destination is set, but
                        // activateOnMove still fires.
                        if (worldLoader.GetComponent<scriptWorldLoader>().IsPositionOpen(this.transform.position + dir, false) == 0)
                        {
                            Vector3 fut = this.transform.position + dir;
                            // Floor plus 0.5 snaps to the tile centre. For example, a position of
                            // (3.5,2.5) with dir (1,1,0) gives (4.5,3.5) and stays there, while
                            // (3.6,2.5) would give (4.5,3.5) as well.
                            destination = new Vector3(Mathf.FloorToInt(fut.x) + 0.5f, Mathf.FloorToInt(fut.y) + 0.5f, fut.z);

                            if (this.GetComponent<Animator>() != null)
                            {
                                this.GetComponent<Animator>().enabled = true;
                            }
                        }
                    }

                    if (activateOnMove != null)
                    {
                        activateOnMove.SetActive(true);
                    }
                }

                // The diagonal flag is used up by every at-rest player push, even one that was
                // blocked.
                diagMovement = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PushRedirect")
        {
            Debug.Log("HIT REDIRECT");
            Debug.Log(other.gameObject.GetComponent<scriptPushRedirect>().redirection.ToString());
            // Detach first, because Push ignores calls while childed. The pusher is kept so that
            // Push releases it.
            GameObject p = pusher;
            ParentTo(null);
            pusher = p;
            Push(other.gameObject.GetComponent<scriptPushRedirect>().redirection, false);

            if (other.gameObject.GetComponent<scriptPushRedirect>().captureCamera)
            {
                // The camera is taken over only while the player can move. It then follows this
                // object and the player is halted until PushTerminate frees them.
                if (GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().GetCanMove() == true)
                {
                    GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
                    cam.GetComponent<scriptCamFollowPlayer>().toFollow = this.gameObject;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Halt();
                }
            }
            speed = 2;
        }

        if (other.gameObject.tag == "PushStop")
        {
            // This pushes toward the rounded tile centre. At x 4.3 it rounds to 4, so the target
            // is 4.5 and dir.x is 0.2; at x 4.7 the target becomes 5.5.
            Push(new Vector3(Mathf.RoundToInt(transform.position.x) + 0.5f, Mathf.RoundToInt(transform.position.y) + 0.5f, transform.position.z) - transform.position, false);
        }

        if (other.gameObject.tag == "PushHop")
        {
            if (childed)
            {
                // The object is detached so Update can move it during the hop.
                ParentTo(null);
            }
            hopCount = 1;
        }

        if (other.gameObject.tag == "DiagMovement")
        {
            diagMovement = true;
        }

        if (other.gameObject.tag == "PushTerminate")
        {
            if (flagOnTerminate != string.Empty)
            {
                global.GetComponent<scriptEventBools>().SetValue(flagOnTerminate, true);
            }

            // Halving each colour channel darkens the sprite and keeps its alpha.
            Color r = this.GetComponent<SpriteRenderer>().color;

            r.r = r.r / 2;
            r.g = r.g / 2;
            r.b = r.b / 2;

            this.GetComponent<SpriteRenderer>().color = r;

            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");

            // Camera control goes back to the player, and then the player is freed.
            global.GetComponent<scriptScreenEffects>().CameraSticky();
            cam.GetComponent<scriptCamFollowPlayer>().toFollow = GameObject.FindGameObjectWithTag("Player");
            global.GetComponent<scriptScreenEffects>().CameraMoveToBase();
            GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().Free();

            if (activateOnTerminate != null)
            {
                activateOnTerminate.SetActive(true);
            }
        }

        if (other.gameObject.tag == "RottenBranch")
        {
            other.gameObject.GetComponent<scriptRottenBranch>().Destruct();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "DiagMovement")
        {
            diagMovement = false;
        }
    }

    public virtual void Update()
    {
        timer = timer - Time.deltaTime;

        if (hopCount > 0)
        {
            // The object is lifted by hopCount and the shadow is shifted down by the same amount.
            // A hop starts 1 unit up and falls linearly to 0 over one second.
            hopCount = hopCount - Time.deltaTime;
            shadow.transform.localPosition = new Vector3(0, hopCount * -1, 0);
            offset = new Vector3(offset.x, hopCount, offset.z);
        }

        // When a frame takes hopCount below zero, decrementing stops and the lift is cleared here.
        if (hopCount < 0 && offset != Vector3.zero)
        {
            offset = Vector3.zero;
        }

        if (Vector3.Distance(destination, transform.position) > 0.1f && childed == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination + offset, speed * Time.deltaTime);
        }

        // Arriving within 0.1 of the destination turns the animation off again.
        if(this.GetComponent<Animator>() != null)
        {
            if (Vector3.Distance(destination, transform.position) < 0.1f)
            {
                if(this.GetComponent<Animator>().enabled == true)
                {
                    this.GetComponent<Animator>().enabled = false;
                }
            }
        }

        if(timer < 0)
        {
            if(terminateOnFlag != string.Empty)
            {
                if (global.GetComponent<scriptEventBools>().GetValue(terminateOnFlag) == true)
                {
                    if (activateOnTerminate != null)
                    {
                        activateOnTerminate.SetActive(true);
                    }

                    // Once the flag is set, the object activates activateOnTerminate and removes
                    // itself; at most five seconds can pass before this check runs.
                    Destroy(this.gameObject);
                }
            }

            timer = 5;
        }
        
    }
}
