/*
 * Tests the survival stats shown on the top HUD bars: hunger and thirst draining, starving, health
 * regrowth, death and revival. It also tests how the lead passes between pack members when one
 * dies. Bar reads a bar's fill, and Drop measures how far it falls over a wait, so rates are
 * checked as fill lost per interval. SavedPack writes a fresh set of player records and the same
 * three dens, then saves, so Play starts from that pack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : GameTest
{
    const string Top = "Canvas/InGameHud/TopStats/";

    static float Bar(string name)
    {
        return Get<Image>(Top + name).fillAmount;
    }

    float Drop(string bar, float seconds)
    {
        float before = Bar(bar);
        Do("wait " + seconds);
        return before - Bar(bar);
    }

    /// <summary>
    /// Records are numbered in argument order, so the first string is stored under key "1".
    /// </summary>
    static void SavedPack(params string[] units)
    {
        UserPrefs.FirstTimeGameRun = true;
        UserPrefs.PlayerRecord = new Hashtable();
        for (int i = 0; i < units.Length; i++)
        {
            UserPrefs.PlayerRecord[(i + 1).ToString()] = units[i];
        }
        UserPrefs.DenRecord = new Hashtable { { "Den2", "Big Rocks|False|0" }, { "Den3", "Ice Cave|False|0" }, { "Den4", "Old Pines|False|0" } };
        UserPrefs.Save();
    }

    [Fact]
    public void HungerAndThirstFallUntilStarvingKillsAndTheRevivePopUpBringsThePlayerBack()
    {
        Play();
        Do("send Canvas/Quest/Quit Click");
        Controller player = GameObject.FindWithTag(Tags.Player).GetComponent<Controller>();
        // About 0.05 to 0.07 of the hunger bar and 0.07 to 0.09 of the thirst bar are lost in the
        // first 20 s.
        float hunger = Drop("Hunger", 20);
        Assert.InRange(hunger, 0.05f, 0.07f);
        Assert.InRange(Drop("Thirst", 20), 0.07f, 0.09f);
        Do("wait 100");
        // After 100 s more, the hunger loss per 20 s is expected to have roughly doubled.
        Assert.InRange(Drop("Hunger", 20), 1.9f * hunger, 2.1f * hunger);
        Assert.Null(Find("PlayerIsHungry(Clone)"));

        Do("wait 30");
        // The hungry pop-up is absent at about 160 s and present at 190 s. After it is declined at
        // about 220 s, the player is alive 50 s later and dead 10 s after that.
        Assert.NotNull(Find("PlayerIsHungry(Clone)"));
        Do("wait 30", "send PlayerIsHungry(Clone)/No Click", "wait 50");
        Assert.False(player.IsDeath);
        Do("wait 10");
        Assert.True(player.IsDeath);
        Assert.Equal(0f, Bar("Health"));
        Assert.True(player.GetComponent<Animator>().GetBool("Death"));
        Do("wait 3");
        Assert.NotNull(Find("Revive(Clone)"));
        // The revive pop-up appears 3 s after death and pauses time with a timeScale of 0.
        Assert.Equal(0f, Time.timeScale);

        // The free revive restores full health and hunger and brings the controls back, and hunger
        // barely moves in the next second.
        Do("send Revive(Clone)/Free Click");
        Assert.Null(Find("Revive(Clone)"));
        Assert.False(player.IsDeath);
        Assert.Equal(new[] { 1f, 1f }, new[] { Bar("Health"), Bar("Hunger") });
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        Assert.InRange(Drop("Hunger", 1), 0f, 0.01f);
        NoErrors();
    }

    [Fact]
    public void HealthRegrowsAfterAHitUpToItsMaximum()
    {
        Play();
        Do("send Canvas/Quest/Quit Click", "send Ridge gethit 6");
        PlayerHealthSystem health = GameObject.FindWithTag(Tags.Player).GetComponent<PlayerStatsSystem>().PlayerStatsHandler;
        // A hit of 6 leaves 0.6, and a later hit of 1 leaves 0.93. Both fit a maximum health of
        // 15: 1 − 6/15 and 1 − 1/15.
        Assert.Equal(0.6f, Bar("Health"), 2);
        Do("wait 5");
        // Health regrows by about 0.1 of the bar in 5 s and is back at MaxHealth within 25 s.
        Assert.Equal(0.7f, Bar("Health"), 1);
        Do("wait 20");
        Assert.Equal(health.MaxHealth, health.CurrentHealth);
        Do("send Ridge gethit 1");
        Assert.Equal(0.93f, Bar("Health"), 2);
        NoErrors();
    }

    [Fact]
    public void ALeaderKilledBesideAPartnerIsRevivedByTheDeathTimerAsAPartner()
    {
        SavedPack("Ridge3|Ridge|M|(0.0, 0.0, 0.0)|FFFFFF", "Ember4|Ember|F|(30.0, 0.0, 0.0)|CC8844");
        Play();
        // A hit of 20 kills the leader. The lead moves to Ember, and the death timer starts at 59.
        Do("send Canvas/Quest/Quit Click", "send Ridge gethit 20", "wait 1");
        Controller ridge = Find("Ridge").GetComponent<Controller>();
        Text timer = ridge.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.DeathTimerText;
        Assert.True(ridge.IsDeath);
        Assert.Equal("Ember", GameObject.FindWithTag(Tags.Player).name);
        Assert.Equal("59", timer.text);
        Do("wait 30");
        Assert.Equal("29", timer.text);
        Assert.Null(Find("Revive(Clone)"));

        // When the timer runs out, Ridge returns as a partner with hunger between 14.8 and 15, the
        // timer text is cleared, and Ember keeps the lead. No revive pop-up appears while another
        // member is alive.
        Do("wait 29");
        Assert.False(ridge.IsDeath);
        Assert.Equal(string.Empty, timer.text);
        Assert.Equal(Tags.PlayerPartner, ridge.gameObject.tag);
        Assert.InRange(ridge.GetComponent<PlayerStatsSystem>().CurrentHunger, 14.8f, 15f);
        Assert.Equal("Ember", GameObject.FindWithTag(Tags.Player).name);
        NoErrors();
    }

    [Fact]
    public void APartnerKilledBesideTheLeaderLeavesTheLeadAndTheTopHealthBar()
    {
        SavedPack("Ridge3|Ridge|M|(0.0, 0.0, 0.0)|FFFFFF", "Ember4|Ember|F|(30.0, 0.0, 0.0)|CC8844");
        Play();
        // Killing the partner leaves Ridge in the lead, and the top health bar keeps showing
        // Ridge's full health.
        Do("send Canvas/Quest/Quit Click", "send Ember gethit 20", "wait 7");
        Assert.True(Find("Ember").GetComponent<Controller>().IsDeath);
        Assert.Equal("Ridge", GameObject.FindWithTag(Tags.Player).name);
        Assert.Equal(1f, Bar("Health"));
        Assert.Null(Find("Revive(Clone)"));
        NoErrors();
    }

    [Fact]
    public void ALeaderWhoStarvesBesideAPartnerPassesTheLead()
    {
        // Only Ridge is saved. A partner is recruited with JoinClan before the starving finishes,
        // so someone is there to take the lead.
        SavedPack("Ridge3|Ridge|M|(10.0, 0.0, -9.0)|FFFFFF");
        PlayAfterTutorial();
        Do("wait 70", "send PlayerIsHungry(Clone)/No Click", "wait 40",
            "send Canvas/InGameHud/Controlls/JoinClan Click", "wait 15");
        Controller ridge = Find("Ridge").GetComponent<Controller>();
        Assert.True(ridge.IsDeath);
        GameObject leader = GameObject.FindWithTag(Tags.Player);
        Assert.NotEqual("Ridge", leader.name);
        // After 60 s Ridge is back as a partner, and the recruit stays the leader.
        Do("wait 60");
        Assert.False(ridge.IsDeath);
        Assert.Equal(Tags.PlayerPartner, ridge.gameObject.tag);
        Assert.Equal(leader, GameObject.FindWithTag(Tags.Player));
        Assert.Null(Find("Revive(Clone)"));
        NoErrors();
    }
}
