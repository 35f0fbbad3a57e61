using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BackendClient
{
    /// <summary>
    /// Scene singleton owning the store client: the player (TheClient.TheUser) with the currencies
    /// from currenciesTextAsset and the balances saved in PlayerPrefs, and the catalog (TheGame)
    /// from catalogTextAsset. Built in Awake, so before any Start. Balances are written to
    /// PlayerPrefs (CurrenciesKey) whenever an amount changes, and the file is saved on pause and
    /// quit; GameManager.Save's PlayerPrefs.Save writes them together with the rest of the game.
    /// </summary>
    public class ClientManager : SingletonBehaviour<ClientManager>
    {
        public static string CurrenciesKey = "Currencies";

        /// <summary>
        /// JSON array of currencies: ShortCode, Name, IconURL.
        /// </summary>
        public TextAsset currenciesTextAsset;

        /// <summary>
        /// JSON array of catalog goods (VirtualGood members plus Category and IAPID).
        /// </summary>
        public TextAsset catalogTextAsset;

        private Client theClient;
        private Game theGame;

        public Client TheClient
        {
            get
            {
                EnsureLoaded();
                return theClient;
            }
        }

        public Game TheGame
        {
            get
            {
                EnsureLoaded();
                return theGame;
            }
        }

        /// <summary>
        /// One saved balance (the CurrenciesKey value is a JSON array of these).
        /// </summary>
        private class SavedBalance
        {
            public string ShortCode { get; set; }
            public double Quantity { get; set; }
            public double TotalQuantity { get; set; }
            public double QuantitySpent { get; set; }
        }

        void Awake()
        {
            // Built here when the data is assigned (as in the scene); otherwise on first use.
            if (currenciesTextAsset != null)
            {
                EnsureLoaded();
            }
        }

        void OnEnable()
        {
            Currency.OnAmountsChanged += Currency_OnAmountsChanged;
        }

        void OnDisable()
        {
            Currency.OnAmountsChanged -= Currency_OnAmountsChanged;
        }

        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                SaveBalances();
                PlayerPrefs.Save();
            }
        }

        void OnApplicationQuit()
        {
            SaveBalances();
            PlayerPrefs.Save();
        }

        private void Currency_OnAmountsChanged(Currency currency)
        {
            SaveBalances();
        }

        private void EnsureLoaded()
        {
            if (theClient != null)
            {
                return;
            }

            List<Currency> currencies = null;
            if (currenciesTextAsset != null && !string.IsNullOrEmpty(currenciesTextAsset.text))
            {
                currencies = JsonConvert.DeserializeObject<List<Currency>>(currenciesTextAsset.text);
            }

            User user = new User(currencies);
            RestoreBalances(user);

            theGame = new Game(catalogTextAsset != null ? catalogTextAsset.text : null);
            theClient = new Client(user);
        }

        private static void RestoreBalances(User user)
        {
            string saved = PlayerPrefs.GetString(CurrenciesKey);
            if (string.IsNullOrEmpty(saved))
            {
                return;
            }

            List<SavedBalance> balances = JsonConvert.DeserializeObject<List<SavedBalance>>(saved);
            if (balances == null)
            {
                return;
            }

            foreach (SavedBalance balance in balances)
            {
                // Balances of currencies no longer in the data are dropped.
                Currency currency = user.GetCurrencyMatchingShortCode(balance.ShortCode);
                if (currency != null)
                {
                    currency.RestoreAmounts(balance.Quantity, balance.TotalQuantity, balance.QuantitySpent);
                }
            }
        }

        /// <summary>
        /// Writes every balance to PlayerPrefs (in memory; PlayerPrefs.Save writes the file).
        /// </summary>
        private void SaveBalances()
        {
            if (theClient == null)
            {
                return;
            }

            List<SavedBalance> balances = new List<SavedBalance>();
            foreach (Currency currency in theClient.TheUser.Currencies)
            {
                balances.Add(new SavedBalance {
                    ShortCode = currency.ShortCode,
                    Quantity = currency.Quantity,
                    TotalQuantity = currency.TotalQuantity,
                    QuantitySpent = currency.QuantitySpent,
                });
            }

            PlayerPrefs.SetString(CurrenciesKey, JsonConvert.SerializeObject(balances));
        }
    }
}
