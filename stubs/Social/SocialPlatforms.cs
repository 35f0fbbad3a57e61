// Stand-in for the UnityEngine.SocialPlatforms interfaces (Unity's social API), not the real
// service: only the members the game and the stand-in Social facade use.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
    }
}
