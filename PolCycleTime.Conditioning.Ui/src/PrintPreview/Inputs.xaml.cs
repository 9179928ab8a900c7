/*
 * Code-behind that only loads the XAML of the Inputs view.
 */
using System.Windows.Controls;

namespace PolCycleTime.Conditioning.Ui.PrintPreview
{
    public partial class Inputs
    {
        public Inputs()
        {
            InitializeComponent();
        }
    }
}
