/*
 * Checks the title scene: it rewrites out-of-range saved values (a health of 500 becomes 33, the
 * name becomes cheater and a temporary ban is set), shows its menu after the 6.5 s intro, and a
 * click then leads to Tutorial without progress or to Hub with progress 3, while a click during
 * the intro leaves the Menu scene in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleCorrectsSavedValuesAndLoadsTutorialWithoutProgress()
    {
        using (var host = new HostSession(new Dictionary<string, object> { { "HEALTH", 500f }, { "RaptorsName", "Rex" } }))
        {
            host.Do("wait 0.1");
            Assert.Equal(33f, staticV.healthAmount);
            Assert.Equal("cheater", staticV.name);
            Assert.Equal(1, staticV.tempBan);
            string screen = host.Do("wait 6.5");
            Assert.Contains("Label \"Start\"", screen);
            Assert.Contains("More awesome games !", screen);
            screen = host.Do("mouse", "wait 3");
            Assert.Contains("Scene: Tutorial", screen);
        }
    }

    [Fact]
    public void TitleLoadsHubWithProgress()
    {
        using (var host = new HostSession(new Dictionary<string, object> { { "GAMEPROGRESS", 3f } }))
        {
            host.Do("wait 6.5", "mouse", "wait 3");
            Assert.Contains("Scene: Hub", host.screen);
        }
    }

    [Fact]
    public void ClickBeforeTheIntroEndsIsIgnored()
    {
        using (var host = new HostSession())
        {
            // The click at 2 s falls inside the intro and is ignored, so the scene is still Menu.
            host.Do("wait 2", "mouse", "wait 3");
            Assert.Contains("Scene: Menu", host.screen);
        }
    }
}
