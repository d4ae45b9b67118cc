/*
 * Runs an in-game settings panel drawn with immediate-mode GUI. A corner button, or joystick
 * button 7, opens and closes the panel, and while it is open the game runs at one fifth speed.
 * Each row flips a shared setting held in staticV, applies it to the scene at once where it has a
 * visible effect (light shadows, feather objects), and saves it to PlayerPrefs. Keyboard or
 * joystick buttons move a highlight through ten entries, and Space or joystick button 0 activates
 * the highlighted one. The link buttons and the blood toggle can hand control to a ParentalLockSte
 * component instead of acting.
 */
using System;
using UnityEngine;

[Serializable]
public class Options : MonoBehaviour
{
	public GUISkin customSkin;
	/// <summary>
	/// Ratios of the current screen to a 480x320 layout; every GUI rect multiplies its layout
	/// coordinates by these. For example, on 960x640 both are 2, so a 35-unit box is drawn 70
	/// pixels wide.
	/// </summary>
	private float widthScale;
	private float heightScale;
	/// <summary>
	/// Cleared by ButtonWait for a short time after each action. OnGUI runs several times per frame
	/// while GetKeyDown stays true for that whole frame, so handlers check this flag to act only
	/// once per press.
	/// </summary>
	private bool buttonWaited;
	private bool showOptions;
	public GameObject lightObj;
	public GameObject menuSlide;
	private ParentalLockSte parentalLockSte;
	public GameObject[] featherArray;
	public Material featherMaterial;
	/// <summary>
	/// Keyboard and joystick highlight: 0 means nothing is highlighted. Values 1 to 10 map to
	/// feathers, shadows, blood, ragdoll, invert X, invert Y, the three link buttons, and home.
	/// </summary>
	private int selected;

	public Options()
	{
		this.widthScale = Screen.width / 480f;
		this.heightScale = Screen.height / 320f;
		this.buttonWaited = true;
	}

