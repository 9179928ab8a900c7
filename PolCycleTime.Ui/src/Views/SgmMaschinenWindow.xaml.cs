/*
 * Shows a machine dialog with a view model it builds, passing itself so the view model can close
 * it; Window's own Close() covers the interface's other member.
 */
using System.Windows;
using PolCycleTime.Ui.ItemViewModels;
using PolCycleTime.Ui.ViewModels;
using Telvibex.Common.App.UI;
using Telvibex.Common.Wpf.Interfaces;

namespace PolCycleTime.Ui.Views
{
    /// <summary>
    /// The machines of the database and the user's own ones; with selectable one can be picked.
    /// </summary>
    public partial class SgmMaschinenWindow : Window, IWinHandling
    {
        private readonly SgmMaschinenViewModel _viewModel;

        public SgmMaschinenWindow(bool selectable)
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            _viewModel = new SgmMaschinenViewModel(this) { Selectable = selectable };
            // Init runs before DataContext is set, so bindings first see filled data.
            _viewModel.Init();
            DataContext = _viewModel;
        }

        public SgMaschineItemViewModel SelectedMaschineItem => _viewModel.SelectedMaschineItem;

        public void Close(bool? dialogResult)
        {
            // Closes a window shown with ShowDialog, which then returns this value.
            DialogResult = dialogResult;
        }
    }
}
