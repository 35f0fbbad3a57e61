/*
 * Runs the whole idle game on the device: it loads static game data from JSON text assets and
 * saved progress from PlayerPrefs, builds the planet with its aliens, managers, unlocks, map areas
 * and upgrade shops, and then drives the income loop. Each alien earns supplies through its own
 * cooldown coroutine, and offline time is turned into supplies when the app starts or regains
 * focus. Purchases arrive through static User and in-app purchasing events and go to handlers that
 * update shop lists, unlocks, tutorials and achievements. A warp reset turns lifetime supplies
 * into relics and rebuilds the planet, and reaching the supply or relic ceiling triggers a victory
 * that stops every coroutine. Init runs Load first, because nearly everything after it reads
 * CurrentPlanet, TheStatistics and the restored purchase lists.
 */
using UnityEngine;
using System.Collections;
using System;
using BackendClient;
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;
using Newtonsoft.Json;

namespace AssemblyCSharp {
// handling all expensive computations in a centralized game manager
// and passing back the results to the views is a powerful architectural approach,
// especially for games with no need for a remote server
public class GameManager : SingletonBehaviour<GameManager>
{
    /// <summary>
    /// Raised by UpdateSupplyUpgradesList and UpdateRelicUpgradesList after the shop lists are
    /// rebuilt, so listeners can reread CurrentSupplyShopUpgrades and CurrentRelicShopUpgrades.
    /// These events are static, so subscribers outlive any single GameManager unless they
    /// unsubscribe.
    /// </summary>
    public static event UpgradePurchased OnPurchasedUpgrade;
    public delegate void UpgradePurchased();

    public static event MonsterUnlocked OnMonsterUnlocked;
    public delegate void MonsterUnlocked(Alien monster);

    /// <summary>
    /// Raised when a timer starts in StartMonsterCooldownTimer, on every tick of
    /// DecrementMonsterCooldownTimer, and when UpdateTimers settles a timer that ran out while the
    /// app was away.
    /// </summary>
    public static event MonsterTimerChanged OnMonsterTimerChanged;
    public delegate void MonsterTimerChanged(Alien monster);

    /// <summary>
    /// Raised only when unlock detection runs with showNotification set to true; for an all-aliens
    /// unlock the alien name passed is string.Empty.
    /// </summary>
    public static event UnlockAchieved OnUnlockAchieved;
    public delegate void UnlockAchieved(Unlock unlock, string alienName);

    /// <summary>
    /// Carries the time elapsed since the last supply drop, not the time left until the next one.
    /// </summary>
    public static event SupplyDropTimerChanged OnSupplyDropTimerChanged;
    public delegate void SupplyDropTimerChanged(TimeSpan timeSpan);

    /// <summary>
    /// Raised by ResetGame once planet data and supplies have been reset, before the unlock
    /// groupings and shop lists are rebuilt.
    /// </summary>
    public static event PlanetProgressReset OnPlanetProgressReset;
    public delegate void PlanetProgressReset();

    /// <summary>
    /// Victory stays NoVictory until TriggerVictory sets it; the currency handler checks it so a
    /// victory fires only once, and OnCleanRestart sets it back.
    /// </summary>
    public enum VictoryType {
        NoVictory = 0,
        MaxSupplies = 1,
        MaxRelics = 2
    }

    public VictoryType Victory = VictoryType.NoVictory;

    /// <summary>
    /// PlayerPrefs keys; each one holds a JSON string that Save writes and Load reads back.
    /// </summary>
    public static string PlanetsKey = "Planets";
    public static string SettingsKey = "Settings";
    public static string StatisticsKey = "Statistics";

    /// <summary>
    /// Each relic adds this much to the income multiplier from GetRelicBonus: 50 relics with no
    /// relic upgrades give 1 + 50 × 0.02 = 2.
    /// </summary>
    public static double SupplyCollectionPercentBonusPerRelic = 0.02;

    /// <summary>
    /// Short codes matched against the user's currencies through GetCurrencyMatchingShortCode.
    /// </summary>
    public static string SuppliesCurrencyCode = "currency_supplies";
    public static string RelicsCurrencyCode = "currency_relics";
    public static string UnobtaniumCurrencyCode = "currency_unobtainium";
    public static string UnprocessedOreCurrencyCode = "currency_ore";
    public static string CurrencyPackCategory = "currency_pack";
    public static string UnobtaniumItemsCategory = "unobtainium";

    /// <summary>
    /// TryTriggerUpdatePrompt shows the offline-earnings prompt only when more minutes than this
    /// have passed since the last save.
    /// </summary>
    public static int MinTimeSpanMinutesForUpdatePrompt = 5;

    /// <summary>
    /// Longest wait in seconds between ticks of an alien cooldown coroutine; a tick waits the
    /// smaller of this and the time remaining.
    /// </summary>
    public static double MonsterCoolDownTimerDecrement = 0.1;

    /// <summary>
    /// When true, a fresh game with no saved planets also gets 10000 unobtainium through
    /// GiveRareMetals.
    /// </summary>
    public bool TEST_MODE = false;

    /// <summary>
    /// Buying the good with this short code sets DidUserUseFirstTimeUnobtaniumOffer;
    /// ProcessOreShortCode is looked up as an IAP ID by OnProcessOre.
    /// </summary>
    public static string SpecialOfferUnobtaniumPackShortCode = "55_unobtanium_pack_discount";
    public static string ProcessOreShortCode = "process_ore";

    public static string PurchasedSupplyUpgradesKey = "PurchasedSupplyUpgrades";
    public static string PurchasedRelicUpgradesKey = "PurchasedRelicUpgrades";
    public static string PurchasedPermanentUpgradesKey = "PurchasedPermanentUpgrades";
    public static string AchievementsKey = "Achievements";
    public static string AllAliensUnlocksKey = "AllAliensUnlocksKey";
    /// <summary>
    /// Target short code meaning an upgrade applies to every alien instead of one.
    /// </summary>
    public static string AllAliensShortCode = "alien_all";

    /// <summary>
    /// Ceilings for the two currencies: SuppliesAreOutOfRange and RelicsAreOutOfRange treat any
    /// amount at or above these as a victory.
    /// </summary>
    public static double MaxSuppliesAmount = 1.7976931348623158e+307;
    public static double MaxRelicsAmount = 1.7976931348623158e+307;
    /// <summary>
    /// Share of the current relic balance that GetSafeAmountOfRelicsToSpend may spend: 500 relics
    /// give a budget of 50.
    /// </summary>
    public static double SafeBuyRelicsPercentage = 0.1;

    /// <summary>
    /// Handshake with the LoadingMessage coroutine. ShowLoadingScreen sets it false and starts the
    /// coroutine; the bulk-buy and warp methods set it true, which hides the message on the next
    /// frame, and the coroutine then sets it back to false.
    /// </summary>
    private bool LoadingDone = false;

    /// <summary>
    /// One coroutine enumerator per alien short code. A finished iterator cannot run again, so each
    /// coroutine removes its own entry when it ends and GetAlienTimerWithShortCode builds a fresh
    /// one on the next start.
    /// </summary>
    private Dictionary<string, IEnumerator> alienTimers;
    /// <summary>
    /// Permanent upgrades, restored by Load and written by Save; they are read for per-alien speed
    /// bonuses, relic percentages, ad boosts and ad duration boosts.
    /// </summary>
    public List<Upgrade> PurchasedPermanentUpgrades { get; set; }

    /// <summary>
    /// Hidden by TriggerVictory and shown again by OnCleanRestart.
    /// </summary>
    public GameObject AliensScrollView;

    #region Serialization Properties & Variables

    /// <summary>
    /// JSON sources for catalogs and defaults. alienUnlocksTextAsset is indexed by alien Index in
    /// SetupPlanetData and by list position in Load.
    /// </summary>
    public TextAsset planetsTextAsset;
    public TextAsset monstersTextAsset;
    public TextAsset managersTextAsset;
    public TextAsset supplyUpgradesTextAsset;
    public TextAsset relicUpgradesTextAsset;
    public TextAsset unobtainiumUpgradesTextAsset;
    public TextAsset shopUnobtainiumUpgradesTextAsset;
    public TextAsset allAliensUnlocksTextAsset;
    public TextAsset[] alienUnlocksTextAsset;
    public TextAsset mapAreasTextAsset;
    public TextAsset achievementsTextAsset;

    /// <summary>
    /// Purchased supply and relic upgrades are cleared on every warp. SupplyShopUpgrades and
    /// RelicShopUpgrades hold the full catalogs, sorted by cost.
    /// </summary>
    public List<Upgrade> PurchasedSupplyUpgrades { get; set; }
    public List<Upgrade> PurchasedRelicUpgrades { get; set; }
    public List<Upgrade> SupplyShopUpgrades { get; set; }
    public List<Upgrade> RelicShopUpgrades { get; set; }
    public List<Upgrade> UnobtainiumShopUpgrades { get; set; }
    public List<Planet> Planets { get; set; }
    /// <summary>
    /// Always the first entry of Planets, set by Load and SetupPlanetData.
    /// </summary>
    public Planet CurrentPlanet { get; set; }
    public Statistics TheStatistics { get; set; }
    public Settings TheSettings { get; set; }
    /// <summary>
    /// Increased when a TimeWarp upgrade pays out.
    /// </summary>
    public double SuppliesEarnedThisSession { get; set; }
    /// <summary>
    /// Unlocks that need every alien to reach a purchase count; DetectAllAliensUnlock checks them
    /// in order of QuantityNeeded.
    /// </summary>
    public List<Unlock> AllAliensUnlocks { get; set; }

    /// <summary>
    /// The supply catalog minus purchased entries, sorted by cost; UpdateSupplyUpgradesList
    /// rebuilds it after every purchase.
    /// </summary>
    public List<Upgrade> AvailableSupplyShopUpgrades { get; set; }
    /// <summary>
    /// List of Upgrade objects typed as object for the table views, holding at most one upgrade per
    /// target short code.
    /// </summary>
    public List<object> CurrentSupplyShopUpgrades { get; set; }
    /// <summary>
    /// Builds the view list from AvailableSupplyShopUpgrades. When the number bought reaches the
    /// catalog size, both lists are emptied. Otherwise the list keeps one upgrade per target and
    /// sorts those by the cost of the target alien. For example, available [A1 cost 10 for alien a,
    /// A2 cost 20 for a, B1 cost 15 for b] becomes [A1, B1], then ordered by what aliens a and b
    /// cost.
    /// </summary>
    private void UpdateCurrentSupplyUpgrades() {
        if (PurchasedSupplyUpgrades.Count >= SupplyShopUpgrades.Count) {
            CurrentSupplyShopUpgrades = AvailableSupplyShopUpgrades.Cast<object>().ToList();
            AvailableSupplyShopUpgrades.Clear();
            CurrentSupplyShopUpgrades.Clear();
            return;
        } else {
            // GroupBy keeps groups in order of first appearance, and the source list is sorted by
            // cost, so each group's first element is that target's cheapest remaining upgrade.
            List<Upgrade> allShortCodes = AvailableSupplyShopUpgrades.GroupBy(p => p.TheEffect.TargetShortCode)
                .Select(g => g.First())
                .ToList();

            List<Upgrade> orderedAvailableSupplyUpgrades = new List<Upgrade>();
            for (int i = 0; i < allShortCodes.Count; i++) {
                Upgrade u = AvailableSupplyShopUpgrades.ToList().Find(x => x.TheEffect.TargetShortCode ==
                    allShortCodes[i].TheEffect.TargetShortCode);
                if (u != null) {
                    orderedAvailableSupplyUpgrades.Add(u);
                }
            }

            // When either target is not an alien on the planet, such as the all-aliens code, the
            // comparer returns -1 instead of comparing costs.
            orderedAvailableSupplyUpgrades.Sort(delegate (Upgrade a, Upgrade b) {
                if (SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(a.TheEffect.TargetShortCode) == null ||
                    SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(b.TheEffect.TargetShortCode) == null) {
                    return -1;
                }
                return SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(a.TheEffect.TargetShortCode)
                    .CurrencyCost.CompareTo(
                    SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(b.TheEffect.TargetShortCode).CurrencyCost);
            });
            CurrentSupplyShopUpgrades = orderedAvailableSupplyUpgrades.Cast<object>().ToList();
        }
    }

