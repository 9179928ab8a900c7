/*
 * A window for filled plastics whose click handlers pass the selected database polymer and
 * additive items to the GefüllteKunststoffeViewModel in its DataContext. It closes with a result
 * only when marked modal.
 */
using Telvibex.Common.App.UI;
using Telvibex.Common.Wpf.Interfaces;
using PolCycleTime.Conditioning.Ui.ViewModels.WstManagement;
using PolCycleTime.Modules.SharedUi.ViewModels;
using System.Windows;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
	/// <summary>
	/// Interaction logic for GefüllteKunststoffeWindow.xaml
	/// </summary>
	public partial class GefüllteKunststoffeWindow : Window, IWinHandling
	{
		public GefüllteKunststoffeWindow()
		{
			InitializeComponent();
			Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(this.Resources);
		}

		/// <summary>
		/// Defaults to false, in which case Close(bool?) does nothing.
		/// </summary>
		public bool IsModal
		{
			get; set;
		}

		/// <summary>
		/// Only a modal window is closed here; WPF allows DialogResult only on a window shown with
		/// ShowDialog, so a modeless window ignores this call.
		/// </summary>
		public void Close(bool? dialogResult)
		{
			if (IsModal)
			{
				DialogResult = dialogResult;
				this.Close();
			}
		}

		private void PolymerUebernehmen_OnClick(object sender, RoutedEventArgs e)
		{
			var viewModel = DataContext as GefüllteKunststoffeViewModel;
			// With no polymer selected, the cast yields null, and that null is still passed to
			// GetDbPolymerData.
			viewModel?.SetInputValues(viewModel.GetDbPolymerData(DatabasePolymerComboBox.SelectedItem as string));
		}

		private void ZusatzstoffHinzufuegen_OnClick(object sender, RoutedEventArgs e)
		{
			var viewModel = DataContext as GefüllteKunststoffeViewModel;
			// The Contains check stops an item from being assigned twice. Without a bound view
			// model the comparison is null rather than false, so nothing is added.
			if (MöglicheZusatzstoffeListBox.SelectedItem is ZusatzstoffItemViewModel item && viewModel?.CurrentAssignedZusatzstoffItemViewModels.Contains(item) == false)
			{
				viewModel.AddZusatzStoffToAssignedItems(item);
			}
		}

		private void ZusatzstoffLoeschen_OnClick(object sender, RoutedEventArgs e)
		{
			if (AssignedZusatzstoffeListBox.SelectedItem is ZusatzstoffItemViewModel item)
			{
				(DataContext as GefüllteKunststoffeViewModel)?.RemoveZusatzstoffFromAssignedItems(item);
			}
		}
	}
}
