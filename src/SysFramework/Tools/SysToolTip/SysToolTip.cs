/*
 * A ToolTip subclass that adds no members or behaviour to the base control.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysToolTip
{
    public class SysToolTip : ToolTip
    {
    }
}
