using System;
using System.Data;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools.SysGridView2.Enumerators;
using SysFramework.Tools.SysGridView2.Model;

namespace SysFramework.Tools.SysGridView2
{
    /// <summary>
    /// SuperGrid that pages its rows from a data source through three events (VLIST mode): the row count,
    /// a page of records as a DataTable, and filling one grid row from one DataRow. A header click sorts
    /// on that column and fetches again. Binding may run on a worker thread before the grid is shown.
    /// </summary>
    public class SysDataGridView2 : SuperGridControl
    {
        public delegate DataTable GetRecordsDelegate(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams);
        public delegate int GetRowsCountOfTableDelegate(SuperGridBindingParams p_bindingParams);
        public delegate bool AddRowObjectDelegate(DataRow p_dataRow, GridVirtualRowEventArgs e);

        public event GetRecordsDelegate event_GetRecordsOfTable;
        public event GetRowsCountOfTableDelegate event_GetRowsCountOfTable;
        public event AddRowObjectDelegate event_AddRowsToGridView;

        /// <summary>The page of up to Cache_Size records fetched last, starting at row m_iCachePageStart.</summary>
        public DataTable m_dtCacheSource;
        private int m_iCachePageStart = -1;
        private SuperGridBindingParams m_bindingParams;

        public SysDataGridView2()
        {
            LoadVirtualRow += SysDataGridView2_LoadVirtualRow;
        }

        public bool _bool_CUSTOMIZED_COLUMNS { get; set; }
        public int Cache_Size { get; set; } = 50;
        public string DateFormat { get; set; } = "yyyy-MM-dd HH:mm:ss";
        public Mode GridMode { get; set; }

        public int RowCount
        {
            get { return PrimaryGrid.VirtualMode ? PrimaryGrid.VirtualRowCount : PrimaryGrid.Rows.Count; }
            set { PrimaryGrid.VirtualRowCount = value; }
        }

        public bool VirtualMode
        {
            get { return PrimaryGrid.VirtualMode; }
            set { PrimaryGrid.VirtualMode = value; }
        }

        public GridItemsCollection Rows => PrimaryGrid.Rows;

        /// <summary>Binds the grid to <paramref name="p_bindingParams"/>; only asks for the row count (no UI-thread work).</summary>
        public void BindDBTableToGridview(SuperGridBindingParams p_bindingParams)
        {
            m_bindingParams = p_bindingParams;
            m_dtCacheSource = null;
            m_iCachePageStart = -1;
            if (GridMode == Mode.VLIST)
            {
                PrimaryGrid.VirtualMode = true;
                PrimaryGrid.VirtualRowCount = CountRows();
            }
        }

        /// <summary>Reads the row count again and drops all cached pages and rows, so everything is fetched again.</summary>
        public void UpdateSysGridView()
        {
            if (m_bindingParams == null) return;
            m_iCachePageStart = -1;
            PrimaryGrid.VirtualRowCount = CountRows();
            PrimaryGrid.InvalidateRows();
        }

        public void ClearBindings()
        {
            m_bindingParams = null;
            m_dtCacheSource = null;
            m_iCachePageStart = -1;
            PrimaryGrid.VirtualRowCount = 0;
        }

        private int CountRows()
        {
            return event_GetRowsCountOfTable != null ? event_GetRowsCountOfTable(m_bindingParams) : 0;
        }

        private void SysDataGridView2_LoadVirtualRow(object sender, GridVirtualRowEventArgs e)
        {
            if (m_bindingParams == null || GridMode != Mode.VLIST || Cache_Size <= 0) return;
            int pageStart = e.Index / Cache_Size * Cache_Size;
            if (m_dtCacheSource == null || m_iCachePageStart != pageStart)
            {
                if (event_GetRecordsOfTable == null) return;
                m_dtCacheSource = event_GetRecordsOfTable(pageStart, Cache_Size, m_bindingParams);
                m_iCachePageStart = pageStart;
            }
            int offset = e.Index - pageStart;
            if (m_dtCacheSource != null && offset < m_dtCacheSource.Rows.Count && event_AddRowsToGridView != null)
                event_AddRowsToGridView(m_dtCacheSource.Rows[offset], e);
        }

        /// <summary>Sorts on a sortable column (ascending first, then toggling) and fetches again, then raises the event.</summary>
        protected override void OnColumnHeaderClick(GridColumnHeaderClickEventArgs e)
        {
            GridColumn column = e.GridColumn;
            if (column != null && column.ColumnSortMode != ColumnSortMode.None && m_bindingParams != null)
            {
                SortColumn sort = m_bindingParams.m_objFilterParams.Sort_Column;
                sort.sortorder = sort.ColumnName == column.Name && sort.sortorder == GridSortOrder.Ascending
                    ? GridSortOrder.Descending : GridSortOrder.Ascending;
                sort.ColumnName = column.Name;
                foreach (GridColumn c in PrimaryGrid.Columns)
                    c.SortIndicator = c != column ? SortIndicator.None
                        : sort.sortorder == GridSortOrder.Ascending ? SortIndicator.Ascending : SortIndicator.Descending;
                UpdateSysGridView();
            }
            base.OnColumnHeaderClick(e);
        }

        protected override string FormatCellValue(GridCell cell)
        {
            if (cell.Value is DateTime) return ((DateTime)cell.Value).ToString(DateFormat);
            return base.FormatCellValue(cell);
        }
    }
}
