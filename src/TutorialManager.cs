/*
 * Runs the first-run tutorial one step at a time. ShowTutorialData shows the text and arrow of the
 * first step whose UserPrefs flag is still false. CompleteTutorial shows a pop-up, and a frame
 * later it saves how many steps are left, marks the tutorial finished at zero and shows the next
 * step. LoadActualGameplay swaps the tutorial animals for the full set, hides the tutorial arrows,
 * saves, opens the quest panel and turns the tutorial off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-run tutorial. A step is done once its UserPrefs flag is set; DirectionalArrows holds one
/// entry per step, in TutorialState order, and an entry may be left empty.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum TutorialState
    {
        JoyStick,
        run,
        Drink,
        Eat,
        MarkDen,
        Sleep,
        AttackAnimal,
        UseElectricAttack
    }

    public TutorialState Tutorial;
    public Text TutorialText;
    public GameObject[] DirectionalArrows;

    /// <summary>
    /// Holds one text per TutorialState in the same order, because the loops cast index i to the
    /// step.
    /// </summary>
    private static readonly string[] StepTexts =
    {
        "Push the joystick forward to walk.",
        "Press Sprint to run.",
        "Follow the arrow to the water and drink.",
        "Find some food and eat it.",
        "Follow the arrow to the den and mark it.",
        "Sleep in your den.",
        "Follow the arrow and hunt an animal.",
        "Use the electric attack on an animal."
    };

    public void ShowTutorialData()
    {
        OffAllDirectionalArrow();
        // Example: with JoyStick and run done, step Drink (index 2) gets text 2 and arrow 2. When
        // every step is done, the text is cleared and no arrow shows.
        for (int i = 0; i < StepTexts.Length; i++)
        {
            TutorialState step = (TutorialState)i;
            if (!IsStepDone(step))
            {
                Tutorial = step;
                TutorialText.text = StepTexts[i];
                // The bounds and null checks let DirectionalArrows be shorter than the step list
                // or have empty slots.
                if (i < DirectionalArrows.Length && DirectionalArrows[i])
                {
                    DirectionalArrows[i].SetActive(true);
                }
                if (step == TutorialState.run)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sprint").transform.GetChild(0).gameObject.SetActive(true);
                }
                if (step == TutorialState.UseElectricAttack)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.ShowButton("ElectricAttack");
                    SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("ElectricAttack").transform.GetChild(0).gameObject.SetActive(true);
                }
                // Only the first undone step is shown, even when later steps are already done.
                return;
            }
        }
        TutorialText.text = string.Empty;
    }

    /// <summary>
    /// The next step is looked up a frame later, because the eat step sets its flag only after
    /// this call returns.
    /// </summary>
    public void CompleteTutorial()
    {
        OffAllDirectionalArrow();
        GameObject popUp = (GameObject)Instantiate(Resources.Load(QuestManager.QuestCompletePopUp));
        // The pop-up goes under this object's parent, the same object that LoadActualGameplay
        // later turns off.
        popUp.transform.SetParent(transform.parent);
        StartCoroutine(NextStep());
    }

    IEnumerator NextStep()
    {
        yield return null;
        // TutorialQuestNumber holds the steps still to do; PopUp ends the tutorial when it is 0.
        UserPrefs.TutorialQuestNumber = StepsLeft();
        // Only a zero count marks the tutorial finished. The count is recomputed from the flags
        // each time.
        if (UserPrefs.TutorialQuestNumber == 0)
        {
            UserPrefs.IsTutorialFinished = true;
        }
        UserPrefs.Save();
        ShowTutorialData();
    }

    public void OffAllDirectionalArrow()
    {
        foreach (GameObject arrow in DirectionalArrows)
        {
            if (arrow)
            {
                arrow.SetActive(false);
            }
        }
    }

    public void LoadActualGameplay()
    {
        OffAllDirectionalArrow();
        // The LevelManager-tagged object must carry PlyerSaveData; its tutorialAnimals are
        // switched off and AllAnimals on.
        PlyerSaveData saveData = GameObject.FindWithTag(Tags.LevelManager).GetComponent<PlyerSaveData>();
        saveData.tutorialAnimals.SetActive(false);
        saveData.AllAnimals.SetActive(true);
        HideTutorialArrow(GameObject.FindWithTag(Tags.Player));
        foreach (GameObject partner in GameObject.FindGameObjectsWithTag(Tags.PlayerPartner))
        {
            HideTutorialArrow(partner);
        }
        // 100 is PopUp's mark that the tutorial's pop-ups are over; saved here so a restart keeps it.
        UserPrefs.TutorialQuestNumber = 100;
        UserPrefs.Save();
        SingletonForScripts<UIReferenceManager>.Instance.ShowQuest();
        // Turning off the parent also hides this tutorial object and its children.
        transform.parent.gameObject.SetActive(false);
    }

    void HideTutorialArrow(GameObject animal)
    {
        // Skips a missing animal or one without a tutorial arrow. The object must still carry a
        // Controller.
        if (animal && animal.GetComponent<Controller>().TutorialArrow)
        {
            animal.GetComponent<Controller>().TutorialArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Example: with six of the eight flags set, this returns 2.
    /// </summary>
    int StepsLeft()
    {
        int left = 0;
        for (int i = 0; i < StepTexts.Length; i++)
        {
            if (!IsStepDone((TutorialState)i))
            {
                left++;
            }
        }
        return left;
    }

    bool IsStepDone(TutorialState step)
    {
        switch (step)
        {
            case TutorialState.JoyStick:
                return UserPrefs.JoyStickTutorial;
            case TutorialState.run:
                return UserPrefs.runTutorial;
            case TutorialState.Drink:
                return UserPrefs.DrinkTutorial;
            case TutorialState.Eat:
                return UserPrefs.EatTutorial;
            case TutorialState.MarkDen:
                return UserPrefs.MarkDenTutorial;
            case TutorialState.Sleep:
                return UserPrefs.SleepTutorial;
            case TutorialState.AttackAnimal:
                return UserPrefs.AttackAnimalTutorial;
            // The default case covers UseElectricAttack and any value outside the named steps.
            default:
                return UserPrefs.UseElectricAttackTutorial;
        }
    }
}
