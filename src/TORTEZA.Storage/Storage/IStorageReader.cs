/*
 * Defines the storage-reader contract: four callback types for found files, partitions, folders
 * and progress, the reader interface that raises them, and parameter classes for building a reader
 * and for searches. Scan, GetFolderFiles, GetRootDirectoryFiles and Search return no items, so a
 * caller subscribes to the events before calling them.
 */
using System;
using System.Collections.Generic;
using PrinoVex.Storage.IO;
using TORTEZA.FileSystemItems;

namespace TORTEZA.Storage
{
    public delegate void FileFound(SysFile p_objFile);
    public delegate void PartitionFound(PartitionInfo p_objPartnInfo);
    public delegate void FolderFound(SysFolder p_objFolder);
    public delegate void UpdateProgress(int p_intPercent);

    /// <summary>
    /// A storage reader: lists partitions, scans one and reads the files it found. Results come
    /// back through the events.
    /// </summary>
    public interface IStorageReader
    {
        string FilePath { get; }
        string ReaderID { get; }
        SysFile FileToPreview { set; }
        /// <summary>
        /// The parameters name the partition to scan, the scan filter and the scan type.
        /// </summary>
        bool Scan(FSReaderScanParams p_objScanParams);
        /// <summary>
        /// Returns files directly for known ids, unlike the event-driven listing calls.
        /// </summary>
        SysFile[] GetFiles(FileID[] p_objArrFileID);
        /// <summary>Returns the bytes read; p_bytData is sized to exactly that count.</summary>
        int Read(FileID p_objFileID, out byte[] p_bytData, long p_lngOffset, int p_intCount);
        void GetFolderFiles(FolderID p_objFolderID);
        void StopScan();
        void Search(SearchReaderParams p_objParams);
        void GetRootDirectoryFiles();
        PartitionInfo[] GetPartitions();
        event FileFound eFileFound;
        event PartitionFound ePartitionFound;
        event FolderFound eFolderFound;
        event UpdateProgress eUpdatePercent;
    }

    public class StorageParams
    {
        /// <summary>
        /// Carries the drive or image path the reader opens.
        /// </summary>
        public FileSystemReaderParams FileSystemReaderParams { get; set; }
    }

    public class SearchReaderParams
    {
        public string FilterType { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string TextToSearch { get; set; }
        /// <summary>
        /// Typed as object, so any folder key the reader accepts can be passed.
        /// </summary>
        public List<object> FoldersToSearch { get; set; }
    }
}
