/*
 * Builds a fixed-size modal progress dialog in code: three caption and value label rows and a Stop
 * button. Its text is set through write-only properties by the export progress presenter, which
 * the constructor links to this view. Stop disables itself, raises eExportStopBtnClicked and
 * closes the dialog. ShowDialog and Dispose are hidden so that a Dispose asked for while the
 * dialog is up waits until ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.View
{
    /// <summary>
    /// The Exporting dialog: destination, file in progress, percent and Stop. The captions come
    /// from ExportProgressViewPresenter.
    /// </summary>
    public class ExportProgressView : Form
    {
        public delegate void ExportStopBtnClicked();

        /// <summary>Raised when Stop is clicked; the dialog then closes.</summary>
        public event ExportStopBtnClicked eExportStopBtnClicked;

        private readonly Label lblDestPath = new Label();
        private readonly Label lblDestPathVal = new Label();
        private readonly Label lblFileName = new Label();
        private readonly Label lblFileNameVal = new Label();
        private readonly Label lblProgress = new Label();
        private readonly Label lblProgressVal = new Label();
        private readonly Button btnStop = new Button();

        public ExportProgressView()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 140);
            AddRow(lblDestPath, lblDestPathVal, 15);
            AddRow(lblFileName, lblFileNameVal, 45);
            AddRow(lblProgress, lblProgressVal, 75);
            lblDestPathVal.Name = "lblDestPathVal";
            lblFileNameVal.Name = "lblFileNameVal";
            lblProgressVal.Name = "lblProgressVal";
            btnStop.Name = "btnStop";
            btnStop.SetBounds(370, 105, 75, 25);
            btnStop.Click += btnStop_Click;
            Controls.Add(btnStop);

            // Each new view replaces the one the shared presenter instance held. The labels and
            // button already exist when the presenter is asked to read the captions.
            ExportProgressViewPresenter objPresenter = ExportProgressViewPresenter.GetPresenterInstance();
            objPresenter.m_objExprtPrgrsView = this;
            objPresenter.ReadFormLabelsFromResourceFile(typeof(FileSystemUIComponent).Namespace + ".FileSystemUIComponent", typeof(FileSystemUIComponent).Assembly);
        }

        private bool m_blShowing;
        private bool m_blDisposeWhenShown;

        /// <summary>
        /// Whether the dialog takes input (its Stop button). The window itself stays enabled:
        /// Mono does not close a disabled form.
        /// </summary>
        public new bool Enabled
        {
            get { return btnStop.Enabled; }
            set { btnStop.Enabled = value; }
        }

        /// <summary>
        /// These are hidden with new rather than overridden, so the delayed disposal works only
        /// when a call goes through an ExportProgressView reference. Calls through Form or
        /// IDisposable reach the base members directly.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            m_blShowing = true;
            try
            {
                return owner == null ? base.ShowDialog() : base.ShowDialog(owner);
            }
            finally
            {
                m_blShowing = false;
                // For example, a Stop handler calls Dispose, which only sets the flag. Close then
                // ends the modal loop, and the form is disposed here once that loop returns.
                if (m_blDisposeWhenShown)
                {
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Disposes the dialog; while it is shown, once ShowDialog has returned (Mono's modal
        /// loop ends only while the window still exists).
        /// </summary>
        public new void Dispose()
        {
            if (m_blShowing)
            {
                m_blDisposeWhenShown = true;
            }
            else
            {
                base.Dispose();
            }
        }

        private void AddRow(Label p_lblCaption, Label p_lblValue, int p_intTop)
        {
            p_lblCaption.SetBounds(12, p_intTop, 120, 20);
            // Values start to the right of the 120-pixel captions and end at 450, inside the
            // 460-pixel client width. AutoEllipsis cuts long paths with an ellipsis.
            p_lblValue.SetBounds(135, p_intTop, 315, 20);
            p_lblValue.AutoEllipsis = true;
            Controls.Add(p_lblCaption);
            Controls.Add(p_lblValue);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Disabled first so that a second click cannot raise the event again while the
            // handlers run.
            btnStop.Enabled = false;
            if (eExportStopBtnClicked != null)
            {
                eExportStopBtnClicked();
            }
            // Closing ends ShowDialog, which then disposes the form if a Dispose was requested in
            // the meantime.
            Close();
        }

        /// <summary>
        /// Title and the three caption setters write the fixed captions. The Val setters write the
        /// changing destination, file and percent text.
        /// </summary>
        public string Title { set { Text = value; } }
        public string DestPath { set { lblDestPath.Text = value; } }
        public string FileName { set { lblFileName.Text = value; } }
        public string Progress { set { lblProgress.Text = value; } }
        public string Stop { set { btnStop.Text = value; } }
        public string FileNameVal { set { lblFileNameVal.Text = value; } }
        public string DestPathVal { set { lblDestPathVal.Text = value; } }
        public string ProgressVal { set { lblProgressVal.Text = value; } }
    }
}
