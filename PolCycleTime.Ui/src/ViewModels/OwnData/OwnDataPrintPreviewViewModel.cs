/*
 * Loads the user's own polymer, additive and machine records from InteractorCycleTime and wraps
 * each in an item view model for a print-preview view. It also prints the preview's flow document
 * through a WPF PrintDialog. The three lists are filled once, in the constructor, and are never
 * replaced, so bindings see a fixed snapshot. The print command expects the preview view itself as
 * its parameter. Errors during printing are logged through the ILoggingService resolved in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using Telvibex.Common.App.UI;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismServices;
using PolCycleTime.Domain;
using OwnDataPrintOverview = PolCycleTime.Ui.Printing.OwnData.FlowDocReaderOwnDataView;

namespace PolCycleTime.Ui.ViewModels.OwnData
{
    public class OwnDataPrintPreviewViewModel : BaseViewmodel
    {
        private readonly ILoggingService _loggingService;
        private ICommand _cmdPrint;
        private List<OwnPolymerViewModel> _polymerItems = new List<OwnPolymerViewModel>();
        private List<OwnZusatzstoffViewModel> _zusatzstoffItems = new List<OwnZusatzstoffViewModel>();
        private List<OwnSgMaschineViewModel> _maschineItems = new List<OwnSgMaschineViewModel>();

        public ICommand CmdPrint
        {
            // Created on first access and cached, so every binding gets the same RelayCommand
            // instance.
            get { return _cmdPrint ?? (_cmdPrint = new RelayCommand(CmdPrint_Execute)); }
        }

        public List<OwnPolymerViewModel> PolymerItems
        {
            get { return _polymerItems; }
        }

        public List<OwnZusatzstoffViewModel> ZusatzstoffItems
        {
            get { return _zusatzstoffItems; }
        }

        public List<OwnSgMaschineViewModel> MaschineItems
        {
            get { return _maschineItems; }
        }

        /// <summary>
        /// Loading runs in order: polymers, additives, machines. An exception stops it at that
        /// point and is swallowed, so lists loaded earlier keep their items and later ones stay
        /// empty.
        /// </summary>
        public OwnDataPrintPreviewViewModel()
        {
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();

                var polymerDateien = InteractorCycleTime.Instance.GetOwnPolymerData();

                foreach (var polymerDatei in polymerDateien)
                {
                    _polymerItems.Add(new OwnPolymerViewModel(polymerDatei));
                }
                var zusatzstoffDateien = InteractorCycleTime.Instance.GetOwnAdditiveData();

                foreach (var zusatzstoffDatei in zusatzstoffDateien)
                {
                    _zusatzstoffItems.Add(new OwnZusatzstoffViewModel(zusatzstoffDatei));
                }

                var maschineDateien = InteractorCycleTime.Instance.GetOwnMaschineData();

                foreach (var maschineDatei in maschineDateien)
                {
                    _maschineItems.Add(new OwnSgMaschineViewModel(maschineDatei));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The command parameter must be the FlowDocReaderOwnDataView (aliased
        /// OwnDataPrintOverview); any other object makes the cast throw, and the catch logs it.
        /// </summary>
        private void CmdPrint_Execute(object flowDocReader)
        {
            try
            {
                var flowDocumentOwnData = ((OwnDataPrintOverview)flowDocReader).FlowDocument;

                var dialog = new PrintDialog();
                // Preselects the local default print queue and its default ticket. Page-range
                // choices are disabled so the whole document always prints.
                dialog.PrintQueue = System.Printing.LocalPrintServer.GetDefaultPrintQueue();
                dialog.PrintTicket = dialog.PrintQueue.DefaultPrintTicket;
                dialog.SelectedPagesEnabled = false;
                dialog.UserPageRangeEnabled = false;
                dialog.PageRangeSelection = PageRangeSelection.AllPages;
                var showDialog = dialog.ShowDialog();

                // ShowDialog returns bool?, and printing happens only on an explicit true, meaning
                // the user confirmed.
                if (showDialog != null && showDialog.Value)
                {
                    // FlowDocument implements IDocumentPaginatorSource. The null-conditional
                    // yields null when the view has no document, and then nothing is printed.
                    var flowDocumentPaginator = ((System.Windows.Documents.IDocumentPaginatorSource)flowDocumentOwnData)?.DocumentPaginator;

                    if (flowDocumentPaginator != null)
                    {
                        dialog.PrintDocument(flowDocumentPaginator, "PolCycleTime (own data) - Print-Job");
                    }
                }
            }
            catch (Exception exception)
            {
                // Only the method name and the exception message are logged; the stack trace is
                // not.
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exception.Message);
            }
        }
    }
}
