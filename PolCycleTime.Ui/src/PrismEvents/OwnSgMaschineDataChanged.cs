/*
 * Prism pub-sub event whose payload is a single changed SgMaschine.
 */
using Prism.Events;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.PrismEvents
{
    public class OwnSgMaschineDataChanged : PubSubEvent<SgMaschine>
    {
    }
}
