/*
 * Drives one stats entry in a clan list for the character in StatsOf. It shows the character's
 * name, regenerates health, runs a death countdown and handles buttons for selecting, recoloring,
 * renaming, saving or removing it. Start swaps StatsOf for the Player-tagged object when pride is
 * set, then pushes the stats and starts the regeneration clock. Each LateUpdate either runs the
 * death timer while the Controller reports IsDeath, or resets the timer and adds health, and then
 * pushes the stats again. Entries share one parent, and PlayerSelectionSystem is found under the
 * grandparent.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class PlayerHealthSystem : MonoBehaviour { 
	/// <summary>
	/// Holds four bar images for one set of stats; TopStats and PlayerOwnStats both use this shape.
	/// </summary>
	[System.Serializable]
	public class InternalHealthSystem
	{
		public Image Speed;
		public Image Health;
		public Image Hunger;
		public Image Thirst;
	}
	public float CurrentSpeed;
	public float MaxSpeed;
	public float CurrentHealth;
	public float MaxHealth;
	public float CurrentHunger;
	public float MaxHunger;
	public float CurrentThirst;
	public float MaxThirst;
	public Text DeathTimerText;
	public Text LionName;
	Image Face;
	Color FaceColor;
	public GameObject CloseButton;
	public GameObject StatsPanel;
	public GameObject OpenButton;

	public InternalHealthSystem TopStats;
	public InternalHealthSystem PlayerOwnStats;
	public string Lion_Name=string.Empty;
	
	public GameObject StatsOf;

	/// <summary>
	/// When set, Start swaps StatsOf for the Player-tagged object, and this entry never writes to
	/// the top bars.
	/// </summary>
	public bool pride;
	// Use this for initialization
	void Start () {
		if(pride)
		{
			StatsOf=GameObject.FindWithTag("Player");
		}
		LionName.text=StatsOf.name;
		
		SetSystem ();
		Start_Helath ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Death and regeneration never run in the same frame; leaving death clears
		// deathTimerStarted, so a later death counts down from 60 again.
		if(StatsOf.GetComponent<Controller>().IsDeath)
		{
			Start_DeathTimer();	
			Update_DeathTimer();
		}
		else
		{
			DeathTimerText.text=string.Empty;
			deathTimerStarted=false;
			Update_IncreaseHelath();
		}
		SetSystem ();
	}
	void SetSystem()
	{
		// Only the non-pride entry for the Player writes to the top bars of PlayerSelectionSystem.
		if (StatsOf.tag == "Player" && !pride) {
			transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().SetTopStats(CurrentSpeed,MaxSpeed,CurrentHealth,MaxHealth,CurrentHunger,MaxHunger,CurrentThirst,MaxThirst);
		}
	// Below 1 health, the top health bar is forced empty when this entry belongs to the Player or
	// when no Player-tagged object exists.
	if (CurrentHealth < 1 && !pride && (StatsOf.tag == "Player" || !GameObject.FindWithTag("Player"))) {
						transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().Health.fillAmount=0f;

				}

	}
	/// <summary>
	/// These setters only store raw values; SetTopStats later divides current by max, so a max of 0
	/// yields an infinite or NaN fill.
	/// </summary>
	public void setSpeed(float _CurrentValue,float _MaxValue)
	{
		CurrentSpeed = _CurrentValue;
		MaxSpeed = _MaxValue;
	}
	public void setHealth(float _CurrentValue,float _MaxValue)
	{
		CurrentHealth = _CurrentValue;
		MaxHealth = _MaxValue;
	}
	public void setHunger(float _CurrentValue,float _MaxValue)
	{
		CurrentHunger = _CurrentValue;
		MaxHunger = _MaxValue;
	}
	public void setThirst(float _CurrentValue,float _MaxValue)
	{
		CurrentThirst = _CurrentValue;
		MaxThirst = _MaxValue;
	}
	//-----------------Increase Helath---------------

	float HealthIncreaseby=0.01f;
	public void Start_Helath()
	{
		
		// Divides the entry for the current level by 100 to get the seconds between health ticks;
		// for example, 50 gives 0.5 seconds.
		Healthdelay=Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel]/100f;
		HealthStartTime=Time.time;
	}
	public void Update_IncreaseHelath()
	{
		
		HealthcurrentTime=Time.time-HealthStartTime;
		
		IncreseInHealth(HealthTimeRecord());
	}
	float HealthStartTime;
	float Healthdelay;
	float HealthcurrentTime;
	/// <summary>
	/// Returns 0.01 and restarts the clock once more than Healthdelay seconds have passed, and
	/// returns 0 otherwise; with a 0.5 second delay, that is at most about 0.02 health per second.
	/// </summary>
	public float HealthTimeRecord()
	{
		
		if (HealthcurrentTime>Healthdelay)
		{
			HealthcurrentTime=0;
			
			HealthStartTime=Time.time;
			return HealthIncreaseby;
		}
		else
			return 0;
		
		
		
	}
	
	/// <summary>
	/// Heals only above 0 health, caps the result at MaxHealth and copies it to the Controller.
	/// </summary>
	public void IncreseInHealth(float Value)
	{
		if (CurrentHealth>0) {
			CurrentHealth+=Value;
			if(CurrentHealth>=MaxHealth)
			{
				CurrentHealth=MaxHealth;
			}
			StatsOf.GetComponent<Controller>().setHealth(CurrentHealth);
		}
	}
	
	//----------------Death Timer----------//
	float deathTimmerStart;
	bool deathTimerStarted=false;
	float currentDeathTimerTime;
	/// <summary>
	/// Only the first call after a reset records the start time, so calling this every frame keeps
	/// the original start.
	/// </summary>
	public void Start_DeathTimer()
	{
		if (!deathTimerStarted) {
			deathTimmerStart=Time.time;
			deathTimerStarted=true;
		}
	}
	public void Update_DeathTimer()
	{
		if (deathTimerStarted) {
				currentDeathTimerTime=Time.time-deathTimmerStart;
				// Shows the whole seconds left out of 60; for example, 12.7 seconds elapsed shows
				// 60-12=48.
				DeathTimerText.text=(60-(int)currentDeathTimerTime).ToString();
				// At 59 seconds elapsed, this check and the one below pass together: the text
				// clears, SetPlayerAlive is called and the timer stops.
				if((60-(int)currentDeathTimerTime) <= 1)
				{
					DeathTimerText.text=string.Empty;
					StatsOf.GetComponent<Controller>().SetPlayerAlive();
				}
				if(currentDeathTimerTime >=59f)
				{
						deathTimerStarted=false;
				}
		}
	}
	//----------------Death Timer End ----------//



	public void OnButtonPress()
	{
			// For a living character, this demotes the current Player and every PlayerPartner
			// through setPartnerOrPlayer(false) and promotes StatsOf. PlayerSelectionSystem then
			// looks up the Player-tagged object again.
			if (!StatsOf.GetComponent<Controller>().IsDeath) {
						if (GameObject.FindWithTag ("Player")) {
							GameObject.FindWithTag ("Player").GetComponent<Controller> ().setPartnerOrPlayer (false);

						}	
						StatsOf.GetComponent<Controller> ().setPartnerOrPlayer (true);
						StatsOf.GetComponent<PlayerStatsSystem> ().setActivePlayerAtTop ();	
						foreach (GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
							partner.GetComponent<Controller>().setPartnerOrPlayer (false);
						}
						
						transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem> ().setActivePlayer ();
				}
	}
	/// <summary>
	/// Reads and writes the material color of the LeopardMesh child of StatsOf; Renderer.material
	/// gives the renderer its own material instance, so only this character changes.
	/// </summary>
	public Color color
	{
		get
		{
			return StatsOf.transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color;
		}
		set
		{
			finalColor=value;
			StatsOf.transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color=finalColor;
		}

	}
	Color finalColor;
	/// <summary>
	/// Tints the mesh with the given Image's color without updating finalColor.
	/// </summary>
	public void SetColor(Image Code)
	{
		StatsOf.transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color=Code.color;
	}
	public void RemoveFromClan()
	{
		// The Player itself cannot be removed. A partner becomes an idle enemy, its data and clan
		// flag are cleared, the active member count is decremented and saved, and it is retagged
		// PlayerPartnerUnJoined. This entry then destroys itself.
		if (StatsOf && StatsOf.gameObject.tag!="Player") {
			StatsOf.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled=false;
			StatsOf.GetComponent<Controller>().PlayAnimation("Idle");
			StatsOf.GetComponent<PlayerStatsSystem>().enabled=false;
			StatsOf.GetComponent<Controller>().IsEnemy=true;
			StatsOf.GetComponent<Controller>().RemoveData();
			UserPrefs.ClanMemberStat.Find(stat => stat.MemberID == StatsOf.GetComponent<Controller>().DataKey).isAdded=false;
			UserPrefs.ActiveClanMembers--;
			UserPrefs.Save();
			StatsOf.gameObject.tag="PlayerPartnerUnJoined";
			Destroy(gameObject);
		} 
		
	}
	/// <summary>
	/// Saves through the Controller, then closes this entry's panel.
	/// </summary>
	public void SaveData()
	{
		StatsOf.GetComponent<Controller>().SaveData();
		CloseButton.SetActive(false);
		StatsPanel.SetActive(false);
	}
	public void OnClanButton()
	{
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(true);
		// MainMenu.Start is called directly once the menu is active, before the Clan section is
		// opened.
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().Start();
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu> ().OnButtonPress("Clan");
	}
	public void OpenPanelAndCloseOtherPanel()
	{
		// Closes the panel of every sibling entry, including this one, then opens only this one;
		// every sibling must carry a PlayerHealthSystem.
		GameObject entriesParent = gameObject.transform.parent.gameObject;
		for (int i=0; i<entriesParent.transform.childCount; i++) {
				entriesParent.transform.GetChild(i).GetComponent<PlayerHealthSystem>().CloseButton.SetActive(false);
				entriesParent.transform.GetChild(i).GetComponent<PlayerHealthSystem>().StatsPanel.SetActive(false);
		}
		CloseButton.SetActive (true);
		StatsPanel.SetActive (true);

	}
	/// <summary>
	/// Copies the typed name to the label, to the GameObject name and to the Controller's Name.
	/// </summary>
	public void ChangeName( InputField field)
	{
		LionName.text=field.text;
		StatsOf.name=LionName.text;
		StatsOf.GetComponent<Controller>().Name=LionName.text;
	}
}
