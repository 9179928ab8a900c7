using Telvibex.DralaLin.Domain;

using Prism.Events;

namespace Telvibex.DralaLin.UI.Prism
{
    /// <summary>
    /// The added variant
    /// </summary>
    public class VariantAddedEvent : PubSubEvent<Variante>
    {
    }
}
