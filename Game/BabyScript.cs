/*
 * Makes this character follow the target, steering with the CharacterController while it is more
 * than 2 units away. Start is a coroutine: it sets up the animation states, plays Eat, and after
 * 2.5 seconds sets canMove so that Update begins running. Each frame, Update picks run, idle or
 * Jump by comparing the position with the one from the previous frame and with waterLevel. The
 * character is sent back to its starting position when it touches an object named DeathLava or
 * falls below -30.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BabyScript : MonoBehaviour
{

	
	private Transform thisTransform;
	
	private CharacterController character;
	
	public float rotationSpeed = 4;
	
	private Vector3 movement;
	
	public float speed = 10;
	
	// This stores the player's lateral velocity.
	private Vector3 horizontalVelocity;
	
	// This is the actual velocity of the player.
	private Vector3 velocity;
	
	
	/// <summary>
	/// Must be assigned before canMove is set, because Update reads its position every frame.
	/// </summary>
	public Transform target;
	private Vector3 startingPos;
	
	bool canMove;
	
	/// <summary>
	/// Zero turns off all water handling; any other value is the height the character cannot sink
	/// below.
	/// </summary>
	public float waterLevel;
	
	public AudioClip[] audioClips;
	
	/// <summary>
	/// Position at the end of the previous Update, used to tell whether the character moved this
	/// frame.
	/// </summary>
	private Vector3 tempPos;
	/// <summary>
	/// True for 0.2 s after an idle crossfade, so idle is not crossfaded and a new waitAni started
	/// on every still frame.
	/// </summary>
	private bool aniWait;
	
	
	public virtual IEnumerator  Start (  )   {
		animation["Jump"].layer  = 4;
		animation["Claws"].layer  = 3;
		animation["Jump"].layer  = 2;
		
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		animation["Jump"].wrapMode  = WrapMode.ClampForever;
		animation["Jump"].speed  =0.2f;
		animation["Eat"].speed  = 0.6f;
		
		
		animation["idle"].speed  = 1.5f;
		animation["idle"].layer  = 1;
		animation["run"].layer  = 0;
		animation["run"].speed  = 1.2f ;
		
		// Respawn point for both lava contact and falling below -30.
		startingPos = transform.position;
		
		animation.Play("Eat");
		
		yield return new WaitForSeconds(2.5f);
		
		canMove = true;
		
		// The integer Range excludes its upper bound, so the index runs from 0 to Length-1; the
		// array needs at least one clip.
		int clipIndex = UnityEngine.Random.Range(0,audioClips.Length);
		audio.PlayOneShot(audioClips[clipIndex],0.7f);
	}
	
	public virtual void  OnTriggerEnter ( Collider other   )   {
		if ( other.gameObject.name == "DeathLava" )   {
			transform.position = startingPos;
		}
	}
		
	public virtual IEnumerator  waitAni (){
		aniWait =true;
		yield return new WaitForSeconds(0.2f);
		aniWait = false;
	}
	
	
	public virtual void  Update (  )   {
		if ( canMove )   {
			
			if ( transform.position != tempPos ) {
				if ( (waterLevel != 0) && (transform.position.y <= waterLevel) ) {
					animation["Jump"].speed =1;
					animation.CrossFade("Jump");
				} else
					animation.CrossFade("run");
			} else {
				// Standing still in water slows Jump to 0.2, while moving in water plays it at
				// full speed.
				if ( (waterLevel != 0) && (transform.position.y <= waterLevel) ) {
					animation["Jump"].speed =0.2f;
					animation.CrossFade("Jump");
				} else 
				if ( !aniWait)  {
					animation.CrossFade("idle");
					StartCoroutine(waitAni());
				}
			}
			
			tempPos = transform.position;
			
			
			
			 if ( transform.position.y < -30 )
				transform.position = startingPos;
			
			if ( Vector3.Distance(transform.position,target.transform.position) > 2 )
				MoveTowards(target.transform.position);
				
			// Pushes the character back up to waterLevel after MoveTowards has applied gravity.
			if ( waterLevel != 0 ) 
			if ( transform.position.y < waterLevel )  {
				animation.CrossFade("Jump");
				Vector3 waterPosition = transform.position;
				waterPosition.y  = waterLevel;
				transform.position  = waterPosition;
			}
			
		}
	}
	
	
	
	
	public virtual void  MoveTowards ( Vector3 position   )   {
		// Rotate the player towards the target.
		Vector3 targetDir = position - transform.position;
		// Flattening the direction keeps the turn to yaw only, so a target above or below does not
		// tilt the character.
		targetDir.y = 0;
		transform.rotation = Quaternion.Slerp(transform.localRotation,Quaternion.LookRotation(targetDir) , (rotationSpeed*Time.deltaTime));
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// At speed 10 and deltaTime 0.02 this moves 0.2 units forward per frame.
		Vector3 moveDir = forward*speed*Time.deltaTime;
		// Gravity is added as a fixed displacement each frame rather than an accumulating
		// velocity: -9.81 × 0.02 gives about -0.2 units per frame.
		moveDir.y += (Physics.gravity.y*Time.deltaTime);
		character.Move(moveDir);
	}
	
	
}
