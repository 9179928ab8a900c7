/*
 * Code-behind for a XAML window whose constructor only builds its markup-declared content via
 * InitializeComponent.
 */
namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditVerschleissWindow
    {
        public EditVerschleissWindow()
        {
            InitializeComponent();
        }
    }
}
