/*
 * Code-behind for EinfachWerkzeugView; it has no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.ShowVariant
{
public partial class EinfachWerkzeugView : UserControl
{
    public EinfachWerkzeugView()
    {
        this.InitializeComponent();
    }
}
}
