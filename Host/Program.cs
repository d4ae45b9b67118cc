// The Host: does the engine's part. It builds the scenes the game names from the project's own
// components, runs the player loop at a fixed step, prints the screen as text and reads typed
// commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Contains("--kids"));
        Screen_.Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            if (!Commands.Run(line)) continue;
            Screen_.Print();
        }
        PlayerPrefs.Save();
    }

    /// <summary>Opens the first scene; the kids build's constant is set before it, as the build would.</summary>
    public static void Start(bool kids)
    {
        staticV.kidsVersion = kids;
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene("Menu");
    }
}
