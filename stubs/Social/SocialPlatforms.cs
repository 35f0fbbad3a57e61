// Stand-in for the UnityEngine.SocialPlatforms interfaces (Unity's social API), not the real
// service: only the members the game and the stand-in Social facade use.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        bool loading { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        void ReportProgress(Action<bool> callback);
    }
}
