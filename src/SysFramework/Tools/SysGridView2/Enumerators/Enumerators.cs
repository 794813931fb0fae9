namespace SysFramework.Tools.SysGridView2.Enumerators
{
    /// <summary>How SysDataGridView2 gets its rows: VLIST = virtual list, paged through its events.</summary>
    public enum Mode
    {
        VLIST
    }

    /// <summary>Sort order handed to the database layer; its text ("Descending") is what it sorts descending on.</summary>
    public enum GridSortOrder
    {
        Ascending,
        Descending
    }
}
