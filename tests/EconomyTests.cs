/*
 * Drives the economy through the built scene the way a player would. Each test first calls
 * StartNewGame, then sets balances directly on the currencies and game state, taps UI paths to
 * buy, hire, warp and restart, and asserts both on the model (quantities, multipliers, costs,
 * statistics) and on what the scene shows. Paths name scene objects by their place in the
 * hierarchy, and a bracketed index picks one clone among several with the same name. The Qymp
 * shortcut always reads the first alien of the current planet at call time, so it follows the
 * planet after a warp or restart.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using BackendClient;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The economy's jobs, through the scene as the player builds it.
/// </summary>
public class EconomyTests
{
    /// <summary>
    /// Path prefix of the first alien's row, which these tests pair with Aliens[0] (Qymp).
    /// </summary>
    private const string FirstCell = "Canvas/Aliens/Table/AlienCell 1/";

    /// <summary>
    /// Read fresh on each use, so after a warp, restart or reload it refers to the alien object
    /// that is current at that moment.
    /// </summary>
    private static Alien Qymp
    {
        get { return TestScene.Game.CurrentPlanet.Aliens[0]; }
    }

    [Fact]
    public void MilestoneAndAllAliensUnlocksApplyTheirBonusesAndShowTheNotification()
    {
        TestScene.StartNewGame();
        // A balance large enough that no buy in this test fails for lack of supplies.
        TestScene.Supplies.Quantity = 1e6;
        // Qymp starts at one (see the warp test), and the checks below expect 11 after one buy and
        // 31 after three, so after this tap each buy adds ten.
        TestScene.Tap("Canvas/Header/QuantityButton");

        // 11 Qymp reach the x2 profit milestone at 10.
        TestScene.Tap(FirstCell + "BuyButton");
        // Only the first unlock, the milestone at 10, is reached at 11; the next one is not.
        Assert.True(Qymp.Unlocks[0].IsUnlocked);
        Assert.False(Qymp.Unlocks[1].IsUnlocked);
        // Value scales with the count and the milestone multiplier: 11 Qymp times the base value
        // times 2.
        Assert.Equal(11 * Qymp.ExplorationValue * 2, Qymp.GetActualExplorationValue());
        Assert.True(TestScene.IsActive("Canvas/UnlockNotification/Panel"));
        // The toast describes the unlock that was just reached, using its effect's text.
        Assert.Equal(Qymp.Unlocks[0].TheEffect.ToString(),
            TestScene.TextAt("Canvas/UnlockNotification/Panel/Description"));

        // With every other alien at 25, the 31st Qymp brings the all-aliens tier at 25 too: its
        // speed x2 halves everyone's downtime, Qymp's own x2 at 25 halves it again.
        Alien ikepsky = TestScene.Game.CurrentPlanet.Aliens[1];
        // Every alien except Qymp is set to 25, so the all-aliens tier now waits only on Qymp.
        foreach (Alien other in TestScene.Game.CurrentPlanet.Aliens.Skip(1))
        {
            other.QuantityPurchased = 25;
        }
        // Two more buys take Qymp from 11 through 21 to 31, past 25.
        TestScene.Tap(FirstCell + "BuyButton");
        TestScene.Tap(FirstCell + "BuyButton");
        Assert.True(TestScene.Game.AllAliensUnlocks.Single(x => x.QuantityNeeded == 25).IsUnlocked);
        // Ikepsky has only the all-aliens speed x2, so its downtime is half.
        Assert.Equal(ikepsky.ExplorationDowntime / 2, ikepsky.GetActualExplorationDownTime());
        // Qymp stacks the all-aliens x2 with its own x2 at 25: half of half is a quarter.
        Assert.Equal(Qymp.ExplorationDowntime / 4, Qymp.GetActualExplorationDownTime());

        // The toast closes by itself.
        TestScene.Run(MenuAnimationManager.Instance.UnlockNotificationDuration + 0.5f);
        // Half a second past the configured duration leaves margin for the hide to happen.
        Assert.False(TestScene.IsActive("Canvas/UnlockNotification/Panel"));
    }

    [Fact]
    public void AHiredOverlordKeepsItsAlienExploring()
    {
        TestScene.StartNewGame();
        Manager overlord = TestScene.Game.CurrentPlanet.Managers[0];
        // Exactly the overlord's cost, so hiring it is affordable with nothing left over.
        TestScene.Supplies.Quantity = overlord.CurrencyCost;
        TestScene.OpenMenu("OverlordsTab");

        // The test expects row [1] to sell Managers[0], so these row indices count from one.
        Assert.True(TestScene.Tap("Canvas/Overlords/List/OverlordRow(Clone)[1]/BuyButton"));
        Assert.True(overlord.IsPurchased);
        // Hiring the overlord starts Qymp's timer with no explore tap.
        Assert.True(Qymp.IsTimerActive);

        double value = Qymp.GetActualExplorationValue();
        double before = TestScene.Supplies.Quantity;
        // Each payout adds one full exploration value; the timer must still be running afterwards
        // for the second payout and the final check to hold.
        TestScene.PayOutTimer(Qymp);
        TestScene.PayOutTimer(Qymp);
        Assert.Equal(before + 2 * value, TestScene.Supplies.Quantity);
        Assert.True(Qymp.IsTimerActive);
    }

    [Fact]
    public void BuyAllSupplyUpgradesBuysWhatIsAffordableInCostOrderBehindTheLoadingScreen()
    {
        TestScene.StartNewGame();
        // All aliens are marked purchased before the shop opens; the quantity checks on Qymp and
        // Ikepsky below run from this state.
        TestScene.Game.CurrentPlanet.Aliens.ForEach(x => x.IsPurchased = true);
        TestScene.Supplies.Quantity = 5e6;
        // The cost is captured before the discount upgrade is bought so the 0.9 factor can be
        // checked against it.
        double qympCost = Qymp.CurrencyCost;
        TestScene.OpenMenu("ShopTab");

        TestScene.Tap("Canvas/Shop/Supplies/BuyAllButton");
        // The loading screen is up straight after the tap and gone after half a second of scene
        // time.
        Assert.True(TestScene.IsActive("Canvas/Loading"));
        TestScene.Run(0.5f);
        Assert.False(TestScene.IsActive("Canvas/Loading"));

        // 1000 ... 2,500,000 (the discount) are bought; the next, 10 million, is out of reach.
        Assert.Equal(9, TestScene.Game.PurchasedSupplyUpgrades.Count);
        // 4,334,000 is spent in total, which leaves 666,000, short of the next 10 million upgrade.
        Assert.Equal(5e6 - 4334000, TestScene.Supplies.Quantity);
        // Nine decimal places tolerate floating-point error in the 10% discount.
        Assert.Equal(qympCost * 0.9, Qymp.CurrencyCost, 9);
        Assert.Equal(11, Qymp.Quantity);
        // Qymp at 11 puts it past the milestone at 10 that the value check below relies on.
        Assert.Equal(10, TestScene.Game.CurrentPlanet.Aliens[1].Quantity);
        // Qymp x3 and all aliens x3 on top of the x2 milestone at 10.
        Assert.Equal(11 * Qymp.ExplorationValue * 2 * 9, Qymp.GetActualExplorationValue(), 9);
    }

    [Fact]
    public void WarpAwardsRelicsBySquareRootResetsProgressAndKeepsTheMapAreas()
    {
        TestScene.StartNewGame();
        // 1000 supplies pays for a single buy; the short run advances the scene once with that
        // balance before the tap.
        TestScene.Supplies.Quantity = 1000;
        TestScene.Run(0.1f);
        TestScene.Tap(FirstCell + "BuyButton");
        // From the starting one, a single buy gives two.
        Assert.Equal(2, Qymp.Quantity);
        TestScene.Supplies.TotalQuantity = 1e17;
        // Progress in a map area is set here so the test can confirm that the warp keeps it.
        TestScene.Game.CurrentPlanet.MapAreas[1].SuppliesGathered = 123;
        // Relics are the truncated PrestigeModifier times the square root of lifetime supplies
        // over 1e15: 1e17 / 1e15 = 100 and its root is 10, so the expectation is trunc(10 ×
        // PrestigeModifier).
        double expectedRelics = Math.Truncate(TestScene.Game.CurrentPlanet.PrestigeModifier * Math.Sqrt(1e17 / 1e15));
        Assert.Equal(expectedRelics, TestScene.Game.GetPotentialRelics());
        TestScene.OpenMenu("ShopTab");

        TestScene.Tap("Canvas/Shop/Relics/WarpButton");
        // Half a second of scene time lets the warp finish behind its loading screen.
        TestScene.Run(0.5f);

        Currency relics = TestScene.Currency(GameManager.RelicsCurrencyCode);
        Assert.Equal(expectedRelics, relics.Quantity);
        Assert.Equal(0, TestScene.Supplies.Quantity);
        // The warp resets Qymp to its starting one and unpurchases the other aliens, but keeps
        // map-area progress.
        Assert.Equal(1, Qymp.Quantity);
        Assert.False(TestScene.Game.CurrentPlanet.Aliens[1].IsPurchased);
        Assert.Equal(123, TestScene.Game.CurrentPlanet.MapAreas[1].SuppliesGathered);
        Assert.Equal(1, TestScene.Game.TheStatistics.NumProgressResets);
        Assert.False(TestScene.IsActive("Canvas/Loading"));
        // The particle trigger fires exactly once per warp.
        Assert.Equal(1, MenuAnimationManager.Instance.WarpParticlesAnimator.TriggerCount(MenuAnimationManager.WarpParticlesTrigger));
        // Each relic adds 2% to income; no more relics are owed for the same lifetime supplies.
        Assert.Equal(1 + expectedRelics * 0.02, TestScene.Game.GetRelicBonus(), 9);
        // Right after the warp, the lifetime supplies that were just counted owe no further
        // relics.
        Assert.Equal(0, TestScene.Game.GetPotentialRelics());
        // FirstWarp reports 100 and Warp10 reports 0 after a single warp; the warps leaderboard
        // gets a score of 1.
        Assert.Equal(100, Social.ReportedProgress[SocialManager.instance.GetAchievementIdByType(AchievementType.FirstWarp)]);
        Assert.Equal(0, Social.ReportedProgress[SocialManager.instance.GetAchievementIdByType(AchievementType.Warp10)]);
        Assert.Equal(1, Social.ReportedScores["leaderboard_warps"]);
    }

    [Fact]
    public void BuyAllRelicUpgradesSpendsOnlyTheSafeTenthOfTheRelics()
    {
        TestScene.StartNewGame();
        // 2000 relics owed: the safe budget is 200.
        TestScene.Supplies.TotalQuantity = Math.Pow(2000.0 / TestScene.Game.CurrentPlanet.PrestigeModifier, 2) * 1e15 + 1e12;
        TestScene.OpenMenu("ShopTab");
        TestScene.Tap("Canvas/Shop/Relics/WarpButton");
        TestScene.Run(0.5f);
        Currency relics = TestScene.Currency(GameManager.RelicsCurrencyCode);
        // The budget is a tenth of this, 200.
        Assert.Equal(2000, relics.Quantity);

        TestScene.Tap("Canvas/Shop/Relics/BuyAllButton");
        TestScene.Run(0.5f);

        // 10 + 25 + 50 + 100 fit in 200; 250 does not.
        Assert.Equal(4, TestScene.Game.PurchasedRelicUpgrades.Count);
        // 10 + 25 + 50 + 100 = 185 is spent, which leaves 1815.
        Assert.Equal(2000 - 185, relics.Quantity);
        // After the batch the test expects the statistic to read -1.
        Assert.Equal(-1, TestScene.Game.TheStatistics.SafeAmountOfRelicsToSpend);
        Assert.False(TestScene.IsActive("Canvas/Loading"));
    }

    [Fact]
    public void UnobtainiumItemsAreBoughtThroughTheWarningMessage()
    {
        TestScene.StartNewGame();
        Currency unobtainium = TestScene.Currency(GameManager.UnobtaniumCurrencyCode);
        unobtainium.Quantity = 1000;
        // Supplies for hiring the first overlord below, so that the time warp has overlord income
        // to grant.
        TestScene.Supplies.Quantity = 300;
        TestScene.OpenMenu("OverlordsTab");
        TestScene.Tap("Canvas/Overlords/List/OverlordRow(Clone)[1]/BuyButton");
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        TestScene.Tap("Canvas/Menu/ShopTab");
        const string rows = "Canvas/Shop/Unobtainium/List/UnobtainiumRow(Clone)";

        // Time warp: a day of overlord income at once.
        double perDay = TestScene.Game.GetSuppliesEarnedOverTime(TimeSpan.FromDays(1));
        // Row [1] is the time warp. Tapping buy only opens the warning, which names the price of
        // 20.
        TestScene.Tap(rows + "[1]/BuyButton");
        Assert.Equal("Are you sure you want to spend 20 Unobtanium?", TestScene.TextAt("Canvas/UnobtaniumWarning/Message"));
        TestScene.Tap("Canvas/UnobtaniumWarning/OkButton");
        Assert.False(TestScene.IsActive("Canvas/UnobtaniumWarning"));
        // The purchase happens on OK: 1000 - 20 = 980.
        Assert.Equal(980, unobtainium.Quantity);
        // The ±2 allows for supplies that change between computing perDay and the warp's payout.
        Assert.InRange(TestScene.Supplies.Quantity, perDay - 2, perDay + 2);
        Assert.Equal(1, Camera.main.GetComponent<Animator>().TriggerCount("TriggerWarpEffect"));

        // Longer ad bonus, claim relics, then the all-aliens speed, which leaves the shop.
        TestScene.Tap(rows + "[2]/BuyButton");
        TestScene.Tap("Canvas/UnobtaniumWarning/OkButton");
        TestScene.Tap("Canvas/Tabs/WatchAdButton");
        // The reset time lands one hour beyond the usual interval, within a one-minute window for
        // the time the taps take.
        Assert.InRange(TestScene.Game.TheStatistics.InterstitialAdResetTime - DateTime.UtcNow,
            TimeSpan.FromHours(IncentivizationManager.IncentivizedInterstitialAdIntervalHours + 1).Add(TimeSpan.FromMinutes(-1)),
            TimeSpan.FromHours(IncentivizationManager.IncentivizedInterstitialAdIntervalHours + 1));
        // A lifetime total of 1e15 gives a square root of 1, so claiming pays exactly
        // PrestigeModifier relics.
        TestScene.Supplies.TotalQuantity = 1e15;
        TestScene.Tap(rows + "[5]/BuyButton");
        TestScene.Tap("Canvas/UnobtaniumWarning/OkButton");
        Assert.Equal(TestScene.Game.CurrentPlanet.PrestigeModifier, TestScene.Currency(GameManager.RelicsCurrencyCode).Quantity);
        // Captured before buying, because the purchase removes this item from the list.
        Upgrade allSpeed = TestScene.Game.UnobtainiumShopUpgrades.Last();
        TestScene.Tap(rows + "[7]/BuyButton");
        TestScene.Tap("Canvas/UnobtaniumWarning/OkButton");
        Assert.DoesNotContain(allSpeed, TestScene.Game.UnobtainiumShopUpgrades);
        // The all-aliens speed divides the downtime by the effect's amount.
        Assert.Equal(Qymp.ExplorationDowntime / allSpeed.TheEffect.Amount, Qymp.GetActualExplorationDownTime());

        // The per-alien speed item opens the list of aliens; a row asks first, then buys.
        TestScene.Tap(rows + "[3]/BuyButton");
        // Picking an alien closes the list first; nothing is spent until the warning's OK.
        TestScene.Tap("Canvas/AlienSpeedUpgradeMenu/List/SpeedRow(Clone)[1]/BuyButton");
        Assert.False(TestScene.IsActive("Canvas/AlienSpeedUpgradeMenu"));
        // The balance is read after the list closes, so the check below measures only this item's
        // price of 40.
        double left = unobtainium.Quantity;
        TestScene.Tap("Canvas/UnobtaniumWarning/OkButton");
        Assert.True(TestScene.Game.AlienHasPermanentSpeedBonus(Qymp));
        Assert.Equal(left - 40, unobtainium.Quantity);
    }

    [Fact]
    public void VictoryAtTheCapFreezesIncomeAndTheCleanRestartStartsOver()
    {
        TestScene.StartNewGame();
        // Starts Qymp's timer so that the payout after victory has something to pay.
        TestScene.Tap(FirstCell + "ExploreButton");
        // A lifetime total and relics are set so the clean restart has something visible to reset.
        TestScene.Supplies.TotalQuantity = 1e17;
        TestScene.Currency(GameManager.RelicsCurrencyCode).Quantity = 10;

        // Reaching the cap declares victory as soon as the quantity is set; no scene step runs in
        // between.
        TestScene.Supplies.Quantity = GameManager.MaxSuppliesAmount;
        Assert.Equal(GameManager.VictoryType.MaxSupplies, TestScene.Game.Victory);
        Assert.True(TestScene.IsActive("Canvas/Victory"));
        Assert.False(TestScene.IsActive("Canvas/Aliens"));
        TestScene.PayOutTimer(Qymp);
        // A payout after victory leaves supplies at the cap.
        Assert.Equal(GameManager.MaxSuppliesAmount, TestScene.Supplies.Quantity);

        TestScene.Tap("Canvas/Victory/RestartButton");
        // The restart needs both the button and the confirmation.
        TestScene.Tap("Canvas/VictoryRestart/ConfirmButton");
        Assert.Equal(GameManager.VictoryType.NoVictory, TestScene.Game.Victory);
        Assert.False(TestScene.IsActive("Canvas/Victory"));
        Assert.True(TestScene.IsActive("Canvas/Aliens"));
        Assert.Equal(0, TestScene.Supplies.Quantity);
        Assert.Equal(0, TestScene.Supplies.TotalQuantity);
        Assert.Equal(0, TestScene.Currency(GameManager.RelicsCurrencyCode).Quantity);
        Assert.Equal(1, TestScene.Game.TheStatistics.NumberOfWins);
        // The explore button works again once the restart is done.
        Assert.True(TestScene.Tap(FirstCell + "ExploreButton"));
    }

    [Fact]
    public void ProgressSurvivesARestartAndChangedDefaultsReachTheSave()
    {
        TestScene.StartNewGame();
        TestScene.Supplies.Quantity = 100;
        TestScene.Run(0.1f);
        // Spends part of the 100 on one Qymp; the rest is what the save must keep.
        TestScene.Tap(FirstCell + "BuyButton");
        double supplies = TestScene.Supplies.Quantity;

        // An older save that still holds another cost for Qymp.
        TestScene.Restart(() =>
        {
            // The callback edits the saved planets JSON between the save and the reload.
            JArray planets = JArray.Parse(PlayerPrefs.GetString(GameManager.PlanetsKey));
            // Qymp's saved cost is overwritten with a value that the game's own default does not
            // have.
            planets[0]["Aliens"][0]["CurrencyCost"] = 999;
            PlayerPrefs.SetString(GameManager.PlanetsKey, planets.ToString());
        });

        Assert.Equal(2, Qymp.Quantity);
        Assert.Equal(2, Qymp.QuantityPurchased);
        Assert.Equal(supplies, TestScene.Supplies.Quantity);
        // The reload keeps counts and balances from the save, but Qymp's cost comes back as the
        // game's default of 5, not the 999 that was saved.
        Assert.Equal(5, Qymp.CurrencyCost);
        // The row label shows the count restored from the save.
        Assert.Equal("x2", TestScene.TextAt(FirstCell + "Quantity"));
    }

    [Fact]
    public void ARowsBuyButtonFollowsTheBalanceOfItsOwnCurrency()
    {
        TestScene.StartNewGame();
        TestScene.OpenMenu("ShopTab");
        Button timeWarp = GameScene.Find("Canvas/Shop/Unobtainium/List/UnobtainiumRow(Clone)[1]/BuyButton").GetComponent<Button>();
        // A new game has too little Unobtanium for the time warp's price of 20.
        Assert.False(timeWarp.interactable);

        TestScene.Currency(GameManager.UnobtaniumCurrencyCode).Quantity = 20;
        // The button follows the balance as soon as it changes, with no tap or scene step in
        // between; 20 enables it and 19 disables it again.
        Assert.True(timeWarp.interactable);
        TestScene.Currency(GameManager.UnobtaniumCurrencyCode).Quantity = 19;
        Assert.False(timeWarp.interactable);
    }
}
