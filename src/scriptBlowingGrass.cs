using UnityEngine;

public class scriptBlowingGrass : MonoBehaviour {
	public float speed=1f;
	Vector3 shadowPosition;
	public Sprite[] grassImages;
	private float factor = -1f;
	public GameObject shadow;
	Vector3 tempDest;
	Vector3 startingPos;
	// Use this for initialization
	void Start () {
		startingPos = transform.position;
		shadowPosition = shadow.transform.localPosition;
		// Float Range includes its upper bound, so rounding can return grassImages.Length and
		// index past the end.
		int randomSeed = Mathf.RoundToInt (Random.Range (0, grassImages.Length));
		GetComponent<SpriteRenderer>().sprite=grassImages[randomSeed];
		shadow.GetComponent<SpriteRenderer> ().sprite = grassImages [randomSeed];
	}
	
	// Update is called once per frame
	void Update () {
		// Vertical bob follows the x position, so every blade with the same x sways in step.
		float factor = Mathf.Sin (transform.position.x);
		tempDest=new Vector3(startingPos.x-1,startingPos.y+factor,transform.position.z);
		transform.position=Vector3.MoveTowards(transform.position, tempDest, speed*Time.deltaTime);
		shadow.transform.localPosition = new Vector3 (0, -0.3f - (Mathf.Abs (factor / 10)), shadowPosition.z);
		// Destroyed after covering one unit to the left of its starting position, where
		// tempDest lies.
		if(transform.position.x==tempDest.x){
			Destroy(gameObject);
		}
	}
}
