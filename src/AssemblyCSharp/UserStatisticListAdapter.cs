/*
 * Builds the rows of a statistics list from the user's backend currencies and the game manager's
 * planets and statistics. Numbers are shortened through ReadableNumber, using either a
 * whole-number format or a two-decimal format. While the component is enabled, any currency
 * quantity change rebuilds every row. Rows are merged into the adapter's dictionary by name, so a
 * row already on screen keeps its entry and only gets a new value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
	public class UserStatisticListAdapter : ListAdapter
	{
		public static string SuppliesAvailableName = "Supplies Available";
		public static string SuppliesThisSessionName = "Supplies Earned this Session";
		public static string CareerEarningsName = "Career Earnings";
		public static string TotalResetsName = "Total Resets";
		public static string TotalRelicsName = "Total Relics";
		public static string TotalRelicsSpentName = "Total Relics Spent";
		public static string UnlocksEarnedName = "Unlocks Earned";

		/// <summary>
		/// Standard .NET numeric formats: n0 adds group separators and no decimals, and n2 keeps
		/// two decimals.
		/// </summary>
		private string NoDecimals = "{0:n0}";
		private string DecimalFormat = "{0:n2}";

		protected override List<object> dataSource 
		{
			get 
			{
				List<UserStatistic> userStatistics = new List<UserStatistic>();

				BackendClient.Currency suppliesCurrency = BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode);
				// The Supplies Available row is left out when no currency matches the supplies
				// short code.
				if(suppliesCurrency != null)
				{
					userStatistics.Add(new UserStatistic(SuppliesAvailableName, ReadableNumber.GetShortNumber(suppliesCurrency.Quantity, DecimalFormat)));
				}

				// One row for the session: the supplies earned on every unlocked planet together.
				double suppliesThisSession = 0;
				foreach (Planet planet in GameManager.Instance.Planets) {
					if(planet.IsUnlocked){
						suppliesThisSession += planet.SuppliesEarned;
					}		
				}
				userStatistics.Add(new UserStatistic(SuppliesThisSessionName, ReadableNumber.GetShortNumber(suppliesThisSession, DecimalFormat)));

				userStatistics.Add(new UserStatistic(CareerEarningsName, ReadableNumber.GetShortNumber(BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode).TotalQuantity, DecimalFormat)));
				userStatistics.Add(new UserStatistic(TotalResetsName, GameManager.Instance.TheStatistics.NumProgressResets.ToString()));
				userStatistics.Add(new UserStatistic(TotalRelicsName, ReadableNumber.GetShortNumber(BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.RelicsCurrencyCode).TotalQuantity, NoDecimals)));
				userStatistics.Add(new UserStatistic(TotalRelicsSpentName, ReadableNumber.GetShortNumber(BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.RelicsCurrencyCode).QuantitySpent, NoDecimals)));
				userStatistics.Add(new UserStatistic(UnlocksEarnedName, ReadableNumber.GetShortNumber(GameManager.Instance.GetNumUnlocksEarned(), NoDecimals)));

				// The base adapter expects a List<object>, so the typed rows are cast element by
				// element.
				return userStatistics.Cast<object>().ToList();
			}
		}
			

		protected override void OnEnable ()
		{
			// Subscribed here and removed in OnDisable, so updates arrive only while the list is
			// enabled.
			BackendClient.Currency.OnCurrencyQuantityChanged += Currency_OnCurrencyQuantityChanged;
			DestroyAllAdapterViewChildren ();
			base.OnEnable ();
		}

		void OnDisable()
		{
			BackendClient.Currency.OnCurrencyQuantityChanged -= Currency_OnCurrencyQuantityChanged;
		}

		void Currency_OnCurrencyQuantityChanged (BackendClient.Currency currency)
		{
			// Ignores which currency changed and rebuilds the whole dataSource. Existing rows are
			// then updated in place before the views are refreshed.
			ParseData(dataSource);
			UpdateViewsForData();
		}


		public override void ParseData (object data)
		{
			List<object> dataList = data as List<object>;
			foreach(var theData in dataList)
			{
				// Matches on Name rather than on object identity, because every dataSource read
				// creates new UserStatistic objects.
				UserStatistic existingStat = dataWithAdapterViewDict.Keys.Cast<UserStatistic>().ToList().Find(x => x.Name == ((UserStatistic)theData).Name);
				if(existingStat == null )
				{
					// A new name becomes a key with no view yet.
					dataWithAdapterViewDict.Add(theData, null);
				}
				else
				{
					// The key already in the dictionary is kept, so its view mapping stays, and
					// only its value is copied over.
					existingStat.TheValue = ((UserStatistic)theData).TheValue;
				}
			}
		}
	}
}
