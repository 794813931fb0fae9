using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.View
{
    /// <summary>Start screen with the product name; it closes itself after two seconds.</summary>
    public class Splash : Form
    {
        private readonly Timer m_objTimer = new Timer();

        public Splash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(191, 219, 255);
            ClientSize = new Size(420, 160);
            Label lblProduct = new Label();
            lblProduct.Dock = DockStyle.Fill;
            lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            lblProduct.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblProduct.Text = Common.AppSettings.Company + " " + Common.AppSettings.Product;
            Controls.Add(lblProduct);
            m_objTimer.Interval = 2000;
            m_objTimer.Tick += delegate
            {
                m_objTimer.Stop();
                Close();
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_objTimer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_objTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
