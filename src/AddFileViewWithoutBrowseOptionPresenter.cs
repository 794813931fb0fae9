/*
 * Presents a dialog for choosing scan filters without a file browse option. A single shared
 * presenter comes from GetPresenterInstance, and GiveFiltersForScan creates the dialog on demand
 * and shows it modally. The dialog's captions are read from a resource manager in the application
 * language, and the filter list comes from the shared ViewModelManager's XML scan filters.
 * GetValueFromResourceFile returns nothing until ReadFormLabelsFromResourceFile has run, and that
 * method and Close both need the dialog to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using SYSLocalLibrary;
using System.Diagnostics;
using TORTEZA.FileSystemItems;
namespace TORTEZA.FileSystemUIComponent
{
    class AddFileViewWithoutBrowseOptionPresenter
    {
        /// <summary>
        /// Dialog shown by this presenter. With the parameterless constructor it stays null until
        /// GiveFiltersForScan creates it.
        /// </summary>
        internal AddFileViewWithoutBrowseOption objAddFileWithoutBrowse = null;
        ViewModelManager objVMManager;
        internal SCAN_FILTER objScanFilter;
        /// <summary>
        /// Shared instance handed out by GetPresenterInstance. It is created on the first call and
        /// reused on every later call.
        /// </summary>
        internal static AddFileViewWithoutBrowseOptionPresenter objFileViewPresenter = null;
        /// <summary>
        /// Created on the first ReadFormLabelsFromResourceFile call. Namespace and assembly
        /// arguments passed on later calls are ignored.
        /// </summary>
        private ClassResourceManager objResourceManager;

        public AddFileViewWithoutBrowseOptionPresenter()
        {
            objVMManager = ViewModelManager.GetManagerInstance();
        }

        public AddFileViewWithoutBrowseOptionPresenter(
                            AddFileViewWithoutBrowseOption p_objAddFileView)
        {
            if (objAddFileWithoutBrowse == null)
            {
                objAddFileWithoutBrowse = p_objAddFileView;
            }
            objVMManager = ViewModelManager.GetManagerInstance();
        }

        internal static AddFileViewWithoutBrowseOptionPresenter GetPresenterInstance()
        {
            if (objFileViewPresenter == null)
            {
                objFileViewPresenter = new AddFileViewWithoutBrowseOptionPresenter();
            }
            return objFileViewPresenter;
        }

        /// <summary>
        /// Returns null when the key is null or empty, or when ReadFormLabelsFromResourceFile has
        /// not yet created the resource manager.
        /// </summary>
        internal string GetValueFromResourceFile(string p_strKey)
        {
            string strValue = null;
            if (objResourceManager != null && !string.IsNullOrEmpty(p_strKey))
            {
                strValue = objResourceManager.GetString(p_strKey, Common.AppSettings.AppLanguage);
            }
            return strValue;
        }

        internal void ReadFormLabelsFromResourceFile(
                                string p_strDefaultNamespace,
                                Assembly p_objAssembly)
        {
            try
            {
                /* 
                * Reading all the labels from the Resource file
                * And assigns the reseponding labels with the 
                * values read and updates the contents of the label.
                * 
                * The values are read based on the selected language.
                */
                if (objResourceManager == null)
                {
                    objResourceManager = new ClassResourceManager(
                                                p_strDefaultNamespace,
                                                p_objAssembly);
                }

                objAddFileWithoutBrowse.GroupBoxFilters = objResourceManager.GetString(
                                                    "ADDFILEVIEW_GROUPBXFILTERS_TEXT", 
                                                    Common.AppSettings.AppLanguage);
                objAddFileWithoutBrowse.LabelTitle = objResourceManager.GetString(
                                                    "ADDFILEVIEW_TITLE",
                                                    Common.AppSettings.AppLanguage);
                objAddFileWithoutBrowse.ButtonOK = objResourceManager.GetString(
                                                    "ADDFILEVIEW_BUTTON_OK_TEXT",
                                                    Common.AppSettings.AppLanguage);
            }
            catch (Exception objExc)
            {
                // Any failure, including a dialog that does not exist yet, is logged instead of
                // thrown. Captions assigned before the failure keep their new text, and the
                // remaining ones are skipped.
                this.LogError(objExc);
            }
        }

        private void LogError(Exception p_objExc)
        {
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

        /// <summary>
        /// Returns null only if no ViewModelManager instance was obtained. Otherwise it returns
        /// whatever list the manager reads from XML.
        /// </summary>
        internal List<string> GetFiltersList()
        {
            List<string> objFiltersList = null;
            if (objVMManager != null)
            {
                objFiltersList = objVMManager.GetScanFiltersFromXML();
            }
            return objFiltersList;
        }

        internal void GiveFiltersForScan()
        {
            if(objAddFileWithoutBrowse == null)
            {
                objAddFileWithoutBrowse = new AddFileViewWithoutBrowseOption();
            }
            // Blocks until the dialog closes. The field keeps this dialog, so later calls show the
            // same object again instead of creating a new one.
            objAddFileWithoutBrowse.ShowDialog();
        }

        internal void Close()
        {
            objAddFileWithoutBrowse.Close();
        }
    }
}
