/*
 * Handles a family of popup prefabs (XP, level, purchase, revive, quest, rating, exit), each
 * picked by the flags set on it. Start requests an ad when ads are toggled on, pauses the game and
 * hides the HUD. It then fills the XP, level or purchase text unless the popup is a purchase or
 * revive one. OnButtonPress maps each button ID to a closing action, and most closing actions
 * restore time and the HUD. Several of them also flip the ad toggle so that ads appear on
 * alternate closings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    /// <summary>
    /// XpPopUp 
    /// </summary>
	public bool XpPopUp;
	public Text Xp;
	public Text CurrentLevel;
	public int Value;
	/// <summary>
	/// Prefab flags that choose which setup Start runs and which item BuyWithGems charges for.
	/// </summary>
	public bool BuyPowerAttack;
	public bool BuyElectricAttack;
	public bool revive;
	public bool InappPurchase;
	public GameObject Gem;

	void Start ()
	{
		// True the Ad Show Request
        if (UserPrefs.ShowAdToggle)
       {
            SingletonForScripts<AdsManager>.Instance.RequestAd();
       }
        
		// Every popup pauses the game on start; the closing buttons set timeScale back to 1.
		Time.timeScale = 0;
		SingletonForScripts<UIReferenceManager>.Instance.HideHud ();

		// Purchase and revive popups skip the XP text setup; purchase text is set through
		// InappPurchaseText instead.
		if (InappPurchase) {
			return;
		}

		if (revive) {
			return;
		}

		if (Xp != null) {
			Xp.text = Value.ToString ();
		}
		if (CurrentLevel != null) {
			CurrentLevel.text = (UserPrefs.CurrentLevel + 1).ToString ();
		}
		// The buy prompts overwrite the XP text, and the prices shown match what BuyWithGems
		// charges.
		if (BuyPowerAttack == true) {
			Gem.SetActive (true);
			Xp.text = "Buy Power Attack for 5 Gems";
		
		} 
		if (BuyElectricAttack == true) {
			Gem.SetActive (true);
			Xp.text = "Buy Electric Attack for 10 Gems";
		
		}
	}

	public void InappPurchaseText (int Amount)
	{
		Xp.text = " +" + Amount;
	}

	public void OnButtonPress (string ID)
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		switch (ID) {
		case "BackButton":
			{
                
                
				// Closes the popup together with the main menu and resumes play.
				Destroy (gameObject);
				SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive (false);
				SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
                Time.timeScale = 1;
			}
			break;
        case "Cancle":
            {
                // The ad shows only when the toggle is on, then the toggle flips, so this kind of
                // closing shows an ad every other time.
                if (UserPrefs.ShowAdToggle)
                {
                   SingletonForScripts<AdsManager>.Instance.DisplayAd();
                }
                UserPrefs.ShowAdToggle = !UserPrefs.ShowAdToggle;
                UserPrefs.Save();
                Destroy(gameObject);
                SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
                SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
                Time.timeScale = 1;
            }
            break;
		case "Later":
			Destroy (gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
			break;

		case "OK":
			Destroy (gameObject);
			break;

		case "QuestCompleteCross":
			{
                if (UserPrefs.ShowAdToggle)
                {
                    SingletonForScripts<AdsManager>.Instance.DisplayAd();
                }
                UserPrefs.ShowAdToggle = !UserPrefs.ShowAdToggle;
                UserPrefs.Save();
                // A quest number at or below zero ends the tutorial quest chain. Gameplay loads if
                // the tutorial is finished and a TutorialManager exists, and the number is set to
                // 100. The break inside this block leaves the switch.
                if(UserPrefs.TutorialQuestNumber <=0)
                {
                    if(UserPrefs.IsTutorialFinished && GameObject.FindWithTag("TutorialManager"))
                    {
                        GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().LoadActualGameplay();
                    }
                    Time.timeScale = 1;
                    UserPrefs.TutorialQuestNumber = 100;
                    SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
                    Destroy (gameObject);
                    break;
                }
                else
                {    
				
                        // Otherwise the next quest is shown and the main menu is closed.
                        SingletonForScripts<UIReferenceManager>.Instance.ShowQuest (); 
				
				        SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive (false);
				
                    Destroy (gameObject);
				    Time.timeScale = 1;
				}
			}
			break;
		case "Okay":
			{
				
				// Okay hides the popup instead of destroying it.
				gameObject.SetActive (false);
				Time.timeScale = 1;
				SingletonForScripts<UIReferenceManager>.Instance.ShowQuest ();
			}
			break;

		case "Review":
			UserPrefs.hasRated = true;
			UserPrefs.Save ();
			Application.OpenURL ("market://details?id=com.brilaro.forest.snowleopard.sim");
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
			Time.timeScale = 1;
			Destroy (gameObject);
			break;

		case "HungryYes":
            // Time resumes, but the HUD and quest stay hidden while the food container is shown.
            Time.timeScale = 1;
			SingletonForScripts<UIReferenceManager>.Instance.HideHud ();
			SingletonForScripts<UIReferenceManager>.Instance.HideQuest ();
			SingletonForScripts<UIReferenceManager>.Instance.ShowFoodContainer ();
			Destroy (gameObject);
			break;

		case "Yes":
			Destroy (gameObject);
			// Answering yes chains to the RateUs popup.
			Instantiate (Resources.Load ("UI/RateUs"));
			break;

		case "No":
			Destroy (gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
			Time.timeScale = 1;
			break;
		case "Buy":			
			// The popup closes whether the purchase succeeds or not; BuyWithGems spawns its own
			// result popup.
			BuyWithGems ();
			Destroy (gameObject);
			break;
		case "BuyGems":
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive (true);
			// Start has already run on this reused menu object, and Unity does not run it again on
			// reactivation. It is called by hand here to rerun the store setup.
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu> ().DirectOpenShop = true;
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu> ().Start ();
			Destroy (gameObject);
			break;


		case "StartOver":
            if (UserPrefs.ShowAdToggle) {
                SingletonForScripts<AdsManager>.Instance.DisplayAd();
            }
            UserPrefs.ShowAdToggle = !UserPrefs.ShowAdToggle;
			// The current activity is cancelled before scene index 1 loads.
			SingletonForScripts<QuestManager>.Instance.CancelActivityWithoutShowQuest ();
			SingletonForScripts<GameManager>.Instance.LoadLevel (1);
			Destroy (gameObject);
			break;
		
		case "Exit":
            if (UserPrefs.ShowAdToggle) {
                SingletonForScripts<AdsManager>.Instance.DisplayAd();
            }
            UserPrefs.ShowAdToggle = !UserPrefs.ShowAdToggle;
            UserPrefs.Save();
			SingletonForScripts<GameManager>.Instance.LoadLevel (0);
			break;
        case "WatchVideo":
            // Plays a rewarded video through UnityAdsHelper using the "rewardedVideo" placement
            // name.
            UnityAdsHelper.ShowAd("rewardedVideo");
            break;
		}
	}

	/// <summary>
	/// Revives the player after a video: a dead player is retagged to Player so the lookup below
	/// finds it, and AliveAfterWatchVideo is then called on its Controller. The method then removes
	/// this popup and any PopUp-tagged object whose name contains Revive.
	/// </summary>
	public void resurrectForFree ()
	{
	
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
		GameObject DeadPlayer = GameObject.FindWithTag ("deadPlayer");
		if (DeadPlayer != null) {
			DeadPlayer.gameObject.tag = "Player";
		}
		GameObject.FindWithTag ("Player").GetComponent<Controller> ().AliveAfterWatchVideo ();
        Destroy(gameObject);
        if (GameObject.FindWithTag("PopUp").name.Contains("Revive"))
        {
          Destroy(GameObject.FindWithTag("PopUp"));
        }
		
	}

	void BuyWithGems ()
	{
		// Both flags are checked separately, so a popup with both set attempts both purchases.
		if (BuyPowerAttack) {
			// Gems are checked before anything is deducted, so this purchase never makes the
			// balance negative.
			if (UserPrefs.Gems >= 5) {
				UserPrefs.Gems -= 5;
				UserPrefs.PowerAttack++;	
				UserPrefs.Save ();
				Instantiate (Resources.Load ("UI/Unlocked Successfully"));
				SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();
			
			} else {
				Instantiate (Resources.Load ("UI/OutOfGems"));
			}
		}
		if (BuyElectricAttack) {
			if (UserPrefs.Gems >= 10) {
				UserPrefs.Gems -= 10;
				UserPrefs.ElectricAttack++;	
				UserPrefs.Save ();
				Instantiate (Resources.Load ("UI/Unlocked Successfully"));
				SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();
			
			} else {
				Instantiate (Resources.Load ("UI/OutOfGems"));
			}
		
		}
	}
}
