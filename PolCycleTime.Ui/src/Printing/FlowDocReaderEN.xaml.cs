/*
 * English print-preview reader. On each settings change it clears and refills its geometry
 * paragraph from the view model, then refreshes the layout.
 */
using Telvibex.Common.App.Settings;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.Printing
{
    /// <summary>
    /// Interaction logic for FlowDocReaderEN.xaml
    /// </summary>
    public partial class FlowDocReaderEN : FlowDocReaderBaseControl
    {
	    public FlowDocReaderEN()
        {
            InitializeComponent();
        }

        protected override void OnSettingsChanged(object obj)
        {
            GeometrienInlineParagraph.ClearInlines();

	        var dataContext = DataContext as PrintPreviewViewModel;
	        // Preview heights are updated from the stored GeometryHeight setting before the
	        // geometry items are re-added and the layout is refreshed.
	        dataContext?.UpdatePrintPreviewHeights(UserSettingsProvider.GetValue<int>("GeometryHeight"));

            GeometrienInlineParagraph.AddInlines(dataContext?.GeometrieItemViewModels);

            FlowDocumentReader.UpdateLayout();
        }
    }
}
