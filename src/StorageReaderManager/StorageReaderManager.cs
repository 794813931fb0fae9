using System;
using System.IO;
using System.Reflection;
using TORTEZA.FileSystemItems;
using TORTEZA.Storage;

namespace TORTEZA.StorageReaderManager
{
    /// <summary>Which reader to create: its assembly, class and constructor arguments.</summary>
    public class StorageReaderParams
    {
        public string DllPath { get; set; }
        public string FactoryClassName { get; set; }
        public object[] Parameters { get; set; }
        public ScanType ScanType { get; set; }
        public StorageParams StorageParams { get; set; }
    }

    /// <summary>Creates storage readers from the assembly and class that XML\StorageReader.xml names.</summary>
    public class StorageReaderManager
    {
        /// <summary>Loads DllPath and creates FactoryClassName with Parameters as constructor arguments.</summary>
        public IStorageReader GetStorageReader(StorageReaderParams p_objParams)
        {
            Assembly objAssembly = Assembly.LoadFrom(Path.GetFullPath(p_objParams.DllPath));
            Type objType = objAssembly.GetType(p_objParams.FactoryClassName, true);
            return (IStorageReader)Activator.CreateInstance(objType, p_objParams.Parameters);
        }
    }
}
