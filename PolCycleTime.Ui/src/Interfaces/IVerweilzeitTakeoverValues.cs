using PolCycleTime.Domain;
using PolCycleTime.Domain.DTO;
using System.Collections.Generic;

namespace PolCycleTime.Ui.Interfaces
{
    /// <summary>
    /// Lets the residence-time calculation pull its inputs from the overview and open helper
    /// windows.
    /// </summary>
    public interface IVerweilzeitTakeoverValues
    {
        /// <summary>
        /// Übernimmt die Werte aus der Übersicht nach Typ und Einstellung, iin der die Verweilzeit berechnet wird.
        /// </summary>
        /// <param name="zykluszeit"></param>
        /// <param name="fachzahl"></param>
        /// <param name="idPolymer"></param>
        /// <param name="dto"></param>

        /// <param name="dtoMasseTemperaturen"></param>
        /// <param name="angusslosesSpritzgiessen"></param>
        void GetValuesFürVerweilzeitberechnung(
            out double? zykluszeit, out int? fachzahl, 
            out long? idPolymer, out List<ZusatzStoffId_MasseAnteilProzent_Dichte_Dto> dto,
            out MasseTemperaturen_Dto dtoMasseTemperaturen, out bool? angusslosesSpritzgiessen);

        /// <summary>
        /// Zeigt das Berechnungsfenster für die Dichte der Schmelze an.
        /// </summary>
        double? ShowCalcDichteDerSchmelzeWindow();

        /// <summary>
        /// Zeigt die Liste möglicher Spritzgießmaschinen an, in der von der Verweilzeit-Berechnung
        /// aufgerufen wurde.
        /// </summary>
        /// <param name="selectable"></param>
        /// <returns></returns>
        int? ShowSgMaschinenWindow(object selectable);

        /// <summary>
        /// Liefert den Formstoff.
        /// </summary>
        /// <param name="idPolymer"></param>
        /// <returns></returns>
        DmFormStoff GetFormstoff(long? idPolymer);
    }
}
