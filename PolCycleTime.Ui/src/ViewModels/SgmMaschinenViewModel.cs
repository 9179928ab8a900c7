/*
 * Lists every machine from CycleTimeGuiManager.AlleSgMaschinen through the default collection view
 * of one observable collection, filtered by search text and an own-machines flag. Init must run
 * first: it moves itself onto the UI dispatcher, subscribes to the own-machine events and fills
 * the list. Either event reloads the full list. The selection command stores the chosen item and
 * closes the hosting window through IWinHandling, so the caller can read SelectedMaschineItem
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Telvibex.Common.Wpf.Interfaces;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Prism.Events;
using PolCycleTime.Domain;
using PolCycleTime.Ui.ItemViewModels;
using PolCycleTime.Ui.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.Ui.ViewModels
{
    public class SgmMaschinenViewModel : BaseViewmodel
    {
        private readonly ILoggingService _loggingService;
        private readonly IWinHandling _winHandling;
        /// <summary>
        /// Never reassigned, because SgMaschinenView is taken from this exact instance in the
        /// constructor.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SgMaschineItemViewModel> _sgmMaschineItems = new System.Collections.ObjectModel.ObservableCollection<SgMaschineItemViewModel>();
        private System.Windows.Input.ICommand _cmdSgMaschineSelected;
        private string _searchText;
        private bool _selectable;
        private SgMaschineItemViewModel _selectedMaschineItem;
        private bool _showOnlyOwnMaschines;

        public SgmMaschinenViewModel(IWinHandling winHandling)
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            _winHandling = winHandling;

            // GetDefaultView returns the view WPF shares for this collection, so the filter set
            // here also applies to controls bound directly to SgmMaschineItems.
            SgMaschinenView = CollectionViewSource.GetDefaultView(_sgmMaschineItems);
        }

        public ICommand CmdSgMaschineSelected => _cmdSgMaschineSelected ?? (_cmdSgMaschineSelected = new RelayCommand(CmdSgMaschineSelected_Execute, CmdSgMaschineSelected_CanExecute));

        public string SearchText
        {
            get => _searchText;
            set
            {
                SetField(ref _searchText, value);
                // The filter is rebuilt on every assignment, using the new text and the current
                // own-only flag.
                FilterData(_searchText, _showOnlyOwnMaschines);
            }
        }

        public ICollectionView SgMaschinenView { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<SgMaschineItemViewModel> SgmMaschineItems => _sgmMaschineItems;

        public bool Selectable
        {
            get => _selectable;
            set => SetField(ref _selectable, value);
        }

        public SgMaschineItemViewModel SelectedMaschineItem
        {
            get => _selectedMaschineItem;
            set => SetField(ref _selectedMaschineItem, value);
        }

        public bool ShowOnlyOwnMaschines
        {
            get => _showOnlyOwnMaschines;
            set
            {
                SetField(ref _showOnlyOwnMaschines, value);
                FilterData(_searchText, _showOnlyOwnMaschines);
            }
        }

        /// <summary>
        /// Replaces the view's Filter with a closure over both arguments and refreshes. The text
        /// match is case-insensitive and checks HerstellerName or Bezeichnung. Example: "ab" with
        /// only-own set keeps an own machine from maker "XABY" and drops a non-own one with the
        /// same maker.
        /// </summary>
        public void FilterData(string filterText, bool showOnlyOwnMaschines)
        {
            try
            {
                // Null, empty or whitespace text drops the text test, leaving only the own-machine
                // test.
                if (string.IsNullOrWhiteSpace(filterText))
                {
                    SgMaschinenView.Filter = item =>
                    {
                        var sgMaschineItemViewModel = item as SgMaschineItemViewModel;
                        if (sgMaschineItemViewModel == null)
                        {
                            return false;
                        }

                        return !showOnlyOwnMaschines || sgMaschineItemViewModel.IsOwnMaschine;
                    };
                }
                else
                {
                    SgMaschinenView.Filter = item =>
                    {
                        var sgMaschineItemViewModel = item as SgMaschineItemViewModel;
                        if (sgMaschineItemViewModel == null)
                        {
                            return false;
                        }

                        return (sgMaschineItemViewModel.HerstellerName.ToLower().Contains(filterText.ToLower()) ||
                                sgMaschineItemViewModel.Maschine.Bezeichnung.ToLower().Contains(filterText.ToLower())) &&
                               (!showOnlyOwnMaschines || sgMaschineItemViewModel.IsOwnMaschine);
                    };
                }

                // Refresh re-applies the new filter to the items now in the collection. Exceptions
                // raised while setting or refreshing the filter are logged, not thrown.
                SgMaschinenView.Refresh();
            }
            catch (Exception e)
            {
                _loggingService?.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + @": " + e.Message);
            }
        }

        public void Init()
        {
            try
            {
                var dispatcher = Application.Current.Dispatcher;
                // Called off the UI thread, Init re-invokes itself synchronously on the dispatcher
                // and returns, so the subscriptions and collection changes happen on the UI
                // thread.
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(DispatcherPriority.Normal, new Action(Init));
                    return;
                }

                var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<OwnSgMaschineListChanged>().Subscribe(OnOwnMaschinesChanged);
                eventAggregator.GetEvent<OwnSgMaschineDataChanged>().Subscribe(OnOwnMaschineDataChanged);
                UpdateSgMaschineList();
            }
            catch (Exception e)
            {
                _loggingService?.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + @": " + e.Message);
            }
        }

        private bool CmdSgMaschineSelected_CanExecute(object obj)
        {
            // The command is enabled only while Selectable is true.
            return _selectable;
        }

        private void CmdSgMaschineSelected_Execute(object obj)
        {
            // Direct cast: the parameter must be an SgMaschineItemViewModel or null. The item is
            // stored before Close(true), so it is already set when the window closes.
            SelectedMaschineItem = (SgMaschineItemViewModel)obj;
            _winHandling?.Close(true);
        }

        /// <summary>
        /// Both handlers ignore their payload and reload the full list from CycleTimeGuiManager.
        /// </summary>
        private void OnOwnMaschineDataChanged(SgMaschine obj)
        {
            UpdateSgMaschineList();
        }

        private void OnOwnMaschinesChanged(System.Collections.Generic.List<SgMaschine> obj)
        {
            UpdateSgMaschineList();
        }

        private void UpdateSgMaschineList()
        {
            // Clearing and re-adding keeps the same collection instance, so the view and its
            // current Filter stay attached and apply to the re-added items.
            _sgmMaschineItems.Clear();
            CycleTimeGuiManager.Instance.AlleSgMaschinen.ForEach(m => { _sgmMaschineItems.Add(m); });

            OnPropertyChanged(nameof(SgmMaschineItems));
        }
    }
}
