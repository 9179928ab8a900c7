/*
 * Prism pub-sub event whose payload is the changed Additive list.
 */
using Prism.Events;
using System.Collections.Generic;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.PrismEvents
{
    public class OwnZusatzstoffListChanged : PubSubEvent<List<Additive>>
    {
    }
}
