// Stand-in for the ad network's rewarded video: ads are not rebuilt here. Show "plays" the ad at
// once, as a viewer who watches it to the end, and reports the finish to the caller.
using System;

public static class RewardedAd
{
    /// <summary>
    /// Shows a rewarded ad for the placement; onFinished gets true when it was watched to the end.
    /// </summary>
    public static void Show(string placement, Action<bool> onFinished)
    {
        if (onFinished != null)
        {
            onFinished(true);
        }
    }
}
