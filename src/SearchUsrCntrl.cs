/*
 * Builds the Search panel in code: an input strip docked on top and a grid panel filling the rest.
 * The Search button checks that folders are ticked, packs the inputs into a Common.SearchParams
 * and runs the presenter's ProcessSearch on a BackgroundWorker. A grid built by
 * BindDataTableToGridview waits in _newDataGridView until the worker completes, then replaces the
 * shown grid. The grid gets its row count and pages of rows from handlers here, which query with
 * the saved SearchParams. Checks are kept as a header state plus two per-row sets, which
 * getSelectedIds turns into FileIDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools;
using SysFramework.Tools.SysGridView2;
using SysFramework.Tools.SysGridView2.Model;
using SysFramework.Tools.SysTreeView;
using TORTEZA.FileSystemItems;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// The Search panel: part of a file name and a date range, searched in the folders checked in
    /// the search tree; the matching files are listed in a grid like the Explore grid.
    /// </summary>
    public class SearchUsrCntrl : UserControl
    {
        public delegate void SetTreeNodeState(bool p_bChecked);
        public delegate void extractFileHandler(Common.ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath);
        public delegate void extractPartFileHandler(FileID p_objSysFileID, string p_FileName, out string p_ExtractedFilePath, bool p_blIsPartial);
        public event SetTreeNodeState eSetNodeState;
        /// <summary>
        /// The helper's extract requests are forwarded to these two events; with neither
        /// subscribed, the extracted path comes back empty.
        /// </summary>
        public event extractFileHandler eExtractFile;
        public event extractPartFileHandler eExtractPartialFile;

        /// <summary>Date filters shown, and the date column each one searches ("" for none).</summary>
        private static readonly string[,] DATE_FILTERS = { { "Any date", "" }, { "Created", "Created" }, { "Modified", "Modified" }, { "Last Accessed", "LastAccess" } };

        /// <summary>
        /// Builds the grid columns, sets row icons, raises extract requests, and gives access to
        /// m_ObjManager, which runs the search queries.
        /// </summary>
        private readonly Helper m_objHelper = new Helper();
        /// <summary>
        /// The shared presenter instance. Its ReaderIDToSelectedFoldersMap is the folder selection
        /// this control clears, refills and searches.
        /// </summary>
        private readonly FileSystemUIComponentPresenter m_objPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
        /// <summary>
        /// A single worker, so only one search runs at a time.
        /// </summary>
        private readonly BackgroundWorker m_objSearchWorker = new BackgroundWorker();
        private readonly Panel Panel_Grid = new Panel();
        private readonly TextBox txtSearchText = new TextBox();
        private readonly ComboBox cmbDateFilter = new ComboBox();
        private readonly DateTimePicker dtpFrom = new DateTimePicker();
        private readonly DateTimePicker dtpTo = new DateTimePicker();
        private readonly Button btnSearch = new Button();
        private SysDataGridView2 dataGridView;
        /// <summary>
        /// Non-null only between BindDataTableToGridview and the worker's completion, which moves
        /// it into dataGridView.
        /// </summary>
        private SysDataGridView2 _newDataGridView;
        private SysTreeView m_objSearchTreeView;
        private Dictionary<string, int> m_ColumnNameAndColIndex = new Dictionary<string, int>();
        /// <summary>
        /// Null until the first BindDataTableToGridview; every count, page and select-all query
        /// reads it after that.
        /// </summary>
        private Common.SearchParams m_objSearchParams;
        private readonly SuperGridBindingParams m_params = new SuperGridBindingParams();

        /// <summary>Checked result rows by CompleteId, and the rows unchecked after a header check.</summary>
        internal Dictionary<string, GridRow> m_SelectedRows = new Dictionary<string, GridRow>();
        /// <summary>
        /// With the header checked, every result counts as checked except the CompleteIds in
        /// m_UncheckedRowIds. With it unchecked, only the rows in m_SelectedRows count.
        /// </summary>
        internal List<string> m_UncheckedRowIds = new List<string>();
        internal bool HeaderCheckboxVal;

        public SearchUsrCntrl()
        {
            Panel objTop = new Panel { Dock = DockStyle.Top, Height = 64 };
            objTop.Controls.Add(new Label { Text = "File name contains:", Location = new Point(8, 10), AutoSize = true });
            txtSearchText.SetBounds(130, 6, 220, 22);
            objTop.Controls.Add(txtSearchText);
            objTop.Controls.Add(new Label { Text = "Date:", Location = new Point(8, 38), AutoSize = true });
            cmbDateFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDateFilter.SetBounds(130, 34, 110, 22);
            for (int i = 0; i < DATE_FILTERS.GetLength(0); i++)
            {
                cmbDateFilter.Items.Add(DATE_FILTERS[i, 0]);
            }
            objTop.Controls.Add(cmbDateFilter);
            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(250, 34, 110, 22);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.SetBounds(370, 34, 110, 22);
            objTop.Controls.Add(dtpFrom);
            objTop.Controls.Add(dtpTo);
            btnSearch.Text = "Search";
            btnSearch.SetBounds(370, 5, 110, 24);
            btnSearch.Click += btnSearch_Click;
            objTop.Controls.Add(btnSearch);
            Panel_Grid.Dock = DockStyle.Fill;
            // Panel_Grid is added before the top strip because WinForms docks controls from the
            // back of the z-order. objTop, added last, docks first, and the Fill panel takes only
            // the space left below it.
            Controls.Add(Panel_Grid);
            Controls.Add(objTop);

            dataGridView = NewGrid();
            Panel_Grid.Controls.Add(dataGridView);
            m_objHelper.eExtractFile += m_objHelper_eExtractFile;
            // RunWorkerAsync passes the SearchParams to ProcessSearch as the DoWork argument.
            m_objSearchWorker.DoWork += new DoWorkEventHandler(m_objPresenter.ProcessSearch);
            m_objSearchWorker.RunWorkerCompleted += m_objSearchWorker_RunWorkerCompleted;
            ResetInputs();
            Classes.ApplicationFontSettings.Instance().ChangeFont(this);
        }

        /// <summary>Follows the checks of the search tree, which decide where a search looks.</summary>
        public void BindSearchTreeView(SysTreeView p_objTreeView)
        {
            // Unhooking the previous tree first means a rebind, even to the same tree, does not
            // call NodeChecked twice per check.
            if (m_objSearchTreeView != null)
            {
                m_objSearchTreeView.AfterCheck -= SearchTreeView_AfterCheck;
            }
            m_objSearchTreeView = p_objTreeView;
            m_objPresenter.CurrentSearchTreeView = p_objTreeView;
            m_objSearchTreeView.AfterCheck += SearchTreeView_AfterCheck;
        }

        private void SearchTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            m_objPresenter.NodeChecked(e.Node);
        }

        /// <summary>Empties the inputs and results, and takes the checked folders from the tree again.</summary>
        public void ResetSearch()
        {
            // Passing true also resets the text, date filter and pickers.
            ClearDataView(true);
            Common._SearchItemCount = 0;
            // The folder map is emptied, then rebuilt by replaying NodeChecked for every checked
            // node, so it matches the tree as it is now.
            m_objPresenter.ReaderIDToSelectedFoldersMap.Clear();
            if (m_objSearchTreeView != null)
            {
                RecordCheckedNodes(m_objSearchTreeView.Nodes);
            }
        }

        private void RecordCheckedNodes(TreeNodeCollection p_objNodes)
        {
            foreach (TreeNode objNode in p_objNodes)
            {
                if (objNode.Checked)
                {
                    m_objPresenter.NodeChecked(objNode);
                }
                // Children are visited whether or not their parent is checked, so a checked folder
                // under an unchecked one is still recorded. The walk is depth-first, parent before
                // children.
                RecordCheckedNodes(objNode.Nodes);
            }
        }

        private void ResetInputs()
        {
            txtSearchText.Text = string.Empty;
            cmbDateFilter.SelectedIndex = 0;
            dtpFrom.Value = DateTime.Today;
            // With a date filter chosen and both pickers left on today, the search covers today
            // only, because the Search button extends To to the end of the day.
            dtpTo.Value = DateTime.Today;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // A click during a running search is ignored; RunWorkerAsync on a busy worker would
            // throw InvalidOperationException.
            if (m_objSearchWorker.IsBusy)
            {
                return;
            }
            if (!m_objPresenter.CheckIfAnyFolderSelected())
            {
                SysUtil.ShowAlert(Common.AppSettings.Company, Common.AppSettings.Product, "Please check the folders to search in.", Choice.OK, IconType.WARNING);
                return;
            }
            Common.SearchParams objParams = new Common.SearchParams();
            // The presenter's dictionary itself is stored, not a copy. Later tree checks or
            // ResetSearch therefore change the folders that later page queries of this search use.
            objParams.ReaderIDToSelectedFoldersMap = m_objPresenter.ReaderIDToSelectedFoldersMap;
            objParams.TextToSearch = txtSearchText.Text.Trim();
            // Column 1 of the chosen filter row becomes FilterType, so Any date gives an empty
            // FilterType and Last Accessed gives LastAccess.
            objParams.FilterType = DATE_FILTERS[cmbDateFilter.SelectedIndex, 1];
            objParams.From = dtpFrom.Value.Date;
            // To covers the whole chosen day. A To day D at 14:20 becomes D 00:00, then D+1 00:00,
            // then one tick earlier, D 23:59:59.9999999. From is cut to midnight, so both ends are
            // inclusive.
            objParams.To = dtpTo.Value.Date.AddDays(1).AddTicks(-1);
            m_objPresenter.objFileSystemComponent.setLabelLoadingForSearchResult();
            m_objSearchWorker.RunWorkerAsync(objParams);
        }

        private void m_objSearchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When no new grid was built, the old grid stays and only the count label is updated.
            if (_newDataGridView != null)
            {
                // The old grid is removed before the new one is added, so the panel holds one grid
                // at a time.
                Panel_Grid.Controls.Remove(dataGridView);
                dataGridView.Dispose();
                dataGridView = _newDataGridView;
                _newDataGridView = null;
                Panel_Grid.Controls.Add(dataGridView);
            }
            m_objPresenter.objFileSystemComponent.setLabelCountForSearchResult(Common._SearchItemCount);
        }

        /// <summary>
        /// Builds the result grid of a search (a Common.SearchParams) off-screen; the search
        /// worker's completion shows it. Common._SearchItemCount gets the number of results.
        /// </summary>
        public void BindDataTableToGridview(object p_BindingParams)
        {
            // The cast throws InvalidCastException for anything but a Common.SearchParams.
            m_objSearchParams = (Common.SearchParams)p_BindingParams;
            m_params.m_obj_Source = m_objSearchParams;
            // Check state belongs to the previous results, so it is cleared and the header state
            // set to unchecked before the new grid binds.
            m_SelectedRows.Clear();
            m_UncheckedRowIds.Clear();
            HeaderCheckboxVal = false;
            _newDataGridView = NewGrid();
            _newDataGridView.BindDBTableToGridview(m_params);
        }

        private SysDataGridView2 NewGrid()
        {
            SysDataGridView2 objGrid = new SysDataGridView2();
            objGrid.Dock = DockStyle.Fill;
            objGrid.BackColor = Color.White;
            // The grid gets its row count, its pages of records and each row's cell values through
            // the three handlers hooked below.
            objGrid.GridMode = SysFramework.Tools.SysGridView2.Enumerators.Mode.VLIST;
            m_objHelper.AddColsToDataGrid(ref objGrid, out m_ColumnNameAndColIndex);
            objGrid.PrimaryGrid.CheckBoxes = true;
            objGrid.PrimaryGrid.ShowRowHeaders = false;
            // Neither column 0, the check column whose header click toggles every row, nor column
            // 1 can be sorted.
            objGrid.PrimaryGrid.Columns[0].ColumnSortMode = ColumnSortMode.None;
            objGrid.PrimaryGrid.Columns[1].ColumnSortMode = ColumnSortMode.None;
            SetHeaderCheckBoxImage(objGrid, false);
            objGrid.event_GetRowsCountOfTable += dataGridView_event_GetRowsCountOfTable;
            objGrid.event_GetRecordsOfTable += dataGridView_event_GetRecordsOfTable;
            objGrid.event_AddRowsToGridView += dataGridView_event_AddRowsToGridView;
            objGrid.AfterCheck += dataGridView_AfterCheck;
            objGrid.ColumnHeaderClick += dataGridView_ColumnHeaderClick;
            return objGrid;
        }

        private List<long> SelectedFolderNodes()
        {
            List<long> lstNodes = new List<long>();
            // Reader ids are dropped: the folder lists of all readers are flattened into one list
            // of node numbers. For example, {r1: [A, B], r2: [C]} gives the node numbers of A, B
            // and C. A list entry that is not a SysFolder makes the cast throw.
            foreach (List<object> lstFolders in m_objSearchParams.ReaderIDToSelectedFoldersMap.Values)
            {
                foreach (object objFolder in lstFolders)
                {
                    lstNodes.Add(((SysFolder)objFolder).FolderID.FolderNodeNumber);
                }
            }
            return lstNodes;
        }

        private int dataGridView_event_GetRowsCountOfTable(SuperGridBindingParams p_bindingParams)
        {
            try
            {
                Common._SearchItemCount = m_objHelper.m_ObjManager.getSearchResultCount(SelectedFolderNodes(), m_objSearchParams.TextToSearch,
                    m_objSearchParams.FilterType, m_objSearchParams.From, m_objSearchParams.To);
            }
            catch (Exception ex)
            {
                // A failing count query is logged and reported as 0 results.
                Common._SearchItemCount = 0;
                Common.LogFile.Error(ex);
            }
            return Common._SearchItemCount;
        }

        private DataTable dataGridView_event_GetRecordsOfTable(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams)
        {
            try
            {
                // lowerPageBoundary is the first result row and rowsPerPage the number of rows
                // wanted. The grid's current sort column name and order are passed as text.
                return m_objHelper.m_ObjManager.getPageOfSearchResult(lowerPageBoundary, rowsPerPage, SelectedFolderNodes(), m_objSearchParams.TextToSearch,
                    m_objSearchParams.FilterType, m_objSearchParams.From, m_objSearchParams.To,
                    p_bindingParams.m_objFilterParams.Sort_Column.ColumnName, p_bindingParams.m_objFilterParams.Sort_Column.sortorder.ToString());
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex);
                // A failing page query is logged and gives null rather than throwing into the
                // grid.
                return null;
            }
        }

        /// <summary>Fills a result row by column name; deleted files in red; checked as the header is.</summary>
        private bool dataGridView_event_AddRowsToGridView(DataRow p_dataRow, GridVirtualRowEventArgs e)
        {
            GridRow objRow = e.GridRow;
            // true.Equals is true only for a boxed bool true, so DBNull, null, 1 or the text
            // "True" show the row as not deleted.
            bool blDeleted = true.Equals(p_dataRow["IsDeleted"]);
            foreach (DataColumn objColumn in p_dataRow.Table.Columns)
            {
                int intIndex;
                // Skipped: data columns the grid has no column for, anything mapped to column 0
                // (the check column), and byte[] values, which are not shown as cell text.
                if (!m_ColumnNameAndColIndex.TryGetValue(objColumn.ColumnName, out intIndex) || intIndex == 0 || p_dataRow[objColumn] is byte[])
                {
                    continue;
                }
                objRow.Cells[intIndex].Value = p_dataRow[objColumn];
                if (blDeleted)
                {
                    objRow.Cells[intIndex].CellStyles.Default.TextColor = Color.Red;
                }
            }
            // Check state is derived, not stored per row. A row coming into view is checked only
            // when the header is checked and its CompleteId has not been unchecked since.
            objRow.Checked = HeaderCheckboxVal && !m_UncheckedRowIds.Contains(Convert.ToString(p_dataRow["CompleteId"]));
            m_objHelper.SetIcon(ref objRow, Convert.ToString(p_dataRow["Name"]));
            return true;
        }

        private void dataGridView_AfterCheck(object sender, GridAfterCheckEventArgs e)
        {
            GridRow objRow = (GridRow)e.Item;
            string strRowId = Convert.ToString(objRow["CompleteId"].Value);
            // Removing the id from both collections first means a row is never in both, and Add
            // cannot hit a duplicate key.
            m_SelectedRows.Remove(strRowId);
            m_UncheckedRowIds.Remove(strRowId);
            if (objRow.Checked)
            {
                m_SelectedRows.Add(strRowId, objRow);
            }
            else
            {
                m_UncheckedRowIds.Add(strRowId);
            }
        }

        private void dataGridView_ColumnHeaderClick(object sender, GridColumnHeaderClickEventArgs e)
        {
            if (e.GridColumn.ColumnIndex == 0)
            {
                // Tag holds the header's current state. Convert.ToBoolean(null) is false, so an
                // unset Tag counts as unchecked and the click checks everything.
                SetCheckedStatus(!Convert.ToBoolean(e.GridColumn.Tag));
            }
        }

        private void m_objHelper_eExtractFile(Common.ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath)
        {
            p_ExtractedFilePath = string.Empty;
            // A partial request with no partial subscriber falls through to eExtractFile with the
            // full parameters.
            if (p_objExtractParams.blIsPartial && eExtractPartialFile != null)
            {
                eExtractPartialFile(p_objExtractParams.objFileID, p_objExtractParams.strFileName, out p_ExtractedFilePath, true);
            }
            else if (eExtractFile != null)
            {
                eExtractFile(p_objExtractParams, out p_ExtractedFilePath);
            }
        }

        /// <summary>The FileIDs of the checked results.</summary>
        public ArrayList getSelectedIds()
        {
            if (HeaderCheckboxVal && m_objSearchParams != null)
            {
                // With the header checked, the selection means every result. All rows are fetched
                // unsorted from row 0 with int.MaxValue as the page size, and the unchecked ids
                // are dropped from them.
                DataTable dtAll = m_objHelper.m_ObjManager.getPageOfSearchResult(0, int.MaxValue, SelectedFolderNodes(), m_objSearchParams.TextToSearch,
                    m_objSearchParams.FilterType, m_objSearchParams.From, m_objSearchParams.To, null, null);
                return m_objHelper.getSelectedIds(dtAll, m_UncheckedRowIds);
            }
            return m_objHelper.getSelectedIds(m_SelectedRows, m_UncheckedRowIds);
        }

        /// <summary>Checks or unchecks every result.</summary>
        public void SetCheckedStatus(bool p_bStatus)
        {
            HeaderCheckboxVal = p_bStatus;
            // Checking or unchecking all discards every per-row exception before the grid redraws.
            m_SelectedRows.Clear();
            m_UncheckedRowIds.Clear();
            SetHeaderCheckBoxImage(p_bStatus);
            dataGridView.UpdateSysGridView();
        }

        public void SetHeaderCheckBoxImage(bool p_blChecked)
        {
            // Targets the shown grid; NewGrid uses the static overload on a grid not yet shown.
            SetHeaderCheckBoxImage(dataGridView, p_blChecked);
        }

        private static void SetHeaderCheckBoxImage(SysDataGridView2 p_objGrid, bool p_blChecked)
        {
            GridColumn objColumn = p_objGrid.PrimaryGrid.Columns[0];
            objColumn.HeaderStyles.Default.Image = p_blChecked ? Properties.Resources.Checked_10x10 : Properties.Resources.Unchecked_10x10;
            objColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
            objColumn.Tag = p_blChecked;
        }

        public void UpdateDataGrid()
        {
            dataGridView.UpdateSysGridView();
        }

        /// <summary>Empties the result grid.</summary>
        public void ClearDataView()
        {
            dataGridView.ClearBindings();
            dataGridView.Rows.Clear();
            m_SelectedRows.Clear();
            m_UncheckedRowIds.Clear();
            // HeaderCheckboxVal and the header image are left as they were; ClearGrid resets those
            // too.
            dataGridView.Refresh();
        }

        /// <summary>Empties the result grid and, when p_blResetInputs is set, the search inputs too.</summary>
        public void ClearDataView(bool p_blResetInputs)
        {
            ClearDataView();
            if (p_blResetInputs)
            {
                ResetInputs();
            }
        }

        /// <summary>Empties the result grid and unchecks its header.</summary>
        public void ClearGrid()
        {
            HeaderCheckboxVal = false;
            SetHeaderCheckBoxImage(false);
            ClearDataView();
        }
    }
}
