/*
 * Prism pub-sub event whose payload is a single changed Additive.
 */
using Prism.Events;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.PrismEvents
{
    public class OwnZusatzstoffDataChanged : PubSubEvent<Additive>
    {
    }
}
