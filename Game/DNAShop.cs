/*
 * Runs the DNA shop screen, where the player browses 36 numbered items and spends DNA to buy and
 * equip them. OnGUI draws everything each GUI event and reacts to touch buttons or joystick
 * buttons. A help panel shows first until the player dismisses it; after that the player browses
 * items. The arrow buttons move the `item` index, and setItem then loads that item's description,
 * cost and preview. Buying and equipping write to the static fields on staticV, which are
 * persisted through PlayerPrefs by saveA, save and save2. The hub button saves and loads the "Hub"
 * scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DNAShop : MonoBehaviour {

	/// <summary>
	/// Scale factors against a 480x320 reference layout, so a 960x640 screen gives 2.0 for both.
	/// They are computed once, in the field initialisers. Nearly every rect below multiplies by
	/// heightScale only, including x positions, so the layout keeps its proportions from the screen
	/// height. widthScale is used only by the full-screen help button.
	/// </summary>
	private float widthScale = (Screen.width/480f); 
	private float heightScale = (Screen.height/320f);
	
	/// <summary>
	/// Start resizes custom styles 0 and 8, so this skin must have at least nine custom styles.
	/// </summary>
	public GUISkin customSkin;
	
	/// <summary>
	/// info and cost are filled in by setItem for the current `item`. The description panel
	/// displays them, the buy button is gated on cost, and accept subtracts cost.
	/// </summary>
	private string info = "";
	private int cost = 0;
	
	/// <summary>
	/// True between pressing buy and pressing accept or deny. Any arrow press clears it, so an
	/// accepted purchase always uses the cost of the item still on screen.
	/// </summary>
	private bool showConfirm = false;
	/// <summary>
	/// One-based index of the browsed item, kept between 1 and itemMax by the arrow wrap-around.
	/// Items 1 to 9 are hub objects, 10 to 18 heads, 19 to 27 skins and 28 to 36 pets.
	/// </summary>
	private int item = 1;
	private int itemMax = 36;
	 
	/// <summary>
	/// Preview objects. setItem activates index `item` for items 1 to 18 and index `item-9` (19 to
	/// 27) for pets. Index 0 is only ever deactivated, so the array needs at least 28 entries.
	/// </summary>
	public GameObject[] itemObjects;
	/// <summary>
	/// Skin materials, indexed by `item-18`, so items 19 to 27 read indices 1 to 9 and the array
	/// needs at least 10 entries.
	/// </summary>
	public Material[] itemMaterials;
	
	public GameObject portalSound;
	
	public GameObject buttonSound;
	
	/// <summary>
	/// raptorBody is shown only while a skin (19 to 27) is browsed. raptorMesh receives that skin's
	/// material as a preview.
	/// </summary>
	public GameObject raptorBody;
	public GameObject raptorMesh;
	
	/// <summary>
	/// While true, OnGUI draws only the help overlay and its dismiss button.
	/// </summary>
	private bool showHelp;
	public GameObject itemOBJs;
	public GameObject HelpPanel;
	
	/// <summary>
	/// Debounce flag cleared and later restored by ButtonWait. Every action checks it before doing
	/// anything.
	/// </summary>
	private bool buttonWaited = true;
	
	/// <summary>
	/// Feather objects toggled together by setupFeathers. If none are assigned in the inspector,
	/// Start collects them by tag.
	/// </summary>
	public GameObject[] featherArray;
	public Material featherMaterial;
	
	public virtual void  Start (){
		// With the 320-pixel reference, a 640-pixel-high screen gives a font size of 30.
		customSkin.customStyles[0].fontSize = (int)(15*heightScale);
		customSkin.customStyles[8].fontSize = (int)(15*heightScale);
		
		// When progress is above 3 the help is skipped and the first item is previewed at once.
		// Otherwise the help panel opens, and setItem runs only when the player dismisses it.
		if(staticV.gameProgress > 3f){
			setItem();
		}else{
			showHelp = true;
			HelpPanel.SetActive(true);
		}
		
		// Fallback lookup, used only when the inspector array is null or empty.
		if(featherArray == null || featherArray.Length == 0)
			featherArray = GameObject.FindGameObjectsWithTag("Feathers");
		
		// staticV.feathers == 1 means feathers are hidden. Start only hides them and never
		// re-activates, so they keep their scene state otherwise.
		if(staticV.feathers == 1)
			foreach (GameObject feather in featherArray)
				feather.SetActive(false);
	}
	
	/// <summary>
	/// Applies the current feathers flag: 0 shows every feather object and any other value hides
	/// them.
	/// </summary>
	public virtual void  setupFeathers (){
		if(staticV.feathers == 0)
			foreach (GameObject feather in featherArray)
				feather.SetActive(true);
		else
			foreach (GameObject feather in featherArray)
				feather.SetActive(false);
	}
	
	/// <summary>
	/// Tints the feather material for skin items 19 to 27. For any other item it resets to the
	/// default tint only when no skin is equipped (skin 0); otherwise it leaves the last tint in
	/// place. Because featherMaterial is a shared Material, every renderer using it changes. It
	/// runs only after arrow presses, not from Start.
	/// </summary>
	public virtual void setupFeatherColours (){
		if(item == 19)
			featherMaterial.SetColor("_TintColor", new Color32(124, 96, 56, 128));
		else if (item == 20)
			featherMaterial.SetColor("_TintColor", new Color32(246, 174, 251, 128));
		else if (item == 21)
			featherMaterial.SetColor("_TintColor", new Color32(33, 51, 45, 128));
		else if (item == 22)
			featherMaterial.SetColor("_TintColor", new Color32(71, 13, 0, 128));
		else if (item == 23)
			featherMaterial.SetColor("_TintColor", new Color32(100, 100, 100, 128));
		else if (item == 24)
			featherMaterial.SetColor("_TintColor", new Color32(28, 43, 86, 128));
		else if (item == 25)
			featherMaterial.SetColor("_TintColor", new Color32(20, 75, 39, 128));
		else if (item == 26)
			featherMaterial.SetColor("_TintColor", new Color32(34, 28, 26, 128));
		else if (item == 27)
			featherMaterial.SetColor("_TintColor", new Color32(0, 0, 0, 128));
		else if (staticV.skin == 0)
			featherMaterial.SetColor("_TintColor", new Color32(34, 28, 26, 128));
	}
	
	
	/// <summary>
	/// OnGUI can run several times in one frame, and Input.GetKeyDown stays true for that whole
	/// frame. JoystickButton0 drives the help-dismiss, buy, accept and equip buttons. Without this
	/// 0.1-second lockout, one press that sets showConfirm through buy could also hit accept on the
	/// next OnGUI pass in the same frame.
	/// </summary>
	public virtual IEnumerator ButtonWait (){
		buttonWaited = false;
		yield return new WaitForSeconds(0.1f);
		buttonWaited = true;
	}
	
	public virtual void  OnGUI (){
		GUI.skin = customSkin;
		// The help overlay and the shop are exclusive. Only one branch draws per GUI event.
		if(showHelp){
			// Style "black" covers the whole screen, so a tap anywhere (or JoystickButton0)
			// dismisses the help.
			if ((GUI.Button(new Rect(0*widthScale,0*heightScale,480*widthScale,320*heightScale),"","black"))||(Input.GetKeyDown(KeyCode.JoystickButton0))){
				if(buttonWaited){
					audio.Play();
					HelpPanel.SetActive(false);
					itemOBJs.SetActive(true);
					showHelp = false;
					// setItem is needed here because Start skipped it when progress was 3 or less,
					// which leaves the preview empty until this point.
					setItem();
					StartCoroutine(ButtonWait());
				}
			}
		
			GUI.Box(new Rect(0*heightScale,0*heightScale,140*heightScale,280*heightScale),"","descOverlay");
		
			GUI.Label(new Rect(13*heightScale, 12*heightScale, 118*heightScale, 90*heightScale), "- DNA Shop -\nCollect DNA to purchase items for your Raptor and the Hub.\n\nEquipping a skin, hat or pet will disable previous one, you can always enable it without having to buy again.\nDisabling a pushable Hub item resets its saved position.","labelText");
		}else{
			// The x position is measured back from Screen.width, so the hub button stays anchored
			// to the right edge at any aspect ratio. No ButtonWait is started because the scene is
			// replaced right after.
			if ((GUI.Button(new Rect(Screen.width-50*heightScale,0*heightScale,50*heightScale,50*heightScale),"","hub")) || (Input.GetKeyDown(KeyCode.JoystickButton7))){
				if(buttonWaited){
					Instantiate(portalSound);
					// Progress moves up to 3 only when it is 2 or less and item 1 is both owned
					// and active.
					if(staticV.gameProgress <= 2f && staticV.item1 == 1 && staticV.item1A == 1){
						staticV.gameProgress = 3f;
					}
					// Progress is written directly, then the three save methods flush the rest
					// before the scene switch. Changes to staticV made here would be lost from
					// disk if the saves were skipped.
					PlayerPrefs.SetFloat("GAMEPROGRESS", staticV.gameProgress );
					saveA();
					save();
					save2();
					Debug.Log("Progress: "+staticV.gameProgress);
					Application.LoadLevel("Hub");
				}
			}
	
			// Switches back to help mode by hiding the item previews and showing the panel. Coming
			// back out runs setItem again through the dismiss button.
			if ((GUI.Button(new Rect(Screen.width-50*heightScale,55*heightScale,50*heightScale,50*heightScale),"","help"))||(Input.GetKeyDown(KeyCode.JoystickButton3))){
				if(buttonWaited){
					audio.Play();
					HelpPanel.SetActive(true);
					itemOBJs.SetActive(false);
					showHelp = true;
					StartCoroutine(ButtonWait());
				}
			}
		
			// The whole description panel and its controls, including the arrows, are hidden while
			// AdSteManager.showingAdSte is true. Only the hub and help buttons stay usable then.
			if(!AdSteManager.showingAdSte){
				GUI.Box(new Rect(0*heightScale,0*heightScale,140*heightScale,280*heightScale),"","descOverlay");
		
				GUI.Box(new Rect(13*heightScale,13*heightScale,13*heightScale,34*heightScale),"","dnaIcon");
		
				// Shows the current staticV.dna, which drops immediately when accept subtracts the
				// cost.
				GUI.Box(new Rect(32*heightScale,18*heightScale,95*heightScale,30*heightScale),""+staticV.dna+" DNA\nRemaining ","labelText");
		
				GUI.Label(new Rect(15*heightScale, 65*heightScale, 110*heightScale, 90*heightScale), "Info:\n"+info,"labelText");
				GUI.Label(new Rect(15*heightScale, 165*heightScale, 110*heightScale, 30*heightScale), "Costs:\n"+cost+" DNA","labelText");
				// True when the browsed item is not owned (its staticV flag is not 1) and no
				// confirmation is pending. Owned items and pending confirmations fall to the else
				// branch.
				if(!showConfirm && ((item == 1 && staticV.item1 != 1) || (item == 2 && staticV.item2 != 1) || (item == 3 && staticV.item3 != 1) || (item == 4 && staticV.item4 != 1) || (item == 5 && staticV.item5 != 1) || (item == 6 && staticV.item6 != 1) || (item == 7 && staticV.item7 != 1) || (item == 8 && staticV.item8 != 1) || (item == 9 && staticV.item9 != 1) || (item == 10 && staticV.item10 != 1) || (item == 11 && staticV.item11 != 1) || (item == 12 && staticV.item12 != 1) || (item == 13 && staticV.item13 != 1) || (item == 14 && staticV.item14 != 1) || (item == 15 && staticV.item15 != 1) || (item == 16 && staticV.item16 != 1) || (item == 17 && staticV.item17 != 1) || (item == 18 && staticV.item18 != 1) || (item == 19 && staticV.item19 != 1) || (item == 20 && staticV.item20 != 1) || (item == 21 && staticV.item21 != 1) || (item == 22 && staticV.item22 != 1) || (item == 23 && staticV.item23 != 1) || (item == 24 && staticV.item24 != 1) || (item == 25 && staticV.item25 != 1) || (item == 26 && staticV.item26 != 1) || (item == 27 && staticV.item27 != 1) || (item == 28 && staticV.item28 != 1) || (item == 29 && staticV.item29 != 1) || (item == 30 && staticV.item30 != 1) || (item == 31 && staticV.item31 != 1) || (item == 32 && staticV.item32 != 1) || (item == 33 && staticV.item33 != 1) || (item == 34 && staticV.item34 != 1) || (item == 35 && staticV.item35 != 1) || (item == 36 && staticV.item36 != 1))){
						// When DNA is below the cost, no buy button is drawn at all. For example,
						// with 30 DNA, item 2 (cost 40) shows only its info and cost.
						if(staticV.dna >= cost)
							if ((GUI.Button(new Rect(38*heightScale,205*heightScale,55*heightScale,50*heightScale),"","buy")) || (Input.GetKeyDown(KeyCode.JoystickButton0))){
								if(buttonWaited){
									buttonSound.audio.Play();
									showConfirm = true;
									StartCoroutine(ButtonWait());
								}
							}
					}else{
						// Reached either with a pending confirmation or for an owned item. The
						// owned case is handled by the inner else below.
						if(showConfirm){
							if ((GUI.Button(new Rect(15*heightScale,210*heightScale,50*heightScale,50*heightScale),"","accept")) || (Input.GetKeyDown(KeyCode.JoystickButton0))){
								if(buttonWaited){
									buttonSound.audio.Play();
									// Hub items 1 to 9 get both the owned flag and the active
									// flag, so a purchase is also placed in the hub straight away.
									if(item == 1){
										staticV.item1 = 1;
										staticV.item1A = 1;
									}else if(item == 2){
										staticV.item2 = 1;
										staticV.item2A = 1;
									}else if(item == 3){
										staticV.item3 = 1;
										staticV.item3A = 1;
									}else if(item == 4){
										staticV.item4 = 1;
										staticV.item4A = 1;
									}else if(item == 5){
										staticV.item5 = 1;
										staticV.item5A = 1;
									}else if(item == 6){
										staticV.item6 = 1;
										staticV.item6A = 1;
									}else if(item == 7){
										staticV.item7 = 1;
										staticV.item7A = 1;
									}else if(item == 8){
										staticV.item8 = 1;
										staticV.item8A = 1;
									}else if(item == 9){
										staticV.item9 = 1;
										staticV.item9A = 1;
									}else if(item >= 10 && item <= 18){
										staticV.head = item-9;
										if(item == 10) staticV.item10 = 1;
										else if(item == 11) staticV.item11 = 1;
										else if(item == 12) staticV.item12 = 1;
										else if(item == 13) staticV.item13 = 1;
										else if(item == 14) staticV.item14 = 1;
										else if(item == 15) staticV.item15 = 1;
										else if(item == 16) staticV.item16 = 1;
										else if(item == 17) staticV.item17 = 1;
										else if(item == 18) staticV.item18 = 1;
									}else if(item >= 19 && item <= 27){
										// Skins work the same way with offset 18: item 23 gives
										// skin 5.
										staticV.skin = item-18;
										if(item == 19) staticV.item19 = 1;
										else if(item == 20) staticV.item20 = 1;
										else if(item == 21) staticV.item21 = 1;
										else if(item == 22) staticV.item22 = 1;
										else if(item == 23) staticV.item23 = 1;
										else if(item == 24) staticV.item24 = 1;
										else if(item == 25) staticV.item25 = 1;
										else if(item == 26) staticV.item26 = 1;
										else if(item == 27) staticV.item27 = 1;
									}else if(item >= 28 && item <= 36){
										// Pets use offset 27: item 30 gives pet 3.
										staticV.pet = item-27;
										if(item == 28) staticV.item28 = 1;
										else if(item == 29) staticV.item29 = 1;
										else if(item == 30) staticV.item30 = 1;
										else if(item == 31) staticV.item31 = 1;
										else if(item == 32) staticV.item32 = 1;
										else if(item == 33) staticV.item33 = 1;
										else if(item == 34) staticV.item34 = 1;
										else if(item == 35) staticV.item35 = 1;
										else if(item == 36) staticV.item36 = 1;
									}
									
									// For example, 120 DNA spent on item 3 (cost 100) leaves 20.
									// The affordability check applied only before the
									// confirmation.
									staticV.dna = staticV.dna-cost;
									showConfirm = false;
									
									// Only an exact progress value of 4 is moved up to 5. Any
									// other value is untouched.
									if(staticV.gameProgress == 4f){
										staticV.gameProgress = 5f;
									}
									Debug.Log("Progress: "+staticV.gameProgress);
									
									// From progress 16 on, while an egg is held with some
									// progress, each purchase adds 10, capped at eggProgressMax.
									// With a maximum of 100 and progress 95, the sum of 105 is
									// clipped to 100.
									if(staticV.gameProgress >= 16f && staticV.eggProgress > 0 && staticV.holdingEgg == 1){
										staticV.eggProgress += 10;
										if(staticV.eggProgress > staticV.eggProgressMax){
											staticV.eggProgress = staticV.eggProgressMax;
										}
									}
									
									
									// All three saves run after every purchase so ownership, equip
									// state and DNA reach disk together.
									saveA();
									save();
									save2();
									StartCoroutine(ButtonWait());
								}
							}

							// Deny only cancels the confirmation. No DNA or flag changes.
							if ((GUI.Button(new Rect(75*heightScale,210*heightScale,50*heightScale,50*heightScale),"","deny"))||(Input.GetKeyDown(KeyCode.JoystickButton1))){
								if(buttonWaited){
									buttonSound.audio.Play();
									showConfirm = false;
									StartCoroutine(ButtonWait());
								}
							}
						}else{
							// For an owned item this button toggles whether it is active or
							// equipped. Each `if`/`else if` pair tests `item` first, so only the
							// pair for the browsed item can act.
							if ((GUI.Button(new Rect(20*heightScale,210*heightScale,105*heightScale,55*heightScale),"","empty"))||(Input.GetKeyDown(KeyCode.JoystickButton0))){
								if(buttonWaited){
									buttonSound.audio.Play();
									// Deactivating a hub item also zeroes its stored X, Z and Y
									// rotation. Re-enabling it therefore starts from those zeroed
									// values.
									if(item >= 1 && item <= 9){
										if(item == 1 && staticV.item1A != 1) staticV.item1A = 1;
										else if(item == 1 && staticV.item1A == 1){
											staticV.item1A = 0;
											staticV.fruitOBJPX = 0;
											staticV.fruitOBJPZ = 0;
											staticV.fruitOBJRY = 0;
										}
										
										if(item == 2 && staticV.item2A != 1) staticV.item2A = 1;
										else if(item == 2 && staticV.item2A == 1){
											staticV.item2A = 0;
											staticV.chairOBJPX = 0;
											staticV.chairOBJPZ = 0;
											staticV.chairOBJRY = 0;
										}
										
										if(item == 3 && staticV.item3A != 1) staticV.item3A = 1;
										else if(item == 3 && staticV.item3A == 1){
											staticV.item3A = 0;
											staticV.lampOBJPX = 0;
											staticV.lampOBJPZ = 0;
											staticV.lampOBJRY = 0;
										}
										
										if(item == 4 && staticV.item4A != 1) staticV.item4A = 1;
										else if(item == 4 && staticV.item4A == 1){
											staticV.item4A = 0;
											staticV.tableOBJPX = 0;
											staticV.tableOBJPZ = 0;
											staticV.tableOBJRY = 0;
										}
										
										if(item == 5 && staticV.item5A != 1) staticV.item5A = 1;
										else if(item == 5 && staticV.item5A == 1){
											staticV.item5A = 0;
											staticV.vendingOBJPX = 0;
											staticV.vendingOBJPZ = 0;
											staticV.vendingOBJRY = 0;
										}
										
										if(item == 6 && staticV.item6A != 1) staticV.item6A = 1;
										else if(item == 6 && staticV.item6A == 1){
											staticV.item6A = 0;
											staticV.meatOBJPX = 0;
											staticV.meatOBJPZ = 0;
											staticV.meatOBJRY = 0;
										}
										
										if(item == 7 && staticV.item7A != 1) staticV.item7A = 1;
										else if(item == 7 && staticV.item7A == 1){
											staticV.item7A = 0;
											staticV.campfireOBJPX = 0;
											staticV.campfireOBJPZ = 0;
											staticV.campfireOBJRY = 0;
										}
										if(item == 8 && staticV.item8A != 1) staticV.item8A = 1;
										else if(item == 8 && staticV.item8A == 1){
											staticV.item8A = 0;
											staticV.pokeballOBJPX = 0;
											staticV.pokeballOBJPZ = 0;
											staticV.pokeballOBJRY = 0;
										}
										if(item == 9 && staticV.item9A != 1) staticV.item9A = 1;
										else if(item == 9 && staticV.item9A == 1){
											staticV.item9A = 0;
											staticV.pineappleOBJPX = 0;
											staticV.pineappleOBJPZ = 0;
											staticV.pineappleOBJRY = 0;
										}
									}
									
									// Pressing on the equipped head clears it to 0. Pressing on
									// another head switches to it: with head 3 equipped, item 10
									// sets head 1.
									if(item >= 10 && item <= 18){
										if(item == 10 && staticV.head != 1) staticV.head = 1;
										else if(item == 10 && staticV.head == 1) staticV.head = 0;
										if(item == 11 && staticV.head != 2) staticV.head = 2;
										else if(item == 11 && staticV.head == 2) staticV.head = 0;
										if(item == 12 && staticV.head != 3) staticV.head = 3;
										else if(item == 12 && staticV.head == 3) staticV.head = 0;
										if(item == 13 && staticV.head != 4) staticV.head = 4;
										else if(item == 13 && staticV.head == 4) staticV.head = 0;
										if(item == 14 && staticV.head != 5) staticV.head = 5;
										else if(item == 14 && staticV.head == 5) staticV.head = 0;
										if(item == 15 && staticV.head != 6) staticV.head = 6;
										else if(item == 15 && staticV.head == 6) staticV.head = 0;
										if(item == 16 && staticV.head != 7) staticV.head = 7;
										else if(item == 16 && staticV.head == 7) staticV.head = 0;
										if(item == 17 && staticV.head != 8) staticV.head = 8;
										else if(item == 17 && staticV.head == 8) staticV.head = 0;
										if(item == 18 && staticV.head != 9) staticV.head = 9;
										else if(item == 18 && staticV.head == 9) staticV.head = 0;
									}
									
									// Same toggle for skins, with item minus 18 as the skin
									// number.
									if(item >= 19 && item <= 27){
										if(item == 19 && staticV.skin != 1) staticV.skin = 1;
										else if(item == 19 && staticV.skin == 1) staticV.skin = 0;
										if(item == 20 && staticV.skin != 2) staticV.skin = 2;
										else if(item == 20 && staticV.skin == 2) staticV.skin = 0;
										if(item == 21 && staticV.skin != 3) staticV.skin = 3;
										else if(item == 21 && staticV.skin == 3) staticV.skin = 0;
										if(item == 22 && staticV.skin != 4) staticV.skin = 4;
										else if(item == 22 && staticV.skin == 4) staticV.skin = 0;
										if(item == 23 && staticV.skin != 5) staticV.skin = 5;
										else if(item == 23 && staticV.skin == 5) staticV.skin = 0;
										if(item == 24 && staticV.skin != 6) staticV.skin = 6;
										else if(item == 24 && staticV.skin == 6) staticV.skin = 0;
										if(item == 25 && staticV.skin != 7) staticV.skin = 7;
										else if(item == 25 && staticV.skin == 7) staticV.skin = 0;
										if(item == 26 && staticV.skin != 8) staticV.skin = 8;
										else if(item == 26 && staticV.skin == 8) staticV.skin = 0;
										if(item == 27 && staticV.skin != 9) staticV.skin = 9;
										else if(item == 27 && staticV.skin == 9) staticV.skin = 0;
									}
									
									// Same toggle for pets, with item minus 27 as the pet number.
									if(item >= 28 && item <= 36){
										if(item == 28 && staticV.pet != 1) staticV.pet = 1;
										else if(item == 28 && staticV.pet == 1) staticV.pet = 0;
										if(item == 29 && staticV.pet != 2) staticV.pet = 2;
										else if(item == 29 && staticV.pet == 2) staticV.pet = 0;
										if(item == 30 && staticV.pet != 3) staticV.pet = 3;
										else if(item == 30 && staticV.pet == 3) staticV.pet = 0;
										if(item == 31 && staticV.pet != 4) staticV.pet = 4;
										else if(item == 31 && staticV.pet == 4) staticV.pet = 0;
										if(item == 32 && staticV.pet != 5) staticV.pet = 5;
										else if(item == 32 && staticV.pet == 5) staticV.pet = 0;
										if(item == 33 && staticV.pet != 6) staticV.pet = 6;
										else if(item == 33 && staticV.pet == 6) staticV.pet = 0;
										if(item == 34 && staticV.pet != 7) staticV.pet = 7;
										else if(item == 34 && staticV.pet == 7) staticV.pet = 0;
										if(item == 35 && staticV.pet != 8) staticV.pet = 8;
										else if(item == 35 && staticV.pet == 8) staticV.pet = 0;
										if(item == 36 && staticV.pet != 9) staticV.pet = 9;
										else if(item == 36 && staticV.pet == 9) staticV.pet = 0;
									}
									
									// Equip toggles are not saved here. They reach PlayerPrefs
									// when the player leaves through the hub button or makes a
									// later purchase.
									StartCoroutine(ButtonWait());
								}
							}
							// The "Active" label shares its area with the toggle button above,
							// which has the "empty" style.
							GUI.Label(new Rect(15*heightScale, 210*heightScale, 110*heightScale, 25*heightScale), "Active: ","labelText");
							// Shows deny when the browsed item is not active or equipped, using
							// the same offsets as buying: item 14 counts as equipped only when
							// head is 5.
							if((item == 1 && staticV.item1A != 1) || (item == 2 && staticV.item2A != 1) || (item == 3 && staticV.item3A != 1) || (item == 4 && staticV.item4A != 1) || (item == 5 && staticV.item5A != 1) || (item == 6 && staticV.item6A != 1) || (item == 7 && staticV.item7A != 1) || (item == 8 && staticV.item8A != 1) || (item == 9 && staticV.item9A != 1) || (item >= 10 && item <= 18 && (item-9) != staticV.head) || (item >= 19 && item <= 27 && (item-18) != staticV.skin) || (item >= 28 && item <= 36 && (item-27) != staticV.pet)){
								GUI.Box(new Rect(75*heightScale,210*heightScale,50*heightScale,50*heightScale),"","deny");
							}else{
								GUI.Box(new Rect(75*heightScale,210*heightScale,50*heightScale,50*heightScale),"","accept");
							}
						}
					}
			
				// Left wraps from item 1 to itemMax, so pressing it on item 1 shows item 36.
				if ((GUI.Button(new Rect(160*heightScale, 220*heightScale, 60*heightScale, 60*heightScale),"","arrowL"))||(Input.GetKeyDown(KeyCode.JoystickButton4))){
					if(buttonWaited){
						audio.Play();
						showConfirm = false;
						if(item > 1){
							item--;
						}else if(item <= 1){
							item = itemMax;
						}
						setItem();
						// Re-tints feathers so the skin preview matches the browsed skin.
						setupFeatherColours();
						StartCoroutine(ButtonWait());
					}
				}
			
				// Right wraps from itemMax back to 1.
				if ((GUI.Button(new Rect(Screen.width-80*heightScale, 220*heightScale, 60*heightScale, 60*heightScale),"","arrowR"))||(Input.GetKeyDown(KeyCode.JoystickButton5))){
					if(buttonWaited){
						audio.Play();
						showConfirm = false;
						if(item < itemMax){	
							item++;
						}else if(item >= itemMax){
							item = 1;
						}
						setItem();
						setupFeatherColours();
						StartCoroutine(ButtonWait());
					}
				}
		
				// Position counter such as "7 / 36". The width shrinks with Screen.width so it
				// fits between the arrows.
				GUI.Label(new Rect(230*heightScale, 240*heightScale, Screen.width-320*heightScale, 25*heightScale), ""+item+" / "+itemMax,"labelTextBlack");
		
				// The feather toggle appears only while a skin is browsed, and it is free: it
				// flips staticV.feathers between 0 and 1 without a cost.
				if(item >= 19 && item <= 27 ){
					if ((GUI.Button(new Rect(141*heightScale,0*heightScale,100*heightScale,50*heightScale),"","empty"))||(Input.GetKeyDown(KeyCode.JoystickButton2))){
						if(buttonWaited){
							audio.Play();
							if(staticV.feathers == 1)
								staticV.feathers = 0;
							else
								staticV.feathers = 1;
							
							// Applies the new flag at once. It is persisted by save2 on a later
							// save.
							setupFeathers();
					
							StartCoroutine(ButtonWait());
						}
					}
					GUI.Box(new Rect(143*heightScale,2*heightScale,45*heightScale,45*heightScale),"","feather");
		
					// Deny means feathers are hidden (flag 1), accept means they are shown.
					if(staticV.feathers == 1)
						GUI.Box(new Rect(190*heightScale,2*heightScale,45*heightScale,45*heightScale),"","deny");
					else
						GUI.Box(new Rect(190*heightScale,2*heightScale,45*heightScale,45*heightScale),"","accept");
				}
			}
		}
	}
	
	/// <summary>
	/// Hides every preview, then sets info and cost and shows the preview for the current `item`.
	/// Objects are used for items 1 to 18 and 28 to 36, and the raptor mesh material for skins 19
	/// to 27. An item outside 1 to 36 leaves info and cost from the previous call and shows
	/// nothing.
	/// </summary>
	public virtual void  setItem (){
		foreach (GameObject itemObject in itemObjects)
			itemObject.SetActive(false);
		if(item == 1){
			info = "Don't start quests on empty hunger, Fruit for the Hub!";
			cost = 5;
			// Items 1 to 18 use the same index in itemObjects.
			itemObjects[item].SetActive(true);
		}else if(item == 2){
			info = "Pushable Chair for the Hub, comfy and fashionable!";
			cost = 40;
			itemObjects[item].SetActive(true);
		}else if(item == 3){
			info = "Pushable Lamp for the Hub, light those darkest hours!";
			cost = 100;
			itemObjects[item].SetActive(true);
		}else if(item == 4){
			info = "Pushable Table for the Hub, will there be a secret on it?";
			cost = 150;
			itemObjects[item].SetActive(true);
		}else if(item == 5){
			info = "Pushable Vending machine for the Hub, sadly it is empty.";
			cost = 300;
			itemObjects[item].SetActive(true);
		}else if(item == 6){
			info = "Meat for the Hub, juicy raw steaks full of protein!";
			cost = 400;
			itemObjects[item].SetActive(true);
		}else if(item == 7){
			info = "Pushable Campfire for the Hub, has a nice warm glow!";
			cost = 500;
			itemObjects[item].SetActive(true);
		}else if(item == 8){
			info = "Pocket Ball for the Hub, fun to push and roll!";
			cost = 750;
			itemObjects[item].SetActive(true);
		}else if(item == 9){
			info = "Pushable Fruit House for the Hub, are you ready kids?";
			cost = 750;
			itemObjects[item].SetActive(true);
		}else if(item == 10){
			info = "Perfect head gear for DinosaurBorns! Fus Ro DAH!!!";
			cost = 10;
			itemObjects[item].SetActive(true);
		}else if(item == 11){
			info = "Giddy up! Its your second favourite rubber accessory!";
			cost = 14;
			itemObjects[item].SetActive(true);
		}else if(item == 12){
			info = "Be a legend with this awesomely green hat!";
			cost = 80;
			itemObjects[item].SetActive(true);
		}else if(item == 13){
			info = "What its not christmas yet? Oh well, still looks great!";
			cost = 155;
			itemObjects[item].SetActive(true);
		}else if(item == 14){
			info = "Mythical dinosaur horn. Contains 0 powers.";
			cost = 200;
			itemObjects[item].SetActive(true);
		}else if(item == 15){
			info = "Trick or Treat! Try not to eat this one whilst wearing it.";
			cost = 300;
			itemObjects[item].SetActive(true);
		}else if(item == 16){
			info = "Be a rampant dinosaur with these cute bunny ears!";
			cost = 373;
			itemObjects[item].SetActive(true);
		}else if(item == 17){
			info = "Wear the head of a Spino as a trophy of your power!";
			cost = 555;
			itemObjects[item].SetActive(true);
		}else if(item == 18){
			info = "The hat everyone desires. You will look like a baby T-Rex";
			cost = 666;
			itemObjects[item].SetActive(true);
		}else if(item == 19){
			info = "Become one with the environment, desert skin.";
			cost = 12;
			// The skin preview changes the material on raptorMesh instead of activating an object.
			// Browsing away leaves that material assigned, but hides raptorBody.
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 20){
			info = "Because every game needs a pink skin right? Right??";
			cost = 14;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 21){
			info = "Eating too many vegatables turns you green, i think.";
			cost = 45;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 22){
			info = "Penetrate the souls of your enemies with this skin!";
			cost = 60;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 23){
			info = "Albino Raptors! Yes they exist!";
			cost = 100;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 24){
			info = "Jet blue skin, time to go for a swim!";
			cost = 120;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 25){
			info = "Jungle camoflague, the jungle awaits you!";
			cost = 130;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 26){
			info = "Battle worn and bloodied, a fierce and deadly skin.";
			cost = 200;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 27){
			info = "Tick tick Boom! Pixel bomb skin.";
			cost = 333;
			raptorMesh.renderer.material = itemMaterials[item-18];
		}else if(item == 28){
			info = "It came from space!  UFO spaceship pet.";
			cost = 16;
			// Pets 28 to 36 map to itemObjects 19 to 27, right after the heads.
			itemObjects[item-9].SetActive(true);
		}else if(item == 29){
			info = "Have a satellite pet follow you around!";
			cost = 19;
			itemObjects[item-9].SetActive(true);
		}else if(item == 30){
			info = "Flying Dinosaur Pterasaur pet, squawk!.";
			cost = 60;
			itemObjects[item-9].SetActive(true);
		}else if(item == 31){
			info = "Helicopter pet, get to the choppa!!!";
			cost = 90;
			itemObjects[item-9].SetActive(true);
		}else if(item == 32){
			info = "A game of bones, and a proud Dragon pet!";
			cost = 150;
			itemObjects[item-9].SetActive(true);
		}else if(item == 33){
			info = "Cloud pet, rain appears when equipped.";
			cost = 180;
			itemObjects[item-9].SetActive(true);
		}else if(item == 34){
			info = "Butterfly pet, magic sparkles follow you both!";
			cost = 190;
			itemObjects[item-9].SetActive(true);
		}else if(item == 35){
			info = "Time machine pet, for the raptor lord!";
			cost = 400;
			itemObjects[item-9].SetActive(true);
		}else if(item == 36){
			info = "Be totally awesome, with this dashing pet!";
			cost = 420;
			itemObjects[item-9].SetActive(true);
		}
	
		// The raptor body is visible only for skin items, where it carries the previewed material.
		if(item >= 19 && item <= 27)
			raptorBody.SetActive(true);
		else
			raptorBody.SetActive(false);
	}
	
	/// <summary>
	/// Saves DNA, the equipped head, skin and pet, the egg state and feathers. Together with saveA
	/// and save it writes every value this screen changes.
	/// </summary>
	public virtual void  save2 (){
		PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
		PlayerPrefs.SetInt("PET", staticV.pet);
		PlayerPrefs.SetInt("SKIN", staticV.skin);
		PlayerPrefs.SetInt("HEAD", staticV.head);
		PlayerPrefs.SetInt("EGGPROGRESS", staticV.eggProgress);
		PlayerPrefs.SetInt("HOLDINGEGG", staticV.holdingEgg);
		PlayerPrefs.SetInt("FEATHERS", staticV.feathers);
		// PlayerPrefs.Save writes pending values to disk immediately instead of waiting for the
		// application to quit.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Saves the furniture active flags under keys "1A".."9A" and the pushable items' saved position
	/// and rotation.
	/// </summary>
	public virtual void  saveA (){
		// DNA is written here as well as in save and save2, so any one of the three leaves
		// SCOREDNA current.
		PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
		
		// Active flags of hub items 1 to 9 use the item number followed by "A" as the key.
		PlayerPrefs.SetInt("1A", staticV.item1A);
		PlayerPrefs.SetInt("2A", staticV.item2A);
		PlayerPrefs.SetInt("3A", staticV.item3A);
		PlayerPrefs.SetInt("4A", staticV.item4A);
		PlayerPrefs.SetInt("5A", staticV.item5A);
		PlayerPrefs.SetInt("6A", staticV.item6A);
		PlayerPrefs.SetInt("7A", staticV.item7A);
		PlayerPrefs.SetInt("8A", staticV.item8A);
		PlayerPrefs.SetInt("9A", staticV.item9A);

		// Three values per pushable hub item: X and Z position and Y rotation. They are zeroed
		// when the item is deactivated in the shop.
		PlayerPrefs.SetFloat("FRUITX", staticV.fruitOBJPX);
		PlayerPrefs.SetFloat("FRUITZ", staticV.fruitOBJPZ);
		PlayerPrefs.SetFloat("FRUITYR", staticV.fruitOBJRY);
		PlayerPrefs.SetFloat("CHAIRX", staticV.chairOBJPX);
		PlayerPrefs.SetFloat("CHAIRZ", staticV.chairOBJPZ);
		PlayerPrefs.SetFloat("CHAIRYR", staticV.chairOBJRY);
		PlayerPrefs.SetFloat("LAMPX", staticV.lampOBJPX);
		PlayerPrefs.SetFloat("LAMPZ", staticV.lampOBJPZ);
		PlayerPrefs.SetFloat("LAMPYR", staticV.lampOBJRY);
		PlayerPrefs.SetFloat("TABLEX", staticV.tableOBJPX);
		PlayerPrefs.SetFloat("TABLEZ", staticV.tableOBJPZ);
		PlayerPrefs.SetFloat("TABLEYR", staticV.tableOBJRY);
		PlayerPrefs.SetFloat("VENDINGX", staticV.vendingOBJPX);
		PlayerPrefs.SetFloat("VENDINGZ", staticV.vendingOBJPZ);
		PlayerPrefs.SetFloat("VENDINGYR", staticV.vendingOBJRY);
		PlayerPrefs.SetFloat("MEATX", staticV.meatOBJPX);
		PlayerPrefs.SetFloat("MEATZ", staticV.meatOBJPZ);
		PlayerPrefs.SetFloat("MEATYR", staticV.meatOBJRY);
		PlayerPrefs.SetFloat("CAMPFIREX", staticV.campfireOBJPX);
		PlayerPrefs.SetFloat("CAMPFIREZ", staticV.campfireOBJPZ);
		PlayerPrefs.SetFloat("CAMPFIREYR", staticV.campfireOBJRY);
		PlayerPrefs.SetFloat("POKEBALLX", staticV.pokeballOBJPX);
		PlayerPrefs.SetFloat("POKEBALLZ", staticV.pokeballOBJPZ);
		PlayerPrefs.SetFloat("POKEBALLYR", staticV.pokeballOBJRY);
		PlayerPrefs.SetFloat("PINEAPPLEX", staticV.pineappleOBJPX);
		PlayerPrefs.SetFloat("PINEAPPLEZ", staticV.pineappleOBJPZ);
		PlayerPrefs.SetFloat("PINEAPPLEYR", staticV.pineappleOBJRY);
		
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Saves DNA and the owned flag of every one of the 36 items. Each flag is stored under its
	/// item number as a string key, from "1" to "36".
	/// </summary>
	public virtual void  save (){
		PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
		
		PlayerPrefs.SetInt("1", staticV.item1);
		PlayerPrefs.SetInt("2", staticV.item2);
		PlayerPrefs.SetInt("3", staticV.item3);
		PlayerPrefs.SetInt("4", staticV.item4);
		PlayerPrefs.SetInt("5", staticV.item5);
		PlayerPrefs.SetInt("6", staticV.item6);
		PlayerPrefs.SetInt("7", staticV.item7);
		PlayerPrefs.SetInt("8", staticV.item8);
		PlayerPrefs.SetInt("9", staticV.item9);
		
		PlayerPrefs.SetInt("10", staticV.item10);
		PlayerPrefs.SetInt("11", staticV.item11);
		PlayerPrefs.SetInt("12", staticV.item12);
		PlayerPrefs.SetInt("13", staticV.item13);
		PlayerPrefs.SetInt("14", staticV.item14);
		PlayerPrefs.SetInt("15", staticV.item15);
		PlayerPrefs.SetInt("16", staticV.item16);
		PlayerPrefs.SetInt("17", staticV.item17);
		PlayerPrefs.SetInt("18", staticV.item18);
		
		PlayerPrefs.SetInt("19", staticV.item19);
		PlayerPrefs.SetInt("20", staticV.item20);
		PlayerPrefs.SetInt("21", staticV.item21);
		PlayerPrefs.SetInt("22", staticV.item22);
		PlayerPrefs.SetInt("23", staticV.item23);
		PlayerPrefs.SetInt("24", staticV.item24);
		PlayerPrefs.SetInt("25", staticV.item25);
		PlayerPrefs.SetInt("26", staticV.item26);
		PlayerPrefs.SetInt("27", staticV.item27);
		
		PlayerPrefs.SetInt("28", staticV.item28);
		PlayerPrefs.SetInt("29", staticV.item29);
		PlayerPrefs.SetInt("30", staticV.item30);
		PlayerPrefs.SetInt("31", staticV.item31);
		PlayerPrefs.SetInt("32", staticV.item32);
		PlayerPrefs.SetInt("33", staticV.item33);
		PlayerPrefs.SetInt("34", staticV.item34);
		PlayerPrefs.SetInt("35", staticV.item35);
		PlayerPrefs.SetInt("36", staticV.item36);
		
		PlayerPrefs.Save();
	}
}
