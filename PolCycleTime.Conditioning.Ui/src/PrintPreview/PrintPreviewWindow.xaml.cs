/*
 * Print preview window that merges the main window's resources and passes the given module
 * interactor to its embedded FlowDocReader.
 */
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Conditioning.Ui.PrintPreview
{
    public partial class PrintPreviewWindow
    {
        public PrintPreviewWindow(IModulInteractorUi mainUi)
        {
            InitializeComponent();
            Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            FlowDocReader.MainUi = mainUi;
        }
    }
}
