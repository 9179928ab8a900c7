/*
 * Wear-related values: an abrasion factor from a variant's Mohs hardness class, a reference tool
 * life per manufacturing variant, a usage-based wear piece count, and the tool count a series
 * needs because of wear. The public methods are static, return null when inputs are missing, and
 * most of them publish their result to the event log. A private instance method derives an
 * abrasion factor from a list of additive shares, weighting each share by the additive's density
 * and averaging per-additive factors.
 */
using Telvibex.EventLogging;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.DralaLin.Logics
{
    public class Verschleiss
    {
        /// <summary>
        /// Gl. 3.3.2 Seite 7 BBPE0248 (G-132032)
        /// </summary>
        public static double? AbrasionsverschleissFaktor_NachMohs(Variante variante)
        {
            // A polymer without solid additives gets factor 1 whatever its hardness class; because
            // this check comes first, such a variant needs no class. A null variant passes through
            // to the next check.
            if (variante?.PolymerOhneFesteZusatzstoffe == true)
            {
                return 1;
            }

            if (variante == null || variante.TypeOfRitzhaerteNachMohs == null)
            {
                return null;
            }

            if (variante.TypeOfRitzhaerteNachMohs != null)
            {
                // Higher hardness classes give smaller factors, from 1 for class 1 to 2 down to
                // 0.5 above 6.
                switch (variante.TypeOfRitzhaerteNachMohs)
                {
                    case ETypeOfRitzhaerteNachMohs.Von1Bis2: return 1;
                    case ETypeOfRitzhaerteNachMohs.Über2Bis4: return .85;
                    case ETypeOfRitzhaerteNachMohs.Über4Bis6: return .7;
                    case ETypeOfRitzhaerteNachMohs.Über6: return .5;
                }
            }

            // Reached for any class value the switch does not list.
            return null;
        }

        /// <summary>
        /// Gl. 3.3.13 Seite 8 BBPE0248 (G-132032)
        /// </summary>
        public static long? BezugsStandzahl(ETypeOfFertigungsvariante? typeOfFertigungsvariante)
        {
            if (typeOfFertigungsvariante == null)
                return null;
            // Fixed reference values per variant; the two variants sharing 1400000 fall through to
            // one return, and unlisted variants give null.
            switch (typeOfFertigungsvariante)
            {
                case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen: return 2800000;
                case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen:
                    return 1400000;
                case ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen: return 1000000;
                case ETypeOfFertigungsvariante.FormpressenFesterUnvorgewärmterDuroplastformmassen: return 700000;
                case ETypeOfFertigungsvariante.FormpressenGlasmattenverstärkterThermoplaste: return 2200000;
                case ETypeOfFertigungsvariante.FließpressenGlasmattenverstärkterThermoplaste: return 1600000;
            }

            return null;
        }

        /// <summary>
        /// Gl. 3.3.12  Seite 8 BBPE0248 (G-132032)
        /// </summary>
        public static long? NutzungsbedingteVerschleissStueckzahl(int? fachzahl, long? verschleissStandzahl)
        {
            if (fachzahl == null || verschleissStandzahl == null)
                return null;

            // Multiplied as long, e.g. 4 * 500000 = 2000000.
            var ret = fachzahl.Value * verschleissStandzahl.Value;
            EventLog.PublishIt("nutzungsbedingte Verschleiß-Stückzahl", ret, typeof(Verschleiss).Namespace);
            return ret;
        }

        /// <summary>
        /// Gl. 3.5.6  Seite 10 BBPE0248 (G-132032)
        /// </summary>
        /// <returns>wird aufgerundet</returns>
        public static int? VerschleissbedingteWerkzeugZahl(int? fachzahl, double? ausschussProzent, long? serienStueckzahl, int? verschleissStandZahl)
        {
            // Any exception inside, including one raised while publishing to the event log,
            // becomes a null result.
            try
            {
                // A zero Fachzahl or zero tool life is rejected together with the nulls, since
                // both are divisors below.
                if (fachzahl == null || fachzahl == 0 || ausschussProzent == null || serienStueckzahl == null || verschleissStandZahl == null || verschleissStandZahl == 0)
                    return null;
                // Scrap-adjusted series quantity per Fachzahl per tool life: 1000000 * 1.05 / 4 /
                // 250000 = 1.05, rounded up below to 2.
                var ret = 1.0 * serienStueckzahl.Value * (1.0 + 0.01 * ausschussProzent.Value) / fachzahl.Value / verschleissStandZahl.Value;
                EventLog.PublishIt("verschleißbedingte Werkzeugzahl", ret, typeof(Verschleiss).Namespace);
                return (int)Math.Ceiling(ret);
            }
            catch
            {
                return null;
            }
        }




        /// <summary>
        /// Instance method, so it needs a Verschleiss object. It returns 1 for a null or empty
        /// list, or for one with no entry that has both a ZusatzStoff and a positive share, and it
        /// returns null if anything throws, e.g. reading a missing DichteVon.
        /// </summary>
        private double? AbrasionsverschleissFaktor(List<ZusatzStoffAnteil> zusatzStoffAnteile)
        {
            try
            {
                if (zusatzStoffAnteile != null && zusatzStoffAnteile.Any())
                {
                    // Only entries with an additive and a positive percentage are counted; both
                    // loops below use the same filter, so the final average divides by exactly the
                    // entries summed.
                    var anzZusatzstoffe = zusatzStoffAnteile.Count(m => m.ZusatzStoff != null
                                                                    && m.AnteilProzent > 0);
                    if (anzZusatzstoffe == 0)
                    {
                        return 1;
                    }

                    double absoluterZusatzStoffAnteil = 0;
                    double summeProzentDurchDichteLeer = 0;
                    foreach (var zusatzAnteil in zusatzStoffAnteile)
                    {
                        if (zusatzAnteil.ZusatzStoff != null && zusatzAnteil.AnteilProzent > 0)
                        {
                            absoluterZusatzStoffAnteil += 0.01 * zusatzAnteil.AnteilProzent;
                            // Accumulates each fraction divided by the additive's density
                            // alongside the plain fraction total.
                            summeProzentDurchDichteLeer += 0.01 * zusatzAnteil.AnteilProzent / zusatzAnteil.ZusatzStoff.DichteVon.Value;
                        }
                    }
                    // The remainder without additives is added undivided, completing the sum used
                    // to renormalise each share.
                    summeProzentDurchDichteLeer += (1 - absoluterZusatzStoffAnteil);

                    double result = 0;
                    foreach (var zusatzAnteil in zusatzStoffAnteile)
                    {
                        if (zusatzAnteil.ZusatzStoff != null && zusatzAnteil.AnteilProzent > 0)
                        {
                            // Example: one additive at 30 % with density 2.5 gives a sum of 0.3 /
                            // 2.5 + 0.7 = 0.82, a share of 0.3 / 0.82 ≈ 0.366, and 0.366 / 2.5 ≈
                            // 0.146.
                            double anteil = 0.01 * zusatzAnteil.AnteilProzent / summeProzentDurchDichteLeer ;
                            // A density-weighted share below 0.1 adds the additive's maximum
                            // factor; at or above 0.1 it adds the minimum, so 0.146 takes
                            // VerschleissFaktorMin.
                            if (anteil/ zusatzAnteil.ZusatzStoff.DichteVon.Value < 0.1)
                            {
                                result += zusatzAnteil.ZusatzStoff.VerschleissFaktorMax;
                            }
                            else
                            {
                                result += zusatzAnteil.ZusatzStoff.VerschleissFaktorMin;
                            }
                        }
                    }
                    // Averages the per-additive factors over the counted entries.
                    result /= anzZusatzstoffe;
                    return result;
                }

                return 1;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
