// Small stand-in for the commercial DevComponents DotNetBar SuperGrid control, written from its callers: panel, columns, rows, cells.
using System;
using System.Collections;
using System.Collections.Generic;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public abstract class GridElement { }

    public class GridPanel
    {
        private readonly Dictionary<int, GridRow> _virtualRows = new Dictionary<int, GridRow>();
        private bool _virtualMode;
        private int _virtualRowCount;

        internal GridPanel(SuperGridControl superGrid)
        {
            SuperGrid = superGrid;
            Columns = new GridColumnCollection(this);
            Rows = new GridItemsCollection(this);
        }

        public SuperGridControl SuperGrid { get; }
        public GridColumnCollection Columns { get; }
        public GridItemsCollection Rows { get; }
        public bool MultiSelect { get; set; }
        public GridFilter Filter { get; } = new GridFilter();
        public bool ShowRowGridIndex { get; set; }
        public bool ShowRowHeaders { get; set; }
        public GridColumnHeader ColumnHeader { get; } = new GridColumnHeader();
        public bool EnableColumnFiltering { get; set; }
        public bool EnableFiltering { get; set; }

        private bool _checkBoxes;
        public bool CheckBoxes { get { return _checkBoxes; } set { _checkBoxes = value; SuperGrid.RefreshView(); } }

        public bool VirtualMode
        {
            get { return _virtualMode; }
            set { _virtualMode = value; _virtualRows.Clear(); SuperGrid.RefreshView(); }
        }

        public int VirtualRowCount
        {
            get { return _virtualRowCount; }
            set { _virtualRowCount = Math.Max(0, value); _virtualRows.Clear(); SuperGrid.RefreshView(); }
        }

        /// <summary>Drops the cached virtual rows so they are loaded again.</summary>
        public void InvalidateRows()
        {
            _virtualRows.Clear();
            SuperGrid.RefreshView();
        }

        internal int RowCount { get { return _virtualMode ? _virtualRowCount : Rows.Count; } }

        public int FirstOnScreenRowIndex
        {
            get { return SuperGrid.TopRow; }
            set { SuperGrid.TopRow = value; }
        }

        public int LastOnScreenRowIndex
        {
            get { return Math.Min(RowCount - 1, SuperGrid.TopRow + SuperGrid.OnScreenRowCount - 1); }
        }

        public GridElement GetRowFromIndex(int index)
        {
            if (index < 0 || index >= RowCount) return null;
            if (!_virtualMode) return Rows[index];
            GridRow row;
            if (_virtualRows.TryGetValue(index, out row)) return row;
            row = new GridRow { Panel = this, RowIndex = index };
            _virtualRows[index] = row; // cached before loading so a re-entrant request does not load twice
            SuperGrid.RaiseLoadVirtualRow(new GridVirtualRowEventArgs(this, row, index));
            return row;
        }
    }

    public class GridColumnCollection : IEnumerable
    {
        private readonly List<GridColumn> _list = new List<GridColumn>();
        private readonly GridPanel _panel;
        internal GridColumnCollection(GridPanel panel) { _panel = panel; }

        public int Count { get { return _list.Count; } }
        public GridColumn this[int index] { get { return _list[index]; } }
        public GridColumn this[string name] { get { return _list.Find(c => c.Name == name); } }

        public void Add(GridColumn column)
        {
            column.ColumnIndex = _list.Count;
            column.GridPanel = _panel;
            _list.Add(column);
            _panel.SuperGrid.RefreshView();
        }

        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class GridItemsCollection : IEnumerable
    {
        private readonly List<GridElement> _list = new List<GridElement>();
        private readonly GridPanel _panel;
        internal GridItemsCollection(GridPanel panel) { _panel = panel; }

        public int Count { get { return _list.Count; } }
        public GridElement this[int index] { get { return _list[index]; } }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }

        public void Add(GridElement item)
        {
            GridRow row = item as GridRow;
            if (row != null) { row.Panel = _panel; row.RowIndex = _list.Count; }
            _list.Add(item);
            _panel.SuperGrid.RefreshView();
        }

        public void Clear()
        {
            _list.Clear();
            _panel.SuperGrid.RefreshView();
        }
    }

    public class GridRow : GridElement
    {
        private bool _checked;
        public GridRow() { Cells = new GridCellCollection(this); }

        internal GridPanel Panel;
        internal int RowIndex = -1;

        public GridPanel GridPanel { get { return Panel; } }
        public int Index { get { return RowIndex; } }
        public GridCellCollection Cells { get; }
        public GridCell this[string columnName] { get { return Cells[columnName]; } }

        /// <summary>Setting it from code does not raise AfterCheck.</summary>
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; if (Panel != null) Panel.SuperGrid.RefreshView(); }
        }
    }

    public class GridCellCollection
    {
        private readonly List<GridCell> _cells = new List<GridCell>();
        private readonly GridRow _row;
        internal GridCellCollection(GridRow row) { _row = row; }

        /// <summary>The cell of column <paramref name="index"/>, created on demand.</summary>
        public GridCell this[int index]
        {
            get
            {
                GridPanel panel = _row.GridPanel;
                if (index < 0 || (panel != null && index >= panel.Columns.Count))
                    throw new ArgumentOutOfRangeException("index");
                while (_cells.Count <= index) _cells.Add(new GridCell(_row, _cells.Count));
                return _cells[index];
            }
        }

        /// <summary>The cell of the named column, or null when the panel has no such column.</summary>
        public GridCell this[string columnName]
        {
            get
            {
                GridColumn column = _row.GridPanel == null ? null : _row.GridPanel.Columns[columnName];
                return column == null ? null : this[column.ColumnIndex];
            }
        }
    }

    public class GridCell
    {
        private readonly int _columnIndex;
        internal GridCell(GridRow row, int columnIndex) { GridRow = row; _columnIndex = columnIndex; }

        public object Value { get; set; }
        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
        public GridRow GridRow { get; }
        public GridColumn GridColumn
        {
            get
            {
                GridPanel panel = GridRow.GridPanel;
                return panel != null && _columnIndex < panel.Columns.Count ? panel.Columns[_columnIndex] : null;
            }
        }
    }

    public class GridColumn
    {
        internal int AutoWidth; // widest content measured so far, for AutoSizeMode AllCells

        public object Tag { get; set; }
        public ColumnHeaderVisualStyles HeaderStyles { get; } = new ColumnHeaderVisualStyles();
        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
        public ColumnSortMode ColumnSortMode { get; set; }
        public SortIndicator SortIndicator { get; set; }
        public int ColumnIndex { get; internal set; } = -1;
        public Type DataType { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public bool ReadOnly { get; set; }
        public string HeaderText { get; set; }
        public Type EditorType { get; set; }
        public object[] EditorParams { get; set; }
        public int Width { get; set; } = 100;
        public ColumnResizeMode ResizeMode { get; set; }
        public FilterEditType FilterEditType { get; set; }
        public GridPanel GridPanel { get; internal set; }
    }
}