	/// <summary>
	/// Coroutine that applies the saved settings to the scene, waits 0.1 s, then hides the feathers
	/// if they are switched off.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		this.parentalLockSte = (ParentalLockSte)UnityEngine.Object.FindObjectOfType(typeof(ParentalLockSte));
		// The font size follows the screen height. For example, a 480-pixel-high screen gives
		// heightScale 1.5 and a size of 33.
		this.customSkin.customStyles[14].fontSize = (int)(22f * this.heightScale);
		// The scene starts with the panel closed, so priority and normal speed are reset here.
		// OnGUI draws only while priority is 2 or lower.
		staticV.priority = 1;
		Time.timeScale = 1f;
		if (staticV.shadows == 1)
		{
			this.lightObj.light.shadows = LightShadows.Hard;
		}
		else
		{
			this.lightObj.light.shadows = LightShadows.None;
		}
		// Chooses the feather tint by skin index; an index outside 0 to 9 keeps the material's
		// current tint. The material is changed directly, so every renderer sharing it is tinted.
		if (staticV.skin == 0)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(34, 28, 26, 128));
		}
		else if (staticV.skin == 1)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(124, 96, 56, 128));
		}
		else if (staticV.skin == 2)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(246, 174, 251, 128));
		}
		else if (staticV.skin == 3)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(33, 51, 45, 128));
		}
		else if (staticV.skin == 4)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(71, 13, 0, 128));
		}
		else if (staticV.skin == 5)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(100, 100, 100, 128));
		}
		else if (staticV.skin == 6)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(28, 43, 86, 128));
		}
		else if (staticV.skin == 7)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(20, 75, 39, 128));
		}
		else if (staticV.skin == 8)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(34, 28, 26, 128));
		}
		else if (staticV.skin == 9)
		{
			this.featherMaterial.SetColor("_TintColor", new Color32(0, 0, 0, 128));
		}
		yield return new WaitForSeconds(0.1f);
		// Feathers are looked up by tag only when none were assigned in the inspector.
		// FindGameObjectsWithTag returns active objects only, so this has to run before any
		// feather is deactivated.
		if (this.featherArray == null || this.featherArray.Length == 0)
		{
			this.featherArray = GameObject.FindGameObjectsWithTag("Feathers");
		}
		// A value of 1 means the feathers are hidden, matching setupFeathers.
		if (staticV.feathers == 1)
		{
			foreach (GameObject feather in this.featherArray)
			{
				feather.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies staticV.feathers to each collected feather: 0 shows them and any other value hides
	/// them. feathers() calls this after flipping the flag.
	/// </summary>
	public virtual void setupFeathers()
	{
		if (staticV.feathers == 0)
		{
			foreach (GameObject feather in this.featherArray)
			{
				feather.SetActive(true);
			}
		}
		else
		{
			foreach (GameObject feather in this.featherArray)
			{
				feather.SetActive(false);
			}
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time. With timeScale at 0.2 while the panel is open, the 0.05 s
	/// lockout lasts about 0.25 s of real time.
	/// </summary>
	public virtual System.Collections.IEnumerator ButtonWait()
	{
		this.buttonWaited = false;
		yield return new WaitForSeconds(0.05f);
		this.buttonWaited = true;
	}

	public virtual void OnGUI()
	{
		GUI.depth = 1;
		// Nothing is drawn while an ad is showing or while priority is above 2. Opening the panel
		// sets priority to 2, so the panel keeps drawing itself.
		if (!AdSteManager.showingAdSte && staticV.priority <= 2)
		{
			GUI.depth = 1;
			GUI.skin = this.customSkin;
			GUI.depth = 1;
			if (this.showOptions)
			{
				// The open and close buttons share one corner rect and differ only in style.
				// Because the branches are if/else, one call cannot both open and close the panel.
				if (GUI.Button(new Rect(Screen.width - 40f * this.heightScale, 0f * this.heightScale, 40f * this.heightScale, 40f * this.heightScale), string.Empty, "settings2") || Input.GetKeyDown(KeyCode.JoystickButton7))
				{
					// Joystick button 7 reads as pressed for every OnGUI call in the frame. This
					// check is what stops the panel from opening on one call and closing on the
					// next.
					if (this.buttonWaited)
					{
						this.StartCoroutine(this.ButtonWait());
						this.menuSlide.audio.Play();
						this.showOptions = false;
						staticV.priority = 1;
						Time.timeScale = 1f;
					}
				}
			}
			else if (GUI.Button(new Rect(Screen.width - 40f * this.heightScale, 0f * this.heightScale, 40f * this.heightScale, 40f * this.heightScale), string.Empty, "settings") || Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				if (this.buttonWaited)
				{
					this.StartCoroutine(this.ButtonWait());
					this.menuSlide.audio.Play();
					this.showOptions = true;
					staticV.priority = 2;
					// Slows the game to one fifth speed rather than stopping it while the panel is
					// open.
					Time.timeScale = 0.2f;
				}
			}
			if (this.showOptions)
			{
				// A backing box covering the whole 480x320 layout area.
				GUI.Box(new Rect(0f * this.widthScale, 0f * this.heightScale, 480f * this.widthScale, 320f * this.heightScale), string.Empty, "black");
				// The highlight cloud is drawn at the same rect as the highlighted row's state
				// icon or button. Index 10 uses the rect of the home button.
				if (this.selected > 0)
				{
					if (this.selected == 1)
					{
						GUI.Box(new Rect(250f * this.widthScale, 10f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 2)
					{
						GUI.Box(new Rect(250f * this.widthScale, 50f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 3)
					{
						GUI.Box(new Rect(250f * this.widthScale, 90f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 4)
					{
						GUI.Box(new Rect(250f * this.widthScale, 130f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 5)
					{
						GUI.Box(new Rect(150f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 6)
					{
						GUI.Box(new Rect(350f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 7)
					{
						GUI.Box(new Rect(250f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 8)
					{
						GUI.Box(new Rect(320f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 9)
					{
						GUI.Box(new Rect(390f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "cloud");
					}
					else if (this.selected == 10)
					{
						GUI.Box(new Rect(Screen.width - 120f * this.heightScale, 0f * this.heightScale, 40f * this.heightScale, 40f * this.heightScale), string.Empty, "cloud");
					}
				}
				// The home button sits just left of the settings button. With heightScale 1 it
				// spans width-120 to width-80, next to width-40 to width.
				if (GUI.Button(new Rect(Screen.width - 120f * this.heightScale, 0f * this.heightScale, 40f * this.heightScale, 40f * this.heightScale), string.Empty, "home"))
				{
					this.home();
				}
				// N and B step the highlight forward and back with wraparound. For example, from
				// 10, N gives 1; from 0, B gives 10; from 0, N gives 1.
				if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.JoystickButton9) || Input.GetKeyDown(KeyCode.JoystickButton10))
				{
					if (this.buttonWaited)
					{
						this.menuSlide.audio.Play();
						this.selected++;
						if (this.selected > 10)
						{
							this.selected = 1;
						}
						this.StartCoroutine(this.ButtonWait());
					}
				}
				else if (Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(KeyCode.JoystickButton8) || Input.GetKeyDown(KeyCode.JoystickButton11))
				{
					if (this.buttonWaited)
					{
						this.menuSlide.audio.Play();
						this.selected--;
						if (this.selected < 1)
						{
							this.selected = 10;
						}
						this.StartCoroutine(this.ButtonWait());
					}
				}
				else if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
				{
					// Activates the highlighted entry. When selected is 0 nothing is toggled, but
					// the lockout still starts.
					if (this.buttonWaited)
					{
						this.StartCoroutine(this.ButtonWait());
						if (this.selected == 1)
						{
							this.feathers();
						}
						else if (this.selected == 2)
						{
							this.shadows();
						}
						else if (this.selected == 3)
						{
							this.blood();
						}
						else if (this.selected == 4)
						{
							this.ragdollMode();
						}
						else if (this.selected == 5)
						{
							this.invertX();
						}
						else if (this.selected == 6)
						{
							this.invertY();
						}
						else if (this.selected == 7)
						{
							this.website();
						}
						else if (this.selected == 8)
						{
							this.youtube();
						}
						else if (this.selected == 9)
						{
							this.twitter();
						}
						else if (this.selected == 10)
						{
							this.home();
						}
					}
				}
				// Each row has a label, a state icon, and a transparent "empty" button over the
				// row that handles clicks. Feathers show "deny" when the flag is 1, meaning
				// hidden.
				GUI.Label(new Rect(0f * this.widthScale, 10f * this.heightScale, 240f * this.widthScale, 35f * this.heightScale), "Feathers", "labelTextRight");
				if (staticV.feathers == 1)
				{
					GUI.Box(new Rect(250f * this.widthScale, 10f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(250f * this.widthScale, 10f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(140f * this.widthScale, 10f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.feathers();
				}
				GUI.Label(new Rect(0f * this.widthScale, 50f * this.heightScale, 240f * this.widthScale, 35f * this.heightScale), "Shadows", "labelTextRight");
				// Shadows use 1 for on, so 0 shows "deny".
				if (staticV.shadows == 0)
				{
					GUI.Box(new Rect(250f * this.widthScale, 50f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(250f * this.widthScale, 50f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(140f * this.widthScale, 50f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.shadows();
				}
				GUI.Label(new Rect(0f * this.widthScale, 90f * this.heightScale, 240f * this.widthScale, 35f * this.heightScale), "Blood", "labelTextRight");
				// Blood uses 2 for on and 1 for off; any value other than 1, including 0, shows
				// "accept".
				if (staticV.blood == 1)
				{
					GUI.Box(new Rect(250f * this.widthScale, 90f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(250f * this.widthScale, 90f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(140f * this.widthScale, 90f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.blood();
				}
				GUI.Label(new Rect(0f * this.widthScale, 130f * this.heightScale, 240f * this.widthScale, 35f * this.heightScale), "Ragdoll Mode", "labelTextRight");
				if (staticV.ragdoll == 0)
				{
					GUI.Box(new Rect(250f * this.widthScale, 130f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(250f * this.widthScale, 130f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(140f * this.widthScale, 130f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.ragdollMode();
				}
				// Invert X and Invert Y share one row, with narrower labels and click areas split
				// at x 240.
				GUI.Label(new Rect(0f * this.widthScale, 170f * this.heightScale, 140f * this.widthScale, 35f * this.heightScale), "Invert X", "labelTextRight");
				if (staticV.invertx == 0)
				{
					GUI.Box(new Rect(150f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(150f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(40f * this.widthScale, 170f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.invertX();
				}
				GUI.Label(new Rect(200f * this.widthScale, 170f * this.heightScale, 140f * this.widthScale, 35f * this.heightScale), "Invert Y", "labelTextRight");
				if (staticV.inverty == 0)
				{
					GUI.Box(new Rect(350f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "deny");
				}
				else
				{
					GUI.Box(new Rect(350f * this.widthScale, 170f * this.heightScale, 35f * this.heightScale, 35f * this.heightScale), string.Empty, "accept");
				}
				if (GUI.Button(new Rect(240f * this.widthScale, 170f * this.heightScale, 200f * this.widthScale, 35f * this.heightScale), string.Empty, "empty"))
				{
					this.invertY();
				}
				// A text label comes before three link buttons. Keyboard indexes 7 to 9 point at
				// these buttons.
				GUI.Label(new Rect(0f * this.widthScale, 220f * this.heightScale, 240f * this.widthScale, 50f * this.heightScale), "Jordan Reed", "labelTextRight");
				if (GUI.Button(new Rect(250f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "website"))
				{
					this.website();
				}
				if (GUI.Button(new Rect(320f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "youtube"))
				{
					this.youtube();
				}
				if (GUI.Button(new Rect(390f * this.widthScale, 220f * this.heightScale, 50f * this.heightScale, 50f * this.heightScale), string.Empty, "twitter"))
				{
					this.twitter();
				}
			}
		}
	}

	/// <summary>
	/// Time.timeScale is global and is not reset by loading a level, so speed and priority are
	/// restored first. The Tutorial scene reloads itself; any other scene goes to Hub.
	/// </summary>
	public virtual void home()
	{
		staticV.priority = 1;
		Time.timeScale = 1f;
		this.StartCoroutine(this.ButtonWait());
		if (Application.loadedLevelName == "Tutorial")
		{
			Application.LoadLevel("Tutorial");
		}
		else
		{
			Application.LoadLevel("Hub");
		}
	}

	/// <summary>
	/// Flips between 0 and 1, where any value other than 1 becomes 1, then saves under "RAGDOLL".
	/// </summary>
	public virtual void ragdollMode()
	{
		this.audio.Play();
		if (staticV.ragdoll == 1)
		{
			staticV.ragdoll = 0;
		}
		else
		{
			staticV.ragdoll = 1;
		}
		PlayerPrefs.SetInt("RAGDOLL", staticV.ragdoll);
		this.StartCoroutine(this.ButtonWait());
	}

	/// <summary>
	/// Flips the flag, shows or hides the feathers to match, then saves under "FEATHERS".
	/// </summary>
	public virtual void feathers()
	{
		this.audio.Play();
		if (staticV.feathers == 1)
		{
			staticV.feathers = 0;
			this.setupFeathers();
		}
		else
		{
			staticV.feathers = 1;
			this.setupFeathers();
		}
		PlayerPrefs.SetInt("FEATHERS", staticV.feathers);
		this.StartCoroutine(this.ButtonWait());
	}

	/// <summary>
	/// Applies the new value to the light at once, so the change shows while the panel is still
	/// open.
	/// </summary>
	public virtual void shadows()
	{
		this.audio.Play();
		if (staticV.shadows == 1)
		{
			staticV.shadows = 0;
			this.lightObj.light.shadows = LightShadows.None;
		}
		else
		{
			staticV.shadows = 1;
			this.lightObj.light.shadows = LightShadows.Hard;
		}
		PlayerPrefs.SetInt("SHADOWS", staticV.shadows);
		this.StartCoroutine(this.ButtonWait());
	}

	/// <summary>
	/// Turning blood off, from 2 to 1, always goes through. Turning it on can instead raise the
	/// parental lock.
	/// </summary>
	public virtual void blood()
	{
		this.audio.Play();
		if (staticV.blood == 2)
		{
			staticV.blood = 1;
		}
		else if (staticV.kidsVersion && staticV.plBlood && this.parentalLockSte)
		{
			this.parentalLockSte.reset();
			this.parentalLockSte.unlock = "Blood effects";
			this.parentalLockSte.enabled = true;
		}
		else
		{
			staticV.blood = 2;
		}
		PlayerPrefs.SetInt("BLOOD", staticV.blood);
		this.StartCoroutine(this.ButtonWait());
	}

	public virtual void invertX()
	{
		this.audio.Play();
		if (staticV.invertx == 1)
		{
			staticV.invertx = 0;
		}
		else
		{
			staticV.invertx = 1;
		}
		PlayerPrefs.SetInt("INVERTX", staticV.invertx);
		this.StartCoroutine(this.ButtonWait());
	}

	public virtual void invertY()
	{
		this.audio.Play();
		if (staticV.inverty == 1)
		{
			staticV.inverty = 0;
		}
		else
		{
			staticV.inverty = 1;
		}
		PlayerPrefs.SetInt("INVERTY", staticV.inverty);
		this.StartCoroutine(this.ButtonWait());
	}

	/// <summary>
	/// In the kids version with plAdverts at 0 and a lock present, the link is not opened. The
	/// panel closes, the game returns to normal speed and priority 1, and the lock is enabled.
	/// youtube and twitter follow the same pattern.
	/// </summary>
	public virtual void website()
	{
		if (staticV.kidsVersion && staticV.plAdverts == 0 && this.parentalLockSte)
		{
			this.parentalLockSte.reset();
			this.parentalLockSte.unlock = "Safe links unlocked";
			this.parentalLockSte.enabled = true;
			this.showOptions = false;
			staticV.priority = 1;
			Time.timeScale = 1f;
		}
		else
		{
			Application.OpenURL("http://studio.example/portfolio.php");
		}
	}

	public virtual void youtube()
	{
		if (staticV.kidsVersion && staticV.plAdverts == 0 && this.parentalLockSte)
		{
			this.parentalLockSte.reset();
			this.parentalLockSte.unlock = "Safe links unlocked";
			this.parentalLockSte.enabled = true;
			this.showOptions = false;
			staticV.priority = 1;
			Time.timeScale = 1f;
		}
		else
		{
			Application.OpenURL("http://www.youtube.com/user/examplestudio");
		}
	}

	public virtual void twitter()
	{
		if (staticV.kidsVersion && staticV.plAdverts == 0 && this.parentalLockSte)
		{
			this.parentalLockSte.reset();
			this.parentalLockSte.unlock = "Safe links unlocked";
			this.parentalLockSte.enabled = true;
			this.showOptions = false;
			staticV.priority = 1;
			Time.timeScale = 1f;
		}
		else
		{
			Application.OpenURL("https://twitter.com/examplestudio");
		}
	}

	public virtual void Main()
	{
	}
}
