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

    public void AssignDrop(SupplyDrop supplyDrop)
    {
        drop = supplyDrop;
    }

    /// <summary>
    /// For a Toggle's onValueChanged: switching it on collects the drop.
    /// </summary>
    public void OnToggle(bool isOn)
    {
        if (isOn)
        {
            OnTap();
        }
    }

    public void OnTap()
    {
        Planet planet = SingletonBehaviour<GameManager>.Instance.CurrentPlanet;

        // A drop no longer on the planet (already collected, or replaced by a warp) gives nothing.
        if (drop == null || planet == null || planet.SupplyDrops == null || !planet.SupplyDrops.Remove(drop))
        {
            return;
        }

        drop = null;
        gameObject.SetActive(false);
        SupplyDropsAdapter.ShouldUpdateData = true;

        SingletonBehaviour<MenuAnimationManager>.Instance.TriggerSupplyDropPrompt(true);
    }
}
