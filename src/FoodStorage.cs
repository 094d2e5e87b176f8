/*
 * Runs the food storage panel. Each enable scales it in, reads stored food from UserPrefs and
 * hides the HUD; if SetStorageTrue was called first, it adds a meatloaf to the first unlocked jar
 * that is not full and closes the panel five seconds later. StorageActions handles the panel
 * buttons: refilling storage for one gem, feeding the leader and all partners from storage, or
 * showing a rewarded ad. While UserPrefs.InProcess is set, the time the panel stays open is added
 * to UserPrefs.ActivityTimer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodStorage : MonoBehaviour {

	/// <summary>
	/// Full storage; SetStorageCapacity scales by 5.26, so 19 shows as RoundToInt(99.94) = 100/100.
	/// </summary>
	const int storageCapacity = 19;

	public Image HungerBar;
	public VolumeSetting StorageBar;

	public Text storageBarText;

	 PlayerStatsSystem ActivePlayer;     //there's only one ActivePlayer at a time but PlayerStatsystem assign everytime
	int storedFood;
	float fillDelay = 2f;
	
	public MeatJar[] meatJars;

	public bool Storage;

	public void SetStorageTrue()
	{
		Storage = true;
	}

	void Start () {

	}

	void Update(){

	}
	
	void OnEnable(){

		gameObject.transform.localScale = new Vector3(0,0,0);
		ActivePlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>();
		StorageBar.CurrentVolume = storedFood = UserPrefs.StoredFood;
		// SkipTime marks the opening so OnDisable can add the seconds spent here onto
		// ActivityTimer.
		if(UserPrefs.InProcess) UserPrefs.SkipTime = System.DateTime.Now;
		iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(1, 1, 1), "time", 0.6,"easetype","easeincubic"));
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("Gameplay:FoodMenuShown");
		SingletonForScripts<UIReferenceManager>.Instance.HideHud();
		if(Storage)
		{
			for(int i=0;i<UserPrefs.FoodContainers.Length;i++)
			{
				if(UserPrefs.FoodContainers[i].IsUnlocked == true)
				{
					if(UserPrefs.FoodContainers[i].IsFull == false)
					{
						// Storage is cleared after one meatloaf, so each SetStorageTrue call adds
						// one.
						meatJars[i].AddMeatloaf();
						Invoke("SwitchOFFpanel",5f);
						Storage = false;
						break;	
					}
					else
					{
						// A full unlocked jar unlocks the next one; meatJars needs at least as
						// many entries as UserPrefs.FoodContainers.
						if(i<UserPrefs.FoodContainers.Length-1)
						meatJars[i+1].UnlockJar();
					}
				}
			}
		}
		
	}
	void OnDisable()
	{
		
		if(UserPrefs.InProcess) UserPrefs.ActivityTimer = UserPrefs.ActivityTimer.AddSeconds((System.DateTime.Now - UserPrefs.SkipTime).TotalSeconds);
		CancelInvoke("SwitchOFFpanel");	
	}
	
	void SwitchOFFpanel()
	{
		gameObject.SetActive(false);
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
	}
	
	void OffAnimator()
	{
		GetComponent<Animator>().enabled = false;
	}
	
	
	//Calculate food quantity left, store jar, player belly and clan belly
	
	void SetStorageCapacity()
	{
		StorageBar.CurrentVolume = storedFood;
		storageBarText.text = Mathf.RoundToInt(storedFood*5.26f) + "/100";
		StorageBar.SetStartVolume();
	}

	void SetHungerBar()
	{
		HungerBar.fillAmount = ActivePlayer.CurrentHunger / ActivePlayer.MaxHunger;
	}
	
	void FillAnimation(Image fillBar,float minValue, float maxValue)
	{
		while(minValue!=maxValue)
		{
			fillBar.fillAmount = Mathf.Lerp(minValue, maxValue, fillDelay*Time.deltaTime);
		}
	}
	 
	public void StorageActions(string action)
	{
		int gem =1;
		switch (action)
		{
			case "Refill":
				if(UserPrefs.Gems >= gem &&  storedFood < storageCapacity)
				{	UserPrefs.Gems -= gem;
					UserPrefs.StoredFood = storedFood = storageCapacity;
					SetStorageCapacity();
				}
				else
				{
					GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Do not have enough gems.");
				}
				UserPrefs.Save();
				break;
			case "Eat":
			float HungerCalc = 0f;
				HungerCalc += ActivePlayer.MaxHunger - ActivePlayer.CurrentHunger;

				GameObject[] pride =  GameObject.FindGameObjectsWithTag("PlayerPartner");
				foreach(GameObject PrideMember in pride)
				HungerCalc += (PrideMember.GetComponent<PlayerStatsSystem>().MaxHunger - PrideMember.GetComponent<PlayerStatsSystem>().CurrentHunger);
				
				// Total missing hunger of the leader and partners in storage units: a leader
				// missing 6 plus a partner missing 4.52 gives 10.52 / 5.26 = 2.
				HungerCalc /= 5.26f;

				// Stored food must exceed the unrounded cost, while the amount taken is rounded:
				// 2.4 units takes 2 and 2.6 takes 3.
				if(UserPrefs.StoredFood > HungerCalc)
				{
					// Only the leader's hunger decides: with MaxHunger 10, a current 9.3 rounds to
					// 9 and 9.8 < 10 allows eating, while 9.6 rounds to 10 and is refused.
					if( Mathf.Round(ActivePlayer.CurrentHunger) + 0.8f < ActivePlayer.MaxHunger )
					{
						UserPrefs.StoredFood -= Mathf.RoundToInt(HungerCalc);//score kill feeding
						storedFood = UserPrefs.StoredFood; //decreasing storage capacity
						
						ActivePlayer.CurrentHunger += ActivePlayer.MaxHunger - ActivePlayer.CurrentHunger;
						
						foreach(GameObject PrideMember in pride)
							PrideMember.GetComponent<PlayerStatsSystem>().CurrentHunger = PrideMember.GetComponent<PlayerStatsSystem>().MaxHunger;

						ActivePlayer.GetComponent<PlayerStatsSystem>().isHungry = false;
						Time.timeScale = 1f;
						SetStorageCapacity();
						SetHungerBar();
						StartCoroutine(GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().EatClanAnimation());
					}
					else
					{
						GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Wolf is not hungry");
					}
				}
				else
				{
					GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Not enough food");
				}

				UserPrefs.Save();
			break;
		case "FreeGems":
			SingletonForScripts<GAManager>.Instance.LogDesignEvent("Storage:FreeGems");
			UnityAdsHelper.ShowAd("rewardedVideo");
			break;
			default: break;
			
		}
	}
}
