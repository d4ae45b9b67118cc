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
            if (g.GetComponent(typeof(Shown))) o.AppendLine("  " + Shown.Line(g));
        }
        var player = GameObject.Find("Player") ?? GameObject.Find("Player(Clone)Mine");
        o.AppendLine("  Raptor \"" + staticV.name + "\"" + (player ? " at " + player.transform.position : "") + "   health " + staticV.healthAmount.ToString("0.#", CultureInfo.InvariantCulture) + "   hunger " + staticV.hungerAmount.ToString("0.#", CultureInfo.InvariantCulture) + "   DNA " + staticV.dna + "   progress " + staticV.gameProgress);
        foreach (var l in Engine.log) o.AppendLine("  | " + l);
        Engine.log.Clear();
        return o.ToString();
    }
}

/// <summary>Marks an object whose changing values the screen prints: where it is, how it is turned and
/// scaled, its collider, materials and their offsets, first mesh vertex, animation, GUI inset and font.</summary>
public class Shown : Component
{
    public static string Line(GameObject g)
    {
        var t = g.transform;
        var o = new StringBuilder("Object " + g.name + " at " + t.position);
        if (t.rotation != Quaternion.identity) o.Append(" facing " + t.forward);
        if (t.localScale != Vector3.one) o.Append(" scale " + t.localScale);
        if (g.collider) o.Append(" collider " + (g.collider.enabled ? "on" : "off"));
        if (g.renderer) o.Append(" materials " + string.Join(" ", g.renderer.sharedMaterials.Select(m => m.name + (m.mainTextureOffset != Vector2.zero ? " offset " + F(m.mainTextureOffset.x) + "," + F(m.mainTextureOffset.y) : ""))));
        var mesh = g.GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (mesh && mesh.mesh.vertices.Length > 0) o.Append(" vertex0 " + F(mesh.mesh.vertices[0].x) + "," + F(mesh.mesh.vertices[0].y) + "," + F(mesh.mesh.vertices[0].z));
        if (g.animation) o.Append(" animation " + (g.animation.current ?? "none"));
        if (g.guiTexture) o.Append(" inset " + g.guiTexture.pixelInset);
        if (g.guiText) o.Append(" fontSize " + g.guiText.fontSize);
        return o.ToString();
    }
    static string F(float f) { return f.ToString("0.000", CultureInfo.InvariantCulture); }
}
