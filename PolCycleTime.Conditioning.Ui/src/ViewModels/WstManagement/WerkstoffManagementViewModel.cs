/*
 * Manages the user's own polymer list as an ObservableCollection of OwnPolymerViewModel. The
 * collection is rebuilt from whatever list IInteractorUi returns after each add, edit or delete.
 * Editing works on a JsonHelper clone in a modal OwnPolymerEditWindow. Only after OK does it fix
 * BasisTemperatur at 23 and hand the copy, plus the original name, to the interactor. Deleting
 * asks for confirmation first, defaulting to No. The filled-plastics calculation is opened through
 * the interactor, and its command is disabled while such a window is visible.
 */
using Telvibex.Common;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using Telvibex.Common.Wpf.Helper;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.Views.WstManagement;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PolCycleTime.Conditioning.Ui.ViewModels.WstManagement
{
    public class WerkstoffManagementViewModel : BaseViewmodel
    {
        #region Private Felder

        private readonly IInteractorUi _interactionUi;

        private ICommand _cmdAddPolymer;
        private ICommand _cmdBerechnungenGefüllteKunststoffe;
        private ICommand _cmdDeletePolymer;
        private ICommand _cmdEditPolymer;

        private ObservableCollection<OwnPolymerViewModel> _polymerViewModels =
            new ObservableCollection<OwnPolymerViewModel>();

        #endregion Private Felder

        #region KONSTRUKTOREN

        public WerkstoffManagementViewModel(List<ConditioningPolymer> ownWerkstoffDaten)
        {
            // Any exception from resolving the service or building the list is swallowed. That
            // leaves _interactionUi null or the list partly filled.
            try
            {
                _interactionUi = PrismServiceManager.Instance.Resolve<IInteractorUi>();

                UpdatePolymerViewModels(ownWerkstoffDaten);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This constructor leaves _interactionUi null. EditOwnPolymer still runs: the ?. call
        /// yields null, and UpdatePolymerViewModels(null) then clears the list.
        /// </summary>
        public WerkstoffManagementViewModel()
        {
        }

        #endregion KONSTRUKTOREN

        #region Public Eigenschaften
        /// <summary>
        /// Each command is created on first read and then cached.
        /// </summary>
        public ICommand CmdAddPolymer => _cmdAddPolymer ?? (_cmdAddPolymer = new RelayCommand(CmdAddPolymer_Execute, CmdAddPolymer_CanExecute));
        public ICommand CmdBerechnungenGefüllteKunststoffe => _cmdBerechnungenGefüllteKunststoffe ?? (_cmdBerechnungenGefüllteKunststoffe = new RelayCommand(CmdBerechnungenGefüllteKunststoffe_Execute, CmdBerechnungenGefüllteKunststoffe_CanExecute));
        public ICommand CmdDeletePolymer => _cmdDeletePolymer ?? (_cmdDeletePolymer = new RelayCommand(CmdDeletePolymer_Execute));
        public ICommand CmdEditPolymer => _cmdEditPolymer ?? (_cmdEditPolymer = new RelayCommand(CmdEditPolymer_Execute));

        #endregion Public Eigenschaften

        #region Public Methode

        public ObservableCollection<OwnPolymerViewModel> PolymerViewModels=> _polymerViewModels;

        public void EditOwnPolymer(ConditioningPolymer polymer)
        {
            // The dialog writes straight into the object it gets, so it is given the clone. The
            // original keeps supplying its previous Bezeichnung even if the name is changed in the
            // dialog.
            var polymerCopy = JsonHelper.Clone(polymer, null);
            var window = new OwnPolymerEditWindow();
            var viewModel = new OwnPolymerViewModel(polymerCopy);

            window.DataContext = viewModel;
            window.Owner = WindowsHelper.GetCurrentFirstActiveWindow();
            // OnOK sets DialogResult to true and closes the window, which makes ShowDialog return
            // true. Closing any other way returns false, and the clone is dropped.
            viewModel.OnOK += new Action(() =>
            {
                window.DialogResult = true;
                window.Close();
            });
            if (window.ShowDialog().GetValueOrDefault())
            {
                // BasisTemperatur is forced to 23 before saving, overriding whatever the copy
                // held.
                polymerCopy.BasisTemperatur = 23;

                string error = null;
                // Any error text comes back through the out parameter and is shown in a message
                // box. The collection is still rebuilt from the returned list, and a null result
                // clears it.
                var polymers = _interactionUi?.EditedOwnPolymer(polymerCopy, polymer.Bezeichnung, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(error, Telvibex.Common.Language.Properties.Resources.Fehler, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                UpdatePolymerViewModels(polymers);
            }
        }
        public void UpdatePolymerViewModels(List<ConditioningPolymer> polymers)
        {
            // The collection is cleared and refilled instead of diffed, so every entry is a new
            // view model. A null list leaves the collection empty.
            _polymerViewModels.Clear();
            if(polymers != null)
            {
                foreach (var polymer in polymers)
                {
                    var optModel = new OwnPolymerViewModel(polymer);
                    _polymerViewModels.Add(optModel);
                }
            }
        }

    

        #endregion Public Methode

        #region Private Methoden
        private bool CmdAddPolymer_CanExecute(object obj)
        {
            return true;
        }

        private void CmdAddPolymer_Execute(object obj)
        {
            // A null result means nothing was added, and the current list is kept.
            var polymers = UiHelper.InputAndAddOwnPolymer(_interactionUi);

            if(polymers != null)
            {
                UpdatePolymerViewModels(polymers);
            }
        }

        private bool CmdBerechnungenGefüllteKunststoffe_CanExecute(object obj)
        {
            // A null answer from the helper counts as no visible window, so the command stays
            // enabled.
            return !WindowsHelper.IsOwnedWindowVisible<GefüllteKunststoffeWindow>().GetValueOrDefault();
        }

        private void CmdBerechnungenGefüllteKunststoffe_Execute(object obj)
        {
            _interactionUi.ShowTheWindow_BerechnungenGefüllteKunststoffe();
        }

        private void CmdDeletePolymer_Execute(object obj)
        {
            // Any parameter that is not an OwnPolymerViewModel, including null, ends the command
            // silently.
            if (!(obj is OwnPolymerViewModel optVM))
            {
                return;
            }

            var polymer = obj==null ? null : (optVM)?.Polymer;
            if (polymer == null)
            {
                return;
            }

            // The dialog defaults to No, and anything other than Yes cancels the deletion.
            var result = MessageBox.Show(Resources.Wollen_Sie_den_Eintrag_wirklich_löschen_, Resources.eigene_Polymer_Daten_löschen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            // The list is rebuilt from what the interactor returns after deleting; a null result
            // clears it.
            var polymers = _interactionUi.DeleteOwnPolymer(polymer, out string error);
            UpdatePolymerViewModels(polymers);
        }

        private void CmdEditPolymer_Execute(object obj)
        {
            // The bound item's polymer is passed as is; EditOwnPolymer clones it before any
            // change.
            var polymer = obj == null ? null : (obj as OwnPolymerViewModel)?.Polymer;
            this.EditOwnPolymer(polymer);
        }

        #endregion Private Methoden
    }
}
