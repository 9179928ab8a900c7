/*
 * Supplies the print preview of the current project, reading all project data from the
 * ProjectViewModel singleton. The constructor copies the assigned geometry item view models into
 * its own collection and gives each one the print height. Text properties format cycle time,
 * cooling time and additives for display. The indexer turns "cm" keys into WPF units. CmdPrint
 * sends the FlowDocument found in the passed control to the default print queue.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using static Telvibex.PolCycleTime.Common.Domain.CycleTime.Project;
using Telvibex.PrismServices;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using PolCycleTime.Ui.ItemViewModels.Geometrien;

namespace PolCycleTime.Ui.ViewModels
{
    public class PrintPreviewViewModel : BaseViewmodel
    {
        #region Fields

        private readonly ILoggingService _loggingService;
        private ICommand _cmdPrint;
        /// <summary>
        /// A fixed en-GB culture makes the indexer read a '.' as the decimal separator whatever the
        /// system culture is.
        /// </summary>
        private readonly CultureInfo _numericValueCultureInfo = new CultureInfo("en-GB");
        private ObservableCollection<GeometrieItemViewModelBase> _geometrieItemViewModels = new ObservableCollection<GeometrieItemViewModelBase>();

        #endregion

        #region Constructors

        public PrintPreviewViewModel(int printPreviewGeometrieHeight)
        {
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                UpdatePrintPreviewHeights(printPreviewGeometrieHeight);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Properties

        public string Bearbeiter => ProjectViewModel.Instance.Project.Bearbeiter;
        public string Beschreibung => ProjectViewModel.Instance.Project.Beschreibung;

        public ICommand CmdPrint => _cmdPrint ?? (_cmdPrint = new RelayCommand(CmdPrint_Execute));

        public ObservableCollection<GeometrieItemViewModelBase> GeometrieItemViewModels => _geometrieItemViewModels;
     
       
        /// <summary>
        /// N1 gives one decimal with the current culture's separators, so 12.34 shows as "12.3s" in
        /// an English culture.
        /// </summary>
        public string PrintTextKuehlzeit => $"{ProjectVM.ResultierendeKuehlzeit:N1}s";
        public string PrintTextZusatzstoffe => GetZusatzStoffeText("de");
        public string PrintTextZusatzstoffeEn => GetZusatzStoffeText("en");


        public string PrintTextZykluszeit
        {
            get
            {
                // Returning null lets the binding show nothing until a cycle time has been
                // computed.
                if (ProjectVM?.ResultierendeZykluszeit == null)
                    return null;
                var result = $"{ProjectVM?.ResultierendeZykluszeit:N1}s";

                // The note is added only when an additional cooling type is set and is not Keine.
                if (ProjectVM.TypeOfZusatzkuehlung.HasValue &&
                    ProjectVM.TypeOfZusatzkuehlung != ETypeOfZusatzkuehlung.Keine)
                {
                    result += " [" + Resources.ohne_Kühlzeitanteil_durch_Zusatzkühlung__Temperierbad_Erkaltungslehre_ +
                              "]";
                }

                return result;
            }
        }

        public ProjectViewModel ProjectVM => ProjectViewModel.Instance;

        public string ProjektName => ProjectViewModel.Instance.Project.Name;

        public Visibility VisibilityEntformzeit
        {
            get
            {
                // Shown only when the cycle time inputs are valid and the demolding type is not
                // gravity.
                if (ProjectVM.ZykluszeitInputsOk && ProjectVM.Project.ZyklusZeitTypeOfEntformung !=
                    EZykluszeitTypeOfEntformung.Schwerkraft)
                {
                    return Visibility.Visible;
                }
                else return Visibility.Collapsed;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts a length such as "2.54cm" to device-independent units of 1/96 inch: 2.54 / 2.54
        /// * 96 = 96, and "21cm" gives about 793.7. Keys without "cm" return null. If the text
        /// before "cm" is not a number, Convert throws a FormatException.
        /// </summary>
        public object this[string keyValue]
        {
            get
            {
                if (keyValue.Contains("cm"))
                {
                    int index = keyValue.IndexOf("cm", StringComparison.Ordinal);
                    var value = Convert.ToDouble(keyValue.Substring(0, index), _numericValueCultureInfo);
                    return value / 2.54 * 96;
                }

                return null;
            }
        }

        public void UpdatePrintPreviewHeights(int printPreviewGeometrieHeight)
        {
            // Clearing first means that repeated calls replace the items instead of adding to
            // them.
            _geometrieItemViewModels.Clear();

            var geometrieViewModels = ProjectVM?.CurrentAssignedGeometrieItemPresenterViewModels?
                .Select(m => m.GeometrieItemViewModelObject).ToList();

            if (geometrieViewModels != null)
            {
                foreach (var geometrieViewModel in geometrieViewModels)
                {
                    // The height is set on each object taken from the project's presenters before
                    // it goes into the collection.
                    geometrieViewModel.PrintPreviewGeometrieHeight = printPreviewGeometrieHeight;
                    _geometrieItemViewModels.Add(geometrieViewModel);
                }
            }

            NotifyPropertyChanged(m => GeometrieItemViewModels);
        }

        private void CmdPrint_Execute(object obj)
        {
            try
            {
                // Expects a ContentControl whose Content is a UserControl holding an element named
                // "FlowDocument". If a step is missing the result is null, and if the element has
                // another type the cast throws and the catch below logs it.
                var flowDocument =
                    (FlowDocument)((obj as ContentControl)?.Content as UserControl)?
                    .FindName("FlowDocument");

                // Uses the default queue and its default ticket, with page selection turned off,
                // so the whole document is printed.
                var dialog = new PrintDialog { PrintQueue = LocalPrintServer.GetDefaultPrintQueue() };
                dialog.PrintTicket = dialog.PrintQueue.DefaultPrintTicket;
                dialog.SelectedPagesEnabled = false;
                dialog.UserPageRangeEnabled = false;
                dialog.PageRangeSelection = PageRangeSelection.AllPages;
            
                if (dialog.ShowDialog() == true)
                {
                    // Casting null to the interface yields null, so a missing document prints
                    // nothing even after the dialog was confirmed.
                    var documentPaginator = ((IDocumentPaginatorSource)flowDocument)?.DocumentPaginator;
                    if (documentPaginator != null) dialog.PrintDocument(documentPaginator, "PolCycleTime - Print-Job");
                }
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodInfo.GetCurrentMethod()?.Name, ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Builds one line per additive, for example "▪ 5% X [text]", where X is the additive's
        /// Kuerzel. "de" picks Beschreibung and any other value picks BeschreibungEn. The trailing
        /// newline is trimmed, and an empty string is returned when there are no additives.
        /// </summary>
        private string GetZusatzStoffeText(string language)
        {
            var zusatzStoffAnteile = ProjectVM.Project.DomainZusatzStoffAnteile;
            if (!zusatzStoffAnteile.Any())
                return string.Empty;

            var zusatzStoffeText = string.Empty;
            foreach (var zusatzStoffAnteil in zusatzStoffAnteile)
            {
                zusatzStoffeText +=
                    $"▪ {zusatzStoffAnteil.ZusatzStoffAnteil.ProzentVon}% {zusatzStoffAnteil.ZusatzStoffAnteil.ZusatzStoffe.Kuerzel} " +
                    $"[{(language == "de" ? zusatzStoffAnteil.ZusatzStoffAnteil.ZusatzStoffe.Beschreibung : zusatzStoffAnteil.ZusatzStoffAnteil.ZusatzStoffe.BeschreibungEn)}]\n";
            }

            return zusatzStoffeText.TrimEnd('\n');
        }

        /// <summary>
        /// Callback that the view assigns to open the options window. ShowOptionsWindow does
        /// nothing while it is unset.
        /// </summary>
        public Action OnShowOptionsWindow
        {
            get;
            set;
        }

        public void ShowOptionsWindow()
        {
            OnShowOptionsWindow?.Invoke();
        }
    }
}
