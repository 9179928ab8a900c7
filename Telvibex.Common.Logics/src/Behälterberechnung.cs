/*
 * Sizes a cylindrical liquid container. The hydrostatic wall pressure comes from liquid density
 * and fill height. A minimum wall thickness follows from that pressure, the diameter, a stress
 * correction factor and the allowed stress. From the thickness come a slenderness degree Ω and the
 * ordinate Xmax of maximum stress. Iteration_Schlankheitsgrad refines the correction factor from
 * Xmax while Ω is below 70 and passes it back through ref parameters. Most methods return null or
 * false when an input is missing, and several publish their intermediate values to EventLog under
 * a caller-supplied label.
 */
using Telvibex.Common.Calculations;
using Telvibex.EventLogging;
using System;

namespace Telvibex.Common.Logics
{
    public abstract class Behälterberechnungen
    {
        /// <summary>
        /// Computes Ω = h·(12·(1−ν²))^0.25 / √(D·t). For example h=1000, ν=0.35, D=500, t=2 gives
        /// 1000·1.8014/31.623 ≈ 56.96.
        /// </summary>
        public static double? CalcSchlankheitsGrad_Atomar(int? füllHöhe, double? querkontraktionsZahl, double? durchmesser, double? wanddicke)
        {
            if (!füllHöhe.HasValue || !querkontraktionsZahl.HasValue || !durchmesser.HasValue || !wanddicke.HasValue)
            {
                return null;
            }
            return füllHöhe.Value * Math.Pow(12 * (1 - Math.Pow(querkontraktionsZahl.Value, 2)), 0.25) / Math.Sqrt(durchmesser.Value * wanddicke.Value);

        }

        public static double? Calculation_MaximaleSpannung(string contextInfo, double? maximalerWanddruck_NpM2, double? durchmesser, double spannungskorrekturfaktor, double? wanddicke)
        {
            if (!maximalerWanddruck_NpM2.HasValue|| !durchmesser.HasValue || !wanddicke.HasValue)
            {
                return null;
            }
            // The pressure passes through PressureUnits before use, giving σ = p·D·k/2/t. The
            // nullable arithmetic means a null from that conversion yields a null stress rather
            // than an exception.
            double? max_span = (PressureUnits.NproM2_To_NproMM2(maximalerWanddruck_NpM2) * durchmesser) * spannungskorrekturfaktor/2 / wanddicke;

            EventLog.PublishIt($"{contextInfo} max. Spannung [N/mm²]", max_span, typeof(Behälterberechnungen).Namespace);
            return max_span;
        }

        public static double? CalculationOrdinateDerMaximalSpannung(int? füllHöhe, double? schlankheitsGrad)
        {
            if (!füllHöhe.HasValue || !schlankheitsGrad.HasValue)
            {
                return null;
            }
            // Computes Xmax = π·h/Ω·(1 − 3.8/(11+Ω)). With h=1000 and Ω≈56.96 this gives
            // 55.15·0.9441 ≈ 52.07.
            return Math.PI * füllHöhe.Value / schlankheitsGrad.Value * (1 - 3.8 / (11 + schlankheitsGrad.Value));
        }

        public static double? CalculationSchlankheitsGrad(double? durchmesser, double? querkontraktionsZahl, double? maximalerWanddruck_Npm2, int? füllHöhe, double? mindestWanddicke, out double? ordinateDerMaximalSpannung, string contextInfo = null)
        {
            // The out parameter must be assigned on every path, so it is cleared first and stays
            // null when the early return below is taken.
            ordinateDerMaximalSpannung = null;

            // The wall thickness is not checked here. If it is null, the slenderness degree and
            // the ordinate both come back null and are still published as null values.
            if (!durchmesser.HasValue || !querkontraktionsZahl.HasValue || !maximalerWanddruck_Npm2.HasValue || !füllHöhe.HasValue)
            {
                return null;
            }

            // salomon is a five-space indent placed inside the published labels.
            string salomon = "     ";
            string nameofNamespace = typeof(Behälterberechnungen).Namespace;

            var waerwage = $"{contextInfo} {salomon} Schlankheitsgrad (Ω)";
            double? schlankheitsgrad = CalcSchlankheitsGrad_Atomar(füllHöhe, querkontraktionsZahl, durchmesser, mindestWanddicke);
            EventLog.PublishIt(waerwage, schlankheitsgrad, nameofNamespace);

            ordinateDerMaximalSpannung = CalculationOrdinateDerMaximalSpannung(füllHöhe, schlankheitsgrad);
            EventLog.PublishIt($"{contextInfo} {salomon} Ordinate der Maximal-Spannung (Xmax) [mm]", ordinateDerMaximalSpannung, nameofNamespace);

            return schlankheitsgrad;
        }

