/*
 * Tests of the quest pop-up and the tutorial. The quest is chosen by CompletedActivities and gated
 * by level and clan size. It is started with Play and tracked through InProcess and ActivityTimer,
 * and a saved quest whose timer has passed fails on the next load. The tutorial tests follow its
 * prompts step by step and check the progress kept in UserPrefs after each stage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : GameTest
{
    const string Controls = "Canvas/InGameHud/Controlls/";

    static string Shown(string path)
    {
        return Get<Text>(path).text;
    }

    static bool Playable()
    {
        return Get<Button>("Canvas/Quest/Play").interactable;
    }

    [Fact]
    public void AStartedQuestCountsEachDrinkAndPaysItsPrize()
    {
        PlayAfterTutorial(false);
        Assert.Equal("Drink water 2 times.", Shown("Canvas/Quest/Description"));
        Assert.Equal(1f, Get<Image>("Canvas/Quest/Star1").fillAmount);
        Do("send Canvas/Quest/Play Click");
        Assert.Null(Find("Canvas/Quest"));
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        Assert.True(UserPrefs.InProcess);
        // Starting a quest sets ActivityTimer about five minutes ahead, 290 to 300 s from now.
        Assert.InRange((UserPrefs.ActivityTimer - DateTime.Now).TotalSeconds, 290, 300);

        // One drink leaves the quest open and the gems at 10. The second drink completes it, and
        // after the pop-up is closed the saved gems are 12, so the prize is 2.
        Do("axis Vertical 1", "wait 4", "axis Vertical 0", "press Drink", "wait 2");
        Assert.Null(Find("QuestComplete(Clone)"));
        Assert.Equal(10, UserPrefs.Gems);
        Do("press Drink", "wait 2");
        Assert.Equal("2", Shown("QuestComplete(Clone)/Xp"));
        Do("send QuestComplete(Clone)/QuestCompleteCross Click");
        Assert.Equal("Hunt 2 rabbits.", Shown("Canvas/Quest/Description"));
        Assert.Equal("50%", Shown("Canvas/Quest/HealthStat/Value"));
        UserPrefs.Load();
        Assert.Equal(12, UserPrefs.Gems);
        Assert.Equal(1, UserPrefs.CompletedActivities);
        Assert.False(UserPrefs.InProcess);
        Assert.True(UserPrefs.ShowAdToggle);
        NoErrors();
    }

    [Theory]
    [InlineData(4, 0, 1, "Defeat a stag.", true, false)]
    [InlineData(11, 2, 1, "Defeat 2 foxes.", false, false)]
    [InlineData(11, 2, 2, "Defeat 2 foxes.", false, true)]
    [InlineData(19, 5, 2, "Every activity is done.", false, false)]
    public void PlayWaitsForTheLevelAndTheClanSize(int done, int level, int members, string quest, bool locked, bool playable)
    {
        // Eleven completed activities at level 2 are not locked but need two members to play. Four
        // at level 0 show Locked. Nineteen show the all-done text and cannot be played.
        UserPrefs.CompletedActivities = done;
        UserPrefs.CurrentLevel = level;
        UserPrefs.ActiveClanMembers = members;
        PlayAfterTutorial(false);
        Assert.Equal(quest, Shown("Canvas/Quest/Description"));
        Assert.Equal(locked, Find("Canvas/Quest/Locked") != null);
        Assert.Equal(playable, Playable());
        NoErrors();
    }

    [Fact]
    public void ASavedQuestPastItsTimeFails()
    {
        UserPrefs.CompletedActivities = 1;
        UserPrefs.InProcess = true;
        UserPrefs.ActivityName = "Rabbit";
        // The timer is a minute in the past while the rabbit quest is in progress. After the
        // failure message, the same quest is offered again and is playable.
        UserPrefs.ActivityTimer = DateTime.Now.AddMinutes(-1);
        PlayAfterTutorial(false);
        Assert.Equal("Time is up. The activity failed.", Shown("MessagePopUp(Clone)/Message"));
        Do("send MessagePopUp(Clone)/OK Click", "wait 1");
        Assert.Equal("Hunt 2 rabbits.", Shown("Canvas/Quest/Description"));
        Assert.True(Playable());
        UserPrefs.Load();
        Assert.False(UserPrefs.InProcess);
        NoErrors();
    }

    [Fact]
    public void TheTutorialLeadsFromTheJoystickToRunningAndDrinking()
    {
        Play();
        Assert.Equal("Learn to survive: play the tutorial.", Shown("Canvas/Quest/Description"));
        Do("send Canvas/Quest/Play Click");
        Assert.Equal("Push the joystick forward to walk.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        // Each prompt advances as soon as its action is done. Walking for 0.2 s moves on to
        // sprint, and pressing Sprint moves on to the drink arrow.
        Do("axis Vertical 1", "wait 0.2");
        Assert.Equal("Press Sprint to run.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        Assert.NotNull(Find(Controls + "Sprint/Hint"));
        Do("send " + Controls + "Sprint Click");
        Assert.Equal("Follow the arrow to the water and drink.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        Assert.NotNull(Find("TutorialArrows/DrinkArrow"));
        Do("wait 4", "axis Vertical 0", "press Drink", "wait 2");
        Assert.NotNull(Find("Canvas/Tutorial/QuestComplete(Clone)"));
        Assert.Equal("Find some food and eat it.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        Assert.Null(Find("TutorialArrows/DrinkArrow"));
        Assert.NotNull(Find("TutorialArrows/EatArrow"));
        // After the drink step, TutorialQuestNumber is saved as 5 and the tutorial is still
        // unfinished.
        UserPrefs.Load();
        Assert.Equal(5, UserPrefs.TutorialQuestNumber);
        Assert.False(UserPrefs.IsTutorialFinished);
        NoErrors();
    }

    [Fact]
    public void TheLastTutorialStepsLeadToTheRealGame()
    {
        // With all earlier tutorial flags set and TutorialQuestNumber at 2, Play resumes at the
        // hunting step.
        UserPrefs.JoyStickTutorial = UserPrefs.runTutorial = UserPrefs.DrinkTutorial = true;
        UserPrefs.EatTutorial = UserPrefs.MarkDenTutorial = UserPrefs.SleepTutorial = true;
        UserPrefs.TutorialQuestNumber = 2;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Play Click");
        Assert.Equal("Follow the arrow and hunt an animal.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        // After three attacks 1.1 s apart, the prompt moves on to the electric attack.
        Do("axis Horizontal -1", "wait 1.2833", "axis Horizontal 0", "axis Vertical 1", "wait 2.5", "axis Vertical 0");
        for (int i = 0; i < 3; i++)
        {
            Do("send " + Controls + "Attack Click", "wait 1.1");
        }
        Assert.Equal("Use the electric attack on an animal.", Shown("Canvas/Tutorial/TutorialManager/Text"));
        Do("send Canvas/Tutorial/QuestComplete(Clone)/QuestCompleteCross Click", "send Canvas/Quest/Play Click",
            "send " + Controls + "ElectricAttack Click", "send Canvas/InGameHud/ElectricTarget(Clone) Click", "wait 3");
        // The electric attack on its target kills tutorialAnimals/Fox, which finishes the
        // tutorial.
        Assert.Equal("Dead", Find("tutorialAnimals/Fox").tag);
        Assert.True(UserPrefs.IsTutorialFinished);

        // Closing the last pop-up removes the tutorial canvas and animals and leaves no PopUp
        // component anywhere. It also shows the controls and the first real quest.
        Do("send Canvas/Tutorial/QuestComplete(Clone)/QuestCompleteCross Click");
        Assert.Null(Find("Canvas/Tutorial"));
        Assert.DoesNotContain(Engine.SceneObjects(), go => go.GetComponent<PopUp>() != null);
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/InGameHud/Controlls").alpha);
        Assert.Null(Find("tutorialAnimals"));
        Assert.NotNull(Find("AllAnimals"));
        Assert.Equal("Drink water 2 times.", Shown("Canvas/Quest/Description"));
        // After Restart the tutorial stays gone and TutorialQuestNumber reads 100.
        Restart();
        Assert.Null(Find("Canvas/Tutorial"));
        Assert.NotNull(Find("AllAnimals/Rabbit"));
        Assert.Equal(100, UserPrefs.TutorialQuestNumber);
        NoErrors();
    }
}
