/*
 * Lets the main window open dialogs, add the user's own additives, machines and polymers, and keep
 * the project name shown in the UI current. Commands are built lazily and hand their work to
 * CycleTimeGuiManager or to dialog windows owned by the main window. The shared project's
 * PropertyChanged feeds ProjectName, and EventAggregator carries settings and expander broadcasts
 * to other views. The subscription made in the constructor is removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PrismEvents;
using PolCycleTime.Domain;
using PolCycleTime.Domain.DTO;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Modules.SharedUi.ViewModels;
using PolCycleTime.Modules.SharedUi.Views;
using PolCycleTime.Ui.Interfaces;
using PolCycleTime.Ui.Printing.OwnData;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels.OwnData;
using PolCycleTime.Ui.Views;
using Prism.Events;

namespace PolCycleTime.Ui.ViewModels
{
    public class ModulInteractorUiViewModel : CommonAppMainViewModel, IDisposable
    {
        #region Konstruktor

        public ModulInteractorUiViewModel(string language) : base(language)
        {
            CopyRightText = "Copyright © 2011-2026, Telvibex GbR Berlin";

            // Removing the handler before adding it keeps at most one copy of this instance's
            // handler on the project, so a name change raises ProjectName only once.
            ProjectViewModel.Instance.Project.PropertyChanged -= Project_OnPropertyChanged;
            ProjectViewModel.Instance.Project.PropertyChanged += Project_OnPropertyChanged;

            Scale = 1;
        }

        #endregion//Konstruktor

        #region Private Properties

        private ICommand _cmdAddAdditive;
        private ICommand _cmdAddMaschine;
        private ICommand _cmdAddOwnPolymer;
        private ICommand _cmdPrintPreviewOwnData;
        private ICommand _cmdShowVerweilzeitWindow;
        private ICommand _cmdUnExpandAllProjectViewParts;

        /// <summary>
        /// Starts true, so the first toggle sends false and collapses every expander.
        /// </summary>
        private bool _allProjectViewPartsAreExpanded = true;

        #endregion//Private Properties

        #region Commands

        /// <summary>
        /// Each command is created on first access and then cached in its backing field, so
        /// bindings always get the same instance.
        /// </summary>
        public ICommand CmdAddAdditive => _cmdAddAdditive ??= new RelayCommand(CmdAddAdditive_Execute);

        public ICommand CmdAddMaschine => _cmdAddMaschine ??= new RelayCommand(CmdAddMaschine_Execute);

        public ICommand CmdAddOwnPolymer => _cmdAddOwnPolymer ??= new RelayCommand(CmdAddOwnPolymer_Execute);

        /// <summary>
        /// The print preview is enabled only while at least one own additive or own polymer exists.
        /// </summary>
        public ICommand CmdPrintPreviewOwnData => _cmdPrintPreviewOwnData ??=
            new RelayCommand(CmdPrintPreviewOwnData_Execute, CmdPrintPreviewOwnData_CanExecute);

        public ICommand CmdShowVerweilzeitWindow => _cmdShowVerweilzeitWindow ??=
            new RelayCommand(CmdShowVerweilzeitWindow_Execute,
                CmdShowVerweilzeitWindow_CanExecute);

        public ICommand CmdUnExpandAllProjectViewParts => _cmdUnExpandAllProjectViewParts ??=
                                                          new RelayCommand(CmdUnExpandAllProjectViewParts_Execute);

        #endregion//Commands

        #region Eigenschaften

        public string CurrentProjectFilePath { get; set; }

        /// <summary>
        /// The host supplies this callback, and it is read each time the dwell-time window opens.
        /// If it is not set, the window gets a null list.
        /// </summary>
        public Func<List<VerweilzeitData_Dto>> OnGetVerweilzeitDaten { get; set; }

        /// <summary>
        /// True in a debug build, or when the user setting reports a developer; a missing setting
        /// counts as false.
        /// </summary>
        public bool DeveloperExtrasUseable =>
            IsDebugConfiguration || UserSettingsProvider.UserIsTelvibexDeveloper().GetValueOrDefault();

        public ICycleTimeInteractorUi InteractorUi { get; set; }

        /// <summary>
        /// Falls back to the placeholder resource text while there is no project or the project has
        /// no name.
        /// </summary>
        public string ProjectName
            => ProjectViewModel.Instance?.Project?.Name ?? Resources.NeuenProjekt_EckigeKlammern;

        public bool UserIsTelvibexDeveloper => UserSettingsProvider.UserIsTelvibexDeveloper().GetValueOrDefault();

        #endregion//Eigenschaften

        /// <summary>
        /// Detaching the handler stops the shared project from holding a reference to this view
        /// model after disposal.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();

            if (ProjectViewModel.Instance?.Project != null)
                ProjectViewModel.Instance.Project.PropertyChanged -= Project_OnPropertyChanged;
        }

        /// <summary>
        /// The demo flag is handed to the options window; onAccept runs only through that window.
        /// </summary>
        public void OptionsExecute(Action onAccept)
        {
            // **************** Options -> Settings ****************
            SettingsWindow.ShowOptionsWindow(ProjectViewModel.Instance.IsDemoVersion, onAccept);
        }

        /// <summary>
        /// Aktualisiert den Headertext einer Registerseite
        /// </summary>
        public void UpdateTabItemHeaderText(string baseDataName)
        {
            // Only raises ProjectName, so bound headers read the current project name again; the
            // passed name is not used.
            NotifyPropertyChanged(nameof(ProjectName));
        }

        #region Commands Execution

        protected override void CmdOptions_Execute(object obj)
        {
            // SettingsChanged is published, with this view model as payload, only when the options
            // dialog accepts.
            OptionsExecute(() =>
            {
                EventAggregator.GetEvent<SettingsChanged>().Publish(this);
            });
        }

        private void CmdAddAdditive_Execute(object obj)
        {
            // Input and storage are delegated, and the event aggregator lets other views learn of
            // the new entry.
            CycleTimeGuiManager.InputAndAddOwnZusatzstoff(InteractorUi, EventAggregator);
        }

        private void CmdAddMaschine_Execute(object obj)
        {
            CycleTimeGuiManager.InputAndAddOwnSgMaschine(InteractorUi, EventAggregator);
        }

        private void CmdAddOwnPolymer_Execute(object obj)
        {
            CycleTimeGuiManager.InputAndAddOwnPolymer(InteractorUi, EventAggregator);
        }

        private bool CmdPrintPreviewOwnData_CanExecute(object obj)
        {
            return CycleTimeGuiManager.Instance.AlleZusatzstoffItems.Any(m => m.IsOwnZusatzstoff) ||
                   CycleTimeGuiManager.Instance.AlleFormstoffItems.Any(m => m.IsOwnFormStoff);
        }

        private void CmdPrintPreviewOwnData_Execute(object obj)
        {
            // A fresh view model per call means the preview reflects the data at the moment it
            // opens; ShowDialog blocks until it closes.
            var wnd = new PrintPreviewOwnDataWindow();
            var vwModel = new OwnDataPrintPreviewViewModel();

            wnd.Owner = Application.Current.MainWindow;
            wnd.DataContext = vwModel;
            wnd.ShowDialog();
        }

        private bool CmdShowVerweilzeitWindow_CanExecute(object obj)
        {
            return true;
        }

        private void CmdShowVerweilzeitWindow_Execute(object obj)
        {
            // The data is read at open time, so the window starts with the latest list.
            var verweilzeitDaten = OnGetVerweilzeitDaten?.Invoke();

            var vwModel = new VerweilzeitViewModel(ProjectViewModel.Instance, verweilzeitDaten);
            var wnd = new VerweilzeitWindow()
            {
                DataContext = vwModel,
                Owner = Application.Current.MainWindow
            };

            wnd.ShowDialog();
        }

        #endregion//Commands Execution

        private void CmdUnExpandAllProjectViewParts_Execute(object obj)
        {
            // Flips the shared state and broadcasts the new value: true expands all parts and
            // false collapses them, so successive clicks alternate false, true, false.
            _allProjectViewPartsAreExpanded = !_allProjectViewPartsAreExpanded;

            EventAggregator.GetEvent<ViewControlEvent>().Publish(new PayloadViewControlEvent
            {
                TypeOfControl = ViewControlEvent.ETypeOfControl.ExpanderExpand,
                Param = _allProjectViewPartsAreExpanded
            });
        }

        private void Project_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the project's Name is forwarded; other project properties do not
            // affect ProjectName.
            if (e.PropertyName == nameof(Project.Name))
                NotifyPropertyChanged(nameof(ProjectName));
        }
    }
}
