/*
 * Holds per-user progress data: reset counters, timestamps for saves, ads, social sharing and
 * supply drops, tutorial flags and a few counters. The constructor sets the defaults for a new
 * user. SupplyDrop, a map position with a spawn area, is declared alongside, as is UserStatistic,
 * a name and text value pair that UserStatisticView displays.
 */
using UnityEngine;
using Facebook.Unity;
using BackendClient;

namespace AssemblyCSharp
{
    public class Statistics
    {
        /// <summary>
        /// Properties not assigned here keep their type defaults of zero or false. These include
        /// the reset counters, DidUserOpenFirstSupplyDrop, IsInterstitialEffectEnabled,
        /// DidUserUseFirstTimeUnobtaniumOffer and IsSocialSharingEffectEnabled.
        /// </summary>
        public Statistics()
        {
            // Every timestamp set here comes from UtcNow, so the stored times are in UTC.
            LastSavedTime = System.DateTime.UtcNow;
            // Backdated by the interstitial interval, so at creation one full interval has already
            // passed since this time; an interval of 4 hours puts it 4 hours in the past.
            InterstitialAdResetTime = System.DateTime.UtcNow.AddHours(-IncentivizationManager.IncentivizedInterstitialAdIntervalHours);
            // The supply drop ad time and the supply drop time start at now, so their intervals
            // begin counting from creation.
            LastViewedIncentivizedSupplyDropAdTime = System.DateTime.UtcNow;
            // No supply drop ads have been watched when a user is created.
            NumbersOfTimesWatchedIncentivizedSupplyDropAd = 0;
            // Backdated by the social sharing interval, in the same way as
            // InterstitialAdResetTime.
            LastIncentivizedSocialShareTime = System.DateTime.UtcNow.AddHours(-IncentivizationManager.IncentivizedSocialSharingIntervalHours);
            LastSupplyDropTime = System.DateTime.UtcNow;

            // Each tutorial flag has its own starting value. The supplies, relic currency,
            // unobtanium, tapping, first hiring and keep-collecting tutorials start false, and the
            // rest start true.
            ShouldUserViewGameBackstoryTutorial = true;
            ShouldUserViewSuppliesTutorial = false;
            ShouldUserViewRelicCurrencyTutorial = false;
            ShouldUserViewUnobtaniumTutorial = false;
            ShouldUserViewAlienTappingTutorial = false;
            ShouldUserViewAlienHiringTutorial = false;
            ShouldUserViewSecondAlienHiringTutorial = true;
            ShouldUserViewGoToMapTutorial = true;
            ShouldUserViewOverlordHiringTutorial = true;
            ShouldUserViewMapTutorial = true;
            ShouldUserViewKeepCollectingTutorial = false;
            ShouldUserViewHiringMultiplierTutorial = true;
            ShouldUserViewIncentivizedAdsTutorial = true;
            ShouldUserViewRelicsTutorial = true;
            ShouldUserViewProfilePanelTutorial = true;
            ShouldUserViewAlienDescriptionTutorial = true;
            ShouldUserViewMapAreasTutorial = true;
            ShouldUserViewIncomeSliderTutorial = true;
            ShouldUserViewWatchAdMapPrompt = true;
            // The map tab counts as not yet visited.
            HasVisitedMapTab = false;
            ShouldShowOreTutorial = true;
            // This counter alone starts at -1 rather than zero.
            SafeAmountOfRelicsToSpend = -1;
            NumberOfWins = 0;   
        }

        #region Properties
        /// <summary>
        /// Two reset counts are kept as doubles; the constructor sets neither, so both start at
        /// zero.
        /// </summary>
        public double NumProgressResets
        {
            get;
            set;
        }

        public double NumProgressResetsTotal
        {
            get;
            set;
        }

        public System.DateTime LastSavedTime
        {
            get;
            set;
        }

        public System.DateTime InterstitialAdResetTime
        {
            get;
            set;
        }

        public System.DateTime LastViewedIncentivizedSupplyDropAdTime
        {
            get;
            set;
        }

        public System.DateTime LastIncentivizedSocialShareTime
        {
            get;
            set;
        }

        public System.DateTime LastSupplyDropTime
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at zero from the constructor.
        /// </summary>
        public int NumbersOfTimesWatchedIncentivizedSupplyDropAd
        {
            get;
            set;
        }

        public bool DidUserOpenFirstSupplyDrop
        {
            get;
            set;
        }

        public bool HasVisitedMapTab
        {
            get;
            set;
        }

        public bool ShouldShowOreTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewGameBackstoryTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewSuppliesTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewRelicCurrencyTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewUnobtaniumTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewAlienTappingTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewAlienHiringTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewSecondAlienHiringTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewGoToMapTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewOverlordHiringTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewMapTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewKeepCollectingTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewHiringMultiplierTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewIncentivizedAdsTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewRelicsTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewProfilePanelTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewAlienDescriptionTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewMapAreasTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewIncomeSliderTutorial
        {
            get;
            set;
        }

        public bool ShouldUserViewWatchAdMapPrompt
        {
            get;
            set;
        }

        public bool IsInterstitialEffectEnabled
        {
            get;
            set;
        }

        public bool DidUserUseFirstTimeUnobtaniumOffer
        {
            get;
            set;
        }

        public bool IsSocialSharingEffectEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Initialized to -1 by the constructor.
        /// </summary>
        public double SafeAmountOfRelicsToSpend
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at zero from the constructor.
        /// </summary>
        public int NumberOfWins
        {
            get;
            set;
        }
        #endregion
    }
}

/// <summary>
/// A supply drop's position on the map, held as two float coordinates, plus the MapArea it spawned
/// in; the constructor sets none of them.
/// </summary>
public class SupplyDrop
{
    public SupplyDrop()
    {
    }

    public float MapCoordinateX
    {
        get;
        set;
    }

    public float MapCoordinateY
    {
        get;
        set;
    }

    public MapArea SpawnArea
    {
        get;
        set;
    }
}

namespace AssemblyCSharp
{
    /// <summary>
    /// A name and value pair held as strings; UserStatisticView writes both into its text fields.
    /// </summary>
    public class UserStatistic
    {
        public UserStatistic(string name, string theValue)
        {
            Name = name;
            TheValue = theValue;
        }

        public string Name
        {
            get;
            set;
        }

        public string TheValue
        {
            get;
            set;
        }
    }
}
