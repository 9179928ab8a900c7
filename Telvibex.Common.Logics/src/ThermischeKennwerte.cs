/*
 * Static helpers for thermal values of plastics and gear pairs. They hold a table of guide values
 * keyed by material-group text, plus three calculations: the square root of density times
 * conductivity times heat capacity, a surface estimate from gear geometry, and a heat-transfer
 * coefficient chosen among three regimes. The methods share no state and can be called in any
 * order. Each returns null when a required nullable input is missing, except that a missing wheel
 * count is treated as one.
 */
using System;
using System.Collections.Generic;
using Telvibex.Common.Calculations;

namespace Telvibex.Common.Logics
{
    public abstract class ThermischeKennwerte
    {
        #region Felder und dergleichen

        /// <summary>
        /// Keys are display strings listing several materials separated by semicolons, so a lookup
        /// needs the whole string exactly as written, not a single material name.
        /// </summary>
        public static Dictionary<string, double> OrientierungsWerteWaermeeindringzahl = new Dictionary<string, double>
        {
            { "PA6; PA6G; PA66; PA610; PA612; TPU (Shore > 55D)", 0.7 },
            { "PA12; PA11",     0.9 },
            { "PBT; PET; PP",   0.6 },
            { "POM-Cop.",       0.8 },
            { "PEEK",           0.6 },
            { "PTFE",           0.9 },
            { "PVDF",           0.6 },
            { "PE (Dichte ≥ 0,95 g/cm3); PE-UHMW",  0.8 },
            { "HGW2081; HGW2082; PF71; PF74",       0.8},
        };

        #endregion

        #region Methoden

        /// <summary>
        /// Quelle: VDI 2545 (Seite 47)
        /// dichte        [g/cm3]
        /// waermeleitZahl[W/(m*K))]
        /// spezifischeWaermekapazitaet[J/(kg*K)]
        /// </summary>
        public static double? CalcWaermeeindringZahl(double? dichte, double? waermeleitZahl, double? spezifischeWaermekapazitaet)
        {
            double? result = null;
            if (!(!dichte.HasValue || !waermeleitZahl.HasValue || !spezifischeWaermekapazitaet.HasValue))
            {
                // Example: 1.14 × 0.25 × 1700 = 484.5, whose square root is about 22.0.
                result = Math.Sqrt(dichte.Value * waermeleitZahl.Value * spezifischeWaermekapazitaet.Value);
            }
            return result;
        }

        /// <summary>
        /// Wäremeübertragungsfläche in [mm²]
        /// lt. https://www.calpad-software.com/de/waermeuebertragungsflache/
        /// </summary>
        /// <param name="normalModul">mm</param>
        /// <param name="radZahl">Radzahl (Anzahl der im Kamm befindlichen Zähne)</param>
        /// <param name="zaehneZahl">Zähnezahl</param>
        /// <param name="zahnBreite">mm</param>
        /// <param name="schraegungsWinkel">[°]</param>
        /// <returns></returns>
        public static double? CalcWaermeUebergangsFlaeche(double? normalModul,
                                                          int? radZahl,
                                                          int? zaehneZahl,
                                                          double? zahnBreite,
                                                          double? schraegungsWinkel)
        {
            double? result = null;
            // Only modulus, tooth count, face width and helix angle are required; a null wheel
            // count falls back to one wheel just below.
            if (!(!normalModul.HasValue || !zaehneZahl.HasValue || !zahnBreite.HasValue ||!schraegungsWinkel.HasValue))
            {
                if (!radZahl.HasValue) radZahl = 1;
                double faktor = 1e6;
                double pi = Math.PI;

                // The angle is converted from degrees to radians, and this first factor is
                // π·m·z·wheels / cos β, scaled down by 1e6. Example with m = 1, z = 20, one wheel
                // and β = 0: 62.83 / 1e6 = 6.283e-5.
                result = (((pi * normalModul.Value * zaehneZahl.Value) * radZahl) 
                          /
                          Math.Cos(schraegungsWinkel.Value * pi / 180.0)) 
                          / faktor;

                // Multiplies by 2.25·m / cos β + 2.43·b; continuing the example with b = 10, that
                // term is 26.55, so the result is about 1.668e-3.
                result *= 2.25 * normalModul.Value / Math.Cos(schraegungsWinkel.Value * pi / 180.0) + 2.43 * zahnBreite.Value;
            }

            return result;
        }


        public static double? CalcWaermeUebergangszahl(double? teilkreisGeschwindigkeit,
                                                       int?    zaehneZahl,
                                                       double? normalModul,
                                                       double? umgebungstempGetriebe,
                                                       double? schraegungsWinkel)
        {
            double? result = null;
            if (!(!teilkreisGeschwindigkeit.HasValue || !zaehneZahl.HasValue || !normalModul.HasValue ||
                  !umgebungstempGetriebe.HasValue || !schraegungsWinkel.HasValue))
            {
                double GmechWiW = teilkreisGeschwindigkeit.Value;
                int Nw1 = zaehneZahl.Value;
                // Ambient temperature is shifted by 273 to kelvin, and T/100 feeds the temperature
                // factor and each regime formula below.
                double Theta_Gei = umgebungstempGetriebe.Value + 273.0;
                double faktor_08 = 4.2E-6 * Math.Pow(((Theta_Gei / 100.0) ), 2.5) / ((1.1 + (Theta_Gei / 100.0)));
                double X_04 = 0.003 * Math.Pow((((normalModul.Value * GmechWiW / Math.Cos(schraegungsWinkel.Value * Math.PI / 180.0)) / 1E+3) / faktor_08), 0.8);
                double nn = 0;
                // nn is clamped to the range from 1 to the tooth count: X_04 = 0.4 gives 1, X_04 =
                // 7.3 with 20 teeth stays 7.3, and X_04 = 35 gives 20.
                if (X_04 < 1.0)
                    nn = 1.0;
                else if (X_04 < Nw1)
                    nn = X_04;
                else
                    nn = Nw1;

                // R_w1 is π·m·nn / cos β divided by 1000; since nn is at least 1, it is nonzero
                // whenever the modulus is.
                double R_w1 = Math.PI * normalModul.Value * nn / Math.Cos(schraegungsWinkel.Value * Math.PI / 180.0) / 1000.0;
                double x1 =  R_w1 * GmechWiW * Math.Pow((0.01 * Theta_Gei), (-1.8));

                // x1 picks one of three regimes, split at 0.005 and 0.5. Each regime uses its own
                // temperature exponent and raises speed to the power 1, 2 or 4 before dividing by
                // R_w1, then takes the 0.5, 0.33 or 0.2 power.
                if (x1 < 0.005)
                    result = 4.15 * (Math.Pow(Theta_Gei / 100.0, -0.06) * Math.Pow(Math.Pow(GmechWiW, 1.0) / (R_w1), 0.5));
                else if (x1 < 0.5)
                    result = 10.0 * (Math.Pow(Theta_Gei / 100.0, -0.36) * Math.Pow(Math.Pow(GmechWiW, 2.0) / (R_w1), 0.33));
                else
                    result = 11.0 * (Math.Pow(Theta_Gei / 100.0, -0.6) * Math.Pow(Math.Pow(GmechWiW, 4.0) / (R_w1), 0.2));
            }
                 
            return result;
        } 

        #endregion

    }
}
