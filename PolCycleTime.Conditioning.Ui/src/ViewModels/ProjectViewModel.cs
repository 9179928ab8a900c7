/*
 * Wraps one conditioning project for a WPF form by reading and writing its values directly on the
 * project object and raising change notifications for the bound properties. It also manages the
 * list of climate records, the list of default and own polymers, and the geometry edit and delete
 * commands. Changes leave the view model in three ways: through the delegates
 * OnProjectPropertyChanged and OnGeometrieChanged, through the event aggregator when results are
 * published, and through the dependent-properties provider. Every PropertyChanged of this view
 * model is forwarded to that provider, and the provider's hint texts return as Notes. Before
 * SetProjectRef is called on an outdoor-climate project, the host must assign
 * OnGetFirstKoeppenKürzelById.
 */
using Telvibex.Common.Language;
using Telvibex.Common.Provider;
using Telvibex.DataModel.Core.Climate;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using Newtonsoft.Json;
using Prism.Events;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.PrismEvents;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi;
using PolCycleTime.Modules.SharedUi.Views.Geometrien;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PolCycleTime.Conditioning.Ui.ViewModels 
{
    /// <summary>
    /// Holds the bindable project state and forwards edits to whoever registered through
    /// RegisterForProjectChangedActions or assigned the delegates.
    /// </summary>
    public class ProjectViewModel : BaseViewmodel
    {
        private ObservableCollection<TeilGeometrieItem> _geometrieItems = new ObservableCollection<TeilGeometrieItem>();
        private readonly List<KlimaDataItem> _klimaDataItems = new List<KlimaDataItem>();
        private readonly ObservableCollection<PolymerItem> _polymerItems = new ObservableCollection<PolymerItem>();
        /// <summary>
        /// Set only from the selected outdoor climate record's conversion factor, not stored in the
        /// project.
        /// </summary>
        private System.Nullable<double> _basispunktLuftfeuchte;
        private ICommand _cmdDeleteGeometrie;
        private ICommand _cmdEditGeometrie;
        private ICommand _cmdSelectFreiluftKlima;
        private Brush _klimazonenBrush = SystemColors.ControlBrush;
        private System.Nullable<double> _mittlererWassergehaltVorschlag;
        private string _notes;
        private ConditioningProject _project;
        /// <summary>
        /// Gates PublishTheProjectResults, so a host can compute results without broadcasting them.
        /// </summary>
        private bool _projectResultsEventPublishingEnabled = true;
        private PolymerItem _selectedPolymerItem;
        private readonly ILoggingService _loggingService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Receives every property name raised here and reports hint texts back through OnHinweise.
        /// </summary>
        private IDependendPropertiesProvider _dependendPropertiesProvider;

        /// <summary>
        /// Setting TypeOfKonditionierung here forces the passed project to the climate-cabinet type
        /// and clears its climate id and mean water content. Because the climate items are created
        /// afterwards, there is nothing to deselect at that point. Any exception is only logged,
        /// and the logger is null if resolving it failed.
        /// </summary>
        public ProjectViewModel(ConditioningProject project, List<KlimaDaten> alleKlimaDaten, List<ConditioningPolymer> defaultPolymers, List<ConditioningPolymer> ownPolymers, string language) : base(language)
        {
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
                _dependendPropertiesProvider = PrismServiceManager.Instance.Resolve<IDependendPropertiesProvider>();
                
                // Unsubscribing before subscribing keeps exactly one handler attached.
                _dependendPropertiesProvider.OnHinweise -= OnHinweiseChanged;
                _dependendPropertiesProvider.OnHinweise += OnHinweiseChanged;

                PropertyChanged -= HandlerPropertyChanged;
                PropertyChanged += HandlerPropertyChanged; 
                
                _project = project;
                KlimazonenBrush = Brushes.Transparent;

                TypeOfKonditionierung = ConditioningProject.ETypeOfKonditionierung.Konditionierung_Klimaschrank;

                CreateKlimaDataItems(alleKlimaDaten, language);
                // Default polymers are added first and own polymers after them, each group sorted
                // by Bezeichnung.
                CreatePolymerItems(defaultPolymers.OrderBy(m => m.Bezeichnung).ToList(), false);
                CreatePolymerItems(ownPolymers.OrderBy(m => m.Bezeichnung).ToList(), true);
            }
            catch (Exception ex)
            {
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
                 }
        }

        private void HandlerPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Because every change here reaches the provider, the Notes update also passes through
            // this handler.
            _dependendPropertiesProvider.PropertyChanged(sender, args.PropertyName);
        }
        private void OnHinweiseChanged(List<string> notes)
        {
            // Hints are joined into one newline-separated text, and null gives an empty text.
            Notes = notes == null ? string.Empty : string.Join("\n", notes);
        }
        public System.Nullable<double> AnfangsWassergehalt
        {
            get => _project.AnfangsWassergehalt;

            // Writes straight into the project and raises a notification even when the value is
            // unchanged.
            set
            {
                _project.AnfangsWassergehalt = value;
                OnPropertyChanged();
            }
        }

        public System.Nullable<double> BasispunktLuftfeuchte
        {
            get => _basispunktLuftfeuchte;

            set => SetField(ref _basispunktLuftfeuchte, value);
        }

        public ICommand CmdDeleteGeometrie => _cmdDeleteGeometrie ?? (_cmdDeleteGeometrie = new RelayCommand(CmdDeleteGeometrie_Execute, CmdDeleteGeometrie_CanExecute));

        public ICommand CmdEditGeometrie => _cmdEditGeometrie ?? (_cmdEditGeometrie = new RelayCommand(CmdEditGeometrie_Execute, CmdEditGeometrie_CanExecute));

        public ICommand CmdSelectFreiluftKlima => _cmdSelectFreiluftKlima ?? (_cmdSelectFreiluftKlima = new RelayCommand(CmdSelectFreiluftKlima_Execute, CmdSelectFreiluftKlima_CanExecute));

        /// <summary>
        /// Non-null only for an outdoor-climate project whose KlimaId matches a climate item.
        /// SingleOrDefault throws if two items share that id.
        /// </summary>
        public string FreiluftKlimaZoneBezeichnung => DmKlimaDaten.GetBezeichnung(
            _klimaDataItems.SingleOrDefault(m => _project.TypeOfKonditionierung == ConditioningProject.ETypeOfKonditionierung.Konditionierung_Freiluftklima && m.Data.Id == _project?.KlimaId)?.Data, Language);

        public ObservableCollection<TeilGeometrieItem> GeometrieItems => _geometrieItems;

        public List<KlimaDataItem> KlimaDataItems => _klimaDataItems;

        public Brush KlimazonenBrush
        {
            get => _klimazonenBrush;

            set
            {
                // The derived colour and thickness are re-raised only when SetField reports a real
                // change.
                if (SetField(ref _klimazonenBrush, value)) 
                {
                    OnPropertyChanged("KlimazonenColor");
                    OnPropertyChanged("KlimazonenThickness");
                }
            }
        }

        /// <summary>
        /// Both SystemColors.ControlBrush and Brushes.Transparent are SolidColorBrush, so the cast
        /// holds for the brushes assigned in this class.
        /// </summary>
        public Color KlimazonenColor => ((SolidColorBrush)_klimazonenBrush).Color;

        public Thickness KlimazonenThickness
        {
            get
            {
                // A chosen climate gets a 3-unit border and no climate gets a 1-unit border.
                if (_project.KlimaId == null)
                {
                    return new Thickness(1);
                }

                return new Thickness(3);
            }
        }

        public System.Nullable<int> KonditionierTemperatur
        {
            get => _project.KonditionierTemperatur;

            set
            {
                // Notifies only on an actual change, unlike AnfangsWassergehalt.
                if (_project.KonditionierTemperatur != value) 
                {
                    _project.KonditionierTemperatur = value;
                    OnPropertyChanged();
                }
            }
        }

        public System.Nullable<double> MittlererWassergehalt
        {
            get => _project.MittlererWassergehalt;

            set
            {
                // Values above the polymer's water saturation concentration are refused and the
                // project keeps its old value. Without a selected polymer no limit applies.
                // For example, with a saturation of 3.0, entering 3.5 shows the warning and
                // leaves the old value.
                if (value != null && value > SelectedPolymerItem?.Polymer.WassersättigungsKonzentration)
                {
                    MessageBox.Show(Resources.Der_Wert_ist_größer_als_die_Wassersättigungskonzentration_des_Kunststoffes_, Resources.Hinweis,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }

                _project.MittlererWassergehalt = value;
                OnPropertyChanged();
            }
        }

        public System.Nullable<double> MittlererWassergehalt_Vorschlag
        {
            get => _mittlererWassergehaltVorschlag;

            set => SetField(ref _mittlererWassergehaltVorschlag, value);
        }
        
        /// <summary>
        /// The setter is private, so the text changes only through OnHinweiseChanged.
        /// </summary>
        public string Notes
        {
            get => _notes;

            private set => SetField(ref _notes, value);
        }

        /// <summary>
        /// The Type argument is the runtime type of the geometry that was added, deleted or
        /// updated.
        /// </summary>
        public Action<Type, GeometrieBase, ETypeOfEditChange> OnGeometrieChanged { get; set; }

        /// <summary>
        /// Maps a climate id to a Köppen code and is called unguarded in SetProjectRef.
        /// </summary>
        public Func<long?, string> OnGetFirstKoeppenKürzelById { get; set; }

        public Func<FreiluftKlimaColorData> OnGetFreiluftKlimaColorData { get; set; }

        public Action<Type, object> OnProjectPropertyChanged { get; set; }

        public ObservableCollection<PolymerItem> PolymerItems => _polymerItems;

        /// <summary>
        /// Writes through without any change notification.
        /// </summary>
        public string PolymerUserBezeichnung
        {
            get => _project.PolymerUserBezeichnung;

            set => _project.PolymerUserBezeichnung = value;
        }

        public ConditioningProject Project
        {
            get => _project;
            // Replaces the reference and notifies, but unlike SetProjectRef it does not recompute
            // the outdoor-climate brush or humidity.
            set => SetField(ref _project, value);
        }
        
        public bool ProjectResultsEventPublishingEnabled 
        {
            get => _projectResultsEventPublishingEnabled;
            set => _projectResultsEventPublishingEnabled = value;
        }

        /// <summary>
        /// Builds a new filtered list on every read by comparing the stored int TypeOfKlima with
        /// the room-climate enum value.
        /// </summary>
        public List<KlimaDataItem> RaumKlimaItems => _klimaDataItems.Where(m => m.Data.TypeOfKlima == (int)KlimaDaten.ETypeOfKlima.Raumklimazone).ToList();

        public PolymerItem SelectedPolymerItem
        {
            get => _selectedPolymerItem;

            set
            {
                // The return value of SetField is ignored, so listeners are informed even when the
                // same item is assigned again. Clearing the selection sends null.
                SetField(ref _selectedPolymerItem, value);
                OnProjectPropertyChanged?.Invoke(typeof(ConditioningPolymer), value?.Polymer);
            }
        }

        public ConditioningProject.ETypeOfKonditionierung? TypeOfKonditionierung
        {
            get => _project.TypeOfKonditionierung;

            // Switching the conditioning type discards everything that depended on the old
            // climate: the climate id, the mean water content, the brush, the proposal and the
            // item selections. The direct write to MittlererWassergehalt bypasses the saturation
            // check in its setter.
            set
            {
                _project.TypeOfKonditionierung = value;
                _project.KlimaId = null;
                _project.MittlererWassergehalt = null;

                KlimazonenBrush = SystemColors.ControlBrush;
                MittlererWassergehalt_Vorschlag = null;

                // Deselection produces no outward report, because RaumklimaItem_OnPropertyChanged
                // reacts only when Selected becomes true.
                UnSelectAllKlimaItems();

                OnPropertyChanged(nameof(Project));
                OnPropertyChanged(nameof(MittlererWassergehalt));
                OnPropertyChanged(nameof(TypeOfKonditionierung));
            }
        }

        /// <summary>
        /// EingabeValidierung fills InfoGeometrieBedingung. An empty or whitespace text means
        /// valid; otherwise the description and the condition text are shown and false is returned.
        /// </summary>
        public static bool EingabenAreValid(GeometrieBase geometrie)
        {
            geometrie.EingabeValidierung();
            if (string.IsNullOrWhiteSpace(geometrie.InfoGeometrieBedingung))
            {
                return true;
            }

            MessageBox.Show($"{geometrie.Beschreibung}: {geometrie.InfoGeometrieBedingung}", "Bedingung nicht erfüllt",
                            MessageBoxButton.OK, MessageBoxImage.Warning);

            return false;
        }

        /// <summary>
        /// The geometry is passed on as an Add without validation, so callers are expected to run
        /// EingabenAreValid first.
        /// </summary>
        public void AddGeometrie(GeometrieBase geometrie)
        {
            OnGeometrieChanged?.Invoke(geometrie.GetType(), geometrie, ETypeOfEditChange.Add);
        }

        /// <summary>
        /// Re-raises every property read from the project or the climate state, for use after those
        /// values changed without going through the setters. Each raise also reaches the provider.
        /// </summary>
        public void NotifyDependendProperties()
        {
            OnPropertyChanged(nameof(TypeOfKonditionierung));
            OnPropertyChanged(nameof(AnfangsWassergehalt));
            OnPropertyChanged(nameof(KonditionierTemperatur));
            OnPropertyChanged(nameof(MittlererWassergehalt));
            OnPropertyChanged(nameof(KlimazonenBrush));
            OnPropertyChanged(nameof(KlimazonenColor));
            OnPropertyChanged(nameof(KlimazonenThickness));
            OnPropertyChanged(nameof(FreiluftKlimaZoneBezeichnung));
            OnPropertyChanged(nameof(BasispunktLuftfeuchte));
            OnPropertyChanged(nameof(Project));
        }
        
        public void PublishTheProjectResults(ConditioningResults results)
        {
            if (_projectResultsEventPublishingEnabled)
            {
                _eventAggregator.GetEvent<ProjectResultsEvent>().Publish(results);
            }
        }

        /// <summary>
        /// Both wrappers are appended with +=, so calling this twice registers the callbacks twice.
        /// The geometry wrapper drops the Type argument.
        /// </summary>
        public void RegisterForProjectChangedActions(Action<Type, object> onProjectPropertyChanged, Action<GeometrieBase, ETypeOfEditChange> onGeometrieChanged)
        {
            OnProjectPropertyChanged += (type, payload) =>
                                        {
                                            onProjectPropertyChanged?.Invoke(type, payload);
                                        };
            
            OnGeometrieChanged += (type, geometrie, typeOfEdit) =>
                                  {
                                      onGeometrieChanged?.Invoke(geometrie, typeOfEdit);
                                  };
        }

        public void ResetSelectedPoylmerIfNecessary(string polymerBezeichnung)
        {
            // When nothing is selected and null is passed, null == null holds, so null is assigned
            // again and OnProjectPropertyChanged still fires with null.
            if (SelectedPolymerItem?.Polymer.Bezeichnung == polymerBezeichnung) 
            {
                SelectedPolymerItem = null;
            }
        }

        public void SetProjectRef(ConditioningProject project, bool contextNew)
        {
            // Replaces the reference without raising PropertyChanged. Bindings refresh only when
            // NotifyDependendProperties or a setter raises notifications.
            _project = project;
            
            if (project.TypeOfKonditionierung == ConditioningProject.ETypeOfKonditionierung.Konditionierung_Freiluftklima) 
            {
                var koeppenKürzel = OnGetFirstKoeppenKürzelById(project.KlimaId);
                // Recolours the brush and sets BasispunktLuftfeuchte from the project's stored
                // climate id.
                SetFreiluftKlimaProperties(koeppenKürzel, out _);
            }

            if (contextNew) 
            {
                // For a new context this writes the field directly after the outdoor-climate
                // branch, so no brush notification follows this reset.
                _klimazonenBrush = SystemColors.ControlBrush;
                MittlererWassergehalt_Vorschlag = null;
            }
        }
        
        public void UpdateForProjectProperties()
        {
            // Clears all selections first, so at most the item matching KlimaId ends up selected.
            UnSelectAllKlimaItems();

            if (_project?.TypeOfKonditionierung == ConditioningProject.ETypeOfKonditionierung.Konditionierung_Freiluftklima) 
            {
                var selectedKlimaDataItem = _klimaDataItems.SingleOrDefault(m => m.Data.Id == _project.KlimaId);
                if (selectedKlimaDataItem != null) 
                {
                    // If KlimaDataItem raises PropertyChanged for Selected,
                    // RaumklimaItem_OnPropertyChanged reports this climate outward.
                    selectedKlimaDataItem.Selected = true;
                }
            }

            SetSelectedPolymerItem(_project?.Polymer?.Bezeichnung);
        }

        public void UpdateGeometries(List<(GeometrieBase geometrie, string packingAttributeText, bool packingAttributeVisible)> tuples, string language)
        {
            // Passed by ref so UiHelper may replace the collection, and no PropertyChanged for
            // GeometrieItems is raised here.
            UiHelper.UpdateGeometries(tuples, language, ref _geometrieItems);
        }
        
        public void UpdateMittlererWassergehalt_Vorschlag(System.Nullable<double> mittlererWassergehalt)
        {
            MittlererWassergehalt_Vorschlag = mittlererWassergehalt;
        }

        /// <summary>
        /// The selection is restored by name after the rebuild. If the selected item was an own
        /// polymer that no longer exists, the selection becomes null. Names must be unique across
        /// the default and own lists, because SingleOrDefault throws on two matches.
        /// </summary>
        public void UpdateOwnPolymerItemList_SetSelectedPolymerItem(List<ConditioningPolymer> ownPolymers)
        {
            var currentSelection = SelectedPolymerItem?.Polymer?.Bezeichnung;

            ClearAllOwnPolymerItems();

            CreatePolymerItems(ownPolymers.OrderBy(m => m.Bezeichnung).ToList(), true);
            OnPropertyChanged(nameof(PolymerItems));

            SetSelectedPolymerItem(currentSelection);
        }

        private void ClearAllOwnPolymerItems()
        {
            // Removes own items one at a time, searching from the start each pass, so each removal
            // raises its own collection notification. Default items keep their positions.
            while (_polymerItems.FirstOrDefault(m => m.OwnData) != null)
            {
                _polymerItems.Remove(_polymerItems.First(m => m.OwnData));
            }
        }

        private bool CmdDeleteGeometrie_CanExecute(object obj)
        {
            return true;
        }

        private void CmdDeleteGeometrie_Execute(object obj)
        {
            var item = obj as TeilGeometrieItem;
            // No is the default button, and only Yes continues to the Delete notification.
            if (MessageBox.Show($"Wollen Sie die Geometrie ({item?.GeometrieObject?.Beschreibung}) wirklich aus dem Projekt entfernen?",
                                "Geometrie entfernen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No) 
            {
                return;
            }

            OnGeometrieChanged?.Invoke(item?.GeometrieObject?.GetType(), item?.GeometrieObject, ETypeOfEditChange.Delete);
        }

        private bool CmdEditGeometrie_CanExecute(object obj)
        {
            return true;
        }

        private void CmdEditGeometrie_Execute(object obj)
        {
            var geometrie = (obj as TeilGeometrieItem)?.GeometrieObject;
            if (geometrie == null) 
            {
                return;
            }

            // A null window means no edit view exists for this geometry type, and the command does
            // nothing.
            var geometrieWin = GeometrienUiManager.CreateEditWindowInstance(geometrie);
            if (geometrieWin == null)
            {
                return;
            }

            // Round-tripping the geometry through JSON with its runtime type makes a detached
            // copy, so edits made in the dialog leave the original untouched when the dialog is
            // cancelled or the input is invalid.
            var editGeometrie = (GeometrieBase)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(geometrie), geometrie.GetType());
            geometrieWin.DataContext = editGeometrie;
            geometrieWin.Owner = Application.Current.MainWindow;
            // Only a copy confirmed with OK and valid is sent as an update.
            if (geometrieWin.ShowDialog() == true && EingabenAreValid(editGeometrie)) 
            {
                OnGeometrieChanged?.Invoke(geometrie.GetType(), editGeometrie, ETypeOfEditChange.Update);
            }
        }

        private bool CmdSelectFreiluftKlima_CanExecute(object obj)
        {
            return true;
        }

        private void CmdSelectFreiluftKlima_Execute(object obj)
        {
            // The colour data can be null, and in that case the window receives null.
            var selectKlimaWin = new FreiluftklimaSelectWindow(OnGetFreiluftKlimaColorData?.Invoke());

            KlimaDaten selectedKlima = null;
            // Each selection made in the window overwrites selectedKlima and the project's
            // KlimaId, so the last choice wins.
            selectKlimaWin.OnKlimazoneSelected += koeppenKuerzel =>
                                                  {
                                                      SetFreiluftKlimaProperties(koeppenKuerzel, out selectedKlima);
                                                      _project.KlimaId = selectedKlima?.Id;
                                                  };

            selectKlimaWin.Owner = Application.Current.MainWindow;
            selectKlimaWin.ShowDialog();

            // Reported after the dialog closes, and the value is null when no zone was chosen. The
            // provider then receives the name "KlimaDaten" and all dependent properties are
            // re-raised.
            OnProjectPropertyChanged?.Invoke(typeof(KlimaDaten), selectedKlima);
            _dependendPropertiesProvider.PropertyChanged(this, nameof(_project.KlimaDaten));
            NotifyDependendProperties();
        }

        private void CreateKlimaDataItems(List<KlimaDaten> alleKlimaDaten, string language)
        {
            foreach (var item in alleKlimaDaten)
            {
                var raumKlimaItem = new KlimaDataItem(language, item);
                // Each climate item is watched so that selecting it reports the climate outward.
                RegisterForRaumklimaPropertyChanges(raumKlimaItem);
                _klimaDataItems.Add(raumKlimaItem);
            }
        }

        private void CreatePolymerItems(List<ConditioningPolymer> polymers, bool ownData)
        {
            foreach (var polymer in polymers)
            {
                // The ownData flag lets ClearAllOwnPolymerItems remove only user-defined polymers.
                var item = new PolymerItem(polymer, ownData);
                _polymerItems.Add(item);
            }
        }

        private void RaumklimaItem_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Selected to true is reported, and deselection stays silent.
            // _project.KlimaId is not written here; the receiver of OnProjectPropertyChanged gets
            // the climate record.
            if (e.PropertyName == "Selected")
            {
                var item = sender as KlimaDataItem;
                if (item?.Selected == true)
                {
                    OnProjectPropertyChanged?.Invoke(typeof(KlimaDaten), item.Data);
                    _dependendPropertiesProvider.PropertyChanged(this, nameof(_project.KlimaDaten));
                }
            }
        }

        private void RegisterForRaumklimaPropertyChanges(KlimaDataItem item)
        {
            // Removing before adding keeps one subscription per item even if an item is registered
            // twice.
            item.PropertyChanged -= RaumklimaItem_OnPropertyChanged;
            item.PropertyChanged += RaumklimaItem_OnPropertyChanged;
        }

        private void SetFreiluftKlimaProperties(string koeppenKuerzel, out KlimaDaten klimaData)
        {
            var colorData = OnGetFreiluftKlimaColorData?.Invoke();
            // Finds the one climate record whose data matches the Köppen code. SingleOrDefault
            // throws on two matches and returns null when there is none or when the colour data is
            // missing.
            klimaData = colorData?.AlleKlimaDaten.SingleOrDefault(m => DmKlimaDaten.GetDataByKoeppenKuerzel(m, koeppenKuerzel) != null);

            KlimazonenBrush = Telvibex.Climate.Wpf.UiHelper.GetBrush(colorData?.ColorTableKlimaDaten, koeppenKuerzel);
            // With no match BasispunktLuftfeuchte becomes null.
            BasispunktLuftfeuchte = klimaData?.UmrechnungsfaktorWasserSaettigungsKonzentration;
        }

        private void SetSelectedPolymerItem(string polymerBezeichnung)
        {
            if (string.IsNullOrWhiteSpace(polymerBezeichnung)) 
            {
                SelectedPolymerItem = null;
            }

            // The match is by exact Bezeichnung, and no match leaves the selection null.
            SelectedPolymerItem = _polymerItems.SingleOrDefault(m => m.Polymer.Bezeichnung == polymerBezeichnung);
        }

        private void UnSelectAllKlimaItems()
        {
            foreach (var item in _klimaDataItems)
            {
                // Each item is set to false, which RaumklimaItem_OnPropertyChanged ignores.
                item.Selected = false;
            }
        }

        #region Nested Types

        /// <summary>
        /// Tells OnGeometrieChanged receivers which operation took place. Numbering starts at 1, so
        /// 0 is not a member.
        /// </summary>
        public enum ETypeOfEditChange
        {
            Add = 1,
            Delete,
            Update
        }

        #endregion
    }
}
