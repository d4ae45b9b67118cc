// Test helper: one fresh run of the Host in this process, with its own prefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostSession : IDisposable
{
    public readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    public string screen = "";
    static readonly Dictionary<System.Reflection.FieldInfo, object> initial = typeof(staticV).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));

    /// <summary>Starts the title scene with the given saved prefs (ints, floats or strings).</summary>
    public HostSession(Dictionary<string, object> prefs = null, bool kids = false)
    {
        PlayerPrefs.path = prefsFile;
        Engine.Reset();
        // staticV holds the game's state in statics: a new run starts from their initial values (fields
        // without an initialiser too, which the type initialiser would leave as they were).
        foreach (var kv in initial) kv.Key.SetValue(null, kv.Value);
        foreach (var kv in prefs ?? new Dictionary<string, object>())
        {
            if (kv.Value is int i) PlayerPrefs.SetInt(kv.Key, i);
            else if (kv.Value is float f) PlayerPrefs.SetFloat(kv.Key, f);
            else PlayerPrefs.SetString(kv.Key, (string)kv.Value);
        }
        PlayerPrefs.Save();
        Program.Start(kids);
        screen = Screen_.Text();
    }

    /// <summary>Runs typed commands as the Host reads them; returns the last screen.</summary>
    public string Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Assert.True(Commands.Run(line) || line == "prefs", "command failed: " + line + "\n" + screen);
            screen = Screen_.Text();
        }
        return screen;
    }

    public void Dispose() { Engine.Reset(); File.Delete(prefsFile); }
}
