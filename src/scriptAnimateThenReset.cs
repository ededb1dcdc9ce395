/*
 * Plays an Animator once, on creation or when the player touches it. After timeToCompleteAnimation
 * it switches the Animator off and restores baseSprite.
 */
using UnityEngine;

public class scriptAnimateThenReset : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		// Without animateOnCreate, animCount starts at 0 and goes negative, so Update never resets
		// until a touch.
		if(animateOnCreate == false)
        {
            this.GetComponent<Animator>().enabled = false;
        }
        else
        {
            animCount = timeToCompleteAnimation;
        }
	}

    public bool animateOnCreate;

    public Sprite baseSprite;

    public bool onTouch = true;

    public float timeToCompleteAnimation = 1;
    private float animCount;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(onTouch == true)
        {
            if(other.gameObject.tag == "Player")
            {
                this.GetComponent<Animator>().enabled = true;
                animCount = timeToCompleteAnimation;
            }
        }
    }

    void Update()
    {
        animCount = animCount - Time.deltaTime;

        // The reset runs on each frame while between 0 and 0.2 seconds remain. With
        // timeToCompleteAnimation 1, it starts about 0.8 seconds after the trigger.
        if(animCount > 0 && animCount < 0.2f)
        {
            this.GetComponent<Animator>().enabled = false;
            this.GetComponent<SpriteRenderer>().sprite = baseSprite;
        }
    }
}
