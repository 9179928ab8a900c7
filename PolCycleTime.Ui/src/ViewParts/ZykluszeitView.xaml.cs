/*
 * Code-behind for the cycle time view part; it only loads the layout defined in XAML and adds no
 * logic.
 */
using System.Windows.Controls;
using PolCycleTime.Ui.ViewModels;
using PolCycleTime.Ui.Views;

namespace PolCycleTime.Ui.ViewParts
{
    /// <summary>
    /// Interaktionslogik für ZykluszeitView.xaml
    /// </summary>
    public partial class ZykluszeitView : UserControl
    {
        public ZykluszeitView()
        {
            InitializeComponent();
        }
    }
}
