using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// One supply drop on the map. Tapping it collects the drop: the drop leaves the planet and the
/// supply drop prompt opens, which rolls and grants the reward.
/// </summary>
public class SupplyDropToggle : MonoBehaviour
{
    /// <summary>
    /// Size of a drop's background in map units; Map keeps random drop positions this far inside
    /// the map.
    /// </summary>
    public static float BackgroundSize = 100f;

    private SupplyDrop drop;

    // What the map last said: a tap while it scrolls is part of the scroll, not a tap on the drop.
    private bool canTapSafely = true;

    void OnEnable()
    {
        Map.OnCanTapSafely += Map_OnCanTapSafely;
    }

    void OnDisable()
    {
        Map.OnCanTapSafely -= Map_OnCanTapSafely;
    }

    private void Map_OnCanTapSafely(bool canTap)
    {
        canTapSafely = canTap;
    }

    public void AssignDrop(SupplyDrop supplyDrop)
    {
        drop = supplyDrop;
    }

    /// <summary>
    /// For a Toggle's onValueChanged: every flip is a tap, since a tap refused while the map
    /// scrolls leaves the toggle on.
    /// </summary>
    public void OnToggle(bool isOn)
    {
        OnTap();
    }

    public void OnTap()
    {
        Planet planet = SingletonBehaviour<GameManager>.Instance.CurrentPlanet;

        // A drop no longer on the planet (already collected, or replaced by a warp) gives nothing,
        // nor does a tap while the map scrolls.
        if (!canTapSafely || drop == null || planet == null || planet.SupplyDrops == null || !planet.SupplyDrops.Remove(drop))
        {
            return;
        }

        drop = null;
        gameObject.SetActive(false);
        SupplyDropsAdapter.ShouldUpdateData = true;

        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerSupplyDropPrompt(true);
    }
}
