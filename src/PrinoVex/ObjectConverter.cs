using System.Collections.Generic;
using TORTEZA.FileSystemItems;

namespace PrinoVex
{
    /// <summary>Describes a file of a scan as one argument line for an external viewer.</summary>
    public class ObjectConverter
    {
        /// <summary>
        /// Quoted arguments: the source image, the file's path in it, its name, size, node number,
        /// parent folder node number, partition id and reader id.
        /// </summary>
        public string ObjectToString(string p_strSourcePath, SysFile p_objFile)
        {
            FolderID objParent = p_objFile.FileID.ParentFolderID;
            List<string> lstArgs = new List<string>
            {
                p_strSourcePath, p_objFile.FolderPath, p_objFile.Name, p_objFile.ActualSize.ToString(),
                p_objFile.FileID.FileNodeNumber.ToString(), objParent.FolderNodeNumber.ToString(),
                objParent.PartitionID.PartitionIdOrOffset.ToString(), objParent.ReaderID
            };
            for (int i = 0; i < lstArgs.Count; i++)
            {
                lstArgs[i] = "\"" + (lstArgs[i] ?? string.Empty).Replace("\"", "\\\"") + "\"";
            }
            return string.Join(" ", lstArgs.ToArray());
        }
    }
}
