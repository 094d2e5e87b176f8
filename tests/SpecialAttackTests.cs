/*
 * Tests the power and electric special attacks: their counts, their locked state, buying them with
 * gems and picking them up. PlayWith writes the gem and attack counts into UserPrefs before the
 * game starts. Saved reloads UserPrefs and reads a public static field by name through reflection,
 * so each count check is made against stored data rather than the live value. An attack counts as
 * locked only when its button is not interactable and its lock child exists. Several tests turn
 * AllAnimals 90 degrees about Y before attacking, and the marked-target counts depend on that
 * layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class SpecialAttackTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls/";

    void PlayWith(int gems, int power, int electric)
    {
        UserPrefs.Gems = gems;
        UserPrefs.PowerAttack = power;
        UserPrefs.ElectricAttack = electric;
        PlayAfterTutorial();
    }

    static bool Locked(string attack)
    {
        return !Get<Button>(Controls + attack).interactable && Find(Controls + attack + "/lock") != null;
    }

    static int Saved(string key)
    {
        UserPrefs.Load();
        // The key must name a public static int field of UserPrefs. Otherwise GetField returns
        // null and the call throws, or the cast fails.
        return (int)typeof(UserPrefs).GetField(key).GetValue(null);
    }

    [Fact]
    public void PowerAttackSpendsACountMarksTheAnimalAndTheFinisherKillsIt()
    {
        PlayWith(10, 1, 1);
        Find("AllAnimals").transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject rabbit = Find("AllAnimals/Rabbit");
        Transform player = GameObject.FindWithTag(Tags.Player).transform;
        SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
        Assert.False(Locked("PowerAttack"));
        Walk(0f, 2.4f);
        Do("send " + Controls + "PowerAttack Click");
        // The count drops to 0 and the button locks at once, before the attack has finished.
        Assert.Equal(0, UserPrefs.PowerAttack);
        Assert.True(Locked("PowerAttack"));
        // Three animals are marked, the camera switches to the rabbit, and the controls are faded
        // out.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag(Tags.ElectricTarget).Length);
        Assert.Same(rabbit.transform, follow.target);
        Assert.Equal(0f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);

        Do("wait 0.5");
        Vector3 p1 = Camera.main.WorldToScreenPoint(rabbit.transform.FindChild("p1").position);
        // The tap marker is expected on the screen position of the rabbit's p1 child, within one
        // pixel.
        Assert.True(Vector3.Distance(p1, Get<Image>("Canvas/InGameHud/PowerAttackTarget(Clone)").rectTransform.position) < 1f);
        // Two taps kill the rabbit. One mark is left, and time is slowed to 0.01.
        Do("send Canvas/InGameHud/PowerAttackTarget(Clone) Click", "send Canvas/InGameHud/PowerAttackTarget(Clone) Click");
        Assert.Equal(Tags.Dead, rabbit.tag);
        Assert.Single(GameObject.FindGameObjectsWithTag(Tags.ElectricTarget));
        // XP is expected to rise by the kill reward plus between 6 and 12.
        Assert.InRange(UserPrefs.CurrentLevelXP, Constants.XpKillAnimal + 6f, Constants.XpKillAnimal + 12f);
        Assert.Equal(0.01f, Time.timeScale);

        // After 5 s time runs normally again, the player stands at the rabbit, the marks are gone,
        // and the camera and controls are restored.
        Do("wait 5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(rabbit.transform.position, player.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.ElectricTarget));
        Assert.Same(player.FindChild("FollowTarget"), follow.target);
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        Assert.Equal(0, Saved("PowerAttack"));
        NoErrors();
    }

    [Fact]
    public void ElectricAttackMarksTheAnimalsInSightAndDashesToTheChosenOne()
    {
        PlayWith(10, 1, 2);
        Find("AllAnimals").transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject rabbit = Find("AllAnimals/Rabbit");
        Transform player = GameObject.FindWithTag(Tags.Player).transform;
        Do("send " + Controls + "ElectricAttack Click");
        Assert.Equal("electric-attack-p", Get<Image>(Controls + "ElectricAttack").sprite.name);
        // The marks are compared in order, so this relies on the order in which
        // FindGameObjectsWithTag returns them.
        string[] marked = GameObject.FindGameObjectsWithTag(Tags.ElectricTarget).Select(m => m.GetComponent<ElectricAttakMarkTarget>().Target.name).ToArray();
        Assert.Equal(new[] { "Rabbit", "Fox", "Leopard" }, marked);

        // The first ElectricTarget(Clone) found is expected to be the rabbit's. After 0.2 s the
        // player has dashed to within 9 units of it.
        Do("send Canvas/InGameHud/ElectricTarget(Clone) Click", "wait 0.2");
        Assert.InRange(Vector3.Distance(rabbit.transform.position, player.position), 0f, 9f);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.ElectricTarget));
        Assert.Equal("electric-attack-up", Get<Image>(Controls + "ElectricAttack").sprite.name);
        // The rabbit is still an Enemy right after the dash. Slow motion starts within 0.3 s, and
        // 2.1 s after that the rabbit is dead and time is back to 1.
        Assert.Equal(Tags.Enemy, rabbit.tag);
        Do("wait 0.3");
        Assert.Equal(0.01f, Time.timeScale);
        Do("wait 2.1");
        Assert.Equal(Tags.Dead, rabbit.tag);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        // Starting from 2, one use leaves 1 stored. A second use, with two animals left to mark,
        // brings the count to 0 and locks the button.
        Assert.Equal(1, Saved("ElectricAttack"));
        Do("send " + Controls + "ElectricAttack Click");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(Tags.ElectricTarget).Length);
        Do("send Canvas/InGameHud/ElectricTarget(Clone) Click", "wait 2.6");
        Assert.Equal(0, Saved("ElectricAttack"));
        Assert.True(Locked("ElectricAttack"));
        NoErrors();
    }

    [Fact]
    public void APowerAttackThatKillsTheBossGivesItsXpAndRemovesIt()
    {
        const string Marker = "send Canvas/InGameHud/PowerAttackTarget(Clone) Click";
        PlayWith(0, 2, 0);
        GameObject boss = Find("AllAnimals/WolfMaleBoss");
        Walk(180f, 19.5f);
        // Two power attacks are used: three taps in the first and one in the second finish the
        // boss, which reports 200 XP on the level-up pop-up.
        Do("send " + Controls + "PowerAttack Click", "wait 0.5", Marker, Marker, Marker, "wait 5",
            "send " + Controls + "PowerAttack Click", "wait 0.5", Marker);
        Assert.Equal(Tags.Dead, boss.tag);
        Assert.Equal("200", Get<Text>("LevelUp(Clone)/Xp").text);
        Do("send LevelUp(Clone)/OK Click", "wait 3.5");
        // Assert.False on a GameObject uses Unity's bool conversion, which is false once the
        // object has been destroyed.
        Assert.False(boss);
        NoErrors();
    }

    [Theory]
    [InlineData("PowerAttack", 5, "Buy Power Attack for 5 Gems")]
    [InlineData("ElectricAttack", 10, "Buy Electric Attack for 10 Gems")]
    public void ALockedAttackIsBoughtWithGems(string attack, int price, string offer)
    {
        // Twelve gems cover either price. The stored gems end at 12 − 5 = 7 or 12 − 10 = 2, and
        // only the bought attack's count becomes 1.
        PlayWith(12, 0, 0);
        Assert.True(Locked(attack));
        Do("send " + Controls + attack + "/lock Click", "wait 0.1");
        Assert.Equal(offer, Get<Text>("Buy(Clone)/Xp").text);
        Do("send Buy(Clone)/Buy Click");
        Assert.Null(Find("Buy(Clone)"));
        Assert.NotNull(Find("Unlocked Successfully(Clone)"));
        Assert.False(Locked(attack));
        Assert.Equal(12 - price, Saved("Gems"));
        Assert.Equal(1, Saved(attack));
        Assert.Equal(0, Saved(attack == "PowerAttack" ? "ElectricAttack" : "PowerAttack"));
        NoErrors();
    }

    [Fact]
    public void BuyingWithTooFewGemsKeepsTheAttackLocked()
    {
        // Four gems are below the 5-gem price, so OutOfGems is shown and nothing stored changes.
        PlayWith(4, 0, 0);
        Do("send " + Controls + "PowerAttack/lock Click", "wait 0.1", "send Buy(Clone)/Buy Click");
        Assert.NotNull(Find("OutOfGems(Clone)"));
        Assert.True(Locked("PowerAttack"));
        Assert.Equal(4, Saved("Gems"));
        Assert.Equal(0, Saved("PowerAttack"));
        NoErrors();
    }

    [Theory]
    [InlineData("PowerAttack", 45f)]
    [InlineData("ElectricAttack", -45f)]
    public void APickupAddsAnAttackAndUnlocksItsButton(string attack, float yaw)
    {
        PlayWith(0, 0, 0);
        // Walking at this yaw is expected to reach the matching pickup, which then disappears and
        // stores a count of 1.
        Walk(yaw, 3.3f);
        Assert.Null(Find(attack + "Pickup"));
        Assert.False(Locked(attack));
        Assert.Equal(1, Saved(attack));
        NoErrors();
    }
}
