using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The shop's bulk actions. Each one opens the loading overlay first (GameManager.ShowLoadingScreen)
/// and runs a moment later through GameManager.DelayFunction, so the overlay is up while the action
/// runs; the action itself sets GameManager's LoadingDone, which closes the overlay.
/// </summary>
public class ShopPanelView : MonoBehaviour
{
    /// <summary>
    /// A purchase to run once the player has confirmed spending (SpendResourcesWarning,
    /// UnobtaniumWarningMessage).
    /// </summary>
    public delegate void AttemptToPurchaseCallback();

    /// <summary>
    /// Template of the spend warning; "<>" is replaced with the short-formatted price.
    /// </summary>
    public static string PurchaseWarningString = "Are you sure you want to spend <> Unobtanium?";

    /// <summary>
    /// Seconds between opening the overlay and starting the action.
    /// </summary>
    public static float LoadingDelay = 0.1f;

    #region Buttons
    public void OnBuyAllSupplyUpgradesButton()
    {
        RunBehindLoadingScreen(LoadingScreen.LoadingMessageType.BuyAllSupplyUpgrades,
            SingletonBehaviour<GameManager>.Instance.BuyAllSupplyUpgrades);
    }

    public void OnBuyAllRelicUpgradesButton()
    {
        RunBehindLoadingScreen(LoadingScreen.LoadingMessageType.BuyAllRelicUpgrades,
            SingletonBehaviour<GameManager>.Instance.BuyAllRelicUpgrades);
    }

    public void OnWarpButton()
    {
        RunBehindLoadingScreen(LoadingScreen.LoadingMessageType.ResetForRelics,
            SingletonBehaviour<GameManager>.Instance.ResetProgressForRelics);
    }
    #endregion

    private void RunBehindLoadingScreen(LoadingScreen.LoadingMessageType type, GameManager.DelayedFunction action)
    {
        GameManager gameManager = SingletonBehaviour<GameManager>.Instance;

        gameManager.ShowLoadingScreen(type);
        // Run on GameManager, which stays active while the shop may close. The warp's reset stops
        // GameManager's coroutines (ending the overlay's coroutine too), which is why
        // ResetProgressForRelics closes the overlay itself.
        gameManager.StartCoroutine(gameManager.DelayFunction(action, LoadingDelay));
    }
}
