/*
 * Gets icons from the Windows shell through SHGetFileInfo, either for a file name or for a generic
 * folder. Both methods build a flag set from the size and the overlay or open choice, then fill an
 * SHFILEINFO. They copy the returned native handle into a managed Icon and then destroy the
 * handle.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TORTEZA.FileSystemUIComponent.IconHelper
{
    public class IconReader
    {
        public enum FolderType
        {
            Open,
            Closed
        }

        public enum IconSize
        {
            Large,
            Small
        }

        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();

            uint flag = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            if (linkOverlay)
            {
                flag += Shell32.SHGFI_LINKOVERLAY;
            }

            if (IconSize.Small == size)
                flag += Shell32.SHGFI_SMALLICON;
            else
                flag += Shell32.SHGFI_LARGEICON;

            // With SHGFI_USEFILEATTRIBUTES the shell does not read the file, so the path need not
            // exist; "report.txt" gets the icon for the .txt extension.
            Shell32.SHGetFileInfo(name,
                Shell32.FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                flag);

            // Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
            Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();

            // The clone is independent of the native handle, so freeing it here leaves the
            // returned Icon usable, and no handle is leaked per call.
            User32.DestroyIcon(shfi.hIcon);

            return icon;
        }
        public static Icon GetFolderIcon(IconSize size, FolderType folderType)
        {
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            // Closed adds no flag and gets the default closed-folder image.
            if (FolderType.Open == folderType)
            {
                flags += Shell32.SHGFI_OPENICON;
            }

            if (IconSize.Small == size)
                flags += Shell32.SHGFI_SMALLICON;
            else
                flags += Shell32.SHGFI_LARGEICON;

            // Get the folder icon
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // A null path plus FILE_ATTRIBUTE_DIRECTORY asks for the generic folder icon, not any
            // real folder.
            Shell32.SHGetFileInfo(null,
                Shell32.FILE_ATTRIBUTE_DIRECTORY,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
               flags);

            // Now clone the icon, so that it can be successfully stored in an ImageList
			Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();

            User32.DestroyIcon(shfi.hIcon);     // Cleanup

            return icon;
        }
    }
}
