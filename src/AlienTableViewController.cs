using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// Data source of the alien list: one AlienTableViewCell per alien of the current planet. The
/// table is built again whenever the planet's alien list is replaced (first load, warp, victory
/// restart).
/// </summary>
public class AlienTableViewController : TableViewController
{
    public float rowHeight = 200f;
    public Text collectionQuantityText;

    // The alien list the table was last built from.
    private List<Alien> loadedAliens;

    protected override float cellHeight
    {
        get { return rowHeight; }
    }

    protected override List<object> dataList
    {
        get
        {
            List<Alien> aliens = CurrentAliens;
            return aliens == null ? new List<object>() : aliens.Cast<object>().ToList();
        }
    }

    private static List<Alien> CurrentAliens
    {
        get
        {
            Planet planet = SingletonBehaviour<GameManager>.Instance.CurrentPlanet;
            return planet == null ? null : planet.Aliens;
        }
    }

    protected override void Start()
    {
        loadedAliens = CurrentAliens;
        base.Start();

        if (collectionQuantityText != null)
        {
            ShowCollectionQuantity();
        }
    }

    void Update()
    {
        // The reference check also covers a table built before GameManager had loaded the planet.
        if (tableView != null && CurrentAliens != loadedAliens)
        {
            loadedAliens = CurrentAliens;
            tableView.ReloadData();
        }
    }

    /// <summary>
    /// The hiring setting button: steps through 1, 10, 100 and Max, which GetQuantityToBuy reads.
    /// </summary>
    public void OnCollectionQuantityButton()
    {
        Settings settings = SingletonBehaviour<GameManager>.Instance.TheSettings;
        Settings.CollectionQuantity[] order = { Settings.CollectionQuantity.One, Settings.CollectionQuantity.Ten,
            Settings.CollectionQuantity.OneHundred, Settings.CollectionQuantity.Max };
        settings.TheCollectionQuantity = order[(System.Array.IndexOf(order, settings.TheCollectionQuantity) + 1) % order.Length];
        ShowCollectionQuantity();
    }

    /// <summary>
    /// The button's label follows the saved setting from the start, not only after a tap.
    /// </summary>
    private void ShowCollectionQuantity()
    {
        Settings settings = SingletonBehaviour<GameManager>.Instance.TheSettings;
        collectionQuantityText.text = settings.TheCollectionQuantity == Settings.CollectionQuantity.Max
            ? "Max" : "x" + (int)settings.TheCollectionQuantity;
    }
}
