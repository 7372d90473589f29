/*
 * Data source for a table view that renders a list of strings in reused cells and forwards any
 * cell's button press as a name and a row index. Callers set the list through ShowItems, and the
 * table reads the count, the heights and the cells back through the data source methods.
 */
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.application
{
	/*
	 * Table view setup
	 */
	public class GenericListTableViewController : MonoBehaviour, ITableViewDataSource
	{
		public TableView tableView;
		public GenericListTableViewCell cellPrefab;
		
		public Signal<string, int> buttonPressedSignal = new Signal<string, int>();

		private List<string> _itemNames      = new List<string>();
		private bool         _isShowingIndices = false;
		
		void Awake()
		{
			tableView.dataSource = this;
		}
		
		public void ShowItems( List<string> itemNames, bool isInitialCall, bool isShowingIndices)
		{
			_itemNames    = itemNames;
			_isShowingIndices = isShowingIndices;
			
			// The table is not reloaded on the initial call. Later calls reload it so the view
			// shows the new list.
			if( !isInitialCall)
			{
				tableView.ReloadData();
			}
		}
		
		public int GetNumberOfRowsForTableView( TableView tableView )
		{
			return _itemNames.Count;
		}

		public float GetHeightForRowInTableView( TableView tableView , int row )
		{
			return ( (RectTransform) cellPrefab.transform ).rect.height;
		}

		public TableViewCell GetCellForRowInTableView( TableView tableView , int row )
		{
			GenericListTableViewCell cell = tableView.GetReusableCell( cellPrefab.reuseIdentifier ) as GenericListTableViewCell ;
			if ( cell == null )
			{
				cell = Instantiate( cellPrefab ) as GenericListTableViewCell;
				// The listener is added only when a cell is created, so a reused cell keeps a
				// single subscription.
				cell.buttonPressedSignal.AddListener( HandleCellButtonPressed );
			}

			// With indices shown, the item "Paris" in row 0 reads "1 - Paris".
			var prefix = _isShowingIndices ? (row + 1).ToString() + " - " : string.Empty;
			cell.label.text   = prefix + _itemNames[ row ] ;
			cell.itemName     = _itemNames[ row ];
			cell.itemIndex    = row;
			return cell;
		}

		private void HandleCellButtonPressed(string itemName , int itemIndex)
		{
			buttonPressedSignal.Dispatch( itemName ,itemIndex);
		}
	}
}
