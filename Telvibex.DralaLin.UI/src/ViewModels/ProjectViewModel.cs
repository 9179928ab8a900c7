/*
 * Presents a project's variants to the UI as a collection of variant view models and exposes
 * commands to add a variant (directly or via a wizard), to open or close the groups of all
 * variants, and to show a modal print preview. Services are resolved from the Prism container in
 * the constructor, which also subscribes to variant deletions so that removed variants drop out of
 * the collection. Additions and deletions keep the collection in step with the domain by
 * publishing or handling Prism events. The open/close and print commands are enabled only while
 * the project holds at least one variant.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Telvibex.Common.Wpf;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.UI.Prism;
using Telvibex.DralaLin.UI.Views;
using Telvibex.DralaLin.UI.Views.PrintPreview;

using Prism.Events;
using Prism.Ioc;
using Telvibex.PrismServices;
using Telvibex.DralaLin.Interfaces;
using Telvibex.Common.Wpf.Helper;

namespace Telvibex.DralaLin.UI.ViewModels
{
    public class ProjectViewModel : BaseViewmodel
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggingService _loggingService;

        #region Commands Fields

        private ICommand _cmdAddVariant;
        private ICommand _cmdAddVariantWizard;
        private ICommand _cmdAllGroupsOfAllVariantsClose;
        private ICommand _cmdAllGroupsOfAllVariantsOpen;
        private ICommand _cmdPrintPreview;

        #endregion  //Commands Fields

        private DralaLinProject _project;
        private string _softwareContext;
        /// <summary>
        /// Shared with every VariantViewModel this class creates; its delegates supply new variants
        /// and the maximum-count check.
        /// </summary>
        private readonly IProjectView _ui;
        private ObservableCollection<VariantViewModel> _variantViewModels = new ObservableCollection<VariantViewModel>();

        #endregion  //Fields



        /// <summary>
        /// The deletion subscription is made here, so removals reach this instance for as long as
        /// the subscription lasts.
        /// </summary>
        public ProjectViewModel()
        {
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            _eventAggregator.GetEvent<VariantDeletedEvent>().Subscribe(OnVariantDeleted);
            _ui = PrismServiceManager.Instance.Resolve<IProjectView>();
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }
        
        
        /// <summary>
        /// Each command property creates its RelayCommand on first access and returns that same
        /// instance afterwards.
        /// </summary>
        public ICommand CmdAddVariant
        {
            get
            {
                return _cmdAddVariant ?? (_cmdAddVariant = new RelayCommand(CmdAddVariant_Execute, CmdAddVariant_CanExecute));
            }
        }

        public ICommand CmdAddVariantWizard
        {
            get
            {
                return _cmdAddVariantWizard ?? (_cmdAddVariantWizard = new RelayCommand(CmdAddVariantWizard_Execute, CmdAddVariantWizard_CanExecute));
            }
        }

        public ICommand CmdAllGroupsOfAllVariantsClose
        {
            get
            {
                return _cmdAllGroupsOfAllVariantsClose ?? (_cmdAllGroupsOfAllVariantsClose = new RelayCommand(CmdAllGroupsOfAllVariantsClose_Execute, CmdAllGroupsOfAllVariantsClose_CanExecute));
            }
        }

        public ICommand CmdAllGroupsOfAllVariantsOpen
        {
            get
            {
                return _cmdAllGroupsOfAllVariantsOpen ?? (_cmdAllGroupsOfAllVariantsOpen = new RelayCommand(CmdAllGroupsOfAllVariantsOpen_Execute, CmdAllGroupsOfAllVariantsOpen_CanExecute));
            }
        }

        public ICommand CmdPrintPreview
        {
            get
            {
                return _cmdPrintPreview ?? (_cmdPrintPreview = new RelayCommand(CmdPrintPreview_Execute, CmdPrintPreview_CanExecute));
            }
        }


        /// <summary>
        /// Read from the project, not from the view model collection; with no project assigned the
        /// count is 0.
        /// </summary>
        public int CountOfVariants
        {
            get
            {
                return _project?.GetCountOfVariants() ?? 0;
            }
        }


        public DralaLinProject Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
                NotifyPropertyChanged(m => Project);
            }
        }

        /// <summary>
        /// Has no change notification; the value is handed to the print preview window each time it
        /// opens.
        /// </summary>
        public string SoftwareContext
        {
            get
            {
                return _softwareContext;
            }
            set
            {
                _softwareContext = value;
            }
        }

        public ObservableCollection<VariantViewModel> VariantViewModels
        {
            get
            {
                return _variantViewModels;
            }
        }


        /// <summary>
        /// Wraps the variant, appends it to the collection and raises property notifications for
        /// the collection and the count. The new view model is returned so callers can push the
        /// variant into it and publish it.
        /// </summary>
        public VariantViewModel AddVariantViewModel(Variante variante)
        {
            // Add a new VariantViewModel to the ObservableCollection
            VariantViewModel vm = new VariantViewModel(variante, _ui);
            _variantViewModels.Add(vm);
            NotifyPropertyChanged(m => VariantViewModels);
            NotifyPropertyChanged(m => CountOfVariants);
            return vm;
        }


        #region CmdAddVariant

        private bool CmdAddVariant_CanExecute(Object obj)
        {
            return true;
        }

        /// <summary>
        /// If the view has no creation delegate, or it returns null, nothing is added. Otherwise
        /// the variant gets a light gray brush, a view model is created and updated, and
        /// VariantAddedEvent is published with the variant.
        /// </summary>
        private void CmdAddVariant_Execute(Object obj)
        {
            Variante newVariante = _ui.OnCreateNewEmptyVariante?.Invoke();

            if (newVariante != null)
            {
                newVariante.VariantBrushHexString = ColorsHelper.HexStringFromColor(System.Windows.Media.Colors.LightGray);
                VariantViewModel vm = AddVariantViewModel(newVariante);

                vm.UpdateVariante(vm.Variante);
                _eventAggregator.GetEvent<VariantAddedEvent>().Publish(vm.Variante);
            }
        }

        #endregion  //CmdAddVariant


        #region CmdAddVariantWizard

        private bool CmdAddVariantWizard_CanExecute(Object obj)
        {
            return true;
        }

        private void CmdAddVariantWizard_Execute(Object obj)
        {
            try
            {
                // A missing delegate yields null, which `?? false` treats as "limit not reached",
                // so the wizard still opens.
                if (_ui.OnIsMaximumOfVariantsReached?.Invoke() ?? false)
                {
                    return;
                }

                NewVariantWizardViewModel newVariantWizardViewModel = NewVariantWizardWindow.HandleNewWizardVariant(out bool? result);

                // A result of false or null, such as a cancelled wizard, adds nothing.
                if (result == true)
                {
                    // The view model must exist before the results are pushed to it.
                    VariantViewModel vm = AddVariantViewModel(newVariantWizardViewModel.NewVariantViewModel.Variante);
                    // The wizard's variant is handed to the view as well; the direct add path does
                    // not call this delegate.
                    _ui.OnAddWizardVariante?.Invoke(newVariantWizardViewModel.NewVariantViewModel.Variante);
                    vm.UpdateVariante(vm.Variante);
                    _eventAggregator.GetEvent<VariantAddedEvent>().Publish(vm.Variante);
                }
            }
            catch (Exception e)
            {
                // Errors are logged with the method name and message and are not rethrown, so a
                // failing wizard leaves the collection as it was before the step that threw.
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        #endregion  //CmdAddVariantWizard


        #region CmdAllGroupsOfAllVariantsClose

        /// <summary>
        /// Example: a null project, a null variant list or a list with a count of 0 all give false
        /// and disable the command.
        /// </summary>
        private bool CmdAllGroupsOfAllVariantsClose_CanExecute(Object obj)
        {
            return (_project?.Varianten != null) && (_project.Varianten.Count > 0);
        }

        private void CmdAllGroupsOfAllVariantsClose_Execute(Object obj)
        {
            // The publisher is sent as the key together with the Close flag; the subscribers are
            // what apply it to the groups.
            _eventAggregator.GetEvent<GroupsVisibilityEvent>().Publish(new KeyValuePair<object, GroupsVisibilityEvent.ETypeOfVisibility>(this, GroupsVisibilityEvent.ETypeOfVisibility.Close));
        }

        #endregion  //CmdAllGroupsOfAllVariantsClose

        #region CmdAllGroupsOfAllVariantsOpen

        private bool CmdAllGroupsOfAllVariantsOpen_CanExecute(Object obj)
        {
            return (_project?.Varianten != null) && (_project.Varianten.Count > 0);
        }

        private void CmdAllGroupsOfAllVariantsOpen_Execute(Object obj)
        {
            _eventAggregator.GetEvent<GroupsVisibilityEvent>().Publish(new KeyValuePair<object, GroupsVisibilityEvent.ETypeOfVisibility>(this, GroupsVisibilityEvent.ETypeOfVisibility.Open));
        }

        #endregion  //CmdAllGroupsOfAllVariantsOpen


        #region CmdPrintPreview

        private bool CmdPrintPreview_CanExecute(Object obj)
        {
            return (_project?.Varianten != null) && (_project.Varianten.Count > 0);
        }

        /// <summary>
        /// The window binds to this view model and is owned by the application's main window.
        /// ShowDialog blocks until it is closed.
        /// </summary>
        private void CmdPrintPreview_Execute(Object obj)
        {
            try
            {
                VariantsPreviewWindow window = new VariantsPreviewWindow()
                {
                    SoftwareContext = SoftwareContext,
                    DataContext = this,
                    Owner = Application.Current.MainWindow
                };

                window.ShowDialog();
            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown, so a failing preview does not reach the
                // caller.
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        #endregion  //CmdPrintPreview


        /// <summary>
        /// Matches with `==` against each view model's Variante. SingleOrDefault throws if more
        /// than one view model matches, and a variant with no view model is ignored.
        /// </summary>
        private void OnVariantDeleted(Variante obj)
        {
            // Find the corresponding VariantViewModel in the Collection
            VariantViewModel vm = _variantViewModels.SingleOrDefault(m => m.Variante == obj);
            // Check, if the Variant has been found
            if (vm == null)
            {
                // Variant not known, so return
                return;
            }
            // Remove the VariantViewModel from the VariantViewModels Observable Collection
            VariantViewModels.Remove(vm);
            NotifyPropertyChanged(m => CountOfVariants);
        }
    }
}