    public List<object> CurrentRelicShopUpgrades { get; set; }
    /// <summary>
    /// Builds the relic view list. RelicBonusPercentage upgrades contribute a single entry, the
    /// cheapest; every other effect type contributes its cheapest upgrade for each target. With
    /// speed upgrades for aliens a and b plus relic bonus upgrades, the result is speed-a, speed-b
    /// and one relic bonus, then sorted by the target alien's Index.
    /// </summary>
    private void UpdateCurrentRelicUpgrades() {
        if(PurchasedRelicUpgrades.Count >= RelicShopUpgrades.Count) {
            CurrentRelicShopUpgrades = AvailableRelicsShopUpgrades.Cast<object>().ToList();
            AvailableRelicsShopUpgrades.Clear();
            CurrentRelicShopUpgrades.Clear();
            return;
        } else {
            List<Upgrade> allEffectTypes = AvailableRelicsShopUpgrades.GroupBy(p => p.TheEffect.TheEffectType)
                .Select(g => g.First())
                .ToList();

            // Distinct targets across all effect types; combined with each effect type in the
            // inner loop, pairs that have no upgrade simply find null.
            List<Upgrade> allTargetShortCodes = AvailableRelicsShopUpgrades.GroupBy(p => p.TheEffect.TargetShortCode)
                .Select(g => g.First())
                .ToList();

            List<Upgrade> orderedAvailableRelicUpgrades = new List<Upgrade>();
            for (int i = 0; i < allEffectTypes.Count; i++) {
                if (allEffectTypes[i].TheEffect.TheEffectType == Effect.EffectType.RelicBonusPercentage) {
                    Upgrade u = AvailableRelicsShopUpgrades.ToList().Find(x => x.TheEffect.TheEffectType ==
                        allEffectTypes[i].TheEffect.TheEffectType);
                    if (u != null) {
                        orderedAvailableRelicUpgrades.Add(u);
                    }
                } else {
                    for (int j = 0; j < allTargetShortCodes.Count; j++) {
                        Upgrade u = AvailableRelicsShopUpgrades.ToList().Find(x => x.TheEffect.TheEffectType ==
                        allEffectTypes[i].TheEffect.TheEffectType && x.TheEffect.TargetShortCode == allTargetShortCodes[j].TheEffect.TargetShortCode);
                        if (u != null) {
                            orderedAvailableRelicUpgrades.Add(u);
                        }
                    }
                }
            }

            // Same comparer shape as the supply list, but it orders by alien Index instead of
            // cost.
            orderedAvailableRelicUpgrades.Sort(delegate (Upgrade a, Upgrade b) {
                if (SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(a.TheEffect.TargetShortCode) == null ||
                    SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(b.TheEffect.TargetShortCode) == null) {
                    return -1;
                }
                return SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(a.TheEffect.TargetShortCode)
                    .Index.CompareTo(
                    SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetMonsterWithShortCode(b.TheEffect.TargetShortCode).Index);
            });
            CurrentRelicShopUpgrades = orderedAvailableRelicUpgrades.Cast<object>().ToList();
        }
    }
    public List<Upgrade> AvailableRelicsShopUpgrades { get; set; }

    /// <summary>
    /// Unlocks of the aliens at list positions 0 to 4, split into rows of
    /// UnlocksTableViewController.ColumnsPerRow for the unlock tables.
    /// </summary>
    public List<object> GroupedQympUnlocks { get; set; }
    public List<object> GroupedIkepskyUnlocks { get; set; }
    public List<object> GroupedSterUnlocks { get; set; }
    public List<object> GroupedXeiodUnlocks { get; set; }
    public List<object> GroupedIepexUnlocks { get; set; }

    #endregion

