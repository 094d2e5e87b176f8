/*
 * Fills an activity panel from an ActivityInfo: Init writes the texts, shows the requirement rows
 * whose values are set, and draws the star rating through FillStars.
 */
using UnityEngine.UI;
using UnityEngine;

public class ActivityUIControl : MonoBehaviour 
{
	public Image ActivityIcon;
	public Image HealthIcon;
	public Text DescriptionText;
	public Text HealthText;
	public Text HungerText;
	public Text ClanSizeText;
	public Image[] Stars;
	public Sprite EmptyStar;
	public Sprite FillStar;

	public GameObject PlayBtn;
	public GameObject QuitBtn;
	public GameObject Locked;
	public GameObject Selected;
	public GameObject HealthStat;
	public GameObject HungerStat;
	public GameObject ClanStat;


	public void Init(ActivityInfo activity)
	{
		DescriptionText.text = activity.Detail;
		// Requirements are fractions, so a value of 0.75 shows as 75%.
		HealthText.text = activity.RequiredHealth * 100 + "%";
		HungerText.text = activity.RequiredHunger * 100 + "%";
		ClanSizeText.text = activity.RequiredClanMembers + "x";

		FillStars(activity.CurrentStars);
	
		// Init only activates rows and never hides them, and the clan row appears only when more
		// than one member is required.
		if (activity.RequiredHealth > 0)
		{
			HealthStat.SetActive(true);
		}

		if (activity.RequiredHunger > 0)
		{
			HungerStat.SetActive(true);
		}

		if (activity.RequiredClanMembers > 1)
		{
			ClanStat.SetActive(true);
		}

	}

	
	public void BlinkPlayBtn()
	{
		iTween.ScaleBy(PlayBtn, iTween.Hash("x",1.1,"y",1.1,"looptype","pingPong","easetype","easeOutCubic", "time",0.5f,"delay",0.2f));
		
	}
	
	public void ResetStars()
	{
		foreach (Image star in Stars)
		{
			star.sprite = EmptyStar;
		}
	}
	
	/// <summary>
	/// Fills stars in order from a fractional count: 1.4 makes Stars[0] full and Stars[1] 0.4 full,
	/// leaving Stars[2] untouched, while 2.5 fills the first two and half of the third. Stars needs
	/// at least three images.
	/// </summary>
	public void FillStars(float number)
	{
		if (number < 1)
		{
			Stars[0].fillAmount = number;
		}
		else if (number < 2)
		{
			Stars[0].fillAmount = 1;
			Stars[1].fillAmount = number - 1;
		}
		else if (number >= 2)
		{
			Stars[0].fillAmount = 1;
			Stars[1].fillAmount = 1;
			Stars[2].fillAmount = number - 2;
		}
	}
}
