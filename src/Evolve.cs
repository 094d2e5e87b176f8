/*
 * Shows the player's gem count and level-based stats, and lets gems be spent to raise agility,
 * dexterity and vitality, each saved through UserPrefs. setEvolve runs on Start and when the main
 * menu opens this panel. It rebuilds the text, copies the three saved stats into the Current
 * fields and pushes them to their VolumeSetting bars. Each Increase method looks up a cost from
 * the saved stat, raises the stat, saves, and redraws the text. When gems run short it spawns the
 * OutOfGems prefab instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Evolve : MonoBehaviour
{

	/* Level Up Panel  */

	public string EvolveString;
	public string EvolveValueString;
	public Text EvolveText;
	public Text EvolveValue;

	public VolumeSetting AgilityVolume;
	public VolumeSetting DexterityVolume;
	public VolumeSetting VitalityVolume;


	/// <summary>
	/// Mirrors of the saved stats. setEvolve overwrites them from UserPrefs, so these zero defaults
	/// hold only until it runs.
	/// </summary>
	public int CurrentAgility=0;
	public int CurrentDexterity=0;
	public int CurrentVitality=0;

	void Start ()
	{
		CurrentAgility = 0;
		CurrentDexterity = 0;
		CurrentVitality = 0;
		setEvolve ();
	}
		
	public void setEvolve ()
	{
		Update_EvolveData ();
		CurrentAgility = UserPrefs.Agility;
		CurrentDexterity = UserPrefs.dexterity;
		CurrentVitality = UserPrefs.vitality;

		SetAgility ();
		SetDexterity ();
		SetVitality ();
	}

	void Update_EvolveData ()
	{
		// Labels and values are built as two parallel strings with one line per stat, so the nth
		// label lines up with the nth value. A new stat must go into both strings at the same
		// position.
		EvolveString = "Gems : \t\n" +
			"Level : \t\n" +
			"Xp : \t\n" +
			"Health : \t\n" +
			"Attack : \t\n" +
			"Speed : \t\n" +
			"Energy : \t";
		// Stats count from a base of 4, so (stat - 4) is the number of upgrades bought. Example:
		// level index 2 and Agility 6 give a speed of PlayerRunSpeed * (2 + 1 + 2) = 5 times the
		// base. The level shown is the stored index plus one.
		EvolveValueString = UserPrefs.Gems + "\n" +
		(UserPrefs.CurrentLevel + 1) + "\n" +
		UserPrefs.CurrentLevelXP + "\n" +
		Constants.IncresePlayerHealthBy [UserPrefs.CurrentLevel] + "\n" +
		Constants.PlayerMakeDamage * (UserPrefs.CurrentLevel + 1 + (UserPrefs.dexterity - 4)) + "\n" +
		Constants.PlayerRunSpeed * (UserPrefs.CurrentLevel + 1 + (UserPrefs.Agility - 4)) + "\n" +
		(Constants.StaminaDescreaseLevel [UserPrefs.CurrentLevel] * 100f + (UserPrefs.vitality - 4));

		EvolveText.text = EvolveString;
		EvolveValue.text = EvolveValueString;
	}
	#region Agility
	void SetAgility ()
	{
		// Values above 19 leave the bar untouched; the Increase methods never raise a stat past
		// 19.
		if (CurrentAgility <= 19) {
			AgilityVolume.isAgility = true;
			AgilityVolume.CurrentVolume = CurrentAgility;
			AgilityVolume.SetStartVolume ();
			AgilityVolume.ShowUpgradPoint ();
		}
	}
	public void IncreaseAgility ()
	{
		
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		// The click sound plays before this check, so a maxed stat still makes a sound. A value of
		// 18 passes here and becomes 19, the highest reachable value.
		if (CurrentAgility > 18)
		{ 
			return;
		
		} else {
			// The cost table is indexed by upgrades already bought: Agility 4 reads
			// Agility_Cost[0] and Agility 5 reads Agility_Cost[1].
			int agilityCost= Constants.Agility_Cost [UserPrefs.Agility - 4];
			if (UserPrefs.Gems >= agilityCost) {
				UserPrefs.Gems -= agilityCost;
				// The saved value is taken from the incremented mirror. The bar is redrawn and
				// everything is saved before the text refresh reads UserPrefs again.
				CurrentAgility++;
				UserPrefs.Agility = CurrentAgility;
				SetAgility ();
				UserPrefs.Save ();
				Update_EvolveData ();
			}
			else {
				Instantiate (Resources.Load ("UI/OutOfGems"));
			}
		}
	}
	#endregion
	#region Dexterity
	void SetDexterity ()
	{
		if (CurrentDexterity <= 19) {
			DexterityVolume.isDexterity = true;
			DexterityVolume.CurrentVolume = CurrentDexterity;
			DexterityVolume.SetStartVolume ();
			DexterityVolume.ShowUpgradPoint ();
		}
	}
	public void IncreaseDexterity ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		if (CurrentDexterity > 18)
		{ 
			return;
		
		} else {
			// Same cost rule as agility: the index is saved dexterity minus the base of 4.
			int dexterityCost= Constants.Dexterity_Cost [UserPrefs.dexterity-4];
			if (UserPrefs.Gems >= dexterityCost) {
				UserPrefs.Gems -= dexterityCost;
				CurrentDexterity++;
				UserPrefs.dexterity = CurrentDexterity;
				SetDexterity ();
				UserPrefs.Save ();
				Update_EvolveData ();
			}
			else {
				Instantiate (Resources.Load ("UI/OutOfGems"));
			}
		}
	}
	#endregion
	#region Vitality
	void SetVitality ()
	{
		if (CurrentVitality <= 19) {
			VitalityVolume.isVitality = true;
			VitalityVolume.CurrentVolume = CurrentVitality;
			VitalityVolume.SetStartVolume ();
			VitalityVolume.ShowUpgradPoint ();
		}
	}
	public void IncreaseVitality ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		if (CurrentVitality > 18)
		{	
			return;
		
		} else {
			// Same cost rule as agility: the index is saved vitality minus the base of 4.
			int vitalityCost= Constants.Vitality_Cost [UserPrefs.vitality-4];
			if (UserPrefs.Gems >= vitalityCost) {
				UserPrefs.Gems -= vitalityCost;
				CurrentVitality++;
				
				UserPrefs.vitality = CurrentVitality;
				SetVitality ();
				UserPrefs.Save ();
				Update_EvolveData ();
			}
			else 
			{
				Instantiate (Resources.Load ("UI/OutOfGems"));
			}
		}
	}
	#endregion
}