    #region Debugging Cheats
    /// <summary>
    /// Sets supplies equal to the ceiling, which SuppliesAreOutOfRange counts as out of range.
    /// </summary>
    public void GiveMaxSupplies() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);
        currency.Quantity = MaxSuppliesAmount;
    }

    /// <summary>
    /// A zero balance is raised to 1 first so the multiplication gives 1000 instead of staying 0; a
    /// balance of 5 becomes 5000.
    /// </summary>
    public void GiveALot() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);

        if (currency.Quantity == 0) {
            currency.Quantity = 1;
        }

        currency.Quantity *= 1000;
    }

    public void GiveALotOfRelics() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);

        if (currency.Quantity == 0) {
            currency.Quantity = 1;
        }

        currency.Quantity *= 1000;
    }

    public void GiveMaxRelics() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);
        currency.Quantity = MaxRelicsAmount;
    }

    /// <summary>
    /// A zero balance ends at 11 (set to 1, then plus 10); a balance of 4 becomes 14.
    /// </summary>
    public void GiveUnprocessedOre() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(UnprocessedOreCurrencyCode);

        if (currency.Quantity == 0) {
            currency.Quantity = 1;
        }

        currency.Quantity += 10;
    }

    public void GiveRareMetals() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(UnobtaniumCurrencyCode);

        currency.Quantity += 10000;
    }
    #endregion

    #region App Logic

    /// <summary>
    /// Init runs first so balances and planet data are loaded. A saved balance at the ceiling,
    /// infinite or NaN triggers victory at once; supplies are checked first, so when both are out
    /// of range the victory is MaxSupplies.
    /// </summary>
    private void Start()
    {
        Init();

        double quantity = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity;
        double relicsQuantity = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode).Quantity;

        if (SuppliesAreOutOfRange(quantity)) {
            TriggerVictory(VictoryType.MaxSupplies);
        } else if (RelicsAreOutOfRange(relicsQuantity)) {
            TriggerVictory(VictoryType.MaxRelics);
        } else {
            ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity =
                Math.Min(MaxSuppliesAmount, ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity);
            ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode).Quantity =
                Math.Min(MaxRelicsAmount, ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode).Quantity);
        }
    }

    // used to delay function
    public delegate void DelayedFunction();

    /// <summary>
    /// Startup order: load data, clear pending notifications, start in-app purchasing, and make
    /// defaults for missing settings and statistics. On a first launch it also grants the first
    /// alien. Then it builds the timers, settles offline time, shows tutorials, detects unlocks,
    /// starts supply drops, builds the shops and applies bonuses and discounts.
    /// </summary>
    private void Init() {
        Load();

        SingletonBehaviour<NotificationsManager>.Instance.ClearNotifications();
        InAppPurchasingManager.Instance.Initialize();

        if (TheSettings == null) {
            TheSettings = new Settings();
        }

        if (TheStatistics == null) {
            TheStatistics = new Statistics();
        }

        // Needs CurrentPlanet to be set, which Load does from the first entry of Planets.
        if (CurrentPlanet.SupplyDrops == null) {
            CurrentPlanet.SupplyDrops = new List<SupplyDrop>();
        }

        // An empty saved-planets string means nothing was ever saved, so this is treated as a new
        // game.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GameManager.PlanetsKey))) {
            UnlockFirstAlien();
            AllAliensUnlocks.ForEach(x => x.IsUnlocked = false);

            if (TEST_MODE)
                GiveRareMetals();
        }

        // Dictionary is built before any timer starts; StartMonsterCooldownTimer looks its
        // enumerator up there.
        InitAlienTimers();

        // Aliens whose overlord (manager) is owned resume their cooldown coroutine right away;
        // aliens without one wait to be tapped.
        foreach (Alien m in CurrentPlanet.Aliens) {
            Manager manager = SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetManagerForMonster(m);

            if (manager != null && manager.IsPurchased) {
                SingletonBehaviour<GameManager>.Instance.StartMonsterCooldownTimer(m);
            }
        }

        // Settles timers and offline income before unlocks and achievements are evaluated, so
        // those see the caught-up quantities and balances.
        UpdateTimers();
        ShowAutomatedTutorialsIfNeeded();

        foreach (Alien monster in CurrentPlanet.Aliens) {
            // Runs with notifications off, so unlocks met by restored quantities are marked
            // silently at startup.
            DetectUnlocksForAlien(monster, false);
        }
        SingletonBehaviour<IncentivizationManager>.Instance.StartTimers();
        StartSupplyDropTimer();

        // Must come after Load, since it matches the saved purchase lists against freshly loaded
        // catalogs.
        SetupUpgrades();

        // Assumes at least five aliens; each grouping is tied to a fixed list position.
        GroupedQympUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[0].Unlocks.Cast<VirtualGood>().ToList());
        GroupedIkepskyUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[1].Unlocks.Cast<VirtualGood>().ToList());
        GroupedSterUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[2].Unlocks.Cast<VirtualGood>().ToList());
        GroupedXeiodUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[3].Unlocks.Cast<VirtualGood>().ToList());
        GroupedIepexUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[4].Unlocks.Cast<VirtualGood>().ToList());

        // Runs after SetupUpgrades so each alien's bonuses reflect the rebuilt purchase lists.
        foreach (Alien a in CurrentPlanet.Aliens) {
            a.UpdateUpgradeBonuses();
        }

        // Apply alien monster discount if it exists
        List<Upgrade> discounts = SingletonBehaviour<GameManager>.Instance.PurchasedSupplyUpgrades.FindAll(x => x.TheEffect.TheEffectType == Effect.EffectType.AlienDiscount);
        // Each purchased AlienDiscount multiplies every alien's cost by its Amount, so two 0.9
        // discounts leave 0.81 of the cost present at this point.
        if (discounts != null && discounts.Count >= 1) {
            foreach (Alien a in CurrentPlanet.Aliens) {

                foreach (Upgrade u in discounts) {
                    a.CurrencyCost *= u.TheEffect.Amount;
                }
            }
        }

        // Reports every achievement as 100 or 0 from the current state, so startup also reports
        // progress earned while offline or on another session.
        SubmitAllAchievementsProgress();

        // Seeds the lifetime warp count from the per-run count when the lifetime value has never
        // been set.
        if (TheStatistics.NumProgressResetsTotal == 0) {
            TheStatistics.NumProgressResetsTotal = TheStatistics.NumProgressResets;
        }
    }

    private void SubmitAllAchievementsProgress() {
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.HireAllOverlords), CurrentPlanet.HasPurchasedAllOverlords() ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.UnockAllAreas), CurrentPlanet.AllAreasUnlocked() ? 100 : 0);
		SubmitWarpAchievements ();
		SubmitHireAchievements ();
    }

	/// <summary>
	/// Thresholds on warps in the current run: at least 1, 10 and 20.
	/// </summary>
	private void SubmitWarpAchievements() {
		double NumProgressedMade = TheStatistics.NumProgressResets;
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.FirstWarp), NumProgressedMade > 0 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Warp10), NumProgressedMade >= 10 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Warp20), NumProgressedMade >= 20 ? 100 : 0);
	}

	/// <summary>
	/// Uses the smallest QuantityPurchased across all aliens, so every alien must reach a
	/// threshold; purchases of 120, 60 and 300 give 60 and meet only Hire50. LINQ Min throws on an
	/// empty alien list.
	/// </summary>
	private void SubmitHireAchievements() {
		double MinNumAliensPurchased = CurrentPlanet.Aliens.Min(x => x.QuantityPurchased);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire50), MinNumAliensPurchased >= 50 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire100), MinNumAliensPurchased >= 100 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire200), MinNumAliensPurchased >= 200 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire300), MinNumAliensPurchased >= 300 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire400), MinNumAliensPurchased >= 400 ? 100 : 0);
		SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.Hire500), MinNumAliensPurchased >= 500 ? 100 : 0);
	}

    /// <summary>
    /// Creates a fresh, unstarted enumerator per alien; Dictionary.Add throws if two aliens share a
    /// short code.
    /// </summary>
    private void InitAlienTimers() {
        alienTimers = new Dictionary<string, IEnumerator>();

        foreach (Alien monster in CurrentPlanet.Aliens) {
            alienTimers.Add(monster.ShortCode, DecrementMonsterCooldownTimer(monster.ShortCode));
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException once a finished coroutine has removed its entry, and
    /// the catch stores and returns a new enumerator for that short code.
    /// </summary>
    private IEnumerator GetAlienTimerWithShortCode(string shortCode) {
        IEnumerator timer;
        try {
            timer = alienTimers[shortCode];
        } catch (KeyNotFoundException) {
            alienTimers.Add(shortCode, DecrementMonsterCooldownTimer(shortCode));
            timer = alienTimers[shortCode];
        }

        return timer;
    }

    /// <summary>
    /// NaN fails every comparison, so it needs a test of its own to count as out of range.
    /// </summary>
    public bool SuppliesAreOutOfRange(double amount) {
        return (amount >= MaxSuppliesAmount || Double.IsPositiveInfinity(amount) || Double.IsNaN(amount));
    }

    public bool RelicsAreOutOfRange(double amount) {
        return (amount >= MaxRelicsAmount || Double.IsPositiveInfinity(amount) || Double.IsNaN(amount));
    }

    /// <summary>
    /// StopAllCoroutines ends every alien timer, the loading message and any DelayFunction started
    /// on this behaviour; the supply drop timer runs through InvokeRepeating and is not stopped by
    /// it.
    /// </summary>
    public void TriggerVictory(VictoryType type)
    {
        Victory = type;
        AliensScrollView.SetActive(false);
        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerVictoryMessage(true);
        StopAllCoroutines();

        SubmitLowestWarpsToLeaderboards();
    }

    #region Unlocks

    /// <summary>
    /// A running counter gives each good its position, and integer division by ColumnsPerRow puts
    /// it in a row: with 3 columns, 7 goods become rows of 3, 3 and 1. Each row is a List of
    /// VirtualGood boxed as object.
    /// </summary>
    private static List<object> CreateGroupedListsFromVirtualGoods(List<VirtualGood> goods) {
        int index = 0;
        List<object> groupedUpgrades =
                (from unlock in goods
                 let itemIndex = index++
                 group unlock by itemIndex / UnlocksTableViewController.ColumnsPerRow
                    into g
                 select
                    (from k in g
                     select k).ToList()).Cast<object>().ToList();

        return groupedUpgrades;
    }

    #endregion

    /// <summary>
    /// These events are static, so handlers are added here and removed in OnDisable to keep a
    /// disabled or destroyed manager from receiving them.
    /// </summary>
    void OnEnable() {
        User.OnPurchasedVirtualGood += User_OnPurchasedVirtualGood;
        Currency.OnCurrencyQuantityChanged += Currency_OnCurrencyQuantityChanged;
        InAppPurchasingManager.OnPurchasedVirtualGood += InAppPurchasingManager_OnPurchasedVirtualGood;

        MapArea.OnAreaUnlocked += MapArea_OnAreaUnlocked;
    }

    void OnDisable() {
        User.OnPurchasedVirtualGood -= User_OnPurchasedVirtualGood;
        Currency.OnCurrencyQuantityChanged -= Currency_OnCurrencyQuantityChanged;
        InAppPurchasingManager.OnPurchasedVirtualGood -= InAppPurchasingManager_OnPurchasedVirtualGood;

        MapArea.OnAreaUnlocked -= MapArea_OnAreaUnlocked;
    }

    /// <summary>
    /// Only the discounted first-time pack records the offer as used, and it saves at once so the
    /// flag persists.
    /// </summary>
    private void InAppPurchasingManager_OnPurchasedVirtualGood(VirtualGood good) {
        if (good.ShortCode == SpecialOfferUnobtaniumPackShortCode) {
            TheStatistics.DidUserUseFirstTimeUnobtaniumOffer = true;
            Save();
        }
    }

    /// <summary>
    /// Checks the start-up tutorials in a fixed order and shows only the first one pending; the
    /// rest wait until CloseAutomatedTutorial advances the chain.
    /// </summary>
    private void ShowAutomatedTutorialsIfNeeded() {
        if (TheStatistics.ShouldUserViewGameBackstoryTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.GameBackstoryTutorial, TheStatistics.ShouldUserViewGameBackstoryTutorial);
        } else if (TheStatistics.ShouldUserViewSuppliesTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.SuppliesTutorial, TheStatistics.ShouldUserViewSuppliesTutorial);
        } else if (TheStatistics.ShouldUserViewRelicCurrencyTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.RelicCurrencyTutorial, TheStatistics.ShouldUserViewRelicCurrencyTutorial);
        } else if (TheStatistics.ShouldUserViewUnobtaniumTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.UnobtaniumTutorial, TheStatistics.ShouldUserViewUnobtaniumTutorial);
        } else if (TheStatistics.ShouldUserViewAlienTappingTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.AlienTappingTutorial, TheStatistics.ShouldUserViewAlienTappingTutorial);
        } else if (TheStatistics.ShouldUserViewKeepCollectingTutorial) {
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.KeepCollectingTutorial, TheStatistics.ShouldUserViewKeepCollectingTutorial);
        }
    }

    /// <summary>
    /// Close button of the start-up tutorial that is shown (the first pending one): clears its
    /// flag, sets the next one's, saves and shows the next. The alien-tapping tutorial, last in
    /// the chain, ends with the first payout.
    /// </summary>
    public void CloseAutomatedTutorial() {
        MenuAnimationManager menus = SingletonBehaviour<MenuAnimationManager>.Instance;
        TutorialAnimation closed = null;

        // The flags are checked in the same order as in ShowAutomatedTutorialsIfNeeded, so the
        // branch taken matches the panel that method opened.
        if (TheStatistics.ShouldUserViewGameBackstoryTutorial) {
            TheStatistics.ShouldUserViewGameBackstoryTutorial = false;
            TheStatistics.ShouldUserViewSuppliesTutorial = true;
            closed = menus.GameBackstoryTutorial;
        } else if (TheStatistics.ShouldUserViewSuppliesTutorial) {
            TheStatistics.ShouldUserViewSuppliesTutorial = false;
            TheStatistics.ShouldUserViewRelicCurrencyTutorial = true;
            closed = menus.SuppliesTutorial;
        } else if (TheStatistics.ShouldUserViewRelicCurrencyTutorial) {
            TheStatistics.ShouldUserViewRelicCurrencyTutorial = false;
            TheStatistics.ShouldUserViewUnobtaniumTutorial = true;
            closed = menus.RelicCurrencyTutorial;
        } else if (TheStatistics.ShouldUserViewUnobtaniumTutorial) {
            TheStatistics.ShouldUserViewUnobtaniumTutorial = false;
            TheStatistics.ShouldUserViewAlienTappingTutorial = true;
            closed = menus.UnobtaniumTutorial;
        }

        menus.ShowTutorial(closed, false);
        Save();
        ShowAutomatedTutorialsIfNeeded();
    }

    /// <summary>
    /// Any exception from the checks or submissions is caught and discarded, so a failure here
    /// never reaches whatever raised the area-unlocked event.
    /// </summary>
    private void MapArea_OnAreaUnlocked(MapArea areaUnlocked) {
        try {
            // Check if the user has unlocked all areas
            if (CurrentPlanet.AllAreasUnlocked()) {
                SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.UnockAllAreas), 100);
                SingletonBehaviour<AchievementManager>.Instance.TryUnlockAchievement(AchievementManager.AllMapAreasAchievementCode);
            }
        }
		catch (Exception) {

        }
    }

    /// <summary>
    /// For supplies, a victory check comes first and returns at once; otherwise the first pending
    /// hiring tutorial among three is tried on every balance change. Relic changes only check for
    /// victory. The NoVictory test keeps a victory from firing twice.
    /// </summary>
    private void Currency_OnCurrencyQuantityChanged(Currency currency) {
        if (currency.ShortCode == SuppliesCurrencyCode && CurrentPlanet != null) {
            if (SuppliesAreOutOfRange(currency.Quantity) && Victory == VictoryType.NoVictory)
			{
                TriggerVictory(VictoryType.MaxSupplies);
                return;
            } else if (TheStatistics.ShouldUserViewAlienHiringTutorial) {
                TryTriggerAlienHiringTutorial();
            } else if (TheStatistics.ShouldUserViewSecondAlienHiringTutorial) {
                TryTriggerSecondAlienHiringTutorial();
            } else if (TheStatistics.ShouldUserViewOverlordHiringTutorial) {
                TryTriggerOverlordHiringTutorial();
            }
        } else if (currency.ShortCode == RelicsCurrencyCode && RelicsAreOutOfRange(currency.Quantity) && Victory == VictoryType.NoVictory) {
            TriggerVictory(VictoryType.MaxRelics);
            return;
        }
    }

    /// <summary>
    /// Looks at the alien with the lowest Index. If it has exactly one copy and supplies cover
    /// GetSettingsQuantityCost, the flag is cleared and the hire tutorial shown; in every other
    /// case the tutorial panel is hidden.
    /// </summary>
    private void TryTriggerAlienHiringTutorial() {
        Alien orderedAlien = CurrentPlanet.Aliens
                            .OrderBy(x => x.Index)
                            .FirstOrDefault();

        Currency suppliesCurrency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);

        if (orderedAlien != null && orderedAlien.Quantity == 1) {
            if (suppliesCurrency.Quantity >= orderedAlien.GetSettingsQuantityCost()) {
                TheStatistics.ShouldUserViewAlienHiringTutorial = false;
                SingletonBehaviour<MenuAnimationManager>.Instance
                    .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HireAlienTutorial, true);
            }
        } else {
            SingletonBehaviour<MenuAnimationManager>.Instance
                .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HireAlienTutorial, false);
        }
    }

    /// <summary>
    /// Applies only while exactly one alien is owned. It takes the alien in the second position by
    /// Index; ToList()[1] throws ArgumentOutOfRangeException with fewer than two aliens. The flag
    /// is cleared only when the tutorial is actually shown.
    /// </summary>
    private void TryTriggerSecondAlienHiringTutorial() {
        int numOfPurchasedAliens = CurrentPlanet.Aliens.FindAll(x => x.IsPurchased).Count;
        Currency suppliesCurrency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);

        if (numOfPurchasedAliens == 1) {
            Alien alien = CurrentPlanet.Aliens
                            .OrderBy(x => x.Index).ToList()[1];

            if (alien != null && !alien.IsPurchased && suppliesCurrency.Quantity >= alien.GetSettingsQuantityCost()) {
                TheStatistics.ShouldUserViewSecondAlienHiringTutorial = false;
                SingletonBehaviour<MenuAnimationManager>.Instance
                    .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HireSecondAlienTutorial, true);
            }
        }
    }

    /// <summary>
    /// Shows the overlord tutorial whenever supplies cover the cheapest manager; the flag is not
    /// cleared here but in HandleManagerPurchased, so the tutorial can be shown again on later
    /// balance changes.
    /// </summary>
    private void TryTriggerOverlordHiringTutorial() {
        Manager orderedManager = CurrentPlanet.Managers
                            .OrderBy(x => x.CurrencyCost)
                            .FirstOrDefault();

        Currency suppliesCurrency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);

        if (orderedManager != null && suppliesCurrency.Quantity >= orderedManager.CurrencyCost) {
            SingletonBehaviour<MenuAnimationManager>.Instance
                .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.OverlordHiringTutorial, true);
        }
    }

    /// <summary>
    /// The prompt needs more than five minutes since the last save, or a negative span from a clock
    /// set back, and at least one owned manager. After four minutes away nothing is shown.
    /// </summary>
    private void TryTriggerUpdatePrompt(double suppliesEarned) {
        if (SingletonBehaviour<GameManager>.Instance.TheStatistics != null) {

            if (GetTimeSpanFromLastSavedToNow().TotalMinutes > GameManager.MinTimeSpanMinutesForUpdatePrompt || GetTimeSpanFromLastSavedToNow() < System.TimeSpan.Zero) {
                if (DoesUserHaveAnyPurchasedManagers()) {
                    UpdatePrompt.TimeToShow = GetTimeSpanFromLastSavedToNow();
                    UpdatePrompt.SuppliesEarned = suppliesEarned;
                    SingletonBehaviour<MenuAnimationManager>.Instance.TriggerUpdatePrompt(true);
                }
            }
        }
    }

    /// <summary>
    /// Catches up after time away. Manager income over the span since the last save is computed
    /// first, each active alien timer is then settled, and the payouts from settled timers are
    /// measured as the balance change. Save at the end stamps LastSavedTime, so a second call right
    /// after sees only a tiny span and does not count the same time twice.
    /// </summary>
    private void UpdateTimers() {
        if (CurrentPlanet == null) {
            return;
        }

        double startingQuantity = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity;
        // Computed before the loop, because settling timers can restart them and change what
        // GetTimerTimeSpanRemaining reports.
        double offlineSuppliesEarned = GetSuppliesEarnedOverTime(GetTimeSpanFromLastSavedToNow());

        if (CurrentPlanet.Aliens != null) {
            for (int i = 0; i < CurrentPlanet.Aliens.Count; i++) {
                Alien a = CurrentPlanet.Aliens[i];
                print("Processed " + a.Name);
                if (!a.IsTimerActive) {
                    continue;
                }
                TimeSpan remainingSeconds = a.GetTimerTimeSpanRemaining();

                // A timer with time left that is under one full cycle keeps running as a
                // coroutine. Otherwise the cycle is over: one payout is made, the timer stops, and
                // aliens with a manager restart it aligned to the save time.
                if (remainingSeconds.TotalMilliseconds < a.GetActualExplorationDownTime() * 1000 && remainingSeconds != TimeSpan.Zero) {
                    StartMonsterCooldownTimer(a);
                } else if (remainingSeconds.TotalSeconds >= a.GetActualExplorationDownTime() || remainingSeconds == TimeSpan.Zero) {
                    AwardSuppliesForMonsterExploration(a);

                    a.IsTimerActive = false;

                    if (a.GetIsManagerPurchased()) {
                        RestartMonsterCooldownTimerFromSave(a);
                    }

                    if (OnMonsterTimerChanged != null) {
                        OnMonsterTimerChanged(a);
                    }
                }
            }
        }

        // Balance change since the start of this method, that is the payouts made in the loop
        // after their area share was taken.
        double earningsFromOfflineMonsters = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity - startingQuantity;

        if (offlineSuppliesEarned != 0) {
            SingletonBehaviour<GameManager>.Instance.CurrentPlanet.SuppliesEarned += offlineSuppliesEarned;
            ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity += offlineSuppliesEarned;
        }

        offlineSuppliesEarned += earningsFromOfflineMonsters;

        // The prompt reports both the manager income and the timer payouts.
        TryTriggerUpdatePrompt(offlineSuppliesEarned);

        Save();
    }

    /// <summary>
    /// Cancels first so repeated calls never stack two repeating invokes; InvokeRepeating finds
    /// UpdateSupplyDropTimer by name, so renaming it breaks the timer.
    /// </summary>
    private void StartSupplyDropTimer() {
        StopSupplyDropTimer();
        InvokeRepeating("UpdateSupplyDropTimer", 0.0f, IncentivizationManager.TimerUpdateInterval);
    }

    private void StopSupplyDropTimer() {
        CancelInvoke("UpdateSupplyDropTimer");
    }

    /// <summary>
    /// Called on every timer interval. Once the time since the last drop passes
    /// CurrentSupplyDropIntervalHours, it stamps the drop time, spawns drops, resets the interval
    /// to Planet.SupplyDropIntervalHours and restarts the timer. With a 4-hour interval and the
    /// last drop 5 hours ago, drops spawn now.
    /// </summary>
    private void UpdateSupplyDropTimer() {
        TimeSpan supplyDropTimeSpan = GetTimeSpanSinceLastSupplyDrop();

        if (supplyDropTimeSpan > new System.TimeSpan(SingletonBehaviour<GameManager>.Instance.CurrentPlanet.CurrentSupplyDropIntervalHours, 0, 0)
            && TheStatistics.LastSupplyDropTime < System.DateTime.UtcNow) {

            StopSupplyDropTimer();

            TheStatistics.LastSupplyDropTime = System.DateTime.UtcNow;
            CurrentPlanet.SpawnSupplyDrops();

            CurrentPlanet.CurrentSupplyDropIntervalHours = Planet.SupplyDropIntervalHours;

            StartSupplyDropTimer();
        }

        // Listeners get the elapsed span read before any drop, so on the tick that spawns drops
        // they still see the old value.
        if (OnSupplyDropTimerChanged != null) {
            OnSupplyDropTimerChanged(supplyDropTimeSpan);
        }
    }

    /// <summary>
    /// A stored drop time in the future, for example after a clock change, is overwritten with now,
    /// so the span returned is never negative.
    /// </summary>
    public TimeSpan GetTimeSpanSinceLastSupplyDrop() {
        if (SingletonBehaviour<GameManager>.Instance.TheStatistics.LastSupplyDropTime > System.DateTime.UtcNow) {
            SingletonBehaviour<GameManager>.Instance.TheStatistics.LastSupplyDropTime = System.DateTime.UtcNow;
        }

        return System.DateTime.UtcNow - SingletonBehaviour<GameManager>.Instance.TheStatistics.LastSupplyDropTime;
    }

    /// <summary>
    /// Routes purchases by runtime type; upgrade purchases also refresh every alien's bonuses,
    /// since one upgrade can target all aliens.
    /// </summary>
    private void User_OnPurchasedVirtualGood(VirtualGood good, int quantity) {
        if (good is Alien)
            HandleAlienPurchased(good as Alien);
        else if (good is Manager)
            HandleManagerPurchased(good as Manager);
        else if (good is Upgrade) {
            HandleUpgradePurchased(good as Upgrade);

            foreach (Alien a in CurrentPlanet.Aliens) {
                a.UpdateUpgradeBonuses();
            }
        }
    }

    /// <summary>
    /// Unlocks every locked unlock whose QuantityNeeded is at most the alien's Quantity and
    /// recomputes bonuses after each one. With a quantity of 30 and unlocks at 25 and 50, only the
    /// 25 unlock opens.
    /// </summary>
    private void DetectUnlocksForAlien(Alien alien, bool showNotification) {
        if (alien == null) {
            return;
        }

        foreach (Unlock unlock in alien.Unlocks) {
            if (!unlock.IsUnlocked && alien.Quantity >= unlock.QuantityNeeded) {
                unlock.IsUnlocked = true;
            } else {
                continue;
            }

            alien.UpdateUnlockBonuses();

            if (OnUnlockAchieved != null && showNotification) {
                OnUnlockAchieved(unlock, alien.Name);
            }
        }
    }

    /// <summary>
    /// Only the locked all-aliens unlock with the lowest threshold is tested, so at most one opens
    /// per call. It opens when every alien's QuantityPurchased reaches it: with thresholds 25 and
    /// 50 and a smallest count of 60, this call opens 25 and the next purchase opens 50.
    /// </summary>
    private void DetectAllAliensUnlock(bool showNotification) {
        Unlock allAliensUnlock = AllAliensUnlocks.OrderBy(x => x.QuantityNeeded).ToList().Find(x => !x.IsUnlocked);

        if (allAliensUnlock != null) {
            bool isUnlockAchieved = true;

            foreach (Alien m in CurrentPlanet.Aliens) {
                if (m.QuantityPurchased < allAliensUnlock.QuantityNeeded) {
                    isUnlockAchieved = false;
                }
            }

            if (isUnlockAchieved) {
                allAliensUnlock.IsUnlocked = true;

                foreach (Alien m in CurrentPlanet.Aliens) {
                    m.UpdateUnlockBonuses();
                }

                if (OnUnlockAchieved != null && showNotification) {
                    OnUnlockAchieved(allAliensUnlock, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Index -1 marks per-alien speed upgrades built by CreateSpeedUpgradeForAlien, so only those
    /// count; catalog upgrades with another Index do not.
    /// </summary>
    public bool AlienHasPermanentSpeedBonus(Alien alien) {
        foreach (Upgrade upgrade in PurchasedPermanentUpgrades) {
            if (upgrade.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier && upgrade.TheEffect.TargetShortCode == alien.ShortCode && upgrade.Index == -1) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when any unowned manager costs no more than the current supplies.
    /// </summary>
    public bool CanPurchaseAnOverlord() {
        double suppliesAvailable = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity;

        foreach (Manager m in CurrentPlanet.Managers) {
            if (m.CurrencyCost <= suppliesAvailable && !m.IsPurchased) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Greedy bulk buy over AvailableSupplyShopUpgrades, which is sorted by cost: upgrades for
    /// aliens not yet owned are skipped, and the scan stops at the first one that costs more than
    /// the supplies left. With 100 supplies and costs 30, 40 and 50, it picks 30 and 40 and stops
    /// at 50.
    /// </summary>
    public void BuyAllSupplyUpgrades()
    {
        double supplies = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode).Quantity;
        List<Upgrade> cheapUpgrades = new List<Upgrade>();
        // create a list of all the upgrades that this user can afford currently
        for (int i = 0; i < AvailableSupplyShopUpgrades.Count; i++)
        {
            double cost = AvailableSupplyShopUpgrades[i].CurrencyCost;
            Alien a = CurrentPlanet.GetMonsterWithShortCode(AvailableSupplyShopUpgrades[i].TheEffect.TargetShortCode);
            if (a != null && !a.IsPurchased) {
                continue;
            }
            if (supplies >= cost && !AvailableSupplyShopUpgrades[i].IsPurchased)
            {
                cheapUpgrades.Add(AvailableSupplyShopUpgrades[i]);
                supplies -= AvailableSupplyShopUpgrades[i].CurrencyCost;
            }
            else if (supplies < cost)
            {
                // as soon as we find an upgrade we can't afford, break
                break;
            }
		}

        // Buying happens after the scan, because a purchase can lead to HandleUpgradePurchased
        // replacing AvailableSupplyShopUpgrades.
        foreach (Upgrade upgrade in cheapUpgrades)
        {
            ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(upgrade, 1, -1);
        }

        // Releases a loading message started through ShowLoadingScreen.
        LoadingDone = true;
    }

    // this method can be used to see how close the user is to getting
    // all of the upgrades they can afford
    public double CurrencyRequiredForAllSupplyUpgrades()
    {

        if (SingletonBehaviour<GameManager>.Instance.AvailableSupplyShopUpgrades == null)
        {
            return -1;
        }

        // simulate the user spending their supplies
        double sum = 0;
        double supplies = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode
            (GameManager.SuppliesCurrencyCode).Quantity;

        foreach (Upgrade u in SingletonBehaviour<GameManager>.Instance.AvailableSupplyShopUpgrades)
        {
            if (CurrentPlanet.GetMonsterWithShortCode(u.TheEffect.TargetShortCode) != null &&
                    !CurrentPlanet.GetMonsterWithShortCode(u.TheEffect.TargetShortCode).IsPurchased) {
                continue;
            }
            if (supplies >= u.CurrencyCost)
            {
                supplies -= u.CurrencyCost;
                sum += u.CurrencyCost;
            }
            else
            {
                break;
            }
        }

        return sum;
    }

    /// <summary>
    /// Greedy bulk buy using TheStatistics.SafeAmountOfRelicsToSpend as the budget instead of the
    /// relic balance; it skips purchased entries and stops at the first one the remaining budget
    /// cannot cover.
    /// </summary>
    public void BuyAllRelicUpgrades()
    {
        // create a list of all the upgrades that this user can afford currently
        List<Upgrade> upgradesToBuy = new List<Upgrade>();

        for (int i = 0; i < AvailableRelicsShopUpgrades.Count; i++)
        {
            double cost = AvailableRelicsShopUpgrades[i].CurrencyCost;
            if (TheStatistics.SafeAmountOfRelicsToSpend >= cost && !PurchasedRelicUpgrades.Contains(AvailableRelicsShopUpgrades[i]))
            {
                TheStatistics.SafeAmountOfRelicsToSpend -= cost;
                upgradesToBuy.Add(AvailableRelicsShopUpgrades[i]);
            }
            else if (TheStatistics.SafeAmountOfRelicsToSpend < cost)
            {
                // as soon as we find an upgrade we can't afford, break
                break;
            }
		}

        foreach (Upgrade upgrade in upgradesToBuy)
        {
            ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(upgrade, 1, -1);
        }
        LoadingDone = true;

        // The budget ends at -1 after a bulk buy, so ShouldShowWarningForRelicsAmount warns on any
        // positive amount until AwardRelicBonus sets a new budget.
        TheStatistics.SafeAmountOfRelicsToSpend = -1;
	}

    /// <summary>
    /// True when an amount exceeds the safe relic budget; with the budget at -1, every positive
    /// amount warns.
    /// </summary>
    public bool ShouldShowWarningForRelicsAmount(double amount) {
        return TheStatistics.SafeAmountOfRelicsToSpend < amount;
    }

    /// <summary>
    /// Copies the unobtainium shop's general speed upgrade (empty target) into one for this alien
    /// with Index -1, the marker AlienHasPermanentSpeedBonus looks for. The template must still be
    /// in UnobtainiumShopUpgrades; it is removed once every alien has its own speed bonus.
    /// </summary>
    public Upgrade CreateSpeedUpgradeForAlien(Alien alien) {
        Upgrade newU = new Upgrade();
        Upgrade speedUpgrade = UnobtainiumShopUpgrades.Find(x => x.TheEffect.TargetShortCode == string.Empty && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier);

        newU.Name = alien.Name + " Speed Bonus";
        newU.ShortCode = speedUpgrade.ShortCode;
        newU.TheEffect = new Effect();
        newU.TheEffect.TheEffectType = speedUpgrade.TheEffect.TheEffectType;
        newU.TheEffect.Amount = speedUpgrade.TheEffect.Amount;
        newU.TheEffect.TargetShortCode = alien.ShortCode;
        newU.CurrencyShortCode = speedUpgrade.CurrencyShortCode;
        newU.CurrencyCost = speedUpgrade.CurrencyCost;
        newU.Index = -1;

        return newU;
    }

    /// <summary>
    /// Runs unlock detection and hire achievements, restarts the timer for a managed alien that is
    /// idle, and advances tutorials. The later tutorials fire when the alien bought is the second,
    /// third, fourth or fifth cheapest.
    /// </summary>
    private void HandleAlienPurchased(Alien alien) {
        DetectUnlocksForAlien(alien, true);
        DetectAllAliensUnlock(true);
		SubmitHireAchievements();

        if ((alien.GetIsManagerPurchased() == true) && (alien.IsTimerActive == false)) {
            RestartMonsterCooldownTimer(alien);
        }

        SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HireAlienTutorial, false);

        List<Alien> orderedAliens = CurrentPlanet.Aliens
            .OrderBy(x => x.CurrencyCost)
            .ToList();

        // The count guards below keep the positions used in range: at least 3 owned aliens means
        // ElementAt(2) exists, and so on.
        int numOfPurchasedAliens = CurrentPlanet.Aliens.FindAll(x => x.IsPurchased).Count;
        if (numOfPurchasedAliens > 1) {
            Alien orderedAlien = orderedAliens[1];

            if (orderedAlien != null && orderedAlien == alien) {
                TheStatistics.ShouldUserViewSecondAlienHiringTutorial = false;
                SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HireSecondAlienTutorial, false);

                // The alien description tutorial is held back until the player has warped at least
                // once.
                if (SingletonBehaviour<GameManager>.Instance.TheStatistics.NumProgressResets > 0 && TheStatistics.ShouldUserViewAlienDescriptionTutorial) {
                    TheStatistics.ShouldUserViewAlienDescriptionTutorial = false;
                    SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.AlienDescriptionTutorial, true);
                }
            }
        }

        if (numOfPurchasedAliens >= 3 && TheStatistics.ShouldUserViewHiringMultiplierTutorial) {
            Alien orderedAlien = orderedAliens.ElementAt(2);

            if (orderedAlien != null && orderedAlien == alien) {
                SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.HiringMultiplierAlienTutorial, true);
            }
        }

        if (numOfPurchasedAliens >= 4 && TheStatistics.ShouldUserViewIncentivizedAdsTutorial) {
            Alien orderedAlien = orderedAliens.ElementAt(3);

            if (orderedAlien != null && orderedAlien == alien) {
                SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.IncentivizedAdsTutorial, true);
            }
        }

        if (numOfPurchasedAliens >= 5 && TheStatistics.ShouldUserViewRelicsTutorial) {
            Alien orderedAlien = orderedAliens.ElementAt(4);

            if (orderedAlien != null && orderedAlien == alien) {
                SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.RelicsTutorial, true);
            }
        }

        // The map tutorial waits until the overlord tutorial is done and the map tab has never
        // been visited, and it is then shown only once.
        bool showGoToMapTutorial = !TheStatistics.HasVisitedMapTab &&
            !TheStatistics.ShouldUserViewOverlordHiringTutorial && TheStatistics.ShouldUserViewGoToMapTutorial;

        if (showGoToMapTutorial) {
            TheStatistics.ShouldUserViewGoToMapTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(
                SingletonBehaviour<MenuAnimationManager>.Instance.GoToMapTutorial, true);
        }
    }

    /// <summary>
    /// Starts the cooldown of the manager's alien when that alien is owned, ends the overlord
    /// tutorial, and reports the overlord achievement once every manager is bought.
    /// </summary>
    private void HandleManagerPurchased(Manager manager) {
        Alien alien = CurrentPlanet.GetMonsterWithShortCode(manager.MonsterShortCode);

        if (alien != null && alien.IsPurchased) {
            StartMonsterCooldownTimer(alien);
        }

        if (TheStatistics.ShouldUserViewOverlordHiringTutorial) {
            TheStatistics.ShouldUserViewOverlordHiringTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance
                .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.OverlordHiringTutorial, false);
        }

        if (CurrentPlanet.HasPurchasedAllOverlords()) {
			SocialManager.instance.SubmitAchievement(SocialManager.instance.GetAchievementIdByType(AchievementType.HireAllOverlords), 100);
            SingletonBehaviour<AchievementManager>.Instance.TryUnlockAchievement(AchievementManager.AllOverlordsAchievementCode);
        }
    }

	/// <summary>
	/// Buys the good whose IAP ID is ProcessOreShortCode through the user, as one unit.
	/// </summary>
	public void OnProcessOre() {
        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(
		                    ClientManager.Instance.TheGame.GetVirtualGoodWithIAPID(GameManager.ProcessOreShortCode), 1, -1);
    }

    /// <summary>
    /// Non-unobtainium upgrades are filed into the first list that holds them: supply shop, relic
    /// shop, or permanent when they have no currency code and are not consumable. Their effect is
    /// applied afterwards. Unobtainium upgrades go through the switch on effect type.
    /// </summary>
    private void HandleUpgradePurchased(Upgrade upgrade) {
        if (upgrade == null) {
            return;
        }

        if (upgrade.CurrencyShortCode != UnobtaniumCurrencyCode)
		{
            if (AvailableSupplyShopUpgrades.Contains(upgrade))
			{
                PurchasedSupplyUpgrades.Add(upgrade);
                UpdateSupplyUpgradesList();
            }
			else if (AvailableRelicsShopUpgrades.Contains(upgrade))
			{
                PurchasedRelicUpgrades.Add(upgrade);
                UpdateRelicUpgradesList();

				// After a relic purchase the safe budget is reduced by its cost and set to -1 once
				// it reaches zero or can no longer cover the cheapest remaining upgrade. A budget
				// of 100 and a purchase of 60 leave 40; if the cheapest left costs 50, the budget
				// becomes -1.
				Upgrade cheapestUpgrade = CurrentRelicShopUpgrades
                    .Cast<Upgrade>()
                    .OrderBy(x => x.CurrencyCost)
                    .FirstOrDefault();
				// Despite its name this holds the cheapest remaining cost, or double.MaxValue when
				// none remain, which forces the budget to -1.
				double mostExpensiveUpgrade = cheapestUpgrade != null ? cheapestUpgrade.CurrencyCost : double.MaxValue;
                TheStatistics.SafeAmountOfRelicsToSpend -= upgrade.CurrencyCost;
				if (TheStatistics.SafeAmountOfRelicsToSpend <= 0 || mostExpensiveUpgrade > TheStatistics.SafeAmountOfRelicsToSpend ) {
					TheStatistics.SafeAmountOfRelicsToSpend = -1;
				}
            }
			else if (string.IsNullOrEmpty(upgrade.CurrencyShortCode) && !upgrade.IsConsumable)
			{
                PurchasedPermanentUpgrades.Add(upgrade);
            }

            // Quantity effects grant Amount copies of the target alien, or of every alien for the
            // all-aliens code; the int cast truncates, so an Amount of 2.7 grants 2.
            if (upgrade.TheEffect.TheEffectType == Effect.EffectType.Quantity) {
                if (upgrade.TheEffect.TargetShortCode == AllAliensShortCode) {
                    foreach (Alien a in CurrentPlanet.Aliens) {
                        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(a, (int)upgrade.TheEffect.Amount, 0);
                    }
                } else {
                    Alien a = CurrentPlanet.GetMonsterWithShortCode(upgrade.TheEffect.TargetShortCode);

                    if (a != null) {
                        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(a, (int)upgrade.TheEffect.Amount, 0);
                    }
                }
            } else if (upgrade.TheEffect.TheEffectType == Effect.EffectType.AlienDiscount) {
                foreach (Alien a in CurrentPlanet.Aliens) {
                    a.CurrencyCost = a.CurrencyCost * upgrade.TheEffect.Amount;
                }
            }
        } else {
            switch (upgrade.TheEffect.TheEffectType) {
                case Effect.EffectType.TimeWarp:
                    // Amount is read as a number of days: an Amount of 1 pays out 24 hours of
                    // manager income through GetSuppliesEarnedOverTime, which also feeds any
                    // partly unlocked map area.
                    TimeSpan timeSpan = new TimeSpan((int)upgrade.TheEffect.Amount, 0, 0, 0);
                    double suppliesEarned = GetSuppliesEarnedOverTime(timeSpan);
                    Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);
                    currency.Quantity += suppliesEarned;
                    SuppliesEarnedThisSession += suppliesEarned;
                    SingletonBehaviour<GameManager>.Instance.CurrentPlanet.SuppliesEarned += suppliesEarned;

					// Needs a main camera that has an Animator with a TriggerWarpEffect trigger.
					Camera.main.GetComponent<Animator>().SetTrigger("TriggerWarpEffect");

                    break;
                case Effect.EffectType.ClaimRelics:
                    AwardRelicBonus();
                    break;
                // The boost is stored and also added to the interval at once; Load adds every
                // stored boost again at startup, so the interval is rebuilt from this list on each
                // launch.
                case Effect.EffectType.AdDurationBoost:
                    PurchasedPermanentUpgrades.Add(upgrade);
                    SingletonBehaviour<IncentivizationManager>.Instance.BonusInterstitialInterval += (int)upgrade.TheEffect.Amount;
                    break;
                default:
                    PurchasedPermanentUpgrades.Add(upgrade);

                    // Once every alien has its own speed bonus, the general speed template leaves
                    // the shop, and a bought all-aliens speed upgrade leaves it too; SetupUpgrades
                    // repeats both removals at startup.
                    if (AllAlienSpeedUpgradesPurchased()) {
                        UnobtainiumShopUpgrades.Remove(UnobtainiumShopUpgrades.Find(x => x.TheEffect.TargetShortCode == string.Empty && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier));
                    }
                    if (upgrade.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier && upgrade.TheEffect.TargetShortCode == AllAliensShortCode) {
                        UnobtainiumShopUpgrades.Remove(upgrade);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the view list for the given currency, drops entries with no target or whose target
    /// alien is not owned, and tests the cheapest one left against the balance. With costs 40 and
    /// 90 and a balance of 50, the answer is true.
    /// </summary>
    public bool CanPurchaseAnUpgrade(Currency currency) {
        List<Upgrade> orderedUpgrades = currency.ShortCode == SuppliesCurrencyCode ?
            CurrentSupplyShopUpgrades.Cast<Upgrade>().ToList() : CurrentRelicShopUpgrades.Cast<Upgrade>().ToList();

        orderedUpgrades.RemoveAll(x => string.IsNullOrEmpty(x.TheEffect.TargetShortCode) ||
                                       (x.TheEffect.TargetShortCode != AllAliensShortCode && !CurrentPlanet.GetMonsterWithShortCode(x.TheEffect.TargetShortCode).IsPurchased));

        return orderedUpgrades.Count > 0 &&
            orderedUpgrades
            .OrderBy(x => x.CurrencyCost)
            .First().CurrencyCost <= currency.Quantity;
    }

    /// <summary>
    /// True only when every alien has an Index -1 speed upgrade, and also true when there are no
    /// aliens.
    /// </summary>
    private bool AllAlienSpeedUpgradesPurchased() {
        foreach (Alien a in CurrentPlanet.Aliens) {
            if (!AlienHasPermanentSpeedBonus(a)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Works on a copy and then replaces the property, so a view still holding the old list keeps
    /// its old contents. Entries are dropped by their IsPurchased flag, not by membership in
    /// PurchasedSupplyUpgrades.
    /// </summary>
    public void UpdateSupplyUpgradesList() {

        List<Upgrade> availableUpgradesClone = SingletonBehaviour<GameManager>.Instance.AvailableSupplyShopUpgrades.ToList();
        availableUpgradesClone.RemoveAll(x => x.IsPurchased);

        AvailableSupplyShopUpgrades = availableUpgradesClone
            .OrderBy(x => x.CurrencyCost)
            .ToList();

        UpdateCurrentSupplyUpgrades();
        if (OnPurchasedUpgrade != null) {
            OnPurchasedUpgrade();
        }
    }

    /// <summary>
    /// Relic counterpart of UpdateSupplyUpgradesList, with the same copy, filter, sort and event
    /// steps.
    /// </summary>
    public void UpdateRelicUpgradesList() {

        List<Upgrade> availableUpgradesClone = SingletonBehaviour<GameManager>.Instance.AvailableRelicsShopUpgrades.ToList();
        availableUpgradesClone.RemoveAll(x => x.IsPurchased);

        AvailableRelicsShopUpgrades = availableUpgradesClone
            .OrderBy(x => x.CurrencyCost)
            .ToList();

        UpdateCurrentRelicUpgrades();
        if (OnPurchasedUpgrade != null) {
            OnPurchasedUpgrade();
        }
    }

    /// <summary>
    /// Adds the relics earned so far and then sets the safe budget from the new balance; reversing
    /// these two steps would base the budget on the old balance.
    /// </summary>
    private void AwardRelicBonus() {
        double amountToDonate = GetPotentialRelics();
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);
        currency.Quantity += amountToDonate;
        TheStatistics.SafeAmountOfRelicsToSpend = GetSafeAmountOfRelicsToSpend();
    }

    /// <summary>
    /// Only supplies are zeroed; relics carry over a warp.
    /// </summary>
    private void ResetCurrency() {
        ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity = 0;

        if (CurrentPlanet != null) {
            CurrentPlanet.SuppliesEarned = 0;
        }
    }

    /// <summary>
    /// Loads the three catalogs sorted by cost and gives the saved purchase lists and catalogs to
    /// SerializationManager.SetupPurchasedItems, keeping what it returns. It then removes speed
    /// upgrades the player already owns and derives the available lists, which
    /// UpdateSupplyUpgradesList and UpdateRelicUpgradesList filter by IsPurchased.
    /// </summary>
    private void SetupUpgrades() {
        if (supplyUpgradesTextAsset != null && !string.IsNullOrEmpty(supplyUpgradesTextAsset.text)) {
            SupplyShopUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(supplyUpgradesTextAsset.text).OrderBy(x => x.CurrencyCost).ToList();
        }

        if (relicUpgradesTextAsset != null && !string.IsNullOrEmpty(relicUpgradesTextAsset.text)) {
            RelicShopUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(relicUpgradesTextAsset.text).OrderBy(x => x.CurrencyCost).ToList();
        }

        if (shopUnobtainiumUpgradesTextAsset != null && !string.IsNullOrEmpty(shopUnobtainiumUpgradesTextAsset.text)) {
            UnobtainiumShopUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(shopUnobtainiumUpgradesTextAsset.text).OrderBy(x => x.CurrencyCost).ToList();
        }
        
        PurchasedSupplyUpgrades = SerializationManager.SetupPurchasedItems(PurchasedSupplyUpgrades.Cast<VirtualGood>().ToList(), SupplyShopUpgrades.Cast<VirtualGood>().ToList()).Cast<Upgrade>().ToList();
        PurchasedRelicUpgrades = SerializationManager.SetupPurchasedItems(PurchasedRelicUpgrades.Cast<VirtualGood>().ToList(), RelicShopUpgrades.Cast<VirtualGood>().ToList()).Cast<Upgrade>().ToList();

        foreach (Upgrade u in PurchasedPermanentUpgrades) {
            if (u.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier && u.TheEffect.TargetShortCode == AllAliensShortCode) {
                // When Find returns null because the entry is already gone, Remove just returns
                // false.
                UnobtainiumShopUpgrades.Remove(UnobtainiumShopUpgrades.Find(x => x.TheEffect.TargetShortCode == AllAliensShortCode && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier));
            }
        }

        if (AllAlienSpeedUpgradesPurchased()) {
                UnobtainiumShopUpgrades.Remove(UnobtainiumShopUpgrades.Find(x => x.TheEffect.TargetShortCode == string.Empty && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier));
        }

        AvailableSupplyShopUpgrades = SupplyShopUpgrades.ToList();
        AvailableRelicsShopUpgrades = RelicShopUpgrades.ToList();

        UpdateSupplyUpgradesList();
        UpdateRelicUpgradesList();
    }

    /// <summary>
    /// Rebuilds Planets and CurrentPlanet from the text assets only, without saved progress;
    /// ResetGame uses it to start a new run. Unlock assets are indexed by alien Index, so each
    /// Index must lie within alienUnlocksTextAsset.
    /// </summary>
    private void SetupPlanetData() {

        if (planetsTextAsset != null) {
            Planets = JsonConvert.DeserializeObject<List<Planet>>(planetsTextAsset.text);

            if (Planets != null) {
                CurrentPlanet = Planets.FirstOrDefault();
            }
        }

        if (CurrentPlanet != null) {
            if (monstersTextAsset != null) {
                CurrentPlanet.Aliens = JsonConvert.DeserializeObject<List<Alien>>(monstersTextAsset.text);

                if (alienUnlocksTextAsset != null) {
                    foreach(Alien alien in CurrentPlanet.Aliens) {
                        alien.Unlocks = JsonConvert.DeserializeObject<List<Unlock>>(alienUnlocksTextAsset[alien.Index].text);
                    }
                }
            }
			if (managersTextAsset != null)
			{
				CurrentPlanet.Managers = JsonConvert.DeserializeObject<List<Manager>>(managersTextAsset.text);
			}
            if (CurrentPlanet.SupplyDrops == null)
            {
                CurrentPlanet.SupplyDrops = new List<SupplyDrop>();
            }

            // Map areas come from their asset only when the planet JSON left them null.
            if (CurrentPlanet.MapAreas == null) {
                CurrentPlanet.MapAreas = JsonConvert.DeserializeObject<List<MapArea>>(mapAreasTextAsset.text);
            }
        }
    }

    /// <summary>
    /// The first alien in the list becomes owned with one copy; used for a new game and after every
    /// reset.
    /// </summary>
    private void UnlockFirstAlien() {
        CurrentPlanet.Aliens[0].IsPurchased = true;
        CurrentPlanet.Aliens[0].Quantity = 1;
        CurrentPlanet.Aliens[0].QuantityPurchased = 1;
    }

    /// <summary>
    /// Restores all saved state. Planets is the only InitDataList call here given saved JSON;
    /// aliens, unlocks, managers and map areas are passed the list already on the restored planet
    /// together with their asset text.
    /// </summary>
    public void Load()
    {
        // deserialize our serialized data lists.
        Planets = SerializationManager.InitDataList<Planet>(Planets, planetsTextAsset.text, 
            PlayerPrefs.GetString(GameManager.PlanetsKey));

        if (Planets != null) {
            CurrentPlanet = Planets.FirstOrDefault();
        }

        if (CurrentPlanet != null) {
            CurrentPlanet.Aliens = SerializationManager.InitDataList<Alien>(CurrentPlanet.Aliens, 
                monstersTextAsset.text);

            // Unlock assets are matched to aliens by list position here.
            for (int i = 0; i < CurrentPlanet.Aliens.Count; i++) {
                CurrentPlanet.Aliens[i].Unlocks = SerializationManager.InitDataList<Unlock>(CurrentPlanet.Aliens[i].Unlocks, alienUnlocksTextAsset[i].text);
            }

            CurrentPlanet.Managers = SerializationManager.InitDataList<Manager>(CurrentPlanet.Managers, managersTextAsset.text);

            CurrentPlanet.MapAreas = SerializationManager.InitDataList<MapArea>(CurrentPlanet.MapAreas, mapAreasTextAsset.text);

            foreach (MapArea area in CurrentPlanet.MapAreas) {
                // When the claimed upgrade is not found in PotentialUpgrades, it is replaced by
                // the entry with the same ShortCode, or by null when none matches.
                if (area.UpgradeClaimed != null && !area.PotentialUpgrades.Contains(area.UpgradeClaimed)) {
                    area.UpgradeClaimed = area.PotentialUpgrades.Find(x => x.ShortCode == area.UpgradeClaimed.ShortCode);
                }
            }
        }

        // A missing key reads as an empty string, and Newtonsoft returns null for it; Init then
        // creates default Settings and Statistics, and the lists below fall back to empty.
        TheSettings = JsonConvert.DeserializeObject<Settings>(PlayerPrefs.GetString(SettingsKey));
        TheStatistics = JsonConvert.DeserializeObject<Statistics>(PlayerPrefs.GetString(StatisticsKey));
        PurchasedSupplyUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(PlayerPrefs.GetString(PurchasedSupplyUpgradesKey));

        if (PurchasedSupplyUpgrades == null) {
            PurchasedSupplyUpgrades = new List<Upgrade>();
        }

        PurchasedRelicUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(PlayerPrefs.GetString(PurchasedRelicUpgradesKey));

        if (PurchasedRelicUpgrades == null) {
            PurchasedRelicUpgrades = new List<Upgrade>();
        }

        PurchasedPermanentUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(PlayerPrefs.GetString(PurchasedPermanentUpgradesKey));

        if (PurchasedPermanentUpgrades == null) {
            PurchasedPermanentUpgrades = new List<Upgrade>();
        }

        // Ad duration boosts are stored only as upgrades, so each load adds them again to
        // IncentivizationManager's interval.
        List<Upgrade> adBonusUpgrades = PurchasedPermanentUpgrades.Where(x => x.TheEffect.TheEffectType == Effect.EffectType.AdDurationBoost).ToList();
        foreach (Upgrade u in adBonusUpgrades) {
            SingletonBehaviour<IncentivizationManager>.Instance.BonusInterstitialInterval += (int)u.TheEffect.Amount;
        }

        SingletonBehaviour<AchievementManager>.Instance.Achievements = SerializationManager.InitDataList<Achievement>(SingletonBehaviour<AchievementManager>.Instance.Achievements, achievementsTextAsset.text, PlayerPrefs.GetString(AchievementsKey));
        AllAliensUnlocks = SerializationManager.InitDataList<Unlock>(AllAliensUnlocks, allAliensUnlocksTextAsset.text, PlayerPrefs.GetString(AllAliensUnlocksKey));
    }

    /// <summary>
    /// Score is the digit count of lifetime supplies plus wins times MaxNumberOfDigits: 12 digits
    /// and 2 wins give 12 + 2 × MaxNumberOfDigits. Leaderboards are picked by the ids 0, 1 and 2 in
    /// these three methods.
    /// </summary>
    public void SubmitRankToLeaderboards()
    {
		int LeaderboadRankId = 1;
		double suppliesEarned = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).TotalQuantity;
		long digitsOfEarnings = ReadableNumber.GetNumberOfDigits(suppliesEarned);
		int adjustedScore = (int)digitsOfEarnings  + TheStatistics.NumberOfWins * ReadableNumber.MaxNumberOfDigits;
		SocialManager.instance.SubmitScore(LeaderboadRankId, adjustedScore);
    }

    /// <summary>
    /// When the lifetime count is 0 it is seeded from the per-run count, but the score sent is the
    /// 0 read before seeding.
    /// </summary>
    public void SubmitNumOfWarpsToLeaderboards()
    {
		int LeaderboadRankId = 0;
        int numWarps = (int)TheStatistics.NumProgressResetsTotal;
        if (numWarps == 0) {
            TheStatistics.NumProgressResetsTotal = TheStatistics.NumProgressResets;
        }
		SocialManager.instance.SubmitScore(LeaderboadRankId, numWarps);
	}

    /// <summary>
    /// Sends warps made in the current run; TriggerVictory calls it at the moment of victory.
    /// </summary>
    public void SubmitLowestWarpsToLeaderboards()
    {
		int LeaderboadRankId = 2;
		int numWarps = (int)TheStatistics.NumProgressResets;
		SocialManager.instance.SubmitScore(LeaderboadRankId, numWarps);
	}
		

    /// <summary>
    /// Saves player progress and any persistent data.
    /// </summary>
    public void Save() {
		// Every save also sends leaderboard scores and updates credits.
		SubmitRankToLeaderboards();
		SubmitNumOfWarpsToLeaderboards();
	    SingletonBehaviour<RewardManager>.Instance.UpdateCredits();

        // Stamped before Statistics is serialized, so offline catch-up measures from this save.
        TheStatistics.LastSavedTime = System.DateTime.UtcNow;

        PlayerPrefs.SetString(GameManager.PlanetsKey, JsonConvert.SerializeObject(Planets));
        PlayerPrefs.SetString(GameManager.SettingsKey, JsonConvert.SerializeObject(TheSettings));
        PlayerPrefs.SetString(GameManager.StatisticsKey, JsonConvert.SerializeObject(TheStatistics));
        PlayerPrefs.SetString(GameManager.PurchasedSupplyUpgradesKey, JsonConvert.SerializeObject(PurchasedSupplyUpgrades));
        PlayerPrefs.SetString(GameManager.PurchasedRelicUpgradesKey, JsonConvert.SerializeObject(PurchasedRelicUpgrades));
        PlayerPrefs.SetString(GameManager.PurchasedPermanentUpgradesKey, JsonConvert.SerializeObject(PurchasedPermanentUpgrades));
        PlayerPrefs.SetString(GameManager.AchievementsKey, JsonConvert.SerializeObject(SingletonBehaviour<AchievementManager>.Instance.Achievements));
        PlayerPrefs.SetString(GameManager.AllAliensUnlocksKey, JsonConvert.SerializeObject(AllAliensUnlocks));
        // PlayerPrefs.Save writes the values set above to disk.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Full restart after a victory: resets the planet, supply drops, incentive timers and map
    /// areas, zeroes relics and both lifetime totals, and clears the warp count. NumberOfWins is
    /// increased after Save, so it is written on the next save.
    /// </summary>
    public void OnCleanRestart() {
        InitAlienTimers();

        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerVictoryRestartMessage(false);
        AliensScrollView.SetActive(true);

        ResetGame();
        CurrentPlanet.ResetSupplyDrops();
        SingletonBehaviour<IncentivizationManager>.Instance.ResetAllTimers();
        // Unlike a warp, which keeps map areas, a clean restart reloads them from the asset.
        CurrentPlanet.MapAreas = JsonConvert.DeserializeObject<List<MapArea>>(mapAreasTextAsset.text);

        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);
        currency.Quantity = 0;
		currency.TotalQuantity = 0 ;
		currency.QuantitySpent =  0;

		Currency currencySupplies = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);
		currencySupplies.TotalQuantity  = 0;
		currencySupplies.QuantitySpent = 0;

        TheStatistics.NumProgressResets = 0;
        TheStatistics.SafeAmountOfRelicsToSpend = -1;
        SingletonBehaviour<MenuAnimationManager>.Instance.CleanTutorialQueue();
        Save();
        Victory = VictoryType.NoVictory;
        TheStatistics.NumberOfWins++;
    }

    /// <summary>
    /// Shared reset for warps and clean restarts. It stops all coroutines, clears purchases,
    /// reloads catalogs, rebuilds planet data, zeroes supplies, resets all-aliens unlocks, rebuilds
    /// the unlock groupings and shops, resets the map and grants the first alien again.
    /// </summary>
    private void ResetGame() {
        ResetAlienTimers();

        PurchasedSupplyUpgrades.Clear();
        PurchasedRelicUpgrades.Clear();

        if (supplyUpgradesTextAsset != null && !string.IsNullOrEmpty(supplyUpgradesTextAsset.text)) {
            SupplyShopUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(supplyUpgradesTextAsset.text).OrderBy(x => x.CurrencyCost).ToList();
        }

        if (relicUpgradesTextAsset != null && !string.IsNullOrEmpty(relicUpgradesTextAsset.text)) {
            RelicShopUpgrades = JsonConvert.DeserializeObject<List<Upgrade>>(relicUpgradesTextAsset.text).OrderBy(x => x.CurrencyCost).ToList();
        }

        // SetupPlanetData replaces CurrentPlanet with a new object, so supply drops and their
        // interval are copied out first (drops as JSON) and restored afterwards, surviving the
        // reset.
        string supplyDrops = JsonConvert.SerializeObject(CurrentPlanet.SupplyDrops, Formatting.Indented);
        int supplyDropInterval = CurrentPlanet.CurrentSupplyDropIntervalHours;

        SetupPlanetData();

        CurrentPlanet.SupplyDrops = JsonConvert.DeserializeObject<List<SupplyDrop>>(supplyDrops);
        CurrentPlanet.CurrentSupplyDropIntervalHours = supplyDropInterval;

        ResetCurrency();

        OnPlanetProgressReset();

        AllAliensUnlocks.ForEach(persistentUnlock => persistentUnlock.IsUnlocked = false);
        List<Unlock> unlistedUnlocks = new List<Unlock>();

        foreach (Alien m in CurrentPlanet.Aliens) {  
            unlistedUnlocks.AddRange(m.Unlocks);
            m.UpdateUnlockBonuses();
        }

        GroupedQympUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[0].Unlocks.Cast<VirtualGood>().ToList());
        GroupedIkepskyUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[1].Unlocks.Cast<VirtualGood>().ToList());
        GroupedSterUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[2].Unlocks.Cast<VirtualGood>().ToList());
        GroupedXeiodUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[3].Unlocks.Cast<VirtualGood>().ToList());
        GroupedIepexUnlocks = CreateGroupedListsFromVirtualGoods(CurrentPlanet.Aliens[4].Unlocks.Cast<VirtualGood>().ToList());

        AvailableSupplyShopUpgrades = SupplyShopUpgrades.ToList();
        AvailableRelicsShopUpgrades = RelicShopUpgrades.ToList();
        UpdateSupplyUpgradesList();
        UpdateRelicUpgradesList();

        Map.ResetMap();
        UnlockFirstAlien();

        foreach (Alien m in CurrentPlanet.Aliens) {
            m.UpdateUpgradeBonuses();
        }
    }

    /// <summary>
    /// The budget starts at 10% of the relic balance and is spent greedily over the available
    /// upgrades by cost, returning the rounded total. 1000 relics give 100; costs 30, 40 and 50
    /// take 30 and 40, leaving 30 below 50, so the result is 70. A 10% share below the cheapest
    /// upgrade gives 0.
    /// </summary>
    private double GetSafeAmountOfRelicsToSpend() {
        if (AvailableRelicsShopUpgrades.Count == 0) {
            return 0;
        }

        // After OrderBy, element 0 is the cheapest upgrade, whatever the variable name suggests.
        double mostExpensiveUpgrade = AvailableRelicsShopUpgrades.OrderBy(x => x.CurrencyCost).ToList()[0].CurrencyCost;
        double startingRelics = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode).Quantity
            * SafeBuyRelicsPercentage;

        double amountToSpend = 0;

        if (startingRelics < mostExpensiveUpgrade) {
            startingRelics = 0;
        }

        bool addedUpgrade = true;
        int currentUpgradeIndex = 0;

        // Buy all available upgrades as long as we can afford them, but don't spend a relic over the user's safety limit
        do {
			if (AvailableRelicsShopUpgrades[currentUpgradeIndex].CurrencyCost <= startingRelics) {
                startingRelics -= AvailableRelicsShopUpgrades[currentUpgradeIndex].CurrencyCost;
                amountToSpend += AvailableRelicsShopUpgrades[currentUpgradeIndex].CurrencyCost;
            } else {
                addedUpgrade = false;
            }

            currentUpgradeIndex++;
			if (currentUpgradeIndex >= AvailableRelicsShopUpgrades.Count) {
				addedUpgrade = false;
			}
        } while (addedUpgrade);

        return Math.Round(amountToSpend);
    }

    /// <summary>
    /// Stops every coroutine on this behaviour, not just the alien timers, before building fresh
    /// enumerators.
    /// </summary>
    private void ResetAlienTimers() {
        StopAllCoroutines();
        alienTimers.Clear();
        InitAlienTimers();
    }

    /// <summary>
    /// Counts the all-aliens unlocks plus every per-alien unlock on every planet in Planets.
    /// </summary>
    public int GetNumUnlocksEarned() {
        int numEarned = 0;

        // count Persistent unlocks
        numEarned += AllAliensUnlocks.FindAll(x => x.IsUnlocked).Count;

        // count monster unlocks
        foreach (Planet p in Planets) {
            foreach (Alien m in p.Aliens) {
                foreach (Unlock u in m.Unlocks) {
                    if (u.IsUnlocked) {
                        numEarned++;
                    }
                }
            }
        }

        return numEarned;
    }

    /// <summary>
    /// Warp: relics are awarded first from the current totals, the warp counters go up, and the run
    /// is reset. Map areas are serialized before ResetGame replaces the planet and restored onto
    /// the new planet afterwards, so they survive a warp.
    /// </summary>
    public void ResetProgressForRelics() {
        AwardRelicBonus();
        TheStatistics.NumProgressResets++;
		TheStatistics.NumProgressResetsTotal++;
        string mapAreas = JsonConvert.SerializeObject(CurrentPlanet.MapAreas, Formatting.Indented);
        ResetGame();
        Save();
        CurrentPlanet.MapAreas = JsonConvert.DeserializeObject<List<MapArea>>(mapAreas);
        LoadingDone = true;

        SingletonBehaviour<MenuAnimationManager>.Instance.ShowLoadingMessage(false);
        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerWarpParticles();

        if (TheStatistics.ShouldUserViewProfilePanelTutorial) {
            TheStatistics.ShouldUserViewProfilePanelTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.ProfilePanelTutorial, true);
        }

        SubmitNumOfWarpsToLeaderboards();
        SubmitWarpAchievements();
    }

    /// <summary>
    /// Income multiplier of 1 + relics × (0.02 + relic upgrade percent), never below 1. 100 relics
    /// with 3% from upgrades give 1 + 100 × 0.05 = 6; a missing relic currency gives 1.
    /// </summary>
    public double GetRelicBonus() {
        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);
        double bonus = 0;

        if (currency != null) {
            bonus = 1 + (currency.Quantity * (SupplyCollectionPercentBonusPerRelic + GetRelicUpgradesPercentModifier()));
        }

        return Math.Max(1, bonus);
    }

    public double GetRelicBaseIncomeBonus() {
        return (SupplyCollectionPercentBonusPerRelic + GetRelicUpgradesPercentModifier());
    }

    /// <summary>
    /// Sums Amount over RelicBonusPercentage upgrades in both the relic and permanent lists and
    /// divides by 100, so an Amount of 5 adds 0.05 per relic.
    /// </summary>
    private double GetRelicUpgradesPercentModifier() {
        IEnumerable<Upgrade> relicBoosters = PurchasedRelicUpgrades
            .Where(x => x.TheEffect.TheEffectType == Effect.EffectType.RelicBonusPercentage)
            .Concat(PurchasedPermanentUpgrades.Where(x => x.TheEffect.TheEffectType == Effect.EffectType.RelicBonusPercentage));

        double percent = 0;
        foreach (Upgrade booster in relicBoosters) {
            percent += booster.TheEffect.Amount;
        }

        return percent / 100;
    }

    public bool DoesUserHaveAnyPurchasedManagers() {
        foreach (Manager m in CurrentPlanet.Managers) {
            if (m.IsPurchased) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Negative when the clock was set back after the last save; a zero span when statistics are
    /// not loaded.
    /// </summary>
    public TimeSpan GetTimeSpanFromLastSavedToNow() {
        if (TheStatistics != null) {
            return System.DateTime.UtcNow - TheStatistics.LastSavedTime;
        }
        return new TimeSpan();
    }

    /// <summary>
    /// Income that managed aliens earn over a span. The alien's unfinished cycle is taken off
    /// first, since UpdateTimers settles it separately, or a full cycle when none is pending. Whole
    /// cycles are then paid. With a span of 100 s and a 30 s cycle: 10 s remaining leaves 90 s and
    /// 3 cycles, 0 s remaining leaves 70 s and 2 cycles.
    /// </summary>
    public double GetSuppliesEarnedOverTime(TimeSpan timeSpan) {
        double resultTime = timeSpan.TotalSeconds;
        double suppliesEarned = 0;

        if (CurrentPlanet == null)
        {
            return 0;
        }

        foreach (Manager m in CurrentPlanet.Managers) {
            if (m.IsPurchased) {
                resultTime = timeSpan.TotalSeconds;

                Alien alien = CurrentPlanet.GetMonsterWithShortCode(m.MonsterShortCode);

                if (alien != null && alien.IsPurchased) {
                    double timesToIncome = 0;

                    // Update remaining and resetting timers
                    double remainingSeconds = alien.GetTimerTimeSpanRemaining().TotalSeconds;

                    if (remainingSeconds > 0 && remainingSeconds <= resultTime) {
                        resultTime -= remainingSeconds;
                    } else if (remainingSeconds == 0) {
                        resultTime -= alien.GetActualExplorationDownTime();
                    }

                    //FULL INCOMES POSSIBLE
                    if (alien.GetActualExplorationDownTime() <= resultTime) {
                        timesToIncome += Math.Truncate(resultTime / alien.GetActualExplorationDownTime());
                    }

                    double monsterIncome = alien.GetActualExplorationValue() * timesToIncome;

                    // This also adds to the alien's map area progress, so estimates made here, for
                    // offline time or a time warp, advance area unlocking too.
                    SubstractAlienIncomeForArea(ref monsterIncome, alien.ShortCode);
                    suppliesEarned += monsterIncome;
                }
            }
        }

        return suppliesEarned;
    }

    /// <summary>
    /// Compares by reference, so only an Unlock object taken from an alien's own list is found;
    /// null when no alien has it.
    /// </summary>
    public Alien GetMonsterWithUnlock(Unlock theUnlock)
    {
        foreach (Alien m in CurrentPlanet.Aliens)
        {
            foreach (Unlock u in m.Unlocks)
            {
                if (theUnlock == u)
                {
                    return m;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Losing focus saves and schedules notifications; regaining it catches up offline time and
    /// clears them. On devices that send both focus and pause, the catch-up may run twice, and the
    /// second run sees almost no time because UpdateTimers saves.
    /// </summary>
    void OnApplicationFocus(bool isInFocus) {
        if (!isInFocus) {
            Save();
            ScheduleNotifications();
        } else {
            if (CurrentPlanet != null) {
                UpdateTimers();
            }

            SingletonBehaviour<NotificationsManager>.Instance.ClearNotifications();
        }
    }

    void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            Save();
            ScheduleNotifications();
        } else {
            UpdateTimers();
        }
    }

    void OnApplicationQuit() {
        Save();
        ScheduleNotifications();
    }

    /// <summary>
    /// Schedules up to three notifications: the next supply drop (last drop plus the interval, in
    /// local time), the ad reset time when it is still ahead, and the expected unlock of a partly
    /// unlocked map area.
    /// </summary>
    private void ScheduleNotifications() {
        DateTime supplyDropDateTime = SingletonBehaviour<GameManager>.Instance.TheStatistics.LastSupplyDropTime.ToLocalTime();
        if (SingletonBehaviour<GameManager>.Instance.TheStatistics.LastSupplyDropTime < System.DateTime.UtcNow) {
            SingletonBehaviour<NotificationsManager>.Instance.ScheduleSupplyDropNotification(supplyDropDateTime
            .AddHours(CurrentPlanet.CurrentSupplyDropIntervalHours));
        }
        DateTime interstitialAdResetTime = SingletonBehaviour<GameManager>.Instance.TheStatistics.InterstitialAdResetTime;
        if (interstitialAdResetTime > System.DateTime.UtcNow) {
            SingletonBehaviour<NotificationsManager>.Instance.ScheduleIncentivizedAdNotification(interstitialAdResetTime);
        }

        // Schedule notification for area unlocking if we have an area partially unlocked
        MapArea inProgressArea = CurrentPlanet.MapAreas.Find(x => x.IncomePrecentageSacrificed > 0);
        if (inProgressArea != null) {
            Alien alien = CurrentPlanet.GetMonsterWithShortCode(inProgressArea.AlienShortCode);
            if (alien.GetIsManagerPurchased()) {
                double resourcesNeededToUnlock = inProgressArea.QuantityToUnlock - inProgressArea.SuppliesGathered;
                // Sacrificed income per second: an alien paying 100 every 10 s with 0.3 sacrificed
                // gives 3 per second, so 900 supplies still needed mean 300 s.
                double sacrificedIncomePerSecond = (alien.GetActualExplorationValue() / alien.GetActualExplorationDownTime()) * inProgressArea.IncomePrecentageSacrificed;
				try {
					// A zero rate makes the seconds infinite or NaN, and TimeSpan.FromSeconds
					// throws on those; the catch logs it and skips the notification.
					DateTime unlockTime = System.DateTime.Now.Add(TimeSpan.FromSeconds(resourcesNeededToUnlock / sacrificedIncomePerSecond));
					SingletonBehaviour<NotificationsManager>.Instance.ScheduleAreaUnlockNotification(unlockTime);
				}
				catch (Exception ex) {					
					Debug.Log("Notification Error: " + ex.ToString());
				}
            }
        }
    }

    /// <summary>
    /// Relics available now: PrestigeModifier × √(lifetime supplies / 10^15) minus lifetime relics,
    /// truncated. With a modifier of 150, 4×10^15 lifetime supplies and 100 lifetime relics: 150 ×
    /// 2 − 100 = 200. The result is negative when lifetime relics exceed the formula.
    /// </summary>
    public double GetPotentialRelics() {
        Currency suppliesCollected = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode);
        Currency relicsCollected = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);

        if (suppliesCollected != null && CurrentPlanet != null) {

			double supplies = suppliesCollected.TotalQuantity;
			double relics = relicsCollected.TotalQuantity;
            double relicsAward = CurrentPlanet.PrestigeModifier * Math.Sqrt(supplies / Math.Pow(10, 15)) - relics;
            return Math.Truncate(relicsAward);
        }

        return 0;
    }

    /// <summary>
    /// Lifetime supplies needed for one more relic: 10^15 × ((1 + owned + spent) /
    /// PrestigeModifier)². With a modifier of 150 and 299 owned plus spent, (300 / 150)² = 4 gives
    /// 4×10^15.
    /// </summary>
    public double GetSuppliesNeededForRelics() {
        Currency relicsCollected = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(RelicsCurrencyCode);

        double relics = relicsCollected.Quantity;
        double spentRelics = relicsCollected.QuantitySpent;
        double suppliesRequired = Math.Pow(10, 15) * Math.Pow((1 + relics + spentRelics) / CurrentPlanet.PrestigeModifier, 2);

        return suppliesRequired;
    }

    /// <summary>
    /// Starts a full new cycle from now. While the keep-collecting tutorial is pending, the first
    /// check arms the alien hiring tutorial and the second clears and hides keep-collecting;
    /// swapping them would skip arming the hiring tutorial.
    /// </summary>
    public void RestartMonsterCooldownTimer(Alien monster) {
        if (monster == null) {
            return;
        }

        monster.TimerStartedDateTime = System.DateTime.UtcNow;
        StartMonsterCooldownTimer(monster);

        if (TheStatistics.ShouldUserViewAlienTappingTutorial) {
            TutorialPopover.HighlightProgressBar = true;
        }

        if (TheStatistics.ShouldUserViewKeepCollectingTutorial) {
            TheStatistics.ShouldUserViewAlienHiringTutorial = true;
        }

        if (TheStatistics.ShouldUserViewKeepCollectingTutorial) {
            TheStatistics.ShouldUserViewKeepCollectingTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance
                .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.KeepCollectingTutorial, false);
        }
    }

    /// <summary>
    /// Aligns the new cycle with the time since the last save, so a partial cycle carries over.
    /// With a 30 s cycle and 100 s away, 3 cycles (90 s) are counted, 10 s remain, and the start is
    /// set 10 s in the past. Without a manager the cycle starts now.
    /// </summary>
    public void RestartMonsterCooldownTimerFromSave(Alien monster) {
        if (monster == null) {
            return;
        }

        if (monster.GetIsManagerPurchased()) {
            double numFullCyclesPassed = Math.Truncate(GetTimeSpanFromLastSavedToNow()
                    .TotalSeconds / monster.GetActualExplorationDownTime());

            if (numFullCyclesPassed < 0) {
                monster.TimerStartedDateTime = System.DateTime.UtcNow;
            } else {
                double elapsedTime = monster.GetActualExplorationDownTime() * 1000 * numFullCyclesPassed;
                TimeSpan remainingTime = GetTimeSpanFromLastSavedToNow() - TimeSpan.FromMilliseconds(elapsedTime);

                monster.TimerStartedDateTime = System.DateTime.UtcNow - remainingTime;
            }
        } else {
            monster.TimerStartedDateTime = System.DateTime.UtcNow;
        }


        StartMonsterCooldownTimer(monster);

        if (TheStatistics.ShouldUserViewAlienTappingTutorial) {
            TutorialPopover.HighlightProgressBar = true;
        }

        if (TheStatistics.ShouldUserViewKeepCollectingTutorial) {
            TheStatistics.ShouldUserViewAlienHiringTutorial = true;
        }

        if (TheStatistics.ShouldUserViewKeepCollectingTutorial) {
            TheStatistics.ShouldUserViewKeepCollectingTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance
                .ShowTutorial(SingletonBehaviour<MenuAnimationManager>.Instance.KeepCollectingTutorial, false);
        }
    }

    /// <summary>
    /// IsTimerActive must be true before the coroutine starts, because its loop ends as soon as the
    /// flag is false.
    /// </summary>
    public void StartMonsterCooldownTimer(Alien monster) {
        monster.IsTimerActive = true;

        if (OnMonsterTimerChanged != null) {
            OnMonsterTimerChanged(monster);
        }

        StartCoroutine(GetAlienTimerWithShortCode(monster.ShortCode));
    }

    /// <summary>
    /// The body runs on the first step, when StartCoroutine is called, not when InitAlienTimers
    /// creates the enumerator. Each tick waits the smaller of 0.1 s and the time left, so 0.25 s
    /// left takes waits of 0.1, 0.1 and 0.05.
    /// </summary>
    IEnumerator DecrementMonsterCooldownTimer(string monsterShortCode) {
        Alien monster = CurrentPlanet.GetMonsterWithShortCode(monsterShortCode);

        while (monster.IsTimerActive) {
            double remainingSeconds = monster.GetTimerTimeSpanRemaining().TotalSeconds;
            if (remainingSeconds > 0) {
                yield return new WaitForSeconds((float)Math.Min(MonsterCoolDownTimerDecrement,
                    remainingSeconds));
            }

            print("Time remaining: " + monster.GetTimerTimeSpanRemaining());
            if (monster.GetTimerTimeSpanRemaining() <= TimeSpan.Zero) {
                monster.IsTimerActive = false;
            }

            if (OnMonsterTimerChanged != null) {
                OnMonsterTimerChanged(monster);
            }
        }

        // The entry is removed before the payout because the payout can restart the timer, and the
        // new start must build a fresh enumerator instead of reusing this finished one.
        alienTimers.Remove(monsterShortCode);

        AwardSuppliesForMonsterExploration(monster);
    }

    /// <summary>
    /// Pays one cycle's value less the map area share, restarts the cycle when a manager is owned,
    /// and on the first payout moves the tutorial chain from alien tapping to keep collecting.
    /// </summary>
    private void AwardSuppliesForMonsterExploration(Alien monster) {
        double earnings = monster.GetActualExplorationValue();
        SubstractAlienIncomeForArea(ref earnings, monster.ShortCode);

        // Give increased supplies
        CurrentPlanet.SuppliesEarned += earnings;
        ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(SuppliesCurrencyCode).Quantity += earnings;

        // Restart timer if manager is bought
        Manager m = CurrentPlanet.GetManagerForMonster(monster);
        if (m != null && m.IsPurchased) {
            RestartMonsterCooldownTimer(monster);
        }

        if (TheStatistics.ShouldUserViewAlienTappingTutorial) {
            TheStatistics.ShouldUserViewAlienTappingTutorial = false;
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial
                (SingletonBehaviour<MenuAnimationManager>.Instance.AlienTappingTutorial, false);

            TheStatistics.ShouldUserViewKeepCollectingTutorial = true;
            SingletonBehaviour<MenuAnimationManager>.Instance.ShowTutorial
                (SingletonBehaviour<MenuAnimationManager>.Instance.KeepCollectingTutorial, true);
        }
    }

    /// <summary>
    /// Only the first area whose AlienShortCode matches takes a share: 200 earned with 0.25
    /// sacrificed sends 50 to the area and leaves 150. The 50 is also added to the planet's
    /// SuppliesEarned, so together with the caller's addition the planet records the full 200.
    /// </summary>
    private void SubstractAlienIncomeForArea(ref double earnings, string alienShortCode) {
        MapArea area = CurrentPlanet.MapAreas.Find(x => x.AlienShortCode == alienShortCode);

        if (area == null) {
            return;
        }

        if (area.IncomePrecentageSacrificed > 0) {
            double sacrificedAmount = earnings * area.IncomePrecentageSacrificed;

            area.SuppliesGathered += sacrificedAmount;

            earnings = earnings - sacrificedAmount;

            CurrentPlanet.SuppliesEarned += sacrificedAmount;
        }
    }

    /// <summary>
    /// 1, plus 1 for each enabled interstitial or social sharing effect, plus every AdBonusBoost
    /// Amount: both effects on and a 0.5 boost give 3.5.
    /// </summary>
    public double GetIncentivizedBonus() {
        List<Upgrade> adBonusBoosts = PurchasedPermanentUpgrades.Where(x => x.TheEffect.TheEffectType == Effect.EffectType.AdBonusBoost).ToList();
        double amount = 0;
        foreach (Upgrade adBonusBoost in adBonusBoosts) {
            amount += adBonusBoost.TheEffect.Amount;
        }

        double bonus = Convert.ToInt32(TheStatistics.IsInterstitialEffectEnabled) + Convert.ToInt32(TheStatistics.IsSocialSharingEffectEnabled) + 1 + amount;

        return bonus;
    }

	/// <summary>
	/// LoadingDone is cleared before the coroutine starts so a stale true does not end the message
	/// on its first frame.
	/// </summary>
	public void ShowLoadingScreen(LoadingScreen.LoadingMessageType type)
	{
        LoadingDone = false;
		LoadingScreen.MessageType = type;
		StartCoroutine(LoadingMessage());
	}
	
	/// <summary>
	/// Has to be started with StartCoroutine, and StopAllCoroutines on this behaviour cancels it
	/// before func runs.
	/// </summary>
	public IEnumerator DelayFunction(DelayedFunction func, float time)
	{
		yield return new WaitForSeconds(time);
		func();
	}

    /// <summary>
    /// Checks LoadingDone once per frame and hides the message as soon as it turns true.
    /// </summary>
    private IEnumerator LoadingMessage()
    {
        SingletonBehaviour<MenuAnimationManager>.Instance.ShowLoadingMessage(true);
        while (!LoadingDone)
        {
            yield return null;
        }
        SingletonBehaviour<MenuAnimationManager>.Instance.ShowLoadingMessage(false);

        LoadingDone = false;
    }
}
#endregion
}
