using UnityEngine;
using System.Collections;

/// <summary>
/// Movement, targeting, damage and respawn run only on the host. Clients disable this component
/// after startup and follow the host through the NetworkEvent and adjustHB RPCs.
/// </summary>
[System.Serializable]
public class EnemyAIAllosaurus : MonoBehaviour {
	
	private Transform player;
	private Transform target;
	public GameObject HealthBar; // the health bar object shown above this creature.
	public Transform[] objArray; // line of sight origin and audio sources
	private GameObject[] playerArray; // stores the array of players!
	public float rotationSpeed = 2;
	public float walkSpeed = 3;
	public float runSpeed = 6;
	public GameObject animationObj; // actual animation object
	public GameObject meshObj; // mesh object
	public GameObject deathObj;
	public float attackSpeed = 1;
	public float attackRange = 3; // defines animation and damage "intent" as a max range
	private float attackRangeOrigional = 3;
	public float rageRange = 8;
	public float huntRange = 15;
	public float healthAmount = 100;
	public float regenAmount = 1;
	private float healthAmountMax = 100; // doesn't change, provides for adjust
	public GameObject hitObj; // requires a pfb "image reticle"
	public float attackAngle = 45; // 45 inherits degrees for spherical attacks, a larger angle of attack can add collission, etc
	private float attackAngleOrigional = 45;
	public Transform mouth; // inherit the mouth to apply damage
	public float attackDamage = 5;
	private bool canSeeTarget;
	private bool flinching; // make sure can't be continually damaged while flinching
	private bool canDamage = true;
	private bool canBeDamage = true; // prevent token self healing through death minigames!
	private PlayerScriptNetwork playerScriptNetwork;
	private float currentSpeed; // sync animation with actions
	public CharacterController character;
	public bool living = true; // used to determine if deceased or not (modifies aggro, animation, etc)
	private int animationEvent = 0; // used to determine syncing animation, kind of a better version of local animation sync
	private Vector3 checkPoint;
	public MapController mapController;
	
	private bool isServer;
	private int intCP; // calculate checkPoint only for game hosts
	private int intThis; // z pos value
	private int countStatus = 0; // count the health status, regen at higher health for slow bloom.
	private Vector3 direction; // sync animation w/ actions
	
	public GameObject[] featherObjs;
	public Collider eatCollider; // eat collider object
	private Vector3 startingPos;
	private bool ready;
	
	private int soundEvent; // random sound playback
	
	private float tempDistance; // used to determine nearby players for ppoints
	private float tempHealth; // health compare for regen for enough damage
	
	public virtual IEnumerator Start () {
		
		// wait for polling before starting the start up
		yield return new WaitForSeconds(0.1f);
		
		// lower spectrum
		animationObj.animation["IdleBellow"].speed = 1.5f;
		animationObj.animation["Run"].speed = 0.8f;

		animationObj.animation["Hit1"].speed = 0.9f;
		animationObj.animation["Hit2"].speed = 0.9f;
		
		animationObj.animation["Attack1"].speed = 1.3f;

		// cross fade to idle
		animationObj.animation.CrossFade("Idle");
		
		// if feathers option is off, hide feathers
		if(staticV.feathers==1)
			feathersStatus(1);
		
		// Launch extra params only if server.
		if(mapController.IsServer) {
			
			// is server = true
			isServer = true;
			
			// set starting pos
			intThis = (int)transform.position.z;
			// Starting with intCP equal to intThis means a freshly spawned host creature idles
			// instead of chasing its checkpoint.
			intCP = intThis;
			
			// set starting position w/ start method
			startingPos = transform.position;
			checkPoint = transform.position;
			
			// origional stats
			attackAngleOrigional = attackAngle;
			attackRangeOrigional = attackRange;
			// The max health is captured from the inspector value only on the host. Clients keep
			// their own field value.
			healthAmountMax = healthAmount;
			
			// startup complete
			ready = true;
		
			// status and location repeater
			InvokeRepeating("repeater",3,10);
		} else {
			
			// set that startup is complete
			ready = true;
			// Disabling the component stops Update on clients, but RPCs, triggers and coroutines
			// still reach it. Client animation then comes only from NetworkEvent codes.
			enabled = false;
		}
	}
	
