/*
 * Lists the potential upgrades of the static AreaToShow map area, which must be set before the
 * list is enabled, and clears its rows when disabled.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;
using BackendClient;

public class AlienAreaUpgradesList : ListAdapter
{
    public static MapArea AreaToShow;

    protected override List<object> dataSource
    {
        get { return AreaToShow.PotentialUpgrades.Cast<object>().ToList(); }
    }

    private void OnDisable()
    {
        DestroyAllAdapterViewChildren();
    }
}
