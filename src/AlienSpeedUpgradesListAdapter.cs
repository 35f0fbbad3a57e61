/*
 * Lists the current planet's aliens that lack a permanent speed bonus, rebuilding rows on each
 * enable and destroying them when disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;
using System.Linq;
using BackendClient;

public class AlienSpeedUpgradesListAdapter : ListAdapter
{
    protected override List<object> dataSource
    {
        get { return SingletonBehaviour<GameManager>.Instance.CurrentPlanet.Aliens.FindAll(x => !SingletonBehaviour<GameManager>.Instance.AlienHasPermanentSpeedBonus(x)).Cast<object>().ToList(); }
    }

    private void OnDisable()
    {
        DestroyAllAdapterViewChildren();
    }
}
