/*
 * Serves as a base data source for a Tacticsoft TableView, with subclasses supplying the data list
 * and one fixed row height. Start finds a child TableView and registers this as its source. The
 * view then asks for the row count, the heights and the cells, and this class reuses pooled cells
 * or instantiates the prefab. Each cell is filled from the list when it becomes visible.
 */
using UnityEngine;
using System.Collections.Generic;
using Tacticsoft;

namespace AssemblyCSharp
{
    public abstract class TableViewController : MonoBehaviour, ITableViewDataSource
    {
        public TableViewCell cellPrefab;
        public RectTransform tableContentRectTransform;
        protected TableView tableView;
        /// <summary>
        /// Counts instantiated cells only to give each a numbered name.
        /// </summary>
        protected int numPrefabsCreated = 0;

        protected abstract float cellHeight { get; }
        protected abstract List<System.Object> dataList { get; }

        public int GetNumberOfRowsForTableView(TableView tableView)
        {
            return dataList.Count;
        }

        public float GetHeightForRowInTableView(TableView tableView, int row)
        {
            return cellHeight;
        }

        public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            // A pooled cell with the prefab's reuse identifier is used first; a new instance is
            // made only when none is free.
            TableViewCell cell = (TableViewCell)tableView.GetReusableCell(cellPrefab.reuseIdentifier);
            if (cell == null)
            {
                cell = Instantiate(cellPrefab);
                cell.name = cellPrefab.name + " " + (++numPrefabsCreated);
            }

            return cell;
        }

        protected virtual void Start()
        {
            tableView = GetComponentInChildren<TableView>();
            if (tableView != null)
            {
                tableView.dataSource = this;
            }
        }

        public void TableViewCellVisibilityChanged(int row, bool isVisible)
        {
            if (isVisible)
            {
                // Visible cells must derive from UpdateableTableViewCell, and the row indexes
                // dataList directly, so the list must still hold that row.
                UpdateableTableViewCell cell = (UpdateableTableViewCell)tableView.GetCellAtRow(row);
                cell.UpdateForObject(dataList[row]);
            }
        }
    }
}
