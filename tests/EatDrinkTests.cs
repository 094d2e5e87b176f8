/*
 * Eating and drinking tests: PlaySavedGame plays once, saves the tutorial as finished with a given
 * level and restarts, so the run starts from a saved game; timed input then walks to the water or
 * kills the rabbit, and the HUD fill images and the XP in UserPrefs are checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EatDrinkTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls/";
    const string EatBar = Controls + "Eat/Bar/FillAmount";
    const string DrinkBar = Controls + "Drink/FillAmount";

    // A saved game: hunger and thirst start at two thirds on every run after the first.
    void PlaySavedGame(int level = 0)
    {
        // The first Play only creates the save; the values written after it take effect on
        // Restart.
        Play();
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.CurrentLevel = level;
        UserPrefs.Save();
        Restart();
        Do("send Canvas/Quest/Quit Click");
    }

    static float Fill(string stat)
    {
        return Get<Image>("Canvas/InGameHud/TopStats/" + stat).fillAmount;
    }

    GameObject KillTheRabbit()
    {
        // Two attacks 1.1 seconds apart are expected to kill the rabbit, whose object is returned
        // so that tests can watch its tag change and its removal.
        Do("axis Horizontal -1", "wait 1.29", "axis Horizontal 0", "axis Vertical 1", "wait 2.7", "axis Vertical 0",
            "send " + Controls + "Attack Click", "wait 1.1", "send " + Controls + "Attack Click", "wait 0.1");
        return Find("AllAnimals/Rabbit");
    }

    [Theory]
    [InlineData(0f, 2f)]
    [InlineData(45f, 25f)]
    public void DrinkingAtTheWaterFillsItsBarThenQuenchesThirstForXp(float thirstyFor, float xp)
    {
        PlaySavedGame();
        Do("wait " + thirstyFor, "axis Vertical 1", "wait 3.5", "axis Vertical 0");
        // Thirst starts near two thirds and drops during the wait, hence the wide range.
        Assert.InRange(Fill("Thirst"), 0.3f, 0.67f);
        Do("press Drink", "wait 0.3");
        Assert.InRange(Get<Image>(DrinkBar).fillAmount, 0.2f, 0.8f);
        Assert.Equal(0f, UserPrefs.CurrentLevelXP);
        Do("wait 0.6");
        // The drink bar fills while drinking and is reset to 0 when drinking ends, and only then
        // is the XP given.
        Assert.Equal(0f, Get<Image>(DrinkBar).fillAmount);
        Assert.Equal(xp, UserPrefs.CurrentLevelXP);
        Assert.InRange(Fill("Thirst"), 0.9f, 1f);
        NoErrors();
    }

    [Fact]
    public void EatingACarcassFillsItsBarThenHungerAndXpAndThreeMealsFinishIt()
    {
        PlaySavedGame(1);
        GameObject rabbit = KillTheRabbit();
        float xp = UserPrefs.CurrentLevelXP;
        // Hunger is just below two thirds after the hunt.
        Assert.InRange(Fill("Hunger"), 0.6f, 0.67f);
        Assert.NotNull(Find(Controls + "Store"));
        Do("press Eat", "wait 0.5");
        Assert.InRange(Get<Image>(EatBar).fillAmount, 0.2f, 0.8f);
        Do("wait 1");
        Assert.Equal(0f, Get<Image>(EatBar).fillAmount);
        // The hunger fill is compared to two decimal places.
        Assert.Equal(1f, Fill("Hunger"), 2);
        Assert.Equal(xp + 25f, UserPrefs.CurrentLevelXP);
        Assert.Equal(Tags.Dead, rabbit.tag);

        Do("press Eat", "wait 1.5", "press Eat", "wait 1.5");
        // Three meals give 25 XP each, 75 in all; after that the carcass offers no Eat and is gone
        // 2 seconds later.
        Assert.Equal(xp + 75f, UserPrefs.CurrentLevelXP);
        Assert.Null(Find(Controls + "Eat"));
        Do("wait 2");
        // rabbit == null uses Unity's overloaded equality, which is true for a destroyed object,
        // while Assert.Null would still see the C# reference.
        Assert.True(rabbit == null);
        NoErrors();
    }

    [Fact]
    public void StoringACarcassPutsItsMeatInTheFirstJar()
    {
        PlaySavedGame();
        GameObject rabbit = KillTheRabbit();
        Do("send " + Controls + "Store Click");
        Assert.True(rabbit == null);
        Assert.Null(Find(Controls + "Store"));
        Assert.Null(Find(Controls + "Eat"));
        // One rabbit puts 0.2 in the first jar and one unit into StoredFood.
        Assert.Equal(0.2f, Get<Image>("Canvas/FoodStorage/Jar1/Fill").fillAmount);
        Do("wait 5.1");
        // The storage panel closes by itself within about 5 seconds.
        Assert.Null(Find("Canvas/FoodStorage"));
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        UserPrefs.Load();
        Assert.Equal(1, UserPrefs.StoredFood);
        Assert.Equal(1, UserPrefs.FoodContainers[0].CurrentJarCapasity);
        NoErrors();
    }

    [Fact]
    public void DrinkingAwayFromWaterDoesNothing()
    {
        PlaySavedGame();
        Do("press Drink", "wait 1");
        // Away from water, pressing Drink brings up no Drink bar, gives no XP and leaves thirst
        // unchanged.
        Assert.Null(Find(Controls + "Drink"));
        Assert.Equal(0f, UserPrefs.CurrentLevelXP);
        Assert.InRange(Fill("Thirst"), 0.6f, 0.67f);
        NoErrors();
    }
}