	public virtual void repeater() {
		
		// go find a player.
		findPlayer();
		
		// you know, if the monster gets stuck somehow, let's get them back to the checkpoint...
		UpdateCheckpoint();
	}
	
	public virtual void UpdateCheckpoint() {
		
		
		if(living) {
			
			// set it back to it's original pos if it has fallen below the map
			if(transform.position.y<-14.5f)
				transform.position = startingPos;
			
			// record the current position as checkpoint.
			checkPoint = transform.position;
			// The checkpoint test only compares the z position truncated to an int. For example, z
			// 10.7 gives 10. ChaseCheckpoint keeps running until the truncated z equals the
			// recorded one. Drift along x or y alone never counts as being away.
			intCP = (int)checkPoint.z;
			
			// minimum software sound vector updates
			soundEvent++;
			// soundEvent cycles 0 to 4, once per repeater call (every 10 s). A bellow can
			// therefore only start on every fifth tick, and only while idle (event 3) and standing
			// still. ApplyDamage resets the cycle to 0.
			if(soundEvent>4) soundEvent=0;
			
			// in idle choose random chance to play a bellow!
			if(animationEvent==3 && soundEvent==1 && currentSpeed==0) {
				// shhhhh
				objArray[7].audio.Play();
				animationObj.animation.CrossFade("IdleBellow");
				
				// tell others (only reason)
				networkView.RPC("NetworkEvent",RPCMode.Others, 9);
			}
		}
	}
	
	public virtual void findPlayer() {
		
		// only look for  players if alive.
		if(living) {
			
			// clear player array (jw)
			playerArray = mapController.playersArray;
			
			// make sure the array is sized with objects
			if(playerArray != null && playerArray.Length>0) {
				
				// clear player...
				Transform tempPlayer = null;
				
				// clear distance
				float tempDistance = float.PositiveInfinity;
				
				Vector3 position = transform.position;
				
				// with each obj, identify smallest distance between objects and accquire transform value w/ smallest distance
				foreach(GameObject obj in playerArray) {
				
					// null object check (whether or not an element of the given object type)
					if(obj) {
						// determine the distance for all the objects
						var diff = obj.transform.position - position;
					    // Squared distances keep the same order as real distances and avoid a
					    // square root. player is updated each time a nearer one is found.
					    var curDistance = diff.sqrMagnitude;
						
						// find the smallest distance
						if(curDistance<tempDistance) {
							// Null or destroyed entries in playersArray are skipped by the if(obj)
							// test. If all entries are null, the previous player is kept.
							tempPlayer = obj.transform;
							tempDistance = curDistance;
							
							// let's hunt
							player = tempPlayer;
						}
					}
				}
				
				// count loop
				countStatus++;
				
				// when countStatus makes it's way into the double number. use any number you were comfortable slowly "blooming" from the original damage amount
				if(countStatus>=5) {
				
					// reset count
					countStatus = 0;
	
					// skip full health be carefull of divide by zero errors!
					if(healthAmount!=healthAmountMax && healthAmount!=0) {
					
						// increment regen with the amount of players
						regenAmount = 3+(playerArray.Length/4);
					
						// add the "bloom regeneration"
						healthAmount+=regenAmount;
					
						// make sure healthAmount doesn't exceed healthAmountMax
						if(healthAmount > healthAmountMax)
							healthAmount = healthAmountMax;
					
						// get healthpercent based on damageamount (healthAmount/healthAmountMax)
						tempHealth = healthAmount/healthAmountMax;
						
						// adjust
						adjustHB(tempHealth);
					
						// let's sync up so everyone is on the same page (double checking)
						networkView.RPC("adjustHB", RPCMode.Others, tempHealth);
					}
				}
			}
		}
	}
	
