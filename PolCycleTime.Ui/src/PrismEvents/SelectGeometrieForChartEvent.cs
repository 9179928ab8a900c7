/*
 * Prism pub-sub event passing the GeometrieBase that was selected for charting.
 */
using Prism.Events;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.PrismEvents
{
    public class SelectGeometrieForChartEvent : PubSubEvent<GeometrieBase>
    {
    }
}
