/*
 * Drives the game through HostSession with typed commands (waits, keys, axes, clicks) and checks
 * three things: the screen text, the static game state in staticV and the saved prefs. Most tests
 * start through Play, which saves GAMEPROGRESS and any other prefs given, leaves the title and
 * loads the wanted level directly if the title led elsewhere. The helpers move the Player object
 * onto triggers, read the Blood toggle from the screen, answer the parental sum and step through
 * settings rows. Each session is disposed at the end of its test, and the next HostSession
 * restores staticV's fields and uses a new prefs file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>Title, then the level (through LoadLevel if the title does not lead there).</summary>
    static HostSession Play(string level, float progress, bool kids = false, Dictionary<string, object> prefs = null)
    {
        // The caller's dictionary is used as given and gains a GAMEPROGRESS entry, so one
        // dictionary passed to two calls carries the earlier progress over.
        prefs = prefs ?? new Dictionary<string, object>();
        // progress is a float, so HostSession saves it with SetFloat, and tests read it back with
        // GetFloat.
        prefs["GAMEPROGRESS"] = progress;
        var host = new HostSession(prefs, kids);
        // The sequence used to leave the title: 6.5 s there, one mouse input, then 3 s in the
        // scene it leads to.
        host.Do("wait 6.5", "mouse", "wait 3");
        // The level is loaded directly only when the title led elsewhere; the 0.1 s wait lets the
        // load take effect before callers look up its objects.
        if (Application.loadedLevelName != level) { Application.LoadLevel(level); host.Do("wait 0.1"); }
        return host;
    }
    /// <summary>Every screen of the commands, for what was logged along the way.</summary>
    static string All(HostSession host, params string[] lines) { return string.Concat(lines.Select(l => host.Do(l))); }
    /// <summary>
    /// Looked up anew on each use, so it follows the Player object of whichever scene is loaded.
    /// </summary>
    static Transform Raptor { get { return GameObject.Find("Player").transform; } }
    /// <summary>
    /// Sets y to 0 and keeps nothing of the old position; tests use it to drop the raptor onto
    /// triggers such as the exit at (0, 23).
    /// </summary>
    static void Put(float x, float z) { Raptor.position = new Vector3(x, 0, z); }
    /// <summary>
    /// Finds the Blood label and, on the next line, whether its toggle shows [accept] or [deny],
    /// and returns that word.
    /// </summary>
    static string Blood(string screen) { return Regex.Match(screen, @"Label ""Blood"".*\n.*\[(accept|deny)\]").Groups[1].Value; }
    /// <summary>Answers the lock's sum rightly or wrongly.</summary>
    static string Answer(HostSession host, bool right)
    {
        // Takes the first sum of the form a + b = c on the current screen.
        var m = Regex.Match(host.screen, @"(\d+) \+ (\d+) = (\d+)");
        bool isTrue = int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value) == int.Parse(m.Groups[3].Value);
        // Clicks true when the sum's truth equals the wanted answer: for 3 + 4 = 8, which is
        // false, right = true clicks false and right = false clicks true.
        return host.Do(isTrue == right ? "click true" : "click false", "wait 0.1");
    }
    static void Row(HostSession host, int row)
    {
        // Presses N row times, then Space, 0.3 s apart; J5 calls it with 1 six times and expects
        // six settings on, and J6 reaches the Blood lock with 3.
        for (int i = 0; i < row; i++) host.Do("key N", "wait 0.3");
        host.Do("key Space", "wait 0.3");
    }

    [Fact]
    public void J2_RaptorWalksJumpsAttacksEatsPicksUpDnaTakesDamageAndStarves()
    {
        using (var host = Play("Desert", 3, prefs: new Dictionary<string, object> { { "HUNGER", 50f }, { "HEALTH", 40f } }))
        {
            // About 0.4 s of forward input must leave the raptor between 2.6 and 5.4 units along
            // z.
            host.Do("axis Vertical 1", "wait 0.4", "axis Vertical 0", "wait 0.3");
            Assert.InRange(Raptor.position.z, 2.6f, 5.4f);
            float hunger = staticV.hungerAmount, health = staticV.healthAmount;
            // One E press eats: hunger rises by 22 and health by 17, each compared to one decimal
            // place.
            Assert.Contains("Sound: Eat", host.Do("key E"));
            Assert.Equal(hunger + 22, staticV.hungerAmount, 1);
            Assert.Equal(health + 17, staticV.healthAmount, 1);
            Assert.Contains("Sound: Jump", host.Do("wait 1.6", "key Space"));
            Assert.True(host.Do("wait 0.2").Contains("Raptor") && Raptor.position.y > 0.5f);
            Assert.Contains("GUITexture AttackButton alpha 0.90", host.Do("wait 2", "key Q"));
            Assert.Contains("Sound: Bite", host.screen);
            host.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.3");
            // Walking on picks up one piece of DNA, shown both as a pop-up label and in the
            // counter box.
            Assert.Contains("Label \"DNA + 1\"", host.screen);
            Assert.Contains("Box \"x 1\"", host.screen);
            health = staticV.healthAmount;
            // Moving left runs into an 8-point hurt; All is used so that the sound line is found
            // even if only an intermediate screen shows it.
            Assert.Contains("Sound: Hurt", All(host, "axis Horizontal -1", "wait 0.5", "axis Horizontal 0"));
            Assert.Equal(health - 8, staticV.healthAmount, 0);
            // Twelve frames per second held for 5 s steps the graphics down one level.
            Assert.Contains("Graphics switched: Ultra -> High", host.Do("fps 12", "wait 5"));
            staticV.hungerAmount = 0.1f;
            Assert.Contains("Label \"Fainted\"", host.Do("wait 6"));
        }
    }

    [Fact]
    public void J4_TutorialHelpFaintAndRespawn()
    {
        // No GAMEPROGRESS is saved, so the title leads to the tutorial, as the Tutorial: Moving
        // check shows; a faint takes its loss from the saved 60 DNA.
        using (var host = new HostSession(new Dictionary<string, object> { { "SCOREDNA", 60 } }))
        {
            host.Do("wait 6.5", "mouse", "wait 3");
            Assert.Contains("Tutorial: Moving", host.screen);
            Assert.DoesNotContain("Tutorial: Moving", host.Do("click arrowR", "wait 0.2"));
            Assert.Contains("Tutorial: Moving", host.Do("click help", "wait 0.2"));
            host.Do("click arrowR", "wait 0.2");
            staticV.healthAmount = 0;
            // Health is set to zero; the advert line is searched for across both 3.5 s screens.
            Assert.Contains("Advert: an interstitial would show", All(host, "wait 3.5", "wait 3.5"));
            Assert.Contains("Label \"Fainted\"", host.screen);
            Assert.Matches("DNA Lost: [0-9]\"", host.screen);
            // The DNA left plus the single-digit loss shown must add up to the 60 saved at the
            // start.
            Assert.Equal(60, staticV.dna + int.Parse(Regex.Match(host.screen, "DNA Lost: ([0-9])").Groups[1].Value));
            Assert.Contains("Level loaded: Tutorial", All(host, "click \"Respawn ?\"", "wait 0.1"));
            // Respawning saves hunger 74 and health 50 as floats and also sets the running hunger
            // to 74.
            Assert.Equal(74f, PlayerPrefs.GetFloat("HUNGER"));
            Assert.Equal(50f, PlayerPrefs.GetFloat("HEALTH"));
            Assert.Equal(74f, staticV.hungerAmount, 0);
        }
    }

    [Fact]
    public void J5_SettingsAreSavedAndReadBackAtStart()
    {
        Dictionary<string, object> saved;
        // Two sessions: the first turns settings on, the second starts from a copy of the first
        // session's prefs.
        using (var host = Play("Hub", 3))
        {
            host.Do("click arrowR", "wait 0.2", "click settings", "wait 0.3");
            Assert.Equal(0.2f, Time.timeScale);
            for (int row = 0; row < 6; row++) Row(host, 1);
            // The six prefs must hold boxed ints, so they were saved with SetInt.
            Assert.Equal(new object[] { 1, 1, 1, 1, 1, 1 }, new[] { "FEATHERS", "SHADOWS", "BLOOD", "RAGDOLL", "INVERTX", "INVERTY" }.Select(k => PlayerPrefs.All.First(p => p.Key == k).Value));
            Assert.Equal(LightShadows.Hard, GameObject.Find("Directional Light").light.shadows);
            Assert.Contains("Level loaded: Hub", All(host, "click home", "wait 0.1"));
            Assert.Equal(1f, Time.timeScale);
            // Each value keeps its type, so the next HostSession writes ints and floats back with
            // SetInt and SetFloat.
            saved = PlayerPrefs.All.ToDictionary(p => p.Key, p => p.Value);
        }
        using (var host = new HostSession(saved))
        {
            // These are zeroed after Program.Start, so the 1s seen after one 0.1 s wait can only
            // come from the prefs being read again.
            staticV.feathers = staticV.shadows = staticV.blood = staticV.ragdoll = staticV.invertx = staticV.inverty = 0;
            host.Do("wait 0.1");
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { staticV.feathers, staticV.shadows, staticV.blood, staticV.ragdoll, staticV.invertx, staticV.inverty });
        }
    }

    [Fact]
    public void J6_KidsLockGuardsBloodAndLinks()
    {
        using (var host = Play("Hub", 3, kids: true))
        {
            host.Do("click arrowR", "wait 0.2", "click settings", "wait 0.3");
            Row(host, 3);
            Assert.Contains("Parental Control", host.screen);
            // A wrong answer leaves blood at deny; Space after the 2 s message brings a new sum to
            // answer.
            Assert.Contains("Wrong!", Answer(host, false));
            host.Do("wait 2");
            Assert.Equal("deny", Blood(host.screen));
            host.Do("key Space", "wait 0.3");
            Assert.Contains("Correct!  -  Blood effects unlocked.", Answer(host, true));
            host.Do("wait 2", "key Space", "wait 0.3");
            Assert.Equal("accept", Blood(host.screen));
            // In kids mode the website click opens no link but asks a sum; a right answer saves
            // KIDSLINKS as 1, and later clicks open the link.
            host.Do("click website", "wait 0.1");
            Assert.DoesNotContain("OpenURL", host.screen);
            Assert.Contains("Correct!  -  Safe links unlocked unlocked.", Answer(host, true));
            Assert.Equal(1, PlayerPrefs.GetInt("KIDSLINKS"));
            Assert.Contains("OpenURL:", All(host, "wait 3.5", "click settings", "wait 0.3", "click website"));
        }
    }

    [Fact]
    public void J7_HubShowsAllowedPortalsAndDesertPortalSavesAndLoads()
    {
        using (var host = Play("Hub", 3, prefs: new Dictionary<string, object> { { "SCOREDNA", 4 }, { "HUNGER", 80f } }))
        {
            Assert.True(GameObject.Find("Portal Forest") && GameObject.Find("Portal DNAShop"));
            Assert.False(GameObject.Find("Portal GrassyPlains") || GameObject.Find("Portal Lava") || GameObject.Find("Portal Hub2"));
            // DNA is changed in memory after the start; entering the Desert portal must save the
            // new 7.
            staticV.dna = 7;
            Assert.Contains("Level loaded: Desert", All(host, "click arrowR", "axis Vertical 1", "wait 2"));
            Assert.Equal(7, PlayerPrefs.GetInt("SCOREDNA"));
        }
        // A fresh session with no saved progress: the exit at (0, 23) leads to the Hub and saves
        // GAMEPROGRESS 1.
        using (var host = new HostSession())
        {
            host.Do("wait 6.5", "mouse", "wait 3");
            Put(0, 23);
            Assert.Contains("Level loaded: Hub", All(host, "wait 0.5"));
            Assert.Equal(1f, PlayerPrefs.GetFloat("GAMEPROGRESS"));
            Application.LoadLevel("Hub2");
            host.Do("wait 0.1");
            Put(0, 23);
            // The trailing newline makes sure the Hub itself loads from Hub2, not Hub2 again.
            Assert.Contains("Level loaded: Hub\n", All(host, "wait 0.5"));
        }
    }

    /// <summary>
    /// Hunger is set once the level has settled and measured 1 s later: at 80 the third bar shows
    /// 0.40 and health grows 0.35 per tick, at 50 it shows 0.10 and grows 0.1, and at 20 it shows
    /// 0.10 and falls 0.02. Four ticks are expected per second, so hunger 80 turns health 50 into
    /// 51.4.
    /// </summary>
    [Theory]
    [InlineData(80f, "0.40", 0.35f)]
    [InlineData(50f, "0.10", 0.1f)]
    [InlineData(20f, "0.10", -0.02f)]
    public void HungerBandsSetTheBarAndHealthUpkeep(float hunger, string third, float perTick)
    {
        using (var host = Play("Desert", 3, prefs: new Dictionary<string, object> { { "HEALTH", 50f } }))
        {
            host.Do("wait 0.5");
            staticV.hungerAmount = hunger;
            float health = staticV.healthAmount;
            host.Do("wait 1");
            Assert.Contains("GUITexture Hunger3 alpha " + third, host.screen);
            // The second bar dims only below 33 hunger, so of these cases only 20 shows 0.10.
            Assert.Contains("GUITexture Hunger2 alpha " + (hunger < 33 ? "0.10" : "0.40"), host.screen);
            Assert.Equal(health + 4 * perTick, staticV.healthAmount, 2);
        }
    }

    [Theory]
    [InlineData("DamageSmall", 8f)]
    [InlineData("DamageMedium", 12f)]
    [InlineData("DamageHeavy", 17f)]
    public void DamageTriggersHurtByName(string name, float damage)
    {
        using (var host = Play("Lava", 3, prefs: new Dictionary<string, object> { { "HEALTH", 90f }, { "HUNGER", 50f } }))
        {
            var at = GameObject.Find(name).transform.position;
            float health = staticV.healthAmount;
            Put(at.x, at.z);
            host.Do("wait 0.1");
            Assert.Equal(health - damage, staticV.healthAmount, 0);
        }
    }

    [Fact]
    public void LavaFaintsAndRespawnGoesToTheHub()
    {
        using (var host = Play("Lava", 3, prefs: new Dictionary<string, object> { { "HEALTH", 90f } }))
        {
            Put(-4, 20);
            host.Do("wait 7");
            Assert.Contains("Label \"Fainted\"", host.screen);
            Assert.Contains("Level loaded: Hub", All(host, "click \"Respawn ?\"", "wait 0.1"));
        }
    }

    /// <summary>
    /// The exit at (0, 23) raises progress only from certain points: Desert at 1 needs 5 DNA (4
    /// keeps it at 1), Forest at 3 needs 10, GrassyPlains and Lava step up by one, and Storm at 9
    /// stays at 9.
    /// </summary>
    [Theory]
    [InlineData("Desert", 1f, 4, 1f)]
    [InlineData("Desert", 1f, 5, 2f)]
    [InlineData("Forest", 3f, 9, 3f)]
    [InlineData("Forest", 3f, 10, 4f)]
    [InlineData("GrassyPlains", 6f, 0, 7f)]
    [InlineData("Lava", 7f, 0, 8f)]
    [InlineData("Lava", 8f, 0, 9f)]
    [InlineData("Storm", 9f, 0, 9f)]
    public void PortalStepsProgressOnceAndSaves(string level, float progress, int dna, float after)
    {
        using (var host = Play(level, progress))
        {
            staticV.dna = dna;
            Put(0, 23);
            Assert.Contains("Level loaded: Hub", All(host, "wait 0.5"));
            Assert.Equal(after, staticV.gameProgress);
            Assert.Equal(after, PlayerPrefs.GetFloat("GAMEPROGRESS"));
        }
    }

    [Fact]
    public void Hub2PortalsOpenWithProgress()
    {
        using (var host = Play("Hub2", 14))
            Assert.True(GameObject.Find("Portal Trex") && GameObject.Find("Portal NestingGrounds") && !GameObject.Find("Portal Spino"));
    }

    [Fact]
    public void RaptorGetsUpKeepingItsYaw()
    {
        using (var host = Play("Desert", 3))
        {
            // With ragdoll on, R makes the raptor fall; 6.5 s later it must face yaw 90 again, to
            // the whole degree.
            staticV.ragdoll = 1;
            Raptor.rotation = Quaternion.Euler(0, 90, 0);
            Assert.Contains("Sound: Fall", host.Do("key R"));
            host.Do("wait 6.5");
            Assert.Equal(90f, Raptor.eulerAngles.y, 0);
        }
    }

    [Fact]
    public void KidsLinksOnceUnlockedOpenWithoutTheLock()
    {
        // KIDSLINKS is already saved as 1, so twitter opens its link at once and no Parental
        // Control sum follows.
        using (var host = Play("Hub", 3, kids: true, prefs: new Dictionary<string, object> { { "KIDSLINKS", 1 } }))
        {
            host.Do("click arrowR", "wait 0.2", "click settings", "wait 0.3", "click twitter");
            Assert.Contains("OpenURL:", host.screen);
            Assert.DoesNotContain("Parental Control", host.Do("wait 0.3"));
        }
    }
}
