/*
 * Runs the in-game heads-up overlay for the raptor scenes. On Start it applies the saved
 * cosmetics, then picks a quest or help message from the loaded scene name and
 * staticV.gameProgress, and may step gameProgress through the egg-hatching stages. OnGUI redraws
 * everything on each GUI pass: a full-screen help panel while showHelp is set, or a button to
 * reopen it, then up to three timed adventure messages, the DNA counter and the faint overlay.
 * OnTriggerEnter replaces the help text when certain named objects are entered. The fainted and
 * adventuretext coroutines change fields that OnGUI reads on later passes, and guiEvent, set with
 * each text, chooses the icon row drawn under it.
 */
using System;

[Serializable]
public class OnScreenNotify : global::UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Ratio of the real screen width to the 480-pixel reference layout; width-based Rect values
    /// are multiplied by it. It is computed once in the constructor, so a later resolution change
    /// is not picked up.
    /// </summary>
    private float widthScale;
    /// <summary>
    /// Ratio of screen height to the 320-pixel reference. The help panel also uses it for widths
    /// and x offsets, so its boxes and icons keep their reference proportions on screens whose
    /// shape is not 3:2.
    /// </summary>
    private float heightScale;
    /// <summary>
    /// Body text of the help panel, drawn by OnGUI while showHelp is true; Start and OnTriggerEnter
    /// always set it together with guiEvent.
    /// </summary>
    public string textEvent;
    /// <summary>
    /// Three message rows drawn one under another by OnGUI; each row is filled and later emptied by
    /// one adventuretext run.
    /// </summary>
    private string adventureText1;
    private string adventureText2;
    private string adventureText3;
    /// <summary>
    /// Busy flags for the three message rows; adventuretext tests them in order to choose a row.
    /// </summary>
    private bool at1;
    private bool at2;
    private bool at3;
    /// <summary>
    /// Skin assigned to GUI.skin before any drawing. Start rescales its custom styles 0, 20, 21 and
    /// 27 by index, so the skin needs at least 28 custom styles.
    /// </summary>
    public global::UnityEngine.GUISkin customSkin;
    /// <summary>
    /// Stage of the faint overlay. At 10 nothing is drawn, and each lower value down to 6 adds one
    /// more layer in OnGUI. Only the fainted coroutine lowers it and nothing here raises it again,
    /// so the overlay stays until a new scene is loaded.
    /// </summary>
    private int faintedInt;
    /// <summary>
    /// Cosmetic objects and materials, indexed by staticV.head, staticV.skin and staticV.pet. Index
    /// 0 is never applied, so element 0 of each array is never used here.
    /// </summary>
    public global::UnityEngine.GameObject[] heads;
    public global::UnityEngine.Material[] skins;
    public global::UnityEngine.GameObject[] pets;
    public global::UnityEngine.GameObject raptorMesh;
    /// <summary>
    /// Optional extra part of the level, switched on in Start once gameProgress reaches the
    /// threshold for the current scene.
    /// </summary>
    public global::UnityEngine.GameObject mapPart2;
    /// <summary>
    /// DNA removed on the last faint; the 'DNA Lost' label shows this same value.
    /// </summary>
    private int randNo;
    public global::AdvertManager advertManager;
    /// <summary>
    /// Set to true when the incubator hint fires in Hub2; nothing here reads it or clears it.
    /// </summary>
    public bool cancelEmpty;
    /// <summary>
    /// While true, OnGUI draws the full help panel instead of the small help button.
    /// </summary>
    public bool showHelp;
    /// <summary>
    /// False for 0.1 s after a help button is accepted; OnGUI ignores further presses during that
    /// window.
    /// </summary>
    private bool buttonWaited;
    /// <summary>
    /// Chooses the icon row drawn under the help text. -1 means no message has been set, and in
    /// that case OnGUI also hides the help button.
    /// </summary>
    public int guiEvent;
    private global::ParentalLockSte parentalLockSte;
    /// <summary>
    /// Runs when Unity creates the component, before Start. faintedInt starts at 10, above every
    /// overlay threshold, so no faint layer is drawn. buttonWaited starts true so the first press
    /// is accepted.
    /// </summary>
    public OnScreenNotify()
    {
        // Float division. For example, 960x640 gives widthScale 2 and heightScale 2, while
        // 1280x720 gives about 2.67 and 2.25.
        this.widthScale = global::UnityEngine.Screen.width / 480f;
        this.heightScale = global::UnityEngine.Screen.height / 320f;
        this.textEvent = string.Empty;
        this.adventureText1 = string.Empty;
        this.adventureText2 = string.Empty;
        this.adventureText3 = string.Empty;
        this.faintedInt = 10;
        this.buttonWaited = true;
        this.guiEvent = -1;
    }
    /// <summary>
    /// Unity calls this once before the first frame. The font sizes are scaled here before OnGUI
    /// first uses the skin, and the quest branches set showHelp, guiEvent and textEvent so the
    /// matching panel is already open on the first GUI pass.
    /// </summary>
    public virtual void Start()
    {
        // Finds the first ParentalLockSte in the scene; the result is null if the scene has none.
        this.parentalLockSte = (global::ParentalLockSte)global::UnityEngine.Object.FindObjectOfType(typeof(global::ParentalLockSte));
        // Font sizes follow screen height and are truncated to int. At 320 px high, style 0 stays
        // 15; at 720 px it becomes (int)(15 * 2.25) = 33.
        this.customSkin.customStyles[0].fontSize = (int)(15 * this.heightScale);
        this.customSkin.customStyles[20].fontSize = (int)(18 * this.heightScale);
        this.customSkin.customStyles[21].fontSize = (int)(30 * this.heightScale);
        this.customSkin.customStyles[27].fontSize = (int)(13 * this.heightScale);
        // The Spino and Trex scenes skip the cosmetics, the normal quest chain and mapPart2. They
        // only get their own infusion messages in the else branch.
        if (((global::UnityEngine.Application.loadedLevelName != "Spino") && (global::UnityEngine.Application.loadedLevelName != "Trex")))
        {
            // A value of 0 means there is nothing to apply. Any other value indexes the matching
            // array, which must be long enough or the lookup throws.
            if (((global::staticV.head) != 0))
            {
                // Only the chosen head is switched on; the other head objects stay as the scene
                // set them.
                this.heads[global::staticV.head].SetActive(true);
            }
            if (((global::staticV.skin) != 0))
            {
                // Replaces the renderer's material with the chosen skin. With 0, the mesh keeps
                // the material it was set up with.
                this.raptorMesh.renderer.material = this.skins[global::staticV.skin];
            }
            if (((global::staticV.pet) != 0))
            {
                // Only the chosen pet object is switched on.
                this.pets[global::staticV.pet].SetActive(true);
            }
            // Quest chain: each branch pairs a scene name with a gameProgress value and sets the
            // text, a guiEvent whose icons fit it, and showHelp so the panel opens at load. Only
            // the first match runs. For a pair that is not listed, nothing is set and guiEvent
            // stays -1, so the help button stays hidden.
            if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 1f))
            {
                this.textEvent = "Welcome to the \'Hub\'.\n\n- Complete quests to get DNA points for customisations.\n- Maps you unlock will also appear here, find and enter the \'Desert\' portal.";
                // guiEvent 9 draws the DNA, hub and desert icons under this text.
                this.guiEvent = 9;
                this.showHelp = true;
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 2f))
            {
                this.textEvent = "Quest:\n\n- The DNA Shop has opened in the Hub.\n- Use 5 DNA to get some \'Fruit\' from the shop.\n- This will put food in the Hub you can eat.";
                // guiEvent 11 draws the DNA, buy and steak icons.
                this.guiEvent = 11;
                this.showHelp = true;
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Desert") && !(global::staticV.gameProgress > 2f))
            {
                // guiEvent 10 draws five DNA icons, matching the count in the text, beside the hub
                // icon.
                this.guiEvent = 10;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Collect at least 5 DNA pickups, then find and enter the portal back to the Hub.\n- Remember to eat to keep your Raptors movement speed fast!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Forest") && !(global::staticV.gameProgress > 4f))
            {
                this.textEvent = "Quest:\n\n- Lots of DNA is scattered throughout this Forest.\n- Keep your hunger up!\n- Find enough DNA to get another DNA shop item, skin hat or pet.";
                this.guiEvent = 13;
                this.showHelp = true;
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 3f))
            {
                this.textEvent = "Quest:\n\n- You can push and interact with items in the Hub.\n- It is a good idea to fill up your hunger before starting Quests.\n- The portal for Forest map has opened.";
                this.guiEvent = 12;
                this.showHelp = true;
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 4f))
            {
                this.textEvent = "Quest:\n- Now you have more DNA, purchase at least one more item from the DNA shop.\n- A pushable object, hat, skin or pet.";
                this.guiEvent = 14;
                this.showHelp = true;
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && ((global::staticV.gameProgress == 5f) || (global::staticV.gameProgress == 5.1f) || (global::staticV.gameProgress == 5.2f)))
            {
                this.guiEvent = 15;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The herbivore dinosaur population has gone out of control.\n- Your carnivore instincts want you to defeat at least one from the Desert and one from the Forst map.";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 6f))
            {
                this.guiEvent = 16;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The Grassy Plains map portal has opened up.\n- Beware, these Dinosaurs might fight back when threatened.";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "GrassyPlains") && (global::staticV.gameProgress == 6f))
            {
                this.guiEvent = 17;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Watching and learning dinosaurs movements and personalities will help defeat them.\n- Be careful of spikey tails, teeth and horns!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 7f))
            {
                this.guiEvent = 18;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Remember you can use your DNA in the DNA shop.\n\n- The Lava map portal has opened\n\n- Multiplayer is now available.";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Lava") && (global::staticV.gameProgress == 7f))
            {
                this.guiEvent = 19;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Lots of DNA pickups here.\n- Beware of falling into hot lava!\n- Remember to fill your hunger up to jump higher and run faster!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 8f))
            {
                this.guiEvent = 20;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Two young Carnivore dinosaurs have invaded the Lava Map.\n- Beware, these hungry predator dinosaurs will hunt and attack you!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Lava") && (global::staticV.gameProgress == 8f))
            {
                this.guiEvent = 21;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- You can use dinosaur blind spots behind them to your advantage!\n- Or if needed, use an attack, retreat, recover health, attack again, tactic.";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 9f))
            {
                this.guiEvent = 22;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The Storm map portal has opened.\n- Beware of the finned monster that lurks in the water!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Storm") && (global::staticV.gameProgress == 9f))
            {
                this.guiEvent = 23;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The area has flooded and the Raptor nests have been attacked by the predator dinosaurs.\n- Defeat at least one to show them who is boss!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 10f))
            {
                this.guiEvent = 24;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- A young T-Rex has invaded the Grassy Plains map.\n- It is fierce and fast, but so are you, defeat it!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "GrassyPlains") && (global::staticV.gameProgress == 10f))
            {
                this.guiEvent = 25;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The T-Rex is stalking prey that should belong to you.\n- Find and defeat the rival predator!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 11f))
            {
                this.guiEvent = 26;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- The Moon map portal has opened.\n\n- A Mecha T-Rex is waiting for you...";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Moon") && (global::staticV.gameProgress == 11f))
            {
                this.guiEvent = 27;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Use all the skills you have learnt throughout the game to take down this insane Mechanical Dinosaur!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub") && (global::staticV.gameProgress == 12f))
            {
                this.guiEvent = 28;
                this.showHelp = true;
                this.textEvent = "Congratulations:\n\nDouble DNA reward points now active!\n\nSecret Hub Portal has opened.";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "Hub2") && (global::staticV.gameProgress == 12f))
            {
                this.guiEvent = 29;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Raptor Nesting Grounds portal has opened.\n\n- Raptors are becoming extinct, try and save the eggs!";
            }
            else if ((global::UnityEngine.Application.loadedLevelName == "NestingGrounds") && (global::staticV.gameProgress == 12f))
            {
                this.guiEvent = 30;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Find an egg that is still alive, then exit through the portal.";
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && (global::staticV.gameProgress == 13f))
            {
                this.guiEvent = 31;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- There is an egg incubator in the Secret Hub, (Green glowing machine) take the egg too it.";
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && (global::staticV.gameProgress == 14f))
            {
                this.guiEvent = 32;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Press the action button to place or take the egg from the incubator.\n\n- T-Rex Infusion portal has opened. Your Raptors hunger features are disabled in Infusion Maps.";
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && (global::staticV.gameProgress == 15f))
            {
                this.guiEvent = 33;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- Spinosaurus Infusion portal has opened.\n\n- Your Raptors hunger features are disabled in Infusion Maps.";
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && (global::staticV.gameProgress == 16f))
            {
                // Below 100, the panel adds the quest explanation before the progress line; at 100
                // or more only the progress line remains. For example, eggProgress 40 appends
                // '40/' followed by eggProgressMax.
                if (global::staticV.eggProgress < 100)
                {
                    this.guiEvent = 34;
                    this.showHelp = true;
                    this.textEvent = "Quest:\n\n- The egg shaked, it likes travelling with you.\n- Try taking it around on maps and quests.\n\n" + "- Egg hatching progress: " + global::staticV.eggProgress + "/" + global::staticV.eggProgressMax;
                }
                else
                {
                    this.guiEvent = 35;
                    this.showHelp = true;
                    this.textEvent = "- Egg hatching progress: " + global::staticV.eggProgress + "/" + global::staticV.eggProgressMax;
                }
            }
            // A separate block from the quest chain: it switches on mapPart2 once the scene's
            // threshold is reached. Desert and Forest need at least 5, Lava at least 8,
            // GrassyPlains at least 10. The form !(x < n) means 'at least n'.
            if (((global::UnityEngine.Application.loadedLevelName == "Desert") && !(global::staticV.gameProgress < 5f)))
            {
                // Unity's object truth test skips the call when mapPart2 is unassigned or
                // destroyed.
                if ((this.mapPart2))
                {
                    this.mapPart2.SetActive(true);
                }
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Forest") && !(global::staticV.gameProgress < 5f)))
            {
                if ((this.mapPart2))
                {
                    this.mapPart2.SetActive(true);
                }
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "Lava") && !(global::staticV.gameProgress < 8f)))
            {
                if ((this.mapPart2))
                {
                    this.mapPart2.SetActive(true);
                }
            }
            else if (((global::UnityEngine.Application.loadedLevelName == "GrassyPlains") && !(global::staticV.gameProgress < 10f)))
            {
                if ((this.mapPart2))
                {
                    this.mapPart2.SetActive(true);
                }
            }
        }
        else
        {
            // Infusion scenes show a message only at their own progress value, 14 for Trex and 15
            // for Spino; any other value leaves the help unset.
            if ((global::UnityEngine.Application.loadedLevelName == "Trex") && (global::staticV.gameProgress == 14f))
            {
                this.guiEvent = 36;
                this.showHelp = true;
                this.textEvent = "Quest:\n\n- T-Rex infusion successful.\n\n- Your Raptor has become an enemy, locate and defeat your Raptor.";
            }
            else
            {
                if ((global::UnityEngine.Application.loadedLevelName == "Spino") && (global::staticV.gameProgress == 15f))
                {
                    this.guiEvent = 37;
                    this.showHelp = true;
                    this.textEvent = "Quest:\n\n- Spinosaurus infusion successful.\n\n- Spinosaurus and Clones of your Raptor can be found here.";
                }
            }
        }
        // This block runs in every scene after the split above, but it only matches the hub
        // scenes. The earlier chain has no case for 17, so at 17 this is the only message set.
        if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && (global::staticV.gameProgress == 17f))
        {
            this.guiEvent = 38;
            this.showHelp = true;
            this.textEvent = "Quest:\n\n- The egg is shaking a lot!\n\n- Put the egg into the Incubator ready for it hatching.";
        }
        else if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && ((global::staticV.gameProgress == 18f) || (global::staticV.gameProgress == 21)))
        {
            this.guiEvent = 39;
            this.showHelp = true;
            this.textEvent = "- The egg is starting to crack open!\n\n- Almost ready...";
            if (global::staticV.gameProgress == 18f)
            {
                global::staticV.gameProgress = 19f;
            }
            if (global::staticV.gameProgress == 21f)
            {
                global::staticV.gameProgress = 22f;
            }
        }
        else
        {
            // Progress 19 and 20 show the same text but keep the panel closed; because guiEvent is
            // set, the help button can still open it. Starting at 18, five hub loads go
            // 18→19→20→21→22, and the panel opens by itself only at 18 and 21.
            if (((global::UnityEngine.Application.loadedLevelName == "Hub2") || (global::UnityEngine.Application.loadedLevelName == "Hub")) && ((global::staticV.gameProgress == 19f) || (global::staticV.gameProgress == 20)))
            {
                this.guiEvent = 39;
                this.showHelp = false;
                this.textEvent = "- The egg is starting to crack open!\n\n- Almost ready...";
                // The else is needed. Without it, 19 would become 20 and then match the next test
                // in the same call, jumping straight to 21.
                if (global::staticV.gameProgress == 19f)
                {
                    global::staticV.gameProgress = 20f;
                }
                else
                {
                    if (global::staticV.gameProgress == 20f)
                    {
                        global::staticV.gameProgress = 21f;
                    }
                }
            }
        }
        // loadAd has no body here; because it is virtual, any override runs as the last step of
        // Start.
        this.loadAd();
    }
    public virtual void loadAd()
    {
    }
    /// <summary>
    /// Debounce for both help buttons. OnGUI runs several times per frame, and GetKeyDown stays
    /// true for the whole frame. This flag stops one press from being handled on more than one
    /// pass, and also blocks a press that follows within 0.1 s.
    /// </summary>
    public virtual global::System.Collections.IEnumerator ButtonWait()
    {
        // The flag is cleared before the wait. StartCoroutine runs the body up to the first yield
        // at once, so presses are blocked from the moment the coroutine starts.
        this.buttonWaited = false;
        yield return new global::UnityEngine.WaitForSeconds(0.1f);
        this.buttonWaited = true;
    }
    /// <summary>
    /// Run as a coroutine, this steps faintedInt from 9 down to 6, one second apart. OnGUI adds a
    /// layer at each step: black screen, then the 'Fainted' title, then the DNA lost, then the
    /// respawn button. The DNA is removed at the second step, before the amount is shown.
    /// </summary>
    public virtual global::System.Collections.IEnumerator fainted()
    {
        // The advert call is skipped when no AdvertManager is assigned.
        if ((this.advertManager))
        {
            this.advertManager.createInt();
        }
        // At 9, OnGUI starts drawing the black screen.
        this.faintedInt = 9;
        yield return new global::UnityEngine.WaitForSeconds(1f);
        this.faintedInt = 8;
        // The integer form of Random.Range excludes its upper bound, so the loss is under a sixth
        // of the DNA. With 60 DNA it is 0 to 9. With fewer than 6 DNA both bounds are 0, so the
        // loss is 0.
        this.randNo = global::UnityEngine.Random.Range(0, global::staticV.dna / 6);
        // Keeps the deduction from being negative, since subtracting a negative value would add
        // DNA.
        if ((this.randNo < 0))
        {
            this.randNo = 0;
        }
        global::staticV.dna -= this.randNo;
        yield return new global::UnityEngine.WaitForSeconds(1f);
        // At 7 the amount lost is shown; at 6 the respawn button is added.
        this.faintedInt = 7;
        yield return new global::UnityEngine.WaitForSeconds(1f);
        this.faintedInt = 6;
    }
    /// <summary>
    /// Immediate-mode GUI: Unity calls this several times per frame, and everything is rebuilt from
    /// the fields each time. Nothing is drawn while AdSteManager.showingAdSte is set or
    /// staticV.priority is not 1. Later draws cover earlier ones, which is why the faint overlay
    /// comes last.
    /// </summary>
    public virtual void OnGUI()
    {
        if ((!global::AdSteManager.showingAdSte && (global::staticV.priority == 1)))
        {
            // Must be set before any draw call, because the style names used below are looked up
            // in this skin.
            global::UnityEngine.GUI.skin = this.customSkin;
            if (this.showHelp)
            {
                // The first box darkens the whole 480x320 reference area using the 'black' style.
                // The next two boxes form the panel frame, 340 by 180 and 340 by 200 reference
                // units, centred across the screen.
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(0 * this.widthScale, 0 * this.heightScale, 480 * this.widthScale, 320 * this.heightScale), string.Empty, "black");
                // The panel is centred on Screen.width / 2 but sized by heightScale. On a 1280x720
                // screen it is 340 * 2.25 = 765 px wide and starts at 640 - 382.5 = 257.5.
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 170f * this.heightScale, 60 * this.heightScale, 340 * this.heightScale, 180 * this.heightScale), string.Empty, "dORounded");
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 170f * this.heightScale, 50 * this.heightScale, 340 * this.heightScale, 200 * this.heightScale), string.Empty, "border");
                global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 155f * this.heightScale, 80 * this.heightScale, 310 * this.heightScale, 100 * this.heightScale), this.textEvent, "labelTextSmall");
                // The arrow button, Space or joystick button 0 closes the panel. The icon row
                // below is still drawn in this same pass.
                if ((global::UnityEngine.GUI.Button(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 120f * this.heightScale, 185 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowR") || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.Space)) || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.JoystickButton0))
                {
                    // Ignored while the 0.1 s debounce from ButtonWait is running.
                    if (this.buttonWaited)
                    {
                        // Starts ButtonWait as a coroutine on this component.
                        this.StartCoroutine_Auto(this.ButtonWait());
                        this.showHelp = false;
                    }
                }
                // Icon row at reference y 180, chosen by guiEvent. Even values 0 to 8 come from
                // the tutorial triggers, and 9 and above from Start. A value with no branch here,
                // such as 33, draws the text with no icons.
                if ((this.guiEvent == 0))
                {
                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "guiMove");
                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "guiRotate");
                }
                else
                {
                    if ((this.guiEvent == 2))
                    {
                        // Tutorial eating row: a wider 55-unit steak box beside a lightbulb.
                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 55f * this.heightScale, 180 * this.heightScale, 55 * this.heightScale, 40 * this.heightScale), string.Empty, "steak");
                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "lightbulb");
                    }
                    else
                    {
                        if ((this.guiEvent == 4))
                        {
                            // The jump icon is a single 50-unit square drawn slightly higher, at y
                            // 168.
                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 15f * this.heightScale, 168 * this.heightScale, 50 * this.heightScale, 50 * this.heightScale), string.Empty, "jumpHelp");
                        }
                        else
                        {
                            if ((this.guiEvent == 6))
                            {
                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 15f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                            }
                            else
                            {
                                if ((this.guiEvent == 8))
                                {
                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "settings");
                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                }
                                else
                                {
                                    if ((this.guiEvent == 9))
                                    {
                                        // DNA icons are 16 units wide and other icons 40, so the x
                                        // offsets are uneven to keep roughly 10-unit gaps.
                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 50f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "desert");
                                    }
                                    else
                                    {
                                        if ((this.guiEvent == 10))
                                        {
                                            // Five DNA icons placed 20 units apart, from 80 units
                                            // left of centre up to the centre, with the hub icon
                                            // to their right.
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 0f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 40f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 60f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 80f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                        }
                                        else
                                        {
                                            if ((this.guiEvent == 11))
                                            {
                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 50f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "buy");
                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 26f * this.heightScale, 180 * this.heightScale, 55 * this.heightScale, 40 * this.heightScale), string.Empty, "steak");
                                            }
                                            else
                                            {
                                                if ((this.guiEvent == 12))
                                                {
                                                    // The steak box is 55 wide, so it starts 88 units
                                                    // left of centre to leave room before the hub icon.
                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 88f * this.heightScale, 180 * this.heightScale, 55 * this.heightScale, 40 * this.heightScale), string.Empty, "steak");
                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "forest");
                                                }
                                                else
                                                {
                                                    if ((this.guiEvent == 13))
                                                    {
                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 25f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "buy");
                                                    }
                                                    else
                                                    {
                                                        if ((this.guiEvent == 14))
                                                        {
                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 25f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "buy");
                                                        }
                                                        else
                                                        {
                                                            if ((this.guiEvent == 15))
                                                            {
                                                                // Three-icon rows use offsets -65, -20 and +25,
                                                                // which centres three 40-unit icons with 5-unit
                                                                // gaps.
                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 65f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "desert");
                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "forest");
                                                            }
                                                            else
                                                            {
                                                                if ((this.guiEvent == 16))
                                                                {
                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "grassy");
                                                                }
                                                                else
                                                                {
                                                                    if ((this.guiEvent == 17))
                                                                    {
                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "grassy");
                                                                    }
                                                                    else
                                                                    {
                                                                        if ((this.guiEvent == 18))
                                                                        {
                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 30f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 10f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "volcano");
                                                                        }
                                                                        else
                                                                        {
                                                                            if ((this.guiEvent == 19))
                                                                            {
                                                                                // The Lava row is the only one with four icons,
                                                                                // spread from 70 units left of centre to 45 units
                                                                                // right.
                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 70f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "jumpHelp");
                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 25f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 0f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                            }
                                                                            else
                                                                            {
                                                                                if ((this.guiEvent == 20))
                                                                                {
                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 65f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "lava");
                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                }
                                                                                else
                                                                                {
                                                                                    // The infusion messages 36 and 37 reuse the
                                                                                    // claw-and-hub row of 21.
                                                                                    if ((this.guiEvent == 21) || (this.guiEvent == 36) || (this.guiEvent == 37))
                                                                                    {
                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if ((this.guiEvent == 22))
                                                                                        {
                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "storm");
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if ((this.guiEvent == 23))
                                                                                            {
                                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "storm");
                                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if ((this.guiEvent == 24))
                                                                                                {
                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "grassy");
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if ((this.guiEvent == 25))
                                                                                                    {
                                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if ((this.guiEvent == 26))
                                                                                                        {
                                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "moon");
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if ((this.guiEvent == 27))
                                                                                                            {
                                                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "claw");
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if ((this.guiEvent == 28))
                                                                                                                {
                                                                                                                    // Two DNA icons side by side, matching the
                                                                                                                    // double-reward message, then the hub icon.
                                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 40f * this.heightScale, 180 * this.heightScale, 16 * this.heightScale, 40 * this.heightScale), string.Empty, "dnaIcon");
                                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if ((this.guiEvent == 29))
                                                                                                                    {
                                                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "grassy");
                                                                                                                        global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 55f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "egg");
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if ((this.guiEvent == 30))
                                                                                                                        {
                                                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 45f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "egg");
                                                                                                                            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 5f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            // All the egg messages, 31, 34, 35, 38 and 39, share
                                                                                                                            // one centred egg icon.
                                                                                                                            if ((this.guiEvent == 31) || (this.guiEvent == 34) || (this.guiEvent == 35) || (this.guiEvent == 38) || (this.guiEvent == 39))
                                                                                                                            {
                                                                                                                                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 20f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "egg");
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                // guiEvent 32 leaves a gap between the egg and hub
                                                                                                                                // icons, at -65 and +25.
                                                                                                                                if ((this.guiEvent == 32))
                                                                                                                                {
                                                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 - 65f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "egg");
                                                                                                                                    global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(global::UnityEngine.Screen.width / 2 + 25f * this.heightScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "hub");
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
            }
            else
            {
                // With the panel closed, the help button is only offered once a message has set
                // guiEvent. H or joystick button 6 also reopens the panel, using the same
                // debounce.
                if ((this.guiEvent != -1))
                {
                    // The button sits 110 height-scaled units in from the right edge; on a 960x640
                    // screen that is x 960 - 220 = 740.
                    if (((global::UnityEngine.GUI.Button(new global::UnityEngine.Rect(global::UnityEngine.Screen.width - 110f * this.heightScale, 0 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "help") || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.H)) || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.JoystickButton6)))
                    {
                        if (this.buttonWaited)
                        {
                            this.StartCoroutine_Auto(this.ButtonWait());
                            this.showHelp = true;
                        }
                    }
                }
            }
            // The three adventure rows are drawn on every pass, empty or not, 20 reference units
            // apart. They are drawn after the help panel, so they stay visible over it.
            global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(100 * this.widthScale, 40f * this.heightScale, 280 * this.widthScale, 20 * this.heightScale), this.adventureText1, "labelTextSmall");
            global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(100 * this.widthScale, 60f * this.heightScale, 280 * this.widthScale, 20 * this.heightScale), this.adventureText2, "labelTextSmall");
            global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(100 * this.widthScale, 80f * this.heightScale, 280 * this.widthScale, 20 * this.heightScale), this.adventureText3, "labelTextSmall");
            // DNA is capped at dnaMax on every GUI pass, before the counter is drawn, so the shown
            // number never goes above the cap.
            if (global::staticV.dna > global::staticV.dnaMax)
            {
                global::staticV.dna = global::staticV.dnaMax;
            }
            // x positions scale with width and sizes with height, so the icon keeps its shape on
            // wide screens.
            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(80 * this.widthScale, 25 * this.heightScale, 15 * this.heightScale, 38 * this.heightScale), string.Empty, "dnaIcon");
            // Shows 'x ' followed by the current DNA, for example 'x 42'.
            global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(96 * this.widthScale, 35 * this.heightScale, 80 * this.heightScale, 25 * this.heightScale), "x " + global::staticV.dna, "labelText");
            // Faint overlay thresholds are cumulative: at faintedInt 6 all four layers are drawn,
            // and at the starting value of 10 none are.
            if ((this.faintedInt <= 9))
            {
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(0 * this.widthScale, 0 * this.heightScale, 480 * this.widthScale, 320 * this.heightScale), string.Empty, "black");
            }
            if ((this.faintedInt <= 8))
            {
                global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(90 * this.widthScale, 20 * this.heightScale, 300 * this.widthScale, 70 * this.heightScale), "Fainted", "fainted");
            }
            if ((this.faintedInt <= 7))
            {
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(168 * this.widthScale, 133 * this.heightScale, 14 * this.heightScale, 35 * this.heightScale), string.Empty, "dnaIcon");
                // Shows randNo as set by the last fainted run.
                global::UnityEngine.GUI.Label(new global::UnityEngine.Rect(165 * this.widthScale, 125 * this.heightScale, 150 * this.widthScale, 50 * this.heightScale), "DNA Lost: " + this.randNo, "border");
            }
            // The respawn button appears only after fainted reaches its last step.
            if ((this.faintedInt <= 6))
            {
                global::UnityEngine.GUI.Box(new global::UnityEngine.Rect(158 * this.widthScale, 218 * this.heightScale, 33 * this.heightScale, 33 * this.heightScale), string.Empty, "restart");
                // There is no debounce here; a click or joystick button 0 respawns at once.
                if ((global::UnityEngine.GUI.Button(new global::UnityEngine.Rect(165 * this.widthScale, 210 * this.heightScale, 150 * this.widthScale, 50 * this.heightScale), "Respawn ?", "border") || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.JoystickButton0)))
                {
                    // Respawn refill: hunger below 75 is set to 74 (20 becomes 74, 90 stays 90).
                    // Health below 50 is raised to 50, and higher health is kept.
                    if (!(global::staticV.hungerAmount >= 75f))
                    {
                        global::staticV.hungerAmount = 74f;
                    }
                    if (!(global::staticV.healthAmount >= 50f))
                    {
                        global::staticV.healthAmount = 50f;
                    }
                    // Stored under the HEALTH and HUNGER keys, and saved to disk before the scene
                    // changes.
                    global::UnityEngine.PlayerPrefs.SetFloat("HEALTH", global::staticV.healthAmount);
                    global::UnityEngine.PlayerPrefs.SetFloat("HUNGER", global::staticV.hungerAmount);
                    global::UnityEngine.PlayerPrefs.Save();
                    // The Tutorial reloads itself. Every other scene, including the infusion maps,
                    // sends the player to the Hub.
                    if ((global::UnityEngine.Application.loadedLevelName == "Tutorial"))
                    {
                        global::UnityEngine.Application.LoadLevel("Tutorial");
                    }
                    else
                    {
                        global::UnityEngine.Application.LoadLevel("Hub");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unity calls this when another collider enters a trigger on this object. It matches the other
    /// object by its exact GameObject name and only sets fields; OnGUI shows the result on its next
    /// pass.
    /// </summary>
    public virtual void OnTriggerEnter(global::UnityEngine.Collider other)
    {
        // In Hub2 at progress 13, entering the object named EggManager replaces the Start text
        // with a shorter incubator hint and reopens the panel.
        if ((((global::UnityEngine.Application.loadedLevelName == "Hub2") && (global::staticV.gameProgress == 13f)) && (other.gameObject.name == "EggManager")))
        {
            this.textEvent = "Quest:\n\n- Press the action button to place or take the egg from the incubator.";
            this.cancelEmpty = true;
            this.guiEvent = 31;
            this.showHelp = true;
        }
        else
        {
            // Tutorial triggers set guiEvent to 0, 2, 4, 6 or 8, matching the icon rows in OnGUI.
            // The text and guiEvent always change, but the panel only opens by itself while
            // gameProgress is below 2. After that the new text is reached through the help button.
            if ((global::UnityEngine.Application.loadedLevelName == "Tutorial"))
            {
                if ((other.gameObject.name == "TriggerTutorial0"))
                {
                    this.textEvent = "Tutorial: Moving\n\n- Use the analogue sticks to control your Raptor.\n- Left to move, right claw for camera rotation.\n- Move forward and around the rocks.";
                    if (!(global::staticV.gameProgress >= 2f))
                    {
                        this.showHelp = true;
                    }
                    this.guiEvent = 0;
                }
                else
                {
                    if ((other.gameObject.name == "TriggerTutorial2"))
                    {
                        this.textEvent = "Tutorial: Eating\n\n- Your Raptor will become slow, jump lower or faint if it does not have food (Meat Icon).\n- Walk upto a food source (meat and fruit) and press the action button to eat (O Circle)";
                        if (!(global::staticV.gameProgress >= 2f))
                        {
                            this.showHelp = true;
                        }
                        this.guiEvent = 2;
                    }
                    else
                    {
                        if ((other.gameObject.name == "TriggerTutorial4"))
                        {
                            this.textEvent = "Tutorial: Jumping\n\n- Tap the X Button to Jump, actions such as this makes your Raptor hungry.\n- Fill up your hunger icon using the meat behind you, then jump over the skeleton that is in your way.";
                            if (!(global::staticV.gameProgress >= 2f))
                            {
                                this.showHelp = true;
                            }
                            this.guiEvent = 4;
                        }
                        else
                        {
                            if ((other.gameObject.name == "TriggerTutorial6"))
                            {
                                this.textEvent = "Tutorial: Attacking\n\n- You may have to attack to defend or to get food.\n- Attack the Baby Herbivore by using the attack button (Square Button)\n- This is also one way to collect DNA points.";
                                if (!(global::staticV.gameProgress >= 2f))
                                {
                                    this.showHelp = true;
                                }
                                this.guiEvent = 6;
                            }
                            else
                            {
                                if ((other.gameObject.name == "TriggerTutorial8"))
                                {
                                    this.textEvent = "Tutorial: Options\n\n- Adjust blood effects, ragdoll mode, shadows, feathers and more in the options.\n- Use portals to travel through space and time into other maps. Enter the blue portal to continue!";
                                    if (!(global::staticV.gameProgress >= 2f))
                                    {
                                        this.showHelp = true;
                                    }
                                    this.guiEvent = 8;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows text in one of three rows for 5 s, after a 0.2 s blank. Claiming a row clears the next
    /// row's busy flag (1 clears 2, 2 clears 3, 3 clears 1), so rapid calls rotate through the
    /// rows. Three quick calls fill rows 1, 2 and 3, and a fourth goes back to row 1.
    /// </summary>
    public virtual global::System.Collections.IEnumerator adventuretext(string text)
    {
        // Row 1 is used whenever its flag is clear, even if rows 2 or 3 are idle.
        if (!this.at1)
        {
            this.at2 = false;
            this.at1 = true;
            this.adventureText1 = string.Empty;
            // A row being reused shows empty for 0.2 s before the new text appears.
            yield return new global::UnityEngine.WaitForSeconds(0.2f);
            this.adventureText1 = text;
            yield return new global::UnityEngine.WaitForSeconds(5f);
            // After 5 s the row is emptied and its flag cleared for the next call.
            this.adventureText1 = string.Empty;
            this.at1 = false;
        }
        else
        {
            // Row 2 is only tried when row 1 is busy.
            if (!this.at2)
            {
                this.at2 = true;
                this.at3 = false;
                this.adventureText2 = string.Empty;
                yield return new global::UnityEngine.WaitForSeconds(0.2f);
                this.adventureText2 = text;
                yield return new global::UnityEngine.WaitForSeconds(5f);
                this.adventureText2 = string.Empty;
                this.at2 = false;
            }
            else
            {
                // Row 3 is only tried when rows 1 and 2 are both busy.
                if (!this.at3)
                {
                    this.at3 = true;
                    this.at1 = false;
                    this.adventureText3 = string.Empty;
                    yield return new global::UnityEngine.WaitForSeconds(0.2f);
                    this.adventureText3 = text;
                    yield return new global::UnityEngine.WaitForSeconds(5f);
                    this.adventureText3 = string.Empty;
                    this.at3 = false;
                }
            }
        }
    }
}
