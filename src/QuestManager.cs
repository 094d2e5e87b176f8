/*
 * Builds the activity table once in Awake, then runs one activity at a time. setQuest picks the
 * first row not yet done and fills the quest panel. PlayActivity starts that row with a deadline,
 * CheckCompletedActivity counts game events against it and pays gems, and Update fails it once the
 * deadline passes. Running state (InProcess, ActivityName, ActivityTimer, CompletedActivities)
 * lives in UserPrefs and is saved on each change. The count of events so far lives only on the
 * row's ActivityInfo and restarts at 0 on each start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the activities (quests). The table is kept in level order and is done in that order:
/// UserPrefs.CompletedActivities counts the rows already done. The quest panel (questStat) carries
/// the ActivityInfo that shows the current row and its ActivityUIControl.
/// </summary>
public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// TutorialManager also uses this path for its step pop-up.
    /// </summary>
    public const string QuestCompletePopUp = "UI/QuestComplete";

    public QuestStat questStat;

    private List<ActivityInfo> activities = new List<ActivityInfo>();
    private ActivityInfo current;

    void Awake()
    {
        // The rows are ActivityInfo components on this child object, one component per row.
        GameObject table = new GameObject("Activities");
        table.transform.SetParent(transform);

        // Category, name, level, count, gems, seconds, detail, stars, health, hunger, clan size, female.
        AddActivity(table, "Survival", "Water", 0, 2, 2, 300, "Drink water 2 times.", 1f, 0f, 0f, 1, false);
        AddActivity(table, "Survival", "Rabbit", 0, 2, 3, 600, "Hunt 2 rabbits.", 1f, 0.5f, 0f, 1, false);
        AddActivity(table, "Survival", "Big Rocks", 0, 1, 3, 600, "Mark the den at Big Rocks.", 1f, 0f, 0f, 1, false);
        AddActivity(table, "Survival", "FindPowerAtack", 0, 1, 3, 600, "Find a power attack.", 1f, 0f, 0f, 1, false);
        AddActivity(table, "Fight", "Stag", 1, 1, 5, 600, "Defeat a stag.", 1.5f, 0.7f, 0f, 1, false);
        AddActivity(table, "Survival", "FindElectricAtack", 1, 1, 4, 600, "Find an electric attack.", 1.5f, 0f, 0f, 1, false);
        AddActivity(table, "Clan", "Join", 1, 1, 5, 900, "Make an animal join your clan.", 1.5f, 0.5f, 0f, 1, false);
        AddActivity(table, "Fight", "PowerAttack", 1, 1, 5, 600, "Finish an animal with a power attack.", 1.5f, 0.5f, 0f, 1, false);
        AddActivity(table, "Survival", "ElectricAttack", 2, 1, 5, 600, "Strike an animal with an electric attack.", 2f, 0.5f, 0f, 1, false);
        AddActivity(table, "Survival", "Ice Cave", 2, 1, 5, 600, "Mark the den at Ice Cave.", 2f, 0f, 0.3f, 1, false);
        AddActivity(table, "Clan", "Unlock", 2, 1, 5, 900, "Unlock a clan member in the clan menu.", 2f, 0f, 0f, 1, false);
        AddActivity(table, "Fight", "Fox", 2, 2, 6, 900, "Defeat 2 foxes.", 2f, 0.7f, 0f, 2, false);
        AddActivity(table, "Clan", "Mate", 3, 1, 8, 900, "Mate with a female of your clan.", 2.5f, 0f, 0f, 2, true);
        AddActivity(table, "Survival", "Deer", 3, 3, 6, 900, "Hunt 3 deer.", 2.5f, 0.5f, 0.3f, 2, false);
        AddActivity(table, "Clan", "Hatch", 3, 1, 8, 900, "Hatch a kid.", 2.5f, 0f, 0f, 2, true);
        AddActivity(table, "Survival", "Old Pines", 4, 1, 6, 900, "Mark the den at Old Pines.", 2.5f, 0f, 0.3f, 2, false);
        AddActivity(table, "Clan", "RaiseKid", 4, 1, 8, 900, "Raise a kid.", 3f, 0f, 0f, 2, true);
        AddActivity(table, "Fight", "Bear", 4, 1, 10, 900, "Defeat a bear.", 3f, 0.8f, 0.5f, 2, false);
        AddActivity(table, "Clan", "Kid", 5, 1, 10, 900, "Grow a kid or add it to your clan.", 3f, 0f, 0f, 2, false);
    }

    void AddActivity(GameObject table, string category, string name, int level, int count, int prize, double seconds, string detail, float stars, float health, float hunger, int clanMembers, bool female)
    {
        ActivityInfo activity = table.AddComponent<ActivityInfo>();
        activity.Catagory = category;
        activity.Name = name;
        activity.PlayerLevel = level;
        activity.MaxNumber = count;
        activity.Prize = prize;
        activity.CompeleteTime = seconds;
        activity.Detail = detail;
        activity.CurrentStars = stars;
        activity.RequiredHealth = health;
        activity.RequiredHunger = hunger;
        activity.RequiredClanMembers = clanMembers;
        activity.RequiredGender = female;
        // The row number is its index, so the order of the calls above sets the completion order.
        // Inserting or moving a row changes which rows a saved CompletedActivities counts as done.
        activity.ActivityNumber = activities.Count;
        activities.Add(activity);
    }

    void Update()
    {
        // Paused time (menus, pop-ups) is added to ActivityTimer on resume, so it is not checked then;
        // nor before the player's health is set (Controller.setHelathForAll), which the next quest's checks read.
        if (UserPrefs.InProcess && Time.timeScale > 0 && System.DateTime.Now > UserPrefs.ActivityTimer
            && GameObject.FindWithTag(Tags.Player) && GameObject.FindWithTag(Tags.Player).GetComponent<Controller>().PlayerHealth)
        {
            // A failed activity leaves CompletedActivities unchanged, so the same row is offered
            // again.
            EndActivity();
            GetComponent<LevelManager>().ShowPopup("Time is up. The activity failed.");
            SingletonForScripts<UIReferenceManager>.Instance.ShowQuest();
        }
    }

    public void setQuest()
    {
        current = null;
        foreach (ActivityInfo activity in activities)
        {
            // Example: CompletedActivities 3 marks rows 0 to 2 done and makes row 3
            // (FindPowerAtack) current.
            activity.isQuestCompleted = activity.ActivityNumber < UserPrefs.CompletedActivities;
            if (current == null && !activity.isQuestCompleted)
            {
                current = activity;
            }
        }

        // The panel holds its own ActivityInfo. CopyActivity fills it from the row, and readiness
        // for the Play button is checked against that copy.
        ActivityInfo shown = questStat.GetComponent<ActivityInfo>();
        ActivityUIControl panel = questStat.GetComponent<ActivityUIControl>();
        // The stat rows start hidden in every branch, so the tutorial and all-done views show
        // none.
        panel.HealthStat.SetActive(false);
        panel.HungerStat.SetActive(false);
        panel.ClanStat.SetActive(false);

        if (!UserPrefs.IsTutorialFinished)
        {
            panel.DescriptionText.text = "Learn to survive: play the tutorial.";
            panel.Locked.SetActive(false);
            panel.Selected.SetActive(false);
            // Before the tutorial is finished, the Play button stays on, because PlayActivity then
            // opens the tutorial instead.
            panel.PlayBtn.GetComponent<Button>().interactable = true;
            return;
        }

        if (current == null)
        {
            panel.DescriptionText.text = "Every activity is done.";
            panel.Locked.SetActive(false);
            panel.Selected.SetActive(false);
            panel.PlayBtn.GetComponent<Button>().interactable = false;
            return;
        }

        shown.CopyActivity(current);
        panel.Init(shown);
        // The row is locked when its level is above the player's, for example Stag (level 1) while
        // CurrentLevel is 0.
        panel.Locked.SetActive(current.PlayerLevel > UserPrefs.CurrentLevel);
        panel.Selected.SetActive(UserPrefs.InProcess && UserPrefs.ActivityName == current.Name);
        panel.PlayBtn.GetComponent<Button>().interactable = IsReady(shown);
    }

    /// <summary>
    /// A row is ready only when no activity is running, the level is reached and every requirement
    /// is met. The gender check applies only to rows with RequiredGender set, and the kid check
    /// only to RaiseKid and Kid.
    /// </summary>
    bool IsReady(ActivityInfo activity)
    {
        return !UserPrefs.InProcess
            && activity.PlayerLevel <= UserPrefs.CurrentLevel
            && activity.PlayerHealthCheck()
            && activity.PlayerHungerCheck()
            && activity.ClanMemberCountCheck()
            && (!activity.RequiredGender || activity.ClanMemberGenderCheck())
            && ((activity.Name != "RaiseKid" && activity.Name != "Kid") || activity.PlayerHasKidCheck());
    }

    /// <summary>
    /// Play button of the quest panel. Until the tutorial is finished it leads into the tutorial.
    /// </summary>
    public void PlayActivity()
    {
        if (!UserPrefs.IsTutorialFinished)
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideQuest();
            GetComponent<PlyerSaveData>().LoadControlTutorial();
            return;
        }

        // Readiness is checked again here, so pressing Play on a stale panel does nothing.
        if (current == null || !IsReady(questStat.GetComponent<ActivityInfo>()))
        {
            return;
        }

        // Starts the event count from 0 for this run.
        current.Number = 0;
        UserPrefs.ActivityName = current.Name;
        UserPrefs.InProcess = true;
        // Sets a wall-clock deadline: 600 seconds gives ten minutes from now. Update compares
        // DateTime.Now against it.
        UserPrefs.ActivityTimer = System.DateTime.Now.AddSeconds(current.CompeleteTime);
        UserPrefs.Save();
        // The panel is refreshed after InProcess is set, so it now shows the row as selected and
        // Play turned off.
        setQuest();

        SingletonForScripts<UIReferenceManager>.Instance.HideQuest();
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();

        // Clan rows open a menu: Kid opens the kid menu, Join opens none, and every other clan row
        // opens the spouse menu. Unlock also starts the menu tutorial the first time.
        if (current.Catagory == "Clan")
        {
            if (current.Name == "Kid")
            {
                SingletonForScripts<UIReferenceManager>.Instance.ShowKidMenu();
            }
            else if (current.Name != "Join")
            {
                if (current.Name == "Unlock" && !UserPrefs.isMenuTutorialFinished)
                {
                    UserPrefs.QuestTutorial = true;
                    GetComponent<LevelManager>().MenuTutorial.SetActive(true);
                }
                SingletonForScripts<UIReferenceManager>.Instance.ShowSpouse();
            }
        }
    }

    /// <summary>
    /// Quit button of the quest panel: closes it, giving up a running activity.
    /// </summary>
    public void QuitActivity()
    {
        if (UserPrefs.InProcess)
        {
            EndActivity();
        }
        SingletonForScripts<UIReferenceManager>.Instance.HideQuest();
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
    }

    public void CheckCompletedActivity(string category, string name)
    {
        // The call is ignored unless an activity is running and both the saved name and the
        // current row match the given category and name.
        if (!UserPrefs.InProcess || current == null || UserPrefs.ActivityName != name || current.Catagory != category || current.Name != name)
        {
            return;
        }

        current.Number++;
        // Example: Rabbit needs 2. The first call leaves Number at 1 and only refreshes the panel;
        // the second call pays 3 gems.
        if (current.Number < current.MaxNumber)
        {
            setQuest();
            return;
        }

        UserPrefs.Gems += current.Prize;
        current.isQuestCompleted = true;
        // The count is set from the row index rather than added to, so it points just past this
        // row.
        UserPrefs.CompletedActivities = current.ActivityNumber + 1;
        UserPrefs.InProcess = false;
        UserPrefs.ActivityName = string.Empty;
        UserPrefs.Save();

        // Closes the menus that PlayActivity may have opened for clan rows.
        SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
        SingletonForScripts<UIReferenceManager>.Instance.HideKidMenu();
        GameObject popUp = (GameObject)Instantiate(Resources.Load(QuestCompletePopUp));
        popUp.GetComponent<PopUp>().Value = current.Prize;
        setQuest();
    }

    /// <summary>
    /// Ends the activity like the time-out path, but shows no pop-up and does not reopen the quest
    /// panel.
    /// </summary>
    public void CancelActivityWithoutShowQuest()
    {
        EndActivity();
    }

    /// <summary>
    /// Clears the running activity without paying gems or changing CompletedActivities, then
    /// refreshes the panel.
    /// </summary>
    void EndActivity()
    {
        if (current != null)
        {
            current.Number = 0;
        }
        UserPrefs.InProcess = false;
        UserPrefs.ActivityName = string.Empty;
        UserPrefs.Save();
        setQuest();
    }
}
