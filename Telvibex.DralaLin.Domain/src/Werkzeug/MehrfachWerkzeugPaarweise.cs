/*
 * Paired multiple tool that adds even-number rules on top of the MehrfachWerkzeug checks. A
 * minimum of 1 is allowed, but a minimum above 1 and the maximum must both be even.
 */
using Telvibex.DralaLin.Language.Properties;

namespace Telvibex.DralaLin.Domain.Werkzeug
{
    public class MehrfachWerkzeugPaarweise : MehrfachWerkzeug
    {
        public override bool InputsValid(out string failedInfo)
        {
            bool baseValid = base.InputsValid(out failedInfo);
            if (baseValid)
            {
                // For example, a minimum of 1 with a maximum of 4 passes, while a minimum of 3
                // returns the divisibility message.
                if (TechnischErforderlMindestFachzahl > 1 && (TechnischErforderlMindestFachzahl % 2) != 0)
                {
                    failedInfo = Resources.CheckInputs_MindestFachzhalDurch2Teilbar;
                    return false;
                }

                if ((TechnischMoeglicheMaximalFachzahl % 2) != 0)
                {
                    failedInfo = Resources.CheckInputs_MaximalFachzhalDurch2Teilbar;
                    return false;
                }
            }
            // Returns false whenever a base check failed. Otherwise the result is true only if no
            // message was set.
            return baseValid && string.IsNullOrWhiteSpace(failedInfo);
        }
    }
}
