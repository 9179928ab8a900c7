/*
 * Lets the user define a filled plastic from a base polymer and a set of fillers with mass
 * percentages, and derives its water saturation concentration and base diffusion coefficient. Each
 * polymer setter, adding or removing a filler, and a changed share on an assigned filler call
 * CalculationValuesForOwnGefüllterKunststoff. That method first sums the fillers' mass fractions
 * weighted by their share factor and reduces the polymer's saturation concentration by that sum.
 * It then uses per-filler volume fractions to scale the polymer's diffusion coefficient. Results
 * are computed only while all five polymer values and at least one assigned filler are present,
 * and the accept command closes the window once both results exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Telvibex.Common.Wpf.Interfaces;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using PolCycleTime.Modules.SharedUi.ViewModels;
namespace PolCycleTime.Conditioning.Ui.ViewModels.WstManagement
{
    class GefüllteKunststoffeViewModel : BaseViewmodel
    {
        private readonly IInteractorUi _interactionUi;
        private readonly IWinHandling _iWinHandling;
        private readonly ILoggingService _loggingService;

        #region Konstruktoren
        public GefüllteKunststoffeViewModel(OwnCalculationInputData ownCalculationInputData, List<ZusatzStoff> zusatzStoffe,
            string language, IWinHandling iWinHandling)
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            _interactionUi = PrismServiceManager.Instance.Resolve<IInteractorUi>();
            _iWinHandling = iWinHandling;

            // Every filler passed in becomes a selectable item, all marked usable, in the order of
            // the given list.
            MöglicheZusatzstoffItems = new ObservableCollection<ZusatzstoffItemViewModel>();
            foreach (var item in zusatzStoffe)
            {
                MöglicheZusatzstoffItems.Add(new ZusatzstoffItemViewModel(language)
                {
                    DomainZusatzStoff = new DmZusatzStoff(item),
                    Useable = true,
                });
            }

            // Wenn die Eingabewerte in das maske übertragen werden sollen, zusatzstoffe ergänzen 
            // und vor allem auch die Eigenschaften im Model, sodass man die Einzeleigenschaften sieht ( statt der Shortcut Werte aus der DB )... 
            if (ownCalculationInputData != null)
            {
                // These setters already trigger recalculation, but CalculationPossible stays false
                // until fillers are assigned below, so nothing is computed yet.
                PolymerWassersättigungsKonzentration = ownCalculationInputData.WassersättigungsKonzentration;
                PolymerBasisDiffusionsKoeffizient = ownCalculationInputData.BasisDiffusionsKoeffizient;
                PolymerDichte = ownCalculationInputData.Dichte;
                PolymerWärmekapazität = ownCalculationInputData.VolumenBezogeneSpezWärmekapazität;
                PolymerWärmeleitzahl = ownCalculationInputData.Wärmeleitzahl;

                foreach (var item in ownCalculationInputData.ZusatzStoffanteile)
                {
                    // Keys without a filler of that Kuerzel are skipped. Matches take over the
                    // stored percentage and go straight into the assigned list, bypassing
                    // AddZusatzStoffToAssignedItems, so the recalculation happens once at the end
                    // of the constructor.
                    var foundItem = MöglicheZusatzstoffItems.FirstOrDefault(m => m.DomainZusatzStoff.ZusatzStoff.Kuerzel == item.Key);
                    if (foundItem != null)
                    {
                        foundItem.MasseAnteilProzent = item.Value;
                        CurrentAssignedZusatzstoffItemViewModels.Add(foundItem);
                    }
                }
            }
            // A changed share of an assigned filler recalculates, as adding or removing one does.
            foreach (var item in MöglicheZusatzstoffItems)
            {
                // Attached to every possible item, but it recalculates only while the item is in
                // the assigned list, so edits to unassigned fillers have no effect on the results.
                item.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(ZusatzstoffItemViewModel.MasseAnteilProzent) && CurrentAssignedZusatzstoffItemViewModels.Contains(item))
                        CalculationValuesForOwnGefüllterKunststoff();
                };
            }
            // Computes initial results for preloaded data; without assigned fillers it returns
            // without effect.
            CalculationValuesForOwnGefüllterKunststoff();
        }
        #endregion

        #region Fields
        private ICommand _cmdAccept;
        private double? _polymerBasisDiffusionsKoeffizient;
        private double? _polymerDichte;
        private double? _polymerWärmekapazität;
        private double? _polymerWärmeleitzahl;
        private double? _polymerWassersättigungsKonzentration;
        private double? _resultBasisDiffKoeffizient;
        private double? _resultWasserSättigungsKonzentration;
        #endregion


        #region Properties
        /// <summary>
        /// Berechnungen benötigen alle Werte
        /// </summary>
        public bool CalculationPossible
        {
            get
            {
                // All five polymer inputs must be set and at least one filler assigned;
                // filler-level values are checked later, during the calculation itself.
                if (PolymerWassersättigungsKonzentration.HasValue)
                    if (PolymerDichte.HasValue)
                        if (PolymerBasisDiffusionsKoeffizient.HasValue)
                            if (PolymerWärmekapazität.HasValue)
                                if (PolymerWärmeleitzahl.HasValue)
                                    if (CurrentAssignedZusatzstoffItemViewModels != null && CurrentAssignedZusatzstoffItemViewModels.Any())
                                        return true;

                return false;
            }
        }

        public ObservableCollection<ZusatzstoffItemViewModel> CurrentAssignedZusatzstoffItemViewModels { get; set; } = new ObservableCollection<ZusatzstoffItemViewModel>();
        /// <summary>
        /// Created lazily once; CanExecute reports whether inputs are complete and both results
        /// exist.
        /// </summary>
        public ICommand CmdAccept => _cmdAccept ??= new RelayCommand(CmdAccept_Execute, CmdAccept_CanExecute);

        /// <summary>
        /// kleiner Hack, auf diese weise kann ich auf das LIst pattern zugreifen ( Liste der Zugehörigen Polymere des aktuellen Fertigungsverfahrens)
        /// </summary>
        public List<string> DatabasePolymerKürzel
        {
            get
            {
                // Queries the polymer list again on every read; a null list from the interactor is
                // passed on as null.
                var currentDbMaterialList = _interactionUi.GetAllDbPolymerData();

                if (currentDbMaterialList == null)
                    return null;

                return currentDbMaterialList.Select(m => m.Bezeichnung).ToList();
            }
        }

        public ObservableCollection<ZusatzstoffItemViewModel> MöglicheZusatzstoffItems { get; set; }

        public double? PolymerBasisDiffusionsKoeffizient
        {
            get => _polymerBasisDiffusionsKoeffizient;
            set
            {
                // Each polymer setter also refreshes CalculationPossible and recomputes, so
                // changing one value in the view updates the results right away.
                SetField(ref _polymerBasisDiffusionsKoeffizient, value);
                OnPropertyChanged(nameof(CalculationPossible));
                CalculationValuesForOwnGefüllterKunststoff();
            }
        }
        public double? PolymerDichte
        {
            get => _polymerDichte;       
            set
            {
                SetField(ref _polymerDichte, value);
                OnPropertyChanged(nameof(CalculationPossible));
                CalculationValuesForOwnGefüllterKunststoff();
            }
        }

        public double? PolymerWärmekapazität
        {
            get => _polymerWärmekapazität;
            set
            {
                SetField(ref _polymerWärmekapazität, value);
                OnPropertyChanged(nameof(CalculationPossible));
                CalculationValuesForOwnGefüllterKunststoff();
            }
        }

        public double? PolymerWärmeleitzahl
        {
            get => _polymerWärmeleitzahl;
            set
            {
                SetField(ref _polymerWärmeleitzahl, value);
                OnPropertyChanged(nameof(CalculationPossible));
                CalculationValuesForOwnGefüllterKunststoff();
            }
        }
        public double? PolymerWassersättigungsKonzentration
        {
            get => _polymerWassersättigungsKonzentration;
            set
            {
                SetField(ref _polymerWassersättigungsKonzentration, value);
                OnPropertyChanged(nameof(CalculationPossible));
                CalculationValuesForOwnGefüllterKunststoff();
            }
        }

        /// <summary>
        /// Written through the setter only when clearing; the calculation writes the backing field
        /// directly and raises the notification itself.
        /// </summary>
        public double? ResultBasisDiffKoeffizient
        {
            get => _resultBasisDiffKoeffizient;
            set
            {
                SetField(ref _resultBasisDiffKoeffizient, value);
            }
        }
        public double? ResultWasserSättigungsKonzentration
        {
            get => _resultWasserSättigungsKonzentration;
            set
            {
                SetField(ref _resultWasserSättigungsKonzentration, value);
            }
        }

        #endregion

        #region Methods

        public void AddZusatzStoffToAssignedItems(ZusatzstoffItemViewModel item)
        {
            // The list does not reject duplicates: the same item added twice would count twice in
            // every sum below.
            CurrentAssignedZusatzstoffItemViewModels.Add(item);
            OnPropertyChanged(nameof(CalculationPossible));
            CalculationValuesForOwnGefüllterKunststoff();
        }

        /// <summary>
        /// holt das Db-Polymer 
        /// </summary>
        /// <param name="kürzel">Bezeichnung des Polymers</param>
        /// <returns>gefundenes Polymer oder null</returns>
        public ConditioningPolymer GetDbPolymerData(string kürzel)
        {
            if (string.IsNullOrWhiteSpace(kürzel))
                return null;

            // Ermittlung möglichen Polymere
            var currentDbMaterialList = _interactionUi.GetAllDbPolymerData();

            if (currentDbMaterialList == null)
                return null;

            // Compares the designation exactly, so case or spacing differences yield null; with
            // several equal designations the first one wins.
            return currentDbMaterialList.FirstOrDefault(m => m.Bezeichnung == kürzel);
        }

        public void RemoveZusatzstoffFromAssignedItems(ZusatzstoffItemViewModel item)
        {
            // Removing an item that is not assigned leaves the list unchanged but still notifies
            // and recalculates.
            CurrentAssignedZusatzstoffItemViewModels.Remove(item);
            OnPropertyChanged(nameof(CalculationPossible));
            CalculationValuesForOwnGefüllterKunststoff();
        }


        /// <summary>
        /// gilt für den GefülltenKunststoff
        /// </summary>
        /// <param name="polymerData">Daten des Basispolymers</param>
        public void SetInputValues(ConditioningPolymer polymerData)
        {
            if (polymerData == null)
                return;

            // Each assignment recomputes through its setter, so results are computed up to five
            // times and reflect all the new values only after the last line.
            PolymerWassersättigungsKonzentration = polymerData.WassersättigungsKonzentration;
            PolymerBasisDiffusionsKoeffizient = polymerData.BasisDiffusionsKoeffizient;
            PolymerWärmeleitzahl = polymerData.Wärmeleitzahl;
            PolymerWärmekapazität = polymerData.VolumenBezogeneSpezWärmekapazität;
            PolymerDichte = polymerData.Dichte;
        }

        /// <summary>
        /// Derives the filled coefficient as D_poly · (λ_eff / c_eff) / (λ_poly / c_poly), with
        /// λ_eff = λ_poly · ∏ (λ_n / λ_poly)^φ_n, c_eff = (1 − Σφ) · c_poly + Σ φ_n · c_n and φ_n
        /// from EinzelVolumenanteil. Example: if every filler had the polymer's conductivity and
        /// heat capacity, the product is 1, c_eff equals c_poly and the result is D_poly unchanged.
        /// </summary>
        private void CalcBasisDiffKoeffizient(double gesamtMasseanteilAnZusatzStoffen, double polymerDichte, double polymerWärmeleitzahl,
            double polymerBasisDiffusionsKoeffizient, double polymerWärmekapazität, out double? resultBasisDiffKoeffizient)
         {
            // Enumerable.Sum over nullable values skips nulls, so a filler whose volume fraction
            // comes out null adds nothing to this total.
            var gesamtVolumenanteilAnZusatzstoffen = CurrentAssignedZusatzstoffItemViewModels.Sum(m => EinzelVolumenanteil(m.DomainZusatzStoff.ZusatzStoff, polymerDichte,
               m.MasseAnteilProzent, gesamtMasseanteilAnZusatzStoffen));

            // und nun die Berechnung der endgültigen Ergebnisse
            // ===================================
            //  
            //  /                                                                                      \  /                   \
            // | (1- ∑Volumenanteile Zusatzst.) * Volumenbez. Spez. Wärmekap. Polymer  + ∑(n)(Vol.anteil Zusatzst.(n) * Volumenbez. Spez. Wärmekap. Zusatzst.(n))  | )|  | Wärmeleitzahl.Polymer |
            // |  ------------------------------------------------------------------------------------------------------------------------------------------------ |* |* |  ---------------------------------|
            //  \                                                                                      /  \                     \  /  Volumenbez. Spez. Wärmekap. Polymer   /

            // ∑(n)(Vol.anteil Zusatzst.(n) * Volumenbez. Spez. Wärmekap. Zusatzst.(n))
            var summeWärmekapazitätenZusatzstoffe = CurrentAssignedZusatzstoffItemViewModels.Sum(m =>
            {
                var eigenVolumen = EinzelVolumenanteil(m.DomainZusatzStoff.ZusatzStoff, polymerDichte, m.MasseAnteilProzent,
                    gesamtMasseanteilAnZusatzStoffen);
                // Each assigned filler needs a volumetric heat capacity here, because Value is
                // read without a check.
                var volumenbezogeneSpezWärmekapazität = m.VolumenbezogeneSpezWaermeKapazitaet.Value;

                return eigenVolumen * volumenbezogeneSpezWärmekapazität;
            });

            // WL_Polymer * ∏(n) [WL_Zusatzst.(n)/WL_Polymer]^(Vol.anteil Zusatzst.(n))
            // Wärmeleitzahl.Polymer und WL_Zusatzst
            var wärmenLeitZahlenTerm = polymerWärmeleitzahl *
                                        CurrentAssignedZusatzstoffItemViewModels.Aggregate(1.0, (acc, m) =>
                                        {
                                             var eigenVolumen= EinzelVolumenanteil(m.DomainZusatzStoff.ZusatzStoff, polymerDichte, m.MasseAnteilProzent,
                                                gesamtMasseanteilAnZusatzStoffen);

                                            // Needs a conductivity and a non-null volume fraction
                                            // for each filler. Example: λ_n / λ_poly = 4 with φ_n
                                            // = 0.5 gives a factor of 2, doubling the effective
                                            // conductivity.
                                            return acc * Math.Pow(m.Waermeleitzahl.Value/polymerWärmeleitzahl, eigenVolumen.Value);
                                        }
                                      );

                    // polymerWärmeleitzahl / polymerWärmekapazität 
            var quotientWlZuPolymerWärmekapazität = (polymerWärmeleitzahl)/ (polymerWärmekapazität);

            // (1 - ges_Vol.volumenanteil) * polymerWärmekapazität + ∑(Vol.anteil Zusatzst. * Wärmekap. Zusatzst.)
            var nennerBasisDiffKoeff = (1 - gesamtVolumenanteilAnZusatzstoffen) * polymerWärmekapazität + summeWärmekapazitätenZusatzstoffe;

            // Dividing by λ_poly / c_poly is multiplying by c_poly / λ_poly, so the result is the
            // base coefficient times the ratio of filled to unfilled λ/c.
            var resultVal = (wärmenLeitZahlenTerm / nennerBasisDiffKoeff) * polymerBasisDiffusionsKoeffizient / quotientWlZuPolymerWärmekapazität;

            resultBasisDiffKoeffizient = resultVal;
        }

        private bool CalculationValuesForOwnGefüllterKunststoff()
        {
            // With incomplete inputs the previous results keep their values and false is returned.
            if (!CalculationPossible)
                return false;

            // The out argument writes the backing field directly, bypassing the setter, so the
            // change notification is raised by hand on the next line; the diffusion result below
            // is handled the same way.
            CalcWasserSättigungsKonzentration(out var gesamtMasseanteilAnZusatzStoffen, out _resultWasserSättigungsKonzentration);
            OnPropertyChanged(nameof(ResultWasserSättigungsKonzentration));


            // The total mass fraction is null when any filler lacks a share factor or mass
            // percentage: then there is no result.
            if (!gesamtMasseanteilAnZusatzStoffen.HasValue)
            {
                // Goes through the setter so bound views and the accept command see the cleared
                // value.
                ResultBasisDiffKoeffizient = null;
                return false;
            }
            CalcBasisDiffKoeffizient(gesamtMasseanteilAnZusatzStoffen.Value, PolymerDichte.Value,
                PolymerWärmeleitzahl.Value, PolymerBasisDiffusionsKoeffizient.Value, PolymerWärmekapazität.Value,
                out _resultBasisDiffKoeffizient);
            OnPropertyChanged(nameof(ResultBasisDiffKoeffizient));

            return true;
        }


        private void CalcWasserSättigungsKonzentration(out double? gesamtMasseanteilAnZusatzStoffen, out double? resultWasserSättigungsKonzentration)
        {
            // alle Zusatzstoffe berechnen
            gesamtMasseanteilAnZusatzStoffen = CurrentAssignedZusatzstoffItemViewModels.Aggregate((double?)0, (summe, m) =>
            {
                // wenn es Eigenschaftszuordnung gibt, dann Eigenschaftszuordnung nehmen
                var anteilfaktorFürSättigungsfeuchteStoffEigenschaftszuordnung =
                    m.DomainZusatzStoff.GetStoffeigenschaftswertVon("AnteilfaktorFürSättigungsfeuchte");



                if (!(anteilfaktorFürSättigungsfeuchteStoffEigenschaftszuordnung.HasValue) || !m.MasseAnteilProzent.HasValue)
                    return null;

                return summe + anteilfaktorFürSättigungsfeuchteStoffEigenschaftszuordnung.Value
                        * m.MasseAnteilProzent.Value * 0.01;
            });

            // Example: a polymer saturation of 3.0 and a weighted total of 0.4 give 3.0 × 0.6 =
            // 1.8; a null total gives a null result.
            resultWasserSättigungsKonzentration =
                PolymerWassersättigungsKonzentration.Value *
                (1 - gesamtMasseanteilAnZusatzStoffen);
        }

        private bool CmdAccept_CanExecute(object obj)
        {
            // Accepting requires complete inputs and both results present.
            if (CalculationPossible)
                if (ResultWasserSättigungsKonzentration != null)
                    if (ResultBasisDiffKoeffizient != null)
                        return true;

            return false;
        }

        private void CmdAccept_Execute(object obj)
        {
            // Closes the hosting window, passing true; without a window handler nothing happens.
            _iWinHandling?.Close(true);
        }
        
        /// <summary>
        /// (g[Zusatzstoff] * Anteilfaktor[Zusatzstoff]) / (Dichte[Zusatzstoff] / Dichte[Polymer] * (1 - g[gesamt]) + g[gesamt])
        /// </summary>
        private double? EinzelVolumenanteil(ZusatzStoff zusatzStoff, double polymerDichte, double? masseAnteilZusatzStoffProzent, 
            double gesamtMasseanteilAnZusatzStoffen)
        {

            // Returns null without a filler or percentage; a missing share factor or density also
            // yields null through nullable arithmetic.
            if (zusatzStoff == null || !masseAnteilZusatzStoffProzent.HasValue)
                return null;

            // wenn es Eigenschaftszuordnung gibt, dann Eigenschaftszuordnung nehmen
            var anteilfaktorFürSättigungsfeuchteEigenschaftszuordnung = 
                Domain.DmZusatzStoff.GetStoffeigenschaftswertVon(zusatzStoff, "AnteilfaktorFürSättigungsfeuchte");
                                                    

            // Percent to fraction, e.g. 30 becomes 0.3.
            var gZusatzStoffProzent = masseAnteilZusatzStoffProzent * 0.01;


            var anteil1 = gZusatzStoffProzent * anteilfaktorFürSättigungsfeuchteEigenschaftszuordnung;

            var anteil2_1 = Domain.DmZusatzStoff.GetStoffeigenschaftswertVon(zusatzStoff, "Dichte")
                                                      / polymerDichte;
            var anteil2_2 = anteil2_1 * (1 - gesamtMasseanteilAnZusatzStoffen);
            var anteil2_3 = anteil2_2 + gesamtMasseanteilAnZusatzStoffen;

            // Example: 30 % with factor 1.0, a filler density twice the polymer's and a weighted
            // total of 0.3 give 0.3 / (2 × 0.7 + 0.3) = 0.3 / 1.7 ≈ 0.176.
            var binding = anteil1 / anteil2_3;

            return binding;
        }

        #endregion
    }
}
