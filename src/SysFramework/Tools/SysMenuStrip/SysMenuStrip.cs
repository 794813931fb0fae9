/*
 * A MenuStrip subclass that adds no members or behaviour to the base control.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysMenuStrip
{
    public class SysMenuStrip : MenuStrip
    {
    }
}
