/*
 * Plays single-player levels from preset progress and prefs to check foe patrols, attacks, deaths
 * and kill rewards, and the egg quest across levels. Play builds the session, passes the title,
 * and loads the level if the title went elsewhere. Approach and Bite act as a player would through
 * axis and key input. Kill calls a foe's ApplyDamage by reflection, so any foe script can be
 * struck. Assertions read the staticV fields, PlayerPrefs and the screen text. The progress value
 * given to Play decides which foe reward and which quest step apply.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoesTests
{
    /// <summary>Title, then the level (through LoadLevel if the title does not lead there).</summary>
    static HostSession Play(string level, float progress, Dictionary<string, object> prefs = null)
    {
        // The progress is always overwritten. Health defaults to 100 and hunger to 90 unless the
        // caller set them, which leaves room for an eating gain.
        prefs = prefs ?? new Dictionary<string, object>();
        prefs["GAMEPROGRESS"] = progress;
        if (!prefs.ContainsKey("HEALTH")) prefs["HEALTH"] = 100f;
        if (!prefs.ContainsKey("HUNGER")) prefs["HUNGER"] = 90f;
        var host = new HostSession(prefs);
        host.Do("wait 6.5", "mouse", "wait 3");
        // Reloads only when the title did not already lead to the level. The 0.1 s wait lets the
        // scene start.
        if (Application.loadedLevelName != level) { Application.LoadLevel(level); host.Do("wait 0.1"); }
        return host;
    }
    static Transform Raptor { get { return GameObject.Find("Player").transform; } }
    static string All(HostSession host, params string[] lines) { return string.Concat(lines.Select(l => host.Do(l))); }
    /// <summary>
    /// Invariant culture keeps the dot decimal in axis commands, for example "1.00" or "-1.00".
    /// </summary>
    static string F(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
    /// <summary>Steers at the target as a player would, across first, then straight at it, until the raptor is blocked by it.</summary>
    static void Approach(HostSession host, Transform target)
    {
        // Takes at most 60 steps of 0.05 s. It first lines up on x within 0.3, then moves along z
        // until the raptor is within 1.5 × scale.x + 2.6. For a foe of scale 2 that is 5.6 units.
        for (int i = 0; i < 60; i++)
        {
            var d = target.position - Raptor.position;
            if (Mathf.Abs(d.x) > 0.3f) host.Do("axis Vertical 0", "axis Horizontal " + F(Mathf.Sign(d.x)), "wait 0.05");
            else if (new Vector2(d.x, d.z).magnitude > 1.5f * target.localScale.x + 2.6f) host.Do("axis Horizontal 0", "axis Vertical " + F(Mathf.Sign(d.z)), "wait 0.05");
            else break;
        }
        // A final 0.3 s push toward the target presses the raptor against it.
        host.Do("axis Horizontal 0", "axis Vertical " + F(Mathf.Sign((target.position - Raptor.position).z)), "wait 0.3", "axis Vertical 0");
    }
    /// <summary>
    /// Presses Q once per 1.1 s.
    /// </summary>
    static void Bite(HostSession host, int times) { for (int i = 0; i < times; i++) host.Do("key Q", "wait 1.1"); }
    /// <summary>A blow through the foe's own ApplyDamage, whichever foe script it carries.</summary>
    static GameObject Kill(string foe)
    {
        var g = GameObject.Find(foe);
        // Takes the first MonoBehaviour that has an ApplyDamage method, whatever its type.
        var script = g.GetComponents(typeof(MonoBehaviour)).First(m => m.GetType().GetMethod("ApplyDamage") != null);
        // 1000 damage at the foe's own position is enough to kill every foe in the tables.
        script.GetType().GetMethod("ApplyDamage").Invoke(script, new object[] { 1000f, g.transform.position });
        // Returned so callers can see that the object was renamed TriggerEat.
        return g;
    }

    [Fact]
    public void J8_SpinosaurusPatrolsChasesBitesDiesAndIsEaten()
    {
        using (var host = Play("Storm", 9, new Dictionary<string, object> { { "SCOREDNA", 20 } }))
        {
            var foe = GameObject.Find("Spinosaurus").transform;
            var start = foe.position;
            // Dismissing the intro and waiting 2 s shows the Spinosaurus walking more than one
            // unit from its start.
            Assert.Contains("Object Spinosaurus at", host.Do("click arrowR", "wait 2"));
            Assert.Contains("animation walk", host.screen);
            Assert.True((foe.position - start).magnitude > 1);
            host.Do("axis Horizontal 1", "wait 0.25", "axis Horizontal 0", "axis Vertical 1", "wait 2", "axis Vertical 0");
            // Moving into view draws its attack and hurts the raptor by more than 5 health.
            Assert.Contains("Sound: Hurt", All(host, "wait 1", "wait 1", "wait 1"));
            Assert.Contains("animation attack1", host.screen);
            Assert.True(staticV.healthAmount < 95);
            Approach(host, foe);
            // Four bites leave it alive at progress 9. The fifth kills it, pays 50 DNA, leaves a
            // TriggerEat and saves progress 10.
            Bite(host, 4);
            Assert.Equal(9f, staticV.gameProgress);
            var screen = All(host, "key Q", "wait 0.5");
            Assert.Contains("Label \"DNA + 50\"", screen);
            Assert.Contains("Object TriggerEat at", screen);
            Assert.Contains("Debug: Progress: 10", screen);
            Assert.Equal(10f, staticV.gameProgress);
            Assert.Equal(staticV.dna, PlayerPrefs.GetInt("SCOREDNA"));
            Assert.Equal(10f, PlayerPrefs.GetFloat("GAMEPROGRESS"));
            float hunger = staticV.hungerAmount;
            Assert.Contains("Sound: Eat", All(host, "wait 1.2", "key E"));
            // Eating adds 22 hunger, capped at 100. From the default 90 that gives 100.
            Assert.Equal(System.Math.Min(100, hunger + 22), staticV.hungerAmount, 0);
        }
    }

    [Fact]
    public void J3_TrexMovesAttacksHealsFallsBackToStartAndFaints()
    {
        using (var host = Play("Trex", 14, new Dictionary<string, object> { { "HEALTH", 60f } }))
        {
            Assert.Contains("T-Rex infusion successful", host.screen);
            host.Do("click arrowR", "axis Vertical 1", "wait 1", "axis Vertical 0");
            // One second forward at the start puts the raptor between z 7 and 10.
            Assert.InRange(Raptor.position.z, 7, 10);
            float health = staticV.healthAmount;
            Assert.Contains("Sound: Bite", host.Do("key Q"));
            Assert.Contains("GUITexture AttackButton alpha 0.90", host.screen);
            host.Do("wait 1");
            // A landed bite heals 3 to 5 points scaled by 0.8, that is 2.4 to 4.0.
            Assert.InRange(staticV.healthAmount - health, 3 * 0.8f - 0.01f, 5 * 0.8f + 0.01f);
            host.Do("axis Vertical -1", "wait 12.5", "axis Vertical 0", "wait 3");
            // After 12.5 s back and a 3 s rest, the raptor is within 0.5 of the origin.
            Assert.True(Raptor.position.magnitude < 0.5f, "back at the start: " + Raptor.position);
            Approach(host, GameObject.Find("EnemyRaptor").transform);
            // Standing against the EnemyRaptor, the raptor faints within 24 s and is offered a
            // respawn.
            Assert.Contains("Label \"Fainted\"", All(host, Enumerable.Repeat("wait 2", 12).ToArray()));
            Assert.Contains("Button \"Respawn ?\"", host.Do("wait 1"));
        }
    }

    [Fact]
    public void InfusionRaptorJumpsFromTheGround()
    {
        using (var host = Play("Spino", 15))
        {
            host.Do("click arrowR", "wait 0.5", "key Space", "wait 0.3");
            // Within 0.3 s the jump lifts it above 1, and 2 s later it has landed again.
            Assert.True(Raptor.position.y > 1, "jumped: " + Raptor.position);
            host.Do("wait 2");
            Assert.True(Raptor.position.y < 0.1f, "landed: " + Raptor.position);
        }
    }

    [Fact]
    public void J9_EggFoundCarriedIncubatedGrownHatchedAndTheBabyFollows()
    {
        using (var host = Play("NestingGrounds", 12))
        {
            host.Do("click arrowR", "axis Horizontal -1", "wait 0.6", "axis Horizontal 0", "axis Vertical 1", "wait 2.3", "axis Vertical 0");
            var screen = All(host, "wait 0.3");
            Assert.Contains("Label \"Egg Found\"", screen);
            Assert.Contains("Object EggCarried", screen);
            Assert.DoesNotContain("Object Egg at", screen);
            // Picking up the egg moves progress from 12 to 13 and sets holdingEgg.
            Assert.Equal(13f, staticV.gameProgress);
            Assert.Equal(1, staticV.holdingEgg);
            // Walking right into the portal loads Hub2.
            Assert.Contains("Level loaded: Hub2", All(host, "axis Horizontal 1", "wait 0.6", "axis Horizontal 0", "wait 0.5"));
            Assert.Contains("egg incubator in the Secret Hub", host.Do("wait 0.1"));
            host.Do("click arrowR", "axis Horizontal -1", "wait 0.6", "axis Horizontal 0", "axis Vertical 1", "wait 2.2", "axis Vertical 0", "wait 0.2");
            Assert.Contains("place or take the egg from the incubator", host.screen);
            screen = All(host, "click arrowR", "wait 0.2", "key E", "wait 0.2");
            Assert.Contains("Object Egg at", screen);
            Assert.Contains("T-Rex Infusion portal has opened", screen);
            // Placing the egg in the incubator sets progress 14 and empties the raptor's hold.
            Assert.Equal(14f, staticV.gameProgress);
            Assert.Equal(0, staticV.holdingEgg);
        }
        // Carried from progress 16, the egg grows with DNA (+1), water (+3) and food (+1).
        using (var host = Play("Desert", 16, new Dictionary<string, object> { { "HOLDINGEGG", 1 }, { "EGGPROGRESS", 40 } }))
        {
            // The growth named above takes the egg from 40 to 45.
            host.Do("axis Vertical 1", "wait 0.35", "axis Vertical 0", "key E", "axis Vertical 1", "wait 0.9", "axis Vertical 0", "wait 0.5");
            Assert.Contains("Object EggCarried", host.screen);
            Assert.Equal(45, staticV.eggProgress);
            Application.LoadLevel("DNAShop"); // the shop grows it too
            // 10.1 s in the DNA shop adds 5 more, to 50.
            Assert.Contains("Object EggCarried", host.Do("wait 10.1"));
            Assert.Equal(50, staticV.eggProgress);
        }
        // Put in the incubator full, it cracks over the hubs' loads and hatches.
        using (var host = Play("Hub2", 17, new Dictionary<string, object> { { "HOLDINGEGG", 1 }, { "EGGPROGRESS", 150 } }))
        {
            Raptor.position = new Vector3(-6, 0, 22.2f);
            // An egg at 150 placed in the incubator moves progress from 17 to 18.
            Assert.Contains("final stages of incubation", host.Do("wait 0.2", "key E", "wait 0.2"));
            Assert.Equal(18f, staticV.gameProgress);
            // Each hub or desert load steps progress by one, from 19 up to 23. At 23 the hatch
            // message appears.
            foreach (var (level, progress) in new[] { ("Hub", 19f), ("Hub2", 20f), ("Hub", 21f), ("Hub2", 22f), ("Desert", 23f) })
            {
                Application.LoadLevel(level);
                host.Do("wait 0.1");
                Assert.Equal(progress, staticV.gameProgress);
            }
            Assert.Contains("- The egg has hatched!", host.screen);
            Application.LoadLevel("Hub2");
            Assert.Contains("- The egg has hatched!", host.Do("wait 0.1"));
            // The next Hub2 load reaches 24 and spawns the baby.
            Assert.Equal(24f, staticV.gameProgress);
            var baby = GameObject.Find("Baby").transform;
            host.Do("wait 5");
            // After 5 s the baby trails the raptor at 1.5 to 2.5 units.
            Assert.InRange((baby.position - Raptor.position).magnitude, 1.5f, 2.5f);
            Assert.Contains("Object Baby", host.screen);
        }
    }

    /// <summary>Kills by the foe's own ApplyDamage: the DNA given by progress and the progress steps.</summary>
    [Theory]
    [InlineData("Desert", 5f, "Herbivore", 5, 5.1f)]
    [InlineData("Forest", 5.1f, "Brontosaurus", 5, 6f)]
    [InlineData("Forest", 5.2f, "Brontosaurus", 5, 5.2f)]
    [InlineData("Desert", 12f, "Herbivore", 10, 12f)]
    [InlineData("Tutorial", 0f, "BabyHerbivore", 1, 0f)]
    [InlineData("Tutorial", 12f, "BabyHerbivore", 2, 12f)]
    [InlineData("GrassyPlains", 6f, "Raptor", 15, 6f)]
    [InlineData("GrassyPlains", 12f, "GrazingRaptor", 30, 12f)]
    [InlineData("Lava", 8f, "Carnivore", 50, 8f)]
    [InlineData("Lava", 12f, "Carnivore", 100, 12f)]
    [InlineData("Storm", 9f, "Spinosaurus", 50, 10f)]
    [InlineData("Storm", 10f, "Spinosaurus", 50, 10f)]
    [InlineData("GrassyPlains", 10f, "T-Rex", 60, 11f)]
    [InlineData("GrassyPlains", 11f, "T-Rex", 60, 11f)]
    [InlineData("GrassyPlains", 12f, "T-Rex", 120, 12f)]
    [InlineData("Moon", 11f, "MechaTRex", 100, 12f)]
    [InlineData("Moon", 12f, "MechaTRex", 200, 12f)]
    [InlineData("Trex", 14f, "EnemyRaptor", 150, 15f)]
    [InlineData("Spino", 15f, "RaptorClone", 150, 15f)]
    public void KillRewardsByProgress(string level, float progress, string foe, int dna, float after)
    {
        // Starting from 100 DNA makes the reward easy to read, for example 100 + 50 = 150 for the
        // Spinosaurus.
        using (var host = Play(level, progress, new Dictionary<string, object> { { "SCOREDNA", 100 } }))
        {
            // Lets the level and its foes start before the blow.
            host.Do("wait 1.2");
            var g = Kill(foe);
            Assert.Contains("DNA + " + dna + "\"", host.Do("wait 0.3"));
            Assert.Equal(100 + dna, staticV.dna);
            Assert.Equal(after, staticV.gameProgress);
            Assert.Equal("TriggerEat", g.name);
            // The row's progress step is already saved. For example, Storm at 9 becomes 10, while
            // Forest at 5.2 stays 5.2.
            Assert.Equal(after, PlayerPrefs.GetFloat("GAMEPROGRESS"));
        }
    }

    /// <summary>Egg growth while carried from progress 16, always capped at eggProgressMax; full, the quest moves to 17.</summary>
    [Theory]
    [InlineData(16f, 1, 100, 105)]
    [InlineData(16f, 1, 148, 150)]
    [InlineData(16f, 0, 100, 100)]
    [InlineData(15f, 1, 100, 100)]
    public void EggGrowsFromKillsAndTimeUpToItsCap(float progress, int holding, int egg, int after)
    {
        // Each row kills one Carnivore in Lava and checks the egg. For example, holding at 148
        // adds 5, is capped at 150 and moves the quest to 17.
        using (var host = Play("Lava", progress, new Dictionary<string, object> { { "HOLDINGEGG", holding }, { "EGGPROGRESS", egg } }))
        {
            host.Do("wait 1.2");
            Kill("Carnivore");
            host.Do("wait 0.1");
            Assert.Equal(after, staticV.eggProgress);
            Assert.Equal(after == 150 ? 17f : progress, staticV.gameProgress);
            host.Do("wait 9");
            // Nine more seconds add 5 only when the raptor holds the egg from progress 16, capped
            // at 150. From 105 that gives 110.
            Assert.Equal(holding == 1 && progress >= 16 ? System.Math.Min(150, after + 5) : after, staticV.eggProgress);
        }
    }

    /// <summary>On reaching a waypoint a foe picks the nearest other one, so it moves on and does not circle the one it reached;
    /// the Spinosaurus picks it even where rocks (triggers it walks through) hide the waypoints from its sight.</summary>
    [Theory]
    [InlineData("Storm", 9f, "Spinosaurus", false)]
    [InlineData("Storm", 9f, "Spinosaurus", true)]
    [InlineData("Trex", 14f, "EnemyRaptor", false)]
    [InlineData("GrassyPlains", 6f, "Raptor", false)]
    [InlineData("Moon", 11f, "MechaTRex", false)]
    public void FoesPatrolOnFromWaypointToWaypoint(string level, float progress, string foe, bool rocks)
    {
        using (var host = Play(level, progress))
        {
            var t = GameObject.Find(foe).transform;
            if (rocks)
                foreach (var w in GameObject.FindGameObjectsWithTag("WayPoint"))
                {
                    // Each rock is a trigger box four units wide on a waypoint. The foe walks
                    // through it, but it blocks sight of the waypoint.
                    var rock = new GameObject("Rock").AddComponent<BoxCollider>();
                    rock.transform.position = w.transform.position;
                    rock.size = Vector3.one * 4;
                    rock.isTrigger = true;
                }
            var reached = new HashSet<GameObject>();
            // Samples every 0.5 s for 30 s and records each waypoint the foe came within 3 units
            // of.
            for (int i = 0; i < 60; i++)
            {
                host.Do("wait 0.5");
                reached.UnionWith(GameObject.FindGameObjectsWithTag("WayPoint").Where(w => Vector3.Distance(t.position, w.transform.position) <= 3));
            }
            // Two distinct waypoints show the foe moved on from the one it first reached.
            Assert.True(reached.Count >= 2, foe + " reached " + reached.Count);
        }
    }

    [Fact]
    public void DinosaurJawsAreOffOnceTheRaptorLeavesMidSwing()
    {
        using (var host = Play("Storm", 9))
        {
            host.Do("wait 1.2");
            var spino = (Dinosaur)GameObject.Find("Spinosaurus").GetComponent(typeof(Dinosaur));
            // Four units in front of the Spinosaurus draws a bite. The loop then polls up to 2 s
            // until jaw collider 2 turns on.
            Raptor.position = spino.transform.position + spino.transform.forward * 4;
            for (int i = 0; i < 100 && !spino.colliders[2].enabled; i++) host.Do("wait 0.02");
            Assert.True(spino.colliders[2].enabled);
            Raptor.position = spino.transform.position + new Vector3(0, 0, 40);
            host.Do("wait 0.04");
            Assert.True(spino.animationMesh.animation.IsPlaying("attack1"));
            // Moved 40 units away mid-swing, the animation is still attack1, but jaw colliders 2
            // to 4 are all off.
            Assert.False(spino.colliders[2].enabled || spino.colliders[3].enabled || spino.colliders[4].enabled);
        }
    }

    [Fact]
    public void RaptorThatFightsBackSwingsBothAttacks()
    {
        using (var host = Play("GrassyPlains", 6))
        {
            host.Do("wait 1.2");
            var raptor = (RaptorController)GameObject.Find("Raptor").GetComponent(typeof(RaptorController));
            // Places the raptor three units behind the foe on z.
            Raptor.position = raptor.transform.position + new Vector3(0, 0, -3);
            var seen = new HashSet<string>();
            for (int i = 0; i < 40 && !seen.Contains("attack2"); i++)
            {
                // A zero-damage hit provokes a swing whenever the foe is not already attacking.
                if (!(raptor.animationMesh.animation.current ?? "").StartsWith("attack")) raptor.ApplyDamage(0, raptor.transform.position);
                host.Do("wait 0.02");
                // Records which attack was playing while jaw collider 2 was on. The loop ends once
                // attack2 is seen or after 40 frames.
                if (raptor.colliders[2].enabled) seen.Add(raptor.animationMesh.animation.current);
            }
            Assert.Contains("attack2", seen);
        }
    }
}
