using System.Collections.Generic;
using BackendClient;
using AssemblyCSharp;

/// <summary>
/// One unlockable region of a planet; an area with QuantityToUnlock of zero is treated elsewhere as
/// always open.
/// </summary>
public class MapArea
{
	public delegate void AreaUnlocked(MapArea areaUnlocked);
    public static event AreaUnlocked OnAreaUnlocked;

    // <summary>
    // The full name of the MapArea (ex.: Planet B-001, Planet B-002, etc.)
    // </summary>
    public string Name { get; set; }

    // <summary>
    // Flag indicating whether this area is unlocked.
    // </summary>
    public bool IsUnlocked { get; set; }

    // <summary>
    // The shortcode of the alien who rules this area
    // </summary>
    public string AlienShortCode { get; set; }

    // <summary>
    // The string representation of the currency
    // </summary>
    public string CurrencyShortCode { get; set; }

    // <summary>
    // Quantity required to unlock the map area
    // </summary>
    public double QuantityToUnlock { get; set; }

	// <summary>
	// Percentage the player has specified to sacrifice from their income towards unlocking the map area
	// </summary>
	public float IncomePrecentageSacrificed { get; set; }

	// <summary>
	// The upgrade this planet has earned
	// </summary>
	private Upgrade upgradeClaimed;
	public Upgrade UpgradeClaimed
	{
		get{ return upgradeClaimed; }
		set{ upgradeClaimed = value; }
	}

	// <summary>
	// The list of all potential upgrades (ie ones that haven't been purchased)that a player can earn upon reaching this area
	// </summary>
	public List<Upgrade> PotentialUpgrades;

	// <summary>
	// Flag indicating whether this area is unlocked and whether a player has received this planets upgrade.
	// </summary>
	public bool ShouldReceiveUpgrade
	{
		// Areas needing nothing to unlock never grant an upgrade, even though unlocked.
		get{ return IsUnlocked && upgradeClaimed == null && QuantityToUnlock != 0; }
	}

	// <summary>
	// The total supplies gathered from this area
	// </summary>
	private double suppliesGathered;
    public double SuppliesGathered
    {
        get
        {
            return suppliesGathered;
        }
        set
        {
            suppliesGathered = value;
            // Every assignment at or above the target raises OnAreaUnlocked again, including for
            // areas already unlocked, so handlers must tolerate repeats.
            if (suppliesGathered >= QuantityToUnlock)
            {
                // Unlock the area
                IsUnlocked = true;
                // Once unlocked, no more income is diverted to this area.
                IncomePrecentageSacrificed = 0;

                if (OnAreaUnlocked != null)
                {
                    OnAreaUnlocked(this);
                }
            }
        }
    }
}
