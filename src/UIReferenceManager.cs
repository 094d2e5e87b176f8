/*
 * Shows, hides and restyles UI elements assigned in the Inspector: buttons are found by name in
 * Buttons, HUD panels in Huds, and replacement sprites in SpriteStates. Buttons are hidden by
 * deactivating their GameObject, while HUD panels are faded through their CanvasGroup and stay
 * active. Five of the six button-name lookups match by substring and stop at the first hit, so
 * array order decides which button a shared fragment reaches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReferenceManager : SingletonForScripts<UIReferenceManager>
{
	/// <summary>
	/// Each entry must sit on a GameObject that also has a Button component and a child named
	/// "lock", or LockButton and UnLockButton cannot run.
	/// </summary>
	public Image[] Buttons;
    /// <summary>
    /// Each HUD object needs a CanvasGroup, which is fetched again on every show or hide call.
    /// </summary>
    public GameObject[] Huds;
    public GameObject MainMenuReferance;
	public GameObject Quest;
	public GameObject FoodContainer;
	public GameObject SpouseMenu;
	public GameObject KidMenu;
	/// <summary>
	/// Searched by exact sprite name in ChnageSpriteTo.
	/// </summary>
	public Sprite[] SpriteStates;

    public void LockButton(string ButtonName)
    {
        foreach (Image child in Buttons)
        {
            // Substring match: passing "Mate" locks the first button whose name contains "Mate",
            // even if a later button was intended; the return stops after that one button.
            if (child.gameObject.name.Contains(ButtonName))
            {
                child.gameObject.GetComponent<Button>().interactable = false;
                // The lock overlay only changes the look; the interactable flag set above is what
                // blocks clicks.
                child.gameObject.transform.FindChild("lock").gameObject.SetActive(true);
                return;
            }

        }
    }

    public void UnLockButton(string ButtonName)
    {
        foreach (Image child in Buttons)
        {
            if (child.gameObject.name.Contains(ButtonName))
            {
                child.gameObject.GetComponent<Button>().interactable = true;
                child.gameObject.transform.FindChild("lock").gameObject.SetActive(false);
                return;
            }
        }
    }

	public void ShowQuest()
	{
		Quest.SetActive (true);
	}

	public void HideQuest()
	{
		Quest.SetActive (false);
	}

	public void ShowFoodContainer()
	{
		FoodContainer.SetActive (true);
	}

	public void HideFoodContainer()
	{
		FoodContainer.SetActive (false);
	}

	public void ShowSpouse()
	{
		SpouseMenu.SetActive (true);
	}

	public void HideSpouseMenu()
	{
		SpouseMenu.SetActive (false);
	}

	public void ShowKidMenu()
	{
		KidMenu.SetActive (true);
	}

	public void HideKidMenu()
	{
		KidMenu.SetActive (false);
	}

    public void HideButton(string ButtonName)
    {
        foreach (Image child in Buttons)
        {
            if (child.gameObject.name.Contains(ButtonName))
            {
                child.gameObject.SetActive(false);
                return;
            }
        }
    }

    public void ShowButton(string ButtonName)
    {
        foreach (Image child in Buttons)
        {
            if (child.gameObject.name.Contains(ButtonName))
            {
                child.gameObject.SetActive(true);
                return;
            }
        }
    }

    public void HideHud()
    {
        foreach (GameObject child in Huds)
        {
            // Alpha 0 with interactable off hides the panel while its GameObject and scripts stay
            // active; time scale is left unchanged.
            child.gameObject.GetComponent<CanvasGroup>().alpha = 0;
            child.gameObject.GetComponent<CanvasGroup>().interactable = false;
        }
    }

    public void ShowHud()
    {
        foreach (GameObject child in Huds)
        {
            child.gameObject.GetComponent<CanvasGroup>().alpha = 1;
            child.gameObject.GetComponent<CanvasGroup>().interactable = true;
        }
        // Resets time scale to normal, so showing the HUD also resumes any paused game time;
        // HideHud has no matching step.
        Time.timeScale = 1;
    }
    public void HideAllButtons()
    {
        foreach (Image child in Buttons)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void ShowAllButtons()
    {
        foreach (Image child in Buttons)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void HideSpecificHud(string value)
    {
        foreach (GameObject child in Huds)
        {
            // Unlike the button methods, there is no return here, so every HUD whose name contains
            // value is hidden, not just the first.
            if (child.name.Contains(value))
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                child.gameObject.GetComponent<CanvasGroup>().interactable = false;
            }
              
        }
    }

    public void ShowSpecificHud(string value)
    {
        foreach (GameObject child in Huds)
        {
            if (child.name.Contains(value))
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 1;
                child.gameObject.GetComponent<CanvasGroup>().interactable = true;
            }
        }
    }

    public GameObject GetButtonReferance(string ButtonName)
    {
        foreach (Image child in Buttons)
        {
            if (child.gameObject.name.Contains(ButtonName))
            {
                return child.gameObject;
            }
        }
        // Null when no button name contains ButtonName, so callers must check the result before
        // use.
        return null;
    }

    public void ChnageSpriteTo(string ButtonSource, string ChangeSpriteName)
    {
        foreach (Image child in Buttons)
        {
            // Exact, case-sensitive match, unlike the substring match in the other button lookups.
            // If a button matches but no sprite has that name, the loop goes on checking the
            // remaining buttons and nothing changes.
            if (child.gameObject.name.Equals(ButtonSource))
            {
                foreach (Sprite ImageSource in SpriteStates)
                {
                    if (ImageSource.name.Equals(ChangeSpriteName))
                    {
                       child.sprite = ImageSource;
                        // Returns after the first matching button and sprite, so only the first of
                        // several buttons with the same name is changed.
                        return;

                    }
                }
            }
        }
    }
}
