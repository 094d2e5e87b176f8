/*
 * Tracks one animal's stamina, hunger and thirst, draining hunger and thirst in small steps at
 * level-dependent intervals and pushing all three to its HUD entry every physics step. Awake, or
 * PlayerStatHUD for objects set up later, creates the HUD entry, links its PlayerHealthSystem back
 * to this object, loads maxima from UserPrefs and starts both drain timers. Awake skips cubs and
 * enemies, and PlayerStatHUD gives cubs a HUD entry only. When hunger reaches zero, CheckDeath
 * kills the animal and either passes leadership to a living partner or, once no partner is left,
 * shows a revive popup after three seconds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;

public class PlayerStatsSystem : MonoBehaviour {
	
	public float CurrentSpeedStamina;
	public float MaxSpeedStamina;
	
	public float CurrentHunger;
	public float MaxHunger;

	public float CurrentThirst;
	public float MaxThirst;

	public bool isActivePlayer;
	public bool isCub;

	public PlayerHealthSystem PlayerStatsHandler;

	public bool isHungry = false;
	GameObject hudEntry;
	
	float ThirstStartTime;
	float Thirstdelay;
	float ThirstcurrentTime;
	float ThirstDescreaseby = 0.01f;
	
	float HungerStartTime;
	float Hungerdelay;
	float HungercurrentTime;
	float HungerDescreaseby = 0.01f;
	
	
	public void Awake()
	{
		if (isCub)
			return;
		if( !GetComponent<Controller>().IsEnemy ){
			InstanciatePlayerHud();
			if(!isCub){
				getSavedValues();
				Start_Thirst();
				Start_Hunger();
			}
		}
	}
	
	void FixedUpdate () {
		if (isCub) return;

		// Hunger and thirst drain only while the main menu is hidden; HUD values are still pushed
		// every step.
		if (!SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.activeInHierarchy)
		{
			Update_descreaseThirst();
			Update_descreaseHunger();			
		}
		
		if (GetComponent<Controller>().IsDeath == false)
		{
			CheckDeath();
		}
		setCurrentStatusForStats(CurrentSpeedStamina, CurrentHunger, CurrentThirst);
	}
	
	private void CheckDeath()
	{
		if (CurrentHunger <= 0) {
			Controller player = GetComponent<Controller>();
			player.IsDeath = true;
			player.PlayAnimation("Death");
			PlayerStatsHandler.setHealth (0,player.Health); 
			// A dead partner is untagged so PlayerPartner searches stop counting it; a dead leader
			// with a living partner is tagged deadPlayer and hands over leadership, returning
			// before the revive check.
			if(gameObject.tag == "PlayerPartner")
			{
				GetComponent<NavMeshAgent>().enabled = false;
				GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
				gameObject.tag = "Untagged";
			}
			else if(GameObject.FindWithTag("PlayerPartner"))
			{
				gameObject.tag = "deadPlayer";
				player.setOtherLeader();
				return;
			}
			if(GameObject.FindGameObjectsWithTag("PlayerPartner").Length < 1)
				Invoke("EnableRevivePopup",3f);
		
		}
	}

	void EnableRevivePopup()
	{
		Instantiate(Resources.Load("UI/Revive"));
	}
	
	public void getSavedValues()
	{
		// Each maximum is PlayerStart_Vitality plus UserPrefs.vitality minus 4, so vitality 4
		// gives the base value and 6 adds 2.
		MaxSpeedStamina = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);
		MaxHunger = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);
		MaxThirst = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);

		// On the very first run all stats start full; later runs start hunger and thirst at two
		// thirds, e.g. MaxHunger 12 gives 8.
		if (!UserPrefs.FirstTimeGameRun) {
			setCurrentStatusForStats(MaxSpeedStamina, MaxHunger, MaxThirst);
		}
		else {
			setCurrentStatusForStats(MaxSpeedStamina, MaxHunger*2/3, MaxThirst*2/3);
		}
	}
	
	public void setCurrentStatusForStats(float Speed_Value, float Hunger_Value, float Thirst_Value)
	{
		CurrentSpeedStamina = Speed_Value;
		CurrentHunger = Hunger_Value;
		CurrentThirst = Thirst_Value;
		PlayerStatsHandler.setSpeed(CurrentSpeedStamina,MaxSpeedStamina);
		PlayerStatsHandler.setHunger(CurrentHunger,MaxHunger);
		PlayerStatsHandler.setThirst(CurrentThirst,MaxThirst);
	}
	
	public float getCurrentStamina()
	{
		return CurrentSpeedStamina;
	}
	
	public float getCurrentThirst()
	{
		return CurrentThirst;
	}
	public float getCurrentHunger()
	{
		return CurrentHunger;
	}
	
	public void DescreaseInSpeedStamina(float Value)
	{
		// A call can take stamina below zero; the next call clamps it to 0. Non-positive values
		// change nothing.
		if (CurrentSpeedStamina > 0)
		{
			if (Value > 0)
				CurrentSpeedStamina = CurrentSpeedStamina - Value;
			else CurrentSpeedStamina = CurrentSpeedStamina;
		}
		else if (CurrentSpeedStamina <= 0)
			CurrentSpeedStamina = 0;
	}
	
	public void IncreaseInSpeedStamina(float Value)
	{
		if (CurrentSpeedStamina < MaxSpeedStamina) CurrentSpeedStamina = CurrentSpeedStamina + Value;
		
		if (CurrentSpeedStamina >= MaxSpeedStamina)
			CurrentSpeedStamina = MaxSpeedStamina;
	}
	
	public void DescreaseInHunger(float Value)
	{
		if (CurrentHunger > 0) 
		{
			CurrentHunger = CurrentHunger - Value;
			// The hungry popup shows once when the Player-tagged animal drops below 5;
			// FoodStorage's eat action clears isHungry again.
			if(CurrentHunger < 5 && gameObject.CompareTag("Player") && ! isHungry)
			{   
				Instantiate(Resources.Load("UI/PlayerIsHungry"));
				isHungry = true;
			}
		}

	}
	
	public void IncreaseInHunger(float Value)
	{
		if (CurrentHunger < MaxHunger)
		{
				CurrentHunger = CurrentHunger + Value;
			
			if (CurrentHunger >= MaxHunger)
				CurrentHunger = MaxHunger;
		}
	}
	
	public void DescreaseInThirst(float Value)
	{
		if (CurrentThirst > 0) CurrentThirst = CurrentThirst - Value;
		
	}
	
	public void IncreaseInThirst(float Value)
	{
		
		if (CurrentThirst < MaxThirst)
		{
			CurrentThirst = CurrentThirst + Value;
			
			if (CurrentThirst >= MaxThirst)
				CurrentThirst = MaxThirst;
		}
	}
	
	public void Start_Thirst()
	{   
		// Indexed by UserPrefs.CurrentLevel, so the Constants arrays need an entry for every
		// reachable level.
		Thirstdelay = Constants.ThirstDescreaseLevel[UserPrefs.CurrentLevel];
		ThirstStartTime = Time.time;
	}

	public void Update_descreaseThirst()
	{
		ThirstcurrentTime = Time.time - ThirstStartTime;
		DescreaseInThirst(ThirstTimeRecord());
	}

	/// <summary>
	/// Returns 0 until more than Thirstdelay seconds have passed, then restarts the timer and
	/// returns 0.01, or 0.02 while stamina is below half its maximum.
	/// </summary>
	public float ThirstTimeRecord()
	{
		if (ThirstcurrentTime > Thirstdelay) {
			ThirstcurrentTime = 0;
			ThirstStartTime = Time.time;
			if(getCurrentStamina() < MaxSpeedStamina/2) return ThirstDescreaseby*2;
			return ThirstDescreaseby;
		} return 0;

	}

	public void Start_Hunger()
	{
		Hungerdelay = Constants.HungerDescreaseLevel[UserPrefs.CurrentLevel];
		HungerStartTime = Time.time;
	}
	
	public void Update_descreaseHunger()
	{
		HungercurrentTime = Time.time - HungerStartTime;
		DescreaseInHunger(HungerTimeRecord());
	}
	
	/// <summary>
	/// Same scheme for hunger, doubled while thirst is below half; with a delay of 3, hunger
	/// normally falls by 0.01 about every 3 seconds.
	/// </summary>
	public float HungerTimeRecord()
	{
		if(HungercurrentTime > Hungerdelay) {
			HungercurrentTime = 0;
			HungerStartTime = Time.time;
			if(getCurrentThirst() < MaxThirst/2) return HungerDescreaseby*2;
			return HungerDescreaseby;
		}
		return 0;
	}

	public void setActivePlayerAtTop()
	{
		// hudEntry is only set by InstanciatePlayerHud, which must run first.
		if(this.gameObject.tag == "Player" && hudEntry.transform.parent.childCount>1){
			hudEntry.transform.parent.SetSiblingIndex(0);
			hudEntry.transform.SetSiblingIndex(0);
		}
	}

	public void PlayerStatHUD(){
		if(isCub) InstanciatePlayerHud();
		else
		{
			InstanciatePlayerHud();
			if(!isCub){
				getSavedValues();
				Start_Thirst();
				Start_Hunger();
			}
		}
	}
	
	void InstanciatePlayerHud(){
		// Without a PlayerStatsArea under InGameHud nothing is created, and hudEntry and
		// PlayerStatsHandler keep their previous values.
		if(GameObject.FindWithTag("InGameHud").transform.FindChild("PlayerStatsArea")){
			if(!isCub)	hudEntry = (GameObject)Instantiate(Resources.Load("UIPrefabs/Player1"));
			if(isCub)	hudEntry = (GameObject)Instantiate(Resources.Load("UIPrefabs/Cub"));
			hudEntry.transform.SetParent(GameObject.FindWithTag("InGameHud").transform.FindChild("PlayerStatsArea").transform);
			hudEntry.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			if(!isCub){
				PlayerStatsHandler = hudEntry.GetComponent<PlayerHealthSystem>();
				PlayerStatsHandler.StatsOf = this.gameObject;
			}
		}
	}
}
