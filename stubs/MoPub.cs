// Stand-in for the MoPub ad SDK (MoPub, MoPubManager): interstitial requests that fail, as offline, on the next frame.
using UnityEngine;

public static class MoPub
{
    public static void requestInterstitialAd(string adUnitId, string keywords = "")
    {
        MoPubManager.Request();
    }

    public static void showInterstitialAd(string adUnitId)
    {
    }
}

public static class MoPubManager
{
    public enum INTERSTITIAL_STATES
    {
        NONE,
        LOADING,
        READY,
        FAILED
    }

    private static INTERSTITIAL_STATES state;
    private static bool requestPending;
    private static int requestFrame;

    /// <summary>
    /// In this stub a request never loads: the first read of this property in a later frame turns
    /// it to FAILED.
    /// </summary>
    public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE
    {
        get
        {
            if (requestPending && Time.frameCount != requestFrame)
            {
                requestPending = false;
                state = INTERSTITIAL_STATES.FAILED;
            }
            return state;
        }
        set
        {
            state = value;
        }
    }

    internal static void Request()
    {
        requestPending = true;
        requestFrame = Time.frameCount;
    }

    internal static void Reset()
    {
        state = INTERSTITIAL_STATES.NONE;
        requestPending = false;
        requestFrame = 0;
    }
}
