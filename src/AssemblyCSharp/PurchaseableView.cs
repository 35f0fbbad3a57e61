/*
 * Row for a purchasable virtual good. UpdateForData copies the good's icon, name, description and
 * cost into whichever UI fields are assigned, then UpdateBuyButton decides whether buying is
 * allowed. While enabled, the row listens for currency changes and purchases and re-runs
 * UpdateForData for its own good, so the button follows the player's balance. OnBuyButton buys one
 * unit; subclasses override the button rule or the buy action.
 */
using UnityEngine;
using UnityEngine.UI;
using BackendClient;
using AssemblyCSharp;

namespace AssemblyCSharp
{
    public abstract class PurchaseableView : AdapterView
    {
        public Image image;
        public Text nameText;
        public Text descriptionText;
        public Text costText;
        public Button buyButton;
        public Text buyButtonText;

        /// <summary>
        /// Starts as an empty good so the handlers and UpdateBuyButton have an object before any
        /// data arrives.
        /// </summary>
        protected VirtualGood virtualGood = new VirtualGood();
        
        // When enabled, we change our behaviour to respond to changes in game currencies
        private void OnEnable()
        {
            BackendClient.Currency.OnCurrencyQuantityChanged += Currency_OnCurrencyQuantityChanged;
            User.OnPurchasedVirtualGood += User_OnPurchasedVirtualGood;
        }
        
        private void OnDisable()
        {
            BackendClient.Currency.OnCurrencyQuantityChanged -= Currency_OnCurrencyQuantityChanged;
            User.OnPurchasedVirtualGood -= User_OnPurchasedVirtualGood;
        }

        public override void UpdateForData(object data)
        {
            // Null or non-VirtualGood data is ignored and the previous good stays in place.
            if(data == null || !(data is VirtualGood))
            {
                return;
            }

            virtualGood = (VirtualGood)data;

            // Load all images of this passed in object
            if(!string.IsNullOrEmpty(virtualGood.IconURL) && image != null)
            {
                Sprite sprite = SingletonBehaviour<ResourcesManager>.Instance.GetSpriteWithName(virtualGood.IconURL);

                if(sprite != null)
                {
                    image.sprite = sprite;
                }
            }
            
            if(nameText != null)
            {
                nameText.text = virtualGood.Name;
            }
            
            if(descriptionText != null)
            {
                descriptionText.text = virtualGood.Description;
                // Hides the description text when it is empty.
                descriptionText.enabled = !string.IsNullOrEmpty(descriptionText.text);
            }
            
            if(costText != null)
            {
                costText.text = ReadableNumber.GetShortNumber(virtualGood.CurrencyCost, ProfilePanel.DecimalFormat);
            }

            UpdateBuyButton();
        }

        protected virtual void UpdateBuyButton()
        {
            if(buyButton == null)
            {
                return;
            }

            // A consumable can always be bought again, a non-consumable only until it is owned. In
            // both cases the button is enabled only if the user holds the good's currency at or
            // above its cost, so 50 held against a cost of 50 enables it.
            if(virtualGood.IsConsumable || (!virtualGood.IsConsumable && !virtualGood.IsPurchased))
            {
                BackendClient.Currency currency = BackendClient.SingletonBehaviour<BackendClient.ClientManager>.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(virtualGood.CurrencyShortCode);
                
                if(currency != null)
                {
                    if(currency.Quantity >= virtualGood.CurrencyCost)
                    {
                        buyButton.interactable = true;
                        return;
                    }
                }
            }
            else
            {
                // An owned non-consumable always disables the button.
                buyButton.interactable = false;
                return;
            }

            // Reached when the currency is missing or too low.
            buyButton.interactable = false;
        }

        #region Event Handlers
        private void Currency_OnCurrencyQuantityChanged(Currency currency)
        {
           // Refreshes only when the changed currency is the one the good is bought with.
           if(currency.ShortCode == virtualGood.CurrencyShortCode)
            {
                UpdateForData(virtualGood);
            }
        }
        
        private void User_OnPurchasedVirtualGood(VirtualGood good, int quantity)
        {
            // Check if the purchased good is the one we are concerned about
            if(good == virtualGood)
            {
                UpdateForData(virtualGood);
            }
        }
        #endregion    

        public virtual void OnBuyButton()
        {
            BackendClient.SingletonBehaviour<BackendClient.ClientManager>.Instance.TheClient.TheUser.PurchaseVirtualGood(virtualGood, 1, -1.0);
        }
    }
}
