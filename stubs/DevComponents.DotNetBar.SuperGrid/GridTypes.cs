// Small stand-in for the commercial DevComponents DotNetBar SuperGrid control, written from its callers: enums, styles, event args.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.SuperGrid
{
    public enum Alignment { MiddleLeft, MiddleCenter }
    public enum ImageSizeMode { Normal, FitIfLarger }
    public enum ImageVisibility { Auto, Never }
    public enum ColumnSortMode { Single, None }
    public enum SortIndicator { None, Ascending, Descending }
    public enum ColumnAutoSizeMode { None, AllCells }
    public enum ColumnResizeMode { MoveFollowingElements, Disabled }
    public enum FilterEditType { Auto, CheckBox }

    public class FilterExprColors { public Color SysFunction { get; set; } }
    public class GridFilter { public bool Visible { get; set; } }
    public class GridColumnHeader { public ImageVisibility FilterImageVisibility { get; set; } }

    public class GridVirtualRowEventArgs : EventArgs
    {
        public GridVirtualRowEventArgs(GridPanel gridPanel, GridRow gridRow, int index) { GridPanel = gridPanel; GridRow = gridRow; Index = index; }
        public GridPanel GridPanel { get; }
        public GridRow GridRow { get; }
        public int Index { get; }
    }

    public class GridAfterCheckEventArgs : EventArgs
    {
        public GridAfterCheckEventArgs(GridElement item) { Item = item; }
        public GridElement Item { get; }
    }

    public class GridColumnHeaderClickEventArgs : EventArgs
    {
        public GridColumnHeaderClickEventArgs(GridColumn gridColumn, MouseEventArgs mouseEventArgs) { GridColumn = gridColumn; MouseEventArgs = mouseEventArgs; }
        public GridColumn GridColumn { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }

    public class GridCellClickEventArgs : EventArgs
    {
        public GridCellClickEventArgs(GridCell gridCell, MouseEventArgs mouseEventArgs) { GridCell = gridCell; MouseEventArgs = mouseEventArgs; }
        public GridCell GridCell { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }

    /// <summary>Editor type for image columns; only configured, the grid draws images itself.</summary>
    public class GridImageEditControl : Control
    {
        public ImageList ImageList { get; set; }
        public ImageSizeMode ImageSizeMode { get; set; }
    }
}

namespace DevComponents.DotNetBar.SuperGrid.Style
{
    public class CellVisualStyle
    {
        public Color TextColor { get; set; } = Color.Empty;
        public Alignment Alignment { get; set; }
    }

    public class CellVisualStyles { public CellVisualStyle Default { get; } = new CellVisualStyle(); }

    public class ColumnHeaderVisualStyle
    {
        public Image Image { get; set; }
        public Alignment ImageAlignment { get; set; }
    }

    public class ColumnHeaderVisualStyles { public ColumnHeaderVisualStyle Default { get; } = new ColumnHeaderVisualStyle(); }
}
