// Stands in for Unity's UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces it hands on to.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Hands each call on to the active platform. Google Play Games is the only platform here, so Active
    /// starts as PlayGamesPlatform.Instance.
    /// </summary>
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null) { active = GooglePlayGames.PlayGamesPlatform.Instance; }
                return active;
            }
            set
            {
                active = value;
            }
        }

        public static ILocalUser localUser
        {
            get
            {
                return Active.localUser;
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
