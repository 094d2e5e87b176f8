/*
 * Applies the chosen quality level. On Start it also sets the sun's shadows and the Blood flag
 * from the saved UserPrefs choices.
 */
using UnityEngine;

public class QualitySetting : MonoBehaviour
{
    public enum Quality
    {
        Low,
        Medium,
        High
    }

    public Quality GameQuality;
    public bool Blood;
    public Light Sun;

    public void Start()
    {
        setQuality();
        if (UserPrefs.isShadow)
        {
            EnableShadow();
        }
        else
        {
            DisableShadow();
        }
        if (UserPrefs.isBlood)
        {
            EnableBlood();
        }
        else
        {
            DisableBlood();
        }
    }

    public void setQuality()
    {
        // Low, Medium and High map to quality levels 0, 1 and 2 in the project list. Passing true
        // also applies the costly changes at once.
        QualitySettings.SetQualityLevel((int)GameQuality, true);
    }

    public void EnableShadow()
    {
        Sun.shadows = LightShadows.Soft;
    }

    public void DisableShadow()
    {
        Sun.shadows = LightShadows.None;
    }

    public void EnableBlood()
    {
        Blood = true;
    }

    public void DisableBlood()
    {
        Blood = false;
    }
}
