/*
 * Switches effect objects on or off by name. SetEffect walks the whole Effects array, sets every
 * object whose name matches exactly, and does nothing when no name matches.
 */
using UnityEngine;

public class EffectReferance : MonoBehaviour
{
    public GameObject[] Effects;

    public void ShowEffect(string effectName)
    {
        SetEffect(effectName, true);
    }

    public void HideEffect(string effectName)
    {
        SetEffect(effectName, false);
    }

    public void SwitchOffNightVision()
    {
        HideEffect("NightVision");
    }

    void SetEffect(string effectName, bool active)
    {
        foreach (GameObject effect in Effects)
        {
            if (effect.name == effectName)
            {
                effect.SetActive(active);
            }
        }
    }
}
