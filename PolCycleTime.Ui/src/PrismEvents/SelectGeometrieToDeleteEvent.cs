/*
 * Prism pub-sub event passing the GeometrieBase that was selected for deletion.
 */
using Prism.Events;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.PrismEvents
{
    public class SelectGeometrieToDeleteEvent : PubSubEvent<GeometrieBase>
    {
    }
}
