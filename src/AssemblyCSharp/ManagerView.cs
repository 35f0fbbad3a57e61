using UnityEngine;
using AssemblyCSharp;

namespace AssemblyCSharp
{
    public class ManagerView : PurchaseableView
    {
        protected override void UpdateBuyButton()
        {
            base.UpdateBuyButton();

            // Unowned managers are gray with a visible button. Owned ones hide the button.
            if (!virtualGood.IsPurchased)
            {
                buyButton.gameObject.SetActive(true);
                image.color = Color.gray;
            }
            else
            {
                buyButton.gameObject.SetActive(false);
                image.color = Color.white;
            }
        }
    }
}
