/*
 * Asks the current planet for a supply-drop good each time the prompt is enabled, then shows that
 * good's currency icon if one is found. It grants the good by kind: currency is added straight to
 * the user's quantity, aliens are bought in a weighted-random amount, and upgrades are bought
 * once. Each kind sets its own text and image. The OK button may start the one-time ore tutorial
 * before closing the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using BackendClient;

public class SupplyDropPrompt : MonoBehaviour
{
    public static string DescriptionTextFormat = "You found {0} x {1}!";

    public Image image;
    public Text descriptionText;

    private VirtualGood good;

    private void OnEnable()
    {
        // Clearing the text first means a null good, or one of no known kind, leaves no text from
        // the previous drop.
        descriptionText.text = string.Empty;
        good = GameManager.Instance.CurrentPlanet.CreateVirtualGoodForSupplyDrop();
        if (good != null)
        {
            Currency thisCurrency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(good.CurrencyShortCode);

            if (thisCurrency != null)
            {
                string iconUrl = null;
                // An empty URL counts as none, so the current sprite stays.
                if (!string.IsNullOrEmpty(thisCurrency.IconURL))
                    iconUrl = thisCurrency.IconURL;
                if (iconUrl != null)
                {
                    Sprite tempSprite = ResourcesManager.Instance.GetSpriteWithName(iconUrl);
                    if (tempSprite != null)
                        image.sprite = tempSprite;
                }
            }

            // Currency packs are checked first; a good of none of the three kinds only gets its
            // icon shown and is not awarded.
            if (good.IsCurrencyPack) //Supply is a currency reward
            {
                AwardWithCurrency();
            }
            else if (good is Alien) //Supply is an alien recruitment award
            {
                AwardWithAliens(good as Alien);
            }
            else if (good is Upgrade) //Supply is an upgrade reward
            {
                AwardWithUpgrade(good as Upgrade);
            }
        }
    }

    private void AwardWithAliens(Alien alien)
    {
        // Picks the amount from the planet's quantity list, with each entry weighted by its
        // matching weight.
        int quantity = ExtRandom<int>.WeightedChoice(Planet.SupplyDropAlienQuantities, Planet.SupplyDropAlienQuantityWeights);
        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(alien, quantity);
        descriptionText.text = "You recruited " + ReadableNumber.GetShortNumber(quantity, "{0:N0}") + " x " + alien.Name + "!";
        image.sprite = alien.GetTexture();
    }

    private void AwardWithCurrency()
    {
        Currency givenCurrency = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(good.CurrencyShortCode);
        if (givenCurrency != null)
        {
            descriptionText.text = "You found " + ReadableNumber.GetShortNumber(good.CurrencyAwarded, "{0:N0}") + " x " + givenCurrency.Name + "!";
            // Supplies also add to the planet's SuppliesEarned tally, besides the user's currency.
            if (givenCurrency.ShortCode == GameManager.SuppliesCurrencyCode)
                GameManager.Instance.CurrentPlanet.SuppliesEarned += good.CurrencyAwarded;
            givenCurrency.Quantity += good.CurrencyAwarded;
        }
    }

    private void AwardWithUpgrade(Upgrade upgrade)
    {
        // An upgrade for all aliens has no one alien: its text names them all, with the generic art.
        Alien target = GameManager.Instance.CurrentPlanet.GetMonsterWithShortCode(upgrade.TheEffect.TargetShortCode);
        descriptionText.text = "You discovered an upgrade for " + (target != null ? target.Name : "all aliens") + "! <color=white>" + upgrade.TheEffect.ToString() + "</color>";
        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(upgrade, 1);
        image.sprite = target != null ? target.GetTexture() : ResourcesManager.Instance.GetSpriteWithName("GenericAlien");
    }

    public void OnOkButton()
    {
        // Clears the ore flag before triggering, so the ore tutorial runs only for the first ore
        // drop.
        if (good != null && good.CurrencyShortCode == GameManager.UnprocessedOreCurrencyCode && GameManager.Instance.TheStatistics.ShouldShowOreTutorial)
        {
            GameManager.Instance.TheStatistics.ShouldShowOreTutorial = false;
            MenuAnimationManager.Instance.TriggerUnprocessedOrePrompt();
        }

        MenuAnimationManager.Instance.TriggerSupplyDropPrompt(false);
    }
}
