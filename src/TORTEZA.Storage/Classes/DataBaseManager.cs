/*
 * Stores each partition's scan in its own SQLite file and reads it back in pages. CreateScanFile
 * starts a fresh file and keeps one connection and one transaction open. InsertFolder and
 * InsertFile write through that transaction until Stoptransactions commits it. OpenScanFile
 * instead points at a file already stored. Every read, and the two Execute-based writes, open a
 * new connection to whichever file is current. All state is static, so every instance shares the
 * current scan, and one static lock serialises all database work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using TORTEZA.FileSystemItems;

namespace TORTEZA.FileSystemUIComponent.Classes
{
    /// <summary>
    /// Keeps each scan in &lt;current directory&gt;\Storage\&lt;PartitionIdOrOffset&gt;_&lt;QuickScan|FormattedScan&gt;.sqlite.
    /// A reader writes the scan through it; the views read the scan last made or loaded.
    /// Files rows carry the grid's columns in the grid's order, so the path is column 8.
    /// </summary>
    public class DataBaseManager
    {
        /// <summary>
        /// Order matters: readers of a Files row use these positions, so FolderPath is index 8 and
        /// CompleteId is last.
        /// </summary>
        private const string FILE_COLUMNS = "Selected, Type, IsDeleted, Name, Created, Modified, LastAccess, SizeOnDisk, FolderPath, FileNodeNumber, ReaderID, ParentFolderNodeNumber, PartitionID, CompleteId";

        /// <summary>
        /// Run in order on a new file. The index on ParentFolderNodeNumber serves the per-folder
        /// page and count queries.
        /// </summary>
        private static readonly string[] SCHEMA =
        {
            "CREATE TABLE Files (Selected BOOLEAN, Type BLOB, IsDeleted BOOLEAN, Name TEXT, Created DATETIME, Modified DATETIME, LastAccess DATETIME, SizeOnDisk INTEGER, FolderPath TEXT, FileNodeNumber INTEGER, ReaderID TEXT, ParentFolderNodeNumber INTEGER, PartitionID INTEGER, CompleteId TEXT)",
            "CREATE TABLE Folders (FolderNodeNumber INTEGER, ParentFolderNodeNumber INTEGER, Name TEXT, FolderPath TEXT, IsDeleted BOOLEAN, PartitionID INTEGER)",
            "CREATE TABLE FolderItem (FolderNodeNumber INTEGER)",
            "CREATE INDEX IX_Files_Parent ON Files (ParentFolderNodeNumber)"
        };

        /// <summary>Columns a page may be sorted by.</summary>
        private static readonly List<string> SORTABLE_COLUMNS = new List<string> { "IsDeleted", "Name", "Created", "Modified", "LastAccess", "SizeOnDisk", "FolderPath" };

        /// <summary>
        /// Monitor locks are re-entrant, so methods that already hold this lock can call
        /// Stoptransactions.
        /// </summary>
        private static readonly object s_objLock = new object();
        /// <summary>
        /// Set by CreateScanFile or OpenScanFile. While it is empty, every read throws from Open.
        /// </summary>
        private static string s_strDatabasePath;
        private static SqliteConnection s_objScanConnection;
        /// <summary>
        /// Non-null only between CreateScanFile and the next Stoptransactions; ExecuteInScan writes
        /// only while it is set.
        /// </summary>
        private static SqliteTransaction s_objScanTransaction;

        public static string GetScanFilePath(PartitionId p_objPartitionID, ScanType p_scanType)
        {
            // For example, partition "2048" with a QuickScan gives <current
            // directory>\Storage\2048_QuickScan.sqlite. The scan type contributes its enum name.
            return Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Storage" + Path.DirectorySeparatorChar +
                   p_objPartitionID.PartitionIdOrOffset + "_" + p_scanType + ".sqlite";
        }

        #region Writing a scan

        /// <summary>Makes a new, empty scan file, makes it current and opens its write transaction.</summary>
        public void CreateScanFile(PartitionId p_objPartitionID, ScanType p_scanType)
        {
            lock (s_objLock)
            {
                // Any scan still being written is committed and closed before the current file
                // changes.
                Stoptransactions();
                string strPath = GetScanFilePath(p_objPartitionID, p_scanType);
                Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                // An old file of the same scan is removed so the CREATE TABLE statements meet an
                // empty database.
                if (File.Exists(strPath))
                {
                    File.Delete(strPath);
                }
                s_strDatabasePath = strPath;
                // This connection stays open for the whole write and is reused by every
                // ExecuteInScan call.
                s_objScanConnection = Open();
                foreach (string strSql in SCHEMA)
                {
                    using (SqliteCommand objCmd = new SqliteCommand(strSql, s_objScanConnection))
                    {
                        objCmd.ExecuteNonQuery();
                    }
                }
                // All later inserts share this one transaction and reach the file only when
                // Stoptransactions commits.
                s_objScanTransaction = s_objScanConnection.BeginTransaction();
            }
        }

        /// <summary>Makes an existing scan file current; false when there is none.</summary>
        public bool OpenScanFile(PartitionId p_objPartitionID, ScanType p_scanType)
        {
            // The existence check is done before taking the lock. A missing file leaves the
            // current scan as it was.
            string strPath = GetScanFilePath(p_objPartitionID, p_scanType);
            if (!File.Exists(strPath))
            {
                return false;
            }
            lock (s_objLock)
            {
                // Switching files ends any write in progress, so later InsertFolder and InsertFile
                // calls are dropped.
                Stoptransactions();
                s_strDatabasePath = strPath;
            }
            return true;
        }

        public void InsertFolder(SysFolder p_objFolder)
        {
            ExecuteInScan("INSERT INTO Folders (FolderNodeNumber, ParentFolderNodeNumber, Name, FolderPath, IsDeleted, PartitionID) VALUES (@node, @parent, @name, @path, @deleted, @partition)",
                "@node", p_objFolder.FolderID.FolderNodeNumber,
                "@parent", p_objFolder.ParentFolderID,
                "@name", p_objFolder.Name,
                "@path", p_objFolder.FolderPath,
                "@deleted", p_objFolder.Deleted,
                "@partition", p_objFolder.FolderID.PartitionID.PartitionIdOrOffset);
        }

        public void InsertFile(SysFile p_objFile)
        {
            FolderID objParent = p_objFile.FileID.ParentFolderID;
            // Selected starts at 0 and Type at NULL. If the sizes are integers, SizeOnDisk rounds
            // the byte size up to whole KiB: 1 byte and 1,024 bytes give 1, and 1,025 bytes give
            // 2. CompleteId joins partition, parent folder node and file node with underscores,
            // e.g. "2048_17_42".
            ExecuteInScan("INSERT INTO Files (" + FILE_COLUMNS + ") VALUES (0, NULL, @deleted, @name, @created, @modified, @access, @size, @path, @node, @reader, @parent, @partition, @id)",
                "@deleted", p_objFile.Deleted,
                "@name", p_objFile.Name,
                "@created", p_objFile.Created,
                "@modified", p_objFile.Modified,
                "@access", p_objFile.LastAccess,
                "@size", (p_objFile.ActualSize + 1023) / 1024,
                "@path", p_objFile.FolderPath,
                "@node", p_objFile.FileID.FileNodeNumber,
                "@reader", objParent.ReaderID,
                "@parent", objParent.FolderNodeNumber,
                "@partition", objParent.PartitionID.PartitionIdOrOffset,
                "@id", objParent.PartitionID.PartitionIdOrOffset + "_" + objParent.FolderNodeNumber + "_" + p_objFile.FileID.FileNodeNumber);
        }

        /// <summary>
        /// Commits the scan being written and closes its connection. Later inserts of that scan
        /// are dropped.
        /// </summary>
        public void Stoptransactions()
        {
            lock (s_objLock)
            {
                // Commit comes before closing so the inserts are kept. A second call finds both
                // fields null and does nothing.
                if (s_objScanTransaction != null)
                {
                    s_objScanTransaction.Commit();
                    s_objScanTransaction.Dispose();
                    s_objScanTransaction = null;
                }
                if (s_objScanConnection != null)
                {
                    s_objScanConnection.Close();
                    s_objScanConnection = null;
                }
            }
        }

        /// <summary>Gives the files of the current scan to another reader.</summary>
        public void UpdateReaderID(string p_strReaderID)
        {
            // Runs outside the scan transaction, on its own connection, and affects every Files
            // row of the current file.
            Execute("UPDATE Files SET ReaderID = @reader", "@reader", p_strReaderID);
        }

        /// <summary>Records a folder that holds files; -100 marks the end of the list.</summary>
        public void InsertIntoFolderItem(long p_lngFolderNodeNumber)
        {
            // Runs on its own connection, outside the scan transaction.
            Execute("INSERT INTO FolderItem (FolderNodeNumber) VALUES (@node)", "@node", p_lngFolderNodeNumber);
        }

        #endregion

        #region Reading a scan

        /// <summary>Makes the stored scan current and returns its list of folders that hold files.</summary>
        public DataTable getAllFolderItemContent(PartitionId p_objPartitionID, ScanType p_scanType)
        {
            // Opening the stored file also makes it current for every later read. A missing file
            // gives null, not an empty table.
            if (!OpenScanFile(p_objPartitionID, p_scanType))
            {
                return null;
            }
            return Query("SELECT FolderNodeNumber FROM FolderItem");
        }

        public DataTable getAllFolders()
        {
            // rowid order is insertion order, so folders come back in the order the scan wrote
            // them.
            return Query("SELECT FolderNodeNumber, ParentFolderNodeNumber, Name, FolderPath, IsDeleted, PartitionID FROM Folders ORDER BY rowid");
        }

        public int getAllFileCountFromFolder(SysFolder p_objFolder)
        {
            DataTable dtCount = Query("SELECT COUNT(*) FROM Files WHERE ParentFolderNodeNumber = @parent AND PartitionID = @partition",
                "@parent", p_objFolder.FolderID.FolderNodeNumber,
                "@partition", p_objFolder.FolderID.PartitionID.PartitionIdOrOffset);
            // COUNT(*) always yields exactly one row, so reading Rows[0][0] is sound even for an
            // empty folder.
            return Convert.ToInt32(dtCount.Rows[0][0]);
        }

        public DataTable getPageOfFilesForFolder(int lowerPageBoundary, int rowsPerPage, FolderID p_objFolderID)
        {
            return getPageOfFilesForFolder(lowerPageBoundary, rowsPerPage, p_objFolderID, null, null);
        }

        /// <summary>
        /// A page of a folder's files. The sort column must be one of the grid's data columns and
        /// the order "Descending" or anything else for ascending; other columns keep scan order.
        /// </summary>
        public DataTable getPageOfFilesForFolder(int lowerPageBoundary, int rowsPerPage, FolderID p_objFolderID, string p_strSortColumn, string p_strSortOrder)
        {
            // LIMIT and OFFSET pick rows after sorting. For example, lower 100 and rows 50 return
            // the 101st through 150th files.
            return Query("SELECT " + FILE_COLUMNS + " FROM Files WHERE ParentFolderNodeNumber = @parent AND PartitionID = @partition" +
                         OrderBy(p_strSortColumn, p_strSortOrder) + " LIMIT @rows OFFSET @lower",
                "@parent", p_objFolderID.FolderNodeNumber,
                "@partition", p_objFolderID.PartitionID.PartitionIdOrOffset,
                "@rows", rowsPerPage,
                "@lower", lowerPageBoundary);
        }

        public DataTable getAllPageOfFilesForFolder(FolderID p_objFolderID)
        {
            return Query("SELECT " + FILE_COLUMNS + " FROM Files WHERE ParentFolderNodeNumber = @parent AND PartitionID = @partition ORDER BY rowid",
                "@parent", p_objFolderID.FolderNodeNumber,
                "@partition", p_objFolderID.PartitionID.PartitionIdOrOffset);
        }

        /// <summary>One file's row, found by its node numbers; null when it is not in the scan.</summary>
        public DataRow getFileRow(FileID p_objFileID)
        {
            // Matches on file node and parent folder node only. LIMIT 1 keeps the first match in
            // insertion order.
            DataTable dtFile = Query("SELECT " + FILE_COLUMNS + " FROM Files WHERE FileNodeNumber = @node AND ParentFolderNodeNumber = @parent LIMIT 1",
                "@node", p_objFileID.FileNodeNumber,
                "@parent", p_objFileID.ParentFolderID.FolderNodeNumber);
            return dtFile.Rows.Count > 0 ? dtFile.Rows[0] : null;
        }

        /// <summary>Every file of the folder and of the folders below it.</summary>
        public DataTable getAllFilesUnderFolder(FolderID p_objFolderID)
        {
            // The tree starts at the given folder and repeatedly adds folders whose parent is
            // already in it. UNION drops nodes already present, which ends the walk if parent
            // links loop, and the <> test skips a folder listed as its own parent.
            return Query("WITH RECURSIVE Tree(Node) AS (SELECT @folder UNION SELECT Folders.FolderNodeNumber FROM Folders JOIN Tree ON Folders.ParentFolderNodeNumber = Tree.Node AND Folders.FolderNodeNumber <> Tree.Node) " +
                         "SELECT " + FILE_COLUMNS + " FROM Files WHERE ParentFolderNodeNumber IN (SELECT Node FROM Tree) ORDER BY rowid",
                "@folder", p_objFolderID.FolderNodeNumber);
        }

        #endregion

        #region Search

        /// <summary>
        /// Number of files under the given folders (and the folders below them) whose name contains
        /// p_strText (any when empty) and whose p_strDateColumn date lies in [p_dtFrom, p_dtTo]
        /// (no date test when p_strDateColumn is not a date column).
        /// </summary>
        public int getSearchResultCount(List<long> p_lstFolderNodes, string p_strText, string p_strDateColumn, DateTime p_dtFrom, DateTime p_dtTo)
        {
            List<object> lstParams;
            string strWhere = SearchCondition(p_lstFolderNodes, p_strText, p_strDateColumn, p_dtFrom, p_dtTo, out lstParams);
            // SearchTree and SearchCondition must get the same list, because the @folderN names
            // each one writes must line up.
            DataTable dtCount = Query(SearchTree(p_lstFolderNodes) + "SELECT COUNT(*) FROM Files WHERE " + strWhere, lstParams.ToArray());
            return Convert.ToInt32(dtCount.Rows[0][0]);
        }

        public DataTable getPageOfSearchResult(int lowerPageBoundary, int rowsPerPage, List<long> p_lstFolderNodes, string p_strText, string p_strDateColumn, DateTime p_dtFrom, DateTime p_dtTo, string p_strSortColumn, string p_strSortOrder)
        {
            List<object> lstParams;
            string strWhere = SearchCondition(p_lstFolderNodes, p_strText, p_strDateColumn, p_dtFrom, p_dtTo, out lstParams);
            // Paging parameters are appended after the search ones; their order does not matter,
            // since each value is bound to its name.
            lstParams.AddRange(new object[] { "@rows", rowsPerPage, "@lower", lowerPageBoundary });
            return Query(SearchTree(p_lstFolderNodes) + "SELECT " + FILE_COLUMNS + " FROM Files WHERE " + strWhere +
                         OrderBy(p_strSortColumn, p_strSortOrder) + " LIMIT @rows OFFSET @lower", lstParams.ToArray());
        }

        private static string SearchTree(List<long> p_lstFolderNodes)
        {
            List<string> lstFolderSelects = new List<string>();
            for (int i = 0; i < p_lstFolderNodes.Count; i++)
            {
                // One seed row per chosen folder; the index matches the @folderN name that
                // SearchCondition binds.
                lstFolderSelects.Add("SELECT @folder" + i);
            }
            if (lstFolderSelects.Count == 0)
            {
                // With no folders the only seed is NULL. No folder's parent equals NULL, and IN
                // never matches NULL, so the search finds nothing.
                lstFolderSelects.Add("SELECT NULL");
            }
            return "WITH RECURSIVE Tree(Node) AS (" + string.Join(" UNION ", lstFolderSelects.ToArray()) +
                   " UNION SELECT Folders.FolderNodeNumber FROM Folders JOIN Tree ON Folders.ParentFolderNodeNumber = Tree.Node AND Folders.FolderNodeNumber <> Tree.Node) ";
        }

        private static string SearchCondition(List<long> p_lstFolderNodes, string p_strText, string p_strDateColumn, DateTime p_dtFrom, DateTime p_dtTo, out List<object> p_lstParams)
        {
            p_lstParams = new List<object>();
            // Parameters are kept as flat name, value pairs, the form AddParameters reads.
            for (int i = 0; i < p_lstFolderNodes.Count; i++)
            {
                p_lstParams.Add("@folder" + i);
                p_lstParams.Add(p_lstFolderNodes[i]);
            }
            string strWhere = "ParentFolderNodeNumber IN (SELECT Node FROM Tree)";
            if (!string.IsNullOrEmpty(p_strText))
            {
                // instr on lower-cased text makes this a case-insensitive substring test. For
                // example, "rep" matches "Report.doc".
                strWhere += " AND instr(lower(Name), lower(@text)) > 0";
                p_lstParams.Add("@text");
                p_lstParams.Add(p_strText);
            }
            // Only these three names are placed into the SQL. Any other value, including null,
            // turns the date test off.
            if (p_strDateColumn == "Created" || p_strDateColumn == "Modified" || p_strDateColumn == "LastAccess")
            {
                // Both bounds are inclusive.
                strWhere += " AND " + p_strDateColumn + " >= @from AND " + p_strDateColumn + " <= @to";
                p_lstParams.AddRange(new object[] { "@from", p_dtFrom, "@to", p_dtTo });
            }
            return strWhere;
        }

        #endregion

        #region SQL helpers

        private static string OrderBy(string p_strSortColumn, string p_strSortOrder)
        {
            // Only listed column names are placed into the SQL; anything else falls back to
            // insertion order.
            if (string.IsNullOrEmpty(p_strSortColumn) || !SORTABLE_COLUMNS.Contains(p_strSortColumn))
            {
                return " ORDER BY rowid";
            }
            // rowid as the second key keeps rows with equal sort values in a fixed order, so pages
            // neither overlap nor skip rows.
            return " ORDER BY " + p_strSortColumn + (p_strSortOrder == "Descending" ? " DESC" : " ASC") + ", rowid";
        }

        private static SqliteConnection Open()
        {
            // Reads that come before any CreateScanFile or OpenScanFile end here with an
            // exception.
            if (string.IsNullOrEmpty(s_strDatabasePath))
            {
                throw new InvalidOperationException("No scan has been made or loaded.");
            }
            // The caller owns the returned open connection and must close it.
            SqliteConnection objConnection = new SqliteConnection("Data Source=" + s_strDatabasePath + ";Version=3;");
            objConnection.Open();
            return objConnection;
        }

        private static void AddParameters(SqliteCommand p_objCmd, object[] p_objParams)
        {
            // The loop reads pairs, so a trailing name without a value is ignored.
            for (int i = 0; i + 1 < p_objParams.Length; i += 2)
            {
                // A null value is bound as DBNull so SQLite stores NULL.
                p_objCmd.Parameters.AddWithValue((string)p_objParams[i], p_objParams[i + 1] ?? DBNull.Value);
            }
        }

        private static void ExecuteInScan(string p_strSql, params object[] p_objParams)
        {
            lock (s_objLock)
            {
                // With no scan being written, the insert is silently skipped.
                if (s_objScanTransaction == null)
                {
                    return;
                }
                using (SqliteCommand objCmd = new SqliteCommand(p_strSql, s_objScanConnection, s_objScanTransaction))
                {
                    AddParameters(objCmd, p_objParams);
                    objCmd.ExecuteNonQuery();
                }
            }
        }

        private static void Execute(string p_strSql, params object[] p_objParams)
        {
            lock (s_objLock)
            {
                // Each call opens and closes its own connection to the current file, inside the
                // lock.
                using (SqliteConnection objConnection = Open())
                using (SqliteCommand objCmd = new SqliteCommand(p_strSql, objConnection))
                {
                    AddParameters(objCmd, p_objParams);
                    objCmd.ExecuteNonQuery();
                }
            }
        }

        private static DataTable Query(string p_strSql, params object[] p_objParams)
        {
            lock (s_objLock)
            {
                using (SqliteConnection objConnection = Open())
                using (SqliteCommand objCmd = new SqliteCommand(p_strSql, objConnection))
                {
                    AddParameters(objCmd, p_objParams);
                    DataTable dtResult = new DataTable();
                    using (SqliteDataReader objReader = objCmd.ExecuteReader())
                    {
                        // The whole result is loaded before the connection closes, so the returned
                        // table stays usable after this method returns.
                        dtResult.Load(objReader);
                    }
                    return dtResult;
                }
            }
        }

        #endregion
    }
}
