/*
 * Code-behind for a FlowDocumentReader print preview of variants, with a combo box for choosing a
 * variant and a Print button. On load it takes the ProjectViewModel from the DataContext, keeps
 * the selected variant's transparent brush in BrushOfSelectedVariant and preselects the first
 * variant. Printing swaps the live chart for a PNG snapshot, prints the whole document in page
 * mode through the default print queue, then removes the snapshot and restores the chart and the
 * earlier viewing mode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.Wpf;

namespace Telvibex.DralaLin.UI.Views.PrintPreview
{
public partial class VariantsFlowDocReader
{
    /// <summary>
    /// Registered as a dependency property with a null default, so the software context can be set
    /// or bound from XAML.
    /// </summary>
    public static readonly DependencyProperty SoftwareContextProperty = DependencyProperty.Register(
        "SoftwareContext", typeof(string), typeof(VariantsFlowDocReader), new PropertyMetadata(null));

    private Brush _brushOfSelectedVariant;
    private ViewModels.ProjectViewModel _projectViewModel;


    public VariantsFlowDocReader()
    {
        this.InitializeComponent();

        this.Loaded += this.LoadedHandler;
    }


    public Brush BrushOfSelectedVariant
    {
        get => this._brushOfSelectedVariant;
        set
        {
            this._brushOfSelectedVariant = value;
            OnPropertyChanged(nameof(this.BrushOfSelectedVariant));
        }
    }

    public string SoftwareContext
    {
        get => (string)GetValue(SoftwareContextProperty);
        set => SetValue(SoftwareContextProperty, value);
    }


    private void LoadedHandler(object sender, RoutedEventArgs e)
    {
        // If the DataContext is of another type, this is null and no variant gets preselected
        // below.
        this._projectViewModel = this.DataContext as ViewModels.ProjectViewModel;
        this.ComboBoxVariant.SelectionChanged += (o, args) =>
        {
            if (this.ComboBoxVariant.SelectedItem is ViewModels.VariantViewModel variantViewModel)
            {
                this.BrushOfSelectedVariant = variantViewModel.VariantBrushTransparent;
            }
            else
            {
                this.BrushOfSelectedVariant = null;
            }
        };

        // The handler is already attached, so setting SelectedItem fires it at once and sets the
        // brush from the first variant; an empty list gives null and clears the brush.
        this.ComboBoxVariant.SelectedItem = this._projectViewModel?.VariantViewModels.FirstOrDefault();
    }


    private void Print_OnClick(object sender, RoutedEventArgs e)
    {
        // Saved so that finally can restore it after printing has switched the reader to Page
        // mode.
        var viewingMode = FlowDocumentReader.ViewingMode;

        try
        {
            var stackPanel = this.ReplaceChartControlAsImage(this.BlockUiContainerResults);
            var flowDocument = this.FlowDocument;

            var printDialog = new PrintDialog();
            printDialog.PrintQueue = System.Printing.LocalPrintServer.GetDefaultPrintQueue();
            printDialog.PrintTicket = printDialog.PrintQueue.DefaultPrintTicket;
            printDialog.SelectedPagesEnabled = false;
            printDialog.UserPageRangeEnabled = false;
            printDialog.PageRangeSelection = PageRangeSelection.AllPages;
            if (printDialog.ShowDialog() == true)
            {
                FlowDocumentReader.ViewingMode = FlowDocumentReaderViewingMode.Page;

                var paginator = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator;
                printDialog.PrintDocument(paginator, "Telvibex (Calculation-Module) - Print-Job");
            }

            // The snapshot was inserted at index 0, so removing it moves the hidden original back
            // to index 0, where it is made visible again.
            stackPanel.Children.RemoveAt(0);
            stackPanel.Children[0].Visibility = Visibility.Visible;
        }
        catch (Exception)
        {
        }
        finally
        {
            FlowDocumentReader.ViewingMode = viewingMode;
        }
    }


    /// <summary>
    /// FlowDocumentReader.Print liefert im Ergebnis des Drucks leere Seiten, Workaround hierfür ist:
    /// - Chart durch Image ersetzen,
    /// - Chart hierfür Visibility = Visibility.Hidden;
    /// - Änderung des ViewingMode,
    /// - Tatsächlichen Druck durchführen
    /// </summary>
    private StackPanel ReplaceChartControlAsImage(BlockUIContainer blockUiContainer)
    {
        var grid = this.StueckkostenChartView.Chart.Parent as Grid;
        // Renders the chart's parent grid, not only the chart, at its current on-screen size; the
        // casts drop fractional pixels, so a width of 612.6 becomes 612.
        var imageSource = grid.RenderAsPngBitmapImage(
            (int)grid.ActualWidth,
            (int)grid.ActualHeight);

        var panel = blockUiContainer.Child as StackPanel;
        // The panel's first child is hidden before the image is inserted at index 0, and
        // Print_OnClick relies on that order when it undoes the swap.
        panel.Children[0].Visibility = Visibility.Hidden;

        // Voll deklarierte Klasse, blockiert durch Using UI vorhandene Control Image
        panel.Children.Insert(0, new System.Windows.Controls.Image
        {
            Source = imageSource,
            Stretch = Stretch.UniformToFill
        });

        return panel;
    }
}
}
