/*
 * A TableLayoutPanel subclass that adds no members or behaviour to the base control.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysTableLayout
{
    public class SysTableLayoutPanel : TableLayoutPanel
    {
    }
}
