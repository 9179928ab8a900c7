/*
 * Prism pub-sub event for project recalculation, with an untyped object payload.
 */
using Prism.Events;

namespace PolCycleTime.Ui.PrismEvents
{
    public class ProjectRecalculatedEvent : PubSubEvent<object>
    {
    }
}
