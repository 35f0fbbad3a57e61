// Stand-in for Tacticsoft.ITableViewDataSource (the outside "TableView" Unity asset), not the real
// asset: what a TableView asks its data source.
namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        /// <summary>How many rows the table shows.</summary>
        int GetNumberOfRowsForTableView(TableView tableView);

        /// <summary>The height of one row.</summary>
        float GetHeightForRowInTableView(TableView tableView, int row);

        /// <summary>The cell for one row: a new one, or one taken from tableView.GetReusableCell.</summary>
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }
}
