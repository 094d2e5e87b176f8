/*
 * Holds the top stat bar images and the current Player-tagged object. Start caches that object and
 * writes CurrentLevel+1 into the LevelText label. SetTopStats fills each bar with current/max only
 * while a Player exists and its PlayerStatsSystem marks it as the active player.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionSystem : MonoBehaviour {
	public Image Speed;
	public Image Health;
	public Image Hunger;
	public Image Thirst;

	public GameObject ActivePlayerGameObject;
	// Use this for initialization
	void Start () {
		setActivePlayer ();
		GameObject.Find("LevelText").GetComponentInChildren<Text>().text=(UserPrefs.CurrentLevel+1).ToString();
	}
	
	public void SetTopStats(float CurrentSpeed,float MaxSpeed,float CurrentHealth,float MaxHealth,float CurrentHunger,float MaxHunger,float CurrentThirst,float MaxThirst) {
	
		if (GameObject.FindWithTag ("Player") && GameObject.FindWithTag("Player").GetComponent<PlayerStatsSystem>().isActivePlayer) {
				Speed.fillAmount=CurrentSpeed/MaxSpeed;
				Health.fillAmount=CurrentHealth/MaxHealth;
				Hunger.fillAmount=CurrentHunger/MaxHunger;
				Thirst.fillAmount=CurrentThirst/MaxThirst;
				}

	}
	public void setActivePlayer()
	{
		ActivePlayerGameObject = GameObject.FindWithTag ("Player");
	} 
}
