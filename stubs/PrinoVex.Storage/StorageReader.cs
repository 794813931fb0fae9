// Plain stand-in for the maker's disk engine, written from its callers: it reads the disk image files named in the DiskImages setting instead of the machine's physical disks.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using DiscUtils;
using DiscUtils.Fat;
using DiscUtils.Ntfs;
using DiscUtils.Streams;
using PrinoVex.Storage.IO;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using TORTEZA.Logger;
using TORTEZA.Storage;

namespace PrinoVex.Storage
{
    /// <summary>
    /// Lists the FAT and NTFS volumes of the images in appSettings "DiskImages" (';'-separated, relative
    /// to the program's folder), scans one into the scan store and reads its files. A partition id is
    /// (image index &lt;&lt; 40) + volume byte offset. Images are opened per call and closed again.
    /// </summary>
    public class StorageReader : IStorageReader
    {
        public static SysFile m_objActiveTransferFile;

        private const long OFFSET_MASK = (1L << 40) - 1;
        private static readonly object s_objLock = new object();
        private static readonly ExceptionLogger s_objLog = new ExceptionLogger("PrinoVex.Storage");

        private readonly string m_strFilePath;
        private readonly string m_strReaderID = Guid.NewGuid().ToString("N");
        private volatile bool m_blStop;
        private PartitionId m_objLastPartition;
        private long m_lngLastRootNode;

        public event FileFound eFileFound;
#pragma warning disable 67 // never raised: GetPartitions returns the partitions
        public event PartitionFound ePartitionFound;
#pragma warning restore 67
        public event FolderFound eFolderFound;
        public event UpdateProgress eUpdatePercent;

        public StorageReader(StorageParams p_objParams)
        {
            if (p_objParams != null && p_objParams.FileSystemReaderParams != null)
            {
                m_strFilePath = p_objParams.FileSystemReaderParams.DriveFilePath;
            }
        }

        public string FilePath { get { return m_strFilePath; } }

        public string ReaderID { get { return m_strReaderID; } }

        public SysFile FileToPreview { private get; set; }

        #region Partitions

