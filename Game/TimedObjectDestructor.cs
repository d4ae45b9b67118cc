/*
 * Destroys its own game object timeOut seconds after Awake, one second by default, first
 * unparenting its children when detachChildren is set so they outlive it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	public TimedObjectDestructor() {
		timeOut = 1.0f;
	}

	public virtual void Awake()
	{
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow()
	{
		if (detachChildren)
			transform.DetachChildren();
		DestroyObject(gameObject);
	}

	public float timeOut;

	public bool detachChildren;

	public virtual void Main()
	{
	}
}
