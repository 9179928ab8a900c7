using System;
using Prism.Events;

namespace PolCycleTime.Modules.SharedUi.PrismEvents
{
    /// <summary>
    /// A geometry type was picked to be added; SenderType names the window the picker sits in, so
    /// each module only takes the picks of its own window.
    /// </summary>
    public class SelectGeometrieToAddEvent : PubSubEvent<PayloadSelectGeometrieToAdd>
    {
    }

    public class PayloadSelectGeometrieToAdd
    {
        public Type SenderType { get; set; }

        /// <summary>
        /// The name of the GeometrieBase.ETypeOfGeometrie member.
        /// </summary>
        public string TypeOfGeometrieAsString { get; set; }
    }
}
