// The jobs that talk to the servers (J12 high scores, J13 house ads, the news image) and the
// servers' own rules. Each test starts the servers' program on a free port with its own data file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

public sealed class ServersProcess : IDisposable
{
    public readonly string data = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N") + ".json");
    readonly Process process;

    public ServersProcess()
    {
        // Binding port 0 lets the system pick a free port. The listener is stopped at once so the
        // servers' program can bind that same port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        // ArgumentList passes each item as one argument, so a temp path with spaces still reaches
        // "--data" whole.
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Servers.dll"), "--port", port.ToString(), "--data", data }) start.ArgumentList.Add(a);
        process = Process.Start(start);
        var ready = new ManualResetEventSlim();
        // Requests sent before this line appears would fail, so the constructor blocks on it. The
        // handler is attached before BeginOutputReadLine so the first line can't be missed.
        process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("Servers listening")) ready.Set(); };
        process.BeginOutputReadLine();
        Assert.True(ready.Wait(20000), "the servers did not start");
        // Dispose puts back the default address, so tests that never start the servers still see
        // it.
        WWW.ServersAddress = "http://127.0.0.1:" + port;
    }

    /// <summary>Posts a form (name, value pairs) the way the game does and answers the reply's text.</summary>
    public static string Post(string path, params object[] fields)
    {
        var form = new WWWForm();
        // Fields come as name, value pairs. An odd count throws on the missing value, and every
        // value is sent as its ToString text.
        for (int i = 0; i < fields.Length; i += 2) form.AddField((string)fields[i], fields[i + 1].ToString());
        return new WWW("http://game.example" + path, form).text;
    }

    /// <summary>
    /// The file is read again on each call, so the result holds what the servers have written by
    /// now.
    /// </summary>
    public JsonElement Data() { return JsonDocument.Parse(File.ReadAllText(data)).RootElement; }

    /// <summary>
    /// Tests call Stop early to make the servers unreachable. The HasExited check lets Dispose call
    /// it a second time without a kill on a dead process.
    /// </summary>
    public void Stop() { if (!process.HasExited) { process.Kill(); process.WaitForExit(); } }

    public void Dispose()
    {
        Stop();
        WWW.ServersAddress = "http://127.0.0.1:8765";
        File.Delete(data);
    }
}

public class ServersTests
{
    const string Scores = "/highscores/ScoresRRPG2.php";
    /// <summary>
    /// A progress of 3 makes the title load the Hub, and 600 DNA is the score the board offers to
    /// submit.
    /// </summary>
    static readonly Dictionary<string, object> Hub600 = new Dictionary<string, object> { { "GAMEPROGRESS", 3f }, { "SCOREDNA", 600 } };

    /// <summary>Title, click, the Hub (unless there already); the raptor steps into the score board at x = -12.</summary>
    static string EnterBoard(HostSession host)
    {
        // From the title: 6.5 s of intro, a click, then 3 s for the Hub to load. On a second entry
        // the raptor is already in the Hub, so this is skipped.
        if (Application.loadedLevelName != "Hub") host.Do("wait 6.5", "mouse", "wait 3");
        var raptor = GameObject.Find("Player").transform;
        // Only x moves, so the raptor keeps its height and depth.
        raptor.position = new Vector3(-12, raptor.position.y, raptor.position.z);
        // This half second lets the board fetch and draw the scores.
        return host.Do("wait 0.5");
    }

    [Fact]
    public void J12_BoardListsTheStoredPlayersTakesASubmitAndRefusesASecond()
    {
        using (var servers = new ServersProcess())
        using (var host = new HostSession(Hub600))
        {
            // The stored player has a different uniqueID, so the later submit adds a second row
            // and does not replace this one.
            ServersProcess.Post(Scores, "name", "Ann", "dna", 900, "pp", 0, "pack", "Claw", "uniqueID", "other", "deviceModel", "x");
            Assert.Contains("Label \"Ann   Claw   900\"", EnterBoard(host));
            Assert.Equal("http://news.example/news/newsRRPGMMO.png", GameObject.Find("News").guiTexture.texture.name);
            string screen = host.Do("type Rexy", "wait 0.1", "click \"Submit !\"", "wait 0.1");
            Assert.Contains("Score posted!", screen);
            // Submitted names are lowercased, a player with no pack shows as "Packless", and 900
            // sorts above 600.
            Assert.Contains("Label \"Ann   Claw   900\nrexy   Packless   600\"", screen);
            // The saved 600 is what makes a second submit of the same DNA count as too similar.
            Assert.Equal(600, PlayerPrefs.GetInt("SCORESUBMITTED"));
            host.Do("click hub", "wait 1");
            Assert.Contains("Score too similar to last submission.", EnterBoard(host));
            Assert.DoesNotContain("Submit !", host.screen);
        }
    }

