/*
 * SysGroupBox adds nothing to GroupBox and behaves exactly as one.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysGroupBox
{
    public class SysGroupBox : GroupBox
    {
    }
}
