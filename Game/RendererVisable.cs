/*
 * Cross-fades the linked object's animation to "Idle" when this renderer becomes visible to any
 * camera.
 */
using System;
using UnityEngine;

[Serializable]
public class RendererVisable : MonoBehaviour
{
	public GameObject animationObj;

	public RendererVisable()
	{
	}

	public virtual void OnBecameVisible()
	{
		// Leaves any clip that is already playing running instead of cutting it off.
		if (this.animationObj.animation.isPlaying)
		{
			return;
		}
		this.animationObj.animation.CrossFade("Idle");
	}

	public virtual void Main()
	{
	}

}
