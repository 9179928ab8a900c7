/*
 * Computes melt dwell time in an injection unit and the permitted dwell times per polymer for a
 * chosen melt temperature. Input values live in a VerweilzeitData instance, and each input setter
 * first recomputes Result_Verweilzeit, then recomputes each list row. Start values come from
 * IVerweilzeitTakeoverValues in the constructor, and the list rows come from the passed records.
 * Machine stroke volume and melt density can also be picked through dialogs that the same
 * interface opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telvibex.Common.Logics;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Domain;
using PolCycleTime.Domain.DTO;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Ui.Interfaces;


namespace PolCycleTime.Ui.ViewModels
{
    public class VerweilzeitViewModel : BaseViewmodel
    {
        #region Fields

        private ICommand _cmdSelectSgMaschine;
        private ICommand _cmdShowCalcDichteDerSchmelzeWindow;

        /// <summary>
        /// Additive mass shares and densities, kept from the takeover values and used once for the
        /// initial melt density.
        /// </summary>
        private readonly List<ZusatzStoffId_MasseAnteilProzent_Dichte_Dto> _zusatzStoffTuples;
        private readonly ObservableCollection<VerweilzeitData_Dto> _calculierteVerweilZeitDaten =
            new ObservableCollection<VerweilzeitData_Dto>();

        private readonly IVerweilzeitTakeoverValues _iProjectViewModel;
        private readonly long? _idPolymer;

        /// <summary>
        /// Melt temperature range and chosen value; they only affect the per-polymer list, not
        /// Result_Verweilzeit.
        /// </summary>
        private int? _masseTempBis;
        private int? _masseTempGewählt;
        private int? _masseTempVon;
        private double? _resultVerweilzeit;

        private Tuple<string, double> _selectedAngussZuschlagItem;

        private VerweilzeitData _verweilzeitData =
            new VerweilzeitData();

        #endregion//Fields

        #region Konstruktor

        public VerweilzeitViewModel(IVerweilzeitTakeoverValues iProjectViewModel, List<VerweilzeitData_Dto> verweilzeitDbDaten)
        {
            _iProjectViewModel = iProjectViewModel;
            // All start values come from one call, so the dialog opens with the project's current
            // cycle time, cavity count, polymer and additives.
            _iProjectViewModel.GetValuesFürVerweilzeitberechnung(out var zykluszeit, out var fachzahl, out var idPolymer,
                                                                 out var zusatzStoffItems, out var takeoverMasseTemperaturen,
                                                                 out var enabledAngusMatZusButtons);

            // These setters already trigger both calculations. The list view does not exist yet,
            // which is why the refresh uses a null-conditional call.
            Zykluszeit = zykluszeit;
            Fachzahl = fachzahl;
            _idPolymer = idPolymer;
            _zusatzStoffTuples = zusatzStoffItems;

            // Temperatures are taken as whole-number ints; a null takeover object leaves all three
            // null, which makes the temperature range invalid.
            MasseTempVon = (int?) takeoverMasseTemperaturen?.Min;
            MasseTempBis = (int?) takeoverMasseTemperaturen?.Max;
            MasseTempGewählt = (int?) takeoverMasseTemperaturen?.Gewählt;

            SetDichteDerSchmelze(idPolymer, zusatzStoffItems);

            // Sprue surcharge factors for the choice box: none 0.0, single gate 0.2, multiple gate
            // 0.4.
            AngussZuschlägeItems.Add(new Tuple<string, double>(Resources.Spritzgießen_ohne_Angußabfall, 0.0));
            AngussZuschlägeItems.Add(new Tuple<string, double>(Resources.Spritzgießen_mit_Einfachanschnitt, 0.2));
            AngussZuschlägeItems.Add(new Tuple<string, double>(Resources.Spritzgießen_mit_Mehrfachanschnitt, 0.4));

            //Do This After 'AngussZuschlägeItems' is initialized:
            if (enabledAngusMatZusButtons.GetValueOrDefault())
                SelectedAngussZuschlagItem = AngussZuschlägeItems[0]; // Ohne MaterialZuschlag

            // The view wraps the observable collection, so Refresh re-sorts and re-filters the
            // rows after their Calculated values change.
            ViewCalculierteVerweilZeitDaten = new ListCollectionView(_calculierteVerweilZeitDaten);

            _calculierteVerweilZeitDaten.Clear();

            // Only the polymer abbreviation and the permitted range are copied, so Calculated
            // stays unset until the next input change triggers a recalculation.
            foreach (var item in verweilzeitDbDaten)
            {
                VerweilzeitData_Dto o = new VerweilzeitData_Dto()
                                        {
                                            PolymerKürzel = item.PolymerKürzel,
                                            ZulVerweilzeitVon = item.ZulVerweilzeitVon,
                                            ZulVerweilzeitBis = item.ZulVerweilzeitBis
                                        };

                _calculierteVerweilZeitDaten.Add(o);
            }
        }

        #endregion//Konstruktor


        #region Collekctions

        public ObservableCollection<VerweilzeitData_Dto> CalculierteVerweilZeitDaten => _calculierteVerweilZeitDaten;

        public List<Tuple<string, double>> AngussZuschlägeItems { get; } = new List<Tuple<string, double>>(3);

        #endregion//Collections


        #region Eigenschaften

        public ListCollectionView ViewCalculierteVerweilZeitDaten { get; set; }

        /// <summary>
        /// Setting the factor recomputes only Result_Verweilzeit, not the list; callers that need
        /// the list refreshed do it themselves, as SelectedAngussZuschlagItem does.
        /// </summary>
        public double? AngussMaterialzuschlagsFaktor
        {
            get => _verweilzeitData.AngussMaterialzuschlagsFaktor;
            set
            {
                _verweilzeitData.AngussMaterialzuschlagsFaktor = value;
                OnPropertyChanged(nameof(AngussMaterialzuschlagsFaktor));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
            }
        }

        public ICommand CmdSelectSgMaschine => _cmdSelectSgMaschine ??= new RelayCommand(CmdSelectSgMaschine_Execute);

        public ICommand CmdShowCalcDichteDerSchmelzeWindow =>
            _cmdShowCalcDichteDerSchmelzeWindow ??=
                new RelayCommand(CmdShowCalcDichteDerSchmelzeWindow_Execute);

        /// <summary>
        /// Every input setter below follows the same order: store, notify, compute the dwell time,
        /// then recompute the list. The list step needs Result_Verweilzeit to be current.
        /// </summary>
        public double? DichteDerSchmelze
        {
            get => _verweilzeitData.DichteDerSchmelze;
            set
            {
                _verweilzeitData.DichteDerSchmelze = value;
                OnPropertyChanged(nameof(DichteDerSchmelze));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                Calc_ZulässigeVerweilzeit_RefreshListView();
            }
        }

        public int? Fachzahl
        {
            get => _verweilzeitData.Fachzahl;
            set
            {
                _verweilzeitData.Fachzahl = value;
                OnPropertyChanged(nameof(Fachzahl));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                Calc_ZulässigeVerweilzeit_RefreshListView();
            }
        }

        public double? FormteilMasse
        {
            get => _verweilzeitData.FormteilMasse;
            set
            {
                _verweilzeitData.FormteilMasse = value;
                OnPropertyChanged(nameof(FormteilMasse));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                Calc_ZulässigeVerweilzeit_RefreshListView();
            }
        }

        public double? HubVolumen
        {
            get => _verweilzeitData.HubVolumen;
            set
            {
                _verweilzeitData.HubVolumen = value;
                OnPropertyChanged(nameof(HubVolumen));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                Calc_ZulässigeVerweilzeit_RefreshListView();
            }
        }

        public double? Result_Verweilzeit
        {
            get => _resultVerweilzeit;
            set => SetField(ref _resultVerweilzeit, value);
        }


        /// <summary>
        /// Only when SetField reports a change is the item's factor pushed into
        /// AngussMaterialzuschlagsFaktor and are both calculations run.
        /// </summary>
        public Tuple<string, double> SelectedAngussZuschlagItem
        {
            get => _selectedAngussZuschlagItem;
            set
            {
                if (SetField(ref _selectedAngussZuschlagItem, value))
                {
                    AngussMaterialzuschlagsFaktor = _selectedAngussZuschlagItem.Item2;
                    Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                    Calc_ZulässigeVerweilzeit_RefreshListView();
                }
            }
        }

        public double? Zykluszeit
        {
            get => _verweilzeitData.Zykluszeit;
            set
            {
                _verweilzeitData.Zykluszeit = value;
                OnPropertyChanged(nameof(Zykluszeit));
                Calculation_Ohne_Berücksichtigung_TermischeSchädigung();
                Calc_ZulässigeVerweilzeit_RefreshListView();
            }
        }

        public int? MasseTempVon
        {
            get => _masseTempVon;
            set
            {
                if (SetField(ref _masseTempVon, value))
                {
                    OnPropertyChanged(nameof(ValuesValidFürZulässigeVerweilzeiten));
                    Calc_ZulässigeVerweilzeit_RefreshListView();
                }
            }
        }

        public int? MasseTempBis
        {
            get => _masseTempBis;
            set
            {
                if (SetField(ref _masseTempBis, value))
                {
                    OnPropertyChanged(nameof(ValuesValidFürZulässigeVerweilzeiten));
                    Calc_ZulässigeVerweilzeit_RefreshListView();
                }
            }
        }

        public int? MasseTempGewählt
        {
            get => _masseTempGewählt;
            set
            {
                if (SetField(ref _masseTempGewählt, value))
                {
                    OnPropertyChanged(nameof(ValuesValidFürZulässigeVerweilzeiten));
                    Calc_ZulässigeVerweilzeit_RefreshListView();
                }
            }
        }

        /// <summary>
        /// Requires all three temperatures, a strictly rising range, and a chosen value inside it.
        /// For example, 200/260/240 is valid, 200/260/270 is not, and 260/260/260 is not because
        /// From must be below To.
        /// </summary>
        public bool ValuesValidFürZulässigeVerweilzeiten =>
            _masseTempBis.HasValue && _masseTempVon.HasValue &&
            (_masseTempVon.Value < _masseTempBis.Value) &&
            _masseTempGewählt.HasValue && (_masseTempGewählt.Value >= _masseTempVon.Value) &&
            !(_masseTempGewählt.Value > _masseTempBis.Value);

        #endregion//Eigenschaften


        /// <summary>
        /// The list is left unchanged unless the temperatures are valid and a dwell time exists.
        /// Each row is then recomputed from its permitted range and the three temperatures.
        /// </summary>
        private void Calc_ZulässigeVerweilzeit_RefreshListView()
        {
            if (!ValuesValidFürZulässigeVerweilzeiten)
                return;

            if (!Result_Verweilzeit.HasValue)
                return;

            foreach (var item in _calculierteVerweilZeitDaten)
            {
                item.Calculated =
                    VerarbeitungsKennwerte.Calc_ZulässigeVerweilzeit_ThermischeSchädingung_Minuten
                        (item.ZulVerweilzeitVon, item.ZulVerweilzeitBis, MasseTempVon,
                         MasseTempBis, MasseTempGewählt);
            }

            ViewCalculierteVerweilZeitDaten?.Refresh();
        }

        /// <summary>
        /// Recomputes from the current stroke volume, cycle time, melt density, part mass, sprue
        /// factor and cavity count; whatever the calculator returns, null included, becomes
        /// Result_Verweilzeit.
        /// </summary>
        private void Calculation_Ohne_Berücksichtigung_TermischeSchädigung()
        {
            Result_Verweilzeit =
                VerarbeitungsKennwerte.Calc_Verweilzeit_Minuten(this.HubVolumen, this.Zykluszeit,
                                                                this.DichteDerSchmelze,
                                                                this.FormteilMasse, this.AngussMaterialzuschlagsFaktor, this.Fachzahl);
        }

        private void CmdSelectSgMaschine_Execute(object obj)
        {
            // The machine dialog returns the stroke volume of the chosen machine, or null.
            var hubvolumen = _iProjectViewModel.ShowSgMaschinenWindow(obj);

            // Without a stroke volume, the user is told to add it in their own data, and the
            // previous HubVolumen is kept.
            if (!hubvolumen.HasValue)
            {
                MessageBox.Show(Resources.Für_die_gewählte_Maschine_ist_das_Hubvolumen_nicht_angegeben__Im_Register__Verwaltung_eigener_Daten__können_Sie_die_Maschinendaten_als_eigene_Daten_übernehmen_und_entsprechend_ergänzen_,
                                Resources.Verweilzeitberechnung,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            HubVolumen = hubvolumen;
        }

        private void CmdShowCalcDichteDerSchmelzeWindow_Execute(object obj)
        {
            // A cancelled or empty result leaves the current melt density as it is.
            var returnValue = _iProjectViewModel.ShowCalcDichteDerSchmelzeWindow();

            if (returnValue.HasValue)
                DichteDerSchmelze = returnValue.Value;
        }

        private void SetDichteDerSchmelze(long? idPolymer, List<ZusatzStoffId_MasseAnteilProzent_Dichte_Dto> tuples)
        {
            try
            {
                // Without a polymer, or if no polymer is found, the density is set to null.
                var formStoff =
                    idPolymer is null ? null : _iProjectViewModel.GetFormstoff(idPolymer);

                double? db = null;

                if (formStoff != null)
                {
                    // Density comes from the specific volume in the melt state. With additives
                    // present, a mixture formula replaces it, and each mass percentage is turned
                    // into a fraction: 25 % becomes 0.25.
                    var specVo = formStoff.GetSpezVolumenImSchmelzzustand().Value;
                    db = VerarbeitungsKennwerte.Calc_DichteDerSchmelze(specVo);

                    if (tuples != null && tuples.Any())
                    {
                        db = VerarbeitungsKennwerte.Calc_DichteDerSchmelzeMitZusatzstoffen
                            (specVo, tuples.Select(m => new Tuple<double, double>(0.01 * m.MasseAnteilProzent, m.Dichte)).ToList());
                    }
                }

                // Any exception before this line skips the assignment, so the density keeps its
                // previous value.
                DichteDerSchmelze = db;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
