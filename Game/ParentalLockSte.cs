/*
 * Shows a true-or-false addition question as a parental gate and applies an unlock when it is
 * answered correctly. A caller runs reset, which builds a new question, then sets unlock and
 * enables the component. OnGUI shows the statement with true and false buttons, and only one
 * answer per round is accepted. Either answer starts close, which waits and then disables the
 * component; the lock button dismisses it without unlocking.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ParentalLockSte : MonoBehaviour
{
    private float widthScale;

    private float heightScale;

    public GUISkin customSkin;

    private int sum1;

    private int sum2;

    private int answer;

    /// <summary>
    /// 1 means the shown answer is random, so the statement is false; 2 means it equals sum1 +
    /// sum2, so it is true.
    /// </summary>
    private int trueorfalse;

    /// <summary>
    /// True during close's wait; reset and the lock button do nothing while it is set.
    /// </summary>
    private bool closing;

    public string reply;

    /// <summary>
    /// Must match one of three exact strings to change anything; any other value still reports
    /// success but unlocks nothing.
    /// </summary>
    public string unlock;

    private bool blood;

    private bool adverts;

    private bool websites;
    public ParentalLockSte()
    {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;
        reply = string.Empty;
        unlock = string.Empty;
    }

    /// <summary>
    /// The label font scales with screen height: 12 at 320 pixels, 24 at 640.
    /// </summary>
    public virtual void Start() => customSkin.label.fontSize = (int)(12f * heightScale);

    /// <summary>
    /// AdSteManager looks this object up only once in Start, so it must survive scene loads for
    /// that reference to stay usable.
    /// </summary>
    public virtual void Awake() => UnityEngine.Object.DontDestroyOnLoad(gameObject);

    public virtual void reset()
    {
        if (!closing)
        {
            trueorfalse = 0;
            sum1 = 0;
            sum2 = 0;
            answer = 0;
            reply = string.Empty;
            unlock = string.Empty;
            generateSum();
        }
    }

    public virtual void OnGUI()
    {
        GUI.depth = -4;
        GUI.skin = customSkin;
        GUI.Box(
            new Rect(10f * widthScale, 10f * heightScale, 460f * widthScale, 80f * heightScale),
            string.Empty
        );
        // Lock button: closes the panel without unlocking anything, but only while no close is
        // pending.
        if (GUI.Button(
            new Rect(10f * widthScale, 15f * heightScale, 70f * heightScale, 70f * heightScale),
            string.Empty,
            "lock"
        ))
        {
            if (!closing)
            {
                reset();
                enabled = false;
            }
        }
        GUI.Label(
            new Rect(
                80f * widthScale,
                15f * heightScale,
                240f * widthScale,
                70f * heightScale
            ),
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                RuntimeServices.op_Addition(
                                    RuntimeServices.op_Addition("Parental Control, to continue, is this statement true or false?\n", (object)sum1),
                                    " + "),
                                (object)sum2),
                            " = "),
                        (object)answer),
                    "\n"),
                reply)
        );
        // Both answer buttons are drawn only while reply is empty, so a second answer cannot be
        // given during close's delay.
        if (reply == string.Empty)
        {
            if (GUI.Button(new Rect(320f * widthScale, 20f * heightScale, 60f * heightScale, 60f * heightScale),string.Empty,"true"))
            {
                if (trueorfalse == 1)
                {
                    reply = "Wrong!";
                    StartCoroutine_Auto(close());
                }
                else if (trueorfalse == 2)
                {
                    if (unlock == "Safe links unlocked")
                    {
                        // Only the adverts unlock is saved to PlayerPrefs; the website and blood
                        // unlocks change staticV fields only.
                        staticV.plAdverts = 1;
                        PlayerPrefs.SetInt("KIDSLINKS", staticV.plAdverts);
                    }
                    if (unlock == "Safe website links")
                        staticV.plWebsites = false;
                    if (unlock == "Blood effects")
                        staticV.plBlood = false;
                    reply = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Correct!  -  ", unlock), " unlocked.");
                    StartCoroutine_Auto(close());
                }
            }
        }
        
        if (reply == string.Empty)
        {
            if (GUI.Button(
                new Rect(390f * widthScale, 20f * heightScale, 60f * heightScale, 60f *heightScale),
                string.Empty,"false"))
            {
                // Mirrors the true button: false is correct when trueorfalse is 1, that is, when
                // the answer is random.
                if (trueorfalse == 2)
                {
                    reply = "Wrong!";
                    StartCoroutine_Auto(close());
                }
                else if (trueorfalse == 1)
                {
                    if (unlock == "Safe links unlocked")
                    {
                        staticV.plAdverts = 1;
                        PlayerPrefs.SetInt("KIDSLINKS",staticV.plAdverts);
                    }
                    if (unlock == "Safe website links")
                        staticV.plWebsites = false;
                    if (unlock == "Blood effects")
                        staticV.plBlood = false;
                    reply = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Correct!  -  ", unlock), " unlocked.");
                    StartCoroutine_Auto(close());
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.3 s when staticV.priority is 2 and 3 s otherwise, so the reply stays readable before
    /// the panel disables itself.
    /// </summary>
    public virtual System.Collections.IEnumerator close()
    {
        closing = true;
        if (staticV.priority == 2)
        {
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
        }
        reset();
        closing = false;
        enabled = false;
    }

    public virtual void generateSum()
    {
        // Integer Range excludes its maximum: the addends run 0 to 99, trueorfalse is 1 or 2, and
        // a random answer runs 0 to 998. For example, 40 and 25 with trueorfalse 2 show 40 + 25 =
        // 65.
        sum1 = UnityEngine.Random.Range(0, 100);
        sum2 = UnityEngine.Random.Range(0, 100);
        trueorfalse = UnityEngine.Random.Range(1, 3);
        if (trueorfalse == 1)
        {
            answer = UnityEngine.Random.Range(0, 999);
        }
        else if (trueorfalse == 2)
        {
            answer = sum1 + sum2;
        }
    }

    public virtual void Main()
    {
    }
}
