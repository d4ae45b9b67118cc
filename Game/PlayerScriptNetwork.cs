/*
 * Drives one networked raptor player in Unity's legacy networking. The instance this peer owns
 * reads touch, keyboard and gamepad input, moves a CharacterController, updates health and hunger
 * on a quarter-second timer, and sends numeric NetworkEvent codes by RPC. Copies owned by other
 * peers have Update switched off in Start and only replay those codes as animations, sounds, death
 * and respawn. Player state lives in staticV static fields, and the HUD textures, joysticks,
 * camera and map controller come from the OptionsNetwork component on the "Options" object.
 * Trigger callbacks choose an actionEvent and a tempObject, Update acts on them when the action
 * button is pressed, and actionWait, attackWait and damageWait block repeats for a short time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerScriptNetwork : MonoBehaviour
{
    /// <summary>
    /// Set only on the owned instance in Start. Update sets its forward vector to face the
    /// horizontal velocity.
    /// </summary>
    private Transform thisTransform;
    private CharacterController character;
    /// <summary>
    /// The four touch controls are copied from OptionsNetwork in Start, and only on the owned
    /// instance. On remote copies they stay as assigned in the inspector, and those copies never
    /// run Update.
    /// </summary>
    public Joystick cameraJoystick;
    public Joystick moveJoystick;
    public Joystick actionTouchPad;
    public Joystick attackTouchPad;
    private Vector2 rotationSpeed;
    private float x;
    private float y;
    /// <summary>
    /// Per-frame displacement built in Update: camera-relative input times speed, plus velocity and
    /// gravity, all multiplied by deltaTime before CharacterController.Move.
    /// </summary>
    private Vector3 movement;
    public float pushPower;
    public float speed;
    /// <summary>
    /// Copied from CharacterController.velocity on grounded frames. Its magnitude chooses the run
    /// (5.5 or more), walk (0.1 up to 5.5) or idle-pose animation, and above 0.1 it sets the facing
    /// direction.
    /// </summary>
    private Vector3 horizontalVelocity;
    /// <summary>
    /// Scales input movement while airborne, so with 0.2 a full stick push steers at a fifth of
    /// ground speed.
    /// </summary>
    public float inAirMultiplier;
    /// <summary>
    /// Carried across frames for jumps and launches. A jump sets y to jumpSpeed, ForceUp triggers
    /// set all three axes, each airborne frame adds gravity to y, and any grounded frame resets it
    /// to zero after the move.
    /// </summary>
    private Vector3 velocity;
    public float jumpSpeed;
    /// <summary>
    /// Pending interaction chosen by OnTriggerEnter: 0 none, 1 TriggerEat, 2 TriggerEatVeg, 3 Nest,
    /// 4 an NPC, 5 iceCrystals, TriggerSound or Coconut, 6 Catapult. Update runs the matching
    /// action when the action input fires.
    /// </summary>
    private int actionEvent;
    /// <summary>
    /// HUD slots. Slots 1 to 3 are lit (alpha 0.4) or dimmed (0.1) by the hunger band, 4 is the
    /// action button (0.4 when an interaction is ready, 0.1 otherwise), 5 is the attack button, and
    /// 6 is the health bar, whose width follows health. Slots 1 to 7 are taken from OptionsNetwork
    /// on the owned instance.
    /// </summary>
    public GUITexture[] guiTextures;
    /// <summary>
    /// Slot-indexed scene objects. For example, 0 and 10 are the footstep audio for terrainType 0
    /// and 10, 11 is the emitter switched in water, 15 is the egg, 18 is the protection effect, 21
    /// holds the fire particles, and 33 to 40 are the special attachments.
    /// </summary>
    public GameObject[] gameObjects;
    /// <summary>
    /// Slot 0 is the attack hit collider, enabled while an attack plays. Slot 1 is enabled while
    /// the death sequence runs.
    /// </summary>
    public Collider[] colliders;
    private float widthScale;
    private float heightScale;
    public bool living;
    /// <summary>
    /// Each flag is cleared by its own wait coroutine: canAction by actionWait, canDamage for 0.5 s
    /// by damageWait, and canAttack by attackWait.
    /// </summary>
    private bool canAction = false;
    private bool canDamage = false;
    public bool canAttack = false;
    private float healthAmountMax;
    private float hungerAmountMax;
    /// <summary>
    /// Full pixel width of the health bar after HUD scaling, captured once in Start. The bar is
    /// redrawn as this width times health divided by healthAmountMax.
    /// </summary>
    private float healthGUIWidth;
    private string tutorialEvent;
    private string adventureText;
    /// <summary>
    /// 0 on land and 10 in water. It also serves as the gameObjects index of the footstep audio
    /// that check adjusts.
    /// </summary>
    private int terrainType;
    public OnScreenNotify onScreenNotify;
    /// <summary>
    /// Spawn position of the owned player. check teleports the player back here after a fall below
    /// y = -20.
    /// </summary>
    private Vector3 startingPos;
    /// <summary>
    /// 1 for the 11 seconds onFire runs, which blocks a second ignition and makes check drain 0.75
    /// health per tick.
    /// </summary>
    private int onFireEvent;
    /// <summary>
    /// Idle pose requested by triggers: 1 Prone, 2 Sentry, 0 plain idle. Sentry also widens the
    /// camera field of view.
    /// </summary>
    private int idleEvent;
    /// <summary>
    /// The trigger object that the current actionEvent acts on. Cleared on exit, on death and when
    /// a Coconut can no longer be hit. check treats a destroyed object as null and cancels the
    /// action.
    /// </summary>
    public GameObject tempObject;
    /// <summary>
    /// True for one second after an interaction, via looking(). Update then turns the character
    /// toward tempObject.
    /// </summary>
    private bool lookEvent;
    private Quaternion targetRotation;
    public bool IsMine;
    /// <summary>
    /// 1 while standing on Ice. Walk and run animations play faster, jumping is blocked, and
    /// movement is smoothed through curvel.
    /// </summary>
    private int iceEvent;
    /// <summary>
    /// While true, every damage source except DeathLava is ignored and fire cannot start. It is set
    /// at spawn and cleared by protectionOff, which most actions call and broadcast as event 21.
    /// </summary>
    private bool spawnProtection;
    /// <summary>
    /// Smoothed displacement used only on ice; it carries over between frames so movement ramps up
    /// and coasts.
    /// </summary>
    private Vector3 curvel;
    /// <summary>
    /// Index 0 means no head: NetworkSetup activates only indices above 0, and hide and show skip
    /// 0.
    /// </summary>
    public GameObject[] heads;
    public Material[] skins;
    public Material[] featherMs;
    public GameObject[] featherObjs;
    public GameObject raptorMesh;
    public TextMesh textName;
    public TextMesh textNumber;
    public Material[] textColour;
    /// <summary>
    /// Last animation code broadcast. Locomotion codes 5 to 9 are sent by RPC only when this value
    /// changes, not on every frame.
    /// </summary>
    public int animationEvent;
    public float fps;
    /// <summary>
    /// Per-frame frame-rate samples added in Update and averaged and cleared by checkFPS every 0.3
    /// s.
    /// </summary>
    private UnityScript.Lang.Array fpses = new UnityScript.Lang.Array();
    /// <summary>
    /// Cleared when a jump starts and set again at the end of every grounded frame.
    /// </summary>
    private bool canJump = true;
    private OptionsNetwork optionsNetwork;
    private bool IsServer;
    /// <summary>
    /// Requires the finger to leave the camera joystick before another double-tap jump can fire.
    /// </summary>
    private bool canTouchJump;
    private NetworkViewID viewId;
    private int thisHead;
    private int holdingEgg;
    /// <summary>
    /// Suffix matched against text material names of the form "3DTextShader" plus this value, which
    /// sets the colour of the name and number labels.
    /// </summary>
    private string colourRPC;
    private float tempDistance;
    public Vector3 afkKick;
    /// <summary>
    /// 3 while the Chatting animation is latched on. stopAni resets it to 0.
    /// </summary>
    public int animationEventBonus;
    /// <summary>
    /// Race checkpoint progress. Entering RacerTrigger1 to 4 in order steps it 0, 1, 2, 3, then
    /// back to 0, and the lap counts on the fourth.
    /// </summary>
    public float racelapsTemp;
    public extrasNetwork ExtrasNetwork;
    private int randX;
    private int randY;
    private int randZ;
    /// <summary>
    /// Alternates between 0 and 101 so that attack presses alternate the attack and attack2
    /// animations. The value also matches the RPC code sent for the second swing.
    /// </summary>
    private int attackStatus;
    /// <summary>
    /// Sets gameplay defaults. widthScale and heightScale compare the screen with a 480 by 320
    /// reference; for example, a 960 by 640 screen gives 2 for both, and Start multiplies HUD
    /// insets by heightScale.
    /// </summary>
    public PlayerScriptNetwork()
    {
        rotationSpeed = new Vector2(100f, 70f);
        pushPower = 8f;
        speed = 10;
        inAirMultiplier = 0.2f;
        jumpSpeed = 16;
        widthScale = (Screen.width / 480f);
        heightScale = (Screen.height / 320f);
        living = true;
        canAction = true;
        canDamage = true;
        canAttack = true;
        healthAmountMax = 100f;
        hungerAmountMax = 100f;
        tutorialEvent = string.Empty;
        adventureText = string.Empty;
        spawnProtection = true;
        canTouchJump = true;
        colourRPC = string.Empty;
    }

    public virtual void Awake()
    {
        // Assigns this view to network group 2. Unity's legacy networking can enable or disable
        // sending and receiving for each group.
        networkView.group = 2;
    }

    public virtual IEnumerator Start()
    {
        // Layers set priority for blending: emotes on 5 override death on 4, which overrides
        // claws, attacks, eating and jumping, then poses on 1, and locomotion clips stay on layer
        // 0.
        this.animation["Claws"].layer = 3;
        this.animation["die"].layer = 4;
        this.animation["attack"].layer = 2;
        this.animation["attack2"].layer = 2;
        this.animation["Headbutt"].layer = 2;
        this.animation["Prone"].layer = 1;
        this.animation["Sentry"].layer = 1;
        this.animation["Eat"].layer = 2;
        this.animation["Jump"].layer = 2;
        this.animation["No"].layer = 5;
        this.animation["Yes"].layer = 5;
        this.animation["Chatting"].layer = 5;
        this.animation["Lol"].layer = 5;
        this.animation["Wave"].layer = 5;
        this.animation["Jump"].speed = 0.7f;
        this.animation["Eat"].speed = 1.2f;
        this.animation["attack"].speed = 1.8f;
        this.animation["attack2"].speed = 1.6f;
        this.animation["Headbutt"].speed = 1.2f;
        this.animation["walk"].speed = 1.5f;
        if(Network.isServer)
        {
            IsServer = true;
        }
        // A staticV.feathers value of 1 hides the feather renderers on every instance this peer
        // creates.
        if(staticV.feathers == 1)
        {
            feathersStatus(1);
        }
        this.animation.CrossFade("idle");
        // Every instance gets its controller and OptionsNetwork reference, because remote copies
        // still use them in trigger callbacks, NetworkEvent and the death gravity coroutine.
        character = (CharacterController) GetComponent(typeof(CharacterController));
        optionsNetwork = (OptionsNetwork) GameObject.Find("Options").GetComponent(typeof(OptionsNetwork));
        afkKick = transform.position;
        // Everything below up to the else runs only on the copy this peer owns.
        if(networkView.isMine)
        {
            IsMine = true;
            thisTransform = (Transform) GetComponent(typeof(Transform));
            character = (CharacterController) GetComponent(typeof(CharacterController));
            name = System.String.Concat(name, "Mine");
            // Raises hunger on spawn: below 33 goes to 33, and 33 to below 75 goes to 74, so 10
            // becomes 33, 50 becomes 74, and 80 is left alone.
            if(staticV.hungerAmount < 33)
            {
                staticV.hungerAmount = 33;
            }
            else
            {
                if(staticV.hungerAmount < 75)
                {
                    staticV.hungerAmount = 74;
                }
            }

            // Health below 10 is raised to 10, so the player cannot spawn at or near zero and be
            // defeated on the first check tick.
            if(staticV.healthAmount < 10)
            {
                staticV.healthAmount = 10;
            }

            startingPos = transform.position;
            // Starts the ground footstep loop, whose volume check controls, and the protection
            // sound that plays while spawnProtection holds.
            gameObjects[0].audio.Play();
            gameObjects[18].audio.Play();
            if(IsServer && !IsMine)
            {
                textNumber.renderer.enabled = true;
            }

            // A "Packless" or empty pack shows the name alone; otherwise the label reads the name,
            // a line break, then "- pack -".
            if(staticV.pack == "Packless" || staticV.pack == string.Empty)
            {
                textName.text = staticV.name;
            }
            else
            {
                textName.text = System.String.Concat(System.String.Concat(System.String.Concat(staticV.name, "\n- "), staticV.pack), " -");
            }

            textNumber.text = Network.player.ToString();
            // Applies the appearance to this copy. PlayerConnected then sends the same values to
            // other peers by RPC.
            NetworkSetup(staticV.head, staticV.skin, textName.text, textNumber.text, holdingEgg, staticV.colour);
            if(staticV.special != 0)
            {
                specialSetup(staticV.special);
            }

            // The owned player uses the shared on-screen controls and HUD from OptionsNetwork
            // instead of its own inspector references.
            cameraJoystick = optionsNetwork.cameraJoystick;
            moveJoystick = optionsNetwork.moveJoystick;
            actionTouchPad = optionsNetwork.actionTouchPad;
            attackTouchPad = optionsNetwork.attackTouchPad;
            guiTextures[1] = optionsNetwork.guiTextures[1];
            guiTextures[2] = optionsNetwork.guiTextures[2];
            guiTextures[3] = optionsNetwork.guiTextures[3];
            guiTextures[4] = optionsNetwork.guiTextures[4];
            guiTextures[5] = optionsNetwork.guiTextures[5];
            guiTextures[6] = optionsNetwork.guiTextures[6];
            guiTextures[7] = optionsNetwork.guiTextures[7];
            gameObjects[1] = optionsNetwork.gameObjects[1];
            gameObjects[2] = optionsNetwork.gameObjects[2];
            {
                // Width, height and x of HUD slots 1, 2, 3, 6 and 7 are all scaled by heightScale.
                // On a 640-pixel-tall screen the factor is 2, so a 50 by 10 inset at x 20 becomes
                // 100 by 20 at x 40.
                Rect inset = guiTextures[1].pixelInset;
                inset.width *= heightScale;
                guiTextures[1].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[1].pixelInset;
                inset.height *= heightScale;
                guiTextures[1].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[1].pixelInset;
                inset.x *= heightScale;
                guiTextures[1].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[2].pixelInset;
                inset.width *= heightScale;
                guiTextures[2].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[2].pixelInset;
                inset.height *= heightScale;
                guiTextures[2].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[2].pixelInset;
                inset.x *= heightScale;
                guiTextures[2].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[3].pixelInset;
                inset.width *= heightScale;
                guiTextures[3].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[3].pixelInset;
                inset.height *= heightScale;
                guiTextures[3].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[3].pixelInset;
                inset.x *= heightScale;
                guiTextures[3].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[6].pixelInset;
                inset.width *= heightScale;
                guiTextures[6].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[6].pixelInset;
                inset.height *= heightScale;
                guiTextures[6].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[6].pixelInset;
                inset.x *= heightScale;
                guiTextures[6].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[7].pixelInset;
                inset.width *= heightScale;
                guiTextures[7].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[7].pixelInset;
                inset.height *= heightScale;
                guiTextures[7].pixelInset = inset;
            }
            {
                Rect inset = guiTextures[7].pixelInset;
                inset.x *= heightScale;
                guiTextures[7].pixelInset = inset;
            }

            // Read after scaling, so health fractions are applied to the on-screen width.
            healthGUIWidth = guiTextures[6].pixelInset.width;
            // The action button starts dim until a trigger makes an interaction available.
            Color actionColour = guiTextures[4].color;
            actionColour.a = 0.1f;
            guiTextures[4].color = actionColour;
            // Sends this player's appearance, and its death state if it is dead, to other peers
            // already in the session.
            PlayerConnected();
            StartCoroutine(checkFPS());
            // Health, hunger, HUD and footstep upkeep runs every 0.25 s, starting 0.25 s after
            // spawn.
            InvokeRepeating("check", 0.25f, 0.25f);
            // The one-second wait comes before map player setup and the join message. The message
            // is shown locally through networkAT and sent to other peers by RPC.
            yield return new WaitForSeconds(1f);
            optionsNetwork.mapController.setupPlayersRPC();
            if(staticV.pack == "Packless" || staticV.pack == string.Empty)
            {
                optionsNetwork.mapController.networkAT(System.String.Concat(staticV.name, " joined."));
                optionsNetwork.mapController.networkView.RPC("networkAT", RPCMode.Others, new System.Object[]{System.String.Concat(staticV.name, " joined.")});
            }
            else
            {
                optionsNetwork.mapController.networkAT(System.String.Concat(System.String.Concat(System.String.Concat(staticV.name, " joined from "), staticV.pack), " pack."));
                optionsNetwork.mapController.networkView.RPC("networkAT", RPCMode.Others, new System.Object[]{System.String.Concat(System.String.Concat(System.String.Concat(staticV.name, " joined from "), staticV.pack), " pack.")});
            }

            // Spawn protection ends about 3 s after Start unless an action ended it earlier.
            yield return new WaitForSeconds(2f);
            protectionOff();
        }
        else
        {
            // A remote copy renames its attack collider object to "DamageMedium", so when that
            // copy's swing touches the local player, the local OnTriggerEnter applies 22 damage.
            colliders[0].transform.gameObject.name = "DamageMedium";
            protectionOff();
            // Disabling the behaviour stops Update on remote copies. Unity still delivers trigger
            // messages to disabled behaviours, and RPCs still arrive.
            enabled = false;
        }
    }

    /// <summary>
    /// Mode 1 hides the body, labels and feathers, and keeps the collider on the server. Mode 2
    /// shows the body without labels. Mode 3 shows the body and name, plus the number for other
    /// players when this peer is the server. Modes 2 and 3 act only while living, and other values
    /// do nothing.
    /// </summary>
    public virtual void playersArrayHide(int showhide)
    {
        if(showhide == 1)
        {
            animation.enabled = false;
            raptorMesh.renderer.enabled = false;
            if(!IsServer)
            {
                collider.enabled = false;
            }

            textName.renderer.enabled = false;
            textNumber.renderer.enabled = false;
            feathersStatus(1);
        }
        else
        {
            if(showhide == 2 && living)
            {
                animation.enabled = true;
                raptorMesh.renderer.enabled = true;
                collider.enabled = true;
                textName.renderer.enabled = false;
                textNumber.renderer.enabled = false;
                if(staticV.feathers == 0)
                {
                    feathersStatus(0);
                }
            }
            else
            {
                if(showhide == 3 && living)
                {
                    animation.enabled = true;
                    raptorMesh.renderer.enabled = true;
                    collider.enabled = true;
                    textName.renderer.enabled = true;
                    if(IsServer && !IsMine)
                    {
                        textNumber.renderer.enabled = true;
                    }

                    if(staticV.feathers == 0)
                    {
                        feathersStatus(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this on the server when a client connects. The server runs PlayerConnected
    /// locally and tells every peer to run it, so each owned player sends its appearance again,
    /// including to the newcomer.
    /// </summary>
    public virtual void OnPlayerConnected(NetworkPlayer player)
    {
        PlayerConnected();
        networkView.RPC("PlayerConnected", RPCMode.Others, new System.Object[0]);
    }

    /// <summary>
    /// Acts only on the owned copy, and only once OptionsNetwork has been found. It sends
    /// appearance, then either event 14 so a dead player stays hidden, or the special attachment if
    /// one is set.
    /// </summary>
    [RPC]
    public virtual void PlayerConnected()
    {
        if(IsMine && optionsNetwork)
        {
            optionsNetwork.playerConnected();
            networkView.RPC("NetworkSetup", RPCMode.Others, new System.Object[]{staticV.head, staticV.skin, textName.text, textNumber.text, holdingEgg, staticV.colour});
            if(!living)
            {
                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{14});
            }
            else
            {
                if(staticV.special != 0)
                {
                    networkView.RPC("specialSetup", RPCMode.Others, new System.Object[]{staticV.special});
                }
            }

            optionsNetwork.mapController.mapSetup();
        }
    }

    /// <summary>
    /// Every 0.3 s it averages the samples gathered since the last pass by adding each sample
    /// divided by the count, then empties the list. For example, samples 60 and 30 give 45. An
    /// empty list gives 0.
    /// </summary>
    public virtual IEnumerator checkFPS()
    {
        for(;;)
        {
            float nfps = 0;
            foreach(float item in fpses)
            {
                nfps += item / fpses.length;
            }

            fpses.length = 0;
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Applies appearance on any copy. Head and body skin ignore index 0 and out-of-range values,
    /// while feathers accept skin 0. An egg is shown only for 1, and 0 does not hide one already
    /// shown.
    /// </summary>
    [RPC]
    public virtual void NetworkSetup(int head, int skin, string textname, string textnumber, int holdingegg, string colourremote)
    {
        if(head > 0 && head < heads.Length)
        {
            thisHead = head;
            heads[head].SetActive(true);
        }

        if(skin > 0 && skin < skins.Length)
        {
            raptorMesh.renderer.material = skins[skin];
        }

        if(skin >= 0 && skin < featherMs.Length)
        {
            int i = 0;
            for(; i < featherObjs.Length; ++i)
            {
                featherObjs[i].renderer.material = featherMs[skin];
            }
        }
        textName.text = textname;
        textNumber.text = textnumber;
        if(holdingegg == 1)
        {
            gameObjects[15].SetActive(true);
        }

        colourRPC = colourremote;
        {
            int i = 0;
            // Every text material is tested, so the last one whose name matches wins. With no
            // match the labels keep their current material.
            for(; i < textColour.Length; ++i)
            {
                Material material = textColour[i];
                if(material.name == System.String.Concat("3DTextShader", colourRPC))
                {
                    textName.renderer.material = material;
                    textNumber.renderer.material = material;
                }
            }
        }
    }

    /// <summary>
    /// Turns off all special attachment slots, 33 to 40, before one is chosen or after death.
    /// </summary>
    public virtual void disableSpecial()
    {
        gameObjects[33].SetActive(false);
        gameObjects[34].SetActive(false);
        gameObjects[35].SetActive(false);
        gameObjects[36].SetActive(false);
        gameObjects[37].SetActive(false);
        gameObjects[38].SetActive(false);
        gameObjects[39].SetActive(false);
        gameObjects[40].SetActive(false);
    }

    [RPC]
    public virtual void specialSetup(int status)
    {
        disableSpecial();
        // Status 1 to 8 maps to slots 33 to 40; for example, status 3 turns on slot 35. Other
        // values leave every slot off.
        int index = status + 32;
        if(index >= 33 && index <= 40 && index < gameObjects.Length)
        {
            gameObjects[index].SetActive(true);
        }
    }

    [RPC]
    public virtual void namePackSetup(string namePack)
    {
        textName.text = namePack;
    }

    [RPC]
    public virtual void colourSetup(string colourremote)
    {
        colourRPC = colourremote;
        {
            int i = 0;
            for(; i < textColour.Length; ++i)
            {
                Material material = textColour[i];
                if(material.name == System.String.Concat("3DTextShader", colourRPC))
                {
                    textName.renderer.material = material;
                    textNumber.renderer.material = material;
                }
            }
        }
    }

    /// <summary>
    /// Only living players react. On the owned copy, water is handled first. Otherwise interaction
    /// triggers are read only while canAction holds, and the damage checks run either way. A remote
    /// copy reacts only to bite triggers. Fire is checked on every copy.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if(living)
        {
            if(IsMine)
            {
                if(other.gameObject.name == "WaterTrigger")
                {
                    tempObject = null;
                    gameObjects[11].particleEmitter.emit = true;
                    terrainType = 10;
                    gameObjects[10].audio.Play();
                    gameObjects[0].audio.Stop();
                }
                else
                {
                    if(canAction)
                    {
                        if(other.gameObject.name == "TriggerEat" || other.gameObject.name == "TriggerEatVeg" || other.gameObject.name == "Nest" || other.gameObject.name == "Coconut")
                        {
                            tempObject = other.gameObject;
                            // The interaction lights up only when the object is less than 90
                            // degrees from the facing direction. An object directly behind, at 180
                            // degrees, clears the pending action instead.
                            Vector3 direction = other.transform.position - transform.position;
                            float angle = Vector3.Angle(transform.forward, direction);
                            if(!(Mathf.Abs(angle) >= 90) && tempObject)
                            {
                                Color colour = guiTextures[4].color;
                                colour.a = 0.4f;
                                guiTextures[4].color = colour;
                                if(other.gameObject.name == "TriggerEat")
                                {
                                    actionEvent = 1;
                                }
                                else
                                {
                                    if(other.gameObject.name == "TriggerEatVeg")
                                    {
                                        actionEvent = 2;
                                    }
                                    else
                                    {
                                        if(other.gameObject.name == "Nest")
                                        {
                                            tempObject = other.gameObject;
                                            actionEvent = 3;
                                        }
                                        else
                                        {
                                            if(other.gameObject.name == "Coconut")
                                            {
                                                tempObject = other.gameObject;
                                                if(tempObject)
                                                {
                                                    // Coconut actions need the coconut's extrasNetwork
                                                    // component. Without it the button lights but
                                                    // actionEvent keeps its previous value.
                                                    ExtrasNetwork = (extrasNetwork) tempObject.gameObject.GetComponent(typeof(extrasNetwork));
                                                    actionEvent = 5;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Color colour = guiTextures[4].color;
                                colour.a = 0.1f;
                                guiTextures[4].color = colour;
                                actionEvent = 0;
                                tempObject = null;
                            }
                        }
                        else
                        {
                            if(other.gameObject.name == "ProneTrigger")
                            {
                                idleEvent = 1;
                            }
                            else
                            {
                                if(other.gameObject.name == "SentryTrigger")
                                {
                                    idleEvent = 2;
                                }
                                else
                                {
                                    // Cancels any pending interaction and NPC dialog, then
                                    // launches the player with random integer velocity.
                                    // Random.Range excludes the upper bound for ints, so x is from
                                    // -85 to 4, y from 20 to 49 and z from -45 to 19. Update keeps
                                    // the launch while airborne.
                                    if(other.gameObject.name == "ForceUp")
                                    {
                                        lookEvent = false;
                                        tempObject = null;
                                        idleEvent = 0;
                                        actionEvent = 0;
                                        Color colour = guiTextures[4].color;
                                        colour.a = 0.1f;
                                        guiTextures[4].color = colour;
                                        optionsNetwork.showNPC = false;
                                        optionsNetwork.npcs.npcStatus = 0;
                                        optionsNetwork.npcs.npc = string.Empty;
                                        randX = UnityEngine.Random.Range(-85, 5);
                                        randY = UnityEngine.Random.Range(20, 50);
                                        randZ = UnityEngine.Random.Range(-45, 20);
                                        velocity.x = randX;
                                        velocity.y = randY;
                                        velocity.z = randZ;
                                    }
                                    else
                                    {
                                        if(other.gameObject.name == "ForceUp2")
                                        {
                                            lookEvent = false;
                                            tempObject = null;
                                            idleEvent = 0;
                                            actionEvent = 0;
                                            Color colour = guiTextures[4].color;
                                            colour.a = 0.1f;
                                            guiTextures[4].color = colour;
                                            optionsNetwork.showNPC = false;
                                            optionsNetwork.npcs.npcStatus = 0;
                                            optionsNetwork.npcs.npc = string.Empty;
                                            // Same launch as ForceUp but toward other ranges: x
                                            // from -20 to 79, y from 20 to 49, z from -70 to 9.
                                            randX = UnityEngine.Random.Range(-20, 80);
                                            randY = UnityEngine.Random.Range(20, 50);
                                            randZ = UnityEngine.Random.Range(-70, 10);
                                            velocity.x = randX;
                                            velocity.y = randY;
                                            velocity.z = randZ;
                                        }
                                        else
                                        {
                                            if(other.gameObject.name == "Catapult" || other.gameObject.name == "Catapult2")
                                            {
                                                // Catapult use is offered only after the npcs
                                                // component grants catapultPermission.
                                                if(optionsNetwork.npcs.catapultPermission)
                                                {
                                                    tempObject = other.gameObject;
                                                    Color colour = guiTextures[4].color;
                                                    colour.a = 0.4f;
                                                    guiTextures[4].color = colour;
                                                    actionEvent = 6;
                                                }
                                            }
                                            else
                                            {
                                                // NPC dialog is offered only when no map, options or
                                                // chat overlay is open. The NPC key is the object
                                                // name with "NPC " removed, so "NPC Guide" becomes
                                                // "Guide".
                                                if(optionsNetwork.mapController.showingMap == 0 && !optionsNetwork.showOptions && !optionsNetwork.chat.showChat && other.gameObject.name.Contains("NPC"))
                                                {
                                                    tempObject = other.gameObject;
                                                    optionsNetwork.npcs.npc = other.gameObject.name.Replace("NPC ", string.Empty);
                                                    Color colour = guiTextures[4].color;
                                                    colour.a = 0.4f;
                                                    guiTextures[4].color = colour;
                                                    actionEvent = 4;
                                                }
                                                else
                                                {
                                                    if(other.gameObject.name == "iceCrystals" || other.gameObject.name == "TriggerSound")
                                                    {
                                                        tempObject = other.gameObject;
                                                        Color colour = guiTextures[4].color;
                                                        colour.a = 0.4f;
                                                        guiTextures[4].color = colour;
                                                        actionEvent = 5;
                                                    }
                                                    else
                                                    {
                                                        if(other.gameObject.name == "Ice")
                                                        {
                                                            // Faster walk and run animations on ice.
                                                            // OnTriggerExit restores the 1.5 and 1 speeds.
                                                            animation["walk"].speed = 2.2f;
                                                            animation["run"].speed = 1.6f;
                                                            iceEvent = 1;
                                                        }
                                                        else
                                                        {
                                                            if(other.gameObject.name.Contains("RacerTrigger"))
                                                            {
                                                                // A new lap can start only below three laps.
                                                                // Checkpoints entered out of order change nothing,
                                                                // and lap 4 is never recorded because racelaps stops
                                                                // at 3.
                                                                if(other.gameObject.name == "RacerTrigger1" && racelapsTemp == 0 && optionsNetwork.npcs.racelaps < 3)
                                                                {
                                                                    racelapsTemp += 1;
                                                                    gameObjects[9].audio.Play();
                                                                }
                                                                else
                                                                {
                                                                    if(other.gameObject.name == "RacerTrigger2" && racelapsTemp == 1)
                                                                    {
                                                                        racelapsTemp += 1;
                                                                        gameObjects[9].audio.Play();
                                                                    }
                                                                    else
                                                                    {
                                                                        if(other.gameObject.name == "RacerTrigger3" && racelapsTemp == 2)
                                                                        {
                                                                            racelapsTemp += 1;
                                                                            gameObjects[9].audio.Play();
                                                                        }
                                                                        else
                                                                        {
                                                                            if(other.gameObject.name == "RacerTrigger4" && racelapsTemp == 3)
                                                                            {
                                                                                racelapsTemp = 0;
                                                                                gameObjects[9].audio.Play();
                                                                                if(optionsNetwork.npcs.racelaps < 3)
                                                                                {
                                                                                    optionsNetwork.npcs.racelaps = optionsNetwork.npcs.racelaps + 1;
                                                                                }
                                                                            }

                                                                        }
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // DeathLava deals 1000 even during protection. The other sources need
                    // canDamage and no spawn protection: DamageSmall or tag DamageLight 13,
                    // DamageMedium 22, bullet or laser clones 8, DamageHeavy or Meteor 20, and
                    // lightning 40 in water or 20 elsewhere.
                    if(other.gameObject.name == "DeathLava")
                    {
                        gameObjects[0].audio.Stop();
                        gameObjects[10].audio.Stop();
                        ApplyDamage(1000, transform.position);
                    }
                    else
                    {
                        if((other.gameObject.name == "DamageSmall" || other.gameObject.tag == "DamageLight") && canDamage && !spawnProtection)
                        {
                            ApplyDamage(13, transform.position);
                        }
                        else if(other.gameObject.name == "DamageMedium")
                        {
                            if(canDamage && !spawnProtection)
                            {
                                ApplyDamage(22, transform.position);
                            }
                        }
                        else if((other.gameObject.name == "bullet(Clone)" || other.gameObject.name == "laser(Clone)") && canDamage && !spawnProtection)
                        {
                            ApplyDamage(8, transform.position);
                        }
                        else if((other.gameObject.name == "DamageHeavy" || other.gameObject.name == "Meteor(Clone)") && canDamage && !spawnProtection)
                        {
                            ApplyDamage(20, transform.position);
                        }
                        else if(other.gameObject.name == "DamageLightning")
                        {
                            if(canDamage && !spawnProtection)
                            {
                                if(terrainType == 10)
                                {
                                    ApplyDamage(40, transform.position);
                                }
                                else
                                {
                                    ApplyDamage(20, transform.position);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // On a remote copy, a bite trigger passes 0 damage, which only plays the hit
                // sound, blood and damage cooldown on that copy. Health changes only on the owned
                // copy.
                if(IsMine == false && raptorMesh.renderer.enabled == true && !spawnProtection)
                {
                    if(other.gameObject.name == "TriggerRaptorBite")
                    {
                        ApplyDamage(0, transform.position);
                    }
                }
            }

            // Meteors both damage the owned player and set any visible, unprotected copy on fire.
            // onFireEvent stops a second ignition while one runs.
            if(other.gameObject.name == "LavaFireTrigger" || other.gameObject.name == "Meteor(Clone)")
            {
                if(onFireEvent == 0 && raptorMesh.renderer.enabled == true && !spawnProtection)
                {
                    StartCoroutine(onFire());
                }
            }
        }
    }

    public virtual IEnumerator looking()
    {
        // Update turns toward tempObject while this is true, so every interaction faces its target
        // for one second.
        lookEvent = true;
        yield return new WaitForSeconds(1f);
        lookEvent = false;
    }

    /// <summary>
    /// Water exit restores land footsteps. Ice exit restores animation speeds. Leaving any
    /// interaction trigger, or any trigger while an NPC dialog or NPC name is active, clears all
    /// interaction state. DamageMedium is excluded so an attack swing passing through does not
    /// cancel anything.
    /// </summary>
    public virtual void OnTriggerExit(Collider other)
    {
        if(IsMine && living)
        {
            if(other.gameObject.name == "WaterTrigger" && other.gameObject.name != "DamageMedium")
            {
                tempObject = null;
                terrainType = 0;
                gameObjects[11].particleEmitter.emit = false;
                gameObjects[0].audio.Play();
                gameObjects[10].audio.Stop();
            }
            else
            {
                if(other.gameObject.name == "Ice" && other.gameObject.name != "DamageMedium")
                {
                    tempObject = null;
                    iceEvent = 0;
                    animation["walk"].speed = 1.5f;
                    animation["run"].speed = 1f;
                }
                else
                {
                    if(other.gameObject.name != "DamageMedium")
                    {
                        if(other.gameObject.name == "iceCrystals" || optionsNetwork.showNPC == true || other.gameObject.name == "ProneTrigger" || other.gameObject.name == "SentryTrigger" || other.gameObject.name == "TriggerEat" || other.gameObject.name == "TriggerEatVeg" || other.gameObject.name == "Nest" || other.gameObject.name == "TriggerSound" || other.gameObject.name == "Coconut" || other.gameObject.name == "Catapult" || other.gameObject.name == "Catapult2" || optionsNetwork.npcs.npc != string.Empty || other.gameObject.name.Contains("NPC"))
                        {
                            lookEvent = false;
                            tempObject = null;
                            idleEvent = 0;
                            actionEvent = 0;
                            Color colour = guiTextures[4].color;
                            colour.a = 0.1f;
                            guiTextures[4].color = colour;
                            optionsNetwork.showNPC = false;
                            optionsNetwork.npcs.npcStatus = 0;
                            optionsNetwork.npcs.npc = string.Empty;
                            // Walking away from an NPC ends spawn protection locally and, through
                            // event 21, on the other copies.
                            if(spawnProtection && other.gameObject.name.Contains("NPC"))
                            {
                                protectionOff();
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Can be called by RPC or locally. Only the owned copy lowers staticV health, but every copy
    /// plays the hit sound, spawns blood when staticV.blood is 2, and blocks further damage for 0.5
    /// s.
    /// </summary>
    [RPC]
    public virtual void ApplyDamage(float damage, Vector3 Position)
    {
        if(living)
        {
            if(IsMine)
            {
                staticV.healthAmount -= damage;
            }

            if(staticV.blood == 2)
            {
                UnityEngine.Object.Instantiate(gameObjects[12], Position, transform.rotation);
            }

            gameObjects[14].audio.Play();
            StartCoroutine(damageWait());
        }
    }

    /// <summary>
    /// Burning lasts 9 s of particles plus a 2 s cooldown, so onFireEvent stays 1 for 11 s. At 0.75
    /// health per 0.25 s check tick that drains 33 health if the player stays alive.
    /// </summary>
    public virtual IEnumerator onFire()
    {
        onFireEvent = 1;
        gameObjects[21].particleSystem.enableEmission = true;
        gameObjects[17].audio.Play();
        yield return new WaitForSeconds(9f);
        gameObjects[21].particleSystem.enableEmission = false;
        yield return new WaitForSeconds(2f);
        onFireEvent = 0;
    }

    /// <summary>
    /// Clears the text for 0.2 s before showing the new one, so a repeated message visibly restarts
    /// its 5 s display.
    /// </summary>
    public virtual IEnumerator adventuretext(string text)
    {
        if(living)
        {
            adventureText = string.Empty;
            yield return new WaitForSeconds(0.2f);
            adventureText = text;
            yield return new WaitForSeconds(5f);
            adventureText = string.Empty;
        }
    }

    /// <summary>
    /// Takes 1 health every 0.02 s and redraws the bar until health falls below zero. Clamp01 keeps
    /// the bar width between 0 and full even when health goes negative.
    /// </summary>
    public virtual IEnumerator drainHealth()
    {
        while(staticV.healthAmount >= 0)
        {
            staticV.healthAmount -= 1;
            float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
            {
                Rect inset = guiTextures[6].pixelInset;
                inset.xMax = inset.xMin + (healthGUIWidth * healthFraction);
                guiTextures[6].pixelInset = inset;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Runs every 0.25 s on the owned copy only. It cancels interactions whose target is gone, sets
    /// footstep volume, applies fire drain, redraws health, tests for defeat, applies hunger
    /// effects, clamps values and rescues falls.
    /// </summary>
    public virtual void check()
    {
        // In dev mode every tick adds 2 health and 1 hunger and sets pp to 100. The clamps at the
        // end of this method cap health and hunger at their maximum.
        if(staticV.isDev)
        {
            staticV.healthAmount += 2f;
            staticV.hungerAmount++;
            staticV.pp = 100;
        }

        if(living)
        {
            // A destroyed target compares equal to null in Unity, so the action is cancelled. If
            // only the target's parent is inactive, the button dims but actionEvent stays set.
            if(actionEvent >= 1 && tempObject == null)
            {
                lookEvent = false;
                tempObject = null;
                idleEvent = 0;
                actionEvent = 0;
                Color colour = guiTextures[4].color;
                colour.a = 0.1f;
                guiTextures[4].color = colour;
            }
            else if(tempObject && !tempObject.transform.parent.gameObject.activeInHierarchy)
            {
                Color colour = guiTextures[4].color;
                colour.a = 0.1f;
                guiTextures[4].color = colour;
            }

            // terrainType chooses both the branch and the gameObjects audio slot. Walking and
            // running change volume and pitch, the listed still or action animations mute it, and
            // any other state keeps the last setting.
            if(terrainType == 0)
            {
                if(animation.IsPlaying("walk") && character.isGrounded == true)
                {
                    gameObjects[terrainType].audio.volume = 0.15f;
                    gameObjects[terrainType].audio.pitch = 1.2f;
                }
                else
                {
                    if(animation.IsPlaying("run") && character.isGrounded == true)
                    {
                        gameObjects[terrainType].audio.volume = 0.2f;
                        gameObjects[terrainType].audio.pitch = 2f;
                    }
                    else
                    {
                        if(animation.IsPlaying("idle") || animation.IsPlaying("Prone") || animation.IsPlaying("Sentry") || animation.IsPlaying("attack") || animation.IsPlaying("attack2") || animation.IsPlaying("die") || animation.IsPlaying("Eat") || animation.IsPlaying("Jump") || animation.IsPlaying("Headbutt"))
                        {
                            gameObjects[terrainType].audio.volume = 0;
                        }
                    }
                }
            }
            else
            {
                if(terrainType == 10)
                {
                    if(animation.IsPlaying("walk") && character.isGrounded == true)
                    {
                        gameObjects[11].particleEmitter.emit = false;
                        gameObjects[terrainType].audio.volume = 0.5f;
                        gameObjects[terrainType].audio.pitch = 0.9f;
                    }
                    else
                    {
                        if(animation.IsPlaying("run") && character.isGrounded == true)
                        {
                            gameObjects[11].particleEmitter.emit = true;
                            gameObjects[terrainType].audio.volume = 1f;
                            gameObjects[terrainType].audio.pitch = 1.3f;
                        }
                        else
                        {
                            if(animation.IsPlaying("idle") || animation.IsPlaying("Prone") || animation.IsPlaying("Sentry") || animation.IsPlaying("attack") || animation.IsPlaying("attack2") || animation.IsPlaying("die") || animation.IsPlaying("Eat") || animation.IsPlaying("Jump") || animation.IsPlaying("Headbutt"))
                            {
                                gameObjects[11].particleEmitter.emit = false;
                                gameObjects[terrainType].audio.volume = 0;
                            }
                        }
                    }
                }
            }

            if(onFireEvent == 1)
            {
                staticV.healthAmount -= 0.75f;
            }

            // Bar width is healthGUIWidth times the clamped fraction. With a 200-pixel bar and 45
            // health out of 100, xMax ends 90 pixels past xMin.
            float healthFraction = Mathf.Clamp01(staticV.healthAmount / healthAmountMax);
            Rect healthInset = guiTextures[6].pixelInset;
            healthInset.xMax = healthInset.xMin + (healthGUIWidth * healthFraction);
            guiTextures[6].pixelInset = healthInset;
            // Resets the attack button to 0.2 alpha, which ends the 0.9 flash Update sets on an
            // attack by the next tick.
            Color attackColour = guiTextures[5].color;
            attackColour.a = 0.2f;
            guiTextures[5].color = attackColour;
            // defeated sets living to false before its first wait, so this branch fires once and
            // later ticks skip the whole living block.
            if(!(staticV.healthAmount > 0))
            {
                StartCoroutine(defeated());
                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{12});
            }

            // Hunger falls only when staticV.priority is 1: 0.1 per tick, or 0.4 per second. It is
            // then floored at 0.
            if(staticV.priority == 1)
            {
                staticV.hungerAmount -= 0.1f;
            }

            if(!(staticV.hungerAmount >= 0))
            {
                staticV.hungerAmount = 0;
            }

            // Hunger bands. At 75 or more: speed 10, jump 17 and 0.35 health per tick. From 33 to
            // below 75: speed 8, jump 16 and 0.1 per tick. Above 0 and below 33: speed 4, jump 15
            // and a loss of 0.02 per tick. At 0 or below the player starves. For example, hunger
            // 40 gives speed 8.
            if(!(staticV.hungerAmount < 75))
            {
                Color first = guiTextures[1].color;
                first.a = 0.4f;
                guiTextures[1].color = first;
                Color second = guiTextures[2].color;
                second.a = 0.4f;
                guiTextures[2].color = second;
                Color third = guiTextures[3].color;
                third.a = 0.4f;
                guiTextures[3].color = third;
                jumpSpeed = 17;
                speed = 10;
                if(staticV.priority == 1)
                {
                    staticV.healthAmount += 0.35f;
                }
            }
            else
            {
                if(!(staticV.hungerAmount < 33) && !(staticV.hungerAmount >= 75))
                {
                    Color first = guiTextures[1].color;
                    first.a = 0.4f;
                    guiTextures[1].color = first;
                    Color second = guiTextures[2].color;
                    second.a = 0.4f;
                    guiTextures[2].color = second;
                    Color third = guiTextures[3].color;
                    third.a = 0.1f;
                    guiTextures[3].color = third;
                    jumpSpeed = 16;
                    speed = 8;
                    if(staticV.priority == 1)
                    {
                        staticV.healthAmount += 0.1f;
                    }
                }
                else
                {
                    if(!(staticV.hungerAmount <= 0) && !(staticV.hungerAmount >= 33))
                    {
                        Color first = guiTextures[1].color;
                        first.a = 0.4f;
                        guiTextures[1].color = first;
                        Color second = guiTextures[2].color;
                        second.a = 0.1f;
                        guiTextures[2].color = second;
                        Color third = guiTextures[3].color;
                        third.a = 0.1f;
                        guiTextures[3].color = third;
                        jumpSpeed = 15;
                        if(staticV.priority == 1)
                        {
                            staticV.healthAmount -= 0.02f;
                        }

                        if(!(staticV.healthAmount >= 0))
                        {
                            staticV.healthAmount = 0;
                        }

                        speed = 4f;
                    }
                    else
                    {
                        // Starvation drains the bar to empty, runs the defeat sequence and tells
                        // the other copies to play the death (event 12).
                        if(!(staticV.hungerAmount > 0) && living)
                        {
                            Color first = guiTextures[1].color;
                            first.a = 0.1f;
                            guiTextures[1].color = first;
                            Color second = guiTextures[2].color;
                            second.a = 0.1f;
                            guiTextures[2].color = second;
                            Color third = guiTextures[3].color;
                            third.a = 0.1f;
                            guiTextures[3].color = third;
                            StartCoroutine(drainHealth());
                            StartCoroutine(defeated());
                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{12});
                        }
                    }
                }
            }

            if(!(staticV.hungerAmount <= hungerAmountMax))
            {
                staticV.hungerAmount = hungerAmountMax;
            }

            if(!(staticV.healthAmount <= healthAmountMax))
            {
                staticV.healthAmount = healthAmountMax;
            }

            // Falling below y = -20 puts the owned player back at its spawn position.
            if(!(transform.position.y >= -20))
            {
                transform.position = startingPos;
            }
        }
    }

    /// <summary>
    /// Defeat on the owned copy. It clears interaction and status effects, marks the player not
    /// living, zeroes health, plays die, starts gravity, drops the egg and specials, announces the
    /// defeat and saves. After 3 s it disables the controller and starts the fainted sequence.
    /// After 2 more seconds it spawns slot 22 at the body and hides it.
    /// </summary>
    public virtual IEnumerator defeated()
    {
        lookEvent = false;
        tempObject = null;
        actionEvent = 0;
        Color colour = guiTextures[4].color;
        colour.a = 0.1f;
        guiTextures[4].color = colour;
        optionsNetwork.showNPC = false;
        optionsNetwork.npcs.npcStatus = 0;
        optionsNetwork.npcs.npc = string.Empty;
        gameObjects[17].audio.Stop();
        terrainType = 0;
        gameObjects[11].particleEmitter.emit = false;
        holdingEgg = 0;
        colliders[1].enabled = true;
        optionsNetwork.livingO = false;
        gameObjects[21].particleSystem.enableEmission = false;
        idleEvent = 0;
        onFireEvent = 0;
        iceEvent = 0;
        living = false;
        staticV.healthAmount = 0;
        // Gravity keeps moving the body down while living is false, so the die animation settles
        // onto the ground.
        animation.CrossFade("die");
        StartCoroutine(gravity());
        canAction = true;
        jumpSpeed = 0;
        speed = 0;
        gameObjects[0].audio.Stop();
        gameObjects[10].audio.Stop();
        staticV.special = 0;
        disableSpecial();
        optionsNetwork.mapController.networkView.RPC("networkAT", RPCMode.Others, new System.Object[]{System.String.Concat(staticV.name, " was defeated.")});
        optionsNetwork.save();
        yield return new WaitForSeconds(3f);
        character.enabled = false;
        StartCoroutine(optionsNetwork.fainted());
        yield return new WaitForSeconds(2f);
        colliders[1].enabled = false;
        UnityEngine.Object.Instantiate(gameObjects[22], transform.position, transform.rotation);
        hide();
    }

    /// <summary>
    /// Brings the owned player back with 50 health and 74 hunger (the middle hunger band), saves,
    /// shows the body, tells the other copies with event 13, and keeps spawn protection for 3 s.
    /// </summary>
    public virtual IEnumerator respawn()
    {
        gameObjects[17].audio.Stop();
        character.enabled = true;
        holdingEgg = 0;
        canAction = true;
        colliders[1].enabled = false;
        optionsNetwork.livingO = true;
        gameObjects[21].particleSystem.enableEmission = false;
        terrainType = 0;
        gameObjects[11].particleEmitter.emit = false;
        idleEvent = 0;
        onFireEvent = 0;
        iceEvent = 0;
        living = true;
        canDamage = true;
        canAttack = true;
        canTouchJump = true;
        canJump = true;
        lookEvent = false;
        actionEvent = 0;
        staticV.healthAmount = 50;
        staticV.hungerAmount = 74;
        optionsNetwork.save();
        // CrossFade fades out clips on the same layer, so die is moved to layer 0 for the idle
        // fade, which clears the death pose, then put back on layer 4.
        animation["die"].layer = 0;
        animation.CrossFade("idle");
        animation["die"].layer = 4;
        protectionOn();
        show();
        networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{13});
        yield return new WaitForSeconds(3f);
        protectionOff();
    }

    public virtual IEnumerator damageWait()
    {
        canDamage = false;
        yield return new WaitForSeconds(0.5f);
        canDamage = true;
    }

    public virtual IEnumerator actionWait(float time)
    {
        canAction = false;
        yield return new WaitForSeconds(time);
        // After the wait, a Coconut that its extrasNetwork reports as no longer hittable is
        // dropped as the target and the button dims.
        if(tempObject && tempObject.name == "Coconut" && ExtrasNetwork && !ExtrasNetwork.canHit)
        {
            tempObject = null;
            Color colour = guiTextures[4].color;
            colour.a = 0.1f;
            guiTextures[4].color = colour;
            actionEvent = 0;
        }

        canAction = true;
    }

    public virtual IEnumerator attackWait(float time)
    {
        canAttack = false;
        yield return new WaitForSeconds(time);
        // The attack hit collider stays on for the whole cooldown and goes off when it ends.
        colliders[0].enabled = false;
        canAttack = true;
    }

    public virtual void Update()
    {
        // Player control, camera and movement are skipped while AdSteManager.showingAdSte is true.
        // Frame-rate sampling at the end still runs.
        if(AdSteManager.showingAdSte == false)
        {
            if(living && IsMine)
            {
                // With priority 1 the action or attack input is handled. Otherwise only the chat
                // animation latch runs, and movement below still works.
                if(staticV.priority == 1)
                {
                    // The touch pad counts while a finger is held, so a repeated action is blocked
                    // only by canAction from actionWait. The action branch takes precedence, so
                    // attack is read only when no action fires.
                    if(canAction && actionEvent != 0 && (actionTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton1)))
                    {
                        stopAni();
                        if(actionEvent == 1 || actionEvent == 2)
                        {
                            if(tempObject && tempObject.transform.parent.gameObject.activeInHierarchy)
                            {
                                stopAni();
                                StartCoroutine(looking());
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{3});
                                animationEvent = 3;
                                // The integer range excludes 7, so one of the eat sounds in slots
                                // 3 to 6 plays. Remote copies play slots 23 to 26 for the same
                                // event.
                                var eatSound = UnityEngine.Random.Range(3, 7);
                                gameObjects[eatSound].audio.Play();
                                animation.CrossFade("Eat");
                                // Meat adds 22 hunger and 17 health; vegetables add 12 and 7.
                                // Totals are capped, so 90 hunger plus 22 becomes 100.
                                if(actionEvent == 1)
                                {
                                    staticV.hungerAmount += 22;
                                    staticV.healthAmount += 17;
                                }
                                else if(actionEvent == 2)
                                {
                                    staticV.hungerAmount += 12;
                                    staticV.healthAmount += 7;
                                }

                                if(!(staticV.hungerAmount <= hungerAmountMax))
                                {
                                    staticV.hungerAmount = hungerAmountMax;
                                }

                                if(!(staticV.healthAmount <= healthAmountMax))
                                {
                                    staticV.healthAmount = healthAmountMax;
                                }

                                if(spawnProtection)
                                {
                                    protectionOff();
                                    networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                                }

                                StartCoroutine(actionWait(1.5f));
                            }
                        }
                        else if(actionEvent == 3 && tempObject && tempObject.transform.parent.gameObject.activeInHierarchy)
                        {
                            animation.CrossFade("attack");
                            StartCoroutine(looking());
                            gameObjects[16].audio.Play();
                            staticV.hungerAmount -= 0.3f;
                            if(holdingEgg == 1)
                            {
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{11});
                                holdingEgg = 0;
                                gameObjects[15].SetActive(false);
                            }
                            else
                            {
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{10});
                                holdingEgg = 1;
                                gameObjects[15].SetActive(true);
                                optionsNetwork.mapController.networkAT(System.String.Concat(staticV.name, " picked up an egg."));
                                optionsNetwork.mapController.networkView.RPC("networkAT", RPCMode.Others, new System.Object[]{System.String.Concat(staticV.name, " picked up an egg.")});
                            }

                            if(spawnProtection)
                            {
                                protectionOff();
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                            }

                            StartCoroutine(actionWait(1.5f));
                        }
                        else
                        {
                            // Closes map, options and chat, resets the NPC text, then toggles the
                            // NPC dialog. Only opening it turns the player toward the NPC.
                            if(actionEvent == 4 && tempObject && tempObject.transform.parent.gameObject.activeInHierarchy)
                            {
                                optionsNetwork.mapController.showingMap = 0;
                                optionsNetwork.showOptions = false;
                                optionsNetwork.chat.showChat = false;
                                optionsNetwork.npcs.npcStatus = 0;
                                optionsNetwork.npcs.setNPCText();
                                if(optionsNetwork.showNPC == true)
                                {
                                    optionsNetwork.showNPC = false;
                                }
                                else
                                {
                                    StartCoroutine(looking());
                                    optionsNetwork.showNPC = true;
                                }

                                if(tempObject)
                                {
                                    tempObject.gameObject.audio.Play();
                                }

                                if(spawnProtection)
                                {
                                    protectionOff();
                                    networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                                }

                                StartCoroutine(actionWait(1.5f));
                            }
                            else
                            {
                                if(actionEvent == 5 && tempObject && tempObject.transform.parent.gameObject.activeInHierarchy)
                                {
                                    if(tempObject.name == "iceCrystals")
                                    {
                                        // A value of 0 gives a low pitch (event 15), 1 a high
                                        // pitch (17), and 2 or 3 the normal pitch (16), so normal
                                        // is twice as likely. Each use raises songwriter, capped
                                        // at 10.
                                        var randInt = UnityEngine.Random.Range(0, 4);
                                        if(randInt == 0)
                                        {
                                            gameObjects[30].audio.pitch = 0.6f;
                                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{15});
                                        }
                                        else
                                        {
                                            if(randInt == 1)
                                            {
                                                gameObjects[30].audio.pitch = 1.4f;
                                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{17});
                                            }
                                            else
                                            {
                                                gameObjects[30].audio.pitch = 1f;
                                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{16});
                                            }
                                        }

                                        optionsNetwork.npcs.songwriter = optionsNetwork.npcs.songwriter + 1;
                                        if(optionsNetwork.npcs.songwriter > 10)
                                        {
                                            optionsNetwork.npcs.songwriter = 10;
                                        }

                                        StartCoroutine(looking());
                                        gameObjects[30].audio.Play();
                                        StartCoroutine(actionWait(1f));
                                        animationEvent = 2;
                                        animation.CrossFade("Headbutt");
                                    }
                                    else
                                    {
                                        // Both the headbutt and the coconut's dropCoconut run only
                                        // if the coconut's extrasNetwork was found on entry.
                                        if(tempObject.name == "Coconut" && ExtrasNetwork)
                                        {
                                            tempObject.audio.Play();
                                            StartCoroutine(looking());
                                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{2});
                                            if(ExtrasNetwork)
                                            {
                                                StartCoroutine(ExtrasNetwork.dropCoconut());
                                            }

                                            animation.CrossFade("Headbutt");
                                            animationEvent = 2;
                                            StartCoroutine(actionWait(1.5f));
                                        }
                                        else
                                        {
                                            if(tempObject.name == "TriggerSound")
                                            {
                                                gameObjects[32].audio.Play();
                                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{19});
                                                animationEvent = 2;
                                                animation.CrossFade("Headbutt");
                                                StartCoroutine(actionWait(1.5f));
                                            }
                                        }
                                    }

                                    if(spawnProtection)
                                    {
                                        protectionOff();
                                        networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                                    }
                                }
                                else
                                {
                                    // The catapult runs locally through mapController and on other
                                    // peers by RPC. The name Catapult2 selects the second variant.
                                    // The target's parent is not checked here, unlike the other
                                    // actions.
                                    if(actionEvent == 6)
                                    {
                                        actionEvent = 0;
                                        Color colour = guiTextures[4].color;
                                        colour.a = 0.1f;
                                        guiTextures[4].color = colour;
                                        if(tempObject.name == "Catapult2")
                                        {
                                            optionsNetwork.mapController.networkView.RPC("catapultNetwork2", RPCMode.Others);
                                            StartCoroutine(optionsNetwork.mapController.catapultNetwork2());
                                        }
                                        else
                                        {
                                            optionsNetwork.mapController.networkView.RPC("catapultNetwork", RPCMode.Others);
                                            StartCoroutine(optionsNetwork.mapController.catapultNetwork());
                                        }

                                        if(spawnProtection)
                                        {
                                            protectionOff();
                                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                                        }

                                        StartCoroutine(actionWait(1.5f));
                                    }
                                }
                            }
                        }
                    }
                    else if(canAttack)
                    {
                        if(attackTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton2))
                        {
                            stopAni();
                            // Presses alternate attack (sent as 1) and attack2 (sent as 101) with
                            // slightly different pitches, so two quick presses play both swings.
                            if(attackStatus == 0)
                            {
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{1});
                                animation.CrossFade("attack");
                                attackStatus = 101;
                                gameObjects[7].audio.pitch = 0.8f;
                            }
                            else
                            {
                                if(attackStatus == 101)
                                {
                                    networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{101});
                                    animation.CrossFade("attack2");
                                    attackStatus = 0;
                                    gameObjects[7].audio.pitch = 0.87f;
                                }
                            }

                            gameObjects[7].audio.Play();
                            animationEvent = 1;
                            StartCoroutine(attackWait(1.1f));
                            actionEvent = 0;
                            colliders[0].enabled = true;
                            Color attackColour = guiTextures[5].color;
                            attackColour.a = 0.9f;
                            guiTextures[5].color = attackColour;
                            // The slowdown to speed 1 lasts only until the next check tick resets
                            // speed for the hunger band, at most 0.25 s.
                            speed = 1;
                            staticV.hungerAmount -= 0.3f;
                            if(spawnProtection)
                            {
                                protectionOff();
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{21});
                            }
                        }
                    }

                    optionsNetwork.mapController.nameLookAt();
                }
                else
                {
                    // While chat is open with text typed, Chatting plays once and others are told
                    // with event 24. When the text is cleared or chat closes, event 25 stops it.
                    if(optionsNetwork.chat.showChat == true && optionsNetwork.chat.inputField != string.Empty)
                    {
                        if(animationEventBonus != 3)
                        {
                            stopAni();
                            animation.CrossFade("Chatting");
                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{24});
                            animationEventBonus = 3;
                        }
                    }
                    else
                    {
                        if(animationEventBonus == 3)
                        {
                            stopAni();
                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{25});
                            animationEventBonus = 0;
                        }
                    }
                }
            }

            // The right stick turns the camera pivot (slot 1) at up to 40 degrees per second in
            // pitch and 105 in yaw, flipped by the invert settings. This runs even while dead.
            var x = Input.GetAxis("RightV") * 40;
            var y = Input.GetAxis("RightH") * 105;
            x *= Time.deltaTime;
            y *= Time.deltaTime;
            if(staticV.invertx == 1)
            {
                gameObjects[1].transform.Rotate(0, -y, 0);
            }
            else
            {
                gameObjects[1].transform.Rotate(0, y, 0);
            }

            if(staticV.inverty == 1)
            {
                gameObjects[1].transform.Rotate(-x, 0, 0);
            }
            else
            {
                gameObjects[1].transform.Rotate(x, 0, 0);
            }

            if(living)
            {
                // B, Y, G and H turn the pivot 5 degrees each frame, so the turning rate depends
                // on frame rate.
                if(Input.GetKey(KeyCode.B))
                {
                    gameObjects[1].transform.Rotate(5, 0, 0);
                }

                if(Input.GetKey(KeyCode.Y))
                {
                    gameObjects[1].transform.Rotate(-5, 0, 0);
                }

                if(Input.GetKey(KeyCode.G))
                {
                    gameObjects[1].transform.Rotate(0, -5, 0);
                }

                if(Input.GetKey(KeyCode.H))
                {
                    gameObjects[1].transform.Rotate(0, 5, 0);
                }

                // Input is turned into world direction using the camera in slot 2, so forward
                // always means away from the camera.
                movement = gameObjects[2].transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
                movement *= speed;
                horizontalVelocity.y = 0;
                if(!(horizontalVelocity.magnitude <= 0.1f))
                {
                    thisTransform.forward = horizontalVelocity.normalized;
                }

                // Only while grounded: touch-jump is rearmed, jumps are read, animation and its
                // broadcast are chosen from horizontalVelocity, and canJump is set again.
                if(character.isGrounded)
                {
                    if(cameraJoystick.IsFingerDown() == false)
                    {
                        canTouchJump = true;
                    }

                    horizontalVelocity = character.velocity;
                    if(canJump == true && iceEvent == 0)
                    {
                        // By C# precedence this is (double tap and canTouchJump) or Space or
                        // (gamepad button 0 and no NPC dialog), so only the gamepad jump is
                        // blocked by an open dialog. Jumping also requires canJump and no ice.
                        if(cameraJoystick.tapCount == 2 && canTouchJump || (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) && !optionsNetwork.showNPC))
                        {
                            stopAni();
                            canTouchJump = false;
                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{4});
                            animationEvent = 4;
                            gameObjects[8].audio.Play();
                            animation.CrossFade("Jump");
                            velocity = character.velocity;
                            velocity.y = jumpSpeed;
                            staticV.hungerAmount -= 0.3f;
                            canJump = false;
                            Color colour = guiTextures[4].color;
                            colour.a = 0.1f;
                            guiTextures[4].color = colour;
                        }
                    }

                    if(!(horizontalVelocity.magnitude < 5.5f))
                    {
                        stopAni();
                        if(animationEvent != 8)
                        {
                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{8});
                            animationEvent = 8;
                        }

                        animation.CrossFade("run");
                    }
                    else
                    {
                        if(!(horizontalVelocity.magnitude < 0.1f) && !(horizontalVelocity.magnitude >= 5.5f))
                        {
                            stopAni();
                            if(animationEvent != 7)
                            {
                                networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{7});
                                animationEvent = 7;
                            }

                            animation.CrossFade("walk");
                        }
                        else
                        {
                            if(!(horizontalVelocity.magnitude >= 0.1f))
                            {
                                if(idleEvent == 1)
                                {
                                    if(animationEvent != 5)
                                    {
                                        networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{5});
                                        animationEvent = 5;
                                    }

                                    animation.CrossFade("Prone");
                                }
                                else
                                {
                                    if(idleEvent == 2)
                                    {
                                        if(animationEvent != 6)
                                        {
                                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{6});
                                            animationEvent = 6;
                                        }

                                        animation.CrossFade("Sentry");
                                    }
                                    else
                                    {
                                        if(animationEvent != 9)
                                        {
                                            networkView.RPC("NetworkEvent", RPCMode.Others, new System.Object[]{9});
                                            animationEvent = 9;
                                        }

                                        animation.CrossFade("idle");
                                    }
                                }
                            }
                        }
                    }

                    canJump = true;
                }
                else
                {
                    // In the air, gravity builds up in velocity.y, and steering input is cut to
                    // inAirMultiplier of normal.
                    velocity.y = velocity.y + (Physics.gravity.y * Time.deltaTime);
                    movement.x *= inAirMultiplier;
                    movement.z *= inAirMultiplier;
                    movement.y = movement.y * inAirMultiplier;
                }

                // Velocity and one step of gravity are added before scaling by deltaTime. Full
                // forward at speed 10 with dt 0.02 and gravity -9.81 gives a move of about (0,
                // -0.196, 0.2), which keeps the controller pressed to the ground.
                movement += velocity;
                movement += Physics.gravity;
                movement *= Time.deltaTime;
                if(iceEvent == 0)
                {
                    character.Move(movement);
                }
                else
                {
                    // On ice the move eases toward its target: from rest with a target of 1,
                    // curvel becomes 0.6 and the move 0.36; the next frame it is 0.84 and 0.504.
                    curvel = Vector3.Lerp(curvel, movement, 0.6f);
                    character.Move(curvel * 0.6f);
                }

                // Grounding clears any jump or launch velocity, so it acts only until the next
                // landing.
                if(character.isGrounded)
                {
                    velocity = Vector3.zero;
                }

                // Sentry eases the field of view toward 120. Plain idle or movement eases it back
                // toward 60 at twice the rate and snaps to 60 once it drops below. Prone leaves it
                // unchanged.
                if(idleEvent == 2)
                {
                    gameObjects[2].camera.fieldOfView = Mathf.Lerp(gameObjects[2].camera.fieldOfView, 120, Time.deltaTime / 1f);
                }
                else
                {
                    if(idleEvent == 0 && !(gameObjects[2].camera.fieldOfView <= 60))
                    {
                        gameObjects[2].camera.fieldOfView = Mathf.Lerp(gameObjects[2].camera.fieldOfView, 60, Time.deltaTime * 2f);
                        if(!(gameObjects[2].camera.fieldOfView >= 60))
                        {
                            gameObjects[2].camera.fieldOfView = 60;
                        }
                    }
                }

                if(lookEvent && tempObject)
                {
                    targetRotation = Quaternion.LookRotation(tempObject.transform.position - character.transform.position, Vector3.up);
                    // Zeroing the x and z parts limits the turn to the vertical axis before the
                    // Slerp eases the body toward the target.
                    targetRotation.x = 0;
                    targetRotation.z = 0;
                    character.transform.rotation = Quaternion.Slerp(character.transform.rotation, targetRotation, Time.deltaTime * 15f);
                }
            }
        }

        // Sampled on every frame, even when the player is paused, dead or a remote copy.
        fps = 1 / Time.smoothDeltaTime;
        fpses.Add(fps);
    }

    /// <summary>
    /// Replays the owner's broadcast codes on a remote copy. Codes 1 and 101 are attacks, 2
    /// headbutt, 3 eat, 4 jump, 5 to 9 poses and locomotion, 10 and 11 egg, 12 death, 13 respawn,
    /// 14 hide, 15 to 17 crystal pitches, 18 celebrate, 19 sound, 20 and 21 protection, and 22 to
    /// 27 emotes. Most action codes also end protection.
    /// </summary>
    [RPC]
    public virtual IEnumerator NetworkEvent(int @event, NetworkMessageInfo info)
    {
        if(@event == 1)
        {
            stopAni();
            animation.CrossFade("attack");
            gameObjects[28].audio.pitch = 0.8f;
            gameObjects[28].audio.Play();
            // A remote copy's hit collider is named DamageMedium, so for 0.9 s it can deal 22
            // damage to the local player.
            colliders[0].enabled = true;
            yield return new WaitForSeconds(0.9f);
            colliders[0].enabled = false;
            if(spawnProtection)
            {
                protectionOff();
            }
        }
        else
        {
            if(@event == 101)
            {
                stopAni();
                animation.CrossFade("attack2");
                gameObjects[28].audio.pitch = 0.87f;
                gameObjects[28].audio.Play();
                colliders[0].enabled = true;
                yield return new WaitForSeconds(0.9f);
                colliders[0].enabled = false;
                if(spawnProtection)
                {
                    protectionOff();
                }
            }
            else
            {
                if(@event == 2 && raptorMesh.renderer.enabled == true)
                {
                    stopAni();
                    animation.CrossFade("Headbutt");
                    if(spawnProtection)
                    {
                        protectionOff();
                    }
                }
                else
                {
                    if(@event == 3 && raptorMesh.renderer.enabled == true)
                    {
                        stopAni();
                        var eatSoundNumber = UnityEngine.Random.Range(3, 7);
                        gameObjects[eatSoundNumber + 20].audio.Play();
                        animation.CrossFade("Eat");
                        if(spawnProtection)
                        {
                            protectionOff();
                        }
                    }
                    else
                    {
                        if(@event == 4 && raptorMesh.renderer.enabled == true)
                        {
                            stopAni();
                            gameObjects[27].audio.Play();
                            animation.CrossFade("Jump");
                            if(spawnProtection)
                            {
                                protectionOff();
                            }
                        }
                        else
                        {
                            if(@event == 5)
                            {
                                stopAni();
                                animation.CrossFade("Prone");
                            }
                            else
                            {
                                if(@event == 6)
                                {
                                    stopAni();
                                    animation.CrossFade("Sentry");
                                }
                                else
                                {
                                    if(@event == 7)
                                    {
                                        stopAni();
                                        animation.CrossFade("walk");
                                    }
                                    else
                                    {
                                        if(@event == 8)
                                        {
                                            stopAni();
                                            animation.CrossFade("run");
                                        }
                                        else
                                        {
                                            if(@event == 9)
                                            {
                                                animation.CrossFade("idle");
                                            }
                                            else
                                            {
                                                if(@event == 10)
                                                {
                                                    stopAni();
                                                    if(raptorMesh.renderer.enabled == true)
                                                    {
                                                        animation.CrossFade("attack");
                                                        gameObjects[29].audio.Play();
                                                    }

                                                    gameObjects[15].SetActive(true);
                                                    if(spawnProtection)
                                                    {
                                                        protectionOff();
                                                    }
                                                }
                                                else
                                                {
                                                    if(@event == 11)
                                                    {
                                                        stopAni();
                                                        if(raptorMesh.renderer.enabled == true)
                                                        {
                                                            animation.CrossFade("attack");
                                                            gameObjects[29].audio.Play();
                                                        }

                                                        gameObjects[15].SetActive(false);
                                                        if(spawnProtection)
                                                        {
                                                            protectionOff();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Death on a remote copy. It plays die and stops
                                                        // effects, then rewards the local viewer by distance
                                                        // if they are alive: under 5 units gives 4 pp, under
                                                        // 10 gives 2, under 30 gives 1. For example, 7 units
                                                        // earns 2. After 5 s it spawns slot 22 only if the
                                                        // body was visible, then hides it.
                                                        if(@event == 12)
                                                        {
                                                            stopAni();
                                                            colliders[1].enabled = true;
                                                            collider.enabled = false;
                                                            gameObjects[21].particleSystem.enableEmission = false;
                                                            onFireEvent = 0;
                                                            iceEvent = 0;
                                                            living = false;
                                                            animation.CrossFade("die");
                                                            gameObjects[17].audio.Stop();
                                                            gameObjects[0].audio.Stop();
                                                            gameObjects[10].audio.Stop();
                                                            disableSpecial();
                                                            tempDistance = Vector3.Distance(transform.position, optionsNetwork.mapController.player.position);
                                                            if(tempDistance < 5 && optionsNetwork.mapController.PSN.living)
                                                            {
                                                                optionsNetwork.mapController.networkAT("Defeated player, + 4 pp.");
                                                                staticV.pp += 4;
                                                            }
                                                            else
                                                            {
                                                                if(tempDistance < 10 && optionsNetwork.mapController.PSN.living)
                                                                {
                                                                    optionsNetwork.mapController.networkAT("Assisted player defeat, + 2 pp.");
                                                                    staticV.pp += 2;
                                                                }
                                                                else
                                                                {
                                                                    if(tempDistance < 30 && optionsNetwork.mapController.PSN.living)
                                                                    {
                                                                        optionsNetwork.mapController.networkAT("A player was defeated, + 1 pp.");
                                                                        staticV.pp++;
                                                                    }
                                                                }
                                                            }

                                                            optionsNetwork.save();
                                                            yield return new WaitForSeconds(5f);
                                                            colliders[1].enabled = false;
                                                            if(raptorMesh.renderer.enabled == true)
                                                            {
                                                                UnityEngine.Object.Instantiate(gameObjects[22], transform.position, transform.rotation);
                                                            }

                                                            hide();
                                                        }
                                                        else
                                                        {
                                                            // Mirrors respawn on a remote copy. The body becomes
                                                            // visible and protected one second after the die
                                                            // pose is cleared, and protection ends 2 s later.
                                                            if(@event == 13)
                                                            {
                                                                stopAni();
                                                                gameObjects[17].audio.Stop();
                                                                character.enabled = true;
                                                                holdingEgg = 0;
                                                                colliders[1].enabled = false;
                                                                gameObjects[21].particleSystem.enableEmission = false;
                                                                idleEvent = 0;
                                                                onFireEvent = 0;
                                                                iceEvent = 0;
                                                                living = true;
                                                                canAction = true;
                                                                canDamage = true;
                                                                canAttack = true;
                                                                canTouchJump = true;
                                                                canJump = true;
                                                                lookEvent = false;
                                                                actionEvent = 0;
                                                                animation["die"].layer = 0;
                                                                animation.CrossFade("idle");
                                                                animation["die"].layer = 4;
                                                                yield return new WaitForSeconds(1f);
                                                                protectionOn();
                                                                show();
                                                                yield return new WaitForSeconds(2f);
                                                                protectionOff();
                                                            }
                                                            else
                                                            {
                                                                // Hides a copy whose owner was already dead when
                                                                // this peer joined, with no death animation or
                                                                // reward.
                                                                if(@event == 14)
                                                                {
                                                                    collider.enabled = false;
                                                                    living = false;
                                                                    gameObjects[0].audio.Stop();
                                                                    gameObjects[10].audio.Stop();
                                                                    hide();
                                                                }
                                                                else
                                                                {
                                                                    if(@event == 15 && raptorMesh.renderer.enabled == true)
                                                                    {
                                                                        stopAni();
                                                                        gameObjects[30].audio.pitch = 0.6f;
                                                                        gameObjects[30].audio.Play();
                                                                        animation.CrossFade("Headbutt");
                                                                        if(spawnProtection)
                                                                        {
                                                                            protectionOff();
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if(@event == 16 && raptorMesh.renderer.enabled == true)
                                                                        {
                                                                            stopAni();
                                                                            gameObjects[30].audio.pitch = 1f;
                                                                            gameObjects[30].audio.Play();
                                                                            animation.CrossFade("Headbutt");
                                                                            if(spawnProtection)
                                                                            {
                                                                                protectionOff();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if(@event == 17 && raptorMesh.renderer.enabled == true)
                                                                            {
                                                                                stopAni();
                                                                                gameObjects[30].audio.pitch = 1.4f;
                                                                                gameObjects[30].audio.Play();
                                                                                animation.CrossFade("Headbutt");
                                                                                if(spawnProtection)
                                                                                {
                                                                                    protectionOff();
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if(@event == 18 && raptorMesh.renderer.enabled == true)
                                                                                {
                                                                                    celebrate();
                                                                                    // The Packs text changes only if OptionsNetwork was
                                                                                    // found in Start.
                                                                                    if(optionsNetwork)
                                                                                    {
                                                                                        optionsNetwork.npcs.Packs = "Loading..";
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if(@event == 19 && raptorMesh.renderer.enabled == true)
                                                                                    {
                                                                                        stopAni();
                                                                                        gameObjects[32].audio.Play();
                                                                                        animation.CrossFade("Headbutt");
                                                                                        if(spawnProtection)
                                                                                        {
                                                                                            protectionOff();
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if(@event == 20 && raptorMesh.renderer.enabled == true)
                                                                                        {
                                                                                            protectionOn();
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if(@event == 21)
                                                                                            {
                                                                                                protectionOff();
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if(@event == 22)
                                                                                                {
                                                                                                    stopAni();
                                                                                                    animation.CrossFade("Yes");
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if(@event == 23)
                                                                                                    {
                                                                                                        stopAni();
                                                                                                        animation.CrossFade("No");
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if(@event == 24)
                                                                                                        {
                                                                                                            stopAni();
                                                                                                            animation.CrossFade("Chatting");
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if(@event == 25)
                                                                                                            {
                                                                                                                stopAni();
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if(@event == 26)
                                                                                                                {
                                                                                                                    stopAni();
                                                                                                                    animation.CrossFade("Lol");
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if(@event == 27)
                                                                                                                    {
                                                                                                                        stopAni();
                                                                                                                        animation.CrossFade("Wave");
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops only the emote clips and clears the chat latch. Locomotion and action clips keep
    /// playing, and the CrossFade that follows takes over.
    /// </summary>
    public virtual void stopAni()
    {
        animationEventBonus = 0;
        animation.Stop("No");
        animation.Stop("Yes");
        animation.Stop("Lol");
        animation.Stop("Wave");
        animation.Stop("Chatting");
    }

    /// <summary>
    /// Shows the protection effect in slot 18 and plays its sound. Any damage other than DeathLava
    /// is then ignored until protectionOff.
    /// </summary>
    public virtual void protectionOn()
    {
        spawnProtection = true;
        gameObjects[18].SetActive(true);
        gameObjects[18].audio.Play();
    }

    public virtual void protectionOff()
    {
        spawnProtection = false;
        gameObjects[18].SetActive(false);
    }

    public virtual void celebrate()
    {
        UnityEngine.Object.Instantiate(gameObjects[31], transform.position, transform.rotation);
    }

    /// <summary>
    /// 0 shows every feather renderer; any other value hides them.
    /// </summary>
    public virtual void feathersStatus(int status)
    {
        if(status == 0)
        {
            {
                int i = 0;
                for(; i < featherObjs.Length; ++i)
                {
                    featherObjs[i].renderer.enabled = true;
                }
            }
        }
        else
        {
            {
                int i = 0;
                for(; i < featherObjs.Length; ++i)
                {
                    featherObjs[i].renderer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while living. Otherwise it hides feathers, body, egg and any head other than
    /// index 0.
    /// </summary>
    public virtual void hide()
    {
        if(!living)
        {
            {
                int i = 0;
                for(; i < featherObjs.Length; ++i)
                {
                    featherObjs[i].renderer.enabled = false;
                }
            }
            raptorMesh.renderer.enabled = false;
            gameObjects[15].SetActive(false);
            if(thisHead != 0)
            {
                heads[thisHead].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing while not living. Feathers return only when the feathers setting is 0, and the
    /// egg only when holdingEgg is 1.
    /// </summary>
    public virtual void show()
    {
        if(living)
        {
            if(staticV.feathers == 0)
            {
                {
                    int i = 0;
                    for(; i < featherObjs.Length; ++i)
                    {
                        featherObjs[i].renderer.enabled = true;
                    }
                }
            }

            raptorMesh.renderer.enabled = true;
            if(holdingEgg == 1)
            {
                gameObjects[15].SetActive(true);
            }

            if(thisHead != 0)
            {
                heads[thisHead].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each frame while dead the body moves down by 9.81 times deltaTime. The local value is reset
    /// every pass, so the fall speed stays at 9.81 units per second and does not build up. With dt
    /// 0.02 that is about 0.196 per frame. The loop ends when living becomes true again.
    /// </summary>
    public virtual IEnumerator gravity()
    {
        while(!living)
        {
            float gravity = 0f;
            gravity -= 9.81f * Time.deltaTime;
            character.Move(new Vector3(0, gravity, 0));
            yield return null;
        }
    }
}
