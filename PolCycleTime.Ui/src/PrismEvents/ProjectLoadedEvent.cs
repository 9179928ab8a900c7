/*
 * Prism pub-sub event announcing a loaded project, with a string payload.
 */
using Prism.Events;

namespace PolCycleTime.Ui.PrismEvents
{
    public class ProjectLoadedEvent : PubSubEvent<string>
    {
    }
}
