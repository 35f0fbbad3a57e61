/*
 * Drives supply drops, the map and its areas, and the incentive timers through the built scene.
 * Each test first calls StartNewGame, sets statistics and timer fields directly, and advances
 * scene time with Run or by tapping. It then asserts on the planet's drops and areas, on
 * currencies and statistics, on which prompts and tutorials are active, and on notifications
 * scheduled on pause and quit. OpenDrop taps the first drop and closes its prompt, handing the
 * prompt text back so a test can tell which reward it got. Engine's pause and quit calls stand in
 * for the app's lifecycle events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using BackendClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Supply drops, the map, its areas and the incentive timers, through the scene as the player
/// builds it.
/// </summary>
public class MapTests
{
    private const string MapPath = "Canvas/MapScreen/Viewport/Map/";
    /// <summary>
    /// A plain clone name with no index, so a tap on it reaches the first drop that shares this
    /// name.
    /// </summary>
    private const string FirstDrop = MapPath + "Drops/SupplyDrop(Clone)";

    /// <summary>
    /// Read on each use, so it refers to the planet that is current when the call is made.
    /// </summary>
    private static Planet Planet
    {
        get { return TestScene.Game.CurrentPlanet; }
    }

    private static Statistics Statistics
    {
        get { return TestScene.Game.TheStatistics; }
    }

    /// <summary>Taps the first drop on the map; returns the prompt's text, then closes the prompt.</summary>
    private static string OpenDrop()
    {
        // Fails the test when there is no drop to tap; the text is read before OK closes the
        // prompt, and the drop is gone after OK (see the count checks in the tests).
        Assert.True(TestScene.Tap(FirstDrop));
        string text = TestScene.TextAt("Canvas/SupplyDropPrompt/Description");
        TestScene.Tap("Canvas/SupplyDropPrompt/OkButton");
        return text;
    }

    [Fact]
    public void SupplyDropsSpawnOnTheTimerAndEachOpenedDropGrantsItsReward()
    {
        TestScene.StartNewGame();
        // A timer tick alone spawns no drops in a new game.
        TestScene.Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
        Assert.Empty(Planet.SupplyDrops);

        // Only the first area is open: 3 or 4 drops, all in it.
        TestScene.SpawnDropsOnTheTimer();
        // The upper bound is MaxSupplyDropsPerSpawn - 1, so the maximum counts as exclusive.
        Assert.InRange(Planet.SupplyDrops.Count, Planet.MinSupplyDropsPerSpawn, Planet.MaxSupplyDropsPerSpawn - 1);
        // Every drop spawns in the first area, the only open one.
        Assert.All(Planet.SupplyDrops, x => Assert.Equal(Planet.MapAreas[0], x.SpawnArea));
        TestScene.Tap("Canvas/Tabs/MapTab");
        // The count is taken after the map opens, so the drop-removal check compares against the
        // drops on screen.
        int shown = Planet.SupplyDrops.Count;

        // The first drop ever opened grants the fixed first-time Unobtanium amount.
        Assert.Equal("You found 5 x Unobtanium!", OpenDrop());
        Assert.Equal(Planet.FirstTimeSupplyDropUnobtaniumCurrency, TestScene.Currency(GameManager.UnobtaniumCurrencyCode).Quantity);
        Assert.Equal(shown - 1, Planet.SupplyDrops.Count);

        // The cheaper upgrades bought, the one a drop hands out is for all aliens.
        foreach (Upgrade upgrade in TestScene.Game.AvailableSupplyShopUpgrades.OrderBy(x => x.CurrencyCost)
            .TakeWhile(x => x.TheEffect.TargetShortCode != GameManager.AllAliensShortCode).ToList())
        {
            // Bought directly through the player, with no UI; this leaves the all-aliens upgrade
            // as the cheapest available.
            TestScene.Player.PurchaseVirtualGood(upgrade, 1);
        }

        // Then by weight, until each kind has come up; the ore prompt follows the first ore only.
        HashSet<string> kinds = new HashSet<string>();
        // Rewards come up by weight, so the loop opens drops until all four kinds have appeared.
        while (kinds.Count < 4)
        {
            if (Planet.SupplyDrops.Count == 0)
            {
                // Drops run out as they are opened, so an empty map is refilled before the next
                // one.
                TestScene.SpawnDropsOnTheTimer();
            }
            double supplies = TestScene.Supplies.Quantity;
            double ore = TestScene.Currency(GameManager.UnprocessedOreCurrencyCode).Quantity;
            int qymps = Planet.Aliens[0].Quantity;
            int upgrades = TestScene.Game.AvailableSupplyShopUpgrades.Count;
            // Snapshots taken before opening, so each reward can be checked as a difference.
            bool firstOre = Statistics.ShouldShowOreTutorial;

            string text = OpenDrop();
            if (text.StartsWith("You recruited"))
            {
                // The recruit count in the text matches the change in Qymp's quantity.
                Assert.Equal("You recruited " + (Planet.Aliens[0].Quantity - qymps) + " x Qymp!", text);
                kinds.Add("aliens");
            }
            else if (text.StartsWith("You discovered"))
            {
                Assert.StartsWith("You discovered an upgrade for all aliens!", text);
                // The upgrade that was handed out leaves the shop's available list.
                Assert.Equal(upgrades - 1, TestScene.Game.AvailableSupplyShopUpgrades.Count);
                kinds.Add("upgrade");
            }
            else if (text.EndsWith("Unprocessed Ore!"))
            {
                Assert.True(TestScene.Currency(GameManager.UnprocessedOreCurrencyCode).Quantity > ore);
                // The ore prompt appears only while the ore tutorial flag was set before this
                // drop.
                Assert.Equal(firstOre, TestScene.IsActive("Canvas/OrePrompt"));
                // Closes the prompt if it is shown, so the next loop pass starts with nothing
                // open.
                TestScene.Tap("Canvas/OrePrompt/CloseButton");
                kinds.Add("ore");
            }
            else
            {
                // The text shows the gain as a double converted by string concatenation, so the
                // formats must match.
                Assert.Equal("You found " + (TestScene.Supplies.Quantity - supplies) + " x Supplies!", text);
                kinds.Add("supplies");
            }
        }
        Assert.False(Statistics.ShouldShowOreTutorial);
    }

    [Fact]
    public void ProcessingOreTurnsItIntoUnobtaniumAndWithoutOreChangesNothing()
    {
        TestScene.StartNewGame();
        Currency ore = TestScene.Currency(GameManager.UnprocessedOreCurrencyCode);
        Currency unobtanium = TestScene.Currency(GameManager.UnobtaniumCurrencyCode);
        // Three ore should turn into three Unobtanium, one for one.
        ore.Quantity = 3;
        TestScene.Tap("Canvas/Tabs/MenuTab");
        TestScene.Tap("Canvas/Menu/ShopTab");

        TestScene.Tap("Canvas/Shop/Unobtainium/ProcessOreButton");
        Assert.Equal(0, ore.Quantity);
        Assert.Equal(3, unobtanium.Quantity);

        // A second tap with no ore leaves both balances unchanged.
        TestScene.Tap("Canvas/Shop/Unobtainium/ProcessOreButton");
        Assert.Equal(0, ore.Quantity);
        Assert.Equal(3, unobtanium.Quantity);
    }

    [Fact]
    public void TheMapBindsItsAreasKeepsDropsInsideThemAndCentresOnATappedContinent()
    {
        TestScene.StartNewGame();
        // Drops are spawned before the map opens, so the area check below has some to test.
        TestScene.SpawnDropsOnTheTimer();

        // The map tutorial waits for the start-up tutorials to be closed.
        TestScene.CloseStartUpTutorials();
        TestScene.Tap("Canvas/Tabs/MapTab");
        // The label is checked exactly as the scene shows it.
        Assert.Equal("Planet B-002", TestScene.TextAt(MapPath + "Continents/Ikepsky/Name"));
        PolygonCollider2D qympArea = GameScene.Find(MapPath + "Continents/Qymp").GetComponent<PolygonCollider2D>();
        Transform map = GameScene.Find(MapPath).transform;
        // Each drop's map coordinates are turned into world space through the map's transform and
        // must fall inside the Qymp continent's collider.
        Assert.All(Planet.SupplyDrops, x => Assert.True(qympArea.OverlapPoint(map.TransformPoint(new Vector3(x.MapCoordinateX, x.MapCoordinateY, 0)))));

        Assert.True(TestScene.IsActive("Canvas/Tutorials/Map/Box"));
        TestScene.Tap("Canvas/Tutorials/Map/Box/CloseButton");
        Assert.False(TestScene.IsActive("Canvas/Tutorials/Map/Box"));
        // Closing the map tutorial clears its flag and records the visit to the map tab.
        Assert.False(Statistics.ShouldUserViewMapTutorial);
        Assert.True(Statistics.HasVisitedMapTab);

        // The area tutorials follow, each on the close of the one before.
        Assert.True(TestScene.IsActive("Canvas/Tutorials/MapAreas/Box"));
        // The income-slider tutorial opens when this one closes.
        TestScene.Tap("Canvas/Tutorials/MapAreas/Box/CloseButton");
        Assert.True(TestScene.IsActive("Canvas/Tutorials/IncomeSlider/Box"));
        TestScene.Tap("Canvas/Tutorials/IncomeSlider/Box/CloseButton");
        Assert.False(TestScene.IsActive("Canvas/Tutorials/IncomeSlider/Box"));

        // The map moves to bring the continent's centre (-625, 325) to the middle, as far as
        // its edges allow in the 1080 x 1200 viewport.
        TestScene.Tap(MapPath + "Continents/Qymp");
        // Long enough for the move to the continent to finish.
        TestScene.Run(1.2f);
        // Centring (-625, 325) would need an offset of (625, -325); the edges limit it to 460
        // horizontally and -100 vertically.
        Assert.Equal(new Vector2(460, -100), ((RectTransform)map).anchoredPosition);

        // A drop tapped while the map scrolls stays closed; once it stands still, it opens.
        int drops = Planet.SupplyDrops.Count;
        // A non-zero scroll velocity makes the map count as moving.
        Map.Instance.scrollRect.velocity = new Vector2(0, 10);
        TestScene.Run(0.1f);
        TestScene.Tap(FirstDrop);
        // The tap made while moving opens no prompt.
        Assert.False(TestScene.IsActive("Canvas/SupplyDropPrompt"));
        Map.Instance.scrollRect.velocity = Vector2.zero;
        TestScene.Run(0.1f);
        OpenDrop();
        // Once still, the same drop opens and is removed.
        Assert.Equal(drops - 1, Planet.SupplyDrops.Count);
    }

    [Fact]
    public void TheMapAdShowsItsPromptFirstThenSpawnsDropsAndWarnsWhenTheMapIsFull()
    {
        TestScene.StartNewGame();
        TestScene.Tap("Canvas/Tabs/MapTab");
        TestScene.Tap("Canvas/MapScreen/MapAdButton");
        // The ad button only opens its prompt; no drop exists until OK.
        Assert.True(TestScene.IsActive("Canvas/MapWatchAdPrompt"));
        Assert.Empty(Planet.SupplyDrops);

        TestScene.Tap("Canvas/MapWatchAdPrompt/OkButton");
        Assert.False(TestScene.IsActive("Canvas/MapWatchAdPrompt"));
        Assert.NotEmpty(Planet.SupplyDrops);
        // OK counts one watch and spawns drops.
        Assert.Equal(1, Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd);

        // With the last watch left and the open area full, the ad would bring nothing.
        Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd = IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd - 1;
        // Spawns until the planet reports it is maxed out, so the map is full.
        while (!Planet.SuppliesMaxedOut)
        {
            Planet.SpawnSupplyDrops();
        }
        int drops = Planet.SupplyDrops.Count;
        TestScene.Tap("Canvas/MapScreen/MapAdButton");
        Assert.True(TestScene.IsActive("Canvas/MaxedOutSuppliesWarning"));
        // The warning appears and no drops are added.
        Assert.Equal(drops, Planet.SupplyDrops.Count);
    }

    [Fact]
    public void TheWatchAdButtonDoublesIncomeUntilItsResetTimeAndTheMapAdButtonStopsWhenItsWatchesAreUsedUp()
    {
        const string watchAd = "Canvas/Tabs/WatchAdButton";
        const string mapAd = "Canvas/MapScreen/MapAdButton";
        TestScene.StartNewGame();
        TestScene.Tap("Canvas/Aliens/Table/AlienCell 1/ExploreButton");
        TestScene.PayOutTimer(Planet.Aliens[0]);
        // A single payout from an empty balance, used as the base amount.
        double paid = TestScene.Supplies.Quantity;
        Assert.True(TestScene.IsActive(watchAd + "/WatchAdBadge"));

        TestScene.Tap(watchAd);
        TestScene.Tap("Canvas/Aliens/Table/AlienCell 1/ExploreButton");
        TestScene.PayOutTimer(Planet.Aliens[0]);
        // With income doubled, the second payout adds 2 × paid, for 3 × paid in total.
        Assert.Equal(3 * paid, TestScene.Supplies.Quantity);
        // The reset time is the interval ahead, within a one-minute window for the taps.
        Assert.InRange(Statistics.InterstitialAdResetTime - DateTime.UtcNow,
            TimeSpan.FromHours(IncentivizationManager.IncentivizedInterstitialAdIntervalHours).Add(TimeSpan.FromMinutes(-1)),
            TimeSpan.FromHours(IncentivizationManager.IncentivizedInterstitialAdIntervalHours));
        // The button is disabled and its badge hidden while the effect runs.
        Assert.False(GameScene.Find(watchAd).GetComponent<Button>().interactable);
        Assert.False(TestScene.IsActive(watchAd + "/WatchAdBadge"));

        // Moves the reset into the past; the next timer tick ends the effect and shows the badge
        // again.
        Statistics.InterstitialAdResetTime = DateTime.UtcNow.AddSeconds(-1);
        TestScene.Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
        Assert.False(Statistics.IsInterstitialEffectEnabled);
        Assert.True(TestScene.IsActive(watchAd + "/WatchAdBadge"));

        // The last watch of the cool-down switches the map's ad button off.
        TestScene.Tap("Canvas/Tabs/MapTab");
        Assert.True(TestScene.IsActive(mapAd + "/WatchAdMapBadge"));
        // Opens the prompt; the watch count is then set to one short of the limit, so this OK uses
        // the last watch.
        TestScene.Tap(mapAd);
        Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd = IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd - 1;
        TestScene.Tap("Canvas/MapWatchAdPrompt/OkButton");
        TestScene.Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
        // After a tick, the map's ad button is disabled and its badge hidden.
        Assert.False(GameScene.Find(mapAd).GetComponent<Button>().interactable);
        Assert.False(TestScene.IsActive(mapAd + "/WatchAdMapBadge"));
    }

    [Fact]
    public void AnAreaFillsFromItsAliensIncomeShareUnlocksAndItsClaimedUpgradeCounts()
    {
        TestScene.StartNewGame();
        Alien ikepsky = Planet.Aliens[1];
        MapArea area = Planet.MapAreas[1];
        // Buys ten Ikepsky directly, so the alien can explore.
        TestScene.Player.PurchaseVirtualGood(ikepsky, 10);
        TestScene.Tap("Canvas/Tabs/MapTab");
        // Sends half of Ikepsky's income to its area.
        GameScene.Slide(MapPath + "Continents/Ikepsky/IncomeSlider", 0.5f);

        double value = ikepsky.GetActualExplorationValue();
        TestScene.Tap("Canvas/Aliens/Table/AlienCell 2/ExploreButton");
        TestScene.PayOutTimer(ikepsky);
        // The payout splits evenly: a value of 100, for example, puts 50 in the area and 50 in
        // supplies.
        Assert.Equal(value / 2, area.SuppliesGathered);
        Assert.Equal(value / 2, TestScene.Supplies.Quantity);
        Assert.False(area.IsUnlocked);

        // Reaching the unlock amount unlocks the area and sets the sacrificed share back to 0.
        area.SuppliesGathered = area.QuantityToUnlock;
        Assert.True(area.IsUnlocked);
        Assert.Equal(0, area.IncomePrecentageSacrificed);

        double downtime = ikepsky.GetActualExplorationDownTime();
        // Tapping an unlocked continent opens its upgrade menu.
        TestScene.Tap(MapPath + "Continents/Ikepsky");
        Assert.True(TestScene.IsActive("Canvas/AreaUpgradeMenu"));
        TestScene.Tap("Canvas/AreaUpgradeMenu/List/AreaUpgradeRow(Clone)[1]/BuyButton");
        Assert.False(TestScene.IsActive("Canvas/AreaUpgradeMenu"));
        // Row [1] claims the area's first upgrade, which halves Ikepsky's downtime.
        Assert.Equal(area.PotentialUpgrades[0], area.UpgradeClaimed);
        Assert.Equal(downtime / 2, ikepsky.GetActualExplorationDownTime());

        // Claimed once only.
        TestScene.Tap(MapPath + "Continents/Ikepsky");
        // With the upgrade claimed, tapping the continent again opens no menu.
        Assert.False(TestScene.IsActive("Canvas/AreaUpgradeMenu"));
    }

    [Fact]
    public void IncentiveEffectsEndOnTheirTimersAndNotificationsAreScheduledOnPauseAndQuit()
    {
        TestScene.StartNewGame();
        Statistics.IsInterstitialEffectEnabled = true;
        // Each timer is set one minute short of expiring, so the tick below must leave the effects
        // running.
        Statistics.InterstitialAdResetTime = DateTime.UtcNow.AddHours(1);
        Statistics.IsSocialSharingEffectEnabled = true;
        Statistics.LastIncentivizedSocialShareTime = DateTime.UtcNow.AddHours(-IncentivizationManager.IncentivizedSocialSharingEffectPeriodHours).AddMinutes(1);
        Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd = IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd;
        Statistics.LastViewedIncentivizedSupplyDropAdTime = DateTime.UtcNow.AddHours(-IncentivizationManager.IncentivizedSupplyDropAdIntervalHours).AddMinutes(1);
        TestScene.Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
        Assert.True(Statistics.IsInterstitialEffectEnabled);
        Assert.True(Statistics.IsSocialSharingEffectEnabled);
        Assert.Equal(IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd, Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd);

        // Pausing schedules the notifications; their fire times are local times.
        Engine.SendApplicationPause(true);
        NotificationsManager notifications = NotificationsManager.Instance;
        // The next drop is due the current interval after the last drop.
        Assert.Equal(Statistics.LastSupplyDropTime.ToLocalTime().AddHours(Planet.CurrentSupplyDropIntervalHours),
            notifications.ScheduledNotifications.Single(x => x.Kind == NotificationsManager.NotificationKind.SupplyDrop).FireTime);
        Assert.Equal(Statistics.InterstitialAdResetTime.ToLocalTime(),
            notifications.ScheduledNotifications.Single(x => x.Kind == NotificationsManager.NotificationKind.IncentivizedAd).FireTime);
        // Resuming before the expiry checks below.
        Engine.SendApplicationPause(false);

        // Moving two minutes back turns one minute short of expiry into one minute past it.
        Statistics.InterstitialAdResetTime = DateTime.UtcNow.AddSeconds(-1);
        Statistics.LastIncentivizedSocialShareTime = Statistics.LastIncentivizedSocialShareTime.AddMinutes(-2);
        Statistics.LastViewedIncentivizedSupplyDropAdTime = Statistics.LastViewedIncentivizedSupplyDropAdTime.AddMinutes(-2);
        TestScene.Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
        Assert.False(Statistics.IsInterstitialEffectEnabled);
        Assert.False(Statistics.IsSocialSharingEffectEnabled);
        // The supply-drop ad's watch count resets to zero when its interval ends.
        Assert.Equal(0, Statistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd);

        // An area filling from an overlord's alien is due once its share has gathered the rest.
        Alien ikepsky = Planet.Aliens[1];
        TestScene.Player.PurchaseVirtualGood(ikepsky, 10);
        // Hires the overlord for Ikepsky, so the area keeps filling without taps.
        TestScene.Player.PurchaseVirtualGood(Planet.Managers[1], 1);
        Planet.MapAreas[1].IncomePrecentageSacrificed = 0.5f;
        // Quitting schedules the notifications, including the area unlock.
        Engine.SendApplicationQuit();
        // Time to unlock is the amount needed divided by half of the income rate: for example,
        // 1000 needed at 10 per 2 seconds (5 per second, 2.5 to the area) takes 400 seconds.
        double seconds = Planet.MapAreas[1].QuantityToUnlock / (ikepsky.GetActualExplorationValue() / ikepsky.GetActualExplorationDownTime() * 0.5);
        DateTime due = notifications.ScheduledNotifications.Single(x => x.Kind == NotificationsManager.NotificationKind.AreaUnlock).FireTime;
        // Compared with local now, allowing one second either way for elapsed time.
        Assert.InRange((due - DateTime.Now).TotalSeconds, seconds - 1, seconds + 1);
    }
}
