/*
 * When @event is 1, anything entering the trigger plays obj's audio, and further entries are then
 * ignored for 30 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Triggers : MonoBehaviour
{


	public GameObject obj;
	
	private bool hasCollided = false;


	public int @event = 1;
	
	public virtual void  OnTriggerEnter ( Collider other   )   {
		if ( (!hasCollided)  && (@event == 1) )  {
			obj.audio.Play();
			StartCoroutine(ResetCollisionAfterDelay(30f));
		}
	}
		
	public virtual IEnumerator  ResetCollisionAfterDelay ( float time   )   {
		// The flag is set inside the coroutine, so the block starts in the same frame as the
		// StartCoroutine call.
		hasCollided = true;
		yield return new WaitForSeconds(time);
		hasCollided = false;
	}
	
}
