using Prism.Events;

namespace PolCycleTime.Modules.SharedUi.PrismEvents
{
    /// <summary>
    /// True: the geometry pickers show only the geometries of the demo version.
    /// </summary>
    public class GeometrienShowEvent : PubSubEvent<bool>
    {
    }
}
