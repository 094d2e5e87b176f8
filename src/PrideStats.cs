/*
 * Shows one pride member's speed stamina, health, hunger and thirst as fill bars. GetUpdateData
 * copies the current and maximum values from StatsOf and its Controller, then calls SetSystem.
 * SetSystem writes each current-over-maximum ratio into the matching image and the member's object
 * name into the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrideStats : MonoBehaviour
{
    public float CurrentSpeed;
    public float MaxSpeed;

    public float CurrentHealth;
    public float MaxHealth;

    public float CurrentHunger;
    public float MaxHunger;

    public float CurrentThirst;
    public float MaxThirst;
    public Text Name;

    public InternalHealthSystem PlayerStats;
    public PlayerStatsSystem StatsOf;

    public void GetUpdateData()
    {
        CurrentSpeed = StatsOf.CurrentSpeedStamina;
        MaxSpeed = StatsOf.MaxSpeedStamina;

        CurrentHunger = StatsOf.CurrentHunger;
        MaxHunger = StatsOf.MaxHunger;

        CurrentThirst = StatsOf.CurrentThirst;
        MaxThirst = StatsOf.MaxThirst;

        // Health comes from the Controller on the same object: getHealth gives the current value
        // and the Health field is used as the maximum.
        CurrentHealth = StatsOf.GetComponent<Controller>().getHealth();
        MaxHealth = StatsOf.GetComponent<Controller>().Health;

      

        SetSystem();
    }

    void SetSystem()
    {
        // Each bar shows current over maximum; for example, hunger 30 of 120 fills a quarter of
        // the bar.
        PlayerStats.Speed.fillAmount = CurrentSpeed / MaxSpeed;
        PlayerStats.Health.fillAmount = CurrentHealth / MaxHealth;
        PlayerStats.Hunger.fillAmount = CurrentHunger / MaxHunger;
        PlayerStats.Thirst.fillAmount = CurrentThirst / MaxThirst;
        Name.text = StatsOf.gameObject.name;
    }

    /// <summary>
    /// Serializable so the four bar images can be assigned as one nested group in the Inspector.
    /// </summary>
    [System.Serializable]
    public class InternalHealthSystem
    {
        public UnityEngine.UI.Image Speed;
        public UnityEngine.UI.Image Health;
        public UnityEngine.UI.Image Hunger;
        public UnityEngine.UI.Image Thirst;
    }
}
