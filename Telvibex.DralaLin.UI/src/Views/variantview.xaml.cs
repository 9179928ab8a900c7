/*
 * Displays one variant, with input and result expanders, and an edit menu whose buttons each
 * change a part of the variant. Each edit handler deep-clones the current Variante, wraps it in a
 * new VariantViewModel, and shows a modal dialog bound to that copy. Only when the dialog returns
 * true is the edited variant passed to IProjectView.OnEditVariante, and the result is pushed into
 * the view's own view model with UpdateVariante. A cancelled dialog leaves the shown variant
 * untouched. Copy and delete go through IProjectView callbacks and then publish Prism events.
 * MarginButtons is recomputed on every resize from the position of LastMenuItem.
 */
using Telvibex.DralaLin.UI.ViewModels;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.UI.Prism;
using Telvibex.DralaLin.UI.Views.EditVariant;
using Telvibex.PrismServices;
using Telvibex.DralaLin.Language.Properties;

namespace Telvibex.DralaLin.UI.Views
{
	/// <summary>
	/// Interaction logic for VariantView.xaml
	/// </summary>
	public partial class VariantView
	{
		private readonly   IEventAggregator       _eventAggregator = null;
		private            Thickness              _marginButtons;

		private IProjectView         _ui = null;
		private VariantViewModel _viewModel = null;

