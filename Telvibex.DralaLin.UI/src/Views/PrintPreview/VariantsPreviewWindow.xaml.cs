/*
 * Code-behind for the variants print preview window: it merges the main window's resources into
 * its own and exposes SoftwareContext, raising a change notification on each set.
 */
using Telvibex.Common.Wpf;
using Telvibex.Common.App.UI;

namespace Telvibex.DralaLin.UI.Views.PrintPreview
{
public partial class VariantsPreviewWindow : WindowBase
{
    private string _softwareContext;


    public VariantsPreviewWindow()
    {
        this.InitializeComponent();
        this.Resources.MergeWithMainWindowResourceDictionary();
    }


    public string SoftwareContext
    {
        get => this._softwareContext;
        set
        {
            this._softwareContext = value;
            OnPropertyChanged(nameof(this.SoftwareContext));
        }
    }
}
}
