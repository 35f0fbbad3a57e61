using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Shows the current planet's supply drops on the map: one SupplyDropToggle per drop, placed at
/// the drop's map coordinates. Sits on a RectTransform centred on the map, so a drop's coordinates
/// (map-local, as Map computes them) are its anchored position here.
/// </summary>
public class SupplyDropsAdapter : MonoBehaviour
{
    /// <summary>
    /// Set whenever drops are added, reset or moved (Planet, Map, SupplyDropToggle); the adapter
    /// rebuilds its toggles on its next Update and clears it.
    /// </summary>
    public static bool ShouldUpdateData;

    public SupplyDropToggle supplyDropPrefab;

    private List<SupplyDropToggle> dropToggles = new List<SupplyDropToggle>();
    // The drop list the toggles were built from; a warp replaces it.
    private List<SupplyDrop> shownDrops;
    private bool needsRebuild;

    void OnEnable()
    {
        // Drops may have changed while the map was closed. Rebuilt in Update, once the map's own
        // OnEnable has bound its areas.
        needsRebuild = true;
    }

    void Update()
    {
        Planet planet = SingletonBehaviour<GameManager>.Instance.CurrentPlanet;
        List<SupplyDrop> drops = planet == null ? null : planet.SupplyDrops;

        if (ShouldUpdateData || needsRebuild || drops != shownDrops)
        {
            ShouldUpdateData = false;
            needsRebuild = false;
            shownDrops = drops;

            PlaceDropsInAreas(drops);
            RebuildToggles(drops);
        }
    }

    /// <summary>
    /// New drops have no coordinates yet; Map places every drop that lies outside its spawn area.
    /// That may set ShouldUpdateData again, which the rebuild right after covers.
    /// </summary>
    private void PlaceDropsInAreas(List<SupplyDrop> drops)
    {
        Map map = SingletonBehaviour<Map>.Instance;

        if (drops != null && map != null && map.isActiveAndEnabled)
        {
            map.UpdateDropPositions(drops);
            ShouldUpdateData = false;
        }
    }

    private void RebuildToggles(List<SupplyDrop> drops)
    {
        foreach (SupplyDropToggle dropToggle in dropToggles)
        {
            if (dropToggle != null)
            {
                // Hidden at once; the object itself goes at the end of the frame.
                dropToggle.gameObject.SetActive(false);
                Destroy(dropToggle.gameObject);
            }
        }

        dropToggles.Clear();

        if (drops == null || supplyDropPrefab == null)
        {
            return;
        }

        foreach (SupplyDrop drop in drops)
        {
            SupplyDropToggle dropToggle = Instantiate(supplyDropPrefab);
            dropToggle.transform.SetParent(transform, false);

            RectTransform rectTransform = dropToggle.transform as RectTransform;
            if (rectTransform != null)
            {
                rectTransform.anchoredPosition = new Vector2(drop.MapCoordinateX, drop.MapCoordinateY);
            }

            dropToggle.AssignDrop(drop);
            dropToggles.Add(dropToggle);
        }
    }
}