		public VariantView()
		{
			InitializeComponent();
			try
			{
				// Both services are resolved once here. All click handlers depend on _ui and
				// _eventAggregator, and they also need a VariantViewModel in DataContext, which is
				// cached below.
				_eventAggregator =  PrismServiceManager.Instance.Resolve<IEventAggregator>();
				_ui              = PrismServiceManager.Instance.Resolve<IProjectView>();

				this.SizeChanged += (object sender, SizeChangedEventArgs args) =>
									{
										UpdateButtonsMargin();
									};

				this.DataContextChanged += (sender, args) =>
				                           {
					                           _viewModel = DataContext as VariantViewModel;
				                           };

				// Subscribes to the same visibility event as ResultView. The handler below filters
				// out events whose Key is this instance.
				_eventAggregator.GetEvent<GroupsVisibilityEvent>().Subscribe(OnGroupsVisibilityChange);
			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Bound by the XAML for the button row. It is set only by UpdateButtonsMargin.
		/// </summary>
		public Thickness MarginButtons
		{
			get => _marginButtons;
			set
			{
				_marginButtons = value;
				OnPropertyChanged(nameof(MarginButtons));
			}
		}

		/// <summary>
		/// Collapses this view's two expanders and also the three inside the nested ResultView.
		/// </summary>
		private void AllGroups_Close(object sender, RoutedEventArgs e)
		{
			ExpanderInputs.IsExpanded = false;
			ExpanderResults.IsExpanded = false;
			ResultView.CloseAllExpander();
		}
		private void AllGroups_Open(object sender, RoutedEventArgs e)
		{
			ExpanderInputs.IsExpanded = true;
			ExpanderResults.IsExpanded = true;
			ResultView.OpenAllExpander();
		}

		/// <summary>
		/// A null or blank message counts as valid, and so does a missing OnWerkzeugInputsAreValid
		/// callback, because ?.Invoke then yields null.
		/// </summary>
		private bool CheckInputs(Domain.Variante variante)
		{
			string errorMessageNull = _ui.OnWerkzeugInputsAreValid?.Invoke(variante);
			if (!string.IsNullOrWhiteSpace(errorMessageNull))
			{
				System.Windows.MessageBox.Show(errorMessageNull, Telvibex.DralaLin.Language.Properties.Resources.Prüfung_der_Eingaben_Entscheidungen, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The copy is made by the callback. The event carries the source variant, not the copy.
		/// </summary>
		private void CopyVariant_Click(object sender, RoutedEventArgs e)
		{
			_ui.OnCopyVariante?.Invoke(_viewModel.Variante);
			_eventAggregator.GetEvent<VariantAddedEvent>().Publish(_viewModel.Variante);
		}

		private void DeleteVariant_OnClick(object sender, RoutedEventArgs e)
		{
			// No is the default button, so pressing Enter cancels the delete.
			var result = MessageBox.Show(Telvibex.DralaLin.Language.Properties.Resources.Soll_die_Variante_wirklich_gelöscht_werden_, Telvibex.DralaLin.Language.Properties.Resources.Variante_löschen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

			if (result == MessageBoxResult.No) return;

			_ui?.OnDeleteVariante?.Invoke(_viewModel.Variante);
			_eventAggregator.GetEvent<VariantDeletedEvent>().Publish(_viewModel.Variante);

		}

		private void EditCommon_OnClick(object sender, RoutedEventArgs e)
		{
			var commonDataWindow   = new EditAllgemeinesWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Domain.Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			commonDataWindow.DataContext = variantViewModel;
			if (commonDataWindow.ShowDialog() == true)
			{

				// A null property list is passed here. Unlike the other edit handlers, this one
				// also publishes VariantCommonDataChangedEvent with the returned variant.
				var newVariante = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, null);
				_viewModel.UpdateVariante(newVariante);
				_eventAggregator.GetEvent<VariantCommonDataChangedEvent>().Publish(newVariante);
			}
		}

		private void EditKosten_OnClick(object sender, RoutedEventArgs e)
		{
			var kostenDataWindow   = new EditKostenWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			kostenDataWindow.DataContext = variantViewModel;
			if (kostenDataWindow.ShowDialog() == true)
			{
				// The names come from nameof, so renaming these Variante properties keeps the list
				// in step.
				var gefilterteProperties = new[] {nameof(Variante.MaterialVerrechnungPreisEuroProKg), nameof(Variante.FertigteilMasseGrammProStck)};
				var newVariante          = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, gefilterteProperties);
				_viewModel.UpdateVariante(newVariante);
			}
		}

		private void EditMaschinenlaufZykluszeit_OnClick(object sender, RoutedEventArgs e)
		{
			var fertigungsprozessdatenWindow = new EditMaschinelaufUndZykluszeitWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			fertigungsprozessdatenWindow.DataContext = variantViewModel;
			if (fertigungsprozessdatenWindow.ShowDialog() == true)
			{
				// Only the name of the Zykluszeit property is passed with this edit.
				var gefilterteProperties = new[] {nameof(Variante.Zykluszeit)};

				var newVariante = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, gefilterteProperties);
				_viewModel.UpdateVariante(newVariante);
			}
		}

		private void EditStueckzahlenAusschuss_OnClick(object sender, RoutedEventArgs e)
		{
			var productionDataWindow = new EditStueckzahlenAusschussWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			productionDataWindow.DataContext = variantViewModel;
			if (productionDataWindow.ShowDialog() == true)
			{
				var newVariante = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, null);
				_viewModel.UpdateVariante(newVariante);
			}
		}

		/// <summary>
		/// The callback receives clonedVariante, which is the object the dialog's view model was
		/// built from.
		/// </summary>
		private void EditVerfahren_OnClick(object sender, RoutedEventArgs e)
		{
			var productionProcessWindow = new EditFertigungsverfahrenWindow();
			var clonedVariante          = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel        = new VariantViewModel(clonedVariante, _ui);
			productionProcessWindow.DataContext = variantViewModel;
			if (productionProcessWindow.ShowDialog() == true)
			{
				var gefilterteProperties = new[] { nameof(Variante.TypeOfFertigungsverfahren), nameof(Variante.TypeOfFertigungsToleranzanforderung) };

				var newVariante = _ui.OnEditVariante?.Invoke(clonedVariante, gefilterteProperties);
				_viewModel.UpdateVariante(newVariante);
			}
		}

		private void EditVerschleiss_OnClick(object sender, RoutedEventArgs e)
		{
			var wkzProperties    = new EditVerschleissWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			// The to-dos are created before DataContext is set, so the dialog opens with them
			// already present.
			variantViewModel.CreateTodos(ETypeOfEntscheidungsKontext.Verschleiss);
			wkzProperties.DataContext = variantViewModel;
			if (wkzProperties.ShowDialog() == true)
			{
				var gefilterteProperties = new[] { nameof(Variante.TypeOfKonturOberflaechenBeschaffenheit)};

				var newVariante = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, gefilterteProperties);
				_viewModel.UpdateVariante(newVariante);
			}
		}

		private void EditWerkzeugFachzahlen_OnClick(object sender, RoutedEventArgs e)
		{
			var werkzeugfachzahlenWerkzeugkostenWindow = new EditWkzFachzahlenUndWkzKostenWindow();
			var clonedVariante   = _viewModel.Variante.DeepClone() as Variante;
			var variantViewModel = new VariantViewModel(clonedVariante, _ui);
			werkzeugfachzahlenWerkzeugkostenWindow.DataContext = variantViewModel;
			if (werkzeugfachzahlenWerkzeugkostenWindow.ShowDialog() == true)
			{
				// This is the only edit checked after OK. If the check fails, the user sees the
				// error and the edited copy is dropped without calling OnEditVariante.
				if (CheckInputs(variantViewModel.Variante))
				{
					var newVariante = _ui.OnEditVariante?.Invoke(variantViewModel.Variante, null);
					_viewModel.UpdateVariante(newVariante);
				}
			}
		}

		private void OnGroupsVisibilityChange(KeyValuePair<object, GroupsVisibilityEvent.ETypeOfVisibility> payload)
		{
			// Uses Equals against this instance, so payloads tagged with this view are ignored.
			// For payloads from any other sender, Open expands both expanders and any other value
			// collapses them.
			if(!Equals(payload.Key, this))
			{
				ExpanderInputs.IsExpanded = payload.Value == GroupsVisibilityEvent.ETypeOfVisibility.Open;
				ExpanderResults.IsExpanded = payload.Value == GroupsVisibilityEvent.ETypeOfVisibility.Open;
			}
		}

		private void UpdateButtonsMargin()
		{
			var parentUIElement = VisualTreeHelper.GetParent(LastMenuItem) as UIElement;
			var point = LastMenuItem.TranslatePoint(new Point(0, 0), parentUIElement);
			// Places the buttons 10 units right of the last menu item's right edge in its parent's
			// coordinates. For example, an item at X = 200 with a width of 80 gives a left margin
			// of 290.
			MarginButtons = new Thickness(point.X + LastMenuItem.ActualWidth + 10, 0, 0, 0);
		}

	}
}
