/*
 * Loads its XAML and holds WidthColumn1 as a plain auto-property that raises no change
 * notification.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.ShowVariant
{
    

/// <summary>
/// Interaktionslogik für KostenViewMaschStdSatz2.xaml
/// </summary>
public partial class KostenViewMaschStdSatz2 : UserControl
{
    public KostenViewMaschStdSatz2()
    {
        InitializeComponent();
    }

    public double WidthColumn1 { get; set; }
}
}
