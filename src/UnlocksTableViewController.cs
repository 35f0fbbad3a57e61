using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// Data source of one alien's unlock table: each row is a list of up to ColumnsPerRow unlocks,
/// taken from GameManager's grouped unlock lists (GameManager groups them by ColumnsPerRow).
/// </summary>
public class UnlocksTableViewController : TableViewController
{
    /// <summary>
    /// Unlocks per row. UnlocksTableViewCell needs this many columns.
    /// </summary>
    public static int ColumnsPerRow = 3;

    /// <summary>
    /// Which alien's unlocks, by position in the planet's alien list: 0 Qymp, 1 Ikepsky, 2 Ster,
    /// 3 Xeiod, 4 Iepex.
    /// </summary>
    public int AlienIndex;
    public float rowHeight = 150f;

    // The grouped list the table was last built from.
    private List<object> loadedRows;

    protected override float cellHeight
    {
        get { return rowHeight; }
    }

    protected override List<object> dataList
    {
        get
        {
            List<object> rows = GroupedUnlocks;
            return rows == null ? new List<object>() : rows;
        }
    }

    private List<object> GroupedUnlocks
    {
        get
        {
            GameManager gameManager = SingletonBehaviour<GameManager>.Instance;

            switch (AlienIndex)
            {
                case 0:
                    return gameManager.GroupedQympUnlocks;
                case 1:
                    return gameManager.GroupedIkepskyUnlocks;
                case 2:
                    return gameManager.GroupedSterUnlocks;
                case 3:
                    return gameManager.GroupedXeiodUnlocks;
                case 4:
                    return gameManager.GroupedIepexUnlocks;
                default:
                    return null;
            }
        }
    }

    protected override void Start()
    {
        loadedRows = GroupedUnlocks;
        base.Start();
    }

    void Update()
    {
        // GameManager replaces the grouped lists on load and on every reset (after raising
        // OnPlanetProgressReset), so a new list means a new table.
        if (tableView != null && GroupedUnlocks != loadedRows)
        {
            loadedRows = GroupedUnlocks;
            tableView.ReloadData();
        }
    }
}