	public virtual void setupHB() {
		// gets healthpercentage, resolves issue when healthpercentage is otherwise fractional.
		tempHealth = healthAmount/healthAmountMax;
		
		// adjusts the HB based on the healthpercentage value
		adjustHB(tempHealth);
		
		// sync the health bar with the others
		networkView.RPC("adjustHB", RPCMode.Others, tempHealth); // sync just in case
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		// trigger for melee damage by players w/ weapon / projectiles incoming
		
		if(living && canBeDamage) {
			// Damage is matched by the name of the colliding object, so renaming those prefabs
			// stops the damage.
			if(other.gameObject.name=="TriggerRaptorBite" || other.gameObject.name=="DamageMedium") {
				// apply damage
				ApplyDamage(5,other.transform.position);

				// if there is no player, attack the player damaging!
				if(isServer && player != other.gameObject.transform.root) {
					// go get a player, there might be more than one of them.
					findPlayer();
				}
		
				// waitDamage notation is done to avoid spammed damage through the entire melee (can be several frames)
				StartCoroutine(damageBeWait());
			}
		}
	}
	
	[RPC]
	public virtual void adjustHB(float TempHealth) {
		
		// framerate independent!
		
		// this is kind of messy, but very simple... Ensures the proper position of the healthbar (either left or right display) and damage potential.
		// The bar's x scale is set to the health fraction, and its x position to 5 - 5 * fraction.
		// For example, 0.6 gives scale 0.6 at x = 2, and full health gives scale 1 at x = 0. This
		// moves the shrinking bar to one side.
		Vector3 tempScale = HealthBar.transform.localScale;
		
		// put the percentage into the as for tempScale
		tempScale.x = TempHealth;
		
		// put the tempScale into the as for the HB game object.
		HealthBar.transform.localScale = tempScale;
		
		// convert healthbar in relation with the size of the max healthbar size
		float tempHealthB = 5-TempHealth*5;
		
		// get the current position of the transform...
		Vector3 tempPos = HealthBar.transform.localPosition;
		
		// set the proper position based on the health percentage
		tempPos.x = tempHealthB;
		
		// set the position into the transform.
		HealthBar.transform.localPosition = tempPos;
	}
	
	/// <summary>
	/// Status 0 shows the feathers. Any other value hides them.
	/// </summary>
	public virtual void feathersStatus(int status) {
		
		// Turn feathers on/off
		if(status==0) {
			foreach(GameObject obj in featherObjs)
				obj.SetActive(true);
		} else {
			foreach(GameObject obj in featherObjs)
				obj.SetActive(false);
		}
	}
	
