/*
 * Gathers the user-interface plumbing for a file-system browser. It builds the columns of several
 * grid controls and the matching DataTable, fills rows from SysFile objects with an icon, dates
 * and a size in KB, and turns checked grid rows or tree nodes back into FileID and FolderID lists.
 * Previewing runs through the eExtractFile event: the helper fills a Common.ExtractFileParams from
 * the selected row, raises the event so an attached handler produces the file and returns its
 * path, then checks that file's leading bytes or opens a Preview dialog on it. RemoveAllFiles
 * empties the TempFolder beside the assembly before most extractions. Nearly every entry point
 * catches its own exceptions and passes them to LogError, so failures show up as empty, default or
 * partial results rather than as thrown exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using TORTEZA.FileSystemUIComponent.IconHelper;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools;
using SysFramework.Tools.SysDataGridView;
using SysFramework.Tools.SysGridView2;
using SysFramework.Tools.SysTreeView;
using System.Drawing;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// Shared state is small: objPreview and m_ObjManager. Each method otherwise works only on the
    /// grid, table, row or tree passed in. The extraction methods raise eExtractFile, so a handler
    /// must be attached before they run. Without one the raise throws, the error is logged, and the
    /// method returns false.
    /// </summary>
    internal class Helper
    {
        /// <summary>
        /// January starts at 1 and the rest follow in order, so each member's value equals
        /// DateTime.Month for that month. GetMonthString switches on the same numbering.
        /// </summary>
        private enum MonthsEnum
        {
            January = 1,
            February,
            March,
            April,
            May,
            June,
            July,
            August,
            September,
            October,
            November,
            December
        }

        private sealed class MonthsClass
        {
        }

        /// <summary>
        /// Selects the branch taken in addColumnsToGrid. That method builds columns for String,
        /// Image, CheckBox, DateTime and Double, and adds no column for Progressbar or LinkLabel.
        /// </summary>
        internal enum ColumnType
        {
            String,
            Image,
            CheckBox,
            DateTime,
            Double,
            Progressbar,
            LinkLabel
        }

        /// <summary>
        /// Chooses the layout in ConvertDateTimeFormat. Default uses DateTime.ToString in the
        /// current culture; the other value spells out the month name and uses a 12-hour clock
        /// built by ConvertTime.
        /// </summary>
        private enum DateTimeConvention
        {
            Default,
            DateTimeNotationInTheUnitedStates
        }

        /// <summary>
        /// Image cell editor used by the Image branch of addColumnsToGrid. The grid builds it from
        /// that column's two EditorParams, which line up with this constructor's image list and
        /// size mode arguments.
        /// </summary>
        private class MyGridImageEditControl : GridImageEditControl
        {
            public MyGridImageEditControl(ImageList imageList, ImageSizeMode sizeMode)
            {
                base.ImageList = imageList;
                base.ImageSizeMode = sizeMode;
            }
        }

        /// <summary>
        /// Signature for a callback that receives a file path together with the SysFile it belongs
        /// to.
        /// </summary>
        internal delegate void ShowPreview(string p_strpath, SysFile p_sysFile);

        /// <summary>
        /// Signature of eExtractFile. Callers pass a filled params object and read back, through
        /// the out string, the path of the file the handler produced. PreviewSelRows treats an
        /// empty path as nothing extracted and falls back to a placeholder image.
        /// </summary>
        internal delegate void extractFileHandler(Common.ExtractFileParams p_objExtractParams, out string p_ExtractedFilePath);

        private Icon DeletedFileIcon;

        /// <summary>
        /// Holds the last Preview dialog opened by ShowFilePreview or PreviewSelRows. Each preview
        /// replaces it with a new instance, and ShowDialog blocks the caller until the user closes
        /// it.
        /// </summary>
        private Preview objPreview;

        /// <summary>
        /// Created once in the constructor. It is public, so code outside this class can reach the
        /// DataBaseManager through it.
        /// </summary>
        public DataBaseManager m_ObjManager;

        /// <summary>
        /// Win32 call that writes into lpTargetPath the device path mapped to a DOS device name
        /// such as "C:". ucchMax is the buffer size in characters. GetMountPoint ignores the
        /// returned count and only inspects the text left in the buffer.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

        /// <summary>
        /// Raised to have a file extracted. If several handlers are attached, the out path comes
        /// from the last one to run, as with any multicast delegate that has an out parameter.
        /// </summary>
        internal event extractFileHandler eExtractFile;

        public Helper()
        {
            m_ObjManager = new DataBaseManager();
        }

        /// <summary>
        /// Overlays a caller-supplied CheckBox on the header cell of column 0. Row index -1 asks
        /// GetCellDisplayRectangle for the column header, and cutOverflow trims the rectangle to
        /// the part that is actually visible.
        /// </summary>
        internal void addCheckBox(ref CheckBox ckBox, ref SysDataGridView p_DataGridView)
        {
            try
            {
                System.Drawing.Rectangle rectangle = p_DataGridView.GetCellDisplayRectangle(0, -1, cutOverflow: true);
                ckBox.Size = new Size(18, 18);
                ckBox.BackColor = Color.Transparent;
                ckBox.Location = rectangle.Location;
                // The 8 and 2 pixel offsets place the 18x18 box inside the header cell instead of
                // on its top-left corner. If the header is not displayed, the rectangle is empty
                // and the box lands at (8, 2) in grid coordinates.
                ckBox.Location = new Point(rectangle.Location.X + 8, rectangle.Location.Y + 2);
                // The box becomes a child control of the grid, so it is drawn over the grid.
                // Nothing here moves it again when columns are resized or scrolled.
                p_DataGridView.Controls.Add(ckBox);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Same placement as the SysDataGridView overload, but for a SysPropertyGridView. Any
        /// failure is logged and the box is left unattached.
        /// </summary>
        internal void addCheckBox(ref CheckBox ckBox, ref SysPropertyGridView p_DataGridView)
        {
            try
            {
                System.Drawing.Rectangle rectangle = p_DataGridView.GetCellDisplayRectangle(0, -1, cutOverflow: true);
                ckBox.Size = new Size(18, 18);
                ckBox.BackColor = Color.Transparent;
                ckBox.Location = rectangle.Location;
                ckBox.Location = new Point(rectangle.Location.X + 8, rectangle.Location.Y + 2);
                p_DataGridView.Controls.Add(ckBox);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Writes the message and then the stack trace as two separate error entries; a null
        /// exception writes nothing. Almost every method here funnels its exceptions to this
        /// method, so the log is the only sign that a method returned a default value after a
        /// failure.
        /// </summary>
        private void LogError(Exception p_objExc)
        {
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

        /// <summary>
        /// Replaces every character returned by Path.GetInvalidPathChars with '_'. Colons and
        /// directory separators are not in that set, so a full path keeps its structure. A null
        /// input throws on Replace; the error is logged and null is returned. PreviewSelRows uses
        /// this on a source file name to form a folder name.
        /// </summary>
        internal string removeInvalidPathChars(string p_inputStr)
        {
            try
            {
                char[] invalidPathChars = Path.GetInvalidPathChars();
                foreach (char c in invalidPathChars)
                {
                    p_inputStr = p_inputStr.Replace(c, '_');
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return p_inputStr;
        }

        /// <summary>
        /// Builds the columns meant to bind to the table made by initFilesTable. Each column's
        /// DataPropertyName is its own name, so these names must match the table's column names
        /// exactly. The selection column, named with a single space, is added only outside VHDX
        /// viewer mode, just as in initFilesTable.
        /// </summary>
        internal void AddColsToDataGrid(ref SysPropertyGridView p_dataGrid)
        {
            try
            {
                if (!Common.AppSettings.IsViewerVHDX)
                {
                    addCheckBoxColumn(p_dataGrid, " ", p_bVisible: true);
                }
                addImageColumn(p_dataGrid, "Type", visible: true);
                // IsDeleted is bound but hidden. addCheckBoxColumn also passes its name to
                // ReadDTColumnName.
                addCheckBoxColumn(p_dataGrid, "IsDeleted", p_bVisible: false);
                addTextBoxColumn(p_dataGrid, "Name", visible: true);
                addTextBoxColumn(p_dataGrid, "Created Date", visible: true);
                addTextBoxColumn(p_dataGrid, "Modified Date", visible: true);
                addTextBoxColumn(p_dataGrid, "Last Accessed Date", visible: true);
                addTextBoxColumn(p_dataGrid, "Size (KB)", visible: true);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Creates a bool column that is 25 pixels wide, centred, not resizable and not sortable.
        /// The column is added to the grid before the IsDeleted name test below, so
        /// ReadDTColumnName is only set once the column already exists in the grid.
        /// </summary>
        internal void addCheckBoxColumn(SysPropertyGridView p_dataGrid, string ColumnName, bool p_bVisible)
        {
            try
            {
                DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
                dataGridViewCheckBoxColumn.ValueType = typeof(bool);
                dataGridViewCheckBoxColumn.Name = ColumnName;
                dataGridViewCheckBoxColumn.Visible = p_bVisible;
                dataGridViewCheckBoxColumn.Width = 25;
                dataGridViewCheckBoxColumn.DataPropertyName = ColumnName;
                dataGridViewCheckBoxColumn.HeaderText = ColumnName;
                dataGridViewCheckBoxColumn.Name = ColumnName;
                dataGridViewCheckBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
                dataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                p_dataGrid.Columns.Add(dataGridViewCheckBoxColumn);
                // This is an ordinal, case-sensitive match. Only the exact name IsDeleted sets
                // ReadDTColumnName; other check-box columns, including the selection column, leave
                // it unchanged.
                if (!string.IsNullOrEmpty(ColumnName) && ColumnName.Equals("IsDeleted"))
                {
                    p_dataGrid.ReadDTColumnName = ColumnName;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Adds a read-only, non-sortable text column. The same string serves as name, header text
        /// and DataPropertyName, so binding picks the DataTable column with that name and the
        /// header shows it verbatim, for example "Size (KB)".
        /// </summary>
        internal void addTextBoxColumn(SysPropertyGridView p_dataGrid, string ColumnName, bool visible)
        {
            try
            {
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn.Name = ColumnName;
                dataGridViewTextBoxColumn.Visible = visible;
                dataGridViewTextBoxColumn.DataPropertyName = ColumnName;
                dataGridViewTextBoxColumn.HeaderText = ColumnName;
                dataGridViewTextBoxColumn.Name = ColumnName;
                dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridViewTextBoxColumn.ReadOnly = true;
                p_dataGrid.Columns.Add(dataGridViewTextBoxColumn);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Adds a link column bound by name. Unlike the other column builders, it leaves sorting
        /// and read-only at their DataGridView defaults.
        /// </summary>
        internal void addLinkColumn(SysPropertyGridView p_dataGrid, string ColumnName, bool visible)
        {
            try
            {
                DataGridViewLinkColumn dataGridViewLinkColumn = new DataGridViewLinkColumn();
                dataGridViewLinkColumn.Name = ColumnName;
                dataGridViewLinkColumn.Visible = visible;
                dataGridViewLinkColumn.DataPropertyName = ColumnName;
                dataGridViewLinkColumn.HeaderText = ColumnName;
                dataGridViewLinkColumn.Name = ColumnName;
                p_dataGrid.Columns.Add(dataGridViewLinkColumn);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        internal void addImageColumn(SysPropertyGridView p_dataGrid, string ColumnName, bool visible)
        {
            try
            {
                // valuesAreIcons: true makes the column treat its cell values as Icon objects,
                // which matches the Icon type declared for the Type column in initFilesTable.
                DataGridViewImageColumn dataGridViewImageColumn = new DataGridViewImageColumn(valuesAreIcons: true);
                dataGridViewImageColumn.Name = ColumnName;
                dataGridViewImageColumn.Visible = visible;
                dataGridViewImageColumn.DataPropertyName = ColumnName;
                dataGridViewImageColumn.HeaderText = ColumnName;
                dataGridViewImageColumn.Name = ColumnName;
                dataGridViewImageColumn.ValueType = typeof(Icon);
                p_dataGrid.Columns.Add(dataGridViewImageColumn);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Replaces the caller's reference with a new, empty DataTable and defines its columns; the
        /// caller's previous table is neither cleared nor touched. These column names are the keys
        /// used by AddRow, DataBindingComplete and the grid column builders. The single-space
        /// selection column exists only outside VHDX viewer mode.
        /// </summary>
        internal void initFilesTable(ref DataTable p_dataTable)
        {
            try
            {
                p_dataTable = new DataTable();
                if (!Common.AppSettings.IsViewerVHDX && !p_dataTable.Columns.Contains(" "))
                {
                    p_dataTable.Columns.Add(" ", typeof(bool));
                }
                if (!p_dataTable.Columns.Contains("Type"))
                {
                    p_dataTable.Columns.Add("Type", typeof(Icon));
                }
                if (!p_dataTable.Columns.Contains("IsDeleted"))
                {
                    p_dataTable.Columns.Add("IsDeleted", typeof(bool));
                }
                if (!p_dataTable.Columns.Contains("Name"))
                {
                    p_dataTable.Columns.Add("Name", typeof(string));
                }
                if (!p_dataTable.Columns.Contains("Created Date"))
                {
                    p_dataTable.Columns.Add("Created Date", typeof(DateTime));
                }
                if (!p_dataTable.Columns.Contains("Modified Date"))
                {
                    p_dataTable.Columns.Add("Modified Date", typeof(DateTime));
                }
                if (!p_dataTable.Columns.Contains("Last Accessed Date"))
                {
                    p_dataTable.Columns.Add("Last Accessed Date", typeof(DateTime));
                }
                if (!p_dataTable.Columns.Contains("Size (KB)"))
                {
                    // Size (KB) is typed as long, so it holds the whole-kilobyte values computed
                    // by AddRow.
                    p_dataTable.Columns.Add("Size (KB)", typeof(long));
                }
                if (!p_dataTable.Columns.Contains("File Path"))
                {
                    p_dataTable.Columns.Add("File Path", typeof(string));
                }
                if (!p_dataTable.Columns.Contains("FileNodeNumber"))
                {
                    // FileNodeNumber is stored as text. The preview and extraction methods read it
                    // back as a string and convert it with Convert.ToInt64.
                    p_dataTable.Columns.Add("FileNodeNumber", typeof(string));
                }
                if (!p_dataTable.Columns.Contains("ReaderID"))
                {
                    p_dataTable.Columns.Add("ReaderID", typeof(string));
                }
                if (!p_dataTable.Columns.Contains("ParentFolderNodeNumber"))
                {
                    // Despite its name, this column holds FolderID objects. AddRow stores the
                    // whole ParentFolderID here, and PreviewSelRows casts the cell back to
                    // FolderID.
                    p_dataTable.Columns.Add("ParentFolderNodeNumber", typeof(FolderID));
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Adjusts columns after the grid has bound to the files table. It fixes narrow widths for
        /// the selection, Type and IsDeleted columns, blanks the Type header, and hides
        /// FileNodeNumber and ReaderID. Those hidden columns stay bound, so ExtractIfMailFile and
        /// the preview methods can still read FileNodeNumber from the row's cells.
        /// </summary>
        internal void DataBindingComplete(ref SysPropertyGridView p_dataGrid)
        {
            try
            {
                foreach (DataGridViewColumn column in p_dataGrid.Columns)
                {
                    if (" " == column.Name)
                    {
                        column.Width = 30;
                    }
                    if ("Type" == column.Name)
                    {
                        column.HeaderText = string.Empty;
                        column.Width = 30;
                    }
                    if ("IsDeleted" == column.Name)
                    {
                        column.Width = 45;
                    }
                    if ("FileNodeNumber" == column.Name || "ReaderID" == column.Name)
                    {
                        column.Visible = false;
                    }
                }
                // Refresh repaints the grid so the new widths and visibility take effect at once.
                p_dataGrid.Refresh();
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Appends one row for a SysFile, taking the reader ID from the caller rather than from the
        /// file's FileID. The ReaderID cell is written only when the table has that column.
        /// </summary>
        internal void AddRow(ref DataTable filesTable, SysFile p_objFile, bool p_bSelNodeStatus, string p_strReaderID)
        {
            long lngSizeInKB = 0L;
            try
            {
                DataRow dataRow = filesTable.NewRow();
                dataRow[" "] = p_bSelNodeStatus;
                // SetIcon chooses the Type icon from the name's extension before any other cell is
                // filled. A failure there is logged inside SetIcon and the row is still built.
                SetIcon(ref dataRow, p_objFile.Name);
                dataRow["Name"] = p_objFile.Name;
                dataRow["Created Date"] = p_objFile.Created;
                dataRow["Modified Date"] = p_objFile.Modified;
                dataRow["Last Accessed Date"] = p_objFile.LastAccess;
                // Integer division truncates to whole kilobytes: 5000 bytes gives 4, and anything
                // under 1024 bytes gives 0.
                lngSizeInKB = p_objFile.ActualSize / 1024;
                // A zero result is stored as 1 KB, so small files never display as 0. An empty
                // file shows 1 as well.
                if (lngSizeInKB == 0L)
                {
                    dataRow["Size (KB)"] = 1L;
                }
                else
                {
                    dataRow["Size (KB)"] = lngSizeInKB;
                }
                dataRow["IsDeleted"] = p_objFile.Deleted;
                dataRow["FileNodeNumber"] = p_objFile.FileID.FileNodeNumber;
                if (filesTable.Columns.Contains("ReaderID"))
                {
                    dataRow["ReaderID"] = p_strReaderID;
                }
                dataRow["ParentFolderNodeNumber"] = p_objFile.FileID.ParentFolderID;
                // The row joins the table only when every assignment above has succeeded. An
                // exception leaves the table unchanged and is logged.
                filesTable.Rows.Add(dataRow);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Takes the text from the last dot onward, lower-cases it and maps it to one of the
        /// ResourceIcons; for example, "Report.Final.DOCX" yields ".docx" and the Word icon. A name
        /// with no dot leaves the extension null, and a null switch value falls through to default,
        /// giving the Others icon.
        /// </summary>
        internal void SetIcon(ref DataRow p_Row, string p_strFileName)
        {
            string strExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strFileName) && p_strFileName.Contains("."))
                {
                    strExtension = p_strFileName.Substring(p_strFileName.LastIndexOf("."));
                }
                if (!string.IsNullOrEmpty(strExtension))
                {
                    strExtension = strExtension.ToLower();
                }
                IconReader.GetFileIcon(strExtension, IconReader.IconSize.Small, linkOverlay: false).Dispose();
                // Several extensions share one icon, for instance .csv with the spreadsheet
                // formats and .rtf with the word-processor formats. Extensions not listed, such as
                // .tif, get the Others icon.
                switch (strExtension)
                {
                    case ".accdb":
                    case ".mdb":
                        p_Row["Type"] = Common.ResourceIcons.Access;
                        break;
                    case ".txt":
                        p_Row["Type"] = Common.ResourceIcons.Text;
                        break;
                    case ".bat":
                        p_Row["Type"] = Common.ResourceIcons.Bat;
                        break;
                    case ".bmp":
                    case ".ico":
                    case ".png":
                    case ".gif":
                    case ".jpe":
                    case ".jpg":
                    case ".jpeg":
                    case ".jfif":
                    case ".tiff":
                    case ".dib":
                        p_Row["Type"] = Common.ResourceIcons.Images;
                        break;
                    case ".xls":
                    case ".xlsx":
                    case ".csv":
                        p_Row["Type"] = Common.ResourceIcons.Excel;
                        break;
                    case ".doc":
                    case ".docx":
                    case ".rtf":
                        p_Row["Type"] = Common.ResourceIcons.Word;
                        break;
                    case ".ppt":
                    case ".pptx":
                        p_Row["Type"] = Common.ResourceIcons.PowerPoint;
                        break;
                    case ".pst":
                        p_Row["Type"] = Common.ResourceIcons.Pst;
                        break;
                    case ".ost":
                        p_Row["Type"] = Common.ResourceIcons.Ost;
                        break;
                    case ".olm":
                        p_Row["Type"] = Common.ResourceIcons.Olm;
                        break;
                    case ".eml":
                        p_Row["Type"] = Common.ResourceIcons.Eml;
                        break;
                    case ".msg":
                        p_Row["Type"] = Common.ResourceIcons.Msg;
                        break;
                    case ".edb":
                        p_Row["Type"] = Common.ResourceIcons.Edb;
                        break;
                    case ".pdf":
                        p_Row["Type"] = Common.ResourceIcons.PDF;
                        break;
                    case ".xml":
                        p_Row["Type"] = Common.ResourceIcons.Xml;
                        break;
                    case ".exe":
                    case ".dll":
                        p_Row["Type"] = Common.ResourceIcons.Exe;
                        break;
                    default:
                        p_Row["Type"] = Common.ResourceIcons.Others;
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses the same extension extraction, but asks IconReader for the large icon of that
        /// extension and stores a Bitmap copy in the Type cell. The Icon is not stored itself, so
        /// it is disposed once the bitmap has been taken.
        /// </summary>
        internal void SetIcon(ref GridRow p_Row, string p_strFileName)
        {
            string strExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strFileName) && p_strFileName.Contains("."))
                {
                    strExtension = p_strFileName.Substring(p_strFileName.LastIndexOf("."));
                }
                if (!string.IsNullOrEmpty(strExtension))
                {
                    strExtension = strExtension.ToLower();
                }
                Icon fileIcon = IconReader.GetFileIcon(strExtension, IconReader.IconSize.Large, linkOverlay: false);
                p_Row.Cells["Type"].Value = fileIcon.ToBitmap();
                fileIcon.Dispose();
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// This overload reads the reader ID from the file's own ParentFolderID. It writes the
        /// selection cell only outside VHDX viewer mode, where initFilesTable creates that column.
        /// Size rounding matches the other overload: 500 bytes becomes 1 KB and 3072 bytes becomes
        /// 3.
        /// </summary>
        internal void AddRow(ref DataTable filesTable, SysFile p_objFile, bool p_bSelNodeStatus)
        {
            long lngSizeInKB = 0L;
            try
            {
                DataRow dataRow = filesTable.NewRow();
                if (!Common.AppSettings.IsViewerVHDX)
                {
                    dataRow[" "] = p_bSelNodeStatus;
                }
                SetIcon(ref dataRow, p_objFile.Name);
                dataRow["Name"] = p_objFile.Name;
                dataRow["Created Date"] = p_objFile.Created;
                dataRow["Modified Date"] = p_objFile.Modified;
                dataRow["Last Accessed Date"] = p_objFile.LastAccess;
                lngSizeInKB = p_objFile.ActualSize / 1024;
                if (lngSizeInKB == 0L)
                {
                    dataRow["Size (KB)"] = 1L;
                }
                else
                {
                    dataRow["Size (KB)"] = lngSizeInKB;
                }
                dataRow["IsDeleted"] = p_objFile.Deleted;
                dataRow["FileNodeNumber"] = p_objFile.FileID.FileNodeNumber;
                dataRow["ReaderID"] = p_objFile.FileID.ParentFolderID.ReaderID;
                dataRow["ParentFolderNodeNumber"] = p_objFile.FileID.ParentFolderID;
                filesTable.Rows.Add(dataRow);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Default returns DateTime.ToString in the current culture. The United States form is
        /// built piece by piece: month 3, day 5 and a time of 13:45 give "March 5, ", then the
        /// year, a space, and "1:45 p.m." from ConvertTime.
        /// </summary>
        private string ConvertDateTimeFormat(DateTime currentDateTime, DateTimeConvention displayDateTimeConvention = DateTimeConvention.Default)
        {
            string strDateTime = string.Empty;
            if (displayDateTimeConvention != DateTimeConvention.Default)
            {
                if (displayDateTimeConvention == DateTimeConvention.DateTimeNotationInTheUnitedStates)
                {
                    strDateTime = "";
                    strDateTime += GetMonthString(currentDateTime.Month);
                    strDateTime += " ";
                    strDateTime += currentDateTime.Day;
                    strDateTime += ", ";
                    strDateTime += currentDateTime.Year;
                    strDateTime += " ";
                    strDateTime += ConvertTime(currentDateTime);
                }
            }
            else
            {
                strDateTime = currentDateTime.ToString();
            }
            return strDateTime;
        }

        /// <summary>
        /// Maps 1 to 12 to English month names. Any other number returns an empty string instead of
        /// throwing. DateTime.Month is always within 1 to 12, so the empty case only comes from
        /// other callers.
        /// </summary>
        private string GetMonthString(int month)
        {
            string result = "";
            switch (month)
            {
                case 1:
                    result = "January";
                    break;
                case 2:
                    result = "February";
                    break;
                case 3:
                    result = "March";
                    break;
                case 4:
                    result = "April";
                    break;
                case 5:
                    result = "May";
                    break;
                case 6:
                    result = "June";
                    break;
                case 7:
                    result = "July";
                    break;
                case 8:
                    result = "August";
                    break;
                case 9:
                    result = "September";
                    break;
                case 10:
                    result = "October";
                    break;
                case 11:
                    result = "November";
                    break;
                case 12:
                    result = "December";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts the 24-hour clock hour: hour 0 is shown as 12 with a.m., hours 1 to 11 keep
        /// their value with a.m., and hours 12 to 23 use p.m. For example, 18:30 prints as "6:30
        /// p.m.".
        /// </summary>
        private string ConvertTime(DateTime currentDateTime)
        {
            string strTime = "";
            if (currentDateTime.Hour == 0)
            {
                strTime = strTime + "12:" + currentDateTime.Minute + "a.m.";
            }
            else if (currentDateTime.Hour > 0 && currentDateTime.Hour < 12)
            {
                strTime = strTime + currentDateTime.Hour + ":" + currentDateTime.Minute + " a.m.";
            }
            else if (currentDateTime.Hour >= 12)
            {
                // Subtracting 12 maps hours 13 to 23 onto 1 to 11. Noon would become 0, so hour 12
                // is set back to 12 below.
                int intHour = currentDateTime.Hour - 12;
                if (currentDateTime.Hour == 12)
                {
                    intHour = 12;
                }
                strTime = strTime + intHour + ":" + currentDateTime.Minute + " p.m.";
            }
            return strTime;
        }

        /// <summary>
        /// Walks every row of the primary grid and builds a FileID for each checked row. Each
        /// FileID gets a new FolderID and PartitionId holding the partition, parent folder node and
        /// reader ID. Cell values are unboxed directly, so FileNodeNumber, ParentFolderNodeNumber
        /// and PartitionID must hold boxed longs and ReaderID a string. Any other value throws, is
        /// logged, and the list collected so far is returned.
        /// </summary>
        internal ArrayList getSelectedIds(ref SysDataGridView2 dataGridView)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    // RowCount bounds the loop while GetRowFromIndex reads from PrimaryGrid. The
                    // cast to GridRow expects every index to resolve to a data row.
                    GridRow gridRow = (GridRow)dataGridView.PrimaryGrid.GetRowFromIndex(i);
                    // Values are read before the Checked test, so even an unchecked row holding an
                    // unexpected value ends the walk.
                    long lngFileNodeNumber = (long)gridRow["FileNodeNumber"].Value;
                    string strReaderID = (string)gridRow["ReaderID"].Value;
                    long lngParentFolderNodeNumber = (long)gridRow["ParentFolderNodeNumber"].Value;
                    long lngPartitionID = (long)gridRow["PartitionID"].Value;
                    if (gridRow.Checked)
                    {
                        FileID objFileID = new FileID();
                        objFileID.FileNodeNumber = lngFileNodeNumber;
                        objFileID.ParentFolderID = new FolderID();
                        objFileID.ParentFolderID.PartitionID = new PartitionId();
                        objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset = lngPartitionID;
                        objFileID.ParentFolderID.FolderNodeNumber = lngParentFolderNodeNumber;
                        objFileID.ParentFolderID.PartitionID.ReaderId = strReaderID;
                        arrayList.Add(objFileID);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return arrayList;
        }

        /// <summary>
        /// Builds a FileID for every row in the selection dictionary except those whose CompleteId
        /// appears in the deselected list. The dictionary key is used only to look up the row.
        /// Results come out in the dictionary's enumeration order, and a deselected ID that matches
        /// no row has no effect.
        /// </summary>
        internal ArrayList getSelectedIds(Dictionary<string, GridRow> p_DicSelectedRows, List<string> p_lstDeselectedItem)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                foreach (string key in p_DicSelectedRows.Keys)
                {
                    GridRow gridRow = p_DicSelectedRows[key];
                    long lngFileNodeNumber = (long)gridRow["FileNodeNumber"].Value;
                    string strReaderID = (string)gridRow["ReaderID"].Value;
                    long lngParentFolderNodeNumber = (long)gridRow["ParentFolderNodeNumber"].Value;
                    long lngPartitionID = (long)gridRow["PartitionID"].Value;
                    string strCompleteId = (string)gridRow["CompleteId"].Value;
                    FileID objFileID = new FileID();
                    objFileID.FileNodeNumber = lngFileNodeNumber;
                    objFileID.ParentFolderID = new FolderID();
                    objFileID.ParentFolderID.PartitionID = new PartitionId();
                    objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset = lngPartitionID;
                    objFileID.ParentFolderID.FolderNodeNumber = lngParentFolderNodeNumber;
                    objFileID.ParentFolderID.PartitionID.ReaderId = strReaderID;
                    // List.Contains uses ordinal, case-sensitive string equality and scans the
                    // whole deselected list once for each selected row.
                    if (!p_lstDeselectedItem.Contains(strCompleteId))
                    {
                        arrayList.Add(objFileID);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return arrayList;
        }

        /// <summary>
        /// Uses the same selection rule as the dictionary overload of getSelectedIds, and pairs
        /// each FileID with the text in the row's cell at position 8.
        /// </summary>
        internal List<KeyValuePair<FileID, string>> getSelectedIdsAndPath(Dictionary<string, GridRow> p_DicSelectedRows, List<string> p_lstDeselectedItem)
        {
            List<KeyValuePair<FileID, string>> list = new List<KeyValuePair<FileID, string>>();
            try
            {
                foreach (string key in p_DicSelectedRows.Keys)
                {
                    GridRow gridRow = p_DicSelectedRows[key];
                    long lngFileNodeNumber = (long)gridRow["FileNodeNumber"].Value;
                    string strReaderID = (string)gridRow["ReaderID"].Value;
                    long lngParentFolderNodeNumber = (long)gridRow["ParentFolderNodeNumber"].Value;
                    long lngPartitionID = (long)gridRow["PartitionID"].Value;
                    string strCompleteId = (string)gridRow["CompleteId"].Value;
                    // The path is read by position, not by name. With the column order built by
                    // the SysDataGridView2 overload of AddColsToDataGrid and the selection column
                    // present, position 8 is FolderPath, whose header reads File Path. Adding,
                    // removing or reordering any earlier column changes what lands here.
                    string strFilePath = (string)gridRow.Cells[8].Value;
                    FileID objFileID = new FileID();
                    objFileID.FileNodeNumber = lngFileNodeNumber;
                    objFileID.ParentFolderID = new FolderID();
                    objFileID.ParentFolderID.PartitionID = new PartitionId();
                    objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset = lngPartitionID;
                    objFileID.ParentFolderID.FolderNodeNumber = lngParentFolderNodeNumber;
                    objFileID.ParentFolderID.PartitionID.ReaderId = strReaderID;
                    if (!p_lstDeselectedItem.Contains(strCompleteId))
                    {
                        list.Add(new KeyValuePair<FileID, string>(objFileID, strFilePath));
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return list;
        }

        /// <summary>
        /// Returns the text from the last dot onward, lower-cased: "Mail.EML" gives ".eml",
        /// "notes." gives ".", and a name without a dot gives an empty string. A null name throws
        /// on Contains, is logged, and also yields an empty string.
        /// </summary>
        internal string GetExtension(string p_FileName)
        {
            string result = string.Empty;
            try
            {
                if (p_FileName.Contains("."))
                {
                    int intDotIndex = p_FileName.LastIndexOf(".");
                    result = p_FileName.Substring(intDotIndex);
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result.ToLower();
        }

        /// <summary>
        /// Returns true when GetExtension's lower-cased result exactly matches one of the listed
        /// extensions. Only the final extension counts, so ".jpeg" and "log.txt.bak" do not match.
        /// ShowFilePreview uses this as its gate before any extraction.
        /// </summary>
        internal bool IsPreviewSupported(string FileName)
        {
            bool result = false;
            try
            {
                string strExtension = GetExtension(FileName);
                if (!string.IsNullOrEmpty(strExtension) && new ArrayList
                {
                    ".txt",
                    ".jpg",
                    ".htm",
                    ".ico",
                    ".html",
                    ".log",
                    ".ini",
                    ".xml",
                    ".gif",
                    ".bmp",
                    ".png",
                    ".eml",
                    ".emlx"
                }.Contains(strExtension))
                {
                    result = true;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Runs the same test as IsPreviewSupported against a list that drops only .eml and .emlx.
        /// It therefore also returns true for text and markup types such as .txt, .ini and .html.
        /// </summary>
        internal bool IsImage(string FileName)
        {
            bool result = false;
            try
            {
                string strExtension = GetExtension(FileName);
                if (!string.IsNullOrEmpty(strExtension) && new ArrayList
                {
                    ".txt",
                    ".jpg",
                    ".htm",
                    ".ico",
                    ".html",
                    ".log",
                    ".ini",
                    ".xml",
                    ".gif",
                    ".bmp",
                    ".png"
                }.Contains(strExtension))
                {
                    result = true;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Renders an extracted file in a WebBrowser in one of three ways, chosen by
        /// case-insensitive extension match. Image types are embedded through an img tag that
        /// points at the file path. .xml files are opened by navigating to the file. Everything
        /// else is read as text, HTML-encoded and wrapped in pre, so any markup in the file shows
        /// as literal text.
        /// </summary>
        internal void ShowSavedFile(string ExtractedFilePath, WebBrowser p_webBrowse)
        {
            try
            {
                if (!ExtractedFilePath.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase) && !ExtractedFilePath.EndsWith(".gif", StringComparison.CurrentCultureIgnoreCase) && !ExtractedFilePath.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase) && !ExtractedFilePath.EndsWith(".ico", StringComparison.CurrentCultureIgnoreCase) && !ExtractedFilePath.EndsWith(".jpeg", StringComparison.CurrentCultureIgnoreCase) && !ExtractedFilePath.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (ExtractedFilePath.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                    {
                        p_webBrowse.Navigate(ExtractedFilePath);
                    }
                    else
                    {
                        // File.ReadAllText loads and decodes the whole file in one step. For a
                        // missing or unreadable file, the exception is logged and the browser
                        // keeps its previous content.
                        p_webBrowse.DocumentText = "<html><body><pre>" + System.Net.WebUtility.HtmlEncode(File.ReadAllText(ExtractedFilePath)) + "</pre></body></html>";
                    }
                }
                else
                {
                    p_webBrowse.DocumentText = "<html><body><img src= \"" + ExtractedFilePath + "\"></body></html>";
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Always uses the text rendering from ShowSavedFile, whatever the extension, so a binary
        /// file appears as its decoded characters.
        /// </summary>
        internal void ShowFile(string ExtractedFilePath, WebBrowser p_webBrowse)
        {
            try
            {
                p_webBrowse.DocumentText = "<html><body><pre>" + System.Net.WebUtility.HtmlEncode(File.ReadAllText(ExtractedFilePath)) + "</pre></body></html>";
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Deletes the files directly inside a TempFolder next to the executing assembly;
        /// subfolders and their contents are left alone. Each delete has its own empty catch, so
        /// one locked file does not stop the rest, and a missing folder simply means nothing to do.
        /// ExtractIfMailFile, ExtractAndCheckMailFile, ShowFilePreview and the SysFile overload of
        /// PreviewSelRows call it before extracting.
        /// </summary>
        private void RemoveAllFiles()
        {
            string strFolderPath = null;
            try
            {
                strFolderPath = Assembly.GetExecutingAssembly().Location;
                // Cutting the string at the last separator turns the assembly's file path into its
                // folder path.
                strFolderPath = strFolderPath.Substring(0, strFolderPath.LastIndexOf(Path.DirectorySeparatorChar));
                strFolderPath += Path.DirectorySeparatorChar + "TempFolder";
                if (Directory.Exists(strFolderPath))
                {
                    string[] files = Directory.GetFiles(strFolderPath);
                    foreach (string path in files)
                    {
                        try
                        {
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Extracts the row's file partially and checks its leading bytes with IsMailFile. If they
        /// look like mail, it deletes the partial file, extracts again with blIsPartial false, and
        /// returns true with the path of the full extraction. Otherwise it returns false with the
        /// partial file's path. Names ending in .eml or .emlx return false with an empty path
        /// before anything is extracted.
        /// </summary>
        internal bool ExtractIfMailFile(DataGridViewRow Row, out string p_strExtractedFilePath)
        {
            bool result = false;
            string strExtractedFilePath = string.Empty;
            p_strExtractedFilePath = string.Empty;
            try
            {
                if (Row != null)
                {
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    string strFileName = (string)Row.Cells["Name"].Value;
                    if (!string.IsNullOrEmpty(strFileName) && (strFileName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || strFileName.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase)))
                    {
                        return result;
                    }
                    string strReaderId = null;
                    // The reader ID comes from the cached DataTable behind the grid and is looked
                    // up by the row's display index. This relies on grid rows staying in the same
                    // order as the rows of m_dtCacheSource.
                    DataTable m_dtCacheSource = ((SysDataGridView)Row.DataGridView).m_dtCacheSource;
                    if (m_dtCacheSource.Columns.Contains("ReaderID"))
                    {
                        strReaderId = m_dtCacheSource.Rows[Row.Index]["ReaderID"].ToString();
                    }
                    FileID fileID = new FileID();
                    Common.ExtractFileParams extractFileParams = null;
                    // FileNodeNumber is stored as text in the files table, so it is converted back
                    // to a long. A non-numeric value throws and is logged, leaving false and an
                    // empty path.
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    extractFileParams = new Common.ExtractFileParams();
                    extractFileParams.objFileID = fileID;
                    extractFileParams.strFileName = strFileName;
                    // The reader ID is copied only when it is non-empty; otherwise the params
                    // object keeps its own initial value for strReaderID.
                    if (!string.IsNullOrEmpty(strReaderId))
                    {
                        extractFileParams.strReaderID = strReaderId;
                    }
                    extractFileParams.blExtractAndPreview = true;
                    extractFileParams.blIsPartial = true;
                    RemoveAllFiles();
                    // The handler reports the extracted file's path through strExtractedFilePath,
                    // and IsMailFile then reads that file's first bytes.
                    this.eExtractFile(extractFileParams, out strExtractedFilePath);
                    if (IsMailFile(strExtractedFilePath))
                    {
                        try
                        {
                            if (File.Exists(strExtractedFilePath))
                            {
                                File.Delete(strExtractedFilePath);
                            }
                        }
                        catch
                        {
                        }
                        // Clearing blIsPartial before the second raise is the only change; the
                        // same params object, with the same FileID, name and reader ID, is passed
                        // again.
                        extractFileParams.blIsPartial = false;
                        this.eExtractFile(extractFileParams, out strExtractedFilePath);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    p_strExtractedFilePath = strExtractedFilePath;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Performs a single extraction with blExtractAndPreview set and reports whether the result
        /// passes IsMailFile. For any non-null row it also returns the extracted path through the
        /// out parameter. Unlike ExtractIfMailFile, it applies no name filter and never extracts a
        /// second time.
        /// </summary>
        internal bool ExtractAndCheckMailFile(DataGridViewRow Row, out string p_strExtractedFilePath, bool p_blIsPartial)
        {
            bool result = false;
            string strExtractedFilePath = string.Empty;
            p_strExtractedFilePath = string.Empty;
            try
            {
                if (Row != null)
                {
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    string strFileName = (string)Row.Cells["Name"].Value;
                    string strReaderId = null;
                    DataTable m_dtCacheSource = ((SysDataGridView)Row.DataGridView).m_dtCacheSource;
                    if (m_dtCacheSource.Columns.Contains("ReaderID"))
                    {
                        strReaderId = m_dtCacheSource.Rows[Row.Index]["ReaderID"].ToString();
                    }
                    FileID fileID = new FileID();
                    Common.ExtractFileParams extractFileParams = null;
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    extractFileParams = new Common.ExtractFileParams();
                    extractFileParams.objFileID = fileID;
                    extractFileParams.strFileName = strFileName;
                    if (!string.IsNullOrEmpty(strReaderId))
                    {
                        extractFileParams.strReaderID = strReaderId;
                    }
                    extractFileParams.blExtractAndPreview = true;
                    RemoveAllFiles();
                    this.eExtractFile(extractFileParams, out strExtractedFilePath);
                    if (IsMailFile(strExtractedFilePath))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    p_strExtractedFilePath = strExtractedFilePath;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Builds read-only, visible properties from the SysFile rather than from the grid row.
        /// They cover the name, the three timestamps and both sizes as ToString text in the current
        /// culture, plus the first FilePath entry when that list is non-empty. If either argument
        /// is null, the returned collection is empty. A non-numeric FileNodeNumber cell throws
        /// before any property is added, which also leaves it empty.
        /// </summary>
        internal CustomPropertyGridClass GetProperties(DataGridViewRow Row, SysFile p_objFile)
        {
            CustomProperty item = null;
            CustomPropertyGridClass customPropertyGridClass = new CustomPropertyGridClass();
            try
            {
                if (Row != null && p_objFile != null)
                {
                    FileID fileID = new FileID();
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    if (((SysDataGridView)Row.DataGridView).m_dtCacheSource.Columns.Contains("ReaderID"))
                    {
                        _ = ((SysDataGridView)Row.DataGridView).m_dtCacheSource.Rows[Row.Index]["ReaderID"];
                    }
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    item = new CustomProperty("File Name", p_objFile.Name, isReadOnly: true, visible: true, string.Empty, "File Name");
                    customPropertyGridClass.Add(item);
                    item = new CustomProperty("Created Date", p_objFile.Created.ToString(), isReadOnly: true, visible: true, string.Empty, "Created Date");
                    customPropertyGridClass.Add(item);
                    item = new CustomProperty("Modified Date", p_objFile.Modified.ToString(), isReadOnly: true, visible: true, string.Empty, "Modified Date");
                    customPropertyGridClass.Add(item);
                    item = new CustomProperty("Last Access", p_objFile.LastAccess.ToString(), isReadOnly: true, visible: true, string.Empty, "Last Access");
                    customPropertyGridClass.Add(item);
                    item = new CustomProperty("Actual Size", p_objFile.ActualSize.ToString(), isReadOnly: true, visible: true, string.Empty, "Actual Size");
                    customPropertyGridClass.Add(item);
                    item = new CustomProperty("Size On Disk", p_objFile.SizeOnDisk.ToString(), isReadOnly: true, visible: true, string.Empty, "Size On Disk");
                    customPropertyGridClass.Add(item);
                    if (p_objFile.FilePath != null && p_objFile.FilePath.Count > 0)
                    {
                        item = new CustomProperty("File Path", p_objFile.FilePath[0], isReadOnly: true, visible: true, string.Empty, "File Path");
                        customPropertyGridClass.Add(item);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return customPropertyGridClass;
        }

        /// <summary>
        /// Names that fail IsPreviewSupported are never extracted. Supported names are extracted
        /// once with blExtractAndPreview false. Only .eml or .emlx names then go on to a second
        /// extraction with the flag set, have their headers mapped by MailManipulator, and open a
        /// modal Preview of the resulting mail; only that path returns true.
        /// </summary>
        internal bool ShowFilePreview(DataGridViewRow Row)
        {
            bool result = false;
            try
            {
                if (Row != null)
                {
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    string strFileName = (string)Row.Cells["Name"].Value;
                    string strReaderId = null;
                    DataTable m_dtCacheSource = ((SysDataGridView)Row.DataGridView).m_dtCacheSource;
                    if (m_dtCacheSource.Columns.Contains("ReaderID"))
                    {
                        strReaderId = m_dtCacheSource.Rows[Row.Index]["ReaderID"].ToString();
                    }
                    FileID fileID = new FileID();
                    string strExtractedFilePath = string.Empty;
                    Common.ExtractFileParams extractFileParams = null;
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    extractFileParams = new Common.ExtractFileParams();
                    extractFileParams.objFileID = fileID;
                    extractFileParams.strFileName = strFileName;
                    if (!string.IsNullOrEmpty(strReaderId))
                    {
                        extractFileParams.strReaderID = strReaderId;
                    }
                    // The flag starts false for the first extraction and is switched to true only
                    // in the mail branch below.
                    extractFileParams.blExtractAndPreview = false;
                    RemoveAllFiles();
                    if (IsPreviewSupported(strFileName))
                    {
                        this.eExtractFile(extractFileParams, out strExtractedFilePath);
                        if ((strFileName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || strFileName.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase)) && this.eExtractFile != null)
                        {
                            extractFileParams.blExtractAndPreview = true;
                            this.eExtractFile(extractFileParams, out strExtractedFilePath);
                            var mailManipulator = new MailManipulator();
                            var attachFilterOptions = new AttachFilterOptions();
                            attachFilterOptions.ExcludeAll = false;
                            attachFilterOptions.ExcludeSpecific = false;
                            mailManipulator.MailHeaderPropertiesMapping(strExtractedFilePath, string.Empty, string.Empty, attachFilterOptions);
                            objPreview = new Preview();
                            // The parsed mail object is handed to Preview, and ShowDialog blocks
                            // until the dialog is closed.
                            objPreview.ShowMail(mailManipulator.m_objMail);
                            objPreview.ShowDialog();
                            result = true;
                        }
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Opens a modal Preview for the row's file. The extraction params carry the node number,
        /// the parent FolderID taken from the row, and the reader ID when one is present. If the
        /// reader's source path contains ".dmg" in any case, nothing is extracted; the path is
        /// instead composed under TempFolderPathForCommandLineDMG from the sanitised source file
        /// name, an OlKIdentity folder and the SysFile's first FilePath entry.
        /// </summary>
        internal bool PreviewSelRows(DataGridViewRow Row, bool p_blIsPropertyView, SysFile f_objSysFile)
        {
            bool result = false;
            try
            {
                if (Row != null)
                {
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    string strFileName = (string)Row.Cells["Name"].Value;
                    string strReaderId = null;
                    DataTable m_dtCacheSource = ((SysDataGridView)Row.DataGridView).m_dtCacheSource;
                    FolderID folderID = (FolderID)Row.Cells["ParentFolderNodeNumber"].Value;
                    if (m_dtCacheSource.Columns.Contains("ReaderID"))
                    {
                        strReaderId = m_dtCacheSource.Rows[Row.Index]["ReaderID"].ToString();
                    }
                    FileID fileID = new FileID();
                    string strExtractedFilePath = string.Empty;
                    Common.ExtractFileParams extractFileParams = null;
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    extractFileParams = new Common.ExtractFileParams();
                    extractFileParams.objFileID = fileID;
                    extractFileParams.objFileID.ParentFolderID = folderID;
                    extractFileParams.strFileName = strFileName;
                    if (!string.IsNullOrEmpty(strReaderId))
                    {
                        extractFileParams.strReaderID = strReaderId;
                    }
                    RemoveAllFiles();
                    extractFileParams.blExtractAndPreview = true;
                    string strSourceFilePath = null;
                    // The lookup runs only when Common._readerIdAndFileName knows this reader ID.
                    // Otherwise strSourceFilePath stays null and the normal extraction branch is
                    // taken.
                    if (Common._readerIdAndFileName.ContainsKey(strReaderId))
                    {
                        Common._readerIdAndFileName.TryGetValue(strReaderId, out strSourceFilePath);
                    }
                    if (string.IsNullOrEmpty(strSourceFilePath) || !strSourceFilePath.ToLower().Contains(".dmg"))
                    {
                        this.eExtractFile(extractFileParams, out strExtractedFilePath);
                    }
                    else
                    {
                        // This branch needs f_objSysFile.FilePath[0]. A null SysFile or an empty
                        // FilePath throws, is logged, and the method returns false.
                        strExtractedFilePath = Common.TempFolderPathForCommandLineDMG + "\\" + removeInvalidPathChars(Path.GetFileName(strSourceFilePath)) + "\\OlKIdentity\\" + f_objSysFile.FilePath[0];
                    }
                    if (!string.IsNullOrEmpty(strExtractedFilePath))
                    {
                        // The size limit is checked only when the file exists. A file larger than
                        // MaxFileSizeToPreview shows a warning alert and returns false without
                        // opening Preview; a composed path that does not exist is still handed to
                        // Preview unchanged.
                        if (File.Exists(strExtractedFilePath) && new FileInfo(strExtractedFilePath).Length > Common.AppSettings.MaxFileSizeToPreview)
                        {
                            SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, Common.Message.PREVIEW_LARGESIZE_MEESAGE, Choice.OK, IconType.WARNING);
                            return false;
                        }
                        // A new Preview is created for each call and shown modally; objPreview
                        // keeps the reference afterwards.
                        objPreview = new Preview();
                        objPreview.ShowPreview(strExtractedFilePath, f_objSysFile);
                        objPreview.ShowDialog();
                        result = true;
                    }
                    else
                    {
                        // CodeBase is a file URI, so the directory taken from it is converted back
                        // to a local path through Uri.LocalPath before use.
                        string strImagesFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase), "Images");
                        strImagesFolder = new Uri(strImagesFolder).LocalPath;
                        // The Images folder is created if it is missing, but the placeholder is
                        // shown only when the image named by Common.NoPrevAvailImageName already
                        // exists there. Otherwise the method returns false without showing
                        // anything.
                        if (!Directory.Exists(strImagesFolder))
                        {
                            Directory.CreateDirectory(strImagesFolder);
                        }
                        string strIMagePath = strImagesFolder + Path.DirectorySeparatorChar + Common.NoPrevAvailImageName;
                        if (File.Exists(strIMagePath))
                        {
                            objPreview = new Preview();
                            objPreview.ShowPreview(strIMagePath, f_objSysFile);
                            objPreview.ShowDialog();
                            result = true;
                        }
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Extracts the row's file using only its node number and name, with no reader ID or parent
        /// folder. The extraction happens only when the name is non-empty and a handler is attached
        /// to eExtractFile.
        /// </summary>
        internal bool PreviewSelRows(DataGridViewRow Row, out Control p_objControlToView)
        {
            bool result = false;
            p_objControlToView = null;
            try
            {
                if (Row != null)
                {
                    string strFileNodeNumber = (string)Row.Cells["FileNodeNumber"].Value;
                    string strFileName = (string)Row.Cells["Name"].Value;
                    FileID fileID = new FileID();
                    string strExtractedFilePath = string.Empty;
                    Common.ExtractFileParams extractFileParams = new Common.ExtractFileParams();
                    fileID.FileNodeNumber = Convert.ToInt64(strFileNodeNumber);
                    extractFileParams.objFileID = fileID;
                    extractFileParams.strFileName = strFileName;
                    if (IsValidFileName(strFileName) && this.eExtractFile != null)
                    {
                        this.eExtractFile(extractFileParams, out strExtractedFilePath);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Tests the bytes at p_iIndex for a fixed five-byte sequence. From index 2 onward, the
        /// sequence must also be preceded by a byte equal to 10 or 13; at index 0 or 1, no
        /// preceding byte is checked. When the test fails, the decision passes to isValidEmlx. The
        /// ref parameters are only read, never reassigned.
        /// </summary>
        private bool IsMBOXMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            if (p_iIndex - 2 >= 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 10 || p_bytMailData[p_iIndex - 1] == 13) && p_bytMailData[p_iIndex] == 70 && p_bytMailData[p_iIndex + 1] == 114 && p_bytMailData[p_iIndex + 2] == 111 && p_bytMailData[p_iIndex + 3] == 109 && p_bytMailData[p_iIndex + 4] == 32)
                {
                    return true;
                }
                if (isValidEmlx(ref p_bytMailData, ref p_iIndex))
                {
                    return true;
                }
                return false;
            }
            if (p_bytMailData[p_iIndex] == 70 && p_bytMailData[p_iIndex + 1] == 114 && p_bytMailData[p_iIndex + 2] == 111 && p_bytMailData[p_iIndex + 3] == 109 && p_bytMailData[p_iIndex + 4] == 32)
            {
                return true;
            }
            if (isValidEmlx(ref p_bytMailData, ref p_iIndex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts the buffer when any of several fixed byte sequences is found. It checks the same
        /// five-byte sequence as IsMBOXMarkerFound, then a seven-byte sequence at p_iIndex, a
        /// six-byte sequence at offsets 4 and 7, and the seven-byte sequence again at offsets 5 and
        /// 6. The checks run in that order and stop at the first match.
        /// </summary>
        private bool isValidEmlx(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            if (p_iIndex - 2 >= 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 10 || p_bytMailData[p_iIndex - 1] == 13) && p_bytMailData[p_iIndex] == 70 && p_bytMailData[p_iIndex + 1] == 114 && p_bytMailData[p_iIndex + 2] == 111 && p_bytMailData[p_iIndex + 3] == 109 && p_bytMailData[p_iIndex + 4] == 32)
                {
                    return true;
                }
                return false;
            }
            if (p_bytMailData[p_iIndex] == 70 && p_bytMailData[p_iIndex + 1] == 114 && p_bytMailData[p_iIndex + 2] == 111 && p_bytMailData[p_iIndex + 3] == 109 && p_bytMailData[p_iIndex + 4] == 32)
            {
                return true;
            }
            if (p_bytMailData[p_iIndex] == 82 && p_bytMailData[p_iIndex + 1] == 101 && p_bytMailData[p_iIndex + 2] == 116 && p_bytMailData[p_iIndex + 3] == 117 && p_bytMailData[p_iIndex + 4] == 114 && p_bytMailData[p_iIndex + 5] == 110 && p_bytMailData[p_iIndex + 6] == 45)
            {
                return true;
            }
            // These later checks read as far as p_iIndex + 12, so with index 0 the buffer needs at
            // least 13 bytes. When a shorter buffer reaches such a read, an
            // IndexOutOfRangeException is thrown; IsMailFile logs it and reports false.
            if (p_bytMailData[p_iIndex + 4] == 70 && p_bytMailData[p_iIndex + 5] == 114 && p_bytMailData[p_iIndex + 6] == 111 && p_bytMailData[p_iIndex + 7] == 109 && p_bytMailData[p_iIndex + 8] == 58 && p_bytMailData[p_iIndex + 9] == 32)
            {
                return true;
            }
            if (p_bytMailData[p_iIndex + 7] == 70 && p_bytMailData[p_iIndex + 8] == 114 && p_bytMailData[p_iIndex + 9] == 111 && p_bytMailData[p_iIndex + 10] == 109 && p_bytMailData[p_iIndex + 11] == 58 && p_bytMailData[p_iIndex + 12] == 32)
            {
                return true;
            }
            if (p_bytMailData[p_iIndex + 5] == 82 && p_bytMailData[p_iIndex + 6] == 101 && p_bytMailData[p_iIndex + 7] == 116 && p_bytMailData[p_iIndex + 8] == 117 && p_bytMailData[p_iIndex + 9] == 114 && p_bytMailData[p_iIndex + 10] == 110 && p_bytMailData[p_iIndex + 11] == 45)
            {
                return true;
            }
            if (p_bytMailData[p_iIndex + 6] == 82 && p_bytMailData[p_iIndex + 7] == 101 && p_bytMailData[p_iIndex + 8] == 116 && p_bytMailData[p_iIndex + 9] == 117 && p_bytMailData[p_iIndex + 10] == 114 && p_bytMailData[p_iIndex + 11] == 110 && p_bytMailData[p_iIndex + 12] == 45)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads at most the first 15 bytes of the file (fewer if the file is shorter), closes it,
        /// then runs IsMBOXMarkerFound from offset 0. A null or empty path returns false without
        /// touching the disk, and a missing or locked file is logged and returns false.
        /// </summary>
        internal bool IsMailFile(string p_strSourceFile)
        {
            bool result = false;
            if (string.IsNullOrEmpty(p_strSourceFile))
            {
                return result;
            }
            try
            {
                FileStream fileStream = new FileStream(p_strSourceFile, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                byte[] bytMailData = binaryReader.ReadBytes(15);
                int iIndex = 0;
                // The stream and reader are closed before the byte checks, so the file is no
                // longer held open when ExtractIfMailFile goes on to delete it.
                fileStream.Close();
                binaryReader.Close();
                result = IsMBOXMarkerFound(ref bytMailData, ref iIndex);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>The row's file path (the body of a mail item), when it has one.</summary>
        internal bool TryGetBodyPath(DataGridViewRow Row, out string p_strBodyPath)
        {
            p_strBodyPath = null;
            // A null row, a grid without a File Path column, or a null cell all leave the out
            // value null. A cell whose text is empty also makes the method return false.
            if (Row != null && Row.DataGridView.Columns.Contains("File Path") && Row.Cells["File Path"].Value != null)
            {
                p_strBodyPath = Row.Cells["File Path"].Value.ToString();
            }
            return !string.IsNullOrEmpty(p_strBodyPath);
        }

        /// <summary>
        /// Any non-empty string passes, including one made only of spaces or one containing invalid
        /// path characters.
        /// </summary>
        internal bool IsValidFileName(string p_strFileName)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(p_strFileName))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Lists the drive letters of fixed drives with the trailing backslash removed, so "C:\"
        /// becomes "C:". A drive is skipped when GetMountPoint returns an empty string or null for
        /// it, that is, when its device target contains \??\ or the lookup throws.
        /// </summary>
        internal ArrayList getFixedDrives()
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();
                string strDriveName = string.Empty;
                foreach (DriveInfo driveInfo in drives)
                {
                    strDriveName = string.Empty;
                    if (driveInfo.DriveType == DriveType.Fixed && !string.IsNullOrEmpty(GetMountPoint(driveInfo.Name)))
                    {
                        strDriveName = driveInfo.Name.Replace("\\", string.Empty);
                        arrayList.Add(strDriveName);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return arrayList;
        }

        /// <summary>
        /// Reduces the path to its root without backslashes and asks QueryDosDevice for that name's
        /// target. A target containing \??\ returns an empty string; any other target, including
        /// none, returns the input unchanged. A relative path has an empty root, so the call is
        /// skipped and the input is returned. A null path throws, is logged, and gives null.
        /// </summary>
        internal string GetMountPoint(string p_MountPath)
        {
            string result = null;
            try
            {
                // The same 250 is passed as ucchMax, so the call's writes stay within the
                // builder's capacity.
                StringBuilder stringBuilder = new StringBuilder(250);
                string strDriveName = Path.GetPathRoot(p_MountPath).Replace("\\", "");
                if (!string.IsNullOrEmpty(strDriveName))
                {
                    QueryDosDevice(strDriveName, stringBuilder, 250);
                }
                if (stringBuilder.ToString().Contains("\\??\\"))
                {
                    result = string.Empty;
                }
                else
                {
                    result = p_MountPath;
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Adds each drive name that still passes the GetMountPoint check, re-testing it at the
        /// moment of adding. A null combo box receives nothing. The list must hold strings; a
        /// non-string item fails the foreach cast, is logged, and stops any further adds.
        /// </summary>
        internal void addFixedDrivesToComboBox(ref ComboBox ComboBoxPartition, ArrayList p_arrFixedDrives)
        {
            try
            {
                foreach (string item in p_arrFixedDrives)
                {
                    if (!string.IsNullOrEmpty(GetMountPoint(item)) && ComboBoxPartition != null)
                    {
                        ComboBoxPartition.Items.Add(item);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Returns the text between the first pair of double quotes: for key = "abc" x it returns
        /// abc. Null input, no quote or a single quote all give an empty string, and an empty pair
        /// gives an empty string too.
        /// </summary>
        internal string getDoubleQuottedString(string p_strToParse)
        {
            string result = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(p_strToParse))
                {
                    string strQuote = "\"";
                    int intStart = -1;
                    int intEnd = -1;
                    int intLength = 0;
                    intStart = p_strToParse.IndexOf(strQuote);
                    if (-1 != intStart)
                    {
                        intStart++;
                        intEnd = p_strToParse.IndexOf(strQuote, intStart);
                        if (-1 != intEnd)
                        {
                            // intStart has already moved past the opening quote, so the length
                            // covers only the text between the two quote characters.
                            intLength = intEnd - intStart;
                            result = p_strToParse.Substring(intStart, intLength);
                        }
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        internal string getValueFrmVMX(string p_VMFolderPath, string p_Key)
        {
            return string.Empty;
        }

        /// <summary>
        /// Walks down from the tree's root collection. Whenever the node being examined is
        /// shallower than p_iNodeLevel, it descends into that node's children and restarts at index
        /// 0, so it follows the first node of each level downward. At the target level, it returns
        /// the children of the node at p_iNodeIndex. For level 2 and index 1: root[0], then its
        /// child[0], then that child's children, returning the children of the node at position 1
        /// there.
        /// </summary>
        internal TreeNodeCollection GetNodeCollectionAt(int p_iNodeLevel, int p_iNodeIndex, ref SysTreeView p_sysTreeView)
        {
            TreeNodeCollection result = p_sysTreeView.Nodes;
            try
            {
                for (int i = 0; i < result.Count; i++)
                {
                    TreeNode treeNode = result[i];
                    if (treeNode.Level == p_iNodeLevel && i == p_iNodeIndex)
                    {
                        result = treeNode.Nodes;
                        break;
                    }
                    if (treeNode.Level < p_iNodeLevel)
                    {
                        result = treeNode.Nodes;
                        // Setting i to -1 makes the loop's increment restart the scan at 0 in the
                        // newly chosen collection. If no node matches, the last collection reached
                        // is returned; an empty tree returns the root collection.
                        i = -1;
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Collects the FolderID of every checked SysFolder node below the root level, anywhere in
        /// the tree.
        /// </summary>
        internal ArrayList GetSelectedFolderIds(ref SysTreeView p_sysTreeView)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                findSelectedNodesRecursively(p_sysTreeView.Nodes, ref arrayList);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return arrayList;
        }

        /// <summary>
        /// Runs the same walk as GetSelectedFolderIds but pairs each FolderID with its
        /// SysFolder.FolderPath.
        /// </summary>
        internal List<KeyValuePair<FolderID, string>> GetSelectedFolderIdsAndPath(ref SysTreeView p_sysTreeView)
        {
            List<KeyValuePair<FolderID, string>> result = new List<KeyValuePair<FolderID, string>>();
            try
            {
                findSelectedNodesRecursively(p_sysTreeView.Nodes, ref result);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return result;
        }

        /// <summary>
        /// Walks the tree depth-first: a node is reported before its children, and children are
        /// visited whether or not their parent is checked. Root nodes at level 0 are never
        /// reported. The Tag must be a TagProperies whose objTag is exactly SysFolder, so
        /// subclasses are skipped by the GetType comparison. A Tag of another type makes the cast
        /// throw; that ends only the current collection's loop, because each recursive call has its
        /// own catch.
        /// </summary>
        private void findSelectedNodesRecursively(TreeNodeCollection SubNodeColl, ref ArrayList arrSelFolderIds)
        {
            try
            {
                foreach (TreeNode item in SubNodeColl)
                {
                    if (item.Tag != null && item.Checked && item.Level >= 1)
                    {
                        TagProperies tagProperies = (TagProperies)item.Tag;
                        if (tagProperies != null && tagProperies.objTag != null && tagProperies.objTag.GetType() == typeof(SysFolder))
                        {
                            arrSelFolderIds.Add(((SysFolder)tagProperies.objTag).FolderID);
                        }
                    }
                    if (item.Nodes != null && item.Nodes.Count > 0)
                    {
                        findSelectedNodesRecursively(item.Nodes, ref arrSelFolderIds);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Uses the same traversal and filtering as the ArrayList overload; only the stored value
        /// differs, a FolderID paired with its path.
        /// </summary>
        private void findSelectedNodesRecursively(TreeNodeCollection SubNodeColl, ref List<KeyValuePair<FolderID, string>> listSelectedIdsAndPath)
        {
            try
            {
                foreach (TreeNode item in SubNodeColl)
                {
                    if (item.Tag != null && item.Checked && item.Level >= 1)
                    {
                        TagProperies tagProperies = (TagProperies)item.Tag;
                        if (tagProperies != null && tagProperies.objTag != null && tagProperies.objTag.GetType() == typeof(SysFolder))
                        {
                            listSelectedIdsAndPath.Add(new KeyValuePair<FolderID, string>(((SysFolder)tagProperies.objTag).FolderID, ((SysFolder)tagProperies.objTag).FolderPath));
                        }
                    }
                    if (item.Nodes != null && item.Nodes.Count > 0)
                    {
                        findSelectedNodesRecursively(item.Nodes, ref listSelectedIdsAndPath);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Adds the SysDataGridView2 columns in a fixed order and records each column's position
        /// under a lookup key, so callers can address cells by index. The counter advances only for
        /// columns this method adds. Outside VHDX viewer mode the selection column is index 0 and
        /// Type is 1; in VHDX viewer mode Type is 0 and every later index shifts down by one. The
        /// selection column is named " " in the grid but keyed "Selected" in the dictionary.
        /// </summary>
        internal void AddColsToDataGrid(ref SysDataGridView2 p_dataGrid, out Dictionary<string, int> p_DicColumnNameAndIndex)
        {
            p_DicColumnNameAndIndex = new Dictionary<string, int>();
            try
            {
                int intColumnIndex = 0;
                if (!Common.AppSettings.IsViewerVHDX)
                {
                    addColumnsToGrid(ref p_dataGrid, " ", string.Empty, ColumnType.Image, null, Visible: true);
                    p_DicColumnNameAndIndex.Add("Selected", intColumnIndex++);
                }
                addColumnsToGrid(ref p_dataGrid, "Type", string.Empty, ColumnType.Image, null, Visible: true);
                p_DicColumnNameAndIndex.Add("Type", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "IsDeleted", string.Empty, ColumnType.Image, null, Visible: false);
                p_DicColumnNameAndIndex.Add("IsDeleted", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "Name", "Name", ColumnType.String, null, Visible: true);
                p_DicColumnNameAndIndex.Add("Name", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "Created", "Created Date", ColumnType.DateTime, null, Visible: true);
                p_DicColumnNameAndIndex.Add("Created", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "Modified", "Modified Date", ColumnType.DateTime, null, Visible: true);
                p_DicColumnNameAndIndex.Add("Modified", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "LastAccess", "Last Accessed Date", ColumnType.DateTime, null, Visible: true);
                p_DicColumnNameAndIndex.Add("LastAccess", intColumnIndex++);
                // SizeOnDisk is a Double column captioned Size (KB). FolderPath, at index 8 when
                // the selection column is present, is the cell getSelectedIdsAndPath reads by
                // position.
                addColumnsToGrid(ref p_dataGrid, "SizeOnDisk", "Size (KB)", ColumnType.Double, null, Visible: true);
                p_DicColumnNameAndIndex.Add("SizeOnDisk", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "FolderPath", "File Path", ColumnType.String, null, Visible: true);
                p_DicColumnNameAndIndex.Add("FolderPath", intColumnIndex++);
                // The last five are hidden key columns; the getSelectedIds overloads and
                // getSelectedIdsAndPath read them by name.
                addColumnsToGrid(ref p_dataGrid, "FileNodeNumber", string.Empty, ColumnType.String, null, Visible: false);
                p_DicColumnNameAndIndex.Add("FileNodeNumber", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "ReaderID", string.Empty, ColumnType.String, null, Visible: false);
                p_DicColumnNameAndIndex.Add("ReaderID", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "ParentFolderNodeNumber", string.Empty, ColumnType.String, null, Visible: false);
                p_DicColumnNameAndIndex.Add("ParentFolderNodeNumber", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "PartitionID", string.Empty, ColumnType.String, null, Visible: false);
                p_DicColumnNameAndIndex.Add("PartitionID", intColumnIndex++);
                addColumnsToGrid(ref p_dataGrid, "CompleteId", string.Empty, ColumnType.String, null, Visible: false);
                p_DicColumnNameAndIndex.Add("CompleteId", intColumnIndex++);
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
        }

        /// <summary>
        /// Creates one read-only GridColumn for the chosen ColumnType and appends it to
        /// PrimaryGrid. With a header image, the header text is blanked and the image centred;
        /// otherwise p_ColText becomes the header. Image and CheckBox columns have fixed widths of
        /// 22 and 40 and cannot be resized, while String, DateTime and Double columns auto-size to
        /// all cells. Exceptions are caught here without a log entry.
        /// </summary>
        private void addColumnsToGrid(ref SysDataGridView2 dataGridView, string p_ColName, string p_ColText, ColumnType p_ColType, Image ColumnImage, bool Visible)
        {
            GridColumn gridColumn = null;
            try
            {
                switch (p_ColType)
                {
                    case ColumnType.String:
                        gridColumn = new GridColumn();
                        gridColumn.DataType = typeof(string);
                        gridColumn.Name = p_ColName;
                        gridColumn.Visible = Visible;
                        gridColumn.HeaderStyles.Default.Image = ColumnImage;
                        gridColumn.AutoSizeMode = ColumnAutoSizeMode.AllCells;
                        gridColumn.ReadOnly = true;
                        if (ColumnImage != null)
                        {
                            gridColumn.HeaderText = "";
                            gridColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        }
                        else
                        {
                            gridColumn.HeaderText = p_ColText;
                        }
                        dataGridView.PrimaryGrid.Columns.Add(gridColumn);
                        break;
                    case ColumnType.Image:
                        gridColumn = new GridColumn();
                        gridColumn.EditorType = typeof(MyGridImageEditControl);
                        // These two EditorParams become the constructor arguments of
                        // MyGridImageEditControl: no image list, and FitIfLarger scaling.
                        gridColumn.EditorParams = new object[2]
                        {
                            null,
                            ImageSizeMode.FitIfLarger
                        };
                        gridColumn.Name = p_ColName;
                        gridColumn.Visible = Visible;
                        gridColumn.Width = 22;
                        gridColumn.ResizeMode = ColumnResizeMode.Disabled;
                        gridColumn.ReadOnly = true;
                        gridColumn.HeaderStyles.Default.Image = ColumnImage;
                        gridColumn.DataType = typeof(Image);
                        if (ColumnImage != null)
                        {
                            gridColumn.HeaderText = "";
                            gridColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        }
                        else
                        {
                            gridColumn.HeaderText = p_ColText;
                        }
                        dataGridView.PrimaryGrid.Columns.Add(gridColumn);
                        break;
                    case ColumnType.CheckBox:
                        gridColumn = new GridColumn();
                        gridColumn.DataType = typeof(bool);
                        gridColumn.FilterEditType = FilterEditType.CheckBox;
                        gridColumn.Name = p_ColName;
                        gridColumn.HeaderStyles.Default.Image = ColumnImage;
                        gridColumn.Width = 40;
                        gridColumn.ResizeMode = ColumnResizeMode.Disabled;
                        gridColumn.ReadOnly = true;
                        gridColumn.Visible = Visible;
                        if (ColumnImage != null)
                        {
                            gridColumn.HeaderText = "";
                            gridColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        }
                        else
                        {
                            gridColumn.HeaderText = p_ColText;
                        }
                        dataGridView.PrimaryGrid.Columns.Add(gridColumn);
                        break;
                    case ColumnType.DateTime:
                        gridColumn = new GridColumn();
                        gridColumn.Name = p_ColName;
                        gridColumn.HeaderText = p_ColText;
                        gridColumn.Visible = Visible;
                        gridColumn.AutoSizeMode = ColumnAutoSizeMode.AllCells;
                        gridColumn.HeaderStyles.Default.Image = ColumnImage;
                        gridColumn.ReadOnly = true;
                        gridColumn.DataType = typeof(DateTime);
                        // DateTime and Double cells are centred; String cells keep the grid's
                        // default alignment.
                        gridColumn.CellStyles.Default.Alignment = Alignment.MiddleCenter;
                        if (ColumnImage != null)
                        {
                            gridColumn.HeaderText = "";
                            gridColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        }
                        else
                        {
                            gridColumn.HeaderText = p_ColText;
                        }
                        dataGridView.PrimaryGrid.Columns.Add(gridColumn);
                        break;
                    case ColumnType.Double:
                        gridColumn = new GridColumn();
                        gridColumn.DataType = typeof(double);
                        gridColumn.Name = p_ColName;
                        gridColumn.Visible = Visible;
                        gridColumn.HeaderStyles.Default.Image = ColumnImage;
                        gridColumn.AutoSizeMode = ColumnAutoSizeMode.AllCells;
                        gridColumn.ReadOnly = true;
                        gridColumn.CellStyles.Default.Alignment = Alignment.MiddleCenter;
                        if (ColumnImage != null)
                        {
                            gridColumn.HeaderText = "";
                            gridColumn.HeaderStyles.Default.ImageAlignment = Alignment.MiddleCenter;
                        }
                        else
                        {
                            gridColumn.HeaderText = p_ColText;
                        }
                        dataGridView.PrimaryGrid.Columns.Add(gridColumn);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a FileID for every table row whose CompleteId is not in the deselected list,
        /// without looking at any check state. The table must hold FileNodeNumber,
        /// ParentFolderNodeNumber and PartitionID as long, and ReaderID and CompleteId as string. A
        /// DBNull or differently typed value throws on unboxing, is logged, and the rows gathered
        /// so far are returned.
        /// </summary>
        internal ArrayList getSelectedIds(DataTable dt_AllRecords, List<string> p_lstDeselectedItem)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                foreach (DataRow row in dt_AllRecords.Rows)
                {
                    long lngFileNodeNumber = (long)row["FileNodeNumber"];
                    string strReaderID = (string)row["ReaderID"];
                    long lngParentFolderNodeNumber = (long)row["ParentFolderNodeNumber"];
                    long lngPartitionID = (long)row["PartitionID"];
                    string strCompleteId = (string)row["CompleteId"];
                    FileID objFileID = new FileID();
                    objFileID.FileNodeNumber = lngFileNodeNumber;
                    objFileID.ParentFolderID = new FolderID();
                    objFileID.ParentFolderID.PartitionID = new PartitionId();
                    objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset = lngPartitionID;
                    objFileID.ParentFolderID.FolderNodeNumber = lngParentFolderNodeNumber;
                    objFileID.ParentFolderID.PartitionID.ReaderId = strReaderID;
                    if (!p_lstDeselectedItem.Contains(strCompleteId))
                    {
                        arrayList.Add(objFileID);
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return arrayList;
        }

        /// <summary>
        /// Same as the DataTable overload of getSelectedIds, but pairs each FileID with the string
        /// at position 8 of the row's ItemArray.
        /// </summary>
        internal List<KeyValuePair<FileID, string>> getSelectedIdsAndPath(DataTable dt_AllRecords, List<string> p_lstDeselectedItem)
        {
            List<KeyValuePair<FileID, string>> list = new List<KeyValuePair<FileID, string>>();
            try
            {
                foreach (DataRow row in dt_AllRecords.Rows)
                {
                    long lngFileNodeNumber = (long)row["FileNodeNumber"];
                    string strReaderID = (string)row["ReaderID"];
                    long lngParentFolderNodeNumber = (long)row["ParentFolderNodeNumber"];
                    long lngPartitionID = (long)row["PartitionID"];
                    string strCompleteId = (string)row["CompleteId"];
                    // ItemArray copies the whole row, and position 8 is taken by index, so the
                    // table's column order decides which value becomes the path. A non-string
                    // value there throws and ends the loop.
                    string strFilePath = (string)row.ItemArray[8];
                    FileID objFileID = new FileID();
                    objFileID.FileNodeNumber = lngFileNodeNumber;
                    objFileID.ParentFolderID = new FolderID();
                    objFileID.ParentFolderID.PartitionID = new PartitionId();
                    objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset = lngPartitionID;
                    objFileID.ParentFolderID.FolderNodeNumber = lngParentFolderNodeNumber;
                    objFileID.ParentFolderID.PartitionID.ReaderId = strReaderID;
                    if (!p_lstDeselectedItem.Contains(strCompleteId))
                    {
                        list.Add(new KeyValuePair<FileID, string>(objFileID, strFilePath));
                    }
                }
            }
            catch (Exception p_objExc)
            {
                LogError(p_objExc);
            }
            return list;
        }
    }
}
