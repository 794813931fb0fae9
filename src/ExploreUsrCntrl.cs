/*
 * Shows the files of one folder in a check-box grid that loads its rows page by page, tracks which
 * files the user picked, and offers preview, scan and save actions on them.
 * BindDataTableToGridview builds a fresh grid for the folder held in m_params, and
 * BindNewDataGridInUI then swaps that grid into Panel_Main. After that the grid calls back through
 * three event_ handlers: one for the row count, one for each page of rows and one to fill each
 * row. Selection is HeaderCheckboxVal plus two collections. With the header checked it means every
 * file of m_FolderID except m_UncheckedRowIds; otherwise it means the rows in m_SelectedRows. Menu
 * items, double click and extract events act on the last clicked file or on that selection, and
 * errors are logged rather than raised.
 */
using System;
using SysFramework.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using SysFramework.Tools.SysGridView2;
using SysFramework.Tools.SysGridView2.Model;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using SysFramework.Tools.SysGridView2.Enumerators; using Enumerators = SysFramework.Tools.SysGridView2.Enumerators;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace TORTEZA.FileSystemUIComponent
{
    public partial class ExploreUsrCntrl : UserControl
    {
        #region Variables
        /// <summary>
        /// Builds the grid columns and the files table, and exposes the manager that counts and
        /// pages files plus the helpers that turn a selection into file IDs.
        /// </summary>
        Helper m_objHelper;
        /// <summary>
        /// Check box read by SetCheckedStatus, ClearGrid and SetTopCheckBoxstatus; its
        /// CheckedChanged handler is detached around changes made in code.
        /// </summary>
        CheckBox m_objChkBox;
        /// <summary>
        /// The last context menu shown, kept so that the next right click can dispose it before
        /// building a new one.
        /// </summary>
        ContextMenuStrip m_objContextMenuStrip;
        /// <summary>
        /// Menu captions loaded from resources by ReadControlLabelsFromResourceFile; they stay
        /// empty until then, or if loading fails.
        /// </summary>
        public string _DGVContextMenuStripPreview = string.Empty;
        public string _DGVContextMenuStripScan = string.Empty;
        public string _DGVContextMenuStripSave = string.Empty;

        /// <summary>
        /// Shared presenter from GetPresenterInstance, used for file lookups, previews, extraction
        /// and the folder count label.
        /// </summary>
        private FileSystemUIComponentPresenter m_objFSUIComponentPresenter;
        private MailFileDataView m_objFileDataView;

        private GridElement m_Row;

        /// <summary>
        /// File behind the last clicked cell. dataGridView_CellClick sets it, and the preview and
        /// scan menu items read it.
        /// </summary>
        private SysFile m_objFile;
        /// <summary>
        /// Reader ID passed with every file lookup and preview call made to the presenter.
        /// </summary>
        internal string m_strReaderID;

        /// <summary>
        /// Created by m_objHelper.initFilesTable in the constructor through its ref argument.
        /// </summary>
        internal DataTable m_filesData;
        internal DataTable dt_FolderFiles;
        /// <summary>
        /// Maps a data column name to its grid column index. AddColsToDataGrid rebuilds it for each
        /// new grid, and AddRowObject places values by name through it, so data columns not in the
        /// map are never shown.
        /// </summary>
        private Dictionary<string, int> m_ColumnNameAndColIndex = new Dictionary<string, int>();
        /// <summary>
        /// Rows checked one at a time, keyed by their CompleteId cell; while HeaderCheckboxVal is
        /// false these rows are the selection. A repeated check replaces the entry instead of
        /// adding a second one.
        /// </summary>
        internal Dictionary<string, GridRow> m_SelectedRows = new Dictionary<string, GridRow>();
        /// <summary>
        /// CompleteIds of rows the user unchecked. While the header is checked they are taken out
        /// of the whole folder; an ID is never added twice.
        /// </summary>
        internal List<string> m_UncheckedRowIds = new List<string>();
        internal delegate void SetTreeNodeState(bool p_bChecked);
        internal event SetTreeNodeState eSetNodeState;
        /// <summary>
        /// Raised to extract a file; the handler reports the path it wrote through the out
        /// parameter, which callers read right after the call.
        /// </summary>
        internal delegate void extractFileHandler(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath);
        internal event extractFileHandler eExtractFile;

        /// <summary>
        /// Like eExtractFile but with a partial flag; m_objHelper_eExtractFile tries this event
        /// first when the request is marked partial.
        /// </summary>
        internal delegate void extractPartFileHandler(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath, bool p_blIsPartial);
        internal event extractPartFileHandler eExtractPartialFile;

        /// <summary>
        /// Binding parameters shared by every grid this control creates. m_obj_Source holds the
        /// folder, which the count and page handlers cast to SysFolder.
        /// </summary>
        private SuperGridBindingParams m_params = new SuperGridBindingParams();

        /// <summary>
        /// True while the header check box is checked. Together with m_UncheckedRowIds or
        /// m_SelectedRows it decides the selection and the check state of rows paged in later.
        /// </summary>
        internal bool HeaderCheckboxVal;
        #endregion

        #region Methods

        /// <summary>
        /// Adds one extended window style bit to the base parameters each time Windows Forms reads
        /// them, which happens when the window handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// Order matters here. InitializeComponent creates dataGridView. AddColsToDataGrid must run
        /// before InitGridView, which indexes Columns[0], and the extract relay is wired before any
        /// row can ask for an extraction. The presenter and the font come last.
        /// </summary>
        public ExploreUsrCntrl()
        {
            InitializeComponent();
            DoAvoidFliker();
            //To add dataGridView presen in Panel_Main to load this dataGridView in TableLayoutPanel cell directly.
            Panel_Main.Controls.Add(this.dataGridView);
            dataGridView.GridMode = Enumerators.Mode.VLIST;
            m_objHelper = new Helper();
            // Also fills the column map; BindDataTableToGridview overwrites it for every new grid.
            m_objHelper.AddColsToDataGrid(ref dataGridView, out m_ColumnNameAndColIndex);
            // Helper raises its own extract request, and m_objHelper_eExtractFile passes it on to
            // this control's extract events.
            m_objHelper.eExtractFile += new Helper.extractFileHandler(m_objHelper_eExtractFile);
            InitGridView();
            m_objHelper.initFilesTable(ref m_filesData);
            // The designer code already wires AfterCheck and ColumnHeaderClick on dataGridView, so
            // this overload adds only the paging and cell-click handlers.
            RegisterDataGridviewEvents(); 
            ReadControlLabelsFromResourceFile();
            m_objFSUIComponentPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
            TORTEZA.FileSystemUIComponent.Classes.ApplicationFontSettings.Instance().ChangeFont(this);
        }

        /// <summary>
        /// Turns on double-buffered, fully user-drawn painting with a full redraw on each resize;
        /// it always returns true.
        /// </summary>
        private bool DoAvoidFliker()
        {
            bool bReturn = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.SetStyle(ControlStyles.UserPaint, true);

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            return bReturn;
        }

        /// <summary>
        /// Shows the checked or unchecked image on the header of column 0 and stores the same value
        /// in that column's Tag, which dataGridView_ColumnHeaderClick reads to pick the next state.
        /// A grid without columns is left alone.
        /// </summary>
        internal void SetHeaderCheckBoxImage(SysDataGridView2 p_dataGridView, bool HeaderCheckBoxVal)
        {
            try
            {
                if (p_dataGridView.PrimaryGrid != null && p_dataGridView.PrimaryGrid.Columns != null && p_dataGridView.PrimaryGrid.Columns.Count > 0)
                {
                    GridColumn objCol = p_dataGridView.PrimaryGrid.Columns[0];
                    if (HeaderCheckBoxVal)
                    {
                        objCol.HeaderStyles.Default.Image = Properties.Resources.Checked_10x10;
                        objCol.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        objCol.Tag = HeaderCheckBoxVal;
                    }
                    else
                    {
                        objCol.HeaderStyles.Default.Image = Properties.Resources.Unchecked_10x10;
                        objCol.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        objCol.Tag = HeaderCheckBoxVal;
                    }

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Same steps as the overload above, applied to dataGridView.
        /// </summary>
        internal void SetHeaderCheckBoxImage(bool HeaderCheckBoxVal)
        {
            try
            {
                if (dataGridView.PrimaryGrid != null && dataGridView.PrimaryGrid.Columns != null && dataGridView.PrimaryGrid.Columns.Count > 0)
                {
                    GridColumn objCol = dataGridView.PrimaryGrid.Columns[0];
                    if (HeaderCheckBoxVal)
                    {
                        objCol.HeaderStyles.Default.Image = Properties.Resources.Checked_10x10;
                        objCol.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        objCol.Tag = HeaderCheckBoxVal;
                    }
                    else
                    {
                        objCol.HeaderStyles.Default.Image = Properties.Resources.Unchecked_10x10;
                        objCol.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        objCol.Tag = HeaderCheckBoxVal;
                    }

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Applies a header check change to p_dataGridView. In VLIST mode it records the new state,
        /// sets the rows on screen and empties both selection collections, so the selection then
        /// follows the header state alone. In other modes every row in Rows is set, and the
        /// collections are left as the AfterCheck events leave them. The header image is updated in
        /// both cases.
        /// </summary>
        internal void HeaderCheckBox_CheckedChanged(bool CheckBoxVal,SysDataGridView2 p_dataGridView)
        {
            try
            {
                if (p_dataGridView.GridMode == Enumerators.Mode.VLIST)
                {
                    // Set before any row changes, because the AfterCheck events those changes
                    // raise copy this value into the header Tag.
                    this.HeaderCheckboxVal = CheckBoxVal;
                    if (p_dataGridView.PrimaryGrid.VirtualRowCount > 0)
                    {
                        // In virtual mode only the rows now on screen exist, so only they are set
                        // here. For example, first on-screen 40 and last 59 give 20 iterations, i
                        // = 0..19 over rows 40..59. Rows paged in later get the header state in
                        // AddRowObject.
                        for (int i = 0; i <= p_dataGridView.PrimaryGrid.LastOnScreenRowIndex - p_dataGridView.PrimaryGrid.FirstOnScreenRowIndex; i++)
                        {
                            GridRow objRow = (GridRow)p_dataGridView.PrimaryGrid.GetRowFromIndex(p_dataGridView.PrimaryGrid.FirstOnScreenRowIndex + i);
                            // A row that rejects the new state is skipped, so the other rows on
                            // screen are still set.
                            try
                            {
                                objRow.Checked = CheckBoxVal;
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                    // Cleared after the loop, so any entries the loop's check changes produced are
                    // dropped too, with the rows unchecked before. From now on the header state,
                    // with the rows unchecked after it, defines the selection.
                    m_SelectedRows.Clear();
                    m_UncheckedRowIds.Clear();
                }
                else
                {
                    // Outside VLIST every row exists in Rows, so all of them are set directly, and
                    // their AfterCheck events keep the collections up to date.
                    foreach (GridElement objElement in p_dataGridView.PrimaryGrid.Rows)
                    {
                        GridRow objRow = (GridRow)objElement;
                        try
                        {
                            objRow.Checked = CheckBoxVal;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                SetHeaderCheckBoxImage(p_dataGridView, CheckBoxVal);
            
           }
           catch (Exception ex)
           {
               LogError(ex);
           }finally{
               // Runs even after an error, so the virtual grid repaints with whatever state was
               // reached.
               if (p_dataGridView.GridMode == Enumerators.Mode.VLIST)
               {
                   p_dataGridView.UpdateSysGridView();
               }           
           }
        }
        
        /// <summary>
        /// Same steps as the overload above, applied to dataGridView and its header through
        /// SetHeaderCheckBoxImage(bool).
        /// </summary>
        internal void HeaderCheckBox_CheckedChanged(bool CheckBoxVal)
        {
            try
            {
                if (this.dataGridView.GridMode == Enumerators.Mode.VLIST)
                {
                    this.HeaderCheckboxVal = CheckBoxVal;
                    if (dataGridView.PrimaryGrid.VirtualRowCount > 0)
                    {
                        for (int i = 0; i <= dataGridView.PrimaryGrid.LastOnScreenRowIndex - dataGridView.PrimaryGrid.FirstOnScreenRowIndex; i++)
                        {
                            GridRow objRow = (GridRow)dataGridView.PrimaryGrid.GetRowFromIndex(dataGridView.PrimaryGrid.FirstOnScreenRowIndex + i);
                            try
                            {
                                objRow.Checked = CheckBoxVal;
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                    m_SelectedRows.Clear();
                    m_UncheckedRowIds.Clear();
                }
                else
                {
                    foreach (GridElement objElement in dataGridView.PrimaryGrid.Rows)
                    {
                        GridRow objRow = (GridRow)objElement;
                        try
                        {
                            objRow.Checked = CheckBoxVal;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                SetHeaderCheckBoxImage(CheckBoxVal);

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                if (this.dataGridView.GridMode == Enumerators.Mode.VLIST)
                {
                    this.dataGridView.UpdateSysGridView();
                }
            }
        }

        /// <summary>
        /// Sets up dataGridView: single selection, no filter row, row index or row headers, check
        /// boxes on, and no sorting on column 0, which holds the check boxes. The vertical scroll
        /// offset is set to ten more than the horizontal one.
        /// </summary>
        private void InitGridView()
        {
            try
            {
                dataGridView.PrimaryGrid.MultiSelect = false;
                SetHeaderCheckBoxImage(false);
                //To UnVisible the default GridColum filter.
                dataGridView.PrimaryGrid.Filter.Visible = false;
                dataGridView.VScrollOffset = dataGridView.HScrollOffset + 10;
                dataGridView.PrimaryGrid.ShowRowGridIndex = false;
                dataGridView.PrimaryGrid.ShowRowHeaders = false;
                dataGridView.PrimaryGrid.ColumnHeader.FilterImageVisibility = ImageVisibility.Never;
                dataGridView.PrimaryGrid.CheckBoxes = true;
                dataGridView.PrimaryGrid.Columns[0].ColumnSortMode = ColumnSortMode.None;
                dataGridView.PrimaryGrid.Columns[0].SortIndicator = SortIndicator.None;
                dataGridView.EnableFastScrolling = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Setup for each grid built in BindDataTableToGridview. It does the same as the overload
        /// above, and also turns off sorting on column 1 and forces double buffering. It needs at
        /// least two columns, so AddColsToDataGrid must run first; otherwise the index error is
        /// logged and the rest of the setup is skipped.
        /// </summary>
        private void InitGridView(SysDataGridView2 p_dataGridView)
        {
            try
            {
                p_dataGridView.PrimaryGrid.MultiSelect = false;
                SetHeaderCheckBoxImage(p_dataGridView,false);
                //To UnVisible the default GridColum filter.
                p_dataGridView.PrimaryGrid.Filter.Visible = false;
                p_dataGridView.EnableFastScrolling = true;
                p_dataGridView.PrimaryGrid.ShowRowGridIndex = false;
                p_dataGridView.PrimaryGrid.ShowRowHeaders = false;
                p_dataGridView.PrimaryGrid.ColumnHeader.FilterImageVisibility = ImageVisibility.Never;
                p_dataGridView.PrimaryGrid.CheckBoxes = true;
                p_dataGridView.PrimaryGrid.Columns[0].ColumnSortMode = ColumnSortMode.None;
                p_dataGridView.PrimaryGrid.Columns[0].SortIndicator = SortIndicator.None;
                p_dataGridView.PrimaryGrid.Columns[1].ColumnSortMode = ColumnSortMode.None;
                p_dataGridView.PrimaryGrid.Columns[1].SortIndicator = SortIndicator.None;
                DoubleBuffered(p_dataGridView,true);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Sets the control's non-public DoubleBuffered property through reflection. If no such
        /// property is found, pi is null and SetValue throws; InitGridView(p_dataGridView) catches
        /// and logs that error.
        /// </summary>
        public static void DoubleBuffered(SysDataGridView2 dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(dgv, setting, null);
        }
        

        private void RegisterDataGridviewEvents()
        {
            try
            {
                dataGridView.event_GetRecordsOfTable += new SysDataGridView2.GetRecordsDelegate(dataGridView_event_GetRecordsOfTable);
                dataGridView.event_GetRowsCountOfTable += new SysDataGridView2.GetRowsCountOfTableDelegate(dataGridView_event_GetRowsCountOfTable);
                dataGridView.event_AddRowsToGridView += new SysDataGridView2.AddRowObjectDelegate(dataGridView_event_AddRowsToGridView);
                dataGridView.CellClick += dataGridView_CellClick;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            

        }

        /// <summary>
        /// Wires a new grid completely: paging callbacks, cell click, check and header events,
        /// wheel scrolling and double click. It runs once per grid, since each further call would
        /// attach every handler again.
        /// </summary>
        private void RegisterDataGridviewEvents(SysDataGridView2 p_dataGridView)
        {
            try
            {
                p_dataGridView.event_GetRecordsOfTable += new SysDataGridView2.GetRecordsDelegate(dataGridView_event_GetRecordsOfTable);
                p_dataGridView.event_GetRowsCountOfTable += new SysDataGridView2.GetRowsCountOfTableDelegate(dataGridView_event_GetRowsCountOfTable);
                p_dataGridView.event_AddRowsToGridView += new SysDataGridView2.AddRowObjectDelegate(dataGridView_event_AddRowsToGridView);
                p_dataGridView.CellClick +=  dataGridView_CellClick;
                p_dataGridView.AfterCheck += new EventHandler<GridAfterCheckEventArgs>(dataGridView_AfterCheck);
                p_dataGridView.ColumnHeaderClick += new EventHandler<GridColumnHeaderClickEventArgs>(dataGridView_ColumnHeaderClick);
                p_dataGridView.MouseWheel += P_dataGridView_MouseWheel;
                p_dataGridView.DoubleClick += dataGridView_DoubleClick;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Scrolls _newDataGridView by the system's wheel-lines setting on each wheel event,
        /// whichever grid sent it. Example: first row 10 with 3 lines per notch gives 7 on wheel up
        /// and 13 on wheel down; wheel up stops at row 0. Errors are ignored.
        /// </summary>
        private void P_dataGridView_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {                
                int currPos = _newDataGridView.ActiveGrid.FirstOnScreenRowIndex;
                int step = SystemInformation.MouseWheelScrollLines;
                if (e.Delta > 0)
                {
                    _newDataGridView.ActiveGrid.FirstOnScreenRowIndex = Math.Max(0, currPos - step);
                }
                else if (e.Delta < 0)
                {
                    _newDataGridView.ActiveGrid.FirstOnScreenRowIndex = currPos + step;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Grid callback that fills one virtual row; it passes on AddRowObject's result, where
        /// false means the load was cancelled.
        /// </summary>
        private bool dataGridView_event_AddRowsToGridView(DataRow p_dataRow, GridVirtualRowEventArgs e)
        {

            return AddRowObject(p_dataRow,e);
        }

        /// <summary>
        /// Grid callback for the total row count. It repaints dataGridView's header image from
        /// HeaderCheckboxVal and counts all files of the folder in m_params. The count goes to the
        /// presenter's component, through Invoke when the call comes from another thread. On an
        /// error the value reached so far is returned: 0 if the cast or the count failed.
        /// </summary>
        private int dataGridView_event_GetRowsCountOfTable(SuperGridBindingParams p_bindingParams)
        {
            int iReturn = 0;
            try
            {
                SetHeaderCheckBoxImage(this.HeaderCheckboxVal);
                SysFolder objFolder =(SysFolder) m_params.m_obj_Source;
                iReturn = m_objHelper.m_ObjManager.getAllFileCountFromFolder(objFolder);
                if (m_objFSUIComponentPresenter.objFileSystemComponent.InvokeRequired)
                {
                    UpdateFoldercount objUpdateFolderCount = new UpdateFoldercount(m_objFSUIComponentPresenter.objFileSystemComponent.setLabelCountForFolder);
                    m_objFSUIComponentPresenter.objFileSystemComponent.Invoke(objUpdateFolderCount, new object[1] { iReturn });
                }
                else
                {
                    m_objFSUIComponentPresenter.objFileSystemComponent.setLabelCountForFolder(iReturn);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return iReturn;
        }

        /// <summary>
        /// Matches setLabelCountForFolder so the count can be passed through Control.Invoke.
        /// </summary>
        public delegate void UpdateFoldercount(int Cnt);

        /// <summary>
        /// Grid callback for one page: rowsPerPage rows starting at lowerPageBoundary, from the
        /// folder in m_params. It records that folder in m_FolderID, which the selection methods
        /// read when the header is checked. With a sort column name the page comes sorted by that
        /// column in the given order; otherwise the unsorted overload is used. Returns null on
        /// error.
        /// </summary>
        private DataTable dataGridView_event_GetRecordsOfTable(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams)
        {
            DataTable dt_Return = null;
            try
            {
                SysFolder objFolder = (SysFolder)m_params.m_obj_Source; ;
                m_FolderID = objFolder.FolderID;
                string strSortColumn=p_bindingParams.m_objFilterParams.Sort_Column.ColumnName;

                string strSortOrder = p_bindingParams.m_objFilterParams.Sort_Column.sortorder.ToString();

                if (!string.IsNullOrEmpty(strSortColumn))
                {
                    dt_Return = m_objHelper.m_ObjManager.getPageOfFilesForFolder(lowerPageBoundary, rowsPerPage, objFolder.FolderID, strSortColumn, strSortOrder);
                }
                else
                {
                    dt_Return = m_objHelper.m_ObjManager.getPageOfFilesForFolder(lowerPageBoundary, rowsPerPage, objFolder.FolderID);
                }
                // A bool Selected column is inserted as the first column when a page lacks one, so
                // every non-empty page has the same Selected column in front; a page without
                // columns is left as it is.
                if (dt_Return != null && dt_Return.Columns != null && dt_Return.Columns.Count > 0)
                {
                    if (!dt_Return.Columns.Contains("Selected"))
                    {
                        DataColumn objColumn = dt_Return.Columns.Add("Selected", typeof(bool));
                        objColumn.SetOrdinal(0);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return dt_Return;
        }

        /// <summary>
        /// Prepares a fresh grid for p_BindingParams without showing it. It stores the source in
        /// the shared m_params, builds columns and the column map, applies the setup and handlers,
        /// and then binds. BindNewDataGridInUI must be called afterwards to put the grid on screen;
        /// until then the previous grid stays in Panel_Main.
        /// </summary>
        internal void BindDataTableToGridview(object p_BindingParams)
        {
            m_params.m_obj_Source = p_BindingParams;
            // Cleared so rows of the new grid are filled even after an earlier CancelBDOperations.
            _blStopOperation = false;
            _newDataGridView = null;
            _newDataGridView = new SysDataGridView2();
            m_objHelper.AddColsToDataGrid(ref _newDataGridView, out m_ColumnNameAndColIndex);
            InitGridView(_newDataGridView);
            RegisterDataGridviewEvents(_newDataGridView);
            // Binding comes last, after the handlers are attached, so the grid's first count and
            // page requests reach them.
            _newDataGridView.BindDBTableToGridview(m_params);
            _newDataGridView.Dock = DockStyle.Fill;


        }

        /// <summary>
        /// Set by CancelBDOperations and cleared by each new bind; while it is set, AddRowObject
        /// stops filling rows and returns false.
        /// </summary>
        internal bool _blStopOperation = false;

        internal void CancelBDOperations()
        {
            _blStopOperation = true;
        }

        /// <summary>
        /// Folder of the last requested page; getSelectedIds, getSelectedIdsAndPath and the save
        /// item load all of its files when the header is checked.
        /// </summary>
        private FolderID m_FolderID = new FolderID();
        /// <summary>
        /// Grid built by the last BindDataTableToGridview; the wheel, header-image and clear
        /// methods act on it.
        /// </summary>
        private SysDataGridView2 _newDataGridView;

        /// <summary>
        /// Replaces the grid shown in Panel_Main with _newDataGridView. If the panel holds several
        /// SysDataGridView2 controls, only the last one found is removed and disposed. Nothing
        /// happens before a grid has been built or while the panel is empty.
        /// </summary>
        public void BindNewDataGridInUI()
        {
            if (_newDataGridView != null && this.Panel_Main.Controls != null && this.Panel_Main.Controls.Count > 0)
            {
                Control objControl = null;
                foreach (Control objPanelControl in this.Panel_Main.Controls)
                {
                    if (objPanelControl is SysDataGridView2)
                    {
                        objControl = objPanelControl;
                    }
                }
                if (objControl != null)
                {
                    this.Panel_Main.Controls.Remove(objControl);
                    objControl.Dispose();
                }
                this.Panel_Main.Controls.Add(_newDataGridView);
            }
        }

        /// <summary>
        /// Loads the three menu captions in the application language from the resource set named
        /// after SearchUsrCntrl's namespace plus ".FileSystemUIComponent", in the assembly of
        /// FileSystemUIComponent. A failure is logged and the captions stay empty.
        /// </summary>
        private void ReadControlLabelsFromResourceFile()
        {
            try
            {
                SYSLocalLibrary.ClassResourceManager objResourceManager = new SYSLocalLibrary.ClassResourceManager(typeof(TORTEZA.FileSystemUIComponent.SearchUsrCntrl).Namespace + ".FileSystemUIComponent", typeof(TORTEZA.FileSystemUIComponent.FileSystemUIComponent).Assembly);
                _DGVContextMenuStripPreview = objResourceManager.GetString("PREVIEW_LBL_TITLE", Common.AppSettings.AppLanguage);
                _DGVContextMenuStripSave = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXTRACT", Common.AppSettings.AppLanguage);
                _DGVContextMenuStripScan = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_SCAN", Common.AppSettings.AppLanguage);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Passes Helper's extract request on to this control's events and returns the extracted
        /// path, or an empty string when nothing ran. The branches are tried in order: a partial
        /// extract when one is requested and handled, then a full extract when preview was asked
        /// for. Otherwise a file name without a dot gets a full extract followed by loading its
        /// content for preview. Example: "Inbox", not partial and with no preview flag, reaches the
        /// last branch, while "a.txt" under the same flags does nothing.
        /// </summary>
        void m_objHelper_eExtractFile(Common.ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath)
        {
            p_ExtractedFilePath = string.Empty;
            try
            {
                if (eExtractPartialFile != null && p_objExtractParams.blIsPartial)
                {
                    eExtractPartialFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath, true);
                }
                else if (eExtractFile != null && p_objExtractParams.blExtractAndPreview)
                {
                    eExtractFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath);
                }
                else if (p_objExtractParams != null && !string.IsNullOrEmpty(p_objExtractParams.strFileName) && !p_objExtractParams.strFileName.Contains('.'))
                {
                    if (string.IsNullOrEmpty(p_ExtractedFilePath) || !p_objExtractParams.blExtractAndPreview)
                    {
                        if (eExtractFile != null)
                        {
                            eExtractFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath);
                            m_objFSUIComponentPresenter.objViewModelManager.GetFileContentForPreview(p_ExtractedFilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
     
        /// <summary>
        /// Attaches the handler that pushes m_objChkBox's state to every cached row;
        /// UnregisterChkBxEvent removes it again, and ClearGrid wraps its own change between the
        /// two calls.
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
        /// Applies a user change of m_objChkBox to all cached rows through SetCheckedStatus.
        /// </summary>
        private void m_objChkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                
                SetCheckedStatus(m_objChkBox.Checked);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// This method is for adding a row to data grid view
        /// </summary>
        /// <param name="p_dataRow"></param>
        /// <returns></returns>

        public bool AddRowObject(DataRow p_dataRow,GridVirtualRowEventArgs e)
        {
            // Returns false only when the load was cancelled; every other case, including errors,
            // returns true.
            if (_blStopOperation)
            {
                return false;
            }
            try
            {
                GridRow objRow = e.GridRow;
                GridPanel grd = e.GridPanel;
                int intColIndex = -1;

                if (p_dataRow != null)
                {
                    int iABSColIndex = -1;
                    // Values are placed by column name through m_ColumnNameAndColIndex, not by
                    // position, so the data order and the grid order may differ. intColIndex only
                    // counts data columns, and the cancel flag is checked before each column.
                    foreach (DataColumn objColumn in p_dataRow.Table.Columns)
                    {
                        try
                        {
                            if (_blStopOperation)
                            {
                                break;
                            }
                            intColIndex++;
                            if (m_ColumnNameAndColIndex.ContainsKey(objColumn.ColumnName))
                            {
                                m_ColumnNameAndColIndex.TryGetValue(objColumn.ColumnName, out iABSColIndex);
                                Image objImage = null;
                                // The runtime type name decides how a value is shown. Bytes become
                                // an image, Booleans become a check state or a true/false cell,
                                // and anything else is copied as it is. Example: a Byte[]
                                // thumbnail becomes an Image, and an empty one leaves DBNull in
                                // the cell.
                                switch (objColumn.DataType.Name)
                                {
                                    case "Byte[]":
                                        if (p_dataRow[objColumn] != DBNull.Value && p_dataRow[objColumn] != null)
                                        {
                                            objImage = GetImageFromByteArray((byte[])p_dataRow[objColumn]);
                                            objRow.Cells[iABSColIndex].Value =objImage;
                                        }
                                        else
                                        {
                                            objRow.Cells[iABSColIndex].Value = p_dataRow[objColumn];
                                        }
                                        break;
                                    // Decoded the same way as Byte[], so the column must still
                                    // hold a byte array. Anything else fails the cast, the
                                    // per-column catch swallows the error, and the cell stays
                                    // unset.
                                    case "Image":
                                        if (p_dataRow[objColumn] != DBNull.Value && p_dataRow[objColumn] != null)
                                        {
                                            objImage = GetImageFromByteArray((byte[])p_dataRow[objColumn]);
                                            objRow.Cells[iABSColIndex].Value = objImage;
                                        }
                                        else
                                        {
                                            objRow.Cells[iABSColIndex].Value = p_dataRow[objColumn];
                                        }
                                        break;
                                    case "Boolean":
                                        try
                                        {
                                            if (iABSColIndex == 0)
                                            {
                                                // Grid column 0 is the check-box column. A row paged
                                                // in later takes its check state from the header and
                                                // the user's own checks, not from the data. So rows
                                                // scrolled into view after a header click match it.
                                                string strRowId = Convert.ToString(p_dataRow["CompleteId"]);
                                                objRow.Checked = this.HeaderCheckboxVal ? !m_UncheckedRowIds.Contains(strRowId) : m_SelectedRows.ContainsKey(strRowId);
                                            }
                                            else
                                            {
                                                // Any other Boolean column gets an explicit true or
                                                // false. DBNull makes Convert throw, the error is
                                                // swallowed, and the cell is left unset.
                                                if (Convert.ToBoolean(p_dataRow[objColumn]))
                                                {
                                                    objRow.Cells[iABSColIndex].Value = true;
                                                }
                                                else
                                                {
                                                    objRow.Cells[iABSColIndex].Value = false;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        break;
                                    default:
                                        try
                                        {
                                            // Rows whose IsDeleted value reads "true" in any
                                            // letter case get red text in each copied cell. If the
                                            // table has no IsDeleted column, the lookup throws and
                                            // the value is not copied either.
                                            if ("TRUE" == p_dataRow["IsDeleted"].ToString().ToUpper())
                                            {
                                                objRow.Cells[iABSColIndex].CellStyles.Default.TextColor = System.Drawing.Color.Red;

                                            }
                                            objRow.Cells[iABSColIndex].Value = p_dataRow[objColumn];
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        break;

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        
                    }

                    // The icon is chosen from the Name cell after all cells are filled. A row with
                    // no Name value throws here and the error is logged, but true is still
                    // returned.
                    m_objHelper.SetIcon(ref objRow, (objRow.Cells["Name"].Value).ToString());
                }

            }
            catch (IndexOutOfRangeException excIndex)
            {
                LogError(excIndex);
            }
            catch (ArgumentOutOfRangeException excArgIndex)
            {
                LogError(excArgIndex);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return true;
        }

        /// <summary>
        /// Decodes an image from raw bytes, and returns null after logging when the bytes are not a
        /// readable image. The stream stays open, which Image.FromStream needs for as long as the
        /// image is used.
        /// </summary>
        private Image GetImageFromByteArray(byte[] imageBytes)
        {
            Image image = null;
            try
            {
                image = Image.FromStream(new MemoryStream(imageBytes));
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return image;
        }

        /// <summary>
        /// Writes p_bStatus into every cached row of dataGridView, mirrors it on m_objChkBox only
        /// when there is at least one row, and then repaints the grid.
        /// </summary>
        internal void SetCheckedStatus(bool p_bStatus)
        {
            try
            {
                for (int i = 0; i < dataGridView.m_dtCacheSource.Rows.Count; i++)
                {
                    // The column name is a single space; a cache table without that column throws,
                    // and the error is logged with later rows left unchanged.
                    dataGridView.m_dtCacheSource.Rows[i][" "] = p_bStatus;
                }
                if (dataGridView.m_dtCacheSource.Rows.Count > 0)
                {
                    m_objChkBox.Checked = p_bStatus;
                }
                this.dataGridView.Update();
                this.dataGridView.Refresh();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }           
        }

        /// <summary>
        /// Empties _newDataGridView: it removes the rows, sets the virtual row count to 0, drops
        /// the bindings and repaints. Nothing happens before the first bind.
        /// </summary>
        internal void ClearDataView()
        {
            try
            {
                if (_newDataGridView != null)
                {
                    _newDataGridView.Rows.Clear();
                    _newDataGridView.PrimaryGrid.VirtualRowCount = 0;
                    _newDataGridView.ClearBindings();
                    _newDataGridView.Refresh();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Asks dataGridView to refresh from its source; errors are logged.
        /// </summary>
        internal void UpdateDataGrid()
        {
            try
            {
                this.dataGridView.UpdateSysGridView();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Writes the message and then the stack trace as two error entries; a null exception
        /// writes nothing.
        /// </summary>
        private void LogError(Exception p_objExc)
        {
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
        }

        /// <summary>
        /// This method returns the selected Id's in the datagridview
        /// </summary>
        /// <returns></returns>

        internal ArrayList getSelectedIds()
        {
            // With the header checked, the selection is every file of m_FolderID minus
            // m_UncheckedRowIds; otherwise it comes from m_SelectedRows. Stays null if reading
            // fails.
            ArrayList objReturn = null;
            try
            {
                if (this.HeaderCheckboxVal)
                {
                    DataTable dt_allFiles = m_objHelper.m_ObjManager.getAllPageOfFilesForFolder(this.m_FolderID);
                    objReturn = m_objHelper.getSelectedIds(dt_allFiles, this.m_UncheckedRowIds);
                }
                else
                {
                    objReturn =m_objHelper.getSelectedIds(m_SelectedRows,this.m_UncheckedRowIds);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return objReturn;
        }

        /// <summary>
        /// Same rule as getSelectedIds, but the helper pairs each FileID with a path string.
        /// </summary>
        internal List<KeyValuePair<FileID, string>> getSelectedIdsAndPath()
        {
            List<KeyValuePair<FileID, string>> objReturn = null;
            try
            {
                if (this.HeaderCheckboxVal)
                {
                    DataTable dt_allFiles = m_objHelper.m_ObjManager.getAllPageOfFilesForFolder(this.m_FolderID);
                    objReturn = m_objHelper.getSelectedIdsAndPath(dt_allFiles, this.m_UncheckedRowIds);
                }
                else
                {
                    objReturn = m_objHelper.getSelectedIdsAndPath(m_SelectedRows, this.m_UncheckedRowIds);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return objReturn;
        }
        /// <summary>
        /// This method will return the current datasource of the DataGridView
        /// </summary>
        /// <returns></returns>
        internal DataTable getDataSource()
        {
            // Returns dataGridView's own cache table rather than a copy, so changes made by the
            // caller show in that grid's data.
            return dataGridView.m_dtCacheSource;
        }

        internal void ShowImage(string p_strPath)
        {
        }

        /// <summary>
        /// Resets m_objChkBox with its handler detached, so the rows are not rewritten from it,
        /// then empties dataGridView's cached rows and refreshes. The handler is attached again
        /// afterwards.
        /// </summary>
        internal void ClearGrid()
        {
            try
            {
                UnregisterChkBxEvent();
                m_objChkBox.Checked = false;
                registerChkBxEvent();
                if (dataGridView.m_dtCacheSource != null)
                {
                    dataGridView.m_dtCacheSource.Clear();
                }
                dataGridView.UpdateSysGridView();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Sets m_objChkBox without running SetCheckedStatus by removing the handler and adding it
        /// back. Removing a newly created delegate works because delegates for the same method and
        /// target compare equal.
        /// </summary>
        internal void SetTopCheckBoxstatus(bool p_bStatus)
        {
            try
            {
                m_objChkBox.CheckedChanged -= new EventHandler(m_objChkBox_CheckedChanged);
                m_objChkBox.Checked = p_bStatus;
                m_objChkBox.CheckedChanged += new EventHandler(m_objChkBox_CheckedChanged);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }        
        }

        /// <summary>
        /// Previews a row when its Selected state changes; other state changes are ignored.
        /// </summary>
        private void dataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
			try
			{
                if (e.StateChanged == DataGridViewElementStates.Selected)
                {
                    PreviewSelRows(e);
                }

			}
			catch (Exception ex)
			{
                LogError(ex);
            }
        }

        /// <summary>
        /// Shows the file's data view when the presenter can preview the file; otherwise it passes
        /// the path of a "no preview" image to ShowImage, and then repaints the control.
        /// </summary>
        private void PreviewSelRows(DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                // Both the cast and Convert require digit text; a null string converts to 0, while
                // any other text throws and is logged.
                string strId = (string)e.Row.Cells["FileNodeNumber"].Value;
                FileID objID = new FileID();
                string strNoPreviewImagePath = null;
                objID.FileNodeNumber = Convert.ToInt64(strId);
                if (m_objFSUIComponentPresenter.CanPreviewFile(m_objFSUIComponentPresenter.GetFileNameFromID(objID, m_strReaderID)))
                {
                    m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objID, m_strReaderID.ToString());
                    m_objFileDataView.Visible = true;
                    m_objFileDataView.Dock = DockStyle.Fill;
                    m_objFileDataView.m_strReaderID = m_strReaderID;
                }
                else
                {
                    // The image path is built next to the executing assembly: an assembly at
                    // C:\App\x.dll gives C:\App\Images\ followed by NoPrevAvailImageName.
                    strNoPreviewImagePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    strNoPreviewImagePath = strNoPreviewImagePath.Substring(0, strNoPreviewImagePath.LastIndexOf(Path.DirectorySeparatorChar));
                    strNoPreviewImagePath = strNoPreviewImagePath + Path.DirectorySeparatorChar
                        + "Images" + Path.DirectorySeparatorChar + Common.NoPrevAvailImageName;
                    this.ShowImage(strNoPreviewImagePath);
                }
                this.Refresh();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Preview for a given row. A name without a dot is first extracted through eExtractFile,
        /// and the preview result of its content goes to SetMailDataView. When extraction returns
        /// no path, or the name has a dot, the view is set up without that flag. Either way the
        /// view is then shown, filling its parent.
        /// </summary>
        private void PreviewSelRows(DataGridViewRow p_Row)
        {
            try
            {
                string strId = (string)p_Row.Cells["FileNodeNumber"].Value;
                string strFileName = (string)p_Row.Cells["Name"].Value;
                FileID objID = new FileID();
                bool blCanPreview = false;
                string strExtractedFilePath = string.Empty;
                objID.FileNodeNumber = Convert.ToInt64(strId);
                if (!String.IsNullOrEmpty(strFileName) && !strFileName.Contains('.'))
                {                    
                    // eExtractFile needs a subscriber here; without one the call throws and the
                    // error is logged.
                    eExtractFile(objID, strFileName, out strExtractedFilePath);
                    if (!string.IsNullOrEmpty(strExtractedFilePath))
                    {
                        blCanPreview = m_objFSUIComponentPresenter.objViewModelManager.GetFileContentForPreview(strExtractedFilePath);	                    
                        m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objID, m_strReaderID,blCanPreview);
                    }
                    else
                    {
                        m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objID, m_strReaderID);
                    }
                }
                else
                {
                    m_objFSUIComponentPresenter.SetMailDataView(ref m_objFileDataView, objID, m_strReaderID);
                }
                m_objFileDataView.Visible = true;
                m_objFileDataView.Dock = DockStyle.Fill;
                m_objFileDataView.m_strReaderID = m_strReaderID;
                this.Refresh();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private static bool CheckIfAppRunning()
        {
            bool blRunning = false;
            try
            {
                // True when a matching process is found. Any error counts as not running.
                if (System.Diagnostics.Process.GetProcessesByName("MBOXViewer").Length > 0)
                {
                    blRunning = true;
                }
            }
            catch (Exception ex)
            {

            }

            return blRunning;
        }

        private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }

        private void ShowProperties(DataGridViewRow Row)
        {
        }


        /// <summary>
        /// Scan action for the file picked by the last cell click, so m_objFile must already be
        /// set.
        /// </summary>
        private void f_ToolStrpMnuItmScan_Click(object sender, EventArgs e)
        {
            try
            {
                m_objFSUIComponentPresenter.MailFileViewClick(m_objFile, m_strReaderID);
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Preview action. A file larger than MaxFileSizeToPreview gets a warning and nothing is
        /// extracted. Any other file is extracted through eExtractFile and shown in a modal Preview
        /// window, which blocks until it is closed.
        /// </summary>
        private void f_ToolStrpMnuItmPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objFile.ActualSize > Common.AppSettings.MaxFileSizeToPreview)
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, Common.Message.PREVIEW_LARGESIZE_MEESAGE, Choice.OK, IconType.WARNING);
                    return;
                }
                string strExtractedFilePath;
                eExtractFile(m_objFile.FileID, m_objFile.Name, out strExtractedFilePath);
                Preview objPreview = new Preview();
                objPreview.ShowPreview(strExtractedFilePath, m_objFile);
                objPreview.ShowDialog();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Save action, which stops with a purchase message in the demo version. Otherwise it
        /// builds the selection as getSelectedIdsAndPath does and hands it to ExtractFiles. A null
        /// or empty list shows a warning asking the user to select files.
        /// </summary>
        private void f_ToolStrpMnuItm_Click(object sender, EventArgs e)
        {
            try
            {
                List<KeyValuePair<FileID, string>> objFileIds = null;
                if (Common.IsDemoVersion)
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product,
                    m_objFSUIComponentPresenter.GetResourceName("FILESYSTEMUICOMPONENT_PURCHASE_PRO_VERSION"),
                    Common.MessageBoxLinkText, Settings.GetSettingValue("BuyWebsite"),
                    Choice.OK, IconType.WARNING);
                    return;
                }
                if (this.HeaderCheckboxVal)
                {
                    DataTable dt_allFiles = m_objHelper.m_ObjManager.getAllPageOfFilesForFolder(this.m_FolderID);
                    objFileIds = m_objHelper.getSelectedIdsAndPath(dt_allFiles, this.m_UncheckedRowIds);
                }
                else
                {
                    objFileIds = m_objHelper.getSelectedIdsAndPath(m_SelectedRows, this.m_UncheckedRowIds);
                }

                if (objFileIds != null && objFileIds.Count != 0)
                {
                    m_objFSUIComponentPresenter.ExtractFiles(objFileIds);
                }
                else
                {
                    SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, Common.Message.FILESYSTEMUICOMPONENT_EXPORT_SELECT_FILES, Choice.OK, IconType.WARNING);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

        }



        /// <summary>
        /// When any of the three actions is enabled, the clicked row's file is looked up and kept
        /// in m_objFile for the menu handlers. A right click then builds the menu and shows it at
        /// the cursor.
        /// </summary>
        private void dataGridView_CellClick(object sender, GridCellClickEventArgs e)
        {
            try
            {
                string strFileName = Convert.ToString(e.GridCell.GridRow["Name"].Value);
                string strExtension = string.Empty;
                if (Common.AppSettings.IsPreviewEnabled || Common.AppSettings.IsPDF_EDB_OST_Scan_Enabled || Common.AppSettings.IsSaveEnabled)
                {
                    // Reuses the helper's selection code on a one-row dictionary keyed by the file
                    // name, with no unchecked IDs, and takes the first result as the row's FileID.
                    // Example: clicking a row named "a.pdf" gives a list with that row's ID at
                    // index 0.
                    FileID objFileId = (FileID)m_objHelper.getSelectedIds(new Dictionary<string, GridRow> { { strFileName, e.GridCell.GridRow } }, new List<string>())[0];
                    m_objFile = m_objFSUIComponentPresenter.GetFileFromID(objFileId, m_strReaderID);
                    strExtension = Settings.GetExtension(strFileName);
                }
                if (e.MouseEventArgs.Button == MouseButtons.Right)
                {
                    {
                        // A new menu is built on every right click, and the one before it is
                        // released. Each item is added only when its setting is on.
                        if (m_objContextMenuStrip != null)
                        {
                            m_objContextMenuStrip.Dispose();
                        }
                        ContextMenuStrip objContextMenuStrip = m_objContextMenuStrip = new ContextMenuStrip();
                        if (Common.AppSettings.IsPreviewEnabled)
                        {
                            ToolStripMenuItem f_ToolStrpMnuItmPreview = new ToolStripMenuItem(_DGVContextMenuStripPreview);
                            f_ToolStrpMnuItmPreview.Image = Properties.Resources.Search;
                            // Preview is offered only for names that contain none of .edb, .pst or
                            // .ost anywhere and whose extension is listed as previewable. Example:
                            // "mail.pst" never gets it, while "notes.txt" does if its extension is
                            // listed.
                            if (!strFileName.ToLower().Contains(".edb") && !strFileName.ToLower().Contains(".pst") && !strFileName.ToLower().Contains(".ost") && Common._PreviewableExtensions.Contains(strExtension.ToLower()))
                            {
                                f_ToolStrpMnuItmPreview.Click += new EventHandler(this.f_ToolStrpMnuItmPreview_Click);
                                objContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { f_ToolStrpMnuItmPreview });
                            }
                        }
                        if (Common.AppSettings.IsPDF_EDB_OST_Scan_Enabled)
                        {
                            ToolStripMenuItem f_ToolStrpMnuItmScan = new ToolStripMenuItem(_DGVContextMenuStripScan);
                            f_ToolStrpMnuItmScan.Image = Properties.Resources.scanfile;
                            // Scan is offered only for names that contain .edb, .pst or .ost in
                            // any letter case, such as "Archive.PST"; the extension list is not
                            // consulted.
                            if ((strFileName.ToLower().Contains(".edb") || strFileName.ToLower().Contains(".pst") || strFileName.ToLower().Contains(".ost")))
                            {
                                f_ToolStrpMnuItmScan.Click += new EventHandler(this.f_ToolStrpMnuItmScan_Click);
                                objContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { f_ToolStrpMnuItmScan });
                            }
                        }
                        if (Common.AppSettings.IsSaveEnabled)
                        {
                            ToolStripMenuItem f_ToolStrpMnuItmSave = new ToolStripMenuItem(_DGVContextMenuStripSave);
                            f_ToolStrpMnuItmSave.Image = Properties.Resources._292ac2ae;
                            // Save is offered whenever it is enabled, and it acts on the checked
                            // selection, not on the clicked row.
                            f_ToolStrpMnuItmSave.Click += new EventHandler(this.f_ToolStrpMnuItm_Click);
                            objContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { f_ToolStrpMnuItmSave });
                        }
                        objContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
                    }
                }



            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// A double click runs the preview action for the last clicked file, with the same size
        /// limit.
        /// </summary>
        private void dataGridView_DoubleClick(object sender, EventArgs e)
        {
            if (Common.AppSettings.IsPreviewEnabled)
            {
                try
                {
                    f_ToolStrpMnuItmPreview_Click(sender, e);

                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }

        /// <summary>
        /// Keeps the selection collections in step with each row check, keyed by the row's
        /// CompleteId cell, the same key AddRowObject looks up. Checking a row stores it in
        /// m_SelectedRows and removes it from m_UncheckedRowIds; unchecking does the opposite.
        /// </summary>
        private void dataGridView_AfterCheck(object sender, GridAfterCheckEventArgs e)
        {
            try
            {
                GridRow objRow = (GridRow)e.Item;
                string strTempRowId = Convert.ToString(objRow["CompleteId"].Value);
                if (objRow.Checked)
                {
                    if (!m_SelectedRows.ContainsKey(strTempRowId))
                    {
                        m_SelectedRows.Add(strTempRowId, objRow);
                    }
                    else
                    {
                        // An existing entry is removed and added again, so the key holds the
                        // GridRow object that raised this event.
                        m_SelectedRows.Remove(strTempRowId);
                        m_SelectedRows.Add(strTempRowId, objRow);
                    }

                    if (objRow != null && m_UncheckedRowIds.Contains(strTempRowId))
                    {
                        m_UncheckedRowIds.Remove(strTempRowId);
                    }
                }
                else
                {
                    // Unchecking one row shows the header as unchecked but leaves Tag and
                    // HeaderCheckboxVal unchanged. Selection therefore stays "every file in the
                    // folder minus m_UncheckedRowIds". For example, 100 files with the header
                    // checked and 2 rows unchecked give 98 IDs.
                    SetHeaderCheckBoxImageVirtuallyFalse();
                    if (objRow != null && !this.m_UncheckedRowIds.Contains(strTempRowId))
                    {
                        this.m_UncheckedRowIds.Add(strTempRowId);
                    }

                    if (m_SelectedRows.ContainsKey(strTempRowId))
                    {
                        m_SelectedRows.Remove(strTempRowId);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Shows the unchecked image on column 0 of _newDataGridView without changing the stored
        /// header state.
        /// </summary>
        private void SetHeaderCheckBoxImageVirtuallyFalse()
        {
            try
            {
                if (_newDataGridView.PrimaryGrid != null && _newDataGridView.PrimaryGrid.Columns != null && _newDataGridView.PrimaryGrid.Columns.Count > 0)
                {
                    GridColumn objCol = _newDataGridView.PrimaryGrid.Columns[0];
                        objCol.HeaderStyles.Default.Image = Properties.Resources.Unchecked_10x10;
                        objCol.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        // Tag keeps the header state while the image shows unchecked, so the
                        // header state used for selection is kept.
                        objCol.Tag = this.HeaderCheckboxVal;

                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Handles a header click; column 1 is ignored, column 0 toggles all checks, and any other
        /// column drops the single picks.
        /// </summary>
        private void dataGridView_ColumnHeaderClick(object sender, GridColumnHeaderClickEventArgs e)
        {
            try
            {
                // Column 1 has sorting disabled in InitGridView(p_dataGridView), and a header click on
                // it does nothing.
                if (e.GridColumn.ColumnIndex == 1)
                {
                    return;
                }
                // Tag holds the last header state, and a null Tag converts to false, so the first
                // click checks all rows. The new state is applied to _newDataGridView.
                if (e.GridColumn.ColumnIndex == 0)
                {
                    bool blIsChecked=Convert.ToBoolean(e.GridColumn.Tag);
                    HeaderCheckBox_CheckedChanged(!blIsChecked, this._newDataGridView);
                }
                else
                {
                    // Only the rows picked one by one are dropped; m_UncheckedRowIds and the
                    // header state stay as they are.
                    m_SelectedRows.Clear();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #endregion
    }
}
