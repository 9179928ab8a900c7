/*
 * Code-behind that only loads the XAML of the Results view.
 */
using System.Windows.Controls;

namespace PolCycleTime.Conditioning.Ui.PrintPreview
{
    public partial class Results
    {

        public Results()
        {
            InitializeComponent();
        }
    }
}
