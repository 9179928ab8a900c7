using Telvibex.PrismEvents;

namespace Telvibex.Common.App.Interfaces
{
    /// <summary>
    /// What the main window asks of each module's user control.
    /// </summary>
    public interface IModulInteractorUi
    {
        /// <summary>
        /// Scales the module's views to the zoom the user chose.
        /// </summary>
        void OnZoomChangedEvent(PayloadZoomChanged obj);
    }
}
