// Stand-in for Tacticsoft.TableView (the outside "TableView" Unity asset), not the real asset: no
// scrolling or culling, every row counts as visible. Setting dataSource (or calling ReloadData)
// puts the shown cells into the reuse pool, asks the data source for the row count and a cell per
// row (the data source may take pooled cells back with GetReusableCell), places each cell under
// this transform in row order with its row height, hides (deactivates) pooled cells left unused,
// and then raises onCellVisibilityChanged(row, true) for every row.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Tacticsoft
{
    public class TableView : MonoBehaviour
    {
        /// <summary>Raised with (row, isVisible).</summary>
        [Serializable]
        public class CellVisibilityChangeEvent : UnityEvent<int, bool>
        {
        }

        public CellVisibilityChangeEvent onCellVisibilityChanged = new CellVisibilityChangeEvent();

        private ITableViewDataSource m_DataSource;
        // Shown cells, index = row.
        private List<TableViewCell> m_RowCells = new List<TableViewCell>();
        // Cells not shown, kept for reuse (matched by their reuseIdentifier).
        private List<TableViewCell> m_ReusableCells = new List<TableViewCell>();

        public ITableViewDataSource dataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                ReloadData();
            }
        }

        /// <summary>Builds every row again from the data source.</summary>
        public void ReloadData()
        {
            // Shown cells go to the pool first, so the data source can take them back.
            foreach (TableViewCell shown in m_RowCells)
            {
                StoreCellForReuse(shown);
            }
            m_RowCells = new List<TableViewCell>();

            int numberOfRows = m_DataSource == null ? 0 : m_DataSource.GetNumberOfRowsForTableView(this);
            for (int row = 0; row < numberOfRows; row++)
            {
                TableViewCell cell = m_DataSource.GetCellForRowInTableView(this, row);
                if (cell == null)
                {
                    throw new InvalidOperationException("TableView: the data source gave no cell for row " + row);
                }
                // A cell handed back without GetReusableCell leaves the pool here.
                m_ReusableCells.Remove(cell);

                cell.transform.SetParent(transform, false);
                cell.transform.SetSiblingIndex(row);
                RectTransform cellRect = cell.transform as RectTransform;
                if (cellRect != null)
                {
                    float height = m_DataSource.GetHeightForRowInTableView(this, row);
                    cellRect.sizeDelta = new Vector2(cellRect.sizeDelta.x, height);
                }
                if (!cell.gameObject.activeSelf)
                {
                    cell.gameObject.SetActive(true);
                }
                m_RowCells.Add(cell);
            }

            // Pooled cells nobody took back are hidden until reused.
            foreach (TableViewCell pooled in m_ReusableCells)
            {
                if (pooled != null && pooled.gameObject.activeSelf)
                {
                    pooled.gameObject.SetActive(false);
                }
            }

            for (int row = 0; row < numberOfRows; row++)
            {
                onCellVisibilityChanged.Invoke(row, true);
            }
        }

        /// <summary>The cell shown for a row, or null when there is no such row.</summary>
        public TableViewCell GetCellAtRow(int row)
        {
            if (row < 0 || row >= m_RowCells.Count)
            {
                return null;
            }
            return m_RowCells[row];
        }

        /// <summary>Removes from the pool and returns a cell with that identifier, or null when none is pooled.</summary>
        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            // The oldest pooled cell first, so a reload hands the cells back in their old row order.
            TableViewCell cell = m_ReusableCells.Find(x => x != null && x.reuseIdentifier == reuseIdentifier);
            m_ReusableCells.Remove(cell);
            return cell;
        }

        private void StoreCellForReuse(TableViewCell cell)
        {
            if (cell != null && !m_ReusableCells.Contains(cell))
            {
                m_ReusableCells.Add(cell);
            }
        }
    }
}
