// Stand-in for the SDKs' process state (SdkState): puts every SDK stand-in's static state back to a fresh start.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

internal static class SdkState
{
    public static void Reset()
    {
        Social.Reset();
        GooglePlayGames.PlayGamesPlatform.Reset();
        CrossPlatformInputManager.Reset();
        MoPubManager.Reset();
        LocalNotification.Reset();
    }
}
