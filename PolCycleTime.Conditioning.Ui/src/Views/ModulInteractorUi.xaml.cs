/*
 * Hosts the conditioning project editor as a WPF user control and connects its views to a
 * ConditioningInteractor. The constructor resolves services from PrismServiceManager, registers
 * this control and two providers there, and initializes the interactor with climate data and the
 * UI language. It then builds a ProjectEditView with a ProjectViewModel for a fresh project. Load,
 * new, save, save-as, print-preview and data-updated events from ProjectManagementView are sent to
 * the interactor, and edits in the view model trigger recalculations whose results are published
 * back. While a project is swapped in, property-changed events of _dependendPropertiesProvider are
 * switched off and then switched back on.
 */
using Telvibex.ClimateNet48.DataService;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.Common.Language.Properties;
using Telvibex.Common.Wpf.Applications.DataExchange;
using Telvibex.Common.Wpf.Applications.Views;
using Telvibex.Common.Wpf.Helper;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.Provider;
using Telvibex.EventLogging;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.Common.App.Interfaces;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.PrintPreview;
using PolCycleTime.Conditioning.Ui.ViewModels;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Modules.SharedUi;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Events;
using System.Reflection;
using PolCycleTime.Conditioning.Ui.Provider;
using Telvibex.Climate.Wpf;
using Newtonsoft.Json;

namespace PolCycleTime.Conditioning.Ui.Views
{
    /// <summary>
    /// The file <see cref="ModulInteractorUi.xaml.cs"/> is the code-behind to the view file <see cref="ModulInteractorUi.xaml"/>.
    /// </summary>
    public partial class ModulInteractorUi : UserControl, IInteractorUi, IModulInteractorUi
    {
        /// <summary>
        /// Registered as IDependendPropertiesProvider in the constructor. Its property-changed
        /// events are disabled while a project is loaded or the view is reinitialized, and
        /// re-enabled afterwards.
        /// </summary>
        private readonly DependendPropertiesProvider _dependendPropertiesProvider;
        /// <summary>
        /// Resolved first in the constructor and stays null if that resolution throws, which is why
        /// every catch block logs through ?.
        /// </summary>
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Created by the field initializer so it exists before the constructor body runs. The
        /// constructor calls Init before any other interactor member.
        /// </summary>
        private ConditioningInteractor _interactor = new ConditioningInteractor();
        private readonly ModulInteractorUiViewModel _mainViewModel;
        /// <summary>
        /// Backing fields for the lazily created commands below.
        /// </summary>
        private ICommand _cmdLoadProject;
        private ICommand _cmdNewProject;
        private ICommand _cmdSaveAsProject;
        private ICommand _cmdSaveProject;
        /// <summary>
        /// Assigned only in the constructor. Later projects are swapped into this same view model
        /// through SetProjectRef instead of creating a new one.
        /// </summary>
        private ProjectViewModel _projectViewModel;

