/*
 * Drives a walking enemy that carries a cannon turret and a laser. Start scales a GUITexture
 * health bar to the screen, finds the player and, after one second, the waypoints. Each Update
 * chooses patrol or attack from the player's distance and view angle, moves through MoveTowards,
 * picks a locomotion clip, then aims and fires. The cannons fire only when the player is 10 to 34
 * units away, and the laser whenever its ray first meets the player. Each weapon sits behind a
 * cooldown coroutine that sets and clears a wait flag. ApplyDamage widens the view angle, lowers
 * the health that the bar shows and, on death, awards DNA and may advance progress.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class TurretEnemy : MonoBehaviour
{
	public float healthAmount;

	/// <summary>
	/// Start overwrites this with the inspector healthAmount, so the bar begins full.
	/// </summary>
	private float healthAmountMax;

	private bool living;

	public GameObject effectsHit;

	public GameObject soundHit;

	public GameObject soundAttack;

	public GameObject soundAggro;

	public GameObject soundSplatter;

	public GameObject soundDeath;

	/// <summary>
	/// At least six entries are indexed. Entries 2 to 4 are live only during attack1, and entries 1
	/// and 5 are turned on at death.
	/// </summary>
	public Collider[] colliders;

	private OnScreenNotify onScreenNotify;

	public GameObject animationMesh;

	private int closestWaypoint;

	public float patrolSpeed;

	public float attackSpeed;

	private float currentSpeed;

	public float rotationSpeed;

	private GameObject[] waypointArray;

	public CharacterController character;

	private bool inPatrol;

	private bool inAttack;

	private bool canAttack;

	private bool isAttacking;

	public float attackRange;

	public float rageRange;

	public GameObject player;

	/// <summary>
	/// Detection half-angle in degrees. Vector3.Angle returns 0 to 180, so 120 leaves a 120-degree
	/// blind wedge behind the enemy, and 360 accepts every direction.
	/// </summary>
	private float attackAngle;

	private bool canDamage;

	public GameObject turretOBJ;

	/// <summary>
	/// waitFire, waitFireC, waitSound and waitSoundA are each true while their cooldown coroutine
	/// is pending.
	/// </summary>
	private bool waitFire;

	private bool waitFireC;

	public LineRenderer lineRenderer;

	public LineRenderer lineRendererC1;

	public LineRenderer lineRendererC2;

	public GameObject bulletLaser;

	public GameObject bulletTurret;

	public GameObject bulletSound;

	public GameObject laserSound;

	public GameObject laserOBJ;

	public GUITexture guiHealth;

	private float healthGUIWidth;

	private float heightScale;

	private bool waitSound;

	private bool waitSoundA;

	public TurretEnemy()
	{
		healthAmount = 21;
		healthAmountMax = 66f;
		living = true;
		patrolSpeed = 0.1f;
		attackSpeed = 0.2f;
		rotationSpeed = 4f;
		canAttack = true;
		attackRange = 8f;
		rageRange = 15f;
		attackAngle = 120;
		canDamage = true;
		// Scale relative to a 320-pixel screen height. On a 640-pixel screen it is 2, and Start
		// doubles the bar's width, height and x offset.
		heightScale = (UnityEngine.Screen.height / 320f);
	}

	public virtual IEnumerator Start()
	{
		animationMesh.animation["run"].speed = 0.8f;
		animationMesh.animation["walk"].speed = 0.7f;
		animationMesh.animation["attack1"].speed = 1.1f;
		currentSpeed = patrolSpeed;
		healthAmountMax = healthAmount;
		// Rect is a struct, so each edit copies pixelInset, changes one field and writes the copy
		// back.
		var rect = guiHealth.pixelInset;
		rect.width = guiHealth.pixelInset.width * heightScale;
		guiHealth.pixelInset = rect;
		var rect2 = guiHealth.pixelInset;
		rect2.height = guiHealth.pixelInset.height * heightScale;
		guiHealth.pixelInset = rect2;
		var rect3 = guiHealth.pixelInset;
		rect3.x = guiHealth.pixelInset.x * heightScale;
		guiHealth.pixelInset = rect3;
		// Full-health width; Update derives the bar's right edge from it.
		healthGUIWidth = guiHealth.pixelInset.width;
		player = GameObject.Find("Player");
		onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
		// Until this search runs, waypointArray is null and Update skips patrolling.
		yield return new WaitForSeconds(1f);
		waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
	}

	public virtual void Update()
	{
		if (living)
		{
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(waypointArray, null) && !inAttack)
			{
				// Near the current waypoint (3 units) a new one is picked. Skipping the current
				// index keeps the enemy moving.
				if (inPatrol && !(Vector3.Distance(transform.position, waypointArray[closestWaypoint].transform.position) > 3))
				{
					findClosestWaypoint();
				}
				if (inPatrol)
				{
					MoveTowards(waypointArray[closestWaypoint].transform.position);
					// The aggro sound plays at most once per WaitSound window, 15 to 34 s.
					if (!waitSound)
					{
						StartCoroutine_Auto(WaitSound());
						soundAggro.audio.Play();
					}
				}
			}
			// Within rageRange (15) and inside attackAngle, the enemy attacks. Leaving either
			// condition returns it to patrol and restores the 120-degree angle that a hit had
			// widened.
			if (!(Vector3.Distance(transform.position, player.transform.position) > rageRange))
			{
				var dir = player.transform.position - transform.position;
				var angle = Vector3.Angle(transform.forward, dir);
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
					attackAngle = 120;
				}
			}
			else
			{
				inAttack = false;
				currentSpeed = patrolSpeed;
				inPatrol = true;
				isAttacking = false;
				attackAngle = 120;
			}
			var velocity = this.character.velocity;
			// Speed bands from the controller velocity: 3 or more runs, 0.2 up to 3 walks, and
			// below 0.2 idles. None of them applies mid-attack.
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
				// Colliders 2 to 4 are live only while attack1 plays, and speed drops to
				// patrolSpeed during the swing.
				if (animationMesh.animation.IsPlaying("attack1"))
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
					// Within attackRange (8), the enemy plays attack1 and turns by deltaTime times
					// 1.5 per frame. The attack sound is limited to once per 3 s.
					if (!(Vector3.Distance(transform.position, player.transform.position) > attackRange))
					{
						animationMesh.animation.CrossFade("attack1");
						if (!waitSoundA)
						{
							StartCoroutine_Auto(WaitSoundA());
							soundAttack.audio.Play();
						}
						var direction = player.transform.position - transform.position;
						direction.y = 0;
						var targetRotation = Quaternion.LookRotation(direction);
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1.5f);
					}
					else
					{
						MoveTowards(player.transform.position);
					}
				}
			}
			if (player)
			{
				var distance = Vector3.Distance(transform.position, player.transform.position);
				// The cannon band is strictly between attackRange + 2 and attackRange + 26, which
				// is 10 to 34 units with the defaults. Outside it, every beam is zeroed and
				// hidden.
				if (!(distance <= attackRange + 2) && !(distance >= attackRange + 26))
				{
					turretOBJ.transform.LookAt(player.transform.position);
					cannons();
				}
				else
				{
					lineRendererC1.SetPosition(0, new Vector3(0f, 0f, 0f));
					lineRendererC2.SetPosition(0, new Vector3(0f, 0f, 0f));
					lineRendererC1.enabled = false;
					lineRendererC2.enabled = false;
					lineRenderer.SetPosition(0, new Vector3(0f, 0f, 0f));
					lineRenderer.enabled = false;
				}
				// laser runs after that reset, so its beam can reappear in the same frame at any
				// distance.
				laser();
			}
			if (!(healthAmount < 0))
			{
				// The bar's width is scaled by the health fraction. With a 100 px bar and health
				// 11 of 21, the fraction is about 0.52 and the bar is about 52 px. The update is
				// skipped below zero, so a kill from 1 to -4 leaves the last width showing, while
				// a kill landing on exactly 0 empties the bar.
				var healthFraction = Mathf.Clamp01(healthAmount / healthAmountMax);
				var rect = guiHealth.pixelInset;
				rect.xMax = guiHealth.pixelInset.xMin + healthGUIWidth * healthFraction;
				guiHealth.pixelInset = rect;
			}
		}
	}

	public virtual IEnumerator fireProjectileCannons()
	{
		bulletSound.audio.Play();
		Instantiate(bulletTurret, lineRendererC1.transform.position, lineRendererC1.transform.rotation);
		// The two cannon muzzles fire one round each, 0.2 s apart. cannons starts this at most
		// once per 0.8 s WaitFireC window.
		yield return new WaitForSeconds(0.2f);
		Instantiate(bulletTurret, lineRendererC2.transform.position, lineRendererC2.transform.rotation);
	}

	public virtual void fireProjectileLaser()
	{
		laserSound.audio.Play();
		Instantiate(bulletLaser, lineRenderer.transform.position, lineRenderer.transform.rotation);
	}

	public virtual void cannons()
	{
		var forward = turretOBJ.transform.TransformDirection(Vector3.forward);
		var hitInfo = default(RaycastHit);
		// Only the first collider on the ray counts. If it is tagged Player, both beams stretch to
		// the hit distance. If the ray hits nothing, neither branch runs and the beams keep their
		// previous state.
		if (Physics.Raycast(turretOBJ.transform.position, forward, out hitInfo))
		{
			if (hitInfo.collider.gameObject.tag == "Player")
			{
				lineRendererC1.enabled = true;
				lineRendererC2.enabled = true;
				lineRendererC1.SetPosition(0, new Vector3(0f, 0f, hitInfo.distance));
				lineRendererC2.SetPosition(0, new Vector3(0f, 0f, hitInfo.distance));
				if (!waitFireC)
				{
					StartCoroutine_Auto(WaitFireC());
					StartCoroutine_Auto(fireProjectileCannons());
				}
				turretOBJ.animation.Play();
			}
			else
			{
				lineRendererC1.SetPosition(0, new Vector3(0f, 0f, 0f));
				lineRendererC2.SetPosition(0, new Vector3(0f, 0f, 0f));
				lineRendererC1.enabled = false;
				lineRendererC2.enabled = false;
			}
		}
	}

	public virtual void laser()
	{
		var forward = laserOBJ.transform.TransformDirection(Vector3.forward);
		var hitInfo = default(RaycastHit);
		if (Physics.Raycast(laserOBJ.transform.position, forward, out hitInfo))
		{
			if (hitInfo.collider.gameObject.tag == "Player")
			{
				lineRenderer.enabled = true;
				lineRenderer.SetPosition(0, new Vector3(0f, 0f, hitInfo.distance));
				// WaitFire sets its flag before the shot, so the laser fires at most once per 0.3
				// s.
				if (!waitFire)
				{
					StartCoroutine_Auto(WaitFire());
					fireProjectileLaser();
				}
			}
			else
			{
				lineRenderer.SetPosition(0, new Vector3(0f, 0f, 0f));
				lineRenderer.enabled = false;
			}
		}
	}

	public virtual IEnumerator WaitFire()
	{
		waitFire = true;
		yield return new WaitForSeconds(0.3f);
		waitFire = false;
	}

	public virtual IEnumerator WaitFireC()
	{
		waitFireC = true;
		yield return new WaitForSeconds(0.8f);
		waitFireC = false;
	}

	public virtual IEnumerator WaitSound()
	{
		waitSound = true;
		// Integer Range excludes 35, so the pause is a whole number of seconds from 15 to 34.
		var waittime = UnityEngine.Random.Range(15, 35);
		yield return new WaitForSeconds(waittime);
		waitSound = false;
	}

	public virtual IEnumerator WaitSoundA()
	{
		waitSoundA = true;
		yield return new WaitForSeconds(3f);
		waitSoundA = false;
	}

	public virtual void findClosestWaypoint()
	{
		var closestDistance = float.PositiveInfinity;
		var i = 0;
		// The current waypoint is excluded, so a fresh one is picked. If no other waypoint has a
		// clear line of sight, the index stays put. On the first call, index 0 is the excluded
		// one.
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

	public virtual void MoveTowards(Vector3 position)
	{
		if (living)
		{
			var direction = position - transform.position;
			direction.y = 0;
			// Turns rotationSpeed * deltaTime of the way toward the target each frame and keeps
			// only yaw. The move adds a gravity.y * deltaTime drop to the forward step.
			transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
			var forward = transform.TransformDirection(Vector3.forward);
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
		// A bite counts only outside the 0.5 s window that damageWait opens.
		if (living && other.gameObject.name == "TriggerRaptorBite" && canDamage)
		{
			ApplyDamage(5f, other.transform.position);
		}
	}

	public virtual IEnumerator damageWait()
	{
		canDamage = false;
		yield return new WaitForSeconds(0.5f);
		canDamage = true;
	}

	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living)
		{
			// With 360, any facing passes the angle check, so a hit makes the enemy attack
			// whenever the player is within rageRange.
			attackAngle = 360;
			healthAmount -= damage;
			if (staticV.blood == 2)
			{
				Instantiate(effectsHit, Position, transform.rotation);
			}
			soundHit.audio.Play();
			soundSplatter.audio.Play();
			// Death awards 200 DNA once gameProgress reaches 12 and 100 before that. A
			// gameProgress of exactly 11 then advances to 12. At 16 or more, while an egg is held,
			// eggProgress gains 5, capped at eggProgressMax.
			if (!(healthAmount > 0))
			{
				soundDeath.audio.Play();
				living = false;
				if (!(staticV.gameProgress < 12f))
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 200"));
					}
					staticV.dna += 200;
				}
				else
				{
					if (onScreenNotify)
					{
						StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 100"));
					}
					staticV.dna += 100;
				}
				if (staticV.gameProgress == 11f)
				{
					staticV.gameProgress = 12f;
				}
				Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Progress: ", staticV.gameProgress));
				if (!(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
				{
					staticV.eggProgress += 5;
					if (staticV.eggProgress > staticV.eggProgressMax)
					{
						staticV.eggProgress = staticV.eggProgressMax;
					}
				}
				// The score and progress are saved to PlayerPrefs on each kill, after the reward
				// and any progress change.
				PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
				PlayerPrefs.SetFloat("GAMEPROGRESS", staticV.gameProgress);
				animationMesh.animation.CrossFade("die");
				// Turns off the body and attack colliders and turns on entries 1 and 5. The rename
				// changes what name-based checks see on this object.
				colliders[0].enabled = false;
				colliders[2].enabled = false;
				colliders[3].enabled = false;
				colliders[4].enabled = false;
				colliders[1].enabled = true;
				colliders[5].enabled = true;
				gameObject.name = "TriggerEat";
			}
			// Starts the 0.5 s bite cooldown even on the killing hit; living already blocks any
			// further damage.
			StartCoroutine_Auto(damageWait());
		}
	}
}
