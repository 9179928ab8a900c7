/*
 * Builds what-if charts of the Kuehlzeit that a cloned project yields for one selected geometry
 * when a single project input is varied. A project recalculation, a settings change or a geometry
 * selection triggers ReCreateTheChart. It resets the lists, takes a fresh clone of the current
 * project, and dispatches on TypeOfChartValue to an UpdateChart method. That method steps the
 * clone through the input's options or a temperature range, recalculates each time, and appends
 * labelled results to _xValues, marking the project's own setting. The bar and line point
 * properties rebuild from _xValues when read, and the marked point is published for the view.
 * Deleting the charted geometry clears everything and closes the window.
 */
namespace PolCycleTime.Ui.ViewModels
{
    using Telvibex.Common.Wpf.Interfaces;
    using Telvibex.LoggingService;
    using Telvibex.MVVM;
    using Telvibex.PolCycleTime.Common.Domain.CycleTime;
    using Telvibex.PolCycleTime.Common.Domain.Geometrien;
    using Telvibex.PrismServices;
    using PolCycleTime.Ui.ItemViewModels;
    using PolCycleTime.Ui.PrismEvents;
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using Visiblox.Charts;
    using static PolCycleTime.Ui.ViewModels.ProjectViewModel;

    public class ChartsViewModel : BaseViewmodel
    {
        #region Fields

