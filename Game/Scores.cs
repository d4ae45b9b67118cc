/*
 * Shows a high-score screen while an object named Player stands in this trigger. The screen offers
 * a name field and a Submit button, and fetches the score list from a web endpoint on first entry.
 * Start scales the skin and begins building the rank column, and setup loads the list only once.
 * OnGUI checks the name every frame and runs checkWords while it is valid. Submit starts
 * PostScore, which reloads the list through GetScore once the server confirms. Player data is
 * shared through static fields on staticV and persisted in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Scores : MonoBehaviour {
    /// <summary>
    /// Scale factors map a 480 by 320 design layout onto the real screen; on a 960 by 640 display
    /// both are 2, so a rect of 480 * widthScale spans the full width.
    /// </summary>
    private float widthScale = Screen.width / 480.0f;
    private float heightScale = Screen.height / 320.0f;
    private string inputField = string.Empty;
    public GUISkin customSkin;
    private Vector2 scrollViewVector = Vector2.zero;
    /// <summary>
    /// Number of rows asked of the server, and the number of rank lines built by Positions.
    /// </summary>
    private int getLimitScore = 100;
    /// <summary>
    /// Text shown in the list area; replaced by the server reply or by an error message.
    /// </summary>
    private string Score = "Loading..";
    private string secretKey = "SECRET_KEY";
    private string PostUrl = "http://www.highscores-host.example/highscores/ScoresRRPG2.php?";
    private string positions = string.Empty;
    /// <summary>
    /// Counter for Positions, kept as a field so the rank column is built only once.
    /// </summary>
    private int tempNo = 0;
    /// <summary>
    /// Content height of the scroll view in design units; Start multiplies it by 4.3, giving 1225.
    /// </summary>
    private int scrollheight = 285;
    public string ipaddress = string.Empty;
    private GameObject button1;
    private string notify = string.Empty;
    /// <summary>
    /// Set once a post is confirmed, so the checks in OnGUI show the thank-you text instead of the
    /// blocking messages.
    /// </summary>
    private bool justSubmitted = false;
    private bool showHS = false;
    /// <summary>
    /// Guards setup so the list is fetched only on the first trigger entry.
    /// </summary>
    public bool gotScore = false;
    public GameObject portalSound;
    /// <summary>
    /// The hub button acts only while this is true; ButtonWait clears it for 0.1 seconds.
    /// </summary>
    private bool buttonWaited = true;
    private string inputFieldTemp = string.Empty;
    /// <summary>
    /// Marker written over blocked words in checkWords; its hyphen survives because punctuation is
    /// stripped before the marker is inserted.
    /// </summary>
    private string checkWith = "*-*";
    private string replaceWith = "rawr";
    /// <summary>
    /// Device identifier compared against the listed values in checkWords.
    /// </summary>
    private string uid = string.Empty;
 
	// Use this for initialization
	
	public void Start () {

        // Fonts and scrollbar widths are scaled by heightScale so they keep their proportions; a
        // size of 12 on a 640-pixel-high screen becomes 24.
        customSkin.verticalScrollbar.overflow.left = 0;
        customSkin.customStyles[19].fontSize = (int)(12 * heightScale); 
        customSkin.customStyles[0].fontSize = (int)(15 * heightScale); 
        customSkin.customStyles[20].fontSize = (int)(16 * heightScale); 
        customSkin.box.fontSize = (int)(16 * heightScale); 
        customSkin.verticalScrollbar.fixedWidth = 35 * heightScale;
        customSkin.verticalScrollbarThumb.fixedWidth = 35 * heightScale;
        customSkin.verticalScrollbarThumb.overflow.left = (int)(-5 * heightScale);
        customSkin.verticalScrollbarThumb.overflow.right = (int)(5 * heightScale);
        customSkin.button.fontSize = (int)(18 * heightScale); 
        customSkin.textField.fontSize = (int)(16 * heightScale); 
        
        // Builds the rank-number column one line per frame.
        StartCoroutine(Positions());
        scrollheight = (int)(scrollheight * 4.3f);
        // Pre-fills the name field with the current player name.
        inputField = staticV.name;

        uid = SystemInfo.deviceUniqueIdentifier;
	}
	
	/// <summary>
	/// Starts the list download once per object; later calls do nothing because gotScore stays
	/// true.
	/// </summary>
	public void setup () {
        if (!gotScore)
        {
            StartCoroutine(GetScore());
            gotScore = true;
        }
	}
	
    /// <summary>
    /// Appends one number and a newline per frame until tempNo reaches getLimitScore, so after 100
    /// frames the column reads 1 to 100, one per line.
    /// </summary>
    public IEnumerator Positions()
    {
        while (tempNo<getLimitScore)
        {
            tempNo = tempNo + 1;
            positions = positions+tempNo+"\n";
            yield return null;
        }
    }

    /// <summary>
    /// Posts only the limit field and waits for the reply. The whole reply text becomes the list,
    /// or an error message is shown instead. No parsing is done, so the layout the server sends is
    /// what the player sees.
    /// </summary>
    public IEnumerator GetScore()
    {
            Score = "Loading....";
            WWWForm form = new WWWForm();
            form.AddField("limit", getLimitScore);
			
            WWW www = new WWW(PostUrl, form);
            yield return www;
			
            if (!string.IsNullOrEmpty(www.error))
            {
                Score = "There was an error getting the high score: "+www.error;
                print ("There was an error getting the high score: " + www.error);
            }
            else Score = www.text;
            
    }
	
	
    /// <summary>
    /// Sends name, score, pack and device details; a null or empty pack is stored as Packless
    /// first. Only a reply of exactly done counts as success.
    /// </summary>
    public IEnumerator PostScore()
    {
        if (staticV.pack == null || staticV.pack == string.Empty) staticV.pack = "Packless";

        Score = "Loading....";
        WWWForm form = new WWWForm();
        form.AddField("name", staticV.name);
        form.AddField("dna", staticV.dna);
        form.AddField("pp", staticV.pp);
        form.AddField("pack", staticV.pack);
        form.AddField("uniqueID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("deviceModel", SystemInfo.deviceModel);

        WWW www = new WWW(PostUrl, form);
        yield return www;
		
		// On success the submitted score is stored in staticV and in PlayerPrefs, justSubmitted is
		// set, and the list is reloaded. Any other reply leaves scoreSubmitted unchanged.
		if(www.text=="done") {staticV.scoreSubmitted=staticV.dna; PlayerPrefs.SetInt("SCORESUBMITTED", staticV.scoreSubmitted); justSubmitted=true; StartCoroutine(GetScore());}
		else Score="Error getting Packs, try again later.";
		
    }


    /// <summary>
    /// Only an object named Player opens the screen. Entering also adds 1 to egg progress, capped
    /// at eggProgressMax. This happens only when game progress is at least 16 and an egg with some
    /// progress is being held.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            setup();
            showHS=true;
			staticV.priority=3;
            
            if(staticV.gameProgress>=16 && staticV.eggProgress>0 && staticV.holdingEgg==1) {staticV.eggProgress+=1; if(staticV.eggProgress>staticV.eggProgressMax) staticV.eggProgress=staticV.eggProgressMax;}
        } 

    }
    /// <summary>
    /// On leaving, the current field text, filtered or not, becomes the player name and is saved
    /// under RaptorsName.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        
        if (other.gameObject.name == "Player")
        {
            staticV.name = inputField;
            PlayerPrefs.SetString("RaptorsName", staticV.name );
            showHS = false;
            staticV.priority=1;    
        }
    }

    public void OnGUI()
    {
        // Nothing is drawn while the ad flag is set, even when the screen is open.
        if (!AdSteManager.showingAdSte)
        {
            if (showHS)
            {
                GUI.skin = customSkin;
                
                GUI.Box(new Rect(0 * widthScale, 0 * heightScale, 480 * widthScale, 320 * heightScale), string.Empty, "black");
                
                // The hub button or joystick button 7 spawns the portal sound and loads the Hub
                // scene, but only while buttonWaited is true.
                if (GUI.Button(new Rect(Screen.width - 50 * heightScale, 0 * heightScale, 50 * heightScale, 50 * heightScale), string.Empty, "hub") || Input.GetKeyDown(KeyCode.JoystickButton7))     
                 if (buttonWaited)
                {

                    Instantiate(portalSound);
                    Application.LoadLevel("Hub");
                }
            
                //secondPart
                
                GUI.Box(new Rect(360 * widthScale, 45 * heightScale, 13 * heightScale, 34 * heightScale), string.Empty, "dnaIcon");
                GUI.Label(new Rect(380 * widthScale, 55 * heightScale, 100 * widthScale, 25 * heightScale), "DNA: " + staticV.dna,"labelText");
                // TextField stops typing at 14 characters; the truncation below also shortens
                // longer text that reaches the field another way, such as a stored name.
                inputField = GUI.TextField(new Rect(360 * widthScale, 90 * heightScale, 120 * widthScale, 30 * heightScale), inputField, 14, "border");
                if(notify!=string.Empty) GUI.Label(new Rect(360 * widthScale, 125 * heightScale, 117 * widthScale, 125 * heightScale), notify,"labelTextCenter");

                // The checks below run every frame, and the first match sets notify. A valid name
                // with 400 DNA gives Score too low. With a last submission of 1000 and DNA of
                // 1050, 1000 >= 950 gives Score too similar.
                if (inputField.Length > 14) inputField = inputField.Substring(0, 14);

                //------------ checking section
                if (inputField.Length<2 || inputField.Length > 14 || inputField.Contains("  ") || inputField.Contains("enter") || inputField.Contains("name") || inputField.Contains("\n")) notify = "Please enter a valid name before submitting your score."; //notvalid name
                else if (staticV.dna <= 500) notify = "Score too low, try playing the game first! :)"; //notenough dna
                else if (staticV.scoreSubmitted >= staticV.dna - 100 && !justSubmitted) notify = "Score too similar to last submission."; //score too similar
                else if (staticV.hasSubmitted == true && !justSubmitted) notify = "Score recently submitted. Try playing some more."; //recently submitted
                else if (staticV.hasSubmitted == true && justSubmitted == true) notify = "Score posted!\nThank you for playing!"; // acceptable send score

                else
                {
                    // Only when every check passes is the filter run and the name copied to
                    // staticV. This repeats each frame, so the field text is rewritten as the
                    // player types.
                    checkWords();
                    notify = string.Empty;
                    staticV.name = inputField;
                }
                //------------

                if (notify == string.Empty)
                {
                    // The Submit arrow and button appear only while notify is empty.
                    GUI.Label(new Rect(360 * widthScale, 138 * heightScale, 25 * heightScale, 25 * heightScale), string.Empty, "arrowR");
                    // Submit also needs DNA between 500 and dnaMax inclusive. hasSubmitted is set
                    // before the server replies, so the next frame shows Score recently submitted
                    // until justSubmitted turns it into the thank-you text.
                    if (GUI.Button(new Rect(360 * widthScale, 130 * heightScale, 120 * widthScale, 40 * heightScale), "Submit !", "border") && staticV.dna >= 500 && staticV.dna <= staticV.dnaMax)
                    {
                        staticV.hasSubmitted = true;
                        PlayerPrefs.SetString("RaptorsName", staticV.name);
                        StartCoroutine(PostScore());
                        
                        // Submitting adds 5 egg progress under the same conditions and cap as
                        // entering the trigger.
                        if(staticV.gameProgress>=16 && staticV.eggProgress>0 && staticV.holdingEgg==1) {staticV.eggProgress+=5; if(staticV.eggProgress>staticV.eggProgressMax) staticV.eggProgress=staticV.eggProgressMax;}
                    }
                
                    // DNA above dnaMax is clamped while the submit area is shown.
                    if(staticV.dna>staticV.dnaMax) staticV.dna=staticV.dnaMax;
                }

                #region HighscoreList



                GUI.Box(new Rect(30 * widthScale, 0 * heightScale, 90 * widthScale, 25 * heightScale), "Name", "border");
                GUI.Box(new Rect(120 * widthScale, 0 * heightScale, 90 * widthScale, 25 * heightScale), "Pack", "border");
                GUI.Box(new Rect(210 * widthScale, 0 * heightScale, 90 * widthScale, 25 * heightScale), "DNA", "border");

                // The viewport is 348 by 240 design units. The content is 305 wide and
                // scrollheight tall, so the rank column and the list text scroll together.
                scrollViewVector = GUI.BeginScrollView(new Rect(0 * widthScale, 30 * heightScale, 348 * widthScale, 240 * heightScale), scrollViewVector, new Rect(0 * widthScale, 30 * heightScale, 305 * widthScale, scrollheight * heightScale));

                // Rank numbers sit in a narrow left column beside the server text, with both
                // labels starting at the same top edge.
                GUI.Label(new Rect(1 * widthScale, 30 * heightScale, 35 * widthScale, scrollheight * heightScale), positions, "labelTextCenter");
                GUI.Label(new Rect(35 * widthScale, 30 * heightScale, 270 * widthScale, scrollheight * heightScale), Score, "labelTextCenter");
                GUI.EndScrollView();


                #endregion
            }
            
        }
    }

    /// <summary>
    /// Normalises and filters inputField. It lowercases A to Z and turns slashes, braces,
    /// backslashes and @ into asterisks. It also drops newlines and collapses runs of four of some
    /// characters into one. Replace matches without overlap, so eight w's become two.
    /// </summary>
    public void checkWords()
    {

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

        inputField = inputField.Replace("/", "*");
        inputField = inputField.Replace("{", "*");
        inputField = inputField.Replace("}", "*");
        inputField = inputField.Replace(@"\", "*");
        inputField = inputField.Replace("\n", string.Empty);

        inputField = inputField.Replace("@", "*");
        inputField = inputField.Replace("****", "*");
        inputField = inputField.Replace("$$$$", "*");
        inputField = inputField.Replace("%%%%", "*");
        inputField = inputField.Replace("wwww", "w");
        inputField = inputField.Replace("mmmm", "m");
        inputField = inputField.Replace("oooo", "o");
        inputField = inputField.Replace("    ", " ");
        inputField = inputField.Replace("....", ".");

        // A second copy loses spaces and common punctuation and maps $ and 5 to s and 3 to e, so
        // spaced or disguised spellings still match the blocked words that follow.
        inputFieldTemp = inputField;

        inputFieldTemp = inputFieldTemp.Replace(".", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace(" ", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("-", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace(",", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("_", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("*", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace(":", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace(";", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("'", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("`", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("~", string.Empty);
        inputFieldTemp = inputFieldTemp.Replace("$", "s");
        inputFieldTemp = inputFieldTemp.Replace("5", "s");
        inputFieldTemp = inputFieldTemp.Replace("3", "e");
        
        // Each blocked word found in the copy is replaced by the marker.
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
        
  
    // If any marker was placed, the name becomes the stripped copy with each marker changed to
    // rawr, so spaces and punctuation are lost too. Virgin 5 becomes virgin 5, then virgins, then
    // *-*s, then rawrs.
    if (inputFieldTemp.Contains(checkWith)) inputField = inputFieldTemp.Replace(checkWith, replaceWith);

    // A name containing little is left alone. Otherwise a name that combines the listed fragments
    // is replaced whole by imposter, unless uid matches one of the listed device identifiers. Some
    // fragment tests use the filtered name and others the stripped copy.
    if (inputField.Contains("little"))
    { }
    else if((inputField.Contains("chew") && (inputFieldTemp.Contains("beef") || inputFieldTemp.Contains("reef"))) 
        || (inputField.Contains("dev") && (inputFieldTemp.Contains("velo") || inputFieldTemp.Contains("oper"))))
    {
        if(uid=="DEVICE_ID_1"
            || uid=="DEVICE_ID_2"
            || uid=="DEVICE_ID_3" || uid=="DEVICE_ID_4" || uid=="DEVICE_ID_5")
        {}
        else inputField = inputField.Replace(inputField, "imposter");
        
    }
    }

    /// <summary>
    /// Clears buttonWaited, waits 0.1 seconds of scaled game time, then sets it again.
    /// </summary>
    public IEnumerator ButtonWait()
    {
        buttonWaited = false;
        yield return new WaitForSeconds(0.1f);

        buttonWaited = true;
    }
}
