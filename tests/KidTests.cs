/*
 * Tests for the kid menu, reached through the main menu's Pride tab. OpenKidMenu uses ClanTests
 * helpers to seed the gems, one kid per hours-unfed value and up to three saved clan partners. It
 * then plays and opens the menu, so every test starts on the card view. The tests cover growing
 * kids for gems, adding one to the clan, refusals, starvation and removing dead kids.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KidTests : GameTest
{
    const string Cards = "Canvas/KidMenu/Cards/";

    void OpenKidMenu(int gems, int partners, params double[] hoursUnfed)
    {
        UserPrefs.Gems = gems;
        foreach (double hours in hoursUnfed)
        {
            ClanTests.AddKid(hours);
        }
        // The range slice keeps the first partners records, so 0 saves none and 3 saves all three.
        ClanTests.SaveGame(5, 18, new[] { "Storm|M|(-5, 0, 5)", "Frost|M|(-8, 0, 5)", "Onyx|M|(-11, 0, 5)" }[..partners]);
        Play();
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/PrideTab Click",
            "send Canvas/MainMenu/Clan/KidsButton Click");
    }

    static float Fill(string card, string bar)
    {
        return Get<Image>(Cards + card + "/" + bar).fillAmount;
    }

    [Fact]
    public void EachKidHasACardAndGrowingOneCostsTenGems()
    {
        // Two kids unfed for 0 hours start at half hunger and half health. Growing the first takes
        // the gems from 30 to 20.
        OpenKidMenu(30, 0, 0, 0);
        Assert.Equal(0.5f, Fill("NewKid1", "Hunger"));
        Assert.Equal(0.5f, Fill("NewKid1", "Health"));
        Do("send " + Cards + "NewKid0/GrowNow Click");
        Assert.Equal(20, UserPrefs.Gems);
        Assert.Equal(1f, Fill("NewKid0", "Growth"));
        Assert.Equal(0f, Fill("NewKid1", "Growth"));
        Assert.Single(GameObject.FindGameObjectsWithTag(Tags.Cub), cub => cub.name == "CubGrown(Clone)");
        Assert.Null(Find("Canvas/KidMenu/NoKids"));
        NoErrors();
    }

    [Fact]
    public void WithoutKidsTheMenuSaysSo()
    {
        OpenKidMenu(30, 0);
        Assert.NotNull(Find("Canvas/KidMenu/NoKids"));
        Assert.Null(Find(Cards + "NewKid0"));
        NoErrors();
    }

    [Fact]
    public void AKidAddedToTheClanBecomesAPartner()
    {
        OpenKidMenu(30, 0, 0, 0);
        Do("send " + Cards + "NewKid0/GrowNow Click", "wait 1", "send Canvas/KidMenu/Close Click", "send Canvas/InGameHud/StatusHud/Menu Click",
            "send Canvas/MainMenu/PrideTab Click", "send Canvas/MainMenu/Clan/KidsButton Click");
        Do("send " + Cards + "NewKid1/AddToClan Click", "wait 1");
        Assert.Null(Find(Cards + "NewKid1"));
        // Adding a kid leaves one kid and brings the clan to two members, with a name from
        // Lion_Names. Only the grown cub is left in the scene, and the Clan view then lists that
        // partner first.
        Assert.Equal(1, UserPrefs.Kids);
        Assert.Equal(2, UserPrefs.ActiveClanMembers);
        Assert.Contains(GameObject.FindWithTag(Tags.PlayerPartner).name, Constants.Lion_Names);
        Assert.Equal("CubGrown(Clone)", Assert.Single(GameObject.FindGameObjectsWithTag(Tags.Cub)).name);
        Do("send Canvas/KidMenu/Close Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/PrideTab Click", "send Canvas/MainMenu/Clan/ClanButton Click");
        Assert.Equal(GameObject.FindWithTag(Tags.PlayerPartner).name, Get<Text>("Canvas/SpouseMenu/Members/KidToClan0/Name").text);
        NoErrors();
    }

    [Theory]
    [InlineData("GrowNow", 10, 0, "You do not have enough gems.")]
    [InlineData("AddToClan", 30, 3, "Clan has reached it's limit.")]
    public void AKidActionIsRefused(string button, int gems, int partners, string message)
    {
        // GrowNow with 10 gems, and AddToClan with three partners already saved, each show a
        // refusal pop-up that replaces the kid menu. Neither changes the gems, the kid count or
        // the growth.
        OpenKidMenu(gems, partners, 0);
        Do("send " + Cards + "NewKid0/" + button + " Click");
        Assert.Equal(message, ClanTests.PopUpText());
        Assert.Null(Find("Canvas/KidMenu"));
        Assert.Equal(gems, UserPrefs.Gems);
        Assert.Equal(1, UserPrefs.Kids);
        Assert.Equal(0f, UserPrefs.KidStat[0].GrowthLevel);
        NoErrors();
    }

    [Fact]
    public void AKidLeftUnfedLosesHungerThenHealthAndDies()
    {
        // The kids are unfed for 0, 36 and 72 hours. At 36 hours hunger drops to 0.2, health is
        // still at half and there is no overlay. At 72 hours the kid is marked dead and its card
        // has an overlay.
        OpenKidMenu(30, 0, 0, 36, 72);
        Assert.Equal(0.5f, Fill("NewKid0", "Hunger"));
        Assert.Equal(0.2f, Fill("NewKid1", "Hunger"), 3);
        Assert.Equal(0.5f, Fill("NewKid1", "Health"));
        Assert.Null(Find(Cards + "NewKid1/DeadOverlay"));
        Assert.True(UserPrefs.KidStat[2].isDead);
        Assert.NotNull(Find(Cards + "NewKid2/DeadOverlay"));
        NoErrors();
    }

    [Fact]
    public void ADeadKidIsRemovedFromItsCard()
    {
        OpenKidMenu(30, 0, 0, 72);
        Do("send " + Cards + "NewKid1/DeadOverlay/Remove Click", "wait 1");
        Assert.Null(Find(Cards + "NewKid1"));
        Assert.Equal(1, UserPrefs.Kids);
        Assert.Single(UserPrefs.KidStat);
        NoErrors();
    }

    [Fact]
    public void RemovingTheFirstKidLeavesTheOtherCardsWorking()
    {
        OpenKidMenu(30, 0, 72, 0);
        // The cubs are captured before the removal. A destroyed object compares equal to null in
        // Unity, so the check shows the cub at index 1 destroyed and the one at index 0 still
        // alive.
        GameObject[] cubs = GameObject.FindGameObjectsWithTag(Tags.Cub);
        Do("send " + Cards + "NewKid0/DeadOverlay/Remove Click", "wait 1", "send " + Cards + "NewKid1/GrowNow Click", "wait 1");
        Assert.True(cubs[0] != null && cubs[1] == null);
        // The surviving card keeps the name NewKid1 and can still grow, spending 10 gems.
        Assert.Equal(20, UserPrefs.Gems);
        Assert.Equal(1f, Fill("NewKid1", "Growth"));
        NoErrors();
    }
}
