/*
 * Prism publish-subscribe event that carries a ConditioningResults instance from publishers to
 * subscribers.
 */
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Prism.Events;

namespace PolCycleTime.Conditioning.Ui.PrismEvents
{
    public class ProjectResultsEvent : PubSubEvent<ConditioningResults>
    {
        public ProjectResultsEvent() { }
    }
}
