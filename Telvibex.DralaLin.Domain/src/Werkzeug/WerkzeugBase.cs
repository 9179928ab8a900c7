/*
 * Shared base for tool types: it holds the nullable minimum and maximum Fachzahl and a virtual
 * check that subclasses extend.
 */
using Telvibex.DralaLin.Language.Properties;

namespace Telvibex.DralaLin.Domain.Werkzeug
{
    public  abstract class WerkzeugBase : BaseDomainObject
    {
        private int? _technischErforderlMindestFachzahl;
        private int? _technischMoeglicheMaximalFachzahl;

        public int? TechnischErforderlMindestFachzahl { get => _technischErforderlMindestFachzahl; set => _technischErforderlMindestFachzahl = value; }
        public int? TechnischMoeglicheMaximalFachzahl { get => _technischMoeglicheMaximalFachzahl; set => _technischMoeglicheMaximalFachzahl = value; }

        public virtual bool InputsValid(out string failedInfo)
        {
            failedInfo = null;
            // If either value is missing, the method returns false with failedInfo still null, so
            // callers get no message in that case.
            var result = _technischErforderlMindestFachzahl != null && _technischMoeglicheMaximalFachzahl != null;
            if (result)
            {
                // A minimum of at least 1 together with minimum ≤ maximum also keeps the maximum
                // at 1 or above. For example, minimum 2 and maximum 1 fail the second test with
                // the minimum/maximum message.
                if (_technischErforderlMindestFachzahl <= 0)
                {
                    failedInfo = Resources.CheckInputs_MindestFachzhalGroesser0;
                    result = false;
                }
                else if (_technischErforderlMindestFachzahl > _technischMoeglicheMaximalFachzahl)
                {
                    failedInfo = Resources.CheckInputs_MindestMaximalFachzahl;
                    result = false;
                }
            }
            return result;
        }
    }
}
