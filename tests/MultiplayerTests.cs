using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The lobby and the multiplayer world (J14, J16-J18, J21-J23), with the servers' stand-in running.</summary>
public class MultiplayerTests : IClassFixture<MultiplayerTests.Servers>
{
    public sealed class Servers : IDisposable
    {
        readonly Process process;
        readonly string data = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// The game's server address before the fixture changed it, put back on Dispose.
        /// </summary>
        readonly string before = WWW.ServersAddress;
        public readonly string url;

        public Servers()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root);
            // Port 0 lets the OS choose a free port; the listener is stopped at once so the server
            // process can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            process = Process.Start(new ProcessStartInfo("dotnet", $"run --project stubs/Servers -- --port {port} --data {data}") { WorkingDirectory = root, RedirectStandardOutput = true });
            string line;
            // Blocks until the server prints its ready line; line is null only if the output ended
            // first, which the next assertion reports.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Servers listening")) { }
            Assert.NotNull(line);
            // Drains the rest of the output in the background so the server never stalls on a full
            // output pipe.
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            WWW.ServersAddress = url = "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// Kill(true) ends the whole process tree, so the server started by dotnet run goes too.
        /// </summary>
        public void Dispose() { process.Kill(true); WWW.ServersAddress = before; File.Delete(data); }
    }

    readonly Servers servers;
    public MultiplayerTests(Servers servers) { this.servers = servers; }

    /// <summary>
    /// Progress 7 by default; saved health and hunger are 100, DNA 50 and the name Rex, which the
    /// lobby shows lowercased.
    /// </summary>
    static HostSession InHub(float progress = 7)
    {
        var host = new HostSession(new Dictionary<string, object> { { "GAMEPROGRESS", progress }, { "HEALTH", 100f }, { "HUNGER", 100f }, { "SCOREDNA", 50 }, { "RaptorsName", "Rex" } });
        host.Do("wait 6.5", "mouse", "wait 3");
        return host;
    }

    /// <summary>The raptor steps into the lobby trigger (a stand-in raptor where the level has none).</summary>
    static string WalkIn(HostSession host)
    {
        var raptor = GameObject.Find("Player");
        // (12, 0, 0) is inside the lobby trigger; one 0.1 s wait lets the trigger react.
        raptor.transform.position = new Vector3(12, 0, 0);
        return host.Do("wait 0.1");
    }

    /// <summary>Accepts the terms, waits out the checks, keeps the saved name and hosts a game of 10.</summary>
    internal static HostSession Hosting()
    {
        var host = InHub();
        WalkIn(host);
        // Accept the terms, 6 s for the version and server checks, next, host, next, then 3.5 s
        // for the Multiplayer scene to load.
        host.Do("click accept", "wait 6", "click arrowR", "wait 1", "click host", "wait 0.2", "click arrowR", "wait 3.5");
        Assert.Contains("Scene: Multiplayer", host.screen);
        return host;
    }

    /// <summary>
    /// Reads the component with the non-generic GetComponent and casts it; the named object must
    /// exist.
    /// </summary>
    static T Find<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }
    static Transform Raptor { get { return GameObject.Find("Player(Clone)Mine").transform; } }
    static string Log(HostSession host, params string[] lines) { return string.Join("\n", lines.Select(l => host.Do(l))); }

    void Register(string name, string comment)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "guid", name }, { "gameType", "raptorpg" }, { "gameName", name }, { "comment", comment }, { "ip", "127.0.0.1" }, { "port", "25013" }, { "connectedPlayers", "2" }, { "playerLimit", "10" } });
        // Blocks on the POST and throws unless the server answers with a success status; each
        // entry shows 2 of 10 players.
        new HttpClient().PostAsync(servers.url + "/MasterServer/register", form).Result.EnsureSuccessStatusCode();
    }

    [Fact]
    public void J14_LobbyTermsChecksNameHostListAndHosting()
    {
        // The two entries differ only in their comment, one space against three; the list's filter
        // shows the first and hides the second.
        Register("open", " ");
        Register("limited", "   ");
        using (var host = InHub())
        {
            Assert.Contains("Terms", WalkIn(host));
            // Deny closes the terms; moving the Player to the origin and back enters the trigger
            // again, and the terms show again.
            Assert.DoesNotContain("Terms", host.Do("click deny", "wait 0.2"));
            GameObject.Find("Player").transform.position = Vector3.zero;
            host.Do("wait 0.1");
            WalkIn(host);
            host.Do("click accept", "wait 1.5");
            Assert.Contains("Version okay!", host.screen);
            Assert.Contains("[news] (x:320.00, y:200.00, width:440.00, height:220.00) image http://news.example/news/newsRRPGMMO.png 4x4", host.screen);
            // A one-letter name leaves the confirm button as deny; the next word typed is replaced
            // by rawr, and Rex is shown lowercased.
            host.Do("wait 4", "type x", "wait 0.1");
            Assert.Contains("Box \"\" [deny] (x:40.00, y:400.00", host.screen);
            host.Do("type bitch", "wait 0.1");
            Assert.Contains("TextField \"rawr\"", host.screen);
            host.Do("type Rex", "wait 0.1");
            Assert.Contains("TextField \"rex\"", host.screen);
            Assert.Contains("Loading list..", host.Do("click arrowR", "wait 0.3"));
            Assert.Contains("Filter: On", host.Do("wait 0.9"));
            Assert.Contains("open\n2/10", host.screen);
            Assert.DoesNotContain("limited", host.screen);
            Assert.Contains("limited\n2/10", host.Do("click filter", "wait 0.2"));
            host.Do("click host", "wait 0.2");
            // Six arrowL clicks take the player limit from its default to 32.
            for (int i = 0; i < 6; i++) host.Do("click arrowL", "wait 0.2");
            Assert.Contains("Max Players:\n\n32", host.screen);
            var log = host.Do("key R");
            Assert.Contains("MasterServer: registered rex", log);
            Assert.Contains("Level loaded: Multiplayer", log);
            // The master server's list is tab-separated: name, comment, IP, port, players (1, the
            // host) and limit (32).
            Assert.Contains("rex\t   \t127.0.0.1\t25013\t1\t32", new HttpClient().GetStringAsync(servers.url + "/MasterServer/list").Result);
        }
    }

    [Fact]
    public void LobbyStates_ProgressOldVersionAndBan()
    {
        // At progress 12 the lobby opens with no terms to accept.
        using (var host = InHub(12))
            Assert.DoesNotContain("Terms", WalkIn(host));
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // the server's "1.19" read where a comma separates decimals
        try
        {
            using (var host = InHub())
            {
                WalkIn(host);
                Assert.Contains("Version okay!", host.Do("click accept", "wait 2"));
            }
        }
        finally { CultureInfo.CurrentCulture = culture; }
        using (var host = InHub())
        {
            // A version older than the server's gives the update message, and no server check
            // follows in the next 4 s.
            staticV.thisVersion = 1.0f;
            WalkIn(host);
            Assert.Contains("Old version,\nplease update.", host.Do("click accept", "wait 2"));
            Assert.DoesNotContain("Server check", host.Do("wait 4"));
        }
        using (var host = InHub())
        {
            // With tempBan set, accepting shows the ban, and denying closes it and leaves the
            // terms unread.
            staticV.tempBan = 1;
            WalkIn(host);
            Assert.Contains("Temporary banned for", host.Do("click accept", "wait 0.2"));
            Assert.DoesNotContain("Temporary banned", host.Do("click deny", "wait 0.2"));
            Assert.False(staticV.readTerms);
        }
    }

    [Fact]
    public void J16_HostedLevelSpawnsTheRaptorNearASpawnPoint()
    {
        using (var host = Hosting())
        {
            Assert.Contains("rex joined.", host.screen);
            var spawns = Find<NetworkSpawnPlayer>("NetworkSpawnPlayer").spawnLocations;
            // The spawned raptor must be within 10 units, in x and in z, of at least one spawn
            // location, and owned by this peer.
            Assert.Contains(spawns, s => Mathf.Abs(Raptor.position.x - s.position.x) <= 10 && Mathf.Abs(Raptor.position.z - s.position.z) <= 10);
            Assert.True(Raptor.networkView.isMine);
        }
    }

    [Fact]
    public void J17_RaptorTakesAnEggEatsDiesRespawnsAtANewPointAndQuits()
    {
        using (var host = Hosting())
        {
            // 6 s forward reaches an egg, and E picks it up; Log keeps every screen, so the brief
            // message is still found.
            Assert.Contains("rex picked up an egg.", Log(host, "axis Vertical 1", "wait 6", "axis Vertical 0", "key E", "wait 0.5"));
            staticV.hungerAmount = 50;
            host.Do("axis Horizontal -1", "wait 5", "axis Horizontal 0");
            float hunger = staticV.hungerAmount;
            host.Do("key E");
            // Eating here adds between 21.5 and 22.1 hunger, a range around the 22 of the offline
            // level.
            Assert.InRange(staticV.hungerAmount - hunger, 21.5f, 22.1f);
            staticV.hungerAmount = 90;
            // Each walk is checked by its step or fire sound; from the fire, the raptor is
            // defeated within 7 s.
            Assert.Contains("Sound: WaterSteps", Log(host, "axis Vertical -1", "wait 2", "axis Vertical 0", "axis Horizontal 1", "wait 6", "axis Horizontal 0"));
            Assert.Contains("Sound: FireSound", Log(host, "axis Horizontal 1", "wait 5.5", "axis Horizontal 0"));
            Assert.Contains("Defeated", host.Do("wait 7"));
            Assert.Contains("DNA Lost: ", host.screen);
            var spawn = Find<NetworkSpawnPlayer>("NetworkSpawnPlayer");
            var first = spawn.position;
            host.Do("click \"Respawn ?\"");
            // Respawning moves the spawn point to a new place and puts the raptor within 0.1 of
            // it, at 50 to 52 health.
            Assert.NotEqual(first, spawn.position);
            Assert.True(Vector3.Distance(spawn.position, Raptor.position) < 0.1f);
            Assert.Contains("rex respawned.", host.Do("wait 1.5"));
            Assert.InRange(staticV.healthAmount, 50, 52);
            staticV.healthAmount = 0;
            host.Do("wait 8", "click \"Quit ?\"");
            Assert.Contains("Scene: Hub", host.screen);
            // After quitting to the Hub, HEALTH is saved as 10.
            Assert.Equal(10f, PlayerPrefs.GetFloat("HEALTH"));
        }
    }

    [Fact]
    public void HungerBands_SetSpeedJumpAndHud()
    {
        using (var host = Hosting())
        {
            var raptor = Find<PlayerScriptNetwork>("Player(Clone)Mine");
            // Hunger 80 gives speed 10, jump 17 and three lit pips; 50 gives 8, 16 and two; 20
            // gives 4, 15 and one.
            foreach (var (hunger, speed, jump, pips) in new[] { (80f, 10f, 17f, 3), (50f, 8f, 16f, 2), (20f, 4f, 15f, 1) })
            {
                staticV.hungerAmount = hunger;
                host.Do("wait 0.3");
                Assert.Equal((speed, jump), (raptor.speed, raptor.jumpSpeed));
                // The hunger pips are guiTextures 1 to 3; a pip counts as lit above alpha 0.3.
                Assert.Equal(pips, raptor.guiTextures.Skip(1).Take(3).Count(t => t.color.a > 0.3f));
            }
            staticV.hungerAmount = 0;
            Assert.Contains("Defeated", host.Do("wait 6"));
        }
    }

    [Fact]
    public void J18_HudSettingsKickListMapEventAndRestart()
    {
        using (var host = Hosting())
        {
            // In the in-game settings, N then Space turns feathers on and saves FEATHERS as 1.
            host.Do("click settings", "wait 0.6", "key N", "wait 0.6", "key Space", "wait 0.6");
            Assert.Equal(1, PlayerPrefs.GetInt("FEATHERS"));
            Assert.Contains("Label \"Shadows\"", host.screen);
            Assert.DoesNotContain("Click to Kick!", host.screen);
            host.Do("click settings2", "wait 0.6", "click map", "wait 0.6");
            var marker = GameObject.Find("MapMarker").guiTexture.pixelInset;
            // The map maps x from -500 to 500 onto 400 pixels starting at 280, minus 8: a raptor
            // at x = 0 puts the marker at 280 + 200 - 8 = 472.
            Assert.Equal(280 + 400 * (Raptor.position.x + 500) / 1000 - 8, marker.x, 1);
            // The /fog chat command thickens the fog above 0.025 within 11 s.
            host.Do("click mapXClose", "wait 0.6", "click chat", "wait 0.6", "type /fog", "click Send", "wait 0.6", "click chatXClose", "wait 11");
            Assert.True(RenderSettings.fogDensity > 0.025f);
            // Waits up to 80 s, one second at a time, for the first pp, which the fog event gives.
            for (int i = 0; i < 80 && staticV.pp == 0; i++) host.Do("wait 1");
            Assert.Contains("Survived thick fog, + 1 pp.", host.Do("wait 0.3"));
            // Restart reloads the Multiplayer level and spawns the local raptor again.
            Assert.Contains("Level loaded: Multiplayer", Log(host, "click settings", "wait 0.6", "click restart", "wait 0.1"));
            Assert.NotNull(GameObject.Find("Player(Clone)Mine"));
        }
    }

    [Fact]
    public void J21_ZonesWaterDayNightAndACatapultFiringOnce()
    {
        using (var host = Hosting())
        {
            // The hosting peer's map controller acts as the server.
            Assert.True(GameObject.Find("Options").GetComponent<OptionsNetwork>().mapController.IsServer);
            Raptor.position = new Vector3(0, 0, -200);
            host.Do("wait 4.1");
            var map = Find<MapController>("MapController");
            // At z = -200, after 4.1 s, the forest and waterholeObjS are shown and waterholeObj is
            // hidden.
            Assert.True(map.forestObj.activeSelf && !map.waterholeObj.activeSelf && map.waterholeObjS.activeSelf);
            Raptor.position = new Vector3(0, 0, -350);
            host.Do("wait 4.1");
            // At z = -350 only the first two of the eight water objects are active.
            Assert.Equal(new[] { true, true, false, false, false, false, false, false }, map.waterArray.Select(w => w.activeSelf));
            // Within 8 s the server sends DayNightRPC to the others and sets its own light to the
            // same 0.4.
            Assert.Contains("RPC to Others: DayNightRPC(0.4, 136)", Log(host, "wait 8"));
            Assert.Equal(0.4f, map.lightObj.light.intensity, 3);
            Raptor.position = new Vector3(-23.5f, 0, 23.5f);
            // E near (-23.5, 23.5), then arrowR, grants catapult permission.
            host.Do("wait 0.1", "key E", "wait 0.6", "click arrowR", "wait 1");
            Assert.True(map.optionsNetwork.npcs.catapultPermission);
            Raptor.position = new Vector3(-23.5f, 0, 19);
            host.Do("wait 0.1");
            Raptor.position = new Vector3(-23.5f, 0, 12);
            // Stepping to z = 19 and then z = 12 and pressing E fires the catapult: sound object
            // 17 plays once and object 20 never.
            host.Do("wait 0.1", "key E", "wait 4");
            var o = map.optionsNetwork.gameObjects;
            Assert.Equal((1, 0), (o[17].audio.playCount, o[20].audio.playCount));
        }
    }

    [Fact]
    public void GraphicsPresets_AndTheStepDownBelow20Fps()
    {
        using (var host = InHub())
        {
            // graphicsStatus 2 gives a far clip plane of 65; 12 fps for 5 s steps down to status 3
            // with far clip 55.
            staticV.graphicsStatus = 2;
            WalkIn(host);
            host.Do("click accept", "wait 6", "click arrowR", "wait 1", "click host", "wait 0.2", "click arrowR", "wait 0.1");
            var cam = Find<Camera>("Main Camera");
            Assert.Equal(65, cam.farClipPlane);
            Assert.Contains("Graphics switched: Medium -> Low", Log(host, "fps 12", "wait 5", "wait 1"));
            Assert.Equal((55f, 3), (cam.farClipPlane, staticV.graphicsStatus));
        }
    }

    [Fact]
    public void J22_AllosaurusChasesBitesIsDefeatedForPpAndRespawns()
    {
        using (var host = Hosting())
        {
            var ai = Find<EnemyAIAllosaurus>("Allosaurus");
            // 5 s left, then 4 s of waiting, brings the Allosaurus within reach.
            host.Do("axis Horizontal -1", "wait 5", "axis Horizontal 0", "wait 4");
            var log = "";
            // Up to 12 bites, 1.2 s apart, stopping as soon as the Allosaurus is no longer living.
            for (int i = 0; i < 12 && ai.living; i++) log += Log(host, "key Q", "wait 1.2");
            // The raptor lost health along the way; the kill gives 5 pp and empties the health
            // bar.
            Assert.True(staticV.healthAmount < 100);
            Assert.Contains("Defeated Allosaurus, + 5 pp.", log);
            Assert.Equal((5, 0f), (staticV.pp, ai.HealthBar.transform.localScale.x));
            // 61 s later the Allosaurus lives again, with its health bar shown and full.
            host.Do("wait 61");
            Assert.True(ai.living && ai.HealthBar.transform.parent.gameObject.activeSelf);
            Assert.Equal(1f, ai.HealthBar.transform.localScale.x);
        }
    }

    [Fact]
    public void AllosaurusDefeat_PpByDistance()
    {
        using (var host = Hosting())
        {
            var ai = Find<EnemyAIAllosaurus>("Allosaurus");
            // With the raptor 10 units away when the Allosaurus falls, the kill gives 3 pp; at 40
            // units, 1 pp; at 60 units, none and no message.
            foreach (var (distance, pp, text) in new[] { (10f, 3, "Assisted Allosaurus defeat, + 3 pp."), (40f, 1, "An Allosaurus was defeated, + 1 pp."), (60f, 0, null) })
            {
                staticV.pp = 0;
                ai.healthAmount = 5;
                Raptor.position = ai.transform.position + new Vector3(0, 0, distance);
                // Five damage against five health defeats it at once.
                ai.ApplyDamage(5, ai.transform.position);
                Assert.Equal(pp, staticV.pp);
                if (text != null) Assert.Contains(text, host.Do("wait 0.5"));
                // The raptor is moved to (200, 0, 0) and 61 s pass, so the Allosaurus is back
                // before the next distance.
                Raptor.position = new Vector3(200, 0, 0);
                host.Do("wait 61");
            }
        }
    }

    [Fact]
    public void J23_HeadbuttDropsCoconutsTheNutritionistCountsThemAndTheTreeRegrows()
    {
        using (var host = Hosting())
        {
            var tree = Find<extrasNetwork>("Coconut");
            // The route to the coconut tree and a headbutt with E; the first nut must fall as a
            // non-kinematic body.
            host.Do("axis Vertical 1", "wait 6", "axis Vertical 0", "axis Horizontal 1", "wait 3", "axis Horizontal 0", "key E", "wait 1.2");
            Assert.False(tree.objectArray[0].rigidbody.isKinematic);
            // Bringing the nut to the nutritionist counts it out of 10.
            Assert.Contains("Coconuts: 1/10", host.Do("axis Vertical -1", "wait 1", "axis Vertical 0", "key E", "wait 0.6"));
            // Back at the tree while the nuts regrow, a headbutt drops nothing and leaves the tree to be hit once they are grown.
            host.Do("click deny", "wait 10", "axis Horizontal -1", "wait 1", "axis Horizontal 0", "axis Vertical 1", "wait 1.5", "axis Vertical 0", "axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "key E", "wait 7");
            // After the regrowth the tree can be hit again, with no event running and the first
            // nut back at full scale; the count is still 1.
            Assert.True(tree.canHit && tree.@event == 0);
            Assert.Equal(Vector3.one, tree.objectArray[0].transform.localScale);
            Assert.Equal(1, Find<NPCs>("Options").coconuts);
            // A headbutt on the regrown tree and a second nut make the count 2.
            host.Do("axis Horizontal -1", "wait 1", "axis Horizontal 0", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "key E", "wait 1.2");
            Assert.Equal(2, Find<NPCs>("Options").coconuts);
        }
    }
}
