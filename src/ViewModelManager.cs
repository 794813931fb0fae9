/*
 * Manages storage readers for disk images and partitions, and copies files out of them. Reader
 * settings come from XML files beside the assembly, which are decrypted when they do not start
 * with an XML declaration. Readers are created through StorageReaderManager and kept in a map
 * keyed by reader ID. Their folder, file, partition and progress events are routed to the file
 * system presenter, or into the SaveFile export path while a folder export is running. Export
 * failures go to CSV reports, and mail containers are opened in a separate viewer process. All of
 * this state lives on one shared instance returned by GetManagerInstance.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml;

using PrinoVex;
using PrinoVex.ExportIncl;
using System.Configuration;

using TORTEZA;
using TORTEZA.FileSystemItems;
using TORTEZA.Storage;
using TORTEZA.Logger;
using TORTEZA.StorageReaderManager;
using PrinoVex.Storage.IO;
using System.Resources;
#endregion

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// Reader events call back into this same instance. Event handlers, export loops and UI-driven
    /// lookups therefore all read and change the same fields: the reader map, m_StorageReader,
    /// m_objStorageReader, the export flags and the CSV writers.
    /// </summary>
    internal class ViewModelManager
    {
        /// <summary>
        /// The single instance handed out by GetManagerInstance; it stays null until the first call
        /// to that method.
        /// </summary>
        internal static ViewModelManager objVMManager;
        /// <summary>
        /// Passed to CreateDecryptor as both the key and the initialization vector whenever
        /// DecryptXMLFile reads an encrypted settings file. Sixteen bytes matches a 128-bit
        /// Rijndael key and the default 128-bit block size.
        /// </summary>
        private byte[] key;
        #region Fields

        AddFileViewPresenter objAddFileViewPresenter;
        AddFileSystemViewPresenter m_objAddFileSystemViewPresenter;
        AddFileViewWithoutBrowseOptionPresenter objAddFileViewWithoutBrowsePresenter;
        FileSystemUIComponentPresenter objFileSystemCompPresenter;

        /// <summary>
        /// Maps a reader ID string to its open reader. ProcessPartitions and GetPartitionsFromDisk
        /// add entries under ReaderID.ToString(), CloseFileObject removes them, and every
        /// per-reader operation looks its reader up here by that string.
        /// </summary>
        Dictionary<string, IStorageReader> m_dictReaderIDToReaderObjMap;
        /// <summary>
        /// The reader used for the current scan or export. The SaveFile overloads switch it to the
        /// file's parent-folder reader when the map holds one; otherwise they keep whatever an
        /// earlier call left here.
        /// </summary>
        IStorageReader m_StorageReader;

        /// <summary>
        /// Only Search assigns this, and clears it when the search ends. While it is non-empty,
        /// every eFileFound file is attributed to it rather than to the file's parent-folder
        /// reader.
        /// </summary>
        string CurrentSearchReaderID;

        /// <summary>
        /// While true, p_objReader_eFileFound exports each reported file to m_strPath instead of
        /// adding it to the view. Within this class only SaveFolder assigns it, and only to true.
        /// </summary>
        internal bool m_SaveFile;

        /// <summary>
        /// Destination root for folder exports, set by SaveFolder and read by the file-found
        /// handler.
        /// </summary>
        string m_strPath;
        /// <summary>
        /// Becomes true once the failure report writer in _csvWriter[0] exists, so later failures
        /// add rows to the same file instead of opening a new one.
        /// </summary>
        internal bool m_boolIsCSVGenerated = false;
        /// <summary>
        /// Same guard for the long-path report writer in _csvWriter[1], which CreateDir creates the
        /// first time a path is reported as too long.
        /// </summary>
        internal bool m_boolIsLongPathCSVGenerated = false;
        /// <summary>
        /// Set by scanPartition to the partition it was last asked to scan.
        /// </summary>
        PartitionInfo m_PartitionInfo;  //Partition Information for recscan ... 

        /// <summary>
        /// Slot 0 holds the failure report and slot 1 the long-path report. Each slot is filled
        /// lazily by CreateCSVReports or CreateLongPathCSVReports.
        /// </summary>
        CSVWriter[] _csvWriter = new CSVWriter[8];

        internal bool m_blFirstTimeScan;
        /// <summary>
        /// Checked before each chunk in the SaveFile overloads that take a destination path first;
        /// StopExtract sets it so those copy loops stop early.
        /// </summary>
        internal bool blStopExport;
        /// <summary>
        /// Reader created by GetPartitionsFromDisk. scanPartition, SaveFolder and GetFolderItems
        /// all use this field rather than looking a reader up in the map.
        /// </summary>
        internal IStorageReader m_objStorageReader;
        /// <summary>
        /// Filter handed to partition scans; scanPartition sets its ALL flag to true before each
        /// scan.
        /// </summary>
        SCAN_FILTER m_ObjScanFilter;

        #endregion

        #region Constructor

        /// <summary>
        /// Private so the only way to get an instance is through GetManagerInstance. The reader map
        /// starts empty, and the key array has a fixed length of 16 bytes.
        /// </summary>
        private ViewModelManager()
        {
            key = new byte[16]; // placeholder: configuration file encryption key
            m_dictReaderIDToReaderObjMap = new Dictionary<string, IStorageReader>();

        }

        #endregion

        #region Methods

        /// <summary>
        /// Lazy creation: the first call builds the instance and later calls return the same
        /// object. There is no lock around the null check.
        /// </summary>
        internal static ViewModelManager GetManagerInstance()
        {
            if (objVMManager == null)
            {
                objVMManager = new ViewModelManager();
            }

            return objVMManager;
        }

        /// <summary>
        /// Returns the settings file as text. For plain XML this is the text IsXmlEncrypted has
        /// already read. For anything else the file is reopened and run through a Rijndael
        /// decryptor. Any failure is logged, and the method then returns whatever plainText held at
        /// that moment.
        /// </summary>
        public string DecryptXMLFile(string p_FilePath)
        {
            string plainText = "";
            try
            {
                // IsXmlEncrypted also reports true for a null, empty or missing path and sets
                // plainText to null. In that case the FileStream constructor throws, the catch
                // logs it, and the method returns null. GetScanFiltersFromXML then fails on
                // LoadXml(null), and GetClassNameFromReaderXMLFile fails on strFile.ToString();
                // both are caught by their own handlers.
                if (IsXmlEncrypted(p_FilePath, out plainText))
                {
                    // open the encrypted file
                    System.IO.FileStream fsread = new System.IO.FileStream(p_FilePath,
                    System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, FileShare.ReadWrite);

                    // Create a decryptor to perform the stream transform. 
                    RijndaelManaged algorithm = new RijndaelManaged();

                    // The same key array serves as key and IV. The CryptoStream undoes the
                    // transform on the raw bytes, so a file is read correctly only if it was
                    // encrypted the same way.
                    CryptoStream crStream = new CryptoStream(fsread, algorithm.CreateDecryptor(key, key),
                                                                            CryptoStreamMode.Read);
                    // StreamReader decodes the decrypted bytes with its default UTF-8 detection,
                    // and ReadToEnd pulls the whole document into memory.
                    plainText = new StreamReader(crStream).ReadToEnd();
                    crStream.Close();
                    fsread.Close();
                }
            }
            catch (Exception exc)
            {
                this.LogError(exc);
            }
            // An encrypted file is read twice. IsXmlEncrypted reads the ciphertext as text just to
            // test the prefix, and the decryptor then rereads the file from disk.
            return plainText;

        }

        /// <summary>
        /// Encryption is inferred only from the leading text. Any readable file that does not begin
        /// with an XML declaration is treated as encrypted. The out value holds the raw file text
        /// whenever the file exists.
        /// </summary>
        private bool IsXmlEncrypted(string p_filePath, out string xmlString)
        {
            bool encrypted = true;
            xmlString = null;

            if (!string.IsNullOrEmpty(p_filePath) && File.Exists(p_filePath))
            {
                xmlString = File.ReadAllText(p_filePath);

                // File.ReadAllText strips a byte-order mark, so a UTF-8 file saved with a BOM
                // still counts as plain XML here.
                if (xmlString.StartsWith("<?xml"))
                {
                    encrypted = false;
                }
            }

            return encrypted;
        }


        /// <summary>
        /// The file name is appended with no separator in between. "D:\Out\" yields
        /// "D:\Out\FailureReport.csv", but "D:\Out" yields "D:\OutFailureReport.csv". Callers on
        /// the folder-export path pass a root that ends in a separator because the file-found
        /// handler adds one.
        /// </summary>
        private bool CreateCSVReports(string p_strDestinationPath)
        {
            bool _blnReturn = false;
            try
            {
                _csvWriter[0] = new CSVWriter(p_strDestinationPath + "FailureReport.csv");
                _blnReturn = true;
            }
            catch (Exception)
            {
                throw;
            }
            return _blnReturn;
        }

        /// <summary>
        /// Uses the same plain concatenation as CreateCSVReports, with the name taken from
        /// ConfigurationSettings.LongPathExportItemsCSVName plus ".csv". Any exception from
        /// CSVWriter propagates to CreateDir's catch.
        /// </summary>
        private bool CreateLongPathCSVReports(string p_strDestinationPath)
        {
            bool _blnReturn = false;

            _csvWriter[1] = new CSVWriter(p_strDestinationPath + ConfigurationSettings.LongPathExportItemsCSVName + ".csv");

            _blnReturn = true;
            return _blnReturn;
        }

        /// <summary>
        /// Creates a new reader for the image behind the first non-null reader found in the map and
        /// starts a scan on it. The PartitionInfo argument is not read. The new reader becomes
        /// m_StorageReader and receives event handlers, but it is not added to the map.
        /// </summary>
        internal void Scan(PartitionInfo p_objPartitionToScan)
        {
            StorageReaderParams objStorageReaderParams = null;
            StorageParams objStorageParams = null;
            FileSystemReaderParams objFSReaderParams = null;
            FSReaderScanParams objScanParams = null;
            string strFactoryClassName = null;
            string strDllName = null;
            object[] objArrParameter = null;

            IStorageReader objReader = null;

            string strImagePath = null;

            try
            {
                objFSReaderParams = new FileSystemReaderParams();

                objStorageParams = new StorageParams();
                if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.Count > 0)
                {
                    // Dictionary enumeration order is not defined, so with several open readers
                    // the image picked here is whichever non-null entry comes first. With an empty
                    // map, DriveFilePath stays null.
                    foreach (string strReaderID in m_dictReaderIDToReaderObjMap.Keys)
                    {
                        IStorageReader objStorageReader = m_dictReaderIDToReaderObjMap[strReaderID];

                        if (objStorageReader != null)
                        {
                            strImagePath = objStorageReader.FilePath;
                            break;
                        }
                    }
                }

                objFSReaderParams.DriveFilePath = strImagePath;

                objStorageParams.FileSystemReaderParams = objFSReaderParams;

                #region Open Appropriate Storage Reader

                // The factory class and DLL path are chosen from StorageReader.xml using the
                // current Common.AppSettings reader name and extension.
                GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDllName);

                objArrParameter = new object[1];
                objArrParameter[0] = objStorageParams;

                objStorageReaderParams = new StorageReaderParams();
                objStorageReaderParams.DllPath = strDllName;
                objStorageReaderParams.FactoryClassName = strFactoryClassName;
                objStorageReaderParams.Parameters = objArrParameter;

                objScanParams = new FSReaderScanParams();
                // m_objAddFileSystemViewPresenter has to be set already. If it is null this line
                // throws, the catch logs the error, and no scan starts.
                objScanParams.ScanFilter = m_objAddFileSystemViewPresenter.objScanFilter;

                TORTEZA.StorageReaderManager.StorageReaderManager objManager = new TORTEZA.StorageReaderManager.StorageReaderManager();

                objReader = objManager.GetStorageReader(objStorageReaderParams);

                // Handlers are attached before Scan runs so no early folder, file or progress
                // events are missed.
                RegisterReaderEvents(ref objReader);
                m_StorageReader = objReader;

                objReader.Scan(objScanParams);


                #endregion Open Appropriate Storage Reader
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Removes the reader from the map so later lookups by this ID fail. Outside VHDX viewer
        /// mode the add-file presenter is first told that the reader's file path is closed. An
        /// empty or unknown ID does nothing.
        /// </summary>
        internal void CloseFileObject(string p_strReaderID)
        {
            IStorageReader objReader = null;

            if (!string.IsNullOrEmpty(p_strReaderID) && m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
            {
                objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];

                if (!Common.AppSettings.IsViewerVHDX)
                {
                    if (m_objAddFileSystemViewPresenter != null)
                    {
                        m_objAddFileSystemViewPresenter.FileClosed(objReader.FilePath);
                    }
                }

                // Only the map entry is dropped. The reader is not stopped here and its event
                // subscriptions stay in place.
                m_dictReaderIDToReaderObjMap.Remove(p_strReaderID);
            }
        }

        /// <summary>
        /// Loads XML\ScanFilters.xml from the assembly's folder and collects the Text attribute of
        /// each Filters element in document order. It returns null when there are no such elements
        /// or when loading fails.
        /// </summary>
        internal List<string> GetScanFiltersFromXML()
        {
            List<string> liReturn = null;
            string strFile = null;
            string strBaseDir = null;
            XmlNodeList objXMLNodeList = null;

            try
            {
                // The directory is cut at the last separator in the assembly location. For
                // "C:\App\bin\x.dll" this gives "C:\App\bin", and the result is
                // "C:\App\bin\XML\ScanFilters.xml".
                strBaseDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
                strBaseDir = strBaseDir.Substring(0, strBaseDir.LastIndexOf(Path.DirectorySeparatorChar));

                strBaseDir = strBaseDir + Path.DirectorySeparatorChar + "XML" + Path.DirectorySeparatorChar + "ScanFilters.xml";

                strFile = DecryptXMLFile(strBaseDir);

                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops LoadXml from fetching any external DTDs or entities the
                // settings file references.
                doc.XmlResolver = null;
                doc.LoadXml(strFile);

                objXMLNodeList = doc.GetElementsByTagName("Filters");

                if (objXMLNodeList != null && objXMLNodeList.Count > 0)
                {
                    liReturn = new List<string>();

                    foreach (XmlNode objXmlNode in objXMLNodeList)
                    {
                        // A Filters element without a Text attribute throws here. The list already
                        // built is still returned, holding only the entries read before that
                        // element.
                        liReturn.Add(objXmlNode.Attributes["Text"].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return liReturn;
        }


        /// <summary>
        /// Writes the file to folder\name and returns that path. Null or empty arguments return
        /// null with no work done. An existing target or a null GetFiles result returns the path
        /// untouched. An unknown reader ID or a failed read ends in the catch below, which returns
        /// null.
        /// </summary>
        internal string SaveFile(FileID p_objFileID, string p_strFolderPath, string p_strFileName, string p_strReaderID)
        {
            string strPath = null;

            FileStream fsSave = null;
            byte[] bytData = null;
            int intBytesRead = 0;
            int intReadCount = 0;
            FileID[] objArrFileID = null;
            SysFile[] objArrFile = null;
            SysFile objFile = null;
            IStorageReader objReader = null;
            int intBufferSize = 0;

            string strDestinationPath = p_strFolderPath;

            if (p_objFileID != null && !string.IsNullOrEmpty(p_strFolderPath) && !string.IsNullOrEmpty(p_strFileName) && !string.IsNullOrEmpty(p_strReaderID))
            {

                try
                {
                    objArrFileID = new FileID[1];
                    objArrFileID[0] = p_objFileID;



                    // An unknown reader ID leaves objReader null, and the GetFiles call on the
                    // next line throws into the catch.
                    if (m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                    {
                        objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                    }

                    // GetFiles is called before the existence check, so a file that already exists
                    // still costs one lookup in the reader.
                    objArrFile = objReader.GetFiles(objArrFileID);

                    strPath = p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName;

                    // An existing target is never overwritten or renamed. The method returns the
                    // path as it is, so the caller cannot tell a fresh copy from a file that was
                    // already there.
                    if (!File.Exists(strPath))
                    {
                        if (objArrFile == null)
                        {
                            return strPath;
                        }

                        objFile = objArrFile[0];

                        intBytesRead = 0;
                        // Chunks are 512,000 bytes. For an ActualSize of 1,100,000 the reads are
                        // 512,000, then 512,000, then 76,000 once the remainder drops below the
                        // buffer size.
                        intBufferSize = 512000;

                        // FileMode.Append creates the file. Because of the File.Exists check above
                        // it is always new at this point, so nothing is appended to older content.
                        fsSave = new FileStream(p_strFolderPath + Path.DirectorySeparatorChar +
                                                p_strFileName,
                                                FileMode.Append,
                                                FileAccess.Write);

                        // A read error ends the copy: the partial file is deleted and no path is
                        // returned.
                        while (intBytesRead < objFile.ActualSize)
                        {
                            try
                            {

                                // The cast to int is safe only because the remainder is smaller
                                // than intBufferSize at this point.
                                if ((objFile.ActualSize - intBytesRead) < intBufferSize)
                                {
                                    intBufferSize = (int)(objFile.ActualSize - intBytesRead);
                                }

                                // Read can return a count different from bytData.Length. The
                                // buffer is written in full, but the offset advances by the
                                // returned count.
                                intReadCount = objReader.Read(p_objFileID, out bytData, intBytesRead, intBufferSize);

                                fsSave.Write(bytData, 0, bytData.Length);

                                intBytesRead += intReadCount;

                            }
                            catch
                            {
                                // The partial file is dropped and the error reported below.
                                fsSave.Close();
                                File.Delete(strPath);
                                throw;
                            }
                        }
                        fsSave.Close();
                        fsSave = null;

                        // When enabled, the source access, creation and write times are copied
                        // onto the exported file. A failure here is only logged and does not
                        // affect the returned path.
                        if (ConfigurationSettings.IsPastDateAllowedInExport)
                        {

                            try
                            {
                                File.SetLastAccessTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.LastAccess);

                                File.SetCreationTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.Created);

                                File.SetLastWriteTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.Modified);

                                FileAttributes attributes = File.GetAttributes(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName);

                                File.SetAttributes(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, attributes);
                            }
                            catch (Exception exc)
                            {
                                Common.LogFile.Error(exc);
                            }
                        }
                        // Reassigns the same path built before the copy; the success return value
                        // equals that target path.
                        strPath = p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName;
                    }

                }
                catch (Exception ex)
                {
                    strPath = null;
                    if (ConfigurationSettings.IsExportReportGenerated)
                    {
                        if (!m_boolIsCSVGenerated)
                        {
                            // With reporting on, the first failure creates FailureReport.csv in
                            // the destination folder. Every later failure adds a row to it, and
                            // the log gets no entry.
                            m_boolIsCSVGenerated = CreateCSVReports(strDestinationPath);
                        }

                        // Commas in the message become spaces, so each CSV row keeps three
                        // columns.
                        _csvWriter[0].AddRow(p_strFileName, p_strFolderPath, ex.Message.Replace(",", " "));
                    }
                    else
                    {
                        LogError(ex);
                    }
                }
                return strPath;
            }

            return strPath;
        }

        /// <summary>
        /// Same copy as the four-argument overload. When p_blIsPartial is true the loop stops after
        /// the first chunk, so the target receives at most 512,000 bytes: the start of the file
        /// rather than all of it.
        /// </summary>
        internal string SaveFile(FileID p_objFileID, string p_strFolderPath, string p_strFileName, string p_strReaderID, bool p_blIsPartial)
        {
            string strPath = null;

            FileStream fsSave = null;
            byte[] bytData = null;
            int intBytesRead = 0;
            int intReadCount = 0;
            FileID[] objArrFileID = null;
            SysFile[] objArrFile = null;
            SysFile objFile = null;
            IStorageReader objReader = null;
            int intBufferSize = 0;

            string strDestinationPath = p_strFolderPath;

            if (p_objFileID != null && !string.IsNullOrEmpty(p_strFolderPath) && !string.IsNullOrEmpty(p_strFileName) && !string.IsNullOrEmpty(p_strReaderID))
            {

                try
                {
                    objArrFileID = new FileID[1];
                    objArrFileID[0] = p_objFileID;



                    if (m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                    {
                        objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                    }

                    objArrFile = objReader.GetFiles(objArrFileID);

                    strPath = p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName;

                    if (!File.Exists(strPath))
                    {
                        if (objArrFile == null)
                        {
                            return strPath;
                        }

                        objFile = objArrFile[0];

                        intBytesRead = 0;
                        intBufferSize = 512000;

                        fsSave = new FileStream(p_strFolderPath + Path.DirectorySeparatorChar +
                                                p_strFileName,
                                                FileMode.Append,
                                                FileAccess.Write);

                        while (intBytesRead < objFile.ActualSize)
                        {
                            try
                            {

                                if ((objFile.ActualSize - intBytesRead) < intBufferSize)
                                {
                                    intBufferSize = (int)(objFile.ActualSize - intBytesRead);
                                }

                                intReadCount = objReader.Read(p_objFileID, out bytData, intBytesRead, intBufferSize);

                                fsSave.Write(bytData, 0, bytData.Length);

                                intBytesRead += intReadCount;

                                // The break comes after the write and the offset update, so the
                                // first chunk is always kept. The timestamp step below still runs
                                // on the shortened file.
                                if (p_blIsPartial)
                                {
                                    break;
                                }
                            }
                            catch
                            {
                                // The partial file is dropped and the error reported below.
                                fsSave.Close();
                                File.Delete(strPath);
                                throw;
                            }
                        }
                        fsSave.Close();
                        fsSave = null;

                        if (ConfigurationSettings.IsPastDateAllowedInExport)
                        {

                            try
                            {
                                File.SetLastAccessTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.LastAccess);

                                File.SetCreationTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.Created);

                                File.SetLastWriteTime(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, objFile.Modified);

                                FileAttributes attributes = File.GetAttributes(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName);

                                File.SetAttributes(p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName, attributes);
                            }
                            catch (Exception exc)
                            {
                                Common.LogFile.Error(exc);
                            }
                        }
                        strPath = p_strFolderPath + Path.DirectorySeparatorChar + p_strFileName;
                    }

                }
                catch (Exception ex)
                {
                    strPath = null;
                    if (ConfigurationSettings.IsExportReportGenerated)
                    {
                        if (!m_boolIsCSVGenerated)
                        {
                            m_boolIsCSVGenerated = CreateCSVReports(strDestinationPath);
                        }

                        _csvWriter[0].AddRow(p_strFileName, p_strFolderPath, ex.Message.Replace(",", " "));
                    }
                    else
                    {
                        LogError(ex);
                    }
                }
                return strPath;
            }

            return strPath;
        }

        /// <summary>
        /// Removing each handler before adding it means repeated calls on the same reader leave
        /// exactly one subscription per event. Removing a delegate that was never added does
        /// nothing. The ref modifier is not needed for this.
        /// </summary>
        private void RegisterReaderEvents(ref IStorageReader p_objReader)
        {
            if (p_objReader != null)
            {
                // Delegates built from the same instance method compare equal, so this removes a
                // handler added by an earlier call.
                p_objReader.eFileFound -= new FileFound(p_objReader_eFileFound);
                p_objReader.ePartitionFound -= new PartitionFound(p_objReader_epartitionFound);
                p_objReader.eFolderFound -= new FolderFound(p_objReader_eFolderFound);
                p_objReader.eUpdatePercent -= new UpdateProgress(p_objReader_eUpdatePercent);
            }

            if (p_objReader != null)
            {
                p_objReader.eFileFound += new FileFound(p_objReader_eFileFound);
                p_objReader.ePartitionFound += new PartitionFound(p_objReader_epartitionFound);
                p_objReader.eFolderFound += new FolderFound(p_objReader_eFolderFound);
                p_objReader.eUpdatePercent += new UpdateProgress(p_objReader_eUpdatePercent);
            }
        }

        /// <summary>
        /// Returns the reader's SysFile for one ID. The result is null when the reader ID is
        /// unknown, when GetFiles returns null, or when its first element is null. A null reader ID
        /// makes ContainsKey throw ArgumentNullException, which is logged and also gives null.
        /// </summary>
        internal SysFile GetFileObjFromFileID(FileID p_objFileID, string p_strReaderID)
        {
            SysFile objFile = null;
            FileID[] objArrFileID = null;
            SysFile[] objArrFile = null;
            IStorageReader objReader = null;

            try
            {
                objArrFileID = new FileID[1];
                objArrFileID[0] = p_objFileID;

                if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                {
                    objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                }

                if (objReader != null)
                {
                    objArrFile = objReader.GetFiles(objArrFileID);
                }

                if (objArrFile != null && objArrFile[0] != null)
                {
                    objFile = objArrFile[0];
                }

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return objFile;
        }

        /// <summary>
        /// Asks a reader to list the files of one folder; the results come back through the
        /// reader's events. Common._m_LstFolderId holds the folder's node number only during this
        /// call and is emptied afterwards.
        /// </summary>
        internal void GetFolderItems(string p_strReaderID, SysFolder p_objFolder)
        {

            IStorageReader objReader = null;

            try
            {
                // The caller's reader ID is replaced with m_objStorageReader's ID, so the map
                // lookup always targets the reader created by GetPartitionsFromDisk. If that
                // reader is unset, this throws into the catch.
                p_strReaderID = m_objStorageReader.ReaderID;
                if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                {
                    objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                }
                // The node number is recorded and the shared item counter reset before
                // GetFolderFiles runs, so any code reading them during the call sees this folder.
                Common._m_LstFolderId.Add(p_objFolder.FolderID.FolderNodeNumber.ToString());
                Common._resetItemCount = 0;
                objReader.GetFolderFiles(p_objFolder.FolderID);
                //Clear the data from list holding all Folder IDs.
                Common._m_LstFolderId.Clear();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                // The finally block empties the list even when GetFolderFiles throws, so no folder
                // number carries over to the next call.
                Common._m_LstFolderId.Clear();
            }
        }

        /// <summary>
        /// Picks a viewer by the file name's ending, compared case-insensitively: PST, OST, EDB or
        /// MBOX. Any other name does nothing. The source path is always the reader's own FilePath.
        /// </summary>
        internal void OpenMailFileInViewer(SysFile p_objFile, string p_strReaderID)
        {
            string strSourceFilePath = null;
            string strPath = null;
            string strCmd = null;
            string strSeperator = ",";
            IStorageReader objReader = null;

            try
            {
                if (p_objFile != null && p_strReaderID != null)
                {

                    if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                    {
                        objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                    }

                    if (objReader == null)
                    {
                        return;
                    }

                    // The reader is told which file is being previewed before the viewer starts.
                    objReader.FileToPreview = p_objFile;

                    strSourceFilePath = objReader.FilePath;
                    // Viewer executables are looked up in the same folder as this assembly.
                    strPath = Assembly.GetExecutingAssembly().Location;
                    strPath = strPath.Substring(0, strPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar));

                    // EndsWith checks only the last characters, so "archive.pst" and "ARCHIVE.PST"
                    // both match, and so does any name ending in those letters without a dot.
                    if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("PST".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "OutlookViewer", "OutlookViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("OST".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "OSTViewer", "OSTViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("EDB".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "EDBViewer", "EDBViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("MBOX".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "MBOXViewer", "MBOXViewer.exe");
                    }


                }
            }
            catch (Exception exc)
            {
                this.LogError(exc);
            }
        }


        /// <summary>
        /// Same dispatch, with two differences. A non-empty p_strSourcePath replaces the reader's
        /// path as the viewer's source. Names matching none of the three container endings go to
        /// the MBOX viewer either when the name ends in MBOX or when the file at p_strSourcePath
        /// passes the byte-marker check.
        /// </summary>
        internal void OpenMailFileInViewer(SysFile p_objFile, string p_strReaderID, string p_strSourcePath)
        {
            string strSourceFilePath = null;
            string strPath = null;
            string strCmd = null;
            string strSeperator = ",";
            IStorageReader objReader = null;

            try
            {
                if (p_objFile != null && p_strReaderID != null)
                {

                    if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
                    {
                        objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
                    }

                    if (objReader == null)
                    {
                        return;
                    }

                    objReader.FileToPreview = p_objFile;
                    // The argument takes precedence, which lets callers point the viewer at an
                    // extracted copy instead of the container image.
                    if (string.IsNullOrEmpty(p_strSourcePath))
                    {
                        strSourceFilePath = objReader.FilePath;
                    }
                    else
                    {
                        strSourceFilePath = p_strSourcePath;
                    }
                    strPath = Assembly.GetExecutingAssembly().Location;
                    strPath = strPath.Substring(0, strPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar));

                    if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("PST".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "OutlookViewer", "OutlookViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("OST".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "OSTViewer", "OSTViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name) && p_objFile.Name.ToLower().EndsWith("EDB".ToLower()))
                    {
                        LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "EDBViewer", "EDBViewer.exe");
                    }
                    else if (!string.IsNullOrEmpty(p_objFile.Name))
                    {
                        // The content check always opens p_strSourcePath. When that argument is
                        // empty, the FileStream constructor throws, the catch logs it, and no
                        // viewer starts. The check is skipped when the name already ends in MBOX.
                        if ((p_objFile.Name.ToLower().EndsWith("MBOX".ToLower())) || (IsMimeBoundryFile(p_strSourcePath)))
                        {
                            LaunchViewer(p_objFile, strSourceFilePath, ref strPath, ref strCmd, strSeperator, "MBOXViewer", "MBOXViewer.exe");
                        }
                    }


                }
            }
            catch (Exception exc)
            {
                this.LogError(exc);
            }

        }

        /// <summary>
        /// Reads at most the first 15 bytes and tests them for mail markers starting at index 0.
        /// File-open errors and index errors from short files are not caught here; callers catch
        /// them.
        /// </summary>
        internal bool IsMimeBoundryFile(string p_strSourceFile)
        {
            using (FileStream fs = new FileStream(p_strSourceFile, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                // ReadBytes returns fewer than 15 bytes at end of file. The offset checks below
                // reach index 12, so files under 13 bytes can throw IndexOutOfRangeException when
                // earlier bytes partly match.
                byte[] byteArray = br.ReadBytes(15);
                int i = 0;
                return IsMBOXMarkerFound(ref byteArray, ref i);
            }

        }

        /// <summary>
        /// Tests for a five-byte marker at p_iIndex. When p_iIndex is at least 2, the marker counts
        /// only if the byte before it is 10 or 13. Otherwise the test falls through to isValidEmlx.
        /// </summary>
        private bool IsMBOXMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            // With index 0, which is what IsMimeBoundryFile passes, this is false and the else
            // branch tests the marker at the very start.
            if ((p_iIndex - 2) >= 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 10) || (p_bytMailData[p_iIndex - 1] == 13))
                {
                    if (p_bytMailData[p_iIndex] == 0x46 && p_bytMailData[p_iIndex + 1] == 0x72 && p_bytMailData[p_iIndex + 2] == 0x6f && p_bytMailData[p_iIndex + 3] == 0x6d && p_bytMailData[p_iIndex + 4] == 0x20)
                    {
                        return true;
                    }
                }
                // Reached only after the newline-preceded test fails. isValidEmlx repeats the same
                // test in this branch, so it also returns false here.
                if (isValidEmlx(ref p_bytMailData, ref p_iIndex))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (p_bytMailData[p_iIndex] == 0x46 && p_bytMailData[p_iIndex + 1] == 0x72 && p_bytMailData[p_iIndex + 2] == 0x6f && p_bytMailData[p_iIndex + 3] == 0x6d && p_bytMailData[p_iIndex + 4] == 0x20)
                {
                    return true;
                }
                if (isValidEmlx(ref p_bytMailData, ref p_iIndex))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// At index 0 it accepts several fixed byte patterns: the five-byte marker at the start, a
        /// seven-byte marker at the start, a six-byte marker at offsets 4 or 7, or the seven-byte
        /// marker at offsets 5 or 6. Any match returns true.
        /// </summary>
        private bool isValidEmlx(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            if ((p_iIndex - 2) >= 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 10) || (p_bytMailData[p_iIndex - 1] == 13))
                {
                    if (p_bytMailData[p_iIndex] == 0x46 && p_bytMailData[p_iIndex + 1] == 0x72 && p_bytMailData[p_iIndex + 2] == 0x6f && p_bytMailData[p_iIndex + 3] == 0x6d && p_bytMailData[p_iIndex + 4] == 0x20)
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if (p_bytMailData[p_iIndex] == 0x46 && p_bytMailData[p_iIndex + 1] == 0x72 && p_bytMailData[p_iIndex + 2] == 0x6f && p_bytMailData[p_iIndex + 3] == 0x6d && p_bytMailData[p_iIndex + 4] == 0x20)
                {
                    return true;
                }
                // Each && chain stops at the first mismatching byte, so later offsets are read
                // only after earlier bytes in the same chain matched.
                if (p_bytMailData[p_iIndex] == 0x52 && p_bytMailData[p_iIndex + 1] == 0x65 && p_bytMailData[p_iIndex + 2] == 0x74 && p_bytMailData[p_iIndex + 3] == 0x75 && p_bytMailData[p_iIndex + 4] == 0x72 && p_bytMailData[p_iIndex + 5] == 0x6e && p_bytMailData[p_iIndex + 6] == 0x2d)
                {
                    return true;
                }

                // The first byte of this test sits at offset 4 and is always read, so a file of
                // four bytes or fewer that reaches this line throws.
                if (p_bytMailData[p_iIndex + 4] == 0x46 && p_bytMailData[p_iIndex + 5] == 0x72 && p_bytMailData[p_iIndex + 6] == 0x6f && p_bytMailData[p_iIndex + 7] == 0x6d && p_bytMailData[p_iIndex + 8] == 0x3a && p_bytMailData[p_iIndex + 9] == 0x20)
                {
                    return true;
                }
                if (p_bytMailData[p_iIndex + 7] == 0x46 && p_bytMailData[p_iIndex + 8] == 0x72 && p_bytMailData[p_iIndex + 9] == 0x6f && p_bytMailData[p_iIndex + 10] == 0x6d && p_bytMailData[p_iIndex + 11] == 0x3a && p_bytMailData[p_iIndex + 12] == 0x20)
                {
                    return true;
                }
                if (p_bytMailData[p_iIndex + 5] == 0x52 && p_bytMailData[p_iIndex + 6] == 0x65 && p_bytMailData[p_iIndex + 7] == 0x74 && p_bytMailData[p_iIndex + 8] == 0x75 && p_bytMailData[p_iIndex + 9] == 0x72 && p_bytMailData[p_iIndex + 10] == 0x6e && p_bytMailData[p_iIndex + 11] == 0x2d)
                {
                    return true;
                }
                if (p_bytMailData[p_iIndex + 6] == 0x52 && p_bytMailData[p_iIndex + 7] == 0x65 && p_bytMailData[p_iIndex + 8] == 0x74 && p_bytMailData[p_iIndex + 9] == 0x75 && p_bytMailData[p_iIndex + 10] == 0x72 && p_bytMailData[p_iIndex + 11] == 0x6e && p_bytMailData[p_iIndex + 12] == 0x2d)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Builds the viewer path and command line, then starts the viewer. p_strPath and p_strCmd
        /// are ref parameters, so the caller's variables end up holding the executable path and
        /// argument string. p_strViewerFolder is not read. Errors are logged.
        /// </summary>
        private void LaunchViewer(SysFile p_objFile, string p_strSourcePath, ref string p_strPath, ref string p_strCmd, string p_strSeperator, string p_strViewerFolder, string p_strViewerExe)
        {
            ObjectConverter objConvert = null;

            try
            {
                // The path is extended before the null check, so it points at the executable even
                // when the method returns early.
                p_strPath += Path.DirectorySeparatorChar + p_strViewerExe;
                if (p_objFile == null)
                {
                    return;
                }

                objConvert = new ObjectConverter();

                // GetType() is compared exactly, so only a plain FileStream is cleared, not a
                // subclass. The serialized argument then carries no open file handle.
                if ((p_objFile != null) && (p_objFile.ReaderStream != null) && (p_objFile.ReaderStream.GetType() == typeof(FileStream)))
                {
                    p_objFile.ReaderStream = null;
                }
                // The source path and the file object are turned into a single string by
                // ObjectConverter. It becomes the viewer's whole command line.
                p_strCmd = objConvert.ObjectToString(p_strSourcePath, p_objFile);

                // UseShellExecute = false starts the executable directly, without shell file
                // associations. The new process is not awaited or tracked.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    Arguments = p_strCmd,
                    FileName = p_strPath,
                    UseShellExecute = false
                });
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Passes reader progress straight to the presenter. objFileSystemCompPresenter must
        /// already be set, which ProcessPartitions and GetPartitionsFromDisk make sure of.
        /// </summary>
        private void p_objReader_eUpdatePercent(int p_intPercent)
        {
            objFileSystemCompPresenter.SetPercent(p_intPercent);
        }

        /// <summary>
        /// Shows each partition the reader reports. This handler has no null check, unlike the
        /// folder and file handlers.
        /// </summary>
        private void p_objReader_epartitionFound(PartitionInfo p_objPartnInfo)
        {
            objFileSystemCompPresenter.ShowPartitionInfo(p_objPartnInfo);
        }

        /// <summary>
        /// Adds each reported folder to the view when a presenter exists; otherwise the folder is
        /// dropped.
        /// </summary>
        private void p_objReader_eFolderFound(SysFolder p_objFolder)
        {
            if (objFileSystemCompPresenter != null)
            {
                objFileSystemCompPresenter.AddFolder(p_objFolder);
            }
        }

        /// <summary>
        /// Handles each file the reader reports. During a folder export the file is copied to disk.
        /// Otherwise it goes to the view under either the active search's reader ID or the file's
        /// parent-folder reader ID.
        /// </summary>
        private void p_objReader_eFileFound(SysFile p_objFile)
        {
            // The root is trimmed and then given exactly one trailing separator. "D:\Out" and
            // "D:\Out\" both become "D:\Out\", which keeps the failure report inside that folder.
            if (m_SaveFile)
            {
                SaveFile(m_strPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, p_objFile);
                return;
            }

            if (objFileSystemCompPresenter != null)
            {
                // During Search every result is tagged with the searched reader's ID. A file whose
                // FileID or parent folder ID is missing is therefore still shown while a search
                // runs.
                if (!string.IsNullOrEmpty(CurrentSearchReaderID))
                {
                    objFileSystemCompPresenter.AddFile(p_objFile, CurrentSearchReaderID);
                }
                else if (p_objFile.FileID != null && p_objFile.FileID.ParentFolderID != null && !string.IsNullOrEmpty(p_objFile.FileID.ParentFolderID.ReaderID))
                {
                    // Outside a search, a file is shown only when it carries a parent-folder
                    // reader ID; files without one are skipped.
                    objFileSystemCompPresenter.AddFile(p_objFile, p_objFile.FileID.ParentFolderID.ReaderID);
                }
            }
        }




        /// <summary>
        /// Shows a file dialog filtered to the VHDX reader's extension and returns the chosen path,
        /// or an empty string on cancel. If no "VHDX" entry exists, objVhdxReader is null and the
        /// filter line throws to the caller.
        /// </summary>
        private string DoOpenFileDialog()
        {
            string strPath = string.Empty;

            Common.DifferentReaders objVhdxReader = null;

            // TryGetValue leaves objVhdxReader null when the key is missing.
            Common.m_objDicDifferentReaders.TryGetValue("VHDX", out objVhdxReader);

            // The selected file type is set before the dialog opens, so it holds ".vhdx" even when
            // the user cancels.
            Common._strSelectedFileType = ".vhdx";

            OpenFileDialog objDlg = new OpenFileDialog();
            // For a reader named R with extension "*.e" the filter becomes "R Files(*.e)|*.e": the
            // text before the pipe is shown and the pattern after it is applied.
            objDlg.Filter = objVhdxReader.ReaderName + " Files(" + objVhdxReader.Extension + ")|" + objVhdxReader.Extension;
            if (DialogResult.OK == objDlg.ShowDialog())
            {
                strPath = objDlg.FileName;
                // The reader name is stored only on OK. GetClassNameFromReaderXMLFile later
                // matches XML entries against this name.
                Common.AppSettings.ReaderName = objVhdxReader.ReaderName;
            }


            return strPath;
        }




        /// <summary>
        /// Asks the user for one image, scans it through ProcessPartitions and reports success or
        /// failure in a message box. On cancel it returns null. When a path was chosen it returns
        /// an emptied list, because the list is cleared after failed paths are handed back to the
        /// presenter.
        /// </summary>
        internal List<string> Start()
        {
            List<string> liPaths = null;


            try
            {
                liPaths = new List<string>();

                string strPath = null;

                #region Fetch Paths

                // In this branch the presenter is created if needed and asked for a source path,
                // but that result is replaced by the dialog's path on the next statement.
                if (!Common.AppSettings.IsViewerVHDX)
                {
                    if (m_objAddFileSystemViewPresenter == null)
                    {
                        m_objAddFileSystemViewPresenter = AddFileSystemViewPresenter.GetPresenterInstance();
                    }

                    strPath = m_objAddFileSystemViewPresenter.GiveSourceFilePath();
                }

                // Only this dialog decides the scanned path. An empty return means cancel and
                // leads to the null result below.
                strPath = DoOpenFileDialog();

                if (!string.IsNullOrEmpty(strPath))
                {
                    liPaths.Add(strPath);
                }

                #endregion Fetch Paths

                if (liPaths != null && liPaths.Count > 0)
                {
                    // ProcessPartitions removes each successful path from the list. After this
                    // call liPaths holds only paths that failed.
                    if (ProcessPartitions(ref liPaths))
                    {
                        if (!Common.AppSettings.IsViewerVHDX)
                        {
                            if (m_objAddFileSystemViewPresenter != null)
                            {
                                m_objAddFileSystemViewPresenter.addSourceFilePathIfScanningSuccess(strPath);
                            }
                        }
                        SysFramework.Tools.SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, Common.Message.SCAN_SUCCESS, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.INFORMATION);
                    }
                    else
                    {
                        if (!Common.AppSettings.IsViewerVHDX)
                        {
                            if (m_objAddFileSystemViewPresenter != null)
                            {
                                m_objAddFileSystemViewPresenter.removeSourceFilePathIfScanningFails(strPath);
                            }
                        }
                        SysFramework.Tools.SysUtil.ShowAlert(Common.AppSettings.Company + " " + Common.AppSettings.Product, Common.Message.SCAN_FAILED, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.INFORMATION);
                    }

                    // The list passed on holds only the paths that failed to scan.
                    if (liPaths != null)
                    {
                        //copy to avoid Index was outside the bounds of the array.
                        List<string> lstTemp = new List<string>();
                        // A separate copy goes to the presenter, so clearing liPaths afterwards
                        // does not change what the presenter received.
                        foreach (var strFailedPath in liPaths)
                        {
                            lstTemp.Add(strFailedPath);
                        }

                        if (!Common.AppSettings.IsViewerVHDX)
                        {
                            if (m_objAddFileSystemViewPresenter != null)
                            {
                                m_objAddFileSystemViewPresenter.RemoveFailedFileFrmCollection(lstTemp);
                            }
                        }

                        // Clearing here is why a chosen path always leads to an empty, non-null
                        // list being returned.
                        liPaths.Clear();
                    }
                }
                else
                {
                    // A null return tells the caller that no path was chosen.
                    liPaths = null;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return liPaths;
        }

        /// <summary>
        /// Creates or fetches the add-file presenter and asks it for a source path; the returned
        /// path is discarded.
        /// </summary>
        private void FileAddDialogThread()
        {
            m_objAddFileSystemViewPresenter = AddFileSystemViewPresenter.GetPresenterInstance();
            m_objAddFileSystemViewPresenter.GiveSourceFilePath();
        }

        /// <summary>
        /// Returns false if any path fails, and keeps going with the next one after a per-path
        /// exception. Every path that scans successfully is removed from p_lstPaths, leaving only
        /// failures. Each created reader is added to the map under ReaderID.ToString(), the key
        /// every other lookup uses.
        /// </summary>
        internal bool ProcessPartitions(ref List<string> p_lstPaths)
        {
            StorageReaderParams objStorageReaderParams = null;
            StorageParams objStorageParams = null;
            FileSystemReaderParams objFSReaderParams = null;
            string strFactoryClassName = null;
            string strDllName = null;
            object[] objArrParameter = null;
            IStorageReader objReader = null;
            FSReaderScanParams objScanParams = null;

            bool blnAllScanned = true;
            List<string> lstScannedPaths = null;

            try
            {
                if (p_lstPaths != null)
                {
                    lstScannedPaths = new List<string>();
                    foreach (string strSubPath in p_lstPaths)
                    {
                        try
                        {
                            objFSReaderParams = new FileSystemReaderParams();

                            objStorageParams = new StorageParams();

                            objFSReaderParams.DriveFilePath = strSubPath;

                            objStorageParams.FileSystemReaderParams = objFSReaderParams;


                            #region Open Appropriate Storage Reader

                            // The reader settings XML is read and decrypted again for every path,
                            // with the same AppSettings values each time.
                            GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDllName);

                            objArrParameter = new object[1];
                            objArrParameter[0] = objStorageParams;

                            objStorageReaderParams = new StorageReaderParams();
                            objStorageReaderParams.DllPath = strDllName;
                            objStorageReaderParams.FactoryClassName = strFactoryClassName;
                            objStorageReaderParams.Parameters = objArrParameter;

                            objScanParams = new FSReaderScanParams();
                            // Outside VHDX viewer mode the add-file presenter's filter applies.
                            // Otherwise the scan parameters keep their default filter.
                            if (!Common.AppSettings.IsViewerVHDX)
                            {
                                if (m_objAddFileSystemViewPresenter != null)
                                {
                                    objScanParams.ScanFilter = m_objAddFileSystemViewPresenter.objScanFilter;
                                }
                            }
                            TORTEZA.StorageReaderManager.StorageReaderManager objManager = new TORTEZA.StorageReaderManager.StorageReaderManager();

                            objReader = objManager.GetStorageReader(objStorageReaderParams);

                            // Each reader's ID and file path are recorded in Common before the
                            // reader is used further.
                            Common._readerIdAndFileName.Add(objReader.ReaderID, objReader.FilePath);
                            if (objReader == null)
                            {
                                blnAllScanned = false;
                                continue;
                            }

                            if (objFileSystemCompPresenter == null)
                            {
                                objFileSystemCompPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
                            }

                            objFileSystemCompPresenter.AddFileNode(objReader.FilePath, objReader.ReaderID);

                            // Dictionary.Add throws when the ID string is already in the map. The
                            // per-path catch then marks the batch as failed, after the tree node
                            // has already been added.
                            m_dictReaderIDToReaderObjMap.Add(objReader.ReaderID.ToString(), objReader);

                            RegisterReaderEvents(ref objReader);

                            // A reader that does not scan stays in the map and in the tree. Only
                            // its path is left in p_lstPaths as a failure.
                            if (!objReader.Scan(objScanParams))
                            {
                                blnAllScanned = false;
                            }
                            else
                            {
                                lstScannedPaths.Add(strSubPath);
                            }

                            #endregion Open Appropriate Storage Reader
                        }
                        catch (Exception exc)
                        {
                            blnAllScanned = false;
                            Common.LogFile.Error("Inner exception while scanning " + strSubPath + " file..!!!");
                            LogError(exc);
                        }
                    }
                }
                // Successful paths are removed after the loop because removing them during the
                // foreach would throw InvalidOperationException.
                foreach (string strSubPath in lstScannedPaths)
                {
                    if (p_lstPaths.Contains(strSubPath))
                    {
                        p_lstPaths.Remove(strSubPath);
                    }
                }
            }
            catch (Exception exc)
            {
                blnAllScanned = false;
                LogError(exc);
            }

            return blnAllScanned;
        }

        /// <summary>
        /// Writes the message and the stack trace as two separate error entries. A null exception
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

        /// <summary>
        /// Lets SaveFile marshal the free-space check onto the UI thread through Control.Invoke
        /// when it is called from another thread.
        /// </summary>
        internal delegate void CheckForFreeDriveSpace(string p_strPath, Int64 p_FileSize);

        /// <summary>
        /// Replaces each character from Path.GetInvalidFileNameChars with '_' and keeps at most the
        /// first 100 characters. A 130-character name therefore loses its last 30, extension
        /// included. A null name throws.
        /// </summary>
        internal static string RemoveInvalidCharsFromFileName(string filename)
        {
            string strReturn = filename;
            // Replace invalid characters in a file NAME with a '_'.

            foreach (char c in Path.GetInvalidFileNameChars())
                strReturn = strReturn.Replace(c, '_');

            if (strReturn.Length > 100)
            {
                strReturn = strReturn.Substring(0, 100);
            }

            return strReturn;
        }

        /// <summary>
        /// Exports one file by ID into a folder tree under p_strPath that mirrors the file's source
        /// folders. A name already taken gets a numbered suffix. Progress and free space go through
        /// the presenter. Returns true once the copy loop finishes.
        /// </summary>
        internal bool SaveFile(string p_strPath, FileID p_objFileID)
        {
            bool blnSaved = false;
            FileStream fsSave = null;
            long lngBytesRead = 0;
            FileID[] objArrFileID = null;
            SysFile objFile = null;
            long lngTotalBytesRead = 0;
            byte[] bytData = null;
            int intProgress = 0;
            int intOldProgress = 0;

            string strDestinationPath = p_strPath;

            try
            {
                if (!string.IsNullOrEmpty(p_strPath) && p_objFileID != null)
                {
                    objArrFileID = new FileID[1];
                    objArrFileID[0] = p_objFileID;

                    // The reader comes from the file's parent-folder reader ID when the map has
                    // it. Otherwise the previous m_StorageReader is used unchanged, which may
                    // belong to a different image.
                    if ((m_dictReaderIDToReaderObjMap != null) && (p_objFileID != null) && (p_objFileID.ParentFolderID != null) && !string.IsNullOrEmpty(p_objFileID.ParentFolderID.ReaderID))
                    {
                        if (m_dictReaderIDToReaderObjMap.ContainsKey(p_objFileID.ParentFolderID.ReaderID))
                        {
                            m_StorageReader = m_dictReaderIDToReaderObjMap[p_objFileID.ParentFolderID.ReaderID];
                        }
                    }

                    // Only the first element is used. A null array throws into the catch with
                    // objFile still null, so no CSV row is written for that failure.
                    objFile = m_StorageReader.GetFiles(objArrFileID)[0];

                    // checkForFreeSpaceOnDrive runs on the component's own thread. Invoke blocks
                    // until it returns, so the copy starts only after the check.
                    if (objFileSystemCompPresenter.objFileSystemComponent.InvokeRequired)
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.Invoke(new CheckForFreeDriveSpace(objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive), new object[] { p_strPath, objFile.ActualSize });
                    }
                    else
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive(p_strPath, objFile.ActualSize);
                    }

                    // Drops the last backslash-separated segment: "Root\Docs\Sub" becomes
                    // "Root\Docs". A FolderPath with no backslash makes Substring(0, -1) throw
                    // ArgumentOutOfRangeException into the catch.
                    string folderPath = objFile.FolderPath.Substring(0, objFile.FolderPath.LastIndexOf("\\"));

                    // Builds every folder level under the destination. In the long-path case this
                    // returns a fallback folder instead.
                    p_strPath = CreateDir(p_strPath, folderPath);
                    string strNewfileName = RemoveInvalidCharsFromFileName(objFile.Name);

                    if (m_SaveFile)
                    {
                        objFileSystemCompPresenter.ShowFileInfo(objFile, p_strPath);
                        objFileSystemCompPresenter.ShowFileProgress(0);
                    }

                    // On a name clash, numbers are tried from 1 upwards. With "a.txt" present,
                    // "a(1).txt" is tried, then "a(2).txt", until a free name is found.
                    if (File.Exists(p_strPath + Path.DirectorySeparatorChar + strNewfileName))
                    {
                        int i = 1;
                        string ext = Path.GetExtension(objFile.Name);
                        string sfilename = Path.GetFileNameWithoutExtension(objFile.Name);
                        while (File.Exists(p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext))
                        {
                            i++;
                        }
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext;
                    }
                    else
                    {
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + strNewfileName;
                    }

                    // The target is new at this point, so the Exists test only matters if another
                    // writer creates it in between. The presenter's m_StopExtract skips the copy
                    // and leaves blnSaved false.
                    if (!File.Exists(p_strPath) && !objFileSystemCompPresenter.m_StopExtract)
                    {
                        fsSave = new FileStream(p_strPath, FileMode.Append, FileAccess.Write);
                        // 524,288 bytes is exactly 512 KiB, slightly larger than the 512,000-byte
                        // buffer the reader-ID overloads use.
                        int intMaxReadBytes = 524288; //512 KB

                        while (lngTotalBytesRead < objFile.ActualSize)
                        {
                            // A stop request breaks out between chunks. The truncated file is
                            // closed and kept, and the method still reports success.
                            if (blStopExport)
                            {
                                break;
                            }

                            // Once the remainder is below the chunk size, the request shrinks to
                            // the remainder. The cast fits in an int because the remainder is
                            // smaller than 524,288 at that point.
                            if ((objFile.ActualSize - lngTotalBytesRead) < intMaxReadBytes)
                            {
                                intMaxReadBytes = (int)(objFile.ActualSize - lngTotalBytesRead);
                            }

                            lngBytesRead = m_StorageReader.Read(objFile.FileID, out bytData, lngTotalBytesRead, intMaxReadBytes);
                            fsSave.Write(bytData, 0, bytData.Length);
                            lngTotalBytesRead += lngBytesRead;
                            // Percent is rounded down and sent only when it rises. A
                            // 1,048,576-byte file reports 50 after the first chunk and 100 after
                            // the second.
                            intProgress = (int)(((float)lngTotalBytesRead / objFile.ActualSize) * 100f);
                            if (intProgress > intOldProgress)
                            {
                                objFileSystemCompPresenter.ShowFileProgress(intProgress);
                                intOldProgress = intProgress;
                            }
                        }
                        // The shared transfer-file marker on StorageReader is reset to a fresh,
                        // empty SysFile once a copy ends.
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = null;
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = new SysFile();
                        fsSave.Close();
                        fsSave = null;
                        // blnSaved is set before timestamps are applied, so a failure to copy the
                        // times is logged but the method still returns true.
                        blnSaved = true;

                        if (ConfigurationSettings.IsPastDateAllowedInExport)
                        {
                            try
                            {
                                File.SetLastAccessTime(p_strPath, objFile.LastAccess);

                                File.SetCreationTime(p_strPath, objFile.Created);

                                File.SetLastWriteTime(p_strPath, objFile.Modified);

                                FileAttributes attributes = File.GetAttributes(p_strPath);

                                File.SetAttributes(p_strPath, attributes);
                            }
                            catch (Exception exc)
                            {
                                Common.LogFile.Error(exc);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The file is closed, so the partial copy is not left locked.
                if (fsSave != null)
                {
                    fsSave.Close();
                }
                if (ConfigurationSettings.IsExportReportGenerated)
                {
                    if (!m_boolIsCSVGenerated)
                    {
                        m_boolIsCSVGenerated = CreateCSVReports(strDestinationPath);
                    }
                    if (objFile != null)
                    {
                        // This branch matches exception text only. Any NullReferenceException,
                        // whatever its cause, is reported in the CSV as a disk read error.
                        if (exc.Message.Contains("Object reference not set to an instance of an object."))
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, "An error was encountered while reading from the physical disk");
                        }
                        else
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, exc.Message.Replace(",", " "));
                        }
                    }
                }
                else
                {
                    LogError(exc);
                }
            }
            return blnSaved;
        }

        /// <summary>
        /// Same export, but the file is resolved from a (FileID, FolderPath) pair and read with its
        /// folder path. This needs m_StorageReader to be a PrinoVex.Storage.StorageReader;
        /// otherwise the cast gives null and the call throws before objFile is set.
        /// </summary>
        internal bool SaveFile(string p_strPath, SysFile p_objFile)
        {
            bool blnSaved = false;
            FileStream fsSave = null;
            long lngBytesRead = 0;
            FileID objFileID = null;
            SysFile objFile = null;
            long lngTotalBytesRead = 0;
            byte[] bytData = null;
            int intProgress = 0;
            int intOldProgress = 0;

            string strDestinationPath = p_strPath;

            try
            {
                objFileID = p_objFile.FileID;
                if (!string.IsNullOrEmpty(p_strPath) && objFileID != null)
                {
                    if ((m_dictReaderIDToReaderObjMap != null) && (objFileID != null) && (objFileID.ParentFolderID != null) && !string.IsNullOrEmpty(objFileID.ParentFolderID.ReaderID))
                    {
                        if (m_dictReaderIDToReaderObjMap.ContainsKey(objFileID.ParentFolderID.ReaderID))
                        {
                            m_StorageReader = m_dictReaderIDToReaderObjMap[objFileID.ParentFolderID.ReaderID];
                        }
                    }

                    //To read files while extraction from FAT File System
                    //across nodes
                    KeyValuePair<FileID, String> objpair = new KeyValuePair<FileID, string>(p_objFile.FileID, p_objFile.FolderPath);
                    List<KeyValuePair<FileID, String>> objlsPair = new List<KeyValuePair<FileID, string>>();
                    objlsPair.Add(objpair);
                    // The as-cast needs the concrete PrinoVex reader. The request is a list of
                    // (FileID, folder path) pairs, and only the first result is used.
                    objFile = (m_StorageReader as PrinoVex.Storage.StorageReader).GetFiles(objlsPair)[0];
                    if (objFileSystemCompPresenter.objFileSystemComponent.InvokeRequired)
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.Invoke(new CheckForFreeDriveSpace(objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive), new object[] { p_strPath, objFile.ActualSize });
                    }
                    else
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive(p_strPath, objFile.ActualSize);
                    }

                    string folderPath = objFile.FolderPath.Substring(0, objFile.FolderPath.LastIndexOf("\\"));

                    p_strPath = CreateDir(p_strPath, folderPath);
                    string strNewfileName = RemoveInvalidCharsFromFileName(objFile.Name);

                    if (m_SaveFile)
                    {
                        objFileSystemCompPresenter.ShowFileInfo(objFile, p_strPath);
                        objFileSystemCompPresenter.ShowFileProgress(0);
                    }

                    if (File.Exists(p_strPath + Path.DirectorySeparatorChar + strNewfileName))
                    {
                        int i = 1;
                        string ext = Path.GetExtension(objFile.Name);
                        string sfilename = Path.GetFileNameWithoutExtension(objFile.Name);
                        while (File.Exists(p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext))
                        {
                            i++;
                        }
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext;
                    }
                    else
                    {
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + strNewfileName;
                    }

                    if (!File.Exists(p_strPath) && !objFileSystemCompPresenter.m_StopExtract)
                    {
                        fsSave = new FileStream(p_strPath, FileMode.Append, FileAccess.Write);
                        int intMaxReadBytes = 524288; //512 KB

                        while (lngTotalBytesRead < objFile.ActualSize)
                        {
                            if (blStopExport)
                            {
                                break;
                            }

                            if ((objFile.ActualSize - lngTotalBytesRead) < intMaxReadBytes)
                            {
                                intMaxReadBytes = (int)(objFile.ActualSize - lngTotalBytesRead);
                            }

                            // The folder path is passed along with each read, matching the pair
                            // lookup above.
                            lngBytesRead = (m_StorageReader as PrinoVex.Storage.StorageReader).Read(objFile.FileID, out bytData, lngTotalBytesRead, intMaxReadBytes, objFile.FolderPath);

                            fsSave.Write(bytData, 0, bytData.Length);
                            lngTotalBytesRead += lngBytesRead;
                            intProgress = (int)(((float)lngTotalBytesRead / objFile.ActualSize) * 100f);
                            if (intProgress > intOldProgress)
                            {
                                objFileSystemCompPresenter.ShowFileProgress(intProgress);
                                intOldProgress = intProgress;
                            }
                        }
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = null;
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = new SysFile();
                        fsSave.Close();
                        fsSave = null;
                        blnSaved = true;

                        if (ConfigurationSettings.IsPastDateAllowedInExport)
                        {
                            try
                            {
                                File.SetLastAccessTime(p_strPath, objFile.LastAccess);

                                File.SetCreationTime(p_strPath, objFile.Created);

                                File.SetLastWriteTime(p_strPath, objFile.Modified);

                                FileAttributes attributes = File.GetAttributes(p_strPath);

                                File.SetAttributes(p_strPath, attributes);
                            }
                            catch (Exception exc)
                            {
                                Common.LogFile.Error(exc);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The file is closed, so the partial copy is not left locked.
                if (fsSave != null)
                {
                    fsSave.Close();
                }
                if (ConfigurationSettings.IsExportReportGenerated)
                {
                    if (!m_boolIsCSVGenerated)
                    {
                        m_boolIsCSVGenerated = CreateCSVReports(strDestinationPath);
                    }
                    if (objFile != null)
                    {
                        //unallocated clusters handling
                        if (exc.Message.Contains("Object reference not set to an instance of an object."))
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, "An error was encountered while reading from the physical disk");
                        }
                        else
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, exc.Message.Replace(",", " "));
                        }
                    }
                }
                else
                {
                    LogError(exc);
                }
            }
            return blnSaved;
        }

        /// <summary>
        /// Same export as the FileID overload, but the file is looked up with a caller-supplied
        /// folder path through the PrinoVex reader. A reader of another type makes the cast below
        /// give null, and that throws before objFile is set.
        /// </summary>
        internal bool SaveFile(string p_strPath, FileID p_objFileID, string FolderPath)
        {
            bool blnSaved = false;
            FileStream fsSave = null;
            long lngBytesRead = 0;
            SysFile objFile = null;
            long lngTotalBytesRead = 0;
            byte[] bytData = null;
            int intProgress = 0;
            int intOldProgress = 0;

            string strDestinationPath = p_strPath;

            try
            {
                if (!string.IsNullOrEmpty(p_strPath) && p_objFileID != null)
                {
                    if ((m_dictReaderIDToReaderObjMap != null) && (p_objFileID != null) && (p_objFileID.ParentFolderID != null) && !string.IsNullOrEmpty(p_objFileID.ParentFolderID.ReaderID))
                    {
                        if (m_dictReaderIDToReaderObjMap.ContainsKey(p_objFileID.ParentFolderID.ReaderID))
                        {
                            m_StorageReader = m_dictReaderIDToReaderObjMap[p_objFileID.ParentFolderID.ReaderID];
                        }
                    }

                    //To read files while extraction from FAT File System
                    //across nodes
                    KeyValuePair<FileID, String> objpair = new KeyValuePair<FileID, string>(p_objFileID, FolderPath);
                    List<KeyValuePair<FileID, String>> objlsPair = new List<KeyValuePair<FileID, string>>();
                    objlsPair.Add(objpair);
                    // objFile.FolderPath from this lookup, not the FolderPath argument, decides
                    // the destination subfolders and is passed to each Read.
                    objFile = (m_StorageReader as PrinoVex.Storage.StorageReader).GetFiles(objlsPair)[0];

                    if (objFileSystemCompPresenter.objFileSystemComponent.InvokeRequired)
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.Invoke(new CheckForFreeDriveSpace(objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive), new object[] { p_strPath, objFile.ActualSize });
                    }
                    else
                    {
                        objFileSystemCompPresenter.objFileSystemComponent.checkForFreeSpaceOnDrive(p_strPath, objFile.ActualSize);
                    }

                    string folderPath = objFile.FolderPath.Substring(0, objFile.FolderPath.LastIndexOf("\\"));

                    p_strPath = CreateDir(p_strPath, folderPath);
                    string strNewfileName = RemoveInvalidCharsFromFileName(objFile.Name);

                    if (m_SaveFile)
                    {
                        objFileSystemCompPresenter.ShowFileInfo(objFile, p_strPath);
                        objFileSystemCompPresenter.ShowFileProgress(0);
                    }

                    if (File.Exists(p_strPath + Path.DirectorySeparatorChar + strNewfileName))
                    {
                        int i = 1;
                        string ext = Path.GetExtension(objFile.Name);
                        string sfilename = Path.GetFileNameWithoutExtension(objFile.Name);
                        while (File.Exists(p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext))
                        {
                            i++;
                        }
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + sfilename + "(" + i + ")" + ext;
                    }
                    else
                    {
                        p_strPath = p_strPath + Path.DirectorySeparatorChar + strNewfileName;
                    }

                    if (!File.Exists(p_strPath) && !objFileSystemCompPresenter.m_StopExtract)
                    {
                        fsSave = new FileStream(p_strPath, FileMode.Append, FileAccess.Write);
                        int intMaxReadBytes = 524288; //512 KB

                        while (lngTotalBytesRead < objFile.ActualSize)
                        {
                            if (blStopExport)
                            {
                                break;
                            }

                            if ((objFile.ActualSize - lngTotalBytesRead) < intMaxReadBytes)
                            {
                                intMaxReadBytes = (int)(objFile.ActualSize - lngTotalBytesRead);
                            }

                            lngBytesRead = (m_StorageReader as PrinoVex.Storage.StorageReader).Read(objFile.FileID, out bytData, lngTotalBytesRead, intMaxReadBytes, objFile.FolderPath);
                            fsSave.Write(bytData, 0, bytData.Length);
                            lngTotalBytesRead += lngBytesRead;
                            intProgress = (int)(((float)lngTotalBytesRead / objFile.ActualSize) * 100f);
                            if (intProgress > intOldProgress)
                            {
                                objFileSystemCompPresenter.ShowFileProgress(intProgress);
                                intOldProgress = intProgress;
                            }
                        }
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = null;
                        PrinoVex.Storage.StorageReader.m_objActiveTransferFile = new SysFile();
                        fsSave.Close();
                        fsSave = null;
                        blnSaved = true;

                        if (ConfigurationSettings.IsPastDateAllowedInExport)
                        {
                            try
                            {
                                File.SetLastAccessTime(p_strPath, objFile.LastAccess);

                                File.SetCreationTime(p_strPath, objFile.Created);

                                File.SetLastWriteTime(p_strPath, objFile.Modified);

                                FileAttributes attributes = File.GetAttributes(p_strPath);

                                File.SetAttributes(p_strPath, attributes);
                            }
                            catch (Exception exc)
                            {
                                Common.LogFile.Error(exc);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The file is closed, so the partial copy is not left locked.
                if (fsSave != null)
                {
                    fsSave.Close();
                }
                if (ConfigurationSettings.IsExportReportGenerated)
                {
                    if (!m_boolIsCSVGenerated)
                    {
                        m_boolIsCSVGenerated = CreateCSVReports(strDestinationPath);
                    }
                    if (objFile != null)
                    {
                        //unallocated clusters handling
                        if (exc.Message.Contains("Object reference not set to an instance of an object."))
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, "An error was encountered while reading from the physical disk");
                        }
                        else
                        {
                            _csvWriter[0].AddRow(objFile.Name, p_strPath, exc.Message.Replace(",", " "));
                        }
                    }
                }
                else
                {
                    LogError(exc);
                }
            }
            return blnSaved;
        }

        /// <summary>
        /// Replaces each character from Path.GetInvalidPathChars with '_'. A null input throws
        /// inside the try, is logged, and null is returned.
        /// </summary>
        private string removeInvalidPathChars(string p_inputStr)
        {
            // Replace invalid characters in a file PATH with a '_'.
            try
            {
                foreach (char c in Path.GetInvalidPathChars())
                    p_inputStr = p_inputStr.Replace(c, '_');
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return p_inputStr;
        }

        /// <summary>
        /// Creates p_strDestPath and then one folder per segment of p_strFilePath, and returns the
        /// deepest folder. For "D:\Out\" and "Root\Docs" this creates and returns
        /// "D:\Out\Root\Docs". If the path is reported as too long and reporting is on, it returns
        /// a fallback folder instead.
        /// </summary>
        private string CreateDir(string p_strDestPath, string p_strFilePath)
        {
            string strDIr = p_strDestPath;
            string[] arrFolderNames = null;
            // Both must be empty to skip the work. A null p_strFilePath with a valid destination
            // throws at Split and goes to the catch.
            if (string.IsNullOrEmpty(p_strFilePath) && string.IsNullOrEmpty(p_strDestPath))
            {
                return strDIr;
            }

            try
            {
                strDIr = strDIr.TrimEnd(Path.DirectorySeparatorChar);

                if (!Directory.Exists(strDIr))
                {
                    Directory.CreateDirectory(strDIr);
                }

                // Empty segments from leading, trailing or doubled separators are skipped below.
                arrFolderNames = p_strFilePath.Split(Path.DirectorySeparatorChar);

                if (arrFolderNames != null && arrFolderNames.Length != 0)
                {
                    foreach (string strFolderName in arrFolderNames)
                    {
                        if (!strFolderName.Equals(""))
                        {
                            if (!string.IsNullOrEmpty(strFolderName))
                            {
                                string strNewDir = RemoveInvalidCharsFromFileName(strFolderName);
                                // A segment made only of dots and spaces, such as "..", is
                                // dropped, so the tree cannot climb above the destination root.
                                if (strNewDir.Trim('.', ' ').Length == 0)
                                {
                                    continue;
                                }
                                strDIr = strDIr + Path.DirectorySeparatorChar + strNewDir;
                            }
                            if (!Directory.Exists(strDIr))
                            {
                                Directory.CreateDirectory(strDIr);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (ConfigurationSettings.IsExportReportGenerated)
                {
                    if (exc.Message.Contains("The specified path, file name, or both are too long"))
                    {
                        if (!m_boolIsLongPathCSVGenerated)
                        {
                            m_boolIsLongPathCSVGenerated = CreateLongPathCSVReports(p_strDestPath);
                        }

                        // All long-path items land in the single CDTPL folder under the
                        // destination, and that folder is returned to the caller.
                        strDIr = p_strDestPath + Path.DirectorySeparatorChar + "CDTPL";

                        if (!Directory.Exists(strDIr))
                        {
                            Directory.CreateDirectory(strDIr);
                        }

                        // The row records the source folder path and the original destination, so
                        // the report shows where the item would have gone.
                        _csvWriter[1].AddRow(p_strFilePath, p_strDestPath, " The destination path violates the file path limit imposed by operating system. Your data has been saved at " + strDIr);
                    }
                    else
                    {
                        if (!m_boolIsCSVGenerated)
                        {
                            m_boolIsCSVGenerated = CreateCSVReports(p_strDestPath);
                        }

                        _csvWriter[0].AddRow(p_strFilePath, p_strDestPath, exc.Message.Replace(",", " "));
                    }
                }
                else
                {
                    LogError(exc);
                }
            }
            return strDIr;
        }

        /// <summary>
        /// Starts a folder export. The flag and root are set first, then GetFolderFiles is called.
        /// Files the reader reports through eFileFound while the flag is set are exported instead
        /// of listed. The return value is always false.
        /// </summary>
        internal bool SaveFolder(string p_strPath, FolderID p_objFoldrId)
        {
            bool blnFlag = false;
            try
            {

                // The flag is set before the listing starts, so every file the reader reports from
                // here on goes to SaveFile.
                m_SaveFile = true;
                m_strPath = p_strPath;
                if (m_objStorageReader != null)
                {
                    m_StorageReader = m_objStorageReader;
                    m_objStorageReader.GetFolderFiles(p_objFoldrId);
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return blnFlag;
        }
        /// <summary>
        /// Same as the two-argument SaveFolder, but through the PrinoVex reader's overload that
        /// also takes the original file path. Any other reader type makes the as-cast give null,
        /// and the call throws into the catch.
        /// </summary>
        internal bool SaveFolder(string p_strPath, FolderID p_objFoldrId, String p_OriginalFilePath)
        {
            bool blnFlag = false;
            try
            {

                m_SaveFile = true;
                m_strPath = p_strPath;
                if (m_objStorageReader != null)
                {
                    m_StorageReader = m_objStorageReader;
                    //To read files while extraction from FAT File System
                    //across nodes
                    (m_objStorageReader as PrinoVex.Storage.StorageReader).GetFolderFiles(p_objFoldrId, p_OriginalFilePath);
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return blnFlag;
        }

        /// <summary>
        /// Sets the export stop flag that the copy loops check, then asks the current reader to
        /// stop scanning. Within this class blStopExport is only ever set to true.
        /// </summary>
        internal void StopExtract()
        {
            blStopExport = true;

            if (m_StorageReader != null)
            {
                m_StorageReader.StopScan();
            }
        }

        internal void ReadAppSettings()
        {
        }

        internal void InitializeResourceIcons()
        {
            Common.ResourceIcons.InitializeResourceIcons();
        }

        /// <summary>
        /// Creates a reader for p_strPath with the given scan type and starts a scan. That reader
        /// gets no event handlers and is not added to the map. The scan parameters carry no filter,
        /// and the result is always false.
        /// </summary>
        internal bool ProcessScan(string p_strPath, ScanType p_ScanType, SCAN_FILTER p_ScanFilter)
        {
            bool blnFlag = false;
            TORTEZA.StorageReaderManager.StorageReaderManager objMan = null;
            StorageReaderParams objStorageReaderParams = null;
            StorageParams objStorageParams = null;
            FileSystemReaderParams objFSReaderParams = null;
            string strFactoryClassName = null;
            string strDllName = null;
            object[] objArrParameter = null;
            FSReaderScanParams objScanParams = null;
            try
            {
                objFSReaderParams = new FileSystemReaderParams();

                objStorageParams = new StorageParams();

                objFSReaderParams.DriveFilePath = p_strPath;

                objStorageParams.FileSystemReaderParams = objFSReaderParams;



                #region Open Appropriate Storage Reader

                GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDllName);

                objArrParameter = new object[1];
                objArrParameter[0] = objStorageParams;

                objStorageReaderParams = new StorageReaderParams();
                objStorageReaderParams.DllPath = strDllName;
                objStorageReaderParams.FactoryClassName = strFactoryClassName;
                objStorageReaderParams.Parameters = objArrParameter;
                // Scan type and storage params are set on the reader params here. The other
                // creation paths in this class leave these unset.
                objStorageReaderParams.ScanType = p_ScanType;
                objStorageReaderParams.StorageParams = objStorageParams;

                objMan = new TORTEZA.StorageReaderManager.StorageReaderManager();
                IStorageReader objReader = objMan.GetStorageReader(objStorageReaderParams);

                objScanParams = new FSReaderScanParams();

                // Scan's return value is ignored, so the caller cannot tell whether the scan
                // worked.
                objReader.Scan(objScanParams);

                #endregion Open Appropriate Storage Reader
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return blnFlag;
        }

        /// <summary>
        /// Reads XML\StorageReader.xml and returns the ClassName and full Dll path of the first
        /// Reader element matching the current AppSettings. If the file is missing, both outputs
        /// stay empty. If no element matches, the Dll output is just the assembly folder with a
        /// trailing separator.
        /// </summary>
        private void GetClassNameFromReaderXMLFile(out string p_FactoryClassName, out string p_DllName)
        {
            string strFile = null;
            string baseDir = null;

            XmlNodeList objXMLNodeList = null;

            p_FactoryClassName = string.Empty;
            p_DllName = string.Empty;

            try
            {
                baseDir = Assembly.GetExecutingAssembly().Location;
                baseDir = baseDir.Substring(0, baseDir.LastIndexOf(Path.DirectorySeparatorChar));
                baseDir = baseDir + Path.DirectorySeparatorChar + "XML" + Path.DirectorySeparatorChar + "StorageReader.xml";

                // A missing settings file leaves both outputs empty. The reader manager then
                // receives empty names.
                if (File.Exists(baseDir))
                {
                    strFile = DecryptXMLFile(baseDir);

                    // A failed decrypt leaves strFile null. ToString then throws into the catch,
                    // before the Dll path is built.
                    if (!string.IsNullOrEmpty(strFile.ToString()))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(strFile);

                        objXMLNodeList = doc.GetElementsByTagName("Reader");

                        if (objXMLNodeList != null && objXMLNodeList.Count > 0)
                        {
                            foreach (XmlNode objXmlNode in objXMLNodeList)
                            {
                                if (objXmlNode != null && objXmlNode.Name.ToLower() == "Reader".ToLower())
                                {
                                    if (objXmlNode.Attributes["Name"] != null && objXmlNode.Attributes["Extensions"] != null)
                                    {
                                        // With an extension set, both must match. The Extensions
                                        // attribute must contain the extension as a
                                        // case-insensitive substring, and Name must equal
                                        // ReaderName. The substring rule means ".vhd" also matches
                                        // an attribute listing "*.vhdx".
                                        if (!string.IsNullOrEmpty(Common.AppSettings.ScanFileExt))
                                        {
                                            if ((objXmlNode.Attributes["Extensions"].Value.ToLower().Contains(Common.AppSettings.ScanFileExt.ToLower())) && (Common.AppSettings.ReaderName.ToLower() == objXmlNode.Attributes["Name"].Value.ToLower()))
                                            {
                                                p_FactoryClassName = objXmlNode.Attributes["ClassName"].Value;
                                                p_DllName = objXmlNode.Attributes["Dll"].Value;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // Without an extension, only Name has to equal
                                            // ReaderName, compared case-insensitively. An empty
                                            // ReaderName matches nothing.
                                            if (!string.IsNullOrEmpty(Common.AppSettings.ReaderName) && (objXmlNode.Attributes["Name"].Value.ToLower() == Common.AppSettings.ReaderName.ToLower()))
                                            {
                                                p_FactoryClassName = objXmlNode.Attributes["ClassName"].Value;
                                                p_DllName = objXmlNode.Attributes["Dll"].Value;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Build dll path
                    baseDir = Assembly.GetExecutingAssembly().Location;
                    // The Dll attribute is resolved relative to the assembly's folder:
                    // "C:\App\bin" and "r.dll" give "C:\App\bin\r.dll".
                    baseDir = baseDir.Substring(0, baseDir.LastIndexOf(Path.DirectorySeparatorChar));
                    baseDir = baseDir + Path.DirectorySeparatorChar + p_DllName;

                    p_DllName = baseDir;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                objXMLNodeList = null;
            }
        }

        /// <summary>
        /// Runs a search on each reader named in the request, one after another. Unknown IDs are
        /// skipped. An error on one reader is logged and the next one is tried.
        /// </summary>
        internal void Search(Common.SearchParams p_objSearchParams)
        {
            if (p_objSearchParams != null && p_objSearchParams.ReaderIDToSelectedFoldersMap != null)
            {
                IStorageReader objReader = null;

                Dictionary<string, List<object>> dictPaths = p_objSearchParams.ReaderIDToSelectedFoldersMap;

                SearchReaderParams objReaderParams = null;

                try
                {
                    foreach (string strReaderID in dictPaths.Keys)
                    {
                        try
                        {
                            if (m_dictReaderIDToReaderObjMap.ContainsKey(strReaderID))
                            {
                                // Set before each reader's search, so the file-found handler tags
                                // that reader's results with this ID.
                                CurrentSearchReaderID = strReaderID;

                                objReader = m_dictReaderIDToReaderObjMap[strReaderID];

                                if (objReader != null)
                                {
                                    objReaderParams = new SearchReaderParams();
                                    objReaderParams.FilterType = p_objSearchParams.FilterType;
                                    objReaderParams.From = p_objSearchParams.From;
                                    // An empty search text is passed as null rather than as an
                                    // empty string.
                                    if (!string.IsNullOrEmpty(p_objSearchParams.TextToSearch))
                                    {
                                        objReaderParams.TextToSearch = p_objSearchParams.TextToSearch;
                                    }
                                    else
                                    {
                                        objReaderParams.TextToSearch = null;
                                    }
                                    objReaderParams.To = p_objSearchParams.To;
                                    objReaderParams.FoldersToSearch = p_objSearchParams.ReaderIDToSelectedFoldersMap[strReaderID];

                                    objReader.Search(objReaderParams);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Common.LogFile.Error("Inner exception...!!!");
                            LogError(exc);
                        }
                    }
                }
                catch (Exception exc)
                {
                    LogError(exc);
                }
                // Cleared after the loop, or after an outer error, so later file events go back to
                // per-file parent IDs.
                CurrentSearchReaderID = null;
            }
        }

        /// <summary>
        /// Asks the reader for its root folder contents, which come back through its events. A null
        /// ID makes ContainsKey throw ArgumentNullException here, because this method has no catch.
        /// </summary>
        internal void GetRootDirectoryItems(string p_strReaderID)
        {
            IStorageReader objReader = null;

            if (m_dictReaderIDToReaderObjMap != null && m_dictReaderIDToReaderObjMap.ContainsKey(p_strReaderID))
            {
                objReader = m_dictReaderIDToReaderObjMap[p_strReaderID];
            }

            if (objReader != null)
            {
                objReader.GetRootDirectoryFiles();
            }
        }

        /// <summary>
        /// Creates a reader with no drive path, keeps it as m_objStorageReader, adds it to the map
        /// and returns its partitions. No event handlers are attached here; scanPartition does
        /// that. Failures are logged and return null.
        /// </summary>
        internal PartitionInfo[] GetPartitionsFromDisk()
        {
            PartitionInfo[] objArrPartitions = null;

            FileSystemReaderParams objFSReaderParams = null;
            StorageParams objStorageParams = null;
            object[] objArrParameter = null;
            StorageReaderParams objStorageReaderParams = null;
            FSReaderScanParams objScanParams = null;
            TORTEZA.StorageReaderManager.StorageReaderManager objManager = null;
            string strFactoryClassName = null;
            string strDllName = null;

            try
            {
                objFSReaderParams = new FileSystemReaderParams();
                objStorageParams = new StorageParams();
                objStorageParams.FileSystemReaderParams = objFSReaderParams;

                GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDllName);

                objArrParameter = new object[1];
                objArrParameter[0] = objStorageParams;

                objStorageReaderParams = new StorageReaderParams();
                objStorageReaderParams.DllPath = strDllName;
                objStorageReaderParams.FactoryClassName = strFactoryClassName;
                objStorageReaderParams.Parameters = objArrParameter;

                objScanParams = new FSReaderScanParams();
                if (!Common.AppSettings.IsViewerVHDX)
                {
                    if (m_objAddFileSystemViewPresenter != null)
                    {
                        objScanParams.ScanFilter = m_objAddFileSystemViewPresenter.objScanFilter;
                    }
                }
                objManager = new TORTEZA.StorageReaderManager.StorageReaderManager();
                // Stored in m_objStorageReader for scanPartition, SaveFolder and GetFolderItems to
                // use.
                m_objStorageReader = objManager.GetStorageReader(objStorageReaderParams);

                if (objFileSystemCompPresenter == null)
                {
                    objFileSystemCompPresenter = FileSystemUIComponentPresenter.GetPresenterInstance();
                }

                // A second call that produces a reader whose ID is already in the map makes Add
                // throw. The catch logs it and returns null, while m_objStorageReader already
                // points at the new reader.
                m_dictReaderIDToReaderObjMap.Add(m_objStorageReader.ReaderID.ToString(), m_objStorageReader);

                objArrPartitions = m_objStorageReader.GetPartitions();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return objArrPartitions;
        }

        /// <summary>
        /// Scans one partition from GetPartitionsFromDisk's reader and adds a tree node for it.
        /// Returns true once Scan returns without throwing. If GetPartitionsFromDisk has not run,
        /// the field is null and the method returns false.
        /// </summary>
        public bool scanPartition(PartitionInfo p_PartInfo, bool p_FormattedScan)
        {
            bool blnScanned = false;

            try
            {
                // Any scan already running on this reader is stopped before a new one starts on
                // the same object.
                m_objStorageReader.StopScan();
                // Safe to repeat for each partition, because RegisterReaderEvents removes existing
                // handlers before adding them.
                RegisterReaderEvents(ref m_objStorageReader);

                // The node text is "label (letter)", so label "Data" and letter "E" give "Data
                // (E)". It is added under the same reader ID for every partition.
                objFileSystemCompPresenter.AddFileNode(p_PartInfo.PartitionLabel + " (" + p_PartInfo.PartitionLetter + ")", m_objStorageReader.ReaderID);

                FSReaderScanParams objScanParams = new FSReaderScanParams();

                // All filter categories are switched on for partition scans, whatever filter was
                // set before.
                m_ObjScanFilter.ALL = true;
                objScanParams.ScanFilter = m_ObjScanFilter;

                // The caller's flag picks between the Formatted and Unformatted scan types.
                if (p_FormattedScan)
                {
                    objScanParams.ScanType = ScanType.Formatted;
                }
                else
                {
                    objScanParams.ScanType = ScanType.Unformatted;
                }

                objScanParams.CurrentPartitionInfoToScan = p_PartInfo;
                m_PartitionInfo = p_PartInfo;

                m_objStorageReader.Scan(objScanParams);

                // Assigned both here and in finally, so StopExtract targets this reader whether
                // the scan succeeded or threw.
                m_StorageReader = m_objStorageReader;

                blnScanned = true;
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            finally
            {
                m_StorageReader = m_objStorageReader;
            }

            return blnScanned;
        }

        /// <summary>True when the extracted file at the path holds a mail (MBOX or EML) the viewer can show.</summary>
        internal bool GetFileContentForPreview(string p_strFilePath)
        {
            try
            {
                // The existence check runs before the file is opened. A missing file returns false
                // without an exception, and read or index errors from the byte check are caught
                // below.
                return !string.IsNullOrEmpty(p_strFilePath) && File.Exists(p_strFilePath) && IsMimeBoundryFile(p_strFilePath);
            }
            catch (Exception exc)
            {
                LogError(exc);
                return false;
            }
        }

        /// <summary>Checks the extracted file for preview in the mail view; true when it can be shown there.</summary>
        internal bool PreviewFile(string p_strFilePath)
        {
            return GetFileContentForPreview(p_strFilePath);
        }

        #endregion Methods
    }
}
