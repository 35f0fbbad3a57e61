// Stand-in for GooglePlayGames.PlayGamesPlatform (the Google Play Games plugin), not the real
// service: Activate only hands back the one instance; the stand-in UnityEngine.Social answers the
// social calls itself.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            return instance;
        }
    }
}
