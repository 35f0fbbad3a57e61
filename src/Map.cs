/*
 * Runs the scrollable map of the current planet. On the first enable, or after ResetMap, it links
 * each continent's MapAreaView to the planet's MapArea with the same alien short code. It then
 * moves any supply drop that lies outside its area's polygon to a random point inside it. It also
 * tweens the view to center on a continent, reports each frame whether the scroll is slow enough
 * to tap, chains the map tutorials, and decides what a request to watch the map ad shows.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Map : SingletonBehaviour<Map>
{
	public static int MaxCoordinateAttempts = 200;
	public static event DidZoom OnDidZoom;
	public static float MaxScale = 5f;
	public static float MinScale = 1f;
	/// <summary>
	/// With the values above this is 1/5, or 0.2.
	/// </summary>
	public static float ZoomStep = MinScale/MaxScale;

	public static event ScrollInputChanged OnCanTapSafely;
	public ScrollRect scrollRect;
	public Image mapImage;
	public LayoutElement backgroundLayoutElement;
	public List<PolygonCollider2D> continentColliders;

	RectTransform rectTransform;
	/// <summary>
	/// Static so that ResetMap can set it without an instance; Update checks it every frame.
	/// </summary>
	static bool needsReset = false;


	List<MapAreaView> areaViews;

	public delegate void DidZoom(float zoomValue);

	public delegate void ScrollInputChanged(bool isMoving);



	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();	
	}

	void OnEnable ()
	{
		if(GameManager.Instance.TheStatistics.ShouldUserViewMapTutorial)
		{
			MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.MapTutorial, true);
		}
			
		IndicatorController.Instance.CanShowMapIndicator = false;
		GameManager.Instance.TheStatistics.HasVisitedMapTab = true;
		// The area views are rebuilt only the first time, or after a reset was requested.
		if(areaViews == null || needsReset)
		{
			areaViews = new List<MapAreaView>();

			foreach(PolygonCollider2D continent in continentColliders)
			{
				MapAreaView mapAreaView = continent.GetComponent<MapAreaView>();
				if(mapAreaView != null)
				{
					// Pairs the view with the current planet's area that has the same
					// AlienShortCode.
					mapAreaView.AssignArea(GameManager.Instance.CurrentPlanet.MapAreas.Find(x => x.AlienShortCode == mapAreaView.AlienShortCode));
					areaViews.Add(mapAreaView);
				}
			}

			// Cleared before the drops are placed so that Update does not call OnEnable again.
			needsReset = false;
			// Must run after areaViews is filled, because placing a drop looks up its area's view.
			UpdateDropPositions(GameManager.Instance.CurrentPlanet.SupplyDrops);
		}
	}

	void OnDisable()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		// Renewing map.
		if(needsReset)
		{
			// Repeats the whole enable step, including the tutorial check and clearing the map
			// badge.
			OnEnable();
		}


		// A squared speed under 0.25 means the scroll moves slower than 0.5 units per second.
		if (scrollRect.velocity.sqrMagnitude < 0.25) 
		{
			if (OnCanTapSafely != null)
				OnCanTapSafely(true);
		} else 
		{
			if (OnCanTapSafely != null)
				OnCanTapSafely(false);
		}

		// Stop scrolling when user starts to zoom or touch.
		if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
		{
			// Any touch or left click cancels a centering tween that is running.
			iTween.Stop(gameObject);
		}

	}


	public void CenterMapOnContinent(RectTransform continentHit)
	{
		// Stop any current scrolling.
		if (scrollRect != null) 
		{
			scrollRect.StopMovement ();
		}

		if (rectTransform != null) 
		{
			iTween.Stop(gameObject);
			// The scaled map width is used for clamping, so the view is never moved past the map's
			// edge. With a sizeDelta.x of 1000, a scale of 2 and a viewport of 800, x is kept
			// within ±600, so a continent at x 900 centers at -600.
			float totalWidth = rectTransform.sizeDelta.x * rectTransform.localScale.x;
			float boundWidth = scrollRect.viewport.rect.width;
			float finalX = Mathf.Clamp (-continentHit.anchoredPosition.x, -(totalWidth-boundWidth)/2, (totalWidth-boundWidth)/2);

			float totalHeight = rectTransform.sizeDelta.y * rectTransform.localScale.y;
			float boundHeight = scrollRect.viewport.rect.height;
			float finalY = Mathf.Clamp (-continentHit.anchoredPosition.y, -(totalHeight-boundHeight)/2, (totalHeight-boundHeight)/2);

			// The X and Y tweens run at the same time, each for 1 second with easeOutQuad, and
			// they call the named callbacks on this GameObject.
			iTween.ValueTo(gameObject, iTween.Hash("from", rectTransform.anchoredPosition.x, "to", finalX, "time", 1f, "onupdatetarget", gameObject, "onupdate", "TweenXCoordCallback", "easetype", iTween.EaseType.easeOutQuad));
			iTween.ValueTo(gameObject, iTween.Hash("from", rectTransform.anchoredPosition.y, "to", finalY, "time", 1f, "onupdatetarget", gameObject, "onupdate", "TweenYCoordCallback", "easetype", iTween.EaseType.easeOutQuad));
		}
	}

	/// <summary>
	/// Anchor position of transform (without zoom and including background size).
	/// </summary>
	void TweenXCoordCallback(float value)
	{
		// Keeps y so that the X and Y tweens can each change their own axis.
		rectTransform.anchoredPosition = new Vector2(value, rectTransform.anchoredPosition.y);
	}

	/// <summary>
	/// Anchor position of transform (without zoom and including background size).
	/// </summary>
	void TweenYCoordCallback(float value)
	{
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, value);
	}

	/// <summary>
	/// Section of the map that responds to tap interaction
	/// </summary>
	public Vector2 GetBackgroundLayoutElementPreferredSize()
	{
		if(backgroundLayoutElement != null)
		{
			// Its preferred size bounds where random drop positions can land.
			return new Vector2(backgroundLayoutElement.preferredWidth, backgroundLayoutElement.preferredHeight);
		}

		return Vector2.zero;
	}

	/// <summary>
	/// Creates drop position in a correct spawn area.
	/// </summary>
	public Vector2 CreatePositionForDrop(SupplyDrop drop)
	{		
		Vector2 result;
		Vector2 check;
		int numAttempts = 0;
		// The drop's spawn area must have a matching view whose GameObject carries the polygon
		// collider.
		var areaHit = areaViews.Find(x => x.AlienShortCode == drop.SpawnArea.AlienShortCode).GetComponent<PolygonCollider2D>();
		do 
		{
			// Draws a point inside an ellipse half the background size, inset by the drop
			// background. A 1000 background and a BackgroundSize of 100 give up to ±450. The x and
			// y values come from two separate insideUnitCircle draws.
			result = new Vector2(UnityEngine.Random.insideUnitCircle.x * ((SingletonBehaviour<Map>.Instance.GetBackgroundLayoutElementPreferredSize().x - SupplyDropToggle.BackgroundSize)/2), UnityEngine.Random.insideUnitCircle.y * ((SingletonBehaviour<Map>.Instance.GetBackgroundLayoutElementPreferredSize().y - SupplyDropToggle.BackgroundSize)/2));
			numAttempts ++;
			// OverlapPoint works in world space, so the local point is converted through this
			// transform.
			var vec = transform.TransformPoint(new Vector3(result.x, result.y, 0));
			check = new Vector2(vec.x, vec.y);
		} while (!areaHit.OverlapPoint(check));
		return result;
	}

	/// <summary>
	/// Updates the drop positions.
	/// </summary>
	public void UpdateDropPositions(List<SupplyDrop> drops)
	{
		foreach (SupplyDrop drop in drops)
		{
			if(drop.SpawnArea == null)
			{
				// A drop with no area is given the first unlocked area of the current planet.
				MapArea spawnArea = GameManager.Instance.CurrentPlanet.MapAreas.Find(x => x.IsUnlocked == true);

				drop.SpawnArea = spawnArea;
			}

			// Drops already inside their area keep their coordinates.
			if (SupplyDropIsOutOfAreaBounds(drop))
			{
				Vector2 newDropPosition = CreatePositionForDrop (drop);

				drop.MapCoordinateX = newDropPosition.x;
				drop.MapCoordinateY = newDropPosition.y;

				// Tells the drop list that its data changed.
				SupplyDropsAdapter.ShouldUpdateData = true;
			}
		}
	}

	private bool SupplyDropIsOutOfAreaBounds(SupplyDrop drop)
	{
		var areaHit = areaViews.Find(x => x.AlienShortCode == drop.SpawnArea.AlienShortCode).GetComponent<PolygonCollider2D>();
		// Uses the same local-to-world conversion as CreatePositionForDrop, so the two checks
		// agree.
		Vector2 dropCoords = transform.TransformPoint(new Vector3(drop.MapCoordinateX, drop.MapCoordinateY, 0));
		return !areaHit.OverlapPoint(dropCoords);
	}

	/// <summary>
	/// Disables tutorial; the map-areas tutorial follows while it is due.
	/// </summary>
	public void DisableMapTutorial()
	{
		// The tutorials run in the order map, map areas, income slider; each step turns off its
		// own flag before showing the next one that is still due.
		GameManager.Instance.TheStatistics.ShouldUserViewMapTutorial = false;
		MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.MapTutorial, false);
		if (GameManager.Instance.TheStatistics.ShouldUserViewMapAreasTutorial)
			MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.MapAreasTutorial, true);
	}

	/// <summary>
	/// Disables tutorial; the income-slider tutorial follows while it is due.
	/// </summary>
	public void DisableMapAreasTutorial()
	{
		GameManager.Instance.TheStatistics.ShouldUserViewMapAreasTutorial = false;
		MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.MapAreasTutorial, false);
		if (GameManager.Instance.TheStatistics.ShouldUserViewIncomeSliderTutorial)
			MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.IncomeSliderTutorial, true);
	}

	/// <summary>
	/// Disables tutorial.
	/// </summary>
	public void DisableAreaUITutorial()
	{
		GameManager.Instance.TheStatistics.ShouldUserViewIncomeSliderTutorial = false;
		MenuAnimationManager.Instance.ShowTutorial(MenuAnimationManager.Instance.IncomeSliderTutorial, false);
	}

	public void OnRequestMapAd()
	{
		int numWatched = GameManager.Instance.TheStatistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd;
		int maxAdWatches = IncentivizationManager.NumberOfTimesCanWatchSupplyDropAd;

		// The first request only shows the prompt and clears its flag, so the next request goes on
		// to the ad.
		if(GameManager.Instance.TheStatistics.ShouldUserViewWatchAdMapPrompt)
		{
			GameManager.Instance.TheStatistics.ShouldUserViewWatchAdMapPrompt = false;
			MenuAnimationManager.Instance.TriggerMapWatchAdPrompt();
		}
		else if(numWatched < maxAdWatches)
		{
			// With a limit of 3 and 2 watches, this is the last chance, so a warning replaces the
			// ad when supplies are maxed out.
			if(GameManager.Instance.CurrentPlanet.SuppliesMaxedOut && (maxAdWatches - numWatched == 1)) 
			{
				// For the map screen, tell the user they won't get any benefit from watching an ad if supplies are maxed out and they have one chance left to see it
				MenuAnimationManager.Instance.TriggerMaxedOutSuppliesWarning();
			}
			else 
			{
				ShowAd();
			}
		}
	}

	public void ShowAd()
	{
		RewardManager.Instance.RequestRewardedAdForSupplyDrops();
	}

	/// <summary>
	/// Resets Map Coordinates in next update.
	/// </summary>
	public static void ResetMap()
	{
		// Update sees the flag and rebuilds the areas and drop positions on the next frame.
		needsReset = true;
	}
}
