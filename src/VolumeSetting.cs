public class VolumeSetting : KidStatBarHandler
{
    public bool isAgility;
    public bool isDexterity;
    public bool isVitality;

    public new void ShowUpgradPoint()
    {
        if (isAgility)
        {
            UpgradText.text = CurrentVolume > 18 ? "Max" : Constants.Agility_Cost[CurrentVolume - 4] + " Gems";
        }
        else if (isDexterity)
        {
            UpgradText.text = CurrentVolume > 18 ? "Max" : Constants.Dexterity_Cost[CurrentVolume - 4] + " Gems";
        }
        else if (isVitality)
        {
            UpgradText.text = CurrentVolume > 18 ? "Max" : Constants.Vitality_Cost[CurrentVolume - 4] + " Gems";
        }
    }
}
