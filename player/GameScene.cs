/*
 * Builds the whole game scene in code from JSON data files, then offers a small text interface for
 * playing it. Build creates an inactive root and adds to it the managers, the camera, one stage
 * object per alien and a canvas of lists, menus, map, prompts and tutorials. Row and cell
 * templates are parked under an inactive Prefabs holder, and the root is activated only at the
 * end. The builders share the static root and prefabs fields, and later builders look up objects
 * made by earlier ones by name, so their order in Build matters. Find, PathOf, Tap, Slide and Show
 * then read and drive the live hierarchy through slash-separated paths and answer with plain text
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using AssemblyCSharp;
using BackendClient;
using Newtonsoft.Json;
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The game's scene, built in code the way the Unity scene and its prefabs hold it: the managers,
/// the camera, the canvas with the alien list, menus, map, prompts and tutorials, and the prefabs
/// under an inactive holder. Everything is made under an inactive root with every field set, then
/// the root is activated, so every Awake and OnEnable runs before the first Start. Paths as used by
/// Find and the player start below the root: "Canvas/Aliens/Table/AlienCell 1/ExploreButton".
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Set once by Build. Find returns null and Show returns an empty list while it is null, and
    /// PathOf compares against it, so PathOf must only be called after Build.
    /// </summary>
    private static GameObject root;
    /// <summary>
    /// Inactive holder for every template (alien cell, rows, unlock cell, supply drop). Because it
    /// stays inactive after the root is activated, its children are never active in the hierarchy,
    /// so Find and Show skip them.
    /// </summary>
    private static Transform prefabs;

    /// <summary>The scene's root object ("Scene"), or null before Build.</summary>
    public static GameObject Root
    {
        get { return root; }
    }

    public static GameObject Build()
    {
        root = new GameObject("Scene");
        // Deactivating the root before anything is added keeps every component added below
        // dormant. Otherwise each AddComponent would run Awake at once, before the field
        // assignments that follow it.
        root.SetActive(false);
        // Passing false makes the holder itself inactive, so it stays off even after the root is
        // switched on.
        prefabs = Make("Prefabs", root.transform, false).transform;

        Transform managers = Make("Managers", root.transform).transform;
        ClientManager clientManager = Make("ClientManager", managers).AddComponent<ClientManager>();
        clientManager.currenciesTextAsset = Data("currencies.json");
        clientManager.catalogTextAsset = Data("catalog.json");
        // The GameManager is returned so the list, tabs, prompts and tutorials can wire their
        // buttons to its methods.
        GameManager gameManager = BuildGameManager(managers);
        MenuAnimationManager menus = Make("MenuAnimationManager", managers).AddComponent<MenuAnimationManager>();
        Make("IncentivizationManager", managers).AddComponent<IncentivizationManager>();
        Make("NotificationsManager", managers).AddComponent<NotificationsManager>();
        Make("InAppPurchasingManager", managers).AddComponent<InAppPurchasingManager>();
        Make("AchievementManager", managers).AddComponent<AchievementManager>();
        Make("RewardManager", managers).AddComponent<RewardManager>();
        BuildSocialManager(managers);
        Make("ResourcesManager", managers).AddComponent<ResourcesManager>();
        // Kept because the badges made while building the tabs and the map are stored in its
        // fields.
        IndicatorController indicators = Make("IndicatorController", managers).AddComponent<IndicatorController>();
        Make("FPSManager", managers).AddComponent<FPSManager>();

        GameObject reporter = Make("Reporter", root.transform);
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();

        GameObject camera = Make("MainCamera", root.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();

        // monsters.json and map_areas.json are read here only to lay out the alien models,
        // continents and unlock tables; GameManager gets its own copies as text assets. A missing
        // file or bad JSON throws here and leaves the root inactive.
        List<Alien> aliens = JsonConvert.DeserializeObject<List<Alien>>(Data("monsters.json").text);
        List<MapArea> areas = JsonConvert.DeserializeObject<List<MapArea>>(Data("map_areas.json").text);
        BuildAlienModels(aliens);

        Transform canvas = Make("Canvas", root.transform).transform;
        canvas.gameObject.AddComponent<Canvas>();
        BuildBackground(canvas);
        GameObject alienList = BuildAlienList(canvas);
        gameManager.AliensScrollView = alienList;
        // The "Table" child is the alien table's content; it is later handed to the tutorials as
        // the object their popovers point into.
        Transform table = alienList.transform.Find("Table");

        // Inactive until the MapTab toggle switches it on. It is made here because both BuildMap
        // and BuildTabsAndMenu need it.
        GameObject mapScreen = Make("MapScreen", canvas, false);
        Map map = BuildMap(mapScreen, aliens, areas, indicators);
        // Order matters from here on. BuildTabsAndMenu makes the Overlords, Statistics, Store and
        // Unlocks panels that BuildLists finds with canvas.Find. BuildLists makes the two upgrade
        // menus that BuildPrompts looks up. BuildTutorials needs Menu/OverlordsTab. Transform.Find
        // also finds inactive children, which is what lets the hidden panels be found. Moving a
        // step earlier would make one of those lookups return null.
        BuildTabsAndMenu(canvas, mapScreen, gameManager, menus, indicators);
        BuildLists(canvas, aliens);
        BuildPrompts(canvas, gameManager, menus, map);
        BuildTutorials(canvas, gameManager, menus, map, table);

        // Switching the root on is the moment every object that is active on its own starts
        // running; inactive panels wait until something shows them.
        root.SetActive(true);
        return root;
    }

    #region Managers

    private static GameManager BuildGameManager(Transform parent)
    {
        GameManager gm = Make("GameManager", parent).AddComponent<GameManager>();
        gm.planetsTextAsset = Data("planets.json");
        gm.monstersTextAsset = Data("monsters.json");
        gm.managersTextAsset = Data("managers.json");
        gm.supplyUpgradesTextAsset = Data("supply_upgrades.json");
        gm.relicUpgradesTextAsset = Data("relic_upgrades.json");
        gm.unobtainiumUpgradesTextAsset = Data("unobtainium_upgrades.json");
        gm.shopUnobtainiumUpgradesTextAsset = Data("shop_unobtainium_upgrades.json");
        gm.allAliensUnlocksTextAsset = Data("all_aliens_unlocks.json");
        // Five per-alien unlock files in a fixed order; BuildLists likewise makes at most five
        // unlock tables.
        gm.alienUnlocksTextAsset = new[] {
            Data("unlocks_qymp.json"), Data("unlocks_ikepsky.json"), Data("unlocks_ster.json"),
            Data("unlocks_xeiod.json"), Data("unlocks_iepex.json") };
        gm.mapAreasTextAsset = Data("map_areas.json");
        gm.achievementsTextAsset = Data("achievements.json");
        return gm;
    }

    private static void BuildSocialManager(Transform parent)
    {
        SocialManager social = Make("SocialManager", parent).AddComponent<SocialManager>();
        // Board indices as GameManager submits them: 0 warps, 1 rank, 2 lowest warps.
        social.androidLeaderboards = new[] { "leaderboard_warps", "leaderboard_rank", "leaderboard_lowest_warps" };
        List<AchievementID> ids = new List<AchievementID>();
        // One AchievementID per value of the enum, so adding an enum value adds an ID with no
        // other change.
        foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
        {
            // HireAllOverlords -> achievement_hire_all_overlords, Hire50 -> achievement_hire_50
            string snake = Regex.Replace(type.ToString(), "(?<!^)([A-Z]|[0-9]+)", "_$1").ToLowerInvariant();
            ids.Add(new AchievementID { type = type, id = "achievement_" + snake });
        }
        social.androidAchievements = ids.ToArray();
    }

    /// <summary>One stage object per alien: its idle animation and the grayscale effect shown while not hired.</summary>
    private static void BuildAlienModels(List<Alien> aliens)
    {
        // The models sit under the root, not the canvas, so their paths start with "AlienModels/".
        Transform models = Make("AlienModels", root.transform).transform;
        foreach (Alien alien in aliens)
        {
            // Each stage object is named after its alien. Two aliens with the same name would give
            // same-named siblings, which Find tells apart only with [n].
            GameObject model = Make(alien.Name, models);
            model.AddComponent<Animator>();
            model.AddComponent<Grayscale>();
            model.AddComponent<AlienAnimationManager>();
            model.AddComponent<AlienGrayscaleManager>().AlienName = alien.Name;
        }
    }

    #endregion

    #region Canvas: background, alien list, tabs and menus

    private static void BuildBackground(Transform canvas)
    {
        GameObject background = Make("Background", canvas);
        Size(background, 1080, 1920);
        background.AddComponent<Image>();
        GameObject light = Make("Light", background.transform);
        light.AddComponent<Image>();
        light.AddComponent<FlickeringLight>();
        Make("Planet", background.transform).AddComponent<Rotate>();
        GameObject clouds = Make("Clouds", background.transform);
        Size(clouds, 1080, 300);
        clouds.AddComponent<Image>();
        clouds.AddComponent<ScrollingTexture>();
        GameObject banner = Make("Banner", background.transform);
        Size(banner, 1080, 270);
        Image bannerImage = banner.AddComponent<Image>();
        // A 1024 by 256 blank texture gives the sprite a 4:1 aspect. At 1080 wide that is 1080 / 4
        // = 270 tall, the height given to the banner just above.
        bannerImage.sprite = new Sprite("Banner", new Texture2D(1024, 256));
        banner.AddComponent<LayoutElement>();
        banner.AddComponent<AspectRatioVerticallyFittingImage>().imageToFitFor = bannerImage;
    }

    private static GameObject BuildAlienList(Transform canvas)
    {
        GameObject list = Make("Aliens", canvas);
        Size(list, 1080, 1400);
        // The scroll rect is the tutorial-aware TutorialScrollRect. It scrolls only vertically,
        // because horizontal is switched off below.
        TutorialScrollRect scroll = list.AddComponent<TutorialScrollRect>();
        AlienTableViewController controller = list.AddComponent<AlienTableViewController>();
        GameObject table = Make("Table", list.transform);
        TableView tableView = table.AddComponent<TableView>();
        // The table reports cells becoming visible or hidden to the controller, which fills them.
        tableView.onCellVisibilityChanged.AddListener(controller.TableViewCellVisibilityChanged);
        // The Table is the moving content and the Aliens object itself is the viewport that clips
        // it.
        scroll.content = (RectTransform)table.transform;
        scroll.viewport = (RectTransform)list.transform;
        scroll.horizontal = false;
        controller.tableContentRectTransform = (RectTransform)table.transform;

        // The cell prefab: name, owned count, cost, timer and the three buttons (each with a
        // Canvas, so a tutorial popover can lift it over the overlay).
        GameObject cell = Make("AlienCell", prefabs);
        AlienTableViewCell view = cell.AddComponent<AlienTableViewCell>();
        // The identifier under which the table reuses instances of this template.
        view.reuseIdentifier = "AlienCell";
        view.nameText = Label("Name", cell.transform);
        view.quantityText = Label("Quantity", cell.transform);
        view.costText = Label("Cost", cell.transform);
        GameObject timerPanel = Make("TimerPanel", cell.transform);
        timerPanel.AddComponent<Canvas>();
        view.timerPanelRectTransform = (RectTransform)timerPanel.transform;
        // The timer label sits inside TimerPanel, so it shares that panel's Canvas.
        view.timerText = Label("Timer", timerPanel.transform);
        view.exploreButton = ButtonWith("ExploreButton", cell.transform, view.OnExploreButton);
        view.buyButton = ButtonWith("BuyButton", cell.transform, view.OnBuyButton);
        // The alien's information button: the scripts hold no handler for it (no alien description
        // view), so it does nothing; it is here for the description tutorial's popover to lift.
        view.descriptionButton = ButtonWith("DescriptionButton", cell.transform, null);
        foreach (Button button in new[] { view.exploreButton, view.buyButton, view.descriptionButton })
        {
            button.gameObject.AddComponent<Canvas>();
        }
        // The controller keeps the template component; the template object itself stays under the
        // inactive Prefabs holder.
        controller.cellPrefab = view;

        // The header hangs directly off the canvas rather than the list, so it does not scroll
        // with the cells.
        GameObject header = Make("Header", canvas);
        Button quantityButton = ButtonWith("QuantityButton", header.transform, controller.OnCollectionQuantityButton);
        // "x1" is the starting text of the quantity multiplier; the controller is handed the label
        // so it can change it.
        controller.collectionQuantityText = Label("Label", quantityButton.transform, "x1");
        return list;
    }

    private static void BuildTabsAndMenu(Transform canvas, GameObject mapScreen, GameManager gm,
        MenuAnimationManager menus, IndicatorController indicators)
    {
        Transform tabs = Make("Tabs", canvas).transform;
        GameObject menu = Make("Menu", canvas, false);
        // Each tab toggle's value drives its panel's SetActive directly: on shows the panel, off
        // hides it. The badge is made inside the toggle and stored on IndicatorController.
        indicators.MenuButtonIndicator = Badge("MenuBadge", ToggleWith("MenuTab", tabs, menu.SetActive));
        indicators.MapButtonIndicator = Badge("MapBadge", ToggleWith("MapTab", tabs, mapScreen.SetActive));
        // The main screen's ad button turns the income bonus on; its badge follows interactable.
        Button watchAd = ButtonWith("WatchAdButton", tabs, () => RewardManager.Instance.RequestRewardedAdForIncomeBonus());
        indicators.WatchAdButtonIndicator = Badge("WatchAdBadge", watchAd);
        // The same GameManager ore action is also wired to a second ProcessOreButton inside the
        // shop's Unobtainium section and to the ore prompt.
        ButtonWith("ProcessOreButton", tabs, gm.OnProcessOre);
        // The debug panel starts hidden and its buttons call GameManager's give-resources methods.
        GameObject debug = Make("Debug", canvas, false);
        ToggleWith("DebugTab", tabs, debug.SetActive);
        ButtonWith("GiveALot", debug.transform, gm.GiveALot);
        ButtonWith("GiveMaxSupplies", debug.transform, gm.GiveMaxSupplies);
        ButtonWith("GiveALotOfRelics", debug.transform, gm.GiveALotOfRelics);
        ButtonWith("GiveMaxRelics", debug.transform, gm.GiveMaxRelics);
        ButtonWith("GiveUnprocessedOre", debug.transform, gm.GiveUnprocessedOre);
        ButtonWith("GiveRareMetals", debug.transform, gm.GiveRareMetals);

        // The menu's tabs, each opening its panel; opening one clears its badge until the action is
        // unavailable again (IndicatorController re-arms the flags).
        GameObject overlords = Make("Overlords", canvas, false);
        Toggle overlordsTab = ToggleWith("OverlordsTab", menu.transform, overlords.SetActive);
        // This listener is added after ToggleWith's, so on a tap the panel is shown first and then
        // the flag is cleared; turning the tab off leaves the flag alone.
        overlordsTab.onValueChanged.AddListener(on => { if (on) indicators.CanShowOverlordsIndicator = false; });
        indicators.OverlordsButtonIndicator = Badge("OverlordsBadge", overlordsTab);

        GameObject shop = Make("Shop", canvas, false);
        Toggle shopTab = ToggleWith("ShopTab", menu.transform, shop.SetActive);
        shopTab.onValueChanged.AddListener(on => {
            if (on) { indicators.CanShowUpgradesIndicator = false; indicators.CanShowRelicsIndicator = false; } });
        indicators.UpgradesButtonIndicator = Badge("UpgradesBadge", shopTab);
        ShopPanelView shopView = shop.AddComponent<ShopPanelView>();
        // Supplies and Relics each have a BuyAllButton. The names are the same but the parents
        // differ, so their paths differ: Canvas/Shop/Supplies/BuyAllButton and
        // Canvas/Shop/Relics/BuyAllButton.
        ButtonWith("BuyAllButton", Make("Supplies", shop.transform).transform, shopView.OnBuyAllSupplyUpgradesButton);
        Transform relics = Make("Relics", shop.transform).transform;
        ButtonWith("BuyAllButton", relics, shopView.OnBuyAllRelicUpgradesButton);
        // The relics badge hangs on the WarpButton inside the shop, not on a tab.
        indicators.RelicsButtonIndicator = Badge("RelicsBadge", ButtonWith("WarpButton", relics, shopView.OnWarpButton));
        Transform unobtainium = Make("Unobtainium", shop.transform).transform;
        Make("List", unobtainium).AddComponent<UnobtainiumShopListAdapter>().adapterPrefab =
            RowPrefab<UnobtainiumUpgradeView>("UnobtainiumRow", "Buy").gameObject;
        ButtonWith("ProcessOreButton", unobtainium, gm.OnProcessOre);

        // Three more menu tabs with empty panels; BuildLists fills Statistics, Store and Unlocks.
        foreach (string panel in new[] { "Statistics", "Store", "Unlocks" })
        {
            ToggleWith(panel + "Tab", menu.transform, Make(panel, canvas, false).SetActive);
        }
    }

    #endregion

    #region Lists and tables

    private static void BuildLists(Transform canvas, List<Alien> aliens)
    {
        // canvas.Find reaches the Overlords panel even though it is inactive.
        Make("List", canvas.Find("Overlords")).AddComponent<ManagerListAdapter>().adapterPrefab =
            RowPrefab<ManagerView>("OverlordRow", "Hire").gameObject;

        Transform statistics = canvas.Find("Statistics");
        GameObject statRow = Make("StatisticRow", prefabs);
        UserStatisticView statView = statRow.AddComponent<UserStatisticView>();
        statView.nameText = Label("Name", statRow.transform);
        statView.valueText = Label("Value", statRow.transform);
        Make("List", statistics).AddComponent<UserStatisticListAdapter>().adapterPrefab = statRow;
        // The SocialManager is found again by path because BuildSocialManager does not return it.
        SocialManager social = root.transform.Find("Managers/SocialManager").GetComponent<SocialManager>();
        ButtonWith("LeaderboardsButton", statistics, social.EnableLeaderboardsUI);
        ButtonWith("AchievementsButton", statistics, social.EnableAchievementsUI);

        // Currency packs: ManagerView is the concrete row that fits (a pack's buy is refused
        // without billing; the area row would hand packs out for free).
        GameObject packs = Make("List", canvas.Find("Store"));
        Size(packs, 1000, 800);
        // Two columns per row for the pack grid.
        packs.AddComponent<GridLayoutGroup>().constraintCount = 2;
        packs.AddComponent<AdaptiveGridLayout>();
        packs.AddComponent<CurrencyPackAdapter>().adapterPrefab = RowPrefab<ManagerView>("PackRow", "Buy").gameObject;

        GameObject speedMenu = Make("AlienSpeedUpgradeMenu", canvas, false);
        Make("List", speedMenu.transform).AddComponent<AlienSpeedUpgradesListAdapter>().adapterPrefab =
            RowPrefab<AlienSpeedUpgradeView>("SpeedRow", "Buy").gameObject;
        GameObject areaMenu = Make("AreaUpgradeMenu", canvas, false);
        Make("List", areaMenu.transform).AddComponent<AlienAreaUpgradesList>().adapterPrefab =
            RowPrefab<AreaUpgradesView>("AreaUpgradeRow", "Claim").gameObject;

        // One unlock table per alien (AlienIndex = position in the planet's alien list).
        UnlocksTableViewCell unlockCell = UnlockCellPrefab();
        Transform unlocks = canvas.Find("Unlocks");
        // The loop stops at whichever is smaller, the alien count or five. Three aliens give three
        // tables, and a sixth alien gets none. Each table is named after its alien.
        for (int i = 0; i < aliens.Count && i < 5; i++)
        {
            GameObject tableObject = Make(aliens[i].Name, unlocks);
            UnlocksTableViewController controller = tableObject.AddComponent<UnlocksTableViewController>();
            controller.AlienIndex = i;
            // All tables share one cell template.
            controller.cellPrefab = unlockCell;
            GameObject table = Make("Table", tableObject.transform);
            controller.tableContentRectTransform = (RectTransform)table.transform;
            table.AddComponent<TableView>().onCellVisibilityChanged.AddListener(controller.TableViewCellVisibilityChanged);
        }
    }

    /// <summary>A PurchaseableView row prefab: image, name, description, cost and the buy button.</summary>
    private static T RowPrefab<T>(string name, string buyLabel) where T : PurchaseableView
    {
        // Shared by the overlord, currency pack, speed upgrade, area upgrade and unobtainium rows.
        // Only the component type, the row name and the buy button's label differ.
        GameObject row = Make(name, prefabs);
        T view = row.AddComponent<T>();
        view.image = Make("Image", row.transform).AddComponent<Image>();
        view.nameText = Label("Name", row.transform);
        view.descriptionText = Label("Description", row.transform);
        view.costText = Label("Cost", row.transform);
        view.buyButton = ButtonWith("BuyButton", row.transform, view.OnBuyButton);
        // The label is a child of the button, so its path ends in BuyButton/Label.
        view.buyButtonText = Label("Label", view.buyButton.transform, buyLabel);
        return view;
    }

    private static UnlocksTableViewCell UnlockCellPrefab()
    {
        GameObject cell = Make("UnlockCell", prefabs);
        UnlocksTableViewCell view = cell.AddComponent<UnlocksTableViewCell>();
        view.reuseIdentifier = "UnlockCell";
        // All five arrays are sized from the same column count, so index i in each refers to the
        // same column.
        int columns = UnlocksTableViewController.ColumnsPerRow;
        view.columns = new GameObject[columns];
        view.nameTexts = new Text[columns];
        view.quantityNeededTexts = new Text[columns];
        view.iconImages = new Image[columns];
        view.unlockedMarks = new GameObject[columns];
        for (int i = 0; i < columns; i++)
        {
            GameObject column = Make("Column" + i, cell.transform);
            view.columns[i] = column;
            view.nameTexts[i] = Label("Name", column.transform);
            view.quantityNeededTexts[i] = Label("Needed", column.transform);
            view.iconImages[i] = Make("Icon", column.transform).AddComponent<Image>();
            // The unlocked mark starts with the text "Unlocked" but is hidden, so Show lists it
            // only once something activates it.
            view.unlockedMarks[i] = Label("Unlocked", column.transform, "Unlocked").gameObject;
            view.unlockedMarks[i].SetActive(false);
        }
        return view;
    }

    #endregion

    #region Map

    // Each continent's area in map coordinates (xMin, yMin, xMax, yMax), in the order of the map
    // areas data; inside the drop sampling range (background size - drop size) / 2 and apart.
    private static readonly float[][] ContinentRects = {
        new float[] { -900, 50, -350, 600 }, new float[] { -250, 50, 250, 600 }, new float[] { 350, 50, 900, 600 },
        new float[] { -900, -600, -100, -50 }, new float[] { 100, -600, 900, -50 } };

    private static Map BuildMap(GameObject mapScreen, List<Alien> aliens, List<MapArea> areas, IndicatorController indicators)
    {
        // The map screen matches the alien list's 1080 by 1400. The 2000 by 1400 map is larger
        // than the 1080 by 1200 viewport, so it can scroll both ways.
        Size(mapScreen, 1080, 1400);
        ScrollRect scroll = mapScreen.AddComponent<ScrollRect>();
        GameObject viewport = Make("Viewport", mapScreen.transform);
        Size(viewport, 1080, 1200);
        GameObject mapObject = Make("Map", viewport.transform);
        Size(mapObject, 2000, 1400);
        scroll.viewport = (RectTransform)viewport.transform;
        scroll.content = (RectTransform)mapObject.transform;
        ZoomableScrollView zoom = mapScreen.AddComponent<ZoomableScrollView>();
        zoom.scrollContent = mapObject;
        // Zoom bounds come from Map's own constants.
        zoom.maxScale = Map.MaxScale;
        zoom.minScale = Map.MinScale;

        Map map = mapObject.AddComponent<Map>();
        map.scrollRect = scroll;
        GameObject background = Make("Background", mapObject.transform);
        Size(background, 2000, 1400);
        map.mapImage = background.AddComponent<Image>();
        map.backgroundLayoutElement = background.AddComponent<LayoutElement>();
        // The preferred size repeats the 2000 by 1400 given to the background above.
        map.backgroundLayoutElement.preferredWidth = 2000;
        map.backgroundLayoutElement.preferredHeight = 1400;

        map.continentColliders = new List<PolygonCollider2D>();
        Transform continents = Make("Continents", mapObject.transform).transform;
        // Areas are paired with rectangles by index, and the loop stops at the shorter list: seven
        // areas would still give only five continents.
        for (int i = 0; i < areas.Count && i < ContinentRects.Length; i++)
        {
            // A continent is named after the alien whose short code matches its area, or after the
            // area when no alien matches.
            Alien alien = aliens.Find(x => x.ShortCode == areas[i].AlienShortCode);
            map.continentColliders.Add(Continent(continents, alien != null ? alien.Name : areas[i].Name, areas[i].AlienShortCode, ContinentRects[i]));
        }

        // Drops sit on a rect centred on the map, so their map coordinates are their positions.
        GameObject dropPrefab = Make("SupplyDrop", prefabs);
        // The drop template is square, using the size the drop component declares.
        Size(dropPrefab, SupplyDropToggle.BackgroundSize, SupplyDropToggle.BackgroundSize);
        SupplyDropToggle drop = dropPrefab.AddComponent<SupplyDropToggle>();
        // The drop is a Toggle; each change of its state calls the drop's OnToggle.
        dropPrefab.AddComponent<Toggle>().onValueChanged.AddListener(drop.OnToggle);
        Make("Drops", mapObject.transform).AddComponent<SupplyDropsAdapter>().supplyDropPrefab = drop;

        // The map's own ad button also gets a badge in IndicatorController.
        indicators.WatchAdMapButtonIndicator = Badge("WatchAdMapBadge", ButtonWith("MapAdButton", mapScreen.transform, map.OnRequestMapAd));
        return map;
    }

    /// <summary>
    /// Places one continent from a rectangle given as xMin, yMin, xMax, yMax. For the first
    /// rectangle { -900, 50, -350, 600 }, the centre is (-625, 325) and the size is 550 by 550.
    /// </summary>
    private static PolygonCollider2D Continent(Transform parent, string name, string alienShortCode, float[] r)
    {
        GameObject continent = Make(name, parent);
        Vector2 centre = new Vector2((r[0] + r[2]) / 2, (r[1] + r[3]) / 2);
        RectTransform rect = (RectTransform)continent.transform;
        rect.anchoredPosition = centre;
        rect.sizeDelta = new Vector2(r[2] - r[0], r[3] - r[1]);
        PolygonCollider2D collider = continent.AddComponent<PolygonCollider2D>();
        // The collider's points are in the object's local space, so the corners are taken relative
        // to the centre. For the first continent they are (-275, -275), (275, -275), (275, 275)
        // and (-275, 275), going round counterclockwise.
        collider.points = new[] {
            new Vector2(r[0], r[1]) - centre, new Vector2(r[2], r[1]) - centre,
            new Vector2(r[2], r[3]) - centre, new Vector2(r[0], r[3]) - centre };
        MapAreaView view = continent.AddComponent<MapAreaView>();
        view.AlienShortCode = alienShortCode;
        // The whole continent is a button that sends taps to its MapAreaView.
        continent.AddComponent<Button>().onClick.AddListener(view.OnTap);
        view.nameText = Label("Name", continent.transform);
        view.progressText = Label("Progress", continent.transform);
        view.incomeSlider = Make("IncomeSlider", continent.transform).AddComponent<Slider>();
        // Moving the income slider reports the new value to the area view.
        view.incomeSlider.onValueChanged.AddListener(view.OnIncomeSliderChanged);
        return collider;
    }

    #endregion

    #region Prompts

    private static void BuildPrompts(Transform canvas, GameManager gm, MenuAnimationManager menus, Map map)
    {
        GameObject update = Make("UpdatePrompt", canvas, false);
        UpdatePrompt updatePrompt = update.AddComponent<UpdatePrompt>();
        Label("Title", update.transform, "While you were away");
        updatePrompt.daysText = Label("Days", update.transform);
        updatePrompt.hoursText = Label("Hours", update.transform);
        updatePrompt.minutesText = Label("Minutes", update.transform);
        updatePrompt.secondsText = Label("Seconds", update.transform);
        updatePrompt.suppliesEarnedText = Label("SuppliesEarned", update.transform);
        ButtonWith("CloseButton", update.transform, updatePrompt.OnCloseButton);
        // Each prompt panel is handed to MenuAnimationManager, which is given no other way to
        // reach it.
        menus.UpdatePromptPanel = update;

        GameObject dropPanel = Make("SupplyDropPrompt", canvas, false);
        SupplyDropPrompt dropPrompt = dropPanel.AddComponent<SupplyDropPrompt>();
        dropPrompt.image = Make("Image", dropPanel.transform).AddComponent<Image>();
        dropPrompt.descriptionText = Label("Description", dropPanel.transform);
        ButtonWith("OkButton", dropPanel.transform, dropPrompt.OnOkButton);
        menus.SupplyDropPromptPanel = dropPanel;

        // The notification listens only while enabled, so it sits on an always-active object and
        // shows its panel child.
        GameObject notifier = Make("UnlockNotification", canvas);
        UnlockNotification notification = notifier.AddComponent<UnlockNotification>();
        // The panel child starts hidden while its parent stays active.
        GameObject notificationPanel = Make("Panel", notifier.transform, false);
        notification.UnlockDescriptionField = Label("Description", notificationPanel.transform);
        notification.AlienImageSlot = Make("AlienImage", notificationPanel.transform).AddComponent<Image>();
        menus.UnlockNotificationPanel = notificationPanel;

        GameObject warning = Make("UnobtaniumWarning", canvas, false);
        UnobtaniumWarningMessage warningMessage = warning.AddComponent<UnobtaniumWarningMessage>();
        warningMessage.messageText = Label("Message", warning.transform);
        warningMessage.okButton = ButtonWith("OkButton", warning.transform, warningMessage.OnOkButton);
        ButtonWith("CancelButton", warning.transform, warningMessage.OnCancelButton);
        menus.UnobtaniumWarningMessagePanel = warning;

        GameObject spend = Make("SpendResourcesWarning", canvas, false);
        SpendResourcesWarning spendWarning = spend.AddComponent<SpendResourcesWarning>();
        Label("Message", spend.transform, "Are you sure you want to spend these resources?");
        // OK first calls the warning's own handler and then hides the panel; Cancel only hides it.
        ButtonWith("OkButton", spend.transform, spendWarning.OnOKButton).onClick.AddListener(() => spend.SetActive(false));
        ButtonWith("CancelButton", spend.transform, () => spend.SetActive(false));

        // Through Prompt, the OK button runs the action and then the menu trigger that closes the
        // prompt, and the close button runs only the trigger.
        menus.MapWatchAdPromptPanel = Prompt(canvas, "MapWatchAdPrompt",
            "Watch an ad to get more supply drops on the map.", map.ShowAd, menus.TriggerMapWatchAdPrompt);
        menus.MaxedOutSuppliesWarningPanel = Prompt(canvas, "MaxedOutSuppliesWarning",
            "The map is full of supply drops: open some before watching another ad.", map.ShowAd, menus.TriggerMaxedOutSuppliesWarning);
        menus.UnprocessedOrePromptPanel = Prompt(canvas, "OrePrompt",
            "You found unprocessed ore! Process it into Unobtanium.", gm.OnProcessOre, menus.TriggerUnprocessedOrePrompt);
        // The two upgrade menus were made by BuildLists and are found here by name. Their close
        // buttons call the same triggers MenuAnimationManager uses for them.
        menus.AreaUpgradeMenuPanel = canvas.Find("AreaUpgradeMenu").gameObject;
        ButtonWith("CloseButton", canvas.Find("AreaUpgradeMenu"), menus.TriggerAreaUpgradeMenu);
        menus.AlienSpeedUpgradeMenuPanel = canvas.Find("AlienSpeedUpgradeMenu").gameObject;
        ButtonWith("CloseButton", canvas.Find("AlienSpeedUpgradeMenu"), menus.TriggerAlienSpeedUpgradeMenu);

        GameObject victory = Make("Victory", canvas, false);
        Label("Message", victory.transform, "Victory! You gathered all the supplies there are.");
        // Restart does not restart directly; it asks MenuAnimationManager to show the confirmation
        // panel.
        ButtonWith("RestartButton", victory.transform, () => menus.TriggerVictoryRestartMessage(true));
        menus.VictoryMessagePanel = victory;
        GameObject restart = Make("VictoryRestart", canvas, false);
        Label("Message", restart.transform, "Start again from the beginning?");
        // Confirm calls GameManager's clean restart and adds no listener of its own to hide the
        // panel; Cancel only hides it.
        ButtonWith("ConfirmButton", restart.transform, gm.OnCleanRestart);
        ButtonWith("CancelButton", restart.transform, () => restart.SetActive(false));
        menus.VictoryRestartMessagePanel = restart;

        GameObject loading = Make("Loading", canvas, false);
        loading.AddComponent<LoadingScreen>().messageText = Label("Message", loading.transform);
        menus.LoadingMessagePanel = loading;

        // The warp particles' Animator is active from the start and handed to
        // MenuAnimationManager.
        menus.WarpParticlesAnimator = Make("WarpParticles", canvas).AddComponent<Animator>();
    }

    /// <summary>A prompt panel with a message, an action button and a close button.</summary>
    private static GameObject Prompt(Transform canvas, string name, string message, UnityAction action, UnityAction close)
    {
        // The panel starts hidden. The OK button gets the action first and the close action
        // second, so the action always runs before the prompt closes.
        GameObject panel = Make(name, canvas, false);
        Label("Message", panel.transform, message);
        Button ok = ButtonWith("OkButton", panel.transform, action);
        ok.onClick.AddListener(close);
        ButtonWith("CloseButton", panel.transform, close);
        return panel;
    }

    #endregion

    #region Tutorials

    private static void BuildTutorials(Transform canvas, GameManager game, MenuAnimationManager m, Map map, Transform alienTable)
    {
        // The Tutorials holder and each tutorial object are active; only each tutorial's Box
        // starts hidden.
        Transform parent = Make("Tutorials", canvas).transform;
        // The start-up chain: each close button moves GameManager's chain on to the next.
        m.GameBackstoryTutorial = TutorialClosedBy(parent, "Backstory",
            "Your ship crashed on Planet B. Your aliens must explore for supplies.", game.CloseAutomatedTutorial);
        m.SuppliesTutorial = TutorialClosedBy(parent, "Supplies",
            "Supplies come back from every exploration. Spend them to hire more aliens.", game.CloseAutomatedTutorial);
        m.RelicCurrencyTutorial = TutorialClosedBy(parent, "RelicCurrency",
            "Relics raise all your income. You get them by warping.", game.CloseAutomatedTutorial);
        m.UnobtaniumTutorial = TutorialClosedBy(parent, "Unobtanium",
            "Unobtanium buys rare upgrades in the shop.", game.CloseAutomatedTutorial);
        // Instant and delayed tutorials differ only in the TutorialAnimation type added.
        m.AlienTappingTutorial = Tutorial<InstantTutorialAnimation>(parent, "AlienTapping",
            "Tap Explore to send your alien out for supplies.", m);
        // The popover lets this tutorial point at the first alien's Explore button in the live
        // table.
        Popover(m.AlienTappingTutorial, TutorialPopover.TutorialType.FirstAlienExploreButton, alienTable);
        m.KeepCollectingTutorial = Tutorial<DelayedTutorialAnimation>(parent, "KeepCollecting",
            "Keep exploring to gather more supplies.", m);
        m.HireAlienTutorial = Tutorial<DelayedTutorialAnimation>(parent, "HireAlien",
            "You can afford another alien: tap Hire.", m);
        Popover(m.HireAlienTutorial, TutorialPopover.TutorialType.FirstAlienHireButton, alienTable);
        m.HireSecondAlienTutorial = Tutorial<DelayedTutorialAnimation>(parent, "HireSecondAlien",
            "Hire a new kind of alien: it brings back more.", m);
        Popover(m.HireSecondAlienTutorial, TutorialPopover.TutorialType.SecondAlienHireButton, alienTable);
        OverlordsTutorialAnimation overlords = Tutorial<OverlordsTutorialAnimation>(parent, "OverlordHiring",
            "Hire an overlord: its aliens explore by themselves.", m);
        // The secondary box is made inside the menu's OverlordsTab, which BuildTabsAndMenu must
        // already have made, and it starts hidden.
        overlords.secondaryTutorialBox = Make("TutorialBox", canvas.Find("Menu/OverlordsTab"), false);
        m.OverlordHiringTutorial = overlords;
        m.AlienDescriptionTutorial = Tutorial<InstantTutorialAnimation>(parent, "AlienDescription",
            "Tap an alien's information button to learn about it.", m);
        Popover(m.AlienDescriptionTutorial, TutorialPopover.TutorialType.FirstAlienInformationButton, alienTable);
        m.HiringMultiplierAlienTutorial = Tutorial<InstantTutorialAnimation>(parent, "HiringMultiplier",
            "Tap x1 to hire 10, 100 or as many aliens as you can afford.", m);
        m.IncentivizedAdsTutorial = Tutorial<InstantTutorialAnimation>(parent, "IncentivizedAds",
            "Watch an ad to raise your income for a while.", m);
        m.RelicsTutorial = Tutorial<InstantTutorialAnimation>(parent, "Relics",
            "Warp to trade your progress for relics.", m);
        m.GoToMapTutorial = Tutorial<DelayedTutorialAnimation>(parent, "GoToMap",
            "Open the map to find supply drops.", m);
        m.ProfilePanelTutorial = Tutorial<InstantTutorialAnimation>(parent, "ProfilePanel",
            "Your warps, relics and unlocks are in your statistics.", m);
        // The map tutorials are closed by Map's own disable methods rather than by
        // MenuAnimationManager.
        m.MapTutorial = MapTutorial(parent, "Map", "Tap a supply drop to open it.", map.DisableMapTutorial);
        m.MapAreasTutorial = MapTutorial(parent, "MapAreas", "Each area of the map belongs to one kind of alien.", map.DisableMapAreasTutorial);
        m.IncomeSliderTutorial = MapTutorial(parent, "IncomeSlider",
            "Slide to give part of an alien's income to unlocking its area.", map.DisableAreaUITutorial);
    }

    /// <summary>
    /// A tutorial: the Animator its ShowTutorial bool lives in, and a box (text and close button)
    /// shown while that bool is set. Close hides the tutorial through MenuAnimationManager.
    /// </summary>
    private static T Tutorial<T>(Transform parent, string name, string text, MenuAnimationManager menus) where T : TutorialAnimation
    {
        GameObject tutorialObject = Make(name, parent);
        // Show reads the tutorial's ShowTutorial bool from this Animator, and only tutorials with
        // it set are listed.
        tutorialObject.AddComponent<Animator>();
        T tutorial = tutorialObject.AddComponent<T>();
        GameObject box = Make("Box", tutorialObject.transform, false);
        tutorialObject.AddComponent<TutorialBox>().box = box;
        Label("Text", box.transform, text);
        // TutorialClosedBy passes null and adds its own close button instead, so every box ends up
        // with exactly one CloseButton.
        if (menus != null)
        {
            // The lambda captures the tutorial made above, so each close button hides only its own
            // tutorial.
            ButtonWith("CloseButton", box.transform, () => menus.HideTutorial(tutorial));
        }
        return tutorial;
    }

    private static TutorialAnimation MapTutorial(Transform parent, string name, string text, UnityAction close)
    {
        InstantTutorialAnimation tutorial = TutorialClosedBy(parent, name, text, close);
        // Map tutorials are flagged not to trigger the aliens view.
        tutorial.shouldTriggerAliensView = false;
        return tutorial;
    }

    /// <summary>An instant tutorial whose close button calls the game script that ends it.</summary>
    private static InstantTutorialAnimation TutorialClosedBy(Transform parent, string name, string text, UnityAction close)
    {
        InstantTutorialAnimation tutorial = Tutorial<InstantTutorialAnimation>(parent, name, text, null);
        // Transform.Find reaches the Box even though it is inactive.
        ButtonWith("CloseButton", tutorial.transform.Find("Box"), close);
        return tutorial;
    }

    /// <summary>The box's popover lifts the alien cell button the tutorial points at.</summary>
    private static void Popover(TutorialAnimation tutorial, TutorialPopover.TutorialType type, Transform alienTable)
    {
        // The popover goes on the tutorial's Box and is told which cell button to lift and which
        // table holds it.
        TutorialPopover popover = tutorial.transform.Find("Box").gameObject.AddComponent<TutorialPopover>();
        popover.tutorialType = type;
        popover.alienContent = alienTable.gameObject;
    }

    #endregion

    #region Helpers

    private static TextAsset Data(string file)
    {
        // Each call reads the file again from the Data folder next to the application's base
        // directory. A missing file makes File.ReadAllText throw.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
    }

    /// <summary>A UI object (RectTransform) under parent; active or not by its own flag.</summary>
    private static GameObject Make(string name, Transform parent, bool active = true)
    {
        // Giving every object a RectTransform is what lets the casts to RectTransform in Size and
        // elsewhere succeed.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(active);
        // worldPositionStays false keeps the new object's local position and scale unchanged when
        // it is parented.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets only the size; anchors and position are left as they are.
    /// </summary>
    private static void Size(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // The text defaults to empty, and Show skips empty labels, so labels filled at run time
        // appear only once they have content.
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button ButtonWith(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        // The Image gives the button a graphic; a null onClick leaves the button with no listener
        // at all.
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Toggle ToggleWith(string name, Transform parent, UnityAction<bool> onValueChanged)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Toggle toggle = go.AddComponent<Toggle>();
        // The listener receives the toggle's new state, which is why SetActive can be passed
        // straight in.
        toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    /// <summary>An indicator badge: a direct child of its Toggle or Button, off until IndicatorController lights it.</summary>
    private static GameObject Badge(string name, Component owner)
    {
        // The badge starts inactive and is a direct child of the control it marks.
        GameObject badge = Make(name, owner.transform, false);
        badge.AddComponent<Image>();
        return badge;
    }

    #endregion

    #region Player input and output

    /// <summary>
    /// The active object at a path below the root ("Canvas/Aliens/Table/AlienCell 1"), or null.
    /// A name may end in [n] for the n-th active child of that name (1-based), e.g.
    /// "Canvas/Overlords/List/OverlordRow(Clone)[2]/BuyButton"; otherwise the first that leads on.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Returns null before Build, while the root is inactive (including during Build itself)
        // and for an empty path.
        if (root == null || !root.activeInHierarchy || string.IsNullOrEmpty(path))
        {
            return null;
        }
        // Whitespace and then slashes are trimmed at both ends, and a leading "Scene" is optional.
        // "Scene/Canvas/Tabs/MenuTab" and "/Canvas/Tabs/MenuTab/" resolve to the same object.
        string[] parts = path.Trim().Trim('/').Split('/');
        return Walk(root.transform, parts, parts[0] == root.name ? 1 : 0);
    }

    /// <summary>
    /// Depth-first search. Without [n] it tries each active child of that name in turn and goes
    /// back when a deeper step fails. With [n] it commits to the n-th one and returns whatever that
    /// branch gives, even null.
    /// </summary>
    private static GameObject Walk(Transform t, string[] parts, int index)
    {
        if (index == parts.Length)
        {
            return t.gameObject;
        }
        string name = parts[index];
        int nth = 0;
        // The greedy (.*) takes everything before the last bracket, so "A[1][2]" means name "A[1]"
        // with n = 2. "[0]" leaves nth at zero and so acts like no index. Too many digits make
        // int.Parse throw OverflowException.
        Match match = Regex.Match(name, @"^(.*)\[(\d+)\]$");
        if (match.Success)
        {
            name = match.Groups[1].Value;
            nth = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
        }
        int seen = 0;
        foreach (Transform child in t)
        {
            if (child.name != name || !child.gameObject.activeInHierarchy)
            {
                continue;
            }
            seen++;
            if (nth == 0 || seen == nth)
            {
                GameObject found = Walk(child, parts, index + 1);
                // A null from a branch chosen by [n] ends the search; a null from an unindexed
                // branch lets the loop try the next sibling of that name.
                if (found != null || nth != 0)
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The path of an active object below the root, as Find takes it: [n] where active siblings
    /// share its name.
    /// </summary>
    public static string PathOf(Transform t)
    {
        // Builds the path from t upward, adding each name in front, and stops below the root, so
        // the root's name is never included. The root itself gives null, and t must lie under the
        // root.
        string path = null;
        for (; t != null && t != root.transform; t = t.parent)
        {
            path = NameAmongSiblings(t) + (path == null ? "" : "/" + path);
        }
        return path;
    }

    private static string NameAmongSiblings(Transform t)
    {
        // Counts t's active siblings with the same name, t included, and records t's 1-based place
        // among them. With three active "OverlordRow(Clone)" siblings and t second, the result is
        // "OverlordRow(Clone)[2]"; with just one, the plain name is used.
        int nth = 0, same = 0;
        foreach (Transform sibling in t.parent)
        {
            if (sibling.name == t.name && sibling.gameObject.activeInHierarchy)
            {
                same++;
                nth = sibling == t ? same : nth;
            }
        }
        return same > 1 ? t.name + "[" + nth + "]" : t.name;
    }

    /// <summary>
    /// A touch: an interactable Button's onClick, or a Toggle flipped. Returns "tapped path" or an
    /// "error: ..." line.
    /// </summary>
    public static string Tap(string path)
    {
        GameObject go = Find(path);
        // GetComponent takes the first Selectable on the object, so a Slider or another Selectable
        // fails the Button and Toggle check below.
        Selectable selectable = go == null ? null : go.GetComponent<Selectable>();
        if (go == null)
        {
            return "error: no active object at " + path;
        }
        if (!(selectable is Button) && !(selectable is Toggle))
        {
            return "error: " + path + " is neither a Button nor a Toggle";
        }
        // A control that is not interactable, or whose component or object is not active and
        // enabled, is refused.
        if (!selectable.interactable || !selectable.isActiveAndEnabled)
        {
            return "error: " + path + " is not interactable";
        }
        Button button = selectable as Button;
        if (button != null)
        {
            // Invoking onClick runs every listener in the order they were added, such as a
            // prompt's action before its close.
            button.onClick.Invoke();
        }
        else
        {
            Toggle toggle = (Toggle)selectable;
            // Flipping isOn fires the toggle's onValueChanged, which for the tabs shows or hides
            // their panels.
            toggle.isOn = !toggle.isOn;
        }
        return "tapped " + path;
    }

    /// <summary>Sets an interactable Slider's value (its onValueChanged runs when the value changes).</summary>
    public static string Slide(string path, float value)
    {
        GameObject go = Find(path);
        Slider slider = go == null ? null : go.GetComponent<Slider>();
        if (slider == null)
        {
            return "error: no active slider at " + path;
        }
        if (!slider.interactable)
        {
            return "error: " + path + " is not interactable";
        }
        // Unity's Slider clamps the value to its range, and the reply reads the value back, so it
        // reports the clamped value.
        slider.value = value;
        return "slid " + path + " to " + slider.value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// What the screen shows: every active, non-empty Text as "path: text", the balance of each
    /// currency as "name: quantity", and each shown tutorial as "tutorial: path".
    /// </summary>
    public static List<string> Show()
    {
        // The result comes in three groups in order: texts in hierarchy order, then currency
        // balances, then shown tutorials.
        List<string> lines = new List<string>();
        if (root == null)
        {
            return lines;
        }
        // GetComponentsInChildren without includeInactive leaves out texts on inactive objects,
        // including every template under Prefabs.
        foreach (Text text in root.GetComponentsInChildren<Text>())
        {
            if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
            {
                // Newlines are escaped so each label stays on one line of output.
                lines.Add(PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
            }
        }
        // Balances come from the client's current user rather than from the canvas, so they are
        // listed even when no label shows them.
        foreach (Currency currency in ClientManager.Instance.TheClient.TheUser.Currencies)
        {
            lines.Add(currency.Name + ": " + currency.Quantity.ToString(CultureInfo.InvariantCulture));
        }
        foreach (TutorialAnimation tutorial in root.GetComponentsInChildren<TutorialAnimation>())
        {
            Animator animator = tutorial.GetComponent<Animator>();
            // A tutorial counts as shown only while its Animator's ShowTutorial bool is set,
            // whatever its box's active state.
            if (animator != null && animator.GetBool(MenuAnimationManager.showTutorialAnimHash))
            {
                lines.Add("tutorial: " + PathOf(tutorial.transform));
            }
        }
        return lines;
    }

    #endregion
}
