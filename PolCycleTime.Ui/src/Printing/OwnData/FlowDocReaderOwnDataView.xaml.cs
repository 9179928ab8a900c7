/*
 * Code-behind for a view that hosts a FlowDocumentReader and exposes a ScaleFactor dependency
 * property. The scale value is not applied here; whenever it changes, the callback asks the reader
 * to redraw.
 */
using System.Windows;
using System.Windows.Controls;

namespace PolCycleTime.Ui.Printing.OwnData
{
    public partial class FlowDocReaderOwnDataView
    {
        /// <summary>
        /// Defaults to 0.0, and the callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyProperty.Register(
            "ScaleFactor",
            typeof(double),
            typeof(FlowDocReaderOwnDataView),
            new PropertyMetadata(0.0, OnScaleFactorChanged));

        public double ScaleFactor
        {
            get => (double)GetValue(ScaleFactorProperty);

            set => SetValue(ScaleFactorProperty, value);
        }


        private static void OnScaleFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var senderFlowDocumentReader = d as FlowDocReaderOwnDataView;

            // FlowDocumentReader is the named element from the XAML, and it stays null until
            // InitializeComponent has set it.
            var fd = senderFlowDocumentReader?.FlowDocumentReader;

            if (fd == null)
            {
                return;
            }

            fd.InvalidateVisual();
        }

        public FlowDocReaderOwnDataView()
        {
            // Any exception thrown by InitializeComponent is caught and discarded; in that case
            // the Loaded handler below is never attached.
            try
            {
                InitializeComponent();

                // Forces one redraw of the reader once the view is loaded.
                Loaded += (sender, args) => FlowDocumentReader?.InvalidateVisual();
            }
            catch
            {
            }
        }
    }
}
