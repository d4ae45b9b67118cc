/*
 * After all Update calls each frame, copies a target's position, but not its rotation, onto this
 * object. While no target is held, it searches Player-tagged objects for one named
 * Player(Clone)Mine, and the last match wins.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransformSte : MonoBehaviour
{
	public Transform targetTransform;
	private Transform thisTransform;
	
	public virtual void Start()
	{
		thisTransform = transform;
	}
	
	public virtual void LateUpdate()
	{
		if (!targetTransform)
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			for (int i = 0; i < players.Length; i++)
			{
				if (players[i].name == "Player(Clone)Mine")
				{
					targetTransform = players[i].transform;
				}
			}
		}
		else
		{
			thisTransform.position = targetTransform.position;
		}
	}
}