    [Fact]
    public void J12_NameFilterAndTooLittleDnaRefuse()
    {
        using (var servers = new ServersProcess())
        using (var host = new HostSession(Hub600))
        {
            EnterBoard(host);
            Assert.Contains("Please enter a valid name before submitting your score.", host.Do("type x", "wait 0.1"));
            // A filtered name is swapped for "rawrrex" rather than refused.
            Assert.Contains("TextField \"rawrrex\"", host.Do("type ShitRex", "wait 0.1"));
            // 400 DNA is refused where 600 was taken.
            staticV.dna = 400;
            Assert.Contains("Score too low, try playing the game first! :)", host.Do("wait 0.1"));
        }
    }

    [Fact]
    public void J13_BannerShowsAHouseAdSlidesUpOpensItsLinkAndSlidesDown()
    {
        using (var servers = new ServersProcess())
        using (var host = new HostSession())
        {
            string screen = host.Do("wait 6.5", "mouse", "wait 3");
            // Each ads.txt line is split on '|'. The test uses field 0 as the key in the click
            // counts, 1 as the label, 2 as the link, 3 as the box text and 7 as the texture. The
            // ad on screen is found by its label.
            var ad = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ads.txt")).Select(l => l.Split('|')).First(a => screen.Contains("Label \"" + a[1] + "\""));
            Assert.Contains("GUITexture AdImage alpha 0.50 texture " + ad[7], screen);
            Assert.Contains("Box \"" + ad[3] + "\"", host.Do("click 0empty", "wait 1"));
            Assert.Contains("OpenURL: " + ad[2], host.Do("click 0empty"));
            Assert.Contains("Box \"Click to\"", host.Do("click X", "wait 1"));
            // A tap on the strip while the banner is still sliding down takes it up again, and it comes down again.
            Assert.Contains("GUITexture AdImageBig", host.Do("click 0empty", "wait 0.4", "click X", "wait 0.1", "click 0empty", "wait 1"));
            var down = host.Do("click X", "wait 1");
            Assert.DoesNotContain("GUITexture AdImageBig", down);
            Assert.Contains("GUITexture AdImage alpha", down);
            Assert.False(AdSteManager.showingAdSte);
            Assert.Equal(3, servers.Data().GetProperty("adClicks").GetProperty(ad[0]).GetInt32());
            Assert.Equal(1, servers.Data().GetProperty("adAfterClicks").GetProperty(ad[0]).GetInt32());
        }
    }

    [Fact]
    public void ServersStoppedGiveTheErrorTextsAndTheOfflineAd()
    {
        using (var servers = new ServersProcess())
        {
            // The servers are stopped before the session starts, so every request from the board
            // fails.
            servers.Stop();
            using (var host = new HostSession(Hub600))
            {
                string screen = EnterBoard(host);
                Assert.Contains("There was an error getting the high score: ", screen);
                Assert.Contains("Label \"More awesome games !\"", screen);
                Assert.Contains("GUITexture AdImage alpha 0.50 texture offlineAd", screen);
                Assert.Contains("Label \"Error getting Packs, try again later.\"", host.Do("type Rexy", "wait 0.1", "click \"Submit !\"", "wait 0.1"));
            }
        }
    }

    [Fact]
    public void BoardIsBestFirstAndLimitedAPlayerIsUpdatedAndPacksComeFromThePlayers()
    {
        using (var servers = new ServersProcess())
        {
            // Each uniqueID equals the name, so each post makes its own row.
            foreach (var p in new[] { ("a", 100, 5, "Claw"), ("b", 300, 20, "Fang"), ("c", 200, 7, "Claw"), ("d", 250, 50, "Packless") })
                Assert.Equal("done", ServersProcess.Post(Scores, "name", p.Item1, "dna", p.Item2, "pp", p.Item3, "pack", p.Item4, "uniqueID", p.Item1, "deviceModel", "x"));
            // The limit keeps the best two by DNA: 300, then 250.
            Assert.Equal("b   Fang   300\nd   Packless   250", ServersProcess.Post(Scores, "limit", 2));
            // Reusing uniqueID "a" replaces that row's name, DNA and pp instead of adding a row.
            ServersProcess.Post(Scores, "name", "a2", "dna", 400, "pp", 30, "pack", "Claw", "uniqueID", "a", "deviceModel", "x");
            Assert.Equal("a2   Claw   400\nb   Fang   300\nd   Packless   250\nc   Claw   200", ServersProcess.Post(Scores, "limit", 100));
            // Claw sums a2's 30 pp and c's 7 pp to 37 over 2 members. Packless is not listed, and
            // each entry ends with '|'.
            Assert.Equal("- Claw -\nMembers: 2  PP: 37|- Fang -\nMembers: 1  PP: 20|", new WWW("http://game.example/highscores/RRPGPacks.php?").text);
            Assert.Equal("1.19", ServersProcess.Post("/VersionControl/VersionControl.php", "section", "rpg"));
            Assert.Equal("127.0.0.1", ServersProcess.Post("/Servers/ServerIP.php", "game", "rpg"));
        }
    }
}
