/*
 * Prism pub-sub event whose payload is the changed DmPolymer list.
 */
using Prism.Events;
using System.Collections.Generic;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.PrismEvents
{
    public class OwnPolymerListChanged : PubSubEvent<List<DmPolymer>>
    {
    }
}
