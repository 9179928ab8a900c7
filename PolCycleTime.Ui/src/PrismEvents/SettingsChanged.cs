/*
 * Prism pub-sub event with an untyped payload; FlowDocReaderBaseControl subscribes to it.
 */
using Prism.Events;

namespace PolCycleTime.Ui.PrismEvents
{
    public class SettingsChanged : PubSubEvent<object>
    {
    }
}
