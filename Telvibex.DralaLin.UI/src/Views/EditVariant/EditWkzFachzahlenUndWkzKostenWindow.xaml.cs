/*
 * Code-behind for a XAML window; its constructor only loads the layout declared in markup through
 * InitializeComponent.
 */
namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditWkzFachzahlenUndWkzKostenWindow
    {
        public EditWkzFachzahlenUndWkzKostenWindow()
        {
            InitializeComponent();
        }
    }
}
