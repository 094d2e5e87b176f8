/// <summary>
/// Sets UpgradText to the gem cost of the chosen stat's next upgrade, cost[CurrentVolume - 4] (for
/// example, 4 gives cost[0]), or "Max" once CurrentVolume is above 18.
/// </summary>
public class VolumeSetting : KidStatBarHandler
{
    public bool isAgility;
    public bool isDexterity;
    public bool isVitality;

    public new void ShowUpgradPoint()
    {
        int[] cost = isAgility ? Constants.Agility_Cost : isDexterity ? Constants.Dexterity_Cost : Constants.Vitality_Cost;
        UpgradText.text = CurrentVolume > 18 ? "Max" : cost[CurrentVolume - 4] + " Gems";
    }
}
