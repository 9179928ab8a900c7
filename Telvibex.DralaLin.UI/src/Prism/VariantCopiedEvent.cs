/*
 * Prism pub-sub event that carries a Variante as its payload.
 */
using Telvibex.DralaLin.Domain;

using Prism.Events;

namespace Telvibex.DralaLin.UI.Prism
{
    public class VariantCopiedEvent : PubSubEvent<Variante>
    {
    }
}
