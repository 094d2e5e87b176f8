/*
 * Movement tests in the game scene. The constructor plays, closes the quest pop-up and keeps the
 * player's Transform. xUnit builds a new instance for each test, so each one starts from the same
 * spawn. Covered measures straight-line distance across a run of script lines, Stamina reads the
 * Speed bar and Near compares positions within 0.01.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class MovementTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls/";
    readonly Transform player;

    public MovementTests()
    {
        Play();
        Do("send Canvas/Quest/Quit Click");
        player = GameObject.FindWithTag(Tags.Player).transform;
    }

    static float Stamina()
    {
        return Get<Image>("Canvas/InGameHud/TopStats/Speed").fillAmount;
    }

    static string SprintSprite()
    {
        return Get<Image>(Controls + "Sprint").sprite.name;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    float Covered(params string[] lines)
    {
        Vector3 from = player.position;
        Do(lines);
        return Vector3.Distance(from, player.position);
    }

    [Fact]
    public void WalkingAndSprintingSpendStaminaAndTheCameraFollows()
    {
        Assert.InRange(Covered("axis Vertical 1", "wait 1"), 3.7f, 4.1f);
        // The camera sits 4.5 up and 8 back from the player, and one second of walking leaves
        // stamina full.
        Near(player.position + new Vector3(0, 4.5f, -8f), Camera.main.transform.position);
        Assert.Equal(1f, Stamina());

        // Sprinting roughly doubles the one-second distance, switches the button to run-p and
        // drains some stamina.
        Assert.InRange(Covered("send " + Controls + "Sprint Click", "wait 1"), 7.5f, 8.1f);
        Assert.Equal("run-p", SprintSprite());
        Assert.InRange(Stamina(), 0.9f, 0.99f);
        Near(player.position + new Vector3(0, 4.5f, -8f), Camera.main.transform.position);

        // Turning sprint off and standing for a second refills stamina.
        Do("send " + Controls + "Sprint Click", "axis Vertical 0", "wait 1");
        Assert.Equal("run-up", SprintSprite());
        Assert.Equal(1f, Stamina());
        NoErrors();
    }

    [Fact]
    public void RunningOutOfStaminaEndsTheSprint()
    {
        // Sprint lasts through 30 s of running but ends within the next 6 s. After that, speed is
        // back in the walking range.
        Do("send " + Controls + "Sprint Click", "axis Horizontal 1", "axis Vertical 1", "wait 30");
        Assert.Equal("run-p", SprintSprite());
        Do("wait 6");
        Assert.Equal("sprint-up", SprintSprite());
        Assert.InRange(Covered("axis Horizontal 0", "wait 1"), 3.7f, 4.1f);
        NoErrors();
    }

    [Fact]
    public void WaterEndsTheSprintAndSlowsThePlayerToASwim()
    {
        // Two seconds of sprinting straight ahead reach water. The Sprint button gives way to
        // Drink, the player swims 1.8 to 1.95 units a second and the Sneak parameter reads 1.
        Do("send " + Controls + "Sprint Click", "axis Vertical 1", "wait 2");
        Assert.Null(Find(Controls + "Sprint"));
        Assert.NotNull(Find(Controls + "Drink"));
        Assert.InRange(Covered("wait 1"), 1.8f, 1.95f);
        Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("Sneak"));
        Do("wait 8");
        Assert.NotNull(Find(Controls + "Sprint"));
        Assert.Equal("sprint-up", SprintSprite());
        Assert.Equal(0f, player.GetComponent<Animator>().GetFloat("Sneak"));
        NoErrors();
    }

    [Fact]
    public void SneakingInTheSneakAreaIsSlowForwardsAndBackwards()
    {
        // The turn and walk bring the player into the sneak area. The Sneak button shows only
        // after a further 1.5 s.
        Do("axis Horizontal 1", "wait 2.57", "axis Horizontal 0", "axis Vertical 1", "wait 4");
        Assert.Null(Find(Controls + "Sneak"));
        Do("wait 1.5");
        Do("send " + Controls + "Sneak Click");
        Assert.InRange(Covered("wait 1"), 1.8f, 1.95f);
        Assert.Equal(0.5f, player.GetComponent<Animator>().GetFloat("Sneak"));
        // Sneaking backwards is slower than forwards, at 1.45 to 1.55 units a second.
        Assert.InRange(Covered("axis Vertical -1", "wait 1"), 1.45f, 1.55f);
        NoErrors();
    }

    [Fact]
    public void IdlingTenSecondsRestsUntilTheStickIsPushed()
    {
        Controller controller = player.GetComponent<Controller>();
        // Rest begins between 9.5 and 10.5 s after the stick is released. Pushing the stick again
        // ends the rest and moves the player.
        Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 9.5");
        Assert.False(controller.isResting);
        Do("wait 1");
        Assert.True(controller.isResting);
        Assert.True(controller.FlyEffect.activeSelf);
        Assert.True(player.GetComponent<Animator>().GetBool("Rest"));
        Do("axis Vertical 1", "wait 1");
        Assert.False(controller.isResting);
        Assert.True(player.position.z > 4f);
        NoErrors();
    }

    [Fact]
    public void APartnerLeavingTheWaterLeavesThePlayersElectricAttackButton()
    {
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.PlayerRecord["2"] = "Shadow3|Shadow|F|(0.0, 0.0, 20.0)|FFFFFF";
        UserPrefs.ActiveClanMembers = 2;
        UserPrefs.Save();
        Restart();
        // The partner starts at (0, 0, 20). After teleporting home it stands at (17, 0, 0), and
        // the player keeps the ElectricAttack button.
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/MapTab Click",
            "send Canvas/MainMenu/Map/LevelMap/Scroll/MapImage/HomeBlip1 Click", "wait 2");
        Assert.Equal(new Vector3(17, 0, 0), Find("Shadow").transform.position);
        Assert.NotNull(Find(Controls + "ElectricAttack"));
        NoErrors();
    }

    [Fact]
    public void ADragOnTheTouchPanelTurnsTheCameraAndAPinchZoomsIt()
    {
        SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
        // A drag starting at x 1300 leaves RotationY at 0, while the same drag at x 600 turns the
        // camera by 2. A bare touch line ends the gesture.
        Do("touch 1300 300", "touch 1420 300", "touch");
        Assert.Equal(0f, follow.RotationY);

        Do("touch 600 300", "touch 720 300", "wait 1", "touch", "wait 2");
        Assert.Equal(2f, follow.RotationY);
        Near(Quaternion.Euler(0, 2f, 0) * new Vector3(0, 0, -8f) + new Vector3(0, 4.5f, 0), Camera.main.transform.position);

        // Two fingers spreading from 200 to 400 apart set the follow distance to 6.
        Do("touch 500 300 700 300", "touch 400 300 800 300", "touch");
        Assert.Equal(6f, follow.distance);
        NoErrors();
    }
}
