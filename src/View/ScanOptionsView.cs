using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.View
{
    /// <summary>Choice between a quick and a formatted scan.</summary>
    public class ScanOptionsView : Form
    {
        public ScanOptionsView()
        {
            Text = "Scan Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(260, 120);
            RadioButton rdoQuick = new RadioButton { Text = "Quick Scan", Checked = true, Location = new Point(20, 15), AutoSize = true };
            RadioButton rdoFormatted = new RadioButton { Text = "Formatted Scan", Location = new Point(20, 40), AutoSize = true };
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(160, 80) };
            Controls.AddRange(new Control[] { rdoQuick, rdoFormatted, btnOk });
            AcceptButton = btnOk;
        }
    }
}
