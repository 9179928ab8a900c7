/*
 * Prism pub-sub event whose payload is the changed SgMaschine list.
 */
using Prism.Events;
using System.Collections.Generic;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.PrismEvents
{
    public class OwnSgMaschineListChanged : PubSubEvent<List<SgMaschine>>
    {
    }
}
