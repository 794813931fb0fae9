/*
 * Connects a Windows Forms file-system component to the shared view-model manager, passing scan,
 * browse, search, preview and extract requests down and pushing partitions, folders, files and
 * progress back up to the component. Calls that can arrive on a worker thread go through
 * Control.Invoke with the delegate types declared at the bottom, so tree and label updates run on
 * the UI thread. The mail file detail view is filled from a file looked up by file ID and reader
 * ID, with type and description text taken from localized resources. Checked tree folders are kept
 * per reader ID in ReaderIDToSelectedFoldersMap. Localized text is available only after
 * ReadFormLabelsFromResourceFile or ReadMailFileDataViewLabelsFromResource has created the
 * resource manager; before that, lookups through it throw and are logged, and GetResourceName
 * returns an empty string.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SysUtility= TORTEZA.FileSystemUIComponent.Common;
using ComFileSystemItems= TORTEZA.FileSystemItems;
using SysResourceManager=SYSLocalLibrary;
 
namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// One presenter holds a view-model manager, an optional UI component and the folder-selection
    /// map. A shared instance comes from GetPresenterInstance, but either constructor can also
    /// build separate instances.
    /// </summary>
    internal class FileSystemUIComponentPresenter
    {
        #region Members
        
        /// <summary>
        /// Both constructors take this from ViewModelManager.GetManagerInstance, so every presenter
        /// works through the object that method returns; methods that check it for null do nothing
        /// when it is missing.
        /// </summary>
        internal ViewModelManager objViewModelManager;
        /// <summary>
        /// Null until ReadFormLabelsFromResourceFile or ReadMailFileDataViewLabelsFromResource
        /// creates it. Both create it only when it is still null, so the namespace and assembly of
        /// whichever runs first are the ones used from then on.
        /// </summary>
        SysResourceManager.ClassResourceManager objResourceManager;
        /// <summary>
        /// Must be assigned before ReadMailFileDataViewLabelsFromResource runs; if it is not, that
        /// method's NullReferenceException is caught and logged and no labels are set.
        /// </summary>
        internal MailFileDataView objMailFileDataView;
        private static int previousPercentage;

        #endregion

        #region Constructors

        /// <summary>
        /// Last progress text built by SetPercent, for example "Loading : 40%"; it starts empty and
        /// is updated even when the label update itself is marshalled to the UI thread.
        /// </summary>
        internal string m_strProgressText;

        /// <summary>
        /// Used by GetPresenterInstance; leaves objFileSystemComponent null, so the shared instance
        /// has no component until one is assigned or ShowPartitions creates one.
        /// </summary>
        public FileSystemUIComponentPresenter()
        {
            m_strProgressText = string.Empty;
            objViewModelManager = ViewModelManager.GetManagerInstance();
            // App settings are read again each time a presenter is constructed.
            objViewModelManager.ReadAppSettings();
            // Created here so NodeChecked and CheckIfAnyFolderSelected always find a map on a
            // newly built presenter.
            ReaderIDToSelectedFoldersMap = new Dictionary<string, List<object>>();
        }
        /// <summary>
        /// Wires the presenter to an existing component so tree, grid and label updates reach that
        /// component.
        /// </summary>
        public FileSystemUIComponentPresenter(FileSystemUIComponent p_objUIComponent)
        {
            m_strProgressText = string.Empty;
            objFileSystemComponent = p_objUIComponent;
            objViewModelManager = ViewModelManager.GetManagerInstance();
            objViewModelManager.ReadAppSettings();
            ReaderIDToSelectedFoldersMap = new Dictionary<string, List<object>>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null after the parameterless constructor. StartClick, SetPercent, ShowPartitionInfo,
        /// ShowFileInfo, ShowFileProgress, the ShowFolderItems overloads and Extract use it without
        /// checking, so it must be set before they run.
        /// </summary>
        internal FileSystemUIComponent objFileSystemComponent;

        /// <summary>
        /// Set only by GetPresenterInstance; SetPercent reads its resource strings through this
        /// field rather than through the current object.
        /// </summary>
        private static FileSystemUIComponentPresenter objFSUICompPresenter;
        public SysFramework.Tools.SysTreeView.SysTreeView CurrentSearchTreeView { get; set; }
        

        /// <summary>
        /// Raised by StopExtract and polled by Extract before each file or folder; Extract clears
        /// it again when it stops because of it.
        /// </summary>
        public bool m_StopExtract = false;

        #endregion Properties

        #region UI Events
        #region General

        /// <summary>
        /// Creates the shared presenter on first call with the parameterless constructor and
        /// returns the same object afterwards.
        /// </summary>
        internal static FileSystemUIComponentPresenter GetPresenterInstance()
        {
            if (objFSUICompPresenter == null)
            {
                objFSUICompPresenter = new FileSystemUIComponentPresenter();
            }
            return objFSUICompPresenter;
        }

        /// <summary>
        /// Does nothing when no component is attached.
        /// </summary>
        internal void hideControls()
        { 
            if(objFileSystemComponent != null)
            {
            objFileSystemComponent.hideControls();
            }
        }

        /// <summary>
        /// Looks the file up through the view-model manager and hands back only its name.
        /// </summary>
        internal string GetFileNameFromID(ComFileSystemItems.FileID p_objID, string p_strReaderID)
        {
            string strFileName = null;
            // Null is returned when the ID is null, the reader ID is empty, there is no
            // view-model manager or no such file.
            if (p_objID != null && !string.IsNullOrEmpty(p_strReaderID))
            {
                if (objViewModelManager != null)
                {
                    strFileName = objViewModelManager.GetFileObjFromFileID(p_objID, p_strReaderID)?.Name;
                }
                return strFileName;
            }
            return strFileName;
        }
        /// <summary>
        /// Same checks and lookup as GetFileNameFromID but returns the whole file object; null for
        /// a null ID, an empty reader ID, no manager or no match.
        /// </summary>
        internal ComFileSystemItems.SysFile GetFileFromID(ComFileSystemItems.FileID p_objID, string p_strReaderID)
        {
            ComFileSystemItems.SysFile objSysFile = null;
            if (p_objID != null && !string.IsNullOrEmpty(p_strReaderID))
            {
                if (objViewModelManager != null)
                {
                    objSysFile = objViewModelManager.GetFileObjFromFileID(p_objID, p_strReaderID);
                }
                return objSysFile;
            }
            return objSysFile;
        }
        /// <summary>
        /// Forwards without a null check, so the view-model manager must exist.
        /// </summary>
        internal void CloseFile(string p_strReaderID)
        {
            objViewModelManager.CloseFileObject(p_strReaderID);
        }
        /// <summary>
        /// Fills the mail detail view for one file. Nothing changes when the ID, view or reader ID
        /// is missing or no file matches. Steps run in order, so an exception partway, such as an
        /// empty FilePath list at the path step, leaves the name and type already set and the later
        /// fields untouched; the exception is logged.
        /// </summary>
        internal void SetMailDataView(ref MailFileDataView p_objMailDataView, ComFileSystemItems.FileID p_objFileID, string p_strReaderID)
        {
            ComFileSystemItems.SysFile objFile = null;
            if (p_objFileID != null && p_objMailDataView != null && !string.IsNullOrEmpty(p_strReaderID))
            {            
                try
                {
                    if (objViewModelManager != null)
                    {
                        objFile = objViewModelManager.GetFileObjFromFileID(p_objFileID, p_strReaderID);
                        if (objFile != null)
                        {
                                                       
                            p_objMailDataView.NameText = objFile.Name;
                            p_objMailDataView.TypeText = GetFileType(objFile.Name);
                            // Only the first entry of the file's path list is shown.
                            p_objMailDataView.FilePathText = objFile.FilePath[0].ToString();
                            SetDescription(p_objMailDataView, objFile);
                            // Shows the raw size and the size divided by 1024, for example 2048
                            // gives "2048 (2KB)".
                            p_objMailDataView.SizeOnDiskText = objFile.SizeOnDisk.ToString() + " (" + (objFile.SizeOnDisk / 1024).ToString() + "KB)";
                            
							// Only EDB, PST and OST names get an icon here; other names keep
							// whatever icon the view already had.
							SetIconImage(ref p_objMailDataView, objFile);
							// The file and reader ID are stored on the view itself, together with
							// the text fields set above.
							p_objMailDataView.m_objFile = objFile;
							if (!string.IsNullOrEmpty(p_strReaderID))
							{
								p_objMailDataView.m_strReaderID = p_strReaderID;
							}
                            
                            
                        }
                    }
                   
                }
                catch (Exception exc)
                {
                    LogError(exc);
                }
            }
        }

        /// <summary>
        /// Same as the overload above except that the MBOX flag is passed to GetFileType and
        /// SetDescription. With the flag set, the type text is always the MBOX one, while the
        /// description still follows the name's ending first.
        /// </summary>
        internal void SetMailDataView(ref MailFileDataView p_objMailDataView, ComFileSystemItems.FileID p_objFileID, string p_strReaderID, bool p_blIsMBOX)
        {
            ComFileSystemItems.SysFile objFile = null;
            if (p_objFileID != null && p_objMailDataView != null && !string.IsNullOrEmpty(p_strReaderID))
            {
                try
                {
                    if (objViewModelManager != null)
                    {

                        objFile = objViewModelManager.GetFileObjFromFileID(p_objFileID, p_strReaderID);
                        if (objFile != null)
                        {

                            p_objMailDataView.NameText = objFile.Name;
                            p_objMailDataView.TypeText = GetFileType(objFile.Name, p_blIsMBOX);
                            p_objMailDataView.FilePathText = objFile.FilePath[0].ToString();
                            SetDescription(p_objMailDataView, objFile, p_blIsMBOX);
                            p_objMailDataView.SizeOnDiskText = objFile.SizeOnDisk.ToString() + " (" + (objFile.SizeOnDisk / 1024).ToString() + "KB)";

							SetIconImage(ref p_objMailDataView, objFile);
							p_objMailDataView.m_objFile = objFile;
							if (!string.IsNullOrEmpty(p_strReaderID))
							{
								p_objMailDataView.m_strReaderID = p_strReaderID;
							}
                        }
                    }

                }
                catch (Exception exc)
                {
                    LogError(exc);
                }
            }
        }
        
        /// <summary>
        /// Picks a description from the lowercased name's ending, tested in the order ost, pst,
        /// edb, eml/emlx. The endings carry no dot, so a name such as "backuppst" also matches.
        /// When nothing matches, FileDescText keeps its previous value. A missing resource manager
        /// throws here and is logged.
        /// </summary>
        private void SetDescription(MailFileDataView p_objMailDataView, ComFileSystemItems.SysFile p_objFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_objFile.Name))
                {
                    if (p_objFile.Name.ToLower().EndsWith("ost"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("OST_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("pst"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("PST_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("edb"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("EDB_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("eml")|| p_objFile.Name.ToLower().EndsWith("emlx"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("EML_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        /// <summary>
        /// Same order of tests as the overload above, with the MBOX description only as the final
        /// fallback. A name ending in pst therefore gets the PST description even when the flag is
        /// set, unlike GetFileType's MBOX overload, which checks the flag first.
        /// </summary>
        private void SetDescription(MailFileDataView p_objMailDataView, ComFileSystemItems.SysFile p_objFile, bool p_blIsMBOX)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_objFile.Name))
                {
                    if (p_objFile.Name.ToLower().EndsWith("ost"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("OST_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("pst"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("PST_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("edb"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("EDB_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if (p_objFile.Name.ToLower().EndsWith("eml") || p_objFile.Name.ToLower().EndsWith("emlx"))
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("EML_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                    else if(p_blIsMBOX)
                    {
                        p_objMailDataView.FileDescText = objResourceManager.GetString("MBOX_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        
        /// <summary>
        /// Unlike SetDescription, these tests include the leading dot, so "backuppst" gets no icon.
        /// The first match sets the icon and returns; a non-matching name leaves IconImage
        /// unchanged.
        /// </summary>
        private void SetIconImage(ref MailFileDataView p_objMailDataView, ComFileSystemItems.SysFile p_objFile)
        {
            if (p_objFile != null && !string.IsNullOrEmpty(p_objFile.Name))
            {
                if (p_objFile.Name.ToLower().EndsWith(".edb"))
                {
                    p_objMailDataView.IconImage = TORTEZA.FileSystemUIComponent.Properties.Resources.edb;
                    return;
                }
                if (p_objFile.Name.ToLower().EndsWith(".pst"))
                {
                    p_objMailDataView.IconImage = TORTEZA.FileSystemUIComponent.Properties.Resources.pst;
                    return;
                }
                if (p_objFile.Name.ToLower().EndsWith(".ost"))
                {
                    p_objMailDataView.IconImage = TORTEZA.FileSystemUIComponent.Properties.Resources.ost;
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no view-model manager.
        /// </summary>
        internal void MailFileViewClick(ComFileSystemItems.SysFile p_objFile, string p_strReaderID)
        {
            if (objViewModelManager != null)
            {
                objViewModelManager.OpenMailFileInViewer(p_objFile, p_strReaderID);
            }
        }

        /// <summary>
        /// Same as the overload above but also passes the source path to the viewer call.
        /// </summary>
        internal void MailFileViewClick(ComFileSystemItems.SysFile p_objFile, string p_strReaderID, string p_strSourcePath)
        {
            if (objViewModelManager != null)
            {
                objViewModelManager.OpenMailFileInViewer(p_objFile, p_strReaderID, p_strSourcePath);
            }
        }
        /// <summary>
        /// Takes everything from the last dot on and lowercases it, so "archive.tar.PST" gives
        /// ".pst" and PST_INFO. A name with no dot makes LastIndexOf return -1 and Substring throw;
        /// that exception is logged and null is returned. Extensions outside the switch also return
        /// null.
        /// </summary>
        private string GetFileType(string p_strName)
        {
            string strFileType = null;
            string strExtension = null;
            if (string.IsNullOrEmpty(p_strName))
            {
                return strFileType;
            }
            try
            {
                strExtension = p_strName.Substring(p_strName.LastIndexOf('.'));
                strExtension = strExtension.ToLower();
                switch (strExtension)
                {
                    case ".pst":
                        strFileType = objResourceManager.GetString("PST_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".ost":
                        strFileType = objResourceManager.GetString("OST_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".edb":
                        strFileType = objResourceManager.GetString("EDB_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".mbox":
                        strFileType = objResourceManager.GetString("MBOX_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".eml":
                    case ".emlx":
                        strFileType = objResourceManager.GetString("EML_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return strFileType;
        }

        /// <summary>
        /// When the MBOX flag is set, the MBOX text is returned without looking at the name, so a
        /// name without a dot takes no exception path; the name only has to be non-empty. Otherwise
        /// it behaves like the overload above.
        /// </summary>
        private string GetFileType(string p_strName, bool p_blIsMBOXFile)
        {
            string strFileType = null;
            string strExtension = null;
            if (string.IsNullOrEmpty(p_strName))
            {
                return strFileType;
            }
            try
            {
                if (p_blIsMBOXFile)
                {
                    strFileType = objResourceManager.GetString("MBOX_INFO", SysUtility.AppSettings.AppLanguage);
                    return strFileType;
                }
                
                strExtension = p_strName.Substring(p_strName.LastIndexOf('.'));
                strExtension = strExtension.ToLower();
                switch (strExtension)
                {
                    case ".pst":
                        strFileType = objResourceManager.GetString("PST_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".ost":
                        strFileType = objResourceManager.GetString("OST_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".edb":
                        strFileType = objResourceManager.GetString("EDB_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".mbox":
                        strFileType = objResourceManager.GetString("MBOX_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                    case ".eml":
                    case ".emlx":
                        strFileType = objResourceManager.GetString("EML_INFO", SysUtility.AppSettings.AppLanguage);
                        break;
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return strFileType;
        }

        /// <summary>
        /// Starts the view-model manager if present, then always hides the task labels, so the
        /// component must be set.
        /// </summary>
        internal void StartClick()
        {
            if (objViewModelManager != null)
            {
                objViewModelManager.Start();
            }
            objFileSystemComponent.HideTaskLabels();
        }

        private void ScanWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }

        internal void ExportClick()
        {
        }

        internal void CloseClick()
        {
        }

        internal void ExitClick()
        {
        }

        internal void BuyClick()
        {
        }

        internal void HelpClick()
        {
        }

        internal void AboutUsClick()
        {
        }

        /// <summary>
        /// Asks the shared utility to check file-system access, passing the caller's flag through;
        /// any exception is logged.
        /// </summary>
        internal void CheckPreRequisiteClick(Boolean checkFlag)
        {             
            try
            {
                SysFramework.Tools.SysUtil.CheckPrerequisite(new SysFramework.Tools.Requisite { AccessToFileSystem = true }, checkFlag);               
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Walks Parent links until Level 0, the top of the tree. For example, a node at Level 2
        /// takes two steps. A null node is returned as null.
        /// </summary>
        internal TreeNode GetRoot(TreeNode p_objNode)
        {
            TreeNode objRoot = p_objNode;
            if (p_objNode == null)
                return p_objNode;
            while (objRoot.Level != 0)
                objRoot = objRoot.Parent;

            return objRoot;
        }

        /// <summary>
        /// Keeps ReaderIDToSelectedFoldersMap in step with check boxes. The reader ID is the objTag
        /// string on the root node's tag, so every node tag must be TagProperies and root tags must
        /// hold that string; otherwise the cast fails and the exception is logged. Checking adds
        /// only folder objects and creates a reader's list on its first folder. Checking the same
        /// folder twice adds it twice, and one uncheck removes one copy.
        /// </summary>
        internal void NodeChecked(TreeNode p_objCheckedNode)
        {
            TagProperies objTagProperties = null;
            string strReaderID = null;
            List<object> objLstFolders = null;

            if (p_objCheckedNode == null)
                return;

            try
            {
                strReaderID = (string)((TagProperies)GetRoot(p_objCheckedNode).Tag).objTag;
                objTagProperties = (TagProperies)p_objCheckedNode.Tag;
                if (p_objCheckedNode.Checked)
                {
                    if (!ReaderIDToSelectedFoldersMap.ContainsKey(strReaderID.ToString()))
                    {
                        objLstFolders = new List<object>();
                        // Compares the lowercased runtime type name, so only that exact folder
                        // class counts; files and other tag objects are never added.
                        if (objTagProperties.objTag.GetType().ToString().ToLower().Equals("torteza.filesystemitems.sysfolder"))
                        {
                            objLstFolders.Add(objTagProperties.objTag);
                            ReaderIDToSelectedFoldersMap.Add(strReaderID.ToString(), objLstFolders);
                        }
                    }
                    else
                    {
                        objLstFolders = ReaderIDToSelectedFoldersMap[strReaderID.ToString()];
                        if (objTagProperties.objTag.GetType().ToString().ToLower().Equals("torteza.filesystemitems.sysfolder"))
                        {
                            objLstFolders.Add(objTagProperties.objTag);
                            ReaderIDToSelectedFoldersMap[strReaderID.ToString()] = objLstFolders;
                        }
                    }
                }
                else
                {
                    // Unchecking removes the tag whatever its type, and Remove simply returns
                    // false when it is absent. The reader's entry is dropped once its list is
                    // empty.
                    if (ReaderIDToSelectedFoldersMap.ContainsKey(strReaderID.ToString()))
                    {
                        objLstFolders = ReaderIDToSelectedFoldersMap[strReaderID.ToString()];
                        objLstFolders.Remove(objTagProperties.objTag);
                        ReaderIDToSelectedFoldersMap[strReaderID.ToString()] = objLstFolders;
                        if (objLstFolders.Count == 0)
                            ReaderIDToSelectedFoldersMap.Remove(strReaderID.ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }

        }

        /// <summary>
        /// True as soon as any reader ID has a non-empty folder list; a null or empty map gives
        /// false without entering the loop.
        /// </summary>
        internal bool CheckIfAnyFolderSelected()
        {
            bool IsAnyFolderSelected = false;
            List<object> objLstFolders = null;

            if (ReaderIDToSelectedFoldersMap == null || ReaderIDToSelectedFoldersMap.Count == 0)
                return IsAnyFolderSelected;

            try
            {
                foreach (string strKey in ReaderIDToSelectedFoldersMap.Keys)
                {
                    objLstFolders = ReaderIDToSelectedFoldersMap[strKey];
                    if (objLstFolders != null && objLstFolders.Count > 0)
                    {
                        IsAnyFolderSelected = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }

            return IsAnyFolderSelected;
        }

        /// <summary>
        /// BackgroundWorker DoWork handler for search. An argument that is not SearchParams fails
        /// the cast before the try block, so that exception goes to the worker instead of the log;
        /// a null argument just returns.
        /// </summary>
        internal void ProcessSearch(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            //extract the arguments
            Common.SearchParams objSrchParameters = (Common.SearchParams)e.Argument;
            if (objSrchParameters == null)
                return;

            try
            {
                // disable save file option
                objViewModelManager.m_SaveFile = false;
                objFileSystemComponent.m_objSrchUsrCntrl.BindDataTableToGridview(objSrchParameters);
                // The result is the search item count read after binding has finished.
                e.Result = Common._SearchItemCount;
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        #endregion
        #region Scan Folder
        /// <summary>
        /// Does nothing when there is no view-model manager.
        /// </summary>
        internal void ScanClick(ComFileSystemItems.PartitionInfo p_objPartitionToScan)
        {
            if (objViewModelManager != null)
            {
                objViewModelManager.Scan(p_objPartitionToScan);
            }
        }

        /// <summary>
        /// Creates a component first when none is attached, so partitions can be added even on the
        /// shared instance built without one.
        /// </summary>
        internal void ShowPartitions(ComFileSystemItems.PartitionInfo[] p_objPartitions)
        {
            if(objFileSystemComponent==null)
            {
                this.objFileSystemComponent = new FileSystemUIComponent();
            }
            objFileSystemComponent.AddPartitionsToTreeView(p_objPartitions);
        }
        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="p_objExc">Exception object.</param>
        private void LogError(Exception p_objExc)
        {
            // A null exception is ignored; otherwise the message and the stack trace are written
            // as two separate error entries.
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

       
        /// <summary>
        /// When called off the UI thread, the add is marshalled through Invoke, which blocks the
        /// caller until the UI thread has added the node. Does nothing when no component is
        /// attached.
        /// </summary>
        internal void AddFileNode(string p_strPath,String p_strReaderID)
        {
            if (objFileSystemComponent != null)
            {
                if (objFileSystemComponent.InvokeRequired)
                {
                  objFileSystemComponent.Invoke(new AddFileNode_Del(objFileSystemComponent.AddFileNodeToTreeView), new object[] { p_strPath, p_strReaderID });
                }
                else
                {
                    objFileSystemComponent.AddFileNodeToTreeView(p_strPath, p_strReaderID);
                }
            }
        }

        /// <summary>
        /// Creates the resource manager from the given namespace and assembly only if none exists
        /// yet; if ReadFormLabelsFromResourceFile ran first, these arguments are ignored. Then sets
        /// the seven mail-view labels in the configured language.
        /// </summary>
        internal void ReadMailFileDataViewLabelsFromResource(string p_strDefaultNamespace, System.Reflection.Assembly p_objAssembly)
        {
            try
            {
                if (objResourceManager == null)
                {
                    objResourceManager = new SysResourceManager.ClassResourceManager(p_strDefaultNamespace, p_objAssembly);
                }

                objMailFileDataView.LabelFileInfo = objResourceManager.GetString("MAILFILEDATAVIEW_TITLE", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelFileDesc = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_FILE_DESC", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelFileName = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_NAME", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelFileType = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_TYPE", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelFilePath = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_FILE_PATH", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelSizeOnDisk = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_SIZEONDISK", SysUtility.AppSettings.AppLanguage);
                objMailFileDataView.LabelView = objResourceManager.GetString("MAILFILEDATAVIEW_LABEL_VIEWCONTENTS", SysUtility.AppSettings.AppLanguage);
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Returns an empty string, not null, until a resource manager exists.
        /// </summary>
        internal string GetResourceName(string p_strKey)
        {
            if (objResourceManager != null)
            {
                return objResourceManager.GetString(p_strKey, SysUtility.AppSettings.AppLanguage);
            }
            else
            {
                return string.Empty;
            }
        }

        
        /// <summary>
        /// Creates the resource manager for the component's own assembly if needed, publishes its
        /// shortcut-key dictionary to Common, then sets every menu, button and label text in the
        /// configured language. An exception partway is logged and leaves the earlier texts already
        /// applied.
        /// </summary>
        internal void ReadFormLabelsFromResourceFile()
        {
            try
            {
                if (objResourceManager == null)
                {
                    objResourceManager = new SysResourceManager.ClassResourceManager(this.GetType().Namespace + ".FileSystemUIComponent", typeof(FileSystemUIComponent).Assembly);
                }
                // Common._ShortcutKeys receives the resource manager's dictionary itself, not a
                // copy made here.
                Common._ShortcutKeys = objResourceManager.m_dictShortcutKeys;



                objFileSystemComponent.TreeViewContextMenuExpandAll = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXPANDALL", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.TreeViewContextMenuExpand = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXPAND", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.TreeViewContextMenuCollapseAll = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_COLLAPSEALL", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.TreeViewContextMenuCollapse = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_COLLAPSE", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.TreeViewContextMenuCloseAll = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_CLOSEALL", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.TreeViewContextMenuClose = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_CLOSE", SysUtility.AppSettings.AppLanguage);

                objFileSystemComponent.FileToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_FILE", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.HelpToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_HELP", SysUtility.AppSettings.AppLanguage);
                // Shortcut hints such as "(Alt+O)" are literal text padded with spaces and
                // appended to the localized string; they are not part of the resources.
                objFileSystemComponent.ScanFileToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_OPEN", SysUtility.AppSettings.AppLanguage) + "      (Alt+O)";
                objFileSystemComponent.ExtractToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXTRACT", SysUtility.AppSettings.AppLanguage) + "        (Ctrl+S)";
                objFileSystemComponent.upgradeToProToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_UGRADE_TO_PRO", SysUtility.AppSettings.AppLanguage) + "        (Alt+U)";
                objFileSystemComponent.ExtractAsOriginalToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXTRACTASORGNL", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.BuyToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_BUY", SysUtility.AppSettings.AppLanguage) + "       (Alt+B)";
                objFileSystemComponent.ExitToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXIT", SysUtility.AppSettings.AppLanguage) + "          (Alt+F4)";
                objFileSystemComponent.HelpToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_HELP", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.AboutUsToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_ABOUTUS", SysUtility.AppSettings.AppLanguage) + "                        (Alt+A)";
                objFileSystemComponent.HelpContentsToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_HELPCONTENTS", SysUtility.AppSettings.AppLanguage) + "                    (F1)";
                objFileSystemComponent.ActivateToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_ACTIVATE", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.CheckPreToolStripMenuItemText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_CHECKPREREQUISITE", SysUtility.AppSettings.AppLanguage) + "      (Alt+P)";

                // Toolbar buttons reuse the menu keys without the shortcut hints.
                objFileSystemComponent.ScanToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_OPEN", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.ExtractToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXTRACT", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.ExtractAsOriginalToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXTRACTASORGNL", SysUtility.AppSettings.AppLanguage);
                // The upgrade button reads its own TOOLSTRIPBTN key rather than the menu item's
                // key.
                objFileSystemComponent.UpgradeToProToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIPBTN_UGRADE_TO_PRO", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.BuyToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_BUY", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.ActivateToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_ACTIVATE", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.ExitToolStripButtonText = objResourceManager.GetString("FILESYSTEMUICOMPONENT_TOOLSTRIP_EXIT", SysUtility.AppSettings.AppLanguage);
                objFileSystemComponent.LabelDeleted = objResourceManager.GetString("FILESYSTEMUICOMPONENT_LABEL_DELETED", SysUtility.AppSettings.AppLanguage);
                
                objFileSystemComponent.LabelScanning = objResourceManager.GetString("FILESYSTEMUICOMPONENT_LABEL_SCANNING", SysUtility.AppSettings.AppLanguage);

               


            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }

        /// <summary>
        /// Single-partition counterpart of ShowPartitions; it does not create a component when none
        /// is attached.
        /// </summary>
        internal void ShowPartitionInfo(ComFileSystemItems.PartitionInfo p_Partition)
        {
            this.objFileSystemComponent.AddPartitionsToTreeView(p_Partition);
        }

        /// <summary>
        /// Clears the header check box and the selected rows before binding, so a selection from
        /// the previous folder does not carry over to the new listing. Does nothing when there is
        /// no view-model manager.
        /// </summary>
        internal void ShowFolderItems(String p_strReaderID, ComFileSystemItems.SysFolder p_objFolder)
        {
            if (objViewModelManager != null)
            {
                objViewModelManager.m_SaveFile = false;
                this.objFileSystemComponent.m_objExploreUsrCntrl.HeaderCheckboxVal = false;
                this.objFileSystemComponent.m_objExploreUsrCntrl.m_SelectedRows.Clear();
                objFileSystemComponent.m_objExploreUsrCntrl.BindDataTableToGridview(p_objFolder);
                
            }
        }
        /// <summary>
        /// DoWork variant of the method above. The argument must be an object array holding the
        /// reader ID at index 0 and the folder at index 1; elements of the wrong type become null
        /// through the as-casts, and a shorter array throws.
        /// </summary>
        public void ShowFolderItems(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (e.Argument != null && (e.Argument) is object[])
            {
                string strReaderID = (e.Argument as  object[])[0] as string;
                ComFileSystemItems.SysFolder objFolder = (e.Argument as  object[])[1] as ComFileSystemItems.SysFolder;
                if (objViewModelManager != null)
                {
                    objViewModelManager.m_SaveFile = false;
                    this.objFileSystemComponent.m_objExploreUsrCntrl.HeaderCheckboxVal = false;
                    this.objFileSystemComponent.m_objExploreUsrCntrl.m_SelectedRows.Clear();
                    objFileSystemComponent.m_objExploreUsrCntrl.BindDataTableToGridview(objFolder);
                }
            }
        }
        /// <summary>
        /// Forwards directly to the explore control without a null check.
        /// </summary>
        public void BindNewDataGridInUI()
        {
            objFileSystemComponent.m_objExploreUsrCntrl.BindNewDataGridInUI();
        }
        /// <summary>
        /// Only asks the view-model manager for the partition's root items; nothing is bound here.
        /// </summary>
        internal void ShowPartitionItems(String p_strReaderID)
        {
           
            if (objViewModelManager != null)
            {
                objViewModelManager.GetRootDirectoryItems(p_strReaderID);
            }
        }
        /// <summary>
        /// Builds the progress text from a prefix and the percentage: in loading mode 40 gives
        /// "Loading : 40%", otherwise the prefix is the localized scanning label. m_strProgressText
        /// is updated on the calling thread before the label itself is updated.
        /// </summary>
        internal void SetPercent(int p_intPercent)
        {
            string strMessage = null;
            try
            {
                if (objFileSystemComponent.m_blScanLoadingMode)
                {
                    strMessage = "Loading : ";
                }
                else
                {
                    // The text comes from the static shared instance's resource manager, not this
                    // object's; if no shared instance exists, the exception is logged and the
                    // label is left unchanged.
                    strMessage = objFSUICompPresenter.GetResourceName("FILESYSTEMUICOMPONENT_LABEL_SCANNING");
                }
                m_strProgressText = strMessage + p_intPercent.ToString() + "%";

                // Off the UI thread the label is set through UpdateLabel using Invoke; on the UI
                // thread it is set directly, without UpdateLabel's message pumping.
                if (objFileSystemComponent.InvokeRequired)
                {
                    objFileSystemComponent.Invoke(new UpdateValue(UpdateLabel), new object[] { p_intPercent, strMessage });
                }
                else
                {
                    objFileSystemComponent.LabelScanning = strMessage + p_intPercent.ToString() + "%";
                }
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
        }
        /// <summary>
        /// Clears the label, sets the new text, then calls Application.DoEvents so queued window
        /// messages, including the repaint, are processed before the invoked call returns.
        /// </summary>
        private void UpdateLabel(int p_intPercent, string strlblValue)
        {
            objFileSystemComponent.LabelScanning = "";
            objFileSystemComponent.LabelScanning = strlblValue + p_intPercent.ToString() + "%";
            System.Windows.Forms.Application.DoEvents();
            
        }

        /// <summary>
        /// Marshals to the UI thread like AddFileNode; does nothing when no component is attached.
        /// </summary>
        internal void AddFolder(ComFileSystemItems.SysFolder p_objFolder)
        {
            if (objFileSystemComponent != null)
            {
                if (objFileSystemComponent.InvokeRequired)
                {
                    objFileSystemComponent.Invoke(new AddFolder_Del(objFileSystemComponent.AddFolderToTreeView), new object[] { p_objFolder });
                }
                else
                {
                    objFileSystemComponent.AddFolderToTreeView(p_objFolder);
                }
            }
        }
       
        internal bool IsCorruptedFileName(string p_strFileName)
        {
            bool blRetVal = false;
            if (!string.IsNullOrEmpty(p_strFileName))
            {
                blRetVal = true;                
            }
            return blRetVal;
        }

        /// <summary>
        /// Marshals to the UI thread like AddFileNode; does nothing when no component is attached.
        /// </summary>
        internal void AddFile(ComFileSystemItems.SysFile p_objFile, string p_strReaderID)
        {
            if (objFileSystemComponent != null)
            {
                if (objFileSystemComponent.InvokeRequired)
                {
                    objFileSystemComponent.Invoke(new AddFileInfo(objFileSystemComponent.AddFileInfo), new object[] { p_objFile, p_strReaderID });
                }
                else
                {
                    objFileSystemComponent.AddFileInfo(p_objFile, p_strReaderID);
                }
            }
        }

        /// <summary>
        /// Calls the component directly, without the Invoke check used by AddFile.
        /// </summary>
        internal void ShowFileInfo(ComFileSystemItems.SysFile p_objFile, String p_strDestPath)
        {
            objFileSystemComponent.UpdateFileInfo(p_objFile, p_strDestPath);
        }
        /// <summary>
        /// Also called directly, without an Invoke check.
        /// </summary>
        internal void ShowFileProgress(int p_intPercent)
        {
            objFileSystemComponent.UpdatePercent(p_intPercent);
        }
        internal void FileClick(ComFileSystemItems.FileID p_objFileID, String p_strFileName)
        {
                 
        }

        /// <summary>
        /// Tells both the presenter loop and the view-model manager to stop. Extract sees the flag
        /// only between items, so a save already in progress runs to completion.
        /// </summary>
        internal void StopExtract()
        {
            m_StopExtract = true;
            objViewModelManager.StopExtract();
        }
        /// <summary>
        /// Extracts the selected files and folders to the destination path.
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <returns>Boolean extraction flag.</returns>
        internal bool Extract(System.ComponentModel.DoWorkEventArgs e)
        {
            // Reads ExportParams from the worker argument; a null or wrong-typed argument throws
            // here, since there is no try block. Files are saved first, then folders, and the stop
            // flag and worker cancellation are checked before each item.
            bool blIsExtracted = false;
            //extract the arguments
            Common.ExportParams objExportParams = (Common.ExportParams)e.Argument;
            string strDestinationPath = objExportParams.strDestPath;
            List<KeyValuePair<ComFileSystemItems.FileID, string>> IDsAndPathsList = objExportParams.listFileIdsAndPath;
            List<KeyValuePair<ComFileSystemItems.FolderID, string>> FolderIdsAndPathLst = objExportParams.listFolderIdsAndPath;

          
            
            // The view-model stop and report flags are reset at the start of every run.
            objViewModelManager.blStopExport = false;
            objViewModelManager.m_boolIsCSVGenerated = false;

            // Returns false without saving when the destination is empty or both lists are null;
            // one null list is simply skipped.
            if (!string.IsNullOrEmpty(strDestinationPath) && (IDsAndPathsList != null || FolderIdsAndPathLst != null))
            {
                if (IDsAndPathsList != null)
                {
                    objViewModelManager.m_SaveFile = true;
                    foreach (KeyValuePair<ComFileSystemItems.FileID, string> entry in IDsAndPathsList)
                    {
                        // A stop request clears the flag and returns false without setting
                        // e.Cancel, whereas worker cancellation below sets e.Cancel.
                        if (this.m_StopExtract)
                        {
                            this.m_StopExtract = false;                            
                            objViewModelManager.m_SaveFile = false;
                            return blIsExtracted;
                        }

                        if (objFileSystemComponent.m_objExportWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            objViewModelManager.m_SaveFile = false;
                            return blIsExtracted;
                        }
                        // Trailing separators are trimmed and exactly one added back, for example
                        // "C:\Export\" and "C:\Export" both become "C:\Export\". Folder saves
                        // below receive the destination unchanged.
                        objViewModelManager.SaveFile(strDestinationPath.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar, entry.Key, entry.Value);
                    }

                    objViewModelManager.m_SaveFile = false;
                }
              
                if (FolderIdsAndPathLst != null)
                {

                    objViewModelManager.m_SaveFile = true;
                    foreach (KeyValuePair<ComFileSystemItems.FolderID, string> Folderentry in FolderIdsAndPathLst)
                    {
                        if (this.m_StopExtract)
                        {
                            this.m_StopExtract = false;                            
                            objViewModelManager.m_SaveFile = false;
                            return blIsExtracted;
                        }

                        if (objFileSystemComponent.m_objExportWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            objViewModelManager.m_SaveFile = false;
                            return blIsExtracted;
                        }
                        objViewModelManager.SaveFolder(strDestinationPath, Folderentry.Key, Folderentry.Value);
                    }

                }
                objViewModelManager.m_boolIsCSVGenerated = false;
                // True means both loops ran to the end; the results of the individual save calls
                // are not examined.
                blIsExtracted = true;
                return true;
            }
            return blIsExtracted;
        }

        /// <summary>
        /// Forwards the untyped list straight to the component.
        /// </summary>
        internal void ExtractFiles(ArrayList p_objFileIdsLst)
        {
            objFileSystemComponent.ExtractFiles(p_objFileIdsLst);
        }
        /// <summary>
        /// Forwards the list of file ID and path pairs straight to the component.
        /// </summary>
        internal void ExtractFiles(List<KeyValuePair<ComFileSystemItems.FileID, string>> p_objFileIdsLst)
        {
            objFileSystemComponent.ExtractFiles(p_objFileIdsLst);              
        }

        /// <summary>
        /// Saves one file into the preview folder through the view-model manager and returns the
        /// path it reports. Returns null when the folder, file name or reader ID is empty, or when
        /// there is no manager; the file ID itself is not checked.
        /// </summary>
        internal string ExtractFileForPreview(string PreViewFolderPath, string p_FileName, ComFileSystemItems.FileID p_objSysFileID, string p_strReaderID)
        {
            string strFilePath = null;
            if (!string.IsNullOrEmpty(PreViewFolderPath) && !string.IsNullOrEmpty(p_FileName) && !string.IsNullOrEmpty(p_strReaderID))
            {
                if (objViewModelManager != null)
                {
                    strFilePath = objViewModelManager.SaveFile(p_objSysFileID, PreViewFolderPath, p_FileName, p_strReaderID);
                }
                return strFilePath;
            }
            return strFilePath;
        }

        /// <summary>
        /// Same as above, with the partial flag passed through to the save call.
        /// </summary>
        internal string ExtractFileForPreview(string PreViewFolderPath, string p_FileName, ComFileSystemItems.FileID p_objSysFileID, string p_strReaderID, bool p_blIsPartial)
        {
            string strFilePath = null;
            if (!string.IsNullOrEmpty(PreViewFolderPath) && !string.IsNullOrEmpty(p_FileName) && !string.IsNullOrEmpty(p_strReaderID))
            {
                if (objViewModelManager != null)
                {
                    strFilePath = objViewModelManager.SaveFile(p_objSysFileID, PreViewFolderPath, p_FileName, p_strReaderID, p_blIsPartial);
                }
                return strFilePath;
            }
            return strFilePath;
        }

        /// <summary>
        /// Returns the partitions found on the disk.
        /// </summary>
        /// <returns>PartitionInfo object array</returns>
        internal ComFileSystemItems.PartitionInfo[] getPartitions()
        {
            // Stays null when reading partitions throws; the exception is logged.
            ComFileSystemItems.PartitionInfo[] objPartitionArray = null;
            try
            {
                //get all partitions from model manager
                objPartitionArray = objViewModelManager.GetPartitionsFromDisk();
            }
            catch (Exception exc)
            {
                LogError(exc);
            }
            return objPartitionArray;
        }

        /// <summary>
        /// Scans the given partition on demand.
        /// </summary>
        /// <param name="p_PartInfo"></param>
        /// <returns>Boolean flag</returns>
        internal bool ScanPartitionOnDemand(ComFileSystemItems.PartitionInfo p_PartInfo,Boolean p_FormattedScan)
        {
            // True only when scanPartition returns without throwing; on an exception it is logged
            // and false is returned. The formatted-scan flag is passed through unchanged.
            bool blScanFlag = false;
            try
            {
                objViewModelManager.scanPartition(p_PartInfo,p_FormattedScan);
                blScanFlag = true;
            }
            catch (Exception exc)
            {
                LogError(exc);                
            }
            return blScanFlag;
        }
        #endregion
        #endregion

        /// <summary>
        /// Matches UpdateLabel, which SetPercent invokes on the UI thread.
        /// </summary>
        public delegate void UpdateValue(int p_iValue,string p_strVal);
        public delegate void UpdateTree_Del();
        /// <summary>
        /// Matches the component's AddFolderToTreeView so AddFolder can pass it to Invoke.
        /// </summary>
        public delegate void AddFolder_Del(ComFileSystemItems.SysFolder p_sysFolder);
        /// <summary>
        /// Matches the component's AddFileInfo so AddFile can pass it to Invoke.
        /// </summary>
        public delegate void AddFileInfo(ComFileSystemItems.SysFile p_SysFile, string p_strReaderID);
        public delegate void UpdateDataBase_Del();
        /// <summary>
        /// Matches the component's AddFileNodeToTreeView so AddFileNode can pass it to Invoke.
        /// </summary>
        public delegate void AddFileNode_Del(string p_strPath, string p_strReaderId);
        /// <summary>
        /// This member is used to store tagged items with their respective readerID's(Partition root directory)
        /// </summary>
        internal Dictionary<string, List<object>> ReaderIDToSelectedFoldersMap; 

        /// <summary>
        /// True for the mail files whose details the mail file view shows (PST, OST, EDB, EML,
        /// EMLX and MBOX).
        /// </summary>
        internal bool CanPreviewFile(string p_strFileName)
        {
            // The extension is lowercased before the lookup, so the list below is matched
            // case-insensitively.
            string strExtension = Classes.Settings.GetExtension(p_strFileName).ToLower();
            return new List<string> { ".pst", ".ost", ".edb", ".eml", ".emlx", ".mbox" }.Contains(strExtension);
        }

        /// <summary>True for a name the mail file view shows, including names without an extension (MBOX).</summary>
        internal bool MBOXView(string p_strFileName)
        {
            // Null or empty gives false; a name with no dot, such as "Inbox", gives true without
            // calling CanPreviewFile. "Archive.MBOX" gives true through CanPreviewFile, and
            // "notes.txt" gives false.
            return !string.IsNullOrEmpty(p_strFileName) && (!p_strFileName.Contains(".") || CanPreviewFile(p_strFileName));
        }
    }
}
