/*
 * A white user control that lays itself out in code: a bold title with a 24-pixel icon to its
 * left, then six caption and value label rows. Callers fill it only through write-only properties.
 * A property's array index fixes its row: 0 name, 1 type, 2 path, 3 size on disk, 4 description,
 * and 5 the caption set by LabelView.
 */
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>Details of a mail file (name, type, path, size, description) with its icon.</summary>
    public class MailFileDataView : UserControl
    {
        private readonly Label lblTitle = new Label();
        private readonly PictureBox pctIcon = new PictureBox();
        private readonly Label[] m_arrCaptions = new Label[6];
        private readonly Label[] m_arrValues = new Label[6];

        public SysFile m_objFile;
        public string m_strReaderID;

        public MailFileDataView()
        {
            BackColor = Color.White;
            lblTitle.SetBounds(40, 8, 400, 20);
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            pctIcon.SetBounds(8, 8, 24, 24);
            pctIcon.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(lblTitle);
            Controls.Add(pctIcon);
            for (int i = 0; i < m_arrCaptions.Length; i++)
            {
                m_arrCaptions[i] = new Label();
                // Rows are 24 pixels apart starting at y = 40, so row 0 sits at 40 and row 5 at
                // 160. Captions are 110 pixels wide and values start at x = 120.
                m_arrCaptions[i].SetBounds(8, 40 + i * 24, 110, 20);
                m_arrValues[i] = new Label();
                m_arrValues[i].SetBounds(120, 40 + i * 24, 400, 20);
                // A value longer than its 400-pixel label is cut off with an ellipsis instead of
                // wrapping.
                m_arrValues[i].AutoEllipsis = true;
                Controls.Add(m_arrCaptions[i]);
                Controls.Add(m_arrValues[i]);
            }
        }

        public string NameText { set { m_arrValues[0].Text = value; } }
        public string TypeText { set { m_arrValues[1].Text = value; } }
        public string FilePathText { set { m_arrValues[2].Text = value; } }
        public string SizeOnDiskText { set { m_arrValues[3].Text = value; } }
        public string FileDescText { set { m_arrValues[4].Text = value; } }
        public Image IconImage { set { pctIcon.Image = value; } }
        public string LabelFileInfo { set { lblTitle.Text = value; } }
        public string LabelFileName { set { m_arrCaptions[0].Text = value; } }
        public string LabelFileType { set { m_arrCaptions[1].Text = value; } }
        public string LabelFilePath { set { m_arrCaptions[2].Text = value; } }
        public string LabelSizeOnDisk { set { m_arrCaptions[3].Text = value; } }
        public string LabelFileDesc { set { m_arrCaptions[4].Text = value; } }
        public string LabelView { set { m_arrCaptions[5].Text = value; } }
    }
}
