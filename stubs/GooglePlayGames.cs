// Stand-in for Google Play Games services (GooglePlayGames, GooglePlayGames.BasicApi): local sign-in and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    InitializeInstance(new PlayGamesClientConfiguration());
                }
                return instance;
            }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// In this stub, scores stay in an in-memory dictionary with one best value per board. They
        /// never reach the Play Games servers, and the callback runs at once.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("ReportScore can only be called after authentication.");
                callback(false);
                return;
            }
            long best;
            if (!scores.TryGetValue(board, out best) || score > best)
            {
                scores[board] = score;
            }
            callback(true);
        }

        /// <summary>
        /// No leaderboard UI opens in this stub; it only logs the stored best score.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated)
            {
                Debug.Log("ShowLeaderboardUI can only be called after authentication.");
                return;
            }
            long best;
            if (scores.TryGetValue(leaderboardId, out best))
            {
                Debug.Log("Leaderboard " + leaderboardId + ": " + user.userName + " " + best);
            }
            else
            {
                Debug.Log("Leaderboard " + leaderboardId + ": no scores");
            }
        }

        internal static void Reset()
        {
            instance = null;
        }
    }
}
