/*
 * Drives a raptor enemy as a per-frame state machine. Start finds the player and, after a
 * one-second delay, the waypoints and food. Update then patrols, eats or chases according to the
 * eating, inRage and inAttack flags, and picks a locomotion clip from the CharacterController
 * speed. MoveTowards is the movement step for patrol, feeding and chasing. Damage arrives through
 * OnTriggerEnter or ApplyDamage, which randomly switches the raptor into rage or attack; on death
 * it awards DNA, saves progress and reconfigures the body's colliders.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class RaptorController : MonoBehaviour
{
	/// <summary>
	/// Starts at 21 from the constructor. A bite deals 5, so health runs 21, 16, 11, 6, 1, -4 and
	/// the fifth bite kills.
	/// </summary>
	public float healthAmount;

	/// <summary>
	/// Cleared only on death in ApplyDamage; Update, MoveTowards, OnTriggerEnter and ApplyDamage
	/// all check it first.
	/// </summary>
	private bool living;

	public GameObject effectsHit;

	public GameObject soundHit;

	public GameObject soundSplatter;

	public GameObject soundDeath;

	/// <summary>
	/// Indexed 0 to 5 without bounds checks, so the array needs at least six entries. Entries 2 and
	/// 3 follow the attack animation, and entries 1 and 5 are enabled only on death.
	/// </summary>
	public Collider[] colliders;

	private OnScreenNotify onScreenNotify;

	public GameObject animationMesh;

	public bool eating;

	/// <summary>
	/// Index into waypointArray. It stays 0 until findClosestWaypoint or a rage roll in ApplyDamage
	/// changes it.
	/// </summary>
	private int closestWaypoint;

	private int closestFood;

	public float patrolSpeed;

	public float rageSpeed;

	private float currentSpeed;

	public float rotationSpeed;

	private GameObject[] foodArray;

	private GameObject[] waypointArray;

	public CharacterController character;

	/// <summary>
	/// inRage and inAttack are set as a pair by ApplyDamage. inAttack stays true until a later hit
	/// rolls rage, and while it is true Update skips the waypoint and food logic.
	/// </summary>
	private bool inRage;

	private bool inAttack;

	/// <summary>
	/// isEating and isAttacking block the run, walk and idle cross-fades, so the eat or attack clip
	/// keeps playing.
	/// </summary>
	private bool isEating;

	private bool canAttack;

	private bool isAttacking;

	public bool IsAlternateForm;

	public bool CanUseSecondAttack;

	public float eatDistance;

	public float attackRange;

	private GameObject player;

	private bool canDamage;

	public RaptorController()
	{
		healthAmount = 21;
		living = true;
		patrolSpeed = 0.1f;
		rageSpeed = 0.2f;
		rotationSpeed = 4f;
		canAttack = true;
		eatDistance = 2.1f;
		attackRange = 8f;
		canDamage = true;
	}

	public virtual IEnumerator Start()
	{
		animationMesh.animation["run"].speed = 1f;
		animationMesh.animation["walk"].speed = 1f;
		animationMesh.animation["attack1"].speed = 1f;
		currentSpeed = patrolSpeed;
		player = GameObject.Find("Player");
		onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
		// During this wait waypointArray is still null, and Update's null check keeps the raptor
		// from moving.
		yield return new WaitForSeconds(1f);
		waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
		// Only the alternate form feeds. It slows the eat clip, sets eating and collects the
		// Food-tagged objects.
		if (IsAlternateForm)
		{
			animationMesh.animation["eat"].speed = 0.3f;
			eating = true;
			foodArray = GameObject.FindGameObjectsWithTag("Food");
		}
		findClosestWaypoint();
		if (eating)
		{
			findClosestFood();
		}
	}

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
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(waypointArray, null) && !inAttack)
			{
				// Within 3 units of the current waypoint a new one is chosen. Because
				// findClosestWaypoint skips the current index, the raptor moves on instead of
				// settling there.
				if ((!eating || inRage) && !(Vector3.Distance(transform.position, waypointArray[closestWaypoint].transform.position) > 3))
				{
					findClosestWaypoint();
				}
				if (!eating || inRage)
				{
					isEating = false;
					MoveTowards(waypointArray[closestWaypoint].transform.position);
				}
				else
				{
					if (eating && !inRage)
					{
						// Within eatDistance (2.1) of the chosen food, speed drops to 0 and eat
						// plays. Farther away, the raptor walks toward the food.
						if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(foodArray, null) && !(Vector3.Distance(transform.position, foodArray[closestFood].transform.position) > eatDistance))
						{
							currentSpeed = 0;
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
			}
			var velocity = this.character.velocity;
			// Speed bands come from the controller velocity: 3 or more runs, 0.2 up to 3 walks,
			// and below 0.2 idles. None of them applies while eating or attacking.
			if (!(velocity.magnitude < 3f) && !isEating && !isAttacking)
			{
				animationMesh.animation.CrossFade("run");
			}
			else if (!(velocity.magnitude < 0.2f) && !(velocity.magnitude >= 3f) && !isEating && !isAttacking)
			{
				animationMesh.animation.CrossFade("walk");
			}
			else if (!(velocity.magnitude >= 0.2f) && !isEating && !isAttacking)
			{
				animationMesh.animation.CrossFade("idle");
			}
			if (inAttack)
			{
				// The bite colliders are live only while an attack clip plays. The raptor slows to
				// patrolSpeed during a swing and returns to rageSpeed between swings.
				if (animationMesh.animation.IsPlaying("attack1") || CanUseSecondAttack && animationMesh.animation.IsPlaying("attack2"))
				{
					colliders[2].enabled = true;
					if (!IsAlternateForm)
					{
						colliders[3].enabled = true;
					}
					isAttacking = true;
					currentSpeed = patrolSpeed;
				}
				else
				{
					colliders[2].enabled = false;
					if (!IsAlternateForm)
					{
						colliders[3].enabled = false;
					}
					currentSpeed = rageSpeed;
					isAttacking = false;
				}
				if (player != null && canAttack)
				{
					// Within attackRange (8), the raptor attacks and turns toward the player by
					// deltaTime times 1 per frame instead of walking. Outside that range,
					// MoveTowards closes the gap.
					if (!(Vector3.Distance(transform.position, player.transform.position) > attackRange))
					{
						if (CanUseSecondAttack)
						{
							// Integer Range excludes the upper bound, so randNo is 0 or 1, an even
							// choice between the two clips.
							var randNo = UnityEngine.Random.Range(0, 2);
							if (randNo == 0)
							{
								animationMesh.animation.CrossFade("attack1");
							}
							else
							{
								animationMesh.animation.CrossFade("attack2");
							}
						}
						else
						{
							animationMesh.animation.CrossFade("attack1");
						}
						var direction = player.transform.position - transform.position;
						direction.y = 0;
						var targetRotation = Quaternion.LookRotation(direction);
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1f);
					}
					else
					{
						MoveTowards(player.transform.position);
					}
				}
			}
		}
	}

	public virtual void findClosestWaypoint()
	{
		// Keeps the nearest waypoint that is not the current one and whose straight line from the
		// raptor no collider blocks. If none qualifies, closestWaypoint is unchanged. On the first
		// call the current index is 0, so waypoint 0 cannot be chosen then.
		var closestDistance = float.PositiveInfinity;
		var i = 0;
		var current = closestWaypoint;
		while (i < Extensions.get_length(waypointArray))
		{
			var hitInfo = default(RaycastHit);
			if (i != current && !Physics.Linecast(transform.position, waypointArray[i].transform.position, out hitInfo))
			{
				var distance = Vector3.Distance(waypointArray[i].transform.position, transform.position);
				if (!(distance >= closestDistance))
				{
					closestWaypoint = i;
					closestDistance = distance;
				}
			}
			i++;
		}
	}

	/// <summary>
	/// Picks the nearest food with a clear line of sight, as findClosestWaypoint does, but skips
	/// none: it runs once, at Start.
	/// </summary>
	public virtual void findClosestFood()
	{
		var closestDistance = float.PositiveInfinity;
		var i = 0;
		while (i < Extensions.get_length(foodArray))
		{
			var hitInfo = default(RaycastHit);
			if (!Physics.Linecast(transform.position, foodArray[i].transform.position, out hitInfo))
			{
				var distance = Vector3.Distance(foodArray[i].transform.position, transform.position);
				if (!(distance >= closestDistance))
				{
					closestFood = i;
					closestDistance = distance;
				}
			}
			i++;
		}
	}

	public virtual void MoveTowards(Vector3 position)
	{
		if (living)
		{
			var direction = position - transform.position;
			direction.y = 0;
			// Each frame the raptor turns rotationSpeed * deltaTime of the way toward the target,
			// about 0.067 at 60 fps. Pitch and roll are then zeroed so only yaw remains.
			transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
			var forward = transform.TransformDirection(Vector3.forward);
			// Adds a forward step to a fixed downward step. At 60 fps, rageSpeed 0.2 gives about
			// 0.0033 units ahead and gravity -9.81 about 0.16 units down.
			direction = forward * currentSpeed * Time.deltaTime;
			direction.y = direction.y + Physics.gravity.y * Time.deltaTime;
			character.Move(direction);
		}
	}

	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawRay(transform.position, transform.forward * 20f);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (living)
		{
			// Bites are rate-limited by canDamage through damageWait. Lava damage, matched by
			// object and root names, is not.
			if (other.gameObject.name == "TriggerRaptorBite" && canDamage)
			{
				ApplyDamage(5f, other.transform.position);
			}
			if (other.gameObject.name == "DamageMedium" && other.transform.root.gameObject.name == "Lava Map Part 2")
			{
				ApplyDamage(4f, transform.position);
			}
			else if (other.gameObject.name == "DamageHeavy" && other.transform.root.gameObject.name == "Lava Map Part 2")
			{
				ApplyDamage(8f, transform.position);
			}
		}
	}

	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living)
		{
			healthAmount -= damage;
			// A roll of 0 sends the raptor into rage, heading for a random waypoint with its bite
			// colliders off. A roll of 1 puts it into attack mode.
			var randNo = UnityEngine.Random.Range(0, 2);
			isEating = false;
			if (randNo == 0)
			{
				inRage = true;
				inAttack = false;
				closestWaypoint = UnityEngine.Random.Range(0, Extensions.get_length(waypointArray));
				colliders[2].enabled = false;
				if (!IsAlternateForm)
				{
					colliders[3].enabled = false;
				}
				currentSpeed = rageSpeed;
				isAttacking = false;
			}
			else
			{
				inAttack = true;
				inRage = false;
				currentSpeed = patrolSpeed;
			}
			if (staticV.blood == 2)
			{
				Instantiate(effectsHit, Position, transform.rotation);
			}
			soundHit.audio.Play();
			soundSplatter.audio.Play();
			// Health of zero or less means death. The DNA reward is 30 once gameProgress reaches
			// 12 and 15 before that. With gameProgress at least 16 and an egg held, eggProgress
			// gains 5, capped at eggProgressMax.
			if (!(healthAmount > 0))
			{
				soundDeath.audio.Play();
				living = false;
				if (!(staticV.gameProgress < 12f))
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 30"));
					}
					staticV.dna += 30;
				}
				else
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 15"));
					}
					staticV.dna += 15;
				}
				if (!(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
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
				// Turns off the body and bite colliders and turns on entries 1 and 5. The rename
				// changes what name-based checks, such as the ones in OnTriggerEnter, see on this
				// object.
				colliders[0].enabled = false;
				colliders[2].enabled = false;
				colliders[3].enabled = false;
				if (!IsAlternateForm)
				{
					colliders[4].enabled = false;
				}
				colliders[1].enabled = true;
				colliders[5].enabled = true;
				gameObject.name = "TriggerEat";
			}
			// Opens the 0.5 s window in which further bites are ignored.
			StartCoroutine_Auto(damageWait());
		}
	}
}