        /// <summary>
        /// Instantiates a <see cref="ModulInteractorUi"/> object using default parameter values.
        /// </summary>
        public ModulInteractorUi()
        {
            // Runs before the try block so that named elements such as ProjectViewContentPresenter
            // exist when the setup code uses them.
            InitializeComponent();

            // Any exception here is only logged, so the control can be left partly initialized,
            // with later fields still null.
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                // Zoom changes published on the event aggregator are forwarded to the view model's
                // Scale through OnZoomChangedEvent.
                PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<ZoomChangedEvent>().Subscribe(OnZoomChangedEvent);

                var climateNet48DataService = PrismServiceManager.Instance.Resolve<Net48DataServiceClimate>();
                // Other components can now resolve this control as IInteractorUi.
                PrismServiceManager.Instance.RegisterInstance<IInteractorUi>(this);
                PrismServiceManager.Instance.RegisterInstance<DemoVersionProviderConditioning>(new DemoVersionProviderConditioning());

                _dependendPropertiesProvider = new DependendPropertiesProvider();
                PrismServiceManager.Instance.RegisterInstance<IDependendPropertiesProvider>(_dependendPropertiesProvider);

                // The climate data is read once and handed both to the interactor and to the
                // project view model, so both work on the same list.
                List<Telvibex.DataModel.Core.Climate.KlimaDaten> allKlimaDaten = climateNet48DataService.ReadAlleKlimaDaten();
                // Yields either "de" or "en". This value initializes the interactor and the main
                // view model.
                var currentLanguage = GetCurrentLanguage();
                // Init comes before SetAllKlimaDaten and before the polymer reads that follow.
                _interactor.Init(_loggingService, climateNet48DataService, currentLanguage);
                _interactor.SetAllKlimaDaten(allKlimaDaten);
                var dbPolymerData = _interactor.ReadAllDefaultWerkstoffdaten();
                var ownPolymers = _interactor.GetOwnWerkstoffDaten();

                _mainViewModel = new ModulInteractorUiViewModel(currentLanguage, this);
                DataContext = _mainViewModel;

                // Builds the edit view and its view model around a new project from the interactor
                // and places the view in ProjectViewContentPresenter.
                if (_projectViewModel == null)
                {
                    var project = _interactor.CreateNewProjectInstance();
                    _mainViewModel.ProjectRef = project;
                    var projectEditView = new ProjectEditView();
                    _projectViewModel = new ProjectViewModel(project, allKlimaDaten, dbPolymerData, ownPolymers, _mainViewModel.Language);
                    projectEditView.DataContext = _projectViewModel;
                    ProjectViewContentPresenter.Content = projectEditView;
                    // Climate or polymer changes go to Handler_ProjectPropertyChanged, and
                    // geometry edits go to Handler_GeometrieChanged.
                    _projectViewModel.RegisterForProjectChangedActions(Handler_ProjectPropertyChanged, Handler_GeometrieChanged);
                    RegisterForUiActions(_projectViewModel, projectEditView);
                    // Every later property change of the view model now triggers a demo-version
                    // check and a recalculation.
                    NewRegistrationForProjectViewModelPropertyChanges(_projectViewModel);
                }

                // Enabled only after all wiring is done, so the initial setup does not raise
                // dependent-property notifications.
                _dependendPropertiesProvider.EnablePropertyChangedEvents(true, true);
            }
            catch (Exception exception)
            {
                // Only the method name and the exception message are logged. The stack trace is
                // not included.
                _loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
            }
        }

        #region ICommands:
        /// <summary>
        /// Each command is created on first access, and the same instance is returned after that.
        /// </summary>
        public ICommand CmdLoadProject
        {
            get { return _cmdLoadProject ?? (_cmdLoadProject = new RelayCommand(CmdLoadProject_Execute, CmdLoadProject_CanExecute )); }
        }
        public ICommand CmdNewProject
        {
            get { return _cmdNewProject ?? (_cmdNewProject = new RelayCommand(CmdNewProject_Execute, CmdNewProject_CanExecute )); }
        }

        public ICommand CmdSaveAsProject
        {
            get { return _cmdSaveAsProject ?? (_cmdSaveAsProject = new RelayCommand(CmdSaveAsProject_Execute, CmdSaveAsProject_CanExecute)); }
        }

        public ICommand CmdSaveProject
        {
            get { return _cmdSaveProject ?? (_cmdSaveProject = new RelayCommand(CmdSaveProject_Execute, CmdSaveProject_CanExecute)); }
        }

        private bool CmdLoadProject_CanExecute(object obj)
        {
            return true;
        }

        private void CmdLoadProject_Execute(object obj)
        {
            ProjectManagementView.LoadProject();
        }

        private bool CmdNewProject_CanExecute(object obj)
        {
            return true;
        }

        private void CmdNewProject_Execute(object obj)
        {
            ProjectManagementView.NewProject();
        }

        private bool CmdSaveAsProject_CanExecute(object obj)
        {
            // Save-as is enabled only when the interactor's current project exists and has a
            // non-empty name.
            return !string.IsNullOrEmpty(_interactor.GetProjectInstance()?.Name);
        }

        private void CmdSaveAsProject_Execute(object obj)
        {
            ProjectManagementView.SaveAsProject();
        }

        private bool CmdSaveProject_CanExecute(object obj)
        {
            // Unlike save-as, this reads the name shown in ProjectManagementView, not the name on
            // the interactor's project.
            return !string.IsNullOrEmpty(ProjectManagementView?.ProjectName);
        }

        private void CmdSaveProject_Execute(object obj)
        {
            ProjectManagementView.SaveProject();
        }
        #endregion

