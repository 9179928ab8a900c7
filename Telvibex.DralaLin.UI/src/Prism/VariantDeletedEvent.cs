using Telvibex.DralaLin.Domain;

using Prism.Events;

namespace Telvibex.DralaLin.UI.Prism
{
    /// <summary>
    /// The deleted variant
    /// </summary>
    public class VariantDeletedEvent : PubSubEvent<Variante>
    {
    }
}
