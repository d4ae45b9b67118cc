using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>Loads a scene as a portal or the lobby would; returns its first screen.</summary>
    static string Open(HostSession host, string scene)
    {
        Application.LoadLevel(scene);
        return host.Do("wait 0.02");
    }

    static string Line(string screen, string start) { return screen.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(start)) ?? ""; }

    [Fact]
    public void J24_MeteorExplodesAndShrinks_BulletGoesAtItsTrigger_TimersRemoveTheirObjects()
    {
        using (var host = new HostSession())
        {
            Assert.Contains("Meteor(Clone) at (30.0, 15.5, -40.0) facing (-0.6, -0.5, -0.6) collider off", Open(host, "Multiplayer"));
            var run = new StringBuilder();
            for (int i = 0; i < 350; i++) run.Append(host.Do("wait 0.02"));
            string all = run.ToString();
            Assert.Contains("collider on", all);
            Assert.Matches("Meteor\\(Clone\\) at .* scale \\(0.8, 0.8, 0.8\\)", all);
            foreach (var frame in new[] { "0.500", "0.750", "0.250" }) Assert.Contains("explosionSheet offset 0.000," + frame, all);
            Assert.DoesNotContain("Meteor(Clone)", host.screen);
            Assert.DoesNotContain("Explosion(Clone)", host.screen);

            Open(host, "Moon");
            Assert.Contains("bullet(Clone) at (-2.", host.Do("wait 0.4"));
            Assert.DoesNotContain("bullet(Clone)", host.Do("wait 0.6"));

            Open(host, "Hub");
            string screen = host.Do("wait 2.1");
            Assert.DoesNotContain("Crate", screen);
            Assert.Contains("Object Smoke", screen);
            screen = host.Do("wait 1");
            Assert.DoesNotContain("Smoke", screen);
            Assert.Contains("Object Ember at (-9.0, 0.2, -35.0)", screen);
        }
    }

    [Fact]
    public void J25_MeshCrumples_LiquidScrolls_ScreenSwaps_MaterialIsPicked_ModelIdlesWhenSeen()
    {
        using (var host = new HostSession())
        {
            string first = Open(host, "Hub");
            Assert.Contains("Monitor at (3.0, 2.0, -35.0) materials monitorFrame blank", first);
            string jelly = Line(host.Do("wait 0.5"), "Object Jelly");
            Assert.NotEqual(jelly, Line(host.Do("wait 0.5"), "Object Jelly"));
            Assert.Matches("Boulder .* materials (sandstone|granite|basalt)\\r?\\n", host.screen);
            string feed = Regex.Match(host.Do("wait 0.1"), "monitorFrame (\\w+)").Groups[1].Value;
            Assert.Matches("^(feed|static)[0-3]$", feed);
            Assert.Contains("monitorFrame " + feed + "\n", host.Do("wait 4.8").Replace("\r", ""));

            Open(host, "Multiplayer");
            string screen = host.Do("wait 1");
            Assert.Contains("Lake at (-20.0, 0.0, -80.0) materials waterTop offset -0.010,0.010 waterDeep offset 0.010,-0.010 waterfallA offset 0.000,-0.080 waterfallB offset 0.000,-0.080", screen);
            Assert.Contains("RaptorStatue at (3.0, 0.0, -40.0) materials material animation none", screen);
            Assert.Contains("RaptorStatue at (3.0, 0.0, -40.0) materials material animation Idle", host.Do("wait 1.5"));
        }
    }

    [Fact]
    public void J26_FpsCounter_GuiScaling_FacingAndFollowing_SoundTrigger_ScatteredParts_SwitchedOn()
    {
        using (var host = new HostSession())
        {
            Assert.DoesNotContain("Lamp", Open(host, "Hub"));
            string hub = host.Do("wait 0.1");
            Assert.Contains("Object Lamp at (9.0, 3.0, -35.0)", hub);
            string[] insets = { "8.00, y:16.00, width:64.00, height:48.00", "8.00, y:16.00, width:64.00, height:48.00", "", "16.00, y:32.00, width:32.00, height:24.00", "16.00, y:32.00, width:32.00, height:24.00", "16.00, y:32.00, width:32.00, height:24.00", "8.00, y:16.00, width:64.00, height:48.00", "16.00, y:32.00, width:64.00, height:48.00" };
            for (int mode = 0; mode < 8; mode++) Assert.Contains(mode == 2 ? "fontSize 32" : "inset (x:" + insets[mode] + ")", Line(hub, "Object GuiFix" + mode));
            var parts = Regex.Matches(hub, "(Reed|LilyPad)\\(Clone\\) at \\((-?[\\d.]+), 0.6, (-?[\\d.]+)\\)");
            Assert.Equal(4, parts.Count);
            Assert.All(parts, m => Assert.InRange(float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), -70f, -50f));

            Open(host, "Multiplayer");
            string screen = host.Do("wait 1");
            Assert.Contains("GUIText FPS \"FPS: 50\"", screen);
            Assert.Contains("CameraRig at (0.0, 1.0, -115.0)", screen);
            Assert.Contains("Raptor \"enter name\" at (0.0, 1.0, -115.0)", screen);
            Assert.Contains("Signpost at (-3.0, 2.0, -60.0) facing (0.0, 0.1, -1.0)", screen);
            Assert.DoesNotContain("Sound: roar", screen);
            screen = host.Do("wait 2.2");
            Assert.Contains("Sound: roar", screen);
            Assert.Contains("Signpost at (-3.0, 2.0, -60.0) facing (0.1, 0.1, -1.0)", screen);
        }
    }

    [Fact]
    public void SoundTriggerRestsThirtySeconds_MeteorOnTheRaptorVanishesAfterOnePass()
    {
        using (var host = new HostSession())
        {
            Open(host, "Multiplayer");
            Assert.Contains("Sound: roar", host.Do("wait 3.2"));
            var mine = GameObject.Find("Player(Clone)Mine");
            mine.transform.position = new Vector3(0, 1, -110);
            Assert.DoesNotContain("Sound: roar", host.Do("wait 2"));
            host.Do("wait 27.5");
            mine.transform.position = new Vector3(0, 1, -110);
            Assert.Contains("Sound: roar", host.Do("wait 2"));

            mine.rigidbody.velocity = Vector3.zero;
            var meteor = Engine.All.First(g => g.name == "Meteor");
            Object.Instantiate(meteor, mine.transform.position + Vector3.up * 20, Quaternion.LookRotation(Vector3.down));
            var run = new StringBuilder();
            for (int i = 0; i < 200; i++) run.Append(host.Do("wait 0.02"));
            Assert.Matches("Meteor\\(Clone\\) at .* scale \\(-0.6, -0.6, -0.6\\)", run.ToString());
            Assert.DoesNotMatch("scale \\((0.8|0.6|0.4)", run.ToString());
        }
    }
}
