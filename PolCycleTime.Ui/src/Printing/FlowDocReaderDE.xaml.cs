/*
 * German print-preview reader. On each settings change it rebuilds its geometry paragraph from the
 * PrintPreviewViewModel and refreshes the layout.
 */
using Telvibex.Common.App.Settings;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.Printing
{
    /// <summary>
    /// Interaction logic for FlowDocReaderDE.xaml
    /// </summary>
    public partial class FlowDocReaderDE : FlowDocReaderBaseControl
    {
	    public FlowDocReaderDE()
        {
            InitializeComponent();
        }

        protected override void OnSettingsChanged(object obj)
        {
            // Inlines are cleared first so that re-adding the geometry items does not duplicate
            // them. If DataContext is not a PrintPreviewViewModel, the height update is skipped
            // and null is passed to AddInlines.
            GeometrienInlineParagraph.ClearInlines();

	        var dataContext = DataContext as PrintPreviewViewModel;
	                dataContext?.UpdatePrintPreviewHeights(UserSettingsProvider.GetValue<int>("GeometryHeight"));

            GeometrienInlineParagraph.AddInlines(dataContext?.GeometrieItemViewModels);

            FlowDocumentReader.UpdateLayout();
        }
    }
}
