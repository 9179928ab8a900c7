/*
 * Single-variant tool type whose minimum and maximum Fachzahl both start at 1.
 */
namespace Telvibex.DralaLin.Domain.Werkzeug
{
    public class EinfachWerkzeug : WerkzeugBase
    {
        public EinfachWerkzeug()
        {
            TechnischMoeglicheMaximalFachzahl = 1;
            TechnischErforderlMindestFachzahl = 1;
        }
    }
}
