using System;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using BackendClient;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one scene helper of the tests: a fresh engine, an empty PlayerPrefs file, a fixed random
/// seed and the scene as the player builds it. Restart starts the game again from the same file,
/// as a second launch of the program would.
/// </summary>
public static class TestScene
{
    public static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    public static User Player
    {
        get { return ClientManager.Instance.TheClient.TheUser; }
    }

    public static Currency Supplies
    {
        get { return Player.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode); }
    }

    public static void StartNewGame()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>
    /// Quits the game and launches it again from the saved file; whileClosed may change the save
    /// in between.
    /// </summary>
    public static void Restart(Action whileClosed = null)
    {
        Engine.SendApplicationQuit();
        if (whileClosed != null)
        {
            whileClosed();
            PlayerPrefs.Save();
        }
        // Setting the path reads the file again, as a new process would.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Launch();
    }

    /// <summary>A tap as the player does it, then one frame; false when the tap was refused.</summary>
    public static bool Tap(string path)
    {
        bool tapped = GameScene.Tap(path).StartsWith("tapped");
        Engine.Step(1f / 30f);
        return tapped;
    }

    public static bool IsActive(string path)
    {
        return GameScene.Find(path) != null;
    }

    public static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    public static Currency Currency(string code)
    {
        return Player.GetCurrencyMatchingShortCode(code);
    }

    public static string TextAt(string path)
    {
        return GameScene.Find(path).GetComponent<Text>().text;
    }

    public static void OpenMenu(string tab)
    {
        Tap("Canvas/Tabs/MenuTab");
        Tap("Canvas/Menu/" + tab);
    }

    /// <summary>
    /// Closes the start-up tutorials that are open as the player does, in the chain's order; the
    /// alien-tapping one's close only hides it until the first payout.
    /// </summary>
    public static void CloseStartUpTutorials()
    {
        foreach (string name in new[] { "Backstory", "Supplies", "RelicCurrency", "Unobtanium", "AlienTapping" })
        {
            Tap("Canvas/Tutorials/" + name + "/Box/CloseButton");
        }
    }

    /// <summary>Backdates the alien's running timer so it pays out in the next frames.</summary>
    public static void PayOutTimer(Alien alien)
    {
        alien.TimerStartedDateTime = DateTime.UtcNow.AddSeconds(-alien.GetActualExplorationDownTime());
        Run(0.3f);
    }

    /// <summary>Backdates the last drop past the planet's interval and lets the drop timer tick.</summary>
    public static void SpawnDropsOnTheTimer()
    {
        Game.TheStatistics.LastSupplyDropTime = DateTime.UtcNow.AddHours(-Game.CurrentPlanet.CurrentSupplyDropIntervalHours - 1);
        Run(IncentivizationManager.TimerUpdateInterval + 0.1f);
    }

    private static void Launch()
    {
        Engine.Reset();
        Social.Reset();
        ClearGameEvents();
        UnityEngine.Random.InitState(7);
        GameScene.Build();
        Engine.Step(1f / 30f);
    }

    /// <summary>
    /// The game's events are static: a new process starts with none, so neither does a new test.
    /// </summary>
    private static void ClearGameEvents()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !type.IsGenericTypeDefinition)
                {
                    field.SetValue(null, null);
                }
            }
        }
    }
}
