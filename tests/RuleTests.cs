using System.Collections.Generic;
using AssemblyCSharp;
using BackendClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules the jobs rest on that need no scene: readable numbers, the merge of default data over a
/// save, and the store's purchase rules.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ReadableNumberShortensByGroupsOfThousands()
    {
        Assert.Equal("999,999", ReadableNumber.GetShortNumber(999999, "{0:n2}"));
        Assert.Equal("1.23 MILLION", ReadableNumber.GetShortNumber(1234567, "{0:n2}"));
        Assert.Equal("100 MILLION", ReadableNumber.GetShortNumber(100000000, "{0:n2}"));
        Assert.Equal("-2.50 BILLION", ReadableNumber.GetShortNumber(-2.5e9, "{0:n2}"));
        Assert.Equal("1 TREVIGINTILLION", ReadableNumber.GetShortNumber(1e72, "{0:n2}"));
        Assert.Equal(4, ReadableNumber.GetNumberOfDigits(1234));
        Assert.Equal(ReadableNumber.MaxNumberOfDigits, ReadableNumber.GetNumberOfDigits(double.PositiveInfinity));
    }

    [Fact]
    public void DefaultDataIsMergedOverSavedProgressByPosition()
    {
        string defaults = "[{\"ShortCode\":\"a\",\"CurrencyCost\":7,\"Index\":0},{\"ShortCode\":\"b\",\"CurrencyCost\":9,\"Index\":1}]";
        string saved = "[{\"ShortCode\":\"a\",\"CurrencyCost\":5,\"Index\":0,\"QuantityPurchased\":3,\"IsPurchased\":true}]";

        List<Alien> merged = SerializationManager.InitDataList<Alien>(null, defaults, saved);

        // The changed default cost reaches the save, the progress stays, the new entry is added.
        Assert.Equal(2, merged.Count);
        Assert.Equal(7, merged[0].CurrencyCost);
        Assert.Equal(3, merged[0].QuantityPurchased);
        Assert.True(merged[0].IsPurchased);
        Assert.Equal("b", merged[1].ShortCode);
        Assert.False(merged[1].IsPurchased);

        // A saved entry the defaults no longer hold is dropped.
        List<Alien> shrunk = SerializationManager.InitDataList<Alien>(merged, "[{\"ShortCode\":\"a\"}]");
        Assert.Single(shrunk);
        Assert.Equal(3, shrunk[0].QuantityPurchased);

        // With nothing saved, the list in memory is merged as it stands.
        Assert.Equal(3, SerializationManager.InitDataList<Alien>(shrunk, defaults, "")[0].QuantityPurchased);
    }

    [Fact]
    public void StoreChargesThePriceGrantsFreeGoodsAndRefusesWhatCannotBePaid()
    {
        Currency supplies = new Currency { ShortCode = "currency_supplies" };
        User user = new User(new List<Currency> { supplies });
        supplies.Quantity = 100;
        VirtualGood good = new VirtualGood { ShortCode = "g", CurrencyShortCode = "currency_supplies", CurrencyCost = 30 };
        List<int> raised = new List<int>();
        User.PurchasedVirtualGood handler = (g, q) => raised.Add(q);
        User.OnPurchasedVirtualGood += handler;
        try
        {
            // Paid at the good's price (-1): 2 x 30.
            user.PurchaseVirtualGood(good, 2, -1);
            Assert.Equal(40, supplies.Quantity);
            Assert.Equal(60, supplies.QuantitySpent);
            Assert.Equal(2, good.Quantity);
            Assert.Equal(2, good.QuantityPurchased);
            Assert.True(good.IsPurchased);

            // Refused: 2 x 30 is more than 40; nothing changes and no event is raised.
            user.PurchaseVirtualGood(good, 2, -1);
            Assert.Equal(40, supplies.Quantity);
            Assert.Equal(2, good.Quantity);

            // An explicit price (the alien row's geometric price) and a free grant (the default 0).
            user.PurchaseVirtualGood(good, 1, 15);
            user.PurchaseVirtualGood(good, 5);
            Assert.Equal(25, supplies.Quantity);
            Assert.Equal(8, good.Quantity);
            Assert.Equal(new List<int> { 2, 1, 5 }, raised);

            // Spending never lowers the lifetime total.
            Assert.Equal(100, supplies.TotalQuantity);
        }
        finally
        {
            User.OnPurchasedVirtualGood -= handler;
        }
    }
}
