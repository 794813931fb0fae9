/*
 * A lazily created single presenter shows the scan options view as a modal dialog and reuses one
 * view object across calls.
 */
using TORTEZA.FileSystemUIComponent.View;
using TORTEZA.FileSystemItems;

namespace TORTEZA.FileSystemUIComponent.Presenter
{
    class ScanOptionsViewPresenter
    {
        ScanOptionsView objScanOptionView;

        static internal ScanOptionsViewPresenter objScanOptViewP;
        internal ScanType m_ScanType;
        internal SCAN_FILTER m_ScanFilter;
        ViewModelManager objVMManager;
        internal static ScanOptionsViewPresenter GetPresenterInstance()
        {
            // The first call creates the shared presenter, and later calls return that same
            // object.
            if (objScanOptViewP == null)
            {
                objScanOptViewP = new ScanOptionsViewPresenter();
            }
            return objScanOptViewP;
        }

        internal void Show()
        {
            // The view is created on the first Show only.
            if (objScanOptionView == null)
            {
                objScanOptionView = new View.ScanOptionsView();
            }

            // Blocks the caller until the dialog closes.
            objScanOptionView.ShowDialog();
        }
    }
}
