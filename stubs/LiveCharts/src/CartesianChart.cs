// Stand-in for LiveCharts.Wpf's CartesianChart, Axis and LineSeries: the chart draws each line
// series' ObservablePoint values scaled into the axes' range (MinValue/MaxValue, or the data's
// range where unset), with the axis titles and end labels (through LabelFormatter if set).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Defaults;

namespace LiveCharts.Wpf
{
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = CartesianChart.Register<Axis>(nameof(Title), typeof(string), null);
        public static readonly DependencyProperty LabelFormatterProperty =
            CartesianChart.Register<Axis>(nameof(LabelFormatter), typeof(Func<double, string>), null);
        public static readonly DependencyProperty MinValueProperty = CartesianChart.Register<Axis>(nameof(MinValue), typeof(double), double.NaN);
        public static readonly DependencyProperty MaxValueProperty = CartesianChart.Register<Axis>(nameof(MaxValue), typeof(double), double.NaN);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        /// <summary>Lower end of the axis; NaN takes the smallest value of the data.</summary>
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        /// <summary>Upper end of the axis; NaN takes the largest value of the data.</summary>
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        internal string Format(double value)
        {
            return LabelFormatter?.Invoke(value) ?? value.ToString("G4", CultureInfo.CurrentCulture);
        }
    }

    public class LineSeries : FrameworkElement
    {
        public static readonly DependencyProperty ValuesProperty = CartesianChart.Register<LineSeries>(nameof(Values), typeof(IEnumerable), null);

        /// <summary>The points (ObservablePoint) drawn; a collection that reports changes redraws the chart.</summary>
        public IEnumerable Values
        {
            get => (IEnumerable)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }
    }

    public class CartesianChart : Control
    {
        private const double AxisSpace = 50;
        private static readonly Brush[] SeriesBrushes = { Brushes.SteelBlue, Brushes.Orange, Brushes.SeaGreen, Brushes.IndianRed };

        public CartesianChart()
        {
            Series.CollectionChanged += OnChildrenChanged;
            AxisX.CollectionChanged += OnChildrenChanged;
            AxisY.CollectionChanged += OnChildrenChanged;
        }

        /// <summary>
        /// A plain collection of LineSeries, whereas LiveCharts types Series as a SeriesCollection
        /// that also takes other series types; AxisX and AxisY are likewise plain collections here
        /// rather than AxesCollection.
        /// </summary>
        public ObservableCollection<LineSeries> Series { get; } = new ObservableCollection<LineSeries>();

        public ObservableCollection<Axis> AxisX { get; } = new ObservableCollection<Axis>();

        public ObservableCollection<Axis> AxisY { get; } = new ObservableCollection<Axis>();

        protected override IEnumerator LogicalChildren =>
            Series.Cast<object>().Concat(AxisX).Concat(AxisY).GetEnumerator();

        /// <summary>Registers a property of a chart part whose change redraws the chart holding it.</summary>
        internal static DependencyProperty Register<TOwner>(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(TOwner), new PropertyMetadata(defaultValue, (d, e) =>
            {
                var chart = (d as FrameworkElement)?.Parent as CartesianChart;
                if (e.OldValue is INotifyCollectionChanged oldValues && chart != null)
                    oldValues.CollectionChanged -= chart.OnValuesChanged;
                if (e.NewValue is INotifyCollectionChanged newValues && chart != null)
                    newValues.CollectionChanged += chart.OnValuesChanged;
                chart?.InvalidateVisual();
            }));
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (FrameworkElement child in e.OldItems ?? new FrameworkElement[0])
            {
                RemoveLogicalChild(child);
                if (child is LineSeries { Values: INotifyCollectionChanged values })
                    values.CollectionChanged -= OnValuesChanged;
            }
            foreach (FrameworkElement child in e.NewItems ?? new FrameworkElement[0])
            {
                AddLogicalChild(child);
                if (child is LineSeries { Values: INotifyCollectionChanged values })
                    values.CollectionChanged += OnValuesChanged;
            }
            InvalidateVisual();
        }

        private void OnValuesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The chart is drawn in one pass with no animation, tooltip or legend, all of which
        /// LiveCharts adds.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            var plot = new Rect(AxisSpace, 10, Math.Max(0, ActualWidth - AxisSpace - 10), Math.Max(0, ActualHeight - AxisSpace - 10));
            var axisPen = new Pen(Foreground ?? Brushes.Black, 1);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);

            // Only ObservablePoint values are drawn and any other item is skipped, whereas
            // LiveCharts also plots plain numbers such as ChartValues<double>, taking each value's
            // index as X.
            var lines = Series.Select(s => (s.Values ?? new object[0]).OfType<ObservablePoint>().ToList()).ToList();
            var points = lines.SelectMany(l => l).ToList();
            if (points.Count == 0)
                return;
            // Only the first X axis and the first Y axis are used, and every series is scaled by
            // them, unlike LiveCharts, where each series picks its axis through ScalesXAt and
            // ScalesYAt.
            var axisX = AxisX.FirstOrDefault() ?? new Axis();
            var axisY = AxisY.FirstOrDefault() ?? new Axis();
            var (minX, maxX) = Range(axisX, points.Select(p => p.X));
            var (minY, maxY) = Range(axisY, points.Select(p => p.Y));
            Point ToPoint(ObservablePoint p) => new Point(plot.Left + (p.X - minX) / (maxX - minX) * plot.Width,
                plot.Bottom - (p.Y - minY) / (maxY - minY) * plot.Height);

            DrawText(dc, axisY.Format(maxY), new Point(2, plot.Top));
            DrawText(dc, axisY.Format(minY), new Point(2, plot.Bottom - 14));
            DrawText(dc, axisX.Format(minX), new Point(plot.Left, plot.Bottom + 2));
            DrawText(dc, axisX.Format(maxX), new Point(plot.Right - 30, plot.Bottom + 2));
            DrawText(dc, axisX.Title, new Point(plot.Left + plot.Width / 2 - 30, plot.Bottom + 18));
            dc.PushTransform(new RotateTransform(-90, 2, plot.Top + plot.Height / 2));
            DrawText(dc, axisY.Title, new Point(2 - plot.Height / 4, plot.Top + plot.Height / 2));
            dc.Pop();

            dc.PushClip(new RectangleGeometry(plot));
            for (var s = 0; s < lines.Count; s++)
            {
                var pen = new Pen(SeriesBrushes[s % SeriesBrushes.Length], 2);
                var ordered = lines[s].Select(ToPoint).ToList();
                for (var i = 0; i < ordered.Count; i++)
                {
                    if (i > 0)
                        dc.DrawLine(pen, ordered[i - 1], ordered[i]);
                    dc.DrawEllipse(pen.Brush, null, ordered[i], 3, 3);
                }
            }
            dc.Pop();
        }

        private static (double min, double max) Range(Axis axis, IEnumerable<double> values)
        {
            var list = values.ToList();
            var min = double.IsNaN(axis.MinValue) ? list.Min() : axis.MinValue;
            var max = double.IsNaN(axis.MaxValue) ? list.Max() : axis.MaxValue;
            return max > min ? (min, max) : (min, min + 1);
        }

        private void DrawText(DrawingContext dc, string text, Point at)
        {
            if (string.IsNullOrEmpty(text))
                return;
            dc.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize * 0.85, Foreground ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip), at);
        }
    }
}
