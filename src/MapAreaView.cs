using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// The view on one continent of the map, beside its PolygonCollider2D. Map binds it to the planet's
/// area with the same AlienShortCode. Its slider sets the share of the alien's income given to
/// unlocking the area; a tap centres the map on it and, once the area is unlocked and its upgrade
/// not yet claimed, opens the area upgrade menu.
/// </summary>
public class MapAreaView : MonoBehaviour
{
    public static string UnlockedText = "Unlocked";
    public static string ProgressFormat = "{0} / {1}";

    /// <summary>
    /// The alien whose area this continent shows (MapArea.AlienShortCode).
    /// </summary>
    public string AlienShortCode;

    /// <summary>
    /// 0 to 1: the share of income sacrificed (MapArea.IncomePrecentageSacrificed).
    /// </summary>
    public Slider incomeSlider;
    public Text nameText;
    public Text progressText;

    private MapArea area;

    void Awake()
    {
        if (incomeSlider != null)
        {
            incomeSlider.minValue = 0f;
            incomeSlider.maxValue = 1f;
        }
    }

    void OnEnable()
    {
        AreaUpgradesView.OnPurchasedAreaUpgrade += AreaUpgradesView_OnPurchasedAreaUpgrade;
    }

    void OnDisable()
    {
        AreaUpgradesView.OnPurchasedAreaUpgrade -= AreaUpgradesView_OnPurchasedAreaUpgrade;
    }

    /// <summary>
    /// Binds the planet's area; null when the planet has no area for AlienShortCode.
    /// </summary>
    public void AssignArea(MapArea mapArea)
    {
        area = mapArea;
        UpdateView();
    }

    void Update()
    {
        // The area fills up and unlocks while shown.
        UpdateView();
    }

    #region Input
    public void OnIncomeSliderChanged(float value)
    {
        if (area == null || IsAreaOpen)
        {
            // Nothing left to unlock: the slider stays at zero.
            if (incomeSlider != null)
            {
                incomeSlider.SetValueWithoutNotify(0f);
            }
            return;
        }

        area.IncomePrecentageSacrificed = Mathf.Clamp01(value);
    }

    public void OnTap()
    {
        Map map = SingletonBehaviour<Map>.Instance;
        if (map != null)
        {
            map.CenterMapOnContinent(transform as RectTransform);
        }

        if (area != null && area.ShouldReceiveUpgrade)
        {
            // The list reads AreaToShow when it opens.
            AlienAreaUpgradesList.AreaToShow = area;
            SingletonBehaviour<MenuAnimationManager>.Instance.TriggerAreaUpgradeMenu();
        }
    }
    #endregion

    /// <summary>
    /// The upgrade bought in the area upgrade menu belongs to the area the menu was opened for.
    /// </summary>
    private void AreaUpgradesView_OnPurchasedAreaUpgrade(Upgrade upgrade)
    {
        if (area != null && area == AlienAreaUpgradesList.AreaToShow)
        {
            area.UpgradeClaimed = upgrade;
        }
    }

    /// <summary>
    /// An area that needs nothing to unlock is open from the start.
    /// </summary>
    private bool IsAreaOpen
    {
        get { return area.IsUnlocked || area.QuantityToUnlock == 0; }
    }

    private void UpdateView()
    {
        if (nameText != null)
        {
            nameText.text = area == null ? string.Empty : area.Name;
        }

        if (progressText != null)
        {
            if (area == null)
            {
                progressText.text = string.Empty;
            }
            else if (IsAreaOpen)
            {
                progressText.text = UnlockedText;
            }
            else
            {
                progressText.text = string.Format(ProgressFormat,
                    ReadableNumber.GetShortNumber(area.SuppliesGathered, ProfilePanel.DecimalFormat),
                    ReadableNumber.GetShortNumber(area.QuantityToUnlock, ProfilePanel.DecimalFormat));
            }
        }

        if (incomeSlider != null)
        {
            incomeSlider.interactable = area != null && !IsAreaOpen;
            incomeSlider.SetValueWithoutNotify(area == null ? 0f : area.IncomePrecentageSacrificed);
        }
    }
}
