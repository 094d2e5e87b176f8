/*
 * Den tests start past the tutorial in the constructor, which xUnit runs for each test on a new
 * instance; each test then walks into Den2, "Big Rocks", marks it with Pee and checks ownership,
 * minimap markers, XP and sleep.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DenTests : GameTest
{
    const string Hud = "Canvas/InGameHud/";
    const string Stats = Hud + "StatusHud/DenStats/Stats";

    public DenTests()
    {
        PlayAfterTutorial(false);
    }

    void WalkIntoDen()
    {
        Do("send Canvas/Quest/Quit Click", "axis Horizontal 1", "wait 1.29", "axis Horizontal 0", "axis Vertical 1", "wait 3", "axis Vertical 0");
    }

    static string Marker(string den)
    {
        // Minimap markers are told apart by sprite name: den for an unowned den and den-owned for
        // an owned one.
        return Get<Image>(Hud + "StatusHud/MiniMap/Markers/" + den).sprite.name;
    }

    [Fact]
    public void MarkingADenOwnsItAndTheSavedDenStaysOwnedAfterARestart()
    {
        WalkIntoDen();
        Assert.Equal("Big Rocks\nOwned? : NO", Get<Text>(Stats).text);
        Assert.Null(Find(Hud + "Controlls/Sleep"));
        Do("send " + Hud + "Controlls/Pee Click", "wait 3.5");
        Assert.Equal("Big Rocks\nOwned? : YES", Get<Text>(Stats).text);
        // From 0 XP, marking gives exactly Constants.XpMarkArea.
        Assert.Equal(Constants.XpMarkArea, UserPrefs.CurrentLevelXP);
        Assert.Equal("den-owned", Marker("DenArea2"));

        Restart();
        // Ownership is saved: after the restart Den2's marker stays owned, Den3's does not, and
        // Pee gives way to Sleep.
        Assert.Equal("den-owned", Marker("DenArea2"));
        Assert.Equal("den", Marker("DenArea3"));
        WalkIntoDen();
        Assert.Equal("Big Rocks\nOwned? : YES", Get<Text>(Stats).text);
        Assert.Null(Find(Hud + "Controlls/Pee"));
        Assert.NotNull(Find(Hud + "Controlls/Sleep"));
        NoErrors();
    }

    [Fact]
    public void SleepingInAnOwnedDenGivesXpAndPassesTheTimeOfDay()
    {
        DayNightSystem day = Object.FindObjectOfType<DayNightSystem>();
        WalkIntoDen();
        Do("send " + Hud + "Controlls/Pee Click", "wait 3.5", "send " + Hud + "Controlls/Sleep Click", "wait 9.5");
        // Sleeping adds XpSleep on top of the marking XP, and the controls return at full alpha.
        Assert.Equal(Constants.XpMarkArea + Constants.XpSleep, UserPrefs.CurrentLevelXP);
        Assert.Equal(1f, Get<CanvasGroup>(Hud + "Controlls").alpha);
        Assert.Null(Find(Hud + "Controlls/Sleep"));
        // The next time of day is drawn at random and may be morning again: sleep through more mornings.
        for (int i = 0; i < 8 && day._skyType == DayNightSystem.SkyType.Morning; i++)
        {
            // Each extra pass restarts and sleeps in the den again, at most eight times, before
            // the sky must not be morning.
            Restart();
            day = Object.FindObjectOfType<DayNightSystem>();
            WalkIntoDen();
            Do("send " + Hud + "Controlls/Sleep Click", "wait 9.5");
        }
        Assert.NotEqual(DayNightSystem.SkyType.Morning, day._skyType);
        NoErrors();
    }
}
