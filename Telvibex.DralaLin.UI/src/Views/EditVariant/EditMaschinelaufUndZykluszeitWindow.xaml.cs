/*
 * Code-behind for a XAML window; its constructor only loads the markup-defined layout via
 * InitializeComponent.
 */
namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditMaschinelaufUndZykluszeitWindow
    {
        public EditMaschinelaufUndZykluszeitWindow()
        {
            InitializeComponent();
        }
    }
}
