/*
 * Holds the one project that the cooling-time and cycle-time screens edit, and turns changes to it
 * into a fresh calculation and UI update. Edits reach it through the project's PropertyChanged
 * event, the assigned additive list and many Prism events. Many of these paths clear and rerun the
 * project calculation, append range-check results and raise notifications for the dependent
 * properties. Loading resets the same project, switches off its notifications, applies a JSON
 * file, drops items the current licence cannot use, then resubscribes and calculates once. Saving
 * writes the same JSON shape, which also serves for deep copies.
 */
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Newtonsoft.Json;
using PolCycleTime.Ui.Interfaces;
using PolCycleTime.Ui.ItemViewModels;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.Printing;
using PolCycleTime.Ui.Views;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Language;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Helper;
using Telvibex.LoggingService;
using Microsoft.Win32;
using PolCycleTime.Language;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Modules.SharedUi.PrismEvents;
using PolCycleTime.Modules.SharedUi.ViewModels;
using System.Reflection;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.Common;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain;
using PolCycleTime.Domain.DTO;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using Type = System.Type;

namespace PolCycleTime.Ui.ViewModels
{
    /// <summary>
    /// Exposed as one shared instance through Instance, because the constructor is private. Besides
    /// the bindable state for the project screens, it implements IVerweilzeitTakeoverValues, which
    /// hands the cycle time, Werkzeugfachzahl, polymer, additive shares and mass temperatures to
    /// the dwell-time calculation.
    /// </summary>
    public class ProjectViewModel : BaseViewmodel, IVerweilzeitTakeoverValues
    {
        /// <summary>
        /// Backing field of Instance. It is filled on the first read of Instance and is not
        /// replaced afterwards.
        /// </summary>
        private static ProjectViewModel instance;
        private readonly IEventAggregator _eventAggregator;
        readonly ILoggingService _loggingService;
        /// <summary>
        /// Returned by every *StateBrush property while its group of inputs is incomplete; complete
        /// groups get Brushes.Black instead.
        /// </summary>
        private readonly Brush _brushFehlendeEingaben = Brushes.Crimson;
        /// <summary>
        /// Created lazily by CreateOrGetChartsWindowInstance and kept while the user only closes
        /// it, because closing just hides it. DisposeChartsView really closes it and sets this back
        /// to null when a project is loaded or created.
        /// </summary>
        private ChartsWindow _chartsWindow = null;
        private ICommand _cmdAddGeometrie;
        private ICommand _cmdSelectGeometrieForChart;
        private ICommand _cmdShowChart;
        private ICommand _cmdShowSgmMaschinen;
        /// <summary>
        /// One presenter per geometry shown in the UI. KuehlzeitbestimmendeGeometrie and
        /// ResultierendeKuehlzeit read this list, and SaveProjectData writes the geometries from
        /// it. A geometry that is only in Project.Geometrien therefore plays no part in the
        /// resulting cooling time and is not saved.
        /// </summary>
        private OptimizedObservableCollection<GeometrieItemPresenterViewModel> _currentAssignedGeometrieItemPresenterViewModels = new OptimizedObservableCollection<GeometrieItemPresenterViewModel>();
        /// <summary>
        /// Additives the user has assigned. RefreshTheProjectZusatzstoffList rebuilds the project's
        /// additive shares from this list on each Recalculation. Its Add and Remove events also
        /// start a recalculation through the handler attached in the constructor.
        /// </summary>
        private ObservableCollection<ZusatzstoffItemViewModel> _currentAssignedZusatzstoffItemViewModels = new ObservableCollection<ZusatzstoffItemViewModel>();
        /// <summary>
        /// Polymers offered in the UI, kept sorted by short name. Selection by short name searches
        /// only this list, so a polymer filtered out here cannot become the project polymer through
        /// SetAsSelectedFormstoffItem.
        /// </summary>
        private OptimizedObservableCollection<FormstoffItemViewModel> _currentFilteredFormstoffItems = new OptimizedObservableCollection<FormstoffItemViewModel>();
        /// <summary>
        /// Additives offered in the UI. FilterTheZusatzstoffItems empties and refills it on each
        /// call, and loading only takes over additives that are found here.
        /// </summary>
        private ObservableCollection<ZusatzstoffItemViewModel> _currentFilteredZusatzStoffItems = new ObservableCollection<ZusatzstoffItemViewModel>();
        private string _currentProjectFilePath;
        /// <summary>
        /// Passed by ref to MessageBoxDontAskMeAgain. Once the dialog has set it to true, the
        /// geometry takeover hint is skipped for the rest of the session, because nothing in this
        /// class sets it back.
        /// </summary>
        private bool _dontShowAgainAboutUebernahmeGeometrie;
        /// <summary>
        /// Geometry selection window. CmdAddGeometrie_Execute creates it on first use; after that
        /// it is only hidden and shown again.
        /// </summary>
        private GeometrieAuswahlWindow _geometrieAuswahlView;
        /// <summary>
        /// The project object this view model works on. ResetTheMembersOfProject clears its members
        /// in place, and the PropertyChanged subscription from RegisterOfProjectPropertyChanges is
        /// attached to this object.
        /// </summary>
        private Project _project = new Project();
        /// <summary>
        /// Set only by SetAsSelectedFormstoffItem, which also keeps Project.Polymer in step with
        /// it.
        /// </summary>
        private FormstoffItemViewModel _selectedFormstoffItem;
        private bool _showGeometrienLupe = true;
        /// <summary>
        /// When true, both offered lists keep only the items whose Useable flag is set.
        /// </summary>
        private bool _showOnlyPolymereUndZusatzStoffeDerDemoVersion;


        /// <summary>
        /// Reached only through Instance, with the UI language current at that moment. The services
        /// are resolved first because every subscription below goes through _eventAggregator.
        /// </summary>
        private ProjectViewModel(string language) : base(language)
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

            // None of the handlers below is unsubscribed anywhere in this class. With Prism's
            // default Subscribe overload, they run on the thread that publishes the event.
            _eventAggregator.GetEvent<SelectGeometrieToAddEvent>().Subscribe(OnGeometrieSelectedToAdd);
            _eventAggregator.GetEvent<SelectGeometrieToDeleteEvent>().Subscribe(OnGeometrieSelectedToDelete);
            _eventAggregator.GetEvent<GeometrieEditedEvent>().Subscribe(OnGeometrieEdited);
            _eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
            _eventAggregator.GetEvent<SettingsChanged>().Subscribe(OnSettingsChanged);
            _eventAggregator.GetEvent<OwnPolymerListChanged>().Subscribe(OnOwnPolymerListChanged);
            _eventAggregator.GetEvent<OwnPolymerDataChanged>().Subscribe(OnOwnPolymerDataChanged);
            _eventAggregator.GetEvent<OwnZusatzstoffListChanged>().Subscribe(OnOwnZusatzstoffListChanged);
            _eventAggregator.GetEvent<OwnZusatzstoffDataChanged>().Subscribe(OnOwnZusatzstoffDataChanged);
            _eventAggregator.GetEvent<OwnSgMaschineListChanged>().Subscribe(OnOwnMaschinesChanged);
            _eventAggregator.GetEvent<OwnSgMaschineDataChanged>().Subscribe(OnOwnMaschineDataChanged);

            // Hooks Project_PropertyChanged to the initial project, so the first user edit already
            // reaches the calculation.
            RegisterOfProjectPropertyChanges(true);

            // Add and Remove on the assigned additives rerun the calculation; see
            // CurrentAssignedZusatzstoffItemViewModels_OnCollectionChanged.
            _currentAssignedZusatzstoffItemViewModels.CollectionChanged += CurrentAssignedZusatzstoffItemViewModels_OnCollectionChanged;
            var listOfWaermeindringzahlenWkzWerkstoffe = CreateListOfWaermeindringzahlenWkzWerkstoffe();
            // The heat-penetration values of the tool materials come from the user settings. They
            // are read again in OnSettingsChanged.
            _project.UpdateWaermeeindringzahlenDerWkzWerkstoffe(listOfWaermeindringzahlenWkzWerkstoffe);
        }

        public enum EDataChangeContext
        {
            Normal = 0,
            LoadData = 10
        }

        /// <summary>
        /// Chart kind chosen in GetTypeOfChart. Balken is used for the four category properties,
        /// and Linien is used for the mass and contour temperatures.
        /// </summary>
        public enum ETypeOfChart
        {
            Balken = 0,
            Linien = 1
        }

        /// <summary>
        /// Chosen in GetTypeOfChartValue from the project property name that the chart command
        /// passes in. Each of the six members has exactly one property mapped to it there.
        /// </summary>
        public enum ETypeOfChartValue
        {
            MasseTemperatur = 0,
            KonturTemperatur = 1,
            FliessFaehigkeit = 2,
            FliessWiderstand = 3,
            KonturStaehle = 4,
            FertigungsGenauigkeit = 5
        }

        #region interface implementations of IVerweilzeitTakeoverValues

        /// <summary>
        /// All six outputs are computed fresh from the current project on each call. The nullable
        /// outputs stay null when the project lacks the input; for example, no polymer gives a null
        /// idPolymer.
        /// </summary>
        public void GetValuesFürVerweilzeitberechnung(
            out double? zykluszeit, 
            out int? fachzahl, 
            out long? idPolymer,
            out List<ZusatzStoffId_MasseAnteilProzent_Dichte_Dto> dto,
            out MasseTemperaturen_Dto dtoMasseTemperaturen,
            out bool? angusslosesSpritzgiessen)
        {
            // Null whenever no geometry has a cooling time yet or the demoulding and dry-run time
            // is missing; see ResultierendeZykluszeit.
            zykluszeit = ResultierendeZykluszeit;
            fachzahl = Project?.Werkzeugfachzahl;
            // This is true only for the "no sprue" mode; every other mode, including none chosen,
            // gives null, never false.
            angusslosesSpritzgiessen = 
                Project?.TypeOfAngussEntformung == Project.ETypeOfAngussEntformung.KeinAngussAbfall 
                ? true
                : (bool?) null;
           
            idPolymer = Project?.Polymer?.Id;
            // Project is read without a null check here. A missing "Dichte" value on any additive
            // throws from .Value.
            dto = Project.DomainZusatzStoffAnteile
                .Select(m => new ZusatzStoffId_MasseAnteilProzent_Dichte_Dto
                (
                    m.ZusatzStoffAnteil.ZusatzStoffe.Id, 
                    m.ZusatzStoffAnteil.ProzentVon, 
                    m.GetStoffeigenschaftswertVon("Dichte").Value
                ))
                .ToList();

            // The mass-temperature range and the chosen temperature are passed on so the
            // dwell-time calculation can check them.
            Project.GetMinMaxMasseTempBereich(out var min, out var max);
            var dtoMasse =
                new MasseTemperaturen_Dto()
                {
                    Gewählt = Project.MasseTemperatur,
                    Min = min,
                    Max = max
                };
            dtoMasseTemperaturen = dtoMasse;
        }

        #endregion

        

        /// <summary>
        /// Created on first access with the UI language current at that moment; later language
        /// changes do not recreate it.
        /// </summary>
        public static ProjectViewModel Instance
        {
            get
            {
                // Lazy creation on the first read. The constructor subscribes to events and reads
                // user settings, so this first read also has those effects.
                if (instance == null)
                {
                    instance =
                        new ProjectViewModel(PolCycleTime.Language.Get.Language.IetfLanguageTag);
                }

                return instance;
            }
        }

        // check of data:
        public bool AllProjectInputsFuerKuehlzeitBerechnungAreOk
        {
            get
            {
                // All eight groups must be complete, and the && chain stops at the first
                // incomplete one. ZykluszeitInputsOk is not among them.
                return FormmasseInputsOk
                       && FliessfaehigkeitInputsOk
                       && FormteilQualitaetInputsOk
                       && MasseTemperaturInputsOk
                       && WkzKonturWerkstoffeInputsOk
                       && WkzTemperierungInputsOk
                       && EntformungsBedingungenInputsOk
                       && FertigungsGenauigkeitUndVerzugInputsOk;
            }
        }

        // Texte zu den von Enum Types abhaengigen data:
        public string AngussEntformungAsText
        {
            // Like the other *AsText properties, this maps the stored enum value to a resource
            // text. It returns null when nothing is chosen or when the value has no case.
            get
            {
                if (!_project.TypeOfAngussEntformung.HasValue)
                {
                    return null;
                }

                switch (_project.TypeOfAngussEntformung.Value)
                {
                    case Project.ETypeOfAngussEntformung.KeinAngussAbfall:
                        return PolCycleTime.Language.Properties.Resources.keinAngussAbfall;
                    case Project.ETypeOfAngussEntformung.AnguesseFormteileGetrennt:
                        return PolCycleTime.Language.Properties.Resources.AnguesseFormteileRaeumlichGetrenntEntformt;
                    case Project.ETypeOfAngussEntformung.AnguesseFormteileNichtGetrennt:
                        return PolCycleTime.Language.Properties.Resources.AnguesseFormteileOhneRaeumlicheTrennungEntformt;
                    default:
                        return null;
                }
            }
        }

