/*
 * Checks visual and sound effects in two setups. A plain HostSession loads Hub and Moon directly,
 * and a hosted game from MultiplayerTests.Hosting covers the multiplayer world. Assertions read
 * object positions, materials, scales, sounds and GUI state from the screen text. Open loads a
 * scene and returns its first frame. Line isolates one object's line so two frames can be
 * compared. Chat opens the chat, sends a command and closes it again. Where timing varies, loops
 * poll in 0.02 s steps with a bounded count until an object appears or disappears.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The effects (J24-J26): in the Hub and the Moon, and on the multiplayer world's own objects in a hosted game.</summary>
public class EffectsTests : IClassFixture<MultiplayerTests.Servers>
{
    /// <summary>
    /// The fixture is taken so the servers are running for the hosted sessions; nothing is kept
    /// from it.
    /// </summary>
    public EffectsTests(MultiplayerTests.Servers servers) { }

    /// <summary>Loads a scene as a portal or the lobby would; returns its first screen.</summary>
    static string Open(HostSession host, string scene)
    {
        Application.LoadLevel(scene);
        // The short wait renders the new scene's first frame, which the J25 and J26 tests inspect
        // before any later change.
        return host.Do("wait 0.02");
    }

    /// <summary>
    /// Returns an empty string when no line matches. A missing object then fails the comparison
    /// instead of raising on null.
    /// </summary>
    static string Line(string screen, string start) { return screen.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(start)) ?? ""; }
    static Transform Raptor { get { return GameObject.Find("Player(Clone)Mine").transform; } }
    /// <summary>
    /// The 0.6 s waits let the chat window open, deliver the command and close before the caller
    /// asserts.
    /// </summary>
    static string Chat(HostSession host, string line) { return host.Do("click chat", "wait 0.6", "type " + line, "click Send", "wait 0.6", "click chatXClose", "wait 0.6"); }

    [Fact]
    public void J24_MeteorExplodesAndShrinks_BulletGoesAtItsTrigger_TimersRemoveTheirObjects()
    {
        using (var host = new HostSession())
        {
            Open(host, "Moon");
            GameObject.Find("Player").transform.position = new Vector3(3, 0, 30); // in front of the Mecha T-Rex
            // Joins twenty 0.1 s screens, so every effect fired within two seconds is searchable
            // at once.
            string fire = string.Concat(Enumerable.Range(0, 20).Select(i => host.Do("wait 0.1")));
            foreach (var seen in new[] { "Sound: MechaTRexCannon", "bullet(Clone) at", "Sound: MechaTRexLaser", "laser(Clone) at", "Sound: Hurt" }) Assert.Contains(seen, fire);

            Open(host, "Hub");
            // After 2.1 s the crate is gone and smoke has replaced it. A second later the smoke is
            // gone too, and the ember stays where the crate stood.
            string screen = host.Do("wait 2.1");
            Assert.DoesNotContain("Crate", screen);
            Assert.Contains("Object Smoke", screen);
            screen = host.Do("wait 1");
            Assert.DoesNotContain("Smoke", screen);
            Assert.Contains("Object Ember at (-9.0, 0.2, -35.0)", screen);
        }
        using (var host = MultiplayerTests.Hosting())
        {
            Chat(host, "/meteor");
            // Polls up to 800 × 0.02 = 16 s for the meteor that /meteor launches.
            for (int i = 0; i < 800 && !GameObject.Find("Meteor(Clone)"); i++) host.Do("wait 0.02");
            Assert.Contains("Sound: EventLauncher", host.screen);
            var meteor = GameObject.Find("Meteor(Clone)");
            Raptor.position += new Vector3(20, 0, 0); // out of its way: it hits the ground
            GameObject blast = null;
            var run = new StringBuilder();
            // Runs for at most 8 s, until both the meteor and its explosion are destroyed. Unity's
            // object truth test is false once an object is destroyed. blast is captured the first
            // time it is found.
            for (int i = 0; i < 400 && (meteor || blast); i++) { run.Append(host.Do("wait 0.02")); blast = blast ?? GameObject.Find("Explosion(Clone)"); }
            string all = run.ToString();
            Assert.Matches("Meteor\\(Clone\\) at .* scale \\(0.8, 0.8, 0.8\\)", all);
            // The explosion steps its sheet through these frame offsets.
            foreach (var frame in new[] { "0.500", "0.750", "0.250" }) Assert.Contains("explosionSheet offset 0.000," + frame, all);
            Assert.False(meteor || blast);
        }
    }

    [Fact]
    public void J25_MeshCrumples_LiquidScrolls_ScreenSwaps_MaterialIsPicked_ModelIdlesWhenSeen()
    {
        using (var host = new HostSession())
        {
            string first = Open(host, "Hub");
            // On the first frame the monitor shows its blank screen.
            Assert.Contains("Monitor at (3.0, 2.0, -35.0) materials monitorFrame blank", first);
            string jelly = Line(host.Do("wait 0.5"), "Object Jelly");
            // The jelly's line differs half a second later, so its mesh keeps changing.
            Assert.NotEqual(jelly, Line(host.Do("wait 0.5"), "Object Jelly"));
            Assert.Matches("Boulder .* materials (sandstone|granite|basalt)\\r?\\n", host.screen);
            // After the first 0.1 s the monitor picks a feed or static frame from 0 to 3.
            string feed = Regex.Match(host.Do("wait 0.1"), "monitorFrame (\\w+)").Groups[1].Value;
            Assert.Matches("^(feed|static)[0-3]$", feed);
            // Removing carriage returns lets the trailing newline match on any platform.
            Assert.Contains("monitorFrame " + feed + "\n", host.Do("wait 4.8").Replace("\r", ""));
        }
        using (var host = MultiplayerTests.Hosting())
        {
            Assert.Contains("RaptorStatue at (3.0, 0.0, -40.0) materials material animation none", host.screen);
            Raptor.position = new Vector3(0, 0, -45);
            // The statue starts its idle only once the raptor comes near it.
            Assert.Contains("RaptorStatue at (3.0, 0.0, -40.0) materials material animation Idle", host.Do("wait 0.1"));
            Raptor.position = new Vector3(0, 0, -350);
            string water = Line(host.Do("wait 4.1"), "Object Water0");
            // The backreference makes the two offsets equal, both negative, each with three
            // decimals.
            Assert.Matches("materials water offset -(0\\.\\d{3}),\\1$", water);
            Assert.NotEqual(water, Line(host.Do("wait 0.5"), "Object Water0"));
        }
    }

    [Fact]
    public void J26_FpsCounter_GuiScaling_FacingAndFollowing_SoundTrigger_ScatteredParts_SwitchedOn()
    {
        using (var host = new HostSession())
        {
            // The lamp is absent on the scene's first frame and switched on by the next tick.
            Assert.DoesNotContain("Lamp", Open(host, "Hub"));
            string hub = host.Do("wait 0.1");
            Assert.Contains("Object Lamp at (9.0, 3.0, -35.0)", hub);
            // One expected inset per GuiFix mode. Mode 2 is checked by font size instead, so its
            // entry stays empty.
            string[] insets = { "8.00, y:16.00, width:64.00, height:48.00", "8.00, y:16.00, width:64.00, height:48.00", "", "16.00, y:32.00, width:32.00, height:24.00", "16.00, y:32.00, width:32.00, height:24.00", "16.00, y:32.00, width:32.00, height:24.00", "8.00, y:16.00, width:64.00, height:48.00", "16.00, y:32.00, width:64.00, height:48.00" };
            for (int mode = 0; mode < 8; mode++) Assert.Contains(mode == 2 ? "fontSize 32" : "inset (x:" + insets[mode] + ")", Line(hub, "Object GuiFix" + mode));
            var parts = Regex.Matches(hub, "(Reed|LilyPad)\\(Clone\\) at \\((-?[\\d.]+), 0.6, (-?[\\d.]+)\\)");
            Assert.Equal(4, parts.Count);
            // All four scattered reeds and lily pads land with z between -70 and -50.
            Assert.All(parts, m => Assert.InRange(float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), -70f, -50f));
        }
        using (var host = MultiplayerTests.Hosting())
        {
            Assert.DoesNotContain("GUIText FPS", host.screen);
            // /fps shows a counter that is absent until the command is sent.
            Assert.Contains("GUIText FPS \"FPS: 50\"", Chat(host, "/fps"));
            var sign = new Vector3(-3, 2, -60);
            var cam = GameObject.Find("Main Camera").transform;
            Assert.Contains("CameraHolder at " + Raptor.position, host.screen);
            // The signpost turns toward the camera, and the camera holder sits on the raptor.
            Assert.Contains("Signpost at " + sign + " facing " + (cam.position - sign).normalized, host.screen);
            Raptor.position = new Vector3(0, 0, -100);
            // Backing out of the position sets off the roar within 0.7 s, but not in the first
            // tick.
            Assert.DoesNotContain("Sound: roar", host.Do("wait 0.1", "axis Vertical -1"));
            Assert.Contains("Sound: roar", host.Do("wait 0.6"));
            host.Do("axis Vertical 0", "wait 0.1");
            Assert.Contains("CameraHolder at " + Raptor.position, host.screen);
            // After moving, the camera holder and the signpost still track the raptor and the
            // camera.
            Assert.Contains("Signpost at " + sign + " facing " + (cam.position - sign).normalized, host.screen);
        }
    }

    [Fact]
    public void SoundTriggerRestsThirtySeconds_MeteorOnTheRaptorVanishesAfterOnePass()
    {
        using (var host = MultiplayerTests.Hosting())
        {
            var zone = new Vector3(0, 0, -105);
            Raptor.position = zone;
            // The first entry into the zone roars at once.
            Assert.Contains("Sound: roar", host.Do("wait 0.1"));
            Raptor.position = zone + Vector3.back * 5;
            host.Do("wait 0.1");
            Raptor.position = zone;
            // Leaving and returning within the next 29 s stays silent.
            Assert.DoesNotContain("Sound: roar", host.Do("wait 29"));
            Raptor.position = zone + Vector3.back * 5;
            host.Do("wait 1.5");
            Raptor.position = zone;
            // After about 30.8 s in all, a fresh entry roars again.
            Assert.Contains("Sound: roar", host.Do("wait 0.1"));

            // gameObjects[0] is the prefab that the meteor checks look for. It is placed 20 units
            // above the zone, pointing down onto the raptor.
            var meteor = Object.Instantiate(GameObject.Find("Options").GetComponent<OptionsNetwork>().gameObjects[0], zone + Vector3.up * 20, Quaternion.LookRotation(Vector3.down));
            var run = new StringBuilder();
            // Polls at most 4 s, stopping as soon as the meteor is destroyed.
            for (int i = 0; i < 200 && meteor; i++) run.Append(host.Do("wait 0.02"));
            Assert.Matches("Meteor\\(Clone\\) at .* scale \\(-0.6, -0.6, -0.6\\)", run.ToString());
            // Hitting the raptor, the meteor shows only the negative scale and none of the
            // positive shrink steps.
            Assert.DoesNotMatch("scale \\((0.8|0.6|0.4)", run.ToString());
        }
    }
}
