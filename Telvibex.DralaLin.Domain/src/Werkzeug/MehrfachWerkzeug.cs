/*
 * Multiple tool type that starts with both Fachzahl values null, so the base check fails until
 * both are entered. Validation additionally requires a maximum above 1.
 */
using Telvibex.DralaLin.Language.Properties;

namespace Telvibex.DralaLin.Domain.Werkzeug
{
    public class MehrfachWerkzeug : WerkzeugBase
    {
        public MehrfachWerkzeug()
        {
            TechnischMoeglicheMaximalFachzahl = null;
            TechnischErforderlMindestFachzahl = null;
        }

        public override bool InputsValid(out string failedInfo)
        {
            var result = base.InputsValid(out failedInfo);

            if (result)
            {
                // A maximum of 1 fails here without setting a message, so failedInfo stays null.
                result = TechnischMoeglicheMaximalFachzahl > 1;
            }

            if (result)
            {
                result = TechnischErforderlMindestFachzahl <= TechnischMoeglicheMaximalFachzahl;
                if (!result) failedInfo = Resources.CheckInputs_MindestMaximalFachzahl;
            }

            return result;
        }
    }
}
