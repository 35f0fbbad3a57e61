using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading overlay shown while a long shop action runs. GameManager.ShowLoadingScreen sets
/// MessageType before the overlay opens, and each opening shows the text for that type.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public enum LoadingMessageType
    {
        BuyAllSupplyUpgrades,
        BuyAllRelicUpgrades,
        ResetForRelics
    }

    public static LoadingMessageType MessageType = LoadingMessageType.BuyAllSupplyUpgrades;

    public static string BuyAllSupplyUpgradesMessage = "Buying all affordable upgrades...";
    public static string BuyAllRelicUpgradesMessage = "Buying all affordable relic upgrades...";
    public static string ResetForRelicsMessage = "Warping...";

    public Text messageText;

    void OnEnable()
    {
        if (messageText != null)
        {
            messageText.text = GetMessageForType(MessageType);
        }
    }

    public static string GetMessageForType(LoadingMessageType type)
    {
        switch (type)
        {
            case LoadingMessageType.BuyAllRelicUpgrades:
                return BuyAllRelicUpgradesMessage;
            case LoadingMessageType.ResetForRelics:
                return ResetForRelicsMessage;
            default:
                return BuyAllSupplyUpgradesMessage;
        }
    }
}