        public PartitionInfo[] GetPartitions()
        {
            List<PartitionInfo> lstResult = new List<PartitionInfo>();
            lock (s_objLock)
            {
                string[] arrImages = ImagePaths();
                char chLetter = 'C';
                for (int i = 0; i < arrImages.Length; i++)
                {
                    try
                    {
                        if (!File.Exists(arrImages[i]))
                        {
                            s_objLog.Error("Disk image not found: " + arrImages[i]);
                            continue;
                        }
                        using (VirtualDisk objDisk = OpenDisk(arrImages[i]))
                        {
                            foreach (KeyValuePair<long, Func<SparseStream>> objVolume in Volumes(objDisk))
                            {
                                long lngOffset = objVolume.Key;
                                using (SparseStream objStream = objVolume.Value())
                                using (DiscFileSystem objFs = OpenFileSystem(objStream))
                                {
                                    if (objFs == null || chLetter > 'Z')
                                    {
                                        continue;
                                    }
                                    IClusterBasedFileSystem objClusters = (IClusterBasedFileSystem)objFs;
                                    string strLabel = (objFs.VolumeLabel ?? "").Trim();
                                    if (strLabel.Length == 0)
                                    {
                                        strLabel = "Local Disk";
                                    }
                                    lstResult.Add(new PartitionInfo
                                    {
                                        PartitionID = new PartitionId { PartitionIdOrOffset = ((long)i << 40) + lngOffset, ReaderId = m_strReaderID },
                                        Offset = lngOffset,
                                        PartitionLetter = chLetter++ + ":",
                                        PartitionLabel = strLabel,
                                        PartitionLabelWMI = strLabel,
                                        DeviceMediaType = "Fixed hard disk media",
                                        DeviceModel = "Disk image " + Path.GetFileName(arrImages[i]),
                                        FileSystemType = objFs is FatFileSystem ? ((FatFileSystem)objFs).FatVariant.ToString().ToUpperInvariant() : "NTFS",
                                        DeviceSize = objDisk.Capacity,
                                        TotalSpace = objFs.Size,
                                        FreeSpace = objFs.AvailableSpace,
                                        BytesPerCluster = objClusters.ClusterSize,
                                        BytesPerSectors = objClusters.SectorSize,
                                        SectorsPerCluster = objClusters.ClusterSize / objClusters.SectorSize
                                    });
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        s_objLog.Error("Cannot read disk image " + arrImages[i] + ": " + exc.Message);
                    }
                }
            }
            return lstResult.ToArray();
        }

        #endregion

        #region Scan

        public bool Scan(FSReaderScanParams p_objScanParams)
        {
            m_blStop = false;
            try
            {
                PartitionId objPartition = new PartitionId { PartitionIdOrOffset = p_objScanParams.CurrentPartitionInfoToScan.PartitionID.PartitionIdOrOffset, ReaderId = m_strReaderID };
                ScanType enmFileType = p_objScanParams.ScanType == ScanType.Formatted ? ScanType.FormattedScan : ScanType.QuickScan;
                DataBaseManager objDb = new DataBaseManager();
                if (objDb.OpenScanFile(objPartition, enmFileType))
                {
                    LoadStoredScan(objDb, objPartition);
                    return true;
                }

                // The walk reads everything under the lock; events are raised after it, without the lock.
                List<object> lstItems = new List<object>();
                lock (s_objLock)
                {
                    using (OpenedVolume objVolume = OpenVolume(objPartition.PartitionIdOrOffset))
                    {
                        if (objVolume == null)
                        {
                            return false;
                        }
                        bool blNtfs = objVolume.FileSystem is NtfsFileSystem;
                        long lngRoot = blNtfs ? 5 : 0;
                        long lngNext = lngRoot + 1;
                        SysFolder objRoot = new SysFolder
                        {
                            Name = "Root",
                            FolderPath = "\\",
                            ParentFolderID = -1,
                            FolderID = new FolderID { FolderNodeNumber = lngRoot, PartitionID = objPartition }
                        };
                        objRoot.PathSequence.Add(lngRoot, "Root");
                        Walk(objVolume, "", objRoot, new List<KeyValuePair<long, string>>(), blNtfs, ref lngNext, lstItems);
                        m_objLastPartition = objPartition;
                        m_lngLastRootNode = lngRoot;
                    }
                }

                objDb.CreateScanFile(objPartition, enmFileType);
                try
                {
                    int intOldPercent = RaisePercent(0, -1);
                    for (int i = 0; i < lstItems.Count && !m_blStop; i++)
                    {
                        SysFolder objFolder = lstItems[i] as SysFolder;
                        if (objFolder != null)
                        {
                            objDb.InsertFolder(objFolder);
                            if (eFolderFound != null) eFolderFound(objFolder);
                        }
                        else
                        {
                            objDb.InsertFile((SysFile)lstItems[i]);
                            if (eFileFound != null) eFileFound((SysFile)lstItems[i]);
                        }
                        intOldPercent = RaisePercent((i + 1) * 100 / lstItems.Count, intOldPercent);
                    }
                    RaisePercent(100, intOldPercent);
                }
                finally
                {
                    objDb.Stoptransactions();
                }
                return true;
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
                return false;
            }
        }

        /// <summary>Adds the folder, its files and (depth first) its subfolders to p_lstItems.</summary>
        private void Walk(OpenedVolume p_objVolume, string p_strPath, SysFolder p_objFolder, List<KeyValuePair<long, string>> p_lstChain, bool p_blNtfs, ref long p_lngNext, List<object> p_lstItems)
        {
            if (m_blStop)
            {
                return;
            }
            p_lstItems.Add(p_objFolder);
            DiscDirectoryInfo objDir = p_objVolume.FileSystem.GetDirectoryInfo(p_strPath);
            foreach (DiscFileInfo objFile in objDir.GetFiles())
            {
                string strPath = Combine(p_strPath, objFile.Name);
                long lngNode = p_blNtfs ? MftRecord(p_objVolume, strPath) : p_lngNext++;
                p_lstItems.Add(MakeFile(objFile, p_objVolume.ClusterSize, "\\" + strPath, new FileID { FileNodeNumber = lngNode, ParentFolderID = p_objFolder.FolderID }));
            }
            foreach (DiscDirectoryInfo objSub in objDir.GetDirectories())
            {
                string strPath = Combine(p_strPath, objSub.Name);
                long lngNode = p_blNtfs ? MftRecord(p_objVolume, strPath) : p_lngNext++;
                List<KeyValuePair<long, string>> lstChain = new List<KeyValuePair<long, string>>(p_lstChain);
                lstChain.Add(new KeyValuePair<long, string>(lngNode, objSub.Name));
                SysFolder objFolder = new SysFolder
                {
                    Name = objSub.Name,
                    FolderPath = "\\" + strPath,
                    ParentFolderID = p_objFolder.FolderID.FolderNodeNumber,
                    FolderID = new FolderID { FolderNodeNumber = lngNode, PartitionID = p_objFolder.FolderID.PartitionID }
                };
                for (int i = lstChain.Count - 1; i >= 0; i--)
                {
                    objFolder.PathSequence.Add(lstChain[i].Key, lstChain[i].Value);
                }
                Walk(p_objVolume, strPath, objFolder, lstChain, p_blNtfs, ref p_lngNext, p_lstItems);
            }
        }

        /// <summary>Raises eFolderFound for every folder of a stored scan; its files stay in the store.</summary>
        private void LoadStoredScan(DataBaseManager p_objDb, PartitionId p_objPartition)
        {
            p_objDb.UpdateReaderID(m_strReaderID);
            DataTable dtFolders = p_objDb.getAllFolders();
            Dictionary<long, DataRow> dictRows = new Dictionary<long, DataRow>();
            long lngRoot = 0;
            foreach (DataRow objRow in dtFolders.Rows)
            {
                dictRows[Convert.ToInt64(objRow["FolderNodeNumber"])] = objRow;
                if (Convert.ToInt64(objRow["ParentFolderNodeNumber"]) == -1)
                {
                    lngRoot = Convert.ToInt64(objRow["FolderNodeNumber"]);
                }
            }
            m_objLastPartition = p_objPartition;
            m_lngLastRootNode = lngRoot;

            int intOldPercent = -1;
            for (int i = 0; i < dtFolders.Rows.Count && !m_blStop; i++)
            {
                DataRow objRow = dtFolders.Rows[i];
                long lngNode = Convert.ToInt64(objRow["FolderNodeNumber"]);
                long lngParent = Convert.ToInt64(objRow["ParentFolderNodeNumber"]);
                SysFolder objFolder = new SysFolder
                {
                    Name = Convert.ToString(objRow["Name"]),
                    FolderPath = Convert.ToString(objRow["FolderPath"]),
                    ParentFolderID = lngParent,
                    Deleted = Convert.ToBoolean(objRow["IsDeleted"]),
                    FolderID = new FolderID { FolderNodeNumber = lngNode, PartitionID = p_objPartition }
                };
                objFolder.PathSequence.Add(lngNode, objFolder.Name);
                // Then the parents up to the top-level folder (the root itself is not listed).
                DataRow objUp;
                while (lngParent != -1 && lngParent != lngRoot && !objFolder.PathSequence.ContainsKey(lngParent) && dictRows.TryGetValue(lngParent, out objUp))
                {
                    objFolder.PathSequence.Add(lngParent, Convert.ToString(objUp["Name"]));
                    lngParent = Convert.ToInt64(objUp["ParentFolderNodeNumber"]);
                }
                if (eFolderFound != null) eFolderFound(objFolder);
                intOldPercent = RaisePercent((i + 1) * 100 / dtFolders.Rows.Count, intOldPercent);
            }
            RaisePercent(100, intOldPercent);
        }

        private int RaisePercent(int p_intPercent, int p_intOld)
        {
            if (p_intPercent > p_intOld && eUpdatePercent != null)
            {
                eUpdatePercent(p_intPercent);
            }
            return Math.Max(p_intPercent, p_intOld);
        }

        public void StopScan()
        {
            m_blStop = true;
        }

        #endregion

        #region Files

        public SysFile[] GetFiles(FileID[] p_objArrFileID)
        {
            List<KeyValuePair<FileID, string>> lstPairs = new List<KeyValuePair<FileID, string>>();
            foreach (FileID objID in p_objArrFileID)
            {
                lstPairs.Add(new KeyValuePair<FileID, string>(objID, PathOf(objID)));
            }
            return GetFiles(lstPairs);
        }

        /// <summary>As GetFiles(FileID[]), the string being the file's path (its FolderPath).</summary>
        public SysFile[] GetFiles(List<KeyValuePair<FileID, string>> p_lstPairs)
        {
            SysFile[] arrFiles = new SysFile[p_lstPairs.Count];
            lock (s_objLock)
            {
                Dictionary<long, OpenedVolume> dictVolumes = new Dictionary<long, OpenedVolume>();
                try
                {
                    for (int i = 0; i < arrFiles.Length; i++)
                    {
                        try
                        {
                            FileID objID = p_lstPairs[i].Key;
                            string strPath = p_lstPairs[i].Value;
                            OpenedVolume objVolume = CachedVolume(dictVolumes, objID.ParentFolderID.PartitionID.PartitionIdOrOffset);
                            if (objVolume != null && strPath != null && objVolume.FileSystem.FileExists(FsPath(strPath)))
                            {
                                arrFiles[i] = MakeFile(objVolume.FileSystem.GetFileInfo(FsPath(strPath)), objVolume.ClusterSize, strPath, objID);
                            }
                        }
                        catch (Exception exc)
                        {
                            s_objLog.Error(exc);
                        }
                    }
                }
                finally
                {
                    foreach (OpenedVolume objVolume in dictVolumes.Values)
                    {
                        if (objVolume != null) objVolume.Dispose();
                    }
                }
            }
            return arrFiles;
        }

        public int Read(FileID p_objFileID, out byte[] p_bytData, long p_lngOffset, int p_intCount)
        {
            return Read(p_objFileID, out p_bytData, p_lngOffset, p_intCount, PathOf(p_objFileID));
        }

        /// <summary>As Read above, the file's path (its FolderPath) given. Throws when the file cannot be read.</summary>
        public int Read(FileID p_objFileID, out byte[] p_bytData, long p_lngOffset, int p_intCount, string p_strFolderPath)
        {
            if (p_strFolderPath == null)
            {
                throw new FileNotFoundException("The file is not in the current scan.");
            }
            lock (s_objLock)
            {
                using (OpenedVolume objVolume = OpenVolume(p_objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset))
                {
                    if (objVolume == null)
                    {
                        throw new IOException("The partition cannot be read.");
                    }
                    using (Stream objStream = objVolume.FileSystem.OpenFile(FsPath(p_strFolderPath), FileMode.Open, FileAccess.Read))
                    {
                        long lngAvailable = Math.Max(0, objStream.Length - p_lngOffset);
                        byte[] bytBuffer = new byte[(int)Math.Min(Math.Max(p_intCount, 0), lngAvailable)];
                        int intRead = 0;
                        if (bytBuffer.Length > 0)
                        {
                            objStream.Position = p_lngOffset;
                            int intStep;
                            while (intRead < bytBuffer.Length && (intStep = objStream.Read(bytBuffer, intRead, bytBuffer.Length - intRead)) > 0)
                            {
                                intRead += intStep;
                            }
                        }
                        if (intRead < bytBuffer.Length)
                        {
                            // The file's clusters end before its length: a damaged file.
                            throw new IOException("The file cannot be read past byte " + (p_lngOffset + intRead) + ".");
                        }
                        p_bytData = bytBuffer;
                        return intRead;
                    }
                }
            }
        }

        public void GetFolderFiles(FolderID p_objFolderID)
        {
            try
            {
                RaiseFiles(new DataBaseManager().getAllFilesUnderFolder(p_objFolderID));
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
            }
        }

        public void GetFolderFiles(FolderID p_objFolderID, string p_strOriginalFilePath)
        {
            GetFolderFiles(p_objFolderID);
        }

        public void GetRootDirectoryFiles()
        {
            if (m_objLastPartition == null)
            {
                return;
            }
            try
            {
                RaiseFiles(new DataBaseManager().getAllPageOfFilesForFolder(new FolderID { FolderNodeNumber = m_lngLastRootNode, PartitionID = m_objLastPartition }));
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
            }
        }

        public void Search(SearchReaderParams p_objParams)
        {
            try
            {
                List<long> lstNodes = new List<long>();
                if (p_objParams.FoldersToSearch != null)
                {
                    foreach (object objFolder in p_objParams.FoldersToSearch)
                    {
                        if (objFolder is SysFolder) lstNodes.Add(((SysFolder)objFolder).FolderID.FolderNodeNumber);
                        else if (objFolder is FolderID) lstNodes.Add(((FolderID)objFolder).FolderNodeNumber);
                    }
                }
                RaiseFiles(new DataBaseManager().getPageOfSearchResult(0, int.MaxValue, lstNodes, p_objParams.TextToSearch,
                    p_objParams.FilterType, p_objParams.From, p_objParams.To, null, null));
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
            }
        }

        /// <summary>Builds the files of scan rows from the file system and raises eFileFound for each.</summary>
        private void RaiseFiles(DataTable p_dtRows)
        {
            List<KeyValuePair<FileID, string>> lstPairs = new List<KeyValuePair<FileID, string>>();
            foreach (DataRow objRow in p_dtRows.Rows)
            {
                PartitionId objPartition = new PartitionId { PartitionIdOrOffset = Convert.ToInt64(objRow["PartitionID"]), ReaderId = m_strReaderID };
                FileID objID = new FileID
                {
                    FileNodeNumber = Convert.ToInt64(objRow["FileNodeNumber"]),
                    ParentFolderID = new FolderID { FolderNodeNumber = Convert.ToInt64(objRow["ParentFolderNodeNumber"]), PartitionID = objPartition }
                };
                lstPairs.Add(new KeyValuePair<FileID, string>(objID, Convert.ToString(objRow["FolderPath"])));
            }
            foreach (SysFile objFile in GetFiles(lstPairs))
            {
                if (objFile != null && eFileFound != null)
                {
                    eFileFound(objFile);
                }
            }
        }

        /// <summary>The file's path from the current scan; null when it is not there.</summary>
        private static string PathOf(FileID p_objFileID)
        {
            try
            {
                DataRow objRow = new DataBaseManager().getFileRow(p_objFileID);
                return objRow == null ? null : Convert.ToString(objRow["FolderPath"]);
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
                return null;
            }
        }

        private static SysFile MakeFile(DiscFileInfo p_objInfo, long p_lngClusterSize, string p_strFolderPath, FileID p_objID)
        {
            long lngLength = p_objInfo.Length;
            return new SysFile
            {
                Name = p_objInfo.Name,
                FilePath = new List<string> { p_strFolderPath },
                ActualSize = lngLength,
                SizeOnDisk = (lngLength + p_lngClusterSize - 1) / p_lngClusterSize * p_lngClusterSize,
                FileID = p_objID,
                Created = p_objInfo.CreationTime,
                Modified = p_objInfo.LastWriteTime,
                LastAccess = p_objInfo.LastAccessTime,
                Deleted = false,
                Attributes = (ushort)p_objInfo.Attributes,
                FolderPath = p_strFolderPath
            };
        }

        #endregion

        #region Images and volumes

        private sealed class OpenedVolume : IDisposable
        {
            public VirtualDisk Disk;
            public SparseStream Stream;
            public DiscFileSystem FileSystem;
            public long ClusterSize;

            public void Dispose()
            {
                if (FileSystem != null) FileSystem.Dispose();
                if (Stream != null) Stream.Dispose();
                if (Disk != null) Disk.Dispose();
            }
        }

        private static string[] ImagePaths()
        {
            string strSetting = ConfigurationManager.AppSettings["DiskImages"];
            List<string> lstPaths = new List<string>();
            if (!string.IsNullOrEmpty(strSetting))
            {
                foreach (string strEntry in strSetting.Split(';'))
                {
                    if (strEntry.Trim().Length > 0)
                    {
                        lstPaths.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strEntry.Trim()));
                    }
                }
            }
            return lstPaths.ToArray();
        }

        private static VirtualDisk OpenDisk(string p_strPath)
        {
            if (p_strPath.EndsWith(".vhd", StringComparison.OrdinalIgnoreCase))
            {
                return new DiscUtils.Vhd.Disk(p_strPath, FileAccess.Read);
            }
            FileStream objStream = new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return new DiscUtils.Raw.Disk(objStream, Ownership.Dispose);
        }

        /// <summary>
        /// Byte offset and opener of each logical volume of the disk, then the whole disk when no volume starts
        /// at 0: a FAT boot sector passes for an MBR, so VolumeManager finds no volume on an unpartitioned FAT disk.
        /// </summary>
        private static List<KeyValuePair<long, Func<SparseStream>>> Volumes(VirtualDisk p_objDisk)
        {
            List<KeyValuePair<long, Func<SparseStream>>> lstVolumes = new List<KeyValuePair<long, Func<SparseStream>>>();
            foreach (LogicalVolumeInfo objVolume in new VolumeManager(p_objDisk).GetLogicalVolumes())
            {
                lstVolumes.Add(new KeyValuePair<long, Func<SparseStream>>(objVolume.PhysicalStartSector * p_objDisk.SectorSize, objVolume.Open));
            }
            if (!lstVolumes.Exists(v => v.Key == 0))
            {
                lstVolumes.Add(new KeyValuePair<long, Func<SparseStream>>(0, () => new SubStream(p_objDisk.Content, Ownership.None, 0, p_objDisk.Capacity)));
            }
            return lstVolumes;
        }

        /// <summary>A FAT or NTFS file system on the stream, or null.</summary>
        private static DiscFileSystem OpenFileSystem(Stream p_objStream)
        {
            if (NtfsFileSystem.Detect(p_objStream))
            {
                NtfsFileSystem objNtfs = new NtfsFileSystem(p_objStream);
                objNtfs.NtfsOptions.HideHiddenFiles = false;
                objNtfs.NtfsOptions.HideSystemFiles = false;
                return objNtfs;
            }
            if (FatFileSystem.Detect(p_objStream))
            {
                return new FatFileSystem(p_objStream);
            }
            return null;
        }

        /// <summary>Opens the volume of a partition id; null when the image or the volume is not there.</summary>
        private static OpenedVolume OpenVolume(long p_lngPartitionId)
        {
            string[] arrImages = ImagePaths();
            long lngImage = p_lngPartitionId >> 40;
            long lngOffset = p_lngPartitionId & OFFSET_MASK;
            if (lngImage < 0 || lngImage >= arrImages.Length || !File.Exists(arrImages[lngImage]))
            {
                return null;
            }
            OpenedVolume objResult = new OpenedVolume { Disk = OpenDisk(arrImages[lngImage]) };
            try
            {
                foreach (KeyValuePair<long, Func<SparseStream>> objVolume in Volumes(objResult.Disk))
                {
                    if (objVolume.Key == lngOffset)
                    {
                        objResult.Stream = objVolume.Value();
                        objResult.FileSystem = OpenFileSystem(objResult.Stream);
                        if (objResult.FileSystem != null)
                        {
                            objResult.ClusterSize = ((IClusterBasedFileSystem)objResult.FileSystem).ClusterSize;
                            return objResult;
                        }
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                s_objLog.Error(exc);
            }
            objResult.Dispose();
            return null;
        }

        private static OpenedVolume CachedVolume(Dictionary<long, OpenedVolume> p_dictVolumes, long p_lngPartitionId)
        {
            OpenedVolume objVolume;
            if (!p_dictVolumes.TryGetValue(p_lngPartitionId, out objVolume))
            {
                objVolume = OpenVolume(p_lngPartitionId);
                p_dictVolumes[p_lngPartitionId] = objVolume;
            }
            return objVolume;
        }

        private static long MftRecord(OpenedVolume p_objVolume, string p_strPath)
        {
            return ((NtfsFileSystem)p_objVolume.FileSystem).GetFileId(p_strPath) & 0xFFFFFFFFFFFFL;
        }

        /// <summary>A scan path ("\Docs\a.txt") as DiscUtils takes it ("Docs\a.txt").</summary>
        private static string FsPath(string p_strPath)
        {
            return p_strPath.Replace('/', '\\').Trim('\\');
        }

        private static string Combine(string p_strDir, string p_strName)
        {
            return p_strDir.Length == 0 ? p_strName : p_strDir + "\\" + p_strName;
        }

        #endregion
    }
}
