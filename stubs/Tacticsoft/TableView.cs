// Stand-in for Tacticsoft's TableView asset (namespace Tacticsoft): a list view that asks its data source for rows,
// heights and cells, makes a cell for every row (no layout, no culling) and recycles cells by reuse identifier.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);

        float GetHeightForRowInTableView(TableView tableView, int row);

        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier
        {
            get { return GetType().Name; }
        }
    }

    public class TableView : MonoBehaviour
    {
        ITableViewDataSource _dataSource;
        readonly Dictionary<int, TableViewCell> _visibleCells = new Dictionary<int, TableViewCell>();
        readonly Dictionary<string, LinkedList<TableViewCell>> _reusableCells = new Dictionary<string, LinkedList<TableViewCell>>();
        readonly List<float> _rowHeights = new List<float>();
        float _scrollY;

        public ITableViewDataSource dataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                ReloadData();
            }
        }

        // Height of all rows together.
        public float scrollableHeight
        {
            get
            {
                float total = 0f;
                foreach (var h in _rowHeights) total += h;
                return total;
            }
        }

        public float scrollY
        {
            get { return _scrollY; }
            // This only stores the clamped value and moves no cell, unlike the TableView asset,
            // whose setter scrolls its ScrollRect.
            set { _scrollY = Mathf.Clamp(value, 0f, scrollableHeight); }
        }

        public void ReloadData()
        {
            foreach (var pair in _visibleCells) StoreReusableCell(pair.Value);
            _visibleCells.Clear();
            _rowHeights.Clear();
            if (_dataSource == null) return;
            int rows = _dataSource.GetNumberOfRowsForTableView(this);
            for (int row = 0; row < rows; row++) _rowHeights.Add(_dataSource.GetHeightForRowInTableView(this, row));
            for (int row = 0; row < rows; row++)
            {
                TableViewCell cell = _dataSource.GetCellForRowInTableView(this, row);
                if (cell == null) continue;
                cell.transform.SetParent(transform, false);
                cell.gameObject.SetActive(true);
                _visibleCells[row] = cell;
            }
            _scrollY = Mathf.Clamp(_scrollY, 0f, scrollableHeight);
        }

        void StoreReusableCell(TableViewCell cell)
        {
            if (cell == null) return;
            string id = cell.reuseIdentifier ?? string.Empty;
            LinkedList<TableViewCell> list;
            if (!_reusableCells.TryGetValue(id, out list))
            {
                list = new LinkedList<TableViewCell>();
                _reusableCells[id] = list;
            }
            list.AddLast(cell);
            cell.gameObject.SetActive(false);
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            LinkedList<TableViewCell> list;
            if (!_reusableCells.TryGetValue(reuseIdentifier ?? string.Empty, out list)) return null;
            while (list.Count > 0)
            {
                TableViewCell cell = list.First.Value;
                list.RemoveFirst();
                if (cell == null) continue;
                cell.gameObject.SetActive(true);
                return cell;
            }
            return null;
        }

        public TableViewCell GetCellAtRow(int row)
        {
            TableViewCell cell;
            return _visibleCells.TryGetValue(row, out cell) ? cell : null;
        }

        // The scroll position that brings the row to the top (above) or its bottom edge into place.
        public float GetScrollYForRow(int row, bool above)
        {
            float y = 0f;
            for (int i = 0; i < row && i < _rowHeights.Count; i++) y += _rowHeights[i];
            if (!above && row >= 0 && row < _rowHeights.Count) y += _rowHeights[row];
            return y;
        }
    }
}
