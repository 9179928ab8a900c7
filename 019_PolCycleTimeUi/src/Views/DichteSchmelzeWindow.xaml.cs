using System.Windows;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Ui.Views
{
    /// <summary>
    /// Calculation of the melt density (polymer with additives); with takeOver its result can be
    /// taken over as DichteDerSchmelze.
    /// </summary>
    public partial class DichteSchmelzeWindow : Window
    {
        public DichteSchmelzeWindow(bool takeOver)
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            ButtonUebernehmen.Visibility = takeOver ? Visibility.Visible : Visibility.Collapsed;
        }

        public double? DichteDerSchmelze { get; set; }

        private void ButtonUebernehmen_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
