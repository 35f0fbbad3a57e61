/*
 * Shows or hides the badge objects on menu buttons every frame. Each of the relics, overlords,
 * upgrades and map badges is shown only when its action is available and its show flag is set.
 * Game and map events set those flags while the component is enabled, and Update sets the
 * overlords and upgrades flags again whenever that purchase is out of reach. The two watch-ad
 * badges follow whether their buttons can be pressed, which the ad-timer handlers set. The menu
 * badge is on when any one of the relics, overlords or upgrades badges is on.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

public class IndicatorController : SingletonBehaviour<IndicatorController>
{
	public GameObject MenuButtonIndicator;
	public GameObject RelicsButtonIndicator;
	public GameObject OverlordsButtonIndicator;
	public GameObject UpgradesButtonIndicator;
	public GameObject MapButtonIndicator;
	public GameObject WatchAdButtonIndicator;
	public GameObject WatchAdMapButtonIndicator;

	public bool CanShowRelicsIndicator
	{
		get{ return canShowRelicsIndicator; }
		set{ canShowRelicsIndicator = value; }
	}

	public bool CanShowOverlordsIndicator
	{
		get{ return canShowOverlordsIndicator; }
		set{ canShowOverlordsIndicator = value; }
	}

	public bool CanShowUpgradesIndicator
	{
		get{ return canShowUpgradesIndicator; }
		set{ canShowUpgradesIndicator = value; }
	}

	public bool CanShowMapIndicator
	{
		get{ return canShowMapIndicator; }
		set{ canShowMapIndicator = value; }
	}

	public bool CanShowWatchAdIndicator
	{
		// Reads the button state set by the interstitial timer handler, not a flag of its own.
		get { return watchAdButton.interactable;}
	}

	public bool CanShowWatchAdMapIndicator
	{
		get { return watchAdMapButton.interactable;}
	}
	/// <summary>
	/// Found on the parent of each badge in Start, so each badge must be a child of its button.
	/// </summary>
	Toggle mapToggle;
	Button watchAdButton;
	Button watchAdMapButton;

	// Keeps track of when the user can get indicators.
	bool canShowMapIndicator;
	/// <summary>
	/// These three start set, while the map flag starts cleared until a supply drop or an area
	/// unlock sets it.
	/// </summary>
	private bool canShowRelicsIndicator = true;
	private bool canShowOverlordsIndicator = true;
	private bool canShowUpgradesIndicator = true;

	// Use this for initialization
	void Start ()
	{
		// The map toggle's isOn is what IsOnMapScreen reports.
		mapToggle = MapButtonIndicator.transform.parent.GetComponent<Toggle>();
		watchAdButton = WatchAdButtonIndicator.transform.parent.GetComponent<Button>();
		watchAdMapButton = WatchAdMapButtonIndicator.transform.parent.GetComponent<Button>();
	}

	void OnEnable()
	{
		// Paired with OnDisable, so the badges follow these events again after a disable and enable.
		GameManager.OnPlanetProgressReset += GameManager_OnPlanetProgressReset;
		Planet.OnSuppliesDropped += Planet_OnSuppliesDropped;
		IncentivizationManager.OnIncentivizedInterstitialTimerChanged += IncentivizationManager_OnIncentivizedInterstitialTimerChanged;
		IncentivizationManager.OnIncentivizedSupplyDropTimerChanged += IncentivizationManager_OnIncentivizedSupplyDropTimerChanged;
		MapArea.OnAreaUnlocked += MapArea_OnAreaUnlocked;
	}

	void OnDisable()
	{
		MapArea.OnAreaUnlocked -= MapArea_OnAreaUnlocked;
		GameManager.OnPlanetProgressReset -= GameManager_OnPlanetProgressReset;
		Planet.OnSuppliesDropped -= Planet_OnSuppliesDropped;
		IncentivizationManager.OnIncentivizedInterstitialTimerChanged -= IncentivizationManager_OnIncentivizedInterstitialTimerChanged;
		IncentivizationManager.OnIncentivizedSupplyDropTimerChanged -= IncentivizationManager_OnIncentivizedSupplyDropTimerChanged;
	}

	/// <summary>
	/// The watch-ad button can be used while the ad's income bonus is off.
	/// </summary>
	void IncentivizationManager_OnIncentivizedInterstitialTimerChanged (System.TimeSpan timeSpan)
	{
		// The button can be pressed again once the statistics report that the interstitial effect
		// is off.
		watchAdButton.interactable = !GameManager.Instance.TheStatistics.IsInterstitialEffectEnabled;
	}

	/// <summary>
	/// The map's watch-ad button can be used while supply-drop ad watches remain.
	/// </summary>
	void IncentivizationManager_OnIncentivizedSupplyDropTimerChanged (System.TimeSpan timeSpan)
	{
		// With a limit of 3, the button can be pressed after 2 watches and not after 3.
		watchAdMapButton.interactable = GameManager.Instance.TheStatistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd < IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd;
	}

	/// <summary>
	/// Controls Supply Drop indicator showing.
	/// </summary>
	void Planet_OnSuppliesDropped ()
	{
		// A drop that happens while the map is already open sets no badge. Map.OnEnable clears
		// this flag whenever the map opens.
		if(!IsOnMapScreen())
		{
			CanShowMapIndicator = true;
		}
	}

	void GameManager_OnPlanetProgressReset ()
	{
		// A progress reset makes the relics, overlords and upgrades badges able to appear again.
		canShowRelicsIndicator = true;
		canShowOverlordsIndicator = true;
		canShowUpgradesIndicator = true;
	}
	/// <summary>
	/// Controls Map Indicator showing.
	/// </summary>
	void MapArea_OnAreaUnlocked (MapArea areaUnlocked)
	{
		// Only areas that should receive an upgrade set the map badge.
		if(areaUnlocked.ShouldReceiveUpgrade)
		{
			canShowMapIndicator = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Setting the flag again while the purchase is unaffordable makes the badge appear once
		// the purchase becomes possible.
		if(!CanPurchaseAnOverlord())
		{
			CanShowOverlordsIndicator = true;
		}
		if(!CanPurchaseSupplyUpgrade())
		{
			CanShowUpgradesIndicator = true;
		}

		// Determines if indicator actions were used and whether or not any action is currently available.
		RelicsButtonIndicator.SetActive((CanWarp() && canShowRelicsIndicator));
		OverlordsButtonIndicator.SetActive((CanPurchaseAnOverlord() && canShowOverlordsIndicator));
		UpgradesButtonIndicator.SetActive((CanPurchaseSupplyUpgrade() && canShowUpgradesIndicator));
		MapButtonIndicator.SetActive((!IsOnMapScreen() && canShowMapIndicator));
		WatchAdButtonIndicator.SetActive(CanShowWatchAdIndicator);
		WatchAdMapButtonIndicator.SetActive(CanShowWatchAdMapIndicator);

		// The map and watch-ad badges are not part of the menu badge.
		MenuButtonIndicator.SetActive(RelicsButtonIndicator.activeSelf || OverlordsButtonIndicator.activeSelf || UpgradesButtonIndicator.activeSelf);
	}

	private bool CanWarp()
	{
		return GameManager.Instance.GetPotentialRelics() > 0;
	}

	private bool CanPurchaseAnOverlord()
	{
		return GameManager.Instance.CanPurchaseAnOverlord();
	}

	private bool CanPurchaseSupplyUpgrade()
	{
		// Checks against the user's supplies currency object.
		return GameManager.Instance.CanPurchaseAnUpgrade(BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode));
	}
	private bool IsOnMapScreen()
	{
		// A map toggle that is on means the map screen is showing.
		return mapToggle.isOn;
	}
}
