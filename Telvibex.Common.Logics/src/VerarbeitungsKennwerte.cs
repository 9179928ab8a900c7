/*
 * Static melt-processing calculations. They convert between melt density and specific volume, give
 * the density of a melt filled with additives, a residence time in the injection unit, and an
 * allowed residence time by linear interpolation over melt temperature. The additive case uses the
 * private per-additive volume-fraction helper, while the other methods stand alone. Every method
 * returns null when a required nullable input is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.Common.Calculations;

namespace Telvibex.Common.Logics
{
    public abstract class VerarbeitungsKennwerte
    {
        #region Methoden

        public static double? Calc_DichteDerSchmelze(double? spezifischesVolumenDerSchmelze)
        {
            double? result = null;

            // Density is the reciprocal of specific volume, so 1.25 gives 0.8; the inner null
            // check repeats the outer one.
            if (spezifischesVolumenDerSchmelze.HasValue)
            {
                double zähler = 1.0;
                result = spezifischesVolumenDerSchmelze;
                if (result != null)
                    result = zähler / result.GetValueOrDefault();
            }

            return result;
        }
        public static double? Calc_DichteDerSchmelzeMitZusatzstoffen(double? spezifischesVolumenDerSchmelzePolymer,
                                                                     List<Tuple<double, double>> masseAnteilUndDichteZusatzstoffe)
        {
            // Each tuple holds an additive's mass fraction in Item1 and its density in Item2,
            // matching the helper's argument order.
            if (spezifischesVolumenDerSchmelzePolymer != null)
            {
                // Fractions must be on a 0-to-1 scale, because the helper subtracts their total
                // from 1.0.
                double summeMasseAnteile = masseAnteilUndDichteZusatzstoffe.Select(m => m.Item1).Sum();
                // Density is the sum of each additive's volume fraction times its density, plus
                // the remaining volume times the polymer density 1/v. Example with one additive of
                // mass fraction 0.3 and density 2.5, and v = 1.0: the fraction is 0.3 /
                // (2.5·1.0·0.7 + 0.3) = 0.146, giving 0.366 + 0.854 = 1.220. An empty list sums to
                // zero and returns 1/v.
                double? TeilVolumenAnteile = masseAnteilUndDichteZusatzstoffe.Sum(m => Calc_EinzelVolumenanteil(m.Item1, m.Item2, summeMasseAnteile, spezifischesVolumenDerSchmelzePolymer) * m.Item2);
                double? restAnteilPolymerSchmelze = masseAnteilUndDichteZusatzstoffe.Select(m => Calc_EinzelVolumenanteil(m.Item1, m.Item2, summeMasseAnteile, spezifischesVolumenDerSchmelzePolymer)).Sum();
                return
                      TeilVolumenAnteile +
                    ((1.0 - restAnteilPolymerSchmelze) / spezifischesVolumenDerSchmelzePolymer);
            }
            else
                return null;
        }
        /// <summary>
        /// Inverse of the melt-density conversion; a null density yields null.
        /// </summary>
        public static double? Calc_SpezifischesVolumenDerSchmelze(double? dichteDerSchmelze)
        {
            double zähler = 1.0;
            double? nenner = dichteDerSchmelze;
            return nenner != null ? zähler / nenner.GetValueOrDefault() : (double?)null;
        }
        public static double? Calc_Verweilzeit_Minuten(double? hubVolumenSpritzeiheit,
                                                       double? zykluszeit,
                                                       double? dichteDerSchmelze,
                                                       double? formteilmasse,
                                                       double? angussMaterialzuschlagFaktor,
                                                       int?    fachZahl)
        {
            double? result = null;
            if (!(!hubVolumenSpritzeiheit.HasValue || !zykluszeit.HasValue || !dichteDerSchmelze.HasValue ||
                  !formteilmasse.HasValue || !angussMaterialzuschlagFaktor.HasValue  || !fachZahl.HasValue))
            {
                // Cavity count times shot mass per cavity: part mass plus 2 percent, plus a runner
                // allowance that grows with the square root of part mass.
                double nenner = fachZahl.Value * (1.02 * formteilmasse.Value + angussMaterialzuschlagFaktor.Value * Math.Sqrt(formteilmasse.Value));
                // Example: volume 50, cycle 30, density 0.9, part mass 20, allowance 1, two
                // cavities gives 2025 / 49.74 / 60 ≈ 0.68; the division by 60 yields minutes when
                // the cycle time is in seconds.
                result = 1.5 * hubVolumenSpritzeiheit.Value * zykluszeit.Value * dichteDerSchmelze.Value / nenner / 60;
            }

            return result;
        }

        /// <summary>
        /// MassenanteilZusatzstoff / (DichteZusatzstoff * spezifischesVolumenPolymer * (1 - GesamtMassenanteilZusatzstoffe) + GesamtMassenanteilZusatzstoffe)
        /// </summary>
        /// <param name="massenAnteilZusatzstoff">%-Anteil eines Zusatzstoffes zur Matrix</param>
        /// <param name="dichteZusatzStoff">Dichte des Zusatzstoffes</param>
        /// <param name="gesamtMassenAnteilZusatzStoffe">Summe aller %-Anteile von Zusatzstoffen zur Matrix</param>
        /// <param name="spezifischesVolumenPolymer">Spezifisches Volumen der Schmelze im Kunststoff</param>
        /// <returns></returns>
        private static double? Calc_EinzelVolumenanteil(double? massenAnteilZusatzstoff,
                                                        double? dichteZusatzStoff,
                                                        double? gesamtMassenAnteilZusatzStoffe,
                                                        double? spezifischesVolumenPolymer)
        {
            double? result = null;
            // Any null input gives null; the mixture method always passes values here, since it
            // checks the polymer volume first.
            if (!(!massenAnteilZusatzstoff.HasValue ||!dichteZusatzStoff.HasValue || !gesamtMassenAnteilZusatzStoffe.HasValue|| 
                !spezifischesVolumenPolymer.HasValue))
                return  massenAnteilZusatzstoff / (dichteZusatzStoff.Value * spezifischesVolumenPolymer.Value * (1.0 - gesamtMassenAnteilZusatzStoffe.Value) + gesamtMassenAnteilZusatzStoffe);

            return result;
        }

        /// <summary>
        /// Zulässige thermische Verweilzeit in Minuten (tz)
        /// tz = (richtWertZulVerweilzeitBis - richtWertZulVerweilzeitVon) / (masseTempBis - masseTempVon) x (masseTempBis - masseTempGewählt) + richtWertZulVerweilzeitVon.
        /// </summary>
        /// <param name="richtWertZulVerweilzeitVon">Minimale Verweildauer in Minuten</param>
        /// <param name="richtWertZulVerweilzeitBis">Maximale Verweildauer in Minuten</param>
        /// <param name="masseTempVon">Temp in °C (Anzeige)</param>
        /// <param name="masseTempBis">Tepm in °C (Anzeige)</param>
        /// <param name="masseTempGewählt">Temp in °C (Anzeige)</param>
        /// <returns>in Minuten</returns>
        public static double? Calc_ZulässigeVerweilzeit_ThermischeSchädingung_Minuten(int  richtWertZulVerweilzeitVon,
                                                                                      int  richtWertZulVerweilzeitBis,
                                                                                      int? masseTempVon,
                                                                                      int? masseTempBis,
                                                                                      int? masseTempGewählt)
        {
            double? result = null;
            if (!(!masseTempBis.HasValue || !masseTempVon.HasValue || !masseTempGewählt.HasValue))
            {
                // A chosen temperature equal to masseTempBis returns the Von time, and one equal
                // to masseTempVon returns the Bis time. Example: 10 to 30 minutes over 200 to 260
                // °C, with 230 chosen: 20 / 60 · 30 + 10 = 20 minutes.
                result = 1.0 * (richtWertZulVerweilzeitBis - richtWertZulVerweilzeitVon);
                result /= (masseTempBis - masseTempVon);
                result *= (masseTempBis - masseTempGewählt);
                result += richtWertZulVerweilzeitVon;
            }

            return result;
        }

        #endregion
    }
}
