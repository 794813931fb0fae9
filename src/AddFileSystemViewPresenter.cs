using System.Collections.Generic;
using TORTEZA.FileSystemItems;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>Presenter of the add-file view; the view model keeps a reference to it.</summary>
    internal class AddFileViewPresenter
    {
    }

    /// <summary>
    /// Keeps the image files added for scanning: a path stays in the collection while it scans
    /// and is open, and leaves it when its scan fails or it is closed.
    /// </summary>
    internal class AddFileSystemViewPresenter
    {
        private static AddFileSystemViewPresenter s_objInstance;
        private readonly List<string> m_lstSourcePaths = new List<string>();

        /// <summary>What to look for when scanning: everything.</summary>
        internal SCAN_FILTER objScanFilter = new SCAN_FILTER { ALL = true };

        internal static AddFileSystemViewPresenter GetPresenterInstance()
        {
            if (s_objInstance == null)
            {
                s_objInstance = new AddFileSystemViewPresenter();
            }
            return s_objInstance;
        }

        /// <summary>The path added last, or null.</summary>
        internal string GiveSourceFilePath()
        {
            return m_lstSourcePaths.Count == 0 ? null : m_lstSourcePaths[m_lstSourcePaths.Count - 1];
        }

        internal void addSourceFilePathIfScanningSuccess(string p_strPath)
        {
            if (!string.IsNullOrEmpty(p_strPath) && !m_lstSourcePaths.Contains(p_strPath))
            {
                m_lstSourcePaths.Add(p_strPath);
            }
        }

        internal void removeSourceFilePathIfScanningFails(string p_strPath)
        {
            m_lstSourcePaths.Remove(p_strPath);
        }

        internal void RemoveFailedFileFrmCollection(List<string> p_lstPaths)
        {
            foreach (string strPath in p_lstPaths)
            {
                m_lstSourcePaths.Remove(strPath);
            }
        }

        internal void FileClosed(string p_strFilePath)
        {
            m_lstSourcePaths.Remove(p_strFilePath);
        }
    }
}
