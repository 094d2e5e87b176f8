/*
 * Holds one activity's data and tests whether the player currently meets its requirements.
 * CopyActivity transfers the data fields from another instance. Each check answers one
 * requirement: health and hunger read the PlayerStatsSystem on the Player-tagged object, clan size
 * and children read static UserPrefs counters, and the gender check reads Controller components on
 * the Player and PlayerPartner objects. The checks are independent and can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityInfo : MonoBehaviour 
{
    public string Catagory;
    public string Name;
    public int Number;
    public int MaxNumber;
    public bool isQuestCompleted;
    public int Prize;
    public string Detail;
    public double CompeleteTime;

	//Required Info
	public int PlayerLevel;
	public int ActivityNumber;
	public float RequiredStars;
	public float CurrentStars;
	public float RequiredHealth;
	public float RequiredHunger;
	public int RequiredClanMembers;
	public bool RequiredGender; 

	//UI Info
	public int ActivityIconNumber;
	public float RateOfCompletion;

	//Use to check ready conditions
	private PlayerStatsSystem ActivePlayer;

    /// <summary>
    /// Copies the descriptive, requirement and icon fields one by one; RateOfCompletion and
    /// ActivePlayer keep their current values.
    /// </summary>
    public void CopyActivity(ActivityInfo activity)
    {
		Catagory = activity.Catagory;
		Name = activity.Name;
		Number = activity.Number;
		MaxNumber = activity.MaxNumber;
		isQuestCompleted = activity.isQuestCompleted;
		Prize = activity.Prize;
		Detail = activity.Detail;
		CompeleteTime = activity.CompeleteTime;

		PlayerLevel = activity.PlayerLevel;
		ActivityNumber = activity.ActivityNumber;
		RequiredStars = activity.RequiredStars;
		CurrentStars = activity.CurrentStars;
		RequiredHealth = activity.RequiredHealth;
		RequiredHunger = activity.RequiredHunger;
		RequiredClanMembers = activity.RequiredClanMembers;
		RequiredGender = activity.RequiredGender;

		ActivityIconNumber = activity.ActivityIconNumber;

    }

	public bool PlayerHealthCheck()
	{
		// With no Player-tagged object the check returns false rather than throwing, and the
		// player is looked up again on every call.
		if (GameObject.FindGameObjectWithTag("Player"))
		{
			ActivePlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>();
			
			if (ActivePlayer.PlayerStatsHandler.CurrentHealth >= RequiredHealth)
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}
		else
		{
			return (false);
		}
	}

	public bool PlayerHungerCheck()
	{
		if (GameObject.FindGameObjectWithTag("Player"))
		{
			ActivePlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>();
			
			if (ActivePlayer.PlayerStatsHandler.CurrentHunger >= RequiredHunger)
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}
		else
		{
			return (false);
		}
	}

	public bool ClanMemberCountCheck()
	{
		if (UserPrefs.ActiveClanMembers >= RequiredClanMembers)
		{
			return(true);
		}
		else
		{
			return(false);
		}
	}


	public bool ClanMemberGenderCheck()
	{
		foreach (GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
		{
			// Returns true as soon as any partner exists and either that partner or the player is
			// female; with no PlayerPartner objects it returns false even if the player is female.
			if (partner.GetComponent<Controller>().isFemale || GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>().isFemale)
			{
				return(true);
			}
		}
		return(false);
	}

	public bool PlayerHasKidCheck()
	{
		if (UserPrefs.Kids > 0)
		{
			return(true);
		}
		else
		{
			return(false);
		}
	}
}
