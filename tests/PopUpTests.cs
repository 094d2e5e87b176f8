/*
 * Tests of the pop-ups that pause the game. While one is open, Time.timeScale is 0 and the HUD
 * controls are hidden, and closing it restores both. Die runs six boss-wolf attacks and waits 7 s,
 * long enough for the Revive pop-up to appear. PopUpOpen looks for any object tagged PopUp.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopUpTests : GameTest
{
    const string Menu = "send Canvas/InGameHud/StatusHud/Menu Click";

    void Die()
    {
        for (int i = 0; i < 6; i++)
        {
            Do("send AllAnimals/WolfMaleBoss Attack");
        }
        Do("wait 7");
    }

    static bool PopUpOpen()
    {
        return GameObject.FindWithTag(Tags.PopUp) != null;
    }

    static float Hud()
    {
        return Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha;
    }

    [Fact]
    public void FreeResurrectionRevivesTheDeadPlayer()
    {
        PlayAfterTutorial();
        Die();
        Assert.Equal(Tags.deadPlayer, Find("Ridge").tag);
        Assert.NotNull(Find("Revive(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Hud());
        // The Free button revives in place: the Player tag is back, IsDeath is cleared, health is
        // full and the game resumes.
        Do("send Revive(Clone)/Free Click");
        Assert.Equal(Tags.Player, Find("Ridge").tag);
        Assert.False(Get<Controller>("Ridge").IsDeath);
        Assert.Equal(1f, Get<Image>("Canvas/InGameHud/TopStats/Health").fillAmount);
        Assert.False(PopUpOpen());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Hud());
        // A second death 60 s later must still be revivable for free.
        Do("wait 60");
        Die();
        Assert.Equal(Tags.deadPlayer, Find("Ridge").tag);
        Do("send Revive(Clone)/Free Click");
        Assert.False(Get<Controller>("Ridge").IsDeath);
        Assert.False(PopUpOpen());
        NoErrors();
    }

    [Theory]
    [InlineData("StartOver", 1)]
    [InlineData("Exit", 0)]
    public void DeadPlayerStartsOverOrLeavesForTheMainMenu(string button, int level)
    {
        PlayAfterTutorial();
        // A quest is started so the test can check that both buttons clear InProcess.
        Do("send Canvas/InGameHud/StatusHud/Quest Click", "send Canvas/Quest/Play Click");
        Assert.True(UserPrefs.InProcess);
        Die();
        // StartOver reloads game scene 1 with a player, while Exit returns to menu scene 0, which
        // has none. Both set ShowAdToggle.
        Do("send Revive(Clone)/" + button + " Click", "wait 4");
        Assert.Equal(level, Application.loadedLevel);
        Assert.False(PopUpOpen());
        Assert.Equal(level == 1, GameObject.FindWithTag(Tags.Player) != null);
        Assert.False(UserPrefs.InProcess);
        Assert.True(UserPrefs.ShowAdToggle);
        NoErrors();
    }

    [Theory]
    [InlineData("Quit(Clone)/No", Menu, "send Canvas/MainMenu/Home Click")]
    [InlineData("MessagePopUp(Clone)/OK", Menu, "send Canvas/MainMenu/StorageTab Click", "send Canvas/MainMenu/Storage/Open Click",
        "send Canvas/FoodStorage/Refill Click")]
    public void ClosingAPopUpResumesTheGame(string button, params string[] open)
    {
        // The first case opens the Quit pop-up from Home and answers No. The second has zero gems
        // and taps Refill in the food storage, which brings up a message pop-up.
        UserPrefs.Gems = 0;
        PlayAfterTutorial();
        Do(open);
        Assert.Equal(0f, Time.timeScale);
        Do("send " + button + " Click", "wait 1");
        Assert.False(PopUpOpen());
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Hud());
        Assert.Null(Find("Canvas/MainMenu"));
        NoErrors();
    }

    [Fact]
    public void HungryPlayerIsOfferedTheFoodStorage()
    {
        PlayAfterTutorial();
        // Dropping hunger to 5.02 brings up the hungry pop-up within a second. Yes opens the food
        // storage, with time running but the controls still hidden.
        Get<PlayerStatsSystem>("Ridge").CurrentHunger = 5.02f;
        Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Do("send PlayerIsHungry(Clone)/Yes Click");
        Assert.False(PopUpOpen());
        Assert.NotNull(Find("Canvas/FoodStorage"));
        Assert.Null(Find("Canvas/Quest"));
        Assert.Equal(0f, Hud());
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void TooFewGemsToBuyLeadsToTheStore()
    {
        UserPrefs.PowerAttack = 0;
        UserPrefs.Gems = 3;
        PlayAfterTutorial();
        Do("send Canvas/InGameHud/Controlls/PowerAttack/lock Click");
        // With 3 gems, buying the 5-gem power attack closes the Buy pop-up, spends nothing and
        // leads to OutOfGems. Its BuyGems button opens the store.
        Assert.Equal("Buy Power Attack for 5 Gems", Get<Text>("Buy(Clone)/Xp").text);
        Do("send Buy(Clone)/Buy Click");
        Assert.Null(Find("Buy(Clone)"));
        Assert.Equal(3, UserPrefs.Gems);
        Assert.Equal(0, UserPrefs.PowerAttack);
        Do("send OutOfGems(Clone)/BuyGems Click");
        Assert.False(PopUpOpen());
        Assert.NotNull(Find("Canvas/MainMenu/Store"));
        NoErrors();
    }

    [Fact]
    public void RatingTheGameIsSavedAndOpensItsStorePage()
    {
        PlayAfterTutorial();
        Do(Menu, "send Canvas/MainMenu/Home Click", "send Quit(Clone) OnButtonPress Yes", "send RateUs(Clone)/Review Click");
        Assert.False(PopUpOpen());
        Assert.Contains(Log, l => l.StartsWith("OpenURL market://"));
        UserPrefs.Load();
        Assert.True(UserPrefs.hasRated);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }
}
