// Stand-in for the third-party LogicNP.FolderViewControl folder browser, written from its
// callers: the program only configures it in its designer and uses the Windows Forms folder
// dialog itself.
using System.ComponentModel;
using System.Windows.Forms;

namespace LogicNP.FolderViewControl
{
    /// <summary>The folder tree shown in the dialog.</summary>
    public class FolderView : TreeView
    {
    }

    public class FolderBrowserDialog : Component
    {
        private readonly FolderView m_objFolderView = new FolderView();

        public FolderBrowserDialog(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public FolderView FolderView
        {
            get { return m_objFolderView; }
        }

        public string RootFolderPath { get; set; }
        public object RootFolderPIDL { get; set; }
        public string SelectedPath { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_objFolderView.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
