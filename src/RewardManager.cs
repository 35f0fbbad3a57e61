using System;
using AssemblyCSharp;

/// <summary>
/// Rewarded ads. A finished income-bonus ad turns the bonus on. A finished supply-drop ad earns
/// one credit; UpdateCredits pays the credits out: each counts a watch, restarts the ad cool-down
/// and drops supplies on the map. Credits that arrive before the game is loaded wait for the next
/// UpdateCredits (GameManager.Save calls it).
/// </summary>
public class RewardManager : SingletonBehaviour<RewardManager>
{
    public static string SupplyDropsPlacement = "supply_drops";
    public static string IncomeBonusPlacement = "income_bonus";

    private int pendingSupplyDropCredits = 0;

    /// <summary>
    /// Map's watch-ad button. Shows nothing once the watches for this cool-down are used up.
    /// </summary>
    public void RequestRewardedAdForSupplyDrops()
    {
        Statistics statistics = SingletonBehaviour<GameManager>.Instance.TheStatistics;

        if (statistics != null &&
            statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd >= IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd)
        {
            return;
        }

        RewardedAd.Show(SupplyDropsPlacement, OnSupplyDropsAdFinished);
    }

    /// <summary>
    /// Main screen's watch-ad button. A finished ad turns the income bonus on for the ad interval
    /// plus the Longer Ad Bonus hours; the interstitial timer turns it off again.
    /// </summary>
    public void RequestRewardedAdForIncomeBonus()
    {
        RewardedAd.Show(IncomeBonusPlacement, OnIncomeBonusAdFinished);
    }

    private void OnIncomeBonusAdFinished(bool watchedToEnd)
    {
        // A skipped ad earns nothing.
        if (!watchedToEnd)
        {
            return;
        }

        Statistics statistics = SingletonBehaviour<GameManager>.Instance.TheStatistics;
        statistics.IsInterstitialEffectEnabled = true;
        statistics.InterstitialAdResetTime = DateTime.UtcNow.AddHours(IncentivizationManager.IncentivizedInterstitialAdIntervalHours
            + SingletonBehaviour<IncentivizationManager>.Instance.BonusInterstitialInterval);
        SingletonBehaviour<GameManager>.Instance.Save();

        // Restarted so its next tick, and the watch-ad button with it, comes at once.
        SingletonBehaviour<IncentivizationManager>.Instance.StartInterstitialTimer();
    }

    private void OnSupplyDropsAdFinished(bool watchedToEnd)
    {
        // A skipped ad earns nothing.
        if (!watchedToEnd)
        {
            return;
        }

        pendingSupplyDropCredits++;
        UpdateCredits();

        if (SingletonBehaviour<GameManager>.Instance.TheStatistics != null)
        {
            SingletonBehaviour<GameManager>.Instance.Save();
        }
    }

    /// <summary>
    /// Pays out the earned ad credits. Safe to call often and early: with no credit, or before the
    /// game is loaded, it changes nothing.
    /// </summary>
    public void UpdateCredits()
    {
        GameManager gameManager = SingletonBehaviour<GameManager>.Instance;

        if (gameManager == null || gameManager.TheStatistics == null || gameManager.CurrentPlanet == null)
        {
            return;
        }

        while (pendingSupplyDropCredits > 0)
        {
            pendingSupplyDropCredits--;

            gameManager.TheStatistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd++;
            gameManager.TheStatistics.LastViewedIncentivizedSupplyDropAdTime = DateTime.UtcNow;
            gameManager.CurrentPlanet.SpawnSupplyDrops();

            // The cool-down timer stops itself once it has reset the watch count, so it is
            // restarted to count from this watch.
            SingletonBehaviour<IncentivizationManager>.Instance.StartSupplyDropAdTimer();
        }
    }
}
