using System;
using System.Linq;
using AssemblyCSharp;
using BackendClient;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// The jobs of the screens, lists, tutorials and decorative behaviours, through the scene.
/// </summary>
public class ScreenTests
{
    private const string Overlords = "Canvas/Overlords/List/OverlordRow(Clone)";
    private const string Stats = "Canvas/Statistics/List/StatisticRow(Clone)";

    private static T At<T>(string path)
    {
        return GameScene.Find(path).GetComponent<T>();
    }

    /// <summary>How many of the overlord list's handlers the balance change event holds.</summary>
    private static int ListHandlers()
    {
        Delegate handlers = (Delegate)typeof(Currency).GetField("OnCurrencyQuantityChanged", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        return handlers.GetInvocationList().Count(x => x.Target is ManagerListAdapter);
    }

    private static void Warp()
    {
        TestScene.Supplies.TotalQuantity = 1e15;
        TestScene.Tap("Canvas/Menu/ShopTab");
        TestScene.Tap("Canvas/Shop/Relics/WarpButton");
        TestScene.Run(0.5f);
        TestScene.Tap("Canvas/Menu/ShopTab");
    }

    private static void HireAllOverlords()
    {
        TestScene.Supplies.Quantity = 1e9;
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        for (int i = 1; i <= 5; i++)
        {
            TestScene.Tap(Overlords + "[" + i + "]/BuyButton");
        }
        TestScene.Tap("Canvas/Menu/OverlordsTab");
    }

    [Fact]
    public void ListsAndTablesFollowTheBalancesTheCatalogAndTheWarp()
    {
        TestScene.StartNewGame();
        TestScene.OpenMenu("StatisticsTab");
        TestScene.Supplies.Quantity = 2500;
        Assert.Equal("2,500", TestScene.TextAt(Stats + "[1]/Value"));
        // A payout counts in this session's earnings before the list follows the balance.
        TestScene.Tap("Canvas/Aliens/Table/AlienCell 1/ExploreButton");
        TestScene.PayOutTimer(TestScene.Game.CurrentPlanet.Aliens[0]);
        Assert.Equal("1", TestScene.TextAt(Stats + "[2]/Value"));
        Assert.False(TestScene.IsActive(Stats + "[8]"));

        // The store: the catalog's packs without the special offer.
        TestScene.Tap("Canvas/Menu/StatisticsTab");
        TestScene.Tap("Canvas/Menu/StoreTab");
        var packs = ClientManager.Instance.TheGame.GetVirtualGoodsForCategory(GameManager.CurrencyPackCategory);
        string offer = GameManager.SpecialOfferUnobtaniumPackShortCode;
        Assert.Contains(packs, x => x.ShortCode == offer);
        Assert.Equal(packs.Where(x => x.ShortCode != offer).Select(x => x.Name),
            GameScene.Find("Canvas/Store/List").GetComponentsInChildren<ManagerView>().Select(x => x.nameText.text));
        TestScene.Tap("Canvas/Menu/StoreTab");

        // Overlord rows follow the balance; after a warp they show the new, unhired overlords.
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        Button second = At<Button>(Overlords + "[2]/BuyButton");
        Assert.False(second.interactable);
        TestScene.Supplies.Quantity = 12000;
        Assert.True(second.interactable);
        Assert.True(TestScene.Tap(Overlords + "[1]/BuyButton"));
        Assert.False(TestScene.IsActive(Overlords + "[1]/BuyButton"));
        Assert.Equal(1, ListHandlers());
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        Assert.Equal(0, ListHandlers());
        Warp();
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        Assert.False(TestScene.IsActive(Overlords + "[6]"));
        Assert.True(TestScene.IsActive(Overlords + "[1]/BuyButton"));
        TestScene.Tap("Canvas/Menu/OverlordsTab");

        // A cell per alien; ColumnsPerRow unlocks to a row.
        Assert.Equal("Iepex", TestScene.TextAt("Canvas/Aliens/Table/AlienCell 5/Name"));
        TestScene.Tap("Canvas/Menu/UnlocksTab");
        Assert.Equal("x300", TestScene.TextAt("Canvas/Unlocks/Ster/Table/UnlockCell 2/Column2/Needed"));
        Assert.False(TestScene.IsActive("Canvas/Unlocks/Ster/Table/UnlockCell 3"));
    }

    [Fact]
    public void SocialManagerSignsInReportsProgressAndAchievementsUnlockOnce()
    {
        TestScene.StartNewGame();
        SocialManager social = SocialManager.instance;
        Assert.Equal(social.androidLeaderboards, social.m_Leaderboards.Select(x => x.id));
        string allOverlords = social.GetAchievementIdByType(AchievementType.HireAllOverlords);
        Assert.Equal(Enum.GetValues(typeof(AchievementType)).Length, Social.ReportedProgress.Count);
        Assert.Equal(0, Social.ReportedProgress[allOverlords]);

        TestScene.Tap("Canvas/Tabs/MenuTab");
        HireAllOverlords();
        Assert.Equal(100, Social.ReportedProgress[allOverlords]);
        Achievement achievement = AchievementManager.Instance.Achievements.Single(x => x.Code == AchievementManager.AllOverlordsAchievementCode);
        Assert.True(achievement.IsUnlocked);
        DateTime? unlocked = achievement.UnlockedDate;

        // The warp saves: the rank board gets the digits of the lifetime supplies (1e15: 16).
        Warp();
        Assert.Equal(16, Social.ReportedScores["leaderboard_rank"]);

        // All hired again in the next run: no second unlock.
        HireAllOverlords();
        Assert.True(TestScene.Game.CurrentPlanet.Managers.All(x => x.IsPurchased));
        Assert.Equal(unlocked, achievement.UnlockedDate);
    }

    [Fact]
    public void TutorialsQueueInstantOnesFirstDelayOthersAndHighlightTheirButton()
    {
        TestScene.StartNewGame();
        Func<string, bool> shown = name => TestScene.IsActive("Canvas/Tutorials/" + name + "/Box");
        Assert.True(shown("Backstory"));

        // Both wait behind the backstory: the delayed second-alien tutorial, then the instant
        // overlord one, which goes to the front. Showing it scrolls the alien list back up.
        TestScene.Supplies.Quantity = 100;
        TestScene.Supplies.Quantity = 400;
        Assert.False(shown("HireSecondAlien") || shown("OverlordHiring"));
        TutorialScrollRect scroll = At<TutorialScrollRect>("Canvas/Aliens");
        scroll.verticalNormalizedPosition = 0;
        Assert.True(TestScene.Tap("Canvas/Tutorials/Backstory/Box/CloseButton"));
        Assert.False(shown("Backstory"));
        Assert.True(shown("OverlordHiring"));
        Assert.Equal(1, scroll.verticalNormalizedPosition);

        // Hiring the overlord closes it and its box on the tab.
        TestScene.OpenMenu("OverlordsTab");
        Assert.True(TestScene.IsActive("Canvas/Menu/OverlordsTab/TutorialBox"));
        TestScene.Tap(Overlords + "[1]/BuyButton");
        Assert.False(TestScene.IsActive("Canvas/Menu/OverlordsTab/TutorialBox") || shown("OverlordHiring"));
        // The start-up chain went to the front meanwhile; once it is closed the next one waits its delay.
        Assert.True(shown("Supplies"));
        TestScene.CloseStartUpTutorials();
        TestScene.Run(9.5f);
        Assert.False(shown("HireSecondAlien"));
        TestScene.Run(1f);
        Assert.True(shown("HireSecondAlien"));

        // Its popover lifts the second alien's hire button over the overlay until the hire.
        Canvas hire = At<Canvas>("Canvas/Aliens/Table/AlienCell 2/BuyButton");
        Assert.True(hire.overrideSorting && hire.sortingOrder == 8);
        TestScene.Tap("Canvas/Aliens/Table/AlienCell 2/BuyButton");
        TestScene.Run(0.1f);
        Assert.False(hire.overrideSorting || shown("HireSecondAlien"));

        // After a warp, the second hire's description tutorial waits behind the profile one and
        // the go-to-map one (counting down since the first hire), then lifts the first alien's
        // information button.
        TestScene.Tap("Canvas/Menu/OverlordsTab");
        Warp();
        Assert.True(shown("ProfilePanel"));
        TestScene.Supplies.Quantity = 60;
        TestScene.Run(0.1f);
        Assert.True(TestScene.Tap("Canvas/Aliens/Table/AlienCell 2/BuyButton"));
        Assert.False(shown("AlienDescription"));
        TestScene.Tap("Canvas/Tutorials/ProfilePanel/Box/CloseButton");
        TestScene.Run(10.5f);
        Assert.True(shown("GoToMap"));
        TestScene.Tap("Canvas/Tutorials/GoToMap/Box/CloseButton");
        TestScene.Run(0.1f);
        Assert.True(shown("AlienDescription"));
        Assert.True(At<Canvas>("Canvas/Aliens/Table/AlienCell 1/DescriptionButton").overrideSorting);
    }

    [Fact]
    public void MenuBadgesLightWhileTheirActionIsAvailableAndClearWhenOpened()
    {
        TestScene.StartNewGame();
        IndicatorController badges = IndicatorController.Instance;
        Assert.False(badges.MenuButtonIndicator.activeSelf || badges.MapButtonIndicator.activeSelf);

        // An affordable overlord: lit until the tab is opened.
        TestScene.Supplies.Quantity = 300;
        TestScene.Run(0.1f);
        Assert.True(badges.MenuButtonIndicator.activeSelf && badges.OverlordsButtonIndicator.activeSelf);
        TestScene.OpenMenu("OverlordsTab");
        Assert.False(badges.OverlordsButtonIndicator.activeSelf || badges.MenuButtonIndicator.activeSelf);
        TestScene.Tap("Canvas/Menu/OverlordsTab");

        // A supply upgrade and a warp to be had; the shop clears both.
        TestScene.Supplies.Quantity = 1000;
        TestScene.Supplies.TotalQuantity = 1e15;
        TestScene.Run(0.1f);
        Assert.True(badges.UpgradesButtonIndicator.activeSelf && badges.RelicsButtonIndicator.activeSelf);
        TestScene.Tap("Canvas/Menu/ShopTab");
        Assert.False(badges.UpgradesButtonIndicator.activeSelf || badges.RelicsButtonIndicator.activeSelf);

        // Supply drops light the map badge, after the badges were switched off and on too; a
        // visit clears it.
        badges.gameObject.SetActive(false);
        badges.gameObject.SetActive(true);
        TestScene.SpawnDropsOnTheTimer();
        Assert.True(TestScene.IsActive("Canvas/Tabs/MapTab/MapBadge"));
        TestScene.Tap("Canvas/Tabs/MapTab");
        TestScene.Tap("Canvas/Tabs/MapTab");
        Assert.False(TestScene.IsActive("Canvas/Tabs/MapTab/MapBadge"));
    }

    [Fact]
    public void DecorativeBehavioursRunOnTheirObjects()
    {
        TestScene.StartNewGame();
        Transform planet = GameScene.Find("Canvas/Background/Planet").transform;
        float angle = planet.eulerAngles.y;
        RectTransform clouds = At<RectTransform>("Canvas/Background/Clouds");
        float cloudsX = clouds.anchoredPosition.x;
        TestScene.Run(1f);
        Assert.Equal(FPSManager.MobileTargetFPS, Application.targetFrameRate);
        Assert.Equal(angle + 100, planet.eulerAngles.y, 1);
        Assert.NotEqual(Vector3.one, GameScene.Find("Canvas/Background/Light").transform.localScale);
        Assert.Equal(cloudsX + 10, clouds.anchoredPosition.x, 1);
        Assert.Equal(clouds.anchoredPosition.x - 1080, At<RectTransform>("Canvas/Background/Clouds(Clone)").anchoredPosition.x, 1);
        Assert.True(GameScene.Root.GetComponentInChildren<Reporter>().DrawCount > 0);

        // The banner keeps its sprite's 4:1 shape; the store grid fits two cells across.
        At<RectTransform>("Canvas/Background/Banner").sizeDelta = new Vector2(800, 270);
        Assert.Equal(200, At<LayoutElement>("Canvas/Background/Banner").preferredHeight);
        TestScene.OpenMenu("StoreTab");
        At<RectTransform>("Canvas/Store/List").sizeDelta = new Vector2(1200, 800);
        Assert.Equal(600, At<GridLayoutGroup>("Canvas/Store/List").cellSize.x);

        // An alien is gray until hired; each plays its idle animation within 25 s.
        Grayscale ikepsky = At<Grayscale>("AlienModels/Ikepsky");
        Assert.False(At<Grayscale>("AlienModels/Qymp").enabled);
        Assert.True(ikepsky.enabled);
        TestScene.Supplies.Quantity = 60;
        TestScene.Run(0.1f);
        Assert.True(TestScene.Tap("Canvas/Aliens/Table/AlienCell 2/BuyButton"));
        Assert.False(ikepsky.enabled);
        Engine.Run(AlienAnimationManager.MaxAnimationDelayPeriod + 0.5f, 0.5f);
        Assert.All(GameScene.Root.GetComponentsInChildren<AlienAnimationManager>(), x => Assert.NotEqual(0, x.GetComponent<Animator>().TriggerCount("TriggerIdle")));

        // Two fingers spreading zoom the map in and hold its scrolling until they lift.
        TestScene.Tap("Canvas/Tabs/MapTab");
        ScrollRect map = At<ScrollRect>("Canvas/MapScreen");
        Input.SetTouches(new Touch { position = new Vector2(100, 0), deltaPosition = new Vector2(-5, 0) },
            new Touch { position = new Vector2(300, 0), deltaPosition = new Vector2(5, 0) });
        TestScene.Run(0.1f);
        Assert.True(map.content.localScale.x > 1);
        Assert.False(map.vertical);
        Input.SetTouches();
        TestScene.Run(0.1f);
        Assert.True(map.vertical);
    }

    [Fact]
    public void NumbersOnScreenTheLoadingScreenAndTheDebugCheats()
    {
        TestScene.StartNewGame();
        Assert.Equal("120,000", TestScene.TextAt("Canvas/Aliens/Table/AlienCell 5/Cost"));
        TestScene.Tap("Canvas/Tabs/DebugTab");
        foreach (string cheat in "GiveALot GiveALot GiveALotOfRelics GiveUnprocessedOre GiveRareMetals".Split(' '))
        {
            TestScene.Tap("Canvas/Debug/" + cheat);
        }
        Assert.Equal(new double[] { 1e6, 1000, 10000, 11 }, TestScene.Player.Currencies.Select(x => x.Quantity));
        TestScene.OpenMenu("StatisticsTab");
        Assert.Equal("1 MILLION", TestScene.TextAt(Stats + "[1]/Value"));
        TestScene.Tap("Canvas/Menu/StatisticsTab");

        // Each long button runs behind the loading screen with its own message.
        TestScene.Tap("Canvas/Menu/ShopTab");
        string[,] buttons = { { "Supplies/BuyAllButton", "Buying all affordable upgrades..." },
            { "Relics/BuyAllButton", "Buying all affordable relic upgrades..." }, { "Relics/WarpButton", "Warping..." } };
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            Assert.True(TestScene.Tap("Canvas/Shop/" + buttons[i, 0]));
            Assert.Equal(buttons[i, 1], TestScene.TextAt("Canvas/Loading/Message"));
            TestScene.Run(0.5f);
            Assert.False(TestScene.IsActive("Canvas/Loading"));
        }

        TestScene.Tap("Canvas/Debug/GiveMaxSupplies");
        Assert.True(TestScene.IsActive("Canvas/Victory"));
    }
}
