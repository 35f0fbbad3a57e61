/*
 * Lists the current planet's managers. Besides the usual build on enable, it refreshes every row
 * when any currency quantity changes while the list is enabled. When planet progress is reset, it
 * destroys all rows, so the next enable rebuilds them from the current managers.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;
using BackendClient;

public class ManagerListAdapter : ListAdapter
{
    protected override List<object> dataSource
    {
        get { return SingletonBehaviour<GameManager>.Instance.CurrentPlanet.Managers.Cast<object>().ToList(); }
    }

    private void Start()
    {
        // Heard while hidden too, so a reset clears rows of the old overlords; removed at destroy.
        GameManager.OnPlanetProgressReset += GameManager_OnPlanetProgressReset;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed only while enabled and removed in OnDisable.
        BackendClient.Currency.OnCurrencyQuantityChanged += Currency_OnCurrencyQuantityChanged;
    }

    private void OnDisable()
    {
        BackendClient.Currency.OnCurrencyQuantityChanged -= Currency_OnCurrencyQuantityChanged;
    }

    private void OnDestroy()
    {
        GameManager.OnPlanetProgressReset -= GameManager_OnPlanetProgressReset;
    }

    private void GameManager_OnPlanetProgressReset()
    {
        DestroyAllAdapterViewChildren();
    }

    private void Currency_OnCurrencyQuantityChanged(Currency currency)
    {
        // Refreshes every row regardless of which currency changed.
        UpdateViewsForData();
    }
}
