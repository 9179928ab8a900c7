/*
 * Loads its XAML markup; WidthColumn1 is a plain auto-property, and setting it does not notify
 * bindings.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.ShowVariant
{
    

/// <summary>
/// Interaktionslogik für KostenViewMaschStdSatz3.xaml
/// </summary>
public partial class KostenViewMaschStdSatz3 : UserControl
{
    public KostenViewMaschStdSatz3()
    {
        InitializeComponent();
    }

    public double WidthColumn1 { get; set; }
}
}