	public virtual void ApplyDamage(float damage, Vector3 Position) {
		
		// Blood only spawns while the mesh is rendering, so hidden or dead creatures spawn no
		// spray.
		//make sure the animal is present and damageable!
		if(staticV.blood==2 && meshObj.renderer.enabled) {
			// adjust blood quickly
			if(mapController.PSN.IsMine) {
				mapController.optionsNetwork.npcs.bloodcollector = mapController.optionsNetwork.npcs.bloodcollector + 1;
				if(mapController.optionsNetwork.npcs.bloodcollector>10) mapController.optionsNetwork.npcs.bloodcollector = 10;
			}	
			
			// let's load a blood spray...
			Instantiate(hitObj, Position, transform.rotation);
		}
		
		// only works for the isServer true
		if(isServer) {
		
			// apply damage
			healthAmount -= damage;
		
			// reset detection distance/angle
			attackRange = 10;
			// Being hit widens detection to range 10 and almost any angle. The next end of
			// damageWait, damageBeWait or flinch restores the original values.
			attackAngle = 359;
			soundEvent = 0;
		
			// This check runs before health is clamped to 0, so defeated starts on exact zero or
			// on overkill.
			if(healthAmount <= 0) {
			
				// dead!
				// start defeated coroutine
				StartCoroutine(defeated());
				
				// tell the clients to stop what they're doing
				networkView.RPC("NetworkEvent",RPCMode.Others,12);
				
			} else {
			
				// not defeated, but do wittle bit of flinch flunch!
				var randomFlinch = Random.Range(1,3);
			
				// play a flinch animation for "aggression"
				animationObj.animation.CrossFade("Hit"+randomFlinch);
				
				// play a sound too.
				objArray[randomFlinch+4].audio.Play();
			
				// update flinch	
				if(animationEvent!=(randomFlinch+6)) {
					// Random.Range(1,3) with ints returns 1 or 2, so this sends 7 or 8. It plays
					// objArray[5] or [6], the same sounds as the 7 and 8 cases in NetworkEvent.
					networkView.RPC("NetworkEvent",RPCMode.Others,randomFlinch+6); // with enum, equals 7 or 8
					animationEvent = randomFlinch+6;
				}
					
				// wait for the flinch to finish
				StartCoroutine(flinch());
			}
		
			// if the healthAmount under zero is negative, this will reset it back to 0 to prevent sync issues!
			if(healthAmount <= 0) healthAmount = 0;
		
			// get the damage percentage based on pct total healthAmount/healthAmountMax
			tempHealth = healthAmount/healthAmountMax;
		
			// adjust the hb
			adjustHB(tempHealth);
		
			// sync just in case
			networkView.RPC("adjustHB", RPCMode.Others, tempHealth);
		}
	}
	
	/// <summary>
	/// Visibility needs the first linecast hit to have exactly the target's position, so any
	/// collider in between blocks sight.
	/// </summary>
	public virtual void CanSeeTarget() {
		
		// Ray-cast checks to see if player is within line of sight...
		RaycastHit hit;
		
		// Line Cast collission with object tag...
		if(target != null && Physics.Linecast (objArray[0].transform.position, target.position, out hit) && hit.transform.position == target.position)
			canSeeTarget = true;
		else
			canSeeTarget = false;
	}
	
	// update is called once per frame
	public virtual void Update () {
		
		// if alive then run updates...
		if(living && ready) {
			
			// identifies sleep status or not...
			intThis = (int)transform.position.z;
			
			// We have a target...
			if(player) {
				// Assigning player transform player as target object	
				target = player;
				
				// if target is within attack range
				if(Vector3.Distance(transform.position,player.position)<attackRange) {

					// No walk move towards target
					currentSpeed = 0;
					
					// Request for applying damage...
					if(canDamage && !flinching) {

						// random attack assignment
						var randomAttack = Random.Range(1,3);
						
						// Play Attack1 or Attack2 animation...
						animationObj.animation.CrossFade("Attack"+randomAttack);
						
						// randomly play attack sound
						objArray[randomAttack+2].audio.Play();
					
						// episode number
						if(animationEvent!=(randomAttack+3)) {
							// randomAttack is 1 or 2, so the code is 4 or 5. The sound is
							// objArray[3] or [4], matching NetworkEvent.
							networkView.RPC("NetworkEvent",RPCMode.Others,randomAttack+3); // with enum, equals 4 or 5
							animationEvent = randomAttack+3;
						}
						
						// Now calculate the direction of the target...
						var direction = player.transform.position - transform.position;
						// Vector3.Angle returns 0 to 180 degrees. With the widened 359, any
						// direction passes.
						var angle = Vector3.Angle(transform.forward, direction);
							
						// Make sure attack directed to target...
						if(Mathf.Abs(angle) < attackAngle) {
								
							// Now send damage to target...
							playerScriptNetwork = (PlayerScriptNetwork)player.GetComponent(typeof(PlayerScriptNetwork));
							
							// check just in case we haven't gotten the script yet...
							if(playerScriptNetwork)
							
							// check to see if attack animation is playing, then apply damage!
							if(animationObj.animation.IsPlaying("Attack1") || animationObj.animation.IsPlaying("Attack2")) {							
								// Damage is applied locally, then sent to every other client for
								// the same player script.
								playerScriptNetwork.ApplyDamage(attackDamage, mouth.position);
								playerScriptNetwork.networkView.RPC("ApplyDamage",RPCMode.Others,  attackDamage, mouth.position);
							}
						}
	
						// Once attack, don't apply damage until delay time...
						StartCoroutine(damageWait());
					}
					
					// rotate towards target here in damage range
					RotateTowards(player.transform.position);
					
				} else if(Vector3.Distance(transform.position,player.position)<rageRange) {
				// is in range to run after the target...
					
					CanSeeTarget();
					// Ranges are tested in order: attack, then rage, then hunt. A band is only
					// reached when the distance is outside the ones before it, so they are meant
					// to grow in that order.
					if(canSeeTarget) {
					
						// if not within our attack range, then Run after player...
						MoveTowards(player.transform.position);
						
						// Assigning run speed...
						currentSpeed = runSpeed;
						
						// play run animation
						animationObj.animation.CrossFade("Run");
						
						// sync syncPlayer
						if(animationEvent!=2) {
							networkView.RPC("NetworkEvent",RPCMode.Others,2);
							animationEvent = 2;
						}
					} else
						// checkpoints
						ChaseCheckpoint();
				} else if(Vector3.Distance(transform.position,player.position)<huntRange) {
				// is in range to hunt... reduce the aggresiveness..
			
					CanSeeTarget();
					if(canSeeTarget) {
						
						// move towards
						MoveTowards(player.transform.position);
						
						// adjust speed
						currentSpeed = walkSpeed;
						
						// walk animation
						animationObj.animation.CrossFade("Walk");
									
						// sync syncPlayer
						if(animationEvent!=1) {
							networkView.RPC("NetworkEvent",RPCMode.Others,1);
							animationEvent = 1;
						}
					} else
						// checkpoints
						ChaseCheckpoint();
				} else {
					
					// checkpoint...
					ChaseCheckpoint();
				}
				
			} else {
				// idle... also used for proximety control
				ChaseCheckpoint();
			}
		}
	}
	
