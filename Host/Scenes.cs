// The Host's scenes: for each scene the game names, the smallest set of objects its jobs need,
// wired the way the scripts read them. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds scene `name`: the method of that name, then every method named `name_Part` (parts of a
    /// scene kept beside the jobs they serve). A scene with none is an empty scene of that name.
    /// </summary>
    public static void Build(string name)
    {
        var methods = typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.GetParameters().Length == 0 && (m.Name == name || m.Name.StartsWith(name + "_"))).OrderBy(m => m.Name == name ? 0 : 1).ThenBy(m => m.Name, StringComparer.Ordinal);
        foreach (var m in methods) m.Invoke(null, null);
        KeepFromTitle();
    }

    // ---- helpers ----
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }
    public static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }
    public static GameObject Sound(string name, Transform parent = null)
    {
        var g = Obj(name, parent);
        Add<AudioSource>(g).clip = new AudioClip { name = name };
        return g;
    }
    public static GUITexture Picture(string name, Transform parent = null, bool enabled = true)
    {
        var g = Obj(name, parent);
        var t = Add<GUITexture>(g);
        t.texture = new Texture2D(4, 4) { name = name };
        t.pixelInset = new Rect(0, 0, 64, 64);
        t.enabled = enabled;
        return t;
    }
    /// <summary>A skin whose custom styles carry the names the scripts' art would give them.</summary>
    public static GUISkin Skin(params string[] customNames)
    {
        var skin = new GUISkin { name = "skin" };
        for (int i = 0; i < customNames.Length; i++) if (customNames[i] != null) skin.customStyles[i].name = customNames[i];
        return skin;
    }

    // ---- the title scene ----
    static void Menu()
    {
        var title = Obj("Startup");
        Add<AudioSource>(title).clip = new AudioClip { name = "intro" };
        var startup = Add<Startup>(title);
        startup.customSkin = Skin();
        startup.customSkin.customStyles[9].name = "empty";
        startup.guiTextures = Enumerable.Range(0, 6).Select(i => Picture("Intro" + i, title.transform, i == 0)).ToArray();
        startup.rip = Sound("rip", title.transform);
        startup.roar = Sound("roar", title.transform);
        startup.roar2 = Sound("roar2", title.transform);
    }

    /// <summary>The banner and the parental lock come with the title and stay (DontDestroyOnLoad).</summary>
    static void KeepFromTitle()
    {
        if (GameObject.Find("AdSteManager") == null && Engine.All.All(g => !g.GetComponent(typeof(AdSteManager))))
        {
            var ad = Obj("AdSteManager");
            var banner = Add<AdSteManager>(ad);
            banner.customSkin = Skin();
            banner.adMove = Obj("AdMove", ad.transform);
            banner.offlineImage = new Texture2D(4, 4) { name = "offlineAd" };
            banner.objects = new[] { "AdBorderBig", "AdImageBig", "AdBorder", "AdImage" }
                .Select((n, i) => { var p = Picture(n, banner.adMove.transform); p.gameObject.SetActive(i >= 2); return p.gameObject; }).ToArray();
        }
        if (Engine.All.All(g => !g.GetComponent(typeof(ParentalLockSte))))
        {
            var lockObj = Obj("ParentalLockSte");
            var parental = Add<ParentalLockSte>(lockObj);
            parental.customSkin = Skin();
            parental.enabled = false;
        }
    }
}
