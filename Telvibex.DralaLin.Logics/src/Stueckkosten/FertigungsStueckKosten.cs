/*
 * Turns hourly rates into production cost per part. FertigungszeitKostensatz builds the
 * production-time rate from a machine hourly rate plus staff costs. One overload uses a fixed
 * formula, and the other picks a formula by rate type or calls a caller-supplied callback.
 * CalculateIt then prices one cycle with such a rate. When a required input is missing, each
 * method returns null without logging; otherwise it logs its result.
 */
using Telvibex.EventLogging;
using System;

namespace Telvibex.DralaLin.Logics.Stueckkosten
{
    public abstract class FertigungsStueckKosten
    {
        public static double? CalculateIt(double? zykluszeit, double? fertigungszeitKostensatz, int? fachzahl, int? anzahlWerkzeugtraeger, double? prozentAusschuss)
        {
            if (!zykluszeit.HasValue || !fertigungszeitKostensatz.HasValue || !fachzahl.HasValue || !anzahlWerkzeugtraeger.HasValue || !prozentAusschuss.HasValue)
                return default(double?);
            // Example: cycle 30 and rate 85 give 2550. Divided by fachzahl 4, one tool carrier and
            // 3600, that is about 0.1771, and 2 percent scrap raises it to about 0.1806. The
            // division by 3600 prices a cycle time in seconds at an hourly rate. A zero divisor
            // gives infinity, not an exception.
            double result = zykluszeit.Value * fertigungszeitKostensatz.Value;
            result = result / (double)fachzahl.Value / (double)anzahlWerkzeugtraeger.Value / 3600.0;
            result *= 1.0 + 0.01 * prozentAusschuss.Value;
            EventLog.PublishIt("Fertigungs-Stückkosten", result, typeof(FertigungsStueckKosten).Namespace);
            return new double?(result);
        }
        public static double? FertigungszeitKostensatz(double? personenanzahlDauerndAmArbeitsplatz, double? arbeitszeitKostensatz, double? fertigungsKostenZusschlagssatz, double? maschinenStundensatz)
        {
            if (!personenanzahlDauerndAmArbeitsplatz.HasValue || !arbeitszeitKostensatz.HasValue || !fertigungsKostenZusschlagssatz.HasValue || !maschinenStundensatz.HasValue)
                return default(double?);
            // This is the Stundensatz_1 formula of the overload below, but the staff count comes
            // first and the machine rate last, so arguments must not be swapped between the two.
            // Example: 2 * 25 * 1.2 + 50 = 110.
            double result = personenanzahlDauerndAmArbeitsplatz.Value * arbeitszeitKostensatz.Value * fertigungsKostenZusschlagssatz.Value;
            result += maschinenStundensatz.Value;
            EventLog.PublishIt("Fertigungszeitkostensatz", result, typeof(FertigungsStueckKosten).Namespace);
            return new double?(result);
        }
        public static double? FertigungszeitKostensatz(Definitions.Enums.ETypeOfMaschinenstundensatz? typeOfMaschinenstundensatz, double? maschinenStundensatz, double? arbeitszeitKostensatz, double? gemeinkostenZuschlagsFaktorArbeitszeitKosten, double? personenanzahlDauerndAmArbeitsplatz, Func<double?> onEigeneBerechnung = null)
        {
            // A missing rate type returns null before any log entry.
            if (!typeOfMaschinenstundensatz.HasValue)
                return default(double?);
            double? result = null;
            // Stundensatz_1 applies an overhead factor to labour. Example: 40 + 1.5 * 1 * 30 =
            // 85.
            if (typeOfMaschinenstundensatz.GetValueOrDefault() == Definitions.Enums.ETypeOfMaschinenstundensatz.Stundensatz_1)
            {
                if (!maschinenStundensatz.HasValue || !arbeitszeitKostensatz.HasValue || !personenanzahlDauerndAmArbeitsplatz.HasValue || !gemeinkostenZuschlagsFaktorArbeitszeitKosten.HasValue)
                    return default(double?);
                result = new double?(maschinenStundensatz.Value + gemeinkostenZuschlagsFaktorArbeitszeitKosten.Value * personenanzahlDauerndAmArbeitsplatz.Value * arbeitszeitKostensatz.Value);
            }
            else if (typeOfMaschinenstundensatz.GetValueOrDefault() == Definitions.Enums.ETypeOfMaschinenstundensatz.Stundensatz_2)
            {
                // Stundensatz_2 adds labour without an overhead factor. Example: 40 + 1 * 30 =
                // 70.
                if (!maschinenStundensatz.HasValue || !arbeitszeitKostensatz.HasValue || !personenanzahlDauerndAmArbeitsplatz.HasValue)
                    return default(double?);
                result = new double?(maschinenStundensatz.Value + personenanzahlDauerndAmArbeitsplatz.Value * arbeitszeitKostensatz.Value);
            }
            else if (typeOfMaschinenstundensatz.GetValueOrDefault() == Definitions.Enums.ETypeOfMaschinenstundensatz.Stundensatz_3)
            {
                // Stundensatz_3 takes the machine hourly rate alone.
                if (!maschinenStundensatz.HasValue)
                    return default(double?);
                result = new double?(maschinenStundensatz.Value);
            }
            else
            {
                // Any enum value other than the three handled ones defers to the callback. Without
                // a callback the result is null, and that null is still logged.
                result = onEigeneBerechnung != null ? onEigeneBerechnung() : new double?();
            }
            EventLog.PublishIt("Fertigungszeitkostensatz", (object)result, typeof(FertigungsStueckKosten).Namespace, new EventLogging.ETypeOfLog?());
            return result;
        }
    }
}
