using System.Collections.ObjectModel;
using System.ComponentModel;
using Prism.Events;
using Telvibex.EventLogging;
using Telvibex.PrismServices;

namespace Telvibex.Common.Wpf.Applications.Views.DevelopAndTest
{
    /// <summary>
    /// Lists the entries of the event log (<see cref="LoggingEvent"/>) from its creation on. Closing only hides it,
    /// so the list keeps growing; with <see cref="ForceClose"/> set it really closes.
    /// </summary>
    public partial class ErgebnisListWindow
    {
        private readonly ObservableCollection<PayloadLogging> _entries = new ObservableCollection<PayloadLogging>();

        public ErgebnisListWindow()
        {
            InitializeComponent();
            ListViewEntries.ItemsSource = _entries;
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LoggingEvent>().Subscribe(OnLogging);
        }

        public bool ForceClose { get; set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!ForceClose)
            {
                e.Cancel = true;
                Hide();
                return;
            }

            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LoggingEvent>().Unsubscribe(OnLogging);
            base.OnClosing(e);
        }

        private void OnLogging(PayloadLogging payload)
        {
            Dispatcher.Invoke(() => _entries.Add(payload));
        }
    }
}
