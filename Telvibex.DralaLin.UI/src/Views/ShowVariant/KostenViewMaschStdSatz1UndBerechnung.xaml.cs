/*
 * Loads its XAML and exposes WidthColumn1 as a plain property; setting it raises no change
 * notification for bindings.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.ShowVariant
{
    

/// <summary>
/// Interaktionslogik für KostenViewMaschStdSatz1UndBerechnung.xaml
/// </summary>
public partial class KostenViewMaschStdSatz1UndBerechnung : UserControl
{
    public KostenViewMaschStdSatz1UndBerechnung()
    {
        InitializeComponent();
    }

    public double WidthColumn1 { get; set; }
}
}
