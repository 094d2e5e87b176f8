/*
 * Tests of the map and info tabs of the in-game menu. Clicking a home or area blip closes the menu
 * and teleports the player and partner, and the blip positions follow world coordinates. OpenMenu
 * closes the quest pop-up first, so it suits tests where PlayAfterTutorial left that pop-up open.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    const string Blips = "Canvas/MainMenu/Map/LevelMap/Scroll/MapImage/";

    void OpenMenu(string tab)
    {
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/" + tab + "Tab Click");
    }

    static Vector3 Blip(string name)
    {
        return Find(Blips + name).transform.localPosition;
    }

    [Fact]
    public void TheMapPlacesBlipsAndTeleportsTheClanToADenOrAnArea()
    {
        PlayAfterTutorial(false);
        UserPrefs.ActiveClanMembers = 2;
        UserPrefs.PlayerRecord.Add("2", "Storm5|Storm|F|(5.0, 0.0, 5.0)|FFFFFF");
        UserPrefs.Save();
        Restart();
        OpenMenu("Map");
        // Blips sit at 512 plus 0.512 times the world x and z. The stag area at (120, 80) gives
        // (573.44, 552.96), and the player at the origin gives the map centre.
        Assert.Equal(new Vector3(573.44f, 552.96f, 0), Blip("StagBlip"));
        Assert.Equal(new Vector3(512, 512, 0), Blip("PlayerBlip"));
        Assert.Equal(0.5f, Get<ScrollRect>("Canvas/MainMenu/Map/LevelMap/Scroll").horizontalNormalizedPosition);
        Assert.Equal("home", Get<Image>(Blips + "HomeBlip1").sprite.name);

        Do("send " + Blips + "HomeBlip1 Click");
        Assert.Null(Find("Canvas/MainMenu"));
        // The partner lands 2 units along x from the player.
        Assert.Equal(new Vector3(15, 0, 0), Find("Ridge").transform.position);
        Assert.Equal(new Vector3(17, 0, 0), Find("Storm").transform.position);
        Assert.NotNull(Find("Ridge/TeleportEffect"));
        Assert.Equal(0f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        // After the teleport, the controls stay hidden until the effect ends, and time then runs
        // at normal speed again.
        Do("wait 1.1", "send Canvas/InGameHud/Controlls/Pee Click", "wait 3.5");
        Assert.Null(Find("Ridge/TeleportEffect"));
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        Assert.Equal(1f, Time.timeScale);

        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/MapTab Click");
        Assert.Equal("home-selected", Get<Image>(Blips + "HomeBlip1").sprite.name);
        Assert.Equal("home", Get<Image>(Blips + "HomeBlip2").sprite.name);
        // With Ridge at x 15, the player blip is at 512 + 15 × 0.512 = 519.68.
        Assert.Equal(519.68f, Blip("PlayerBlip").x, 2);
        Do("send " + Blips + "StagBlip Click", "wait 1.1");
        Assert.Equal(new Vector3(120, 0, 80), Find("Ridge").transform.position);
        Assert.Equal(new Vector3(122, 0, 80), Find("Storm").transform.position);
        NoErrors();
    }

    [Fact]
    public void AnUnknownPlaceLeavesThePlayerAndTheMapOpen()
    {
        PlayAfterTutorial(false);
        OpenMenu("Map");
        Do("send Canvas/MainMenu/Map/LevelMap OnClickButton Nowhere");
        Assert.Equal(Vector3.zero, Find("Ridge").transform.position);
        Assert.NotNull(Find("Canvas/MainMenu/Map/Close"));
        NoErrors();
    }

    [Fact]
    public void EachInfoTabShowsOnlyItsPage()
    {
        // General comes last again so that switching back to the first tab is checked. Every page
        // is checked each time and must be shown only for the selected tab.
        string[] tabs = { "General", "Controls", "Upgrades", "Bonding", "Breeding", "General" };
        PlayAfterTutorial(false);
        OpenMenu("Info");
        foreach (string tab in tabs)
        {
            Do("send Canvas/MainMenu/Info/" + tab + "Tab Click");
            foreach (string page in tabs)
            {
                Assert.Equal(page == tab, Find("Canvas/MainMenu/Info/" + page) != null);
                Assert.Equal(page + (page == tab ? "Tab-selected" : "Tab-up"), Get<Image>("Canvas/MainMenu/Info/" + page + "Tab").sprite.name);
            }
        }
        NoErrors();
    }
}
