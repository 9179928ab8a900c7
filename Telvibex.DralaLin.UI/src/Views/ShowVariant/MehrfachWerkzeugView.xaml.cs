/*
 * Code-behind for MehrfachWerkzeugView; it has no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.ShowVariant
{
public partial class MehrfachWerkzeugView : UserControl
{
    public MehrfachWerkzeugView()
    {
        this.InitializeComponent();
    }
}
}
