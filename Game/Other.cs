/*
 * Activates the first listed object at start when event is 1, its default; any other value does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Other : MonoBehaviour
{
	public int @event;
	public GameObject[] gameObjects;

	public Other()
	{
		this.@event = 1;
	}

	public virtual void Start()
	{
		if (this.@event == 1)
		{
			this.gameObjects[0].SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
