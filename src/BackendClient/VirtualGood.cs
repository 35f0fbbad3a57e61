namespace BackendClient
{
    /// <summary>
    /// Base of every purchasable item (aliens, overlords, upgrades, unlocks, catalog goods). Loaded
    /// by Newtonsoft.Json from the data files and the saves, so every member is publicly settable.
    /// Equality is reference identity.
    /// </summary>
    public class VirtualGood
    {
        public VirtualGood()
        {
        }

        /// <summary>
        /// Unique id of the good.
        /// </summary>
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

        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the good's icon sprite; may be empty.
        /// </summary>
        public string IconURL
        {
            get;
            set;
        }

        /// <summary>
        /// Catalog category (GameManager.CurrencyPackCategory for currency packs).
        /// </summary>
        public string Category
        {
            get;
            set;
        }

        /// <summary>
        /// The catalog's product id, looked up by Game.GetVirtualGoodWithIAPID.
        /// </summary>
        public string IAPID
        {
            get;
            set;
        }

        /// <summary>
        /// The currency the good costs; for a currency pack, the currency it awards.
        /// </summary>
        public string CurrencyShortCode
        {
            get;
            set;
        }

        public double CurrencyCost
        {
            get;
            set;
        }

        /// <summary>
        /// Amount of CurrencyShortCode a currency pack gives.
        /// </summary>
        public double CurrencyAwarded
        {
            get;
            set;
        }

        public bool IsCurrencyPack
        {
            get;
            set;
        }

        /// <summary>
        /// A consumable can be bought again after it was purchased.
        /// </summary>
        public bool IsConsumable
        {
            get;
            set;
        }

        public bool IsPurchased
        {
            get;
            set;
        }

        /// <summary>
        /// Position of the good within its data list.
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// Count currently owned.
        /// </summary>
        public int Quantity
        {
            get;
            set;
        }

        /// <summary>
        /// Count ever bought.
        /// </summary>
        public int QuantityPurchased
        {
            get;
            set;
        }
    }
}
