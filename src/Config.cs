/*
 * Registers Google Play Games as Unity's Social backend on Start, since Activate must run before
 * the Social calls in signin. A successful sign-in reports UserPrefs.CurrentLevelXP, cast to int,
 * as the leaderboard score, and a successful report then opens the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Config : MonoBehaviour
{
    public int Score=0;
    // Use this for initialization
    void Start()
    {
        init();
    }

    public void init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void signin()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                UpdateScore();
            }
            else
            {

                Debug.Log("Error Sign-in to LeaderBoard");
            }
        });
    }

    public void UpdateScore()
    {
        Social.ReportScore((int)UserPrefs.CurrentLevelXP, "YOUR_LEADERBOARD_ID", (success) =>
        {
            if(success)
            {
                ShowLeaderBoard();
            }
        });
    }

    public void ShowLeaderBoard()
    {
        // Checked here too because ShowLeaderBoard is public and can be called without signing in;
        // in that case nothing is shown.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
    }
}
