/*
 * Drives a predator that patrols waypoints and attacks the object held in player. Start sets clip
 * layers and speeds, waits one second and picks a first waypoint. Update then chooses patrol or
 * attack from distance and facing, and switches attack colliders on while the attack clip plays.
 * ApplyDamage widens the attack cone and, on death, awards DNA, may advance staticV.gameProgress,
 * saves to PlayerPrefs and renames the object TriggerEat.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class RaptorController2 : MonoBehaviour
{
	public float healthAmount = 21f;
	private bool living = true;
	public GameObject effectsHit;
	public GameObject soundHit;
	public GameObject soundSplatter;
	public GameObject soundDeath;
	public GameObject soundAttack;
	public GameObject soundAggro;
	public Collider[] colliders;
	private OnScreenNotify onScreenNotify;
	public GameObject animationMesh;
	private int closestWaypoint;
	public float patrolSpeed = 0.1f;
	public float attackSpeed = 0.2f;
	private float currentSpeed;
	public float rotationSpeed = 4f;
	private GameObject[] waypointArray;
	public CharacterController character;
	private bool inPatrol;
	private bool inAttack;
	private bool canAttack = true;
	private bool isAttacking;
	public float attackRange = 8.0f;
	public float rageRange = 15.0f;
	public GameObject player;
	/// <summary>
	/// At 90, only targets in the front half count. ApplyDamage sets 360, above the 180 that
	/// Vector3.Angle can return, so any direction counts until the target leaves rageRange.
	/// </summary>
	private float attackAngle = 90;
	public bool findPlayer;
	/// <summary>
	/// Scales attackRange in the strike check (8 * 2 = 16 units) and is reset to 1 whenever the
	/// target is looked up again.
	/// </summary>
	public int multiply = 1;
	public bool spino = true;
	private bool waitSound;
	private bool waitSoundA;
	private bool canDamage = true;
	
	public virtual IEnumerator Start()
	{
		// Higher animation layers take precedence, so Claws and die blend over the clips left on
		// the base layer.
		animationMesh.animation["Claws"].layer = 2;
		animationMesh.animation["die"].layer = 3;
		animationMesh.animation["run"].speed = 1.0f;
		animationMesh.animation["walk"].speed = 0.85f;
		animationMesh.animation["attack"].speed = 1.0f;
		currentSpeed = patrolSpeed;
		if (findPlayer)
		{
			player = GameObject.Find("Player");
			onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
		}
		if (spino)
		{
			// IgnoreLayerCollision is a global physics setting, so it affects every object on
			// layers 8 and 4, not only this one.
			Physics.IgnoreLayerCollision(8, 4, true);
		}
		yield return new WaitForSeconds(1.0f);
		waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
		if (spino)
		{
			findClosestWaypointSpino();
		}
		else
		{
			findClosestWaypoint();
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
			if (waypointArray != null)
			{
				if (!inAttack)
				{
					// inPatrol starts false and is first set by the range check later in Update,
					// so patrol begins on the following frame.
					if (inPatrol && !(Vector3.Distance(transform.position, waypointArray[closestWaypoint].transform.position) > 3))
					{
						findClosestWaypoint();
					}
					if (inPatrol)
					{
						MoveTowards(waypointArray[closestWaypoint].transform.position);
						// WaitSound blocks repeats for a whole number of seconds from 25 to 34,
						// because int Range excludes its max.
						if (!waitSound && soundAggro)
						{
							StartCoroutine_Auto(WaitSound());
							soundAggro.audio.Play();
						}
					}
				}
			}
			// Retargets to the object named Player when no target is held or the current one died
			// and was renamed TriggerEat.
			if (player == null || player.gameObject.name == "TriggerEat")
			{
				player = GameObject.Find("Player");
				onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
				multiply = 1;
			}
			if (!(Vector3.Distance(transform.position, player.transform.position) > rageRange))
			{
				Vector3 dir = player.transform.position - transform.position;
				float angle = Vector3.Angle(transform.forward, dir);
				// Within rageRange and inside attackAngle of forward, the predator attacks at
				// attackSpeed. Otherwise it returns to patrol, and the cone narrows back to 90.
				if (!(Mathf.Abs(angle) >= attackAngle))
				{
					inAttack = true;
					currentSpeed = attackSpeed;
					inPatrol = false;
				}
				else
				{
					inAttack = false;
					currentSpeed = patrolSpeed;
					inPatrol = true;
					isAttacking = false;
					attackAngle = 90;
				}
			}
			else
			{
				inAttack = false;
				currentSpeed = patrolSpeed;
				inPatrol = true;
				isAttacking = false;
				attackAngle = 90;
			}
			Vector3 velocity = character.velocity;
			if (!(velocity.magnitude < 3f) && !isAttacking)
			{
				animationMesh.animation.CrossFade("run");
			}
			else if (!(velocity.magnitude < 0.2f) && !(velocity.magnitude >= 3f) && !isAttacking)
			{
				animationMesh.animation.CrossFade("walk");
			}
			else if (!(velocity.magnitude >= 0.2f) && !isAttacking)
			{
				animationMesh.animation.CrossFade("idle");
			}
			if (inAttack)
			{
				// While the attack clip plays, colliders 2 to 4 are on and the chase slows to
				// patrolSpeed; otherwise they are off and attackSpeed applies.
				if (animationMesh.animation.IsPlaying("attack"))
				{
					colliders[2].enabled = true;
					colliders[3].enabled = true;
					colliders[4].enabled = true;
					isAttacking = true;
					currentSpeed = patrolSpeed;
				}
				else
				{
					colliders[2].enabled = false;
					colliders[3].enabled = false;
					colliders[4].enabled = false;
					currentSpeed = attackSpeed;
					isAttacking = false;
				}
				if (player != null && canAttack)
				{
					// In reach, it strikes and turns toward the target by deltaTime of the
					// remaining angle per frame, without moving. Out of reach, it chases through
					// MoveTowards.
					if (!(Vector3.Distance(transform.position, player.transform.position) > attackRange * multiply))
					{
						animationMesh.animation.CrossFade("attack");
						if (!waitSoundA)
						{
							StartCoroutine_Auto(WaitSoundA());
							soundAttack.audio.Play();
						}
						Vector3 direction = player.transform.position - transform.position;
						direction.y = 0;
						Quaternion targetRotation = Quaternion.LookRotation(direction);
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1.0f);
					}
					else
					{
						MoveTowards(player.transform.position);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the nearest waypoint by distance alone, with no Linecast. It is called only from
	/// Start, while closestWaypoint is 0, so index 0 is skipped.
	/// </summary>
	public virtual void findClosestWaypointSpino()
	{
		float closestDistance = float.PositiveInfinity;
		for (int x = 0; x < waypointArray.Length; x++)
		{
			if (x != closestWaypoint)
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
	/// Picks the nearest other waypoint that an unblocked Linecast reaches, keeping the current one
	/// if none qualifies. Every patrol re-pick uses it, spino included.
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
	/// Steers like the herbivore's MoveTowards: a partial turn on the horizontal plane, pitch and
	/// roll cleared, then a forward step of currentSpeed per second plus a gravity drop each frame.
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
	
	public virtual IEnumerator WaitSound()
	{
		waitSound = true;
		int waittime = UnityEngine.Random.Range(25, 35);
		yield return new WaitForSeconds(waittime);
		waitSound = false;
	}
	
	public virtual IEnumerator WaitSoundA()
	{
		waitSoundA = true;
		yield return new WaitForSeconds(3.0f);
		waitSoundA = false;
	}
	
	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living)
		{
			attackAngle = 360;
			healthAmount -= damage;
			// A hit retargets to the object named Player unless the current target already has
			// that name.
			if (player == null || player.gameObject.name != "Player")
			{
				player = GameObject.Find("Player");
				onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
				multiply = 1;
			}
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
				// Kills in the Spino or Trex scenes give 150 DNA and move progress from 14 to 15;
				// kills elsewhere give 50.
				if (Application.loadedLevelName == "Spino" || Application.loadedLevelName == "Trex")
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 150"));
					}
					staticV.dna += 150;
					if (staticV.gameProgress == 14.0f)
					{
						staticV.gameProgress = 15.0f;
					}
					Debug.Log("Progress: " + staticV.gameProgress);
				}
				else
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 50"));
					}
					staticV.dna += 50;
				}
				// The same egg bonus as the other damage handlers: +5, capped at eggProgressMax,
				// from progress 16 with an egg held.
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
				// Needs at least six colliders: 0 and 2 to 4 are switched off, 1 and 5 on.
				colliders[0].enabled = false;
				colliders[2].enabled = false;
				colliders[3].enabled = false;
				colliders[4].enabled = false;
				colliders[1].enabled = true;
				colliders[5].enabled = true;
				gameObject.name = "TriggerEat";
			}
			StartCoroutine_Auto(damageWait());
		}
	}
}
