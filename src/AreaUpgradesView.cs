/*
 * Row view for an area upgrade. Buying purchases one unit through the backend user, raises the
 * static OnPurchasedAreaUpgrade event with the upgrade, then triggers the area upgrade menu.
 */
using UnityEngine;
using AssemblyCSharp;

public class AreaUpgradesView : PurchaseableView
{
    public delegate void PurchasedAreaUpgrade(Upgrade upgrade);
    public static event PurchasedAreaUpgrade OnPurchasedAreaUpgrade;

    public override void OnBuyButton()
    {
        BackendClient.SingletonBehaviour<BackendClient.ClientManager>.Instance.TheClient.TheUser.PurchaseVirtualGood(virtualGood, 1, 0.0);

        if (OnPurchasedAreaUpgrade != null)
        {
            OnPurchasedAreaUpgrade(virtualGood as Upgrade);
        }

        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerAreaUpgradeMenu();
    }

    public override void UpdateForData(object data)
    {
        base.UpdateForData(data);
        // Enables the button after the base refresh, overriding its affordability result.
        buyButton.interactable = true;
    }
}
