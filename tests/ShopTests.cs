/*
 * Tests of the DNA shop and the Hub furniture, driven through HostSession commands and checked
 * against staticV, PlayerPrefs and the scene's objects. Shop starts a session with the given saved
 * values and switches to the shop scene. Click presses a button with a pause long enough for each
 * press to count. The chair test runs two sessions, the second started from a copy of the first's
 * PlayerPrefs, so that it checks what survives a restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>The title loads the saved values; then the Hub's DNAShop portal loads the shop.</summary>
    static HostSession Shop(Dictionary<string, object> prefs)
    {
        var host = new HostSession(prefs);
        host.Do("wait 0.1");
        Application.LoadLevel("DNAShop");
        host.Do("wait 0.1");
        return host;
    }

    /// <summary>The shop takes one press each 0.1 s.</summary>
    static void Click(HostSession host, string button, int times = 1)
    {
        // The 0.12 s wait is longer than the shop's 0.1 s gap between presses, so repeated presses
        // such as nine arrowR presses all register.
        for (int i = 0; i < times; i++) host.Do("click " + button, "wait 0.12");
    }

    /// <summary>
    /// Compares positions within 0.05 units instead of exactly; the message shows both vectors when
    /// it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, expected + " vs " + actual); }

    static void EnterHubFromTitle(HostSession host)
    {
        host.Do("wait 6.5", "mouse");
        while (Application.loadedLevelName != "Hub") Commands.Frames(1);
        host.Do("wait 0.1");
    }

    [Fact]
    public void J10_BoughtFruitAndHatShowInTheHub()
    {
        using (var host = Shop(new Dictionary<string, object> { { "SCOREDNA", 120 }, { "GAMEPROGRESS", 2f }, { "PET", 2 } }))
        {
            Assert.Contains("Collect DNA to purchase items", host.screen);
            // With 120 DNA, buying the first item costs 5, leaving 115; the keys "1" and "1A" both
            // become 1 and SCOREDNA is saved as 115.
            Click(host, "black");
            Click(host, "buy");
            Click(host, "accept");
            Assert.Equal(115, staticV.dna);
            Assert.Equal(new[] { 1, 1, 115 }, new[] { "1", "1A", "SCOREDNA" }.Select(k => PlayerPrefs.GetInt(k)));
            // Nine steps right from item 1 reach item 10, the head gear; buying it takes 115 down
            // to 105.
            Click(host, "arrowR", 9);
            Assert.Contains("Perfect head gear", host.screen);
            Click(host, "buy");
            Click(host, "accept");
            Assert.Equal(1, staticV.head);
            // Each press of empty toggles the worn hat, so head goes to 0 here and back on with
            // the next press before leaving.
            Click(host, "empty");
            Assert.Equal(0, staticV.head);
            Click(host, "empty");
            string hub = host.Do("click hub") + host.Do("wait 1");
            Assert.Equal(new[] { 105, 1, 1 }, new[] { "SCOREDNA", "10", "HEAD" }.Select(k => PlayerPrefs.GetInt(k)));
            // The first purchase moved the progress from 2 to 3.
            Assert.Equal(3f, PlayerPrefs.GetFloat("GAMEPROGRESS"));
            Assert.Contains("Shows Fruit on Furniture at (-3.0, 0.5, -3.0)", hub);
            Assert.Equal("Player", GameObject.Find("Hat1").transform.parent.name);
            Near(GameObject.Find("Player").transform.position, GameObject.Find("Pet2").transform.position);
        }
    }

    [Fact]
    public void J11_PushedChairKeepsItsSpotAndComesBackWhenItFalls()
    {
        Dictionary<string, object> saved;
        using (var host = new HostSession(new Dictionary<string, object> { { "GAMEPROGRESS", 3f }, { "2", 1 }, { "2A", 1 } }))
        {
            EnterHubFromTitle(host);
            var chair = GameObject.Find("Chair").transform;
            // Puts the chair at x = -7, z = -6, turned 30 degrees; after 5 s the saved CHAIRX,
            // CHAIRZ and CHAIRYR round to those values.
            chair.position = new Vector3(-7, 0.5f, -6);
            chair.eulerAngles = new Vector3(0, 30, 0);
            host.Do("wait 5");
            Assert.Equal(new[] { -7f, -6f, 30f }, new[] { "CHAIRX", "CHAIRZ", "CHAIRYR" }.Select(k => Mathf.Round(PlayerPrefs.GetFloat(k))));
            saved = PlayerPrefs.All.ToDictionary(kv => kv.Key, kv => kv.Value);
        }
        using (var host = new HostSession(saved))
        {
            EnterHubFromTitle(host);
            var chair = GameObject.Find("Chair").transform;
            Near(new Vector3(-7, 0.5f, -6), chair.position);
            Assert.Equal(30f, chair.eulerAngles.y, 3);
            // Dropping the chair to y = -25 puts it back at (-5.5, 0.5, -3) with no turn, and
            // those values are saved again within 5 s.
            chair.position = new Vector3(-7, -25, -6);
            host.Do("wait 5");
            Near(new Vector3(-5.5f, 0.5f, -3), chair.position);
            host.Do("wait 5");
            Assert.Equal(new[] { -5.5f, -3f, 0f }, new[] { "CHAIRX", "CHAIRZ", "CHAIRYR" }.Select(k => PlayerPrefs.GetFloat(k)));
        }
    }

    [Fact]
    public void CostDecidesTheBuyButtonAndTheFirstPurchaseAtFourMovesProgress()
    {
        using (var host = Shop(new Dictionary<string, object> { { "SCOREDNA", 5 }, { "GAMEPROGRESS", 4f } }))
        {
            // The first item costs 5 and the player has exactly 5, so buying is allowed and leaves
            // 0 DNA; at progress 4 the purchase moves it to 5.
            Assert.Contains("Costs:\n5 DNA", host.screen);
            Click(host, "buy");
            Click(host, "accept");
            Assert.Equal(0, staticV.dna);
            Assert.Equal(5f, staticV.gameProgress);
            Click(host, "arrowR");
            Assert.Contains("Costs:\n40 DNA", host.screen);
            // The next item costs 40 with 0 DNA left, so neither buy nor accept is offered.
            Assert.DoesNotContain("[buy]", host.screen);
            Assert.DoesNotContain("[accept]", host.screen);
        }
    }

    [Fact]
    public void BrowsingWrapsAtBothEndsAndDropsAPendingPurchase()
    {
        using (var host = Shop(new Dictionary<string, object> { { "SCOREDNA", 500 }, { "GAMEPROGRESS", 5f } }))
        {
            Click(host, "buy");
            Assert.Contains("[accept]", host.screen);
            // Going left from item 1 wraps to 36, and moving away cancels the buy that was waiting
            // for accept; going right from 36 wraps back to 1.
            Click(host, "arrowL");
            Assert.Contains("\"36 / 36\"", host.screen);
            Assert.DoesNotContain("[accept]", host.screen);
            Click(host, "arrowR");
            Assert.Contains("\"1 / 36\"", host.screen);
            Assert.Contains("[buy]", host.screen);
        }
    }

    [Fact]
    public void OwnedFurnitureSwitchedOffStaysOutOfTheHubAndKeepsProgress()
    {
        var prefs = new Dictionary<string, object> { { "SCOREDNA", 50 }, { "GAMEPROGRESS", 2f }, { "1", 1 }, { "1A", 1 }, { "2", 1 }, { "2A", 1 }, { "CHAIRX", -7f }, { "CHAIRZ", -6f } };
        using (var host = Shop(prefs))
        {
            // Item 1 is already owned, so no buy button shows; empty switches it off, and the same
            // is done for item 2, the chair, which also clears its saved position.
            Click(host, "black");
            Assert.DoesNotContain("[buy]", host.screen);
            Click(host, "empty");
            Click(host, "arrowR");
            Click(host, "empty");
            Assert.Equal(new[] { 0f, 0f }, new[] { staticV.chairOBJPX, staticV.chairOBJPZ });
            host.Do("click hub");
            host.Do("wait 0.5");
            // Switching items off leaves the progress at 2 and the DNA at 50.
            Assert.Equal(2f, staticV.gameProgress);
            Assert.Equal(new[] { 0, 0, 50 }, new[] { "1A", "2A", "SCOREDNA" }.Select(k => PlayerPrefs.GetInt(k)));
            Assert.Equal(0f, PlayerPrefs.GetFloat("CHAIRX"));
            Assert.DoesNotContain("Shows Fruit", host.screen);
            Assert.DoesNotContain("Shows Chair", host.screen);
        }
    }

    [Fact]
    public void OnlyOneHatSkinAndPetIsWornAndEachSwitchesOff()
    {
        var prefs = new Dictionary<string, object> { { "GAMEPROGRESS", 5f }, { "HEAD", 1 }, { "10", 1 }, { "11", 1 }, { "19", 1 }, { "28", 1 } };
        using (var host = Shop(prefs))
        {
            // Ten steps right from item 1 reach item 11; with hat 1 worn it shows deny, and empty
            // makes hat 2 the worn one.
            Click(host, "arrowR", 10);
            Assert.Contains("[deny]", host.screen);
            Click(host, "empty");
            Assert.Equal(2, staticV.head);
            Click(host, "arrowL");
            Assert.Contains("[deny]", host.screen);
            // Two presses switch hat 10 on and then off, leaving no hat worn.
            Click(host, "empty");
            Click(host, "empty");
            Assert.Equal(0, staticV.head);
            // Nine more steps reach item 19, a skin; joystick button 0 acts on the item like empty
            // and button 2 sets feathers.
            Click(host, "arrowR", 9);
            Assert.Equal("Skin1", GameObject.Find("RaptorMesh").renderer.material.name);
            host.Do("key JoystickButton0", "wait 0.12");
            Assert.Equal(1, staticV.skin);
            host.Do("key JoystickButton2", "wait 0.12");
            Assert.Equal(1, staticV.feathers);
            Assert.False(GameObject.FindWithTag("Feathers"));
            Assert.Contains("\"19 / 36\"", host.screen);
            host.Do("key JoystickButton0", "wait 0.12");
            Assert.Equal(0, staticV.skin);
            // Nine steps from 19 reach item 28, a pet, which button 0 switches on and then off.
            Click(host, "arrowR", 9);
            host.Do("key JoystickButton0", "wait 0.12");
            Assert.Equal(1, staticV.pet);
            host.Do("key JoystickButton0", "wait 0.12");
            Assert.Equal(0, staticV.pet);
            host.Do("click hub", "wait 0.5");
            Assert.Equal(1, PlayerPrefs.GetInt("FEATHERS"));
        }
    }
}
