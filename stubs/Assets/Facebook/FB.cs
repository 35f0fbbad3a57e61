// Stand-in for Facebook.Unity (the Facebook SDK for Unity), not the real service: the game only
// imports the namespace, so one empty class keeps it present.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
