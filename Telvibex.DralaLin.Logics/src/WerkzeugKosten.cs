/*
 * Tool cost arithmetic on a linear model in which cost equals base cost plus Formkontur cost times
 * the Fachzahl. GetFormkonturKostenMehrfachwerkzeug and the instance method get the Formkontur
 * cost as the slope between the costs at the minimum and the maximum Fachzahl. GetGrundKosten then
 * backs out the base cost from the maximum point, and GetAnschaffungsKosten rebuilds a cost from
 * base cost, Formkontur cost and Fachzahl. The instance form reads its Fachzahl bounds from the
 * WerkzeugBase given to the constructor and its cost limits from the constructor arguments.
 */
using Telvibex.EventLogging;

using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Domain.Werkzeug;

namespace Telvibex.DralaLin.Logics
{
    public class WerkzeugKosten
    {
        private readonly int? _maxWkzKosten;
        private readonly int? _minWkzKosten;
        private readonly WerkzeugBase _werkzeug;

        public WerkzeugKosten(WerkzeugBase werkzeug, int? minWkzKosten, int? maxWkzKosten)
        {
            _werkzeug = werkzeug;
            _minWkzKosten = minWkzKosten;
            _maxWkzKosten = maxWkzKosten;
        }

        public static int? GetAnschaffungsKosten(int? wkzGrundkosten, int? fachzahlFuerKalkulation, int? formkonturKosten)
        {
            if (wkzGrundkosten == null || fachzahlFuerKalkulation == null || formkonturKosten == null)
                return null;
            // With all inputs checked, e.g. 14000 + 3000 * 4 = 26000.
            var ret = wkzGrundkosten + formkonturKosten * fachzahlFuerKalkulation;
            EventLog.PublishIt("Wkz-Anschaffungskosten", ret, typeof(WerkzeugKosten).Namespace);
            return ret;
        }

        public static int? GetFormkonturKostenMehrfachwerkzeug(int? kostenMinFachzahl, int? kostenMaxFachzahl, int? minFachZahl, int? maxFachzahl)
        {
            if (kostenMinFachzahl == null || kostenMaxFachzahl == null || minFachZahl == null || maxFachzahl == null)
                return null;
            double? zaehler; double? nenner;
            var vektorLinieMaximadiff = 1.0;
            // Slope between two cost points: costs 20000 and 44000 at Fachzahl 2 and 10 give
            // (44000 - 20000) / (10 - 2) = 3000; the factor of 1 leaves the slope unchanged.
            var maxKostenDiff = kostenMaxFachzahl - kostenMinFachzahl;
            zaehler = maxKostenDiff == null ? (double?)null : (double)maxKostenDiff * vektorLinieMaximadiff;
            var fachzahlDiff = maxFachzahl - minFachZahl;
            nenner = fachzahlDiff == null ? (double?)null : (double)fachzahlDiff;
            // nenner is reused here to hold the quotient, not the denominator.
            nenner = zaehler == null || nenner == null ? (double?)null : zaehler.Value / nenner.Value;
            if (nenner == null)
                return null;
            // The cast truncates toward zero, so 2999.9 becomes 2999.
            return (int)nenner;
        }

        public static int? GetGrundKosten(int? kostenMaxFachzahl, int? fachzahlMax, int? formkonturKosten)
        {
            if (kostenMaxFachzahl == null || fachzahlMax == null || formkonturKosten == null)
                return null;
            // Subtracts the Formkontur share at the maximum point: 44000 - 10 * 3000 = 14000,
            // which puts the cost at Fachzahl 2 back at 14000 + 2 * 3000 = 20000.
            var ret = kostenMaxFachzahl - fachzahlMax * formkonturKosten;
            EventLog.PublishIt("Wkz-Grundkosten", ret, typeof(WerkzeugKosten).Namespace);
            return ret;
        }

        public int? CalcFormkonturKostenMehrfachWerkzeug_MitMinUndMaxKosten()
        {
            // Needs a tool whose own InputsValid check passes and both cost limits; the check's
            // out value is discarded.
            if (_werkzeug == null || !_werkzeug.InputsValid(out _) || _minWkzKosten == null || _maxWkzKosten == null)
            {
                return null;
            }

            double vektorLinieDesMaximalenKostenzuwachstums = 1;
            var maxKostenDiff = _maxWkzKosten - _minWkzKosten;
            double? zaehler = maxKostenDiff == null ? (double?)null : vektorLinieDesMaximalenKostenzuwachstums * maxKostenDiff.Value;
            // Same slope as the static form, with the tool's technical maximum and minimum
            // Fachzahl as the x-values.
            var fachzahlDiff = _werkzeug.TechnischMoeglicheMaximalFachzahl - _werkzeug.TechnischErforderlMindestFachzahl;
            double? nenner = fachzahlDiff == null ? (double?)null : (double)fachzahlDiff;
            nenner = zaehler == null || nenner == null ? (double?)null : zaehler.Value / nenner.Value;
            // Unlike the static form, this publishes the value even when it is null, and the value
            // is then truncated to int.
            EventLog.PublishIt("Formkonturkosten", nenner, GetType().Namespace);
            return nenner == null ? (int?)null : (int)nenner.Value;
        }
    }
}
