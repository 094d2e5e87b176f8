/*
 * Shows a count as a row of segments: Start hides every CanvasGroup under FillBar, then makes the
 * first CurrentVolume of them visible. The increase and decrease handlers play a click, step
 * CurrentVolume by one within 0 to MaxVolume and set the matching segment's alpha. GetVolume then
 * turns the count into a 0 to 1 fraction and, unless Evolve is set, saves the count as
 * UserPrefs.GameVolume.
 */
using UnityEngine;
using UnityEngine.UI;

public class KidStatBarHandler : MonoBehaviour {

    public bool Evolve;
    public int MaxVolume=19;
    public GameObject FillBar;
    public int CurrentVolume;
    public float finalVolume;
    public Text UpgradText;
    public CanvasGroup[] AllBars;
   public bool isGrowth;
   public  bool isHunger;
   public bool isHealth;
    void Start()
    {
        // AllBars needs at least MaxVolume entries, since the handlers below index up to MaxVolume
        // - 1.
        AllBars = FillBar.GetComponentsInChildren<CanvasGroup>();
        foreach(CanvasGroup CG in AllBars)
        {
            CG.alpha = 0f;
        }
        SetStartVolume();
    }
    public void ShowUpgradPoint()
    {
        if (isGrowth)
        {

        }
        else if (isHunger)
        {

        }
        else if (isHealth)
        {

        }
    }
    public void SetStartVolume()
    {
        for (int i = 0; i < AllBars.Length; i++)
        {
            AllBars[i].alpha = i < CurrentVolume ? 1f : 0f;
        }
    }
    public void IncreaseInVolume()
    {
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        if (CurrentVolume < 0)
        {
            return;
        }
        else if (CurrentVolume < MaxVolume)
        {
            AllBars[CurrentVolume].alpha = 1f;
            // With UpgradText assigned, the segment lights but CurrentVolume does not change.
            if (UpgradText == null)
            {
                CurrentVolume++;
            }
        }
        else
        {
            CurrentVolume = MaxVolume;
            AllBars[CurrentVolume - 1].alpha = 1f;
        }
        GetVolume();
    }
    public void DescreaseInVolume()
    {
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        if (CurrentVolume > 0)
        {
            CurrentVolume--;
            AllBars[CurrentVolume].alpha = 0f;
        }
        else
        {
            CurrentVolume = 0;
            AllBars[CurrentVolume].alpha = 0f;
        }
        GetVolume();
    }
    public float GetVolume()
    {
        if (Evolve == false)
        {
            UserPrefs.GameVolume = CurrentVolume;
            UserPrefs.Save();
        }
        // Example: 5 of 19 segments gives 5 / 19, about 0.263.
        finalVolume = (CurrentVolume * 1f) / (MaxVolume * 1f);
        return finalVolume;
    }
    void setAndSave()
    {
        UserPrefs.GameVolume = CurrentVolume;
        UserPrefs.Save();
    }
}
