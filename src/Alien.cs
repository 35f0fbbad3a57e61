/*
 * Models an alien as a virtual good whose exploration payout and cooldown are scaled by
 * multipliers drawn from GameManager's unlocks and purchased upgrades. The four bonus products are
 * cached in fields that start at -1. The getters compute them on first use, and they then stay
 * unchanged until UpdateUnlockBonuses or UpdateUpgradeBonuses is called again. Purchase cost grows
 * as a geometric series in Coefficient, and GetMaxQuantityToBuy inverts that series against the
 * supplies balance. The exploration timer is measured from TimerStartedDateTime against the
 * bonus-adjusted downtime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BackendClient;
using AssemblyCSharp;

public class Alien : VirtualGood
{
    public Alien(): base()
    {
        
    }

    #region Properties
    public bool IsTimerActive
    {
        get;
        set;
    }

    public DateTime TimerStartedDateTime
    {
        get;
        set;
    }

    public double ExplorationValue
    {
        get;
        set;
    }

    public double ExplorationDowntime
    {
        get;
        set;
    }

    public List<Upgrade> Upgrades
    {
        get;
        set;
    }

    public List<Unlock> Unlocks
    {
        get;
        set;
    }

    public double Coefficient
    {
        get;
        set;
    }
    #endregion
    #region Member Variables
    /// <summary>
    /// -1 means not yet computed; any other value is a cached product.
    /// </summary>
    double CurrentSpeedBonusUpgrades = -1;
    double CurrentSpeedBonusUnlocks = -1;
    double CurrentProfitBonusUnlocks = -1;
    double CurrentProfitBonusUpgrades = -1;
    #endregion
    #region Public Methods
    public void UpdateUnlockBonuses()
    {
        double profitMultiplierSum = 1;

        // Combines this alien's unlocks with those that apply to all aliens. Only unlocked profit
        // multipliers count, and each is clamped to at least 1, so amounts 2 and 0.5 give a
        // product of 2.
        foreach(Unlock unlock in Unlocks.Concat(SingletonBehaviour<GameManager>.Instance.AllAliensUnlocks).Where(x => x.IsUnlocked && x.TheEffect.TheEffectType == Effect.EffectType.ProfitMultiplier))
        { 
            profitMultiplierSum *= Math.Max(1, unlock.TheEffect.Amount);
        }

        CurrentProfitBonusUnlocks = profitMultiplierSum;

        double speedMultiplierSum = 1;

        // Speed amounts are not clamped, so an unlocked amount of 0.5 halves the speed product.
        foreach(Unlock unlock in Unlocks.Concat(SingletonBehaviour<GameManager>.Instance.AllAliensUnlocks).Where(x => x.IsUnlocked && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier))
        { 
            speedMultiplierSum *= unlock.TheEffect.Amount;
        }

        CurrentSpeedBonusUnlocks = speedMultiplierSum;
    }

    public void UpdateUpgradeBonuses()
    {
        double profitMultiplierSum = 1.0;
        // Profit upgrades come from the supply, relic and permanent purchase lists, and each must
        // target this alien's ShortCode or the all-aliens code.
        IEnumerable<Upgrade> purchasedUpgrades = SingletonBehaviour<GameManager>.Instance.PurchasedSupplyUpgrades.Concat(SingletonBehaviour<GameManager>.Instance.PurchasedRelicUpgrades).Concat(SingletonBehaviour<GameManager>.Instance.PurchasedPermanentUpgrades)
            .Where(x => (x.TheEffect.TheEffectType == Effect.EffectType.ProfitMultiplier && (x.TheEffect.TargetShortCode == ShortCode || x.TheEffect.TargetShortCode == GameManager.AllAliensShortCode)));

        foreach (Upgrade upgradeToCheck in purchasedUpgrades)
        {
            profitMultiplierSum *= upgradeToCheck.TheEffect.Amount;
        }

        CurrentProfitBonusUpgrades = profitMultiplierSum;

        double speedMultiplierSum = 1;

        // Speed upgrades are taken only from permanent purchases, with the same target rule.
        foreach(Upgrade upgrade in SingletonBehaviour<GameManager>.Instance.PurchasedPermanentUpgrades.Where(x => ((x.TheEffect.TargetShortCode == GameManager.AllAliensShortCode || x.TheEffect.TargetShortCode == ShortCode) && x.TheEffect.TheEffectType == Effect.EffectType.SpeedMultiplier)))
        { 
            speedMultiplierSum *= upgrade.TheEffect.Amount;
        }

        CurrentSpeedBonusUpgrades = speedMultiplierSum;
    }

    public double GetActualExplorationValue()
    {
        if (CurrentProfitBonusUnlocks == -1)
        {
            UpdateUnlockBonuses();
        }

        if (CurrentProfitBonusUpgrades == -1)
        {
            UpdateUpgradeBonuses();
        }

        // Quantity, relic bonus and both profit products are floored at 1; the incentivized bonus
        // is not. Example: 0 owned counts as 1, value 10, relic 0.5 becomes 1, incentive 2, unlock
        // product 6 and upgrade product 1 give 120.
        double finalValue = Math.Max(QuantityPurchased, 1) * ExplorationValue * Math.Max(SingletonBehaviour<GameManager>.Instance.GetRelicBonus(), 1) * SingletonBehaviour<GameManager>.Instance.GetIncentivizedBonus() * Math.Max(CurrentProfitBonusUnlocks, 1) * Math.Max(CurrentProfitBonusUpgrades, 1);

        return finalValue;
    }

    public int GetQuantityToBuy()
    {
        // In Max mode the computed count is cast through the enum type and back to int. Otherwise
        // the setting's own numeric value is the count.
        return (int)(SingletonBehaviour<GameManager>.Instance.TheSettings.TheCollectionQuantity == Settings.CollectionQuantity.Max ? (Settings.CollectionQuantity)GetMaxQuantityToBuy() : SingletonBehaviour<GameManager>.Instance.TheSettings.TheCollectionQuantity);
    }

    private int GetMaxQuantityToBuy()
    {
        Currency currency = BackendClient.SingletonBehaviour<ClientManager>.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode);

        if (currency == null)
        {
            return 1;
        }

        // Solves CurrencyCost*(c^(n+k)-c^n)/(c-1) <= balance for k. Example: cost 10, c 2, n 0 and
        // balance 70 give log(8)/log(2) = 3. The result is truncated and is never below 1, even
        // when nothing is affordable.
        double n = Math.Log(currency.Quantity * (Coefficient - 1) / CurrencyCost + Math.Pow(Coefficient, QuantityPurchased)) / Math.Log(Coefficient) - QuantityPurchased;
        return Math.Max(1, (int)n);
    }
        
    public double GetQuantityToBuyCost(int targetQuantity)
    {
        // -1 asks for the quantity chosen by settings.
        if (targetQuantity == -1)
        {
            targetQuantity = GetQuantityToBuy();
        }

        // Sums the next k prices CurrencyCost*c^i for i from n to n+k-1. With cost 10, c 2, n 0
        // and k 3 this is 10*(8-1)/1 = 70, matching the inverse above.
        double a = Math.Pow(Coefficient, QuantityPurchased + targetQuantity) - Math.Pow(Coefficient, QuantityPurchased);
        double cost = CurrencyCost * a / (Coefficient - 1);

        return cost;
    }

    public TimeSpan GetTimerTimeSpanRemaining()
    {
        TimeSpan ts = (DateTime.UtcNow - TimerStartedDateTime);

        // A start time ahead of now is moved back by one full downtime. This call reports the full
        // downtime; the next call sees elapsed equal to the downtime and so zero remaining.
        if (ts < TimeSpan.Zero)
        {
            TimerStartedDateTime = DateTime.UtcNow - TimeSpan.FromSeconds(GetActualExplorationDownTime());

            return TimeSpan.FromSeconds(GetActualExplorationDownTime());
        }

        // With a 60 s downtime, 20 s elapsed leaves 40 s and 90 s elapsed leaves zero.
        TimeSpan finalSpan = ts.TotalSeconds <= GetActualExplorationDownTime() ? TimeSpan.FromSeconds(GetActualExplorationDownTime()).Subtract(ts) : TimeSpan.Zero;

        return finalSpan;
    }

    public double GetActualExplorationDownTime()
    {
        double currentTime = ExplorationDowntime;
        
        if (CurrentSpeedBonusUnlocks == -1)
        {
            UpdateUnlockBonuses();
        }

        if (CurrentSpeedBonusUpgrades == -1)
        {
            UpdateUpgradeBonuses();
        }

        // A speed product of 2 turns a 60 s downtime into 30 s.
        currentTime /= CurrentSpeedBonusUnlocks;

        currentTime /= CurrentSpeedBonusUpgrades;

        return currentTime;
    }

    public double GetSettingsQuantityCost()
    {
        return GetQuantityToBuyCost((int)SingletonBehaviour<GameManager>.Instance.TheSettings.TheCollectionQuantity);
    }

    public bool GetIsManagerPurchased()
    {
        bool isPurchased = false;

        // If the current planet has no manager for this alien, it counts as not purchased.
        Manager manager = SingletonBehaviour<GameManager>.Instance.CurrentPlanet.GetManagerForMonster(this);

        if (manager != null)
        {
            isPurchased = manager.IsPurchased;
        }

        return isPurchased;
    }

    public bool GetIsAvailableForExploration()
    {
        TimeSpan ts = GetTimerTimeSpanRemaining();

        bool checkForTime = ts.TotalSeconds <= 0;

        // Remaining equal to the full downtime occurs at the timer's start or after the reset
        // above, and that also counts as available.
        bool isDisabled = ts.TotalSeconds >= GetActualExplorationDownTime();

        return IsPurchased && (checkForTime || isDisabled);
    }

    public Sprite GetTexture()
    {
        // The sprite name is Name plus "Image" with spaces removed, so "Big Blob" becomes
        // "BigBlobImage".
        return SingletonBehaviour<ResourcesManager>.Instance.GetSpriteWithName((Name + "Image").Replace(" ", string.Empty));
    }

    public Sprite GetOverlordTexture()
    {
        // Index 0 maps to "Alien_Overlord_1".
        return SingletonBehaviour<ResourcesManager>.Instance.GetSpriteWithName("Alien_Overlord_"+(Index+1));
    }
    #endregion 
}
