using Prism.Events;

namespace Telvibex.PrismEvents
{
    /// <summary>
    /// Published by the host once the licence is known; the modules switch between demo and full version on it.
    /// </summary>
    public class LicenseCheckedEvent : PubSubEvent<LicenseCheckedPayload>
    {
    }

    public class LicenseCheckedPayload
    {
        /// <summary>Null when no licence answer was had; the modules treat that as the demo version.</summary>
        public bool? FullVersion { get; set; }
    }

    /// <summary>
    /// Published by the host when the user zooms; the modules scale their views.
    /// </summary>
    public class ZoomChangedEvent : PubSubEvent<PayloadZoomChanged>
    {
    }

    public class PayloadZoomChanged
    {
        /// <summary>The scale factor the views take (1 = 100 %).</summary>
        public double ZoomInPercent { get; set; }
    }

    /// <summary>
    /// Published by the host when the user interface language changes; the payload is the culture name.
    /// </summary>
    public class LanguageChangedEvent : PubSubEvent<string>
    {
    }
}
