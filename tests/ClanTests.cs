/*
 * Clan play-through tests: SaveGame writes a saved clan straight into UserPrefs, and each test
 * then plays, drives the menus and the lion through scripted Do steps, and checks UserPrefs, tags
 * and the SpouseMenu rows, often again after Restart to prove the state was saved. SaveGame,
 * AddKid and PopUpText are internal so that other test classes such as CubTests can reuse them.
 * Row is the path prefix of the clan menu rows, and Second is the prefix of the second player
 * stats card in the HUD.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClanTests : GameTest
{
    const string Row = "Canvas/SpouseMenu/Members/";
    const string Entry = "Canvas/InGameHud/PlayerStatsArea/Player1(Clone)/";
    const string Second = "Canvas/InGameHud/PlayerStatsArea/Player1(Clone)#2/";

    /// <summary>A saved game past the tutorial; each partner ("Name|F|(x, 0, z)") joined the clan.</summary>
    internal static void SaveGame(int level, int quests, params string[] partners)
    {
        UserPrefs.IsTutorialFinished = UserPrefs.isMenuTutorialFinished = UserPrefs.FirstTimeGameRun = true;
        UserPrefs.CurrentLevel = level;
        UserPrefs.CompletedActivities = quests;
        // Record "1" holds the leader Ridge; each partner below gets the next free key in the same
        // layout.
        UserPrefs.PlayerRecord["1"] = "Ridge4|Ridge|M|(0, 0, 0)|FFFFFF";
        // Den2 is saved as owned and Den3 and Den4 as unowned; CubTests overwrites Den2 to test a
        // den that is not owned.
        UserPrefs.DenRecord["Den2"] = "Big Rocks|True|0";
        UserPrefs.DenRecord["Den3"] = "Ice Cave|False|0";
        UserPrefs.DenRecord["Den4"] = "Old Pines|False|0";
        foreach (string partner in partners)
        {
            // Worked: the first partner "Willow|F|(10, 0, -10)" goes under key "2" as
            // "Willow0|Willow|F|(10, 0, -10)|FFFFFF", because Count was 1.
            UserPrefs.PlayerRecord[(UserPrefs.PlayerRecord.Count + 1).ToString()] = partner.Split('|')[0] + "0|" + partner + "|FFFFFF";
            // The matching ClanMemberStat gets the same name-plus-0 string as the record's first
            // field.
            UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, partner.Split('|')[0] + "0"));
            // Both counters rise by one per partner; AClanOfFourTakesNoRecruit expects 4 members
            // after three partners.
            UserPrefs.ActiveClanMembers++;
            UserPrefs.KidToClan++;
        }
        UserPrefs.Save();
    }

    /// <summary>A saved kid, last fed hoursUnfed ago.</summary>
    internal static void AddKid(double hoursUnfed = 0)
    {
        KidStat kid = new KidStat();
        // Hunger and health times are set hoursUnfed hours back from now, so the default of 0
        // gives a kid that was fed just now.
        kid.HungerTime = kid.HealthTime = DateTime.Now.AddHours(-hoursUnfed);
        UserPrefs.KidStat.Add(kid);
        // Kids is a separate counter from the KidStat list, so both are raised together.
        UserPrefs.Kids++;
    }

    internal static string PopUpText()
    {
        return Get<Text>("MessagePopUp(Clone)/Message").text;
    }

    void OpenClanMenu()
    {
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/PrideTab Click", "send Canvas/MainMenu/Clan/ClanButton Click");
    }

    /// <summary>
    /// Checks that the clan menu survives a restart: the row snapshot taken before it must equal
    /// the one taken after quitting the quest screen and reopening the menu.
    /// </summary>
    void RowsStayAfterARestart()
    {
        string rows = Rows();
        Restart();
        Do("send Canvas/Quest/Quit Click");
        OpenClanMenu();
        Assert.Equal(rows, Rows());
    }

    void WalkToTheLoner()
    {
        // The waits decide how far the lion walks along each axis, so they are tied to its speed
        // and the scene layout before JoinClan is pressed.
        Do("send Canvas/Quest/Quit Click", "axis Horizontal 1", "wait 1.93", "axis Horizontal 0", "axis Vertical 1", "wait 3.1", "axis Vertical 0",
            "send Canvas/InGameHud/Controlls/JoinClan Click");
    }

    static string Rows()
    {
        string rows = "";
        // Row without its trailing slash names the Members container; each ClanMemberInfo below it
        // adds one entry of name, text, gender, alpha, interactable flag, button states and
        // process text, so any visible change shows up as a string difference.
        foreach (ClanMemberInfo row in Find(Row.TrimEnd('/')).GetComponentsInChildren<ClanMemberInfo>())
        {
            rows += row.name + ":" + row.nameText.text + "," + row.gender + "," + row.GetComponent<CanvasGroup>().alpha + ","
                + row.GetComponent<CanvasGroup>().interactable + "," + row.unlockButton.activeSelf + "," + row.mateButton.activeSelf + "," + row.processDescriptionText.text + ";";
        }
        return rows;
    }

    [Fact]
    public void ARecruitJoinsTheClanAndShowsInTheClanMenu()
    {
        PlayAfterTutorial(false);
        WalkToTheLoner();
        // The recruit is found by the PlayerPartner tag, and this fresh game has no other partner.
        GameObject recruit = GameObject.FindWithTag(Tags.PlayerPartner);
        Assert.Contains(recruit.name, Constants.Lion_Names);
        OpenClanMenu();
        Assert.Equal(2, UserPrefs.ActiveClanMembers);
        // The new recruit fills the first KidToClan row, not a Member row.
        Assert.Equal(recruit.name, Get<Text>(Row + "KidToClan0/Name").text);
        Assert.Equal("female", Get<Image>(Row + "KidToClan0/Gender").sprite.name);
        RowsStayAfterARestart();
        NoErrors();
    }

    [Fact]
    public void AClanOfFourTakesNoRecruit()
    {
        // The leader plus three partners makes the four members that this test treats as the
        // limit.
        SaveGame(1, 4, "Storm|M|(-5, 0, 5)", "Frost|M|(-8, 0, 5)", "Onyx|M|(-11, 0, 5)");
        Play();
        WalkToTheLoner();
        Assert.Equal("Clan reached it's limit", PopUpText());
        Assert.Equal(Tags.PlayerPartnerUnJoined, Find("AllAnimals/Leopardess").tag);
        Assert.Equal(4, UserPrefs.ActiveClanMembers);
        NoErrors();
    }

    [Fact]
    public void UnlockingARowForGemsAddsAMember()
    {
        UserPrefs.Gems = 20;
        SaveGame(2, 10, "Storm|M|(-10, 0, -10)", "Willow|F|(10, 0, -10)");
        // In these tests partner stats start at index 4, so index 5 is Willow, marked as mating
        // with an hour still to run.
        UserPrefs.ClanMemberStat[5].isMate = true;
        UserPrefs.ClanMemberStat[5].StartTime = DateTime.Now.AddHours(1);
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Play Click", "send " + Row + "Member1/Unlock Click");
        // Worked: 20 gems, minus 10 for the unlock, plus the 5 expected back along with
        // QuestComplete, leaves 15.
        Assert.Equal(20 - 10 + 5, UserPrefs.Gems);
        // The leader and two partners make 3, and the unlocked row adds the fourth.
        Assert.Equal(4, UserPrefs.ActiveClanMembers);
        Assert.NotNull(Find("QuestComplete(Clone)"));
        OpenClanMenu();
        // The third object tagged PlayerPartner is expected to be the new member shown in Member1.
        Assert.Equal(GameObject.FindGameObjectsWithTag(Tags.PlayerPartner)[2].name, Get<Text>(Row + "Member1/Name").text);
        Assert.Null(Find(Row + "Member1/Locked"));
        Assert.Null(Find(Row + "Member1/Unlock"));
        Assert.NotNull(Find(Row + "Member2/Unlock"));
        // Willow's mating hour has not run out, so her row still reads Mating.
        Assert.Equal("Mating", Get<Text>(Row + "KidToClan1/Process").text);
        RowsStayAfterARestart();
        NoErrors();
    }

    [Theory]
    [InlineData("Unlock", 10, "You do not have enough gems. Try to buy some.")]
    [InlineData("Buy", 50, "You have selected a wrong action")]
    public void AClanActionIsRefused(string button, int gems, string message)
    {
        UserPrefs.Gems = gems;
        SaveGame(2, 10);
        Play();
        Do("send Canvas/Quest/Play Click", "send " + Row + "Member1/" + button + " Click");
        Assert.Equal(message, PopUpText());
        Assert.Null(Find("Canvas/SpouseMenu"));
        Assert.Equal(gems, UserPrefs.Gems);
        // Index 1 is the stat behind the Member1 row, so its unlock flag must stay false.
        Assert.False(UserPrefs.ClanMemberStat[1].isMembmerUnlocked);
        NoErrors();
    }

    [Fact]
    public void MatingRunsATimerThatHatchingMustWaitFor()
    {
        SaveGame(3, 12, "Willow|F|(10, 0, -10)");
        Play();
        Do("send Canvas/Quest/Play Click", "send " + Row + "KidToClan0/Mate Click");
        OpenClanMenu();
        Assert.Equal("Mating", Get<Text>(Row + "KidToClan0/Process").text);
        // A fresh two-hour timer reads 01:59: once the first second has passed; only that prefix
        // is compared, so the seconds do not matter.
        Assert.StartsWith("01:59:", Get<Text>(Row + "KidToClan0/RemainingTime").text);
        // A busy row is dimmed to half alpha and loses its Mate button.
        Assert.Equal(0.5f, Get<CanvasGroup>(Row + "KidToClan0").alpha);
        Assert.Null(Find(Row + "KidToClan0/Mate"));

        // More completed activities are saved before the restart, yet hatching is still refused
        // because mating has not finished.
        UserPrefs.CompletedActivities = 14;
        UserPrefs.Save();
        Restart();
        Do("send Canvas/Quest/Play Click", "send " + Row + "KidToClan0/Hatch Click");
        Assert.Equal("You can not perform this action.", PopUpText());
        Assert.False(UserPrefs.ClanMemberStat[4].isHatch);
        NoErrors();
    }

    [Fact]
    public void AKidIsBornWhenTheHatchingTimeIsOver()
    {
        SaveGame(3, 14, "Willow|F|(10, 0, -10)");
        // Mating is saved as finished, so Hatch is accepted at once but no kid arrives yet.
        UserPrefs.ClanMemberStat[4].isMate = true;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Play Click", "send " + Row + "KidToClan0/Hatch Click");
        Assert.True(UserPrefs.ClanMemberStat[4].isHatch);
        Assert.Equal(0, UserPrefs.Kids);

        // Setting StartTime to now is expected to make the hatching time count as over when the
        // game loads again.
        UserPrefs.ClanMemberStat[4].StartTime = DateTime.Now;
        UserPrefs.Save();
        Restart();
        Do("send Canvas/Quest/Quit Click");
        OpenClanMenu();
        Assert.Equal("Congratulations! \n You got a kid.", PopUpText());
        Assert.Equal(1, UserPrefs.Kids);
        Assert.Single(UserPrefs.KidStat);
        // The new cub is placed between 5 and 15 units from Cub Area rather than on it.
        Assert.InRange(Vector3.Distance(Find("Cub Area").transform.position, GameObject.FindWithTag(Tags.Cub).transform.position), 5f, 15f);
        // Once the kid is born, the partner can mate again.
        Assert.NotNull(Find(Row + "KidToClan0/Mate"));
        NoErrors();
    }

    [Fact]
    public void RaisingAKidStartsItsGrowthTimer()
    {
        SaveGame(4, 16, "Willow|F|(10, 0, -10)");
        // AddKid's default gives a kid fed just now.
        AddKid();
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Play Click", "send " + Row + "KidToClan0/RaiseKid Click");
        Assert.True(UserPrefs.KidStat[0].isGrowing);
        Assert.Equal(0, UserPrefs.ClanMemberStat[4].raisingKid);
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/PrideTab Click", "send Canvas/MainMenu/Clan/KidsButton Click");
        // The kid's growth timer starts at two hours, like the mating timer, and its card is
        // dimmed to half alpha.
        Assert.StartsWith("01:59:", Get<Text>("Canvas/KidMenu/Cards/NewKid0/Timer").text);
        Assert.Equal(0.5f, Get<CanvasGroup>("Canvas/KidMenu/Cards/NewKid0").alpha);
        NoErrors();
    }

    [Fact]
    public void AnyLivingMemberCanLeadButTheLeaderCannotBeRemoved()
    {
        SaveGame(1, 4, "Storm|M|(-10, 0, -10)");
        Play();
        Do("send Canvas/Quest/Quit Click");
        // Selecting the second stats card makes Storm the player: the tags swap and the camera
        // follows Storm.
        Do("send " + Second + "Select Click");
        Assert.Equal(Tags.Player, Find("Storm").tag);
        Assert.Equal(Tags.PlayerPartner, Find("Ridge").tag);
        // SmoothFollow's target is a child of the lion, so the name of its parent shows who is
        // being followed.
        Assert.Equal("Storm", Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target.parent.name);
        // Removing the current leader must not take Storm out of the scene.
        Do("send " + Second + "Open Click", "send " + Second + "StatsPanel/Remove Click", "wait 1");
        Assert.NotNull(Find("Storm"));
        NoErrors();
    }

    [Fact]
    public void ARemovedPartnerAndARenamedOneStaySoAfterARestart()
    {
        SaveGame(1, 4, "Willow|F|(10, 0, -10)", "Storm|M|(-10, 0, -10)");
        Play();
        Do("send Canvas/Quest/Quit Click");
        // The second card is Willow's; removing her leaves the leader and Storm, so two members.
        Do("send " + Second + "Open Click", "send " + Second + "StatsPanel/Remove Click", "wait 1");
        Assert.Equal(2, UserPrefs.ActiveClanMembers);
        // The second card now shows Storm, who is renamed Luna when the name field's edit ends.
        Do("send " + Second + "Open Click", "send " + Second + "StatsPanel/NameField EndEdit Luna", "send " + Second + "Close Click");
        Assert.Equal(Tags.PlayerPartnerUnJoined, Find("Willow").tag);
        Assert.Equal("Luna", Find("Luna").GetComponent<Controller>().Name);
        OpenClanMenu();
        // KidToClan0, the removed Willow's row, is expected to stay but no longer be interactable.
        Assert.False(Get<CanvasGroup>(Row + "KidToClan0").interactable);

        Restart();
        // After the restart the removed partner is gone from the scene and only Luna is tagged as
        // a partner; walking to the loner then recruits again, making three.
        Assert.Null(Find("Willow"));
        Assert.Equal(Tags.PlayerPartner, Find("Luna").tag);
        Assert.Single(GameObject.FindGameObjectsWithTag(Tags.PlayerPartner));
        WalkToTheLoner();
        Assert.Equal(3, UserPrefs.ActiveClanMembers);
        OpenClanMenu();
        // Luna is expected in the KidToClan1 row once the new recruit has joined.
        Assert.Equal("Luna", Get<Text>(Row + "KidToClan1/Name").text);
        NoErrors();
    }
}
