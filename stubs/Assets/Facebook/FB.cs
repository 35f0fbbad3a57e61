// Stand-in for Facebook.Unity (the Facebook SDK for Unity), not the real service: the game only
// imports the namespace, so one plain class keeps it present. Never initialized here.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized
        {
            get { return false; }
        }
    }
}
