using TORTEZA.FileSystemItems;

namespace PrinoVex.Storage.IO
{
    public class FileSystemReaderParams
    {
        /// <summary>The image or drive to read; empty for the machine's own disks.</summary>
        public string DriveFilePath { get; set; }
    }

    public class FSReaderScanParams
    {
        public SCAN_FILTER ScanFilter { get; set; }
        public ScanType ScanType { get; set; }
        public PartitionInfo CurrentPartitionInfoToScan { get; set; }
    }
}
