/*
 * Drives what a networked Unity scene shows around the local player. Start schedules mapSetup
 * every 4 seconds; each pass finds the local player and turns scenery, water tiles, region
 * objects, other players and enemies on or off by distance or map box. It also lowers the graphics
 * tier when the frame rate stays low and eases graveyard fog in and out. On the server it adds a
 * day/night cycle and random chat-triggered events, pushed to the other peers by RPC. The graphics
 * presets set objectDistance and tempCamDistance, which the distance culling and fog code read
 * later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MapController : MonoBehaviour
{
	public GameObject volcanoObj;
	public GameObject volcanoObj2;
	/// <summary>
	/// Water tiles that checkWater indexes directly as 0 to 7, so this array must hold at least
	/// eight entries.
	/// </summary>
	public GameObject[] waterArray;
	/// <summary>
	/// Scenery that mapSetup culls each pass: an object is active only while it is strictly closer
	/// to the player than objectDistance.
	/// </summary>
	public GameObject[] objArray;
	
	/// <summary>
	/// Each region has a pair: the plain object follows the local player's position, while the S
	/// object stays on for the server once Start enables it.
	/// </summary>
	public GameObject beachObj;
	public GameObject beachObjS;
	
	public GameObject caveObj;
	public GameObject caveObjS;
	
	public GameObject swampObj;
	public GameObject swampObjS;
	
	public GameObject waterholeObj;
	public GameObject waterholeObjS;
	
	public GameObject forestObj;
	public GameObject forestObjS;
	
	public GameObject cityruinsObj;
	public GameObject cityruinsObjS;
	
	public GameObject shantyObj;
	public GameObject shantyObjS;
	
	public GameObject graveyardObj;
	public GameObject graveyardObjS;
	
	public GameObject castleObj;
	public GameObject castleObjS;
	
	/// <summary>
	/// The local player's transform. It stays null until getPlayer finds the object named
	/// "Player(Clone)Mine", and until then mapSetup does nothing.
	/// </summary>
	public Transform player;
	public GameObject cameraObj;
	
	public GameObject mapHolder;
	public GameObject mapMarker;
	
	public GameObject lightObj;
	public Terrain terrainObj;
	
	public int showingMap = 0;
	private float widthScale = (Screen.width / 480.0f);
	private float heightScale = (Screen.height / 320.0f);
	
	private bool waited = true;
	/// <summary>
	/// Light intensity for the day/night cycle, kept between 0 and 0.75. The start value 0.375
	/// gives camFog = 0.375/0.75*255 = 127.5, the default below.
	/// </summary>
	public float dayNight = 0.375f;
	/// <summary>
	/// Day/night direction: 0 brightens, any other value darkens.
	/// </summary>
	private int dayNightEvent;
	public bool IsServer = false;
	public float camFog = 127.5f;
	
	/// <summary>
	/// Scratch reference reused inside the player loops; PSN holds the local player's component.
	/// </summary>
	public PlayerScriptNetwork playerScriptNetwork;
	public PlayerScriptNetwork PSN;
	
	public OptionsNetwork optionsNetwork;
	
	/// <summary>
	/// Culling radius for scenery, players and enemies. Each graphics preset replaces it with 80,
	/// 70, 60 or 50, and dev mode sets 30.
	/// </summary>
	private int objectDistance = 100;
	public GameObject[] playersArray;
	public GameObject[] namesArray;
	public GameObject[] namesArrayNPC;
	public GameObject[] enemiesArrayHB;
	
	public GameObject[] enemiesArray;
	
	private float tempDistance;
	private float tempDistanceE;
	private bool playerNearby = false;
	
	private bool checkG = false;
	
	public EnemyAIAllosaurus enemyAIAllosaurus;
	
	public Chat chat;
	
	public bool isGraveyard = false;
	
	public int afkCounter = 0;
	
	public animateMyLiquid aml;
	
	private float kickTime = 480;
	
	public void Awake()
	{	
		// The network group is set here in Awake, before any RPC calls from Start or later.
		networkView.group = 2;
		if (Network.isServer)
			IsServer = true;
	}
	
	[RPC]
	public void networkAT(string ntext)
	{
		// Also called locally, not as an RPC, by checkGraphics to announce tier changes.
		StartCoroutine(optionsNetwork.adventuretext(ntext));
	}
	
	[RPC]
	public IEnumerator catapultNetwork()
	{
		// Runs only while the object at index 17 is active. It plays the sound and animation and
		// enables the collider at 16 for half a second. After that it reruns mapSetup three times,
		// 2.5 seconds apart.
		if(optionsNetwork.gameObjects[17].activeInHierarchy)
		{
			optionsNetwork.gameObjects[17].audio.Play();
			optionsNetwork.gameObjects[15].animation.Play();
			
			optionsNetwork.gameObjects[16].collider.enabled=true;
			yield return new WaitForSeconds(0.5f);
			optionsNetwork.gameObjects[16].collider.enabled=false;
			
			yield return new WaitForSeconds(2.5f);
			mapSetup();
			yield return new WaitForSeconds(2.5f);
			mapSetup();
			yield return new WaitForSeconds(2.5f);
			mapSetup();
		}
	}
	
	[RPC]
	public IEnumerator catapultNetwork2()
	{
		// Same sequence as catapultNetwork, using the sound at 20, the animation at 18 and the
		// collider at 19.
		if(optionsNetwork.gameObjects[20].activeInHierarchy)
		{
			optionsNetwork.gameObjects[20].audio.Play();
			optionsNetwork.gameObjects[18].animation.Play();
			
			optionsNetwork.gameObjects[19].collider.enabled=true;
			yield return new WaitForSeconds(0.5f);
			optionsNetwork.gameObjects[19].collider.enabled=false;
			
			yield return new WaitForSeconds(2.5f);
			mapSetup();
			yield return new WaitForSeconds(2.5f);
			mapSetup();
			yield return new WaitForSeconds(2.5f);
			mapSetup();
		}
	}
	
	public void Start() 
	{
		// The first culling pass runs 5 seconds after start and then every 4 seconds.
		InvokeRepeating("mapSetup", 5, 4);
		
		// Applies the saved preset. Any value outside 1 to 4 leaves the current quality and camera
		// settings unchanged.
		if(staticV.graphicsStatus==1)
			high();
		else if(staticV.graphicsStatus==2)
			medium();
		else if(staticV.graphicsStatus==3)
			low();
		else if(staticV.graphicsStatus==4)
			verylow();
		
		if(Network.isServer)
			IsServer = true;
		
		// Only the server drives the day/night clock (first tick after 15 s, then every 15 s) and
		// the random events.
		if(IsServer)
		{
			InvokeRepeating("DayNight",15,15);
			StartCoroutine(randomEvent());
		}
		
		if(IsServer)
		{
			// The server turns on every region S object here. The region checks never turn them
			// off while IsServer is true.
			forestObjS.SetActive(true);
			cityruinsObjS.SetActive(true);
			shantyObjS.SetActive(true);
			waterholeObjS.SetActive(true);
			swampObjS.SetActive(true);
			beachObjS.SetActive(true);
			caveObjS.SetActive(true);
			graveyardObjS.SetActive(true);
			castleObjS.SetActive(true);
		}
		
		// Dev mode overrides the preset with a shorter view, a coarser terrain and a 30-unit
		// culling radius.
		if(staticV.isDev)
		{	
			cameraObj.camera.farClipPlane = 30;
			terrainObj.basemapDistance = 10;
			terrainObj.heightmapPixelError = 45;   
			
			optionsNetwork.lightObj.light.shadows = LightShadows.None;
			objectDistance = 30;
			
			aml.enabled = false;
		}
		
		// Records the far clip chosen above, so fogDown can restore it after fogUp halves it.
		tempCamDistance = cameraObj.camera.farClipPlane;
	}
	
	public IEnumerator randomEvent()
	{
		while(true)
		{
			// Waits between 80 and 360 seconds. The check comes after the wait, so an event that
			// is disabled now can still fire on a later round.
			yield return new WaitForSeconds(Random.Range(80f, 360f));
			if(optionsNetwork.canEvent)
			{
				// The int overload of Random.Range excludes the upper bound, so randE is 1, 2 or 3
				// and one of the three commands is always sent.
				int randE = Random.Range(1, 4);
				if(randE==1)
					chat.ApplyGlobalChatText("/meteor", 2, staticV.colour);
				else if(randE==2)
					chat.ApplyGlobalChatText("/lightning", 2, staticV.colour);
				else if(randE==3)
					chat.ApplyGlobalChatText("/fog", 2, staticV.colour);
			}
		}
	}
	
	public void setupPlayersRPC()
	{
		// Asks every other peer to rebuild its arrays, then does the same locally, because
		// RPCMode.Others skips the sender.
		networkView.RPC("setupPlayers", RPCMode.Others);			
		setupPlayers();
	}
	
	[RPC]
	public void setupPlayers()
	{
		// The tag lookups replace both arrays, so any player or name created after this call is
		// missed until the next rebuild.
		playersArray = GameObject.FindGameObjectsWithTag("Player");
		namesArray = GameObject.FindGameObjectsWithTag("Name");
	}
	
	public void feathersSH(int status)
	{
		// Sends the feather status to every player in the last setupPlayers snapshot and skips
		// destroyed entries.
		foreach (GameObject t in playersArray)
		{
			if(t!=null)
			{
				playerScriptNetwork = (PlayerScriptNetwork)t.gameObject.GetComponent(typeof(PlayerScriptNetwork));
				if(playerScriptNetwork)
					playerScriptNetwork.feathersStatus(status);
			}
		}
	}
	
	public void feathersSHE(int status)
	{
		foreach (GameObject t in enemiesArray)
		{
			// Only enemies whose name contains "Allosaurus" receive the status.
			if(t!=null&&t.name.Contains("Allosaurus"))
			{
				enemyAIAllosaurus = (EnemyAIAllosaurus)t.gameObject.GetComponent(typeof(EnemyAIAllosaurus));
				if(enemyAIAllosaurus)
					enemyAIAllosaurus.feathersStatus(status);
			}
		}
	}
	
	public void setupEnemies()
	{
		foreach (GameObject t in enemiesArray)
		{
			if(t!=null)
			{
				enemyAIAllosaurus = (EnemyAIAllosaurus)t.gameObject.GetComponent(typeof(EnemyAIAllosaurus));
				if(enemyAIAllosaurus)
				{
					// Only enemies whose living flag is false are reset. setupHB runs locally, and
					// then the NetworkEvent RPC with argument 14 goes to the other peers.
					if(!enemyAIAllosaurus.living)
					{
						enemyAIAllosaurus.setupHB();
						enemyAIAllosaurus.networkView.RPC("NetworkEvent", RPCMode.Others, 14);
					}
				}
			}
		}
	}
	
	public void playersDistance()
	{
		// Needs the local player; without it, neither the players nor the name label are touched.
		if (player)
		{	
			foreach (GameObject t in playersArray)
			{
				if(t)
				{
					playerScriptNetwork = (PlayerScriptNetwork)t.gameObject.GetComponent(typeof(PlayerScriptNetwork));
					if(playerScriptNetwork)
					{
						
						tempDistance = Vector3.Distance(t.transform.position, player.position);
						// Anything beyond objectDistance gets playersArrayHide(1). Inside the
						// radius, only objects named exactly "Player(Clone)" get a call, so the
						// local "Player(Clone)Mine" is never hidden by this loop. Example with
						// radius 80: 5 units gives 3 and marks a player nearby, 40 gives 2, 90
						// gives 1.
						if(tempDistance <= objectDistance)
						{	
							if(t.gameObject.name == "Player(Clone)")
							{
								if(tempDistance <= 10)
								{
									playerScriptNetwork.playersArrayHide(3);
									playerNearby=true;
								}
								else
									playerScriptNetwork.playersArrayHide(2);
							}
						}
						else
							playerScriptNetwork.playersArrayHide(1);
					}
				}
			}
			
			// The local name label is shown only if some other player was within 10 units during
			// this pass. The flag is then cleared for the next pass.
			if(playerNearby)
			{
				playerNearby = false;
				PSN.textName.renderer.enabled = true;
			}
			else
				PSN.textName.renderer.enabled = false;
		}
	}
	
	public void enemiesDistance()
	{
		foreach (GameObject t in enemiesArray)
		{
			if(t!=null)
			{
				// Reads player without a null check, so this relies on mapSetup calling it only
				// after a player was found.
				tempDistanceE = Vector3.Distance(t.transform.position, player.position);
				enemyAIAllosaurus = (EnemyAIAllosaurus)t.gameObject.GetComponent(typeof(EnemyAIAllosaurus));
				if(enemyAIAllosaurus)
				{
					// Enemies within the radius, inclusive, get 2 and the rest get 1.
					if(tempDistanceE <=objectDistance)
						enemyAIAllosaurus.enemiesArrayHide(2);
					else
						enemyAIAllosaurus.enemiesArrayHide(1);
				}
			}
		}
	}
	
	public void nameLookAt()
	{
		// Turns every name tag, enemy health bar and NPC name toward the camera, skipping
		// destroyed entries.
		foreach (GameObject t in namesArray)
		{
			if(t!=null)
				t.transform.LookAt(cameraObj.transform);
		}
		
		foreach (GameObject t2 in enemiesArrayHB)
		{
			if(t2!=null)
				t2.transform.LookAt(cameraObj.transform);
		}
		
		foreach (GameObject t3 in namesArrayNPC)
		{
			if(t3!=null)
				t3.transform.LookAt(cameraObj.transform);
		}
	}
	
	/// <summary>
	/// Far clip distance from the active preset. fogUp halves the live value from it, and fogDown
	/// restores it.
	/// </summary>
	private float tempCamDistance;
	
	/// <summary>
	/// Each preset sets the view distance, terrain detail, shadow range, particle budget and
	/// culling radius, then stores its own tier in graphicsStatus so checkGraphics can step down
	/// from it.
	/// </summary>
	public virtual void high()
	{
		cameraObj.camera.farClipPlane = 80;
		tempCamDistance = cameraObj.camera.farClipPlane;
		
		terrainObj.basemapDistance = 40;
		terrainObj.heightmapPixelError = 15;   
		
		optionsNetwork.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 30;
		
		QualitySettings.particleRaycastBudget = 16;
		objectDistance = 80;
		
		staticV.shadows = 0;
		staticV.graphicsStatus = 1;
	}

	public virtual void medium()
	{
		cameraObj.camera.farClipPlane = 65;
		tempCamDistance = cameraObj.camera.farClipPlane;
		
		terrainObj.basemapDistance = 30;
		terrainObj.heightmapPixelError = 25;   
		
		optionsNetwork.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 20;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		
		QualitySettings.particleRaycastBudget = 8;
		objectDistance = 70;
		
		staticV.shadows = 0;
		staticV.graphicsStatus = 2;
	}
	
	public virtual void low()
	{
		cameraObj.camera.farClipPlane = 55;
		tempCamDistance = cameraObj.camera.farClipPlane;
		
		terrainObj.basemapDistance = 25;
		terrainObj.heightmapPixelError = 35;   
		
		optionsNetwork.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 10;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		
		QualitySettings.particleRaycastBudget = 8;
		objectDistance = 60;
		
		staticV.shadows = 0;
		staticV.graphicsStatus = 3;
	}
	
	/// <summary>
	/// The lowest tier also forces feathers to 1 on every known player and allosaurus. Unlike the
	/// other presets, it leaves staticV.shadows unchanged.
	/// </summary>
	public virtual void verylow()
	{
		cameraObj.camera.farClipPlane = 40;
		tempCamDistance = cameraObj.camera.farClipPlane;
		
		terrainObj.basemapDistance = 20;
		terrainObj.heightmapPixelError = 45;   
		
		optionsNetwork.lightObj.light.shadows = LightShadows.None;
		QualitySettings.shadowDistance = 10;
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.shadowCascades = 0;
		
		QualitySettings.particleRaycastBudget = 4;
		objectDistance = 50;
		
		staticV.feathers = 1;
		feathersSH(staticV.feathers);
		feathersSHE(staticV.feathers);
		
		staticV.graphicsStatus = 4;
	}
	
	public void checkGraphics()
	{
		// The first call only arms the check, so the first mapSetup pass after start never changes
		// quality.
		if(checkG)
		{
			// Steps down one tier per pass while fps is below 20. Tier 4 is excluded, so very low
			// is the floor. Example: tier 1 at 15 fps becomes medium (2), and 4 seconds later, if
			// still slow, low (3).
			if (staticV.graphicsStatus <= 3 && PSN.fps < 20)
			{
				if(staticV.graphicsStatus==0)
				{
					networkAT("Graphics switched: Ultra -> High");
					high();
				}
				else if(staticV.graphicsStatus==1)
				{
					networkAT("Graphics switched: High -> Medium");
					medium();
				}
				else if(staticV.graphicsStatus==2)
				{
					networkAT("Graphics switched: Medium -> Low");
					low();
				}
				else if(staticV.graphicsStatus==3)
				{
					networkAT("Graphics switched: Low -> Very low");
					verylow();
				}
			}
		}
		else
			checkG=true;
	}
	
	public void getPlayer()
	{
		GameObject[] players;
		
		// The search runs only while no player is cached. A destroyed player compares as null in
		// Unity, which triggers a new search.
		if (!player)
		{	
			players = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject p in players)
			{
				if(p.name == "Player(Clone)Mine")
				{
					player = p.transform;
					PSN = (PlayerScriptNetwork)player.gameObject.GetComponent(typeof(PlayerScriptNetwork));
				}				
			}
		}
	}
	
	public void mapSetup()
	{			
		getPlayer();
		
		if (player)
		{
			bool inRange=false;
			// The test is strict (< objectDistance), while the player and enemy checks use <=.
			foreach (GameObject t in objArray)
			{
				inRange=(Vector3.Distance(t.transform.position, player.position) < objectDistance);
				if (!inRange)
					t.SetActive(false);
				else				
					t.SetActive(true);
			}
			
			playersDistance();
			enemiesDistance();
			
			// Order matters: checkWater runs the region checks, and checkGraveyard must run before
			// the fog test below so that isGraveyard is current.
			checkVolcano();
			checkVolcano2();
			
			checkWater();
			
			if(!staticV.isDev)
				checkGraphics();

			checkGraveyard();
			// Away from the graveyard, and only while events are allowed, any fog above the base
			// density 0.025 is brought back down.
			if (RenderSettings.fogDensity > 0.025f && !isGraveyard && optionsNetwork.canEvent)
					StartCoroutine(fogDown(0.025f));
		}
	}
	
	public void DayNight()
	{
		if (IsServer)
		{
			if(dayNightEvent==0)
			{
				// Moves 0.025 per 15-second tick. It climbs until it passes 0.75, clamps there and
				// turns, then falls to 0 and turns again.
				dayNight += 0.025f;
				if(dayNight>0.75f)
				{
					dayNightEvent = 1;
					dayNight=0.75f;
				}
			}
			else
			{
				dayNight -= 0.025f;
				if(dayNight<=0)
				{
					dayNightEvent = 0;
					dayNight = 0;
				}
			}
			
			// Maps 0 to 0.75 onto 0 to 255. For example, 0.5 gives 170. The server applies the
			// values locally and then sends them to the others.
			camFog = (dayNight/0.75f)*255;
			DayNightRPC(dayNight, camFog);
			networkView.RPC("DayNightRPC", RPCMode.Others, dayNight, camFog);
		}
	}
	
	[RPC]
	public void DayNightRPC(float daynight, float camfog)
	{
		lightObj.light.intensity=daynight;
		// The byte cast truncates, so 127.5 gives grey 127 for the camera background and the fog.
		cameraObj.camera.backgroundColor = new Color32((byte)camfog,(byte)camfog,(byte)camfog,(byte)255);
		RenderSettings.fogColor = new Color32((byte)camfog,(byte)camfog,(byte)camfog,(byte)255);
	}
	
	[RPC]
	public void partyEvent(int type, Vector3 position, int active)
	{	
		// Types 1 to 5 use gameObjects[10] to [14]. The object is always moved first. With active
		// 1 it is shown, the other four are hidden and chat announces it; with active 0 only it is
		// hidden; any other active value just moves it. Other types do nothing.
		if(type==1)
		{
			optionsNetwork.gameObjects[10].transform.position = position;
			if(active==1)
			{
				optionsNetwork.gameObjects[10].SetActive(true);
				optionsNetwork.gameObjects[11].SetActive(false);
				optionsNetwork.gameObjects[12].SetActive(false);
				optionsNetwork.gameObjects[13].SetActive(false);
				optionsNetwork.gameObjects[14].SetActive(false);
				
				chat.ApplyGlobalChatText(" - Party event created! - ", 2, staticV.colour);
			}
			else if(active==0)
				optionsNetwork.gameObjects[10].SetActive(false);
		}
		else if(type==2)
		{
			optionsNetwork.gameObjects[11].transform.position = position;
			if(active==1)
			{
				optionsNetwork.gameObjects[10].SetActive(false);
				optionsNetwork.gameObjects[11].SetActive(true);
				optionsNetwork.gameObjects[12].SetActive(false);
				optionsNetwork.gameObjects[13].SetActive(false);
				optionsNetwork.gameObjects[14].SetActive(false);
				
				chat.ApplyGlobalChatText(" - Christmas event created! - ", 2, staticV.colour);
			}
			else if(active==0)
				optionsNetwork.gameObjects[11].SetActive(false);
		}
		else if(type==3)
		{
			optionsNetwork.gameObjects[12].transform.position = position;
			if(active==1)
			{
				optionsNetwork.gameObjects[10].SetActive(false);
				optionsNetwork.gameObjects[11].SetActive(false);
				optionsNetwork.gameObjects[12].SetActive(true);
				optionsNetwork.gameObjects[13].SetActive(false);
				optionsNetwork.gameObjects[14].SetActive(false);
				
				chat.ApplyGlobalChatText(" - Halloween event created! - ", 2, staticV.colour);
			}
			else if(active==0)
				optionsNetwork.gameObjects[12].SetActive(false);
		}
		else if(type==4)
		{
			optionsNetwork.gameObjects[13].transform.position = position;
			if(active==1)
			{
				optionsNetwork.gameObjects[10].SetActive(false);
				optionsNetwork.gameObjects[11].SetActive(false);
				optionsNetwork.gameObjects[12].SetActive(false);
				optionsNetwork.gameObjects[13].SetActive(true);
				optionsNetwork.gameObjects[14].SetActive(false);
				
				chat.ApplyGlobalChatText(" - Valentines event created! - ", 2, staticV.colour);
			}
			else if(active==0)
				optionsNetwork.gameObjects[13].SetActive(false);
		}
		else if(type==5)
		{
			optionsNetwork.gameObjects[14].transform.position = position;
			if(active==1)
			{
				optionsNetwork.gameObjects[10].SetActive(false);
				optionsNetwork.gameObjects[11].SetActive(false);
				optionsNetwork.gameObjects[12].SetActive(false);
				optionsNetwork.gameObjects[13].SetActive(false);
				optionsNetwork.gameObjects[14].SetActive(true);
				
				chat.ApplyGlobalChatText(" - Easter event created! - ", 2, staticV.colour);
			}
			else if(active==0)
				optionsNetwork.gameObjects[14].SetActive(false);
		}
	}
	
	public IEnumerator fogUp(float amount)
	{	
		// Raises density by 0.0015 every 0.1 s. From 0.025 to 0.09 that takes 44 steps, about 4.4
		// s.
		while (RenderSettings.fogDensity < amount)
		{
			RenderSettings.fogDensity += 0.0015f;
			yield return new WaitForSeconds(0.1f);
		}
		
		// Clamping to the exact target lets checkGraveyard's exact comparisons against 0.09 match
		// later.
		if (RenderSettings.fogDensity > amount)
			RenderSettings.fogDensity = amount;
		
		// Thick fog halves the camera's view distance from the preset value.
		if (RenderSettings.fogDensity > 0.05f)
			cameraObj.camera.farClipPlane=tempCamDistance/2;
	}
	
	public IEnumerator fogDown(float amount)
	{
		// Restores the full view distance first, then lowers density by 0.0025 every 0.1 s. From
		// 0.09 to 0.025 that is 26 steps, about 2.6 s, and then it clamps to the target.
		cameraObj.camera.farClipPlane=tempCamDistance;
		while (RenderSettings.fogDensity > amount)
		{
			RenderSettings.fogDensity -= 0.0025f;
			yield return new WaitForSeconds(0.1f);
		}
		
		if (RenderSettings.fogDensity < amount)
			RenderSettings.fogDensity = amount;
	}
	
	public void checkCastle()
	{			
		// Each region check tests the player against an axis-aligned box in x and z. It activates
		// both objects inside, and outside turns off the plain object, and the S object only on
		// clients.
		if (player.position.x > 285 && player.position.z > -160 && player.position.z < 40)
		{	
			if (!castleObj.activeSelf)
				castleObj.SetActive(true);
			if (!castleObjS.activeSelf)
				castleObjS.SetActive(true);
		}
		else
		{
			if (castleObj.activeSelf)
				castleObj.SetActive(false);
			
			if (!IsServer && castleObjS.activeSelf)
				castleObjS.SetActive(false);
		}
	}
	
	public void checkGraveyard()
	{		
		if (player.position.z > -175 && player.position.z < 5 && player.position.x < -130 && player.position.x > -320)
		{
			if (!graveyardObj.activeSelf)
				graveyardObj.SetActive(true);
			if (!graveyardObjS.activeSelf)
				graveyardObjS.SetActive(true);
			isGraveyard = true;
			// Fog changes only at exact densities. Base fog 0.025 rises to 0.09. At 0.15, and only
			// while events are allowed, fog falls to 0.09.
			if (RenderSettings.fogDensity == 0.025f)
				StartCoroutine(fogUp(0.09f));
			else if (RenderSettings.fogDensity == 0.15f && optionsNetwork.canEvent)
				StartCoroutine(fogDown(0.09f));
		}
		else
		{
			if (graveyardObj.activeSelf)
				graveyardObj.SetActive(false);
			
			if (!IsServer && graveyardObjS.activeSelf)
				graveyardObjS.SetActive(false);
			
			isGraveyard = false;
			// Leaving the area lowers graveyard fog (exactly 0.09) back to 0.025. Other densities
			// are handled by mapSetup.
			if (RenderSettings.fogDensity == 0.09f)
				StartCoroutine(fogDown(0.025f));
		}
	}
	
	public void checkForest()
	{
		if (player.position.x > -205 && player.position.z < -175 && player.position.x < 65)
		{
			if (!forestObj.activeSelf)
				forestObj.SetActive(true);
			if (!forestObjS.activeSelf)
				forestObjS.SetActive(true);
		}
		else
		{
			if (forestObj.activeSelf)
				forestObj.SetActive(false);
			
			if (!IsServer && forestObjS.activeSelf)
				forestObjS.SetActive(false);
		}
	}
	
	public void checkCityruins()
	{		
		if (player.position.x > 80 && player.position.z < -100 && player.position.z > -310 && player.position.x < 300)
		{
			if (!cityruinsObj.activeSelf)
				cityruinsObj.SetActive(true);
			if (!cityruinsObjS.activeSelf)
				cityruinsObjS.SetActive(true);
		}
		else
		{
			if (cityruinsObj.activeSelf)
				cityruinsObj.SetActive(false);
			
			if (!IsServer && cityruinsObjS.activeSelf)
				cityruinsObjS.SetActive(false);
		}
	}
	
	public void checkShanty()
	{		
		if (player.position.x > 80 && player.position.z < -295 && player.position.x < 310)
		{
			if (!shantyObj.activeSelf)
				shantyObj.SetActive(true);
			if (!shantyObjS.activeSelf)
				shantyObjS.SetActive(true);
		}
		else
		{
			if (shantyObj.activeSelf)
				shantyObj.SetActive(false);
			
			if (!IsServer && shantyObjS.activeSelf)
				shantyObjS.SetActive(false);
		}
	}
	
	public void checkWaterHole()
	{
		if (player.position.x > -130 && player.position.x < 140 && player.position.z > -130 && player.position.z < 130)
		{

			if (!waterholeObj.activeSelf)
				waterholeObj.SetActive(true);
			if (!waterholeObjS.activeSelf)
				waterholeObjS.SetActive(true);
		}
		else
		{
			if (waterholeObj.activeSelf)
				waterholeObj.SetActive(false);
			
			if (!IsServer && waterholeObjS.activeSelf)
				waterholeObjS.SetActive(false);
		}
	}

	public void checkSwamp()
	{	
		if (player.position.x > -350 && player.position.z > -15 && player.position.z < 215 && player.position.x < -150)
		{
			if (!swampObj.activeSelf)
				swampObj.SetActive(true);
			if (!swampObjS.activeSelf)
				swampObjS.SetActive(true);
		}
		else
		{
			if (swampObj.activeSelf)
				swampObj.SetActive(false);
			
			if (!IsServer && swampObjS.activeSelf)
				swampObjS.SetActive(false);
		}
	}
	
	public void checkBeach()
	{		
		if (player.position.x > 320 && player.position.z < -160)
		{
			if (!beachObj.activeSelf)
				beachObj.SetActive(true);
			if (!beachObjS.activeSelf)
				beachObjS.SetActive(true);
		}
		else
		{
			if (beachObj.activeSelf)
				beachObj.SetActive(false);
			
			if (!IsServer && beachObjS.activeSelf)
				beachObjS.SetActive(false);
		}
	}
	
	public void checkCave()
	{		
		if (player.position.x < -210 && player.position.z < -230)
		{
			if (!caveObj.activeSelf)
				caveObj.SetActive(true);
			if (!caveObjS.activeSelf)
				caveObjS.SetActive(true);
		}
		else
		{
			if (caveObj.activeSelf)
				caveObj.SetActive(false);
			
			if (!IsServer && caveObjS.activeSelf)
				caveObjS.SetActive(false);
		}
	}
	
	public void checkVolcano()
	{	
		// The first volcano object is shown only above height 90. The second needs y < 105 with z
		// > 210 and x < -90, so both can be on between 90 and 105.
		if (player.position.y > 90)
		{
			
			if (!volcanoObj.activeSelf)
				volcanoObj.SetActive(true);
		}
		else if (volcanoObj.activeSelf)
			volcanoObj.SetActive(false);
	}
	
	public void checkVolcano2()
	{		
		if (player.position.y < 105 && player.position.z > 210 && player.position.x < -90)
		{
			if (!volcanoObj2.activeSelf)
				volcanoObj2.SetActive(true);
		}
		else if (volcanoObj2.activeSelf)
			volcanoObj2.SetActive(false);
	}
	
	public void checkWater()
	{
		// Above height 60, all water tiles go off and the region checks are skipped, so region
		// objects keep whatever state they had last.
		if (player.position.y > 60)
		{	
			int i =0;
			foreach (GameObject obj in waterArray)
			{
				waterArray[i].SetActive(false);
				i++;
			}
		}
		else
		{
			checkCave();
			checkWaterHole();
			checkSwamp();
			checkBeach();
			checkForest();
			checkCityruins();
			checkShanty();
			checkCastle();
			
			// The four blocks run in order, and later blocks can override earlier ones. Example
			// x=350, z=350: the second block turns on 4 and 3 and turns off the rest, and blocks
			// three and four are skipped. Example x=0, z=0: the third and fourth blocks only turn
			// tiles off, so all eight end off. At exactly x=±300 or z=±300 the strict tests skip
			// the matching blocks.
			if (player.position.x < -300)
			{
				if (player.position.z > 300)
				{
					waterArray[5].SetActive(true);
					waterArray[6].SetActive(true);
					waterArray[7].SetActive(false);
					waterArray[0].SetActive(false);
				}
				else if(player.position.z < -300)
				{
					waterArray[7].SetActive(true);
					waterArray[0].SetActive(true);
					waterArray[5].SetActive(false);
					waterArray[6].SetActive(false);
				}
				
				waterArray[1].SetActive(false);
				waterArray[2].SetActive(false);
				waterArray[3].SetActive(false);
				waterArray[4].SetActive(false);
			}
			
			if (player.position.x > 300)
			{
				if (player.position.z > 300)
				{
					waterArray[4].SetActive(true);
					waterArray[3].SetActive(true);
					waterArray[1].SetActive(false);
					waterArray[2].SetActive(false);
				}
				else if(player.position.z < -300)
				{
					waterArray[1].SetActive(true);
					waterArray[2].SetActive(true);
					waterArray[4].SetActive(false);
					waterArray[3].SetActive(false);
				}
				
				waterArray[5].SetActive(false);
				waterArray[6].SetActive(false);
				waterArray[7].SetActive(false);
				waterArray[0].SetActive(false);
			}
			
			if(player.position.x > -300 && player.position.x < 300)
			{
				if (player.position.z > 300)
				{
					waterArray[4].SetActive(true);
					waterArray[5].SetActive(true);
				}
				else if(player.position.z < -300)
				{
					waterArray[0].SetActive(true);
					waterArray[1].SetActive(true);
				}
				
				waterArray[6].SetActive(false);
				waterArray[7].SetActive(false);
				waterArray[2].SetActive(false);
				waterArray[3].SetActive(false);
			}
			if(player.position.z > -300 && player.position.z < 300)
			{
				if (player.position.x > 300)
				{
					waterArray[2].SetActive(true);
					waterArray[3].SetActive(true);
				}
				else if(player.position.x < -300)
				{
					waterArray[6].SetActive(true);
					waterArray[7].SetActive(true);
				}
				
				waterArray[0].SetActive(false);
				waterArray[1].SetActive(false);
				waterArray[4].SetActive(false);
				waterArray[5].SetActive(false);
			}
		}
	}
	
	public void markerPosition()
	{	
		// Maps world x from -500 to 500 across the map texture's width, offset by its left edge
		// and half the marker width. Example with width 200 and x=0: 100 + inset.x - marker
		// width/2. The y position is computed from z the same way.
		float xPos = (mapHolder.guiTexture.pixelInset.width * (player.position.x + 500) / 1000) + (mapHolder.guiTexture.pixelInset.x - (mapMarker.guiTexture.pixelInset.width / 2));
		Rect inset=mapMarker.guiTexture.pixelInset;
		mapMarker.guiTexture.pixelInset = new Rect(xPos, inset.y, inset.width, inset.height);
		float yPos = (mapHolder.guiTexture.pixelInset.height * (player.position.z + 500) / 1000) + (mapHolder.guiTexture.pixelInset.y - (mapMarker.guiTexture.pixelInset.width / 2));					
		inset=mapMarker.guiTexture.pixelInset;
		mapMarker.guiTexture.pixelInset = new Rect(inset.x, yPos, inset.width, inset.height);
	}
	
	public IEnumerator wait()
	{
		// Clears waited for 0.1 s and then sets it again.
		waited = false;
		yield return new WaitForSeconds(0.1f);
		waited = true;
	}
}
