/*
 * Exercises the round trip between UserPrefs and the running game. Each test either writes records
 * into UserPrefs and calls Save before Play, Restart or Start, or drives the game through Do steps
 * and then reads the records back. Player records are pipe-separated strings keyed "1", "2" and so
 * on, and the assertions treat the fields as key, name, "M" or "F" for sex, a position in Vector3
 * text form, and a hex colour. Den records are keyed by den name. The checks after Restart look
 * for values that exist only in the stored records, so Save has to come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Returns the active objects with the tag. The order is not fixed, so callers sort wherever
    /// the assertion needs it.
    /// </summary>
    static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    /// <summary>
    /// Reads the sprite name of a den's minimap marker. The tests expect "den-owned" when the den
    /// record's second field is True and "den" when it is False.
    /// </summary>
    static string Marker(string den)
    {
        return Get<Image>("Canvas/InGameHud/StatusHud/MiniMap/Markers/" + den).sprite.name;
    }

    [Fact]
    public void TheFirstRunSavesThePlayerAndDensAndARestartLoadsThePack()
    {
        Play();
        GameObject player = GameObject.FindWithTag(Tags.Player);
        Assert.Equal("Ridge", player.name);
        Assert.True(UserPrefs.FirstTimeGameRun);
        // A first run is expected to write one player record made of the leader's DataKey, name,
        // sex, position in Vector3.ToString form and a white colour.
        Assert.Equal(player.GetComponent<Controller>().DataKey + "|Ridge|M|(0.0, 0.0, 0.0)|FFFFFF", UserPrefs.PlayerRecord["1"]);
        Assert.Equal("Ice Cave|False|0", UserPrefs.DenRecord["Den3"]);

        // The partner and the owned den are injected straight into the records, so after the
        // restart they can only come from the stored strings and not from gameplay.
        UserPrefs.PlayerRecord["2"] = "Ember4|Ember|F|(5.0, 0.0, 5.0)|CC8844";
        UserPrefs.DenRecord["Den3"] = "Ice Cave|True|0";
        UserPrefs.Kids = 1;
        UserPrefs.KidStat.Add(new KidStat { isGrown = 2 });
        UserPrefs.hasCub = true;
        UserPrefs.vitality = 6;
        UserPrefs.Save();
        Restart();

        Assert.Equal("Ridge", GameObject.FindWithTag(Tags.Player).name);
        GameObject partner = Assert.Single(Tagged(Tags.PlayerPartner));
        Assert.Equal("Ember", partner.name);
        Assert.True(partner.GetComponent<Controller>().isFemale);
        Assert.Equal(new Vector3(5, 0, 5), partner.transform.position);
        // The colour field is expected on the material of the LeopardMesh child and is compared as
        // six hex digits.
        Assert.Equal("CC8844", partner.transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color.ToHexStringRGB());
        // hasCub and the single KidStat with isGrown 2 are expected to produce one Cub and one
        // CubGrown. The names are sorted because tag search order is not fixed.
        Assert.Equal(new[] { "Cub(Clone)", "CubGrown(Clone)" }, Tagged(Tags.Cub).Select(c => c.name).OrderBy(n => n));
        Assert.Equal("den-owned", Marker("DenArea3"));
        Assert.Equal("den", Marker("DenArea2"));
        Assert.Equal(17f, GameObject.FindWithTag(Tags.Player).GetComponent<PlayerStatsSystem>().MaxHunger);
        // The hunger fill is only bounded, between 0.6 and two thirds, after the saved vitality of
        // 6.
        Assert.InRange(Get<Image>("Canvas/InGameHud/TopStats/Hunger").fillAmount, 0.6f, 2f / 3f);
        NoErrors();
    }

    [Fact]
    public void SavingAUnitAlreadyInTheRecordUpdatesItsEntry()
    {
        Play();
        // The player walks forward for one second, and then its stats panel is opened and closed.
        // This is expected to rewrite the leader's record.
        Do("send Canvas/Quest/Quit Click", "axis Vertical 1", "wait 1", "axis Vertical 0",
            "send Canvas/InGameHud/PlayerStatsArea/Player1(Clone)/Open Click",
            "send Canvas/InGameHud/PlayerStatsArea/Player1(Clone)/Close Click");
        // There must still be one key, so the save replaces entry "1" instead of appending a
        // second entry for the same unit.
        Assert.Single(UserPrefs.PlayerRecord.Keys.Cast<string>());
        Vector3 at = GameObject.FindWithTag(Tags.Player).transform.position;
        // Vector3.ToString gives the one-decimal "(x, y, z)" form, so the live position can be
        // matched against the stored text.
        Assert.EndsWith("|Ridge|M|" + at + "|FFFFFF", (string)UserPrefs.PlayerRecord["1"]);
        NoErrors();
    }

    [Fact]
    public void AfterRemovingAPartnerAndRecruitingAnotherARestartLoadsTheWholePack()
    {
        // The pack is written before Play: three units under keys 1 to 3, one ClanMemberStat per
        // partner, and ActiveClanMembers matching the record count.
        UserPrefs.FirstTimeGameRun = true;
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.PlayerRecord = new Hashtable
        {
            { "1", "Ridge3|Ridge|M|(10.0, 0.0, -9.0)|FFFFFF" },
            { "2", "Storm5|Storm|M|(30.0, 0.0, 0.0)|888888" },
            { "3", "Ember4|Ember|F|(40.0, 0.0, 0.0)|CC8844" }
        };
        UserPrefs.DenRecord = new Hashtable { { "Den2", "Big Rocks|False|0" }, { "Den3", "Ice Cave|False|0" }, { "Den4", "Old Pines|False|0" } };
        UserPrefs.ActiveClanMembers = 3;
        UserPrefs.KidToClan = 2;
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, "Storm5"));
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, "Ember4"));
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Quit Click");

        // Storm, the unit saved under key "2", is removed through its own stats panel, and a new
        // member is then recruited with JoinClan.
        PlayerHealthSystem storm = Find("Storm").GetComponent<PlayerStatsSystem>().PlayerStatsHandler;
        Engine.Send(storm.OpenButton, "Click", null);
        Do("send Canvas/InGameHud/PlayerStatsArea/Player1(Clone)/StatsPanel/Remove Click", "wait 1");
        Do("send Canvas/InGameHud/Controlls/JoinClan Click", "wait 1");
        // The recruit's name is not fixed by the test, so it is read from field 1 of entry "3"
        // before the restart.
        string recruit = UserPrefs.PlayerRecord["3"].ToString().Split('|')[1];
        // After one removal and one recruit, the keys are expected to stay exactly 1, 2 and 3,
        // with no gap.
        Assert.Equal(new[] { "1", "2", "3" }, UserPrefs.PlayerRecord.Keys.Cast<string>().OrderBy(k => k));

        Restart();
        Assert.Equal("Ridge", GameObject.FindWithTag(Tags.Player).name);
        // The partners are compared unsorted, so Ember is expected to be found before the recruit.
        Assert.Equal(new[] { "Ember", recruit }, Tagged(Tags.PlayerPartner).Select(p => p.name));
        NoErrors();
    }

    [Fact]
    public void AUnitWhoseKeyBeginsAnotherKeySavesAndLeavesOnlyItsOwnEntry()
    {
        const string Third = "Canvas/InGameHud/PlayerStatsArea/Player1(Clone)#3/";
        ClanTests.SaveGame(1, 4);
        // Talon1 is a prefix of Talon12, and both units share the name Talon. Any match on the
        // start of a key would therefore pick the wrong record.
        UserPrefs.PlayerRecord["2"] = "Talon12|Talon|M|(30.0, 0.0, 0.0)|888888";
        UserPrefs.PlayerRecord["3"] = "Talon1|Talon|F|(40.0, 0.0, 0.0)|CC8844";
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, "Talon12"));
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, "Talon1"));
        UserPrefs.ActiveClanMembers = 3;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Quit Click", "send " + Third + "Open Click", "send " + Third + "Close Click");
        // Opening and closing the third unit's panel must leave Talon12's entry unchanged,
        // character for character.
        Assert.Equal("Talon12|Talon|M|(30.0, 0.0, 0.0)|888888", UserPrefs.PlayerRecord["2"]);
        Do("send " + Third + "Open Click", "send " + Third + "StatsPanel/Remove Click", "wait 1");
        // After the third unit is removed, only the leader Ridge4 and Talon12 are left, compared
        // by each record's key field.
        Assert.Equal(new[] { "Ridge4", "Talon12" }, UserPrefs.PlayerRecord.Values.Cast<string>().Select(r => r.Split('|')[0]).OrderBy(k => k));
        NoErrors();
    }

    [Fact]
    public void SaveThenLoadGivesBackListsTablesAndDates()
    {
        // The added 1234567 ticks give a sub-second part, so the round trip must keep full tick
        // precision as well as the Local kind.
        DateTime timer = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local).AddTicks(1234567);
        UserPrefs.ActivityTimer = timer;
        // Index 2 is overwritten, so the default list already has a third entry. After loading,
        // the count is expected to be four.
        UserPrefs.ClanMemberStat[2] = new ClanMemberStat(true, false, true, true, "Storm5") { raisingKid = 0, StartTime = timer };
        UserPrefs.KidStat.Add(new KidStat { GrowthLevel = 0.25f, isGrown = 1, HungerTime = timer, Abilities = new[] { false, true } });
        UserPrefs.FoodContainers[3].CurrentJarCapasity = 4;
        UserPrefs.FoodContainers[3].IsUnlocked = true;
        UserPrefs.PlayerRecord["1"] = "Ridge3|Ridge|M|(1.5, 0.0, -2.0)|FFFFFF";
        UserPrefs.DenRecord["Den2"] = "Big Rocks|True|2.5";
        UserPrefs.Save();
        Start();

        Assert.Equal(timer, UserPrefs.ActivityTimer);
        ClanMemberStat stat = UserPrefs.ClanMemberStat[2];
        Assert.Equal((true, true, 0, "Storm5", timer), (stat.isMate, stat.isMembmerUnlocked, stat.raisingKid, stat.MemberID, stat.StartTime));
        Assert.Equal(4, UserPrefs.ClanMemberStat.Count);
        KidStat kid = Assert.Single(UserPrefs.KidStat);
        Assert.Equal((0.25f, 1, timer), (kid.GrowthLevel, kid.isGrown, kid.HungerTime));
        Assert.Equal(new[] { false, true }, kid.Abilities);
        // Five containers are expected. This test unlocks index 3, and index 0 is expected to be
        // unlocked without it.
        Assert.Equal(new[] { true, false, false, true, false }, UserPrefs.FoodContainers.Select(c => c.IsUnlocked));
        Assert.Equal(4, UserPrefs.FoodContainers[3].CurrentJarCapasity);
        Assert.Equal("Ridge3|Ridge|M|(1.5, 0.0, -2.0)|FFFFFF", UserPrefs.PlayerRecord["1"]);
        // The den record's third field keeps its "2.5" text through save and load.
        Assert.Equal("Big Rocks|True|2.5", UserPrefs.DenRecord["Den2"]);
        NoErrors();
    }
}
