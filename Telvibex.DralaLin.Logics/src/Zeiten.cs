/*
 * Machine-time formulas: yearly machine occupancy hours for each entry of a list of annual
 * quantities, and the available machine running time left from a calendar time fund after a
 * downtime percentage. The first publishes only the minimum and maximum of its results to the
 * event log; the second publishes its single value.
 */
using System;
using System.Collections.Generic;

using Telvibex.EventLogging;

using Telvibex.DralaLin.Domain;

namespace Telvibex.DralaLin.Logics
{
    public abstract class Zeiten
    {
        /// <summary>
        /// Gl. 3.6.4 bis 3.6.8
        /// </summary>
        public static List<int?> Maschinenbelegungszeiten(double? zykluszeit, List<JahresStueckzahl> jahresStueckzahlen, double? prozentAusschuss, int? technischeFachzahlFuerCalculation)
        {
            // A null scalar or a null list returns an empty list, not null; otherwise the result
            // holds one entry per input entry in the same order, with null where the quantity is
            // missing.
            var ret = new List<int?>(5);
            if (zykluszeit == null || jahresStueckzahlen == null || prozentAusschuss == null || technischeFachzahlFuerCalculation == null)
                return ret;
            // Seeds for the running minimum and maximum; if no quantity is present they keep these
            // extreme values and are published as such.
            short min = short.MaxValue;
            short max = short.MinValue;
            foreach (var jstk in jahresStueckzahlen)
            {
                if (jstk.Stueckzahl == null)
                {
                    ret.Add(null);
                    continue;
                }
                // Scrap-adjusted seconds turned into hours per Fachzahl: 30 s * 24000 * 1.05 /
                // 3600 / 2 = 105 h.
                var jMaschBelegungszeit = zykluszeit * jstk.Stueckzahl.Value * (1 + 0.01 * prozentAusschuss.Value);
                jMaschBelegungszeit = jMaschBelegungszeit / 3600.0 / technischeFachzahlFuerCalculation.Value;
                if (jMaschBelegungszeit != null)
                {
                    // The minimum and maximum use a truncating cast to short, while the list entry
                    // below uses a truncating cast to int.
                    min = Math.Min(min, (short)jMaschBelegungszeit.Value);
                    max = Math.Max(max, (short)jMaschBelegungszeit.Value);
                }
                ret.Add(jMaschBelegungszeit == null ? (int?)null : (int)jMaschBelegungszeit.Value);
            }

            EventLog.PublishIt("Maschinen-Belegungszeit (min) [h/Jahr]", min, typeof(Zeiten).Namespace);
            EventLog.PublishIt("Maschinen-Belegungszeit (max) [h/Jahr]", max, typeof(Zeiten).Namespace);
            return ret;
        }

        /// <summary>
        /// Gl. 3.N+4 Seite 29 BBPE0248 (G-132032)
        /// </summary>
        public static int? VerfuegbareMaschinenlaufzeit(int? kalenderzeitFonds, double? stillstandszeitProzent)
        {
            if (kalenderzeitFonds == null || stillstandszeitProzent == null)
                return null;
            // E.g. a fund of 8760 with 15 % downtime gives 8760 * 0.85 = 7446; the cast below
            // drops any fraction.
            var ret = kalenderzeitFonds.Value * (1 - 0.01 * stillstandszeitProzent.Value);
            EventLog.PublishIt("verfügbare Maschinenlaufzeit", ret, typeof(Zeiten).Namespace);
            return (int)ret;
        }
    }
}
