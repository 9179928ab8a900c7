/*
 * Main view model of the conditioning module, which passes its commands on to the IInteractorUi
 * given in the constructor. It adds user-entered polymers through a dialog and reports them to the
 * interactor. It opens one reusable, non-modal window for filled plastics calculations. It also
 * shows a modal print preview of the user's own material data. ProjectRef holds the current
 * project, and ProjectName reads from and writes to it.
 */
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.Wpf.Helper;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.PrintPreview.OwnData;
using PolCycleTime.Conditioning.Ui.ViewModels.WstManagement;
using PolCycleTime.Conditioning.Ui.Views.WstManagement;
using PolCycleTime.Language.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace PolCycleTime.Conditioning.Ui.ViewModels
{
    public class ModulInteractorUiViewModel : CommonAppMainViewModel, IDisposable
    {
        private readonly IInteractorUi _interactorUi;

        private ICommand _cmdAddOwnPolymer;

        private ICommand _cmdBerechnungenGefüllteKunststoffe;

        private ICommand _cmdPrintPreviewOwnData;

        private string _currentProjectFilePath;

        private ConditioningProject _projectRef;

        private GefüllteKunststoffeWindow _windowGefüllteKunststoffe;

        public ModulInteractorUiViewModel(string language, IInteractorUi interactorUi) : base(language)
        {
            Scale = 1.0d;
            _interactorUi = interactorUi;
        }

        public ICommand CmdAddOwnPolymer
        {
            get
            {
                // Each command is created on first access and cached, so bindings always get the
                // same instance.
                return _cmdAddOwnPolymer ?? (_cmdAddOwnPolymer = new
                    RelayCommand(CmdAddOwnPolymer_Execute));
            }
        }

        public ICommand CmdBerechnungenGefüllteKunststoffe
        {
            get
            {
                return _cmdBerechnungenGefüllteKunststoffe ?? (_cmdBerechnungenGefüllteKunststoffe = new
                    RelayCommand(CmdBerechnungenGefüllteKunststoffe_Execute, CmdBerechnungenGefüllteKunststoffe_CanExecute));
            }
        }

        public ICommand CmdPrintPreviewOwnData
        {
            get
            {
                return _cmdPrintPreviewOwnData ?? (_cmdPrintPreviewOwnData = new
                    RelayCommand(CmdPrintPreviewOwnData_Execute, CmdPrintPreviewOwnData_CanExecute));
            }
        }

        public string CurrentProjectFilePath
        {
            get
            {
                return _currentProjectFilePath;
            }
            set
            {
                SetField(ref _currentProjectFilePath, value);
            }
        }

        public string ProjectName
        {
            get
            {
                return _projectRef?.Name;
            }
            set
            {
                _projectRef.Name = value;
                OnPropertyChanged("ProjectName");
            }
        }

        public ConditioningProject ProjectRef
        {
            get
            {
                return _projectRef;
            }
            set
            {
                // ProjectName is read from the project, so replacing the project has to refresh it
                // as well.
                if (SetField(ref _projectRef, value))
                {
                    OnPropertyChanged("ProjectName");
                }
            }
        }

        public void Dispose()
        {
            base.Dispose();
        }

        public void ShowTheWindow_BerechnungenGefüllteKunststoffe()
        {
            // The window is created only once, and the additive data is read only at that time.
            // Later calls reuse the same window, its view model and that data.
            if (_windowGefüllteKunststoffe == null)
            {
                var zusatzstoffData = _interactorUi.GetZusatzstoffDaten();
                _windowGefüllteKunststoffe = new GefüllteKunststoffeWindow();
                _windowGefüllteKunststoffe.Owner = Application.Current.MainWindow;
                _windowGefüllteKunststoffe.DataContext = new GefüllteKunststoffeViewModel(null, zusatzstoffData,
                    Language, _windowGefüllteKunststoffe);
                // Closing is cancelled and the window is hidden instead, so the same instance and
                // its state stay available for the next Show.
                _windowGefüllteKunststoffe.Closing += (sender, args) =>
                {
                    args.Cancel = true; // Prevent window from being closed.
                    _windowGefüllteKunststoffe.Hide();
                };
            }
            // Shown non-modally, so the main window can still be used while it is open.
            _windowGefüllteKunststoffe.IsModal = false;
            _windowGefüllteKunststoffe.Show();
        }

        private void CmdAddOwnPolymer_Execute(object obj)
        {
            var ownPolymers = UiHelper.InputAndAddOwnPolymer(_interactorUi);
            // A null result means the dialog produced no polymers, and nothing is forwarded.
            if (ownPolymers != null)
            {
                _interactorUi.OwnPolymersAdded(ownPolymers);
            }
        }

        private bool CmdBerechnungenGefüllteKunststoffe_CanExecute(object obj)
        {
            // A null from the helper counts as not visible; the command is disabled while an owned
            // window of this type is visible.
            return (WindowsHelper.IsOwnedWindowVisible<GefüllteKunststoffeWindow>() ?? false) == false;
        }

        private void CmdBerechnungenGefüllteKunststoffe_Execute(object obj)
        {
            ShowTheWindow_BerechnungenGefüllteKunststoffe();
        }

        private bool CmdPrintPreviewOwnData_CanExecute(object obj)
        {
            // Enabled only when the interactor exists and returns at least one entry; a null at
            // any step gives false.
            return _interactorUi?.GetOwnWerkstoffDaten()?.Any() ?? false;
        }

        private void CmdPrintPreviewOwnData_Execute(object obj)
        {
            // A new window and view model are created each time with the current data, and the
            // window is shown modally over the main window.
            var window = new PrintPreviewOwnDataWindow();
            var vm = new OwnDataPrintPreviewViewModel(_interactorUi.GetOwnWerkstoffDaten());
            window.Owner = Application.Current.MainWindow;
            window.DataContext = vm;
            window.ShowDialog();
        }
    }
}
