using System;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using BackendClient;

/// <summary>
/// One row of the alien list: name, owned count, hiring cost and exploration timer, with the
/// explore and hire buttons. It follows its alien every frame, since timers and balances change
/// without telling the row.
/// </summary>
public class AlienTableViewCell : UpdateableTableViewCell
{
    public delegate void ShouldImageBeGrayScale(string alienName, bool shouldBeGrayScale);
    public static event ShouldImageBeGrayScale OnShouldImageBeGrayScale;

    public static string QuantityFormat = "x{0}";
    public static string TimerFormat = @"hh\:mm\:ss";

    public Text nameText;
    public Text quantityText;
    public Text costText;
    public Text timerText;
    public RectTransform timerPanelRectTransform;
    public Button exploreButton;
    public Button buyButton;
    public Button descriptionButton;

    private Alien alien;

    public override void UpdateForObject(object theObject)
    {
        Alien newAlien = theObject as Alien;

        if (newAlien == null)
        {
            return;
        }

        alien = newAlien;

        if (nameText != null)
        {
            nameText.text = alien.Name;
        }

        Refresh();
    }

    void Update()
    {
        if (alien != null)
        {
            Refresh();
        }
    }

    #region Buttons
    public void OnExploreButton()
    {
        if (!CanExplore())
        {
            return;
        }

        SingletonBehaviour<GameManager>.Instance.RestartMonsterCooldownTimer(alien);
        Refresh();
    }

    public void OnBuyButton()
    {
        if (!CanAffordHiring())
        {
            return;
        }

        int quantity = alien.GetQuantityToBuy();
        // Priced for this quantity with the alien's rising cost, not CurrencyCost * quantity.
        double cost = alien.GetQuantityToBuyCost(quantity);

        ClientManager.Instance.TheClient.TheUser.PurchaseVirtualGood(alien, quantity, cost);
        Refresh();
    }
    #endregion

    private void Refresh()
    {
        if (quantityText != null)
        {
            quantityText.text = string.Format(QuantityFormat, alien.Quantity);
        }

        if (costText != null)
        {
            costText.text = ReadableNumber.GetShortNumber(alien.GetQuantityToBuyCost(-1), ProfilePanel.DecimalFormat);
        }

        if (timerText != null)
        {
            // A running timer counts down; an idle one shows the full exploration time.
            TimeSpan timeSpan = alien.IsTimerActive
                ? alien.GetTimerTimeSpanRemaining()
                : TimeSpan.FromSeconds(alien.GetActualExplorationDownTime());
            timerText.text = FormatTimeSpan(timeSpan);
        }

        if (buyButton != null)
        {
            buyButton.interactable = CanAffordHiring();
        }

        if (exploreButton != null)
        {
            exploreButton.interactable = CanExplore();
        }

        // Announced on every refresh, so an alien view that starts listening later still gets
        // its state.
        if (OnShouldImageBeGrayScale != null)
        {
            OnShouldImageBeGrayScale(alien.Name, !alien.IsPurchased);
        }
    }

    /// <summary>
    /// Exploring needs a hired alien whose timer is not running.
    /// </summary>
    private bool CanExplore()
    {
        return alien != null && !alien.IsTimerActive && alien.GetIsAvailableForExploration();
    }

    private bool CanAffordHiring()
    {
        if (alien == null)
        {
            return false;
        }

        Currency supplies = ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode);

        return supplies != null && supplies.Quantity >= alien.GetQuantityToBuyCost(-1);
    }

    private static string FormatTimeSpan(TimeSpan timeSpan)
    {
        if (timeSpan < TimeSpan.Zero)
        {
            timeSpan = TimeSpan.Zero;
        }

        // Whole days are shown in front, since the clock part wraps at 24 hours.
        string clock = timeSpan.ToString(TimerFormat);
        return timeSpan.Days > 0 ? timeSpan.Days + "d " + clock : clock;
    }
}
