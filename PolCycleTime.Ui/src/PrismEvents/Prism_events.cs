/*
 * Declares three Prism pub/sub event types; their payloads are a chart data point, an edited
 * GeometrieBase and a changed DmPolymer.
 */
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Prism.Events;
using PolCycleTime.Domain;
using Visiblox.Charts;

namespace PolCycleTime.Ui.PrismEvents
{
    public class HavetoUpdateTheChartEvent : PubSubEvent<DataPoint<string, double>>
    {
    }

    public class GeometrieEditedEvent : PubSubEvent<GeometrieBase>
    {
    }

    public class OwnPolymerDataChanged : PubSubEvent<DmPolymer>
    {
    }
}
