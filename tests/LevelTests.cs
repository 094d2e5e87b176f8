/*
 * Progression tests. XP from drinking, or sent straight to the LevelManager, raises CurrentLevel,
 * and the Evolve tab spends gems to raise Agility, dexterity or vitality. Values are checked after
 * UserPrefs.Load or Restart, so what was saved is asserted and not only what is in memory.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    void PlayGame(int gems)
    {
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.Gems = gems;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Quit Click");
    }

    [Fact]
    public void DrinkingPastTheLevelsXpRaisesTheLevelAndEvolveSpendsGems()
    {
        UserPrefs.CurrentLevelXP = 99;
        PlayGame(10);
        // With 99 XP, a drink shown as 2 XP makes 101. One XP carries over, so the level used 100,
        // and CurrentLevel 1 is displayed as 2.
        Do("axis Vertical 1", "wait 4", "axis Vertical 0", "press Drink", "wait 2");
        Assert.Equal("2", Get<Text>("LevelUp(Clone)/Xp").text);
        Assert.Equal("2", Get<Text>("LevelUp(Clone)/Level").text);
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.Equal(1f, UserPrefs.CurrentLevelXP);
        Assert.Equal("2", Get<Text>("Canvas/InGameHud/StatusHud/LevelText/Value").text);

        Do("send LevelUp(Clone)/OK Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/EvolveTab Click",
            "send Canvas/MainMenu/Evolve/Agility/Add Click");
        Assert.StartsWith("8\n2\n1\n", Get<Text>("Canvas/MainMenu/Evolve/Values").text);
        CanvasGroup[] bars = Get<VolumeSetting>("Canvas/MainMenu/Evolve/Agility").AllBars;
        Assert.Equal(1f, bars[4].alpha);
        Assert.Equal(0f, bars[5].alpha);

        Restart();
        Assert.Equal("2", Get<Text>("Canvas/InGameHud/StatusHud/LevelText/Value").text);
        Assert.Equal(5, UserPrefs.Agility);
        Assert.Equal(8, UserPrefs.Gems);
        Transform player = GameObject.FindWithTag(Tags.Player).transform;
        Vector3 from = player.position;
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/Controlls/Sprint Click", "axis Vertical 1", "wait 1");
        // With Agility 5, a one-second sprint covers 8.9 to 9.3 units.
        Assert.InRange(Vector3.Distance(from, player.position), 8.9f, 9.3f);
        NoErrors();
    }

    [Theory]
    [InlineData("Agility", 6, 3, 7, 0, false, "3 Gems")]
    [InlineData("Dexterity", 17, 9, 18, 1, false, "9 Gems")]
    [InlineData("Vitality", 10, 10, 11, 5, false, "5 Gems")]
    [InlineData("Dexterity", 6, 2, 6, 2, true, "3 Gems")]
    [InlineData("Vitality", 19, 50, 19, 50, false, "Max")]
    public void EvolvePaysTheCostCountedFromFourUpToTheCap(string stat, int value, int gems, int raised, int left, bool outOfGems, string label)
    {
        // Agility is a field with that name, while the other stats are lower-case fields. They are
        // read and written by reflection on static members.
        System.Reflection.FieldInfo field = typeof(UserPrefs).GetField(stat == "Agility" ? stat : stat.ToLower());
        field.SetValue(null, value);
        PlayGame(gems);
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/EvolveTab Click",
            "send Canvas/MainMenu/Evolve/" + stat + "/Add Click");
        // Raised and left are the stat and the gem count after one Add. The Dexterity case with 2
        // gems raises nothing and shows OutOfGems. Vitality 19 is already at its cap and is
        // labelled Max.
        Assert.Equal(outOfGems, Find("OutOfGems(Clone)") != null);
        Assert.Equal(label, Get<Text>("Canvas/MainMenu/Evolve/" + stat + "/Upgrade").text);
        UserPrefs.Load();
        Assert.Equal(raised, field.GetValue(null));
        Assert.Equal(left, UserPrefs.Gems);
        // The last line of the Values text is 16 plus the saved vitality.
        Assert.EndsWith("\n" + (16 + UserPrefs.vitality), Get<Text>("Canvas/MainMenu/Evolve/Values").text);
        NoErrors();
    }

    [Theory]
    [InlineData(0, 99, 0, 99, false)]
    [InlineData(0, 400, 2, 150, true)]
    [InlineData(19, 5000, 19, 5000, false)]
    public void XpCarriesOverLevelsAndStopsAtTheLastLevel(int level, int xp, int reached, int rest, bool popUp)
    {
        UserPrefs.CurrentLevel = level;
        PlayGame(10);
        // From level 0, 400 XP lands on level 2 with 150 left and shows the pop-up. At level 19
        // the XP is stored whole and the level does not change.
        Do("send LevelManager IncreaseInXp " + xp);
        Assert.Equal(popUp, Find("LevelUp(Clone)") != null);
        UserPrefs.Load();
        Assert.Equal(reached, UserPrefs.CurrentLevel);
        Assert.Equal(rest, UserPrefs.CurrentLevelXP);
        NoErrors();
    }
}
