/*
 * Turns this object toward the object named Main Camera each physics step, looking it up while
 * none is held.
 */
using System;
using UnityEngine;

[Serializable]
public class FacePlayersCamera : MonoBehaviour
{
	public Transform cameraOBJ;
	
	public virtual void FixedUpdate()
	{
		if (!cameraOBJ)
		{
			cameraOBJ = GameObject.Find("Main Camera").transform;
		}
		else
		{
			transform.LookAt(cameraOBJ);
		}
	}
}
