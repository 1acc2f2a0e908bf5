// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): signs in at once, keeps scores in memory, no network.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public bool underage { get { return false; } }
            public string userName { get { return "Player"; } }
            public string id { get { return "local-player"; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: signed in as " + userName);
                if (callback != null) callback(true);
            }
        }

        private static PlayGamesPlatform sInstance;

        public static bool DebugLogEnabled { get; set; }

        private readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
        // Best score per leaderboard id.
        private readonly Dictionary<string, long> mScores = new Dictionary<string, long>();
        private string mDefaultLeaderboard;

        /// <summary>
        /// The configuration is ignored; the real platform applies its settings when it signs in.
        /// </summary>
        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
                return sInstance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (sInstance == null) sInstance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return mLocalUser; } }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            mDefaultLeaderboard = leaderboardId;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!mScores.TryGetValue(board, out best) || score > best) mScores[board] = score;
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: reported " + score + " to " + board);
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Writes the local player's best score on the default board to the log instead of opening
        /// the Play Games leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            long best;
            Debug.Log("Leaderboard " + mDefaultLeaderboard + ":");
            if (mDefaultLeaderboard != null && mScores.TryGetValue(mDefaultLeaderboard, out best))
            {
                Debug.Log("  1. " + mLocalUser.userName + " " + best);
            }
            else
            {
                Debug.Log("  (no scores)");
            }
        }

        /// <summary>
        /// Logs a line instead of opening the achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: (none)");
        }

        public void SignOut()
        {
            mLocalUser.authenticated = false;
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: signed out");
        }
    }
}
