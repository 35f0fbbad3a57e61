using AssemblyCSharp;

/// <summary>
/// One unobtainium item of the shop. Buying asks first: the warning message buys the item on OK.
/// The per-alien speed item (no target) opens the list of aliens to choose from instead.
/// </summary>
public class UnobtainiumUpgradeView : PurchaseableView
{
    public override void OnBuyButton()
    {
        Upgrade upgrade = virtualGood as Upgrade;

        if (upgrade.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier && upgrade.TheEffect.TargetShortCode == string.Empty)
        {
            SingletonBehaviour<MenuAnimationManager>.Instance.TriggerAlienSpeedUpgradeMenu();
            return;
        }

        UnobtaniumWarningMessage.GoodToPurchase = upgrade;
        UnobtaniumWarningMessage.callbackFunction = null;
        UnobtaniumWarningMessage.Message = ShopPanelView.PurchaseWarningString.Replace("<>", ReadableNumber.GetShortNumber(upgrade.CurrencyCost, "{0}"));
        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerUnobtaniumWarningMessage();
    }
}