	/// <summary>
	/// Setting intCP equal to intThis makes the next ChaseCheckpoint idle instead of running back.
	/// </summary>
	public virtual void idle() {
		
		// ensures no checkpointing (that's not the correct word, but sure) will happen
		intCP = intThis;
		
		// no speed for idle
		currentSpeed = 0;
		
		// idle animation
		if(!animationObj.animation.IsPlaying("IdleBellow")) { // skip interrupting animation
			// Idle is not cross-faded over a playing bellow, so the bellow finishes first.
			animationObj.animation.CrossFade("Idle");
			
			// send network event to update animation
			if(animationEvent!=3) {
				networkView.RPC("NetworkEvent",RPCMode.Others,3);
				animationEvent = 3;
			}
		}
	}
	
	/// <summary>
	/// The creature runs back while its truncated z differs from the checkpoint's, and idles
	/// otherwise.
	/// </summary>
	public virtual void ChaseCheckpoint() {
		
		// return to where you came from attitude via movetowards...
		if(intThis!=intCP) {
			
			// move towards checkpoint
			MoveTowards(checkPoint);
			
			// Assigning run speed...
			currentSpeed = runSpeed;
			
			// play run animation
			animationObj.animation.CrossFade("Run");
			
			// send network event to update animation
			if(animationEvent!=2) {
				networkView.RPC("NetworkEvent",RPCMode.Others,2);
				animationEvent = 2;
			}
		} else
			// stand there
			idle();
	}
	
