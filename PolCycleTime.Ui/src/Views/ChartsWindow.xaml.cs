/*
 * Code-behind for a window with a line chart and a bar chart that keeps its view model's chart
 * current and highlights points picked elsewhere. It subscribes to HavetoUpdateTheChartEvent
 * through CycleTimeGuiManager's event aggregator and asks ChartsViewModel to rebuild the chart
 * whenever the window becomes visible.
 */
using System;
using System.Linq;
using System.Windows;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.UI;
using Telvibex.Common.Wpf.Interfaces;
using Visiblox.Charts;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.Views
{
    /// <summary>
    ///     Interaction logic for ChartsWindow.xaml
    /// </summary>
    public partial class ChartsWindow : IWinHandling
    {
        public ChartsWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);

            try
            {

                CycleTimeGuiManager.Instance.EventAggregator.GetEvent<HavetoUpdateTheChartEvent>().Subscribe(OnHavetoUpdateTheChart);


                // Only the change to visible triggers a rebuild; the ?. skips it when DataContext
                // is not a ChartsViewModel.
                IsVisibleChanged += (sender, args) =>
                {
                    if ((bool) args.NewValue)
                    {
                        (DataContext as ChartsViewModel)?.ReCreateTheChart();
                    }
                };
            }
            catch (Exception)
            {
            }
           
        }


        public bool ForceClose { get; set; }


        /// <summary>
        /// Marks the chosen point in the series of both charts that hold it.
        /// </summary>
        private void OnHavetoUpdateTheChart(DataPoint<string, double> dataPoint)
        {
            foreach (var series in LineChart.Series.Concat(BarChart.Series))
            {
                // A series with no DataSeries yields null, which == true treats as no match;
                // Contains compares items with Equals.
                if (series.DataSeries?.Cast<object>().Contains(dataPoint) == true)
                {
                    series.SelectedItem = dataPoint;
                }
            }
        }

        /// <summary>
        /// dialogResult is not used; the window simply closes.
        /// </summary>
        public void Close(bool? dialogResult)
        {
            Close();
        }
    }
}
