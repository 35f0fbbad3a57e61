using System.Collections.Generic;

namespace BackendClient
{
    /// <summary>
    /// The local player: the wallet (one live Currency per short code) and the purchase API.
    /// </summary>
    public class User
    {
        public delegate void PurchasedVirtualGood(VirtualGood good, int quantity);
        public static event PurchasedVirtualGood OnPurchasedVirtualGood;

        private List<Currency> currencies;

        public User(List<Currency> currencies)
        {
            this.currencies = currencies ?? new List<Currency>();
        }

        /// <summary>
        /// The player's balances, in the order of the currencies data.
        /// </summary>
        public List<Currency> Currencies
        {
            get { return currencies; }
        }

        /// <summary>
        /// The live Currency with that short code (the same object every time), or null.
        /// </summary>
        public Currency GetCurrencyMatchingShortCode(string shortCode)
        {
            return currencies.Find(x => x.ShortCode == shortCode);
        }

        /// <summary>
        /// Buys quantity of a good. A cost of -1 charges the good's price (CurrencyCost * quantity)
        /// in its currency; any other cost is charged as given, so 0 grants the good for free. A
        /// purchase the currency cannot cover changes nothing. OnPurchasedVirtualGood is raised before
        /// this returns.
        /// </summary>
        public void PurchaseVirtualGood(VirtualGood good, int quantity, double cost = 0)
        {
            if (good == null || quantity <= 0)
            {
                return;
            }

            if (good.IAPID == AssemblyCSharp.GameManager.ProcessOreShortCode)
            {
                ProcessOre(good, quantity);
                return;
            }

            double price = cost == -1 ? good.CurrencyCost * quantity : cost;
            if (price < 0)
            {
                return;
            }

            Currency currency = GetCurrencyMatchingShortCode(good.CurrencyShortCode);

            if (good.IsCurrencyPack)
            {
                // A pack's price is real money, which only the billing service can take; here a pack
                // is only handed out for free, adding CurrencyAwarded per pack to its currency.
                if (price > 0 || currency == null)
                {
                    return;
                }

                RecordPurchase(good, quantity, false);
                currency.Quantity += good.CurrencyAwarded * quantity;
            }
            else
            {
                // A good without a currency (empty CurrencyShortCode) can only be granted for free.
                if (price > 0 && (currency == null || currency.Quantity < price))
                {
                    return;
                }

                RecordPurchase(good, quantity, true);

                if (price > 0)
                {
                    currency.QuantitySpent += price;
                    currency.Quantity -= price;
                }
            }

            RaisePurchased(good, quantity);
        }

        /// <summary>
        /// The catalog's "process_ore" good: all unprocessed ore (the good's currency) becomes
        /// unobtainium, one for one. With no ore nothing changes.
        /// </summary>
        private void ProcessOre(VirtualGood good, int quantity)
        {
            Currency ore = GetCurrencyMatchingShortCode(good.CurrencyShortCode);
            Currency unobtainium = GetCurrencyMatchingShortCode(AssemblyCSharp.GameManager.UnobtaniumCurrencyCode);

            if (ore == null || unobtainium == null || !(ore.Quantity > 0))
            {
                return;
            }

            double processedOre = ore.Quantity;

            RecordPurchase(good, quantity, true);
            ore.QuantitySpent += processedOre;
            ore.Quantity = 0;
            unobtainium.Quantity += processedOre;

            RaisePurchased(good, quantity);
        }

        private static void RecordPurchase(VirtualGood good, int quantity, bool addToOwned)
        {
            if (addToOwned)
            {
                good.Quantity += quantity;
            }

            good.QuantityPurchased += quantity;
            good.IsPurchased = true;
        }

        private static void RaisePurchased(VirtualGood good, int quantity)
        {
            if (OnPurchasedVirtualGood != null)
            {
                OnPurchasedVirtualGood(good, quantity);
            }
        }
    }
}
