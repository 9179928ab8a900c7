using System;
using System.Windows;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.UI;
using Telvibex.Common.Wpf.Interfaces;
using Visiblox.Charts;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;
using Visiblox.Charts.Printing;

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

                // If subscribing throws, the exception is swallowed, the window still opens, and
                // the visibility handler below is not attached.
                CycleTimeGuiManager.Instance.EventAggregator.GetEvent<HavetoUpdateTheChartEvent>().Subscribe(OnHavetoUpdateTheChart);


                IsVisibleChanged += (sender, args) =>
                {
                    // The chart is rebuilt every time the window becomes visible; nothing happens
                    // when DataContext is not a ChartsViewModel.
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
        /// dialogResult is ignored.
        /// </summary>
        public void Close(bool? dialogResult)
        {
            Close();
        }
    }
}
