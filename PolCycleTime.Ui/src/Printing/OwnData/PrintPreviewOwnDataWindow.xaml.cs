/*
 * Preview window that merges the main window's resources into its own and sets ItemControlsSlider
 * to 0.5 once loaded.
 */
using Telvibex.Common.App.UI;
using System.Windows;

namespace PolCycleTime.Ui.Printing.OwnData
{
    public partial class PrintPreviewOwnDataWindow
    {
        public PrintPreviewOwnDataWindow()
        {
            InitializeComponent();

            UiHelper.MergeWithMainWindowResourceDictionary(Resources);

            Loaded += (sender, args) => ItemControlsSlider.Value = 0.5;
        }
    }
}
