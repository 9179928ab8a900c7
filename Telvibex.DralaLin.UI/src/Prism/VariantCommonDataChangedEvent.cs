using Telvibex.DralaLin.Domain;

using Prism.Events;

namespace Telvibex.DralaLin.UI.Prism
{
    /// <summary>
    /// The changed variant
    /// </summary>
    public class VariantCommonDataChangedEvent : PubSubEvent<Variante>
    {
    }
}
