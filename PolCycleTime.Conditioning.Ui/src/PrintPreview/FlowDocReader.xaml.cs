/*
 * Hosts the print preview content. Whenever the data context changes, it builds new Inputs and
 * Results views that share the same PrintPreviewViewModel and places them in the two content
 * presenters.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.App.Interfaces;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.ViewModels;

namespace PolCycleTime.Conditioning.Ui.PrintPreview
{
    public partial class FlowDocReader
    {
        #region Instances

        private readonly ILoggingService _loggingService;

        #endregion

        #region Properties

        /// <summary>
        /// Set by PrintPreviewWindow after construction; nothing in this class reads it.
        /// </summary>
        public IModulInteractorUi MainUi { get; set; }

        private PrintPreviewViewModel _viewModel;

        #endregion

        #region Constructor

        public FlowDocReader()
        {
            InitializeComponent();
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();

            DataContextChanged += (sender, args) =>
            {
                // A data context of any other type gives null, and the views are still built with
                // a null context.
                _viewModel = DataContext as PrintPreviewViewModel;
                CreateContent();
            };
        }

        #endregion

        private void CreateContent()
        {
            try
            {
                var inputs = new Inputs
                {
                    DataContext = _viewModel
                };
                ContentPresenterInputs.Content = inputs;

                var results = new Results
                {
                    DataContext = _viewModel
                };
                ContentPresenterResults.Content = results;
            }
            catch (Exception ex)
            {
                // Failures while building the views are logged rather than thrown, so the
                // presenters may stay unfilled.
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }
    }
}
