/*
 * Plain data carriers for one document found in a scan. DocumentID fixes where it sits once it is
 * built. MetaDataProperties holds its file attributes. DocumentItem ties both to the extracted
 * copy that a preview reads. Whoever creates the last two fills them field by field.
 */
using System;

namespace SysFramework.Tools.SysMVPMessagingItems
{
    /// <summary>Where a document sits in a scan: reader, partition, folder node and file node.</summary>
    public class DocumentID
    {
        public DocumentID(string p_strReaderID, string p_strPartitionIdOrOffset, string p_strFolderNodeNumber, string p_strFileNodeNumber)
        {
            ReaderID = p_strReaderID;
            PartitionIdOrOffset = p_strPartitionIdOrOffset;
            FolderNodeNumber = p_strFolderNodeNumber;
            FileNodeNumber = p_strFileNodeNumber;
        }

        public string ReaderID { get; private set; }
        public string PartitionIdOrOffset { get; private set; }
        public string FolderNodeNumber { get; private set; }
        public string FileNodeNumber { get; private set; }
    }

    /// <summary>
    /// File attributes as a preview lists them. A new instance has a null name, zero size and
    /// DateTime.MinValue dates, which is what the document preview shows when MetaData is null.
    /// </summary>
    public class MetaDataProperties
    {
        public string FileName { get; set; }
        public long Size { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public DateTime LastAccessTimeDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string Extension { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsHidden { get; set; }
        public bool IsArchive { get; set; }
    }

    /// <summary>A document to preview: the extracted copy at FilePath and its properties.</summary>
    public class DocumentItem
    {
        public DocumentID Doc_ID { get; set; }
        public MetaDataProperties MetaData { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string SourceFilePath { get; set; }
        /// <summary>
        /// Shown by the document preview as the Deleted row.
        /// </summary>
        public bool IsDeleted { get; set; }
        public long FileSize { get; set; }
    }
}
