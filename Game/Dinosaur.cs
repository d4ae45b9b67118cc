/*
 * Runs an enemy dinosaur that patrols between objects tagged WayPoint, switches to chasing and
 * biting the player when the player is within rageRange and inside its view angle, and handles
 * damage, death, rewards and saving. Start collects the waypoints after a one-second delay, and
 * Update skips patrolling until they exist. Each frame Update chooses patrol or attack, picks a
 * locomotion animation from the CharacterController velocity, and turns the attack colliders on or
 * off. ApplyDamage, which OnTriggerEnter also calls, lowers health and makes the dinosaur notice
 * the player from any direction; on death it pays DNA, advances gameProgress, saves both and
 * renames the object to TriggerEat.
 */
using UnityEngine;
using System.Collections;
	
public class Dinosaur : MonoBehaviour 
{
	public float healthAmount = 21;
	/// <summary>
	/// Cleared only on death in ApplyDamage; after that Update, MoveTowards, OnTriggerEnter and
	/// ApplyDamage all do nothing.
	/// </summary>
	bool living = true;
	public GameObject effectsHit;
	public GameObject soundHit;
	public GameObject soundSplatter;
	public GameObject soundDeath;
	public GameObject soundAttack;
	public GameObject soundAggro;
	/// <summary>
	/// Indexes 0 to 5 are used, so the array needs at least six entries; on death 0 and 2 to 4 are
	/// disabled and 1 and 5 enabled.
	/// </summary>
	public Collider[] colliders;
	private OnScreenNotify onScreenNotify;

	public GameObject animationMesh;
	private int closestWaypoint;
	public float patrolSpeed = 0.1f;
	public float attackSpeed = 0.2f;
	private float currentSpeed;
	public float rotationSpeed = 4.0f; 
	private GameObject[] waypointArray;
	public CharacterController character;
	private bool inPatrol;
	private bool inAttack;
	private bool canAttack = true;
	private bool isAttacking;
	public float attackRange= 8;
	public float rageRange= 15;
	public GameObject player;
	/// <summary>
	/// Half-width in degrees of the cone in front in which the player starts an attack; 360 lets
	/// any angle pass, since Vector3.Angle never exceeds 180.
	/// </summary>
	private float attackAngle = 90;
	public bool findPlayer;
	/// <summary>
	/// Multiplies attackRange for the bite check and is reset to 1 whenever the player is looked up
	/// again.
	/// </summary>
	public int multiply = 1;
	public bool spino = true;
	public bool trex;
	private bool waitSound;
	private bool waitSoundA;
	/// <summary>
	/// Cleared for half a second by damageWait after each hit; only OnTriggerEnter checks it.
	/// </summary>
	private bool canDamage = true;

	IEnumerator Start () {
		animationMesh.animation["run"].speed = 1.0f;
		animationMesh.animation["walk"].speed = 0.85f;
		animationMesh.animation["attack1"].speed = 1.0f;
		currentSpeed = patrolSpeed;
		if(findPlayer) {
			player = GameObject.Find("Player");
			onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
		} 
		// IgnoreLayerCollision is global, so with spino set, layers 8 and 4 stop colliding for
		// every object in the scene, not just this one.
		if(spino) Physics.IgnoreLayerCollision (8, 4, true);
		// Until this wait ends, waypointArray is null and Update does no patrolling.
		yield return new WaitForSeconds (1);
		waypointArray = GameObject.FindGameObjectsWithTag ("WayPoint");
		if(spino) findClosestWaypointSpino(); else findClosestWaypoint();
	}
			