        public string ArtDerFormteilEntformung
        {
            get
            {
                if (!_project.ZyklusZeitTypeOfEntformung.HasValue)
                {
                    return null;
                }

                switch (_project.ZyklusZeitTypeOfEntformung)
                {
                    case Project.EZykluszeitTypeOfEntformung.Schwerkraft:
                        return PolCycleTime.Language.Properties.Resources.Schwerkraft;
                    case Project.EZykluszeitTypeOfEntformung.Handlingsgeraet:
                        return PolCycleTime.Language.Properties.Resources.Roboter;
                    case Project.EZykluszeitTypeOfEntformung.Manuell:
                        return PolCycleTime.Language.Properties.Resources.ManuelleEntformung;
                    default:
                        return null;
                }
            }
        }

        public bool ChartViewIsVisible
        {
            // False while the window does not exist, and also after the user has closed it,
            // because closing only hides it.
            get => _chartsWindow != null && _chartsWindow.Visibility == Visibility.Visible;
        }

        public ICommand CmdAddGeometrie
        {
            get
            {
                // Created on the first read and then cached, so bindings always get the same
                // command object. CmdAddGeometrie_CanExecute disables it while the selection
                // window is visible.
                return _cmdAddGeometrie ?? (_cmdAddGeometrie = new RelayCommand(CmdAddGeometrie_Execute, CmdAddGeometrie_CanExecute));
            }
        }

        public ICommand CmdSelectGeometrieForChart
        {
            get
            {
                // Executing publishes the geometry of the presenter passed as the parameter.
                // CmdSelectGeometrieForChart_CanExecute always allows it.
                return _cmdSelectGeometrieForChart ??
                    (_cmdSelectGeometrieForChart = new RelayCommand(CmdSelectGeometrieForChart_Execute, CmdSelectGeometrieForChart_CanExecute));
            }
        }

        public ICommand CmdShowChart
        {
            get
            {
                // Enabled only when CmdShowChart_CanExecute finds a geometry and complete inputs.
                // The command parameter is the name of the project property to chart.
                return _cmdShowChart ?? (_cmdShowChart = new RelayCommand(CmdShowChart_Execute, CmdShowChart_CanExecute));
            }
        }

        public ICommand CmdShowSgmMaschinen
        {
            // Opens the machine dialog and takes the chosen machine's dry-run time into
            // Trockenlaufzeit.
            get { return _cmdShowSgmMaschinen ?? (_cmdShowSgmMaschinen = new RelayCommand(ShowSgmMaschinenExecute_Trockenlaufzeit)); }
        }

        public OptimizedObservableCollection<GeometrieItemPresenterViewModel> CurrentAssignedGeometrieItemPresenterViewModels
        {
            get => _currentAssignedGeometrieItemPresenterViewModels;
            set
            {
                _currentAssignedGeometrieItemPresenterViewModels = value;
                NotifyPropertyChanged(m => CurrentAssignedGeometrieItemPresenterViewModels);
            }
        }


        public ObservableCollection<ZusatzstoffItemViewModel> CurrentAssignedZusatzstoffItemViewModels
        {
            get => _currentAssignedZusatzstoffItemViewModels;
            set
            {
                _currentAssignedZusatzstoffItemViewModels = value;
                NotifyPropertyChanged(m => CurrentAssignedZusatzstoffItemViewModels);
            }
        }

        /// <summary>
        /// Set by SaveProject, SaveProjectAs and a successful LoadProject, and cleared by
        /// ResetTheMembersOfProject.
        /// </summary>
        public string CurrentProjectFilePath
        {
            get => _currentProjectFilePath;
            set
            {
                _currentProjectFilePath = value;
                NotifyPropertyChanged(m => CurrentProjectFilePath);
            }
        }

        private string dataVersion;

        /// <summary>
        /// Holds the data version read from the last loaded file. NewProject does not clear it, and
        /// SaveProjectData writes its own fixed version instead of this value.
        /// </summary>
        public string DataVersion
        {
            get { return dataVersion; }
            set 
            { 
                dataVersion = value;
                NotifyPropertyChanged(m => DataVersion);
            }
        }

        public string DeformationBeiEntformungAsText
        {
            get
            {
                if (!_project.DeformationBeiEntformung.HasValue)
                {
                    return null;
                }

                switch (_project.DeformationBeiEntformung)
                {
                    case Project.ETypeOfDeformationBeiEntformung.bedeutungslos:
                        return PolCycleTime.Language.Properties.Resources.EherBedeutungslos;
                    case Project.ETypeOfDeformationBeiEntformung.merklich:
                        return PolCycleTime.Language.Properties.Resources.Merklich;
                    case Project.ETypeOfDeformationBeiEntformung.gross:
                        return PolCycleTime.Language.Properties.Resources.Gross;
                    default:
                        return null;
                }
            }
        }

        public bool EingabeKuehlgeraeteSpezifischeKonturTemperaturErforderlich
        {
            get
            {
                if (_project.IstEineEntscheidungZuIntensivKühlungMöglich_PerQualitätsvergleichsZahl())
                {
                    // The input is only needed when a decision on intensive cooling is possible
                    // and the user has accepted an uneven surface; null counts as no.
                    return _project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche ?? false;
                }

                return false;
            }
        }

        public string EModulBereichByData
        {
            get
            {
                // Example: bounds 3 and 30 give "3...30", with no spaces. A bound that comes back
                // null prints as an empty string, because string interpolation writes nothing for
                // a null double?.
                if (!_project.GetEModulbereich(out double? von, out double? bis))
                {
                    return null;
                }

                return $"{von}...{bis}";
            }
        }

        public string EmpfohlenerKonturTempBereich
        {
            get
            {
                // Both bounds must be present; otherwise no range text is shown.
                if (!_project.GetEmpfohlenerKonturTempBereich(out var von, out var bis) || !von.HasValue || !bis.HasValue)
                {
                    return null;
                }

                // Example: bounds 40 and 80 give "40 ... 80", with spaces, unlike
                // EModulBereichByData.
                return $"{von.Value} ... {bis.Value}";
            }
        }

        public string EmpfohlenerMasseTempBereich
        {
            get
            {
                if (!_project.GetEmpfohlenerMasseTempBereich(out var von, out var bis) || !von.HasValue || !bis.HasValue)
                {
                    return null;
                }

                return $"{von.Value} ... {bis.Value}";
            }
        }

        public double? EntformUndTrockenlaufzeit => _project.EntformzeitUndTrockenlaufzeit;

        public bool EntformungsBedingungenInputsOk
        {
            get { return _project.EntformungsBedingungenInputsOk; }
        }

