/*
 * Matches the scene's skybox, fog colour and ambient light to one of four sky states, and shows or
 * hides a night-vision button to fit. Awake starts in the morning state and ChangeTime picks a
 * state at random. Update reapplies the current state every frame through SetSkybox, which then
 * calls ShowNightVision.
 */
using UnityEngine;

public class DayNightSystem : MonoBehaviour 
{
	public enum SkyType {
		Morning,
		Noon,
		Evening,
		Night
	}
	public Material Noon;
	public Material Night;
	public Material Evening;
	public Material Dawn;

	public Color Noon_C;
	public Color Night_C;
	public Color Evening_C;
	public Color Dawn_C;

	public SkyType _skyType;

	void Awake()
	{
		_skyType = SkyType.Morning;
	}

	void Update () 
	{
		SetSkybox();
	}


	public void ChangeTime()
	{
		// With integer arguments Range excludes the upper bound, so type is 0 to 3 and exactly one
		// branch below matches.
		int type = Random.Range(0,4);
		if(type == 0)
		{
			_skyType = SkyType.Morning;
		}
		if(type == 1)
		{
			_skyType = SkyType.Noon;
		}
		if(type == 2)
		{
			_skyType = SkyType.Evening;
		}
		if(type == 3)
		{
			_skyType = SkyType.Night;
		}
	}


	/// <summary>
	/// Each state uses one colour for both fog and ambient light.
	/// </summary>
	public void SetSkybox()
	{
		switch(_skyType)
		{
		case SkyType.Morning:
			RenderSettings.skybox   = Dawn;
			RenderSettings.fogColor = Dawn_C;
			RenderSettings.ambientLight = Dawn_C;
			break;
		case SkyType.Noon:
			RenderSettings.skybox = Noon;
			RenderSettings.fogColor = Noon_C;
			RenderSettings.ambientLight = Noon_C;
			break;
		case SkyType.Evening:
			RenderSettings.skybox  = Evening;
			RenderSettings.fogColor = Evening_C;
			RenderSettings.ambientLight = Evening_C;
			break;
		case SkyType.Night:
			RenderSettings.skybox  = Night;
			RenderSettings.fogColor = Night_C;
			RenderSettings.ambientLight = Night_C;
			break;
		}
		ShowNightVision();
	}
	public void ShowNightVision()
	{
		switch(_skyType)
		{
		case SkyType.Morning:
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("NightVision");
			SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision();
			break;
		case SkyType.Noon:
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("NightVision");
			SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision();
			break;
		// Evening and Night only show the button and leave the effect as it is.
		case SkyType.Evening:
			SingletonForScripts<UIReferenceManager>.Instance.ShowButton("NightVision");
			break;
		case SkyType.Night:
			SingletonForScripts<UIReferenceManager>.Instance.ShowButton("NightVision");
			break;
		}
	}
}
