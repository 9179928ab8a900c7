/*
 * Main control of the cycle-time module. The constructor sets the GUI manager's language, makes a
 * ModulInteractorUiViewModel the DataContext, subscribes to project-loaded, license and zoom
 * events, initialises the InteractorCycleTime singleton with this control, and wires the Func
 * hooks to that singleton. Project-management clicks from ProjectManagementView go to the
 * ProjectViewModel singleton, which holds the current project, and the tab header text follows the
 * project name. The four commands call back into ProjectManagementView. Every project property
 * change is first checked against demo-version limits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Telvibex.Common.App.Settings;
using PolCycleTime.Language;
using Telvibex.Common.Wpf.Applications.DataExchange;
using Telvibex.Common.Wpf.Helper;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using PolCycleTime.Domain;
using PolCycleTime.Domain.DTO;
using PolCycleTime.Ui.Interfaces;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;
using Prism.Events;

namespace PolCycleTime.Ui.Views
{
   public partial class ModulInteractorUi : ICycleTimeInteractorUi
   {
      /// <summary>
      /// Set once in the constructor; the zoom, tab-header and print-preview handlers all work
      /// through it.
      /// </summary>
      private readonly ModulInteractorUiViewModel _cycleTimeMainViewModel;
      /// <summary>
      /// Resolved from the Prism service manager and also used to publish SettingsChanged after
      /// print preview.
      /// </summary>
      private readonly IEventAggregator _eventAggregator;
      /// <summary>
      /// Backing fields for the commands below, filled on first read.
      /// </summary>
      private ICommand _cmdLoadProject;
      private ICommand _cmdNewProject;
      private ICommand _cmdSaveProject;
      private ICommand _cmdSaveProjectAs;

      /// <summary>
      /// Each step below is wrapped in one try whose catch shows the error, so any failure skips every
      /// later step; a failure before the view model is set leaves DataContext null and no
      /// events subscribed.
      /// </summary>
      public ModulInteractorUi()
      {
         InitializeComponent();
         try
         {
            CycleTimeGuiManager guiManager = CycleTimeGuiManager.Instance;
            // Only the lower-cased two-letter prefix goes to the GUI manager, so "de-DE" becomes
            // "de"; the view model below receives the full tag.
            guiManager.CurrentLanguage = Get.Language.IetfLanguageTag.Substring(0, 2).ToLower();
            guiManager.Init();
            _cycleTimeMainViewModel = new ModulInteractorUiViewModel(Get.Language.IetfLanguageTag);
            DataContext = _cycleTimeMainViewModel;
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            // Only this subscription tolerates GetEvent returning null.
            _eventAggregator.GetEvent<ProjectLoadedEvent>()?.Subscribe(OnProjectLoaded);
            _eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
            _eventAggregator.GetEvent<ZoomChangedEvent>().Subscribe(OnZoomChangedEvent);
            // The interactor singleton is given this control as its UI, together with the path
            // stored under the user setting Folder.OwnData.
            InteractorCycleTime.Instance.Init(this, UserSettingsProvider.GetValue("Folder.OwnData"));
            // Each hook forwards to InteractorCycleTime.Instance, which the line above has just
            // initialised.
            RegisterForUiActions();
            _cycleTimeMainViewModel.InteractorUi = this;
            RegisterForProjectPropertyChanges(ProjectViewModel.Instance);
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
         }
      }

      public ICommand CmdLoadProject
      {
         // Created on first read and cached, so every binding gets the same command instance;
         // loading is always enabled.
         get { return _cmdLoadProject ?? (_cmdLoadProject = new RelayCommand(CmdLoadProject_Execute, CmdLoadProject_CanExecute)); }
      }

      public ICommand CmdNewProject
      {
         get { return _cmdNewProject ?? (_cmdNewProject = new RelayCommand(CmdNewProject_Execute, CmdNewProject_CanExecute)); }
      }

      public ICommand CmdSaveProject
      {
         // Saving is enabled only while the management view reports a non-empty project name.
         get { return _cmdSaveProject ?? (_cmdSaveProject = new RelayCommand(CmdSaveProject_Execute, CmdSaveProject_CanExecute)); }
      }

      public ICommand CmdSaveProjectAs
      {
         // Save As is enabled only when the management view has a non-empty project file path.
         get { return _cmdSaveProjectAs ?? (_cmdSaveProjectAs = new RelayCommand(CmdSaveProjectAs_Execute, CmdSaveProjectAs_CanExecute)); }
      }

      /// <summary>
      /// Assigned in RegisterForUiActions; each add hook returns the list produced by the matching
      /// InteractorCycleTime.AddOwn call for the new entry.
      /// </summary>
      public Func<DmPolymer, List<DmPolymer>> OnAddOwnPolymer { get; set; }

      public Func<SgMaschine, List<SgMaschine>> OnAddOwnSgMaschine { get; set; }

      public Func<Additive, List<Additive>> OnAddOwnZusatzstoff { get; set; }

      /// <summary>
      /// Edit hooks pass the changed entry plus the designation it had before the edit, as
      /// oldDesignation.
      /// </summary>
      public Func<SgMaschine, string, List<SgMaschine>> OnEditedOwnMaschine { get; set; }

      public Func<DmPolymer, string, List<DmPolymer>> OnEditedOwnPolymer { get; set; }

      public Func<Additive, string, List<Additive>> OnEditedOwnZusatzstoff { get; set; }

      /// <summary>
      /// Return the interactor's PolymerIsCurrentUsed or ZusatzstoffIsCurrentUsed result for the
      /// given string.
      /// </summary>
      public Func<string, bool> OnPolymerIsCurrentUsed { get; set; }

      public Func<string, bool> OnZusatzstoffIsCurrentUsed { get; set; }

      public void OnZoomChangedEvent(PayloadZoomChanged obj)
      {
         // The zoom percentage is copied unchanged into the view model's Scale, so 125 stays 125.
         _cycleTimeMainViewModel.Scale = obj.ZoomInPercent;
      }

      public double? ShowCalcDichteSchmelzeWindow()
      {
         // Passes false to the GUI manager's dialog and returns its nullable result unchanged.
         return CycleTimeGuiManager.Instance.ShowCalcDichteSchmelzeWindow(false);
      }

      private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         // As a preview (tunnelling) event, this selects the first tab before the button itself
         // handles the press.
         TabControlCycleTime.SelectedIndex = 0;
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

      private bool CmdSaveProject_CanExecute(object obj)
      {
         return !string.IsNullOrEmpty(ProjectManagementView?.ProjectName);
      }

      private void CmdSaveProject_Execute(object obj)
      {
         ProjectManagementView.SaveProject();
      }

      private bool CmdSaveProjectAs_CanExecute(object obj)
      {
         return !string.IsNullOrEmpty(ProjectManagementView.ProjectFilePath);
      }

      private void CmdSaveProjectAs_Execute(object obj)
      {
         ProjectManagementView.SaveAsProject();
      }

      private void OnLicenseChecked(LicenseCheckedPayload obj)
      {
         // Each license check replaces the presenter's content with a freshly constructed
         // ProjectView.
         ContentPresenterProjectView.Content = new ProjectView();
      }

      private void OnProjectLoaded(string obj)
      {
         // After any project load, the first tab is brought to the front.
         TabControlCycleTime.SelectedIndex = 0;
      }

      private void ProjectManagementView_OnLoadProjectClick(object sender, RoutedEventArgs e)
      {
         // The file path arrives as the event's OriginalSource; anything that is not a string
         // yields null, which is passed to LoadProject as is.
         string filePath = e?.OriginalSource as string;
         ProjectViewModel.Instance.LoadProject(filePath);
         Project project = ProjectViewModel.Instance.Project;
         // The management view is refreshed from the project that LoadProject left in the
         // singleton, along with the path and the data version.
         ProjectManagementView.UpdateData(project.Name, project.Bearbeiter, project.Beschreibung, filePath, project.LetzteBearbeitung, ProjectViewModel.Instance.DataVersion);
      }

      private void ProjectManagementView_OnNewProjectClick(object sender, RoutedEventArgs e)
      {
         ProjectViewModel.Instance.NewProject();
      }

      private void ProjectManagementView_OnPrintPreviewProjectClick(object sender, RoutedEventArgs e)
      {
         // Nested callbacks: PrintPreview gets one that runs the view model's OptionsExecute, and
         // that call's callback publishes SettingsChanged with this control as payload.
         ProjectViewModel.Instance.PrintPreview(() =>
         {
            _cycleTimeMainViewModel.OptionsExecute(() =>
            {
               _eventAggregator.GetEvent<SettingsChanged>().Publish(this);
            });
         });
      }

      private void ProjectManagementView_OnProjectDataUpdated(object sender, RoutedEventArgs e)
      {
         // Here the data comes from Source rather than OriginalSource; if it is not base data, the
         // project's Bearbeiter, Beschreibung and Name are all set to null.
         ProjectManagementBaseData baseData = e.Source as ProjectManagementBaseData;
         Project project = ProjectViewModel.Instance.Project;
         project.Bearbeiter = baseData?.Bearbeiter;
         project.Beschreibung = baseData?.Beschreibung;
         project.Name = baseData?.Name;
         _cycleTimeMainViewModel.UpdateTabItemHeaderText(baseData?.Name);
      }

      private void ProjectManagementView_OnSaveAsProjectClick(object sender, RoutedEventArgs e)
      {
         ProjectManagementBaseData baseData = e.OriginalSource as ProjectManagementBaseData;
         // The tab header takes the new name before the project is saved to the path carried in
         // OriginalSource.
         _cycleTimeMainViewModel.UpdateTabItemHeaderText(baseData?.Name);
         ProjectViewModel.Instance.SaveProjectAs(baseData?.FilePath);
      }

      private void ProjectManagementView_OnSaveProjectClick(object sender, RoutedEventArgs e)
      {
         ProjectManagementBaseData baseData;
         // Without base data from the event, a record is built from the current project stamped
         // with the current time and the current project file; a project without one is not written.
         if (e.OriginalSource is ProjectManagementBaseData)
         {
            baseData = e.OriginalSource as ProjectManagementBaseData;
         }
         else
         {
            Project project = ProjectViewModel.Instance.Project;
            baseData = new ProjectManagementBaseData();
            baseData.LetzteBearbeitung = DateTime.Now;
            baseData.Bearbeiter = project.Bearbeiter;
            baseData.Beschreibung = project.Beschreibung;
            baseData.Name = project.Name;
            baseData.FilePath = ProjectViewModel.Instance.CurrentProjectFilePath;
         }
         // The header text follows the name before SaveProject writes to the chosen path.
         _cycleTimeMainViewModel.UpdateTabItemHeaderText(baseData?.Name);
         ProjectViewModel.Instance.SaveProject(baseData?.FilePath);
      }

      private void RegisterForProjectPropertyChanges(ProjectViewModel projectViewModel)
      {
         // Runs the demo-version check for every project property change and returns its verdict;
         // any non-blank message is shown over the main window whether or not the change is
         // allowed.
         projectViewModel.OnProjectPropertyChanged += args =>
         {
            string message;
            bool allowed = InteractorCycleTime.Instance.CheckAgainstDemoVersion(args, projectViewModel.Project, out message);
            if (!string.IsNullOrWhiteSpace(message))
            {
               MessageBox.Show(WindowsHelper.GetAppMainWindow(), message, PolCycleTime.Language.Properties.Resources.DemoVersion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return allowed;
         };
      }

      private void RegisterForUiActions()
      {
         // Each hook is added only once, so invoking it yields that single lambda's result from
         // the interactor singleton; the view model's Verweilzeit request is wired the same way.
         _cycleTimeMainViewModel.OnGetVerweilzeitDaten += () => InteractorCycleTime.Instance.GetVerweilzeitDaten();
         OnAddOwnPolymer += polymer => InteractorCycleTime.Instance.AddOwnPolymer(polymer);
         OnAddOwnSgMaschine += maschine => InteractorCycleTime.Instance.AddOwnSgMaschine(maschine);
         OnAddOwnZusatzstoff += zusatzstoff => InteractorCycleTime.Instance.AddOwnZusatzstoff(zusatzstoff);
         OnEditedOwnPolymer += (polymer, oldDesignation) => InteractorCycleTime.Instance.EditOwnPolymer(polymer, oldDesignation);
         OnEditedOwnZusatzstoff += (zusatzstoff, oldDesignation) => InteractorCycleTime.Instance.EditOwnZusatzstoff(zusatzstoff, oldDesignation);
         OnEditedOwnMaschine += (maschine, oldDesignation) => InteractorCycleTime.Instance.EditOwnMaschine(maschine, oldDesignation);
         OnZusatzstoffIsCurrentUsed += kuerzel => InteractorCycleTime.Instance.ZusatzstoffIsCurrentUsed(kuerzel);
         OnPolymerIsCurrentUsed += kuerzel => InteractorCycleTime.Instance.PolymerIsCurrentUsed(kuerzel);
      }
   }
}
