/*
 * Plays this chest's audio and an Animator state once, on the first Open call. Awake decides
 * whether the chest is a mimic, and Open then plays "Mimic" or "Open".
 */
using UnityEngine;

namespace LANDELIN
{
    public class Chest : MonoBehaviour
    {
        private Animator   animator;
        private AudioSource source;
        
        private bool mimic;
        private bool opened;
        
		private void Awake()
		{
			animator = GetComponent<Animator>();
			source   = GetComponent<AudioSource>();
			
			// Random.Range with int arguments excludes the upper bound, so it yields 0 to 4: one
			// chest in five becomes a mimic.
			mimic = Random.Range(0, 5) == 0 ? true : false;
		}

		public void Open()
		{
			// The opened flag makes any later Open call do nothing.
			if (opened) return;
			opened = true;
			
			source.Play();
			
			if (mimic)
			{
				animator.Play("Mimic");
			}
			else
			{
				animator.Play("Open");
			}
		}
	}
}
