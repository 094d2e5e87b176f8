/*
 * Cub tests reuse ClanTests.SaveGame to build a saved clan with a partner, walk the leader into
 * the Den2 den with timed axis input, and check mating, the single cub, its growth into a partner
 * at level six and its leaving at level seven.
 */
using UnityEngine;
using Xunit;

public class CubTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls";

    void WalkIntoTheDen(float seconds)
    {
        // The vertical wait sets how far into the den the lion walks; AtLevelSevenTheCubLeaves
        // stops a little short, at 3 seconds.
        Do("send Canvas/Quest/Quit Click", "axis Horizontal 1", "wait 1.29", "axis Horizontal 0", "axis Vertical 1", "wait " + seconds, "axis Vertical 0");
    }

    [Fact]
    public void MatingInAnOwnedDenGivesTheOneAndOnlyCub()
    {
        ClanTests.SaveGame(1, 4, "Willow|F|(15, 0, 0)");
        Play();
        WalkIntoTheDen(3.3f);
        Do("send " + Controls + "/Mate Click", "wait 3.5");
        GameObject cub = GameObject.FindWithTag(Tags.Cub);
        // The newborn cub appears within 2 units of Ridge, and the HUD controls fade back in to
        // full alpha.
        Assert.True(Vector3.Distance(cub.transform.position, Find("Ridge").transform.position) < 2f);
        Assert.Equal(1f, Get<CanvasGroup>(Controls).alpha);
        Do("send " + Controls + "/Mate Click", "wait 3.5");
        // A second mating still leaves exactly one cub.
        Assert.Single(GameObject.FindGameObjectsWithTag(Tags.Cub));

        Restart();
        // After the restart the cub is loaded exactly at Cub Area.
        Assert.Equal(Find("Cub Area").transform.position, GameObject.FindWithTag(Tags.Cub).transform.position);
        NoErrors();
    }

    [Theory]
    [InlineData(0, "Big Rocks|True|0")]
    [InlineData(1, "Big Rocks|False|0")]
    public void NoMatingBelowLevelTwoOrOutsideAnOwnedDen(int level, string den)
    {
        ClanTests.SaveGame(level, 4, "Willow|F|(15, 0, 0)");
        UserPrefs.DenRecord["Den2"] = den;
        UserPrefs.Save();
        Play();
        WalkIntoTheDen(3.3f);
        Assert.Null(Find(Controls + "/Mate"));
        NoErrors();
    }

    [Fact]
    public void AtLevelSixTheCubGrowsIntoAPartner()
    {
        // Level 6 with hasCub saved: on load the cub becomes a partner with a lion name, and
        // hasCub gives way to isGrownCubUp.
        ClanTests.SaveGame(6, 18);
        UserPrefs.hasCub = true;
        UserPrefs.Save();
        Play();
        Assert.Null(GameObject.FindWithTag(Tags.Cub));
        Assert.Contains(GameObject.FindWithTag(Tags.PlayerPartner).name, Constants.Lion_Names);
        Assert.False(UserPrefs.hasCub);
        Assert.True(UserPrefs.isGrownCubUp);
        string name = GameObject.FindWithTag(Tags.PlayerPartner).name;
        Restart();
        Assert.Equal(name, GameObject.FindWithTag(Tags.PlayerPartner).name);
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/PrideTab Click", "send Canvas/MainMenu/Clan/ClanButton Click");
        Assert.Equal(name, Get<UnityEngine.UI.Text>("Canvas/SpouseMenu/Members/KidToClan0/Name").text);
        NoErrors();
    }

    [Fact]
    public void AtLevelSevenTheCubLeaves()
    {
        ClanTests.SaveGame(6, 18);
        UserPrefs.hasCub = UserPrefs.isGrownCubUp = true;
        // With 395 XP, the XP from one sleep is expected to take the lion to level 7.
        UserPrefs.CurrentLevelXP = 395;
        UserPrefs.Save();
        Play();
        Assert.NotNull(GameObject.FindWithTag(Tags.Cub));
        WalkIntoTheDen(3f);
        Do("send " + Controls + "/Sleep Click", "wait 9.5");
        Assert.Equal(7, UserPrefs.CurrentLevel);
        Assert.Null(GameObject.FindWithTag(Tags.Cub));
        NoErrors();
    }
}