        #region Interfaces
        /// <summary>
        /// The interactor adds the polymer and returns the updated own-polymer list. The view
        /// model's list is refreshed from that result, while failedInfo is passed through
        /// unchanged.
        /// </summary>
        public List<ConditioningPolymer> AddOwnPolymer(ConditioningPolymer polymer, out string failedInfo)
        {
            List<ConditioningPolymer> polymerList = _interactor.AddOwnPolymer(polymer, out failedInfo);
            _projectViewModel.UpdateOwnPolymerItemList_SetSelectedPolymerItem(polymerList);
            return polymerList;
        }

        public List<ConditioningPolymer> DeleteOwnPolymer(ConditioningPolymer polymer, out string failedInfo)
        {
            List<ConditioningPolymer> polymerList = _interactor.DeleteOwnPolymer(polymer, out failedInfo);
            // The selection is reset by the deleted polymer's name before the list is refreshed. A
            // null polymer passes a null name.
            _projectViewModel.ResetSelectedPoylmerIfNecessary(polymer?.Bezeichnung);
            _projectViewModel.UpdateOwnPolymerItemList_SetSelectedPolymerItem(polymerList);
            return polymerList;
        }

        /// <summary>
        /// Hands the interactor's current project back to the caller through project. Event logging
        /// is switched off while the chart data is computed and switched on again afterwards.
        /// </summary>
        public Tuples.ChartsData CreateChartsData(GeometrieBase geometrie, List<ChartDataSettings> chartDataSettings, out ConditioningProject project)
        {
            project = _interactor.GetProjectInstance();
            EventLog.ActivateIt(false);
            var chartsData = _interactor.CreateChartsData(project, geometrie, chartDataSettings);
            EventLog.ActivateIt(true);
            return chartsData;
        }

        public List<ConditioningPolymer> EditedOwnPolymer(ConditioningPolymer polymer, string oldPolymerBezeichnung, out string failedInfo)
        {
            // Both the edited polymer and its previous name go to the interactor, and the returned
            // list refreshes the view model.
            List<ConditioningPolymer> polymerList = _interactor.EditedOwnPolymer(polymer, oldPolymerBezeichnung, out failedInfo);
            _projectViewModel.UpdateOwnPolymerItemList_SetSelectedPolymerItem(polymerList);
            return polymerList;
        }

        public void OwnPolymersAdded(List<ConditioningPolymer> ownPolymers)
        {
            // Forwarded directly to the material management view.
            WerkstoffManagementView.OwnPolymersAdded(ownPolymers);
        }

        public void ShowTheWindow_BerechnungenGefüllteKunststoffe()
        {
            _mainViewModel.ShowTheWindow_BerechnungenGefüllteKunststoffe();
        }

        public List<ZusatzStoff> GetZusatzstoffDaten()
        {
            return _interactor.GetZusatzstoffDaten();
        }

        public List<ConditioningPolymer> GetAllDbPolymerData()
        {
            return _interactor.GetAllDbPolymerData();
        }

        public List<ConditioningPolymer> GetOwnWerkstoffDaten()
        {
            return _interactor.GetOwnWerkstoffDaten();
        }
        #endregion
        
        /// <summary>
        /// The zoom percentage from the payload becomes the main view model's Scale.
        /// </summary>
        public void OnZoomChangedEvent(PayloadZoomChanged obj)
        {
            _mainViewModel.Scale = obj.ZoomInPercent;
        }

        private string GetCurrentLanguage()
        {
            // Reduces the UI culture to two options. For example, "de-AT" becomes "de", "fr-FR"
            // becomes "en", and the invariant culture's empty name also becomes "en".
            var currentLanguage = CultureInfo.CurrentUICulture.Name;
            if (currentLanguage.ToLower().StartsWith("de"))
            {
                currentLanguage = "de";
            }
            else
            {
                currentLanguage = "en";
            }

            return currentLanguage;
        }

