using SysFramework.Tools.SysGridView2.Enumerators;

namespace SysFramework.Tools.SysGridView2.Model
{
    /// <summary>What a SysDataGridView2 is bound to, handed back to its paging events.</summary>
    public class SuperGridBindingParams
    {
        public object m_obj_Source;
        public FilterParams m_objFilterParams = new FilterParams();
    }

    public class FilterParams
    {
        public SortColumn Sort_Column = new SortColumn();
    }

    public class SortColumn
    {
        public string ColumnName;
        public GridSortOrder sortorder;
    }
}
