/*
 * Drives a player-controlled creature. Each frame it reads stick, key and touch-pad input to turn
 * a camera rig, move a CharacterController, jump and attack, and it picks the run, walk or idle
 * animation from the grounded velocity. Trigger and collision callbacks collect DNA, switch water
 * effects and apply damage, with a half-second lockout after each hit. A repeating check every
 * 0.25 s tunes footstep audio, redraws the health bar, regenerates health, clamps the shared
 * values held on staticV, and starts the death sequence at zero health. Once living is false, most
 * handlers do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerScriptInfusion : MonoBehaviour
{
	private Transform thisTransform;
	private CharacterController character;
	public Joystick cameraJoystick;
	public Joystick moveJoystick;
	public Joystick actionTouchPad;
	public Joystick attackTouchPad;
	private Vector2 rotationSpeed = new Vector2(100, 70);
	private float x;
	private float y;
	private Vector3 movement;
	public float pushPower = 8.0f;
	public float speed = 10;
	private Vector3 horizontalVelocity;
	public float inAirMultiplier = 0.2f;
	private Vector3 velocity; 
	public float jumpSpeed = 16;
	private string actionEvent = "";
	public GUITexture[] guiTextures;
	public GameObject[] gameObjects;
	public Collider[] colliders;
	/// <summary>
	/// Ratios of the screen size to a 480x320 reference layout. For example, a 960x640 screen gives
	/// 2.0 for both.
	/// </summary>
	private float widthScale = Screen.width/480.0f;
	private float heightScale = Screen.height/320.0f;
	private bool living = true;
	private bool canEat = true;
	private bool canDamage = true;
	public bool canAttack = true;
    private float healthAmountMax = 100.0f;
	private float hungerAmountMax = 100.0f;
	private float healthGUIWidth;
	private string tutorialEvent = "";
	private string adventureText = "";
	private int terrainType;
	public OnScreenNotify onScreenNotify;
	private Vector3 startingPos;
	public bool spino;
	
	void Start() 
	{
		thisTransform = GetComponent(typeof(Transform)) as Transform;
		character = GetComponent(typeof(CharacterController)) as CharacterController;
		// The die clip sits on a higher layer than attack1, and both sit above the default
		// locomotion layer, so dying overrides attacking and attacking overrides walking.
		animation["die"].layer = 3;
		animation["attack1"].layer = 2;
		
		if(spino){
			animation["attack1"].speed = 2.0f;
			animation["walk"].speed = 2.0f;
			animation["run"].speed = 2.0f;
		}
		else{
			animation["attack1"].speed = 1.6f;
			animation["walk"].speed = 1.5f;
			animation["run"].speed = 1.3f;
		}
		
		// Scales the width, height and x of GUI textures 1, 2, 3, 6 and 7 by heightScale. Each
		// Rect is copied, edited and written back because pixelInset is a struct. At heightScale
		// 2, a 50 px wide inset becomes 100 px.
		Rect inset = guiTextures[1].pixelInset; inset.width = inset.width * heightScale; guiTextures[1].pixelInset = inset;
	inset = guiTextures[1].pixelInset; inset.height = inset.height * heightScale; guiTextures[1].pixelInset = inset;
	inset = guiTextures[1].pixelInset; inset.x = inset.x * heightScale; guiTextures[1].pixelInset = inset;
	inset = guiTextures[2].pixelInset; inset.width = inset.width * heightScale; guiTextures[2].pixelInset = inset;
	inset = guiTextures[2].pixelInset; inset.height = inset.height * heightScale; guiTextures[2].pixelInset = inset;
	inset = guiTextures[2].pixelInset; inset.x = inset.x * heightScale; guiTextures[2].pixelInset = inset;
	inset = guiTextures[3].pixelInset; inset.width = inset.width * heightScale; guiTextures[3].pixelInset = inset;
	inset = guiTextures[3].pixelInset; inset.height = inset.height * heightScale; guiTextures[3].pixelInset = inset;
	inset = guiTextures[3].pixelInset; inset.x = inset.x * heightScale; guiTextures[3].pixelInset = inset;
	inset = guiTextures[6].pixelInset; inset.width = inset.width * heightScale; guiTextures[6].pixelInset = inset;
	inset = guiTextures[6].pixelInset; inset.height = inset.height * heightScale; guiTextures[6].pixelInset = inset;
	inset = guiTextures[6].pixelInset; inset.x = inset.x * heightScale; guiTextures[6].pixelInset = inset;
	inset = guiTextures[7].pixelInset; inset.width = inset.width * heightScale; guiTextures[7].pixelInset = inset;
	inset = guiTextures[7].pixelInset; inset.height = inset.height * heightScale; guiTextures[7].pixelInset = inset;
	inset = guiTextures[7].pixelInset; inset.x = inset.x * heightScale; guiTextures[7].pixelInset = inset;
		
		
		// Read after scaling, so this is the full-health bar width that check and drainHealth
		// multiply by the health fraction.
		healthGUIWidth = guiTextures[6].pixelInset.width;

		// Hunger starts each level at no less than 33.
		if(staticV.hungerAmount < 33)
			staticV.hungerAmount = 33;

		startingPos = transform.position;
		
		// Physics.gravity is global, so both branches set it and no earlier level's value carries
		// over. On the Moon, air control rises from 0.2 to 0.7.
		if(Application.loadedLevelName == "Moon"){
			inAirMultiplier = inAirMultiplier * 3.5f;
			Physics.gravity = new Vector3(0, -6.81f, 0);
		}
		else
			Physics.gravity = new Vector3(0, -9.81f, 0);
		
		if(staticV.holdingEgg == 1)
			gameObjects[15].SetActive(true);
		
		if(Application.loadedLevelName == "NestingGrounds" && staticV.gameProgress >= 13)
			gameObjects[14].SetActive(false);
		
		// The first call comes after 0.25 s, and check then repeats every 0.25 s.
		InvokeRepeating("check", 0.25f, 0.25f);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(living)
		{
			// Pickups are matched by name, including the "(Clone)" suffix that Instantiate adds.
			if(other.gameObject.name == "DNA" || other.gameObject.name == "DNA(Clone)")
			{
				gameObjects[9].audio.Play();
				if(onScreenNotify)
					StartCoroutine(onScreenNotify.adventuretext("DNA + 5"));
				staticV.dna += 5;
				Destroy(other.gameObject);
			}
			else if(other.gameObject.name == "WaterTrigger")
			{
				gameObjects[11].particleEmitter.emit = true;
				terrainType = 10;
				gameObjects[10].audio.Play();
				gameObjects[0].audio.Stop();
				// Being in water adds 3 egg progress, capped at the maximum. This only happens
				// once egg progress has started, an egg is held and gameProgress is at least 16.
				if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1)
				{
					staticV.eggProgress += 3;
					if(staticV.eggProgress > staticV.eggProgressMax)
						staticV.eggProgress = staticV.eggProgressMax;
				}
			}
	
		// Damage is chosen by the collider's name: 8, 13, 3 for bullets and lasers, and 18 for
		// heavy. Each hit is gated by canDamage, which ApplyDamage clears for 0.5 s.
		if(other.gameObject.name == "DamageSmall" && canDamage)
				ApplyDamage(8,transform.position);
		else if(other.gameObject.name == "DamageMedium" && canDamage)
				ApplyDamage(13,transform.position);
		else
		{
     		if(other.gameObject.name == "bullet(Clone)"||other.gameObject.name == "laser(Clone)")
				if(canDamage){			
  				ApplyDamage(3,transform.position);   				
     				return;
   				}
    
   			if(other.gameObject.name == "DamageHeavy" && canDamage)
   				ApplyDamage(18,transform.position);
		}
		}
	}
	
	/// <summary>
	/// Fires while the controller moves into a collider. The hit point is passed on so the blood
	/// effect appears at the contact.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit other) {
		if(living)
			if(other.gameObject.tag == "DamageLight" || other.gameObject.name == "DamageLight")
     				if(canDamage)
     					ApplyDamage(5, other.point);
	}
	
	/// <summary>
	/// Leaving water switches terrainType and the footstep audio back to ground (index 0).
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if(living)
		{
			if(other.gameObject.name == "WaterTrigger")
			{
				terrainType = 0;
				gameObjects[11].particleEmitter.emit = false;
				gameObjects[0].audio.Play();
				gameObjects[10].audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Does not test canDamage itself, so callers must gate it. Health may go negative here; check
	/// treats anything at or below 0 as defeat.
	/// </summary>
	public void ApplyDamage(float damage, Vector3 Position)
	{
		if(living)
		{
			staticV.healthAmount -= damage;
		
			gameObjects[5].audio.Play();
			
			// The blood effect spawns only when staticV.blood is 2.
			if(staticV.blood == 2)
				Instantiate(gameObjects[12],Position,transform.rotation);
			gameObjects[13].audio.Play();
			StartCoroutine(damageWait());
		}
	}
	
	public IEnumerator damageWait()
	{
		canDamage = false;
		yield return new WaitForSeconds(0.5f);
		canDamage = true;
	}
	
	/// <summary>
	/// Blanks the text for 0.2 s before setting it, so the same message repeated shows a visible
	/// break, then clears it after 5 s.
	/// </summary>
	public IEnumerator adventuretext(string text)
	{
		if(living)
		{
			adventureText = "";
			yield return new WaitForSeconds(0.2f);
			adventureText = text;
			yield return new WaitForSeconds(5f);
			adventureText = "";
		}
	}
	
	public IEnumerator eatWait()
	{
		canEat = false;
		yield return new WaitForSeconds(1.5f);
		canEat = true;
	}
	
	/// <summary>
	/// Update enables the hitbox colliders[0] when an attack starts; this turns it off after 1 s
	/// and allows the next attack.
	/// </summary>
	public IEnumerator attackWait()
	{
		canAttack = false;
		yield return new WaitForSeconds(1f);
		colliders[0].enabled = false;
		canAttack = true;
	}
	
	public IEnumerator drainHealth()
	{
    		// Removes 1 health every 0.02 s until health drops below 0. From 100 that takes 101
    		// steps, about 2 s, and the bar is redrawn on each step.
    		while(staticV.healthAmount >= 0)
    		{
    			staticV.healthAmount -= 1;
    			float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
   			// The bar is shortened from the right: xMax = xMin + fullWidth * fraction. At 40
   			// health with a 200 px bar, it is 80 px wide.
   			Rect healthInset = guiTextures[6].pixelInset; healthInset.xMax = healthInset.xMin + healthGUIWidth * healthFraction; guiTextures[6].pixelInset = healthInset;
   			yield return new WaitForSeconds(0.02f);
   		}
	}
	
	public void check()
	{
		if(living)
		{
			
			// terrainType doubles as the gameObjects index of the footstep audio: 0 for ground, 10
			// for water.
			if(terrainType == 0)
			{
				if(animation.IsPlaying ("walk") && character.isGrounded)
				{
					gameObjects[terrainType].audio.volume = 0.25f;
					gameObjects[terrainType].audio.pitch = 1.0f;
				}
				else if(animation.IsPlaying ("run") && character.isGrounded)
				{
					gameObjects[terrainType].audio.volume = 0.3f;
					gameObjects[terrainType].audio.pitch = 1.7f;
				}
				else if(animation.IsPlaying ("idle") || animation.IsPlaying ("attack1") || animation.IsPlaying ("die"))
					gameObjects[terrainType].audio.volume = 0.0f;
			}
			else if(terrainType == 10)
			{
				if(animation.IsPlaying ("walk") && character.isGrounded)
				{
					gameObjects[11].particleEmitter.emit = true;
					gameObjects[terrainType].audio.volume = 0.6f;
					gameObjects[terrainType].audio.pitch = 0.8f;
				}
				else if(animation.IsPlaying ("run") && character.isGrounded)
				{
					gameObjects[11].particleEmitter.emit = true;
					gameObjects[terrainType].audio.volume = 1f;
					gameObjects[terrainType].audio.pitch = 1.1f;
				}
				else if(animation.IsPlaying ("idle") || animation.IsPlaying ("attack1") || animation.IsPlaying ("die"))
				{
					gameObjects[11].particleEmitter.emit = false;
					gameObjects[terrainType].audio.volume = 0.0f;
				}
			}
			
			float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
			Rect healthInset = guiTextures[6].pixelInset; healthInset.xMax = healthInset.xMin + healthGUIWidth * healthFraction; guiTextures[6].pixelInset = healthInset;
		
		
			actionEvent = "";

			// defeated sets living to false before its first yield, so later ticks skip this block
			// and the coroutine starts only once.
			if(staticV.healthAmount <= 0)
			StartCoroutine(defeated());
		
        		// Button alphas are reset each tick. The 0.9 attack highlight set in Update
        		// therefore lasts until the next tick, at most 0.25 s.
        		Color actionColor = guiTextures[4].color; actionColor.a = 0.1f; guiTextures[4].color = actionColor;
        		Color attackColor = guiTextures[5].color; attackColor.a = 0.2f; guiTextures[5].color = attackColor;

			if(staticV.hungerAmount < 0)
				staticV.hungerAmount = 0;

        		Color hungerColor1 = guiTextures[1].color;hungerColor1.a = 0.4f; guiTextures[1].color = hungerColor1;
			Color hungerColor2 = guiTextures[2].color; hungerColor2.a = 0.4f; guiTextures[2].color = hungerColor2;
			Color hungerColor3 = guiTextures[3].color; hungerColor3.a = 0.4f; guiTextures[3].color = hungerColor3;
     
			// Resetting speed here also ends the 1.0 slowdown set by an attack. Regeneration is
			// 0.95 or 0.8 per tick, which is 3.8 or 3.2 health per second.
			if(spino){
				speed = 13;
				staticV.healthAmount += 0.95f;
			}
			else{
				speed = 9;
				staticV.healthAmount += 0.8f;
			}

			if(staticV.hungerAmount > hungerAmountMax)
				staticV.hungerAmount = hungerAmountMax;

			if(staticV.healthAmount > healthAmountMax)
				staticV.healthAmount = healthAmountMax;
			
			// Falling below y = -30 puts the player back at the position recorded in Start.
			if(transform.position.y < -30)
				transform.position = startingPos;
		}
	}
	
	/// <summary>
	/// Zeroes speed and jump, stops both footstep sources, plays the die animation, and after 3 s
	/// hands off to onScreenNotify.fainted.
	/// </summary>
	public IEnumerator defeated()
	{
		living = false;
		gameObjects[3].audio.Play();
		staticV.healthAmount = 0;
		animation.CrossFade("die");
		StartCoroutine(gravity());
		jumpSpeed = 0;
		speed = 0;
		
		gameObjects[0].audio.Stop();
		gameObjects[10].audio.Stop();
		yield return new WaitForSeconds(3);
		StartCoroutine(onScreenNotify.fainted());
	}
	
	/// <summary>
	/// Same death path as defeated, except that speed, jump, health and footstep audio are left as
	/// they are.
	/// </summary>
	public IEnumerator starved()
	{
		living = false;
		animation.CrossFade("die");
		StartCoroutine(gravity());
		yield return new WaitForSeconds(3);
		StartCoroutine(onScreenNotify.fainted());
	}
	
	public IEnumerator gravity()
	{
		// Update stops moving the body once living is false. This moves it down 9.81 * deltaTime
		// each frame, a constant rate rather than an acceleration, until the object is destroyed
		// or its coroutines are stopped.
		while(true)
		{
			float gravity = 0;
			gravity -= 9.81f*Time.deltaTime;
			character.Move(new Vector3(0, gravity, 0));
			yield return null;
		}
	}
	
	public void Update()
	{
		// All input, including camera look, is ignored while AdSteManager.showingAdSte is set.
		if(!AdSteManager.showingAdSte){
			
			if(living && staticV.priority == 1 && canAttack)
				if(attackTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton2))
				{
					StartCoroutine(attackWait());
					animation.CrossFade("attack1");
					actionEvent = "Attack";
					colliders[0].enabled = true;
					gameObjects[7].audio.Play();
					Color attackColor = guiTextures[5].color; attackColor.a = 0.9f; guiTextures[5].color = attackColor;
					speed = 1.0f;
				}

			// Pitch turns at up to 40 and yaw at up to 105 degrees per second on gameObjects[1].
			// The invert settings flip the sign, and the look still works after death.
			float x = Input.GetAxis("RightV")*40;
			float y = Input.GetAxis("RightH")*105;
		
			x *= Time.deltaTime;
			y *= Time.deltaTime;
				
			if(staticV.invertx == 1)
				gameObjects[1].transform.Rotate(0,-y,0);
			else
				gameObjects[1].transform.Rotate(0,y,0);
				
			if(staticV.inverty == 1)
				gameObjects[1].transform.Rotate(-x,0,0);
			else				
				gameObjects[1].transform.Rotate(x,0,0);
		
		
			if(living)
			{
				// Stick input is turned into world space by gameObjects[2], so forward follows
				// that object.
				movement = gameObjects[2].transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
				movement *= speed;

				horizontalVelocity.y = 0;
				// Uses the previous frame's grounded velocity with y zeroed. The 0.1 threshold
				// keeps facing from jittering when nearly still.
				if(horizontalVelocity.magnitude > 0.1f)
					thisTransform.forward = horizontalVelocity.normalized;
					
				if(character.isGrounded)
				{
					horizontalVelocity = character.velocity;
					
					// A jump is triggered by a double tap on the camera joystick, Space or
					// joystick button 0. It keeps the current ground velocity and sets the
					// vertical speed to jumpSpeed.
					if(cameraJoystick.tapCount == 2 || Input.GetKeyDown(KeyCode.Space)|| Input.GetKeyDown(KeyCode.JoystickButton0))
					{
						gameObjects[4].audio.Play();
						velocity = character.velocity;
						velocity.y = jumpSpeed;
					}
						
					// Run at 5.5 or more, walk from 0.1 up to 5.5, idle below 0.1.
					if(horizontalVelocity.magnitude >= 5.5f)
						animation.CrossFade("run");
					else if(!(horizontalVelocity.magnitude < 0.1f) && (horizontalVelocity.magnitude < 5.5f))
						animation.CrossFade("walk");
					else if(!(horizontalVelocity.magnitude >= 0.1f))
						animation.CrossFade("idle");
				}
				else
				{
					// In the air, vertical speed builds up under gravity and stick input is cut by
					// inAirMultiplier.
					velocity.y += Physics.gravity.y * Time.deltaTime;
					movement.x *= inAirMultiplier;
					movement.z *= inAirMultiplier;
					movement.y *= inAirMultiplier;
				}
				
				movement += velocity;
				// A constant gravity push is added on top of velocity, keeping the controller
				// pressed down. On the ground with a full stick this gives 9 sideways and -9.81
				// down, both scaled by deltaTime.
				movement += Physics.gravity;
				movement *= Time.deltaTime;
		
				
				character.Move(movement); 
				
				// Clears the jump velocity after landing so the impulse is not applied again.
				if(character.isGrounded)
					velocity = Vector3.zero;
			} 
		}
	}

}
