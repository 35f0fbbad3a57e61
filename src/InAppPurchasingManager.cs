using BackendClient;

/// <summary>
/// Front of the store's billing service. Billing itself is an outside service that is not part of
/// this build and nothing in the game starts a real-money purchase, so this only records that the
/// store was initialised; OnPurchasedVirtualGood is where a delivered purchase would be announced.
/// </summary>
public class InAppPurchasingManager : SingletonBehaviour<InAppPurchasingManager>
{
    public delegate void PurchasedVirtualGood(VirtualGood good);
    public static event PurchasedVirtualGood OnPurchasedVirtualGood;

    public bool IsInitialized
    {
        get;
        private set;
    }

    /// <summary>
    /// Called once by GameManager.Init after the game is loaded.
    /// </summary>
    public void Initialize()
    {
        IsInitialized = true;
    }
}