        /// <summary>
        /// One collection instance is kept for the object's whole life, so a binding keeps the same
        /// reference. BarChartDataPoints clears and refills it on every read, and
        /// SelectedBarChartDataPoint searches whatever the last read left in it.
        /// </summary>
        private readonly ObservableCollection<DataPoint<string, double>> _barChartDataPoints = new ObservableCollection<DataPoint<string, double>>();
        private readonly ObservableCollection<DataPoint<string, double>> _lineChartDataPoints = new ObservableCollection<DataPoint<string, double>>();
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Shared result list. ResetChartViewModelMembers and ReCalculationAndUpdateChart clear it,
        /// the UpdateChart methods fill it in x-axis order, and the data point getters turn it into
        /// chart points. At most one entry should carry Item3 == true.
        /// </summary>
        private readonly List<Tuple<string, double?, bool>> _xValues = new List<Tuple<string, double?, bool>>();
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Working copy that each chart varies input by input, so the live project's values are
        /// left alone. ReCreateTheChart replaces it with a fresh clone before every chart, which
        /// undoes the last option an UpdateChart method left set.
        /// </summary>
        private Project _projectClone;
        /// <summary>
        /// Every UpdateChart method reads this presenter's geometry Id to pick the Kuehlzeit, so it
        /// must be set before a chart is built.
        /// </summary>
        private GeometrieItemPresenterViewModel _selectedGeometrieItemPresenterViewModel;
        /// <summary>
        /// Null means no chart type is chosen. HandleGeometrieDeleted returns it to null.
        /// </summary>
        private ETypeOfChart? _typeOfChart;
        private ETypeOfChartValue? _typeOfChartValue;
        private IWinHandling _winHandling;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The logging service is resolved before the try block, so a failure while subscribing can
        /// still be logged. The window handle is stored for closing the chart when inputs become
        /// invalid or the geometry is deleted.
        /// </summary>
        public ChartsViewModel(IWinHandling winHandling)
        {
            this._loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            this._winHandling = winHandling;

            try
            {
                // The four subscriptions drive the whole chart lifecycle. A recalculation or a
                // settings change rebuilds the chart, a selection sets the geometry and then
                // rebuilds, and a deletion clears state. If an exception occurs, it is logged and
                // only the subscriptions made before it stay active.
                this._eventAggregator = CycleTimeGuiManager.Instance.EventAggregator;
                this._eventAggregator.GetEvent<ProjectRecalculatedEvent>().Subscribe(this.OnProjectRecalculated);
                this._eventAggregator.GetEvent<SelectGeometrieForChartEvent>().Subscribe(this.OnGeometrieSelectedForChart);
                this._eventAggregator.GetEvent<SettingsChanged>().Subscribe(this.OnSettingsChanged);
                this._eventAggregator.GetEvent<SelectGeometrieToDeleteEvent>().Subscribe(this.OnSelectGeometrieToDelete);
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<DataPoint<string, double>> BarChartDataPoints
        {
            get
            {
                try
                {
                    // The cached collection is refilled in place rather than replaced. Entries
                    // whose Kuehlzeit is null are skipped: XValues [("A", 12.0, false), ("B",
                    // null, true)] yields the single point A.
                    this._barChartDataPoints.Clear();

                    foreach (var item in this.XValues)
                    {
                        if (item.Item2.HasValue == true)
                            this._barChartDataPoints.Add(new DataPoint<string, double>(item.Item1, item.Item2.Value));
                    }

                    return this._barChartDataPoints;
                }
                catch (Exception exc)
                {
                    this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                    // Returning null on failure hands the binding no collection at all, instead of
                    // a partly filled one.
                    return null;
                }
            }
        }

        public bool IsBarChart
        {
            get
            {
                // A null chart type counts as not a bar chart, so the view falls back to the line
                // chart.
                if (this.TypeOfChart.HasValue == true)
                    return this.TypeOfChart.Value == ETypeOfChart.Balken;

                return false;
            }
        }

        public ObservableCollection<DataPoint<string, double>> LineChartDataPoints
        {
            get
            {
                try
                {
                    // Same rebuild as BarChartDataPoints but into the separate line collection.
                    // The two charts therefore never share point instances.
                    this._lineChartDataPoints.Clear();

                    foreach (var item in this.XValues)
                    {
                        if (item.Item2.HasValue == true)
                            this._lineChartDataPoints.Add(new DataPoint<string, double>(item.Item1, item.Item2.Value));
                    }

                    return this._lineChartDataPoints;
                }
                catch (Exception exc)
                {
                    this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                    return null;
                }
            }
        }

        public DataPoint<string, double> SelectedBarChartDataPoint
        {
            get
            {
                // SingleOrDefault throws if more than one tuple is marked. The point is looked up
                // by label in the bar collection as last filled, so it is null until
                // BarChartDataPoints has been read.
                var selected = this._xValues.SingleOrDefault(m => m.Item3 == true);

                if (selected is null)
                    return null;

                return this._barChartDataPoints.FirstOrDefault(m => m.X == selected.Item1);
            }
        }

        public GeometrieItemPresenterViewModel SelectedGeometrieItemPresenterViewModel
        {
            get
            {
                return this._selectedGeometrieItemPresenterViewModel;
            }
            set
            {
                this._selectedGeometrieItemPresenterViewModel = value;
                // The setter always raises PropertyChanged, even when the same presenter is
                // assigned again.
                this.NotifyPropertyChanged(m => this.SelectedGeometrieItemPresenterViewModel);
            }
        }

        public DataPoint<string, double> SelectedLineChartDataPoint
        {
            get
            {
                // LastOrDefault matters for temperature charts. A project value of 210.04 is
                // inserted after the grid point 210 with the same N1 label, for example "210.0".
                // Taking the last match returns the project's point, not the grid point.
                var selected = this._xValues.FirstOrDefault(m => m.Item3 == true);

                if (selected is null)
                    return null;

                return this._lineChartDataPoints.LastOrDefault(m => m.X == selected.Item1);
            }
        }

        public ETypeOfChart? TypeOfChart
        {
            get
            {
                return this._typeOfChart;
            }
            set
            {
                this._typeOfChart = value;
                // IsBarChart is derived from this value, so it is announced as changed too.
                this.NotifyPropertyChanged(m => this.TypeOfChart);
                this.NotifyPropertyChanged(m => this.IsBarChart);
            }
        }

        public ETypeOfChartValue? TypeOfChartValue
        {
            get
            {
                return this._typeOfChartValue;
            }
            set
            {
                this._typeOfChartValue = value;
                // The readable caption depends on this value and is announced alongside it.
                this.NotifyPropertyChanged(m => this.TypeOfChartValue);
                this.NotifyPropertyChanged(m => this.TypeOfChartValueReadable);
            }
        }

        public string TypeOfChartValueReadable
        {
            get
            {
                // Null when no chart value is chosen. Any enum member not listed below also
                // returns null.
                if (this._typeOfChartValue.HasValue == false)
                    return null;

                switch (this._typeOfChartValue.Value)
                {
                    case ETypeOfChartValue.FertigungsGenauigkeit:
                        return PolCycleTime.Language.Properties.Resources.Fertigungsgenauigkeit;
                    case ETypeOfChartValue.FliessFaehigkeit:
                        return PolCycleTime.Language.Properties.Resources.Fliessfaehigkeit;
                    case ETypeOfChartValue.FliessWiderstand:
                        return PolCycleTime.Language.Properties.Resources.Fliesswiderstand;
                    case ETypeOfChartValue.KonturStaehle:
                        return PolCycleTime.Language.Properties.Resources.Konturstaehle;
                    case ETypeOfChartValue.KonturTemperatur:
                        return PolCycleTime.Language.Properties.Resources.WkzKonturTemperatur;
                    case ETypeOfChartValue.MasseTemperatur:
                        return PolCycleTime.Language.Properties.Resources.Massetemperatur;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// x := Bezeichnung des Datenpunktes in der Form.
        /// y := nullable x-Wert des Datenpunktes.
        /// Item3 == true --> Der ausgewählte Datenpunkt.
        /// </summary>
        public List<Tuple<string, double?, bool>> XValues
        {
            get
            {
                return this._xValues;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// With no presenter yet, one is created from the geometry's type name and given this
        /// geometry. Otherwise the existing presenter is updated only when geometrieSelected is
        /// true and IsEqualGeometrie reports a different geometry. A null geometry returns before
        /// any change notice.
        /// </summary>
        public void CreateAndNotifyGeometrieItemPresenterViewModel(GeometrieBase geometrie, bool geometrieSelected)
        {
            try
            {
                if (geometrie is null)
                    return;

                if (this._selectedGeometrieItemPresenterViewModel is null)
                {
                    var typeOfGeometryTpName = geometrie.TypeOfGeometrie.ToString();
                    // This local is passed by ref to the factory and is not read afterwards. The
                    // presenter's geometry is then set explicitly to the incoming object.
                    GeometrieBase geometry = null;
                    _selectedGeometrieItemPresenterViewModel = GeometrieItemPresenterViewModel.
                        CreateItemPresenterViewModelAndCreateGeometrieInstanceIfNecessary(typeOfGeometryTpName, ref geometry);
                    this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj = geometrie;
                }
                else if (geometrieSelected == true && !(this._selectedGeometrieItemPresenterViewModel is null) && !this._selectedGeometrieItemPresenterViewModel.IsEqualGeometrie(geometrie))
                {
                    this._selectedGeometrieItemPresenterViewModel.UpdateGeometrie(geometrie);
                }

                // The change notice is raised on every non-null path, so the view refreshes even
                // when nothing was replaced.
                this.NotifyPropertyChanged(m => this.SelectedGeometrieItemPresenterViewModel);
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
            }
        }

        /// <summary>
        /// Rebuilds with the chart type and value currently set. The steps run in order: reset and
        /// clone, prefill the clone, recalculate, publish.
        /// </summary>
        public void ReCreateTheChart()
        {
            try
            {
                // The callback runs only after the new clone exists, so the material values go
                // into this chart's clone and not into the previous one.
                this.ResetChartViewModelMembersAndCreateCloneProject(this._typeOfChart, this._typeOfChartValue, () =>
                {
                    // Vorbelegung der Wkz-Konturwerkstoffe. Diese sind immer bei der Erstellung der Charts erforderlich.
                    var kvpWaermeeindringzahlWkzKontur = ProjectViewModel.CreateListOfWaermeindringzahlenWkzWerkstoffe();
                    this._projectClone.UpdateWaermeeindringzahlenDerWkzWerkstoffe(kvpWaermeeindringzahlWkzKontur);
                });

                // The new points are in _xValues before publishing. If the inputs are invalid, the
                // window has already been closed and the published point is null, because nothing
                // is marked.
                this.ReCalculationAndUpdateChart();
                this.PublishChartHaveToUpdate();
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
            }
        }

        public void ReCalculationAndUpdateChart()
        {
            try
            {
                // Clearing first means an early return leaves an empty chart rather than stale
                // points.
                this._xValues.Clear();

                // A missing clone or incomplete inputs close the chart window instead of drawing
                // it. The null-conditional makes a null clone compare unequal to true.
                if (this._projectClone?.AllInputsFuerKuehlzeitBerechnungOk != true)
                {
                    this._winHandling.Close();
                    return;
                }

                // Exactly one branch runs per value. A null TypeOfChartValue matches none, so
                // _xValues stays empty.
                if (this.TypeOfChartValue == ETypeOfChartValue.FliessFaehigkeit)
                    this.UpdateChartFliessfaehigkeit();
                else if (this.TypeOfChartValue == ETypeOfChartValue.FliessWiderstand)
                    this.UpdateChartFliesswiderstand();
                else if (this.TypeOfChartValue == ETypeOfChartValue.FertigungsGenauigkeit)
                    this.UpdateChartFertigungsgenauigkeit();
                else if (this.TypeOfChartValue == ETypeOfChartValue.KonturStaehle)
                    this.UpdateChartKonturstaehle();
                else if (this.TypeOfChartValue == ETypeOfChartValue.MasseTemperatur)
                    this.UpdateChartMassetemperatur();
                else if (this.TypeOfChartValue == ETypeOfChartValue.KonturTemperatur)
                    this.UpdateChartWkzKonturtemperatur();
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// Erstellt vor jeder Charterstellung das Projekt Clone im "sauberen" Zustand.
        /// </summary>
        /// <param name="typeOfChart"></param>
        /// <param name="typeOfChartValue"></param>
        private void ResetChartViewModelMembersAndCreateCloneProject(ETypeOfChart? typeOfChart, ETypeOfChartValue? typeOfChartValue, Action onProjectCloneCreated)
        {
            // The reset runs before cloning so the lists are empty and the chart type and value
            // notices are raised before the onProjectCloneCreated callback runs.
            this.ResetChartViewModelMembers(typeOfChart, typeOfChartValue);
            // A new clone is taken on every call, so settings left on the previous clone by an
            // UpdateChart method are dropped.
            this._projectClone = ProjectViewModel.Instance.CloneCurrentProject();
            onProjectCloneCreated?.Invoke();
        }

        /// <summary>
        /// Fields are cleared directly rather than through the property setters, so no
        /// PropertyChanged is raised for TypeOfChart or IsBarChart before the window closes.
        /// </summary>
        private void HandleGeometrieDeleted()
        {
            this._barChartDataPoints?.Clear();
            this._typeOfChart = null;
            this._lineChartDataPoints?.Clear();
            this._selectedGeometrieItemPresenterViewModel = null;
            this._typeOfChartValue = null;
            this._xValues?.Clear();
            this._winHandling?.Close(true);
        }

        private void OnProjectRecalculated(object obj)
        {
            this.ReCreateTheChart();
        }

        private void OnGeometrieSelectedForChart(GeometrieBase geometrie)
        {
            this.CreateAndNotifyGeometrieItemPresenterViewModel(geometrie, true);
            this.ReCreateTheChart();
        }

        private void OnSelectGeometrieToDelete(GeometrieBase obj)
        {
            // When no geometry is charted, any deletion clears the chart and closes it.
            if (this._selectedGeometrieItemPresenterViewModel?.GeometrieItemViewModelObject?.GeometrieObj is null)
            {
                this.HandleGeometrieDeleted();
                return;
            }

            // Otherwise only deleting the charted geometry, matched by Id, clears the chart.
            if (obj.Id == this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id)
                this.HandleGeometrieDeleted();
        }

        private void OnSettingsChanged(object obj)
        {
            this.ReCreateTheChart();
        }

        private void PublishChartHaveToUpdate()
        {
            // Only Balken publishes the bar point. Every other value, null included, publishes the
            // line point.
            if (this._typeOfChart == ETypeOfChart.Balken)
                this._eventAggregator.GetEvent<HavetoUpdateTheChartEvent>().Publish(this.SelectedBarChartDataPoint);

            else this._eventAggregator.GetEvent<HavetoUpdateTheChartEvent>().Publish(this.SelectedLineChartDataPoint);
        }

        /// <summary>
        /// The caller sets the temperature on the clone first. This method recalculates and appends
        /// an unmarked point labelled with N1 text, for example 230 becomes "230.0" under an
        /// invariant-style culture. On an exception the point is skipped and the error logged.
        /// </summary>
        private void RecalculateAndAddXValueTuple(double temperature)
        {
            try
            {
                // Calculation members are reset before CalculationIfPossible so that each grid
                // step is computed from scratch.
                _projectClone.ResetProjectCalculationMembers();
                this._projectClone.CalculationIfPossible();
                var kuehlzeit = this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id);
                this._xValues.Add(new Tuple<string, double?, bool>(temperature.ToString("N1"), kuehlzeit, false));
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// Adds the project's own value as the marked point, in sorted position among the grid
        /// points that RecalculateAndAddXValueTuple appended in ascending order.
        /// </summary>
        private void RecalculateAndInsertXValueTuple(double temperatur)
        {
            try
            {
                _projectClone.ResetProjectCalculationMembers();
                this._projectClone.CalculationIfPossible();
                var kuehlzeit = this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id);

                var nextTuple = this._xValues.FirstOrDefault(m => Convert.ToDouble(m.Item1) >= temperatur);
                var index = this._xValues.IndexOf(nextTuple);

                // If the project value lies above every grid point, no tuple is >= it, and the
                // project value is appended as the last, selected point.
                if (index < 0 || nextTuple is null)
                {
                    this._xValues.Add(new Tuple<string, double?, bool>(temperatur.ToString("N1"), kuehlzeit, true));
                    return;
                }

                // An exact grid hit, such as 215 against "215.0", replaces the unmarked grid point
                // with the marked one, so the label appears only once.
                if (Math.Abs(Convert.ToDouble(nextTuple.Item1) - temperatur) < 0.001)
                {
                    this._xValues.RemoveAt(index);
                    this._xValues.Insert(index, new Tuple<string, double?, bool>(temperatur.ToString("N1"), kuehlzeit, true));
                }
                else
                {
                    // Otherwise the project point goes before the next larger grid point: 212
                    // lands between 210 and 215.
                    this._xValues.Insert(index, new Tuple<string, double?, bool>(temperatur.ToString("N1"), kuehlzeit, true));
                }
            }
            catch (Exception exc)
            {
                this._loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// The property setters are used so the bound view hears about the chart type and value.
        /// All three lists are then emptied, including the cached point collections.
        /// </summary>
        private void ResetChartViewModelMembers(ETypeOfChart? typeOfChart, ETypeOfChartValue? typeOfChartValue)
        {
            this.TypeOfChart = typeOfChart;
            this.TypeOfChartValue = typeOfChartValue;
            this._barChartDataPoints.Clear();
            this._lineChartDataPoints.Clear();
            this._xValues.Clear();
        }

        private void UpdateChartFertigungsgenauigkeit()
        {
            // A null setting on the live project leaves the chart empty. Otherwise its value
            // decides which of the three bars is marked.
            if (!(ProjectViewModel.Instance.Project.TypeOfFertigungsGenauigkeit is Project.ETypeOfFertigungsGenauigkeit typeOfFertigungsGenauigkeit))
                return;

            /// Normalfertigung.
            this._projectClone.TypeOfFertigungsGenauigkeit = Project.ETypeOfFertigungsGenauigkeit.Normalfertigung;
            // Each option is set, then the calculation members are reset and recalculated. Without
            // the reset, results from the previous option could remain.
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            // Item3 is true only for the option that matches the live project's setting, so
            // exactly one bar is marked.
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Normalfertigung_Bezeichnung, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFertigungsGenauigkeit == Project.ETypeOfFertigungsGenauigkeit.Normalfertigung));

            /// Genaufertigung.
            this._projectClone.TypeOfFertigungsGenauigkeit = Project.ETypeOfFertigungsGenauigkeit.Genaufertigung;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Genaufertigung_Bezeichnung, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFertigungsGenauigkeit == Project.ETypeOfFertigungsGenauigkeit.Genaufertigung));

            /// Präzisionsfertigung.
            this._projectClone.TypeOfFertigungsGenauigkeit = Project.ETypeOfFertigungsGenauigkeit.Praezisionsfertigung;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            // The clone keeps Praezisionsfertigung afterwards. This is harmless only because every
            // rebuild takes a new clone.
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Praezisionsfertigung_Bezeichnung, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFertigungsGenauigkeit == Project.ETypeOfFertigungsGenauigkeit.Praezisionsfertigung));

            // Raising the notice makes the binding read BarChartDataPoints, which rebuilds the
            // bars from _xValues.
            this.NotifyPropertyChanged(m => this.BarChartDataPoints);
        }

        private void UpdateChartFliessfaehigkeit()
        {
            // The same three-step option sweep as above, over the live project's flowability
            // setting. A null setting returns with no bars.
            if (!(ProjectViewModel.Instance.Project.FormmasseFliessfaehigkeit is Project.ETypeOfFormmasseFliessfaehigkeit typeOfFormmasseFliessfaehigkeit))
                return;

            /// Fliessfaehigkeit.Gering.
            this._projectClone.FormmasseFliessfaehigkeit = Project.ETypeOfFormmasseFliessfaehigkeit.gering;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            // The labels Gering, Mittel and Gross are the same resources that the Fliesswiderstand
            // chart uses.
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Gering, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFormmasseFliessfaehigkeit == Project.ETypeOfFormmasseFliessfaehigkeit.gering));

            /// Fliessfaehigkeit.Mittel.
            this._projectClone.FormmasseFliessfaehigkeit = Project.ETypeOfFormmasseFliessfaehigkeit.mittel;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Mittel, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFormmasseFliessfaehigkeit == Project.ETypeOfFormmasseFliessfaehigkeit.mittel));

            /// Fliessfaehigkeit.Gross.
            this._projectClone.FormmasseFliessfaehigkeit = Project.ETypeOfFormmasseFliessfaehigkeit.gross;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Gross, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFormmasseFliessfaehigkeit == Project.ETypeOfFormmasseFliessfaehigkeit.gross));

