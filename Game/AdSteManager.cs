/*
 * Runs a bottom-of-screen ad banner that persists across scenes and fills itself from a web
 * service. At Start it asks the server how many ads exist and sizes a set of parallel per-ad
 * arrays. On each later scene load it picks a random ad, uses the cached entry if both text and
 * image are present, and otherwise posts for a pipe-separated record and then downloads its image.
 * Any failure falls back to built-in offline text and image. OnGUI draws the collapsed banner; a
 * tap slides it up through repeated bannerUp calls, and the expanded view either opens the ad link
 * or routes through ParentalLockSte first.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AdSteManager : MonoBehaviour
{
    /// <summary>
    /// Ratio of the screen to a 480x320 reference layout, computed once in the constructor; on a
    /// 960x640 screen both scales are 2, so every GUI rect and font size doubles.
    /// </summary>
    private float widthScale;

    private float heightScale;

    public GUISkin customSkin;

    private bool showAd;

    public GameObject adMove;

    public Texture2D offlineImage;

    private string offlineInfo;

    private string offlineName;

    /// <summary>
    /// Needs at least four entries: 0 and 2 are tinted with the border colour, while 1 and 3 show
    /// the ad image. 3 is hidden while the banner is raised, and 0 and 1 are shown only once it is
    /// fully up.
    /// </summary>
    public GameObject[] objects;

    /// <summary>
    /// Set to 1 when bannerUp reaches the top and back to 0 by bannerDown; OnGUI draws the expanded
    /// view only while it is 1.
    /// </summary>
    private int adEvent;

    /// <summary>
    /// Current ad index, from 1 to AdAmount, read by setAd, downloadImage and both click-posting
    /// coroutines.
    /// </summary>
    private int AdNumber;

    private int AdAmount;

    /// <summary>
    /// True from the moment the banner is tapped until bannerDown has fully lowered it.
    /// </summary>
    [NonSerialized] public static bool showingAdSte;

    private int Id;

    private string Name;

    private string Url;

    private string Info;

    private int ColourR;

    private int ColourG;

    private int ColourB;

    private string Imageurl;

    private Color32 borderColour;

    /// <summary>
    /// Parallel arrays indexed by ad number. Slot 0 is never filled because ad numbers start at 1.
    /// </summary>
    public int[] ArrayId;

    public string[] ArrayName;

    public string[] ArrayUrl;

    public string[] ArrayInfo;

    public int[] ArrayColourR;

    public int[] ArrayColourG;

    public int[] ArrayColourB;

    public string[] ArrayImageurl;

    public Texture2D[] ArrayT2D;

    /// <summary>
    /// Only used when non-null. Found at Start: ParentalLockSte is kept across scenes.
    /// </summary>
    private ParentalLockSte parentalLockSte;
    public AdSteManager()
    {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;
        offlineInfo = string.Empty;
        offlineName = string.Empty;
        Name = "More awesome games !";
        Url = "http://brisalix.example/portfolio.php";
        Info =
            "To see more by this Developer search 'DallaBex' or look at this titles related games in your store. brisalix.example";
        Imageurl = string.Empty;
        borderColour = new Color32(0, 0, 0, 128);
    }

    public virtual void Start()
    {
        // Keeping the object alive means OnLevelWasLoaded runs on each scene change and the arrays
        // act as a cache across scenes.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        parentalLockSte = (ParentalLockSte)UnityEngine.Object.FindObjectOfType(typeof(ParentalLockSte));
        customSkin.label.fontSize = (int)(21f * heightScale);
        customSkin.button.fontSize = (int)(25f * heightScale);
        customSkin.box.fontSize = (int)(13f * heightScale);
        // pixelInset is a struct, so each change is copied, modified and assigned back. Width and
        // height scale by heightScale to keep the image's proportions; only x follows widthScale.
        var rect = objects[1].guiTexture.pixelInset;
        rect.width = objects[1].guiTexture.pixelInset.width * heightScale;
        objects[1].guiTexture.pixelInset = rect;
        rect = objects[1].guiTexture.pixelInset;
        rect.height = objects[1].guiTexture.pixelInset.height * heightScale;
        objects[1].guiTexture.pixelInset = rect;
        rect = objects[1].guiTexture.pixelInset;
        rect.x = objects[1].guiTexture.pixelInset.x * widthScale;
        objects[1].guiTexture.pixelInset = rect;
        rect = objects[3].guiTexture.pixelInset;
        rect.width = objects[3].guiTexture.pixelInset.width * heightScale;
        objects[3].guiTexture.pixelInset = rect;
        rect = objects[3].guiTexture.pixelInset;
        rect.height = objects[3].guiTexture.pixelInset.height * heightScale;
        objects[3].guiTexture.pixelInset = rect;
        rect = objects[3].guiTexture.pixelInset;
        rect.x = objects[3].guiTexture.pixelInset.x * widthScale;
        objects[3].guiTexture.pixelInset = rect;
        StartCoroutine_Auto(getAdAmount());
    }

    public virtual void OnLevelWasLoaded()
    {
        // AdAmount stays 0 until getAdAmount succeeds, so no ad is fetched before then or when the
        // server is unreachable.
        if (AdAmount > 0)
        {
            StartCoroutine_Auto(getData());
        }
    }

    public virtual System.Collections.IEnumerator getAdAmount()
    {
        string url = "http://brisalix.example/AdSte/AdSte.php";
        var form = new WWWForm();
        form.AddField("adNumber", 0);
        var www = new WWW(url, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            setOffline();
        }
        else
        {
            var amount = UnityBuiltins.parseInt(www.text);
            // Rejecting int.MaxValue keeps AdAmount + 1 below overflow when the arrays are sized.
            if (amount < 0 || amount == int.MaxValue)
            {
                setOffline();
                yield break;
            }
            AdAmount = amount;
            // One extra slot so index AdAmount is valid; with AdAmount 3 each array has length 4
            // and slots 1 to 3 are used.
            ArrayId = new int[AdAmount + 1];
            ArrayName = new string[AdAmount + 1];
            ArrayUrl = new string[AdAmount + 1];
            ArrayInfo = new string[AdAmount + 1];
            ArrayColourR = new int[AdAmount + 1];
            ArrayColourG = new int[AdAmount + 1];
            ArrayColourB = new int[AdAmount + 1];
            ArrayImageurl = new string[AdAmount + 1];
            ArrayT2D = new Texture2D[AdAmount + 1];
        }
    }

    /// <summary>
    /// Copies the cached slot for AdNumber into the displayed fields. The (byte) casts keep only
    /// the low 8 bits, so a colour value of 300 becomes 44. Alpha is fixed at 128.
    /// </summary>
    public virtual void setAd()
    {
        Name = ArrayName[AdNumber];
        Url = ArrayUrl[AdNumber];
        Info = ArrayInfo[AdNumber];
        ColourR = ArrayColourR[AdNumber];
        ColourG = ArrayColourG[AdNumber];
        ColourB = ArrayColourB[AdNumber];
        Imageurl = ArrayImageurl[AdNumber];
        borderColour = new Color32((byte)ColourR, (byte)ColourG, (byte)ColourB, 128);
        objects[1].guiTexture.texture = ArrayT2D[AdNumber];
        objects[3].guiTexture.texture = ArrayT2D[AdNumber];
        objects[0].guiTexture.color = borderColour;
        objects[2].guiTexture.color = borderColour;
    }

    /// <summary>
    /// Restores the same text and black border the constructor sets, and shows offlineImage on both
    /// image objects.
    /// </summary>
    public virtual void setOffline()
    {
        Name = "More awesome games !";
        Url = "http://brisalix.example/portfolio.php";
        Info =
            "To see more by this Developer search 'DallaBex' or look at this titles related games in your store. brisalix.example";
        ColourR = 0;
        ColourG = 0;
        ColourB = 0;
        Imageurl = string.Empty;
        borderColour = new Color32(0, 0, 0, 128);
        objects[1].guiTexture.texture = offlineImage;
        objects[3].guiTexture.texture = offlineImage;
        objects[0].guiTexture.color = borderColour;
        objects[2].guiTexture.color = borderColour;
    }

    /// <summary>
    /// On error only the image is replaced by offlineImage, and ArrayT2D stays empty, so a later
    /// getData fetches this ad again. On success the texture is cached before setAd applies it.
    /// </summary>
    public virtual System.Collections.IEnumerator downloadImage()
    {
        var www = new WWW(ArrayImageurl[AdNumber]);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(RuntimeServices.op_Addition(www.error, " errooorr"));
            objects[1].guiTexture.texture = offlineImage;
            objects[3].guiTexture.texture = offlineImage;
        }
        else
        {
            objects[1].guiTexture.texture = www.texture;
            ArrayT2D[AdNumber] = (Texture2D)objects[1].guiTexture.texture;
            objects[3].guiTexture.texture = objects[1].guiTexture.texture;
            setAd();
        }
    }

    public virtual System.Collections.IEnumerator getData()
    {
        // The integer Range excludes its maximum, so with AdAmount 3 the result is 1, 2 or 3.
        AdNumber = UnityEngine.Random.Range(1, AdAmount + 1);
        if (AdAmount == 0)
        {
        }
        else if (ArrayName[AdNumber] != null && ArrayT2D[AdNumber] != null)
        {
            setAd();
        }
        else
        {
            var url = "http://brisalix.example/AdSte/AdSte.php";
            var form = new WWWForm();
            form.AddField("adNumber", AdNumber);
            var www = new WWW(url, form);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                setOffline();
            }
            else
            {
                var data = www.text;
                // Splits on the '|' character. Fields are read in this order: id, name, link,
                // info, red, green, blue, image URL. Extra fields are ignored, and fewer than
                // eight switch to offline mode.
                var values = data.Split("|"[0]);
                if (values.Length < 8 || AdNumber < 0 || AdNumber >= ArrayId.Length)
                {
                    setOffline();
                    yield break;
                }
                ArrayId[AdNumber] = UnityBuiltins.parseInt(values[0]);
                ArrayName[AdNumber] = values[1];
                ArrayUrl[AdNumber] = values[2];
                ArrayInfo[AdNumber] = values[3];
                ArrayColourR[AdNumber] = UnityBuiltins.parseInt(values[4]);
                ArrayColourG[AdNumber] = UnityBuiltins.parseInt(values[5]);
                ArrayColourB[AdNumber] = UnityBuiltins.parseInt(values[6]);
                ArrayImageurl[AdNumber] = values[7];
                // Runs as a separate coroutine, so the texture and setAd are applied only after
                // the image arrives.
                StartCoroutine_Auto(downloadImage());
            }
        }
    }

    /// <summary>
    /// Reports a banner tap for AdNumber. The reply is compared with "done", but neither outcome
    /// triggers any action.
    /// </summary>
    public virtual System.Collections.IEnumerator postClicks()
    {
        var url = "http://brisalix.example/AdSte/AdSte.php";
        var form = new WWWForm();
        form.AddField("adNumber", AdNumber);
        form.AddField("clicks", AdNumber);
        var www = new WWW(url, form);
        yield return www;
        if (www.text == "done")
        {
        }
    }

    /// <summary>
    /// Sent only after the ad link has been opened, so the server can count follow-throughs
    /// separately from taps.
    /// </summary>
    public virtual System.Collections.IEnumerator postAfterClicks()
    {
        var url = "http://brisalix.example/AdSte/AdSte.php";
        var form = new WWWForm();
        form.AddField("adNumber", AdNumber);
        form.AddField("afterClicks", AdNumber);
        var www = new WWW(url, form);
        yield return www;
        if (www.text == "done")
        {
        }
    }

    public virtual void OnGUI()
    {
        // ParentalLockSte draws at depth -4. Lower depth draws on top, so the lock panel appears
        // above this banner.
        GUI.depth = -2;
        GUI.skin = customSkin;
        GUI.Label(
            new Rect(10f * widthScale, 285f * heightScale, 270f * widthScale, 35f * heightScale), Name);
        if (!showAd)
        {
            GUI.Box(
                new Rect(360f * widthScale, 286f * heightScale, 110f * widthScale, 20f * heightScale),
                "Click to"
            );
            GUI.Box(
                new Rect(360f * widthScale, 301f * heightScale, 110f * widthScale, 20f * heightScale),
                "see more !"
            );
            // Collapsed state: an empty-text button across the whole 480-wide bottom strip takes
            // the tap.
            if (GUI.Button(
                new Rect(0f * widthScale, 290f * heightScale, 480f * widthScale, 30f * heightScale),
                string.Empty,
                "0empty"
            ))
            {
                // Taps act only while staticV.priority is at most 1; otherwise the button press is
                // ignored.
                if (staticV.priority <= 1)
                {
                    showingAdSte = true;
                    showAd = true;
                    StartCoroutine_Auto(postClicks());
                    objects[3].SetActive(false);
                    // Cancelling the opposite movement first keeps bannerUp and bannerDown from
                    // running at the same time.
                    CancelInvoke("bannerDown");
                    InvokeRepeating("bannerUp", 0.04f, 0.04f);
                }
            }
        }
        else if (showAd && adEvent == 1)
        {
            GUI.Box(
                new Rect(
                    280f * widthScale,
                    170f * heightScale,
                    160f * widthScale,
                    110f * heightScale
                ),
                Info
            );
            GUI.Box(
                new Rect(295f * widthScale, 286f * heightScale, 145f * widthScale, 20f * heightScale),
                "Click for website Or"
            );
            GUI.Box(
                new Rect(295f * widthScale, 301f * heightScale, 145f * widthScale, 20f * heightScale),
                "Search your store !"
            );
            if (GUI.Button(
                new Rect(
                    440f * widthScale,
                    170f * heightScale,
                    40f * widthScale,
                    45f * heightScale
                ),
                "X"
            ))
            {
                if (staticV.priority <= 1)
                {
                    // Hides the expanded image and border at once. bannerDown then lowers the
                    // banner and brings objects[3] back at the end.
                    showAd = false;
                    objects[0].SetActive(false);
                    objects[1].SetActive(false);
                    CancelInvoke("bannerUp");
                    InvokeRepeating("bannerDown", 0.04f, 0.04f);
                }
            }
            if (GUI.Button(
                new Rect(
                    0f * widthScale,
                    175f * heightScale,
                    435f * widthScale,
                    145f * heightScale
                ),
                string.Empty,
                "0empty"
            ))
            {
                if (staticV.priority <= 1)
                {
                    // reset must run before unlock is set, because reset clears unlock.
                    // ParentalLockSte matches "Safe links unlocked" exactly and sets
                    // staticV.plAdverts to 1 on a correct answer, so later taps open the link
                    // directly.
                    if (staticV.kidsVersion && (staticV.plAdverts == 0 && parentalLockSte))
                    {
                        parentalLockSte.reset();
                        parentalLockSte.unlock = "Safe links unlocked";
                        parentalLockSte.enabled = true;
                    }
                    else
                    {
                        Application.OpenURL(Url);
                        StartCoroutine_Auto(postAfterClicks());
                    }
                }
            }
        }
    }

    public virtual void bannerUp()
    {
        // Called every 0.04 s. From y = 0, eight steps reach 0.32 and the ninth gives 0.36, after
        // which the next call snaps to 0.35 and stops the repeat.
        if (!(adMove.transform.position.y >= 0.35f))
        {
            float y = adMove.transform.position.y + 0.04f;
            var position = adMove.transform.position;
            position.y = y;
            adMove.transform.position = position;
        }
        else
        {
            var position = adMove.transform.position;
            position.y = 0.35f;
            adMove.transform.position = position;
            CancelInvoke("bannerUp");
            adEvent = 1;
            objects[0].SetActive(true);
            objects[1].SetActive(true);
        }
    }

    public virtual void bannerDown()
    {
        // Mirrors bannerUp in 0.04 steps down to 0. The final call clamps y to exactly 0 and
        // restores the collapsed banner state.
        if (!(adMove.transform.position.y <= 0))
        {
            float y = adMove.transform.position.y - 0.04f;
            var position = adMove.transform.position;
            position.y = y;
            adMove.transform.position = position;
        }
        else
        {
            var position = adMove.transform.position;
            position.y = 0f;
            adMove.transform.position = position;
            CancelInvoke("bannerDown");
            showingAdSte = false;
            adEvent = 0;
            objects[3].SetActive(true);
        }
    }

    public virtual void Main()
    {
    }
}
