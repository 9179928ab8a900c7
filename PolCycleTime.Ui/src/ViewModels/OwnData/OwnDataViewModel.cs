/*
 * Holds the user's own machine, polymer and additive entries as three observable lists of item
 * view models, and keeps them in step with Prism events. The constructor subscribes to six events.
 * The three list events replace a whole collection. The three data events update the one entry
 * whose Designation matches, in place. Add commands hand the work to CycleTimeGuiManager. Delete
 * commands ask for confirmation, delete through InteractorCycleTime and publish the remaining
 * list, which comes back through this instance's own subscription and rebuilds the collection.
 * Edit commands rebuild the collection straight from the list the manager returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Telvibex.MVVM;
using Telvibex.Common.Wpf.Helper;
using Telvibex.LoggingService;
using Prism.Events;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using PolCycleTime.Ui.ItemViewModels;
using PolCycleTime.Ui.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.Ui.ViewModels.OwnData
{
    public class OwnDataViewModel : BaseViewmodel
    {
        /// <summary>
        /// Resolved once in the constructor and shared by the subscriptions, by the delete commands
        /// that publish, and by the add and edit calls that pass it on to CycleTimeGuiManager.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The three collections are created once and never reassigned; they are only cleared and
        /// refilled, so views bound to them keep the same instance.
        /// </summary>
        private ObservableCollection<OwnSgMaschineViewModel> _maschineItems = new ObservableCollection<OwnSgMaschineViewModel>();
        private ObservableCollection<OwnPolymerViewModel> _polymerItems = new ObservableCollection<OwnPolymerViewModel>();
        private ObservableCollection<OwnZusatzstoffViewModel> _zusatzstoffItems = new ObservableCollection<OwnZusatzstoffViewModel>();
        /// <summary>
        /// Each command field stays null until its property is first read; the RelayCommand created
        /// then is reused for the life of the view model.
        /// </summary>
        private ICommand _cmdAddPolymer;
        private ICommand _cmdAddSgMaschine;
        private ICommand _cmdAddZusatzstoff;
        private ICommand _cmdDeleteMaschine;
        private ICommand _cmdDeletePolymer;

        private ICommand _cmdDeleteZusatzstoff;
        private ICommand _cmdEditMaschine;
        private ICommand _cmdEditPolymer;
        private ICommand _cmdEditZusatzstoff;

        public OwnDataViewModel()
        {
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            // The null-conditional skips the subscription if GetEvent yields null. With Prism's
            // default thread option, each handler runs on the thread that publishes, so the
            // collections change on that thread.
            _eventAggregator.GetEvent<OwnPolymerListChanged>()?.Subscribe(OnOwnPolymerListChanged);
            _eventAggregator.GetEvent<OwnPolymerDataChanged>()?.Subscribe(OnOwnPolymerDataChanged);
            _eventAggregator.GetEvent<OwnZusatzstoffDataChanged>()?.Subscribe(OnOwnZusatzstoffDataChanged);
            _eventAggregator.GetEvent<OwnZusatzstoffListChanged>()?.Subscribe(OnOwnZusatzstoffListChanged);
            _eventAggregator.GetEvent<OwnSgMaschineDataChanged>()?.Subscribe(OnOwnMaschineDataChanged);
            _eventAggregator.GetEvent<OwnSgMaschineListChanged>()?.Subscribe(OnOwnMaschineListChanged);
        }

        public ICommand CmdAddPolymer => _cmdAddPolymer ?? (_cmdAddPolymer = new RelayCommand(CmdAddPolymer_Execute));

        public ICommand CmdAddSgMaschine => _cmdAddSgMaschine ?? (_cmdAddSgMaschine = new RelayCommand(CmdAddSgMaschine_Execute));

        public ICommand CmdAddZusatzstoff => _cmdAddZusatzstoff ?? (_cmdAddZusatzstoff = new RelayCommand(CmdAddZusatzstoff_Execute));

        public ICommand CmdDeleteMaschine => _cmdDeleteMaschine ?? (_cmdDeleteMaschine = new RelayCommand(CmdDeleteMaschine_Execute));

        public ICommand CmdDeletePolymer => _cmdDeletePolymer ?? (_cmdDeletePolymer = new RelayCommand(CmdDeletePolymer_Execute));

        public ICommand CmdDeleteZusatzstoff => _cmdDeleteZusatzstoff ?? (_cmdDeleteZusatzstoff = new RelayCommand(CmdDeleteZusatzstoff_Execute));

        public ICommand CmdEditMaschine => _cmdEditMaschine ?? (_cmdEditMaschine = new RelayCommand(CmdEditMaschine_Execute));

        public ICommand CmdEditPolymer => _cmdEditPolymer ?? (_cmdEditPolymer = new RelayCommand(CmdEditPolymer_Execute));

        public ICommand CmdEditZusatzstoff => _cmdEditZusatzstoff ?? (_cmdEditZusatzstoff = new RelayCommand(CmdEditZusatzstoff_Execute));

        public ObservableCollection<OwnSgMaschineViewModel> MaschineItems => _maschineItems;

        public ObservableCollection<OwnPolymerViewModel> PolymerItems => _polymerItems;

        public ObservableCollection<OwnZusatzstoffViewModel> ZusatzstoffItems => _zusatzstoffItems;

        public void UpdateMaschine(SgMaschine maschine)
        {
            // Entries are matched by Designation. No match leaves everything unchanged.
            // SingleOrDefault throws InvalidOperationException if two entries share a designation.
            var maschineItem = _maschineItems.SingleOrDefault(m => m.Maschine.Designation == maschine.Designation);
            if (maschineItem != null)
            {
                // Copies the incoming values into the existing domain object instead of swapping
                // it, so the item view model keeps its reference; the following notification makes
                // bindings on Maschine re-read it.
                maschineItem.Maschine.UpdateMembers(maschine);
                maschineItem.NotifyPropertyChanged(m => maschineItem.Maschine);
            }
        }

        public void UpdateMaschinen(System.Collections.Generic.List<SgMaschine> maschinen)
        {
            // Every old item view model is discarded and new ones are built from the payload; a
            // null list leaves the collection empty. Example: 3 entries shown, a payload of 2
            // machines gives 2 fresh entries.
            _maschineItems.Clear();
            maschinen?.ForEach(m =>
            {
                var item = new OwnSgMaschineViewModel(m);
                _maschineItems.Add(item);
            });
        }

        public void UpdatePolymer(DmPolymer polymer)
        {
            var polymerItem = _polymerItems.SingleOrDefault(m => m.Polymer.Designation == polymer.Designation);
            if (polymerItem != null)
            {
                polymerItem.Polymer.UpdateMembers(polymer);
                polymerItem.NotifyPropertyChanged(m => polymerItem.Polymer);
            }
        }

        public void UpdatePolymers(System.Collections.Generic.List<DmPolymer> polymers)
        {
            _polymerItems.Clear();
            polymers?.ForEach(p =>
            {
                var pi = new OwnPolymerViewModel(p);
                _polymerItems.Add(pi);
            });
        }

        public void UpdateZusatzstoff(Additive additive)
        {
            var zusatzstoffItem = _zusatzstoffItems.SingleOrDefault(m => m.Zusatzstoff.Designation == additive.Designation);
            if (zusatzstoffItem != null)
            {
                zusatzstoffItem.Zusatzstoff.UpdateMembers(additive);
                zusatzstoffItem.NotifyPropertyChanged(m => zusatzstoffItem.Zusatzstoff);
            }
        }

        public void UpdateZusatzstoffe(System.Collections.Generic.List<Additive> zusatzstoffe)
        {
            _zusatzstoffItems.Clear();
            zusatzstoffe?.ForEach(z =>
            {
                var zi = new OwnZusatzstoffViewModel(z);
                _zusatzstoffItems.Add(zi);
            });
        }
        private void CmdAddPolymer_Execute(object obj)
        {
            // Passes the event aggregator on to the manager; this method does not change
            // PolymerItems itself.
            CycleTimeGuiManager.InputAndAddOwnPolymer(InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
        }

        private void CmdAddSgMaschine_Execute(object obj)
        {
            CycleTimeGuiManager.InputAndAddOwnSgMaschine(InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
        }

        private void CmdAddZusatzstoff_Execute(object obj)
        {
            CycleTimeGuiManager.InputAndAddOwnZusatzstoff(InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
        }

        private void CmdDeleteMaschine_Execute(object obj)
        {
            // The as-cast yields null when the command parameter is not an OwnSgMaschineViewModel.
            var maschine = (obj as OwnSgMaschineViewModel)?.Maschine;
            // No is the default button, and only a Yes answer goes on to delete; the dialog is
            // owned by the current first active window.
            if (MessageBox.Show(WindowsHelper.GetCurrentFirstActiveWindow(), Resources.Wollen_Sie_den_Eintrag_wirklich_löschen_, Resources.Eintrag_löschen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }

            // The interactor returns the remaining machines. Publishing them reaches this
            // instance's OnOwnMaschineListChanged, which rebuilds MaschineItems, and also any
            // other subscriber, such as an initialised SgmMaschinenViewModel.
            var maschinen = InteractorCycleTime.Instance.DeleteOwnMaschine(maschine);
            _eventAggregator.GetEvent<OwnSgMaschineListChanged>().Publish(maschinen);
        }

        private void CmdDeletePolymer_Execute(object polymerItem)
        {
            var polymer = (polymerItem as OwnPolymerViewModel)?.Polymer;
            // The interactor's validity check runs before the confirmation dialog, so a refused
            // deletion never asks the user to confirm. Its info text is formatted into the error
            // message, and nothing is deleted.
            if (!InteractorCycleTime.Instance.DataAreValidToDelete(polymer, out var info))
            {
                MessageBox.Show(WindowsHelper.GetCurrentFirstActiveWindow(), string.Format(Resources.Es_ist_ein_Fehler_aufgetreten_MitInfo, info), Resources.eigene_Polymer_Daten_löschen, MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return;
            }

            if (MessageBox.Show(WindowsHelper.GetCurrentFirstActiveWindow(), Resources.Wollen_Sie_den_Eintrag_wirklich_löschen_, Resources.Eintrag_löschen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }


            var polymers = InteractorCycleTime.Instance.DeleteOwnPolymer(polymer);
            _eventAggregator.GetEvent<OwnPolymerListChanged>().Publish(polymers);
        }

        private void CmdDeleteZusatzstoff_Execute(object zusatzstoffItem)
        {
            var zusatzstoff = (zusatzstoffItem as OwnZusatzstoffViewModel)?.Zusatzstoff;
            // Same order as for polymers: validity check first, then confirmation, then delete and
            // publish the remaining list.
            if (!InteractorCycleTime.Instance.DataAreValidToDelete(zusatzstoff, out var info))
            {
                MessageBox.Show(WindowsHelper.GetCurrentFirstActiveWindow(), string.Format(Resources.Es_ist_ein_Fehler_aufgetreten_MitInfo, info), Resources.eigene_Zusatzstoff_Daten_löschen, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (MessageBox.Show(WindowsHelper.GetCurrentFirstActiveWindow(), Resources.Wollen_Sie_den_Eintrag_wirklich_löschen_, Resources.Eintrag_löschen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }


            var zusatzstoffe = InteractorCycleTime.Instance.DeleteOwnZusatzstoff(zusatzstoff);
            _eventAggregator.GetEvent<OwnZusatzstoffListChanged>().Publish(zusatzstoffe);
        }
        private void CmdEditMaschine_Execute(object obj)
        {
            // The manager returns the updated list, or null, in which case MaschineItems is left
            // as it is. A non-null result replaces every item view model, so references held to
            // the old entries are no longer in the collection.
            var maschinen = CycleTimeGuiManager.EditOwnMaschine((obj as OwnSgMaschineViewModel)?.Maschine, InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
            if (maschinen != null)
            {
                UpdateMaschinen(maschinen);
            }
        }

        private void CmdEditPolymer_Execute(object polymerItem)
        {
            var polymers = CycleTimeGuiManager.EditOwnPolymer((polymerItem as OwnPolymerViewModel)?.Polymer, InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
            if (polymers != null)
            {
                UpdatePolymers(polymers);
            }
        }

        private void CmdEditZusatzstoff_Execute(object zusatzstoffItem)
        {
            var zusatzstoffe = CycleTimeGuiManager.EditOwnZusatzstoff((zusatzstoffItem as OwnZusatzstoffViewModel)?.Zusatzstoff, InteractorCycleTime.Instance.CycleTimeInteractorUi, _eventAggregator);
            if (zusatzstoffe != null)
            {
                UpdateZusatzstoffe(zusatzstoffe);
            }
        }

        /// <summary>
        /// The event handlers only forward their payload to the public update methods, so events
        /// and direct calls go through the same code.
        /// </summary>
        private void OnOwnMaschineDataChanged(SgMaschine maschine)
        {
            UpdateMaschine(maschine);
        }

        private void OnOwnMaschineListChanged(System.Collections.Generic.List<SgMaschine> payLoad)
        {
            UpdateMaschinen(payLoad);
        }

        private void OnOwnPolymerDataChanged(DmPolymer polymer)
        {
            UpdatePolymer(polymer);
        }

        private void OnOwnPolymerListChanged(System.Collections.Generic.List<DmPolymer> payLoad)
        {
            UpdatePolymers(payLoad);
        }

        private void OnOwnZusatzstoffDataChanged(Additive additive)
        {
            UpdateZusatzstoff(additive);
        }

        private void OnOwnZusatzstoffListChanged(System.Collections.Generic.List<Additive> payLoad)
        {
            UpdateZusatzstoffe(payLoad);
        }
    }
}
