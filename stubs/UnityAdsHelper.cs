// Stand-in for the Unity Ads helper (UnityAdsHelper): no ad zone is ever ready, so nothing is shown or rewarded.
using UnityEngine;

public static class UnityAdsHelper
{
    public static void ShowAd(string zoneId)
    {
        Debug.Log("Unable to show ad. The ad placement zone " + zoneId + " is not ready.");
    }
}
