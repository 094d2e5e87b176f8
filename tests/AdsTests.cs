/*
 * Play-through tests of the ad and leaderboard hooks, checked through lines the game writes to Log
 * and through UserPrefs: interstitials follow a toggle that flips on each pop-up, the rewarded
 * video finds no ad, only one AdsManager survives trips back to the main menu, and the leaderboard
 * receives the experience.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Counts the log lines that begin with the given prefix, so each repeated ad attempt adds one.
    /// </summary>
    int Count(string start)
    {
        return Log.Count(l => l.StartsWith(start));
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void InterstitialIsRequestedAndShownOnEveryOtherPopUpButNeverFills(bool ignoreAds, int ads)
    {
        UserPrefs.isIgnoreAds = ignoreAds;
        UserPrefs.PowerAttack = 0;
        PlayAfterTutorial();
        for (int i = 0; i < 4; i++)
        {
            Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/Exit Click",
                "send Canvas/InGameHud/Controlls/PowerAttack/lock Click", "wait 1", "send Buy(Clone)/Cancel Click", "wait 5");
            // Worked: with ads on, the expected counts after pop-ups i = 0, 1, 2, 3 are 0, 1, 1,
            // 2, because (i + 1) / 2 is integer division; with isIgnoreAds set, ads is 0 and the
            // count stays 0.
            Assert.Equal(ads * ((i + 1) / 2), Count("----------- Show MoPub Ad State: "));
            // ShowAdToggle flips on each pop-up, so it is true after the first and third.
            Assert.Equal(i % 2 == 0, UserPrefs.ShowAdToggle);
        }
        Assert.Equal(ads * 2, Count("----------- Show MoPub Ad State: FAILED"));
        // Two requests are expected in both cases, so isIgnoreAds stops the ad from being shown
        // but not from being requested.
        Assert.Equal(2, Count("Requset for ad is start"));
        Assert.Equal(ads == 1, Log.Contains("Localcount : 1"));
        // Time.timeScale must be back at 1, so no pop-up leaves the game paused.
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void OnlyOneAdsManagerRemainsAfterGoingBackToTheMainMenu()
    {
        for (int i = 0; i < 2; i++)
        {
            Play();
            Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/Home Click", "send Quit(Clone)/Yes Click", "wait 4");
        }
        // After two trips home, exactly one object in the scene may carry an AdsManager.
        Assert.Single(Engine.SceneObjects(), go => go.GetComponent<AdsManager>() != null);
        NoErrors();
    }

    [Fact]
    public void RewardedVideoFindsNoAdAndGivesNoReward()
    {
        PlayAfterTutorial();
        for (int i = 0; i < 6; i++)
        {
            Do("send AllAnimals/WolfMaleBoss Attack");
        }
        Do("wait 7", "send \"Revive(Clone)/Watch Video\" Click", "wait 2");
        Assert.Contains("Unable to show ad. The ad placement zone rewardedVideo is not ready.", Log);
        Assert.NotNull(Find("Revive(Clone)"));
        Assert.Equal(Tags.deadPlayer, Find("Ridge").tag);
        Assert.DoesNotContain("Got Alive", Log);
        NoErrors();
    }

    [Fact]
    public void LeaderboardSignsInAndReportsTheExperience()
    {
        UserPrefs.CurrentLevelXP = 37.8f;
        UserPrefs.Save();
        Do("send Canvas/MainMenu/Leaderboard Click");
        // 37.8 XP must be reported as 37, so the value is truncated rather than rounded.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: Player 37", Log);
        NoErrors();
    }
}
