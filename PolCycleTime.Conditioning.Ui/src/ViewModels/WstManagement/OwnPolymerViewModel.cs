/*
 * Edits a single polymer for the user's own material list. Each bound property reads and writes
 * straight through to the wrapped ConditioningPolymer and raises its change notification, so edits
 * land on whatever instance was passed in. The filled-polymer command opens a modal
 * GefüllteKunststoffeWindow seeded with the polymer's stored calculation inputs and the additive
 * data from IInteractorUi. On acceptance it writes the computed saturation concentration and
 * diffusion coefficient back and stores the new inputs. The OK command is enabled only for a
 * polymer that passes PolymerItem.IsValid, and merely fires OnOK, leaving closing and saving to
 * the owner.
 */
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.Views.WstManagement;
using PolCycleTime.Modules.SharedUi.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace PolCycleTime.Conditioning.Ui.ViewModels.WstManagement
{
    public class OwnPolymerViewModel : BaseViewmodel
    {
        #region Private Felder

        private readonly IInteractorUi _interactorUi;

        private ICommand _cmdCalculationGefülltePolymere;

        private ICommand _cmdOk;

        private ConditioningPolymer _polymer;
        #endregion Private Felder

        #region Public Konstruktoren

        public OwnPolymerViewModel(ConditioningPolymer polymer)
        {
            // Polymer is assigned first because PolymerBezeichnung and the other notified
            // properties read it; a null polymer makes those getters throw.
            Polymer = polymer;

            _interactorUi = PrismServiceManager.Instance.Resolve<IInteractorUi>();

            // This view model has no own BasisTemperatur property, so IsValid's BasisTemperatur
            // check depends on the value already in the polymer, unless a view binds it through
            // Polymer.
            NotifyPropertyChanged(m => PolymerBezeichnung);
            NotifyPropertyChanged(m => Polymer);
            NotifyPropertyChanged(m => AktivierungsEnergie);
            NotifyPropertyChanged(m => BasisDiffusionsKoeffizient);
            NotifyPropertyChanged(m => WassersättigungsKonzentration);
        }

        #endregion Public Konstruktoren

        #region Public Eigenschaften

        public int AktivierungsEnergie
        {
            get => _polymer.AktivierungsEnergie;
            set
            {
                _polymer.AktivierungsEnergie = value;
                NotifyPropertyChanged(m => AktivierungsEnergie);
            }
        }

        public double BasisDiffusionsKoeffizient
        {
            get => _polymer.BasisDiffusionsKoeffizient;
            set
            {
                _polymer.BasisDiffusionsKoeffizient = value;
                NotifyPropertyChanged(m => BasisDiffusionsKoeffizient);
            }
        }

        /// <summary>
        /// The command is created on first read and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand CmdCalculationGefülltePolymere =>
            _cmdCalculationGefülltePolymere ?? (_cmdCalculationGefülltePolymere = new RelayCommand(CmdCalculationGefülltePolymere_Execute));

        public ICommand CmdOk => _cmdOk ?? (_cmdOk = new RelayCommand(CmdOk_Execute, CmdOk_CanExecute));
        public Action OnOK { get; set; }

        public ConditioningPolymer Polymer
        {
            get => _polymer;
            set
            {
                _polymer = value;
                NotifyPropertyChanged(m => Polymer);
            }
        }
        public string PolymerBezeichnung
        {
            get => Polymer.Bezeichnung;
            set
            {
                Polymer.Bezeichnung = value;
                NotifyPropertyChanged(m => PolymerBezeichnung);
            }
        }
        public double WassersättigungsKonzentration
        {
            get => _polymer.WassersättigungsKonzentration;
            set
            {
                _polymer.WassersättigungsKonzentration = value;
                NotifyPropertyChanged(m => WassersättigungsKonzentration);
            }
        }

        #endregion Public Eigenschaften

        #region Private Methoden

        private void CmdCalculationGefülltePolymere_Execute(object obj)
        {
            var zusatzStoffeData = _interactorUi.GetZusatzstoffDaten();

            var window = new GefüllteKunststoffeWindow();

            // The dialog starts from the inputs saved by the previous calculation on this polymer,
            // together with the current additive list.
            var viewModel = new GefüllteKunststoffeViewModel(_polymer.OwnCalculationInputData, zusatzStoffeData, this.Language, window);
            window.Owner = Application.Current.MainWindow;

            window.DataContext = viewModel;

            window.IsModal = true;

            // ShowDialog returns a nullable bool; false or null counts as cancel and leaves the
            // polymer unchanged.
            if (window.ShowDialog().GetValueOrDefault())
            {
                // Both results are read with .Value, so an accepted dialog is expected to have
                // produced both. Setting them through the properties raises the change
                // notifications.
                WassersättigungsKonzentration = viewModel.ResultWasserSättigungsKonzentration.Value;
                BasisDiffusionsKoeffizient = viewModel.ResultBasisDiffKoeffizient.Value;

                // The previous input data is replaced by a new object. Additive shares are stored
                // as pairs of the additive's Kuerzel and its mass percentage, so reopening the
                // dialog starts from these values.
                _polymer.OwnCalculationInputData = new OwnCalculationInputData
                {
                    BasisDiffusionsKoeffizient = viewModel.PolymerBasisDiffusionsKoeffizient,
                    WassersättigungsKonzentration = viewModel.PolymerWassersättigungsKonzentration,
                    Dichte = viewModel.PolymerDichte,
                    VolumenBezogeneSpezWärmekapazität = viewModel.PolymerWärmekapazität,
                    Wärmeleitzahl = viewModel.PolymerWärmeleitzahl,
                    ZusatzStoffanteile = viewModel.CurrentAssignedZusatzstoffItemViewModels.Select(m => new KeyValuePair<string, double>(m.DomainZusatzStoff.ZusatzStoff.Kuerzel, m.MasseAnteilProzent.Value)).ToList()
                };
            }
        }

        private bool CmdOk_CanExecute(object obj)
        {
            // The blank-name test is repeated inside IsValid; a null polymer fails here without
            // reaching it.
            return !string.IsNullOrWhiteSpace(_polymer?.Bezeichnung) && PolymerItem.IsValid(_polymer);
        }

        private void CmdOk_Execute(object obj)
        {
            // Without a subscriber, OK does nothing.
            OnOK?.Invoke();
        }


        #endregion Private Methoden
    }
}
