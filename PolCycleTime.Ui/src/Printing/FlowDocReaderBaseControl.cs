/*
 * Base for the print-preview reader controls. Each instance gets the event aggregator when it is
 * built, subscribes to SettingsChanged, and sends that event to a hook that subclasses can
 * override.
 */
using System.Windows.Controls;
using Telvibex.PrismServices;
using PolCycleTime.Ui.PrismEvents;

namespace PolCycleTime.Ui.Printing
{
    public abstract class FlowDocReaderBaseControl : UserControl
    {
        public FlowDocReaderBaseControl()
        {
            var eventAggregator = PrismServiceManager.Instance.Resolve<Prism.Events.IEventAggregator>();

            eventAggregator.GetEvent<SettingsChanged>().Subscribe(OnSettingsChanged);
        }

        protected virtual void OnSettingsChanged(object obj)
        {
        }
    }
}
