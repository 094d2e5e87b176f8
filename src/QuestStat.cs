using UnityEngine;

/// <summary>
/// The quest panel. It carries the ActivityInfo and ActivityUIControl that QuestManager fills.
/// </summary>
public class QuestStat : MonoBehaviour
{
    void OnEnable()
    {
        GameObject levelManager = GameObject.FindWithTag(Tags.LevelManager);
        if (levelManager)
        {
            levelManager.GetComponent<QuestManager>().setQuest();
        }
    }

    public void LoadTutorial()
    {
        GameObject tutorial = GameObject.FindWithTag(Tags.TutorialManager);
        if (tutorial)
        {
            tutorial.GetComponent<TutorialManager>().ShowTutorialData();
        }
    }
}
