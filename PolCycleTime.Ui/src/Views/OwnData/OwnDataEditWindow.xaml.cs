using System;
using System.Windows;
using PolCycleTime.Ui.ViewModels;
using PolCycleTime.Ui.ViewModels.OwnData;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Ui.Views.OwnData
{
    /// <summary>
    /// Dialog for one of the user's own polymers, additives or machines (the view model is the
    /// DataContext). OK closes it only when OnValidate returns no message.
    /// </summary>
    public partial class OwnDataEditWindow : Window
    {
        public OwnDataEditWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        /// <summary>
        /// Returns why the entry can't be taken over, or null.
        /// </summary>
        public Func<string> OnValidate { get; set; }

        /// <summary>
        /// Takes a catalogue polymer over as the template of the own one.
        /// </summary>
        private void TakeOverPolymer_OnClick(object sender, RoutedEventArgs e)
        {
            var selectViewModel = new PolymerSelectViewModel();
            var selectWindow = new PolymerSelectWindow { DataContext = selectViewModel, Owner = this };
            if ((selectWindow.ShowDialog() ?? false) && selectViewModel.SelectedFormstoffItem != null)
            {
                (DataContext as OwnPolymerViewModel)?.TakeOverData(selectViewModel.SelectedFormstoffItem);
            }
        }

        private void TakeOverZusatzstoff_OnClick(object sender, RoutedEventArgs e)
        {
            var selectViewModel = new ZusatzstoffSelectViewModel();
            var selectWindow = new ZusatzstoffSelectWindow { DataContext = selectViewModel, Owner = this };
            if ((selectWindow.ShowDialog() ?? false) && selectViewModel.SelectedZusatzstoffItem != null)
            {
                (DataContext as OwnZusatzstoffViewModel)?.TakeOverData(selectViewModel.SelectedZusatzstoffItem);
            }
        }

        private void TakeOverMaschine_OnClick(object sender, RoutedEventArgs e)
        {
            var maschineItem = CycleTimeGuiManager.Instance.ShowSgmMaschinenExecute(true);
            if (maschineItem != null)
            {
                (DataContext as OwnSgMaschineViewModel)?.TakeOverData(maschineItem);
            }
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            var info = OnValidate?.Invoke();
            if (!string.IsNullOrEmpty(info))
            {
                MessageBox.Show(this, info, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DialogResult = true;
        }
    }
}
