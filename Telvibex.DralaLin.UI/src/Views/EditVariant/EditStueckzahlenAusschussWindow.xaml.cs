/*
 * Code-behind for a XAML window; its constructor just builds the markup-defined content through
 * InitializeComponent.
 */
namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditStueckzahlenAusschussWindow
    {
        public EditStueckzahlenAusschussWindow()
        {
            InitializeComponent();
        }
    }
}
