/*
 * Exposes a ScaleFactor dependency property with a default of 0.0, and redraws the embedded
 * FlowDocumentReader whenever the factor changes and once when the view loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PolCycleTime.Conditioning.Ui.PrintPreview.OwnData
{
    public partial class FlowDocReaderOwnDataView
    {
        public double ScaleFactor
        {
            get => (double) GetValue(ScaleFactorProperty);
            set => SetValue(ScaleFactorProperty, value);
        }
        public static readonly DependencyProperty ScaleFactorProperty =
            DependencyProperty.Register("ScaleFactor", typeof(double), typeof(FlowDocReaderOwnDataView),
                new PropertyMetadata(0.0, OnScaleFactorChanged));
        private static void OnScaleFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as FlowDocReaderOwnDataView;
            // Returns early if the sender is not this view type or its reader element does not
            // exist yet.
            var flowDocReaderMain = control?.FlowDocumentReader;
            if (flowDocReaderMain == null)
                return;

            flowDocReaderMain.InvalidateVisual();
        }

        public FlowDocReaderOwnDataView()
        {
            // Any exception from initializing the view or hooking Loaded is swallowed, so the
            // constructor never throws from here.
            try
            {
                InitializeComponent();
                Loaded += (sender, args) =>
                {
                    FlowDocumentReader?.InvalidateVisual();
                };
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
