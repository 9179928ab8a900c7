/*
 * Sets up the conditioning project page and wires its three parts: project inputs, results and
 * charts. The results view model calls UpdateCharts for each new result, and a click on a result
 * row calls it for that row's geometry. UpdateCharts asks the interactor for chart data and the
 * project, then refreshes the chart view model. Adding a geometry follows one path: take the
 * chosen type, check it against the host's callback, build an instance, edit it modally, validate
 * it, then hand it to the ProjectViewModel in DataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.ViewModels;
using PolCycleTime.Modules.SharedUi;

namespace PolCycleTime.Conditioning.Ui.Views
{
    /// <summary>
    /// The project inputs (DataContext: <see cref="ProjectViewModel"/>), the results of the last calculation
    /// (<see cref="ResultsViewModel"/>) and the charts of the geometry chosen in the results.
    /// </summary>
    public partial class ProjectEditView : UserControl
    {
        private readonly ChartViewModel _chartViewModel;
        private readonly IInteractorUi _interactorUi;
        private readonly ResultsViewModel _resultsViewModel;

        public ProjectEditView()
        {
            InitializeComponent();

            // Each enum value is paired with its readable text, or with the enum name when
            // UiHelper returns null.
            TypeOfKonditionierungComboBox.ItemsSource = Enum.GetValues(typeof(ConditioningProject.ETypeOfKonditionierung))
                .Cast<ConditioningProject.ETypeOfKonditionierung>()
                .Select(m => new KeyValuePair<ConditioningProject.ETypeOfKonditionierung?, string>(m, UiHelper.ReadableText(m) ?? m.ToString()))
                .ToList();

            // Every later call through the interactor is null-conditional, so without it the chart
            // data and the project stay null instead of throwing.
            _interactorUi = PrismServiceManager.Instance.Resolve<IInteractorUi>();
            _resultsViewModel = new ResultsViewModel();
            ResultsPanel.DataContext = _resultsViewModel;

            // The charts ask the interactor for their data whenever their range changes, and follow each new result.
            _chartViewModel = ChartsView.DataContext as ChartViewModel;
            // Without a ChartViewModel in ChartsView, neither the range callback nor the result
            // callback is set up.
            if (_chartViewModel != null)
            {
                // The project the interactor returns here is discarded; only the chart data goes
                // back to the charts.
                _chartViewModel.OnChartValueRangeChanged = (geometrie, chartDataSettings) => _interactorUi?.CreateChartsData(geometrie, chartDataSettings, out _);
                _resultsViewModel.OnNewCalculationResultsReceived = UpdateCharts;
                // The charts know the project before the first result, since choosing their axis reads it.
                UpdateCharts(null);
            }

            // The list is filled on Loaded rather than in the constructor, so a callback set after
            // construction is used. Without a callback the list stays empty.
            Loaded += (sender, args) =>
            {
                GeometrieTypComboBox.ItemsSource = (OnGetTypesOfGeometriesAreUseable?.Invoke() ?? new List<GeometrieBase.ETypeOfGeometrie>())
                    .Select(m => new KeyValuePair<GeometrieBase.ETypeOfGeometrie, string>(m, GetGeometrieTypBezeichnung(m)))
                    .ToList();
            };
        }

        /// <summary>
        /// Without a callback every type counts as usable, because null?.Invoke gives null and null
        /// == false is false.
        /// </summary>
        public Func<GeometrieBase.ETypeOfGeometrie, bool> OnGeometrieIsUseable { get; set; }

        public Func<List<GeometrieBase.ETypeOfGeometrie>> OnGetTypesOfGeometriesAreUseable { get; set; }

        private static string GetGeometrieTypBezeichnung(GeometrieBase.ETypeOfGeometrie typeOfGeometrie)
        {
            // The dictionary is rebuilt on each call. For a type it lacks, FirstOrDefault gives a
            // default pair with a null Value, so the enum name is shown.
            return GeometrienUiManager.GeometrieTypBezeichnungDictionary.FirstOrDefault(m => m.Key == typeOfGeometrie).Value ?? typeOfGeometrie.ToString();
        }

        private void GeometrieHinzufuegen_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing is done when nothing is selected or the value is not a geometry type.
            if (!(GeometrieTypComboBox.SelectedValue is GeometrieBase.ETypeOfGeometrie typeOfGeometrie))
                return;

            if (OnGeometrieIsUseable?.Invoke(typeOfGeometrie) == false)
            {
                MessageBox.Show(PolCycleTime.Language.Properties.Resources.Die_gewählte_Geometrie_kann_in_der_DEMO_Version_nicht_verwendet_werden__Bitte_wählen_Sie__ggf__eine_andere_Geometrie_aus_,
                    PolCycleTime.Language.Properties.Resources.DemoVersion, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The new geometry gets its parameters in the same edit window as an edited one.
            var geometrie = GeometrieBase.CreateGeometrieInstance(typeOfGeometrie.ToString(), GetGeometrieTypBezeichnung(typeOfGeometrie));
            // A null window ends the add with no message.
            var geometrieWin = GeometrienUiManager.CreateEditWindowInstance(geometrie);
            if (geometrieWin == null)
                return;

            geometrieWin.DataContext = geometrie;
            geometrieWin.Owner = Application.Current.MainWindow;
            // The geometry is added only when the dialog returns OK and its inputs are valid;
            // otherwise the new instance is dropped.
            if (geometrieWin.ShowDialog() == true && ProjectViewModel.EingabenAreValid(geometrie))
            {
                (DataContext as ProjectViewModel)?.AddGeometrie(geometrie);
            }
        }

        private void GeometrieInDiagrammansicht_OnClick(object sender, RoutedEventArgs e)
        {
            // The sender's DataContext is the result row; a row without a geometry does nothing.
            var geometrie = ((sender as FrameworkElement)?.DataContext as GeometrieResultItem)?.GeometrieResults?.Geometrie;
            if (geometrie == null)
                return;

            // Kept as the selection, so the next results show the same geometry in the charts.
            _resultsViewModel.LastSelectedGeometrie = geometrie;
            UpdateCharts(geometrie);
        }

        /// <summary>
        /// The geometry may be null, as in the constructor's call. The project comes back through
        /// the out parameter. The slider range is set after UpdateMembers and before the view data
        /// is built.
        /// </summary>
        private void UpdateCharts(GeometrieBase geometrie)
        {
            ConditioningProject project = null;
            var chartsData = _interactorUi?.CreateChartsData(geometrie, _chartViewModel.GetChartSettings(), out project);
            _chartViewModel.UpdateMembers(geometrie, chartsData, project);
            _chartViewModel.SetSlider_Min_Max_Interval();
            _chartViewModel.CreateTheChartsViewData_CallNotifyPropertyChanges();
        }
    }
}
