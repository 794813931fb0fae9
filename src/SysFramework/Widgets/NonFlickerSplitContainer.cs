using System.Windows.Forms;

namespace SysFramework.Widgets
{
    /// <summary>Double-buffered SplitContainer.</summary>
    public class NonFlickerSplitContainer : SplitContainer
    {
        public NonFlickerSplitContainer()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}

namespace SysFramework.Widgets.SysMessagingPreviewList
{
    /// <summary>The same container under the preview-list namespace that AllPreview imports.</summary>
    public class NonFlickerSplitContainer : SysFramework.Widgets.NonFlickerSplitContainer
    {
    }
}
