/*
 * Runs the in-game global chat: a GUI window draws recent lines and sends typed input, and each
 * client's RPC handler both shows incoming lines and executes slash commands carried inside them.
 * A send goes from GlobalChatWindow through the optional word filter in checkWords, then either
 * runs as a local command or goes by networkView RPC to ApplyGlobalChatText on every client, which
 * may answer with further RPCs. Player state such as name, colour, mute and ban flags lives in the
 * shared staticV fields and is persisted through PlayerPrefs. The entries list is the only chat
 * history; it is trimmed as lines arrive and redrawn by the window on each GUI pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One displayed chat line, where mine marks its kind as ApplyGlobalChatText uses it: 0 is a
/// player's coloured line, 2 a notice or command line, and 3 an info reply that only dev clients
/// store.
/// </summary>
[System.Serializable]
public class ChatEntry {
	public string text;
	/// <summary>
	/// Starts at 1, but ApplyGlobalChatText sets it to 0, 2 or 3 on every entry it stores.
	/// </summary>
	public int mine;
	/// <summary>
	/// Suffix of the style name: the window draws kind 0 lines with style "chatM" + colour, so the
	/// value must match a style name in the skin.
	/// </summary>
	public string colour;

	public ChatEntry() {
		text = "";
		mine = 1;
		colour = "";
	}
}

/// <summary>
/// Chat component; it relies on the networkView of its object, because chat lines and commands
/// travel as RPCs to ApplyGlobalChatText.
/// </summary>
[System.Serializable]
public class Chat : MonoBehaviour {

	public GUISkin customSkin;
	/// <summary>
	/// Layout is built for a 480 by 320 screen and scaled per axis; on a 960 by 640 screen both
	/// scales are 2, so the 470-wide scroll view becomes 940 pixels. The initializers run once per
	/// instance, so a later resolution change is not picked up.
	/// </summary>
	private float widthScale = Screen.width / 480f;
	private float heightScale = Screen.height / 320f;

	//chats
	private bool buttonWaited = true;
	/// <summary>
	/// Both send gates must be true: buttonWaited drops for 0.1 s after any send, and waited drops
	/// for 1 s for non-devs.
	/// </summary>
	private bool waited = true;
	public bool showChat = false;
	public GameObject menuSlide;
	public MapController mapController;
	public OptionsNetwork optionsNetwork;
	public GameObject fps;
	public string inputField = "->";
	private string inputFieldTemp = "";
	/// <summary>
	/// Chat history of ChatEntry objects drawn by the window; ApplyGlobalChatText caps it at 25
	/// lines, or 50 on dev clients.
	/// </summary>
	private ArrayList entries = new ArrayList();	
	private Vector2 scrollPosition = new Vector2();
	/// <summary>
	/// Last line that was broadcast; the next line is not sent again if it is identical.
	/// </summary>
	private string previousInput = "";
	/// <summary>
	/// Maximum length GUI.TextField accepts, counting the "-&gt;" prompt that is stripped on send.
	/// </summary>
	private int charLimit = 99;

	private string tempColour = "";

	//replacement bad words
	private string checkWith = "*-*";
	/// <summary>
	/// checkWords marks each blocked word with checkWith and later swaps every marker for
	/// replaceWith; because "*" and "-" are stripped from the checked copy before the word pass,
	/// typed text cannot produce the marker itself.
	/// </summary>
	private string replaceWith = " rawr ";

	//commands
	private string deviceModel = "";
	/// <summary>
	/// Copy of the incoming line, cut short for the map ticker.
	/// </summary>
	private string tempChat = "";
	/// <summary>
	/// Target and new name of a /name command, split on "|".
	/// </summary>
	private string[] tempArray;
	private Vector3 eventPos;
	
    /// <summary>
    /// Scales the nine chat label styles, custom styles 47 to 55, to 13 and the input field to 15,
    /// times heightScale; at 640 pixels high they become 26 and 30. It then makes sure a colour is
    /// set, red by default, with dev players always forced to orange, and caches the device model
    /// for /device replies.
    /// </summary>
    public void Start() {
        //chat size
        customSkin.customStyles[47].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[48].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[49].fontSize = (int)(13 * heightScale);

        customSkin.customStyles[50].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[51].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[52].fontSize = (int)(13 * heightScale);

        customSkin.customStyles[53].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[54].fontSize = (int)(13 * heightScale);
        customSkin.customStyles[55].fontSize = (int)(13 * heightScale);
        customSkin.textField.fontSize = (int)(15 * heightScale);

		if(staticV.colour == "" || staticV.colour == null)
			staticV.colour = "red";
		if(staticV.isDev == true)
			staticV.colour = "orange";
		deviceModel = SystemInfo.deviceModel;
	}

	/// <summary>
	/// Short debounce after each send, so one press of Send or Return is not handled on two GUI
	/// passes.
	/// </summary>
	public IEnumerator ButtonWait() {
		buttonWaited = false;
		yield return new WaitForSeconds (0.1f);
		buttonWaited = true;
	}

	// pleaseWait deals with spam entering.
	public IEnumerator pleaseWait() {
		// Spam cooldown: non-devs wait one second before the next send is accepted, while devs get
		// the flag back at once, so only the 0.1 s debounce applies to them.
		waited = false;
		if(staticV.isDev == true)
			waited = true;
		else {
			yield return new WaitForSeconds(1);
			waited = true;
		}
	}

	/// <summary>
	/// Steps the player's colour one place around the cycle white, black, blue, yellow, green,
	/// purple, pink, red and back to white. A colour outside the cycle, such as a dev's orange,
	/// stays as it is but is still saved and applied.
	/// </summary>
	public void changeColour() {
		// black
		if(staticV.colour == "white")
			staticV.colour = "black";
		
		// blue
		else if(staticV.colour == "black")
			staticV.colour = "blue";

		// yellow
		else if(staticV.colour == "blue")
			staticV.colour = "yellow";
		
		// green
		else if(staticV.colour == "yellow")
			staticV.colour = "green";
		
		// purple
		else if(staticV.colour == "green")
			staticV.colour = "purple";

		// pink
		else if(staticV.colour == "purple")
			staticV.colour = "pink";

		// red
		else if(staticV.colour == "pink")
			staticV.colour = "red";

		// white
		else if(staticV.colour == "red")
			staticV.colour = "white";
		
		// Persisted under COLOUR, then applied to the player object and to the adventure text
		// style, which uses the same "chatM" + colour naming as the chat labels; PlayerPrefs.Save
		// writes it out at once.
		PlayerPrefs.SetString ("COLOUR", staticV.colour);
		
		mapController.PSN.colourSetup(staticV.colour);
		
		optionsNetwork.adventureTextColour = "chatM" + staticV.colour;
		
		PlayerPrefs.Save ();
	}

	//chat window
	public void GlobalChatWindow(int id) {
		// Window callback: draws the history and the input row on each GUI pass and, on Send or
		// Return, handles one line. The skin is set first so that the custom style names used
		// below resolve.
		GUI.skin = customSkin;

		// Content height grows by 30 scaled units per entry so that every line can be scrolled to;
		// with 10 entries at scale 1 it is 300 against a view 190 high, so a scroll bar appears.
		scrollPosition = GUI.BeginScrollView(new Rect(5*widthScale, 5*heightScale, 470*widthScale, 190*heightScale), scrollPosition, new Rect(0, 0, 430*widthScale, entries.Count*30*heightScale));
		for(int i = 0; i < entries.Count; i++) {
			ChatEntry entry = (ChatEntry)entries[i];
			// players' lines use their colour, commands and notices use white
			if(entry.mine == 0 && entry.colour != "")
				tempColour = entry.colour;
			else
				tempColour = "white";
			// Each entry takes its own 30-unit row at i*30, matching the content height given
			// above.
			GUI.Label(new Rect(5*widthScale, i*30*heightScale, 425*widthScale, 30*heightScale), entry.text, "chatM" + tempColour);
		}
		GUI.EndScrollView();

		inputField = GUI.TextField(new Rect(5*widthScale, 200*heightScale, 380*widthScale, 35*heightScale), inputField, charLimit);

		// A send needs both gates open; the two coroutines close them again at once, so a double
		// click or a held Return within the wait is ignored.
		if(GUI.Button(new Rect(390*widthScale, 200*heightScale, 85*widthScale, 35*heightScale), "Send", "border") || Input.GetKeyDown(KeyCode.Return))if(buttonWaited && waited) {
			StartCoroutine(ButtonWait());
			StartCoroutine(pleaseWait());
			menuSlide.audio.Play();

			// Removes the prompt wherever it occurs, so a line holding only "->" counts as empty
			// and sends nothing.
			inputField = inputField.Replace("->", "");
			// The filter runs before command matching and lowercases letters, so a non-dev typing
			// /CAM still matches /cam.
			if(staticV.isDev == false)
				checkWords();

			if(inputField == "") {
			}
			else if(inputField.StartsWith("/cam")) {
				if(optionsNetwork.cameraStatus == 1)
					optionsNetwork.switchCam(0);
				else
					optionsNetwork.switchCam(1);
			}
			else if(inputField.StartsWith("/clear")) {
				// The notice is added after clearing, so the history then holds just that one
				// line.
				entries.Clear();
				ApplyGlobalChatText(" - Chats cleared - ", 2, staticV.colour);
			}
			else if(inputField.StartsWith("/time")) {
				ApplyGlobalChatText(" - " + System.DateTime.Now.ToShortTimeString() + " - ", 2, staticV.colour);
			}
			else if(inputField.StartsWith("/fps")) {
				fps.SetActive(!fps.activeSelf);
			}
			// muted players can not send anything
			else if(staticV.tempMute == 1 || staticV.fullMute == 1) {
				ApplyGlobalChatText(" - You are muted - ", 2, staticV.colour);
			}
			// same line twice in a row is not sent again
			else if(inputField != previousInput) {
				// Updated only when a line is actually broadcast, so the mute and command branches
				// leave it unchanged.
				previousInput = inputField;

				// /say goes out as a kind 2 notice " - name text - " with the /say prefix removed;
				// any other slash line goes out raw as kind 2, so every client, this one included,
				// parses it in ApplyGlobalChatText; plain text goes as kind 0 in the sender's
				// colour.
				if(inputField.StartsWith("/say "))
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + staticV.name + " " + inputField.Replace("/say ", "") + " - ", 2, "");
				else if(inputField.StartsWith("/"))
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, inputField, 2, "");
				else
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, staticV.name + ": " + inputField, 0, staticV.colour);
			}

			// Cleared after every handled send, whether or not anything was broadcast.
			inputField = "";
		}
	}

	//chat
	[RPC]
	public void ApplyGlobalChatText(string str, int mine, string colour, NetworkMessageInfo info = new NetworkMessageInfo()) {
		// commands that act on a player, or ask for its address or device id, are taken only from the games host
		bool fromHost = info.sender == networkView.owner;
		// Handles one line on this client: kind 0 is stored as player chat, kind 2 is run as a
		// command when it holds a slash and is otherwise stored as a notice, and kind 3 is stored
		// only on dev clients. tempChat keeps the raw text for the map ticker before any command
		// branch edits thisText.text.
		ChatEntry thisText = new ChatEntry();
		thisText.text = str;
		tempChat = thisText.text;

		if(mine == 0) {
			thisText.mine = 0;
			thisText.colour = colour;

			entries.Add(thisText);

			// The ticker shows at most 25 characters after "Chat: "; a 40-character line sends its
			// first 25 plus "...", while a 25-character line goes whole.
			if(tempChat.Length > 25)
			{
				tempChat = (tempChat).Substring (0, 25);
				mapController.networkAT("Chat: " + tempChat + "...");
			}
			else
				mapController.networkAT("Chat: " + tempChat);
		}
		else if(mine == 2) {
			thisText.mine = 2;

			// Commands are found with Contains, so they match anywhere in the line and the first
			// branch in this chain wins; /allpack and /allpp do not contain /pack or /pp, so those
			// pairs reach their own branches.
			if(thisText.text.Contains("/")) {
				if (thisText.text.Contains("/allclear")) {
					entries.Clear();
					// Local call with kind 2 and a line without a slash, so it lands in the notice
					// branch and becomes the only history line.
					ApplyGlobalChatText(" - Chats cleared - ", 2, staticV.colour);
				}

				else if (thisText.text.Contains("/device")) {
		      		// Info queries: each receiving client answers " - value - name - number - " as
		      		// kind 3, so only dev clients keep the replies; the /ip and /uid answers go to
		      		// the server alone.
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (deviceModel) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}

				else if (thisText.text.Contains("/ip")) {
					if(fromHost)
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.Server, " - " + (Network.player.externalIP) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}

				else if (thisText.text.Contains("/dna")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.dna) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}

				else if (thisText.text.Contains("/graphics")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.graphicsStatus) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}

				else if (thisText.text.Contains("/pack")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.pack) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}

				else if (thisText.text.Contains("/allpack")) {
					// Unlike the kind 3 info replies, this answer is a kind 2 notice, so every
					// client shows it.
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + staticV.name + " is a member of the " + staticV.pack + " pack - ", 2, "");
				}

				else if (thisText.text.Contains("/meteor")) {
					// Event commands start nothing here; they broadcast a fixed notice without a
					// slash, and the notice branch below starts the event on each client whose
					// text matches exactly.
					if(optionsNetwork.canEvent) {
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Meteor strike! Take cover! - ", 2, "");
					}
				}

				else if (thisText.text.Contains("/lightning")) {
					if(optionsNetwork.canEvent) {
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Lightning strike! Run! - ", 2, "");
					}
				}

				else if (thisText.text.Contains("/fog")) {
					if(optionsNetwork.canEvent) {
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Thick fog, brace yourselves! - ", 2, "");
					}
				}

				else if (thisText.text.Contains("/advert")) {
					optionsNetwork.loadAd();
				}

				else if (thisText.text.Contains("/health")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.healthAmount) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/hunger")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.hungerAmount) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/pp")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.pp) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/allpp")) {
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + staticV.name + " has contributed " + staticV.pp + " pack points - ", 2, "");
				}
				else if (thisText.text.Contains("/version")) {
					networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.thisVersion) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/uid")) {
					if(fromHost)
					networkView.RPC("ApplyGlobalChatText", RPCMode.Server, " - " + (SystemInfo.deviceUniqueIdentifier) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
					Debug.Log (SystemInfo.deviceUniqueIdentifier);
				}
				else if (thisText.text.Contains("/progress")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.gameProgress) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/special")) {
		      		networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - " + (staticV.special) + " - " + staticV.name + " - "  + mapController.PSN.textNumber.text, 3, "");
				}
				else if (thisText.text.Contains("/name")) {
					// Expects "/name target|newname"; for "/name Rex|Blue" the split gives Rex and
					// Blue. The target must equal this player's name or number text, and a line
					// without "|" changes nothing.
					thisText.text = thisText.text.Replace("/name ", "");
					tempArray = thisText.text.Split("|"[0]);

					if(tempArray != null && tempArray.Length > 1) {
						tempArray[0] = tempArray[0].Replace("|", "");
						tempArray[1] = tempArray[1].Replace("|", "");

						if(fromHost && (tempArray[0] == staticV.name || tempArray[0] == mapController.PSN.textNumber.text)) {
							// The notice is sent before the assignment, so it reports the old
							// name; the new name is then saved under RaptorsName.
							networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Changed " + staticV.name + "'s name to " + tempArray[1] + " - ", 2, "");
							staticV.name = tempArray[1];
							PlayerPrefs.SetString("RaptorsName", staticV.name);
						}
					}
				}
				else if (thisText.text.Contains("/mute")) {
					// Only the command prefix is removed; the rest must equal this player's name
					// or number exactly, so a trailing space or a different case does not match.
					thisText.text = thisText.text.Replace("/mute ", "");
					// mute certain player
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						// A temporary mute only sets the flag in memory, while /fullmute also
						// saves it under FULLMUTE.
						staticV.tempMute = 1;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Temporary muted " + staticV.name + " - ", 2, "");
					}
				}
				else if (thisText.text.Contains("/unmute")) {
					thisText.text = thisText.text.Replace("/unmute ", "");
					// unmute certain player
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						staticV.tempMute = 0;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Un muted " + staticV.name + " - ", 2, "");
					}
				}
				else if (thisText.text.Contains("/fullmute")) {
					thisText.text = thisText.text.Replace("/fullmute ", "");
					// mute certain player
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						staticV.fullMute = 1;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Permanently muted " + staticV.name + " - ", 2, "");
						PlayerPrefs.SetInt("FULLMUTE", staticV.fullMute);
					}
				}
				else if (thisText.text.Contains("/unfullmute")) {
					thisText.text = thisText.text.Replace("/unfullmute ", "");
					// unmute certain player
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						staticV.fullMute = 0;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Removed permanent mute on " + staticV.name + " - ", 2, "");
						PlayerPrefs.SetInt("FULLMUTE", staticV.fullMute);
					}
				}

				// BANS

				else if (thisText.text.Contains("/ban")) {
					// Both ban kinds save their flag and then leave the game through the
					// optionsNetwork.quit coroutine.
					thisText.text = thisText.text.Replace("/ban ", "");
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						staticV.tempBan = 1;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Temporary banned " + staticV.name + " - ", 2, "");
						PlayerPrefs.SetInt("TEMPBAN", staticV.tempBan);
						StartCoroutine(optionsNetwork.quit());
					}
				}
				else if (thisText.text.Contains("/fullban")) {
					thisText.text = thisText.text.Replace("/fullban ", "");
					if(fromHost && (thisText.text == staticV.name || thisText.text == mapController.PSN.textNumber.text)) {
						staticV.fullBan = 1;
						networkView.RPC("ApplyGlobalChatText", RPCMode.All, " - Permanently banned " + staticV.name + " - ", 2, "");
						PlayerPrefs.SetInt("FULLBAN", staticV.fullBan);
						StartCoroutine(optionsNetwork.quit());
					}
				}

				else {
					// A slash line that matches no command is stored as an ordinary notice, with a
					// 35-character cut for the ticker.
					entries.Add (thisText);
					if(tempChat.Length > 35)
					{
						tempChat = (tempChat).Substring (0, 35);
						mapController.networkAT(tempChat + "...");
					}
					else
						mapController.networkAT(tempChat);
				}
			}
			else {
				// Event notices arrive as exact fixed strings; each client with canEvent starts
				// the matching event coroutine itself.
				if(optionsNetwork.canEvent) {
					if(thisText.text == " - Meteor strike! Take cover! - ")
						StartCoroutine(optionsNetwork.@event("meteor"));
					else if(thisText.text == " - Lightning strike! Run! - ")
						StartCoroutine(optionsNetwork.@event("lightning"));
					else if(thisText.text == " - Thick fog, brace yourselves! - ")
						StartCoroutine(optionsNetwork.@event("fog"));
				}

				// Dev clients start the event but leave these three notices out of their history.
				if(staticV.isDev && (thisText.text == " - Meteor strike! Take cover! - " || thisText.text == " - Lightning strike! Run! - " || thisText.text == " - Thick fog, brace yourselves! - ")) {
				}
				else
					entries.Add (thisText);

				if(tempChat.Length > 35)
				{
					tempChat = (tempChat).Substring (0, 35);
					mapController.networkAT(tempChat + "...");
				}
				else
					mapController.networkAT(tempChat);
			}
		}

		// History is trimmed by one entry per call, above 50 on dev clients and above 25
		// otherwise. On dev clients the trim runs before a kind 3 reply is added, so a list of 50
		// grows to 51 until the next line arrives.
		if(staticV.isDev == true) {
			if(entries.Count > 50)
				entries.RemoveAt(0);

	        // Non-dev clients never store kind 3 replies.
	        if(mine == 3) {
				thisText.mine = 3;
				entries.Add (thisText);
			}
		}
		else {
			if(entries.Count > 25)
				entries.RemoveAt(0);
		}

		// A value larger than any content height, so the next draw of the scroll view sits at its
		// bottom, showing the newest line.
		scrollPosition.y = 100000;
	}

	/// <summary>
	/// Rewrites inputField for non-devs: it lowercases A to Z, turns {, }, backslash, @ and "//"
	/// into "*", drops newlines and collapses some runs of four repeated characters. It then checks
	/// a stripped copy for blocked words.
	/// </summary>
	public void checkWords() {
		inputField = inputField.Replace("A", "a");
		inputField = inputField.Replace("B", "b");
		inputField = inputField.Replace("C", "c");
		inputField = inputField.Replace("D", "d");
		inputField = inputField.Replace("E", "e");
		inputField = inputField.Replace("F", "f");
		inputField = inputField.Replace("G", "g");
		inputField = inputField.Replace("H", "h");
		inputField = inputField.Replace("I", "i");
		inputField = inputField.Replace("J", "j");
		inputField = inputField.Replace("K", "k");
		inputField = inputField.Replace("L", "l");
		inputField = inputField.Replace("M", "m");
		inputField = inputField.Replace("N", "n");
		inputField = inputField.Replace("O", "o");
		inputField = inputField.Replace("P", "p");
		inputField = inputField.Replace("Q", "q");
		inputField = inputField.Replace("R", "r");
		inputField = inputField.Replace("S", "s");
		inputField = inputField.Replace("T", "t");
		inputField = inputField.Replace("U", "u");
		inputField = inputField.Replace("V", "v");
		inputField = inputField.Replace("W", "w");
		inputField = inputField.Replace("X", "x");
		inputField = inputField.Replace("Y", "y");
		inputField = inputField.Replace("Z", "z");

		//symbols
		inputField = inputField.Replace("//", "*");
		inputField = inputField.Replace("{", "*");
		inputField = inputField.Replace("}", "*");
		inputField = inputField.Replace("\\", "*");
		inputField = inputField.Replace("\n", "");
		inputField = inputField.Replace("@", "*");

		// Each Replace makes one left-to-right pass, so eight asterisks become two, not one.
		inputField = inputField.Replace("****", "*");
		inputField = inputField.Replace("$$$$", "*");
		inputField = inputField.Replace("%%%%", "*");
		inputField = inputField.Replace("wwww", "w");
		inputField = inputField.Replace("mmmm", "m");
		inputField = inputField.Replace("oooo", "o");
		inputField = inputField.Replace("    ", " ");
		inputField = inputField.Replace("....", ".");

		// The copy drops punctuation and maps $ and 5 to s and 3 to e, so spaced or substituted
		// spellings still match the word list. It replaces inputField only when a marker is found,
		// so the stripping shows only in filtered lines; "mail.me@gmail" becomes "mail.me*gmail",
		// then the copy "mailmegmail", then "mailme*-*", and is sent as "mailme rawr ".
		inputFieldTemp = inputField;

		inputFieldTemp = inputFieldTemp.Replace(".", "");
		inputFieldTemp = inputFieldTemp.Replace("-", "");
		inputFieldTemp = inputFieldTemp.Replace(",", "");
		inputFieldTemp = inputFieldTemp.Replace("_", "");
		inputFieldTemp = inputFieldTemp.Replace("*", "");
		inputFieldTemp = inputFieldTemp.Replace(":", "");
		inputFieldTemp = inputFieldTemp.Replace(";", "");
		inputFieldTemp = inputFieldTemp.Replace("'", "");
		inputFieldTemp = inputFieldTemp.Replace("`", "");
		inputFieldTemp = inputFieldTemp.Replace("~", "");

		inputFieldTemp = inputFieldTemp.Replace("$", "s");
		inputFieldTemp = inputFieldTemp.Replace("5", "s");
		inputFieldTemp = inputFieldTemp.Replace("3", "e");

		// Each listed string is matched anywhere, even inside a longer word, and replaced by the
		// marker; the list also covers common email domains.
		inputFieldTemp = inputFieldTemp.Replace("gmail", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("hotmail", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("penis", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("vagina", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("asshole", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("fuck", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("bitch", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("shit", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("cock", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("twat", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("slut", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("dick", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("cunt", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("nigga", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("nigger", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("pussy", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("bastard", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("fag", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("gay", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("sex", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("fuk", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("fck", checkWith);

		inputFieldTemp = inputFieldTemp.Replace("whore", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("negro", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("niga", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("sperm", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("slag", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("horny", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("porn", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("wanker", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("shag", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("hump", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("clit", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("fanny", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("pervert", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("pedophile", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("queer", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("anus", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("blowjob", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("handjob", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("gollywog", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("dildo", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("assraped", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("bumraped", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("incest", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("jailbait", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("jerk", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("jizz", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("knobhead", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("ladyboy", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("muff", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("tampon", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("paedo", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("racist", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("rimjob", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("testicle", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("tranny", checkWith);
		inputFieldTemp = inputFieldTemp.Replace("virgin", checkWith);

		// END INPUT REPLACEMENTS
		if(inputFieldTemp.Contains(checkWith))
			inputField = inputFieldTemp.Replace(checkWith, replaceWith);
	}

	public void Main () {
	}
}
