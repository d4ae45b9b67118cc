/*
 * Drives an animal that walks between waypoints or goes to the nearest food and eats. Start waits
 * one second before loading those targets. Every path steers through MoveTowards at currentSpeed,
 * so state changes set that field. ApplyDamage sends the animal to random waypoints and, on death,
 * advances staticV.gameProgress, awards DNA, saves to PlayerPrefs and renames the object
 * TriggerEat. Clips follow the CharacterController's measured velocity.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class HerbivoreController : MonoBehaviour
{
	public float healthAmount = 21f;
	private bool living = true;
	public GameObject effectsHit;
	public GameObject soundHit;
	public GameObject soundSplatter;
	public GameObject soundDeath;
	public Collider[] colliders;
	private OnScreenNotify onScreenNotify;
	public GameObject animationMesh;
	/// <summary>
	/// Start overwrites this with a coin flip: Range(0, 2) returns 0 or 1, so half the animals seek
	/// food.
	/// </summary>
	public bool eating;
	private int closestWaypoint;
	private int closestFood;
	public float patrolSpeed = 0.1f;
	public float rageSpeed = 0.2f;
	private float currentSpeed;
	public float rotationSpeed = 4f;
	private GameObject[] foodArray;
	private GameObject[] waypointArray;
	public CharacterController character;
	/// <summary>
	/// Only ApplyDamage sets inRage, and only to true, so after the first hit the animal roams
	/// waypoints at rageSpeed for the rest of its life.
	/// </summary>
	private bool inRage;
	private bool isEating;
	public bool bronto;
	public float eatDistance = 2.1f;
	private bool canDamage = true;
	
	public virtual IEnumerator Start()
	{
		if (!bronto)
		{
			// The bronto run clip plays at 6x speed, other herbivores at 1.4x.
			animationMesh.animation["run"].speed = 1.4f;
		}
		else
		{
			animationMesh.animation["run"].speed = 6.0f;
		}
		animationMesh.animation["walk"].speed = 1.7f;
		currentSpeed = patrolSpeed;
		onScreenNotify = (OnScreenNotify)GameObject.Find("Player").GetComponent(typeof(OnScreenNotify));
		int randNo = UnityEngine.Random.Range(0, 2);
		if (randNo == 1)
		{
			eating = true;
		}
		else
		{
			eating = false;
		}
		// Until this wait ends, waypointArray is null and Update skips all movement.
		yield return new WaitForSeconds(1.0f);
		waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
		if (!bronto)
		{
			foodArray = GameObject.FindGameObjectsWithTag("Food");
		}
		else
		{
			foodArray = GameObject.FindGameObjectsWithTag("FoodTall");
		}
		findClosestWaypoint();
		if (eating)
		{
			findClosestFood();
		}
	}
	
	/// <summary>
	/// Opens a half-second window in which OnTriggerEnter ignores bites; direct ApplyDamage calls
	/// are not gated, and with overlapping calls the first coroutine to finish reopens the window.
	/// </summary>
	public virtual IEnumerator damageWait()
	{
		canDamage = false;
		yield return new WaitForSeconds(0.5f);
		canDamage = true;
	}
	
	public virtual void Update()
	{
		if (living)
		{
			if (waypointArray != null)
			{
				if (eating == false || inRage)
				{
					// Within 3 units of the target waypoint, another one is picked;
					// findClosestWaypoint skips the one just reached.
					if (!(Vector3.Distance(transform.position, waypointArray[closestWaypoint].transform.position) > 3))
					{
						findClosestWaypoint();
					}
				}
				if (eating == false || inRage)
				{
					isEating = false;
					MoveTowards(waypointArray[closestWaypoint].transform.position);
				}
				else if (eating && !inRage)
				{
					// Within eatDistance the animal stops by zeroing currentSpeed. isEating then
					// keeps the velocity-based clips below from replacing eat.
					if (!(Vector3.Distance(transform.position, foodArray[closestFood].transform.position) > eatDistance))
					{
						currentSpeed = 0.0f;
						isEating = true;
						animationMesh.animation.CrossFade("eat");
					}
					else
					{
						isEating = false;
						MoveTowards(foodArray[closestFood].transform.position);
					}
				}
			}
			Vector3 velocity = character.velocity;
			// Clip choice by speed: 3 or more runs, 0.2 up to 3 walks, below 0.2 idles. This runs
			// even before waypoints are loaded.
			if (!(velocity.magnitude < 3f) && !isEating)
			{
				animationMesh.animation.CrossFade("run");
			}
			else if (!(velocity.magnitude < 0.2f) && !(velocity.magnitude >= 3f) && !isEating)
			{
				animationMesh.animation.CrossFade("walk");
			}
			else if (!(velocity.magnitude >= 0.2f) && !isEating)
			{
				animationMesh.animation.CrossFade("idle");
			}
		}
	}
	
	/// <summary>
	/// Picks the nearest waypoint, other than the current one, that a Linecast reaches without
	/// hitting a collider. If none qualifies, closestWaypoint stays as it was. On the first call it
	/// is 0, so index 0 is skipped.
	/// </summary>
	public virtual void findClosestWaypoint()
	{
		float closestDistance = float.PositiveInfinity;
		int current = closestWaypoint;
		for (int x = 0; x < waypointArray.Length; x++)
		{
			RaycastHit hitInfo = new RaycastHit();
			if (x != current && !Physics.Linecast(transform.position, waypointArray[x].transform.position, out hitInfo))
			{
				float distance = Vector3.Distance(waypointArray[x].transform.position, transform.position);
				if (!(distance >= closestDistance))
				{
					closestWaypoint = x;
					closestDistance = distance;
				}
			}
		}
	}
	
	/// <summary>
	/// The same nearest-visible search over foodArray, with no index excluded; if no food is
	/// visible, closestFood keeps its old value, starting at 0.
	/// </summary>
	public virtual void findClosestFood()
	{
		float closestDistance = float.PositiveInfinity;
		for (int x = 0; x < foodArray.Length; x++)
		{
			RaycastHit hitInfo = new RaycastHit();
			if (!Physics.Linecast(transform.position, foodArray[x].transform.position, out hitInfo))
			{
				float distance = Vector3.Distance(foodArray[x].transform.position, transform.position);
				if (!(distance >= closestDistance))
				{
					closestFood = x;
					closestDistance = distance;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns on the horizontal plane by rotationSpeed*deltaTime of the remaining angle (4 * 0.02 =
	/// 8% per frame at 50 fps). It then clears pitch and roll and moves forward at currentSpeed per
	/// second, with a downward step of gravity.y*deltaTime each frame.
	/// </summary>
	public virtual void MoveTowards(Vector3 position)
	{
		if (living)
		{
			Vector3 direction = position - transform.position;
			direction.y = 0;
			transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			direction = forward * currentSpeed * Time.deltaTime;
			direction.y += Physics.gravity.y * Time.deltaTime;
			character.Move(direction);
		}
	}
	
	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawRay(transform.position, transform.forward * 20.0f);
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (living && other.gameObject.name == "TriggerRaptorBite" && canDamage)
		{
			ApplyDamage(5.0f, other.transform.position);
		}
	}
	
	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living)
		{
			healthAmount -= damage;
			inRage = true;
			currentSpeed = rageSpeed;
			// The flee target is a random waypoint, which may be the current one; before waypointArray
			// is filled, in the first second after spawn, the current one is kept.
			int randomPoint = waypointArray == null ? closestWaypoint : UnityEngine.Random.Range(0, waypointArray.Length);
			closestWaypoint = randomPoint;
			if (staticV.blood == 2)
			{
				Instantiate(effectsHit, Position, transform.rotation);
			}
			soundHit.audio.Play();
			soundSplatter.audio.Play();
			if (!(healthAmount > 0))
			{
				soundDeath.audio.Play();
				living = false;
				// From 5.0, progress needs one kill of each kind. A non-bronto kill makes 5.1 and
				// a bronto kill 5.2, and the other kind then moves either value to 6.0. All other
				// values are left unchanged.
				if (!bronto)
				{
					if (staticV.gameProgress == 5.0f)
					{
						staticV.gameProgress = 5.1f;
					}
					else if (staticV.gameProgress == 5.2f)
					{
						staticV.gameProgress = 6.0f;
					}
					Debug.Log("Progress: " + staticV.gameProgress);
				}
				else
				{
					if (staticV.gameProgress == 5.0f)
					{
						staticV.gameProgress = 5.2f;
					}
					else if (staticV.gameProgress == 5.1f)
					{
						staticV.gameProgress = 6.0f;
					}
					Debug.Log("Progress: " + staticV.gameProgress);
				}
				// Kills at progress 12 or more give 10 DNA, earlier kills 5.
				if (!(staticV.gameProgress < 12.0f))
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 10"));
					}
					staticV.dna += 10;
				}
				else
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 5"));
					}
					staticV.dna += 5;
				}
				// From progress 16, with an egg held and eggProgress above 0, a kill adds 5,
				// capped at eggProgressMax: 98 with a max of 100 becomes 100.
				if (!(staticV.gameProgress < 16.0f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
				{
					staticV.eggProgress += 5;
					if (staticV.eggProgress > staticV.eggProgressMax)
					{
						staticV.eggProgress = staticV.eggProgressMax;
					}
				}
				PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
				PlayerPrefs.SetFloat("GAMEPROGRESS", staticV.gameProgress);
				animationMesh.animation.CrossFade("die");
				// Needs at least three colliders: the first is switched off, the next two on.
				colliders[0].enabled = false;
				colliders[1].enabled = true;
				colliders[2].enabled = true;
				// RaptorController2 treats a tracked object with this name as a target to drop.
				gameObject.name = "TriggerEat";
			}
			StartCoroutine_Auto(damageWait());
		}
	}
}