	public virtual void MoveTowards(Vector3 position) {
		
		// Rotate towards target
		direction = position - transform.position;
		direction.y = 0;
		// Slerp with rotationSpeed * deltaTime turns a fraction of the remaining angle each frame.
		// Zeroing y keeps LookRotation level.
		transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed*Time.deltaTime);
		// Only the yaw is kept, so the body never pitches or rolls.
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0); // Correction code for going "sideways"
		
		// Move towards target
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		direction = forward * currentSpeed * Time.deltaTime;
		// This applies a fixed downward step each frame, not an accumulating fall, enough to keep
		// the controller on slopes.
		direction.y = direction.y + Physics.gravity.y * Time.deltaTime; // prevent damned floating! for mountain climbing ;)
		character.Move(direction);
	}
	
	public virtual void RotateTowards(Vector3 position) {
		
		// Rotate Towards...
		Vector3 direction = position - transform.position;
		direction.y = 0;
		// In attack range, it turns at a third of the chase turning speed.
		transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed/3*Time.deltaTime);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0); // Pet peeve!
	}
	
	// don't attack again until the attack delay has passed
	public virtual IEnumerator damageWait() {
		// canDamage stays false for attackSpeed seconds, so an attack starts at most once per that
		// interval.
		canDamage = false;
		yield return new WaitForSeconds(attackSpeed);
		canDamage = true;
		
		// reset attack angle
		attackAngle = attackAngleOrigional;
		attackRange = attackRangeOrigional;
	}
	
	/// <summary>
	/// This limits hits taken to one every 0.5 s. It also restores the attack angle and range.
	/// </summary>
	public virtual IEnumerator damageBeWait() {
		canBeDamage = false;
		yield return new WaitForSeconds(.5f);
		canBeDamage = true;
		
		// reset attack angle
		attackAngle = attackAngleOrigional;
		attackRange = attackRangeOrigional;
	}
	
	/// <summary>
	/// While flinching, no attack starts. The flinch lasts half of attackSpeed, for example 0.5 s
	/// at the default 1.
	/// </summary>
	public virtual IEnumerator flinch() {
		
		// wait for the end of animation
		flinching = true;
		
		// wait half the attack speed
		yield return new WaitForSeconds(attackSpeed/2);
		
		// done flinching
		flinching = false;
		
		// reset attack angle
		attackAngle = attackAngleOrigional;
		attackRange = attackRangeOrigional;
	}
	
	public virtual void OnDrawGizmosSelected() {
        // Displays the attack angle and range of the character
        Gizmos.color = Color.green;
        // Rays are drawn at different heights so the three ranges don't overlap in the editor.
        Gizmos.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), transform.forward * huntRange);
		
		// ragerange
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z), transform.forward * rageRange);
		
		// attack range
        Gizmos.color = Color.red;
        Gizmos.DrawRay(new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), transform.forward * attackRange);
    }
	
	/// <summary>
	/// Event codes: 1 Walk, 2 Run, 3 Idle, 4 and 5 Attack1 and Attack2, 6 Jump, 7 and 8 Hit1 and
	/// Hit2, 9 IdleBellow, 12 death, 13 respawn, 14 hide. Codes 1 to 9 are ignored once living is
	/// false. The sender's objArray sound indexes must match the ones used here.
	/// </summary>
	[RPC]
	public virtual IEnumerator NetworkEvent (int @event) { // uses enum
		
		if(@event==1 && living) animationObj.animation.CrossFade("Walk");
		else if(@event==2 && living) animationObj.animation.CrossFade("Run");
		else if(@event==3 && living) animationObj.animation.CrossFade("Idle");
		else if(@event==4 && living) {
			animationObj.animation.CrossFade("Attack1");
			objArray[3].audio.Play();
		}
		else if(@event==5 && living) {
			animationObj.animation.CrossFade("Attack2");
			objArray[4].audio.Play();
		}
		else if(@event==6 && living) animationObj.animation.CrossFade("Jump");	
		else if(@event==7 && living) {
			animationObj.animation.CrossFade("Hit1");
			objArray[5].audio.Play();
		}
		else if(@event==8 && living) {
			animationObj.animation.CrossFade("Hit2");
			objArray[6].audio.Play();
		}
		else if(@event==9 && living) {
			animationObj.animation.CrossFade("IdleBellow");
			objArray[7].audio.Play();
		}
		else if(@event==12) {
			// Client side of the death. Each client awards points to its own local player by
			// distance: under 5 gives 5 pp, under 15 gives 3, under 50 gives 1, and farther gives
			// nothing.
			eatCollider.enabled = true;
			character.enabled = false; // entity status
			living = false; // protects from netcalls
			objArray[8].audio.Play();
			animationObj.animation.CrossFade("Die");
			
			// allocate pp points
			tempDistance = Vector3.Distance(transform.position, mapController.player.position);
			if(tempDistance<5 && mapController.PSN.living) {
				mapController.networkAT("Defeated Allosaurus, + 5 pp.");
				staticV.pp+=5;
			} else if(tempDistance<15 && mapController.PSN.living) {
				mapController.networkAT("Assisted Allosaurus defeat, + 3 pp.");
				staticV.pp+=3;
			} else if(tempDistance<50 && mapController.PSN.living) {
				mapController.networkAT("An Allosaurus was defeated, + 1 pp.");
				staticV.pp+=1;
			}
			
			// save if possible
			mapController.optionsNetwork.save();
			
			// remove healthBar
			HealthBar.transform.parent.gameObject.SetActive(false);
			
			// 15 s matches the host's 1 s plus 14 s delay before the bones spawn.
			yield return new WaitForSeconds(15f);
			
			// get rid of damage!
			eatCollider.enabled = false;
			
			// check to see if the animal was even loaded?!(bad connection...!)
			// Bones only spawn on clients where the mesh was rendering.
			if(meshObj.renderer.enabled)
				// spawn ribs etc.
				Instantiate(deathObj, eatCollider.transform.position, eatCollider.transform.rotation);
			
			// turn feathers off!
			hide();
		}
		else if(@event==13) {
			// Event 13 mirrors respawn on clients. The host sends it after moving the creature
			// back.
			character.enabled = true; // turn character on
			living  = true; // used to determine if deceased or not (modifies aggro, animation, etc)
			canDamage = true;
			canBeDamage = true;
			healthAmount = healthAmountMax; // reset health
			HealthBar.transform.parent.gameObject.SetActive(true);
			show();
			
			// anim sync
			animationObj.animation.CrossFade("Idle");
			objArray[7].audio.Play();
		}
		else if(@event==14) {
			// disable collisions for this animal
			collider.enabled = false;
			
			// hide the health bar
			HealthBar.transform.parent.gameObject.SetActive(false);
			
			// mark as non living, so that the client is relieved from damage application code when the mesh renders again...
			living = false;
			// hide only acts because living was set false just above.
			hide();
		}
	}
	
	public virtual IEnumerator defeated() {

		// The order matters: living is set false before gravity starts, because its loop runs only
		// while dead.
		objArray[8].audio.Play();
		
		// toggle the eatcollider
		eatCollider.enabled = true;
		
		// no paws around the dead...
		living = false;
		
		// no health
		healthAmount = 0;
		
		// no more manna from heaven
		regenAmount = 0;
		 
		// play animation
		animationObj.animation.CrossFade("Die");
		
		// gravity for non layed angles...
		StartCoroutine(gravity());
		
		// no more speed
		currentSpeed = 0;
		
		// allocate ppoints for defeating the predator
		tempDistance = Vector3.Distance(transform.position, mapController.player.position);
		// The host awards points to its own local player. Clients do the same for theirs in event
		// 12.
		if(tempDistance<5 && mapController.PSN.living) {
			mapController.networkAT("Defeated Allosaurus, + 5 pp.");
			staticV.pp+=5;
		} else if(tempDistance<15 && mapController.PSN.living) {
			mapController.networkAT("Assisted Allosaurus defeat, + 3 pp.");
			staticV.pp+=3;
		} else if(tempDistance<50 && mapController.PSN.living) {
			mapController.networkAT("An Allosaurus was defeated, + 1 pp.");
			staticV.pp+=1;
		}
		
		// save if possible
		mapController.optionsNetwork.save();
		
		// wait 1 second
		yield return new WaitForSeconds(1f);
		
		// remove healthBar
		HealthBar.transform.parent.gameObject.SetActive(false);
		
		// remove the character for a free run
		character.enabled = false;
	
		// wait 14 seconds to spawn the ribcage and bones...
		yield return new WaitForSeconds(14f);
		
		// get rid of damage!
		eatCollider.enabled = false;
		
		// spawn ribs etc.
		Instantiate(deathObj, eatCollider.transform.position, eatCollider.transform.rotation);
		
		// turn feathers off!
		hide();
		
		// wait 44 seconds before resetting animal to starting pos
		yield return new WaitForSeconds(44f);
		
		// reset position to safezone
		transform.position = startingPos;

		// wait one second before reloading the animal in.
		yield return new WaitForSeconds(1f);
		
		// respawn object!
		respawn();
		
		// This is sent after the local respawn, so clients re-enable only once the host has moved
		// the creature back.
		networkView.RPC("NetworkEvent",RPCMode.Others,13); // turn the spectrum monster back on again Jack
	}
	
	public virtual void respawn() {
		
		// make sure character can walk around!
		character.enabled = true; // turn character on
		// living must be true before show, which does nothing otherwise.
		living  = true; // used to determine if deceased or not (modifies aggro, animation, etc)
		
		// just in case did not finish altering code
		canDamage = true;
		canBeDamage = true;
		// Health is refilled before setupHB, so the bar syncs at full.
		healthAmount = healthAmountMax;
		
		// then of course syncplayer evennt
		animationEvent = 0;
		
		// setup healthbar
		setupHB();
		
		// enable healthbar
		HealthBar.transform.parent.gameObject.SetActive(true);
		
		// show again
		show();
		
		// anim sync
		animationObj.animation.CrossFade("Idle");
		objArray[7].audio.Play();
	}
	
	public virtual void hide() {
		
		// empty critical code for living animals
		if(!living) {
			// This does nothing while living, so a live creature is never hidden through here.
			foreach(GameObject obj in featherObjs)
				obj.SetActive(false);
			
			// hide the mesh
			meshObj.renderer.enabled = false;
		}
	}
	
	public virtual void show() {
		
		// really basic here...
		// Feathers return only when the user option is 0. The mesh always returns while living.
		if(living) {
			
			// only show the feathers if the user option allows them
			if(staticV.feathers==0) {
				foreach(GameObject obj in featherObjs)
					obj.SetActive(true);
			}

			// it's alive!!! yes Dr. Frankenstein!
			meshObj.renderer.enabled = true;
		}
	}
	
	public virtual IEnumerator gravity() {
		while(living==false) {
			// gravity is reset every frame, so each frame moves down 9.81 * deltaTime. The loop
			// ends when respawn sets living true.
			float gravity = 0;
			gravity -= 9.81f * Time.deltaTime;
			character.Move(new Vector3(0,gravity,0));
			yield return null;
		}
	}
	
	public virtual void enemiesArrayHide(int showhide) { // 1=hide, 2=show
		
		// Did webstart not sync enough to or get bogged down in animal loading...
		if(ready) {
			// in simple terms, if showhide==1, the "hide" sequence occurs, else it defaults to the "show" sequence
			
			// hide
			if(showhide==1) {
				
				// make sure both the renderers don't render unless in proximety
				meshObj.renderer.enabled = false;
				
				// hide feathers
				feathersStatus(1);
				
				// hide the health bar
				HealthBar.transform.parent.gameObject.SetActive(false);
				
				// disable collisions on clients
				if(!isServer) collider.enabled = false;
			}
			else if(showhide==2 && living) {
				// Showing requires living, so dead creatures stay hidden when players come near.
				meshObj.renderer.enabled = true;

				// only show the feathers if the feathers are enabled!
				if(staticV.feathers==0) feathersStatus(0);
				
				// re-enable collisions
				collider.enabled = true;
				
				// activate the healthbar again
				HealthBar.transform.parent.gameObject.SetActive(true);
			}
		}
	}
	
	public virtual void Main () {
	}
}