        /// <summary>
        /// Requires every input, including the starting ordinate, to be present, otherwise it
        /// returns false without touching the ref values. If the starting Ω is already 70 or more,
        /// the loop body never runs and true is returned with the ref values unchanged.
        /// </summary>
        public static bool Iteration_Schlankheitsgrad(double? durchmesser, ref double? schlankheitsGrad, ref double spannungskorrekturfaktor, int? füllHöhe, double? maximalerWanddruck_Npm2, double? querkontraktionsZahl, double? mindestWandddicke, ref double? ordinateDerMaximalSpannung, string contextInfo = null)
        {
            if (!durchmesser.HasValue || !schlankheitsGrad.HasValue || !füllHöhe.HasValue || !maximalerWanddruck_Npm2.HasValue || !querkontraktionsZahl.HasValue || !ordinateDerMaximalSpannung.HasValue || !mindestWandddicke.HasValue)
            {
                return false;
            }

            try
            {
                while (schlankheitsGrad < 70)
                {
                    // The correction factor is recalculated from the previous pass's ordinate, for
                    // example 1.04 − 52.07/1000 ≈ 0.988. It is written straight into the caller's
                    // ref variable.
                    spannungskorrekturfaktor = 1.04 - ordinateDerMaximalSpannung.Value / füllHöhe.Value;
                    // Recomputes Ω and overwrites the ordinate through out, and the next pass
                    // derives its correction factor from that ordinate.
                    double? schlankheitsgrad = CalculationSchlankheitsGrad(durchmesser, querkontraktionsZahl, maximalerWanddruck_Npm2, füllHöhe, mindestWandddicke, out ordinateDerMaximalSpannung, contextInfo);
                    // Convergence is a change of less than 0.0001 in Ω. On break, schlankheitsGrad
                    // keeps the previous value, which differs from the new one by less than that
                    // tolerance.
                    if (Math.Abs(schlankheitsgrad.Value - schlankheitsGrad.Value) < 0.0001)
                    {
                        break;
                    }
                    schlankheitsGrad = schlankheitsgrad;
                }

                return true;
            }

            catch (Exception)
            {
                // Any exception inside the loop is reported as false. The ref values keep whatever
                // was last assigned before the throw.
                return false;
            }
        }

        public static double? MaxWanddruck_Npm2(double? dichteFlüssigkeit_gProCm3, int? füllHöhe_mm)
        {
            if (!dichteFlüssigkeit_gProCm3.HasValue || !füllHöhe_mm.HasValue)
            {
                return null;
            }
            // ρ·1000·9.81 turns g/cm³ into a weight per m³, and 0.001 turns mm into m. For example
            // ρ=1.0 and h=1000 give 9810·1 = 9810 N/m².
            double? drucksäule = 1000 * dichteFlüssigkeit_gProCm3 * 9.81;
            double? druckhöhe = 0.001 * füllHöhe_mm;

            return drucksäule * druckhöhe;
        }

        public static void BerechnungMindestwanddicke(double durchmesser, double maximalerWanddruck_Npm2, double spannungskorrekturfaktor, double zulSpannung, out double? mindestWanddicke)
        {
            // The 0.000001 factor turns N/m² into N/mm² on the local copy only. Then t =
            // p·D·k/2/σzul, so 9810 N/m², D=500, k=1 and σzul=5 give 0.00981·500/2/5 ≈ 0.49.
            // Because this is double arithmetic, a zero allowed stress yields a non-finite value
            // instead of an exception.
            maximalerWanddruck_Npm2 = 0.000001 * maximalerWanddruck_Npm2;

            mindestWanddicke = maximalerWanddruck_Npm2 * durchmesser * spannungskorrekturfaktor / 2 / zulSpannung;

        }
    }
}
