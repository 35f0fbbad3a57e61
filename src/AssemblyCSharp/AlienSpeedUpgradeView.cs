/*
 * Row for buying a permanent speed bonus for one alien. The button is enabled and the image white
 * only while the alien lacks that bonus. Pressing buy does not purchase anything directly. Instead
 * it shows the unobtanium warning and stores a speed upgrade created for the alien as the good to
 * purchase. It then fills the message by replacing "<>" with the short form of that upgrade's
 * cost.
 */
using UnityEngine;
using AssemblyCSharp;
using BackendClient;

namespace AssemblyCSharp
{
    public class AlienSpeedUpgradeView : PurchaseableView
    {
        protected override void UpdateBuyButton()
        {
            base.UpdateBuyButton();

            if(!SingletonBehaviour<GameManager>.Instance.AlienHasPermanentSpeedBonus(virtualGood as Alien))
            {
                image.color = Color.white;
                buyButton.interactable = true;
            }
            else
            {
                buyButton.interactable = false;
                image.color = Color.gray;
            }
        }

        public override void OnBuyButton()
        {
            SingletonBehaviour<MenuAnimationManager>.Instance.TriggerUnobtaniumWarningMessage(); 
            SingletonBehaviour<MenuAnimationManager>.Instance.TriggerAlienSpeedUpgradeMenu();
            UnobtaniumWarningMessage.GoodToPurchase = SingletonBehaviour<GameManager>.Instance.CreateSpeedUpgradeForAlien(virtualGood as Alien);
            UnobtaniumWarningMessage.callbackFunction = null;
            UnobtaniumWarningMessage.Message = ShopPanelView.PurchaseWarningString;
            UnobtaniumWarningMessage.Message = UnobtaniumWarningMessage.Message.Replace("<>", ReadableNumber.GetShortNumber(UnobtaniumWarningMessage.GoodToPurchase.CurrencyCost, "{0}"));
        }

        public override void UpdateForData(object data)
        {
            base.UpdateForData(data);
            // Replaces any icon loaded by the base with the alien's own sprite.
            image.sprite = (virtualGood as Alien).GetTexture();
        }
    }
}
