namespace BackendClient
{
    /// <summary>
    /// One of the player's balances. Every write to Quantity raises OnCurrencyQuantityChanged, and a
    /// rise is also added to TotalQuantity (the lifetime amount gained, never lowered by spending).
    /// </summary>
    public class Currency
    {
        public delegate void CurrencyQuantityChanged(Currency currency);
        public static event CurrencyQuantityChanged OnCurrencyQuantityChanged;

        /// <summary>
        /// Raised after any of the three amounts changes; ClientManager keeps the saved balances in
        /// step with it.
        /// </summary>
        internal static event CurrencyQuantityChanged OnAmountsChanged;

        private double quantity;
        private double totalQuantity;
        private double quantitySpent;

        public string ShortCode
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the currency's icon sprite (ResourcesManager.GetSpriteWithName).
        /// </summary>
        public string IconURL
        {
            get;
            set;
        }

        public double Quantity
        {
            get { return quantity; }
            set
            {
                double rise = value - quantity;
                quantity = value;

                // Only gains count toward the lifetime total: 10 -> 25 adds 15, 25 -> 5 adds nothing.
                if (rise > 0)
                {
                    totalQuantity += rise;
                }

                if (OnCurrencyQuantityChanged != null)
                {
                    OnCurrencyQuantityChanged(this);
                }

                RaiseAmountsChanged();
            }
        }

        public double TotalQuantity
        {
            get { return totalQuantity; }
            set
            {
                totalQuantity = value;
                RaiseAmountsChanged();
            }
        }

        public double QuantitySpent
        {
            get { return quantitySpent; }
            set
            {
                quantitySpent = value;
                RaiseAmountsChanged();
            }
        }

        /// <summary>
        /// Puts back saved amounts without raising any event (used while the client is built, before
        /// the game listens).
        /// </summary>
        internal void RestoreAmounts(double savedQuantity, double savedTotalQuantity, double savedQuantitySpent)
        {
            quantity = savedQuantity;
            totalQuantity = savedTotalQuantity;
            quantitySpent = savedQuantitySpent;
        }

        private void RaiseAmountsChanged()
        {
            if (OnAmountsChanged != null)
            {
                OnAmountsChanged(this);
            }
        }
    }
}
