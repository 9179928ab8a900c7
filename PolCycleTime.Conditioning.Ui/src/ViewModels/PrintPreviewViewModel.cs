/*
 * Backs a print preview of a conditioning project by exposing its metadata, results and
 * per-geometry items for binding, and by printing a FlowDocument passed as the command parameter.
 * The constructor keeps the cloned project and resolves the logging and demo-version services.
 * TakeoverNötigeDaten must be called next, because ProjectResults, ProjectKlimaInfoText and
 * BestimmendeGeometrieBeschreibungDeEn read the results and climate data it stores. A string
 * indexer turns centimetre strings into device-independent pixels for layout.
 */
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using PolCycleTime.Conditioning.Ui.Provider;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Modules.SharedUi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telvibex.Common.Wpf.Applications.DataExchange;

namespace PolCycleTime.Conditioning.Ui.ViewModels
{
    public class PrintPreviewViewModel : BaseViewmodel
    {
        private readonly ConditioningProject _clonedProjectInstance;
        private readonly ProjectManagementBaseData _projectManagementBaseData;
        private List<KlimaDataItem> _alleKlimaDaten;
        private List<GeometrieResultItem> _geometrieResultItems = new List<GeometrieResultItem>();
        private ObservableCollection<TeilGeometrieItem> _geometrieItems = new ObservableCollection<TeilGeometrieItem>();
        /// <summary>
        /// The en-GB culture fixes '.' as the decimal separator, so "2.5cm" parses the same
        /// whatever the UI culture is.
        /// </summary>
        private readonly CultureInfo _numericValueCultureInfo = new CultureInfo("en-GB");

        private ICommand _cmdPrint;
        private DemoVersionProviderConditioning _demoVersionProvider;
        private ILoggingService _loggingService;
        private ConditioningResults _projectResults;

        public PrintPreviewViewModel(ConditioningProject clonedProject, ProjectManagementBaseData projectManagementBaseData)
        {
            try
            {
                _projectManagementBaseData = projectManagementBaseData;
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _demoVersionProvider = PrismServiceManager.Instance.Resolve<DemoVersionProviderConditioning>();

                _clonedProjectInstance = clonedProject;
            }
            catch (System.Exception)
            {
            }
        }

        public ObservableCollection<TeilGeometrieItem> GeometrieItems => _geometrieItems;

        public List<GeometrieResultItem> GeometrieResultItems { get => _geometrieResultItems; set => _geometrieResultItems = value; }

        public string Bearbeiter => _projectManagementBaseData?.Bearbeiter;

        public string Beschreibung => _projectManagementBaseData?.Beschreibung;

        public string BestimmendeGeometrieBeschreibungDeEn => GeometrienUiManager.GetGeometrieBeschreibung(ProjectResults.BestimmendeGeometrie, Language);

        public ICommand CmdPrint => _cmdPrint ?? (_cmdPrint = new RelayCommand(CmdPrint_Execute));

        public string FilePath => _projectManagementBaseData?.FilePath;

        /// <summary>
        /// If no provider was resolved, the view is treated as a demo version.
        /// </summary>
        public bool IsDemoVersion => _demoVersionProvider?.IsDemoVersion ?? true;

        public ConditioningProject Project => _clonedProjectInstance;

        /// <summary>
        /// Returns null when the project has no climate id or no entry matches it; SingleOrDefault
        /// throws if two entries share that id.
        /// </summary>
        public string ProjectKlimaInfoText =>
                _clonedProjectInstance.KlimaId.HasValue ? _alleKlimaDaten.SingleOrDefault(m => m.Data.Id == _clonedProjectInstance.KlimaId)?.Beschreibung_DeEn : null;

        public ConditioningResults ProjectResults => _projectResults;
        public string ProjektName => _projectManagementBaseData?.Name;
        public string SoftwareVersion => Assembly.GetEntryAssembly()?.GetName().Version.ToString();
        public string TypeOfKonditionierungAsText => UiHelper.ReadableText(_clonedProjectInstance?.TypeOfKonditionierung);

        /// <summary>
        /// Only the text before the first "cm" is parsed, e.g. "2.54cm" gives 2.54 / 2.54 * 96 = 96
        /// pixels; keys without "cm" return null.
        /// </summary>
        public object this[string keyValue]
        {
            get
            {
                if (keyValue.Contains("cm"))
                {
                    var length = keyValue.IndexOf("cm", System.StringComparison.Ordinal);
                    return Convert.ToDouble(keyValue.Substring(0, length), _numericValueCultureInfo) / 2.54 * 96;
                }

                return null;
            }
        }

        
        /// <summary>
        /// This must run before bindings read the results; each call appends to
        /// GeometrieResultItems instead of replacing its contents.
        /// </summary>
        public void TakeoverNötigeDaten(ConditioningResults projectResults, List<KlimaDataItem> alleKlimaDaten)
        {
            _projectResults = projectResults;
            _alleKlimaDaten = alleKlimaDaten;

            CreateGeometrieResultItems();

            // Builds image and label tuples from each result's geometry and refreshes
            // _geometrieItems in place through the ref argument.
            UiHelper.UpdateGeometries(GeometrienUiManager.CreateGeometrieImageUriTuples(_projectResults.GeometrieResults.Select(m => m.Geometrie).ToList(), null), Language, ref _geometrieItems);
        }

        #region Commands

        /// <summary>
        /// The parameter is expected to be a FlowDocument; for any other object the dialog still
        /// opens, but nothing is printed.
        /// </summary>
        private void CmdPrint_Execute(object obj)
        {
            try
            {
                var flowDocument = obj as FlowDocument;

                var printDialog = new PrintDialog();
                // Preselects the default local queue with its default ticket, and disables
                // page-range choices so the whole document always prints.
                printDialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
                printDialog.PrintTicket = printDialog.PrintQueue.DefaultPrintTicket;

                printDialog.SelectedPagesEnabled = false;
                printDialog.UserPageRangeEnabled = false;
                printDialog.PageRangeSelection = PageRangeSelection.AllPages;

                bool? dialogResult = printDialog.ShowDialog();

                if (dialogResult == true)
                {
                    var documentUsed = ((IDocumentPaginatorSource)flowDocument)?.DocumentPaginator;
                    if (documentUsed != null)
                    {
                        printDialog.PrintDocument(documentUsed, "PolPartDesign - Tank-Print-Job");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing print queue, is logged with the method name and
                // message and is not rethrown.
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
            }
        }
        
        #endregion Commands

        /// <summary>
        /// Wraps each geometry result in an item and returns the one whose geometry id matches the
        /// determining geometry, or null when there are no results or no match.
        /// </summary>
        private GeometrieResultItem CreateGeometrieResultItems()
        {
            if (_projectResults.GeometrieResults != null)
            {
                foreach (var geometrieResult in _projectResults.GeometrieResults)
                {
                    GeometrieResultItems.Add(new GeometrieResultItem(Language) { GeometrieResults = geometrieResult });
                }

                return GeometrieResultItems.SingleOrDefault(m => m.GeometrieResults.Geometrie.Id == _projectResults.BestimmendeGeometrie.Id);
            }

            return null;
        }
    }
}
