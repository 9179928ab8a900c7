/*
 * Computes Fachzahl values from wear, from production time and from cost, and combines them into
 * one optimal value. Each of the three single formulas returns null on any null input, publishes
 * its unrounded value to the event log and rounds up. OptimaleFachzahl takes such results together
 * with a technical maximum and minimum, caps the result at the maximum, and otherwise returns the
 * largest value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics
{
    public class Fachzahl
    {
        /// <summary>
        /// Gl. 3.3.6 Seite 8 BBPE0248 (G-132032)
        /// </summary>
        /// <returns>wird aufgerundet</returns>
        public static int? VerschleissbedingteFachzahl(long? serienStueckzahl, double? ausschussProzent, long? verschleissStandzahl, int? zahlWerkzeugtraegerstationen)
        {
            if (serienStueckzahl == null || ausschussProzent == null || verschleissStandzahl == null || zahlWerkzeugtraegerstationen == null)
                return null;
            // Series quantity grossed up by scrap, e.g. 1000000 * 1.02 = 1020000.
            var ret = (double)serienStueckzahl.Value * (1 + 0.01 * ausschussProzent.Value);
            // Divides by tool life times stations, multiplied as long: with 500000 and 1 station,
            // 1020000 / 500000 = 2.04, rounded up below to 3.
            ret /= verschleissStandzahl.Value * zahlWerkzeugtraegerstationen.Value;
            EventLog.PublishIt("verschleißbedingte Fachzahl", ret, typeof(Fachzahl).Namespace);
            return (int)Math.Ceiling(ret);
        }

        /// <summary>
        /// Gl. 3.3.7 Seite 9 BBPE0248 (G-132032)
        /// </summary>
        /// <returns>wird aufgerundet</returns>
        public static int? FertigungsbedingteFachzahl(double? zykluszeit, int? maxJahresmengeDerSerie, double? ausschussProzent, int? jaehrlichVerfuegbareMaschinenlaufzeit, int? zahlWerkzeugTraeger)
        {
            if (zykluszeit == null || maxJahresmengeDerSerie == null || ausschussProzent == null || jaehrlichVerfuegbareMaschinenlaufzeit == null || zahlWerkzeugTraeger == null)
                return null;
            // Same form as the demand formula in Bedarfe: scrap-adjusted cycle seconds turned into
            // hours and spread over the available machine hours and the tool carriers.
            var ret = zykluszeit.Value * maxJahresmengeDerSerie.Value * (1 + 0.01 * ausschussProzent.Value);
            ret = ret / 3600 / jaehrlichVerfuegbareMaschinenlaufzeit.Value / zahlWerkzeugTraeger.Value;
            EventLog.PublishIt("fertigungsbedingte Fachzahl", ret, typeof(Fachzahl).Namespace);
            return (int)Math.Ceiling(ret);
        }

        /// <summary>
        /// Gl. 3.3.8 Seite 9 BBPE0248 (G-132032)
        /// </summary>
        /// <returns>wird aufgerundet</returns>
        public static int? WirtschaftlicheFachzahl(int? zahlWerkzeugTraeger, double? zykluszeit, double? fertigungszeitKostensatz, int? gesamtFertigungsmengeDerSerie, int? formkonturKosten)
        {
            if (zahlWerkzeugTraeger == null || zykluszeit == null || fertigungszeitKostensatz == null || gesamtFertigungsmengeDerSerie == null || formkonturKosten == null)
                return null;
            // Square root of time cost over contour cost, divided by the carriers: 20 s, rate 360,
            // 100000 pieces and contour cost 2000 give sqrt(20 * 360 * 100000 / (3600 * 2000)) =
            // sqrt(100) = 10, and with one carrier the result is 10.
            var ret = 1.0 / zahlWerkzeugTraeger.Value;
            ret *= Math.Sqrt(zykluszeit.Value * fertigungszeitKostensatz.Value * gesamtFertigungsmengeDerSerie.Value / (3600.0 * formkonturKosten.Value));
            EventLog.PublishIt("wirtschaftliche Fachzahl", ret, typeof(Fachzahl).Namespace);
            return (int)Math.Ceiling(ret);
        }

        public static int? OptimaleFachzahl(bool einfachWerkzeug, int? verschleißbedingte, int? fertigungszeitBedingte,int? wirtschaftliche, int? maxTechnischMoeglicheBzwKalkulationsFachzahl, int? mindestTechnischErforderliche)
        {
            // A single tool always gets 1, whatever the other inputs are, including a null
            // maximum.
            if (einfachWerkzeug)
                return 1;
            // Without a maximum there is nothing to cap against, so the result is null.
            if (maxTechnischMoeglicheBzwKalkulationsFachzahl == null)
                return null;
            var werte = new List<int?> { verschleißbedingte, fertigungszeitBedingte, wirtschaftliche };
            // Only computed candidates take part; if none exist, the maximum itself is returned.
            var valide = werte.Where(m => (m.HasValue)).ToList();
            if (!valide.Any())
                return maxTechnischMoeglicheBzwKalkulationsFachzahl;
            // Any candidate above the maximum makes the maximum the answer, e.g. candidates 3, 5
            // and 12 with maximum 8 return 8.
            foreach (var zahl in valide)
            {
                if (zahl > maxTechnischMoeglicheBzwKalkulationsFachzahl)
                {
                    return maxTechnischMoeglicheBzwKalkulationsFachzahl;
                }
            }
            // The minimum is appended only now, and werte still holds any null candidates, so a
            // null minimum or any null candidate yields null at this point.
            werte.Add(mindestTechnischErforderliche);
            if (werte.Any(m => (!m.HasValue)))
                return null;
            // Largest of the candidates and the minimum: 3, 5 and 6 with minimum 4 give 6, and
            // with minimum 7 they give 7; the minimum is not compared with the maximum.
            var ret = werte.Max(m => m);
            EventLog.PublishIt("optimale Fachzahl", ret, typeof(Fachzahl).Namespace);
            return ret;
        }
    }
}