        private void Handler_GeometrieChanged(GeometrieBase geometrie, ProjectViewModel.ETypeOfEditChange typeOfEditChange)
        {
            // The interactor applies the edit and returns the resulting geometries. Each geometry
            // is turned into an image tuple, and IsGeometrieUseable decides whether it is usable.
            var geometrieUriTuples = GeometrienUiManager.CreateGeometrieImageUriTuples(_interactor.GeometrieChanged(geometrie, typeOfEditChange),
                (g) => { return _interactor.IsGeometrieUseable(g); });

            _projectViewModel.UpdateGeometries(geometrieUriTuples, _mainViewModel.Language);

            // Uses the parameterless Calculation overload, unlike the other handlers, which pass
            // the project explicitly.
            var results = _interactor.Calculation();
            _projectViewModel.PublishTheProjectResults(results);
        }

        /// <summary>
        /// Handles project properties changes.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="payload"></param>
        private void Handler_ProjectPropertyChanged(Type type, object payload)
        {
            ConditioningResults results;
            bool showResultMessage;

            // Only climate data and polymer selections produce a suggested mean water content. The
            // payload is cast with as, so a mismatched payload is passed on as null.
            if (type == typeof(Telvibex.DataModel.Core.Climate.KlimaDaten))
            {
                var vorschlag = _interactor.RaumklimaSelected(payload as Telvibex.DataModel.Core.Climate.KlimaDaten);
                _projectViewModel.UpdateMittlererWassergehalt_Vorschlag(vorschlag);
            }
            else if (type == typeof(ConditioningPolymer))
            {
                var vorschlag = _interactor.PolymerSelected(payload as ConditioningPolymer);
                _projectViewModel.UpdateMittlererWassergehalt_Vorschlag(vorschlag);
            }

            // Whatever type changed, the whole current project is recalculated and the results are
            // published.
            var aktuellesPojekt = _interactor.GetProjectInstance();
            results = _interactor.Calculation(aktuellesPojekt, out showResultMessage);
            (_projectViewModel).PublishTheProjectResults(results);
        }

