using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// The shop's unobtainium items (GameManager.UnobtainiumShopUpgrades). Rows are cleared on
/// disable, so items removed from the shop after their purchase are gone on the next opening.
/// </summary>
public class UnobtainiumShopListAdapter : ListAdapter
{
    protected override List<object> dataSource
    {
        get { return SingletonBehaviour<GameManager>.Instance.UnobtainiumShopUpgrades.Cast<object>().ToList(); }
    }

    private void OnDisable()
    {
        DestroyAllAdapterViewChildren();
    }
}
