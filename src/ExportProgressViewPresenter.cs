/*
 * Supplies localized captions to the export progress window. GetPresenterInstance hands out a
 * single presenter with no view attached, so callers must assign m_objExprtPrgrsView before
 * calling ReadFormLabelsFromResourceFile. That method builds the resource manager once and copies
 * the title, destination path, file name, progress and stop captions onto the view in the
 * application language.
 */
using System;
using System.Text;
using TORTEZA.FileSystemUIComponent.View;
using SYSLocalLibrary;
using System.Windows.Forms;
using System.Reflection;

namespace TORTEZA.FileSystemUIComponent
{
    class ExportProgressViewPresenter
    {
        internal ExportProgressView m_objExprtPrgrsView = null;
        private ClassResourceManager objResourceManager;
        /// <summary>
        /// Shared instance created on first request. Both constructors are private, so this is the
        /// only way to obtain a presenter.
        /// </summary>
        private static ExportProgressViewPresenter m_objPresenter = null;
        private ExportProgressViewPresenter()
        {
        }

        private ExportProgressViewPresenter(ExportProgressView p_objView)
        {
            m_objExprtPrgrsView = p_objView;
        }

        internal static ExportProgressViewPresenter GetPresenterInstance()
        {
            if (m_objPresenter == null) 
            {
                m_objPresenter = new ExportProgressViewPresenter();
            }
            return m_objPresenter;
        }

        internal void ReadFormLabelsFromResourceFile(
                        string p_strDefaultNamespace,
                        Assembly p_objAssembly)
        {
            try
            {
                if (objResourceManager == null)
                {
                    objResourceManager = new ClassResourceManager(
                                                p_strDefaultNamespace,
                                                p_objAssembly);
                }
                // The captions are read in the selected language.
                m_objExprtPrgrsView.Title = GetResourceName("EXPORTPROGRESSVIEW_LBL_TITLE");
                m_objExprtPrgrsView.DestPath = GetResourceName("EXPORTPROGRESSVIEW_LBL_DESTPATH");
                m_objExprtPrgrsView.FileName = GetResourceName("EXPORTPROGRESSVIEW_LBL_FILENAME");
                m_objExprtPrgrsView.Progress = GetResourceName("EXPORTPROGRESSVIEW_LBL_PROGRESS");
                m_objExprtPrgrsView.Stop = GetResourceName("EXPORTPROGRESSVIEW_BTN_STOP");
            }
            catch (Exception objExc)
            {
                // Failures, such as a view that was never assigned, are logged and swallowed.
                // Captions assigned before the failure stay in place.
                this.LogError(objExc);
            }
        }

        /// <summary>
        /// Falls back to an empty string, not null, when no resource manager exists yet.
        /// </summary>
        internal string GetResourceName(string p_strKey)
        {
            if (objResourceManager != null)
            {
                return objResourceManager.GetString(p_strKey, Common.AppSettings.AppLanguage);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the message and the stack trace as two separate error entries. A null exception
        /// is ignored.
        /// </summary>
        private void LogError(Exception p_objExc)
        {
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }
    }
}
