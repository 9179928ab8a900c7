/*
 * Material management view that creates its view model on first load, using the IInteractorUi
 * resolved from the Prism service manager and that interactor's own material data. The view model
 * then becomes the data context. OwnPolymersAdded passes newly added polymers on to that view
 * model.
 */
using Telvibex.Common.Wpf.Helper;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.ViewModels.WstManagement;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
    /// <summary>
    /// Interaction logic for WerkstoffManagementView.xaml
    /// </summary>
    public partial class WerkstoffManagementView : UserControl
    {
        private IInteractorUi _interactionUi;

        private WerkstoffManagementViewModel _viewModel;

        public WerkstoffManagementView()
        {
            InitializeComponent();
            try
            {
                this.Loaded += (sender, args) =>
                {
                    // Loaded can fire more than once, so the view model is only created when none
                    // exists; if creating it failed, the next Loaded tries again.
                    if (_viewModel is null)
                    {
                        _viewModel = CreateAndInitViewModel();
                        this.DataContext = _viewModel;
                    }
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Before the view has loaded there is no view model yet; it reads the own polymers when it is created.
        /// </summary>
        public void OwnPolymersAdded(List<ConditioningPolymer> ownPolymers)
        {
            _viewModel?.UpdatePolymerViewModels(ownPolymers);
        }

        private WerkstoffManagementViewModel CreateAndInitViewModel()
        {
            try
            {
                // The interactor is resolved when the view first loads, not in the constructor; a
                // null interactor leads to a view model built with null data.
                _interactionUi = PrismServiceManager.Instance.Resolve<IInteractorUi>();
                var vm = new WerkstoffManagementViewModel(_interactionUi?.GetOwnWerkstoffDaten());
                return vm;
            }
            catch (Exception)
            {
                // Any failure while resolving or constructing gives null, which leaves the view
                // without a data context until a later Loaded succeeds.
                return null;
            }
        }
    }
}
