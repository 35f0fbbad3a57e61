/*
 * Drives the game through TestScene as a player would: each test starts from an empty save with
 * StartNewGame, taps scene paths, moves engine time with Run or PayOutTimer and reads the model
 * through TestScene.Game and TestScene.Supplies. Restart quits and relaunches from the same
 * PlayerPrefs file, so only what the save holds survives it. RestartSavedAt edits the saved
 * statistics between quit and launch to stand for time spent away.
 */
using System;
using AssemblyCSharp;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start's jobs, through the scene as the player builds it: a new game, exploring, hiring and
/// resuming with offline earnings.
/// </summary>
public class StartTests
{
    private const string FirstCell = "Canvas/Aliens/Table/AlienCell 1/";

    /// <summary>Restarts the game with the save's LastSavedTime set to that time.</summary>
    private static void RestartSavedAt(DateTime lastSaved)
    {
        // The edit runs inside Restart after the quit, so whatever the quit writes to the save is
        // already there and is changed, not overwritten; Restart then saves and rereads the file.
        TestScene.Restart(() =>
        {
            JObject statistics = JObject.Parse(PlayerPrefs.GetString(GameManager.StatisticsKey));
            statistics["LastSavedTime"] = lastSaved;
            PlayerPrefs.SetString(GameManager.StatisticsKey, statistics.ToString());
        });
    }

    [Fact]
    public void NewGameGivesTheFirstAlienShowsTheBackstoryAndRunsTheTimers()
    {
        TestScene.StartNewGame();
        int supplyDropTicks = 0;
        // The handler lives only until the next launch, which clears every static event field.
        GameManager.OnSupplyDropTimerChanged += span => supplyDropTicks++;

        // 2.1 s of engine time must give the drop timer at least two ticks.
        TestScene.Run(2.1f);

        Alien first = TestScene.Game.CurrentPlanet.Aliens[0];
        Assert.True(first.IsPurchased);
        Assert.Equal(1, first.Quantity);
        Assert.False(TestScene.Game.CurrentPlanet.Aliens[1].IsPurchased);
        Assert.Equal("Qymp", GameScene.Find(FirstCell + "Name").GetComponent<UnityEngine.UI.Text>().text);
        Animator backstory = MenuAnimationManager.Instance.GameBackstoryTutorial.GetComponent<Animator>();
        Assert.True(backstory.GetBool(MenuAnimationManager.showTutorialAnimHash));
        Assert.True(supplyDropTicks >= 2);
    }

    [Fact]
    public void EachClosedStartUpTutorialOpensTheNextAcrossRestartsUntilTheFirstPayout()
    {
        TestScene.StartNewGame();
        Func<string, bool> shown = name => TestScene.IsActive("Canvas/Tutorials/" + name + "/Box");

        // Restarting right after this close checks that the chain's position comes back from the
        // save, not just from memory.
        Assert.True(TestScene.Tap("Canvas/Tutorials/Backstory/Box/CloseButton"));
        Assert.True(shown("Supplies"));
        TestScene.Restart();
        Assert.False(shown("Backstory"));
        Assert.True(shown("Supplies"));

        TestScene.Tap("Canvas/Tutorials/Supplies/Box/CloseButton");
        Assert.True(shown("RelicCurrency"));
        TestScene.Tap("Canvas/Tutorials/RelicCurrency/Box/CloseButton");
        Assert.True(shown("Unobtanium"));
        TestScene.Tap("Canvas/Tutorials/Unobtanium/Box/CloseButton");
        Assert.True(shown("AlienTapping"));
        // The alien-tapping tutorial lifts the explore button over its overlay through the
        // button's Canvas sorting override.
        Assert.True(GameScene.Find(FirstCell + "ExploreButton").GetComponent<Canvas>().overrideSorting);

        // The first payout ends the chain and queues the keep-collecting tutorial.
        TestScene.Tap(FirstCell + "ExploreButton");
        TestScene.PayOutTimer(TestScene.Game.CurrentPlanet.Aliens[0]);
        Statistics statistics = TestScene.Game.TheStatistics;
        Assert.False(shown("AlienTapping") || statistics.ShouldUserViewAlienTappingTutorial);
        Assert.True(statistics.ShouldUserViewKeepCollectingTutorial);
    }

