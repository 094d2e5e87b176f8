/*
 * Combat tests in the game scene. The player attacks animals through the HUD Attack button, and a
 * boss wolf attacks the player when Attack is sent to it directly. The tests check the enemy
 * health bar, the XP awarded, the dead-animal buttons and respawns inside a spawn area. They also
 * check what happens to the clan and the Revive pop-up when the leader dies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class HuntingTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls/";
    const string Bar = "EnemyHealthBar(Clone)/HealthBar/";

    [Theory]
    [InlineData("Rabbit", -90f, 2.7f, Tags.Dead, "Eat", -25f, 0f, false)]
    [InlineData("Rabbit", -90f, 2.7f, Tags.Dead, "Store", -25f, 0f, true)]
    [InlineData("Leopard", -135f, 5.1f, "JoinClan", "JoinClan", -80f, -60f, true)]
    public void HuntingAnAnimalInRangeEmptiesItsBarsGivesXpAndItRespawnsInItsArea(string animal, float yaw, float walk, string deadTag, string button, float areaX, float areaZ, bool gone)
    {
        PlayAfterTutorial();
        GameObject prey = Find("AllAnimals/" + animal);
        Walk(yaw, walk);
        Do("send " + Controls + "Attack Click");
        // After one hit the bar fill is 0 with one point left, and XP is between 3 and 6.
        Assert.Equal(0f, Get<Image>(Bar + "Fill").fillAmount);
        Assert.Equal(1f, Get<Image>(Bar + "Point1").alpha);
        Assert.Equal(0f, Get<Image>(Bar + "Point2").alpha);
        Assert.InRange(UserPrefs.CurrentLevelXP, 3f, 6f);
        Assert.Equal(Tags.Enemy, prey.tag);

        // A second hit 0.5 s later does not kill. A third one 0.6 s after that does, adding
        // XpKillAnimal on top of the hit XP.
        Do("wait 0.5", "send " + Controls + "Attack Click");
        Assert.Equal(Tags.Enemy, prey.tag);
        Do("wait 0.6", "send " + Controls + "Attack Click", "wait 0.1");
        Assert.Equal(deadTag, prey.tag);
        Assert.InRange(UserPrefs.CurrentLevelXP, Constants.XpKillAnimal + 6f, Constants.XpKillAnimal + 12f);
        Assert.Null(Find("EnemyHealthBar(Clone)"));
        Assert.NotNull(Find(Controls + button));
        // Clicking the action button in the gone cases removes the corpse.
        if (gone)
        {
            Do("send " + Controls + button + " Click");
        }

        Do("wait 8");
        // The original prey is a child of AllAnimals, so requiring no parent picks out the
        // respawned copy. For the Leopard, x must lie in -100..-61 and z in -100..-21.
        GameObject fresh = GameObject.FindGameObjectsWithTag(Tags.Enemy).Single(a => a.name == animal && a.transform.parent == null);
        Assert.InRange(fresh.transform.position.x, areaX - 20f, areaX + 19f);
        Assert.InRange(fresh.transform.position.z, areaZ - 40f, areaZ + 39f);
        // A destroyed GameObject converts to false, so the gone cases expect a null tag. The Eat
        // case expects the corpse to keep its dead tag.
        Assert.Equal(gone ? null : deadTag, prey ? prey.tag : null);
        NoErrors();
    }

    [Fact]
    public void AttackingWithNothingInRangeHitsNothing()
    {
        PlayAfterTutorial();
        Do("send " + Controls + "Attack Click", "wait 1");
        Assert.Equal(0f, UserPrefs.CurrentLevelXP);
        Assert.Null(Find("EnemyHealthBar(Clone)"));
        Assert.True(GameObject.FindGameObjectsWithTag(Tags.Enemy).All(a => a.GetComponent<Charactor>().getHealth() == a.GetComponent<Charactor>().Health));
        NoErrors();
    }

    [Fact]
    public void AnAnimalWoundsThePlayerAndTheFallenLeaderPassesTheLeadToAPartner()
    {
        Play();
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.PlayerRecord["2"] = "Shadow3|Shadow|F|(5, 0, 5)|FFFFFF";
        UserPrefs.ActiveClanMembers = 2;
        UserPrefs.Save();
        // Restart makes the saved second clan member load into the scene.
        Restart();
        GameObject leader = GameObject.FindWithTag(Tags.Player);
        Do("send Canvas/Quest/Quit Click", "send AllAnimals/WolfMaleBoss Attack");
        Assert.Equal(0.8f, Get<Image>("Canvas/InGameHud/TopStats/Health").fillAmount, 2);
        Assert.NotNull(Find("Canvas/InGameHud/StatusHud/BloodSplash"));
        Do("wait 1");
        Assert.Null(Find("Canvas/InGameHud/StatusHud/BloodSplash"));

        // Six wolf attacks in total kill the leader. Control then passes to the partner, who gets
        // the Player tag, the camera target and a full health bar.
        Do("send AllAnimals/WolfMaleBoss Attack", "send AllAnimals/WolfMaleBoss Attack", "send AllAnimals/WolfMaleBoss Attack",
            "send AllAnimals/WolfMaleBoss Attack", "send AllAnimals/WolfMaleBoss Attack", "wait 0.1");
        Assert.Equal("deadPlayer", leader.tag);
        GameObject partner = GameObject.FindWithTag(Tags.Player);
        Assert.Equal("Shadow", partner.name);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.PlayerPartner));
        Assert.Same(partner.transform.FindChild("FollowTarget"), Camera.main.GetComponent<SmoothFollow>().target);
        Assert.Equal(1f, Get<Image>("Canvas/InGameHud/TopStats/Health").fillAmount);
        // While a partner is alive, no Revive pop-up appears even after 7 s.
        Do("wait 7");
        Assert.Null(Find("Revive(Clone)"));
        NoErrors();
    }

    [Fact]
    public void ALeaderKilledWithNoPartnerLeftGetsTheRevivePopUp()
    {
        PlayAfterTutorial();
        for (int i = 0; i < 6; i++)
        {
            Do("send AllAnimals/WolfMaleBoss Attack");
        }
        Assert.Equal("deadPlayer", Find("Ridge").tag);
        // The Revive pop-up is expected between 5.9 and 6.1 s after the killing blow.
        Do("wait 5.9");
        Assert.Null(Find("Revive(Clone)"));
        Do("wait 0.2");
        Assert.NotNull(Find("Revive(Clone)"));
        NoErrors();
    }
}
