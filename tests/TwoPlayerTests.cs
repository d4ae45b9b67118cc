/*
 * Runs two separate Host programs, each with its own saved-values file and the shared servers from
 * the MultiplayerTests.Servers fixture, and plays them against each other through their standard
 * input and output. Peer.Do writes commands followed by an end marker and reads the screen text up
 * to the program's reply to that marker. Both steps the two programs alternately by 0.1 s, so what
 * one sends reaches the other before it moves on. Join takes both from the title to the lobby, has
 * the first host a game and the second join it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>Two players, each in its own Host program reading commands, with the servers' stand-in running (J15, J17).</summary>
public class TwoPlayerTests : IClassFixture<MultiplayerTests.Servers>
{
    /// <summary>A Host program with its own prefs file; each command's screen is read up to an unknown command as the end mark.</summary>
    sealed class Peer : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// A fresh file for each peer, so the two programs never share saved values.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        public Peer(string url, string name)
        {
            // Each line holds a key, a type and a value separated by tabs; both players start with
            // progress 7, full health and hunger, 50 DNA and the given name.
            File.WriteAllLines(prefs, new[] { "GAMEPROGRESS\tfloat\t7", "HEALTH\tfloat\t100", "HUNGER\tfloat\t100", "SCOREDNA\tint\t50", "RaptorsName\tstring\t" + name });
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["PLAYERPREFS_FILE"] = prefs;
            start.Environment["SERVERS_URL"] = url;
            process = Process.Start(start);
            // Reads the startup output up to the end marker, so each later Do returns only its own
            // commands' screen.
            Do();
        }
        public string Do(params string[] lines)
        {
            var screen = new StringBuilder();
            foreach (var line in lines) process.StandardInput.WriteLine(line);
            process.StandardInput.WriteLine("end");
            string l;
            while ((l = process.StandardOutput.ReadLine()) != null && l != "unknown command: end") screen.AppendLine(l);
            Assert.NotNull(l);
            Assert.DoesNotContain("no button", screen.ToString());
            return screen.ToString();
        }
        public void Dispose() { if (!process.HasExited) { process.Kill(); process.WaitForExit(); } File.Delete(prefs); }
    }

    readonly string url;
    public TwoPlayerTests(MultiplayerTests.Servers servers) { url = servers.url; }

    /// <summary>Runs both programs in small steps, so that what one sends the other takes in; what each showed.</summary>
    static (string, string) Both(Peer a, Peer b, float seconds)
    {
        string sa = "", sb = "";
        // One round per 0.1 s, for example 2 s gives 20 rounds in which each peer waits 0.1 s;
        // each peer's screens are joined in order.
        for (int i = 0; i < seconds * 10; i++) { sa += a.Do("wait 0.1"); sb += b.Do("wait 0.1"); }
        return (sa, sb);
    }

    /// <summary>
    /// The commands are separated by newlines and sent as one block: past the title, then right and
    /// a 1.2 s walk into the lobby.
    /// </summary>
    const string ToTheLobby = "wait 6.5\nmouse\nwait 3\nclick arrowR\nwait 0.2\naxis Horizontal 1\nwait 1.2\naxis Horizontal 0\nwait 0.1";

    /// <summary>The first hosts a game from the lobby, the second lists it and joins; what each showed.</summary>
    static (string, string) Join(Peer a, Peer b)
    {
        a.Do(ToTheLobby); b.Do(ToTheLobby);
        // The host sees its own name, lowercased, join once it has hosted.
        Assert.Contains("rex joined.", a.Do("click accept", "wait 6", "click arrowR", "wait 1", "click host", "wait 0.2", "click arrowR", "wait 3.5"));
        // The second player sees the game listed as rex with 1 of 10 places taken.
        Assert.Contains("Label \"rex\n1/10\"", b.Do("click accept", "wait 6", "click arrowR", "wait 1.5", "click filter", "wait 0.3"));
        b.Do("click empty");
        return Both(a, b, 2);
    }

    [Fact]
    public void J15_TheSecondJoinsTheListedGameBothSeeEachOtherAndAnAttackIsMirrored()
    {
        using var a = new Peer(url, "Rex");
        using var b = new Peer(url, "Blue");
        var (sa, sb) = Join(a, b);
        Assert.Contains("blue joined.", sa);
        Assert.Contains("RPC: NetworkSetup(0, 0, blue, 1, 0, red)", sa);
        Assert.Matches(@"Object Player\(Clone\) at .* animation idle", sa);
        Assert.Contains("Level loaded: Multiplayer", sb);
        Assert.Contains("Label \" - Party event created! - \"", sb);
        Assert.Matches(@"Object Player\(Clone\) at .* animation idle", sb);

        b.Do("key Q");
        (sa, _) = Both(a, b, 1);
        Assert.Contains("RPC: NetworkEvent(1)", sa);
        Assert.Contains("Sound: BiteRemote", sa);

        // The host's program ends without leaving the list: the second goes back to its Hub and can't join.
        a.Dispose();
        Thread.Sleep(200);
        Assert.Contains("Level loaded: Hub", b.Do("wait 0.5"));
        // Starts the command block at its first click, skipping the title steps, since this player
        // is already in the Hub.
        b.Do(ToTheLobby.Substring(ToTheLobby.IndexOf("click")));
        Assert.Contains("Label \"rex\n1/10\"", b.Do("wait 6", "click arrowR", "wait 1.5", "click filter", "wait 0.3"));
        // The game is still listed, but joining it fails because its host has stopped.
        Assert.Contains("Connection\nfailed", b.Do("click empty", "wait 0.2"));
    }

    [Fact]
    public void J19_APlayersBanOrAddressQuestionIsNotTakenTheHostsIsAndItsAnswersGoToTheHostAlone()
    {
        using var a = new Peer(url, "Rex");
        using var b = new Peer(url, "Blue");
        Join(a, b);
        b.Do("click chat", "wait 0.6", "type /ban rex", "click Send", "wait 1.1", "type /ip", "click Send", "wait 1.1");
        var (sa, _) = Both(a, b, 1);
        // The host receives the player's chat text but neither bans anyone nor answers with an
        // address, and stays in its game.
        Assert.Contains("RPC: ApplyGlobalChatText(/ban rex, 2, )", sa);
        Assert.DoesNotContain("Temporary banned", sa);
        Assert.DoesNotContain("ApplyGlobalChatText( - 127.0.0.1", sa);
        Assert.DoesNotContain("Level loaded: Hub", sa + a.Do("wait 2"));
        a.Do("click chat", "wait 0.6", "type /ip", "click Send", "wait 1.1");
        var (_, sb) = Both(a, b, 1);
        // The host's own /ip question is taken, and its answer arrives at the second player.
        Assert.Contains("RPC to Server: ApplyGlobalChatText( - 127.0.0.1 - blue - ", sb);
        a.Do("type /ban blue", "click Send", "wait 1.1");
        (_, sb) = Both(a, b, 1);
        Assert.Contains("Temporary banned blue", sb);
    }
}
