/*
 * Makes this object trail a target. Start deactivates it unless a pet is chosen and a target is
 * set. Update eases each axis toward the target, then turns the object to face it.
 */
using System;
using UnityEngine;

[Serializable]
public class PetFollow : MonoBehaviour
{
	public Transform target;
	public float smoothTime;
	private Vector3 lookPoint;
	private Transform thisTransform;
	/// <summary>
	/// Per-axis speeds that SmoothDamp reads and updates every frame. They have to persist between
	/// frames for the easing to stay smooth.
	/// </summary>
	private Vector3 velocity;
	private bool canFollow;

	public PetFollow()
	{
		// The approximate time to catch up with the target.
		this.smoothTime = 0.3f;
		this.canFollow = true;
	}

	public virtual void Start()
	{
		this.thisTransform = this.transform;
		if (staticV.pet > 0 && this.target)
		{
			this.canFollow = true;
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public virtual void Update()
	{
		if (this.canFollow)
		{
			// Each axis is damped on its own. Each line rebuilds the position, changing one
			// component and keeping the other two.
			this.thisTransform.position = new Vector3(Mathf.SmoothDamp(thisTransform.position.x, this.target.position.x, ref this.velocity.x, this.smoothTime), thisTransform.position.y, thisTransform.position.z);
			this.thisTransform.position = new Vector3(thisTransform.position.x, Mathf.SmoothDamp(thisTransform.position.y, this.target.position.y, ref this.velocity.y, this.smoothTime), thisTransform.position.z);
			this.thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, Mathf.SmoothDamp(thisTransform.position.z, this.target.position.z, ref this.velocity.z, this.smoothTime));
			// Uses the object's own height, so LookAt only turns it around the vertical axis and
			// never tilts it.
			this.lookPoint = new Vector3(this.target.position.x, this.transform.position.y, this.target.position.z);
			this.transform.LookAt(this.lookPoint);
		}
	}

	public virtual void Main()
	{
	}
}