	IEnumerator damageWait() {
		canDamage = false;
		yield return new WaitForSeconds (0.5f);
		canDamage = true;
	}
	
	
	void Update () {
		if(living) {
			if (waypointArray != null && !inAttack) {
				// Within 3 units of the target, a new waypoint is picked; both finders skip the
				// current index, so the one just reached is never chosen again straight away.
				if (inPatrol) if(Vector3.Distance(transform.position, waypointArray[closestWaypoint].transform.position) <= 3) if(spino) findClosestWaypointSpino(); else findClosestWaypoint();
				if (inPatrol) {
					MoveTowards (waypointArray[closestWaypoint].transform.position);
					// The aggro sound plays at most once per WaitSound cooldown.
					if(!waitSound) if(soundAggro) { 
						StartCoroutine(WaitSound()); 
						soundAggro.audio.Play();
					}
				}
			} 
			// Looks the player up again when the reference is missing or points at an object
			// renamed TriggerEat.
			if(player == null || player.gameObject.name == "TriggerEat") {
				player = GameObject.Find("Player");
				onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
				multiply = 1;
			}
			// Example: with rageRange 15 and attackAngle 90, a player 10 units away at 45 degrees
			// off forward starts an attack, while at 120 degrees the dinosaur keeps patrolling
			// unless a hit has raised attackAngle to 360.
			if (Vector3.Distance(transform.position, player.transform.position) <= rageRange) {
				Vector3 direction = player.transform.position - transform.position;
					float angle = Vector3.Angle(transform.forward, direction);
					if (Mathf.Abs(angle) < attackAngle)  {
						inAttack = true;
						currentSpeed = attackSpeed;
						inPatrol = false;
					} else {
						inAttack = false;
						currentSpeed = patrolSpeed;
						inPatrol = true;
						isAttacking = false;
						attackAngle = 90;
					}
			}  else {
				inAttack = false;
				currentSpeed = patrolSpeed;
				inPatrol = true;
				isAttacking = false;
				attackAngle = 90;
			}
			
			Vector3 velocity = character.velocity;
			// Above a speed of 3 it runs, from 0.2 to 3 it walks, and below 0.2 it idles; none
			// apply while attacking, so attack1 is not cross-faded away.
			if (velocity.magnitude >= 3 && !isAttacking) 
				animationMesh.animation.CrossFade("run");
			else if (velocity.magnitude < 3 && velocity.magnitude >= 0.2f && !isAttacking) 
				animationMesh.animation.CrossFade("walk");
			else if (velocity.magnitude < 0.2f && !isAttacking)  
				animationMesh.animation.CrossFade("idle");
			
			if (inAttack) {
				if (animationMesh.animation.IsPlaying("attack1")) {
					// Colliders 2 to 4 are the attack hit volumes and are live only while attack1
					// plays; out of an attack they are off.
					colliders[2].enabled = true;
					colliders[3].enabled = true;
					colliders[4].enabled = true;
					isAttacking = true;
					// It slows to patrolSpeed while the bite animation plays and chases at
					// attackSpeed between bites.
					currentSpeed = patrolSpeed;
				} else {
					colliders[2].enabled = false;
					colliders[3].enabled = false;
					colliders[4].enabled = false;
					currentSpeed = attackSpeed;
					isAttacking = false;
				}
				if (player != null && canAttack)
					if (Vector3.Distance(transform.position, player.transform.position) <= attackRange * multiply) {
					animationMesh.animation.CrossFade("attack1");
					// The attack sound repeats at most every 3 seconds, through WaitSoundA.
					if(!waitSoundA) { 
						StartCoroutine(WaitSoundA());
						soundAttack.audio.Play();
					}
	                Vector3 direction1 = player.transform.position - transform.position;
    	            direction1.y = 0;
					Quaternion rotation = Quaternion.LookRotation(direction1);
    	            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 1.0f);
				}
				else {
					MoveTowards (player.transform.position);
				}
			} else {
				colliders[2].enabled = false;
				colliders[3].enabled = false;
				colliders[4].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Picks the nearest waypoint other than the current one, ignoring obstacles; if no other
	/// waypoint exists, closestWaypoint keeps its value.
	/// </summary>
	public void findClosestWaypointSpino () {
		float closest = Mathf.Infinity;
		int current = closestWaypoint;
		for (int i = 0; i < waypointArray.Length; i++)
		if (i != current) {
			float distance = Vector3.Distance(waypointArray[i].transform.position, transform.position);
			if (distance < closest) {
				closestWaypoint = i;
				closest = distance;
			}
		}
	}

	/// <summary>
	/// Like findClosestWaypointSpino, but only waypoints reachable by an unobstructed
	/// Physics.Linecast count; if none qualifies, the target is unchanged.
	/// </summary>
	public void findClosestWaypoint () {
		float closest = Mathf.Infinity;
		int current = closestWaypoint;
		for (int i = 0; i < waypointArray.Length; i++) {
			RaycastHit hit ;
			if(i != current && !Physics.Linecast(transform.position, waypointArray[i].transform.position, out hit )) {
				float distance = Vector3.Distance(waypointArray[i].transform.position, transform.position);
				if (distance < closest) {
					closestWaypoint = i;
					closest = distance;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns toward the target around the vertical axis only, then moves forward;
	/// CharacterController.Move takes a displacement, so speed and gravity are both scaled by
	/// Time.deltaTime.
	/// </summary>
	public void MoveTowards (Vector3 position) {
		if(living) {
			Vector3 direction = position - transform.position;
			direction.y = 0;
			transform.rotation = Quaternion.Slerp (transform.localRotation, Quaternion.LookRotation (direction), rotationSpeed * Time.deltaTime);
			// Zeroes pitch and roll so the body stays upright even when the target is higher or
			// lower.
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			
			Vector3 forward = transform.TransformDirection (Vector3.forward);
			direction = forward * currentSpeed * Time.deltaTime;
			direction.y = direction.y + Physics.gravity.y * Time.deltaTime;
			character.Move (direction);
		}
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawRay(transform.position, transform.forward * 20);
	}

    void OnTriggerEnter (Collider other) {
		if(living && other.gameObject.name == "TriggerRaptorBite" && canDamage) ApplyDamage (5, other.transform.position);
	}	
	
	
	IEnumerator WaitSound() {
		waitSound = true; 
		// The integer Random.Range excludes its upper bound, so the cooldown lasts 25 to 34 whole
		// seconds.
		int waittime = Random.Range (25, 35);
		yield return new WaitForSeconds(waittime);
		waitSound = false; 
	}
	
	IEnumerator WaitSoundA() {
		waitSoundA = true; 
		yield return new WaitForSeconds(3.0f);
		waitSoundA = false; 
	}
	
	public void ApplyDamage (float damage, Vector3 Position) {
		if(living) {
			// A hit makes the angle test in Update pass in any direction, so a player attacking
			// from behind inside rageRange is chased.
			attackAngle = 360;
			healthAmount -= damage;
			if(player == null || player.gameObject.name != "Player") {
				player = GameObject.Find("Player");
				onScreenNotify = (OnScreenNotify)player.GetComponent(typeof(OnScreenNotify));
				multiply = 1;
			}
			if(staticV.blood == 2) Instantiate (effectsHit, Position, transform.rotation);
			 soundHit.audio.Play();
			 soundSplatter.audio.Play ();
			// Spino advances progress only from 9 to 10 and trex only from 10 to 11; the reward
			// check runs after that bump, so a trex killed at 10 reaches 11 and still pays 60.
			if (healthAmount <= 0) {
				soundDeath.audio.Play();
				living = false;
				if(spino) {
					if(staticV.gameProgress == 9) staticV.gameProgress = 10;
					Debug.Log("Progress: " + staticV.gameProgress);
				}
				if(trex) {
					if(staticV.gameProgress == 10) staticV.gameProgress = 11;
					Debug.Log("Progress: " + staticV.gameProgress);
					if(staticV.gameProgress >= 12) {
						if(onScreenNotify) StartCoroutine(onScreenNotify.adventuretext ("DNA + 120")); 
						staticV.dna += 120;
					}else{
						if(onScreenNotify) StartCoroutine(onScreenNotify.adventuretext ("DNA + 60"));
						staticV.dna += 60;
					}
				}else if(staticV.gameProgress >= 12) {
					if(onScreenNotify) StartCoroutine(onScreenNotify.adventuretext ("DNA + 100"));
					staticV.dna += 100;
				}else{
					if(onScreenNotify) StartCoroutine(onScreenNotify.adventuretext ("DNA + 50"));
					staticV.dna += 50;
				} 
				// While the held egg is incubating from progress 16 on, each kill adds 5 to
				// eggProgress, clamped to eggProgressMax.
				if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1) {
					staticV.eggProgress += 5;
					if (staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
				}
				PlayerPrefs.SetInt("SCOREDNA",staticV.dna);
				// gameProgress is saved as a float.
				PlayerPrefs.SetFloat("GAMEPROGRESS",staticV.gameProgress);
		    	animationMesh.animation.CrossFade("die");
				colliders[0].enabled = false;
		    	colliders[2].enabled = false;
				colliders[3].enabled = false;
				colliders[4].enabled = false;
				colliders[1].enabled = true;
				colliders[5].enabled = true;
				// This name makes other code that checks its player reference look the player up
				// again.
				gameObject.name = "TriggerEat";
		    }
			// The half-second damage block applies only to OnTriggerEnter; direct ApplyDamage
			// calls still land.
			StartCoroutine(damageWait());
		}
	}
}
