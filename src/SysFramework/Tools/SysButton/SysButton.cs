/*
 * SysButton adds nothing to Button and behaves exactly as one.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysButton
{
    public class SysButton : Button
    {
    }
}
