/*
 * Food storage tests: PlaySavedGame saves a second clan member with the given gems and stored
 * food, restarts, and opens the storage panel from the menu; the tests then refill and feed the
 * clan and check messages, jars, gems and stored food, reloading UserPrefs to see what was saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FoodStorageTests : GameTest
{
    const string Panel = "Canvas/FoodStorage/";

    // A saved game with a partner: every clan member starts the run at two thirds hunger. The panel's opening
    // animation fires SetStorageCapacity and SetHungerBar as events.
    void PlaySavedGame(int gems, int food)
    {
        Play();
        UserPrefs.IsTutorialFinished = true;
        // Record "2" adds a female partner so that feeding can be checked on two lions.
        UserPrefs.PlayerRecord["2"] = "Shadow3|Shadow|F|(5, 0, 5)|FFFFFF";
        UserPrefs.ActiveClanMembers = 2;
        UserPrefs.Gems = gems;
        UserPrefs.StoredFood = food;
        UserPrefs.Save();
        Restart();
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/StorageTab Click",
            "send Canvas/MainMenu/Storage/Open Click", "send Canvas/FoodStorage SetStorageCapacity", "send Canvas/FoodStorage SetHungerBar");
    }

    static float Hunger(string tag)
    {
        PlayerStatsSystem stats = GameObject.FindWithTag(tag).GetComponent<PlayerStatsSystem>();
        // Hunger as a fraction of its maximum, so a full belly is 1.
        return stats.CurrentHunger / stats.MaxHunger;
    }

    [Fact]
    public void RefillingForAGemThenFeedingTheClanFillsEveryBelly()
    {
        PlaySavedGame(10, 0);
        Assert.Null(Find("Canvas/MainMenu"));
        // The empty store shows 0/100 and the hunger bar starts near two thirds.
        Assert.Equal("0/100", Get<Text>(Panel + "StorageText").text);
        Assert.InRange(Get<Image>(Panel + "Hunger").fillAmount, 0.6f, 0.67f);
        Do("send " + Panel + "Refill Click");
        Assert.Equal("100/100", Get<Text>(Panel + "StorageText").text);
        // A refill costs one gem and sets StoredFood to 19, shown as 100/100.
        Assert.Equal(9, UserPrefs.Gems);
        Assert.Equal(19, UserPrefs.StoredFood);

        Do("send " + Panel + "Eat Click");
        // Feeding the two lions takes StoredFood from 19 to 17, with 17 bars lit and the text at
        // 89/100; both bellies end full and the partner's Eat animation flag is set.
        Assert.Equal("89/100", Get<Text>(Panel + "StorageText").text);
        Assert.Equal(17, System.Array.FindAll(Get<VolumeSetting>(Panel + "StorageBar").AllBars, bar => bar.alpha == 1f).Length);
        Assert.Equal(1f, Get<Image>(Panel + "Hunger").fillAmount);
        Assert.Equal(1f, Hunger(Tags.Player));
        Assert.Equal(1f, Hunger(Tags.PlayerPartner));
        Assert.True(GameObject.FindWithTag(Tags.PlayerPartner).GetComponent<Animator>().GetBool("Eat"));
        // Reloading confirms that the gem and food counts were saved, not only held in memory.
        UserPrefs.Load();
        Assert.Equal(9, UserPrefs.Gems);
        Assert.Equal(17, UserPrefs.StoredFood);

        Do("send " + Panel + "Eat Click");
        // With everyone full, a second Eat is refused and uses no food.
        Assert.Equal("Wolf is not hungry", Get<Text>("MessagePopUp(Clone)/Message").text);
        Assert.Equal(17, UserPrefs.StoredFood);
        Do("send MessagePopUp(Clone)/OK Click", "send " + Panel + "Close Click");
        Assert.Null(Find("Canvas/FoodStorage"));
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        NoErrors();
    }

    [Theory]
    [InlineData("Refill", 0, 0, "Do not have enough gems.")]
    [InlineData("Refill", 10, 19, "Do not have enough gems.")]
    [InlineData("Eat", 10, 1, "Not enough food")]
    public void TheStoreRefusesWithAMessage(string action, int gems, int food, string message)
    {
        PlaySavedGame(gems, food);
        Do("send " + Panel + action + " Click");
        Assert.Equal(message, Get<Text>("MessagePopUp(Clone)/Message").text);
        UserPrefs.Load();
        Assert.Equal(gems, UserPrefs.Gems);
        Assert.Equal(food, UserPrefs.StoredFood);
        // A refusal leaves the player's hunger at its starting two thirds.
        Assert.InRange(Hunger(Tags.Player), 0.6f, 0.67f);
        NoErrors();
    }

    [Fact]
    public void MeatStoredWhenTheFirstJarIsFullUnlocksAndFillsTheNext()
    {
        // These values are set before PlayAfterTutorial, so the run starts with the first jar full
        // at CurrentJarCapasity 5.
        UserPrefs.FoodContainers[0].CurrentJarCapasity = 5;
        UserPrefs.FoodContainers[0].IsFull = true;
        PlayAfterTutorial();
        Do("axis Horizontal -1", "wait 1.29", "axis Horizontal 0", "axis Vertical 1", "wait 2.7",
            "axis Vertical 0", "send Canvas/InGameHud/Controlls/Attack Click", "wait 1.1", "send Canvas/InGameHud/Controlls/Attack Click",
            "wait 0.1", "send Canvas/InGameHud/Controlls/Store Click");
        // The full first jar stays at fill 1, the meat goes to Jar2, whose lock is removed, and
        // Jar3 stays locked.
        Assert.Equal(1f, Get<Image>(Panel + "Jar1/Fill").fillAmount);
        Assert.Null(Find(Panel + "Jar2/Lock"));
        Assert.Equal(0.2f, Get<Image>(Panel + "Jar2/Fill").fillAmount);
        Assert.NotNull(Find(Panel + "Jar3/Lock"));

        Restart();
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/StorageTab Click",
            "send Canvas/MainMenu/Storage/Open Click");
        // After the restart, the reopened panel still shows Jar2 unlocked with its meat and Jar3
        // empty.
        Assert.Null(Find(Panel + "Jar2/Lock"));
        Assert.Equal(0.2f, Get<Image>(Panel + "Jar2/Fill").fillAmount);
        Assert.Equal(0f, Get<Image>(Panel + "Jar3/Fill").fillAmount);
        NoErrors();
    }
}
