// Stand-in for LiveCharts' chart values (LiveCharts.ChartValues<T>, LiveCharts.Defaults.ObservablePoint),
// which no registry here serves. Free of WPF types, so view models holding them load anywhere.
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>The values of a series; the chart redraws when the collection changes.</summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}

namespace LiveCharts.Defaults
{
    public class ObservablePoint
    {
        public ObservablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
