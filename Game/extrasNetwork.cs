/*
 * Drops two physics objects and later regrows them in place, kept in step across the network by an
 * RPC. dropCoconut sends the RPC to the other peers and also runs it locally. After 0.5 s the RPC
 * frees both bodies and starts reGrow. reGrow shrinks them, puts them back at their saved pose,
 * grows them again and re-arms the drop.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class extrasNetwork : MonoBehaviour
{


	public GameObject[] objectArray;
	public Collider[] collidersArray;

	/// <summary>
	/// Both arrays need at least two slots; Start fills them with each object's initial local
	/// position and world euler angles.
	/// </summary>
	public Vector3[] posArray;
	public Vector3[] rotArray;
	

	public MapController mapController;
	
	
	/// <summary>
	/// 0 means the objects are in place and can be dropped; 1 means they have fallen and are
	/// regrowing.
	/// </summary>
	public int @event = 0;
	
	public bool canHit = true;

	public virtual void  Start (  )   {
		posArray[0] = objectArray[0].transform.localPosition;
		rotArray[0] = objectArray[0].transform.eulerAngles;
		posArray[1] = objectArray[1].transform.localPosition;
		rotArray[1] = objectArray[1].transform.eulerAngles;
	}
	
	public virtual void  OnEnable (  )   {
		if ( @event == 1 )  {
			canHit  = true;
			collidersArray[0].enabled  = true;
			objectArray[0].rigidbody.isKinematic  = true;
			objectArray[1].rigidbody.isKinematic  = true;
			objectArray[0].transform.localPosition  = posArray[0];
			objectArray[0].transform.eulerAngles  = rotArray[0];
			objectArray[1].transform.localPosition  = posArray[1];
			objectArray[1].transform.eulerAngles  = rotArray[1];
			objectArray[0].transform.localScale  = new Vector3(1, 1, 1);
			objectArray[1].transform.localScale  = new Vector3(1, 1, 1);
			@event = 0;
		}
	}

	public virtual IEnumerator  dropCoconut (  )  
	{
		// RPCMode.Others skips the sender, so the local coroutine is started separately.
		networkView.RPC("dropCoconutNetwork",RPCMode.Others, new object[]{});
		StartCoroutine(dropCoconutNetwork());
		if ( @event == 0 ) {
			yield return new WaitForSeconds(1f);
			// The counter goes up only if @event changed from 0 to 1 within the second; the drop
			// makes that change after 0.5 s.
			if(@event == 1)
				mapController.optionsNetwork.npcs.coconuts = mapController.optionsNetwork.npcs.coconuts + 1;
		}
	}
	
	[RPC]
	public virtual IEnumerator  dropCoconutNetwork (  )   {
		canHit = false;
		audio.Play();
		objectArray[2].animation.Play();
		yield return new WaitForSeconds(0.5f);
		// Only the first call during a rest period releases the bodies; later calls play just the
		// sound and the animation.
		if ( @event ==0  )  {
			collidersArray[0].enabled  = false;
			@event = 1;
			canHit = false;
			objectArray[3].audio.Play();
			objectArray[0].rigidbody.WakeUp();
			objectArray[1].rigidbody.WakeUp();
			objectArray[0].rigidbody.isKinematic  = false;
			objectArray[1].rigidbody.isKinematic  = false;
			StartCoroutine(reGrow());
		}
					
	}
	
	public virtual IEnumerator  reGrow (  )   {
		yield return new WaitForSeconds(10f);
		collidersArray[0].enabled  = true;
		objectArray[0].rigidbody.isKinematic  = true;
		objectArray[1].rigidbody.isKinematic  = true;
		// Starting from scale 1, steps of 0.1 every 0.1 s reach about 0.1 after nine steps, or
		// roughly 0.9 s.
		while ( (@event == 1) && (objectArray[0].transform.localScale.x > 0.1f) )  {
			objectArray[0].transform.localScale  -= new Vector3(0.1f, 0.1f, 0.1f);
			objectArray[1].transform.localScale  -= new Vector3(0.1f, 0.1f, 0.1f);
			yield return new WaitForSeconds(0.1f);
		}
		// An explicit value is set because the float steps do not land exactly on a target.
		objectArray[0].transform.localScale  = new Vector3(0.01f, 0.01f, 0.01f);
		objectArray[1].transform.localScale  = new Vector3(0.01f, 0.01f, 0.01f);
		objectArray[0].transform.localPosition  = posArray[0];
		objectArray[0].transform.eulerAngles  = rotArray[0];
		objectArray[1].transform.localPosition  = posArray[1];
		objectArray[1].transform.eulerAngles  = rotArray[1];
		yield return new WaitForSeconds(10f);
		// Growing from 0.01 takes nine steps to about 0.91, and the next line then sets the scale
		// to exactly 1.
		while ( (@event == 1) && (objectArray[0].transform.localScale.x < 0.9f) )  {
			objectArray[0].transform.localScale  += new Vector3(0.1f, 0.1f, 0.1f);
			objectArray[1].transform.localScale  += new Vector3(0.1f, 0.1f, 0.1f);
			yield return new WaitForSeconds(0.1f);
		}
		objectArray[0].transform.localScale  = new Vector3(1, 1, 1);
		objectArray[1].transform.localScale  = new Vector3(1, 1, 1);
		@event = 0;
		canHit = true;
	}

}
