/*
 * Print preview window that, after loading its XAML, merges the main window's resource dictionary
 * into its resources.
 */
using Telvibex.Common.App.UI;
using System.Windows;

namespace PolCycleTime.Ui.Printing
{
    public partial class PrintPreviewWindow
    {
        public PrintPreviewWindow()
        {
            InitializeComponent();

            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }
    }
}
