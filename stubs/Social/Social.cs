// Stand-in for UnityEngine.Social (Unity's social facade, here over Google Play Games), not the
// real sign-in/leaderboard service, which is not rebuilt. Everything answers at once for one
// local player: Authenticate succeeds (userName "LocalPlayer"); ReportScore/ReportProgress keep
// the last value reported per id (read back from ReportedScores/ReportedProgress) and call back
// true; LoadAchievements returns the reported achievements; the Show*UI calls only count that
// they were asked; a leaderboard's LoadScores calls back true. Reset() starts afresh.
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

        /// <summary>How many times ShowLeaderboardUI was called.</summary>
        public static int ShowLeaderboardUICount { get; private set; }

        /// <summary>How many times ShowAchievementsUI was called.</summary>
        public static int ShowAchievementsUICount { get; private set; }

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
            ShowLeaderboardUICount++;
        }

        public static void ShowAchievementsUI()
        {
            ShowAchievementsUICount++;
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>Calls back with one IAchievement per achievement id reported so far.</summary>
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> result = new List<IAchievement>();
            foreach (KeyValuePair<string, double> pair in ReportedProgress)
                result.Add(new Achievement(pair.Key, pair.Value));
            if (callback != null)
                callback(result.ToArray());
        }

        /// <summary>Stand-in only: forgets reports and counters and signs the local user out.</summary>
        public static void Reset()
        {
            ReportedScores.Clear();
            ReportedProgress.Clear();
            ShowLeaderboardUICount = 0;
            ShowAchievementsUICount = 0;
            theLocalUser.SignOut();
        }

        private sealed class LocalUser : ILocalUser
        {
            private bool isAuthenticated;

            public string userName
            {
                get { return isAuthenticated ? "LocalPlayer" : string.Empty; }
            }

            public string id
            {
                get { return isAuthenticated ? "0" : string.Empty; }
            }

            public bool authenticated
            {
                get { return isAuthenticated; }
            }

            public void Authenticate(Action<bool> callback)
            {
                isAuthenticated = true;
                if (callback != null)
                    callback(true);
            }

            public void SignOut()
            {
                isAuthenticated = false;
            }
        }

        private sealed class Leaderboard : ILeaderboard
        {
            public string id { get; set; }

            public bool loading
            {
                get { return false; }
            }

            public void LoadScores(Action<bool> callback)
            {
                if (callback != null)
                    callback(true);
            }
        }

        private sealed class Achievement : IAchievement
        {
            public Achievement(string id, double percentCompleted)
            {
                this.id = id;
                this.percentCompleted = percentCompleted;
            }

            public string id { get; set; }

            public double percentCompleted { get; set; }

            public bool completed
            {
                get { return percentCompleted >= 100.0; }
            }

            public void ReportProgress(Action<bool> callback)
            {
                Social.ReportProgress(id, percentCompleted, callback);
            }
        }
    }
}
