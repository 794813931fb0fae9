/*
 * Shows a list of files in a virtual data grid with a header checkbox, and turns clicks on rows
 * into previews. The constructor has a Helper build the file table and its columns, binds the
 * table to the grid and places the checkbox in the grid. A running count of unticked rows keeps
 * the header checkbox in step with the row ticks. The checkbox's CheckedChanged handler is
 * detached whenever the header is set in code, so that only real header clicks rewrite every row.
 * A row click either opens a mail body through the presenter or asks the Helper to preview the
 * row, falling back to a local preview. Extraction requests from the Helper go out through the
 * eExtractFile and eExtractPartialFile events, and the header state is reported through
 * eSetNodeState.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using SysFramework.Tools;
using SysFramework.Tools.SysDataGridView;
using SysFramework.Widgets.SysMessagingPreviewList;
using static TORTEZA.FileSystemUIComponent.Common;
using TORTEZA.FileSystemUIComponent.Properties;


namespace TORTEZA.FileSystemUIComponent.View
{
    public class AllPreview : UserControl
    {
        /// <summary>
        /// Passed by ref to the presenter's SetMailDataView, which supplies the view; once that
        /// returns, the view is made visible and docked to fill.
        /// </summary>
        private MailFileDataView m_objFileDataView;
        /// <summary>
        /// Reader identifier passed to the presenter lookups. Nothing in this class assigns it.
        /// </summary>
        internal string m_strReaderID;
        private Helper m_objHelper;
        /// <summary>
        /// Header checkbox that Helper.addCheckBox puts into the grid; a user change to it ticks or
        /// unticks every row.
        /// </summary>
        private CheckBox m_objChkBox;
        /// <summary>
        /// Running count of unticked rows from grid clicks. It drives the header checkbox and is
        /// reset to zero after every data binding and header click.
        /// </summary>
        private int m_iUncheckCount;
        /// <summary>
        /// Kept only so the previous menu can be disposed on the next right click.
        /// </summary>
        private ContextMenuStrip m_objContextMenu;
        private FileSystemUIComponentPresenter m_objFSUIComponentPresenter;


        /// <summary>
        /// Table created by Helper.initFilesTable and handed to the grid as its virtual source; row
        /// edits go through the grid's m_dtCacheSource.
        /// </summary>
        internal System.Data.DataTable m_filesData;
        private System.ComponentModel.IContainer components;
        private NonFlickerSplitContainer nonFlickerSplitContainer1;
        private SysPropertyGridView DataGridView;
        /// <summary>
        /// Raised with the header checkbox state after a header click or a click in a row's check
        /// column.
        /// </summary>
        internal delegate void SetTreeNodeState(bool p_bChecked);
        internal event SetTreeNodeState eSetNodeState;
        #region Constructor: public AllPreview()
        /// <summary>
        /// InitializeComponent must run first because it creates DataGridView; the columns are
        /// added before the table is bound, and the handler is registered before the checkbox goes
        /// into the grid.
        /// </summary>
        public AllPreview()
        {
            InitializeComponent();
            m_objHelper = new Helper();
            m_objHelper.eExtractFile += new Helper.extractFileHandler(m_objHelper_eExtractFile);
            m_objHelper.initFilesTable(ref m_filesData);
            m_objHelper.AddColsToDataGrid(ref DataGridView);

            DataGridView.SetVirtualDataSource(m_filesData);

            DataGridView.UpdateSysGridView();

            // These replace the designer values (deleted tracking off, empty column name), so
            // deleted rows are tracked through the "IsDeleted" column.
            DataGridView.IsMainTainUnReadProperty = false;
            DataGridView.IsMainTainDeletedProperty = true;
            DataGridView.DeletedDTColumnName = "IsDeleted";
            m_objChkBox = new CheckBox();
            registerChkBxEvent();
            m_objHelper.addCheckBox(ref m_objChkBox, ref DataGridView);
            m_objHelper.DataBindingComplete(ref DataGridView);
            m_objFSUIComponentPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
            ApplicationFontSettings.Instance().ChangeFont(this);
        }

        /// <summary>
        /// Maps a Helper extraction request onto this control's events, in order of priority. A
        /// partial request goes to eExtractPartialFile when it has a subscriber. Otherwise
        /// blExtractAndPreview selects a plain eExtractFile. Otherwise a name with no dot is
        /// extracted and then previewed. For example, a request with both flags false and the name
        /// "Inbox" takes the third branch and calls PreviewFile on the extracted path. A name
        /// containing a dot yields no extraction, and the output path stays empty.
        /// </summary>
        private void m_objHelper_eExtractFile(ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath)
        {
            p_ExtractedFilePath = String.Empty;
            try
            {
                if (this.eExtractPartialFile != null && p_objExtractParams.blIsPartial == true)
                {
                    this.eExtractPartialFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath, true);
                }
                else if (this.eExtractFile != null && p_objExtractParams.blExtractAndPreview == true)
                {
                    this.eExtractFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath);
                }
                else if (p_objExtractParams != null && !String.IsNullOrEmpty(p_objExtractParams.strFileName))
                {
                    if (p_objExtractParams.strFileName.Contains("."))
                    {
                    }
                    else
                    {
                        if ((String.IsNullOrEmpty(p_ExtractedFilePath)) || (p_objExtractParams.blExtractAndPreview == false))
                        {
                            if (this.eExtractFile != null)
                            {
                                this.eExtractFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath);
                                m_objFSUIComponentPresenter.objViewModelManager.PreviewFile(p_ExtractedFilePath);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        /// <summary>
        /// Register and Unregister are used as a pair around code that sets m_objChkBox.Checked, so
        /// the change is not taken as a header click.
        /// </summary>
        private void registerChkBxEvent()
        {
            m_objChkBox.CheckedChanged += new EventHandler(m_objChkBox_CheckedChanged);
        }
        private void UnregisterChkBxEvent()
        {
            m_objChkBox.CheckedChanged -= new EventHandler(m_objChkBox_CheckedChanged);
        }

        /// <summary>
        /// Every row now matches the header, so the count of unticked rows starts again from zero
        /// before all rows are rewritten and the tree is told.
        /// </summary>
        private void m_objChkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_iUncheckCount = 0;
                SetCheckedStatus(m_objChkBox.Checked);
                if (eSetNodeState != null)
                {
                    eSetNodeState(m_objChkBox.Checked);
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }


        internal delegate void extractFileHandler(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath);
        internal event extractFileHandler eExtractFile;

        internal delegate void extractPartFileHandler(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath, bool p_blIsPartial);
        internal event extractPartFileHandler eExtractPartialFile;

        /// <summary>
        /// Writes the state into the " " column of every cached row, then sets the header. If the
        /// header is still attached and the value differs, setting Checked raises CheckedChanged,
        /// which runs this method again and raises eSetNodeState.
        /// </summary>
        internal void SetCheckedStatus(bool p_bStatus)
        {
            try
            {
                for (Int32 iCounter = 0; iCounter < DataGridView.m_dtCacheSource.Rows.Count; iCounter++)
                {
                    DataGridView.m_dtCacheSource.Rows[iCounter][" "] = p_bStatus;
                }
                // With no rows the header checkbox is left as it was.
                if (DataGridView.m_dtCacheSource.Rows.Count > 0)
                {
                    m_objChkBox.Checked = p_bStatus;
                }
                DataGridView.Update();
                DataGridView.Refresh();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        /// <summary>
        /// Reapplies the Helper's post-binding setup and then refreshes the grid, in the same order
        /// as the binding-complete handler.
        /// </summary>
        internal void UpdateDataGrid()
        {
            try
            {
                m_objHelper.DataBindingComplete(ref DataGridView);
                DataGridView.UpdateSysGridView();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Message and stack trace are logged as two separate entries; a null exception logs
        /// nothing.
        /// </summary>
        private void LogError(Exception p_objExc)
        {
            if (p_objExc != null)
            {
                LogFile.Error(p_objExc.Message);
                LogFile.Error(p_objExc.StackTrace);
            }
        }
        #region Function: internal ArrayList getSelectedIds()
        internal ArrayList getSelectedIds()
        {
            return null;
        }
        #endregion
        #region Function: internal DataTable getDataSource()
        /// <summary>
        /// Returns the grid's cached table, which holds the " " check column that SetCheckedStatus
        /// and ClearGrid modify.
        /// </summary>
        internal System.Data.DataTable getDataSource()
        {
            return DataGridView.m_dtCacheSource;
        }
        #endregion
        #region Function: internal void ClearGrid()
        /// <summary>
        /// The header is unticked with its handler detached so that no row is rewritten and no
        /// eSetNodeState is raised; only then are the cached rows cleared.
        /// </summary>
        internal void ClearGrid()
        {
            try
            {
                UnregisterChkBxEvent();
                m_objChkBox.Checked = false;
                registerChkBxEvent();
                if (DataGridView.m_dtCacheSource != null)
                {
                    DataGridView.m_dtCacheSource.Clear();
                }
                DataGridView.UpdateSysGridView();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private void dataGridView_CellClick2(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        /// <summary>
        /// Same counting logic as the check-column branch of DataGridView_CellClick, but it takes
        /// column 0 as the check column.
        /// </summary>
        private void dataGridView_CellClick2(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 0)
                {
                    UnregisterChkBxEvent();
                    if (!(bool)DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                    {
                        m_iUncheckCount++;
                    }
                    else
                    {
                        m_iUncheckCount--;
                    }
                    if (m_iUncheckCount == 0)
                    {
                        m_objChkBox.Checked = (bool)DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                    if (m_iUncheckCount > 0)
                    {
                        m_objChkBox.Checked = false;
                    }
                    registerChkBxEvent();
                    if (eSetNodeState != null)
                    {
                        eSetNodeState(m_objChkBox.Checked);
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: internal void SetTopCheckBoxstatus(bool p_bStatus)
        /// <summary>
        /// Sets only the header checkbox, with its handler detached, so the rows keep their ticks,
        /// the count is not reset and eSetNodeState is not raised.
        /// </summary>
        internal void SetTopCheckBoxstatus(bool p_bStatus)
        {
            try
            {
                m_objChkBox.CheckedChanged -= new EventHandler(m_objChkBox_CheckedChanged);
                m_objChkBox.Checked = p_bStatus;
                m_objChkBox.CheckedChanged += new EventHandler(m_objChkBox_CheckedChanged);
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private void PreviewSelRows(...)
        /// <summary>
        /// Used on a selection change. It converts the row's FileNodeNumber text to a long, so
        /// non-numeric text throws and is logged. The mail view is built and shown only when the
        /// presenter's MBOXView accepts the file name resolved from the ID.
        /// </summary>
        private void PreviewSelRows(System.Windows.Forms.DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                string strFileNodeNumber = (string)e.Row.Cells["FileNodeNumber"].Value;
                FileID objFileID = new FileID();
                objFileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                string strFileName = m_objFSUIComponentPresenter.GetFileNameFromID(objFileID, m_strReaderID);
                if (m_objFSUIComponentPresenter.MBOXView(strFileName))
                {
                    m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objFileID, m_strReaderID.ToString());
                    m_objFileDataView.Visible = true;
                    m_objFileDataView.Dock = DockStyle.Fill;
                    m_objFileDataView.m_strReaderID = m_strReaderID;
                }
                this.Refresh();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        /// <summary>
        /// Click fallback. A name with no dot is first extracted through eExtractFile. If that
        /// returns a path, the view model manager previews it and the result is passed to
        /// SetMailDataView; otherwise the overload without that flag is used.
        /// </summary>
        private void PreviewSelRows(DataGridViewRow p_Row)
        {
            try
            {
                string strFileNodeNumber = (string)p_Row.Cells["FileNodeNumber"].Value;
                string FileName = (string)p_Row.Cells["Name"].Value;
                FileID objFileID = new FileID();
                bool BlViewModelLoaded = false;
                string ExtractedFilePath = string.Empty;
                objFileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                if (!String.IsNullOrEmpty(FileName) && !FileName.Contains("."))
                {
                    eExtractFile(objFileID, FileName, out ExtractedFilePath);
                    if (!String.IsNullOrEmpty(ExtractedFilePath))
                    {
                        BlViewModelLoaded = m_objFSUIComponentPresenter.objViewModelManager.PreviewFile(ExtractedFilePath);
                        m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objFileID, m_strReaderID, BlViewModelLoaded);
                    }
                    else
                    {
                        m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objFileID, m_strReaderID);
                    }
                }
                else
                {
                    m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objFileID, m_strReaderID);
                }
                // Whatever view SetMailDataView supplied is shown filling the control and given
                // this control's reader ID.
                m_objFileDataView.Visible = true;
                m_objFileDataView.Dock = DockStyle.Fill;
                m_objFileDataView.m_strReaderID = m_strReaderID;
                this.Refresh();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private static bool CheckIfAppRunning()
        /// <summary>
        /// True while at least one process with the fixed name is running; any error while
        /// enumerating processes gives false.
        /// </summary>
        private static bool CheckIfAppRunning()
        {
            Boolean blResult = false;
            try
            {
                if (System.Diagnostics.Process.GetProcessesByName("MBOXViewer").Length > 0)
                {
                    blResult = true;
                }
            }
            catch (Exception)
            {
            }
            return blResult;
        }
        #endregion

        private void f_ToolStrpMnuItm_Click(object sender, EventArgs e)
        {
            // Shows an information alert with an OK button, built from the Common.AppSettings
            // company and product values and the export-select message.
            SysFramework.Tools.SysUtil.ShowAlert(TORTEZA.FileSystemUIComponent.Common.AppSettings.Company, TORTEZA.FileSystemUIComponent.Common.AppSettings.Product, TORTEZA.FileSystemUIComponent.Common.Message.FILESYSTEMUICOMPONENT_EXPORT_SELECT_FILES, Choice.OK, IconType.INFORMATION);
        }
        private void DataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A new menu is built on every right click, with a single Save item; the one
                // before it is released.
                if (m_objContextMenu != null)
                {
                    m_objContextMenu.Dispose();
                }
                ContextMenuStrip menu = m_objContextMenu = new ContextMenuStrip();
                ToolStripMenuItem menuItmExport = new ToolStripMenuItem("Save");
                menuItmExport.Image = Properties.Resources.extract_16;
                menuItmExport.Click += new EventHandler(this.f_ToolStrpMnuItm_Click);
                menu.Items.AddRange(new ToolStripItem[] { menuItmExport });
                // Control.MousePosition is in screen coordinates, so the menu opens at the cursor.
                menu.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }
        #region Function: private void DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        private void DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                if (e.RowIndex == 0)
                {
                    DataGridViewRow objFirstRow = DataGridView.Rows[e.RowIndex];
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        /// <summary>
        /// Handles two jobs: updating the tick count for the check column, and opening or
        /// previewing the clicked row. Clicks on the header row (index -1) are ignored.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex == - 1)
                {
                    return;
                }
                DataGridViewRow objRow = DataGridView.Rows[e.RowIndex];
                #region Condition: if checkbox column clicked
                if (e.ColumnIndex == DataGridView.Columns[" "].Index)
                {
                    UnregisterChkBxEvent();
                    // The count rises when the clicked cell reads false and falls when it reads
                    // true. Example: after a header tick-all the count is 0. A click on a cell
                    // reading false makes it 1, so the header clears. A later click on that cell,
                    // now reading true, brings it back to 0, and the header takes the cell's
                    // value. Right after binding, a cell reading true drives the count to -1, and
                    // neither branch changes the header.
                    if (!(bool)DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                    {
                        m_iUncheckCount++;
                    }
                    else
                    {
                        m_iUncheckCount--;
                    }
                    if (m_iUncheckCount == 0)
                    {
                        m_objChkBox.Checked = (bool)DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                    if (m_iUncheckCount > 0)
                    {
                        m_objChkBox.Checked = false;
                    }
                    registerChkBxEvent();
                    if (eSetNodeState != null)
                    {
                        eSetNodeState(m_objChkBox.Checked);
                    }
                }
                #endregion
                // Column 8 is taken as the body column. A click there opens the body through the
                // presenter only when the name does not end in .emlx (ignoring case), the Helper
                // finds a body path, and no process with the fixed name is running.
                int BodyColIndex = 8;
                string BodyPath = null;
                bool blViewModelLoaded = false;
                SysFile objSysFile = null;
                string strFileName = (string)objRow.Cells["Name"].Value;
                if (e.ColumnIndex == BodyColIndex && !strFileName.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase) && m_objHelper.TryGetBodyPath(objRow, out BodyPath) && !CheckIfAppRunning())
                {
                    FileID objFileID = new FileID();
                    string strFileNodeID = (string)objRow.Cells["FileNodeNumber"].Value;
                    SysFramework.Tools.SysDataGridView.SysDataGridView objSysDataGridView = (SysFramework.Tools.SysDataGridView.SysDataGridView)objRow.DataGridView;
                    string ReaderID = null;
                    System.Data.DataTable dtblCacheSource = objSysDataGridView.m_dtCacheSource;
                    // The reader ID is read from the cached table at the grid row's index, which
                    // relies on the grid and cache rows being in the same order; without a
                    // ReaderID column it stays null.
                    if (dtblCacheSource.Columns.Contains("ReaderID"))
                    {
                        ReaderID = dtblCacheSource.Rows[objRow.Index]["ReaderID"].ToString();
                    }
                    objFileID.FileNodeNumber = Convert.ToInt64(strFileNodeID);
                    objSysFile = m_objFSUIComponentPresenter.GetFileFromID(objFileID, ReaderID);
                    m_objFSUIComponentPresenter.MailFileViewClick(objSysFile, ReaderID, BodyPath);
                }
                else if (!m_objHelper.PreviewSelRows(objRow, blViewModelLoaded, objSysFile))
                {
                    PreviewSelRows(objRow);
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private void DataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        private void DataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                // RowStateChanged reports Selected both when a row is selected and when it is
                // deselected, so either change runs the preview.
                if (e.StateChanged == DataGridViewElementStates.Selected)
                {
                    PreviewSelRows(e);
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Function: private void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        /// <summary>
        /// A rebind brings fresh rows, so the Helper setup is reapplied and the tick count starts
        /// again from zero.
        /// </summary>
        private void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                m_objHelper.DataBindingComplete(ref DataGridView);
                m_iUncheckCount = 0;
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        /// <summary>
        /// Disposes the container of designer-created components, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the grid in the top panel of a horizontal split container whose bottom panel is
        /// collapsed, so the grid fills the control. It also wires the five grid event handlers.
        /// The constructor later replaces the deleted-tracking settings made here.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.nonFlickerSplitContainer1 = new NonFlickerSplitContainer();
            this.DataGridView = new SysPropertyGridView();
            ((System.ComponentModel.ISupportInitialize)(this.nonFlickerSplitContainer1)).BeginInit();
            this.nonFlickerSplitContainer1.Panel1.SuspendLayout();
            this.nonFlickerSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // nonFlickerSplitContainer1
            // 
            this.nonFlickerSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nonFlickerSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.nonFlickerSplitContainer1.Name = "nonFlickerSplitContainer1";
            this.nonFlickerSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // nonFlickerSplitContainer1.Panel1
            // 
            this.nonFlickerSplitContainer1.Panel1.Controls.Add(this.DataGridView);
            this.nonFlickerSplitContainer1.Panel2Collapsed = true;
            this.nonFlickerSplitContainer1.Size = new System.Drawing.Size(694, 469);
            this.nonFlickerSplitContainer1.SplitterDistance = 230;
            this.nonFlickerSplitContainer1.TabIndex = 0;
            // 
            // DataGridView
            // 
            this.DataGridView.AllowUserToAddRows = false;
            this.DataGridView.AllowUserToDeleteRows = false;
            this.DataGridView.AllowUserToResizeRows = false;
            this.DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DataGridView.BackgroundColor = System.Drawing.Color.White;
            this.DataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView.DeletedDTColumnName = "";
            this.DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridView.EnableHeadersVisualStyles = false;
            this.DataGridView.GridColor = System.Drawing.Color.FromArgb(190, 218, 255);
            this.DataGridView.IsMainTainDeletedProperty = false;
            this.DataGridView.IsMainTainUnReadProperty = false;
            this.DataGridView.Location = new System.Drawing.Point(0, 0);
            this.DataGridView.Name = "DataGridView";
            this.DataGridView.PagingSize = 0;
            this.DataGridView.ReadDTColumnName = "";
            this.DataGridView.ReadOnly = true;
            this.DataGridView.RowHeadersVisible = false;
            this.DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView.Size = new System.Drawing.Size(694, 469);
            this.DataGridView.TabIndex = 0;
            this.DataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.DataGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.DataGridView_DataBindingComplete);
            this.DataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.DataGridView_RowsAdded);
            this.DataGridView.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.DataGridView_RowStateChanged);
            this.DataGridView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataGridView_MouseClick);
            // 
            // AllPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nonFlickerSplitContainer1);
            this.Name = "AllPreview";
            this.Size = new System.Drawing.Size(694, 469);
            this.nonFlickerSplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nonFlickerSplitContainer1)).EndInit();
            this.nonFlickerSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
