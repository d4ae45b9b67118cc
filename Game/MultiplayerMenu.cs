/*
 * Drives an in-world multiplayer menu that opens when the player enters a trigger and steps
 * through screens held in mState: terms, ban notice, version and server-address checks, name
 * entry, server browser and host setup. Start, setup and the trigger callbacks choose the screen,
 * and OnGUI draws it on each GUI pass and reacts to buttons and keys. The coroutines GetVC, GetIP
 * and completed post to two web endpoints and advance state and checkStatus, which OnGUI reads to
 * show progress. Once a name is chosen, connectMS points the master server at the fetched or
 * default address and polls the host list, which OnGUI filters and lists; hosting goes through
 * findNLL and then registerHost. checkWords rewrites the typed name on every pass before it is
 * validated, and shared values live in staticV and PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class MultiplayerMenu : MonoBehaviour
{
    /// <summary>
    /// Endpoint GetVC posts the section field to; the reply body must be a float version number.
    /// </summary>
    private string VCUrl = "http://games.example/VersionControl/VersionControl.php?";
    /// <summary>
    /// Endpoint GetIP posts the game field to; a non-empty reply body is stored verbatim as
    /// staticV.serverIP.
    /// </summary>
    private string IPUrl = "http://games.example/Servers/ServerIP.php?";
    /// <summary>
    /// Value sent as the section field by GetVC and as the game field by GetIP.
    /// </summary>
    private string game = "rpg";
    /// <summary>
    /// Progress code of the check screen, written by GetVC, GetIP and completed: 0 started, 1
    /// version request error, 2 unreadable version reply, 3 version okay, 4 version too old, 5
    /// address request error, 6 empty address reply, 7 address received, 8 all done, 9 address
    /// request pending.
    /// </summary>
    private int state;
    /// <summary>
    /// Heading of the check screen; OnGUI rewrites it from state on each pass, except in state 0.
    /// </summary>
    private string status = "Checking version...";
    /// <summary>
    /// Layout scale against a 480 by 320 design size. On a 960 by 640 screen both are 2, so a
    /// 40-unit button is drawn 80 pixels wide. Most rectangles use heightScale on both axes so
    /// elements keep their proportions.
    /// </summary>
    private float widthScale = Screen.width / 480f;
    private float heightScale = Screen.height / 320f;
    /// <summary>
    /// False for three seconds after wait() starts. It hides the retry button and the host-list
    /// join buttons, so one click cannot start repeated retries or connects.
    /// </summary>
    private bool hasWaited = true;
    public GUISkin customSkin;
    public int retries;
    public GameObject parentM;
    /// <summary>
    /// Debounce flag that ButtonWait clears for 0.1 s. OnGUI runs several times per frame and
    /// Input.GetKeyDown stays true for that whole frame, so without this flag one key press could
    /// fire a handler more than once.
    /// </summary>
    private bool buttonWaited = true;
    public GameObject portalSound;
    public GameObject buttonSound;
    /// <summary>
    /// Whether the menu is drawn at all; the trigger callbacks set and clear it, and the deny
    /// buttons clear it.
    /// </summary>
    private bool showMP;
    /// <summary>
    /// Tick counter for the check screen: 1 nothing done, 2 version reply parsed, 3 address step
    /// done, 4 all done. OnGUI shows the first tick as accepted above 1 and the second above 2.
    /// </summary>
    private int checkStatus = 1;
    /// <summary>
    /// Screen that OnGUI draws: 0 terms, 1 ban notice, 2 checks, 3 name entry, 4 server browser, 5
    /// host setup.
    /// </summary>
    private int mState;
    /// <summary>
    /// Set once the player confirms a name, so setup goes straight to the server browser instead of
    /// name entry.
    /// </summary>
    private bool nameChosen;
    /// <summary>
    /// Maximum name length, passed to GUI.TextField and checked again during validation.
    /// </summary>
    private int maxInput = 13;
    private string inputField = string.Empty;
    private string inputFieldTemp = string.Empty;
    /// <summary>
    /// 1 when the typed name passes validation; only then does the name screen show the continue
    /// arrow.
    /// </summary>
    private int nameStatus;
    /// <summary>
    /// Marker that checkWords puts in place of each blocked word; any occurrence of it flags the
    /// name.
    /// </summary>
    private string checkWith = "*-*";
    /// <summary>
    /// Text that replaces each marker in a flagged name.
    /// </summary>
    private string replaceWith = "rawr";
    /// <summary>
    /// Height in layout units of the drawn host rows, 45 per listed host; it sizes the scroll
    /// content.
    /// </summary>
    private int windowSize;
    private Vector2 scrollViewVector = Vector2.zero;
    private GUIStyle none;
    /// <summary>
    /// Host-list filter state, compared literally against "On" and "Off".
    /// </summary>
    private string filterStatus = "Off";
    private string filterText = string.Empty;
    /// <summary>
    /// Message shown on the server browser; connection failures overwrite it.
    /// </summary>
    private string networkStatus = "Join a players game by clicking an arrow.\n\nFilter shows compatible joinable games.";
    /// <summary>
    /// Starts true. TestConnection is polled on each GUI pass only while this is false, and it
    /// stays false while the result is undetermined or not final.
    /// </summary>
    private bool doneTesting = true;
    private ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;
    private bool useNat;
    private bool probingPublicIP;
    private bool forceTest;
    /// <summary>
    /// Connectivity tag made of spaces and published as the host comment: one space fully
    /// connectable, two port-restricted NAT, three symmetric NAT, four error or blocked ports.
    /// Empty means no result yet and keeps the host screen's continue button hidden.
    /// </summary>
    private string connectionType = string.Empty;
    private string connectionInfo = "Testing...";
    /// <summary>
    /// Player count chosen on the host screen; it cycles between 5 and playerMax.
    /// </summary>
    private int playerAmount = 10;
    private int playerMax = 32;
    private string testMessage = "Checking Connection..";
    private float timer;
    /// <summary>
    /// Port the local server listens on when hosting.
    /// </summary>
    private int serverPort = 25013;
    public NetworkLevelLoad networkLevelLoad;
    public GameObject networkLL;
    /// <summary>
    /// Device identifier read in Start; checkWords compares it with a fixed list to allow the
    /// reserved names.
    /// </summary>
    private string uid = string.Empty;

    /// <summary>
    /// Shows parentM only while staticV.gameProgress is between 7 and 11 inclusive and hides it
    /// otherwise. When no parentM is assigned, nothing changes.
    /// </summary>
    public virtual void Awake()
    {
        if (parentM)
            if (staticV.gameProgress < 7 || staticV.gameProgress > 11)
                parentM.SetActive(false);
            else
                parentM.SetActive(true);
    }

    /// <summary>
    /// Sets the default connectivity and keeps the app running in the background so network traffic
    /// continues while unfocused. It then scales skin fonts and scrollbar sizes by heightScale (14
    /// × 2 = 28 at 640 pixels high), normalises the stored name and saves the current stats.
    /// </summary>
    public virtual void Start()
    {
        // Default tag and label until TestConnection reports a result.
        connectionType = "   ";
        connectionInfo = "Connectable";
        Application.runInBackground = true;
        customSkin.customStyles[42].fontSize = (int)(14f * heightScale);
        customSkin.customStyles[19].fontSize = (int)(12f * heightScale);
        customSkin.customStyles[20].fontSize = (int)(13f * heightScale);
        customSkin.customStyles[27].fontSize = (int)(13f * heightScale);
        customSkin.verticalScrollbar.fixedWidth = 35f * heightScale;
        customSkin.verticalScrollbarThumb.fixedWidth = 40f * heightScale;
        customSkin.verticalScrollbar.overflow.left = (int)(-20f * heightScale);
        customSkin.verticalScrollbarThumb.overflow.left = (int)(-11f * heightScale);
        customSkin.verticalScrollbarThumb.overflow.right = (int)(2f * heightScale);
        // The null test sits before the Contains calls, so short-circuiting keeps Contains from
        // running on null. The replacement "enter name" contains both "enter" and "name", so the
        // name screen rejects it until the player types something else.
        if (staticV.name == string.Empty || staticV.name == " " || staticV.name == null || staticV.name.Contains("  ") || staticV.name.Contains("name") || staticV.name.Contains("enter"))
            staticV.name = "enter name";
        inputField = staticV.name;
        uid = SystemInfo.deviceUniqueIdentifier;
        save();
    }

    /// <summary>
    /// Writes the current stats and name to PlayerPrefs, then flushes them with PlayerPrefs.Save.
    /// </summary>
    public virtual void save()
    {
        PlayerPrefs.SetFloat("HEALTH", staticV.healthAmount);
        PlayerPrefs.SetFloat("HUNGER", staticV.hungerAmount);
        PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
        PlayerPrefs.SetString("PACK", staticV.pack);
        PlayerPrefs.SetInt("PP", staticV.pp);
        PlayerPrefs.SetString("RaptorsName", staticV.name);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Turns the host-list filter on half a second after the master server settings are applied.
    /// </summary>
    public virtual IEnumerator autoFilter()
    {
        yield return new WaitForSeconds(0.5f);
        filterStatus = "On";
    }

    /// <summary>
    /// Chooses the screen once terms or a name are accepted. Without accepted terms it shows the
    /// terms. A temporary or full ban withdraws acceptance and shows the ban notice. If a remote
    /// version was already fetched and is not newer (remoteVersion 0 counts as not fetched), the
    /// checks are skipped. Otherwise GetVC starts the checks from scratch.
    /// </summary>
    public virtual void setup()
    {
        if (staticV.readTerms)
            if (staticV.tempBan == 1 || staticV.fullBan == 1)
            {
                // Clearing readTerms makes the next setup call show the terms again.
                staticV.readTerms = false;
                mState = 1;
            }
            else if (staticV.thisVersion >= staticV.remoteVersion && staticV.remoteVersion != 0)
            {
                mState = 2;
                state = 8;
                // Marks every tick done because the checks already passed on an earlier visit.
                checkStatus = 2;
                checkStatus = 3;
                checkStatus = 4;
                if (nameChosen)
                {
                    mState = 4;
                    // connectMS applies the master server address and begins polling the host
                    // list.
                    StartCoroutine_Auto(connectMS());
                }
                else
                    mState = 3;
            }
            else
            {
                // Resets progress so the check screen starts from the first tick while GetVC runs.
                mState = 2;
                state = 0;
                checkStatus = 1;
                StartCoroutine_Auto(GetVC());
            }
        else
            mState = 0;
    }

    /// <summary>
    /// Opens the menu when an object named "Player" enters the trigger. It resets to the terms
    /// screen and clears the name choice, and setup moves on from there. From gameProgress 16
    /// onward, with the egg held and eggProgress above 0, each entry also adds one to eggProgress,
    /// capped at eggProgressMax.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            networkStatus = "Join a players game by clicking an arrow.\n\nFilter shows compatible joinable games.";
            showMP = true;
            staticV.priority = 3;
            mState = 0;
            nameChosen = false;
            nameStatus = 0;
            setup();
            if (staticV.gameProgress >= 16f && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
            {
                staticV.eggProgress++;
                if (staticV.eggProgress > staticV.eggProgressMax)
                    staticV.eggProgress = staticV.eggProgressMax;
            }
        }
    }

    /// <summary>
    /// Closes the menu when the player leaves and resets the same fields, so banned players must
    /// accept the terms again on their next visit.
    /// </summary>
    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            networkStatus = "Join a players game by clicking an arrow.\n\nFilter shows compatible joinable games.";
            showMP = false;
            mState = 0;
            nameChosen = false;
            nameStatus = 0;
            staticV.priority = 1;
            if (staticV.tempBan == 1 || staticV.fullBan == 1)
                staticV.readTerms = false;
        }
    }

    /// <summary>
    /// Draws the current screen only while showMP is set and AdSteManager.showingAdSte is false.
    /// The black backdrop and the hub button appear on every screen. The narrow left panel appears
    /// on all screens except the browser, which draws its own wider one.
    /// </summary>
    public virtual void OnGUI()
    {
        if (!AdSteManager.showingAdSte && showMP)
        {
            // Developer builds always count as fully connectable.
            if (staticV.isDev)
            {
                connectionType = " ";
                connectionInfo = "Connectable";
            }
            if (!doneTesting)
                TestConnection();
            GUI.skin = customSkin;
            GUI.Box(new Rect(0f * widthScale, 0f * heightScale, 480f * widthScale, 320f * heightScale), string.Empty, "black");
            if (mState != 4)
                GUI.Box(new Rect(0f * heightScale, 0f * heightScale, 140f * heightScale, 280f * heightScale), string.Empty, "descOverlay");
            // The hub button or joystick button 7 disconnects, unregisters any host, withdraws a
            // banned player's acceptance, plays the portal sound and loads the Hub scene.
            if (GUI.Button(new Rect(Screen.width - 50f * heightScale, 0f * heightScale, 50f * heightScale, 50f * heightScale), string.Empty, "hub") || Input.GetKeyDown(KeyCode.JoystickButton7))
                if (buttonWaited)
                {
                    StartCoroutine_Auto(ButtonWait());
                    Network.Disconnect();
                    MasterServer.UnregisterHost();
                    staticV.priority = 1;
                    if (staticV.tempBan == 1 || staticV.fullBan == 1)
                        staticV.readTerms = false;
                    UnityEngine.Object.Instantiate(portalSound);
                    Application.LoadLevel("Hub");
                }
            // Terms screen: deny closes the menu, and accept records acceptance and calls setup to
            // move on.
            if (mState == 0)
            {
                GUI.Label(new Rect(10f * heightScale, 15f * heightScale, 120f * heightScale, 200f * heightScale), "Terms\n\nBy clicking accept you agree to:\n\n- Not use offensive or adult language in chat or as your name.\n- To not alter game files in an attempt to cheat.\n\nBreaking these may result in a permanent ban from ALL the Developers games.", "labelTextCenter");
                if (GUI.Button(new Rect(20f * heightScale, 225f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny") || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Q))
                    if (buttonWaited)
                    {
                        showMP = false;
                        staticV.priority = 1;
                        StartCoroutine_Auto(ButtonWait());
                    }
                if (GUI.Button(new Rect(80f * heightScale, 225f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "accept") || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E))
                    if (buttonWaited)
                    {
                        staticV.readTerms = true;
                        setup();
                        StartCoroutine_Auto(ButtonWait());
                    }
            }
            else if (mState == 1)
            {
                // A full ban takes precedence over a temporary one for the text; the only action
                // is deny, which closes the menu.
                if (staticV.fullBan == 1)
                    GUI.Label(new Rect(10f * heightScale, 15f * heightScale, 120f * heightScale, 200f * heightScale), "Permanently banned\n\n- You have either been repeatedly using offensive or adult language.\n\n- Or altering game files in an attempt to cheat.\n\nThis may result in you being banned from all the Developers games.", "labelTextCenter");
                else if (staticV.tempBan == 1)
                    GUI.Label(new Rect(10f * heightScale, 15f * heightScale, 120f * heightScale, 200f * heightScale), "Temporary banned for:\n\n- Using offensive or adult language.\n\nSome players are very young, so please be aware of that!\n\n- Or altering game files in an attempt to cheat.\n\nThis is a warning, if you carry on it may result in you being banned from all the Developers games.", "labelTextCenter");
                if (GUI.Button(new Rect(50f * heightScale, 225f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny") || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Q))
                    if (buttonWaited)
                    {
                        showMP = false;
                        staticV.priority = 1;
                        StartCoroutine_Auto(ButtonWait());
                    }
            }
            else if (mState == 2)
            {
                // Check screen: two ticks and a status line built from state and checkStatus.
                GUI.Label(new Rect(10f * heightScale, 15f * heightScale, 120f * heightScale, 40f * heightScale), status, "labelTextCenter");
                // checkStatus reaches 2 whenever GetVC parses a version, whether it is old or
                // current.
                if (checkStatus > 1 || state == 3)
                    GUI.Box(new Rect(20f * heightScale, 60f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "accept");
                else
                    GUI.Box(new Rect(20f * heightScale, 60f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny");
                // The second tick also shows once GetIP has finished without a request error
                // (states 6 to 8).
                if (checkStatus > 2 || state == 8 || state == 7 || state == 6)
                    GUI.Box(new Rect(80f * heightScale, 60f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "accept");
                else
                    GUI.Box(new Rect(80f * heightScale, 60f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny");
                // Retry is offered only after a request error or an unreadable version reply
                // (states 1, 2 and 5). It restarts from GetVC even when only the address step
                // failed, and wait() hides the button for 3 s.
                if (state == 1 || state == 2 || state == 5)
                {
                    if (hasWaited)
                        if (GUI.Button(new Rect(45f * heightScale, 200f * heightScale, 50f * heightScale, 50f * heightScale), string.Empty, "restart") || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.R))
                        {
                            status = "Retrying..";
                            checkStatus = 1;
                            state = 0;
                            audio.Play();
                            StartCoroutine_Auto(wait());
                            StartCoroutine_Auto(GetVC());
                            StartCoroutine_Auto(retrying());
                        }
                    GUI.Label(new Rect(10f * heightScale, 125f * heightScale, 120f * heightScale, 65f * heightScale), "Check your internet connection.", "labelTextCenter");
                }
                // Maps state to the heading; state 0 leaves whatever text the caller set, such as
                // "Retrying..".
                if (state == 1 || state == 2)
                    status = "Version check\nfailed.";
                else if (state == 3)
                    status = "Version okay!";
                else if (state == 4)
                    status = "Old version,\nplease update.";
                else if (state == 5)
                    status = "Server check\nfailed.";
                else if (state == 7 || state == 6)
                    status = "Server check\ncompleted!";
                else if (state == 8)
                    status = "Checking\ncompleted!";
                else if (state == 9)
                    status = "Checking\nserver...";
                newsGUI();
            }
            else if (mState == 3)
            {
                // Name screen; TextField stops typing at maxInput characters.
                inputField = GUI.TextField(new Rect(7f * widthScale, 20f * heightScale, 126f * heightScale, 40f * heightScale), inputField, maxInput, "border");
                GUI.Label(new Rect(10f * heightScale, 75f * heightScale, 120f * heightScale, 110f * heightScale), "Click above to enter a name.\n\nA green tick will appear along with the arrow button to continue if the name is okay.", "labelTextCenter");
                // The arrow uses nameStatus from the previous pass because validation runs further
                // down. Confirming saves the name, and setup then opens the browser through
                // connectMS.
                if (nameStatus == 0)
                    GUI.Box(new Rect(20f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny");
                else
                {
                    GUI.Box(new Rect(20f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "accept");
                    if (GUI.Button(new Rect(80f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowR") || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.R))
                        if (buttonWaited)
                        {
                            staticV.name = inputField;
                            save();
                            nameChosen = true;
                            setup();
                            StartCoroutine_Auto(ButtonWait());
                        }
                }
                // The filter is skipped for developers so the reserved names can be typed. It runs
                // before validation, so the rewritten name is what gets validated.
                if (!staticV.isDev)
                    checkWords();
                // Rejects names shorter than 2 or longer than maxInput, and names with a double
                // space, a newline, "name" or "enter"; "enter name" fails and "rex" passes.
                if (inputField.Length < 2 || inputField.Length > maxInput || inputField.Contains("  ") || inputField.Contains("name") || inputField.Contains("enter") || inputField.Contains("\n"))
                    nameStatus = 0;
                else
                    nameStatus = 1;
                newsGUI();
            }
            else if (mState == 4)
            {
                // Server browser: a status panel, the filter and host buttons, and a scrolling
                // host list.
                GUI.Box(new Rect(20f * heightScale, Screen.height / 2 - 90f * heightScale, 340f * heightScale, 180f * heightScale), string.Empty, "dORounded");
                GUI.Label(new Rect(203f * heightScale, Screen.height / 2 - 75f * heightScale, 142f * heightScale, 60f * heightScale), networkStatus, "labelTextSmall");
                GUI.Box(new Rect(0, 0, 200f * heightScale, 375f * heightScale), string.Empty, "descOverlay");
                GUI.Label(new Rect(205f * heightScale, 150f * heightScale, 95f * heightScale, 35f * heightScale), "Filter: " + filterStatus, "labelTextSmall");
                // Toggles the filter between "Off" and "On".
                if (GUI.Button(new Rect(300f * heightScale, 150f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "filter"))
                    if (buttonWaited)
                    {
                        audio.Play();
                        if (filterStatus == "Off")
                            filterStatus = "On";
                        else
                            filterStatus = "Off";
                        StartCoroutine_Auto(ButtonWait());
                    }
                GUI.Label(new Rect(205f * heightScale, 195f * heightScale, 95f * heightScale, 35f * heightScale), "Host Game ", "labelTextSmall");
                // Stops the periodic host-list refresh and moves to host setup.
                if (GUI.Button(new Rect(300f * heightScale, 195f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "host"))
                    if (buttonWaited)
                    {
                        CancelInvoke("refreshHostList");
                        mState = 5;
                        audio.Play();
                        StartCoroutine_Auto(ButtonWait());
                    }
                // Scroll content height is (windowSize + 50) × heightScale, so three listed hosts
                // give windowSize 135 and 185 units of content.
                scrollViewVector = GUI.BeginScrollView(new Rect(0f * heightScale, 15f * heightScale, 220f * heightScale, 305f * heightScale), scrollViewVector, new Rect(0, 0, 180f * heightScale, (windowSize + 50) * heightScale), GUIStyle.none, GUIStyle.none);
                int y = 0;
                // PollHostList returns the last list received from the master server; while it is
                // empty, a loading label is shown instead.
                HostData[] hosts = MasterServer.PollHostList();
                if (MasterServer.PollHostList().Length == 0)
                {
                    GUI.Label(new Rect(47f * heightScale, 0, 110f * heightScale, 35f * heightScale), "Loading list..", "labelTextLeft");
                }
                else
                {
                    int i = 0;
                    int length = hosts.Length;
                    while (i < length)
                    {
                        // With the filter on, the two checks together skip every host whose
                        // comment is not the one-space tag. Only fully connectable and developer
                        // hosts are listed.
                        if (filterStatus == "On" && ((connectionType != string.Empty && hosts[i].comment == "  " && connectionType == "   ") || (hosts[i].comment == "   " && connectionType == "  ") || (hosts[i].comment == "   " && connectionType == "   ") || hosts[i].comment == "    "))
                        {
                            i++;
                            continue;
                        }
                        if (filterStatus == "On" && hosts[i].comment != " ")
                        {
                            i++;
                            continue;
                        }
                        // Hosts registered under the name "developer" get a rosette.
                        if (hosts[i].gameName == "developer")
                            GUI.Box(new Rect(120f * heightScale, (y + 2) * heightScale, 30f * heightScale, 30f * heightScale), string.Empty, "rosette");
                        GUI.Label(new Rect(47f * heightScale, y * heightScale, 110f * heightScale, 35f * heightScale), hosts[i].gameName + "\n" + hosts[i].connectedPlayers + "/" + hosts[i].playerLimit, "labelTextLeft");
                        // Clicking a row runs findNLL so a level loader exists before the
                        // connection completes, connects, then starts wait(), which hides the join
                        // buttons for 3 s.
                        if (hasWaited)
                            GUI.Label(new Rect(150f * heightScale, y * heightScale, 35f * heightScale, 35f * heightScale), string.Empty, "arrowR");
                        if (hasWaited)
                            if (GUI.Button(new Rect(80f * heightScale, y * heightScale, 120f * heightScale, 35f * heightScale), string.Empty, "empty"))
                            {
                                networkStatus = "Connecting to\n" + hosts[i].gameName + "..";
                                findNLL();
                                Network.Connect(hosts[i]);
                                StartCoroutine_Auto(wait());
                            }
                        // Each row takes 45 units, and windowSize tracks the end of the last drawn
                        // row.
                        y += 45;
                        windowSize = y;
                        i++;
                    }
                }
                GUI.EndScrollView();
                // A narrow second scroll view with the same content height shares
                // scrollViewVector; assigning its result back keeps both views at the same offset.
                scrollViewVector = GUI.BeginScrollView(new Rect(0f * heightScale, 15f * heightScale, 35f * heightScale, 305f * heightScale), scrollViewVector, new Rect(0, 0, 35f * heightScale, (windowSize + 50) * heightScale), false, false);
                GUI.EndScrollView();
            }
            else if (mState == 5)
            {
                // Host setup: player count, connectivity label and continue.
                GUI.Label(new Rect(10f * heightScale, 15f * heightScale, 120f * heightScale, 40f * heightScale), "Max Players:\n\n" + playerAmount, "labelTextCenter");
                // Wraps the count: going below 5 jumps to playerMax (32), and going above 32
                // returns to 5.
                if (GUI.Button(new Rect(10f * heightScale, 32f * heightScale, 35f * heightScale, 35f * heightScale), string.Empty, "arrowL") || Input.GetKeyDown(KeyCode.Q))
                    if (buttonWaited)
                    {
                        playerAmount--;
                        if (playerAmount < 5)
                            playerAmount = playerMax;
                        StartCoroutine_Auto(ButtonWait());
                    }
                if (GUI.Button(new Rect(95f * heightScale, 32f * heightScale, 35f * heightScale, 35f * heightScale), string.Empty, "arrowR") || Input.GetKeyDown(KeyCode.E))
                    if (buttonWaited)
                    {
                        playerAmount++;
                        if (playerAmount > playerMax)
                            playerAmount = 5;
                        StartCoroutine_Auto(ButtonWait());
                    }
                GUI.Label(new Rect(10f * heightScale, 100f * heightScale, 120f * heightScale, 40f * heightScale), "Connection Status:\n" + connectionInfo, "labelTextCenter");
                // Continue appears only after a connectivity tag has been set.
                if (connectionType == string.Empty)
                    GUI.Box(new Rect(20f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "deny");
                else
                {
                    GUI.Box(new Rect(20f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "accept");
                    if (GUI.Button(new Rect(80f * heightScale, 200f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowR") || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.R))
                        if (buttonWaited)
                        {
                            connectionInfo = "Starting game..";
                            StartCoroutine_Auto(ButtonWait());
                            // findNLL must run first because registerHost calls
                            // networkLevelLoad.LoadMap.
                            findNLL();
                            registerHost();
                        }
                    GUI.Label(new Rect(10f * heightScale, 170f * heightScale, 120f * heightScale, 20f * heightScale), "Click to continue!", "labelTextCenter");
                }
                // Keeps polling the connection test while it has no final result.
                if (!doneTesting)
                    TestConnection();
                newsGUI();
            }
        }
    }

    /// <summary>
    /// Stores the tag in staticV.connection and starts the server with playerAmount − 1
    /// connections, so 10 players gives 9, the host filling the last place. It then registers with
    /// staticV.gameName as game type, the player name as game name and the tag as comment, which
    /// the browser filter reads, and loads the map. Developer builds always use NAT and register as
    /// "developer" with the one-space tag.
    /// </summary>
    public virtual void registerHost()
    {
        staticV.connection = connectionType;
        if (staticV.isDev)
        {
            Network.InitializeServer(playerAmount - 1, serverPort, true);
            MasterServer.RegisterHost(staticV.gameName, "developer", " ");
        }
        else
        {
            Network.InitializeServer(playerAmount - 1, serverPort, useNat);
            MasterServer.RegisterHost(staticV.gameName, staticV.name, connectionType);
        }
        networkLevelLoad.LoadMap();
    }

    /// <summary>
    /// Creates a level loader from the networkLL prefab when no object is tagged GameController. It
    /// then reads the NetworkLevelLoad component from the object named "NetworkLevelLoad(Clone)",
    /// the name Unity gives an instantiated copy of a prefab named NetworkLevelLoad. If no object
    /// has that name, Find returns null and the GetComponent call throws.
    /// </summary>
    public virtual void findNLL()
    {
        GameObject[] controllers = GameObject.FindGameObjectsWithTag("GameController");
        if (controllers.Length <= 0 || controllers == null)
            UnityEngine.Object.Instantiate(networkLL);
        networkLevelLoad = (NetworkLevelLoad)GameObject.Find("NetworkLevelLoad(Clone)").GetComponent(typeof(NetworkLevelLoad));
    }

    public virtual IEnumerator connectMS()
    {
        // With no fetched address, a fixed default master server and NAT facilitator are used.
        // Otherwise the address from GetIP is used with its own ports.
        if (staticV.serverIP == string.Empty || staticV.serverIP == null)
        {
            MasterServer.ipAddress = "203.0.113.10";
            MasterServer.port = 23469;
            Network.natFacilitatorIP = "203.0.113.10";
            Network.natFacilitatorPort = 50008;
        }
        else
        {
            Debug.Log("remote MS");
            MasterServer.ipAddress = staticV.serverIP;
            MasterServer.port = 23466;
            Network.natFacilitatorIP = staticV.serverIP;
            Network.natFacilitatorPort = 50005;
        }
        // Gives the new master server settings half a second before the first request.
        yield return new WaitForSeconds(0.5f);
        refreshHostList();
        // Cancelling first keeps repeated calls from stacking timers. The list is requested at
        // once, then every 10 s starting after 5 s.
        CancelInvoke("refreshHostList");
        InvokeRepeating("refreshHostList", 5, 10);
        Debug.Log("Master Server Info:" + MasterServer.ipAddress + ":" + MasterServer.port + ":" + staticV.gameName);
        StartCoroutine_Auto(autoFilter());
    }

    /// <summary>
    /// Requests the list only while the browser is open; the repeating invoke does nothing on other
    /// screens.
    /// </summary>
    public virtual void refreshHostList()
    {
        if (mState == 4)
            MasterServer.RequestHostList(staticV.gameName);
    }

    /// <summary>
    /// Unity calls this when the master server cannot be reached; buConnect switches to the backup
    /// address.
    /// </summary>
    public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        networkStatus = "Switched to backup server.";
        StartCoroutine_Auto(buConnect());
    }

    /// <summary>
    /// Concatenation turns the error into its enum name for comparison; codes not listed leave
    /// networkStatus unchanged.
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError info)
    {
        string error = string.Empty + info;
        if (error == "ConnectionFailed")
            networkStatus = "Connection\nfailed";
        else if (error == "TooManyConnectedPlayers")
            networkStatus = "Server\nfull";
        else if (error == "AlreadyConnectedToServer")
            networkStatus = "Disconnect and try again";
        else if (error == "AlreadyConnectedToAnotherServer")
            networkStatus = "Disconnect and try again";
        else if (error == "InternalDirectConnectFailed")
            networkStatus = "Same Network error";
        else if (error == "NATTargetNotConnected")
            networkStatus = "Cannot\nconnect";
        else if (error == "NATTargetConnectionLost")
            networkStatus = "Cannot\nconnect";
        else if (error == "NATPunchthroughFailed")
            networkStatus = "Cannot\nconnect";
    }

    /// <summary>
    /// Drops any connection and hosted game, then clears the cached host list so entries from the
    /// failed server are not shown. It then points the master server and NAT facilitator at the
    /// backup address and repeats the polling setup of connectMS.
    /// </summary>
    public virtual IEnumerator buConnect()
    {
        Network.Disconnect();
        MasterServer.UnregisterHost();
        MasterServer.ClearHostList();
        Network.Connect("203.0.113.20", 23466);
        MasterServer.ipAddress = "203.0.113.20";
        MasterServer.port = 23466;
        Network.natFacilitatorIP = "203.0.113.20";
        Network.natFacilitatorPort = 50005;
        yield return new WaitForSeconds(0.5f);
        refreshHostList();
        CancelInvoke("refreshHostList");
        InvokeRepeating("refreshHostList", 5, 10);
        Debug.Log("Master Server Info:" + MasterServer.ipAddress + ":" + MasterServer.port + ":" + staticV.gameName);
        StartCoroutine_Auto(autoFilter());
    }

    /// <summary>
    /// Waits 1 s, then posts. The reply is parsed with the invariant culture, so "1.5" reads the
    /// same on devices that use a comma as decimal separator. A request error gives state 1, and an
    /// empty or non-numeric reply gives state 2 (TryParse leaves remoteVersion at 0). With
    /// thisVersion 1.3, a reply of "1.2" gives state 3 and starts GetIP, while "1.4" gives state 4
    /// and the checks stop there.
    /// </summary>
    public virtual IEnumerator GetVC()
    {
        yield return new WaitForSeconds(1);
        WWWForm form = new WWWForm();
        form.AddField("section", game);
        WWW www = new WWW(VCUrl, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            state = 1;
        else if (www.text == string.Empty || www.text == null || !float.TryParse(www.text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out staticV.remoteVersion))
            state = 2;
        else
        {
            if (staticV.thisVersion >= staticV.remoteVersion)
            {
                state = 3;
                StartCoroutine_Auto(GetIP());
            }
            else
                state = 4;
            // The first tick is set for both a current and an old version.
            checkStatus = 2;
        }
    }

    /// <summary>
    /// Shows "Checking server..." (state 9) after 1 s, waits another second, then posts. A request
    /// error gives state 5 and stops without advancing checkStatus. An empty reply gives state 6
    /// and keeps the existing serverIP, and a non-empty reply is stored as is. Both non-error
    /// outcomes go on to completed.
    /// </summary>
    public virtual IEnumerator GetIP()
    {
        yield return new WaitForSeconds(1);
        state = 9;
        yield return new WaitForSeconds(1);
        WWWForm form = new WWWForm();
        form.AddField("game", game);
        WWW www = new WWW(IPUrl, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            state = 5;
        else
        {
            if (www.text == string.Empty || www.text == null)
                state = 6;
            else
            {
                staticV.serverIP = www.text;
                state = 7;
            }
            checkStatus = 3;
            StartCoroutine_Auto(completed());
        }
    }

    /// <summary>
    /// Shows "Checking completed!" for a second, then opens name entry.
    /// </summary>
    public virtual IEnumerator completed()
    {
        yield return new WaitForSeconds(1);
        state = 8;
        checkStatus = 4;
        yield return new WaitForSeconds(1);
        mState = 3;
    }

    /// <summary>
    /// Counts retry presses; each is added 2 s after the press.
    /// </summary>
    public virtual IEnumerator retrying()
    {
        yield return new WaitForSeconds(2);
        retries++;
    }

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so buttonWaited is already false
    /// when the calling handler returns.
    /// </summary>
    public virtual IEnumerator ButtonWait()
    {
        buttonWaited = false;
        yield return new WaitForSeconds(0.1f);
        buttonWaited = true;
    }

    /// <summary>
    /// Holds hasWaited false for three seconds.
    /// </summary>
    public virtual IEnumerator wait()
    {
        hasWaited = false;
        yield return new WaitForSeconds(3);
        hasWaited = true;
    }

    /// <summary>
    /// Runs on the live text on each pass. The first stage rewrites inputField itself. It
    /// lowercases A to Z, turns slashes, braces, backslash, newline and @ into *, and shortens some
    /// repeated characters. The second stage builds a stripped copy in inputFieldTemp and replaces
    /// each blocked word in it with checkWith.
    /// </summary>
    public virtual void checkWords()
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
        inputField = inputField.Replace("\\", "*");
        inputField = inputField.Replace("\n", "*");
        inputField = inputField.Replace("@", "*");
        // Each run of exactly four becomes one, scanning left to right without overlap, so five
        // stars become two.
        inputField = inputField.Replace("****", "*");
        inputField = inputField.Replace("$$$$", "*");
        inputField = inputField.Replace("%%%%", "*");
        inputField = inputField.Replace("wwww", "w");
        inputField = inputField.Replace("mmmm", "m");
        inputField = inputField.Replace("oooo", "o");
        inputField = inputField.Replace("    ", " ");
        inputField = inputField.Replace("....", ".");
        // The copy is used only for matching. Separators are removed and $, 5 and 3 are read as s,
        // s and e, so spaced or disguised spellings line up: "g.mail" becomes "gmail".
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
        // Blocked words, including email domains; each match becomes the checkWith marker.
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
        // A flagged name is replaced by the stripped copy with each marker turned into
        // replaceWith, so its punctuation and spaces are lost: "my.gmail" becomes "mygmail", then
        // "my*-*", then "myrawr".
        if (inputFieldTemp.Contains(checkWith))
        {
            inputField = inputFieldTemp.Replace(checkWith, replaceWith);
            nameStatus = 0;
        }
        // A name containing "little" skips the reserved-name check entirely.
        if (inputField.Contains("little"))
            return;
        // One word is checked on inputField and the other on the stripped copy, so "dev.oper"
        // still matches: "dev" is in the name and "oper" is in "devoper". Unless uid is one of the
        // listed identifiers, the whole name becomes "imposter".
        if (inputField.Contains("chew") && (inputFieldTemp.Contains("beef") || inputFieldTemp.Contains("reef")) || inputField.Contains("dev") && (inputFieldTemp.Contains("velo") || inputFieldTemp.Contains("oper")))
        {
            if (uid == "DEVICE_ID_PLACEHOLDER_1" || uid == "DEVICE_ID_PLACEHOLDER_2" || uid == "DEVICE_ID_PLACEHOLDER_3" || uid == "DEVICE_ID_PLACEHOLDER_4" || uid == "DEVICE_ID_PLACEHOLDER_5")
                return;
            inputField = inputField.Replace(inputField, "imposter");
        }
    }

    /// <summary>
    /// Polls Unity's connection tester, which returns Undetermined until it finishes, so this runs
    /// on every pass while doneTesting is false. Each final result sets the connectionType tag, the
    /// label and useNat. Passing false for forceTest lets Unity reuse an earlier result.
    /// </summary>
    public virtual void TestConnection()
    {
        forceTest = false;
        connectionTestResult = Network.TestConnection(forceTest);
        switch (connectionTestResult)
        {
            case ConnectionTesterStatus.Error:
                testMessage = "Error in testing connection, are you connected to the internet?" + "\nIf you continue now your game may not be accessable to other players" + "\nPress next to move onto the next step";
                connectionType = "    ";
                connectionInfo = "Error\n(no internet?)";
                doneTesting = true;
                break;
            case ConnectionTesterStatus.Undetermined:
                testMessage = "Checking Connection...";
                doneTesting = false;
                break;
            case ConnectionTesterStatus.PublicIPIsConnectable:
                testMessage = "Result: You can connect to all games, and all players can connect to you!" + "\nPress next to move onto the next step";
                connectionType = " ";
                connectionInfo = "Connectable";
                useNat = false;
                doneTesting = true;
                break;
            // The first time, this starts a NAT test and a 10-second deadline, so a result first
            // seen at 30 s sets timer to 40 s. Once Time.time passes the deadline with ports still
            // blocked, it falls back to NAT and finishes.
            case ConnectionTesterStatus.PublicIPPortBlocked:
                testMessage = "Error in testing connection, are you connected to the internet?" + "\nIf you continue now your game may not be accessable to other players" + "\nPress next to move onto the next step";
                connectionType = "    ";
                connectionInfo = "Limited\n(ports blocked?)";
                useNat = false;
                if (!probingPublicIP)
                {
                    connectionTestResult = Network.TestConnectionNAT();
                    probingPublicIP = true;
                    timer = Time.time + 10;
                }
                else if (!(Time.time <= timer))
                {
                    probingPublicIP = false;
                    useNat = true;
                    doneTesting = true;
                }
                break;
            // No final result here: doneTesting is left as it was, so polling continues; the
            // default case behaves the same way.
            case ConnectionTesterStatus.PublicIPNoServerStarted:
                testMessage = "Error in testing connection, are you connected to the internet?" + "\nIf you continue now your game may not be accessable to other players" + "\nPress next to move onto the next step";
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                testMessage = "Result: Limited connectivity\nPlayers may not be able to join you, or you can not join some players, if this is the case you need to forward ports 25000 - 25010 or add your IP address to the DMZ on your wireless router.\n(This is due to some Routers having very high default security settings, blocking connections between you and players. Or use a different internet connection)" + "\nOtherwise press next to move onto the next step";
                connectionType = "  ";
                connectionInfo = "Limited\n(restricted ports)";
                useNat = true;
                doneTesting = true;
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                testMessage = "Result: Limited connectivity\nPlayers may not be able to join you, or you can not join some players, if this is the case you need to forward ports 25000 - 25010 or add your IP address to the DMZ on your wireless router.\n(This is due to some Routers having very high default security settings, blocking connections between you and players. Or use a different internet connection)" + "\nOtherwise press next to move onto the next step";
                connectionType = "   ";
                connectionInfo = "Limited";
                useNat = true;
                doneTesting = true;
                break;
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                testMessage = "Result: You can connect to all games, and all players can connect to you!" + "\nPress next to move onto the next step";
                connectionType = " ";
                connectionInfo = "Connectable";
                useNat = true;
                doneTesting = true;
                break;
            default:
                testMessage = "Error in testing connection, are you connected to the internet?";
                break;
        }
    }

    /// <summary>
    /// Draws the framed news panel, placed from the screen centre with Screen.width / 2 using
    /// integer division.
    /// </summary>
    public virtual void newsGUI()
    {
        GUI.Box(new Rect(Screen.width / 2 - 85f * heightScale, 90f * heightScale, 230f * heightScale, 120f * heightScale), string.Empty, "dORounded");
        GUI.Box(new Rect(Screen.width / 2 - 80f * heightScale, 100f * heightScale, 220f * heightScale, 110f * heightScale), string.Empty, "news");
    }

    public virtual void Main()
    {
    }
}
