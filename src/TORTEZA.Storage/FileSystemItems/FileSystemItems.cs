using System;
using System.Collections.Generic;
using System.IO;

namespace TORTEZA.FileSystemItems
{
    /// <summary>
    /// A file found by a storage reader. FolderPath is the file's full path inside its partition,
    /// ending with its own name after a backslash.
    /// </summary>
    public class SysFile
    {
        public string Name { get; set; }
        public List<string> FilePath { get; set; }
        public long SizeOnDisk { get; set; }
        public long ActualSize { get; set; }
        public FileID FileID { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public DateTime LastAccess { get; set; }
        public bool Deleted { get; set; }
        public ushort Attributes { get; set; }
        public string FolderPath { get; set; }
        public Stream ReaderStream { get; set; }
    }

    /// <summary>
    /// A folder found by a storage reader. PathSequence lists the folders from this one up to the
    /// root (node number to name), so its last entry is the outermost folder.
    /// </summary>
    public class SysFolder
    {
        public SysFolder()
        {
            PathSequence = new Dictionary<long, string>();
        }

        public string Name { get; set; }
        public FolderID FolderID { get; set; }
        public Dictionary<long, string> PathSequence { get; set; }
        public bool Deleted { get; set; }
        public string FolderPath { get; set; }
        public long ParentFolderID { get; set; }
    }

    public class FileID
    {
        public long FileNodeNumber { get; set; }
        public FolderID ParentFolderID { get; set; }
    }

    public class FolderID
    {
        public long FolderNodeNumber { get; set; }
        public PartitionId PartitionID { get; set; }

        /// <summary>The reader that found the folder, kept on its partition id.</summary>
        public string ReaderID
        {
            get { return PartitionID == null ? null : PartitionID.ReaderId; }
        }

        /// <summary>Tree nodes are named by node number, so a FolderID prints as that number.</summary>
        public override string ToString()
        {
            return FolderNodeNumber.ToString();
        }
    }

    public class PartitionId
    {
        public long PartitionIdOrOffset { get; set; }
        public string ReaderId { get; set; }
    }

    /// <summary>
    /// A partition of a disk. The text members are shown in the partition view's property grid.
    /// </summary>
    public class PartitionInfo
    {
        public PartitionId PartitionID { get; set; }
        public long Offset { get; set; }
        public string PartitionLabel { get; set; }
        public string PartitionLetter { get; set; }
        public string DeviceMediaType { get; set; }
        public string PartitionLabelWMI { get; set; }
        public string DeviceModel { get; set; }
        public string FileSystemType { get; set; }
        public long DeviceSize { get; set; }
        public long FreeSpace { get; set; }
        public long TotalSpace { get; set; }
        public long BytesPerCluster { get; set; }
        public long BytesPerSectors { get; set; }
        public long SectorsPerCluster { get; set; }
    }

    public struct SCAN_FILTER
    {
        public bool ALL;
        public bool EDB;
        public bool OST;
        public bool PST;
        public bool MBOX;
    }

    /// <summary>
    /// QuickScan and FormattedScan name the stored scan files; Formatted and Unformatted are what
    /// a reader is asked to do.
    /// </summary>
    public enum ScanType
    {
        QuickScan,
        FormattedScan,
        Formatted,
        Unformatted
    }

    public enum NTFSFileAttributes : ushort
    {
        READONLY = 0x0001,
        HIDDEN = 0x0002,
        ARCHIVE = 0x0020
    }
}