    [Fact]
    public void ExploringPaysTheAliensValueOnceTheTimerRunsOut()
    {
        TestScene.StartNewGame();
        Alien first = TestScene.Game.CurrentPlanet.Aliens[0];
        // Read before the tap: a new game starts with no supplies, so after one payout the balance
        // must equal this value.
        double value = first.GetActualExplorationValue();

        Assert.True(TestScene.Tap(FirstCell + "ExploreButton"));
        Assert.True(first.IsTimerActive);
        // A second tap while the timer runs is refused.
        Assert.False(TestScene.Tap(FirstCell + "ExploreButton"));
        Assert.Equal(0, TestScene.Supplies.Quantity);

        TestScene.PayOutTimer(first);

        Assert.False(first.IsTimerActive);
        Assert.Equal(value, TestScene.Supplies.Quantity);
    }

    [Fact]
    public void HiringChargesTheGeometricPriceForTheChosenQuantity()
    {
        TestScene.StartNewGame();
        Alien first = TestScene.Game.CurrentPlanet.Aliens[0];
        TestScene.Supplies.Quantity = 1000;

        // x1 -> x10: ten more at cost * (c^(n+10) - c^n) / (c - 1).
        TestScene.Tap("Canvas/Header/QuantityButton");
        // This is the sum of cost * c^k for k from 1 to 10, with one already owned; with cost 10
        // and c 2 it is 10 * (2048 - 2) / 1 = 20460, that is 20 + 40 + ... + 10240.
        double price = first.CurrencyCost * (Math.Pow(first.Coefficient, 11) - Math.Pow(first.Coefficient, 1)) / (first.Coefficient - 1);
        Assert.True(TestScene.Tap(FirstCell + "BuyButton"));
        Assert.Equal(11, first.Quantity);
        Assert.Equal(1000 - price, TestScene.Supplies.Quantity, 6);

        // x100 costs more than is left: refused, nothing changes.
        TestScene.Tap("Canvas/Header/QuantityButton");
        // Kept so the refused tap can be shown to leave the balance untouched.
        double left = TestScene.Supplies.Quantity;
        Assert.False(TestScene.Tap(FirstCell + "BuyButton"));
        Assert.Equal(11, first.Quantity);
        Assert.Equal(left, TestScene.Supplies.Quantity);

        // Max buys as many as the balance covers, and the next one is out of reach.
        TestScene.Tap("Canvas/Header/QuantityButton");
        Assert.Equal("Max", GameScene.Find("Canvas/Header/QuantityButton/Label").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(TestScene.Tap(FirstCell + "BuyButton"));
        Assert.True(first.Quantity > 11);
        // After Max, what is left must be below the price of one more hire.
        Assert.InRange(TestScene.Supplies.Quantity, 0, first.GetQuantityToBuyCost(1));
    }

    [Fact]
    public void ResumingAfterAnHourPaysTheOverlordsEarningsAndOpensTheUpdatePrompt()
    {
        TestScene.StartNewGame();
        TestScene.Supplies.Quantity = 1000;
        TestScene.Tap("Canvas/Tabs/MenuTab");
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        Assert.True(TestScene.Tap("Canvas/Overlords/List/OverlordRow(Clone)[1]/BuyButton"));
        Alien first = TestScene.Game.CurrentPlanet.Aliens[0];
        Assert.True(first.GetIsManagerPurchased());
        // A hired overlord keeps the alien exploring, so it earns its value once per down time.
        double perSecond = first.GetActualExplorationValue() / first.GetActualExplorationDownTime();

        RestartSavedAt(DateTime.UtcNow.AddHours(-1));
        // The balance as saved: 1000 less the first overlord's price.
        double saved = 1000 - TestScene.Game.CurrentPlanet.Managers[0].CurrencyCost;

        // An hour away is 3600 s; the range allows 10 s either way for launch time.
        Assert.InRange(TestScene.Supplies.Quantity - saved, 3590 * perSecond, 3610 * perSecond);
        Assert.True(TestScene.IsActive("Canvas/UpdatePrompt"));
        Assert.Equal("1h", GameScene.Find("Canvas/UpdatePrompt/Hours").GetComponent<UnityEngine.UI.Text>().text);

        // A clock set back a day since the save earns nothing and takes nothing.
        double before = TestScene.Supplies.Quantity;
        // A save dated a day ahead: the balance must not drop, and may rise by at most one payout
        // finishing after the launch.
        RestartSavedAt(DateTime.UtcNow.AddDays(1));
        Assert.InRange(TestScene.Supplies.Quantity, before, before + first.GetActualExplorationValue());
    }
}
