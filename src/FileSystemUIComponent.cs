using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using TORTEZA.FileSystemUIComponent.View;
using SysFramework.Tools;
using SysFramework.Tools.SysTreeView;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// Class for Main Form
    /// </summary>
    public class FileSystemUIComponent : Form
    {
        #region Constants

        /// <summary>
        /// SHGFI_* are the Shell32 SHGetFileInfo flag bits. GetFileIcon combines ICON, SMALLICON
        /// and USEFILEATTRIBUTES (0x100 | 0x1 | 0x10 = 0x111) and adds OPENICON (0x2) for folders,
        /// which gives 0x113.
        /// </summary>
        public const UInt32 SHGFI_ICON = 0x000000100;		// get icon

        public const UInt32 SHGFI_DISPLAYNAME = 0x000000200;		// get display name

        public const UInt32 SHGFI_TYPENAME = 0x000000400;		// get type name

        public const UInt32 SHGFI_ATTRIBUTES = 0x000000800;		// get attributes

        public const UInt32 SHGFI_ICONLOCATION = 0x000001000;		// get icon location

        public const UInt32 SHGFI_EXETYPE = 0x000002000;		// return exe type

        public const UInt32 SHGFI_SYSICONINDEX = 0x000004000;		// get system icon index

        public const UInt32 SHGFI_LINKOVERLAY = 0x000008000;		// put a link overlay on icon

        public const UInt32 SHGFI_SELECTED = 0x000010000;		// show icon in selected state

        public const UInt32 SHGFI_ATTR_SPECIFIED = 0x000020000;		// get only specified attributes

        /// <summary>
        /// SHGFI_LARGEICON is zero, so OR-ing it in changes nothing; a large icon is what the call
        /// returns whenever SHGFI_SMALLICON is absent.
        /// </summary>
        public const UInt32 SHGFI_LARGEICON = 0x000000000;		// get large icon

        public const UInt32 SHGFI_SMALLICON = 0x000000001;		// get small icon

        public const UInt32 SHGFI_OPENICON = 0x000000002;		// get open icon

        public const UInt32 SHGFI_SHELLICONSIZE = 0x000000004;		// get shell size icon

        public const UInt32 SHGFI_PIDL = 0x000000008;		// pszPath is a pidl

        public const UInt32 SHGFI_USEFILEATTRIBUTES = 0x000000010;		// use passed dwFileAttribute

        public const UInt32 SHGFI_ADDOVERLAYS = 0x000000020;		// apply the appropriate overlays

        public const UInt32 SHGFI_OVERLAYINDEX = 0x000000040;		// Get the index of the overlay

        /// <summary>
        /// Base name of the failed-items report. The scan handlers spell the same text and
        /// extension inline, prefixed with the partition offset, so a rename has to be made in both
        /// places.
        /// </summary>
        public const string FailedScanItemsCSVName = "Scan Report_FailedItems";

        public const string ReportFileExtension = ".csv";

        #endregion Constants

        #region Private Data Members

        /// <summary>
        /// Delegate shape that UpdateFileInfo uses to re-invoke itself on the progress form's
        /// thread when a worker thread calls it.
        /// </summary>
        private delegate void UpdateExpPrg(SysFile p_objFile,
                                           string p_strPath);
        /// <summary>
        /// Delegate shape that UpdatePercent uses for the same cross-thread re-invoke.
        /// </summary>
        private delegate void UpdateExpPer(Int32 p_Value);

        /// <summary>
        /// Holds the folder icon fetched in the constructor at index 0. addNodeToTreeView installs
        /// this list on a tree when it adds a machine node, which replaces the 22x16 list built by
        /// InitializeTreeView.
        /// </summary>
        private ImageList m_imgList;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        /// <summary>
        /// The value 0x10 is borrowed from SHGFI_USEFILEATTRIBUTES and is also the Win32
        /// FILE_ATTRIBUTE_DIRECTORY value. GetFileIcon passes it as dwFileAttributes so the shell
        /// returns a folder icon for a name that does not exist on disk.
        /// </summary>
        private const uint FILE_ATTRIBUTE_DIRECTORY = SHGFI_USEFILEATTRIBUTES;
        /// <summary>
        /// Every node built by setMachineNodeProps and AddPathComponents starts checked.
        /// </summary>
        private const bool DEFAULT_NODE_STATE = true;
        /// <summary>
        /// The m_ObjManager of this helper is the storage object. It is used for cached folder
        /// lists, folder-item inserts and stopping transactions when the user goes Back.
        /// </summary>
        private Helper m_objHelper = null;
        private DataTable m_dataTable = new DataTable();
        /// <summary>
        /// Cleared by GetFolderItemsCompleted when a folder's item load finishes.
        /// </summary>
        private bool m_bIsGetFldItemsInProgress = false;
        /// <summary>
        /// True from the start of a scan until its worker completes or Back is pressed. While it is
        /// true, switching panels does not overwrite the progress text, the Save shortcut is
        /// ignored, and Back asks for confirmation before stopping.
        /// </summary>
        public bool m_blIsScanning = false;
        /// <summary>
        /// Set when the user stops an export. The export completion handler then skips closing the
        /// progress form and the completion alert, and it resets the flag at its end.
        /// </summary>
        private bool m_StopClick = false;
        /// <summary>
        /// Set by Back so that AddFileInfo ignores files still reported by a stopped scan. Each
        /// scan start clears it again.
        /// </summary>
        private bool m_blStopCurrentProcess = false;
        /// <summary>
        /// Partition name stored by extractOptions_eSetSelPartition.
        /// </summary>
        private string m_strSelPartition = string.Empty;

        /// <summary>
        /// Static, so every instance shares one presenter. Each constructor points the presenter's
        /// objFileSystemComponent back at the newest form, and that form is the one the presenter
        /// works with.
        /// </summary>
        private static FileSystemUIComponentPresenter objFSUICompPresenter;
        /// <summary>
        /// Created on the first export and reused for later ones, so its DoWork, ProgressChanged
        /// and RunWorkerCompleted handlers are attached only once.
        /// </summary>
        internal BackgroundWorker m_objExportWorker;
        internal ExploreUsrCntrl m_objExploreUsrCntrl;
        internal SearchUsrCntrl m_objSrchUsrCntrl;
        /// <summary>
        /// Modal progress form recreated for every export. The stop handler, the low-space prompt
        /// and the completion handler close and dispose it.
        /// </summary>
        private ExportProgressView m_objExportProgress;
        /// <summary>
        /// Side panel shown beside the form when IsPromotingViewShown is set. The Move and
        /// SizeChanged handlers keep it against the form's right edge.
        /// </summary>
        private PromotingView objPromotingView;
        /// <summary>
        /// Written by getAllPartitions on the worker thread and read on the UI thread by
        /// BackGrndWrkrGetAllPartitionCompleted, after the worker has finished.
        /// </summary>
        private FileSystemItems.PartitionInfo[] m_ObjPartInfo;
        /// <summary>
        /// Root of the Explore tree during a scan. Folder nodes are added beneath it off-screen,
        /// and it is attached to sysTreeViewExplore only when UpdateTreeNodes runs.
        /// </summary>
        private TreeNode m_objRootNodeExplorer;
        /// <summary>
        /// Search-tree counterpart of m_objRootNodeExplorer, holding clones of the same nodes
        /// because one TreeNode cannot sit in two trees.
        /// </summary>
        private TreeNode m_objRootNodeSearch;
        /// <summary>
        /// True when the user chose to reload a cached scan. DoWork then reads the cached folder
        /// list, and UpdateDatabaseForFolderID skips its inserts so the cache is not written twice.
        /// </summary>
        public bool m_blScanLoadingMode;
        /// <summary>
        /// Placeholder shown in panel_Body while partitions load. The worker's completion handler
        /// removes and disposes it.
        /// </summary>
        public PartitionViewBusyControl f_objPartBusyCntrl;
        /// <summary>
        /// Folder numbers read from a cached scan. AddNode gives these folders the bold font as
        /// they are added, and both scan handlers clear the list at each start.
        /// </summary>
        public List<Int64> m_lstToMakeFolderBold = new List<Int64>();
        /// <summary>The font of the folders drawn bold, shared by all their nodes.</summary>
        private readonly System.Drawing.Font m_objBoldFolderFont = new System.Drawing.Font(new System.Drawing.FontFamily("Segoe UI"), 11, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        /// <summary>The last right-click menu of the folder trees, released when the next one is built.</summary>
        private ContextMenuStrip m_objTreeContextMenu;
        /// <summary>
        /// Export destination copied from the ExportParams inside the export worker. The completion
        /// handler opens it with the shell after a finished export.
        /// </summary>
        public string m_ObjStrDestPath;
        /// <summary>
        /// Relative to the application base directory. Each scan start replaces it with
        /// Reports\&lt;offset&gt;_Scan Report_FailedItems.csv, and the export completion handler
        /// opens that file when it exists.
        /// </summary>
        private string m_strExportReportPath = "Reports\\";
        /// <summary>
        /// Loads the partition list. A new worker is created on every getPartitionView call.
        /// </summary>
        private BackgroundWorker _bkWorker;
        /// <summary>
        /// Loads a clicked folder's items into the grid. It is created on the first folder click
        /// and reused afterwards.
        /// </summary>
        private BackgroundWorker _displayFolderItems;
        #endregion Private Data Members


        #region ContextMenuStrip
        /// <summary>
        /// Context-menu texts filled through the write-only properties below. The right-click menus
        /// of both trees use only the Expand and Collapse texts.
        /// </summary>
        private string _ContextMenuStripClose = string.Empty;
        private string _ContextMenuStripCloseAll = string.Empty;
        private string _ContextMenuStripExpand = string.Empty;
        private string _ContextMenuStripExpandAll = string.Empty;
        private string _ContextMenuStripCollapse = string.Empty;
        private string _ContextMenuStripCollapseAll = string.Empty;

        /// <summary>
        /// Write-only setters that push localized text into private fields. Nothing reads the texts
        /// back through these properties.
        /// </summary>
        internal string TreeViewContextMenuClose
        {
            set { _ContextMenuStripClose = value; }
        }
        internal string TreeViewContextMenuCloseAll
        {
            set { _ContextMenuStripCloseAll = value; }
        }
        internal string TreeViewContextMenuExpand
        {
            set { _ContextMenuStripExpand = value; }
        }
        internal string TreeViewContextMenuExpandAll
        {
            set { _ContextMenuStripExpandAll = value; }
        }
        internal string TreeViewContextMenuCollapse
        {
            set { _ContextMenuStripCollapse = value; }
        }
        internal string TreeViewContextMenuCollapseAll
        {
            set { _ContextMenuStripCollapseAll = value; }
        }
        #endregion

        #region FileToolStripMenuItem
        /// <summary>
        /// Each File-menu setter writes straight into the Text of the matching menu item.
        /// </summary>
        internal string FileToolStripMenuItemText
        {
            set { fileToolStripMenuItem.Text = value; }
        }
        internal string ScanFileToolStripMenuItemText
        {
            set { scanFileToolStripMenuItem.Text = value; }
        }
        internal string ExtractToolStripMenuItemText
        {
            set { ExtractToolStripMenuItem.Text = value; }
        }
        internal string ExtractAsOriginalToolStripMenuItemText
        {
            set { Extract_as_orig_toolStripMnuItem.Text = value; }
        }
        internal string BuyToolStripMenuItemText
        {
            set { BuyToolStripMenuItem.Text = value; }
        }
        internal string ExitToolStripMenuItemText
        {
            set { exitToolStripMenuItem.Text = value; }
        }
        #endregion

        #region Help Menu

        /// <summary>
        /// Help-menu counterparts of the File-menu setters.
        /// </summary>
        internal string HelpToolStripMenuItemText
        {
            set { helpToolStripMenuItem.Text = value; }
        }
        internal string AboutUsToolStripMenuItemText
        {
            set { aboutUsToolStripMenuItem.Text = value; }
        }
        internal string HelpContentsToolStripMenuItemText
        {
            set { helpContentsToolStripMenuItem.Text = value; }
        }
        internal string ActivateToolStripMenuItemText
        {
            set { activateToolStripMenuItem.Text = value; }
        }
        internal string CheckPreToolStripMenuItemText
        {
            set { checkPrerequisiteToolStripMenuItem.Text = value; }
        }
        #endregion

        #region ToolStrip

        /// <summary>
        /// Toolbar setters, each writing the Text of one ToolStripButton.
        /// </summary>
        internal string ScanToolStripButtonText
        {
            set { toolStripBtn_Open.Text = value; }
        }

        internal string ExtractToolStripButtonText
        {
            set { toolStripBtn_Extract.Text = value; }
        }


        internal string ExtractAsOriginalToolStripButtonText
        {
            set { toolStripBtn_ExtractAsOrig.Text = value; }
        }

        internal string BuyToolStripButtonText
        {
            set { toolStrpBtn_Buy.Text = value; }
        }

        internal string ActivateToolStripButtonText
        {
            set { toolStripBtn_Activate.Text = value; }
        }
        internal string ExitToolStripButtonText
        {
            set { toolStripBtn_Exit.Text = value; }
        }
        internal string UpgradeToProToolStripButtonText
        {
            set { toolStrpBtn_UpgradeToPro.Text = value; }
        }

        internal string upgradeToProToolStripMenuItemText
        {
            set { upgradeToProToolStripMenuItem.Text = value; }
        }
        #endregion

        #region
        /// <summary>
        /// Reading returns the label text. Setting also copies the text into the label's tooltip,
        /// so a long status such as a folder name can still be read in full when the label is too
        /// narrow.
        /// </summary>
        internal string LabelScanning
        {
            get { return sysLabelScanning.Text; }
            set
            {
                sysLabelScanning.Text = value;
                m_objToolTip.SetToolTip(sysLabelScanning, sysLabelScanning.Text);
            }
        }

        internal string LabelCurrentFolder
        {
            set { sysLabelCurrentFolder.Text = value; }
        }

        /// <summary>
        /// Text of the bottom-right label. It sits beside sysPanelBottomPicture, a red box that
        /// matches the red colour of deleted nodes in the trees.
        /// </summary>
        internal string LabelDeleted
        {
            set { sysLabelDeleted.Text = value; }
        }
        #endregion




        /// <summary>
        /// Partition list view. getPartitionView disposes and recreates it on load and on each
        /// refresh, and Back and Forward swap it with the folder view in panel_Body.
        /// </summary>
        private TORTEZA.FileSystemUIComponent.View.PartitionViewUsrCntrl m_partView = null;

        /// <summary>
        /// Folder numbers that received at least one file during the current scan. AddFileInfo
        /// fills it, and UpdateDatabaseForFolderID writes it to storage and clears it.
        /// </summary>
        private List<Int64> m_lstOfFolders = new List<Int64>();

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because every later line touches the controls it
        /// creates. The constructor then links the presenter to this form, loads the folder icon,
        /// applies the licence-based visibility and finally the VHDX-mode layout.
        /// </summary>
        public FileSystemUIComponent()
        {
            InitializeComponent();
            DoAvoidFliker();
            m_dataTable = new DataTable();
            m_imgList = new ImageList();
            objFSUICompPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
            objFSUICompPresenter.objFileSystemComponent = this;
            m_objHelper = new Helper();
            Icon icon = GetFileIcon("hi", true);  // hi is dummy argument

            // The folder icon becomes index 0 of m_imgList, which is the ImageIndex that
            // AddPathComponents assigns to its nodes.
            m_imgList.Images.Add(icon);
            m_lstOfFolders = new List<Int64>();
            m_objToolTip = new ToolTip();


            // A full licence hides every Buy entry and the upgrade items and turns on the Explore
            // checkboxes that the selection logic reads. Demo mode hides the Save menu item and
            // shows the Upgrade menu.
            if (!Common.IsDemoVersion)
            {
                toolStrpBtn_Buy.Visible = false;
                toolStripMenuItemBuy.Visible = false;
                BuyToolStripMenuItem.Visible = false;
                sysTreeViewExplore.CheckBoxes = true;
				toolStrpBtn_UpgradeToPro.Visible = false;
                upgradeToolStripMenuItem.Visible = false;
            }
            else
            {
				ExtractToolStripMenuItem.Visible = false;
                BuyToolStripMenuItem.Visible = false;
                toolStrpBtn_Buy.Visible = false;
                toolStripMenuItemBuy.Visible = false;
                upgradeToolStripMenuItem.Visible = true;
            }
            // InitializeUI runs last so that its VHDX-mode settings override the licence choices
            // above, for example by switching the Explore checkboxes off again.
            InitializeUI();
        }
        /// <summary>
        /// Centres the form and widens the tree pane to 300 px, up from the 227 px set when the
        /// controls are built. Every other change here applies only in VHDX viewer mode.
        /// </summary>
        private void InitializeUI()
        {
            StartPosition = FormStartPosition.CenterScreen;
            nonFlickerSplitContainer_Navigate.SplitterDistance = 300;
            if (Common.AppSettings.IsViewerVHDX)
            {
                // Only this mode wires the Close entries. Both stay disabled until a scan enables
                // them, and the handler itself returns while toolStripBtn_Close is disabled.
                closeAltCToolStripMenuItem.Click += new EventHandler(f_ToolStrpMnuItm_Click);
                toolStripBtn_Close.Click += new EventHandler(f_ToolStrpMnuItm_Click);

                closeAltCToolStripMenuItem.Enabled = false;
                toolStripBtn_Close.Enabled = false;
                toolStripBtn_Close.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.close2;
                closeAltCToolStripMenuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.close2;

                sysTreeViewExplore.CheckBoxes = false;
                // With the version setting "v1.0", the Search panel is removed from the bar,
                // leaving Explore as the only panel.
                if (string.Equals(Classes.Settings.GetSettingValue("Version"), "v1.0"))
                {
                    HideOptionsFromNavigationPane();
                }

                toolStripBtn_Extract.Visible = false;
                ExtractToolStripMenuItem.Visible = false;
                // The navigation bar is hidden and the Explore tree is re-parented straight into
                // the left pane of the split container, so no panel switching is visible in this
                // mode.
                exNavigationBar.PanelsVisible = 0;
                exNavigationBar.Visible = false;
                nonFlickerSplitContainer_Navigate.Panel1.Controls.Add(sysTreeViewExplore);
                 sysPanelBottomDeleted.Anchor = AnchorStyles.Right;
                 sysPanelBottomDeleted.AutoSize = true;
                 sysLabelDeleted.AutoSize = true;
                 sysLabelDeleted.Padding = new Padding(0, 0, 0, 0);
                 sysPanelBottomDeleted.Padding = new Padding(0, 0, 0, 5);
                sysPanelBottomPicture.Anchor = AnchorStyles.Right;
                sysPanelBottomPicture.Size = new System.Drawing.Size(24, 17);
                sysPanelBottomPicture.Padding = new Padding(0, 0, 0, 0);
                 sysTableLayoutPanelBottom.AutoSize = true;
                 // Column 3 is a percent column (11.31% when built). Subtracting 7 leaves about
                 // 4.31%, narrowing the cell that holds the deleted-items label.
                 sysTableLayoutPanelBottom.ColumnStyles[3].Width = sysTableLayoutPanelBottom.ColumnStyles[3].Width - 7;
                sysLabelScanning.Font = new System.Drawing.Font(sysLabelScanning.Font, System.Drawing.FontStyle.Regular);
                TORTEZA.FileSystemUIComponent.Classes.ApplicationFontSettings.Instance().ChangeFont(this);
            }

        }
        /// <summary>
        /// Recursively gives a control and every descendant Segoe UI at 9 pt. Each level creates
        /// its own Font object.
        /// </summary>
        private void ChangeFont(Control currentControl)
        {
            currentControl.Font = new System.Drawing.Font("Segoe UI", 9F);
            foreach (Control groupBox in currentControl.Controls)
            {
                ChangeFont(groupBox);
            }

        }

        private void HideOptionsFromNavigationPane()
        {
            exNavigationBar.RemovePanel(exNavigationPanelSearch);
        }
        /// <summary>
        /// Turns on double buffering and full user painting of the form to reduce flicker on resize
        /// and repaint. It always returns true.
        /// </summary>
        private bool DoAvoidFliker()
        {
            bool blStatus = true;
            
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            return blStatus;
        }

        /// <summary>
        /// Licence-aware constructor. It works like the default one but sets Common.IsDemoVersion
        /// from the licence type and code, and it skips DoAvoidFliker and InitializeUI. Examples:
        /// ("demo", "100") gives demo mode; ("FULL", "101") gives full mode plus a success alert;
        /// ("FULL", "200") calls CloseAllProcess. Any other licence type leaves IsDemoVersion
        /// unchanged.
        /// </summary>
        public FileSystemUIComponent(string p_LiceType, string p_actCode)
        {
            InitializeComponent();
            m_dataTable = new DataTable();
            m_imgList = new ImageList();
            objFSUICompPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
            objFSUICompPresenter.objFileSystemComponent = this;
            m_objHelper = new Helper();
            Icon icon = GetFileIcon("hi", true);  // hi is dummy argument
            m_imgList.Images.Add(icon);
            m_objToolTip = new ToolTip();
            // ToUpper makes the type comparison case-insensitive, so "Demo", "demo" and "DEMO" all
            // match.
            if (p_LiceType.ToUpper() == "DEMO")
            {
                if (p_actCode == "100" || p_actCode == "101")
                {
                    Common.IsDemoVersion = true;
                }
                else
                {
                    CloseAllProcess();
                }
            }
            else if (p_LiceType.ToUpper() == "FULL")
            {
                if (p_actCode == "100" || p_actCode == "101")
                {
                    Common.IsDemoVersion = false;
                }
                else
                {
                    CloseAllProcess();
                }
                // Only code "101" shows the activation alert; "100" activates without a message.
                if (p_actCode == "101")
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, "License activated successfully.");
                }
            }

            if (!Common.IsDemoVersion)
            {
                toolStrpBtn_Buy.Visible = false;
                toolStripMenuItemBuy.Visible = false;
                sysTreeViewExplore.CheckBoxes = true;
                toolStrpBtn_UpgradeToPro.Visible = false; upgradeToolStripMenuItem.Visible = false;
            }
            else
            {

                toolStrpBtn_Buy.Visible = true;
                toolStripMenuItemBuy.Visible = true;
            }
        }

        /// <summary>
        /// Kills every running process whose name begins with the ExeName value from the
        /// application configuration. Any exception, including one from a missing ExeName or a
        /// failing Kill, ends the whole loop silently through the empty catch.
        /// </summary>
        private void CloseAllProcess()
        {
            try
            {
                string strExeName = System.Configuration.ConfigurationManager.AppSettings["ExeName"];
               System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process p in processes)
                {
                    // StartsWith is a prefix match, so any process whose name merely begins with
                    // ExeName is killed as well.
                    if (p.ProcessName.StartsWith(strExeName))
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception )
            {
            }
        }
        #endregion

        #region Form Events

        #region OutlookStyleUI_Load
        /// <summary>
        /// This function will execute when the form is loaded and it will initialize the UI and read the settings
        /// </summary>
        private void OutlookStyleUI_Load(object sender, EventArgs e)
        {
            string strPath = null;
            try
            {
                string strFormText = string.Empty;
                this.sysTableLayoutPanel_Top.Refresh();
                // The window title joins the Company, Product and Version settings with single
                // spaces.
                strFormText = Classes.Settings.GetSettingValue("Company") + " " +
                              Classes.Settings.GetSettingValue("Product") + " " +
                              Classes.Settings.GetSettingValue("Version");
                // The Move handler keeps the promoting side panel attached to the form's right
                // edge.
                this.Move += new EventHandler(FileSystemUIComponent_Move);
                this.Text = strFormText;
                //Set PartitionView   
                new Common();
                objFSUICompPresenter.ReadFormLabelsFromResourceFile();
                // Starts loading the partition list on a worker and returns at once, with the busy
                // control filling the body.
                getPartitionView();
                // Raising the bar's click here creates the Explore control with its event
                // handlers, because Explore is the selected panel. The null check below then finds
                // the control already created.
                exNavigationBar_Click(sender, e);
                strPath = Assembly.GetExecutingAssembly().Location;

                strPath = strPath.Substring(0, strPath.LastIndexOf(Path.DirectorySeparatorChar));
                strPath = strPath + Path.DirectorySeparatorChar + "Images" +
                                   Path.DirectorySeparatorChar + Common.WelcomeImageName;
                if (m_objExploreUsrCntrl == null)
                {
                    m_objExploreUsrCntrl = new ExploreUsrCntrl();
                }
             
                // Builds the 22x16 icon lists for both trees before any nodes are added.
                InitializeTreeView();
                // Sizes the window from the screen width and fixes the border.
                SetFormBounds();
                objFSUICompPresenter.CheckPreRequisiteClick(true);
                Common.ReadXmlFile("StorageReader.xml");
                // Leftover Tmp and Out folders next to the entry executable are deleted on every
                // start. Each deletion has its own empty catch, so a locked Tmp does not stop the
                // Out cleanup or the rest of Load.
                String strAppPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                String TmpPath = strAppPath + System.IO.Path.DirectorySeparatorChar + "Tmp";
                try
                {
                    if (System.IO.Directory.Exists(TmpPath))
                    {
                        System.IO.Directory.Delete(TmpPath, true);
                    }
                }
                catch
                { }
                String OutPath = strAppPath + System.IO.Path.DirectorySeparatorChar + "Out";
                try
                {
                    if (System.IO.Directory.Exists(OutPath))
                    {
                        System.IO.Directory.Delete(OutPath, true);
                    }
                }
                catch
                { }
                // Then empties, but keeps, the command-line temp, preview and TempFolder folders.
                DeleteTempFolderContent();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            // Runs outside the try, so the status label is blanked whenever the Explore tree is
            // empty, even if Load failed partway.
            ValidateLabelScanningText();
        }

        /// <summary>
        /// Method to obtain the PartitionView.
        /// </summary>
        private void getPartitionView()
        {
            try
            {

                // On refresh, the previous partition view is removed from the body and disposed
                // before a new one is built.
                if (m_partView != null)
                {
                    this.panel_Body.Controls.Remove(m_partView);
                    m_partView.Dispose();
                }
                // The busy control takes the body while the folder view's split container is
                // removed, and Save, Refresh, Back and Forward are hidden or disabled until
                // loading ends.
                this.f_objPartBusyCntrl = new PartitionViewBusyControl();
                toolStripBtn_Extract.Visible = false;
                ExtractToolStripMenuItem.Visible = false;
                this.panel_Body.Controls.Remove(this.nonFlickerSplitContainer_Navigate);
                this.f_objPartBusyCntrl.Dock = DockStyle.Fill;
                sysLabelDeleted.Visible = false;                
                sysPanelBottomPicture.Visible = false;
                toolStrpBtnRefresh.Enabled = false;
                toolStripBtnBack.Enabled = false;
                toolStripBtnForward.Enabled = false;
                this.panel_Body.Controls.Add(f_objPartBusyCntrl);
                this.m_partView = new PartitionViewUsrCntrl();
                // Unsubscribing before subscribing keeps exactly one handler per event on the
                // view.
                this.m_partView.eGetPartitionForScan -= new PartitionViewUsrCntrl.GetPartitionForScan(m_partView_eGetPartitionForScan);
                this.m_partView.eGetPartitionFormattedScan -= new PartitionViewUsrCntrl.GetPartitionFormattedScan(m_partView_eGetPartitionFormattedScan);
                this.m_partView.eGetPartitionForScan += new PartitionViewUsrCntrl.GetPartitionForScan(m_partView_eGetPartitionForScan);
                this.m_partView.eGetPartitionFormattedScan += new PartitionViewUsrCntrl.GetPartitionFormattedScan(m_partView_eGetPartitionFormattedScan);
                // A fresh worker is made per call. getAllPartitions runs on the worker thread, and
                // BackGrndWrkrGetAllPartitionCompleted runs back on the UI thread.
                _bkWorker = new System.ComponentModel.BackgroundWorker();
                _bkWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(getAllPartitions);
                _bkWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackGrndWrkrGetAllPartitionCompleted);
                if (!this._bkWorker.IsBusy )
                {
                    this._bkWorker.RunWorkerAsync();
                }
                
                
            }
            catch (Exception ex)
            {
               LogError(ex);
            }
        }

      
        /// <summary>
        /// Runs on the UI thread after getAllPartitions. It swaps the busy control for the
        /// partition view, re-enables Forward and Refresh, and hands the loaded array to the view.
        /// </summary>
        private void BackGrndWrkrGetAllPartitionCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.panel_Body.Controls.Remove(this.f_objPartBusyCntrl );
            this.f_objPartBusyCntrl.Dispose();
            m_partView.Dock = DockStyle.Fill;
            this.panel_Body.Controls.Add(m_partView);           
            toolStripBtnForward.Enabled = true;          
            sysLabelDeleted.Visible = false;           
            sysPanelBottomPicture.Visible = false;
            // m_ObjPartInfo was written on the worker thread; it is read only here, after the
            // worker has completed.
            m_partView.initialiZePartitions(m_ObjPartInfo);
            toolStrpBtnRefresh.Enabled = true;
            
        }
        /// <summary>
        /// Shows the busy control in place of the folder view and hides Save, without starting any
        /// worker.
        /// </summary>
        private void runBusyControl()
        {
            try
            {

                this.f_objPartBusyCntrl = new PartitionViewBusyControl();
                toolStripBtn_Extract.Visible = false;
                ExtractToolStripMenuItem.Visible = false;
                this.panel_Body.Controls.Remove(this.nonFlickerSplitContainer_Navigate );
                this.f_objPartBusyCntrl.Dock = DockStyle.Fill;             
                this.panel_Body.Controls.Add(f_objPartBusyCntrl);
               
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Worker-thread body: it only stores the presenter's partition list and touches no
        /// controls.
        /// </summary>
        private void getAllPartitions(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            m_ObjPartInfo = objFSUICompPresenter.getPartitions();
        }
        /// <summary>
        /// Handles the partition view's formatted-scan request. The steps are: reset the flags,
        /// swap in the folder view, clear the trees and grids, lock the UI, offer to reuse a cached
        /// scan, and start backgroundWorkerScan with the partition. It differs from the quick-scan
        /// handler only in setting m_FormattedScan, in its log line and in its cache file.
        /// </summary>
        private void m_partView_eGetPartitionFormattedScan(PartitionInfo p_PartInfo)
        {
            try
            {
                objFSUICompPresenter.objViewModelManager.m_SaveFile = false;
                // DoWork reads this flag once and the completion handler clears it, so it affects
                // only this run.
                m_FormattedScan = true;
                m_blStopCurrentProcess = false;
                m_blScanLoadingMode = false;
                this.panel_Body.Controls.Remove(m_partView);
                this.panel_Body.Controls.Add(this.nonFlickerSplitContainer_Navigate);
                toolStripBtnBack.Enabled = true;
                toolStripBtnForward.Enabled = false;
                sysPanelBottomPicture.Visible = true;
                sysLabelDeleted.Visible = true;
                sysPanelBottomDeleted.Visible = true;
                m_objExploreUsrCntrl.ClearDataView();
                sysTreeViewSearch.Nodes.Clear();
                // Both trees are emptied before scanning so that nodes from an earlier partition
                // cannot mix with the new ones.
                sysTreeViewExplore.Nodes.Clear();
                toolStripBtn_Extract.Visible = true;
                ExtractToolStripMenuItem.Visible = true;
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.MaximizeBox = true;
                toolStrpBtnRefresh.Enabled = false;
                Common.LogFile.Error(("**********************************************************************************"));
                Common.LogFile.Error(("Start Formatted time : " + DateTime.Now.ToString()));
                // The trees and the Open and Save entries stay disabled until the completion
                // handler and UpdateTreeNodes re-enable them.
                m_blIsScanning = true;
                sysTreeViewExplore.Enabled = false;
                sysTreeViewSearch.Enabled = false;
                toolStripBtn_Open.Enabled = false;
                scanFileToolStripMenuItem.Enabled = false;
                ExtractToolStripMenuItem.Enabled = false;
                toolStripBtn_Extract.Enabled = false;
                ShowTaskLabels();
                // Forces the Explore panel and raises its click so that the Explore grid occupies
                // the right pane during the scan.
                exNavigationBar.SelectedPanel = exNavigationPanelExplore;
                exNavigationBar.SelectedPanel.Name = exNavigationPanelExplore.Name;
                exNavigationBar_Click(exNavigationBar, new EventArgs());
                sysLabelScanning.Visible = true;
                sysLabelScanning.Text = "Reading : 0%";
                // Both folder lists are cleared so that bolding from the previous scan cannot
                // carry over.
                m_lstOfFolders.Clear();
                m_lstToMakeFolderBold.Clear();
                m_objExploreUsrCntrl.ClearDataView();
                exNavigationBar.SelectedPanel = exNavigationPanelExplore;
                string strFilepath = null;
                // Looks for Storage\<partition id>_FormattedScan.sqlite under the current
                // directory.
                bool available = checkForAvailableFile(p_PartInfo, ScanType.FormattedScan, ref strFilepath);
                if (available)
                {
                    // No deletes the cache file so that a fresh scan writes a new one. Yes sets
                    // loading mode, which makes DoWork read the cached folder list before
                    // scanning.
                    if (DialogResult.No == SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Would you like to Load from previous scan ?", Choice.YESNO, IconType.QUESTION))
                    {
                        System.IO.File.Delete(strFilepath);
                    }
                    else
                    {
                        m_blScanLoadingMode = true;
                    }
                }
                // Cancel the asynchronous operation.
                if (backgroundWorkerScan.IsBusy)
                    backgroundWorkerScan.CancelAsync();
                // Example: offset 2048 gives Reports\2048_Scan Report_FailedItems.csv, which the
                // export completion handler opens if it exists.
                m_strExportReportPath = "Reports" + "\\" + p_PartInfo.Offset.ToString() + "_Scan Report_FailedItems" + ".csv";
                // The partition reaches backgroundWorkerScan_DoWork as e.Argument.
                backgroundWorkerScan.RunWorkerAsync(p_PartInfo);
            }
            catch (Exception ex)
            {
                LogError(ex);

            }

        }

        /// <summary>
        /// Handles the partition view's quick-scan request. It follows the same sequence as the
        /// formatted-scan handler but leaves m_FormattedScan false and uses the QuickScan cache
        /// file.
        /// </summary>
        private void m_partView_eGetPartitionForScan(TORTEZA.FileSystemItems.PartitionInfo p_PartInfo)
        {
            try
            {
                objFSUICompPresenter.objViewModelManager.m_SaveFile = false;
                m_blStopCurrentProcess = false;
                m_blScanLoadingMode = false;
                this.panel_Body.Controls.Remove(m_partView);
                this.panel_Body.Controls.Add(this.nonFlickerSplitContainer_Navigate);
                toolStripBtnBack.Enabled = true;
                toolStripBtnForward.Enabled = false;
                sysPanelBottomPicture.Visible = true;
                sysLabelDeleted.Visible = true;
                sysPanelBottomDeleted.Visible = true;
                m_objExploreUsrCntrl.ClearDataView();
                sysTreeViewSearch.Nodes.Clear();
                sysTreeViewExplore.Nodes.Clear();
                toolStripBtn_Extract.Visible = true;
                ExtractToolStripMenuItem.Visible = true;
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.MaximizeBox = true;
                toolStrpBtnRefresh.Enabled = false;
                Common.LogFile.Error((" * *********************************************************************************"));
                Common.LogFile.Error(("Start time : " + DateTime.Now.ToString()));
                m_blIsScanning = true;
                sysTreeViewExplore.Enabled = false;
                sysTreeViewSearch.Enabled = false;
                toolStripBtn_Open.Enabled = false;
                scanFileToolStripMenuItem.Enabled = false;
                ExtractToolStripMenuItem.Enabled = false;
                toolStripBtn_Extract.Enabled = false;
                ShowTaskLabels();
                exNavigationBar.SelectedPanel = exNavigationPanelExplore;
                exNavigationBar.SelectedPanel.Name = exNavigationPanelExplore.Name;
                exNavigationBar_Click(exNavigationBar, new EventArgs());
                sysLabelScanning.Visible = true;
                sysLabelScanning.Text = "Reading : 0%";
                m_lstOfFolders.Clear();
                m_lstToMakeFolderBold.Clear();
                m_objExploreUsrCntrl.ClearDataView();
                string strFilepath = null;
                // Looks for Storage\<partition id>_QuickScan.sqlite under the current directory.
                bool available = checkForAvailableFile(p_PartInfo, ScanType.QuickScan, ref strFilepath);
                if (available)
                {
                    if (DialogResult.No == SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Would you like to Load from previous scan ?", Choice.YESNO, IconType.QUESTION))
                    {
                        System.IO.File.Delete(strFilepath);
                    }
                    else
                    {
                        m_blScanLoadingMode = true;
                    }
                }
                // Cancel the asynchronous operation.
                if (backgroundWorkerScan.IsBusy)
                    backgroundWorkerScan.CancelAsync();
                m_strExportReportPath = "Reports" + "\\" + p_PartInfo.Offset.ToString() + "_Scan Report_FailedItems" + ".csv";
                backgroundWorkerScan.RunWorkerAsync(p_PartInfo );
                
            }
            catch (Exception ex)
            {
                LogError(ex);

            }

        }

        /// <summary>
        /// Builds the cache file path, returns it through the ref parameter and reports whether the
        /// file exists. Example: a PartitionIdOrOffset of 2048 with ScanType.QuickScan gives
        /// &lt;current dir&gt;\Storage\2048_QuickScan.sqlite. Any exception yields false.
        /// </summary>
        private bool checkForAvailableFile(PartitionInfo p_PartInfo, ScanType scanType, ref string p_strFilePath)
        {
            bool blSuccess = false;
            try
            {
                // scanType is an enum, so concatenation inserts its member name, such as QuickScan
                // or FormattedScan.
                p_strFilePath = System.IO.Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Storage" + Path.DirectorySeparatorChar + p_PartInfo.PartitionID.PartitionIdOrOffset + "_" + scanType + ".sqlite";

                if (System.IO.File.Exists(p_strFilePath))
                {
                    blSuccess = true;
                }
            }
            catch (Exception)
            {
            }

            return blSuccess;
        }
        /// <summary>
        /// Set only by the formatted-scan handler; read at DoWork start and reset by the scan
        /// completion handler.
        /// </summary>
        private bool m_FormattedScan = false;
        /// <summary>
        /// Runs on the scan worker thread. In loading mode it first reads the cached folder list
        /// into m_lstToMakeFolderBold, then it always asks the presenter to scan the partition.
        /// Exceptions are logged, so the completion handler still runs and re-enables the UI.
        /// </summary>
        private void backgroundWorkerScan_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            try
            {
                DataTable dt_Table = null;
                // Copied to a local at the start so that one value governs the whole scan.
                bool blFormattedScan = m_FormattedScan;
                PartitionInfo currentPartInfo = (TORTEZA.FileSystemItems.PartitionInfo)e.Argument;
                if (m_blScanLoadingMode)
                {
                    if (blFormattedScan)
                        dt_Table = m_objHelper.m_ObjManager.getAllFolderItemContent(currentPartInfo.PartitionID, ScanType.FormattedScan);
                    else
                        dt_Table = m_objHelper.m_ObjManager.getAllFolderItemContent(currentPartInfo.PartitionID, ScanType.QuickScan);

                    // Replaces the list object rather than filling the old one; AddNode reads the
                    // field as folders arrive.
                    m_lstToMakeFolderBold = getAllValueinList(dt_Table);
                }
                objFSUICompPresenter.ScanPartitionOnDemand(currentPartInfo, blFormattedScan);
            }



            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Collects column 0 of every row as Int64. If a row's first column is not a boxed Int64,
        /// the cast throws and the values collected so far are returned. A null table also gives an
        /// empty list.
        /// </summary>
        private List<Int64> getAllValueinList(DataTable dt_Table)
        {
            List<Int64> lst_Folders = new List<Int64>();
            try
            {
                foreach (DataRow dr in dt_Table.Rows)
                {
                    lst_Folders.Add((Int64)dr[0]);
                }
            }
            catch (Exception)
            {
            }
            return lst_Folders;
        }
        private void backgroundWorkerScan_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs on the UI thread after the scan. UpdateTreeNodes attaches the off-screen roots and
        /// re-enables the trees. UpdateDatabaseForFolderID must run before m_blScanLoadingMode is
        /// cleared, because it reads that flag to skip writes for a reloaded scan.
        /// </summary>
        private void backgroundWorkerScan_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                
                toolStripBtn_Open.Enabled = true;
                m_FormattedScan = false;
                scanFileToolStripMenuItem.Enabled = true;
                ExtractToolStripMenuItem.Enabled = true;
                toolStripBtn_Extract.Enabled = true;
                UpdateTreeNodes();
                UpdateDatabaseForFolderID();
                m_blIsScanning = false;
                m_blScanLoadingMode = false;
                Common.LogFile.Error(("End time : " + DateTime.Now.ToString()));
                Common.LogFile.Error(("**********************************************************************************"));
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Blanks the status label when the Explore tree is empty; a non-empty tree leaves the
        /// label as it is.
        /// </summary>
        private void ValidateLabelScanningText()
        {
            if ((null != sysTreeViewExplore) && (null != sysTreeViewExplore.Nodes) &&
                (0 < sysTreeViewExplore.Nodes.Count))
            {
                //do nothing
            }
            else
            {
                LabelScanning = string.Empty;
            }
        }

        #endregion OutlookStyleUI_Load

        #region SetFormBounds
        /// <summary>
        /// This function sets the BOUNDS of the Form depending on the resolution of the system
        /// </summary>
        private void SetFormBounds()
        {
            // The window is returned to Normal state first so that the explicit size and position
            // below take effect.
            this.WindowState = FormWindowState.Normal;
            // Every division is integer. At 1920x1080: Width = 960+240+120 = 1320, Height =
            // 660+165 = 825, Left = 240, Top = 135. Below 1280 wide, for example 1024x768: Width =
            // 512+128+64 = 704, Height = 352+176+88 = 616, Left = 64+32 = 96, Top = 48.
            if (SystemInformation.VirtualScreen.Width >= 1280)
            {
                this.Width = (SystemInformation.VirtualScreen.Width / 2) + (SystemInformation.VirtualScreen.Width / 2 / 2 / 2) + (SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2);
                this.Height = this.Width / 2 + this.Width / 2 / 2 / 2;
                this.Left = (SystemInformation.VirtualScreen.Width / 2 / 2 / 2);
                this.Top = (SystemInformation.VirtualScreen.Height / 2 / 2 / 2);
            }
            else
            {
                this.Width = (SystemInformation.VirtualScreen.Width / 2) + (SystemInformation.VirtualScreen.Width / 2 / 2 / 2) + (SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2);
                this.Height = this.Width / 2 + this.Width / 2 / 2 + this.Width / 2 / 2 / 2;
                this.Left = (SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2) + (SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2 / 2);
                this.Top = (SystemInformation.VirtualScreen.Height / 2 / 2 / 2 / 2);
            }
            // A fixed border stops the partition view from being resized. The scan handlers and
            // Forward switch to Sizable, and Back calls this method again.
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
        }
        /// <summary>
        /// Keeps the promoting panel's left edge at the form's right edge and the two tops aligned.
        /// </summary>
        void FileSystemUIComponent_Move(object sender, EventArgs e)
        {
            try
            {
                //Move the promotingView to location adjusting to borders of the view
                if (objPromotingView != null)
                {
                    objPromotingView.Left = this.Left + this.Width;
                    objPromotingView.Top = this.Top;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion SetFormBounds

        #region InitializeTreeView
        /// <summary>
        /// This function initializes the TreeView
        /// </summary>
        private void InitializeTreeView()
        {
            ImageList imgList = null;
            try
            {                
                // The folder and partition icons are redrawn at x = 6 into 22x16 bitmaps, which
                // gives each tree icon a 6-pixel left margin. Both trees get their own ImageList
                // with the same keys, and node ImageKey values refer to those keys.
                imgList = new ImageList();
                imgList.Images.Add(Common.IconKeys.FolderIcon, TORTEZA.FileSystemUIComponent.Properties.Resources.folder16);
                imgList.Images.Add(Common.IconKeys.PartitionIcon, TORTEZA.FileSystemUIComponent.Properties.Resources.Drive);
                Point pt = new Point(6, 0);
                Size size = new Size(22, 16);
                this.sysTreeViewExplore.ImageList = new ImageList();
                this.sysTreeViewExplore.ImageList.ImageSize = size;
                this.sysTreeViewSearch.ImageList = new ImageList();
                this.sysTreeViewSearch.ImageList.ImageSize = size;
                foreach (string key in imgList.Images.Keys)
                {
                    Bitmap img = new Bitmap(size.Width, size.Height);
                    // Each Graphics is disposed right after drawing; the same bitmap is then added
                    // to both trees' lists.
                    Graphics g = Graphics.FromImage(img);
                    g.DrawImage(imgList.Images[key], pt);
                    g.Dispose();
                    this.sysTreeViewExplore.ImageList.Images.Add(key, img);
                    this.sysTreeViewSearch.ImageList.Images.Add(key, img);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion InitializeTreeView

        #region AddMachineNodes
        /// <summary>
        /// Function will Load the machine nodes into the rootnodes in the ExplorerTree and Search Tree
        /// </summary>
        /// <param name="p_ReaderId">Reader Id</param>
        /// <param name="p_VMFolderPath">Path of the VM folder</param>
        internal void AddMachineNodes(string p_ReaderId, string p_VMFolderPath)
        {
            try
            {
                // Adds one root node per reader to both trees. The last backslash-separated part
                // of the VM folder path serves as the display name.
                string[] arrPathParts = p_VMFolderPath.Split("\\".ToCharArray());
                string strFolderName = arrPathParts[arrPathParts.Length - 1];

                //Added to load in ExplorerTree
                addNodeToTreeView(p_ReaderId, p_VMFolderPath, strFolderName, this.sysTreeViewExplore);

                //Added to load in SearchTree
                addNodeToTreeView(p_ReaderId, p_VMFolderPath, strFolderName, this.sysTreeViewSearch);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion AddMachineNodes

        internal void hideControls()
        {
            this.sysLabelScanning.Visible = false;
        }

        /// <summary>
        /// Recomputes the display name from the last non-empty path segment, so "D:\Machines\VM1\"
        /// yields "VM1". The node is added only if its Tag (the reader ID) is set and no top-level
        /// node already carries the same ID. Adding also installs m_imgList as the tree's image
        /// list.
        /// </summary>
        private void addNodeToTreeView(string p_ReaderId, string p_VMFolderPath, string FolderName, TreeView p_treeView)
        {
            try
            {
                string strRootNode = "";
                // strRootNode starts empty, so this branch always runs.
                if (string.IsNullOrEmpty(strRootNode))
                {
                    string[] arrPathParts = p_VMFolderPath.Split("\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);


                    strRootNode = arrPathParts[arrPathParts.Length - 1].Replace("\\", "");
                }
                TreeNode tn = setMachineNodeProps(p_ReaderId, p_VMFolderPath, strRootNode);
                if (tn.Tag != null && !NodeExists((string)tn.Tag, p_treeView))
                {
                    p_treeView.ImageList = m_imgList;
                    p_treeView.Nodes.Add(tn);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Writes the message and then the stack trace to the log; a null exception is ignored.
        /// </summary>
        private void LogError(Exception p_objExc)
        {
            if (null != p_objExc)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

        /// <summary>
        /// Scans only the top-level nodes and never their children. Tags are cast to string, so a
        /// non-string tag throws, and the catch returns false.
        /// </summary>
        private bool NodeExists(string tagValue, TreeView p_TreeView)
        {
            bool blExists = false;
            try
            {
                for (int i = 0; i < p_TreeView.Nodes.Count; i++)
                {
                    TreeNode tn = p_TreeView.Nodes[i];
                    if (null != tn.Tag)
                    {
                        if (((string)tn.Tag).CompareTo(tagValue) == 0)
                        {
                            blExists = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return blExists;
        }

        /// <summary>
        /// Builds a checked machine node whose Tag is the reader ID (used for duplicate checks and
        /// for closing), whose Text is the folder name and whose tooltip is the full path.
        /// </summary>
        private TreeNode setMachineNodeProps(string p_ReaderId, string p_VMFolderPath, string FolderName)
        {
            TreeNode tn = null;
            try
            {
                tn = new TreeNode();
                tn.Tag = p_ReaderId;

                tn.Text = FolderName;
                tn.Checked = DEFAULT_NODE_STATE;
                tn.ToolTipText = p_VMFolderPath;

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return tn;
        }

        /// <summary>
        /// Walks PathComponents beneath a start node, reusing a child whose Name equals the
        /// component and creating one otherwise, and tags the node of the last component with
        /// p_NodeTag. Empty components, as produced by doubled backslashes, are skipped. It returns
        /// the deepest node reached, or the start node when nothing is walked.
        /// </summary>
        private TreeNode AddPathComponents(string[] PathComponents, TreeView p_TreeView, int p_iRootNodeIndex, string p_NodeTag)
        {
            TreeNode ParentNode = null;
            try
            {
                // With an existing tree, the walk starts at the top-level node at
                // p_iRootNodeIndex. An index out of range throws, and the catch leaves the result
                // null.
                if (p_TreeView.Nodes != null && p_TreeView.Nodes.Count > 0)
                {
                    ParentNode = p_TreeView.Nodes[p_iRootNodeIndex];
                }
                else
                {
                    ParentNode = new TreeNode(PathComponents[0]);
                    ParentNode.Checked = DEFAULT_NODE_STATE;
                    ParentNode.ImageIndex = 0;
                    if (!p_TreeView.Nodes.Contains(ParentNode))
                    {
                        p_TreeView.Nodes.Add(ParentNode);
                    }
                }
                TreeNode currentNode = null;
                for (int index = 0; index < PathComponents.Length; index++)
                {
                    string strComponent = PathComponents[index];
                    if (strComponent != string.Empty)
                    {
                        // ContainsKey matches on node Name, which is set to the component text
                        // whenever a node is created here.
                        if (!ParentNode.Nodes.ContainsKey(strComponent))
                        {
                            currentNode = new TreeNode(strComponent);
                            currentNode.ImageIndex = 0;
                            currentNode.Name = strComponent;
                            currentNode.Checked = DEFAULT_NODE_STATE;

                            ParentNode.Nodes.Add(currentNode);
                            ParentNode = currentNode;
                        }
                        else
                        {
                            ParentNode = ParentNode.Nodes[strComponent];
                        }
                        // Only the final component receives the tag, so intermediate folders stay
                        // untagged.
                        if (index + 1 == PathComponents.Length)
                        {
                            ParentNode.Tag = p_NodeTag;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return ParentNode;
        }

        /// <summary>
        /// Method to obtain the zero based index of the root node for the input parameter stored in FolderID
        /// </summary>
        /// <param name="p_folderID"></param>
        /// <param name="p_TreeView"></param>
        /// <returns></returns>
        private int getRootNodeIndex(TORTEZA.FileSystemItems.FolderID p_folderID, TreeView p_TreeView)
        {
            // Returns the zero-based position of the first top-level node whose string tag equals
            // FolderNodeNumber. It returns -1 when nothing matches or when the comparison throws.
            int nodeIndex = -1;
            try
            {
                int currNodeIndex = 0;
                foreach (TreeNode t in p_TreeView.Nodes)
                {
                    if (null != t.Tag)
                    {
                        if (((string)t.Tag).CompareTo(p_folderID.FolderNodeNumber) == 0)
                        {
                            nodeIndex = currNodeIndex;
                            break;
                        }
                    }
                    currNodeIndex++;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return nodeIndex;
        }
        #endregion Form Events

        #region Events
        /// <summary>
        /// Scan Button Click event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void toolStripBtn_Scan_Click(object sender, EventArgs e)
        {
            // A non-empty Explore tree means an item is already open. The user is told to close it
            // first and nothing else happens.
            if ((null != sysTreeViewExplore) && (null != sysTreeViewExplore.Nodes) &&
                (0 < sysTreeViewExplore.Nodes.Count))
            {
                SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, Common.Message.FILESYSTEMUICOMPONENT_CLOSE_ALERT, Choice.OK, IconType.INFORMATION);
                return;
            }

            try
            {
                DateTime scanStartTime = DateTime.Now;
                Common.LogFile.Error(("**********************************************************************************"));
                Common.LogFile.Error(("Start time : " + DateTime.Now.ToString()));
                m_blIsScanning = true;
                toolStripBtn_Open.Enabled = false;
                scanFileToolStripMenuItem.Enabled = false;
                ExtractToolStripMenuItem.Enabled = false;
                toolStripBtn_Extract.Enabled = false;
                ShowTaskLabels();

                LabelScanning = objFSUICompPresenter.GetResourceName("FILESYSTEMUICOMPONENT_LABEL_SCANNING");


                // StartClick runs synchronously on the UI thread, so the time logged below spans
                // the whole operation.
                objFSUICompPresenter.StartClick();
                if (null != m_objSrchUsrCntrl)
                {
                    m_objSrchUsrCntrl.BindSearchTreeView(sysTreeViewSearch);
                }
                // After a successful open, the tree is sorted, every second-level node is
                // collapsed, and Close is enabled.
                if ((null != sysTreeViewExplore) && (null != sysTreeViewExplore.Nodes) &&
                    (0 < sysTreeViewExplore.Nodes.Count))
                {
                    this.sysTreeViewExplore.Sort();

                    //To Collapse all the partition nodes on tree
                    TreeNodeCollection trvNodes = this.sysTreeViewExplore.Nodes;
                    if (trvNodes != null && trvNodes.Count > 0)
                    {
                        foreach (TreeNode nodeObject in trvNodes)
                        {
                            TreeNodeCollection treeNodeCol = nodeObject.Nodes;
                            if (treeNodeCol != null && treeNodeCol.Count > 0)
                            {
                                foreach (TreeNode nodeChild in treeNodeCol)
                                {
                                    nodeChild.Collapse();
                                }
                            }
                        }
                    }
                    closeAltCToolStripMenuItem.Enabled = true;
                    toolStripBtn_Close.Enabled = true;
                }
                DateTime scanEndTime = DateTime.Now;
                Common.LogFile.Error(("End time : " + DateTime.Now.ToString()));
                Common.LogFile.Error(("Total time for scanning : " + (scanEndTime - scanStartTime).ToString()));
                Common.LogFile.Error(("**********************************************************************************"));
                toolStripBtn_Open.Enabled = true;
                scanFileToolStripMenuItem.Enabled = true;
                ExtractToolStripMenuItem.Enabled = true;
                toolStripBtn_Extract.Enabled = true;
                m_blIsScanning = false;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void AfterScanProcessing()
        {

            closeAltCToolStripMenuItem.Enabled = true;
            toolStripBtn_Close.Enabled = true;
        }

        /// <summary>
        /// Adds one scanned folder to both off-screen roots, which AddFileNodeToTreeView must
        /// already have set. The node's Name is the FolderNodeNumber text, so later folders can
        /// find their parent by number, and its Tag wraps the SysFolder for the click handler. A
        /// folder named "." is skipped.
        /// </summary>
        internal void AddFolderToTreeView(SysFolder p_objFolder)
        {
            TreeNode[] TreeNodeCol = null;
            TreeNode objParentNode = null;
            TreeNode objFolderNode = null;
            TagProperies tagProp = null;
            TreeNode objFolderNodeSrch = null;
            try
            {
                if (null != p_objFolder)
                {
                    if (!string.IsNullOrEmpty(p_objFolder.Name) && p_objFolder.Name.Equals("."))
                        return;

                    //Adding the folder nodes in view
                    objFolderNode = new TreeNode(p_objFolder.Name);
                    objFolderNode.Name = p_objFolder.FolderID.FolderNodeNumber.ToString();
                    tagProp = new TagProperies();
                    tagProp.objTag = p_objFolder;
                    objFolderNode.Tag = tagProp;
                    objFolderNode.ImageKey = Common.IconKeys.FolderIcon;

                    // The clone goes to the Search tree because one TreeNode cannot belong to two
                    // trees.
                    objFolderNodeSrch = (TreeNode)objFolderNode.Clone();
                    // TreeNodeCol and objParentNode are scratch values shared by both calls; the
                    // second call overwrites what the first one stored.
                    AddNode(p_objFolder, ref TreeNodeCol, ref objParentNode, objFolderNode, ref m_objRootNodeExplorer, ref this.sysTreeViewExplore);
                    AddNode(p_objFolder, ref TreeNodeCol, ref objParentNode, objFolderNodeSrch, ref m_objRootNodeSearch, ref this.sysTreeViewSearch);


                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Builds the chain of nodes for a folder from its PathSequence, taking the last remaining
        /// entry as the outermost. Each step finds or creates a node, descends into it and removes
        /// the entry, so PathSequence is emptied. Example: entries (12, "Docs") then (5, "Root")
        /// put "Root" at the top and "Docs" beneath it.
        /// </summary>
        private void LoadPath(SysFolder currentSysFolder, SysTreeView currentTreeView)
        {
            TreeNodeCollection nodes = currentTreeView.Nodes;
            while (currentSysFolder.PathSequence.Count > 0)
            {
                Int64 folderNodeNumber = currentSysFolder.PathSequence.Keys.ElementAt(currentSysFolder.PathSequence.Count - 1);
                string folderName = currentSysFolder.PathSequence.Values.ElementAt(currentSysFolder.PathSequence.Count - 1);
                TreeNode currNode = GetNode(nodes, folderName, folderNodeNumber);
                // The last remaining entry is the folder itself, so a new node there gets the
                // folder's own FolderID. Earlier missing entries get a FolderID built from their
                // number and the folder's partition. Red colouring follows the folder being
                // loaded, so ancestors created here turn red too when it is deleted.
                if ((null == currNode) && (1 == currentSysFolder.PathSequence.Count))
                {
                    currNode = new TreeNode();
                    currNode.Text = folderName;
                    currNode.Tag = currentSysFolder.FolderID;
                    if (currentSysFolder.Deleted)
                    {
                        currNode.ForeColor = System.Drawing.Color.Red;
                    }
                    nodes.Add(currNode);
                }
                else if (null == currNode)
                {
                    currNode = new TreeNode();
                    currNode.Text = folderName;
                    FolderID currFolderID = new FolderID();
                    currFolderID.FolderNodeNumber = folderNodeNumber;
                    currFolderID.PartitionID = currentSysFolder.FolderID.PartitionID;
                    currNode.Tag = currFolderID;
                    if (currentSysFolder.Deleted)
                    {
                        currNode.ForeColor = System.Drawing.Color.Red;
                    }            
                    nodes.Add(currNode);
                    nodes = currNode.Nodes;
                }
                else
                {
                    nodes = currNode.Nodes;
                }
                currentSysFolder.PathSequence.Remove(folderNodeNumber);
            }
        }

        /// <summary>
        /// Matches node text case-insensitively and then requires a FolderID tag with the same
        /// FolderNodeNumber. Nodes with any other tag never match, and the method returns null when
        /// nothing matches.
        /// </summary>
        private TreeNode GetNode(TreeNodeCollection collection, string directoryName, Int64 folderNodeNumber)
        {
            TreeNode treeNode = null;
            foreach (TreeNode node in collection)
            {
                if (string.Compare(node.Text, directoryName, true) == 0)
                {
                    if ((null != node.Tag) && (node.Tag is FolderID))
                    {
                        if ((node.Tag as FolderID).FolderNodeNumber == folderNodeNumber)
                        {
                            treeNode = node;
                            break;
                        }
                    }
                }
            }
            return treeNode;
        }

        /// <summary>
        /// Attaches the off-screen roots to the trees, then in each tree expands the first node
        /// named "5" (or "0" when there is none) and the top node. Lookup failures are swallowed
        /// per tree, and the finally block always re-enables both trees, which the scan start had
        /// disabled.
        /// </summary>
        internal void UpdateTreeNodes()
        {
            TreeNode[] _root = null;

            try
            {
                this.sysTreeViewExplore.Nodes.Clear();
                this.sysTreeViewSearch.Nodes.Clear();
                this.sysTreeViewExplore.Nodes.Add(this.m_objRootNodeExplorer);
                this.sysTreeViewSearch.Nodes.Add(this.m_objRootNodeSearch);


                //Expand the partition node
                try
                {
                    // Find with searchAllChildren set matches node Names, which
                    // AddFolderToTreeView sets to folder numbers.
                    _root = this.sysTreeViewExplore.Nodes.Find("5", true);
                    if (_root.Length == 0)
                        _root = this.sysTreeViewExplore.Nodes.Find("0", true);
                    // When neither name is present, _root is empty, the indexer throws into the
                    // empty catch, and the tree stays collapsed.
                    _root[0].Expand();

                    this.sysTreeViewExplore.Nodes[0].Expand();

                }
                catch (Exception)
                {
                }

                _root = null;
                try
                {
                    _root = this.sysTreeViewSearch.Nodes.Find("5", true);
                    if (_root.Length == 0) _root = this.sysTreeViewSearch.Nodes.Find("0", true);
                    _root[0].Expand();
                    this.sysTreeViewSearch.Nodes[0].Expand();


                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                sysTreeViewSearch.Enabled = true;
                sysTreeViewExplore.Enabled = true;
                panel_Body.Focus();
            }
        }

        /// <summary>
        /// Places a prepared folder node under its parent in one tree. The folder's FolderPath
        /// loses its leading backslashes in place, so the change persists in the SysFolder. The
        /// parent is the first node anywhere under the root whose Name equals the ParentFolderID
        /// text; failing that, the root's first child; failing that, the root itself.
        /// </summary>
        private void AddNode(SysFolder p_objFolder, ref TreeNode[] p_objNodesCollection, ref TreeNode p_objParent, TreeNode p_objNodeToAdd, ref TreeNode p_objRoot, ref SysTreeView p_objTreeView)
        {
            try
            {
                string strRootNode = string.Empty;
                p_objFolder.FolderPath = p_objFolder.FolderPath.TrimStart('\\');
                if (p_objFolder.FolderPath.Contains("\\"))
                {
                    strRootNode = p_objFolder.FolderPath.Substring(0, p_objFolder.FolderPath.LastIndexOf('\\'));
                }
                else
                {
                    strRootNode = p_objFolder.FolderPath;
                }
                strRootNode = strRootNode.Remove(0, strRootNode.IndexOf('\\') + 1);
                if (strRootNode.Contains("\\"))
                {
                    strRootNode = strRootNode.Substring(0, strRootNode.IndexOf('\\'));
                }

                p_objNodesCollection = p_objRoot.Nodes.Find(p_objFolder.ParentFolderID.ToString(), true);
                if (null != p_objNodesCollection && 0 != p_objNodesCollection.Length)
                    p_objParent = p_objNodesCollection[0];
                else if (null != p_objRoot.Nodes && 0 < p_objRoot.Nodes.Count)
                    p_objParent = p_objRoot.Nodes[0];
                else if (null != p_objRoot.Nodes)
                    p_objParent = p_objRoot;


                // Folders listed by a cached scan get the shared bold font, and deleted folders
                // are drawn in red.
                if (m_lstToMakeFolderBold.Contains(p_objFolder.FolderID.FolderNodeNumber))
                {
                    p_objNodeToAdd.NodeFont = m_objBoldFolderFont;
                }
                if (p_objFolder.Deleted)
                {
                    p_objNodeToAdd.ForeColor = System.Drawing.Color.Red;
                }
                p_objParent.Nodes.Add(p_objNodeToAdd);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Starts a newly opened item. It builds a root node named and captioned with the path,
        /// tags it with the reader ID, clones it for Search, clears both trees and stores the two
        /// roots in fields. They stay off-screen until UpdateTreeNodes attaches them, and the
        /// Search control is created if it does not exist yet.
        /// </summary>
        internal void AddFileNodeToTreeView(String p_strPath, string p_strReaderID)
        {
            TreeNode objRootNode = new TreeNode(p_strPath);
            TagProperies tagProp = new TagProperies();
            TreeNode objFolderNodeSrch = null;
            try
            {
                

                objRootNode.Text = p_strPath;
                objRootNode.Name = p_strPath;
                objRootNode.ToolTipText = p_strPath;

                if (Common.AppSettings.IsViewerVHDX)
                {
                    objRootNode.Text = objRootNode.Name;
                }
                tagProp.objTag = p_strReaderID;
                objRootNode.Tag = tagProp;
                objRootNode.ImageKey = Common.IconKeys.FileNodeIcon;
                objFolderNodeSrch = (TreeNode)objRootNode.Clone();
                this.sysTreeViewExplore.Nodes.Clear();
                this.sysTreeViewSearch.Nodes.Clear();


                m_objRootNodeExplorer = objRootNode;
                m_objRootNodeSearch = objFolderNodeSrch;
                if (m_objSrchUsrCntrl == null)
                {
                    InitSearchControl();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Add partitions to the root Node
        /// </summary>
        /// <param name="p_objPartitions">Partition Array</param>
        internal void AddPartitionsToTreeView(FileSystemItems.PartitionInfo[] p_objPartitions)
        {
            // Shows the status labels, then appends the partitions under the last top-level node
            // of each tree.
            ShowTaskLabels();
            AddPartitions(p_objPartitions, ref this.sysTreeViewExplore);
            AddPartitions(p_objPartitions, ref this.sysTreeViewSearch);
        }

        internal void AddPartitionsToTreeView(FileSystemItems.PartitionInfo p_objPartitions)
        {
            AddPartitions(p_objPartitions, ref this.sysTreeViewExplore);
            AddPartitions(p_objPartitions, ref this.sysTreeViewSearch);
        }
        /// <summary>
        /// Single-partition variant. The node's Tag wraps only the PartitionID, whereas the array
        /// variant wraps the whole PartitionInfo.
        /// </summary>
        private void AddPartitions(FileSystemItems.PartitionInfo p_objPartition, ref SysTreeView p_objTreeView)
        {
            TreeNode objNode = null;
            TagProperies tagProp = null;
            try
            {
                TreeNode tn = p_objTreeView.Nodes[this.sysTreeViewExplore.Nodes.Count - 1];
                try
                {
                    objNode = new TreeNode(p_objPartition.PartitionLabel);
                    objNode.Name = p_objPartition.PartitionLabel;
                    tagProp = new TagProperies();
                    tagProp.objTag = p_objPartition.PartitionID;
                    objNode.Tag = tagProp;
                    objNode.ImageKey = Common.IconKeys.PartitionIcon;
                    tn.Nodes.Add(objNode);
                }
                catch (Exception ex)
                {
                    Common.LogFile.Error("Inner exception while adding partition..!!!");
                    LogError(ex);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Array variant. Each partition becomes a node named and captioned by its label under the
        /// last top-level node; a failure on one partition is logged and the rest are still added.
        /// </summary>
        private void AddPartitions(FileSystemItems.PartitionInfo[] p_objPartitions, ref SysTreeView p_objTreeView)
        {
            TreeNode tn = p_objTreeView.Nodes[this.sysTreeViewExplore.Nodes.Count - 1];
            TreeNode objNode = null;
            TagProperies tagProp = null;
            try
            {
                foreach (FileSystemItems.PartitionInfo objInfo in p_objPartitions)
                {
                    try
                    {
                        objNode = new TreeNode(objInfo.PartitionLabel);
                        objNode.Name = objInfo.PartitionLabel;
                        tagProp = new TagProperies();
                        tagProp.objTag = objInfo;
                        objNode.Tag = tagProp;
                        objNode.ImageKey = Common.IconKeys.PartitionIcon;
                        tn.Nodes.Add(objNode);
                    }
                    catch (Exception ex)
                    {
                        Common.LogFile.Error("Inner exception while adding partition..!!!");
                        LogError(ex);
                    }

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Returns true when either list is non-null and non-empty, for the Explore and Search
        /// panels alike; any other selected panel gives false.
        /// </summary>
        private bool ItemsSelected(System.Collections.ArrayList p_arrSelFileIds, System.Collections.ArrayList p_arrSelFolderIds)
        {
            bool blItemsSelected = false;
            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        if ((null != p_arrSelFileIds && p_arrSelFileIds.Count > 0) ||
                            (null != p_arrSelFolderIds && p_arrSelFolderIds.Count > 0))
                        {
                            blItemsSelected = true;
                        }
                        break;

                    case "exNavigationPanelSearch":
                        if ((null != p_arrSelFileIds && p_arrSelFileIds.Count > 0) ||
                            (null != p_arrSelFolderIds && p_arrSelFolderIds.Count > 0))
                        {
                            blItemsSelected = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return blItemsSelected;
        }

        /// <summary>
        /// Applies the same rule to the KeyValuePair lists used by the Save path.
        /// </summary>
        private bool ItemsSelected(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<FileID, string>> p_listSelFileIds, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<FolderID, string>> p_listSelFolderIds)
        {
            bool blItemsSelected = false;
            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        if ((null != p_listSelFileIds && p_listSelFileIds.Count > 0) ||
                            (null != p_listSelFolderIds && p_listSelFolderIds.Count > 0))
                        {
                            blItemsSelected = true;
                        }
                        break;

                    case "exNavigationPanelSearch":
                        if ((null != p_listSelFileIds && p_listSelFileIds.Count > 0) ||
                            (null != p_listSelFolderIds && p_listSelFolderIds.Count > 0))
                        {
                            blItemsSelected = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return blItemsSelected;
        }

        /// <summary>
        /// This method will update a label in the progress form about the current file being exported
        /// </summary>
        /// <param name="p_objFile"> File System Item</param>
        /// <param name="p_strDestPath"> Destination path</param>
        internal void UpdateFileInfo(SysFile p_objFile, string p_strDestPath)
        {
            try
            {
                // When called from a worker thread, the method re-enters itself on the progress
                // form's thread through Invoke and returns. Failures, such as the form already
                // being closed, are swallowed.
                if (m_objExportProgress.InvokeRequired)
                {
                    m_objExportProgress.Invoke(new UpdateExpPrg(UpdateFileInfo),
                                       new object[] { p_objFile, p_strDestPath });

                    return;
                }
                m_objExportProgress.FileNameVal = p_objFile.Name;
                m_objExportProgress.DestPathVal = p_strDestPath;
            }
            catch { }
        }

        /// <summary>
        /// This method will update a label in the progress form about the percent exported
        /// </summary>
        /// <param name="p_intPercent"> Percent </param>
        internal void UpdatePercent(Int32 p_intPercent)
        {
            try
            {
                // Shows the percentage as text, so 42 becomes "42%". Thread handling matches
                // UpdateFileInfo.
                if (m_objExportProgress.InvokeRequired)
                {
                    m_objExportProgress.Invoke(new UpdateExpPer(UpdatePercent),
                                               p_intPercent);

                    return;
                }
                m_objExportProgress.ProgressVal = p_intPercent.ToString() + "%";
            }
            catch { }
        }

        /// <summary>
        /// Save handler. In order, it refuses while an export is still running, refuses in demo
        /// mode, collects the selection, asks for a destination and probes write access. It then
        /// starts the export worker and blocks on the modal progress form until the worker ends.
        /// </summary>
        private void toolStripBtn_Extract_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objExportWorker != null)
                {
                    if (m_objExportWorker.IsBusy)
                    {
                        SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Wait for previous operation to cancel", Choice.OK, IconType.WARNING);
                        return;
                    }
                }

                List<System.Collections.Generic.KeyValuePair<FileID, string>> listSelectedIDsandPath;
                List<System.Collections.Generic.KeyValuePair<FolderID, string>> listSelectedFolderIDandPath;
                string strDestPath = string.Empty;
                m_StopClick = false;
                if (Common.IsDemoVersion)
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, objFSUICompPresenter.GetResourceName("FILESYSTEMUICOMPONENT_PURCHASE_PRO_VERSION"), Common.MessageBoxLinkText, Classes.Settings.GetSettingValue("BuyWebsite"), Choice.OK, IconType.WARNING);
                    return;
                }

                // When the selected tree node is checked, file IDs are not collected and only
                // folder IDs are. In the Search panel both lists come back null, so the
                // select-folders alert appears.
                GetSelectedItems(out listSelectedIDsandPath, out listSelectedFolderIDandPath);
                if (!ItemsSelected(listSelectedIDsandPath, listSelectedFolderIDandPath))
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, Common.Message.FILESYSTEMUICOMPONENT_EXPORT_SELECT_FOLDRS, Choice.OK, IconType.WARNING);
                    return;
                }
                FolderBrowserDialog objFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
                objFolderDialog.Description = objFSUICompPresenter.GetResourceName("SELECT_FOLDER_DESC");
                objFolderDialog.RootFolder = System.Environment.SpecialFolder.Desktop;
                objFolderDialog.ShowNewFolderButton = true;
                DialogResult result = objFolderDialog.ShowDialog();
                if (DialogResult.Cancel != result)
                {
                    strDestPath = objFolderDialog.SelectedPath;
                    try
                    {
                        // Write access is probed by creating and deleting Sys01.tmp in the chosen
                        // folder. Only access-denied failures stop the export; other errors are
                        // logged and the export goes ahead.
                        using (System.IO.File.Create(strDestPath + "\\" + "Sys01.tmp"))
                        {

                        }
                        System.IO.File.Delete(strDestPath + "\\" + "Sys01.tmp");
                    }
                    catch (Exception ex)
                    {
                        if (ex is UnauthorizedAccessException)
                        {
                            SysUtil.ShowAlert(Common.AppSettings.Product, "Permission Denied. Please ensure that you have access permissions to the destination path.");
                            return;
                        }
                        Common.LogFile.Error(ex);
                    }
                    Common.ExportParams objExpParams = new Common.ExportParams();
                    objExpParams.strDestPath = strDestPath;
                    objExpParams.listFileIdsAndPath = listSelectedIDsandPath;
                    objExpParams.listFolderIdsAndPath = listSelectedFolderIDandPath;
                    // The worker and its handlers are created once; later exports reuse them.
                    if (null == m_objExportWorker)
                    {
                        m_objExportWorker = new BackgroundWorker();
                        m_objExportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(m_objExportWorker_DoWork);
                        m_objExportWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(m_objExportWorker_ProgressChanged);
                        m_objExportWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(m_objExportWorker_RunWorkerCompleted);
                        m_objExportWorker.WorkerSupportsCancellation = true;
                    }

                    m_objExportProgress = new ExportProgressView();
                    m_objExportProgress.eExportStopBtnClicked += new ExportProgressView.ExportStopBtnClicked(m_objExportProgress_eExportStopBtnClicked);
                    m_objExportProgress.DestPathVal = strDestPath;
                    // The worker starts only when it is idle and has no pending cancel. ShowDialog
                    // then blocks until the completion handler closes the form.
                    if (!m_objExportWorker.IsBusy && !m_objExportWorker.CancellationPending)
                    {
                        m_objExportWorker.RunWorkerAsync(objExpParams);

                        m_objExportProgress.ShowDialog();

                    }

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Stop button of the progress form, also called by the low-space prompt. It marks the stop
        /// so that the completion handler skips its messages, cancels the worker if it is running,
        /// disables Save until completion, and tells the presenter to stop extracting.
        /// </summary>
        public void m_objExportProgress_eExportStopBtnClicked()
        {
            m_StopClick = true;
            if (m_objExportWorker.IsBusy)
            {
                toolStripBtn_Extract.Enabled = false;
                m_objExportWorker.CancelAsync();
            }

            objFSUICompPresenter.StopExtract();
           
        }
        /// <summary>
        /// Runs on the UI thread when the export worker ends. Save is re-enabled unless the Search
        /// panel is active. For an export that was not stopped, it closes the progress form and
        /// shows the completion alert; OK opens the destination and then the failed-items CSV if it
        /// exists. m_StopClick is reset in every case.
        /// </summary>
        private void m_objExportWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            DialogResult userResult = DialogResult.No; 
            if (!this.exNavigationBar.SelectedPanel.Name.Equals("exNavigationPanelSearch"))
            {
                this.toolStripBtn_Extract.Enabled = true;
            }
            if (!m_StopClick)
            {
                try
                {

                    m_objExportProgress.Enabled = false;
                    m_objExportProgress.Close();
                    m_objExportProgress.Dispose();

                    if (!this.exNavigationBar.SelectedPanel.Name.Equals("exNavigationPanelSearch"))
                    {
                        this.toolStripBtn_Extract.Enabled = true;
                    }

                    if (!m_StopClick)
                    {
                        userResult = SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, Common.Message.FILESYSTEMUICOMPONENT_EXPORT_COMPLETE, Choice.OK, IconType.WARNING);
                    }
                    if (userResult == DialogResult.OK)
                    {
                        // UseShellExecute with the "open" verb hands the folder path to its
                        // default shell handler.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                        {
                            FileName = this.m_ObjStrDestPath,
                            UseShellExecute = true,
                            Verb = "open"
                        });
                    }
                 
                    // The report path is relative to the base directory, for example <app
                    // dir>\Reports\2048_Scan Report_FailedItems.csv.
                    String fileName = System.AppDomain.CurrentDomain.BaseDirectory + this.m_strExportReportPath;
                    if (System.IO.File.Exists(fileName))
                    {
                        if (DialogResult.OK == userResult)
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                            {
                                FileName = fileName,
                                UseShellExecute = true,
                                Verb = "open"
                            });
                    }

                }
                catch (Exception ex)
                {
                    Common.LogFile.Error(ex.StackTrace);
                    Common.LogFile.Error(ex.Message);
                }
            }
            m_StopClick = false;
        }

        private void m_objExportWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// Runs on the export worker thread. The CancellationPending check skips the work if a stop
        /// arrived before the worker started. The presenter's stop flag is cleared and the
        /// destination remembered for the completion handler before extraction runs with the same
        /// DoWorkEventArgs.
        /// </summary>
        private void m_objExportWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!m_objExportWorker.CancellationPending)
            {
                Common.ExportParams objExpParams = (Common.ExportParams)e.Argument;
                objFSUICompPresenter.m_StopExtract = false;
                m_ObjStrDestPath = objExpParams.strDestPath;
                objFSUICompPresenter.Extract(e);                   
            }
        }

        
        /// <summary>
        /// Loops until the destination drive has room for the file plus a 31457280-byte (30 MiB)
        /// margin, or the user gives up. Example: with 100 MiB free, an 80 MiB file needs 110 MiB,
        /// so the user is prompted; Yes measures again and keeps asking while space is short; No
        /// stops the export and closes the progress form. Any exception ends the check silently.
        /// </summary>
        internal void checkForFreeSpaceOnDrive(String p_strPath, Int64 p_FileSizeOnDisk)
        {
            bool blLowOnSpace = false;
            try
            {
                do
                {

                    System.IO.DriveInfo chkSpaceOfDrive = new System.IO.DriveInfo(p_strPath);
                    if (chkSpaceOfDrive.TotalFreeSpace < p_FileSizeOnDisk + 31457280)
                    {
                        blLowOnSpace = true;
                        if (DialogResult.No == SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Please free up drive space and click YES to continue or NO to cancel export process.", Choice.YESNO, IconType.WARNING))
                        {
                            m_objExportProgress_eExportStopBtnClicked();
                            m_objExportProgress.Enabled = false;
                            m_objExportProgress.Close();
                            m_objExportProgress.Dispose();
                            this.toolStripBtn_Extract.Enabled = true;
                            p_strPath = "";
                            blLowOnSpace = false;
                            return;
                        }
                        System.IO.DriveInfo chkSpaceOfDrive2 = new System.IO.DriveInfo(p_strPath);
                        // The re-check uses a strict greater-than, so free space equal to the size
                        // plus the margin still counts as short and prompts again.
                        if (chkSpaceOfDrive2.TotalFreeSpace > p_FileSizeOnDisk + 31457280)
                        {
                            blLowOnSpace = false;
                        }
                    }
                }
                while (blLowOnSpace);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ArrayList overload. It makes the same busy, demo and write-access checks as Save but has
        /// no selection step: the given file IDs go into arrListFileIds, and the progress form is
        /// shown modally with this form as owner.
        /// </summary>
        internal void ExtractFiles(System.Collections.ArrayList p_objFileIdLst)
        {
            try
            {
                if (m_objExportWorker != null)
                {
                    if (m_objExportWorker.IsBusy)
                    {
                        SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Wait for previous operation to cancel", Choice.OK, IconType.WARNING);
                        return;
                    }
                }

                string strDestPath = string.Empty;
                m_StopClick = false;
                if (Common.IsDemoVersion)
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, objFSUICompPresenter.GetResourceName("FILESYSTEMUICOMPONENT_PURCHASE_PRO_VERSION"), Common.MessageBoxLinkText, Classes.Settings.GetSettingValue("BuyWebsite"), Choice.OK, IconType.WARNING);
                    return;
                }
                FolderBrowserDialog objFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
                objFolderDialog.Description = objFSUICompPresenter.GetResourceName("SELECT_FOLDER_DESC");
                objFolderDialog.RootFolder = System.Environment.SpecialFolder.Desktop;
                DialogResult result = objFolderDialog.ShowDialog();
                if (DialogResult.Cancel != result)
                {
                    strDestPath = objFolderDialog.SelectedPath;
                    try
                    {
                        using (System.IO.File.Create(strDestPath + "\\" + "Sys01.tmp"))
                        {

                        }
                        System.IO.File.Delete(strDestPath + "\\" + "Sys01.tmp");
                    }
                    catch (Exception ex)
                    {
                        if (ex is UnauthorizedAccessException)
                        {
                            SysUtil.ShowAlert(Common.AppSettings.Product, "Permission Denied. Please ensure that you have access permissions to the destination path.");
                            return;
                        }
                        Common.LogFile.Error(ex);
                    }
                    Common.ExportParams objExpParams = new Common.ExportParams();
                    objExpParams.strDestPath = strDestPath;
                    objExpParams.arrListFileIds = p_objFileIdLst;
                    objExpParams.arrListFoldrIds = null;
                    if (null == m_objExportWorker)
                    {
                        m_objExportWorker = new BackgroundWorker();
                        m_objExportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(m_objExportWorker_DoWork);
                        m_objExportWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(m_objExportWorker_ProgressChanged);
                        m_objExportWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(m_objExportWorker_RunWorkerCompleted);
                        m_objExportWorker.WorkerSupportsCancellation = true;
                    }

                    m_objExportProgress = new ExportProgressView();
                    m_objExportProgress.eExportStopBtnClicked += new ExportProgressView.ExportStopBtnClicked(m_objExportProgress_eExportStopBtnClicked);
                    m_objExportProgress.DestPathVal = strDestPath;
                    m_objExportWorker.RunWorkerAsync(objExpParams);
                    m_objExportProgress.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// List overload. It works like the ArrayList one but fills listFileIdsAndPath with the
        /// given file IDs and paths.
        /// </summary>
        internal void ExtractFiles(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<FileID, string>> p_objFileIdLst)
        {
            try
            {
                if (m_objExportWorker != null)
                {
                    if (m_objExportWorker.IsBusy)
                    {
                        SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Wait for previous operation to cancel", Choice.OK, IconType.WARNING);
                        return;
                    }
                }

                string strDestPath = string.Empty;
                m_StopClick = false;
                if (Common.IsDemoVersion)
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, objFSUICompPresenter.GetResourceName("FILESYSTEMUICOMPONENT_PURCHASE_PRO_VERSION"), Common.MessageBoxLinkText, Classes.Settings.GetSettingValue("BuyWebsite"), Choice.OK, IconType.WARNING);
                    return;
                }
                FolderBrowserDialog objFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
                objFolderDialog.Description = objFSUICompPresenter.GetResourceName("SELECT_FOLDER_DESC");
                objFolderDialog.RootFolder = System.Environment.SpecialFolder.Desktop;
                DialogResult result = objFolderDialog.ShowDialog();
                if (DialogResult.Cancel != result)
                {
                    strDestPath = objFolderDialog.SelectedPath;
                    try
                    {
                        using (System.IO.File.Create(strDestPath + "\\" + "Sys01.tmp"))
                        {

                        }
                        System.IO.File.Delete(strDestPath + "\\" + "Sys01.tmp");
                    }
                    catch (Exception ex)
                    {
                        if (ex is UnauthorizedAccessException)
                        {
                            SysUtil.ShowAlert(Common.AppSettings.Product, "Permission Denied. Please ensure that you have access permissions to the destination path.");
                            return;
                        }
                        Common.LogFile.Error(ex);
                    }
                    Common.ExportParams objExpParams = new Common.ExportParams();
                    objExpParams.strDestPath = strDestPath;
                    objExpParams.listFileIdsAndPath = p_objFileIdLst;
                    objExpParams.arrListFoldrIds = null;
                    if (null == m_objExportWorker)
                    {
                        m_objExportWorker = new BackgroundWorker();
                        m_objExportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(m_objExportWorker_DoWork);
                        m_objExportWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(m_objExportWorker_ProgressChanged);
                        m_objExportWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(m_objExportWorker_RunWorkerCompleted);
                        m_objExportWorker.WorkerSupportsCancellation = true;
                    }

                    m_objExportProgress = new ExportProgressView();
                    m_objExportProgress.eExportStopBtnClicked += new ExportProgressView.ExportStopBtnClicked(m_objExportProgress_eExportStopBtnClicked);
                    m_objExportProgress.DestPathVal = strDestPath;
                    m_objExportWorker.RunWorkerAsync(objExpParams);
                    m_objExportProgress.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// In the Search panel, the folder list is emptied, the caller's reference is set to null,
        /// and true is returned. In other panels the list is untouched and false is returned.
        /// </summary>
        private bool ChkNavPanelBeforeExtract(ref System.Collections.ArrayList p_arrSelFolderIDs)
        {
            bool blSelAll = false;

            if (this.exNavigationBar.SelectedPanel.Name == "exNavigationPanelSearch")
            {
                if (p_arrSelFolderIDs != null)
                {
                    p_arrSelFolderIDs.Clear();
                    p_arrSelFolderIDs = null;
                    blSelAll = true;
                }
            }
            return blSelAll;
        }
        /// <summary>
        /// File IDs come from the active grid only when the selected tree node is unchecked. Folder
        /// IDs always come from the active tree through m_objHelper.
        /// </summary>
        private void GetSelectedItems(out System.Collections.ArrayList arrSelIds, out System.Collections.ArrayList arrSelFolderIDs)
        {
            arrSelIds = null;
            arrSelFolderIDs = null;

            try
            {
                arrSelIds = null;
                if (!isSelectedFolderChecked())
                {
                    arrSelIds = GetSelectedFileIds();
                }

                arrSelFolderIDs = GetSelectedFolderIds();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Save-path version of the same rule. Both getters it calls return null for the Search
        /// panel, so Save finds nothing selected there.
        /// </summary>
        private void GetSelectedItems(out List<System.Collections.Generic.KeyValuePair<FileID, string>> listSelectedIDsandPath, out List<System.Collections.Generic.KeyValuePair<FolderID, string>> listSelectedFolderIDandPath)
        {
            listSelectedIDsandPath = null;
            listSelectedFolderIDandPath = null;

            try
            {
                listSelectedIDsandPath = null;
                if (!isSelectedFolderChecked())
                {
                    listSelectedIDsandPath = GetSelectedFileIdsAndPath();
                }

                listSelectedFolderIDandPath = GetSelectedFolderIdsAndPath();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Returns the Checked state of the selected node in the active panel's tree, or false when
        /// no node is selected.
        /// </summary>
        private bool isSelectedFolderChecked()
        {

            bool blChecked = false;
            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        if (null != sysTreeViewExplore.SelectedNode)
                        {
                            blChecked = sysTreeViewExplore.SelectedNode.Checked;
                        }

                        break;

                    case "exNavigationPanelSearch":

                        if (null != sysTreeViewSearch.SelectedNode)
                        {
                            blChecked = sysTreeViewSearch.SelectedNode.Checked;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return blChecked;
        }

        /// <summary>
        /// Folder IDs come from m_objHelper reading the active panel's tree; any other panel gives
        /// null.
        /// </summary>
        private System.Collections.ArrayList GetSelectedFolderIds()
        {
            System.Collections.ArrayList arrSelFldrIDs = null;

            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        {
                            arrSelFldrIDs = this.m_objHelper.GetSelectedFolderIds(ref this.sysTreeViewExplore);
                        }
                        break;

                    case "exNavigationPanelSearch":
                        {
                            arrSelFldrIDs = this.m_objHelper.GetSelectedFolderIds(ref this.sysTreeViewSearch);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return arrSelFldrIDs;
        }


        /// <summary>
        /// Only the Explore panel is handled; every other panel gives null.
        /// </summary>
        private List<System.Collections.Generic.KeyValuePair<FolderID, string>> GetSelectedFolderIdsAndPath()
        {
            List<System.Collections.Generic.KeyValuePair<FolderID, string>> lstSelFldrIDs = null;

            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        {
                            lstSelFldrIDs = this.m_objHelper.GetSelectedFolderIdsAndPath(ref this.sysTreeViewExplore);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return lstSelFldrIDs;
        }
        /// <summary>
        /// File IDs come from the grid control of the active panel.
        /// </summary>
        private System.Collections.ArrayList GetSelectedFileIds()
        {
            System.Collections.ArrayList arrSelIds = null;

            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        arrSelIds = this.m_objExploreUsrCntrl.getSelectedIds();
                        break;

                    case "exNavigationPanelSearch":
                        arrSelIds = this.m_objSrchUsrCntrl.getSelectedIds();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return arrSelIds;
        }

        /// <summary>
        /// Only Explore supplies file IDs together with their paths.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<FileID, string>> GetSelectedFileIdsAndPath()
        {
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<FileID, string>> lstSelIds = null;

            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        lstSelIds = this.m_objExploreUsrCntrl.getSelectedIdsAndPath();
                        break;

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return lstSelIds;
        }

        /// <summary>
        /// Method to fetch the icon for a given file or folder
        /// </summary>
        /// <param name="name">Icon file extension</param>
        /// <param name="isFolder">Flag to indicate folder</param>
        /// <returns></returns>
        public Icon GetFileIcon(string name, bool isFolder)
        {
            Icon ReturnIcon = null;
            try
            {
                IconHelper.Shell32.SHFILEINFO objShFileInfo = new IconHelper.Shell32.SHFILEINFO();

                // SHGFI_USEFILEATTRIBUTES makes the shell use the attribute passed below instead
                // of reading the disk, so a made-up name such as the constructor's still returns
                // an icon.
                uint flags = SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES;

                ////	use the folder icon
                if (isFolder)
                {
                    flags = flags + SHGFI_OPENICON;

                    SHGetFileInfo(name, FILE_ATTRIBUTE_DIRECTORY, ref objShFileInfo, (uint)Marshal.SizeOf(objShFileInfo), flags);
                }
                else
                {
                    SHGetFileInfo(name, FILE_ATTRIBUTE_NORMAL, ref objShFileInfo, (uint)Marshal.SizeOf(objShFileInfo), flags);
                }

                //	get the _ICON
                ReturnIcon = (Icon)System.Drawing.Icon.FromHandle(objShFileInfo.hIcon).Clone();

                //	delete HICON to avoid memory leak
                DestroyIcon(objShFileInfo.hIcon);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return ReturnIcon;
        }

        #region Native Functions

        /// <summary>
        /// Fills SHFILEINFO for a path; with SHGFI_ICON set, the returned hIcon belongs to the
        /// caller and must be released with DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref IconHelper.Shell32.SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        #endregion

        /// <summary>
        /// Marks the folder load as finished and, when at least one item was counted, asks the
        /// active panel's grid to refresh.
        /// </summary>
        internal void GetFolderItemsCompleted(uint p_uiCnt)
        {
            string iconpath = string.Empty;
            try
            {

                m_bIsGetFldItemsInProgress = false;
                if (p_uiCnt > 0)
                {
                    string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                    switch (strPanelName)
                    {

                        case "exNavigationPanelExplore":
                            this.m_objExploreUsrCntrl.UpdateDataGrid();

                            break;

                        case "exNavigationPanelSearch":
                            this.m_objSrchUsrCntrl.UpdateDataGrid();
                            break;

                    }

                }
                else
                {
                    iconpath = Assembly.GetExecutingAssembly().Location;
                    iconpath = iconpath.Substring(0, iconpath.LastIndexOf(Path.DirectorySeparatorChar));
                    iconpath = iconpath + Path.DirectorySeparatorChar + "Images" +
                                       Path.DirectorySeparatorChar + Common.NoPrevAvailImageName;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void sysTreeViewSearch_AfterSelect(object sender, TreeViewEventArgs e)
        {

        }


        #region New Methods
        /// <summary>
        /// Method to update the File Info in the TreeView and Grid View
        /// </summary>
        /// <param name="p_objFile">SysFile object</param>
        internal void AddFileInfo(SysFile p_objFile, string p_strReaderID)
        {
            // After Back sets m_blStopCurrentProcess, files still reported for the stopped scan
            // are ignored here.
            if (this.m_blStopCurrentProcess)
            {
                return;
            }

            try
            {
                // The first file seen in a folder bolds that folder in both trees and records its
                // number in m_lstOfFolders; later files in the same folder skip this block. If the
                // folder node is not found, arrFolderNodes[0] throws, the catch logs it, and
                // neither the folder nor the file is counted.
                if (!m_lstOfFolders.Contains(p_objFile.FileID.ParentFolderID.FolderNodeNumber))
                {
                    TreeNode[] arrFolderNodes = this.m_objRootNodeExplorer.Nodes.Find(p_objFile.FileID.ParentFolderID.FolderNodeNumber.ToString(), true);

                    arrFolderNodes[0].NodeFont = m_objBoldFolderFont;

                    TreeNode[] arrSearchFolderNodes = this.m_objRootNodeSearch.Nodes.Find(p_objFile.FileID.ParentFolderID.FolderNodeNumber.ToString(), true);
                    arrSearchFolderNodes[0].NodeFont = m_objBoldFolderFont;
                    m_lstOfFolders.Add(p_objFile.FileID.ParentFolderID.FolderNodeNumber);

                }
                // Counts files since the last folder click. sysTreeViewExplore_MouseClick resets
                // the count and passes it to GetFolderItemsCompleted.
                m_uiFileCount++;

               
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Method to hide the tasklabels
        /// </summary>
        internal void HideTaskLabels()
        {
            this.sysLabelCurrentFolder.Text = string.Empty;
            sysLabelCurrentFolder.Visible = false;
            sysLabelScanning.Visible = false;
        }

        /// <summary>
        /// Method to unhide the tasklabels
        /// </summary>
        internal void ShowTaskLabels()
        {
            this.sysLabelCurrentFolder.Text = string.Empty;
            sysLabelCurrentFolder.Visible = true;
            sysLabelScanning.Visible = true;
        }

        /// <summary>
        /// Swaps the right-hand pane between the Explore and Search controls to match the selected
        /// panel, creating each control on first use. Explore re-enables Save and, when no scan
        /// runs, shows the stored folder item count. Search disables Save, resets the search and
        /// shows the search item count.
        /// </summary>
        private void exNavigationBar_Click(object sender, EventArgs e)
        {
            try
            {
                string strPaneName = exNavigationBar.SelectedPanel.Name;
                switch (strPaneName)
                {
                    case "exNavigationPanelExplore":
                        if (!toolStripBtn_Extract.Enabled)
                        {
                            toolStripBtn_Extract.Enabled = true;
                        }
                        if (null != this.m_objSrchUsrCntrl)
                        {
                            this.nonFlickerSplitContainer_Navigate.Panel2.Controls.Remove(this.m_objSrchUsrCntrl);
                        }
                        if (null == m_objExploreUsrCntrl)
                        {
                            m_objExploreUsrCntrl = new ExploreUsrCntrl();
                            m_objExploreUsrCntrl.eSetNodeState += new ExploreUsrCntrl.SetTreeNodeState(m_objExploreUsrCntrl_eSetNodeState);
                            m_objExploreUsrCntrl.eExtractFile += new ExploreUsrCntrl.extractFileHandler(m_objExploreUsrCntrl_eExtractFile);
                            m_objExploreUsrCntrl.eExtractPartialFile += new ExploreUsrCntrl.extractPartFileHandler(m_objExploreUsrCntrl_eExtractPartialFile);
                        }
                        this.nonFlickerSplitContainer_Navigate.Panel2.Controls.Add(m_objExploreUsrCntrl);
                        m_objExploreUsrCntrl.Dock = DockStyle.Fill;
                        sysTreeViewExplore.Visible = true;
                        sysTreeViewSearch.Visible = false;
                        // During a scan the status label keeps its progress text.
                        if (!m_blIsScanning)
                        {
                            LabelScanning = "Item Count: " + Common._folderItemCount;
                            sysLabelScanning.Visible = true;
                        }
                        break;

                    case "exNavigationPanelSearch":

                        toolStripBtn_Extract.Enabled = false;
                        if (null != this.m_objExploreUsrCntrl)
                        {
                            this.nonFlickerSplitContainer_Navigate.Panel2.Controls.Remove(this.m_objExploreUsrCntrl);
                        }
                        // Every switch to Search resets the search control's state.
                        InitSearchControl();
                        if (!m_blIsScanning)
                        {
                            LabelScanning = "Item Count: " + Common._SearchItemCount;
                        }
                        nonFlickerSplitContainer_Navigate.Panel2.Controls.Add(m_objSrchUsrCntrl);
                        m_objSrchUsrCntrl.Dock = DockStyle.Fill;
                        sysTreeViewExplore.Visible = false;
                        sysTreeViewSearch.Visible = true;

                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Explore grid request for a partial or full preview. It forwards to the four-argument
        /// SaveFileForPreview and returns the extracted path, or an empty string on failure.
        /// </summary>
        private void m_objExploreUsrCntrl_eExtractPartialFile(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath, bool p_blIsPartial)
        {
            p_ExtractedFilePath = string.Empty;    
            try
            {
                p_ExtractedFilePath = this.SaveFileForPreview(p_objSysFileID, p_FileName, p_ExtractedFilePath, p_blIsPartial);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        /// <summary>
        /// Creates the Search control once, wiring its events and binding it to the Search tree.
        /// Later calls only reset it.
        /// </summary>
        private void InitSearchControl()
        {
            if (m_objSrchUsrCntrl == null)
            {
                m_objSrchUsrCntrl = new SearchUsrCntrl();
                m_objSrchUsrCntrl.eSetNodeState += new SearchUsrCntrl.SetTreeNodeState(m_objSrchUsrCntrl_eSetNodeState);
                m_objSrchUsrCntrl.eExtractFile += new SearchUsrCntrl.extractFileHandler(m_objSrchUsrCntrl_eExtractFile);
                m_objSrchUsrCntrl.eExtractPartialFile += new SearchUsrCntrl.extractPartFileHandler(m_objSrchUsrCntrl_eExtractPartialFile);
                m_objSrchUsrCntrl.BindSearchTreeView(this.sysTreeViewSearch);
            }
            else
            {
                m_objSrchUsrCntrl.ResetSearch();
            }
        }

        private void m_objSrchUsrCntrl_eExtractPartialFile(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath, bool p_blIsPartial)
        {
            p_ExtractedFilePath = string.Empty;
            try
            {
                p_ExtractedFilePath = this.SaveFileForPreview(p_objSysFileID, p_FileName, p_ExtractedFilePath, p_blIsPartial);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        /// <summary>
        /// Search grid preview request. A non-empty reader ID in the request replaces the form's
        /// ReaderID before extraction, so a search hit is read from the reader it names.
        /// </summary>
        private void m_objSrchUsrCntrl_eExtractFile(Common.ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath)
        {
            p_ExtractedFilePath = string.Empty;
            try
            {
                if(!string.IsNullOrEmpty(p_objExtractParams.strReaderID))
                    this.ReaderID = p_objExtractParams.strReaderID;
                p_ExtractedFilePath = this.SaveFileForPreview(p_objExtractParams.objFileID, p_objExtractParams.strFileName, p_ExtractedFilePath);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        private void m_objExploreUsrCntrl_eExtractFile(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath)
        {
            p_ExtractedFilePath = string.Empty;
            try
            {
                p_ExtractedFilePath = this.SaveFileForPreview(p_objSysFileID, p_FileName, p_ExtractedFilePath);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        /// <summary>
        /// Replaces every character that is invalid in file names with '_' and cuts the result to
        /// 100 characters. Example: "a:b?.txt" becomes "a_b_.txt".
        /// </summary>
        internal static String RemoveInvalidCharsFromFileName(String filename)
        {
            String strNewFileName = filename;            
            foreach (Char c in System.IO.Path.GetInvalidFileNameChars())
            {
                strNewFileName = strNewFileName.Replace(c, '_');
            }
            if (strNewFileName.Length > 100)
                strNewFileName = strNewFileName.Substring(0, 100);
            return strNewFileName;
        }

        /// <summary>
        /// Extracts a preview into TempFolder beside the executing assembly, creating the folder if
        /// needed and sanitizing the name first. It returns the presenter's path, or the incoming
        /// empty value if anything throws.
        /// </summary>
        private string SaveFileForPreview(FileID p_objSysFileID, string p_FileName, string p_ExtractedFilePath)
        {
            try
            {
                string strTempPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "TempFolder");
                // Passing the path through Uri and taking LocalPath yields it in local-path form.
                Uri _Uri = new Uri(strTempPath);
                strTempPath = _Uri.LocalPath;
                if (!Directory.Exists(strTempPath))
                {
                    Directory.CreateDirectory(strTempPath);
                }
                p_FileName = RemoveInvalidCharsFromFileName(p_FileName);
                p_ExtractedFilePath = objFSUICompPresenter.ExtractFileForPreview(strTempPath, p_FileName, p_objSysFileID, this.ReaderID);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }

            return p_ExtractedFilePath;
        }

        /// <summary>
        /// Partial-capable variant. It uses the Previews folder beside the assembly's CodeBase, a
        /// file: URI that Uri.LocalPath turns into a local path, and passes the file name on
        /// unsanitized.
        /// </summary>
        private string SaveFileForPreview(FileID p_objSysFileID, string p_FileName, string p_ExtractedFilePath, bool p_blIsPartial)
        {
            try
            {
                string strTempPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase), "Previews");
                Uri _Uri = new Uri(strTempPath);
                strTempPath = _Uri.LocalPath;
                if (!Directory.Exists(strTempPath))
                {
                    Directory.CreateDirectory(strTempPath);
                }
                p_ExtractedFilePath = objFSUICompPresenter.ExtractFileForPreview(strTempPath,
                                                                                     p_FileName,
                                                                                     p_objSysFileID,
                                                                                     this.ReaderID,
                                                                                     p_blIsPartial);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }

            return p_ExtractedFilePath;
        }

        /// <summary>
        /// The Search grid asks the tree to mirror a check-box change on its selected node. The
        /// AfterCheck handler is detached around the assignment, and a missing selected node throws
        /// into the log.
        /// </summary>
        private void m_objSrchUsrCntrl_eSetNodeState(bool p_bChecked)
        {
            try
            {
                UnregisterAfterCheck(sysTreeViewSearch);
                sysTreeViewSearch.SelectedNode.Checked = p_bChecked;
                registerAfterCheck(sysTreeViewSearch);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Explore counterpart: sets the selected Explore node's Checked with the AfterCheck
        /// handler detached around the assignment.
        /// </summary>
        private void m_objExploreUsrCntrl_eSetNodeState(bool p_bChecked)
        {
            try
            {
                UnregisterAfterCheck(sysTreeViewExplore);
                sysTreeViewExplore.SelectedNode.Checked = p_bChecked;
                registerAfterCheck(sysTreeViewExplore);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void UnregisterAfterCheck(SysTreeView p_objTreeView)
        {
            p_objTreeView.AfterCheck -= new TreeViewEventHandler(sysTreeViewExplore_AfterCheck);
        }

        private void registerAfterCheck(SysTreeView p_objTreeView)
        {
            p_objTreeView.AfterCheck += new TreeViewEventHandler(sysTreeViewExplore_AfterCheck);
        }

        private void toolStripBtn_ExtractAsOrig_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects the selected files and folders, applies the Search-panel rule of
                // ChkNavPanelBeforeExtract, then checks the result with ItemsSelected.
                System.Collections.ArrayList arrSelFileIds = GetSelectedFileIds();
                System.Collections.ArrayList arrSelFolderIds = GetSelectedFolderIds();
                ChkNavPanelBeforeExtract(ref arrSelFolderIds);
                ItemsSelected(arrSelFileIds, arrSelFolderIds);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        //==============Methods used for Navigation Bar menue items===========================//

        #region eGetSelPartitionDets
        private void extractOptions_eSetSelPartition(string p_strSelPartition)
        {
            try
            {
                // Stores the partition chosen in the extract options.
                m_strSelPartition = p_strSelPartition;
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        #endregion eGetSelPartitionDets

        #region Exit
        private void toolStripBtn_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, which asks the user to confirm.
                this.Close();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion Exit

        #region ShortcutMenuEvents
        private void scanFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This and the following menu handlers forward to the matching toolbar handlers,
                // so both entry points share one path.
                toolStripBtn_Scan_Click(sender, e);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void ExtractToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripBtn_Extract_Click(sender, e);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void extract_As_OrigtoolStripMnuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripBtn_ExtractAsOrig_Click(sender, e);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void BuyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolStrpBtn_Buy_Click(sender, e);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion ShortcutMenuEvents

        #region DeleteTempFolderContent
        /// <summary>
        /// Empties three folders: the command-line temp folder, the preview folder and TempFolder
        /// beside the assembly. The folders themselves remain.
        /// </summary>
        private void DeleteTempFolderContent()
        {
            try
            {
                DeleteFolderItems(Common.TempFolderPathForCommandLineDMG);

                DeleteFolderItems(Common.PreViewFolderPath);

                string strTempPath = Assembly.GetExecutingAssembly().Location;
                strTempPath = strTempPath.Substring(0, strTempPath.LastIndexOf(Path.DirectorySeparatorChar));
                strTempPath += Path.DirectorySeparatorChar + "TempFolder";

                DeleteFolderItems(strTempPath);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Normalizes the path through Uri, then deletes each subfolder recursively and each file
        /// separately, ignoring single failures so that one locked file does not stop the rest. A
        /// missing folder does nothing.
        /// </summary>
        private void DeleteFolderItems(string p_strFolderPath)
        {
            try
            {
                Uri _newUri = new Uri(p_strFolderPath);
                p_strFolderPath = _newUri.LocalPath;

                if (Directory.Exists(p_strFolderPath))
                {
                    String[] directories = Directory.GetDirectories(p_strFolderPath);
                    if (null != directories)
                    {
                        foreach (String strDirectory in directories)
                        {
                            try
                            {
                                Directory.Delete(strDirectory, true);
                            }
                            catch { }
                        }
                    }
                    String[] files = Directory.GetFiles(p_strFolderPath);
                    if (null != files)
                    {
                        foreach (string file in files)
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #endregion DeleteTempFolderContent

        #region aboutUsToolStripMenuItem_Click
        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the about box with company, product, version sequence and product website
                // from the settings.
                SysUtil.ShowAboutUs(Common.AppSettings.Company,
                                        Common.AppSettings.Company + " " + Common.AppSettings.Product,
                                        Common.AppSettings.VersionSequence,
                                        Common.AppSettings.ProductWebsite);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion aboutUsToolStripMenuItem_Click

        #region OutlookStyleUI_FormClosing
        /// <summary>
        /// Asks for confirmation, and No cancels closing. Yes empties the temp folders and kills
        /// every process whose name starts with the ExeName setting. Errors are logged and closing
        /// goes ahead.
        /// </summary>
        private void OutlookStyleUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {

                DialogResult result = SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, Common.Message.CLOSE_CONFIRMATION, Choice.YESNO, IconType.QUESTION);
                if (result != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
                else
                {
                    DeleteTempFolderContent();

                    // Here the name comes from Settings, while CloseAllProcess reads it from the
                    // application configuration.
                    string strExeName = Classes.Settings.GetSettingValue("ExeName");
                    System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
                    foreach (System.Diagnostics.Process p in processes)
                    {
                        if (p.ProcessName.StartsWith(strExeName))
                        {
                            p.Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return;
            }
        }
        #endregion OutlookStyleUI_FormClosing
        #region sysTreeViewExplore_AfterCheck
        /// <summary>
        /// This function handles the AfterCheck event of the TreeView
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void sysTreeViewExplore_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The code only executes if the user caused the checked state to change.
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    /* Calls the CheckAllChildNodes method, passing in the current 
                    Checked value of the TreeNode whose checked state changed. */
                    this.CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
        }
        /// <summary>
        /// Sets every descendant's Checked to the given value, depth first. A Checked change made
        /// from code raises AfterCheck with TreeViewAction.Unknown, which the handlers ignore, so
        /// the cascade happens here rather than through events.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    this.CheckAllChildNodes(node, nodeChecked);
                }
            }
        }

        /// <summary>
        /// Processes the after check.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="p_objTreeView">The p_obj tree view.</param>
        private void processAfterCheck(TreeViewEventArgs e, SysTreeView p_objTreeView)
        {
            // Pushes the new check state to the active grid when the changed node is the selected
            // one, then applies the same state to every descendant.
            try
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        if (p_objTreeView.SelectedNode == e.Node)
                        {
                            this.m_objExploreUsrCntrl.SetCheckedStatus(e.Node.Checked);
                        }
                        break;

                    case "exNavigationPanelSearch":
                        if (p_objTreeView.SelectedNode == e.Node)
                        {
                            this.m_objSrchUsrCntrl.SetCheckedStatus(e.Node.Checked);
                        }
                        break;
                }
                if (null != e.Node.Nodes)
                {
                    if (0 < e.Node.Nodes.Count)
                    {
                        SetChildNodesStatus(e.Node.Nodes, e.Node.Checked);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// This function sets the child node's check-status.
        /// </summary>
        /// <param name="treeNodeCollection">The collection
        ///  of child nodes of currently selected node</param>
        /// <param name="p_bStatus">Status true/fals </param>
        private void SetChildNodesStatus(TreeNodeCollection treeNodeCollection, bool p_bStatus)
        {
            // Writes Checked only where it differs from the new state, then recurses into each
            // child's own children.
            try
            {
                for (int i = 0; i < treeNodeCollection.Count; i++)
                {

                    TreeNode tn = treeNodeCollection[i];
                    if (tn.Checked != p_bStatus)
                    {
                        tn.Checked = p_bStatus;
                    }
                    if (null != tn.Nodes)
                    {
                        if (0 < tn.Nodes.Count)
                        {
                            SetChildNodesStatus(tn.Nodes, p_bStatus);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #endregion sysTreeViewExplore_AfterCheck

        #region sysTreeViewSearch_AfterCheck
        /// <summary>
        /// Handles the AfterCheck event of the sysTreeViewSearch control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void sysTreeViewSearch_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The code only executes if the user caused the checked state to change.
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    /* Calls the CheckAllChildNodes method, passing in the current 
                    Checked value of the TreeNode whose checked state changed. */
                    this.CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
        }
        #endregion sysTreeViewSearch_AfterCheck

        #region DrawTreeNode
        /// <summary>
        /// Owner-draw helper. Folder nodes whose count is updated draw their name in the tree
        /// colour and the trailing count in blue right after it; other nodes draw plain text. The
        /// Tag must be a NodeInfo, otherwise the cast throws and the error is logged.
        /// </summary>
        private void DrawTreeNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                //This if is to avoid some object is being passed from raw of "Dummy Support" which is causing an exception while drawing
                if (e.Node.Bounds.X == 0)
                {
                    if (e.Node.Bounds.Top == 0)
                    {
                        return;
                    }
                }
                NodeInfo objNodeInfo = (NodeInfo)e.Node.Tag;
                if (objNodeInfo.Nodetype == NodeType.FOLDER && objNodeInfo.IsCntUpdated)
                {
                    SolidBrush objTextBrush = new SolidBrush(e.Node.TreeView.ForeColor);
                    SolidBrush objCountBrush = new SolidBrush(System.Drawing.Color.Blue);
                    // The last space-separated word is taken as the count, so "Inbox 12" draws "
                    // Inbox" and then "12". A single-word label draws nothing in this branch.
                    string[] nodeLabelText = e.Node.Text.Split(' ');
                    if (nodeLabelText.Length > 1)
                    {
                        //From Node Text reading last string

                        string strCount = nodeLabelText[nodeLabelText.Length - 1];

                        //Reading the Name of Folder
                        string nodeText = " " + string.Join(" ", nodeLabelText, 0, nodeLabelText.Length - 1);
                        // The measured width of the name sets where the count begins.
                        float fltNameWidth = e.Graphics.MeasureString(nodeText, e.Node.TreeView.Font).Width;

                        //Printing the Folder Name on Form
                        e.Graphics.DrawString(nodeText, e.Node.TreeView.Font, objTextBrush, e.Node.Bounds.X, e.Node.Bounds.Top);


                        //Printing the Number of Unread Msgs on Form
                        using (System.Drawing.Font objCountFont = new System.Drawing.Font(e.Node.TreeView.Font, System.Drawing.FontStyle.Regular))
                        {
                            e.Graphics.DrawString(strCount, objCountFont, objCountBrush, e.Bounds.Left + fltNameWidth, e.Bounds.Top);
                        }
                    }
                    objCountBrush.Dispose();
                    objTextBrush.Dispose();
                }
                else
                {
                    SolidBrush objTextBrush = new SolidBrush(e.Node.TreeView.ForeColor);

                    e.Graphics.DrawString(e.Node.Text, e.Node.TreeView.Font, objTextBrush, e.Node.Bounds.X, e.Node.Bounds.Top);

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Enables Save and Extract As Original in both the toolbar and the File menu.
        /// </summary>
        internal void ScanningCompleted()
        {
            try
            {

                this.toolStripBtn_Extract.Enabled =  true;
                this.toolStripBtn_ExtractAsOrig.Enabled = true;

                //Enabling the 'Extract' at File level
                ExtractToolStripMenuItem.Enabled = true;
                Extract_as_orig_toolStripMnuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Method to launch the purchase screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrpBtn_Buy_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the BuyWebsite setting with IExplore.exe; failures are logged.
                string buyWebSite = Classes.Settings.GetSettingValue("BuyWebsite");                
                System.Diagnostics.Process.Start("IExplore.exe", buyWebSite);  
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the HelpWebsite setting with IExplore.exe; failures are logged.
                string helpWebSite = TORTEZA.FileSystemUIComponent.Classes.Settings.GetSettingValue("HelpWebsite");
                System.Diagnostics.Process.Start("IExplore.exe", helpWebSite);  
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Method to activate the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void activateToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Method to check for Pre-Requisites
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkPrerequisiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Load handler calls the same presenter method with true.
            objFSUICompPresenter.CheckPreRequisiteClick(false);
        }

        /// <summary>
        /// When IsPromotingViewShown is set, opens the promoting panel, owned by this form, along
        /// its right edge. It is one eighth of the virtual screen wide (240 px on a 1920 px screen)
        /// and as tall as the form.
        /// </summary>
        private void FileSystemUIComponent_Shown(object sender, EventArgs e)
        {
            if (Common.AppSettings.IsPromotingViewShown)
            {
                //Show the promotingView
                objPromotingView = new PromotingView();
                objPromotingView.Width = SystemInformation.VirtualScreen.Width / 2 / 2 / 2;
                objPromotingView.Left = this.Left + this.Width;
                objPromotingView.Top = this.Top;
                objPromotingView.Height = this.Height;
                objPromotingView.Show(this);
            }
        }

        /// <summary>
        /// Keeps the panel's height and left edge in step with the form.
        /// </summary>
        private void FileSystemUIComponent_SizeChanged(object sender, EventArgs e)
        {
            if (objPromotingView != null)
            {
                objPromotingView.Height = this.Height;
                    objPromotingView.Left = this.Left + this.Width;
            }
        }
       

        #endregion

        /// <summary>
        /// Explore tree click. While Common._m_LstFolderId still holds folders, clicks are refused
        /// with a warning. Otherwise the node under the cursor is selected. A right click rebuilds
        /// the Expand and Collapse menu at the cursor, and a left click loads the clicked partition
        /// or folder.
        /// </summary>
        private void sysTreeViewExplore_MouseClick(object sender, MouseEventArgs e)
        {
            if (Common._m_LstFolderId.Count > 0)
            {
                SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product,
                    "Please wait until the current process is completed.", Choice.OK, IconType.WARNING);
                return;
            }

            TreeNode objNode1 = sysTreeViewExplore.GetNodeAt(e.X, e.Y); // Select the clicked node.
            sysTreeViewExplore.SelectedNode = objNode1;
            sysTreeViewExplore.Focus();
            Common._folderItemCount = 0;
            if (e.Button == MouseButtons.Right)
            {
                // Client coordinates are kept for the menu handlers, which look the node up again
                // with GetNodeAt.
                m_intXAxis = e.X;
                m_intYAxis = e.Y;
                // The previous menu is disposed first so that menus do not pile up across right
                // clicks.
                if (m_objTreeContextMenu != null)
                {
                    m_objTreeContextMenu.Dispose();
                }
                m_objTreeContextMenu = new ContextMenuStrip();
                ToolStripMenuItem objExpandItem = new ToolStripMenuItem(this._ContextMenuStripExpand);
                objExpandItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.explore;
                objExpandItem.Click += new EventHandler(f_ToolStrpMnuItmExpand_Click);
                m_objTreeContextMenu.Items.Add(objExpandItem);
                ToolStripMenuItem objCollapseItem = new ToolStripMenuItem(this._ContextMenuStripCollapse);
                objCollapseItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.folder16;
                objCollapseItem.Click += new EventHandler(f_ToolStrpMnuItmCollapse_Click);
                m_objTreeContextMenu.Items.Add(objCollapseItem);
                m_objTreeContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            else
            {
                if ((null != sysTreeViewExplore) && (null != sysTreeViewExplore.Nodes) &&
                (0 < sysTreeViewExplore.Nodes.Count))
                {
                    try
                    {

                        TreeNode objNode = sysTreeViewExplore.GetNodeAt(e.X, e.Y);
                        TagProperies tagProp = null;
                        string readerID = null;
                        TORTEZA.FileSystemItems.SysFolder objFolder = null;



                        // The reader ID comes from the Tag of the clicked node's root, found
                        // through the presenter's GetRoot, and is shared with the grid and with
                        // preview extraction through ReaderID.
                        readerID = (string)((TagProperies)objFSUICompPresenter.GetRoot(objNode).Tag).objTag;

                        this.m_objExploreUsrCntrl.m_strReaderID = readerID;

                        this.ReaderID = readerID.ToString();
                        m_uiFileCount = 0;
                        if (null != objNode.Tag)
                        {
                            tagProp = (TagProperies)objNode.Tag;
                            // The node type is decided from the tag's lowercased full type name.
                            // Partition nodes list the partition's items; folder nodes start the
                            // background folder load.
                            if (null != tagProp && tagProp.objTag.GetType().ToString().ToLower().Equals("torteza.filesystemitems.partitioninfo"))
                            {
                                objFSUICompPresenter.ShowPartitionItems(readerID);
                            }
                            else if (null != tagProp && tagProp.objTag.GetType().ToString().ToLower().Equals("torteza.filesystemitems.sysfolder"))
                            {
                                sysLabelScanning.Visible = true;
                                objFolder = (TORTEZA.FileSystemItems.SysFolder)tagProp.objTag;
                                this.LabelScanning = objFolder.Name;

                                if (this._displayFolderItems == null)
                                {
                                    this._displayFolderItems = new System.ComponentModel.BackgroundWorker();
                                    this._displayFolderItems.DoWork += new System.ComponentModel.DoWorkEventHandler(objFSUICompPresenter.ShowFolderItems);
                                    this._displayFolderItems.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_displayFolderItems_RunWorkerCompleted);
                                    this._displayFolderItems.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(_displayFolderItems_ProgressChanged);
                                    
                                }

                                // A running load is cancelled and the grid's database operations
                                // stopped before the new folder is requested.
                                if (_displayFolderItems.IsBusy)
                                {
                                    this._displayFolderItems.CancelAsync();
                                    this.m_objExploreUsrCntrl.CancelBDOperations();
                                }
                                // The worker receives the reader ID and the SysFolder. The tree
                                // stays disabled until the completion handler re-enables it.
                                this._displayFolderItems.RunWorkerAsync(new object[] { readerID, objFolder });
                                
                                this.LabelScanning = "Loading....";
                                this.sysTreeViewExplore.Enabled = false;
                            }

                        }
                        // m_uiFileCount was zeroed above, so the grid refreshes here only if files
                        // were counted in between.
                        GetFolderItemsCompleted(m_uiFileCount);
                        this.sysTreeViewExplore.Focus();
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                    }
                }
            }
        }
        void _displayFolderItems_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            this.LabelScanning = "Loading....";
        }

        /// <summary>
        /// Binds the newly loaded grid and re-enables the Explore tree.
        /// </summary>
        void _displayFolderItems_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            objFSUICompPresenter.BindNewDataGridInUI();
            this.sysTreeViewExplore.Enabled = true;
        }

        private void f_ToolStrpMnuItmCollapseAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Collapses every node of both trees.
                this.sysTreeViewExplore.CollapseAll();
                this.sysTreeViewSearch.CollapseAll();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Collapses the root of the node at the last right-click position. A click at x = 0 or y =
        /// 0 leaves tn null, and the resulting failure is logged.
        /// </summary>
        private void f_ToolStrpMnuItmCollapse_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode tn = null;
                if (null != this.exNavigationBar && null != this.exNavigationBar.SelectedPanel)
                {
                    string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                    switch (strPanelName)
                    {
                        case "exNavigationPanelExplore":
                            if (null != this.sysTreeViewExplore && m_intXAxis > 0 && m_intYAxis > 0)
                                tn = this.sysTreeViewExplore.GetNodeAt(m_intXAxis, m_intYAxis);

                            break;
                        case "exNavigationPanelSearch":
                            if (null != this.sysTreeViewSearch && m_intXAxis > 0 && m_intYAxis > 0)
                                tn = this.sysTreeViewSearch.GetNodeAt(m_intXAxis, m_intYAxis);
                            break;
                    }
                    objFSUICompPresenter.GetRoot(tn).Collapse();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        private void f_ToolStrpMnuItmExpandAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Expands every node of both trees.
                this.sysTreeViewExplore.ExpandAll();
                this.sysTreeViewSearch.ExpandAll();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Expands the whole subtree of the clicked node's root, not only the clicked node.
        /// </summary>
        private void f_ToolStrpMnuItmExpand_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode tn = null;
                if (null != this.exNavigationBar && null != this.exNavigationBar.SelectedPanel)
                {
                    string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                    switch (strPanelName)
                    {
                        case "exNavigationPanelExplore":
                            if (null != this.sysTreeViewExplore && m_intXAxis > 0 && m_intYAxis > 0)
                                tn = this.sysTreeViewExplore.GetNodeAt(m_intXAxis, m_intYAxis);

                            break;
                        case "exNavigationPanelSearch":
                            if (null != this.sysTreeViewSearch && m_intXAxis > 0 && m_intYAxis > 0)
                                tn = this.sysTreeViewSearch.GetNodeAt(m_intXAxis, m_intYAxis);
                            break;
                    }
                    objFSUICompPresenter.GetRoot(tn).ExpandAll();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Closes every opened item in the presenter using the reader ID in each top-level Tag,
        /// then empties both trees and grids and disables Save. Each top-level Tag is cast to
        /// TagProperies and its objTag to string, so any other tag stops the loop.
        /// </summary>
        private void f_ToolStrpMnuItmCloseAll_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (TreeNode tn in sysTreeViewExplore.Nodes)
                {
                    TagProperies tp = (TagProperies)tn.Tag;
                    objFSUICompPresenter.CloseFile((string)tp.objTag);
                }
                this.sysTreeViewExplore.Nodes.Clear();
                this.sysTreeViewSearch.Nodes.Clear();
                this.m_objExploreUsrCntrl.ClearGrid();
                this.m_objSrchUsrCntrl.ClearGrid();
                this.sysLabelScanning.Text = "";
                if (this.sysTreeViewSearch.Nodes.Count == 0)
                {
                    this.m_objSrchUsrCntrl.ClearDataView(true);
                }
                else
                {
                    this.m_objSrchUsrCntrl.ClearDataView(false);
                }
                if (this.sysTreeViewExplore.Nodes.Count == 0)
                {
                    this.ExtractToolStripMenuItem.Enabled = false;
                    this.toolStripBtn_Extract.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Close action. It finds the root of the item to close in the active panel and locates the
        /// matching root in the other tree by comparing tag text. It then clears the grids and
        /// status, and when the Explore root's tag is a reader-ID string, it removes both roots and
        /// closes the item in the presenter. Close ends disabled in every case.
        /// </summary>
        private void f_ToolStrpMnuItm_Click(object sender, EventArgs e)
        {
            if (!this.toolStripBtn_Close.Enabled)
            {
                return;
            }
            TreeNode rootExp = null;
            TreeNode rootSrch = null;
            TagProperies tagPropExp = null;
            TagProperies tagPropSrch = null;
            if (null != this.exNavigationBar && null != this.exNavigationBar.SelectedPanel)
            {
                string strPanelName = this.exNavigationBar.SelectedPanel.Name;
                switch (strPanelName)
                {
                    case "exNavigationPanelExplore":
                        // In Explore, the first top-level node replaces the node found at the last
                        // click position whenever the tree is not empty.
                        if (null != this.sysTreeViewExplore && m_intXAxis > 0 && m_intYAxis > 0)
                            rootExp = this.sysTreeViewExplore.GetNodeAt(m_intXAxis, m_intYAxis);
                        if (null != this.sysTreeViewExplore && null != this.sysTreeViewExplore.Nodes && 0 < this.sysTreeViewExplore.Nodes.Count)
                            rootExp = this.sysTreeViewExplore.Nodes[0];
                        break;
                    case "exNavigationPanelSearch":
                        if (null != this.sysTreeViewSearch && m_intXAxis > 0 && m_intYAxis > 0)
                            rootSrch = this.sysTreeViewSearch.GetNodeAt(m_intXAxis, m_intYAxis);
                        break;
                }
                if (null != rootExp)
                {
                    // Climbs to the top-level node, whose Tag holds the reader ID.
                    while (null != rootExp.Parent)
                    {
                        rootExp = rootExp.Parent;
                    }
                    tagPropExp = (TagProperies)rootExp.Tag;
                    foreach (TreeNode tn in sysTreeViewSearch.Nodes)
                    {
                        tagPropSrch = (TagProperies)tn.Tag;
                        if (tagPropExp.objTag.ToString().Equals(tagPropSrch.objTag.ToString()))
                        {
                            rootSrch = tn;
                            break;
                        }
                    }
                }
                else if (null != rootSrch)
                {
                    while (null != rootSrch.Parent)
                    {
                        rootSrch = rootSrch.Parent;
                    }
                    tagPropSrch = (TagProperies)rootSrch.Tag;
                    foreach (TreeNode tn in sysTreeViewExplore.Nodes)
                    {
                        tagPropExp = (TagProperies)tn.Tag;
                        if (tagPropSrch.objTag.ToString().Equals(tagPropExp.objTag.ToString()))
                        {
                            rootExp = tn;
                            break;
                        }
                    }
                }

                this.m_objExploreUsrCntrl.ClearGrid();
                this.m_objSrchUsrCntrl.ClearGrid();
                this.sysLabelScanning.Text = "";
                if (null != tagPropExp)
                {
                    // Only string tags, which are the reader IDs set by AddFileNodeToTreeView,
                    // trigger removal and closing.
                    if (tagPropExp.objTag.GetType() == typeof(string))
                    {
                        RemoveChildNodes(ref this.sysTreeViewExplore, ref rootExp);
                        RemoveChildNodes(ref this.sysTreeViewSearch, ref rootSrch);
                        objFSUICompPresenter.CloseFile((string)tagPropExp.objTag);
                    }
                }
                if (this.sysTreeViewSearch.Nodes.Count == 0)
                {
                    this.m_objSrchUsrCntrl.ClearDataView(true);
                }
                else
                {
                    this.m_objSrchUsrCntrl.ClearDataView(false);
                }
                HideTaskLabels();
                if (this.sysTreeViewExplore.Nodes.Count == 0)
                {
                    this.ExtractToolStripMenuItem.Enabled = false;
                    this.toolStripBtn_Extract.Enabled = false;
                }
            }
            this.closeAltCToolStripMenuItem.Enabled = false;
            this.toolStripBtn_Close.Enabled = false;
		}

        /// <summary>
        /// Recurses into children that have children of their own, then removes the given node
        /// itself, which takes its subtree with it. A null tree or node does nothing.
        /// </summary>
        private void RemoveChildNodes(ref SysTreeView p_objTreeView, ref TreeNode p_objTreeNode)
        {
            TreeNode objChildNode = null;
            if (null != p_objTreeNode && null != p_objTreeView)
            {
                foreach (TreeNode ChildTN in p_objTreeNode.Nodes)
                {
                    if (null != ChildTN && ChildTN.Nodes.Count == 0)
                    {
                        p_objTreeView.Nodes.Remove(ChildTN);
                    }
                    else
                    {
                        objChildNode = ChildTN;
                        RemoveChildNodes(ref p_objTreeView, ref objChildNode);
                    }
                }
                p_objTreeNode.Remove();
            }
        }
        /// <summary>
        /// Search tree click. It selects the clicked node and, on a right click, shows the same
        /// Expand and Collapse menu and stores the coordinates for its handlers; unlike Explore, it
        /// loads nothing.
        /// </summary>
        private void sysTreeViewSearch_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode objNode = this.sysTreeViewSearch.GetNodeAt(e.X, e.Y); // Select the clicked node.
            this.sysTreeViewSearch.SelectedNode = objNode;
            if (e.Button == MouseButtons.Right)
            {
                TreeNode t = this.sysTreeViewSearch.GetNodeAt(e.X, e.Y);
                this.sysTreeViewSearch.SelectedNode = t;
                m_intXAxis = e.X;
                m_intYAxis = e.Y;
                if (m_objTreeContextMenu != null)
                {
                    m_objTreeContextMenu.Dispose();
                }
                m_objTreeContextMenu = new ContextMenuStrip();
                ToolStripMenuItem objExpandItem = new ToolStripMenuItem(this._ContextMenuStripExpand);
                objExpandItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.explore;
                objExpandItem.Click += new EventHandler(f_ToolStrpMnuItmExpand_Click);
                m_objTreeContextMenu.Items.Add(objExpandItem);
                ToolStripMenuItem objCollapseItem = new ToolStripMenuItem(this._ContextMenuStripCollapse);
                objCollapseItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.folder16;
                objCollapseItem.Click += new EventHandler(f_ToolStrpMnuItmCollapse_Click);
                m_objTreeContextMenu.Items.Add(objCollapseItem);
                m_objTreeContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        #region toolStripMenuItemBuy_Click
        /// <summary>
        /// This function buys the product
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemBuy_Click(object sender, EventArgs e)
        {
            this.toolStrpBtn_Buy_Click(sender, e);
        }
        #endregion toolStripMenuItemBuy_Click

        private void exNavigationPanelSearch_Click(object sender, EventArgs e)
        {

        }

        private void exNavigationPanelExplore_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps keystrokes through Common._ShortcutKeys, keyed by the Keys value cast to int, to
        /// command names. Unmapped keys and empty commands go straight to the base handler; mapped
        /// commands run their action and are then passed to the base handler as well.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            string strCommand = "";
            if (Common._ShortcutKeys.ContainsKey((int)keyData))
            {
                Common._ShortcutKeys.TryGetValue((int)keyData, out strCommand);
            }
            if (!string.IsNullOrEmpty(strCommand))
            {
                //Select Tab
                if (keyData > (Keys.Control | Keys.D0) && keyData < (Keys.Control | Keys.D9))
                {
                    // Ctrl+1 through Ctrl+8 select a navigation panel and return at the end of
                    // this block. Other mapped keys go on to the command switch below.
                    switch (strCommand)
                    {
                        case "exNavigationPanelExplore":
                            this.exNavigationBar.SelectedPanel = this.exNavigationPanelExplore;
                            this.exNavigationBar.SelectedPanel.Name = this.exNavigationPanelExplore.Name;

                            break;
                        case "exNavigationPanelSearch":
                            this.exNavigationBar.SelectedPanel = this.exNavigationPanelSearch;
                            this.exNavigationBar.SelectedPanel.Name = this.exNavigationPanelSearch.Name;

                            break;
                    }

                    // Raising the bar's click swaps the grid controls to match the newly selected
                    // panel.
                    exNavigationBar_Click(exNavigationBar, new EventArgs());

                    return base.ProcessCmdKey(ref msg, keyData);
                }

                switch (strCommand)
                {
                    case "Refresh View":
                        // Refresh acts only while the partition view is in panel_Body.
                        foreach (Control c in this.panel_Body .Controls)
                        {
                            if (c is TORTEZA.FileSystemUIComponent.View.PartitionViewUsrCntrl) toolStrpBtnRefresh_Click(toolStrpBtnRefresh, new EventArgs());
                        }
                       
                        break;

                    case "Upgrade To Pro":
                        // Runs the Upgrade To Pro handler, which opens the BuyWebsite setting.
                        toolStrpBtn_UpgradeToPro_Click(this.toolStrpBtn_UpgradeToPro, new EventArgs());

                        break;

                    case "Check Pre-requisite":
                        objFSUICompPresenter.CheckPreRequisiteClick(false);
                        break;
                    case "About Us":
                        this.aboutUsToolStripMenuItem_Click(aboutUsToolStripMenuItem, new EventArgs());
                        break;

                    case "Save":
                        if (this.exNavigationBar.SelectedPanel.Name.Equals("exNavigationPanelSearch"))
                        {
                            break;
                        }
                        // Save acts only while the folder view's split container is shown and no
                        // scan or cached load is running. It is ignored in the Search panel.
                        foreach (Control c in this.panel_Body.Controls)
                        {
                            if (c is SysFramework.Widgets.NonFlickerSplitContainer && !m_blIsScanning && !m_blScanLoadingMode)
                                this.toolStripBtn_Extract_Click(this.toolStripBtn_Extract, new EventArgs());
                        }
                        break;
                    case "Back":
                        // Back and Forward act only while their buttons are enabled.
                        if (this.toolStripBtnBack.Enabled)
                            toolStripBtnBack_Click(this.toolStripBtnBack, new EventArgs());
                        break;
                    case "Forward":
                        if (this.toolStripBtnForward.Enabled)
                            toolStripButton1_Click(this.toolStripBtnForward, new EventArgs());
                        break;
                    case "Close":
                        // Goes through the same handler as the Close button, which returns while
                        // that button is disabled.
                        f_ToolStrpMnuItm_Click(this.toolStripBtn_Close, new EventArgs());
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void sysTreeViewExplore_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            DrawTreeNode(sender, e);
        }

        /// <summary>
        /// Method to launch the purchase screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upgradeToProToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the BuyWebsite setting with IExplore.exe, like Buy.
                string buyWebSite = Classes.Settings.GetSettingValue("BuyWebsite");
                System.Diagnostics.Process.Start("IExplore.exe", buyWebSite);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Method to launch the purchase screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrpBtn_UpgradeToPro_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the BuyWebsite setting with IExplore.exe, like Buy.
                string buyWebSite = Classes.Settings.GetSettingValue("BuyWebsite");
                System.Diagnostics.Process.Start("IExplore.exe", buyWebSite);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Files counted by AddFileInfo since the last folder click.
        /// </summary>
        private uint m_uiFileCount;


        /// <summary>
        /// Reader ID of the item last clicked in the Explore tree, or named by a search preview
        /// request; preview extraction passes it to the presenter.
        /// </summary>
        private string ReaderID;
        /// <summary>
        /// Position of the last right-click inside a tree, reused by the Expand, Collapse and Close
        /// handlers.
        /// </summary>
        private int m_intXAxis;
        private int m_intYAxis;
        /// <summary>
        /// Tooltip that shows the full text of sysLabelScanning.
        /// </summary>
        private ToolTip m_objToolTip;

        /// <summary>
        /// Returns to the partition view. The user must confirm while scanning, or while folders
        /// are still pending and an item is open. Then transactions and the scan are stopped, the
        /// worker is cancelled, AddFileInfo is muted through m_blStopCurrentProcess, trees, grids
        /// and counts are cleared, and the partition view comes back with the fixed-size layout.
        /// </summary>
        private void toolStripBtnBack_Click(object sender, EventArgs e)
        {
            
            if (m_blIsScanning && DialogResult.No == SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, "This action will stop the current process. Please click YES to stop or NO to continue.", Choice.YESNO, IconType.WARNING))
            {

                return;
            }
            if (0 < Common._m_LstFolderId.Count && this.sysTreeViewExplore.Nodes.Count > 0)
            {
                    if (DialogResult.No == SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, "This action will stop the current process. Please click YES to stop or NO to continue.", Choice.YESNO, IconType.WARNING))
                    {

                        return;
                    }
              }
            
                //Stopping the transaction is necessary because all further folder selection will
                //wait for volume shadow process to be over
                m_objHelper.m_ObjManager.Stoptransactions();
                // The storage reader's scan is stopped directly because CancelAsync only sets
                // CancellationPending on the worker.
                ViewModelManager.objVMManager.m_objStorageReader.StopScan();

                if (backgroundWorkerScan.IsBusy)
                    backgroundWorkerScan.CancelAsync();
            
            
                m_blStopCurrentProcess = true;
                m_blIsScanning = false;
                this.sysTreeViewExplore.Nodes.Clear();
                this.sysTreeViewSearch.Nodes.Clear();
                this.m_objExploreUsrCntrl.ClearDataView();
                this.panel_Body.Controls.Remove(this.nonFlickerSplitContainer_Navigate);
                if (m_objSrchUsrCntrl != null) m_objSrchUsrCntrl.ClearDataView();
                Common._SearchItemCount = 0;
                Common._folderItemCount = 0;
                this.panel_Body.Controls.Add(m_partView);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                // Reapplies the screen-based size, since the folder view may have been resized or
                // maximized.
                SetFormBounds();
                toolStrpBtnRefresh.Enabled = true;
                toolStripBtn_Extract.Visible = false;
                ExtractToolStripMenuItem.Visible = false;
                this.MaximizeBox = false;
                this.panel_Body.Focus();
                sysPanelBottomPicture.Visible = false;
                sysLabelDeleted.Visible = false;
                sysPanelBottomDeleted.Visible = false;
                sysLabelScanning.Visible = false;
                toolStripBtnBack.Enabled = false;
                toolStripBtnForward.Enabled = true;
            }

        /// <summary>
        /// Forward to the folder view. It swaps the partition view out, restores the folder-view
        /// controls, clears both grids and their header check boxes, and makes the window resizable
        /// again. Tree contents are kept, so the last scan is still shown.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.panel_Body.Controls.Remove(m_partView);
            this.panel_Body.Controls.Add(this.nonFlickerSplitContainer_Navigate);
            sysPanelBottomPicture.Visible = true;
            toolStripBtn_Extract.Visible = true;
            ExtractToolStripMenuItem.Visible = true;
            sysLabelDeleted.Visible = true;
            toolStrpBtnRefresh.Enabled = false;
            sysPanelBottomDeleted.Visible = true;
            if(m_objExploreUsrCntrl != null)
            {
                m_objExploreUsrCntrl.ClearDataView();
                m_objExploreUsrCntrl.SetHeaderCheckBoxImage(false);
            }
            if(m_objSrchUsrCntrl != null)
            {
                m_objSrchUsrCntrl.SetHeaderCheckBoxImage(false);
                m_objSrchUsrCntrl.ClearDataView();
            }

            if (this.sysTreeViewExplore.Nodes.Count > 0)
            {
                this.sysLabelScanning.Visible = true;
            }

            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            toolStripBtnBack.Enabled = true;
            toolStripBtnForward.Enabled = false;
            this.panel_Body.Focus();
        }

        /// <summary>
        /// Shows the folder's item count and stores it in Common, so switching back to Explore
        /// restores the same text.
        /// </summary>
        internal void setLabelCountForFolder(int RowsCount)
        {

            try
            {
                this.sysLabelScanning.Text = "Item Count: " + RowsCount;
                Common._folderItemCount = RowsCount;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Shows the search result count and stores it in Common for the Search panel.
        /// </summary>
        internal void setLabelCountForSearchResult(int RowsCount)
        {

            try
            {
                sysLabelScanning.Visible = true;
                this.sysLabelScanning.Text = "Item Count: " + RowsCount;
                Common._SearchItemCount = RowsCount;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        internal void setLabelLoadingForSearchResult()
        {
            try
            {
                // Shows the loading text while search results are fetched.
                this.sysLabelScanning.Text = "Loading....";
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Method to update the folderID in the SQLITE Tables
        /// </summary>
        internal void UpdateDatabaseForFolderID()
        {
            // Writes every folder number in m_lstOfFolders through InsertIntoFolderItem, followed
            // by one more call with -100, unless the scan was loaded from cache. Example: folders
            // 5 and 12 give the calls 5, 12 and -100. The finally block clears the list, so each
            // scan starts empty.
            try
            {
                if (!m_blScanLoadingMode)
                {
                    foreach (Int64 folderID in m_lstOfFolders)
                    {
                        m_objHelper.m_ObjManager.InsertIntoFolderItem(folderID);
                    }
                    m_objHelper.m_ObjManager.InsertIntoFolderItem(-100);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                m_lstOfFolders.Clear();
            }
        }

        private void toolStrpBtnRefresh_Click(object sender, EventArgs e)
        {
            // Refresh rebuilds the partition view from scratch, busy control and worker included.
            this.getPartitionView();
        }

        private void FileSystemUIComponent_Resize(object sender, EventArgs e)
        {
            // Every resize refreshes the top bar and pumps pending messages with DoEvents.
            this.sysTableLayoutPanel_Top.Refresh();
            this.sysTableLayoutPanel_Top.Focus();
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion Events

        #region Designer

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, which holds folderBrowserDialog1, before the base
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and wires handlers: a three-row main table (51 px for menu and
        /// toolbar, the body filling the rest, 25 px for the status bar), the navigation bar whose
        /// Explore and Search panels host the two trees, the File and Help menus, the toolbar
        /// strip, and backgroundWorkerScan with cancellation enabled. Close gets no click handler
        /// here; InitializeUI attaches it in VHDX mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            CG.Controls.NavigationBar.Office2007NavigationBarRenderer office2007NavigationBarRenderer1 = new CG.Controls.NavigationBar.Office2007NavigationBarRenderer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSystemUIComponent));
            this.tableLayoutPanel_Main = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.panel_Body = new SysFramework.Tools.SysPanel.SysPanel();
            this.nonFlickerSplitContainer_Navigate = new SysFramework.Widgets.NonFlickerSplitContainer();
            this.exNavigationBar = new CG.Controls.NavigationBar.ExNavigationBar();
            this.exNavigationPanelSearch = new CG.Controls.NavigationBar.ExNavigationPanel();
            this.sysTreeViewSearch = new SysFramework.Tools.SysTreeView.SysTreeView();
            this.exNavigationPanelExplore = new CG.Controls.NavigationBar.ExNavigationPanel();
            this.sysTreeViewExplore = new SysFramework.Tools.SysTreeView.SysTreeView();
            this.sysPanel_Taskbar = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysTableLayoutPanelBottom = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.sysPanelBottomDeleted = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysLabelDeleted = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysPanelBottomPicture = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysLabelCurrentFolder = new SysFramework.Tools.SysLabel.SysLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.sysLabelScanning = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTableLayoutPanel_Top = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.panel_Top = new SysFramework.Tools.SysPanel.SysPanel();
            this.menuStrip = new SysFramework.Tools.SysMenuStrip.SysMenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExtractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Extract_as_orig_toolStripMnuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAltCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BuyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upgradeToProToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.checkPrerequisiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sysTableLayoutPanel_Views = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.prinoVextrip = new SysFramework.Tools.PrinoVextrip.PrinoVextrip();
            this.toolStripBtnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnForward = new System.Windows.Forms.ToolStripButton();
            this.toolStrpBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Extract = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Open = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Close = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Exit = new System.Windows.Forms.ToolStripButton();
            this.toolStrpBtn_UpgradeToPro = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_ExtractAsOrig = new System.Windows.Forms.ToolStripButton();
            this.toolStrpBtn_Buy = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Activate = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtn_Pro = new System.Windows.Forms.ToolStripButton();
            this.backgroundWorkerScan = new System.ComponentModel.BackgroundWorker();
            this.folderBrowserDialog1 = new LogicNP.FolderViewControl.FolderBrowserDialog(this.components);
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Body.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nonFlickerSplitContainer_Navigate)).BeginInit();
            this.nonFlickerSplitContainer_Navigate.Panel1.SuspendLayout();
            this.nonFlickerSplitContainer_Navigate.SuspendLayout();
            this.exNavigationBar.SuspendLayout();
            this.exNavigationPanelSearch.SuspendLayout();
            this.exNavigationPanelExplore.SuspendLayout();
            this.sysPanel_Taskbar.SuspendLayout();
            this.sysTableLayoutPanelBottom.SuspendLayout();
            this.sysPanelBottomDeleted.SuspendLayout();
            this.panel1.SuspendLayout();
            this.sysTableLayoutPanel_Top.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.sysTableLayoutPanel_Views.SuspendLayout();
            this.prinoVextrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Body, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.sysPanel_Taskbar, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.sysTableLayoutPanel_Top, 0, 0);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 3;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(1084, 649);
            this.tableLayoutPanel_Main.TabIndex = 1;
            // 
            // panel_Body
            // 
            this.panel_Body.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.panel_Body.Controls.Add(this.nonFlickerSplitContainer_Navigate);
            this.panel_Body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Body.DoubleBuffer = false;
            this.panel_Body.IsCurledEdge = false;
            this.panel_Body.Location = new System.Drawing.Point(0, 51);
            this.panel_Body.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Body.Movable = false;
            this.panel_Body.Name = "panel_Body";
            this.panel_Body.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.panel_Body.Size = new System.Drawing.Size(1084, 573);
            this.panel_Body.TabIndex = 1;
            // 
            // nonFlickerSplitContainer_Navigate
            // 
            this.nonFlickerSplitContainer_Navigate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nonFlickerSplitContainer_Navigate.Location = new System.Drawing.Point(0, 0);
            this.nonFlickerSplitContainer_Navigate.Name = "nonFlickerSplitContainer_Navigate";
            this.nonFlickerSplitContainer_Navigate.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.nonFlickerSplitContainer_Navigate.Panel1.Controls.Add(this.exNavigationBar);
            this.nonFlickerSplitContainer_Navigate.Size = new System.Drawing.Size(1084, 573);
            this.nonFlickerSplitContainer_Navigate.SplitterDistance = 227;
            this.nonFlickerSplitContainer_Navigate.TabIndex = 0;
            // 
            // exNavigationBar
            // 
            this.exNavigationBar.Controls.Add(this.exNavigationPanelSearch);
            this.exNavigationBar.Controls.Add(this.exNavigationPanelExplore);
            this.exNavigationBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exNavigationBar.Expanded = true;
            this.exNavigationBar.Location = new System.Drawing.Point(0, 0);
            this.exNavigationBar.Name = "exNavigationBar";
            this.exNavigationBar.PanelsVisible = 2;
            office2007NavigationBarRenderer1.BorderColor = System.Drawing.Color.FromArgb(101, 147, 207);
            office2007NavigationBarRenderer1.PanelBackColor = System.Drawing.Color.White;
            this.exNavigationBar.Renderer = office2007NavigationBarRenderer1;
            this.exNavigationBar.SelectedPanel = this.exNavigationPanelExplore;
            this.exNavigationBar.ShowExpandsionIndicator = false;
            this.exNavigationBar.Size = new System.Drawing.Size(227, 573);
            this.exNavigationBar.SplitterLocked = false;
            this.exNavigationBar.TabIndex = 0;
            this.exNavigationBar.Text = "exNavigationBar";
            this.exNavigationBar.Click += new System.EventHandler(this.exNavigationBar_Click);
            // 
            // exNavigationPanelSearch
            // 
            this.exNavigationPanelSearch.BackColor = System.Drawing.Color.White;
            this.exNavigationPanelSearch.Controls.Add(this.sysTreeViewSearch);
            this.exNavigationPanelSearch.FooterImage = TORTEZA.FileSystemUIComponent.Properties.Resources.search_16;
            this.exNavigationPanelSearch.InFooter = false;
            this.exNavigationPanelSearch.Location = new System.Drawing.Point(1, 25);
            this.exNavigationPanelSearch.Name = "exNavigationPanelSearch";
            this.exNavigationPanelSearch.PanelImage = TORTEZA.FileSystemUIComponent.Properties.Resources.Search;
            this.exNavigationPanelSearch.Size = new System.Drawing.Size(225, 447);
            this.exNavigationPanelSearch.TabIndex = 0;
            this.exNavigationPanelSearch.Text = "Search";
            this.exNavigationPanelSearch.Visible = false;
            this.exNavigationPanelSearch.Click += new System.EventHandler(this.exNavigationPanelSearch_Click);
            // 
            // sysTreeViewSearch
            // 
            this.sysTreeViewSearch.CheckBoxes = true;
            this.sysTreeViewSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTreeViewSearch.Location = new System.Drawing.Point(0, 0);
            this.sysTreeViewSearch.Margin = new System.Windows.Forms.Padding(0);
            this.sysTreeViewSearch.Name = "sysTreeViewSearch";
            this.sysTreeViewSearch.ShowLines = false;
            this.sysTreeViewSearch.ShowNodeToolTips = true;
            this.sysTreeViewSearch.Size = new System.Drawing.Size(225, 447);
            this.sysTreeViewSearch.TabIndex = 0;
            this.sysTreeViewSearch.TextDrawMode = System.Windows.Forms.TreeViewDrawMode.Normal;
            this.sysTreeViewSearch.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.sysTreeViewSearch_AfterCheck);
            this.sysTreeViewSearch.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.sysTreeViewSearch_AfterSelect);
            this.sysTreeViewSearch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.sysTreeViewSearch_MouseClick);
            // 
            // exNavigationPanelExplore
            // 
            this.exNavigationPanelExplore.BackColor = System.Drawing.Color.White;
            this.exNavigationPanelExplore.Controls.Add(this.sysTreeViewExplore);
            this.exNavigationPanelExplore.FooterImage = TORTEZA.FileSystemUIComponent.Properties.Resources.explore_16;
            this.exNavigationPanelExplore.InFooter = false;
            this.exNavigationPanelExplore.Location = new System.Drawing.Point(1, 25);
            this.exNavigationPanelExplore.Name = "exNavigationPanelExplore";
            this.exNavigationPanelExplore.PanelImage = TORTEZA.FileSystemUIComponent.Properties.Resources.explore;
            this.exNavigationPanelExplore.Size = new System.Drawing.Size(225, 447);
            this.exNavigationPanelExplore.TabIndex = 1;
            this.exNavigationPanelExplore.Text = "Explore";
            this.exNavigationPanelExplore.Click += new System.EventHandler(this.exNavigationPanelExplore_Click);
            // 
            // sysTreeViewExplore
            // 
            this.sysTreeViewExplore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTreeViewExplore.HideSelection = false;
            this.sysTreeViewExplore.Location = new System.Drawing.Point(0, 0);
            this.sysTreeViewExplore.Name = "sysTreeViewExplore";
            this.sysTreeViewExplore.ShowLines = false;
            this.sysTreeViewExplore.ShowNodeToolTips = true;
            this.sysTreeViewExplore.Size = new System.Drawing.Size(225, 447);
            this.sysTreeViewExplore.TabIndex = 0;
            this.sysTreeViewExplore.TextDrawMode = System.Windows.Forms.TreeViewDrawMode.Normal;
            this.sysTreeViewExplore.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.sysTreeViewExplore_AfterCheck);
            this.sysTreeViewExplore.MouseClick += new System.Windows.Forms.MouseEventHandler(this.sysTreeViewExplore_MouseClick);
            // 
            // sysPanel_Taskbar
            // 
            this.sysPanel_Taskbar.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.sysPanel_Taskbar.Controls.Add(this.sysTableLayoutPanelBottom);
            this.sysPanel_Taskbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel_Taskbar.DoubleBuffer = false;
            this.sysPanel_Taskbar.IsCurledEdge = false;
            this.sysPanel_Taskbar.Location = new System.Drawing.Point(0, 624);
            this.sysPanel_Taskbar.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanel_Taskbar.Movable = false;
            this.sysPanel_Taskbar.Name = "sysPanel_Taskbar";
            this.sysPanel_Taskbar.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.sysPanel_Taskbar.Size = new System.Drawing.Size(1084, 25);
            this.sysPanel_Taskbar.TabIndex = 2;
            // 
            // sysTableLayoutPanelBottom
            // 
            this.sysTableLayoutPanelBottom.ColumnCount = 4;
            this.sysTableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.53515F));
            this.sysTableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.93197F));
            this.sysTableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.147031F));
            this.sysTableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.31009F));
            this.sysTableLayoutPanelBottom.Controls.Add(this.sysPanelBottomDeleted, 3, 0);
            this.sysTableLayoutPanelBottom.Controls.Add(this.sysPanelBottomPicture, 2, 0);
            this.sysTableLayoutPanelBottom.Controls.Add(this.sysLabelCurrentFolder, 1, 0);
            this.sysTableLayoutPanelBottom.Controls.Add(this.panel1, 0, 0);
            this.sysTableLayoutPanelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanelBottom.Location = new System.Drawing.Point(0, 0);
            this.sysTableLayoutPanelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanelBottom.Name = "sysTableLayoutPanelBottom";
            this.sysTableLayoutPanelBottom.RowCount = 1;
            this.sysTableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanelBottom.Size = new System.Drawing.Size(1084, 25);
            this.sysTableLayoutPanelBottom.TabIndex = 0;
            // 
            // sysPanelBottomDeleted
            // 
            this.sysPanelBottomDeleted.Controls.Add(this.sysLabelDeleted);
            this.sysPanelBottomDeleted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanelBottomDeleted.DoubleBuffer = false;
            this.sysPanelBottomDeleted.IsCurledEdge = false;
            this.sysPanelBottomDeleted.Location = new System.Drawing.Point(959, 0);
            this.sysPanelBottomDeleted.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanelBottomDeleted.Movable = false;
            this.sysPanelBottomDeleted.Name = "sysPanelBottomDeleted";
            this.sysPanelBottomDeleted.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.sysPanelBottomDeleted.Size = new System.Drawing.Size(125, 25);
            this.sysPanelBottomDeleted.TabIndex = 3;
            // 
            // sysLabelDeleted
            // 
            this.sysLabelDeleted.AutoSize = true;
            this.sysLabelDeleted.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabelDeleted.Location = new System.Drawing.Point(2, 4);
            this.sysLabelDeleted.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.sysLabelDeleted.Movable = false;
            this.sysLabelDeleted.Name = "sysLabelDeleted";
            this.sysLabelDeleted.Size = new System.Drawing.Size(0, 13);
            this.sysLabelDeleted.TabIndex = 0;
            // 
            // sysPanelBottomPicture
            // 
            this.sysPanelBottomPicture.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.sysPanelBottomPicture.BackColor = System.Drawing.Color.Red;
            this.sysPanelBottomPicture.DoubleBuffer = false;
            this.sysPanelBottomPicture.IsCurledEdge = false;
            this.sysPanelBottomPicture.Location = new System.Drawing.Point(925, 4);
            this.sysPanelBottomPicture.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanelBottomPicture.Movable = false;
            this.sysPanelBottomPicture.Name = "sysPanelBottomPicture";
            this.sysPanelBottomPicture.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.sysPanelBottomPicture.Size = new System.Drawing.Size(24, 17);
            this.sysPanelBottomPicture.TabIndex = 2;
            // 
            // sysLabelCurrentFolder
            // 
            this.sysLabelCurrentFolder.AutoSize = true;
            this.sysLabelCurrentFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysLabelCurrentFolder.Location = new System.Drawing.Point(593, 0);
            this.sysLabelCurrentFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.sysLabelCurrentFolder.Movable = false;
            this.sysLabelCurrentFolder.Name = "sysLabelCurrentFolder";
            this.sysLabelCurrentFolder.Size = new System.Drawing.Size(320, 25);
            this.sysLabelCurrentFolder.TabIndex = 5;
            this.sysLabelCurrentFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.sysLabelScanning);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(227, 25);
            this.panel1.TabIndex = 6;
            // 
            // sysLabelScanning
            // 
            this.sysLabelScanning.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.sysLabelScanning.AutoSize = true;
            this.sysLabelScanning.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabelScanning.Location = new System.Drawing.Point(1, 3);
            this.sysLabelScanning.Margin = new System.Windows.Forms.Padding(0);
            this.sysLabelScanning.Movable = false;
            this.sysLabelScanning.Name = "sysLabelScanning";
            this.sysLabelScanning.Size = new System.Drawing.Size(99, 20);
            this.sysLabelScanning.TabIndex = 4;
            this.sysLabelScanning.Text = "Scanning Folder : ";
            this.sysLabelScanning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sysLabelScanning.UseCompatibleTextRendering = true;
            this.sysLabelScanning.Visible = false;
            // 
            // sysTableLayoutPanel_Top
            // 
            this.sysTableLayoutPanel_Top.ColumnCount = 1;
            this.sysTableLayoutPanel_Top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanel_Top.Controls.Add(this.panel_Top, 0, 0);
            this.sysTableLayoutPanel_Top.Controls.Add(this.sysTableLayoutPanel_Views, 0, 1);
            this.sysTableLayoutPanel_Top.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.sysTableLayoutPanel_Top.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanel_Top.Name = "sysTableLayoutPanel_Top";
            this.sysTableLayoutPanel_Top.RowCount = 2;
            this.sysTableLayoutPanel_Top.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 48.93617F));
            this.sysTableLayoutPanel_Top.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 51.06383F));
            this.sysTableLayoutPanel_Top.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.sysTableLayoutPanel_Top.Size = new System.Drawing.Size(1084, 51);
            this.sysTableLayoutPanel_Top.TabIndex = 3;
            // 
            // panel_Top
            // 
            this.panel_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.panel_Top.Controls.Add(this.menuStrip);
            this.panel_Top.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Top.DoubleBuffer = false;
            this.panel_Top.IsCurledEdge = false;
            this.panel_Top.Location = new System.Drawing.Point(0, 0);
            this.panel_Top.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Top.Movable = false;
            this.panel_Top.Name = "panel_Top";
            this.panel_Top.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.panel_Top.Size = new System.Drawing.Size(1084, 24);
            this.panel_Top.TabIndex = 0;
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1084, 24);
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanFileToolStripMenuItem,
            this.ExtractToolStripMenuItem,
            this.Extract_as_orig_toolStripMnuItem,
            this.closeAltCToolStripMenuItem,
            this.BuyToolStripMenuItem,
            this.exitToolStripMenuItem,
            this.upgradeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // scanFileToolStripMenuItem
            // 
            this.scanFileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("scanFileToolStripMenuItem.Image")));
            this.scanFileToolStripMenuItem.Name = "scanFileToolStripMenuItem";
            this.scanFileToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.scanFileToolStripMenuItem.Text = "Open   (Ctrl+O)";
            this.scanFileToolStripMenuItem.ToolTipText = "Open(Ctrl+O)";
            this.scanFileToolStripMenuItem.Visible = false;
            this.scanFileToolStripMenuItem.Click += new System.EventHandler(this.scanFileToolStripMenuItem_Click);
            // 
            // ExtractToolStripMenuItem
            // 
            this.ExtractToolStripMenuItem.Enabled = false;
            this.ExtractToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ExtractToolStripMenuItem.Image")));
            this.ExtractToolStripMenuItem.Name = "ExtractToolStripMenuItem";
            this.ExtractToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.ExtractToolStripMenuItem.Text = "Save   (Ctrl+S)";
            this.ExtractToolStripMenuItem.Click += new System.EventHandler(this.ExtractToolStripMenuItem_Click);
            // 
            // Extract_as_orig_toolStripMnuItem
            // 
            this.Extract_as_orig_toolStripMnuItem.Enabled = false;
            this.Extract_as_orig_toolStripMnuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.extact_as_original_161;
            this.Extract_as_orig_toolStripMnuItem.Name = "Extract_as_orig_toolStripMnuItem";
            this.Extract_as_orig_toolStripMnuItem.Size = new System.Drawing.Size(170, 22);
            this.Extract_as_orig_toolStripMnuItem.Text = "Extract As Original";
            this.Extract_as_orig_toolStripMnuItem.Visible = false;
            this.Extract_as_orig_toolStripMnuItem.Click += new System.EventHandler(this.extract_As_OrigtoolStripMnuItem_Click);
            // 
            // closeAltCToolStripMenuItem
            // 
            this.closeAltCToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeAltCToolStripMenuItem.Image")));
            this.closeAltCToolStripMenuItem.Name = "closeAltCToolStripMenuItem";
            this.closeAltCToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.closeAltCToolStripMenuItem.Text = "Close      (Alt+C)";
            this.closeAltCToolStripMenuItem.ToolTipText = "Close (Alt+C)";
            this.closeAltCToolStripMenuItem.Visible = false;
            // 
            // BuyToolStripMenuItem
            // 
            this.BuyToolStripMenuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.buy1;
            this.BuyToolStripMenuItem.Name = "BuyToolStripMenuItem";
            this.BuyToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.BuyToolStripMenuItem.Text = "Buy   (Alt+B)";
            this.BuyToolStripMenuItem.Click += new System.EventHandler(this.BuyToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.Exit;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.exitToolStripMenuItem.Text = "Exit   (Alt+F4)";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // upgradeToolStripMenuItem
            // 
            this.upgradeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upgradeToProToolStripMenuItem});
            this.upgradeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("upgradeToolStripMenuItem.Image")));
            this.upgradeToolStripMenuItem.Name = "upgradeToolStripMenuItem";
            this.upgradeToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.upgradeToolStripMenuItem.Text = "Upgrade";
            this.upgradeToolStripMenuItem.Visible = false;
            // 
            // upgradeToProToolStripMenuItem
            // 
            this.upgradeToProToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("upgradeToProToolStripMenuItem.Image")));
            this.upgradeToProToolStripMenuItem.Name = "upgradeToProToolStripMenuItem";
            this.upgradeToProToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.upgradeToProToolStripMenuItem.Text = "Upgrade To Pro";
            this.upgradeToProToolStripMenuItem.Click += new System.EventHandler(this.toolStrpBtn_UpgradeToPro_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem,
            this.helpContentsToolStripMenuItem,
            this.activateToolStripMenuItem,
            this.toolStripMenuItemBuy,
            this.checkPrerequisiteToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.ShortcutKeyDisplayString = "(F1)";
            this.helpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutUsToolStripMenuItem
            // 
            this.aboutUsToolStripMenuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.About;
            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.aboutUsToolStripMenuItem.Text = "About Us";
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.aboutUsToolStripMenuItem_Click);
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpContentsToolStripMenuItem.Image")));
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpContentsToolStripMenuItem.ShowShortcutKeys = false;
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.helpContentsToolStripMenuItem.Text = "Help Contents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // activateToolStripMenuItem
            // 
            this.activateToolStripMenuItem.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.keychain;
            this.activateToolStripMenuItem.Name = "activateToolStripMenuItem";
            this.activateToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.activateToolStripMenuItem.Text = "Activate";
            this.activateToolStripMenuItem.Visible = false;
            this.activateToolStripMenuItem.Click += new System.EventHandler(this.activateToolStripMenuItem_Click);
            // 
            // toolStripMenuItemBuy
            // 
            this.toolStripMenuItemBuy.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.buy1;
            this.toolStripMenuItemBuy.Name = "toolStripMenuItemBuy";
            this.toolStripMenuItemBuy.Size = new System.Drawing.Size(218, 22);
            this.toolStripMenuItemBuy.Text = "Buy   (Alt+B)";
            this.toolStripMenuItemBuy.Visible = false;
            this.toolStripMenuItemBuy.Click += new System.EventHandler(this.toolStripMenuItemBuy_Click);
            // 
            // checkPrerequisiteToolStripMenuItem
            // 
            this.checkPrerequisiteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("checkPrerequisiteToolStripMenuItem.Image")));
            this.checkPrerequisiteToolStripMenuItem.Name = "checkPrerequisiteToolStripMenuItem";
            this.checkPrerequisiteToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.checkPrerequisiteToolStripMenuItem.Text = "Check Pre-requisite (Alt+P)";
            this.checkPrerequisiteToolStripMenuItem.Click += new System.EventHandler(this.checkPrerequisiteToolStripMenuItem_Click);
            // 
            // sysTableLayoutPanel_Views
            // 
            this.sysTableLayoutPanel_Views.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.sysTableLayoutPanel_Views.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.sysTableLayoutPanel_Views.ColumnCount = 1;
            this.sysTableLayoutPanel_Views.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanel_Views.Controls.Add(this.prinoVextrip, 0, 0);
            this.sysTableLayoutPanel_Views.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanel_Views.Location = new System.Drawing.Point(0, 24);
            this.sysTableLayoutPanel_Views.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanel_Views.Name = "sysTableLayoutPanel_Views";
            this.sysTableLayoutPanel_Views.RowCount = 1;
            this.sysTableLayoutPanel_Views.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanel_Views.Size = new System.Drawing.Size(1084, 27);
            this.sysTableLayoutPanel_Views.TabIndex = 1;
            // 
            // prinoVextrip
            // 
            this.prinoVextrip.BackColor = System.Drawing.Color.Transparent;
            this.prinoVextrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prinoVextrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.prinoVextrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnBack,
            this.toolStripBtnForward,
            this.toolStrpBtnRefresh,
            this.toolStripBtn_Extract,
            this.toolStripBtn_Open,
            this.toolStripBtn_Close,
            this.toolStripBtn_Exit,
            this.toolStrpBtn_UpgradeToPro,
            this.toolStripBtn_ExtractAsOrig,
            this.toolStrpBtn_Buy,
            this.toolStripBtn_Activate,
            this.toolStripBtn_Pro});
            this.prinoVextrip.Location = new System.Drawing.Point(1, 1);
            this.prinoVextrip.Name = "prinoVextrip";
            this.prinoVextrip.Size = new System.Drawing.Size(1082, 25);
            this.prinoVextrip.TabIndex = 2;
            // 
            // toolStripBtnBack
            // 
            this.toolStripBtnBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnBack.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnBack.Image")));
            this.toolStripBtnBack.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripBtnBack.Name = "toolStripBtnBack";
            this.toolStripBtnBack.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnBack.Text = "toolStripBtnBack";
            this.toolStripBtnBack.ToolTipText = "Partition View(Alt+B)";
            this.toolStripBtnBack.Click += new System.EventHandler(this.toolStripBtnBack_Click);
            // 
            // toolStripBtnForward
            // 
            this.toolStripBtnForward.BackColor = System.Drawing.Color.Transparent;
            this.toolStripBtnForward.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toolStripBtnForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnForward.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnForward.Image")));
            this.toolStripBtnForward.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnForward.Name = "toolStripBtnForward";
            this.toolStripBtnForward.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnForward.Text = "toolStripButton1";
            this.toolStripBtnForward.ToolTipText = "Folder View(Alt+N)";
            this.toolStripBtnForward.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStrpBtnRefresh
            // 
            this.toolStrpBtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStrpBtnRefresh.Image")));
            this.toolStrpBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrpBtnRefresh.Name = "toolStrpBtnRefresh";
            this.toolStrpBtnRefresh.Size = new System.Drawing.Size(94, 22);
            this.toolStrpBtnRefresh.Text = "Refresh View";
            this.toolStrpBtnRefresh.ToolTipText = "Refresh View(Ctrl+R)";
            this.toolStrpBtnRefresh.Click += new System.EventHandler(this.toolStrpBtnRefresh_Click);
            // 
            // toolStripBtn_Extract
            // 
            this.toolStripBtn_Extract.Enabled = false;
            this.toolStripBtn_Extract.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_Extract.Image")));
            this.toolStripBtn_Extract.ImageTransparentColor = System.Drawing.Color.DodgerBlue;
            this.toolStripBtn_Extract.Name = "toolStripBtn_Extract";
            this.toolStripBtn_Extract.Size = new System.Drawing.Size(51, 22);
            this.toolStripBtn_Extract.Text = "Save";
            this.toolStripBtn_Extract.ToolTipText = "Save(Ctrl+S)";
            this.toolStripBtn_Extract.Click += new System.EventHandler(this.toolStripBtn_Extract_Click);
            // 
            // toolStripBtn_Open
            // 
            this.toolStripBtn_Open.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_Open.Image")));
            this.toolStripBtn_Open.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolStripBtn_Open.ImageTransparentColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripBtn_Open.Name = "toolStripBtn_Open";
            this.toolStripBtn_Open.Size = new System.Drawing.Size(56, 22);
            this.toolStripBtn_Open.Text = "Open";
            this.toolStripBtn_Open.ToolTipText = "Open(Alt+O)";
            this.toolStripBtn_Open.Visible = false;
            this.toolStripBtn_Open.Click += new System.EventHandler(this.toolStripBtn_Scan_Click);
            // 
            // toolStripBtn_Close
            // 
            this.toolStripBtn_Close.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_Close.Image")));
            this.toolStripBtn_Close.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolStripBtn_Close.ImageTransparentColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripBtn_Close.Name = "toolStripBtn_Close";
            this.toolStripBtn_Close.Size = new System.Drawing.Size(56, 22);
            this.toolStripBtn_Close.Text = "Close";
            this.toolStripBtn_Close.ToolTipText = "Close (Alt+C)";
            this.toolStripBtn_Close.Visible = false;
            // 
            // toolStripBtn_Exit
            // 
            this.toolStripBtn_Exit.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.Exit;
            this.toolStripBtn_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Exit.Name = "toolStripBtn_Exit";
            this.toolStripBtn_Exit.Size = new System.Drawing.Size(45, 22);
            this.toolStripBtn_Exit.Text = "Exit";
            this.toolStripBtn_Exit.ToolTipText = "Exit(Alt+F4)";
            this.toolStripBtn_Exit.Click += new System.EventHandler(this.toolStripBtn_Exit_Click);
            // 
            // toolStrpBtn_UpgradeToPro
            // 
            this.toolStrpBtn_UpgradeToPro.Image = ((System.Drawing.Image)(resources.GetObject("toolStrpBtn_UpgradeToPro.Image")));
            this.toolStrpBtn_UpgradeToPro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrpBtn_UpgradeToPro.Name = "toolStrpBtn_UpgradeToPro";
            this.toolStrpBtn_UpgradeToPro.Size = new System.Drawing.Size(110, 22);
            this.toolStrpBtn_UpgradeToPro.Text = "Upgrade To Pro";
            this.toolStrpBtn_UpgradeToPro.ToolTipText = "Upgrade To Pro (Alt+U)";
            this.toolStrpBtn_UpgradeToPro.Click += new System.EventHandler(this.toolStrpBtn_UpgradeToPro_Click);
            // 
            // toolStripBtn_ExtractAsOrig
            // 
            this.toolStripBtn_ExtractAsOrig.Enabled = false;
            this.toolStripBtn_ExtractAsOrig.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.extact_as_original_161;
            this.toolStripBtn_ExtractAsOrig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_ExtractAsOrig.Name = "toolStripBtn_ExtractAsOrig";
            this.toolStripBtn_ExtractAsOrig.Size = new System.Drawing.Size(123, 22);
            this.toolStripBtn_ExtractAsOrig.Text = "Extract As Original";
            this.toolStripBtn_ExtractAsOrig.Visible = false;
            this.toolStripBtn_ExtractAsOrig.Click += new System.EventHandler(this.toolStripBtn_ExtractAsOrig_Click);
            // 
            // toolStrpBtn_Buy
            // 
            this.toolStrpBtn_Buy.Image = TORTEZA.FileSystemUIComponent.Properties.Resources.buy1;
            this.toolStrpBtn_Buy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrpBtn_Buy.Name = "toolStrpBtn_Buy";
            this.toolStrpBtn_Buy.Size = new System.Drawing.Size(47, 22);
            this.toolStrpBtn_Buy.Text = "Buy";
            this.toolStrpBtn_Buy.ToolTipText = "Buy(Alt+B)";
            this.toolStrpBtn_Buy.Click += new System.EventHandler(this.toolStrpBtn_Buy_Click);
            // 
            // toolStripBtn_Activate
            // 
            this.toolStripBtn_Activate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Activate.Name = "toolStripBtn_Activate";
            this.toolStripBtn_Activate.Size = new System.Drawing.Size(54, 22);
            this.toolStripBtn_Activate.Text = "Activate";
            this.toolStripBtn_Activate.Visible = false;
            // 
            // toolStripBtn_Pro
            // 
            this.toolStripBtn_Pro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Pro.Name = "toolStripBtn_Pro";
            this.toolStripBtn_Pro.Size = new System.Drawing.Size(91, 22);
            this.toolStripBtn_Pro.Tag = "http://www.vendor.example/exchange-edb-viewer-pro.html ";
            this.toolStripBtn_Pro.Text = "Upgrade to Pro";
            this.toolStripBtn_Pro.Visible = false;
            // 
            // backgroundWorkerScan
            // 
            this.backgroundWorkerScan.WorkerSupportsCancellation = true;
            this.backgroundWorkerScan.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerScan_DoWork);
            this.backgroundWorkerScan.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerScan_ProgressChanged);
            this.backgroundWorkerScan.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerScan_RunWorkerCompleted);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.FolderView.Location = new System.Drawing.Point(0, 0);
            this.folderBrowserDialog1.FolderView.Name = "";
            this.folderBrowserDialog1.FolderView.TabIndex = 4;
            this.folderBrowserDialog1.RootFolderPath = null;
            this.folderBrowserDialog1.RootFolderPIDL = null;
            this.folderBrowserDialog1.SelectedPath = null;
            // 
            // FileSystemUIComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1084, 649);
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FileSystemUIComponent";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OutlookStyleUI_FormClosing);
            this.Load += new System.EventHandler(this.OutlookStyleUI_Load);
            this.Shown += new System.EventHandler(this.FileSystemUIComponent_Shown);
            this.SizeChanged += new System.EventHandler(this.FileSystemUIComponent_SizeChanged);
            this.Resize += new System.EventHandler(this.FileSystemUIComponent_Resize);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Body.ResumeLayout(false);
            this.nonFlickerSplitContainer_Navigate.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nonFlickerSplitContainer_Navigate)).EndInit();
            this.nonFlickerSplitContainer_Navigate.ResumeLayout(false);
            this.exNavigationBar.ResumeLayout(false);
            this.exNavigationPanelSearch.ResumeLayout(false);
            this.exNavigationPanelExplore.ResumeLayout(false);
            this.sysPanel_Taskbar.ResumeLayout(false);
            this.sysTableLayoutPanelBottom.ResumeLayout(false);
            this.sysTableLayoutPanelBottom.PerformLayout();
            this.sysPanelBottomDeleted.ResumeLayout(false);
            this.sysPanelBottomDeleted.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.sysTableLayoutPanel_Top.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Top.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.sysTableLayoutPanel_Views.ResumeLayout(false);
            this.sysTableLayoutPanel_Views.PerformLayout();
            this.prinoVextrip.ResumeLayout(false);
            this.prinoVextrip.PerformLayout();
            this.ResumeLayout(false);

        }

        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel tableLayoutPanel_Main;
        private SysFramework.Tools.SysPanel.SysPanel panel_Body;
        /// <summary>
        /// Folder view container; panel_Body swaps it with the partition view.
        /// </summary>
        private SysFramework.Widgets.NonFlickerSplitContainer nonFlickerSplitContainer_Navigate;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel_Taskbar;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTableLayoutPanel_Top;
        private SysFramework.Tools.SysPanel.SysPanel panel_Top;
        private SysFramework.Tools.SysMenuStrip.SysMenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExtractToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Extract_as_orig_toolStripMnuItem;
        private System.Windows.Forms.ToolStripMenuItem BuyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkPrerequisiteToolStripMenuItem;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTableLayoutPanel_Views;
        private SysFramework.Tools.PrinoVextrip.PrinoVextrip prinoVextrip;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Open;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Extract;
        private System.Windows.Forms.ToolStripButton toolStrpBtn_Buy;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Activate;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Exit;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Pro;
        private CG.Controls.NavigationBar.ExNavigationBar exNavigationBar;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanelSearch;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanelExplore;
        private SysFramework.Tools.SysTreeView.SysTreeView sysTreeViewSearch;
        private System.Windows.Forms.ToolStripButton toolStripBtn_ExtractAsOrig;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTableLayoutPanelBottom;
        private SysFramework.Tools.SysPanel.SysPanel sysPanelBottomPicture;
        private SysFramework.Tools.SysPanel.SysPanel sysPanelBottomDeleted;
        private SysFramework.Tools.SysLabel.SysLabel sysLabelDeleted;
        private SysFramework.Tools.SysLabel.SysLabel sysLabelScanning;
        private SysFramework.Tools.SysLabel.SysLabel sysLabelCurrentFolder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBuy;
        private SysFramework.Tools.SysTreeView.SysTreeView sysTreeViewExplore;
        private System.Windows.Forms.ToolStripButton toolStrpBtn_UpgradeToPro;
        private System.Windows.Forms.ToolStripMenuItem closeAltCToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Close;
        private System.Windows.Forms.ToolStripMenuItem upgradeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upgradeToProToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripBtnBack;
        private System.Windows.Forms.ToolStripButton toolStripBtnForward;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Scan worker. Its DoWork runs the presenter scan, and its completion handler attaches the
        /// trees and writes the folder list.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerScan;
        private System.Windows.Forms.ToolStripButton toolStrpBtnRefresh;
        private LogicNP.FolderViewControl.FolderBrowserDialog folderBrowserDialog1;

        #endregion Designer
    }

}