            this.NotifyPropertyChanged(m => this.BarChartDataPoints);
        }

        private void UpdateChartFliesswiderstand()
        {
            // The sweep runs over the three flow resistance levels. The marked bar is the one that
            // matches the live project.
            if (!(ProjectViewModel.Instance.Project.FliesswiderstandWkzKonturen is Project.ETypeOfFliessWiderstandWkzKonturen typeOfFliessWiderstandWkzKonturen))
                return;

            /// Fliesswiderstand.Gering.
            this._projectClone.FliesswiderstandWkzKonturen = Project.ETypeOfFliessWiderstandWkzKonturen.gering;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Gering, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFliessWiderstandWkzKonturen == Project.ETypeOfFliessWiderstandWkzKonturen.gering));

            /// Fliesswiderstand.Mittel.
            this._projectClone.FliesswiderstandWkzKonturen = Project.ETypeOfFliessWiderstandWkzKonturen.mittel;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Mittel, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFliessWiderstandWkzKonturen == Project.ETypeOfFliessWiderstandWkzKonturen.mittel));

            /// Fliesswiderstand.Gross.
            this._projectClone.FliesswiderstandWkzKonturen = Project.ETypeOfFliessWiderstandWkzKonturen.gross;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Gross, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfFliessWiderstandWkzKonturen == Project.ETypeOfFliessWiderstandWkzKonturen.gross));

            this.NotifyPropertyChanged(m => this.BarChartDataPoints);
        }

        private void UpdateChartKonturstaehle()
        {
            // The sweep covers five contour material options. It is the longest category chart and
            // is otherwise built like the three-option sweeps.
            if (!(ProjectViewModel.Instance.Project.TypeOfWerkzeugKonturWerkstoffe is Project.ETypeOfWerkzeugKonturWerkstoffe typeOfWerkzeugKonturWerkstoffe))
                return;

            /// Konturstaehle.Uebl.
            this._projectClone.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.UeblKonturStaehle, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfWerkzeugKonturWerkstoffe == Project.ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle));

            /// Konturstaehle.Chromstaehle.
            this._projectClone.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.Chromstaehle_Bezeichnung, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfWerkzeugKonturWerkstoffe == Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle));

            /// Konturstaehle.NurNeWerkstoffe.
            this._projectClone.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.NeWerkstoffe;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.NurNeWerkstoffe, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfWerkzeugKonturWerkstoffe == Project.ETypeOfWerkzeugKonturWerkstoffe.NeWerkstoffe));

            /// Konturstaehle.Aluspezial.
            this._projectClone.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.AluSpezialLegierungen;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.AluSpezial, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfWerkzeugKonturWerkstoffe == Project.ETypeOfWerkzeugKonturWerkstoffe.AluSpezialLegierungen));

            /// Konturstaehle.NurHartNickel.
            this._projectClone.TypeOfWerkzeugKonturWerkstoffe = Project.ETypeOfWerkzeugKonturWerkstoffe.HartNickel;
            this._projectClone.ResetProjectCalculationMembers();
            this._projectClone.CalculationIfPossible();
            // After the loop the clone holds HartNickel, which the next ReCreateTheChart discards.
            this._xValues.Add(new Tuple<string, double?, bool>(PolCycleTime.Language.Properties.Resources.NurHartNickel, this._projectClone.GetKuehlzeitByGeometrieId(this._selectedGeometrieItemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.Id), typeOfWerkzeugKonturWerkstoffe == Project.ETypeOfWerkzeugKonturWerkstoffe.HartNickel));

            this.NotifyPropertyChanged(m => this.BarChartDataPoints);
        }

        private void UpdateChartMassetemperatur()
        {
            // The range comes from the live project as whole numbers. With min 200 and max 243,
            // the loop produces 200, 205, …, 240, nine points, because 245 exceeds the maximum.
            ProjectViewModel.Instance.Project.GetMinMaxMasseTempBereich(out int? temperaturMin, out int? temperaturMax);
            double? clonetemperature = temperaturMin;
            var polProjectTemperature = ProjectViewModel.Instance.Project.MasseTemperatur;

            // If the project temperature or either bound is null, the chart is left empty. In that
            // case no marked point exists and the published selection is null.
            if (polProjectTemperature is null || clonetemperature is null || temperaturMax is null)
                return;

            while (clonetemperature <= temperaturMax)
            {
                this._projectClone.MasseTemperatur = clonetemperature;
                this.RecalculateAndAddXValueTuple(clonetemperature.Value);
                // The step is fixed at 5. A range narrower than one step still yields the minimum
                // as its single point.
                clonetemperature += 5;
            }

            // After the loop the clone holds the last grid temperature. It must be set back to the
            // project's value before the marked point is calculated, or that point would show the
            // grid value.
            this._projectClone.MasseTemperatur = polProjectTemperature;
            this.RecalculateAndInsertXValueTuple(polProjectTemperature.Value);

            // The line chart is refreshed once, after both the grid points and the project point
            // are in place.
            this.NotifyPropertyChanged(m => this.LineChartDataPoints);
        }

        private void UpdateChartWkzKonturtemperatur()
        {
            // The same grid of step 5 from min to max, applied to KonturTemperatur and counted
            // with int? instead of double?.
            ProjectViewModel.Instance.Project.GetMinMaxWkzKonturTempBereich(out int? temperaturMin, out int? temperaturMax);
            int? temperator = temperaturMin;
            // Despite the local variable's name, this holds the live project's KonturTemperatur.
            // It is restored on the clone after the loop.
            var cloneTemperator = ProjectViewModel.Instance.Project.KonturTemperatur;

            if (cloneTemperator is null || temperaturMax is null || temperator is null)
                return;

            while (temperator <= temperaturMax)
            {
                this._projectClone.KonturTemperatur = temperator;
                this.RecalculateAndAddXValueTuple(temperator.Value);
                temperator += 5;
            }

            this._projectClone.KonturTemperatur = cloneTemperator;
            // The project's value is inserted as the marked point. An exact grid match replaces
            // the grid point at that temperature.
            this.RecalculateAndInsertXValueTuple(cloneTemperator.Value);

            this.NotifyPropertyChanged(m => this.LineChartDataPoints);
        }

        #endregion Methods
    }
}
