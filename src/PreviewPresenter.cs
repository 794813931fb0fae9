using System;
using System.Text;
using System.Data;

using SYSLocalLibrary;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    /// Shared presenter that fills a Preview's title and close-button captions from resources.
    /// </summary>
    class PreviewPresenter
    {
        #region Constructors
        private PreviewPresenter()
        {
        }

        /// <summary>
        /// Creates a presenter bound to the given preview
        /// </summary>
        /// <param name="p_objPreview">Preview to populate</param>
        private PreviewPresenter(Preview p_objPreview)
        {
            m_objPreview = p_objPreview;
        }
        #endregion

        #region Data Member Declaration
        /// <summary>
        /// Preview BusinessObject private reference member
        /// </summary>
        internal Preview m_objPreview;

        /// <summary>
        /// ResourceManager for Preview labels
        /// </summary>
        private ClassResourceManager objResourceManager = null;

        /// <summary>
        /// Preview Presenter
        /// </summary>
        private static PreviewPresenter objPreviewPresenter = null;
        #endregion

        #region Resource Manager Method
        /// <summary>
        /// Method to Get UI lables from Resource File
        /// </summary>
        internal void ReadFormLabelsFromResourceFile(string p_strDefaultNamespace, System.Reflection.Assembly p_objAssembly)
        {
            // Any exception is swallowed, so a failed lookup can leave one or both captions
            // unchanged; m_objPreview must be set before calling.
            try
            {
                // Built once per presenter; later calls reuse it and ignore the namespace and
                // assembly passed in.
                if (objResourceManager == null)
                {
                    objResourceManager = new ClassResourceManager(p_strDefaultNamespace, p_objAssembly);
                }

                // The language is read on each call, so calling again after a language change
                // refreshes the captions.
                m_objPreview.PreviewLabel = objResourceManager.GetString("PREVIEW_LBL_TITLE", Common.AppSettings.AppLanguage);
                m_objPreview.CloseBtn = objResourceManager.GetString("PREVIEW_BTN_CLOSE", Common.AppSettings.AppLanguage);

            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Method to create presenter instance
        /// </summary>
        /// <returns>The shared presenter instance</returns>
        internal static PreviewPresenter GetPresenterInstance()
        {
            // Created on first call; every later call returns this same instance.
            if (objPreviewPresenter == null)
            {
                objPreviewPresenter = new PreviewPresenter();
            }
            return objPreviewPresenter;
        }
        #endregion


    }
}
