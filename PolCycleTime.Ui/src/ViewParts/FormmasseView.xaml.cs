/*
 * Connects the mass view's polymer combo box and additive events to the ProjectViewModel found in
 * DataContext. A polymer choice first passes the view model's usability check: if it fails, both
 * the combo box and the view model's selection are cleared, and otherwise the polymer is stored by
 * its short designation. The polymer dialog only moves the combo box's SelectedIndex, so its
 * result reaches the view model through that same SelectionChanged handler and the same check.
 * Additives picked in the additive dialog go through the same add handler as those added in the
 * additive management, and deletions are passed straight to the view model.
 */
using System.Linq;
using System.Windows.Controls;
using PolCycleTime.Ui.ViewModels;
using PolCycleTime.Ui.Views;

namespace PolCycleTime.Ui.ViewParts
{
    /// <summary>
    /// Interaktionslogik für FormmasseView.xaml
    /// </summary>
    public partial class FormmasseView : UserControl
    {
        public FormmasseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs both on a user choice and whenever SelectedIndex is set in code, including from the
        /// polymer dialog below; without a ProjectViewModel or with no selected item it does
        /// nothing.
        /// </summary>
        private void ComboBoxPolymere_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var projectViewModel = DataContext as ProjectViewModel;
            var selectedPolymerItem = ComboBoxPolymere.SelectedItem as PolCycleTime.Modules.SharedUi.ItemViewModels.FormstoffItemViewModel;
            if (projectViewModel is null ||
                selectedPolymerItem is null)
            {
                return;
            }
            if (!projectViewModel.CheckAndInformPolymerIsUseable(selectedPolymerItem))
            {
                // Setting -1 re-enters this handler with no selected item, which returns at once,
                // so the view model's selection is cleared only by the next line.
                ComboBoxPolymere.SelectedIndex = -1;
                projectViewModel.SetAsSelectedFormstoffItem(null);
                return;
            }

            projectViewModel.SetAsSelectedFormstoffItem(selectedPolymerItem.PolymerKuerzel);
        }

        private void ShowPolymerAuswahWindow_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var projectViewModel = this.DataContext as ProjectViewModel;
            var polymerSelectWin = new PolymerSelectWindow();
            var polymerSelectViewModel = new PolymerSelectViewModel();
            // Preselects the current polymer in the dialog; the null-conditional chain gives null
            // when no polymer is selected yet.
            polymerSelectViewModel.SelectedFormstoffDesignation = projectViewModel?.SelectedFormstoffItem?.DomainFormstoff?.GetPolymer()?.Kuerzel;
            polymerSelectWin.DataContext = polymerSelectViewModel;
            polymerSelectWin.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog returns a nullable bool, and null is treated like a cancel.
            var bool_DialogResult = polymerSelectWin.ShowDialog();
            if (bool_DialogResult ?? false)
            {
                var availablePolymerItemsViewModels = ComboBoxPolymere.ItemsSource.Cast<PolCycleTime.Modules.SharedUi.ItemViewModels.FormstoffItemViewModel>().ToList();
                // Single throws unless exactly one combo box entry has the designation chosen in
                // the dialog, and Cast throws if ItemsSource holds other item types.
                var polymerItemViewModelToSelect = availablePolymerItemsViewModels.Single(m => m.DomainFormstoff.GetPolymer().Kuerzel == polymerSelectViewModel.SelectedFormstoffItem.DomainFormstoff.GetPolymer().Kuerzel);
                var index=availablePolymerItemsViewModels.IndexOf(polymerItemViewModelToSelect);
                // This raises SelectionChanged, so the dialog's choice still passes the usability
                // check in the handler above.
                ComboBoxPolymere.SelectedIndex = index;
                return;
            }
        }

        private void ShowZusatzstoffAuswahlWindow_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var zusatzstoffSelectViewModel = new ZusatzstoffSelectViewModel();
            var zusatzstoffSelectWin = new ZusatzstoffSelectWindow
            {
                DataContext = zusatzstoffSelectViewModel,
                Owner = System.Windows.Application.Current.MainWindow
            };
            // The chosen additive takes the same way as one added in the additive management.
            if ((zusatzstoffSelectWin.ShowDialog() ?? false) && zusatzstoffSelectViewModel.SelectedZusatzstoffItem != null)
            {
                ZusatzstoffeManagementView_OnZusatzStoffAdded(this, zusatzstoffSelectViewModel.SelectedZusatzstoffItem);
            }
        }

        private void ZusatzstoffeManagementView_OnZusatzStoffAdded(object sender, PolCycleTime.Modules.SharedUi.ViewModels.ZusatzstoffItemViewModel newItem)
        {
            var projectViewModel = this.DataContext as ProjectViewModel;
            // As for polymers: the demo version refuses an additive it may not use.
            if (projectViewModel?.CheckAndInformZusatzstoffIsUseable(newItem) == false)
            {
                return;
            }

            // Without a ProjectViewModel the check above yields null rather than false, and this
            // null-conditional call is then skipped as well.
            projectViewModel?.AddZusatzstoffItemToAssignedItems(newItem);
        }

        private void ZusatzstoffeManagementView_OnZusatzStoffDelete(object sender, PolCycleTime.Modules.SharedUi.ViewModels.ZusatzstoffItemViewModel item)
        {
            var projectViewModel = this.DataContext as ProjectViewModel;
            // Does nothing when DataContext is not a ProjectViewModel.
            projectViewModel?.RemoveZusatzstoffItemFromAssignedItems(item);
        }
    }
}
