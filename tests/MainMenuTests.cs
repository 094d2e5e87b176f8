/*
 * Tests of the main menu scene, which GameTest loads first. Play switches to scene 1 behind a
 * loading screen, the summary panel reflects saved progress, and each link button logs a distinct
 * https OpenURL line.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    const string Summary = "Canvas/MainMenu/Summary/";

    [Fact]
    public void PlayLoadsTheGameBehindALoadingTip()
    {
        // The tip Text is found in the menu scene before Play. Once the game has loaded, its text
        // must be one of Constants.Game_Tips.
        Text tip = Object.FindObjectOfType<GameManager>().LoadingScreen.transform.FindChild("Tip").GetComponent<Text>();
        Play();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains(tip.text, Constants.Game_Tips);
        Assert.NotNull(GameObject.FindWithTag(Tags.Player));
        NoErrors();
    }

    static float Fill(string name)
    {
        return Get<Image>(Summary + name).fillAmount;
    }

    static string Label(string name)
    {
        return Get<Text>(Summary + name).text;
    }

    [Fact]
    public void AfterAFirstRunTheMenuSummarisesTheSavedGame()
    {
        Assert.Equal(string.Empty, Label("Level"));
        Play();
        UserPrefs.CurrentLevel = 1;
        UserPrefs.CurrentLevelXP = 75;
        UserPrefs.vitality = 7;
        UserPrefs.Gems = 23;
        UserPrefs.ActiveClanMembers = 3;
        UserPrefs.Save();
        // Start reloads scene 0, so the summary reads the values just saved.
        Start();
        // At level 1, 75 XP fills the first star and half of the second, which is consistent with
        // thirds of 150.
        Assert.Equal(new[] { 1f, 0.5f, 0f }, new[] { Fill("Star1"), Fill("Star2"), Fill("Star3") });
        Assert.Equal(0.8f, Fill("Stamina"), 3);
        Assert.Equal("80%", Label("StaminaPercentage"));
        Assert.Equal("80%", Label("HungerPercentage"));
        Assert.Equal("100%", Label("EnergyPercentage"));
        Assert.Equal("Clan Size: 3X", Label("ClanSize"));
        Assert.Equal("LVL: 2", Label("Level"));
        Assert.Equal("23", Label("Gems"));
        NoErrors();
    }

    [Theory]
    [InlineData(20, 0.6f, 0f, 0f)]
    [InlineData(90, 1f, 1f, 0.7f)]
    public void TheStarsShareTheLevelsXpInThirds(int xp, float first, float second, float third)
    {
        UserPrefs.FirstTimeGameRun = true;
        UserPrefs.CurrentLevelXP = xp;
        UserPrefs.Save();
        Start();
        // At level 0, 20 XP gives 0.6 of the first star, and 90 XP gives 1, 1 and 0.7, which is
        // consistent with thirds of 100.
        Assert.Equal(first, Fill("Star1"), 3);
        Assert.Equal(second, Fill("Star2"), 3);
        Assert.Equal(third, Fill("Star3"), 3);
        NoErrors();
    }

    [Fact]
    public void EachLinkOpensItsOwnAddress()
    {
        Do("send Canvas/MainMenu/MoreGames Click", "send Canvas/MainMenu/facebook Click", "send Canvas/MainMenu/twitter Click");
        string[] opened = Log.Where(l => l.StartsWith("OpenURL https://")).ToArray();
        Assert.Equal(3, opened.Distinct().Count());
        Assert.Equal(0, Application.loadedLevel);
        NoErrors();
    }
}
