/*
 * Checks several world behaviours during play. Animals wake or sleep after a map teleport, boss
 * music follows the boss area, and the camera pulls in near a rock. Den signs and tutorial arrows
 * turn themselves, hit effects expire, and a cub can be grabbed. Each test moves the player with
 * Walk or axis steps, waits, and then inspects components found by path. Awake folds an animal's
 * BehaviorTree, NavMeshAgent and Animator enabled flags into one string, so a single assertion
 * covers all three.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class SmallPartsTests : GameTest
{
    const string Grab = "Canvas/InGameHud/Controlls/Grab";

    /// <summary>
    /// Gives a string such as "True True True". The tests only expect all three flags on or all
    /// three off.
    /// </summary>
    static string Awake(string path)
    {
        GameObject animal = Find(path);
        return $"{animal.GetComponent<BehaviorTree>().enabled} {animal.GetComponent<NavMeshAgent>().enabled} {animal.GetComponent<Animator>().enabled}";
    }

    [Fact]
    public void TeleportWakesTheAnimalsNearAndPutsThoseLeftBehindToSleep()
    {
        PlayAfterTutorial();
        Assert.Equal("True True True", Awake("AllAnimals/Rabbit"));
        Assert.Equal("False False False", Awake("AllAnimals/Stag"));
        // Clicking the stag's blip on the level map teleports the player there, so the stag wakes
        // and the rabbit near the start goes to sleep.
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/MapTab Click",
            "send Canvas/MainMenu/Map/LevelMap/Scroll/MapImage/StagBlip Click", "wait 1");
        Assert.Equal("True True True", Awake("AllAnimals/Stag"));
        Assert.Equal("False False False", Awake("AllAnimals/Rabbit"));
        // The minimap camera is expected at a fixed world position after the teleport.
        Assert.Equal(new Vector3(120, 100, 80), Find("MiniMapCamera").transform.position);
        NoErrors();
    }

    [Fact]
    public void BossMusicPlaysOnlyWhileThePlayerIsInTheBossArea()
    {
        PlayAfterTutorial();
        AudioSource music = Get<AudioSource>("WolfMaleBossArea");
        // Walking to the edge of the boss area wakes the boss, but the music must not start until
        // the player walks in.
        Walk(180, 12);
        Assert.Equal("True True True", Awake("AllAnimals/WolfMaleBoss"));
        Assert.False(music.isPlaying);
        Do("axis Vertical 1", "wait 4");
        Assert.True(music.isPlaying);
        // Twelve more seconds of walking carries the player out again, and the music is expected
        // to stop.
        Do("wait 12", "axis Vertical 0");
        Assert.False(music.isPlaying);
        NoErrors();
    }

    [Fact]
    public void CameraMovesInWhileItTouchesARockAndBackAfter()
    {
        PlayAfterTutorial();
        SmoothFollow follow = Get<SmoothFollow>("Main Camera");
        Walk(-45, 11);
        // The resting follow distance is 8. Touching the rock should shorten it to between 3 and
        // 6, and leaving should bring it back close to 8.
        Assert.Equal(8f, follow.distance);
        Do("axis Vertical 1", "wait 2");
        Assert.InRange(follow.distance, 3f, 6f);
        Do("wait 4", "axis Vertical 0");
        Assert.InRange(follow.distance, 7.8f, 8f);
        NoErrors();
    }

    [Fact]
    public void DenSignsTurnWithTheCamera()
    {
        PlayAfterTutorial();
        Walk(90, 0);
        Do("wait 1");
        Transform sign = Find("DenArea2/Sign").transform, camera = Camera.main.transform;
        // The camera must first have turned away from world forward, so a sign that never rotated
        // could not pass the two checks after this.
        Assert.True(Vector3.Angle(camera.forward, Vector3.forward) > 30f);
        Assert.True(Vector3.Angle(camera.forward, sign.forward) < 0.1f);
        Assert.True(Vector3.Angle(camera.up, sign.up) < 0.1f);
        NoErrors();
    }

    [Fact]
    public void TutorialArrowFollowsThePlayerAndPointsAtTheWater()
    {
        UserPrefs.JoyStickTutorial = UserPrefs.runTutorial = true;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Play Click");
        Walk(90, 2);
        Do("wait 1");
        Transform arrow = Find("TutorialArrows/DrinkArrow").transform;
        Vector3 player = GameObject.FindWithTag(Tags.Player).transform.position;
        // The drink arrow follows the player at height 3 and points at (0, -5, 20) within one
        // degree, while the arrow on the player model stays hidden.
        Assert.Equal(new Vector3(player.x, 3, player.z), arrow.position);
        Assert.True(arrow.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.True(Vector3.Angle(arrow.forward, new Vector3(0, -5, 20) - arrow.position) < 1f);
        Assert.False(Find("Ridge/TutorialArrow/ArrowMesh").GetComponent<MeshRenderer>().enabled);
        NoErrors();
    }

    [Fact]
    public void HitFlashHidesAndBloodGoesAfterTheirTime()
    {
        PlayAfterTutorial();
        // Runs twice to show the effects appear again on a second attack. Each one is present at
        // 0.9 s and gone by 1.1 s.
        for (int i = 0; i < 2; i++)
        {
            Do("send AllAnimals/Rabbit Attack", "wait 0.9");
            Assert.NotNull(Find("AllAnimals/Rabbit/HitEffect"));
            Assert.NotNull(Find("Ridge/Blood(Clone)"));
            Do("wait 0.2");
            Assert.Null(Find("AllAnimals/Rabbit/HitEffect"));
            Assert.Null(Find("Ridge/Blood(Clone)"));
        }
        NoErrors();
    }

    [Fact]
    public void GrabbingACubCarriesItUntilReleasedAndOnlyInReach()
    {
        UserPrefs.hasCub = true;
        PlayAfterTutorial();
        GameObject cub = GameObject.FindWithTag(Tags.Cub);
        Walk(116.6f, 4);
        // Out of reach the Grab button does not exist. It only appears after the player walks up
        // to the cub.
        Assert.Null(Find(Grab));
        Do("axis Vertical 1", "wait 1.5", "axis Vertical 0", "send " + Grab + " Click");
        // While grabbed, the cub hangs under DragPoint with its behaviour tree off, so it moves
        // with the player and stays within 2 units.
        Assert.Equal("DragPoint", cub.transform.parent.name);
        Assert.False(cub.GetComponent<BehaviorTree>().enabled);
        Walk(0, 2);
        Transform player = GameObject.FindWithTag(Tags.Player).transform;
        Assert.True(Vector3.Distance(cub.transform.position, player.position) < 2f);
        Do("send " + Grab + " Click");
        Assert.Null(cub.transform.parent);
        Assert.True(cub.GetComponent<BehaviorTree>().enabled);
        Walk(0, 2);
        // After release the cub is left more than 5 units behind, and the button disappears again.
        Assert.True(Vector3.Distance(cub.transform.position, player.position) > 5f);
        Assert.Null(Find(Grab));
        NoErrors();
    }
}
