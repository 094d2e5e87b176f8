/*
 * Drives the main and in-game menu. Start picks one mode: a map shortcut, a loading screen showing
 * a random tip, or, during gameplay, the Store tab with time paused and the HUD hidden. On the
 * main menu's first run, Start fills the stamina, hunger and energy bars and the three XP stars.
 * OnButtonPress switches tabs, hiding every panel and resetting the button sprites before showing
 * one. OnEnable and OnDisable shift an in-progress activity timer by however long the menu stayed
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public GameObject Controll;
	public GameObject InGameHud;
	public GameObject Evolove;
	public GameObject Map;
	public GameObject Setting;
	public GameObject Customization;
	public GameObject Info;
	public GameObject Clan;
	public GameObject Store;
 	public GameObject Storage;
    public Text CurrentLevelText;

	public Button[] MenuButtons;
	public Sprite[] UnSelected;
	public Sprite[] Selected;

	public Image playerStamina;
	public Image playerHunger;
	public Image playerEnergy;
	public Text clanSize;
	public Text playerLevel;
	public Image[] Stars;

	public Text GemCount;

	public Text StaminaPercentage;
	public Text EnergyPercentage;
	public Text HungerPercentage;
    
    GameObject Cam2;

	/// <summary>
	/// Set on a loading-screen instance: Start then only shows a random tip and returns.
	/// </summary>
	public bool isLoadingScreen;
    public Text LoadingScreenText;

	/// <summary>
	/// Set by PopUp just before it calls Start by hand.
	/// </summary>
	public bool DirectOpenShop;
    public bool DirectOpenMap;

	/// <summary>
	/// Working values used only in Start to compute the star fill.
	/// </summary>
	float maxLevelXP;
	float currentLevelXP;
	float PreviousLevelXP;
	float percentage;
	float combinePercentage;
	float fillAmount;

    public void Start ()
	{
	// Loads Game Data
        UserPrefs.Load();
        /*Game Analytics*/
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:MenusButton");
		
        // Map shortcut: pauses the game, opens Map and clears the flag, so a later Start call
        // takes the normal path.
        if (DirectOpenMap)
        {
            Time.timeScale = 0;
            OnButtonPress("Map");   
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();
            CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel + 1);
            DirectOpenMap = false;
            return;
        }
        else
		if (isLoadingScreen) { 
            // Random.Range with int bounds excludes the upper bound, so the index lies between 0
            // and Length - 1.
            LoadingScreenText.text = Constants.Game_Tips[Random.Range(0, Constants.Game_Tips.Length)];
            return;
		
        }

		else if (SingletonForScripts<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GamePlay) {
			Time.timeScale = 0;
			SingletonForScripts<UIReferenceManager>.Instance.HideButton ("TouchPanel");
			OnButtonPress ("Store");
			SingletonForScripts<UIReferenceManager>.Instance.HideHud ();
		    CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel + 1);
		}
		
		// Turns off the camera's touch control while the menu is up; both the gameplay and
		// main-menu paths reach this line.
		if (GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<TouchCamera> ()) {
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<TouchCamera> ().enabled = false;
		}

	    
		if (SingletonForScripts<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.MAINMENU) {
			if (UserPrefs.FirstTimeGameRun) {
                UserPrefs.InProcess = false;
		        // Base vitality plus upgrades, divided by 15, with stamina and hunger taking two
		        // thirds of it. Example: a sum of 15 gives 15 * 2 / 3 / 15 = 0.667, shown as 66%
		        // because the int cast truncates.
		        playerStamina.fillAmount = (Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4)) * 2f / 3f / 15f;
				StaminaPercentage.text = ((int)(100 * (playerStamina.fillAmount))).ToString () + "%";

                playerHunger.fillAmount = (Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4)) * 2f / 3f / 15f;
				HungerPercentage.text = ((int)(100 * (playerHunger.fillAmount))).ToString () + "%";

                // Energy uses the same sum over 15 without the two-thirds factor, so a sum of 15
                // reads 100%.
                playerEnergy.fillAmount = (Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4)) / 15f;
				EnergyPercentage.text = ((int)(100 * (playerEnergy.fillAmount))).ToString () + "%";

                clanSize.text = "Clan Size: " + UserPrefs.ActiveClanMembers + "X";
                playerLevel.text = "LVL: " + (UserPrefs.CurrentLevel + 1);
				GemCount.text = UserPrefs.Gems.ToString ();

				currentLevelXP = UserPrefs.CurrentLevelXP;
				maxLevelXP = Constants.XpRequiredToCompleteLevel [UserPrefs.CurrentLevel];
				// Progress is measured over the span between the previous level's requirement and
				// this level's; level 0 starts from 0.
				PreviousLevelXP = UserPrefs.CurrentLevel > 0 ? Constants.XpRequiredToCompleteLevel [UserPrefs.CurrentLevel - 1] : 0;
				// Example: thresholds of 100 and 300 give a span of 200. With 100 XP that is 50%,
				// times 3 gives 150, so fillAmount is 1.5: the first star is full and the second
				// half full.
				percentage = (currentLevelXP * 100 / (maxLevelXP - PreviousLevelXP));
				combinePercentage = percentage * 3;
				fillAmount = (combinePercentage / 100);

				// Progress is spread over three stars, each holding one third. A fill above 3
				// matches no branch and leaves the stars as they were.
				if (fillAmount < 1) {
					Stars [0].fillAmount = fillAmount;
				
				} else if (fillAmount < 2) {
					Stars [0].fillAmount = 1;
					Stars [1].fillAmount = fillAmount - 1;
				
				} else if (fillAmount <= 3) {
					Stars [0].fillAmount = 1;
					Stars [1].fillAmount = 1;
					Stars [2].fillAmount = fillAmount - 2;
				}
			}
		}
	}

    private void OnEnable()
    {
        // While an activity is in progress, the time the menu opened is recorded. OnDisable then
        // adds the elapsed seconds to ActivityTimer, pushing it forward by the time spent in the
        // menu.
        if (UserPrefs.InProcess)
            UserPrefs.SkipTime = System.DateTime.Now;
    }

    private void OnDisable()
    {
        if (UserPrefs.InProcess)
            UserPrefs.ActivityTimer = UserPrefs.ActivityTimer.AddSeconds((System.DateTime.Now - UserPrefs.SkipTime).TotalSeconds);
    }

	/// <summary>
	/// Title-screen buttons: Play loads scene index 1, and the others log an analytics event and
	/// open an external page.
	/// </summary>
	public void MainMenuButtonPress (string ButtonID)
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		switch (ButtonID) {
		case "Play":
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
            SingletonForScripts<GameManager>.Instance.LoadLevel (1);
			break;
			
		case "MoreGames":
             SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:MoreGames");
            Application.OpenURL ("https://play.google.com/store/apps/developer?id=Brilaro");
			break;

		case "facebook":
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:facebook");
            Application.OpenURL ("https://www.facebook.com/Brilaro");
			break;
            
        case "twitter":
             SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:twitter");
            Application.OpenURL ("https://twitter.com/Brilaro");
			break;
            	
		}
	}

	/// <summary>
	/// Resumes play: shows the HUD, restarts time, hides this menu and the customization camera,
	/// and shows the touch panel again.
	/// </summary>
	public void ExitMenu ()
	{

		SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
		Time.timeScale = 1;
		gameObject.SetActive (false);
		if (GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera"))
			GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera").gameObject.SetActive (false);

		SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("TouchPanel");
	}

	public void LoadMainMenu ()
	{
		gameObject.SetActive (false);
			Instantiate (Resources.Load ("UI/Quit"));
	}

	void Update ()
	{
		
	}

	/// <summary>
	/// ResetAll hides every panel and the color camera first, so only the chosen tab stays open.
	/// </summary>
	public void OnButtonPress (string ButtonID)
	{
		ResetAll ();
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		switch (ButtonID) {
		case "Play":
			SingletonForScripts<GameManager>.Instance.LoadLevel (1);
			break;
			
		case "Evolve":
			Evolove.SetActive (true);
			// setEvolve refreshes the panel from saved data each time it opens.
			Evolove.GetComponent<Evolve> ().setEvolve ();
			setSelectedImage ("Evolve");
			break;
		case "Map":
			Map.SetActive (true);
			setSelectedImage ("Map");
			break;
		case "Customization":
			Customization.SetActive (true);
			setSelectedImage ("Customization");
			// Only Customization turns on the player's ColorCamera child; the next tab change or
			// ExitMenu turns it off.
			if (GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera"))
				GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera").gameObject.SetActive (true);
			break;

		case "Store":
			Store.SetActive (true);
			
			setSelectedImage ("Store");
			break;

		case "Settings":
			Setting.SetActive (true);
			setSelectedImage ("Settings");
			break;
		case "Info":
			Info.SetActive (true);
			setSelectedImage ("Info");
			break;
		case "Clan":
			Clan.SetActive (true);
			// The Clan tab's button and sprites are named with Pride, so that word is the lookup
			// key.
			setSelectedImage ("Pride");
			break;
		case "Storage":
			Storage.SetActive (true);
			setSelectedImage ("Storage");
			break;

		default:
			break;

		}
	}
	void setSelectedImage (string name)
	{
		foreach (Button menuButton in MenuButtons) {
			// Substring match: the first button in MenuButtons whose name contains the key is
			// highlighted.
			if (menuButton.name.Contains (name)) {
				menuButton.GetComponent<Image> ().sprite = GetSelectedSpriteByName (name);
				break;
			}
		}
			
	}
    //Get array value and compare with name then return sprite form array 
	Sprite GetUnSelectedSpriteByName (string name)
	{
		foreach (Sprite sprite in UnSelected) {
			if (sprite.name.Contains (name)) {
				return sprite;
			}
		}
		return null;
	}
    //Get array value and compare with name then return sprite form array 
	Sprite GetSelectedSpriteByName (string name)
	{
		foreach (Sprite sprite in Selected) {
			if (sprite.name.Contains (name)) {

				return sprite;
			}
		}
		return null;
	}

	void ResetAll ()
	{
		foreach (Button menuButton in MenuButtons) {
			menuButton.GetComponent<Image> ().sprite = GetUnSelectedSpriteByName (menuButton.name);
		}

		Evolove.SetActive (false);
		Map.SetActive (false);
		Setting.SetActive (false);
		Customization.SetActive (false);
		Info.SetActive (false);
		Clan.SetActive (false);
		Store.SetActive (false);
		Storage.SetActive (false);
		// FindChild returns null when there is no ColorCamera child, so the check guards the
		// SetActive call.
		if (GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera"))
			GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera").gameObject.SetActive (false);
	}
}
