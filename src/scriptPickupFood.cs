using UnityEngine;

/// <summary>
/// Food the player can carry and feed to the follow monster. It is a scriptPickupable held as
/// "food", and eaten after a number of bites.
/// </summary>
public class scriptPickupFood : scriptPickupable
{
    public int bites = 3;

    public override void Start()
    {
        base.Start();
        itemID = "food";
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
}
