using System;

namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Conditioning time of a polyamide part: the water uptake is a diffusion, which the cooling-time
    /// solution of GeometrieBase describes with the same geometry parameters k, q, m when the
    /// temperature diffusivity is replaced by the diffusion coefficient and the temperature ratio by
    /// the concentration-equalisation number. Units: lengths mm, diffusion coefficients mm²/s,
    /// temperatures °C, activation energy J/mol, water contents % by mass, times h.
    /// </summary>
    public class Conditioning
    {
        /// <summary>Universal gas constant [J/(mol K)].</summary>
        private const double R = 8.314;

        /// <summary>
        /// Diffusion coefficient at the conditioning temperature [mm²/s], shifted from the polymer's
        /// base coefficient at its base temperature by Arrhenius:
        /// D(T) = D0 * exp(-Ea / R * (1 / T - 1 / T0)), T in K. Example: D0 = 1e-7 at 23 °C and
        /// Ea = 45000 J/mol give about 1.2e-6 at 70 °C. Null without polymer or temperature.
        /// </summary>
        public double? CalcDiffusionsKoeffizient(ConditioningPolymer polymer, int? temperatur)
        {
            if (polymer == null || !temperatur.HasValue) return null;

            var t = temperatur.Value + 273.15;
            var t0 = polymer.BasisTemperatur + 273.15;
            return polymer.BasisDiffusionsKoeffizient * Math.Exp(-polymer.AktivierungsEnergie / R * (1 / t - 1 / t0));
        }

        /// <summary>
        /// First estimate [h], the analogue of GeometrieBase's KF11:
        /// t = (sqrt(1 + (pi k ln Z / m)²) - 1) / (2 pi k² q D) * s² / 3600, with s the
        /// conditioning-deciding contour thickness (half the wall) [mm], Z the
        /// concentration-equalisation number and D [mm²/s]. Z = 1 (nothing to take up) gives 0. Null
        /// while an input is missing, Z is below 1 or has no finite value (the wanted content is the
        /// saturation, which is reached only after infinite time).
        /// </summary>
        public double? CalcKonditionierzeit_Tk1(double? s, double k, double q, double m, double? z, double? d)
        {
            if (!Berechenbar(s, z, d)) return null;

            var zw1 = Math.PI * k * Math.Log(z.Value) / m;
            var sekunden = (Math.Sqrt(1 + Math.Pow(zw1, 2)) - 1) / (2 * Math.PI * Math.Pow(k, 2) * q * d.Value) * Math.Pow(s.Value, 2);
            return sekunden / 3600;
        }

        /// <summary>
        /// Second estimate [h], the analogue of KF12 (the first term of the series solution; for a
        /// plate, k = pi²/8, m = q = 1, it is exactly t = 4 s² / (pi² D) * ln(Z / k)):
        /// t = ln(Z / k) / (2 m q k D) * s² / 3600. Example: s = 1 mm, Z = 5.6, plate, D = 1e-7 mm²/s
        /// give 1.513 / 2.467e-7 s = 1703 h.
        /// </summary>
        public double? CalcKonditionierzeit_Tk2(double? s, double k, double q, double m, double? z, double? d)
        {
            if (!Berechenbar(s, z, d)) return null;

            var sekunden = Math.Log(z.Value / k) / (2 * m * q * k * d.Value) * Math.Pow(s.Value, 2);
            return sekunden / 3600;
        }

        /// <summary>
        /// The larger of the two estimates (the safe side, as the cooling time takes the larger of
        /// KF11 and KF12); the one that exists when the other is null.
        /// </summary>
        public double? GetMaxKonditionierzeit(double? tk1, double? tk2)
        {
            if (!tk1.HasValue) return tk2;
            if (!tk2.HasValue) return tk1;
            return Math.Max(tk1.Value, tk2.Value);
        }

        /// <summary>
        /// Mean water content [%] the parts reach in a climate: the polymer's saturation
        /// concentration [%] times the climate's conversion factor (its water uptake relative to
        /// water storage, e.g. about 0.3 for 23 °C / 50 % r.h.). Null without a factor.
        /// </summary>
        public static double? CalcMittlereWassergehalt(double? umrechnungsfaktor, double cSaett)
        {
            return umrechnungsfaktor * cSaett;
        }

        private static bool Berechenbar(double? s, double? z, double? d)
        {
            return s.HasValue && z.HasValue && d.HasValue && d.Value > 0 && z.Value >= 1 && !double.IsInfinity(z.Value);
        }
    }
}
