/*
 * Drives the in-game HUD for networked play, including the options menu, chat, NPC dialogs, map
 * toggle and defeat screen. Start scales the skin's fonts to the screen and applies the saved
 * shadow setting. On each GUI pass, OnGUI picks one screen from livingO, mapController.showingMap,
 * chat.showChat, showNPC and showOptions, and it draws nothing while an ad is showing or
 * staticV.priority is above 2. Opening an overlay sets priority to 2 and closing it sets priority
 * back to 1. All buttons share the buttonWaited flag, which ButtonWait clears for half a second.
 * Timed coroutines run the defeat countdown, respawn, quitting and world events (meteor,
 * lightning, fog), and the events award pp.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OptionsNetwork : MonoBehaviour {

	public GUISkin customSkin;
	/// <summary>
	/// Sizes are laid out for a 480x320 design screen and multiplied by these factors. For example,
	/// a 1920x1080 screen gives widthScale 4 and heightScale 3.375. Most square buttons use
	/// heightScale on both axes so they keep their shape.
	/// </summary>
	float widthScale = Screen.width / 480f;
	float heightScale = Screen.height / 320f;

	/// <summary>
	/// Shared debounce flag for every button and key in OnGUI. It is false for 0.5 s after any
	/// ButtonWait starts.
	/// </summary>
	bool buttonWaited = true;
	public bool showOptions = false;
	public GameObject lightObj;
	public GameObject menuSlide;
	ParentalLockSte parentalLockSte;
	public MapController mapController;
	/// <summary>
	/// Keyboard and gamepad highlight in the options menu: 0 means none, 1 to 5 are the toggle
	/// rows, 6 is home and 7 is restart.
	/// </summary>
	int selected = 0;
	public FollowTransformSte fts;
	string adventureText1 = "";
	string adventureText2 = "";
	string adventureText3 = "";
	/// <summary>
	/// Busy flags for the three adventure text lines, managed by adventuretext.
	/// </summary>
	bool at1 = false;
	bool at2 = false;
	bool at3 = false;
	public bool canEvent = true;
	AdvertManager advertManager;
	public AdvertManager advertManagerN;
	public GUITexture[] guiTextures;

	public Joystick cameraJoystick;
	public Joystick moveJoystick;
	public Joystick actionTouchPad;
	public Joystick attackTouchPad;

	/// <summary>
	/// The code here uses slot 0 as the meteor prefab, 3 as the launcher, 4 as the lightning
	/// prefab, 5 to 9 as audio sources and 10 and 11 as party objects.
	/// </summary>
	public GameObject[] gameObjects;
	/// <summary>
	/// Stage of the defeat screen. At 10 nothing is drawn, each lower value reveals one more
	/// element, and at 6 the buttons appear.
	/// </summary>
	int faintedInt = 10;
	/// <summary>
	/// When false, OnGUI draws the defeat screen in place of the HUD.
	/// </summary>
	public bool livingO = true;
	int randNo;

	public NetworkSpawnPlayer networkSpawnPlayer;
	public NetworkLevelLoad networkLevelLoad;

	public Chat chat;
	public bool showNPC = false;
	public string adventureTextColour = "labelTextSmall";
	public NPCs npcs;

	Vector3 tempPos;

	public int cameraStatus;
	public int rewardResult;
	/// <summary>
	/// Holds the chat colour from when chat opened. On close it is compared with the current colour
	/// to decide whether to broadcast colourSetup.
	/// </summary>
	public string tempColour = "";

	public virtual void Start(){

		// This can be null when the scene has no ParentalLockSte. loadAd, loadAdReward and blood
		// each test it before use.
		parentalLockSte = (ParentalLockSte)FindObjectOfType(typeof(ParentalLockSte));

		// Font sizes for these style indices scale with heightScale; for example, at heightScale 2
		// style 14 becomes 44.
		customSkin.customStyles[14].fontSize = (int)(22*heightScale);
		customSkin.customStyles[20].fontSize = (int)(18*heightScale);
		customSkin.customStyles[41].fontSize = (int)(11*heightScale);
		customSkin.customStyles[27].fontSize = (int)(13*heightScale);
		customSkin.customStyles[21].fontSize = (int)(30*heightScale);
		customSkin.customStyles[19].fontSize = (int)(13*heightScale);
		customSkin.customStyles[0].fontSize = (int)(12*heightScale);
		customSkin.verticalScrollbar.fixedWidth =  35*heightScale;
		customSkin.verticalScrollbarThumb.fixedWidth = 40*heightScale;
		customSkin.verticalScrollbar.overflow.left = (int)(-20*heightScale);
		customSkin.verticalScrollbarThumb.overflow.left = (int)(-11*heightScale);
		customSkin.verticalScrollbarThumb.overflow.right = (int)(2*heightScale);
		customSkin.customStyles[60].fontSize = (int)(13*heightScale);
		customSkin.customStyles[61].fontSize = (int)(13*heightScale);
		customSkin.customStyles[62].fontSize = (int)(13*heightScale);
		customSkin.customStyles[63].fontSize = (int)(13*heightScale);
		customSkin.customStyles[64].fontSize = (int)(13*heightScale);
		customSkin.customStyles[65].fontSize = (int)(13*heightScale);
		customSkin.customStyles[66].fontSize = (int)(13*heightScale);
		customSkin.customStyles[67].fontSize = (int)(13*heightScale);
		customSkin.customStyles[68].fontSize = (int)(13*heightScale);

		// Forms the style name used for adventure text labels, matching the chosen chat colour.
		adventureTextColour = "chatM" + staticV.colour;

		// Priority 1 marks the plain HUD. OnGUI draws only while priority is 2 or lower.
		staticV.priority = 1;
		Time.timeScale = 1;
		if(staticV.shadows == 1)
			lightObj.light.shadows = LightShadows.Hard;
		else lightObj.light.shadows = LightShadows.None;
		// Finds the NetworkLevelLoad instance by its clone name. restart uses it to reload the
		// map.
		networkLevelLoad = (NetworkLevelLoad)GameObject.Find("NetworkLevelLoad(Clone)").GetComponent(typeof(NetworkLevelLoad));
	}

	/// <summary>
	/// In the kids version with adverts locked (plAdverts 0), shows the parental lock prompt
	/// instead of an ad. Otherwise it calls advertManagerN.createInt, but only if advertManagerN is
	/// assigned.
	/// </summary>
	public virtual void loadAd(){

		if(staticV.kidsVersion == true && staticV.plAdverts == 0 && parentalLockSte){

			parentalLockSte.reset();
			parentalLockSte.unlock = "Safe links unlocked";
			parentalLockSte.enabled = true;
			
		}else
		if(advertManagerN)
			advertManagerN.createInt();
	}

	/// <summary>
	/// Same gate as loadAd, but calls createReward when it passes.
	/// </summary>
	public virtual void loadAdReward(){

		if(staticV.kidsVersion == true && staticV.plAdverts == 0 && parentalLockSte){
			
			parentalLockSte.reset();
			parentalLockSte.unlock = "Safe links unlocked";
			parentalLockSte.enabled = true;
			
		}else
		if(advertManagerN)
			advertManagerN.createReward();
	}

	public virtual IEnumerator adventuretext(string text){

		if(!at1){
			at2 = false;
			at1 = true;
			adventureText1 = "";
			yield return new WaitForSeconds(0.2f);
			adventureText1 = text;
			yield return new WaitForSeconds(4.0f);
			adventureText1 = "";
			at1 = false;
		}else
		if(!at2){
			at2 = true;	
			at3 = false;
			adventureText2 = "";
			yield return new WaitForSeconds(0.2f);
			adventureText2 = text;
			yield return new WaitForSeconds(4.0f);
			adventureText2 = "";
			at2 = false;
		}else
		if(!at3){
			at3 = true;	
			at1 = false;
			adventureText3 = "";
			yield return new WaitForSeconds(0.2f);
			adventureText3 = text;
			yield return new WaitForSeconds(4.0f);
			adventureText3 = "";
			at3 = false;
		}

	}

	/// <summary>
	/// On the server, this sets up enemies and sends day/night and fog state to the other peers. If
	/// party object 10 or 11 is active, it also announces that event with the object's position. On
	/// any peer, feathers are reapplied when they are on.
	/// </summary>
	public virtual void playerConnected(){

		if(mapController){
			if(mapController.IsServer){
				mapController.setupEnemies();
				mapController.networkView.RPC("DayNightRPC",RPCMode.Others,mapController.dayNight,mapController.camFog);

				if(gameObjects[10].activeSelf)
					mapController.networkView.RPC("partyEvent",RPCMode.Others,1,gameObjects[10].transform.position,1);
				else
				if(gameObjects[11].activeSelf)
					mapController.networkView.RPC("partyEvent",RPCMode.Others,2,gameObjects[11].transform.position,1);

			}

			if(staticV.feathers == 1){
				mapController.feathersSH(1);
				mapController.feathersSHE(1);
			}
		}
	}

	public virtual IEnumerator ButtonWait(){

		// A second press within 0.5 s is ignored by every button guarded with buttonWaited.
		buttonWaited = false;
		yield return new WaitForSeconds(0.5f);
		buttonWaited = true;

	}

	public virtual void OnGUI(){

		if(!AdSteManager.showingAdSte && staticV.priority <= 2){

			// The skin must be assigned before any control is drawn so the named styles resolve
			// against customSkin.
			GUI.depth = 1;
			GUI.skin = customSkin;
			GUI.depth = 1;
			if(livingO){

				// Settings button branch, shown only when no map, chat or NPC overlay is up.
				// JoystickButton7 also toggles the options menu.
				if(mapController.showingMap == 0 && !chat.showChat && !showNPC){
					if(showOptions){
						if(GUI.Button(new Rect(Screen.width - 40*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "settings2") || Input.GetKeyDown(KeyCode.JoystickButton7))if(buttonWaited){
							StartCoroutine(ButtonWait());
							menuSlide.audio.Play();
							showOptions = false;
							staticV.priority = 1;
						}
					}else
					if(GUI.Button(new Rect(Screen.width - 40*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "settings") || Input.GetKeyDown(KeyCode.JoystickButton7))if(buttonWaited){
						// Opening options hides the map first so the two overlays never show
						// together.
						mapController.showingMap = 0;
						mapController.mapHolder.SetActive(false);
						StartCoroutine(ButtonWait());
						menuSlide.audio.Play();
						showOptions = true;
						staticV.priority = 2;
					}
				}else
				if(chat.showChat){
					// While an overlay is up, the player's speed is capped at 1 on every GUI pass.
					if(mapController.PSN && mapController.PSN.speed >1)mapController.PSN.speed = 1;
					GUI.Box(new Rect (0*widthScale, 0*heightScale, 480*widthScale, 320*heightScale), "", "black");
					// GUI.Window returns the possibly dragged rectangle, which is stored back in
					// window so the position persists.
					window = GUI.Window(1,window,chat.GlobalChatWindow,"");

				}

				// Options screen: a dimmed background, the highlight marker, the toggle rows, home
				// and restart, and the connection list.
				if(showOptions){

					if(mapController.PSN && mapController.PSN.speed >1)mapController.PSN.speed = 1;
					GUI.Box(new Rect (0*widthScale, 0*heightScale, 480*widthScale, 320*heightScale), "", "black");

					// Draws the cloud marker at the position that matches selected.
					if(selected > 0)if(selected == 1)GUI.Box(new Rect(165*widthScale, 10*heightScale, 35*heightScale, 35*heightScale), "", "cloud");
					else if(selected == 2)GUI.Box(new Rect(165*widthScale, 50*heightScale, 35*heightScale, 35*heightScale), "", "cloud");
					else if(selected == 3)GUI.Box(new Rect(165*widthScale, 90*heightScale, 35*heightScale, 35*heightScale), "", "cloud");
					else if(selected == 4)GUI.Box(new Rect(165*widthScale, 130*heightScale, 35*heightScale, 35*heightScale), "", "cloud");
					else if(selected == 5)GUI.Box(new Rect(165*widthScale, 170*heightScale, 35*heightScale, 35*heightScale), "", "cloud");
					else if(selected == 6)GUI.Box(new Rect(Screen.width - 200*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "cloud");
					else if(selected == 7)GUI.Box(new Rect(Screen.width - 120*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "cloud");

					// N and B step the selection with wraparound, and a client never lands on 7.
					// For example, on a client N from 6 goes to 7 and then 1, and B from 1 goes to
					// 0, then 7, then 6.
					if(Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.JoystickButton9) || Input.GetKeyDown(KeyCode.JoystickButton10)){
						if(buttonWaited){
							menuSlide.audio.Play();
							selected++;
							if(selected >7)selected =1;
							if(!mapController.IsServer && selected == 7)selected =1;
							StartCoroutine(ButtonWait());
						}
					}
					else
						if(Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(KeyCode.JoystickButton8) || Input.GetKeyDown(KeyCode.JoystickButton11)){
							if(buttonWaited){
								menuSlide.audio.Play();
								selected--;
								if(selected <1)selected =7;
								if(!mapController.IsServer && selected == 7)selected =6;
								StartCoroutine(ButtonWait());
							}
						}
						else
							if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))if(buttonWaited){
						
						
								StartCoroutine(ButtonWait());
								if(selected == 1)feathers();
								else
									if(selected == 2)shadows();
										else
											if(selected == 3)blood();
												else
													if(selected == 4)invertX();
														else
															if(selected == 5)invertY();
																else
																	if(selected == 6)StartCoroutine(quit());
																	else
																		if(selected == 7)restart();
							}


					if(GUI.Button(new Rect(Screen.width - 200*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "home"))if(buttonWaited)StartCoroutine(quit());
					// Only the server can restart.
					if(mapController.IsServer)if(GUI.Button(new Rect(Screen.width - 120*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "restart"))if(buttonWaited)restart();


					if(mapController.IsServer){
						// Each connection becomes one kick button, with row w drawn at y = (50 +
						// 18w) * heightScale. CloseConnection is called with disconnection
						// notification enabled.
						for (int w = 0; w < Network.connections.Length; w++) {
							if(GUI.Button(new Rect(220*widthScale, (50 +(18*w))*heightScale, 255*widthScale, 16*heightScale), "Player " +Network.connections[w]+" - Ping : "+Network.GetAveragePing(Network.connections[w])+" ms - Click to Kick!","border2")){

								Debug.Log ("kicking: "+Network.connections[w].ipAddress);
								audio.Play();
								Network.CloseConnection(Network.connections[w],true);
							}
						}
					}else{
						for (int w = 0; w < Network.connections.Length; w++) {
							// On a client the connections array holds the link to the server, so
							// this shows that ping. Every row uses the same rectangle.
							GUI.Button(new Rect(220*widthScale, 100*heightScale, 255*widthScale, 20*heightScale), "Your Ping" + " : " + Network.GetAveragePing(Network.connections[w]) + " ms","border2");
						}
						GUI.Button(new Rect(220*widthScale, 140*heightScale, 255*widthScale, 105*heightScale), "Ping: Connection time in milliseconds between you and host, the smaller the number the better.\n\nThe Raptor RPG multiplayer is still being made, consider this an Alpha or Demo version for you lucky Android players! ^_^","border2");
					}

					// Each row has a label, a state icon and an invisible button across the row.
					// Feathers and blood show deny when their value is 1, while shadows and the
					// inverts show deny when their value is 0.
					GUI.Label(new Rect(0*widthScale, 10*heightScale, 160*widthScale, 35*heightScale), "Feathers","labelTextRight");
					if(staticV.feathers == 1)GUI.Box(new Rect(165*widthScale, 10*heightScale, 35*heightScale, 35*heightScale), "","deny");
					else GUI.Box(new Rect(165*widthScale, 10*heightScale, 35*heightScale, 35*heightScale), "","accept");	
					if(GUI.Button(new Rect(0*widthScale, 10*heightScale, 200*widthScale, 35*heightScale), "","empty"))if(buttonWaited)feathers();

					GUI.Label(new Rect(0*widthScale, 50*heightScale, 160*widthScale, 35*heightScale), "Shadows","labelTextRight");
					if(staticV.shadows == 0)GUI.Box(new Rect(165*widthScale, 50*heightScale, 35*heightScale, 35*heightScale), "","deny");
					else GUI.Box(new Rect(165*widthScale, 50*heightScale, 35*heightScale, 35*heightScale), "","accept");	
					if(GUI.Button(new Rect(0*widthScale, 50*heightScale, 200*widthScale, 35*heightScale), "","empty"))if(buttonWaited)shadows();

					GUI.Label(new Rect(0*widthScale, 90*heightScale, 160*widthScale, 35*heightScale), "Blood","labelTextRight");
					if(staticV.blood == 1)GUI.Box(new Rect(165*widthScale, 90*heightScale, 35*heightScale, 35*heightScale), "","deny");
					else GUI.Box(new Rect(165*widthScale, 90*heightScale, 35*heightScale, 35*heightScale), "","accept");	
					if(GUI.Button(new Rect(0*widthScale, 90*heightScale, 200*widthScale, 35*heightScale), "","empty"))if(buttonWaited)blood();

					GUI.Label(new Rect(0*widthScale, 130*heightScale, 160*widthScale, 35*heightScale), "Invert X","labelTextRight");
					if(staticV.invertx == 0)GUI.Box(new Rect(165*widthScale, 130*heightScale, 35*heightScale, 35*heightScale), "","deny");
					else GUI.Box(new Rect(165*widthScale, 130*heightScale, 35*heightScale, 35*heightScale), "","accept");	
					if(GUI.Button(new Rect(0*widthScale, 130*heightScale, 200*widthScale, 35*heightScale), "","empty"))if(buttonWaited)invertX();

					GUI.Label(new Rect(0*widthScale, 170*heightScale, 160*widthScale, 35*heightScale), "Invert Y","labelTextRight");
					if(staticV.inverty == 0)GUI.Box(new Rect(165*widthScale, 170*heightScale, 35*heightScale, 35*heightScale), "","deny");
					else GUI.Box(new Rect(165*widthScale, 170*heightScale, 35*heightScale, 35*heightScale), "","accept");	
					if(GUI.Button(new Rect(0*widthScale, 170*heightScale, 200*widthScale, 35*heightScale), "","empty"))if(buttonWaited)invertY();

					GUI.Label(new Rect(0*widthScale, 217*heightScale, 205*widthScale, 55*heightScale), "Sam Rowe\nstudio.example","labelTextRight");

				}else{

					// Adventure text and NPC dialogs appear only when neither the map nor chat is
					// open.
					if(mapController.showingMap == 0 && !chat.showChat){
						GUI.Label(new Rect(100*widthScale, 40*heightScale, 280*widthScale, 20*heightScale), adventureText1,adventureTextColour);
						GUI.Label(new Rect(100*widthScale, 60*heightScale, 280*widthScale, 20*heightScale), adventureText2,adventureTextColour);
						GUI.Label(new Rect(100*widthScale, 80*heightScale, 280*widthScale, 20*heightScale), adventureText3,adventureTextColour);
						if(showNPC && npcs.npc != ""){
							GUI.Box(new Rect (0*widthScale, 0*heightScale, 480*widthScale, 320*heightScale), "", "black");
							// When npcStatus is at least 1, the NPC's name picks the packs, story
							// or quest GUI. Below 1, the text is shown with accept/deny choices.
							if(npcs.npcStatus >=1){
								if(npcs.npc == "packkeeper")npcs.PacksGUI();
								else
									if(npcs.npc == "legend" || npcs.npc == "tanksewer" || npcs.npc == "news" || npcs.npc == "rewards" || npcs.npc == "catapult" || npcs.npc == "engineer"){
									GUI.Box(new Rect(0*heightScale, 0*heightScale, 140*heightScale, 280*heightScale), "","descOverlay");
									GUI.Label(new Rect(10*heightScale, 10*heightScale, 120*heightScale, 200*heightScale), npcs.npcText,"labelTextCenter");
									npcs.StoryGUI();
								}
								else
									if(npcs.npc == "songwriter" || npcs.npc == "bloodcollector" || npcs.npc == "racer" || npcs.npc == "nutritionist"){
									GUI.Box(new Rect(0*heightScale, 0*heightScale, 140*heightScale, 280*heightScale), "","descOverlay");
									GUI.Label(new Rect(10*heightScale, 10*heightScale, 120*heightScale, 200*heightScale), npcs.npcText,"labelTextCenter");
									npcs.QuestGUI();
								}
							}else{
								GUI.Box(new Rect(0*heightScale, 0*heightScale, 140*heightScale, 280*heightScale), "","descOverlay");
								GUI.Label(new Rect(10*heightScale, 10*heightScale, 120*heightScale, 200*heightScale), npcs.npcText,"labelTextCenter");
								npcs.acceptDenyGUI();
							}
							if(mapController.PSN && mapController.PSN.speed >1)mapController.PSN.speed = 1;
						}
					}

					if(mapController.showingMap == 0 && !showNPC){

						if(!chat.showChat){

							// Opening chat records the current colour, closes options and the map,
							// and raises priority.
							if(GUI.Button(new Rect(Screen.width - 120*heightScale, 0, 40*heightScale, 40*heightScale), "", "chat") || Input.GetKeyDown(KeyCode.JoystickButton8))if(buttonWaited){
								StartCoroutine(ButtonWait());
								tempColour = staticV.colour;
								menuSlide.audio.Play();
								showOptions = false;
								mapController.showingMap = 0;
								mapController.mapHolder.SetActive(false);
								chat.showChat = true;
								staticV.priority = 2;
							}
						}else{
							if(GUI.Button(new Rect(Screen.width - 120*heightScale, 0, 40*heightScale, 40*heightScale), "", "chatXClose") || Input.GetKeyDown(KeyCode.JoystickButton8))if(buttonWaited){
								StartCoroutine(ButtonWait());
								menuSlide.audio.Play();
								chat.showChat = false;
								staticV.priority = 1;
								// A colour changed during chat is sent to the other peers only
								// once, on close.
								if(staticV.colour != tempColour)
									mapController.PSN.networkView.RPC("colourSetup",RPCMode.Others,staticV.colour);
								// When animationEventBonus is 3 at close, the animation is stopped
								// locally, event 25 is sent to the others and the bonus is reset.
								if(mapController.PSN.animationEventBonus == 3){
									mapController.PSN.stopAni();
									mapController.PSN.networkView.RPC("NetworkEvent",RPCMode.Others,25);
									mapController.PSN.animationEventBonus = 0;
								}

							}
							// Calls chat.changeColour. The label below previews the colour, with
							// orange drawn through the white style.
							if(GUI.Button(new Rect(Screen.width - 200*heightScale, 0, 40*heightScale, 40*heightScale), "", "colour") || Input.GetKeyDown(KeyCode.JoystickButton9))if(buttonWaited){
								StartCoroutine(ButtonWait());
								menuSlide.audio.Play();
								chat.changeColour();
							}

							if(staticV.colour == "orange")GUI.Label(new Rect(Screen.width - 200*heightScale, 0, 40*heightScale, 35*heightScale), "123\nABC", "chatLwhite");
							else GUI.Label(new Rect(Screen.width - 200*heightScale, 0, 40*heightScale, 35*heightScale), "123\nABC", "chatL" + staticV.colour);
						}
					}
					// The map can be toggled only when a player exists and no other overlay is
					// open. The M key and JoystickButton6 also toggle it.
					if(mapController.player && !chat.showChat && !showOptions && !showNPC){
						if(mapController.showingMap == 0){
							if(GUI.Button(new Rect(Screen.width - 200*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "map") || Input.GetKeyDown(KeyCode.JoystickButton6) || Input.GetKeyDown(KeyCode.M) ) if(buttonWaited){
								chat.showChat = false;
								showOptions = false;
								mapController.showingMap = 1;
								mapController.mapHolder.SetActive(true);
								staticV.priority = 2;
								StartCoroutine(ButtonWait ());
								menuSlide.audio.Play();
							}
						}else
							if(mapController.showingMap == 1){
							if(GUI.Button(new Rect(Screen.width - 200*heightScale, 0*heightScale, 40*heightScale, 40*heightScale), "", "mapXClose") || Input.GetKeyDown(KeyCode.JoystickButton6) || Input.GetKeyDown(KeyCode.M)) if(buttonWaited){
								mapController.showingMap = 0;
								mapController.mapHolder.SetActive(false);
								staticV.priority = 1;
								menuSlide.audio.Play();
								StartCoroutine(ButtonWait ());
							}
							// While the map is shown, the marker is updated on every GUI pass.
							mapController.markerPosition();
							if(mapController.PSN && mapController.PSN.speed >1)mapController.PSN.speed = 1;
						}
					}

				}


			}else{

				// The thresholds let the defeat screen build up as fainted lowers faintedInt.
				if(faintedInt <=9)GUI.Box(new Rect (0*widthScale, 0*heightScale, 480*widthScale, 320*heightScale), "", "black");

				if(faintedInt <=8)GUI.Label(new Rect (90*widthScale, 20*heightScale, 300*widthScale, 70*heightScale), "Defeated", "fainted");

				if(faintedInt <=7){
					GUI.Box(new Rect (168*widthScale, 133*heightScale, 14*heightScale, 35*heightScale),"","dnaIcon");
					GUI.Label(new Rect (165*widthScale, 125*heightScale, 150*widthScale, 50*heightScale), "DNA Lost: "+randNo, "border");
				}

				if(faintedInt <=6){
					GUI.Box(new Rect (73*widthScale, 218*heightScale, 33*heightScale, 33*heightScale),"","restart");
					if(GUI.Button(new Rect (80*widthScale, 210*heightScale, 150*widthScale, 50*heightScale), "Respawn ?", "border") || Input.GetKeyDown(KeyCode.JoystickButton0))if(buttonWaited){
						// Setting the stage back to 10 blanks the defeat screen before respawn
						// runs.
						faintedInt=10;
						StartCoroutine(respawn());
					}
					GUI.Box(new Rect (243*widthScale, 218*heightScale, 33*heightScale, 33*heightScale),"","home");
					if(GUI.Button(new Rect (250*widthScale, 210*heightScale, 150*widthScale, 50*heightScale), "Quit ?", "border") || Input.GetKeyDown(KeyCode.JoystickButton0))if(buttonWaited)StartCoroutine(quit());
				}
			}

		}

	}

	/// <summary>
	/// Order: get the spawn pose, move the player, restart the player's own respawn, rebuild the
	/// map, then after 1 s announce the respawn locally and to the others.
	/// </summary>
	public virtual IEnumerator respawn(){

		StartCoroutine(ButtonWait());

		staticV.priority = 1;

		networkSpawnPlayer.respawnPlayer();
		mapController.player.transform.position = networkSpawnPlayer.position;
		mapController.player.transform.rotation = networkSpawnPlayer.rotation;
		StartCoroutine(mapController.PSN.respawn());
		mapController.mapSetup();
		yield return new WaitForSeconds(1);
		mapController.networkAT(staticV.name+" respawned.");
		mapController.networkView.RPC ("networkAT",RPCMode.Others,staticV.name+" respawned.");
	}

	public virtual IEnumerator quit(){

		StartCoroutine(ButtonWait());

		// Raises low stats before saving. Hunger under 33 becomes 33, hunger from 33 up to 75
		// becomes 74, and health under 10 becomes 10. For example, hunger 50 is saved as 74, while
		// 80 is left unchanged.
		if(staticV.hungerAmount < 33)
			staticV.hungerAmount = 33;
		else
			if(staticV.hungerAmount < 75)
				staticV.hungerAmount = 74;
		if(staticV.healthAmount < 10)
			staticV.healthAmount = 10;
		save();
		MasterServer.UnregisterHost();
		// Disconnects with a 500 ms timeout. The 2 s wait that follows lets it finish before the
		// scene changes.
		Network.Disconnect(500);
		yield return new WaitForSeconds(2);

		// gameProgress 7 through 11 returns to Hub, and any other value returns to Hub2.
		if(staticV.gameProgress >= 7 && staticV.gameProgress <= 11)
			Application.LoadLevel("Hub");
		else
			Application.LoadLevel("Hub2");

	}

	public virtual void save(){

		PlayerPrefs.SetFloat("HEALTH",staticV.healthAmount);
		PlayerPrefs.SetFloat("HUNGER",staticV.hungerAmount);
		PlayerPrefs.SetInt("SCOREDNA",staticV.dna);
		PlayerPrefs.SetString("PACK",staticV.pack);
		PlayerPrefs.SetInt("PP",staticV.pp);
		PlayerPrefs.SetInt("SPECIAL",staticV.special);
		// Flushes the values above to disk immediately.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Re-registers this host on the master server, under a developer label when isDev is set. It
	/// then reloads the map if networkLevelLoad was found.
	/// </summary>
	public virtual void restart(){

		StartCoroutine(ButtonWait());
		if(staticV.isDev)
			MasterServer.RegisterHost(staticV.gameName, "developer", " ");
		else
			MasterServer.RegisterHost(staticV.gameName, staticV.name, staticV.connection);
		if(networkLevelLoad)
			networkLevelLoad.LoadMap();

	}

	/// <summary>
	/// Toggles feathers between 0 and 1, applies the change through both mapController calls and
	/// stores it. Each toggle below plays its sound and starts the debounce.
	/// </summary>
	public virtual void feathers(){

		audio.Play();

		if(staticV.feathers == 1){
			staticV.feathers = 0;
			mapController.feathersSH(0);
			mapController.feathersSHE(0);
		}
		else{
			staticV.feathers = 1;
			mapController.feathersSH(1);
			mapController.feathersSHE(1);
		}
		PlayerPrefs.SetInt("FEATHERS",staticV.feathers);

		StartCoroutine(ButtonWait());

	}

	public virtual void shadows(){

		audio.Play();

		if(staticV.shadows == 1){
			staticV.shadows = 0;
			lightObj.light.shadows = LightShadows.None;
		}else{
			staticV.shadows = 1;
			lightObj.light.shadows = LightShadows.Hard;
		}

		PlayerPrefs.SetInt("SHADOWS",staticV.shadows);

		StartCoroutine(ButtonWait());
	}

	public virtual void blood(){

		audio.Play();

		// Blood uses the values 1 and 2. Turning it off always works. Turning it on in a kids
		// version with plBlood set opens the parental prompt and leaves the value unchanged,
		// although the value is still saved.
		if(staticV.blood == 2){
			staticV.blood = 1;
		}
		else
			if(staticV.kidsVersion == true && staticV.plBlood == true && parentalLockSte){
			
				parentalLockSte.reset();
				parentalLockSte.unlock = "Blood effects";
				parentalLockSte.enabled = true;
			
			}else{

				staticV.blood = 2;
	
			}

		PlayerPrefs.SetInt("BLOOD",staticV.blood);

		StartCoroutine(ButtonWait());

	}


	public virtual void invertX(){
		
		audio.Play();
		
		// Any value other than 1 becomes 1.
		if(staticV.invertx == 1)
			staticV.invertx = 0;
		else
			staticV.invertx = 1;
		
		PlayerPrefs.SetInt("INVERTX",staticV.invertx);
		StartCoroutine(ButtonWait());
	}

	public virtual void invertY(){
		
		audio.Play();
		
		if(staticV.inverty == 1)
			staticV.inverty = 0;
		else
			staticV.inverty = 1;
		
		PlayerPrefs.SetInt("INVERTY",staticV.inverty);
		StartCoroutine(ButtonWait());
	}

	/// <summary>
	/// Advances the defeat stage every 1.5 s. The DNA loss is drawn from [0, dna/10), since the
	/// integer upper bound is exclusive. For example, dna 95 loses 0 to 8, and dna under 10 loses
	/// 0. The clamp keeps the loss from going negative.
	/// </summary>
	public virtual IEnumerator fainted(){

		faintedInt =9;
		yield return new WaitForSeconds(1.5f);	
		faintedInt =8;
		randNo = Random.Range(0,staticV.dna/10);
		if(randNo < 0)
			randNo = 0;
		staticV.dna-=randNo;
		yield return new WaitForSeconds(1.5f);	
		faintedInt=7;
		// The ad request is made as the DNA line appears.
		loadAd();
		yield return new WaitForSeconds(1.5f);	
		faintedInt=6;
	}

	/// <summary>
	/// Status 1 gives a close camera at y 1.75, z -0.75, following the player's first collider. Any
	/// other status gives a far camera at y 4.3, z -9.2, following the player transform.
	/// </summary>
	public virtual void switchCam(int status){

		if(status == 1){

			cameraStatus = 1;

			Vector3 tempVector3A = mapController.cameraObj.transform.localPosition;
			tempVector3A.y = 1.75f;
			mapController.cameraObj.transform.localPosition = tempVector3A;

			Vector3 tempVector3B = mapController.cameraObj.transform.localPosition;
			tempVector3B.z = -0.75f;
			mapController.cameraObj.transform.localPosition = tempVector3B;

			fts.targetTransform = mapController.PSN.colliders[0].transform;

		}else{

			cameraStatus = 0;

			Vector3 tempVector3A = mapController.cameraObj.transform.localPosition;
			tempVector3A.y = 4.3f;
			mapController.cameraObj.transform.localPosition = tempVector3A;
			
			Vector3 tempVector3B = mapController.cameraObj.transform.localPosition;
			tempVector3B.z = -9.2f;
			mapController.cameraObj.transform.localPosition = tempVector3B;

			fts.targetTransform = mapController.player.transform;
		}

	}

	public virtual IEnumerator @event(string @event){
		// canEvent stays false for the whole sequence. An unrecognised name falls straight through
		// and sets it back to true.
		canEvent = false;
		// Fires four meteors from the launcher, re-aiming before each one. If the player is still
		// living 8 s after the last meteor, they gain 1 pp.
		if(@event == "meteor"){
			yield return new WaitForSeconds (Random.Range(1.0f,10.0f));
			setLauncher("m");
			gameObjects[3].audio.Play();
			Instantiate(gameObjects[0], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(3.0f,4.0f));
			setLauncher("m");
			Instantiate(gameObjects[0], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(4.0f,5.0f));
			setLauncher("m");
			Instantiate(gameObjects[0], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(4.0f,5.0f));
			setLauncher("m");
			Instantiate(gameObjects[0], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (8.0f);
			if(mapController.PSN.living){
				mapController.networkAT("Survived meteor strike, + 1 pp.");
				staticV.pp ++;
			}
		}else
		if(@event == "lightning"){
			yield return new WaitForSeconds (Random.Range(1.0f,10.0f));
			setLauncher("l");
			gameObjects[5].audio.Play();
			Instantiate(gameObjects[4], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(2.0f,6.0f));
			setLauncher("l");
			gameObjects[6].audio.Play();
			Instantiate(gameObjects[4], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(1.5f,6.0f));
			setLauncher("l");
			gameObjects[7].audio.Play();
			Instantiate(gameObjects[4], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(1.5f,6.0f));
			setLauncher("l");
			gameObjects[5].audio.Play();
			Instantiate(gameObjects[4], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (Random.Range(2.0f,6.0f));
			setLauncher("l");
			gameObjects[8].audio.Play();
			Instantiate(gameObjects[4], gameObjects[3].transform.position, gameObjects[3].transform.rotation);
			yield return new WaitForSeconds (5.0f);
			if(mapController.PSN.living){
				mapController.networkAT("Survived lightning strike, + 1 pp.");
				staticV.pp ++;
			}
		}
		else
		if(@event == "fog"){
			yield return new WaitForSeconds (Random.Range(1.0f,10.0f));
			// In the graveyard, fog rises only if the density is exactly 0.09. When the event
			// ends, fog falls to 0.025, or back to 0.09 in the graveyard.
			if(!mapController.isGraveyard || RenderSettings.fogDensity == 0.09f)
				StartCoroutine(mapController.fogUp(0.15f));
			gameObjects[9].audio.volume =0.3f;
			gameObjects[9].audio.Play();
			yield return new WaitForSeconds (Random.Range(15.0f,61.0f));
			if(!mapController.isGraveyard)
				StartCoroutine(mapController.fogDown(0.025f));
			else
				StartCoroutine(mapController.fogDown(0.09f));
			// Fades the fog sound from 0.3 in four 0.05 steps to 0.1 and then stops it.
			gameObjects[9].audio.volume = gameObjects[9].audio.volume-0.05f;
			yield return new WaitForSeconds (1.5f);
			gameObjects[9].audio.volume = gameObjects[9].audio.volume-0.05f;
			yield return new WaitForSeconds (1.5f);
			gameObjects[9].audio.volume = gameObjects[9].audio.volume-0.05f;
			yield return new WaitForSeconds (1.5f);
			gameObjects[9].audio.volume = gameObjects[9].audio.volume-0.05f;
			yield return new WaitForSeconds (1.5f);
			gameObjects[9].audio.Stop();
			if(mapController.PSN.living){
				mapController.networkAT("Survived thick fog, + 1 pp.");
				staticV.pp ++;
			}
		}
		canEvent = true;
	}

	/// <summary>
	/// "m" places the launcher 50 units out on x and z and 15 units up, aimed at a random point
	/// within ±5 of the player on each axis. "l" places it 7 units above the player, aimed within
	/// ±3.5 on x and z at player height.
	/// </summary>
	public virtual void setLauncher(string status){

		if(status == "m"){

			gameObjects[3].transform.position = new Vector3(mapController.player.transform.position.x+50, mapController.player.transform.position.y+15, mapController.player.transform.position.z+50);

			tempPos = new Vector3(Random.Range(mapController.player.position.x-5, mapController.player.position.x+5),Random.Range (mapController.player.position.y-5, mapController.player.position.y+5), Random.Range(mapController.player.position.z-5, mapController.player.position.z+5));
			gameObjects[3].transform.LookAt(tempPos); 
		}
		else
			if(status == "l"){

			gameObjects[3].transform.position = new Vector3(mapController.player.transform.position.x+0, mapController.player.transform.position.y+7, mapController.player.transform.position.z+0);
				
			tempPos = new Vector3(Random.Range(mapController.player.position.x-3.5f, mapController.player.position.x+3.5f),Random.Range (mapController.player.position.y-0, mapController.player.position.y+0), Random.Range(mapController.player.position.z-3.5f, mapController.player.position.z+3.5f));
				
			gameObjects[3].transform.LookAt(tempPos); 
		}
	}



	/// <summary>
	/// Chat window rectangle, computed with the same scale formulas as the fields. For example, a
	/// 1080-high screen gives y 135 and height 810.
	/// </summary>
	private Rect window = new Rect (0, 40*(Screen.height / 320f), 480*(Screen.width / 480f), 240*(Screen.height / 320f));
}
