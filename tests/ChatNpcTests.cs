/*
 * Drives a hosted multiplayer game through scripted input to check chat lines, chat commands, mute
 * and ban handling, and the NPC dialogues. Each test builds a HostSession from Prefs. Hosting
 * walks it through the title, the lobby and the host buttons. The test then sends chat with Send
 * or walks into an NPC with Visit, and asserts on the returned screen text, the staticV fields and
 * PlayerPrefs. The constructor posts two pack scores to the shared servers before each test, and
 * the pack keeper tests read those packs back. Every step relies on the waits around it, because a
 * screen only shows what the frames in those waits produced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>The chat (J19) and the NPCs (J20) in a hosted game, with the servers' stand-in running.</summary>
public class ChatNpcTests : IClassFixture<MultiplayerTests.Servers>
{
    /// <summary>
    /// Shared with the other test classes through IClassFixture. Its url is the base for the
    /// highscore endpoints.
    /// </summary>
    readonly MultiplayerTests.Servers servers;

    /// <summary>Two players in two packs on the servers: Hunters (50 pp) first, Stalkers (10 pp) last.</summary>
    public ChatNpcTests(MultiplayerTests.Servers servers)
    {
        this.servers = servers;
        // Each tuple posts one score whose name and uniqueID are the same id, with zero DNA and
        // the given pp and pack. Reading .Result blocks until the post is done, so the rows exist
        // before the test starts. EnsureSuccessStatusCode makes the test fail in construction on
        // any non-success status.
        foreach (var (id, pack, pp) in new[] { ("ann", "Hunters", "50"), ("bo", "Stalkers", "10") })
            new HttpClient().PostAsync(servers.url + "/highscores/ScoresRRPG2.php", new FormUrlEncodedContent(new Dictionary<string, string> { { "name", id }, { "uniqueID", id }, { "dna", "0" }, { "pp", pp }, { "pack", pack } })).Result.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// The chat tests expect the lowercased name "rex" as the sender. The NPC and pack tests count
    /// down from the 500 DNA, for example 500 - 10 = 490 after the story NPC.
    /// </summary>
    static Dictionary<string, object> Prefs() { return new Dictionary<string, object> { { "GAMEPROGRESS", 7f }, { "HEALTH", 100f }, { "HUNGER", 100f }, { "SCOREDNA", 500 }, { "RaptorsName", "Rex" } }; }

    /// <summary>The title, the raptor in the lobby trigger, the terms accepted; the lobby's screen.</summary>
    static string Lobby(HostSession host)
    {
        // Waits out the title, clicks past it, then waits for the next scene to settle.
        host.Do("wait 6.5", "mouse", "wait 3");
        // Puts the player straight into the lobby trigger rather than walking there. The next tick
        // brings up the terms that the click accepts.
        GameObject.Find("Player").transform.position = new Vector3(12, 0, 0);
        // The J19 test reads the permanent-ban message from this returned screen.
        return host.Do("wait 0.1", "click accept", "wait 0.1");
    }

    static HostSession Hosting()
    {
        var host = new HostSession(Prefs());
        Lobby(host);
        // The arrows and the host button open the hosted game. The Contains check makes every test
        // stop here if the Multiplayer scene did not load.
        host.Do("wait 6", "click arrowR", "wait 1", "click host", "wait 0.2", "click arrowR", "wait 3.5");
        Assert.Contains("Scene: Multiplayer", host.screen);
        return host;
    }

    /// <summary>
    /// Looked up again on each access because scene loads replace the Options object.
    /// </summary>
    static Chat Chat { get { return (Chat)GameObject.Find("Options").GetComponent(typeof(Chat)); } }
    static NPCs Npcs { get { return (NPCs)GameObject.Find("Options").GetComponent(typeof(NPCs)); } }
    /// <summary>
    /// Runs each step as its own Do call and joins the screens with newlines. The result keeps
    /// every step's output, not just one screen.
    /// </summary>
    static string Log(HostSession host, params string[] lines) { return string.Join("\n", lines.Select(l => host.Do(l))); }
    /// <summary>
    /// The 1.1 s wait lets the RPC and label lines for the sent text appear in the returned screen.
    /// </summary>
    static string Send(HostSession host, string line) { return Log(host, "type " + line, "click Send", "wait 1.1"); }

    /// <summary>Steps out of any NPC, into the one at (x, z), and talks to it (the pad's action button).</summary>
    static string Visit(HostSession host, float x, float z)
    {
        // In a hosted game the player's own raptor is the object named Player(Clone)Mine.
        var raptor = GameObject.Find("Player(Clone)Mine").transform;
        // Stepping six units west and ticking once takes the raptor out of whatever NPC trigger it
        // stood in. The move onto (x, z) then counts as a fresh entry. For example, Visit(76, -80)
        // puts the raptor at (70, 0, -80), ticks, then moves it to (76, 0, -80).
        raptor.position = new Vector3(x - 6, 0, z);
        host.Do("wait 0.1");
        raptor.position = new Vector3(x, 0, z);
        return host.Do("wait 0.1", "key JoystickButton1", "wait 0.6");
    }

    [Fact]
    public void J19_ChatLineTickerColourAndAFullBanThatOutlivesARestart()
    {
        Dictionary<string, object> saved;
        using (var host = Hosting())
        {
            host.Do("click chat", "wait 0.6");
            // The sent text is lowercased and shown in the red chat style.
            Assert.Contains("Label \"rex: hello there\" [chatMred]", Send(host, "Hello There"));
            // After closing, the last line stays visible as the ticker.
            Assert.Contains("Chat: rex: hello there", host.Do("click chatXClose", "wait 0.6"));
            // The colour button switches the style to white and stores the choice under COLOUR.
            Assert.Contains("[chatLwhite]", host.Do("click chat", "wait 0.6", "click colour", "wait 0.6"));
            Assert.Equal("white", PlayerPrefs.GetString("COLOUR"));
            // Using /fullban on one's own name bans this player, and within two seconds the game
            // is back in the Hub.
            Assert.Contains("Permanently banned rex", Send(host, "/fullban rex"));
            Assert.Contains("Scene: Hub", host.Do("wait 2"));
            // Reload re-reads the stored prefs, so the FULLBAN check sees what was written rather
            // than the values in memory.
            PlayerPrefs.Reload();
            Assert.Equal(1, PlayerPrefs.GetInt("FULLBAN"));
            // The copied prefs seed a second session, so the ban is checked across a restart.
            saved = PlayerPrefs.All.ToDictionary(kv => kv.Key, kv => kv.Value);
        }
        using (var host = new HostSession(saved))
            Assert.Contains("Permanently banned\n", Lobby(host));
    }

    [Fact]
    public void ChatCommands_LocalOnesStayHere_BroadcastOnesAnswerAsTheirBranches_RepeatsAreHeldBack()
    {
        using (var host = Hosting())
        {
            var options = (OptionsNetwork)GameObject.Find("Options").GetComponent(typeof(OptionsNetwork));
            host.Do("click chat", "wait 0.6");
            Send(host, "Hi");
            // Sending the same "Hi" twice in a row broadcasts nothing the second time.
            Assert.DoesNotContain("ApplyGlobalChatText", Send(host, "Hi"));
            Assert.Contains("Label \"rex: you are a  rawr \"", Send(host, "you are a BITCH"));
            // /time stays local: the label is shown in white, and the pattern only requires a
            // clock-like time.
            Assert.Matches(@"Label "" - \d+:\d\d.* - "" \[chatMwhite\]", Send(host, "/time"));
            Assert.DoesNotContain("ApplyGlobalChatText", Send(host, "/fps") + Send(host, "/cam"));
            // Although nothing was broadcast, /fps turned on the FPS object and /cam set
            // cameraStatus to 1.
            Assert.True(Chat.fps.activeSelf && options.cameraStatus == 1);
            Assert.Contains("Label \" - rex dances - \"", Send(host, "/say dances"));
            var dna = Send(host, "/dna");
            // /dna goes out by RPC with type 3 and the current 500 DNA, but gets no local label.
            Assert.Contains("RPC: ApplyGlobalChatText( - 500 - rex - 0, 3, )", dna);
            Assert.DoesNotContain("Label \" - 500 - rex", dna);
            // With no PACK pref the player counts as Packless.
            Assert.Contains("Label \" - rex is a member of the Packless pack - \"", Send(host, "/allpack"));
            Send(host, "/clear");
            Assert.DoesNotContain("rex: hi", host.screen);
            Assert.Contains("Label \" - Chats cleared - \"", host.screen);
            // A name change whose old name is not this player's changes nothing. Only "rex|bob"
            // renames, and it updates both staticV.name and RaptorsName.
            Send(host, "/name ann|bob");
            Assert.Equal("rex", staticV.name);
            Assert.Contains("Changed rex's name to bob", Send(host, "/name rex|bob"));
            Assert.Equal(("bob", "bob"), (staticV.name, PlayerPrefs.GetString("RaptorsName")));
        }
    }

    [Fact]
    public void MuteAndBan_OnlyTheNamedPlayer_MutedSendsNothingButLocalCommands_ABanQuitsToTheBanScreen()
    {
        using (var host = Hosting())
        {
            host.Do("click chat", "wait 0.6");
            // Muting another name leaves this player able to broadcast.
            Send(host, "/mute ann");
            Assert.Contains("RPC: ApplyGlobalChatText(rex: still here", Send(host, "still here"));
            Assert.Contains("Temporary muted rex", Send(host, "/mute rex"));
            var muted = Send(host, "anyone?");
            Assert.Contains("Label \" - You are muted - \"", muted);
            Assert.DoesNotContain("ApplyGlobalChatText", muted);
            // A muted player can still run local commands such as /clear.
            Assert.Contains("Label \" - Chats cleared - \"", Send(host, "/clear"));
            // Calls the RPC handler directly with type 2, so the ban arrives as if sent from
            // elsewhere.
            Chat.ApplyGlobalChatText("/ban rex", 2, ""); // as the games host's chat reaches this one
            Assert.Contains("Scene: Hub", host.Do("wait 2.1"));
            Assert.Equal(1, PlayerPrefs.GetInt("TEMPBAN"));
            // Re-entering the lobby trigger shows the stored TEMPBAN.
            GameObject.Find("Player").transform.position = new Vector3(12, 0, 0);
            Assert.Contains("Temporary banned for", host.Do("wait 0.1"));
        }
    }

    [Fact]
    public void J20_StoryPaysOut_EngineerGrantsTheCatapult_RewardsCallTheAd_PackKeeperJoinsAPack()
    {
        using (var host = Hosting())
        {
            // The story NPC: accepting and paging through its three pages restores health and
            // hunger, costs 10 DNA and pays 1 pp.
            Visit(host, 76, -80);
            host.Do("click accept", "wait 0.6", "click arrowR", "wait 0.6", "click arrowR", "wait 0.6");
            Assert.Contains("Health and hunger restored, + 1 pp.", host.Do("click arrowR", "wait 0.6"));
            Assert.Equal((490, 1, true), (staticV.dna, staticV.pp, staticV.hungerAmount > 99));
            // The engineer charges another 10 DNA (490 to 480) for the catapult permission.
            Visit(host, 100, -80);
            Assert.Contains("You gained temporary catapult permission.", host.Do("click accept", "wait 0.6", "click arrowR", "wait 0.6"));
            Assert.True(Npcs.catapultPermission);
            Assert.Equal(480, staticV.dna);
            Visit(host, 112, -80);
            Assert.Contains("Advert: a rewarded video would show", Log(host, "click accept", "wait 0.6"));
            host.Do("click arrowR", "wait 0.6");
            // Paging on after the advert shows the next text, and the last arrow closes the NPC
            // window.
            Assert.StartsWith("Rawrr", Npcs.npcText);
            host.Do("click arrowR", "wait 0.6");
            Assert.False(((OptionsNetwork)GameObject.Find("Options").GetComponent(typeof(OptionsNetwork))).showNPC);
            Visit(host, 64, -80);
            // The pack keeper lists the posted packs, and clicking an empty-styled control offers
            // the Stalkers pack.
            Assert.Contains("- Stalkers -", host.Do("click accept", "wait 0.5"));
            Assert.Contains("Use '0' to join\nthe Stalkers pack?", host.Do("click empty", "wait 0.6"));
            // Joining is announced to the other players by networkAT, and the pack is stored under
            // PACK.
            Assert.Contains("RPC to Others: networkAT(rex joined the Stalkers pack!)", Log(host, "click accept", "wait 0.1"));
            Assert.Equal("Stalkers", PlayerPrefs.GetString("PACK"));
        }
    }

    [Fact]
    public void Quests_RefuseBelowTheirCount_PayOutAtIt()
    {
        using (var host = Hosting())
        {
            var npcs = Npcs;
            // Each tuple gives the NPC's position, a setter for its quest counter, the count it
            // needs, its payout text and the pp it pays.
            foreach (var (x, z, set, count, pay, pp) in new (float, float, System.Action<int>, int, string, int)[] {
                (136, -80, n => npcs.songwriter = n, 10, "Inspiration to all, hunger restored, + 2 pp.", 2),
                (148, -80, n => npcs.bloodcollector = n, 10, "Donator, hunger + health restored, + 2 pp.", 2),
                (160, -80, n => npcs.racelaps = n, 3, "Raptor racer, health restored + 3 pp.", 3),
                (23.5f, 23, n => npcs.coconuts = n, 10, "Totally nutty, special balloon + 2 pp.", 2) })
            {
                set(count - 1);
                Visit(host, x, z);
                Assert.DoesNotContain("[accept]", host.Do("click accept", "wait 0.6", "key JoystickButton0", "wait 0.6"));
                host.Do("click deny", "wait 0.6");
                set(count);
                // Takes the pp before this NPC pays out, so each payout is checked on its own.
                int before = staticV.pp;
                Visit(host, x, z);
                Assert.Contains(pay, host.Do("click accept", "wait 0.6", "click accept", "wait 0.6", "click arrowR", "wait 0.6"));
                Assert.Equal(before + pp, staticV.pp);
            }
            // After all four quests, including the coconut NPC's special balloon, staticV.special
            // is 8.
            Assert.Equal(8, staticV.special);
        }
    }

    [Fact]
    public void PackKeeper_TheFirstPackCostsItsDna_UpdatePostsThePp()
    {
        using (var host = Hosting())
        {
            // 150 DNA is below the 200 that the first pack costs.
            staticV.dna = 150;
            Visit(host, 64, -80);
            host.Do("click accept", "wait 0.5");
            // Clicks the first empty-styled control directly, which opens the Hunters entry.
            GUI.ClickControl(GUI.drawn.First(c => c.style == "empty"));
            var refused = host.Do("wait 0.6");
            Assert.Contains("You need '200' to join\nthe Hunters pack.", refused);
            Assert.DoesNotContain("[accept]", refused);
            // With 250 DNA the join succeeds and leaves 250 - 200 = 50.
            staticV.dna = 250;
            host.Do("wait 0.1", "click accept", "wait 0.1");
            Assert.Equal((50, "Hunters"), (staticV.dna, staticV.pack));
            staticV.pp = 7;
            // Talking to the keeper again as a member offers Update Packs.
            host.Do("key JoystickButton1", "wait 0.6", "click accept", "wait 0.5");
            Assert.Contains("Label \"Update Packs\"", host.screen);
            // Members 2 and PP 57 come from the posted Hunters row (50 pp) plus this player's 7
            // pp.
            Assert.Contains("Members: 2  PP: 57", host.Do("click restart", "wait 0.5"));
            Assert.Contains("- Hunters -\nMembers: 2  PP: 57|", new HttpClient().GetStringAsync(servers.url + "/highscores/RRPGPacks.php").Result);
        }
    }
}
