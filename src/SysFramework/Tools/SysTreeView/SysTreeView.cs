using System.Windows.Forms;

namespace SysFramework.Tools.SysTreeView
{
    public class SysTreeView : TreeView
    {
        /// <summary>How node text is drawn (the TreeView's DrawMode).</summary>
        public TreeViewDrawMode TextDrawMode
        {
            get { return DrawMode; }
            set { DrawMode = value; }
        }
    }
}
