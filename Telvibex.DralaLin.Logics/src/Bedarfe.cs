/*
 * Static formulas for tool demand and staffing. Each method returns null as soon as any input is
 * null, and otherwise computes its value, publishes it to the event log under a fixed label with
 * this namespace, and returns it. GesamtwerkzeugbedarfDerSerie combines two tool counts, one of
 * the kind ErforderlicheWkzZahlFuerMaximaleJahresproduktion produces, by taking the larger.
 */
using System;

using Telvibex.EventLogging;

using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Logics
{
    public abstract class Bedarfe
    {
        /// <summary>
        ///  Gl. 3.3.7 Seite 9 BBPE0248 (G-132032)
        /// </summary>
        public static int? ErforderlicheWkzZahlFuerMaximaleJahresproduktion(double? zykluszeit, int? maxStueckzahlDerSerie, double? prozentAusschuss,
            int? jaehrlicheMaschinenlaufzeit, int? fachzahl)
        {
            if (zykluszeit == null || maxStueckzahlDerSerie == null || prozentAusschuss == null
                || jaehrlicheMaschinenlaufzeit == null || fachzahl == null)
                return null;
            // Production time grossed up by scrap, e.g. cycle 30, 100000 pieces and 5 % scrap give
            // 30 * 100000 * 1.05 = 3150000.
            var ret = zykluszeit.Value * maxStueckzahlDerSerie.Value * (1 + 0.01 * prozentAusschuss.Value);
            // Divides by 3600 to get hours, then spreads them over the annual machine hours and
            // the Fachzahl: 3150000 / 3600 = 875, and with 4000 h and Fachzahl 2, 875 / 4000 / 2 ≈
            // 0.109.
            ret = ret / 3600 / jaehrlicheMaschinenlaufzeit.Value / fachzahl.Value;
            EventLog.PublishIt("erforderliche Wkz-Zahl für max. Jahres-Produktion", ret, typeof(Bedarfe).Namespace);
            // Rounds up, so any fraction of a tool counts as a whole tool: 0.109 becomes 1.
            return (int)Math.Ceiling(ret);
        }

        /// <summary>
        /// Gl. 3.5.7 Seite 11 BBPE0248 (G-132032)
        /// </summary>
        public static int? GesamtwerkzeugbedarfDerSerie(int? verschleissBedingteWerkzeugzahlDerSerie, int? erforderlicheWerkzeugzahlFuerMaxJahresproduktion)
        {
            if (verschleissBedingteWerkzeugzahlDerSerie == null || erforderlicheWerkzeugzahlFuerMaxJahresproduktion == null)
                return null;
            // The larger demand governs, e.g. 3 tools for wear and 2 for capacity give 3.
            var ret = Math.Max(verschleissBedingteWerkzeugzahlDerSerie.Value, erforderlicheWerkzeugzahlFuerMaxJahresproduktion.Value);
            EventLog.PublishIt("Werkzeugbedarf der Serie", ret, typeof(Bedarfe).Namespace);
            return ret;
        }

        /// <summary>
        /// Gl. 3.4.22 Seite 10 BBPE0248 (G-132032)
        /// </summary>
        public static double? PersonenanzahlDauerndAmArbeitsplatz(ETypeOfMaschinenBedienung? typeOfMaschinenBedienung, int? personenProMaschineOderMaschinenProPerson)

        {
            if (personenProMaschineOderMaschinenProPerson == null || typeOfMaschinenBedienung == null)
                return null;

            // For one-machine operation the input means people per machine and is returned
            // unchanged, without an event-log entry.
            if (typeOfMaschinenBedienung == ETypeOfMaschinenBedienung.EinmaschinenBedienung)
            {
                return personenProMaschineOderMaschinenProPerson.Value;
            }
            // Otherwise the input means machines per person, so its reciprocal is the share of one
            // person per machine: 4 machines per person gives 0.25.
            var ret = (double)1 / personenProMaschineOderMaschinenProPerson.Value;
            EventLog.PublishIt("Personenzahl (dauernd am Arbeitsplatz)", ret, typeof(Bedarfe).Namespace);
            return ret;
        }
    }
}