        private void LoadTheProject(string filePath)
        {
            try
            {
                // Switched off for the whole load. ProjectViewInitializations re-enables the
                // events at its end, and the catch block re-enables them on failure.
                _dependendPropertiesProvider.EnablePropertyChangedEvents(false, true);

                string dataVersion;
                // The interactor invokes this callback to show an error box when the file content
                // or format is invalid.
                ConditioningProject aktuellesProjekt = _interactor.LoadProject(filePath, out dataVersion, () =>
                {
                    MessageBox.Show(Telvibex.Common.Language.Properties.Resources.Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_, Telvibex.Common.Language.Properties.Resources.Fehler_beim_Laden, MessageBoxButton.OK, MessageBoxImage.Error);
                });

                //Bei der Demo-Version: Gef. Geometrien entfernen bzw. wegen Projekt-Version-Upgrade.
                if (_interactor.DemoVersionCleanUp(ref aktuellesProjekt))
                {
                    // Shown when DemoVersionCleanUp reports that it changed the project.
                    MessageBox.Show(PolCycleTime.Language.Properties.Resources.Es_wurden_die_Geometrien_aus_dem_Projekt_entfernt__die_in_der_DEMO_Version_nicht_nutzbar_sind_, PolCycleTime.Language.Properties.Resources.DemoVersion, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                // The return value is ignored here. The call is made for its effect on the loaded
                // project.
                _interactor.CheckAllProjectValuesAgainstDemoVersion(aktuellesProjekt);

                _mainViewModel.ProjectRef = aktuellesProjekt;

                // Result publishing is paused while the view is reinitialized, so intermediate
                // states are not published. A single calculation follows once the view is ready.
                _projectViewModel.ProjectResultsEventPublishingEnabled = false;
                // contextNew is false because the project came from a file. The file path, update
                // time and data version are shown in the management view.
                ProjectViewInitializations(aktuellesProjekt, filePath, aktuellesProjekt?.Updated, dataVersion, false);
                _projectViewModel.ProjectResultsEventPublishingEnabled = true;

                ConditioningResults results;
                bool showResultMessage;
                results = _interactor.Calculation(aktuellesProjekt, out showResultMessage);
                _projectViewModel.PublishTheProjectResults(results);
            }
            catch (Exception exception)
            {
                // On failure, the publishing flag and the provider's events are restored, because
                // the re-enabling steps in the try block may not have run.
                _loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
                if (_projectViewModel != null)
                {
                    _projectViewModel.ProjectResultsEventPublishingEnabled = true;
                }
                _dependendPropertiesProvider?.EnablePropertyChangedEvents(true, true);
            }
        }

        private void NewRegistrationForProjectViewModelPropertyChanges(ProjectViewModel projectViewModel)
        {
            // Does nothing for a null view model.
            if (projectViewModel == null)
            {
                return;
            }

            // The recalculation is skipped whenever CheckAllProjectValuesAgainstDemoVersion
            // returns false for the view model's project.
            PropertyChangedEventHandler unpackPropertyChangedEventArgs = (object sender, PropertyChangedEventArgs e) =>
            {
                if (!_interactor.CheckAllProjectValuesAgainstDemoVersion(projectViewModel.Project)) return;
                ConditioningResults results;
                bool showResultMessage;
                results = _interactor.Calculation(projectViewModel.Project, out showResultMessage);
                // Results are published through the _projectViewModel field, while the calculation
                // uses the project of the projectViewModel parameter.
                _projectViewModel.PublishTheProjectResults(results);
            };
            projectViewModel.PropertyChanged -= unpackPropertyChangedEventArgs;
            projectViewModel.PropertyChanged += unpackPropertyChangedEventArgs;
        }

        private void PrintPreview(ProjectManagementBaseData baseData, ConditioningProject project)
        {
            try
            {
                // Without a project no preview is shown and no message appears. The caller shows
                // its own message for that case.
                if (project == null)
                {
                    return;
                }
                // The preview calculates on a clone, so the edited project is not touched by this
                // calculation.
                var previewProject = project.Clone();
                var viewModel = new PrintPreviewViewModel(previewProject, baseData);
                ConditioningResults results;
                bool showResultMessage;
                results = _interactor.Calculation(previewProject, out showResultMessage);
                // The preview receives the calculated results and the climate items currently held
                // by the project view model.
                viewModel.TakeoverNötigeDaten(results, _projectViewModel.KlimaDataItems);

                // Opened as a modal dialog owned by the application's main window.
                var printPreview = new PrintPreviewWindow(this)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = viewModel
                };

                printPreview.ShowDialog();
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
            }
        }

        /// <summary>
        /// Handles the the load event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnLoadProjectClick(object sender, RoutedEventArgs e)
        {
            // The file path arrives as the event's OriginalSource. Anything that is not a string
            // yields null.
            string filePath = e?.OriginalSource as string;
            LoadTheProject(filePath);
        }

        /// <summary>
        /// Handles the the new event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnNewProjectClick(object sender, RoutedEventArgs e)
        {
            // Replaces the interactor's project with a new instance and reinitializes the view
            // with contextNew true and no file path, update time or data version.
            var project = _interactor.CreateNewProjectInstance();
            _mainViewModel.ProjectRef = project;
            ProjectViewInitializations(project, null, null, null, true);
        }

        /// <summary>
        /// Handles the the print event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnPrintPreviewProjectClick(object sender, RoutedEventArgs e)
        {
            var project = _interactor.GetProjectInstance();
            if (project == null)
            {
                MessageBox.Show(Telvibex.Common.Language.Properties.Resources.aktuell_keine_Vorschau_möglich, Telvibex.Common.Language.Properties.Resources.Vorschau, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData data;
            // Uses management data carried in e.Source when present. Otherwise it builds that data
            // from the project, with the current time as the last edit and the view's file path.
            if (e.Source is Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData)
            {
                data = e.Source as Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData;
                
            }
            else
            {
                data = new Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData();
                data.LetzteBearbeitung = DateTime.Now;
                data.Bearbeiter = project.Bearbeiter;
                data.Beschreibung = project.Beschreibung;
                data.Name = project.Name;
                data.FilePath = ProjectManagementView.ProjectFilePath;
            }
            PrintPreview(data, project);
        }

        /// <summary>
        /// Handles the the ProjectDataUpdated event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnProjectDataUpdated(object sender, RoutedEventArgs e)
        {
            // GetOrCreateProjectInstance guarantees a project exists. When e.Source is not
            // management data, name, editor and description are set to null.
            var data = e.Source as Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData;
            var project = _interactor.GetOrCreateProjectInstance();
            project.Bearbeiter = data?.Bearbeiter;
            project.Beschreibung = data?.Beschreibung;
            project.Name = data?.Name;
            _mainViewModel.ProjectRef = project;

            // The main view model's project name is updated along with its project reference.
            _mainViewModel.ProjectName = data?.Name;
        }

        /// <summary>
        /// Handles the the save-as event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnSaveAsProjectClick(object sender, RoutedEventArgs e)
        {
            // Save-as reads its data from OriginalSource. Missing data passes a null path, and any
            // exception from saving is shown in a message box.
            var data = e.OriginalSource as Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData;
            try
            {
                _interactor.SaveProjectAs(data?.FilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Telvibex.Common.Language.Properties.Resources.Fehler, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handles the the save event of the ProjectManagementView.
        /// </summary>
        private void ProjectManagementView_OnSaveProjectClick(object sender, RoutedEventArgs e)
        {
            Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData data;
            // Without management data in OriginalSource, the data is built from the interactor's
            // current project with the current time.
            if (e.OriginalSource is Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData)
            {
                data = e.OriginalSource as Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData;
            }
            else
            {
                var project = _interactor.GetProjectInstance();

                data = new Telvibex.Common.Wpf.Applications.DataExchange.ProjectManagementBaseData();
                data.LetzteBearbeitung = DateTime.Now;
                data.Bearbeiter = project.Bearbeiter;
                data.Beschreibung = project.Beschreibung;
                data.Name = project.Name;
            }

            try
            {
                // Save errors are shown to the user, not logged.
                _interactor.SaveUpdatedProjectManagementData(data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Telvibex.Common.Language.Properties.Resources.Fehler, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets the ProjectView references and states.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="filePath"></param>
        /// <param name="updated"></param>
        /// <param name="dataVersion"></param>
        /// <param name="contextNew"></param>
        private void ProjectViewInitializations(ConditioningProject project, string filePath, DateTime? updated, string dataVersion, bool contextNew)
        {
            // Events stay off through every step below. The steps set the project reference,
            // refresh the properties and dependents, rebuild the geometry images, re-register
            // recalculation, update the management view and switch tabs.
            _dependendPropertiesProvider.EnablePropertyChangedEvents(false, true);

            _projectViewModel.SetProjectRef(project, contextNew);

            _projectViewModel.UpdateForProjectProperties();
            _projectViewModel.NotifyDependendProperties();
            // Geometry images come from the project's own geometry list, each paired with its
            // usability result from the interactor.
            var geometrieUriTuples = GeometrienUiManager.CreateGeometrieImageUriTuples(project.Geometries, (g) => { return _interactor.IsGeometrieUseable(g); });

            _projectViewModel.UpdateGeometries(geometrieUriTuples, _mainViewModel.Language);

            NewRegistrationForProjectViewModelPropertyChanges(_projectViewModel);

            // The management view receives the project's name, editor, description and the passed
            // file metadata, which are null for a new project.
            ProjectManagementView.UpdateData(project.Name, project.Bearbeiter, project.Beschreibung, filePath, updated, dataVersion);

            // Both tab items are passed to TabControlHelper, and the tab switch is started
            // asynchronously.
            TabControlHelper.ShowAndActivateTabItemAsync(TabItemProjectEditing, TabItemProjectManagement);

            // Re-enabled last, so the changes made above raise no dependent-property events.
            _dependendPropertiesProvider.EnablePropertyChangedEvents(true, true);
        }

        /// <summary>
        /// Registrierung auf die Anforderung der UI-Werte des übergebenen ProjectViewModel-Objekts.
        /// </summary>
        /// <param name="projectViewModel"></param>
        /// <param name="editView"></param>
        private void RegisterForUiActions(ProjectViewModel projectViewModel, ProjectEditView editView)
        {
            // The view model and edit view fetch data by raising these events, and each one is
            // answered by a call on the interactor. They are hooked up once, from the constructor.
            projectViewModel.OnGetFreiluftKlimaColorData += () => _interactor.GetFreiluftKlimaColorData();
            projectViewModel.OnGetFirstKoeppenKürzelById += (klimaDataId) => _interactor.GetFirstKoeppenKürzelById(klimaDataId);
            editView.OnGeometrieIsUseable += (typeOfGeometrie) => _interactor.CheckGeometrieIsUseable(typeOfGeometrie);
            editView.OnGetTypesOfGeometriesAreUseable += () => _interactor.GetTypesOfGeometriesAreUseable();
        }
    }
}
