// The Host's typed commands: click, type, key, hold, release, axis, mouse, wait, fps, show, prefs, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
    /// <summary>Runs one command and the frames it takes; false when there is nothing to print.</summary>
    public static bool Run(string line)
    {
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        if (rest.Length > 1 && rest.StartsWith("\"") && rest.EndsWith("\"")) rest = rest.Substring(1, rest.Length - 2);
        switch (verb)
        {
            case "click":
                // `click NAME N` picks the Nth of several such buttons in drawing order; else the last, drawn on top.
                int nth = 0, cut = rest.LastIndexOf(' ');
                if (cut > 0 && int.TryParse(rest.Substring(cut + 1), out nth) && !GUI.drawn.Any(c => c.kind == "Button" && (c.text == rest || c.style == rest))) rest = rest.Substring(0, cut).Trim('"');
                else nth = 0;
                var byText = GUI.drawn.Where(c => c.kind == "Button" && c.text == rest).ToList();
                var matches = byText.Count > 0 ? byText : GUI.drawn.Where(c => c.kind == "Button" && c.style == rest).ToList();
                var target = nth > 0 ? matches.ElementAtOrDefault(nth - 1) : matches.LastOrDefault();
                if (target == null) { Console.WriteLine("no button \"" + rest + "\" on the screen"); return false; }
                GUI.ClickControl(target);
                Input.mousePosition = new Vector3(target.rect.center.x, Screen.height - target.rect.center.y, 0);
                // A second frame draws what the click changed.
                Frames(2);
                return true;
            case "type": GUI.TypeText(rest); Frames(1); return true;
            case "key": Input.PressKey(Key(rest)); Frames(1); return true;
            case "hold": Input.HoldKey(Key(rest), true); Frames(1); return true;
            case "release": Input.HoldKey(Key(rest), false); Frames(1); return true;
            case "axis":
                var parts = rest.Split(' ');
                Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
                Frames(1);
                return true;
            case "mouse": Input.Click(); Frames(1); return true;
            case "wait": Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime)); return true;
            // How many frames a second the device runs; `wait` still counts seconds.
            case "fps": Engine.FrameTime = 1f / float.Parse(rest, CultureInfo.InvariantCulture); Frames(1); return true;
            case "show": return true;
            case "prefs":
                foreach (var kv in PlayerPrefs.All.OrderBy(k => k.Key, StringComparer.Ordinal)) Console.WriteLine("  " + kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                return false;
            default: Console.WriteLine("unknown command: " + verb); return false;
        }
    }

    static KeyCode Key(string name)
    {
        if (name.Length == 1 && char.IsLetter(name[0])) name = name.ToUpperInvariant();
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
}
