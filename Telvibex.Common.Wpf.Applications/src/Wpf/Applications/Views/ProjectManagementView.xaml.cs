using System;
using System.Windows;
using Microsoft.Win32;
using Telvibex.Common.Wpf.Applications.DataExchange;

namespace Telvibex.Common.Wpf.Applications.Views
{
    /// <summary>
    /// Shows and edits the project data (name, editor, description, file, last edit) and offers new, load, save,
    /// save as and print preview. The module does the work in the handlers of the events: load gets the chosen file
    /// path as source, save, save as, print preview and data updates get the <see cref="ProjectManagementBaseData"/>
    /// as source (both <c>Source</c> and <c>OriginalSource</c>).
    /// </summary>
    public partial class ProjectManagementView
    {
        private string _bearbeiter;
        private string _beschreibung;
        private string _dataVersion;
        private DateTime? _letzteBearbeitung;
        private string _projectFilePath;
        private string _projectName;

        public ProjectManagementView()
        {
            InitializeComponent();
            // Only the inner panel binds to this control, so the module's DataContext stays inherited by the control.
            RootPanel.DataContext = this;
        }

        public event RoutedEventHandler NewProjectClick;

        public event RoutedEventHandler LoadProjectClick;

        public event RoutedEventHandler SaveProjectClick;

        public event RoutedEventHandler SaveAsProjectClick;

        public event RoutedEventHandler PrintPreviewProjectClick;

        public event RoutedEventHandler ProjectDataUpdated;

        #region Properties

        /// <summary>
        /// An edit by the user is reported through <see cref="ProjectDataUpdated"/>.
        /// </summary>
        public string ProjectName
        {
            get => _projectName;
            set
            {
                if (SetField(ref _projectName, value))
                    Raise(ProjectDataUpdated, CreateBaseData());
            }
        }

        public string Bearbeiter
        {
            get => _bearbeiter;
            set
            {
                if (SetField(ref _bearbeiter, value))
                    Raise(ProjectDataUpdated, CreateBaseData());
            }
        }

        public string Beschreibung
        {
            get => _beschreibung;
            set
            {
                if (SetField(ref _beschreibung, value))
                    Raise(ProjectDataUpdated, CreateBaseData());
            }
        }

        public string ProjectFilePath
        {
            get => _projectFilePath;
            private set => SetField(ref _projectFilePath, value);
        }

        public DateTime? LetzteBearbeitung
        {
            get => _letzteBearbeitung;
            private set => SetField(ref _letzteBearbeitung, value);
        }

        public string DataVersion
        {
            get => _dataVersion;
            private set => SetField(ref _dataVersion, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the data of the project the module holds now, without reporting it back as an edit.
        /// </summary>
        public void UpdateData(string name, string bearbeiter, string beschreibung, string filePath, DateTime? letzteBearbeitung, string dataVersion)
        {
            _projectName = name;
            _bearbeiter = bearbeiter;
            _beschreibung = beschreibung;
            OnPropertyChanged(nameof(ProjectName));
            OnPropertyChanged(nameof(Bearbeiter));
            OnPropertyChanged(nameof(Beschreibung));
            ProjectFilePath = filePath;
            LetzteBearbeitung = letzteBearbeitung;
            DataVersion = dataVersion;
        }

        public void NewProject()
        {
            UpdateData(null, null, null, null, null, null);
            Raise(NewProjectClick, this);
        }

        /// <summary>
        /// Asks for the file; the module loads it in the handler and then calls <see cref="UpdateData"/>.
        /// </summary>
        public void LoadProject()
        {
            var dialog = new OpenFileDialog { Multiselect = false, Filter = "Alle Dateien (*.*)|*.*", RestoreDirectory = true };
            if (dialog.ShowDialog() != true)
                return;

            Raise(LoadProjectClick, dialog.FileName);
        }

        /// <summary>
        /// Saves to the current file; a project without a file is saved as a new one.
        /// </summary>
        public void SaveProject()
        {
            if (string.IsNullOrEmpty(ProjectFilePath))
            {
                SaveAsProject();
                return;
            }

            LetzteBearbeitung = DateTime.Now;
            Raise(SaveProjectClick, CreateBaseData());
        }

        public void SaveAsProject()
        {
            var dialog = new SaveFileDialog { FileName = ProjectName ?? string.Empty, Filter = "Alle Dateien (*.*)|*.*", OverwritePrompt = true, RestoreDirectory = true };
            if (dialog.ShowDialog() != true)
                return;

            ProjectFilePath = dialog.FileName;
            LetzteBearbeitung = DateTime.Now;
            Raise(SaveAsProjectClick, CreateBaseData());
        }

        private ProjectManagementBaseData CreateBaseData()
        {
            return new ProjectManagementBaseData
            {
                Name = ProjectName,
                Bearbeiter = Bearbeiter,
                Beschreibung = Beschreibung,
                FilePath = ProjectFilePath,
                LetzteBearbeitung = LetzteBearbeitung
            };
        }

        private void Raise(RoutedEventHandler handler, object source)
        {
            // The arguments' constructor sets Source and OriginalSource to the payload.
            handler?.Invoke(this, new RoutedEventArgs(null, source));
        }

        #endregion

        #region UI events

        private void New_OnClick(object sender, RoutedEventArgs e) => NewProject();

        private void Load_OnClick(object sender, RoutedEventArgs e) => LoadProject();

        private void Save_OnClick(object sender, RoutedEventArgs e) => SaveProject();

        private void SaveAs_OnClick(object sender, RoutedEventArgs e) => SaveAsProject();

        private void PrintPreview_OnClick(object sender, RoutedEventArgs e) => Raise(PrintPreviewProjectClick, CreateBaseData());

        #endregion
    }
}
