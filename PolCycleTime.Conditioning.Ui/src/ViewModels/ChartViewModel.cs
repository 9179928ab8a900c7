/*
 * Drives a chart of conditioning results that shows either a temperature series or an initial
 * water content series, chosen by ConditioningTemperaturIsChecked. UpdateMembers stores the
 * geometry, chart data and project. CreateTheChartsViewData_CallNotifyPropertyChanges then turns
 * the chart data into point series and notifies the bindings. When a slider bound changes, the
 * property setter builds range settings and passes them with the geometry to the
 * OnChartValueRangeChanged callback. The chart data the callback returns replaces the old data,
 * and both series are rebuilt from it. Switching the mode clears both bounds and fills them again
 * with that mode's defaults.
 */
using Telvibex.Common.App.Settings;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PolCycleTime.Conditioning.Ui.ViewModels
{
    public class ChartViewModel : BaseViewmodel
    {
        /// <summary>
        /// Step for the slider, 10 by default and again after ResetSliderValues;
        /// SetSlider_Min_Max_Interval replaces it with a tenth of the selected range.
        /// </summary>
        private double _interval = 10;
        private ChartsData _chartsData;
        private bool _conditionTemperaturIsChecked;
        private LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> _feuchteValues;
        private GeometrieBase _geometrie;
        private ConditioningProject _project;
        private double? _selectedMaxValue;
        /// <summary>
        /// The minimum starts at 0 and the maximum at null, so the first SetSlider_Min_Max_Interval
        /// call leaves the minimum unchanged and only fills in the maximum.
        /// </summary>
        private double? _selectedMinValue = 0;
        private LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> _tempValues;

        public ChartViewModel()
        {
            // The temperature series is the initial selection.
            _conditionTemperaturIsChecked = true;
            YFormatter = value => value.ToString("N2");
            XFormatter = value => value.ToString("N1");
        }

        public bool ConditioningTemperaturIsChecked
        {
            get
            {
                return _conditionTemperaturIsChecked;
            }

            set
            {
                // Clearing both bounds makes SetSlider_Min_Max_Interval fill them again through
                // the setters: the minimum becomes 0 and the maximum becomes the new mode's
                // default, and each change triggers a recompute. Example: switching to water
                // content with MittlererWassergehalt 12 gives a range of 0 to 12 and an Interval
                // of 1.2.
                if (SetField(ref _conditionTemperaturIsChecked, value))
                {
                    OnPropertyChanged("ValuesOfSelectedProperty");
                    OnPropertyChanged("TitleText");
                    OnPropertyChanged("Unit");
                    _selectedMinValue = null;
                    _selectedMaxValue = null;
                    SetSlider_Min_Max_Interval();
                    OnPropertyChanged("SliderMaximum");
                }
            }
        }

        public GeometrieBase Geometrie
        {
            get
            {
                return _geometrie;
            }
        }

        public string GeometrieBeschreibungDeEn
        {
            get
            {
                // A missing or blank description gives null. German shows the stored description;
                // any other language shows the name looked up by geometry type, and Single throws
                // if that type has no entry.
                if (string.IsNullOrWhiteSpace(_geometrie?.Beschreibung))
                    return null;
                if (Language == "de")
                    return _geometrie.Beschreibung;
                else
                    return GeometrienUiManager.GeometrieTypBezeichnungDictionary
                        .Single(m => m.Key == _geometrie.TypeOfGeometrie).Value;
            }
        }

        public string ImageUriOfSelectedGeometrie
        {
            get
            {
                var typeOfGeometrie = _geometrie?.TypeOfGeometrie;
                if (typeOfGeometrie is null)
                    return null;

                return GeometrienUiManager.GetImageUriString(typeOfGeometrie.Value);
            }
        }

        public double Interval
        {
            get { return _interval; }
            set { SetField(ref _interval, value); }
        }

        public Func<GeometrieBase, List<ChartDataSettings>, ChartsData> OnChartValueRangeChanged { get; set; }

        public double? SelectedMaxValue
        {
            get { return _selectedMaxValue; }
            set
            {
                // Only a real change recomputes. The value is stored even if no settings can be
                // built. The callback's result replaces the chart data, or sets it to null when no
                // handler is set, and both series are then rebuilt.
                if (SetField(ref _selectedMaxValue, value))
                {
                    var chartDataSettings = CreateSettings();
                    if (chartDataSettings is null)
                        return;

                    _chartsData = OnChartValueRangeChanged?.Invoke(_geometrie, chartDataSettings);
                    CreateTheChartsViewData_CallNotifyPropertyChanges();
                }
            }
        }

        public double? SelectedMinValue
        {
            get { return _selectedMinValue; }
            set
            {
                // Same flow as SelectedMaxValue; because each bound is set separately, every
                // changed bound causes its own recompute.
                if (SetField(ref _selectedMinValue, value))
                {
                    var chartDataSettings = CreateSettings();
                    if (chartDataSettings is null)
                        return;

                    _chartsData = OnChartValueRangeChanged?.Invoke(_geometrie, chartDataSettings);
                    CreateTheChartsViewData_CallNotifyPropertyChanges();
                }
            }
        }

        public double? SliderMaximum
        {
            get
            {
                // Null until there is a project whose conditioning type is set. The temperature
                // mode takes its maximum from the user setting; the water content mode takes the
                // project's MittlererWassergehalt.
                if (_project?.TypeOfKonditionierung is null)
                    return null;

                var maxValue = UserSettingsProvider.GetValue<int>("Chart.Konditionierung.MaxContioning.Temperatur");

                if (_conditionTemperaturIsChecked == false)
                    return _project.MittlererWassergehalt;
                else
                    return (double)maxValue;
            }
        }

        public string TitleText
        {
            get
            {
                if (_conditionTemperaturIsChecked == false)
                    return Resources.Anfangs_Wassergehalt + " [%]";
                else
                    return Resources.Konditionier_Temperatur + " [°C]";
            }
        }

        public string Unit
        {
            get
            {
                if (_conditionTemperaturIsChecked == false)
                    return "%";
                else
                    return "°C";
            }
        }

        public LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> ValuesOfSelectedProperty
        {
            get
            {
                // Both series are always built together, so switching the mode only chooses which
                // one to return.
                if (_conditionTemperaturIsChecked == false)
                    return _feuchteValues;
                else
                    return _tempValues;
            }
        }

        public Func<double, string> XFormatter { get; set; }

        public Func<double, string> YFormatter { get; set; }

        /// <summary>
        /// Rebuilds both series from the current chart data and then notifies every property
        /// derived from the geometry, the project or the mode. Call it after UpdateMembers or after
        /// the chart data changes.
        /// </summary>
        public void CreateTheChartsViewData_CallNotifyPropertyChanges()
        {
            _tempValues = CreateTemperaturValues();
            _feuchteValues = CreateFeuchteValues();
            OnPropertyChanged("ValuesOfSelectedProperty");
            OnPropertyChanged("TitleText");
            OnPropertyChanged("Geometrie");
            OnPropertyChanged("ImageUriOfSelectedGeometrie");
            OnPropertyChanged("SliderMaximum");
            OnPropertyChanged("GeometrieBeschreibungDeEn");
        }

        public List<ChartDataSettings> GetChartSettings()
        {
            return CreateSettings();
        }

        /// <summary>
        /// Writes the backing fields directly, so nothing is notified and nothing is recomputed;
        /// the next SetSlider_Min_Max_Interval call sets the minimum to 0 and the maximum to the
        /// mode's default.
        /// </summary>
        public void ResetSliderValues()
        {
            _selectedMinValue = null;
            _selectedMaxValue = null;
            _interval = 10;
        }

        /// <summary>
        /// Reads the active mode's bounds from the given settings and assigns them through the
        /// properties, so each changed bound triggers a recompute; Interval is not changed.
        /// </summary>
        public void SetSlider_Min_Max_Interval(List<ChartDataSettings> chartDataSettings)
        {
            double? min, max;

            if (_conditionTemperaturIsChecked == true)
            {
                ChartDataSettings.GetTemperatureRange(out min, out max, chartDataSettings);
                SelectedMinValue = min;
                SelectedMaxValue = max;
            }
            else
            {
                ChartDataSettings.GetAnfangswasserGehaltRange(out min, out max, chartDataSettings);
                SelectedMinValue = min;
                SelectedMaxValue = max;
            }
        }

        public void SetSlider_Min_Max_Interval()
        {
            SelectedMinValue = _selectedMinValue ?? 0;
            SetSelectedMaxValuePropertyIfNotSet();

            if (SelectedMaxValue is null || SelectedMinValue is null)
                return;

            // Gives ten slider steps over the range, for example a minimum of 0 and a maximum of
            // 80 give an Interval of 8.
            Interval = (SelectedMaxValue.Value - SelectedMinValue.Value) / 10.0;
        }

        /// <summary>
        /// Only stores the references; nothing is notified until
        /// CreateTheChartsViewData_CallNotifyPropertyChanges runs.
        /// </summary>
        public void UpdateMembers(GeometrieBase geometrie, ChartsData chartsData, ConditioningProject project)
        {
            _geometrie = geometrie;
            _chartsData = chartsData;
            _project = project;
        }

        private LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> CreateFeuchteValues()
        {
            if (_chartsData == null)
                return null;

            var values = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();
            // Each tuple becomes one point, with Item1 as X and Item2 as Y, kept in source order.
            foreach (var data in _chartsData.AnfangsFeuchte_KonditionierZeit)
            {
                values.Add(new LiveCharts.Defaults.ObservablePoint(data.Item1, data.Item2));
            }

            return values;
        }

        private List<ChartDataSettings> CreateSettings()
        {
            if (SelectedMinValue is null || SelectedMinValue is null)
                return null;

            // Builds one entry from the backing fields and the active mode; the callback and
            // GetChartSettings both receive this form.
            return new List<ChartDataSettings>
                            {
                                new ChartDataSettings()
                                {
                                    Minimum = _selectedMinValue,
                                    Maximum = _selectedMaxValue,
                                    TypeOfData = _conditionTemperaturIsChecked ? ChartDataSettings.ETypeOfData.KonditioniertTemperatur : ChartDataSettings.ETypeOfData.AnfangsWassergehalt,
                                },
                            };
        }

        private LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> CreateTemperaturValues()
        {
            if (_chartsData == null)
                return null;

            var values = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();

            foreach (var data in _chartsData.Temperatur_KonditionierZeit)
            {
                values.Add(new LiveCharts.Defaults.ObservablePoint(data.Item1, data.Item2));
            }

            return values;
        }

        /// <summary>
        /// Keeps a maximum that is already set. Otherwise it uses the user setting for temperature
        /// or MittlererWassergehalt for water content, and assigns it through the property so the
        /// chart recomputes.
        /// </summary>
        private void SetSelectedMaxValuePropertyIfNotSet()
        {
            if (_selectedMaxValue.HasValue)
            {
                return;
            }

            var maxValue = UserSettingsProvider.GetValue<int>("Chart.Konditionierung.MaxContioning.Temperatur");
            SelectedMaxValue = _conditionTemperaturIsChecked ? (double)maxValue : _project.MittlererWassergehalt;
        }
    }
}
