/*
 * Computes an integer lot size from seven nullable parameters. The class is abstract and offers
 * only this static method.
 */
using System;

namespace Telvibex.DralaLin.Domain
{
    public abstract class LosGroeszen
    {
        /// <summary>
        /// https://www.wipo.int/edocs/pubdocs/en/wipo_pub_469_06__10306.pdf
        /// </summary>
        public static int? GewinnOptimaleLosGroesze(int? fachzahl, int? zahlWerkzeugTraeger, double? zykluszeit, double? ruestzeitUmstellungFertigungsLose, double? selbstkostenRentabilitaetsrate, double? zinssatzKaptialverzinsung, int? jaehrlichVerfuegbareMaschinenlaufzeit)
        {
            // If any input is missing, the whole result is null.
            if (fachzahl == null ||
                zahlWerkzeugTraeger == null ||
                zykluszeit == null ||
                ruestzeitUmstellungFertigungsLose == null ||
                selbstkostenRentabilitaetsrate == null ||
                zinssatzKaptialverzinsung == null ||
                jaehrlichVerfuegbareMaschinenlaufzeit == null)
            {
                return null;
            }

            // Evaluated left to right and truncated to int. For example, fachzahl 2, one carrier
            // and a cycle time of 36 give 3600*2*1/36 = 200. Setup 2, runtime 100, rate 0.5 and
            // interest 1 give sqrt(200) ≈ 14.14, so the result is 2828.
            return (int)(
                3600d *
                fachzahl.Value *
                zahlWerkzeugTraeger.Value /
                zykluszeit.Value *
                Math.Sqrt(2 * ruestzeitUmstellungFertigungsLose.Value *
                jaehrlichVerfuegbareMaschinenlaufzeit.Value *
                selbstkostenRentabilitaetsrate.Value /
                zinssatzKaptialverzinsung.Value));
        }
    }
}
