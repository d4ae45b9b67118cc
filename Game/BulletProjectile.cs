using UnityEngine;


[System.Serializable]
public class BulletProjectile : MonoBehaviour
{


	
	public virtual void  Start (  )   {
		
		// Add force in direction of transform.forward
		rigidbody.AddForce(transform.forward * 1000);
		
	}
	
	
	/// <summary>
	/// The bullet is removed on its first trigger contact, whatever it touches.
	/// </summary>
	public virtual void  OnTriggerEnter ( Collider other   )   {
		Destroy(gameObject);
	}
}
