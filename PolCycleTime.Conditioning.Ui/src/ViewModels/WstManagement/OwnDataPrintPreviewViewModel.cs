/*
 * Prepares the user's own polymer records for a printable preview and sends the view's flow
 * document to a printer. The constructor wraps each record in an OwnPolymerViewModel for binding.
 * The print command takes the preview view as its parameter and opens a print dialog preset to the
 * default queue and all pages. It prints only after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.PrintPreview.OwnData;
using PolCycleTime.Conditioning.Ui.Provider;
namespace PolCycleTime.Conditioning.Ui.ViewModels.WstManagement
{
    public class OwnDataPrintPreviewViewModel:BaseViewmodel
    {
        #region Fields

        private readonly DemoVersionProviderConditioning _demoVersionProvider;
        private readonly ILoggingService _loggingService;
        private ICommand _cmdPrint;
        private List<OwnPolymerViewModel> _polymerItems = new List<OwnPolymerViewModel>();
        #endregion

        #region Constructors

        public OwnDataPrintPreviewViewModel(List<ConditioningPolymer> ownWerkstoffDaten)
        {
            // Any exception while resolving services or wrapping records is swallowed, so the list
            // holds whatever items were added before it occurred.
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _demoVersionProvider = PrismServiceManager.Instance.Resolve<DemoVersionProviderConditioning>();
                foreach (var polymer in ownWerkstoffDaten)
                {
                    _polymerItems.Add(new OwnPolymerViewModel(polymer));
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Properties

        public ICommand CmdPrint
        {
            get
            {
                // Created lazily once; the command's parameter is the preview view itself.
                return _cmdPrint ??= new RelayCommand(CmdPrint_Execute); ;
            }
        }

        public bool IsDemoVersion { get => _demoVersionProvider.IsDemoVersion; }

        public List<OwnPolymerViewModel> PolymerItems
        {
            get => _polymerItems;
        }

        #endregion

        #region Methods

        private void CmdPrint_Execute(object flowDocReader)
        {
            try
            {
                // The parameter must be a FlowDocReaderOwnDataView; any other type throws into the
                // catch below, where it is logged.
                var flowDoc = ((FlowDocReaderOwnDataView)flowDocReader).FlowDocument;

                var dlg = new PrintDialog();
                dlg.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
                dlg.PrintTicket = dlg.PrintQueue.DefaultPrintTicket;
                // Page selection and custom ranges are disabled, so the whole document is printed.
                dlg.SelectedPagesEnabled = false;
                dlg.UserPageRangeEnabled = false;
                dlg.PageRangeSelection = PageRangeSelection.AllPages;

                if (dlg.ShowDialog() == true)
                {
                    // If the view has no document, confirming the dialog prints nothing.
                    var docPaginator = flowDoc is null ? null : ((System.Windows.Documents.IDocumentPaginatorSource)flowDoc).DocumentPaginator;

                    if(docPaginator != null)
                        dlg.PrintDocument(docPaginator, "PolCycleTime (own data) - Print-Job");
                }
            }
            catch (Exception ex)
            {
                // Logs the failing method's name and the message; the exception is not rethrown,
                // so the command ends quietly.
                _loggingService.ErrorFormat(this.GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
            }
        }

        #endregion
    }
}
