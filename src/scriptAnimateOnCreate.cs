using UnityEngine;

// To be used with a spritesheet animation that has a non set looptime
public class scriptAnimateOnCreate : MonoBehaviour {
	public string animName;
	public bool destroyOnAnimationEnd;

	// Use this for initialization
	void Start () {
		if(animName != null)
		{
			Animation objAnim = GetComponent<Animation>();
			if(objAnim != null)
			{
				objAnim.Play(animName);
			}
		}
	}

	void Update () {
		if(destroyOnAnimationEnd)
		{
			// Destroys the object once layer 0's current state has played through once
			// (normalizedTime 1). Without an Animator, nothing happens.
			Animator objAnim = GetComponent<Animator>();

			if(objAnim != null)
			{
				if(objAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
				{
					GameObject.Destroy(this.gameObject);
				}
			}
		}
	}
}
