/*
 * Code-behind whose constructor only loads the window's XAML markup.
 */
namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditFertigungsverfahrenWindow
    {
        public EditFertigungsverfahrenWindow()
        {
            InitializeComponent();
        }
    }
}
