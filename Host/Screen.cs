// The Host's screen as text: the scene, the GUI drawn last frame, the GUITextures and GUITexts
// shown, the player's state and what the stand-in logged since the last print.
using System;
using System.Globalization;
using System.Text;
using System.Linq;
using UnityEngine;

public static class Screen_
{
    public static void Print() { Console.Write(Text()); }

    public static string Text()
    {
        var o = new StringBuilder();
        o.AppendLine("== Scene: " + Application.loadedLevelName + "   time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        foreach (var c in GUI.drawn) o.AppendLine("  " + c);
        foreach (var g in Engine.All.Where(g => g.activeInHierarchy).ToList())
        {
            var t = g.guiTexture;
            if (t && t.enabled) o.AppendLine("  GUITexture " + g.name + " alpha " + t.color.a.ToString("0.00", CultureInfo.InvariantCulture) + (t.texture ? " texture " + t.texture.name : ""));
            var x = g.guiText;
            if (x && x.enabled) o.AppendLine("  GUIText " + g.name + " \"" + x.text + "\"");
        }
        var player = GameObject.Find("Player") ?? GameObject.Find("Player(Clone)Mine");
        o.AppendLine("  Raptor \"" + staticV.name + "\"" + (player ? " at " + player.transform.position : "") + "   health " + staticV.healthAmount.ToString("0.#", CultureInfo.InvariantCulture) + "   hunger " + staticV.hungerAmount.ToString("0.#", CultureInfo.InvariantCulture) + "   DNA " + staticV.dna + "   progress " + staticV.gameProgress);
        foreach (var l in Engine.log) o.AppendLine("  | " + l);
        Engine.log.Clear();
        return o.ToString();
    }
}
