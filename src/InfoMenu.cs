/*
 * Switches between the tabs of an info screen. OnButtonPress first hides every panel and gives
 * every button its unselected sprite, then shows the panel for the given ID and gives its button
 * the selected sprite. Start opens the General tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoMenu : MonoBehaviour
{
	public GameObject General;
	public GameObject Controls;

	public GameObject Upgrades;
	public GameObject Bonding;
	public GameObject Breeding;

	public Button[] MenuButtons;
	public Sprite[] UnSelected;
	public Sprite[] Selected;

	public void Start ()
	{
		// Opening General here means the screen starts on a visible tab.
		OnButtonPress ("General");
	}
	public void OnButtonPress (string ButtonID)
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		// ResetAll runs first so only the chosen panel and button stay highlighted; an unknown ID
		// leaves every panel hidden.
		ResetAll ();
		switch (ButtonID) {
		case "General":
			General.SetActive (true);
			setSelectedImage ("General");
			break;
		case "Controls":
			Controls.SetActive(true);
			setSelectedImage("Controls");
			break;
		case "Upgrades":
			Upgrades.SetActive (true);
			setSelectedImage ("Upgrades");

			break;
		case "Bonding":
			Bonding.SetActive (true);
			setSelectedImage ("Bonding");

			break;
		case "Breeding":
			Breeding.SetActive (true);
			setSelectedImage ("Breeding");

			break;
		default:
			break;

		}
	}

	void setSelectedImage (string name)
	{
		foreach (Button menuButton in MenuButtons) {
			// Matching is by substring, so the first button in MenuButtons whose name contains the
			// tab name wins.
			if (menuButton.name.Contains (name)) {
				menuButton.GetComponent<Image> ().sprite = GetSelectedSpriteByName (name);
				break;
			}
		}
			
	}

	Sprite GetUnSelectedSpriteByName (string name)
	{
		foreach (Sprite sprite in UnSelected) {
			if (sprite.name.Contains (name)) {
				return sprite;
			}
		}
		return null;
	}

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
			// Each button's own full name is the search key, so its unselected sprite's name must
			// contain it, or the image gets null.
			menuButton.GetComponent<Image> ().sprite = GetUnSelectedSpriteByName (menuButton.name);
		}

		General.SetActive (false);
		Controls.SetActive (false);
		Upgrades.SetActive (false);
		Bonding.SetActive (false);
		Breeding.SetActive (false);

	}
}
