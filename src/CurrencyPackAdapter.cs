/*
 * Gives the list adapter the virtual goods in the currency-pack category, without the one whose
 * short code is the special offer pack's.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using BackendClient;

public class CurrencyPackAdapter : ListAdapter
{
	protected override List<object> dataSource
	{
		get
		{
			var virtualGoods = ClientManager.Instance.TheGame.GetVirtualGoodsForCategory(GameManager.CurrencyPackCategory).Where(x => x.ShortCode != GameManager.SpecialOfferUnobtaniumPackShortCode);
			return virtualGoods.Cast<object>().ToList();
		}
	}
}
