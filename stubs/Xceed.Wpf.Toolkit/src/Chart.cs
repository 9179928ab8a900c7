// Stand-in for the Xceed WPF Toolkit Plus chart (namespace Xceed.Wpf.Toolkit.Chart): Chart with
// Areas, Area with Series, Series with DataPoints and a PieLayout. The chart draws each area's
// pie series as slices sized by the points' Y values, with a legend of the points' labels.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit.Chart
{
    public class DataPoint
    {
        public DataPoint(double x, double y, object label)
        {
            X = x;
            Y = y;
            Label = label;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public object Label { get; set; }
    }

    /// <summary>Lays a series out as a pie.</summary>
    public class PieLayout
    {
    }

    public class Series : FrameworkElement
    {
        public Series()
        {
            DataPoints.CollectionChanged += (sender, args) => Area?.Chart?.InvalidateVisual();
        }

        public ObservableCollection<DataPoint> DataPoints { get; } = new ObservableCollection<DataPoint>();

        public PieLayout Layout { get; set; }

        internal Area Area { get; set; }
    }

    [ContentProperty(nameof(Series))]
    public class Area : FrameworkElement
    {
        public Area()
        {
            Series.CollectionChanged += (sender, args) =>
            {
                foreach (var series in Series)
                    series.Area = this;
                Chart?.InvalidateVisual();
            };
        }

        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();

        internal Chart Chart { get; set; }
    }

    /// <summary>Draws its areas side by side; each area shows the pie of its PieLayout series.</summary>
    [ContentProperty(nameof(Areas))]
    public class Chart : Control
    {
        private static readonly Brush[] SliceBrushes =
            { Brushes.SteelBlue, Brushes.Orange, Brushes.SeaGreen, Brushes.IndianRed, Brushes.MediumPurple, Brushes.Goldenrod };

        public Chart()
        {
            Areas.CollectionChanged += (sender, args) =>
            {
                foreach (var area in Areas)
                    area.Chart = this;
                InvalidateVisual();
            };
        }

        public ObservableCollection<Area> Areas { get; } = new ObservableCollection<Area>();

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            if (Areas.Count == 0)
                return;
            var areaWidth = ActualWidth / Areas.Count;
            for (var i = 0; i < Areas.Count; i++)
            {
                var bounds = new Rect(i * areaWidth, 0, areaWidth, ActualHeight);
                foreach (var series in Areas[i].Series.Where(s => s.Layout != null))
                    DrawPie(drawingContext, series, bounds);
            }
        }

        private void DrawPie(DrawingContext drawingContext, Series series, Rect bounds)
        {
            var points = series.DataPoints.Where(p => p.Y > 0).ToList();
            var total = points.Sum(p => p.Y);
            if (total <= 0)
                return;

            // Pie in the left part, legend to its right.
            var radius = Math.Max(0, Math.Min(bounds.Width * 0.45, bounds.Height) / 2 - 4);
            var center = new Point(bounds.Left + radius + 4, bounds.Top + bounds.Height / 2);
            var angle = -Math.PI / 2;
            var legendTop = bounds.Top + 4;
            for (var i = 0; i < points.Count; i++)
            {
                var brush = SliceBrushes[i % SliceBrushes.Length];
                var sweep = 2 * Math.PI * points[i].Y / total;
                drawingContext.DrawGeometry(brush, new Pen(Brushes.White, 1), Slice(center, radius, angle, sweep));
                angle += sweep;

                var legendLeft = center.X + radius + 12;
                drawingContext.DrawRectangle(brush, null, new Rect(legendLeft, legendTop + 3, 10, 10));
                var text = new FormattedText(Convert.ToString(points[i].Label, CultureInfo.CurrentCulture) ?? string.Empty,
                    CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                    FontSize, Foreground ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawingContext.DrawText(text, new Point(legendLeft + 14, legendTop));
                legendTop += text.Height + 2;
            }
        }

        private static Geometry Slice(Point center, double radius, double start, double sweep)
        {
            if (sweep >= 2 * Math.PI - 1e-9)
                return new EllipseGeometry(center, radius, radius);
            Point At(double a) => new Point(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a));
            var figure = new PathFigure { StartPoint = center, IsClosed = true };
            figure.Segments.Add(new LineSegment(At(start), true));
            figure.Segments.Add(new ArcSegment(At(start + sweep), new Size(radius, radius), 0, sweep > Math.PI,
                SweepDirection.Clockwise, true));
            return new PathGeometry(new[] { figure });
        }
    }
}
