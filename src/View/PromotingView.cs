using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.View
{
    /// <summary>Side panel beside the main window that points to the product website.</summary>
    public class PromotingView : Form
    {
        public PromotingView()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.White;
            LinkLabel lnkWebsite = new LinkLabel();
            lnkWebsite.Dock = DockStyle.Fill;
            lnkWebsite.TextAlign = ContentAlignment.MiddleCenter;
            lnkWebsite.Text = Common.AppSettings.ProductWebsite;
            lnkWebsite.LinkClicked += delegate
            {
                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", Common.AppSettings.ProductWebsite);
                }
                catch (System.Exception ex)
                {
                    Common.LogFile.Error(ex);
                }
            };
            Controls.Add(lnkWebsite);
        }
    }
}
