/*
 * Lets the player pick up an object by pressing accept while touching it with empty hands. After
 * that, Update keeps it at the player's position plus an offset that Move sets from the facing
 * direction. Pressing cancel destroys it when canDispose is set.
 */
using UnityEngine;

public class scriptPickupable : classObject
{
    public bool pickedUp;
    public bool canDispose = true;
    GameObject target;
    public string itemID;
    public bool touching;

    public Vector3 offset;

    public override void Start() 
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    public void Pickup()
    {
        // target is set only here, and Update reads it once pickedUp is true.
        target = GameObject.FindGameObjectWithTag("Player");
        pickedUp = true;
        GetComponent<BoxCollider2D>().enabled = false;
        target.GetComponent<scriptOWPlayer>().SetHolding(gameObject, itemID);

        global = GameObject.FindGameObjectWithTag("Global");
    }

    public void Move(int d, int sprDepth)
    {
        // d is 0 down, 1 right, 2 up, 3 left; facing down draws the item one below sprDepth and
        // the other directions one above; any other d keeps the last offset and order.
        if(d == 0) //Down
        {
            offset = new Vector3(0, 0, 0);
            GetComponent<SpriteRenderer>().sortingOrder = sprDepth - 1;
        }
        if(d == 1) //Right
        {
            offset = new Vector3(0.3f, -0.2f, 0);
            GetComponent<SpriteRenderer>().sortingOrder = sprDepth + 1;
        }
        if(d == 2) //Up
        {
            offset = new Vector3(0.01f, -0.25f, 0);
            GetComponent<SpriteRenderer>().sortingOrder = sprDepth + 1;
        }
        if(d == 3) //Left
        {
            offset = new Vector3(-0.3f, -0.2f, 0);
            GetComponent<SpriteRenderer>().sortingOrder = sprDepth + 1;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            touching = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            touching = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(touching && pickedUp == false && player.GetComponent<scriptOWPlayer>().GetHolding() == null)
        {
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                Pickup();
            }
        }
        if (pickedUp == true)
        {
            // Follows the player every frame while carried; cancel destroys the item only when
            // canDispose is true.
            transform.position = target.transform.position + offset; 

            if(global.GetComponent<scriptInputManager>().OnButtonDown("cancel") && canDispose)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
