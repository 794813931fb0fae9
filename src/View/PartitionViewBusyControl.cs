using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.View
{
    /// <summary>"Please wait" view shown while the partitions are listed.</summary>
    public class PartitionViewBusyControl : UserControl
    {
        public PartitionViewBusyControl()
        {
            BackColor = Color.White;
            Label lblWait = new Label();
            lblWait.Dock = DockStyle.Fill;
            lblWait.TextAlign = ContentAlignment.MiddleCenter;
            lblWait.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            lblWait.Text = "Please wait while the partitions are read...";
            ProgressBar prgWait = new ProgressBar();
            prgWait.Style = ProgressBarStyle.Marquee;
            prgWait.Dock = DockStyle.Bottom;
            Controls.Add(lblWait);
            Controls.Add(prgWait);
        }
    }
}
