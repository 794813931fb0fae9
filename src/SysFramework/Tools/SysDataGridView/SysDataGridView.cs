using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysDataGridView
{
    /// <summary>DataGridView that keeps the table it shows in m_dtCacheSource.</summary>
    public class SysDataGridView : DataGridView
    {
        public DataTable m_dtCacheSource;

        /// <summary>Rows fetched at a time by a paging grid.</summary>
        public int PagingSize { get; set; }
    }

    /// <summary>
    /// Virtual-mode grid over a DataTable: cells are read from m_dtCacheSource by column name and
    /// rows whose deleted column is true are drawn in red.
    /// </summary>
    public class SysPropertyGridView : SysDataGridView
    {
        public bool IsMainTainUnReadProperty { get; set; }
        public bool IsMainTainDeletedProperty { get; set; }
        public string DeletedDTColumnName { get; set; }
        public string ReadDTColumnName { get; set; }

        public void SetVirtualDataSource(DataTable p_dtSource)
        {
            m_dtCacheSource = p_dtSource;
            VirtualMode = true;
            AllowUserToAddRows = false;
        }

        public void UpdateSysGridView()
        {
            RowCount = m_dtCacheSource == null ? 0 : m_dtCacheSource.Rows.Count;
            Invalidate();
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            string strColumn = Columns[e.ColumnIndex].DataPropertyName;
            if (m_dtCacheSource != null && e.RowIndex < m_dtCacheSource.Rows.Count && m_dtCacheSource.Columns.Contains(strColumn))
            {
                e.Value = m_dtCacheSource.Rows[e.RowIndex][strColumn];
            }
            base.OnCellValueNeeded(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (IsMainTainDeletedProperty && m_dtCacheSource != null && e.RowIndex >= 0 && e.RowIndex < m_dtCacheSource.Rows.Count &&
                !string.IsNullOrEmpty(DeletedDTColumnName) && m_dtCacheSource.Columns.Contains(DeletedDTColumnName) &&
                true.Equals(m_dtCacheSource.Rows[e.RowIndex][DeletedDTColumnName]))
            {
                e.CellStyle.ForeColor = Color.Red;
            }
            base.OnCellFormatting(e);
        }
    }
}
