// Stand-in for the ad network's rewarded video: ads are not rebuilt here. Show "plays" the ad at
// once, as a viewer who watches it to the end, and reports the finish to the caller.
using System;

public static class RewardedAd
{
    /// <summary>
    /// Number of ads shown since the program started.
    /// </summary>
    public static int ShowCount { get; private set; }

    /// <summary>
    /// Placement of the last ad shown, or null before the first.
    /// </summary>
    public static string LastPlacement { get; private set; }

    /// <summary>
    /// Shows a rewarded ad for the placement; onFinished gets true when it was watched to the end.
    /// </summary>
    public static void Show(string placement, Action<bool> onFinished)
    {
        ShowCount++;
        LastPlacement = placement;

        if (onFinished != null)
        {
            onFinished(true);
        }
    }
}
