/*
 * Computes material cost per part from the part mass, waste mass, loss and scrap surcharges and a
 * material price, then logs it.
 */
using Telvibex.EventLogging;
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Logics.Stueckkosten
{
    public abstract class MaterialStueckKosten
    {
        public static double? CalculateIt(double? formteilMasseInGramm, double angussAbfallMasseInGramm, double? verlustZuschlagProzent, double? materialVerrechnungspreis, double? prozentAusschuss)
        {
            if (!formteilMasseInGramm.HasValue || !verlustZuschlagProzent.HasValue || !materialVerrechnungspreis.HasValue || !prozentAusschuss.HasValue)
                return default(double?);
            // angussAbfallMasseInGramm is not nullable and is added after the loss surcharge, so
            // only scrap applies to it. Example: 50, loss 2, waste 5, scrap 3 and price 2.5 give
            // (51 + 5) * 1.03 * 2.5 / 1000 = 0.1442.
            double result = formteilMasseInGramm.Value * (1.0 + 0.01 * verlustZuschlagProzent.Value) + angussAbfallMasseInGramm;
            result = result * (1.0 + 0.01 * prozentAusschuss.Value) * materialVerrechnungspreis.Value / 1000.0;
            EventLog.PublishIt("Material-Stückkosten", result, typeof(MaterialStueckKosten).Namespace);
            return new double?(result);
        }
    }
}