        /// <summary>
        /// Each *StateBrush follows only its matching *InputsOk property, so it refreshes only when
        /// NotifyEigenschaftenAbhaengigVonProjektdatenAenderung raises it.
        /// </summary>
        public Brush EntformungsBedingungenStateBrush
        {
            get
            {
                if (!EntformungsBedingungenInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public bool IstEntscheidungZuIntensivKühlungMöglich
        {
            get
            {
                return _project
                    .IstEineEntscheidungZuIntensivKühlungMöglich_PerQualitätsvergleichsZahl();
            }
        }

        public bool EntscheidungZuSteigkeitHaerteNotwendig
        {
            // Each read runs IstUserEntscheidungZuSteifigkeitHaerteNotwendig. Raising this
            // property and letting the UI read it can therefore also write the hardness range into
            // the project.
            get { return IstUserEntscheidungZuSteifigkeitHaerteNotwendig(); }
        }

        public ObservableCollection<Ergebnis> Ergebnisse
        {
            get
            {
                // This is the project's own collection, not a copy. CheckInputValuesAndAddResults
                // and AddNutzerHinweisIfNotExists change what the UI shows here directly.
                return _project.Ergebnisse;
            }
        }

        public List<Ergebnis> ErgebnisseHinweis
        {
            get
            {
                // Builds a new list on each read, so the UI sees changes only when this property
                // is raised. It is null when the project or its results are null.
                return _project?.Ergebnisse?.Where(m => m.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.Hinweis 
                                                        || m.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.NutzerHinweis).ToList();
            }
        }

        public List<Ergebnis> ErgebnisseKonflikt
        {
            get
            {
                // Holds only the conflict entries, and is also a fresh list on each read.
                return _project?.Ergebnisse?.Where(m => m.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.Konflikt).ToList();
            }
        }

        public string ErwarteteEinfallStellenAsText
        {
            get
            {
                if (!_project.ErwarteteEinfallStellen.HasValue)
                {
                    return null;
                }

                switch (_project.ErwarteteEinfallStellen)
                {
                    case Project.ETypeOfErwarteteEinfallstellen.bedeutungslos:
                        return PolCycleTime.Language.Properties.Resources.EherBedeutungslos;
                    case Project.ETypeOfErwarteteEinfallstellen.merklich:
                        return PolCycleTime.Language.Properties.Resources.Merklich;
                    case Project.ETypeOfErwarteteEinfallstellen.gross:
                        return PolCycleTime.Language.Properties.Resources.Gross;
                    default:
                        return null;
                }
            }
        }

        public string FertigungsgenauigkeitAsText
        {
            get
            {
                if (!_project.TypeOfFertigungsGenauigkeit.HasValue)
                {
                    return null;
                }

                switch (_project.TypeOfFertigungsGenauigkeit.Value)
                {
                    case Project.ETypeOfFertigungsGenauigkeit.Normalfertigung:
                        return PolCycleTime.Language.Properties.Resources.Normalfertigung_Bezeichnung;
                    case Project.ETypeOfFertigungsGenauigkeit.Genaufertigung:
                        return PolCycleTime.Language.Properties.Resources.Genaufertigung_Bezeichnung;
                    case Project.ETypeOfFertigungsGenauigkeit.Praezisionsfertigung:
                        return PolCycleTime.Language.Properties.Resources.Praezisionsfertigung_Bezeichnung;
                    default:
                        return null;
                }
            }
        }

        public bool FertigungsGenauigkeitUndVerzugInputsOk
        {
            get { return _project.FertigungsGenauigkeitInputsOk && _project.FormteilverzugInputsOk; }
        }

        public Brush FertigungsGenauigkeitUndVerzugStateBrush
        {
            get
            {
                if (!FertigungsGenauigkeitUndVerzugInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public OptimizedObservableCollection<FormstoffItemViewModel> FilteredFormstoffItems
        {
            get => _currentFilteredFormstoffItems;
            set => SetField(ref _currentFilteredFormstoffItems, value);
        }

        public ObservableCollection<ZusatzstoffItemViewModel> FilteredZusatzstoffItems
        {
            get => _currentFilteredZusatzStoffItems;
            set => _currentFilteredZusatzStoffItems = value;
        }

        public string FliessFaehigkeitAsText
        {
            get
            {
                if (!_project.FormmasseFliessfaehigkeit.HasValue)
                {
                    return null;
                }

                switch (_project.FormmasseFliessfaehigkeit.Value)
                {
                    case Project.ETypeOfFormmasseFliessfaehigkeit.gering:
                        return PolCycleTime.Language.Properties.Resources.Gering;
                    case Project.ETypeOfFormmasseFliessfaehigkeit.mittel:
                        return PolCycleTime.Language.Properties.Resources.Mittel;
                    case Project.ETypeOfFormmasseFliessfaehigkeit.gross:
                        return PolCycleTime.Language.Properties.Resources.Gross;
                    default:
                        return null;
                }
            }
        }

        public bool FliessfaehigkeitInputsOk
        {
            get
            {
                return _project.FliessfaehigkeitInputsOk;
            }
        }

        public Brush FliessFaehigkeitStateBrush
        {
            get
            {
                if (!FliessfaehigkeitInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public string FliessWiderstandAsText
        {
            get
            {
                if (!_project.FliesswiderstandWkzKonturen.HasValue)
                {
                    return null;
                }

                switch (_project.FliesswiderstandWkzKonturen.Value)
                {
                    case Project.ETypeOfFliessWiderstandWkzKonturen.gering:
                        return PolCycleTime.Language.Properties.Resources.Gering;
                    case Project.ETypeOfFliessWiderstandWkzKonturen.mittel:
                        return PolCycleTime.Language.Properties.Resources.Mittel;
                    case Project.ETypeOfFliessWiderstandWkzKonturen.gross:
                        return PolCycleTime.Language.Properties.Resources.Gross;
                    default:
                        return null;
                }
            }
        }

        public bool FormmasseInputsOk
        {
            get { return _project.FormmasseInputsOk; }
        }

        public Brush FormmasseStateBrush
        {
            get
            {
                if (!FormmasseInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public string FormstoffSteifigkeitHaerteAsTextIsUsed
        {
            get
            {
                return GetTextOfSteifigkeitHaerte(FormstoffSteifigkeitHaerteIsUsed);
            }
        }

        /// <summary>
        /// A hardness range chosen by the user takes precedence over the one derived from the
        /// material data.
        /// </summary>
        public Project.EFormstoffSteifigkeitHaerte? FormstoffSteifigkeitHaerteIsUsed
        {
            get
            {
                if (_project.FormStoffHaerteBereichByUser.HasValue)
                {
                    return _project.FormStoffHaerteBereichByUser;
                }

                return _project.FormStoffHaerteBereichByWstData;
            }
        }

        public bool FormteilQualitaetInputsOk
        {
            get { return _project.FormteilQualitaetInputsOk; }
        }

        public Brush FormteilqualitaetStateBrush
        {
            get
            {
                if (!FormteilQualitaetInputsOk)
                {
                    return _brushFehlendeEingaben;
                }
                return Brushes.Black;
            }
        }

        public string FormteilverzugAsText
        {
            get
            {
                if (!_project.Formteilverzug.HasValue)
                {
                    return null;
                }

                switch (_project.Formteilverzug)
                {
                    case Project.ETypeOfFormteilVerzug.bedeutungslos:
                        return PolCycleTime.Language.Properties.Resources.EherBedeutungslos;
                    case Project.ETypeOfFormteilVerzug.merklich:
                        return PolCycleTime.Language.Properties.Resources.Merklich;
                    case Project.ETypeOfFormteilVerzug.gross:
                        return PolCycleTime.Language.Properties.Resources.Gross;
                    default:
                        return null;
                }
            }
        }

        public bool IsDebugVersion => CycleTimeGuiManager.Instance.IsDebugConfiguration;

        public bool IsDemoVersion => CycleTimeGuiManager.Instance.DemoVersion;

        public bool IstAmorpherThermoplast => _project.IstAmorpherThermoplast;

        public bool IstTeilkristallinerOderMesomorpherThermoplast =>
            _project.IstTeilkristallinerThermoplast || _project.IstMesomorpherThermoplast;

        public bool IstUserEntscheidungZuKristallinitaetsgradErforderlich
        {
            get { return _project.IstUserEntscheidungZuKristallinitaetsgradErforderlich; }
        }

        public GeometrieBase KuehlzeitbestimmendeGeometrie
        {
            get
            {
                // When several geometries share the largest cooling time, the first one in the
                // list wins, because OrderByDescending keeps the original order of equal keys and
                // puts null keys last. Example: cooling times 8, null, 12, 12 select the first
                // entry with 12.
                try
                {
                    // The geometry with the longest cooling time decides the cycle. Items without
                    // a cooling time are skipped, so the result is null if no geometry has been
                    // calculated yet.
                    return _currentAssignedGeometrieItemPresenterViewModels
                        .Where(m => m.GeometrieItemViewModelObject != null)
                        .OrderByDescending(m => m.GeometrieItemViewModelObject.Kuehlzeit)
                        .FirstOrDefault(m => m.GeometrieItemViewModelObject != null
                                     && m.GeometrieItemViewModelObject.Kuehlzeit != null)
                        ?.GeometrieItemViewModelObject.GeometrieObj;
                }
                catch (Exception e)
                {
                    this._loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
                    return null;
                }
            }
        }


        public bool MasseTemperaturInputsOk
        {
            get { return _project.MasseTemperaturInputsOk; }
        }

        public Brush MasseTemperaturStateBrush
        {
            get
            {
                if (!MasseTemperaturInputsOk)
                {
                    return _brushFehlendeEingaben;
                }
                return Brushes.Black;
            }
        }

        public double? MittlereWerkzeugKonturTemperatur
        {
            get { return _project.Calc_MittlereWerkzeugKonturTemperatur; }
        }

        /// <summary>
        /// Gate for Project_PropertyChanged, which passes the event args in; the change is
        /// processed only when this returns true. Nothing in this class assigns it.
        /// </summary>
        public Func<PropertyChangedEventArgs, bool> OnProjectPropertyChanged { get; set; }

        public string PolymerKonturTemperaturBereich
        {
            get
            {
                if (_project.RelatedDomainFormStoff == null)
                {
                    return null;
                }

                // Only the upper bound is checked for null. Example: a null lower bound and an
                // upper bound of 80 give " ... 80".
                var eigenschaftswert = FormmasseVEigenschaftsWert(nameof(Project.KonturTemperatur), false);
                if (eigenschaftswert == null)
                {
                    return null;
                }

                return
                    $"{FormmasseVEigenschaftsWert(nameof(Project.KonturTemperatur), true)} ... {eigenschaftswert}";
            }
        }

        public string PolymerMasseTemperaturBereich
        {
            get
            {
                if (_project.RelatedDomainFormStoff == null)
                {
                    return null;
                }

                // Neither bound is checked here, so two null bounds give " ... ".
                return
                    $"{FormmasseVEigenschaftsWert(nameof(Project.MasseTemperatur), true)} ... {FormmasseVEigenschaftsWert(nameof(Project.MasseTemperatur), false)}";
            }
        }

        /// <summary>
        /// Null when the project is null; otherwise it passes on the project's nullable answer
        /// unchanged.
        /// </summary>
        public bool? PossibleFormmasseMitNukleierungsmittel => _project?.IsPossibleFormmasseMitNukleierungsmittel;

        public Project Project => _project;

        public DmFormStoff ReleatedFormStoff => _project.RelatedDomainFormStoff;

        public double? ResultierendeKuehlzeit
        {
            get
            {
                try
                {
                    // Max over double? skips null cooling times and returns null for an empty
                    // list. An item without a GeometrieItemViewModelObject throws, and the catch
                    // turns that into null.
                    return _currentAssignedGeometrieItemPresenterViewModels.Select(m => m.GeometrieItemViewModelObject.Kuehlzeit)
                        .Max();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The cycle time is the largest cooling time of all geometries plus the demoulding and
        /// dry-run time, for example 14.2 s + 6.0 s = 20.2 s. It is null as soon as any one of the
        /// three parts is missing.
        /// </summary>
        public double? ResultierendeZykluszeit =>
            KuehlzeitbestimmendeGeometrie == null
            || EntformUndTrockenlaufzeit == null
            || ResultierendeKuehlzeit == null
                ? (double?)null
                : ResultierendeKuehlzeit.Value + EntformUndTrockenlaufzeit.Value;


        public double? SchmelzwaermeKennzahl => _project.Calc_SchmelzwaermeKennzahl;

        /// <summary>
        /// Read-only here. Change the selection through SetAsSelectedFormstoffItem so that
        /// Project.Polymer follows it.
        /// </summary>
        public FormstoffItemViewModel SelectedFormstoffItem => _selectedFormstoffItem;

        public bool ShowGeometrienLupe
        {
            get => _showGeometrienLupe;
            set
            {
                _showGeometrienLupe = value;
                NotifyPropertyChanged(m => ShowGeometrienLupe);
            }
        }


        public bool ShowOnlyPolymereUndZusatzStoffeDerDemoVersion
        {
            get => _showOnlyPolymereUndZusatzStoffeDerDemoVersion;
            set
            {
                _showOnlyPolymereUndZusatzStoffeDerDemoVersion = value;
                // The selection is remembered by short name before refiltering and reapplied
                // afterwards. If the polymer is no longer in the filtered list, the selection
                // becomes null.
                var tempKuerzel = _selectedFormstoffItem?.PolymerKuerzel;
                FilterTheFormstoffItems();
                SetAsSelectedFormstoffItem(tempKuerzel);
                FilterTheZusatzstoffItems();
            }
        }
        public double? TemperaturLeitzahlDerSchmelze => _project.Calc_TemperaturLeitzahlDerSchmelze;

        public double? Trockenlaufzeit
        {
            get => _project.TrockenlaufZeitSekunden;
            set
            {
                // The setter only forwards the value to the project. The per-minute and per-hour
                // values derive from the same field, so all three are raised together.
                _project.TrockenlaufZeitSekunden = value;
                NotifyPropertyChangesOfTrockenlaufzeit();
            }
        }

        /// <summary>
        /// 90 / 1.5 is 60, so this is cycles per minute; for example, a dry-run time of 12 s gives
        /// 60 / 12 = 5 per minute. A value of 0 gives infinity, not an exception, because this is
        /// double division.
        /// </summary>
        public double? TrockenlaufzeitProMinute => _project.TrockenlaufZeitSekunden == null 
            ? (double?)null 
            : 90d / _project.TrockenlaufZeitSekunden.Value / 1.5d;

        /// <summary>
        /// 5400 / 1.5 is 3600, so this is cycles per hour; for example, 12 s gives 3600 / 12 = 300
        /// per hour.
        /// </summary>
        public double? TrockenlaufzeitProStunde => _project.TrockenlaufZeitSekunden == null 
            ? (double?)null 
            : 5400d / _project.TrockenlaufZeitSekunden.Value / 1.5d;


        public Project.ETypeOfZusatzkuehlung? TypeOfZusatzkuehlung => _project.TypeOfZusatzkuehlung;

        public string TypeOfZusatzkuehlungAsText
        {
            get
            {
                if (!_project.TypeOfZusatzkuehlung.HasValue)
                {
                    return null;
                }

                // Starts as an empty string. A value without a case therefore returns "", whereas
                // the other *AsText properties return null.
                var text = string.Empty;
                switch (_project.TypeOfZusatzkuehlung)
                {
                    case Project.ETypeOfZusatzkuehlung.Keine:
                        text = PolCycleTime.Language.Properties.Resources.Keine;
                        break;
                    case Project.ETypeOfZusatzkuehlung.ImTemperierbad:
                        text = PolCycleTime.Language.Properties.Resources.ImTemperierbad;
                        break;
                    case Project.ETypeOfZusatzkuehlung.MitErkaltungsLehre:
                        text = PolCycleTime.Language.Properties.Resources.MitErkaltungslehre;
                        break;
                }

                return text;
            }
        }

        public string WerkzeugkonturWerkstoff
        {
            get
            {
                if (!_project.TypeOfWerkzeugKonturWerkstoffe.HasValue)
                {
                    return null;
                }

                switch (_project.TypeOfWerkzeugKonturWerkstoffe)
                {
                    case Project.ETypeOfWerkzeugKonturWerkstoffe.HartNickel:
                        return PolCycleTime.Language.Properties.Resources.NurHartNickel;
                    case Project.ETypeOfWerkzeugKonturWerkstoffe.AluSpezialLegierungen:
                        return PolCycleTime.Language.Properties.Resources.AluSpezial;
                    case Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle:
                        return PolCycleTime.Language.Properties.Resources.NurChromStaehle;
                    case Project.ETypeOfWerkzeugKonturWerkstoffe.NeWerkstoffe:
                        return PolCycleTime.Language.Properties.Resources.NurNeWerkstoffe;
                    case Project.ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle:
                        return PolCycleTime.Language.Properties.Resources.UeblKonturStaehle;
                    default:
                        return null;
                }
            }
        }

        public bool WkzKonturWerkstoffeInputsOk
        {
            get { return _project.WkzKonturWerkstoffeInputsOk; }
        }

        public Brush WkzKonturWerkstoffeStateBrush
        {
            get
            {
                if (!WkzKonturWerkstoffeInputsOk)
                {
                    return _brushFehlendeEingaben;
                }
                return Brushes.Black;
            }
        }

        public bool WkzTemperierungInputsOk
        {
            get { return _project.WkzTemperierungInputsOk; }
        }

        public Brush WkzTemperierungStateBrush
        {
            get
            {
                if (!WkzTemperierungInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public bool ZykluszeitInputsOk
        {
            get { return _project.ZykluszeitInputsOk; }
        }

        public Brush ZykluszeitStateBrush
        {
            get
            {
                if (!ZykluszeitInputsOk)
                {
                    return _brushFehlendeEingaben;
                }

                return Brushes.Black;
            }
        }

        public double? ShowCalcDichteDerSchmelzeWindow()
        {
            // Returns whatever density value the dialog produces through the GUI manager; the
            // return type allows null.
            return CycleTimeGuiManager.Instance.ShowCalcDichteSchmelzeWindow(true);
        }

        public int? ShowSgMaschinenWindow(object selectable)
        {
            // Only the stroke volume of the chosen machine is returned, or null if none was
            // chosen.
            return CycleTimeGuiManager.Instance.ShowSgmMaschinenExecute(selectable)?.Hubvolumen;
        }

        /// <summary>
        /// Searches the full polymer list, not the filtered one, so it also finds polymers that the
        /// demo filter hides.
        /// </summary>
        public DmFormStoff GetFormstoff(long? idPolymer)
        {
            // SingleOrDefault throws if two items share the same polymer id.
            return CycleTimeGuiManager.Instance.AlleFormstoffItems.SingleOrDefault(m => m.DomainFormstoff.FormStoff.Polymere.Id == idPolymer)?.DomainFormstoff;
        }

        /// <summary>
        /// Static, and reads the user settings fresh on each call, so the constructor and
        /// OnSettingsChanged both get the values current at that moment.
        /// </summary>
        public static List<KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>> CreateListOfWaermeindringzahlenWkzWerkstoffe()
        {
            // All five values are read as int from the user settings under these exact keys.
            var wie = UserSettingsProvider.GetValue<int>("Wärmeeindringzahl.ÜblicheKonturstähle");
            var cr = UserSettingsProvider.GetValue<int>("Wärmeeindringzahl.Chromstähle");
            var ne = UserSettingsProvider.GetValue<int>("Wärmeeindringzahl.NEWerkstoffe");
            var alu = UserSettingsProvider.GetValue<int>("Wärmeeindringzahl.AluSpezialLegierungen");
            var nio = UserSettingsProvider.GetValue<int>("Wärmeeindringzahl.Hartnickel");
            return new List<KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>>
            {
                new KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>(Project.ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle, wie),
                new KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>(Project.ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle, cr),
                new KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>(Project.ETypeOfWerkzeugKonturWerkstoffe.NeWerkstoffe, ne),
                new KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>(Project.ETypeOfWerkzeugKonturWerkstoffe.AluSpezialLegierungen, alu),
                new KeyValuePair<Project.ETypeOfWerkzeugKonturWerkstoffe, int>(Project.ETypeOfWerkzeugKonturWerkstoffe.HartNickel, nio)
            };
        }

        public void AddZusatzstoffItemToAssignedItems(ZusatzstoffItemViewModel newItemViewModel)
        {
            // Additives are identified by short name, so adding the same additive twice is
            // ignored. Duplicates already in the list make SingleOrDefault throw.
            var matchingItem = _currentAssignedZusatzstoffItemViewModels
                .SingleOrDefault(m => m.DomainZusatzStoff.ZusatzStoff.Kuerzel == newItemViewModel.DomainZusatzStoff.ZusatzStoff.Kuerzel);
            if (matchingItem != null)
            {
                return;
            }

            _currentAssignedZusatzstoffItemViewModels.Add(newItemViewModel);
        }

        public bool CheckAndInformPolymerIsUseable(FormstoffItemViewModel formstoffItem)
        {
            // The restriction applies only to the demo edition; the full version accepts every
            // polymer.
            if (CycleTimeGuiManager.Instance.DemoVersion && !formstoffItem.Useable)
            {
                // The message names the polymer by its short name. The method returns false after
                // the user closes the box.
                MessageBox.Show(string.Format(PolCycleTime.Language.Properties.Resources.DEMO_PolymerKannNichtVerwendetWerden,
                    formstoffItem.DomainFormstoff.FormStoff.Polymere.Kuerzel), PolCycleTime.Language.Properties.Resources.DemoVersion,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        public bool CheckAndInformZusatzstoffIsUseable(ZusatzstoffItemViewModel zusatzstoffItem)
        {
            // Applies the same rule as CheckAndInformPolymerIsUseable to an additive, naming it by
            // its short name.
            if (CycleTimeGuiManager.Instance.DemoVersion && !zusatzstoffItem.Useable)
            {
                MessageBox.Show(string.Format(PolCycleTime.Language.Properties.Resources.DEMO_ZusatzstoffKannNichtVerwendetWerden,
                    zusatzstoffItem.DomainZusatzStoff.ZusatzStoff.Kuerzel), PolCycleTime.Language.Properties.Resources.DemoVersion,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Erstellt eine (tiefe) Kopie des aktuellen Projekts (vor allem fuer Verweilzeit-Berechnung)
        /// </summary>
        /// <returns>Das (tief) kopierte Projekt</returns>
        public Project CloneCurrentProject()
        {
            // Takes a deep copy by round-tripping through the same JSON the project files use. A
            // null path means nothing is written to disk. Members that SaveProjectData does not
            // write are not carried over to the copy.
            var msg = SaveProjectData(null);
            var project = new Project();
            var data = CycleTimeGuiManager.Instance.ConvertAndDeserializeDataFromDataContainer(msg);
            CycleTimeGuiManager.Instance.SetProjectMembers(ref project, data);
            return project;
        }

        public void InsertOrUpdateZusatzStoffanteil(ZusatzstoffItemViewModel zusatzstoffItemViewModel)
        {
            // Returns early only when there is no additive id and no percentage either.
            if (zusatzstoffItemViewModel.DomainZusatzStoff == null
                || zusatzstoffItemViewModel.DomainZusatzStoff.ZusatzStoff.Id == 0)
            {
                if (zusatzstoffItemViewModel.MasseAnteilProzent == null)
                {
                    return;
                }
            }


            // Matches by additive id. Entries whose additive is null are skipped, and two entries
            // with the same id make SingleOrDefault throw.
            var existingZusatzStoffAnteil = _project.DomainZusatzStoffAnteile
                .SingleOrDefault(m => m.ZusatzStoffAnteil.ZusatzStoffe != null
                                      && m.ZusatzStoffAnteil.ZusatzStoffe.Id ==
                                      zusatzstoffItemViewModel.DomainZusatzStoff.ZusatzStoff.Id);
            if (existingZusatzStoffAnteil != null)
            {
                // The existing entry gets the view model's additive object, so edits to the
                // additive reach the project. Example: a percentage of 12.5 sets both ProzentVon
                // and ProzentBis to 12.5. A null percentage still writes null into ProzentBis.
                existingZusatzStoffAnteil.ZusatzStoffAnteil.ZusatzStoffe = zusatzstoffItemViewModel.DomainZusatzStoff.ZusatzStoff;
                existingZusatzStoffAnteil.ZusatzStoffAnteil.ProzentBis = zusatzstoffItemViewModel.MasseAnteilProzent;
                // A null percentage leaves the existing lower bound unchanged.
                if (zusatzstoffItemViewModel.MasseAnteilProzent != null)
                {
                    existingZusatzStoffAnteil.ZusatzStoffAnteil.ProzentVon = zusatzstoffItemViewModel.MasseAnteilProzent.Value;
                    existingZusatzStoffAnteil.ZusatzStoffAnteil.ProzentBis = zusatzstoffItemViewModel.MasseAnteilProzent;
                }
            }
            else
            {
                // A new share takes ProzentBis from the percentage and sets ProzentVon only when a
                // percentage exists. It is wrapped in a DmZusatzStoffAnteil before it is added.
                var settingsZusatzstoffAnteil = new ZusatzStoffAnteil
                {
                    ZusatzStoffe = zusatzstoffItemViewModel.DomainZusatzStoff.ZusatzStoff,
                    ProzentBis = zusatzstoffItemViewModel.MasseAnteilProzent,
                };
                if (zusatzstoffItemViewModel.MasseAnteilProzent != null)
                {
                    settingsZusatzstoffAnteil.ProzentVon = zusatzstoffItemViewModel.MasseAnteilProzent.Value;
                }

                _project.DomainZusatzStoffAnteile.Add(new DmZusatzStoffAnteil(settingsZusatzstoffAnteil));
            }

            // Raised explicitly because changing an item's fields does not notify the collection.
            _project.NotifyPropertyChanged(m => _project.DomainZusatzStoffAnteile);
        }

        /// <summary>
        ///     Laedt ein Projekt aus einer Projektdatei
        /// </summary>
        /// <param name="filePath">Pfad der Projektdatei</param>
        public void LoadProject(string filePath)
        {
            try
            {
                // The chart window refers to the previous project, so it is force-closed rather
                // than only hidden.
                DisposeChartsView(); // da ein neues Projekt geladen wird!
                ResetTheMembersOfProject(ref _project);
                NotifyPropertyChanged(m => Project); // nachdem _project resettet
                NotifyPropertyChangesOfTrockenlaufzeit(); // nachdem _project resettet
                // While the file is applied to the project, the project's own change notifications
                // are switched off, so every deserialized member does not start its own
                // recalculation; the calculation runs once further down instead.
                RegisterOfProjectPropertyChanges(false); // fuer Projektbenachrichtigungen bzgl. alles uebrige loeschen!
                
                // The first callback stores the file's data version. The second runs for a polymer
                // that the demo edition cannot use, and removes it from the project.
                LoadDataFromDataContainer(filePath, version =>
                {
                    DataVersion = version;
                }, polymerItem =>
                {
                    // This runs while the project subscription is switched off, so the dependent
                    // members are reset here directly instead of through Project_PropertyChanged.
                    _project.Polymer = null;
                    _project.ResetDependendMembersBecausePolymerChanged();
                    _project.RelatedDomainFormStoff = null;
                });

                // Must run before the calculation below and before any later user edits, otherwise
                // changes would no longer reach Project_PropertyChanged.
                RegisterOfProjectPropertyChanges(true); // fuer Projektbenachrichtigungen wieder reinsetzen!

                // Runs after loading so that the demo check sees the complete loaded project. It
                // may show a dialog.
                CheckDemoversionRestrictions(_project);

                // The old results are cleared before the single calculation after loading.
                _project.ResetProjectCalculationMembers();
                _project.CalculationIfPossible(OnLogging);
                CheckInputValuesAndAddResults();

                // Notifies the UI last, once the results of the calculation exist.
                NotifyEigenschaftenAbhaengigVonProjektdatenAenderung(); // zum Schluss

                NotifyPropertyChanged(m => Project);
                NotifyPropertyChangesOfTrockenlaufzeit(); // nachdem _project neu geladen (inkl. evtl. zu uebernehmd "Trockenlaufzeit")
                // Reached only when everything above succeeded. The reset at the start has already
                // cleared the path, so a failed load leaves no file path set.
                CurrentProjectFilePath = filePath;
                // Indiz dafuer, dass neue Projektdaten geladen wurden:
                _eventAggregator.GetEvent<ProjectLoadedEvent>()?.Publish(filePath);
            }
            catch (Exception e)
            {
                // A failed load is only logged; the user gets no message, and the project stays in
                // whatever state it had reached.
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
                // Reconnects the project after a failed load, so later edits still recalculate
                // even though loading stopped while notifications were switched off.
                RegisterOfProjectPropertyChanges(true);
            }
        }

        /// <summary>
        /// Unlike LoadProject, the project subscription stays active during the reset and no
        /// explicit calculation follows. Any change notification that the reset raises goes to
        /// Project_PropertyChanged as usual.
        /// </summary>
        public void NewProject()
        {
            DisposeChartsView();
            ResetTheMembersOfProject(ref _project);
            NotifyPropertyChanged(m => Project); // nachdem _project resettet
            NotifyPropertyChangesOfTrockenlaufzeit(); // nachdem _project resettet
        }


        #region NotifyEigenschaftenAbhaengigVonProjektdatenAenderung
    
        /// <summary>
        /// Raises change notification for the properties derived from project data, so the UI reads
        /// them again after a calculation. A new derived property refreshes only if it is added
        /// here or raised elsewhere. Reading EntscheidungZuSteigkeitHaerteNotwendig in response can
        /// also write to the project.
        /// </summary>
        public void NotifyEigenschaftenAbhaengigVonProjektdatenAenderung()
        {
            NotifyPropertyChanged(m => FormmasseInputsOk);
            NotifyPropertyChanged(m => AllProjectInputsFuerKuehlzeitBerechnungAreOk);
            NotifyPropertyChanged(m => EModulBereichByData);
            NotifyPropertyChanged(m => EingabeKuehlgeraeteSpezifischeKonturTemperaturErforderlich);
            NotifyPropertyChanged(m => EmpfohlenerKonturTempBereich);
            NotifyPropertyChanged(m => EmpfohlenerMasseTempBereich);
            NotifyPropertyChanged(m => EntformUndTrockenlaufzeit);
            NotifyPropertyChanged(m => EntformungsBedingungenInputsOk);
            NotifyPropertyChanged(m => EntformungsBedingungenStateBrush);
            NotifyPropertyChanged(m => IstEntscheidungZuIntensivKühlungMöglich);
            NotifyPropertyChanged(m => EntscheidungZuSteigkeitHaerteNotwendig);
            NotifyPropertyChanged(m => Ergebnisse);
            NotifyPropertyChanged(m => ErgebnisseHinweis);
            NotifyPropertyChanged(m => ErgebnisseKonflikt);
            NotifyPropertyChanged(m => FertigungsGenauigkeitUndVerzugInputsOk);
            NotifyPropertyChanged(m => FertigungsGenauigkeitUndVerzugStateBrush);
            NotifyPropertyChanged(m => FliessFaehigkeitStateBrush);
            NotifyPropertyChanged(m => FliessfaehigkeitInputsOk);
            NotifyPropertyChanged(m => FormmasseStateBrush);
            NotifyPropertyChanged(m => FormstoffSteifigkeitHaerteIsUsed);
            NotifyPropertyChanged(m => FormteilQualitaetInputsOk);
            NotifyPropertyChanged(m => FormteilqualitaetStateBrush);
            NotifyPropertyChanged(m => IstAmorpherThermoplast);
            NotifyPropertyChanged(m => IstUserEntscheidungZuKristallinitaetsgradErforderlich);
            NotifyPropertyChanged(m => KuehlzeitbestimmendeGeometrie);
            NotifyPropertyChanged(m => MasseTemperaturInputsOk);
            NotifyPropertyChanged(m => MasseTemperaturStateBrush);
            NotifyPropertyChanged(m => MittlereWerkzeugKonturTemperatur);
            NotifyPropertyChanged(m => PolymerKonturTemperaturBereich);
            NotifyPropertyChanged(m => PolymerMasseTemperaturBereich);
            NotifyPropertyChanged(m => PossibleFormmasseMitNukleierungsmittel);
            NotifyPropertyChanged(m => ReleatedFormStoff);
            NotifyPropertyChanged(m => ResultierendeKuehlzeit);
            NotifyPropertyChanged(m => ResultierendeZykluszeit);
            NotifyPropertyChanged(m => SchmelzwaermeKennzahl);
            NotifyPropertyChanged(m => TemperaturLeitzahlDerSchmelze);
            NotifyPropertyChanged(m => TypeOfZusatzkuehlung);
            NotifyPropertyChanged(m => TypeOfZusatzkuehlungAsText);
            NotifyPropertyChanged(m => WkzKonturWerkstoffeInputsOk);
            NotifyPropertyChanged(m => WkzKonturWerkstoffeStateBrush);
            NotifyPropertyChanged(m => WkzTemperierungInputsOk);
            NotifyPropertyChanged(m => WkzTemperierungStateBrush);
            NotifyPropertyChanged(m => ZykluszeitInputsOk);
            NotifyPropertyChanged(m => ZykluszeitStateBrush);
        }

        #endregion

        /// <summary>
        /// Compares the selected polymer's short name with designation. With no selection and a
        /// null designation, both sides are null and the result is true.
        /// </summary>
        public bool PolymerCurrentUsed(string designation)
        {
            return SelectedFormstoffItem?.DomainFormstoff.FormStoff.Polymere?.Kuerzel == designation;
        }

        public void PrintPreview(Action onShowOptionsWindow)
        {
            // The print preview is sized by the "GeometryHeight" user setting and shown modally
            // over the main window.
            var vm = new PrintPreviewViewModel(UserSettingsProvider.GetValue<int>("GeometryHeight"));
            // The caller's callback is wrapped in a lambda, so a null callback causes no error
            // when the event fires.
            vm.OnShowOptionsWindow += () => onShowOptionsWindow?.Invoke();
            // The window is modal and owned by the main window, so ShowDialog returns only after
            // it closes.
            var view = new PrintPreviewWindow() {Owner = Application.Current.MainWindow, DataContext = vm};
            view.ShowDialog();
        }

        public void RemoveZusatzstoffItemFromAssignedItems(ZusatzstoffItemViewModel item)
        {
            // Removing an assigned item raises the Remove action and so a recalculation. An item
            // that is not in the list changes nothing and raises no event.
            _currentAssignedZusatzstoffItemViewModels.Remove(item);
        }

        /// <summary>
        ///     Speichert das Projekt unter dem angegebenen Dateipfad
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveProject(string filePath)
        {
            // The path is stored before the file is written. If writing throws,
            // CurrentProjectFilePath already holds the new path and the exception goes to the
            // caller.
            CurrentProjectFilePath = filePath;
            SaveProjectData(CurrentProjectFilePath);
            // The edit time is set after the file has been written; the file itself holds its own
            // SaveDateTime.
            Project.LetzteBearbeitung = DateTime.Now;
        }

        public void SaveProjectAs(string filePath)
        {
            // Follows the same steps as SaveProject: store the path, write the file, then stamp
            // LetzteBearbeitung.
            CurrentProjectFilePath = filePath;
            SaveProjectData(CurrentProjectFilePath);
            Project.LetzteBearbeitung = DateTime.Now;
        }

     
        public void SetAsSelectedFormstoffItem(string polymerKuerzel)
        {
            // A null or empty short name clears both the selection and the project polymer.
            if (string.IsNullOrEmpty(polymerKuerzel))
            {
                _selectedFormstoffItem = null;
                _project.Polymer = null;
            }
            else
            {
                // The item is looked up only in the filtered list, so a polymer hidden by the demo
                // filter cannot be selected here.
                _selectedFormstoffItem = _currentFilteredFormstoffItems?.SingleOrDefault(m => m.PolymerKuerzel == polymerKuerzel);
                // Polymer is only reassigned when the short name really changes. Assigning it
                // raises Project_PropertyChanged, which clears dependent inputs such as the mass
                // temperature.
                if (_project.Polymer?.Kuerzel != polymerKuerzel)
                {
                    _project.Polymer = _selectedFormstoffItem?.DomainFormstoff?.FormStoff?.Polymere;
                }
            }

            // Raised on every path, including when the project polymer itself was left unchanged.
            NotifyPropertyChanged(m => SelectedFormstoffItem);
        }

        public bool ZusatzstoffCurrentUsed(string designation)
        {
            // Looks only at the assigned additives, matching by short name. A null list gives
            // false.
            return CurrentAssignedZusatzstoffItemViewModels?.Select(x => x.DomainZusatzStoff.ZusatzStoff.Kuerzel).Contains(designation) ?? false;
        }

        #region Private Methods

        private void _geometrieAuswahlView_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled so the window is only hidden and the same instance, with its
            // view model, is reused. CmdAddGeometrie_CanExecute checks this visibility.
            _geometrieAuswahlView.Hide();
            e.Cancel = true;
        }

        private void AddGeometrieItemPresenterViewModel(ref GeometrieBase geometrie)
        {
            // Passing geometrie by ref lets the factory create the instance when needed, and the
            // type name comes from the geometry itself. If anything throws, the error is only
            // logged and the geometry gets no presenter, so it is left out of the cooling time and
            // out of the next save.
            try
            {
                var itemPresenterViewModel =
                    GeometrieItemPresenterViewModel.CreateItemPresenterViewModelAndCreateGeometrieInstanceIfNecessary(
                        geometrie.TypeOfGeometrie.ToString(), ref geometrie);
                _currentAssignedGeometrieItemPresenterViewModels.Add(itemPresenterViewModel);
            }
            catch (Exception e)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            }
        }

        private void AddItemAsSorted(FormstoffItemViewModel item)
        {
            // Points to the same collection as _currentFilteredFormstoffItems, so the inserts
            // below change the list that is being searched.
            var aktuelleListe = _currentFilteredFormstoffItems;
            
            if (string.IsNullOrWhiteSpace(item?.PolymerKuerzel))
                return;

            // SingleOrDefault throws if the filtered list ever holds the same short name twice.
            var singleContained = aktuelleListe.SingleOrDefault(m => m.PolymerKuerzel == item.PolymerKuerzel);
            if (singleContained == null)
            {
                // Inserts before the first entry that sorts ordinally after the new short name, so
                // the list stays in order. If no such entry exists, the item is appended.
                var itemAfter = aktuelleListe.FirstOrDefault(m => string.CompareOrdinal(item.PolymerKuerzel, m.PolymerKuerzel) < 0);
                // Example: with keys B, D and F listed, a new key E first sorts before F, so index
                // is 2 and the list becomes B, D, E, F. A null itemAfter gives an IndexOf of -1,
                // and the item is appended.
                var index = aktuelleListe.IndexOf(itemAfter);
                if (index >= 0)
                {
                    _currentFilteredFormstoffItems.Insert(index, item);
                }
                else
                {
                    _currentFilteredFormstoffItems.Add(item);
                }
            }
        }

        private void AfterLoad_HandleAdditives(DataContainerPolCycleTime dataContainer)
        {
            // Each Add below fires the collection handler. Every loaded additive therefore starts
            // a full Recalculation and a ProjectRecalculatedEvent while the project subscription
            // is still switched off.
            foreach (var kvp in dataContainer.ZusatzStoffanteile)
            {
                // Looked up in the offered list by the short name from the file. A new view model
                // copies that item's data and takes the file's percentage, so the offered item
                // itself is never placed in the assigned list.
                var item = _currentFilteredZusatzStoffItems.SingleOrDefault(m => m.DomainZusatzStoff.ZusatzStoff.Kuerzel == kvp.Key);
                // Additives that are not in the filtered list or not usable are dropped from the
                // loaded project without a message.
                if (item?.Useable != true)
                {
                    continue;
                }

                var itemViewModel = new ZusatzstoffItemViewModel(Language)
                {
                    DomainZusatzStoff = item.DomainZusatzStoff,
                    MasseAnteilProzent = kvp.Value,
                    Useable = item.Useable,
                    IsOwnZusatzstoff = item.IsOwnZusatzstoff
                };
                CurrentAssignedZusatzstoffItemViewModels.Add(itemViewModel);
                // hier ist die project-DomainZusatzStoffAnteile-Collection noch nicht benachrichtigt, da ganze ObservableCollection noch im Projekt geladen wird!
                // daher unten erst dieser Part nochmal:
                InsertOrUpdateZusatzStoffanteil(itemViewModel);
            }
        }

        private void AfterLoad_HandleGeometries()
        {
            if (Project.Geometrien != null)
            {
                // Single throws if a geometry type is not listed exactly once in
                // MoeglicheGeometrieItems, and that exception ends the load. A geometry whose
                // third tuple element is false stays in Project.Geometrien but gets no presenter.
                foreach (var geometrieBase in Project.Geometrien)
                {
                    // Copied to a local variable because a foreach iteration variable cannot be
                    // passed by ref.
                    var geometrieObjColl = geometrieBase;
                    // in die jeweilige ViewModelCollection einfuegen - aber nur wenn loaded für DemoFlag 
                    if (CycleTimeGuiManager.Instance.MoeglicheGeometrieItems
                        .Single(m => m.Item2 == geometrieBase.TypeOfGeometrie)
                        .Item3)
                    {
                        AddGeometrieItemPresenterViewModel(ref geometrieObjColl);
                    }
                }
            }
        }

        private void AfterLoad_HandleRelatedFormstoff(Action<FormstoffItemViewModel> onFormstoffNotUseable, DataContainerPolCycleTime dataContainer)
        {
            if (_project.RelatedDomainFormStoff != null)
            {
                // The polymer is looked up by the short name from the file. If it is not in the
                // filtered list, nothing is selected.
                var polymer = _currentFilteredFormstoffItems.SingleOrDefault(m => m.DomainFormstoff.FormStoff.Polymere.Kuerzel == dataContainer.PolymerKuerzel);
                if (polymer == null)
                {
                    SetAsSelectedFormstoffItem(null);
                    return;
                }

                // In the demo edition this shows a warning, and the polymer is then deselected via
                // the callback and the null selection.
                var result = CheckAndInformPolymerIsUseable(polymer);
                if (!result)
                {
                    onFormstoffNotUseable?.Invoke(polymer);
                }

                SetAsSelectedFormstoffItem(result ? polymer.PolymerKuerzel : null);
            }
        }

        private void CheckDemoversionRestrictions(Project project)
        {
            // Any demo restriction text produced by the check is shown to the user as information.
            InteractorCycleTime.Instance.CheckAgainstDemoVersion(project, out var dialogText);

            if (!string.IsNullOrWhiteSpace(dialogText))
            {
                MessageBox.Show(WindowsHelper.GetAppMainWindow(),
                    dialogText,
                    PolCycleTime.Language.Properties.Resources.DemoVersion,
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Appends conflicts and hints for the contour temperature, the mass temperature and
        /// sprue-free demoulding to the project's results. The temperature checks run only when the
        /// moulding compound inputs are complete, and the demoulding check runs only when the
        /// demoulding inputs are complete.
        /// </summary>
        private void CheckInputValuesAndAddResults()
        {
            // Any exception is logged and ends the checks. Results added before it stay in place,
            // and the later checks are skipped.
            try
            {
                if (FormmasseInputsOk)
                {
                    if (_project?.KonturTemperatur != null)
                    {
                        // Example: a polymer range of 20 to 80 and a contour temperature of 90 add
                        // a conflict. With a recommended range of 40 to 60, the same 90 also adds
                        // a hint.
                        var maxKonturTemp = FormmasseVEigenschaftsWert(
                            nameof(Project.KonturTemperatur), false);
                        var minWert = FormmasseVEigenschaftsWert(
                            nameof(Project.KonturTemperatur), true);

                        // The contour temperature is only checked against the polymer range when
                        // the user has not accepted an uneven part surface; null counts as not
                        // accepted. A missing range value skips only this check, not the ones below.
                        if (_project?.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche != true
                            && maxKonturTemp != null && minWert != null)
                        {
                            var konturTemp = _project.KonturTemperatur.Value;

                            // zulaessige Konturtemp:
                            if (konturTemp < minWert.Value || konturTemp > maxKonturTemp)
                            {
                                // Results are appended without a duplicate check. Callers reset
                                // the calculation members beforehand, which this relies on to
                                // start from a fresh result list.
                                _project.Ergebnisse.Add(new Ergebnis
                                {
                                    Info = PolCycleTime.Language.Properties.Resources.WkzKonturTempAusserhalbZulBereich,
                                    TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Konflikt
                                });
                            }

                            // empfohlene Konturtemp
                            if (_project.GetEmpfohlenerKonturTempBereich(out var emVon, out var emBis))
                            {
                                // If one bound is null, the lifted comparison is false, so that
                                // side never adds the hint.
                                if (konturTemp < emVon || konturTemp > emBis)
                                {
                                    _project.Ergebnisse.Add(new Ergebnis
                                    {
                                        Info = PolCycleTime.Language.Properties.Resources.Konturtemperatur_befindet_sich_ausserhalb_empfohlenen,
                                        TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Hinweis
                                    });
                                }
                            }
                        }
                    }


                    // The mass-temperature check runs even when the contour check above was
                    // skipped, because both depend only on FormmasseInputsOk.
                    if (_project.MasseTemperatur != null)
                    {
                        // zulaessige Masseremp:
                        var minWert = FormmasseVEigenschaftsWert(
                            nameof(Project.MasseTemperatur), true);
                        var maxWert = FormmasseVEigenschaftsWert(
                            nameof(Project.MasseTemperatur), false);
                        // This return leaves the whole method, not only the mass-temperature
                        // block. The demoulding check further down is therefore also skipped when
                        // the polymer has no mass-temperature range.
                        if (minWert == null || maxWert == null)
                        {
                            return;
                        }

                        // An out-of-range mass temperature is a conflict, while leaving only the
                        // recommended range (below) is a hint.
                        if (_project.MasseTemperatur.Value < minWert.Value || _project.MasseTemperatur.Value > maxWert.Value)
                        {
                            _project.Ergebnisse.Add(new Ergebnis
                            {
                                Info = PolCycleTime.Language.Properties.Resources.MasseTempAusserhalbZulBereich,
                                TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Konflikt
                            });
                        }

                        // empfohlene Masseremp
                        if (_project.GetEmpfohlenerMasseTempBereich(out var emVon, out var emBis))
                        {
                            // Example: a recommended range of 220 to 260 and a mass temperature of
                            // 270 add a hint. A null bound makes its side of the comparison false.
                            if (_project.MasseTemperatur.Value < emVon || _project.MasseTemperatur.Value > emBis)
                            {
                                _project.Ergebnisse.Add(new Ergebnis
                                {
                                    Info = PolCycleTime.Language.Properties.Resources.Massetemperatur_befindet_sich_ausserhalb_empfohlenen,
                                    TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Hinweis
                                });
                            }
                        }
                    }
                }

                if (EntformungsBedingungenInputsOk)
                {
                    // Only a project set to leave no sprue waste is checked here. Any geometry in
                    // the sprue group is then reported as a conflict.
                    if (_project.TypeOfAngussEntformung == Project.ETypeOfAngussEntformung.KeinAngussAbfall)
                    {
                        // wenn dazu noch Geometrien mit Angussfunktion:
                        if (_project.Geometrien.Any(m => m.Gruppe == GeometrieBase.ETypeOfGeometrieGruppe.Anguss))
                        {
                            _project.Ergebnisse.Add(new Ergebnis
                            {
                                Info = PolCycleTime.Language.Properties.Resources.HinweisWegenEntformungOhneAngussAbfall,
                                TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Konflikt
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            }
        }

        private bool CmdAddGeometrie_CanExecute(object obj)
        {
            // Returns false only while the selection window is visible, so the command is off
            // while it is shown.
            return _geometrieAuswahlView == null || _geometrieAuswahlView.Visibility != Visibility.Visible;
        }

        private void CmdAddGeometrie_Execute(object obj)
        {
            // The window and its view model are created once. Later calls show the same instance
            // again, so its state carries over from the previous use.
            if (_geometrieAuswahlView == null)
            {
                _geometrieAuswahlView = new GeometrieAuswahlWindow();
                _geometrieAuswahlView.Closing += _geometrieAuswahlView_Closing;
                _geometrieAuswahlView.Owner = Application.Current.MainWindow;
                
                var viewModel = new GeometrieAuswahlViewModel();
                _geometrieAuswahlView.DataContext = viewModel;
                _geometrieAuswahlView.Owner = Application.Current.MainWindow;
            }

            _geometrieAuswahlView.Show();
        }

        private bool CmdSelectGeometrieForChart_CanExecute(object obj)
        {
            return true;
        }

        private void CmdSelectGeometrieForChart_Execute(object obj)
        {
            // A parameter that is not a presenter, or a presenter without a geometry object,
            // publishes null.
            var geometrieViewItemModel = obj as GeometrieItemPresenterViewModel;

            _eventAggregator.GetEvent<SelectGeometrieForChartEvent>().Publish(
                geometrieViewItemModel?.GeometrieItemViewModelObject?.GeometrieObj);
        }

        private bool CmdShowChart_CanExecute(object obj)
        {
            // A chart needs at least one geometry, all geometry parameters set, and all
            // cooling-time inputs complete.
            return _project?.Geometrien?.FirstOrDefault() != null
                   && _project.AlleParameterAllerGeometrienSindGesetzt() == true
                   && AllProjectInputsFuerKuehlzeitBerechnungAreOk;
        }

        private void CmdShowChart_Execute(object obj)
        {
            // The window is created even when the chart type below turns out to be unsupported.
            _chartsWindow = CreateOrGetChartsWindowInstance();

            // eine grobe Fehlermeldung falls der Chart für die übergebene EigenschaftsName auf die PROJEKT-eigenschaftswerte nicht unterstützt ist:
            var cmdParam = obj as string;
            var typeOfChart = GetTypeOfChart(cmdParam);
            var typeOfChartValue = GetTypeOfChartValue(cmdParam);
            // Only properties mapped in both GetTypeOfChart and GetTypeOfChartValue can be
            // charted.
            if (typeOfChart == null || typeOfChartValue == null)
            {
                MessageBox.Show("Chart-Typ (noch) nicht berücksichtigt!");
                return;
            }

            // set Werte in chartsViewModel
            var viewModel = _chartsWindow.DataContext as ChartsViewModel;
            // This is the view model set up in CreateOrGetChartsWindowInstance. It takes the chart
            // type and value before the first geometry is handed over.
            viewModel.TypeOfChart = typeOfChart;
            viewModel.TypeOfChartValue = typeOfChartValue;

            // um die erste Geometrie verwenden bei FormteilGenauigkeit/Verzug - für Beschreibungstext Y-Achse:
            viewModel.CreateAndNotifyGeometrieItemPresenterViewModel(_project.Geometrien.First(), false);

            // The chart is rebuilt after the window is shown, on every execution of the command.
            _chartsWindow.Show();
            viewModel.ReCreateTheChart();
        }

        private ChartsWindow CreateOrGetChartsWindowInstance()
        {
            // The Closing handler below is attached only once, when the window is created, and it
            // checks ForceClose on every close.
            if (_chartsWindow == null)
            {
                _chartsWindow = new ChartsWindow();
                _chartsWindow.Closing += (sender, args) =>
                {
                    // Only DisposeChartsView sets ForceClose; any other close just hides the
                    // window.
                    if (_chartsWindow.ForceClose)
                    {
                        return;
                    }

                    _chartsWindow.Hide();
                    args.Cancel = true;
                };
                _chartsWindow.Owner = Application.Current.MainWindow;

                var viewModel = new ChartsViewModel(_chartsWindow);
                _chartsWindow.DataContext = viewModel;
            }

            return _chartsWindow;
        }

        private void CurrentAssignedZusatzstoffItemViewModels_OnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove trigger a recalculation. Clear() raises Reset, so clearing the
            // list during a project reset does not recalculate.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                Recalculation();
                NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
                _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
            }
        }

        private void DisposeChartsView()
        {
            // Hides the window first, then sets ForceClose so the Closing handler lets this close
            // through instead of cancelling it. Nulling the field makes the next chart request
            // build a new window.
            if (_chartsWindow != null)
            {
                _chartsWindow.Hide();
                _chartsWindow.ForceClose = true;
                _chartsWindow.Close();
                _chartsWindow = null;
            }
        }

        private void FilterTheFormstoffItems()
        {
            // The full list is sorted by short name here. The first loop drops shown items that
            // are no longer in it, counting down so that RemoveAt does not shift the entries still
            // to be visited.
            var list = CycleTimeGuiManager.Instance.AlleFormstoffItems;
            list = list.OrderBy(m => m.DomainFormstoff.FormStoff.Polymere.Kuerzel).ToList();
            for (int i = _currentFilteredFormstoffItems.Count - 1; i >= 0; i--)
            {
                if (!list.Contains(_currentFilteredFormstoffItems[i]))
                {
                    _currentFilteredFormstoffItems.RemoveAt(i);
                }
            }
            if (_showOnlyPolymereUndZusatzStoffeDerDemoVersion)
            {
                // Counts back one after RemoveAt so the item that moves up into slot i is not
                // skipped. In this mode items are only removed, never added.
                for (int i = 0; i < _currentFilteredFormstoffItems.Count; i++)
                {
                    if (!_currentFilteredFormstoffItems[i].Useable)
                    {
                        _currentFilteredFormstoffItems.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                // Without the demo filter, every item not yet listed is added at its sorted place.
                // Items that are already shown and still in the full list stay as they are.
                foreach (var item in list)
                {
                    AddItemAsSorted(item);
                }
            }
            // Raised even though the collection object stayed the same.
            NotifyPropertyChanged(m => FilteredFormstoffItems);
        }

        private void FilterTheZusatzstoffItems()
        {
            // Cleared first, which raises a Reset for bound views. A null full list leaves the
            // offered list empty.
            _currentFilteredZusatzStoffItems.Clear();
            
            var list = CycleTimeGuiManager.Instance.AlleZusatzstoffItems;
            if (list == null)
            {
                return;
            }

            list = list.OrderBy(m => m.DomainZusatzStoff.ZusatzStoff.Kuerzel).ToList();
            
            if (ShowOnlyPolymereUndZusatzStoffeDerDemoVersion)
            {
                list = list.Where(m => m.Useable).ToList();
            }

            // Added one by one, so each item raises its own Add event on the offered list.
            list.ForEach(m => _currentFilteredZusatzStoffItems.Add(m));
            
            NotifyPropertyChanged(m => FilteredZusatzstoffItems);
        }

        /// <summary>
        /// vonWert true reads the lower processing bound of the named property, and false reads the
        /// upper bound. Both give null when there is no project or no related compound.
        /// </summary>
        private double? FormmasseVEigenschaftsWert(string name, bool vonWert)
        {
            if (_project == null || _project.RelatedDomainFormStoff == null)
            {
                return null;
            }

            if (!vonWert)
            {
                return _project.RelatedDomainFormStoff.GetVerarbeitungsEigenschaftswertBis(name);
            }

            return _project.RelatedDomainFormStoff.GetVerarbeitungsEigenschaftswertVon(name);
        }

       

        /// <summary>
        /// Returns the larger of the given maximum and the recommended upper contour temperature,
        /// but only when the part is marked for optical use. Example: a maximum of 70 and a
        /// recommended upper bound of 80 give 80. When the flag is false or null, 70 comes back
        /// unchanged.
        /// </summary>
        private double GetMaxWkzKonturTempIfOptischeAnwendung(double max)
        {
            if (_project.FormteilFuerOptischAktiveAnwendungen != null)
            {
                if ((bool) _project.FormteilFuerOptischAktiveAnwendungen)
                {
                    // falls Optische Anw gewuenscht: max konturtemp = von empfohlenen Bereich:
                    _project.GetEmpfohlenerKonturTempBereich(out var emVon, out var emBis);
                    max = Math.Max(max, (double) emBis);
                }
            }

            return max;
        }

        /// <summary>
        /// Maps a hardness range to its resource text. A null input, or a value without a case,
        /// gives null.
        /// </summary>
        private string GetTextOfSteifigkeitHaerte(Project.EFormstoffSteifigkeitHaerte? result)
        {
            if (result == null)
            {
                return null;
            }

            switch (result.Value)
            {
                case Project.EFormstoffSteifigkeitHaerte.EModulGroesser1200:
                    return PolCycleTime.Language.Properties.Resources.EModulGr1200;
                case Project.EFormstoffSteifigkeitHaerte.EModulGroesser30Bis1200:
                    return PolCycleTime.Language.Properties.Resources.EModul30Bis1200;
                case Project.EFormstoffSteifigkeitHaerte.EModul3bis30:
                    return PolCycleTime.Language.Properties.Resources.EModul3Bis30;
                case Project.EFormstoffSteifigkeitHaerte.EModulKleiner3:
                    return PolCycleTime.Language.Properties.Resources.EModulKl3;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any property added here also needs a case in GetTypeOfChartValue, otherwise the chart is
        /// rejected.
        /// </summary>
        private ETypeOfChart? GetTypeOfChart(string projectPropertyName)
        {
            if (projectPropertyName == nameof(Project.FormmasseFliessfaehigkeit)
                || projectPropertyName == nameof(Project.TypeOfFertigungsGenauigkeit)
                || projectPropertyName == nameof(Project.FliesswiderstandWkzKonturen)
                || projectPropertyName == nameof(Project.TypeOfWerkzeugKonturWerkstoffe))
            {
                return ETypeOfChart.Balken;
            }


            if (projectPropertyName == nameof(Project.MasseTemperatur)
                || projectPropertyName == nameof(Project.KonturTemperatur))
            {
                return ETypeOfChart.Linien;
            }

            return null;
        }

        private ETypeOfChartValue? GetTypeOfChartValue(string projectPropertyName)
        {

            if (projectPropertyName == nameof(Project.FormmasseFliessfaehigkeit))
            {
                return ETypeOfChartValue.FliessFaehigkeit;
            }

            if (projectPropertyName == nameof(Project.TypeOfWerkzeugKonturWerkstoffe))
            {
                return ETypeOfChartValue.KonturStaehle;
            }

            if (projectPropertyName == nameof(Project.KonturTemperatur))
            {
                return ETypeOfChartValue.KonturTemperatur;
            }

            if (projectPropertyName == nameof(Project.FliesswiderstandWkzKonturen))
            {
                return ETypeOfChartValue.FliessWiderstand;
            }

            if (projectPropertyName == nameof(Project.TypeOfFertigungsGenauigkeit))
            {
                return ETypeOfChartValue.FertigungsGenauigkeit;
            }

            if (projectPropertyName == nameof(Project.MasseTemperatur))
            {
                return ETypeOfChartValue.MasseTemperatur;
            }

            return null;
        }

        private bool IstUserEntscheidungZuSteifigkeitHaerteNotwendig()
        {
            // Steifheit muss nur entschieden werden, falls Formmasse bestimmt ist:
            try
            {
                if (!FormmasseInputsOk)
                {
                    return false;
                }

                // This getter has a side effect: when no user decision is needed, it writes the
                // hardness range from the material data into the project.
                var ctRet = _project.IstUserEntscheidungZuSteifigkeitHaerteNotwendig();
                if (ctRet == false)
                {
                    // keine Entscheidung durch den Nutzer notwendig, daher Bereich aus den Werkstoffdaten setzen:
                    _project.SetFormstoffHaerteBereichByWstDaten();
                }

                return ctRet;
            }
            catch (Exception e)
            {
                this._loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Errors are logged here and then rethrown, so LoadProject's catch also runs and
        /// reconnects the project subscription. The members are set before the polymer, additives
        /// and geometries are filtered, so the filters see the file's values.
        /// </summary>
        private void LoadDataFromDataContainer(string filePath, Action<string> onDataVersion,
            Action<FormstoffItemViewModel> onFormstoffNotUseable)
        {
            try
            {
                // Projektdatei lesen und deren Inhalt deserialisieren:
                string messageText = File.ReadAllText(filePath);
                // Uses the same converter as CloneCurrentProject; a null result means the text
                // could not be turned into a data container.
                var deserializedData = CycleTimeGuiManager.Instance.ConvertAndDeserializeDataFromDataContainer(messageText);

                // An unreadable file leaves the project in the reset state that LoadProject
                // created before this call.
                if (deserializedData == null)
                {
                    throw new InvalidDataException(filePath);
                }

                // Problems found while applying the file are shown to the user as information
                // boxes, not as errors.
                CycleTimeGuiManager.Instance.SetProjectMembers(ref _project, deserializedData,
                    msg =>
                    {
                        MessageBox.Show(msg, PolCycleTime.Language.Properties.Resources.Hinweis, MessageBoxButton.OK,
                            MessageBoxImage.Information);
                    });

                onDataVersion?.Invoke(deserializedData.DataVersion);

                // Polymer, Zusatzstoffe und Geometrien nur uebernehmen, soweit sie in dieser Version verwendbar sind:
                AfterLoad_HandleRelatedFormstoff(onFormstoffNotUseable, deserializedData);
                AfterLoad_HandleAdditives(deserializedData);
                AfterLoad_HandleGeometries();
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Raises the dry-run time and both values derived from it; it is called whenever the
        /// project was reset, loaded or its dry-run time set.
        /// </summary>
        private void NotifyPropertyChangesOfTrockenlaufzeit()
        {
            NotifyPropertyChanged(m => Trockenlaufzeit);
            NotifyPropertyChanged(m => TrockenlaufzeitProMinute);
            NotifyPropertyChanged(m => TrockenlaufzeitProStunde);
        }

        private void OnGeometrieEdited(GeometrieBase geometrie)
        {
            // Unlike Recalculation, this does not rebuild the additive list, because editing a
            // geometry leaves the additives unchanged.
            _project.ResetProjectCalculationMembers();
            _project.CalculationIfPossible(OnLogging);
            CheckInputValuesAndAddResults();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
        }

        private void OnGeometrieSelectedToAdd(PayloadSelectGeometrieToAdd payload)
        {
            // Only selections coming from the geometry selection window are added here.
            if (payload.SenderType != typeof(GeometrieAuswahlWindow))
            {
                return;
            }

            // Starts as null, so the factory creates a new geometry of the requested type and
            // passes it back by ref.
            GeometrieBase geometrie = null;
            var geo1 = GeometrieItemPresenterViewModel
                .CreateItemPresenterViewModelAndCreateGeometrieInstanceIfNecessary(
                    payload.TypeOfGeometrieAsString, ref geometrie);
            _currentAssignedGeometrieItemPresenterViewModels.Add(geo1);

            // The view model creates the geometry instance, which is then also added to the
            // project so both lists hold the same object.
            Project.AddGeometrie(geometrie);

            if (!_dontShowAgainAboutUebernahmeGeometrie)
            {
                MessageBoxDontAskMeAgain.Show(PolCycleTime.Language.Properties.Resources.HinweisGeometrieUebernahme,
                    PolCycleTime.Language.Properties.Resources.GeometrieUebernehmen, MessageBoxButton.OK,
                    PolCycleTime.Language.Properties.Resources.HinweisNichtMehrAnzeigen,
                    ref _dontShowAgainAboutUebernahmeGeometrie);
            }
        }

        private void OnGeometrieSelectedToDelete(GeometrieBase obj)
        {
            // The geometry is removed from the project first. Its presenter is then found by
            // reference to the same geometry object.
            Project.RemoveGeometrie(obj);
            // If no item matches, Remove(null) simply changes nothing.
            _currentAssignedGeometrieItemPresenterViewModels.Remove(
                _currentAssignedGeometrieItemPresenterViewModels.SingleOrDefault(m => m.GeometrieItemViewModelObject.GeometrieObj == obj));
            Recalculation();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
        }

        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            FilterTheZusatzstoffItems();
            // Each licence check also switches the geometry magnifier back on.
            ShowGeometrienLupe = true;
            
            // wegen evtl. geaenderter Lizenzbedingungen:
            FilterTheFormstoffItems();
            FilterTheZusatzstoffItems();
            // IsDemoVersion is notified because the licence result can change it.
            NotifyPropertyChanged(m => IsDemoVersion);
        }

        private void OnLogging(string info)
        {
            // Calculation details are logged only for developer users.
            if (UserSettingsProvider.UserIsTelvibexDeveloper() == true)
            {
                _loggingService?.Info(GetType(), info);
            }
        }

        private void OnOwnMaschineDataChanged(SgMaschine obj)
        {
            // Only updates the machine items in the GUI manager; no recalculation follows here.
            CycleTimeGuiManager.Instance.UpdateMaschineItemsWithOwnMaschineItem(obj);
        }

        private void OnOwnMaschinesChanged(List<SgMaschine> ownMaschines)
        {
            CycleTimeGuiManager.Instance.UpdateMaschineItemsWithOwnMaschineItems(ownMaschines);
        }

        private void OnOwnPolymerDataChanged(DmPolymer ownPolymer)
        {
            // A null result means no item was updated, and then nothing is recalculated.
            var updatedFormstoffItem =
                CycleTimeGuiManager.Instance.UpdateFormstoffItemsWithOwnFormstoffItem(ownPolymer);
            if (updatedFormstoffItem == null)
            {
                return;
            }

            _project.UpdateFormstoffPolymerDataAndEigenschaftswerte(updatedFormstoffItem.DomainFormstoff.FormStoff);

            Recalculation();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
        }

        private void OnOwnPolymerListChanged(List<DmPolymer> ownPolymers)
        {
            // Refilters after updating, with no recalculation at this point. The reselection below
            // reassigns the polymer only when its short name has changed.
            CycleTimeGuiManager.Instance.UpdateFormstoffItemsWithOwnFormstoffItems(ownPolymers);

            FilterTheFormstoffItems();
            // After the own-polymer list changes, the previous selection is looked up again by
            // short name and reselected, or cleared if it no longer exists.
            var polymerItem = CycleTimeGuiManager.Instance.GetFormstoffItemByPolymerKuerzel(_selectedFormstoffItem?.DomainFormstoff?.FormStoff.Polymere?.Kuerzel);
            SetAsSelectedFormstoffItem(polymerItem?.PolymerKuerzel);
        }

        private void OnOwnZusatzstoffDataChanged(Additive additive)
        {
            var updatedZusatzstoffItem =
                CycleTimeGuiManager.Instance.UpdateZusatzstoffItemsWithOwnZusatzstoffItem(additive);
            if (updatedZusatzstoffItem == null)
            {
                return;
            }

            // Refreshes the assigned view models first, so the Recalculation after it builds the
            // shares from the edited additive.
            UpdateFormstoffZusatzstoffDataAndEigenschaftswerte(updatedZusatzstoffItem.DomainZusatzStoff.ZusatzStoff);

            Recalculation();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
        }

        private void OnOwnZusatzstoffListChanged(List<Additive> zusatzstoffe)
        {
            // The manager's items, the assigned view models and the offered list are all refreshed
            // before the recalculation, so it sees the changed own additives.
            CycleTimeGuiManager.Instance.UpdateZusatzstoffItemsWithOwnZusatzstoffItems(zusatzstoffe);
            UpdateCurrentAssignedZusatzstoffItemViewModels(zusatzstoffe);
            FilterTheZusatzstoffItems();
            Recalculation();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
        }

        private void OnSettingsChanged(object obj)
        {
            // Reads the heat-penetration values from the user settings again, as the constructor
            // does, and hands them to the project before recalculating.
            var listOfWaermeindringzahlenWkzWerkstoffe = CreateListOfWaermeindringzahlenWkzWerkstoffe();
            _project.UpdateWaermeeindringzahlenDerWkzWerkstoffe(listOfWaermeindringzahlenWkzWerkstoffe);

            Recalculation();
            NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
        }

        /// <summary>
        ///     EventHandler fuer das Project, wird immer ausgeloest sobald sich eigenschaftswerte aendern (auch bei Ladeprozess!)
        ///     Die Berechnung (usw.) wird daher am EventHandler gesteuert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Project changes are only acted on when the OnProjectPropertyChanged callback returns
            // true; if the callback is unset or returns false or null, nothing is recalculated, no
            // hint is updated and no ProjectRecalculatedEvent is published.
            var takeoverValues = OnProjectPropertyChanged?.Invoke(e);
            if (takeoverValues != true)
            {
                return;
            }

            // Es muss gerechnet werden und neu zugewiesen werden:
            // wenn Polymer geändert wird, dann muss das neue Polymer auch bekannt gemacht werden!
            if (e.PropertyName == nameof(Project.Polymer))
            {
                if (_project.Polymer == null)
                {
                    // With no polymer, the dependent members and the related moulding compound are
                    // cleared together, so no stale compound data feeds the calculation.
                    _project.ResetDependendMembersBecausePolymerChanged();
                    _project.RelatedDomainFormStoff = null;
                }
                else
                {
                    // The user's polymer-dependent answers (including mass temperature) are
                    // dropped before the new compound is looked up and assigned.
                    ResetAndNotifyOfDependendMembersOfPolymerChanged();
                    // Looked up in the full polymer list by the new polymer's short name. If no
                    // item matches, the compound stays null after the reset above.
                    _project.RelatedDomainFormStoff = CycleTimeGuiManager.Instance.GetFormstoffItemByPolymerKuerzel(_project.Polymer.Kuerzel)
                        ?.DomainFormstoff;
                }

                Recalculation();
                NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            }
            else if (e.PropertyName == nameof(Project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche))
            {
                Recalculation();
                NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            }
            else
            {
                Recalculation();
                NotifyEigenschaftenAbhaengigVonProjektdatenAenderung();
            }

            // Keeps exactly one "inputs missing" hint while inputs are incomplete, and removes it
            // as soon as they are complete.
            if (_project.AllInputsFuerKuehlzeitBerechnungOk == false)
            {
                _project.AddNutzerHinweisIfNotExists(new Ergebnis {Info = PolCycleTime.Language.Properties.Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_, TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.NutzerHinweis});
            }
            else
            {
                _project.RemoveNutzerHinweis(PolCycleTime.Language.Properties.Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_);
            }

            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Publish(null);
        }

        private void Recalculation()
        {
            // The order matters. The additive shares are rebuilt first so the calculation sees the
            // current list, and the range checks run last so their entries are appended after the
            // calculation.
            RefreshTheProjectZusatzstoffList(ref _project, _currentAssignedZusatzstoffItemViewModels);
            _project.ResetProjectCalculationMembers();
            _project.CalculationIfPossible(OnLogging);
            CheckInputValuesAndAddResults();
        }

        private void RefreshTheProjectZusatzstoffList(ref Project project,
            ObservableCollection<ZusatzstoffItemViewModel> currentAssignedZusatzstoffItemViewModels)
        {
            // Rebuilds the project's additive shares from the assigned view models on every
            // recalculation. Entries without a mass percentage are left out, and the additive is
            // looked up again by short name to pick up edited data.
            project.DomainZusatzStoffAnteile.Clear();
            foreach (var viewModel in currentAssignedZusatzstoffItemViewModels)
            {
                if (viewModel.MasseAnteilProzent == null)
                {
                    continue;
                }

                // Example: two assigned additives at 5.0 percent and at a null percentage give one
                // share, with ProzentVon and ProzentBis both 5.0.
                var zusatzStoffAnteil = new ZusatzStoffAnteil
                {
                    ZusatzStoffe = CycleTimeGuiManager.Instance
                        .GetZusatzstoffItemByKuerzel(viewModel.DomainZusatzStoff.ZusatzStoff.Kuerzel)
                        .DomainZusatzStoff.ZusatzStoff,
                    ProzentBis = viewModel.MasseAnteilProzent,
                    ProzentVon = viewModel.MasseAnteilProzent.Value
                };
                project.AddZusatzstoffanteil(zusatzStoffAnteil);
            }
        }

        private void RegisterOfProjectPropertyChanges(bool registerFor)
        {
            // Always unsubscribes first, so calling this with true several times still leaves
            // exactly one subscription and never makes the handler run twice per change.
            _project.PropertyChanged -= Project_PropertyChanged;
            if (registerFor)
            {
                _project.PropertyChanged += Project_PropertyChanged;
            }
        }

        private void ResetAndNotifyOfDependendMembersOfPolymerChanged()
        {
            // These are the polymer-dependent answers. Only the five properties below are raised
            // here; the rest follow from the full notification that Project_PropertyChanged runs
            // after Recalculation.
            _project.SchmelzeStabEingeschraenktWegenSpezZusaetze = null;
            _project.FormmasseEnthaeltNukleierungsmittel = null;
            _project.RelatedDomainFormStoff = null;
            _project.FormStoffHaerteBereichByUser = null;
            _project.FormteilFuerOptischAktiveAnwendungen = null;
            _project.BestehtGefahrVonSpannungsrissBildung = null;
            _project.SollHoherKristallisationsgradAngestrebtWerden = null;
            _project.SindBindenaehteZuErwarten = null;
            _project.GrosserGlanzUndPraeziseEntformungGefordert = null;
            _project.MasseTemperatur = null;

            NotifyPropertyChanged(m => EntscheidungZuSteigkeitHaerteNotwendig);
            NotifyPropertyChanged(m => IstUserEntscheidungZuKristallinitaetsgradErforderlich);
            NotifyPropertyChanged(m => IstAmorpherThermoplast);
            NotifyPropertyChanged(m => IstTeilkristallinerOderMesomorpherThermoplast);
            NotifyPropertyChanged(m => PolymerMasseTemperaturBereich);
        }

        /// <summary>
        /// Clears every user input. Polymer is nulled before the selection is cleared, so
        /// SetAsSelectedFormstoffItem finds nothing left to change.
        /// </summary>
        private void ResetTheMembersOfProject(ref Project project)
        {
            if (project == null)
            {
                return;
            }

            // Both NewProject and LoadProject call this before any unsubscribe, so the project
            // subscription is still active while these members are cleared.
            project.Bearbeiter = null;
            project.Beschreibung = null;
            project.Name = null;
            project.LetzteBearbeitung = null;
            project.Polymer = null;
            project.ResetDependendMembersBecausePolymerChanged();
            SetAsSelectedFormstoffItem(null);
            project.DomainZusatzStoffAnteile.Clear();
            // Clearing the additive view models raises Reset, which does not trigger a
            // recalculation.
            _currentAssignedZusatzstoffItemViewModels.Clear();

            project.FormStoffHaerteBereichByUser = null;
            project.FormStoffHaerteBereichByWstData = null;
            project.SchmelzeStabEingeschraenktWegenSpezZusaetze = null;
            project.FormmasseEnthaeltNukleierungsmittel = null;

            project.GrosserGlanzUndPraeziseEntformungGefordert = null;
            project.SindBindenaehteZuErwarten = null;
            project.SollHoherKristallisationsgradAngestrebtWerden = null;
            project.BestehtGefahrVonSpannungsrissBildung = null;
            project.FormteilFuerOptischAktiveAnwendungen = null;

            project.FliesswiderstandWkzKonturen = null;
            project.MasseTemperatur = null;
            project.TypeOfWerkzeugKonturWerkstoffe = null;
            project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche = null;
            project.TypeOfZusatzkuehlung = null;
            project.KonturTemperatur = null;
            project.TypeOfAngussEntformung = null;
            project.DeformationBeiEntformung = null;
            project.ErwarteteEinfallStellen = null;
            project.TypeOfFertigungsGenauigkeit = null;
            project.ZyklusZeitTypeOfEntformung = null;
            project.TrockenlaufZeitSekunden = null;
            project.Werkzeugfachzahl = null;
            project.EntformzeitSekunden = null;
            project.Formteilverzug = null;
            project.DeformationBeiEntformung = null;
            project.ErwarteteEinfallStellen = null;

            // Geometries are cleared both in the project and in the presenter list, so the two
            // lists stay empty together.
            project.Geometrien.Clear();
            _currentAssignedGeometrieItemPresenterViewModels.Clear();

            // A new or reset project has no file, so a later save needs a path again.
            CurrentProjectFilePath = null;
        }

        private string SaveProjectData(string filePath)
        {
            // A new container is created on each call, so nothing from a previously loaded file
            // carries over into the output.
            var dataContainer = new DataContainerPolCycleTime();
            // Every file is stamped with this data version, whatever version it was loaded from.
            dataContainer.DataVersion = "3.5";
            dataContainer.ProjektBearbeiter = Project.Bearbeiter;
            dataContainer.ProjektBeschreibung = Project.Beschreibung;
            dataContainer.ProjektName = Project.Name;
            // Stamped with the local time of the save.
            dataContainer.SaveDateTime = DateTime.Now;

            // When no polymer is set, a null short name is written.
            dataContainer.PolymerKuerzel = _project.Polymer != null ? _project.Polymer.Kuerzel : null;
            // Only ProzentVon is written per additive, keyed by short name. On load, that value
            // becomes both bounds again.
            dataContainer.ZusatzStoffanteile = _project.DomainZusatzStoffAnteile
                .Select(x => new KeyValuePair<string, double>(
                    x.ZusatzStoffAnteil.ZusatzStoffe.Kuerzel,
                    x.ZusatzStoffAnteil.ProzentVon))
                .ToList();

            // Geometries are saved from the view-model list, not from Project.Geometrien, so
            // geometries skipped at load are not written back.
            dataContainer.Geometrien = _currentAssignedGeometrieItemPresenterViewModels
                .Select(m => m.GeometrieItemViewModelObject.GeometrieObj).ToList();
            dataContainer.FormmasseEnthaeltNukleierungsMittel = _project.FormmasseEnthaeltNukleierungsmittel;
            dataContainer.SchmelzeStabilitaetEingeschraenktWegenZusaetze =
                _project.SchmelzeStabEingeschraenktWegenSpezZusaetze;
            dataContainer.FormstoffHaerteBereichByUser = _project.FormStoffHaerteBereichByUser;
            dataContainer.FormmasseFliessfaehigkeit = _project.FormmasseFliessfaehigkeit;
            dataContainer.GrosserGlanzUndPraeziseEntformungGefordert = _project.GrosserGlanzUndPraeziseEntformungGefordert;
            dataContainer.SindBindenaehteZuErwarten = _project.SindBindenaehteZuErwarten;
            dataContainer.SollHoherKristallisationsgradAngestrebtWerden =
                _project.SollHoherKristallisationsgradAngestrebtWerden;
            dataContainer.BestehtGefahrVonSpannungsrissBildung = _project.BestehtGefahrVonSpannungsrissBildung;
            dataContainer.FormteilFuerOptischAktiveAnwendungen = _project.FormteilFuerOptischAktiveAnwendungen;
            dataContainer.FliesswiderstandWkzKonturen = _project.FliesswiderstandWkzKonturen;
            dataContainer.MasseTemperatur = _project.MasseTemperatur;
            dataContainer.TypeOfWerkzeugKonturWerkstoffe = _project.TypeOfWerkzeugKonturWerkstoffe;
            dataContainer.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche =
                _project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche;
            dataContainer.TypeOfZusatzkuehlung = _project.TypeOfZusatzkuehlung;
            dataContainer.KonturTemperatur = _project.KonturTemperatur;
            dataContainer.TypeOfAngussEntformung = _project.TypeOfAngussEntformung;
            dataContainer.ErwarteteEinfallStellen = _project.ErwarteteEinfallStellen;
            dataContainer.DeformationBeiEntformung = _project.DeformationBeiEntformung;
            dataContainer.TypeOfFertigungsGenauigkeit = _project.TypeOfFertigungsGenauigkeit;
            dataContainer.ZyklusZeitTypeOfEntformung = _project.ZyklusZeitTypeOfEntformung;
            dataContainer.EntformzeitSekunden = _project.EntformzeitSekunden;
            dataContainer.Werkzeugfachzahl = _project.Werkzeugfachzahl;
            dataContainer.TrockenlaufZeitSekunden = _project.TrockenlaufZeitSekunden;
            dataContainer.Formteilverzug = _project.Formteilverzug;
            // VerweilzeitData is written as the project holds it, so the dwell-time data travels
            // with the file and with clones.
            dataContainer.VerweilzeitData = _project.VerweilzeitData;

            // Uses the GUI manager's shared JSON settings and indented formatting.
            var msg = JsonConvert.SerializeObject(dataContainer, Formatting.Indented,
                CycleTimeGuiManager.Instance.JsonSettings);

            // A null or empty path only returns the text, which is what CloneCurrentProject uses.
            if (!string.IsNullOrEmpty(filePath))
            {
                File.WriteAllText(filePath, msg);
            }

            return msg;
        }

        private string SaveWithDialog()
        {
            // Offers only *.polcyc files, starts in the user's Personal folder, and asks before
            // overwriting an existing file.
            var dlg = new SaveFileDialog();
            dlg.Filter = "PolCycleTime-File (*.polcyc)|*.polcyc";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.OverwritePrompt = true;
            dlg.RestoreDirectory = true;
            var res = dlg.ShowDialog();

            // Null when the dialog is cancelled.
            var filePath = res != null && res.Value ? dlg.FileName : null;
            return filePath;
        }

        private bool SelectTheFile(out OpenFileDialog dlg)
        {
            // The dialog object is handed out even when the user cancels. The result is true only
            // when the user confirmed a single file.
            dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.DefaultExt = ".polcyc";
            dlg.Filter = "PolCycleTime file (*.polcyc)|*.polcyc";
            var result = dlg.ShowDialog();
            if (result == null || !result.Value)
            {
                return false;
            }

            return true;
        }

        private void ShowSgmMaschinenExecute_Trockenlaufzeit(object obj)
        {
            // If the machine dialog returns no machine, the dry-run time is set to null.
            Trockenlaufzeit = CycleTimeGuiManager.Instance.ShowSgmMaschinenExecute(obj)?.Trockenlaufzeit;
        }

        private void UpdateCurrentAssignedZusatzstoffItemViewModels(List<Additive> updatedZusatzstoffe)
        {
            // Does nothing when there are no updates or no assigned additives. Only own additives
            // that match by short name are replaced.
            if (updatedZusatzstoffe == null || !updatedZusatzstoffe.Any() || !_currentAssignedZusatzstoffItemViewModels.Any())
            {
                return;
            }

            foreach (var item in _currentAssignedZusatzstoffItemViewModels)
            {
                if (item.IsOwnZusatzstoff)
                {
                    // Own additives are matched by Designation against the short name. Two updates
                    // with the same designation make SingleOrDefault throw.
                    var updatedZusatzstoff =
                        updatedZusatzstoffe.SingleOrDefault(m => m.Designation == item.DomainZusatzStoff.ZusatzStoff.Kuerzel);
                    if (updatedZusatzstoff != null)
                    {
                        // A new domain object built from the own additive replaces the old one on
                        // the existing item. The collection raises no Add or Remove, so no
                        // recalculation starts from here.
                        item.DomainZusatzStoff = new DmZusatzStoff(
                            CycleTimeGuiManager.CreateZusatzstoffFromOwnZusatzstoff(
                                _loggingService, updatedZusatzstoff));
                    }
                }
            }
        }

        private void UpdateFormstoffZusatzstoffDataAndEigenschaftswerte(ZusatzStoff ownZusatzStoff)
        {
            if (ownZusatzStoff == null)
            {
                return;
            }

			// Only own additives whose short name matches are touched; a built-in additive with
			// the same short name keeps its data.
			foreach (var item in _currentAssignedZusatzstoffItemViewModels)
			{
				if (item.IsOwnZusatzstoff && item.DomainZusatzStoff.ZusatzStoff.Kuerzel == ownZusatzStoff.Kuerzel)
				{
					// A new domain object replaces the old one, so the view model uses the edited
					// additive data.
					item.DomainZusatzStoff = new DmZusatzStoff(ownZusatzStoff);
				}
			}
		}

        #endregion
    }
}
