/*
 * A PictureBox subclass that adds no members or behaviour to the base control.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysPictureBox
{
    public class SysPictureBox : PictureBox
    {
    }
}
