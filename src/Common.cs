/*
 * Holds the state shared across the program: settings read through AppSettings, fixed message
 * texts, icon keys and shell icons, the parameter classes passed between the search, extract and
 * save code, and the reader list loaded from XML. Static fields are set when the class is first
 * used. Constructing a Common re-runs AppSettings.Load and creates the Preview and DMGTemp folders
 * beside the executable. ReadXmlFile fills m_objDicDifferentReaders.
 * ResourceIcons.InitializeResourceIcons must run before its icon fields are read, because they
 * stay null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using TORTEZA.FileSystemUIComponent.IconHelper;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// Settings, texts and state shared by the whole program. Creating an instance reads the
    /// settings again and makes sure the program's work folders exist.
    /// </summary>
    public class Common
    {
        public Common()
        {
            // Reloads ReaderName, the one cached setting, so a value put there through its setter
            // is replaced by the configured one.
            AppSettings.Load();
            // CreateDirectory does nothing when the folder already exists, so building Common
            // again leaves existing folders and their files as they are.
            Directory.CreateDirectory(PreViewFolderPath);
            Directory.CreateDirectory(TempFolderPathForCommandLineDMG);
        }

        /// <summary>Folder of the running program.</summary>
        private static readonly string s_strAppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// The logger that ReadXmlFile and the search grid handlers write caught exceptions to.
        /// </summary>
        public static TORTEZA.Logger.ExceptionLogger LogFile = new TORTEZA.Logger.ExceptionLogger("FileSystemUIComponent");

        /// <summary>
        /// Licence state: the program runs as the demo edition, which refuses to save.
        /// </summary>
        public static bool IsDemoVersion = true;

        public static string MessageBoxLinkText = "Buy the full version";
        public static string NoPrevAvailImageName = "NoPreviewAvailable.png";
        public static string WelcomeImageName = "Welcome.png";
        /// <summary>
        /// These paths combine s_strAppFolder, which is declared above them. Static initialisers
        /// run in text order, so it is already set here; a null folder would make Path.Combine
        /// throw.
        /// </summary>
        public static string TempFolderPathForCommandLineDMG = Path.Combine(s_strAppFolder, "DMGTemp");
        public static string PreViewFolderPath = Path.Combine(s_strAppFolder, "Preview");
        /// <summary>
        /// Result count of the last search. The search grid's row-count handler sets it (0 when
        /// that query fails), the search worker's completion shows it, and ResetSearch sets it back
        /// to 0.
        /// </summary>
        public static int _SearchItemCount;
        public static int _folderItemCount;
        public static int _resetItemCount;
        public static string _strSelectedFileType;
        /// <summary>Folder node numbers whose items are being read; tree clicks wait while it is not empty.</summary>
        public static List<string> _m_LstFolderId = new List<string>();
        /// <summary>(int)Keys to command name; replaced by the resource table at load.</summary>
        public static Dictionary<int, string> _ShortcutKeys = new Dictionary<int, string>();
        /// <summary>
        /// Entries are lowercase with a leading dot, so a lookup must pass the extension in that
        /// form; List.Contains compares case-sensitively.
        /// </summary>
        public static List<string> _PreviewableExtensions = new List<string> { ".txt", ".log", ".ini", ".xml", ".htm", ".html", ".jpg", ".gif", ".bmp", ".png", ".ico" };
        public static Dictionary<string, string> _readerIdAndFileName = new Dictionary<string, string>();
        /// <summary>Readers named in XML\StorageReader.xml, by name.</summary>
        public static Dictionary<string, DifferentReaders> m_objDicDifferentReaders = new Dictionary<string, DifferentReaders>();

        /// <summary>Fills m_objDicDifferentReaders from the Reader elements of XML\&lt;p_strFileName&gt;.</summary>
        public static void ReadXmlFile(string p_strFileName)
        {
            // Any failure, such as a missing file or malformed XML, is logged and swallowed, and
            // readers added before the failure stay in the dictionary.
            try
            {
                XmlDocument objDoc = new XmlDocument();
                // With no resolver, loading fetches no external DTD or entity that the file refers
                // to.
                objDoc.XmlResolver = null;
                // Reads from the XML folder beside the executable, so StorageReader.xml resolves
                // to the app folder's XML\StorageReader.xml.
                objDoc.Load(Path.Combine(Path.Combine(s_strAppFolder, "XML"), p_strFileName));
                // Reader elements are matched at any depth of the document.
                foreach (XmlNode objNode in objDoc.GetElementsByTagName("Reader"))
                {
                    if (objNode.Attributes["Name"] == null)
                    {
                        continue;
                    }
                    DifferentReaders objReader = new DifferentReaders();
                    objReader.ReaderName = objNode.Attributes["Name"].Value;
                    // A Reader without an Extensions attribute gets an empty Extension rather than
                    // null.
                    objReader.Extension = objNode.Attributes["Extensions"] == null ? string.Empty : objNode.Attributes["Extensions"].Value;
                    // Indexer assignment lets a later Reader with the same Name replace the
                    // earlier one, where Add would throw. The dictionary is not cleared here, so a
                    // second call merges into the first.
                    m_objDicDifferentReaders[objReader.ReaderName] = objReader;
                }
            }
            catch (Exception ex)
            {
                LogFile.Error(ex);
            }
        }

        /// <summary>Settings of App.config appSettings, read again by Load.</summary>
        public static class AppSettings
        {
            /// <summary>
            /// ReaderName is the only setting kept in a field. Every other property calls
            /// Settings.GetSettingValue on each get, so only ReaderName can be changed in code.
            /// </summary>
            private static string s_strReaderName;

            static AppSettings()
            {
                // Runs once before AppSettings is first used, so ReaderName is filled even if
                // Common is never constructed.
                Load();
            }

            internal static void Load()
            {
                s_strReaderName = Settings.GetSettingValue("ReaderName");
            }

            public static string AppLanguage { get { return Settings.GetSettingValue("AppLanguage"); } }
            public static string Company { get { return Settings.GetSettingValue("Company"); } }
            public static string Product { get { return Settings.GetSettingValue("Product"); } }
            public static string ReaderName { get { return s_strReaderName; } set { s_strReaderName = value; } }
            public static string ScanFileExt { get { return Settings.GetSettingValue("ScanFileExt"); } }
            public static string VersionSequence { get { return Settings.GetSettingValue("VersionSequence"); } }
            public static string ProductWebsite { get { return Settings.GetSettingValue("ProductWebsite"); } }
            /// <summary>
            /// Convert.ToInt64 yields 0 for a null value and throws FormatException for text that
            /// is not a whole number.
            /// </summary>
            public static long MaxFileSizeToPreview { get { return Convert.ToInt64(Settings.GetSettingValue("MaxFileSizeToPreview")); } }
            public static bool IsViewerVHDX { get { return Flag("IsViewerVHDX"); } }
            public static bool IsViewerVHDXSplashShown { get { return Flag("IsViewerVHDXSplashShown"); } }
            public static bool IsPreviewEnabled { get { return Flag("IsPreviewEnabled"); } }
            public static bool IsPDF_EDB_OST_Scan_Enabled { get { return Flag("IsPDF_EDB_OST_Scan_Enabled"); } }
            public static bool IsSaveEnabled { get { return Flag("IsSaveEnabled"); } }
            public static bool IsPromotingViewShown { get { return Flag("IsPromotingViewShown"); } }

            internal static bool Flag(string p_strKey)
            {
                // Only the text "true" counts, in any letter case: "True" and "TRUE" give true,
                // while "1", "yes", an empty value or null give false.
                return string.Equals(Settings.GetSettingValue(p_strKey), "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static class Message
        {
            /// <summary>
            /// The two name properties read settings on every get; the other members are constants,
            /// whose text is compiled into each caller.
            /// </summary>
            public static string COMPANY_NAME { get { return AppSettings.Company; } }
            public static string PRODUCT_NAME { get { return AppSettings.Product; } }
            public const string ANOTHER_APP_RUNNING = "Another instance of the application is already running.";
            public const string FILESYSTEMUICOMPONENT_EXPORT_SELECT_FILES = "Please select the files to save.";
            public const string FILESYSTEMUICOMPONENT_EXPORT_SELECT_FOLDRS = "Please select the files or folders to save.";
            public const string FILESYSTEMUICOMPONENT_EXPORT_COMPLETE = "Saving completed successfully.";
            public const string FILESYSTEMUICOMPONENT_CLOSE_ALERT = "Please close the open file before scanning another one.";
            public const string CLOSE_CONFIRMATION = "Are you sure you want to exit?";
            public const string PREVIEW_LARGESIZE_MEESAGE = "The file is too large to preview.";
            public const string SCAN_SUCCESS = "Scanning completed successfully.";
            public const string SCAN_FAILED = "Scanning failed.";
        }

        /// <summary>Keys of the tree image lists.</summary>
        public static class IconKeys
        {
            public const string FolderIcon = "FolderIcon";
            public const string PartitionIcon = "PartitionIcon";
            public const string FileNodeIcon = "FileNodeIcon";
        }

        /// <summary>File-type icons of the classic files table, from the shell by extension.</summary>
        public static class ResourceIcons
        {
            /// <summary>
            /// Every field stays null until InitializeResourceIcons runs.
            /// </summary>
            public static Icon Access, Text, Bat, Images, Excel, Word, PowerPoint, Pst, Ost, Olm, Eml, Msg, Edb, PDF, Xml, Exe, Others;

            public static void InitializeResourceIcons()
            {
                Access = Get(".mdb"); Text = Get(".txt"); Bat = Get(".bat"); Images = Get(".jpg");
                Excel = Get(".xls"); Word = Get(".doc"); PowerPoint = Get(".ppt"); Pst = Get(".pst");
                Ost = Get(".ost"); Olm = Get(".olm"); Eml = Get(".eml"); Msg = Get(".msg"); Edb = Get(".edb");
                PDF = Get(".pdf"); Xml = Get(".xml"); Exe = Get(".exe"); Others = Get(string.Empty);
            }

            private static Icon Get(string p_strExtension)
            {
                // Every icon is requested at the small size.
                return IconReader.GetFileIcon(p_strExtension, IconReader.IconSize.Small, false);
            }
        }

        public class ExtractFileParams
        {
            public FileID objFileID;
            public string strFileName;
            public string strReaderID;
            /// <summary>
            /// When this is set, SearchUsrCntrl sends the request to its partial-extract event if
            /// that event has a subscriber, passing only objFileID and strFileName.
            /// </summary>
            public bool blIsPartial;
            public bool blExtractAndPreview;
        }

        public class ExportParams
        {
            public string strDestPath;
            public List<KeyValuePair<FileID, string>> listFileIdsAndPath;
            public List<KeyValuePair<FolderID, string>> listFolderIdsAndPath;
            public ArrayList arrListFileIds;
            public ArrayList arrListFoldrIds;
        }

        /// <summary>
        /// A search: the checked folders by reader id, part of a file name, and a date range on
        /// the date column named by FilterType ("Created", "Modified" or "LastAccess"; none when
        /// empty).
        /// </summary>
        public class SearchParams
        {
            /// <summary>
            /// SearchUsrCntrl stores the presenter's own dictionary here. Each list must hold
            /// SysFolder objects, whose FolderNodeNumber the search queries use.
            /// </summary>
            public Dictionary<string, List<object>> ReaderIDToSelectedFoldersMap;
            public string FilterType;
            /// <summary>
            /// The Search button sets From to midnight of the first day and To to the last tick of
            /// the last day.
            /// </summary>
            public DateTime From;
            public DateTime To;
            public string TextToSearch;
        }

        public class DifferentReaders
        {
            /// <summary>
            /// ReadXmlFile fills these. Extension keeps the Extensions attribute text as written
            /// and is empty when the attribute is absent.
            /// </summary>
            public string ReaderName;
            public string Extension;
        }
    }
}
