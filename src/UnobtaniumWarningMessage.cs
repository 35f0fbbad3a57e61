using UnityEngine;
using UnityEngine.UI;
using BackendClient;

/// <summary>
/// The 'spend unobtanium?' confirmation. Whoever opens it fills the statics, possibly right after
/// opening it (AlienSpeedUpgradeView does), so they are read every frame and on the buttons, never
/// only when the panel opens.
/// </summary>
public class UnobtaniumWarningMessage : MonoBehaviour
{
    public static VirtualGood GoodToPurchase;
    public static ShopPanelView.AttemptToPurchaseCallback callbackFunction;
    public static string Message;

    public Text messageText;
    public Button okButton;

    void OnEnable()
    {
        UpdateView();
    }

    void Update()
    {
        UpdateView();
    }

    public void OnOkButton()
    {
        if (!CanAffordGood())
        {
            return;
        }

        // -1 charges the good's own price, in its own currency.
        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(GoodToPurchase, 1, -1);

        if (callbackFunction != null)
        {
            callbackFunction();
        }

        Close();
    }

    public void OnCancelButton()
    {
        Close();
    }

    private void Close()
    {
        // Closed through the manager's toggle, so the manager and the panel agree on its state.
        if (gameObject.activeSelf)
        {
            SingletonBehaviour<MenuAnimationManager>.Instance.TriggerUnobtaniumWarningMessage();
        }
    }

    private void UpdateView()
    {
        if (messageText != null)
        {
            string message = Message ?? string.Empty;

            if (messageText.text != message)
            {
                messageText.text = message;
            }
        }

        if (okButton != null)
        {
            okButton.interactable = CanAffordGood();
        }
    }

    private static bool CanAffordGood()
    {
        if (GoodToPurchase == null)
        {
            return false;
        }

        Currency currency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GoodToPurchase.CurrencyShortCode);

        return currency != null && currency.Quantity >= GoodToPurchase.CurrencyCost;
    }
}
