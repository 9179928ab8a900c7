using System.Windows;
using Prism.Events;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.App
{
    /// <summary>
    /// Hosts one tab per module; the zoom slider is handed on to the modules.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<ZoomChangedEvent>().Subscribe(KalkulationUi.OnZoomChangedEvent);
        }

        private void OnZoomChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!IsInitialized) return;
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<ZoomChangedEvent>().Publish(new PayloadZoomChanged { ZoomInPercent = e.NewValue });
        }
    }
}
