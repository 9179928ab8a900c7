/*
 * Code-behind for a user control that has no logic of its own; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Telvibex.DralaLin.UI.Views.PrintPreview
{
    

/// <summary>
/// Interaktionslogik für VariantItemInputs.xaml
/// </summary>
public partial class VariantItemInputs : UserControl
{
    public VariantItemInputs()
    {
        InitializeComponent();
    }
}
}
