// Stand-in for UnityEngine.Social (Unity's social facade, here over Google Play Games), not the
// real sign-in/leaderboard service, which is not rebuilt. Everything answers at once for one
// local player: Authenticate succeeds; ReportScore/ReportProgress keep the last value reported per
// id (read back from ReportedScores/ReportedProgress) and call back true; LoadAchievements gives
// one achievement per id reported; the Show*UI calls do nothing; a leaderboard's LoadScores calls
// back true. Reset() forgets the reports.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Last score reported per leaderboard id.</summary>
        public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();

        /// <summary>Last progress (percent) reported per achievement id.</summary>
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        private static readonly LocalUser theLocalUser = new LocalUser();

        public static ILocalUser localUser
        {
            get { return theLocalUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores[board] = score;
            if (callback != null)
                callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            if (callback != null)
                callback(true);
        }

        public static void ShowLeaderboardUI()
        {
        }

        public static void ShowAchievementsUI()
        {
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>Calls back with one IAchievement per achievement id reported so far.</summary>
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] result = new IAchievement[ReportedProgress.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = new Achievement();
            if (callback != null)
                callback(result);
        }

        /// <summary>Stand-in only: forgets the reports.</summary>
        public static void Reset()
        {
            ReportedScores.Clear();
            ReportedProgress.Clear();
        }

        private sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                    callback(true);
            }
        }

        private sealed class Leaderboard : ILeaderboard
        {
            public string id { get; set; }

            public void LoadScores(Action<bool> callback)
            {
                if (callback != null)
                    callback(true);
            }
        }

        private sealed class Achievement : IAchievement
        {
        }
    }
}
