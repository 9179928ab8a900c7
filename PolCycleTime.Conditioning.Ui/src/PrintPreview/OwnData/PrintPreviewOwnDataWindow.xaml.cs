/*
 * Merges the main window's resources into this window and sets the slider back to 0.5 on every
 * Loaded event, including later ones.
 */
using System.Windows;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Conditioning.Ui.PrintPreview.OwnData
{
    public partial class PrintPreviewOwnDataWindow
    {
        public PrintPreviewOwnDataWindow()
        {
            InitializeComponent();
            Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            Loaded += (sender, args) =>
            {
                //Falls es wieder neu geladen wird!
                ItemControlsSlider.Value = 0.5;
            };
        }
    }
}
