// Stand-in for Visiblox.Charts' Chart with LineSeries and BarSeries: each series takes its
// points (IDataPoint, e.g. DataPoint<string,double>) from DataSeries; the chart lays the X values
// out as categories in their order, scales the numeric Y values from 0 and draws a line with
// markers or bars. A series' SelectedItem is drawn highlighted.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Visiblox.Charts
{
    public abstract class ChartSeries : FrameworkElement
    {
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register(
            nameof(DataSeries), typeof(IEnumerable), typeof(ChartSeries), new PropertyMetadata(null, OnDataChanged));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(IDataPoint), typeof(ChartSeries), new PropertyMetadata(null, OnDataChanged));

        public IEnumerable DataSeries
        {
            get => (IEnumerable)GetValue(DataSeriesProperty);
            set => SetValue(DataSeriesProperty, value);
        }

        public IDataPoint SelectedItem
        {
            get => (IDataPoint)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (ChartSeries)d;
            if (e.Property == DataSeriesProperty && e.OldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= series.OnItemsChanged;
            if (e.Property == DataSeriesProperty && e.NewValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += series.OnItemsChanged;
            series.OnItemsChanged(series, null);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (Parent as Chart)?.InvalidateVisual();
        }
    }

    public class LineSeries : ChartSeries
    {
    }

    public class BarSeries : ChartSeries
    {
    }

    [ContentProperty(nameof(Series))]
    public class Chart : Control
    {
        private const double AxisSpace = 40;
        private static readonly Brush[] SeriesBrushes = { Brushes.SteelBlue, Brushes.Orange, Brushes.SeaGreen, Brushes.IndianRed };

        public Chart()
        {
            Series.CollectionChanged += (sender, args) =>
            {
                foreach (ChartSeries series in args.OldItems ?? new ChartSeries[0])
                    RemoveLogicalChild(series);
                foreach (ChartSeries series in args.NewItems ?? new ChartSeries[0])
                    AddLogicalChild(series);
                InvalidateVisual();
            };
        }

        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        protected override IEnumerator LogicalChildren => Series.GetEnumerator();

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            var plot = new Rect(AxisSpace, 10, Math.Max(0, ActualWidth - AxisSpace - 10), Math.Max(0, ActualHeight - AxisSpace - 10));
            var allSeries = Series.Select(s => (series: s, points: (s.DataSeries ?? new object[0]).OfType<IDataPoint>().ToList())).ToList();
            var categories = allSeries.SelectMany(s => s.points).Select(p => Convert.ToString(p.X, CultureInfo.CurrentCulture))
                .Distinct().ToList();
            var values = allSeries.SelectMany(s => s.points).Select(p => Convert.ToDouble(p.Y, CultureInfo.InvariantCulture)).ToList();
            var axisPen = new Pen(Foreground ?? Brushes.Black, 1);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            if (categories.Count == 0)
                return;

            var maxY = Math.Max(values.Max(), 0);
            var minY = Math.Min(values.Min(), 0);
            if (maxY == minY)
                maxY = minY + 1;
            var step = plot.Width / categories.Count;
            double Slot(IDataPoint p) => plot.Left + step * categories.IndexOf(Convert.ToString(p.X, CultureInfo.CurrentCulture));
            double ToY(double y) => plot.Bottom - (y - minY) / (maxY - minY) * plot.Height;

            DrawText(dc, maxY.ToString("G4", CultureInfo.CurrentCulture), new Point(2, plot.Top));
            DrawText(dc, minY.ToString("G4", CultureInfo.CurrentCulture), new Point(2, ToY(minY) - 12));
            for (var i = 0; i < categories.Count; i++)
                DrawText(dc, categories[i], new Point(plot.Left + step * i + 2, plot.Bottom + 4));

            for (var s = 0; s < allSeries.Count; s++)
            {
                var (series, points) = allSeries[s];
                var brush = SeriesBrushes[s % SeriesBrushes.Length];
                var barWidth = step * 0.6 / allSeries.Count;
                Point? previous = null;
                foreach (var point in points)
                {
                    var at = new Point(Slot(point) + step / 2, ToY(Convert.ToDouble(point.Y, CultureInfo.InvariantCulture)));
                    var selected = series.SelectedItem != null && Equals(point.X, series.SelectedItem.X) && Equals(point.Y, series.SelectedItem.Y);
                    var fill = selected ? Brushes.Red : brush;
                    if (series is BarSeries)
                    {
                        var left = Slot(point) + step * 0.2 + barWidth * s;
                        dc.DrawRectangle(fill, null, new Rect(new Point(left, ToY(0)), new Point(left + barWidth, at.Y)));
                        continue;
                    }
                    if (previous.HasValue)
                        dc.DrawLine(new Pen(brush, 2), previous.Value, at);
                    dc.DrawEllipse(fill, null, at, 4, 4);
                    previous = at;
                }
            }
        }

        private void DrawText(DrawingContext dc, string text, Point at)
        {
            dc.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize * 0.85, Foreground ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip), at);
        }
    }
}
