/*
 * Runs the title screen: it loads saved player data from PlayerPrefs into the static staticV
 * fields, repairing or clamping bad values, then plays a timed intro that reveals guiTextures 1 to
 * 4, plus 5 in the kids build, with sounds. After the intro, flashText blinks a "Start" label that
 * OnGUI draws, and a click or joystick press seen in Update runs start(). start() fades the
 * textures out and loads the Tutorial or Hub scene. showButton gates both input and blinking, and
 * OnGUI and Update do nothing while AdSteManager.showingAdSte is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Startup : MonoBehaviour {
    public virtual void Main() {
    }
    
    public GameObject rip;
    public GameObject roar;
    public GameObject roar2;
    public GUISkin customSkin;
    public GUITexture[] guiTextures;
    /// <summary>
    /// Ratio of the screen to a 480x320 reference layout; a 960x640 screen gives 2 for both.
    /// </summary>
    float widthScale;
    float heightScale;
    /// <summary>
    /// True only from the end of the intro until start() begins; it gates input in Update and
    /// blinking in flashText.
    /// </summary>
    bool showButton;
    bool showText;
    /// <summary>
    /// Seconds elapsed in the fade loop of start().
    /// </summary>
    float t;

    /// <summary>
    /// The scales are only assigned here, so a screen size change after construction is not
    /// reflected in them.
    /// </summary>
    public Startup() {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;
    }

    public virtual IEnumerator Start() {
        // Style 9 has an 18 px base size scaled by height; a 640 px tall screen gives 36.
        this.customSkin.customStyles[9].fontSize = (int) (18 * heightScale);
        // Saved data is loaded before the first wait, so staticV is filled before any of the intro
        // runs.
        this.load();
        yield return new WaitForSeconds(0.5f);
        this.audio.Play();
        this.guiTextures[1].enabled = true;
        yield return new WaitForSeconds(0.5f);
        this.audio.Play();
        this.guiTextures[2].enabled = true;
        yield return new WaitForSeconds(0.5f);
        this.audio.Play();
        this.guiTextures[3].enabled = true;
        yield return new WaitForSeconds(0.5f);
        this.rip.audio.Play();
        this.guiTextures[4].enabled = true;
        // Both branches wait one second in total before the roar; the kids build splits it to show
        // the fifth texture.
        if (staticV.kidsVersion) {
            yield return new WaitForSeconds(0.5f);
            this.audio.Play();
            this.guiTextures[5].enabled = true;
            yield return new WaitForSeconds(0.5f);
        } else {
            yield return new WaitForSeconds(1);
        }
        this.roar.audio.Play();
        yield return new WaitForSeconds(1);
        // The first toggle comes 0.75 s later. showButton is set now, so a click is accepted
        // before the label first appears.
        this.InvokeRepeating("flashText", 0.75f, 0.75f);
        this.showButton = true;
    }

    /// <summary>
    /// Missing keys come back as PlayerPrefs defaults: 0, 0f or an empty string. Repairs run in
    /// order: defaults, then the dev overrides, then minimum clamps, then range checks, so dev
    /// values pass through every clamp too. Only colour writes and the final Save touch storage.
    /// </summary>
    public virtual void load() {
        staticV.name = PlayerPrefs.GetString("RaptorsName");
        staticV.gameProgress = PlayerPrefs.GetFloat("GAMEPROGRESS");
        staticV.dna = PlayerPrefs.GetInt("SCOREDNA");
        staticV.inverty = PlayerPrefs.GetInt("INVERTY");
        staticV.invertx = PlayerPrefs.GetInt("INVERTX");
        staticV.shadows = PlayerPrefs.GetInt("SHADOWS");
        staticV.blood = PlayerPrefs.GetInt("BLOOD");
        staticV.pet = PlayerPrefs.GetInt("PET");
        staticV.head = PlayerPrefs.GetInt("HEAD");
        staticV.skin = PlayerPrefs.GetInt("SKIN");
        staticV.scoreSubmitted = PlayerPrefs.GetInt("SCORESUBMITTED");
        staticV.pp = PlayerPrefs.GetInt("PP");
        staticV.pack = PlayerPrefs.GetString("PACK");
        staticV.special = PlayerPrefs.GetInt("SPECIAL");
        staticV.healthAmount = PlayerPrefs.GetFloat("HEALTH");
        staticV.hungerAmount = PlayerPrefs.GetFloat("HUNGER");
        staticV.holdingEgg = PlayerPrefs.GetInt("HOLDINGEGG");
        staticV.eggProgress = PlayerPrefs.GetInt("EGGPROGRESS");
        staticV.feathers = PlayerPrefs.GetInt("FEATHERS");
        staticV.ragdoll = PlayerPrefs.GetInt("RAGDOLL");
        staticV.fullMute = PlayerPrefs.GetInt("FULLMUTE");
        staticV.fullBan = PlayerPrefs.GetInt("FULLBAN");
        staticV.item1A = PlayerPrefs.GetInt("1A");
        staticV.item2A = PlayerPrefs.GetInt("2A");
        staticV.item3A = PlayerPrefs.GetInt("3A");
        staticV.item4A = PlayerPrefs.GetInt("4A");
        staticV.item5A = PlayerPrefs.GetInt("5A");
        staticV.item6A = PlayerPrefs.GetInt("6A");
        staticV.item7A = PlayerPrefs.GetInt("7A");
        staticV.item8A = PlayerPrefs.GetInt("8A");
        staticV.item9A = PlayerPrefs.GetInt("9A");
        staticV.item1 = PlayerPrefs.GetInt("1");
        staticV.item2 = PlayerPrefs.GetInt("2");
        staticV.item3 = PlayerPrefs.GetInt("3");
        staticV.item4 = PlayerPrefs.GetInt("4");
        staticV.item5 = PlayerPrefs.GetInt("5");
        staticV.item6 = PlayerPrefs.GetInt("6");
        staticV.item7 = PlayerPrefs.GetInt("7");
        staticV.item8 = PlayerPrefs.GetInt("8");
        staticV.item9 = PlayerPrefs.GetInt("9");
        staticV.item10 = PlayerPrefs.GetInt("10");
        staticV.item11 = PlayerPrefs.GetInt("11");
        staticV.item12 = PlayerPrefs.GetInt("12");
        staticV.item13 = PlayerPrefs.GetInt("13");
        staticV.item14 = PlayerPrefs.GetInt("14");
        staticV.item15 = PlayerPrefs.GetInt("15");
        staticV.item16 = PlayerPrefs.GetInt("16");
        staticV.item17 = PlayerPrefs.GetInt("17");
        staticV.item18 = PlayerPrefs.GetInt("18");
        staticV.item19 = PlayerPrefs.GetInt("19");
        staticV.item20 = PlayerPrefs.GetInt("20");
        staticV.item21 = PlayerPrefs.GetInt("21");
        staticV.item22 = PlayerPrefs.GetInt("22");
        staticV.item23 = PlayerPrefs.GetInt("23");
        staticV.item24 = PlayerPrefs.GetInt("24");
        staticV.item25 = PlayerPrefs.GetInt("25");
        staticV.item26 = PlayerPrefs.GetInt("26");
        staticV.item27 = PlayerPrefs.GetInt("27");
        staticV.item28 = PlayerPrefs.GetInt("28");
        staticV.item29 = PlayerPrefs.GetInt("29");
        staticV.item30 = PlayerPrefs.GetInt("30");
        staticV.item31 = PlayerPrefs.GetInt("31");
        staticV.item32 = PlayerPrefs.GetInt("32");
        staticV.item33 = PlayerPrefs.GetInt("33");
        staticV.item34 = PlayerPrefs.GetInt("34");
        staticV.item35 = PlayerPrefs.GetInt("35");
        staticV.item36 = PlayerPrefs.GetInt("36");
        staticV.fruitOBJPX = PlayerPrefs.GetFloat("FRUITX");
        staticV.fruitOBJPZ = PlayerPrefs.GetFloat("FRUITZ");
        staticV.fruitOBJRY = PlayerPrefs.GetFloat("FRUITYR");
        staticV.chairOBJPX = PlayerPrefs.GetFloat("CHAIRX");
        staticV.chairOBJPZ = PlayerPrefs.GetFloat("CHAIRZ");
        staticV.chairOBJRY = PlayerPrefs.GetFloat("CHAIRYR");
        staticV.lampOBJPX = PlayerPrefs.GetFloat("LAMPX");
        staticV.lampOBJPZ = PlayerPrefs.GetFloat("LAMPZ");
        staticV.lampOBJRY = PlayerPrefs.GetFloat("LAMPYR");
        staticV.tableOBJPX = PlayerPrefs.GetFloat("TABLEX");
        staticV.tableOBJPZ = PlayerPrefs.GetFloat("TABLEZ");
        staticV.tableOBJRY = PlayerPrefs.GetFloat("TABLEYR");
        staticV.vendingOBJPX = PlayerPrefs.GetFloat("VENDINGX");
        staticV.vendingOBJPZ = PlayerPrefs.GetFloat("VENDINGZ");
        staticV.vendingOBJRY = PlayerPrefs.GetFloat("VENDINGYR");
        staticV.meatOBJPX = PlayerPrefs.GetFloat("MEATX");
        staticV.meatOBJPZ = PlayerPrefs.GetFloat("MEATZ");
        staticV.meatOBJRY = PlayerPrefs.GetFloat("MEATYR");
        staticV.campfireOBJPX = PlayerPrefs.GetFloat("CAMPFIREX");
        staticV.campfireOBJPZ = PlayerPrefs.GetFloat("CAMPFIREZ");
        staticV.campfireOBJRY = PlayerPrefs.GetFloat("CAMPFIREYR");
        staticV.pokeballOBJPX = PlayerPrefs.GetFloat("POKEBALLX");
        staticV.pokeballOBJPZ = PlayerPrefs.GetFloat("POKEBALLZ");
        staticV.pokeballOBJRY = PlayerPrefs.GetFloat("POKEBALLYR");
        staticV.pineappleOBJPX = PlayerPrefs.GetFloat("PINEAPPLEX");
        staticV.pineappleOBJPZ = PlayerPrefs.GetFloat("PINEAPPLEZ");
        staticV.pineappleOBJRY = PlayerPrefs.GetFloat("PINEAPPLEYR");
        staticV.colour = PlayerPrefs.GetString("COLOUR");
        staticV.plAdverts = PlayerPrefs.GetInt("KIDSLINKS");
        // A stored "orange" is replaced with white and written back. The dev branch below sets
        // orange in memory only.
        if (staticV.colour == "orange") {
            staticV.colour = "white";
            PlayerPrefs.SetString("COLOUR", staticV.colour);
        }
        // An unset colour defaults to red and is persisted.
        if (staticV.colour == string.Empty || staticV.colour == null) {
            staticV.colour = "red";
            PlayerPrefs.SetString("COLOUR", staticV.colour);
        }
        // The pack default is kept in memory only and is not written back.
        if (staticV.pack == null || staticV.pack == string.Empty) {
            staticV.pack = "Packless";
        }
        if (staticV.isDev == true) {
            Screen.SetResolution(480, 320, false);
            staticV.colour = "orange";
            staticV.name = "developer";
            staticV.gameProgress = 7;
            staticV.hungerAmount = 99;
            staticV.healthAmount = 99;
            staticV.dna = 9001;
            Network.sendRate = 25;
        }
        // Hunger is raised to at least 33 and health to at least 25.
        if (!(staticV.hungerAmount >= 33)) {
            staticV.hungerAmount = 33;
        }
        if (!(staticV.healthAmount >= 25)) {
            staticV.healthAmount = 25;
        }
        if (staticV.name == string.Empty || staticV.name == null || staticV.name == " ") {
            staticV.name = "enter name";
        }
        // With no progress, health is raised to at least 50. For a fresh save, health goes from 0
        // to 25 above, then to 50 here.
        if (!(staticV.gameProgress > 0)) {
            staticV.gameProgress = 0;
            if (!(staticV.healthAmount >= 50)) {
                staticV.healthAmount = 50;
            }
        }
        if (staticV.dna < 0) {
            staticV.dna = 0;
        }
        // Keeps special in 0..9, resetting anything outside that range to 0.
        if (staticV.special < 0 || staticV.special > 9) {
            staticV.special = 0;
        }
        if (staticV.invertx == null) {
            staticV.invertx = 0;
        }
        if (staticV.inverty == null) {
            staticV.inverty = 0;
        }
        if (staticV.shadows == null) {
            staticV.shadows = 0;
        }
        // A blood value of 0 gets a default of 2, or 1 in the kids build. The next check then
        // forces the kids build to 1 whatever was saved.
        if (staticV.blood == null || staticV.blood == 0) {
            if (staticV.kidsVersion) {
                staticV.blood = 1;
            } else {
                staticV.blood = 2;
            }
        }
        if (staticV.kidsVersion) {
            staticV.blood = 1;
        }
        // DNA above dnaMax + 500 is reset, the name is replaced and tempBan is set. With a dnaMax
        // of 1000, 1501 triggers this and 1500 does not.
        if (staticV.dna > staticV.dnaMax + 500) {
            staticV.dna = 0;
            staticV.name = "cheater";
            staticV.tempBan = 1;
        }
        if (staticV.pp > staticV.ppMax + 500) {
            staticV.pp = 0;
            staticV.name = "cheater";
            staticV.tempBan = 1;
        }
        // Hunger or health above 150 is reset to 33, which also passes the minimum clamps above.
        if (!(staticV.hungerAmount <= 150)) {
            staticV.hungerAmount = 33;
            staticV.name = "cheater";
            staticV.tempBan = 1;
        }
        if (!(staticV.healthAmount <= 150)) {
            staticV.healthAmount = 33;
            staticV.name = "cheater";
            staticV.tempBan = 1;
        }
        // Progress above 24 is reset with tempBan set, but the name is left unchanged.
        if (!(staticV.gameProgress <= 24)) {
            staticV.gameProgress = 0;
            staticV.tempBan = 1;
        }
        // Flushes the colour writes made above.
        PlayerPrefs.Save();
    }

    public virtual void OnGUI() {
        if (!AdSteManager.showingAdSte && showText) {
            GUI.skin = this.customSkin;
            // The rect is given in 480x320 reference units and scaled, so it keeps the same
            // relative place on any screen.
            GUI.Label(new Rect(160 * widthScale, 220 * heightScale, 160 * widthScale, 30 * heightScale), "Start", "empty");
        }
    }

    public virtual void Update() {
        if (!AdSteManager.showingAdSte && showButton) {
            // Accepts the left mouse button or joystick buttons 7 and 0.
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.JoystickButton0)) {
                // start() clears showButton before its first yield, so later presses start no
                // second coroutine.
                StartCoroutine(this.start());
            }
        }
    }

    /// <summary>
    /// Toggles only while showButton is true. Once start() clears it, showText stays false and the
    /// repeating invoke has no visible effect.
    /// </summary>
    public virtual void flashText() {
        if (showText && showButton) {
            showText = false;
        } else if (!showText && showButton) {
            showText = true;
        }
    }

    /// <summary>
    /// Plays the roar and fades textures 1 to 5 from alpha 0.5 to 0 over two seconds, then picks
    /// the next scene.
    /// </summary>
    public virtual IEnumerator start() {
        this.showButton = false;
        this.showText = false;
        this.roar2.audio.Play();
        t = 0;
        while (t < 2) {
            // At t = 1, alpha is 0.25. Texture 5 is faded even when it was never enabled.
            float alpha = Mathf.Lerp(0.5f, 0, t / 2);
            for (int i = 1; i <= 5; i++) {
                Color color = this.guiTextures[i].color;
                color.a = alpha;
                this.guiTextures[i].color = color;
            }
            // deltaTime is added after the yield, so the last alpha is set from a t just under 2
            // and may end slightly above 0.
            yield return null;
            t = t + Time.deltaTime;
        }
        // A save with no progress goes to the tutorial, and any other save goes to the hub.
        if (!(staticV.gameProgress > 0)) {
            Application.LoadLevel("Tutorial");
        } else {
            Application.LoadLevel("Hub");
        }
    }
}
