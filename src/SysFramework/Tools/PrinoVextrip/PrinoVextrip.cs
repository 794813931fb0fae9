/*
 * PrinoVextrip adds nothing to ToolStrip and behaves exactly as one.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.PrinoVextrip
{
    public class PrinoVextrip : ToolStrip
    {
    }
}
