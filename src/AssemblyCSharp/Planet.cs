/*
 * Holds one planet's game state (aliens, managers, map areas and the supply drops placed on them)
 * and generates supply drops and their rewards. Spawning runs CreateDropsForArea for each area,
 * which respects area locks and a per-area cap. It then sets SupplyDropsAdapter.ShouldUpdateData
 * and raises the static OnSuppliesDropped event. When a drop is opened,
 * CreateVirtualGoodForSupplyDrop rolls a drop type from weighted tables and builds the reward.
 * That step reads GameManager.Instance for the statistics, the current planet and the shop's
 * available upgrades.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

using System.Collections.Generic;
using BackendClient;
using AssemblyCSharp;


namespace AssemblyCSharp
{
	public class Planet
	{
		public int CurrentSupplyDropIntervalHours;

		public static int MinSupplyDropsPerSpawn = 3;
		public static int MaxSupplyDropsPerSpawn = 5;
		public static int MaxSupplyDropsPerArea = 10;
		public static int SupplyDropIntervalHours = 6;
		public static int FirstTimeSupplyDropUnobtaniumCurrency = 5;
		public static double SupplyDropQuantityModifier = 2000;

		/// <summary>
		/// Paired by position with the weights below, so 5% has weight 50 and 20% has weight 1; the
		/// weights add up to 100.
		/// </summary>
		public static double[] SupplyDropSupplyIncomePercentage = { 5,  7, 10, 12,  15, 20, };
		public static int[] SupplyDropSupplyIncomePercentageWeights = { 50, 25, 13, 7,  4,  1, };

		/// <summary>
		/// Paired by position with SupplyDropTypes: Supplies 55, SupplyUpgrade 10, Aliens 10,
		/// RareMetals 2 and UnprocessedOre 20, a total of 97.
		/// </summary>
		public static int[] SupplyDropTypeWeights = { 55, 10, 10, 2, 20 };
		public static int[] SupplyDropAlienQuantities = { 20,15,10,5 };
		public static int[] SupplyDropAlienQuantityWeights = { 5, 15, 30, 50 };
		/// <summary>
		/// Stored as ints so they can be passed to the weighted choice; the result is cast back to
		/// SupplyDropType.
		/// </summary>
		public static int[] SupplyDropTypes = { (int)SupplyDropType.Supplies ,(int)SupplyDropType.SupplyUpgrade, (int)SupplyDropType.Aliens, (int)SupplyDropType.RareMetals, (int)SupplyDropType.UnprocessedOre};
		public static int MinRareMetals = 1;
		public static int MaxRareMetals = 3;

		public delegate void SuppliesDropped();
		public static event SuppliesDropped OnSuppliesDropped;

		public enum SupplyDropType
		{
			Supplies,
			SupplyUpgrade,
			Aliens,
			RareMetals,
			UnprocessedOre
		}

	    #region Properties
	    /// <summary>
	    /// The cap scales with unlocked areas, so 3 unlocked areas allow 30 drops. With no area
	    /// unlocked the limit is 0, so this is true even when there are no drops.
	    /// </summary>
	    public bool SuppliesMaxedOut{ get { return SupplyDrops.Count >= MaxSupplyDropsPerArea * MapAreas.Where( x=> x.IsUnlocked  ).Count(); } }

	    public double SuppliesEarned { get; set; }

	    // <summary>
	    // List of SupplyDrops on this planet.
	    // </summary>
	    public List<SupplyDrop> SupplyDrops { get; set; }

		// <summary>
		// The planet's list of managers.
		// </summary>
		public List<Manager> Managers { get; set; }

		// <summary>
		// The bonus for percent earnings for this planet.
		// </summary>
		public int PrestigeModifier { get; set; }

		// <summary>
		// Describes whether the player has access to this planet.
		// </summary>
		public bool IsUnlocked { get; set; }

	    // <summary>
	    // Full name of this planet.
	    // </summary>
	    public string Name { get; set; }

		// <summary>
		// The list of Aliens on this planet.
		// </summary>
		public List<Alien> Aliens { get; set; }

	    // <summary>
	    // The list of areas that must be unlocked on this planet.
	    // </summary>
	    public List<MapArea> MapAreas { get; set; }
	    #endregion

	    #region Methods
	    /// <summary>
	    /// Throws for an index outside Aliens, whereas the shortcode lookups below return null when
	    /// nothing matches.
	    /// </summary>
	    public Alien GetMonsterByIndex(int index)
		{
			return Aliens[index];
		}

		public Alien GetMonsterWithShortCode(string shortCode)
		{
			return Aliens.FirstOrDefault(x => x.ShortCode == shortCode);
		}

		public Manager GetManagerWithShortCode(string shortCode)
		{
			return Managers.FirstOrDefault(x => x.ShortCode == shortCode);
		}

		public Manager GetManagerForMonster(Alien monster)
		{
			if(monster == null)
			{
				return null;
			}
			return Managers.FirstOrDefault(x => x.MonsterShortCode == monster.ShortCode);
		}

		/// <summary>
		/// Replaces every drop. The list is emptied, or created if null, before each area spawns
		/// afresh, so every per-area cap starts from zero.
		/// </summary>
		public void ResetSupplyDrops()
		{
			if (SupplyDrops != null)
			{
				SupplyDrops.Clear ();
			}
			else
			{
				SupplyDrops = new List<SupplyDrop>();
			}

			foreach (var area in MapAreas)
			{
				CreateDropsForArea (area);
			}

			SupplyDropsAdapter.ShouldUpdateData = true;

			if (OnSuppliesDropped != null)
			{
				OnSuppliesDropped ();
			}
		}
			
		/// <summary>
		/// Adds to the existing drops without clearing them. SupplyDrops must already exist, and
		/// only each area's cap limits growth.
		/// </summary>
		public void SpawnSupplyDrops()
		{
			foreach (var area in MapAreas)
			{
				CreateDropsForArea (area);
			}

			SupplyDropsAdapter.ShouldUpdateData = true;

			if (OnSuppliesDropped != null)
			{
				OnSuppliesDropped ();
			}
		}

		/// <summary>
		/// Spawns for a single area, then sets the same refresh flag and raises the same event as
		/// the full spawn.
		/// </summary>
		public void SpawnDropsOnArea(MapArea area)
		{
			CreateDropsForArea (area);
			SupplyDropsAdapter.ShouldUpdateData = true;

			if (OnSuppliesDropped != null)
			{
				OnSuppliesDropped ();
			}
		}

		private void CreateDropsForArea(MapArea area)
		{
			// A locked area is skipped unless its QuantityToUnlock is 0. An area that costs
			// nothing to unlock still gets drops while it is flagged locked.
			if (area.IsUnlocked == false && area.QuantityToUnlock != 0)
			{
				return;
			}

			// An area already at the cap gets no more; areas are matched by AlienShortCode, not by
			// reference.
			if (SupplyDrops.Where (x => x.SpawnArea.AlienShortCode == area.AlienShortCode).Count() >= MaxSupplyDropsPerArea)
			{
				return;
			}

			// Unity's integer Random.Range excludes its maximum, so this yields 3 or 4 drops. The
			// cap is checked only before spawning, so an area holding 9 drops can end with 12 or
			// 13.
			int numOfDrops = UnityEngine.Random.Range (MinSupplyDropsPerSpawn, MaxSupplyDropsPerSpawn);

			for (int i = 0; i < numOfDrops; i++)
			{
				SupplyDrop supplyDrop = new SupplyDrop();
				supplyDrop.SpawnArea = area;
				SupplyDrops.Add (supplyDrop);
			}
		}

	    public VirtualGood CreateVirtualGoodForSupplyDrop()
		{
			VirtualGood virtualGood = new VirtualGood ();
			SupplyDropType supplyTypeChoice;
			// When the shop has no upgrades left, the loop below rerolls until the type is
			// anything other than SupplyUpgrade.
			bool canBeSupplyUpgrade = GameManager.Instance.AvailableSupplyShopUpgrades.Count > 0 ? true : false;
			do
			{
				supplyTypeChoice = (SupplyDropType)ExtRandom<int>.WeightedChoice (Planet.SupplyDropTypes, Planet.SupplyDropTypeWeights);
			} while (canBeSupplyUpgrade == false && supplyTypeChoice == SupplyDropType.SupplyUpgrade);

			//Check if first time opening
			if (GameManager.Instance.TheStatistics.DidUserOpenFirstSupplyDrop == false)
			{
				// The first drop ever opened ignores the roll and awards
				// FirstTimeSupplyDropUnobtaniumCurrency (5). Setting the flag makes every later
				// drop use the rolled type.
				virtualGood.CurrencyAwarded = FirstTimeSupplyDropUnobtaniumCurrency;
				virtualGood.CurrencyShortCode = GameManager.UnobtaniumCurrencyCode;
				virtualGood.IsCurrencyPack = true;
				GameManager.Instance.TheStatistics.DidUserOpenFirstSupplyDrop = true;

			}
			else
			{
				switch (supplyTypeChoice)
				{
				case SupplyDropType.Aliens:					
					{
						// The reward is the alien object from the current planet's list itself, so
						// setting IsCurrencyPack changes that alien.
						virtualGood = GetRandomPurchasedAlien();
						virtualGood.IsCurrencyPack = false;
					}
					break;
				case SupplyDropType.RareMetals:
					{
						// Passing MaxRareMetals+1 makes the upper bound inclusive, so the award is
						// 1 to 3.
						virtualGood.CurrencyAwarded = UnityEngine.Random.Range (MinRareMetals, MaxRareMetals+1);
						virtualGood.CurrencyShortCode = GameManager.UnobtaniumCurrencyCode;
						virtualGood.IsCurrencyPack = true;
					}
					break;
				case SupplyDropType.Supplies:
					{
						// The base is the larger of 2000 and the current planet's SuppliesEarned.
						// With 50,000 earned and a 10% roll the award is 5,000. With 500 earned
						// and a 5% roll it is 0.05 × 2000 = 100.
						double baseQuantity = Math.Max (SupplyDropQuantityModifier, GameManager.Instance.CurrentPlanet.SuppliesEarned);
						virtualGood.CurrencyAwarded = ((ExtRandom<double>.WeightedChoice (Planet.SupplyDropSupplyIncomePercentage, Planet.SupplyDropSupplyIncomePercentageWeights)) / 100f) * baseQuantity;
						virtualGood.CurrencyShortCode = GameManager.SuppliesCurrencyCode;
						virtualGood.IsCurrencyPack = true;
					}
					break;
				case SupplyDropType.SupplyUpgrade:
					{
						// Takes the cheapest available shop upgrade by CurrencyCost and returns
						// that shop object itself.
						virtualGood = GameManager.Instance.AvailableSupplyShopUpgrades.OrderBy(x=>x.CurrencyCost).ToList().ElementAt(0);
						virtualGood.IsCurrencyPack = false;
					}
					break;
				case SupplyDropType.UnprocessedOre:
						{
							// Ore reuses the rare-metal bounds, so it also awards 1 to 3, but in
							// GameManager.UnprocessedOreCurrencyCode.
							virtualGood.CurrencyAwarded = UnityEngine.Random.Range (MinRareMetals, MaxRareMetals+1);
							virtualGood.CurrencyShortCode = GameManager.UnprocessedOreCurrencyCode;
							virtualGood.IsCurrencyPack = true;
						}
						break;
				}
			}

			return virtualGood;
		}

		private Alien GetRandomPurchasedAlien()
		{
			// Every purchased alien gets weight 1, so all of them carry equal weight in the
			// choice.
			List<Alien> hiredAliens = Aliens.FindAll (x => x.IsPurchased);
			List<int> indicies = new List<int> ();
			List<int> weighArr = new List<int> ();

			foreach(Alien a in hiredAliens)
			{
				indicies.Add (a.Index);
				weighArr.Add (1);
			}

			int alienIndex = ExtRandom<int>.WeightedChoice(indicies, weighArr.ToArray());

			// The chosen value is an alien's Index, used as a position in the current planet's
			// Aliens list, so this depends on Index matching list position.
			return GameManager.Instance.CurrentPlanet.Aliens [alienIndex];
		}

		/// <summary>
		/// An empty MapAreas list counts as all unlocked.
		/// </summary>
		public bool AllAreasUnlocked()
		{
			foreach(MapArea area in this.MapAreas)
			{
				if (!area.IsUnlocked)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// An empty Managers list also returns true. Every true result reports the HireAllOverlords
		/// achievement to SocialManager with progress 10, so using this as a check has that side
		/// effect.
		/// </summary>
		public bool HasPurchasedAllOverlords()
		{
			foreach(Manager m in this.Managers) {
				if (!m.IsPurchased)
				{
					return false;
				}
			}

			//Hired all overlords!
			SocialManager.instance.SubmitAchievement (SocialManager.instance.GetAchievementIdByType (AchievementType.HireAllOverlords), 10);
			return true;
		}	
	    #endregion
	}
}
