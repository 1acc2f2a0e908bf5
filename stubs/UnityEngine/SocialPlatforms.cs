// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): Social forwards to the active platform, by default a local one nobody is signed in to.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
        string userName { get; }
        string id { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null) active = new Local();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    // The platform before any other is activated: there is no service, so sign-in and posting fail.
    public class Local : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: no social platform to sign in to");
                if (callback != null) callback(false);
            }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }
            public string userName { get { return ""; } }
            public string id { get { return "0"; } }
        }

        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " not reported to " + board + ", not signed in");
            if (callback != null) callback(false);
        }

        public void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI (no platform)"); }
        public void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI (no platform)"); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Empty here, so Unity's GameCenterPlatform members, such as
    /// ShowDefaultAchievementCompletionBanner, are absent in this stub.
    /// </summary>
    public class GameCenterPlatform
    {
    }
}
