using UnityEngine;

/// <summary>
/// Food the player can carry and feed to the follow monster. It is picked up like a
/// scriptPickupable, held as "food", and eaten after a number of bites.
/// </summary>
public class scriptPickupFood : classObject
{
    public int bites = 3;
    public bool pickedUp;
    public bool touching;
    public Vector3 offset;

    public override void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    public void Pickup()
    {
        pickedUp = true;
        // Off while carried, so the food raises no triggers.
        GetComponent<BoxCollider2D>().enabled = false;
        player.GetComponent<scriptOWPlayer>().SetHolding(gameObject, "food");
    }

    /// <summary>
    /// Puts the food down where it is. The caller clears the player's hands.
    /// </summary>
    public void Drop()
    {
        pickedUp = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Same offsets as scriptPickupable: down draws it behind the player, the rest in front.
    /// </summary>
    public void Move(int d, int sprDepth)
    {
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

    /// <summary>
    /// The last bite eats it: the player's hands are emptied and the food is gone.
    /// </summary>
    public void Bite()
    {
        bites--;
        if(bites < 1)
        {
            player.GetComponent<scriptOWPlayer>().SetHolding(null, string.Empty);
            Destroy(gameObject);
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

    void Update()
    {
        // Empty hands are required, as for scriptPickupable.
        if(touching && pickedUp == false && player.GetComponent<scriptOWPlayer>().GetHolding() == null)
        {
            if(global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
            {
                Pickup();
            }
        }
        if (pickedUp == true)
        {
            transform.position = player.transform.position + offset;
        }
    }
}
