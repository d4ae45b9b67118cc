/*
 * Drives a player character in Unity from touch pads, keyboard and gamepad: each frame Update
 * moves a CharacterController in camera space, turns a camera pivot, and handles jump, eat, egg
 * and attack input. Health, hunger, DNA, quest progress, egg progress and the graphics level live
 * in static fields of staticV, which the trigger and collision callbacks change. A repeating
 * check() every 0.25 s sets footstep audio, redraws the health bar, applies hunger tiers, clears
 * the action prompt, starts defeat, and every 20 calls may lower graphics quality. ragdolling is a
 * small state machine: 0 normal, 1 ragdolled with most input and damage ignored, 2 recovering,
 * where a new ragdoll can't start for 5 s.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerScript : MonoBehaviour
{
	private Transform thisTransform;

	private CharacterController character;

	public Joystick cameraJoystick;

	public Joystick moveJoystick;

	public Joystick actionTouchPad;

	public Joystick attackTouchPad;

	private Vector2 rotationSpeed;

	private float x;

	private float y;

	private Vector3 movement;

	public float pushPower;

	public float speed;

	private Vector3 horizontalVelocity;

	public float inAirMultiplier;

	private Vector3 velocity;

	public float jumpSpeed;

	/// <summary>
	/// Action offered by the trigger the player faces ("Eat", "EatVeg", "pickupEgg"); OnTriggerStay
	/// sets it and check() clears it every 0.25 s, so it lasts only while the player stays in the
	/// trigger.
	/// </summary>
	private string actionEvent;

	public GUITexture[] guiTextures;

	public GameObject[] gameObjects;

	public Collider[] colliders;

	/// <summary>
	/// Ratios of the screen to a 480x320 layout; only heightScale is used, to scale GUI insets in
	/// Start.
	/// </summary>
	private float widthScale;

	private float heightScale;

	private bool living;

	private bool canEat;

	private bool canDamage;

	public bool canAttack;

	private float healthAmountMax;

	private float hungerAmountMax;

	/// <summary>
	/// Full width of the health bar inset (guiTextures[6]) after scaling; the bar is redrawn as a
	/// fraction of this.
	/// </summary>
	private float healthGUIWidth;

	private string tutorialEvent;

	private string adventureText;

	/// <summary>
	/// 0 on land, 10 in water; also used as the index of the footstep audio object, gameObjects[0]
	/// or gameObjects[10].
	/// </summary>
	private int terrainType;

	public OnScreenNotify onScreenNotify;

	private Vector3 startingPos;

	public Rigidbody[] boneRig;

	/// <summary>
	/// 0 normal, 1 ragdolled (killRagdoll), 2 getting up and immune to a new ragdoll for 5 s
	/// (enableRagdoll).
	/// </summary>
	private int ragdolling;

	public Options options;

	private float fps;

	/// <summary>
	/// Per-frame FPS samples from Update, averaged and emptied by checkFPS every 0.3 s.
	/// </summary>
	private UnityScript.Lang.Array fpses;

	/// <summary>
	/// Counts check() calls; at 20 (about 5 s) it resets and checkGraphics runs.
	/// </summary>
	public int checkGstatus;

	/// <summary>
	/// Stops one double tap on the camera pad from jumping again until the finger is lifted.
	/// </summary>
	private bool canTouchJump;

	/// <summary>
	/// False until the first checkGraphics call, so the first call only arms it and quality can't
	/// drop in the first seconds.
	/// </summary>
	private bool checkG;

	/// <summary>
	/// Alternates 0 and 101 so attacks switch between the "attack" and "attack2" clips.
	/// </summary>
	private int attackStatus;

	private bool lookEvent;

	private GameObject tempObject;

	/// <summary>
	/// While rotating is true, Update eases the body back to an upright pose that keeps only its
	/// yaw.
	/// </summary>
	private Quaternion targetRotation;

	private bool rotating;

	/// <summary>
	/// Sets the start values; Unity serialization can replace the public ones with inspector
	/// values.
	/// </summary>
	public PlayerScript()
	{
		rotationSpeed = new Vector2(100f, 70f);
		pushPower = 8f;
		speed = 10f;
		inAirMultiplier = 0.2f;
		jumpSpeed = 16f;
		actionEvent = string.Empty;
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;
		living = true;
		canEat = true;
		canDamage = true;
		canAttack = true;
		healthAmountMax = 100f;
		hungerAmountMax = 100f;
		tutorialEvent = string.Empty;
		adventureText = string.Empty;
		fpses = new UnityScript.Lang.Array();
		canTouchJump = true;
	}

	public virtual void Start()
	{
		// Getup goes on layer 1, under attack/Eat/Jump (2), Claws (3) and die (4), so those clips
		// override it.
		float getupLayer = 1.1f;
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		base.animation["Claws"].layer = 3;
		base.animation["die"].layer = 4;
		base.animation["attack"].layer = 2;
		base.animation["attack2"].layer = 2;
		base.animation["Eat"].layer = 2;
		base.animation["Jump"].layer = 2;
		base.animation["Jump"].speed = 0.7f;
		base.animation["Getup"].layer = (int)getupLayer;
		base.animation["Getup"].speed = 0.8f;
		base.animation["Eat"].speed = 1.2f;
		base.animation["attack"].speed = 1.8f;
		base.animation["attack2"].speed = 1.6f;
		base.animation["walk"].speed = 1.5f;
		// Scales the x, width and height of insets 1, 2, 3, 6 and 7 by heightScale; with a
		// 640-pixel-high screen the factor is 2, so a 64-pixel-wide inset becomes 128.
		Rect inset = guiTextures[1].pixelInset;
		inset.width = guiTextures[1].pixelInset.width * heightScale;
		guiTextures[1].pixelInset = inset;
		inset = guiTextures[1].pixelInset;
		inset.height = guiTextures[1].pixelInset.height * heightScale;
		guiTextures[1].pixelInset = inset;
		inset = guiTextures[1].pixelInset;
		inset.x = guiTextures[1].pixelInset.x * heightScale;
		guiTextures[1].pixelInset = inset;
		inset = guiTextures[2].pixelInset;
		inset.width = guiTextures[2].pixelInset.width * heightScale;
		guiTextures[2].pixelInset = inset;
		inset = guiTextures[2].pixelInset;
		inset.height = guiTextures[2].pixelInset.height * heightScale;
		guiTextures[2].pixelInset = inset;
		inset = guiTextures[2].pixelInset;
		inset.x = guiTextures[2].pixelInset.x * heightScale;
		guiTextures[2].pixelInset = inset;
		inset = guiTextures[3].pixelInset;
		inset.width = guiTextures[3].pixelInset.width * heightScale;
		guiTextures[3].pixelInset = inset;
		inset = guiTextures[3].pixelInset;
		inset.height = guiTextures[3].pixelInset.height * heightScale;
		guiTextures[3].pixelInset = inset;
		inset = guiTextures[3].pixelInset;
		inset.x = guiTextures[3].pixelInset.x * heightScale;
		guiTextures[3].pixelInset = inset;
		inset = guiTextures[6].pixelInset;
		inset.width = guiTextures[6].pixelInset.width * heightScale;
		guiTextures[6].pixelInset = inset;
		inset = guiTextures[6].pixelInset;
		inset.height = guiTextures[6].pixelInset.height * heightScale;
		guiTextures[6].pixelInset = inset;
		inset = guiTextures[6].pixelInset;
		inset.x = guiTextures[6].pixelInset.x * heightScale;
		guiTextures[6].pixelInset = inset;
		inset = guiTextures[7].pixelInset;
		inset.width = guiTextures[7].pixelInset.width * heightScale;
		guiTextures[7].pixelInset = inset;
		inset = guiTextures[7].pixelInset;
		inset.height = guiTextures[7].pixelInset.height * heightScale;
		guiTextures[7].pixelInset = inset;
		inset = guiTextures[7].pixelInset;
		inset.x = guiTextures[7].pixelInset.x * heightScale;
		guiTextures[7].pixelInset = inset;
		// Read after scaling, so the health bar fraction uses the scaled width.
		healthGUIWidth = guiTextures[6].pixelInset.width;
		// A new scene starts with at least 33 hunger and 10 health, so the player does not start
		// starving or at once defeated.
		if (!(staticV.hungerAmount >= 33))
		{
			staticV.hungerAmount = 33;
		}
		if (!(staticV.healthAmount >= 10))
		{
			staticV.healthAmount = 10;
		}
		// Respawn point used by check() when the player falls below y = -30.
		startingPos = base.transform.position;
		// On "Moon" air control goes from 0.2 to 0.7 and gravity is weaker; Physics.gravity is
		// global, so every level sets it.
		if (Application.loadedLevelName == "Moon")
		{
			inAirMultiplier *= 3.5f;
			Physics.gravity = new Vector3(0f, -6.81f, 0f);
		}
		else
		{
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}
		if (staticV.holdingEgg == 1f)
		{
			gameObjects[15].SetActive(true);
		}
		if (Application.loadedLevelName == "NestingGrounds" && !(staticV.gameProgress < 13f))
		{
			gameObjects[14].SetActive(false);
		}
		// Status 0 calls no preset and leaves current quality settings; 1 to 4 apply high, medium,
		// low or very low.
		if (staticV.graphicsStatus == 1)
		{
			high();
		}
		else if (staticV.graphicsStatus == 2)
		{
			medium();
		}
		else if (staticV.graphicsStatus == 3)
		{
			low();
		}
		else if (staticV.graphicsStatus == 4)
		{
			verylow();
		}
		// Starts FPS averaging, and check() every 0.25 s after a 0.25 s delay.
		StartCoroutine_Auto(checkFPS());
		InvokeRepeating("check", 0.25f, 0.25f);
	}

	/// <summary>
	/// Runs only when staticV.ragdoll is 1; otherwise ragdolling stays 0 and nothing happens.
	/// </summary>
	public virtual IEnumerator killRagdoll()
	{
		if (staticV.ragdoll == 1)
		{
			ragdolling = 1;
			base.animation.enabled = false;
			// Turns the bone rigidbodies physical and enables their colliders; animation is off so
			// it doesn't fight the physics.
			int boneIndex = 0;
			int boneCount = boneRig.Length;
			while (boneIndex < boneCount)
			{
				boneRig[boneIndex].isKinematic = false;
				boneRig[boneIndex].gameObject.collider.enabled = true;
				boneIndex++;
			}
			// Random forces of 0 to 1999 along forward and up; the up value also picks one of two
			// sounds (gameObjects[23] below 1000, else [22]).
			int randForward = UnityEngine.Random.Range(0, 2000);
			int randUp = UnityEngine.Random.Range(0, 2000);
			if (randUp < 1000)
			{
				gameObjects[23].audio.Play();
			}
			else
			{
				gameObjects[22].audio.Play();
			}
			rigidbody.AddForce(base.transform.forward * randForward);
			rigidbody.AddForce(base.transform.up * randUp);
			// The controller is disabled so it neither moves the body nor blocks the ragdoll; both
			// footstep sources are muted.
			character.enabled = false;
			gameObjects[0].audio.volume = 0f;
			gameObjects[10].audio.volume = 0f;
			// After 5 s on the ground the get-up sequence starts.
			yield return new WaitForSeconds(5f);
			StartCoroutine_Auto(enableRagdoll());
		}
	}

	/// <summary>
	/// Get-up: the body is lifted 0.1, the Getup clip plays, and after 0.75 s the bones are made
	/// kinematic again and the controller is re-enabled.
	/// </summary>
	public virtual IEnumerator enableRagdoll()
	{
		rotating = true;
		Vector3 position = base.transform.position;
		position.y = base.transform.position.y + 0.1f;
		base.transform.position = position;
		base.animation.enabled = true;
		gameObjects[8].audio.Play();
		base.animation.CrossFade("Getup");
		rigidbody.velocity = new Vector3(0f, 40f, 0f);
		yield return new WaitForSeconds(0.75f);
		int boneIndex = 0;
		int boneCount = boneRig.Length;
		while (boneIndex < boneCount)
		{
			boneRig[boneIndex].isKinematic = true;
			boneRig[boneIndex].gameObject.collider.enabled = false;
			boneIndex++;
		}
		position = base.transform.position;
		position.y = base.transform.position.y + 0.1f;
		base.transform.position = position;
		rotating = false;
		// Zeroes the raw x and z quaternion components to remove tilt once rotating stops.
		Quaternion localRotation = base.transform.localRotation;
		localRotation.x = 0f;
		base.transform.localRotation = localRotation;
		localRotation = base.transform.localRotation;
		localRotation.z = 0f;
		base.transform.localRotation = localRotation;
		// Both terms multiply by 0, so velocity ends as zero and no fall or jump speed is carried
		// over.
		velocity = character.velocity * 0f;
		velocity.y = jumpSpeed * 0f;
		character.enabled = true;
		// State 2 lasts 5 s; callers only start a new ragdoll when ragdolling is 0, so this gives
		// a short immunity.
		ragdolling = 2;
		yield return new WaitForSeconds(5f);
		ragdolling = 0;
	}

	/// <summary>
	/// Called each physics step while inside a trigger; sets the action prompt only when the food
	/// or egg object is within 90 degrees of the player's forward direction.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		if (living && ragdolling != 1 && (other.gameObject.name == "TriggerEat" || other.gameObject.name == "TriggerEatVeg" || other.gameObject.name == "EggManager") && canEat)
		{
			tempObject = other.gameObject;
			// Vector3.Angle gives 0 to 180 degrees; under 90 means the object is in front.
			Vector3 toOther = other.transform.position - base.transform.position;
			float angle = Vector3.Angle(base.transform.forward, toOther);
			if (!(Mathf.Abs(angle) >= 90f))
			{
				if (other.gameObject.name == "TriggerEat")
				{
					actionEvent = "Eat";
					Color color = guiTextures[4].color;
					color.a = 0.4f;
					guiTextures[4].color = color;
				}
				else if (other.gameObject.name == "TriggerEatVeg")
				{
					actionEvent = "EatVeg";
					Color color = guiTextures[4].color;
					color.a = 0.4f;
					guiTextures[4].color = color;
				}
				else if (other.gameObject.name == "EggManager" && !(staticV.gameProgress > 17f) && !(staticV.gameProgress < 13f))
				{
					actionEvent = "pickupEgg";
					Color color = guiTextures[4].color;
					color.a = 0.4f;
					guiTextures[4].color = color;
				}
			}
			else
			{
				Color color = guiTextures[4].color;
				color.a = 0.1f;
				guiTextures[4].color = color;
				actionEvent = string.Empty;
				tempObject = null;
			}
		}
	}

	/// <summary>
	/// The first chain handles pickups and zones and the second handles damage; they are separate
	/// if-chains, so one object can match one of each.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (!living || ragdolling == 1)
		{
			return;
		}
		if (other.gameObject.name == "DNA" || other.gameObject.name == "DNA(Clone)")
		{
			gameObjects[9].audio.Play();
			// From progress 12 each DNA pickup gives 2, before that 1.
			if (!(staticV.gameProgress < 12f))
			{
				if (onScreenNotify)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 2"));
				}
				staticV.dna += 2;
			}
			else
			{
				if (onScreenNotify)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 1"));
				}
				staticV.dna++;
			}
			// While the egg is carried from progress 16 on, each DNA raises eggProgress by 1,
			// capped at eggProgressMax; entering water (below) gives 3.
			if (!(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
			{
				staticV.eggProgress++;
				if (staticV.eggProgress > staticV.eggProgressMax)
				{
					staticV.eggProgress = staticV.eggProgressMax;
				}
			}
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.gameObject.name == "WaterTrigger")
		{
			gameObjects[11].particleEmitter.emit = true;
			terrainType = 10;
			gameObjects[10].audio.Play();
			gameObjects[0].audio.Stop();
			if (!(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
			{
				staticV.eggProgress += 3;
				if (staticV.eggProgress > staticV.eggProgressMax)
				{
					staticV.eggProgress = staticV.eggProgressMax;
				}
			}
		}
		else if (other.gameObject.name == "EggSteTrigger" && staticV.gameProgress == 12f && staticV.eggProgress == 0)
		{
			gameObjects[16].audio.Play();
			if (onScreenNotify)
			{
				StartCoroutine_Auto(onScreenNotify.adventuretext("Egg Found"));
			}
			staticV.gameProgress = 13;
			staticV.holdingEgg = 1;
			staticV.eggProgress = 1;
			gameObjects[14].SetActive(false);
			gameObjects[15].SetActive(true);
			PlayerPrefs.SetInt("HOLDINGEGG", staticV.holdingEgg);
		}
		// 1000 damage is far above the 100 health cap, so the next check() call finds health at or
		// below 0 and starts defeated(); canDamage is not checked here.
		if (other.gameObject.name == "DeathLava")
		{
			gameObjects[0].audio.Stop();
			gameObjects[10].audio.Stop();
			gameObjects[14].SetActive(true);
			ApplyDamage(1000f, base.transform.position);
		}
		// Damage zones need canDamage, which ApplyDamage clears for 0.5 s, so staying in a zone
		// can't hit every frame; each hit also ragdolls if ragdolling is 0.
		if (other.gameObject.name == "DamageSmall" && canDamage)
		{
			ApplyDamage(8f, base.transform.position);
			if (ragdolling == 0)
			{
				StartCoroutine_Auto(killRagdoll());
			}
		}
		else if (other.gameObject.name == "DamageMedium" && canDamage)
		{
			ApplyDamage(12f, base.transform.position);
			if (ragdolling == 0)
			{
				StartCoroutine_Auto(killRagdoll());
			}
		}
		else if ((other.gameObject.name == "bullet(Clone)" || other.gameObject.name == "laser(Clone)") && canDamage)
		{
			ApplyDamage(3f, base.transform.position);
			if (ragdolling == 0)
			{
				StartCoroutine_Auto(killRagdoll());
			}
		}
		else if (other.gameObject.name == "DamageHeavy" && canDamage)
		{
			ApplyDamage(17f, base.transform.position);
			if (ragdolling == 0)
			{
				StartCoroutine_Auto(killRagdoll());
			}
		}
	}

	/// <summary>
	/// Fires while the controller moves into colliders.
	/// </summary>
	public virtual void OnControllerColliderHit(ControllerColliderHit other)
	{
		if (living && ragdolling != 1)
		{
			// Touching anything not named "Floor" or "Water" while in state 0 starts a ragdoll.
			if (ragdolling == 0 && other.gameObject.name != "Floor" && other.gameObject.name != "Water")
			{
				StartCoroutine_Auto(killRagdoll());
			}
			if ((other.gameObject.tag == "DamageLight" || other.gameObject.name == "DamageLight") && canDamage)
			{
				ApplyDamage(5f, other.point);
			}
			// Pushes only non-kinematic bodies and only when not pressing down onto them
			// (moveDirection.y at least -0.3); a direction of (0.6, 0, 0.8) gives a velocity of
			// (4.8, 0, 6.4) with pushPower 8.
			if (other.gameObject.tag == "Push")
			{
				Rigidbody attachedRigidbody = other.collider.attachedRigidbody;
				if (!(attachedRigidbody == null) && !attachedRigidbody.isKinematic && other.moveDirection.y >= -0.3f)
				{
					Vector3 moveDirection = other.moveDirection;
					attachedRigidbody.velocity = new Vector3(moveDirection.x, 0f, moveDirection.z) * pushPower;
				}
			}
		}
	}

	/// <summary>
	/// Leaving water restores land footsteps (terrainType 0) and stops splash particles and water
	/// audio.
	/// </summary>
	public virtual void OnTriggerExit(Collider other)
	{
		if (living && ragdolling != 1 && other.gameObject.name == "WaterTrigger")
		{
			terrainType = 0;
			gameObjects[11].particleEmitter.emit = false;
			gameObjects[0].audio.Play();
			gameObjects[10].audio.Stop();
		}
	}

	/// <summary>
	/// Subtracts health at once; defeat isn't checked here but in the next check() call. The blood
	/// effect spawns at Position only when staticV.blood is 2.
	/// </summary>
	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living && ragdolling != 1)
		{
			staticV.healthAmount -= damage;
			if (staticV.blood == 2)
			{
				UnityEngine.Object.Instantiate(gameObjects[12], Position, base.transform.rotation);
			}
			gameObjects[13].audio.Play();
			StartCoroutine_Auto(damageWait());
		}
	}

	/// <summary>
	/// Clears the text for 0.2 s before showing it for 5 s, so a repeated message visibly blinks.
	/// </summary>
	public virtual IEnumerator adventuretext(string text)
	{
		if (living)
		{
			adventureText = string.Empty;
			yield return new WaitForSeconds(0.2f);
			adventureText = text;
			yield return new WaitForSeconds(5f);
			adventureText = string.Empty;
		}
	}

	/// <summary>
	/// Removes 1 health every 0.02 s (about 50 per second) and redraws the bar; the loop ends once
	/// health drops below 0, so 100 health takes about 2 s.
	/// </summary>
	public virtual IEnumerator drainHealth()
	{
		while (staticV.healthAmount >= 0f)
		{
			staticV.healthAmount -= 1f;
			float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
			Rect healthInset = guiTextures[6].pixelInset;
			healthInset.xMax = guiTextures[6].pixelInset.xMin + healthGUIWidth * healthFraction;
			guiTextures[6].pixelInset = healthInset;
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Runs every 0.25 s from InvokeRepeating; it skips everything while dead or ragdolled.
	/// </summary>
	public virtual void check()
	{
		if (!living || ragdolling == 1)
		{
			return;
		}
		checkGstatus++;
		if (checkGstatus >= 20 && !staticV.isDev)
		{
			checkGstatus = 0;
			checkGraphics();
		}
		// Sets footstep volume and pitch from the playing clip; grounded walk and run are audible,
		// idle/attack/die/Eat/Jump are muted, and water also toggles splash particles.
		if (terrainType == 0)
		{
			if (base.animation.IsPlaying("walk") && character.isGrounded)
			{
				gameObjects[terrainType].audio.volume = 0.15f;
				gameObjects[terrainType].audio.pitch = 1.2f;
			}
			else if (base.animation.IsPlaying("run") && character.isGrounded)
			{
				gameObjects[terrainType].audio.volume = 0.2f;
				gameObjects[terrainType].audio.pitch = 2f;
			}
			else if (base.animation.IsPlaying("idle") || base.animation.IsPlaying("attack") || base.animation.IsPlaying("die") || base.animation.IsPlaying("Eat") || base.animation.IsPlaying("Jump"))
			{
				gameObjects[terrainType].audio.volume = 0f;
			}
		}
		else if (terrainType == 10)
		{
			if (base.animation.IsPlaying("walk") && character.isGrounded)
			{
				gameObjects[11].particleEmitter.emit = true;
				gameObjects[terrainType].audio.volume = 0.5f;
				gameObjects[terrainType].audio.pitch = 0.9f;
			}
			else if (base.animation.IsPlaying("run") && character.isGrounded)
			{
				gameObjects[11].particleEmitter.emit = true;
				gameObjects[terrainType].audio.volume = 1f;
				gameObjects[terrainType].audio.pitch = 1.3f;
			}
			else if (base.animation.IsPlaying("idle") || base.animation.IsPlaying("attack") || base.animation.IsPlaying("die") || base.animation.IsPlaying("Eat") || base.animation.IsPlaying("Jump"))
			{
				gameObjects[11].particleEmitter.emit = false;
				gameObjects[terrainType].audio.volume = 0f;
			}
		}
		// Bar width follows health; at 50 of 100, xMax = xMin + healthGUIWidth * 0.5.
		float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
		Rect healthInset = guiTextures[6].pixelInset;
		healthInset.xMax = guiTextures[6].pixelInset.xMin + healthGUIWidth * healthFraction;
		guiTextures[6].pixelInset = healthInset;
		// Resets the action and attack buttons to dim and clears the action target; OnTriggerStay
		// and attack input set them again while still valid.
		Color color = guiTextures[4].color;
		color.a = 0.1f;
		guiTextures[4].color = color;
		color = guiTextures[5].color;
		color.a = 0.2f;
		guiTextures[5].color = color;
		tempObject = null;
		actionEvent = string.Empty;
		// living becomes false inside defeated(), so the early return above stops this from
		// starting twice.
		if (!(staticV.healthAmount > 0f))
		{
			StartCoroutine_Auto(defeated());
		}
		// Hunger drops 0.1 per call, 0.4 per second, while the help screen is closed; going from
		// 100 to 75 takes about 62.5 s.
		if (staticV.priority == 1 && !onScreenNotify.showHelp)
		{
			staticV.hungerAmount -= 0.1f;
		}
		if (!(staticV.hungerAmount >= 0f))
		{
			staticV.hungerAmount = 0;
		}
		// Tiers by hunger: 75 and over gives speed 10, jump 17 and +0.35 health per call; 33 to 75
		// gives 8, 16 and +0.1; above 0 and under 33 gives 4, 15 and -0.02; 0 stops movement and
		// starts starving.
		if (!(staticV.hungerAmount < 75f))
		{
			color = guiTextures[1].color;
			color.a = 0.4f;
			guiTextures[1].color = color;
			color = guiTextures[2].color;
			color.a = 0.4f;
			guiTextures[2].color = color;
			color = guiTextures[3].color;
			color.a = 0.4f;
			guiTextures[3].color = color;
			jumpSpeed = 17f;
			speed = 10f;
			if (staticV.priority == 1)
			{
				staticV.healthAmount += 0.35f;
			}
		}
		else if (!(staticV.hungerAmount < 33f) && !(staticV.hungerAmount >= 75f))
		{
			color = guiTextures[1].color;
			color.a = 0.4f;
			guiTextures[1].color = color;
			color = guiTextures[2].color;
			color.a = 0.4f;
			guiTextures[2].color = color;
			color = guiTextures[3].color;
			color.a = 0.1f;
			guiTextures[3].color = color;
			jumpSpeed = 16f;
			speed = 8f;
			if (staticV.priority == 1)
			{
				staticV.healthAmount += 0.1f;
			}
		}
		else if (!(staticV.hungerAmount <= 0f) && !(staticV.hungerAmount >= 33f))
		{
			color = guiTextures[1].color;
			color.a = 0.4f;
			guiTextures[1].color = color;
			color = guiTextures[2].color;
			color.a = 0.1f;
			guiTextures[2].color = color;
			color = guiTextures[3].color;
			color.a = 0.1f;
			guiTextures[3].color = color;
			jumpSpeed = 15f;
			if (staticV.priority == 1)
			{
				staticV.healthAmount -= 0.02f;
			}
			if (!(staticV.healthAmount >= 0f))
			{
				staticV.healthAmount = 0;
			}
			speed = 4f;
		}
		else if (!(staticV.hungerAmount > 0f))
		{
			color = guiTextures[1].color;
			color.a = 0.1f;
			guiTextures[1].color = color;
			color = guiTextures[2].color;
			color.a = 0.1f;
			guiTextures[2].color = color;
			color = guiTextures[3].color;
			color.a = 0.1f;
			guiTextures[3].color = color;
			jumpSpeed = 0f;
			speed = 0f;
			gameObjects[0].audio.Stop();
			gameObjects[10].audio.Stop();
			// At hunger 0 health drains to zero and starved() ends the run; starved() clears
			// living, so later calls return early and these start once.
			StartCoroutine_Auto(drainHealth());
			StartCoroutine_Auto(starved());
		}
		// An open help screen slows the player to 1, overriding the tier speed.
		if (onScreenNotify.showHelp)
		{
			speed = 1f;
		}
		// Caps come after the tier step, so regeneration can't push health above 100.
		if (!(staticV.hungerAmount <= hungerAmountMax))
		{
			staticV.hungerAmount = hungerAmountMax;
		}
		if (!(staticV.healthAmount <= healthAmountMax))
		{
			staticV.healthAmount = healthAmountMax;
		}
		if (!(base.transform.position.y >= -30f))
		{
			base.transform.position = startingPos;
		}
	}

	/// <summary>
	/// Marks the player dead, plays the die clip, keeps pulling the controller down, and after 3 s
	/// hands over to onScreenNotify.fainted().
	/// </summary>
	public virtual IEnumerator defeated()
	{
		living = false;
		staticV.healthAmount = 0;
		base.animation.CrossFade("die");
		StartCoroutine_Auto(gravity());
		jumpSpeed = 0f;
		speed = 0f;
		gameObjects[0].audio.Stop();
		gameObjects[10].audio.Stop();
		yield return new WaitForSeconds(3f);
		StartCoroutine_Auto(onScreenNotify.fainted());
	}

	public virtual IEnumerator starved()
	{
		living = false;
		base.animation.CrossFade("die");
		StartCoroutine_Auto(gravity());
		yield return new WaitForSeconds(3f);
		StartCoroutine_Auto(onScreenNotify.fainted());
	}

	/// <summary>
	/// Cooldowns: canDamage is off for 0.5 s after a hit, canEat for 1.5 s after eating or the egg
	/// action, canAttack for 1 s after attacking.
	/// </summary>
	public virtual IEnumerator damageWait()
	{
		canDamage = false;
		yield return new WaitForSeconds(0.5f);
		canDamage = true;
	}

	public virtual IEnumerator eatWait()
	{
		canEat = false;
		yield return new WaitForSeconds(1.5f);
		canEat = true;
	}

	public virtual IEnumerator attackWait()
	{
		canAttack = false;
		yield return new WaitForSeconds(1f);
		// The attack collider enabled in Update is switched off here when the cooldown ends.
		colliders[0].enabled = false;
		canAttack = true;
	}

	/// <summary>
	/// Lets Update turn the player toward the food it is eating for 1 s.
	/// </summary>
	public virtual IEnumerator looking()
	{
		lookEvent = true;
		yield return new WaitForSeconds(1f);
		lookEvent = false;
	}

	public virtual void Update()
	{
		// While AdSteManager.showingAdSte is set, input and movement are skipped; only FPS
		// sampling at the end runs.
		if (!AdSteManager.showingAdSte)
		{
			if (living && ragdolling != 1 && staticV.priority == 1)
			{
				if (Input.GetKeyDown(KeyCode.R))
				{
					StartCoroutine_Auto(killRagdoll());
				}
				// The action branch takes priority; attack is read only when no action is offered
				// or eating is cooling down.
				if (canEat && actionEvent != string.Empty && (actionTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton1)))
				{
					if (actionEvent == "Eat" || actionEvent == "EatVeg")
					{
						StartCoroutine_Auto(looking());
						// Random.Range with ints excludes the top, so one of gameObjects[3] to [6]
						// plays.
						int index = UnityEngine.Random.Range(3, 7);
						gameObjects[index].audio.Play();
						base.animation.CrossFade("Eat");
						if (actionEvent == "Eat")
						{
							staticV.hungerAmount += 22;
							staticV.healthAmount += 17;
						}
						else if (actionEvent == "EatVeg")
						{
							staticV.hungerAmount += 12;
							staticV.healthAmount += 7;
						}
						if (!(staticV.hungerAmount <= hungerAmountMax))
						{
							staticV.hungerAmount = hungerAmountMax;
						}
						if (!(staticV.healthAmount <= healthAmountMax))
						{
							staticV.healthAmount = healthAmountMax;
						}
						// From progress 16, while carrying the egg, each meal adds 1 egg progress,
						// capped at eggProgressMax.
						if (!(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
						{
							staticV.eggProgress++;
							if (staticV.eggProgress > staticV.eggProgressMax)
							{
								staticV.eggProgress = staticV.eggProgressMax;
							}
						}
						StartCoroutine_Auto(eatWait());
					}
					// Toggles the egg between carried (gameObjects[15]) and placed
					// (gameObjects[14]); placing at progress 17 moves it to 18 with a quest note,
					// and any egg action at progress 13 moves it to 14.
					if (actionEvent == "pickupEgg")
					{
						base.animation.CrossFade("attack");
						gameObjects[16].audio.Play();
						staticV.hungerAmount -= 0.4f;
						if (staticV.holdingEgg == 1)
						{
							staticV.holdingEgg = 0;
							gameObjects[14].SetActive(true);
							gameObjects[15].SetActive(false);
							if (staticV.gameProgress == 17f)
							{
								onScreenNotify.cancelEmpty = true;
								onScreenNotify.guiEvent = 38;
								onScreenNotify.showHelp = true;
								onScreenNotify.textEvent = "Quest:\n\n- The egg is in final stages of incubation, check back later.";
								staticV.gameProgress = 18;
							}
						}
						else
						{
							staticV.holdingEgg = 1;
							gameObjects[14].SetActive(false);
							gameObjects[15].SetActive(true);
						}
						if (staticV.gameProgress == 13f)
						{
							staticV.gameProgress = 14f;
							onScreenNotify.cancelEmpty = true;
							onScreenNotify.textEvent = "Quest:\n\n- Press the action button to place or take the egg from the incubator.\n\n- T-Rex Infusion portal has opened. Your Raptors hunger features are disabled in Infusion Maps.";
							onScreenNotify.guiEvent = 32;
							onScreenNotify.showHelp = true;
						}
						if (!(staticV.gameProgress < 14f))
						{
							gameObjects[11].SetActive(true);
						}
						StartCoroutine_Auto(eatWait());
					}
				}
				else if (canAttack && (attackTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton2)))
				{
					// Speed 1 here lasts only until the next check() restores the tier speed, at
					// most 0.25 s later.
					StartCoroutine_Auto(attackWait());
					if (attackStatus == 0)
					{
						base.animation.CrossFade("attack");
						attackStatus = 101;
						gameObjects[7].audio.pitch = 0.8f;
					}
					else if (attackStatus == 101)
					{
						base.animation.CrossFade("attack2");
						attackStatus = 0;
						gameObjects[7].audio.pitch = 0.87f;
					}
					actionEvent = "Attack";
					colliders[0].enabled = true;
					gameObjects[7].audio.Play();
					Color color = guiTextures[5].color;
					color.a = 0.9f;
					guiTextures[5].color = color;
					speed = 1f;
					staticV.hungerAmount -= 0.4f;
				}
			}
			// Runs after a ragdoll even while ragdolled, easing pitch and roll to zero at 15 times
			// deltaTime per frame.
			if (rotating)
			{
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.Euler(0f, base.transform.eulerAngles.y, 0f), Time.deltaTime * 15f);
			}
			// Right-stick look in degrees per second (40 vertical, 105 horizontal) applied to the
			// camera pivot gameObjects[1]; staticV.invertx and inverty flip the sign.
			float lookVertical = Input.GetAxis("RightV") * 40f;
			float lookHorizontal = Input.GetAxis("RightH") * 105f;
			lookVertical *= Time.deltaTime;
			lookHorizontal *= Time.deltaTime;
			if (staticV.invertx == 1)
			{
				gameObjects[1].transform.Rotate(0f, 0f - lookHorizontal, 0f);
			}
			else
			{
				gameObjects[1].transform.Rotate(0f, lookHorizontal, 0f);
			}
			if (staticV.inverty == 1)
			{
				gameObjects[1].transform.Rotate(0f - lookVertical, 0f, 0f);
			}
			else
			{
				gameObjects[1].transform.Rotate(lookVertical, 0f, 0f);
			}
			if (living && ragdolling != 1)
			{
				// B, Y, G and H turn the pivot by 5 degrees per frame, so the rate depends on
				// frame rate.
				if (Input.GetKey(KeyCode.B))
				{
					gameObjects[1].transform.Rotate(5f, 0f, 0f);
				}
				if (Input.GetKey(KeyCode.Y))
				{
					gameObjects[1].transform.Rotate(-5f, 0f, 0f);
				}
				if (Input.GetKey(KeyCode.G))
				{
					gameObjects[1].transform.Rotate(0f, -5f, 0f);
				}
				if (Input.GetKey(KeyCode.H))
				{
					gameObjects[1].transform.Rotate(0f, 5f, 0f);
				}
				// Input is taken in the camera's (gameObjects[2]) space so "forward" follows the
				// view.
				movement = gameObjects[2].transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")));
				movement *= speed;
				// horizontalVelocity holds the controller velocity from the last grounded frame;
				// with y dropped, the body faces it when faster than 0.1.
				horizontalVelocity.y = 0f;
				if (!(horizontalVelocity.magnitude <= 0.1f))
				{
					thisTransform.forward = horizontalVelocity.normalized;
				}
				if (character.isGrounded)
				{
					horizontalVelocity = character.velocity;
					if (!cameraJoystick.IsFingerDown())
					{
						canTouchJump = true;
					}
					// Jump is a double tap on the camera pad, Space or joystick button 0, blocked
					// while help is shown; each jump costs 0.4 hunger.
					if ((cameraJoystick.tapCount == 2 && canTouchJump) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
					{
						if (!onScreenNotify.showHelp)
						{
							canTouchJump = false;
							gameObjects[8].audio.Play();
							base.animation.CrossFade("Jump");
							velocity = character.velocity;
							velocity.y = jumpSpeed;
							staticV.hungerAmount -= 0.4f;
						}
					}
					// Clip by speed: 5.5 and over runs, 0.1 up to 5.5 walks, under 0.1 idles.
					if (!(horizontalVelocity.magnitude < 5.5f))
					{
						base.animation.CrossFade("run");
					}
					else if (!(horizontalVelocity.magnitude < 0.1f) && !(horizontalVelocity.magnitude >= 5.5f))
					{
						base.animation.CrossFade("walk");
					}
					else if (!(horizontalVelocity.magnitude >= 0.1f))
					{
						base.animation.CrossFade("idle");
					}
				}
				else
				{
					// In the air, vertical velocity gains gravity each frame and input is scaled
					// by inAirMultiplier (0.2, or 0.7 on Moon).
					velocity.y += Physics.gravity.y * Time.deltaTime;
					movement.x *= inAirMultiplier;
					movement.z *= inAirMultiplier;
					movement.y *= inAirMultiplier;
				}
				// Gravity is added as a constant on top of velocity, which keeps the controller
				// pressed down so isGrounded stays true on slopes; grounded full forward at speed
				// 10 moves 10 forward and -9.81 down per second.
				movement += velocity;
				movement += Physics.gravity;
				movement *= Time.deltaTime;
				character.Move(movement);
				// Clears jump velocity on landing so it doesn't carry into the next jump.
				if (character.isGrounded)
				{
					velocity = Vector3.zero;
				}
				if (lookEvent && tempObject)
				{
					// Zeroing the raw x and z quaternion components keeps the turn toward the food
					// roughly horizontal.
					targetRotation = Quaternion.LookRotation(tempObject.transform.position - character.transform.position, Vector3.up);
					targetRotation.x = 0f;
					targetRotation.z = 0f;
					character.transform.rotation = Quaternion.Slerp(character.transform.rotation, targetRotation, Time.deltaTime * 15f);
				}
			}
		}
		// Sampled every frame, even when the branch above is skipped.
		fps = 1f / Time.smoothDeltaTime;
		fpses.Add(fps);
	}

	public virtual IEnumerator gravity()
	{
		while (true)
		{
			float speed = default(float);
			speed -= 9.81f * Time.deltaTime;
			character.Move(new Vector3(0f, speed, 0f));
			yield return null;
		}
	}

	/// <summary>
	/// Averages the samples gathered since the last pass, then empties the list; each pass spans
	/// 0.3 s.
	/// </summary>
	public virtual IEnumerator checkFPS()
	{
		while (true)
		{
			float averageFps = 0f;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(fpses);
			while (enumerator.MoveNext())
			{
				float f = RuntimeServices.UnboxSingle(enumerator.Current);
				averageFps += f / fpses.length;
				UnityRuntimeServices.Update(enumerator, f);
			}
			fpses.length = 0;
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Presets differ in far clip (90/80/70/60), shadow distance and particle raycast budget, and
	/// record the level in staticV.graphicsStatus, which Start and checkGraphics read.
	/// </summary>
	public virtual void high()
	{
		gameObjects[2].camera.farClipPlane = 90f;
		QualitySettings.shadowDistance = 30f;
		QualitySettings.particleRaycastBudget = 16;
		staticV.graphicsStatus = 1;
	}

	public virtual void medium()
	{
		staticV.graphicsStatus = 2;
		gameObjects[2].camera.farClipPlane = 80f;
		QualitySettings.shadowDistance = 20f;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		QualitySettings.particleRaycastBudget = 8;
		staticV.graphicsStatus = 2;
	}

	public virtual void low()
	{
		gameObjects[2].camera.farClipPlane = 70f;
		// Low and very low switch off shadows on the options light; low also stores
		// staticV.shadows = 0.
		options.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 10f;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		QualitySettings.particleRaycastBudget = 8;
		staticV.shadows = 0;
		staticV.graphicsStatus = 3;
	}

	public virtual void verylow()
	{
		gameObjects[2].camera.farClipPlane = 60f;
		options.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 10f;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		QualitySettings.particleRaycastBudget = 4;
		// Very low sets staticV.feathers to 1 and calls options.setupFeathers() to apply it.
		staticV.feathers = 1;
		options.setupFeathers();
		staticV.graphicsStatus = 4;
	}

	/// <summary>
	/// Lowers quality one step (0 to 1 to 2 to 3 to 4) when the latest frame-rate sample, not the
	/// average, is under 20; level 4 is never lowered, and a notice names the change.
	/// </summary>
	public virtual void checkGraphics()
	{
		if (checkG)
		{
			if (staticV.graphicsStatus <= 3 && !(fps >= 20f))
			{
				if (staticV.graphicsStatus == 0)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("Graphics switched: Ultra -> High"));
					high();
				}
				else if (staticV.graphicsStatus == 1)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("Graphics switched: High -> Medium"));
					medium();
				}
				else if (staticV.graphicsStatus == 2)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("Graphics switched: Medium -> Low"));
					low();
				}
				else if (staticV.graphicsStatus == 3)
				{
					StartCoroutine_Auto(onScreenNotify.adventuretext("Graphics switched: Low -> Very low"));
					verylow();
				}
			}
		}
		else
		{
			checkG = true;
		}
	}

	public virtual void Main()
	{
	}
}
